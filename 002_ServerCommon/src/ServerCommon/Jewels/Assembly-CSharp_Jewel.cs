/*
 * Jewel state and the jewel request and result shapes. JewelPrime holds one jewel's fields and its
 * option list. GetJewelOption looks up an option by type, and CopyFrom makes a copy whose options
 * are new JewelOptionDesc objects. Requests name jewels by manidx values (a long or Numeric64
 * lists) and equipment by eq_manidx with slotno. Most results return a FinanceParameter, and some
 * also return an EquipItemContext or JewelPrime.
 */
using System.Collections.Generic;
using ServerCommon.Enums;

namespace ServerCommon.Jewels
{
  public class JewelPrime
  {
    public long manidx;
    public int jidx;
    public int exp;
    public int ent_st;
    public long eq_manidx;
    public short tlock;
    public List<JewelOptionDesc> optlist = new List<JewelOptionDesc>();
    /// <summary>
    /// List.Find returns the first option whose type matches, or null when none does; if two
    /// options share a type, only the first is ever returned.
    /// </summary>
    public JewelOptionDesc GetJewelOption(JewelApplyType _type)
    {
      return optlist.Find(row => row.type == _type);
    }

    /// <summary>
    /// Copies the scalar fields, then always replaces optlist with a new list holding new nodes, so
    /// the two objects never share options. A null right.optlist yields an empty list, not null.
    /// Example: if right has two options, the copy gets two new nodes, and later changing right's
    /// idx does not affect the copy. A null right throws at the first assignment.
    /// </summary>
    public void CopyFrom(JewelPrime right)
    {
      manidx = right.manidx;
      jidx = right.jidx;
      exp = right.exp;
      ent_st = right.ent_st;
      eq_manidx = right.eq_manidx;
      tlock = right.tlock;
      optlist = new List<JewelOptionDesc>();
      if (right.optlist != null)
      {
        foreach (var node in right.optlist)
        {
          var newNode = new JewelOptionDesc(node.type, node.idx);
          optlist.Add(newNode);
        }
      }
    }
  }

  public class JewelOptionDesc
  {
    public JewelApplyType type;
    public int idx;
    /// <summary>
    /// This is the only constructor, so new JewelOptionDesc() with no arguments does not compile;
    /// both type and idx must be given.
    /// </summary>
    public JewelOptionDesc(JewelApplyType type, int idx)
    {
      this.type = type;
      this.idx = idx;
    }

    /// <summary>
    /// Overwrites both fields in place and keeps this object, unlike JewelPrime.CopyFrom, which
    /// replaces its list.
    /// </summary>
    public void CopyFrom(JewelOptionDesc right)
    {
      type = right.type;
      idx = right.idx;
    }
  }

  public class Equip_OpenJewelSlotRequestParameter : ClientProtocolGenenal
  {
    public long eq_manidx;
    public int slotno;
  }

  public class Equip_OpenJewelSlotResultParameter
  {
    public int slotno;
    public EquipItemContext equip = new EquipItemContext();
    public FinanceParameter finance = new FinanceParameter();
  }

  public class Jewel_SetInSlotRequestParameter : ClientProtocolGenenal
  {
    public long jewel_manidx;
    public long eq_manidx;
    public int slotno;
  }

  public class Jewel_SetInSlotResultParameter
  {
    public EquipItemContext equip = new EquipItemContext();
  }

  public class Jewel_RemoveFromSlotRequestParameter : ClientProtocolGenenal
  {
    public long eq_manidx;
    public int slotno;
  }

  public class Jewel_RemoveFromSlotResultParameter
  {
    public EquipItemContext equip = new EquipItemContext();
    public JewelPrime addJewel = new JewelPrime();//탈착한 보석
    public FinanceParameter finance = new FinanceParameter();
  }

  public class Jewel_CompositionRequestParameter : ClientProtocolGenenal
  {
    public List<Numeric64> consumejewellist = new List<Numeric64>();
  }

  public class Jewel_CompositionResultParameter
  {
    public JewelPrime jewel = new JewelPrime();
    public FinanceParameter finance = new FinanceParameter();
  }

  public class Jewel_EvolutionRequestParameter : ClientProtocolGenenal
  {
    public long targetjewel;
    public bool bProtocolDailyActiveLimitOn;
    public List<Numeric64> consumejewellist = new List<Numeric64>();
  }

  public class Jewel_EvolutionResultParameter
  {
    /// <summary>
    /// Not created with the instance, so it is null until assigned, unlike the jewel and finance
    /// fields beside it.
    /// </summary>
    public ProtocolDailyActiveLimitContext limit;
    public JewelPrime jewel = new JewelPrime();
    public FinanceParameter finance = new FinanceParameter();
  }

  public class Jewel_EnchantRequestParameter : ClientProtocolGenenal
  {
    public long targetjewel;
    public List<Numeric64> consumejewellist = new List<Numeric64>();
  }

  public class Jewel_EnchantResultParameter
  {
    public JewelPrime jewel = new JewelPrime();
    public FinanceParameter finance = new FinanceParameter();
  }

  public class Jewel_SellRequestParameter : ClientProtocolGenenal
  {
    public List<Numeric64> selljewellist = new List<Numeric64>();
  }

  public class Jewel_SellResultParameter
  {
    public FinanceParameter finance = new FinanceParameter();
  }

  public class Jewel_ExpandCabinetRequestParameter : ClientProtocolGenenal
  {
  }

  public class Jewel_ExpandCabinetResultParameter
  {
    public int jewelMaxCapacity;
    public FinanceParameter finance = new FinanceParameter();
  }

  public class Jewel_LockSwitchRequestParameter : ClientProtocolGenenal
  {
    public long jewelmanidx;
    public short tlock;
  }

  public class Jewel_LockSwitchResultParameter
  {
    public long jewelmanidx;
    /// <summary>
    /// Same names and short type as the request, so the result can be matched back to the request
    /// by jewelmanidx.
    /// </summary>
    public short tlock;
  }

  public class SellEquippedJewelRequestParameter : ClientProtocolGenenal
  {
    public long eq_manidx;
    public int slotno;
  }

  public class SellEquippedJewelResultParameter
  {
    public EquipItemContext equip = new EquipItemContext(); 
    public FinanceParameter finance = new FinanceParameter();

    /// <summary>
    /// Starts empty, and it is the only list in this file's results.
    /// </summary>
    public List<Numeric32> successMissionList = new List<Numeric32>();
  }
}
