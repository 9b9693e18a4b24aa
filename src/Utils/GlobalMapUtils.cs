/*
 * Picks the display name for a global-map target from the island type and the owner type, falling
 * back to rawName.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Utils
{
	public static class GlobalMapUtils
	{
		static Dictionary<string, int> objSpawnerCachedChain;
        
        public static string GetTargetName(string islandType, string ownerType, string rawName){
		
			string name = rawName;

			// Resource bases use localized labels. Only the "pvp" owner label gets rawName
			// inserted at "{name}", and any other owner keeps rawName.
			if (islandType == "resources"){
				switch (ownerType){

					case "player":
						name = Locator.I18n.Labels["LABELS_GLOBALMAP_resource_base_yours"];
						break;

					case "pvp":
						name = Locator.I18n.Labels["LABELS_GLOBALMAP_resource_base_others"].Replace("{name}", rawName);
						break;
					
					case "npc":
						name = Locator.I18n.Labels["LABELS_GLOBALMAP_resource_base"];
						break;
				}
			}

			else if (islandType == "npc"){
				if (ownerType == "npc"){
					// NPC islands look up a label keyed by rawName; trade islands ignore both
					// owner and rawName.
					name = Locator.I18n.Labels["LABELS_NPC_NAMES_" + rawName];
				}
			}

			else if (islandType == "pvp"){
				if (ownerType == "pvp"){
					name = rawName;
				}
			}
            
            else if (islandType == "trade")
            {
                name = Locator.I18n.Labels["LABELS_GLOBALMAP_trade_base"];
            }

			return name;
		}
	}
}
