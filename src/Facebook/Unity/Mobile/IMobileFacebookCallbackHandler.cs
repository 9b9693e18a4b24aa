namespace Facebook.Unity.Mobile
{
	/// <summary>
	/// Describes the callback entry points for the Mobile Facebook sdk.
	/// </summary>
	internal interface IMobileFacebookCallbackHandler : IFacebookCallbackHandler
	{
		/// <summary>
		/// String-message entry points; IMobileFacebookResultHandler has the same three taking a
		/// ResultContainer.
		/// </summary>
		void OnAppInviteComplete(string message);

		void OnFetchDeferredAppLinkComplete(string message);

		void OnRefreshCurrentAccessTokenComplete(string message);
	}
}
