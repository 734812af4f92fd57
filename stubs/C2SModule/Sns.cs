// Stand-in for the publisher's C2SModule SDK: sign-in and the platform's social pages.
// A sign-in the program asks for as a guest's is a guest's; the platform's own login window signs in the
// platform account of this device (no name, no photo). A guest has no platform user, friends or messages.
using System;
using System.Collections.Generic;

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
            Module.LoginType = param != null && "guest".Equals(param.ContainsKey("type") ? param["type"] : null) ? "guest" : "platform";

            Parameter arg = new Parameter();
            arg["vid"] = Module.Vid;
            if (Module.LoginType == "platform")
                arg["uid"] = Module.Vid;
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
            if (Module.LoginType != "platform")
                return AnswerGuest(Api.PLATFORM_USER, out error);
            if (!Module.Check(out error))
                return false;
            Parameter arg = new Parameter();
            arg["list"] = new List<object> { new Dictionary<string, object> { { "nickName", string.Empty }, { "profileImageURL", string.Empty } } };
            Module.Answer(Api.PLATFORM_USER, arg, null);
            return true;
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
