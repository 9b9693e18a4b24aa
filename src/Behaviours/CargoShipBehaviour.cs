/*
 * A cargo ship that flies to a landing point, waits there to be clicked, and has arrive, ready and
 * depart states registered in the inherited state machine. A click in the ready state collects the
 * player's accumulated resource, capped by free storage. Only when the whole amount fits does it
 * raise CargoShipClicked and signal the machine that all resources were picked. The pickup icon
 * tracks whether storage for the resource is full and is redrawn only when that changes.
 */
using System;

using Common;

using FSM.BelveTro;

using NextGen.Events;

using Shared;
using Shared.DataModels;
using Shared.StateHelpers;

using UnityEngine;

namespace Behaviours
{
  public class CargoShipBehaviour : BuildingBehaviour
  {
    [SerializeField] private ParticleSystem engineParticles;
    [SerializeField] private AnimationCurve moveEasing;
    [SerializeField] private AnimationCurve maneuverEasing;
    public AnimationCurve MoveEasing { get { return moveEasing; } }
    public AnimationCurve ManeuverEasing { get { return maneuverEasing; } }

    public string ResourceType { get; private set; }
    public Transform LandPoint { get; private set; }
    public bool MaxLimitReached { get; private set; }

    public GameEventAction<CargoShipBehaviour> CargoShipClicked;
    public GameEventAction<CargoShipBehaviour> CargoShipDeparted;

    public void Init(string resourceType, Transform landPoint, CombatContext env, bool landed = false)
    {
      base.Init(string.Empty, null, 1, env);

      ResourceType = resourceType;
      LandPoint = landPoint;

      // fsm must already exist here. Ships that have already landed skip the arrival flight and
      // start in the ready state.
      if (landed)
        fsm.SetStartState(FSMStateID.CargoShipReady);
      else
        fsm.SetStartState(FSMStateID.CargoShipArrive);
    }

    protected override void InitStateMachine()
    {
      base.InitStateMachine();
      fsm.RegisterState(FSMStateID.CargoShipArrive, typeof(Behaviours.States.CargoShipStateArrive), true);
      fsm.RegisterState(FSMStateID.CargoShipReady, typeof(Behaviours.States.CargoShipStateReady), true);
      fsm.RegisterState(FSMStateID.CargoShipDepart, typeof(Behaviours.States.CargoShipStateDepart), true);
    }

    protected override void OnStateChanged(object sender, SharedEventArgs args)
    {
    }

    public void ShowPickupIcon()
    {
      // Free space of zero or less counts as full, so a negative value also marks the limit as
      // reached.
      MaxLimitReached = BuildingsHelper.GetFreeSpaceForResource(Locator.Player, ResourceType) <= 0;
      ShowPickUpinfo(ResourceType, MaxLimitReached);
    }

    public void HidePickupIcon()
    {
      HidePickUpinfo();
    }

    public void UpdatePickupIcon()
    {
      Utils.GeometryUtils.FaceCamera(tooltips.CachedTransform, cameraState);

      var isMaxLimit = BuildingsHelper.GetFreeSpaceForResource(Locator.Player, ResourceType) <= 0;
      // The icon is redrawn only when the full/not-full status flips, so calling this every frame
      // does not rebuild it each time.
      if (isMaxLimit != MaxLimitReached)
      {
        MaxLimitReached = isMaxLimit;
        ShowPickUpinfo(ResourceType, MaxLimitReached);
      }
    }

    public override bool Click()
    {
      // A click outside the ready state returns true without collecting anything.
      if (!(fsm.CurrentState is Behaviours.States.CargoShipStateReady))
        return true;

      int freeSpace = BuildingsHelper.GetFreeSpaceForResource(Locator.Player, ResourceType);
      if (freeSpace <= 0)
      {
        Locator.GUI.HUD.Current.ShowNoteQueue(Locator.I18n.GetLabel("LABELS_NOTE_no_space"), 3);
        return true;
      }

      int resource = 0;

      // Soft is read through its own helper; every other resource type goes through the shared
      // one.
      if (ResourceType == "Soft")
        resource = CargoShipsHelper.GetBasesAccumulatedSoft(Locator.Player, Locator.Timer.ServerTime);
      else
        resource = CargoShipsHelper.GetResourcesBasesAccumulatedResource(Locator.Player, ResourceType, Locator.Timer.ServerTime);

      // Animating the info over the building
      PickUpInfoAnimate(ResourceType, Math.Min(resource, freeSpace).ToString());

      // The collect command is sent even when only part of the accumulated amount fits into
      // storage.
      Commands.CollectResourceBases(ResourceType);

      // Example: with 500 accumulated and 200 free, 200 is shown and collected and the ship stays
      // ready. With 600 free, 500 is shown and the code goes on to the event and signal.
      if (freeSpace < resource)
        return true;

      EventsManager.Dispatch(CargoShipClicked, this);
      // AllResourcesPicked is sent only when everything fitted, which lets the ready state react.
      fsm.SendSignal(FSMSignalID.AllResourcesPicked);

      return true;
    }

    public void SwitchEngine(bool on)
    {
      if (on)
        engineParticles.Play();
      else
      {
        // Clear after Stop removes particles already emitted, so the exhaust vanishes at once.
        engineParticles.Stop();
        engineParticles.Clear();
      }
    }

    public void Destroy()
    {
      // Uninit runs before the GameObject is destroyed so the state machine is released and the
      // click listeners are cleared.
      Uninit();
      Destroy(gameObject);
    }

    public override void Uninit()
    {
      base.Uninit();
      EventsManager.Clear(CargoShipClicked);
    }
  }
}
