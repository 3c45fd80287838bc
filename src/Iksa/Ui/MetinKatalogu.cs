namespace Iksa.Ui;

/// <summary>
/// Text table of the shoring module whose texts are not in the repository: each member that the
/// callers use serves an empty string.
/// </summary>
internal static class MetinKatalogu
{
    internal static string FontName(params object?[] degerler) => string.Empty;
    internal static string FotoOkunamadi(params object?[] degerler) => string.Empty;
    internal static string FotoSec(params object?[] degerler) => string.Empty;
    internal static string GoruntuDosyalari(params object?[] degerler) => string.Empty;
    internal static string GoruntuKaldirilamadiYeniyiKaldirIe(params object?[] degerler) => string.Empty;
    internal static string ImageJpeg(params object?[] degerler) => string.Empty;
    internal static string SitePhotoBoyut(params object?[] degerler) => string.Empty;
    internal static string UyariBaslik(params object?[] degerler) => string.Empty;
    internal static string YoketmeNotrEkleKaldir(params object?[] degerler) => string.Empty;
}
