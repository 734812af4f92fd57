using UnityEngine;
using ServerCommon;
using static ServerCommon.DataTables.HeroSynastryTable;

public class SynastryListItem : MonoBehaviour 
{
    ServerCommon.DataTables.HeroSynastryTable.SynastryData synastryData;
    public UISprite synastryIcon;
    public UILabel synastryName;
    public UILabel synastryExplain;
    public UIButton synastryDetailInfoBtn;

    public void SetSynastryData(SynastryData _data)
    {
        synastryData = _data;

        synastryName.text = _data.name;
        // The icon comes from the table by synastry type. The name and text come straight from the
        // data.
        synastryIcon.spriteName = TableManagerCS.instance.HeroSynastryTable.GetSynastryIconName(synastryData.synastry_type);
        synastryExplain.text = synastryData.explain;
        // The handler reads the field when clicked, so it opens the last data set.
        EventDelegate.Add(synastryDetailInfoBtn.onClick, delegate () {
                    PopupManager.instance.MakeSynastryDetailPopup(synastryData.synastry_type);
        });
    }



}
