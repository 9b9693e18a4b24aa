namespace GameGUI.HUD
{
	/// <summary>
	/// Stands in for HUDBattleScene.cs, which joins the build with the battle scene it shows;
	/// this file goes then.
	/// </summary>
	public class HUDBattleScene : HUDMediator
	{
	}
}
