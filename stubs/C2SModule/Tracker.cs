// Stand-in for the publisher's C2SModule SDK: the event tracker; events are kept in order, sent nowhere.
using System.Collections.Generic;

namespace C2SModule
{
    public static class Tracker
    {
        public static readonly List<Parameter> SentEvents = new List<Parameter>();

        public static bool SendEvent(Parameter param, out Error error)
        {
            if (!Module.Check(out error))
                return false;
            SentEvents.Add(param);
            return true;
        }
    }
}
