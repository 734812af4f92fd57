/*
 * Sets up this Popup for several kinds of dialog: real-time arena reward, skill, help and
 * rank-reward notices, hero mixing results, navigation notices, and the arena tournament ban list,
 * cheer list and player detail views. Most setup methods follow the same pattern: place the popup
 * along negative z by the current stack depth, clear or assign the button delegates, fill labels
 * and textures found by child path, then register with PopupManager.CurrentPops and re-sort
 * cameras. In the cheer list, detail buttons send a network request whose callback only stores the
 * parsed result and raises a flag. InitArenaTournamentSelectUserInfo later consumes that flag and
 * opens the detail popup, which SetMakArenaTournamentEnterUserDetailPopup fills. A set of
 * UniWebView handlers shows the page on load, logs messages, and tears the view down when it asks
 * to close.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using ServerCommon;
using Newtonsoft.Json;
using ServerCommon.ArenaTournament;
using ServerCommon.DataTables;
using ServerCommon.GuildConquest;
using GuildWar = ServerCommon.GuildConquest.GuildWar;
using Pets = ServerCommon.Pets;
public partial class Popup : MonoBehaviour
{
	// 리얼타임 아레나 포인트 보상 정보
	public void	SetRealTimeArenaRewardInfoPopup(int _joinCnt)
	{
		// The z offset uses the stack size before this popup is added, so with two popups already
		// open it becomes (2 + 1) * -5 = -15; each setup method below repeats this step.
		transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);		
		_PType = PopupType.RealTimeArenaRewardInfo;

		// Clearing both delegates keeps callbacks left from an earlier use of this component off
		// this popup's buttons.
		Btn1Dlg = null;
		Btn2Dlg = null;
		// The content is filled by a sibling component, which must exist on the same GameObject;
		// the join count is passed through unchanged.
		PopupRealTimeArenaRewardInfo showReward = GetComponent<PopupRealTimeArenaRewardInfo>();
		showReward.SetRewardInfo(_joinCnt);
		// Small pops are removed before registering, then cameras are re-sorted with this popup
		// already in CurrentPops.
		PopupManager.instance.RemoveSmallPops();
		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.SortCamera();
	}

	// 리얼타임 아레나 스킬 정보
	public void	SetRealTimeArenaSkillInfoPopup()
	{
		transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);		
		_PType = PopupType.RealTimeArenaSkillInfo;

		Btn1Dlg = null;
		Btn2Dlg = null;
		PopupRealTimeArenaSkillInfo showSkillInfo = GetComponent<PopupRealTimeArenaSkillInfo>();
		showSkillInfo.SetSkillInfo();
		PopupManager.instance.RemoveSmallPops();
		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.SortCamera();
	}

	// 리얼타임 아레나 설명서
	public void	SetRealTimeArenaHelpPopup()
	{
		transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);		
		// The help popup carries no data, so only positioning, delegate reset and registration are
		// done.
		_PType = PopupType.RealTimeArenaHelp;

		Btn1Dlg = null;
		Btn2Dlg = null;
		PopupManager.instance.RemoveSmallPops();
		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.SortCamera();
	}

	// 리얼타임 아레나 순위별 보상 안내
	public void SetRealTimeArenaRankRewardPopup(int _rank, double _rate, int _value)
	{
		transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);		
		_PType = PopupType.RealTimeArenaRankReward;

		Btn1Dlg = null;
		Btn2Dlg = null;
		Transform PopList = transform.FindChild("Camera/Anchor/Panel");
		// The rate is formatted to one decimal place before localization, so a rate of 3 shows as
		// "3.0" next to the rank.
		PopList.FindChild("rank").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 455, _rank, _rate.ToString("0.0"));
		PopList.FindChild("reward/value").GetComponent<UILabel>().text = _value.ToString();

		PopupManager.instance.RemoveSmallPops();
		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.SortCamera();
	}

	void OnLoadComplete(UniWebView webView, bool success, string errorMessage)
	{
		// On success the loaded page is shown; on failure the view stays hidden and the error text
		// is kept in _errorMessage.
		if (success) {
			webView.Show();
		} else {
			Debug.Log("Something wrong in webview loading: " + errorMessage);
			_errorMessage = errorMessage;
		}
	}

	void OnReceivedMessage(UniWebView webView, UniWebViewMessage message)
	{
		// Logs every raw message the page sends.
		Debug.Log(message.rawMessage);
		if (string.Equals(message.path, "close")) {
		}
	}

	bool OnWebViewShouldClose(UniWebView webView)
	{
		// Only this popup's own view is handled; returning false for any other view declines the
		// close.
		if (webView == _webView) {
			if (_webView != null) {
				_webView.Hide();
				// Handlers are detached before Destroy so the destroyed view keeps no references
				// back to this popup. The field is nulled so a second close call skips this block
				// but still removes the popup.
				_webView.OnReceivedMessage -= OnReceivedMessage;
				_webView.OnLoadComplete -= OnLoadComplete;
				_webView.OnWebViewShouldClose -= OnWebViewShouldClose;
				_webView.InsetsForScreenOreitation -= InsetsForScreenOreitation;
				Destroy(_webView);
				_webView = null;
			}
			RemovePop();
			return true;
		}

		return false;
	}

	UniWebViewEdgeInsets InsetsForScreenOreitation(UniWebView webView, UniWebViewOrientation orientation) {
		// Widget sizes are laid out for a 1024-wide screen, so every size and offset is scaled by
		// screenWidth / 1024 to get pixels.
		float rote = UniWebViewHelper.screenWidth / 1024f;
		int l,r,t,b;

		UIWidget widget =	GetComponent<Popup>().SetInfo.GetComponent<UIWidget>();
		int _Width = (int)(widget.width * rote);
		int _Height = (int)(widget.height * rote);
		int _Left = (int)(GetComponent<Popup>().SetInfo.transform.localPosition.x * rote);
		int _top = (int)(GetComponent<Popup>().SetInfo.transform.localPosition.y * rote);
		Debug.Log("l:" + _Width + " r:" + _Height + " _t:" + _Left + " _Bottom :" + _top);
		// Each inset is the gap between a screen edge and the scaled widget. Local x shifts the
		// widget right and local y shifts it up, so top subtracts y while bottom adds it. On a
		// 2048x1536 screen (scale 2), a 600x400 widget at (50, 20) gives l = 524, r = 324, t =
		// 328, b = 408, and l + 1200 + r = 2048.
		l = (UniWebViewHelper.screenWidth/2+_Left) - (_Width /2);
		r = (UniWebViewHelper.screenWidth/2-_Left) - (_Width/2);
		t = (UniWebViewHelper.screenHeight/2-_top) -(_Height /2);
		b = (UniWebViewHelper.screenHeight/2+_top) -(_Height /2);
		Debug.Log("l:" + l + " r:" + r + " _t:" + t + " _Bottom :" + b);

		// The insets are passed in top, left, bottom, right order.
		return new UniWebViewEdgeInsets(t, l, b, r);
	}

	// 미싱 스톤
	public void SetMakeBagicPopup()
	{
		// This popup sets no _PType and uses BeforePopupHoldSortCamera rather than SortCamera
		// after registering.
		transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);		
		Btn1Dlg = null;
		Btn2Dlg = null;
		PopupManager.instance.RemoveSmallPops();
		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.BeforePopupHoldSortCamera();
	}
	public void SetMakeMixComplete(HeroBases _Bases, delegatePopupMessage _OkBtn = null)
	{
		transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);
		_PType = PopupType.OKWEBVIEW;

		Btn1Dlg = _OkBtn;
		Btn2Dlg = null;
		SoundPlay.instance.Play(2028, SOUND_TYPE.EFFECT_TYPE, 0f);
		//------------------- 정보 넣어주기--------
		UITexture texture = transform.FindChild ("Camera/Anchor/Panel/board/Sprite/character_icon/Texture").GetComponent<UITexture> ();
		// The icon texture comes from the hero's g_index, while the background tint and star
		// sprite both follow the hero grade.
		texture.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, _Bases.g_index);

		UISprite star = transform.FindChild("Camera/Anchor/Panel/board/Sprite/character_icon/star").GetComponent<UISprite>();
		star.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, _Bases.grade);
        // MakePixelPerfect sizes the star to its sprite before the fixed scale is applied on the
        // next line.
        star.MakePixelPerfect();
        star.transform.localScale = DefineClass.VECTOR_065;

		UILabel nameText = transform.FindChild("Camera/Anchor/Panel/board/Sprite/text_back/text").GetComponent<UILabel>();
		nameText.text = SSLocalization.Format("mainLobby", 343, _Bases.heroname);
		
		UISprite back = transform.FindChild ("Camera/Anchor/Panel/board/Sprite/character_icon").GetComponent<UISprite> ();
		back.color = DefineClass.getHeroBackColor (_Bases.grade);
		// No RemoveSmallPops call is made here; BeforePopupHoldSortCamera runs before registration
		// and SortCamera runs after it.
		PopupManager.instance.BeforePopupHoldSortCamera();
		PopupManager.CurrentPops.Add(this);

		PopupManager.instance.SortCamera();
	}
	
	public void SetMakeMixDirection()
	{
	}
	void MixDirectionOkTouch()
	{
	}
	// 미싱 스톤 끝
	//--------------
	//--------------히어로 조합용-----------
	
	public void SetMakeMix(delegatePopupMessage okdlg , HeroBases _bases)
	{
		UIController cs = GameObject.Find("UIObject").GetComponent<UIController>();
		transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);
		_PType = PopupType.OK;
		
		Btn1Dlg = okdlg;
		Btn2Dlg = null;
		//------------------- 정보 넣어주기--------
		UITexture texture = transform.FindChild ("Camera/Anchor/Panel/board/Sprite/character_icon/Texture").GetComponent<UITexture> ();
		texture.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, _bases.g_index);
		
		UISprite star = transform.FindChild("Camera/Anchor/Panel/board/Sprite/character_icon/star").GetComponent<UISprite>();
		star.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, _bases.grade);
        star.MakePixelPerfect();
        star.transform.localScale = DefineClass.VECTOR_065;

		// The hero name goes to character_name as plain text, whereas the mix-complete popup
		// writes a localized format to a different label.
		UILabel nameText = transform.FindChild("Camera/Anchor/Panel/board/Sprite/character_name").GetComponent<UILabel>();
		nameText.text = _bases.heroname;
		
		UISprite back = transform.FindChild ("Camera/Anchor/Panel/board/Sprite/character_icon").GetComponent<UISprite> ();
		// The background sprite name is set explicitly here before it is tinted by grade.
		back.spriteName = "icon_back";
		back.color = DefineClass.getHeroBackColor (_bases.grade);
		PopupManager.instance.RemoveSmallPops();
		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.BeforePopupHoldSortCamera();
	}
	
	
	public void SetMakeHeroMix()
	{
		_PType = PopupType.OK;
		transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);
		
		Btn1Dlg = null;
		
		Btn2Dlg = null;
		PopupManager.instance.RemoveSmallPops();
		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.BeforePopupHoldSortCamera();
	}
	
	void HeroMaterialSelectButton()
	{	}
	//-------------히어로 조합용 끝---------
	//---------- 공용 네비게이션 정보 팝업 ---------
	// 네비게이션에서 정보팝업 뿌리기
	
	public void SetContentsNaviPopup(delegatePopupMessage dlg)
	{
		_PType = PopupType.OK;
		transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);
		Btn1Dlg = dlg;
		// All three buttons share one delegate, so the callback cannot tell from the delegate
		// alone which button was pressed.
		Btn2Dlg = dlg;
		Btn3Dlg = dlg;
		PopupManager.instance.RemoveSmallPops();
		PopupManager.CurrentPops.Add(this);	
		PopupManager.instance.SortCamera();
	}
	public void SetContentsNaviOKPopup(string msg, delegatePopupMessage dlg)
	{
		_PType = PopupType.OK;
		// PopupText may be absent on this prefab; in that case the message is not shown.
		if(PopupText != null)
		{
			PopupText.text = msg;
		}
		transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);
		Btn1Dlg = dlg;
		Btn2Dlg = dlg;
		Btn3Dlg = dlg;
		PopupManager.instance.RemoveSmallPops();
		PopupManager.CurrentPops.Add(this);	
		PopupManager.instance.BeforePopupHoldSortCamera();
	}
	// 네비게이션에서 정보팝업 뿌리기 끝
	//-------------------------
	// 아레나 토너먼트 밴 리스트 정보확인
	public void SetArenaTournamentBanHeroListInfo(List<Numeric32> BanList)
	{
		_PType = PopupType.OK;
		transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);
		Btn1Dlg = null;
		Btn2Dlg = null;
		Btn3Dlg = null;
		PopupManager.instance.RemoveSmallPops();
		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.BeforePopupHoldSortCamera();

		// Exactly three entries are read, matching the Icon1 to Icon3 slots, so BanList must hold
		// at least three hero indices.
		for(int i = 0; i < 3; i++)
		{
			HeroBases		Sbase = TableManagerCS.instance.HeroTable.FindHeroBase(BanList[i].value);
			string IconName = ManagerCS.instance.GetHeroCostumeIcon(Sbase.uidx, 0, 0);

			// Slot names are one-based, so index i fills Icon{i+1}.
			Transform		BackUI = transform.FindChild(string.Format("Camera/Anchor/Panel/board/Icon{0}/back", i + 1));
			BackUI.GetComponent<UISprite>().color = DefineClass.getHeroBackColor(Sbase.grade);
			BackUI.FindChild("name").GetComponent<UILabel>().text = Sbase.heroname;
			BackUI.FindChild("type").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconType(Sbase.uidx);
			BackUI.FindChild("photo").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, IconName);
			BackUI.FindChild("star").GetComponent<UISprite>().spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, Sbase.grade);
            BackUI.FindChild("star").GetComponent<UISprite>().MakePixelPerfect();
            BackUI.FindChild("star").GetComponent<UISprite>().transform.localScale = DefineClass.VECTOR_08;
        }
	}
	public void SetMakArenaTournamentEnterCheerPopup(bool bCheer, int TotalCheerNum, List<ArenaTournamentCheer> CheerPossibleList, long CheerManidx, bool bSeasonEnd, bool bCheerPossible)
	{
		transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);
		Btn1Dlg = null;
		Btn2Dlg = null;
		PopupManager.instance.RemoveSmallPops();
		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.BeforePopupHoldSortCamera();

		//각 나의 정보 설정
		SubText[0].text = TotalCheerNum.ToString();
		// Total gold is the cheer count times a fixed per-cheer amount; if that constant were 100,
		// four cheers would show 400. The same total is captured by the reward-info button set at
		// the end.
		int TotalCheerGold = TotalCheerNum * GameConstraints.ArenaTournament_CheerGold;
		SubText[1].text = (TotalCheerGold).ToString();
		// The cheered player's id is stored on the popup so that the row setup, the header button
		// and the detail click handler can read it.
		ArenaTournamentCheerManIdx = CheerManidx;

		if(CheerPossibleList != null)
		{
			// Sorts the caller's list in place, higher cheer counts first, with ties broken by
			// ascending nickname. For example, counts 5, 5, 3 with names b, a, c end up as a(5),
			// b(5), c(3).
			CheerPossibleList.Sort
			(
				delegate(ArenaTournamentCheer a, ArenaTournamentCheer b)
				{
					if (a.cheercnt > b.cheercnt)				return -1;
					else if (a.cheercnt < b.cheercnt)			return 1;
					else if (a.nickname.CompareTo(b.nickname) > 0)		return 1;
					else if (a.nickname.CompareTo(b.nickname) < 0)		return -1;
					else return 0;
				}
			);
		}

		GameObject SamplePrefab = (GameObject)Resmanager.Load("UI/ListItem/New_ArenaTournamentCheerList", "prefab");
		// A null list yields no rows, because the loop checks for null on every pass.
		for(int i = 0; CheerPossibleList != null && i < CheerPossibleList.Count; i++)
		{
			GameObject JoinInfo = NGUITools.AddChild(SetInfo, SamplePrefab);
			// Each row is named after the player's manidx; FindMyCheerUserMoveScroll compares a
			// clicked button's name against these row names.
			JoinInfo.name = CheerPossibleList[i].manidx.ToString();

			if(JoinInfo != null)
			{
				int Grade = TableManagerCS.instance.HeroTable.FindHeroBase(CheerPossibleList[i].leader_idx).grade;

				//내가 고른 응원아이들일 경우
				if(!bCheer && CheerPossibleList[i].manidx == ArenaTournamentCheerManIdx)
				{
					JoinInfo.transform.FindChild("select").gameObject.SetActive(true);
				}

				//종료일 경우 각 버튼 정보 설정
				if(bSeasonEnd)
				{
					// After the season ends, both buttons show their disabled overlay and no click
					// handlers are attached.
					JoinInfo.transform.FindChild("cheer_btn/un").gameObject.SetActive(true);
					JoinInfo.transform.FindChild("detail_btn/un").gameObject.SetActive(true);
				}
				else
				{
					if(bCheerPossible)
					{
						EventDelegate.Add(JoinInfo.transform.FindChild("cheer_btn").GetComponent<UIButton>().onClick, CheckArenaTournamentCheer);
						// The row's manidx and nickname are encoded in the button name as
						// manidx_nickname, for the cheer click handler to read.
						JoinInfo.transform.FindChild("cheer_btn").name = string.Format("{0}_{1}", CheerPossibleList[i].manidx, CheerPossibleList[i].nickname);
					}
					else
					{
						JoinInfo.transform.FindChild("cheer_btn/un").gameObject.SetActive(true);
					}

					EventDelegate.Add(JoinInfo.transform.FindChild("detail_btn").GetComponent<UIButton>().onClick, CheckArenaTournamentSelectUserView);
					// Detail buttons carry only the manidx, so CheckArenaTournamentSelectUserView
					// finds no underscore and parses the name directly.
					JoinInfo.transform.FindChild("detail_btn").name = CheerPossibleList[i].manidx.ToString();
				}

				JoinInfo.transform.FindChild("character").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(Grade);
				string HeroIcon = ManagerCS.instance.GetHeroCostumeIcon(CheerPossibleList[i].leader_idx, CheerPossibleList[i].leader_costidx, 0);
				JoinInfo.transform.FindChild("character/Texture").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, HeroIcon);

				UITexture BackFlag = JoinInfo.transform.FindChild("flag").GetComponent<UITexture>();
				UITexture Flag = JoinInfo.transform.FindChild("flag/flag").GetComponent<UITexture>();
				// The same flag is loaded twice by separate coroutines, once into the background
				// texture and once into the foreground one.
				ManagerCS.instance.StartCoroutine(ManagerCS.instance.GetCountryFlag(CheerPossibleList[i].contrycode, BackFlag));
				ManagerCS.instance.StartCoroutine(ManagerCS.instance.GetCountryFlag(CheerPossibleList[i].contrycode, Flag));
				JoinInfo.transform.FindChild("nickname").GetComponent<UILabel>().text = CheerPossibleList[i].nickname;
				JoinInfo.transform.FindChild("level").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 148, CheerPossibleList[i].lv);
				JoinInfo.transform.FindChild("cheer/number").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 274, CheerPossibleList[i].cheercnt);
			}
		}

		EventDelegate.Add(transform.FindChild("Camera/Anchor/Panel/Sprite").GetComponent<UIButton>().onClick, CheckArenaTournamentSelectUserView);
		// The header button is named My_ plus the stored manidx.
		// CheckArenaTournamentSelectUserView recognises it by the underscore and rejects the click
		// when that id is not positive.
		transform.FindChild("Camera/Anchor/Panel/Sprite").GetComponent<UIButton>().name = string.Format("My_{0}", ArenaTournamentCheerManIdx.ToString());

		// Clearing before Set keeps repeated setups from leaving an older gold total bound to the
		// button.
		SmallPop.GetComponent<UIButton>().onClick.Clear();
		EventDelegate.Set(SmallPop.GetComponent<UIButton>().onClick, delegate()
		{ PopupManager.instance.MakeArenaTourmentCheerRewardInfoPopup(TotalCheerGold); });
	}
	private void FindMyCheerUserMoveScroll()
	{
		// The clicked button is handed to a ManagerCS coroutine before any scrolling work.
		ManagerCS.instance.StartCoroutine(ManagerCS.instance.DoesNotSupportMultiTouch(UIButton.current));

		Transform GridRoot			= transform.FindChild("Camera/Anchor/Panel/board/Scroll View/Grid");
		UIScrollView Scroll			= transform.FindChild("Camera/Anchor/Panel/board/Scroll View").GetComponent<UIScrollView>();
		// MaxChildCount marks the last row that can be scrolled to the top. With 10 rows it is 6,
		// so clicking row 7, 8 or 9 focuses row 7 instead.
		int MaxChildCount = GridRoot.childCount - 4;

		for(int i = 0; i < GridRoot.childCount; i++)
		{
			if(UIButton.current.name == GridRoot.GetChild(i).name)
			{
				Transform FocusTrans = GridRoot.GetChild(i);

				if(i == 0)
				{
					Debug.LogError("가장 최상단이라 올릴필요가없어요~!");
					break;
				}
				else if(i > MaxChildCount)
				{
					FocusTrans = GridRoot.GetChild(MaxChildCount + 1);
					Debug.LogError("가장 최하단 표현이라 더 내릴 필요가 없어요~!");
				}

				// The view is reset first so the new offset starts from its origin. The panel is
				// then moved by the negated vector and the clip offset takes the row's y, which
				// keeps the clipped area over the chosen row.
				Scroll.ResetPosition();
				UnityEngine.Vector3 vec =	Scroll.transform.localPosition;
				vec.y =FocusTrans.localPosition.y;
				Scroll.transform.localPosition = -(vec);
				
				Vector2	v = Scroll.GetComponent<UIPanel>().clipOffset;
				v.y = vec.y;
				Scroll.GetComponent<UIPanel>().clipOffset = v;

				break;
			}
		}
	}
	private void CheckArenaTournamentSelectUserView()
	{
		ManagerCS.instance.StartCoroutine(ManagerCS.instance.DoesNotSupportMultiTouch(UIButton.current));

		// Names containing an underscore come from the header button (My_ plus the cheered
		// manidx). The second part must be positive; otherwise a notice is shown and no request is
		// sent.
		string[] Temp = UIButton.current.name.Split('_');
		if(Temp.Length > 1)
		{
			int cheercnt = int.Parse(Temp[1]);
			if(cheercnt <= 0)
			{
				Debug.LogError("응원을 이미했거나 대상이 없다");

				string msg = SSLocalization.Format("Arena", 277);
				PopupManager.instance.MakeBasicOKPopup(msg);
				return;
			}

			// After the check, the name is replaced by the stored manidx, so the parse below
			// requests the cheered player's info and later clicks on this button take the
			// no-underscore path.
			UIButton.current.name = ArenaTournamentCheerManIdx.ToString();
		}

		List<object> parm = new List<object>();
		// Every accepted click sends one request carrying the player id; the reply arrives in
		// ArenaTournamentSelectUserView.
		long manidx = long.Parse(UIButton.current.name);
		parm.Add(manidx);
		NetworkCS.instance.Connect(PacketType.ArenaTournamentJoinPlayerInfoRequestParameter,  parm, ArenaTournamentSelectUserView);
	}
	private void ArenaTournamentSelectUserView(ref string p)
	{
		// The callback only parses the reply and raises a flag; opening the popup is left to
		// InitArenaTournamentSelectUserInfo.
		ArenaTournamentSelectUserInfo = JsonConvert.DeserializeObject<ArenaTournamentJoinPlayerInfoResultParameter>(p);

		bArenaTournamentSelectUserInfo = true;
	}
	private void InitArenaTournamentSelectUserInfo()
	{
		if(bArenaTournamentSelectUserInfo)
		{
			// The flag is cleared before the checks, so each reply is handled once, even when a
			// network error or a null result keeps the popup closed.
			bArenaTournamentSelectUserInfo = false;

			if(NetworkCS.CheckNetworkError() && ArenaTournamentSelectUserInfo != null)
			{
				PopupManager.instance.MakeArenaTourmentEnterUserDetailPopup(ArenaTournamentSelectUserInfo);
			}
		}
	}
	public void SetMakArenaTournamentEnterUserDetailPopup(ArenaTournamentJoinPlayerInfoResultParameter info)
	{
		transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);
		Btn1Dlg = null;
		Btn2Dlg = null;
		PopupManager.instance.RemoveSmallPops();
		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.BeforePopupHoldSortCamera();

		Transform Profile = transform.FindChild("Camera/Anchor/Panel/board/top/back");

		// A leader index of zero or less leaves the profile block as the prefab shows it.
		if(info.leader_hidx > 0)
		{
			int Grade = TableManagerCS.instance.HeroTable.FindHeroBase(info.leader_hidx).grade;
			string HeroIcon = ManagerCS.instance.GetHeroCostumeIcon(info.leader_hidx, info.leader_costidx, 0);
			Profile.FindChild("icon_back").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(Grade);
			Profile.FindChild("icon_back/photo").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, HeroIcon);
			Profile.FindChild("Label").GetComponent<UILabel>().text = info.nickname;
		}

		// The defence team arrives as a JSON string inside the result and is parsed into teams,
		// each with a hero list and a pet list.
		GuildWar.DefenderOverviewDesc BossDesc = JsonConvert.DeserializeObject<GuildWar.DefenderOverviewDesc>(info.defenseteam_overview);
		GuildWar.DefenceTeamHeroOverviewDesc oview = new GuildWar.DefenceTeamHeroOverviewDesc();
		GuildWar.DefenceTeamHeroOverviewDesc oview2 = new GuildWar.DefenceTeamHeroOverviewDesc();

		Transform ListItem;
		const int HeroConst = 5;
		// Both team rows are reset first: the five hero slots get labels 1 to 5, and the sixth
		// slot, at index HeroConst, hides its label.
		for(int j = 0; j < 2; j++)
		{
			for(int x = 0; x < 5; x++)
				SetItemPos[j].transform.GetChild(x).FindChild("off/Label").GetComponent<UILabel>().text = Convert.ToString(x + 1);
			for(int x = 0; x < 1; x++)
				SetItemPos[j].transform.GetChild(HeroConst + x).FindChild("off/Label").gameObject.SetActive(false);
		}

		//비워 있는경우 비워있는곳 보여주기
		if(BossDesc.teams.Count <= 0)
		{
			// When there are no teams at all, every slot in both rows shows its empty state.
			for(int j = 0; j < 2; j++)
			{
				for(int x = 0; x < 5; x++)
					SetItemPos[j].transform.GetChild(x).FindChild("off").gameObject.SetActive(true);
				for(int x = 0; x < 1; x++)
					SetItemPos[j].transform.GetChild(HeroConst + x).FindChild("off").gameObject.SetActive(true);
			}
		}

		for(int j = 0; j < BossDesc.teams.Count; j++)
		{
			// A team with no heroes shows all six slots as empty and skips its pet list.
			if(BossDesc.teams[j].heroes.Count <= 0)
			{
				for(int x = 0; x < HeroConst; x++)
					SetItemPos[j].transform.GetChild(x).FindChild("off").gameObject.SetActive(true);
				for(int x = 0; x < 1; x++)
					SetItemPos[j].transform.GetChild(HeroConst + x).FindChild("off").gameObject.SetActive(true);
			}
			else
			{
				for(int i = 0; i < BossDesc.teams[j].heroes.Count; i++)
				{
					oview = BossDesc.teams[j].heroes[i];
					// Heroes fill slots by list position, and an idx of 0 marks an empty slot.
					ListItem = SetItemPos[j].transform.GetChild(i);

					if(oview.idx == 0)
					{
						SetItemPos[j].transform.GetChild(i).FindChild("off").gameObject.SetActive(true);
					}
					else
					{
						int Grade = TableManagerCS.instance.HeroTable.FindHeroBase(oview.idx).grade;

						ListItem.FindChild("iconback").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(Grade);
						// This grade-based star is replaced a few lines down by one that also
						// takes the hero level into account.
						ListItem.FindChild("star/Star").GetComponent<UISprite>().spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, Grade);
						if (oview != null)
						{
							HeroBases Sbase = TableManagerCS.instance.HeroTable.FindHeroBase(oview.idx);
							ListItem.FindChild("star/Star").GetComponent<UISprite>().spriteName = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Hero, oview.lv, Sbase.grade);
						}
                        ListItem.FindChild("star/Star").GetComponent<UISprite>().transform.localScale = DefineClass.VECTOR_08;
                        ListItem.FindChild("star/Star").GetComponent<UISprite>().MakePixelPerfect();

                        string HeroIcon = ManagerCS.instance.GetHeroCostumeIcon(oview.idx, oview.cosidx, 0);
						ListItem.FindChild("photo").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, HeroIcon);
						ListItem.FindChild("Lv").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 148, oview.lv);
						// A positive specialstep shows the combined value (elv 10 with specialstep
						// 3 shows 13) and hides Strong. Otherwise Strong shows "+elv" only when
						// elv is above 0.
						if (oview.specialstep > 0)
						{
							ListItem.FindChild("Strong").gameObject.SetActive(false);
							ListItem.FindChild("specialpowerLv").gameObject.SetActive(true);
							ListItem.FindChild("specialpowerLv").GetComponent<UILabel>().text = (oview.elv + oview.specialstep).ToString();
						}
						else
						{
							ListItem.FindChild("specialpowerLv").gameObject.SetActive(false);
							if (oview.elv <= 0)
							{
								ListItem.FindChild("Strong").gameObject.SetActive(false);
							}
							else
							{
								ListItem.FindChild("Strong").gameObject.SetActive(true);
								ListItem.FindChild("Strong").GetComponent<UILabel>().text = string.Format("+{0}", oview.elv);
							}
						}
					}
				}

				for(int i = 0; i < BossDesc.teams[j].petList.Count; i++)
				{
					// Pets are placed right after the heroes, so with five heroes the first pet
					// goes to slot 5, the slot whose number label was hidden above.
					int loopconst = BossDesc.teams[j].heroes.Count + i;
					
					oview2 = BossDesc.teams[j].petList[i];
					ListItem = SetItemPos[j].transform.GetChild(loopconst);
					if(oview2.idx == 0)
					{
						ListItem.FindChild("off").gameObject.SetActive(true);
					}
					else
					{
						ServerCommon.DataTables.Pets.PetPrime Sbase = TableManagerCS.instance.PetTable.FindPetBase(oview2.idx);

						ListItem.FindChild("iconback").GetComponent<UISprite>().color = DefineClass.getPetBackColor(Sbase.grade);
						// The pet star uses maxlv rather than the current level shown in the Lv
						// label.
						ListItem.FindChild("star/Star").GetComponent<UISprite>().spriteName = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Pet, oview2.maxlv, Sbase.grade);
                        ListItem.FindChild("star/Star").GetComponent<UISprite>().transform.localScale = DefineClass.VECTOR_08;
                        ListItem.FindChild("star/Star").GetComponent<UISprite>().MakePixelPerfect();

                        ListItem.FindChild("photo").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, Sbase.g_index);
						ListItem.FindChild("Lv").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 148, oview2.lv);
						if (oview2.elv <= 0)
						{
							ListItem.FindChild("Strong").gameObject.SetActive(false);
						}
						else
						{
							ListItem.FindChild("Strong").gameObject.SetActive(true);
							ListItem.FindChild("Strong").GetComponent<UILabel>().text = string.Format("+{0}", oview2.elv);
						}
					}
				}
			}
		}

		// The four summary labels hold previous rank, previous rank points, attack points and
		// defence points, in that order.
		SubText[0].text = info.prev_rank.ToString();
		SubText[1].text = info.prev_rankpoint.ToString();
		SubText[2].text = info.attackpoint.ToString();
		SubText[3].text = info.defencsepoint.ToString();
	}
}
