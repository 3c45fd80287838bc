using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace VeriRaporu.Kopru;

/// <summary>
/// Temel planı poligonları için geometri denetimleri ve eşleştirme.
/// Yönelim sarma yönünden bağımsızdır (<see cref="Alan"/> kullanılır).
/// </summary>
public static class TemelPoligonuEsleme
{
    /// <summary>Eşleştirme toleransı (metre).</summary>
    public const double Tolerans = 0.05;

    /// <summary>Alan ağırlıklı poligon merkezi (shoelace sentroidi); alan sıfırsa nokta ortalaması.</summary>
    public static (double X, double Y) AlanMerkezi(IReadOnlyList<(double X, double Y)> c)
    {
        // An empty list gives the origin rather than throwing from Average below.
        if (c.Count == 0) return (0, 0);
        double a = 0, cx = 0, cy = 0;
        for (int i = 0; i < c.Count; i++)
        {
            var (x1, y1) = c[i];
            // The modulo closes the ring from the last vertex back to the first, so the list must
            // not repeat its first point at the end.
            var (x2, y2) = c[(i + 1) % c.Count];
            double k = x1 * y2 - x2 * y1;
            a += k; cx += (x1 + x2) * k; cy += (y1 + y2) * k;
        }
        // A near-zero signed area (collinear or degenerate points) would make the division below
        // blow up, so the plain vertex mean is used instead.
        if (Math.Abs(a) < 1e-9) return (c.Average(p => p.X), c.Average(p => p.Y));
        // a is twice the signed area, so 3a equals 6A. The sign cancels, so winding does not
        // matter. For the unit square: a=2, cx=cy=3, giving (0.5, 0.5).
        return (cx / (3 * a), cy / (3 * a));
    }

    /// <summary>Shoelace alanı, m² (sarma yönünden bağımsız).</summary>
    public static double Alan(IReadOnlyList<(double X, double Y)> c)
    {
        if (c.Count < 3) return 0;
        double a = 0;
        for (int i = 0; i < c.Count; i++)
        {
            var (x1, y1) = c[i];
            var (x2, y2) = c[(i + 1) % c.Count];
            a += x1 * y2 - x2 * y1;
        }
        return Math.Abs(a) / 2;
    }

    /// <summary>
    /// Poligon noktalarını temizler: sonlu olmayan satırları atar, kapanış
    /// tekrarını siler; 3'ten az nokta veya ihmal edilebilir alan varsa null dönülür.
    /// </summary>
    public static List<(double X, double Y)>? Temizle(IEnumerable<(double X, double Y)> kaynak)
    {
        var c = kaynak.Where(p => double.IsFinite(p.X) && double.IsFinite(p.Y)).ToList();
        // The closing repeat is dropped so that a closed and an open copy of the same outline have
        // equal counts in AyniCokgen.
        if (c.Count > 1 && Math.Abs(c[0].X - c[^1].X) < 1e-6 && Math.Abs(c[0].Y - c[^1].Y) < 1e-6)
            c.RemoveAt(c.Count - 1);
        // Outlines under 0.01 m² are treated as unusable.
        return c.Count >= 3 && Alan(c) > 0.01 ? c : null;
    }

    /// <summary>TM3'ü merkeze göre 3 hane yuvarlanan göreli şekle dönüştürür.</summary>
    public static List<(double X, double Y)> GoreliYap(IReadOnlyList<(double X, double Y)> tm3, out (double X, double Y) merkez)
    {
        var m = AlanMerkezi(tm3);
        merkez = m;
        return tm3.Select(p => (Math.Round(p.X - m.X, 3), Math.Round(p.Y - m.Y, 3))).ToList();
    }

    /// <summary>Göreli şekli (aynı merkez düşümüyle) TM3'e geri çevirir.</summary>
    public static List<(double X, double Y)> MutlakYap(IReadOnlyList<(double X, double Y)> goreli, (double X, double Y) capa)
        => goreli.Select(p => (Math.Round(capa.X + p.X, 3), Math.Round(capa.Y + p.Y, 3))).ToList();

    /// <summary>
    /// İki göreli çokgen aynı mı? Nokta sayısı aynı ve ileri/ters yürüyüşün
    /// herhangi bir başlangıcıyla tolerans dahilinde örtüşüyorsa eşittir.
    /// </summary>
    public static bool AyniCokgen(IReadOnlyList<(double X, double Y)> a, IReadOnlyList<(double X, double Y)> b, double tol = Tolerans)
    {
        if (a.Count != b.Count || a.Count == 0) return false;
        int n = a.Count;
        for (int yon = 0; yon < 2; yon++)
            for (int s = 0; s < n; s++)
            {
                bool esit = true;
                for (int i = 0; i < n && esit; i++)
                {
                    // C# % can be negative, so n is added back. For n=4, s=1, i=3: (-2+4)%4 = 2.
                    int j = yon == 0 ? (s + i) % n : ((s - i) % n + n) % n;
                    esit = Math.Abs(a[i].X - b[j].X) <= tol && Math.Abs(a[i].Y - b[j].Y) <= tol;
                }
                if (esit) return true;
            }
        return false;
    }

    /// <summary>Göreli şekil kimliği (koordinatlar 2 hane yuvarlanır).</summary>
    public static string Imza(IEnumerable<(double X, double Y)> goreli)
    {
        var sb = new StringBuilder();
        foreach (var (x, y) in goreli)
            sb.Append(Math.Round(x, 2).ToString("0.00", CultureInfo.InvariantCulture)).Append(',')
              .Append(Math.Round(y, 2).ToString("0.00", CultureInfo.InvariantCulture)).Append(';');
        return sb.ToString();
    }

    /// <summary>
    /// Sondaj çiftlerinden (plan → TM3) ortak ötelemeyi bulur. Çift yoksa ya da
    /// herhangi bir çiftin ötelemesi ortalamadan toleranstan fazla saparsa null.
    /// </summary>
    public static (double X, double Y)? SondajlardanCapa(IReadOnlyList<(double PlanX, double PlanY, double Tm3X, double Tm3Y)> ciftler, double tol = 0.5)
    {
        if (ciftler.Count == 0) return null;
        var netice = ciftler.Select(c => (c.Tm3X - c.PlanX, c.Tm3Y - c.PlanY)).ToList();
        double mx = netice.Average(a => a.Item1), my = netice.Average(a => a.Item2);
        // Each pair's offset must lie within tol of the mean on both axes. With tol 0.5, offsets X
        // of 10.0 and 11.2 (mean 10.6) fail.
        if (netice.Any(a => Math.Abs(a.Item1 - mx) > tol || Math.Abs(a.Item2 - my) > tol)) return null;
        return (mx, my);
    }
}
