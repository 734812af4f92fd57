/*
 * Defines the row and catalog types behind hero, equipment, rune and pet collections. Row types
 * carry one text column per language and a property that picks a column by
 * ServerCommonProperties.country at every read, falling back to the US column for unlisted codes.
 * Catalog types pair a CollectionCatalogInfo header, which starts null, with a list of entry nodes
 * that starts empty. The hero set catalog extends the hero catalog with reward flags. There are no
 * lookup methods; the types only hold data.
 */
namespace ServerCommon.DataTables
{
public class HeroRaceCollectionNode
{
	// Attributes
	public int groupno;
	public int heroidx;
	public int arrayNo;
	public int herohide;
	public string heroStoryKR;
	public string heroStoryUS;
	public string heroStoryJP;
	public string heroStoryCN;
	public string heroStoryTW;
	public string heroStoryDE;
	public string heroStoryFR;
	public string heroStoryRU;
	public string heroStoryES;
	public string heroStoryPT;
	public string heroStoryID;
	public string heroStoryVN;
	public string heroStoryIR;
	public string heroStoryMY;

	/// <summary>
	/// Returns the story column for the current country value. A null or empty column is returned
	/// as is, with no fallback to heroStoryUS.
	/// </summary>
	public string heroStory
	{
		get
		{
			switch (ServerCommonProperties.country)
			{
			case "KR": return this.heroStoryKR;
			case "JP": return this.heroStoryJP;
			case "CN": return this.heroStoryCN;
			case "TW": return this.heroStoryTW;
			case "DE": return this.heroStoryDE;
			case "FR": return this.heroStoryFR;
			case "RU": return this.heroStoryRU;
			case "ES": return this.heroStoryES;
			case "PT": return this.heroStoryPT;
			case "ID": return this.heroStoryID;
			case "VN": return this.heroStoryVN;
			case "IR": return this.heroStoryIR;
			case "MY": return this.heroStoryMY;

			default:
				return this.heroStoryUS;
			}
		}
	}
}

/// <summary>
/// Equipment collection row; EquipCollectionCatalog.EquipNode.jewelInfo holds a reference of this
/// type.
/// </summary>
public class EquipCommonCollectionInfo
{
	// Attributes
	public int groupno;
	public string icon;
	public int grade;
	public string namesKR;
	public string namesUS;
	public string namesJP;
	public string namesCN;
	public string namesTW;
	public string namesDE;
	public string namesFR;
	public string namesRU;
	public string namesES;
	public string namesPT;
	public string namesID;
	public string namesVN;
	public string namesIR;
	public string namesMY;
	public int rarity;
	public int itmgroupno;
	public int arrayNo;

	/// <summary>
	/// Same country switch as heroStory. Codes compare case-sensitively, so "kr" returns namesUS.
	/// </summary>
	public string names
	{
		get
		{
			switch (ServerCommonProperties.country)
			{
			case "KR": return this.namesKR;
			case "JP": return this.namesJP;
			case "CN": return this.namesCN;
			case "TW":return this.namesTW;
			case "DE": return this.namesDE;
			case "FR": return this.namesFR;
			case "RU": return this.namesRU;
			case "ES": return this.namesES;
			case "PT": return this.namesPT;
			case "ID": return this.namesID;
			case "VN": return this.namesVN;
			case "IR": return this.namesIR;
			case "MY": return this.namesMY;

			default:
				return this.namesUS;
			}
		}
	}
}

/// <summary>
/// Rune collection row; arrayno is spelled in lowercase here, unlike arrayNo in the neighbouring
/// row types.
/// </summary>
public class RuneCommonCollectionInfo
{
	// Attributes
	public int groupno;
	public string icon;
	public int mainAbilityIdx;
	public int limithero;
	public int arrayno;
	public string namesKR;
	public string namesUS;
	public string namesJP;
	public string namesCN;
	public string namesTW;
	public string namesDE;
	public string namesFR;
	public string namesRU;
	public string namesES;
	public string namesPT;
	public string namesID;
	public string namesVN;
	public string namesIR;
	public string namesMY;
	
	public string names
	{
		get
		{
			switch (ServerCommonProperties.country)
			{
			case "KR": return this.namesKR;
			case "JP": return this.namesJP;
			case "CN": return this.namesCN;
			case "TW":return this.namesTW;
			case "DE": return this.namesDE;
			case "FR": return this.namesFR;
			case "RU": return this.namesRU;
			case "ES": return this.namesES;
			case "PT": return this.namesPT;
			case "ID": return this.namesID;
			case "VN": return this.namesVN;
			case "IR": return this.namesIR;
			case "MY": return this.namesMY;

			default:
				return this.namesUS;
			}
		}
	}
}

/// <summary>
/// Pet counterpart of HeroRaceCollectionNode, with petidx and pethide in place of the hero fields
/// and the same localized story lookup.
/// </summary>
public class PetCollectionInfo
{
	// Attributes
	public int groupno;
	public int petidx;
	public int arrayNo;
	public int pethide;
	public string petStoryKR;
	public string petStoryUS;
	public string petStoryJP;
	public string petStoryCN;
	public string petStoryTW;
	public string petStoryDE;
	public string petStoryFR;
	public string petStoryRU;
	public string petStoryES;
	public string petStoryPT;
	public string petStoryID;
	public string petStoryVN;
	public string petStoryIR;
	public string petStoryMY;

	public string petStory
	{
		get
		{
			switch (ServerCommonProperties.country)
			{
			case "KR": return this.petStoryKR;
			case "JP": return this.petStoryJP;
			case "CN": return this.petStoryCN;
			case "TW": return this.petStoryTW;
			case "DE": return this.petStoryDE;
			case "FR": return this.petStoryFR;
			case "RU": return this.petStoryRU;
			case "ES": return this.petStoryES;
			case "PT": return this.petStoryPT;
			case "ID": return this.petStoryID;
			case "VN": return this.petStoryVN;
			case "IR": return this.petStoryIR;
			case "MY": return this.petStoryMY;

			default:
				return this.petStoryUS;
			}
		}
	}
}

/// <summary>
/// Header type used by every catalog type in this namespace, either directly or by inheritance; its
/// fields are stored as given with no checks.
/// </summary>
public class CollectionCatalogInfo
{
	// Attributes
	public CollectionCategory cate;
	public int colsubid;
	public string setname;
	public int relatedno;
	/// <summary>
	/// Created together with the header, so reward is non-null until something assigns null to it.
	/// </summary>
	public RewardValueDesc reward = new RewardValueDesc();
}

/// <summary>
/// Hero catalog made of a header that starts null, which must be assigned before its fields are
/// read, and a hero entry list that starts empty.
/// </summary>
public class HeroCommonCollectionCatalog
{
	// Attributes
	public CollectionCatalogInfo cataloginfo = null;
	
	public System.Collections.Generic.List<HeroNode> herolist = new System.Collections.Generic.List<HeroNode>();
	
	/// <summary>
	/// got, maxlv and bnew are bytes, so each holds 0 to 255.
	/// </summary>
	public class HeroNode
	{
		public int heroidx;
		public int grade;
		public byte got;
		public byte maxlv;
		public byte bnew;
		public int arrayNo;
	}
}

/// <summary>
/// Inherits the header and hero list and adds two reward flags that start false. Code that takes a
/// HeroCommonCollectionCatalog also accepts this type.
/// </summary>
public class HeroSetCollectionCatalog : HeroCommonCollectionCatalog
{
	public bool bCanTakeReward = false;
	public bool bTakedReward = false;
}

/// <summary>
/// Equipment catalog with its reward flags declared directly, both false by default, and a header
/// that starts null.
/// </summary>
public class EquipCollectionCatalog
{
	// Attributes
	public CollectionCatalogInfo cataloginfo = null;
	public bool bCanTakeReward;
	public bool bTakedReward;
	
	public System.Collections.Generic.List<EquipNode> equiplist = new System.Collections.Generic.List<EquipNode>();
	
	// ====> 확장된 구조
	public class EquipNode
	{
		/// <summary>
		/// Fields of a new EquipNode start null or false, including asetinfo, jewelInfo and
		/// seteffectinfo. Code that builds nodes must set the list and reference fields before they
		/// are read.
		/// </summary>
		public EquipItemAbility basicInfo;
		public bool bJewel;
		public EquipCommonCollectionInfo jewelInfo;
		public bool bSet;
		public System.Collections.Generic.List<int> asetinfo;
		public SetItemEffect seteffectinfo;
		public int arrayNo;
	}
}

public class RarityEquipsNeedsNode
{
	public int udix;
	public int needitemidx;
}

/// <summary>
/// Equipment collection tab row holding a tab and a group, each with its own index and localized
/// name columns. tabname and groupname pick their columns separately by the same country value.
/// </summary>
public class EquipCollectionExNode
{
	// Attributes
	public int tabidx;
	public string tabnameKR;
	public string tabnameUS;
	public string tabnameJP;
	public string tabnameCN;
	public string tabnameTW;
	public string tabnameDE;
	public string tabnameFR;
	public string tabnameRU;
	public string tabnameES;
	public string tabnamePT;
	public string tabnameID;
	public string tabnameVN;
	public string tabnameIR;
	public string tabnameMY;

	public int groupno;
	public string groupnameKR;
	public string groupnameUS;
	public string groupnameJP;
	public string groupnameCN;
	public string groupnameTW;
	public string groupnameDE;
	public string groupnameFR;
	public string groupnameRU;
	public string groupnameES;
	public string groupnamePT;
	public string groupnameID;
	public string groupnameVN;
	public string groupnameIR;
	public string groupnameMY;

	public int equilistgroupno;
	/// <summary>
	/// bJewel is an int here, unlike the bool field of the same name in EquipNode. C# does not
	/// convert between the two implicitly.
	/// </summary>
	public int bJewel;
	
	public string tabname
	{
		get
		{
			switch (ServerCommonProperties.country)
			{
			case "KR": return this.tabnameKR;
			case "JP": return this.tabnameJP;
			case "CN": return this.tabnameCN;
			case "TW":return this.tabnameTW;
			case "DE": return this.tabnameDE;
			case "FR": return this.tabnameFR;
			case "RU": return this.tabnameRU;
			case "ES": return this.tabnameES;
			case "PT": return this.tabnamePT;
			case "ID": return this.tabnameID;
			case "VN": return this.tabnameVN;
			case "IR": return this.tabnameIR;
			case "MY": return this.tabnameMY;
				
			default:
				return this.tabnameUS;
			}
		}
	}
	
	public string groupname
	{
		get
		{
			switch (ServerCommonProperties.country)
			{
			case "KR": return this.groupnameKR;
			case "JP": return this.groupnameJP;
			case "CN": return this.groupnameCN;
			case "TW":return this.groupnameTW;
			case "DE": return this.groupnameDE;
			case "FR": return this.groupnameFR;
			case "RU": return this.groupnameRU;
			case "ES": return this.groupnameES;
			case "PT": return this.groupnamePT;
			case "ID": return this.groupnameID;
			case "VN": return this.groupnameVN;
			case "IR": return this.groupnameIR;
			case "MY": return this.groupnameMY;
				
				default:
				return this.groupnameUS;
			}
		}
	}
}

/// <summary>
/// Hero counterpart of EquipCollectionExNode, with herogrouplistno in place of equilistgroupno and
/// no jewel field.
/// </summary>
public class HeroCollectionExNode
{
	// Attributes
	public int tabidx;
	public string tabnameKR;
	public string tabnameUS;
	public string tabnameJP;
	public string tabnameCN;
	public string tabnameTW;
	public string tabnameDE;
	public string tabnameFR;
	public string tabnameRU;
	public string tabnameES;
	public string tabnamePT;
	public string tabnameID;
	public string tabnameVN;
	public string tabnameIR;
	public string tabnameMY;

	public int groupno;
	public string groupnameKR;
	public string groupnameUS;
	public string groupnameJP;
	public string groupnameCN;
	public string groupnameTW;
	public string groupnameDE;
	public string groupnameFR;
	public string groupnameRU;
	public string groupnameES;
	public string groupnamePT;
	public string groupnameID;
	public string groupnameVN;
	public string groupnameIR;
	public string groupnameMY;
	
	public int herogrouplistno;
	
	/// <summary>
	/// Returns tabnameUS for any country code without its own case, including null. Otherwise it
	/// returns the chosen column as stored, even when it is empty.
	/// </summary>
	public string tabname
	{
		get
		{
			switch (ServerCommonProperties.country)
			{
			case "KR": return this.tabnameKR;
			case "JP": return this.tabnameJP;
			case "CN": return this.tabnameCN;
			case "TW":return this.tabnameTW;
			case "DE": return this.tabnameDE;
			case "FR": return this.tabnameFR;
			case "RU": return this.tabnameRU;
			case "ES": return this.tabnameES;
			case "PT": return this.tabnamePT;
			case "ID": return this.tabnameID;
			case "VN": return this.tabnameVN;
			case "IR": return this.tabnameIR;
			case "MY": return this.tabnameMY;
				
			default:
				return this.tabnameUS;
			}
		}
	}
	
	public string groupname
	{
		get
		{
			switch (ServerCommonProperties.country)
			{
			case "KR": return this.groupnameKR;
			case "JP": return this.groupnameJP;
			case "CN": return this.groupnameCN;
			case "TW":return this.groupnameTW;
			case "DE": return this.groupnameDE;
			case "FR": return this.groupnameFR;
			case "RU": return this.groupnameRU;
			case "ES": return this.groupnameES;
			case "PT": return this.groupnamePT;
			case "ID": return this.groupnameID;
			case "VN": return this.groupnameVN;
			case "IR": return this.groupnameIR;
			case "MY": return this.groupnameMY;
				
			default:
				return this.groupnameUS;
			}
		}
	}
}

/// <summary>
/// Rune catalog made of a header that starts null and a RuneNode list that starts empty. Each node
/// holds its own title and icon strings rather than a reference to a RuneCommonCollectionInfo row.
/// </summary>
public class RuneCollectionCatalog
{
	// Attributes
	public CollectionCatalogInfo cataloginfo = null;
	
	public System.Collections.Generic.List<RuneNode> runelist = new System.Collections.Generic.List<RuneNode>();
	
	// ====> 확장된 구조
	public class RuneNode
	{
		public string title;
		public string icon;
		public int mainAbilityIdx;
		public int heroIdx;
		public int arrayNo;
	}
}
}
