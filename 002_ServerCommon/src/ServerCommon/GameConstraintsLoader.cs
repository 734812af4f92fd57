/*
 * Copies named settings from the two node lists onto GameConstraints' public static fields, using
 * reflection. The list nodes are applied first and the shop nodes second, so a shop node
 * overwrites a list node that has the same cname. Each trimmed cname picks a field. An Int32 field
 * gets the trimmed value parsed as an int, and any other field gets the raw string. When a node
 * names no field, or its value won't parse or set, the empty catch skips it.
 */
namespace ServerCommon
{
	using UnityEngine;
	using System.Collections.Generic;

	using System.Xml.Serialization;

	using System.Reflection;
	using ServerCommon.DataTables;

	public class GameConstraintsLoader
	{
		public class Node
		{
			public int idx;
			public string cname;
			public string values;
		}

		public List<Node> list = new List<Node>();
		public List<Node> shop = new List<Node>();

		public void MappingToGameConstraints()
		{
			int count = GameConstraints.Shop_PickHeroByGemLuckCnt;

			foreach (Node node in this.list) {
				try {
					System.Type t = typeof(GameConstraints);
					if (t != null) {
						BindingFlags f = System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static;
						System.Reflection.FieldInfo fi = t.GetField( node.cname.Trim(),f);

						if (fi != null) {
							// The match uses the type's short name, so only int fields are parsed.
							// For any other non-string field, SetValue throws, and the catch below
							// swallows the error.
							switch (fi.FieldType.Name) {
								case "Int32":
									fi.SetValue (null, int.Parse (node.values.Trim ()));
									break;
								default:
									fi.SetValue (null, node.values);
									break;
							}
						}
					}
				} catch {
				}
			}

			foreach (Node node in this.shop) {
				try {
					System.Type t = typeof(GameConstraints);
					if (t != null) {
						BindingFlags f = System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static;
						System.Reflection.FieldInfo fi = t.GetField (node.cname.Trim (), f);

						if (fi != null) {
							switch (fi.FieldType.Name) {
								case "Int32":
									fi.SetValue (null, int.Parse (node.values.Trim ()));
									break;
								default:
									fi.SetValue (null, node.values);
									break;
							}
						}

					}
				} catch {
				}
			}

		}




	}




}
