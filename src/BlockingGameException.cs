using System;

/// <summary>
/// An error the game cannot go on from.
/// </summary>
public class BlockingGameException : Exception, IGameException
{
	public ErrorCodes Code { get; private set; }

	public BlockingGameException(ErrorCodes code, string message) : base(message)
	{
		Code = code;
	}

	public void Process()
	{
		Logger.Error("Blocking error " + Code + " " + Message);
	}
}
