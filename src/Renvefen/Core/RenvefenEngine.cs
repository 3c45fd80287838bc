/*
 * Groups the structure regions of a geometry graph into buildings, finds where each building rests
 * on soil or rigid blocks, and turns those contacts into permanent strip surcharges and user
 * warnings. Cikar links structure regions that share any node into one YapiTabani. It gathers each
 * building's contact slices sorted by left x, then sorts the buildings by left envelope edge.
 * Seritler and Uyarilar read only that YapiTabani list, so they rely on the slice order Cikar
 * leaves.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Renvefen.Core;

/// <summary>
/// One contact slice: the x-range it covers, its two end elevations, the pressure q it carries and
/// the region it came from.
/// </summary>
public readonly struct YapiTabanParcasi
{
    private readonly double x0, x1, y0, y1, q;
    private readonly Region alan;

    public YapiTabanParcasi(double x0, double x1, double y0, double y1, double q, Region alan)
    {
        this.x0 = x0;
        this.x1 = x1;
        this.y0 = y0;
        this.y1 = y1;
        this.q = q;
        this.alan = alan;
    }

    public double X0 => x0;
    public double X1 => x1;
    public double Y0 => y0;
    public double Y1 => y1;
    public double Q => q;
    public Region Alan => alan;

    /// <summary>X-projeksiyonunun genişliği.</summary>
    public double Genislik => X1 - X0;

    /// <summary>Yükün aktarıldığı kot: iki uç kotun üstteki.</summary>
    public double AktarimKotu => Math.Max(Y0, Y1);
}

public sealed class YapiTabani
{
    /// <summary>
    /// Expects at least one region, since the Min/Max calls throw on an empty list; Cikar only
    /// passes non-empty groups. With no slices the base values are NaN and the contact width is
    /// zero.
    /// </summary>
    internal YapiTabani(IReadOnlyList<Region> alanlar, IReadOnlyList<YapiTabanParcasi> parcalar)
    {
        Alanlar = alanlar;
        Parcalar = parcalar;
        ZarfMinX = alanlar.Min(g => g.MinX);
        ZarfMaxX = alanlar.Max(g => g.MaxX);
        MinY = alanlar.Min(g => g.MinY);
        MaxY = alanlar.Max(g => g.MaxY);
        if (parcalar.Count > 0)
        {
            TabanMinX = parcalar.Min(p => p.X0);
            TabanMaxX = parcalar.Max(p => p.X1);
            TabanY = parcalar.Min(p => Math.Min(p.Y0, p.Y1));
            TemasGenisligi = parcalar.Sum(p => p.Genislik);
            return;
        }
        TabanMinX = TabanMaxX = TabanY = double.NaN;
        TemasGenisligi = 0d;
    }

    /// <summary>Bu yapıya atanan yapı alanları (en az üç nokta).</summary>
    public IReadOnlyList<Region> Alanlar { get; }

    /// <summary>Yapının toprağa temas ettiği dilimler.</summary>
    public IReadOnlyList<YapiTabanParcasi> Parcalar { get; }

    public double ZarfMinX { get; }
    public double ZarfMaxX { get; }
    public double ZarfGenisligi => ZarfMaxX - ZarfMinX;
    public double MinY { get; }
    public double MaxY { get; }

    public double TabanMinX { get; }
    public double TabanMaxX { get; }
    public double TabanY { get; }
    public double TemasGenisligi { get; }
    public bool TemasVar => Parcalar.Count > 0;

    /// <summary>Yapı, toprağa temas ettiği genişlikten daha geniş.</summary>
    public bool TabandanGenis => TemasVar && TemasGenisligi < ZarfGenisligi - Math.Max(1e-3, ZarfGenisligi * 1e-3);

    public string Ad
    {
        get
        {
            // Empty labels are skipped; if none are left, the name falls back to YPI.
            string label = string.Join(" + ", Alanlar.Select(g => g.Label).Where(l => l.Length > 0));
            return label.Length > 0 ? label : "YPI";
        }
    }
}

public static partial class YapiTabanCozumu
{
    public static List<YapiTabani> Cikar(GeometryGraph graph)
    {
        List<Region> yapiAlanlari = graph.Regions
            .Where(r => r.Kind == RegionKind.Structure && r.Points.Count >= 3)
            .ToList();
        var sonuc = new List<YapiTabani>();
        if (yapiAlanlari.Count == 0)
            return sonuc;

        List<Region> toprakAlanlari = graph.Regions
            .Where(r => (r.Kind == RegionKind.Soil || r.Kind == RegionKind.RigidBlock) && r.Points.Count >= 3)
            .ToList();
        // The contact tolerance scales with the model extent: an extent of 50 gives 5e-5, and
        // small models are floored at 1e-7.
        double tolerans = Math.Max(Olcek(graph) * 1e-6, 1e-7);
        int adet = yapiAlanlari.Count;
        // Union-find over structure indices: regions that share a node end up with one root and so
        // in one building.
        int[] ebeveyn = Enumerable.Range(0, adet).ToArray();

        // Finds the root recursively and rewrites each visited parent to it, keeping later lookups
        // short.
        int Kok(int i) => ebeveyn[i] != i ? ebeveyn[i] = Kok(ebeveyn[i]) : i;

        for (int k = 0; k < adet; k++)
        {
            var dugumler = new HashSet<int>(yapiAlanlari[k].NodeCycle);
            for (int m = k + 1; m < adet; m++)
            {
                // Each pair is tested once and merges chain. If region 0 shares a node with 2 and
                // region 1 shares one with 2, all three end up under root 1.
                if (yapiAlanlari[m].NodeCycle.Any(dugumler.Contains))
                    ebeveyn[Kok(m)] = Kok(k);
            }
        }

        var gruplar = new Dictionary<int, List<Region>>();
        for (int n = 0; n < adet; n++)
        {
            int kok = Kok(n);
            if (!gruplar.TryGetValue(kok, out List<Region>? grup))
                gruplar[kok] = grup = new List<Region>();
            grup.Add(yapiAlanlari[n]);
        }

        foreach (List<Region> grup in gruplar.Values)
        {
            var parcalar = new List<YapiTabanParcasi>();
            foreach (Region alan in grup)
                parcalar.AddRange(TemasParcalari(alan, toprakAlanlari, tolerans));
            // Seritler merges neighbouring slices, so they must be ordered by left x.
            parcalar.Sort((p1, p2) => p1.X0.CompareTo(p2.X0));
            sonuc.Add(new YapiTabani(grup, parcalar));
        }

        sonuc.Sort((y1, y2) => y1.ZarfMinX.CompareTo(y2.ZarfMinX));
        return sonuc;
    }

    /// <summary>
    /// Returns the larger side of the nodes' bounding box. It returns 1 when there are no nodes or
    /// the extent is zero or not finite, so the tolerance derived from it stays positive and
    /// finite.
    /// </summary>
    private static double Olcek(GeometryGraph graph)
    {
        double minX = double.PositiveInfinity;
        double maxX = double.NegativeInfinity;
        double minY = double.PositiveInfinity;
        double maxY = double.NegativeInfinity;
        foreach (Pt nokta in graph.Nodes)
        {
            minX = Math.Min(minX, nokta.X);
            maxX = Math.Max(maxX, nokta.X);
            minY = Math.Min(minY, nokta.Y);
            maxY = Math.Max(maxY, nokta.Y);
        }
        double olcek = Math.Max(maxX - minX, maxY - minY);
        if (!double.IsFinite(olcek) || !(olcek > 0d))
            return 1d;
        return olcek;
    }

    public static List<Surcharge> Seritler(IReadOnlyList<YapiTabani> yapilar)
    {
        var bantlar = new List<(double X0, double X1, double Y, double Q)>();
        foreach (YapiTabani yapi in yapilar)
        {
            // The merge tolerance is relative to building width, with a minimum of 1e-6.
            double tolerans = Math.Max(1e-6, yapi.ZarfGenisligi * 1e-7);
            (double X0, double X1, double Y, double Q)? acik = null;
            foreach (YapiTabanParcasi parca in yapi.Parcalar)
            {
                // Slices without positive pressure are skipped without closing the open band.
                if (parca.Q <= 0d)
                    continue;
                // A slice extends the open band when it starts where the band ends and has the
                // same transfer elevation and pressure. For example, [0,2] and [2,5], both at y 10
                // with q 20, become one band [0,5].
                if (acik is { } mevcut
                    && Math.Abs(parca.X0 - mevcut.X1) <= tolerans
                    && Math.Abs(parca.AktarimKotu - mevcut.Y) <= tolerans
                    && Math.Abs(parca.Q - mevcut.Q) <= 1e-9)
                {
                    acik = (mevcut.X0, Math.Max(mevcut.X1, parca.X1), mevcut.Y, mevcut.Q);
                    continue;
                }
                // Otherwise the open band is stored and this slice starts a new one.
                if (acik is { } onceki)
                    bantlar.Add(onceki);
                acik = (parca.X0, parca.X1, parca.AktarimKotu, parca.Q);
            }
            if (acik is { } son)
                bantlar.Add(son);
        }

        // Bands from all buildings are numbered together from 1 in x order; Q1 equals Q2, so each
        // strip is uniform.
        bantlar.Sort((b1, b2) => b1.X0.CompareTo(b2.X0));
        var seritler = new List<Surcharge>();
        int no = 1;
        foreach (var bant in bantlar)
        {
            seritler.Add(new Surcharge
            {
                Number = no,
                Name = $"Yapı {no}",
                StartX = bant.X0,
                EndX = bant.X1,
                Q1 = bant.Q,
                Q2 = bant.Q,
                TransferY = bant.Y,
                Kind = LoadKind.Permanent
            });
            no++;
        }
        return seritler;
    }

    /// <summary>
    /// sec receives the Turkish text first and the English text second, and returns the one to
    /// format.
    /// </summary>
    public static List<string> Uyarilar(IReadOnlyList<YapiTabani> yapilar, Func<string, string, string> sec)
    {
        var uyarilar = new List<string>();
        CultureInfo kultur = CultureInfo.CurrentCulture;
        foreach (YapiTabani yapi in yapilar)
        {
            // Warns when the building is wider than its contact, but only if some slice carries
            // load.
            if (yapi.TabandanGenis && yapi.Parcalar.Any(p => p.Q > 0d))
            {
                uyarilar.Add(string.Format(kultur,
                    sec("{0}: temas genişliği {1} m, yapı genişliği {2} m; yük yalnız temas boyunca aktarıldı.",
                        "{0}: contact width {1} m, structure width {2} m; load transferred along the contact only."),
                    yapi.Ad,
                    yapi.TemasGenisligi.ToString("0.##", kultur),
                    yapi.ZarfGenisligi.ToString("0.##", kultur)));
            }

            foreach (Region alan in yapi.Alanlar)
            {
                // A loaded region with no slice of matching pressure is reported as load that was
                // not transferred.
                if (!(alan.SurchargePressure <= 0d)
                    && !yapi.Parcalar.Any(p => Math.Abs(p.Q - alan.SurchargePressure) <= 1e-9))
                {
                    uyarilar.Add(string.Format(kultur,
                        sec("{0}: {1} kPa yük için toprak teması bulunamadı; yük aktarılmadı.",
                            "{0}: no soil contact found for the {1} kPa load; load not transferred."),
                        alan.Label,
                        alan.SurchargePressure.ToString("0.##", kultur)));
                }
            }
        }
        return uyarilar;
    }
}
