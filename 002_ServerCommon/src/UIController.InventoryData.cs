//전역으로 사용하여야 하는 변수(플레이어 정보 등)가 저장되있는 클래스

using UnityEngine;
using System.Collections.Generic;
using System.Text;
using ServerCommon;
using ServerCommon.Pets;
using ServerCommon.Jewels;
using ServerCommon.Costume;

// 아마 처음부터 마지막까지 UI관련해서는 이 클래스에서 제어
// UIController와 ManagerCS(객체 이름 : Manager) OK, -> 두 개의 클래스에 UI관련 함수가 섞여 있고,
// UIController는 수정 불가능, ManagerCS는 sync관련 용도만 사용
// 기능/UI 관련 - UIController
//		Card파일 관련 - CardManager(UIController에서 제어)
public partial class UIController : MonoBehaviour
{
    #region pet

    /// <summary>
    /// Replaces every entry in petList whose manidx equals _manidx with _data, after filling the
    /// client-side fields on _data (c_grade, c_state, c_lock, c_max). The loop does not stop at the
    /// first match. A pet that is not already in the list is ignored; GetPet is the path that
    /// appends.
    /// </summary>
    public void SetPet(long _manidx, PetCompanion _data)
    {
        for (int i = 0; i < GetEnterLobby.petList.Count; i++)
        {
            if (GetEnterLobby.petList[i].manidx == _manidx)
            {
                // 도감 정보 추가.
                if (NetworkStorageCS.GetGetHeroCollections() != null)
                {
                    // Only a pet idx that the collection book has not seen yet is added, with
                    // maxlv 0 and newflag 1. newHCBookCnt therefore grows once per new pet kind,
                    // not once per pet instance.
                    if (NetworkStorageCS.GetGetHeroCollections().collectedPetlist.Find(row => row.idx == _data.idx) == null)
                    {
                        // 없다면
                        CollectedHeroDesc temp = new CollectedHeroDesc();
                        temp.idx = _data.idx;
                        temp.maxlv = 0;
                        temp.newflag = 1;
                        NetworkStorageCS.GetGetHeroCollections().collectedPetlist.Add(temp);
                        GetEnterLobby.newHCBookCnt++;
                    }
                }
                // The grade comes from the PetTable base row whose uidx equals the pet's idx, not
                // from the server data.
                _data.c_grade = TableManagerCS.instance.PetTable.bases.Find(row => row.uidx == _data.idx).grade;

                // c_state is read from the entry still held in the list, so this lookup has to run
                // before the assignment below replaces that entry. Otherwise the incoming object's
                // own c_state would be kept.
                PetCompanion temppet = GetEnterLobby.petList.Find(row => row.manidx == _data.manidx);

                if (temppet != null)
                {
                    _data.c_state = temppet.c_state;
                }

                // A pet counts as locked only if its manidx appears in lockedPetManidxList. Both
                // branches assign, so a stale c_lock on the incoming object is always overwritten.
                if (GetEnterLobby.lockedPetManidxList.Find(row => row.value == _data.manidx) != null)
                {
                    _data.c_lock = 1;
                }
                else
                {
                    _data.c_lock = 0;
                }

                // Like the guarded block above, a null collection is skipped here, and the lookup
                // gives null.
                CollectedHeroDesc tempcol = NetworkStorageCS.GetGetHeroCollections() != null ? NetworkStorageCS.GetGetHeroCollections().collectedPetlist.Find(row => row.idx == _data.idx) : null;
                // c_max becomes 1 only when the stored maxlv is exactly 1; 0 or any other value
                // gives 0. An entry added just above has maxlv 0, so a newly collected pet gets
                // c_max 0.
                if (tempcol != null)
                {
                    if (tempcol.maxlv == 1)
                    {
                        _data.c_max = 1;
                    }
                    else
                    {
                        _data.c_max = 0;
                    }
                }
                else
                {
                    // This branch is reached when the collection storage is null or has no row for
                    // this idx. Both cases log the same error.
                    _data.c_max = 0;
                    Debug.LogError("펫 MaxLv데이터가 없습니다.");
                }

                GetEnterLobby.petList[i] = _data;
            }
        }
    }

    /// <summary>
    /// Does the same field derivation as SetPet, except c_state, which is left as the server sent
    /// it. It then appends _data without checking whether that manidx is already in petList.
    /// </summary>
    public void GetPet(PetCompanion _data)
    {
        // 도감 정보 추가.
        if (NetworkStorageCS.GetGetHeroCollections() != null)
        {
            if (NetworkStorageCS.GetGetHeroCollections().collectedPetlist.Find(row => row.idx == _data.idx) == null)
            {
                // 없다면
                CollectedHeroDesc temp = new CollectedHeroDesc();
                temp.idx = _data.idx;
                temp.maxlv = 0;
                temp.newflag = 1;
                NetworkStorageCS.GetGetHeroCollections().collectedPetlist.Add(temp);
                GetEnterLobby.newHCBookCnt++;
            }
        }
        _data.c_grade = TableManagerCS.instance.PetTable.bases.Find(row => row.uidx == _data.idx).grade;

        if (GetEnterLobby.lockedPetManidxList.Find(row => row.value == _data.manidx) != null)
        {
            _data.c_lock = 1;
        }
        else
        {
            _data.c_lock = 0;
        }

        CollectedHeroDesc tempcol = NetworkStorageCS.GetGetHeroCollections() != null ? NetworkStorageCS.GetGetHeroCollections().collectedPetlist.Find(row => row.idx == _data.idx) : null;
        if (tempcol != null)
        {
            if (tempcol.maxlv == 1)
            {
                _data.c_max = 1;
            }
            else
            {
                _data.c_max = 0;
            }
        }
        else
        {
            _data.c_max = 0;
            Debug.LogError("펫 MaxLv데이터가 없습니다.");
        }

        // A repeated call with the same manidx adds a second entry; use SetPet to replace one
        // instead.
        GetEnterLobby.petList.Add(_data);
    }

    /// <summary>
    /// Adds the pets one by one through GetPet, in list order. Each new pet kind bumps the
    /// collection counter as it goes.
    /// </summary>
    public void GetPets(List<PetCompanion> _data)
    {
        for (int i = 0; i < _data.Count; i++)
        {
            GetPet(_data[i]);
        }
    }

    #endregion pet

    /// <summary>
    /// The guest flag is stored in PlayerPrefs as a string and defaults to "False". Equals is
    /// case-sensitive, so only the exact text "True" takes the guest path.
    /// </summary>
    void MakeNick_GetUserInfo()
    {
        // C2S로부터 UserInformation 을 받아오는 함수.(닉네임)
        // if(게스트)
        if (PlayerPrefs.GetString("bC2sGuestLogin", "False").Equals("True"))
        {
            List<object> parameters = new List<object>();
            parameters.Add(true);
            // Guests skip the SNS lookup and request the lobby data directly, with a single true
            // parameter. The reply is handled by GetPlayerFinaceDlg.
            NetworkConnection.instance.NetCommand(PacketType.EnterLobbyRequestParameter, parameters, GetPlayerFinaceDlg, false);
        }
        else
        {
            Debug.Log("C2SModule.Sns.User------------");
            C2SModule.Parameter parameters = new C2SModule.Parameter();
            // The API is recorded before the call, so it is set even when the call below fails.
            ApplicationData.saveC2sApi = C2SModule.Api.SnsUser;
            C2SModule.Error error;

            // A false return only logs the error here; nothing is retried.
            if (C2SModule.Sns.User(parameters, out error) == false)
            {
                // 호출 실패(인터넷이 끊긴 경우, C2SModule이 초기화 되지 않은 경우)
                Debug.Log("C2SModule.Sns.User error------------");
				CommonModuleDelegate.Log(error);
            }
        }
    }

    /// <summary>
    /// Each inventory kind follows the same pattern. The list and single overloads merge items into
    /// one GetEnterLobby list by manidx through AddItemArticle, and the Remove overloads delete
    /// either by idx (every item of that kind) or by manidx (one instance).
    /// </summary>
    public void GetCraftMaterial(List<ItemArticle> _sync)
    {
        AddItemArticle(ref GetEnterLobby.CraftMaterialList, _sync);
    }

    public void GetCraftMaterial(ItemArticle _sync)
    {
        AddItemArticle(ref GetEnterLobby.CraftMaterialList, _sync);
    }

    /* Item을 Idx기반으로 제거하는 함수 */
    public void RemoveCraftMaterial(int idx)
    {
        RemoveItemArticle(ref GetEnterLobby.CraftMaterialList, idx);
    }

    /// <summary>
    /// The overload is chosen by the argument's static type. An int argument removes every article
    /// with that idx, so pass a long to remove a single instance by manidx.
    /// </summary>
    public void RemoveCraftMaterial(long manidx)
    {
        RemoveItemArticle(ref GetEnterLobby.CraftMaterialList, manidx);
    }

    public void GetHeroMaterial(List<ItemArticle> _sync)
    {
        AddItemArticle(ref GetEnterLobby.heroMaterialList, _sync);
    }

    public void GetHeroMaterial(ItemArticle _sync)
    {
        AddItemArticle(ref GetEnterLobby.heroMaterialList, _sync);
    }

    public void RemoveHeroMaterial(int idx)
    {
        RemoveItemArticle(ref GetEnterLobby.heroMaterialList, idx);
    }

    public void RemoveHeroMaterial(long manidx)
    {
        RemoveItemArticle(ref GetEnterLobby.heroMaterialList, manidx);
    }


    public void GetConsumableItem(List<ItemArticle> _sync)
    {
        AddItemArticle(ref GetEnterLobby.ConsumeItemCabinetList, _sync);
    }

    public void GetConsumableItem(ItemArticle _sync)
    {
        AddItemArticle(ref GetEnterLobby.ConsumeItemCabinetList, _sync);
    }

    public void RemoveConsumableItem(int idx)
    {
        RemoveItemArticle(ref GetEnterLobby.ConsumeItemCabinetList, idx);
    }

    public void RemoveConsumableItem(long manidx)
    {
        RemoveItemArticle(ref GetEnterLobby.ConsumeItemCabinetList, manidx);
    }

    public void GetPieceItem(List<ItemArticle> _sync)
    {
        AddItemArticle(ref GetEnterLobby.piecelist, _sync);
        // The exchange check runs after the merge, so it sees the updated counts. The list
        // overload runs it once, after all items have been merged.
        CheckPieceExchange();
    }

    public void GetPieceItem(ItemArticle _sync)
    {
        AddItemArticle(ref GetEnterLobby.piecelist, _sync);
        CheckPieceExchange();
    }

    public void GetCostume(List<CostumeArticle> _sync)
    {
        // The list overload merges into both ManagerCS.MyCostumeArticleList and
        // GetEnterLobby.costumeList.
        AddCostumeArticle(ref ManagerCS.instance.MyCostumeArticleList, _sync);
        AddCostumeArticle(ref GetEnterLobby.costumeList, _sync);
    }

    public void GetCostume(CostumeArticle _sync)
    {
        // The single overload updates only ManagerCS.MyCostumeArticleList.
        AddCostumeArticle(ref ManagerCS.instance.MyCostumeArticleList, _sync);
    }

    /* Item을 Idx기반으로 제거하는 함수 */
    public void RemovePieceItem(int idx)
    {
        RemoveItemArticle(ref GetEnterLobby.piecelist, idx);
    }

    public void RemovePieceItem(long manidx)
    {
        RemoveItemArticle(ref GetEnterLobby.piecelist, manidx);
    }

    void AddItemArticle(ref List<ItemArticle> _cabinet, List<ItemArticle> items)
    {
        for (int i = 0; i < items.Count; i++)
            AddItemArticle(ref _cabinet, items[i]);
    }

    /// <summary>
    /// A new manidx adds the given object itself to the list. A known manidx copies only cnt onto
    /// the existing entry, and all its other fields keep their old values. For example, if manidx 7
    /// holds cnt 3 and an update arrives with cnt 5, the stored cnt becomes 5 (it is replaced, not
    /// added to 8).
    /// </summary>
    void AddItemArticle(ref List<ItemArticle> _cabinet, ItemArticle items)
    {
        if (_cabinet.Find(row => row.manidx == items.manidx) == null)
        {
            _cabinet.Add(items);
        }
        else
        {
            _cabinet.Find(row => row.manidx == items.manidx).cnt = items.cnt;
        }
    }

    void AddCostumeArticle(ref List<CostumeArticle> _cabinet, List<CostumeArticle> items)
    {
        for (int i = 0; i < items.Count; i++)
            AddCostumeArticle(ref _cabinet, items[i]);
    }

    /// <summary>
    /// Works like AddItemArticle, but for an existing manidx only cosidx is copied onto the stored
    /// costume.
    /// </summary>
    void AddCostumeArticle(ref List<CostumeArticle> _cabinet, CostumeArticle items)
    {
        if (_cabinet.Find(row => row.manidx == items.manidx) == null)
        {
            _cabinet.Add(items);
        }
        else
        {
            _cabinet.Find(row => row.manidx == items.manidx).cosidx = items.cosidx;
        }
    }

    /// <summary>
    /// Walks the list backwards so that removing index i shifts only elements already checked, and
    /// no match is skipped. Every entry with the given idx is removed.
    /// </summary>
    void RemoveItemArticle(ref List<ItemArticle> _cabinet, int idx)
    {
        for (int i = _cabinet.Count - 1; i >= 0; i--)
        {
            if (_cabinet[i].idx == idx)
            {
                _cabinet.Remove(_cabinet[i]);
            }
        }
    }

    void RemoveItemArticle(ref List<ItemArticle> _cabinet, long manidx)
    {
        for (int i = _cabinet.Count - 1; i >= 0; i--)
        {
            if (_cabinet[i].manidx == manidx)
            {
                _cabinet.Remove(_cabinet[i]);
            }
        }
    }

    /* 장비에 관한 함수 */
    public void GetEquipItem(EquipItemContext _sync)
    {
        // Appends without a duplicate check. UpdateEquipItem and ChangeEquipItem are the paths
        // that change an item already held.
        GetEnterLobby.items.Add(_sync);
    }

    public void GetEquipItem(List<EquipItemContext> _sync)
    {
        for (int i = 0; i < _sync.Count; i++)
        {
            GetEquipItem(_sync[i]);
        }
    }

    /* manidx 별 장비 정보 초기화 함수 */
    /* Return Value: true = 바뀐 장비가 기존 GetEnterLobby 장비 리스트에 있을 때, false = 없을 때(ex, 에러)*/
    public bool ChangeEquipItem(EquipItemContext ChangeItem)
    {
        // Nothing is copied when the manidx is not held; the false result is the caller's only
        // signal of that.
        if (GetEnterLobby.items.Find(row => row.manidx == ChangeItem.manidx) == null)
        {
            return false;
        }

        // CopyFrom writes into the existing object rather than swapping it. Other references to
        // the same EquipItemContext therefore see the new values.
        GetEnterLobby.items.Find(row => row.manidx == ChangeItem.manidx).CopyFrom(ChangeItem);

        return true;
    }

    /// <summary>
    /// Scans only heroes at or above DefineClass.AwakenGrade and checks their wpn, amr and asr1
    /// slots in that order. It returns the equipment's idx (not its manidx) for the first piece
    /// whose manidx matches, or -1 when no eligible hero wears it. Gear on lower-grade heroes is
    /// not found.
    /// </summary>
    public int FindHeroEquipItemUIdx(long ManIdx)
    {
        int heromanidx = -1;

        for (int i = 0; i < GetEnterLobby.heroes.Count; i++)
        {
            if (GetEnterLobby.heroes[i].c_grade < DefineClass.AwakenGrade)
                continue;

            if (GetEnterLobby.heroes[i].wpn != null && GetEnterLobby.heroes[i].wpn.manidx == ManIdx)
            {
                heromanidx = GetEnterLobby.heroes[i].wpn.idx;
                break;
            }
            if (GetEnterLobby.heroes[i].amr != null && GetEnterLobby.heroes[i].amr.manidx == ManIdx)
            {
                heromanidx = GetEnterLobby.heroes[i].amr.idx;
                break;
            }
            if (GetEnterLobby.heroes[i].asr1 != null && GetEnterLobby.heroes[i].asr1.manidx == ManIdx)
            {
                heromanidx = GetEnterLobby.heroes[i].asr1.idx;
                break;
            }
        }

        return heromanidx;
    }

    /// <summary>
    /// Uses the same grade filter and slot order as FindHeroEquipItemUIdx, and copies _Equip into
    /// the first matching equipped piece. It stops after one copy, and does nothing if no eligible
    /// hero wears the item.
    /// </summary>
    public void ChangeHeroEquipItemUIdx(EquipItemContext _Equip)
    {
        for (int i = 0; i < GetEnterLobby.heroes.Count; i++)
        {
            if (GetEnterLobby.heroes[i].c_grade < DefineClass.AwakenGrade)
                continue;

            if (GetEnterLobby.heroes[i].wpn != null && GetEnterLobby.heroes[i].wpn.manidx == _Equip.manidx)
            {
                GetEnterLobby.heroes[i].wpn.CopyFrom(_Equip);
                break;
            }
            else if (GetEnterLobby.heroes[i].amr != null && GetEnterLobby.heroes[i].amr.manidx == _Equip.manidx)
            {
                GetEnterLobby.heroes[i].amr.CopyFrom(_Equip);
                break;
            }
            else if (GetEnterLobby.heroes[i].asr1 != null && GetEnterLobby.heroes[i].asr1.manidx == _Equip.manidx)
            {
                GetEnterLobby.heroes[i].asr1.CopyFrom(_Equip);
                break;
            }
        }
    }

    /// <summary>
    /// Only updates an item that is already held; an unknown manidx is logged and not added.
    /// </summary>
    public void UpdateEquipItem(EquipItemContext _sync)
    {
        EquipItemContext temp = GetEnterLobby.items.Find(row => row.manidx == _sync.manidx);

        if (temp != null)
        {
            temp.CopyFrom(_sync);
        }
        else
        {
            Debug.LogError("EquipItem [" + _sync.manidx + "] is Null");
        }

    }

    public void UpdateEquipItem(List<EquipItemContext> _sync)
    {
        for (int i = 0; i < _sync.Count; i++)
        {
            UpdateEquipItem(_sync[i]);
        }
    }

    public void RemoveEquipItem(int idx)
    {
        // Iterates backwards for the same reason as RemoveItemArticle, removing every equipment
        // entry of this idx.
        for (int i = GetEnterLobby.items.Count - 1; i >= 0; i--)
        {
            if (GetEnterLobby.items[i].idx == idx)
            {
                GetEnterLobby.items.Remove(GetEnterLobby.items[i]);
            }
        }
    }

    public void RemoveEquipItem(long manidx)
    {
        for (int i = GetEnterLobby.items.Count - 1; i >= 0; i--)
        {
            if (GetEnterLobby.items[i].manidx == manidx)
            {
                GetEnterLobby.items.Remove(GetEnterLobby.items[i]);
            }
        }
    }

    public void GetRune(List<ServerCommon.Runes.RuneArticle> _sync)
    {
        for (int i = 0; i < _sync.Count; i++)
        {
            GetRune(_sync[i]);
        }
    }

    /// <summary>
    /// Each added rune is also passed to AddNewRuneIcons by its MANIDX. The list overload does this
    /// once per rune.
    /// </summary>
    public void GetRune(ServerCommon.Runes.RuneArticle _sync)
    {
        GetEnterLobby.runes.Add(_sync);

        AddNewRuneIcons(_sync.MANIDX);
    }

    public void RemoveRune(long manidx)
    {
        // Matches on MANIDX and removes every entry with that value, walking backwards so that
        // none are skipped.
        for (int i = GetEnterLobby.runes.Count - 1; i >= 0; i--)
        {
            if (GetEnterLobby.runes[i].MANIDX == manidx)
            {
                GetEnterLobby.runes.Remove(GetEnterLobby.runes[i]);
            }
        }
    }

    /// <summary>
    /// Returns an empty list, never null, when the hero is not found or has no runeslots. A slot
    /// value of 0 means the slot is empty. For example, slots holding 0, 55, 0, 81 give the list
    /// [55, 81].
    /// </summary>
    public List<long> GetEquippedRuneList(long heromanidx)
    {
        List<long> retList = new List<long>();

        HeroCompanion temp = GetEnterLobby.heroes.Find(row => row.manidx == heromanidx);

        if (temp == null)
        {
            return retList;
        }

        if (temp.runeslots == null)
        {
            return retList;
        }

        for (int i = 0; i < temp.runeslots.Count; i++)
        {
            if (temp.runeslots[i].equip_rune_manidx != 0)
            {
                retList.Add(temp.runeslots[i].equip_rune_manidx);
            }
        }

        return retList;
    }

    /// <summary>
    /// Clears equip_runeslot_manidx only on the rune side, matching on primeInfo.manidx. The hero's
    /// own runeslots entries are left as they are.
    /// </summary>
    public void UnEquipRunes(long heromanidx)
    {
        List<long> runemanidxlist = GetEquippedRuneList(heromanidx);

        for (int i = 0; i < runemanidxlist.Count; i++)
        {
            for (int j = 0; j < GetEnterLobby.runes.Count; j++)
            {
                if (runemanidxlist[i] == GetEnterLobby.runes[j].primeInfo.manidx)
                {
                    GetEnterLobby.runes[j].primeInfo.equip_runeslot_manidx = 0;
                }
            }
        }
    }

    /* 보석에 관한 함수 */
    public void GetJewel(JewelPrime _jewel)
    {
        GetEnterLobby.jewellist.Add(_jewel);
    }

    public void GetJewel(List<JewelPrime> _jewel)
    {
        for (int i = 0; i < _jewel.Count; i++)
        {
            GetEnterLobby.jewellist.Add(_jewel[i]);
        }
    }

    public void UpdateJewel(JewelPrime _jewel)
    {
        // A jewel found in jewellist is updated in place.
        JewelPrime temp = GetEnterLobby.jewellist.Find(row => row.manidx == _jewel.manidx);

        if (temp != null)
        {
            temp.CopyFrom(_jewel);
        }
        else
        {
            // A jewel missing from jewellist may be socketed. The equipment named by its eq_manidx
            // is tried first, then the gear worn by heroes. The error is logged only when neither
            // holds it.
            if (CheckJewelInEquipList(_jewel, null)) return;
            if (CheckJewelInHeroList(_jewel)) return;

            Debug.LogError("Jewel [" + _jewel.manidx + "] is Null");
        }
    }

    public void UpdateJewel(List<JewelPrime> _jewel)
    {
        for (int i = 0; i < _jewel.Count; i++)
        {
            UpdateJewel(_jewel[i]);
        }
    }

    public void RemoveJewel(long _manidx)
    {
        for (int i = GetEnterLobby.jewellist.Count - 1; i >= 0; i--)
        {
            if (GetEnterLobby.jewellist[i].manidx == _manidx)
            {
                GetEnterLobby.jewellist.Remove(GetEnterLobby.jewellist[i]);
            }
        }
    }

    /// <summary>
    /// The outer loop runs backwards so removals do not shift unchecked entries. The break is
    /// needed because, after a removal, index i points to a different element or past the end, and
    /// the inner loop must not read it again.
    /// </summary>
    public void RemoveJewel(List<long> _list)
    {
        for (int i = GetEnterLobby.jewellist.Count - 1; i >= 0; i--)
        {
            for (int j = 0; j < _list.Count; ++j)
            {
                if (GetEnterLobby.jewellist[i].manidx == _list[j])
                {
                    GetEnterLobby.jewellist.Remove(GetEnterLobby.jewellist[i]);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// When _equip is null, the equipment is looked up in GetEnterLobby.items by the jewel's
    /// eq_manidx. The first slot whose jewel has the same manidx receives the copy and the method
    /// returns true. It returns false when the equipment is not found or no slot holds the jewel.
    /// </summary>
    bool CheckJewelInEquipList(JewelPrime _tJewel, EquipItemContext _equip)
    {
        if (_equip == null)
        {
            _equip = GetEnterLobby.items.Find(row => row.manidx == _tJewel.eq_manidx);
        }

        if (_equip != null)
        {
            for (int i = 0; i < _equip.slots.Count; i++)
            {
                if (_equip.slots[i].jp != null && _equip.slots[i].jp.manidx == _tJewel.manidx)
                {
                    _equip.slots[i].jp.CopyFrom(_tJewel);
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Passes each hero's equipped object directly, so no item lookup by eq_manidx takes place. A
    /// slot is checked only when its idx accessor is nonzero, and null heroes are skipped. Unlike
    /// FindHeroEquipItemUIdx, this check has no grade filter.
    /// </summary>
    bool CheckJewelInHeroList(JewelPrime _jewel)
    {
        List<HeroCompanion> tHeroes = GetEnterLobby.heroes;

        for (int i = 0; i < tHeroes.Count; ++i)
        {
            if (tHeroes[i] == null)
                continue;

            if (tHeroes[i].wpnidx() != 0 && CheckJewelInEquipList(_jewel, tHeroes[i].wpn))
                return true;

            if (tHeroes[i].amridx() != 0 && CheckJewelInEquipList(_jewel, tHeroes[i].amr))
                return true;

            if (tHeroes[i].asr1idx() != 0 && CheckJewelInEquipList(_jewel, tHeroes[i].asr1))
                return true;
        }

        return false;
    }

    #region pack

    public void ResetNewUserPackageData(bool _bActive, List<ServerCommon.CashProduct.NewUserCashProductSaleDesc> _infolist, List<ServerCommon.CashProduct.NewUserCashProductDesc> _productlist)
    {
    }

    public void ResetAweakeningPackageData(bool _bActive, ServerCommon.CashProduct.AwakeningCashProductSaleDesc _info, List<ServerCommon.CashProduct.AwakeningCashProductDesc> _productlist)
    {
    }

    public void MakeHeroIconList()
    {
    }

    #endregion pack

    #region ui function

    /// <summary>
    /// Forwards a hero icon selection to whichever screen is active. Team management goes through
    /// UIStorageObject; the other states use the component on CurStateObject. Any other state does
    /// nothing.
    /// </summary>
    void SelectIcon()
    {
        if (State == UIState.TeamManagement)
        {
            UIStorageObject.TeamManagement.GetComponent<NewTeamManagement>().SelectIcon();
        }
        else if (State == UIState.PowerUP)
        {
            NewPowerUPUI control = CurStateObject.GetComponent<NewPowerUPUI>();
            // The selection is updated before CalcExp, so the experience figure reflects the new
            // selection.
            control.PowerIconBtn();
            control.CalcExp();
        }
        else if (State == UIState.LimitMenu)
        {
            CurStateObject.GetComponent<NewLimitUI>().LimitIconBtn(null, false);
        }
        else if (State == UIState.SuperPowerUP)
        {
            CurStateObject.GetComponent<SuperPowerUPUI>().SuperPowerIconBtn();
        }
        else if (State == UIState.Fusion)
        {
            CurStateObject.GetComponent<FusionUI>().FusionIconBtn();
        }
    }

    public void HideHeroGrid()
    {
    }

    /// <summary>
    /// Works like SelectIcon for pet icons. SuperPowerUP shares the same handler for heroes and
    /// pets.
    /// </summary>
    void SelectPetIcon()
    {
        if (State == UIState.TeamManagement)
        {
            UIStorageObject.TeamManagement.GetComponent<NewTeamManagement>().SelectPetIcon();
        }
        else if (State == UIState.PetPowerUp)
        {
            NewPetPowerUPUI control = CurStateObject.GetComponent<NewPetPowerUPUI>();
            control.PowerIconBtn();
            control.CalcExp();
        }
        else if (State == UIState.SuperPowerUP)
        {
            CurStateObject.GetComponent<SuperPowerUPUI>().SuperPowerIconBtn();
        }
        else if (State == UIState.PetFusion)
        {
            CurStateObject.GetComponent<PetFusionUI>().FusionIconBtn();
        }
        else if (State == UIState.PetLimitUp)
        {
            CurStateObject.GetComponent<PetLimitUpUI>().SelectLimitIconBtn();
        }
    }

    public void HidePetGrid()
    {
    }

    #endregion ui function

    #region connect pixel and ui

    /// <summary>
    /// WorldMap_State is set first, so it is already in place when ChangeUI2 opens the world map.
    /// </summary>
    public void GoScenarioWorldMapUI(bool _pop = false)
    {
        ManagerCS.instance.WorldMap_State = WorldMapState.SCENARIO;

        ChangeUI2(UIState.WorldMap, _pop);
    }

    /// <summary>
    /// Both the stage and the scenario state are set before ChangeUI2, so the adventure screen
    /// opens with them in place.
    /// </summary>
    public void GoScenarioAdventureDirectUI(int _stageidx, bool _pop = false)
    {
        ManagerCS.instance.SelectStageIdx = _stageidx;
        ManagerCS.instance.WorldMap_State = WorldMapState.SCENARIO;
        // The chapter is chosen from the zero-based stage number (SelectStageIdx - 1). For
        // example, stage 216 gives 215, which is ARMES; 217 gives 216, which is CONTINENT; 300
        // gives 299, which is SEAL; and 393 gives 392, which is FORGOTTEN_ISLAND. Stage 0 or below
        // also falls into ARMES.
        if (ManagerCS.instance.SelectStageIdx - 1 < 216)
        {
            ManagerCS.instance.Scenario_State = ScenarioState.ARMES;
        }
        else if (ManagerCS.instance.SelectStageIdx - 1 >= 216 && ManagerCS.instance.SelectStageIdx - 1 < 296)
        {
            ManagerCS.instance.Scenario_State = ScenarioState.CONTINENT;
        }
        else if (ManagerCS.instance.SelectStageIdx - 1 >= 296 && ManagerCS.instance.SelectStageIdx - 1 < 392)
        {
            ManagerCS.instance.Scenario_State = ScenarioState.SEAL;
        }
        else if (ManagerCS.instance.SelectStageIdx - 1 >= 392)
        {
            ManagerCS.instance.Scenario_State = ScenarioState.FORGOTTEN_ISLAND;
        }
        ChangeUI2(UIState.AdventureDirect, _pop);
    }

    #endregion connect pixel and ui

    /// <summary>
    /// Recomputes each hero's client fields from the tables, the lock list, the hero-of-the-month
    /// list and the collection book. If the collection storage is null, c_max keeps whatever value
    /// it had.
    /// </summary>
    public void InitHeroData()
    {
        for (int i = 0; i < GetEnterLobby.heroes.Count; i++)
        {
            GetEnterLobby.heroes[i].c_grade = TableManagerCS.instance.HeroTable.GetGrade(GetEnterLobby.heroes[i].idx);
            if (GetEnterLobby.lockedHeromanidxList.Find(row => row.value == GetEnterLobby.heroes[i].manidx) != null)
            {
                GetEnterLobby.heroes[i].c_lock = 1;
            }
            else
            {
                GetEnterLobby.heroes[i].c_lock = 0;
            }

            if (GetEnterLobby.monthOfHeroInfo.heroIdList.Find(row => row.value == GetEnterLobby.heroes[i].idx) != null)
            {
                GetEnterLobby.heroes[i].c_month = 1;
            }
            else
            {
                GetEnterLobby.heroes[i].c_month = 0;
            }

            // Get MaxLevel
            if (NetworkStorageCS.GetGetHeroCollections() != null)
            {
                CollectedHeroDesc temp = NetworkStorageCS.GetGetHeroCollections().collectedHerolist.Find(row => row.idx == GetEnterLobby.heroes[i].idx);

                if (temp != null)
                {
                    if (temp.maxlv == 1)
                    {
                        GetEnterLobby.heroes[i].c_max = 1;
                    }
                    else
                    {
                        GetEnterLobby.heroes[i].c_max = 0;
                    }
                }
                else
                {
                    GetEnterLobby.heroes[i].c_max = 0;
                }
            }

            // Only heroes that CheckGrowingHero reports get c_state 26. Other heroes' c_state is
            // not reset here.
            if (!ManagerCS.instance.CheckGrowingHero(GetEnterLobby.heroes[i].manidx))
                continue;

            GetEnterLobby.heroes[i].c_state = 26;
        }

        // This loop runs after the first one, so a hero who is both growing and in a team ends
        // with c_state 1. An hsidx of 0 marks an empty team slot; otherwise it holds the hero's
        // manidx.
        for (int i = 0; i < GetEnterLobby.teams.Count; i++)
        {
            for (int j = 0; j < GetEnterLobby.teams[i].herolist.Count; j++)
            {
                if (GetEnterLobby.teams[i].herolist[j].hsidx != 0)
                {
                    GetEnterLobby.heroes.Find(row => row.manidx == GetEnterLobby.teams[i].herolist[j].hsidx).c_state = 1;
                }
            }
        }
    }

    /// <summary>
    /// Works like InitHeroData for pets, taking the grade from FindPetBase. There is no month or
    /// growing check. Team pets end with c_state 1, and the others keep their existing state.
    /// </summary>
    public void InitPetData()
    {
        for (int i = 0; i < GetEnterLobby.petList.Count; i++)
        {
            GetEnterLobby.petList[i].c_grade = TableManagerCS.instance.PetTable.FindPetBase(GetEnterLobby.petList[i].idx).grade;
            if (GetEnterLobby.lockedPetManidxList.Find(row => row.value == GetEnterLobby.petList[i].manidx) != null)
            {
                GetEnterLobby.petList[i].c_lock = 1;
            }
            else
            {
                GetEnterLobby.petList[i].c_lock = 0;
            }

            // Get MaxLevel
            if (NetworkStorageCS.GetGetHeroCollections() != null)
            {
                CollectedHeroDesc temp = NetworkStorageCS.GetGetHeroCollections().collectedPetlist.Find(row => row.idx == GetEnterLobby.petList[i].idx);

                if (temp != null)
                {
                    if (temp.maxlv == 1)
                    {
                        GetEnterLobby.petList[i].c_max = 1;
                    }
                    else
                    {
                        GetEnterLobby.petList[i].c_max = 0;
                    }
                }
                else
                {
                    GetEnterLobby.petList[i].c_max = 0;
                }
            }
        }

        for (int i = 0; i < GetEnterLobby.teams.Count; i++)
        {
            for (int j = 0; j < GetEnterLobby.teams[i].petList.Count; j++)
            {
                if (GetEnterLobby.teams[i].petList[j].hsidx != 0)
                {
                    GetEnterLobby.petList.Find(row => row.manidx == GetEnterLobby.teams[i].petList[j].hsidx).c_state = 1;
                }
            }
        }
    }

    #region 
    public void SortHero()
    {
        // The highest hero uidx is cached on first use, while the field is still negative, by
        // reading the last row of HeroTable.bases.
        if (HeroTableMaxIdx < 0)
        {
            HeroTableMaxIdx = TableManagerCS.instance.HeroTable.bases[TableManagerCS.instance.HeroTable.bases.Count - 1].uidx;
        }

        // The comparer depends on the current screen: the skewed special dungeon and boss raid
        // team setting have their own orders, and every other state uses CompareTo. The list is
        // sorted in place.
        if (State == UIState.SkewedSpecialDungeonReady)
        {
            GetEnterLobby.heroes.Sort(CompareToSkewed);
        }

        else if (State == UIState.BossRaidTeamSetting)
        {
            GetEnterLobby.heroes.Sort(CompareToBossRaid);
        }
        else
        {
            GetEnterLobby.heroes.Sort(CompareTo);
        }
    }

    public void SortPet()
    {
        // Only boss raid team setting has its own pet order. The skewed dungeon screen uses the
        // default order for pets.
        if (State == UIState.BossRaidTeamSetting)
        {
            GetEnterLobby.petList.Sort(CompareToBossRaid);
        }
        else
        {
            GetEnterLobby.petList.Sort(CompareTo);
        }
    }

    #endregion 
}
