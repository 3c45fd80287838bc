namespace Renvefen.Core;

public static partial class ModelSiniri
{
    // Hidden separators of the model-boundary note. Their texts are in no file of this repository,
    // so each serves an empty string.
    internal static string S2d5F => string.Empty;
    internal static string Gk2Fr => string.Empty;
    internal static string NokDig => string.Empty;
}
