/*
 * Fills the arena skill list: the skill table's own list is sorted in place by sidx ascending, one
 * list item per skill is added to the grid and named by its position as two digits, and each item
 * gets its skill icon plus its localized name and description before the grid is repositioned.
 */
using UnityEngine;
using ServerCommon;
using ServerCommon.DataTables;

public class PopupRealTimeArenaSkillInfo : MonoBehaviour {

    public UIGrid SkillListGrid;

    public void SetSkillInfo()
    {
        GameObject tObj = Resmanager.Load("UI/ListItem/New_SkillList", "prefab") as GameObject;
        GameObject item = null;
        
        //스킬 정보
        System.Collections.Generic.List<RealTimeArenaSkillTable.SkillInfo> skillInfo = TableManagerCS.instance.RealTimeArenaSkillTable.skill_info;
        skillInfo.Sort(delegate(RealTimeArenaSkillTable.SkillInfo a, RealTimeArenaSkillTable.SkillInfo b)
        {
            if (a.sidx > b.sidx) return 1;
            else if (a.sidx < b.sidx) return -1;
            else return 0;
        });

        for (int i = 0; i < skillInfo.Count; i++)
        {
            item = NGUITools.AddChild(SkillListGrid.gameObject, tObj);
            item.name = string.Format("{0:D2}", i);
            SetSkillListItem(skillInfo[i], item);
        }

        SkillListGrid.Reposition();
    }

    void SetSkillListItem(RealTimeArenaSkillTable.SkillInfo _info, GameObject _item)
    {
        // The name and the description are looked up in the ArenaSkill localization section using
        // the skill's own keys.
        _item.transform.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, _info.icon);
        _item.transform.FindChild("skill_name").GetComponent<UILabel>().text = SSLocalization.Get("ArenaSkill", _info.titlecsv);
        _item.transform.FindChild("skill_info").GetComponent<UILabel>().text = SSLocalization.Get("ArenaSkill", _info.explaincsv);
    }
}
