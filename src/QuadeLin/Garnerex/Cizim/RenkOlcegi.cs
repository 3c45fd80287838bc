/*
 * Maps scalar values to colours by dividing a Min..Max range into equal bands and taking each
 * band's colour from the middle of a piecewise-linear palette. Oto derives the range from a
 * HaritaAlani, skipping NaN and masked-out nodes and rounding outward to a 1-2-5 step. Bant picks
 * a value's band, BantRengi its colour through PaletRengi, and Etiket formats legend values with a
 * precision chosen by the range width.
 */
using System.Globalization;
using QuadeLin.Ortak;

namespace QuadeLin.Garnerex.Cizim;

/// <summary>Renk ölçeği: min..max aralığı, N eşit banda bölüm ve palete göre renk.</summary>
public sealed class RenkOlcegi
{
    public double Min { get; init; }
    public double Max { get; init; }
    public int BantSayisi { get; init; } = 20;
    public RenkPaleti Palet { get; init; } = RenkPaleti.Gokkusagi;

    /// <summary>Palet renginin normalize konumda (0..1) RGB'si — BantRengi/Renk'in
    /// dayandığı nokta.</summary>
    public static (byte R, byte G, byte B) PaletRengi(RenkPaleti p, double t)
    {
        // RenkKoru selects the second control-point table; every other palette uses the first.
        var ist = p == RenkPaleti.RenkKoru ? DugumRenkPaleti : DugumPaleti;
        t = double.IsNaN(t) ? 0 : Math.Clamp(t, 0, 1);
        for (int k = 1; k < ist.Length; k++)
        {
            if (t <= ist[k].Konum)
            {
                var alt = ist[k - 1]; var ust = ist[k];
                // Linear interpolation between the surrounding stops: t=0.07 in the first table
                // lies halfway between 0.00 and 0.14, giving (8, 75, 222), since 222.5 rounds to
                // even. Math.Max guards against zero spacing between stops.
                double o = (t - alt.Konum) / Math.Max(1e-12, ust.Konum - alt.Konum);
                return ((byte)Math.Round(alt.R + (ust.R - alt.R) * o),
                        (byte)Math.Round(alt.G + (ust.G - alt.G) * o),
                        (byte)Math.Round(alt.B + (ust.B - alt.B) * o));
            }
        }
        return (ist[^1].R, ist[^1].G, ist[^1].B);
    }

    public int Bant(double v)
    {
        // A collapsed range puts every value in band 0.
        if (Max - Min < 1e-300) return 0;
        // With Min 0, Max 10 and 20 bands, v=3.7 gives floor(7.4)=7; v=Max gives 20 and is clamped
        // to 19, and values outside the range land in the end bands.
        return Math.Clamp((int)Math.Floor((v - Min) / (Max - Min) * BantSayisi), 0, BantSayisi - 1);
    }

    public (byte R, byte G, byte B) BantRengi(int k)
    {
        // The band centre is sampled: band 7 of 20 uses t=0.375.
        double t = BantSayisi <= 1 ? 0.5 : (k + 0.5) / BantSayisi;
        return PaletRengi(Palet, t);
    }

    public (byte R, byte G, byte B) Renk(double v) => BantRengi(Bant(v));

    /// <summary>Bant k alt sınır değeri.</summary>
    public double Sinir(int k) => Min + (Max - Min) * k / BantSayisi;

    /// <summary>Otomatik ölçek: maskelenmemiş değerlerin min..max aralığı, aralığın onda
    /// birine göre 1-2-5 adımına yuvarlanır. Emme gösterilmeyen boşluk suyu haritasında
    /// min 0'ın altına inmez.</summary>
    public static RenkOlcegi Oto(HaritaAlani a, int bantSayisi = 20,
                                 RenkPaleti palet = RenkPaleti.Gokkusagi)
    {
        double min = double.PositiveInfinity, max = double.NegativeInfinity;
        for (int v = 0; v < a.Deger.Length; v++)
        {
            double val = a.Deger[v];
            if (double.IsNaN(val)) continue;
            // Nodes with a negative mask value do not influence the scale.
            if (a.Maske != null && a.Maske[v] < 0) continue;       // doygunsuz ölçek dışı
            if (val < min) min = val;
            if (val > max) max = val;
        }
        // With no usable value the infinities remain, so a default 0..1 range is used.
        if (double.IsInfinity(min)) { min = 0; max = 1; }
        if (a.Degisken == HaritaDegiskeni.BoslukSuyu && !a.EmmeDahil) min = Math.Max(0, min);

        // Widening a flat range keeps the step and the band division nonzero.
        if (max - min < 1e-9) max = min + 1;
        // For values 0.3..7.8 the span is 7.5, a tenth is 0.75, which rounds up to step 1, so the
        // scale becomes 0..8.
        double adim = Yuvarla(((max - min)) / 10);
        min = Math.Floor(min / adim) * adim;
        max = Math.Ceiling(max / adim) * adim;
        // The band count is clamped to 2..64 whatever the caller passes.
        return new RenkOlcegi { Min = min, Max = max,
                                 BantSayisi = Math.Clamp(bantSayisi, 2, 64),
                                 Palet = palet };
    }

    public string Etiket(double v, CultureInfo? k = null)
    {
        // Without a culture the shared OrtakDil.Kultur is used.
        k ??= OrtakDil.Kultur;
        double aralik = Math.Abs(Max - Min);
        // Ondalık basamak sayısı aralığa göre seçilir.
        string bicim = aralik >= 200 ? uj.wa.bI()
                     : aralik >= 20 ? uj.wa.Bj()
                     : aralik >= 2 ? uj.wa.bU()
                     : aralik >= 0.2 ? uj.wa.Cz()
                     : uj.wa.df();
        return v.ToString(bicim, k);
    }

    // 1-2-5 adımına yuvarla.
    private static double Yuvarla(double s)
    {
        // Non-positive input yields 1, so callers never divide by a zero step.
        if (s <= 0) return 1;
        // green is the largest power of ten not above s; the ratio, between 1 and 10, is raised to
        // the next of 1, 2, 5 or 10.
        double green = Math.Pow(10, Math.Floor(Math.Log10(s)));
        double oran = s / green;
        double m = oran <= 1 ? 1 : oran <= 2 ? 2 : oran <= 5 ? 5 : 10;
        return m * green;
    }

    // Mavi → siyan → yeşil → sarı → kırmızı, 9 kontrol noktası.
    private static readonly (double Konum, byte R, byte G, byte B)[] DugumPaleti =
    {
        (0.00,  16,  40, 200), (0.14,   0, 110, 245), (0.28,   0, 190, 215),
        (0.42,  20, 170,  60), (0.56, 130, 210,  20), (0.68, 245, 225,   0),
        (0.80, 250, 145,   0), (0.92, 225,  40,  20), (1.00, 150,  16,  20),
    };

    // Viridis benzeri perceptual palet (mor→mavi→teal→yeşil→sarı).
    private static readonly (double Konum, byte R, byte G, byte B)[] DugumRenkPaleti =
    {
        (0.000, 68,   1,  84), (0.111, 72,  39, 119), (0.222, 62,  73, 137),
        (0.333, 49, 104, 142), (0.444, 38, 130, 142), (0.556, 31, 158, 137),
        (0.667, 53, 183, 121), (0.778, 110, 206,  88), (0.889, 181, 222,  43),
        (1.000, 253, 231,  37),
    };
}
