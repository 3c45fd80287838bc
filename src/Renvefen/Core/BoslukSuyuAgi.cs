/*
 * Holds a pore-pressure field on a triangle mesh and answers point queries by linear interpolation
 * inside the triangle containing the point. X, Y and U are parallel per-node arrays, and Ucgen
 * lists three node indices per triangle. On the first UAt call, Dizin builds a uniform bucket grid
 * over the mesh bounding box under a lock and caches it in dizin. Later calls reuse that grid, so
 * the arrays must be filled before the first query. UAt tests only the triangles bucketed in the
 * query point's cell. It scales negative results by EmmeCarpaniAt when a suction factor is set,
 * and otherwise clips them to zero.
 */
using System.Text.Json.Serialization;

namespace Renvefen.Core;

/// <summary>
/// Sızma çözümünden gelen boşluk suyu basıncı alanı: basınç üçgen düğümlerinde verilir,
/// üçgen içinde doğrusal olarak enterpole edilir. Negatif basınçlar emme çarpanıyla ölçeklenir.
/// </summary>
public sealed class BoslukSuyuAgi
{
    /// <summary>
    /// Node x coordinates; Y and U must have the same length, otherwise Dizin returns null and
    /// every UAt call yields null.
    /// </summary>
    public double[] X { get; set; } = Array.Empty<double>();

    public double[] Y { get; set; } = Array.Empty<double>();

    public double[] U { get; set; } = Array.Empty<double>();

    /// <summary>
    /// Triangle t uses entries 3t, 3t+1 and 3t+2; Dizin ignores any entries beyond the last full
    /// triple.
    /// </summary>
    public int[] Ucgen { get; set; } = Array.Empty<int>();

    public string Damga { get; set; } = baa.bdm.bj();

    public string Kaynak { get; set; } = baa.bdm.bj();

    /// <summary>
    /// Bu alanın aktarıldığı zaman.
    /// </summary>
    public DateTime AktarimZamani { get; set; }

    /// <summary>
    /// Sızma analizinin rapor özeti.
    /// </summary>
    public QuadeLin.Ortak.SizmaRaporOzeti? RaporOzeti { get; set; }

    /// <summary>GLOBAL emme çarpanı: üçgen çarpanı verilmediğinde uygulanır.</summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
    public double EmmeCarpani { get; set; }

    /// <summary>
    /// ÜÇGEN BAZINDA emme çarpanı (üçgen indeksiyle eşleşen); null ise ya da üçgenin değeri
    /// geçersizse global EmmeCarpani kullanılır. Sonuç en çok 1'dir.
    /// </summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public double[]? EmmeCarpaniUcgen { get; set; }

    /// <summary>
    /// The per-triangle value is used only if the array exists, t is in range and the value is
    /// non-negative and not NaN; otherwise the global factor applies. For example, c[t]=1.5 gives
    /// 1.0 after the cap, and c[t]=-1 falls back to EmmeCarpani.
    /// </summary>
    public double EmmeCarpaniAt(int t)
    {
        var c = EmmeCarpaniUcgen;
        return Math.Min(1.0, c != null && t >= 0 && t < c.Length && c[t] >= 0 && !double.IsNaN(c[t])
            ? c[t] : EmmeCarpani);
    }

    /// <summary>
    /// Guards the one-time grid build so that concurrent first queries create a single index.
    /// </summary>
    private readonly object dizinNesnesi = new();
    private Izgara? dizin;

    /// <summary>(x, y) noktasındaki enterpole basınç; nokta hiçbir üçgenin içinde
    /// değilse null.</summary>
    public double? UAt(double x, double y)
    {
        Izgara? izgara = Dizin();
        if (izgara == null)
            return null;

        // Maps the point to a grid cell; with MinX=0 and HX=2, x=5 gives ix=2. Points outside the
        // mesh bounding box get null without any triangle test.
        int ix = (int)Math.Floor((x - izgara.MinX) / izgara.HX);
        int jy = (int)Math.Floor((y - izgara.MinY) / izgara.HY);
        if (ix < 0 || jy < 0 || ix >= izgara.Kolon || jy >= izgara.Satir)
            return null;

        // The cell holds every triangle whose bounding box overlaps it, and the first triangle
        // that contains the point wins, so on a shared edge the earlier triangle in Ucgen decides.
        foreach (int t in izgara.Hucreler[jy * izgara.Kolon + ix])
        {
            int a = Ucgen[3 * t], b = Ucgen[3 * t + 1], c = Ucgen[3 * t + 2];
            // Twice the signed area; a near-zero value means collinear vertices, for which the
            // weights cannot be computed.
            double paydasi = (Y[b] - Y[c]) * (X[a] - X[c]) + (X[c] - X[b]) * (Y[a] - Y[c]);
            if (Math.Abs(paydasi) < 1e-14)
                continue; // dejenere üçgen

            // Barycentric weights for a and b, with w3 as the remainder. For a=(0,0), b=(1,0),
            // c=(0,1) and the point (0.25,0.25): paydasi=1, w1=0.5, w2=0.25 and w3=0.25.
            double w1 = ((Y[b] - Y[c]) * (x - X[c]) + (X[c] - X[b]) * (y - Y[c])) / paydasi;
            double w2 = ((Y[c] - Y[a]) * (x - X[c]) + (X[a] - X[c]) * (y - Y[c])) / paydasi;
            double w3 = 1.0 - w1 - w2;
            // The small negative tolerance still accepts points lying on an edge or vertex.
            if (w1 < -1e-9 || w2 < -1e-9 || w3 < -1e-9)
                continue; // üçgenin dışındaki hücre adayı

            double deger = w1 * U[a] + w2 * U[b] + w3 * U[c];
            // Scaling applies only when a factor is configured; if the resolved factor is not
            // positive, the value is clipped to zero below.
            if (deger < 0 && (EmmeCarpani > 0 || EmmeCarpaniUcgen != null))
            {
                double k = EmmeCarpaniAt(t);
                if (k > 0)
                    return k * deger;
            }
            return Math.Max(0, deger);
        }
        return null; // sınır/dejenere
    }

    /// <summary>
    /// Double-checked lookup: the unlocked read skips the lock once the grid exists, and the locked
    /// recheck stops a second build.
    /// </summary>
    private Izgara? Dizin()
    {
        if (dizin != null)
            return dizin;
        lock (dizinNesnesi)
        {
            if (dizin != null)
                return dizin;

            int nokta = X.Length;
            int ucgenSayisi = Ucgen.Length / 3;
            if (nokta < 3 || ucgenSayisi < 1 || Y.Length != nokta || U.Length != nokta)
                return null;

            double minX = X.Min(), maxX = X.Max();
            double minY = Y.Min(), maxY = Y.Max();
            // The grid has about two triangles per cell: 5000 triangles give sqrt(2500)=50, so
            // 50×50 cells, capped at 400 per side.
            int k = Math.Clamp((int)Math.Sqrt(ucgenSayisi / 2.0), 1, 400);
            var izgara = new Izgara
            {
                MinX = minX,
                MinY = minY,
                Kolon = k,
                Satir = k,
                HX = Math.Max(1e-9, (maxX - minX) / k),
                HY = Math.Max(1e-9, (maxY - minY) / k),
            };
            izgara.Hucreler = new List<int>[k * k];
            for (int h = 0; h < izgara.Hucreler.Length; h++)
                izgara.Hucreler[h] = new List<int>();

            for (int t = 0; t < ucgenSayisi; t++)
            {
                int a = Ucgen[3 * t], b = Ucgen[3 * t + 1], c = Ucgen[3 * t + 2];
                // Triangles with out-of-range indices are never bucketed, so UAt never reads
                // through them.
                if (a < 0 || b < 0 || c < 0 || a >= nokta || b >= nokta || c >= nokta)
                    continue; // bozuk tepe indeksi

                // The triangle's bounding box is converted to a cell range, clamped so that
                // vertices on the maximum edge land in the last cell.
                int ix0 = Math.Clamp((int)Math.Floor((Math.Min(X[a], Math.Min(X[b], X[c])) - minX) / izgara.HX), 0, k - 1);
                int ix1 = Math.Clamp((int)Math.Floor((Math.Max(X[a], Math.Max(X[b], X[c])) - minX) / izgara.HX), 0, k - 1);
                int jy0 = Math.Clamp((int)Math.Floor((Math.Min(Y[a], Math.Min(Y[b], Y[c])) - minY) / izgara.HY), 0, k - 1);
                int jy1 = Math.Clamp((int)Math.Floor((Math.Max(Y[a], Math.Max(Y[b], Y[c])) - minY) / izgara.HY), 0, k - 1);
                for (int jy = jy0; jy <= jy1; jy++)
                    for (int ix = ix0; ix <= ix1; ix++)
                        izgara.Hucreler[jy * k + ix].Add(t);
            }
            // Published only after every cell is filled, so the unlocked check in later calls
            // never sees a partial grid.
            dizin = izgara;
            return izgara;
        }
    }

    /// <summary>
    /// Hucreler is row-major: the cell at (ix, jy) sits at jy·Kolon+ix and holds triangle numbers.
    /// </summary>
    private sealed class Izgara
    {
        public double MinX;
        public double MinY;
        public double HX;
        public double HY;
        public int Kolon;
        public int Satir;
        public List<int>[] Hucreler = Array.Empty<List<int>>();
    }
}
