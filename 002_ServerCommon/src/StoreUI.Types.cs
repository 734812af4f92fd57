/*
 * Nested enums and a parameterless delegate type for StoreUI, naming popup screens, special
 * product popups, rune kinds and fixed hero index values.
 */
using UnityEngine;

public partial class StoreUI : MonoBehaviour
{
    private enum eHatzlingHeroIdxType
    {
        /// <summary>
        /// Each member has an explicit value, so casting to int gives these numbers rather than 0
        /// to 4.
        /// </summary>
        RED = 0x516,
        GREEN = 0x8fe,
        BLUE = 0xce6,
        SILVER = 0x10d2,
        GOLD = 0x14ba
    }

    private enum eSpecialProductPopupType
    {
        Adventure3,
        Resource1,
        Rune1,
        EquipCoupon1,
        Hatzling3,
        Heroes3,
        /// <summary>
        /// Max is implicitly 6, one past the last real member.
        /// </summary>
        Max
    }

    private enum eSpeicalProductRuneType
    {
        AtkRune,
        DefRune,
        HpRune,
        /// <summary>
        /// Max here is 3, the count of rune kinds above it.
        /// </summary>
        Max
    }

    private enum eStorePopup
    {
        PICK,
        ASK,
        RESULT,
        HERO,
        ITEM,
        LUCKY,
        RUNE,
        HERO10,
        SPECIAL_DETAIL,
        PET
    }
    
    private delegate void voidDelegate();
}
