namespace KazikTemelleri.Hesap;

/// <summary>
/// Kazıklı radye kurulumunun (plak FEM + kazık yayları) sonucu: plak çözümü, kazık yayları ve
/// yükleri, yük dengesi, denetimler ve notlar.
/// </summary>
public sealed class RadyeKurulumSonucu
{
    public bool Hesaplandi { get; set; }
    public bool IptalEdildi { get; set; }
    /// <summary>Sonuç güvenilir mi (yük konumu / Kv yinelemesi uyarısı yoksa true).</summary>
    public bool Guvenilir { get; set; } = true;
    /// <summary>Kurulum reddedildiyse nedeni.</summary>
    public string RedNedeni { get; set; } = string.Empty;

    public RadyeSonucu Plak { get; set; } = null!;
    public List<RadyeKazigi> Yaylar { get; } = [];
    public List<KazikYuku> KazikYukleri { get; } = [];

    public double OzAgirlikKpa { get; set; }
    public double UstTemelOzAgirlikKpa { get; set; }
    public double OzAgirlikToplamKn { get; set; }
    public double UstTemelOzAgirlikToplamKn { get; set; }
    public double YayiliToplamKn { get; set; }
    public double TekilToplamKn { get; set; }
    public double ZeminTepkisiKn { get; set; }
    public bool TekilYuklerAtlandi { get; set; }

    /// <summary>Plağa uygulanan toplam düşey yük: yayılı + tekil.</summary>
    public double ToplamUygulananKn => YayiliToplamKn + TekilToplamKn;
    public double ToplamNKn => KazikYukleri.Sum(k => k.NKn);
    public double EnBuyukNKn => KazikYukleri.Count > 0 ? KazikYukleri.Max(k => k.NKn) : 0.0;
    public double EnKucukNKn => KazikYukleri.Count > 0 ? KazikYukleri.Min(k => k.NKn) : 0.0;
    /// <summary>Yükün kazıklara düşen oranı; uygulanan yük yoksa 0.</summary>
    public double KazikPayiOran => Math.Abs(ToplamUygulananKn) > 1e-9 ? ToplamNKn / ToplamUygulananKn : 0.0;
    /// <summary>Yükün zemine (radye tabanına) kalan kısmı.</summary>
    public double ZeminPayiKn => ToplamUygulananKn - ToplamNKn;

    public int KapasiteAsanKazikAdedi { get; set; }
    public int CekmeyeGirenKazikAdedi { get; set; }

    public double KvTabloAltKn { get; set; }
    public double KvTabloUstKn { get; set; }
    /// <summary>Yük–Kv tablosunun yeniden kurulma sayısı.</summary>
    public int KvTabloTazeleme { get; set; }
    public bool GrupEtkilesimiKvAzaltildi { get; set; }
    public bool GrupEtkilesimiUyarisi { get; set; }

    public KonumDenetimSonucu? KonumDenetimi { get; set; }
    public KazikOrtusuSonucu? OrtuDenetimi { get; set; }
    public DistorsiyonSonucu? Distorsiyon { get; set; }
    public RadyeGecisSonucu? GecisKapisi { get; set; }
    public UcgenRadyeSonucu? SonUcgen { get; set; }
    public RadyeRijitlikSonucu? Rijitlik { get; set; }

    public double EsdegerRadyeOturmaM { get; set; }
    public double PlakOrtalamaKazikOturmaM { get; set; }

    public List<string> Notlar { get; } = [];
}
