/*
 * Picks a texture format by platform and builds ordered load lists for asset bundles.
 * GetLoadingListForBundle walks each resource's dependencies depth-first and puts dependencies
 * before the bundle that needs them. GetCompleteLoadingList resolves each requested name to one
 * bundle, or else to a directory's bundles, and merges their lists, keeping only the first
 * occurrence of each bundle.
 */
using System;
using ResourceSystem.Data;
using System.Collections.Generic;
using UnityEngine;

namespace ResourceSystem
{
    public class SelectedTextureFormat
    {
        public TextureFormat	Format;
        public bool 			IsDefault;
    }
    
	public static class BundleInfoUtils
	{
        public static SelectedTextureFormat GetOptimalSupportedTextureFormat(RuntimePlatform platform)
        {
            // Windows, macOS and WebGL players get DXT5 and every other platform gets ETC_RGB4;
            // IsDefault is false either way.
            return platform == RuntimePlatform.WindowsPlayer ||
                   platform == RuntimePlatform.OSXPlayer ||
                   platform == RuntimePlatform.WebGLPlayer
                    ? new SelectedTextureFormat {IsDefault = false, Format = TextureFormat.DXT5}
                    : new SelectedTextureFormat {IsDefault = false, Format = TextureFormat.ETC_RGB4};
        }


		/// <summary>
		/// Dependencies come first, and repeats are kept. If A depends on B and B depends on C, the
		/// result is C, C, B, B, A, because each dependency appears once from its own list and once
		/// more after it. Throws KeyNotFoundException for a dependency id missing from
		/// idToBundleInfo.
		/// </summary>
		public static BundleInfo[] GetLoadingListForBundle(
			this BundleInfo bundleInfo, Dictionary<int, BundleInfo> idToBundleInfo,
			Dictionary<string, BundleInfo> resourceToAssetBundle, Dictionary<string, BundleInfo[]> dirPathToBundles)
		{
			var list = new List<BundleInfo>();
			foreach (ResourceInfo res in bundleInfo.Resources)
			{
				foreach (ResourceInfo.DependencyRef depInfo in res.Dependencies)
				{
					BundleInfo depBundleInfo = idToBundleInfo[depInfo.Id];
					foreach (BundleInfo bi in GetLoadingListForBundle(depBundleInfo, idToBundleInfo, resourceToAssetBundle, dirPathToBundles))
					{
						list.Add(bi);
					}
					list.Add(depBundleInfo);
				}
			}
			list.Add(bundleInfo);
			return list.ToArray();
		}


		public static BundleInfo[] GetCompleteLoadingList(
			this List<string> filenames, Dictionary<int, BundleInfo> idToBundleInfo,
			Dictionary<string, BundleInfo> resourceToAssetBundle, Dictionary<string, BundleInfo[]> dirPathToBundles)
		{
			var list = new List<BundleInfo>();
			foreach (string file in filenames)
			{
				BundleInfo[] bundleInfos = null;

				BundleInfo info = null;
				// An exact resource name takes priority over a directory path, and a name found in
				// neither map throws.
				resourceToAssetBundle.TryGetValue(file, out info);
				if (info == null)
				{
					dirPathToBundles.TryGetValue(file, out bundleInfos);
				}
				else
				{
					bundleInfos = new[] { info };
				}

				if (bundleInfos == null)
				{
					throw new Exception("BundleInfo for resource/directory " + file + " not found");
				}

				foreach (BundleInfo bundleInfo in bundleInfos)
				{
					BundleInfo[] bis = GetLoadingListForBundle(bundleInfo, idToBundleInfo, resourceToAssetBundle, dirPathToBundles	);
					foreach (BundleInfo bi in bis)
					{
						// Keeping only the first occurrence removes the repeats while preserving
						// the order, so every bundle still follows its dependencies. Contains is a
						// linear scan.
						if (!list.Contains(bi))
						{
							list.Add(bi);
						}
					}
				}
			}
			return list.ToArray();
		}
	}

}
