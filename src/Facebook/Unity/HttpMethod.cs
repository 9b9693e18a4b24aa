namespace Facebook.Unity
{
	/// <summary>
	/// Enumeration of the available http requests methods.
	/// </summary>
	public enum HttpMethod
	{
		/// <summary>
		/// Only three verbs are defined, with no PUT.
		/// </summary>
		GET,
		POST,
		DELETE
	}
}
