/// <summary>
/// The extra mark kinds: plain mark, wild, scatter and bonus.
/// </summary>
public enum EExtraMarkType
{
	mark,
	wild,
	scatter,
	bonus
}
