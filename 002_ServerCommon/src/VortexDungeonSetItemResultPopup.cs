/*
 * Fills a set-item card from an EquipItemAbility: icon, name, type, main and sub options, and,
 * when the set item table reports members, three set icons, the set name and the set bonus lines.
 * Every option line is split on '■' into a name part and a value part. bResult only toggles the
 * result effect, so the same card serves both previews and real results.
 */
using System.Collections.Generic;

using UnityEngine;

using ServerCommon;

public class VortexDungeonSetItemResultPopup: MonoBehaviour
{
	public Transform ItemIconPos;
	public UILabel ItemName;
	public UILabel ItemType;
	public UILabel ItemMainOption;
	public UILabel ItemMainOptionValue;
	private int ItemMainOptionIndex;
	public UILabel[] ItemSubOption;
	public UILabel[] ItemSubOptionValue;
	private int[] ItemSubOptionIndex;

	public Transform[] SetIconPos;
	public UILabel SetOptionName;
	public UILabel[] SetOption;
	public UILabel[] SetOptionValue;

	public GameObject ResultEffectObj;

	private bool			bAwakenEquip;
	private bool			bMagicOption;
	private bool			bSetOption;

	public void SetData(ServerCommon.DataTables.EquipItemAbility _equip, bool bResult)
	{
		ResultEffectObj.SetActive(bResult);

		GameObject Icon = Instantiate(ManagerCS.instance.IconC) as GameObject;
		Icon.transform.parent = ItemIconPos;
		Icon.transform.localPosition = Vector3.zero;
		Icon.transform.localScale = Vector3.one;
		IconManage iManage = Icon.GetComponent<IconManage>();
		iManage.SetEquipIcon(_equip.uidx,0.0f);
		ItemName.text = _equip.names;

		string[] seperate;
		
		string primeOption = _equip.GetPrimeOptTooltip(TableManagerCS.instance.EquipItemTable);

		// The main option's index comes from the optiontooltip row whose name matches the item's
		// prime option name.
		int optionIndex = TableManagerCS.instance.EquipItemTable.optiontooltip.Find(row => row.names == _equip.primeOptName).optidx;
		
		// A line such as "Attack■+120" gives seperate[0] "Attack" for the label and seperate[1]
		// "+120" for the value.
		seperate = primeOption.Split(new char[] {'■'});
		ItemMainOption.gameObject.SetActive(true);
		ItemMainOption.text = seperate[0];
		ItemMainOptionValue.gameObject.SetActive(true);
		ItemMainOptionValue.text = seperate [1];
		ItemMainOptionIndex = optionIndex;

		List<string> subOption = _equip.GetTooltipLinesExceptPrimeOpt(TableManagerCS.instance.EquipItemTable);

		List<int> subOptionIndex = _equip.GetTooltipLinesExceptPrimeOptIdx(TableManagerCS.instance.EquipItemTable);

		// Sub option lines fill labels in order, so the ItemSubOption and ItemSubOptionValue
		// arrays must hold at least as many labels as there are lines; any later labels stay as
		// they were.
		ItemSubOptionIndex = new int[subOption.Count];
		for(int i = 0; i < subOption.Count; i++)
		{
			seperate = subOption[i].Split(new char[] {'■'});
			ItemSubOption[i].gameObject.SetActive(true);
			ItemSubOption [i].text = seperate[0];
			ItemSubOptionValue[i].gameObject.SetActive(true);
			ItemSubOptionValue[i].text = seperate[1];
			ItemSubOptionIndex[i] = subOptionIndex[i];
		}
		
		// The equip type indexes this array directly: 0 shows nothing, 1 to 3 show localized names
		// and 4 shows "Error"; equiptype 2 shows popupCS text 33.
		string[] type = new string[5] {"", SSLocalization.Format("popupCS",32), SSLocalization.Format("popupCS",33), SSLocalization.Format("popupCS",34), "Error"};
		
		ItemType.text = type[(int)_equip.equiptype];

		// Grade 7 counts as awakened, and only then is bMagicOption recomputed from a non-zero
		// awOptidx; otherwise it keeps its earlier value.
		bAwakenEquip = _equip.grade == 7;
		
		List<int> setOptionIdx = null;
		ServerCommon.DataTables.SetItemEffect setOption = null;
		// Find fills setOptionIdx and setOption by ref; setOptionIdx staying null means the item
		// belongs to no set.
		TableManagerCS.instance.SetItemTable.Find(_equip.uidx, ref setOptionIdx, ref setOption, TableManagerCS.instance.EquipItemTable);
		
		if(bAwakenEquip)
		{
			int magicOption = _equip.awOptidx;
			bMagicOption = (magicOption == 0) ? false : true;
		}
		bSetOption = (setOptionIdx == null) ? false : true;
		// Icons are built only while the first slot has no children, so filling the card again
		// adds no duplicates. setOptionIdx needs at least three ids.
		if(bSetOption && SetIconPos[0].transform.childCount <= 0)
		{
			for(int i = 0; i < 3; i++) 
			{
				GameObject nIcon = NGUITools.AddChild(SetIconPos[i].gameObject, ManagerCS.instance.IconC);
				
				IconManage nmanage = nIcon.GetComponent<IconManage>();
				nmanage.SetEquipIcon(setOptionIdx[i],0.0f);
			}
			int setidx = TableManagerCS.instance.SetItemTable.SetItemIdx(_equip.uidx);
			
			ServerCommon.DataTables.SetItemSetInfo setInfo = TableManagerCS.instance.SetItemTable.setinfo.Find(row => row.uidx == setidx);
			
			if(setOptionIdx != null)
				SetOptionName.text = setInfo.setname;
			else
				SetOptionName.text = string.Empty;
			
			if(setOption != null)
			{
				// Set bonus lines use the same '■' split and fill SetOption labels in order.
				List<string> SetOptionString = setOption.GetTooltipLines(TableManagerCS.instance.EquipItemTable);
				
				for(int i = 0; i < SetOptionString.Count; i++)
				{
					seperate = SetOptionString[i].Split(new char[] {'■'});
					SetOption[i].gameObject.SetActive(true);
					SetOption[i].text = seperate[0];
					SetOptionValue[i].gameObject.SetActive(true);
					SetOptionValue[i].text = seperate[1];
				}
			}
		}
	}
}
