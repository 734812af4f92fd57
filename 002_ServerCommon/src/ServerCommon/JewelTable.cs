/*
 * Defines jewel data rows and a table that joins them by key with linear List.Find scans. A jidx
 * leads to a base row, whose grade selects a grade row and whose enchant_index plus a rank selects
 * the experience needed. Option rows are keyed by optidx and enchant step. An option's text comes
 * through its rule's optexplainidx and is formatted with that step's value. Localized name and
 * explain text follow ServerCommonProperties.country and fall back to the US column.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ServerCommon
{
	namespace DataTables
	{
		public class JewelBaseInfo
		{
			public int		jidx;
			public int		group_idx;
			public int		grade;
			public int		optgroupidx;
			public int		enchant_index;
			
			public string	g_index;
			public string	nameKR;
			public string	nameUS;
			public string	nameJP;
			public string	nameCN;
			public string	nameTW;
			public string	nameDE;
			public string	nameFR;
			public string	nameRU;
			public string	namePT;
			public string	nameES;
			public string	nameID;
			public string	nameVN;
			public string	nameIR;
			public string	nameMY;
			/// <summary>
			/// Reads the country setting on every call. Any code not listed, US included, yields
			/// nameUS.
			/// </summary>
			public string name
			{
				get
				{	
					switch (ServerCommonProperties.country) {
						case "KR":
							return nameKR;
						case "JP":
							return nameJP;
						case "CN":
							return nameCN;
						case "TW":
							return nameTW;
						case "DE":
							return nameDE;
						case "FR":
							return nameFR;
						case "RU":
							return nameRU;
						case "PT":
							return namePT;
						case "ES":
							return nameES;
						case "ID":
							return nameID;
						case "VN":
							return nameVN;
						case "IR":
							return nameIR;
						case "MY":
							return nameMY;
						default:
							return nameUS;
						}
				}
			}
		}
		
		
		public class JewelGradeInfo
		{
			public int		grade;
			public int		sell_gold;
			public int		enchant_exp;
			public int		enchant_rtype;
			public int		enchant_v1;
			public int		composition_rtype;
			public int		composition_v1;
			public int		evolution_rtype;
			public int		evolution_v1;
		}
		
		public class JewelOptionRule
		{
			public int		optgroupidx;
			public string	opt_type;
			public int		optidx;
			public int		optexplainidx;
		}
		
		public class JewelOptionInfo
		{
			public int		optidx;			
			public int		enchantstep;	
			
			public string	cua_attr;		
			public string	mod_attr;		
			
			public int		value;			
			public int		DecimalPoint;	
			
			/// <summary>
			/// True only when DecimalPoint equals 1; GetOptionValue then reads value as hundredths.
			/// </summary>
			public bool bDecimalPoint
			{
				get { return( DecimalPoint == 1 ); }
			}
			
			/// <summary>
			/// Adds value directly to the cua_attr field of _cua. It then adds value/100 to the
			/// mod_attr field of a fresh mods object and applies that object's three rates to
			/// _base's stats, each truncated to int. Example, assuming the fresh rate starts at 0:
			/// value 500 on atkPWRate gives a rate of 5, so a base atkPW of 1000 adds about 50 to
			/// _cua.atkPW.
			/// </summary>
			public void AddOptionValue( CombatUnitAbilities _cua, CombatUnitAbilities _base )
			{
				AddCombatUnitAbilities( _cua );
				
				CombatUnitAbilityMods modCua = new CombatUnitAbilityMods();
				AddCombatUnitAbilityMods( modCua );
				
				_cua.atkPW += (int)( _base.atkPW * modCua.atkPWRate * 0.01f );
				_cua.defPW += (int)( _base.defPW * modCua.defPWRate * 0.01f );
				_cua.maxHp += (int)( _base.maxHp * modCua.maxHPRate * 0.01f );
			}
			
			/// <summary>
			/// GetField only sees public instance fields, so cua_attr must match a field name
			/// exactly, including case, or nothing is added. The unboxing cast throws unless that
			/// field is an int.
			/// </summary>
			private void	AddCombatUnitAbilities( CombatUnitAbilities _cua )
			{
				if( _cua == null )
					return;
				
				System.Type					cuaType = typeof(CombatUnitAbilities);
				System.Reflection.FieldInfo	field = cuaType.GetField( cua_attr );
				
				if( field == null )
					return;
				
				object		obj = field.GetValue( _cua );
				if( obj == null )
					return;
				
				field.SetValue( _cua, this.value + (int)obj );
			}
			
			/// <summary>
			/// Here value counts as hundredths before it is added, and the field must hold a float
			/// for the unboxing cast to succeed.
			/// </summary>
			private void	AddCombatUnitAbilityMods( CombatUnitAbilityMods _mod )
			{
				if( _mod == null )
					return;
				
				System.Type					modType = typeof(CombatUnitAbilityMods);
				System.Reflection.FieldInfo	field = modType.GetField( mod_attr );
				
				if( field == null )
					return;
				
				object		obj = field.GetValue( _mod );
				if( obj == null )
					return;
				
				float fValue = this.value * 0.01f;
				
				field.SetValue( _mod, fValue + (float)obj );
			}
		}
		
		public class JewelOptionExplain
		{
			public int		optexplainidx;
			public string	explainKR;
			public string	explainUS;
			public string	explainJP;
			public string	explainCN;
			public string	explainTW;
			public string	explainDE;
			public string	explainFR;
			public string	explainRU;
			public string	explainPT;
			public string	explainES;
			public string	explainID;
			public string	explainVN;
			public string	explainIR;
			public string	explainMY;
			
			public string explain
			{
				get
				{	
					switch (ServerCommonProperties.country) {
						case "KR":
							return explainKR;
						case "JP":
							return explainJP;
						case "CN":
							return explainCN;
						case "TW":
							return explainTW;
						case "DE":
							return explainDE;
						case "FR":
							return explainFR;
						case "RU":
							return explainRU;
						case "PT":
							return explainPT;
						case "ES":
							return explainES;
						case "ID":
							return explainID;
						case "VN":
							return explainVN;
						case "IR":
							return explainIR;
						case "MY":
							return explainMY;
						default:
							return explainUS;
					}
				}
			}
		}
		
		public class JewelEnchantInfo
		{
			public int		enchant_index;
			public int		rank;
			public int		needexp;
		}
		
		public class JewelSlotOpenCost
		{
			public int		slotcnt;
			public int		rtype;
			public int		v1;
			public int		v2;
		}
		
		public class JewelTable
		{
			public List<JewelBaseInfo>			jewelinfo;
			public List<JewelGradeInfo>			gradeinfo;
			public List<JewelOptionRule>		optrule;
			public List<JewelOptionInfo>		optinfo;
			public List<JewelOptionExplain>		optexplain;
			public List<JewelEnchantInfo>		enchant;
			public List<JewelSlotOpenCost>		equipslotcost;

			public JewelTable()
			{
				jewelinfo		= new List<JewelBaseInfo>();
				gradeinfo		= new List<JewelGradeInfo>();
				optrule			= new List<JewelOptionRule>();
				optinfo			= new List<JewelOptionInfo>();
				optexplain		= new List<JewelOptionExplain>();
				enchant			= new List<JewelEnchantInfo>();
				equipslotcost	= new List<JewelSlotOpenCost>();
			}

			/// <summary>
			/// Casts group_idx to JewelType; an unknown jidx gives NONE.
			/// </summary>
			public JewelType GetJewelType(int _jidx)
			{
				JewelBaseInfo		info = jewelinfo.Find( row => row.jidx == _jidx );
				if( info != null )
					return	(JewelType)info.group_idx;
				else
					return JewelType.NONE;
			}
			
			public JewelBaseInfo FindJewelBaseInfo(int _jidx)
			{
				return jewelinfo.Find( row => row.jidx == _jidx );
			}

			/// <summary>
			/// Two-step lookup: the base row by jidx, then the first grade row with the same grade.
			/// Returns null if either is missing.
			/// </summary>
			public JewelGradeInfo FindJewelGradeInfo(int _jidx)
			{
				JewelBaseInfo		baseinfo = jewelinfo.Find( row => row.jidx == _jidx );
				if( baseinfo == null )
					return null;

				return gradeinfo.Find( row => row.grade == baseinfo.grade );
			}

			public JewelOptionInfo FindJewelOptionInfo(int _optidx, int _encStep)
			{
				return optinfo.Find( row => row.optidx == _optidx && row.enchantstep == _encStep );
			}
			
			/// <summary>
			/// Returns 0 when no row exists for this option and step. With DecimalPoint 1, a stored
			/// 1234 becomes 12.34 after rounding to two places; otherwise it stays 1234.
			/// </summary>
			public float GetOptionValue(int _optidx, int _encStep)
			{
				JewelOptionInfo info = FindJewelOptionInfo( _optidx, _encStep );
				if( info == null )
					return 0f;
				
				float fValue = 0f;
				if( info.bDecimalPoint )
					fValue = (float)System.Math.Round( (double)( info.value / 100f ), 2 );
				else
					fValue = (float)info.value;
				
				
				return fValue;
			}
			
			/// <summary>
			/// The first rule with this optidx wins. An empty string comes back when either the
			/// rule or its explain row is missing.
			/// </summary>
			public string GetOptionExplain(int _optidx)
			{
				JewelOptionRule   orPtr = optrule.Find( row => row.optidx == _optidx );
				if( orPtr == null )
					return string.Empty;
				
				JewelOptionExplain   oePtr = optexplain.Find( row => row.optexplainidx == orPtr.optexplainidx );
				if( oePtr == null )
					return string.Empty;
				
				return oePtr.explain;
			}
			
			/// <summary>
			/// The explain text serves as a string.Format pattern with the option value as argument
			/// 0. For example, "{0}% attack" with 12.34 gives "12.34% attack".
			/// </summary>
			public string GetOptionExplain( int _optidx, int _encStep )
			{
				return string.Format( GetOptionExplain( _optidx ), GetOptionValue(_optidx, _encStep)  );
			}

			/// <summary>
			/// Narrows the rows to this enchant_index first, then takes the first with a matching
			/// rank, or null.
			/// </summary>
			public JewelEnchantInfo FindJewelEnchantInfo(int _encidx, int _enccnt)
			{
				return enchant.FindAll( row => row.enchant_index == _encidx ).Find( row => row.rank == _enccnt );
			}
			
			/// <summary>
			/// Returns 0 both for an unknown jewel and for a step without an enchant row, so
			/// callers cannot tell the two apart.
			/// </summary>
			public int GetNeedEnchantExp( int _jidx, int _encStep )
			{
				JewelBaseInfo info = FindJewelBaseInfo( _jidx );
				if( info == null )
					return 0;

				JewelEnchantInfo info2 = FindJewelEnchantInfo( FindJewelBaseInfo(_jidx).enchant_index, _encStep );
				if( info2 == null )
					return 0;

				return info2.needexp;
			}

			public JewelSlotOpenCost FindJewelSlotOpenCost(int _slotcnt)
			{
				return equipslotcost.Find( row => row.slotcnt == _slotcnt );
			}
		}
	}
}
