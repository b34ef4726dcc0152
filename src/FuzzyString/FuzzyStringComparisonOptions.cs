#region References
#endregion

namespace FuzzyString
{
    /// <summary>
    /// Not a [Flags] enum: values run 0, 1, 2..., so bitwise OR combinations collide with other
    /// members.
    /// </summary>
    public enum FuzzyStringComparisonOptions
    {
        /// <summary>
        /// Hamming distance is defined only for strings of equal length.
        /// </summary>
        UseHammingDistance, //See: http://en.wikipedia.org/wiki/Hamming_distance
        UseJaccardDistance, //See: http://en.wikipedia.org/wiki/Jaccard_index
        UseJaroDistance, //See: http://en.wikipedia.org/wiki/Jaro%E2%80%93Winkler_distance
        UseJaroWinklerDistance, //See: http://en.wikipedia.org/wiki/Jaro%E2%80%93Winkler_distance
        UseLevenshteinDistance, //See: http://en.wikipedia.org/wiki/Levenshtein_distance
        UseLongestCommonSubsequence, //See: https://en.wikipedia.org/wiki/Longest_common_subsequence_problem
        UseLongestCommonSubstring, //See https://en.wikipedia.org/wiki/Longest_common_substring_problem
        UseNormalizedLevenshteinDistance, //See: http://en.wikipedia.org/wiki/Levenshtein_distance#Normalization
        UseOverlapCoefficient, //See: http://en.wikipedia.org/wiki/Overlap_coefficient
        UseRatcliffObershelpSimilarity, //See: http://xlinux.nist.gov/dads/HTML/ratcliffObershelp.html
        UseSorensenDiceDistance, //See: http://en.wikipedia.org/wiki/Dice%27s_coefficient
        UseTanimotoCoefficient, //See: http://en.wikipedia.org/wiki/Jaccard_index#Generalized_Jaccard_similarity_and_distance
        CaseSensitive //Default is case insensitive.
    }
}
