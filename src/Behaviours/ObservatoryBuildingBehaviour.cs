using System.Collections.Generic;
using UnityEngine;
using static ClientConst;

namespace Behaviours {
	public class ObservatoryBuildingBehaviour : MapBuildingBehaviour {

		/// <summary>
		/// Adds explorable regions between health and experience.
		/// </summary>
		public override UpgradeProperty[] GetUpgradeWindowProperties() {
			List<UpgradeProperty> d = new List<UpgradeProperty>();
			d.Add(UpgradeProperty.Health);
			d.Add(UpgradeProperty.ExplorableRegions);
			d.Add(UpgradeProperty.Exp);
			return d.ToArray();
		}

		public override InfoProperty[] GetInfoWindowProperties() {
			List<InfoProperty> d = new List<InfoProperty>();
			d.Add(InfoProperty.Health);
			d.Add(InfoProperty.ExplorableRegions);
			return d.ToArray();
		}
	}
}
