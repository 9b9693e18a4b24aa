/*
 * Identifiers for every BelveTro state-machine state, grouped by owner: units, workers, dropships,
 * cargo and trade ships, buildings, projectiles and whole scenes.
 */
namespace FSM.BelveTro
{
	/// <summary>
	/// Belvetro game play FSM state identifier.
	/// </summary>
	public enum FSMStateID
	{
		UnitIdle,
		BattleUnitIdle,
		BattleUnitLanding,
		BattleUnitDecision,
		BattleUnitMoveAndAttack,
		BattleUnitMoveToTarget,
		BattleUnitAttack,
		BattleUnitDied,
		BattleUnitRetreat,
		BattleUnitInDropship,
		WorkerUnitRelax,
		WorkerUnitDecision,
		WorkerUnitMoveToTarget,
		WorkerUnitBuild,
		WorkerUnitRetreat,
		DropshipIdle,
		DropshipLanding,
		PlatzReinforce,
		CargoShipIdle,
		CargoShipArrive,
		CargoShipDepart,
		CargoShipReady,
		TradeshipIdle,
		TradeshipUpgrade,
		TradeshipBuild,
		TradeshipRace,
		BuildingBuilding,
		BuildingIdle,
		BuildingDeactivated,
		BuildingPreview,
		BuildingAttack,
		BuildingDied,
		BuildingProduction,
		BuildingRepair,
		BuildingUpgrade,
		BuildingGlobalUpgrade,
		BuildingUnitUpgrade,
		ProjectileFly,
		ProjectileInfluence,
		ProjectileStraight,
		ProjectileFlareFly,
		ProjectileFlareInfluence,
		BattleScenePrepare,
		BattleSceneBattle,
		BattleSceneRetreat,
		BattleSceneWin,
		BattleSceneEnd,
		BuildSceneRegular,
		ScoutSceneRegular
	}
}
