/*
 * Holds the list of bundle descriptions and converts it to and from JSON or a compact binary form.
 * The binary form is an Int32 count followed by each BundleInfo's own serialized data.
 * ParseManifestBinary reads it back in the same order, so BundleInfo's Serialize and Deserialize
 * must match.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Utils;

namespace ResourceSystem.Data
{
	public class AssetBundleManifest
	{
		public const string MANIFEST_EXTENSION = "binary";

		public List<BundleInfo> bundles;


		//-------------------------------------------------------
		public AssetBundleManifest()
		{
		}


		//-------------------------------------------------------
		public string Serialize()
		{
			return JsonConvert.SerializeObject(this);
		}


	    public byte[] SerializeBinary()
		{
		    MemoryStream stream = new MemoryStream();
		    BinaryWriter writer = new BinaryWriter(stream);
			// bundles must be non-null here. Unlike Changes, no version header is written, so a
			// layout change cannot be detected on read.
			writer.Write(bundles.Count);
			bundles.ForEach(x => x.Serialize(writer));
			return stream.ToArray();
		}


		public static AssetBundleManifest ParseManifestBinary(byte[] data)
		{
			BinaryReader reader = data.ToBinaryReader();
			AssetBundleManifest manifest = new AssetBundleManifest();
			int cnt = reader.ReadInt32();
			manifest.bundles = new List<BundleInfo>(cnt);
			for(int i = 0; i < cnt; ++i)
			{
				BundleInfo binfo = new BundleInfo();
				binfo.Deserialize(reader);
				manifest.bundles.Add(binfo);
			}
			return manifest;
		}


		public static AssetBundleManifest ParseManifest(string content)
		{
			// Json.NET fills the public bundles field, which stays null if the JSON lacks it.
			return JsonConvert.DeserializeObject<AssetBundleManifest>(content);
		}

	}
}
