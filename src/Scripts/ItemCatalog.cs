/*
 * Holds a fixed catalog of buildable items, keyed by a hyphenated item id, and answers lookups
 * against it: the block kind and display data for an id, the store product name (normal or
 * half-price variant) for paid items, the reverse mapping from a product name back to an id, and
 * whether an id is in the free list. Price methods pick a product name according to
 * ShopPopup.IsDiscount50() and then scan SkuInfos for that product. Separate helpers read and
 * write a per-item integer flag through EncryptedPlayerPrefs, using the item id itself as the
 * storage key. One instance is created lazily and returned by every static accessor.
 */
using Prime31;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Many members below share a body, differing only in name; changing one lookup rule means changing
/// each copy that repeats it.
/// </summary>
public class ItemCatalog
{
	/// <summary>
	/// Store product data searched by the price methods; nothing in this class adds to it, so until
	/// it holds an entry whose productId matches, every price method falls through to its free-item
	/// or empty result.
	/// </summary>
	public List<GoogleSkuInfo> SkuInfos = new List<GoogleSkuInfo>();

	/// <summary>
	/// Item id to block kind; filled only by the constructor, so ids not set there fall to each
	/// GetItemKindOr method's own fallback.
	/// </summary>
	private Dictionary<string, BlockType> itemKinds = new Dictionary<string, BlockType>();

	/// <summary>
	/// Item id to display data; the same BlockData object is handed out on every lookup, so a
	/// caller that changes its fields changes them for all later callers.
	/// </summary>
	private Dictionary<string, BlockData> itemInfos = new Dictionary<string, BlockData>();

	/// <summary>
	/// Item id to normal product name, with entries for only six paid ids; any id missing here
	/// counts as having no product name and yields string.Empty from the forward lookups.
	/// </summary>
	private Dictionary<string, string> assetNames = new Dictionary<string, string>
	{
		{
			"sci-fi-cab",
			"sci_fi_cab"
		},
		{
			"vk1-a-jet",
			"vk1_a_jet"
		},
		{
			"strobe-lights",
			"strobe_lights"
		},
		{
			"speech-block",
			"speech_block"
		},
		{
			"glasscab-bundle",
			"glass_cabs_bundle"
		},
		{
			"beacon",
			"beacon"
		}
	};

	/// <summary>
	/// Item id to half-price product name, with the same six keys as assetNames, so an id with a
	/// normal product name also has a discount one.
	/// </summary>
	private Dictionary<string, string> discountAssetNames = new Dictionary<string, string>
	{
		{
			"sci-fi-cab",
			"sci_fi_cab_discount50"
		},
		{
			"vk1-a-jet",
			"vk1_a_jet_discount50"
		},
		{
			"strobe-lights",
			"strobe_lights_discount50"
		},
		{
			"speech-block",
			"speech_block_discount50"
		},
		{
			"glasscab-bundle",
			"glass_cabs_bundle_discount50"
		},
		{
			"beacon",
			"beacon_discount50"
		}
	};

	/// <summary>
	/// Ids checked by the IsConnectable, IsWireable, IsSwitchable, IsSensor, IsPower and IsActuator
	/// methods, which share this list and give the same answer; none of these ids has a product
	/// name, so a price method reaches its fallback string for them.
	/// </summary>
	private List<string> freeItemIds = new List<string> { "strut-arc-metal", "strut-line-metal", "cannon", "flashlights", "tv", "securitycamera", "sign", "barrel", "hover" };

	/// <summary>
	/// Single shared instance, created on first access by SharedCatalog or any of the static Get
	/// methods.
	/// </summary>
	private static ItemCatalog instance;

	/// <summary>
	/// Lazily builds the catalog on the first read and returns that same object on every later
	/// read.
	/// </summary>
	public static ItemCatalog SharedCatalog
	{
		get
		{
			if (instance == null)
			{
				instance = new ItemCatalog();
			}
			return instance;
		}
	}

	/// <summary>
	/// Private, so the catalog can only be reached through the static accessors; it fills itemKinds
	/// and itemInfos with matching keys, and each entry's Kind equals the kind stored under the
	/// same id.
	/// </summary>
	private ItemCatalog()
	{
		itemKinds["sci-fi-cab"] = BlockType.SciFiCab;
		itemInfos["sci-fi-cab"] = new BlockData
		{
			ResourcePath = "Items/sci-fi-cab-icon",
			Kind = BlockType.SciFiCab,
			Label = "Sci-Fi Cab",
			Category = "Sci-Fi Cab. Paintable",
			Description = "by Sam Example\n<color=#ff0>artist.example/sam</color>",
			Tooltip = "https://artist.example/sam"
		};
		itemKinds["vk1-a-jet"] = BlockType.VK1_A_Jet;
		itemInfos["vk1-a-jet"] = new BlockData
		{
			ResourcePath = "Items/vk1-a-jet-icon",
			Kind = BlockType.VK1_A_Jet,
			Label = "VK-1(A) Jet",
			Category = "VK-1(A) Jet. Paintable",
			Description = "by Sam Example\n<color=#ff0>artist.example/sam</color>",
			Tooltip = "https://artist.example/sam"
		};
		itemKinds["strut-arc-metal"] = BlockType.StrutArcMetal;
		itemInfos["strut-arc-metal"] = new BlockData
		{
			ResourcePath = "Items/strut-arc-metal-icon",
			Kind = BlockType.StrutArcMetal,
			Label = "Strut Arc Metal",
			Category = string.Empty,
			Description = "by Sam Example\n<color=#ff0>artist.example/sam</color>",
			Tooltip = "https://artist.example/sam"
		};
		itemKinds["strut-line-metal"] = BlockType.StrutLineMetal;
		itemInfos["strut-line-metal"] = new BlockData
		{
			ResourcePath = "Items/strut-line-metal-icon",
			Kind = BlockType.StrutLineMetal,
			Label = "Strut Line Metal",
			Category = string.Empty,
			Description = "by Sam Example\n<color=#ff0>artist.example/sam</color>",
			Tooltip = "https://artist.example/sam"
		};
		itemKinds["cannon"] = BlockType.Cannon;
		itemInfos["cannon"] = new BlockData
		{
			ResourcePath = "Items/cannon-icon",
			Kind = BlockType.Cannon,
			Label = "Cannon",
			Category = "Connect to Switch, Button or Sensor",
			Description = "by Sam Example\n<color=#ff0>artist.example/sam</color>",
			Tooltip = "https://artist.example/sam"
		};
		itemKinds["flashlights"] = BlockType.FlashLights;
		itemInfos["flashlights"] = new BlockData
		{
			ResourcePath = "Items/flash-lights-icon",
			Kind = BlockType.FlashLights,
			Label = "Flash Lights",
			Category = "Connect to Switch, Button or Sensor",
			Description = "by Sam Example\n<color=#ff0>artist.example/sam</color>",
			Tooltip = "https://artist.example/sam"
		};
		itemKinds["strobe-lights"] = BlockType.StrobeLights;
		itemInfos["strobe-lights"] = new BlockData
		{
			ResourcePath = "Items/strobe-light-3-icon",
			Kind = BlockType.StrobeLights,
			Label = "Strobe Lights",
			Category = "6 lights. Body and lamps are paintable. 6 connection points",
			Description = "by Sam Example\n<color=#ff0>artist.example/sam</color>",
			Tooltip = "https://artist.example/sam"
		};
		// This entry and those for securitycamera, sign and barrel leave Description and Tooltip
		// unset, so readers get whatever BlockData defaults those fields to.
		itemKinds["tv"] = BlockType.TV;
		itemInfos["tv"] = new BlockData
		{
			ResourcePath = "Items/tv-icon",
			Kind = BlockType.TV,
			Label = "Monitor",
			Category = "Connect it to a camera"
		};
		itemKinds["securitycamera"] = BlockType.Camera;
		itemInfos["securitycamera"] = new BlockData
		{
			ResourcePath = "Items/camera-icon",
			Kind = BlockType.Camera,
			Label = "Security Camera",
			Category = "Connect it to a monitor"
		};
		itemKinds["sign"] = BlockType.Sign;
		itemInfos["sign"] = new BlockData
		{
			ResourcePath = "Items/sign-icon",
			Kind = BlockType.Sign,
			Label = "Text Sign",
			Category = "Text Sign"
		};
		itemKinds["speech-block"] = BlockType.SpeechBlock;
		itemInfos["speech-block"] = new BlockData
		{
			ResourcePath = "Items/speech-icon",
			Kind = BlockType.SpeechBlock,
			Label = "Speech Block",
			Category = "It can speak any text with robotic voice. Connect it to a button or a sensor.",
			Description = "by Sam Example\n<color=#ff0>artist.example/sam</color>",
			Tooltip = "https://artist.example/sam"
		};
		itemKinds["barrel"] = BlockType.Barrel;
		itemInfos["barrel"] = new BlockData
		{
			ResourcePath = "Items/barrel-icon",
			Kind = BlockType.Barrel,
			Label = "Barrel",
			Category = "Barrel which floats in water"
		};
		// The three glass cab ids have kinds and display data but no product names and are not in
		// the free list, so price lookups for them return string.Empty.
		itemKinds["glasscab1"] = BlockType.GlassCab1;
		itemInfos["glasscab1"] = new BlockData
		{
			ResourcePath = "Items/glasscab1-icon",
			Kind = BlockType.GlassCab1,
			Label = "Glass Cab 1",
			Category = "Glass Cab 1",
			Description = "by Sam Example\n<color=#ff0>artist.example/sam</color>",
			Tooltip = "https://artist.example/sam"
		};
		itemKinds["glasscab2"] = BlockType.GlassCab2;
		itemInfos["glasscab2"] = new BlockData
		{
			ResourcePath = "Items/glasscab2-icon",
			Kind = BlockType.GlassCab2,
			Label = "Glass Cab 2",
			Category = "Glass Cab 2",
			Description = "by Sam Example\n<color=#ff0>artist.example/sam</color>",
			Tooltip = "https://artist.example/sam"
		};
		itemKinds["glasscab3"] = BlockType.GlassCab3;
		itemInfos["glasscab3"] = new BlockData
		{
			ResourcePath = "Items/glasscab3-icon",
			Kind = BlockType.GlassCab3,
			Label = "Glass Cab 3",
			Category = "Glass Cab 3",
			Description = "by Sam Example\n<color=#ff0>artist.example/sam</color>",
			Tooltip = "https://artist.example/sam"
		};
		// The bundle id maps to the GlassCab1 kind, the same kind as "glasscab1", so the kind
		// alone does not tell the bundle apart from the single cab; only the bundle has product
		// names.
		itemKinds["glasscab-bundle"] = BlockType.GlassCab1;
		itemInfos["glasscab-bundle"] = new BlockData
		{
			ResourcePath = "Items/glasscabs-bundle-icon",
			Kind = BlockType.GlassCab1,
			Label = "Glass Cabs Bundle",
			Category = "Bundle",
			Description = "by Sam Example\n<color=#ff0>artist.example/sam</color>",
			Tooltip = "https://artist.example/sam"
		};
		itemKinds["hover"] = BlockType.HoverEngine;
		itemInfos["hover"] = new BlockData
		{
			ResourcePath = "Items/hover-engine-icon",
			Kind = BlockType.HoverEngine,
			Label = "Hover Engine",
			Category = "You can make a hovercraft with it",
			Description = "by Sam Example\n<color=#ff0>artist.example/sam</color>",
			Tooltip = "https://artist.example/sam"
		};
		itemKinds["beacon"] = BlockType.Beacon;
		itemInfos["beacon"] = new BlockData
		{
			ResourcePath = "Items/beacon-icon",
			Kind = BlockType.Beacon,
			Label = "Rotating Beacon Police Light",
			Category = "Rotating Beacon Police Light",
			Description = "by Sam Example\n<color=#ff0>artist.example/sam</color>",
			Tooltip = "https://artist.example/sam"
		};
	}

	/// <summary>
	/// Forward lookup: returns the normal product name or string.Empty; a null itemId makes
	/// Dictionary.ContainsKey throw ArgumentNullException.
	/// </summary>
	public string GetAssetName(string itemId)
	{
		if (assetNames.ContainsKey(itemId))
		{
			return assetNames[itemId];
		}
		return string.Empty;
	}

	/// <summary>
	/// Same lookup as GetAssetName.
	/// </summary>
	public string ReadAssetName(string itemId)
	{
		if (assetNames.ContainsKey(itemId))
		{
			return assetNames[itemId];
		}
		return string.Empty;
	}

	/// <summary>
	/// Reads the stored flag for itemId with 0 passed as the default, so an id never written reads
	/// as off; only a stored value of exactly 1 counts as on.
	/// </summary>
	public bool IsFirstOptionOn(string itemId)
	{
		return EncryptedPlayerPrefs.GetEncryptedIntWithDefault(itemId, 0) == 1;
	}

	/// <summary>
	/// Reverse lookup: for example "vk1_a_jet" matches in the first loop and "vk1_a_jet_discount50"
	/// in the second, both giving "vk1-a-jet"; an unknown or null name matches nothing and gives
	/// string.Empty.
	/// </summary>
	public string FindItemId(string assetName)
	{
		foreach (KeyValuePair<string, string> item in assetNames)
		{
			if (item.Value == assetName)
			{
				return item.Key;
			}
		}
		// Discount names are searched only after no normal name matched; both maps hold distinct
		// values, so the order does not change which id is found.
		foreach (KeyValuePair<string, string> item2 in discountAssetNames)
		{
			if (item2.Value == assetName)
			{
				return item2.Key;
			}
		}
		return string.Empty;
	}

	public string ResolveItemId(string assetName)
	{
		foreach (KeyValuePair<string, string> item in assetNames)
		{
			if (item.Value == assetName)
			{
				return item.Key;
			}
		}
		foreach (KeyValuePair<string, string> item2 in discountAssetNames)
		{
			if (item2.Value == assetName)
			{
				return item2.Key;
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// True when itemId has no normal product name, including unknown ids; comparing with a local
	/// true is the same as returning IsNullOrEmpty directly.
	/// </summary>
	public bool HasNoAssetName(string itemId)
	{
		bool flag = true;
		return string.IsNullOrEmpty(GetAssetNameAgain(itemId)) == flag;
	}

	/// <summary>
	/// Returns the half-price product name, or string.Empty for ids outside the six paid entries.
	/// </summary>
	public string GetDiscountAssetName(string itemId)
	{
		if (discountAssetNames.ContainsKey(itemId))
		{
			return discountAssetNames[itemId];
		}
		return string.Empty;
	}

	/// <summary>
	/// Falls back to BlockType.Inner for ids not in itemKinds.
	/// </summary>
	public BlockType GetItemKindOrInner(string itemId)
	{
		if (itemKinds.ContainsKey(itemId))
		{
			return itemKinds[itemId];
		}
		return BlockType.Inner;
	}

	public string GetItemIdFromAsset(string assetName)
	{
		foreach (KeyValuePair<string, string> item in assetNames)
		{
			if (item.Value == assetName)
			{
				return item.Key;
			}
		}
		foreach (KeyValuePair<string, string> item2 in discountAssetNames)
		{
			if (item2.Value == assetName)
			{
				return item2.Key;
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// True only for the six ids that have a normal product name.
	/// </summary>
	public bool HasAssetName(string itemId)
	{
		return !string.IsNullOrEmpty(GetAssetNameValue(itemId));
	}

	public string GetAssetNameByKey(string itemId)
	{
		if (assetNames.ContainsKey(itemId))
		{
			return assetNames[itemId];
		}
		return string.Empty;
	}

	public bool HasAssetNameValue(string itemId)
	{
		return !string.IsNullOrEmpty(GetAssetNameSource(itemId));
	}

	public string GetAssetNameValue(string itemId)
	{
		if (assetNames.ContainsKey(itemId))
		{
			return assetNames[itemId];
		}
		return string.Empty;
	}

	/// <summary>
	/// Reads with 1 as the default, so an id never written counts as on here, the reverse of the
	/// first-option readers; a stored 0 turns it off.
	/// </summary>
	public bool IsSecondOptionOn(string itemId)
	{
		return EncryptedPlayerPrefs.GetEncryptedIntWithDefault(itemId, 1) == 1;
	}

	/// <summary>
	/// Returns the store price string for itemId, choosing the half-price product while the
	/// discount is active; for example "beacon" with the discount active looks for productId
	/// "beacon_discount50" in SkuInfos.
	/// </summary>
	public string GetItemPrice(string itemId)
	{
		// When the discount is active the normal product name is not tried, so if SkuInfos holds
		// only the normal product the price is not found.
		string productId = (ShopPopup.IsDiscount50() ? GetDiscountAssetNameAt(itemId) : GetAssetNameKey(itemId));
		// Ids without product names, such as "cannon", skip the scan and go straight to the
		// free-list check.
		if (!string.IsNullOrEmpty(productId))
		{
			foreach (GoogleSkuInfo item in SkuInfos)
			{
				if (item.productId == productId)
				{
					return item.price;
				}
			}
		}
		// A free item reaches here with no price and gets this fixed string; paid items with no
		// matching SKU and ids in neither map get string.Empty.
		if (IsSwitchableItem(itemId))
		{
			return "Mouse X";
		}
		return string.Empty;
	}

	public string ReadDiscountAssetName(string itemId)
	{
		if (discountAssetNames.ContainsKey(itemId))
		{
			return discountAssetNames[itemId];
		}
		return string.Empty;
	}

	/// <summary>
	/// True only when the stored value is 0; an unwritten id reads as 1 and gives false, and any
	/// stored value other than 0 or 1 makes both this and IsSecondOptionOn false.
	/// </summary>
	public bool IsSecondOptionOff(string itemId)
	{
		return EncryptedPlayerPrefs.GetEncryptedIntWithDefault(itemId, 1) == 0;
	}

	/// <summary>
	/// Stores true as 1 and false as 0 under itemId, then calls the flush method so the value is
	/// written out; the readers above treat only 1 as on.
	/// </summary>
	public void SaveOptionFlag(string itemId, bool value)
	{
		EncryptedPlayerPrefs.SetEncryptedIntValueAlt(itemId, value ? 1 : 0);
		EncryptedPlayerPrefs.FlushPrefs();
	}

	public string FetchDiscountAssetName(string itemId)
	{
		if (discountAssetNames.ContainsKey(itemId))
		{
			return discountAssetNames[itemId];
		}
		return string.Empty;
	}

	/// <summary>
	/// Returns the shared BlockData for itemId, or null for unknown ids, so callers must check for
	/// null before reading fields.
	/// </summary>
	public BlockData GetItemInfo(string itemId)
	{
		if (itemInfos.ContainsKey(itemId))
		{
			return itemInfos[itemId];
		}
		return null;
	}

	public string LookupDiscountAssetName(string itemId)
	{
		if (discountAssetNames.ContainsKey(itemId))
		{
			return discountAssetNames[itemId];
		}
		return string.Empty;
	}

	public string LookupItemId(string assetName)
	{
		foreach (KeyValuePair<string, string> item in assetNames)
		{
			if (item.Value == assetName)
			{
				return item.Key;
			}
		}
		foreach (KeyValuePair<string, string> item2 in discountAssetNames)
		{
			if (item2.Value == assetName)
			{
				return item2.Key;
			}
		}
		return string.Empty;
	}

	public string MapAssetToItemId(string assetName)
	{
		foreach (KeyValuePair<string, string> item in assetNames)
		{
			if (item.Value == assetName)
			{
				return item.Key;
			}
		}
		foreach (KeyValuePair<string, string> item2 in discountAssetNames)
		{
			if (item2.Value == assetName)
			{
				return item2.Key;
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Same result as HasNoAssetName, read through GetAssetNameRaw.
	/// </summary>
	public bool IsAssetNameEmpty(string itemId)
	{
		bool flag = true;
		return string.IsNullOrEmpty(GetAssetNameRaw(itemId)) == flag;
	}

	public string GetDiscountAssetNameValue(string itemId)
	{
		if (discountAssetNames.ContainsKey(itemId))
		{
			return discountAssetNames[itemId];
		}
		return string.Empty;
	}

	/// <summary>
	/// Same lazy singleton as SharedCatalog; every static accessor returns the one instance field.
	/// </summary>
	public static ItemCatalog GetInstance()
	{
		if (instance == null)
		{
			instance = new ItemCatalog();
		}
		return instance;
	}

	public string GetDiscountAssetNameFor(string itemId)
	{
		if (discountAssetNames.ContainsKey(itemId))
		{
			return discountAssetNames[itemId];
		}
		return string.Empty;
	}

	public string GetDiscountAssetNameKey(string itemId)
	{
		if (discountAssetNames.ContainsKey(itemId))
		{
			return discountAssetNames[itemId];
		}
		return string.Empty;
	}

	/// <summary>
	/// Same price search as GetItemPrice, but a free item with no matching product gets "FREE".
	/// </summary>
	public string GetDiscountPrice(string itemId)
	{
		string productId = (ShopPopup.IsDiscount50() ? GetDiscountAssetNameFor(itemId) : GetAssetNameSource(itemId));
		if (!string.IsNullOrEmpty(productId))
		{
			foreach (GoogleSkuInfo item in SkuInfos)
			{
				if (item.productId == productId)
				{
					return item.price;
				}
			}
		}
		// With no product name the loop above is skipped, so every id in freeItemIds ends here.
		if (IsPowerItem(itemId))
		{
			return "FREE";
		}
		return string.Empty;
	}

	/// <summary>
	/// Membership test on freeItemIds; a null id is not in the list and gives false rather than
	/// throwing.
	/// </summary>
	public bool IsConnectableItem(string itemId)
	{
		return freeItemIds.Contains(itemId);
	}

	public bool HasAssetNameFor(string itemId)
	{
		return !string.IsNullOrEmpty(GetAssetName(itemId));
	}

	/// <summary>
	/// True for an unwritten id, since 0 is the default, and for a stored 0.
	/// </summary>
	public bool IsFirstOptionOff(string itemId)
	{
		return EncryptedPlayerPrefs.GetEncryptedIntWithDefault(itemId, 0) == 0;
	}

	public bool IsAssetNameEmptyFor(string itemId)
	{
		bool flag = true;
		return string.IsNullOrEmpty(GetAssetNameSpare(itemId)) == flag;
	}

	public static ItemCatalog GetCatalog()
	{
		if (instance == null)
		{
			instance = new ItemCatalog();
		}
		return instance;
	}

	public BlockData FindItemInfo(string itemId)
	{
		if (itemInfos.ContainsKey(itemId))
		{
			return itemInfos[itemId];
		}
		return null;
	}

	public bool IsWireableItem(string itemId)
	{
		return freeItemIds.Contains(itemId);
	}

	/// <summary>
	/// The fallback, StrobeLights, is also the kind stored for "strobe-lights", so the result alone
	/// does not tell whether itemId was found.
	/// </summary>
	public BlockType GetItemKindOrStrobeLights(string itemId)
	{
		if (itemKinds.ContainsKey(itemId))
		{
			return itemKinds[itemId];
		}
		return BlockType.StrobeLights;
	}

	public string TraceItemId(string assetName)
	{
		foreach (KeyValuePair<string, string> item in assetNames)
		{
			if (item.Value == assetName)
			{
				return item.Key;
			}
		}
		foreach (KeyValuePair<string, string> item2 in discountAssetNames)
		{
			if (item2.Value == assetName)
			{
				return item2.Key;
			}
		}
		return string.Empty;
	}

	public static ItemCatalog GetSharedInstance()
	{
		if (instance == null)
		{
			instance = new ItemCatalog();
		}
		return instance;
	}

	/// <summary>
	/// Same price search, using the discount name when the discount is active and the normal name
	/// otherwise, with its own fixed string for free items.
	/// </summary>
	public string GetPriceOrDefault(string itemId)
	{
		string productId = (ShopPopup.IsDiscount50() ? LookupDiscountAssetName(itemId) : GetAssetNameBackup(itemId));
		if (!string.IsNullOrEmpty(productId))
		{
			foreach (GoogleSkuInfo item in SkuInfos)
			{
				if (item.productId == productId)
				{
					return item.price;
				}
			}
		}
		if (IsSwitchableItem(itemId))
		{
			return "OnLocalPlayerCreated";
		}
		return string.Empty;
	}

	public string RecoverItemId(string assetName)
	{
		foreach (KeyValuePair<string, string> item in assetNames)
		{
			if (item.Value == assetName)
			{
				return item.Key;
			}
		}
		foreach (KeyValuePair<string, string> item2 in discountAssetNames)
		{
			if (item2.Value == assetName)
			{
				return item2.Key;
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// True when itemId has no normal product name, using GetAssetName.
	/// </summary>
	public bool IsAssetNameEmptyValue(string itemId)
	{
		bool flag = true;
		return string.IsNullOrEmpty(GetAssetName(itemId)) == flag;
	}

	public BlockData LookupItemInfo(string itemId)
	{
		if (itemInfos.ContainsKey(itemId))
		{
			return itemInfos[itemId];
		}
		return null;
	}

	public string GetDiscountAssetNameOther(string itemId)
	{
		if (discountAssetNames.ContainsKey(itemId))
		{
			return discountAssetNames[itemId];
		}
		return string.Empty;
	}

	public static ItemCatalog GetDefaultCatalog()
	{
		if (instance == null)
		{
			instance = new ItemCatalog();
		}
		return instance;
	}

	public bool HasAssetNameAlt(string itemId)
	{
		return !string.IsNullOrEmpty(GetAssetNameFallback(itemId));
	}

	public BlockData ResolveItemInfo(string itemId)
	{
		if (itemInfos.ContainsKey(itemId))
		{
			return itemInfos[itemId];
		}
		return null;
	}

	/// <summary>
	/// The fallback, GlassCab3, is also the kind of "glasscab3", so an unknown id and that item
	/// give the same answer.
	/// </summary>
	public BlockType GetItemKindOrGlassCab3(string itemId)
	{
		if (itemKinds.ContainsKey(itemId))
		{
			return itemKinds[itemId];
		}
		return BlockType.GlassCab3;
	}

	/// <summary>
	/// Writes 1 or 0 under itemId through a different setter and flush call than SaveOptionFlag.
	/// </summary>
	public void StoreOptionFlag(string itemId, bool value)
	{
		EncryptedPlayerPrefs.SetEncryptedIntValue(itemId, value ? 1 : 0);
		EncryptedPlayerPrefs.FlushPlayerPrefs();
	}

	public string GetDiscountAssetNameLabel(string itemId)
	{
		if (discountAssetNames.ContainsKey(itemId))
		{
			return discountAssetNames[itemId];
		}
		return string.Empty;
	}

	public bool IsFirstOptionDisabled(string itemId)
	{
		return EncryptedPlayerPrefs.GetEncryptedIntWithDefault(itemId, 0) == 0;
	}

	public bool IsSwitchableItem(string itemId)
	{
		return freeItemIds.Contains(itemId);
	}

	public bool IsSecondOptionDisabled(string itemId)
	{
		return EncryptedPlayerPrefs.GetEncryptedIntWithDefault(itemId, 1) == 0;
	}

	/// <summary>
	/// Writes 1 or 0 through yet another setter, followed by FlushPlayerPrefs.
	/// </summary>
	public void PersistOptionFlag(string itemId, bool value)
	{
		EncryptedPlayerPrefs.SetEncryptedIntOffset1Alt(itemId, value ? 1 : 0);
		EncryptedPlayerPrefs.FlushPlayerPrefs();
	}

	public string GetAssetNameOther(string itemId)
	{
		if (assetNames.ContainsKey(itemId))
		{
			return assetNames[itemId];
		}
		return string.Empty;
	}

	public bool IsSecondOptionEnabled(string itemId)
	{
		return EncryptedPlayerPrefs.GetEncryptedIntWithDefault(itemId, 1) == 1;
	}

	public string GetAssetNameAlias(string itemId)
	{
		if (assetNames.ContainsKey(itemId))
		{
			return assetNames[itemId];
		}
		return string.Empty;
	}

	public bool HasAssetNameLookup(string itemId)
	{
		return !string.IsNullOrEmpty(GetAssetNameSpare(itemId));
	}

	public string GetDiscountAssetNameAlias(string itemId)
	{
		if (discountAssetNames.ContainsKey(itemId))
		{
			return discountAssetNames[itemId];
		}
		return string.Empty;
	}

	public static ItemCatalog GetItemCatalog()
	{
		if (instance == null)
		{
			instance = new ItemCatalog();
		}
		return instance;
	}

	public string GetAssetNameKey(string itemId)
	{
		if (assetNames.ContainsKey(itemId))
		{
			return assetNames[itemId];
		}
		return string.Empty;
	}

	public BlockData FetchItemInfo(string itemId)
	{
		if (itemInfos.ContainsKey(itemId))
		{
			return itemInfos[itemId];
		}
		return null;
	}

	public bool IsSensorItem(string itemId)
	{
		return freeItemIds.Contains(itemId);
	}

	public bool HasAssetNameCheck(string itemId)
	{
		return !string.IsNullOrEmpty(GetAssetNameFallback(itemId));
	}

	public string GetDiscountAssetNameAt(string itemId)
	{
		if (discountAssetNames.ContainsKey(itemId))
		{
			return discountAssetNames[itemId];
		}
		return string.Empty;
	}

	public static ItemCatalog GetGlobalCatalog()
	{
		if (instance == null)
		{
			instance = new ItemCatalog();
		}
		return instance;
	}

	/// <summary>
	/// Same price search; when the discount is active it takes the name from
	/// GetDiscountAssetNameFinal, and free items with no price get a fixed path-like string.
	/// </summary>
	public string GetPriceOrPath(string itemId)
	{
		string productId = (ShopPopup.IsDiscount50() ? GetDiscountAssetNameFinal(itemId) : GetAssetName(itemId));
		if (!string.IsNullOrEmpty(productId))
		{
			foreach (GoogleSkuInfo item in SkuInfos)
			{
				if (item.productId == productId)
				{
					return item.price;
				}
			}
		}
		if (IsSensorItem(itemId))
		{
			return "dir1/dir2/test2.bmp";
		}
		return string.Empty;
	}

	public static ItemCatalog GetSingleton()
	{
		if (instance == null)
		{
			instance = new ItemCatalog();
		}
		return instance;
	}

	public string FindSourceItemId(string assetName)
	{
		foreach (KeyValuePair<string, string> item in assetNames)
		{
			if (item.Value == assetName)
			{
				return item.Key;
			}
		}
		foreach (KeyValuePair<string, string> item2 in discountAssetNames)
		{
			if (item2.Value == assetName)
			{
				return item2.Key;
			}
		}
		return string.Empty;
	}

	public string GetDiscountAssetNameRead(string itemId)
	{
		if (discountAssetNames.ContainsKey(itemId))
		{
			return discountAssetNames[itemId];
		}
		return string.Empty;
	}

	public BlockData QueryItemInfo(string itemId)
	{
		if (itemInfos.ContainsKey(itemId))
		{
			return itemInfos[itemId];
		}
		return null;
	}

	public string FindItemIdByAsset(string assetName)
	{
		foreach (KeyValuePair<string, string> item in assetNames)
		{
			if (item.Value == assetName)
			{
				return item.Key;
			}
		}
		foreach (KeyValuePair<string, string> item2 in discountAssetNames)
		{
			if (item2.Value == assetName)
			{
				return item2.Key;
			}
		}
		return string.Empty;
	}

	public bool IsFirstOptionEnabled(string itemId)
	{
		return EncryptedPlayerPrefs.GetEncryptedIntWithDefault(itemId, 0) == 1;
	}

	/// <summary>
	/// Same price search and fallback rule as GetItemPrice, returning a different fixed string for
	/// free items.
	/// </summary>
	public string GetPriceOrTooltip(string itemId)
	{
		string productId = (ShopPopup.IsDiscount50() ? GetDiscountAssetNameSwap(itemId) : GetAssetNameFallback(itemId));
		if (!string.IsNullOrEmpty(productId))
		{
			foreach (GoogleSkuInfo item in SkuInfos)
			{
				if (item.productId == productId)
				{
					return item.price;
				}
			}
		}
		if (IsSwitchableItem(itemId))
		{
			return "start build timer";
		}
		return string.Empty;
	}

	public bool IsSecondOptionActive(string itemId)
	{
		return EncryptedPlayerPrefs.GetEncryptedIntWithDefault(itemId, 1) == 1;
	}

	public string GetAssetNameCopy(string itemId)
	{
		if (assetNames.ContainsKey(itemId))
		{
			return assetNames[itemId];
		}
		return string.Empty;
	}

	public string GetAssetNameMirror(string itemId)
	{
		if (assetNames.ContainsKey(itemId))
		{
			return assetNames[itemId];
		}
		return string.Empty;
	}

	/// <summary>
	/// Falls back to BlockType.Nothing for unknown ids.
	/// </summary>
	public BlockType GetItemKindOrNothing(string itemId)
	{
		if (itemKinds.ContainsKey(itemId))
		{
			return itemKinds[itemId];
		}
		return BlockType.Nothing;
	}

	public BlockData TakeItemInfo(string itemId)
	{
		if (itemInfos.ContainsKey(itemId))
		{
			return itemInfos[itemId];
		}
		return null;
	}

	public string GetAssetNameRaw(string itemId)
	{
		if (assetNames.ContainsKey(itemId))
		{
			return assetNames[itemId];
		}
		return string.Empty;
	}

	public string GetAssetNameSource(string itemId)
	{
		if (assetNames.ContainsKey(itemId))
		{
			return assetNames[itemId];
		}
		return string.Empty;
	}

	public string MatchItemId(string assetName)
	{
		foreach (KeyValuePair<string, string> item in assetNames)
		{
			if (item.Value == assetName)
			{
				return item.Key;
			}
		}
		foreach (KeyValuePair<string, string> item2 in discountAssetNames)
		{
			if (item2.Value == assetName)
			{
				return item2.Key;
			}
		}
		return string.Empty;
	}

	public BlockData SearchItemInfo(string itemId)
	{
		if (itemInfos.ContainsKey(itemId))
		{
			return itemInfos[itemId];
		}
		return null;
	}

	/// <summary>
	/// Same price search; free items without a matching product get the same string as
	/// GetPriceOrPath.
	/// </summary>
	public string GetPriceOrFallbackPath(string itemId)
	{
		string productId = (ShopPopup.IsDiscount50() ? ReadDiscountAssetName(itemId) : GetAssetNameCopy(itemId));
		if (!string.IsNullOrEmpty(productId))
		{
			foreach (GoogleSkuInfo item in SkuInfos)
			{
				if (item.productId == productId)
				{
					return item.price;
				}
			}
		}
		if (IsConnectableItem(itemId))
		{
			return "dir1/dir2/test2.bmp";
		}
		return string.Empty;
	}

	public bool IsPowerItem(string itemId)
	{
		return freeItemIds.Contains(itemId);
	}

	public BlockData PickItemInfo(string itemId)
	{
		if (itemInfos.ContainsKey(itemId))
		{
			return itemInfos[itemId];
		}
		return null;
	}

	/// <summary>
	/// Writes 1 or 0 with the same setter as SaveOptionFlag but finishes with CommitPrefs instead.
	/// </summary>
	public void WriteOptionFlag(string itemId, bool value)
	{
		EncryptedPlayerPrefs.SetEncryptedIntValueAlt(itemId, value ? 1 : 0);
		EncryptedPlayerPrefs.CommitPrefs();
	}

	public string GetAssetNameSpare(string itemId)
	{
		if (assetNames.ContainsKey(itemId))
		{
			return assetNames[itemId];
		}
		return string.Empty;
	}

	public bool IsActuatorItem(string itemId)
	{
		return freeItemIds.Contains(itemId);
	}

	public bool IsFirstOptionActive(string itemId)
	{
		return EncryptedPlayerPrefs.GetEncryptedIntWithDefault(itemId, 0) == 1;
	}

	public BlockData ReadItemInfo(string itemId)
	{
		if (itemInfos.ContainsKey(itemId))
		{
			return itemInfos[itemId];
		}
		return null;
	}

	public bool IsSecondOptionSet(string itemId)
	{
		return EncryptedPlayerPrefs.GetEncryptedIntWithDefault(itemId, 1) == 1;
	}

	public string GetDiscountAssetNameSwap(string itemId)
	{
		if (discountAssetNames.ContainsKey(itemId))
		{
			return discountAssetNames[itemId];
		}
		return string.Empty;
	}

	public string GetAssetNameAgain(string itemId)
	{
		if (assetNames.ContainsKey(itemId))
		{
			return assetNames[itemId];
		}
		return string.Empty;
	}

	public string GetDiscountAssetNameLast(string itemId)
	{
		if (discountAssetNames.ContainsKey(itemId))
		{
			return discountAssetNames[itemId];
		}
		return string.Empty;
	}

	public string FindIdByAssetName(string assetName)
	{
		foreach (KeyValuePair<string, string> item in assetNames)
		{
			if (item.Value == assetName)
			{
				return item.Key;
			}
		}
		foreach (KeyValuePair<string, string> item2 in discountAssetNames)
		{
			if (item2.Value == assetName)
			{
				return item2.Key;
			}
		}
		return string.Empty;
	}

	public string GetAssetNameLast(string itemId)
	{
		if (assetNames.ContainsKey(itemId))
		{
			return assetNames[itemId];
		}
		return string.Empty;
	}

	public string GetAssetNameBackup(string itemId)
	{
		if (assetNames.ContainsKey(itemId))
		{
			return assetNames[itemId];
		}
		return string.Empty;
	}

	public string GetDiscountAssetNameBackup(string itemId)
	{
		if (discountAssetNames.ContainsKey(itemId))
		{
			return discountAssetNames[itemId];
		}
		return string.Empty;
	}

	public bool IsFirstOptionClear(string itemId)
	{
		return EncryptedPlayerPrefs.GetEncryptedIntWithDefault(itemId, 0) == 0;
	}

	public string GetAssetNameFallback(string itemId)
	{
		if (assetNames.ContainsKey(itemId))
		{
			return assetNames[itemId];
		}
		return string.Empty;
	}

	/// <summary>
	/// Both branches of the conditional are 1, so this stores 1 under itemId whatever value is
	/// passed, then flushes.
	/// </summary>
	public void ForceOptionFlagOn(string itemId, bool value)
	{
		EncryptedPlayerPrefs.SetEncryptedIntValueAlt(itemId, value ? 1 : 1);
		EncryptedPlayerPrefs.FlushPlayerPrefs();
	}

	public static ItemCatalog GetCatalogInstance()
	{
		if (instance == null)
		{
			instance = new ItemCatalog();
		}
		return instance;
	}

	public bool IsSecondOptionChosen(string itemId)
	{
		return EncryptedPlayerPrefs.GetEncryptedIntWithDefault(itemId, 1) == 1;
	}

	public string GetAssetNameTail(string itemId)
	{
		if (assetNames.ContainsKey(itemId))
		{
			return assetNames[itemId];
		}
		return string.Empty;
	}

	/// <summary>
	/// Same price search; free items with no matching product get a string containing rich-text
	/// bold tags, for display in a text field that renders such tags.
	/// </summary>
	public string GetPriceOrTouchpad(string itemId)
	{
		string productId = (ShopPopup.IsDiscount50() ? GetDiscountAssetNameKey(itemId) : GetAssetNameByKey(itemId));
		if (!string.IsNullOrEmpty(productId))
		{
			foreach (GoogleSkuInfo item in SkuInfos)
			{
				if (item.productId == productId)
				{
					return item.price;
				}
			}
		}
		if (IsConnectableItem(itemId))
		{
			return "<b>Touchpad</b>";
		}
		return string.Empty;
	}

	public bool IsFirstOptionUnset(string itemId)
	{
		return EncryptedPlayerPrefs.GetEncryptedIntWithDefault(itemId, 0) == 0;
	}

	/// <summary>
	/// Returns the half-price product name for itemId; GetPriceOrPath uses it while the discount is
	/// active.
	/// </summary>
	public string GetDiscountAssetNameFinal(string itemId)
	{
		if (discountAssetNames.ContainsKey(itemId))
		{
			return discountAssetNames[itemId];
		}
		return string.Empty;
	}
}
