/*
 * Provides an editable table of reachable jet grout diameters keyed by SPT N. There is one
 * diameter array per jet system for coarse (Kum) and fine (Kil) soil. UlasilabilirCm reads a value
 * by clamping and interpolating. Kopyala clones every array, so an edited copy shares no array
 * with the original.
 */
using ZeminIyilestirme.Domain.Yontemler;

namespace ZeminIyilestirme.Iyilestirme;

public sealed class JetCapTablosu
{
    /// <summary>Tablonun SPT N değerleri.</summary>
    public double[] NDegerleri { get; set; } = [5, 10, 20, 30, 40];
    public double[] KumJet1Cm { get; set; } = [100, 90, 70, 55, 45];
    public double[] KumJet2Cm { get; set; } = [170, 150, 120, 95, 80];
    public double[] KumJet3Cm { get; set; } = [250, 220, 170, 140, 115];
    public double[] KilJet1Cm { get; set; } = [90, 80, 60, 45, 35];
    public double[] KilJet2Cm { get; set; } = [150, 130, 100, 80, 65];
    public double[] KilJet3Cm { get; set; } = [220, 190, 150, 120, 95];

    /// <summary>
    /// SPT N değerine göre ulaşılabilir çap (cm). Kum ve kil için ayrı tablo;
    /// arası doğrusal enterpolasyon, tablo dışında uçtaki değer.
    /// </summary>
    public double UlasilabilirCm(JetSistemi sistem, double nSpt, bool iriDaneli)
    {
        // Jet1 and Jet2 choose their sand or clay array by iriDaneli. Coarse Jet3 uses KumJet3Cm,
        // and every other case falls to KilJet3Cm.
        double[] dizi = sistem switch
        {
            JetSistemi.Jet1 when iriDaneli => KumJet1Cm,
            JetSistemi.Jet2 when iriDaneli => KumJet2Cm,
            JetSistemi.Jet3 when iriDaneli => KumJet3Cm,
            JetSistemi.Jet1 => KilJet1Cm,
            JetSistemi.Jet2 => KilJet2Cm,
            _ => KilJet3Cm
        };
        var n = NDegerleri;
        // Using the shorter of the two lengths keeps an edited table with arrays of unequal length
        // from indexing past either array.
        int k = Math.Min(n.Length, dizi.Length);
        if (k == 0) return 0;
        // N values outside the table range return the end value. For example, with the default
        // Jet1 sand array, N 3 gives 100 and N 50 gives 45.
        if (nSpt <= n[0]) return dizi[0];
        if (nSpt >= n[k - 1]) return dizi[k - 1];
        for (int i = 0; i < k - 1; i++)
        {
            // The loop takes the first interval whose upper N is not below nSpt, which relies on
            // NDegerleri being ascending. For example, with Jet2 sand at N 25, the interval is
            // 20..30 with t = 0.5, giving 120 + 0.5 × (95 − 120) = 107.5.
            if (!(nSpt > n[i + 1]))
            {
                double t = (nSpt - n[i]) / (n[i + 1] - n[i]);
                return dizi[i] + t * (dizi[i + 1] - dizi[i]);
            }
        }
        return dizi[k - 1];
    }

    public JetCapTablosu Kopyala() => new()
    {
        NDegerleri = (double[])NDegerleri.Clone(),
        KumJet1Cm = (double[])KumJet1Cm.Clone(),
        KumJet2Cm = (double[])KumJet2Cm.Clone(),
        KumJet3Cm = (double[])KumJet3Cm.Clone(),
        KilJet1Cm = (double[])KilJet1Cm.Clone(),
        KilJet2Cm = (double[])KilJet2Cm.Clone(),
        KilJet3Cm = (double[])KilJet3Cm.Clone()
    };
}
