/*
 * Holds the constant names of a metadata table and a message table as compile-time strings.
 */
using System.Data.Common;
using ObviTo.AnalyzerReport.Enums;
using ObviTo.AnalyzerWarning.Interfaces;

namespace BelraVex.ObmeRix.CommonTypes
{
	public static class DataTableNames
	{
		public const string MetaTableName = "Solution_Path";
		public const string MessageTableName = "EVBENOR-Studio_Analysis_Log";
	}
}
