/*
 * Picks a Plog or JSON report reader by settings type, by format enum or by file extension, and
 * throws the format or extension exception when nothing matches. Readers built from settings read
 * through the caller's TextReader factory; the other two overloads read from a file path.
 */
using BelraVex.PlogConverter;
using ObviTo.AnalyzerReport.Enums;
using ObviTo.AnalyzerReport.Exceptions;
using ObviTo.AnalyzerReport.Interfaces;

namespace ObviTo.AnalyzerReport.Implementations
{
	internal class AnalyzerReportReaderFactory
		: IAnalyzerReportReaderFactory
	{
		public IAnalyzerReportReader Create(AnalyzerReportReaderSettings analyzerReportReaderSettings)
		{
			// The settings subclass, not its AnalyzerReportFormat value, selects the reader; the
			// format value is used only in the error message below.
			if (analyzerReportReaderSettings is PlogReportReaderReaderSettings plogReportReaderReaderSettings)
            {
				return new PlogReportReader(plogReportReaderReaderSettings.NewTextReaderCreator);
				
			}

			if (analyzerReportReaderSettings is JsonReportReaderReaderSettings jsonReportReaderReaderSettings)
			{
				return new JsonReportReader(jsonReportReaderReaderSettings.NewTextReaderCreator, jsonReportReaderReaderSettings.JsonSerializerSettings);
			}

			// A null settings argument matches neither type test and fails here with
			// NullReferenceException instead of the format exception.
			throw new UnknownAnalyzerReportFormatException("Invalid report loader format type specified: " + analyzerReportReaderSettings.AnalyzerReportFormat.ToString());
		}

		public IAnalyzerReportReader Create(AnalyzerReportFormat analyzerReportFormat, string analyzerReportPath)
		{
			switch (analyzerReportFormat)
			{
				case AnalyzerReportFormat.Plog:
					return new PlogReportReader(analyzerReportPath);
				case AnalyzerReportFormat.Json:
					return new JsonReportReader(analyzerReportPath);
				default:
					throw new UnknownAnalyzerReportFormatException("Invalid report loader format type specified: " + analyzerReportFormat.ToString());
			}
		}

		public IAnalyzerReportReader Create(string analyzerReportPathWithExtention)
		{
			// Plog is tested first, so a path that passed both checks would get a Plog reader.
			if (Utils.IsPlogAnalyzerReportFilePath(analyzerReportPathWithExtention))
			{
				return new PlogReportReader(analyzerReportPathWithExtention);
			}

			if (Utils.IsJsonAnalyzerReportFilePath(analyzerReportPathWithExtention))
			{
				return new JsonReportReader(analyzerReportPathWithExtention);
			}

			throw new UnknownAnalyzerReportFileExtentionException();
		}
	}
}
