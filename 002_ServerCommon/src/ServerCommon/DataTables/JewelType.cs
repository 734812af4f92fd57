/*
 * Jewel kinds, with NONE at 0 and three gems numbered 1 to 3.
 */
namespace ServerCommon.DataTables
{
    public enum JewelType
    {
        NONE        = 0,
        AMETHYST   = 1,
        EMERALD    = 2,
        TOPAZ       = 3

    }
}
