/*
 * Vault building that adds a protected row to the storage rows. Its upgrade window lists health,
 * storage capacity, protected and experience, and its info window lists health, storage capacity
 * and protected. Each call builds a fresh array in that order.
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
  public class VaultBuildingBehaviour : MapBuildingBehaviour
  {
    public override ClientConst.UpgradeProperty[] GetUpgradeWindowProperties()
    {
      var properties = new List<UpgradeProperty>();
      properties.Add(UpgradeProperty.Health);
      properties.Add(UpgradeProperty.StorageCapacity);
      properties.Add(UpgradeProperty.Protected);
      properties.Add(UpgradeProperty.Exp);

      return properties.ToArray();
    }

    public override ClientConst.InfoProperty[] GetInfoWindowProperties()
    {
      var properties = new List<InfoProperty>();
      properties.Add(InfoProperty.Health);
      properties.Add(InfoProperty.StorageCapacity);
      properties.Add(InfoProperty.Protected);

      return properties.ToArray();
    }
  }
}
