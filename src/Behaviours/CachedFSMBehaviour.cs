/*
 * Base for behaviours run by a BelveTroStateMachine. Init stores the combat context and then
 * builds the machine through the virtual InitStateMachine, which subclasses override to register
 * their states. CustomUpdate advances the machine once per call after Init, and Uninit releases
 * it.
 */
using FSM.BelveTro;

using Shared;

using UnityEngine;

namespace Behaviours
{
  public class CachedFSMBehaviour : CachedBehaviour
  {
    protected BelveTroStateMachine fsm;

    public CombatContext Env { get; protected set; }

    public void Init(CombatContext env)
    {
      base.Init();
      Env = env;
      InitStateMachine();
    }

    protected virtual void InitStateMachine()
    {
      fsm = new BelveTroStateMachine(this, Env);
    }

    public virtual void CustomUpdate()
    {
      if (!initialized) return;
      fsm.Update();
    }

    public override void Uninit()
    {
      if (!initialized) return;
      base.Uninit();
      if (fsm != null)
        fsm.Uninit();
    }
  }
}
