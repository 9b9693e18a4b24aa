/*
 * Signal identifiers sent to the BelveTro state machines.
 */
namespace FSM.BelveTro
{
	/// <summary>
	/// No values are set explicitly, so each member's number is its position counting from zero,
	/// and inserting or reordering members changes the number of every member after it.
	/// </summary>
	public enum FSMSignalID
	{
		//Battle
		BattleStarted,
		UPGRADE_STARTED,
		GLOBAL_UPGRADE_STARTED,
		CANCEL,
		PRODUCTION_STARTED,
		MAP_BUILDING_DEACTIVATE,
		AllResourcesPicked,
		SIGNAL_LANDING_STARTED,
		SIGNAL_RETREAT_STARTED,
		TradeContractStarted,
		TradeContractCompleted,
		LandingStarted,
		Deactivate,
		Retreat,
		DestinationMarkerChanged,
		RetreatRequested,
		ArmyDestroyed,
		DefenseDestroyed
	}
}
