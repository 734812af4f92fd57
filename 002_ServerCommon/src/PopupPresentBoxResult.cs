/*
 * Shows the rewards from a present box: a single reward uses the template slot as it is, while
 * several are each drawn in a copy of the template laid out in a centered row, with the background
 * widened to fit. setRewardIcon fills a slot according to the reward type. The close button either
 * runs the given stop callback and removes every popup, or, with no callback, closes only this
 * popup.
 */
using UnityEngine;
using ServerCommon;
using ServerCommon.DataTables;

public class PopupPresentBoxResult : MonoBehaviour {
    
    public UISprite mainBG;
    public Transform Panel;
    public GameObject rewardBase;

    /// <summary>
    /// Horizontal spacing between reward slots; half of it (110) is the offset used to center the
    /// row.
    /// </summary>
    private const int rewardWidth = 220;

    public void Init(System.Collections.Generic.List<ServerCommon.RewardValueDesc> _rewardList, delegatePopupMessage _stopCoroutineDel)
    {
        if (_rewardList.Count == 1)
        {
            rewardBase.SetActive(true);
            setRewardIcon(rewardBase, _rewardList[0]);
        }
        else
        {
            // The template is hidden and serves only as the source for the copies.
            rewardBase.SetActive(false);

            for (int i = 0; i < _rewardList.Count; i++)
            {
                GameObject newBaseObj = UnityEngine.Object.Instantiate(rewardBase) as GameObject;
                newBaseObj.SetActive(true);
                newBaseObj.transform.parent = Panel;
                newBaseObj.transform.localScale = Vector3.one;
                // x = -110*(n-1) + 220*i centers the row on zero; with n = 3 the slots sit at
                // -220, 0 and 220.
                newBaseObj.transform.localPosition = new Vector3(-(110 * (_rewardList.Count - 1)) + (rewardWidth * i), 0, 0);

                setRewardIcon(newBaseObj, _rewardList[i]);
            }

            // The background grows by one slot width for each reward beyond two: with n = 3 it
            // gains 220, with n = 2 it is unchanged.
            mainBG.width += rewardWidth * (_rewardList.Count - 2);
        }

        // Earlier listeners are cleared so that a repeated Init leaves only this one handler.
        Panel.FindChild("close").GetComponent<UIButton>().onClick.Clear();
        EventDelegate.Set(Panel.FindChild("close").GetComponent<UIButton>().onClick, delegate()
        {
            if(_stopCoroutineDel != null)
            {
                _stopCoroutineDel();
                PopupManager.instance.RemoveAllPops();
            }
            else
            {
                transform.GetComponent<Popup>().PressCloseBtn();
            }
        });
    }

    void setRewardIcon(GameObject _obj, RewardValueDesc _reward)
    {
        Transform tItem = _obj.transform.FindChild("item");
        Transform tIcon = _obj.transform.FindChild("icon");

        // Hero and Equip rewards use the large icon, coloured by the grade from their table, with
        // a star sprite for that grade; every other type shows just the item sprite named by
        // FindIconName.
        switch (_reward.type)
        {
            case RewardType.Hero:
                tItem.gameObject.SetActive(false);
                tIcon.gameObject.SetActive(true);

                HeroBases tBase = TableManagerCS.instance.HeroTable.FindHeroBase(_reward.v1);
                tIcon.GetComponent<UISprite>().color = DefineClass.getHeroBackColor(tBase.grade);
                tIcon.FindChild("Texture").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, tBase.g_index);
                tIcon.FindChild("star").GetComponent<UISprite>().spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, tBase.grade);
                tIcon.FindChild("star").GetComponent<UISprite>().MakePixelPerfect();
                tIcon.FindChild("star").localScale = Vector3.one * 0.7f;
                break;
            case RewardType.Equip:
                tItem.gameObject.SetActive(false);
                tIcon.gameObject.SetActive(true);

                EquipItemAbility tAbility = TableManagerCS.instance.EquipItemTable.FindAbility(_reward.v1);
                tIcon.GetComponent<UISprite>().color = DefineClass.getEquipBackColor(tAbility.grade);
                tIcon.FindChild("Texture").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, tAbility.g_index);
                tIcon.FindChild("star").GetComponent<UISprite>().spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Item, tAbility.grade);
                tIcon.FindChild("star").GetComponent<UISprite>().MakePixelPerfect();
                tIcon.FindChild("star").localScale = Vector3.one * 0.7f;
                break;
            default:
                tItem.gameObject.SetActive(true);
                tIcon.gameObject.SetActive(false);

                tItem.GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName(_reward, false);
                break;
        }
        // The text label is filled for every reward type.
        _obj.transform.FindChild("Label").GetComponent<UILabel>().text = ManagerCS.instance.GetRewardExplain(_reward.type, _reward.v1, _reward.v2, _reward.v3, false);
    }
}
