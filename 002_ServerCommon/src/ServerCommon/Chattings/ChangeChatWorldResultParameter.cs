/*
 * Result of a chat channel change: type, index, name, and a notice list that starts empty.
 */
using System.Collections.Generic;

namespace ServerCommon.Chattings
{
    public class ChangeChatWorldResultParameter
    {
        public int channeltype;
        public int channelidx;
        public string channelname;
        public List<string> noticeMessage = new List<string>();
    }
}
