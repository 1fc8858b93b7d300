/*
 * Two help languages; English is declared first, so it is zero and the default.
 */
namespace BelraVex.ObmeRix
{
    public enum IntegratedHelpLanguage
    {
        English,
        Russian
    }
}
