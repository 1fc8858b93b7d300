/*
 * Base for reader settings that pairs a report format with a factory opening a fresh TextReader;
 * both are set once at construction and readable only inside the assembly.
 */
using ObviTo.AnalyzerReport.Enums;
using System;
using System.IO;

namespace ObviTo.AnalyzerReport.Interfaces
{
	public abstract class AnalyzerReportReaderSettings
	{
		protected AnalyzerReportReaderSettings(AnalyzerReportFormat analyzerReportFormat, Func<TextReader> newTextReaderCreator)
		{
			this.AnalyzerReportFormat = analyzerReportFormat;
			this.NewTextReaderCreator = newTextReaderCreator;
		}

		internal AnalyzerReportFormat AnalyzerReportFormat { get; }

		internal Func<TextReader> NewTextReaderCreator { get; }
	}
}
