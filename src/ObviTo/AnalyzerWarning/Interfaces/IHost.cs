/*
 * Reports the operating system and architecture of the host as strings.
 */
namespace ObviTo.AnalyzerWarning.Interfaces
{
    public interface IHost
                        {
                            string OS { get; }
                            string Arch {get;}
                        }
}
