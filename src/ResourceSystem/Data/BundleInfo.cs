/*
 * Writes and reads a bundle as its Id, its resource count, then for each resource its dependency
 * count followed by that many dependency ids, all as Int32s; Deserialize reads them back in
 * exactly that order.
 */
using System.Collections.Generic;
using System.IO;

namespace ResourceSystem.Data
{
	/// <summary>
	/// One asset bundle of the manifest: its id and the resources it holds.
	/// </summary>
	public class BundleInfo
	{
		public int Id;
		public List<ResourceInfo> Resources = new List<ResourceInfo>();

		public void Serialize(BinaryWriter bw)
		{
			bw.Write(Id);
			bw.Write(Resources.Count);
			foreach (ResourceInfo res in Resources)
			{
				bw.Write(res.Dependencies.Count);
				foreach (ResourceInfo.DependencyRef dep in res.Dependencies)
					bw.Write(dep.Id);
			}
		}

		public void Deserialize(BinaryReader br)
		{
			Id = br.ReadInt32();
			int count = br.ReadInt32();
			// Replaces the list; a count of zero leaves it empty, and each resource is rebuilt
			// from its dependency ids only.
			Resources = new List<ResourceInfo>(count);
			for (int i = 0; i < count; i++)
			{
				ResourceInfo res = new ResourceInfo();
				int deps = br.ReadInt32();
				for (int j = 0; j < deps; j++)
					res.Dependencies.Add(new ResourceInfo.DependencyRef { Id = br.ReadInt32() });
				Resources.Add(res);
			}
		}
	}

	public class ResourceInfo
	{
		public class DependencyRef
		{
			public int Id;
		}

		public List<DependencyRef> Dependencies = new List<DependencyRef>();
	}
}
