namespace QuadeLin.Korelasyon;

/// <summary>
/// Bir grubun sonucu: grup bilgisi + seçilebilir sonuç satırları.
/// </summary>
public sealed class GrupSonucu
{
    public GrupBilgi Bilgi { get; init; } = new GrupBilgi();
    /// <summary>
    /// Ozet reads only rows that are selected, in Tamam state and numeric; other rows stay in the
    /// list but are left out.
    /// </summary>
    public List<SonucSatiri> Satirlar { get; } = new();

    /// <summary>
    /// Sayısal sonucun birimi. Ör. qu için "kPa", Dr için "-".
    /// </summary>
    public string BirimMetni { get; set; } = "";

    /// <summary>Seçili, başarılı, sayısal satırların özeti.</summary>
    public AralikOzeti Ozet() =>
        AralikOzeti.Hesapla(Satirlar
            .Where(b => b.Secili && b.Durum == SonucDurumu.Tamam && b.Sayisal)
            .Select(b => b.Gosterim));
}

/// <summary>
/// Sayı listesi özeti: adet, alt değer, ortanca, üst değer.
/// </summary>
public readonly record struct AralikOzeti(int Adet, double Alt, double Ortanca, double Ust)
    : IEquatable<AralikOzeti>
{
    /// <summary>
    /// Sonlu değerleri sıralayıp özet çıkarır. Boş dizi için Adet 0, diğer
    /// alanlar NaN döner.
    /// </summary>
    public static AralikOzeti Hesapla(IEnumerable<double> degerler)
    {
        // Non-finite values are dropped before sorting, so NaN or infinity never reach the summary
        // and do not count in Adet.
        var liste = degerler.Where(double.IsFinite).OrderBy(deger => deger).ToList();
        // An odd count takes the middle element and an even count averages the two middle ones,
        // e.g. 1, 2, 4, 9 gives a median of 3.
        return liste.Count == 0
            ? new AralikOzeti(0, double.NaN, double.NaN, double.NaN)
            : new AralikOzeti(
                liste.Count,
                liste[0],
                liste.Count % 2 == 1
                    ? liste[liste.Count / 2]
                    : 0.5 * (liste[liste.Count / 2 - 1] + liste[liste.Count / 2]),
                liste[liste.Count - 1]);
    }
}

/// <summary>Bir hesap çalıştırmasının tüm çıktısı.</summary>
public sealed class HesapSonucu
{
    public HesapGirdisi Girdi { get; init; }
    public string Imza { get; init; } = "";
    /// <summary>
    /// Local clock time, taken when the object is built unless the initializer sets it.
    /// </summary>
    public DateTime Zaman { get; init; } = DateTime.Now;
    public List<TuretilenSatir> Turetilenler { get; } = new();
    public List<GrupSonucu> Gruplar { get; } = new();
    public List<UyariSatiri> Uyarilar { get; } = new();
    public List<(string, double)> KullaniciGirdileri { get; } = new();
    public int UygunSayisi { get; set; }
    public int HesaplananSayisi { get; set; }
}
