using UnityEngine;
using ServerCommon;
using ServerCommon.Costume;

/// <summary>
/// A friend's team (UI/Lobby/New_FriendTeamInfo), opened by FriendLobby once the friend's heroes
/// (_uiController.GetFriendsHeroList) and costumes (ManagerCS.FriendCostumeArticleList) are in:
/// the leader in the first slot, the team's heroes (joinedheromanidxlist, read against heroes) in
/// the next, each with its weapon, armor and accessory; an item opens PopupFriendEquipItem. The top
/// bar is hidden on this screen, so its own back button leads back to the friend's lobby.
/// </summary>
public class FriendTeamInfo : MonoBehaviour
{
	private UIController _uiController;

	/// <summary>
	/// Each slot holds "Hero" (the hero's icon) and "Item0" to "Item2" (its items); slots beyond
	/// the team are hidden.
	/// </summary>
	public Transform[] HeroSlots;

	void Start()
	{
		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();

		GetFriendsHeroListResultParameter friend = _uiController.GetFriendsHeroList;
		SetHeroSlot(HeroSlots[0], friend.leader);

		int slot = 1;
		for (int i = 0; i < friend.joinedheromanidxlist.Count && slot < HeroSlots.Length; i++)
		{
			HeroCompanion hero = friend.heroes.Find(row => row.manidx == friend.joinedheromanidxlist[i].value);
			if (hero != null)
				SetHeroSlot(HeroSlots[slot++], hero);
		}
		for (; slot < HeroSlots.Length; slot++)
			HeroSlots[slot].gameObject.SetActive(false);
	}

	/// <summary>
	/// The hero wears the costume of the friend's list whose manidx is its cosmanidx (none: its own
	/// look); an empty item slot stays empty.
	/// </summary>
	void SetHeroSlot(Transform _slot, HeroCompanion _hero)
	{
		CostumeArticle costume = ManagerCS.instance.FriendCostumeArticleList.Find(row => row.manidx == _hero.cosmanidx);
		GameObject heroicon = NGUITools.AddChild(_slot.FindChild("Hero").gameObject, ManagerCS.instance.IconC);
		heroicon.GetComponent<IconManage>().SetLabel(_hero.idx, _hero.lv, _hero.entStep, costume != null ? costume.cosidx : 0, _hero.cosmanidx, false, _hero);

		EquipItemContext[] equips = { _hero.wpn, _hero.amr, _hero.asr1 };
		for (int i = 0; i < equips.Length; i++)
		{
			if (equips[i] == null)
				continue;

			EquipItemContext equip = equips[i];
			GameObject itemicon = NGUITools.AddChild(_slot.FindChild("Item" + i).gameObject, ManagerCS.instance.IconC);
			itemicon.GetComponent<IconManage>().SetEquipIcon(equip);
			EventDelegate.Set(itemicon.GetComponent<UIButton>().onClick, delegate () { SelectEquipItem(equip); });
		}
	}

	void SelectEquipItem(EquipItemContext _equip)
	{
		Popup popup = (Instantiate(Resmanager.Load("UI/Popup/New_PopupFriendEquipItem", "prefab")) as GameObject).GetComponent<Popup>();
		popup.SetMakeBagicPopup();
		popup.GetComponent<PopupFriendEquipItem>().SetFriendEquipItemPopup(_equip);
	}

	public void BackBtn()
	{
		_uiController.PopUI();
	}
}
