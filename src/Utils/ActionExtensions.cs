using System;

namespace Utils
{
	public static class ActionExtensions
	{
		/// <summary>
		/// Calls the action unless it has no listener.
		/// </summary>
		public static void Dispatch<T>(this Action<T> action, T arg)
		{
			if (action != null)
				action(arg);
		}
	}
}
