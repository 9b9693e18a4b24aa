namespace Oil.Security.AccessControl
{
	/// <summary>
	/// Implicit values 0 to 5 follow declaration order, so only appending keeps existing values
	/// intact.
	/// </summary>
	public enum AccessControlModification
	{
		Add,
		Set,
		Reset,
		Remove,
		RemoveAll,
		RemoveSpecific,
	}
}
