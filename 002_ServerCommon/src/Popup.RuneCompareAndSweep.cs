using UnityEngine;
using System;
using System.Collections.Generic;

//--------------------;
// Popup UI in Game;
//--------------------;
public partial class Popup : MonoBehaviour
{
    /// <summary>
    /// Lays out both runes' options in fixed label slots. ItemToolTips 0-2 and SetItemToolTips 0-3
    /// hold the first rune, ItemToolTips 4-6 and SetItemToolTips 4-7 hold the second, and
    /// ItemToolTips 3 and 7 hold the hero restriction. Each option's name and value is also stored
    /// in the matching field for the compare methods. Fields for slots that receive no option are
    /// not reset here.
    /// </summary>
    void UpdateRuneItemInfo2(ServerCommon.Runes.RuneArticle rune, ServerCommon.Runes.RuneArticle rune2)
    {
        ServerCommon.Runes.RuneOptionDesc baseOption = rune.optionList.Find(row => row.optgroupno == 3);

        int baseOptIdx = 0;
        if (baseOption != null)
        {
            baseOptIdx = baseOption.optidx;
        }

        ServerCommon.Runes.RuneOptionDesc mainOption = rune.optionList.Find(row => row.optgroupno == 1);
        ServerCommon.DataTables.RuneTable.OptionRules optRules = TableManagerCS.instance.RuneTable.FindOptRules(mainOption.optidx);
            
        // Set to true on every fill. Both compare methods colour the set-option slots only while
        // this is true.
        RuneExMatch = true;

        ServerCommon.DataTables.RuneTable.AppearInfo runeExInfo = TableManagerCS.instance.RuneTable.FindAppearInfo(rune);
        // All slots are cleared first because the fill loops below treat an empty label as a free
        // slot. Without this clear, stale text would push new options into later slots.
        for (int i = 0; i < ItemToolTips.Length; i++)
            ItemToolTips[i].text = string.Empty;

        for (int i = 0; i < SetItemToolTips.Length; i++)
            SetItemToolTips[i].text = string.Empty;

        ItemName.text = runeExInfo.name;

        PopupText.text = runeExInfo.name;

        // Both hero-restriction slots get the first rune's text. CompareRuneOptions2 checks
        // ItemToolTips[3] against [7], and CompareRuneOptions checks [3] against the other popup's
        // [3], to decide whether set options are comparable.
        ItemToolTips[3].text = runeExInfo.heroOnly;
        ItemToolTips[7].text = runeExInfo.heroOnly;

        // Each option is routed by optgroupno. Group 1 is the main option (one slot), group 2 the
        // base options (two slots), and group 3 the set options (four slots). Any other group
        // number is ignored.
        for (int i = 0; i < rune.optionList.Count; i++)
        {
            ServerCommon.DataTables.RuneTable.OptionRules optRule = TableManagerCS.instance.RuneTable.FindOptRules(rune.optionList[i].optidx);
            int optGroupIdx = rune.optionList[i].optgroupno;
            // The explain text is split on '■'. Part 1 is a format string that receives optv1 as
            // {0}. Both parts must exist or the index below throws.
            string[] strToolTips = optRule.explains.ToString().Split(new char[] { '■' });
            //strToolTips[0] => 옵션명, strToolTips[1] => 수치

            string optText = string.Empty;
            int optVal = 0;

            if (rune.optionList[i] != null)
            {
                optText = string.Format(strToolTips[1], rune.optionList[i].optv1);
                optVal = rune.optionList[i].optv1;
            }

            if (optGroupIdx == 1)
            {
                RuneMainOpt = strToolTips[0];
                RuneMainOptv = optVal;
                ItemToolTips[0].text = strToolTips[0] + " " + optText;
            }
            else if (optGroupIdx == 2)
            {
                // An assigned slot always contains at least the joining space, so it never reads
                // as empty again. A third group-2 option therefore overwrites slot 2 instead of
                // being dropped.
                if (string.IsNullOrEmpty(ItemToolTips[1].text))
                {
                    RuneBaseOptb[0] = strToolTips[0];
                    RuneBaseOptv[0] = optVal;
                    ItemToolTips[1].text = strToolTips[0] + " " + optText;
                }
                else
                {
                    RuneBaseOptb[1] = strToolTips[0];
                    RuneBaseOptv[1] = optVal;
                    ItemToolTips[2].text = strToolTips[0] + " " + optText;
                }
            }
            else if (optGroupIdx == 3)
            {
                // The first empty set slot of four is taken. A fifth or later group-3 option keeps
                // overwriting slot 3 and RuneExOptb/v[3].
                if (string.IsNullOrEmpty(SetItemToolTips[0].text))
                {
                    RuneExOptb[0] = strToolTips[0];
                    RuneExOptv[0] = optVal;
                    SetItemToolTips[0].text = strToolTips[0] + " " + optText;
                }
                else if (string.IsNullOrEmpty(SetItemToolTips[1].text))
                {
                    RuneExOptb[1] = strToolTips[0];
                    RuneExOptv[1] = optVal;
                    SetItemToolTips[1].text = strToolTips[0] + " " + optText;
                }
                else if (string.IsNullOrEmpty(SetItemToolTips[2].text))
                {
                    RuneExOptb[2] = strToolTips[0];
                    RuneExOptv[2] = optVal;
                    SetItemToolTips[2].text = strToolTips[0] + " " + optText;
                }
                else
                {
                    RuneExOptb[3] = strToolTips[0];
                    RuneExOptv[3] = optVal;
                    SetItemToolTips[3].text = strToolTips[0] + " " + optText;
                }
            }
        }

        // Same routing as the first loop, shifted to the second rune's slots and the fields ending
        // in "2". For example, its main option goes to ItemToolTips[4] and RuneMainOptv2.
        for (int i = 0; i < rune2.optionList.Count; i++)
        {
            ServerCommon.DataTables.RuneTable.OptionRules optRule = TableManagerCS.instance.RuneTable.FindOptRules(rune2.optionList[i].optidx);
            int optGroupIdx = rune2.optionList[i].optgroupno;
            string[] strToolTips = optRule.explains.ToString().Split(new char[] { '■' });
            //strToolTips[0] => 옵션명, strToolTips[1] => 수치

            string optText = string.Empty;
            int optVal = 0;

            if (rune2.optionList[i] != null)
            {
                optText = string.Format(strToolTips[1], rune2.optionList[i].optv1);
                optVal = rune2.optionList[i].optv1;
            }

            if (optGroupIdx == 1)
            {
                RuneMainOpt2 = strToolTips[0];
                RuneMainOptv2 = optVal;
                ItemToolTips[4].text = strToolTips[0] + " " + optText;

            }
            else if (optGroupIdx == 2)
            {
                if (string.IsNullOrEmpty(ItemToolTips[5].text))
                {
                    RuneBaseOptb2[0] = strToolTips[0];
                    RuneBaseOptv2[0] = optVal;
                    ItemToolTips[5].text = strToolTips[0] + " " + optText;

                }
                else
                {
                    RuneBaseOptb2[1] = strToolTips[0];
                    RuneBaseOptv2[1] = optVal;
                    ItemToolTips[6].text = strToolTips[0] + " " + optText;
                }
            }
            else if (optGroupIdx == 3)
            {
                // Second-rune set options take SetItemToolTips 4-7 in order. Overflow overwrites
                // slot 7 and RuneExOptb2/v2[3].
                if (string.IsNullOrEmpty(SetItemToolTips[4].text))
                {
                    RuneExOptb2[0] = strToolTips[0];
                    RuneExOptv2[0] = optVal;
                    SetItemToolTips[4].text = strToolTips[0] + " " + optText;
                }
                else if (string.IsNullOrEmpty(SetItemToolTips[5].text))
                {
                    RuneExOptb2[1] = strToolTips[0];
                    RuneExOptv2[1] = optVal;
                    SetItemToolTips[5].text = strToolTips[0] + " " + optText;
                }
                else if (string.IsNullOrEmpty(SetItemToolTips[6].text))
                {
                    RuneExOptb2[2] = strToolTips[0];
                    RuneExOptv2[2] = optVal;
                    SetItemToolTips[6].text = strToolTips[0] + " " + optText;
                }
                else
                {
                    RuneExOptb2[3] = strToolTips[0];
                    RuneExOptv2[3] = optVal;
                    SetItemToolTips[7].text = strToolTips[0] + " " + optText;
                }
            }
        }
        


    }

    /// <summary>
    /// Colours this popup's first-rune slots against the open RUNEPOP2 popup and toggles arrows.
    /// ItemTopTipsArrow 0 is the main option, 1-2 are base options, and 3 onward are set options.
    /// Calling it with no rune strips all colouring and hides every arrow. A value equal to the
    /// reference value leaves its slot plain with its arrow hidden.
    /// </summary>
    public void CompareRuneOptions(ServerCommon.Runes.RuneArticle rune = null, int heroidx = 0)
    {
        // A RUNEPOP2 popup is itself the reference that others compare against, so it never
        // colours itself.
        if (_PType == PopupType.RUNEPOP2) return;

        // These are NGUI colour tags. "[RRGGBB]" starts the colour and "[-]" ends it; green marks
        // a gain and red a loss.
        const string buff = "[27FF2A]";
        const string debuff = "[FF3434]";

        // Reset path: removes both colour prefixes and the closing tag from slots 0-3 of each
        // label array, then hides every arrow.
        if (rune == null)
        {
            string[] Tooltips = new string[4];
            string[] StToolTips = new string[4];

            for(int i = 0; i < Tooltips.Length; i++)
            {
                Tooltips[i] = ItemToolTips[i].text.Replace(debuff, string.Empty).Replace(buff, string.Empty).Replace("[-]", string.Empty);
                ItemToolTips[i].text = Tooltips[i];
            }

            for (int i = 0; i < StToolTips.Length; i++)
            {
                StToolTips[i] = SetItemToolTips[i].text.Replace(debuff, string.Empty).Replace(buff, string.Empty).Replace("[-]", string.Empty);
                SetItemToolTips[i].text = StToolTips[i];
            }
            for (int i = 0; i < ItemTopTipsArrow.Length; i++)
            {
                ItemTopTipsArrow[i].gameObject.SetActive(false);
            }

            return;
        }

        // The first open popup of type RUNEPOP2 is the rune being compared against. If none is
        // open, everything shown counts as a gain.
        Popup dispararmRunePop = PopupManager.CurrentPops.Find(row => row._PType == PopupType.RUNEPOP2);
        if (dispararmRunePop == null)
        {
            // With no reference, each non-empty main or base slot (0-2) gets a green wrap and an
            // up arrow. The if/else both call SetArrowAnchorPosition the same way.
            for (int i = 0; i < 3; i++)
            {
                if (!string.IsNullOrEmpty(ItemToolTips[i].text))
                {
                       ItemTopTipsArrow[i].spriteName = "up_a";
                        ItemTopTipsArrow[i].MakePixelPerfect();
                        ItemTopTipsArrow[i].gameObject.SetActive(true);
                    ItemToolTips[i].text = buff + ItemToolTips[i].text + "[-]";
                    if (i == 0)
                    {
                        SetArrowAnchorPosition(ItemTopTipsArrow[i], i);
                    }
                    else
                    {
                        SetArrowAnchorPosition(ItemTopTipsArrow[i], i);
                    }
                }
            }

            // Every non-empty set slot is marked as a gain. It uses arrow i + 3, so
            // ItemTopTipsArrow needs three more entries than SetItemToolTips.
            if (RuneExMatch)
            {
                for (int i = 0; i < SetItemToolTips.Length; i++)
                {
                    if (!string.IsNullOrEmpty(SetItemToolTips[i].text))
                    {
                        ItemTopTipsArrow[i + 3].spriteName = "up_a";
                        ItemTopTipsArrow[i + 3].MakePixelPerfect();
                        ItemTopTipsArrow[i + 3].gameObject.SetActive(true);
                        SetItemToolTips[i].text = buff + SetItemToolTips[i].text + "[-]";
                        SetArrowAnchorPosition(ItemTopTipsArrow[i + 3], i + 3);
                    }
                }
            }
        }
        else
        {
            // Earlier colour tags are stripped and arrows hidden first. Otherwise a repeated
            // comparison would nest another "[RRGGBB]" prefix around text that already has one.
            CompareRuneOptions();

            if (RuneMainOptv > dispararmRunePop.RuneMainOptv)
            {
                ItemToolTips[0].text = buff + ItemToolTips[0].text + "[-]";
                ItemTopTipsArrow[0].gameObject.SetActive(true);
                ItemTopTipsArrow[0].spriteName = "up_a";
                ItemTopTipsArrow[0].MakePixelPerfect();
                SetArrowAnchorPosition(ItemTopTipsArrow[0], 0);
            }
            else if (RuneMainOptv < dispararmRunePop.RuneMainOptv)
            {
                ItemToolTips[0].text = debuff + ItemToolTips[0].text + "[-]";
                ItemTopTipsArrow[0].gameObject.SetActive(true);
                ItemTopTipsArrow[0].spriteName = "down_a";
                ItemTopTipsArrow[0].MakePixelPerfect();
                SetArrowAnchorPosition(ItemTopTipsArrow[0], 0);
            }

            // Per own base slot, this holds 0 for no name match, or 1 plus the index of the
            // matching reference slot. The decrement below turns it back into an index.
            int[] matCheckIdx = new int[2];
            matCheckIdx[0] = 0;
            matCheckIdx[1] = 0;

            for (int i = 0; i < matCheckIdx.Length; i++)
            {
                // Example: own names {ATK, DEF} with values {10, 5}, reference {DEF, HP} with {8,
                // 3}. For i=0 ATK has no match and 10≠0, so it is a green gain. For i=1 DEF
                // matches reference slot 0, and 5<8 gives red with a down arrow.
                if (RuneBaseOptb[i] == dispararmRunePop.RuneBaseOptb[0])
                {
                    matCheckIdx[i] = 1;
                }
                else if (RuneBaseOptb[i] == dispararmRunePop.RuneBaseOptb[1])
                {
                    matCheckIdx[i] = 2;
                }

                if (matCheckIdx[i] != 0)
                {
                    matCheckIdx[i]--;

                    if (RuneBaseOptv[i] > dispararmRunePop.RuneBaseOptv[matCheckIdx[i]])
                    {
                        ItemToolTips[1 + i].text = buff + ItemToolTips[1 + i].text + "[-]";
                        ItemTopTipsArrow[1 + i].gameObject.SetActive(true);
                        ItemTopTipsArrow[1 + i].spriteName = "up_a";
                        ItemTopTipsArrow[1 + i].MakePixelPerfect();
                        SetArrowAnchorPosition(ItemTopTipsArrow[1 + i], 1 + i);

                    }
                    else if (RuneBaseOptv[i] < dispararmRunePop.RuneBaseOptv[matCheckIdx[i]])
                    {
                        ItemToolTips[1 + i].text = debuff + ItemToolTips[1 + i].text + "[-]";
                        ItemTopTipsArrow[1 + i].gameObject.SetActive(true);
                        ItemTopTipsArrow[1 + i].spriteName = "down_a";
                        ItemTopTipsArrow[1 + i].MakePixelPerfect();
                        SetArrowAnchorPosition(ItemTopTipsArrow[1 + i], 1 + i);
                    }
                }
                else
                {
                    // A base option the reference rune lacks counts as a gain whenever its value
                    // is non-zero.
                    if (RuneBaseOptv[i] != 0)
                    {
                        ItemToolTips[1 + i].text = buff + ItemToolTips[1 + i].text + "[-]";
                        ItemTopTipsArrow[1 + i].gameObject.SetActive(true);
                        ItemTopTipsArrow[1 + i].spriteName = "up_a";
                        ItemTopTipsArrow[1 + i].MakePixelPerfect();
                        SetArrowAnchorPosition(ItemTopTipsArrow[1 + i], 1 + i);
                    }
                }
            }

            if (RuneExMatch)
            {
                // Set options are compared one by one only when both popups show the same
                // hero-restriction text in slot 3. Otherwise every set option counts as a gain.
                if (ItemToolTips[3].text == dispararmRunePop.ItemToolTips[3].text)
                {
                    int[] matCheckIdx2 = new int[4];

                    for (int i = 0; i < matCheckIdx2.Length; i++)
                    {
                        matCheckIdx2[i] = 0;
                    }

                    for (int i = 0; i < matCheckIdx2.Length; i++)
                    {
                        // The same name-to-index encoding as for base options, over four reference
                        // slots. The first matching slot in order 0-3 wins.
                        if (RuneExOptb[i] == dispararmRunePop.RuneExOptb[0])
                        {
                            matCheckIdx2[i] = 1;
                        }
                        else if (RuneExOptb[i] == dispararmRunePop.RuneExOptb[1])
                        {
                            matCheckIdx2[i] = 2;
                        }
                        else if (RuneExOptb[i] == dispararmRunePop.RuneExOptb[2])
                        {
                            matCheckIdx2[i] = 3;
                        }
                        else if (RuneExOptb[i] == dispararmRunePop.RuneExOptb[3])
                        {
                            matCheckIdx2[i] = 4;
                        }

                        if (matCheckIdx2[i] != 0)
                        {
                            matCheckIdx2[i]--;

                            if (RuneExOptv[i] > dispararmRunePop.RuneExOptv[matCheckIdx2[i]])
                            {
                                SetItemToolTips[i].text = buff + SetItemToolTips[i].text + "[-]";
                                ItemTopTipsArrow[3 + i].gameObject.SetActive(true);
                                ItemTopTipsArrow[3 + i].spriteName = "up_a";
                                ItemTopTipsArrow[3 + i].MakePixelPerfect();
                                SetArrowAnchorPosition(ItemTopTipsArrow[3 + i], 3 + i);
                            }
                            else if (RuneExOptv[i] < dispararmRunePop.RuneExOptv[matCheckIdx2[i]])
                            {
                                SetItemToolTips[i].text = debuff + SetItemToolTips[i].text + "[-]";
                                ItemTopTipsArrow[3 + i].gameObject.SetActive(true);
                                ItemTopTipsArrow[3 + i].spriteName = "down_a";
                                ItemTopTipsArrow[3 + i].MakePixelPerfect();
                                SetArrowAnchorPosition(ItemTopTipsArrow[3 + i], 3 + i);
                            }
                        }
                        else
                        {
                            // A set option with no counterpart on the reference rune counts as a
                            // gain if its value is non-zero.
                            if (RuneExOptv[i] != 0)
                            {
                                SetItemToolTips[i].text = buff + SetItemToolTips[i].text + "[-]";
                                ItemTopTipsArrow[3 + i].gameObject.SetActive(true);
                                ItemTopTipsArrow[3 + i].spriteName = "up_a";
                                ItemTopTipsArrow[3 + i].MakePixelPerfect();
                                SetArrowAnchorPosition(ItemTopTipsArrow[3 + i], 3 + i);
                            }
                        }
                    }
                }
                else
                {
                    // Different restriction text means the set options are not comparable, so each
                    // non-empty set slot is shown as a gain.
                    for (int i = 0; i < SetItemToolTips.Length; i++)
                    {
                        if (!string.IsNullOrEmpty(SetItemToolTips[i].text))
                        {
                            ItemTopTipsArrow[i + 3].spriteName = "up_a";
                            ItemTopTipsArrow[i + 3].MakePixelPerfect();
                            ItemTopTipsArrow[i + 3].gameObject.SetActive(true);
                            SetItemToolTips[i].text = buff + SetItemToolTips[i].text + "[-]";
                            SetArrowAnchorPosition(ItemTopTipsArrow[i + 3], i + 3);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Colours the second rune's slots (ItemToolTips 4-6, SetItemToolTips 4-7) against the first
    /// rune's values in the same popup. It uses text colour only, with no arrows. Unlike
    /// CompareRuneOptions, it does not strip earlier tags first, so each call adds another colour
    /// prefix.
    /// </summary>
    public void CompareRuneOptions2()
    {
        if (_PType == PopupType.RUNEPOP2)
            return;

        const string buff = "[27FF2A]";
        const string debuff = "[FF3434]";

        // Equal main values leave ItemToolTips[4] uncoloured.
        if (RuneMainOptv2 > RuneMainOptv)
        {
            ItemToolTips[4].text = buff + ItemToolTips[4].text + "[-]";
        }
        else if (RuneMainOptv2 < RuneMainOptv)
        {
            ItemToolTips[4].text = debuff + ItemToolTips[4].text + "[-]";
        }

        int[] matCheckIdx = new int[2];
        matCheckIdx[0] = 0;
        matCheckIdx[1] = 0;

        // The same name matching as in CompareRuneOptions, but against the first rune's
        // RuneBaseOptb. Slot 1+i+4 maps i=0 to ItemToolTips[5] and i=1 to ItemToolTips[6].
        for (int i = 0; i < matCheckIdx.Length; i++)
        {
            if (RuneBaseOptb2[i] == RuneBaseOptb[0])
            {
                matCheckIdx[i] = 1;
            }
            else if (RuneBaseOptb2[i] == RuneBaseOptb[1])
            {
                matCheckIdx[i] = 2;
            }

            if (matCheckIdx[i] != 0)
            {
                matCheckIdx[i]--;

                if (RuneBaseOptv2[i] > RuneBaseOptv[matCheckIdx[i]])
                {
                    ItemToolTips[1 + i + 4].text = buff + ItemToolTips[1 + i + 4].text + "[-]";
                }
                else if (RuneBaseOptv2[i] < RuneBaseOptv[matCheckIdx[i]])
                {
                    ItemToolTips[1 + i + 4].text = debuff + ItemToolTips[1 + i + 4].text + "[-]";
                }
            }
            else
            {
                if (RuneBaseOptv2[i] != 0)
                {
                    ItemToolTips[1 + i + 4].text = buff + ItemToolTips[1 + i + 4].text + "[-]";
                }
            }
        }

        if (RuneExMatch)
        {
            // UpdateRuneItemInfo2 writes the same text into slots 3 and 7. This test passes unless
            // something changes one of them between the fill and this call.
            if (ItemToolTips[3].text == ItemToolTips[7].text)
            {
                int[] matCheckIdx2 = new int[4];

                for (int i = 0; i < matCheckIdx2.Length; i++)
                {
                    matCheckIdx2[i] = 0;
                }

                for (int i = 0; i < matCheckIdx2.Length; i++)
                {
                    if (RuneExOptb2[i] == RuneExOptb[0])
                    {
                        matCheckIdx2[i] = 1;
                    }
                    else if (RuneExOptb2[i] == RuneExOptb[1])
                    {
                        matCheckIdx2[i] = 2;
                    }
                    else if (RuneExOptb2[i] == RuneExOptb[2])
                    {
                        matCheckIdx2[i] = 3;
                    }
                    else if (RuneExOptb2[i] == RuneExOptb[3])
                    {
                        matCheckIdx2[i] = 4;
                    }

                    if (matCheckIdx2[i] != 0)
                    {
                        matCheckIdx2[i]--;

                        if (RuneExOptv2[i] > RuneExOptv[matCheckIdx2[i]])
                        {
                            SetItemToolTips[i + 4].text = buff + SetItemToolTips[i + 4].text + "[-]";
                        }
                        else if (RuneExOptv2[i] < RuneExOptv[matCheckIdx2[i]])
                        {
                            SetItemToolTips[i + 4].text = debuff + SetItemToolTips[i + 4].text + "[-]";
                        }
                    }
                    else
                    {
                        if (RuneExOptv2[i] != 0)
                        {
                            SetItemToolTips[i + 4].text = buff + SetItemToolTips[i + 4].text + "[-]";
                        }
                    }
                }
            }
            else
            {
                // This is the fallback when restrictions differ. The loop runs over the second
                // half of SetItemToolTips (indices 4 onward) and marks every non-empty slot green.
                for (int i = 0; i < SetItemToolTips.Length - 4; i++)
                {
                    if (!string.IsNullOrEmpty(SetItemToolTips[i + 4].text))
                    {
                        SetItemToolTips[i + 4].text = buff + SetItemToolTips[i + 4].text + "[-]";
                    }
                }
            }
        }
    }

    /// <summary>
    /// Restores the four anchor offsets recorded for arrow slot idx, in the order left, right,
    /// bottom, top. It is called after each sprite swap and MakePixelPerfect, which resizes the
    /// sprite, so the arrow keeps its recorded frame.
    /// </summary>
    void SetArrowAnchorPosition(UISprite arrow, int idx)
    {
        arrow.leftAnchor.absolute = ArrowPos[idx, 0];
        arrow.rightAnchor.absolute = ArrowPos[idx, 1];
        arrow.bottomAnchor.absolute = ArrowPos[idx, 2];
        arrow.topAnchor.absolute = ArrowPos[idx, 3];
    }

    /// <summary>
    /// Records an arrow's current anchor offsets into row idx of ArrowPos. That row should be
    /// filled before SetArrowAnchorPosition uses it.
    /// </summary>
    void InitArrowAnchorPosition(UISprite arrow, int idx)
    {
        ArrowPos[idx, 0] = arrow.leftAnchor.absolute;
        ArrowPos[idx, 1] = arrow.rightAnchor.absolute;
        ArrowPos[idx, 2] = arrow.bottomAnchor.absolute;
        ArrowPos[idx, 3] = arrow.topAnchor.absolute;
    }

    /// <summary>
    /// Returns the main option name stored for the first rune by UpdateRuneItemInfo2.
    /// </summary>
    public string GetRuneMainOpt()
    {
        return RuneMainOpt;
    }

    /// <summary>
    /// Registers a loading popup with no button handlers. Each Set*Popup below follows this
    /// pattern: depth from the open count, set type and handlers, add to CurrentPops, then
    /// SortCamera.
    /// </summary>
    public void SetSweepLoading(PopupType type)
    {
        // Depth is taken before this popup is added. For example, with 2 popups open z = (2+1) *
        // -5 = -15, one step of 5 nearer the camera than the popup opened before it.
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);

        this._PType = type;
        this.Btn1Dlg = null;
        this.Btn2Dlg = null;

        PopupManager.CurrentPops.Add(this);

        PopupManager.instance.SortCamera();


    }

    /// <summary>
    /// Fills the sweep result. SubText[0] shows the gold gained, adjusted and tinted by any pet
    /// gold reward. SubText[1] shows the clear gold. One item icon is created per non-gold reward.
    /// The popup is then registered with the OK and restart handlers on buttons 1 and 2.
    /// </summary>
    public void SetSweepResult( PopupType type , int gainGold , int clearGold , ServerCommon.FinanceParameter addfinance, List<ServerCommon.RewardValueDesc> sweepRewards, ServerCommon.Pets.PetAbilitySupplementReward PASRewards, delegatePopupMessage okdlg, delegatePopupMessage restartdlg)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);

        // The custom "0,000" format pads to at least four digits, so 5 would print as "0,005". It
        // is used only from 1000 up, where 12345 prints as "12,345" with the culture's group
        // separator.
        string goldStr = string.Format( gainGold >= 1000 ? "{0:0,000}" : "{0}" , gainGold );
        Transform tr = transform.FindChild("Camera/Anchor/gold/pet_mark");
        if (tr != null)
        {
            var iconLoad = tr.GetComponent<IconLoad>();
            if (iconLoad != null)
            {
                iconLoad.gameObject.SetActive(false);
                // The pet mark was hidden above and is shown again only if the reward's pet index
                // is found in the pet table.
                if (PASRewards != null)
                {
                    var pet = TableManagerCS.instance.PetTable.FindPetBase(PASRewards.petidx);
                    if (pet != null)
                    {
                        iconLoad.LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, pet.g_index);
                        iconLoad.gameObject.SetActive(true);
                    }
                    // Only Gold entries are used. Each one recomputes the sum from gainGold, so
                    // with several Gold entries the last non-zero one decides the text. A zero v1
                    // leaves the plain figure.
                    for (int i = 0; i < PASRewards.rewards.Count; i++)
                    {
                        if (PASRewards.rewards[i].type != ServerCommon.RewardType.Gold)
                            continue;
                        // Example: gainGold 900 and a pet reward of +200 give sum 1100, shown in
                        // the green tag as "1,100". A reward of -50 gives 850 in the red tag.
                        int sum = gainGold + PASRewards.rewards[i].v1;
                        if (PASRewards.rewards[i].v1 > 0)
                        {
                            SubText[0].color = DefineClass.getColor(5, 139, 0, 255);
                            goldStr = string.Format(sum >= 1000 ? "[A0FF30]{0:0,000}" : "[A0FF30]{0}", sum);
                        }
                        else if (PASRewards.rewards[i].v1 < 0)
                        {
                            goldStr = string.Format(sum >= 1000 ? "[BF1915]{0:0,000}" : "[BF1915]{0}", sum);
                        }
                    }
                }
            }
        }
        SubText[0].text = goldStr;
        SubText[1].text = string.Format(clearGold >= 1000 ? "+ {0:0,000}" : "+ {0}", clearGold);

        List<ServerCommon.RewardValueDesc> listTmp = new List<ServerCommon.RewardValueDesc>();

        // Gold is already shown in the labels above, so only non-gold rewards become item icons.
        for (int i = 0; i < sweepRewards.Count; i++)
        {
            if (sweepRewards[i].type != ServerCommon.RewardType.Gold)
                listTmp.Add(sweepRewards[i]);
        }

        // The "noitem" marker is visible exactly when no non-gold reward remains.
        transform.FindChild("Camera/Anchor/noitem").gameObject.SetActive(listTmp.Count == 0);

        if (listTmp.Count != 0)
        {
            for (int i = 0; i < listTmp.Count; i++)
            {
                if (listTmp[i] != null)
                {
                    // Each reward is converted to a RewardDropNodeDesc, copying type and v1-v3,
                    // because that is what the icon's SetCardLabel receives.
                    GameObject GO = NGUITools.AddChild(ItemIconPos, ManagerCS.instance.IconItem);

                    ServerCommon.RewardDropNodeDesc reward = new ServerCommon.RewardDropNodeDesc();
                    reward.type = listTmp[i].type;
                    reward.v1 = listTmp[i].v1;
                    reward.v2 = listTmp[i].v2;
                    reward.v3 = listTmp[i].v3;

                    GO.GetComponent<IconManage>().SetCardLabel(reward);
                }
            }
        }
        // Type and handlers are set after the labels and icons are built. Registration and camera
        // sort come last, as in the other Set*Popup methods.
        this._PType = type;
        this.Btn1Dlg = okdlg;
        this.Btn2Dlg = restartdlg;

        PopupManager.CurrentPops.Add(this);

        PopupManager.instance.SortCamera();

    }

    // 고블린 상점;
    public void SetGoblinStorePopup(PopupType type, ServerCommon.PersonalVendor.PersonalVendor_GetProductListResultParameter info)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);

        this._PType = type;

        // Content setup is handed to the PopupGoblinStore component on this object. Button
        // handlers are left as they were.
        transform.GetComponent<PopupGoblinStore>().SetGoblinStore(info);
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    // 길드전 보상;
    public void SetGuildRewardPopup(PopupType type, ServerCommon.GuildConquest.GuildWar.TakeGuildWarRewardInfo info)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);

        // Fills the guild war reward panel. Both rank labels come from the "GuildPvp" localization
        // table, filled with the guild rank and the player's own rank.
        Transform panel = transform.FindChild("Camera/Anchor/Panel");
        panel.FindChild("guildrank").GetComponent<UILabel>().text = SSLocalization.Format("GuildPvp", 45, info.guildRank);
        panel.FindChild("myrank").GetComponent<UILabel>().text = SSLocalization.Format("GuildPvp", 96, info.myRank);

        // Both reward containers are hidden and both get the same icon. Only the one matching
        // whether a hero is attached is shown again below.
        panel.FindChild("ruby").gameObject.SetActive(false);
        panel.FindChild("rubyhero").gameObject.SetActive(false);

        string iconimg = TableManagerCS.instance.FindIconName(info.rwd, false);

        panel.FindChild("ruby").GetComponent<UISprite>().spriteName = iconimg;
        panel.FindChild("rubyhero/ruby").GetComponent<UISprite>().spriteName = iconimg;

        // A heroidx of 0 means a plain reward. Any other value shows the hero variant, with its
        // portrait, a "★" plus grade label, a background colour from the grade, and the hero name.
        if (info.heroidx == 0) 
        {
            panel.FindChild("ruby").gameObject.SetActive(true);
            panel.FindChild("ruby/Label").GetComponent<UILabel>().text = "+ " + info.rwd.v1;
        }
        else 
        {
            panel.FindChild("rubyhero").gameObject.SetActive(true);
            panel.FindChild("rubyhero/ruby/Label").GetComponent<UILabel>().text = "+ " + info.rwd.v1;

            panel.FindChild("rubyhero/Hero/Texture").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, TableManagerCS.instance.HeroTable.GetResName(info.heroidx));
            panel.FindChild("rubyhero/Hero/Label").GetComponent<UILabel>().text = "★" + TableManagerCS.instance.HeroTable.GetGrade(info.heroidx);
            panel.FindChild("rubyhero/Hero/Sprite").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(TableManagerCS.instance.HeroTable.GetGrade(info.heroidx));
            panel.FindChild("rubyhero/Hero/Name").GetComponent<UILabel>().text = TableManagerCS.instance.HeroTable.FindHeroBase(info.heroidx).heroname;
        }

        this._PType = type;
        this.Btn1Dlg = null;
        this.Btn2Dlg = null;

        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    /// <summary>
    /// Opens the strengthening guide. Its type is always STRONGGUIDE, whatever GuidePopType is
    /// passed.
    /// </summary>
    public void SetStrongGuidePopup(GuidePopType type, int SelectIdx=0)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);

        this._PType = PopupType.STRONGGUIDE;
        this.Btn1Dlg = null;
        this.Btn2Dlg = null;

        // For any guide type except the default, the UIToggle on child SelectIdx of ItemIconPos is
        // switched on. SelectIdx must be a valid child index.
        if (type != GuidePopType.TYPE_STRONG_DEFAULT)
            ItemIconPos.transform.GetChild(SelectIdx).GetComponent<UIToggle>().value = true;

        // Small popups are closed before this one is registered, so they are not counted in
        // CurrentPops when the camera order is sorted.
        PopupManager.instance.RemoveSmallPops();

        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    /// <summary>
    /// 조각교환
    /// </summary>
    /// <param name="type"></param>
    public void SetPieceExchangePopup(PopupType type, ServerCommon.PieceExchange.PieceExchange_GetResultParameter res)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);

        this._PType = type;

        // Content comes from the PieceExchange component's Init, using the server result passed
        // in.
        transform.GetComponent<PieceExchange>().Init(res);

        this.Btn1Dlg = null;
        this.Btn2Dlg = null;

        PopupManager.instance.RemoveSmallPops();

        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    /// <summary>
    /// 이벤트 미션 팝업
    /// </summary>
    /// <param name="type"></param>
    public void SetEventMissionPopup(PopupType type, ServerCommon.Mission_GetEventMissionListResultParameter res)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);

        this._PType = type;

        // The event mission list is built by the EventMission component from the server result.
        transform.GetComponent<EventMission>().InitEventMissionUI(res);

        this.Btn1Dlg = null;
        this.Btn2Dlg = null;

        PopupManager.instance.RemoveSmallPops();

        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    /// <summary>
    /// 경험치 물약 사용
    /// </summary>
    /// <param name="type"></param>
    public void SetEXPPotionPopup(PopupType type)
    {
        // Registers the popup with no content setup beyond type and cleared button handlers.
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);

        this._PType = type;

        this.Btn1Dlg = null;
        this.Btn2Dlg = null;

        PopupManager.instance.RemoveSmallPops();

        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    public void SetWorshipPopup(PopupType type)
    {
        // Same registration sequence as the EXP potion popup: depth, type, cleared handlers, small
        // popups removed, then added and sorted.
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);

        this._PType = type;

        this.Btn1Dlg = null;
        this.Btn2Dlg = null;

        PopupManager.instance.RemoveSmallPops();

        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    #region UniWebView Popup

    /// <summary>
    /// Attaches a UniWebView to this object on first use and loads the url.
    /// </summary>
    void SetWebView(string url)
    {
        _webView = GetComponent<UniWebView>();

        // Event handlers are subscribed only when the component is newly added. Later calls reuse
        // it without subscribing twice.
        if (_webView == null)
        {
            _webView = gameObject.AddComponent<UniWebView>();
            _webView.OnReceivedMessage += OnReceivedMessage;
            _webView.OnLoadComplete += OnLoadComplete;
            _webView.OnWebViewShouldClose += OnWebViewShouldClose;
            _webView.InsetsForScreenOreitation += InsetsForScreenOreitation;
        }
        // A build whose version string contains this literal loads the url unchanged. Every other
        // build appends a random query value, so each load asks for a fresh page instead of a
        // cached one.
        if (SceneStarter.GameVersion.Contains("1.3.7"))
        {
            _webView.url = url;
            Debug.LogWarning("1.3.7 webview");
        }
        else
        {
            // Random.Range with int arguments excludes the upper bound, so the value is 1000-9999,
            // for example "?nocache=4821".
            int randomValue = UnityEngine.Random.Range(1000, 10000);
            _webView.url = url + "?nocache=" + randomValue;
            Debug.LogWarning(  SceneStarter.GameVersion + ": webview" + randomValue);
        }

        _webView.Load();
        // _errorMessage is cleared after Load is started.
        _errorMessage = null;
    }

    public void getmsg(string rawMessage)
    {
        string[] ssParseAction = rawMessage.Split(new string[] { "://" }, StringSplitOptions.None);
        if (ssParseAction.Length >= 2)
        {
            string path = ssParseAction[0];
            string temp2 = string.Empty;
            for (int i = 1; i < ssParseAction.Length; ++i)
            {
                temp2 = temp2 + ssParseAction[i];
            }
            // Only the first '?' splits off the action. For example, "close?x=1&y=a%20b" gives
            // action "close" and argument text "x=1&y=a%20b".
            string[] temp = temp2.Split("?"[0]);
            string action = temp[0];
            Dictionary<string, string> args = new Dictionary<string, string>();
            if (temp.Length > 1)
            {
                string[] argsArray = temp[1].Split("&"[0]);
                foreach (string pair in argsArray)
                {
                    // Pairs without '=' are skipped. A value containing '=' keeps only the part
                    // before its next '='. A repeated key keeps its last value, because the
                    // indexer overwrites.
                    string[] keyandvalue = pair.Split("="[0]);
                    if (keyandvalue.Length > 1)
                    {
                        args[keyandvalue[0]] = WWW.UnEscapeURL(keyandvalue[1]);
                    }
                }
            }
        }
        else
        {
            Debug.LogError("Bad url scheme. Can not be parsed to UniWebViewMessage: " + rawMessage);
        }
    }


    #endregion

    /// <summary>
    /// Registers the macro box. Button 3 stops the running macro through ManagerCS, while buttons 1
    /// and 2 have no handler.
    /// </summary>
    public void SetMacroBoxPopup(PopupType type)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);

        this._PType = type;

        this.Btn1Dlg = null;
        this.Btn2Dlg = null;

            this.Btn3Dlg = delegate ()
            {
                ManagerCS.instance.MacroStop();
            };

        PopupManager.instance.RemoveSmallPops();

        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    // 아이템 선택식 강림 이벤트 영웅
    public void SetPickingHeroPopup(PopupType type, long midx, List<ServerCommon.DataTable_GetOptionalCouponDetailInfoResultParameter.OptionalCouponRewardDesc> _conList)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);

        this._PType = type;

        this.Btn1Dlg = null;
        this.Btn2Dlg = null;

        // The PickingHero component is initialised with midx and the coupon reward list before the
        // popup is registered.
        transform.GetComponent<PickingHero>().InitPickingHero(midx, _conList);

        PopupManager.instance.RemoveSmallPops();

        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    // 성역 파견대 
    public void SetExploreArmesPopup()
    {
        // Opens the popup with its type always EXPLOREARMES. It follows the same depth, cleared
        // handlers, RemoveSmallPops, register and sort sequence as the other Set*Popup methods.
        transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);

        this._PType = PopupType.EXPLOREARMES;
        this.Btn1Dlg = null;
        this.Btn2Dlg = null;

        PopupManager.instance.RemoveSmallPops();

        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }
}
