/*
 * Describes the target platform by operating system, architecture and ABI, all as strings.
 */
namespace ObviTo.AnalyzerWarning.Interfaces
{
    public interface ITarget
                        {
                            string OS { get; }
                            string Arch { get; }
                            string Abi { get; }
                        }
}
