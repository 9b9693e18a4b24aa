namespace Facebook.Unity
{
	/// <summary>
	/// Used to notify when Unity is shown and hidden.
	/// </summary>
	public delegate void HideUnityDelegate(bool isUnityShown);
}
