/*
 * Computes per-pile shadowing reductions in a pile group loaded laterally at a given angle. For
 * each pile and each load sense (one, or both signs when ciftYon is set), neighbours are projected
 * onto the load axis. Piles well ahead add to a fractional row number, and closely aligned piles
 * give a weighted row spacing. Both feed p-multiplier and βg functions, and the least favourable
 * sense is kept. A separate side-by-side factor from transversely close neighbours multiplies the
 * p-multiplier while the shared static YanYanaEtkin switch is on; that switch also selects the
 * note text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Ortak;
using KazikTemelleri.Domain;
using KazikTemelleri.Tbdy;

namespace KazikTemelleri.Hesap;

/// <summary>Kazık grubunda gölgelenme etkisi: her kazık için yükleme yönünde öndeki kazıklardan
/// kesirli sıra, p-çarpanı ve βg; ayrıca yan yana kazıklar için azaltma çarpanı.</summary>
public static partial class GrupGolgelenmesi
{
    /// <summary>
    /// At SD/D ≥ 8 there is no shadowing; this bound also limits which aligned piles count and
    /// which neighbours are counted for the warning.
    /// </summary>
    public const double EtkilesimSonuSD = 8.0;    // SD/D ≥ 8 ise gölgelenme yok
    /// <summary>
    /// Transverse SD/D bound used only to count side-by-side neighbours for the warning note.
    /// </summary>
    public const double YanYanaUyariSD = 3.0;

    /// <summary>Yan yana etki çarpanı uygulansın mı.</summary>
    public static bool YanYanaEtkin { get; set; } = true;
    public static string YanYanaDurumSatiri(bool acik) => acik
        ? OrtakDil.Sec("Yan yana etki analizi aktif (sinerji yöntemi — 3D RNA test)", "Transverse deflection superposition analysis active (3D FEM RNA test)")
        : OrtakDil.Sec("Yan yana etki analizi stabil (araştırma/tez amaçlı — istemci etkin tutarlılık denemesi sonucu)", "Transverse deflection superposition analysis stable (reserved for research/dissertation — disabled after client truth consistency review)");
    public const double YanYanaSinirSD = 3.75;    // Bu SD/D oranından itibaren yan yana etki yok

    /// <summary>
    /// A pile must be more than half a diameter ahead along the axis to count as in front.
    /// </summary>
    private const double OndeMesafeOrani = 0.5;
    /// <summary>
    /// Neighbours with cos² below 0.12, about 69.7° off the axis or more, are ignored for rows.
    /// </summary>
    private const double AsilCosEsigi = 0.12;
    /// <summary>
    /// cos² ≥ 0.5, within 45° of the axis, marks a pile as aligned.
    /// </summary>
    private const double HizaCosEsigi = 0.5;

    /// <summary>Yan yana kazık azaltma çarpanı: SD/D &lt; 3,75 için min(1; 0,64·(SD/D)^0,34),
    /// aksi hâlde 1.</summary>
    public static double YanYanaCarpani(double sD)
    {
        // Example: SD/D=2 gives 0.64·2^0.34 ≈ 0.810. Near 3.75 the formula reaches about 1, and
        // Min keeps the result at or below 1.
        if (sD >= YanYanaSinirSD)
        {
            return 1.0;
        }
        return Math.Min(1.0, 0.64 * Math.Pow(Math.Max(1e-6, sD), 0.34));
    }

    /// <summary>Bir kazığın yakınındaki tüm komşulardan gelen yan yana çarpanlarının, yükleme
    /// yönüne göre açıyla ağırlıklandırılmış çarpımı (0..1).</summary>
    public static double YanYanaToplamCarpani(KazikYeri k0, IReadOnlyList<KazikYeri> kaziklar,
                                              double capM, double aciDerece)
    {
        if (capM <= 1e-9)
        {
            return 1.0;
        }
        // Each close neighbour contributes sqrt(cos² + sin²·pg²). A pile on the load axis
        // contributes 1 and a purely transverse one contributes pg, so one transverse pile at
        // SD/D=2 gives 0.810. Contributions are multiplied together.
        double th = aciDerece * Math.PI / 180.0;
        double cx = Math.Cos(th), sy = Math.Sin(th);
        double cikarim = 1.0;

        foreach (var qi in kaziklar)
        {
            if (qi.No == k0.No)
            {
                continue;
            }
            double odx = qi.X - k0.X, dy = qi.Y - k0.Y;
            double s = Math.Sqrt(odx * odx + dy * dy);
            if (s < 1e-9)
            {
                continue;
            }
            // Coincident piles and piles at 3.75 D or more have no side effect.
            if (s / capM >= YanYanaSinirSD)
            {
                continue;
            }
            double ox = (odx * cx + dy * sy) / s;     // Yükleme yönüyle açının kosinüsü
            double rx = ox * ox;
            double pg = YanYanaCarpani(s / capM);
            cikarim *= Math.Sqrt(rx + (1.0 - rx) * pg * pg);
        }
        return Math.Clamp(cikarim, 0.0, 1.0);
    }

    /// <summary>Her kazık için yükleme yönündeki (çift yönlüde her iki yöndeki) kesirli sırayı,
    /// p-çarpanını ve βg'yi hesaplar; en elverişsiz yön esas alınır.</summary>
    public static List<KazikSirasi> Hesapla(IReadOnlyList<KazikYeri> kaziklar, double capM, double aciDerece,
                                           bool ciftYon = false, List<string> notlar = null)
    {
        var sonuc = new List<KazikSirasi>();
        // With no piles or no diameter, an empty list is returned.
        if (kaziklar.Count == 0 || capM <= 1e-9)
        {
            return sonuc;
        }
        double th = aciDerece * Math.PI / 180.0;
        double cx = Math.Cos(th), sy = Math.Sin(th);
        // The sign flips boyuna, so in two-way mode the opposite sense is also examined.
        double[] yonler = ciftYon ? new[] { 1.0, -1.0 } : new[] { 1.0 };
        int yanYanaKomsu = 0;
        // The first pass stores the capped row and spacing per pile and sense, the largest row per
        // sense, and the uncapped rows with their overall maximum.
        var siraBilgisi = new Dictionary<(int No, double Yon), (double Sira, double AralikM)>();
        var yonEnBuyukSira = new Dictionary<double, double>();
        foreach (var yon in yonler)
        {
            yonEnBuyukSira[yon] = 1.0;
        }
        var hamSira = new Dictionary<(int No, double Yon), double>();
        double enBuyukHamSira = 1.0;

        foreach (var k in kaziklar)
        {
            foreach (var yon in yonler)
            {
                var onde = new List<(double Mesafe, double Cos2)>();
                var hizali = new List<(double Mesafe, double Cos2)>();
                foreach (var qi in kaziklar)
                {
                    if (qi.No == k.No)
                    {
                        continue;
                    }
                    double dx = qi.X - k.X, dy = qi.Y - k.Y;
                    double s = Math.Sqrt(dx * dx + dy * dy);
                    if (s < 1e-9)
                    {
                        continue;
                    }
                    // boyuna is the signed projection on the load sense and is positive when qi is
                    // ahead; enine is the perpendicular distance; cos2 is the squared cosine of
                    // the angle to the axis.
                    double boyuna = (dx * cx + dy * sy) * yon;
                    double enine = Math.Abs(-dx * sy + dy * cx);
                    double cos2 = boyuna / s * (boyuna / s);
                    // Counted per pile and per sense, so in two-way mode the same pair is counted
                    // again; it is used only for the note.
                    if (s / capM < EtkilesimSonuSD && enine / capM < YanYanaUyariSD && cos2 < HizaCosEsigi)
                    {
                        yanYanaKomsu++;
                    }
                    if (cos2 < AsilCosEsigi)
                    {
                        continue;
                    }
                    if (boyuna > OndeMesafeOrani * capM)
                    {
                        onde.Add((boyuna, cos2));
                    }
                    if (cos2 >= HizaCosEsigi && s / capM < EtkilesimSonuSD)
                    {
                        hizali.Add((Math.Abs(boyuna), cos2));
                    }
                }
                // The spacing is double.MaxValue when there is no aligned pile; the grouping
                // window is half a diameter.
                double aralikM = HizaAraligi(hizali, capM * 0.5);
                double sira = 1.0;
                // The contributions of the in-front piles are added to the base row of 1.
                foreach (var katki in OnemliKomsular(onde, aralikM, capM * 0.5))
                {
                    sira += katki;
                }
                hamSira[(k.No, yon)] = sira;
                enBuyukHamSira = Math.Max(enBuyukHamSira, sira);
                // Stored rows are capped at 4; the uncapped value is kept for SiraKesirliHam and
                // ToplamSiraFiziksel.
                sira = Math.Min(sira, 4.0);
                siraBilgisi[(k.No, yon)] = (sira, aralikM);
                yonEnBuyukSira[yon] = Math.Max(yonEnBuyukSira[yon], sira);
            }
        }

        foreach (var k in kaziklar)
        {
            var enYetersiz = new KazikSirasi { No = k.No, KullanilanAciDerece = aciDerece };
            double enKucukP = double.MaxValue, enKucukBg = double.MaxValue;
            foreach (var yon in yonler)
            {
                var (sira, aralikM) = siraBilgisi[(k.No, yon)];
                // With no aligned pile the ratio becomes MaxValue, which is at least 8, so both
                // multipliers are 1.
                double siraOran = aralikM < double.MaxValue ? aralikM / capM : double.MaxValue;
                double pCarpani, betaG;
                if (siraOran >= EtkilesimSonuSD)
                {
                    pCarpani = 1.0;
                    betaG = 1.0;
                }
                else
                {
                    pCarpani = PCarpani.SatirKesirli(sira, siraOran, null);
                    // In two-way mode βg also receives the largest row of that sense as an
                    // envelope.
                    betaG = ciftYon
                        ? Denk16C1.BetaGZarfKesirli(sira, yonEnBuyukSira[yon], siraOran)
                        : Denk16C1.BetaGKesirli(sira, siraOran);
                }
                // The sense with the smallest p-multiplier supplies the row data, while the
                // smallest βg is tracked separately and may come from the other sense.
                if (pCarpani < enKucukP)
                {
                    enKucukP = pCarpani;
                    enYetersiz.SiraKesirli = sira;
                    // The integer row is the rounded fractional row, at least 1.
                    enYetersiz.Sira = Math.Max(1, (int)Math.Round(sira));
                    enYetersiz.SDOrani = siraOran < double.MaxValue ? siraOran : 0.0;
                    enYetersiz.SiraAralikM = aralikM < double.MaxValue ? aralikM : 0.0;
                }
                if (betaG < enKucukBg)
                {
                    enKucukBg = betaG;
                }
            }
            // The side factor scales the p-multiplier, and the product is clamped to 0..1.
            enYetersiz.YanYanaCarpani = YanYanaEtkin ? YanYanaToplamCarpani(k, kaziklar, capM, aciDerece) : 1.0;
            enYetersiz.PCarpani = Math.Clamp(enKucukP * enYetersiz.YanYanaCarpani, 0.0, 1.0);
            enYetersiz.BetaG = Math.Clamp(enKucukBg, 0.0, 1.0);
            // ToplamSira uses the capped per-sense maxima; ToplamSiraFiziksel uses the uncapped
            // maximum over all piles and senses.
            enYetersiz.ToplamSira = Math.Max(1, (int)Math.Round(yonEnBuyukSira.Values.Max()));
            enYetersiz.SiraKesirliHam = yonler.Max(yon => hamSira[(k.No, yon)]);
            enYetersiz.ToplamSiraFiziksel = Math.Max(1, (int)Math.Round(enBuyukHamSira));
            sonuc.Add(enYetersiz);
        }

        // Notes are written only when a list is given; Min and Max are safe here because sonuc is
        // non-empty at this point.
        if (notlar != null)
        {
            notlar.Add($"baa.bdw.ads{aciDerece:baa.bdw.cI}"
                + $"baa.bdw.adT{sonuc.Min(e => e.SiraKesirli):baa.bdw.ci}"
                + $"baa.bdw.OR{sonuc.Max(e => e.SiraKesirli):baa.bdw.ci}"
                + $"baa.bdw.adt{sonuc.Min(e => e.PCarpani):baa.bdw.ci}"
                + $"baa.bdw.OR{sonuc.Max(e => e.PCarpani):baa.bdw.ci}"
                + "baa.bdw.DI"
                + $"baa.bdw.adU{sonuc.Min(e => e.BetaG):baa.bdw.eF}"
                + $"baa.bdw.OR{sonuc.Max(e => e.BetaG):baa.bdw.eF}"
                + "baa.bdw.LO"
                + "baa.bdw.adu");
            // With the switch off and side-by-side neighbours counted, a warning is added with the
            // count and the 3 D threshold.
            if (YanYanaEtkin)
            {
                notlar.Add(YanYanaDurumSatiri(true));
                notlar.Add(OrtakDil.K("baa.bdw.adV", sonuc.Min(e => e.YanYanaCarpani), sonuc.Max(e => e.YanYanaCarpani)));
            }
            else if (yanYanaKomsu > 0 && notlar != null)
            {
                notlar.Add(OrtakDil.Sec(
                    $"baa.bdw.adv{yanYanaKomsu}baa.bdw.adW{YanYanaUyariSD:baa.bdw.cI}baa.bdw.adw",
                    $"baa.bdw.adX{yanYanaKomsu}baa.bdw.adx{YanYanaUyariSD:baa.bdw.cI}baa.bdw.adY"));
            }
        }
        return sonuc;
    }

    // En yakın hizalı kazıktan c kadar uzaklık içindeki kazıkların cos²θ³ ağırlıklı ortalama mesafesi.
    private static double HizaAraligi(List<(double Mesafe, double Cos2)> hizali, double c)
    {
        // No aligned pile means no row spacing, which is signalled by MaxValue.
        if (hizali.Count == 0)
        {
            return double.MaxValue;
        }
        // Piles within c of the nearest one are averaged with cos2³ weights. Example with D=1 and
        // c=0.5: distances 2.0 (cos2 1) and 2.3 (cos2 0.64) get weights 1 and 0.262, giving ≈
        // 2.062.
        var sirali = hizali.OrderBy(hiza => hiza.Mesafe).ToList();
        double ilkS = sirali[0].Mesafe;
        double pay = 0.0, payda = 0.0;
        for (int i_ = 0; i_ < sirali.Count; i_++)
        {
            var (s, on) = sirali[i_];
            if (s - ilkS > c)
            {
                break;
            }
            double a = on * on * on;
            pay += a * s;
            payda += a;
        }
        // If all weights are zero, the nearest distance is returned.
        return payda <= 1e-12 ? ilkS : pay / payda;
    }
}
