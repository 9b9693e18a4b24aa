namespace Facebook.Unity.Mobile
{
	/// <summary>
	/// Describe the entry points into the Android and iOS sdks.
	/// </summary>
	internal interface IMobileFacebookResultHandler : IFacebookResultHandler
	{
		/// <summary>
		/// These are the same three callbacks as the string-based handler, but each receives a
		/// ResultContainer.
		/// </summary>
		void OnAppInviteComplete(ResultContainer resultContainer);

		void OnFetchDeferredAppLinkComplete(ResultContainer resultContainer);

		void OnRefreshCurrentAccessTokenComplete(ResultContainer resultContainer);
	}
}
