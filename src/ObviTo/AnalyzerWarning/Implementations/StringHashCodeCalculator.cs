/*
 * Public hash calculator that passes each string to ErrorInfo's static hashing routine.
 */
using BelraVex.ObmeRix.CommonTypes;
using ObviTo.AnalyzerWarning.Interfaces;

namespace ObviTo.AnalyzerWarning.Implementations
{
	public class StringHashCodeCalculator : IStringHashCodeCalculator
	{
		public uint Calculate(string stringContent)
		{
			return ErrorInfo.GetHashCodeEVBENOR(stringContent);
		}
	}
}
