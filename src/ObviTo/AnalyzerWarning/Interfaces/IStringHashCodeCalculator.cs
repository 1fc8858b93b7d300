/*
 * Maps a string to a uint hash; the hashing rule is left to implementations.
 */
namespace ObviTo.AnalyzerWarning.Interfaces
{
    public interface IStringHashCodeCalculator
                                                {
                                                    uint Calculate(string stringContent);
                                                }
}
