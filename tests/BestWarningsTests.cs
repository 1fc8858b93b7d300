/*
 * Checks how warnings are ranked. The filter is tested through the public factory on warnings read
 * from a report, with one caller-made warning added. The ranking is tested through
 * BestWarningsManager directly on hand-built ErrorInfo objects.
 */
using BelraVex.ObmeRix;
using BelraVex.ObmeRix.CommonTypes;
using ObviTo.AnalyzerReport.Implementations;
using ObviTo.AnalyzerWarning.Interfaces;
using ObviTo.BestWarnings.Implementations;
using System.Linq;
using Xunit;

namespace ObviTo.Tests
{
	public class BestWarningsTests
	{
		/// <summary>
		/// Sets only the fields that the ranking tests vary: code, line, level, file and optional
		/// positions.
		/// </summary>
		static ErrorInfo Warning(string code, int line, uint level = 1, string file = "/src/a.cpp", params (string File, int Line)[] positions)
		{
			var errorInfo = new ErrorInfo { ErrorCode = code, LineNumber = line, Level = level, FileName = file };
			foreach (var position in positions)
			{
				errorInfo.Positions.Add(new SourceFilePosition(position.File, position.Line));
			}
			return errorInfo;
		}

		static string[] Best(params ErrorInfo[] errorInfos)
		{
			// Reduces each ranked warning to "code:line", so the assertions compare order alone.
			// Uses the default count.
			return new BestWarningsManager(errorInfos).GetBestWarnings().Select(e => e.ErrorCode + ":" + e.LineNumber).ToArray();
		}

		[Fact]
		public void FilterReturnsTheCallersOwnWarningsBestFirst()
		{
			IAnalyzerWarning[] warnings = new AnalyzerReportWorkerFactories().CreateReportReaderFactory()
				.Create(TestReports.WriteFile("report.json", TestReports.Json)).Read().ToArray();
			var own = new CallerWarning { ErrorCode = "V9001", LineNumber = 99, Level = 1 };
			var all = warnings.Append(own).ToArray();

			var filter = new BestWarningsFilterFactory().Create(all);

			// The caller's CallerWarning goes through the mapper but comes back as the same
			// instance, ranked last. Passing 2 keeps only the first two of the same ranking.
			Assert.Equal(new[] { all[0], all[2], all[1], own }, filter.FilterBestWarnings());
			Assert.Equal(new[] { all[0], all[2] }, filter.FilterBestWarnings(2));
		}

		[Fact]
		public void UnweightedCodesDropAndLevelsAndTestFilesWeighLess()
		{
			// Expects V999 and the bare "V" to be left out. The level-3 and test-file warnings are
			// expected to rank below those with default level and file.
			Assert.Equal(new[] { "V1001:3", "V547:2", "V501:1", "V3001:4" }, Best(
				Warning("V501", 1, level: 3),
				Warning("V547", 2),
				Warning("V1001", 3, level: 2),
				Warning("V3001", 4, file: "/src/FooTests.cs"),
				Warning("V999", 5),
				Warning("V", 6)));
		}

		[Fact]
		public void RepeatedCodesAndSharedLinesAreReordered()
		{
			Assert.Equal(new[] { "V501:1", "V547:4", "V501:2", "V501:3" }, Best(
				Warning("V501", 1), Warning("V501", 2), Warning("V501", 3), Warning("V547", 4)));

			Assert.Equal(new[] { "V3022:10", "V6008:20", "V1037:10" }, Best(
				Warning("V3022", 10), Warning("V1037", 10), Warning("V6008", 20)));
		}

		[Fact]
		public void PositionsFarApartWeighLess()
		{
			// Positions five lines apart are expected to rank above positions 39 lines apart, and
			// positions in two files are expected to rank last.
			Assert.Equal(new[] { "V3001:2", "V501:1", "V6001:4", "V1001:3" }, Best(
				Warning("V501", 1, positions: new[] { ("/src/a.cpp", 1), ("/src/a.cpp", 40) }),
				Warning("V3001", 2, positions: new[] { ("/src/a.cpp", 5), ("/src/a.cpp", 10) }),
				Warning("V1001", 3, positions: new[] { ("/src/a.cpp", 1), ("/src/b.cpp", 1) }),
				Warning("V6001", 4)));
		}
	}
}
