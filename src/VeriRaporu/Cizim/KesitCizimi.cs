/*
 * Builds a one-page soil cross-section drawing for a section line by filling the page's command
 * list with drawing primitives, and returns the sheet, or null when the line crosses fewer than
 * two boreholes. KesitBaglama supplies the column model and the layer geometry. The method first
 * fixes the elevation range, the horizontal and vertical scales and the page size. It then adds
 * the frame, the grid, the soil polygons, the groundwater zone, the labels, the optional
 * structure, the borehole columns with SPT bars, the distance band and the legend, and finishes
 * with the shared title block. Every coordinate goes through the XMm/YMm mapping of the
 * KesitPaftasi created once the scales are known.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Ortak;
using VeriRaporu.Hesap;
using VeriRaporu.Model;
namespace VeriRaporu.Cizim;
public static class KesitCizimi
{
    /// <summary>
    /// Fixed page layout distances in millimetres: the left elevation ruler, the right and top
    /// margins, the legend panel height at the bottom, and the baseline of the title.
    /// </summary>
    const double SolCetvelMm = 32, SagPayMm = 30, UstPayMm = 30, AltPanelMm = 52, BaslikYMm = 9;
    static readonly (byte, byte, byte) SuDolgu = (130, 190, 245), CimRengi = (70, 140, 60), SuCizgi = (30, 90, 200),
        NRengi = (190, 30, 30), IzgaraRengi = (205, 205, 205), KesikliRengi = (90, 90, 90);
    /// <summary>
    /// Returns null when the model has fewer than two columns, because a section needs at least two
    /// stations.
    /// </summary>
    public static KesitPaftasi Kur(VeriRaporuProjesi p, KesitHatti h)
    {
        var model = KesitBaglama.Kur(p, h);
        if (model.Kolonlar.Count < 2) return null;
        var geo = KesitBaglama.Geometri(model);
        var kunye = p.Kunye;
        bool yapiVar = h.YapiyiGoster && model.YapiAraliklari.Count > 0;
        double denizKotu = 0;
        // Without a sea-level datum, the structure's zero level is the average ground level at the
        // midpoints of the structure intervals. With a datum, zero stays 0 and the datum is only
        // added to the labels.
        if (yapiVar && kunye.SifirKotuDenizM == null)
            denizKotu = model.YapiAraliklari.Average(a => KesitBaglama.AraziKotu(model, (a.Bas + a.Bit) / 2));
        // The deeper of foundation depth and excavation depth sets the foundation level drawn
        // below zero.
        double temelDerinligi = Math.Max(kunye.TemelDerinligiM, kunye.KaziDerinligiM);
        double temelKotu = denizKotu - temelDerinligi;
        // The structure gets 3 m per floor and at least one floor, capped at 6 m. For example, 1
        // floor gives 3 m, and 4 floors give 12 m, which is capped to 6 m.
        double katYuk = yapiVar ? Math.Min(Math.Max(1, kunye.KatAdedi) * 3.0, 6) : 0;
        // Holds the highest elevation to be drawn: the highest borehole mouth, profile point or
        // structure top. Absent parts drop out through MinValue.
        double enAltDip = Math.Max(
            Math.Max(model.Kolonlar.Max(d => d.AgizKot), model.Profil?.Noktalar.Max(n => n.Kot) ?? double.MinValue),
            yapiVar ? denizKotu + katYuk : double.MinValue);
        // Holds the lowest elevation to be drawn: the lowest borehole bottom, base point or
        // foundation level.
        double enUst = Math.Min(Math.Min(model.Kolonlar.Min(d => d.DipKot), geo.Taban.Min(n => n.Kot)), yapiVar ? temelKotu : double.MaxValue);
        double yukseklik = Math.Max(1, enAltDip - enUst);
        // Adds headroom of 6% plus 0.5 m above and 4% plus 0.5 m below. For example, a 20 m range
        // becomes 20 + 1.7 + 1.3 = 23 m.
        enAltDip += 0.06 * yukseklik + 0.5; enUst -= 0.04 * yukseklik + 0.5; yukseklik = enAltDip - enUst;
        const double kesitGenislikMax = 260, kesitYukseklikMax = 125;
        // A scale denominator set on the project wins. Otherwise PaftaOrtak.Sigdir picks one for
        // the length against a 260 mm width, or for the height against 125 mm.
        int ox = p.Vaziyet.KesitYatayOlcek > 0 ? p.Vaziyet.KesitYatayOlcek : PaftaOrtak.Sigdir(model.Uzunluk, kesitGenislikMax);
        int oy = p.Vaziyet.KesitDuseyOlcek > 0 ? p.Vaziyet.KesitDuseyOlcek : PaftaOrtak.Sigdir(yukseklik, kesitYukseklikMax);
        // These adjustments run only when both scales are automatic. The horizontal denominator is
        // raised to at least the vertical one. The vertical denominator then steps through
        // PaftaOrtak.Olcekler until ox/oy is at most 10 or the list ends. If oy is not in the
        // list, IndexOf gives -1 and the loop moves oy to the first entry.
        if (p.Vaziyet.KesitYatayOlcek <= 0 && p.Vaziyet.KesitDuseyOlcek <= 0)
        {
            if (oy > ox) ox = oy;
            while ((double)ox / oy > 10 && Array.IndexOf(PaftaOrtak.Olcekler, oy) < PaftaOrtak.Olcekler.Length - 1)
                oy = PaftaOrtak.Olcekler[Array.IndexOf(PaftaOrtak.Olcekler, oy) + 1];
        }
        // Converts metres to paper millimetres. For example, 120 m at 1/1000 is 120 mm.
        double gercekGenisliktekiUzunluk = model.Uzunluk * 1000 / ox;
        double gercekYukseklik = yukseklik * 1000 / oy;
        // The page is at least 297 by 210 mm and grows to hold the ruler, the margins, the section
        // and the legend panel.
        double sayfaGenisligi = Math.Max(297, 20 + SolCetvelMm + gercekGenisliktekiUzunluk + SagPayMm);
        double sayfaYukseklik = Math.Max(210, UstPayMm + gercekYukseklik + 12 + AltPanelMm);
        // Centres the section in any spare width. For example, a 297 mm page with a 120 mm section
        // leaves 95 mm, so the origin is 10 + 32 + 47.5 = 89.5 mm.
        double ax0 = 10 + SolCetvelMm + Math.Max(0, (sayfaGenisligi - 20 - SolCetvelMm - SagPayMm - gercekGenisliktekiUzunluk) / 2);
        var sayfa = new CizimSayfasi { No = 1, Toplam = 1, GenislikMm = sayfaGenisligi, YukseklikMm = sayfaYukseklik };
        // The sheet keeps the scales, the origin and the top elevation. The offsets below treat a
        // larger y as lower on the page.
        var paft = new KesitPaftasi(sayfa, ox, oy, model, geo, ax0, UstPayMm, enAltDip);
        var cm = sayfa.Komutlar;
        cm.Add(new Dikdortgen(CizimTabaka.Cerceve, 5, 5, sayfa.GenislikMm - 10, sayfa.YukseklikMm - 10, null, true, 0.5));
        string baslik = OrtakDil.Sec("SOIL PROFILE (CROSS-SECTION)","ZEMİN KESİTİ") + h.Ad;
        cm.Add(new Yazi(CizimTabaka.Antet, sayfa.GenislikMm / 2, BaslikYMm, 4.2, baslik, YaziHiza.Orta, false, true));
        string olcMetni = OrtakDil.K("Horizontal: 1/{0}   Vertical: 1/{1}   Scale: {2}", ox, oy, PaftaOrtak.F(paft.Abartma));
        cm.Add(new Yazi(CizimTabaka.Antet, sayfa.GenislikMm / 2, 15.5, 2.2,
            olcMetni + "\n" + string.Join(", ", model.Kolonlar.Select(d => d.Sondaj.Ad)) + "\n" +
            (model.Profil != null ? OrtakDil.Sec("Topographical profile – ","Topoğrafik profil – ") + model.Profil.Kaynak : OrtakDil.Sec("On sounding lines.","Sondaj hatti üzerindedir."))));
        // The grid step is the first of these values that spans at least 7.5 mm on paper. For
        // example, at 1/200 the step 1 m spans 5 mm and 2 m spans 10 mm, so 2 m is chosen. If no
        // value qualifies, First throws.
        double adim = new[] { 0.5, 1, 2, 5, 10, 20, 50, 100 }.First(s => s * 1000 / oy >= 7.5);
        double cetGni = paft.XMm(0), n2 = paft.XMm(model.Uzunluk);
        var denKt = kunye.SifirKotuDenizM;
        // Starts at the first multiple of the step at or above the bottom elevation. The 1e-9
        // tolerance keeps the top line despite floating-point accumulation.
        for (double kot = Math.Ceiling(enUst / adim) * adim; kot <= enAltDip + 1e-9; kot += adim)
        {
            cm.Add(new Cizgi(CizimTabaka.KesitTam, cetGni - 9, paft.YMm(kot), n2 + 9, paft.YMm(kot), 0.10, false, IzgaraRengi));
            cm.Add(new Yazi(CizimTabaka.KesitTam, cetGni - 10, paft.YMm(kot) - 1, 1.8, PaftaOrtak.F(kot, OrtakDil.M), YaziHiza.Sag));
            // When a sea-level datum exists, the right ruler repeats each grid level with the
            // datum added.
            if (denKt != null)
                cm.Add(new Yazi(CizimTabaka.KesitTam, n2 + 10, paft.YMm(kot) - 1, 1.8, PaftaOrtak.F(kot + denKt.GetValueOrDefault(), OrtakDil.M), YaziHiza.Sol));
        }
        cm.Add(new Yazi(CizimTabaka.KesitTam, cetGni - 10, paft.YMm(enAltDip) - 4.5, 1.8, OrtakDil.Sec("Profile, E (North), m","Hat,E(Kuzey) m"), YaziHiza.Sag, false, true));
        if (denKt != null) cm.Add(new Yazi(CizimTabaka.KesitTam, n2 + 10, paft.YMm(enAltDip) - 4.5, 1.8, OrtakDil.Sec("Height alt, m","Y(rakim) m"), YaziHiza.Sol, false, true));
        // Soil regions are filled first, then solid and dashed layer boundaries, the dashed base
        // line and the thick ground surface are drawn over them.
        foreach (var parc in geo.Parcalar)
            cm.Add(new TaramaCokgen(CizimTabaka.KesitToprak, parc.Noktalar.Select(n => (paft.XMm(n.Item1), paft.YMm(n.Item2))).ToList(), parc.LejantId, parc.Renk));
        foreach (var sinir in geo.Sinirlar)
            cm.Add(new Cokgen(CizimTabaka.KesitCizgi, sinir.Select(n => (paft.XMm(n.Item1), paft.YMm(n.Item2))).ToList(), false, null, 0.22, null, false, false));
        foreach (var sinir in geo.KesikliSinirlar)
            cm.Add(new Cokgen(CizimTabaka.KesitCizgi, sinir.Select(n => (paft.XMm(n.Item1), paft.YMm(n.Item2))).ToList(), false, null, 0.18, KesikliRengi, true, false));
        cm.Add(new Cokgen(CizimTabaka.KesitCizgi, geo.Taban.Select(n => (paft.XMm(n.Item1), paft.YMm(n.Item2))).ToList(), false, null, 0.15, KesikliRengi, true, false));
        cm.Add(new Cokgen(CizimTabaka.KesitCizgi, geo.Yuzey.Select(n => (paft.XMm(n.Item1), paft.YMm(n.Item2))).ToList(), false, null, 0.5, null, false, false));  // halihazir
        // Groundwater elevation per column is the mouth level minus the last groundwater depth.
        // Columns without a reading are left out.
        var su = model.Kolonlar.Where(d => d.Sondaj.SonGarnerexM != null).Select(d => (d.Ist, d.AgizKot - d.Sondaj.SonGarnerexM.Value)).ToList();
        if (su.Count > 0)   // yeraltı suyu bölgesi
        {
            double SuKotu(double x) => Topografya.Enterpole(su, x);
            // Samples the zone at every base, water and surface vertex plus both ends. The samples
            // are clipped to the line, de-duplicated and sorted so the polygon edges follow all
            // the bends.
            var xler = geo.Taban.Select(n => n.X).Concat(su.Select(n => n.Item1)).Concat(geo.Yuzey.Select(n => n.X)).Append(0).Append(model.Uzunluk)
                .Where(x => x >= 0 && x <= model.Uzunluk).Distinct().OrderBy(x => x).ToList();
            // The top of the zone is water or ground, whichever is lower, so water never shows
            // above the surface.
            var ust = xler.Select(x => (x, Math.Min(SuKotu(x), Topografya.Enterpole(geo.Yuzey, x)))).ToList();
            // The bottom of the zone is also capped at the top, so where the base rises above the
            // water the zone has zero thickness instead of inverting.
            var alt = xler.Select(x => (x, Math.Min(Math.Min(SuKotu(x), Topografya.Enterpole(geo.Yuzey, x)), Topografya.Enterpole(geo.Taban, x)))).ToList();
            // The closed outline runs along the top edge forward and back along the bottom edge.
            var cevre = ust.Select(n => (paft.XMm(n.Item1), paft.YMm(n.Item2)))
                .Concat(alt.AsEnumerable().Reverse().Select(n => (paft.XMm(n.Item1), paft.YMm(n.Item2)))).ToList();
            cm.Add(new Cokgen(CizimTabaka.YeraltiSuyu, cevre, true, SuDolgu, 0.1, null, false, true, 48));
            // Places wave symbols every 16 mm, keeping 6 mm from the start and 4 mm from the end.
            for (double sx = paft.XMm(0) + 6; sx < paft.XMm(model.Uzunluk) - 4; sx += 16)
            {
                // Maps paper x back to a station. For example, 16 mm right of the origin at 1/1000
                // is 16 m.
                double ist = (sx - paft.OrijinXMm) * ox / 1000;
                double dalgaY = paft.YMm(Math.Min(SuKotu(ist), Topografya.Enterpole(geo.Yuzey, ist))) + 1.4;
                // Skips a symbol that would fall within 1 mm of the base line, where the zone is
                // too thin.
                if (dalgaY > paft.YMm(Topografya.Enterpole(geo.Taban, ist)) - 1) continue;
                // Draws two rows 0.9 mm apart. Each row has 7 points spaced 0.5 mm and follows a
                // quarter-step sine, giving offsets of 0, 0.35, 0, -0.35 mm.
                for (int sira = 0; sira < 2; sira++)
                    cm.Add(new Cokgen(CizimTabaka.YeraltiSuyu, Enumerable.Range(0, 7).Select(i => (sx + i * 0.5, dalgaY + sira * 0.9 + 0.35 * Math.Sin(i * Math.PI / 2))).ToList(),
                        false, null, 0.15, SuCizgi, false, false));
            }
        }
        foreach (var et in geo.Etiketler)
        {
            if (et.KalinlikM * 1000 / oy < 3.2) continue;    // yakin cizgilerde alan etiketi tasmasin
            // Hides layer labels above the foundation level within 1 m of a structure interval,
            // where the building is drawn.
            if (yapiVar && et.Kot > temelKotu && model.YapiAraliklari.Any(a => et.Ist > a.Bas - 1.0 && et.Ist < a.Bit + 1.0)) continue;
            // The label box width follows the text plus 2 mm, clamped between 9 and 60 mm.
            double gen = Math.Clamp(PaftaOrtak.MetinGenisligi(et.Metin, 1.9) + 2, 9, 60);
            cm.Add(new Dikdortgen(CizimTabaka.Antet, paft.XMm(et.Ist) - gen / 2, paft.YMm(et.Kot) - 0.95 - 0.7, gen, 3.3, (255, 255, 255), false, 0.18));
            cm.Add(new Yazi(CizimTabaka.Antet, paft.XMm(et.Ist), paft.YMm(et.Kot) - 0.95, 1.9, et.Metin, YaziHiza.Orta, false, false, gen + 4));
        }
        // The surface line is added again after the label boxes, so it comes after them in the
        // command list.
        cm.Add(new Cokgen(CizimTabaka.KesitCizgi, geo.Yuzey.Select(n => (paft.XMm(n.Item1), paft.YMm(n.Item2))).ToList(), false, null, 0.5));
        // Grass marks every 5.5 mm along the surface. Each mark is three short strokes fanning up
        // from just above the ground.
        for (var op = paft.XMm(0) + 2.5; op < paft.XMm(model.Uzunluk) - 1; op += 5.5)
        {
            double x = (op - paft.OrijinXMm) * ox / 1000.0;
            // Leaves out grass inside structure intervals, widened by 0.5 m.
            if (yapiVar && model.YapiAraliklari.Any(a => x > a.Bas - 0.5 && x < a.Bit + 0.5)) continue;
            if (model.Kolonlar.Any(d => Math.Abs(paft.XMm(d.Ist) - op) < 4.0)) continue;   // sondaja yakin gösterge yeri cakismasin
            double yy = paft.YMm(Topografya.Enterpole(geo.Yuzey, x)) - 0.2;
            foreach (var (dx, dy) in new[] { (-0.55, -1.1), (0.0, -1.45), (0.55, -1.1) })
                cm.Add(new Cizgi(CizimTabaka.KesitCizgi, op, yy, op + dx, yy + dy, 0.15, false, CimRengi));
        }
        if (yapiVar)
        {
            foreach (var (bas, bit) in model.YapiAraliklari)
            {
                double x1 = paft.XMm(bas), x2 = paft.XMm(bit);
                // The grey foundation block spans from zero down to the foundation level and only
                // appears when that depth is positive.
                if (temelDerinligi > 0)
                    cm.Add(new Dikdortgen(CizimTabaka.Yapi, x1, paft.YMm(denizKotu), x2 - x1, paft.YMm(temelKotu) - paft.YMm(denizKotu), (175, 175, 175), true, 0.35));
                cm.Add(new Dikdortgen(CizimTabaka.Yapi, x1, paft.YMm(denizKotu + katYuk), x2 - x1, paft.YMm(denizKotu) - paft.YMm(denizKotu + katYuk), (240, 240, 240), true, 0.35));
                // Floor lines every 3 m inside the body, stopping below the roof.
                for (double kot = 3; kot < katYuk - 1e-9; kot += 3) cm.Add(new Cizgi(CizimTabaka.Yapi, x1, paft.YMm(denizKotu + kot), x2, paft.YMm(denizKotu + kot), 0.15));
                // Windows are sized from a 3 m storey on the vertical scale. Each one starts 28%
                // of a storey below the floor above and is 42% of a storey high.
                double pencereMm = 3000.0 / oy;   // 3 m temsili pencere
                // Windows are 2.4 mm wide on a 4.6 mm pitch, with 2 mm of wall at the start and at
                // least 1.6 mm at the end. Only full 3 m storeys get a row.
                for (double kot = 0; kot + 3 <= katYuk + 1e-9; kot += 3)
                    for (double x = x1 + 2; x + 2.4 <= x2 - 1.6; x += 4.6)
                        cm.Add(new Dikdortgen(CizimTabaka.Yapi, x, paft.YMm(denizKotu + kot + 3) + pencereMm * 0.28, 2.4, pencereMm * 0.42, (196, 220, 238), true, 0.12));
                cm.Add(new Cizgi(CizimTabaka.Yapi, x1 - 0.8, paft.YMm(denizKotu + katYuk), x2 + 0.8, paft.YMm(denizKotu + katYuk), 0.6));
                string yapiMetni = OrtakDil.K("Concrete structure ({0} floor(s)+{1} podium)", kunye.KatAdedi, kunye.BodrumAdedi);
                cm.Add(new Yazi(CizimTabaka.Yapi, (x1 + x2) / 2, paft.YMm(denizKotu + katYuk) - 3.6, 2, yapiMetni, YaziHiza.Orta, false, true));
                if (temelDerinligi > 0)
                    cm.Add(new Yazi(CizimTabaka.Yapi, (x1 + x2) / 2, paft.YMm(temelKotu) + 1.2, 1.8, OrtakDil.Sec("Turning point: ","Dönüm noktası: ") + PaftaOrtak.Kot(temelKotu) + (kunye.SifirKotuDenizM != null ? " (" + PaftaOrtak.F(temelKotu + kunye.SifirKotuDenizM.GetValueOrDefault(), OrtakDil.M) + ")" : ""), YaziHiza.Orta));
                cm.Add(new Cizgi(CizimTabaka.Yapi, x1 - 6, paft.YMm(denizKotu), x1, paft.YMm(denizKotu), 0.25));
                cm.Add(new Yazi(CizimTabaka.Yapi, x1 - 1, paft.YMm(denizKotu) - 2.9, 1.7, "Z = 0.00m" + (kunye.SifirKotuDenizM != null ? " = " + PaftaOrtak.F(kunye.SifirKotuDenizM.GetValueOrDefault(), OrtakDil.M) : ""), YaziHiza.Sag));
            }
            // This note appears only when zero was derived from the averaged ground levels.
            if (kunye.SifirKotuDenizM == null)
                cm.Add(new Yazi(CizimTabaka.Yapi, paft.XMm(model.YapiAraliklari[0].Bas), paft.YMm(denizKotu + katYuk) - 7, 1.6, OrtakDil.Sec("Height is calculated approximately, 5 m from the seafront.","Deniz kıyısından yatay 5 m apart yaklaşık hesaplanmıştır."), YaziHiza.Sol));
        }
        (double Ist, double Kot)? onceki = null;
        foreach (var d in model.Kolonlar)
        {
            // A column without a water reading resets the previous point, so the water line never
            // bridges across it.
            if (d.Sondaj.SonGarnerexM == null) { onceki = null; continue; }
            var nk = (paft.XMm(d.Ist), paft.YMm(d.AgizKot - d.Sondaj.SonGarnerexM.Value));
            if (onceki != null) cm.Add(new Cizgi(CizimTabaka.YeraltiSuyu, onceki.Value.Item1, onceki.Value.Item2, nk.Item1, nk.Item2, 0.3, true, SuCizgi));
            onceki = nk;
        }
        foreach (var d in model.Kolonlar)   // sondaj mili: tabakalar + govde cercevesi + isim + N grafikler
        {
            double o = paft.XMm(d.Ist);
            // Each column is a 5 mm strip centred on its station, hatched per layer between the
            // layer's top and bottom levels.
            foreach (var t in d.Tabakalar)
                cm.Add(new Tarama(CizimTabaka.KesitTaramasi, o - 2.5, paft.YMm(t.UstKot), 5, paft.YMm(t.AltKot) - paft.YMm(t.UstKot), t.LejantId, t.Renk));
            cm.Add(new Dikdortgen(CizimTabaka.KesitTaramasi, o - 2.5, paft.YMm(d.AgizKot), 5, paft.YMm(d.DipKot) - paft.YMm(d.AgizKot), null, true, 0.35));
            cm.Add(new Yazi(CizimTabaka.KesitTaramasi, o, paft.YMm(d.AgizKot) - 7.6, 2.6, d.Sondaj.Ad, YaziHiza.Orta, false, true));
            cm.Add(new Yazi(CizimTabaka.KesitTaramasi, o, paft.YMm(d.AgizKot) - 4, 1.7, PaftaOrtak.Kot(d.AgizKot), YaziHiza.Orta));
            cm.Add(new Yazi(CizimTabaka.KesitTaramasi, o, paft.YMm(d.DipKot) + 1.2, 1.6, "Derinlik=" + PaftaOrtak.F(d.AgizKot - d.DipKot, OrtakDil.M) + " m", YaziHiza.Orta));
            double onceN = double.MinValue;
            // The SPT axis runs along the right edge of the column plus 0.5 mm, from the
            // shallowest to the deepest test, 1 mm beyond each.
            if (d.Sondaj.Sptler.Count > 0)
                cm.Add(new Cizgi(CizimTabaka.KesitGrafik, o + 2.5 + 0.5, paft.YMm(d.AgizKot - d.Sondaj.Sptler.Min(k => k.DerinlikM)) - 1,
                    o + 2.5 + 0.5, paft.YMm(d.AgizKot - d.Sondaj.Sptler.Max(k => k.DerinlikM)) + 1, 0.12, false, NRengi));
            foreach (var s in d.Sondaj.Sptler.OrderBy(k => k.DerinlikM))
            {
                double yy = paft.YMm(d.AgizKot - s.DerinlikM);
                // Tests closer than 2 mm on paper to the last drawn one are skipped so their bars
                // do not overlap.
                if (yy - onceN < 2.0) continue;
                // N is capped at 50, which maps to 9 mm. For example, N = 25 gives 4.5 mm and N =
                // 60 gives 9 mm. Bars are at least 0.3 mm long.
                double gN = Math.Min(50, SptGosterim.GrafikN(s)) / 50.0 * 9;
                // Refusal tests get the darker red.
                cm.Add(new Dikdortgen(CizimTabaka.KesitGrafik, o + 2.5 + 0.5, yy - 0.65, Math.Max(0.3, gN), 1.3, s.Refu ? ((byte, byte, byte))(170, 40, 40) : ((byte, byte, byte))(232, 128, 112), false, 0.18));
                cm.Add(new Yazi(CizimTabaka.KesitGrafik, o + 2.5 + 0.9 + gN, yy - 0.8, 1.5, SptGosterim.NMetni(s), YaziHiza.Sol, false, false, 0, NRengi));
                onceN = yy;
            }
            if (d.Sondaj.SonGarnerexM != null)
            {
                double yy = paft.YMm(d.AgizKot - d.Sondaj.SonGarnerexM.Value);
                // A filled triangle left of the column, with its lower point at the water level.
                cm.Add(new Cokgen(CizimTabaka.YeraltiSuyu, new[] { (o - 2.5 - 4.2, yy - 2.4), (o - 2.5 - 1.2, yy - 2.4), (o - 2.5 - 2.7, yy) },
                    true, SuCizgi, 0.15, SuCizgi));
            }
        }
        // The distance band sits 5 mm past the lowest elevation. Each column gets a tick with its
        // station, and each gap between neighbours gets its spacing.
        double ustB = paft.YMm(enUst) + 5;
        cm.Add(new Cizgi(CizimTabaka.KesitTam, cetGni, ustB, n2, ustB, 0.25));
        for (int i = 0; i < model.Kolonlar.Count; i++)
        {
            var d = model.Kolonlar[i]; double o = paft.XMm(d.Ist);
            cm.Add(new Cizgi(CizimTabaka.KesitTam, o, ustB - 1.2, o, ustB + 1.2, 0.25));
            cm.Add(new Yazi(CizimTabaka.KesitTam, o, ustB + 1.6, 1.6, PaftaOrtak.F(d.Ist, OrtakDil.M) + " m", YaziHiza.Orta));
            if (i > 0)
            {
                double bosAcikN = d.Ist - model.Kolonlar[i - 1].Ist;
                cm.Add(new Yazi(CizimTabaka.KesitTam, (paft.XMm(model.Kolonlar[i - 1].Ist) + o) / 2, ustB - 3.4, 1.7, PaftaOrtak.F(bosAcikN, OrtakDil.M) + " m", YaziHiza.Orta, false, true));
            }
        }
        // Marks the stretches from 0 to the first column and from the last column to the line end.
        // A stretch is skipped when the column sits at that end.
        foreach (var (bas, bit) in new[] { (0.0, model.Kolonlar[0].Ist), (model.Uzunluk, model.Kolonlar[^1].Ist) })
        {
            if (Math.Abs(bas - bit) < 1e-6) continue;
            cm.Add(new Cizgi(CizimTabaka.KesitTam, paft.XMm(bas), ustB - 1.2, paft.XMm(bas), ustB + 1.2, 0.25));
            cm.Add(new Yazi(CizimTabaka.KesitTam, paft.XMm(bas), ustB + 1.6, 1.6, PaftaOrtak.F(bas, OrtakDil.M) + " m", YaziHiza.Orta));
            cm.Add(new Yazi(CizimTabaka.KesitTam, (paft.XMm(bas) + paft.XMm(bit)) / 2, ustB - 3.4, 1.6, OrtakDil.Sec("Profile length:", "Hat boyutu:") + PaftaOrtak.F(Math.Abs(bas - bit), OrtakDil.M) + " m", YaziHiza.Orta));
        }
        // The legend starts 4 mm into the bottom panel.
        double tabGoz = sayfa.YukseklikMm - AltPanelMm + 4;
        cm.Add(new Yazi(CizimTabaka.Antet, 12, tabGoz, 2.4, OrtakDil.Sec("LEGEND", "AÇIKLAMA"), YaziHiza.Sol, false, true));
        // Keeps one entry per layer key, taking the first occurrence across the columns.
        var gosTabakalar = model.Kolonlar.SelectMany(d => d.Tabakalar).GroupBy(t => t.Anahtar).Select(g => g.First()).ToList();
        const double satirAral = 62;
        // Legend entries are placed 62 mm apart, and a row holds at least one. For example, a 297
        // mm page gives (297 − 124) / 62 = 2.79, so 2 entries per row.
        int satirAd = Math.Max(1, (int)((sayfa.GenislikMm - 24 - 100) / satirAral));
        for (int i = 0; i < gosTabakalar.Count; i++)
        {
            var t = gosTabakalar[i]; double kx = 12 + (i % satirAd) * satirAral; double ky = tabGoz + 5 + (i / satirAd) * 6.2;
            cm.Add(new Tarama(CizimTabaka.Antet, kx, ky, 9, 4.4, t.LejantId, t.Renk));
            cm.Add(new Yazi(CizimTabaka.Antet, kx + 11, ky + 1.1, 1.9, t.Etiket, YaziHiza.Sol, false, false, satirAral - 13));
        }
        // Ceiling division gives the number of legend rows, so the symbol line goes below the last
        // row.
        int satirlar = (gosTabakalar.Count + satirAd - 1) / satirAd;
        double acY = tabGoz + 5 + satirlar * 6.2 + 1.5;
        cm.Add(new Cokgen(CizimTabaka.YeraltiSuyu, new[] { (12.0, acY), (15.0, acY), (13.5, acY + 2.4) }, true, SuCizgi, 0.15, SuCizgi));
        cm.Add(new Yazi(CizimTabaka.Antet, 17, acY, 1.8, OrtakDil.Sec("Elastic error zone (void filling during boring)","Boşluk dolum (elastisite hatası)"), YaziHiza.Sol));
        cm.Add(new Dikdortgen(CizimTabaka.Antet, 90, acY + 0.3, 6, 1.3, (232, 128, 112), false, 0.18));
        cm.Add(new Yazi(CizimTabaka.Antet, 97.5, acY, 1.8, OrtakDil.Sec("N blows/30 cm","N (çekiç sayısı/30 cm)"), YaziHiza.Sol, false, false, 0, NRengi));
        cm.Add(new Cokgen(CizimTabaka.Antet, new[] { (160.0, acY), (166.0, acY), (166.0, acY + 2.4), (160.0, acY + 2.4) }, true, SuDolgu, 0.1, null, false, true, 48));
        cm.Add(new Yazi(CizimTabaka.Antet, 167.5, acY, 1.8, OrtakDil.Sec("In soft soils the slip surface appears on these grafts.","Yumuşak zeminlerde grafikler üzerinden kayma yayları görülür."), YaziHiza.Sol));
        cm.Add(new Yazi(CizimTabaka.Antet, 12, acY + 4.4, 1.7, OrtakDil.Sec("The depth to which the hole is to be filled: End of hole"," Boşluğun doldurulacağı derinlik: Delik Dibi"), YaziHiza.Sol, false, false, sayfa.GenislikMm - 124));
        if (model.UzatmaBas > 0 || model.UzatmaSon > 0)
            cm.Add(new Yazi(CizimTabaka.Antet, 12, acY + 7.8, 1.7, OrtakDil.Sec("Profile extension (No borehole): front ","Hat uzatması (sondajsız): ön "), YaziHiza.Sol, false, false, sayfa.GenislikMm - 124));
        // The shared title block is added last and reuses the title and the scale text.
        PaftaOrtak.Antet(sayfa, CizimTabaka.Cerceve, p, baslik, olcMetni);
        return paft;
    }
}

/// <summary>Çit diyagramı paftası: sayfa, düşey abartma, çizilen kesit paneli sayısı ve uyarılar.</summary>
public sealed record CitPaftasi(CizimSayfasi Sayfa, double DuseyAbartma, int PanelSayisi, IReadOnlyList<string> Uyarilar);
