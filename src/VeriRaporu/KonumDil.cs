// Hidden text class KonumDil: the code reads its texts through coded accessors whose
// data is in no file of this repository, so every accessor serves an
// empty string, except the KML style ids and GeoJSON geometry types that the exporter itself
// fixes (KonumDisari writes those ids and types as plain text), which take those values.
namespace VeriRaporu;

internal static class KonumDil
{
    public static string AlanAgiz => string.Empty;
    public static string AlanAlan => string.Empty;
    public static string AlanDerinlik => string.Empty;
    public static string AlanDogu => string.Empty;
    public static string AlanHatUzunlugu => string.Empty;
    public static string AlanKot => string.Empty;
    public static string AlanSonGarnerex => string.Empty;
    public static string AlanSondajlar => string.Empty;
    public static string AlanTur => string.Empty;
    public const string AlanTurParsel = "parsel";
    public const string AlanTurYapi = "yapi";
    public static string AlanTurYapiTek => string.Empty;
    public static string AlanUzunluk => string.Empty;
    public static string AlanYontem => string.Empty;
    public static string Ayrac => string.Empty;
    public const string Cizgi = "LineString";
    public const string Cokgen = "Polygon";
    public const string CukurTur = "cukur";
    public static string CukurTurTek => string.Empty;
    public const string KesitTur = "kesit";
    public static string KesitTurTek => string.Empty;
    public const string Nokta = "Point";
    public const string SerimTur = "serim";
    public static string SerimTurTek => string.Empty;
    public const string SondajTur = "sondaj";
}
