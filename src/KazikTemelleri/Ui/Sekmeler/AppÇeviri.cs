/*
 * Static, get-only properties with no fields or constructor, so reading one has no side effects
 * and needs no setup order. Callers pick a text by property name, and that name is compiled into
 * every reference, so renaming one means renaming each use.
 */
namespace KazikTemelleri.Ui.Sekmeler;

/// <summary>
/// Hidden text table of the pile module: its packed texts are in no file of this
/// repository, so every accessor serves an empty string.
/// </summary>
internal static class AppÇeviri
{
    /// <summary>
    /// Names are kept exactly as spelled, since every reference binds to that spelling. The entries
    /// run in case-insensitive alphabetical order, ungrouped names first.
    /// </summary>
    public static string BaglantCapraz => "";
    public static string BaglantiKat => "";
    public static string BaglantSds => "";
    public static string Bos => "";
    public static string BosKatYuk => "";
    public static string KazikMckKaynaklidir => "";
    /// <summary>
    /// Ozgun entries, still in alphabetical order; new ones belong in their sorted place.
    /// </summary>
    public static string OzgunBaslikOzet => "";
    public static string OzgunBzKuram => "";
    public static string OzgunCokluKarar => "";
    public static string OzgunFormul => "";
    public static string OzgunMtyKarari => "";
    public static string OzgunNettenKuram => "";
    public static string OzgunPentagonJ2 => "";
    public static string OzgunRijitVsTutarsizlik => "";
    public static string OzgunSiraCaprazOzdeger => "";
    public static string OzgunTurevRotasyon => "";
    public static string OzgunZarfHesaplanamadi => "";
    public static string OzgunZarfYok => "";
    /// <summary>
    /// Saglam entries, sorted the same way as the groups around them.
    /// </summary>
    public static string SaglamBaslikEn2 => "";
    public static string SaglamBaslikKapi => "";
    public static string SaglamBaslikNoKolon => "";
    public static string SaglamBaslikNoSds => "";
    public static string SaglamBeyanMain3 => "";
    public static string SaglamKaz0Kazığ => "";
    public static string SaglamKombinasyonMax => "";
    public static string SaglamMevcutKazik => "";
    public static string SaglamRadyeKaynak => "";
    public static string SaglamSifirKolon => "";
    public static string SaglamSifirSds => "";
    public static string SaglamUygun => "";
    public static string SaglamUygunDegil => "";
    /// <summary>
    /// TM entries, sorted the same way.
    /// </summary>
    public static string TMDerinlik => "";
    public static string TMEgriAtalet => "";
    public static string TMEgriBirlesik => "";
    public static string TMEgriKinematik => "";
    public static string TMEgriLineRmm => "";
    public static string TMEgriLineYMm => "";
    public static string TMEgriYanalKot => "";
    public static string TMEnBuyukVKapasite => "";
    public static string TMKesitKapasiteYarali => "";
    public static string TMOzetVTablo => "";
    public static string TMSatirKafMesnetli => "";
    public static string TMXMoment => "";
    /// <summary>
    /// Yanal entries, the last group, sorted the same way to the end of the class.
    /// </summary>
    public static string YanalBaslikEksenY => "";
    public static string YanalBaslikEsitsiz => "";
    public static string YanalBaslikVar => "";
    public static string YanalEgriBasligi => "";
    public static string YanalEgriLineXM => "";
    public static string YanalEgriSatiri => "";
    public static string YanalElDenge5 => "";
    public static string YanalElYatay => "";
    public static string YanalEtkiYok => "";
    public static string YanalH302 => "";
    public static string YanalKaynak => "";
    public static string YanalKazikYok => "";
    public static string YanalY0Denetim => "";
    public static string YanalYonteh => "";
}
