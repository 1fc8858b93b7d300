/*
 * Contract for objects that expose an analysis configuration callers can both read and replace.
 */
namespace BelraVex.ObmeRix.CommonTypes
{
	public interface IAnalysisConfigurationContainable
	{
		AnalysisConfiguration AnalysisConfiguration { get; set; }
	}
}
