/*
 * Storage building whose upgrade window lists health, storage capacity and experience, and whose
 * info window lists health and storage capacity. Each call builds a new array in that order.
 */
using System.Collections.Generic;
using System.Linq;

using static ClientConst;

using Common;


using Shared;
using Shared.DataModels;

using UnityEngine;

namespace Behaviours
{
  public class StorageBuildingBehaviour : MapBuildingBehaviour
  {
    public override ClientConst.UpgradeProperty[] GetUpgradeWindowProperties()
    {
      var properties = new List<UpgradeProperty>();
      properties.Add(UpgradeProperty.Health);
      properties.Add(UpgradeProperty.StorageCapacity);
      properties.Add(UpgradeProperty.Exp);

      return properties.ToArray();
    }
    public override ClientConst.InfoProperty[] GetInfoWindowProperties()
    {
      var properties = new List<InfoProperty>();
      properties.Add(InfoProperty.Health);
      properties.Add(InfoProperty.StorageCapacity);

      return properties.ToArray();
    }

    private void OnCollect(object sender, System.EventArgs args)
    {
      Logger.Warning(" Collect pressed ");
    }
  }
}
