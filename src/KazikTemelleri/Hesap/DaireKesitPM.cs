/*
 * Computes the axial force–moment interaction of a solid circular section with bars on rings,
 * using the true circular compression segment. Coz checks the inputs, turns the rings into bar
 * heights with Cubuklar, then sweeps the neutral-axis depth through Pm. Pm uses DaireParcasi for
 * the concrete block and adds the bar forces. Coz sorts and merges the points into Diyagram, and
 * UyguYatay reads the resisting moment at the design axial force to form the usage ratio.
 * Compression is positive, forces are in kN and moments are in kNm about the section centre.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Ortak;
using KazikTemelleri.Domain;

namespace KazikTemelleri.Hesap;

/// <summary>
/// Dairesel kazık kesiti — esdeğer kare bloğa indirgeme olmadan,
/// gerçek daire + halkalı donatı üzerinden Pm.
/// </summary>
public static class DaireKesitPM
{
    /// <summary>Donatı halkası; YaricapCm dairesel merkezden ölçülür.</summary>
    public readonly record struct Halka(double YaricapCm, int Adet, double CapMm, double BaslangicAcisiDerece = 0);

    public const double EpsCu = 3.0e-3;
    public const double EsMpa = 2.00e5;
    public const double GamaMc = 1.50;
    public const double GamaMs = 1.15;

    /// <summary>Daire içi parçanın alan + basınçlı bölgenin ağırlık merkezi.</summary>
    public static (double AlanCm2, double YagmurCm) DaireParcasi(double capCm, double yKes)
    {
        // Gives the segment of the circle above the line y = yKes, with y measured from the
        // centre; th is the angle it subtends. For yKes = 0, th = π, the area is πr²/2 and the
        // centroid is 4r/(3π) above the centre.
        double r = capCm / 2;
        if (yKes <= -r) return (Math.PI * r * r, 0);
        if (yKes >=  r) return (0, 0);
        double th = 2 * Math.Acos(yKes / r);
        double alan = r * r / 2.0 * (th - Math.Sin(th));
        double d = th - Math.Sin(th);
        // For a vanishingly thin segment the centroid formula becomes 0/0, so the cut line is
        // returned as the centroid instead.
        double yg = d <= 1e-12 ? yKes : 4 * r / 3.0 * Math.Pow(Math.Sin(th / 2), 3) / d;
        return (alan, yg);
    }

    /// <summary>Halkalardaki çubukların merkeze uzaklığı ve alanları.</summary>
    private static List<(double rhoCm, double alanCm2)> Cubuklar(
        IEnumerable<Halka> halkalar)
    {
        var c = new List<(double, double)>();
        foreach (var h in halkalar)
        {
            if (h.Adet <= 0 || h.CapMm <= 0 || h.YaricapCm <= 0) continue;
            // Bar area in cm² from a diameter in mm is π d²/4 mm² divided by 100, so a 20 mm bar
            // gives about 3.14 cm².
            double aC = Math.PI * h.CapMm * h.CapMm / 400.0;
            for (int i = 0; i < h.Adet; i++)
            {
                // Only the height r·sin θ is kept, so bending is about one axis. Rings with a
                // non-positive count, diameter or radius are skipped.
                double theta = h.BaslangicAcisiDerece * Math.PI / 180.0 + 2*Math.PI * i / h.Adet; 
                c.Add((h.YaricapCm * Math.Sin(theta), aC));
            }
        }
        return c;
    }

    /// <summary>
    /// Verilen tarafsız eksen derinliği c için (Nd, Md) noktası.
    /// </summary>
    private static (double ndKn, double mdKnM) Pm(
        double cap, double c, double fcd, double fyd,
        List<(double rho, double A)> cubuklar)
    {
        double R = cap / 2;
        // The stress-block factor is taken from fck (fcd·GamaMc). It is 0.85 up to 25 MPa and
        // drops 0.006 per MPa, down to 0.7.
        double beta = Math.Clamp(0.85 - 0.006 * (fcd * GamaMc - 25.0), 0.7, 0.85);
        // a is the block depth from the top fibre, capped at the diameter; concrete from yLimit up
        // to the top works at 0.85 fcd.
        double a = Math.Min(cap, beta * c);
        double yLimit = R - a;
        var (alan, yg) = DaireParcasi(cap, yLimit);
        // MPa × cm² is 100 N, so × 0.1 gives kN; kN × cm / 100 in the moment lines gives kNm.
        double faux = 0.85 * fcd * alan * 0.1;
        double muMerkeze = faux * yg / 100.0;
        double yekz = R - c;

        foreach (var (rho, A) in cubuklar)
        {
            // Strain is linear, EpsCu at the top fibre (y = R) and zero at y = R − c; a positive
            // strain means compression.
            double epsi = c <= 1e-9 ? 0 : EpsCu * (rho - yekz) / c;
            double sigma = Math.Max(-fyd, Math.Min(fyd, EsMpa * epsi));
            // A compressed bar inside the block takes the place of concrete already counted, so
            // 0.85 fcd is taken off its stress.
            if (rho >= yLimit && sigma > 0) sigma -= 0.85 * fcd;
            double cc = sigma * A * 0.1;
            faux += cc;
            muMerkeze += cc * rho / 100.0;
        }
        return (faux, muMerkeze);
    }

    /// <summary>
    /// Daire kesit Pm diyagramı + Pm/Rm. halkalar örneğin TekHalka ile oluşturulur.
    /// </summary>
    public static DaireKesitSonucu Coz(double capM, double ndKn, double mdKnM,
        IReadOnlyList<Halka> halkalar, string betonSinifi = "C30/37", string celikSinifi = "B420C",
        int adim = 400)
    {
        var s = new DaireKesitSonucu();
        if (capM <= 1e-9) { s.Notlar.Add("bdw.aCU"); return s; }
        if (halkalar == null || halkalar.Count == 0)
        { s.Notlar.Add(OrtakDil.K("bdw.aCu")); return s; }
        double capCm = capM * 100.0;
        if (!Beton.Tanimli(betonSinifi))
        { s.Notlar.Add(OrtakDil.K("bdw.aAu", betonSinifi)); return s; }
        double fckMpa = Beton.FckMpa(betonSinifi);
        double fcd = fckMpa / GamaMc;
        // Yield is 500 MPa only for that one class literal and 420 otherwise; 420/1.15 gives about
        // 365.2 MPa.
        double fyd = (celikSinifi == "bdw.aaA" ? 500 : 420) / GamaMs;

        var cub = Cubuklar(halkalar);
        if (cub.Count == 0) { s.Notlar.Add("bdw.aCV"); return s; }
        s.AsCm2 = cub.Sum(x => x.alanCm2);
        double gross = Math.PI * capCm * capCm / 4.0;
        s.DonatiOrani = s.AsCm2 / gross;
        s.HalkaAdedi = halkalar.Count(b => b.Adet > 0);   // yerleşen halka sayısı

        // Pure tension: every bar yields and the concrete is ignored. The value is negative to
        // keep compression positive.
        s.SafCekmeKn = -s.AsCm2 * fyd * 0.1;
        // Pure compression is the net concrete area at 0.85 fcd plus all the steel at fyd, with
        // zero moment.
        s.SafBasincKn = (0.85 * fcd * (gross - s.AsCm2) + s.AsCm2 * fyd) * 0.1;

        var pts = new List<(double, double)> { (s.SafCekmeKn, 0) };
        for (int k = 1; k <= adim; k++)
        {
            // c runs from 2·cap/adim up to twice the diameter. With cap 100 cm and adim 400 the
            // step is 0.5 cm.
            double c = capCm * 2.0 * k / adim;      
            pts.Add(Pm(capCm, c, fcd, fyd, cub));
        }
        pts.Add((s.SafBasincKn, 0));
        pts.Sort((x, y) => x.Item1.CompareTo(y.Item1));
        
        // Points whose axial forces agree to three decimals are merged, keeping the larger moment.
        // This leaves one moment per axial force for interpolation.
        foreach (var grup in pts.GroupBy(x => Math.Round(x.Item1, 3)))
            s.Diyagram.Add((grup.Key, grup.Max(x => x.Item2)));
        s.Diyagram.Sort((x, y) => x.Item1.CompareTo(y.Item1));

        // An axial force outside the pure tension–compression range has no capacity. The result is
        // marked computed but MrKnM stays zero.
        if (ndKn <= s.SafCekmeKn - 1e-9 || ndKn >= s.SafBasincKn + 1e-9)
        {
            s.Notlar.Add(OrtakDil.K("bdw.aCv", ndKn, s.SafCekmeKn, s.SafBasincKn));
            s.Hesaplandi = true; return s;
        }

        s.MrKnM = UyguYatay(s.Diyagram, ndKn);
        // A resisting moment of about zero gives an infinite ratio, which fails the ≤ 1 check.
        s.PmOrani = s.MrKnM > 1e-9 ? Math.Abs(mdKnM) / s.MrKnM : double.PositiveInfinity;
        s.PmSagliyor = s.PmOrani <= 1.0;
        s.Notlar.Add(OrtakDil.K("bdw.aCW", capCm,
            s.HalkaAdedi, cub.Count, s.AsCm2, s.DonatiOrani * 100, 
            betonSinifi, fcd, celikSinifi, fyd, EpsCu, 
            Math.Clamp(0.85 - 0.006 * (fckMpa - 25.0), 0.7, 0.85)));
        s.Notlar.Add("bdw.aCw" + $"{ndKn:0.00}" + "bdw.aCX" 
            + $"{s.MrKnM:0.00}" + "bdw.Fc" + "bdw.aCx" + $"{Math.Abs(mdKnM):0.00}" + "bdw.aCY" 
            + (double.IsFinite(s.PmOrani) ? $"{s.PmOrani:0.000}" : "bdw.aCy") + (s.PmSagliyor ? "bdw.aaq" : "bdw.aCZ"));
        s.Notlar.Add(OrtakDil.K("bdw.aCz")); s.Hesaplandi = true; return s;
    }

    private static double UyguYatay(List<(double, double)> d, double nd)
    {
        // Interpolates the moment at nd linearly over the list sorted by axial force; outside its
        // range the end moment is returned.
        if (d.Count == 0) return 0;
        if (nd <= d[0].Item1) return d[0].Item2;
        if (nd >= d[^1].Item1) return d[^1].Item2;
        for (int i = 1; i < d.Count; i++)
        {
            if (d[i].Item1 < nd) continue;
            var (x0, y0) = d[i - 1];
            var (x1, y1) = d[i];
            // Uses the first point at or above nd and the point before it; Math.Max keeps a
            // zero-width step from dividing by zero.
            double t = (nd - x0) / Math.Max(1e-12, x1 - x0);
            return y0 + (y1 - y0) * t;
        }
        return d[^1].Item2;
    }

    /// <summary>Boyuna çubuk eksenlerinin kesit merkezine uzaklığı (cm).</summary>
    public static double CubukYaricapCm(double capM, double paspayiCm, 
        double fretCapMm, double cubukCapMm) => 
            capM * 100.0 / 2.0 - paspayiCm - fretCapMm / 10.0 - cubukCapMm / 20.0;

    /// <summary>Kazık donatısından tek halka oluşturur.</summary>
    public static List<Halka> TekHalka(KazikTanimi k, KazikDonatisi d)
    {
        // Bar radius is half the diameter minus cover, spiral diameter (mm/10) and half the bar
        // diameter (mm/20). A 1.0 m pile with 5 cm cover, a 10 mm spiral and 20 mm bars gives 43
        // cm.
        double yar = CubukYaricapCm(k.CapM, d.PaspayiCm, d.FretCapiMm, d.CubukCapiMm);
        // Places at least three bars on one ring, starting at angle zero.
        return new List<Halka> { new Halka(yar, Math.Max(3, d.CubukAdedi), d.CubukCapiMm) };
    }
}

/// <summary>Dairesel kesit Pm sonucu.</summary>
public sealed class DaireKesitSonucu
{
    /// <summary>
    /// Also true when Nd falls outside the diagram; then only the range note and the section data
    /// are filled in.
    /// </summary>
    public bool Hesaplandi { get; set; }
    public double MrKnM { get; set; }
    public double PmOrani { get; set; }
    public bool PmSagliyor { get; set; }
    public double SafBasincKn { get; set; }
    public double SafCekmeKn { get; set; }
    public double AsCm2 { get; set; }
    public double DonatiOrani { get; set; }
    public int HalkaAdedi { get; set; }
    /// <summary>
    /// Sorted by axial force, holding the largest moment for each rounded axial force.
    /// </summary>
    public List<(double nd, double md)> Diyagram { get; } = new();
    public List<string> Notlar { get; } = new();
}
