/*
 * Modes for a unit: attack in place, move and attack, or only move.
 */
namespace Behaviours
{
	public enum AttackOption
	{
		StayAndAttack = 0,
		MoveAndAttack = 1,
		Move = 2
	}
}
