namespace BrireVio;

/// <summary>
/// Zemin incelemesi ve hesap kodunun ortak kullandigi sayisal yardimcilar.
/// </summary>
internal static partial class AnalysisMath
{
    /// <summary>
    /// Private, so fit results stay within AnalysisMath and its partial files.
    /// </summary>
    private sealed record LinearFit(double Slope, double Intercept, double R2);

    internal readonly record struct PlateNode(decimal X, decimal Y);
}
