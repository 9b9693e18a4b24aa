using System;

namespace Facebook.Unity
{
	/// <summary>
	/// Action types for OpenGraph calls.
	/// </summary>
	public enum OGActionType
	{
		/// <summary>
		/// SEND OGAction.
		/// </summary>
		SEND,
		/// <summary>
		/// ASKFOR OGAction.
		/// </summary>
		ASKFOR,
		/// <summary>
		/// TURN OGAction.
		/// </summary>
		TURN
	}
}
