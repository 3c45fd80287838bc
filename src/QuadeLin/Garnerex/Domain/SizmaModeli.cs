/*
 * Holds a seepage model's data for JSON serialization: soil materials with permeability, unit
 * weights, compressibility and unsaturated parameters, and a model made of regions, boundary
 * conditions, wells, lines, water-level programs and settings. NaN marks a material value that was
 * not entered. JsonIgnore properties derive effective values from the stored ones: Ky falls back
 * to Kx, air entry falls back to a per-class default, and an unset source type becomes manual once
 * a valid k exists. Eksikler gathers messages for missing geometry, region material references
 * that are out of range or lack a valid k, and the absence of any fixed-head source.
 */
using System.Text.Json.Serialization;
using QuadeLin.Ortak;

namespace QuadeLin.Garnerex.Domain;

public sealed class ZeminMalzemesi
{
    public string Ad { get; set; } = uj.wa.gh();

    /// <summary>Malzemenin ana programdaki tabaka adı; boş olabilir.</summary>
    public string AnaProgramTabakasi { get; set; } = string.Empty;
    public double KxMs { get; set; } = double.NaN;
    public double KyMs { get; set; } = double.NaN;
    public double AnizotropiAcisiDerece { get; set; }
    public KKaynakTuru KaynakTuru { get; set; } = KKaynakTuru.Girilmedi;
    public string Kaynak { get; set; } = string.Empty;

    public double GamaDoygunKnM3 { get; set; } = double.NaN;

    /// <summary>Özgül depolama katsayısı Ss [1/m].</summary>
    public double OzgulDepolama1M { get; set; } = double.NaN;
    public double EtkinGozeneklilik { get; set; } = double.NaN;

    /// <summary>Nemli hacimsel ağırlık [kN/m³].</summary>
    public double GamaNemliKnM3 { get; set; } = double.NaN;
    public double EsKpa { get; set; } = double.NaN;
    public double Cc { get; set; } = double.NaN;
    public double Cr { get; set; } = double.NaN;
    public double E0 { get; set; } = double.NaN;
    public double OnKonsolidasyonKpa { get; set; } = double.NaN;

    /// <summary>Hava giriş değeri [kPa].</summary>
    public double HavaGirisKpa { get; set; } = double.NaN;

    /// <summary>
    /// This is left out of the JSON output when null.
    /// </summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public DoygunOlmayanParametreleri? DoygunOlmayan { get; set; }

    /// <summary>Emme çarpanı X; boşsa tanımsızdır.</summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public double? RenvefenEmmeCarpani { get; set; }

    /// <summary>Geçerli (sonlu, negatif olmayan) emme çarpanı, en fazla 1; aksi halde null.</summary>
    [JsonIgnore]
    public double? EtkinRenvefenEmmeCarpani
    {
        get
        {
            // For example, 1.4 gives 1.0, while -0.2, NaN or infinity give null.
            if (RenvefenEmmeCarpani is not { } v || !double.IsFinite(v) || v < 0) return null;
            return Math.Min(1.0, v);
        }
    }

    /// <summary>Hava giriş değeri tanımsız ya da negatifse zemin sınıfının varsayılanı kullanılır.</summary>
    [JsonIgnore]
    public double EtkinHavaGirisKpa =>
        double.IsNaN(HavaGirisKpa) || HavaGirisKpa < 0
            ? VarsayilanHavaGirisiKpa(ZeminSinifi) : HavaGirisKpa;

    /// <summary>Hava giriş değeri programın varsayılanından geliyorsa true.</summary>
    [JsonIgnore]
    public bool HavaGirisiProgramKabulu =>
        (double.IsNaN(HavaGirisKpa) || HavaGirisKpa < 0) && VarsayilanHavaGirisiKpa(ZeminSinifi) > 0;

    /// <summary>
    /// Classes other than silt and clay get 0. For them, EtkinHavaGirisKpa falls back to 0 and
    /// HavaGirisiProgramKabulu stays false.
    /// </summary>
    public static double VarsayilanHavaGirisiKpa(ZeminSinifi s) => s switch
    {
        ZeminSinifi.Silt => 7.355250,
        ZeminSinifi.Kil => 73.55250000000001,
        _ => 0
    };

    /// <summary>
    /// Zero, negative or NaN Kx all count as no permeability.
    /// </summary>
    [JsonIgnore]
    public bool KGecerli => !double.IsNaN(KxMs) && KxMs > 0;

    [JsonIgnore]
    public KKaynakTuru EtkinKaynakTuru =>
        KaynakTuru == KKaynakTuru.Girilmedi && KGecerli ? KKaynakTuru.Elle : KaynakTuru;

    public ZeminSinifi ZeminSinifi { get; set; } = ZeminSinifi.Bilinmiyor;
    public double InceOraniYuzde { get; set; } = double.NaN;
    public double PlastisiteIndisi { get; set; } = double.NaN;
    public double LikitLimit { get; set; } = double.NaN;
    public double D10Mm { get; set; } = double.NaN;

    public Dictionary<string, ParametreKaynagi> ParametreKaynaklari { get; set; } = new();

    /// <summary>
    /// Falls back to Kx when Ky is missing or not positive, so the result can still be NaN.
    /// </summary>
    [JsonIgnore]
    public double KyEtkinMs => !double.IsNaN(KyMs) && KyMs > 0 ? KyMs : KxMs;

    [JsonIgnore]
    public bool KullaniciKabulu
    {
        // This is true for manual or literature sources, including the manual source inferred by
        // EtkinKaynakTuru.
        get { var k = EtkinKaynakTuru; return k == KKaynakTuru.Elle || k == KKaynakTuru.Literatur; }
    }

    /// <summary>Kritik hidrolik eğim: (γdoygun − γw) / γw.</summary>
    [JsonIgnore]
    public double KritikEgim => double.IsNaN(GamaDoygunKnM3)
        ? double.NaN
        : (GamaDoygunKnM3 - 9.807) / 9.807;
}

public sealed class ParametreKaynagi
{
    public double Deger { get; set; }
    public string Metin { get; set; } = string.Empty;

    public string KayitKodu { get; set; } = string.Empty;
}

public sealed class SizmaModeli
{
    public string Ad { get; set; } = uj.wa.RM();
    public List<ZeminMalzemesi> Malzemeler { get; set; } = new();
    public KesitTanimi? Tanim { get; set; }

    /// <summary>Serbest çizilmiş dış sınır.</summary>
    public List<Ag.Nk> DisHat { get; set; } = new();

    /// <summary>
    /// A drawn outline counts only with at least 3 points; otherwise the first region's corners are
    /// used, and an empty list is returned when there are no regions.
    /// </summary>
    [JsonIgnore]
    public IReadOnlyList<Ag.Nk> EtkinDisHat =>
        DisHat.Count >= 3 ? DisHat : (Bolgeler.Count > 0 ? Bolgeler[0].Koseler : Array.Empty<Ag.Nk>());

    public List<MalzemeBolgesi> Bolgeler { get; set; } = new();
    public List<SinirKosulu> SinirKosullari { get; set; } = new();
    public List<Kuyu> Kuyular { get; set; } = new();
    public List<GecirimsizCizgi> GecirimsizCizgiler { get; set; } = new();
    public List<IcSabitYukCizgisi> IcSabitYukCizgileri { get; set; } = new();
    public List<SuSeviyesiProgrami> SeviyeProgramlari { get; set; } = new();
    public Ayarlar.HesapAyarlari Ayarlar { get; set; } = new();

    /// <summary>
    /// This is false when there are no regions, and false if any region has fewer than 3 corners.
    /// </summary>
    [JsonIgnore]
    public bool GeometriVar => Bolgeler.Count > 0 && Bolgeler.All(b => b.Koseler.Count >= 3);

    public List<string> Eksikler()
    {
        var liste = new List<string>();
        if (!GeometriVar) liste.Add(OrtakDil.C(uj.wa.RK()));
        for (int i = 0; i < Bolgeler.Count; i++)
        {
            var b = Bolgeler[i];
            // Region numbers in the messages are 1-based. An out-of-range material index is
            // reported instead of checking k.
            if (b.MalzemeIndeksi < 0 || b.MalzemeIndeksi >= Malzemeler.Count)
                liste.Add(OrtakDil.K(uj.wa.Rk(), i + 1));
            else if (!Malzemeler[b.MalzemeIndeksi].KGecerli)
                liste.Add(OrtakDil.K(uj.wa.RL(), i + 1, Malzemeler[b.MalzemeIndeksi].Ad));
        }
        // The message is added only when there is no fixed-head boundary condition, no internal
        // fixed-head line and no well with a water level.
        if (!SinirKosullari.Any(s => s.Tur == SinirTuru.SabitYuk) && IcSabitYukCizgileri.Count == 0
            && !Kuyular.Any(k => !double.IsNaN(k.SuKotuM)))
            liste.Add(OrtakDil.C(uj.wa.Rl()));
        return liste;
    }
}
