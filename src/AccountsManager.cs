/// <summary>
/// The player's account: the HybridId the server gave this device at auth.
/// </summary>
public class AccountsManager
{
	public string HybridId { get; set; }
}
