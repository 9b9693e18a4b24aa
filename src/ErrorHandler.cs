/// <summary>
/// Handles the game's errors: each exception knows how it is shown.
/// </summary>
public static class ErrorHandler
{
	public static void Process(IGameException exception)
	{
		exception.Process();
	}
}
