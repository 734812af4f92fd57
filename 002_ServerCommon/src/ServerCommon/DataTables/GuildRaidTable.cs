/*
 * Holds guild raid data rows in public lists that are filled from outside, and answers queries by
 * scanning them with List.Find or FindAll on difficulty, category, floor or reward index.
 * Localized text is read through SSLocalization using fixed table keys, either from JSON-ignored
 * properties on the rows or from the helper methods at the end, which use the same keys. The
 * extended-mode flag shifts a category ID before lookup: by 4 or 1 for category rows, and by 5 for
 * boss buff links. Boss special buffs are resolved in two steps: link rows give buff indexes, and
 * each index is then matched to a buff definition row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace ServerCommon.DataTables
{
	public  class GuildRaidTable 
	{
		/// <summary>
		/// 길드 레이드 난이도 
		/// </summary>
		public class GuildRaidDifficult
		{
			public int difficult;
			public int desc_csv;
		}
		public List<GuildRaidDifficult> guildRaidDifficult = new List<GuildRaidDifficult>();

		/// <summary>
		/// 길드 레이드 일반 점수 보상
		/// </summary>
		public class GuildRaidScoreRewards
		{
			public int difficult;
			public int orderId;
			public long scores;
			public int rewardIdx;
		}
		public List<GuildRaidScoreRewards> guildRaidScoreRewards = new List<GuildRaidScoreRewards>();	
		/// <summary>
		/// Returns every score reward row of one difficulty, in list order. The result is an empty
		/// list, not null, when no row matches.
		/// </summary>
		public List<GuildRaidScoreRewards> GetTowerScoreList( int _difficult )
		{
			return guildRaidScoreRewards.FindAll( row=> row.difficult == _difficult );
		}

		/// <summary>
		/// 길드 레이드 보상상자
		/// </summary>
		public class GuildRewardBoxBoardList
		{
			public int difficult = 0;	// 보상 난이도
			public int rewardIdx = 0;	// 보상인덱스
			public int orderid = 0;		// 순서
			public string iconname;	// 아이콘
			public int RewardType = 0;	// 보상타입
			public int title_csv = 0;	// 타이틀
			public int explain_csv = 0;	// 설명	
			/// <summary>
			/// JsonIgnore keeps the resolved strings out of serialized output, so only the csv ids
			/// are stored. Each read calls SSLocalization.Get again.
			/// </summary>
			[Newtonsoft.Json.JsonIgnore]
			public string title { get { return SSLocalization.Get( "GuildRaidRewardTitle", title_csv ); } }	// 타이틀 (GetRewardBoxBoardTitleCSV)
			[Newtonsoft.Json.JsonIgnore]
			public string explain { get { return SSLocalization.Get( "GuildRaidRewardExplain", explain_csv ); } }	// 설명 (GetRewardBoxBoardExplainCSV)
		}
		public List<GuildRewardBoxBoardList> rewardBoxBoardList = new List<GuildRewardBoxBoardList>();
		/// <summary>
		/// Filters on both reward index and difficulty at once. Rows that match only one of them
		/// are left out, and no match gives an empty list.
		/// </summary>
		public List<GuildRewardBoxBoardList> GetTowerBoxBoardList( int _rewardIdx, int _difficult )
		{
			return rewardBoxBoardList.FindAll( row=> row.rewardIdx == _rewardIdx && row.difficult == _difficult );
		}
		
		/// <summary>
		/// 길드 레이드 카테고리(종류)
		/// </summary>
		public class GuildTowerCateList {
			public int cateid = 0;		// 길드 레이드 카테고리 ID
			public int maxfloor = 0;	// 최대 가능 층수
			public int needUserLv = 0;	// 레벨 제한
			public int name_csv = 0;	// 명칭
			public int explain_csv = 0;	// 설명
			public int bossName_csv = 0;	// 보스명
			public int bossNameR = 0; // 보스 명 R
			public int bossNameG = 0; // 보스 명 G
			public int bossNameB = 0; // 보스 명 B
			[Newtonsoft.Json.JsonIgnore]
			public string towerName { get { return SSLocalization.Get( "GuildRaidUI", name_csv ); } }	// 명칭 (GetTowerCateCSV)
		}
		public List<GuildTowerCateList>	towercatelist = new List<GuildTowerCateList>();
		/// <summary>
		/// Returns the first category row with the resulting ID, or null. In extended mode the ID
		/// is shifted first. For example, a cateId below DefineClass.DifferentRule_TowerIdx such as
		/// 2 becomes 6, while one at or above it moves up by 1.
		/// </summary>
		public GuildTowerCateList GetTowerCateInfo( int _cateId, bool _bExMode )
		{
			if( _bExMode == true ) 
			{
				// The threshold comparison uses the caller's original ID, because it runs before
				// any shift is applied.
				if( _cateId < DefineClass.DifferentRule_TowerIdx ) {
					_cateId += 4;
				}
				else {
					_cateId += 1;
				}
			}
			return towercatelist.Find( row=> row.cateid == _cateId );
			
		}

		/// <summary>
		/// 길드 레이드
		/// </summary>
		public class GuildTowerList {
			/// <summary>
			/// twcate holds the category ID that GetTowerInfo compares against its _cateId
			/// argument.
			/// </summary>
			public int twcate = 0;	// 길드 레이드 카테고리
			public int difficult = 0; // 길드 레이드 난이도
			public int twfloor = 0;	// 길드 레이드 층
			public int bBoss = 0;	// 해당 층인지 보스층 여부 0 일반층, 1 보스층
			public string fcr_type;	// 지형 타입
			public int fcr_v1 = 0;	// V1
			public int fcr_v2 = 0;	// V2
			public int maxDoor = 0;	// 다음상 이동 문 몇개
			public string mapresname;	// 맵명
			public int monster1 = 0;	// 몬스터
			public int monster2 = 0;	// 몬스터
			public int monster3 = 0;	// 몬스터
			public int monster4 = 0;	// 몬스터
			public int monster5 = 0;	// 몬스터
			public int monster6 = 0;	// 몬스터
			public float cameraDistanceM = 0;
			public float cameraHM = 0.0f;
			public float cameraVM = 0.0f;
			public float cameraDistanceA = 0;
			public float cameraHA = 0.0f;
			public float cameraVA = 0.0f;
			public string imageFileName; // 이미지명

            //추가 옵션
            public Int32 atkspeed = 0;
            public Int32 movspeed = 0;
        }
		public List<GuildTowerList>	towerlist = new List<GuildTowerList>();
		/// <summary>
		/// All three keys must match. If several rows share them, the first in list order wins, and
		/// null is returned when none match.
		/// </summary>
		public GuildTowerList GetTowerInfo( int _difficult, int _cateId, int _floor )
		{
			return towerlist.Find( row=> row.difficult == _difficult && row.twcate == _cateId && row.twfloor == _floor);
		}

		/// <summary>
		/// 길드 레이드 층별 점수 정보
		/// </summary>
		public class GuildFloorScore {
			/// <summary>
			/// towertype is the field that GetTowerFloorScoreList compares against its _cateId
			/// argument.
			/// </summary>
			public int towertype = 0;
			public int difficult = 0;
			public int floor = 0;
			public long scores = 0;
			public int needMembers = 0;
			public int maxMembers = 0;
		}
		public List<GuildFloorScore>	floorScore = new List<GuildFloorScore>();
		public List<GuildFloorScore> GetTowerFloorScoreList( int _difficult, int _cateId, int _floor )
		{
			return floorScore.FindAll( row=> row.difficult == _difficult && row.towertype == _cateId && row.floor == _floor );
		}

		/// <summary>
		/// 길드 레이드 버프 
		/// </summary>
		public class GuildRaidBuff {
			public int buffIdx = 0;
			public int needMembers = 0;
			public int atkIncRate = 0;
			public int defIncRate = 0;
			public int hpIncRate = 0;
		}
		public List<GuildRaidBuff> raidBuff = new List<GuildRaidBuff>();

		/// <summary>
		/// Link rows tie a category and difficulty to a buff index, which
		/// GetTowerBossSpecialBuffList resolves against specialBuff.
		/// </summary>
		public class GuildTowerBossLinkedSpecialBuff {
			public int cateid = 0;
			public int difficult = 0;
			public int buffidx = 0;
		}
		public List<GuildTowerBossLinkedSpecialBuff> bosslinkedbufflist = new List<GuildTowerBossLinkedSpecialBuff>();

		public class GuildTowerBossSpecialBuffInfo {
			public int buffidx = 0;
			public string g_index;
			public int skillidx = 0;
			public int optionidx = 0;
			public int skillPower = 0;
			public int optionidx2 = 0;
			public int skillPower2 = 0;
			public int explain_csv = 0;
		}
		public List<GuildTowerBossSpecialBuffInfo> specialBuff = new List<GuildTowerBossSpecialBuffInfo>();
		public List<GuildTowerBossSpecialBuffInfo> GetTowerBossSpecialBuffList( int _difficult, int _cateid, bool _bExMode )
		{
			// The extended-mode offset here is a flat 5, which differs from the 4-or-1 shift in
			// GetTowerCateInfo.
			if( _bExMode == true ) {
				_cateid = _cateid + 5;
			}
			List<GuildTowerBossLinkedSpecialBuff> _getlist = bosslinkedbufflist.FindAll( row=> row.difficult == _difficult && row.cateid == _cateid);
			List<GuildTowerBossSpecialBuffInfo> _buffInfos = new List<GuildTowerBossSpecialBuffInfo>();
			// Output order follows the link rows. Each buff index keeps only its first definition
			// row, links with no matching definition are skipped, and duplicate links produce
			// duplicate entries.
			for( int i=0; i< _getlist.Count; i++ ) {
				GuildTowerBossSpecialBuffInfo _buff = specialBuff.Find(row=> row.buffidx == _getlist[i].buffidx);
				if( _buff != null ) {
					_buffInfos.Add( _buff );
				}
			}
			return _buffInfos;
		}

		/// <summary>
		/// Returns string.Empty when no definition row has the index. Otherwise it passes the
		/// explain_csv id and both skill powers to SSLocalization.Format under the "towerReady"
		/// key.
		/// </summary>
		public string GetTowerBossSpecialBuffExplain( int _buffidx )
		{
			string _explain = string.Empty;
			GuildTowerBossSpecialBuffInfo _buff = specialBuff.Find(row=>row.buffidx == _buffidx);
			if( _buff != null ) {
				_explain = SSLocalization.Format("towerReady", _buff.explain_csv, _buff.skillPower, _buff.skillPower2);
			}
			return _explain;
		}

		/// <summary>
		/// 네임 PickColor
		/// </summary>
		public Color GetBossNameGradientColor( int _cateid )
		{
			// Opaque black is returned when no category row has the ID. No extended-mode shift is
			// applied here.
			Color _color = new Color( 0, 0, 0, 1 );
			GuildTowerCateList _info = towercatelist.Find(row=> row.cateid == _cateid);
			if( _info == null ) return _color;

			// The stored colour channels are ints cast to byte, so table values are expected to
			// lie in 0–255. Alpha is fixed at 255.
			_color = DefineClass.getColor( (byte)_info.bossNameR, (byte)_info.bossNameG, (byte)_info.bossNameB, 255 );
			return _color;
		}

		/// <summary>
		/// 길드 보상 상자 타이틀 CSV
		/// </summary>
		public string GetRewardBoxBoardTitleCSV( int _csv )
		{
			// Uses the same table key as the title property on GuildRewardBoxBoardList, so both
			// paths give the same text for a given id.
			return SSLocalization.Get( "GuildRaidRewardTitle", _csv );
		}

		/// <summary>
		/// 길드 보상 상자 설명 CSV
		/// </summary>
		public string GetRewardBoxBoardExplainCSV( int _csv )
		{
			return SSLocalization.Get( "GuildRaidRewardExplain", _csv );
		}

		/// <summary>
		/// 길드레이드 카테고리 CSV
		/// </summary>
		public string GetTowerCateCSV( int _csv )
		{
			return SSLocalization.Get( "GuildRaidUI", _csv );
		}
	}
}
