/*
 * Fills in one player slot of a championship bracket view. Init first, when given a root object,
 * finds the slot's child widgets under the path "{UserParentNum}/user{userNum}" and stores them in
 * this instance's fields. Then, when given player data, it sets the win and result markers and
 * either shows an empty-slot state or fills in the name, level, hero icon and country flags. A
 * call without a root reuses the widgets stored by an earlier call, so the fields must already be
 * set before player data is passed.
 */
using UnityEngine;
using ServerCommon.ArenaTournament;

public class ArenaChampionshipUserInfo : MonoBehaviour
{
	public GameObject		RootObject;

	[HideInInspector]
	public ArenaTournamentSimplePlayerInfo PlayerInfo;

	[HideInInspector]
	public UILabel			NickNameLabel;

	[HideInInspector]
	public UILabel			LvLabel;

	[HideInInspector]
	public UITexture		HeroFaceTexture;

	[HideInInspector]
	public UISprite			HeroFaceBackground;

	[HideInInspector]
	public UITexture		FlagTexture;

	[HideInInspector]
	private UITexture		flagEffectTex;

	[HideInInspector]
	public UISprite			WinSprite;

	[HideInInspector]
	public UILabel			WinLabel;

	[HideInInspector]
	public UISprite			BattleIcon;

	[HideInInspector]
	public UILabel			NonSettingUserLabel;

	[HideInInspector]
	public UIButton			ResultBtn;

	[HideInInspector]
	private UISprite		NotAttendSprite;

	[HideInInspector]
	private GameObject		FrameObj;

	[HideInInspector]
	private GameObject		SelectObj;

	/// <summary>
	/// The component on the slot child; widget lookups start from this child's transform, not from
	/// this object's own transform.
	/// </summary>
	private ArenaChampionshipUserInfo			UserInfo;


	/// <summary>
	/// Example: UserParentNum 2 and userNum 1 look up the slot "2/user1" and the shared button
	/// "2/result_btn".
	/// </summary>
	public void Init(bool RoundPlayState, ArenaTournamentSimplePlayerInfo MyInfo = null,GameObject RootObj = null, int UserParentNum = 0, int userNum = 0 ,bool bResult = false,int GroupIdx = 0, bool bJoinPlayer = false)
	{
		if(RootObj != null)
		{
			RootObject = RootObj;

			UserInfo = RootObject.transform.FindChild(string.Format("{0}/user{1}",UserParentNum,userNum)).gameObject.GetComponent<ArenaChampionshipUserInfo>();

			NickNameLabel = UserInfo.transform.FindChild("nickname").GetComponent<UILabel>();
			LvLabel = UserInfo.transform.FindChild("level").GetComponent<UILabel>();
			HeroFaceBackground = UserInfo.transform.FindChild("icon").GetComponent<UISprite>();
			HeroFaceTexture = UserInfo.transform.FindChild("icon/Texture").GetComponent<UITexture>();
			FlagTexture = UserInfo.transform.FindChild("flag").GetComponent<UITexture>();
			flagEffectTex = UserInfo.transform.FindChild("flag/flag").GetComponent<UITexture>();
			WinSprite = UserInfo.transform.FindChild("win").GetComponent<UISprite>();
			WinLabel = UserInfo.transform.FindChild("win/Label").GetComponent<UILabel>();
			BattleIcon = UserInfo.transform.FindChild("battle_icon").GetComponent<UISprite>();
			NonSettingUserLabel = UserInfo.transform.FindChild("invalidity").GetComponent<UILabel>();
			NotAttendSprite = UserInfo.transform.FindChild("un").GetComponent<UISprite>();
			FrameObj = UserInfo.transform.FindChild("frame").gameObject;
			SelectObj = UserInfo.transform.FindChild("select").gameObject;

			ResultBtn = RootObj.transform.FindChild(string.Format("{0}/result_btn",UserParentNum)).GetComponent<UIButton>();
		}

		if(MyInfo != null)
		{
			PlayerInfo = MyInfo;

			// Only the slot with userNum 1 renames the shared result button, so its name becomes
			// the group index, for example "3".
			if(userNum == 1)
			{
				ResultBtn.name = GroupIdx.ToString();
			}

			// With a result, the button's "un" child is hidden: a winner shows the win sprite, and
			// any other player shows the not-attended marker instead.
			if(bResult == true)
			{
				ResultBtn.transform.FindChild("un").gameObject.SetActive(false);
				if(PlayerInfo.bWin == true)
				{
					WinSprite.gameObject.SetActive(true);
				}
				else
				{
					NotAttendSprite.gameObject.SetActive(true);
					WinSprite.gameObject.SetActive(false);
				}
			}
			else
			{
				ResultBtn.transform.FindChild("un").gameObject.SetActive(true);
				WinSprite.gameObject.SetActive(false);
			}

			// A slot counts as empty when the server and account ids are both zero, or when no
			// leader hero is set. The early return skips the battle icon, the selection, the text
			// and the icon loading.
			if((PlayerInfo.serverid == 0 && PlayerInfo.accidx == 0) || PlayerInfo.leaderhidx == 0)
			{
				NickNameLabel.gameObject.SetActive(false);
				LvLabel.gameObject.SetActive(false);
				FlagTexture.gameObject.SetActive(false);
				HeroFaceBackground.gameObject.SetActive(false);
				NonSettingUserLabel.gameObject.SetActive(true);
				NotAttendSprite.gameObject.SetActive(true);

				return;
			}

			if(RoundPlayState)
			{
				// This is only ever switched on here; an icon that is already active stays active
				// when RoundPlayState is false.
				BattleIcon.gameObject.SetActive(true);
			}

			if(bJoinPlayer)
			{
				SelectObj.SetActive(true);
				FrameObj.SetActive(false);
			}

			NickNameLabel.text = PlayerInfo.nickname;

			LvLabel.text = SSLocalization.Format("Arena", 148, PlayerInfo.userlv);

			// The leader hero's grade from the hero table picks the color of the icon background.
			int grade = TableManagerCS.instance.HeroTable.FindHeroBase(PlayerInfo.leaderhidx).grade;

			HeroFaceBackground.color = DefineClass.getHeroBackColor(grade);

			string szHeroIconFilename = ManagerCS.instance.GetHeroCostumeIcon(PlayerInfo.leaderhidx, PlayerInfo.leadercostidx, 0L);

			HeroFaceTexture.mainTexture = (Texture)Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, szHeroIconFilename);

			// Both coroutines run on ManagerCS.instance with the same country code, filling the
			// flag texture and its nested "flag/flag" texture.
			ManagerCS.instance.StartCoroutine(ManagerCS.instance.GetCountryFlag(PlayerInfo.contrycode,FlagTexture));
			ManagerCS.instance.StartCoroutine(ManagerCS.instance.GetCountryFlag(PlayerInfo.contrycode,flagEffectTex));

			NonSettingUserLabel.gameObject.SetActive(false);

		}
	}
	
		
	Texture2D LoadImageToAsset(WWW asset, string name)
	{
		// The cast throws an InvalidCastException if the named asset is not a Texture2D.
		Texture2D resultImage = (Texture2D) asset.assetBundle.Load(name);
		return resultImage;
	}
}
