using System;

namespace BelraVex.ObmeRix.CommonTypes
{
    /// <summary>
    /// A file path and line pair; equality uses the platform's path comparison, so on
    /// case-insensitive systems "A.cs" and "a.cs" at the same line are equal.
    /// </summary>
    public sealed class SourceFilePosition
    {
        /// <summary>
        /// File where an error was found.
        /// </summary>
        public string FilePath { get; }

        /// <summary>
        /// Number of line in source file where an error was found.
        /// </summary>
        public int LineNumber { get; }

        /// <summary>
        /// True if the mapped line number of the file is incorrect.
        /// </summary>
        public bool HasIncorrectMappedLineNumber { get; }

        public SourceFilePosition(string filePath, int lineNumber)
        {
            FilePath = filePath;
            LineNumber = lineNumber;
            // Any negative line number, not just -1, marks the mapping as incorrect; zero does
            // not.
            HasIncorrectMappedLineNumber = lineNumber <= -1;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (!(obj is SourceFilePosition other))
            {
                return false;
            }

            return LineNumber == other.LineNumber &&
                   String.Equals(FilePath, other.FilePath, EnvironmentUtils.OSDependentPathComparisonOption);
        }

        /// <summary>
        /// Hashes FilePath with the same path comparison that Equals uses, so equal positions hash
        /// alike; a null FilePath throws here.
        /// </summary>
        public override int GetHashCode()
        {
            return StringComparer.FromComparison(EnvironmentUtils.OSDependentPathComparisonOption).GetHashCode(FilePath) ^ LineNumber.GetHashCode();
        }

        public override string ToString()
        {
            // Strips every "|?|" marker before taking the file name, so the marker never reaches
            // the display text.
            string filePath = FilePath.Replace("|?|", String.Empty);

            // Falls back to the whole string when the path is not valid, because Path.GetFileName
            // could throw on it.
            string fileName = PathUtils.IsPathValid(filePath) ? System.IO.Path.GetFileName(filePath) : filePath;

            return String.Format("{0}({1})", fileName, this.LineNumber);
        }

		#region operators
		/// <summary>
		/// The reference check first makes two nulls equal without calling Equals on a null
		/// instance.
		/// </summary>
		public static bool operator ==(SourceFilePosition a, SourceFilePosition b)
        {
            if (ReferenceEquals(a, b))
            {
                return true;
            }

            if (a is null || b is null)
            {
                return false;
            }

            return a.Equals(b);
        }

        public static bool operator !=(SourceFilePosition a, SourceFilePosition b)
        {
            return !(a == b);
        }
        #endregion
    }
}
