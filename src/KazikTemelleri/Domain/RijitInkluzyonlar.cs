/*
 * Lays out rigid inclusion columns at the cell centres of a rectangular pile grid, summarises
 * them, and models a foundation footprint polygon. GozOrtalari merges pile coordinates into grid
 * lines, rejects grids with missing nodes, and places one column per cell. Ozet totals length and
 * volume and checks cushion thickness and clearance to piles. TemelAlani keeps corners and
 * per-edge settings as parallel lists, edge i running from corner i to corner i+1. Duzelt cleans
 * the corners and realigns the edges, so it must run after corners change; the circle and ring
 * builders get their corners from DaireKoseleri.
 */
using QuadeLin.Ortak;
using AlanKaynagi = ZeminIyilestirme.Domain.AlanKaynagi;
namespace KazikTemelleri.Domain;
public static class RijitInkluzyonlar
{
    public static (List<RijitInkluzyon> kolonlar, string ozet) GozOrtalari(
        IReadOnlyList<KazikYeri> kaziklar, double capM, double boyM, double ustKotM,
        double yastikKalinligiM = 0, string tur = "Jet grout")
    {
        var liste = new List<RijitInkluzyon>();
        // Fewer than four piles cannot form even one cell, so the list comes back empty with an
        // explanatory text.
        if (kaziklar.Count < 4) return (liste, baa.bdw.auB());
        var xs = Tekil(kaziklar.Select(k => k.X));
        var ys = Tekil(kaziklar.Select(k => k.Y));
        if (xs.Count < 2 || ys.Count < 2) return (liste, baa.bdw.aub());
        int eksik = 0;
        foreach (double x in xs)
            foreach (double y in ys)
            {
                if (!kaziklar.Any(k => Math.Abs(k.X - x) < 1e-6 && Math.Abs(k.Y - y) < 1e-6)) eksik++;
            }
        if (eksik > 0)
            return (liste, $"{baa.bdw.auC()}{xs.Count}{baa.bdw.auc()}{ys.Count}{baa.bdw.auD()}{eksik}{baa.bdw.aud()}" + baa.bdw.auE());
        // Example: piles at 0, 5 and 10 on both axes give xs=ys=[0,5,10] and four columns at
        // (2.5,2.5), (2.5,7.5), (7.5,2.5) and (7.5,7.5), numbered with y varying fastest.
        int no = 1;
        for (int i = 0; i + 1 < xs.Count; i++)
            for (int j = 0; j + 1 < ys.Count; j++)
                liste.Add(new RijitInkluzyon
                {
                    No = no++, X = (xs[i] + xs[i + 1]) / 2, Y = (ys[j] + ys[j + 1]) / 2,
                    CapM = capM, BoyM = boyM, UstKotM = ustKotM, YastikKalinligiM = yastikKalinligiM, Tur = tur
                });
        // Only the first cell's spacing is used, so with uneven spacing the indicator reflects
        // that cell alone.
        double dx = xs.Count > 1 ? xs[1] - xs[0] : 0, dy = ys.Count > 1 ? ys[1] - ys[0] : 0;
        // Half the cell diagonal is the distance from a column to the corner piles. With dx=dy=5
        // it is sqrt(50)/2 ≈ 3.54, and with capM=0.6 the ratio passed on is about 5.89.
        double gosterge = Math.Sqrt(dx * dx + dy * dy) / 2.0;
        return (liste, string.Format(System.Globalization.CultureInfo.InvariantCulture, baa.bdw.aue(),
            liste.Count, tur, xs.Count, ys.Count, capM * 100, boyM, gosterge, gosterge / Math.Max(1e-9, capM)));
    }
    /// <summary>
    /// Values are sorted and one is kept only when it exceeds the last kept value by more than
    /// 0.05. Thus 0, 0.03, 5, 5.04, 10 gives [0,5,10], while 0, 0.04, 0.08 gives [0,0.08] because
    /// 0.08 is compared with 0, not 0.04.
    /// </summary>
    private static List<double> Tekil(IEnumerable<double> deg)
    {
        var s = new List<double>();
        foreach (var v in deg.OrderBy(v => v))
            if (s.Count == 0 || v - s[^1] > 0.05) s.Add(v);
        return s;
    }
    public static InkluzyonOzeti Ozet(IReadOnlyList<RijitInkluzyon> kolonlar,
        IReadOnlyList<KazikYeri> kaziklar, double kazikCapM)
    {
        var oz = new InkluzyonOzeti();
        if (kolonlar.Count == 0) { oz.Notlar.Add(baa.bdw.auF()); return oz; }
        oz.Adet = kolonlar.Count;
        oz.ToplamBoyM = kolonlar.Sum(k => k.BoyM);
        oz.ToplamHacimM3 = kolonlar.Sum(k => k.HacimM3);
        var turler = kolonlar.GroupBy(k => k.Tur).Select(g => string.Format(System.Globalization.CultureInfo.InvariantCulture,
            baa.bdw.Bca(), g.Key, g.Count(), g.Sum(k => k.BoyM), g.Sum(k => k.HacimM3)));
        oz.Notlar.Add(baa.bdw.auf() + string.Join(baa.bdw.DI(), turler) + baa.bdw.t());
        oz.Notlar.Add(OrtakDil.K(baa.bdw.auG()));
        // Columns with cushion thickness under 0.05 trigger a warning; otherwise the thinnest
        // cushion is reported as a note.
        var yasiksiz = kolonlar.Where(k => k.YastikKalinligiM < 0.05).ToList();
        if (yasiksiz.Count > 0)
            oz.Uyarilar.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, baa.bdw.aug(), yasiksiz.Count) + baa.bdw.auH());
        else oz.Notlar.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, baa.bdw.auh(), kolonlar.Min(k => k.YastikKalinligiM)));
        if (kaziklar.Count > 0)
        {
            // Brute-force minimum centre-to-centre distance over every column and pile pair.
            double enYakin = double.MaxValue;
            foreach (var k in kolonlar)
                foreach (var kz in kaziklar)
                {
                    double m = Math.Sqrt((k.X - kz.X) * (k.X - kz.X) + (k.Y - kz.Y) * (k.Y - kz.Y));
                    if (m < enYakin) enYakin = m;
                }
            // Sum of the two radii, i.e. the centre distance at which the pile and the largest
            // column touch. Pile 0.8 and column 0.6 give 0.7, so a warning is raised below 0.80.
            double kazikYarisi = (kazikCapM + kolonlar.Max(k => k.CapM)) / 2.0;
            if (enYakin < kazikYarisi + 0.10)
                oz.Uyarilar.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                    baa.bdw.auI(), enYakin, kazikYarisi));
            else oz.Notlar.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                baa.bdw.aui(), enYakin, enYakin / Math.Max(1e-9, kazikCapM)));
        }
        return oz;
    }
}
public sealed class TemelKenari
{
    public int Sira { get; set; }
    public string Ad { get; set; } = "";
    public bool BitisikNizam { get; set; }
    public bool YolaSifir { get; set; }
    public double CekmeMesafesiM { get; set; }
    public double DisariTasirmaM { get; set; }
    /// <summary>
    /// Negative inputs are clamped to zero before subtracting. Setback 3 with overhang 0.5 gives
    /// 2.5, and a larger overhang gives a negative value.
    /// </summary>
    public double NetOfsetM => Math.Max(0, CekmeMesafesiM) - Math.Max(0, DisariTasirmaM);
    /// <summary>
    /// Every field is a value type or an immutable string, so the copy is independent of the
    /// source.
    /// </summary>
    public TemelKenari Kopyala() => (TemelKenari)MemberwiseClone();
}
public sealed class TemelAlani
{
    public List<Plan.Nk> Koseler { get; set; } = new();
    public List<TemelKenari> Kenarlar { get; set; } = new();
    public string Ad { get; set; } = baa.bdw.auk();
    public AlanKaynagi Kaynak { get; set; }
    public double DaireCapiM { get; set; }
    public double DaireMerkezXM { get; set; }
    public double DaireMerkezYM { get; set; }
    public double DaireIcCapM { get; set; }
    public bool DaireselMi => Kaynak == AlanKaynagi.Daire && DaireCapiM > 1e-9;
    /// <summary>
    /// A ring needs an inner diameter strictly between zero and the outer diameter, with a 1e-9
    /// margin.
    /// </summary>
    public bool HalkaMi => DaireselMi && DaireIcCapM > 1e-9 && DaireIcCapM < DaireCapiM - 1e-9;
    public Plan.Nk DaireMerkezi => new(DaireMerkezXM, DaireMerkezYM);
    public List<Plan.Nk> IcBoslukKoseleri()
    {
        if (!HalkaMi) return new List<Plan.Nk>();
        // The hole is regenerated on each call, with at least 12 corners or as many as the outer
        // boundary.
        int n = Math.Max(12, Koseler.Count);
        return DaireKoseleri(DaireMerkezi, DaireIcCapM / 2.0, n);
    }
    public List<IReadOnlyList<Plan.Nk>> AlanDelikleri()
    {
        var d = new List<IReadOnlyList<Plan.Nk>>();
        var ic = IcBoslukKoseleri();
        if (ic.Count >= 3) d.Add(ic);
        return d;
    }
    public bool CizimdenGeldi => Kaynak == AlanKaynagi.Cizimden;
    public bool Var => Koseler.Count >= 3;
    public double AlanM2 => Plan.Geometri.Alan(Koseler) - (HalkaMi ? Plan.Geometri.Alan(IcBoslukKoseleri()) : 0);
    public double CevreM => Plan.Geometri.Cevre(Koseler);
    /// <summary>
    /// A point inside the hole is outside the area, and near-edge distance takes the closer of the
    /// two boundaries.
    /// </summary>
    public bool Iceride(Plan.Nk n) => Plan.Geometri.Iceride(n, Koseler) && (!HalkaMi || !Plan.Geometri.Iceride(n, IcBoslukKoseleri()));
    public double KenaraUzaklik(Plan.Nk n) => HalkaMi
        ? Math.Min(Plan.Geometri.KenaraUzaklik(n, Koseler), Plan.Geometri.KenaraUzaklik(n, IcBoslukKoseleri()))
        : Plan.Geometri.KenaraUzaklik(n, Koseler);
    public (double minX, double minY, double maxX, double maxY) Kutu() => Plan.Geometri.SinirKutusu(Koseler);
    public void Duzelt(double tolerans = 1e-6)
    {
        // Walking backwards keeps the indices still to visit valid after RemoveAt. The next line
        // drops a last corner that repeats the first.
        for (int i = Koseler.Count - 1; i > 0; i--)
            if (Koseler[i].Uzaklik(Koseler[i - 1]) <= tolerans) Koseler.RemoveAt(i);
        if (Koseler.Count >= 2 && Koseler[0].Uzaklik(Koseler[^1]) <= tolerans) Koseler.RemoveAt(Koseler.Count - 1);
        // Plan.Geometri.SaatTersineCevir reorders only when a polygon remains.
        if (Koseler.Count >= 3) Koseler = Plan.Geometri.SaatTersineCevir(Koseler);
        KenarlariEsitle();
    }
    private void KenarlariEsitle()
    {
        var eski = Kenarlar;
        Kenarlar = new List<TemelKenari>(Koseler.Count);
        for (int i = 0; i < Koseler.Count; i++)
        {
            // Settings are matched by index, not geometry, so after a corner is removed later
            // edges inherit their neighbours' settings. Extra corners get defaults.
            var k = i < eski.Count ? eski[i].Kopyala() : new TemelKenari();
            k.Sira = i;
            if (k.Ad.Length == 0) k.Ad = baa.bdw.Bj() + (i + 1);
            Kenarlar.Add(k);
        }
    }
    public double KenarBoyuM(int sira)
    {
        // Out-of-range indices yield 0, and the last edge wraps back to corner 0.
        if (sira < 0 || sira >= Koseler.Count) return 0;
        var son = Koseler[(sira + 1) % Koseler.Count];
        return Koseler[sira].Uzaklik(son);
    }
    public List<double> CekmeMesafeleri() => Kenarlar.Select(c => c.NetOfsetM).ToList();
    public List<string> TasirmaUyarilari() => Kenarlar
        .Where(c => c.DisariTasirmaM > 1e-9 && (c.BitisikNizam || c.YolaSifir))
        .Select(c => c.Ad + baa.bdw.BcB() + (c.BitisikNizam ? baa.bdw.BcC() : baa.bdw.Bcb()) +
                    baa.bdw.Bcc() + c.DisariTasirmaM.ToString(baa.bdw.j()) + baa.bdw.BcD() + baa.bdw.Bcd())
        .ToList();
    public Plan.OfsetSonucu KullanilabilirAlan()
    {
        if (!Var) { var bos = new Plan.OfsetSonucu(); bos.Notlar.Add(baa.bdw.auJ()); return bos; }
        // The distances follow Kenarlar order, which matches the edges only while Duzelt has kept
        // both lists aligned.
        return Plan.PoligonOfset.IceriOtele(Koseler, CekmeMesafeleri());
    }
    public void Olcekle(double oran)
    {
        // A ratio within 1e-12 of 1 is skipped. Scaling is about the origin, so circle centres and
        // edge distances scale with the corners.
        if (Math.Abs(oran - 1.0) < 1e-12) return;
        for (int i = 0; i < Koseler.Count; i++)
            Koseler[i] = new Plan.Nk(Koseler[i].X * oran, Koseler[i].Y * oran);
        DaireCapiM *= oran; DaireIcCapM *= oran; DaireMerkezXM *= oran; DaireMerkezYM *= oran;
        foreach (var k in Kenarlar) { k.CekmeMesafesiM *= oran; k.DisariTasirmaM *= oran; }
    }
    /// <summary>
    /// Corner and edge lists are copied, so the new area can be edited without touching this one.
    /// </summary>
    public TemelAlani Kopyala() => new()
    {
        Ad = Ad, Kaynak = Kaynak, DaireCapiM = DaireCapiM, DaireIcCapM = DaireIcCapM,
        DaireMerkezXM = DaireMerkezXM, DaireMerkezYM = DaireMerkezYM,
        Koseler = Koseler.ToList(), Kenarlar = Kenarlar.Select(k => k.Kopyala()).ToList()
    };
    public static TemelAlani Dikdortgen(double enM, double boyM)
    {
        var a = new TemelAlani { Kaynak = AlanKaynagi.Dikdortgen };
        a.Koseler = new List<Plan.Nk>(4)
        {
            new Plan.Nk(0, 0),
            new Plan.Nk(enM, 0),
            new Plan.Nk(enM, boyM),
            new Plan.Nk(0, boyM)
        };
        a.Duzelt(); return a;
    }
    /// <summary>Basit daire: çokgen yaklaşımı (varsayılan 72 kenar).</summary>
    public static TemelAlani Daire(double capM, int koseSayisi = 72)
    {
        // The centre is at (r,r), so the circle's bounding box starts at the origin like the
        // rectangle's.
        int n = Math.Clamp(koseSayisi, 12, 360);
        double r = capM / 2.0;
        var a = new TemelAlani { Kaynak = AlanKaynagi.Daire, DaireCapiM = capM, DaireMerkezXM = r, DaireMerkezYM = r };
        for (int i = 0; i < n; i++)
        {
            double ac = 2 * Math.PI * i / n;
            a.Koseler.Add(new Plan.Nk(r + r * Math.Cos(ac), r + r * Math.Sin(ac)));
        }
        a.Duzelt();
        return a;
    }
    /// <summary>Daire/halka sınırını uygun yoğunluktaki çokgenle üret.</summary>
    public static TemelAlani Daire(double capM, double merkezXM, double merkezYM, double icCapM = 0)
    {
        double r = Math.Max(1e-3, capM / 2.0);
        int n = DaireKenarSayisi(r);
        var a = new TemelAlani
        {
            Kaynak = AlanKaynagi.Daire,
            DaireCapiM = capM,
            DaireMerkezXM = merkezXM,
            DaireMerkezYM = merkezYM
        };
        // An inner diameter outside the open range (0, capM) is stored as 0. The name is still
        // chosen from the requested icCapM.
        a.DaireIcCapM = icCapM > 1e-9 && icCapM < capM - 1e-9 ? icCapM : 0;
        a.Ad = icCapM > 1e-9 ? baa.bdw.auK() : baa.bdw.auj();
        a.Koseler = DaireKoseleri(new Plan.Nk(merkezXM, merkezYM), r, n);
        a.Duzelt();
        return a;
    }
    public static int DaireKenarSayisi(double yaricapM)
    {
        // n=π/acos(1−0.025/r) keeps the gap between each chord and the arc at 0.025. For r=50 this
        // gives ≈99.35, then 100, rounded up to 104; r=5 gives 32, which is raised to 72. Very
        // small radii clamp arg to −1, also ending at 72.
        double eps = 0.25;
        double r = Math.Max(1e-6, yaricapM);
        double arg = Math.Clamp(1.0 - eps / (10.0 * r), -1.0, 1.0);
        int n = arg >= 1.0
            ? 720
            : (int)Math.Ceiling(Math.PI / Math.Acos(arg));
        // 8'in katına yuvarla.
        n = (int)Math.Ceiling(n / 8.0) * 8;
        return Math.Clamp(n, 72, 720);
    }
    public static List<Plan.Nk> DaireKoseleri(Plan.Nk merkez, double yaricapM, int n)
    {
        var liste = new List<Plan.Nk>(n);
        for (int i = 0; i < n; i++)
        {
            // The first corner lies on the +x side of the centre, and the angle increases with i.
            double ac = 2 * Math.PI * i / n;
            liste.Add(new Plan.Nk(merkez.X + yaricapM * Math.Cos(ac), merkez.Y + yaricapM * Math.Sin(ac)));
        }
        return liste;
    }
}
