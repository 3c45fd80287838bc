#nullable enable

using System.Collections.Generic;

namespace Renvefen.Core;

/// <summary>
/// SLS (serviceability limit state) plastik zemin çivi ucu deplasmanı tahmini için
/// tabaka girdisi — BSTMR Madde 7.3.9.
/// </summary>
public sealed class SlsTahminGirdisi
{
    /// <summary>
    /// Tahmin clamps a negative H to 0 and rejects any H ≤ 1e-9 as invalid input.
    /// </summary>
    private double _h;
    /// <summary>Sığ aksın üzerindeki serbest kazı derinliği H [m].</summary>
    public double H
    {
        get => _h;
        set => _h = value;
    }

    /// <summary>
    /// Tahmin clamps a negative angle to 0 before converting to radians. At 45° tan α = 1, so δdef
    /// becomes 0; above 45° δdef turns negative.
    /// </summary>
    private double _alfa;
    /// <summary>Yüzeyin düşeyle yaptığı α açısı [derece].</summary>
    public double YuzDuseyAcisiDerece
    {
        get => _alfa;
        set => _alfa = value;
    }

    private SlsZeminSinifi? _sinif;
    /// <summary>Zemin sınıfı (BSTMR Tablo 2); null ise henüz seçilmedi.</summary>
    public SlsZeminSinifi? Sinif
    {
        get => _sinif;
        set => _sinif = value;
    }

    /// <summary>
    /// The applicability check needs h1/H ≥ 0.70, so H = 10 m needs h1 ≥ 7 m. A value of 0 or less
    /// always fails the check.
    /// </summary>
    private double _h1;
    /// <summary>Üstteki sıra boyu h1 [m]; 0 ise yoktur.</summary>
    public double UstSiraBoyuM
    {
        get => _h1;
        set => _h1 = value;
    }

    /// <summary>
    /// Any value above 1e-9 kPa makes the simplified relation inapplicable. Zero or a negative
    /// value passes.
    /// </summary>
    private double _q;
    /// <summary>Düzgün yayılı serbest üst yüzey sürşarjı q [kPa].</summary>
    public double SursarjKpa
    {
        get => _q;
        set => _q = value;
    }

    /// <summary>
    /// NaN means "not computed". Tahmin treats any non-finite value the same way, so infinity also
    /// counts as absent. In that case the GS condition rests only on NihaiMekanizmaYok.
    /// </summary>
    private double _nihaiGs = double.NaN;
    /// <summary>Nihai/işletme aşamasında hesaplanan güvenlik sayısı; NaN = hesaplanmadı.</summary>
    public double NihaiGs
    {
        get => _nihaiGs;
        set => _nihaiGs = value;
    }

    /// <summary>
    /// This flag is read only when NihaiGs is not finite. In that case true makes Tahmin count the
    /// safety-factor condition as met.
    /// </summary>
    private bool _nihaiMekanizmaYok;
    /// <summary>Nihai aşamada göçme mekanizması oluşturulamadıysa doğrudan true.</summary>
    public bool NihaiMekanizmaYok
    {
        get => _nihaiMekanizmaYok;
        set => _nihaiMekanizmaYok = value;
    }

    /// <summary>
    /// Tahmin compares NihaiGs with 1.0 when this is true and with 1.5 otherwise, allowing a 1e-9
    /// tolerance, so a GS of exactly 1.5 passes.
    /// </summary>
    private bool _kismiEsas;
    /// <summary>
    /// Kısmi emniyet katsayıları yaklaşımı LRFD ise true; o halde nihai aşama için
    /// asgari GS 1.0. Aksi halde (varsayılan) GS≥1.5.
    /// </summary>
    public bool KismiEsas
    {
        get => _kismiEsas;
        set => _kismiEsas = value;
    }

    /// <summary>
    /// Tahmin reads any non-finite value as unknown. With a sensitive structure, an unknown
    /// distance counts as inside δdef and so makes GdaGerekli true.
    /// </summary>
    private double _komsuYapiMesafe = double.NaN;
    /// <summary>Komşu yapıya kazıdan yatay mesafe [m]; NaN = bilinmiyor.</summary>
    public double KomsuYapiMesafesiM
    {
        get => _komsuYapiMesafe;
        set => _komsuYapiMesafe = value;
    }

    private bool _deplasmanaHassasYapi;
    /// <summary>Komşu yapı veya hassas altyapı deplasmanlara karşı hassas ise true.</summary>
    public bool DeplasmanaHassasYapi
    {
        get => _deplasmanaHassasYapi;
        set => _deplasmanaHassasYapi = value;
    }

    /// <summary>
    /// The property exposes only a getter, but the list itself can be changed, and callers add
    /// layers to it directly.
    /// </summary>
    private readonly List<SlsTabakaBilgisi> _tabakalar = new();
    /// <summary>Zemin tabakaları.</summary>
    public List<SlsTabakaBilgisi> Tabakalar => _tabakalar;

    /// <summary>
    /// This value only adds a displacement-criterion note. It changes neither δh+ nor GdaGerekli.
    /// </summary>
    private double? _hesaplananYatayM;
    /// <summary>Hesaplanmış yatay deplasman [m]; varsa deplasman kriteriyle kıyaslanır.</summary>
    public double? HesaplananYatayM
    {
        get => _hesaplananYatayM;
        set => _hesaplananYatayM = value;
    }
}

/// <summary>
/// BSTMR Madde 7.3.9 SLS deplasman tahmininin sonucu. Tüm uzunluklar metre cinsindendir.
/// </summary>
public sealed class SlsTahminSonucu
{
    private readonly bool _gecerli;
    /// <summary>Girdi geçerli değilse (H≤0, sınıf yok) false.</summary>
    public bool Gecerli
    {
        get => _gecerli;
        init => _gecerli = value;
    }

    private readonly string _gecersizlik = string.Empty;
    /// <summary>Hesaplanamadıysa neden.</summary>
    public string Gecersizlik
    {
        get => _gecersizlik;
        init => _gecersizlik = value;
    }

    private readonly double _oran = double.NaN;
    /// <summary>Normalize deplasman oranı δh/H (Tablo 2).</summary>
    public double Oran
    {
        get => _oran;
        init => _oran = value;
    }

    private readonly double _c = double.NaN;
    /// <summary>Zemin sınıfı sabiti C (Tablo 2).</summary>
    public double C
    {
        get => _c;
        init => _c = value;
    }

    private readonly double _deltaH = double.NaN;
    /// <summary>Aksın dibinde teğetsel deplasman δh+ [m] (BSTMR Denklem 20).</summary>
    public double DeltaHM
    {
        get => _deltaH;
        init => _deltaH = value;
    }

    /// <summary>δh+ ile aynı denklemle verilen çivi ucu dikey deplasmanı δv+ [m].</summary>
    public double DeltaVM => DeltaHM;

    private readonly double _ddef = double.NaN;
    /// <summary>Çivi deformasyon çizgisi uzunluğu δdef [m] (BSTMR Denklem 18).</summary>
    public double DdefM
    {
        get => _ddef;
        init => _ddef = value;
    }

    /// <summary>
    /// If never set this stays 0. Tahmin sets it on both valid and invalid results.
    /// </summary>
    private readonly double _sinir;
    /// <summary>Deplasman sınırı [m] (0.005 H).</summary>
    public double SinirM
    {
        get => _sinir;
        init => _sinir = value;
    }

    private readonly bool _lhSagliyor;
    /// <summary>h1/H ≥ 0.70 (BSTMR uygulanabilirlik şartı).</summary>
    public bool LhSagliyor
    {
        get => _lhSagliyor;
        init => _lhSagliyor = value;
    }

    private readonly bool _sursarjSagliyor;
    /// <summary>q ≤ 0 ([kPa], serbest üst yüzey) (BSTMR uygulanabilirlik şartı).</summary>
    public bool SursarjSagliyor
    {
        get => _sursarjSagliyor;
        init => _sursarjSagliyor = value;
    }

    /// <summary>
    /// BagintiGecerli requires exactly true, so null counts as not satisfied there.
    /// </summary>
    private readonly bool? _gsSagliyor;
    /// <summary>Nihai/işletme güvenlik sayısı şartı; değer verilmemişse null ve şart değerlendirilmemiş sayılır.</summary>
    public bool? GsSagliyor
    {
        get => _gsSagliyor;
        init => _gsSagliyor = value;
    }

    /// <summary>Uygulanabilirlik şartlarının (LH, q, GS) tümü sağlanıyor mu.</summary>
    public bool BagintiGecerli => Gecerli && LhSagliyor && SursarjSagliyor && GsSagliyor == true;

    /// <summary>Tahmini deplasman δh+ sınırı (0.005 H) aşmıyor mu.</summary>
    public bool SinirSaglaniyor => Gecerli && DeltaHM <= SinirM + 1e-12;

    /// <summary>
    /// On an invalid result Tahmin sets this from DeplasmanaHassasYapi alone.
    /// </summary>
    private readonly bool _gdaGerekli;
    /// <summary>
    /// Uygulanabilirlik şartları sağlanmıyorsa veya hassas komşu yapı δdef mesafesi içindeyse
    /// (ya da mesafesi bilinmiyorsa) true.
    /// </summary>
    public bool GdaGerekli
    {
        get => _gdaGerekli;
        init => _gdaGerekli = value;
    }

    /// <summary>
    /// Notes keep the order in which Tahmin adds them. Metin prefixes each one with "- ".
    /// </summary>
    private readonly List<string> _notlar = new();
    /// <summary>Hesap adımları ve uyarılar (yönetmelik atıfıyla).</summary>
    public List<string> Notlar => _notlar;
}

/// <summary>
/// BSTMR Madde 7.3.7 hesap yaklaşımı seçiminin sonucu.
/// </summary>
public sealed class HesapYaklasimiSonucu
{
    private readonly HesapYaklasimi _yaklasim;
    /// <summary>Seçilen/karar verilen analiz yaklaşımı.</summary>
    public HesapYaklasimi Yaklasim
    {
        get => _yaklasim;
        init => _yaklasim = value;
    }

    private readonly string _gerekce = string.Empty;
    /// <summary>Seçimin gerekçesi.</summary>
    public string Gerekce
    {
        get => _gerekce;
        init => _gerekce = value;
    }

    private readonly List<string> _uyarilar = new();
    /// <summary>İlgili uyarılar.</summary>
    public List<string> Uyarilar => _uyarilar;

    /// <summary>G2 (UYGM+GDA) yaklaşımı seçildi mi.</summary>
    public bool GdaZorunlu => Yaklasim == HesapYaklasimi.G2UlsVeGda;
}
