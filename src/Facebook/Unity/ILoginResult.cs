namespace Facebook.Unity
{
	/// <summary>
	/// Result of a Facebook login call.
	/// </summary>
	public interface ILoginResult : IResult
	{
		/// <summary>
		/// Gets the access token.
		/// </summary>
		/// <value>The Access Token.</value>
		AccessToken AccessToken { get; }
	}
}
