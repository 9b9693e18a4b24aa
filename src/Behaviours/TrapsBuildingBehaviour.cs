/*
 * Trap building that acts as an attacker. Init adds weapon components from its definition, reads
 * the attack radii, and subscribes to the scene's battle start, which it forwards to its state
 * machine as a signal. The machine binds trap idle and attack states and starts in upgrade,
 * building or idle depending on the model. CustomUpdate advances the machine and then every
 * weapon. Selection shows the radius rings from the definition.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using static ClientConst;

using Common;

using FSM.BelveTro;

using GameGUI.Tooltips;

using Shared;
using Shared.DataModels;
using Shared.Definitions;

using UnityEngine;

namespace Behaviours
{
  public class TrapsBuildingBehaviour : MapBuildingBehaviour, IAttacker
  {
    public float MaxAttackRadius { get; protected set; }
    public float MinAttackRadius { get; protected set; }

    public Weapons.BaseWeaponBehaviour[] Weapons { get; protected set; }
    public Weapons.BaseWeaponBehaviour CurrentWeapon { get; protected set; }

    public Views.BuildingViewController View { get { return view; } }
    public int BarrelIndex { get; protected set; }

    /// <summary>
    /// A trap always reports a single barrel.
    /// </summary>
    public int BarrelAmount
    {
      get { return 1; }
    }


    public override void Init(BuildingModel building, CombatContext env)
    {
      base.Init(building, env);
      AddWeapons(Def.Weapons);
      MinAttackRadius = Def.MinAttackRadius;
      MaxAttackRadius = Def.MaxAttackRadius;
      // Subscribes to the battle start on the current base game scene; that scene must exist
      // during Init. Unsubscribed in Uninit.
      Locator.ScenesSwitcher.GetScene<BaseGameSceneManager>().OnBattleStarted += BattleStarted;
    }

    public override void Uninit()
    {
      // The guard mirrors Init, where the subscription was added, and is checked before
      // base.Uninit runs.
      if (initialized)
        Locator.ScenesSwitcher.GetScene<BaseGameSceneManager>().OnBattleStarted -= BattleStarted;
      base.Uninit();
    }

    public virtual void AddWeapons(IList<string> defIDs)
    {
      // Each def's Behaviour name is resolved as a type in Behaviours.Weapons, added as a
      // component on this GameObject, and initialised with the building's level and this building
      // as the attacker.
      Weapons = new Weapons.BaseWeaponBehaviour[defIDs.Count];
      for (int i = 0; i < defIDs.Count; i++)
      {
        var weaponID = defIDs[i];
        var weaponDef = Locator.Defs.Weapons[weaponID];
        var weaponType = Type.GetType("Behaviours.Weapons." + weaponDef.Behaviour);
        var weaponBehaviour = (Weapons.BaseWeaponBehaviour)gameObject.AddComponent(weaponType);
        weaponBehaviour.Init(weaponID, Level, Env, this);
        Weapons[i] = weaponBehaviour;
        // The first weapon added becomes CurrentWeapon; later ones leave it unchanged.
        CurrentWeapon = CurrentWeapon ?? weaponBehaviour;
      }
    }

    public override void CustomUpdate()
    {
      base.CustomUpdate();
      // The state machine runs first on each call, then each weapon in array order.
      Weapons.ForEach(
        x =>
        {
          x.CustomUpdate();
        });
    }

    protected override void CreateView()
    {
      // The view is a child GameObject at the building's origin, turned toward the camera and
      // skinned for the current level.
      view = new GameObject("View").AddComponent<Views.BuildingViewController>();
      view.transform.parent = gameObject.transform;
      view.transform.localPosition = Vector3.zero;
      Utils.GeometryUtils.FaceCamera(view.transform, cameraState);
      view.Init(Def, MapSize, false, false);
      view.SetSkinNormal(Level);
    }

    protected override void InitStateMachine()
    {
      base.InitStateMachine();
      // The idle and attack ids are bound to the trap state classes here.
      fsm.RegisterState(FSMStateID.BuildingIdle, typeof(Behaviours.States.TrapsBuildingStateIdle), true);
      fsm.RegisterState(FSMStateID.BuildingAttack, typeof(Behaviours.States.TrapsBuildingStateAttack), true);

      // Upgrading takes precedence over constructing when both are set; otherwise the trap starts
      // idle.
      if (IsUpgrading)
      {
        fsm.SetStartState(FSMStateID.BuildingUpgrade);
      }
      else if (IsConstructing)
      {
        fsm.SetStartState(FSMStateID.BuildingBuilding);
      }
      else
      {
        fsm.SetStartState(FSMStateID.BuildingIdle);
      }
    }


    public BattleUnitBehaviour GetNearestAttackableUnit()
    {
      // Returns the first hit that is not destroyed, in the order the overlap query returns them,
      // or null when there is none.
      foreach (var enemy in Env.phys.OverlapSphere(Position, MaxAttackRadius, LayersId.UnitsLayerMask))
      {
        var enemyBehaviour = enemy.GetComponent<BattleUnitBehaviour>();

        if (!enemyBehaviour.IsDestroyed)
          return enemyBehaviour;
      }
      return null;
    }

    public Transform GetMissileSourcePosition(WeaponDef weaponDef)
    {
      // Missiles start from the building's own transform whatever the weapon def.
      return CachedTransform;
    }

    public void LeachLife(IAttackable target, Utils.FFP amount)
    {
    }

    public virtual void BattleStarted(object sender, System.EventArgs args)
    {
      // Battle start reaches the states only as this signal, which TrapsBuildingBaseState latches.
      fsm.SendSignal(FSMSignalID.BattleStarted);
    }

    public override TooltipItemData[] TooltipData
    {
      get
      {
        var items = new List<TooltipItemData>();
        // An Idle model offers only info; any other state id offers speed-up and cancel.
        if (Model.State.Id == "Idle")
        {
          items.Add(new TooltipItemData(TOOL_TYPE.Info, OnInfoClicked));
        }
        else
        {
          items.Add(new TooltipItemData(TOOL_TYPE.Speedup, OnSpeedupClicked));
          items.Add(new TooltipItemData(TOOL_TYPE.Cancel, OnCancelClicked));
        }
        return items.ToArray();
      }
    }

    public override bool Select()
    {
      // The rings use the def's radii directly rather than the properties set in Init.
      ShowAttackRadius(Def.MinAttackRadius, Def.MaxAttackRadius);
      return base.Select();
    }

    public override void UnSelect()
    {
      HideAttackRadius();
      base.UnSelect();
    }

    public override ClientConst.InfoProperty[] GetInfoWindowProperties()
    {
      // The info window for traps lists damage only.
      return new InfoProperty[] { InfoProperty.Damage };
    }
  }
}
