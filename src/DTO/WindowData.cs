namespace DTO
{
	/// <summary>
	/// The window's type and the parameters it was opened with.
	/// </summary>
	public class WindowData
	{
		public EGameWindow type;
		public object parameters;
	}
}
