/// <summary>
/// The slot machine screen; Back returns to the lobby.
/// </summary>
public class ScreenSlots : ScreenBase
{
	public override EScreen GetScreenType()
	{
		return EScreen.slots;
	}

	public override void OnBack()
	{
		ScreenManager.load_screen(EScreen.lobby);
	}
}
