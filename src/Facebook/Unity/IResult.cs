namespace Facebook.Unity
{
	using System.Collections;
	using System.Collections.Generic;

	/// <summary>
	/// Base interface for all results.
	/// </summary>
	public interface IResult
	{
		/// <summary>
		/// Gets the error (if any) of the call.
		/// </summary>
		/// <value>The error, otherwise null.</value>
		string Error { get; }

		/// <summary>
		/// Keyed view of the result; check Error, which is null when there is none, and Cancelled
		/// before relying on it.
		/// </summary>
		IDictionary<string, object> ResultDictionary { get; }

		/// <summary>
		/// Gets the raw result of the call.
		/// </summary>
		/// <value>The raw result.</value>
		string RawResult { get; }

		/// <summary>
		/// Gets a value indicating whether the action this FacebookDelegate is associated with is cancelled (when <c>true</c>) or not (when <c>false</c>).
		/// </summary>
		/// <value><c>true</c> if cancelled; otherwise, <c>false</c>.</value>
		bool Cancelled { get; }
	}
}
