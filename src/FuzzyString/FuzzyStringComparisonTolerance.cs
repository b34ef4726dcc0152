/*
 * Names the tolerance levels a fuzzy string comparison can apply, including a Manual choice.
 */
#region References
#endregion

namespace FuzzyString
{
    public enum FuzzyStringComparisonTolerance
    {
        Strong,
        Normal,
        Weak,
        Manual
    }
}
