/*
 * Turns a drawing into a mat-foundation plan by sorting each layer into a role through the
 * supplied mapping. Lines, arc segments, polygons and circles are first scaled to metres. Closed
 * outlines are then gathered per role. The largest mat outline becomes the boundary, and mat
 * outlines inside it become openings. Column and wall outlines, plus circles on column layers,
 * become elements that take names from nearby labels. Circles on pile layers become piles.
 * Everything that cannot be resolved is collected as a problem with a position, and the problems
 * and a summary are written into the plan notes.
 */
using QuadeLin.Cizim;
using KazikTemelleri.Domain;
using static QuadeLin.Ortak.OrtakDil;
using CizimBirimi = ZeminIyilestirme.Plan.CizimBirimi;
using CizimBirimiUzantilari = ZeminIyilestirme.Plan.CizimBirimiUzantilari;

namespace KazikTemelleri.Plan;

/// <summary>Katman-rol eşlemesine göre çizimi radye, kolon/perde ve kazık
/// olarak çözen yardımcı.</summary>
public static class EslemeliPlanCozucu
{
    /// <summary>Kenar anahtarı yuvarlaması ve en kısa çizgi için metre cinsi tolerans.</summary>
    private const double Tolerans = 0.005;

    /// <summary>Eşlenen katman rollerine göre planı çözer.</summary>
    public static EslemeliPlanSonucu Coz(
        CizimOkumaSonucu cizim, CizimBirimi birim,
        IReadOnlyDictionary<string, PlanKatmanRolu> esleme)
    {
        // A null layer name is replaced with baa.bdw.A() before the lookup. Any layer missing from
        // the mapping resolves to Yoksay, so unmapped geometry is ignored by every role filter
        // below.
        PlanKatmanRolu Rol(string katman) =>
            esleme.TryGetValue(katman ?? baa.bdw.A(), out var r) ? r : PlanKatmanRolu.Yoksay;
        var sonuc = new EslemeliPlanSonucu();
        var plan = sonuc.Plan;
        // Metreye and PoligonlarMetreye take the unit themselves, but arc segments and circles are
        // scaled here with this factor, so all geometry below is in metres.
        double carpan = CizimBirimiUzantilari.MetreCarpani(birim);

        // Metre cinsinden çizgiler: doğrular ile yay parçaları.
        var segmentler = cizim.Metreye(birim).Concat(cizim.YayDogrulari.Select(d =>
            new Dogru(d.A.X * carpan, d.A.Y * carpan, d.B.X * carpan, d.B.Y * carpan, d.Katman))).ToList();
        var poligonlar = cizim.PoligonlarMetreye(birim);
        var daireler = cizim.Daireler.Select(d =>
            (d.X * carpan, d.Y * carpan, d.R * carpan, d.Katman)).ToList();

        // Role ait kapalı poligonlar ile poligon kenarı olmayan çizgilerden
        // kurulan halkalar toplanır; açık kalan zincirler sorun olarak bildirilir.
        List<List<Nk>> Poligonlar(PlanKatmanRolu rol)
        {
            // Only polygons with at least three vertices on a layer of the requested role are
            // kept. Each call rebuilds this list, so repeated calls for the same role return equal
            // results.
            var liste = poligonlar.Where(p => Rol(p.Katman) == rol)
                .Select(p => p.Noktalar.ToList()).Where(p => p.Count >= 3).ToList();
            var kenarlar = new HashSet<(long, long, long, long)>();
            foreach (var p in liste)
                for (int i = 0; i < p.Count; i++)
                {
                    // Each polygon edge is stored in both directions, so a loose line drawn either
                    // way over an existing edge is recognised and not turned into a second ring.
                    kenarlar.Add(KenarAnahtari(p[i], p[(i + 1) % p.Count]));
                    kenarlar.Add(KenarAnahtari(p[(i + 1) % p.Count], p[i]));
                }
            // Loose lines shorter than the 5 mm tolerance are dropped before ring building.
            var cizgiler = segmentler.Where(d => Rol(d.Katman) == rol && d.Boy > Tolerans &&
                !kenarlar.Contains(KenarAnahtari(d.A, d.B))).ToList();
            foreach (var zincir in UstYapiPlani.Halkalar(UstYapiPlani.Tekilleştir(cizgiler, out _)))
            {
                // Closed chains with three or more points join the polygon list. Open non-empty
                // chains are reported at their first point, together with their AciklikM value.
                if (zincir.Kapali && zincir.Noktalar.Count >= 3)
                    liste.Add(zincir.Noktalar.ToList());
                else if (zincir.Noktalar.Count > 0)
                {
                    var ilk = zincir.Noktalar[0];
                    sonuc.Sorunlar.Add(new PlanSorunu
                    {
                        Metin = K(baa.bdw.Bbh(), RolAdi(rol), zincir.AciklikM),
                        XM = ilk.X, YM = ilk.Y
                    });
                }
            }
            // Aynı merkezli ve aynı alanlı tekrar poligonlar bir kez alınır.
            var tekil = new List<List<Nk>>();
            // Two outlines count as the same when their vertex averages lie within 2 cm and their
            // areas differ by at most max(0.0001, 1% of the area). For example, for a 4 m² outline
            // that allows 0.04 m². The first copy in list order is kept.
            foreach (var p in liste)
            {
                var merkez = Ortalama(p);
                double alan = Geometri.Alan(p);
                if (!tekil.Any(q => Ortalama(q).Uzaklik(merkez) <= 0.02 &&
                    Math.Abs(Geometri.Alan(q) - alan) <= Math.Max(0.0001, alan * 0.01)))
                    tekil.Add(p);
            }
            return tekil;
        }

        // En büyük radye poligonu sınır, merkezi onun içinde kalan diğerleri
        // boşluk olarak alınır.
        var radyeler = Poligonlar(PlanKatmanRolu.Radye)
            .OrderByDescending(Geometri.Alan).ToList();
        if (radyeler.Count > 0)
        {
            // The largest outline by Geometri.Alan becomes the boundary after passing through
            // Geometri.SaatTersineCevir. Smaller mat outlines whose vertex average falls outside
            // it are neither openings nor boundary.
            var radye = Geometri.SaatTersineCevir(radyeler[0]);
            plan.RadyeSiniri.AddRange(radye);
            var delikler = radyeler.Skip(1)
                .Where(p => Geometri.Iceride(Ortalama(p), radye)).ToList();
            sonuc.RadyeBosluklari.AddRange(delikler);
            // The net mat area is the boundary area minus the summed opening areas.
            plan.RadyeAlanM2 = Geometri.Alan(radye) - delikler.Sum(d => Geometri.Alan(d));
            plan.Notlar.Add(K(baa.bdw.qR(), plan.RadyeAlanM2, radye.Count,
                delikler.Count > 0 ? K(baa.bdw.qr(), delikler.Count) : baa.bdw.A()));
        }
        else
            plan.Notlar.Add(K(baa.bdw.qS()));

        // When any layer is mapped to Etiket, only labels on Kolon, Perde or Etiket layers are
        // read. Otherwise every label in the drawing is a candidate. Labels whose converted Ad is
        // empty are dropped after conversion.
        bool etiketGerekli = esleme.Values.Any(r => r == PlanKatmanRolu.Etiket);
        var metinler = cizim.Etiketler.Where(e =>
            !etiketGerekli || Rol(e.Katman) is PlanKatmanRolu.Kolon or
                PlanKatmanRolu.Perde or PlanKatmanRolu.Etiket)
            .Select(e =>
            {
                // Hizalama noktası varsa etiket o noktadan okunur.
                if (e.HizaX is double sx && e.HizaY is double sy)
                    e = new CizimEtiketi
                    {
                        Metin = e.Metin, X = sx, Y = sy, Katman = e.Katman, Blok = e.Blok
                    };
                return KazikTemelleri.Plan.UstYapiPlani.Etiket(e, carpan);
            })
            .Where(e => e.Ad.Length > 0).ToList();

        // Holds labels already given to an element, so that no label names two elements.
        var kullanılanEtiketler = new HashSet<PlanEtiketi>();
        var elemanlar = new List<(ElemanTipi Tip, List<Nk> Ayak,
            Nk Merkez, double BxM, double ByM, bool Dairesel, bool DuzKutu)>();

        // Kolon ve perde rolü verilmiş kapalı ayak izleri ölçülür; tip role göre belirlenir.
        foreach (var (katman, rol) in new[]
        {
            (PlanKatmanRolu.Kolon, ElemanTipi.Kolon),
            (PlanKatmanRolu.Perde, ElemanTipi.Perde)
        })
        {
            // Element outlines are measured by their area centroid and the minimum-area box. The
            // third box value is stored as DuzKutu, while Dairesel stays false for polygons.
            foreach (var p in Poligonlar(katman))
            {
                var (x, y) = AlanMerkezi(p);
                var (bx, by, dairesel) = YonluKutu(p);
                // An outline whose box side is under 5 cm on either axis is reported and skipped,
                // so it never gets a name.
                if (bx < 0.05 || by < 0.05) { sonuc.Sorunlar.Add(new PlanSorunu
                {
                    Metin = K(baa.bdw.qs(), RolAdi(katman), bx, by),
                    XM = x, YM = y
                }); continue; }
                elemanlar.Add((rol, p, new Nk(x, y), bx, by, false, dairesel));
            }

            // Daireler yalnız kolon olarak alınır; başka roldeki daire sorun olarak bildirilir.
            foreach (var c in daireler.Where(c => Rol(c.Item4) == katman))
            { if (katman != PlanKatmanRolu.Kolon) {
                // Circles are only accepted as columns. A circle on a wall layer is reported at
                // its centre.
                sonuc.Sorunlar.Add(new PlanSorunu{ Metin = K(baa.bdw.qT()), XM = c.Item1, YM = c.Item2 });
                continue; }
                // A circle column has no footprint list, and its diameter is used for both sizes.
                // Iceride and Kenari switch to centre-distance tests when Ayak is null.
                elemanlar.Add((ElemanTipi.Kolon, null!, new Nk(c.Item1, c.Item2), 2 * c.Item3, 2 * c.Item3, true, false)); }
        }

        // Önce elemanın içindeki en yakın etiket, bulunamazsa kenarına 30 cm'den
        // yakın olanlardan en yakını seçilir; bir etiket tek elemana atanır.
        var metinEslesmeleri = new PlanEtiketi[elemanlar.Count];
        // All inside matches run before any edge matches. A label lying inside a later element
        // therefore cannot be taken first by an earlier element that is merely near it. Within a
        // pass, earlier elements choose first.
        for (int i = 0; i < elemanlar.Count; i++)
        {
            metinEslesmeleri[i] = metinler.Where(e => !kullanılanEtiketler.Contains(e) &&
                    EslemeliPlanCozucu.Iceride(e, elemanlar[i]))
                .OrderBy(e => e.Konum.Uzaklik(elemanlar[i].Merkez)).FirstOrDefault();
            if (metinEslesmeleri[i] is { } onceki) kullanılanEtiketler.Add(onceki);
        }
        // Elements still unnamed take the closest free label within 0.3 m of their edge, measured
        // by Kenari.
        for (int i = 0; i < elemanlar.Count; i++)
        {
            if (metinEslesmeleri[i] is not null) continue;
            metinEslesmeleri[i] = metinler.Where(e => !kullanılanEtiketler.Contains(e) &&
                    EslemeliPlanCozucu.Kenari(e, elemanlar[i]) <= 0.3)
                .OrderBy(e => EslemeliPlanCozucu.Kenari(e, elemanlar[i])).FirstOrDefault();
            if (metinEslesmeleri[i] is { } sonraki) kullanılanEtiketler.Add(sonraki);
        }
        // Names are compared ignoring case. A second element with a name already used is reported
        // and left out of the plan, and this includes a generated name that matches an earlier
        // one.
        var adlar = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        var say = new Dictionary<ElemanTipi, int>
        { [ElemanTipi.Kolon] = 0, [ElemanTipi.Perde] = 0 };
        for (int i = 0; i < elemanlar.Count; i++)
        {
            var e = elemanlar[i];
            var rol = e.Tip == ElemanTipi.Kolon ? PlanKatmanRolu.Kolon : PlanKatmanRolu.Perde;
            string ad;
            if (metinEslesmeleri[i] is { } etiket) ad = etiket.Ad;
            else
            {
                var tip = e.Tip;
                // Each type keeps its own counter, so the first unlabeled column gets suffix 1 and
                // the first unlabeled wall also gets suffix 1.
                ad = (tip == ElemanTipi.Kolon ? baa.bdw.qU() : baa.bdw.qt()) + ++say[tip];
                sonuc.Sorunlar.Add(new PlanSorunu
                {
                    Metin = K(baa.bdw.qu(), RolAdi(rol), ad), XM = e.Merkez.X, YM = e.Merkez.Y
                });
            }
            if (!adlar.Add(ad))
                sonuc.Sorunlar.Add(new PlanSorunu
                {
                    Metin = K(baa.bdw.qV(), ad), XM = e.Merkez.X, YM = e.Merkez.Y
                });
            else
                plan.Elemanlar.Add(new UstYapiElemani
                {
                    Ad = ad, Tip = e.Tip, XM = e.Merkez.X, YM = e.Merkez.Y,
                    BxM = e.BxM, ByM = e.ByM, Dairesel = e.Dairesel,
                    AyakIzi = e.Ayak is null || e.DuzKutu ? null :
                        e.Ayak.Select(p => new AyakIziNoktasi { X = p.X, Y = p.Y }).ToList()
                });
        }

        // Eşlenmemiş ve radye içinde kalan etiketler serbest sayılır.
        int serbest = metinler.Count(e => !kullanılanEtiketler.Contains(e) &&
            (plan.RadyeSiniri.Count < 3 || Geometri.Iceride(e.Konum, plan.RadyeSiniri)));

        // Kazık rolündeki daireler kazık olarak alınır.
        foreach (var c in daireler.Where(c => Rol(c.Item4) == PlanKatmanRolu.Kazik))
            sonuc.Kaziklar.Add((c.Item1, c.Item2, 2 * c.Item3));

        // The plan counts as computed when it has at least one element or a boundary with three or
        // more points, even if piles alone were found.
        plan.Hesaplandi = plan.Elemanlar.Count > 0 || plan.RadyeSiniri.Count >= 3;

        // Every element that is not a column is counted as a wall.
        int cubuk = plan.Elemanlar.Count(e => e.Tip == ElemanTipi.Kolon);
        int perde = plan.Elemanlar.Count - cubuk;
        // The summary is inserted at index 0, so it comes before the mat note added earlier.
        plan.Notlar.Insert(0, K(baa.bdw.qv(), cubuk,
            plan.Elemanlar.Count(e => e.Dairesel), perde,
            plan.Elemanlar.Count(e => e.AyakIzi != null), sonuc.Kaziklar.Count,
            sonuc.Sorunlar.Count, serbest));
        // Each problem is also copied into the notes after a fixed prefix, once the summary count
        // has been taken.
        foreach (var s in sonuc.Sorunlar) plan.Notlar.Add(baa.bdw.qW() + s.Metin);
        return sonuc;
    }

    /// <summary>
    /// Gives each role its pair of texts through Sec. Yoksay and any other value fall to the
    /// default pair.
    /// </summary>
    public static string RolAdi(PlanKatmanRolu rol) => rol switch
    {
        PlanKatmanRolu.Radye => Sec(baa.bdw.Nj(), baa.bdw.qw()),
        PlanKatmanRolu.Kolon => Sec(baa.bdw.qX(), baa.bdw.qx()),
        PlanKatmanRolu.Perde => Sec(baa.bdw.qY(), baa.bdw.qy()),
        PlanKatmanRolu.Etiket => Sec(baa.bdw.qZ(), baa.bdw.qz()),
        PlanKatmanRolu.Kazik => Sec(baa.bdw.BQ(), baa.bdw.RA()),
        _ => Sec(baa.bdw.Ra(), baa.bdw.RB()),
    };

    /// <summary>
    /// Coordinates are rounded to 5 mm steps so that nearly equal points give equal keys. For
    /// example, x = 1.2345 gives 246.9, which rounds to 247.
    /// </summary>
    private static (long, long, long, long) KenarAnahtari(Nk a, Nk b) =>
        ((long)Math.Round(a.X / Tolerans), (long)Math.Round(a.Y / Tolerans),
         (long)Math.Round(b.X / Tolerans), (long)Math.Round(b.Y / Tolerans));

    /// <summary>
    /// A plain vertex average, not an area centroid. It is used only for the duplicate test and for
    /// deciding which openings lie inside the mat.
    /// </summary>
    private static Nk Ortalama(IReadOnlyList<Nk> p) =>
        new(p.Average(n => n.X), p.Average(n => n.Y));

    /// <summary>Kapalı poligonun ağırlık merkezini verir; alanı sıfıra yakınsa
    /// köşe noktalarının ortalamasını döndürür.</summary>
    public static (double, double) AlanMerkezi(IReadOnlyList<Nk> p)
    {
        // This is the shoelace sum. For the square (0,0),(2,0),(2,2),(0,2), a sums to 8 and halves
        // to 4, while x and y each sum to 24, so the centroid is 24/(6·4) = (1, 1).
        double a = 0, x = 0, y = 0; // çift işaretli alanın 2x'i
        for (int i = 0, j = p.Count - 1; i < p.Count; j = i++)
        {
            double cp = p[j].X * p[i].Y - p[i].X * p[j].Y;
            a += cp; x += (p[j].X + p[i].X) * cp; y += (p[j].Y + p[i].Y) * cp;
        }
        // Collinear or repeated points give near-zero area, which would mean dividing by zero. In
        // that case the vertex average is returned.
        if (Math.Abs(a) < 1e-12) { var o = Ortalama(p); return (o.X, o.Y); }
        a *= 0.5;
        return (x / (6 * a), y / (6 * a));
    }

    /// <summary>En küçük alanlı yönlü sınır kutusunun kenar ölçülerini verir
    /// (uzun kenar önce); eksenlere paralel dikdörtgende üçüncü değer doğrudur.</summary>
    public static (double Bx, double By, bool Dairesel) YonluKutu(IReadOnlyList<Nk> p)
    {
        double enAlan = double.MaxValue, enDeg = 0, enKisa = 0, enAci = 0;
        for (int i = 0; i < p.Count; i++)
        {
            var a = p[i]; var b = p[(i + 1) % p.Count];
            // Each edge is tried as a box side: rotating by minus its angle lays it on the X axis,
            // and the bounds of the rotated points give that box.
            double aci = Math.Atan2(b.Y - a.Y, b.X - a.X);
            double ca = Math.Cos(-aci), sa = Math.Sin(-aci);
            double mnX = double.MaxValue, mxX = double.MinValue,
                   mnY = double.MaxValue, mxY = double.MinValue;
            foreach (var n in p)
            {
                double x = n.X * ca - n.Y * sa, y = n.X * sa + n.Y * ca;
                mnX = Math.Min(mnX, x); mxX = Math.Max(mxX, x);
                mnY = Math.Min(mnY, y); mxY = Math.Max(mxY, y);
            }
            double alan = (mxX - mnX) * (mxY - mnY);
            // Only an improvement greater than 1e-12 replaces the best box, so on ties the
            // earliest edge's angle wins.
            if (alan < enAlan - 1e-12)
            {
                enAlan = alan; enDeg = mxX - mnX; enKisa = mxY - mnY; enAci = aci;
            }
        }
        if (enKisa > enDeg) { double g = enKisa; enKisa = enDeg; enDeg = g; }
        // The flag is true when the outline fills its smallest box to within 1% of the box area,
        // meaning the outline is a rectangle.
        bool dairesel = Math.Abs(Geometri.Alan(p) - enAlan) <=
            Math.Max(1e-6, enAlan * 0.01);
        // The best angle taken modulo 90° must be within 0.001 rad of 0 or of 90° for the box to
        // count as axis-aligned. Abs covers negative angles from Atan2.
        double om = Math.Abs(enAci % (Math.PI / 2));
        bool yeterli = om < 0.001 || Math.Abs(om - Math.PI / 2) < 0.001;
        if (dairesel && yeterli)
        {
            // Eksenlere paralel dikdörtgende ölçü doğrudan sınır kutusundan alınır.
            var (mnX, mnY, mxX, mxY) = Geometri.SinirKutusu(p);
            // For an axis-aligned rectangle the sizes are X extent then Y extent, not long side
            // first. For example, a 0.3 × 0.6 rectangle returns (0.3, 0.6, true).
            return (mxX - mnX, mxY - mnY, true);
        }
        // Otherwise the sizes are long side first. A 0.6 × 0.3 outline tilted by 30° returns (0.6,
        // 0.3, false).
        return (enDeg, enKisa, false);
    }

    /// <summary>Etiket elemanın ayak izi içinde mi; dairesel elemanda çap yarısı kadar yakınlık.</summary>
    internal static bool Iceride(PlanEtiketi e,
        (ElemanTipi Tip, List<Nk> Ayak, Nk Merkez, double BxM, double ByM, bool Dairesel, bool DuzKutu) eleman) =>
        eleman.Ayak is null
            ? e.Konum.Uzaklik(eleman.Merkez) <= eleman.BxM / 2 + 0.005
            : Geometri.Iceride(e.Konum, eleman.Ayak);

    /// <summary>Etiketin eleman kenarına olan uzaklığı.</summary>
    internal static double Kenari(PlanEtiketi e,
        (ElemanTipi Tip, List<Nk> Ayak, Nk Merkez, double BxM, double ByM, bool Dairesel, bool DuzKutu) eleman) =>
        eleman.Ayak is null
            ? Math.Max(0, e.Konum.Uzaklik(eleman.Merkez) - eleman.BxM / 2)
            : Geometri.KenaraUzaklik(e.Konum, eleman.Ayak);
}
