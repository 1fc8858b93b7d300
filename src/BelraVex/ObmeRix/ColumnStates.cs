namespace BelraVex.ObmeRix
{
	/// <summary>
	/// Stored with the settings; it holds no column state of its own yet.
	/// </summary>
	public class ColumnStates
	{
	}
}
