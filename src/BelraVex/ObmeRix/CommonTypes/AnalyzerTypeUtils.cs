/*
 * Maps an analyzer rule code, given either as text such as "V501" or as an integer, to an analyzer
 * category and a source language using fixed inclusive numeric ranges. The string overloads strip
 * leading 'V' characters, parse the rest as an integer and pass it to the integer overload; the
 * single-argument overloads just discard the language. The integer overload tests the ranges one
 * after another and returns on the first match. Codes below 100 are split into small reserved
 * blocks per language, and anything matching no range yields Unknown for both outputs.
 */
#nullable enable
using System;
using ObviTo.AnalyzerReport.Enums;

/// <summary>
/// Контракты библиотеки отчетов анализатора.
/// </summary>
namespace BelraVex.ObmeRix.CommonTypes {
    /// <summary>
    /// Класс, содержащий константы типов сообщений и функции получения типа сообщения.
    /// </summary>
    public static class AnalyzerTypeUtils {
        /// <summary>
        /// Each Begin/End pair is an inclusive range, and no two pairs overlap. Gaps between pairs,
        /// such as 4200–4999, 8500–8999 and everything from 9500 up, match no constant and end as
        /// Unknown/Unknown in the integer overload.
        /// </summary>
        public const int Viva64_CCpp_ErrorCode_Begin = 100;
        public const int Viva64_CCpp_ErrorCode_End = 499;

        /// <summary>
        /// C/C++ general rules are split into a low block and a high block on either side of the
        /// C/C++ optimization block, and both map to AnalyzerType.General.
        /// </summary>
        public const int General_CCpp_Low_ErrorCode_Begin = 500;
        public const int General_CCpp_Low_ErrorCode_End = 799;

        public const int Optimization_CCpp_ErrorCode_Begin = 800;
        public const int Optimization_CCpp_ErrorCode_End = 999;

        public const int General_CCpp_High_ErrorCode_Begin = 1000;
        public const int General_CCpp_High_ErrorCode_End = 1999;

        public const int CustomerSpecific_CCpp_ErrorCode_Begin = 2000;
        public const int CustomerSpecific_CCpp_ErrorCode_End = 2499;

        public const int MISRA_CCpp_ErrorCode_Begin = 2500;
        public const int MISRA_CCpp_ErrorCode_End = 2999;

        public const int General_Cs_ErrorCode_Begin = 3000;
        public const int General_Cs_ErrorCode_End = 3499;

        public const int AUTOSAR_CCpp_ErrorCode_Begin = 3500;
        public const int AUTOSAR_CCpp_ErrorCode_End = 3999;

        public const int Optimization_Cs_ErrorCode_Begin = 4000;
        public const int Optimization_Cs_ErrorCode_End = 4199;

        public const int OWASP_CCpp_ErrorCode_Begin = 5000;
        public const int OWASP_CCpp_ErrorCode_End = 5299;

        public const int OWASP_Java_ErrorCode_Begin = 5300;
        public const int OWASP_Java_ErrorCode_End = 5599;

        public const int OWASP_Cs_ErrorCode_Begin = 5600;
        public const int OWASP_Cs_ErrorCode_End = 5799;

        public const int OWASP_ECMAScript_ErrorCode_Begin = 5800;
        public const int OWASP_ECMAScript_ErrorCode_End = 5899;

        public const int OWASP_Golang_ErrorCode_Begin = 5900;
        public const int OWASP_Golang_ErrorCode_End = 5999;

        public const int General_Java_ErrorCode_Begin = 6000;
        public const int General_Java_ErrorCode_End = 6499;

        public const int General_Kotlin_ErrorCode_Begin = 6500;
        public const int General_Kotlin_ErrorCode_End = 6999;

        public const int General_ECMAScript_ErrorCode_Begin = 7000;
        public const int General_ECMAScript_ErrorCode_End = 7999;

        public const int General_Go_ErrorCode_Begin = 8000;
        public const int General_Go_ErrorCode_End = 8499;

        public const int General_Python_ErrorCode_Begin = 9000;
        public const int General_Python_ErrorCode_End = 9499;

        /// <summary>
        /// По коду правила получить информацию о типе анализатора.
        /// (Начиная с V10 все правила анализатора EVBENOR-Studio вынесены в разные файлы и тип анализатора
        /// теперь можно определять диапазоном ошибки).
        /// </summary>
        /// <param name="vivaCode">Код ошибки, хранящийся в формате "0XXX".</param>
        /// <param name="language">Выходной параметр, указывающий тип языка, к которому относится тип анализатора.</param>
        /// <returns>Тип анализатора.</returns>
        public static AnalyzerType GetAnalyzerType(string vivaCode, out AnalyzerLanguage language) {
            // An out parameter must be assigned on every path, so the default is set before any
            // early return, including the parse-failure path.
            language = AnalyzerLanguage.Unknown;
            // TrimStart removes every leading 'V', so "V501" and "VV501" both become "501", while
            // a 'V' elsewhere in the string is kept and makes parsing fail.
            var vivaCodeTrimmedV = vivaCode.TrimStart('V');
            int vivaCodeInt = -1;
            // With the default number style, a leading sign is accepted, so "V-5" parses to -5 and
            // the integer overload then returns Unknown/Unknown.
            bool result = Int32.TryParse(vivaCodeTrimmedV, out vivaCodeInt);
            // Text that is not a number is accepted only as the exact, case-sensitive word
            // "External", which reports a general rule valid for any language; any other text
            // gives Unknown with language Unknown.
            if (!result) { //CSV format of C++ logs
                if (vivaCodeTrimmedV == "External") {
                    language = AnalyzerLanguage.AnyEVBENORLanguage;
                    return AnalyzerType.General;
                }
                return AnalyzerType.Unknown;
            }
            // Numeric text is handled entirely by the integer overload, so both entry points
            // classify a code the same way.
            return GetAnalyzerType(vivaCodeInt, out language);
        }

        /// <summary>
        /// Convenience form for callers that need only the category; the language result is
        /// discarded.
        /// </summary>
        public static AnalyzerType GetAnalyzerType(string vivaCode) {
            return GetAnalyzerType(vivaCode, out _);
        }

        /// <summary>
        /// The checks return on the first match. Since the named ranges don't overlap, their order
        /// matters only among the sub-100 checks below.
        /// </summary>
        public static AnalyzerType GetAnalyzerType(int code, out AnalyzerLanguage language) {
            language = AnalyzerLanguage.Unknown;
            
            // Example: code 120 lies in 100–499, so the result is Viva64 with language CCpp.
            if (code >= Viva64_CCpp_ErrorCode_Begin && code <= Viva64_CCpp_ErrorCode_End) {
                language = AnalyzerLanguage.CCpp;
                return AnalyzerType.Viva64;
            }
            if (code >= General_CCpp_Low_ErrorCode_Begin && code <= General_CCpp_Low_ErrorCode_End) {
                language = AnalyzerLanguage.CCpp;
                return AnalyzerType.General;
            }
            if (code >= Optimization_CCpp_ErrorCode_Begin && code <= Optimization_CCpp_ErrorCode_End) {
                language = AnalyzerLanguage.CCpp;
                return AnalyzerType.Optimization;
            }
            // Example: code 1050 is in 1000–1999 and, like 650 in the low block, gives General
            // with CCpp.
            if (code >= General_CCpp_High_ErrorCode_Begin && code <= General_CCpp_High_ErrorCode_End) {
                language = AnalyzerLanguage.CCpp;
                return AnalyzerType.General;
            }
            if (code >= CustomerSpecific_CCpp_ErrorCode_Begin && code <= CustomerSpecific_CCpp_ErrorCode_End) {
                language = AnalyzerLanguage.CCpp;
                return AnalyzerType.CustomerSpecific;
            }
            if (code >= MISRA_CCpp_ErrorCode_Begin && code <= MISRA_CCpp_ErrorCode_End) {
                language = AnalyzerLanguage.CCpp;
                return AnalyzerType.MISRA;
            }
            // The C# general block sits between the MISRA and AUTOSAR C/C++ blocks, so the checks
            // run in numeric order, not grouped by language.
            if (code >= General_Cs_ErrorCode_Begin && code <= General_Cs_ErrorCode_End) {
                language = AnalyzerLanguage.Cs;
                return AnalyzerType.General;
            }
            if (code >= AUTOSAR_CCpp_ErrorCode_Begin && code <= AUTOSAR_CCpp_ErrorCode_End) {
                language = AnalyzerLanguage.CCpp;
                return AnalyzerType.AUTOSAR;
            }
            if (code >= Optimization_Cs_ErrorCode_Begin && code <= Optimization_Cs_ErrorCode_End) {
                language = AnalyzerLanguage.Cs;
                return AnalyzerType.Optimization;
            }

            // The 5000–5999 span is all OWASP, split by language: C/C++, Java, C#, ECMAScript and
            // Go in that order.
            if (code >= OWASP_CCpp_ErrorCode_Begin && code <= OWASP_CCpp_ErrorCode_End) {
                language = AnalyzerLanguage.CCpp;
                return AnalyzerType.OWASP;
            }

            if (code >= OWASP_Java_ErrorCode_Begin && code <= OWASP_Java_ErrorCode_End) {
                language = AnalyzerLanguage.Java;
                return AnalyzerType.OWASP;
            }

            if (code >= OWASP_Cs_ErrorCode_Begin && code <= OWASP_Cs_ErrorCode_End) {
                language = AnalyzerLanguage.Cs;
                return AnalyzerType.OWASP;
            }

            if (code >= OWASP_ECMAScript_ErrorCode_Begin && code <= OWASP_ECMAScript_ErrorCode_End) {
                language = AnalyzerLanguage.ECMAScript;
                return AnalyzerType.OWASP;
            }

            if (code >= OWASP_Golang_ErrorCode_Begin && code <= OWASP_Golang_ErrorCode_End) {
                language = AnalyzerLanguage.Go;
                return AnalyzerType.OWASP;
            }

            // From 6000 upward each general block belongs to one language. The Python block starts
            // at 9000, leaving 8500–8999 unassigned.
            if (code >= General_Java_ErrorCode_Begin && code <= General_Java_ErrorCode_End) {
                language = AnalyzerLanguage.Java;
                return AnalyzerType.General;
            }

            if (code >= General_Kotlin_ErrorCode_Begin && code <= General_Kotlin_ErrorCode_End) {
                language = AnalyzerLanguage.Kotlin;
                return AnalyzerType.General;
            }

            if (code >= General_ECMAScript_ErrorCode_Begin && code <= General_ECMAScript_ErrorCode_End) {
                language = AnalyzerLanguage.ECMAScript;
                return AnalyzerType.General;
            }

            if (code >= General_Go_ErrorCode_Begin && code <= General_Go_ErrorCode_End) {
                language = AnalyzerLanguage.Go;
                return AnalyzerType.General;
            }

            if (code >= General_Python_ErrorCode_Begin && code <= General_Python_ErrorCode_End) {
                language = AnalyzerLanguage.Python;
                return AnalyzerType.General;
            }

            // Code 9 must be tested before the 1–39 block; otherwise it would be reported as a
            // C/C++ code instead of one for any language.
            if (code == 9) {
                language = AnalyzerLanguage.AnyEVBENORLanguage;
                return AnalyzerType.Unknown;
            }

            // Codes 1–39 belong to C/C++, but only code 4 names a category (Viva64). For example,
            // code 12 gives CCpp with Unknown.
            if (code >= 1 &&
                code <= 39) {
                language = AnalyzerLanguage.CCpp;
                return code == 4
                    ? AnalyzerType.Viva64
                    : AnalyzerType.Unknown; // Reserved code
            }

            // Codes 40–99 form blocks of ten per language. Each block fixes only the language and
            // leaves the category Unknown.
            if (code >= 40 &&
                code <= 49) {
                language = AnalyzerLanguage.Python;
                return AnalyzerType.Unknown;            
            }

            if (code >= 50 &&
                code <= 59) {
                language = AnalyzerLanguage.Cs;
                return AnalyzerType.Unknown;            
            }

            // Example: code 65 falls in 60–69, so the language is Java and the category is
            // Unknown.
            if (code >= 60 &&
                code <= 69) {
                language = AnalyzerLanguage.Java;
                return AnalyzerType.Unknown;
            }

            if (code >= 70 && 
                code <= 79) {
                language = AnalyzerLanguage.ECMAScript;
                return AnalyzerType.Unknown;
            }

            if (code >= 80 &&
                code <= 89) {
                language = AnalyzerLanguage.Go;
                return AnalyzerType.Unknown;
            }

            if (code >= 90 &&
                code <= 99) {
                language = AnalyzerLanguage.Kotlin;
                return AnalyzerType.Unknown;
            }

            //The rest of the codes below the Viva64 diapason are reserved for all languages
            if (code >= 0 &&
                code < Viva64_CCpp_ErrorCode_Begin) {
                // By this point codes 1–99 have all returned, so only code 0 reaches this branch.
                language = AnalyzerLanguage.AnyEVBENORLanguage;
                return AnalyzerType.Unknown;
            }
            
            // Negative codes and codes in gaps between the named ranges end here. The language is
            // reassigned explicitly even though it still holds its initial Unknown.
            language = AnalyzerLanguage.Unknown;
            return AnalyzerType.Unknown;
        }

        /// <summary>
        /// Category-only form of the integer overload; the language result is discarded.
        /// </summary>
        public static AnalyzerType GetAnalyzerType(int code) {
            return GetAnalyzerType(code, out _);
        } 
    }
}
