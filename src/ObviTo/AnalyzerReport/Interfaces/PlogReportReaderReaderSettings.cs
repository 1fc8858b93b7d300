/*
 * Reader settings for Plog reports; only the TextReader factory varies, the format is always Plog.
 */
using ObviTo.AnalyzerReport.Enums;
using System;
using System.IO;

namespace ObviTo.AnalyzerReport.Interfaces
{
	public class PlogReportReaderReaderSettings : AnalyzerReportReaderSettings
	{
		public PlogReportReaderReaderSettings(Func<TextReader> newTextReaderCreator): base(AnalyzerReportFormat.Plog, newTextReaderCreator)
        {
		}
	}
}
