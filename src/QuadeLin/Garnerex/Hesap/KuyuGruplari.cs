using QuadeLin.Garnerex.Ag;

namespace QuadeLin.Garnerex.Hesap;

/// <summary>
/// Kuyu grubunun girdisi.
/// </summary>
public sealed class KuyuGrubuTanimi
{
    /// <summary>
    /// Until set, this holds the enum's zero value, not an "unset" marker like the NaN defaults of
    /// the numeric inputs.
    /// </summary>
    private AkiferTuru tur;

    /// <summary>Akifer türü.</summary>
    public AkiferTuru Tur
    {
        get => tur;
        set => tur = value;
    }

    /// <summary>Kum sıkıştırma sabiti.</summary>
    public double KMs { get; set; } = double.NaN;

    /// <summary>Su kotu (m).</summary>
    public double SuKotuM { get; set; } = double.NaN;

    /// <summary>Taban kotu (m).</summary>
    public double TabanKotuM { get; set; } = double.NaN;

    /// <summary>Üst kot (m).</summary>
    public double UstKotuM { get; set; } = double.NaN;

    /// <summary>Depolanma katsayısı.</summary>
    public double Depolama { get; set; } = double.NaN;

    /// <summary>Etki yarıçapı (m).</summary>
    public double EtkiYaricapiM { get; set; } = double.NaN;

    /// <summary>Zaman (gün).</summary>
    public double ZamanGun { get; set; } = double.NaN;

    /// <summary>Plandaki kuyular.</summary>
    public List<PlanKuyusu> Kuyular { get; set; } = new();

    /// <summary>Kazı çökgeni.</summary>
    public List<Nk> KaziCokgeni { get; set; } = new();

    /// <summary>Tasarım mı?</summary>
    public bool Tasarim { get; set; }

    /// <summary>Hedef su kotu (m).</summary>
    public double HedefSuKotuM { get; set; } = double.NaN;

    /// <summary>Kuyu sayısı (tasarım için varsayılan 8).</summary>
    public int TasarimKuyuSayisi { get; set; } = 8;

    /// <summary>Kenardan uzaklık (m, varsayılan 1.5).</summary>
    public double TasarimKenarUzakligiM { get; set; } = 1.5;

    /// <summary>Çember yarıçapı (m, varsayılan 0.15).</summary>
    public double TasarimYaricapM { get; set; } = 0.15;

    /// <summary>Sınır türü (tasarım için).</summary>
    public SinirTuruPlan SinirTuru { get; set; }

    /// <summary>Sınır başlangıcı (tasarım için).</summary>
    public Nk SinirA { get; set; }

    /// <summary>Sınır ucu (tasarım için).</summary>
    public Nk SinirB { get; set; }
}

/// <summary>
/// Tek bir kuyunun hesap özeti.
/// </summary>
public sealed record KuyuSonucu(
    string Ad,
    double XM,
    double YM,
    double DebiLs,
    double DusumM,
    double KapasiteLs,
    bool Kurur);

/// <summary>
/// One named control point with its plan coordinates and drawdown, in metres.
/// </summary>
public sealed record KontrolNoktasi(
    string Ad,
    double XM,
    double YM,
    double DusumM);

/// <summary>
/// Kuyu grubu hesabının tüm çıktısı.
/// </summary>
public sealed class KuyuGrubuSonucu
{
    private readonly List<string> notlar = new();

    private readonly List<KuyuSonucu> kuyular = new();

    private readonly List<KontrolNoktasi> kontrolNoktalari = new();

    /// <summary>False: eksik/yetersiz/hatalı girdi; <see cref="Notlar"/> neden olduğunu söyler.</summary>
    public bool Basarili { get; set; }

    /// <summary>
    /// There is no setter and the field is readonly, so this list is never null and never replaced;
    /// callers add notes to this same instance.
    /// </summary>
    public List<string> Notlar => notlar;

    /// <summary>
    /// Per-well results are filled by adding to this shared list rather than by assigning a new
    /// one.
    /// </summary>
    public List<KuyuSonucu> Kuyular => kuyular;

    /// <summary>
    /// Like Kuyular, this exposes the one live list, so entries added by any caller stay in the
    /// result.
    /// </summary>
    public List<KontrolNoktasi> KontrolNoktalari => kontrolNoktalari;

    /// <summary>Hedef düşüm (m).</summary>
    public double HedefDusumM { get; set; } = double.NaN;

    /// <summary>En az kazı düşümü (m).</summary>
    public double EnAzKaziDusumuM { get; set; } = double.NaN;

    /// <summary>En az kazı düşümü hedef düşüme ulaştı mı?</summary>
    public bool HedefSaglandi =>
        !double.IsNaN(HedefDusumM)
        && !double.IsNaN(EnAzKaziDusumuM)
        && EnAzKaziDusumuM >= HedefDusumM - 1e-6;

    /// <summary>
    /// Unlike the NaN defaults elsewhere in this class, this starts at 0, so a result that never
    /// sets it reads as zero flow rather than unknown.
    /// </summary>
    public double ToplamDebiLs { get; set; }

    /// <summary>Etki yarıçapı (m).</summary>
    public double EtkiYaricapiM { get; set; } = double.NaN;

    /// <summary>Etki yarıçapının nereden geldiği (rapor için).</summary>
    public string EtkiYaricapiKaynagi { get; set; } = string.Empty;

    /// <summary>Izgara başlangıcı X (m).</summary>
    public double X0 { get; set; }

    /// <summary>Izgara başlangıcı Y (m).</summary>
    public double Y0 { get; set; }

    /// <summary>Izgara adımı (m).</summary>
    public double Adim { get; set; }

    /// <summary>X yönü nokta sayısı.</summary>
    public int Nx { get; set; }

    /// <summary>Y yönü nokta sayısı.</summary>
    public int Ny { get; set; }

    /// <summary>Izgara düğümlerindeki düşüm.</summary>
    public double[] Izgara { get; set; } = Array.Empty<double>();

    /// <summary>Izgaradaki en büyük düşüm (m).</summary>
    public double EnBuyukDusumM { get; set; }

    /// <summary>
    /// Eş düşüm eğrileri: düşüm değeri ve çizgi parçaları.
    /// </summary>
    public List<(double Dusum, List<(Nk Bas, Nk Bit)> Egriler)> EsDusumler { get; } = new();
}
