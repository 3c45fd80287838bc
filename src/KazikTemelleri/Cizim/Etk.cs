namespace KazikTemelleri.Cizim;

/// <summary>
/// Hidden text table of the pile module: its packed texts are in no file of this
/// repository, so every accessor serves an empty string.
/// </summary>
internal static class Etk
{
    public static string Adet => "";
    public static string AralikOrani => "";
    public static string Ayrac => "";
    public static string Bolu => "";
    public static string Boy => "";
    public static string BuSeviyedeSonlandir => "";
    public static string Cap => "";
    public static string Cm => "";
    public static string Cm2 => "";
    public static string DahaFazla => "";
    public static string Derece => "";
    public static string Derinlik => "";
    public static string DikmeKesiti => "";
    public static string Etiket => "";
    public static string F => "";
    public static string F0 => "";
    public static string HalkaHesaplanan => "";
    public static string IkincilEleman => "";
    public static string INKLUZYON_ADET => "";
    public static string InkluzyonCap => "";
    public static string InkluzyonMetre => "";
    public static string KademeBoyu => "";
    public static string KademeKot => "";
    public static string Kalin => "";
    public static string KazikBoyu => "";
    public static string KazikSonSabit => "";
    public static string Kot => "";
    public static string KotAyrac => "";
    public static string Metre => "";
    public static string MetreSonu => "";
    public static string MinAralik => "";
    public static string OlcekSonu => "";
    public static string OlcekYazi => "";
    public static string ParantezKapa => "";
    public static string Ripa => "";
    public static string TasimaUc => "";
    public static string ToLine => "";
    public static string Toplam => "";
    public static string Tur => "";
    public static string YerAlti => "";
}
