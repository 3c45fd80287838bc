namespace Iksa.Ui;

/// <summary>
/// Text table of the shoring module whose texts are not in the repository: each member that the
/// callers use serves an empty string.
/// </summary>
internal static class PicturesAboveControlsSolutionCollectionExpressionLanguage
{
    internal static string TrNotes => string.Empty;
}
