/*
 * Fills one cash shop package row from its order info: icon sprite, localized name, a new label, a
 * reward mark, and finally a cleared selection frame. Growth packages also read lobby state
 * through the scene's UIObject UIController to decide the new label.
 */
using UnityEngine;
using ServerCommon;
using ServerCommon.CashProduct;

public class PackageShopListItem : MonoBehaviour {
    public ReformCashShopOrderInfo PackageData;
    public UISprite PackageIcon;
    public UILabel PackageName;

    public GameObject NewLabel;
    public GameObject GetRewardMark;
    public GameObject SelectFrame;

    public void SetPackageListItem(ReformCashShopOrderInfo _data)
    {
        PackageData = _data;        

        PackageIcon.spriteName = PackageData.i_name;
        PackageName.text = SSLocalization.Get("newShop", PackageData.t_csv);

        // Only the two growth categories depend on lobby state; every other package shows the new
        // label when label is 1 and never shows the reward mark.
        if (PackageData.p_cate == CashProductCategory.GrowthCash || PackageData.p_cate == CashProductCategory.GrowthCash2)
        {
            GameObject UIObject = GameObject.Find("UIObject");
            if (UIObject != null)
            {
                UIController UIController = UIObject.GetComponent<UIController>();

                if (PackageData.label == 1) 
                {
                    // A label 1 growth package keeps its new label unless its take info bBuy is
                    // true.
                    if (PackageData.p_cate == CashProductCategory.GrowthCash) NewLabel.SetActive(!(UIController.GetEnterLobby.growthcashtakeinfo.bBuy == true));
                    else if (PackageData.p_cate == CashProductCategory.GrowthCash2) NewLabel.SetActive(!(UIController.GetEnterLobby.growthcash2takeinfo.bBuy == true));
                }
                else NewLabel.SetActive(false);
                GetRewardMark.SetActive(ManagerCS.instance.CheckGrowthPackageTakeReward(PackageData.p_cate));
            }
            else
            {
                // With no UIObject in the scene, lobby state is not read and the row falls back to
                // the label flag alone.
                NewLabel.SetActive(PackageData.label == 1);
                GetRewardMark.SetActive(false);
            }
        }
        else
        {
            NewLabel.SetActive(PackageData.label == 1);
            GetRewardMark.SetActive(false);
        }

        // Each fill clears the selection frame; SetSelect turns it on later.
        SetSelect(false);
    }

    public void SetSelect(bool _bIsOn)
    {
        SelectFrame.SetActive(_bIsOn);
    }
}
