// Stand-in for the publisher's C2SModule SDK: the community page; there is none, it closes at once.
namespace C2SModule
{
    public static class Social
    {
        public static bool Show(Parameter param, out Error error)
        {
            if (!Module.Check(out error))
                return false;
            Module.Answer(Api.SOCIAL, new Parameter(), null);
            return true;
        }
    }
}
