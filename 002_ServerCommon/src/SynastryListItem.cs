/*
 * Fills a synastry row with its name, table icon and explanation, and wires its detail button to
 * open the synastry detail popup.
 */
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

    public void SetSynastryData(ServerCommon.DataTables.HeroSynastryTable.SynastryData _data)
    {
        synastryData = _data;

        synastryName.text = _data.name;
        // The icon name comes from the hero synastry table, looked up by synastry_type.
        synastryIcon.spriteName = TableManagerCS.instance.HeroSynastryTable.GetSynastryIconName(synastryData.synastry_type);
        synastryExplain.text = synastryData.explain;
        EventDelegate.Add(synastryDetailInfoBtn.onClick, delegate () {
                    PopupManager.instance.MakeSynastryDetailPopup(synastryData.synastry_type);
        });
    }

    // TeamBuffUI's form: the item also opens the caller's name box at its own position; _idx picks the box's pivot.
    public void SetSynastryData(ServerCommon.DataTables.HeroSynastryTable.SynastryData _data, System.Action<string, Vector3, int> _openNameBox, int _idx)
    {
        SetSynastryData(_data);
        // This handler is added after the one from the first overload, so one click opens the
        // detail popup and also the name box at the item's position.
        EventDelegate.Add(synastryDetailInfoBtn.onClick, delegate () {
                    _openNameBox(_data.name, transform.position, _idx);
        });
    }



}
