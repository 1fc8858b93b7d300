/*
 * Describes the setup an analysis ran under: host and target platform details, the build
 * configuration name and an EVBENORVersion string.
 */
namespace ObviTo.AnalyzerWarning.Interfaces
{
    public interface IAnalysisConfiguration
                                {
                                    IHost Host { get; }
                                    ITarget Target { get; }
                                    string BuildConfiguration { get; }
                                    string EVBENORVersion { get; }
                                }
}
