/*
 * Base for report readers: a subclass parses the report into ErrorInfoAdapter items, and Read
 * wraps each item in an AnalyzerWarning on a worker task. The text source is a factory delegate,
 * so each parse opens a new reader; the path constructor's delegate opens a StreamReader on the
 * file.
 */
using BelraVex.PlogConverter;
using ObviTo.AnalyzerReport.Interfaces;
using ObviTo.AnalyzerWarning.Implementations;
using ObviTo.AnalyzerWarning.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ObviTo.AnalyzerReport.Implementations
{
	internal abstract class AnalyzerReportReader : IAnalyzerReportReader
	{
		private readonly Func<TextReader> newTextReaderCreator;

		protected abstract IEnumerable<ErrorInfoAdapter> ReadErrorInfoAdapters();

		protected TextReader CreateNewTextReader()
		{
			return newTextReaderCreator();
		}

		protected AnalyzerReportReader(string analyzerReportPath)
		{
			newTextReaderCreator = () => new StreamReader(analyzerReportPath);
		}

		protected AnalyzerReportReader(Func<TextReader> newTextReaderCreator)
		{
			this.newTextReaderCreator = newTextReaderCreator;
		}

		public IEnumerable<IAnalyzerWarning> Read()
		{
			return Read(CancellationToken.None);
		}

		public IEnumerable<IAnalyzerWarning> Read(CancellationToken cancellationToken)
		{
			Task<List<IAnalyzerWarning>> task = Task.Factory.StartNew
			(
				() => { return ReadErrorInfoAdapters().Select(e => new AnalyzerWarning.Implementations.AnalyzerWarning(e))
					.Cast<IAnalyzerWarning>().ToList(); }
			);

			// Cancelling the token only ends this wait, throwing OperationCanceledException; the
			// parsing task itself keeps running.
			task.Wait(cancellationToken);

			return task.Result;
		}
	}
}
