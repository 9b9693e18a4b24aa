/*
 * Drives the battle-scene HUD. Init reads everything from the BattleSceneManager found through
 * Locator and builds one icon per non-empty dropship, one icon per available battleship
 * projectile, an energy icon, a retreat button and the target player's panel. At most one dropship
 * or projectile is selected at a time, tracked by SelectedBattleItem. Selecting an item shows the
 * matching island grid, and unselecting hides the grids. Events from the battleship for energy
 * changes and projectile launches re-read costs and enable or disable icons. Init must run first
 * because it sets mgr and the icon dictionaries, and Uninit removes the two battleship
 * subscriptions.
 */
using System.Collections.Generic;
using Behaviours;
using Common;
using Common.Managers;
using GameGUI.Widgets;
using NextGen.Events;
using Shared.DataModels;
using Utils;
using Views;

namespace GameGUI.HUD
{
    public class HUDBattleScene : HUDMediator
    {
        public enum States
        {
            Build,
            Battle,
            Scout,
            GlobalMap
        }
        /// <summary>
        /// Dispatched with the projectile id, only after the battleship has accepted the selection.
        /// </summary>
        public GameEventAction<string> OnProjectileSelected;

        [UnityEngine.SerializeField]
        protected UISprite PlayerExp;
        [UnityEngine.SerializeField]
        protected UILabel PlayerLevel;
        [UnityEngine.SerializeField]
        protected UILabel PlayerName;
        [UnityEngine.SerializeField]
        protected UILabel PlayerVPoints;
        [UnityEngine.SerializeField]
        protected UILabel labelBattleEnds;
        [UnityEngine.SerializeField]
        protected UILabel labelBattleEndsTimer;
        [UnityEngine.SerializeField]
        protected UIGrid battleDropshipsGrid;
        [UnityEngine.SerializeField]
        protected UIGrid battleshipProjectilesGrid;
        [UnityEngine.SerializeField]
        protected UnityEngine.GameObject pivotRetreat;

        protected WidgetButton buttonRetreat;
    
        /// <summary>
        /// Keyed by the dropship id from mgr.Units.Dropships. When a dropship lands, DropshipLanded
        /// looks its icon up by DropshipBehaviour.PlatzId.
        /// </summary>
        protected Dictionary<string, WidgetBattleUnitIcon> dropshipsIcons;
        protected Dictionary<string, WidgetBattleshipProjectileIcon> battleshipProjectilesIcons;
        protected WidgetBattleshipEnergyIcon battleshipEnergyIcon;
        protected BattleSceneManager mgr;

        public bool DropshipSelected { get; protected set; }
        public bool BattleshipSelected { get; protected set; }
        /// <summary>
        /// string.Empty means nothing is selected. The id is checked against both icon
        /// dictionaries, so it may name either a dropship or a projectile.
        /// </summary>
        public string SelectedBattleItem { get; protected set; }

        public override void Init()
        {
            base.Init();

            // This must come first, because every later step reads units, the battleship and
            // target data from this manager.
            mgr = Locator.ScenesSwitcher.GetScene<BattleSceneManager>();

            // InitWidgetButtonMediumText
            buttonRetreat = Locator.GUI.Factory.CreateWidgetSync<WidgetButton>("WidgetButtonMediumText", pivotRetreat, "button_retreat");
            buttonRetreat.Text = Locator.I18n.Labels["LABELS_BATTLE_retreat_button"];
            buttonRetreat.OnButtonClick += RetreatClick;

            // Dialog dropships
            DropshipSelected = false;
            BattleshipSelected = false;
            SelectedBattleItem = string.Empty;

            UnityEngine.GameObject dropshipPrefab = Locator.Resources.GetSync<UnityEngine.GameObject>("GUI/Widgets/WidgetBattleUnitIcon");
            dropshipsIcons = new Dictionary<string, WidgetBattleUnitIcon>();

            foreach (var dropship in mgr.Units.Dropships)
            {
                // Dropships with no units get no icon, so dropshipsIcons can hold fewer entries
                // than mgr.Units.Dropships.
                if (dropship.Value.Units.Count == 0)
                {
                    continue;
                }
                UnityEngine.GameObject dropshipObj = NGUITools.AddChild(battleDropshipsGrid.gameObject, dropshipPrefab);
                WidgetBattleUnitIcon widgetBattleUnitIcon = dropshipObj.GetComponent<WidgetBattleUnitIcon>();
                widgetBattleUnitIcon.Init(this, dropship.Key, dropship.Value);
                dropshipsIcons.Add(dropship.Key, widgetBattleUnitIcon);
                dropship.Value.OnLandingStarted += DropshipLanded;
                // Only the first dropship added here gets selected, because SelectDropship sets
                // SelectedBattleItem and later iterations see it as non-empty.
                if (SelectedBattleItem == string.Empty)
                {
                    SelectDropship(dropship.Key);
                }
            }

            battleDropshipsGrid.Reposition();

            // Dialog weapons
            UnityEngine.GameObject weaponsPrefab = Locator.Resources.GetSync<UnityEngine.GameObject>("GUI/Widgets/WidgetBattleshipProjectileIcon");
            battleshipProjectilesIcons = new Dictionary<string, WidgetBattleshipProjectileIcon>();

            var projectiles = mgr.Units.Battleship.AvailableProjectiles;
            foreach (var projectile in projectiles)
            {
                UnityEngine.GameObject weaponObj = NGUITools.AddChild(battleshipProjectilesGrid.gameObject, weaponsPrefab);
                // Projectile objects are named 010_, 011_ and so on in the order they are added;
                // the fillers below are named 09_ and the energy icon 099_.
                weaponObj.name = "0" + (10 + battleshipProjectilesIcons.Count) + "_BattleshipEnergyIcon";
                var widgetProjectile = weaponObj.GetComponent<WidgetBattleshipProjectileIcon>();
                widgetProjectile.Init(this, projectile.Key);
                widgetProjectile.Energy = mgr.Units.Battleship.GetWeaponNeedEnergy(projectile.Key);

                battleshipProjectilesIcons.Add(projectile.Key, widgetProjectile);
            }

            int iconIndex = battleshipProjectilesIcons.Count;
            // Pads the grid with empty children until the count reaches a multiple of four. With 5
            // projectiles the test sees 5, 6 and 7, adding three fillers, and stops at 8. With 4
            // or 0 projectiles no fillers are added. The energy icon is added after the padding.
            while ((iconIndex++) % 4 != 0)
            {
                UnityEngine.GameObject dumbObj = NGUITools.AddChild(battleshipProjectilesGrid.gameObject);
                dumbObj.name = "09_BattleshipEnergyDumb";
            }

            // Dialog energy
            UnityEngine.GameObject energyPrefab = Locator.Resources.GetSync<UnityEngine.GameObject>("GUI/Widgets/WidgetBattleshipEnergyIcon");
            UnityEngine.GameObject energyObj = NGUITools.AddChild(battleshipProjectilesGrid.gameObject, energyPrefab);
            energyObj.name = "099_BattleshipEnergyIcon";
            battleshipEnergyIcon = energyObj.GetComponent<WidgetBattleshipEnergyIcon>();
            battleshipEnergyIcon.Init(this);
            battleshipEnergyIcon.Energy = mgr.Units.Battleship.Energy;
            // The initial energy is assigned directly; later changes arrive through
            // BattleshipEnergyChanged until Uninit unsubscribes it.
            mgr.Units.Battleship.OnEnergyChanged += BattleshipEnergyChanged;

            battleshipProjectilesGrid.Reposition();

            // Subscribe to battleship events
            mgr.Units.Battleship.OnLaunchProjectile += BattleshipProjectileLaunched;

            //player info
            BaseStateModel target = mgr.TargetData.Owner;
            // The fill is experience divided by the Exp value for the current level in
            // PlayerLevels, so 150 of 600 gives 0.25. Multiplying by 1.0f makes the division
            // floating point rather than integer.
            PlayerExp.fillAmount = (target.Experience)*1.0f/Locator.Defs.PlayerLevels[target.Level].Exp;
            PlayerLevel.text = target.Level.ToString();
            PlayerVPoints.text = target.VictoryPoints.ToString();
            PlayerName.text = GlobalMapUtils.GetTargetName(mgr.TargetData.IslandType, mgr.TargetData.OwnerType, target.Name);
        }


        /// <summary>
        /// Clears the selection, then disables every dropship icon, every projectile icon and the
        /// retreat button. A later BattleshipEnergyChanged call can still set icons back to Normal
        /// or Selected.
        /// </summary>
        public void DeactivateControls()
        {
            UnselectCurrentItem();
            // make non interactive
            foreach(var icon in dropshipsIcons)
            {
                icon.Value.ChangeState(WidgetBattleUnitIcon.States.Disabled);
            }
            foreach (var icon in battleshipProjectilesIcons)
            {
                icon.Value.ChangeState(WidgetBattleshipProjectileIcon.States.Disabled);
            }
            buttonRetreat.Active = false;
        }

        /// <summary>
        /// SetBattleTimer and SetPrepareTimer switch the caption text and show the rounded seconds.
        /// UpdateBattleTimer only refreshes the seconds, so one of the first two should set the
        /// caption before it is used.
        /// </summary>
        public void SetBattleTimer()
        {
            labelBattleEnds.text = Locator.I18n.Labels["LABELS_BATTLE_battle_end_timer"];
            labelBattleEndsTimer.text = mgr.Timer.RoundToInt() + "s";
        }
        public void SetPrepareTimer()
        {
            labelBattleEnds.text = Locator.I18n.Labels["LABELS_BATTLE_battle_start_timer"];
            labelBattleEndsTimer.text = mgr.Timer.RoundToInt() + "s";
        }
        public void UpdateBattleTimer()
        {
            labelBattleEndsTimer.text = mgr.Timer.RoundToInt() + "s";
        }

        /// <summary>
        /// Selecting the item that is already selected does nothing. Otherwise the old selection is
        /// cleared, the new icon is marked Selected and the landing grid is shown. itemId must be a
        /// key of dropshipsIcons, or the indexer throws.
        /// </summary>
        public void SelectDropship(string itemId)
        {
            if (SelectedBattleItem == itemId)
            {
                return;
            }
            UnselectCurrentItem();
            if (SelectedBattleItem != string.Empty && dropshipsIcons.ContainsKey(SelectedBattleItem))
            {
                dropshipsIcons[SelectedBattleItem].ChangeState(WidgetBattleUnitIcon.States.Normal);
            }
            DropshipSelected = true;
            SelectedBattleItem = itemId;
            dropshipsIcons[SelectedBattleItem].ChangeState(WidgetBattleUnitIcon.States.Selected);
            mgr.Field.Island.IslandGrid.ShowGrid(IslandGridsBuilder.GridType.Landing);
        }

        /// <summary>
        /// Clears a selection of either kind: it hides the grids, resets both flags and returns the
        /// selected icon to Normal in whichever dictionary holds it. The null checks allow a call
        /// while the icon dictionaries are not yet built.
        /// </summary>
        public void UnselectCurrentItem()
        {
            if (SelectedBattleItem == string.Empty)
            {
                return;
            }
            mgr.Field.Island.IslandGrid.HideGrids();
            DropshipSelected = false;
            BattleshipSelected = false;
            if (dropshipsIcons != null && dropshipsIcons.ContainsKey(SelectedBattleItem))
            {
                dropshipsIcons[SelectedBattleItem].ChangeState(WidgetBattleUnitIcon.States.Normal);
            }
            if (battleshipProjectilesIcons != null && battleshipProjectilesIcons.ContainsKey(SelectedBattleItem))
            {
                battleshipProjectilesIcons[SelectedBattleItem].ChangeState(WidgetBattleshipProjectileIcon.States.Normal);
            }
            SelectedBattleItem = string.Empty;
        }

        /// <summary>
        /// Disables the icon of the dropship that started landing, then selects the next usable
        /// dropship in round-robin order.
        /// </summary>
        public void DropshipLanded(DropshipBehaviour dropship)
        {
            UnselectCurrentItem();
            dropshipsIcons[dropship.PlatzId].ChangeState(WidgetBattleUnitIcon.States.Disabled);
            // Advances the key enumerator until it stands on the landed dropship's id, which is
            // the starting point for the scan below.
            var itr = dropshipsIcons.Keys.GetEnumerator();
            while (itr.Current != dropship.PlatzId)
            {
                itr.MoveNext();
            }
            // Scans the keys that follow, wrapping to the first key at the end, for at most Count
            // steps, and selects the first icon still in Normal state. For example, with keys A, B
            // and C and B landed, it checks C, then A, then B. If no icon is Normal, nothing is
            // selected.
            for (int q = 0;q < dropshipsIcons.Count;q++)
            {
                if (!itr.MoveNext())
                {
                    itr.Dispose();
                    itr = dropshipsIcons.Keys.GetEnumerator();
                    itr.MoveNext();
                }
                if (dropshipsIcons[itr.Current].State == WidgetBattleUnitIcon.States.Normal)
                {
                    SelectDropship(itr.Current);
                    break;
                }
            }
        }

        /// <summary>
        /// The battleship must accept the projectile first. UnselectCurrentItem has already run by
        /// then, so if SelectProjectile returns false nothing is selected at all.
        /// </summary>
        public void SelectBattleshipProjectile(string itemId)
        {
            if (SelectedBattleItem == itemId)
            {
                return;
            }
            UnselectCurrentItem();
            if(!mgr.Units.Battleship.SelectProjectile(itemId))
            {
                return;
            }
            if (SelectedBattleItem != string.Empty)
            {
                battleshipProjectilesIcons[SelectedBattleItem].ChangeState(WidgetBattleshipProjectileIcon.States.Normal);
            }
            BattleshipSelected = true;

            SelectedBattleItem = itemId;
            // Listeners are notified before the icon state and the grid change.
            EventsManager.Dispatch(OnProjectileSelected, itemId);
            battleshipProjectilesIcons[SelectedBattleItem].ChangeState(WidgetBattleshipProjectileIcon.States.Selected);
            // Projectiles show the Composed grid, while dropships show the Landing grid.
            mgr.Field.Island.IslandGrid.ShowGrid(IslandGridsBuilder.GridType.Composed);
        }

        /// <summary>
        /// Re-reads the energy cost of every projectile icon, not only the launched one.
        /// </summary>
        public void BattleshipProjectileLaunched(string weaponId)
        {
            foreach(var icon in battleshipProjectilesIcons)
            {
                int energy = mgr.Units.Battleship.GetWeaponNeedEnergy(icon.Key);
                icon.Value.Energy = energy;
            }
        }

        public void BattleshipEnergyChanged()
        {
            // Refreshes the energy display first; both loops below then compare costs against this
            // same battleship energy.
            battleshipEnergyIcon.Energy = mgr.Units.Battleship.Energy;

            foreach (var icon in battleshipProjectilesIcons)
            {
                int energy = mgr.Units.Battleship.GetWeaponNeedEnergy(icon.Key);
                // A weapon costing more than the current energy is disabled and deselected, and
                // re-enabled once energy covers it; the selected one stays selected.
                if (energy > mgr.Units.Battleship.Energy)
                {
                    if (SelectedBattleItem == icon.Key)
                    {
                        UnselectCurrentItem();
                    }
                    icon.Value.ChangeState(WidgetBattleshipProjectileIcon.States.Disabled);
                }
                else
                {
                    icon.Value.ChangeState(SelectedBattleItem == icon.Key ? WidgetBattleshipProjectileIcon.States.Selected : WidgetBattleshipProjectileIcon.States.Normal);
                }
            }

            foreach (var icon in dropshipsIcons)
            {
                DropshipBehaviour dropshipBehaviour = mgr.Units.Dropships[icon.Value.DropshipId];
                // A dropship's cost is the per-unit Energy from the unit defs times its unit
                // count. For example, 5 per unit and 4 units gives 20, and the icon stays disabled
                // while battleship energy is below 20. A landed dropship is always disabled, and a
                // cost of zero never disables an icon.
                int energy = Locator.Defs.Units[dropshipBehaviour.UnitsType].Energy * dropshipBehaviour.Units.Count;
                if (dropshipBehaviour.IsLanded ||
                    (energy > 0 && energy > mgr.Units.Battleship.Energy))
                {
                    if (SelectedBattleItem == icon.Key)
                    {
                        UnselectCurrentItem();
                    }
                    icon.Value.ChangeState(WidgetBattleUnitIcon.States.Disabled);
                }
                else
                {
                    // An icon that is still affordable goes back to Selected if it holds the
                    // current selection, and to Normal otherwise; this can re-enable icons that
                    // DeactivateControls turned off.
                    icon.Value.ChangeState(SelectedBattleItem == icon.Key ? WidgetBattleUnitIcon.States.Selected : WidgetBattleUnitIcon.States.Normal);
                }
            }
        }

        public void RetreatClick()
        {
            // Plays the click sound, then passes the retreat to the manager.
            Locator.Sounds.PlayDefaultSound("Click", "Common", false);
            mgr.Retreat();
        }

        public bool RetreatEnabled
        {
            // Write-only switch for the retreat button's Active state.
            set{ buttonRetreat.Active = value; }
        }


        public override void Uninit()
        {
            // Removes the two battleship handlers added in Init before the base teardown runs; it
            // reads mgr, so Init must have run first.
            mgr.Units.Battleship.OnEnergyChanged -= BattleshipEnergyChanged;
            mgr.Units.Battleship.OnLaunchProjectile -= BattleshipProjectileLaunched;

            base.Uninit();
        }
    }
}
