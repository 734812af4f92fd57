/*
 * Result holding the item capacity and an item list that starts empty.
 */
using System.Collections.Generic;

namespace ServerCommon
{
	public class GetItemListResultParameter
	{
		public int itemMaxCapacity;
		public List<EquipItemContext> items = new List<EquipItemContext>();
	}
}
