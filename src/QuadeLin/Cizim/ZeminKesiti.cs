/*
 * Holds the input for drawing a soil section and a small library of hatch patterns.
 * ZeminKesitiGirdisi bundles the layer names, text formatters, extents, soil layers and excluded
 * areas for one drawing. ZeminDeseni maps a pattern key to families of lines, and Cizgiler rotates
 * and scales them for use. AdindanSec turns a free-text soil name into a pattern key that is
 * always one of the table's keys, so its result can go straight to Var and Cizgiler.
 */
using System.Globalization;

namespace QuadeLin.Cizim;

public sealed class ZeminKesitiGirdisi
{
    public IReadOnlyList<(double X, double Y, double X2, double Y2)> HaricKutular { get; init; } = [];

    public double Birim { get; init; } = 1;

    public string KatmanTarama { get; init; } = ma.ox.kx();

    public string KatmanOlcu { get; init; } = ma.ox.kY();

    public string KatmanYazi { get; init; } = ma.ox.ky();

    public string KatmanSu { get; init; } = ma.ox.kZ();

    public Func<double, string> KotMetni { get; init; } =
        k => KotBayragi.SifirIsaretsiz(k.ToString(ma.ox.KN(), CultureInfo.InvariantCulture).Replace('.', ','));

    public Func<double, string>? YuzeyMetni { get; init; }
    public Func<ZeminTabakaCizimi, string>? TabakaMetni { get; init; }
    public Func<double, string>? SuMetni { get; init; }

    public double XSol { get; init; }
    public double XSag { get; init; }

    /// <summary>
    /// This is required, so the compiler rejects any object initializer that leaves it unset.
    /// </summary>
    public required Func<double, double> KotY { get; init; }
    public double ZeminUstKot { get; init; }
    public double AltKot { get; init; }

    public IReadOnlyList<ZeminTabakaCizimi> Tabakalar { get; init; } = [];

    /// <summary>
    /// The default is NaN, and any &lt;, &gt; or == comparison with NaN is false. Code reading this
    /// value has to test it with double.IsNaN.
    /// </summary>
    public double SuKotu { get; init; } = double.NaN;

    public IReadOnlyList<(double, double)> HaricKotlar { get; init; } = [];

    public IReadOnlyList<(double Xsol, double Xsag)> GovdeAraliklari { get; init; } = [];

    public double TaramaOlcegi { get; init; } = 9;

    public double YaziYuksekligi { get; init; } = 2.2;
}

public static class ZeminKatmani
{
    public const string Tarama = "ZEMIN-TARAMA";
    public const string Sinir = "ZEMIN-SINIR";
    public const string Su = "ZEMIN-SU";
    public const string Yazi = "ZEMIN-YAZI";
    public const string Kot = "ZEMIN-KOT";
    public static IReadOnlyList<(string Ad, int Renk)> Hepsi { get; } =
    [
        (ma.ox.kx(), 42),
        (ma.ox.kY(), 8),
        (ma.ox.kZ(), 5),
        (ma.ox.ky(), 7),
        (ma.ox.kz(), 7),
    ];
}

public static class ZeminDeseni
{
    public const string Kum = "KUM";
    public const string Kil = "KIL";
    public const string Silt = "SILT";
    public const string Cakil = "GRAVEL";
    public const string Kaya = "KAYA";
    public const string Dolgu = "DOLGU";

    /// <summary>
    /// Call this before Cizgiler, whose dictionary lookup throws KeyNotFoundException for an
    /// unknown key. A null name returns false here instead of throwing.
    /// </summary>
    public static bool Var(string ad) => ad is not null && Tablo.ContainsKey(ad);

    /// <summary>Karo birim boyutu çarpanıyla bir deseni, kesitin kesilmesi için
    /// parçalara çevirir.</summary>
    public static IReadOnlyList<Cizgi> Cizgiler(string ad, double olcek, double aciDerece)
    {
        var liste = new List<Cizgi>();
        foreach (var parca in Tablo[ad])
        {
            // The repeat offset is rotated by aci (family angle plus rotation), while the base
            // point is rotated by r (rotation only). Example: family angle 45, rotation 0, Ox 0,
            // Oy 0.30 and scale 9 give sx ≈ -1.909 and sy ≈ 1.909.
            var aci = (parca.Aci + aciDerece) * Math.PI / 180;
            var r = aciDerece * Math.PI / 180;
            double dx = (parca.Bx * Math.Cos(r) - parca.By * Math.Sin(r)) * olcek;
            double dy = (parca.Bx * Math.Sin(r) + parca.By * Math.Cos(r)) * olcek;
            double sx = (parca.Ox * Math.Cos(aci) - parca.Oy * Math.Sin(aci)) * olcek;
            double sy = (parca.Ox * Math.Sin(aci) + parca.Oy * Math.Cos(aci)) * olcek;
            // Scaling keeps each dash length's sign, so drawn and gap entries stay apart, and an
            // empty array stays empty.
            liste.Add(new Cizgi(parca.Aci + aciDerece, dx, dy, sx, sy,
                                parca.Parcalar.Select(p => p * olcek).ToArray()));
        }
        return liste;
    }

    /// <summary>
    /// Each value here holds one or more line families in unit-tile sizes; Cizgiler scales them
    /// later. Every key is one that AdindanSec can return.
    /// </summary>
    private static readonly Dictionary<string, Aile[]> Tablo = new(StringComparer.Ordinal)
    {
        [ma.ox.Le()] = [new(0, 0, 0, 0, 0.35, [])],
        [ma.ox.Lf()] = [new(0, 0, 0, 0, 0.40, [0.5, -0.3]),
                new(0, 0.4, 0.2, 0, 0.40, [0.5, -0.3])],
        [ma.ox.LH()] = [new(0, 0, 0, 0, 0.30, [0.0, -0.3]),
                new(0, 0.15, 0.15, 0, 0.30, [0.0, -0.3])],
        [ma.ox.LN()] = [new(45, 0, 0, 0, 0.30, []),
                new(135, 0, 0, 0, 0.30, [])],
        [ma.ox.LJ()] = [new(0, 0, 0, 0, 0.45, [0.22, -0.28]),
                new(62, 0.10, 0.14, 0, 0.48, [0.20, -0.30]),
                new(118, 0.24, 0.06, 0, 0.52, [0.24, -0.26]),
                new(30, 0.05, 0.30, 0, 0.50, [0.16, -0.34]),
                new(95, 0.18, 0.22, 0, 0.47, [0.21, -0.29])],
        [ma.ox.Lo()] = [new(45, 0, 0, 0, 0.45, []),
                new(0, 0, 0, 0, 0.45, [0.15, -0.30])],
    };

    /// <summary>Bir birim karoda çizgi ailesi: Aci (derece), başlangıç ofseti
    /// (Bx,By), yineleme aralığı (Ox,Oy), çizgi boyunca parçalar (bitim/boşluk).</summary>
    public sealed record Aile(double Aci, double Bx, double By,
                              double Ox, double Oy, double[] Parcalar);

    public readonly record struct Cizgi(double Aci, double Bx, double By,
                                        double Ox, double Oy, double[] Parcalar);

    public static string AdindanSec(string ad, bool drenajsiz)
    {
        // A null name becomes empty, and empty tokens are dropped. A blank or separator-only name
        // therefore yields no words and falls through to the default.
        var d = (ad ?? string.Empty)
            .ToLower(CultureInfo.GetCultureInfo(ma.ox.LA()))
            .Split([' ', '-', '/', ',', '(', ')', '.', '\t'],
                   StringSplitOptions.RemoveEmptyEntries);
        // Words are scanned from last to first, so a later word that matches decides the result
        // over an earlier one.
        for (int i = d.Length - 1; i >= 0; i--)
        {
            var s = d[i];
            // Words longer than four characters that carry any of these endings are skipped and
            // never tested by prefix.
            if (s.Length > 4
                && (s.EndsWith(ma.ox.La())
                    || s.EndsWith(ma.ox.LB())
                    || s.EndsWith(ma.ox.Lb())
                    || s.EndsWith(ma.ox.LC())
                    || s.EndsWith(ma.ox.Lc())
                    || s.EndsWith(ma.ox.LD())))
                continue;
            // The prefix groups are tried in this order, so a word that fits several groups
            // returns the first group's key.
            if (s.StartsWith(ma.ox.Ld()) || s.StartsWith(ma.ox.LE())) return ma.ox.Le();
            if (s.StartsWith(ma.ox.LF())) return ma.ox.Lf();
            if (s.StartsWith(ma.ox.LG()) || s.StartsWith(ma.ox.Lg())) return ma.ox.LH();
            if (s.StartsWith(ma.ox.Lh()) || s.StartsWith(ma.ox.LI()) || s.StartsWith(ma.ox.Li())) return ma.ox.LJ();
            if (s.StartsWith(ma.ox.Lj()) || s.StartsWith(ma.ox.LK()) || s.StartsWith(ma.ox.Lk()) || s.StartsWith(ma.ox.LL()) || s.StartsWith(ma.ox.Ll()) || s.StartsWith(ma.ox.LM()) || s.StartsWith(ma.ox.Lm())) return ma.ox.LN();
            if (s.StartsWith(ma.ox.Ln()) || s.StartsWith(ma.ox.LO())) return ma.ox.Lo();
        }
        // No word matched, so the drenajsiz flag alone chooses between two keys.
        return drenajsiz ? ma.ox.Le() : ma.ox.LH();
    }
}
