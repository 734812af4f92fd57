/*
 * Holds one table's Imbuecost rows in a public list that starts empty, so callers never see it
 * null.
 */
using UnityEngine;
using System.Collections.Generic;

namespace	ServerCommon{
namespace	DataTables{

	//////////////////////////////////////////////////////////////////////////
	//
	// AwakeningEquipEffectTable
	//
	//////////////////////////////////////////////////////////////////////////
	public class AwakeningEquipEffectTable
	{
		public List<Imbuecost>		imbuecost = new List<Imbuecost>();
	}

}
}
