namespace KazikTemelleri.Hesap;

/// <summary>
/// Holds the search ranges and limits the design wizard starts from. Lengths and diameters are in
/// metres, settlements and displacements in millimetres.
/// </summary>
public sealed class TasarimSihirbaziGirdisi
{
    /// <summary>Denenecek kazık sistemleri.</summary>
    public List<KazikTemelleri.Domain.KazikTipi> Tipler { get; set; } = new List<KazikTemelleri.Domain.KazikTipi>
    {
        KazikTemelleri.Domain.KazikTipi.ForeKazik
    };

    /// <summary>Denenecek çaplar (m).</summary>
    public List<double> CaplarM { get; set; } = new List<double> { 0.65, 0.80, 1.00 };

    /// <summary>Arazi için en kısa boy (m).</summary>
    public double EnKisaBoyM { get; set; } = 10;

    /// <summary>Arazi için en uzun boy (m).</summary>
    public double EnUzunBoyM { get; set; } = 30;

    /// <summary>Boyların artış birimi (m).</summary>
    public double BoyAdimiM { get; set; } = 1.0;

    // Makineye göre sınırlama opsiyonel.

    /// <summary>Makineye göre en büyük kazık çapı (m).</summary>
    public double MakineEnBuyukCapM { get; set; }

    /// <summary>Makineye göre en büyük kazık boyu (m).</summary>
    public double MakineEnBuyukBoyM { get; set; }

    /// <summary>En az güvenlik katsayısı.</summary>
    public double EnAzSd { get; set; } = 3.0;

    /// <summary>Ek kenar payı (m).</summary>
    public double EkKenarPayiM { get; set; } = 1.0;

    /// <summary>İzin verilen toplam oturma (mm).</summary>
    public double IzinOturmaMm { get; set; } = 50;

    /// <summary>En büyük kullanım oranı. Varsayılan 1,00.</summary>
    public double EnBuyukKullanim { get; set; } = 1.0;

    public SihirbazKapsami Kapsam { get; set; } = SihirbazKapsami.StatikBasitDeprem;

    public SihirbazHedefi Hedef { get; set; } = SihirbazHedefi.MalzemeEmniyetSd;

    public string UygulananOzet { get; set; } = KimlikVeSonuc.Hesap.Varsayilan_getter();

    /// <summary>Tesisat ve bodrum gibi dikdörtgen boşluklar. Kazık merkezi içeride olamaz.</summary>
    public List<BoslukDikdortgeni> Bosluklar { get; set; } = new List<BoslukDikdortgeni>();

    public bool PerdeAltiSira { get; set; } = true;

    /// <summary>Kaya soketlemede kaya derinliği dışında asgari gömülme (m).</summary>
    public double KayaSoketiEnAzM { get; set; } = 1.0;

    /// <summary>Temel özağırlığı kontrollerde dahil edilsin mi?</summary>

    public bool OzAgirlikDahil { get; set; } = true;

    /// <summary>Grup denetimi etkin mi? Tek izole kazık için kapatılır.</summary>
    public bool GrupDenetimi { get; set; } = true;

    /// <summary>Temelde yatay denetim etkin mi?</summary>
    public bool YatayDenetim { get; set; } = true;

    /// <summary>İzin verilen yatay deplasman (mm).</summary>
    public double IzinYatayMm { get; set; } = 25;

    /// <summary>
    /// Both lists are copied into new lists and each exclusion rectangle is copied, so editing the
    /// copy leaves this instance unchanged.
    /// </summary>
    public TasarimSihirbaziGirdisi Kopyala()
    {
        return new TasarimSihirbaziGirdisi
        {
            Tipler = Tipler.ToList(),
            CaplarM = CaplarM.ToList(),
            EnKisaBoyM = this.EnKisaBoyM,
            EnUzunBoyM = this.EnUzunBoyM,
            BoyAdimiM = this.BoyAdimiM,
            MakineEnBuyukCapM = this.MakineEnBuyukCapM,
            MakineEnBuyukBoyM = this.MakineEnBuyukBoyM,
            EnAzSd = this.EnAzSd,
            EkKenarPayiM = this.EkKenarPayiM,
            IzinOturmaMm = this.IzinOturmaMm,
            EnBuyukKullanim = this.EnBuyukKullanim,
            Kapsam = this.Kapsam,
            Hedef = this.Hedef,
            UygulananOzet = this.UygulananOzet,
            Bosluklar = this.Bosluklar.Select(f => f.Kopyala()).ToList(),
            PerdeAltiSira = this.PerdeAltiSira,
            KayaSoketiEnAzM = this.KayaSoketiEnAzM,
            OzAgirlikDahil = OzAgirlikDahil,
            GrupDenetimi = GrupDenetimi,
            YatayDenetim = YatayDenetim,
            IzinYatayMm = IzinYatayMm
        };
    }
}

/// <summary>
/// Kazık yerleşiminden dışlanan dikdörtgen alan.
/// </summary>
public sealed class BoslukDikdortgeni
{
    public double X1 { get; set; }
    public double Y1 { get; set; }
    public double X2 { get; set; }
    public double Y2 { get; set; }

    /// <summary>
    /// A memberwise copy is complete here because every member is a double.
    /// </summary>
    public BoslukDikdortgeni Kopyala() => (BoslukDikdortgeni)MemberwiseClone();

    /// <summary>
    /// Corners may be given in any order. The margin enlarges the rectangle on every side, and
    /// edges count as inside. For X1 = 5, X2 = 2 and pay 0.5, x is accepted from 1.5 to 5.5.
    /// </summary>
    public bool Icinde(double x, double y, double pay)
    {
        double asx = Math.Min(X1, X2) - pay;
        double ustu = Math.Max(X1, X2) + pay;
        double assol = Math.Min(Y1, Y2) - pay;
        double ustolstin = Math.Max(Y1, Y2) + pay;
        return x >= asx && x <= ustu && y >= assol && y <= ustolstin;
    }
}
