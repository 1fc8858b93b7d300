/*
 * Three answers for saving a modified log; Ask_Always is zero and so the default.
 */
namespace BelraVex.ObmeRix
{
    public enum SaveModifiedLogStates
    {
        Ask_Always,
        Yes,
        No
    }
}
