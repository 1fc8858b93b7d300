/*
 * Five saving modes; None is declared first, so it is zero and the default.
 */
namespace BelraVex.ObmeRix
{
	public enum FilteredOutMessagesSavingMode
	{
		None,
		OnlySuppressed,
		OnlyFalseAlarms,
		SuppressedAndFalseAlarms,
		All
	}
}
