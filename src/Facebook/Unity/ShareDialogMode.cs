namespace Facebook.Unity
{
	/// <summary>
	/// Enumeration of the available share modes.
	/// </summary>
	public enum ShareDialogMode
	{
		/// <summary>
		/// The automatic share mode.
		/// </summary>
		AUTOMATIC,

		/// <summary>
		/// The native (Facebook application) share mode.
		/// </summary>
		NATIVE,

		/// <summary>
		/// The web share mode.
		/// </summary>
		WEB,

		/// <summary>
		/// The feed share mode.
		/// </summary>
		FEED
	}
}
