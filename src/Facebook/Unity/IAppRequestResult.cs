namespace Facebook.Unity
{
	using System.Collections;
	using System.Collections.Generic;

	/// <summary>
	/// Result of an app request call.
	/// </summary>
	public interface IAppRequestResult : IResult
	{
		/// <summary>
		/// Gets the unique ID for the request.
		/// </summary>
		/// <value>The unique ID for the request.</value>
		string RequestID { get; }

		/// <summary>
		/// Gets the list of user ids the request was sent to.
		/// </summary>
		/// <value>The list of user ids the request was sent to.</value>
		IEnumerable<string> To { get; }
	}
}
