// Stand-in for the match-3 mini-game screen, whose code is not in this project: a plain screen that leads back to the lobby.
public class ScreenMatch3 : ScreenBase
{
	public override EScreen GetScreenType()
	{
		return EScreen.match3;
	}

	public override void OnBack()
	{
		ScreenManager.load_screen(EScreen.lobby);
	}
}
