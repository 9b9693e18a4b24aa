/*
 * Turns a building's definition into LabelData rows for upgrade and info windows, giving one or
 * more rows per requested property. The public entry points pick a BuildingDef and a level number.
 * GenerateLabels or CreateBuildingInfoLabels then looks up each property in the map from
 * GetLabelCallbackList and passes every row the matching Show method returns to the caller's
 * callback, in property order. Each Show method gets the def, a current and a next level def, and
 * the current level number. It returns the current value and the next level's change as display
 * strings.
 */
namespace GameGUI.Dialogs.Upgrade
{
	//generic helper class for building upgrade labels
	public static class BuildingUpgradeWindowUtils
	{

		/// <summary>
		/// Upgrade rows for one placed building. Its own stored level is the current level, so the
		/// def must also hold the level above it.
		/// </summary>
		public static void CreateBuildingUpgradeLabels( Shared.DataModels.BuildingModel data, ClientConst.UpgradeProperty[] props, System.Action<LabelData> addLabelCallback )
		{
			var buildingDef = Shared.ConfigCompactAccess.ToBuildingDef( data.DefId );
			var buildingLevel = data.Level;
			GenerateLabels( buildingDef, buildingLevel, props, addLabelCallback );
		}

		/// <summary>
		/// Upgrade rows for a building type rather than a placed instance. The current level is the
		/// player's global level for that def, as reported by the state helper.
		/// </summary>
		public static void CreateBuildingUpgradeLabels( Shared.Definitions.BuildingDef data, ClientConst.UpgradeProperty[] props, System.Action<LabelData> addLabelCallback )
		{
			var globalBuildingLvl = Shared.StateHelpers.BuildingsHelper.GetBuildingGlobalLevel( Locator.Player, data.DefId );

			GenerateLabels( data, globalBuildingLvl, props, addLabelCallback );
		}

		/// <summary>
		/// The rows of the info window: each property that has an upgrade row of the same name, with
		/// the building's current value and no gain.
		/// </summary>
		public static void CreateBuildingInfoLabels( Shared.DataModels.BuildingModel data, ClientConst.InfoProperty[] props, System.Action<LabelData> addLabelCallback )
		{
			var buildingDef = Shared.ConfigCompactAccess.ToBuildingDef( data.DefId );
			// Levels is indexed directly by the stored level, so the model's level must be a valid
			// index into the def.
			var levelDef = buildingDef.Levels[data.Level];
			var callbackList = GetLabelCallbackList();
			foreach( var prop in props )
			{
				ClientConst.UpgradeProperty upgradeProperty;
				System.Func<Shared.Definitions.BuildingDef, Shared.Definitions.BuildingLevelDef, Shared.Definitions.BuildingLevelDef, int, LabelData[]> getAttributeLabelCallback;
				// Info and upgrade properties are matched by member name through ToString and
				// Enum.TryParse. An info property with no upgrade property of the same name, or
				// with no mapped Show method, is skipped without a log entry.
				if( !System.Enum.TryParse( prop.ToString(), out upgradeProperty ) || !callbackList.TryGetValue( upgradeProperty, out getAttributeLabelCallback ) ) continue;
				// Passing the same level def as current and next makes every difference taken
				// between level defs zero. Show methods that work from the level number instead,
				// such as explorable regions, weapon damage and trade ship weight, still compare
				// against the level above.
				LabelData[] labelArray = getAttributeLabelCallback( buildingDef, levelDef, levelDef, data.Level );
				if( labelArray==null ) continue;
				foreach( var attributeLabel in labelArray )
				{
					addLabelCallback( attributeLabel );
				}
			}
		}

		//abstracted method::
		static void GenerateLabels( Shared.Definitions.BuildingDef info, int buildingLevel, ClientConst.UpgradeProperty[] props, System.Action<LabelData> addLabelCallback )
		{
			var callbackList = GetLabelCallbackList();

			for( int i=0; i<props.Length; i++ )
			{
				System.Func<Shared.Definitions.BuildingDef, Shared.Definitions.BuildingLevelDef, Shared.Definitions.BuildingLevelDef, int, LabelData[]> getAttributeLabelCallback = null;

				if( callbackList.TryGetValue( props[i], out getAttributeLabelCallback ) )
				{			
					// The level above is read for every mapped property, even for rows like Exp
					// that use only the next level. The def must therefore define buildingLevel +
					// 1.
					LabelData[] labelArray = getAttributeLabelCallback( info, info.Levels[buildingLevel], info.Levels[buildingLevel + 1], buildingLevel );

					// A null array means this property produces no row for the building; the loop
					// moves on.
					if( labelArray==null ) continue; //label type not available with given attributes
					
					foreach( var attributeLabel in labelArray )
					{
						addLabelCallback( attributeLabel );
					}
				}
				else
				{
					// An unmapped property adds no row. It only logs a warning, and the remaining
					// properties are still processed.
					Logger.Log( "key " + props[i] + " is not in the dictionary", "", LoggerLogLevel.Warning );
				}
			}
		}

		/*
		 * factory method for the map
		 */
		static System.Collections.Generic.Dictionary<ClientConst.UpgradeProperty, System.Func<Shared.Definitions.BuildingDef, Shared.Definitions.BuildingLevelDef, Shared.Definitions.BuildingLevelDef, int, LabelData[]>> GetLabelCallbackList()
		{
			// A fresh map is built on every call. Properties outside these twelve entries get no
			// row: GenerateLabels warns about them, and CreateBuildingInfoLabels skips them
			// silently.
			var ret = new System.Collections.Generic.Dictionary<ClientConst.UpgradeProperty, System.Func<Shared.Definitions.BuildingDef, Shared.Definitions.BuildingLevelDef, Shared.Definitions.BuildingLevelDef, int, LabelData[]>>();

			ret[ ClientConst.UpgradeProperty.Exp ] = ShowExp;
			ret[ ClientConst.UpgradeProperty.TroopCapacity ] = ShowTroopCap;
			ret[ ClientConst.UpgradeProperty.Health ] = ShowHealth;
			ret[ ClientConst.UpgradeProperty.Holds ] = ShowHolds;
			ret[ ClientConst.UpgradeProperty.ResourcePerHour ] = ShowResPerHour;
			ret[ ClientConst.UpgradeProperty.StorageCapacity ] = ShowStorageCap;
			ret[ ClientConst.UpgradeProperty.Protected ] = ShowProtected;
			ret[ ClientConst.UpgradeProperty.DamagePerSecond ] = ShowDamagePerS;
			ret[ ClientConst.UpgradeProperty.Damage ] = ShowDamage;
			ret[ ClientConst.UpgradeProperty.Energy ] = ShowEnergy;
			ret[ ClientConst.UpgradeProperty.ExplorableRegions ] = ShowExpRegions;
			ret[ ClientConst.UpgradeProperty.TradeShipWeight ] = ShowTradeShipWeight;

			return ret;
		}

		static LabelData[] ShowExpRegions( Shared.Definitions.BuildingDef buildingDef, Shared.Definitions.BuildingLevelDef currentLevel, Shared.Definitions.BuildingLevelDef futureLevel, int buildingLevel )
		{
			// Counts the map zones whose Observatory threshold is at or below the level, and at or
			// below the next level. The gain is the difference between the two counts. For
			// thresholds 0, 1 and 3, level 1 gives 2 and 2 (gain 0), while level 2 gives 2 and 3
			// (gain 1).
			int numCurrent = 0;
			int numFuture = 0;
			var zones = Locator.Defs.GlobalMap.Zones;
			foreach(var z in zones )
			{
				if( z.Value.Observatory <= buildingLevel ) numCurrent++;
				if( z.Value.Observatory <= (buildingLevel+1) ) numFuture++;
			}

			var ret = new LabelData( Locator.I18n.GetLabel( "LABELS_INFO_exp_regions" ), numCurrent.ToString(), (numFuture - numCurrent).ToString(), "DialogIcons_Radar" );

			return new LabelData[]{ret};
		}

		static LabelData[] ShowEnergy( Shared.Definitions.BuildingDef buildingDef, Shared.Definitions.BuildingLevelDef currentLevel, Shared.Definitions.BuildingLevelDef futureLevel, int buildingLevel )
		{
			// Shows the current StartingEnergy, with the next level's value minus it as the gain.
			// For example, 3 and 5 give "3" and "2".
			var currVal = currentLevel.StartingEnergy;
			var futureVal = futureLevel.StartingEnergy - currVal;
			
			var ret1 = new LabelData( Locator.I18n.Labels["LABELS_UPGRADE_energy"], currVal.ToString(), futureVal.ToString(), "DialogIcons_Energy" );
			return new LabelData[]{ret1};
		}
		
		static LabelData[] ShowDamagePerS( Shared.Definitions.BuildingDef buildingDef, Shared.Definitions.BuildingLevelDef currentLevel, Shared.Definitions.BuildingLevelDef futureLevel, int buildingLevel )
		{
			// Only the building's first weapon is read, and its weapon levels are indexed by the
			// building level number. That weapon must therefore have entries for the building
			// level and the one above it.
			var currWeapDef = Shared.ConfigCompactAccess.ToWeaponDef( buildingDef.Weapons[0] );
			var currWeaponLevel = currWeapDef.Levels[buildingLevel];
			var nextWeaponLevel = currWeapDef.Levels[buildingLevel+1];
			var currVal = Shared.ConfigCompactAccess.GetDamagePerSecond( currWeaponLevel );
			var nextVal = Shared.ConfigCompactAccess.GetDamagePerSecond( nextWeaponLevel );
			var ret1 = new LabelData( Locator.I18n.Labels["LABELS_UPGRADE_damage_per_second"], currVal.ToString(), (nextVal - currVal).ToString(), "DialogIcons_Damage" );
			return new LabelData[]{ret1};
		}
		
		static LabelData[] ShowDamage( Shared.Definitions.BuildingDef buildingDef, Shared.Definitions.BuildingLevelDef currentLevel, Shared.Definitions.BuildingLevelDef futureLevel, int buildingLevel )
		{
			var currWeapDef = Shared.ConfigCompactAccess.ToWeaponDef( buildingDef.Weapons[0] );
			var currWeaponLevel = currWeapDef.Levels[buildingLevel];
			var nextWeaponLevel = currWeapDef.Levels[buildingLevel+1];
			// Same weapon lookup as ShowDamagePerS, but it reads DamageInstant directly instead of
			// using the per-second helper.
			var currVal = currWeaponLevel.DamageInstant;
			var nextVal = nextWeaponLevel.DamageInstant;
			var ret1 = new LabelData( Locator.I18n.Labels["LABELS_UPGRADE_damage"], currVal.ToString(), (nextVal - currVal).ToString(), "DialogIcons_Damage" );
			return new LabelData[]{ret1};
		}
		
		static LabelData[] ShowProtected( Shared.Definitions.BuildingDef buildingDef, Shared.Definitions.BuildingLevelDef currentLevel, Shared.Definitions.BuildingLevelDef futureLevel, int buildingLevel )
		{
			// Both columns get a % suffix. For example, 20 and 35 give "20%" and "15%".
			var diff = ( futureLevel.ProtectedResourcesPercent - currentLevel.ProtectedResourcesPercent );
			var ret1 = new LabelData( Locator.I18n.GetLabel( "LABELS_INFO_protected" ), (currentLevel.ProtectedResourcesPercent + "%"), (diff + "%"), "DialogIcons_Vault" );
			
			return new LabelData[]{ret1};
		}
		
		static LabelData[] ShowStorageCap( Shared.Definitions.BuildingDef buildingDef, Shared.Definitions.BuildingLevelDef currentLevel, Shared.Definitions.BuildingLevelDef futureLevel, int buildingLevel )
		{
			var currentStoredResource = currentLevel.MaxStoredResource;
			var futureStoredResource = futureLevel.MaxStoredResource;

			// Produces one row per resource key of the current level. Each key is read from the
			// next level's map with the indexer rather than TryGetValue, so it must exist there
			// too.
			var resourceNames = currentStoredResource.Keys;
			
			var ret = new LabelData[ resourceNames.Count ];
			
			int cnt=0;
			foreach( var resName in resourceNames )
			{
				var currVal = currentStoredResource[resName];
				var futureVal = futureStoredResource[resName];
				var diff = futureVal - currVal;
				ret[cnt] = new LabelData( Locator.I18n.GetLabel( "LABELS_UPGRADE_storage_capacity" ), currVal.ToString(), diff.ToString(), InfoWindowUtils.ResourceToIconName( resName ) );
				cnt++;
			}
			
			return ret;
		}
		
		static LabelData[] ShowResPerHour( Shared.Definitions.BuildingDef buildingDef, Shared.Definitions.BuildingLevelDef currentLevel, Shared.Definitions.BuildingLevelDef futureLevel, int buildingLevel )
		{
			var currentResPerHour = currentLevel.ResourcesPerHour;
			var futureResPerHour = futureLevel.ResourcesPerHour;
			
			// Rows follow the current level's resources only, so a resource that first appears at
			// the next level gets no row.
			var ret = new LabelData[ currentResPerHour.Count ];
			int cnt = 0;

			var I18n = Locator.I18n;
			foreach( var resPerHour in currentResPerHour )
			{
				int diff = 0;
				int futureResVal = 0;
				// A resource missing from the next level leaves diff at 0.
				if( futureResPerHour.TryGetValue( resPerHour.Key, out futureResVal ) )
				{
					diff = futureResVal - resPerHour.Value;
				}

				// The {resources} placeholder is replaced by the localized name found under
				// "RESOURCE_" plus the resource key.
				string displayText = I18n.GetLabel( "LABELS_UPGRADE_resource_per_hour" ).Replace( "{resources}", I18n.Get("RESOURCE_"+resPerHour.Key));
				ret[cnt] = new LabelData( displayText, resPerHour.Value.ToString(), diff.ToString(), InfoWindowUtils.ResourceToIconName( resPerHour.Key ) );
				cnt++;
			}
			return ret;
		}
		
		static LabelData[] ShowHolds( Shared.Definitions.BuildingDef buildingDef, Shared.Definitions.BuildingLevelDef currentLevel, Shared.Definitions.BuildingLevelDef futureLevel, int buildingLevel )
		{
			// Same pattern as ShowResPerHour, applied to ResourcesMax: one row per current
			// resource, and a gain of 0 when the next level lacks that resource.
			var currentResMax = currentLevel.ResourcesMax;
			var futureResMax = futureLevel.ResourcesMax;
			
			var ret = new LabelData[ currentResMax.Count ];
			int cnt = 0;
			foreach( var key in currentResMax )
			{
				int diff = 0;
				int futureResVal = 0;
				if( futureResMax.TryGetValue( key.Key, out futureResVal ) )
				{
					diff = futureResVal - key.Value;
				}

				ret[cnt] = new LabelData( Locator.I18n.GetLabel( "LABELS_UPGRADE_holds_max" ), key.Value.ToString(), diff.ToString(), InfoWindowUtils.ResourceToIconName( key.Key ) );
				cnt++;
			}
			return ret;
		}
		
		static LabelData[] ShowHealth( Shared.Definitions.BuildingDef buildingDef, Shared.Definitions.BuildingLevelDef currentLevel, Shared.Definitions.BuildingLevelDef futureLevel, int buildingLevel )
		{
			var currVal = currentLevel.Hitpoints;
			var futureVal = futureLevel.Hitpoints - currVal;
			var ret1 = new LabelData( Locator.I18n.GetLabel( "LABELS_UPGRADE_health" ), currVal.ToString(), futureVal.ToString(), "DialogIcons_Heart" );
			return new LabelData[]{ret1};
		}
		
		static LabelData[] ShowExp( Shared.Definitions.BuildingDef buildingDef, Shared.Definitions.BuildingLevelDef currentLevel, Shared.Definitions.BuildingLevelDef futureLevel, int buildingLevel )
		{
			// The current column is empty, and the gain column holds the next level's XpGain.
			var ret1 = new LabelData( Locator.I18n.GetLabel("LABELS_UPGRADE_experience_points"), string.Empty, futureLevel.XpGain.ToString(), "DialogIcons_Experience" );
			return new LabelData[]{ret1};
		}
		
		static LabelData[] ShowTradeShipWeight( Shared.Definitions.BuildingDef buildingDef, Shared.Definitions.BuildingLevelDef currentLevel, Shared.Definitions.BuildingLevelDef futureLevel, int buildingLevel )
		{

			// The value is the largest Weight among trade contracts whose ShipLevel is at or below
			// the level. Suppose contracts are ShipLevel 1 with weight 10 and ShipLevel 2 with
			// weight 25. At level 1 the current weight is 10 and the next is 25, so the row shows
			// "10" with gain "15". SafeLinq.Max returns the contract itself, and its Weight is
			// then read.
			var tradeshipMap = Locator.Defs.TradeContracts;

			var allowedTradeShips = Shared.SafeLinq.FindAll( tradeshipMap.Values, x=>x.ShipLevel <= buildingLevel );
			int currRequiredWeight = Shared.SafeLinq.Max(allowedTradeShips, x=>x.Weight ).Weight;

			var allowedTradeShipsFuture = Shared.SafeLinq.FindAll( tradeshipMap.Values, x=>x.ShipLevel <= (buildingLevel+1) );
			int futureRequiredWeight = Shared.SafeLinq.Max(allowedTradeShipsFuture, x=>x.Weight ).Weight;

			int diff =futureRequiredWeight - currRequiredWeight;

			// The {weight} placeholder is blanked because the number goes in its own column.
			string tradeshipWeightLabel = Locator.I18n.GetLabel( "LABELS_RACE_require_weight" ).Replace( "{weight}", string.Empty );
			var ret1 = new LabelData( tradeshipWeightLabel, currRequiredWeight.ToString(), diff.ToString(), "DialogIcons_Weight" );

			return new LabelData[]{ret1};
		}

		
		static LabelData[] ShowTroopCap( Shared.Definitions.BuildingDef buildingDef, Shared.Definitions.BuildingLevelDef currentLevel, Shared.Definitions.BuildingLevelDef futureLevel, int buildingLevel )
		{
			var currVal = currentLevel.HousingSpace;
			var futureVal = futureLevel.HousingSpace - currVal;
			var ret1 = new LabelData( Locator.I18n.GetLabel( "LABELS_UPGRADE_troop_capacity" ), currVal.ToString(), futureVal.ToString(), "DialogIcons_Units" );
			return new LabelData[]{ret1};
		}
	}
}
