/*
 * A buff row that carries only its number, no.
 */
namespace ServerCommon.DataTables
{
    public class PlayerBuffInfo
    {
        public int no;
    }
}
