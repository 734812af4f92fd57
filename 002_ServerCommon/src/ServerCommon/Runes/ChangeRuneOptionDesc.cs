/*
 * Rune option description extended with a bchange flag that defaults to false.
 */
namespace ServerCommon.Runes
{
    public class ChangeRuneOptionDesc : RuneOptionDesc
    {
        public bool                     bchange = false;
    }
}
