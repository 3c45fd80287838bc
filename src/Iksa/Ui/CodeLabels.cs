namespace Iksa.Ui;

/// <summary>
/// Text table of the shoring module whose texts are not in the repository: each member that the
/// callers use serves an empty string.
/// </summary>
internal static class CodeLabels
{
    internal static string ChartFontName => string.Empty;
    internal static string PMBalancePoint => string.Empty;
    internal static string PMDemandBalancePoint => string.Empty;
    internal static string PMDemandPoint => string.Empty;
    internal static string PMDemandPureMoment => string.Empty;
    internal static string PMMAxis => string.Empty;
    internal static string PMMaximumCompression => string.Empty;
    internal static string PMMinimumCompression => string.Empty;
    internal static string PMNAxis => string.Empty;
    internal static string PMNeutralAxisDistance => string.Empty;
    internal static string PMNoInteractionCurve => string.Empty;
    internal static string PMOuterSeparator => string.Empty;
    internal static string PMPureMoment => string.Empty;
    internal static string PMPureTension => string.Empty;
    internal static string PMTonMetreUnit => string.Empty;
    internal static string PMTonUnit => string.Empty;
    internal static string TsTbe2018MnInteraction => string.Empty;
}
