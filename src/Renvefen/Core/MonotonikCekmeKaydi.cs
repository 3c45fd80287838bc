using System.Collections.Generic;

namespace Renvefen.Core;

/// <summary>
/// Tek bir yük-deplasman okuması.
/// </summary>
public sealed class DeneyOkumasi
{
    /// <summary>Yük (kN).</summary>
    public double YukKn { get; set; }
    /// <summary>Zaman (dk).</summary>
    public double ZamanDk { get; set; }
    /// <summary>Deplasman (mm).</summary>
    public double DeplasmanMm { get; set; }
}

/// <summary>
/// Bir örneğin çekme deneyindeki ham veri kaydı.
/// </summary>
public sealed class CekmeDeneyiKaydi
{
    /// <summary>
    /// Starts empty so Ad reads as an empty string, not null, before it is set.
    /// </summary>
    private string _ad = string.Empty;

    /// <summary>Örnek adı.</summary>
    public string Ad { get => _ad; set => _ad = value; }

    /// <summary>Deney türü.</summary>
    public CiviDeneyTuru Tur { get; set; }

    /// <summary>Delgi çapı (m).</summary>
    public double DelgiCapiM { get; set; }

    /// <summary>Kök boyu (m).</summary>
    public double KokBoyuM { get; set; }

    /// <summary>Serbest boy (m).</summary>
    public double SerbestBoyM { get; set; }

    /// <summary>Donatı alanı (mm²).</summary>
    public double DonatiAlaniMm2 { get; set; }

    /// <summary>Ham okumalar.</summary>
    public List<DeneyOkumasi> Okumalar => this._okumalar;

    /// <summary>
    /// Okumalar returns this same instance, so readings are added through the property and the list
    /// is never null.
    /// </summary>
    private readonly List<DeneyOkumasi> _okumalar = new();
}

/// <summary>
/// Bir kademenin değerlendirme sonucu.
/// </summary>
public sealed class DeneyKademeSonucu
{
    /// <summary>
    /// YukKn has no NaN default, so an unset load reads as 0 kN while the other stage values read
    /// as NaN.
    /// </summary>
    private readonly double _yukKn;
    /// <summary>Kademe yükü (kN).</summary>
    public double YukKn { get => _yukKn; init => _yukKn = value; }
    /// <summary>Kademe delta değeri (mm).</summary>
    public double DeltaMm { get => _deltaMm; init => _deltaMm = value; }
    /// <summary>Kademe krip değeri (mm).</summary>
    public double KripMm { get => _kripMm; init => _kripMm = value; }
    /// <summary>Kademe sonundaki deplasman (mm).</summary>
    public double SonDeplasmanMm { get => _sonDeplasmanMm; init => _sonDeplasmanMm = value; }

    /// <summary>
    /// NaN marks a value not computed for this stage. DeltaSaglandi and KripSaglandi both count NaN
    /// as met, so a stage with unset delta or creep never fails either check. Delta allows 1e-12
    /// over 0.5 mm so that a computed 0.5 still passes, while creep is strict, so exactly 2.0 mm
    /// fails.
    /// </summary>
    private readonly double _deltaMm = double.NaN;
    private readonly double _kripMm = double.NaN;
    private readonly double _sonDeplasmanMm = double.NaN;

    /// <summary>Delta kriteri sağlanıyorsa veya delta NaN ise true.</summary>
    public bool DeltaSaglandi => double.IsNaN(DeltaMm) || DeltaMm <= 0.5 + 1e-12;

    /// <summary>Krip kriteri sağlanıyorsa veya krip NaN ise true.</summary>
    public bool KripSaglandi => double.IsNaN(KripMm) || KripMm < 2.0;
}

/// <summary>
/// Bir örneğin çekme deneyi üzerinden hesaplanmış sonucu.
/// </summary>
public sealed class CekmeDeneyiSonucu
{
    /// <summary>
    /// The empty defaults keep Ad and Gecersizlik from reading as null when they are not set at
    /// init.
    /// </summary>
    private readonly string _ad = string.Empty;
    private readonly string _gecersizlik = string.Empty;

    /// <summary>Örnek adı.</summary>
    public string Ad { get => _ad; init => _ad = value; }

    /// <summary>Deney türü.</summary>
    public CiviDeneyTuru Tur { get => _tur; init => _tur = value; }

    /// <summary>Deney geçerli mi.</summary>
    public bool Gecerli { get => _gecerli; init => _gecerli = value; }

    /// <summary>Geçersizlik nedeni.</summary>
    public string Gecersizlik { get => _gecersizlik; init => _gecersizlik = value; }

    /// <summary>Kademeler.</summary>
    public List<DeneyKademeSonucu> Kademeler => this._kademeler;

    /// <summary>En büyük yük (kN).</summary>
    public double EnBuyukYukKn { get => _enBuyukYukKn; init => _enBuyukYukKn = value; }

    /// <summary>Pres yükü (kN).</summary>
    public double PresKn { get => _presKn; init => _presKn = value; }

    /// <summary>Pcr (kN).</summary>
    public double PcrKn { get => _pcrKn; init => _pcrKn = value; }

    /// <summary>Pcr'den bir önceki kademenin yükü (kN).</summary>
    public double PcrOncekiKn { get => _pcrOncekiKn; init => _pcrOncekiKn = value; }

    /// <summary>Pult (kN).</summary>
    public double PultKn { get => _pultKn; init => _pultKn = value; }

    /// <summary>Tau_bu (kPa).</summary>
    public double TauBuKpa { get => _tauBuKpa; init => _tauBuKpa = value; }

    /// <summary>En büyük yükteki krip (mm).</summary>
    public double EnBuyukYukteKripMm { get => _enBuyukYukteKripMm; init => _enBuyukYukteKripMm = value; }

    /// <summary>En küçük delta_n (mm).</summary>
    public double DeltaNMinMm { get => _deltaNMinMm; init => _deltaNMinMm = value; }

    /// <summary>delta_n (mm).</summary>
    public double DeltaNMm { get => _deltaNMm; init => _deltaNMm = value; }

    /// <summary>Kabul durumu; belirlenemediyse null.</summary>
    public bool? Kabul { get => _kabul; init => _kabul = value; }

    private readonly CiviDeneyTuru _tur;
    private readonly bool _gecerli;
    /// <summary>
    /// The list is created once and exposed without a setter. Init cannot replace it, but stages
    /// and notes can still be added after construction.
    /// </summary>
    private readonly List<DeneyKademeSonucu> _kademeler = new();
    /// <summary>
    /// NaN means not computed. Every comparison with NaN is false, so check double.IsNaN before
    /// comparing, averaging or ranking these values.
    /// </summary>
    private readonly double _enBuyukYukKn = double.NaN;
    private readonly double _presKn = double.NaN;
    private readonly double _pcrKn = double.NaN;
    private readonly double _pcrOncekiKn = double.NaN;
    private readonly double _pultKn = double.NaN;
    private readonly double _tauBuKpa = double.NaN;
    private readonly double _enBuyukYukteKripMm = double.NaN;
    private readonly double _deltaNMinMm = double.NaN;
    private readonly double _deltaNMm = double.NaN;
    /// <summary>
    /// Null means acceptance could not be decided, and it stays null unless set at init, so callers
    /// must handle all three states.
    /// </summary>
    private readonly bool? _kabul;
    private readonly List<string> _notlar = new();

    /// <summary>Notlar.</summary>
    public List<string> Notlar => this._notlar;
}

/// <summary>
/// Toplu değerlendirme.
/// </summary>
public sealed class DeneyDegerlendirmeSonucu
{
    private readonly int _kbdSayisi;
    /// <summary>
    /// NaN marks values not computed. KbdSayisi defaults to 0, and Esas and Zemin default to their
    /// enum's zero value when not set.
    /// </summary>
    private readonly double _ortalamaTauBuKpa = double.NaN;
    private readonly double _enKucukTauBuKpa = double.NaN;
    private readonly DeneyKsiEsasi _esas;
    private readonly double _ksi = double.NaN;
    private readonly double _esasTauBuKpa = double.NaN;
    private readonly double _tauBkKpa = double.NaN;
    private readonly double _gammaRb = double.NaN;
    private readonly double _tauBdKpa = double.NaN;
    private readonly double _gammaD = double.NaN;
    private readonly double _tauDB332Kpa = double.NaN;
    private readonly List<string> _notlar = new();
    private readonly DeneyZeminSinifi _zemin;
    /// <summary>
    /// Deneyler and Notlar are fixed instances filled after construction, and init cannot replace
    /// them.
    /// </summary>
    private readonly List<CekmeDeneyiSonucu> _deneyler = new();

    /// <summary>Tüm deneyler.</summary>
    public List<CekmeDeneyiSonucu> Deneyler => this._deneyler;

    /// <summary>Deney sayısı.</summary>
    public int KbdSayisi { get => _kbdSayisi; init => _kbdSayisi = value; }

    /// <summary>Ortalama Tau_bu (kPa).</summary>
    public double OrtalamaTauBuKpa { get => _ortalamaTauBuKpa; init => _ortalamaTauBuKpa = value; }

    /// <summary>En küçük Tau_bu (kPa).</summary>
    public double EnKucukTauBuKpa { get => _enKucukTauBuKpa; init => this._enKucukTauBuKpa = value; }

    /// <summary>Ksi esası.</summary>
    public DeneyKsiEsasi Esas { get => _esas; init => _esas = value; }

    /// <summary>Ksi, Esas'a göre.</summary>
    public double Ksi { get => _ksi; init => _ksi = value; }

    /// <summary>Esas alınan Tau_bu (kPa).</summary>
    public double EsasTauBuKpa { get => _esasTauBuKpa; init => _esasTauBuKpa = value; }

    /// <summary>Tau_bk (kPa).</summary>
    public double TauBkKpa { get => _tauBkKpa; init => _tauBkKpa = value; }

    /// <summary>gammaRb katsayısı.</summary>
    public double GammaRb { get => _gammaRb; init => this._gammaRb = value; }

    /// <summary>Tau_bd (kPa).</summary>
    public double TauBdKpa { get => _tauBdKpa; init => this._tauBdKpa = value; }

    /// <summary>gammaD katsayısı.</summary>
    public double GammaD { get => _gammaD; init => this._gammaD = value; }

    /// <summary>Madde 3.3.2'ye göre Tau_d (kPa).</summary>
    public double TauDB332Kpa { get => _tauDB332Kpa; init => _tauDB332Kpa = value; }

    /// <summary>Zemin sınıfı.</summary>
    public DeneyZeminSinifi Zemin { get => _zemin; init => _zemin = value; }

    /// <summary>Notlar.</summary>
    public List<string> Notlar => this._notlar;
}
