namespace Facebook.Unity.Mobile.Android
{
	/// <summary>
	/// Interface over the AndroidJavaClass.
	/// </summary>
	internal interface IAndroidJavaClass
	{
		/// <summary>
		/// Only the void overload passes arguments; the typed overload takes none.
		/// </summary>
		T CallStatic<T>(string methodName);

		void CallStatic(string methodName, params object[] args);
	}
}
