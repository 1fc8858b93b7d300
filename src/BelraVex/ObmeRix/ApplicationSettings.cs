/*
 * Holds the analyzer's user settings as public fields that an XML serializer can round-trip, plus
 * helpers that act on a whole settings object. Copy makes a copy whose three mask arrays and
 * statistics filter are new objects. MergeFrom uses reflection to lay chosen fields of another
 * instance over this one. GenerateLicFile mirrors the user name and serial number into a two-line
 * UTF-8 license file. ThreadCount falls back to a process-wide recommended count that
 * InitRecommendedThreadCount must set first, and fields tagged with CleanAndRestoreSetting carry
 * the blank value they take while settings are temporarily cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using BelraVex.ObmeRix.CommonTypes;
using ObviTo.AnalyzerReport.Enums;

namespace BelraVex.ObmeRix
{
    public class ApplicationSettings
    {
        public ApplicationSettings()
        {
        }

        /// <summary>
        /// Only Version differs from the parameterless defaults, and it is stored as the text
        /// returned by the Version object's ToString.
        /// </summary>
        public ApplicationSettings(Version version) : this()
        {
            Version = version.ToString();
        }

        public const string SourceTreeRootMarker = "|?|";

        public bool DisableSynchronizeSuppressFiles;
        public bool FalseAlarmsEnabled;
        public bool InsertFalseAlarmComment;

        /// <summary>
        /// MergeFrom compares field names with this constant so that this one field is merged as a
        /// list of codes instead of being overwritten.
        /// </summary>
        private const string DisableDetectableErrorsName = nameof(DisableDetectableErrors);
        public bool EnableSuppressedMessagesInStatistics;
        public bool ReportDisabledRules;
        public bool IncrementalAnalysis;
        public bool AutoloadUnrealEngineLog;
        [CleanAndRestoreSetting(false)] public bool EnableFalseAlarmsWithHash;
        [CleanAndRestoreSetting(false)] public bool DisableTemplateInstantiationCpp;
        public bool SecurityRelatedIssues;
        public bool IntermodularAnalysisCpp;

        [CleanAndRestoreSetting(false)] public bool DisableGAAnalysis;

        [CleanAndRestoreSetting(false)] public bool DisableOPAnalysis;

        [CleanAndRestoreSetting(false)] public bool DisableOPAnalysisCs;

        [CleanAndRestoreSetting(false)] public bool DisableGAAnalysisCs;
        
        public bool PerformPreBuildStep;
        public bool PerformTFVCCheckout;
        public bool AutoSettingsImport;
        public bool NoNoise;
        public bool DisableIncrementalPCHTracking;

        /// <summary>
        /// For the three string-array masks the blank value is an empty array, so clearing removes
        /// every filter, file mask and path mask.
        /// </summary>
        [CleanAndRestoreSetting(new string[] { })] public string[] Filters = new string[0];

        [CleanAndRestoreSetting(new string[] { })]
        public string[] FileMasks = new[] {@"*.tlh", "*.tli"};

        /// <summary>
        /// Path fragments use backslashes and may hold '*' wildcards, as in the Unreal Engine and
        /// oneAPI entries.
        /// </summary>
        [CleanAndRestoreSetting(new string[] { })]
        public string[] PathMasks = new[]
        {
            @"\boost\", @"\zlib\", @"\png\", @"\libpng\", @"\pnglib\",
            @"\freetype\", @"\ImageMagick\", @"\jpeglib\", @"\libxml\",
            @"\libxslt\", @"\tifflib\", @"\wxWidgets\", @"\libtiff\", @"\mesa\", @"\cximage\",
            @"\bzip2-", @"\bzip2\", @"\UE_*\Engine\Source\", @"\*.gen.cpp", @"\oneAPI\*\include\"
        };

        [CleanAndRestoreSetting("")] public string UncheckedButtons = @"toolstrip_L3Warnings toolStripButton_OP toolStripButton_64";

        /// <summary>
        /// This is a space-separated list of disabled codes that ends in one space, so
        /// SettingsUtils.ModifyDetactableErrors can match each entry as 'CODE ' with its trailing
        /// space.
        /// </summary>
        [CleanAndRestoreSetting("")] public string DisableDetectableErrors = @"V001 V051 V122 V126 V201 V202 V203 V2001 V2002 V2003 V2004 V2005 V2006 V2007 V2008 V2009 V2010 V2011 V2012 V2013 V2501 V2502 V2503 V2504 V2505 V2506 V2507 V2508 V2509 V2510 V2511 V2512 V2513 V2514 V2515 V2516 V2517 V2518 V2519 V2520 V2521 V2522 V2523 V2524 V2525 V3031 V3059 V3163 V3164 ";

        public string UserName = string.Empty;
        public string SerialNumber = string.Empty;
        public string Version = string.Empty;
        public string InstallDir = string.Empty;

        /// <summary>
        /// Dictionary that contains for each AnalyzerType list of ignoring uint-type codes.
        /// </summary>
        public SerializableDictionary<AnalyzerType, List<uint>> StatisticsFilter = new SerializableDictionary<AnalyzerType, List<uint>>();

        public bool RemoveIntermediateFiles = true;
        public bool ShowBestWarningsButton = true;
        public bool UseSolutionFolderAsInitial = true;

        /// <summary>
        /// These groups default to disabled (true), but their blank value is false, so clearing
        /// settings through the attribute turns each group on.
        /// </summary>
        [CleanAndRestoreSetting(false)] public bool Disable64BitAnalysis = true;
        [CleanAndRestoreSetting(false)] public bool DisableCSAnalysis = true;
        [CleanAndRestoreSetting(false)] public bool DisableMISRAAnalysis = true;
        [CleanAndRestoreSetting(false)] public bool DisableAUTOSARAnalysis = true;
        [CleanAndRestoreSetting(false)] public bool DisableOWASPAnalysis = true; 
        [CleanAndRestoreSetting(false)] public bool DisableOWASPAnalysisCs = true; 
        
        public bool CheckForNewVersions = true;
        public string TypesForNonLargeArrays = string.Empty;
        public string SourceTreeRoot = string.Empty;

        public ColumnStates ColumnStates = new ColumnStates();

        public bool ShowEVBENORTrayIcon = true;

        public IncrementalDepthLevels IncrementalDepthLevel = IncrementalDepthLevels.Show_Level1_and_Level2;

        public MisraCVersion MisraCVersion = MisraCVersion.MISRA_C_2012;


        public MisraCppVersion MisraCppVersion = MisraCppVersion.MISRA_Cpp_2008;

        public bool UseSolutionDirAsSourceTreeRoot;
        public string SafeTypes = string.Empty;
        public bool SaveAfterEachMarkAsFalseAlarm = true;

        public SaveModifiedLogStates SaveModifiedLog;

        public AnalysisTimeout AnalysisTimeout = AnalysisTimeout.After_10_minutes;

        public IncrementalAnalysisTimeout IncrementalAnalysisTimeout = IncrementalAnalysisTimeout.After_2_minutes;

        public PreprocessorOptions Preprocessor;
        public bool DisplayCWE;
        public bool DisplaySAST;

        public TraceMode TraceModeEVBENOR;

        public IntegratedHelpLanguage HelpLanguage;

        public bool OfflineHelp;
        public bool UseOldCppParser = false;
        public bool DontCloseAfterAnalysis;

        public DependencyCacheTrackingMode DependencyCacheTrackingMode;
        public bool HideProgressWindow;

        /// <summary>
        /// Initialization method for static field of ApplicationSettings class.
        /// It must be called before accessing to the property ThreadCount.
        /// </summary>
        /// <param name="recommendedThreadCount">The recommended thread count.</param>
        public static void InitRecommendedThreadCount(uint recommendedThreadCount)
        {
            // The field is static, so one call serves every instance; an instance that has already
            // cached a count is not updated.
            RecommendedThreadCount = (int) recommendedThreadCount;
        }

        /// <summary>
        /// Default thread count recommended by library. Initialized by 
        /// static method InitRecommendedThreadCount.
        /// </summary>
        private static int? RecommendedThreadCount;

        /// <summary>
        /// Null means no count has been chosen yet; the getter then copies the recommended count
        /// into this field on first read.
        /// </summary>
        private int? _threadCount;

        public int ThreadCount
        {
            get
            {
                if (_threadCount != null)
                {
                    return _threadCount.Value;
                }

                // With no explicit value and no recommended count, there is nothing to fall back
                // to, so reading the property throws.
                if (RecommendedThreadCount == null)
                {
                    throw new InvalidOperationException(
                        "Before accessing the ApplicationSettings.ThreadCount property, "
                        + "this property was not initialized via EnvironmentUtilsSpecific.RecommendedThreadCount");
                }

                var value = RecommendedThreadCount.Value;
                // Example: if the recommended count is 8 when first read, this instance keeps 8
                // even if a later InitRecommendedThreadCount call sets 4.
                _threadCount = value;
                return value;
            }
            set { _threadCount = value; }
        }

        #region Utils

        /// <summary>
        /// MemberwiseClone copies every field as it is, so reference-typed fields start out shared
        /// with the source; the mask arrays and StatisticsFilter are then replaced on the copy.
        /// </summary>
        public ApplicationSettings Copy()
        {
            var copy = MemberwiseClone() as ApplicationSettings;

            // The arrays get storage of their own before their items are copied.
            copy.Filters = new string[Filters.Length];
            copy.FileMasks = new string[FileMasks.Length];
            copy.PathMasks = new string[PathMasks.Length];
            Filters.CopyTo(copy.Filters, 0);
            FileMasks.CopyTo(copy.FileMasks, 0);
            PathMasks.CopyTo(copy.PathMasks, 0);

            copy.StatisticsFilter = new SerializableDictionary<AnalyzerType, List<uint>>(StatisticsFilter);

            return copy;
        }

        /// <summary>
        /// An empty user name or serial number means no license, and the file is deleted. Otherwise
        /// the file is rewritten only when IsLicenseFileRelevant finds it does not already hold
        /// exactly these two lines, so an up-to-date file is left untouched.
        /// </summary>
        public void GenerateLicFile(string licenseFilePath)
        {
            if (UserName.Length == 0 || SerialNumber.Length == 0)
            {
                // File.Delete does not throw when the file itself is absent.
                File.Delete(licenseFilePath);
                return;
            }

            var encoding = Encoding.UTF8;
            if (!IsLicenseFileRelevant(licenseFilePath, encoding))
            {
                // FileMode.Create truncates an existing file, and Encoding.UTF8 makes the writer
                // emit the byte order mark that IsLicenseFileRelevant expects at the start.
                StreamWriter streamWriter = new StreamWriter(new FileStream(licenseFilePath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite), encoding);
                // WriteLine ends each line with Environment.NewLine, for example '\r\n'; the
                // reader splits on '\n' and trims off the '\r'.
                streamWriter.WriteLine(UserName);
                streamWriter.WriteLine(SerialNumber);
                streamWriter.Close();
            }
        }

        /// <summary>
        /// Returns true only when the file starts with the encoding's preamble and the text after
        /// it has exactly two non-blank lines that match UserName and SerialNumber with ordinal,
        /// case-sensitive comparison.
        /// </summary>
        private bool IsLicenseFileRelevant(string licenseFilePath, Encoding licenseEncoding)
        {
            if (!File.Exists(licenseFilePath))
                return false;

            var licenseData = File.ReadAllBytes(licenseFilePath);
            var preamble = licenseEncoding.GetPreamble();
            // A file that holds only the byte order mark, or fewer bytes, has no content to
            // compare.
            if (licenseData.Length == 0 || licenseData.Length <= preamble.Length)
                return false;

            for (var i = 0; i < preamble.Length; i++)
            {
                if (preamble[i] != licenseData[i])
                    return false;
            }

            // Example: BOM + 'name\r\nserial\r\n' decodes to 'name\r\nserial\r\n', splits into
            // 'name\r', 'serial\r' and '', and after trimming and filtering becomes ['name',
            // 'serial'].
            var licenseFileLines = licenseEncoding
                .GetString(licenseData.Skip(preamble.Length).ToArray())
                .Split(new[] {'\n'})
                .Select(line => line.Trim())
                .Where(line => !string.IsNullOrWhiteSpace(line))
                .ToList();
            if (licenseFileLines.Count != 2)
                return false;

            var appSettingsUserName = licenseFileLines[0];
            var appSettingsSerialNumber = licenseFileLines[1];
            return UserName.Equals(appSettingsUserName) && SerialNumber.Equals(appSettingsSerialNumber);
        }
        
        /// <summary>
        /// Merges <paramref name="settignsToMerge"/> to the current object overriding 
        /// the fields of the current object with the values of the fields received from 
        /// <paramref name="settignsToMerge"/> for those fields that are names of which 
        /// present in <paramref name="specifiedNodes"/>.
        /// </summary>
        /// <param name="settignsToMerge">Settings to merge.</param>
        /// <param name="specifiedNodes">Names of fields that <paramref name="settignsToMerge"/> 
        /// should overwrite in the current object.</param>
        public void MergeFrom(ApplicationSettings settignsToMerge,
            IEnumerable<string> specifiedNodes)
        {
            // Field names in specifiedNodes are matched without regard to case. A field not named
            // there keeps its value, and a name that matches no public instance field is ignored.
            foreach (var field in settignsToMerge.GetType()
                .GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)
                .Where(field => specifiedNodes.Any(node => node.Equals(field.Name, StringComparison.InvariantCultureIgnoreCase))))
            {
                // Array fields are joined instead of overwritten: current entries come first, then
                // the new ones, and Distinct drops later duplicates. Example: ['\a\','\b\'] merged
                // with ['\b\','\c\'] gives ['\a\','\b\','\c\'].
                if (field.FieldType.IsArray && field.FieldType.HasElementType)
                {
                    var elementType = field.FieldType.GetElementType();
                    // A string[] passes the object[] test through array covariance; if either side
                    // is null, the field keeps its current value.
                    if (field.GetValue(this) is object[] allEntries 
                        && field.GetValue(settignsToMerge) is object[] newEntires 
                        && elementType != null)
                    {
                        var entryList = new List<object>(allEntries);
                        entryList.AddRange(newEntires);
                        entryList = entryList.Distinct().ToList();
                        
                        // A new array of the declared element type is needed, because an object[]
                        // cannot be stored in a string[] field.
                        var mergedArray = Array.CreateInstance(elementType, entryList.Count);
                        for (var i = 0; i < mergedArray.Length; i++)
                        {
                            mergedArray.SetValue(entryList[i], i);
                        }
                        
                        field.SetValue(this, mergedArray);
                    }
                }
                else if (field.Name == DisableDetectableErrorsName)
                {
                    // Codes disabled in the other settings are added to the current list and never
                    // removed, so the result disables the codes of both lists.
                    if (field.GetValue(this) is string supress && field.GetValue(settignsToMerge) is string unsupress)
                    {
                        foreach (var code in unsupress.Split(new[] {' '}))
                        {
                            SettingsUtils.ModifyDetactableErrors(ref supress, code.Trim(), false);
                        }
                        field.SetValue(this, supress);
                    }
                }
                else
                {
                    // Every other field, including bools, enums and StatisticsFilter, takes the
                    // other object's value; reference-typed values end up shared between the two
                    // objects.
                    field.SetValue(this, field.GetValue(settignsToMerge));
                }
            }

        }

        #endregion
    }
}
