/// <summary>
/// On while a screen changes: ScreenManager sets it, the new screen's load clears it.
/// </summary>
public static class Transition
{
	private static bool active;

	static Transition()
	{
		ScreenManager.OnScreenIsLoaded += screen => active = false;
	}

	public static void Set(bool value)
	{
		active = value;
	}

	public static bool isActive()
	{
		return active;
	}
}
