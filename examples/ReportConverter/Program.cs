using ObviTo.AnalyzerReport.Implementations;
using ObviTo.AnalyzerReport.Interfaces;
using ObviTo.AnalyzerWarning.Interfaces;
using ObviTo.BestWarnings.Implementations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ReportConverter
{
	/// <summary>
	/// Reads a report, prints its warnings and its best warnings, and saves them all in the format
	/// that the output path's extension names (.plog or .json).
	/// </summary>
	internal static class Program
	{
		private static int Main(string[] args)
		{
			if (args.Length != 2)
			{
				Console.Error.WriteLine("usage: ReportConverter <input report> <output report>");
				return 2;
			}

			var factories = new AnalyzerReportWorkerFactories();
			IAnalyzerReportReader reader = factories.CreateReportReaderFactory().Create(args[0]);
			IAnalyzerReportSaver saver = factories.CreateReportSaverFactory().Create(args[1]);

			List<IAnalyzerWarning> warnings = reader.Read().ToList();
			Console.WriteLine("{0} warnings in {1}:", warnings.Count, args[0]);
			warnings.ForEach(Print);

			Console.WriteLine("Best warnings:");
			foreach (IAnalyzerWarning warning in new BestWarningsFilterFactory().Create(warnings).FilterBestWarnings())
			{
				Print(warning);
			}

			saver.SaveToFile(warnings);
			Console.WriteLine("Saved to {0}", args[1]);
			return 0;
		}

		private static void Print(IAnalyzerWarning warning)
		{
			Console.WriteLine("  {0} {1}({2}) level {3}: {4}", warning.ErrorCode, warning.FileName, warning.LineNumber, warning.Level, warning.Message);
		}
	}
}
