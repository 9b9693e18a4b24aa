namespace Facebook.Unity
{
	/// <summary>
	/// Result of a refresh access token.
	/// </summary>
	public interface IAccessTokenRefreshResult : IResult
	{
		/// <summary>
		/// Gets the access token.
		/// </summary>
		/// <value>The Access Token.</value>
		AccessToken AccessToken { get; }
	}
}
