/*
 * Builds upgrade rows for a unit type, comparing the player's upgradeable level of that unit with
 * the level above. It uses the same pattern as the projectile helper: a property-to-builder map is
 * rebuilt per call. Each requested property with a builder adds one row to the callback in request
 * order, and the others are logged as warnings.
 */
using Settings;
using Shared;
using Shared.Definitions;
using Utils;

namespace GameGUI.Dialogs.Upgrade
{
    public static class UnitUpgradeWindowUtils
    {
        public static void CreateUnitUpgradeLabels(
            UnitDef data,
            ClientConst.UpgradeProperty[] props,
            System.Action<LabelData> addLabelCallback)
        {
            // The unit def must define a level at this value plus one, since both are indexed
            // below.
            int upgradeableUnitLevel = Shared.StateHelpers.UnitsHelper.GetUpgradeableUnitLevel(Locator.Player, data.DefId);

            //doing it inline because there is not more that 4 properties
            var callbackList =
                new System.Collections.Generic.Dictionary<ClientConst.UpgradeProperty, System.Func<UnitLevelDef, UnitLevelDef, LabelData>>();
            callbackList[ClientConst.UpgradeProperty.Health] = ShowHealth;
            callbackList[ClientConst.UpgradeProperty.TrainingCost] = ShowTrainingCost;
            // DamagePerSecond maps to ShowDamage, which reads the level's Damage field and shows
            // it under the damage-per-second label.
            callbackList[ClientConst.UpgradeProperty.DamagePerSecond] = ShowDamage;
            callbackList[ClientConst.UpgradeProperty.Exp] = ShowExp;


            for (int i = 0; i < props.Length; i++)
            {
                System.Func<UnitLevelDef, UnitLevelDef, LabelData> getAttributeLabelCallback = null;

                if (callbackList.TryGetValue(props[i], out getAttributeLabelCallback))
                {
                    LabelData attributeLabel = getAttributeLabelCallback(data.Levels[upgradeableUnitLevel],
                        data.Levels[upgradeableUnitLevel + 1]);

                    addLabelCallback(attributeLabel);
                }
                else
                {
                    Logger.Log("key " + props[i] + " is not in the dictionary", "", LoggerLogLevel.Warning);
                }
            }
        }

        static LabelData ShowTrainingCost(UnitLevelDef currentLevel, UnitLevelDef futureLevel)
        {
            // Training cost is shown with the soft resource icon. A cost rising from 100 to 150
            // shows "100" with gain "50".
            int currVal = currentLevel.TrainingCost;
            int futureVal = futureLevel.TrainingCost - currVal;
            // This reads the Labels indexer directly, while the damage and experience rows go
            // through GetLabel.
            return new LabelData(Locator.I18n.Labels["LABELS_UPGRADE_training_cost"], currVal.ToString(),
                futureVal.ToString(), "DialogIcons_Resources_Soft");
        }

        static LabelData ShowDamage(UnitLevelDef currentLevel, UnitLevelDef futureLevel)
        {
            int currVal = currentLevel.Damage;
            int futureVal = futureLevel.Damage - currVal;

            return new LabelData(Locator.I18n.GetLabel("LABELS_UPGRADE_damage_per_second"), currVal.ToString(),
                futureVal.ToString(), "DialogIcons_Damage");
        }

        static LabelData ShowHealth(UnitLevelDef currentLevel, UnitLevelDef futureLevel)
        {
            int currVal = currentLevel.Hitpoints;
            int futureVal = futureLevel.Hitpoints - currVal;
            return new LabelData(Locator.I18n.Labels["LABELS_UPGRADE_health"], currVal.ToString(),
                futureVal.ToString(), "DialogIcons_Heart");
        }

        static LabelData ShowExp(UnitLevelDef currentLevel, UnitLevelDef futureLevel)
        {
            // The current column is empty; the gain column holds the next level's XpGain.
            return new LabelData(Locator.I18n.GetLabel("LABELS_UPGRADE_experience_points"), string.Empty,
                futureLevel.XpGain.ToString(), "DialogIcons_Experience");
        }
    }
}
