/*
 * Idle state for the scout scene's state machine: Execute always returns Continue, so the machine
 * stays in it, and the state holds no data.
 */
using FSM.BelveTro;
using Scenes.BaseGameScene;
using UnityEngine;

namespace Scenes.ScoutScene
{
    public class ScoutSceneStateRegular : BelveTroBaseState<ScoutSceneManager>
    {
        #region implemented abstract members of FSMState

        public override FSM.StateExecuteResult Execute()
        {
            return FSM.StateExecuteResult.Continue;
        }


        #endregion

        public ScoutSceneStateRegular()
        {

        }
    }
}
