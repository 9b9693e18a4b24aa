namespace Facebook.Unity
{
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// Result of a Facebook graph api call.
	/// </summary>
	public interface IGraphResult : IResult
	{
		/// <summary>
		/// Gets the result list (if it exists).
		/// </summary>
		/// <value>The result list.</value>
		IList<object> ResultList { get; }

		/// <summary>
		/// Gets the texture (if it exists).
		/// </summary>
		/// <value>The texture.</value>
		Texture2D Texture { get; }
	}
}
