/*
 * Compares error records by their surrounding code and primary key, and keeps an ordered list of
 * file-and-line positions that can be written to and read from XML in a compact form.
 * SourceFilePositions wraps an IList and passes each list operation straight to it. WriteXml
 * groups runs of consecutive positions from the same file through GetCompactPositions into one
 * Position element per run, and ReadXml expands each such element back into one position per
 * listed line. Equality, hashing and ordering all walk the positions in list order, so the same
 * positions in a different order do not count as equal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

using Formatting = Newtonsoft.Json.Formatting;

// ReSharper disable All 

namespace BelraVex.ObmeRix.CommonTypes {
	#region Error info, positions

	/// <summary>
	/// Two records match only when their current, previous and next code are equal and their
	/// primary-key arrays are equal element by element.
	/// </summary>
	public class UniqueErrorInfoForVisualStudioPluginSuppressFilesCacheComparer : EqualityComparer<ErrorInfo> {
		public override bool Equals(ErrorInfo left, ErrorInfo right) {
			object[] leftPrimaryKey = DataTableUtils.GetPrimaryKey(left);
			object[] rightPrimaryKey = DataTableUtils.GetPrimaryKey(right);

			// Keys of different length fail here, before the loop, which also keeps the loop index
			// inside rightPrimaryKey.
			bool result = left.CodeCurrent == right.CodeCurrent && left.CodeNext == right.CodeNext && left.CodePrev == right.CodePrev && leftPrimaryKey.Length == rightPrimaryKey.Length;
			if (!result) {
				return false;
			}

			bool primaryKeyEquals = true;
			for (int i = 0; i < leftPrimaryKey.Length; i++) {
				// The loop does not stop at the first mismatch, but the &= keeps the result false
				// once any key pair differs.
				primaryKeyEquals &= leftPrimaryKey[i].Equals(rightPrimaryKey[i]);
			}
			return primaryKeyEquals;
		}

		public override int GetHashCode(ErrorInfo obj) {
			// Combines eleven fields with XOR, with LineNumber used as its own hash value.
			return obj.Level.GetHashCode()
				^ obj.AnalyzerType.GetHashCode()
				^ obj.CweId.GetHashCode()
				^ obj.LineNumber
				^ obj.CodeCurrent.GetHashCode()
				^ obj.CodeNext.GetHashCode()
				^ obj.CodePrev.GetHashCode()
				^ obj.ErrorCode.GetHashCode()
				^ obj.SastId.GetHashCode()
				^ obj.Message.GetHashCode()
				^ obj.FileName.GetHashCode();
		}
	}

	public sealed class SourceFilePositions : IList<SourceFilePosition>, IXmlSerializable, IComparable {
		const char LINE_SEPARATOR = ',';
		const string POSITION_ATTRIBUTE_NAME = "lines";
		public const string POSITION_NODE_NAME = "Position";
		const string POSITIONS_NODE_NAME = "Positions";

		/// <summary>
		/// The parameterless constructor starts with an empty List; the other constructor keeps the
		/// caller's list reference, so changes made through either are seen by both.
		/// </summary>
		IList<SourceFilePosition> _positions = new List<SourceFilePosition>();

		public SourceFilePositions() {
		}

		public SourceFilePositions(IList<SourceFilePosition> positions) {
			_positions = positions;
		}

		#region IList<SourceFilePosition>
		public SourceFilePosition this[int index] {
			get { return _positions[index]; }
			set { _positions[index] = value; }
		}

		public int Count {
			get { return _positions.Count; }
		}

		public bool IsReadOnly {
			get { return _positions.IsReadOnly; }
		}

		public void Add(SourceFilePosition item) {
			_positions.Add(item);
		}

		public void Clear() {
			_positions.Clear();
		}

		public bool Contains(SourceFilePosition item) {
			return _positions.Contains(item);
		}

		public void CopyTo(SourceFilePosition[] array, int arrayIndex) {
			_positions.CopyTo(array, arrayIndex);
		}

		public IEnumerator<SourceFilePosition> GetEnumerator() {
			return _positions.GetEnumerator();
		}

		public int IndexOf(SourceFilePosition item) {
			return _positions.IndexOf(item);
		}

		public void Insert(int index, SourceFilePosition item) {
			_positions.Insert(index, item);
		}

		public bool Remove(SourceFilePosition item) {
			return _positions.Remove(item);
		}

		public void RemoveAt(int index) {
			_positions.RemoveAt(index);
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return _positions.GetEnumerator();
		}
		#endregion
		#region IXmlSerializable
		XmlSchema IXmlSerializable.GetSchema() { return null; }
		void IXmlSerializable.ReadXml(XmlReader reader) {
			string[] lines = null;
			string currentNodeName = string.Empty;
			string nodeValue = string.Empty;

			// Turns the pending lines attribute and file text into one position per line number,
			// then clears both so the next element starts empty. For example, lines "3,7" with
			// text "a.cs" adds (a.cs, 3) and (a.cs, 7).
			void AddCurrentPositions() {
				// A missing lines attribute leaves lines null, which makes the element invalid.
				if (lines == null || !lines.Any()) {
					throw new XmlException(String.Format("Missing attribute '{0}'.", POSITION_ATTRIBUTE_NAME));
				}
				foreach (var line in lines) {
					if (!int.TryParse(line, out int lineNumber)) {
						throw new XmlException(String.Format("Invalid format of the '{0}' attribute value for the '{1}' element : {2}.",
							POSITION_ATTRIBUTE_NAME, POSITION_NODE_NAME, string.Join(LINE_SEPARATOR.ToString(), lines)));
					}

					_positions.Add(new SourceFilePosition(nodeValue, lineNumber));
				}
				nodeValue = string.Empty;
				lines = null;
			}

			// A self-closing Positions element has no children to read.
			if (reader.IsEmptyElement) {
				return;
			}

			while (reader.Read()) {
				if (reader.IsEmptyElement) {
					// A self-closing Position has an attribute but no text, so its positions get
					// the empty path left over from the last reset.
					if (reader.NodeType == XmlNodeType.Element && reader.Name.Equals(POSITION_NODE_NAME)) {
						lines = reader.GetAttribute(POSITION_ATTRIBUTE_NAME)?.Split(LINE_SEPARATOR);
						AddCurrentPositions();
					}

					currentNodeName = string.Empty;
					continue;
				}

				if (reader.NodeType == XmlNodeType.EndElement) {
					// The container's end tag ends reading and leaves the reader on that tag.
					if (reader.Name.Equals(POSITIONS_NODE_NAME)) {
						break;
					}

					// Positions with text are added at their end tag, after the Text node has set
					// nodeValue.
					if (currentNodeName.Equals(POSITION_NODE_NAME)) {
						AddCurrentPositions();
					}

					currentNodeName = string.Empty;
					continue;
				}

				if (reader.NodeType == XmlNodeType.Element) {
					// While an element is open, nested elements are skipped, so only the outermost
					// child is tracked.
					if (!string.IsNullOrEmpty(currentNodeName)) {
						continue;
					}

					currentNodeName = reader.Name;
					if (currentNodeName.Equals(POSITION_NODE_NAME)) {
						lines = reader.GetAttribute(POSITION_ATTRIBUTE_NAME)?.Split(LINE_SEPARATOR);
					}
					continue;
				}

				if (reader.NodeType == XmlNodeType.Text && currentNodeName.Equals(POSITION_NODE_NAME)) {
					nodeValue = reader.Value;
				}
			}
		}

		/// <summary>
		/// Only neighbouring positions merge, using the OS-dependent path comparison. For example,
		/// a:1, a:4, b:2, a:9 gives a{1,4}, b{2}, a{9}, because a path that comes back after
		/// another path starts a new group.
		/// </summary>
		public static IEnumerable<KeyValuePair<string, List<int>>> GetCompactPositions(IList<SourceFilePosition> positions) {
			List<KeyValuePair<string, List<int>>> compactPositions = new List<KeyValuePair<string, List<int>>>();

			foreach (var position in positions) {
				if (!compactPositions.Any() || !String.Equals(compactPositions[compactPositions.Count - 1].Key, position.FilePath, EnvironmentUtils.OSDependentPathComparisonOption)) {
					compactPositions.Add(new KeyValuePair<string, List<int>>(position.FilePath, new List<int> { position.LineNumber }));
					continue;
				}
				compactPositions[compactPositions.Count - 1].Value.Add(position.LineNumber);
			}
			return compactPositions;
		}

		void IXmlSerializable.WriteXml(XmlWriter writer) {
			foreach (var position in GetCompactPositions(_positions)) {
				writer.WriteStartElement(POSITION_NODE_NAME);
				// Each group is written as a Position element with its line numbers joined by
				// commas and the path as text, which is the shape ReadXml parses.
				writer.WriteAttributeString(POSITION_ATTRIBUTE_NAME, String.Join(LINE_SEPARATOR.ToString(), position.Value));
				writer.WriteValue(position.Key);
				writer.WriteEndElement();
			}
		}

		#endregion
		#region Equals, ToString, GetHashCode, CompareTo
		public override bool Equals(object obj) {
			if (obj == null) {
				return false;
			}

			// This is a reference check, so an object compared with itself returns true without
			// walking the list.
			if (this == obj) {
				return true;
			}
			if (obj is SourceFilePositions other) {
				if (this.Count != other.Count) {
					return false;
				}
				for (int i = 0; i < this.Count; i++) {
					if (!this[i].Equals(other[i])) {
						return false;
					}
				}
				return true;
			}
			return false;
		}

		public override string ToString() {
			return string.Join<SourceFilePosition>("|", _positions);
		}

		public override int GetHashCode() {
			int hash = 1;
			// Starts at 1 and multiplies by 31 for each element, so order changes the hash and an
			// empty list hashes to 1.
			return _positions.Aggregate(hash, (oldVal, newVal) => oldVal * 31 + newVal.GetHashCode());
		}

		/// <summary>
		/// Ordering is lexicographic: at each index the path is compared first and then the line
		/// number. If one list is a prefix of the other, the shorter list sorts first, so [a:1]
		/// comes before [a:1, a:2].
		/// </summary>
		public int CompareTo(object obj) {
			if (this == obj) {
				return 0;
			}
			if (this == null) {
				return -1;
			}

			if (obj == null) {
				return 1;
			}

			var right = obj as SourceFilePositions;
			int minPositionsCount = Math.Min(this.Count, right.Count);

			for (int posIdx = 0; posIdx < minPositionsCount; posIdx++) {
				int compareResult = string.Compare(this[posIdx].FilePath, right[posIdx].FilePath, EnvironmentUtils.OSDependentPathComparisonOption);
				
				if (compareResult != 0) {
					return compareResult;
				}

				compareResult = this[posIdx].LineNumber.CompareTo(right[posIdx].LineNumber);

				if (compareResult != 0) {
					return compareResult;
				}
			}

			return this.Count.CompareTo(right.Count);
		}

		#endregion
	}

	#endregion
}
