using BelraVex.ObmeRix;
using ObviTo.AnalyzerWarning.Internal;
using ObviTo.AnalyzerWarning.Interfaces;
using ObviTo.BestWarnings.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace ObviTo.BestWarnings.Implementations
{
	/// <summary>
	/// Entry point for choosing the best warnings of a report.
	/// </summary>
	public class BestWarningsFilterFactory : IBestWarningsFilterFactory
	{
		public IBestWarningsFilter Create(IEnumerable<IAnalyzerWarning> anlayzerWarnings) => new BestWarningsFilter(anlayzerWarnings);
	}

	/// <summary>
	/// Ranks the warnings with BestWarningsManager and hands back the caller's own objects.
	/// </summary>
	internal class BestWarningsFilter : IBestWarningsFilter
	{
		readonly IEnumerable<IAnalyzerWarning> _anlayzerWarnings;

		internal BestWarningsFilter(IEnumerable<IAnalyzerWarning> anlayzerWarnings)
		{
			_anlayzerWarnings = anlayzerWarnings;
		}

		public IEnumerable<IAnalyzerWarning> FilterBestWarnings(int warningsCount = BestWarningsManager.BestWarningsCountAfterFiltration)
		{
			// Warnings of the caller's own class get an internal view through the mapper, so each
			// ranked ErrorInfo leads back to the object that was passed in.
			var warnings = _anlayzerWarnings.Select(warning => (Original: warning, Internal: warning as AnalyzerWarning.Implementations.AnalyzerWarning
				?? new AnalyzerWarning.Implementations.AnalyzerWarning(AnalyzerWarningsMapper.Instance.Map(warning)))).ToList();

			return new BestWarningsManager(warnings.Select(warning => warning.Internal.ErrorInfoAdapter.ErrorInfo))
				.GetBestWarnings(warningsCount)
				.Select(errorInfo => warnings.First(warning => warning.Internal.IsSameInternalObject(errorInfo)).Original)
				.ToList();
		}
	}
}
