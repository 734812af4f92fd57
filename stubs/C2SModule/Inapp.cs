// Stand-in for the publisher's C2SModule SDK: in-app billing. Billing is not rebuilt: the market is
// ready, nothing is ever paid, so a purchase answers "not purchased" and a restore finds nothing.
// Some files call Purchase/Finish with ref, others with out; one class cannot overload on that
// alone, so the ref forms are in the base class InappRef.
namespace C2SModule
{
    public class Inapp : InappRef
    {
        public static bool Prepare(Parameter param, out Error error)
        {
            if (!Module.Check(out error))
                return false;
            Module.Answer(Api.C2SModule_Inapp_Prepare, new Parameter(), null);
            return true;
        }

        public static bool Purchase(Parameter param, out Error error)
        {
            if (!Module.Check(out error))
                return false;
            Parameter arg = new Parameter();
            if (param != null && param.ContainsKey("pid"))
                arg["pid"] = param["pid"];
            Module.Answer(Api.C2SModule_Inapp_Purchase, arg, new Error(ErrorCode.NOT_PURCHASED, "not purchased: billing is not rebuilt"));
            return true;
        }

        public static bool Restore(Parameter param, out Error error)
        {
            if (!Module.Check(out error))
                return false;
            // nothing bought, so nothing to restore
            Module.Answer(Api.C2SModule_Inapp_Restore, null, null);
            return true;
        }

        public static bool Finish(Parameter param, out Error error)
        {
            if (!Module.Check(out error))
                return false;
            Module.Answer(Api.C2SModule_Inapp_Finish, new Parameter(), null);
            return true;
        }
    }

    public class InappRef
    {
        public static bool Purchase(Parameter param, ref Error error)
        {
            Error outError;
            bool started = Inapp.Purchase(param, out outError);
            error = outError;
            return started;
        }

        public static bool Finish(Parameter param, ref Error error)
        {
            Error outError;
            bool started = Inapp.Finish(param, out outError);
            error = outError;
            return started;
        }
    }
}
