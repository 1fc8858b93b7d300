/*
 * Derives key values from a data row or ErrorInfo, and sets a table's primary key.
 */
using System.Data;
using BelraVex.ObmeRix.CommonTypes;

namespace ObviTo
{
	public interface IPrimaryKey
	{
		object[] GetPrimaryKey(DataRow row);
		object[] GetPrimaryKey(ErrorInfo ei);
		void SetPrimaryKey(DataTable table);
	}
}
