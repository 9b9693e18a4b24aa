/*
 * Builds upgrade rows for a projectile weapon, comparing the player's upgradeable level of it with
 * the level above. A small property-to-builder map is rebuilt on every call, and each requested
 * property's row goes to the callback in order. Unmapped properties are logged as warnings and
 * skipped. Each builder returns exactly one row rather than an array.
 */
namespace GameGUI.Dialogs.Upgrade
{
	//generic helper class for Projectile upgrade labels
	public static class ProjectileUpgradeWindowUtils
	{

		public static void CreateProjectileUpgradeLabels( Shared.Definitions.WeaponDef data, ClientConst.UpgradeProperty[] props, System.Action<LabelData> addLabelCallback )
		{
			var upgradeableProjectileLevel = Shared.StateHelpers.ProjectilesHelper.GetUpgradeableProjectileLevel( Locator.Player, data.DefId );

			//doing it inline because there is not more that 4 properties
			var callbackList = new System.Collections.Generic.Dictionary<ClientConst.UpgradeProperty, System.Func<Shared.Definitions.WeaponLevelDef, Shared.Definitions.WeaponLevelDef, LabelData>>();
			callbackList[ ClientConst.UpgradeProperty.Damage ] = ShowDamage;
			callbackList[ ClientConst.UpgradeProperty.Duration ] = ShowDuration;
			callbackList[ ClientConst.UpgradeProperty.Heal ] = ShowHeal;
			callbackList[ ClientConst.UpgradeProperty.Exp ] = ShowExp;


			for( int i=0; i<props.Length; i++ )
			{
				System.Func<Shared.Definitions.WeaponLevelDef, Shared.Definitions.WeaponLevelDef, LabelData> getAttributeLabelCallback = null;
				
				if( callbackList.TryGetValue( props[i], out getAttributeLabelCallback ) )
				{
					// The weapon's Levels must hold an entry at the upgradeable level plus one.
					LabelData attributeLabel = getAttributeLabelCallback( data.Levels[upgradeableProjectileLevel], data.Levels[upgradeableProjectileLevel+1] );
					
					addLabelCallback( attributeLabel );
				}
				else
				{
					Logger.Log( "key " + props[i] + " is not in the dictionary", "", LoggerLogLevel.Warning );
				}
			}
		}




		static LabelData ShowDamage( Shared.Definitions.WeaponLevelDef currentLevel, Shared.Definitions.WeaponLevelDef futureLevel )
		{
			// The int casts truncate any fraction before the difference is taken.
			var currVal = (int)currentLevel.DamageInstant;
			var futureVal = (int)futureLevel.DamageInstant - currVal;
			
			string dmgLabel = Locator.I18n.GetLabel( "LABELS_UPGRADE_damage" );
			return new LabelData( dmgLabel, currVal.ToString(), futureVal.ToString(), "DialogIcons_Damage" );
		}

		static LabelData ShowDuration( Shared.Definitions.WeaponLevelDef currentLevel, Shared.Definitions.WeaponLevelDef futureLevel )
		{
			// Milliseconds become whole seconds by integer division before subtracting. So 4500
			// and 6000 ms give 4 and 6 seconds, and a gain of 2 rather than 1.5. Both values are
			// then formatted by GetTimeText.
			long currVal = currentLevel.InfluenceTimeMS / 1000;
			long futureVal = (futureLevel.InfluenceTimeMS / 1000) - currVal;

			string durationLabel = Locator.I18n.GetLabel( "LABELS_UPGRADE_duration" );
			return new LabelData( durationLabel, Utils.Misc.GetTimeText(currVal), Utils.Misc.GetTimeText(futureVal), "DialogIcons_Time" );
		}

		static LabelData ShowHeal( Shared.Definitions.WeaponLevelDef currentLevel, Shared.Definitions.WeaponLevelDef futureLevel )
		{
			// Absolute values let a negative DamageInstant show as a positive heal amount. For
			// example, -50 and -80 give "50" and a gain of "30".
			var currVal = (int)System.Math.Abs(currentLevel.DamageInstant);
			var futureVal = ((int)System.Math.Abs(futureLevel.DamageInstant)) - currVal;
			
			string healLabel = Locator.I18n.GetLabel( "LABELS_UPGRADE_heal" );
			return new LabelData( healLabel, currVal.ToString(), futureVal.ToString(), "DialogIcons_HEAL" );
		}

		static LabelData ShowExp( Shared.Definitions.WeaponLevelDef currentLevel, Shared.Definitions.WeaponLevelDef futureLevel )
		{
			string expLabel = Locator.I18n.GetLabel( "LABELS_UPGRADE_experience_points" );
			// The current column is empty; only the next level's XpGain is shown.
			return new LabelData( expLabel, string.Empty, futureLevel.XpGain.ToString(), "DialogIcons_Experience" );
		}
	}
}
