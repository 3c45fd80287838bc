// Hidden text class ModelSabitleri: the code reads its texts through coded accessors whose
// data is in no file of this repository, so every accessor serves an
// empty string.
namespace VeriRaporu.Ui;

internal static class ModelSabitleri
{
    public static string DerinlikBicimi => string.Empty;
    public static string IpucuEtiketi => string.Empty;
    public static string IzgaraTablosu => string.Empty;
    public static string SegAciklama => string.Empty;
    public static string SegAlinmadi => string.Empty;
    public static string SegAltSinir => string.Empty;
    public static string SegAraCubuk => string.Empty;
    public static string SegKaliteSinifi => string.Empty;
    public static string SegKimlik => string.Empty;
    public static string SegNo => string.Empty;
    public static string SegNumuneSinifi => string.Empty;
    public static string SegNumuneTuru => string.Empty;
    public static string SegSekmeBasligi => string.Empty;
    public static string SegTarih => string.Empty;
    public static string SegUstSinir => string.Empty;
    public static string SilDugmesi => string.Empty;
    public static string SptKayitlariDondur => string.Empty;
    public static string VarsayilanYaziTipi => string.Empty;
}
