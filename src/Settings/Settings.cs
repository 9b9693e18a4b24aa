/*
 * Holds application configuration read once from a JSON text asset. Load fetches the resource at
 * Settings/Settings and hands its text to JSONHelper, which fills the properties. Every setter is
 * private, so code outside the class can only read the values.
 */
using System.Collections.Generic;
using Common;
using UnityEngine;

namespace Settings {
    public class Settings {
        public string ApplicationName { get; private set; }
        public string ApplicationVersion { get; private set; }
        public int ApiVersion { get; private set; }

        public string Platform { get; private set; }
        public string FlurryAndroid { get; private set; }
        public string GPInAppPaymentKey { get; private set; }

        public string PreferredServer { get; private set; }
        public Dictionary<string, string> Servers { get; private set; }

        public bool ShowLoginPanel { get; private set; }

        public bool DebugMode { get; private set; }

        public int BatchSendSize { get; private set; }
        public int BatchSendIntervalS { get; private set; }

        public string CDNUrl { get; private set; }
        public string CDNProjectID { get; private set; }
        
        public string QAaddress {get; private set;}

        public static Settings Load() {
            // Resources.Load returns null when the asset is missing, so the cast gives null and
            // reading text then throws.
            TextAsset configsString = (TextAsset)Resources.Load("Settings/Settings");
            return JSONHelper.Deserialize<Settings>(configsString.text);
        }
    }
}
