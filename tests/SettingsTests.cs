/*
 * Tests how ApplicationSettings are saved, loaded, merged, copied and switched. They also test how
 * the SettingsUtils helpers edit error-code lists, spot wildcard patterns and build the analysis
 * mode. Each file test gets a fresh temporary folder from TestReports.NewDirectory, so files never
 * clash between tests. Loading hands back an exception object instead of throwing, which is why a
 * null result means success. Several tests touch process-wide state: the recommended thread count,
 * the last saved settings and the current directory.
 */
using BelraVex.ObmeRix;
using BelraVex.ObmeRix.CommonTypes;
using ObviTo.AnalyzerReport.Enums;
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace ObviTo.Tests
{
	/// <summary>
	/// One class, so the tests that touch the settings' static state never run at the same time.
	/// </summary>
	public class SettingsTests
	{
		[Fact]
		public void SavedSettingsLoadBackWithTheElementsTheFileHolds()
		{
			// The recommended thread count is static; the loaded settings are expected to report
			// it as their ThreadCount below.
			ApplicationSettings.InitRecommendedThreadCount(3);
			var settings = new ApplicationSettings { UserName = "user", Filters = new[] { "filter" }, MisraCVersion = MisraCVersion.MISRA_C_2023 };
			settings.StatisticsFilter[AnalyzerType.General] = new List<uint> { 501, 502 };
			// An empty list for OWASP checks that an empty entry survives the round trip as an
			// empty list instead of vanishing.
			settings.StatisticsFilter[AnalyzerType.OWASP] = new List<uint>();
			// The "nested" folder does not exist yet, so saving is expected to create missing
			// directories.
			string path = Path.Combine(TestReports.NewDirectory(), "nested", "Settings.xml");

			SettingsUtils.SaveSettings(path, settings);
			ApplicationSettings loaded = null;
			// Loading fills this list with the names of the elements the file holds, such as
			// StatisticsFilter and UserName.
			var specifiedNodes = new List<string>();

			// Null means the file loaded; a failure comes back as the returned exception, not
			// thrown.
			Assert.Null(SettingsUtils.DeserializeSettingsFile(path, ref loaded, specifiedNodes));
			Assert.Equal("user", loaded.UserName);
			Assert.Equal(new[] { "filter" }, loaded.Filters);
			Assert.Equal(MisraCVersion.MISRA_C_2023, loaded.MisraCVersion);
			Assert.Equal(3, loaded.ThreadCount);
			Assert.Equal(new uint[] { 501, 502 }, loaded.StatisticsFilter[AnalyzerType.General]);
			Assert.Empty(loaded.StatisticsFilter[AnalyzerType.OWASP]);
			Assert.Contains(nameof(ApplicationSettings.StatisticsFilter), specifiedNodes);
			Assert.Contains(nameof(ApplicationSettings.UserName), specifiedNodes);
			// Saving is expected to record this very instance, not a copy, as the last loaded
			// settings.
			Assert.Same(settings, SettingsUtils.GetLastLoadedSettings());
		}

		[Fact]
		public void SettingsSavedByABareFileNameGoToTheCurrentFolder()
		{
			// The current directory is process-wide, so it is put back in finally even if saving
			// throws.
			string previous = Directory.GetCurrentDirectory();
			string directory = TestReports.NewDirectory();
			Directory.SetCurrentDirectory(directory);
			try
			{
				// A bare file name has no directory part, so the file is expected to land in the
				// current folder.
				SettingsUtils.SaveSettings("Settings.xml", new ApplicationSettings { UserName = "bare" });
			}
			finally
			{
				Directory.SetCurrentDirectory(previous);
			}
			ApplicationSettings loaded = null;

			Assert.Null(SettingsUtils.DeserializeSettingsFile(Path.Combine(directory, "Settings.xml"), ref loaded));
			Assert.Equal("bare", loaded.UserName);
		}

		[Fact]
		public void LicFileHoldsUserAndSerialAndGoesWhenEitherIsEmpty()
		{
			string path = Path.Combine(TestReports.NewDirectory(), "Settings.lic");
			var settings = new ApplicationSettings { UserName = "user", SerialNumber = "serial" };

			// The file is expected to hold the user name and the serial number as two lines.
			settings.GenerateLicFile(path);
			Assert.Equal(new[] { "user", "serial" }, File.ReadAllLines(path));

			// A timestamp set by hand shows whether the next call rewrites the file.
			var written = new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			File.SetLastWriteTimeUtc(path, written);
			// Same content again: an unchanged write time shows the file is left as it is.
			settings.GenerateLicFile(path);
			Assert.Equal(written, File.GetLastWriteTimeUtc(path));

			settings.SerialNumber = string.Empty;
			// With the serial number empty, the file is expected to be deleted.
			settings.GenerateLicFile(path);
			Assert.False(File.Exists(path));
		}

		[Fact]
		public void MalformedSettingsFileComesBackAsError()
		{
			string path = Path.Combine(TestReports.NewDirectory(), "Settings.xml");
			// The XML stops inside an open element, so parsing fails.
			File.WriteAllText(path, "<ApplicationSettings><UserName>");
			ApplicationSettings loaded = null;

			Assert.IsType<SettingsLoadException>(SettingsUtils.DeserializeSettingsFile(path, ref loaded));
		}

		[Fact]
		public void MergeFromUnitesArraysAndOverwritesNamedFields()
		{
			// Fields not named in the merge list, such as SerialNumber here, keep their own value,
			// which by default is an empty string.
			var settings = new ApplicationSettings { Filters = new[] { "a", "b" }, DisableDetectableErrors = "V001 ", UserName = "old" };
			var toMerge = new ApplicationSettings { Filters = new[] { "b", "c" }, DisableDetectableErrors = "V122 V001 ", UserName = "new", NoNoise = true, SerialNumber = "unnamed" };

			// "filters" is lower-case, yet Filters is expected to merge, so names are matched
			// without regard to case.
			settings.MergeFrom(toMerge, new[] { "filters", "DisableDetectableErrors", "UserName", "NoNoise" });

			// Arrays are united without duplicates, existing items first: a,b plus b,c gives
			// a,b,c.
			Assert.Equal(new[] { "a", "b", "c" }, settings.Filters);
			// Code lists are united the same way: "V001 " plus "V122 V001 " gives "V001 V122 ",
			// one space after each code.
			Assert.Equal("V001 V122 ", settings.DisableDetectableErrors);
			Assert.Equal("new", settings.UserName);
			Assert.True(settings.NoNoise);
			Assert.Equal(string.Empty, settings.SerialNumber);
		}

		[Fact]
		public void CopyHasItsOwnArraysAndStatisticsFilter()
		{
			var settings = new ApplicationSettings { Filters = new[] { "a" }, UserName = "user" };
			settings.StatisticsFilter[AnalyzerType.General] = new List<uint> { 1 };

			ApplicationSettings copy = settings.Copy();
			copy.Filters[0] = "changed";
			// PathMasks is never set here, so its default first element shows that the copy's
			// arrays are separate.
			copy.PathMasks[0] = "changed";
			// Removing a key from the copy's dictionary must leave the original's dictionary
			// whole.
			copy.StatisticsFilter.Remove(AnalyzerType.General);

			Assert.Equal("user", copy.UserName);
			Assert.Equal("a", settings.Filters[0]);
			Assert.NotEqual("changed", settings.PathMasks[0]);
			Assert.True(settings.StatisticsFilter.ContainsKey(AnalyzerType.General));
		}

		[Fact]
		public void SwitcherBlanksMarkedFieldsAndRestoresThem()
		{
			var settings = new ApplicationSettings { Filters = new[] { "f" }, DisableGAAnalysis = true, UserName = "user" };
			// The switcher keeps the original values so that RestoreSettings can bring back the
			// fields it blanked.
			var switcher = new SettingsSwitcher(settings);

			ApplicationSettings modified = switcher.GetModifiedSettings();
			Assert.Empty(modified.Filters);
			Assert.False(modified.DisableGAAnalysis);
			// Disable64BitAnalysis was never set, yet restoring gives true, so it is true by
			// default.
			Assert.False(modified.Disable64BitAnalysis);
			Assert.Equal(string.Empty, modified.UncheckedButtons);
			// Fields that are not marked for blanking, such as UserName, pass through unchanged.
			Assert.Equal("user", modified.UserName);

			ApplicationSettings restored = switcher.RestoreSettings();
			Assert.Equal(new[] { "f" }, restored.Filters);
			Assert.True(restored.DisableGAAnalysis);
			Assert.True(restored.Disable64BitAnalysis);
			Assert.Equal(settings.UncheckedButtons, restored.UncheckedButtons);
		}

		[Fact]
		public void DetectableErrorsKeepOneSpaceAfterEachCode()
		{
			string codes = "V001 ";
			// The code is added upper-cased with a trailing space: "V001 " becomes "V001 V122 ".
			SettingsUtils.ModifyDetactableErrors(ref codes, "v122", false);
			Assert.Equal("V001 V122 ", codes);

			// Removal matches whole codes only, so "V12" leaves "V122" alone.
			SettingsUtils.ModifyDetactableErrors(ref codes, "V12", true);
			Assert.Equal("V001 V122 ", codes);

			// Removing V001 also drops its space, leaving "V122 ".
			SettingsUtils.ModifyDetactableErrors(ref codes, "V001", true);
			Assert.Equal("V122 ", codes);
		}

		[Fact]
		public void WildCardPatternNeedsTextOnBothSides()
		{
			Assert.True(SettingsUtils.IsWildCardPattern("a*b"));
			Assert.True(SettingsUtils.IsWildCardPattern("*a?b*"));
			// A leading star followed only by an extension is not counted as a wildcard pattern,
			// while the star-and-question-mark forms above are.
			Assert.False(SettingsUtils.IsWildCardPattern("*.cpp"));
		}

		[Fact]
		public void AnalysisModeHasAFlagPerEnabledAnalysis()
		{
			var settings = new ApplicationSettings { Disable64BitAnalysis = false };
			// Default settings disable 64-bit analysis, so it is switched on here to get all three
			// flags.
			Assert.Equal((int)(AnalyzerMode.Viva64 | AnalyzerMode.GA | AnalyzerMode.OP), SettingsUtils.GetAnalysisMode(settings));

			settings = new ApplicationSettings { DisableGAAnalysis = true, DisableOPAnalysis = true };
			// With GA and OP disabled and 64-bit off by default, no flag is left.
			Assert.Equal((int)AnalyzerMode.DoNothing, SettingsUtils.GetAnalysisMode(settings));
		}

		[Fact]
		public void LastLoadedSettingsDefaultToTheShortCurrentVersion()
		{
			// Clearing the static field makes the getter fall back to fresh default settings.
			SettingsUtils.lastSavedAppSettings = null;

			ApplicationSettings settings = SettingsUtils.GetLastLoadedSettings();

			// Both sides are parsed as Version objects, so the check is on the numbers, not the
			// exact text.
			Assert.Equal(new Version(VersionInfo.ShortCurrent), new Version(settings.Version));
			// Without saved settings, each call builds a new instance.
			Assert.NotSame(settings, SettingsUtils.GetLastLoadedSettings());
		}
	}
}
