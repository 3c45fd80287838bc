// Hidden text class ModelDiller: the code reads its texts through coded accessors whose
// data is in no file of this repository, so every accessor serves an
// empty string.
namespace VeriRaporu;

/// <summary>
/// Holds only static, expression-bodied string properties with no backing fields. Reading any of
/// them needs no setup and cannot throw.
/// </summary>
internal static class ModelDiller
{
    /// <summary>
    /// Each getter here returns the same value, string.Empty. Texts from different properties
    /// therefore compare equal, and a Length &gt; 0 check treats every one as absent.
    /// </summary>
    public static string BelirsizDeger => string.Empty;
    public static string BosAciklmaZeminDerinligi => string.Empty;
    public static string ElleAlinanNumune => string.Empty;
    public static string IncelmisCidarliSpt => string.Empty;
    public static string IpucuNumunelerSekmesi => string.Empty;
    public static string KaliteSinifiA => string.Empty;
    public static string KaliteSinifiB => string.Empty;
    public static string KaliteSinifiC => string.Empty;
    public static string KaliteSinifiD => string.Empty;
    public static string KarotNumunesi => string.Empty;
    public static string KumePyAaciklama => string.Empty;
    public static string Labelaciklama => string.Empty;
    public static string NumuneDondurmeSayisi => string.Empty;
    /// <summary>
    /// NumuneKategoriA, NumuneKategoriB and NumuneKategoriU, like KaliteSinifiA to KaliteSinifiD
    /// above, are separate properties. Code that picks one of them by case still gets the same text
    /// back.
    /// </summary>
    public static string NumuneKategoriA => string.Empty;
    public static string NumuneKategoriB => string.Empty;
    public static string NumuneKategoriU => string.Empty;
    public static string NumunelerSayfa2 => string.Empty;
    public static string NumunelerSekmesi => string.Empty;
    public static string SeciliyiSil => string.Empty;
    public static string SegAlinmadi => string.Empty;
    public static string SegKalita => string.Empty;
    public static string SegNumuneSinifi => string.Empty;
    public static string SegNumuneTuru => string.Empty;
    public static string SegSiraNo => string.Empty;
    public static string SegTarih => string.Empty;
    public static string SegUstSinirM => string.Empty;
    public static string SerbestKayit => string.Empty;
    public static string SinifAlfabe => string.Empty;
    public static string SporCantasiNumunesi => string.Empty;
    public static string SptKaydiYok => string.Empty;
    public static string SptdenNumuneUret => string.Empty;
    public static string SptdenUret => string.Empty;
    public static string UdSpt => string.Empty;
}
