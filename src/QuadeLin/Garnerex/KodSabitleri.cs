// Codes and texts of the seepage module. Option codes come from
// the option table (AyarKaydi, whose codes are read from the hidden table uj.wa); codes that the code
// needs as compile-time constants (switch arms, `is` patterns) hold their own name. Texts are in no
// file of this repository and are empty.
namespace QuadeLin.Garnerex;

/// <summary>Akış rejimi kodları (<see cref="Ayarlar.AyarKaydi.AkisRejimi"/> seçenekleri).</summary>
public static class AkisRejimi
{
    /// <summary>
    /// Kararlı akış, serbest yüzeyle: sızma yüzlü kesitlerin rejimi (KesitUretici sızma yüzünde
    /// serbest yüzeye geçer; baraj örnekleri bu rejimle kurulur).
    /// </summary>
    public static string Doymus => uj.wa.jC();
    public static string Kapali => uj.wa.jO();
    /// <summary>Serbest yüzeyli kararlı akış.</summary>
    public static string Sabit => uj.wa.jC();
    /// <summary>Zamana bağlı akış.</summary>
    public static string DarcyGenisletilmis => uj.wa.Fh();
}

/// <summary>Düşürme oturması yöntem kodları.</summary>
public static class GarnerexMotoru
{
    public const string YontemYok = "YontemYok";
    public const string YontemElastik = "YontemElastik";
    public const string YontemKonsolidasyon = "YontemKonsolidasyon";
    public const string YontemHibrit = "YontemHibrit";
}

/// <summary>USCS ön sembolleri.</summary>
internal static class UygulamaModUlu
{
    public const string YarisIslak = "YarisIslak";
    public const string YarımIslak = "YarımIslak";
}

internal static class Dil
{
    public const string DzPsKodu = "DzPsKodu";

    internal static class Varsayilan
    {
        public static string tq() => string.Empty;
        public static string tp() => string.Empty;
        public static string tQ() => string.Empty;
        public static string tP() => string.Empty;
        public static string bW() => string.Empty;
        public static string Px() => string.Empty;
        public static string Cz() => string.Empty;
        public static string Bv() => string.Empty;
    }
}

/// <summary>Ayar satırlarının metinleri; iki kod seçenek tablosundan gelir.</summary>
internal static class AyarMetinleri
{
    /// <summary>Kabarma ölçütü: HYD (derinlik/oran) seçeneğinin kodu.</summary>
    public static string KabarmaHyd => uj.wa.DN();
    /// <summary>Serbest yüzeyli akış rejiminin kodu.</summary>
    public static string SerbestAkisRejimi => uj.wa.jC();
    public const string HydVerildigi = "";
    public const string DoygunVerildigi = "";
    public const string RenvefenEmmeCarpanOnEki = "";
    public const string RenvefenEmmeSonEkiTr = "";
    public const string RenvefenEmmeSonEkiEn = "";
    public const string RenvefenEmmeVerildigi = "";
    public const string Varsayilan = "";
    public const string MetreBirimi = "";
}

/// <summary>Anahtarla okunan metinler.</summary>
internal static class Dile
{
    public static readonly Sozluk TgOku = new();

    internal sealed class Sozluk
    {
        public string this[string anahtar] => string.Empty;
    }
}
