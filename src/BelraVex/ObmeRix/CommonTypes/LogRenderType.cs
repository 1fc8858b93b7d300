/*
 * Lists the report output kinds, each tagged through a Description attribute with the file-name
 * suffix that kind uses.
 */
using System.ComponentModel;

namespace BelraVex.ObmeRix.CommonTypes
{
    public enum LogRenderType
    {
        [Description(".html")] Html,
        [Description("")] FullHtml,
        /// <summary>
        /// Totals and TeamCity put a name part before .txt, so their outputs do not collide with
        /// the plain Txt file.
        /// </summary>
        [Description("_totals.txt")] Totals,
        [Description(".txt")] Txt,
        [Description(".csv")] Csv,
        [Description(".plog")] Plog,
        [Description(".tasks")] TaskList,
        [Description("_TeamCity.txt")] TeamCity,
        [Description(".sarif")] Sarif,
        [Description(".json")] JSON,
        [Description(".misra-compliance.html")] MisraCompliance,
        [Description(".gitlab.json")] GitLab,
        [Description(".defectdojo.json")] DefectDojo,
        [Description(".markdown")] Markdown
    }
}
