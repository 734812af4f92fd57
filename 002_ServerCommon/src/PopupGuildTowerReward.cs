/*
 * Shows a guild tower reward board. Init stores the server's reward info, picks a starting
 * difficulty, builds a difficulty picker and a set of reward rows, and setRewardList fills those
 * rows from the table's score tiers for the chosen difficulty together with the matching server
 * nodes. Choosing a difficulty in the picker runs setRewardList again, and each row's info button
 * opens the reward list popup for that grade. A claim button sends a take request.
 * TakeGuildRaidRewardDlg parks the reply in fields, and the next Update handles it by opening the
 * roulette popup and closing this one.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
using ServerCommon;
using ServerCommon.GuildConquest;
using static ServerCommon.DataTables.GuildRaidTable;

public class PopupGuildTowerReward : MonoBehaviour
{
	public UIScrollView RewardScrollView;
	public UIGrid RewardGrid;
	//Difficult
	public GameObject DifficultObj;
	public UIGrid DifficultGrid;
	public UILabel DifficultLabel;

	/// <summary>
	/// Both prefabs are loaded lazily once per instance and reused for every row built from them.
	/// </summary>
	private GameObject tGuildTowerScoreList = null;
	private GameObject tGuildTowerRankDifficultList = null;

	private Popup popup = null;
	private UIController _uiController = null;

	/// <summary>
	/// Server reply passed to Init; setRewardList reads its per-difficulty node lists each time a
	/// difficulty is shown.
	/// </summary>
	private GetGuildRaidRewardInfoResultParameter GetGuildRaidRewardInfoResult = null;
	/// <summary>
	/// Nodes for the shown difficulty, read by position as the visible rows are filled.
	/// </summary>
	private List<GetGuildRaidRewardInfoResultParameter.Node> RewardNodeList = new List<GetGuildRaidRewardInfoResultParameter.Node>();

	/// <summary>
	/// Sent back as the first item of the take request.
	/// </summary>
	private int nPrevSeasonIdx = 0;
	/// <summary>
	/// Reward index of the last claimable row that setRewardList found; sent as the second item of
	/// the take request.
	/// </summary>
	private int nPrevRewardIdx = 0;
	/// <summary>
	/// Difficulty currently shown; also passed on to the list and roulette popups.
	/// </summary>
	private int nDifficult = 0;
	private int nTowerMaxDifficult = 0;
	private int nMyGuildIdx = 0;

	private enum RewardNameRule
	{
		/// <summary>
		/// Position of the reward index in a row name split on '_'.
		/// </summary>
		RewardIdx,
	};

	string[] getRewardNameRuleName(string _name)
	{
		return _name.Split (new char[] { '_' }); 
	}

	int sortByDesc(Transform a, Transform b) { return string.Compare(a.name, b.name) * -1; }

	void Awake()
	{
		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
	}

	void Update()
	{
		TakeGuildRaidRewardUpdate ();
	}

	/// <summary>
	/// Must run before the popup is used, because every other method reads the fields set here.
	/// </summary>
	public void Init(Popup _popup, GetGuildRaidRewardInfoResultParameter _res, int _nDifficult, int _nMyGuildIdx)
	{
		popup = _popup;
		GetGuildRaidRewardInfoResult = _res;

		// Claim state is shown only when the reply carries a season number above zero; otherwise
		// every row shows the unclaimed buttons.
		bPrevSeasonOk = false;
		if (GetGuildRaidRewardInfoResult.seasonInfo.seasonNo > 0)
		{
			bPrevSeasonOk = true;
		}

		nPrevSeasonIdx = _res.seasonIdx;

		nDifficult = _nDifficult;
		nMyGuildIdx = _nMyGuildIdx;
		nTowerMaxDifficult = TableManagerCS.instance.GuildRaidTable.guildRaidDifficult.Count;
		// Clamps to the number of difficulty rows in the table; a value equal to that count is
		// kept.
		if (nDifficult >= nTowerMaxDifficult)
		{
			nDifficult = nTowerMaxDifficult;
		}

		Dictionary<int, List<GetGuildRaidRewardInfoResultParameter.Node>> diffList = _res.grRewardDiffList;
		// Any difficulty with a claimable node overrides the requested one. When several have one,
		// the last key in the dictionary's enumeration wins, so the popup opens on a difficulty
		// where a reward can be taken.
		foreach (KeyValuePair<int, List<GetGuildRaidRewardInfoResultParameter.Node>> kvp in diffList)
		{
			List<GetGuildRaidRewardInfoResultParameter.Node> tr = kvp.Value.FindAll(row => {
				bool isTarget = true;
				return row.bCanTake == isTarget;
			});

			if (tr.Count > 0)
			{
				nDifficult = kvp.Key;
			}
		}

		setUI(nDifficult);
	}

	public void SelectActiveDifficultBtn()
	{
		// With one difficulty or none, the picker never opens.
		if (nTowerMaxDifficult <= 1)
		{
            return;
        }

		setVisibleDifficultGrid(!bDifficultActive);
	}

	public void SelectDeActiveDifficultBtn()
	{
		setVisibleDifficultGrid(false);
	}

	public void SelectCloseBtn()
	{
		popup.PressCloseBtn();
	}

	private void setUI(int _nDifficult)
	{
		// setUI runs only from Init. The picker is built once per instance, while createRewardList
		// appends rows every time it runs.
		createDifficultList();
		createRewardList();
		setRewardList(_nDifficult);
	}

	private void createDifficultList()
	{
		// A grid that already has children is left as is, so the picker rows and their handlers
		// are set up only once.
		if (DifficultGrid.transform.childCount <= 0)
		{
			if(tGuildTowerRankDifficultList == null)
			{
				tGuildTowerRankDifficultList = Resmanager.Load("UI/ListItem/GuildTowerRankDifficultList", "prefab") as GameObject;
			}

			Transform tTransform = null;

			for(int i = 0; i < nTowerMaxDifficult; i ++)
			{
				tTransform = (NGUITools.AddChild(DifficultGrid.gameObject, tGuildTowerRankDifficultList) as GameObject).transform;
				// The row name holds the table's difficulty value. selectDifficultBtn parses it
				// back with int.Parse, and the alphabetic sort orders rows by it as text.
				tTransform.name = string.Format("{0}", TableManagerCS.instance.GuildRaidTable.guildRaidDifficult[i].difficult);
				
				//Level
				tTransform.FindChild("level").GetComponent<UILabel>().text = SSLocalization.Format ("GuildRaidUI", TableManagerCS.instance.GuildRaidTable.guildRaidDifficult[i].desc_csv);

				//Btn
				tTransform.GetComponent<UIEventTrigger>().onClick.Clear();
				EventDelegate.Set(tTransform.GetComponent<UIEventTrigger>().onClick, selectDifficultBtn);
			}

			DifficultGrid.sorting = UIGrid.Sorting.Alphabetic;
			DifficultGrid.Reposition();

			setVisibleDifficultGrid(false);
		}
	}

	private void selectDifficultBtn()
	{
		Transform ts = UIEventTrigger.current.transform;
		if (ts == null)
        {
            return;
        }

		SoundPlay.instance.BtnSoundPlay();

		// The name was set from the table's difficult value in createDifficultList.
		int _difficult = int.Parse(ts.name);
		setRewardList(_difficult);
		setVisibleDifficultGrid(false);
	}

	private void createRewardList()
	{
		if(tGuildTowerScoreList == null)
		{
			tGuildTowerScoreList = Resmanager.Load("UI/ListItem/GuildTowerScoreList", "prefab") as GameObject;
		}

		Transform tTransform = null;

		// Seven rows are made up front; setRewardList hides any that go beyond the table's tiers
		// for a difficulty.
		for(int i = 0; i < 7; i ++)
		{
			tTransform = (NGUITools.AddChild(RewardGrid.gameObject, tGuildTowerScoreList) as GameObject).transform;
		}
	}
	
	private void setRewardList(int _difficult)
	{
		nDifficult = _difficult;

		List<GetGuildRaidRewardInfoResultParameter.Node> tNode = new List<GetGuildRaidRewardInfoResultParameter.Node>();
		// When the difficulty has no nodes, RewardNodeList becomes an empty list.
		if (GetGuildRaidRewardInfoResult.grRewardDiffList.TryGetValue(nDifficult, out tNode))
		{
			RewardNodeList = tNode;
        }
		else
		{
			RewardNodeList = new List<GetGuildRaidRewardInfoResultParameter.Node>();
		}

		int tableIdx = 0;
		Transform tTransform = null;
		string ratingName = string.Empty;
		string iconName = string.Empty;
		string boxName = string.Empty;
		// Score tiers for the difficulty; row i of the grid, in its current child order, shows
		// tier i.
		List<GuildRaidScoreRewards> _rewardList = TableManagerCS.instance.GuildRaidTable.GetTowerScoreList (_difficult);
		for(int i = 0; i < RewardGrid.transform.childCount; i ++)
		{
			tTransform = RewardGrid.transform.GetChild(i);
			if (tTransform == null)
            {
                continue;
            }

			// Rows past the tier count, and tiers with reward index 0, are hidden and do not
			// advance tableIdx.
			if (i >= _rewardList.Count)
			{
				tTransform.gameObject.SetActive(false);
				continue;
			}

			if (_rewardList[i].rewardIdx == 0)
			{
				tTransform.gameObject.SetActive(false);
				continue;
			}

			tTransform.gameObject.SetActive(true);

			// Two-digit names such as "03" keep the alphabetic sort in numeric order up to 99, and
			// selectRewardInfoBtn parses this name back into the grade.
			tTransform.name = string.Format("{0}", _rewardList[i].rewardIdx.ToString ("00"));
			
			// A reward index that matches no case keeps the strings from the previous row.
			switch (_rewardList[i].rewardIdx)
			{
			case (int)GuildTowerRewardGrade.Master:
				ratingName = SSLocalization.Format ("GuildRaidUI", 139);//Master 등급
				iconName = "class_master";
				boxName = "rewardbox_master";
				break;
			case (int)GuildTowerRewardGrade.SSS:
				ratingName = SSLocalization.Format ("GuildRaidUI", 91);//SSS 등급
				iconName = "class_sss3";
				boxName = "rewardbox_sss";
				break;
			case (int)GuildTowerRewardGrade.SS:
				ratingName = SSLocalization.Format ("GuildRaidUI", 92);//SS 등급
				iconName = "class_ss1";
				boxName = "rewardbox_ss";
				break;
			case (int)GuildTowerRewardGrade.S:
				ratingName = SSLocalization.Format ("GuildRaidUI", 93);//S 등급
				iconName = "class_s";
				boxName = "rewardbox_s";
				break;
			case (int)GuildTowerRewardGrade.A:
				ratingName = SSLocalization.Format ("GuildRaidUI", 94);//A 등급
				iconName = "class_a1";
				boxName = "rewardbox_a";
				break;
			case (int)GuildTowerRewardGrade.B:
				ratingName = SSLocalization.Format ("GuildRaidUI", 95);//B 등급
				iconName = "class_b1";
				boxName = "rewardbox_b";
				break;
			case (int)GuildTowerRewardGrade.C:
				ratingName = SSLocalization.Format ("GuildRaidUI", 96);//C 등급
				iconName = "class_c";
				boxName = "rewardbox_c";
				break;
			}

			//Score
			tTransform.FindChild("point").GetComponent<UILabel>().text = SSLocalization.Format ("GuildRaidUI", 88, _rewardList[i].scores.ToString ("#,##0"));

			//Icon
			tTransform.FindChild("class").GetComponent<UISprite>().spriteName = iconName;

			//Box
			tTransform.FindChild("box").GetComponent<UISprite>().spriteName = boxName;

			//Explain
			tTransform.FindChild("explain").GetComponent<UILabel>().text = SSLocalization.Format ("GuildRaidUI", 89, ratingName);

			//Btn
			UIButton tInfoBtn = tTransform.FindChild("info").GetComponent<UIButton>() as UIButton;
			EventDelegate.Set(tInfoBtn.onClick, selectRewardInfoBtn);

			// Without nodes or a valid season, each row shows both reward buttons and no clear
			// mark.
			if (RewardNodeList.Count <= 0 || !bPrevSeasonOk)
			{
				//Clear Img
				tTransform.FindChild("clear").gameObject.SetActive(false);
				tTransform.FindChild("black").gameObject.SetActive(false);

				//Reward Btn
				tTransform.FindChild("rewardoff").gameObject.SetActive(true);
				tTransform.FindChild("reward").gameObject.SetActive(true);
			}
			else
			{
				// tableIdx counts only the rows filled in this branch, so the nth such row reads
				// the nth node; the node list must line up with the shown tiers in order.
				if (RewardNodeList[tableIdx].bTaked)
				{
					//Reward Btn
					tTransform.FindChild("rewardoff").gameObject.SetActive(true);
					tTransform.FindChild("reward").gameObject.SetActive(true);

					//Clear Img
					tTransform.FindChild("clear").gameObject.SetActive(true);
					tTransform.FindChild("black").gameObject.SetActive(true);
				}
				else
				{
					//Clear Img
					tTransform.FindChild("clear").gameObject.SetActive(false);
					tTransform.FindChild("black").gameObject.SetActive(false);

					//Reward Btn
					if (RewardNodeList[tableIdx].bCanTake)
					{
						UIButton tRewardBtn = tTransform.FindChild("reward").GetComponent<UIButton>() as UIButton;
						EventDelegate.Set(tRewardBtn.onClick, selectRewardTakeBtn);
						
						tTransform.FindChild("rewardoff").gameObject.SetActive(false);
						tTransform.FindChild("reward").gameObject.SetActive(true);
						
						// A later claimable row overwrites this value, so the claim request
						// carries the grade of the last claimable row.
						nPrevRewardIdx = RewardNodeList[tableIdx].rewardIdx;
					}
					else
					{
						tTransform.FindChild("rewardoff").gameObject.SetActive(true);
						tTransform.FindChild("reward").gameObject.SetActive(true);
					}
				}
				
				tableIdx ++;
			}
		}
		
		// The label follows nDifficult, which was set from the argument at the top of this method.
		GuildRaidDifficult difficultRow = TableManagerCS.instance.GuildRaidTable.guildRaidDifficult.Find(row =>{
			return row.difficult == nDifficult;
		});
		if (difficultRow != null)
		{
			DifficultLabel.text = string.Format("[b]{0}", SSLocalization.Format("GuildRaidUI", difficultRow.desc_csv));
		}

        // Sorting by name after filling puts the rows in order of their two-digit reward index.
        RewardGrid.sorting = UIGrid.Sorting.Alphabetic;
		RewardGrid.Reposition();

        RewardScrollView.ResetPosition();
	}

	private void selectRewardInfoBtn()
	{
		// The clicked button's parent is the row, whose name setRewardList set to the two-digit
		// reward index.
		Transform ts = UIButton.current.transform.parent;
		string[] getNodeName = getRewardNameRuleName (ts.name);
		// The name contains no '_', so element 0 is the whole name; for example "03" parses to 3.
		int _rewardIdx = int.Parse (getNodeName [(int)RewardNameRule.RewardIdx]);
		
		PopupManager.instance.MakeGuildTowerRewardListPopup ((GuildTowerRewardGrade)_rewardIdx, nDifficult);
	}

	private void selectRewardTakeBtn()
	{
		List<object> data = new List<object>();
		data.Add (nPrevSeasonIdx);
		data.Add (nPrevRewardIdx);
		data.Add (nMyGuildIdx);

		// The items must stay in the order season, reward, guild; the reply comes back through
		// TakeGuildRaidRewardDlg.
		NetworkCS.instance.Connect(PacketType.TakeGuildRaidRewardRequestParameter, data, new delegateReceiveMessage(TakeGuildRaidRewardDlg), false);
	}
	
	private void setVisibleDifficultGrid(bool _bActive)
	{
		// Stored so that SelectActiveDifficultBtn can toggle from the current state.
		bDifficultActive = _bActive;
		
		if (bDifficultActive)
		{
			DifficultObj.SetActive (true);
		}
		else
		{
			DifficultObj.SetActive (false);
		}
	}

	bool bPrevSeasonOk = false;
	bool bDifficultActive = false;

	bool bTakeGuildRaidRewardResult = false;
	TakeGuildRaidRewardResultParameter TakeGuildRaidRewardResult;
	private void TakeGuildRaidRewardDlg(ref string obj)
	{
		// Only stores the parsed reply and raises the flag; the UI work waits for Update.
		TakeGuildRaidRewardResult = JsonConvert.DeserializeObject<TakeGuildRaidRewardResultParameter>(obj);
		bTakeGuildRaidRewardResult = true;
	}

	private void TakeGuildRaidRewardUpdate()
	{
		if (bTakeGuildRaidRewardResult)
		{
			// Cleared first so that each reply is handled once.
			bTakeGuildRaidRewardResult = false;
			// When this check fails, nothing further happens here and the popup stays open.
			if (NetworkCS.CheckNetworkError(null))
			{
				PopupManager.instance.MakeGuildTowerRewardRoulettePopup(TakeGuildRaidRewardResult, nDifficult);
                // Raises the lobby's new-message count by the number of rewards received.
                _uiController.GetEnterLobby.newMsgCnt += TakeGuildRaidRewardResult.rewardsEx.Count;

                SelectCloseBtn();
			}
		}
	}
}
