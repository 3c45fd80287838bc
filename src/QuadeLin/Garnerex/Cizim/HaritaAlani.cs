using QuadeLin.Ortak;
using QuadeLin.Garnerex.Ag;
using QuadeLin.Garnerex.Fem;

namespace QuadeLin.Garnerex.Cizim;

/// <summary>
/// Düğümlerde tanımlı skaler alan: ToplamYuk için düğüm değerleri Fem'den, hız için element
/// sabit değeri düğümlere ağırlıklı ortalama dağıtılır. Boşluk suyu sızma içinde negatif
/// (emme) gerçek değerlerdir; dolgu üretiminde doyma maskesinde negatifler hariç tutulur.
/// </summary>
public sealed class HaritaAlani
{
    public HaritaDegiskeni Degisken { get; init; }
    public double[] Deger { get; init; } = Array.Empty<double>();
    /// <summary>Doygun bölge maskesi — dolgu sınırları için; null olursa tüm düğümler.</summary>
    public double[]? Maske { get; init; }
    /// <summary>Bölgede emme değişimi gösterilsin mi (sızma)? Hariçse maske tabanlı dolgu.</summary>
    public bool EmmeDahil { get; init; } = false;

    public string Ad => Adi(Degisken);
    public string Birim => Birimi(Degisken);

    public static string Adi(HaritaDegiskeni d) => d switch
    {
        HaritaDegiskeni.ToplamYuk => OrtakDil.C(uj.wa.SX()),
        HaritaDegiskeni.BoslukSuyu => OrtakDil.C(uj.wa.Sx()),
        HaritaDegiskeni.HizBileske => OrtakDil.C(uj.wa.SY()),
        HaritaDegiskeni.HizDusey => OrtakDil.C(uj.wa.Sy()),
        HaritaDegiskeni.HidrolikEgim => OrtakDil.C(uj.wa.SZ()),
        _ => OrtakDil.C(uj.wa.Sz()),
    };

    public static string Birimi(HaritaDegiskeni d) => d switch
    {
        HaritaDegiskeni.ToplamYuk => uj.wa.fv(),
        HaritaDegiskeni.BoslukSuyu => uj.wa.fX(),
        HaritaDegiskeni.HizBileske or HaritaDegiskeni.HizDusey => OrtakDil.C(uj.wa.sA()),
        _ => uj.wa.RU(),
    };

    // ----- Çözüm sonucundan alan kurma -----
    public static HaritaAlani? Kur(SizmaSonucu s, HaritaDegiskeni d)
    {
        // Returns null for the no-field choice, a failed solution or an invalid mesh, so callers
        // must handle a missing map.
        if (d == HaritaDegiskeni.Yok || !s.Basarili || !s.Ag.Gecerli) return null;
        int n = s.Ag.Dugumler.Count;

        switch (d)
        {
            case HaritaDegiskeni.ToplamYuk:
                // Arrays are cloned so the map does not share storage with the solution. Without
                // an unsaturated analysis, U becomes the mask and its negative nodes drop out of
                // fill and scale. With one, no mask is set and suction is shown.
                return new HaritaAlani { Degisken = d, Deger = (double[])s.H.Clone(), Maske = s.DoygunOlmayan ? null : s.U, EmmeDahil = s.DoygunOlmayan };
            case HaritaDegiskeni.BoslukSuyu:
                return new HaritaAlani { Degisken = d, Deger = (double[])s.U.Clone(), Maske = s.DoygunOlmayan ? null : s.U, EmmeDahil = s.DoygunOlmayan };
        }

        // Vektör türleri: element değerleri (hız Vx/Vz, gradyan) düğümlere alanla
        // ağırlıklı ortalanır.
        if (s.Hiz.Length != s.Ag.Ucgenler.Count) return null;
        // Per-node sums of value*area and of area. Their ratio is the area-weighted mean of the
        // surrounding elements.
        var toplam = new double[n];
        var alanToplam = new double[n];
        for (int k = 0; k < s.Ag.Ucgenler.Count; k++)
        {
            var (i, j, m) = s.Ag.Ucgenler[k];
            var a = s.Ag.Dugumler[i]; var b = s.Ag.Dugumler[j]; var c = s.Ag.Dugumler[m];
            // Half the absolute cross product gives the triangle area regardless of node order.
            double area = Math.Abs((b.X - a.X) * (c.Y - a.Y) - (c.X - a.X) * (b.Y - a.Y)) / 2;
            var (vx, vz) = s.Hiz[k];
            // Elements beyond the end of Gradyan count as zero gradient.
            var (gx, gz) = k < s.Gradyan.Length ? s.Gradyan[k] : (0.0, 0.0);
            // Velocities are scaled by 86400, the seconds in a day. Vertical speed keeps its sign.
            double deger = d switch
            {
                HaritaDegiskeni.HizBileske => Math.Sqrt(vx * vx + vz * vz) * 86400.0,
                HaritaDegiskeni.HizDusey => vz * 86400.0,
                _ => Math.Sqrt(gx * gx + gz * gz),      // hidrolik eğim
            };
            foreach (int v in new[] { i, j, m })
            {
                toplam[v] += deger * area;
                alanToplam[v] += area;
            }
        }
        var alan = new double[n];
        // Example: a node in triangles of area 2 (value 1) and area 1 (value 4) gets (2 + 4) / 3 =
        // 2. A node in no triangle gets NaN.
        for (int v = 0; v < n; v++) alan[v] = alanToplam[v] > 0 ? toplam[v] / alanToplam[v] : double.NaN;
        return new HaritaAlani { Degisken = d, Deger = alan };
    }

    /// <summary>Bir noktadaki değer (içermeyen/negatif alanda NaN).</summary>
    public double Oku(SizmaSonucu s, double x, double y)
    {
        // A negative element index means the point lies outside the mesh. Otherwise g1..g3 are the
        // weights of the three corners.
        int eleman = s.Bul(x, y, out double g1, out double g2, out double g3);
        if (eleman < 0) return double.NaN;
        var (i, j, m) = s.Ag.Ucgenler[eleman];
        // The mask is interpolated with the same weights. A point becomes NaN only where the
        // interpolated mask is negative, even if one corner alone is negative.
        if (Maske != null && (g1 * Maske[i] + g2 * Maske[j] + g3 * Maske[m]) < 0)
            return double.NaN;                       // doymamış bölgede
        return g1 * Deger[i] + g2 * Deger[j] + g3 * Deger[m];
    }
}
