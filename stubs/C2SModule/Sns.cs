// Stand-in for the publisher's C2SModule SDK: sign-in and the platform's social pages.
// Every sign-in is a guest's; the platform's user, friends and messages are not there for a guest.
using System;

namespace C2SModule
{
    public static class Sns
    {
        public static bool Login(Parameter param, out Error error)
        {
            if (!Module.Check(out error))
                return false;
            if (Module.Vid == null)
                Module.Vid = Guid.NewGuid().ToString("N");
            Module.LoginType = "guest";

            Parameter arg = new Parameter();
            arg["vid"] = Module.Vid;
            arg["sessionToken"] = Guid.NewGuid().ToString("N");
            Module.Answer(Api.SNS_LOGIN, arg, null);
            return true;
        }

        public static bool Logout(Parameter param, out Error error)
        {
            if (!Module.Check(out error))
                return false;
            Module.LoginType = null;
            Module.Answer(Api.LOGOUT, new Parameter(), null);
            return true;
        }

        public static string GetLoginType()
        {
            return Module.LoginType ?? string.Empty;
        }

        public static bool User(Parameter param, out Error error)
        {
            return AnswerGuest(Api.PLATFORM_USER, out error);
        }

        public static bool Friends(Parameter param, out Error error)
        {
            return AnswerGuest(Api.PLATFORM_FRIENDS, out error);
        }

        public static bool Message(Parameter param, out Error error)
        {
            return AnswerGuest(Api.Sns_Invite, out error);
        }

        public static bool Show(Parameter param, out Error error)
        {
            return AnswerGuest(Api.SNS, out error);
        }

        private static bool AnswerGuest(Api api, out Error error)
        {
            if (!Module.Check(out error))
                return false;
            Module.Answer(api, null, new Error(ErrorCode.GUEST_USER, "signed in as a guest: no platform account"));
            return true;
        }
    }
}
