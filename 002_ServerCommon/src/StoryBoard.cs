/*
 * Runs scripted story and tutorial sequences on a singleton NGUI board. The step list comes from
 * the scenario table, or from the story TutorialManager saved when a battle began. SetStory
 * dispatches on each step's position string: dialogue steps show a portrait and text, and
 * interactive steps copy a TUTORIAL-tagged scene object into CloneStorage, point a guide arrow at
 * it and hook its click to SelectNextTutorial. Update polls for conditions that resolve later: a
 * target not in the scene yet, a cleared monster wave, or a boss or leader HP threshold. Start
 * reads the fields StartStory sets, so those only take effect if StartStory runs before Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerCommon.DataTables;
using ServerCommon.Tutorials;
using System.Linq;
using Newtonsoft.Json;

public class StoryBoard : MonoBehaviour
{
	/// <summary>
	/// Timing key passed with stageNum to ScenarioTable.FindEventDesc. The value "tutorial" also
	/// makes SelectNextText a no-op and picks which touch controls StartStory shows.
	/// </summary>
	public string evTiming = "enter";
	public int stageNum;

	// story numbers (the scenario table's midx) named by what they tell
	public enum Stroy_ID
	{
		TUTORIAL_RESULT_STORY,
	}

	public delegate void Callback();
	/// <summary>
	/// Invoked when the story runs past its last step, on a tutoexit step and in EndTutorial. It
	/// may be null, and every call site checks for that first.
	/// </summary>
	Callback mCachedCallback = null;

	public UITexture BgImage;
	public GameObject Board;
	public UITexture char1;
	public UITexture char2;
	public UILabel name1;
	public UILabel name2;
	public UILabel text;
	/// <summary>
	/// Once true, SetStory returns at its first line, so no later step is shown even if a Select
	/// method raises storyIdx.
	/// </summary>
	public bool bEndStory;
	/// <summary>
	/// Index of the step being shown. The Select methods raise it before calling SetStory.
	/// storyIdx_Max is the step count, either from the table or restored from
	/// TutorialManager.SaveMaxIdx.
	/// </summary>
	public int storyIdx = 0;
	int storyIdx_Max = 0;
	/// <summary>
	/// Ordered scenario steps. Each step's position picks a SetStory branch, and npc, npc_name,
	/// positionEx and valueEx carry that branch's parameters.
	/// </summary>
	List<ScenarioEventScript> story;
	public GameObject NextBtn;
	public GameObject TouchArea;
	public GameObject TouchArea2;
	public GameObject TouchArea3;
	public GameObject TutoBack;
	/// <summary>
	/// Parent of the cloned target, box prefab or reparented view object for the current step.
	/// DestroyCloneObject empties it at the start of most steps.
	/// </summary>
	public GameObject CloneStorage;
	/// <summary>
	/// Holds the extra prefab a dialogue step adds when its positionEx is "box". It is emptied by
	/// DestroyStoryExStorageObject.
	/// </summary>
	public Transform StoryExStorage;
	
	/// <summary>
	/// Active state of GuideArrow, captured by OpenExitPopup so CloseExitPopup can restore it.
	/// </summary>
	private bool bGuideArrowState = false;
	public GameObject GuideArrow;
	/// <summary>
	/// Extra arrows used when one step marks several targets. Entry i belongs to targetList[i] in
	/// multipointdestroy and in the leader-heal restore.
	/// </summary>
	public GameObject[] GuideArrowArray;
	/// <summary>
	/// Per-arrow active states captured by OpenExitPopup. It has four slots and is read back at
	/// matching indices by CloseExitPopup.
	/// </summary>
	private bool[] bGuideArrowStateArray = new bool[4];
	
	/// <summary>
	/// Set by ExitTutorialDlg after it parses the reply. The reply is applied in the next Update
	/// rather than inside the callback.
	/// </summary>
	bool bExitTutorial = false;
	
	/// <summary>
	/// Set through StartStory's bLoad argument. Start then resumes the story saved in
	/// TutorialManager instead of reading one from the table, and clears this flag.
	/// </summary>
	bool bLoadStory = false;
	/// <summary>
	/// Set when the clone is a NoneDestroy object. The next DestroyCloneObject call then skips
	/// clearing once and resets this flag, so the clone survives into the following step.
	/// </summary>
	bool bDestroyShield = false;
	/// <summary>
	/// Server reply for a finished tutorial. Update copies its updateinfo into TutorialManager's
	/// list.
	/// </summary>
	DoneTutorialResultParameter DoneTutorialResult;
	
	
	/// <summary>
	/// Armed one second after a waitmonster step begins. Update then advances as soon as
	/// ManagerCS.EnemyList is empty.
	/// </summary>
	bool bMonster = false;
	
	/// <summary>
	/// Armed by SetWaitBossMonster. While true, UpdateCheckBossMonsterHp compares the boss's HP
	/// with nBossRemainHpRate every frame.
	/// </summary>
	bool bBossMonster = false;
	/// <summary>
	/// Percentage of the boss's max HP at which the story advances, parsed from the step's
	/// npc_name.
	/// </summary>
	int nBossRemainHpRate = 0;
	/// <summary>
	/// Becomes true once the boss threshold is reached. After that, UpdateCheckLeaderHp stops
	/// checking the leader.
	/// </summary>
	bool bBossMonsterHit = false;
	
	/// <summary>
	/// bLeaderHit marks the leader as below threshold. bLeaderHeal asks for the heal to be applied
	/// on the next check.
	/// </summary>
	bool bLeaderHit = false;
	bool bLeaderHeal = false;
	/// <summary>
	/// False until the first heal. The first low-HP event shows a dialogue and pauses the battle,
	/// while later ones heal at once.
	/// </summary>
	bool bFirstHeal = false;
	/// <summary>
	/// Leader HP percentage that triggers a heal. For example, a max HP of 1000 gives a threshold
	/// of 300.
	/// </summary>
	int nLeaderHpRate = 30;
	public UILabel ExitPopText;
	[SerializeField]
	public GameObject ExitPop;
	
	/// <summary>
	/// Cached board. It is filled lazily by the instance getter.
	/// </summary>
	private static StoryBoard s_Instance = null;
	
	/// <summary>
	/// Set when a step's target is not in the scene yet. Update then rescans TUTORIAL-tagged
	/// objects every frame and reruns SetStory for the same step once the target appears.
	/// </summary>
	bool bWaitForTargetSearch = false;

	/// <summary>
	/// Returns the board in the scene, or instantiates the StoryBoard prefab through Resmanager if
	/// none exists. The first access can therefore create the object, whose Start runs later.
	/// </summary>
	public static StoryBoard instance
	{
		get
		{
			if(s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(StoryBoard)) as StoryBoard;
			}
			if(s_Instance == null)
			{
				GameObject obj = Instantiate(Resmanager.Load("UI/New_StoryBoard","prefab")) as GameObject;
				obj.name = "StoryBoard";
				s_Instance = obj.GetComponent<StoryBoard>();
			}
			return s_Instance;
		}
	}
	
	/// <summary>
	/// Original scene object the current step points at, and its copy under CloneStorage that the
	/// player actually clicks.
	/// </summary>
	public GameObject target;
	public GameObject clonetarget;
	/// <summary>
	/// All matching objects for a multipointdestroy step. Most other steps just clear it.
	/// </summary>
	public List <GameObject> targetList = new List <GameObject>();
	public List <GameObject> clonetargetList = new List <GameObject>();
	
	/// <summary>
	/// Active state of the named child before an objectactive step forced it on. The next
	/// objectdeactive step puts this value back.
	/// </summary>
	bool objectactiveState = false;
	
    /// <summary>
    /// Marks the story as running in ManagerCS and hides the guide quest. It then loads the steps
    /// and shows the step at storyIdx. The event description is looked up in both branches because
    /// its BackImage supplies the background.
    /// </summary>
    void Start()
    {
        ManagerCS.instance.bStartStoryBoard = true;
        RenewalGuideQuestUpdated.instance.DeActiveObject();

        ScenarioEventDesc Datas = TableManagerCS.instance.ScenarioTable.FindEventDesc(stageNum, evTiming);
        if (bLoadStory)
        {
            bLoadStory = false;
            LoadStoryFromTutorial();
        }
        else
        {
            // A fresh story starts at step 0. A resumed one starts at the saved index, which
            // LoadStoryFromTutorial set.
            story = TableManagerCS.instance.ScenarioTable.GetScriptList(Datas.midx);
            storyIdx = 0;
            storyIdx_Max = story.Count;
        }

        BgImage.mainTexture = Resmanager.AssetLoad(ASSET_TYPE.UI_IMAGE, "UI_Image/BackGroundImage/" + Datas.BackImage, "png") as Texture2D;
        SetStory(storyIdx);
    }
	
	/// <summary>
	/// Escape handling returns early, so on a frame where Escape is pressed none of the polling
	/// below runs.
	/// </summary>
	void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // During any active tutorial Escape is swallowed. Otherwise it toggles the exit popup.
            if (TutorialManager.instance.CurrentTutorial != TutorialID.None)
            {
                return;
            }
            else
            {
                // Clears all input state for this frame, so the same key press does not also reach
                // other scripts.
                Input.ResetInputAxes();

                if (TutorialManager.instance.CurrentTutorial == TutorialID.StartGuildWarTutorial && PopupManager.CurrentPops.Count > 0 && StoryBoard.instance.CurrentPosition() == "freeplay")
                {
                    PopupManager.instance.RemoveAllPops();
                }
                else if (TutorialManager.instance.CurrentTutorial == TutorialID.ScenarioExpention_1)
                {
                    return;
                }
                else
                {
                    if (ExitPop.activeInHierarchy == true)
                    {
                        CloseExitPopup();
                    }
                    else
                    {
                        OpenExitPopup();
                    }
                }
            }
            return;
        }

        // The flag is cleared before the network check, so a reply that fails the check is dropped
        // without a retry. On success the matching tutoriallist entry takes the server's bDone and
        // progress, and the board is destroyed.
        if (bExitTutorial)
        {
            bExitTutorial = false;
            if (NetworkCS.CheckNetworkError(null))
            {
                TutorialManager.instance.tutoriallist.Find(row => row.idx == DoneTutorialResult.updateinfo.idx).bDone = DoneTutorialResult.updateinfo.bDone;
                TutorialManager.instance.tutoriallist.Find(row => row.idx == DoneTutorialResult.updateinfo.idx).progress = DoneTutorialResult.updateinfo.progress;
                TutorialManager.instance.CurrentTutorial = TutorialID.None;
                DestroyStory();
            }
        }

        // Keeps the clone and arrow on top of a target that moves, such as an icon in a scrolling
        // list. Anchored clones from actioningame are skipped, and so is makeicon2, whose arrow
        // carries a 45-unit offset set in SetStory that this line would undo.
        if (target != null && clonetarget != null)
        {
            if (clonetarget.GetComponent<TutorialObject>() != null)
            {
                if (!clonetarget.GetComponent<TutorialObject>().isAnchor)
                {
                    if (clonetarget.GetComponent<TutorialObject>().idx != "makeicon2")
                    {
                        clonetarget.transform.position = target.transform.position;
                        GuideArrow.transform.position = target.transform.position;
                    }
                }
            }
        }

        // Completes a waitmonster step. Only the emptiness of EnemyList is checked, not which
        // monsters died.
        if (bMonster && ManagerCS.instance.EnemyList.Count <= 0)
        {
            bMonster = false;
            SelectNextTutorial();
        }

        UpdateCheckBossMonsterHp();
        UpdateCheckLeaderHp();

        // Retries the lookup that failed in SetStory's action or freeplay branch. SetStory is
        // rerun rather than continued, so the whole step setup happens again once the target
        // exists.
        if (bWaitForTargetSearch == true)
        {
            GameObject[] objList = GameObject.FindGameObjectsWithTag("TUTORIAL");
            target = null;
            for (int i = 0; i < objList.Length; i++)
            {
                if (objList[i].GetComponent<TutorialObject>().idx == story[storyIdx].npc)
                {
                    target = objList[i];
                    break;
                }
            }

            if (target != null)
            {
                bWaitForTargetSearch = false;
                SetStory(storyIdx);
            }
        }
    }
	
	/// <summary>
	/// Only records parameters and adjusts controls. Nothing is shown until Start or a later
	/// SetStory call. In tutorial timing NextBtn is shown and TouchArea2 hidden; otherwise the dim
	/// tutorial background is turned off.
	/// </summary>
	public void StartStory(int _stageNum, string _evTiming, Callback callback = null, bool bLoad = false)
	{
		bEndStory = false;
		stageNum = _stageNum;
		evTiming = _evTiming;
		mCachedCallback = callback;
		
		if (bLoad)
		{
			bLoadStory = true;
		}

        if (_evTiming == "tutorial")
        {
            NextBtn.SetActive(true);
            TouchArea2.SetActive(false);
        }
        else
        {
            TutoBack.SetActive(false);
        }
    }
	
	/// <summary>
	/// Clears ManagerCS.bStartStoryBoard before Destroy. Unity destroys the object at the end of
	/// the frame, so code that runs after this call in the same frame, such as the callback in
	/// tutoexit, still executes.
	/// </summary>
	public void DestroyStory()
	{
		ManagerCS.instance.bStartStoryBoard = false;
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Central dispatcher for one step. Branches that end in return leave the dialogue widgets
	/// alone. The rest reach the section after the if-chain, which hides both portraits and the
	/// text and shows them again only for left or right steps. Several branches call
	/// SelectNextTutorial themselves, so a run of such steps executes as nested SetStory calls.
	/// </summary>
	void SetStory(int idx)
	{
        // After a tutoexit or end-of-story step, nothing more is displayed.
        if (bEndStory)
        {
            return;
        }

        // Steps past the end fall to the end-of-story branch, which finishes without destroying
        // the board.
        if (idx < storyIdx_Max)
        {
            // Highlights one scene object. Its copy is placed over the dimmed background at the
            // same position, and the story advances when the copy is clicked in the way its
            // TutorialObject.otype calls for.
            if (story[idx].position == "action")
            {
                ReverseAni();
                DestroyCloneObject();
                DestroyStoryExStorageObject();

                // Stage buttons are numbered by progress. If maxclearlevel minus WorldMapStartIdx
                // is 3, npc becomes "stagebtn3". The edit is written into the step itself, so a
                // rerun after a deferred search no longer equals "stagebtn" and is not suffixed
                // twice. A negative difference leaves the name unchanged.
                if (story[idx].npc == "stagebtn")
                {
                    int idxconvert = NetworkStorageCS.GetEnterAdventureModeResult().maxclearlevel - DefineClass.WorldMapStartIdx;
                    if (0 <= idxconvert)
                    {
                        story[idx].npc = string.Format("{0}{1}", story[idx].npc, idxconvert);
                    }
                }

                GameObject[] objList = GameObject.FindGameObjectsWithTag("TUTORIAL");
                targetList.Clear();

                //HeroRandomPickTutorial
                if (story[idx].npc == "heropickbtn")
                {
                    for (int i = 0; i < objList.Length; i++)
                    {
                        if (objList[i].name == "Tutorial")
                        {
                            target = objList[i];
                            break;
                        }
                    }
                }
                else
                {
                    target = null;
                    for (int i = 0; i < objList.Length; i++)
                    {
                        if (objList[i].GetComponent<TutorialObject>().idx == story[storyIdx].npc)
                        {
                            target = objList[i];
                            break;
                        }
                    }
                }

                // Target not spawned yet. Update takes over the search and calls SetStory again
                // when it succeeds.
                if (target == null)
                {
                    bWaitForTargetSearch = true;
                    return;
                }
                EnableBackground();
                // NGUITools.AddChild instantiates a copy of target under CloneStorage. All click
                // hooks below go on this copy, not on the original.
                clonetarget = NGUITools.AddChild(CloneStorage, target);
                // For the gem hero pick, the clone takes the scale of the nearest ancestor whose
                // scale differs, found by GetParentScale, rather than the button's own scale.
                if (TutorialManager.instance.CurrentTutorial == TutorialID.PickRandomHeroByGem && story[idx].npc == "heropickbtn")
                {
                    clonetarget.transform.localScale = GetParentScale(target.transform).localScale;
                }
                else
                {
                    clonetarget.transform.localScale = target.transform.localScale;
                }
                clonetarget.transform.position = target.transform.position;
                // Instantiate appends "(Clone)" to the name. Removing it keeps name-based lookups
                // on the copy matching the original.
                clonetarget.name = clonetarget.name.Replace("(Clone)", string.Empty);
                // Stops dragging the copy from scrolling a list it was cloned out of.
                if (clonetarget.GetComponent<UIDragScrollView>() != null)
                {
                    clonetarget.GetComponent<UIDragScrollView>().enabled = false;
                }
                GuideArrow.SetActive(true);//PositionChange
                GuideArrow.transform.position = target.transform.position;
                // Shifts the arrow 45 units right in local space. Update leaves makeicon2's arrow
                // alone so this offset persists.
                if (story[idx].npc == "makeicon2")
                {
                    GuideArrow.transform.localPosition = GuideArrow.transform.localPosition + new Vector3(45f, 0f, 0f);
                }
                // otype decides which component raises the advancing click. NoneDestroy also sets
                // the shield, so the DestroyCloneObject at the start of the next step keeps this
                // copy.
                if (clonetarget.GetComponent<TutorialObject>().otype == TutorialManager.ObjectType.Button || clonetarget.GetComponent<TutorialObject>().otype == TutorialManager.ObjectType.NoneDestroy)
                {
                    if (clonetarget.GetComponent<TutorialObject>().otype == TutorialManager.ObjectType.NoneDestroy)
                    {
                        bDestroyShield = true;
                    }
                    clonetarget.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectNextTutorial));
                }
                else if (clonetarget.GetComponent<TutorialObject>().otype == TutorialManager.ObjectType.ChangeScale)
                {
                    clonetarget.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectNextTutorial));
                    clonetarget.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
                }
                else if (clonetarget.GetComponent<TutorialObject>().otype == TutorialManager.ObjectType.Trigger)
                {
                    clonetarget.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(SelectNextTutorial));
                }
                else if (clonetarget.GetComponent<TutorialObject>().otype == TutorialManager.ObjectType.Tween)
                {
                    // A click on the copy first plays the original target's UIPlayTween through
                    // PlayTween, then advances. The trigger is added because the copy may not have
                    // one.
                    clonetarget.AddComponent<UIEventTrigger>();
                    clonetarget.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(PlayTween));
                    clonetarget.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(SelectNextTutorial));
                }
                //Toggle 추가
                else if (clonetarget.GetComponent<TutorialObject>().otype == TutorialManager.ObjectType.Toggle)
                {
                    // The copy's own UIToggle is removed at once so it cannot change state itself.
                    // Its click then advances and flips the original target's toggle value.
                    clonetarget.AddComponent<UIEventTrigger>();
                    clonetarget.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(SelectNextTutorial));
                    UIToggle targetToggle = target.GetComponent<UIToggle>();
                    DestroyImmediate(clonetarget.GetComponent<UIToggle>());
                    EventDelegate.Add(clonetarget.GetComponent<UIEventTrigger>().onClick,
                        delegate ()
                        {
                            targetToggle.value = !targetToggle.value;
                        }
                    );

                    // The round button's copy also loses UIToggledObjects, so clicking it does not
                    // switch the objects the original controls.
                    if (story[idx].npc == "roundbtn")
                    {
                        DestroyImmediate(clonetarget.GetComponent<UIToggledObjects>());
                    }
                }
                else if (clonetarget.GetComponent<TutorialObject>().otype == TutorialManager.ObjectType.Icon)
                {
                    // The button inside the icon gets the hook. It is tagged TUTORIAL and moved to
                    // layer 5, Unity's built-in UI layer.
                    clonetarget.GetComponentInChildren<UIButton>().onClick.Add(new EventDelegate(SelectNextTutorial));
                    clonetarget.GetComponentInChildren<UIButton>().tag = "TUTORIAL";
                    clonetarget.GetComponentInChildren<UIButton>().gameObject.layer = 5;
                }
                else if (clonetarget.GetComponent<TutorialObject>().otype == TutorialManager.ObjectType.WaitChangeUI)
                {
                    // Advancement is handed to UIController, which calls the assigned delegate
                    // when its UI changes. Assignment replaces any delegate stored there before.
                    GameObject.Find("UIObject").GetComponent<UIController>().changedlg = SelectNextTutorial;
                }
                else if (clonetarget.GetComponent<TutorialObject>().otype == TutorialManager.ObjectType.BattleStart)
                {
                    // Saves the resume point, one step past this one, in TutorialManager so a
                    // board created after the battle can continue through LoadStoryFromTutorial.
                    // The click only clears the copy, box and arrows; it does not advance.
                    TutorialManager.instance.SaveIdx = storyIdx + 1;
                    TutorialManager.instance.SaveMaxIdx = storyIdx_Max;
                    TutorialManager.instance.SaveStory = story;
                    clonetarget.GetComponentInChildren<UIButton>().onClick.Add(new EventDelegate(DestroyCloneObject));
                    clonetarget.GetComponentInChildren<UIButton>().onClick.Add(new EventDelegate(DestroyStoryExStorageObject));
                    clonetarget.GetComponentInChildren<UIButton>().onClick.Add(new EventDelegate(HideGuideArrow));
                }
                else if (clonetarget.GetComponent<TutorialObject>().otype == TutorialManager.ObjectType.BattleStart2)
                {
                    // Same cleanup on click as BattleStart, but no resume point is saved.
                    clonetarget.GetComponentInChildren<UIButton>().onClick.Add(new EventDelegate(DestroyCloneObject));
                    clonetarget.GetComponentInChildren<UIButton>().onClick.Add(new EventDelegate(DestroyStoryExStorageObject));
                    clonetarget.GetComponentInChildren<UIButton>().onClick.Add(new EventDelegate(HideGuideArrow));
                }

                //팀구성
                if (TutorialManager.instance.CurrentTutorial == TutorialID.SetupTeam)
                {
                    // For these tutorial icons, the copy's NewIconManage is given the original's
                    // hero data references, so the copy holds the same hero data as the icon it
                    // covers.
                    if (story[idx].npc == "teamjoin1" || story[idx].npc == "teamjoin3")
                    {
                        clonetarget.GetComponent<NewIconManage>().heroCompanionData = target.GetComponent<NewIconManage>().heroCompanionData;
                    }
                }
                //영웅관리
                else if (TutorialManager.instance.CurrentTutorial == TutorialID.ManageHero)
                {
                    if (story[idx].npc == "enchanthero1")
                    {
                        clonetarget.GetComponent<NewIconManage>().heroCompanionData = target.GetComponent<NewIconManage>().heroCompanionData;
                    }
                }
                //영웅강화
                else if (TutorialManager.instance.CurrentTutorial == TutorialID.EnchatingHero)
                {
                    if (story[idx].npc == "powerupicon1" || story[idx].npc == "powerupicon2")
                    {
                        clonetarget.GetComponent<NewIconManage>().heroCompanionData = target.GetComponent<NewIconManage>().heroCompanionData;
                    }
                }
                //영웅조합
                else if (TutorialManager.instance.CurrentTutorial == TutorialID.CompositionHero)
                {
                    if (story[idx].npc == "fusionicon")
                    {
                        clonetarget.GetComponent<NewIconManage>().heroCompanionData = target.GetComponent<NewIconManage>().heroCompanionData;
                        clonetarget.GetComponent<NewIconManage>().heroBaseData = target.GetComponent<NewIconManage>().heroBaseData;
                    }
                }
                return;
            }
            else if (story[idx].position == "objectactive")
            {
                // Turns on the target's child named like the step's npc and advances immediately.
                // The child's previous state is kept for a later objectdeactive step.
                ReverseAni();
                DestroyCloneObject();
                DestroyStoryExStorageObject();
                GameObject[] objList = GameObject.FindGameObjectsWithTag("TUTORIAL");
                targetList.Clear();
				
                target = null;
                for (int i = 0; i < objList.Length; i++)
                {
                    if (objList[i].GetComponent<TutorialObject>().idx == story[idx].npc)
                    {
                        target = objList[i];
                        break;
                    }
                }
                // Assumes the target and a child with the npc's name both exist, since neither
                // lookup is checked for null.
                objectactiveState = target.transform.FindChild(story[idx].npc).gameObject.activeInHierarchy;
                target.transform.FindChild(story[idx].npc).gameObject.SetActive(true);
                SelectNextTutorial();
            }
            else if (story[idx].position == "objectdeactive")
            {
                // Restores the child's active state recorded by the most recent objectactive step,
                // then advances.
                ReverseAni();
                DestroyCloneObject();
                DestroyStoryExStorageObject();
                GameObject[] objList = GameObject.FindGameObjectsWithTag("TUTORIAL");
                targetList.Clear();
				
                target = null;
                for (int i = 0; i < objList.Length; i++)
                {
                    if (objList[i].GetComponent<TutorialObject>().idx == story[idx].npc)
                    {
                        target = objList[i];
                        break;
                    }
                }
                target.transform.FindChild(story[idx].npc).gameObject.SetActive(objectactiveState);
                SelectNextTutorial();
            }
            else if (story[idx].position == "freeplay")
            {
                // The player uses the real object with no copy or dimming, and TouchArea is turned
                // off. Its own onClick advances the story, and Update's Escape handler reads this
                // step's "freeplay" position through CurrentPosition.
                ReverseAni();
                DestroyCloneObject();
                DestroyStoryExStorageObject();
                TouchArea.SetActive(false);

                GameObject[] objList = GameObject.FindGameObjectsWithTag("TUTORIAL");
                targetList.Clear();
                target = null;
                for (int i = 0; i < objList.Length; i++)
                {
                    if (objList[i].GetComponent<TutorialObject>().idx == story[idx].npc)
                    {
                        target = objList[i];
                        break;
                    }
                }

                if (target == null)
                {
                    bWaitForTargetSearch = true;
                    return;
                }

                target.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectNextTutorial));
                return;
            }
            else if (story[idx].position == "actioningame")
            {
                // Copy placed for in-battle UI. CloneStorage's parent is anchored to the screen
                // side named by the target's TargetAnchor, and the copy takes the target's local
                // position. A missing target only logs an error; there is no deferred search here.
                ReverseAni();
                DestroyCloneObject();
                DestroyStoryExStorageObject();
                GameObject[] objList = GameObject.FindGameObjectsWithTag("TUTORIAL");
                targetList.Clear();
                target = null;
                for (int i = 0; i < objList.Length; i++)
                {
                    if (objList[i].GetComponent<TutorialObject>().idx == story[idx].npc)
                    {
                        target = objList[i];
                        break;
                    }
                }

                if (target == null)
                {
                    Debug.LogError("Tutorial TargetObject Null : " + story[idx].npc);
                    return;
                }

                EnableBackground();
                clonetarget = NGUITools.AddChild(CloneStorage, target);
                // Marking the copy isAnchor below stops Update from moving it back onto the
                // target's world position.
                CloneStorage.transform.parent.GetComponent<UIAnchor>().side = target.GetComponent<TutorialObject>().TargetAnchor;
                CloneStorage.transform.parent.GetComponent<UIAnchor>().enabled = true;
                clonetarget.transform.localPosition = target.transform.localPosition;
                clonetarget.name = clonetarget.name.Replace("(Clone)", string.Empty);
                clonetarget.GetComponent<TutorialObject>().isAnchor = true;
                if (clonetarget.GetComponent<UIDragScrollView>() != null)
                {
                    clonetarget.GetComponent<UIDragScrollView>().enabled = false;
                }
                GuideArrow.SetActive(true);//PositionChange
                GuideArrow.transform.localPosition = target.transform.localPosition;
                for (int j = 0; j < GuideArrowArray.Length; j++)
                {
                    GuideArrowArray[j].SetActive(false);
                }

                if (clonetarget.GetComponent<TutorialObject>().otype == TutorialManager.ObjectType.Button || clonetarget.GetComponent<TutorialObject>().otype == TutorialManager.ObjectType.NoneDestroy)
                {
                    if (clonetarget.GetComponent<TutorialObject>().otype == TutorialManager.ObjectType.NoneDestroy)
                    {
                        bDestroyShield = true;
                    }
                    clonetarget.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectNextTutorial));
                }
                return;
            }
            else if (story[idx].position == "eventconnect")
            {
                // Leaves the story on this step until some other code calls a Select method.
                return;
            }
            else if (story[idx].position == "gotower")
            {
                // Saves the resume point and lets BattleManager run its tower selection. The story
                // waits here until it is resumed.
                TutorialManager.instance.SaveIdx = storyIdx + 1;
                TutorialManager.instance.SaveMaxIdx = storyIdx_Max;
                TutorialManager.instance.SaveStory = story;
                ReverseAni();
                TutorialManager.instance._BattleManager.SelectTowerBtn();
                return;
            }
            else if (story[idx].position == "box")
            {
                // Shows a UI/Tutorial prefab named by npc under CloneStorage instead of a scene
                // copy. Its event trigger advances the story, and name2 receives npc_name.
                ReverseAni();
                DestroyCloneObject();
                DestroyStoryExStorageObject();
                EnableBackground();
                GuideArrow.SetActive(false);
                for (int i = 0; i < GuideArrowArray.Length; i++)
                {
                    GuideArrowArray[i].SetActive(false);
                }
                clonetarget = NGUITools.AddChild(CloneStorage, Resmanager.Load("UI/Tutorial/" + story[idx].npc, "prefab") as GameObject);
                clonetarget.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(SelectNextTutorial));
                name2.text = story[idx].npc_name;
                // Two scenario entries, picked by midx and order, also scroll the open character
                // detail view for the awakening tutorials.
                if (story[idx].midx == 143 && story[idx].order == 6)
                {
                    NewCharactorDetail heroInfo = GameObject.Find("New_CharacterDetailRenewal").GetComponent<NewCharactorDetail>();
                    if (heroInfo != null)
                    {
                        heroInfo.HeroSuperAwakeningTutorialScrollMove();
                    }
                }
                if (story[idx].midx == 82 && story[idx].order == 4)
                {
                    NewCharactorDetail heroInfo = GameObject.Find("New_CharacterDetailRenewal").GetComponent<NewCharactorDetail>();
                    if (heroInfo != null)
                    {
                        heroInfo.HeroAwakeningTutorialScrollMove();
                    }
                }
            }
            else if (story[idx].position == "point")
            {
                // In-battle pointer. The game is unpaused and the background undimmed, and a copy
                // of the target is placed with the single guide arrow. The cleanup delegates on
                // the copy run before SelectNextTutorial because they were added earlier.
                DestroyCloneObject();
                DestroyStoryExStorageObject();
                DisableBackground();
                TutorialManager.instance.PauseInGame(false);
                ReverseAni();
                GameObject[] objList = GameObject.FindGameObjectsWithTag("TUTORIAL");
                targetList.Clear();
                target = null;
                for (int i = 0; i < objList.Length; i++)
                {
                    if (objList[i].GetComponent<TutorialObject>().idx == story[idx].npc)
                    {
                        target = objList[i];
                        break;
                    }
                }
                clonetarget = NGUITools.AddChild(CloneStorage, target);
                clonetarget.transform.localScale = target.transform.localScale;
                clonetarget.transform.position = target.transform.position;
                clonetarget.name = clonetarget.name.Replace("(Clone)", string.Empty);
                GuideArrow.SetActive(true);//PositionChange
                GuideArrow.transform.position = target.transform.position;
                for (int i = 0; i < GuideArrowArray.Length; i++)
                {
                    GuideArrowArray[i].SetActive(false);
                }
                // A Trigger copy advances through its UIEventTrigger. Every other kind is treated
                // as a button.
                if (clonetarget.GetComponent<TutorialObject>().otype == TutorialManager.ObjectType.Trigger)
                {
                    clonetarget.GetComponentInChildren<UIEventTrigger>().onClick.Add(new EventDelegate(DestroyCloneObject));
                    clonetarget.GetComponentInChildren<UIEventTrigger>().onClick.Add(new EventDelegate(DestroyStoryExStorageObject));
                    clonetarget.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(SelectNextTutorial));
                }
                else
                {
                    clonetarget.GetComponentInChildren<UIButton>().onClick.Add(new EventDelegate(DestroyCloneObject));
                    clonetarget.GetComponentInChildren<UIButton>().onClick.Add(new EventDelegate(DestroyStoryExStorageObject));
                    clonetarget.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectNextTutorial));
                }
                return;
            }
            else if (story[idx].position == "pointwait")
            {
                // Like point, but the story advances on a timer instead of a click. npc_name holds
                // the seconds, so "1.5" waits 1.5 seconds.
                DestroyCloneObject();
                DestroyStoryExStorageObject();
                TutorialManager.instance.PauseInGame(false);
                ReverseAni();
                GameObject[] objList = GameObject.FindGameObjectsWithTag("TUTORIAL");
                targetList.Clear();
                target = null;
                for (int i = 0; i < objList.Length; i++)
                {
                    if (objList[i].GetComponent<TutorialObject>().idx == story[idx].npc)
                    {
                        target = objList[i];
                        break;
                    }
                }
                clonetarget = NGUITools.AddChild(CloneStorage, target);
                clonetarget.transform.localScale = target.transform.localScale;
                clonetarget.transform.position = target.transform.position;
                clonetarget.name = clonetarget.name.Replace("(Clone)", string.Empty);
                GuideArrow.SetActive(true);//PositionChange
                GuideArrow.transform.position = target.transform.position;
                for (int i = 0; i < GuideArrowArray.Length; i++)
                {
                    GuideArrowArray[i].SetActive(false);
                }
                // npc_name must parse as a float, or float.Parse throws here.
                StartCoroutine(SelectNextTutorialInvoke(float.Parse(story[idx].npc_name)));
                return;
            }
            else if (story[idx].position == "pointdestroy")
            {
                // Arrow over the real target with no copy. The story advances immediately, so the
                // next step runs while the arrow stays in place. TouchArea is turned off after
                // that step has been set up.
                DestroyCloneObject();
                DestroyStoryExStorageObject();
                ReverseAni();
                GameObject[] objList = GameObject.FindGameObjectsWithTag("TUTORIAL");
                targetList.Clear();
                target = null;
                for (int i = 0; i < objList.Length; i++)
                {
                    if (objList[i].GetComponent<TutorialObject>().idx == story[idx].npc)
                    {
                        target = objList[i];
                        break;
                    }
                }
                for (int i = 0; i < GuideArrowArray.Length; i++)
                {
                    GuideArrowArray[i].SetActive(false);
                }
                GuideArrow.SetActive(true);//PositionChange
                // In the basic in-game tutorial the arrow sprite is hidden and only the rest of
                // the marker stays visible.
                if (TutorialManager.instance.CurrentTutorial == TutorialID.InGameBasicPlay)
                {
                    GuideArrow.transform.GetChild(0).FindChild("e_tutorial_arrow").gameObject.SetActive(false);
                }
                else
                {
                    GuideArrow.transform.GetChild(0).FindChild("e_tutorial_arrow").gameObject.SetActive(true);
                }
                GuideArrow.transform.position = target.transform.position;
                SelectNextTutorial();
                TouchArea.SetActive(false);
                return;
            }
            else if (story[idx].position == "multipointdestroy")
            {
                // Marks every TUTORIAL object whose idx matches npc, in scene order, each with the
                // GuideArrowArray entry at the same index. The number of matches must not exceed
                // the array's length. Then the story advances immediately, as in pointdestroy.
                DestroyCloneObject();
                DestroyStoryExStorageObject();
                ReverseAni();
                GameObject[] objList = GameObject.FindGameObjectsWithTag("TUTORIAL");
                targetList.Clear();
                for (int i = 0; i < objList.Count(); i++)
                {
                    if (objList[i].GetComponent<TutorialObject>().idx.Equals(story[idx].npc))
                    {
                        targetList.Add(objList[i]);
                    }
                }

                GuideArrow.SetActive(false);
                for (int i = 0; i < targetList.Count; i++)
                {
                    // Rewinds the shine particle to time 0 so each marker's effect starts fresh.
                    GuideArrowArray[i].transform.FindChild("e_tutorial_notice_new_shine").GetComponent<ParticleSystem>().time = 0;
                    GuideArrowArray[i].SetActive(true);
                    if (TutorialManager.instance.CurrentTutorial == TutorialID.InGameBasicPlay)
                    {
                        GuideArrowArray[i].transform.GetChild(0).FindChild("e_tutorial_arrow").gameObject.SetActive(false);
                    }
                    else
                    {
                        GuideArrowArray[i].transform.GetChild(0).FindChild("e_tutorial_arrow").gameObject.SetActive(true);
                    }
                    GuideArrowArray[i].transform.position = targetList[i].transform.position;
                }

                SelectNextTutorial();
                TouchArea.SetActive(false);
                return;
            }
            else if (story[idx].position == "waitmonster")
            {
                // The one-second delay comes before bMonster is armed, so enemies that have not
                // spawned yet are not counted as already cleared.
                StartCoroutine(SetWaitMonster(1f));
                return;
            }
            else if (story[idx].position == "waitmonsterremainhp")
            {
                // npc_name is the boss HP percentage to wait for. For example, "40" advances the
                // story once the boss is at or below 40% of max HP.
                int BossRate = int.Parse(story[idx].npc_name);
                StartCoroutine(SetWaitBossMonster(1f, BossRate));
                return;
            }
            else if (story[idx].position == "view")
            {
                // Fades in a scene object by enabling its TweenAlpha, then advances after npc_name
                // seconds. Because the object is reparented under CloneStorage, the next
                // DestroyCloneObject removes it.
                ReverseAni();
                DestroyCloneObject();
                DestroyStoryExStorageObject();
                DisableBackground();
                GuideArrow.SetActive(false);
                for (int i = 0; i < GuideArrowArray.Length; i++)
                {
                    GuideArrowArray[i].SetActive(false);
                }
                GameObject[] objList = GameObject.FindGameObjectsWithTag("TUTORIAL");
                targetList.Clear();
                GameObject viewObj = null;
                for (int i = 0; i < objList.Length; i++)
                {
                    if (objList[i].GetComponent<TutorialObject>().idx == story[idx].npc)
                    {
                        viewObj = objList[i];
                        break;
                    }
                }

                if (viewObj == null)
                {
                    Debug.Log("Tutorial [View] TargetObject Null : " + story[idx].npc);
                }
                else
                {
                    viewObj.GetComponent<TweenAlpha>().enabled = true;
                    // Moving the object under the board's storage makes it follow the board's
                    // drawing and cleanup instead of its old parent.
                    viewObj.transform.parent = CloneStorage.transform;
                    StartCoroutine(SelectNextTutorialInvoke(float.Parse(story[idx].npc_name)));
                }
                return;
            }
            else if (story[idx].position == "active")
            {
                // Activates every direct child of the matching object and reparents it under
                // CloneStorage, which means it is later destroyed with the clones. It then
                // advances after npc_name seconds.
                ReverseAni();
                DestroyCloneObject();
                DestroyStoryExStorageObject();
                DisableBackground();
                GuideArrow.SetActive(false);
                for (int i = 0; i < GuideArrowArray.Length; i++)
                {
                    GuideArrowArray[i].SetActive(false);
                }
                GameObject[] objList = GameObject.FindGameObjectsWithTag("TUTORIAL");
                targetList.Clear();
                GameObject activeObj = null;
                for (int i = 0; i < objList.Length; i++)
                {
                    if (objList[i].GetComponent<TutorialObject>().idx == story[idx].npc)
                    {
                        activeObj = objList[i];
                        break;
                    }
                }

                if (activeObj == null)
                {
                    Debug.Log("Tutorial [Active] TargetObject Null : " + story[idx].npc);
                }
                else
                {
                    GameObject child = null;
                    for (int i = 0; i < activeObj.transform.childCount; i++)
                    {
                        child = activeObj.transform.GetChild(i).gameObject;
                        if (child != null)
                            child.SetActive(true);
                    }
                    activeObj.transform.parent = CloneStorage.transform;
                    StartCoroutine(SelectNextTutorialInvoke(float.Parse(story[idx].npc_name)));
                }
                return;
            }
            else if (story[idx].position == "waittime")
            {
                //튜토리얼 벗어나기 버튼일때 엑스트라 버튼 클릭
                if (story[idx - 1].npc == "makebtn1")
                {
					// target still refers to the previous step's object here, so its whole onClick
					// list runs once before the timed wait.
					EventDelegate.Execute(target.GetComponent<UIButton>().onClick);
                }
                ReverseAni();
                DestroyCloneObject();
                DestroyStoryExStorageObject();
                DisableBackground();
                GuideArrow.SetActive(false);
                for (int i = 0; i < GuideArrowArray.Length; i++)
                {
                    GuideArrowArray[i].SetActive(false);
                }
                StartCoroutine(SelectNextTutorialInvoke(float.Parse(story[idx].npc_name)));
            }
            else if (story[idx].position == "callmethod")
            {
                // Runs a named BattleManager or TutorialManager hook and advances immediately. An
                // npc matching none of the names runs nothing but still advances.
                ReverseAni();
                DestroyCloneObject();
                DestroyStoryExStorageObject();
                DisableBackground();
                GuideArrow.SetActive(false);
                for (int i = 0; i < GuideArrowArray.Length; i++)
                {
                    GuideArrowArray[i].SetActive(false);
                }

                // Each npc keyword maps to exactly one hook. The keyword is matched as an exact
                // string.
                if (story[idx].npc == "tutorialresultui")
                {
                    TutorialManager.instance._BattleManager.TutorialResult();
                }
                else if (story[idx].npc == "closetutorialresult")
                {
                    TutorialManager.instance._BattleManager.CloseTutorialResult();
                }
                else if (story[idx].npc == "supporterskillclose")
                {
                    TutorialManager.instance._BattleManager.AllSupporterSkillBtnVisible(false);
                }
                else if (story[idx].npc == "supporterskillopen")
                {
                    TutorialManager.instance._BattleManager.AllSupporterSkillBtnVisible(true);
                }
                else if (story[idx].npc == "supporteractive")
                {
                    TutorialManager.instance._BattleManager.TutorialFirstSetSupporterPosition();
                }
                else if (story[idx].npc == "supporterdeactive")
                {
                    TutorialManager.instance._BattleManager.TutorialHideSupporter();
                }
                else if (story[idx].npc == "supporterskillon")
                {
                    TutorialManager.instance._BattleManager.TutorialSkillEffectOn();
                }
                else if (story[idx].npc == "tutorialpauseingame")
                {
                    TutorialManager.instance.PauseInGame(true);
                    TutorialManager.instance._BattleManager.PauseTutorialObjects(true);
                    TutorialManager.instance._BattleManager.TutorialTrapPlay(false);
                }
                else if (story[idx].npc == "closeupcamera")
                {
                    TutorialManager.instance._BattleManager.TutorialCloseUpCamera();
                }
                else if (story[idx].npc == "bosseffect")
                {
                    TutorialManager.instance._BattleManager.TutorialActiveBossEffect();
                }
                else if (story[idx].npc == "alliancebossposition")
                {
                    TutorialManager.instance._BattleManager.TutorialSetBossPosition();
                }
                else if (story[idx].npc == "returncamera")
                {
                    TutorialManager.instance._BattleManager.TutorialReturnCamera();
                }
                else if (story[idx].npc == "escapebossmonster")
                {
                    TutorialManager.instance._BattleManager.TutorialEscapeBossMonster();
                }
                else if (story[idx].npc == "alliancetalkposition")
                {
                    TutorialManager.instance._BattleManager.TutorialSetTalkPosition();
                }

                SelectNextTutorial();
                TouchArea.SetActive(false);
                return;
            }
            else if (story[idx].position == "addbuttonclick")
            {
                // For the reward button, listeners are cleared and the button is hidden for two
                // seconds. It then comes back with only SelectNextTutorial attached. Other npc
                // values do nothing, and the step stays.
                if (story[idx].npc == "rewardbtn")
                {
                    GameObject[] objList = GameObject.FindGameObjectsWithTag("TUTORIAL");
                    targetList.Clear();
                    GameObject allianceobject = null;
                    for (int i = 0; i < objList.Length; i++)
                    {
                        if (objList[i].GetComponent<TutorialObject>().idx == story[idx].npc)
                        {
                            allianceobject = objList[i];
                            break;
                        }
                    }
                    StartCoroutine(WaitForSecondNextTutorial(allianceobject.GetComponent<UIButton>()));
                }
            }
            else if (story[idx].position == "tutoexit")
            {
                // Ends the tutorial. Animations and pause are undone, further SetStory calls are
                // blocked, and the guide quest is rebuilt except for the lead shop tutorial. Each
                // tutorial then gets its own exit work, and the board is destroyed before the
                // callback runs.
                ReverseAni();
                TutorialManager.instance.PauseInGame(false);
                bEndStory = true;
                ManagerCS.instance.bStartStoryBoard = false;
                if (TutorialManager.instance.CurrentTutorial != TutorialID.StartLeadShopButtonTouch)
                {
                    RenewalGuideQuestUpdated.instance.CreateObject();
                }

                // The basic play tutorial stores the isPlayTutorial preference and moves on to
                // nickname creation. It resets CurrentTutorial first, so the checks below see
                // None.
                if (TutorialManager.instance.CurrentTutorial == TutorialID.InGameBasicPlay)
                {
                    PlayerPrefs.SetInt("isPlayTutorial", 1);
                    TutorialManager.instance.CurrentTutorial = TutorialID.None;
                    DestroyStory();
                    TutorialManager.instance.BossDeath = false;
                    TutorialManager.instance._BattleManager.GoMakeNick();
                }

                if (TutorialManager.instance.CurrentTutorial == TutorialID.Arena)
                {
                    GameObject.Find("PVPManager").GetComponent<PvpManager>().PlayPvp();
                }

                // Every branch resets CurrentTutorial and destroys the board. The enchant-button
                // tutorial also opens the lobby shop.
                if (TutorialManager.instance.CurrentTutorial == TutorialID.ManageHero)
                {
                    TutorialManager.instance.CurrentTutorial = TutorialID.None;
                    DestroyStory();
                }
                else if (TutorialManager.instance.CurrentTutorial == TutorialID.EnchatingHero)
                {
                    TutorialManager.instance.CurrentTutorial = TutorialID.None;
                    DestroyStory();
                }
                else if (TutorialManager.instance.CurrentTutorial == TutorialID.StartTouchEnchantButton)
                {
                    TutorialManager.instance.CurrentTutorial = TutorialID.None;
                    DestroyStory();
                    GameObject.Find("UIObject").GetComponent<UIController>().MainLobbyObj.GetComponent<LobbyUI>().ShopBtn();
                }
                else
                {
                    TutorialManager.instance.CurrentTutorial = TutorialID.None;
                    DestroyStory();
                }
                // The callback still runs although DestroyStory was called, because Unity defers
                // the destruction to the end of the frame.
                if (mCachedCallback != null)
                {
                    mCachedCallback.Invoke();
                }

                // One scenario entry, picked by midx and order, opens the costume sale buff popup
                // after exiting.
                if (story[idx].midx == 86 && story[idx].order == 11)
                {
                    CostumeEquip costumeEquip = GameObject.Find("New_Costume2(Clone)").GetComponent<CostumeEquip>();
                    if (costumeEquip != null)
                    {
                        costumeEquip.OpenCostumeSaleBuffPopup();
                    }
                }
                return;
            }
            else
            {
                // Pauses the battle and moves straight on, so the next step is set up while the
                // game is paused.
                if (story[idx].position == "battlestart")
                {
                    ReverseAni();
                    TutorialManager.instance.PauseInGame(true);
                    SelectNextTutorial();
                    TouchArea.SetActive(false);
                    return;
                }
                else if (story[idx].position == "battlewait")
                {
                    // Unpauses, saves the resume point and sets TutorialManager.bHold. This board
                    // does not advance; a later board resumes through LoadStoryFromTutorial.
                    ReverseAni();
                    TutorialManager.instance.PauseInGame(false);
                    TutorialManager.instance.SaveIdx = storyIdx + 1;
                    TutorialManager.instance.SaveMaxIdx = storyIdx_Max;
                    TutorialManager.instance.SaveStory = story;
                    TutorialManager.instance.bHold = true;
                    return;
                }
                else if (story[idx].position == "control")
                {
                    // Hands control to the player. The target's BoxCollider and first child are
                    // enabled, and the game is unpaused. The step has no advance hook, so it waits
                    // for other code, while UpdateCheckLeaderHp stays active during control steps.
                    ReverseAni();

                    GameObject[] objList = GameObject.FindGameObjectsWithTag("TUTORIAL");
                    targetList.Clear();
                    target = null;
                    for (int i = 0; i < objList.Length; i++)
                    {
                        if (objList[i].GetComponent<TutorialObject>().idx == story[idx].npc)
                        {
                            target = objList[i];
                            break;
                        }
                    }
                    // Assumes a matching target exists with a BoxCollider and at least one child.
                    target.GetComponent<BoxCollider>().enabled = true;
                    target.transform.GetChild(0).gameObject.SetActive(true);


                    TutorialManager.instance.PauseInGame(false);
                    DisableBackground();
                    TouchArea.SetActive(false);
                    DestroyCloneObject();
                    DestroyStoryExStorageObject();
                    return;
                }
                else
                {
                    // Plain dialogue step. The board and portraits slide in, and arrows, copies
                    // and boxes are cleared. The text itself is filled in after the if-chain.
                    PlayAni();
                    DisableBackground();
                    GuideArrow.SetActive(false);
                    for (int i = 0; i < GuideArrowArray.Count(); i++)
                    {
                        GuideArrowArray[i].SetActive(false);
                    }
                    DestroyCloneObject();
                    DestroyStoryExStorageObject();
                }
            }
        }
        else if (idx >= storyIdx_Max)
        {
            // The board slides out and the callback runs, but the object is not destroyed here.
            // bEndStory makes any later SetStory call a no-op.
            ReverseAni();
            if (mCachedCallback != null)
            {
                mCachedCallback.Invoke();
            }
            bEndStory = true;
            ManagerCS.instance.bStartStoryBoard = false;
            return;
        }

        // Every step that reaches this point hides both portraits, both names and the text. Only
        // left or right steps show one side again.
        name1.enabled = false;
        char1.enabled = false;
        name2.enabled = false;
        char2.enabled = false;
        text.enabled = false;
        if (story[idx].position == "left" || story[idx].position == "right")
        {
            DestroyStoryExStorageObject();
            if (story[idx].position == "left")
            {
                name1.enabled = true;
                char1.enabled = true;
                name1.text = story[idx].npc_name;
                char1.mainTexture = null;
                char1.mainTexture = Resmanager.AssetLoad(ASSET_TYPE.UI_IMAGE, "UI_Image/Persona/" + story[idx].npc, "png") as Texture2D;
            }
            else
            {
                name2.enabled = true;
                char2.enabled = true;
                name2.text = story[idx].npc_name;
                char2.mainTexture = null;
                char2.mainTexture = Resmanager.AssetLoad(ASSET_TYPE.UI_IMAGE, "UI_Image/Persona/" + story[idx].npc, "png") as Texture2D;
            }

            // Adds a UI/Tutorial prefab named by valueEx beside the dialogue. Its tweens, inactive
            // ones included, are restarted from the beginning.
            if (story[idx].positionEx.Equals("box"))
            {
                GameObject tt = NGUITools.AddChild(StoryExStorage.gameObject, Resmanager.Load("UI/Tutorial/" + story[idx].valueEx, "prefab") as GameObject);
                UITweener[] Fd = tt.GetComponentsInChildren<UITweener>(true);
                for (int i = 0; i < Fd.Length; i++)
                {
                    Fd[i].enabled = true;
                    Fd[i].ResetToBeginning();
                }
            }

            // Each "●" in the message becomes the player's nickname wrapped in an NGUI color tag.
            // Without UserData the network nickname is used, or a quoted Guest when that name is
            // empty.
            string SS = string.Empty;
            if (ManagerCS.instance.UserData != null)
            {
                SS = story[idx].message.Replace("●", "[ff5c09]" + ManagerCS.instance.UserData.nickname + "[-]");
            }
            else
            {
                if (NetworkCS.UserNickName == string.Empty)
                {
                    SS = story[idx].message.Replace("●", "\"Guest\"");
                }
                else
                {
                    SS = story[idx].message.Replace("●", "[ff5c09]" + NetworkCS.UserNickName + "[-]");
                }
            }
            text.enabled = true;
            text.GetComponent<TweenAlpha>().enabled = true;
            text.GetComponent<TweenAlpha>().ResetToBeginning();
            text.text = SS;
        }
    }
	
	/// <summary>
	/// Clears every listener on the button and hides it for two seconds. It then shows it again
	/// with SelectNextTutorial as its only listener, so it cannot advance the story during the
	/// wait.
	/// </summary>
	IEnumerator WaitForSecondNextTutorial(UIButton _Button)
	{
		_Button.onClick.Clear();
		_Button.gameObject.SetActive(false);
		yield return new WaitForSeconds(2.0f);
		_Button.onClick.Add(new EventDelegate(SelectNextTutorial));
		_Button.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Plays the original target's UIPlayTween forward. It is called from the Tween copy's click
	/// just before the story advances.
	/// </summary>
	void PlayTween()
	{
		target.GetComponent<UIPlayTween>().Play(true);
	}
	
	/// <summary>
	/// The delay runs before the flag is set, so Update starts checking for an empty enemy list
	/// only after it.
	/// </summary>
	IEnumerator SetWaitMonster(float sec)
	{
		yield return new WaitForSeconds(sec);
		bMonster = true;
	}
	
	/// <summary>
	/// Stores the HP percentage together with the flag, so UpdateCheckBossMonsterHp reads both from
	/// the same point on.
	/// </summary>
	IEnumerator SetWaitBossMonster(float sec, int rate)
	{
		yield return new WaitForSeconds(sec);
		bBossMonster = true;
		nBossRemainHpRate = rate;
	}
	
	/// <summary>
	/// Network reply handler. It only parses the JSON and raises bExitTutorial, and Update applies
	/// the result.
	/// </summary>
	void ExitTutorialDlg(ref string p)
	{
		DoneTutorialResult = JsonConvert.DeserializeObject<DoneTutorialResultParameter>(p);
		bExitTutorial = true;
	}
	
	/// <summary>
	/// Zeroes the delays so the board and both portraits slide out at once, even if a delay was set
	/// for their entry.
	/// </summary>
	void ReverseAni()
	{
		Board.GetComponent<TweenPosition>().delay = 0;
		char1.GetComponent<TweenPosition>().delay = 0;
		char2.GetComponent<TweenPosition>().delay = 0;
		Board.GetComponent<TweenPosition>().PlayReverse();
		char1.GetComponent<TweenPosition>().PlayReverse();
		char2.GetComponent<TweenPosition>().PlayReverse();
	}
	
	/// <summary>
	/// Slides the board and portraits in with no delay.
	/// </summary>
	void PlayAni()
	{
		Board.GetComponent<TweenPosition>().delay = 0;
		char1.GetComponent<TweenPosition>().delay = 0;
		char2.GetComponent<TweenPosition>().delay = 0;
		Board.GetComponent<TweenPosition>().PlayForward();
		char1.GetComponent<TweenPosition>().PlayForward();
		char2.GetComponent<TweenPosition>().PlayForward();
	}
	
	/// <summary>
	/// Checks the first DEVIL_MONSTER_TYPE enemy in EnemyList and stops at it. Null entries and
	/// enemies without MonsterAction are skipped.
	/// </summary>
	void UpdateCheckBossMonsterHp()
	{
		if (bBossMonster)
		{
			MonsterAction temp = null;
			for (int i = 0; i < ManagerCS.instance.EnemyList.Count; ++i)
			{
				if (ManagerCS.instance.EnemyList[i] == null)
					continue;

				if (null != (temp = ManagerCS.instance.EnemyList[i].GetComponent<MonsterAction>())) 
				{
					if (temp.MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE) 
					{
						// The threshold is truncated to an int. For example, max HP 2000 at rate
						// 30 gives 600, so 600 or less triggers.
						int hp = (int)((int)temp.Datas.maxHp * ((float)nBossRemainHpRate * 0.01));
						if ((int)temp.MonsterHP <= hp)
						{
							bBossMonsterHit = true;
							bBossMonster = false;
							TutorialManager.instance.BossDeath = true;
							SelectNextTutorial();
						}
						// Only one boss is checked per frame, even when several are alive.
						break;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Keeps NextBtn hidden for 1.5 seconds after the heal dialogue appears.
	/// </summary>
	IEnumerator CoroutineBaseTutorialNextBtn()
	{
		NextBtn.SetActive(false);
		yield return new WaitForSeconds(1.5f);
		NextBtn.SetActive(true);
	}
	
	/// <summary>
	/// Heals the leader in the basic in-game tutorial when HP drops to nLeaderHpRate percent. It
	/// runs only during waitmonster, waitmonsterremainhp or control steps, and only before the boss
	/// threshold is reached.
	/// </summary>
	void UpdateCheckLeaderHp()
	{
        if (TutorialManager.instance.CurrentTutorial != TutorialID.InGameBasicPlay)
        {
            return;
        }

        // The check continues only while the current step waits on combat or hands control to the
        // player.
        if (story != null && story[storyIdx].position != "waitmonster" && story[storyIdx].position != "waitmonsterremainhp" && story[storyIdx].position != "control")
        {
            return;
        }

        if (bBossMonsterHit)
        {
            return;
        }

        // The first low-HP event shows a localized dialogue and pauses the battle, objects and
        // traps. The heal then waits for SelectNextTutorialTalk to set bLeaderHeal.
        if (!bLeaderHit)
		{
			LeaderAction temp = null;
			List<GameObject> LeaderList = TutorialManager.instance._BattleManager.GetLeaderObject();
			temp = LeaderList[0].GetComponent<LeaderAction>();
			// For example, max HP 1000 gives a threshold of 300, truncated to an int.
			int hp = (int)((int)temp.pLeaderData.Datas.maxHp * ((float)nLeaderHpRate * 0.01));
			if ((int)temp.pLeaderData.CurrentHP <= hp)
			{
				Debug.Log("Tutorial Leader Heal!!!!!!!!!!!!!!!!!!!!!!!!!!");
				bLeaderHit = true;
				
				// After the first heal, a low-HP event requests the heal at once, and the block
				// below applies it in the same call.
				if (bFirstHeal)
				{
					bLeaderHeal = true;
				}
				else
				{
                    name1.enabled = false;
                    char1.enabled = false;
                    name2.enabled = false;
                    char2.enabled = false;
                    text.enabled = false;

                    name1.enabled = true;
                    char1.enabled = true;
                    name1.text = SSLocalization.Format("Tutorial", 17);
                    char1.mainTexture = null;
                    char1.mainTexture = Resmanager.AssetLoad(ASSET_TYPE.UI_IMAGE, "UI_Image/Persona/" + "0_godness", "png") as Texture2D;
                    string SS = SSLocalization.Format("Tutorial", 18);
                    text.enabled = true;
                    text.GetComponent<TweenAlpha>().enabled = true;
                    text.GetComponent<TweenAlpha>().ResetToBeginning();
                    text.text = SS;

                    PlayAni();
                    TouchArea.SetActive(true);
                    StartCoroutine(CoroutineBaseTutorialNextBtn());
                    GuideArrow.SetActive(false);
                    for (int i = 0; i < GuideArrowArray.Length; i++)
                    {
                        GuideArrowArray[i].SetActive(false);
                    }
                    TutorialManager.instance.PauseInGame(true);
                    TutorialManager.instance._BattleManager.PauseTutorialObjects(true);
                    TutorialManager.instance._BattleManager.TutorialTrapPlay(false);
                }
			}
		}
		
		// Applies a requested heal. The first one also closes the dialogue, restores the step's
		// arrows and unpauses the battle and traps.
		if (bLeaderHeal)
		{
			LeaderAction temp = null;
			List<GameObject> LeaderList = TutorialManager.instance._BattleManager.GetLeaderObject();
			temp = LeaderList[0].GetComponent<LeaderAction>();
			
			// Arrows come back only for targets that still exist: GuideArrow if target is set, and
			// each array entry whose targetList object is not null.
			if (!bFirstHeal)
			{
                ReverseAni();
				TouchArea.SetActive(false);
                if (target != null)
                {
                    GuideArrow.SetActive(true);
                }
                for (int i = 0; i < targetList.Count; i++)
                {
                    if (targetList[i] != null)
                    {
                        GuideArrowArray[i].SetActive(true);
                        if (TutorialManager.instance.CurrentTutorial == TutorialID.InGameBasicPlay)
                        {
                            GuideArrowArray[i].transform.GetChild(0).FindChild("e_tutorial_arrow").gameObject.SetActive(false);
                        }
                        else
                        {
                            GuideArrowArray[i].transform.GetChild(0).FindChild("e_tutorial_arrow").gameObject.SetActive(true);
                        }
                    }
                }
				TutorialManager.instance.PauseInGame(false);
				TutorialManager.instance._BattleManager.PauseTutorialObjects(false);
				TutorialManager.instance._BattleManager.TutorialTrapPlay(true);
				bFirstHeal = true;
			}
			
			// The heal amount is fixed at 100. Clearing both flags re-arms the low-HP check for
			// the next frame.
			temp.TutorialHeal(100.0f);
			bLeaderHit = false;
			bLeaderHeal = false;
		}
	}

    /// <summary>
    /// Advance handler for non-tutorial stories. In tutorial timing it does nothing, and the story
    /// moves only through the Tutorial methods.
    /// </summary>
    public void SelectNextText()
    {
        if (evTiming == "tutorial")
        {
            return;
        }
        storyIdx++;
        SetStory(storyIdx);
    }

    /// <summary>
    /// Timed advance used by pointwait, view, active and waittime. It waits first, then advances,
    /// then runs the same listener cleanup as SelectNextTutorial.
    /// </summary>
    public IEnumerator SelectNextTutorialInvoke(float sec)
    {
        yield return new WaitForSeconds(sec);
        storyIdx++;
        SetStory(storyIdx);
        // If the button raising the current click is the original target or a targetList object,
        // the first delegate on it that targets this board is cleared. The real object's advance
        // hook then fires only once.
        if ((target != null) && (UIButton.current != null))
        {
            if (UIButton.current.gameObject == target)
            {
                UIButton.current.onClick.Find(row => row.target == this).Clear();
            }
        }
        for (int i = 0; i < targetList.Count; i++)
        {
            if ((targetList[i] != null) && (UIButton.current != null))
            {
                if (UIButton.current.gameObject == targetList[i])
                {
                    UIButton.current.onClick.Find(row => row.target == this).Clear();
                }
            }
        }
    }

	/// <summary>
	/// Runs the first onChange delegate of the UIToggle on the object whose UIEventTrigger is
	/// firing now. The toggle must have at least one.
	/// </summary>
	public void ActiveToggle()
	{
		UIEventTrigger.current.GetComponent<UIToggle>().onChange[0].Execute();
	}
	
	/// <summary>
	/// Advances one step. Used by clone clicks and by steps that move on immediately.
	/// </summary>
	public void SelectNextTutorial()
	{
		storyIdx++;
		// TouchArea is turned back on before the next step is set up, because steps such as
		// freeplay, pointdestroy and callmethod turn it off again after setting up.
		if (!TouchArea.activeInHierarchy)
		{
			TouchArea.SetActive(true);
		}
		SetStory(storyIdx);

        // Runs after SetStory, so target here is the new step's target. The first hook on the
        // clicked object that targets this board is cleared only if that object is the new target
        // or in the new targetList.
        if ((target != null) && (UIButton.current != null))
        {
            if (UIButton.current.gameObject == target)
            {
                UIButton.current.onClick.Find(row => row.target == this).Clear();
            }
        }
        for (int i = 0; i < targetList.Count; i++)
        {
            if ((targetList[i] != null) && (UIButton.current != null))
            {
                if (UIButton.current.gameObject == targetList[i])
                {
                    UIButton.current.onClick.Find(row => row.target == this).Clear();
                }
            }
        }
    }
	
	/// <summary>
	/// Advances dialogue from a tap on the talk area, but only on left or right steps. Other steps
	/// ignore the tap, so it cannot skip an interactive step.
	/// </summary>
	public void SelectNextTutorialTalk()
	{
        // While the leader heal dialogue is open, the tap confirms the heal instead of advancing
        // the story.
        if (TutorialManager.instance.CurrentTutorial == TutorialID.InGameBasicPlay && bLeaderHit)
        {
            bLeaderHeal = true;
            return;
        }

		// The flag ends up false only for left or right. For example, "action" sets it true and
		// returns, while "right" sets it true and then false.
		bool SelectFlag = false;

		if ( story[storyIdx].position != "left" )
		{
			SelectFlag = true;
		}

		if ( story[storyIdx].position == "right" )
		{
			SelectFlag = false;
		}

		if ( SelectFlag == true )
		{
			return;
		}

		storyIdx++;
		
		SetStory(storyIdx);

        if ((target != null) && (UIButton.current != null))
        {
            if (UIButton.current.gameObject == target)
            {
                UIButton.current.onClick.Find(row => row.target == this).Clear();
            }
        }
        for (int i = 0; i < targetList.Count; i++)
        {
            if ((targetList[i] != null) && (UIButton.current != null))
            {
                if (UIButton.current.gameObject == targetList[i])
                {
                    UIButton.current.onClick.Find(row => row.target == this).Clear();
                }
            }
        }
    }
	
	/// <summary>
	/// Activates the dim background if needed and fades it in.
	/// </summary>
	public void EnableBackground()
	{
		if (!TutoBack.activeSelf)
		{
			TutoBack.SetActive(true);
		}
		TutoBack.GetComponent<TweenAlpha>().PlayForward();
	}
	
	/// <summary>
	/// Only fades the background out; the object stays active.
	/// </summary>
	public void DisableBackground()
	{
		TutoBack.GetComponent<TweenAlpha>().PlayReverse();
	}
	
	/// <summary>
	/// Restores the story, index and max that BattleStart, gotower or battlewait saved. The index
	/// already points one past the saving step.
	/// </summary>
	public void LoadStoryFromTutorial()
	{
		story = TutorialManager.instance.SaveStory;
		storyIdx = TutorialManager.instance.SaveIdx;
		storyIdx_Max = TutorialManager.instance.SaveMaxIdx;
	}
	
	/// <summary>
	/// Empties CloneStorage unless the NoneDestroy shield is set. In that case it skips exactly one
	/// call and clears the shield.
	/// </summary>
	public void DestroyCloneObject()
	{
		if (bDestroyShield)
		{
			bDestroyShield = false;
			return;
		}

		// Counts down from the last child, so each GetChild(i - 1) stays valid even if destroying
		// detaches that child at once.
		for (int i = CloneStorage.transform.childCount; i > 0; --i )
		{
			NGUITools.Destroy(CloneStorage.transform.GetChild(i-1).gameObject);
		}
	}

    /// <summary>
    /// Removes the extra dialogue prefabs, last child first.
    /// </summary>
    public void DestroyStoryExStorageObject()
    {
        for (int i = StoryExStorage.childCount; i > 0; --i)
        {
            NGUITools.Destroy(StoryExStorage.GetChild(i - 1).gameObject);
        }
    }
	
	/// <summary>
	/// Hides the main arrow and every extra arrow. It is added to BattleStart copies' clicks.
	/// </summary>
	public void HideGuideArrow()
	{
		GuideArrow.SetActive(false);
		for (int i = 0; i < GuideArrowArray.Count(); i++)
		{
			GuideArrowArray[i].SetActive(false);
		}
	}

    /// <summary>
    /// Position string of the current step, read by Update's Escape handling.
    /// </summary>
    public string CurrentPosition()
    {
        return story[storyIdx].position;
    }

    /// <summary>
    /// Opens an external web page.
    /// </summary>
    public void MoreGameBtn()
    {
        Application.OpenURL("https://games.example/game");
    }

    public void ExitGame()
    {
        Application.Quit();
    }
	
	/// <summary>
	/// Restores the arrow states captured by OpenExitPopup, but only during a tutorial, the only
	/// case in which they were captured.
	/// </summary>
	public void CloseExitPopup()
	{
		ExitPop.SetActive(false);
		if (TutorialManager.instance.CurrentTutorial != TutorialID.None)
		{
			GuideArrow.SetActive(bGuideArrowState);
			for (int i = 0; i < GuideArrowArray.Count(); i++)
		    {
		    	GuideArrowArray[i].SetActive(bGuideArrowStateArray[i]);
		    }	
		}
	}
	
	/// <summary>
	/// During a tutorial in battle, this pauses the battle instead of showing the popup. Otherwise
	/// it shows a localized exit prompt, recording and hiding the arrows during a tutorial. Outside
	/// a tutorial a different prompt is shown and the arrows are left alone.
	/// </summary>
	public void OpenExitPopup()
	{
		if (TutorialManager.instance.CurrentTutorial != TutorialID.None)
		{
            // BattleManager is found by its scene path and looked up a second time to call
            // SetPause.
            if (GameObject.Find("UI/BattleManager") != null)
            {
                GameObject.Find("UI/BattleManager").GetComponent<BattleManager>().SetPause();
            }
			else if (!ExitPop.activeInHierarchy)
            {
                ExitPopText.text = SSLocalization.Format("managerCS", 4);
				ExitPop.SetActive(true);
				bGuideArrowState = GuideArrow.activeInHierarchy;
				GuideArrow.SetActive(false);
				for (int i = 0; i < GuideArrowArray.Count(); i++)
			    {
			    	bGuideArrowStateArray[i] = GuideArrowArray[i].activeInHierarchy;
			    	GuideArrowArray[i].SetActive(false);
			    }
			}
		}
		else
		{
            ExitPopText.text = SSLocalization.Format("managerCS", 5);
			ExitPop.SetActive(true);
		}
	}
	
	/// <summary>
	/// Opens a community page chosen by ApplicationData.ClientLanguage. KR and any unlisted
	/// language share one page, and CN gets another.
	/// </summary>
	public void GoCafe()
	{
		if(ApplicationData.ClientLanguage == "KR")
		{
			Application.OpenURL("https://community.example/cafe");
		}
		else if(ApplicationData.ClientLanguage == "CN")
		{
			Application.OpenURL("https://forum.example/board");
		}
		else
		{
			Application.OpenURL("https://community.example/cafe");
		}
	}
	
	/// <summary>
	/// Immediate exit. Unlike running past the last step, it clears CurrentTutorial and destroys
	/// the board before invoking the callback.
	/// </summary>
	public void EndTutorial()
	{
		ReverseAni();
		TutorialManager.instance.PauseInGame(false);
		bEndStory = true;
		TutorialManager.instance.CurrentTutorial = TutorialID.None;
		DestroyStory();
		if (mCachedCallback != null)
		{
			mCachedCallback.Invoke();
		}
	}

    /// <summary>
    /// Walks up from _trans and returns the first transform whose scale differs from its parent's,
    /// or _trans itself once its parent holds the UIRoot.
    /// </summary>
    public Transform GetParentScale(Transform _trans)
    {
        if (_trans.parent.GetComponent<UIRoot>() != null)
        {
            return _trans;
        }

        // Example: an icon at scale 1 under a parent at scale 1 under a grid at 0.8. The icon
        // matches its parent, so the search moves up. The parent differs from the grid, so the
        // grid is returned and the clone gets 0.8.
        if (!_trans.localScale.Equals(_trans.parent.localScale))
        {
            return _trans.parent;
        }
        else
        {
            return GetParentScale(_trans.parent);
        }
    }
}
