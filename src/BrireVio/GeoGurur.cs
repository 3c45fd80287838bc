using QuadeLin.Ortak;

namespace BrireVio;

/// <summary>
/// Programın klasörleri: kullanıcı kökü (<see cref="OrtakKullaniciKoku"/>) altındaki ayar, şablon
/// ve çalışma klasörleri ile kurulum klasöründeki şablonlar. Kurulumdaki şablon her zaman
/// kullanıcının aynı adlı kopyasından önce gelir.
/// </summary>
public static class GeoGurur
{
    public static string Conf => OrtakKullaniciKoku.Conf;
    public static string Sablonlar => OrtakKullaniciKoku.Sablonlar;

    /// <summary>Kurulumla gelen şablonların klasörü.</summary>
    public static string KurulumSablonlari => Path.Combine(AppContext.BaseDirectory, "Templates");

    /// <summary>Açılışta yapılan son eski-kök taşımasının sonucu; taşıma yapılmadıysa null.</summary>
    public static OrtakKullaniciKoku.TasimaSonucu? SonTasima { get; private set; }

    /// <summary>
    /// Açılış hazırlığı: alt klasörleri kurar, eski köklerdeki ayar ve şablonları bir kez taşır ve
    /// geçici klasördeki <paramref name="gun"/> günden eski dosyaları siler.
    /// </summary>
    public static void AcilistaHazirla(int gun)
    {
        OrtakKullaniciKoku.AltKlasorleriKur();
        var tasima = OrtakKullaniciKoku.EskiKoklerdenTasi();
        SonTasima = tasima.Yapildi ? tasima : null;
        var sinir = DateTime.Now.AddDays(-gun);
        if (!Directory.Exists(OrtakKullaniciKoku.Temp)) return;
        foreach (var yol in Directory.EnumerateFileSystemEntries(OrtakKullaniciKoku.Temp))
        {
            try
            {
                if (File.GetLastWriteTime(yol) >= sinir) continue;
                if (Directory.Exists(yol)) Directory.Delete(yol, true);
                else File.Delete(yol);
            }
            catch (Exception)
            {
                // Kullanımdaki geçici dosya kalır; bir sonraki açılışta yeniden denenir.
            }
        }
    }

    /// <summary>Şablonun kullanılacak yolu: kurulumdaki varsa o, yoksa kullanıcı şablon klasöründeki.</summary>
    public static string SablonYolu(string ad)
    {
        string kurulum = Path.Combine(KurulumSablonlari, ad);
        return File.Exists(kurulum) ? kurulum : Path.Combine(Sablonlar, ad);
    }

    /// <summary>Adı (ya da yolunun dosya adı) kurulumla gelen bir şablonun adı mı?</summary>
    public static bool KurulumSablonuMu(string? adVeyaYol) =>
        !string.IsNullOrWhiteSpace(adVeyaYol) && File.Exists(Path.Combine(KurulumSablonlari, Path.GetFileName(adVeyaYol)));

    /// <summary>Kullanıcı şablon klasöründe, kurulumdaki aynı adlı şablonun gölgesinde kalan kopyalar.</summary>
    public static List<string> GolgedeKalanKopyalar(IEnumerable<string> adlar) =>
        adlar.Where(ad => KurulumSablonuMu(ad) && File.Exists(Path.Combine(Sablonlar, ad))).ToList();

    /// <summary>
    /// Klasöre kopyalanacak özel şablon için kurulum şablonlarıyla ve klasördeki dosyalarla
    /// çakışmayan bir ad: gerekirse adın sonuna " (2)", " (3)" … eklenir.
    /// </summary>
    public static string OzelSablonAdi(string klasor, string kaynakYol)
    {
        string ad = Path.GetFileNameWithoutExtension(kaynakYol);
        string uzanti = Path.GetExtension(kaynakYol);
        string aday = ad + uzanti;
        for (int i = 2; KurulumSablonuMu(aday) || File.Exists(Path.Combine(klasor, aday)) && !SameFile(Path.Combine(klasor, aday), kaynakYol); i++)
            aday = $"{ad} ({i}){uzanti}";
        return aday;
    }

    private static bool SameFile(string a, string b) =>
        string.Equals(Path.GetFullPath(a), Path.GetFullPath(b), StringComparison.OrdinalIgnoreCase);

    /// <summary>Bir projenin çalışma klasörü (önbellek altında, kimliğe göre); yoksa kurulur.</summary>
    public static string CalismaKlasoru(string kimlik)
    {
        string klasor = Path.Combine(OrtakKullaniciKoku.Onbellek, TemizAd(kimlik));
        Directory.CreateDirectory(klasor);
        return klasor;
    }

    /// <summary>Dosya adında geçersiz karakterleri alt çizgiyle değiştirir.</summary>
    public static string TemizAd(string ad)
    {
        var gecersiz = Path.GetInvalidFileNameChars();
        var temiz = new string((ad ?? string.Empty).Select(c => gecersiz.Contains(c) ? '_' : c).ToArray()).Trim();
        return temiz.Length == 0 ? "_" : temiz;
    }
}
