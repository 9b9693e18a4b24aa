/*
 * Weapon types, with per-level rows of damage, influence and research values.
 */
using System;
using Common.Levels;

namespace Shared.Definitions
{
	public class WeaponDef : LevelsCSVDef<WeaponLevelDef>
	{
		public string DefId = String.Empty;
		public string Behaviour = String.Empty;
		public string InfluenceDefId = String.Empty;
		public string MissSound = String.Empty;
		public int MaxInfluenceTargets;
		public int Energy;				// the battleship's energy for a shot
		public bool Freeze;
		public bool Smoke;
	}

	public class WeaponLevelDef : SimpleCSVDef
	{
		public float DamageInstant;
		public float DamagePerSecond;
		/// <summary>
		/// Milliseconds, unlike the seconds of ResearchTimeS.
		/// </summary>
		public int InfluenceTimeMS;
		public float LifeLeach;
		public float InfluenceRadiusMapItems;
		public float InfluenceRadiusUnits;
		public float RandomRadius;
		public int TimeBetweenHitsMS;
		public int NumberOfHits;
		public int XpGain;
		public int ResearchTimeS;
		/// <summary>
		/// ProjectilesHelper.GetWeaponUpgradePrice reads this from the level one above the player's
		/// current weapon level, so the entry at level L is the price of reaching L.
		/// </summary>
		public LockableDictionary<string, int> ResearchCost = new LockableDictionary<string, int>();

		public override void Lock()
		{
			ResearchCost.Lock();
		}
	}
}
