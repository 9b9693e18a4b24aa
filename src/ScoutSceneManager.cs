/*
 * Scene manager for scouting an island. Init builds the camera state, map items and units for the
 * target and loads the scout HUD. When a previous state is given, it also announces buildings
 * added or upgraded since then. Input mode is Controll only when the target's owner type is
 * player, otherwise Look. The typed Camera, MapItems and Units properties cast the base fields, so
 * they give null before Init assigns them or if the fields hold other types.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Behaviours;
using FSM.BelveTro;
using NetApi.Responses;
using Scenes.BuildScene;
using Scenes.ScoutScene;
using Shared;
using Shared.DataModels;

using Scenes.BaseGameScene;

public class ScoutSceneManager : BaseGameSceneManager
{
    new public Scenes.ScoutScene.ScoutCameraControllerState Camera
    {
        get { return cameraState as Scenes.ScoutScene.ScoutCameraControllerState; }
    }
    new public Scenes.ScoutScene.ScoutMapItemsManager MapItems
    {
        get { return mapItems as Scenes.ScoutScene.ScoutMapItemsManager; }
    }
    new public Scenes.BuildScene.ScoutUnitsManager Units
    {
        get { return units as Scenes.BuildScene.ScoutUnitsManager; }
    }
    public Mode LookMode { get; protected set; }

    public const string SceneName = "ScoutScene";

    public enum Mode
    {
        Look,
        Controll
    }

    public override bool Init(SceneInitArgs args)
    {
        // The camera state is created before base.Init runs, but it is registered and switched to
        // only after base init succeeds.
        cameraState = new ScoutCameraControllerState();

        bool inited = base.Init(args);
        // When base init fails, nothing scout-specific is created and initialized is left
        // unchanged.
        if(!inited)
        {
            return inited;
        }
        LookMode = TargetData.OwnerType == "player" ? Mode.Controll : Mode.Look;

        Camera.Init(LookMode);
        Locator.Camera.AddState("IslandCamera", cameraState, true);
        Locator.Camera.SwitchState("IslandCamera");

        // Each manager lives on a fresh GameObject; MapItems is initialized before Units, and
        // Units gets PostInit after Init.
        var itemsGO = new GameObject("MapItems");
        mapItems = itemsGO.AddComponent<ScoutMapItemsManager>();

        var unitsGO = new GameObject("Units");
        units = unitsGO.AddComponent<ScoutUnitsManager>();

        MapItems.Init(TargetData, env);

        Units.Init(TargetData, env);
        Units.PostInit();

        Locator.GUI.HUD.LoadHUD("GameScene", GameGUI.HUDsManager.States.Scout, true);
        Locator.GUI.HUD.SwitchHUD("GameScene");

        // PreviousState is optional; when it is given, differences from the target owner's state
        // are shown as notes.
        if(args.PreviousState != null)
        {
            BuildingsDiff(TargetData.Owner, args.PreviousState);
        }

        initialized = true;
        return true;
    }

    protected override void InitStateMachine()
    {
        base.InitStateMachine();
        
        fsm.RegisterState(FSMStateID.ScoutSceneRegular, typeof(ScoutSceneStateRegular), true);
        fsm.SetStartState(FSMStateID.ScoutSceneRegular);
    }

    public override void Uninit()
    {
        // Base scene uninit runs first, then units, then map items.
        base.Uninit();

        Units.Uninit();
        MapItems.Uninit();
    }

    public override List<string> GetResourcesForLoad()
    {
        // Extends the base list with the scout HUD and the OST_Home playlist entry, so the load
        // task preloads them too.
        List<string> res = base.GetResourcesForLoad();
        res.Add("GUI/HUD/HUDScoutScene");
        res.Add(Sounds.SoundsMap.Playlists["OST_Home"]);
        return res;
    }

    /// <summary>
    /// Compares buildings by ID. An ID missing from oldState gives an added note, and a higher
    /// Level gives an upgraded note with {level} filled in; removed or lowered buildings show
    /// nothing. For example, a building going from level 2 to 3 shows the upgrade note with level
    /// 3.
    /// </summary>
    public void BuildingsDiff(BaseStateModel newState, BaseStateModel oldState)
    {
        foreach (var i in newState.Island.Buildings)
        {
            if(!oldState.Island.Buildings.ContainsKey(i.Key))
            {
                Locator.GUI.HUD.Current.ShowNoteQueue(Locator.I18n.Labels["LABELS_DEFENCE_BUILDING_ADDED"].Replace("{name}", Locator.I18n.GetBuildingName(i.Value.DefId)), 5f);
            }
            else
            {
                if (i.Value.Level > oldState.Island.Buildings[i.Key].Level)
                {
                    Locator.GUI.HUD.Current.ShowNoteQueue(Locator.I18n.Labels["LABELS_DEFENCE_BUILDING_UPGRADED"]
                        .Replace("{name}", Locator.I18n.GetBuildingName(i.Value.DefId))
                        .Replace("{level}", i.Value.Level.ToString()), 5f);
                }
            }

        }
    }
}
