/*
 * Lists which properties the headquarters shows: health, experience and the unlocks panel in its
 * upgrade window, and health and storage capacity in its info window.
 */
using System;
using System.Collections.Generic;
using GameGUI.Tooltips;
using UnityEngine;


namespace Behaviours
{
	public class HQBuildingBehaviour : MapBuildingBehaviour
	{
		/// <summary>
		/// Unlike armed buildings, no damage-per-second entry is listed.
		/// </summary>
		public override ClientConst.UpgradeProperty[] GetUpgradeWindowProperties() {
			var properties = new List<ClientConst.UpgradeProperty>();
			
			properties.Add(ClientConst.UpgradeProperty.Health);
			properties.Add(ClientConst.UpgradeProperty.Exp);
			properties.Add(ClientConst.UpgradeProperty.UnlocksPanel);

			return properties.ToArray();
		}

		public override ClientConst.InfoProperty[] GetInfoWindowProperties() {
			var properties = new List<ClientConst.InfoProperty>();
			
			properties.Add(ClientConst.InfoProperty.Health);
			properties.Add(ClientConst.InfoProperty.StorageCapacity);

			return properties.ToArray();
		}

		void OnCollect (object sender, EventArgs args) {
			Logger.Warning(" Collect pressed ");
		}
	}
}
