using KazikTemelleri.Plan;
using KazikDogrultusu = ZeminIyilestirme.Domain.KarelajDogrultusu;

namespace KazikTemelleri.Domain;

public sealed class KazikYerlesimKurali
{
    public const double SdBekciEsigi = 2.5;

    public int No { get; set; }
    public string Ad { get; set; } = baa.bdw.aUz();
    public bool Aktif { get; set; } = true;
    public KazikYerlesimTipi Tip { get; set; }
    public double CapM { get; set; } = 0.8;
    public double BoyM { get; set; } = 0;
    public double AralikXM { get; set; } = 3.0;
    public double AralikYM { get; set; } = 3.0;
    public double UcgenKenariM { get; set; } = 3.0;
    public double AciDerece { get; set; } = 0;
    public KazikDogrultusu Dogrultu { get; set; }
    public int ParalelKenarSirasi { get; set; }
    public double OtelemeXM { get; set; }
    public double OtelemeYM { get; set; }
    public KazikDayanagi Dayanak { get; set; } = KazikDayanagi.Merkez;
    public double EkKenarPayiM { get; set; }
    public double EnAzNetAciklikM { get; set; }
    public List<Nk> YasakNoktalar { get; set; } = [];
    public List<KazikHalkasi> Halkalar { get; set; } = [];
    public double HalkaIlkAciDerece { get; set; }
    public bool MerkezKazigi { get; set; }

    /// <summary>
    /// Smallest centre spacing of the layout as it is laid: the smaller grid spacing for Karelaj,
    /// the triangle side for the types laid as triangles. For rings this is the minimum of three
    /// things: the neighbour chord 2r·sin(π/n), the gap between adjacent rings, and the centre
    /// pile to the innermost ring.
    /// Example: r=3, n=6 gives 3. Returns 0 when nothing can be measured.
    /// </summary>
    public double EnKucukAralikM()
    {
        if (Tip == KazikYerlesimTipi.Karelaj) return Math.Min(AralikXM, AralikYM);
        if (Tip != KazikYerlesimTipi.Halka) return UcgenKenariM;
        double v = double.MaxValue;
        // r≈0 olan ya da kazıksız halkalar ölçüye girmez
        var halkalar = Halkalar.Where(h => h.YaricapM > 1e-9 && h.AdetBul() >= 1).OrderByDescending(h => h.YaricapM).ToList();
        foreach (var h in halkalar)
        {
            var n = h.AdetBul();
            if (n >= 2) v = Math.Min(v, 2.0 * h.YaricapM * Math.Sin(Math.PI / n));
        }
        // Sorted by descending radius, so each difference is positive.
        for (var i = 1; i < halkalar.Count; i++) v = Math.Min(v, halkalar[i - 1].YaricapM - halkalar[i].YaricapM);
        // The last ring has the smallest radius, which is the distance from the centre pile.
        if (MerkezKazigi && halkalar.Count > 0) v = Math.Min(v, halkalar[halkalar.Count - 1].YaricapM);
        return v == double.MaxValue ? 0 : v;
    }

    /// <summary>
    /// Both lists are recreated and rings copied one by one, so editing the copy leaves the
    /// original unchanged.
    /// </summary>
    public KazikYerlesimKurali Kopyala()
    {
        var k = (KazikYerlesimKurali)MemberwiseClone();
        k.YasakNoktalar = [.. YasakNoktalar];
        k.Halkalar = Halkalar.Select(h => h.Kopyala()).ToList();
        return k;
    }
}

/// <summary>Radyalı diziliş halkası: merkezden <see cref="YaricapM"/> uzaklıkta, <see cref="YayAraligiM"/> yay aralığıyla dizilmiş kazıklar.</summary>
public sealed class KazikHalkasi
{
    public double YaricapM { get; set; }
    public int Adet { get; set; }
    public double YayAraligiM { get; set; }

    /// <summary>
    /// An explicit Adet wins. Otherwise the count is circumference over arc spacing, floored, with
    /// 1e-9 so exact multiples aren't lost to rounding, and at least 1. Example: r=3, spacing 1.5
    /// gives 12.566, so 12. Zero radius or spacing gives 0.
    /// </summary>
    public int AdetBul() => Adet > 0 ? Adet
        : (YaricapM <= 1e-9 || YayAraligiM <= 1e-9 ? 0 : Math.Max(1, (int)Math.Floor(2.0 * Math.PI * YaricapM / YayAraligiM + 1e-9)));

    public KazikHalkasi Kopyala() => (KazikHalkasi)MemberwiseClone();
}
