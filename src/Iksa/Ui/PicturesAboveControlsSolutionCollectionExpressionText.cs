namespace Iksa.Ui;

/// <summary>
/// Text table of the shoring module whose texts are not in the repository: each member that the
/// callers use serves an empty string.
/// </summary>
internal static class PicturesAboveControlsSolutionCollectionExpressionText
{
    internal static string SolutionTrCompatible => string.Empty;
    internal static string SolutionTrCritical => string.Empty;
    internal static string SolutionTrFalse => string.Empty;
    internal static string SolutionTrOK => string.Empty;
    internal static string SolutionTrTrue => string.Empty;
}
