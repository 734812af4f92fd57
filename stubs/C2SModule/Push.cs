// Stand-in for the publisher's C2SModule SDK: push settings; kept, and answered through the call's own callback.
using System;

namespace C2SModule
{
    public static class Push
    {
        public static readonly Parameter Settings = new Parameter();

        public static bool Description(Parameter param, ref Error error, Action<Parameter, Error> onDone)
        {
            Error checkError;
            if (!Module.Check(out checkError))
            {
                error = checkError;
                return false;
            }
            if (param != null)
                foreach (var pair in param)
                    Settings[pair.Key] = pair.Value;
            Parameter answer = new Parameter();
            foreach (var pair in Settings)
                answer[pair.Key] = pair.Value;
            Module.Answer(() => { if (onDone != null) onDone(answer, null); });
            return true;
        }
    }
}
