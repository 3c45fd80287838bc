/*
 * Builds a three-dimensional illustration of a pile group solution as a list of coloured polygons
 * plus explanatory notes. Kur keeps the piles that carry an axial or lateral solution and samples
 * each one per depth slice through Deger to set a shared colour scale. It then derives
 * exaggeration factors and draws the raft tilted by the least-squares settlement plane from
 * OturmaDuzlemi, an optional load-direction arrow, and one quad per depth slice and
 * circumferential segment of each pile, placed by Konum. Konum and Deger both read a pile's series
 * through the linear interpolator Ara on the same 0–1 depth parameter, so a pile's shape and
 * colours come from the same depths. Notes accumulate in order on the returned scene, starting
 * with the integrity disclaimer.
 */
using KazikTemelleri.Cizim;
using KazikTemelleri.Hesap;
using QuadeLin.Ortak;

namespace KazikTemelleri.Plan;

/// <summary>
/// Grup sonucunun 3B kurulumu. Üretilen SAHNE bir illüstrasyondur: deplasmanlar abartılı
/// ölçeklenir, tabla çıplak silüet olarak TEMSİL edilir, bütünlük serhi raporla AYNI koşulla
/// yazılır. Çözüm/renklendirme değildir.
/// </summary>
public static class UcBoyutSahne
{
    /// <summary>
    /// Added as the first note of every scene Kur builds, before any early return, so even a scene
    /// with no faces carries it.
    /// </summary>
    public const string BütünlükSerhi = "ŞERH: bu görüntü 1B YAY MODELİNİN (p-y · t-z · q-z) 3B ÇİZİMİDİR — 3B sürekli ortam sonlu eleman çözümü DEĞİLDİR. Zemin çözülmez ve boyanmaz; kazıklar arası etkileşim yalnız p-çarpanı ve βG ile temsil edilir. Deplasmanlar görünür olsun diye ABARTILMIŞTIR.";

    /// <param name="kip">Ne boyanır. <see cref="SahneKipi.BetaGHaritasi"/> verilirse
    /// <paramref name="renkBandi"/> 5'e indirilir.</param>
    public static UcBoyutSahnesi Kur(
        IReadOnlyList<KazikCozumu> kaziklar,
        IReadOnlyList<Nk>? radyeKoseleri,
        double radyeUstKotM,
        double radyeKalinlikM,
        SahneKipi kip = SahneKipi.Mobilizasyon,
        double deplasmanAbartma = 0,
        int cevreDilim = 8,
        int derinlikDilim = 20,
        int renkBandi = 20,
        double? yukAcisiDerece = null,
        string yonEtiketi = "")
    {
        // Kur returns a scene in every case; when no pile qualifies, or a deviation mode finds no
        // series, the scene holds only notes and no faces.
        var s = new UcBoyutSahnesi();
        s.Notlar.Add(BütünlükSerhi);
        // Only piles with at least one solved direction take part; every later average of diameter
        // or position runs over this list.
        var gecerli = kaziklar.Where(k => k.EksenelVar || k.YanalVar).ToList();
        if (gecerli.Count == 0) { s.Notlar.Add(OrtakDil.K("girdi.veriyok")); return s; }
        var kip3 = kip;
        // Deviation modes draw kinematic or combined series; at least one pile must carry the
        // needed series, otherwise drawing stops below.
        var sapmaKip = kip3 == SahneKipi.KinematikMoment
            || kip3 == SahneKipi.KinematikOtelenme
            || kip3 == SahneKipi.SerbestSahaZarfi
            || kip3 == SahneKipi.KinematikKesme
            || kip3 == SahneKipi.BetaGHaritasi
            || kip3 == SahneKipi.BirlesikMoment
            || kip3 == SahneKipi.BirlesikKesme;
        if (sapmaKip)
        {
            // Counts the piles that hold the series the mode draws; a series of one point or none
            // counts as absent, and for the βG map a pile counts when its kinematic row number is
            // positive. SerbestSahaZarfi takes the default arm and checks UffM.
            var veriliSira = kip3 switch
            {
                SahneKipi.KinematikMoment => gecerli.Count(k => k.MKinKnM.Length > 1),
                SahneKipi.BirlesikMoment => gecerli.Count(k => k.MBirlesikKnM.Length > 1),
                SahneKipi.KinematikOtelenme => gecerli.Count(k => k.YKinM.Length > 1),
                SahneKipi.KinematikKesme => gecerli.Count(k => k.VKinKn.Length > 1),
                SahneKipi.BirlesikKesme => gecerli.Count(k => k.VBirlesikKn.Length > 1),
                SahneKipi.BetaGHaritasi => gecerli.Count(k => k.KinematikSiraNo > 0),
                _ => gecerli.Count(k => k.UffM.Length > 1),
            };
            if (veriliSira == 0)
            {
                s.Notlar.Add(OrtakDil.K("sahne.kinserisiyok"));
                return s;
            }
            // With partial coverage the scene is still drawn, and the note gives how many piles
            // lack the series and how many have it.
            if (veriliSira < gecerli.Count)
                s.Notlar.Add(OrtakDil.K("sahne.kinqatioku", gecerli.Count - veriliSira, veriliSira));
        }
        // Slice counts are clamped before any sampling so that the scale pass and the drawing pass
        // use the same derinlikDilim; a request of 100 depth slices becomes 80, and 2
        // circumferential slices become 4.
        cevreDilim = Math.Clamp(cevreDilim, 4, 24);
        derinlikDilim = Math.Clamp(derinlikDilim, 4, 80);

        // Skala: tüm kazıkların dilim değerlerinin en azı ve en çoğu.
        double enAz = double.MaxValue, enCok = double.MinValue;
        // The scale spans every slice value of every pile for this mode, so colours are comparable
        // across the group rather than per pile.
        foreach (var k in gecerli)
            foreach (var v in Deger(k, kip3, derinlikDilim))
            {
                enAz = Math.Min(enAz, v); enCok = Math.Max(enCok, v);
            }
        // Covers the case where no value updated the extremes; the 0–1 default keeps the later
        // normalisation finite.
        if (enAz > enCok) { enAz = 0; enCok = 1; }
        // Ratio modes report the observed range in a note, then pin the scale to 0–1 so the colour
        // of a given ratio does not depend on the group.
        if (kip3 == SahneKipi.Mobilizasyon || kip3 == SahneKipi.EksenelKuvvetOran)
        {
            // Oranlarda sabit skala (0–1) kullanılır.
            s.Notlar.Add(OrtakDil.K("sahne.oranusabit", enAz, enCok));
            enAz = 0; enCok = 1;
        }
        if (kip3 == SahneKipi.BetaGHaritasi)
        {
            // The lower end of the βG scale is capped at 1, pushed down to 0.9 when within 0.1 of
            // 1, rounded down to a multiple of 0.05 and kept non-negative; the top is fixed at 1
            // and five colour bands are used. A minimum of 0.83 gives 0.8; a minimum of 0.95 gives
            // 0.9 and adds the remark that the worst pile already sits at the clamp.
            var eskiAlt = enAz;
            var kirpilmis = Math.Min(enAz, 1.0);
            var enKotuKlampta = 1.0 - kirpilmis < 0.1;
            if (enKotuKlampta) kirpilmis = 0.9;
            kirpilmis = Math.Max(0, Math.Floor(kirpilmis * 20) / 20);
            s.Notlar.Add($"βG skalası min-klamp: altındaki değerler {kirpilmis:0.##}'ye kırpıldı, 20 eşit dilime yeniden yayıldı (β ~ lateral boyun ikilemi) (seçili: {eskiAlt:0.###}–{enCok:0.###}){(enKotuKlampta ? " — en kötü kazık zaten min-klamp değerinde" : "")}.");
            enAz = kirpilmis;
            enCok = 1.0;
            renkBandi = 5;
        }
        // Widens a degenerate range so the colour normalisation below never divides by zero; when
        // all values are equal every slice maps to fraction 0.
        if (enCok - enAz < 1e-12) enCok = enAz + 1e-12;
        s.SkalaEnAz = enAz; s.SkalaEnCok = enCok;
        // The label follows the mode; Oturma and every earthquake view fall through to the default
        // head-settlement label, matching the default arm in Deger.
        s.SkalaAdi = kip3 switch
        {
            SahneKipi.Mobilizasyon => "Eff. yanal zemin tepkisi Pre(x) [kPa; UFüz.EZ'in 3B izdüşümü]",
            SahneKipi.EksenelKuvvet => "Eksenel yük Nz(r), r=r₀, çivi başında [kN]",
            SahneKipi.EksenelKuvvetOran => "Eksenel yük oranı Nz(r)/Nz(r₀) (DIŞ TİKZ 'Fig5: N/N0' ile AYNI çözüm)",
            SahneKipi.YatayDeplasman => "Yatay kazık başı yer değiştirmesi [mm]",
            SahneKipi.Moment => "Etkin moment (mobilizasyona ölçekli) [kN·m]",
            SahneKipi.KinematikMoment => "Kinematik moment (Ms; Nikolaou ve ark. 1993) [kN·m]",
            SahneKipi.BirlesikMoment => "Birleşik (RenleLio önerisi) BL2 ∥ kin elips-origin [kN·m]",
            SahneKipi.KinematikOtelenme => "Serbest-saha zemin otelenmesi (İlk&Krc, yatay) y_kin(z) [mm]",
            SahneKipi.SerbestSahaZarfi => "Serbest-saha zemin otelenmesi |y_uff,e| [mm]",
            SahneKipi.KinematikKesme => "Kinematik kesme (Vs; tahvil BL4, CDM 'Fig R3') [kN/m]",
            SahneKipi.BirlesikKesme => "Birleşik (RenleLio önerisi) kesme |VL4|+|Vkin| [kN/m]",
            SahneKipi.BetaGHaritasi => "Kinematik etkileşim faktörü βG [0,1] (deplasmanla örtüşür)",
            _ => "Kazık başı oturması [mm]",
        };

        if (kip3 == SahneKipi.EksenelKuvvet)
        {
            // Head axial forces, taken as the first element of each Nz series, are compared with
            // the scale range only when at least two piles have them.
            var n0 = gecerli.Where(k => k.NzKn.Length > 0).Select(k => k.NzKn[0]).ToList();
            if (n0.Count > 1) s.Notlar.Add(OrtakDil.K("sahne.nzr0", enAz, enCok, n0.Min(), n0.Max()));
        }
        else if (kip3 == SahneKipi.EksenelKuvvetOran)
        {
            s.Notlar.Add(OrtakDil.K("sahne.oranskala"));
        }
        if (kip3 == SahneKipi.YatayDeplasman)
        {
            // For the lateral displacement view, each pile's series is scanned from the tip upward
            // for the deepest point still above 5% of the head displacement, which gives an
            // effective active length.
            var yatay = gecerli.Where(k => k.YanalVar && k.YM.Length > 1).ToList();
            if (yatay.Count > 0)
            {
                var duzMetros = new List<double>(); var yayMetros = new List<double>();
                foreach (var k in yatay)
                {
                    var tepe = Math.Abs(k.YM[0]);
                    var son = k.YM[k.YM.Length - 1];
                    yayMetros.Add(Math.Abs(son));
                    // A pile with practically zero head displacement still contributes its tip
                    // displacement, but no active length, since a 5% threshold of zero is
                    // meaningless.
                    if (tepe <= 1e-12) continue;
                    // Series points are taken as evenly spaced over the pile length: a 20 m pile
                    // with 21 points has dz = 1 m, and if index 6 is the deepest value above 5% of
                    // the head value, the active length is 6 m.
                    var boy = Math.Max(1e-9, k.BoyM); var dz = boy / (k.YM.Length - 1);
                    var sinir = boy;
                    for (var j = k.YM.Length - 1; j >= 0; j--)
                        if (Math.Abs(k.YM[j]) > 0.05 * tepe) { sinir = j * dz; break; }
                    duzMetros.Add(sinir);
                }
                if (duzMetros.Count > 0)
                {
                    // The note reports the mean active length, that length in mean pile diameters
                    // (averaged over all valid piles, not only the lateral ones), and the largest
                    // tip displacement in millimetres.
                    var du = duzMetros.Average();
                    var ortCapM = gecerli.Average(k => k.CapM);
                    s.Notlar.Add(OrtakDil.K("sahne.yatardepo", du, du / Math.Max(1e-9, ortCapM), yayMetros.Max() * 1000));
                }
            }
        }

        // Görsel ölçekler: en büyük yatay deplasman ≈ 1.5·çap, en büyük oturma ≈ 0.6·çap.
        double Abartma(double enBuyuk, double hedef)
        {
            // An explicit positive exaggeration overrides both automatic factors. Otherwise the
            // factor maps the largest displacement onto the target size, clamped to 1–5000: a mean
            // diameter of 1 m and a largest lateral displacement of 10 mm give 1.5 / 0.01 = 150,
            // and a zero displacement gives 1.
            if (deplasmanAbartma > 1e-9) return deplasmanAbartma;
            return enBuyuk > 1e-9 ? Math.Clamp(hedef / enBuyuk, 1, 5000) : 1;
        }
        // This list matches the kinematic test in Konum, so the exaggeration is derived from the
        // same series that Konum draws. The combined modes are not in it, so they are deflected by
        // the inertial series YM.
        var kinematikKip = kip3 == SahneKipi.KinematikMoment || kip3 == SahneKipi.KinematikOtelenme || kip3 == SahneKipi.SerbestSahaZarfi || kip3 == SahneKipi.KinematikKesme || kip3 == SahneKipi.BetaGHaritasi;
        var yatayEnBuyuk = kinematikKip
            ? gecerli.Select(k => kip3 == SahneKipi.SerbestSahaZarfi ? k.UffM : k.YKinM)
                .Select(seri => seri.Length == 0 ? 0.0 : seri.Max(Math.Abs)).DefaultIfEmpty(0).Max()
            : gecerli.Where(k => k.YanalVar)
                .Select(k => k.YM.Length == 0 ? 0.0 : k.YM.Max(Math.Abs)).DefaultIfEmpty(0).Max();
        // Settlement scaling looks only at piles with an axial solution; with none the maximum is
        // 0 and the vertical factor is 1 unless overridden.
        var oturmaEnBuyuk = gecerli.Where(k => k.EksenelVar).Select(k => k.OturmaBasM).DefaultIfEmpty(0).Max();
        var ortCap = gecerli.Average(k => k.CapM);
        s.YatayOlcek = Abartma(yatayEnBuyuk, 1.5 * ortCap);
        s.DuseyOlcek = Abartma(oturmaEnBuyuk, 0.6 * ortCap);
        s.Notlar.Add(OrtakDil.K("sahne.abartma", s.YatayOlcek, yatayEnBuyuk * 1000, s.DuseyOlcek, oturmaEnBuyuk * 1000));

        // Radye, kazık başı oturmalarına uydurulan düzlemle eğik çizilir.
        var (duzlemA0, duzlemAx, duzlemAy) = OturmaDuzlemi(gecerli);
        // Cokme gives the exaggerated plane settlement at a plan point; K3 and Ka lower the raft
        // top and underside by the same amount, so the raft is a rigid slab tilted like the fitted
        // plane, while Tabla removes the exaggeration to report real settlements.
        double Cokme(double x, double y) => (duzlemA0 + duzlemAx * x + duzlemAy * y) * s.DuseyOlcek;
        Nk3 K3(Nk p) => new Nk3(p.X, p.Y, radyeUstKotM - Cokme(p.X, p.Y));
        Nk3 Ka(Nk p) => new Nk3(p.X, p.Y, radyeUstKotM - radyeKalinlikM - Cokme(p.X, p.Y));
        double Tabla(Nk p) => Cokme(p.X, p.Y) / s.DuseyOlcek;

        // The raft is drawn only with at least three corners and a positive thickness; corners are
        // used in the given order as a closed outline.
        if (radyeKoseleri != null && radyeKoseleri.Count >= 3 && radyeKalinlikM > 1e-6)
        {
            var n = radyeKoseleri.Count;
            s.Yuzler.Add(new SahneYuzu { Koseler = radyeKoseleri.Select(K3).ToArray(), R = 205, G = 205, B = 210, Tur = "radye" });
            // The underside is reversed so its vertex order runs opposite to that of the top face.
            s.Yuzler.Add(new SahneYuzu { Koseler = radyeKoseleri.Select(Ka).Reverse().ToArray(), R = 170, G = 170, B = 175, Tur = "radye" });
            for (var j = 0; j < n; j++)
            {
                // The modulo joins the last corner back to the first, giving one side quad per
                // outline edge.
                var p = radyeKoseleri[j]; var q = radyeKoseleri[(j + 1) % n];
                s.Yuzler.Add(new SahneYuzu
                {
                    Koseler = new[] { K3(p), K3(q), Ka(q), Ka(p) },
                    R = 188, G = 188, B = 193, Tur = "radye",
                });
            }
            // Plane settlements at the corners, in millimetres, give the range of raft tilt
            // reported in the note.
            var tablalar = radyeKoseleri.Select(Tabla).ToList();
            s.Notlar.Add(OrtakDil.K("sahne.radyetabla", tablalar.Min() * 1000, tablalar.Max() * 1000));
        }

        if (yukAcisiDerece.HasValue)
        {
            var aci = yukAcisiDerece.GetValueOrDefault();
            if (gecerli.Count > 0)
            {
                var tepsi = new TepsiCercevesi
                {
                    MerkezX = gecerli.Average(c => c.X),
                    MerkezY = gecerli.Average(c => c.Y),
                };
                // The arrow is centred on the mean pile position and sized by the larger plan
                // extent of the group, falling back to 10 when the extent is zero, as with a
                // single pile. An extent of 20 gives an arrow 11 long with a shaft half-width of
                // 0.4, floating 1.2 above the raft top.
                var aciklik = Math.Max(gecerli.Max(c => c.X) - gecerli.Min(c => c.X), gecerli.Max(c => c.Y) - gecerli.Min(c => c.Y));
                if (aciklik < 1e-6) aciklik = 10;
                var okBoyu = aciklik * 0.55;
                var okYari = Math.Max(0.25, aciklik * 0.02);
                tepsi.Z = radyeUstKotM + Math.Max(1, aciklik * 0.06);
                var acRad = aci * Math.PI / 180;
                tepsi.Cos = Math.Cos(acRad);
                tepsi.Sin = Math.Sin(acRad);
                // The shaft runs from −L/2 to L/4 along the load direction and the triangular head
                // from L/4 to L/2 with three times the shaft half-width; Tepsi rotates these local
                // coordinates into plan.
                s.Yuzler.Add(new SahneYuzu
                {
                    Koseler = new[] { Tepsi(-okBoyu / 2, -okYari, ref tepsi), Tepsi(okBoyu * 0.25, -okYari, ref tepsi), Tepsi(okBoyu * 0.25, okYari, ref tepsi), Tepsi(-okBoyu / 2, okYari, ref tepsi) },
                    R = 30, G = 30, B = 36, Tur = "tepsi"
                });
                s.Yuzler.Add(new SahneYuzu
                {
                    Koseler = new[] { Tepsi(okBoyu * 0.25, -okYari * 3, ref tepsi), Tepsi(okBoyu / 2, 0, ref tepsi), Tepsi(okBoyu * 0.25, okYari * 3, ref tepsi) },
                    R = 30, G = 30, B = 36, Tur = "tepsi"
                });
                s.Notlar.Add($"Radye üstü yük oku{(yonEtiketi.Length > 0 ? " (" + yonEtiketi + ")" : "")}, {aci:0.#}° doğrultusunda." + " Ok yalnız yönü gösterir; boyu ölçekli değildir.");
            }
        }

        foreach (var k in gecerli)
        {
            var r = k.CapM / 2;
            // The head elevation comes from the first axial elevation, else the first lateral
            // elevation, else the raft underside.
            var kb = k.EksenelVar && k.EksenelKotM.Length > 0 ? k.EksenelKotM[0] : k.YanalVar && k.YanalKotM.Length > 0 ? k.YanalKotM[0] : radyeUstKotM - radyeKalinlikM;
            // Values are sampled once per pile at slice midpoints, while the geometry below uses
            // slice ends, so each coloured band lies between two deflected cross-sections.
            var dilimDlar = Deger(k, kip3, derinlikDilim);
            for (var dk = 0; dk < derinlikDilim; dk++)
            {
                var z1 = (double)dk / derinlikDilim;
                var z2 = (double)(dk + 1) / derinlikDilim;
                var bas = Konum(k, kb, z1, s.YatayOlcek, s.DuseyOlcek, kip3);
                var son = Konum(k, kb, z2, s.YatayOlcek, s.DuseyOlcek, kip3);
                // The index clamp keeps the lookup inside the value array; Deger returns exactly
                // derinlikDilim entries here.
                var deger = dilimDlar[Math.Min(dk, dilimDlar.Length - 1)];
                // The value is normalised against the shared scale; in fixed-scale modes the
                // fraction can fall outside 0–1 and is passed on as is, together with the band
                // count.
                var (rr1, rr2, rr3) = RadyeHarita.OturmaRenkRgb((deger - enAz) / (enCok - enAz), renkBandi);

                for (var j = 0; j < cevreDilim; j++)
                {
                    // Each ring is a horizontal polygon of cevreDilim vertices around the
                    // deflected axis point, so a pile yields derinlikDilim × cevreDilim faces, 160
                    // with the defaults; rings are not tilted with the axis.
                    var t1 = 2 * Math.PI * j / cevreDilim;
                    var t2 = 2 * Math.PI * (j + 1) / cevreDilim;
                    var (c1, s1, c2, s2) = (r * Math.Cos(t1), r * Math.Sin(t1), r * Math.Cos(t2), r * Math.Sin(t2));
                    s.Yuzler.Add(new SahneYuzu
                    {
                        Koseler = new[]
                        {
                            new Nk3(bas.X + c1, bas.Y + s1, bas.Z), new Nk3(bas.X + c2, bas.Y + s2, bas.Z),
                            new Nk3(son.X + c2, son.Y + s2, son.Z), new Nk3(son.X + c1, son.Y + s1, son.Z),
                        },
                        R = rr1, G = rr2, B = rr3, Tur = "kazik", Deger = deger,
                    });
                }
            }
        }

        // Yanal yük doğrultuları ve iki eksenli çözümler.
        var yonMetni = "";
        var yanalKaziklar = gecerli.Where(k => k.YanalVar && k.YM.Length > 1).ToList();
        if (yanalKaziklar.Count > 0)
        {
            // Distinct load angles are listed one by one up to four; beyond that only the range
            // and the count are given.
            var acilar = yanalKaziklar.Select(k => k.AciDerece).Distinct().OrderBy(a => a).ToList();
            var acilarMetni = acilar.Count > 4
                ? $"{acilar.Min():0.#}…{acilar.Max():0.#}° ({acilar.Count} doğrultu)"
                : string.Join(", ", acilar.Select(a => $"{a:0.#}°"));
            yonMetni = acilarMetni;
            // Only the first distinct non-blank combination name is shown, with a dash when there
            // is none.
            var kombinasyon = yanalKaziklar.Select(k => k.Kombinasyon).Where(x => !string.IsNullOrWhiteSpace(x)).Distinct().FirstOrDefault() ?? "—";
            s.Notlar.Add(OrtakDil.K("sahne.yanalyon", acilarMetni, kombinasyon));
            s.Notlar.Add(OrtakDil.K("sahne.yanalyonnot"));
        }
        // Biaxial piles are counted when their x-series has more than one point; Konum also needs
        // a y-series of the same length before drawing a pile biaxially.
        var ikiEksenli = yanalKaziklar.Count(k => k.IkiEksenli && k.YxM.Length > 1);
        if (ikiEksenli > 0)
        {
            var otelenmeAcilari = yanalKaziklar.Where(k => k.IkiEksenli).Select(k => k.OtelenmeAcisiDerece).ToList();
            s.Notlar.Add(OrtakDil.K("sahne.ikieksenli", ikiEksenli, otelenmeAcilari.Min(), otelenmeAcilari.Max()));
            // The deviation caption set here may be replaced below in the KinematikMoment and
            // BirlesikMoment branches.
            s.SapmaSerhi = $"Sapma: iki eksenli yanal çözüm, {ikiEksenli} kazık" + " (x ve y bileşenleri aynı ölçekle ABARTILMIŞTIR).";
        }
        else if (yanalKaziklar.Count > 0)
        {
            s.SapmaSerhi = "Sapma: yanal yük doğrultusu " + yonMetni + " (ABARTILMIŞTIR).";
        }

        if (sapmaKip)
        {
            // βG values come from all valid piles, but rows only from positive row numbers; with a
            // single row the note shows the smallest βG in the sorted list.
            var betalar = gecerli.Select(k => k.BetaG).Distinct().OrderBy(b => b).ToList();
            var siralar = gecerli.Select(k => k.KinematikSiraNo).Where(sira => sira > 0).Distinct().OrderBy(sira => sira).ToList();
            if (siralar.Count > 1)
                s.Notlar.Add($"Kinematik etkileşim {siralar.Count} ayrı sırayla" + " hesaplandı; " + "βG değerleri: " + string.Join(", ", betalar.Select(b => b.ToString("0.00"))) + "." + " Kazıklar kendi sıralarının βG değeriyle çizildi.");
            else if (siralar.Count == 1)
                s.Notlar.Add(OrtakDil.K("sahne.betagtek", betalar[0]));
        }

        if (kip3 == SahneKipi.KinematikMoment)
        {
            // Counts piles whose governing share is the exact label "kinematik".
            var kinematikYoneten = gecerli.Count(k => k.YonetenPay == "kinematik");
            s.Notlar.Add(OrtakDil.K("sahne.kinmoment", kinematikYoneten, gecerli.Count));
            s.SapmaSerhi = "Sapma: serbest-saha zemin otelenmesi y_kin(z) (ABARTILMIŞTIR).";
        }
        else if (kip3 == SahneKipi.BirlesikMoment)
        {
            // Picks the pile with the largest combined moment; on ties the earliest in list order
            // wins, because the ordering is stable.
            var enBuyuk = gecerli.OrderByDescending(k => k.MaksMBirlesikKnM).FirstOrDefault();
            s.Notlar.Add("Birleşik moment, eylemsizlik ve kinematik bileşenlerden kurulur."
                + (enBuyuk == null ? "" : $" En büyük: kazık {enBuyuk.No}, {enBuyuk.MaksMBirlesikKnM:0.#} kN·m" + "; " + $"yöneten pay: {enBuyuk.YonetenPay}."));
            s.SapmaSerhi = "Sapma: yanal deplasman (ABARTILMIŞTIR).";
        }
        else if (kip3 == SahneKipi.KinematikOtelenme)
        {
            s.Notlar.Add(OrtakDil.K("sahne.kinotelenme"));
        }
        else if (kip3 == SahneKipi.KinematikKesme)
        {
            s.Notlar.Add(OrtakDil.K("sahne.kinkesme"));
        }
        else if (kip3 == SahneKipi.BirlesikKesme)
        {
            s.Notlar.Add(OrtakDil.K("sahne.birlesikkesme"));
        }
        else if (kip3 == SahneKipi.BetaGHaritasi)
        {
            s.Notlar.Add(OrtakDil.K("sahne.betagharita"));
        }
        else if (kip3 == SahneKipi.SerbestSahaZarfi)
        {
            s.Notlar.Add(OrtakDil.K("sahne.serbestsaha"));
        }
        // The closing summary gives the total face count, so it covers raft, arrow and pile faces
        // together.
        s.Notlar.Add(OrtakDil.K("sahne.ozet", gecerli.Count, derinlikDilim, cevreDilim, s.Yuzler.Count, s.SkalaAdi, enAz, enCok, renkBandi));
        return s;
    }

    private static (double X, double Y, double Z) Konum(KazikCozumu k, double basKot, double t, double yatayOlcek, double duseyOlcek, SahneKipi kip = SahneKipi.Mobilizasyon)
    {
        // The pile axis is vertical; t runs from 0 at the head to 1 at the tip, so the undeflected
        // depth falls linearly over the pile length.
        var z = basKot - t * k.BoyM;
        var kinematik = kip == SahneKipi.KinematikMoment || kip == SahneKipi.KinematikOtelenme || kip == SahneKipi.SerbestSahaZarfi || kip == SahneKipi.KinematikKesme || kip == SahneKipi.BetaGHaritasi;
        // In kinematic modes with a usable series the pile follows the free-field or kinematic
        // displacement along KinematikAciDerece and settlement is ignored; a series of one point
        // or none falls through to the inertial shape below.
        if (kinematik)
        {
            var seri = kip == SahneKipi.SerbestSahaZarfi ? k.UffM : k.YKinM;
            if (seri.Length > 1)
            {
                var u = Ara(seri, t);
                var q = k.KinematikAciDerece * Math.PI / 180;
                return (k.X + u * Math.Cos(q) * yatayOlcek, k.Y + u * Math.Sin(q) * yatayOlcek, z);
            }
        }
        var yanal = 0.0;
        if (k.YanalVar && k.YM.Length > 1)
        {
            // The same interpolation as Ara but without clamping t; callers pass t in 0–1, and at
            // t = 1 both indices point at the last element. For example, t = 0.5 on 21 points
            // reads index 10 exactly.
            var a = t * (k.YM.Length - 1);
            var i0 = (int)Math.Floor(a);
            var i1 = Math.Min(k.YM.Length - 1, i0 + 1);
            yanal = k.YM[i0] + (k.YM[i1] - k.YM[i0]) * (a - i0);
        }
        var oturma = 0.0;
        if (k.EksenelVar && k.WM.Length > 1)
        {
            var a = t * (k.WM.Length - 1);
            var i0 = (int)Math.Floor(a);
            var i1 = Math.Min(k.WM.Length - 1, i0 + 1);
            oturma = k.WM[i0] + (k.WM[i1] - k.WM[i0]) * (a - i0);
        }
        // Biaxial solutions place the x and y series directly in plan, both scaled by the same
        // factor, so no load angle is applied.
        if (k.IkiEksenli && k.YxM.Length > 1 && k.YyM.Length == k.YxM.Length)
        {
            var x = Ara(k.YxM, t);
            var y = Ara(k.YyM, t);
            return (k.X + x * yatayOlcek, k.Y + y * yatayOlcek, z - oturma * duseyOlcek);
        }
        // Otherwise the scalar deflection is projected onto the load direction AciDerece; in this
        // case and the biaxial one, settlement is scaled by the vertical factor.
        var ac = k.AciDerece * Math.PI / 180;
        return (k.X + yanal * Math.Cos(ac) * yatayOlcek, k.Y + yanal * Math.Sin(ac) * yatayOlcek, z - oturma * duseyOlcek);
    }

    private static double[] Deger(KazikCozumu c, SahneKipi kip, int derinlik)
    {
        var kapla = new double[derinlik];
        for (var j = 0; j < derinlik; j++)
        {
            // Each entry samples the series at a slice midpoint, e.g. 0.025 for the first of 20
            // slices, through Ara on the 0–1 depth parameter.
            var bantP = (j + 0.5) / derinlik;
            // Displacement modes convert metres to millimetres; moment, shear and displacement
            // modes take magnitudes; the axial ratio divides by the head force and gives 0 when
            // that is near zero; βG and the default head settlement stay constant along the pile.
            kapla[j] = kip switch
            {
                SahneKipi.Mobilizasyon => Ara(c.Mobilizasyon, bantP),
                SahneKipi.EksenelKuvvet => Ara(c.NzKn, bantP),
                SahneKipi.EksenelKuvvetOran => c.NzKn.Length > 0 && Math.Abs(c.NzKn[0]) > 1e-9 ? Ara(c.NzKn, bantP) / c.NzKn[0] : 0,
                SahneKipi.YatayDeplasman => Math.Abs(Ara(c.YM, bantP)) * 1000,
                SahneKipi.Moment => Math.Abs(Ara(c.MKnM, bantP)),
                SahneKipi.KinematikMoment => Math.Abs(Ara(c.MKinKnM, bantP)),
                SahneKipi.BirlesikMoment => Math.Abs(Ara(c.MBirlesikKnM, bantP)),
                SahneKipi.KinematikOtelenme => Math.Abs(Ara(c.YKinM, bantP)) * 1000,
                SahneKipi.SerbestSahaZarfi => Math.Abs(Ara(c.UffM, bantP)) * 1000,
                SahneKipi.KinematikKesme => Math.Abs(Ara(c.VKinKn, bantP)),
                SahneKipi.BirlesikKesme => Math.Abs(Ara(c.VBirlesikKn, bantP)),
                SahneKipi.BetaGHaritasi => c.BetaG,
                _ => c.OturmaBasM * 1000,
            };
        }
        return kapla;
    }

    /// <summary>Eksenel çözümü olan kazıkların başı oturmalarına en küçük kareler düzlemi: w = a0 + ax·x + ay·y.</summary>
    private static (double A0, double Ax, double Ay) OturmaDuzlemi(IReadOnlyList<KazikCozumu> kaziklar)
    {
        var eksenel = kaziklar.Where(k => k.EksenelVar).ToList();
        // With no axial piles the plane is flat at zero; with one or two it is flat at their mean
        // settlement, because a tilted plane needs three points.
        if (eksenel.Count == 0) return (0, 0, 0);
        var ortW = eksenel.Average(k => k.OturmaBasM);
        if (eksenel.Count < 3) return (ortW, 0, 0);
        var ortX = eksenel.Average(k => k.X);
        var ortY = eksenel.Average(k => k.Y);
        // Sums are taken about the centroid to solve the 2×2 normal equations for the two slopes;
        // a near-zero determinant, as with collinear piles, falls back to the flat mean.
        double sxx = 0, syy = 0, sxy = 0, sxw = 0, syw = 0;
        foreach (var k in eksenel)
        {
            var dx = k.X - ortX;
            var dy = k.Y - ortY;
            var dw = k.OturmaBasM - ortW;
            sxx += dx * dx;
            syy += dy * dy;
            sxy += dx * dy;
            sxw += dx * dw;
            syw += dy * dw;
        }
        var det = sxx * syy - sxy * sxy;
        if (Math.Abs(det) < 1e-12) return (ortW, 0, 0);
        var ax = (sxw * syy - syw * sxy) / det;
        var ay = (syw * sxx - sxw * sxy) / det;
        // The intercept moves the centred plane back to absolute coordinates, so the plane passes
        // through the centroid (ortX, ortY, ortW).
        return (ortW - ax * ortX - ay * ortY, ax, ay);
    }

    private static double Ara(double[] dizi, double t)
    {
        // Linear interpolation over evenly spaced samples with t clamped to 0–1: for {0, 10, 20}
        // and t = 0.25, a = 0.5 and the result is 5. An empty array gives 0 and a single element
        // gives its own value.
        if (dizi.Length == 0) return 0;
        if (dizi.Length == 1) return dizi[0];
        var a = Math.Clamp(t, 0, 1) * (dizi.Length - 1);
        var i0 = (int)Math.Floor(a);
        var i1 = Math.Min(dizi.Length - 1, i0 + 1);
        return dizi[i0] + (dizi[i1] - dizi[i0]) * (a - i0);
    }

    /// <summary>
    /// Rotates local arrow coordinates, u along the load direction and v across it, by the frame
    /// angle and lifts them to the frame height.
    /// </summary>
    private static Nk3 Tepsi(double u, double v, ref TepsiCercevesi t)
        => new Nk3(t.MerkezX + t.Cos * u - t.Sin * v, t.MerkezY + t.Sin * u + t.Cos * v, t.Z);

    /// <summary>
    /// Holds the arrow's plan centre, its height, and the cosine and sine of the load angle,
    /// computed once in Kur and passed by reference to Tepsi.
    /// </summary>
    private struct TepsiCercevesi
    {
        public double MerkezX;
        public double MerkezY;
        public double Z;
        public double Cos;
        public double Sin;
    }
}

/// <summary>
/// Selects what the scene colours and, through Konum, which series deflects the piles.
/// </summary>
public enum SahneKipi
{
    /// <summary>
    /// Oturma has no branch of its own in UcBoyutSahne; it takes the default arms, that is head
    /// settlement in millimetres.
    /// </summary>
    Mobilizasyon, EksenelKuvvet, EksenelKuvvetOran, YatayDeplasman, Moment, Oturma, KinematikMoment, BirlesikMoment,
    KinematikOtelenme, SerbestSahaZarfi, KinematikKesme, BirlesikKesme, BetaGHaritasi,
    // Deprem görünümleri (Görseller sekmesinin liste sırası).
    Depremli, Deprem1, CokluDepIkincil, CokluDepUcuncul, CokluDepDorduncu, CokluDepBeslencesi, CokluDepOrnek,
}
