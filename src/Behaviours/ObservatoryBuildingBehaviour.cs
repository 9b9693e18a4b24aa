/*
 * A map building whose upgrade window lists health, explorable regions and experience, and whose
 * info window lists health and explorable regions; everything else is inherited.
 */
using System.Collections.Generic;
using UnityEngine;
using static ClientConst;

namespace Behaviours {
	public class ObservatoryBuildingBehaviour : MapBuildingBehaviour {

		public override UpgradeProperty[] GetUpgradeWindowProperties() {
			List<UpgradeProperty> properties = new List<UpgradeProperty>();
			properties.Add(UpgradeProperty.Health);
			properties.Add(UpgradeProperty.ExplorableRegions);
			properties.Add(UpgradeProperty.Exp);
			return properties.ToArray();
		}

		public override InfoProperty[] GetInfoWindowProperties() {
			List<InfoProperty> properties = new List<InfoProperty>();
			properties.Add(InfoProperty.Health);
			properties.Add(InfoProperty.ExplorableRegions);
			return properties.ToArray();
		}
	}
}
