/*
 * Fills one row of the arena ranking list from a rank entry: hero costume icon, nickname, server
 * letter, rank text with color, and points. The country flag is loaded by a coroutine on this
 * component, so it arrives after the method returns.
 */
using UnityEngine;
using ServerCommon.RealTimeArena;
using ServerCommon.DataTables;

public class RealTimeArenaRankList : MonoBehaviour
{
	public UITexture UserIcon;
	public UILabel NickName;
	
	public UITexture ContryMark;
	public UILabel ServerInitial;
	
	public UILabel Rank;
	public UILabel Point;
	
	public void SetRankListItem(RealTimeArenaRankUserInfo _info)
	{
		string iconName = ManagerCS.instance.GetHeroCostumeIcon(_info.heroidx, _info.costidx, 0L);
		UserIcon.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, iconName);
		NickName.text = _info.nickname;
		// The coroutine runs on this MonoBehaviour and stops if its GameObject is deactivated or
		// destroyed before the flag loads.
		StartCoroutine(ManagerCS.instance.GetCountryFlag(_info.countryCode, ContryMark));
		ServerInitial.text = ManagerCS.instance.FindServerType_Alphabet(_info.serverid);
		
		// Ranks 1 to 3 each get their own text and color; any other rank is formatted with its
		// number, e.g. rank 12 goes into entry 479 as 12.
		switch(_info.rankno)
		{
		case 1:  
			Rank.text = SSLocalization.Get("mainlobby", 476);  
			Rank.color = DefineClass.getColor("ff,e5,47"); 
			break;
		case 2: 
			Rank.text = SSLocalization.Get("mainlobby", 477);  
			Rank.color = DefineClass.getColor("ff,ff,ff"); 
			break;
		case 3:
			Rank.text = SSLocalization.Get("mainlobby", 478); 
			Rank.color = DefineClass.getColor("fb,b5,7f");
			break;
		default:
			Rank.text = SSLocalization.Format("mainlobby", 479, _info.rankno);  
			Rank.color = DefineClass.getColor("ff,e9,c2"); 
			break;
		}
		
		Point.text = SSLocalization.Format("Arena",412, _info.rankpoint);
	}
}
