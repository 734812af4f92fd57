/*
 * Drives the arena (PVP) lobby screen. On Start it reads the arena status the UIController already
 * holds, fills the info labels and the overall ranking list, builds the reward and honor-shop
 * popups, and starts a ticket counter. Button handlers either open popups, which are pushed onto a
 * stack that the close button unwinds, or send a request through NetworkCS and start NetworkRev.
 * NetworkRev polls for the reply string that RevDelegate stores and then acts on it by packet
 * type. All requests share the packet list and RevParam, and NetworkRev clears both after each
 * reply.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;

public class PvpUI : MonoBehaviour {

	[HideInInspector] public UIController _uiController;

	#region PopList
	/// <summary>
	/// Values are used as indexes into PvpPopups, so the inspector array must keep this order:
	/// REWARDINFO 0, HONOREXCHANGE 1, REQUEST 2, RESULT 3, PREVPVPLIST 4. InitRewardPopup and
	/// InitExchangePopup index 0 and 1 directly.
	/// </summary>
	private enum ePvpPopupList
	{
		REWARDINFO = 0,		
		HONOREXCHANGE,
		REQUEST,
		RESULT,
        PREVPVPLIST
	}

	/// <summary>
	/// Records which ranking list is showing, so SelectVisitFriend knows whether to search the
	/// overall rankings or friendRes for the clicked account.
	/// </summary>
	private enum eRankTab
	{
		ALLRANK,
		FRIENDRANK,
	}

	private enum eRewardTab
	{
		RANKREWARD,
		JOINREWARD,
	}
	#endregion

	public GameObject AllScroll;
	public GameObject FriendScroll;
	public GameObject Pvpinfo;
	public GameObject[] PvpPopups;

	/// <summary>
	/// Row prefab that SetRankIcon clones, so it must be loaded before any ranking row is built, in
	/// InitPvpUI or later.
	/// </summary>
	private GameObject _PvpRanking;

	#region Ticket
	/// <summary>
	/// Set in InitPvpUI from the arena status; the ticket label itself is driven by PvpRef.
	/// </summary>
	private DateTime remaining;
	private int curMatchTicket;
	#endregion

	#region SelectBtn
	/// <summary>
	/// Set true by SelectEnterArena and reset to false whenever NetworkRev finishes waiting for a
	/// reply.
	/// </summary>
	private bool selectbtn;
	#endregion
	private eRankTab ranktab;

	#region Friend
	/// <summary>
	/// Filled by the friend-ranking reply. ranktab becomes FRIENDRANK only in that same reply step,
	/// so SelectVisitFriend reads it only after it is assigned.
	/// </summary>
	private ServerCommon.Arena.GetArenaRankOfFriendsResultParameter friendRes; 
	#endregion

	/// <summary>
	/// Holds the raw reply text; null means no reply yet. NetworkRev polls until it is non-null and
	/// sets it back to null when done.
	/// </summary>
	private string RevParam;

	#region ShowPopup
	/// <summary>
	/// Every popup that is opened is pushed here and ClosePopup pops the top one. Close must only
	/// run while a popup is open, since Stack.Pop throws when the stack is empty.
	/// </summary>
	private Stack<GameObject> popupstack = new Stack<GameObject>(); 
	#endregion

	#region Count
	/// <summary>
	/// Ticket counter, created in Start from the current ticket count, the maximum, the seconds
	/// until the next recharge and the recharge interval.
	/// </summary>
	public CountRef PvpRef;
	#endregion

	/// <summary>
	/// Argument list for NetworkCS.Connect. Handlers fill it before showing a confirmation popup,
	/// so the confirmed callback sends what was stored at click time.
	/// </summary>
	private List<object> packet = new List<object>();

	private long RevengeAccid;
	private DateTime RevengeMatchTime;


	/// <summary>
	/// The order matters: the controller is looked up first because everything after reads it, and
	/// the history row prefab is loaded before SelectPrevPVPListBtn can rebuild that list.
	/// </summary>
	void Start(){
		try{
			_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
			
		}catch(System.Exception e){
			Debug.Log(e);
		}


		PvpRef = new CountRef();
		PvpRef.Init(System.DateTime.Now, (float)_uiController.EnterArenaWorldResult.pas.remainTimeChargeMatchTicket, _uiController.EnterArenaWorldResult.pas.curMatchTicket, _uiController.EnterArenaWorldResult.pas.maxMatchTicket,  ServerCommon.GameConstraints.ArenaMatchTicketRechargeTime);

		InitPvpUI();

		// 이전 PVP 전적 리스트 팝업
		tPrevPvpList	= (GameObject)Resmanager.Load("UI/ListItem/PvpRevenge", "prefab");

		// Pending mission updates are shown once, then replaced with an empty list so they are not
		// shown again on the next entry.
		if( NetworkCS.MissionData.Count > 0 )
		{
			MissionUpdated.instance.Show( NetworkCS.MissionData );
			NetworkCS.MissionData = new List<ServerCommon.Numeric32>();
		}

		StartCoroutine( SetBackBtn() );

		// bSelectPrevPVPListBtn stays true while the history popup is open (cleared in
		// ClosePrevPVPListBtn), so coming back to this screen, for example after visiting a lobby
		// from that list, reopens it.
		if( _uiController.bSelectPrevPVPListBtn )
		{
			SelectPrevPVPListBtn();
		}
	}

	/// <summary>
	/// Waits one frame, then replaces every handler on the shared back button with SelectBackBtn,
	/// so the button leaves this screen. The rewiring happens only after the frame in which Start
	/// ran.
	/// </summary>
	IEnumerator SetBackBtn()
	{
		yield return null;
		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectBackBtn));
	}

	/// <summary>
	/// Escape works as Back only when no popup is on the stack and no tutorial is active.
	/// </summary>
	void Update(){
		if( popupstack.Count == 0 && Input.GetKeyDown( KeyCode.Escape ) )
		{
			if( TutorialManager.instance.CurrentTutorial != ServerCommon.Tutorials.TutorialID.None )
				return;

			SelectBackBtn();
		}
	}
	/// <summary>
	/// Pvp Ticket Local Update
	/// </summary>
	void UpdateTicket(){
		// Advances the counter, then shows "current / max(time)", for example 3 / 5 followed by
		// PvpRef's remaining-time text in brackets.
		UILabel ticket = Pvpinfo.transform.FindChild("ticket").GetComponent<UILabel>();

		PvpRef.CounterUpdate();
		ticket.text = PvpRef.CurrentPlay + " / " + PvpRef.MaximumPlay + "(" +PvpRef.GetString()+")";
	}

	//Ticket Data
	/// <summary>
	/// PvpUI Init
	/// </summary>
	void InitPvpUI()
	{
		// pvp ranking prefab
		_PvpRanking	= (GameObject)Resmanager.Load("UI/ListItem/PvpRanking", "prefab");

		// Player arena status; every label below is filled from it or from the enter result.
		ServerCommon.Arena.PlayerArenaStatus pas = _uiController.EnterArenaWorldResult.pas;

		// pvpinfo
		UILabel rank				= Pvpinfo.transform.FindChild("rank").GetComponent<UILabel>();
		UILabel score				= Pvpinfo.transform.FindChild("score").GetComponent<UILabel>();
		UILabel win					= Pvpinfo.transform.FindChild("win").GetComponent<UILabel>();
		UILabel streak				= Pvpinfo.transform.FindChild("streak").GetComponent<UILabel>();
		UILabel play				= Pvpinfo.transform.FindChild("play").GetComponent<UILabel>();
		UILabel honor				= Pvpinfo.transform.FindChild("honor").GetComponent<UILabel>();
		UILabel time				= Pvpinfo.transform.FindChild("time").GetComponent<UILabel>();
		// Rating is shown with one decimal, so 1234.56 becomes "1234.6".
		rank.text					= string.Format(SSLocalization.Get("Arena", 62),  _uiController.EnterArenaWorldResult.myRank,  _uiController.EnterArenaWorldResult.myRating.ToString("0.0"));
		score.text					= string.Format(SSLocalization.Get("Arena", 46), pas.rankPoint);
		win.text					= string.Format(SSLocalization.Get("Arena", 47), pas.totalWin);
		streak.text					= string.Format(SSLocalization.Get("Arena", 48), pas.curWinCombo);
		play.text					= string.Format(SSLocalization.Get("Arena", 49), pas.totalJoin);
		honor.text					= pas.honorPoint.ToString();
		// The remaining season time is in whole seconds. 90061 gives 1 day, 1 hour, 1 minute, and
		// the leftover second is not shown.
		TimeSpan				ts	= new TimeSpan(0, 0, _uiController.EnterArenaWorldResult.seasonstateRemaintime);
		time.text					= SSLocalization.Format("Arena", 16, ts.Days, ts.Hours, ts.Minutes);

		// ticket info
		remaining					= DateTime.Now.AddSeconds(pas.remainTimeChargeMatchTicket);
		curMatchTicket				= pas.curMatchTicket;

		
		// rank icon
		UIGrid allgrid				= AllScroll.transform.FindChild("Grid").GetComponent<UIGrid>();
		// Clears old rows from the last child to the first, so each index stays valid while
		// children are removed.
		for (int i = allgrid.transform.childCount; i > 0; i--)
		{
			NGUITools.Destroy(allgrid.transform.GetChild(i - 1).gameObject);
		}
		foreach(ServerCommon.Arena.ArenaRankPlayerDesc desc in _uiController.EnterArenaWorldResult.rankings){
			SetRankIcon(allgrid, desc);
		}
		// Lays out the rows that were just added.
		allgrid.Reposition();
		
		// popup
		SetRankTab(eRankTab.ALLRANK);
		InitRewardPopup();
		InitExchangePopup();
		CloseAllPopup();
	}

	/// <summary>
	/// Inits the reward popup.
	/// </summary>
	void InitRewardPopup(){
		// ranking reward
		GameObject scroll	= PvpPopups[0].transform.FindChild("rankScroll").gameObject;
		UIGrid grid			= scroll.transform.FindChild("Grid").GetComponent<UIGrid>();

		GameObject temp		= (GameObject)Resmanager.Load("UI/ListItem/PvpReward", "prefab");
		// Each rank reward row is named by its index. The first row shows the rank1 decoration in
		// place of its title text.
		for(int i = 0; i < TableManagerCS.instance.ArenaTable.rankRewardsForClient.Count; i++){
			ServerCommon.DataTables.RankRewardExplainDesc ranking = TableManagerCS.instance.ArenaTable.rankRewardsForClient[i];
			GameObject reward	= NGUITools.AddChild(grid.gameObject, temp);
			reward.name			= i.ToString();
			reward.transform.FindChild("title").GetComponent<UILabel>().text	= ranking.rankString;
			reward.transform.FindChild("reward").GetComponent<UILabel>().text	= ranking.rewardFormat;
			reward.transform.FindChild("explain").GetComponent<UILabel>().text	= ranking.comment;
			reward.transform.FindChild("img").GetComponent<UISprite>().spriteName	= "reward_i";
			reward.transform.FindChild("img").GetComponent<UISprite>().MakePixelPerfect();
			reward.transform.FindChild("value").GetComponent<UILabel>().text	= ranking.rewardv1.ToString();

			// rank1 is hidden on every row first, so only row 0 ends up with it turned on.
			reward.transform.FindChild("rank1").gameObject.SetActive(false);

			if(i == 0){
				reward.transform.FindChild("rank1").gameObject.SetActive(true);
				reward.transform.FindChild("title").gameObject.SetActive(false);
			}
		}

		// join reward
		scroll				= PvpPopups[0].transform.FindChild("joinScroll").gameObject;
		grid				= scroll.transform.FindChild("Grid").GetComponent<UIGrid>();
		for(int j = 0; j < TableManagerCS.instance.ArenaTable.joinRewardsForClient.Count; j++){
			ServerCommon.DataTables.JoinRewardExplainDesc join = TableManagerCS.instance.ArenaTable.joinRewardsForClient[j];
			GameObject reward	= NGUITools.AddChild(grid.gameObject, temp);
			reward.name			= j.ToString();
			reward.transform.FindChild("rank1").gameObject.SetActive(false);
			reward.transform.FindChild("title").GetComponent<UILabel>().text	= join.joinString;
			reward.transform.FindChild("reward").GetComponent<UILabel>().text	= join.rewardFormat;
			reward.transform.FindChild("explain").GetComponent<UILabel>().text	= join.comment;
			reward.transform.FindChild("img").GetComponent<UISprite>().spriteName	= "diamond_i";
			reward.transform.FindChild("img").GetComponent<UISprite>().MakePixelPerfect();
			reward.transform.FindChild("value").GetComponent<UILabel>().text	= join.rewardv1.ToString();
		}

		// The reward popup starts on the rank tab.
		SetRewardInfoPopup(eRewardTab.RANKREWARD);
	}

	/// <summary>
	/// Resets both tabs to the inactive sprite and colour, then highlights the chosen tab and shows
	/// only its scroll list.
	/// </summary>
	void SetRewardInfoPopup(eRewardTab reward){
		UISprite ranktab	= PvpPopups[0].transform.FindChild("ranktab").GetComponent<UISprite>();
		UISprite jointab	= PvpPopups[0].transform.FindChild("jointab").GetComponent<UISprite>();
		GameObject rank		= PvpPopups[0].transform.FindChild("rankScroll").gameObject;
		GameObject join		= PvpPopups[0].transform.FindChild("joinScroll").gameObject;
		rank.SetActive(false);
		join.SetActive(false);

		ranktab.spriteName					= "b_black_2";
		ranktab.transform.FindChild("Label").GetComponent<UILabel>().color	= new Color32(150, 130, 114, 255);
		jointab.spriteName					= "b_black_2";
		jointab.transform.FindChild("Label").GetComponent<UILabel>().color	= new Color32(150, 130, 114, 255);

		if(reward == eRewardTab.RANKREWARD){
			ranktab.spriteName					= "b_yellow";
			ranktab.transform.FindChild("Label").GetComponent<UILabel>().color	= new Color32(254, 242, 207, 255);
			rank.SetActive(true);
		}else if (reward == eRewardTab.JOINREWARD){
			jointab.spriteName					= "b_yellow";
			jointab.transform.FindChild("Label").GetComponent<UILabel>().color	= new Color32(254, 242, 207, 255);
			join.SetActive(true);
		}
	}

	/// <summary>
	/// Maps a reward type to a sprite name; types not listed return an empty string. For
	/// RandomCoupon the coupon table must contain a row whose uidx equals idx, and that row's
	/// g_index is used.
	/// </summary>
	string GetRewardImage(ServerCommon.RewardType type, int idx){
		string image	= string.Empty;

		switch(type){
		case ServerCommon.RewardType.Gems:
			image	= "dia_i";
			break;
		case ServerCommon.RewardType.Clover:
			image	= "clover";
			break;
		case ServerCommon.RewardType.Gold:
			image	= "gold";
			break;
		case ServerCommon.RewardType.DPlayPoint:
			image	= "key";
			break;
		case ServerCommon.RewardType.HonorPoint:
			image	= "Coupon_Item6";
			break;
		case ServerCommon.RewardType.Ruby:
			image	= "ruby_i";
			break;
		case ServerCommon.RewardType.RandomCoupon:
			image	= TableManagerCS.instance.RandomCouponTable.couponlist.FirstOrDefault<ServerCommon.DataTables.RandomCouponInfo>(row => row.uidx == idx).g_index;
			break;
		}

		return image;
	}
	
	/// <summary>
	/// Adds one row per honor-shop product, named by productno. SelectExchangeBtn parses that name
	/// from the button's parent, so the btn object must stay a direct child of the row.
	/// </summary>
	void InitExchangePopup(){
		// exchange
		GameObject scroll						= PvpPopups[1].transform.FindChild("Scroll view").gameObject;
		UIGrid grid								= scroll.transform.FindChild("Grid").GetComponent<UIGrid>();
		
		GameObject exchange						= (GameObject)Resmanager.Load("UI/ListItem/PvpExchange", "prefab");
		foreach(ServerCommon.DataTables.HonorShopProductInfo honor in TableManagerCS.instance.ArenaTable.honorshoplist){
			GameObject product					= NGUITools.AddChild(grid.gameObject, exchange);
			product.name						= honor.productno.ToString();
			product.transform.FindChild("icon").GetComponent<UISprite>().spriteName	= GetRewardImage(honor.product_type, honor.product_v1);
			product.transform.FindChild("icon").GetComponent<UISprite>().MakePixelPerfect();
			product.transform.FindChild("title").GetComponent<UILabel>().text		= honor.explain;
			product.transform.FindChild("price").GetComponent<UILabel>().text		= honor.needhonorpoint.ToString();
			EventDelegate.Add(product.transform.FindChild("btn").GetComponent<UIButton>().onClick, SelectExchangeBtn);
			
			
		}
	}

	/// <summary>
	/// Sets the rank icon.
	/// </summary>
	/// <param name="grid">Grid.</param>
	/// <param name="ranking">Ranking.</param>
	void SetRankIcon(UIGrid grid, ServerCommon.Arena.ArenaRankPlayerDesc ranking){
		// The row is named by rank. Clicks are matched through the visit button's child name, not
		// this row name.
		GameObject rank		= NGUITools.AddChild(grid.gameObject, _PvpRanking);
		rank.name			= ranking.rank.ToString();
		rank.transform.FindChild("nick").GetComponent<UILabel>().text		= ranking.nicknamee;
		rank.transform.FindChild("score").GetComponent<UILabel>().text		= string.Format(SSLocalization.Get("Arena", 46), ranking.rankPoint);
		// Only an empty profile URL sets a photo here, taken from the leader hero image in the
		// global hero asset bundle; otherwise the prefab's photo is left unchanged.
		if(ranking.profileURL == string.Empty){
			Texture2D photo		= LoadImageToAsset(ManagerCS.instance.Asset_Datas[(int)AssetType.LDHEROIMAGE_GLOBAL], TableManagerCS.instance.HeroTable.GetResName(ranking.leaderHeroIdx));
			rank.transform.FindChild("photo").GetComponent<UITexture>().mainTexture	= photo;
		}
		UITexture tex		= rank.transform.FindChild("flag").GetComponent<UITexture>();
		if(!string.IsNullOrEmpty(ranking.contrycode)){
			StartCoroutine(GetCountryFlag(ranking.contrycode, tex));
		}
		
		UISprite rankimg	= rank.transform.FindChild("rankimg").GetComponent<UISprite>();
		UILabel ranknum		= rank.transform.FindChild("ranknum").GetComponent<UILabel>();
		// Ranks 1 to 3 get medal sprites and hide the number. Rank 4, for example, gets etc_i with
		// "4" shown.
		if(ranking.rank == 1){
			rankimg.spriteName	= "1st_i";
			ranknum.gameObject.SetActive(false);
		}else if (ranking.rank == 2){
			rankimg.spriteName	= "2nd_i";
			ranknum.gameObject.SetActive(false);
		}else if (ranking.rank == 3){
			rankimg.spriteName	= "3rd_i";
			ranknum.gameObject.SetActive(false);
		}else{
			rankimg.spriteName	= "etc_i";
			ranknum.gameObject.SetActive(true);
			ranknum.text	= ranking.rank.ToString();
		}
		rankimg.MakePixelPerfect();

		// The player's own row hides the visit button. On other rows the button's Sprite child is
		// renamed to the account id, and SelectVisitFriend reads it back as the button's first
		// child.
		if(ranking.accidx == _uiController.GetEnterLobby.primeInfo.accidx){
			rank.transform.FindChild("visit").gameObject.SetActive(false);
		}else{
			UIButton btn	= rank.transform.FindChild("visit").GetComponent<UIButton>();
			rank.transform.FindChild("visit/Sprite").name	= ranking.accidx.ToString();
			EventDelegate.Add(btn.onClick, SelectVisitFriend);
		}
	}

	/// <summary>
	/// Flags are stored as "&lt;code&gt;.png" in the temporary cache folder. A cached file is
	/// loaded through a file URL; otherwise the image is downloaded, shown, and written to the
	/// cache so later calls take the local branch.
	/// </summary>
	IEnumerator GetCountryFlag(string countrycode, UITexture tex){
		string flagName		= countrycode + ".png";
		
		if(!string.IsNullOrEmpty(countrycode)){
			if(File.Exists(Application.temporaryCachePath + "/" + flagName) == true){
				WWW flagImage		= new WWW("file://" + Application.temporaryCachePath + "/" + flagName);
				yield return flagImage;
				
				if(string.IsNullOrEmpty(flagImage.error)){
					tex.mainTexture	= flagImage.texture;
				}
			}else{
				WWW flagdn			= new WWW("http://images.example/resources/flag/" + flagName);
				yield return flagdn;
				
				tex.mainTexture		= flagdn.texture;
				if(File.Exists(Application.temporaryCachePath + "/" + flagName) == false && PlayerPrefs.GetString("Flag" + countrycode, "false").Equals("false")){
					PlayerPrefs.GetString("Flag" + countrycode, "true");
					
					// Stores the downloaded bytes under the same name that the File.Exists check
					// above looks for.
					File.WriteAllBytes(Application.temporaryCachePath + "/" + flagName, flagdn.bytes);
					
					PlayerPrefs.GetString("Flag" + countrycode, "false");
				}
			}
		}
	}

	/// <summary>
	/// Loads the image to asset.
	/// </summary>
	/// <returns>The image to asset.</returns>
	/// <param name="asset">Asset.</param>
	/// <param name="name">Name.</param>
	Texture2D LoadImageToAsset(WWW asset, string name){
		// Loads the named asset from the bundle and casts it to Texture2D.
		Texture2D image		= (Texture2D)asset.assetBundle.Load(name);
		return image;
	}

	/// <summary>
	/// EventDelegate.Set replaces any earlier enter handlers with the close handler, and the
	/// callback is added after it. Confirming therefore pops this popup first and then runs only
	/// the current callback.
	/// </summary>
	void SetRequestPopup(string text, EventDelegate.Callback callback){
		PvpPopups[(int)ePvpPopupList.REQUEST].SetActive(true);
		popupstack.Push(PvpPopups[(int)ePvpPopupList.REQUEST]);
		PvpPopups[(int)ePvpPopupList.REQUEST].transform.FindChild("Label").GetComponent<UILabel>().text	= text;
		UIButton enter		= PvpPopups[(int)ePvpPopupList.REQUEST].transform.FindChild("enter").GetComponent<UIButton>();
		EventDelegate.Set(enter.onClick, SelectCloseBtn);
		EventDelegate.Add(enter.onClick, callback);
	}

	/// <summary>
	/// Shows a message popup and pushes it so the close button can pop it.
	/// </summary>
	void SetResultPopup(string text){
		PvpPopups[(int)ePvpPopupList.RESULT].SetActive(true);
		popupstack.Push(PvpPopups[(int)ePvpPopupList.RESULT]);
		PvpPopups[(int)ePvpPopupList.RESULT].transform.FindChild("Label").GetComponent<UILabel>().text	= text;
	}

	/// <summary>
	/// Hides every popup but leaves popupstack as it is.
	/// </summary>
	void CloseAllPopup(){
		for(int i = 0; i < PvpPopups.Length; i++){
			PvpPopups[i].SetActive(false);
		}
	}

	/// <summary>
	/// Hides the most recently opened popup.
	/// </summary>
	void ClosePopup(){
		GameObject popup	= popupstack.Pop();
		popup.SetActive(false);
	}

	/// <summary>
	/// Turns off both tab highlights and both lists, then turns on only the chosen pair.
	/// </summary>
	void SetRankTab(eRankTab rank){
		ranktab		= rank;
		transform.FindChild("Panel/alltab/active").gameObject.SetActive(false);
		AllScroll.SetActive(false);
		
		transform.FindChild("Panel/friendtab/active").gameObject.SetActive(false);
		FriendScroll.SetActive(false);
		
		if(rank == eRankTab.ALLRANK){
			transform.FindChild("Panel/alltab/active").gameObject.SetActive(true);
			AllScroll.SetActive(true);
		}else if(rank == eRankTab.FRIENDRANK){
			transform.FindChild("Panel/friendtab/active").gameObject.SetActive(true);
			FriendScroll.SetActive(true);
		}
	}

	#region SelectBtn
	/// <summary>
	/// The overall tab switches at once. The friend tab sends a request on every click and is
	/// switched in NetworkRev only after a successful reply.
	/// </summary>
	public void SelectRankTabBtn(){
		if(UIButton.current.name == "alltab"){
			SetRankTab(eRankTab.ALLRANK);
		}else if(UIButton.current.name == "friendtab"){
			packet.Clear();
			NetworkCS.instance.Connect(ServerCommon.PacketType.GetArenaRankOfFriendsRequestParameter, packet, new delegateReceiveMessage(RevDelegate));
			StartCoroutine(NetworkRev(ServerCommon.PacketType.GetArenaRankOfFriendsRequestParameter));
		}
	}

	/// <summary>
	/// Reads the account id from the name of the clicked button's first child, set in SetRankIcon,
	/// and finds the player in the list for the current tab. It stores the id in packet and asks
	/// for confirmation before sending.
	/// </summary>
	void SelectVisitFriend(){

		PopupManager.instance.RemoveSmallPops();
		Debug.Log(UIButton.current.transform.GetChild(0).name);
		// The name must be a valid long, which SetRankIcon ensures by writing accidx into it.
		long idx	= long.Parse(UIButton.current.transform.GetChild(0).name);
		ServerCommon.Arena.ArenaRankPlayerDesc rank;
		
		if(ranktab == eRankTab.ALLRANK){
			rank	= _uiController.EnterArenaWorldResult.rankings.FirstOrDefault<ServerCommon.Arena.ArenaRankPlayerDesc>(row => row.accidx == idx);
		}else{
			rank	= friendRes.rankings.FirstOrDefault<ServerCommon.Arena.ArenaRankPlayerDesc>(row => row.accidx == idx);
		}

		string n = rank.nicknamee;
		string text	= string.Format(SSLocalization.Get("Arena", 50), n);
		packet.Clear();
		packet.Add(rank.accidx);
		SetRequestPopup(text, _SelectVisitFriend);
	}

	/// <summary>
	/// Sends the lobby-info request using the account id already placed in packet. Both ranking
	/// rows and history rows share it.
	/// </summary>
	void _SelectVisitFriend()
	{

		NetworkCS.instance.Connect(ServerCommon.PacketType.GetPlayerLobbyInfoRequestParameter, packet, new delegateReceiveMessage(RevDelegate));
		StartCoroutine(NetworkRev(ServerCommon.PacketType.GetPlayerLobbyInfoRequestParameter));
	}

	/// <summary>
	/// Rewards the info button.
	/// </summary>
	public void SelectRewardInfoBtn(){
		PopupManager.instance.RemoveSmallPops();
		PvpPopups[(int)ePvpPopupList.REWARDINFO].SetActive(true);
		popupstack.Push(PvpPopups[(int)ePvpPopupList.REWARDINFO]);
	}

	/// <summary>
	/// Chooses the tab from the name of the object whose event trigger fired.
	/// </summary>
	public void SelectRewardTabBtn(){
		PopupManager.instance.RemoveSmallPops();

		if(UIEventTrigger.current.name == "ranktab"){
			SetRewardInfoPopup(eRewardTab.RANKREWARD);
		}else if (UIEventTrigger.current.name == "jointab"){
			SetRewardInfoPopup(eRewardTab.JOINREWARD);
		}
	}

	/// <summary>
	/// SelectReceive rewards button.
	/// </summary>
	public void SelectReceiveReward(){
	    PopupManager.instance.RemoveSmallPops();
	    if(_uiController.EnterArenaWorldResult.rewardlist.Count == 0){
	        SetResultPopup(SSLocalization.Get("Arena", 51));
	    }else{

			packet.Clear();
			packet.Add(_uiController.EnterArenaWorldResult.rewardlist);
	        NetworkCS.instance.Connect(ServerCommon.PacketType.TakeArenaRewardRequestParameter, packet, new delegateReceiveMessage(RevDelegate));
	        StartCoroutine(NetworkRev(ServerCommon.PacketType.TakeArenaRewardRequestParameter));
	    }
	}

	/// <summary>
	/// Exchange Honor Coins button.
	/// </summary>
	public void SelectExchangePopupBtn(){
		PopupManager.instance.RemoveSmallPops();
		PvpPopups[(int)ePvpPopupList.HONOREXCHANGE].SetActive(true);
		popupstack.Push(PvpPopups[(int)ePvpPopupList.HONOREXCHANGE]);
	}

	/// <summary>
	/// The product number comes from the row name. Price and description are looked up in the shop
	/// table, which must contain that product, before the purchase is confirmed.
	/// </summary>
	void SelectExchangeBtn(){
		PopupManager.instance.RemoveSmallPops();
		int productno	= int.Parse(UIButton.current.transform.parent.name);
		int price		= TableManagerCS.instance.ArenaTable.honorshoplist.FirstOrDefault(row => row.productno == productno).needhonorpoint;
		string name		= TableManagerCS.instance.ArenaTable.honorshoplist.FirstOrDefault(row => row.productno == productno).explain;
		string text		= string.Format(SSLocalization.Get("Arena", 41), price, name);
		packet.Clear();
		packet.Add(productno);
		SetRequestPopup(text, BuyHonorShopProduct);
	}

	/// <summary>
	/// Sends the purchase request for the product number stored in packet by SelectExchangeBtn.
	/// </summary>
	void BuyHonorShopProduct(){
		NetworkCS.instance.Connect(ServerCommon.PacketType.BuyHonorShopProductRequestParameter, packet, new delegateReceiveMessage(RevDelegate));
		StartCoroutine(NetworkRev(ServerCommon.PacketType.BuyHonorShopProductRequestParameter));
	}

	public void SelectCloseBtn(){
		ClosePopup();
	}

	/// <summary>
	/// If the previous state on top of PreState is Battle, the UI changes back to battle; otherwise
	/// the current UI is popped.
	/// </summary>
	public void SelectBackBtn(){
		PopupManager.instance.RemoveSmallPops();

		if(_uiController.PreState.Peek() == UIState.Battle){
			_uiController.ChangeUI2(UIState.Battle, true);
		}else{
			_uiController.PopUI();
		}
	}

	/// <summary>
	/// SelectEnterArena button.
	/// </summary>
	public void SelectEnterArena(){
		ManagerCS.instance.bRevenge				= false;
		ManagerCS.instance.RevengeUserAccidx	= 0;
		
		if(!selectbtn){
			selectbtn	= true;
		}

		// go to setting room
		_uiController.ChangeUI2(UIState.PvpSetting, false);
	}
	#endregion

	/// <summary>
	/// Callback given to every Connect call. It only stores the reply, and NetworkRev does the
	/// handling.
	/// </summary>
	void RevDelegate(ref string param)
	{
		RevParam = param;
	}

	/// <summary>
	/// Yields one frame at a time until RevDelegate has set RevParam, then uses
	/// NetworkCS.ResultValue: 0 means the reply is deserialized for pType; any other value is
	/// handled below.
	/// </summary>
	IEnumerator NetworkRev(ServerCommon.PacketType pType)
	{
		do{
			yield return null;
		}while( RevParam == null );

		selectbtn				= false;
		UILabel honor			= Pvpinfo.transform.FindChild("honor").GetComponent<UILabel>();
		string text				= string.Empty;
		
		if( NetworkCS.ResultValue == 0 )
		{
			switch( pType )
			{
				// Stores the match data, marks a PVP start, sets the game type and loads the PVP
				// map in a coroutine.
				case ServerCommon.PacketType.ReadyArenaMatchRequestParameter:
					ServerCommon.Arena.ReadyArenaMatchResultParameter arenaRes	= Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.Arena.ReadyArenaMatchResultParameter>( RevParam );
					ManagerCS.instance.ArenaData = arenaRes;
					ManagerCS.instance.bStartPvp = true;
					ManagerCS.instance.GameType = GAME_TYPE.PVP_GAME_TYPE;
					string _MapName				= ManagerCS.instance.GetPVPMapName();
					StartCoroutine( ManagerCS.instance.CorutineLoadLevel( _MapName, 0.0f ) );
				break;

				// Shows the friend tab, then rebuilds its list from the reply, clearing old rows
				// first.
				case ServerCommon.PacketType.GetArenaRankOfFriendsRequestParameter:
					SetRankTab(eRankTab.FRIENDRANK);
					friendRes	= Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.Arena.GetArenaRankOfFriendsResultParameter>(RevParam);

					UIGrid grid		= FriendScroll.transform.FindChild("Grid").GetComponent<UIGrid>();
					for (int i = grid.transform.childCount; i > 0; i--)
					{
						NGUITools.Destroy(grid.transform.GetChild(i - 1).gameObject);
					}
					foreach(ServerCommon.Arena.ArenaRankPlayerDesc ranking in friendRes.rankings){
						SetRankIcon(grid, ranking);
					}
					grid.Reposition();
				break;

				// The honor label takes the point total returned by the server.
				case ServerCommon.PacketType.BuyHonorShopProductRequestParameter:
					ServerCommon.Arena.BuyHonorShopProductResultParameter honorshopRes			= Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.Arena.BuyHonorShopProductResultParameter>(RevParam);
					ServerCommon.DataTables.HonorShopProductInfo info							= TableManagerCS.instance.ArenaTable.honorshoplist.FirstOrDefault(row => row.productno == honorshopRes.productno);
					honor.text					= honorshopRes.updateHonorpoint.ToString();
					text		= string.Format(SSLocalization.Get("Arena", 43), info.explain);
					SetResultPopup(text);
				break;

				// The local reward list is cleared, so a later press takes the no-reward path
				// without a request.
				case ServerCommon.PacketType.TakeArenaRewardRequestParameter:
				    ServerCommon.Arena.TakeArenaRewardResultParameter rewardRes					= Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.Arena.TakeArenaRewardResultParameter>(RevParam);
					_uiController.EnterArenaWorldResult.rewardlist.Clear();
					honor.text					= rewardRes.pas.honorPoint.ToString();
					SetResultPopup(string.Format(SSLocalization.Get("Arena", 38), rewardRes.addHonor));
				break;

				// The lobby info is stored on the controller before the state change, so it is
				// available when the friend lobby opens.
				case ServerCommon.PacketType.GetPlayerLobbyInfoRequestParameter:
				    _uiController.GetPlayerLobbyInfo	= Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.GetPlayerLobbyInfoResultParameter>(RevParam);

					_uiController.ChangeUI(UIState.FriendLobby, null, false);
				break;

				// 이전 PVP 전적 리스트 불러오기
				case ServerCommon.PacketType.GetArenaMatchHistoryRequestParameter:
					// Keeps the history so SelectPrevPVPListHomeBtn can later look up nicknames by
					// account id.
					GetArenaMatchHistoryResult = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.Arena.GetArenaMatchHistoryResultParameter>(RevParam);
					initPrevPVPList();
					break;
			}
		}
		else
		{
			// Tracks whether a specific message was shown for this error code.
			bool bMakePopup = false;

			switch( pType )
			{
				case ServerCommon.PacketType.ReadyArenaMatchRequestParameter:
					// For a match request, code 55 offers a retry priced at ArenaMatchGem through
					// ReadyArenaMatchByGem, and code 52 offers MoveToStore.
					if( NetworkCS.ResultValue == 55 )
					{
						text		= string.Format(SSLocalization.Get("Arena", 52), ServerCommon.GameConstraints.ArenaMatchGem);
						SetRequestPopup(text, ReadyArenaMatchByGem);
						bMakePopup = true;
					}
					else if( NetworkCS.ResultValue == 52 )
					{
						text		= SSLocalization.Get("Arena", 53);
						SetRequestPopup(text, MoveToStore);
						bMakePopup = true;
					}
				break;

				case ServerCommon.PacketType.BuyHonorShopProductRequestParameter:
					if( NetworkCS.ResultValue == 56 )
					{
						text	= SSLocalization.Get("Arena", 44);
						SetResultPopup(text);
						bMakePopup = true;
					}
				break;

				case ServerCommon.PacketType.TakeArenaRewardRequestParameter:
					if( NetworkCS.ResultValue == 142 )
					{
						text	= SSLocalization.Get("Arena", 51);
						SetResultPopup(text);
						bMakePopup = true;
					}
				break;
			}

			// Any code without its own popup goes to NetworkCS's generic error handling.
			if( !bMakePopup )
				NetworkCS.CheckNetworkError();
		}

		// Reset so the next NetworkRev waits for a fresh reply and the next request starts with an
		// empty argument list.
		RevParam				= null;
		packet.Clear();
	}

	/// <summary>
	/// Resends the match request with the arguments false and true. Its reply goes through
	/// NetworkRev again, so a further error code can show popups again.
	/// </summary>
	void ReadyArenaMatchByGem()
	{
		packet.Clear();
		packet.Add(false);
		packet.Add(true);
		NetworkCS.instance.Connect(ServerCommon.PacketType.ReadyArenaMatchRequestParameter, packet, new delegateReceiveMessage(RevDelegate));
		StartCoroutine(NetworkRev(ServerCommon.PacketType.ReadyArenaMatchRequestParameter));
	}

	void MoveToStore()
	{
	}

	#region PrevPVPList
	// 이전 PVP 전적 리스트 팝업
	GameObject				tPrevPvpList;
	/// <summary>
	/// Last loaded match history, used to build the list and look up names by account id.
	/// </summary>
	ServerCommon.Arena.GetArenaMatchHistoryResultParameter GetArenaMatchHistoryResult = null;

	/// <summary>
	/// Sets the reopen flag read in Start, then requests the history with no arguments.
	/// </summary>
	public void SelectPrevPVPListBtn()
	{
		_uiController.bSelectPrevPVPListBtn = true;
		NetworkCS.instance.Connect(ServerCommon.PacketType.GetArenaMatchHistoryRequestParameter, null, new delegateReceiveMessage(RevDelegate));
		StartCoroutine(NetworkRev(ServerCommon.PacketType.GetArenaMatchHistoryRequestParameter));
	}

	/// <summary>
	/// If a visit was started from a history row, the first close only clears that flag and
	/// returns. Otherwise it destroys the history rows, clears the reopen flag and pops the top
	/// popup.
	/// </summary>
	public void ClosePrevPVPListBtn()
	{
		if( bPrevPvpListHomeOpen )
		{
			bPrevPvpListHomeOpen = false;
			return;
		}

		GameObject scroll = PvpPopups[(int)ePvpPopupList.PREVPVPLIST].transform.FindChild("battleScroll").gameObject;
		GameObject grid = scroll.transform.FindChild("Grid").gameObject;

		for (int i = grid.transform.childCount; i > 0; i--)
		{
			NGUITools.Destroy(grid.transform.GetChild(i - 1).gameObject);
		}

		_uiController.bSelectPrevPVPListBtn = false;
		SelectCloseBtn();
	}

	/// <summary>
	/// Set when a visit confirmation is opened from a history row; ClosePrevPVPListBtn consumes it.
	/// </summary>
	bool					bPrevPvpListHomeOpen		= false;

	/// <summary>
	/// Adds one row per history entry, named by account id, with a hero photo, score, name, flag
	/// and win or fail mark. It then schedules the grid layout, opens the popup and scrolls back to
	/// the start.
	/// </summary>
	void initPrevPVPList()
	{
		GameObject scroll			= PvpPopups[(int)ePvpPopupList.PREVPVPLIST].transform.FindChild("battleScroll").gameObject;
		GameObject grid				= scroll.transform.FindChild("Grid").gameObject;
		GameObject prefab			= null;

		List<long>	arrayAccidx		= new List<long>();
		arrayAccidx.Clear();
		for (int i = 0; i < GetArenaMatchHistoryResult.history.Count; i++)
		{
			ServerCommon.Arena.GetArenaMatchHistoryResultParameter.Node node = GetArenaMatchHistoryResult.history[i];

			prefab										= NGUITools.AddChild(grid, tPrevPvpList);
			prefab.name									= node.accidx.ToString();
			string _heroImg = TableManagerCS.instance.HeroTable.GetResName( node.leaderHeroIdx );
			prefab.transform.FindChild("photo").GetComponent<IconLoad>().LoadImageToAsset( ManagerCS.instance.Asset_Datas[(int) AssetType.LDHEROIMAGE_GLOBAL]
				                                                                       , _heroImg );
			prefab.transform.FindChild("score").GetComponent<UILabel>().text			= SSLocalization.Format("Arena", 46, node.rankPoint);
			prefab.transform.FindChild("name").GetComponent<UILabel>().text				= node.nickname;
			prefab.transform.FindChild("win").gameObject.SetActive(false);
			prefab.transform.FindChild("fail").gameObject.SetActive(false);

			UITexture tex								= prefab.transform.FindChild("flag").GetComponent<UITexture>();
			if(!string.IsNullOrEmpty(node.contrycode))
			{
				StartCoroutine(GetCountryFlag(node.contrycode, tex));
			}

			// Each row's Visit button opens the visit confirmation for that row.
			prefab.transform.FindChild("Visit").GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectPrevPVPListHomeBtn));

			if( node.bWin )
				prefab.transform.FindChild("win").gameObject.SetActive(true);
			else
				prefab.transform.FindChild("fail").gameObject.SetActive(true);
		}

		// repositionNow makes the grid lay out its rows on its next update instead of right away.
		grid.GetComponent<UIGrid>().repositionNow = true;
		
		// popup
		PopupManager.instance.RemoveSmallPops();
		PvpPopups[(int)ePvpPopupList.PREVPVPLIST].SetActive(true);
		popupstack.Push(PvpPopups[(int)ePvpPopupList.PREVPVPLIST]);

		scroll.GetComponent<UIScrollView>().ResetPosition ();
	}

	/// <summary>
	/// Reads the account id from the clicked button's parent row name, looks up the nickname in the
	/// history and shares the visit confirmation flow with the ranking rows.
	/// </summary>
	void SelectPrevPVPListHomeBtn()
	{
		bPrevPvpListHomeOpen		= true;

		PopupManager.instance.RemoveSmallPops();
		Transform btnObj		= UIButton.current.transform.parent;
		long accidx		= long.Parse(btnObj.name.ToString());
		string name				= GetArenaMatchHistoryResult.history.FirstOrDefault<ServerCommon.Arena.GetArenaMatchHistoryResultParameter.Node>(row => row.accidx == accidx).nickname;

		string text				= string.Format(SSLocalization.Get("Arena", 50), name);
		packet.Clear();
		packet.Add(accidx);
		SetRequestPopup(text, _SelectVisitFriend);
	}
	#endregion PrevPVPList
}
