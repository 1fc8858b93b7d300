/*
 * Reads a JSON report into ErrorInfoAdapter items, optionally using caller-supplied Newtonsoft
 * serializer settings; the path constructor leaves those settings null.
 */
using BelraVex.PlogConverter;
using System;
using System.Collections.Generic;
using System.IO;

namespace ObviTo.AnalyzerReport.Implementations
{
    internal class JsonReportReader : AnalyzerReportReader
    {
        readonly Newtonsoft.Json.JsonSerializerSettings _jsonSerializerSettings;

        internal JsonReportReader(string analyzerReportPath)
            : base(analyzerReportPath)
        { }

        internal JsonReportReader(Func<TextReader> newTextReaderCreator, Newtonsoft.Json.JsonSerializerSettings jsonSerializerSettings = null)
            : base(newTextReaderCreator)
        {
            _jsonSerializerSettings = jsonSerializerSettings;
        }

        protected override IEnumerable<ErrorInfoAdapter> ReadErrorInfoAdapters()
        {
            // Each call opens a new reader through the factory and disposes it when the method
            // returns.
            using (TextReader newTextReader = CreateNewTextReader())
            {
                return Utils.GetErrorsFromJsonFile(newTextReader, _jsonSerializerSettings);
            }
        }
    }
}
