/*
 * Flattens one ErrorInfo into a compact JSON record with public fields. Line hashes stand for the
 * code around the warning, and positions are grouped per file. ToJson serializes the instance with
 * a serializer kept per thread.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace BelraVex.ObmeRix.CommonTypes
{
    public sealed class RawJson
    {
        /// <summary>
        /// ThreadLocal gives each calling thread its own JsonSerializer instance, created on first
        /// use in that thread.
        /// </summary>
        public static readonly ThreadLocal<JsonSerializer> _jsonSerializer = new ThreadLocal<JsonSerializer>(() => new JsonSerializer());

        [JsonProperty("falseAlarm")]
        public bool FalseAlarm = false;

        [JsonProperty("level")]
        public uint Level = 0U;

        [JsonProperty("positions")]
        public CompactPosition[] Positions = new CompactPosition[0];

        [JsonProperty("prevLineHash")]
        public uint PrevLineHash = 0U;

        [JsonProperty("currLineHash")]
        public uint CurrLineHash = 0U;

        [JsonProperty("nextLineHash")]
        public uint NextLineHash = 0U;

        [JsonProperty("prevLine")]
        public string PrevLine = null;

        [JsonProperty("currLine")]
        public string CurrLine = null;

        [JsonProperty("nextLine")]
        public string NextLine = null;

        [JsonProperty("cwe")]
        public uint CWE = 0U;

        [JsonProperty("code")]
        public string Code = string.Empty;

        [JsonProperty("message")]
        public string Message = string.Empty;

        [JsonProperty("sastId")]
        public string SAST = string.Empty;

        [JsonProperty("projects")]
        public string Projects = string.Empty;

        public RawJson()
        { }

        public RawJson( ErrorInfo errorInfo )
        {
            this.Code = errorInfo.ErrorCode;
            this.Message = errorInfo.Message;
            this.FalseAlarm = errorInfo.FalseAlarmMark;
            this.Level = errorInfo.Level;
            // CodePrev, CodeCurrent and CodeNext go into the hash fields; the PrevLine, CurrLine
            // and NextLine text fields stay null.
            this.CurrLineHash = errorInfo.CodeCurrent;
            this.NextLineHash = errorInfo.CodeNext;
            this.PrevLineHash = errorInfo.CodePrev;
            this.Positions = ConvertToCompactPositionsArray(errorInfo);
            this.CWE = errorInfo.CweId;
            this.SAST = errorInfo.SastId;
            this.Projects = errorInfo.GetProjectsString();
        }

        public static CompactPosition[] ConvertToCompactPositionsArray(ErrorInfo errorInfo)
        {
            if (!errorInfo.Positions.Any())
            {
                return new CompactPosition[] { new CompactPosition(errorInfo.FileName, new List<int>() { errorInfo.LineNumber }) };
            }

            // Otherwise each key/value pair from GetCompactPositions becomes one entry, with the
            // key as the file and the value as its lines.
            var positions = SourceFilePositions.GetCompactPositions(errorInfo.Positions);

            return positions.Select(p => new RawJson.CompactPosition(p.Key, p.Value)).ToArray();
        }

        public string ToJson()
        {
            using ( StringWriter writer = new StringWriter() ) {
                _jsonSerializer.Value.Serialize(writer, this);
                return writer.ToString();
            }
        }

        public sealed class CompactPosition
        {
            [JsonProperty("file")]
            public string FilePath { get; private set; }

            [JsonProperty("lines")]
            public List<int> Lines { get; }

            public CompactPosition( string filePath, IEnumerable<int> lines )
            {
                this.FilePath = filePath;
                // Lines are copied into a new list, so later changes to the source sequence do not
                // reach this object.
                this.Lines = new List<int>(lines);
            }

            public void RemoveInvalidCharactersInPath()
            {
                // Replaces FilePath with the result of
                // PathUtils.GetPathWithoutReplacedInvalidCharacters and leaves Lines untouched.
                FilePath = PathUtils.GetPathWithoutReplacedInvalidCharacters(FilePath);
            }
        }
    }
}
