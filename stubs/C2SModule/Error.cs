// Stand-in for the publisher's C2SModule SDK: the error a call or a callback reports.
namespace C2SModule
{
    public class Error
    {
        public int code;
        private readonly string message;

        public Error()
        {
        }

        internal Error(ErrorCode code, string message)
        {
            this.code = (int)code;
            this.message = message;
        }

        public override string ToString()
        {
            return "C2SModule.Error " + code + (message == null ? "" : ": " + message);
        }
    }
}
