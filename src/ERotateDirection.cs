/// <summary>
/// The four rotation directions, in order: down, up, left, right.
/// </summary>
public enum ERotateDirection
{
	Down,
	Up,
	Left,
	Right
}
