namespace Facebook.Unity
{
	using System.Collections;
	using System.Collections.Generic;

	/// <summary>
	/// Result of <see cref="FB.FetchDeferredAppLinkData"/>.
	/// </summary>
	public interface IAppLinkResult : IResult
	{
		/// <summary>
		/// Gets the target URL (either from the App Link or else the URL used to open the app).
		/// </summary>
		/// <value>The target URL.</value>
		string Url { get; }

		/// <summary>
		/// Gets the target URL from the App Link.
		/// </summary>
		/// <value>The URL from applink.</value>
		string TargetUrl { get; }

		/// <summary>
		/// Gets the ref.
		/// </summary>
		/// <value>The ref parsed from applink.</value>
		string Ref { get; }

		/// <summary>
		/// Gets the extras.
		/// </summary>
		/// <value>The extras.</value>
		IDictionary<string, object> Extras { get; }
	}
}
