/*
 * Exposes a common-types analysis configuration through the public IAnalysisConfiguration
 * interface. Host and Target wrappers are built once in the constructor, so replacing the wrapped
 * object's Host or Target later is not seen, while the string properties read through on every
 * access.
 */
using ObviTo.AnalyzerWarning.Internal;
using ObviTo.AnalyzerWarning.Interfaces;
using BelraVex.ObmeRix.CommonTypes;

namespace ObviTo.AnalyzerWarning.Implementations
{
	internal class AnalysisConfiguration : IAnalysisConfiguration
	{
		readonly BelraVex.ObmeRix.CommonTypes.AnalysisConfiguration _analysisConfiguration;
		readonly HostInternal _host;
		readonly TargetInternal _target;

		internal AnalysisConfiguration(BelraVex.ObmeRix.CommonTypes.AnalysisConfiguration analysisConfiguration)
        {
			_analysisConfiguration = analysisConfiguration;
			// Reading Host here makes a null configuration argument fail at construction.
			_host = new HostInternal(_analysisConfiguration.Host);
			_target = new TargetInternal(_analysisConfiguration.Target);
		}

		public IHost Host => _host;

		public ITarget Target => _target;

		public string BuildConfiguration => _analysisConfiguration.BuildConfiguration;

		public string EVBENORVersion => _analysisConfiguration.EVBENORVersion;

		internal class HostInternal : IHost
		{
			readonly Host _host;

			internal HostInternal(Host host)
			{
				_host = host;
			}

			public string OS => _host.OS;

			public string Arch => _host.Arch;
		}

		internal class TargetInternal : ITarget
		{
			readonly Target _target;

			internal TargetInternal(Target target)
			{
				_target = target;
			}

			public string OS => _target.OS;

			public string Arch => _target.Arch;

			public string Abi => _target.Abi;
		}
	}
}
