namespace Facebook.Unity
{
	/// <summary>
	/// Provides the result of a Facebook call.
	/// </summary>
	/// <param name="result">Facebook result.</param>
	/// <typeparam name="T">The any type that derives from IResult.</typeparam>
	public delegate void FacebookDelegate<T>(T result) where T : IResult;
}
