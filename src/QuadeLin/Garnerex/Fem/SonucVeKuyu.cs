/*
 * SizmaSonucu holds a seepage solution: node arrays (H, U), per-triangle arrays such as Gradyan,
 * flux lists and summary figures, together with point queries on the mesh. To find the triangle
 * that contains a point, UcgenBul builds a uniform bucket grid of triangle bounding boxes on its
 * first call through IzgaraKur and then tests only that cell's candidates with barycentric
 * coordinates. UKpa and HM use those coordinates to interpolate node values linearly. CikisEgimi
 * combines per-triangle gradients with an outward edge normal from KenarNormali. KuyuSonucu is a
 * mutable per-well record whose numeric fields default to NaN where a value may be missing.
 */
using QuadeLin.Garnerex;
using QuadeLin.Garnerex.Ag;
using QuadeLin.Garnerex.Domain;

namespace QuadeLin.Garnerex.Fem;

/// <summary>
/// Sızma analizinin sonuçları: düğüm potansiyelleri ve basınçları, eleman hızları
/// ve gradyanları, sınır ve kuyu debileri, doygun olmayan çözüm bilgileri ile
/// ağ içindeki noktalar için değer sorguları.
/// </summary>
public sealed class SizmaSonucu
{
    /// <summary>
    /// Candidate triangle lists per grid cell, built lazily from Ag on the first lookup; a null
    /// cell means no triangle bounding box overlaps it. The origin, cell size and counts below are
    /// valid only after IzgaraKur has run.
    /// </summary>
    private List<int>?[]? izgaraHucreleri;
    private double izgaraX0;
    private double izgaraY0;
    private double hucreBoyu;
    private int izgaraNx;
    private int izgaraNy;

    public SizmaAgi Ag { get; init; } = new SizmaAgi();
    public double[] H { get; init; } = Array.Empty<double>();
    public double[] U { get; init; } = Array.Empty<double>();
    public (double Vx, double Vy)[] Hiz { get; init; } = Array.Empty<(double, double)>();
    public (double x, double y)[] Gradyan { get; init; } = Array.Empty<(double, double)>();
    public List<(SinirKosulu Sk, double Debi)> SinirDebileri { get; set; } = new();
    public bool Basarili { get; init; }
    public bool[] KuruEleman { get; init; } = Array.Empty<bool>();
    public int Iterasyon { get; init; }
    public double Artik { get; init; }
    public List<string> Notlar { get; set; } = new();
    public List<List<Nk>> AkimCizgileri { get; set; } = new();
    public double ToplamGirisDebisi { get; set; }
    public List<KuyuSonucu> KuyuSonuclari { get; set; } = new();
    public bool DoygunOlmayan { get; init; }
    public bool PicardYakinsadi { get; init; } = true;
    public int DoygunOlmayanYineleme { get; init; }
    public string DoygunOlmayanYontem { get; init; } = Dile.TgOku["kint.b"];
    public int NewtonPicardDususu { get; init; }
    public double AtmosferUygulananM3sM { get; set; }
    public double AtmosferGirenM3sM { get; set; }
    public double YuzeyAkisiM3sM { get; set; }
    public double BuharlasmaEksigiM3sM { get; set; }
    public int EmmeSinirliDugum { get; set; }
    public double SabitDebiToplamM3sM { get; set; }

    /// <summary>Noktayı içeren üçgenin indeksini döndürür; bulunamazsa -1.</summary>
    public int UcgenIndeksi(double x, double y)
    {
        return UcgenBul(x, y, out _, out _, out _);
    }

    /// <summary>Noktayı içeren üçgeni ve noktanın alan (barisentrik) koordinatlarını bulur; bulunamazsa -1.</summary>
    public int Bul(double x, double y, out double l1, out double l2, out double l3)
    {
        return UcgenBul(x, y, out l1, out l2, out l3);
    }

    /// <summary>Noktadaki boşluk suyu basıncını (kPa) üçgen içinde doğrusal enterpolasyonla verir; nokta ağ dışındaysa NaN.</summary>
    public double UKpa(double x, double y)
    {
        int k = UcgenBul(x, y, out double l1, out double l2, out double l3);
        if (k < 0)
        {
            return double.NaN;
        }

        (int i1, int i2, int i3) u = Ag.Ucgenler[k];
        // The three weights sum to 1, so at a vertex (l1 = 1) the result is exactly U[i1].
        return (l1 * this.U[u.i1]) + (l2 * this.U[u.i2]) + (l3 * this.U[u.i3]);
    }

    /// <summary>Noktadaki toplam hidrolik yükü (m) üçgen içinde doğrusal enterpolasyonla verir; nokta ağ dışındaysa NaN.</summary>
    public double HM(double x, double y)
    {
        int k = UcgenBul(x, y, out double l1, out double l2, out double l3);
        if (k < 0)
        {
            return double.NaN;
        }

        (int i1, int i2, int i3) u = Ag.Ucgenler[k];
        return (l1 * this.H[u.i1]) + (l2 * this.H[u.i2]) + (l3 * this.H[u.i3]);
    }

    /// <summary>Hızlı nokta araması için üçgenleri, sınır kutularının değdiği düzgün ızgara hücrelerine dağıtır.</summary>
    private void IzgaraKur()
    {
        List<Nk> d = Ag.Dugumler;
        double minX = d.Min(static n => n.X);
        double maxX = d.Max(static n => n.X);
        double minY = d.Min(static n => n.Y);
        double maxY = d.Max(static n => n.Y);
        int sayi = Math.Max(1, Ag.Ucgenler.Count);
        // The cell size is about twice the average element size: a 10×10 box with 100 triangles
        // gives √(100/100)·2 = 2. The 1e-6 floor keeps it positive when all nodes are collinear.
        this.hucreBoyu = Math.Max(1e-6, Math.Sqrt((maxX - minX) * (maxY - minY) / sayi) * 2.0);
        this.izgaraX0 = minX;
        this.izgaraY0 = minY;
        // The extra cell keeps points on the maximum x or y inside the grid: with a width of 10
        // and a cell size of 2 this gives ceil(5)+1 = 6 columns.
        this.izgaraNx = Math.Max(1, (int)Math.Ceiling((maxX - minX) / this.hucreBoyu) + 1);
        this.izgaraNy = Math.Max(1, (int)Math.Ceiling((maxY - minY) / this.hucreBoyu) + 1);
        List<int>?[] izgara = new List<int>?[this.izgaraNx * this.izgaraNy];
        for (int k = 0; k < Ag.Ucgenler.Count; k++)
        {
            (int i1, int i2, int i3) = Ag.Ucgenler[k];
            Nk n1 = d[i1];
            Nk n2 = d[i2];
            Nk n3 = d[i3];
            // Each triangle is registered in every cell its bounding box overlaps, so a cell may
            // list triangles that do not cover it, but a triangle is listed in every cell where it
            // could contain a point.
            int ix0 = Math.Clamp((int)((Math.Min(n1.X, Math.Min(n2.X, n3.X)) - this.izgaraX0) / this.hucreBoyu), 0, this.izgaraNx - 1);
            int ix1 = Math.Clamp((int)((Math.Max(n1.X, Math.Max(n2.X, n3.X)) - this.izgaraX0) / this.hucreBoyu), 0, this.izgaraNx - 1);
            int iy0 = Math.Clamp((int)((Math.Min(n1.Y, Math.Min(n2.Y, n3.Y)) - this.izgaraY0) / this.hucreBoyu), 0, this.izgaraNy - 1);
            int iy1 = Math.Clamp((int)((Math.Max(n1.Y, Math.Max(n2.Y, n3.Y)) - this.izgaraY0) / this.hucreBoyu), 0, this.izgaraNy - 1);
            for (int ix = ix0; ix <= ix1; ix++)
            {
                for (int iy = iy0; iy <= iy1; iy++)
                {
                    (izgara[(iy * this.izgaraNx) + ix] ??= new List<int>(8)).Add(k);
                }
            }
        }

        this.izgaraHucreleri = izgara;
    }
    /// <summary>Noktanın düştüğü ızgara hücresindeki adaylar arasından noktayı içeren üçgeni ve barisentrik koordinatları bulur; bulunamazsa -1.</summary>
    private int UcgenBul(double x, double y, out double l1v, out double l2v, out double l3v)
    {
        // On any failure the outputs stay 0 and -1 is returned.
        l1v = l2v = l3v = 0.0;
        if (Ag.Ucgenler.Count == 0)
        {
            return -1;
        }

        if (this.izgaraHucreleri == null)
        {
            IzgaraKur();
        }

        // Floor, rather than truncation, sends points left of or below the origin to negative
        // indices, which are then rejected.
        int ix = (int)Math.Floor((x - this.izgaraX0) / this.hucreBoyu);
        int iy = (int)Math.Floor((y - this.izgaraY0) / this.hucreBoyu);
        if (ix < 0 || iy < 0 || ix >= this.izgaraNx || iy >= this.izgaraNy)
        {
            return -1;
        }

        List<int>? aday = this.izgaraHucreleri![(iy * this.izgaraNx) + ix];
        if (aday == null)
        {
            return -1;
        }

        foreach (int k in aday)
        {
            (int i1, int i2, int i3) = Ag.Ucgenler[k];
            Nk n1 = Ag.Dugumler[i1];
            Nk n2 = Ag.Dugumler[i2];
            Nk n3 = Ag.Dugumler[i3];
            // Twice the signed area of the triangle; near-degenerate triangles are skipped so the
            // division below stays finite.
            double ikiA = ((n2.X - n1.X) * (n3.Y - n1.Y)) - ((n3.X - n1.X) * (n2.Y - n1.Y));
            if (Math.Abs(ikiA) < 1e-18)
            {
                continue;
            }

            // By Cramer's rule, the sign of ikiA cancels, so clockwise and counter-clockwise
            // triangles both give correct coordinates.
            double l2 = (((x - n1.X) * (n3.Y - n1.Y)) - ((n3.X - n1.X) * (y - n1.Y))) / ikiA;
            double l3 = (((n2.X - n1.X) * (y - n1.Y)) - ((x - n1.X) * (n2.Y - n1.Y))) / ikiA;
            double l1 = 1.0 - l2 - l3;
            // The small negative tolerance accepts points on shared edges and vertices, and the
            // first matching candidate in the list wins.
            if (l1 >= -1e-9 && l2 >= -1e-9 && l3 >= -1e-9)
            {
                l1v = l1;
                l2v = l2;
                l3v = l3;
                return k;
            }
        }

        return -1;
    }
    /// <summary>Poligonun verilen kenarına değen elemanlardaki en büyük çıkış gradyanı.
    /// Yatay kenarda -gy, eğik kenarda dış normal yönündeki bileşen -(g·n), normal
    /// belirlenemezse gradyanın büyüklüğü alınır. Kenarda düğüm yoksa NaN döner.</summary>
    public double CikisEgimi(IReadOnlyList<Nk> poligon, int kenar, double tol)
    {
        HashSet<int> dugumler = Ag.KenarDugumleri(poligon, kenar, tol).ToHashSet();
        if (dugumler.Count == 0)
        {
            return double.NaN;
        }

        (double hatBx, double hatBy, bool yoner, bool yatay) = KenarNormali(poligon, kenar);
        double dis = double.NaN;
        for (int k = 0; k < Ag.Ucgenler.Count; k++)
        {
            (int i1, int i2, int i3) = Ag.Ucgenler[k];
            if (!dugumler.Contains(i1) && !dugumler.Contains(i2) && !dugumler.Contains(i3))
            {
                continue;
            }

            (double gx, double gy) = Gradyan[k];
            // On a horizontal edge the value is -gy, on a sloped edge with a known normal it is
            // the component along -n, and otherwise it is the full gradient magnitude.
            double deger = yatay ? -gy : yoner ? -((gx * hatBx) + (gy * hatBy)) : Math.Sqrt((gx * gx) + (gy * gy));
            // Starting from NaN lets the first value be taken even when it is negative; if no
            // triangle touches the edge nodes, NaN is returned.
            if (double.IsNaN(dis) || deger > dis)
            {
                dis = deger;
            }
        }

        return dis;
    }

    /// <summary>
    /// Returns the unit outward normal of the edge from poligon[kenar] to the next vertex
    /// (wrapping), plus flags saying whether it could be found and whether the edge is horizontal.
    /// </summary>
    private static (double bx, double by, bool yoner, bool yatay) KenarNormali(IReadOnlyList<Nk> poligon, int kenar)
    {
        int n = poligon.Count;
        if (n < 2 || kenar < 0 || kenar >= n)
        {
            return (0.0, 0.0, false, false);
        }

        Nk a = poligon[kenar];
        Nk b = poligon[(kenar + 1) % n];
        double hatX = b.X - a.X;
        double hatY = b.Y - a.Y;
        double hatUz = Math.Sqrt((hatX * hatX) + (hatY * hatY));
        if (hatUz < 1e-12)
        {
            return (0.0, 0.0, false, false);
        }

        // An edge counts as horizontal when |dy| ≤ 1e-9·length; no vector is returned, because the
        // caller then uses -gy.
        if (Math.Abs(hatY) <= 1e-9 * hatUz)
        {
            return (0.0, 0.0, true, true);
        }

        double alanX2 = 0.0;
        for (int i = 0; i < n; i++)
        {
            Nk p = poligon[i];
            Nk q = poligon[(i + 1) % n];
            // Shoelace sum of twice the signed area: it is positive for counter-clockwise vertex
            // order.
            alanX2 += (p.X * q.Y) - (q.X * p.Y);
        }

        if (n < 3 || Math.Abs(alanX2) < 1e-12)
        {
            return (0.0, 0.0, false, false);
        }

        double d = alanX2 > 0.0 ? 1.0 : -1.0;
        // Rotating the edge direction toward the outside of the polygon gives the normal. For the
        // counter-clockwise square (0,0),(1,0),(1,1),(0,1), edge 1 has direction (0,1) and gets
        // the normal (1,0), which points outward.
        return (d * hatY / hatUz, -d * hatX / hatUz, true, false);
    }
}

/// <summary>Tek bir kuyunun sonuç satırı: kesit ve kuyu debisi, hendek su kotu, ek düşüm ve kuyu içi su kotu.</summary>
public sealed class KuyuSonucu
{
    public string Ad
    {
        get => this.ad;
        set => this.ad = value;
    }
    public double QKesitM3sM { get => this.qKesit; set => this.qKesit = value; }
    public double QKuyuM3s { get => this.qKuyu; set => this.qKuyu = value; }
    public double HendekSuKotuM { get => this.hendekSuKotu; set => this.hendekSuKotu = value; }
    public double EkDusumM { get => this.ekDusum; set => this.ekDusum = value; }
    public double KuyuIciSuKotuM { get => this.kuyuIciSuKotu; set => this.kuyuIciSuKotu = value; }
    public string Not { get => this.not; set => this.not = value; }
    private string ad = Dile.TgOku["kint.b"];
    /// <summary>
    /// NaN marks well values that were not produced; only qKesit defaults to 0.
    /// </summary>
    private double qKuyu = double.NaN;
    private double hendekSuKotu = double.NaN;
    private double ekDusum = double.NaN;
    private double kuyuIciSuKotu = double.NaN;
    private double qKesit;
    private string not = Dile.TgOku["kint.b"];
}
