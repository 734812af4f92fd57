/*
 * Fills the arena grade information popup. It builds one list entry per grade from
 * WorldArenaRankTable, files each entry under its league's grid, and opens the tab for the
 * player's current grade. Awake caches the UI controller and loads the entry prefab. Init must
 * then be called with the owning Popup, which the close button uses.
 */
using UnityEngine;

using System;

using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.Enums;

public class PopupArenaGradeInfo : MonoBehaviour
{
    /// <summary>
    /// Grid and LeagueTabBtn are indexed by league: 0 legend, 1 master, 2 challenger.
    /// </summary>
    public UIScrollView ScrollView;
    public UIGrid[] Grid;
    public UIToggle[] LeagueTabBtn;

    GameObject tArenaGradeIconInfoList;
    UIController _uiController;

    Popup popup;

    /// <summary>
    /// Finds the owned hero whose manidx equals hsidx, or returns null if there is none.
    /// </summary>
    ServerCommon.HeroCompanion searchHSIdx(long hsidx)
    {
        return _uiController.GetHeroList.heroes.Find(row => row.manidx == hsidx);
    }

    ServerCommon.DataTables.HeroBases searchHeroBases(int _idx)
    {
        return TableManagerCS.instance.HeroTable.FindHeroBase(_idx);
    }

    public void SelectCloseBtn()
    {
        popup.PressCloseBtn();
    }

    /// <summary>
    /// Any failure finding UIObject or its UIController is swallowed, which leaves _uiController
    /// null.
    /// </summary>
    void Awake()
    {
        try
        {
            _uiController = GameObject.Find("UIObject").GetComponent<UIController>();
        }
        catch
        {
        }

        tArenaGradeIconInfoList = Resmanager.Load("UI/ListItem/New_ArenaGradeIconInfoList", "prefab") as GameObject;
    }

    /// <summary>
    /// Stores the popup first, because SelectCloseBtn closes it through this reference.
    /// </summary>
    public void Init(Popup _popup, int _curGrade)
    {
        popup = _popup;

        initGradeList(_curGrade);
    }

    public void initGradeList(int _curGrade)
    {
        string _tInfoStr = string.Empty;
        Transform _trTmp = null;
        WorldArenaRankTable.GradeInfo _gradeInfo = null;
        WorldArenaRankTable.RankInfo _rankInfo = null;

        // Sorts the shared table list in place, highest grade first, so grade 5 comes before grade
        // 3 and each grid lists grades in descending order.
        TableManagerCS.instance.WorldArenaRankTable.gradechecklist.Sort((a, b) =>
        {
            if (a.grade < b.grade)
                return 1;
            else if (a.grade > b.grade)
                return -1;
            else
                return 0;
        });

        for (int i = 0; i < TableManagerCS.instance.WorldArenaRankTable.gradechecklist.Count; ++i)
        {
            _rankInfo = TableManagerCS.instance.WorldArenaRankTable.gradechecklist[i];

            // An entry is skipped if it is marked NotCounting, if it has no matching grade row, or
            // if its limit is anything other than PointAndPercent.
            if (_rankInfo.Limit == eWorldArenaGradeLimit.NotCounting)
                continue;

            _gradeInfo = TableManagerCS.instance.WorldArenaRankTable.grade.Find(row => row.grade == _rankInfo.grade);

            if (_gradeInfo == null)
                continue;

            if (_rankInfo.Limit != eWorldArenaGradeLimit.PointAndPercent)
                continue;

            //position
            int _gridIdx = 0;
            // A league not listed here falls back to grid 0.
            switch (_rankInfo.League)
            {
                case WorldArenaLeague.LEGEND:
                    _gridIdx = 0;
                    break;
                case WorldArenaLeague.MASTER:
                    _gridIdx = 1;
                    break;
                case WorldArenaLeague.CHALLENGER:
                    _gridIdx = 2;
                    break;
            }

            // The new entry is named after its grade and its icon sprite is taken from the grade
            // row.
            _trTmp = NGUITools.AddChild(Grid[_gridIdx].gameObject, tArenaGradeIconInfoList).transform;

            //grade
            _trTmp.name = _gradeInfo.grade.ToString();
            _trTmp.FindChild("icon").GetComponent<UISprite>().spriteName = _gradeInfo.g_index;

            //detail info
            _trTmp.FindChild("grade").gameObject.SetActive(false);
            // All three labels start hidden; the switch turns on either grade with point or
            // gradeonly.
            _trTmp.FindChild("point").gameObject.SetActive(false);

            _trTmp.FindChild("gradeonly").gameObject.SetActive(false);

            switch (_rankInfo.Limit)
            {
                case eWorldArenaGradeLimit.Unrank:
                    _trTmp.FindChild("gradeonly").gameObject.SetActive(true);
                    _trTmp.FindChild("gradeonly").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 344);
                    break;

                case eWorldArenaGradeLimit.PointAndPercent:
                    //if same
                    if (_rankInfo.rankpercent_min == _rankInfo.rankpercent_max)
                    {
                        _tInfoStr = string.Format("{0}%", _rankInfo.rankpercent_min);
                    }
                    else
                    {
                        _tInfoStr = string.Format("{0}% ~ {1}%", _rankInfo.RankPer_Min, _rankInfo.RankPer_Max);
                    }

                    // A positive rankpoint shows the range and point labels together; zero or
                    // below shows the range alone in gradeonly.
                    if (_rankInfo.rankpoint > 0)
                    {
                        _trTmp.FindChild("grade").gameObject.SetActive(true);
                        _trTmp.FindChild("grade").GetComponent<UILabel>().text = _tInfoStr;

                        _trTmp.FindChild("point").gameObject.SetActive(true);
                        _trTmp.FindChild("point").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 115, _rankInfo.rankpoint);
                    }
                    else
                    {
                        _trTmp.FindChild("gradeonly").gameObject.SetActive(true);
                        _trTmp.FindChild("gradeonly").GetComponent<UILabel>().text = _tInfoStr;
                    }
                    break;

                case eWorldArenaGradeLimit.PointAndRanking:
                    //if same
                    if (_rankInfo.rankmin == _rankInfo.rankmax)
                    {
                        _tInfoStr = SSLocalization.Format("Arena", 113, _rankInfo.rankmin);
                    }
                    else
                    {
                        _tInfoStr = SSLocalization.Format("Arena", 114, _rankInfo.rankmin, _rankInfo.rankmax);
                    }

                    if (_rankInfo.rankpoint > 0)
                    {
                        _trTmp.FindChild("grade").gameObject.SetActive(true);
                        _trTmp.FindChild("grade").GetComponent<UILabel>().text = _tInfoStr;

                        _trTmp.FindChild("point").gameObject.SetActive(true);
                        _trTmp.FindChild("point").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 115, _rankInfo.rankpoint);
                    }
                    else
                    {
                        _trTmp.FindChild("gradeonly").gameObject.SetActive(true);
                        _trTmp.FindChild("gradeonly").GetComponent<UILabel>().text = _tInfoStr;
                    }
                    break;
            }

            // Both labels are written again after the switch whether or not they are visible.
            _trTmp.FindChild("grade").GetComponent<UILabel>().text = _tInfoStr;
            _trTmp.FindChild("point").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 115, _rankInfo.rankpoint);
        }

        // The current grade's league picks the tab. With no matching grade, the first tab is
        // chosen when any tab exists.
        _rankInfo = TableManagerCS.instance.WorldArenaRankTable.gradechecklist.Find(row => row.grade == _curGrade);

        if ( (_rankInfo == null) && (LeagueTabBtn.Length > 0) )
            LeagueTabBtn[0].value = true;
        else
        {
            switch (_rankInfo.League)
            {
                case WorldArenaLeague.LEGEND:
                    LeagueTabBtn[0].value = true;
                    break;
                case WorldArenaLeague.MASTER:
                    LeagueTabBtn[1].value = true;
                    break;
                case WorldArenaLeague.CHALLENGER:
                    LeagueTabBtn[2].value = true;
                    break;
                default:
                    LeagueTabBtn[0].value = true;
                    break;
            }
        }
    }
}
