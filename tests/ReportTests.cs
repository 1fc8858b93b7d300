/*
 * Exercises the report reader and saver factories from the outside. The tests read JSON and Plog
 * reports from files and text readers, save them in both formats and read them back. They also
 * check how the factories reject bad paths, bad reports and cancelled reads. Shared fixtures come
 * from TestReports, and each test writes to its own files or directory.
 */
using BelraVex.ObmeRix.CommonTypes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ObviTo.AnalyzerReport.Enums;
using ObviTo.AnalyzerReport.Exceptions;
using ObviTo.AnalyzerReport.Implementations;
using ObviTo.AnalyzerReport.Interfaces;
using ObviTo.AnalyzerWarning.Interfaces;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace ObviTo.Tests
{
	public class ReportTests
	{
		/// <summary>
		/// xUnit creates a new instance of the class for every test, so this field is not shared
		/// between tests.
		/// </summary>
		readonly AnalyzerReportWorkerFactories factories = new AnalyzerReportWorkerFactories();

		[Fact]
		public void JsonReportIsReadByPath()
		{
			string path = TestReports.WriteFile("report.json", TestReports.Json);

			// Choosing the format from the extension and naming it explicitly are expected to give
			// the same first warning.
			IAnalyzerWarning[] byExtension = factories.CreateReportReaderFactory().Create(path).Read().ToArray();
			IAnalyzerWarning[] byFormat = factories.CreateReportReaderFactory().Create(AnalyzerReportFormat.Json, path).Read().ToArray();

			Assert.Equal(3, byExtension.Length);
			TestReports.AssertFirstWarning(byExtension[0], withConfiguration: true);
			TestReports.AssertFirstWarning(byFormat[0], withConfiguration: true);
			// Only the first warning in the fixture carries an analysis configuration.
			// DefaultOrder follows the position in the report.
			Assert.Null(byExtension[1].AnalysisConfiguration);
			Assert.Equal(AnalyzerType.General, byExtension[1].AnalyzerType);
			Assert.Equal(2, byExtension[2].DefaultOrder);
		}

		[Fact]
		public void PlogReportIsReadByPath()
		{
			string path = TestReports.WriteFile("report.plog", TestReports.Plog);

			IAnalyzerWarning warning = Assert.Single(factories.CreateReportReaderFactory().Create(path).Read());

			TestReports.AssertFirstWarning(warning, withConfiguration: false);
		}

		[Fact]
		public void ReportsAreReadFromTextReaders()
		{
			IAnalyzerReportReaderFactory readerFactory = factories.CreateReportReaderFactory();
			// The text reader is supplied through a delegate. The JSON settings also carry
			// serializer settings, here a MaxDepth of 10.
			var jsonSettings = new JsonReportReaderReaderSettings(() => new StringReader(TestReports.Json), new JsonSerializerSettings { MaxDepth = 10 });

			IAnalyzerWarning plogWarning = Assert.Single(readerFactory.Create(new PlogReportReaderReaderSettings(() => new StringReader(TestReports.Plog))).Read());
			IAnalyzerWarning jsonWarning = readerFactory.Create(jsonSettings).Read().First();

			TestReports.AssertFirstWarning(plogWarning, withConfiguration: false);
			TestReports.AssertFirstWarning(jsonWarning, withConfiguration: true);
		}

		[Fact]
		public void SavedReportsReadBackTheSameFields()
		{
			IAnalyzerWarning[] warnings = factories.CreateReportReaderFactory().Create(TestReports.WriteFile("report.json", TestReports.Json)).Read().ToArray();
			string directory = TestReports.NewDirectory();
			string plogPath = Path.Combine(directory, "saved.plog");
			string jsonPath = Path.Combine(directory, "saved.json");
			string oldJsonPath = Path.Combine(directory, "old.json");

			factories.CreateReportSaverFactory().Create(plogPath).SaveToFile(warnings);
			factories.CreateReportSaverFactory().Create(jsonPath).SaveToFile(warnings);
			// Leaves out the first warning, the only one with a configuration, so this file is
			// expected to be written as version 3.
			factories.CreateReportSaverFactory().Create(AnalyzerReportFormat.Json, oldJsonPath).SaveToFile(warnings.Skip(1));

			TestReports.AssertFirstWarning(factories.CreateReportReaderFactory().Create(plogPath).Read().First(), withConfiguration: false);
			TestReports.AssertFirstWarning(factories.CreateReportReaderFactory().Create(jsonPath).Read().First(), withConfiguration: true);
			Assert.Equal(4, (int)JObject.Parse(File.ReadAllText(jsonPath))["version"]);
			Assert.Equal(3, (int)JObject.Parse(File.ReadAllText(oldJsonPath))["version"]);
			// The version 3 file still reads back the remaining warnings in their saved order.
			Assert.Equal(new[] { "V3001", "V1001" }, factories.CreateReportReaderFactory().Create(oldJsonPath).Read().Select(w => w.ErrorCode));
		}

		[Fact]
		public void CallerOwnWarningsAreSaved()
		{
			// A warning of the caller's own class is saved through the mapper. The duplicate "Web"
			// in its project names collapses on the round trip.
			var warning = new CallerWarning
			{
				AnalyzerType = AnalyzerType.OWASP, ErrorCode = "V5601", Message = "Own", FileName = "/src/e.cs", LineNumber = 8, Level = 3,
				CodeCurrent = 5, CweId = 89, SastId = "OWASP-1", IsRetired = true, TrialMode = true, DefaultOrder = 4,
				ProjectNames = new[] { "Web", "App", "Web" }, AnalyzedSourceFiles = new[] { "/src/e.h" },
				Positions = new[] { new CallerPosition { FilePath = "/src/e.cs", LineNumber = 8 } },
			};
			string path = Path.Combine(TestReports.NewDirectory(), "own.plog");

			factories.CreateReportSaverFactory().Create(path).SaveToFile(new[] { warning });
			IAnalyzerWarning read = Assert.Single(factories.CreateReportReaderFactory().Create(path).Read());

			Assert.Equal((warning.AnalyzerType, warning.ErrorCode, warning.Message, warning.FileName, warning.LineNumber, warning.Level),
				(read.AnalyzerType, read.ErrorCode, read.Message, read.FileName, read.LineNumber, read.Level));
			Assert.Equal((5U, 89U, "OWASP-1", true, true), (read.CodeCurrent, read.CweId, read.SastId, read.IsRetired, read.TrialMode));
			// The project names come back sorted and without duplicates.
			Assert.Equal(new[] { "App", "Web" }, read.ProjectNames);
			Assert.Equal(new[] { "/src/e.h" }, read.AnalyzedSourceFiles);
			Assert.Equal("/src/e.cs", Assert.Single(read.Positions).FilePath);
		}

		[Fact]
		public void BadReportsAndPathsThrow()
		{
			IAnalyzerReportReaderFactory readerFactory = factories.CreateReportReaderFactory();
			IAnalyzerReportReader ReaderOf(string json) => readerFactory.Create(new JsonReportReaderReaderSettings(() => new StringReader(json)));

			// A bad extension fails when the reader or saver is created, before any reading or
			// saving.
			Assert.Throws<UnknownAnalyzerReportFileExtentionException>(() => readerFactory.Create("report.txt"));
			Assert.Throws<UnknownAnalyzerReportFileExtentionException>(() => factories.CreateReportSaverFactory().Create("report.plog.txt"));
			// A configIdx pointing past the configurations, and JSON with no warnings, both fail
			// in Read with the cause wrapped in AggregateException.
			var badIndex = Assert.Throws<AggregateException>(() => ReaderOf(TestReports.Json.Replace(@"""configIdx"": 0", @"""configIdx"": 1")).Read());
			Assert.IsType<ConfigValidationException>(badIndex.InnerException);
			var noWarnings = Assert.Throws<AggregateException>(() => ReaderOf(@"{ ""version"": 3 }").Read());
			Assert.IsType<JsonSerializationException>(noWarnings.InnerException);
		}

		[Fact]
		public void CancelledReadThrows()
		{
			var gate = new ManualResetEventSlim();
			// The delegate blocks until the gate opens. Read is given an already-cancelled token
			// and is expected to throw OperationCanceledException, and gate.Set then releases
			// anything still waiting.
			var settings = new JsonReportReaderReaderSettings(() => { gate.Wait(); return new StringReader(TestReports.Json); });

			Assert.Throws<OperationCanceledException>(() => factories.CreateReportReaderFactory().Create(settings).Read(new CancellationToken(true)));
			gate.Set();
		}
	}
}
