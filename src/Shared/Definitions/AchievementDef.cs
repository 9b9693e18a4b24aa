/*
 * An achievement type: a DefId plus per-level rows that add no fields.
 */
using System;
using Common.Levels;

namespace Shared.Definitions
{
	public class AchievementDef : LevelsCSVDef<AchievementLevelDef>
	{
		public string DefId = String.Empty;
	}

	public class AchievementLevelDef : SimpleCSVDef
	{
	}
}
