public partial class StoreUI : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Prepares the rolling preview in Popups[0] before a random pick. It resets the scroll state,
    /// so the speed restarts at 3 and scrolling is off. It clears the grid and fills it with
    /// randomly ordered icons drawn from the table for the product's purchase type. UpdatePickPopup
    /// later drives the scrolling of this same grid.
    /// </summary>
    private void OpenPickPopup()
    {
        bOpenPopup = true;
        this.gScrollTime = 2;
        this.gScrollSpd = 3;
        this.bScrolling = false;
        this.gHeroPickCount = 1;

        // Popups[0] is the pick popup; UpdatePickPopup checks its activeSelf, so activating it
        // here is what starts the per-call scrolling.
        var panel = this.Popups[0].transform;
        this.Popups[0].SetActive(true);
        
        UILabel name = panel.FindChild("title").GetComponent<UILabel>();
        name.text = SSLocalization.Get("Shop", this.gProductInfo.pickCSV);

        var scroll = panel.FindChild("Scroll").GetComponent<UIScrollView>();
        // Zeroing the momentum and then pressing and releasing the view keeps motion left from an
        // earlier opening from carrying into the new list.
        scroll.currentMomentum = UnityEngine.Vector3.zero;
        scroll.Press(true);
        scroll.Press(false);

        panel.FindChild("e_pick_effect_test").gameObject.SetActive(false);

        // Children are destroyed from the last index down to the first, so the index of every
        // child not yet visited stays the same.
        var iconObj = panel.FindChild("Scroll/Grid");
        for (int i = iconObj.childCount; i > 0; --i)
            NGUITools.Destroy(iconObj.GetChild(i - 1).gameObject);

        // Enum.Parse throws if funcid is not the name of a PacketType member. Types with no case
        // below leave the grid empty.
        var purchaseFuncID = (ServerCommon.PacketType)System.Enum.Parse(typeof(ServerCommon.PacketType), this.gProductInfo.funcid);
        var iconList = new System.Collections.Generic.List<int>();
        switch (purchaseFuncID)
        {
            case ServerCommon.PacketType.PickRandomHeroByGemRequestParameter:
            case ServerCommon.PacketType.PickRandomHeroByGoldRequestParameter:
            case ServerCommon.PacketType.PickRandomMidRangeHeroByGoldRequestParameter:
            case ServerCommon.PacketType.PickRandomHeroContinueByGemsRequestParameter:
                iconList.Clear();

                // The continue-by-gems pick uses the same gem list as the single gem pick; the
                // mid-range gold pick has its own list; the remaining hero case uses the plain
                // gold list.
                if (purchaseFuncID == ServerCommon.PacketType.PickRandomHeroByGemRequestParameter)
                {
                    iconList = TableManagerCS.instance.PickHeroTable.ChooseRandFromGemList(20);
                }
                else if (purchaseFuncID == ServerCommon.PacketType.PickRandomMidRangeHeroByGoldRequestParameter)
                {
                    iconList = TableManagerCS.instance.PickHeroTable.ChooseRandFromMidRangeGoldList(20);
                }
                else if (purchaseFuncID == ServerCommon.PacketType.PickRandomHeroContinueByGemsRequestParameter)
                {
                    iconList = TableManagerCS.instance.PickHeroTable.ChooseRandFromGemList(20);
                }
                else
                {
                    iconList = TableManagerCS.instance.PickHeroTable.ChooseRandFromGoldList(20);
                }

                var iconStore = (UnityEngine.GameObject)Resmanager.Load("UI/Icon/IconHero", "prefab");
                // The loop runs j from 1 to 19, adding 19 icons. Each pass takes a random
                // remaining id and removes it, so one list entry is not drawn twice.
                for (int j = 1; j < 20; j++)
                {
                    var icon = NGUITools.AddChild(iconObj.gameObject, iconStore);
                    var icon_manage = icon.GetComponent<NewIconManage>();
                    // The collider and button are turned off so the preview icons cannot be
                    // tapped.
                    icon.GetComponent<UnityEngine.BoxCollider>().enabled = false;
                    icon.GetComponent<UIButton>().enabled = false;

                    var idx = iconList[UnityEngine.Random.Range(0, iconList.Count)];
                    iconList.Remove(idx);

                    // A throwaway level-1 companion is built only so that SetHero can draw the
                    // icon; it is not stored anywhere.
                    var heroData = new ServerCommon.HeroCompanion();
                    heroData.idx = idx;
                    heroData.lv = 1;
                    icon_manage.SetHero(heroData, 0);
                    icon_manage.SetStorePickMode(NewIconManage.eIconMode.Hero);
                }

                // Each branch resets the position and re-sorts the wrap content after filling, so
                // the new children are laid out from the start.
                scroll.ResetPosition();
                iconObj.GetComponent<UIWrapContent>().SortBasedOnScrollMovement();
                break;
            case ServerCommon.PacketType.BuyRandomEquipByGemRequestParameter:
            case ServerCommon.PacketType.BuyRandomEquipByGoldRequestParameter:
                iconList.Clear();

                if (purchaseFuncID == ServerCommon.PacketType.BuyRandomEquipByGemRequestParameter)
                {
                    iconList = TableManagerCS.instance.PickEquipTable.ChooseRandFromGemList(20);
                }
                else
                {
                    iconList = TableManagerCS.instance.PickEquipTable.ChooseRandFromGoldList(20);
                }

                // Equipment previews use a different prefab from heroes and are filled by
                // SetStoreEquipIcon, not NewIconManage.
                var storeIcon = (UnityEngine.GameObject)Resmanager.Load("UI/Icon/New_IconStore", "prefab");
                for (int j = 1; j < 20; j++)
                {
                    var icon = NGUITools.AddChild(iconObj.gameObject, storeIcon);

                    var idx = iconList[UnityEngine.Random.Range(0, iconList.Count)];
                    iconList.Remove(idx);

                    this.SetStoreEquipIcon(icon, idx);
                }

                scroll.ResetPosition();
                iconObj.GetComponent<UIWrapContent>().SortBasedOnScrollMovement();

                break;
            case ServerCommon.PacketType.Pet_BuyRandomPetByGems_Request:
                iconList.Clear();

                if (purchaseFuncID == ServerCommon.PacketType.Pet_BuyRandomPetByGems_Request)
                {
                    iconList = TableManagerCS.instance.PickPetTable.ChooseRandFromGemList(15);
                }
                else
                {
                    iconList = TableManagerCS.instance.PickPetTable.ChooseRandFromGemList(15);
                }

                var petStore = (UnityEngine.GameObject)Resmanager.Load("UI/Icon/IconHero", "prefab");
                // Each pass removes one id while j grows, so the loop stops when j meets the
                // shrinking count. With 15 ids, 8 icons are added: after k passes j is k and the
                // count is 15 − k.
                for (int j = 0; j < iconList.Count; j++)
                {
                    var icon = NGUITools.AddChild(iconObj.gameObject, petStore);
                    var icon_manage = icon.GetComponent<NewIconManage>();
                    icon.GetComponent<UnityEngine.BoxCollider>().enabled = false;
                    icon.GetComponent<UIButton>().enabled = false;

                    var idx = iconList[UnityEngine.Random.Range(0, iconList.Count)];
                    iconList.Remove(idx);


                    var petData = new ServerCommon.Pets.PetCompanion();
                    petData.idx = idx;
                    petData.lv = 1;
                    icon_manage.SetPet(petData, 0);
                    icon_manage.SetStorePickMode(NewIconManage.eIconMode.Pet);
                }

                scroll.ResetPosition();
                iconObj.GetComponent<UIWrapContent>().SortBasedOnScrollMovement();

                break;
        }
    }

    /// <summary>
    /// Scrolls the pick grid left by gScrollSpd on each call, and does nothing while Popups[0] is
    /// hidden. While bScrolling is set, it shows the pick effect and raises the speed by 1 per
    /// call, up to 50. Starting from the 3 set by OpenPickPopup, the cap is reached after 47 calls.
    /// </summary>
    private void UpdatePickPopup()
    {
        if (this.Popups[0].activeSelf == false)
            return;

        var panel = this.Popups[0].transform;
        var scroll = panel.FindChild("Scroll").GetComponent<UIScrollView>();
        if (this.bScrolling == true)
        {
            panel.FindChild("e_pick_effect_test").gameObject.SetActive(true);

            this.gScrollSpd += 1;
            if (this.gScrollSpd > 50)
                this.gScrollSpd = 50;
        }
        scroll.MoveRelative(UnityEngine.Vector3.left * this.gScrollSpd);
    }

    /// <summary>
    /// Shows the text message popup Popups[2] after clearing all PopupManager popups and this
    /// store's own popups. Touch blocking is lifted here. The close button runs d when one is
    /// given, otherwise SelectPopupCloseBtn. EventDelegate.Set replaces any handler left on the
    /// button by an earlier call.
    /// </summary>
    private void OpenResultPopup(string text, voidDelegate d = null)
    {
        PopupManager.instance.RemoveAllPops();
        this.CloseAllPopup();
        this.bOpenPopup = true;
        this.bTouchBlock = false;
        var panel = this.Popups[2].transform;
        this.Popups[2].SetActive(true);

        UILabel label = panel.FindChild("Label").GetComponent<UILabel>();
        label.text = text;

        UIButton close = panel.FindChild("close").GetComponent<UIButton>();
        if (d != null)
        {
            // d is wrapped in a UnityAction and then in an EventDelegate.Callback, so it runs only
            // when the button is clicked, not now.
            UnityEngine.Events.UnityAction uniAct = delegate ()
            {
                d();
            };

            EventDelegate.Set(close.onClick, new EventDelegate.Callback(uniAct));
        }
        else
        {
            EventDelegate.Set(close.onClick, new EventDelegate.Callback(this.SelectPopupCloseBtn));
        }
    }

    /// <summary>
    /// Coroutine that waits time seconds, then shows the single-reward result in Popups[4]. It also
    /// resets the scroll fields left from the pick animation. Every result element and both effects
    /// are hidden first, then only the ones for desc.type are shown.
    /// </summary>
    private System.Collections.IEnumerator OpenItemResultPopup(ServerCommon.RewardValueDesc desc, float time, bool bfree)
    {
        yield return new UnityEngine.WaitForSeconds(time);

        this.CloseAllPopup();
        this.bOpenPopup = true;
        this.bTouchBlock = false;
        this.bScrolling = false;
        this.gScrollTime = 0;
        var trans = this.Popups[4].transform;
        this.Popups[4].SetActive(true);

        UILabel label = trans.FindChild("result/Label").GetComponent<UILabel>();
        UnityEngine.GameObject item = trans.FindChild("result/item").gameObject;
        UnityEngine.GameObject hero = trans.FindChild("result/Icon").gameObject;
        UnityEngine.GameObject equip = trans.FindChild("result/IconC").gameObject;
        UnityEngine.GameObject eff1 = trans.FindChild("effect/e_14star_item").gameObject;
        UnityEngine.GameObject eff2 = trans.FindChild("effect/e_56star_item").gameObject;
        // The label is shown by default and hidden only for heroes. For a reward type with no case
        // below, the label keeps its previous text and no icon or effect appears.
        label.gameObject.SetActive(true);
        item.SetActive(false);
        hero.SetActive(false);
        equip.SetActive(false);
        eff1.SetActive(false);
        eff2.SetActive(false);

        UILabel price = trans.FindChild("price").GetComponent<UILabel>();
        UISprite icon = trans.FindChild("price/icon").GetComponent<UISprite>();
        // Free draws hide the price. Otherwise the price shows salesSpendValue with the spend icon
        // from gProductInfo.
        if (bfree == true)
        {
            price.gameObject.SetActive(false);
        }
        else
        {
            price.gameObject.SetActive(true);
            price.text = this.gProductInfo.salesSpendValue.ToString();
            icon.spriteName = this.gProductInfo.spendimg;
            icon.MakePixelPerfect();
        }

        SoundPlay.instance.Play(2030, SOUND_TYPE.EFFECT_TYPE, 0);
        switch (desc.type)
        {
            case ServerCommon.RewardType.Gold:
                item.SetActive(true);
                item.GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName(desc);
                item.GetComponent<UISprite>().MakePixelPerfect();

                // For gold and DPlayPoint, v1 is the amount put into the localized format string;
                // for heroes and equipment, v1 is the item id.
                label.text = string.Format(SSLocalization.Get("Shop", 22), desc.v1);
                eff1.SetActive(true);
                break;
            case ServerCommon.RewardType.DPlayPoint:
                item.SetActive(true);
                item.GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName(desc);
                item.GetComponent<UISprite>().MakePixelPerfect();

                label.text = string.Format(SSLocalization.Get("Shop", 23), desc.v1);
                eff1.SetActive(true);
                break;
            case ServerCommon.RewardType.Hero:
                label.gameObject.SetActive(false);
                hero.SetActive(true);

                var iconmanage = hero.GetComponent<IconManage>();
                iconmanage.Init();
                iconmanage.SetLabel(desc.v1);

                eff1.SetActive(true);
                break;
            case ServerCommon.RewardType.Equip:
                equip.SetActive(true);
                equip.transform.GetComponentInChildren<IconManage>().SetIconLabel(desc.v1, 0);

                label.text = TableManagerCS.instance.EquipItemTable.FindAbility(desc.v1).names;

                // Equipment of grade 5 or more uses the second effect, and lower grades the first.
                // For example, grade 5 shows e_56star_item and grade 4 shows e_14star_item.
                if (TableManagerCS.instance.EquipItemTable.FindAbility(desc.v1).grade >= 5) { eff2.SetActive(true); }
                else { eff1.SetActive(true); }
                break;
        }

        ManagerCS.instance.MissionNoticePopup();
    }

    /// <summary>
    /// Shows the drawn rune in Popups[6] and sets up its redraw button. The product number comes
    /// from gPacket[0], and its cost from the ruby shop table row with the same number. If no row
    /// matches, the redraw button keeps whatever it had before.
    /// </summary>
    private void OpenRunePopup(ServerCommon.Runes.RuneArticle rune)
    {
        this.CloseAllPopup();
        this.bOpenPopup = true;
        this.bTouchBlock = false;

        this.Popups[6].SetActive(true);

        var info = this.Popups[6].transform.FindChild("info");
        this._uiController.OpenRunePopupOther(info, rune, 0);

        int _runeProeuctNo = (int)this.gPacket[0];
        var info_data = TableManagerCS.instance.GeneralGameShopTable.rubylistEx.Find(row => row.no == _runeProeuctNo);
        if (info_data != null)
        {
            var btn_redraw = this.Popups[6].transform.FindChild("redraw");

            var btn_redraw_title = btn_redraw.FindChild("title");
            if (btn_redraw_title != null)
            {
                var texth = btn_redraw_title.GetComponent<UILabel>();
                if (texth != null)
                {
                    texth.text = SSLocalization.Format("heroUpgrade", 40, info_data.spendvalue);
                }
            }

            var btn_redraw_btn = btn_redraw.GetComponent<UIButton>();
            if (btn_redraw_btn != null)
            {
                // Existing click handlers are cleared, so reopening the popup does not stack
                // several redraw handlers.
                btn_redraw_btn.onClick.Clear();

                // Funds are compared once, when the popup opens. If rubies are short, a click
                // shows an OK popup. Otherwise a click sends a new request.
                if (this._uiController._FinaceObject._Finance.ruby < info_data.spendvalue)
                {
                    btn_redraw_btn.onClick.Add(new EventDelegate(delegate()
                    {
                        PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("Shop", 149), null);
                    }));
                }
                else
                {
                    btn_redraw_btn.onClick.Add(new EventDelegate(delegate()
                    {
                        // A redraw is sent only if the rune inventory still has room. It resends
                        // the same gPacket with the PickRubyShop request type and starts
                        // NetworkRev to wait for the reply.
                        if (this._uiController._FinaceObject.IsRuneCapacity() == false)
                            return;

                        NetworkCS.instance.Connect(ServerCommon.PacketType.PickRubyShopRequestParameter, gPacket, RevDelegate);

                        this.StartCoroutine(NetworkRev(ServerCommon.PacketType.PickRubyShopRequestParameter));
                    }));
                }
            }
        }

        SoundPlay.instance.Play(2030, SOUND_TYPE.EFFECT_TYPE, 0);
    }

    /// <summary>
    /// Applies a confirmed special cash purchase. The shop's cached entry with the same number is
    /// replaced by the product the server returned. The matching display object in the SPECIAL grid
    /// is then refreshed, and an OK popup names the product. If the product is not in the list or
    /// has no display object, the method returns silently after closing the popups.
    /// </summary>
    private void OpenSpecialProductResultPopup(ServerCommon.SpecialCashProduct_ConfirmPurchaseResultParameter _res)
    {
        this.CloseAllPopup();
        this.bTouchBlock = false;

        ServerCommon.SpecialCashProductDesc productDesc = null;
        for (int i = 0; i < this._uiController.GetEnterShop.spcashlist.Count; i++)
        {
            if (this._uiController.GetEnterShop.spcashlist[i].no == _res.product.no)
            {
                // Entries are matched by no, and the cached entry is overwritten in place. Later
                // reads of spcashlist therefore see the server's copy.
                this._uiController.GetEnterShop.spcashlist[i] = _res.product;
                productDesc = (this._uiController.GetEnterShop.spcashlist[i] as ServerCommon.SpecialCashProductDesc);
                break;
            }
        }

        if (productDesc == null || productDesc == null)
            return;

        UnityEngine.GameObject special_product_obj = null;
        UnityEngine.Transform special_products_list = this.transform.FindChild("Display/scroll/SPECIAL/Grid");
        UnityEngine.GameObject create_special_product_obj = null;
        for (int i = 0; i < special_products_list.childCount; i++)
        {
            create_special_product_obj = special_products_list.GetChild(i).gameObject;
            // Display objects are named after their product number, so int.Parse on a child whose
            // name is not numeric throws a FormatException.
            if (productDesc.no == int.Parse(create_special_product_obj.name))
            {
                special_product_obj = create_special_product_obj;
                break;
            }
        }

        if (special_product_obj == null)
            return;

        this.SetSpecialProductObj(special_product_obj, productDesc);

        // 해당 상품 정보 가져오기
        var product_explain_info = TableManagerCS.instance.GeneralGameSpecialShopTable.explain.Find(row => row.no == productDesc.no);
        PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("Shop", 252, product_explain_info.title));
    }

    /// <summary>
    /// Fills a store equipment icon from the equipment table. The grade sets the star sprite name,
    /// for example grade 4 gives "team_star_4", and it also sets the background color. The photo is
    /// loaded from the equipment icon asset bundle by g_index.
    /// </summary>
    private void SetStoreEquipIcon(UnityEngine.GameObject obj, int idx)
    {
        UISprite bg = obj.transform.GetComponent<UISprite>();
        UISprite star = obj.transform.FindChild("star").GetComponent<UISprite>();
        UILabel name = obj.transform.FindChild("name").GetComponent<UILabel>();
        UITexture photo = obj.transform.FindChild("photo").GetComponent<UITexture>();

        name.text = TableManagerCS.instance.EquipItemTable.FindAbility(idx).names;
        int type = (int)TableManagerCS.instance.EquipItemTable.FindAbility(idx).equiptype;
        int grade = (TableManagerCS.instance.EquipItemTable.FindAbility(idx).grade);
        int star_amount = TableManagerCS.instance.EquipItemTable.FindAbility(idx).grade;

        star.spriteName = string.Format("team_star_{0}", star_amount);
        star.MakePixelPerfect();
        star.transform.localScale = DefineClass.VECTOR_06;
        bg.color = DefineClass.getEquipBackColor(star_amount);
        photo.mainTexture = LoadImageToAsset(ManagerCS.instance.Asset_Datas[(int)ManagerCS.VEAT.Icon_Equip], TableManagerCS.instance.EquipItemTable.FindAbility(idx).g_index);
    }

    /// <summary>
    /// Loads the named asset from the bundle and casts it to Texture2D. The cast throws if the
    /// asset is of another type; a missing asset gives null.
    /// </summary>
    private UnityEngine.Texture2D LoadImageToAsset(UnityEngine.WWW asset, string name)
    {
        UnityEngine.Texture2D ret = (UnityEngine.Texture2D)asset.assetBundle.Load(name);
        if (ret != null)
        {
            return ret;
        }
        return null;
    }

    /// <summary>
    /// Coroutine that waits time seconds, then opens the hero result in Popups[3]. The name and
    /// star stay hidden until MakeHeroInfo fills them. Touch blocking is lifted there too, not
    /// here.
    /// </summary>
    private System.Collections.IEnumerator OpenHeroResultPopup(int idx, float time, bool bfree)
    {
        yield return new UnityEngine.WaitForSeconds(time);

        this.CloseAllPopup();
        this.bOpenPopup = true;
        this.bScrolling = false;
        this.gScrollTime = 0;

        var trans = this.Popups[3].transform;
        this.Popups[3].SetActive(true);

        CharModelViewUI model = trans.GetComponent<CharModelViewUI>();
        // The previous hero model is destroyed at once so it does not show during the delay before
        // the new one is made.
        model.DestroyModel();

        UnityEngine.GameObject label = trans.FindChild("top/name").gameObject;
        label.gameObject.SetActive(false);

        UnityEngine.GameObject star = trans.FindChild("top/star").gameObject;
        star.gameObject.SetActive(false);

        int grade = TableManagerCS.instance.HeroTable.GetGrade(idx);

        UnityEngine.GameObject firework = trans.FindChild("hero/e_56star").gameObject;
        UnityEngine.GameObject firework_temp = trans.FindChild("hero/e_14star").gameObject;
        firework_temp.SetActive(false);
        firework.SetActive(false);
        // Grade 4 or lower plays the e_14star effect and shows the hero after 0.5 s. Higher grades
        // play e_56star and wait 2.0 s. For example, grade 5 keeps firework on e_56star with the
        // longer delay.
        if (grade <= 4)
        {
            SoundPlay.instance.Play(2032, SOUND_TYPE.EFFECT_TYPE, 0);
            firework = trans.FindChild("hero/e_14star").gameObject;
            this.StartCoroutine(this.MakeHeroInfo(trans, idx, 0.5f));
        }
        else
        {
            SoundPlay.instance.Play(2031, SOUND_TYPE.EFFECT_TYPE, 0);
            this.StartCoroutine(this.MakeHeroInfo(trans, idx, 2.0f));
        }
        firework.SetActive(true);

        UILabel price = trans.FindChild("top/price").GetComponent<UILabel>();
        UISprite icon = trans.FindChild("top/price/icon").GetComponent<UISprite>();
        if (bfree == true)
        {
            price.gameObject.SetActive(false);
        }
        else
        {
            price.gameObject.SetActive(true);
            price.text = gProductInfo.salesSpendValue.ToString();
            icon.spriteName = gProductInfo.spendimg;
            icon.MakePixelPerfect();

            // The sale marker is shown only when the list price differs from the sale price. For
            // example, spendvalue 300 with salesSpendValue 250 shows it.
            trans.FindChild("top/price/sale").gameObject.SetActive(false);
            if (gProductInfo.spendvalue != gProductInfo.salesSpendValue)
            {
                trans.FindChild("top/price/sale").gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Plays the same sound 10 times, 0.25 s apart, after a 0.03 s start. The last one plays at
    /// about 2.28 s, close to the 2.25 s reveal of the tenth card in OpenHero10ContinueEffectPlay.
    /// </summary>
    private System.Collections.IEnumerator OpenHero10ContinueSoundPlay()
    {
        yield return new UnityEngine.WaitForSeconds(0.03f);

        int cnt = 0;
        while (cnt < 10)
        {
            SoundPlay.instance.Play(116, SOUND_TYPE.EFFECT_TYPE, 0);

            cnt++;
            yield return new UnityEngine.WaitForSeconds(0.25f);
        }
    }

    /// <summary>
    /// Reveals cards Card/0 to Card/9 one by one, 0.25 s apart: the first at once, the last after
    /// 2.25 s. Each card's first child is the card object placed there by
    /// OpenHero10ContinueResultPopup.
    /// </summary>
    private System.Collections.IEnumerator OpenHero10ContinueEffectPlay()
    {
        int cnt = 0;
        while (cnt < 10)
        {
            this.Popups[7].transform.FindChild("Card/" + cnt).gameObject.SetActive(true);
            this.Popups[7].transform.FindChild("Card/" + cnt).GetChild(0).gameObject.SetActive(true);

            cnt++;
            yield return new UnityEngine.WaitForSeconds(0.25f);
        }
    }

    /// <summary>
    /// Coroutine for the ten-hero draw in Popups[7]. After the delay, it orders the heroes, places
    /// a card prefab for each hero's grade under Card/0 and onward, and then starts the reveal and
    /// sound coroutines. The close button stays hidden until 2.65 s after the reveal starts. Touch
    /// blocking is lifted only then.
    /// </summary>
    private System.Collections.IEnumerator OpenHero10ContinueResultPopup(System.Collections.Generic.List<int> herolist, float time)
    {
        yield return new UnityEngine.WaitForSeconds(time);

        this.CloseAllPopup();
        this.bOpenPopup = true;
        this.bScrolling = false;
        this.gScrollTime = 0;

        var trans = this.Popups[7].transform;
        UnityEngine.GameObject closebtn = trans.FindChild("Close").gameObject;
        closebtn.SetActive(false);
        this.Popups[7].SetActive(true);

        //가챠완료했을때 서버에서 받은 영웅리스트는 10마리
        if (herolist.Count != 10)
        {
            // A list of any other length is only logged. The rest of the method still runs for
            // however many heroes arrived.
            Debug.Log("Plz.. Give me 10 Heroes..");

            for (int i = 0; i < herolist.Count; i++)
            {
                Debug.Log("::: Received Hero Lists idx (" + i + ") :: " + herolist[i]);
            }
        }

        /* 
         * 인벤토리에 추가할때 등급높은 순서로 맨앞으로 보냄.
         * 4성 -> 4성 -> 3성 이런구조로 가챠이펙트 재생
         */
        bool isDone = false;
        System.Collections.Generic.List<int> sortlist = new System.Collections.Generic.List<int>();
        // List.Find returns 0 when no hero has grade 4, so 0 means "no hero to move". Only the
        // first grade-4 hero is moved; the rest keep the server's order.
        int first = herolist.Find(row => TableManagerCS.instance.HeroTable.GetGrade(row) == 4);
        for (int i = 0; i < herolist.Count; i++)
        {
            // When a grade-4 hero exists, it is added first and i is stepped back, so index 0 is
            // still visited. For example, [11, 22, 33] with 22 at grade 4 gives [22, 11, 33].
            if (isDone == false && first != 0)
            {
                sortlist.Add(first);
                isDone = true;

                i--;
                continue;
            }

            if (herolist[i] != first)
            {
                sortlist.Add(herolist[i]);
            }
            else
            {
                // Only the first copy of the moved id is skipped. Clearing first lets later
                // duplicates of that id be added normally.
                first = 0;
            }
        }

        UnityEngine.GameObject grade3 = (UnityEngine.GameObject)Resmanager.Load("UI/StoreItem/New_Store10Gacha3", "prefab");
        UnityEngine.GameObject grade4 = (UnityEngine.GameObject)Resmanager.Load("UI/StoreItem/New_Store10Gacha4", "prefab");
        UnityEngine.GameObject grade5 = (UnityEngine.GameObject)Resmanager.Load("UI/StoreItem/New_Store10Gacha5", "prefab");
        UnityEngine.GameObject grade6 = (UnityEngine.GameObject)Resmanager.Load("UI/StoreItem/New_Store10Gacha6", "prefab");
        UnityEngine.GameObject cardOrigin = null;

        for (int i = 0; i < sortlist.Count; i++)
        {
            int grade = TableManagerCS.instance.HeroTable.GetGrade(sortlist[i]);
            var cardTrans = trans.FindChild("Card/" + i);

            // Only grades 3 to 6 have a card prefab. For other grades, no new card is placed under
            // that slot.
            if (grade == 3)
            {
                cardOrigin = UnityEngine.GameObject.Instantiate(grade3, cardTrans.transform.position, cardTrans.transform.rotation) as UnityEngine.GameObject;
                cardOrigin.transform.SetParent(cardTrans);
            }
            else if (grade == 4)
            {
                cardOrigin = UnityEngine.GameObject.Instantiate(grade4, cardTrans.transform.position, cardTrans.transform.rotation) as UnityEngine.GameObject;
                cardOrigin.transform.SetParent(cardTrans);
            }
            else if (grade == 5)
            {
                cardOrigin = UnityEngine.GameObject.Instantiate(grade5, cardTrans.transform.position, cardTrans.transform.rotation) as UnityEngine.GameObject;
                cardOrigin.transform.SetParent(cardTrans);
            }
            else if (grade == 6)
            {
                cardOrigin = UnityEngine.GameObject.Instantiate(grade6, cardTrans.transform.position, cardTrans.transform.rotation) as UnityEngine.GameObject;
                cardOrigin.transform.SetParent(cardTrans);
            }

            //생성한 카드 크기 보정
            cardTrans.GetChild(0).localScale = new UnityEngine.Vector3(1f, 1f, 1f);

            // GetChild(0) takes the card as the first child of its slot. The reveal coroutine
            // switches on that same child.
            IconLoad icon = cardTrans.GetChild(0).GetComponent<IconLoad>();
            UISprite cardborder = cardTrans.GetChild(0).GetComponent<UISprite>();

            UILabel label = cardTrans.GetChild(0).transform.FindChild("Label").GetComponent<UILabel>();
            UISprite star = cardTrans.GetChild(0).transform.FindChild("star").GetComponent<UISprite>();
            UISprite bground = cardTrans.GetChild(0).transform.FindChild("background").GetComponent<UISprite>();
            ServerCommon.DataTables.HeroBases herobase = TableManagerCS.instance.HeroTable.FindHeroBase(sortlist[i]);

            icon.ut.enabled = true;
            icon.LoadImageToAsset(ManagerCS.instance.Asset_Datas[(int)ManagerCS.VEAT.Icon_Hero], herobase.g_index);
            label.text = herobase.heroname;
            star.spriteName = string.Format("team_star_{0}", grade);
            star.MakePixelPerfect();
            star.transform.localScale = UnityEngine.Vector3.one * 0.7f;
        }

        // The reveal and sound coroutines start six frames after the cards are built.
        yield return 0;
        yield return 0;
        yield return 0;
        yield return 0;
        yield return 0;
        yield return 0;

        this.StartCoroutine(this.OpenHero10ContinueEffectPlay());
        this.StartCoroutine(this.OpenHero10ContinueSoundPlay());

        ManagerCS.instance.MissionNoticePopup();

        // 2.65 s leaves time for the last card, revealed at 2.25 s, before the close button shows.
        yield return new UnityEngine.WaitForSeconds(2.65f);
        this.bTouchBlock = false;
        closebtn.SetActive(true);
    }

    /// <summary>
    /// Coroutine that waits time seconds and then shows the hero. It waits one frame after
    /// DestroyModel before MakeModel, because Unity destroys objects only at the end of the frame.
    /// It then fills the name and star hidden by OpenHeroResultPopup and lifts touch blocking.
    /// </summary>
    private System.Collections.IEnumerator MakeHeroInfo(UnityEngine.Transform panel, int idx, float time)
    {
        yield return new UnityEngine.WaitForSeconds(time);
        CharModelViewUI model = panel.gameObject.GetComponent<CharModelViewUI>();
        model.DestroyModel();

        yield return 0;
        model.MakeModel(idx, 0, 0);

        UILabel label = panel.FindChild("top/name").GetComponent<UILabel>();
        label.gameObject.SetActive(true);
        label.text = TableManagerCS.instance.HeroTable.GetHeroName(idx);

        UISprite star = panel.FindChild("top/star").GetComponent<UISprite>();
        star.gameObject.SetActive(true);
        star.spriteName = string.Format("team_star_{0}", TableManagerCS.instance.HeroTable.GetGrade(idx));
        star.MakePixelPerfect();

        // 미션 재설정시에 중앙의 커다란 알림 뿌려주는 부분
        ManagerCS.instance.MissionNoticePopup();

        this.bTouchBlock = false;
    }

    /// <summary>
    /// Pet version of OpenHeroResultPopup using Popups[9]. The small effect and 0.5 s delay cover
    /// grades up to 3 rather than 4. There is no free flag, so the price is always shown.
    /// </summary>
    private System.Collections.IEnumerator OpenPetResultPopup(int idx, float time)
    {
        yield return new UnityEngine.WaitForSeconds(time);

        this.CloseAllPopup();
        this.bOpenPopup = true;
        this.bScrolling = false;
        this.gScrollTime = 0;

        var trans = this.Popups[9].transform;
        this.Popups[9].SetActive(true);

        CharModelViewUI model = trans.GetComponent<CharModelViewUI>();
        model.DestroyModel();

        UnityEngine.GameObject label = trans.FindChild("top/name").gameObject;
        label.gameObject.SetActive(false);

        UnityEngine.GameObject star = trans.FindChild("top/star").gameObject;
        star.gameObject.SetActive(false);

        int grade = TableManagerCS.instance.PetTable.FindPetBase(idx).grade;

        UnityEngine.GameObject firework = trans.FindChild("pet/e_56star").gameObject;
        UnityEngine.GameObject firework_temp = trans.FindChild("pet/e_14star").gameObject;
        firework_temp.SetActive(false);
        firework.SetActive(false);
        if (grade <= 3)
        {
            SoundPlay.instance.Play(2032, SOUND_TYPE.EFFECT_TYPE, 0);
            firework = trans.FindChild("pet/e_14star").gameObject;
            this.StartCoroutine(this.MakePetInfo(trans, idx, 0.5f));
        }
        else
        {
            SoundPlay.instance.Play(2031, SOUND_TYPE.EFFECT_TYPE, 0);
            this.StartCoroutine(this.MakePetInfo(trans, idx, 2.0f));
        }
        firework.SetActive(true);

        UILabel price = trans.FindChild("top/price").GetComponent<UILabel>();
        UISprite icon = trans.FindChild("top/price/icon").GetComponent<UISprite>();

        price.text = gProductInfo.salesSpendValue.ToString();
        icon.spriteName = gProductInfo.spendimg;
        icon.MakePixelPerfect();

        trans.FindChild("top/price/sale").gameObject.SetActive(false);
        if (gProductInfo.spendvalue != gProductInfo.salesSpendValue)
        {
            trans.FindChild("top/price/sale").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Pet version of MakeHeroInfo. It waits time seconds, waits a frame after destroying the old
    /// model, builds the pet model, and then fills the name and grade star from the pet table.
    /// Touch blocking is lifted at the end.
    /// </summary>
    private System.Collections.IEnumerator MakePetInfo(UnityEngine.Transform panel, int idx, float time)
    {
        yield return new UnityEngine.WaitForSeconds(time);
        CharModelViewUI model = panel.gameObject.GetComponent<CharModelViewUI>();
        model.DestroyModel();

        yield return 0;
        model.MakePetModel(idx, 0, 0);

        var petBases = TableManagerCS.instance.PetTable.FindPetBase(idx);
        UILabel label = panel.FindChild("top/name").GetComponent<UILabel>();
        label.gameObject.SetActive(true);
        label.text = petBases.name;

        UISprite star = panel.FindChild("top/star").GetComponent<UISprite>();
        star.gameObject.SetActive(true);
        star.spriteName = string.Format("team_star_{0}", petBases.grade);
        star.MakePixelPerfect();

        // 미션 재설정시에 중앙의 커다란 알림 뿌려주는 부분
        ManagerCS.instance.MissionNoticePopup();

        this.bTouchBlock = false;
    }

    /// <summary>
    /// Closes the other popups and shows special product details in Popups[8].
    /// setSpecialProductInfoPopup fills in the content from _desc.
    /// </summary>
    private void openSpecialProductInfoPopup(ServerCommon.SpecialCashProductDesc _desc)
    {
        this.CloseAllPopup();
        this.bOpenPopup = true;
        this.Popups[8].SetActive(true);

        this.setSpecialProductInfoPopup(_desc);

        ManagerCS.instance.MissionNoticePopup();
    }
}
