/*
 * Holds client-wide constants: tag and layer names, layer ids and bit masks resolved at runtime,
 * and grid trigonometry values. It also holds sorting orders, icon and notification key strings,
 * and per-weapon property lists for info and upgrade windows. The static constructor fills the two
 * weapon dictionaries once, and the two Get methods look them up by weapon definition id. Most
 * members are compile-time constants; the layer ids and trig values are computed when their class
 * is first used.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ClientConst
{
    #region Tags

    /// <summary>
    /// Member names serve as tag strings; the TAG_ constants below repeat three of them as text.
    /// </summary>
    public enum Tags
    {
        TooltipItem,
        TooltipTutorialItem,
        MainCamera,
        GlobalMapCamera,
        LandingArea,
        GlobalMapIsland,
        GlobalMapZone,
        GlobalMapChest,
        CityCameraOut
    }

    public const string TAG_GLOBALMAP_ISLAND = "GlobalMapIsland";
    public const string TAG_GLOBALMAP_CHEST = "GlobalMapChest";
    public const string TAG_GLOBALMAP_ZONE = "GlobalMapZone";

    #endregion

    #region Layers

    /// <summary>
    /// Member names must match layer names in the project, since LayersId passes their ToString()
    /// to LayerMask.NameToLayer, which returns -1 for an unknown name.
    /// </summary>
    public enum Layers
    {
        ClickableObject,
        GUI,
        GUITutorial,
        Tooltips,
        IslandMesh,
        IslandGrid,
        Buildings,
        Units,
        GlobalMapIslands,
        GlobalMapChests,
        GlobalMapItem,
    }

    public const int LAYER_ZERO_LEVEL = 8;

    public const int LAYER_INTERACTIVE = 10;

    /// <summary>
    /// Filled once, when the class is first used at runtime, not at compile time.
    /// </summary>
    public static class LayersId
    {
        public static readonly int UnitLayer = LayerMask.NameToLayer(Layers.Units.ToString());
        public static readonly int BuildingsLayer = LayerMask.NameToLayer(Layers.Buildings.ToString());
        public static readonly int ClickableObjectsLayer = LayerMask.NameToLayer(Layers.ClickableObject.ToString());
        public static readonly int GlobalMapLayer = LayerMask.NameToLayer(Layers.GlobalMapItem.ToString());

        /// <summary>
        /// Single-bit masks for raycasts: a layer index of 9 gives 1 &lt;&lt; 9 = 512.
        /// </summary>
        public static readonly int UnitsLayerMask = 1 << UnitLayer;
        public static readonly int BuildingsLayerMask = 1 << BuildingsLayer;
        public static readonly int ClickableObjectsMask = 1 << ClickableObjectsLayer;
    }

    public const int LAYER_GLOBALMAP_FOG_MASK = 11;
    public const int LAYER_GLOBALMAP_ITEM = 12;

    #endregion

    // GridUtils constants
    public const float TILE_WIDTH = 1.0f;
    public const float TILE_HEIGHT = 1.0f;
    public static Vector3 ORIENT_DIRECTION = new Vector3(-1f, 0f, -1f);
    /// <summary>
    /// Computed once from degrees; Sin60 and Cos30 are about 0.866, while Cos60 and Sin30 are 0.5.
    /// These are static fields, not constants.
    /// </summary>
    public static float Sin60 = Mathf.Sin(60 * Mathf.Deg2Rad);
    public static float Cos60 = Mathf.Cos(60 * Mathf.Deg2Rad);
    public static float Sin30 = Mathf.Sin(30 * Mathf.Deg2Rad);
    public static float Cos30 = Mathf.Cos(30 * Mathf.Deg2Rad);

    /// <summary>
    /// Names the rows an info window can show; for weapons the static constructor picks a subset
    /// per id.
    /// </summary>
    public enum InfoProperty
    {
        Health, Holds, ResourcePerHour, StorageCapacity, Protected, DamagePerSecond, Energy, TroopCapacity, ExplorableRegions,
        HousingSpace, TrainingCost, TrainingTime, MovementSpeed, AtackRange, Damage, Duration, Heal, TradeShipWeight
    }

    public enum UpgradeProperty
    {
        Health, TrainingCost, Holds, ResourcePerHour, Exp, StorageCapacity, Protected, DamagePerSecond, ExplorableRegions,
        Energy, TroopCapacity, UnlocksPanel, Damage, Duration, Heal, TradeShipWeight
    }

	// !!! Scrolls !!!
	public const string GREY_SHADER_PATH = "Shaders/Gray";
	public const string GREY_SCROLL_SHADER_PATH = "BelveTro/Unlit/Grey 1";
	
    public class DialogIcons
    {
        /// <summary>
        /// RES_ICONS_PREFIX is a prefix that a name gets appended to, while the rest are complete
        /// names. DURATION_ICON and TIME_ICON hold the same name.
        /// </summary>
        public const string RES_ICONS_PREFIX = "DialogIcons_Resources_";
        public const string TROOPS_ICON = "DialogIcons_Units";
        public const string EXPERIENCE_ICON = "DialogIcons_Experience";
        public const string HEALTH_ICON = "DialogIcons_Heart";
        public const string ENERGY_ICON = "DialogIcons_Energy";
        public const string DAMAGE_ICON = "DialogIcons_Damage";
        public const string TIME_ICON = "DialogIcons_Time";
        public const string SPEED_ICON = "DialogIcons_Speed";
        public const string DISTANCE_ICON = "DialogIcons_Distance";
        public const string RADAR_ICON = "DialogIcons_Radar";
        public const string HEAL_ICON = "DialogIcons_HEAL";
        public const string DURATION_ICON = "DialogIcons_Time";
        public const string PROTECTED_ICON = "DialogIcons_Vault";
        public const string WEIGHT_ICON = "DialogIcons_Weight";
    }

    /// <summary>
    /// Ascending sort orders: dragged baseplates sit below the island grid and static baseplates
    /// above it. General sortings span 100 to 4800, and projectiles and tooltips come on top.
    /// </summary>
    public class ViewLayersOrder
    {
        public const int Zero = 0;
        public const int BaseplatesDragging = 50;
        public const int IslandGrid = 60;
        public const int BaseplatesStatic = 70;
        public const int SortingsMin = 100;
        public const int SortingsMax = 4800;
        public const int FlyingProjectiles = 4900;
        public const int Tooltips = 5000;
    }
	
	/// <summary>
	/// Both maps end up with the same seven weapon ids: Artillery, Flare, Medkit, Airstrike, Mine,
	/// TankMine and Freeze.
	/// </summary>
	private static Dictionary<string, InfoProperty[]> weaponDefIdToInfoProperties = new Dictionary<string, InfoProperty[]>();
	private static Dictionary<string, UpgradeProperty[]> weaponDefIdToUpgradeProperties = new Dictionary<string, UpgradeProperty[]>();
	
	/// <summary>
	/// Each array comes from a fresh list, so no two ids share an array. Freeze is entered into the
	/// upgrade map before its info entry; insertion order differs, but both maps hold the same
	/// keys.
	/// </summary>
	static ClientConst()
	{
		var infoProperties = new List<InfoProperty>(); 
		infoProperties.Add(InfoProperty.Damage);
		
		weaponDefIdToInfoProperties["Artillery"] = infoProperties.ToArray();
		
		infoProperties = new List<InfoProperty>(); 
		infoProperties.Add(InfoProperty.Duration);
		
		weaponDefIdToInfoProperties["Flare"] = infoProperties.ToArray();
		
		infoProperties = new List<InfoProperty>(); 
		infoProperties.Add(InfoProperty.Heal);
		infoProperties.Add(InfoProperty.Duration);
		
		weaponDefIdToInfoProperties["Medkit"] = infoProperties.ToArray();
		
		
		// airstrike
		
		infoProperties = new List<InfoProperty>(); 
		infoProperties.Add(InfoProperty.Damage);
		
		weaponDefIdToInfoProperties["Airstrike"] = infoProperties.ToArray();
		
		
		// mine
		
		infoProperties = new List<InfoProperty>(); 
		infoProperties.Add(InfoProperty.Damage);
		
		weaponDefIdToInfoProperties["Mine"] = infoProperties.ToArray();
		
		// tank mine
		infoProperties = new List<InfoProperty>(); 
		infoProperties.Add(InfoProperty.Damage);
	
		weaponDefIdToInfoProperties["TankMine"] = infoProperties.ToArray();
		
		//-------------------------------------- upgrade ---------------------------
		
			// atrillery
		var upgradeProperties = new List<UpgradeProperty>(); 
		upgradeProperties.Add(UpgradeProperty.Damage);
		upgradeProperties.Add(UpgradeProperty.Exp);
		
		weaponDefIdToUpgradeProperties["Artillery"] = upgradeProperties.ToArray();
		
		// flare
		
		upgradeProperties = new List<UpgradeProperty>();
		upgradeProperties.Add(UpgradeProperty.Duration);
	    upgradeProperties.Add(UpgradeProperty.Exp);
		
		weaponDefIdToUpgradeProperties["Flare"] = upgradeProperties.ToArray();
		
		// medkit
		
		upgradeProperties = new List<UpgradeProperty>();
		upgradeProperties.Add(UpgradeProperty.Heal);
		upgradeProperties.Add(UpgradeProperty.Duration);
		upgradeProperties.Add(UpgradeProperty.Exp);
		
		weaponDefIdToUpgradeProperties["Medkit"] = upgradeProperties.ToArray();
		
		
		// airstrike
		
		upgradeProperties = new List<UpgradeProperty>(); 
		upgradeProperties.Add(UpgradeProperty.Damage);
		upgradeProperties.Add(UpgradeProperty.Exp);
		
		weaponDefIdToUpgradeProperties["Airstrike"] = upgradeProperties.ToArray();
		
		
		// mine
		
		upgradeProperties = new List<UpgradeProperty>(); 
		upgradeProperties.Add(UpgradeProperty.Damage);
		upgradeProperties.Add(UpgradeProperty.Exp);
		
		weaponDefIdToUpgradeProperties["Mine"] = upgradeProperties.ToArray();
		
		// tank mine
		upgradeProperties = new List<UpgradeProperty>(); 
		upgradeProperties.Add(UpgradeProperty.Damage);
		upgradeProperties.Add(UpgradeProperty.Exp);
		
		weaponDefIdToUpgradeProperties["TankMine"] = upgradeProperties.ToArray();
		
			// freeze
		upgradeProperties = new List<UpgradeProperty>(); 
		upgradeProperties.Add(UpgradeProperty.Duration);
		
		weaponDefIdToUpgradeProperties["Freeze"] = upgradeProperties.ToArray();
		
		infoProperties = new List<InfoProperty>(); 
		infoProperties.Add(InfoProperty.Duration);
		
		weaponDefIdToInfoProperties["Freeze"] = infoProperties.ToArray();
		
	}
	
	public static InfoProperty[] GetInfoWindowProjectileProperties( string weaponDefId )
	{
		// Throws KeyNotFoundException for an id the static constructor did not add, and
		// ArgumentNullException for null. The stored array itself is returned, so changing its
		// elements changes it for every later caller.
		return weaponDefIdToInfoProperties[weaponDefId];
	}
	
	public static UpgradeProperty[] GetUpgradeWindowProjectileProperties( string weaponDefId )
	{
		return weaponDefIdToUpgradeProperties[weaponDefId];
	}

    public class NotificationsIds
    {
        /// <summary>
        /// Format strings whose {0} is filled by string.Format; UpgradeCompleted with 5 gives
        /// UPGRADE_COMPLETED_5.
        /// </summary>
        public const string Return = "RETURN_NOTIFICATION_ID_{0}";
        public const string UpgradeCompleted = "UPGRADE_COMPLETED_{0}";
    }

    /// <summary>
    /// Milliseconds in one day: 1000 × 60 × 60 × 24 = 86,400,000, which still fits in int.
    /// </summary>
    public const long DayMS = 1000 * 60 * 60 * 24;

    public class RateUs
    {
        public const string NextDate = "RateUsLastDate";
        public const string Flag = "RateUsFlag";
        public const string FlagDone = "done";
        public const string FlagNever = "never";
        public const string FlagLater = "later";
    }

    public const float ResourcesProgressBarUpdateTime = 0.5f;
}
