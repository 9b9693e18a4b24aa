/// <summary>
/// Interface implemented by GUI's game objects.
/// Should be used to interact with these objects from the game logic.
/// </summary>
public interface IInteractiveObject
{
	/// <summary>
	/// Abstraction over object's click handlers.
	/// </summary>
	/// <returns>True if object can be clicked.</returns>
	bool Click();
}
