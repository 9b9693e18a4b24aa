namespace Facebook.Unity
{
	/// <summary>
	/// Result of the group create dialog
	/// </summary>
	public interface IGroupCreateResult : IResult
	{
		/// <summary>
		/// Gets the group ID.
		/// </summary>
		/// <value>The group ID.</value>
		string GroupId { get; }
	}
}
