namespace GameGUI.HUD
{
	public class HUDBuildScene : HUDMediator
	{
	}

	public class HUDScoutScene : HUDMediator
	{
	}

	public class HUDGlobalMap : HUDMediator
	{
	}
}
