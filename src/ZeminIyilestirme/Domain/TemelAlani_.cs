using ZeminIyilestirme.Plan;
using Nk = KazikTemelleri.Plan.Nk;
using Geometri = KazikTemelleri.Plan.Geometri;

namespace ZeminIyilestirme.Domain;

/// <summary>Temel kenarı: poligonun bir kenarı (köşe i → köşe i+1) için ayrı kenar verileri.</summary>
public sealed class TemelKenari
{
    public int Sira { get; set; }

    public string Ad { get; set; } = string.Empty;

    /// <summary>Bitişik nizam kenarı mı? Bitişik nizamda dışarı taşırma uyarı üretir.</summary>
    public bool BitisikNizam { get; set; }

    /// <summary>Bu kenar bir yola/sokağa sıfır mı? Sıfır kenarda dışarı taşırma uyarı üretir.</summary>
    public bool YolaSifir { get; set; }

    /// <summary>Kenardan içeri çekme mesafesi (m).</summary>
    public double CekmeMesafesiM { get; set; }

    /// <summary>Kenardan dışarı doğru taşırma (m).</summary>
    public double DisariTasirmaM { get; set; }

    /// <summary>
    /// NET içeri ötelenecek miktar (m). + = içeri daralt (normal), − = dışarı genişlet.
    /// Çekme pozitif, dışarı taşırma negatif katkı verir.
    /// </summary>
    public double NetOfsetM => Math.Max(0d, CekmeMesafesiM) - Math.Max(0d, DisariTasirmaM);

    /// <summary>
    /// A shallow copy gives an independent edge, because every member is a value type or an
    /// immutable string.
    /// </summary>
    public TemelKenari Kopyala() => (TemelKenari)MemberwiseClone();
}

/// <summary>
/// Temel POLİGONU: köşeler ve kenar bazlı çekme/taşırma verileri.
/// <para>
/// Okunan ham köşeler düzeltilir ve kapanır (<see cref="Duzelt"/>), tüm kenarlara
/// çekme/taşırma uygulanarak kullanılabilir alan bulunur (<see cref="KullanilabilirAlan"/>).
/// </para>
/// </summary>
public sealed class TemelAlani
{
    public List<Nk> Koseler { get; set; } = new();
    public List<TemelKenari> Kenarlar { get; set; } = new();

    /// <summary>Temel alanının adı.</summary>
    public string Ad { get; set; } = rn.sz.nj();

    public AlanKaynagi Kaynak { get; set; } = AlanKaynagi.Cizimden;
    public double DaireCapiM { get; set; }

    public bool CizimdenGeldi => Kaynak == AlanKaynagi.Cizimden;
    public bool Var => Koseler.Count >= 3;

    public double AlanM2 => Geometri.Alan(Koseler);
    public double CevreM => Geometri.Cevre(Koseler);

    public bool Iceride(Nk n) => Geometri.Iceride(n, Koseler);

    /// <summary>Noktanın poligon kenarlarına en yakın uzaklığı.</summary>
    public double KenaraUzaklik(Nk n) => Geometri.KenaraUzaklik(n, Koseler);

    public (double xMin, double yMin, double xMax, double yMax) Kutu() =>
        Geometri.SinirKutusu(Koseler);

    /// <summary>
    /// Ardışık yinelenen köşeleri atar, ilk köşeye kapanan son köşeyi kaldırır,
    /// saat tersi sıraya getirir.
    /// </summary>
    public void Duzelt(double tolerans = 1e-6)
    {
        // Ardışık yinelenen köşeler
        for (int i = Koseler.Count - 1; i > 0; i--)
        {
            // Walks backwards so RemoveAt never shifts an index still to be visited; in a run of
            // near-duplicates the first vertex survives.
            if (Koseler[i].Uzaklik(Koseler[i - 1]) <= tolerans)
                Koseler.RemoveAt(i);
        }
        // Son köşe ilkine kapanıyorsa kaldır (poligon zaten kapalı sayılır)
        if (Koseler.Count >= 2 && Koseler[0].Uzaklik(Koseler[^1]) <= tolerans)
            Koseler.RemoveAt(Koseler.Count - 1);

        // Winding is only normalised for a real polygon; with fewer than three vertices the order
        // is left as is.
        if (Koseler.Count >= 3)
            Koseler = Geometri.SaatTersineCevir(Koseler);

        // Edge data follows position, not vertex: after removals edge i takes old edge i's
        // setback, surplus edges are dropped and new ones start with zero offsets.
        KenarlariKoseyeGoreYenile();
    }

    /// <summary>Kenar listesini köşe sayısına göre yeniden kurar (ad, çekme, taşırma korunur).</summary>
    private void KenarlariKoseyeGoreYenile()
    {
        var eski = Kenarlar;
        Kenarlar = new(Koseler.Count);
        for (int i = 0; i < Koseler.Count; i++)
        {
            var k = i < eski.Count ? eski[i].Kopyala() : new TemelKenari();
            k.Sira = i;
            if (k.Ad.Length == 0) k.Ad = rn.sz.ni() + (i + 1).ToString();
            Kenarlar.Add(k);
        }
    }

    /// <summary>i-inci kenarın (köşe i → i+1) boyu.</summary>
    public double KenarBoyuM(int sira)
    {
        if (sira < 0 || sira >= Koseler.Count) return 0;
        // The modulo closes the ring, so the last edge runs back to vertex 0; an out-of-range
        // index gives length 0.
        return Koseler[sira].Uzaklik(Koseler[(sira + 1) % Koseler.Count]);
    }

    /// <summary>Tüm kenarların NET ofsetlerini köşe sırasında döndürür (ofset motoruna girdi).</summary>
    public List<double> CekmeMesafeleri() =>
        Kenarlar.Select(k => k.NetOfsetM).ToList();

    /// <summary>Dışarı taşıran ama taşırma hakkı olmayan kenarlar — UYARI üretir.</summary>
    public List<string> TasirmaUyarilari() =>
        Kenarlar.Where(k => k.DisariTasirmaM > 1e-9 && (k.BitisikNizam || k.YolaSifir))
                .Select(k => string.Concat(
                    k.Ad,
                    rn.sz.rC(),
                    k.BitisikNizam ? rn.sz.rD() : rn.sz.rc(),
                    rn.sz.rd() + k.DisariTasirmaM.ToString(rn.sz.I()) + rn.sz.rE(),
                    rn.sz.re()))
                .ToList();

    /// <summary>Kenar bazlı NET ofset (çekme pozitif, taşırma negatif) ile içeri öteleme.</summary>
    public OfsetSonucu KullanilabilirAlan()
    {
        if (!Var)
            return new OfsetSonucu { Notlar = { rn.sz.nJ() } };
        // The offsets are in edge order, so the value at index i applies to the edge from vertex i
        // to i+1.
        return PoligonOfset.IceriOtele(Koseler, CekmeMesafeleri());
    }

    public void Olcekle(double oran)
    {
        // A ratio within 1e-12 of 1 is a no-op. Otherwise setbacks and overhangs scale with the
        // vertices, so a ratio of 2 turns a 1 m setback into 2 m.
        if (Math.Abs(oran - 1d) < 1e-12) return;
        for (int i = 0; i < Koseler.Count; i++)
            Koseler[i] = new Nk(Koseler[i].X * oran, Koseler[i].Y * oran);
        DaireCapiM *= oran;
        foreach (var k in Kenarlar)
        {
            k.CekmeMesafesiM *= oran;
            k.DisariTasirmaM *= oran;
        }
    }

    /// <summary>
    /// Edges are copied one by one, so editing the copy's setbacks leaves this footprint untouched.
    /// </summary>
    public TemelAlani Kopyala() => new()
    {
        Ad = Ad,
        Kaynak = Kaynak,
        DaireCapiM = DaireCapiM,
        Koseler = Koseler.ToList(),
        Kenarlar = Kenarlar.Select(k => k.Kopyala()).ToList()
    };

    public static TemelAlani Dikdortgen(double enM, double boyM)
    {
        var t = new TemelAlani
        {
            Kaynak = AlanKaynagi.Dikdortgen,
            Koseler = new List<Nk> { new(0, 0), new(enM, 0), new(enM, boyM), new(0, boyM) }
        };
        // Besides normalising winding, Duzelt builds the four edge entries.
        t.Duzelt();
        return t;
    }

    public static TemelAlani Daire(double capM, int koseSayisi = 72)
    {
        // The vertex count is clamped, so 5 becomes 12 and 1000 becomes 360.
        int n = Math.Clamp(koseSayisi, 12, 360);
        // Centre at (r, r) puts the bounding box at 0..capM on both axes; capM 10 gives centre (5,
        // 5).
        double r = capM / 2, cx = r, cy = r;
        var t = new TemelAlani { Kaynak = AlanKaynagi.Daire, DaireCapiM = capM };
        for (int i = 0; i < n; i++)
        {
            double a = 2 * Math.PI * i / n;
            t.Koseler.Add(new Nk(cx + r * Math.Cos(a), cy + r * Math.Sin(a)));
        }
        // With capM 0 every vertex coincides and collapses to one, so Var is false.
        t.Duzelt();
        return t;
    }
}
