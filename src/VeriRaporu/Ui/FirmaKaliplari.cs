/*
 * Keeps one shared cache of firm-specific text templates, loaded through MetinKaliplari on the
 * first read of Kaliplar, with any load warning kept in YuklemeUyarisi.
 */
using VeriRaporu.Metin;

namespace VeriRaporu.Ui;

/// <summary>
/// Firmaya özel metin kalıpları — anahtar → kalıp sözlüğü; ilk erişimde yüklenir, her değişiklikte kaydedilir.
/// </summary>
public static class FirmaKaliplari
{
    private static Dictionary<string, string>? _kaliplar;
    private static string? _yuklemeUyarisi;

    public static Dictionary<string, string> Kaliplar => _kaliplar ?? (_kaliplar = Yukle());

    /// <summary>
    /// This stays null until a load has run.
    /// </summary>
    public static string? YuklemeUyarisi
    {
        get => _yuklemeUyarisi;
        private set => _yuklemeUyarisi = value;
    }

    private static Dictionary<string, string> Yukle()
    {
        var k = MetinKaliplari.FirmaYukle(null, out var uyari);
        YuklemeUyarisi = uyari;
        return k;
    }

    /// <summary>
    /// Each change is saved at once, and Sil saves only when the key existed.
    /// </summary>
    public static void Ayarla(string anahtar, string kalip) { Kaliplar[anahtar] = kalip; Kaydet(); }
    public static void Sil(string anahtar) { if (Kaliplar.Remove(anahtar)) Kaydet(); }
    public static void Kaydet() => MetinKaliplari.FirmaKaydet(Kaliplar, null);

    /// <summary>Kalıpları yeniden yükler.</summary>
    public static void Tazele() => _kaliplar = Yukle();
}
