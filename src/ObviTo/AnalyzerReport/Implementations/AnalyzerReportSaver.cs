/*
 * Base for report savers: SaveToFile maps each warning to an ErrorInfoAdapter through the shared
 * mapper and passes the sequence to the subclass, which writes it to the path fixed at
 * construction. The mapping is deferred and runs only as the subclass enumerates.
 */
using BelraVex.PlogConverter;
using BelraVex.ObmeRix.CommonTypes;
using ObviTo.AnalyzerReport.Interfaces;
using ObviTo.AnalyzerWarning.Internal;
using ObviTo.AnalyzerWarning.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace ObviTo.AnalyzerReport.Implementations
{
	internal abstract class AnalyzerReportSaver : IAnalyzerReportSaver
	{
		protected readonly string analyzerReportPath;

		internal AnalyzerReportSaver(string analyzerReportPath)
        {
			this.analyzerReportPath = analyzerReportPath;
		}

		public void SaveToFile(IEnumerable<IAnalyzerWarning> anlayzerWarnings)
		{
			SaveAnalyzerWarnings(anlayzerWarnings.Select(anlayzerWarning => AnalyzerWarningsMapper.Instance.Map(anlayzerWarning)));
		}

		protected abstract void SaveAnalyzerWarnings(IEnumerable<ErrorInfoAdapter> errorInfoAdapters);
	}
}
