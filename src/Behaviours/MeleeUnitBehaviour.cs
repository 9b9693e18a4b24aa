/*
 * Declares a battle unit type that adds nothing to BattleUnitBehaviour and uses its behaviour
 * unchanged.
 */
using Behaviours.Projectiles;
using Behaviours.States;
using Behaviours.Weapons;
using Common.Managers;
using Constants;
using FSM.BelveTro;
using NextGen.Events;
using Shared;
using Shared.Constants;
using Shared.Definitions;
using UnityEngine;
using Utils;
using Utils.Unity;
using Action = System.Action;
using Random = UnityEngine.Random;

namespace Behaviours
{
    public class MeleeUnitBehaviour : BattleUnitBehaviour
    {
    }
}
