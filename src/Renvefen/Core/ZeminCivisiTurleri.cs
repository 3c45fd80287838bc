namespace Renvefen.Core;

/// <summary>Duvardaki bir zemin çivisi sırası.</summary>
public sealed class CiviSirasi
{
    public int No { get; set; }
    public string Ad { get; set; } = string.Empty;
    /// <summary>Çivi başının kotu (m).</summary>
    public double BaslikKotu { get; set; }
    public double BoyM { get; set; } = 8.0;
    /// <summary>Yataydan aşağı eğim (derece).</summary>
    public double EgimDerece { get; set; } = 15.0;
    public double DelgiCapiM { get; set; } = 0.15;
    public double DonatiCapiMm { get; set; } = 26.0;
    public double DonatiFyMpa { get; set; } = 420.0;
    public double YatayAralikM { get; set; } = 1.5;
    public double DuseyAralikM { get; set; } = 1.5;
    public double FedaKalinligiMm { get; set; }
    public double EsdegerEMpa { get; set; } = 10000.0;
    public QsKaynagi Kaynak { get; set; } = QsKaynagi.Yok;
    /// <summary>Elle verilen en büyük çivi kuvveti (kN).</summary>
    public double TalepTmaksKn { get; set; }
    /// <summary>Elle verilen en büyük baş kuvveti (kN).</summary>
    public double TalepTiMaksKn { get; set; }
    public QsKaynagi TalepKaynagi { get; set; } = QsKaynagi.Yok;
    public TmaksKaynagi TalepTuru { get; set; } = TmaksKaynagi.Cozucu;

    /// <summary>Sıranın birim çeper sürtünmesi τbu (kPa).</summary>
    public double TauBuKpa { get; set; }
    public string KaynakNotu { get; set; } = string.Empty;
    /// <summary>Talep kuvveti zaten tasarım değeri mi (etki katsayısı uygulanmaz).</summary>
    public bool TalepTasarimDegeri { get; set; }

    /// <summary>
    /// Donatının net kesit alanı (mm²). Kalıcı kullanımda çift koruma yoksa feda kalınlığı çaptan
    /// iki kez düşülür.
    /// </summary>
    public double KesitAlaniMm2(CiviKullanim kullanim, KorozyonKorumasi koruma)
    {
        bool kalici = kullanim is CiviKullanim.Kalici or CiviKullanim.Nihai or CiviKullanim.YariKalici or CiviKullanim.NihaiProje;
        double feda = kalici && koruma != KorozyonKorumasi.CiftKoruma ? Math.Max(0.0, FedaKalinligiMm) : 0.0;
        double d = Math.Max(0.0, DonatiCapiMm - 2.0 * feda);
        return Math.PI * d * d / 4.0;
    }

    /// <summary>Çelik çekme kapasitesi (kN): As·fy.</summary>
    public double CelikKapasitesiKn(CiviKullanim kullanim, KorozyonKorumasi koruma) =>
        KesitAlaniMm2(kullanim, koruma) * Math.Max(0.0, DonatiFyMpa) / 1000.0;

    /// <summary>Sıranın kendi τbu kaynağına göre sıyrılma katsayı zinciri.</summary>
    public KatsayiZinciri Zincir(CiviKismiKatsayilari katsayilar) =>
        (katsayilar ?? new CiviKismiKatsayilari()).Zincir(Kaynak, DeneyKsiEsasi.Ortalama, DeneyZeminSinifi.Secilmedi);

    public CiviSirasi Kopya() => (CiviSirasi)MemberwiseClone();
}

/// <summary>Bir tabakanın birim çeper sürtünmesi (τbu) ve kaynağı.</summary>
public sealed class TabakaSurtunmesi
{
    public int TabakaIndeksi { get; set; }
    public string Ad { get; set; } = string.Empty;
    public double TauBuKpa { get; set; }
    public QsKaynagi Kaynak { get; set; } = QsKaynagi.Yok;
    public string KaynakNotu { get; set; } = string.Empty;
    public DeneyKsiEsasi DeneyKsi { get; set; }
    public DeneyZeminSinifi DeneyZemini { get; set; }
}

/// <summary>Bir sıranın sıyrılma (çeper) tasarım değerleri.</summary>
public sealed class SiyrilmaTasarimi
{
    public double TauBuKpa { get; set; }
    public double TauBdKpa { get; set; }
    public bool Gecerli { get; set; }
    /// <summary>Katsayı zincirlerinin açıklamaları.</summary>
    public List<string> Zincirler { get; set; } = new List<string>();
}

/// <summary>Çekme deneyi değerlendirme ayarları.</summary>
public sealed class CiviDeneyAyarlari
{
    public double GammaD { get; set; } = 2.0;
    public DeneyKsiEsasi Ksi { get; set; }
    public double K { get; set; } = 1.25;
    public double KbdSerbestBoyM { get; set; } = double.NaN;

    /// <summary>ξ: ortalama esasında 1,3, en düşük sonuç esasında 1,1 (deney takımı değerlendirmesiyle aynı).</summary>
    public double KsiDegeri => Ksi == DeneyKsiEsasi.Ortalama ? 1.3 : 1.1;
}

/// <summary>Kazı tabanında kabarma (drenajsız taban göçmesi) tahkikinin girdisi.</summary>
public sealed class TabanKabarmasiGirdisi
{
    /// <summary>Tahkik bu kazıya uygulanır mı (killi taban).</summary>
    public bool Uygulanir { get; set; }
    public string UygulanmazNedeni { get; set; } = string.Empty;
    public double KaziDerinligiM { get; set; }
    /// <summary>Kazı derinliği boyunca ortalama birim hacim ağırlık.</summary>
    public double GammaKnM3 { get; set; }
    public double GammaEfektifKnM3 { get; set; } = double.NaN;
    public string GammaEfektifNotu { get; set; } = string.Empty;
    /// <summary>Taban altındaki drenajsız kayma dayanımı.</summary>
    public double SuKpa { get; set; }
    /// <summary>Kazı derinliği boyunca ortalama drenajsız dayanım (yan yüzeyler); bilinmiyorsa NaN.</summary>
    public double Su1Kpa { get; set; } = double.NaN;
    public double KaziGenisligiM { get; set; }
    public double KaziBoyuM { get; set; }
    public double SertTabakaDerinligiM { get; set; } = double.NaN;
    public double DisYukKpa { get; set; }
    public KabarmaSuresi Sure { get; set; }
    public bool KaliciDuvar { get; set; }
    public double Nc { get; set; } = 5.14;
    public string NcNotu { get; set; } = string.Empty;
}

/// <summary>Taban kabarması tahkikinin sonucu.</summary>
public sealed class TabanKabarmasiSonucu
{
    public bool Uygulanir { get; init; }
    public bool Gecerli { get; init; }
    public string Gecersizlik { get; init; } = string.Empty;
    public double PhiBH { get; init; }
    public bool UzunSureli { get; init; }
    /// <summary>Drenajsız dayanım ölçütü (su &lt; 0,15·γ'·H) tetiklendi mi; γ' bilinmiyorsa null.</summary>
    public bool? Tetik { get; init; }
    public double BePrimeM { get; init; }
    public double GenislikM { get; init; }
    public bool SertTabakaBelirledi { get; init; }
    public double RsKnM { get; init; }
    /// <summary>Kabarma yükü Q (kPa).</summary>
    public double QKpa { get; init; }
    public double GammaEV { get; init; } = 1.0;
    public double Nc { get; init; }
    public double RdKpa { get; init; }
    public double FsDenk516 { get; init; }
    public double FsGerekli { get; init; }
    public List<string> Notlar { get; } = new List<string>();

    /// <summary>Tasarım etkisi Ed = γEV·Q.</summary>
    public double EdKpa => GammaEV * QKpa;
    public double Oran => RdKpa > 0 ? EdKpa / RdKpa : double.NaN;
    public bool Yeterli => Gecerli && Oran <= 1.0 + 1e-12;
}

/// <summary>Zemin çivisi tasarımının genel hükmü.</summary>
public sealed class ZeminCivisiGenelHukum
{
    public bool Yeterli { get; set; } = true;
    /// <summary>Sağlanmayan tahkikler.</summary>
    public List<string> Yetersizler { get; } = new List<string>();
    /// <summary>Değerlendirilemeyen tahkikler.</summary>
    public List<string> Edilmeyenler { get; } = new List<string>();
    public string SlsCumlesi { get; set; } = string.Empty;
    /// <summary>Gözlem (GDA) gerekli mi.</summary>
    public bool GdaGerekli { get; set; }
}

/// <summary>PLAXIS çıktısından okunan bir çivi kuvveti satırı.</summary>
public sealed class PlaxisCiviKuvveti
{
    public string Faz { get; init; } = string.Empty;
    public string Nesne { get; init; } = string.Empty;
    public int SiraNo { get; init; }
    public double NmaksKnM { get; init; }
    /// <summary>The PLAXIS data set (phase) the row was read from.</summary>
    public string VeriSetiAdi => Faz;
}

/// <summary>PLAXIS çivi kuvveti metninin okunma sonucu.</summary>
public sealed class PlaxisAktarimSonucu
{
    public List<PlaxisCiviKuvveti> Satirlar { get; } = new List<PlaxisCiviKuvveti>();
    /// <summary>Sıra no → en büyük Nmaks ve fazı.</summary>
    public Dictionary<int, (double Nmaks, string Faz)> EnBuyuk { get; } = new Dictionary<int, (double Nmaks, string Faz)>();
    public List<string> Hatalar { get; } = new List<string>();
    public List<string> Notlar { get; } = new List<string>();
    public bool Gecerli => Hatalar.Count == 0 && Satirlar.Count > 0;
}

/// <summary>Sıra başına çivi kuvveti talebi satırı.</summary>
public sealed class TalepSatiri
{
    public int SiraNo { get; init; }
    public double TalepKn { get; init; } = double.NaN;
    public bool TasarimDegeri { get; init; }
    public double TdMaksKn { get; init; } = double.NaN;
    public double FhwaKontrolKn { get; init; } = double.NaN;
    public string Kaynak { get; init; } = string.Empty;
}

/// <summary>Çivi kuvveti taleplerinin uygulanma sonucu.</summary>
public sealed class ZeminCivisiTalepSonucu
{
    public TmaksKaynagi Kaynak { get; init; }
    public List<TalepSatiri> Satirlar { get; } = new List<TalepSatiri>();
    public List<string> Notlar { get; } = new List<string>();
}
