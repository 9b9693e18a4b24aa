namespace Facebook.Unity
{
	/// <summary>
	/// Handles notification of Init completion.
	/// </summary>
	public delegate void InitDelegate();
}
