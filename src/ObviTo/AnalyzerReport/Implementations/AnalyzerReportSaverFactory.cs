/*
 * Picks a Plog or JSON report saver by format enum or by file extension, throwing the format or
 * extension exception when neither fits.
 */
using BelraVex.PlogConverter;
using ObviTo.AnalyzerReport.Enums;
using ObviTo.AnalyzerReport.Exceptions;
using ObviTo.AnalyzerReport.Interfaces;

namespace ObviTo.AnalyzerReport.Implementations
{
	internal class AnalyzerReportSaverFactory
		: IAnalyzerReportWorkerFactory<IAnalyzerReportSaver>
	{
		public IAnalyzerReportSaver Create(AnalyzerReportFormat analyzerReportFormat, string analyzerReportPath)
		{
			switch (analyzerReportFormat)
			{
				case AnalyzerReportFormat.Plog:
					return new PlogReportSaver(analyzerReportPath);
				case AnalyzerReportFormat.Json:
					return new JsonReportSaver(analyzerReportPath);
				default:
					// Any other enum value, including an undefined integer cast to the enum, ends
					// here.
					throw new UnknownAnalyzerReportFormatException("Invalid report saver format type specified: " + analyzerReportFormat.ToString());
			}
		}

		public IAnalyzerReportSaver Create(string analyzerReportPathWithExtention)
		{
			// Plog is checked before JSON, and the chosen saver writes to the same path that was
			// inspected.
			if (Utils.IsPlogAnalyzerReportFilePath(analyzerReportPathWithExtention))
			{
				return new PlogReportSaver(analyzerReportPathWithExtention);
			}

			if (Utils.IsJsonAnalyzerReportFilePath(analyzerReportPathWithExtention))
			{
				return new JsonReportSaver(analyzerReportPathWithExtention);
			}

			throw new UnknownAnalyzerReportFileExtentionException();
		}
	}
}
