
/*
 * Result that echoes the edited text, which starts empty rather than null.
 */
namespace ServerCommon.Guild
{
    public class ModifyGuildIntroResultParameter
    {
        public string edittext = string.Empty;
    }
}
