/*
 * Converts warnings between ErrorInfo objects and the two report formats. Plog files are XML
 * written and read element by element here, and JSON files are handled by JsonEvbenorReport.
 * Reading either format wraps each warning in an ErrorInfoAdapter whose DefaultOrder is its index
 * in the file, and saving unwraps the adapters back to ErrorInfo. The Plog writer and reader
 * mirror each other and use the ErrorInfo property names as element names, so renaming a property
 * changes the file format. The path checks choose a format from the file extension alone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using BelraVex.ObmeRix;
using BelraVex.ObmeRix.CommonTypes;
using Newtonsoft.Json;
using ObviTo.AnalyzerReport.Enums;

namespace BelraVex.PlogConverter
{
	/// <summary>
	/// Reads and writes the Plog (XML) and JSON report files.
	/// </summary>
	public static class Utils
	{
		/// <summary>
		/// Root of a Plog; it holds one DataTableNames.MessageTableName element per warning.
		/// </summary>
		public const string PlogRootNodeName = "NewDataSet";

		public static bool IsPlogAnalyzerReportFilePath(string path)
		{
			return HasExtension(path, LogRenderType.Plog);
		}

		public static bool IsJsonAnalyzerReportFilePath(string path)
		{
			return HasExtension(path, LogRenderType.JSON);
		}

		/// <summary>
		/// The extension is the one that the render type's Description gives.
		/// </summary>
		private static bool HasExtension(string path, LogRenderType logRenderType)
		{
			// Looks up the enum field's Description attribute by reflection on each call.
			// Path.GetExtension keeps the leading dot, so a Description without it never matches.
			string extension = typeof(LogRenderType).GetField(logRenderType.ToString()).GetCustomAttribute<DescriptionAttribute>().Description;
			// Only the last extension counts: report.plog.txt yields .txt and matches neither
			// format. Case is ignored only on Windows.
			return string.Equals(Path.GetExtension(path), extension, EnvironmentUtils.OSDependentPathComparisonOption);
		}

		/// <summary>
		/// Returns a finished list, so nothing reads from the text reader after this returns.
		/// </summary>
		public static List<ErrorInfoAdapter> GetErrorsFromJsonFile(TextReader textReader, JsonSerializerSettings jsonSerializerSettings)
		{
			// Disposing the JsonTextReader also closes textReader, because Newtonsoft's CloseInput
			// defaults to true.
			using (var jsonReader = new JsonTextReader(textReader))
			{
				JsonEvbenorReport report = JsonEvbenorReport.Deserialize(jsonReader, jsonSerializerSettings);
				// The Select index becomes DefaultOrder, so the first warning in the report gets
				// 0.
				return report.Warnings.Select((warning, index) => new ErrorInfoAdapter(report.WarningToErrorInfo(warning), index)).ToList();
			}
		}

		/// <summary>
		/// A report whose warnings carry no analysis configuration is written as version 3.
		/// </summary>
		public static void SaveErrorsToJsonFile(IEnumerable<ErrorInfoAdapter> errorInfoAdapters, string path)
		{
			// Materialized once so that Create and AddRange get the same list without enumerating
			// the adapters twice.
			List<ErrorInfo> errorInfos = errorInfoAdapters.Select(adapter => adapter.ErrorInfo).ToList();
			JsonEvbenorReport report = JsonEvbenorReport.Create(errorInfos);
			report.AddRange(errorInfos);
			report.ResetFormatToOldVersionIfAnalysisConfigsIsEmpty();

			// StreamWriter creates the file or overwrites an existing one. Disposing it flushes
			// the JSON before the method returns.
			using (var streamWriter = new StreamWriter(path))
			{
				report.Serialize(streamWriter);
			}
		}

		/// <summary>
		/// Each field is an element named after its ErrorInfo property; the positions are written
		/// by SourceFilePositions itself. The stream is closed when the report is written.
		/// </summary>
		public static void SaveErrorsToPlogFile(IEnumerable<ErrorInfoAdapter> errorInfoAdapters, Stream stream)
		{
			// CloseOutput makes disposing the XmlWriter close the caller's stream too. Indent only
			// changes the layout.
			using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings { Indent = true, CloseOutput = true }))
			{
				writer.WriteStartElement(PlogRootNodeName);
				foreach (ErrorInfo errorInfo in errorInfoAdapters.Select(adapter => adapter.ErrorInfo))
				{
					writer.WriteStartElement(DataTableNames.MessageTableName);
					writer.WriteElementString(nameof(ErrorInfo.AnalyzerType), errorInfo.AnalyzerType.ToString());
					writer.WriteElementString(nameof(ErrorInfo.ErrorCode), errorInfo.ErrorCode);
					writer.WriteElementString(nameof(ErrorInfo.Message), errorInfo.Message);
					writer.WriteElementString(nameof(ErrorInfo.FileName), errorInfo.FileName);
					// XmlConvert writes numbers and booleans independent of culture, as true or
					// false with no digit grouping. The reader parses them with the matching
					// XmlConvert methods.
					writer.WriteElementString(nameof(ErrorInfo.LineNumber), XmlConvert.ToString(errorInfo.LineNumber));
					writer.WriteElementString(nameof(ErrorInfo.Level), XmlConvert.ToString(errorInfo.Level));
					writer.WriteElementString(nameof(ErrorInfo.CodePrev), XmlConvert.ToString(errorInfo.CodePrev));
					writer.WriteElementString(nameof(ErrorInfo.CodeCurrent), XmlConvert.ToString(errorInfo.CodeCurrent));
					writer.WriteElementString(nameof(ErrorInfo.CodeNext), XmlConvert.ToString(errorInfo.CodeNext));
					writer.WriteElementString(nameof(ErrorInfo.CweId), XmlConvert.ToString(errorInfo.CweId));
					writer.WriteElementString(nameof(ErrorInfo.SastId), errorInfo.SastId);
					writer.WriteElementString(nameof(ErrorInfo.FalseAlarmMark), XmlConvert.ToString(errorInfo.FalseAlarmMark));
					writer.WriteElementString(nameof(ErrorInfo.Favorite), XmlConvert.ToString(errorInfo.Favorite));
					writer.WriteElementString(nameof(ErrorInfo.IsRetired), XmlConvert.ToString(errorInfo.IsRetired));
					writer.WriteElementString(nameof(ErrorInfo.TrialMode), XmlConvert.ToString(errorInfo.TrialMode));
					// Project names and analyzed files are both joined with ProjectsSeparator, and
					// SplitNames splits them with the same separator. An empty set writes an empty
					// element.
					writer.WriteElementString(nameof(ErrorInfo.ProjectNames), errorInfo.GetProjectsString());
					writer.WriteElementString(nameof(ErrorInfo.AnalyzedSourceFiles), string.Join(ErrorInfo.ProjectsSeparator, errorInfo.AnalyzedSourceFiles));
					// The wrapper element is written here and SourceFilePositions writes only its
					// contents, as IXmlSerializable requires. The reader looks for this same
					// element name.
					writer.WriteStartElement(nameof(ErrorInfo.Positions));
					((IXmlSerializable)errorInfo.Positions).WriteXml(writer);
					writer.WriteEndElement();
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Reads every DataTableNames.MessageTableName element in document order; a field whose
		/// element is missing keeps its default. The report hash is the library's hash of the
		/// document's text.
		/// </summary>
		public static List<ErrorInfoAdapter> GetErrorsFromXml(out string reportHash, XmlDocument xmlDocument, List<ErrorInfoAdapter> filteredOutErrorInfoAdapters)
		{
			// Hashes the whole document before any row is read and stores the uint as decimal
			// text.
			reportHash = ErrorInfo.GetHashCodeEVBENOR(xmlDocument.OuterXml).ToString();

			var errorInfoAdapters = new List<ErrorInfoAdapter>();
			// GetElementsByTagName finds rows at any depth in document order, and that order
			// becomes DefaultOrder.
			foreach (XmlElement row in xmlDocument.GetElementsByTagName(DataTableNames.MessageTableName))
			{
				// A missing element leaves its field at the default. An element whose text cannot
				// be parsed makes Enum.Parse or XmlConvert throw, which aborts the whole read.
				var errorInfo = new ErrorInfo
				{
					AnalyzerType = GetField(row, nameof(ErrorInfo.AnalyzerType), Enum.Parse<AnalyzerType>, AnalyzerType.Unknown),
					ErrorCode = GetField(row, nameof(ErrorInfo.ErrorCode), text => text, string.Empty),
					Message = GetField(row, nameof(ErrorInfo.Message), text => text, string.Empty),
					FileName = GetField(row, nameof(ErrorInfo.FileName), text => text, string.Empty),
					LineNumber = GetField(row, nameof(ErrorInfo.LineNumber), XmlConvert.ToInt32, 0),
					Level = GetField(row, nameof(ErrorInfo.Level), XmlConvert.ToUInt32, 0U),
					CodePrev = GetField(row, nameof(ErrorInfo.CodePrev), XmlConvert.ToUInt32, 0U),
					CodeCurrent = GetField(row, nameof(ErrorInfo.CodeCurrent), XmlConvert.ToUInt32, 0U),
					CodeNext = GetField(row, nameof(ErrorInfo.CodeNext), XmlConvert.ToUInt32, 0U),
					CweId = GetField(row, nameof(ErrorInfo.CweId), XmlConvert.ToUInt32, 0U),
					SastId = GetField(row, nameof(ErrorInfo.SastId), text => text, string.Empty),
					FalseAlarmMark = GetField(row, nameof(ErrorInfo.FalseAlarmMark), XmlConvert.ToBoolean, false),
					Favorite = GetField(row, nameof(ErrorInfo.Favorite), XmlConvert.ToBoolean, false),
					IsRetired = GetField(row, nameof(ErrorInfo.IsRetired), XmlConvert.ToBoolean, false),
					TrialMode = GetField(row, nameof(ErrorInfo.TrialMode), XmlConvert.ToBoolean, false),
					ProjectNames = GetField(row, nameof(ErrorInfo.ProjectNames), SplitNames, new SortedSet<string>()),
					AnalyzedSourceFiles = GetField(row, nameof(ErrorInfo.AnalyzedSourceFiles), SplitNames, new SortedSet<string>()),
				};

				// The XmlElement indexer returns the first child element with that name, or null.
				XmlElement positions = row[nameof(ErrorInfo.Positions)];
				if (positions != null)
				{
					using (XmlReader positionsReader = new XmlNodeReader(positions))
					{
						// A new XmlNodeReader starts before any node. MoveToContent places it on
						// the Positions element itself, which is where ReadXml expects to begin.
						positionsReader.MoveToContent();
						((IXmlSerializable)errorInfo.Positions).ReadXml(positionsReader);
					}
				}

				// Count is taken before Add, so rows are numbered 0, 1, 2 in document order.
				errorInfoAdapters.Add(new ErrorInfoAdapter(errorInfo, errorInfoAdapters.Count));
			}

			return errorInfoAdapters;
		}

		private static T GetField<T>(XmlElement row, string fieldName, Func<string, T> parse, T missingValue)
		{
			XmlElement field = row[fieldName];
			// An empty element passes an empty string to parse, so for example an empty LineNumber
			// throws instead of defaulting to 0.
			return field == null ? missingValue : parse(field.InnerText);
		}

		private static SortedSet<string> SplitNames(string names)
		{
			// RemoveEmptyEntries turns an empty element into an empty set and drops blanks such as
			// the gap in A||B. The SortedSet sorts and removes duplicates, so B|A|B gives {A, B}.
			return new SortedSet<string>(names.Split(ErrorInfo.ProjectsSeparator, StringSplitOptions.RemoveEmptyEntries));
		}
	}
}
