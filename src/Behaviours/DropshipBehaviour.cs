using System;
using System.Collections.Generic;
using FSM.BelveTro;
using NextGen.Events;
using Shared.DataModels;
using Shared.Definitions;
using Shared.StateHelpers;
using UnityEngine;

namespace Behaviours
{
	/// <summary>
	/// A landing craft with the units of one Platz of the player's island, aboard until it lands.
	/// Sent ashore, it sails to the shore point and lets its units out to walk to the final point.
	/// It steps its units.
	/// </summary>
	public class DropshipBehaviour : CachedFSMBehaviour
	{
		public const float SPEED = 4f;

		public GameEventAction<DropshipBehaviour> OnLandingStarted;

		public List<BattleUnitBehaviour> Units { get; protected set; }
		public bool IsLanded { get; protected set; }
		public string UnitsType { get; protected set; }
		public string PlatzId { get; protected set; }
		public Vector3 ShorePoint { get; protected set; }
		public Vector3 FinalPoint { get; protected set; }

		/// <summary>
		/// The Platz's units at the player's research level, on the units layer, waiting aboard.
		/// </summary>
		public void Init(BuildingModel platz, CombatContext env)
		{
			PlatzId = platz.Id;
			UnitsType = platz.UnitsType;
			Units = new List<BattleUnitBehaviour>();
			Init(env);
			UnitDef def = Locator.Defs.Units[UnitsType];
			int level = UnitsHelper.GetUpgradeableUnitLevel(Locator.Player, UnitsType);
			GameObject hpBarPrefab = Locator.Resources.GetSync<GameObject>("Misc/HPBar/HPBar");
			for (int i = 1; i <= platz.UnitsNum; i++)
			{
				var go = new GameObject(UnitsType + i);
				go.layer = ClientConst.LayersId.UnitLayer;
				go.transform.SetParent(CachedTransform, false);
				go.AddComponent<NavigationAgentBehaviour>();
				var unit = (BattleUnitBehaviour)go.AddComponent(Type.GetType("Behaviours." + def.Behaviour));
				unit.Init(def, level, env, hpBarPrefab);
				go.SetActive(false);
				Units.Add(unit);
			}
		}

		protected override void InitStateMachine()
		{
			base.InitStateMachine();
			fsm.RegisterState(FSMStateID.DropshipIdle, typeof(States.DropshipStateIdle));
			fsm.RegisterState(FSMStateID.DropshipLanding, typeof(States.DropshipStateLanding));
			fsm.SetStartState(FSMStateID.DropshipIdle);
		}

		/// <summary>
		/// Sends the craft ashore: it counts as landed from now on.
		/// </summary>
		public void Land(Vector3 shorePoint, Vector3 finalPoint)
		{
			ShorePoint = shorePoint;
			FinalPoint = finalPoint;
			IsLanded = true;
			fsm.SendSignal(FSMSignalID.SIGNAL_LANDING_STARTED);
			EventsManager.Dispatch(OnLandingStarted, this);
		}

		public override void CustomUpdate()
		{
			base.CustomUpdate();
			foreach (var unit in Units)
				unit.CustomUpdate();
		}

		public override void Uninit()
		{
			foreach (var unit in Units)
				unit.Uninit();
			base.Uninit();
		}
	}
}
