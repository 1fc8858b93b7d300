/*
 * Reader settings for JSON reports: the format is always Json, and optional Newtonsoft serializer
 * settings stay null when omitted.
 */
using Newtonsoft.Json;
using ObviTo.AnalyzerReport.Enums;
using System;
using System.IO;

namespace ObviTo.AnalyzerReport.Interfaces
{
	public class JsonReportReaderReaderSettings : AnalyzerReportReaderSettings
	{
		internal JsonSerializerSettings JsonSerializerSettings { get; }

		public JsonReportReaderReaderSettings(Func<TextReader> newTextReaderCreator, JsonSerializerSettings jsonSerializerSettings = null)
			: base(AnalyzerReportFormat.Json, newTextReaderCreator)
		{
			this.JsonSerializerSettings = jsonSerializerSettings;
		}
	}
}
