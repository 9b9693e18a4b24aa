using System.Collections.Generic;
using UnityEngine;

namespace Sounds
{
	/// <summary>
	/// The game's sounds. Nothing is played here; what would play is kept in order.
	/// </summary>
	public class SoundsManager
	{
		public readonly List<string> Played = new List<string>();

		public void PlayDefaultSound(string id, string group, bool loop = false)
		{
			Played.Add(group + "/" + id);
		}

		public void PlaySnappedSound(Transform target, string id, string group, bool loop)
		{
			Played.Add(group + "/" + id);
		}
	}

	/// <summary>
	/// The music playlists by name.
	/// </summary>
	public static class SoundsMap
	{
		public static readonly Dictionary<string, string> Playlists = new Dictionary<string, string> { { "OST_Home", "Sounds/OST_Home" } };
	}
}
