/*
 * Declares importance levels with explicit values 0, 1 and 2 for low, normal and high.
 */
namespace VirtualMailer
{
    public enum OutlookImportance
    {
        olImportanceLow = 0,
        olImportanceNormal = 1,
        olImportanceHigh = 2
    }
}
