// Stand-in for the publisher's C2SModule SDK: the promotion banner; there is none, it closes at once.
namespace C2SModule
{
    public static class Promotion
    {
        public static bool Show(Parameter param, out Error error)
        {
            if (!Module.Check(out error))
                return false;
            Module.Answer(Api.PROMOTION_SHOW, new Parameter(), null);
            return true;
        }
    }
}
