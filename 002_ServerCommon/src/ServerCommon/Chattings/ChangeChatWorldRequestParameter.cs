/*
 * Request that carries only the chat channel type to switch to.
 */
namespace ServerCommon.Chattings
{
    public class ChangeChatWorldRequestParameter
    {
        public int channeltype;
    }
}
