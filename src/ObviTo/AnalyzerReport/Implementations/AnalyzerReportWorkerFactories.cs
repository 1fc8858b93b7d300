/*
 * Public entry point that hands out reader and saver factories; every call returns a new instance.
 */
using ObviTo.AnalyzerReport.Interfaces;

namespace ObviTo.AnalyzerReport.Implementations
{
	public class AnalyzerReportWorkerFactories
	{
		public IAnalyzerReportReaderFactory CreateReportReaderFactory() => new AnalyzerReportReaderFactory();

		public IAnalyzerReportWorkerFactory<IAnalyzerReportSaver> CreateReportSaverFactory() => new AnalyzerReportSaverFactory();
	}
}
