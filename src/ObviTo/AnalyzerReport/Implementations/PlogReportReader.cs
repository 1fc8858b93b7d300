/*
 * Reads a Plog report by loading the whole text as an XML document and extracting ErrorInfoAdapter
 * items through Utils.
 */
using BelraVex.PlogConverter;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace ObviTo.AnalyzerReport.Implementations
{
    internal class PlogReportReader : AnalyzerReportReader
    {
        internal PlogReportReader(string analyzerReportPath)
            : base(analyzerReportPath)
        { }

        internal PlogReportReader(Func<TextReader> newTextReaderCreator)
            : base(newTextReaderCreator)
        { }

        protected override IEnumerable<ErrorInfoAdapter> ReadErrorInfoAdapters()
        {
            using (TextReader newTextReader = CreateNewTextReader())
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.Load(newTextReader);

                // The report hash output is discarded and no filtered-out list is requested, so
                // only the main items are returned.
                return Utils.GetErrorsFromXml(out string reportHash, xmlDocument, filteredOutErrorInfoAdapters: null);
            }
        }
    }
}
