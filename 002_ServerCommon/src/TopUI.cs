using UnityEngine;

/// <summary>
/// A screen's view of the shared top bar (UIController's "TopUI" child and its
/// UIFinaceController): on Awake it binds the bar, shows the screen's title (TextIdx in the
/// "topUI" sheet) and the widgets of its type; the screens call the Set... methods to change the
/// title and the widgets shown.
/// </summary>
public class TopUI : MonoBehaviour
{
	public enum TopType
	{
		ETC,
	}

	public enum TopSubType
	{
		ETC,
	}

	public TopType _type;
	public TopSubType _subtype;
	public int TextIdx;
	public GameObject TopUIObj;

	protected UIController _uiController;

	void Awake()
	{
		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();

		TopUIObj = _uiController.transform.FindChild("TopUI").gameObject;
		_uiController._FinaceObject = TopUIObj.GetComponent<UIFinaceController>();

		switch (_type)
		{
		case TopType.ETC:
			SetETC();
			break;
		}

		InitTopTitle();
	}

	UIFinaceController Finance
	{
		get { return TopUIObj.GetComponent<UIFinaceController>(); }
	}

	public void InitTopTitle()
	{
		if (TextIdx != 0)
		{
			SetTitle(SSLocalization.Get("topUI", TextIdx), string.Empty);
		}
	}

	/// <summary>
	/// The title, and the stage text beside it (hidden when empty).
	/// </summary>
	public void SetTitle(string _title, string _stage)
	{
		Finance.TitleText.text = _title;

		bool showStage = !string.IsNullOrEmpty(_stage);
		Finance.SetWidgetActive(TopUIType.StageLabel, showStage);

		Transform stage = TopUIObj.transform.FindChild("StageLabel");
		if (showStage && stage != null && stage.GetComponent<UILabel>() != null)
		{
			stage.GetComponent<UILabel>().text = _stage;
		}
	}

	void ShowWidgets(params TopUIType[] _types)
	{
		Finance.SetWidgetInactiveAll();
		for (int i = 0; i < _types.Length; i++)
		{
			Finance.SetWidgetActive(_types[i], true);
		}
	}

	public void SetETC()
	{
		ShowWidgets(TopUIType.Title, TopUIType.BackBtn, TopUIType.ChatBtn, TopUIType.Gold, TopUIType.Cash, TopUIType.Ruby);
	}

	public void SetLobby()
	{
		ShowWidgets(TopUIType.ConfigBtn, TopUIType.ChatBtn, TopUIType.Key, TopUIType.Gold, TopUIType.Cash, TopUIType.Ruby);
	}

	public void SetStore()
	{
		ShowWidgets(TopUIType.Title, TopUIType.BackBtn, TopUIType.ChatBtn, TopUIType.Gold, TopUIType.Cash, TopUIType.Ruby, TopUIType.Clover);
	}

	public void SetStoreAwakeningEquip()
	{
		ShowWidgets(TopUIType.Title, TopUIType.BackBtn, TopUIType.ChatBtn, TopUIType.Shard1, TopUIType.Shard2, TopUIType.Shard3);
	}

	public void SetEquipItemDecompositionUI()
	{
		ShowWidgets(TopUIType.Title, TopUIType.BackBtn, TopUIType.ChatBtn, TopUIType.Gold, TopUIType.Cash);
	}

	public void SetSpecialDungeonLobby()
	{
		ShowWidgets(TopUIType.Title, TopUIType.BackBtn, TopUIType.ChatBtn, TopUIType.SpecialDungeonKey, TopUIType.Gold, TopUIType.Cash);
	}

	/// <summary>
	/// The special dungeon's entries left, as "cur/max" on its key widget.
	/// </summary>
	public void SetSpecialDungeonKeyInUI(int _cur, int _max)
	{
		Finance.SetWidgetActive(TopUIType.SpecialDungeonKey, true);

		Transform key = TopUIObj.transform.FindChild("SpecialDungeonKey");
		if (key != null && key.GetComponentInChildren<UILabel>() != null)
		{
			key.GetComponentInChildren<UILabel>().text = _cur + "/" + _max;
		}
	}
}
