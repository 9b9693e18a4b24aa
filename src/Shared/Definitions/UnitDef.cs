/*
 * Unit types, each with its level rows. Each LockableList field takes every non-empty cell of its
 * column span, and Lock freezes those lists after the base Lock has run.
 */
using System;
using Common.Levels;

namespace Shared.Definitions
{
	public class UnitDef : LevelsCSVDef<UnitLevelDef>
	{
		public string DefId = String.Empty;
		public string Behaviour = String.Empty;
		public string DieEffect = String.Empty;
		public float MaxAttackRange;
		public float AttackRange;
		public float AttackSpeed;
		public float MoveSpeed;
		public int Energy;
		public LockableList<string> Weapons = new LockableList<string>();
		public LockableList<string> DieSound = new LockableList<string>();
		public LockableList<string> LandingSound = new LockableList<string>();

		public override void Lock()
		{
			base.Lock();
			Weapons.Lock();
			DieSound.Lock();
			LandingSound.Lock();
		}
	}

	public class UnitLevelDef : SimpleCSVDef
	{
		public int Hitpoints;
		public int Damage;
		public int TrainingCost;
		public int XpGain;
		public int ResearchTimeS;
		/// <summary>
		/// Filled from its column span and keyed by the second name row. Empty cells add no key.
		/// </summary>
		public LockableDictionary<string, int> ResearchCost = new LockableDictionary<string, int>();

		public override void Lock()
		{
			ResearchCost.Lock();
		}
	}
}
