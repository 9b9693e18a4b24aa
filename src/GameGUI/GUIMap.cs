/*
 * Builds two fixed lookups: one from GUI component types to resource paths, and one from widget
 * name strings to resource paths. The constructor fills both tables, and nothing in this code adds
 * entries later. The type table is the instance itself, because the class derives from Dictionary.
 * The widget table is exposed through the Widgets property. Callers look up a type or a widget
 * name and get back a path string, such as GUI/Dialogs/DialogError.
 */
using System;
using System.Collections.Generic;
using Common;
using Common.Managers;
using GameGUI.Dialogs;
using GameGUI.Dialogs.Reinforce;
using GameGUI.Dialogs.Upgrade;
using GameGUI.Widgets;
using Services.Resources;

namespace GameGUI
{
    /// <summary>
    /// Deriving from Dictionary makes an instance indexable by Type. Indexing with a type that has
    /// no entry raises KeyNotFoundException, so each new dialog or HUD class needs its own Add call
    /// in the constructor.
    /// </summary>
    public class GUIMap:Dictionary<Type, String>
    {
        public GUIMap()
        {
            // Dictionary.Add throws ArgumentException on a duplicate key, so registering the same
            // type twice makes the constructor fail.
            Add(typeof (GUIPresets), "GUI/GUIPresets");

            // HUD
            Add(typeof(HUD.HUDGlobalMap), "GUI/HUD/HUDGlobalMap");
            Add(typeof(HUD.HUDBuildScene), "GUI/HUD/HUDBuildScene");
            Add(typeof(HUD.HUDBattleScene), "GUI/HUD/HUDBattleScene");
            Add(typeof(HUD.HUDScoutScene), "GUI/HUD/HUDScoutScene");

            // Dialogs
            Add(typeof(Dialogs.GlobalMap.History.DialogDailyRecap), "GUI/Dialogs/GlobalMap/DialogDailyRecap");
            Add(typeof(Dialogs.GlobalMap.History.DialogHistoryBaseDefended), "GUI/Dialogs/GlobalMap/DialogHistoryBaseDefended");
            Add(typeof(Dialogs.GlobalMap.History.DialogHistoryBaseRaided), "GUI/Dialogs/GlobalMap/DialogHistoryBaseRaided");
            Add(typeof(Dialogs.GlobalMap.History.DialogHistoryIslandLost), "GUI/Dialogs/GlobalMap/DialogHistoryIslandLost");
            Add(typeof(Dialogs.GlobalMap.DialogExploreZone), "GUI/Dialogs/GlobalMap/DialogExploreZone");
            Add(typeof(Dialogs.GlobalMap.DialogEnemyIsland), "GUI/Dialogs/GlobalMap/DialogEnemyIsland");
            Add(typeof(Dialogs.GlobalMap.DialogOwnedIsland), "GUI/Dialogs/GlobalMap/DialogOwnedIsland");
            Add(typeof(DialogLandingTroops), "GUI/Dialogs/Reinforce/DialogLandingTroops");
            Add(typeof(DialogChooseTroops), "GUI/Dialogs/Reinforce/DialogChooseTroops");

            // DialogInfo and DialogUpgrade share the UpgradeInfo folder, although their types are
            // in the Info and Upgrade namespaces.
            Add(typeof(Dialogs.Info.DialogInfo), "GUI/Dialogs/UpgradeInfo/DialogInfo");
            Add(typeof(Dialogs.Upgrade.DialogUpgrade), "GUI/Dialogs/UpgradeInfo/DialogUpgrade");
            Add(typeof(DialogLaboratory), "GUI/Dialogs/DialogLaboratory");
            Add(typeof(Dialogs.BattleWinLoose.DialogBattleWinLoose), "GUI/Dialogs/BattleWinLoose/DialogBattleWinLoose");

            // DialogInAppPurchases sits in the Dialogs root folder, while its type is in an
            // InAppPurchases namespace; DialogRateUs is placed the same way.
            Add(typeof(Dialogs.InAppPurchases.DialogInAppPurchases), "GUI/Dialogs/DialogInAppPurchases");
            Add(typeof(Dialogs.Shop.DialogShop), "GUI/Dialogs/Shop/DialogShop");

            Add(typeof(DialogHistory), "GUI/Dialogs/DialogHistory");
            Add(typeof(DialogTopRating), "GUI/Dialogs/DialogTopRating");
            Add(typeof(DialogLoginPanel), "GUI/Dialogs/DialogLoginPanel");
            Add(typeof(DialogPreloader), "GUI/Dialogs/DialogPreloader");
            Add(typeof(DialogThrobber), "GUI/Dialogs/DialogThrobber");
            Add(typeof(DialogError), "GUI/Dialogs/DialogError");
            Add(typeof(DialogYesNo), "GUI/Dialogs/DialogYesNo");
            Add(typeof(Dialogs.DialogSettings), "GUI/Dialogs/DialogSettings");
            Add(typeof(DialogSpeech), "GUI/Dialogs/DialogSpeech");
            Add(typeof(Tutorial.ShowPointerTutorialDialog), "GUI/Dialogs/ShowPointerTutorialDialog");
            Add(typeof(Dialogs.DialogSpendRealCurrency), "GUI/Dialogs/DialogSpendRealCurrency");
            Add(typeof(Dialogs.DialogRemoveObstacle), "GUI/Dialogs/DialogRemoveObstacle");
            // DialogReinforceAll is listed among the general dialogs, but its prefab lives with
            // the other Reinforce prefabs under GUI/Dialogs/Reinforce.
            Add(typeof(DialogReinforceAll), "GUI/Dialogs/Reinforce/DialogReinforceAll");
            Add(typeof(Dialogs.DialogPlayerName), "GUI/Dialogs/DialogPlayerName");
            Add(typeof(Dialogs.RateUs.DialogRateUs), "GUI/Dialogs/DialogRateUs");
            Add(typeof(Dialogs.DialogTradeRaces), "GUI/Dialogs/DialogTradeRaces");
            Add(typeof(Dialogs.DialogTradeRaceResult), "GUI/Dialogs/DialogTradeRaceResult");

            // Widgets are keyed by plain strings, so a misspelled key only fails when it is looked
            // up. HUDBattleScene requests WidgetButtonMediumText by that exact string, which
            // matches an entry here.
            Widgets = new Dictionary<string, string>();
            Widgets.Add("WidgetButtonSmallText","GUI/Widgets/WidgetButtonSmallText");
            Widgets.Add("WidgetButtonMediumText","GUI/Widgets/WidgetButtonMediumText");
            Widgets.Add("WidgetButtonBigTextResource","GUI/Widgets/WidgetButtonBigTextResource");
            Widgets.Add("WidgetButtonBigResource","GUI/Widgets/WidgetButtonBigResource");
            Widgets.Add("WidgetButtonBigText","GUI/Widgets/WidgetButtonBigText");
            Widgets.Add("WidgetResourcesList","GUI/Widgets/WidgetResourcesList");
            Widgets.Add("WidgetRewardsList","GUI/Widgets/WidgetRewardsList");
            Widgets.Add("WidgetResourceWithNumH","GUI/Widgets/WidgetResourceWithNumH");
            Widgets.Add("WidgetResourceWithNumV","GUI/Widgets/WidgetResourceWithNumV");
            Widgets.Add("WidgetInAppPurchasesItem","GUI/Widgets/WidgetInAppPurchasesItem");
            Widgets.Add("WidgetLoginPanelSelectableItem","GUI/Widgets/WidgetLoginPanelSelectableItem");
            Widgets.Add("WidgetIconList","GUI/Widgets/WidgetIconList");
            Widgets.Add("WidgetTextureWithNumV","GUI/Widgets/WidgetTextureWithNumV");
            Widgets.Add("WidgetDialogWindow","GUI/Widgets/WidgetDialogWindow");
            Widgets.Add("WidgetDialogWindowLight","GUI/Widgets/WidgetDialogWindowLight");
            // These widgets sit in a History subfolder, but each key is still the bare widget
            // name, so keys must stay unique across all folders.
            Widgets.Add("WidgetHistoryItem","GUI/Widgets/History/WidgetHistoryItem");
            Widgets.Add("WidgetHistoryHeaderItem","GUI/Widgets/History/WidgetHistoryHeaderItem");
            Widgets.Add("WidgetDailyRecapItem","GUI/Widgets/History/WidgetDailyRecapItem");
            Widgets.Add("WidgetTroopsDeployedDestroyed","GUI/Widgets/History/WidgetTroopsDeployedDestroyed");
            Widgets.Add("WidgetTopRatingItem","GUI/Widgets/WidgetTopRatingItem");
            Widgets.Add("WidgetInlineNotes","GUI/Widgets/WidgetInlineNotes");
            Widgets.Add("WidgetAlfaNote","GUI/Widgets/WidgetAlfaNote");
            Widgets.Add("WidgetReinforceItem","GUI/Widgets/WidgetReinforceItem");
            Widgets.Add("WidgetLaboratoryItem","GUI/Widgets/WidgetLaboratoryItem");
            Widgets.Add("WidgetTradeRace","GUI/Widgets/WidgetTradeRace");

            // System widgets
            Widgets.Add("SystemWidgetButtonMediumTextLight","GUI/Widgets/SystemWidgetButtonMediumTextLight");
        }

        /// <summary>
        /// Outside code can only read this property, but it can still add or remove entries on the
        /// returned dictionary. The protected setter lets a derived class replace the whole table.
        /// </summary>
        public Dictionary<String, String> Widgets { get; protected set; }
    }
}
