/*
 * Orders the icon objects in one of the equipment screen's grids by the active sort option, then
 * renames each GameObject to a numeric string that encodes its sorted position. Sort is the entry
 * point. It switches on every child of the chosen grid, fetches the icon list and hands it to
 * ItemSort, RuneSort or JewelSort. It then writes the position names, resets the parent scroll
 * view and asks the grid to reposition. The sort key comes from TabSortState (slot 0 for items,
 * slot 1 for runes) and the up/down flag from bSortUpToDownState. Items and jewels apply the
 * direction through the names, while runes apply it inside their comparators.
 */
using System.Collections.Generic;
using UnityEngine;
using ServerCommon;
using ServerCommon.Enums;

public partial class EquipEXUI : MonoBehaviour {

	//------------------------------------------------------------------------------
	void Sort(EquipMenu _target)//현재 선택그리드의 오브젝트들을 조건에 맞게 소팅해줌
	{
		// The integer value of each menu entry is used directly as an index, so it must be the
		// position of that menu's grid in EquipGrid and of its flag in bSortUpToDownState.
		Transform ParentsGrid = EquipGrid[((int)_target)].transform;

		//------------------장비 오브젝트 리스트 활성화시키기
		for (int i = 0; i < ParentsGrid.childCount; i++)
		{
			// Every child is switched on before GetIconList runs, so no child of this grid stays
			// hidden once the grid is laid out again.
			ParentsGrid.GetChild(i).gameObject.SetActive(true);
		}

		// The list is sorted in place, and only its order decides the names written below. The
		// order of the Transform children is not touched here.
		List<IconManage> Child = GetIconList(_target);
	

		// A menu value other than EQUIP, RUNE or JEWEL matches no case, so its icons are neither
		// sorted nor renamed, but the scroll reset below still runs.
		switch (_target)
		{
			case EquipMenu.EQUIP:			

				// ItemSort ignores the up/down flag, so for equipment the direction comes only
				// from the naming in the loop below.
				ItemSort(ref Child);															

				for (int i = 0; i < Child.Count; i++)
				{
					// Ascending naming counts up from 1000, so three icons become 1000, 1001 and
					// 1002. Each name has four digits while the list holds fewer than 9000
					// entries, which keeps string order equal to numeric order.
					if (!bSortUpToDownState[((int)_target)])
					{
						Child[i].name = (1000 + i).ToString();
					}
					else
					{
						// Descending naming counts down from 999, so three icons get 999, 998 and
						// 997. An order by name then puts the last sorted icon first, reversing
						// the list without sorting again.
						Child[i].name = (1000 - (i + 1)).ToString();
					}
                    // During the equip tutorial, an icon whose uidx appears as a manidx in the
                    // tutorial's addEquipItemList is renamed again, overriding the number just
                    // written.
                    if( TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.Equip 
                        && TutorialManager.instance.StartEquipTutorial.addEquipItemList.Find(row => row.manidx == Child[i].uidx) != null)
                    {
                        // A space comes before every digit in ordinal string comparison, so under
                        // an ordinal order by name these icons sit ahead of all numbered ones in
                        // either direction.
                        Child[i].gameObject.name = " ";
                    }
				}

				break;

			case EquipMenu.RUNE:
				
				// RuneSort reads the up/down flag itself, so the names here always count up from
				// 1000 and simply follow the order it produced.
				RuneSort(ref Child);

				for(int i = 0; i < Child.Count; i++)
				{
					Child[i].name = (1000 + i).ToString();
				}

				break;
			case EquipMenu.JEWEL:
				
				// Jewels use the same up/down naming as equipment, so JewelSort's result is
				// reversed through the names when the flag is set.
				JewelSort(ref Child);	
										
				for(int i = 0; i < Child.Count; i++)
				{
                	if (!bSortUpToDownState[((int)_target)])
					{
						Child[i].name = (1000 + i).ToString();
					}
					else
					{
						Child[i].name = (1000 - (i + 1)).ToString();
					}					
				}
				
				break;
		}

		
		// The scroll view is taken from the grid's parent Transform, so that object must carry a
		// UIScrollView for these two calls to work.
		EquipGrid[((int)_target)].transform.parent.GetComponent<UIScrollView>().ResetPosition();
		// ResetPosition returns the view to its start and DisableSpring stops any spring motion
		// still running, so the re-sorted list does not animate in from the old scroll offset.
		EquipGrid[((int)_target)].transform.parent.GetComponent<UIScrollView>().DisableSpring();
		// Setting repositionNow asks the grid to lay out its children again on its next update
		// rather than within this call.
		EquipGrid[((int)_target)].repositionNow = true;
	}

	//조건에 따른 소팅 정렬 함수
	void ItemSort(ref List<IconManage> SortObj)
	{				
		// Only slot 0 of TabSortState drives equipment order, and a SortKind other than WEAPON,
		// ARMOR, ACCESSORY or GRADE leaves SortObj in its incoming order. Every branch ends with
		// idx ascending, which gives items with different idx a fixed order even though List.Sort
		// is not stable.
		switch (TabSortState[0])
		{					
			case SortKind.WEAPON:
				{
					// WEAPON groups by category first: Weapon, then Armor, then Accessary, then
					// any other category. Within a group it orders by grade high to low, rarity
					// high to low, groupNo high to low, the derived stat value high to low and idx
					// low to high.
					SortObj.Sort
					(
						(a, b) =>
						{
							// 무기 >방어구>장신구> 등급 > 레어 > 장비종류 > 스탯 순서로 정렬

							if (a.GetEquipCategory() != EquipCategory.Weapon && b.GetEquipCategory() == EquipCategory.Weapon)
							{
								return 1;
							}
							else if (a.GetEquipCategory() == EquipCategory.Weapon && b.GetEquipCategory() != EquipCategory.Weapon)
							{
								return -1;
							}

							// This check is reached only when neither icon is a Weapon. Two icons
							// whose different categories are both outside the three named ones
							// pass all three checks and are compared as one group.
							if (a.GetEquipCategory() != EquipCategory.Armor && b.GetEquipCategory() == EquipCategory.Armor)
							{
								return 1;
							}
							else if (a.GetEquipCategory() == EquipCategory.Armor && b.GetEquipCategory() != EquipCategory.Armor)
							{
								return -1;
							}

							if (a.GetEquipCategory() != EquipCategory.Accessary && b.GetEquipCategory() == EquipCategory.Accessary)
							{
								return 1;
							}
							else if (a.GetEquipCategory() == EquipCategory.Accessary && b.GetEquipCategory() != EquipCategory.Accessary)
							{
								return -1;
							}

							// Past the category checks, both icons share a category or both lie
							// outside the three. Past this grade check they also share a grade, so
							// both stat values below come from the same branch.
							if (a.grade > b.grade)
							{
								return -1;
							}
							else if (a.grade < b.grade)
							{
								return 1;
							}

							int baseValA = 0;
							int baseValB = 0;


							// From grade 7 up, GetTheBestOpt is treated as a percentage of the
							// base stat for the category. With BaseAtkPow 500 and GetTheBestOpt
							// 12, a weapon gets (int)(500 × 0.12) = 60, and the cast drops any
							// fraction. A grade 7+ icon outside the three categories keeps 0.
							if (a.grade >= 7)
							{
								if (a.GetEquipCategory() == EquipCategory.Weapon)
									baseValA = (int)(BaseAtkPow * (0.01f * a.GetTheBestOpt));
								else if (a.GetEquipCategory() == EquipCategory.Armor)
									baseValA = (int)(BaseDefPow * (0.01f * a.GetTheBestOpt));
								else if (a.GetEquipCategory() == EquipCategory.Accessary)
									baseValA = (int)(BaseMaxHp * (0.01f * a.GetTheBestOpt));
							}
							else
							{
								// Below grade 7, the raw GetTheBestOpt value is the key, with no
								// scaling.
								baseValA = a.GetTheBestOpt;
							}

							if (b.grade >= 7)
							{
								if (b.GetEquipCategory() == EquipCategory.Weapon)
									baseValB = (int)(BaseAtkPow * (0.01f * b.GetTheBestOpt));
								else if (b.GetEquipCategory() == EquipCategory.Armor)
									baseValB = (int)(BaseDefPow * (0.01f * b.GetTheBestOpt));
								else if (b.GetEquipCategory() == EquipCategory.Accessary)
									baseValB = (int)(BaseMaxHp * (0.01f * b.GetTheBestOpt));
							}
							else
							{
								baseValB = b.GetTheBestOpt;
							}


							// The stat values are computed before rarity and groupNo are checked,
							// but they are compared only after both of those tie.
							if (a.rarity > b.rarity)
							{
								return -1;
							}
							else if (a.rarity < b.rarity)
							{
								return 1;
							}

							if (a.groupNo > b.groupNo)
							{
								return -1;
							}
							else if (a.groupNo < b.groupNo)
							{
								return 1;
							}
							if (baseValA > baseValB)
							{
								return -1;
							}
							else if (baseValA < baseValB)
							{
								return 1;
							}
							else
							{
								// Equal stat values fall back to idx ascending. Pairs with equal
								// idx return 0 and keep whatever order the sort leaves them in.
								return a.idx.CompareTo(b.idx);
							}
						}
					);
				}
				break;
			// ARMOR puts Armor first, Weapon second and Accessary third. Every key after category
			// is the same as in WEAPON.
			case SortKind.ARMOR:
				{
					SortObj.Sort
					(
						(a, b) =>
						{
							// 방어구>무기>장신구> 등급 > 레어 > 장비종류 > 스탯 순서로 정렬

							if (a.GetEquipCategory() != EquipCategory.Armor && b.GetEquipCategory() == EquipCategory.Armor)
							{
								return 1;
							}
							else if (a.GetEquipCategory() == EquipCategory.Armor && b.GetEquipCategory() != EquipCategory.Armor)
							{
								return -1;
							}

							if (a.GetEquipCategory() != EquipCategory.Weapon && b.GetEquipCategory() == EquipCategory.Weapon)
							{
								return 1;
							}
							else if (a.GetEquipCategory() == EquipCategory.Weapon && b.GetEquipCategory() != EquipCategory.Weapon)
							{
								return -1;
							}

							if (a.GetEquipCategory() != EquipCategory.Accessary && b.GetEquipCategory() == EquipCategory.Accessary)
							{
								return 1;
							}
							else if (a.GetEquipCategory() == EquipCategory.Accessary && b.GetEquipCategory() != EquipCategory.Accessary)
							{
								return -1;
							}		

							if (a.grade > b.grade)
							{
								return -1;
							}
							else if (a.grade < b.grade)
							{
								return 1;
							}

							int baseValA = 0;
							int baseValB = 0;

							if (a.grade >= 7)
							{
								if (a.GetEquipCategory() == EquipCategory.Weapon)
									baseValA = (int)(BaseAtkPow * (0.01f * a.GetTheBestOpt));
								else if (a.GetEquipCategory() == EquipCategory.Armor)
									baseValA = (int)(BaseDefPow * (0.01f * a.GetTheBestOpt));
								else if (a.GetEquipCategory() == EquipCategory.Accessary)
									baseValA = (int)(BaseMaxHp * (0.01f * a.GetTheBestOpt));
							}
							else
							{
								baseValA = a.GetTheBestOpt;
							}

							if (b.grade >= 7)
							{
								if (b.GetEquipCategory() == EquipCategory.Weapon)
									baseValB = (int)(BaseAtkPow * (0.01f * b.GetTheBestOpt));
								else if (b.GetEquipCategory() == EquipCategory.Armor)
									baseValB = (int)(BaseDefPow * (0.01f * b.GetTheBestOpt));
								else if (b.GetEquipCategory() == EquipCategory.Accessary)
									baseValB = (int)(BaseMaxHp * (0.01f * b.GetTheBestOpt));
							}
							else
							{
								baseValB = b.GetTheBestOpt;
							}

							if (a.rarity > b.rarity)
							{
								return -1;
							}
							else if (a.rarity < b.rarity)
							{
								return 1;
							}

							if (a.groupNo > b.groupNo)
							{
								return -1;
							}
							else if (a.groupNo < b.groupNo)
							{
								return 1;
							}
							if (baseValA > baseValB)
							{
								return -1;
							}
							else if (baseValA < baseValB)
							{
								return 1;
							}
							else
							{
								return a.idx.CompareTo(b.idx);
							}
						}
					);
				}
				break;
			// ACCESSORY puts Accessary first, then Weapon, then Armor, with the same later keys.
			case SortKind.ACCESSORY:
				{
					SortObj.Sort
					(
						(a, b) =>
						{
							// 장신구>무기>방어구> 등급 > 레어 > 장비종류 > 스탯 순서로 정렬

							if (a.GetEquipCategory() != EquipCategory.Accessary && b.GetEquipCategory() == EquipCategory.Accessary)
							{
								return 1;
							}
							else if (a.GetEquipCategory() == EquipCategory.Accessary && b.GetEquipCategory() != EquipCategory.Accessary)
							{
								return -1;
							}

							if (a.GetEquipCategory() != EquipCategory.Weapon && b.GetEquipCategory() == EquipCategory.Weapon)
							{
								return 1;
							}
							else if (a.GetEquipCategory() == EquipCategory.Weapon && b.GetEquipCategory() != EquipCategory.Weapon)
							{
								return -1;
							}

							if (a.GetEquipCategory() != EquipCategory.Armor && b.GetEquipCategory() == EquipCategory.Armor)
							{
								return 1;
							}
							else if (a.GetEquipCategory() == EquipCategory.Armor && b.GetEquipCategory() != EquipCategory.Armor)
							{
								return -1;
							}
							if (a.grade > b.grade)
							{
								return -1;
							}
							else if (a.grade < b.grade)
							{
								return 1;
							}
							int baseValA = 0;
							int baseValB = 0;
							// The stat rule matches the other branches: grade 7 and higher scales
							// the base stat of the icon's category by GetTheBestOpt percent, and
							// lower grades use GetTheBestOpt directly.
							if (a.grade >= 7)
							{
								if (a.GetEquipCategory() == EquipCategory.Weapon)
									baseValA = (int)(BaseAtkPow * (0.01f * a.GetTheBestOpt));
								else if (a.GetEquipCategory() == EquipCategory.Armor)
									baseValA = (int)(BaseDefPow * (0.01f * a.GetTheBestOpt));
								else if (a.GetEquipCategory() == EquipCategory.Accessary)
									baseValA = (int)(BaseMaxHp * (0.01f * a.GetTheBestOpt));
							}
							else
							{
								baseValA = a.GetTheBestOpt;
							}
							if (b.grade >= 7)
							{
								if (b.GetEquipCategory() == EquipCategory.Weapon)
									baseValB = (int)(BaseAtkPow * (0.01f * b.GetTheBestOpt));
								else if (b.GetEquipCategory() == EquipCategory.Armor)
									baseValB = (int)(BaseDefPow * (0.01f * b.GetTheBestOpt));
								else if (b.GetEquipCategory() == EquipCategory.Accessary)
									baseValB = (int)(BaseMaxHp * (0.01f * b.GetTheBestOpt));
							}
							else
							{
								baseValB = b.GetTheBestOpt;
							}

							if (a.rarity > b.rarity)
							{
								return -1;
							}
							else if (a.rarity < b.rarity)
							{
								return 1;
							}

							if (a.groupNo > b.groupNo)
							{
								return -1;
							}
							else if (a.groupNo < b.groupNo)
							{
								return 1;
							}
							if (baseValA > baseValB)
							{
								return -1;
							}
							else if (baseValA < baseValB)
							{
								return 1;
							}
							else
							{
								return a.idx.CompareTo(b.idx);
							}
						}
					);
				}
				break;
			// GRADE swaps the first two levels. Grade high to low comes first, and category
			// (Weapon, Armor, Accessary, others) only splits icons of the same grade.
			case SortKind.GRADE:	// 등급 > 장비 종류 > 레어 > 그룹>스탯 순서로 정렬
				{
					SortObj.Sort
					(
						(a, b) =>
						{
							if (a.grade > b.grade)
							{
								return -1;
							}
							else if (a.grade < b.grade)
							{
								return 1;
							}

							// Category is checked after grade, so the grades already match here. A
							// grade 9 armor therefore sorts above a grade 8 weapon.
							if (a.GetEquipCategory() != EquipCategory.Weapon && b.GetEquipCategory() == EquipCategory.Weapon)
							{
								return 1;
							}
							else if (a.GetEquipCategory() == EquipCategory.Weapon && b.GetEquipCategory() != EquipCategory.Weapon)
							{
								return -1;
							}

							if (a.GetEquipCategory() != EquipCategory.Armor && b.GetEquipCategory() == EquipCategory.Armor)
							{
								return 1;
							}
							else if (a.GetEquipCategory() == EquipCategory.Armor && b.GetEquipCategory() != EquipCategory.Armor)
							{
								return -1;
							}

							if (a.GetEquipCategory() != EquipCategory.Accessary && b.GetEquipCategory() == EquipCategory.Accessary)
							{
								return 1;
							}
							else if (a.GetEquipCategory() == EquipCategory.Accessary && b.GetEquipCategory() != EquipCategory.Accessary)
							{
								return -1;
							}

							int baseValA = 0;
							int baseValB = 0;
							if (a.grade >= 7)
							{
								if (a.GetEquipCategory() == EquipCategory.Weapon)
									baseValA = (int)(BaseAtkPow * (0.01f * a.GetTheBestOpt));
								else if (a.GetEquipCategory() == EquipCategory.Armor)
									baseValA = (int)(BaseDefPow * (0.01f * a.GetTheBestOpt));
								else if (a.GetEquipCategory() == EquipCategory.Accessary)
									baseValA = (int)(BaseMaxHp * (0.01f * a.GetTheBestOpt));
							}
							else
							{
								baseValA = a.GetTheBestOpt;
							}
							if (b.grade >= 7)
							{
								if (b.GetEquipCategory() == EquipCategory.Weapon)
									baseValB = (int)(BaseAtkPow * (0.01f * b.GetTheBestOpt));
								else if (b.GetEquipCategory() == EquipCategory.Armor)
									baseValB = (int)(BaseDefPow * (0.01f * b.GetTheBestOpt));
								else if (b.GetEquipCategory() == EquipCategory.Accessary)
									baseValB = (int)(BaseMaxHp * (0.01f * b.GetTheBestOpt));
							}
							else
							{
								baseValB = b.GetTheBestOpt;
							}

							// Rarity, groupNo, stat value and idx follow in the same order and
							// direction as in the category-first branches.
							if (a.rarity > b.rarity)
							{
								return -1;
							}
							else if (a.rarity < b.rarity)
							{
								return 1;
							}

							if (a.groupNo > b.groupNo)
							{
								return -1;
							}
							else if (a.groupNo < b.groupNo)
							{
								return 1;
							}
							if (baseValA > baseValB)
							{
								return -1;
							}
							else if (baseValA < baseValB)
							{
								return 1;
							}
							else
							{
								return a.idx.CompareTo(b.idx);
							}
						}
					);
				}
				break;
		}
	}

	/// <summary>
	/// Sorts rune icons by TabSortState slot 1. Unlike ItemSort, it reads the direction flag
	/// itself, indexed by SelectedTab rather than by the menu passed to Sort, and each branch has
	/// one comparator per direction.
	/// </summary>
	void RuneSort(ref List<IconManage> SortObj)
	{
		
		// GRADE, ATKPW, DEFPW and MAXHP are handled, and any other SortKind leaves SortObj
		// unchanged.
		switch(TabSortState[1])
		{
			
			case SortKind.GRADE:
				// With the flag false the order is: matched runes first, grade high to low,
				// category by ascending enum value, equipped runes first, RuneEquipPossibleHeroIdx
				// low to high, RuneMainOpt high to low, then idx low to high.
				if(!bSortUpToDownState[((int)SelectedTab)])
				{
					SortObj.Sort
					(
						(a, b) =>
						{
							// Runes whose GetRuneIsMatch is true go ahead of those where it is
							// false. This split comes first in every rune comparator, in both
							// directions.
							if(a.GetRuneIsMatch() == true && b.GetRuneIsMatch() == false)
							{
								return -1;
							}
							else if(a.GetRuneIsMatch() == false && b.GetRuneIsMatch() == true)
							{
								return 1;
							}
							if(a.grade > b.grade)
							{
								return -1;
							}
							else if(a.grade < b.grade)
							{
								return 1;
							}
							// Category compares the RuneCategory enum values as numbers, so this
							// order follows the enum's declared values, not a fixed priority list.
							if(a.GetRuneCategory() < b.GetRuneCategory())
							{
								return -1;
							}
							else if(a.GetRuneCategory() > b.GetRuneCategory())
							{
								return 1;
							}
							// Among runes with the same match state, grade and category, equipped
							// ones (GetRuneEquip true) sort ahead of unequipped ones.
							if(a.GetRuneEquip() == true && b.GetRuneEquip() == false)
							{
								return -1;
							}
							else if(a.GetRuneEquip() == false && b.GetRuneEquip() == true)
							{
								return 1;
							}
							if(a.RuneEquipPossibleHeroIdx < b.RuneEquipPossibleHeroIdx)
							{
								return -1;
							}
							else if(a.RuneEquipPossibleHeroIdx > b.RuneEquipPossibleHeroIdx)
							{
								return 1;
							}
							if(a.RuneMainOpt > b.RuneMainOpt)
							{
								return -1;
							}
							else if(a.RuneMainOpt < b.RuneMainOpt)
							{
								return 1;
							}
							else
							{
								return a.idx.CompareTo(b.idx);
							}
						}
					);
				}
				else
				{
					// The reversed direction flips grade, RuneEquipPossibleHeroIdx, RuneMainOpt
					// and idx. It keeps matched-first, category order and equipped-first
					// unchanged, so the result is not a plain reversal of the default order.
					SortObj.Sort
					(
						(a, b) =>
						{
							if(a.GetRuneIsMatch() == true && b.GetRuneIsMatch() == false)
							{
								return -1;
							}
							else if(a.GetRuneIsMatch() == false && b.GetRuneIsMatch() == true)
							{
								return 1;
							}
							if(a.grade < b.grade)
							{
								return -1;
							}
							else if(a.grade > b.grade)
							{
								return 1;
							}
							if(a.GetRuneCategory() < b.GetRuneCategory())
							{
								return -1;
							}
							else if(a.GetRuneCategory() > b.GetRuneCategory())
							{
								return 1;
							}
							if(a.GetRuneEquip() == true && b.GetRuneEquip() == false)
							{
								return -1;
							}
							else if(a.GetRuneEquip() == false && b.GetRuneEquip() == true)
							{
								return 1;
							}
							if(a.RuneEquipPossibleHeroIdx > b.RuneEquipPossibleHeroIdx)
							{
								return -1;
							}
							else if(a.RuneEquipPossibleHeroIdx < b.RuneEquipPossibleHeroIdx)
							{
								return 1;
							}
							if(a.RuneMainOpt < b.RuneMainOpt)
							{
								return -1;
							}
							else if(a.RuneMainOpt > b.RuneMainOpt)
							{
								return 1;
							}
							else
							{
								// Negating CompareTo makes idx run high to low as the final
								// tie-break in the reversed direction.
								return -a.idx.CompareTo(b.idx);
							}
						}
					);
				}
				break;

			// ATKPW orders by match state, then category by enum value. RuneMainOpt comes next,
			// ahead of equip state, grade and hero index, so within one category the main option
			// value leads.
			case SortKind.ATKPW:
				if(!bSortUpToDownState[((int)SelectedTab)])
				{
					SortObj.Sort
					(
						(a, b) =>
						{
							if(a.GetRuneIsMatch() == true && b.GetRuneIsMatch() == false)
							{
								return -1;
							}
							else if(a.GetRuneIsMatch() == false && b.GetRuneIsMatch() == true)
							{
								return 1;
							}
							if(a.GetRuneCategory() < b.GetRuneCategory())
							{
								return -1;
							}
							else if(a.GetRuneCategory() > b.GetRuneCategory())
							{
								return 1;
							}
							// With the flag false, RuneMainOpt runs high to low, so in the same
							// category and match state a rune with 30 sorts before one with 25.
							if(a.RuneMainOpt > b.RuneMainOpt)
							{
								return -1;
							}
							else if(a.RuneMainOpt < b.RuneMainOpt)
							{
								return 1;
							}
							if(a.GetRuneEquip() == true && b.GetRuneEquip() == false)
							{
								return -1;
							}
							else if(a.GetRuneEquip() == false && b.GetRuneEquip() == true)
							{
								return 1;
							}
							if(a.grade > b.grade)
							{
								return -1;
							}
							else if(a.grade < b.grade)
							{
								return 1;
							}
							if(a.RuneEquipPossibleHeroIdx < b.RuneEquipPossibleHeroIdx)
							{
								return -1;
							}
							else if(a.RuneEquipPossibleHeroIdx > b.RuneEquipPossibleHeroIdx)
							{
								return 1;
							}
							else
							{
								return a.idx.CompareTo(b.idx);
							}
						}
					);
				}
				else
				{
					// Reversed ATKPW keeps match, category and equip order but runs RuneMainOpt,
					// grade, hero index and idx the other way.
					SortObj.Sort
					(
						(a, b) =>
						{
							if(a.GetRuneIsMatch() == true && b.GetRuneIsMatch() == false)
							{
								return -1;
							}
							else if(a.GetRuneIsMatch() == false && b.GetRuneIsMatch() == true)
							{
								return 1;
							}
							if(a.GetRuneCategory() < b.GetRuneCategory())
							{
								return -1;
							}
							else if(a.GetRuneCategory() > b.GetRuneCategory())
							{
								return 1;
							}
							if(a.RuneMainOpt < b.RuneMainOpt)
							{
								return -1;
							}
							else if(a.RuneMainOpt > b.RuneMainOpt)
							{
								return 1;
							}
							if(a.GetRuneEquip() == true && b.GetRuneEquip() == false)
							{
								return -1;
							}
							else if(a.GetRuneEquip() == false && b.GetRuneEquip() == true)
							{
								return 1;
							}
							if(a.grade < b.grade)
							{
								return -1;
							}
							else if(a.grade > b.grade)
							{
								return 1;
							}
							if(a.RuneEquipPossibleHeroIdx > b.RuneEquipPossibleHeroIdx)
							{
								return -1;
							}
							else if(a.RuneEquipPossibleHeroIdx < b.RuneEquipPossibleHeroIdx)
							{
								return 1;
							}
							else
							{
								return -a.idx.CompareTo(b.idx);
							}
						}
					);
				}
				break;

			// DEFPW replaces the numeric category comparison with a fixed priority: DEFENSE, then
			// STAMINA, then ATK, then every other category.
			case SortKind.DEFPW:
				if(!bSortUpToDownState[((int)SelectedTab)])
				{
					SortObj.Sort
					(
						(a, b) =>
						{
							if(a.GetRuneIsMatch() == true && b.GetRuneIsMatch() == false)
							{
								return -1;
							}
							else if(a.GetRuneIsMatch() == false && b.GetRuneIsMatch() == true)
							{
								return 1;
							}
							// Each category is read once into a local because it is tested up to
							// six times in the checks below.
							ServerCommon.Enums.RuneCategory aCategory = a.GetRuneCategory();
							ServerCommon.Enums.RuneCategory bCategory = b.GetRuneCategory();
							if(aCategory == ServerCommon.Enums.RuneCategory.DEFENSE && bCategory != ServerCommon.Enums.RuneCategory.DEFENSE)
							{
								return -1;
							}
							else if(aCategory != ServerCommon.Enums.RuneCategory.DEFENSE && bCategory == ServerCommon.Enums.RuneCategory.DEFENSE)
							{
								return 1;
							}
							if(aCategory == ServerCommon.Enums.RuneCategory.STAMINA && bCategory != ServerCommon.Enums.RuneCategory.STAMINA)
							{
								return -1;
							}
							else if(aCategory != ServerCommon.Enums.RuneCategory.STAMINA && bCategory == ServerCommon.Enums.RuneCategory.STAMINA)
							{
								return 1;
							}
							// Two runes whose categories both lie outside DEFENSE, STAMINA and ATK
							// pass all three checks and are compared by the remaining keys as if
							// they were one category.
							if(aCategory == ServerCommon.Enums.RuneCategory.ATK && bCategory != ServerCommon.Enums.RuneCategory.ATK)
							{
								return -1;
							}
							else if(aCategory != ServerCommon.Enums.RuneCategory.ATK && bCategory == ServerCommon.Enums.RuneCategory.ATK)
							{
								return 1;
							}
							// After category, the keys match ATKPW: RuneMainOpt, equip state,
							// grade, hero index, then idx.
							if(a.RuneMainOpt > b.RuneMainOpt)
							{
								return -1;
							}
							else if(a.RuneMainOpt < b.RuneMainOpt)
							{
								return 1;
							}
							if(a.GetRuneEquip() == true && b.GetRuneEquip() == false)
							{
								return -1;
							}
							else if(a.GetRuneEquip() == false && b.GetRuneEquip() == true)
							{
								return 1;
							}
							if(a.grade > b.grade)
							{
								return -1;
							}
							else if(a.grade < b.grade)
							{
								return 1;
							}
							if(a.RuneEquipPossibleHeroIdx < b.RuneEquipPossibleHeroIdx)
							{
								return -1;
							}
							else if(a.RuneEquipPossibleHeroIdx > b.RuneEquipPossibleHeroIdx)
							{
								return 1;
							}
							else
							{
								return a.idx.CompareTo(b.idx);
							}
						}
					);
				}
				else
				{
					// Reversed DEFPW keeps the same category priority and flips only RuneMainOpt,
					// grade, hero index and idx.
					SortObj.Sort
					(
						(a, b) =>
						{
							if(a.GetRuneIsMatch() == true && b.GetRuneIsMatch() == false)
							{
								return -1;
							}
							else if(a.GetRuneIsMatch() == false && b.GetRuneIsMatch() == true)
							{
								return 1;
							}
							ServerCommon.Enums.RuneCategory aCategory = a.GetRuneCategory();
							ServerCommon.Enums.RuneCategory bCategory = b.GetRuneCategory();
							if(aCategory == ServerCommon.Enums.RuneCategory.DEFENSE && bCategory != ServerCommon.Enums.RuneCategory.DEFENSE)
							{
								return -1;
							}
							else if(aCategory != ServerCommon.Enums.RuneCategory.DEFENSE && bCategory == ServerCommon.Enums.RuneCategory.DEFENSE)
							{
								return 1;
							}
							if(aCategory == ServerCommon.Enums.RuneCategory.STAMINA && bCategory != ServerCommon.Enums.RuneCategory.STAMINA)
							{
								return -1;
							}
							else if(aCategory != ServerCommon.Enums.RuneCategory.STAMINA && bCategory == ServerCommon.Enums.RuneCategory.STAMINA)
							{
								return 1;
							}
							if(aCategory == ServerCommon.Enums.RuneCategory.ATK && bCategory != ServerCommon.Enums.RuneCategory.ATK)
							{
								return -1;
							}
							else if(aCategory != ServerCommon.Enums.RuneCategory.ATK && bCategory == ServerCommon.Enums.RuneCategory.ATK)
							{
								return 1;
							}
							if(a.RuneMainOpt < b.RuneMainOpt)
							{
								return -1;
							}
							else if(a.RuneMainOpt > b.RuneMainOpt)
							{
								return 1;
							}
							if(a.GetRuneEquip() == true && b.GetRuneEquip() == false)
							{
								return -1;
							}
							else if(a.GetRuneEquip() == false && b.GetRuneEquip() == true)
							{
								return 1;
							}
							if(a.grade < b.grade)
							{
								return -1;
							}
							else if(a.grade > b.grade)
							{
								return 1;
							}
							if(a.RuneEquipPossibleHeroIdx > b.RuneEquipPossibleHeroIdx)
							{
								return -1;
							}
							else if(a.RuneEquipPossibleHeroIdx < b.RuneEquipPossibleHeroIdx)
							{
								return 1;
							}
							else
							{
								return -a.idx.CompareTo(b.idx);
							}
						}
					);
				}
				break;

			// MAXHP uses the fixed priority STAMINA, then ATK, then DEFENSE, then any other
			// category, with the same later keys as DEFPW.
			case SortKind.MAXHP:
				if(!bSortUpToDownState[((int)SelectedTab)])
				{
					SortObj.Sort
					(
						(a, b) =>
						{
							if(a.GetRuneIsMatch() == true && b.GetRuneIsMatch() == false)
							{
								return -1;
							}
							else if(a.GetRuneIsMatch() == false && b.GetRuneIsMatch() == true)
							{
								return 1;
							}
							ServerCommon.Enums.RuneCategory aCategory = a.GetRuneCategory();
							ServerCommon.Enums.RuneCategory bCategory = b.GetRuneCategory();
							if(aCategory == ServerCommon.Enums.RuneCategory.STAMINA && bCategory != ServerCommon.Enums.RuneCategory.STAMINA)
							{
								return -1;
							}
							else if(aCategory != ServerCommon.Enums.RuneCategory.STAMINA && bCategory == ServerCommon.Enums.RuneCategory.STAMINA)
							{
								return 1;
							}
							if(aCategory == ServerCommon.Enums.RuneCategory.ATK && bCategory != ServerCommon.Enums.RuneCategory.ATK)
							{
								return -1;
							}
							else if(aCategory != ServerCommon.Enums.RuneCategory.ATK && bCategory == ServerCommon.Enums.RuneCategory.ATK)
							{
								return 1;
							}
							if(aCategory == ServerCommon.Enums.RuneCategory.DEFENSE && bCategory != ServerCommon.Enums.RuneCategory.DEFENSE)
							{
								return -1;
							}
							else if(aCategory != ServerCommon.Enums.RuneCategory.DEFENSE && bCategory == ServerCommon.Enums.RuneCategory.DEFENSE)
							{
								return 1;
							}
							if(a.RuneMainOpt > b.RuneMainOpt)
							{
								return -1;
							}
							else if(a.RuneMainOpt < b.RuneMainOpt)
							{
								return 1;
							}
							if(a.GetRuneEquip() == true && b.GetRuneEquip() == false)
							{
								return -1;
							}
							else if(a.GetRuneEquip() == false && b.GetRuneEquip() == true)
							{
								return 1;
							}
							if(a.grade > b.grade)
							{
								return -1;
							}
							else if(a.grade < b.grade)
							{
								return 1;
							}
							if(a.RuneEquipPossibleHeroIdx < b.RuneEquipPossibleHeroIdx)
							{
								return -1;
							}
							else if(a.RuneEquipPossibleHeroIdx > b.RuneEquipPossibleHeroIdx)
							{
								return 1;
							}
							else
							{
								return a.idx.CompareTo(b.idx);
							}
						}
					);
				}
				else
				{
					// Reversed MAXHP keeps match state, the STAMINA, ATK, DEFENSE priority and
					// equipped-first, and flips the remaining keys.
					SortObj.Sort
					(
						(a, b) =>
						{
							if(a.GetRuneIsMatch() == true && b.GetRuneIsMatch() == false)
							{
								return -1;
							}
							else if(a.GetRuneIsMatch() == false && b.GetRuneIsMatch() == true)
							{
								return 1;
							}
							ServerCommon.Enums.RuneCategory aCategory = a.GetRuneCategory();
							ServerCommon.Enums.RuneCategory bCategory = b.GetRuneCategory();
							if(aCategory == ServerCommon.Enums.RuneCategory.STAMINA && bCategory != ServerCommon.Enums.RuneCategory.STAMINA)
							{
								return -1;
							}
							else if(aCategory != ServerCommon.Enums.RuneCategory.STAMINA && bCategory == ServerCommon.Enums.RuneCategory.STAMINA)
							{
								return 1;
							}
							if(aCategory == ServerCommon.Enums.RuneCategory.ATK && bCategory != ServerCommon.Enums.RuneCategory.ATK)
							{
								return -1;
							}
							else if(aCategory != ServerCommon.Enums.RuneCategory.ATK && bCategory == ServerCommon.Enums.RuneCategory.ATK)
							{
								return 1;
							}
							if(aCategory == ServerCommon.Enums.RuneCategory.DEFENSE && bCategory != ServerCommon.Enums.RuneCategory.DEFENSE)
							{
								return -1;
							}
							else if(aCategory != ServerCommon.Enums.RuneCategory.DEFENSE && bCategory == ServerCommon.Enums.RuneCategory.DEFENSE)
							{
								return 1;
							}
							if(a.RuneMainOpt < b.RuneMainOpt)
							{
								return -1;
							}
							else if(a.RuneMainOpt > b.RuneMainOpt)
							{
								return 1;
							}
							if(a.GetRuneEquip() == true && b.GetRuneEquip() == false)
							{
								return -1;
							}
							else if(a.GetRuneEquip() == false && b.GetRuneEquip() == true)
							{
								return 1;
							}
							if(a.grade < b.grade)
							{
								return -1;
							}
							else if(a.grade > b.grade)
							{
								return 1;
							}
							if(a.RuneEquipPossibleHeroIdx > b.RuneEquipPossibleHeroIdx)
							{
								return -1;
							}
							else if(a.RuneEquipPossibleHeroIdx < b.RuneEquipPossibleHeroIdx)
							{
								return 1;
							}
							else
							{
								// The last tie-break of the reversed branch runs idx high to low.
								return -a.idx.CompareTo(b.idx);
							}
						}
					);
				}
				break;
		}

		
	}
}
