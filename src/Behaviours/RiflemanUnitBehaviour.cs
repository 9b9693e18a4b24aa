using Behaviours.Projectiles;
using Behaviours.States;
using Behaviours.Weapons;
using Common.Managers;
using Common.Managers.Timer;
using Constants;
using FSM.BelveTro;
using GameGUI.Pathfinding;
using MapLogic;
using NextGen.Attributes;
using NextGen.Behaviours.StateMachine;
using NextGen.Events;
using NextGen.Game.Maps;
using Shared;
using Shared.Constants;
using Shared.Definitions;
using Shared.Utils;
using SyneVex.Timers;
using UnityEngine;
using Utils;
using Utils.Unity;
using Action = System.Action;
using Random = UnityEngine.Random;

namespace Behaviours
{
    /// <summary>
    /// Rifleman with the base battle unit behaviour; its attacks come entirely from its defs.
    /// </summary>
    public class RiflemanUnitBehaviour : BattleUnitBehaviour
    {
    }
}
