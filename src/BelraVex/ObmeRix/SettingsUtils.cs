/*
 * Loads and saves ApplicationSettings as XML and keeps the last saved instance in a static field,
 * which GetLastLoadedSettings hands out. DeserializeSettingsFile retries a failing read, wraps
 * expected I/O and XML errors in SettingsLoadException, and can report which top-level elements
 * the file contained. SettingsSwitcher temporarily blanks each field marked with
 * CleanAndRestoreSetting and later puts the saved values back. Its state is static, so
 * GetModifiedSettings must come before RestoreSettings. Smaller helpers edit the disabled-codes
 * string, test masks for wildcards and turn the Disable flags into an analyzer mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using BelraVex.ObmeRix.CommonTypes;
using System.Threading;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;

namespace BelraVex.ObmeRix
{
    public static class SettingsUtils
    {
        public const string LicenseFileName = "EVBENOR-Studio.lic";

        public static bool ChagePathMask;

        /// <summary>
        /// Adds a code to the space-separated list (enable false) or removes it (enable true),
        /// matching it upper-cased with a trailing space. Example: 'V001 V051 ' with 'v051' and
        /// enable true becomes 'V001 '. With 'V999' and enable false, 'V001 V051 ' + ' ' + 'V999 '
        /// is trimmed and collapsed to 'V001 V051 V999 '.
        /// </summary>
        public static void ModifyDetactableErrors(ref string disabledErrorCodes, string code, bool enable)
        {
            code = code.ToUpper() + " ";
            if(disabledErrorCodes.Contains(code))
            {
                if(enable)
                {
                    disabledErrorCodes = disabledErrorCodes.Replace(code, string.Empty);
                }
            }
            else
            {
                if(!enable)
                {
                    disabledErrorCodes = disabledErrorCodes + " " + code;
                }
            }
            // Trimming, adding back one space and collapsing double spaces leave the list ending
            // in a single space, which the next Contains check relies on.
            disabledErrorCodes = disabledErrorCodes.Trim();
            disabledErrorCodes = disabledErrorCodes + " ";
            disabledErrorCodes = disabledErrorCodes.Replace("  ", " ");
        }

        /// <summary>
        /// Currently used settings
        /// </summary>
        public static ApplicationSettings lastSavedAppSettings = null;

        /// <summary>
        /// Returns the settings from the last SaveSettings call. Before any save it builds fresh
        /// defaults on every call, so changes to that object are not kept.
        /// </summary>
        public static ApplicationSettings GetLastLoadedSettings()
        {
            if (lastSavedAppSettings == null)
            {
                return new ApplicationSettings(EnvironmentUtils.GetShortCurrentVersion());
            }

            return lastSavedAppSettings;
        }

        /// <summary>
        /// The instance itself is stored after saving, not a copy, so later edits to it show up in
        /// GetLastLoadedSettings as well.
        /// </summary>
        public static void SaveSettings(string settingsPath, ApplicationSettings settings)
        {
            if (string.IsNullOrWhiteSpace(settingsPath))
            {
                throw new ArgumentException("Path to settings can't be empty or whitespace");
            }

            var folder = Path.GetDirectoryName(settingsPath);

            // A bare file name has no folder part: it is saved in the current folder.
            if (!string.IsNullOrEmpty(folder) && !Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            SerializeSettingsToFile(settingsPath, settings);

            // This line runs only if serialization did not throw, so a failed save leaves the
            // previous last-saved settings in place.
            lastSavedAppSettings = settings;
        }

        private static void SerializeSettingsToFile(string settingsPath, ApplicationSettings settings)
        {
            var serializer = new XmlSerializer(typeof(ApplicationSettings));
            // FileMode.Create truncates an existing file before writing, and the writer uses UTF-8
            // with a byte order mark.
            using (var fs = new FileStream(
                settingsPath, FileMode.Create,
                FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                using (var tw = new StreamWriter(fs, Encoding.UTF8))
                {
                    serializer.Serialize(tw, settings);
                }
            }
        }
        
        /// <summary>
        /// Returns null on success, with settings replaced by the deserialized object. Once retries
        /// run out, it returns a SettingsLoadException for I/O, access and XML errors and rethrows
        /// anything else. When specifiedNodes is given, the names of the root element's direct
        /// children are appended to it, so the caller learns which settings the file actually
        /// wrote.
        /// </summary>
        public static SettingsLoadException DeserializeSettingsFile(string settingsPath,
            ref ApplicationSettings settings, List<string> specifiedNodes = null)
        {
            SettingsLoadException settingsLoadException = null;

            var serializer = new XmlSerializer(typeof(ApplicationSettings));
            FileStream fs = null;
            
            // Attempts five times if we are NOT able to open the settings file
            // We might not be able to due to file being blocked by somebody else
            var retryCount = 0;
            // The counter starts at 0 and may reach 4, so the file is read up to five times, with a
            // short pause before each retry.
            const int maxRetryCount = 4;
            while (true)
            {
                try
                {
                    var settingsReaderSettings = new XmlReaderSettings
                    {
                        // By default dtd processing disable
                        DtdProcessing = DtdProcessing.Prohibit,
                        // When setting XmlResolver to null disables resolving external
                        // xml entities in input data (no xml rquests for entities)
                        XmlResolver = null,
                    };
                    // FileShare.ReadWrite lets the read succeed while another process has the file
                    // open for writing.
                    using (fs = new FileStream(settingsPath, FileMode.Open,
                               FileAccess.Read, FileShare.ReadWrite))
                    {
                        var reader = XmlReader.Create(fs, settingsReaderSettings);
                        // XmlSerializer reports content it cannot read as
                        // InvalidOperationException, one of the types wrapped below.
                        settings = (ApplicationSettings) serializer.Deserialize(reader);
                        settingsLoadException = null;
                    }

                    if (specifiedNodes != null)
                    {
                        // The file is read a second time as a plain XmlDocument, because the
                        // deserialized object cannot tell a default value from one written in the
                        // file.
                        var specifiedXmlSettings = new List<string>();
                        var xDoc = new XmlDocument();
                        using (var specifiedSettingsReader = XmlReader.Create(settingsPath, settingsReaderSettings))
                        {
                            xDoc.Load(specifiedSettingsReader);
                        }
                        // Only the root element named ApplicationSettings is scanned, and its
                        // child names, such as 'PathMasks' or 'ThreadCount', are collected; a
                        // comment inside the root adds the name '#comment'.
                        foreach (var xmlNode in xDoc.ChildNodes)
                        {
                            if (xmlNode is XmlNode rootNode
                                && rootNode.Name.Equals(typeof(ApplicationSettings).Name))
                            {
                                foreach (var settingsUnit in rootNode.ChildNodes)
                                {
                                    if (settingsUnit is XmlNode settingsNode)
                                    {
                                        specifiedXmlSettings.Add(settingsNode.Name);
                                    }
                                }
                            }
                        }

                        // Names are added only after the scan completes, so a failure followed by
                        // a retry leaves no partial list in specifiedNodes.
                        specifiedNodes.AddRange(specifiedXmlSettings);
                    }
                }
                catch (Exception e)
                {
                    // Every exception is retried, parse errors included: failures 1 to 4 each
                    // sleep 100 ms and loop, and the fifth failure falls through.
                    if (retryCount < maxRetryCount) // to catch errors caused by antivirus, e.g. IOException or UnauthorizedAccessException
                    {
                        retryCount++;
                        Thread.Sleep(100);
                        continue;
                    }

                    // After the last retry, these expected types are returned to the caller; any
                    // other exception goes on up through throw with its original stack trace.
                    if (e is UnauthorizedAccessException || e is InvalidOperationException || e is IOException || e is XmlException)
                    {
                        settingsLoadException = new SettingsLoadException(e, settingsPath);
                        Thread.Sleep(100);
                        return settingsLoadException;
                    }

                    throw;
                }
                break;
            }

            return settingsLoadException;
        }

        /// <summary>
        /// Leading and trailing '*' are stripped, then a '*' or '?' must have at least one
        /// character on each side. Examples: '*.cpp' becomes '.cpp' and returns false,
        /// '\UE_*\Engine\Source\' returns true, and '?ab' returns false.
        /// </summary>
        public static bool IsWildCardPattern(string pattern)
        {
            pattern = pattern.Trim(new char[] { '*' });
            Regex regex = new Regex("(.+(\\*|\\?).+)");

            if (regex.IsMatch(pattern))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// When every group is disabled, each term is None, and None OR None is None, so the caller
        /// gets DoNothing instead.
        /// </summary>
        public static int GetAnalysisMode(ApplicationSettings settings)
        {
            var analysisMode = (int) GetAnalysisModeInternal(settings);
            return analysisMode == (int)AnalyzerMode.None ? (int)AnalyzerMode.DoNothing : analysisMode;
        }
        
        /// <summary>
        /// Method that calculates analysis mode based on current settings
        /// </summary>
        /// <param name="settings">Current settings</param>
        /// <returns>Analysis mode</returns>
        private static AnalyzerMode GetAnalysisModeInternal(ApplicationSettings settings)
        {
            // Each enabled group adds its own AnalyzerMode flag through bitwise OR; the
            // Cs-suffixed Disable flags are not read here.
            return
                (settings.Disable64BitAnalysis ? AnalyzerMode.None : AnalyzerMode.Viva64) |
                (settings.DisableGAAnalysis ? AnalyzerMode.None : AnalyzerMode.GA) |
                (settings.DisableOPAnalysis ? AnalyzerMode.None : AnalyzerMode.OP) |
                (settings.DisableCSAnalysis ? AnalyzerMode.None : AnalyzerMode.CS) |
                (settings.DisableMISRAAnalysis ? AnalyzerMode.None : AnalyzerMode.MISRA) |
                (settings.DisableAUTOSARAnalysis ? AnalyzerMode.None : AnalyzerMode.AUTOSAR) |
                (settings.DisableOWASPAnalysis ? AnalyzerMode.None : AnalyzerMode.OWASP);
        }
        
        #region Inner Classes

        /// <summary>
        /// Read-only pair holding the settings path the caller gave and the default settings path.
        /// </summary>
        public class SettingsContainsNonValidLicenseEventArgs
        {
            private readonly string _specifiedSettingsPath;
            private readonly string _defaultSettingsPath;

            public string SpecifiedSettingsPath
            {
                get { return _specifiedSettingsPath; }
            }

            public string DefaultSettingsPath
            {
                get { return _defaultSettingsPath; }
            }

            public SettingsContainsNonValidLicenseEventArgs(string specifiedSettingsPath, string defaultSettingsPath)
            {
                _specifiedSettingsPath = specifiedSettingsPath;
                _defaultSettingsPath = defaultSettingsPath;
            }
        }

        #endregion
    }

    /// <summary>
    /// Both working objects are static, so every SettingsSwitcher shares them. A new instance
    /// replaces modifiedSettings with a copy of the given settings but keeps any pending backup.
    /// </summary>
    public class SettingsSwitcher
    {
        #region Settings switching

        private static IEnumerable<CleanAndRestoreSettingAttribute> GetCleanAndRestoreAttributeFromField(
            System.Reflection.FieldInfo fieldInfo)
        {
            return fieldInfo.GetCustomAttributes(typeof(CleanAndRestoreSettingAttribute), false)
                .OfType<CleanAndRestoreSettingAttribute>();
        }

        /// <summary>
        /// Pairs each public instance field of ApplicationSettings with its CleanAndRestoreSetting
        /// attribute; Single never meets two, because the attribute disallows multiples. The LINQ
        /// query is deferred, so the reflection runs again on every enumeration.
        /// </summary>
        public static readonly IEnumerable<Tuple<System.Reflection.FieldInfo, CleanAndRestoreSettingAttribute>>
            CleanAndResotreSettingsFieldsToAttribute =
                typeof(ApplicationSettings).GetFields(System.Reflection.BindingFlags.Public |
                                                      System.Reflection.BindingFlags.Instance)
                    .Where(fi => GetCleanAndRestoreAttributeFromField(fi).Any()).Select(fi =>
                        new Tuple<System.Reflection.FieldInfo, CleanAndRestoreSettingAttribute>(fi,
                            GetCleanAndRestoreAttributeFromField(fi).Single()));

        private static ApplicationSettings modifiedSettings;

        private static ApplicationSettings backupedSettings;

        public SettingsSwitcher(ApplicationSettings settings)
        {
            modifiedSettings = settings.Copy();
        }

        /// <summary>
        /// Backs up the current values only when no backup is pending, so a second call before
        /// RestoreSettings keeps the original values instead of saving already blanked ones. The
        /// shared object itself is returned, not a copy.
        /// </summary>
        public ApplicationSettings GetModifiedSettings()
        {
            if (backupedSettings == null)
            {
                backupedSettings = modifiedSettings.Copy();
            }

            return CleanSettings();
        }

        /// <summary>
        /// Must follow GetModifiedSettings: with no backup, GetValue on a null target throws. Only
        /// attributed fields are put back, so other fields changed on the returned object in the
        /// meantime keep their new values.
        /// </summary>
        public ApplicationSettings RestoreSettings()
        {
            foreach (var fieldAndCarsAttribute in CleanAndResotreSettingsFieldsToAttribute)
            {
                var field = fieldAndCarsAttribute.Item1;
                field.SetValue(modifiedSettings, field.GetValue(backupedSettings));
            }
            // Clearing the backup lets the next GetModifiedSettings take a fresh one.
            backupedSettings = null;
            return modifiedSettings;
        }

        private ApplicationSettings CleanSettings()
        {
            foreach (var fieldAndCarsAttribute in CleanAndResotreSettingsFieldsToAttribute)
            {
                var field = fieldAndCarsAttribute.Item1;
                var cleanAndRestoreAttribite = fieldAndCarsAttribute.Item2;
                // Example: DisableCSAnalysis (default true) becomes false and PathMasks becomes an
                // empty array. The attribute's blank value is assigned as it is, so a type that
                // does not fit makes SetValue throw ArgumentException.
                field.SetValue(modifiedSettings, cleanAndRestoreAttribite.BlankValue);
            }
            return modifiedSettings;
        }

        #endregion
    }

    /// <summary>
    /// Only the original exception's message is kept, placed in the text together with the settings
    /// path.
    /// </summary>
    [Serializable]
    public class SettingsLoadException : Exception
    {
        /// <summary>
        /// The serialization runtime calls this constructor to rebuild the [Serializable]
        /// exception.
        /// </summary>
        protected SettingsLoadException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        public SettingsLoadException(Exception originalException, string settingsPath) : base(
            string.Format("An error was encountered while reading EVBENOR-Studio settings file '{0}': {1}",
                settingsPath, originalException.Message))
        {
        }
    }
}
