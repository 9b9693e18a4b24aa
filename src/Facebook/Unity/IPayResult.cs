namespace Facebook.Unity
{
	/// <summary>
	/// Result of a pay call
	/// </summary>
	public interface IPayResult : IResult
	{
		/// <summary>
		/// Gets error code.
		/// </summary>
		long ErrorCode { get; }
	}
}
