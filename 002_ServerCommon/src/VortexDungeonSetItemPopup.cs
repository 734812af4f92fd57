/*
 * Lets the player trade set-equipment pieces plus a currency for a random set item. Start caches
 * the UIController, then InitUI loads row 0 of the table's set-piece entries into setequipPiece
 * and shows the owned pieces, the required pieces, the price and one row per set in its craft
 * group. SelectPickBtn checks pieces and then funds, and asks for confirmation before sending the
 * request. The network callback only stores the reply and raises a flag; Update handles it
 * afterwards, refreshes the piece count, plays the crafting effect and opens the result popup.
 */
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.VortexDungeon;

public class VortexDungeonSetItemPopup: MonoBehaviour
{
	public GameObject SetItemListObj;
	public UISprite PieceItemSprite;
	public UILabel PieceItemLabel;
	public UIGrid SetItemGrid;
	public UISprite PieceItemPriceSprite;
	public UILabel PieceItemPriceLabel;
	public UISprite SpendPriceSprite;
	public UILabel SpendPriceLabel;

	VortexDungeonTable.SetEquipPieceInfo setequipPiece;

	private UIController			_uiController;

	/// <summary>
	/// The packet list is reused for every request; revParam and the flag carry the reply from the
	/// network callback to Update.
	/// </summary>
	private List< object >			packet;
	private string					revParam;
	private bool					bVortexDungeon_RandomEquipByPieceItemResult;

	void Start()
	{
		_uiController = GameObject.Find("UIObject").GetComponent<UIController> ();
		packet = new List<object>();
		revParam = null;
		InitUI();
	}
	
	void Update()
	{
		UpdateVortexDungeon_RandomEquipByPieceItemResult();
	}
	
	void InitUI()
	{
		setequipPiece = TableManagerCS.instance.VortexDungeonTable.setequipPiece[0];
		PieceItemSprite.spriteName = setequipPiece.resName;
		// When the lobby piece list has no entry for this piece, a new ItemArticle is used so the
		// label shows its default count instead of failing on null.
		ItemArticle PickItemData = _uiController.GetEnterLobby.piecelist.Find(row => row.idx.Equals(setequipPiece.uidx));
		if(PickItemData == null)
		{
			PickItemData = new ItemArticle();
		}
		PieceItemLabel.text = PickItemData.cnt.ToString();
		
		PieceItemPriceSprite.spriteName = setequipPiece.resName;
		PieceItemPriceLabel.text = setequipPiece.exCnt.ToString();
		
		SpendPriceSprite.spriteName = TableManagerCS.instance.FindIconName(setequipPiece.spendType);
		SpendPriceLabel.text = setequipPiece.spendValue.ToString();
		// Rows are the set-view entries whose group_idx equals the piece's craft group, one cloned
		// SetItemListObj per entry.
		List<VortexDungeonTable.SetItemViewInfo> setItemList = TableManagerCS.instance.VortexDungeonTable.setitemView.FindAll(row => row.group_idx.Equals(setequipPiece.craft_Group));
		for(int i = 0; i < setItemList.Count;i++)
		{
			GameObject obj = NGUITools.AddChild(SetItemGrid.gameObject, SetItemListObj);
			SetListObj(obj.transform, setItemList[i]);
		}
	}

	/// <summary>
	/// Each row holds a localized title and three slots, item1 to item3, for the weapon, armor and
	/// accessory ids.
	/// </summary>
	void SetListObj(Transform trans, VortexDungeonTable.SetItemViewInfo setInfo)
	{
		UILabel labelTitle = trans.FindChild("title").GetComponent<UILabel>();
		labelTitle.text = SSLocalization.Format("specialDungeon",setInfo.csv);

		Transform ItemTrans = trans.FindChild("item1");
		SetItemObj(ItemTrans, setInfo.weapon);
		ItemTrans = trans.FindChild("item2");
		SetItemObj(ItemTrans, setInfo.armor);
		ItemTrans = trans.FindChild("item3");
		SetItemObj(ItemTrans, setInfo.accessory);
	}

	void SetItemObj(Transform trans,int uidx)
	{
		EquipItemAbility item = TableManagerCS.instance.EquipItemTable.FindAbility(uidx);

		UITexture Photo = trans.FindChild("photo").GetComponent<UITexture>();
		Photo.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, item.g_index);
		UISprite Star = trans.FindChild("star").GetComponent<UISprite>();
		Star.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Item, item.grade);
		
		UIButton button = trans.GetComponent<UIButton>();
		// EventDelegate.Set replaces any earlier handler, so a click opens only a preview of this
		// item (bResult false).
		EventDelegate.Set(button.onClick,() => {
			PopupManager.instance.MakeVortexDungeonSetItemResultPopup(item, false);
		});
	}
	public void SelectPickBtn()
	{
		ItemArticle PickItemData = _uiController.GetEnterLobby.piecelist.Find(row => row.idx.Equals(setequipPiece.uidx));
		if(PickItemData == null)
		{
			PickItemData = new ItemArticle();
		}
		
		// The label starts as the gold one. For a spend type outside the three cases, spendMoney
		// stays 0 and this label is kept.
		string money = SSLocalization.Format("specialDungeon",303);
		long spendMoney = 0;
		switch (setequipPiece.spendType) {
		case RewardType.Gold:
			spendMoney = _uiController._FinaceObject._Finance.gold;
			money = SSLocalization.Format("specialDungeon",303);
			break;
		case RewardType.Gems:
			spendMoney = _uiController._FinaceObject._Finance.cash;
			money = SSLocalization.Format("specialDungeon",304);
			break;
		case RewardType.Ruby:
			spendMoney = _uiController._FinaceObject._Finance.ruby;
			money = SSLocalization.Format("specialDungeon",305);
			break;
		}
		string itemname = SSLocalization.Format("specialDungeon",setequipPiece.csv);
		// Pieces are checked before funds; owning 4 pieces when exCnt is 5 shows the piece
		// shortage message even if funds are also short.
		if(PickItemData.cnt < setequipPiece.exCnt )
		{
			PopupManager.instance.MakeBasicOKPopup(SSLocalization.Format("specialDungeon",296,itemname),null);
		}
		else if(spendMoney < setequipPiece.spendValue)
		{
			// Gold and Gems shortfalls offer a jump to the matching store tab, while Ruby only
			// shows an OK message.
			switch (setequipPiece.spendType) {
			case RewardType.Gold:
				PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("heroEquip",78),GoStoreGold);
				break;
			case RewardType.Gems:
				PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("heroEquip",65),GoStoreDia);
				break;
			case RewardType.Ruby:
				PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("battleReady",114));
				break;
			}
		}	
		else
		{
			string meesageString = SSLocalization.Format("specialDungeon",295,itemname,setequipPiece.exCnt,money,setequipPiece.spendValue);
			// The request is sent only after the player confirms the cost summary.
			PopupManager.instance.MakeBasicOKCLRPopup(PopupType.OKCLR, meesageString, () => {
				StartVortexDungeon_RandomEquipByPieceItemRequest();
			});
		}
	}
	void GoStoreDia()
	{
		_uiController.ReserveMenu = RenewalStoreUI.eStoreTabType.Dia;
		_uiController.ChangeUI2(UIState.Shop);
	}
	void GoStoreGold()
	{
		_uiController.ReserveMenu = RenewalStoreUI.eStoreTabType.Gold;
		_uiController.ChangeUI2(UIState.Shop);
	}
	void StartVortexDungeon_RandomEquipByPieceItemRequest()
	{
		// The request carries the piece uidx and then a count of 1.
		packet.Clear();
		packet.Add(setequipPiece.uidx);
		packet.Add(1);

		NetworkCS.instance.Connect(ServerCommon.PacketType.VortexDungeon_RandomEquipByPieceItemRequestParameter, packet, VortexDungeon_RandomEquipByPieceItemResult);
	}
	/// <summary>
	/// Only stores the raw reply and sets the flag; parsing and UI work wait for
	/// UpdateVortexDungeon_RandomEquipByPieceItemResult on a later Update.
	/// </summary>
	void VortexDungeon_RandomEquipByPieceItemResult(ref string param)
	{
		revParam = param;
		bVortexDungeon_RandomEquipByPieceItemResult = true;
	}
	void UpdateVortexDungeon_RandomEquipByPieceItemResult()
	{
		if (bVortexDungeon_RandomEquipByPieceItemResult)
		{
			// If CheckNetworkError returns false the reply is skipped, but the flag is still
			// cleared below, so each reply is handled once.
			if(NetworkCS.CheckNetworkError())
			{
				VortexDungeon_RandomEquipByPieceItemResultParameter recvPacket = Newtonsoft.Json.JsonConvert.DeserializeObject<VortexDungeon_RandomEquipByPieceItemResultParameter>(revParam);
				ItemArticle PickItemData = _uiController.GetEnterLobby.piecelist.Find(row => row.idx.Equals(setequipPiece.uidx));
				if(PickItemData == null)
				{
					PickItemData = new ItemArticle();
				}
				// The server's count overwrites the local entry. When no entry existed, the new
				// ItemArticle is not added to the list, so only the label changes.
				PickItemData.cnt = recvPacket.pieceItem.cnt;
				PieceItemLabel.text = PickItemData.cnt.ToString();

				// Only the first picked item is used, matching the count of 1 sent in the request.
				EquipItemContext itemContext = recvPacket.pickedItemList[0];

				_uiController.GetEquipItem(itemContext);

				StartCoroutine(CorutineCreateSetItem(itemContext));
			}
			bVortexDungeon_RandomEquipByPieceItemResult = false;
		}
	}
	
	/// <summary>
	/// Two effect prefabs from Resources play for three seconds and are destroyed, then the result
	/// popup opens with bResult true.
	/// </summary>
	IEnumerator CorutineCreateSetItem(EquipItemContext pickedItem)
	{
		GameObject BlackSmithEffectBack = Instantiate(Resources.Load("RE_effect/event/BlacksmithBack")) as GameObject; 
		GameObject BlackSmithEffect = Instantiate(Resources.Load("RE_effect/event/Blacksmith_Set")) as GameObject; 
		
		yield return new WaitForSeconds(3f);
		
		Destroy(BlackSmithEffect);
		Destroy(BlackSmithEffectBack);

		EquipItemAbility item = TableManagerCS.instance.EquipItemTable.FindAbility(pickedItem.idx);
		PopupManager.instance.MakeVortexDungeonSetItemResultPopup(item, true);
	}
}
