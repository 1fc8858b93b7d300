/*
 * Holds one JSON report and one XML report whose first warning carries the same data. It also
 * holds one shared check that a reader's first warning matches that data. The JSON form keeps the
 * analysis configuration apart and links the warning to it by index, so only that form can be
 * checked with withConfiguration set. NewDirectory and WriteFile give each test its own folder
 * under the temp path. CallerWarning and CallerPosition implement the warning interfaces with
 * plain properties, so tests can pass warning objects that are not the library's own.
 */
using ObviTo.AnalyzerReport.Enums;
using ObviTo.AnalyzerWarning.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace ObviTo.Tests
{
	/// <summary>
	/// Report files that the tests read, and the checks of their first warning.
	/// </summary>
	internal static class TestReports
	{
		/// <summary>
		/// configIdx 0 on the first warning points at the single configuration entry; the two later
		/// warnings make readers handle several warnings with other codes and levels.
		/// </summary>
		internal const string Json = @"{
  ""version"": 4,
  ""analysis-configuration"": [
    { ""host"": { ""os"": ""Linux"", ""arch"": ""x86_64"" }, ""target"": { ""os"": ""Linux"", ""arch"": ""arm64"", ""abi"": ""gnu"" },
      ""build-configuration"": ""Release"", ""evbenor-studio-version"": ""8.01.0.0"" }
  ],
  ""warnings"": [
    { ""code"": ""V501"", ""level"": 1, ""message"": ""Identical sub-expressions"",
      ""positions"": [
        { ""file"": ""/src/a.cpp"", ""line"": 10, ""endLine"": 10, ""navigation"": { ""previousLine"": 11, ""currentLine"": 22, ""nextLine"": 33, ""columns"": 0 } },
        { ""file"": ""/src/b.cpp"", ""line"": 4, ""endLine"": 4 } ],
      ""projects"": [ ""Lib"", ""App"" ], ""cwe"": 570, ""sastId"": ""SAST-1"", ""favorite"": true, ""falseAlarm"": true, ""configIdx"": 0 },
    { ""code"": ""V3001"", ""level"": 2, ""message"": ""Second"", ""positions"": [ { ""file"": ""/src/c.cs"", ""line"": 7, ""endLine"": 7 } ] },
    { ""code"": ""V1001"", ""level"": 1, ""message"": ""Third"", ""positions"": [ { ""file"": ""/src/d.cpp"", ""line"": 12, ""endLine"": 12 } ] }
  ]
}";

		/// <summary>
		/// The XML form carries the same first warning, but names the analyzer type outright, joins
		/// projects with a pipe and holds no configuration.
		/// </summary>
		internal const string Plog = @"<NewDataSet>
  <EVBENOR-Studio_Analysis_Log>
    <AnalyzerType>General</AnalyzerType>
    <ErrorCode>V501</ErrorCode>
    <Message>Identical sub-expressions</Message>
    <FileName>/src/a.cpp</FileName>
    <LineNumber>10</LineNumber>
    <Level>1</Level>
    <CodePrev>11</CodePrev>
    <CodeCurrent>22</CodeCurrent>
    <CodeNext>33</CodeNext>
    <CweId>570</CweId>
    <SastId>SAST-1</SastId>
    <FalseAlarmMark>true</FalseAlarmMark>
    <Favorite>true</Favorite>
    <ProjectNames>App|Lib</ProjectNames>
    <Positions><Position lines=""10"">/src/a.cpp</Position><Position lines=""4"">/src/b.cpp</Position></Positions>
  </EVBENOR-Studio_Analysis_Log>
</NewDataSet>";

		internal static string NewDirectory()
		{
			// A GUID in "N" form has no dashes and makes each folder unique, so tests never share
			// files.
			string path = Path.Combine(Path.GetTempPath(), "ObviTo.Tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(path);
			return path;
		}

		internal static string WriteFile(string fileName, string content)
		{
			// Every written file gets a folder of its own.
			string path = Path.Combine(NewDirectory(), fileName);
			File.WriteAllText(path, content);
			return path;
		}

		internal static void AssertFirstWarning(IAnalyzerWarning warning, bool withConfiguration)
		{
			Assert.Equal("V501", warning.ErrorCode);
			// The JSON warning has no analyzer type field, yet General is expected from both
			// forms.
			Assert.Equal(AnalyzerType.General, warning.AnalyzerType);
			Assert.Equal("Identical sub-expressions", warning.Message);
			Assert.Equal(1U, warning.Level);
			Assert.Equal("/src/a.cpp", warning.FileName);
			Assert.Equal(10, warning.LineNumber);
			Assert.Equal(new[] { "/src/a.cpp:10", "/src/b.cpp:4" }, warning.Positions.Select(p => p.FilePath + ":" + p.LineNumber));
			// JSON lists Lib before App and XML gives App|Lib; both are expected to come out as
			// App then Lib.
			Assert.Equal(new[] { "App", "Lib" }, warning.ProjectNames);
			Assert.Equal(570U, warning.CweId);
			Assert.Equal("SAST-1", warning.SastId);
			Assert.True(warning.FalseAlarmMark);
			Assert.True(warning.Favorite);
			// In JSON these come from the navigation previousLine, currentLine and nextLine
			// values.
			Assert.Equal(new uint[] { 11, 22, 33 }, new[] { warning.CodePrev, warning.CodeCurrent, warning.CodeNext });
			// The first warning read is expected to carry order zero.
			Assert.Equal(0, warning.DefaultOrder);
			// Only the JSON form has a configuration, so checks of the XML form must skip this
			// block.
			if (withConfiguration)
			{
				Assert.Equal("Linux", warning.AnalysisConfiguration.Host.OS);
				Assert.Equal("arm64", warning.AnalysisConfiguration.Target.Arch);
				Assert.Equal("gnu", warning.AnalysisConfiguration.Target.Abi);
				Assert.Equal("Release", warning.AnalysisConfiguration.BuildConfiguration);
				Assert.Equal("8.01.0.0", warning.AnalysisConfiguration.EVBENORVersion);
			}
		}
	}

	/// <summary>
	/// A caller's own warning class.
	/// </summary>
	internal class CallerWarning : IAnalyzerWarning
	{
		/// <summary>
		/// Without an initializer this stays null until set, while the strings and collections
		/// below start empty.
		/// </summary>
		public IAnalysisConfiguration AnalysisConfiguration { get; set; }
		public AnalyzerType AnalyzerType { get; set; }
		public uint CodeCurrent { get; set; }
		public uint CodeNext { get; set; }
		public uint CodePrev { get; set; }
		public string ErrorCode { get; set; } = string.Empty;
		public bool FalseAlarmMark { get; set; }
		public string FileName { get; set; } = string.Empty;
		public bool IsRetired { get; set; }
		public uint Level { get; set; }
		public int LineNumber { get; set; }
		public string Message { get; set; } = string.Empty;
		public bool Favorite { get; set; }
		public int DefaultOrder { get; set; }
		public uint CweId { get; set; }
		public string SastId { get; set; } = string.Empty;
		public bool TrialMode { get; set; }
		public IEnumerable<string> ProjectNames { get; set; } = new string[0];
		public IEnumerable<string> AnalyzedSourceFiles { get; set; } = new string[0];
		public IEnumerable<IAnalyzerWarningPosition> Positions { get; set; } = new IAnalyzerWarningPosition[0];
	}

	/// <summary>
	/// Holds a file path and a line, for building the Positions of a CallerWarning.
	/// </summary>
	internal class CallerPosition : IAnalyzerWarningPosition
	{
		public string FilePath { get; set; }
		public uint LineNumber { get; set; }
	}
}
