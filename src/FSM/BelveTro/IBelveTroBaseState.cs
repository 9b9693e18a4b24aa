/*
 * Narrows the generic state contract to BelveTro state and signal ids and adds a readable and
 * writable CombatContext.
 */
using FSM.BelveTro;

namespace FSM.BelveTro
{
	public interface IBelveTroBaseState : IState<FSMStateID, FSMSignalID>
	{
		CombatContext env
		{
			get;
			set;
		}
	}
}
