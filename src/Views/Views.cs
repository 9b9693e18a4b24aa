using System;
using Shared.Definitions;
using UnityEngine;

namespace Views
{
	/// <summary>
	/// How a building looks: its skin by level or destroyed, its draw depth, its highlight. The
	/// view loads at its first frame, as a model loaded in the background would, and raises
	/// OnViewLoaded then.
	/// </summary>
	public class BuildingViewController : CachedBehaviour
	{
		public event Action OnViewLoaded;

		public string Skin { get; private set; }
		public int Depth { get; private set; }
		public bool Highlighted { get; private set; }
		public int DamageFxCount { get; private set; }

		protected BuildingDef def;

		public void Init(BuildingDef def, int mapSize, bool isPlayerScene, bool b4 = false)
		{
			base.Init();
			this.def = def;
		}

		void Start()
		{
			if (OnViewLoaded != null)
				OnViewLoaded();
		}

		public void SetSkinNormal(int level)
		{
			Skin = def.DefId + "_" + level;
		}

		public void SetSkinDestroyed()
		{
			Skin = def.DefId + "_destroyed";
		}

		public void SetDepth(int depth)
		{
			Depth = depth;
		}

		public void Highlight()
		{
			Highlighted = true;
		}

		public void Unhighlight()
		{
			Highlighted = false;
		}

		public void AddDamageFx()
		{
			DamageFxCount++;
		}
	}

	public class BasePlates
	{
		public Color color = Color.white;
	}

	/// <summary>
	/// A building standing on plates that show whether it can be placed.
	/// </summary>
	public class PlateBuildingViewController : BuildingViewController
	{
		public BasePlates basePlates = new BasePlates();
	}

	/// <summary>
	/// A building with a turning tower and the pivots its projectiles leave from.
	/// </summary>
	public class ToweredBuildingViewController : BuildingViewController
	{
		public Transform[] ProjectileSpawnPivot;
		public Vector3 LookDirection { get; private set; }

		public void SetLookDirection(Vector3 direction)
		{
			LookDirection = direction;
		}
	}

	/// <summary>
	/// Where a building's view stands and looks.
	/// </summary>
	public class BuildingViewData
	{
		public float Angle { get; private set; }
		public Vector3 TowerDirection { get; private set; }
		public Vector3 Position { get; private set; }

		public BuildingViewData(float angle)
		{
			Angle = angle;
		}

		public void ForceTowerDirection(Vector3 direction)
		{
			TowerDirection = direction;
		}

		public void SetPosition(Vector3 position)
		{
			Position = position;
		}
	}

	/// <summary>
	/// The island's build and landing grids, shown while placing buildings or landing troops. Its
	/// children are the cells of the landing grid, active while that grid shows.
	/// </summary>
	public class IslandGridsBuilder : MonoBehaviour
	{
		public enum GridType
		{
			Building,
			Landing,
			Composed
		}

		public GridType? Shown { get; private set; }

		public void ShowGrid(GridType type)
		{
			Shown = type;
			SetLandingCells(type == GridType.Landing);
		}

		public void HideGrids()
		{
			Shown = null;
			SetLandingCells(false);
		}

		void SetLandingCells(bool active)
		{
			for (int i = 0; i < transform.childCount; i++)
				transform.GetChild(i).gameObject.SetActive(active);
		}
	}
}

namespace Views
{
	/// <summary>
	/// The animations a unit's body and weapon play.
	/// </summary>
	public class ViewState
	{
		public enum AnimationType
		{
			Idle,
			Move
		}

		public enum AnimationWrap
		{
			Loop,
			Once
		}
	}

	/// <summary>
	/// How a unit looks: the animations it plays, where its projectiles leave and its HP bar sits.
	/// </summary>
	public class UnitViewController : CachedBehaviour
	{
		public Transform[] ProjectileSpawnPivot;
		public Transform HPBarPivot;
		public ViewState.AnimationType Body { get; private set; }
		public ViewState.AnimationType Weapon { get; private set; }
		public bool Paused { get; private set; }

		public void PlayBody(ViewState.AnimationType type, ViewState.AnimationWrap wrap)
		{
			Body = type;
		}

		public void PlayWeapon(ViewState.AnimationType type, ViewState.AnimationWrap wrap)
		{
			Weapon = type;
		}

		public void Pause()
		{
			Paused = true;
		}

		public void Resume()
		{
			Paused = false;
		}

		public void Stop()
		{
			Paused = true;
		}

		public void AddDamageFx()
		{
		}
	}

	public class UnitViewData
	{
		public Vector3 BodyDirection { get; private set; }
		public Vector3 TowerDirection { get; private set; }

		public void ForceBodyDirection(Vector3 direction)
		{
			BodyDirection = direction;
		}

		public void ForceTowerDirection(Vector3 direction)
		{
			TowerDirection = direction;
		}
	}

	public class ProjectileViewController : CachedBehaviour
	{
		public Vector3 Direction { get; private set; }

		public void SetDirection(Vector3 direction)
		{
			Direction = direction;
		}
	}

	public class InfluenceViewController : CachedBehaviour
	{
		public float Size { get; private set; }

		public void SetSize(float radius)
		{
			Size = radius;
		}
	}
}
