namespace Facebook.Unity
{
	/// <summary>
	/// Result of a share call.
	/// </summary>
	public interface IShareResult : IResult
	{
		/// <summary>
		/// Gets the post ID.
		/// </summary>
		/// <value>The post ID.</value>
		string PostId { get; }
	}
}
