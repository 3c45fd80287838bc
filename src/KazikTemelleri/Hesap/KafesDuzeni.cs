/*
 * Builds the steel cage layout of a pile from the project model as plain arithmetic. Kur works out
 * the spiral centre diameter and the pitch zones, tightens the pitch over the lower end of any
 * inner cage, and places spacers, rings and Z bar zones. It returns an object whose values are all
 * set once through init. The totals (turns, wire length, ring count, Z length) are recomputed from
 * the lists each time they are read. BolgeOzeti reads Bolgeler and BolgeSpiralleri by the same
 * index, so both lists must have the same length and order.
 */
using QuadeLin.Cizim;
using QuadeLin.Ortak;
using KazikTemelleri.Domain;
using KazikTemelleri.Proje;
using SpiralBolgesi = QuadeLin.Cizim.KazikDonatiHesabi.SpiralBolgesi;

namespace KazikTemelleri.Hesap;

/// <summary>
/// Foret kazık kafesi (çelik donatı) iskeleti — saf aritmetik hesap (spiral/distans/ring/Z).
/// </summary>
public sealed class KafesDuzeni
{
    /// <summary>İç halka boyunca distans aralığı [m].</summary>
    public const double DistansAraligiM = 2d;

    private readonly List<SpiralBolgesi> bolgeler = [];

    /// <summary>Kazık boyu [m].</summary>
    public double KazikBoyuM { get; init; }

    /// <summary>Spiral merkez çapı = kazık çapı − 2×paspayı − fret çapı [m].</summary>
    public double SpiralMerkezCapM { get; init; }

    /// <summary>Donatı adımı bölgeleri sırayla.</summary>
    public List<SpiralBolgesi> Bolgeler
    {
        get => bolgeler;
        init => bolgeler = value;
    }

    /// <summary>Bölge bazında (tur sayısı, bölge boyu m) çiftleri — çizim/sayım için.</summary>
    public List<(int TurSayisi, double BoyM)> BolgeSpiralleri
    {
        // Each entry matches the Bolgeler zone at the same index; Kur builds this list with Select
        // over the zone list, which keeps them aligned.
        get => bolgeSpiralleri;
        init => bolgeSpiralleri = value;
    }
    private readonly List<(int TurSayisi, double BoyM)> bolgeSpiralleri = [];

    /// <summary>Toplam spiral tur sayısı.</summary>
    public int SpiralTur => BolgeSpiralleri.Sum(b => b.TurSayisi);

    /// <summary>Toplam spiral tel boyu [m].</summary>
    public double SpiralBoyuM => BolgeSpiralleri.Sum(b => b.BoyM);

    /// <summary>
    /// Set only when the inner ring is active. IcSepetBoyuM is capped at the pile length, and
    /// IcSepetUzatmaM is the length over which the spiral is tightened.
    /// </summary>
    public bool IcSepetVar { get; init; }
    public double IcSepetBoyuM { get; init; }
    public double IcSepetUzatmaM { get; init; }
    public List<double> DistansDerinlikleriM
    {
        get => distansDerinlikleriM;
        init => distansDerinlikleriM = value;
    }
    private readonly List<double> distansDerinlikleriM = [];

    public bool RingVar { get; init; }
    public double RingCapMm { get; init; }
    public double RingMerkezCapCm { get; init; }
    public double RingBindirmeCm { get; init; }
    public double RingBoyuM { get; init; }
    public List<double> RingDerinlikleriM
    {
        get => ringDerinlikleriM;
        init => ringDerinlikleriM = value;
    }
    private readonly List<double> ringDerinlikleriM = [];
    /// <summary>
    /// Counts the depths, so it is 0 when RingVar is false and Kur leaves the list empty.
    /// </summary>
    public int RingAdedi => RingDerinlikleriM.Count;
    public double RingAraligiM { get; init; }

    public bool ZVar { get; init; }
    public double ZCapMm { get; init; }
    public double ZAraligiM { get; init; }
    public double ZBaslangicM { get; init; }
    public int ZBolgeBasiAdet { get; init; }
    public double ZKolCm { get; init; }
    public double ZKafesCapM { get; init; }

    /// <summary>Z bölge yükseklikleri [m], başlangıç derinliğinden itibaren.</summary>
    public List<double> ZBolgeYukseklikleriM
    {
        get => zBolgeYukseklikleriM;
        init => zBolgeYukseklikleriM = value;
    }
    private readonly List<double> zBolgeYukseklikleriM = [];
    public int ZBolgeSayisi => ZBolgeYukseklikleriM.Count;
    /// <summary>
    /// Each zone holds ZBolgeBasiAdet bars. Each bar is the diagonal over height h and ZKafesCapM,
    /// plus two arms in cm. Example: h=2, diameter 0.6 gives sqrt(4.36)=2.088, plus 2×10 cm = 0.2,
    /// so 2.288 m per bar.
    /// </summary>
    public double ZBoyKazikM => ZBolgeYukseklikleriM.Sum(h =>
        ZBolgeBasiAdet * (Math.Sqrt(h * h + ZKafesCapM * ZKafesCapM) + 2.0 * ZKolCm / 100.0));

    /// <summary>Bölge bazında spiral dökümü metni.</summary>
    public string BolgeOzeti(double fretCapMm)
        => string.Join("; ", Bolgeler.Select((b, i) =>
            string.Format("{0} {1:0.0}-{2:0.0} m / cap {3:0} mm / adim {4:0} cm / tur {5}",
                OrtakDil.Metin(b.Ad), b.UstM, b.AltM, fretCapMm, b.AdimCm, BolgeSpiralleri[i].TurSayisi)));

    /// <summary>Proje modelinden kafes düzenini kurar.</summary>
    public static KafesDuzeni Kur(KazikProjeModeli m, double? boyM = null)
    {
        var k = m.Kazik;
        var d = k.Donati;
        var h = m.Ayarlar;
        double l = boyM ?? k.BoyM;

        // The pile diameter goes to cm, minus two covers and one fret diameter (mm to cm), then
        // back to m. Example: D=0.8 m, cover 7.5 cm, fret 10 mm gives 80−15−1=64 cm, so 0.64 m,
        // with a floor of 0.01.
        double spiralMerkezCapM = Math.Max(0.01,
            (k.CapM * 100.0 - 2.0 * d.PaspayiCm - d.FretCapiMm / 10.0) / 100.0);

        // A pitch of zero or less falls back to 20, in the same units as FretAraligiCm.
        double fretAdimM = d.FretAraligiCm > 1e-9 ? d.FretAraligiCm : 20.0;
        // The head dense zone is FretBasSikBolgeCapKati pile diameters long and the tip zone is
        // FretUcSikBolgeM; negative inputs are clamped to 0.
        var spiralBolgeleri = KazikDonatiHesabi.SpiralBolgeleri(
            l,
            Math.Max(0.0, h.FretBasSikBolgeCapKati) * k.CapM,
            Math.Max(0.0, h.FretUcSikBolgeM),
            h.FretSikAraligiCm,
            fretAdimM);

        bool icAktif = d.IcHalkaVar && d.IcHalkaBoyuM > 1e-6;
        double icUzunluk = icAktif ? Math.Min(d.IcHalkaBoyuM, l) : 0.0;
        // Uses the larger of 40 bar diameters (mm to m) and 0.8 D. Example: a 20 mm bar gives 0.8
        // m; D=1.2 gives 0.96, which is used.
        double icUzatma = icAktif ? Math.Max(40.0 * d.IcHalkaCapiEtkin / 1000.0, 0.8 * k.CapM) : 0.0;
        // Tightens the spiral from icUzunluk−icUzatma (not above the top) down to the inner cage's
        // lower end.
        if (icAktif)
            spiralBolgeleri = IcHalkaSargiSikilastir(spiralBolgeleri,
                Math.Max(0.0, icUzunluk - icUzatma), icUzunluk, h.FretSikAraligiCm);

        var distansDerinlikleri = new List<double>();
        if (icAktif)
        {
            // Spacers go every 2 m from the top, then one at the end. A length of 5 gives 0, 2, 4,
            // 5. The tolerance keeps an exact multiple from giving a duplicate: 4 gives 0, 2, 4.
            for (double z = 0.0; z < icUzunluk - 1e-9; z += DistansAraligiM)
                distansDerinlikleri.Add(z);
            distansDerinlikleri.Add(icUzunluk);
        }

        // Pitch is converted from cm to m for each zone to get its turns and wire length.
        var bolgeSpiralleri = spiralBolgeleri
            .Select(b => KazikDonatiHesabi.SpiralBoyuM(spiralMerkezCapM, b.AdimCm / 100.0, b.BoyM))
            .ToList();

        bool ringVar = h.RingCapiMm > 1e-9 && h.RingAraligiM > 1e-9;
        // Subtracts two covers, two frets and two main bars, plus one ring bar diameter, in cm,
        // with a floor of 5 cm.
        double ringMerkezCapCm = Math.Max(5.0,
            k.CapM * 100.0 - 2.0 * d.PaspayiCm - 2.0 * d.FretCapiMm / 10.0
                           - 2.0 * d.CubukCapiMm / 10.0 - h.RingCapiMm / 10.0);
        double ringBindirmeCm = KazikDonatiHesabi.RingBindirmeCm(h.RingCapiMm, h.RingKaynakPayiCapKati, 0.0);
        // Z bars exist only when the diameter, the spacing and the count per zone are all
        // positive.
        bool zVar = h.ZDemiriCapiMm > 1e-9 && h.ZDemiriAraligiM > 1e-9 && h.ZDemiriBolgeBasiAdet > 0;
        double zKafesCapM = Math.Max(0.05,
            (k.CapM * 100.0 - 2.0 * d.PaspayiCm - 2.0 * d.FretCapiMm / 10.0) / 100.0);

        var zBolgeYukseklikleriM = new List<double>();
        if (zVar)
        {
            // Splits the length below the start depth into steps of the spacing, with a shorter
            // last step. Example: l=10, start 1, spacing 4 gives 4, 4, 1. The count check stops
            // the loop at 201 zones.
            double zLoop = Math.Max(0.0, l - Math.Max(0.0, h.ZDemiriBaslangicM));
            while (zLoop > 1e-9 && zBolgeYukseklikleriM.Count <= 200)
            {
                double adim = Math.Min(h.ZDemiriAraligiM, zLoop);
                zBolgeYukseklikleriM.Add(adim);
                zLoop -= adim;
            }
        }

        return new KafesDuzeni
        {
            ZVar = zVar,
            ZCapMm = h.ZDemiriCapiMm,
            ZAraligiM = h.ZDemiriAraligiM,
            ZBaslangicM = h.ZDemiriBaslangicM,
            ZBolgeBasiAdet = h.ZDemiriBolgeBasiAdet,
            ZKolCm = Math.Max(0.0, h.ZDemiriKolCm),
            ZKafesCapM = zKafesCapM,
            ZBolgeYukseklikleriM = zBolgeYukseklikleriM,
            KazikBoyuM = l,
            IcSepetVar = icAktif,
            IcSepetBoyuM = icUzunluk,
            IcSepetUzatmaM = icUzatma,
            DistansDerinlikleriM = distansDerinlikleri,
            SpiralMerkezCapM = spiralMerkezCapM,
            Bolgeler = spiralBolgeleri,
            BolgeSpiralleri = bolgeSpiralleri,
            RingVar = ringVar,
            RingCapMm = h.RingCapiMm,
            RingMerkezCapCm = ringMerkezCapCm,
            RingBindirmeCm = ringBindirmeCm,
            RingBoyuM = KazikDonatiHesabi.RingBoyuM(ringMerkezCapCm, ringBindirmeCm),
            RingAraligiM = h.RingAraligiM,
            RingDerinlikleriM = ringVar ? KazikDonatiHesabi.RingDerinlikleri(l, h.RingBaslangicM, h.RingAraligiM) : [],
        };
    }

    /// <summary>Verilen kot aralığındaki adımları sıklaştırır.</summary>
    public static List<SpiralBolgesi> IcHalkaSargiSikilastir(IReadOnlyList<SpiralBolgesi> bolgeler,
        double zUst, double zAlt, double sikAdimCm)
    {
        var cikti = new List<SpiralBolgesi>();
        // An empty range or a non-positive dense pitch returns a copy of the zones unchanged.
        if (zAlt - zUst <= 1e-9 || sikAdimCm <= 1e-9)
        {
            cikti.AddRange(bolgeler);
            return cikti;
        }
        foreach (var b in bolgeler)
        {
            double ust = Math.Max(b.UstM, zUst);
            double alt = Math.Min(b.AltM, zAlt);
            // A zone is kept as is if it misses the range or its pitch is already no looser than
            // the dense pitch. Otherwise it is split into up to three parts in order. Example:
            // 0–10 m at 20 cm with range 4–6 at 10 cm gives 0–4@20, 4–6@10 and 6–10@20.
            if (alt - ust <= 1e-9 || b.AdimCm <= sikAdimCm + 1e-9)
            {
                cikti.Add(b);
                continue;
            }
            if (ust - b.UstM > 1e-9)
                cikti.Add(new SpiralBolgesi(b.Ad, b.UstM, ust, b.AdimCm));
            cikti.Add(new SpiralBolgesi("ek sık fret", ust, alt, sikAdimCm));
            if (b.AltM - alt > 1e-9)
                cikti.Add(new SpiralBolgesi(b.Ad, alt, b.AltM, b.AdimCm));
        }
        return cikti;
    }
}
