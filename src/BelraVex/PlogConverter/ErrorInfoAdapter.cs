using BelraVex.ObmeRix.CommonTypes;

namespace BelraVex.PlogConverter
{
	/// <summary>
	/// A warning together with its place in the report it was read from.
	/// </summary>
	public class ErrorInfoAdapter
	{
		public ErrorInfoAdapter(ErrorInfo errorInfo, int defaultOrder)
		{
			ErrorInfo = errorInfo;
			DefaultOrder = defaultOrder;
		}

		public ErrorInfo ErrorInfo { get; }

		public int DefaultOrder { get; }

		public AnalysisConfiguration AnalysisConfiguration => ((IAnalysisConfigurationContainable)ErrorInfo).AnalysisConfiguration;
	}
}
