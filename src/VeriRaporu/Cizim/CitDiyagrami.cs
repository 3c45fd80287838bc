/*
 * Draws all of a project's section lines as one fence diagram on a single A4 landscape sheet. Each
 * line's plan is turned by a fixed angle and flattened, and its ground profile is raised above a
 * common base level with a vertical exaggeration. Kur first binds each section line to a model and
 * geometry. It then derives the shared centre, base level, exaggeration, scale and offsets that
 * the local projections Dil, Izo and Pafta read. After that it emits frame, footprints, section
 * panels and borehole sticks sorted back to front, end labels, north arrow, legend and title
 * block. Konum and YukseklikKot turn a chainage into a plan point or a profile height.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Ortak;
using VeriRaporu.Hesap;
using VeriRaporu.Model;

namespace VeriRaporu.Cizim;

/// <summary>Kesit hatlarının döndürülmüş, düşeyde abartılı çit diyagramı paftası (A4 yatay).</summary>
public static partial class CitDiyagrami
{
    /// <summary>Çizim metinleri ve katman adları: çeviri anahtarı, etkin dile çevrilir.</summary>
    private static string L(string anahtar) => OrtakDil.Metin(anahtar);

    /// <summary>
    /// DonmeAcisi is the turn in radians applied by Dil to every plan point. DuzlemBasiklik shrinks
    /// the rotated plan's second axis so the ground plane looks foreshortened, independently of the
    /// height exaggeration.
    /// </summary>
    private const double DonmeAcisi = -0.6108652381980153, DuzlemBasiklik = 0.5;

    /// <summary>
    /// Returns null when no section line has at least two columns. Lines with fewer columns are
    /// left out and reported by name in the warnings passed to the result.
    /// </summary>
    public static CitPaftasi? Kur(VeriRaporuProjesi p)
    {
        var uyarilar = new List<string>();
        var hatlar = new List<(KesitHatti h, KesitModeli m, KesitGeometrisi g)>();
        foreach (var kh in p.Vaziyet.KesitHatlari)
        {
            var model = KesitBaglama.Kur(p, kh);
            if (model.Kolonlar.Count < 2) uyarilar.Add(OrtakDil.K(L("kt_hsatAz"), kh.Ad));
            else hatlar.Add((kh, model, KesitBaglama.Geometri(model)));
        }
        if (hatlar.Count == 0) return null;

        // The local functions below capture these variables, which start at zero and are filled in
        // order: centre, then base level and exaggeration, then scale and offsets. Each projection
        // may only be called once its inputs are set.
        double merkezE = 0, merkezN = 0, tabanKot = 0, abarti = 0, olcek = 0, ofsetX = 0, ofsetY = 0;
        (double, double) Dil((double E, double N) q)
        {
            double dx = q.E - merkezE, dn = q.N - merkezN;
            double cosA = Math.Cos(DonmeAcisi), sinA = Math.Sin(DonmeAcisi);
            // Plain 2D rotation about the centre: x' = dx·cos − dn·sin, y' = dx·sin + dn·cos.
            return (dx * cosA - dn * sinA, dx * sinA + dn * cosA);
        }
        (double, double) Izo(double e, double n, double k)
        {
            var (x, y) = Dil((e, n));
            // Page y grows downward, so the sum is negated. For example, a rotated y of 10, a
            // height 5 above base and an exaggeration of 4 give −(5 + 20) = −25.
            return (x, -(y * DuzlemBasiklik + (k - tabanKot) * abarti));
        }
        (double, double) Pafta(double e, double n, double k)
        {
            var (x, y) = Izo(e, n, k);
            return (ofsetX + x * olcek, ofsetY + y * olcek);
        }
        (double, double) Ek((double E, double N) q) => Pafta(q.E, q.N, tabanKot);
        (double, double) KesitNoktasi(KesitModeli model, double x, double k)
        {
            var (e, n) = Konum(model, x);
            return Pafta(e, n, k);
        }

        var tumu = hatlar.SelectMany(x => x.m.HatPlani.Select(q => (q.E, q.N)))
            .Concat(VaziyetHesabi.Noktalar(p.Vaziyet.ParselKoseleri)).Concat(VaziyetHesabi.Noktalar(p.Vaziyet.YapiKoseleri)).Select(q => (E: q.Item1, N: q.Item2)).ToList();
        // The rotation centre is the mean of all line vertices and parcel and building corners.
        merkezE = tumu.Average(q => q.E); merkezN = tumu.Average(q => q.N);

        double enYukUstKot = hatlar.Max(x => x.g.Yuzey.Max(q => q.Kot));
        double enAltTaban = hatlar.Min(x => x.g.Taban.Min(q => q.Kot));
        // The base level lies below the lowest base by 10% of the relief, but at least 1. With a
        // highest surface of 120 and lowest base of 100, it is 100 − 2 = 98.
        tabanKot = enAltTaban - Math.Max(1.0, 0.1 * (enYukUstKot - enAltTaban));
        var izolar = tumu.Select(Dil).ToList();
        double eHam = izolar.Min(q => q.Item1), eHamMak = izolar.Max(q => q.Item1);
        double kHam = izolar.Min(q => q.Item2), kHamMak = izolar.Max(q => q.Item2);
        // kR is the larger rotated plan extent, at least 1, and only sets the length of the probe
        // used for the north arrow.
        double kR = Math.Max(1.0, Math.Max(eHamMak - eHam, kHamMak - kHam));
        // Worked example: a rotated y spread of 200, a top of 120 and a base level of 98 give
        // 0.35·200/22 ≈ 3.18, which rounds to 3. Results are clamped to 1–10.
        abarti = Math.Clamp(Math.Round(0.7 * Math.Max(1.0, kHamMak - kHam) * 0.5 / Math.Max(1.0, enYukUstKot - tabanKot)), 1.0, 10.0);

        // The fit bounds include the footprints on the base plane and every ground-surface point,
        // so raised profiles stay on the sheet.
        var dunya = tumu.Select(q => Izo(q.E, q.N, tabanKot))
            .Concat(hatlar.SelectMany(x => x.g.Yuzey.Select(q =>
            {
                var (e, n) = Konum(x.m, q.X);
                return Izo(e, n, q.Kot);
            }))).ToList();
        double mx0 = dunya.Min(q => q.Item1), mx1 = dunya.Max(q => q.Item1), my0 = dunya.Min(q => q.Item2), my1 = dunya.Max(q => q.Item2);
        // Fits the drawing into a 251 × 118 mm box with one uniform scale. The 1e-6 floor prevents
        // division by zero when all points coincide.
        double sx = 251.0 / Math.Max(1e-6, mx1 - mx0), sy = 118.0 / Math.Max(1e-6, my1 - my0);
        olcek = Math.Min(sx, sy);
        // Centres the drawing at (148.5, 92) mm.
        ofsetX = 148.5 - (mx0 + mx1) / 2 * olcek; ofsetY = 92.0 - (my0 + my1) / 2 * olcek;

        var s = new CizimSayfasi { No = 1, Toplam = 1, GenislikMm = 297, YukseklikMm = 210 };
        var komutlar = s.Komutlar;
        komutlar.Add(new Dikdortgen(L("kt_ccr"), 5, 5, 287, 200, null, true, 0.5));
        var altbaslik = OrtakDil.Sec(L("kt_cat"), L("kt_cg"));
        komutlar.Add(new Yazi(L("kt_cct"), 148.5, 9, 4.2, altbaslik, YaziHiza.Orta, Kalin: true));
        komutlar.Add(new Yazi(L("kt_cct"), 148.5, 15.5, 2.2, OrtakDil.K(L("kt_cpp"), hatlar.Count, abarti), YaziHiza.Orta));

        var parsel = VaziyetHesabi.Noktalar(p.Vaziyet.ParselKoseleri);
        if (parsel.Count >= 3) komutlar.Add(new Cokgen(L("kt_czp"), parsel.Select(Ek).ToList(), true, (236, 241, 232), 0.35, (20, 120, 60),
            Kesikli: false, Cercevesiz: false, Alfa: 255));
        var yapi = VaziyetHesabi.Noktalar(p.Vaziyet.YapiKoseleri);
        if (yapi.Count >= 3) komutlar.Add(new Cokgen(L("kt_czy"), yapi.Select(Ek).ToList(), true, (215, 215, 215), 0.30));
        foreach (var (h, m, g) in hatlar)
            komutlar.Add(new Cokgen(L("kt_czh"), m.HatPlani.Select(q => Pafta(q.E, q.N, tabanKot)).ToList(), false, null, 0.30, (200, 30, 30),
                Kesikli: true, Cercevesiz: false, Alfa: 255));

        // Each group is keyed by its rotated plan y. The descending sort further down draws groups
        // that sit higher on the page first, so nearer panels cover farther ones.
        var hatKom = new List<(double ArkaKot, List<CizimKomutu> Kom)>();
        foreach (var (h, m, g) in hatlar)
        {
            var hp = m.HatPlani;
            for (int i = 0; i + 1 < hp.Count; i++)
            {
                double dizS = hp[i].D, dizE = hp[i + 1].D;
                // Zero-length segments produce no panel.
                if (dizE - dizS < 1e-9) continue;
                // Keeps the profile points whose chainage falls within this segment, with a 1e-6
                // tolerance. A point at a shared vertex therefore appears in both neighbouring
                // panels, which closes the outline across the bend.
                List<(double, double)> Pay(IReadOnlyList<(double X, double Kot)> c) =>
                    c.Where(q => q.X >= dizS - 1e-6 && q.X <= dizE + 1e-6).Select(q => KesitNoktasi(m, q.X, q.Kot)).ToList();
                var al = new List<CizimKomutu>();
                foreach (var par in g.Parcalar)
                {
                    // A soil part is placed in the segment that contains its mean chainage.
                    double cm = par.Noktalar.Average(q => q.X);
                    if (cm < dizS - 1e-6 || cm > dizE + 1e-6) continue;
                    al.Add(new TaramaCokgen(L("kt_par"), par.Noktalar.Select(q => KesitNoktasi(m, q.X, q.Kot)).ToList(), par.LejantId, par.Renk));
                }
                foreach (var sinir in g.Sinirlar)
                {
                    var sp = Pay(sinir);
                    if (sp.Count >= 2) al.Add(new Cokgen(L("kt_sin"), sp, false, null, 0.12));
                }
                var yu = Pay(g.Yuzey); if (yu.Count >= 2) al.Add(new Cokgen(L("kt_sin"), yu, false, null, 0.40));
                var ta = Pay(g.Taban); if (ta.Count >= 2) al.Add(new Cokgen(L("kt_sin"), ta, false, null, 0.15, (90, 90, 90), Kesikli: true));
                foreach (var z in new[] { dizS, dizE })
                {
                    // Vertical closing edges are drawn only at the line's first and last vertex,
                    // not at interior bends.
                    if (!(i == 0 && z == dizS || i == hp.Count - 2 && z == dizE)) continue;
                    double? yk = YukseklikKot(g.Yuzey, z), tb = YukseklikKot(g.Taban, z);
                    if (yk == null || tb == null) continue;
                    var uU = KesitNoktasi(m, z, yk.Value); var uB = KesitNoktasi(m, z, tb.Value);
                    al.Add(new Cizgi(L("kt_sin"), uU.Item1, uU.Item2, uB.Item1, uB.Item2, 0.30));
                }
                // The depth key is the mean rotated y of the segment's two ends.
                double aKot = (Dil((hp[i].E, hp[i].N)).Item2 + Dil((hp[i + 1].E, hp[i + 1].N)).Item2) / 2;
                hatKom.Add((aKot, al));
            }
        }
        // A borehole shared by several lines is drawn once. Names are compared case-insensitively,
        // and the first line that lists it sets its position.
        var sondSet = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        var sondEtk = new List<CizimKomutu>();
        foreach (var (h, m, g) in hatlar) foreach (var k in m.Kolonlar)
            {
                if (!sondSet.Add(k.Sondaj.Ad)) continue;
                var (e, nn) = Konum(m, k.Ist);
                var ust = Pafta(e, nn, k.AgizKot); var alt = Pafta(e, nn, k.DipKot); var ip = Pafta(e, nn, tabanKot);
                // The +0.001 raises the key, so under the descending sort a stick at exactly a
                // panel's depth is emitted before it. Each stick has a dashed part from bottom to
                // base plane, a heavy part from mouth to bottom, and a dot at the base.
                hatKom.Add((Dil((e, nn)).Item2 + 0.001, new() {
                    new Cizgi(L("kt_ksl"), alt.Item1, alt.Item2, ip.Item1, ip.Item2, 0.15, Kesikli: true, Renk: (90, 90, 90)),
                    new Cizgi(L("kt_ksl"), ust.Item1, ust.Item2, alt.Item1, alt.Item2, 0.9, Renk: (20, 20, 20)),
                    new Daire(L("kt_ksl"), ip.Item1, ip.Item2, 0.7, (20, 20, 20))}));
                // Borehole labels are collected apart and added after all panels, so no panel
                // covers them.
                sondEtk.Add(new Yazi(L("kt_ksl"), ust.Item1, ust.Item2 - 4.2, 2.2, k.Sondaj.Ad, YaziHiza.Orta, Kalin: true));
            }
        foreach (var (_, kum) in hatKom.OrderByDescending(x => x.ArkaKot)) komutlar.AddRange(kum);
        komutlar.AddRange(sondEtk);
        foreach (var (h, m, g) in hatlar)
        {
            var (baslikFirst, baslikLast) = VaziyetCizimi.HatUcAdlari(h.Ad);
            var hp = m.HatPlani;
            void ekle(int idx, int komsu, string ad)
            {
                var (bx, by) = Pafta(hp[idx].E, hp[idx].N, tabanKot);
                var (kx, ky) = Pafta(hp[komsu].E, hp[komsu].N, tabanKot);
                double dx = bx - kx, dy = by - ky;
                // The end label is pushed 3.6 mm outward along the direction from the neighbouring
                // vertex. If both vertices land on the same page point, it goes leftwards.
                double norm = Math.Sqrt(dx * dx + dy * dy); if (norm < 1e-9) { dx = -1; dy = 0; norm = 1; }
                komutlar.Add(new Yazi(L("kt_czh"), bx + dx / norm * 3.6, by + dy / norm * 3.6 - 1.3, 2.6, ad, YaziHiza.Orta, Kalin: true, Renk: (200, 30, 30)));
            }
            ekle(0, 1, baslikFirst); ekle(hp.Count - 1, hp.Count - 2, baslikLast);
        }
        // The page direction of north comes from projecting the centre and a point 0.12·kR north
        // of it. The arrow is drawn at a fixed spot (259, 40), and only when that direction has
        // length.
        var gw = Pafta(merkezE, merkezN, tabanKot); var gk = Pafta(merkezE, merkezN + kR * 0.12, tabanKot);
        const double nx = 259, ny = 40; double adx = gk.Item1 - gw.Item1, ady = gk.Item2 - gw.Item2, adl = Math.Sqrt(adx * adx + ady * ady);
        if (adl > 1e-9)
        {
            adx /= adl; ady /= adl;
            komutlar.Add(new Cizgi(L("kt_ccr"), nx, ny, nx + adx * 9, ny + ady * 9, 0.4));
            komutlar.Add(new Cokgen(L("kt_ccr"), new[] { (nx + adx * 11, ny + ady * 11), (nx + adx * 8 - ady * 1.4, ny + ady * 8 + adx * 1.4), (nx + adx * 8 + ady * 1.4, ny + ady * 8 - adx * 1.4) },
                true, (0, 0, 0), 0.10));
            komutlar.Add(new Yazi(L("kt_ccr"), nx + adx * 14, ny + ady * 14 - 1.4, 2.6, OrtakDil.Sec(L("kt_kb"), L("kt_kbg")), YaziHiza.Orta, Kalin: true));
        }

        // --- dinamik lejant (anahtara göre tekil tabakalar)
        var uygula = hatlar.SelectMany(x => x.m.Kolonlar).SelectMany(k => k.Tabakalar).GroupBy(t => t.Anahtar).Select(gr => gr.First()).ToList();
        double lbx = 166;
        komutlar.Add(new Yazi(L("kt_cct"), 12, lbx, 2.2, OrtakDil.Sec( L("kt_klj"), L("kt_kljg")), YaziHiza.Sol, Kalin: true));
        for (var i = 0; i < uygula.Count; i++)
        {
            // Three columns 58 mm apart and rows 5.5 mm apart. For example, i = 4 lands in column
            // 1, row 1 at (70, 176).
            double cx = 12 + (i % 3) * 58, cy = lbx + 4.5 + (i / 3) * 5.5;
            komutlar.Add(new Tarama(L("kt_cct"), cx, cy, 8, 4, uygula[i].LejantId, uygula[i].Renk));
            komutlar.Add(new Yazi(L("kt_cct"), cx + 10, cy + 0.9, 1.8, uygula[i].Etiket, YaziHiza.Sol, false, false, 46));
        }
        komutlar.Add(new Yazi(L("kt_cct"), 12, 198, 1.6, OrtakDil.Sec( L("kt_ki1"), L("kt_ki2")), YaziHiza.Sol, false, false, 180));
        PaftaOrtak.Antet(s, L("kt_ccr"), p, altbaslik, OrtakDil.K(L("kt_cca"), abarti));
        return new CitPaftasi(s, abarti, hatlar.Count, uyarilar);
    }

    /// <summary>Verilen x'te zemin yüzeyinin/taban hattının kotu (interpolasyon, dışındaysa null).</summary>
    private static double? YukseklikKot(IReadOnlyList<(double X, double Kot)> c, double x)
    {
        // Expects X to increase along the list. A vertex within 1e-6 returns its own height;
        // otherwise the height is interpolated between the two bracketing vertices. With points
        // (0, 10) and (4, 18), x = 1 gives 12, and x outside 0–4 gives null.
        for (int i = 0; i < c.Count; i++)
        {
            if (Math.Abs(c[i].X - x) < 1e-6) return c[i].Kot;
            if (i + 1 < c.Count && x > c[i].X && x < c[i + 1].X) return c[i].Kot + (c[i + 1].Kot - c[i].Kot) * (x - c[i].X) / (c[i + 1].X - c[i].X);
        }
        return null;
    }

    /// <summary>Hat boyunca ist mesafesine karşılık gelen plan koordinatı (hat uçlarında sınırlanır).</summary>
    private static (double E, double N) Konum(KesitModeli m, double ist)
    {
        var h = m.HatPlani;
        // Chainages before the start or past the end clamp to the end vertices.
        if (ist <= h[0].D) return (h[0].E, h[0].N);
        for (int i = 0; i + 1 < h.Count; i++)
            if (ist <= h[i + 1].D)
            {
                // The 1e-12 floor avoids division by zero on coincident vertices.
                double t = (ist - h[i].D) / Math.Max(1e-12, h[i + 1].D - h[i].D);
                return (h[i].E + (h[i + 1].E - h[i].E) * t, h[i].N + (h[i + 1].N - h[i].N) * t);
            }
        return (h[^1].E, h[^1].N);
    }
}
