/// <summary>
/// A game error object that carries out its own handling when Process is called.
/// </summary>
public interface IGameException
{
	void Process();
}
