/*
 * Pins the behaviour of the shared warning types. It covers code-to-category lookup, the fixed
 * string hash, the compact JSON record, XML round trips and ordering of positions, the
 * suppress-cache comparer, version text and default levels. Each test builds its inputs inline and
 * asserts exact results, so a change in any of these formats or orderings shows up here.
 */
using BelraVex.ObmeRix;
using BelraVex.ObmeRix.CommonTypes;
using Newtonsoft.Json.Linq;
using ObviTo.AnalyzerReport.Enums;
using ObviTo.AnalyzerWarning.Implementations;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Xunit;

namespace ObviTo.Tests
{
	public class CommonTypesTests
	{
		[Fact]
		public void AnalyzerTypeComesFromTheCodeRange()
		{
			// The lookup accepts both a "V"-prefixed string and a bare number. The language is
			// returned through the out parameter, which is reused across the checks below.
			Assert.Equal(AnalyzerType.General, AnalyzerTypeUtils.GetAnalyzerType("V3001", out AnalyzerLanguage language));
			Assert.Equal(AnalyzerLanguage.Cs, language);
			Assert.Equal(AnalyzerType.OWASP, AnalyzerTypeUtils.GetAnalyzerType(5601, out language));
			Assert.Equal(AnalyzerLanguage.Cs, language);
			// A named code and a number outside the known ranges are expected to give different
			// language results: VExternal gives General with AnyEVBENORLanguage, while 4500 gives
			// Unknown for both.
			Assert.Equal(AnalyzerType.General, AnalyzerTypeUtils.GetAnalyzerType("VExternal", out language));
			Assert.Equal(AnalyzerLanguage.AnyEVBENORLanguage, language);
			Assert.Equal(AnalyzerType.Unknown, AnalyzerTypeUtils.GetAnalyzerType("Vabc", out language));
			Assert.Equal(AnalyzerLanguage.Unknown, language);
			Assert.Equal(AnalyzerType.Unknown, AnalyzerTypeUtils.GetAnalyzerType(9, out language));
			Assert.Equal(AnalyzerLanguage.AnyEVBENORLanguage, language);
			Assert.Equal(AnalyzerType.Viva64, AnalyzerTypeUtils.GetAnalyzerType(4, out language));
			Assert.Equal(AnalyzerLanguage.CCpp, language);
			Assert.Equal(AnalyzerType.Unknown, AnalyzerTypeUtils.GetAnalyzerType(4500, out language));
			Assert.Equal(AnalyzerLanguage.Unknown, language);
		}

		[Fact]
		public void StringHashIsFixedAcrossRunsAndTellsLinesApart()
		{
			var calculator = new StringHashCodeCalculator();

			// A fixed expected value, so any change to the hash breaks comparison with hashes
			// already stored.
			Assert.Equal(3091584291U, calculator.Calculate("int a = 0;"));
			Assert.NotEqual(calculator.Calculate("int a = 0;"), calculator.Calculate("int a = 1;"));
		}

		[Fact]
		public void RawJsonWritesOneRecordWithCompactPositions()
		{
			var errorInfo = new ErrorInfo { ErrorCode = "V501", Message = "m", Level = 2, CodeCurrent = 7, CweId = 570, FileName = "/src/a.cpp", LineNumber = 3 };
			errorInfo.ProjectNames.UnionWith(new[] { "B", "A" });
			errorInfo.Positions.Add(new SourceFilePosition("/src/a.cpp", 3));
			errorInfo.Positions.Add(new SourceFilePosition("/src/a.cpp", 5));
			errorInfo.Positions.Add(new SourceFilePosition("/src/b.cpp", 1));

			// The JSON record groups positions by file with a list of lines, and the sorted
			// project set is joined as "A|B".
			JObject json = JObject.Parse(new RawJson(errorInfo).ToJson());

			Assert.Equal("V501", (string)json["code"]);
			Assert.Equal(7U, (uint)json["currLineHash"]);
			Assert.Equal("A|B", (string)json["projects"]);
			Assert.Equal("/src/a.cpp", (string)json["positions"][0]["file"]);
			Assert.Equal(new[] { 3, 5 }, json["positions"][0]["lines"].Values<int>());
			Assert.Equal(new[] { 1 }, json["positions"][1]["lines"].Values<int>());

			// With no positions, the record falls back to FileName and LineNumber.
			// RemoveInvalidCharactersInPath then strips the |?| prefix.
			RawJson.CompactPosition fallback = Assert.Single(new RawJson(new ErrorInfo { FileName = "|?|/src/c.cpp", LineNumber = 4 }).Positions);
			Assert.Equal(new[] { 4 }, fallback.Lines);
			fallback.RemoveInvalidCharactersInPath();
			Assert.Equal("/src/c.cpp", fallback.FilePath);
		}

		[Fact]
		public void PositionsRoundTripThroughXmlAndCompareInOrder()
		{
			var positions = new SourceFilePositions { new SourceFilePosition("a", 1), new SourceFilePosition("a", 5), new SourceFilePosition("b", 2) };
			var serializer = new XmlSerializer(typeof(SourceFilePositions), new XmlRootAttribute("Positions"));
			var writer = new StringWriter();

			serializer.Serialize(writer, positions);
			var read = (SourceFilePositions)serializer.Deserialize(new StringReader(writer.ToString()));

			// Lines of the same file are written into one Position element with a comma-separated
			// lines attribute.
			Assert.Contains("<Position lines=\"1,5\">a</Position>", writer.ToString());
			Assert.True(positions.Equals(read));
			Assert.Equal(0, positions.CompareTo(read));
			// Equality depends on order: the same positions reversed are not equal.
			Assert.False(positions.Equals(new SourceFilePositions(positions.Reverse().ToList())));
			var prefix = new SourceFilePositions { new SourceFilePosition("a", 1) };
			// A shorter list that matches the start compares lower. A first line of 9 outranks 1,
			// whatever follows it.
			Assert.True(prefix.CompareTo(positions) < 0);
			Assert.True(positions.CompareTo(prefix) > 0);
			Assert.True(new SourceFilePositions { new SourceFilePosition("a", 9) }.CompareTo(positions) > 0);
			// ToString shows only the file name and the line, with the prefix and directories
			// removed.
			Assert.Equal("a.cpp(5)", new SourceFilePosition("|?|/src/a.cpp", 5).ToString());
			Assert.Equal("a(1)|a(5)|b(2)", positions.ToString());
			Assert.Equal("a(1)", prefix.ToString());
		}

		[Fact]
		public void SuppressCacheComparerJoinsSameKeyAndCodeHashes()
		{
			ErrorInfo NewErrorInfo(string message, uint codeNext) =>
				new ErrorInfo { ErrorCode = "V501", Message = message, FileName = "a.cpp", LineNumber = 3, CodeCurrent = 9, CodeNext = codeNext };

			var cache = new HashSet<ErrorInfo>(new UniqueErrorInfoForVisualStudioPluginSuppressFilesCacheComparer())
			{
				NewErrorInfo("m", 1), NewErrorInfo("m", 1), NewErrorInfo("other", 1), NewErrorInfo("m", 2)
			};

			// Expects three entries: the two identical warnings merge, while a different message
			// or a different CodeNext keeps an entry separate.
			Assert.Equal(3, cache.Count);
		}

		[Fact]
		public void VersionTextAndDefaultLevels()
		{
			// The minor number is padded to two digits and the third part is dropped, so 7.5.1
			// becomes 7.05.
			Assert.Equal("7.05", new EvbenorVersion("7.5.1").ToString());
			Assert.Equal("8.01", new EvbenorVersion(EnvironmentUtils.GetShortCurrentVersion()).ToString());

			AnalyzerLevelSet levels = AnalyzerLevelSet.GetDefaultLevels();
			// Removing a level from one returned set leaves the next call's set complete, so each
			// call returns its own set.
			levels.Remove(0);
			Assert.Equal(new uint[] { 0, 1, 2, 3, 4 }, AnalyzerLevelSet.GetDefaultLevels().OrderBy(l => l));
		}
	}
}
