/// <summary>
/// The battle scene: an opponent's island attacked by the player's troops and battleship.
/// </summary>
public class BattleSceneManager : BaseGameSceneManager
{
}
