/*
 * Reads and writes an analyzer report as JSON: a version number, an optional list of analysis
 * configurations, and a list of warnings, each of which points at its configuration by index. To
 * build a report, Create collects the distinct configurations from the given items in sorted
 * order. AddRange then turns each ErrorInfo into a Warning whose ConfigIdx is that configuration's
 * place in the list, and WarningToErrorInfo maps a warning back to an ErrorInfo. Serialize writes
 * through one shared serializer whose resolver emits a zero line value as 1; none of the
 * Deserialize overloads use that resolver. Each overload checks the config indexes after reading
 * and throws ConfigValidationException when one is out of range. AnalysisConfiguration, Host and
 * Target compare by ordinal field values, and both the sorted set in Create and the IndexOf lookup
 * in Add depend on that.
 */
using System;
using System.Linq;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace BelraVex.ObmeRix.CommonTypes
{
    /// <summary>
    /// Contract resolver used only by the report's writing serializer. It wraps the value provider
    /// of each member named exactly Line or EndLine, whatever type declares it, so Positions.Line
    /// and Positions.EndLine are written through LineDefaultValueProvider.
    /// </summary>
    internal class SastPropertyExcludeResolver : DefaultContractResolver
    {
        protected override JsonProperty CreateProperty(System.Reflection.MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);

            if (member.Name.Equals("EndLine") || member.Name.Equals("Line"))
            {
                property.ValueProvider = new LineDefaultValueProvider(property.ValueProvider);
            }

            return property;
        }

        protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
        {
            // Returns the base properties as a new list; no property is dropped here.
            return base.CreateProperties(type, memberSerialization).ToList();
        }
    }

    /// <summary>
    /// Wraps a member's value provider so that, on write, an int value of 0 comes out as 1 and a
    /// null comes out as 0. Example: Line = 0 is written as "line": 1, while Line = 7 stays 7.
    /// </summary>
    internal class LineDefaultValueProvider : IValueProvider
    {
        private readonly IValueProvider provider;
        private readonly int defaultValue = 1;

        public LineDefaultValueProvider(IValueProvider provider)
        {
            this.provider = provider;
        }

        public object GetValue(object target)
        {
            // The 'as int?' cast yields null for a non-int value, which then falls through to the
            // second read below.
            int? val = provider.GetValue(target) as int?;

            // The underlying getter is called a second time below, so it must have no side effects.
            if (val.HasValue && val is 0)
            {
                return defaultValue;
            }

            // Any value other than an int 0 is returned as read, with null turned into 0.
            var res = provider.GetValue(target);
            return res ?? 0;
        }

        /// <summary>
        /// Writes into the member unchanged; no substitution happens in this direction.
        /// </summary>
        public void SetValue(object target, object value)
        {
            provider.SetValue(target, value);
        }
    }

    public class JsonEvbenorReport
    {
        /// <summary>
        /// Written by default. ResetFormatToOldVersionIfAnalysisConfigsIsEmpty lowers it to 3 when
        /// the report has no configurations.
        /// </summary>
        public const int CurrentJsonReportVersion = 4;
        private const int JsonReportVersionWithoutAnalysisConfigurations = 3;
        public const string WarningsJsonPropertyName = "warnings";
        public const string AnalysisConfigurationJsonPropertyName = "analysis-configuration";
        /// <summary>
        /// ConfigIdx meaning the warning has no configuration. It is also the value List.IndexOf
        /// returns when a configuration is not in the list.
        /// </summary>
        public const int DefaultConfigIdx = -1;

        /// <summary>
        /// Shared by every Serialize call, giving indented output plus the line-value resolver. The
        /// Deserialize methods build their own serializers and do not use this one.
        /// </summary>
        private static readonly JsonSerializer _jsonSerializer = new JsonSerializer
        {
            Formatting = Formatting.Indented,
            ContractResolver = new SastPropertyExcludeResolver()
        };

        public static JsonEvbenorReport Create(IEnumerable<IAnalysisConfigurationContainable> configurationContainables)
        {
            // The SortedSet drops nulls first, then orders configurations with
            // AnalysisConfiguration.CompareTo and keeps only one of any that compare equal.
            // Example: items carrying configurations B, A, B and null give the list [A, B], so a
            // warning from a B item later gets ConfigIdx 1. An empty input gives an empty list,
            // not null.
            return new JsonEvbenorReport
            {
                AnalysisConfigurations = new SortedSet<AnalysisConfiguration>(
                    configurationContainables.Select(e => e.AnalysisConfiguration)
                                             .Where(c => c != null)).ToList()
            };
        }

        /// <summary>
        /// Left out of the JSON when the list is null, which is how the version 3 format is
        /// written.
        /// </summary>
        [JsonProperty(AnalysisConfigurationJsonPropertyName, Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public List<AnalysisConfiguration> AnalysisConfigurations { get; set; }

        [JsonProperty("version")]
        public int Version { get; set; } = CurrentJsonReportVersion;

        /// <summary>
        /// Required.Always makes reading fail when the JSON has no warnings value.
        /// </summary>
        [JsonProperty(WarningsJsonPropertyName, Required = Required.Always)]
        public List<Warning> Warnings { get; set; } = new List<Warning>();

        /// <summary>
        /// Private, so callers outside the class build reports only through Create or the
        /// Deserialize methods; the attribute lets the serializer use it anyway.
        /// </summary>
        [JsonConstructor]
        private JsonEvbenorReport() { }

        public static JsonEvbenorReport Deserialize(StreamReader streamReader, EventHandler<Newtonsoft.Json.Serialization.ErrorEventArgs> eventHandler)
        {
            // The handler goes into the serializer settings, so it sees errors raised while
            // reading. Index validation failures afterwards are still thrown as exceptions.
            var settings = new JsonSerializerSettings { Error = eventHandler };
            var report = (JsonEvbenorReport)JsonSerializer.CreateDefault(settings).Deserialize(streamReader, typeof(JsonEvbenorReport));
            return ValidateWarningsConfigurationIndexes(report);
        }

        public static JsonEvbenorReport Deserialize(StreamReader streamReader)
        {
            var report = (JsonEvbenorReport)JsonSerializer.CreateDefault().Deserialize(streamReader, typeof(JsonEvbenorReport));
            return ValidateWarningsConfigurationIndexes(report);
        }

        public static JsonEvbenorReport Deserialize(JsonReader jsonReader, JsonSerializerSettings jsonSerializerSettings = null)
        {
            // With no settings, a default serializer is used, as in the stream overloads.
            JsonSerializer serializer = jsonSerializerSettings == null
                ? JsonSerializer.CreateDefault()
                : JsonSerializer.Create(jsonSerializerSettings);

            return ValidateWarningsConfigurationIndexes(serializer.Deserialize<JsonEvbenorReport>(jsonReader));
        }

        /// <summary>
        /// A null result from the serializer, such as for empty input, is reported as a
        /// serialization error before any checks run.
        /// </summary>
        private static JsonEvbenorReport ValidateWarningsConfigurationIndexes(JsonEvbenorReport jsonEvbenorReport)
        {
            if (jsonEvbenorReport == null)
            {
                throw new JsonSerializationException("The report holds no JSON object.");
            }

            // Indexes are checked only when at least one configuration is present, so a report
            // with no configurations accepts any ConfigIdx.
            if (jsonEvbenorReport.AnalysisConfigurations?.Count > 0)
            {
                ValidateConfigIndices(jsonEvbenorReport);
            }

            return jsonEvbenorReport;
        }

        /// <summary>
        /// The writer is neither created nor disposed here; the caller owns it.
        /// </summary>
        public void Serialize(StreamWriter streamWriter)
        {
            _jsonSerializer.Serialize(streamWriter, this);
        }

        /// <summary>
        /// Warnings are appended in input order after any that the report already holds.
        /// </summary>
        public void AddRange(IEnumerable<ErrorInfo> errorInfos)
        {
            foreach (ErrorInfo errorInfo in errorInfos)
            {
                Add(errorInfo);
            }
        }

        private void Add(ErrorInfo errorInfo, int configIdx = DefaultConfigIdx)
        {
            var warning = new Warning(errorInfo);
            IAnalysisConfigurationContainable containable = errorInfo;
            // List.IndexOf matches by AnalysisConfiguration.Equals, so a configuration equal to a
            // listed one resolves even when it is a different object. A null list, or a
            // configuration not in the list, gives -1, and Serialize then leaves the key out.
            warning.ConfigIdx = AnalysisConfigurations?.IndexOf(containable.AnalysisConfiguration) ?? DefaultConfigIdx;
            Warnings.Add(warning);
        }

        /// <summary>
        /// With a null or empty list, sets Version to 3 and nulls the list so the
        /// analysis-configuration key is left out of the output. A non-empty list leaves both
        /// unchanged.
        /// </summary>
        public void ResetFormatToOldVersionIfAnalysisConfigsIsEmpty()
        {
            if (AnalysisConfigurations == null || AnalysisConfigurations.Count == 0)
            {
                Version = JsonReportVersionWithoutAnalysisConfigurations;
                AnalysisConfigurations = null;
            }
        }

        /// <summary>
        /// Each ConfigIdx must lie between -1 and count - 1, and checking stops at the first bad
        /// warning. Example: with 2 configurations, -1, 0 and 1 pass, while 2 and -2 throw; with no
        /// configurations only -1 passes. A null report is ignored.
        /// </summary>
        public static void ValidateConfigIndices(JsonEvbenorReport report)
        {
            if (report == null)
            {
                return;
            }

            int configurationsCount = report.AnalysisConfigurations?.Count ?? 0;

            foreach (Warning warning in report.Warnings)
            {
                if (warning.ConfigIdx < DefaultConfigIdx)
                {
                    throw new ConfigValidationException(string.Format(
                        "Error during parsing JSON analyzer report. Warning has invalid configIdx: {0}, configIdx cannot be less than -1.",
                        warning.ConfigIdx));
                }

                if (warning.ConfigIdx >= configurationsCount)
                {
                    throw new ConfigValidationException(string.Format(
                        "Error during parsing JSON analyzer report. Warning has invalid configIdx: {0}, but total configurations count is {1}.",
                        warning.ConfigIdx, configurationsCount));
                }
            }
        }

        /// <summary>
        /// Rebuilds an ErrorInfo from a warning. The first position supplies the file name, line
        /// number and navigation values, and ConfigIdx is resolved against this report's
        /// configurations.
        /// </summary>
        public ErrorInfo WarningToErrorInfo(Warning warning)
        {
            var errorInfo = new ErrorInfo
            {
                ErrorCode = warning.ErrorCode,
                AnalyzerType = AnalyzerTypeUtils.GetAnalyzerType(warning.ErrorCode),
                CweId = warning.CweId,
                SastId = string.IsNullOrEmpty(warning.SastId) ? string.Empty : warning.SastId,
                Level = warning.Level,
                Message = warning.Message,
                FalseAlarmMark = warning.FalseAlarm,
                Favorite = warning.Favorite,
                FileName = warning.Positions.Count > 0 && warning.Positions[0] != null && warning.Positions[0].File != null
                    ? warning.Positions[0].File
                    : string.Empty
            };

            List<Positions> positions = warning.Positions;
            if (positions.Count > 0)
            {
                Navigation navigation = positions.First().Navigation;

                // A navigation value of 0, or a missing navigation, leaves the ErrorInfo's own
                // Code field untouched rather than writing 0.
                int previousLine = navigation?.PreviousLine ?? 0;
                if (previousLine != 0)
                {
                    errorInfo.CodePrev = (uint)previousLine;
                }

                int currentLine = navigation?.CurrentLine ?? 0;
                if (currentLine != 0)
                {
                    errorInfo.CodeCurrent = (uint)currentLine;
                }

                int nextLine = navigation?.NextLine ?? 0;
                if (nextLine != 0)
                {
                    errorInfo.CodeNext = (uint)nextLine;
                }

                SourceFilePositions sourceFilePositions = errorInfo.Positions;
                // Every position, including the first, goes into ErrorInfo.Positions, and
                // LineNumber is then taken from the first one added.
                foreach (Positions position in positions)
                {
                    sourceFilePositions.Add(new SourceFilePosition(position.File, position.Line));
                }

                errorInfo.LineNumber = sourceFilePositions.First().LineNumber;
            }
            else
            {
                errorInfo.LineNumber = 0;
            }

            // Merges the warning's project names into any the ErrorInfo already holds.
            errorInfo.ProjectNames.UnionWith(warning.ProjectNames);

            // A null or empty set keeps whatever AnalyzedSourceFiles the new ErrorInfo starts
            // with.
            if (warning.AnalyzedSourceFiles != null && warning.AnalyzedSourceFiles.Count > 0)
            {
                errorInfo.AnalyzedSourceFiles = warning.AnalyzedSourceFiles;
            }

            int configIdx = warning.ConfigIdx;
            List<AnalysisConfiguration> configurations = AnalysisConfigurations;
            int configurationsCount = configurations != null ? configurations.Count : 0;
            // An index outside 0 to count - 1, such as the default -1, yields no configuration.
            // Example: with 3 configurations, ConfigIdx 2 picks the third one and 3 yields null.
            AnalysisConfiguration configuration = configurationsCount > 0 && configurationsCount > configIdx && configIdx >= 0
                ? configurations[configIdx]
                : null;
            ((IAnalysisConfigurationContainable)errorInfo).AnalysisConfiguration = configuration;

            return errorInfo;
        }

        /// <summary>
        /// JSON form of one warning. The constructor converts an ErrorInfo into a Warning, and
        /// WarningToErrorInfo does the reverse.
        /// </summary>
        public class Warning
        {
            /// <summary>
            /// Warning's textual description
            /// </summary>
            [JsonProperty("message")]
            public string Message { get; set; } = string.Empty;

            /// <summary>
            /// Diagnostic code, e.g. "V522"
            /// </summary>
            [JsonProperty("code")]
            public string ErrorCode { get; set; } = string.Empty;

            /// <summary>
            /// Diagnostic level, possible values: 1-3.
            /// </summary>
            [JsonProperty("level")]
            public uint Level { get; set; }

            /// <summary>
            /// <para>
            /// Error location. There can be multiple locations which would be reflected here.
            /// In this case the first error would be the main error and other would be additional.
            /// </para>
            /// </summary>
            [JsonProperty("positions")]
            public List<Positions> Positions { get; set; } = new List<Positions>();

            /// <summary>
            /// CWE identifier
            /// </summary>
            [JsonProperty("cwe", NullValueHandling = NullValueHandling.Ignore)]
            public uint CweId { get; set; }

            /// <summary>
            /// Rule based SAST Id
            /// </summary>
            [JsonProperty("sastId", NullValueHandling = NullValueHandling.Ignore)]
            public string SastId { get; set; }

            /// <summary>
            /// Favorite tag
            /// </summary>
            [JsonProperty("favorite", NullValueHandling = NullValueHandling.Ignore)]
            public bool Favorite { get; set; }

            /// <summary>
            /// False alarm tag
            /// </summary>
            [JsonProperty("falseAlarm", NullValueHandling = NullValueHandling.Ignore)]
            public bool FalseAlarm { get; set; }

            /// <summary>
            /// Files, affecting the warning: path to header files, library files, macro-files, et al.
            /// </summary>
            [JsonProperty("analyzedSourceFiles", NullValueHandling = NullValueHandling.Ignore)]
            public SortedSet<string> AnalyzedSourceFiles { get; set; }

            /// <summary>
            /// A warning can belong to multiple projects. Therefore, this field is an array.
            /// </summary>
            [JsonProperty("projects", NullValueHandling = NullValueHandling.Ignore)]
            public SortedSet<string> ProjectNames { get; set; } = new SortedSet<string>();

            /// <summary>
            /// Index of the analysis configuration the warning belongs to
            /// </summary>
            [JsonProperty("configIdx", DefaultValueHandling = DefaultValueHandling.Ignore)]
            [DefaultValue(DefaultConfigIdx)]
            public int ConfigIdx { get; set; } = DefaultConfigIdx;

            /// <summary>
            /// Used when reading JSON. A warning without a configIdx key keeps the initializer
            /// value -1, and a -1 is left out on write because of DefaultValueHandling.Ignore.
            /// </summary>
            public Warning() { }

            public Warning(ErrorInfo errorInfo)
            {
                ErrorCode = errorInfo.ErrorCode;
                CweId = errorInfo.CweId;
                // An empty SastId becomes null so that the sastId key is left out of the JSON.
                SastId = string.IsNullOrEmpty(errorInfo.SastId) ? null : errorInfo.SastId;
                Level = errorInfo.Level;
                Message = errorInfo.Message;
                Favorite = errorInfo.Favorite;
                FalseAlarm = errorInfo.FalseAlarmMark;

                // Holds CodePrev, CodeCurrent and CodeNext cast to int; it is attached to the
                // first position only.
                var navigation = new Navigation((int)errorInfo.CodePrev, (int)errorInfo.CodeCurrent, (int)errorInfo.CodeNext);
                // The main position always comes first and is built from the trimmed FileName and
                // LineNumber.
                Positions.Add(new JsonEvbenorReport.Positions(errorInfo.FileName.Trim(), errorInfo.LineNumber, navigation));

                Positions.AddRange(errorInfo.Positions
                    .Where(position => position.LineNumber != errorInfo.LineNumber
                                       || !string.Equals(position.FilePath.Trim(), errorInfo.FileName.Trim(), EnvironmentUtils.OSDependentPathComparisonOption))
                    .Select(position => new JsonEvbenorReport.Positions(position.FilePath.Trim(), position.LineNumber)));

                // Blank names are dropped, and the sorted set removes duplicates and orders the
                // rest.
                foreach (string projectName in errorInfo.ProjectNames.Where(name => !string.IsNullOrWhiteSpace(name)))
                {
                    ProjectNames.Add(projectName);
                }

                // Left null when empty, so the analyzedSourceFiles key is omitted.
                if (errorInfo.AnalyzedSourceFiles.Count > 0)
                {
                    AnalyzedSourceFiles = new SortedSet<string>(errorInfo.AnalyzedSourceFiles);
                }
            }
        }

        /// <summary>
        /// A location in a source file. Line and EndLine default to 1, and on write a stored 0 is
        /// still emitted as 1 by the report's resolver.
        /// </summary>
        public class Positions
        {
            /// <summary>
            /// OS path to the source file
            /// </summary>
            [JsonProperty("file")]
            public string File { get; set; }
            [JsonProperty("column", NullValueHandling = NullValueHandling.Ignore)]
            public int? Column { get; set; }
            [JsonProperty("endColumn", NullValueHandling = NullValueHandling.Ignore)]
            public int? EndColumn { get; set; }

            /// <summary>
            /// A line number in the source file where the diagnostic is reported
            /// </summary>
            [JsonProperty("line")]
            public int Line { get; set; } = 1;

            /// <summary>
            /// End of a highlighted code fragment where the diagnostic is reported
            /// </summary>
            [JsonProperty("endLine")]
            public int EndLine { get; set; } = 1;

            /// <summary>
            /// <para>
            ///     Information for navigating through the code. Keys: previousLine, currentLine, nextLine
            ///     Used for redrawing a code snippet.
            /// </para>
            /// </summary>
            [JsonProperty("navigation", NullValueHandling = NullValueHandling.Ignore)]
            public Navigation Navigation { get; set; }

            public Positions() { }

            /// <summary>
            /// Sets Line and EndLine to the same value, which marks a one-line span.
            /// </summary>
            public Positions(string fileName, int lineNumber)
            {
                File = fileName;
                Line = EndLine = lineNumber;
            }

            public Positions(string fileName, int lineNumber, Navigation navigation)
                : this(fileName, lineNumber)
            {
                Navigation = navigation;
            }

        }

        /// <summary>
        /// Line values used to redraw a code snippet around the warning. The three-argument
        /// constructor leaves Columns at 0.
        /// </summary>
        public class Navigation
        {
            [JsonProperty("previousLine")]
            public int PreviousLine { get; set; }

            [JsonProperty("currentLine")]
            public int CurrentLine { get; set; }

            [JsonProperty("nextLine")]
            public int NextLine { get; set; }

            [JsonProperty("columns")]
            public int Columns { get; set; }

            /// <summary>
            /// Parameterless form used when reading JSON.
            /// </summary>
            public Navigation() { }

            public Navigation(int previousLine, int currentLine, int nextLine)
            {
                PreviousLine = previousLine;
                CurrentLine = currentLine;
                NextLine = nextLine;
            }
        }
    }

    /// <summary>
    /// Describes the environment of one analysis run. Two configurations are equal only when host,
    /// target, build configuration and version all match ordinally, and that equality decides which
    /// configuration index a warning gets.
    /// </summary>
    public class AnalysisConfiguration :
        IEquatable<AnalysisConfiguration>,
        IComparable<AnalysisConfiguration>
    {
        /// <summary>
        /// The string comparison and comparer shared by Equals, GetHashCode and CompareTo here and
        /// in Host and Target, so that equality, hashing and ordering agree.
        /// </summary>
        public static readonly StringComparison CompartionOption = StringComparison.Ordinal;
        public static readonly StringComparer Comparer = StringComparer.Ordinal;

        [JsonProperty("host")]
        public Host Host { get; set; }

        [JsonProperty("target")]
        public Target Target { get; set; }

        [JsonProperty("build-configuration")]
        public string BuildConfiguration { get; set; }

        /// <summary>
        /// Required.Always makes reading fail when a configuration has no version value.
        /// </summary>
        [JsonProperty("evbenor-studio-version", Required = Required.Always)]
        public string EVBENORVersion { get; set; }

        /// <summary>
        /// Stamps the version from VersionInfo.Current, so configurations that differ only in
        /// version are not equal.
        /// </summary>
        public AnalysisConfiguration(Host host, Target target, string buildConfiguration)
        {
            Host = host;
            Target = target;
            BuildConfiguration = buildConfiguration;
            EVBENORVersion = VersionInfo.Current;
        }

        #region Implementation of IEquatable<T>

        public bool Equals(AnalysisConfiguration other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Object.Equals treats two null hosts or two null targets as equal and otherwise calls
            // Host.Equals or Target.Equals.
            return Object.Equals(Host, other.Host)
                && Object.Equals(Target, other.Target)
                && string.Equals(BuildConfiguration, other.BuildConfiguration, CompartionOption)
                && string.Equals(EVBENORVersion, other.EVBENORVersion, CompartionOption);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as AnalysisConfiguration);
        }

        /// <summary>
        /// Combines the four field hashes as hash * 23 + field, starting at 17, with null fields
        /// counting as 0. The unchecked block lets the multiplication wrap instead of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                var comparer = Comparer;

                hash = hash * 23 + ((Host != null) ? Host.GetHashCode() : 0);
                hash = hash * 23 + ((Target != null) ? Target.GetHashCode() : 0);
                hash = hash * 23 + ((BuildConfiguration != null) ? comparer.GetHashCode(BuildConfiguration) : 0);
                hash = hash * 23 + ((EVBENORVersion != null) ? comparer.GetHashCode(EVBENORVersion) : 0);

                return hash;
            }
        }

        /// <summary>
        /// Orders by host, then target, then build configuration, then version, stopping at the
        /// first difference; a null other gives 1. This ordering sets each configuration's index in
        /// Create.
        /// </summary>
        public int CompareTo(AnalysisConfiguration other)
        {
            if (other is null)
            {
                return 1;
            }

            if (ReferenceEquals(this, other))
            {
                return 0;
            }


            int hostComp = NullableCompare(Host, other.Host);
            if (hostComp != 0)
            {
                return hostComp;
            }

            int targetComp = NullableCompare(Target, other.Target);
            if (targetComp != 0)
            {
                return targetComp;
            }

            int buildConfigurationComp = string.Compare(BuildConfiguration, other.BuildConfiguration, CompartionOption);
            if (buildConfigurationComp != 0)
            {
                return buildConfigurationComp;
            }

            return string.Compare(EVBENORVersion, other.EVBENORVersion, CompartionOption);
        }

        /// <summary>
        /// A null left value sorts before any non-null value, and two nulls are equal. A non-null
        /// left value calls its own CompareTo, which returns 1 for a null right value in Host and
        /// Target.
        /// </summary>
        private static int NullableCompare<T>(T left, T right)
            where T : class, IComparable<T>
        {
            if (left is null)
            {
                if (right is null)
                {
                    return 0;
                }

                return -1;
            }

            return left.CompareTo(right);
        }

        #endregion
    }

    /// <summary>
    /// Describes the host machine. Equality, hashing and ordering use OS and then Arch, with
    /// ordinal comparison.
    /// </summary>
    public class Host : IEquatable<Host>, IComparable<Host>
    {
        [JsonProperty("os", NullValueHandling = NullValueHandling.Ignore)]
        public string OS { get; set; }

        [JsonProperty("arch", NullValueHandling = NullValueHandling.Ignore)]
        public string Arch { get; set; }

        public Host(string os = null, string arch = null)
        {
            OS = os;
            Arch = arch;
        }

        /// <summary>
        /// Json.NET checks this before writing OS, so an empty string is left out as well as null.
        /// </summary>
        public bool ShouldSerializeOS()
        {
            return !string.IsNullOrEmpty(OS);
        }

        public bool ShouldSerializeArch()
        {
            return !string.IsNullOrEmpty(Arch);
        }

        #region Implementation of IEquatable<T>

        public bool Equals(Host other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            StringComparison stringComparisonOption = AnalysisConfiguration.CompartionOption;

            return string.Equals(OS, other.OS, stringComparisonOption)
                && string.Equals(Arch, other.Arch, stringComparisonOption);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Host);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                var comparer = AnalysisConfiguration.Comparer;

                hash = hash * 23 + ((OS != null) ? comparer.GetHashCode(OS) : 0);
                hash = hash * 23 + ((Arch != null) ? comparer.GetHashCode(Arch) : 0);

                return hash;
            }
        }

        /// <summary>
        /// Ordinal comparison places a null OS or Arch before any string.
        /// </summary>
        public int CompareTo(Host other)
        {
            if (other is null)
            {
                return 1;
            }

            if (ReferenceEquals(this, other))
            {
                return 0;
            }

            StringComparison stringComparisonOption = AnalysisConfiguration.CompartionOption;

            int osComp = string.Compare(OS, other.OS, stringComparisonOption);
            if (osComp != 0)
            {
                return osComp;
            }

            return string.Compare(Arch, other.Arch, stringComparisonOption);
        }

        #endregion
    }

    /// <summary>
    /// Describes the target, compared like Host but with Abi as a third key after OS and Arch.
    /// </summary>
    public class Target : IEquatable<Target>, IComparable<Target>
    {
        [JsonProperty("os", NullValueHandling = NullValueHandling.Ignore)]
        public string OS { get; set; }

        [JsonProperty("arch", NullValueHandling = NullValueHandling.Ignore)]
        public string Arch { get; set; }

        [JsonProperty("abi", NullValueHandling = NullValueHandling.Ignore)]
        public string Abi { get; set; }

        public Target(string os = null, string arch = null, string abi = null)
        {
            OS = os;
            Arch = arch;
            Abi = abi;
        }

        /// <summary>
        /// As in Host, empty strings are left out of the JSON, not only nulls.
        /// </summary>
        public bool ShouldSerializeOS()
        {
            return !string.IsNullOrEmpty(OS);
        }

        public bool ShouldSerializeArch()
        {
            return !string.IsNullOrEmpty(Arch);
        }

        public bool ShouldSerializeAbi()
        {
            return !string.IsNullOrEmpty(Abi);
        }

        #region Implementation of IEquatable<T>

        public bool Equals(Target other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            StringComparison stringComparisonOption = AnalysisConfiguration.CompartionOption;

            return String.Equals(OS, other.OS, stringComparisonOption)
                && String.Equals(Arch, other.Arch, stringComparisonOption)
                && String.Equals(Abi, other.Abi, stringComparisonOption);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Target);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                var comparer = AnalysisConfiguration.Comparer;

                hash = hash * 23 + ((OS != null) ? comparer.GetHashCode(OS) : 0);
                hash = hash * 23 + ((Arch != null) ? comparer.GetHashCode(Arch) : 0);
                hash = hash * 23 + ((Abi != null) ? comparer.GetHashCode(Abi) : 0);

                return hash;
            }
        }

        public int CompareTo(Target other)
        {
            if (other is null)
            {
                return 1;
            }

            if (ReferenceEquals(this, other))
            {
                return 0;
            }

            StringComparison stringComparisonOption = AnalysisConfiguration.CompartionOption;

            int osComparison = string.Compare(OS, other.OS, stringComparisonOption);
            if (osComparison != 0)
            {
                return osComparison;
            }

            int archComparison = string.Compare(Arch, other.Arch, stringComparisonOption);
            if (archComparison != 0)
            {
                return archComparison;
            }

            return string.Compare(Abi, other.Abi, stringComparisonOption);
        }

        #endregion
    }

    /// <summary>
    /// Thrown by ValidateConfigIndices when a warning's ConfigIdx is out of range.
    /// </summary>
    public class ConfigValidationException : Exception
    {
        public ConfigValidationException(string message) : base(message) { }
    }
}
