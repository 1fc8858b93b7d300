/*
 * Ranks diagnostic warnings and returns the ones with the highest weight. The constructor parses
 * each warning's code and looks up a base weight in a JSON table that the static constructor loads
 * once. It drops warnings with no weight or a zero weight, groups the rest by code and counts
 * them. GetBestWarnings then scales the shared Warning objects through a chain of multipliers and
 * sorts them by the final weight. Weights are changed in place, so each call to GetBestWarnings
 * applies every adjustment again on top of the earlier ones.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using BelraVex.ObmeRix.CommonTypes;
using ObviTo;

namespace BelraVex.ObmeRix
{
	public class BestWarningsManager
	{
		private class Warning
		{
			public ErrorInfo Info;
			public double Weight;

			public Warning(ErrorInfo info, double weight)
			{
				this.Info = info;
				this.Weight = weight;
			}
		}

		private Dictionary<int, List<Warning>> warningsDictionary = new Dictionary<int, List<Warning>>();

		private int warningTotals = 0;

		/// <summary>
		/// Maps each code to its base weight and is shared by all instances; codes not in it get 0
		/// and are left out.
		/// </summary>
		private static readonly Dictionary<int, int> _diagnosticNumberToWeights;

		private const double testCoefficient = 0.1;

		private const double level3Coefficient = 0.5;

		private const double level2Coefficient = 0.8;

		private const double spamWarningCoefficient = 0.9;

		private const double identicalDiagnosticsCoefficientSecondElement = 0.5;

		private const double identicalDiagnosticsCoefficient = 0.25;

		private const double firstSameLineCoefficient = 1.1;

		private const double sameLineCoefficient = 0.9;

		private const double distanceMultiLineCoefficient = 0.95;

		private const double acceptableSpamPercent = 0.1;

		public const int BestWarningsCountAfterFiltration = 10;

		/// <summary>
		/// These are matched as substrings of the lowercased file name, so a name such as
		/// "Latest.cs" also matches and is scaled by 0.1.
		/// </summary>
		private readonly List<string> TestAttributes = new List<string> { "test", "fact", "theory" };

		static BestWarningsManager()
		{
			_diagnosticNumberToWeights = JsonConvert
				.DeserializeObject<List<WarningFromJson>>(Encoding.UTF8.GetString(ObviToResources.BestWarningsDiagnosticsWeightsFile))
				.ToDictionary(x => x.Code, x => x.Weight);
		}

		public BestWarningsManager(IEnumerable<ErrorInfo> allWarnings)
		{
			if (allWarnings == null)
				return;

			foreach (var cur in allWarnings)
			{
				// The first character is removed after trimming, so "A123" gives 123, while an
				// empty, blank or non-numeric code gives -1 and is skipped.
				int curErrorCode = ConvertErrorCode(cur.ErrorCode);

				if (curErrorCode == -1)
					continue;

				var weight = GetDefaultWeight(curErrorCode);
				if(weight != 0)
				{
					if (warningsDictionary.ContainsKey(curErrorCode))
					{
						warningsDictionary[curErrorCode].Add(new Warning(cur, weight));
					}
					else
					{
						warningsDictionary.Add(curErrorCode, new List<Warning>() { new Warning(cur, weight) });
					}
					// This counts only the kept warnings and is the denominator for the spam
					// ratio.
					warningTotals++;
				}
			}
		}

		public List<ErrorInfo> GetBestWarnings(int count = BestWarningsCountAfterFiltration)
		{
			if (warningsDictionary.Count == 0)
				return new List<ErrorInfo>();

			WeightDetermine();

			// OrderByDescending is stable, so equal weights keep the dictionary's order; a count
			// above the total returns every warning.
			return warningsDictionary.SelectMany(e => e.Value).ToList()
				.OrderByDescending(e => e.Weight).Select(e => e.Info).Take(count).ToList();
		}

		private void WeightDetermine()
		{
			foreach (var list in warningsDictionary.Values)
			{
				foreach (var warning in list)
				{
					ChangeWeightTestWarnings(warning);
					ChangeWeightByLevelDiagnostic(warning);
				}
			}

			// The order matters: each step sorts or compares weights that the earlier steps have
			// already scaled.
			ChangeWeightSpamDiagnostic();
			ChangeWeightIdenticalDiagnostics();
			ChangeWeightSameLineWarnings();
			ChangeWeightMultiLineWarnings();
		}

		private void ChangeWeightTestWarnings(Warning warning)
		{
			string fileName = warning.Info.FileName.ToLower();

			foreach (var attribute in TestAttributes)
			{
				if (fileName.Contains(attribute))
				{
					warning.Weight *= testCoefficient;
					return;
				}
			}
		}

		private void ChangeWeightByLevelDiagnostic(Warning warning)
		{
			if (warning.Info.Level == 3)
			{
				warning.Weight *= level3Coefficient;
				return;
			}
			if (warning.Info.Level == 2)
			{
				warning.Weight *= level2Coefficient;
			}
		}

		private void ChangeWeightSpamDiagnostic()
		{
			foreach (var list in warningsDictionary.Values)
			{
				// For example, a code with 3 of 20 warnings has a ratio of 0.15, which is at least
				// 0.1, so each of its warnings is multiplied by 0.9.
				if (((double)list.Count / warningTotals) >= acceptableSpamPercent)
				{
					foreach (var elem in list)
					{
						elem.Weight *= spamWarningCoefficient;
					}
				}
			}
		}

		private void ChangeWeightIdenticalDiagnostics()
		{
			foreach (var list in warningsDictionary.Values)
			{
				if (list.Count > 1)
				{
					// The heaviest warning of a code keeps its weight, the second is halved and
					// the rest are quartered, so weights 10, 8 and 6 become 10, 4 and 1.5.
					var tempList = (from e in list orderby e.Weight descending select e).ToList();
					tempList[1].Weight *= identicalDiagnosticsCoefficientSecondElement;

					if (tempList.Count > 2)
					{
						for (var i = 2; i < tempList.Count; i++)
						{
							tempList[i].Weight *= identicalDiagnosticsCoefficient;
						}
					}
				}
			}
		}

		private void ChangeWeightSameLineWarnings()
		{
			// Warnings are grouped across all codes by line number alone, with no file path, so
			// equal line numbers in different files share a group.
			var dict = new Dictionary<int, List<Warning>>();

			foreach (var list in warningsDictionary.Values)
			{
				foreach (var elem in list)
				{
					if (dict.ContainsKey(elem.Info.LineNumber))
					{
						dict[elem.Info.LineNumber].Add(elem);
					}
					else
					{
						dict.Add(elem.Info.LineNumber, new List<Warning>() { elem });
					}
				}
			}

			foreach (var list in dict.Values)
			{
				if (list.Count <= 1)
					continue;

				// In each group of two or more, the heaviest warning is raised by 1.1 and each of
				// the others is multiplied by 0.9.
				var tempList = (from e in list orderby e.Weight descending select e).ToList();
				tempList[0].Weight *= firstSameLineCoefficient;

				for (var i = 1; i < tempList.Count; i++)
				{
					tempList[i].Weight *= sameLineCoefficient;
				}
			}
		}

		private void ChangeWeightMultiLineWarnings()
		{
			foreach (var list in warningsDictionary.Values)
			{
				foreach (var warning in list)
				{
					var listPositions = warning.Info.Positions;

					if (listPositions.Count <= 1)
						continue;

					var temp = listPositions.OrderBy(e => e.FilePath).ThenBy(e => e.LineNumber).ToList();
					if (!(temp[0].FilePath).Equals(temp[temp.Count - 1].FilePath))
					{
						warning.Weight *= distanceMultiLineCoefficient;
						continue;
					}

					if ((Math.Abs(temp[temp.Count - 1].LineNumber - temp[0].LineNumber)) > 15)
						warning.Weight *= distanceMultiLineCoefficient;
				}
			}

		}

		private int ConvertErrorCode(string errorCode)
		{
			if (string.IsNullOrWhiteSpace(errorCode))
			{
				return -1;
			}
			var temp = errorCode.Trim().Substring(1);
			int num;
			if (int.TryParse(temp, out num) == false)
			{
				return -1;
			}
			return num;
		}

		private int GetDefaultWeight(int diagnosticNumber)
		{
			if (_diagnosticNumberToWeights == null) 
				return 0;

			if (!_diagnosticNumberToWeights.TryGetValue(diagnosticNumber, out var weight))
				return 0;

			return weight;
		}

		class WarningFromJson
		{
			[JsonProperty("code")]
			public int Code { get; set; }

			[JsonProperty("weight")]
			public int Weight { get; set; }
		}
	}
}
