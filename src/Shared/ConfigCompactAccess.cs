using Shared.Definitions;

namespace Shared
{
	/// <summary>
	/// Short lookups of definitions by id in Locator.Defs; null for an unknown id.
	/// </summary>
	public static class ConfigCompactAccess
	{
		public static BuildingDef ToBuildingDef(this string defId)
		{
			BuildingDef def;
			return defId != null && Locator.Defs.Buildings.TryGetValue(defId, out def) ? def : null;
		}

		public static UnitDef ToUnitDef(this string defId)
		{
			UnitDef def;
			return defId != null && Locator.Defs.Units.TryGetValue(defId, out def) ? def : null;
		}

		public static WeaponDef ToWeaponDef(this string defId)
		{
			WeaponDef def;
			return defId != null && Locator.Defs.Weapons.TryGetValue(defId, out def) ? def : null;
		}

		/// <summary>
		/// The steady damage plus the hits' damage spread over the time between them.
		/// </summary>
		public static float GetDamagePerSecond(WeaponLevelDef level)
		{
			return level.DamagePerSecond + (level.TimeBetweenHitsMS > 0 ? level.DamageInstant * 1000f / level.TimeBetweenHitsMS : 0f);
		}
	}
}
