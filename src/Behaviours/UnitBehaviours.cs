using System;
using System.Collections.Generic;
using Shared.Definitions;
using UnityEngine;
using Utils;

namespace Behaviours
{
	/// <summary>
	/// Base of the battle units: their def and level, view and navigation agent.
	/// </summary>
	public class BaseUnitBehaviour : CachedFSMBehaviour
	{
		protected BaseGameSceneManager sceneManager;

		public UnitDef UnitDef { get; protected set; }
		public int Level { get; protected set; }
		public FFP MoveSpeed { get; set; }
		public Views.UnitViewController View { get; protected set; }
		public Views.UnitViewData ViewData { get; protected set; }
		public NavigationAgentBehaviour NavAgent { get; protected set; }

		public void Init(UnitDef def, int level, CombatContext env)
		{
			UnitDef = def;
			Level = level;
			sceneManager = Locator.ScenesSwitcher.GetScene<BaseGameSceneManager>();
			NavAgent = GetComponent<NavigationAgentBehaviour>();
			ViewData = new Views.UnitViewData();
			MoveSpeed = def.MoveSpeed;
			Init(env);
			CreateUnitView();
		}

		public virtual void CreateUnitView()
		{
			View = Utils.Unity.GameObjectUtils.CreateGameObjectWithComponent<Views.UnitViewController>("View", CachedTransform);
		}
	}

	/// <summary>
	/// Moves a unit over the field along its path, point by point at the unit's MoveSpeed; tells
	/// when it has arrived. A frozen agent stands still.
	/// </summary>
	public class NavigationAgentBehaviour : CachedBehaviour
	{
		public event Action<NavigationAgentBehaviour> OnDestinationReached;

		public List<Vector3> Path { get; private set; }
		public bool Frozen { get; private set; }

		public void ForcePath(List<Vector3> path)
		{
			Path = path;
		}

		public void Stop()
		{
			Path = null;
		}

		void Update()
		{
			if (Path == null || Frozen)
				return;
			var unit = GetComponent<BaseUnitBehaviour>();
			float step = (float)(unit.MoveSpeed * unit.Env.time.deltaTime);
			Vector3 way = Path[0] - CachedTransform.position;
			way.y = 0f;
			if (way.magnitude > step)
			{
				CachedTransform.position += way.normalized * step;
				return;
			}
			CachedTransform.position = Path[0];
			Path.RemoveAt(0);
			if (Path.Count > 0)
				return;
			Path = null;
			if (OnDestinationReached != null)
				OnDestinationReached(this);
		}

		public void Freeze()
		{
			Frozen = true;
		}

		public void Unfreeze()
		{
			Frozen = false;
		}

	}
}
