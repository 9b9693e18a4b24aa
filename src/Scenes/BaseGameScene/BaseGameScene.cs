using System.Collections.Generic;
using Behaviours;
using Shared.DataModels;
using Shared.Definitions;
using UnityEngine;

namespace Scenes.BaseGameScene
{
	/// <summary>
	/// The camera of a game scene: the scene's main camera in its rig, panned over the ground
	/// (y = 0) with the ground point it looks at kept on the island, coasting on after a drag, and
	/// zoomed by a pinch between half and one and a half times its first distance; the tooltips
	/// scale with the zoom.
	/// </summary>
	public class BaseGameCameraControllerState : BaseCameraControllerState
	{
		const float IMPULSE = 1f;
		const float DECELERATION = 10f;
		const float MAX_IMPULSE = 1f;
		const float MIN_ZOOM = 0.5f;
		const float MAX_ZOOM = 1.5f;

		CustomCamera.Scroll.ICameraScroller scroller;
		Rect bounds;
		float startDistance;
		Vector3 lastPan;

		public UnityEngine.Camera Camera
		{
			get { return UnityEngine.Camera.main; }
		}

		public Transform CachedTransformIn
		{
			get { return Camera.transform; }
		}

		/// <summary>
		/// Pans and zooms move the rig; the camera in it only shakes.
		/// </summary>
		Transform Rig
		{
			get { return CachedTransformIn.parent; }
		}

		float Distance
		{
			get { return Rig.position.y / -CachedTransformIn.forward.y; }
		}

		/// <summary>
		/// The ground point in the middle of the view.
		/// </summary>
		Vector3 Focus
		{
			get { return Rig.position + CachedTransformIn.forward * Distance; }
		}

		/// <summary>
		/// The focus stays on the island, the scroller's bounds.
		/// </summary>
		public override void Enable()
		{
			Vector3 center = Locator.ScenesSwitcher.GetScene<BaseGameSceneManager>().Field.Center;
			bounds = new Rect(0f, 0f, center.x * 2f, center.z * 2f);
			scroller = new CustomCamera.Scroll.AbsoluteCameraScroller(IMPULSE, DECELERATION, bounds, MAX_IMPULSE);
			startDistance = Distance;
		}

		public override void Update()
		{
			if (scroller.Moving)
				LookAt(scroller.Update(Time.deltaTime, Focus), Distance);
		}

		/// <summary>
		/// Puts the rig so that the camera looks at the focus, kept within the bounds, from that
		/// distance.
		/// </summary>
		void LookAt(Vector3 focus, float distance)
		{
			focus.x = Mathf.Clamp(focus.x, bounds.xMin, bounds.xMax);
			focus.z = Mathf.Clamp(focus.z, bounds.yMin, bounds.yMax);
			Rig.position = focus - CachedTransformIn.forward * distance;
		}

		/// <summary>
		/// The point of the ground under a screen position.
		/// </summary>
		public override Vector3 ScreenToWorld(Vector3 screen)
		{
			Ray ray = Camera.ScreenPointToRay(screen);
			float distance = ray.direction.y == 0f ? 0f : -ray.origin.y / ray.direction.y;
			return ray.origin + ray.direction * distance;
		}

		/// <summary>
		/// Pans the camera so that the ground point under oldWorld goes to newWorld.
		/// </summary>
		public void Move(Vector3 oldWorld, Vector3 newWorld)
		{
			lastPan = oldWorld - newWorld;
			LookAt(Focus + lastPan, Distance);
		}

		public override void Move(CameraControll controll)
		{
			Move(ScreenToWorld(controll.LastScreenPosition), ScreenToWorld(controll.CurrentScreenPosition));
		}

		/// <summary>
		/// A finger lifted after a pan lets the camera coast on.
		/// </summary>
		public override void Release(CameraControll controll, int controllsCount)
		{
			if (controllsCount == 1 && controll.Moved)
				scroller.StartScroll(Focus, lastPan);
		}

		/// <summary>
		/// Zooms in by the pinch's spread (0.1 for 10 % wider) about the focus; a pinch does not
		/// coast.
		/// </summary>
		public override void Scroll(float delta)
		{
			lastPan = Vector3.zero;
			float distance = Mathf.Clamp(Distance / (1f + delta), startDistance * MIN_ZOOM, startDistance * MAX_ZOOM);
			LookAt(Focus, distance);
			Locator.ScenesSwitcher.GetScene<BaseGameSceneManager>().Tooltips.SetScale(distance / startDistance);
		}

		public override void MoveSync(Vector3 position)
		{
			Rig.position = position;
		}
	}

	public class TerrainCell
	{
		public int X { get; set; }
		public int Y { get; set; }
	}

	public class DockPivot
	{
		public Vector3 Position;
		public Vector3 Forward;
	}

	/// <summary>
	/// What the island's scene holds besides its buildings: the build grid and the battleship's dock.
	/// </summary>
	public class IslandInitialData
	{
		public Views.IslandGridsBuilder IslandGrid;
		public DockPivot BattleshipDockPivot;
	}

	/// <summary>
	/// The island's cells, one map unit each (x along the world x axis, y along z), with the
	/// building that stands on each. The ground is a collider on layer 8 that taps hit.
	/// </summary>
	public class BaseTerrainField
	{
		readonly MapBuildingBehaviour[,] tiles;

		public IslandInitialData Island { get; private set; }

		public Vector3 Center
		{
			get { return new Vector3(tiles.GetLength(0) * ClientConst.TILE_WIDTH * 0.5f, 0f, tiles.GetLength(1) * ClientConst.TILE_HEIGHT * 0.5f); }
		}

		public BaseTerrainField(GlobalMapIslandViewDef view, Transform parent)
		{
			tiles = new MapBuildingBehaviour[view.Width, view.Height];
			BoxCollider ground = Utils.Unity.GameObjectUtils.CreateGameObjectWithComponent<BoxCollider>("Ground", parent);
			ground.gameObject.layer = ClientConst.LAYER_ZERO_LEVEL;
			ground.center = new Vector3(view.Width * 0.5f, -0.5f, view.Height * 0.5f);
			ground.size = new Vector3(view.Width, 1f, view.Height);
			Island = new IslandInitialData
			{
				IslandGrid = Utils.Unity.GameObjectUtils.CreateGameObjectWithComponent<Views.IslandGridsBuilder>("IslandGrid", parent),
				BattleshipDockPivot = new DockPivot { Position = new Vector3(-2f, 0f, view.Height * 0.5f), Forward = Vector3.right }
			};
		}

		public TerrainCell GetCell(int x, int y)
		{
			return x < 0 || y < 0 || x >= tiles.GetLength(0) || y >= tiles.GetLength(1) ? null : new TerrainCell { X = x, Y = y };
		}

		/// <summary>
		/// The cell under a world point; outside the island null, or the nearest cell when clamped.
		/// </summary>
		public TerrainCell GetTileByCoordinates(Vector3 world, bool clamp = false)
		{
			int x = Mathf.FloorToInt(world.x / ClientConst.TILE_WIDTH);
			int y = Mathf.FloorToInt(world.z / ClientConst.TILE_HEIGHT);
			if (clamp)
			{
				x = Mathf.Clamp(x, 0, tiles.GetLength(0) - 1);
				y = Mathf.Clamp(y, 0, tiles.GetLength(1) - 1);
			}
			return GetCell(x, y);
		}

		public MapBuildingBehaviour GetObjectOnTile(TerrainCell cell)
		{
			return tiles[cell.X, cell.Y];
		}

		public void FillTiles(TerrainCell origin, int size, MapBuildingBehaviour item)
		{
			SetTiles(origin, size, item, null);
		}

		public void UnfillTiles(TerrainCell origin, int size, MapBuildingBehaviour item)
		{
			SetTiles(origin, size, null, item);
		}

		void SetTiles(TerrainCell origin, int size, MapBuildingBehaviour item, MapBuildingBehaviour only)
		{
			for (int x = origin.X; x < origin.X + size && x < tiles.GetLength(0); x++)
				for (int y = origin.Y; y < origin.Y + size && y < tiles.GetLength(1); y++)
					if (x >= 0 && y >= 0 && (only == null || tiles[x, y] == only))
						tiles[x, y] = item;
		}

		/// <summary>
		/// The world position of an object of that size whose corner stands on the cell.
		/// </summary>
		public static Vector3 GetObjectPosition(TerrainCell cell, int mapSize)
		{
			return new Vector3((cell.X + mapSize * 0.5f) * ClientConst.TILE_WIDTH, 0f, (cell.Y + mapSize * 0.5f) * ClientConst.TILE_HEIGHT);
		}
	}

	/// <summary>
	/// The buildings of the island shown: one behaviour per building of the state, the component
	/// its def's Behaviour column names, standing on its cells (a tradeship at its berth off the
	/// shore); a building the shared rules add to the island gets its behaviour too, and one they
	/// remove goes.
	/// </summary>
	public class BaseMapItemsManager : CachedBehaviour
	{
		protected TargetIsland target;
		protected CombatContext env;

		public Dictionary<string, MapBuildingBehaviour> Buildings = new Dictionary<string, MapBuildingBehaviour>();
		public Dictionary<string, MapBuildingBehaviour> Platzs = new Dictionary<string, MapBuildingBehaviour>();
		public Dictionary<string, TradeshipBehaviour> Tradeships = new Dictionary<string, TradeshipBehaviour>();

		public virtual void Init(TargetIsland target, CombatContext env)
		{
			base.Init();
			this.target = target;
			this.env = env;
			foreach (BuildingModel model in target.Owner.Island.Buildings.Values)
				AddBuilding(model);
			Locator.SharedEvents.OnEvent += OnSharedEvent;
		}

		void AddBuilding(BuildingModel model)
		{
			if (model.DefId == "Platz")
				CreatePlatz(model);
			else if (model.DefId == "Tradeship")
				CreateTradeship(model);
			else
				CreateBuilding(model);
		}

		/// <summary>
		/// A building the rules took off the island (a cleared obstacle) leaves its cells and the
		/// scene.
		/// </summary>
		void OnSharedEvent(object sender, Common.SharedEventArgs args)
		{
			BuildingModel model;
			MapBuildingBehaviour building;
			if (args.Type == Shared.Constants.SLEvents.BuildingAdded && target.Owner.Island.Buildings.TryGetValue((string)args.Args["buildingID"], out model))
				AddBuilding(model);
			else if (args.Type == Shared.Constants.SLEvents.StateChanged && Buildings.TryGetValue((string)args.Args["buildingID"], out building)
				&& !target.Owner.Island.Buildings.ContainsKey(building.Id))
			{
				var field = Locator.ScenesSwitcher.GetScene<BaseGameSceneManager>().Field;
				field.UnfillTiles(field.GetCell(building.X, building.Y), building.MapSize, building);
				Buildings.Remove(building.Id);
				building.Uninit();
				Destroy(building.gameObject);
			}
		}

		protected virtual void CreatePlatz(BuildingModel model)
		{
			CreatePlatz(model, false);
		}

		protected void CreatePlatz(BuildingModel model, bool initView)
		{
			Platzs[model.Id] = CreateBuilding(model);
		}

		void CreateTradeship(BuildingModel model)
		{
			var go = new GameObject(model.Id);
			go.transform.SetParent(CachedTransform);
			go.transform.position = BaseTerrainField.GetObjectPosition(new TerrainCell { X = model.Position.X, Y = TRADESHIP_BERTH_Y }, 1);
			var ship = go.AddComponent<TradeshipBehaviour>();
			ship.Init(model, env);
			Tradeships[model.Id] = ship;
		}

		const int TRADESHIP_BERTH_Y = -2;

		public MapBuildingBehaviour CreateBuilding(BuildingModel model)
		{
			BuildingDef def = Locator.Defs.Buildings[model.DefId];
			var go = new GameObject(model.Id);
			go.transform.SetParent(CachedTransform);
			var field = Locator.ScenesSwitcher.GetScene<BaseGameSceneManager>().Field;
			var cell = new TerrainCell { X = model.Position.X, Y = model.Position.Y };
			go.transform.position = BaseTerrainField.GetObjectPosition(cell, System.Math.Max(def.MapW, def.MapH));
			var building = (MapBuildingBehaviour)go.AddComponent(System.Type.GetType("Behaviours." + def.Behaviour));
			building.Init(model, env);
			field.FillTiles(cell, building.MapSize, building);
			Buildings[model.Id] = building;
			return building;
		}

		/// <summary>
		/// A placement preview of a new building of that def, at the first free spot, selected with
		/// its Yes and No.
		/// </summary>
		public BuildingDummyBehaviour CreateDummyBuilding(string defId)
		{
			BuildingDef def = Locator.Defs.Buildings[defId];
			var points = Shared.StateHelpers.BuildingsHelper.GetPointsForBuildingPlacement(target.Owner.Island.Buildings, def, target.GlobalMapIslandDefId);
			var position = points.Count > 0 ? points[0] : new IntPointModel();
			var go = new GameObject("Dummy_" + defId);
			go.transform.SetParent(CachedTransform);
			go.transform.position = BaseTerrainField.GetObjectPosition(new TerrainCell { X = position.X, Y = position.Y }, System.Math.Max(def.MapW, def.MapH));
			var dummy = go.AddComponent<BuildingDummyBehaviour>();
			dummy.Init(new BuildingModel { Id = go.name, DefId = defId, Level = 1, Position = position, State = new ProcessStateModel { Id = "Idle" } }, env);
			((Scenes.BuildScene.BuildCameraControllerState)env.cameraState).SelectedMapItem = dummy;
			dummy.Select();
			return dummy;
		}

		public virtual void Update()
		{
			foreach (var building in new List<MapBuildingBehaviour>(Buildings.Values))
				if (building != null)
					building.CustomUpdate();
			foreach (var ship in Tradeships.Values)
				ship.CustomUpdate();
		}

		public override void Uninit()
		{
			Locator.SharedEvents.OnEvent -= OnSharedEvent;
			foreach (var building in Buildings.Values)
				if (building != null)
					building.Uninit();
			foreach (var ship in Tradeships.Values)
				ship.Uninit();
			base.Uninit();
		}
	}

	/// <summary>
	/// The ships of the island shown: the battleship at its dock and the dropships.
	/// </summary>
	public class BaseUnitsManager : CachedBehaviour
	{
		public BattleshipBehaviour Battleship { get; protected set; }
		public Dictionary<string, DropshipBehaviour> Dropships = new Dictionary<string, DropshipBehaviour>();

		protected TargetIsland target;
		protected CombatContext env;

		public virtual void Init(TargetIsland target, CombatContext env)
		{
			base.Init();
			this.target = target;
			this.env = env;
		}

		public virtual void PostInit()
		{
		}

		protected void CreateBattleship(Dictionary<string, BuildingModel> islandBuildings, Dictionary<string, int> weaponUpgradeLevel, bool active)
		{
			var dock = Locator.ScenesSwitcher.GetScene<BaseGameSceneManager>().Field.Island.BattleshipDockPivot;
			var go = new GameObject("Battleship");
			go.transform.SetParent(CachedTransform);
			go.transform.position = dock.Position;
			Battleship = go.AddComponent<BattleshipBehaviour>();
			Battleship.Init(islandBuildings, weaponUpgradeLevel, env);
			go.SetActive(active);
		}
	}
}
