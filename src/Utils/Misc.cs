/*
 * Gives helpers for a random hex identifier and a localized countdown text, and schedules a
 * building's notification through the Locator services.
 */
using System;
using UnityEngine;
using Shared.DataModels;

namespace Utils
{
    public class Misc
    {
        public static string GenerateUID()
        {
            string hex_values = "0123456789abcdef";
            string result = string.Empty;

            // Builds 32 characters, each chosen by Random.Range(0, 16); the int form of Range
            // excludes 16, so indices stay within the 16-character alphabet.
            for (int i = 0; i < 32; i++)
                result += hex_values[UnityEngine.Random.Range(0, 16)];

            return result;
        }
        #region Methods

        /// <summary>
        /// Gets the time text.
        /// </summary>
        /// <returns>The time text.</returns>
        /// <param name="timeLeftS">Time left in seconds</param>
        public static string GetTimeText(long timeLeftS)
        {
            if (timeLeftS < 0)
                timeLeftS = 0;

            string value;

            // Shows only the two largest units. 3725 s gives hours 1, minutes 2 and seconds 5, and
            // prints "1" hours "02" minutes. 65 s prints "1" minutes "05" seconds. Negative input
            // is clamped and prints 0 seconds.
            int hours = Mathf.FloorToInt(timeLeftS / 60f / 60f);
            int minutes = Mathf.FloorToInt(timeLeftS / 60f) % 60;
            long seconds = (timeLeftS % 60);
            
            if (hours > 0)
            {
                value = string.Format("{0}{1} {2}{3}", hours, Locator.I18n.Labels["LABELS_TIME_ABBR_hours"], (minutes > 9 ? string.Empty : "0") + minutes,
                                                        Locator.I18n.Labels["LABELS_TIME_ABBR_minutes"]);
            }
            else if (minutes > 0)
            {
                value = string.Format("{0}{1} {2}{3}", minutes, Locator.I18n.Labels["LABELS_TIME_ABBR_minutes"], (seconds > 9 ? string.Empty : "0") + seconds,
                                                        Locator.I18n.Labels["LABELS_TIME_ABBR_seconds"]);
            }
            else
            {
                value = string.Format("{0}{1}", seconds, Locator.I18n.Labels["LABELS_TIME_ABBR_seconds"]);
            }

            return value;
        }
		
      public static void AddNotification(string id, BuildingModel model, string titleKey, string tickerKey, string messageKey)
      {
        var i18n        = Locator.I18n;

        // Both format strings receive the building name as argument {0}.
        string buildingName  = Locator.I18n.GetBuildingName(model.DefId);

        string title    = i18n.GetLabel(titleKey);
        string ticker   = string.Format(i18n.GetLabel(tickerKey), buildingName);
        string message  = string.Format(i18n.GetLabel(messageKey), buildingName);

        // Measures the building state's end time against server time; notifications with 5000 or
        // less remaining, in ServerTime's units, are not scheduled.
        long remainingTime = model.State.EndTime - Locator.Timer.ServerTime;

        if (remainingTime <= 5000)
          return;

        Locator.Notifications.AddNotification(id, ticker, title, message, remainingTime);    
      }
        #endregion
    }
}
