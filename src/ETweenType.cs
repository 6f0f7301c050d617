/// <summary>
/// The tween curve kinds, one registered curve each in SceneBuilder.
/// </summary>
public enum ETweenType
{
	window_show,
	window_hide,
	elemet_win
}
