/*
 * Builds one DXF sheet for a ground-improvement project. It holds a centimetre-unit plan of the
 * area and columns, a cross-section to the right of the plan at its own scale, note panels, a
 * material summary, an identity card, and a frame with a title block. Uret drives every step
 * through a single DxfYazici: it registers layers, then draws the plan, the axis grid, the section
 * and the panels, and returns the writer's text. Plan coordinates are metres times MetreCm, and
 * section coordinates are further multiplied by kx so both scales read correctly on one sheet.
 * Text sizes derive from yh, and AntetCiz runs last because it sizes the sheet from everything
 * already drawn.
 */
using System.Globalization;
using QuadeLin.Cizim;
using ZeminIyilestirme.Domain;
using ZeminIyilestirme.Plan;
using sz = rn.sz;
using KesitSahnesi = KazikTemelleri.Plan.KesitSahnesi;
using KesitDikdortgeni = KazikTemelleri.Plan.KesitDikdortgeni;
using KesitCizgisi = KazikTemelleri.Plan.KesitCizgisi;
using KesitOgesiTuru = KazikTemelleri.Plan.KesitOgesiTuru;

namespace ZeminIyilestirme.Cizim;

/// <summary>Zemin iyileştirme projesinin plan ve kesit paftasını DXF metni olarak üretir.</summary>
public static class PaftaUretici
{
    /// <summary>Metreden santimetreye çevirme katsayısı.</summary>
    private const double MetreCm = 100d;

    /// <summary>Sayıyı pafta kültürüyle biçimlendirir.</summary>
    private static string Sayi(double f, string g = "0.##") => f.ToString(g, kul);

    /// <summary>Kotu temel alt kotuna göre işaretli göreli metin olarak verir.</summary>
    public static string GoreliKot(ProjeModeli p, double kotM)
    {
        // f is the level measured from the foundation base. Within 5 mm of zero one prefix is
        // used; otherwise the sign of f picks one of two prefixes, and the magnitude is formatted
        // after it. Example: base 10.00, kotM 12.35 gives f = 2.35, so the positive-side prefix is
        // followed by 2.35.
        double f = kotM - p.Temel.TemelAltKotuM;
        return (Math.Abs(f) < 0.005 ? sz.ht() : f > 0d ? sz.PT() : sz.Dq())
            + Sayi(Math.Abs(f), sz.Cg());
    }

    /// <summary>
    /// Pairs the absolute foundation base level with the ground surface level expressed relative to
    /// that base, so the datum note and the relative level labels on the sheet agree.
    /// </summary>
    public static string DatumMetni(ProjeModeli p)
        => QuadeLin.Ortak.OrtakDil.K(sz.Pt(), Sayi(p.Temel.TemelAltKotuM, sz.Cg()), GoreliKot(p, p.Temel.AraziKotuM));

    /// <summary>Kolon yöntemine özel yönetmelik/şartname satırı.</summary>
    public static string YonetmelikSatiri(IyilestirmeYontemi y) => y switch
    {
        IyilestirmeYontemi.JetGrout => sz.PU(),
        IyilestirmeYontemi.Dsm => sz.Pu(),
        IyilestirmeYontemi.TasKolon => sz.PV(),
        IyilestirmeYontemi.Enjeksiyon => sz.Pv(),
        _ => sz.PW()
    };

    /// <summary>
    /// Returns the complete DXF text. The drawing order matters for the sheet frame: AntetCiz reads
    /// the writer's extents, so every other element must already be placed when it runs.
    /// </summary>
    public static string Uret(ProjeModeli p)
    {
        DxfYazici d = new DxfYazici();
        // Every layer is registered with a colour index before any entity is written. The shared
        // soil-layer set from ZeminKatmani is inserted between the fixed entries.
        d.Katman(sz.Pw(), 5);
        d.Katman(sz.PX(), 8);
        d.Katman(sz.Px(), 3);
        d.Katman(sz.PY(), 5);
        d.Katman(sz.Py(), 1);
        d.Katman(sz.PZ(), 3);
        d.Katman(sz.Pz(), 8);
        d.Katman(sz.pA(), 7);
        d.Katman(sz.pa(), 3);
        d.Katman(sz.pB(), 7);
        d.Katman(sz.pb(), 8);
        d.Katman(sz.pC(), 4);
        d.Katman(sz.pc(), 42);
        d.Katman(sz.pD(), 7);
        d.Katman(sz.pd(), 7);
        d.Katman(sz.pE(), 2);
        d.Katman(sz.pe(), 42);
        foreach ((string ad, int renk) in QuadeLin.Cizim.ZeminKatmani.Hepsi)
        {
            d.Katman(ad, renk);
        }
        d.Katman(sz.pF(), 7);
        d.Katman(sz.pf(), 5);

        // Both requested scale denominators are snapped to the standard series. A zero or negative
        // request falls back to the given default.
        int ph = StandartPayda(p.Ayarlar.PlanOlcegi, QuadeLin.Cizim.StandartOlcek.Plan);
        int kesitPay = StandartPayda(p.Ayarlar.KesitOlcegi, QuadeLin.Cizim.StandartOlcek.Kesit);
        // kx converts section geometry into plan drawing units. Example: plan 1/200 and section
        // 1/50 give kx = 4, so one section metre spans 400 units and prints at 1/50 beside a 1/200
        // plan.
        double kx = (double)ph / kesitPay;

        // ---- Plan ----
        double minX = 0, maxX = 1000, minY = 0, maxY = 1000;
        // With no area defined, the bounds stay at a default 0–1000 square, which is 10 m at
        // centimetre units.
        if (p.Alan.Var)
        {
            d.Poligon(sz.Pw(), p.Alan.Koseler.Select(k => (k.X * MetreCm, k.Y * MetreCm)), true);
            minX = p.Alan.Koseler.Min(k => k.X) * MetreCm;
            maxX = p.Alan.Koseler.Max(k => k.X) * MetreCm;
            minY = p.Alan.Koseler.Min(k => k.Y) * MetreCm;
            maxY = p.Alan.Koseler.Max(k => k.Y) * MetreCm;
            // The usable area is outlined with dashed segments, and the modulo index closes the
            // ring back to the first corner. Fewer than three corners, or an invalid area, skips
            // the outline.
            var ic = p.Alan.KullanilabilirAlan();
            if (ic.Gecerli && ic.Koseler.Count >= 3)
            {
                for (int i = 0; i < ic.Koseler.Count; i++)
                {
                    var a = ic.Koseler[i];
                    var b = ic.Koseler[(i + 1) % ic.Koseler.Count];
                    d.KesikCizgi(sz.PX(), a.X * MetreCm, a.Y * MetreCm, b.X * MetreCm, b.Y * MetreCm, 25);
                }
            }
        }
        // The raw area width is kept separately so the overall width dimension later measures the
        // site itself, not the bounds widened below.
        double alanMinX = minX, alanMaxX = maxX;
        // Çizim sınırları kullanılabilir alanı ve kolon işaretlerini de kapsayacak biçimde genişletilir.
        if (p.Alan.Var)
        {
            var s = p.Alan.KullanilabilirAlan();
            if (s.Gecerli)
                foreach (var k in s.Koseler)
                {
                    minX = Math.Min(minX, k.X * MetreCm); maxX = Math.Max(maxX, k.X * MetreCm);
                    minY = Math.Min(minY, k.Y * MetreCm); maxY = Math.Max(maxY, k.Y * MetreCm);
                }
            foreach (var c in p.Kolonlar)
            {
                // The margin matches the marker drawn later. Staged markers reach 12 units from
                // the centre; other columns reach the cross lines at 1.3 × radius. Example: a 0.60
                // m column has radius 30 cm and margin 39 cm.
                double km = c.Kademe > 0 ? 12d : c.CapM / 2d * MetreCm * 1.3;
                minX = Math.Min(minX, c.X * MetreCm - km); maxX = Math.Max(maxX, c.X * MetreCm + km);
                minY = Math.Min(minY, c.Y * MetreCm - km); maxY = Math.Max(maxY, c.Y * MetreCm + km);
            }
        }

        // yh is the base text height and scales with the plan denominator. Example: 1/100 gives 25
        // units, and 1/200 gives 50 units, so printed text keeps the same paper size.
        double yh = 2.5 * ph / 10d;
        foreach (Kolon c in p.Kolonlar)
        {
            double x = c.X * MetreCm, y = c.Y * MetreCm;
            // A positive stage draws a fixed-size symbol instead of the true diameter. Stage 1 is
            // a circle, stage 2 a square, and any higher stage a triangle, each on its own layer.
            if (c.Kademe > 0)
            {
                double b = 12d;
                switch (c.Kademe)
                {
                    case 1: d.Daire(sz.PY(), x, y, b); break;
                    case 2: d.Dikdortgen(sz.Py(), x - b, y - b, x + b, y + b); break;
                    default: d.Poligon(sz.PZ(), new[] { (x, y + b), (x - b, y - b), (x + b, y - b) }, true); break;
                }
            }
            else
            {
                // Unstaged columns get a filled disc slightly smaller than the true circle, the
                // circle itself, and a cross that overruns the circle by 30 %.
                double cizR = c.CapM / 2d * MetreCm;
                d.DoluDaire(sz.pa(), x, y, cizR * 0.92);
                d.Daire(sz.Px(), x, y, cizR);
                d.Cizgi(sz.Pz(), x - cizR * 1.3, y, x + cizR * 1.3, y);
                d.Cizgi(sz.Pz(), x, y - cizR * 1.3, x, y + cizR * 1.3);
            }
            if (p.Ayarlar.NumaralarSurekli)
            {
                // Numara yüksekliği kolon çapına göre sınırlanır; kademe işaretlerinde numara işaretin üstüne alınır.
                string noYazi = KolonEtiketi(p, c);
                // For true-size columns the number height is capped at 28 % of the diameter, so
                // small columns do not get oversized labels. Staged markers use 90 % of yh
                // instead.
                double noH = c.Kademe > 0 ? yh * 0.9 : Math.Min(yh, c.CapM * MetreCm * 0.28);
                double gby = c.CapM / 2d * MetreCm * 0.72 + noH * 0.35;
                double noX = x + gby;
                // The label sits to the upper right of a true-size column. For a staged marker it
                // is lifted so its middle lands 16 units above the centre, clearing the 12-unit
                // symbol.
                double noY = c.Kademe > 0 ? y + 16d - noH * 0.5 : y + gby;
                d.Metin(sz.pB(), noX, noY, noH, noYazi, 0, 0);
            }
        }

        // Only the first placement rule decides which grid is drawn and which diameter and spacing
        // appear in the title.
        YerlesimKurali? yk = p.Kurallar.FirstOrDefault();
        bool plandaIzgaraVar = false;
        // 1) Eksen-hizalı dikdörtgen dizilerde X ve Y aks ızgarası ile ölçü zincirleri.
        if (yk != null && p.Kolonlar.Count > 0 && Math.Abs(yk.AciDerece) < 1e-9
            && yk.Dogrultu == 0 && yk.Tip != YerlesimTipi.Ucgenleme)
        {
            // Column coordinates closer than half a diameter, and never less than 1 cm, are merged
            // into one axis position.
            double toleranscm = Math.Max(1d, yk.CapM * MetreCm / 2d);
            var ensler = Kumele(p.Kolonlar.Select(k => k.X * MetreCm), toleranscm);
            var boyunlar = Kumele(p.Kolonlar.Select(k => k.Y * MetreCm), toleranscm);
            // The grid is drawn only when both directions yield 2 to 60 axis positions. A single
            // row or a dense cloud gets no grid.
            if (ensler.Count >= 2 && ensler.Count <= 60 && boyunlar.Count >= 2 && boyunlar.Count <= 60)
            {
                plandaIzgaraVar = true;
                double rh = yh;
                // oy1 is the offset of the dimension chains, oz1 the end of the axis lines, and
                // bl1 the bubble radius. Each bubble centre is set one radius past the line end,
                // so the circle touches the line.
                double oy1 = 5.5 * yh, oz1 = oy1 + 4.5 * yh, bl1 = 1.9 * yh;
                for (int i = 0; i < ensler.Count; i++)
                {
                    double xg = ensler[i];
                    // Vertical axes run from below the lower dimension chain to the bubbles above
                    // the plan and are numbered from 1.
                    d.KesikCizgi(sz.Pz(), xg, minY - oy1 - 2 * yh, xg, maxY + oz1, 25);
                    d.Daire(sz.pA(), xg, maxY + oz1 + bl1, bl1);
                    d.MetinOrta(sz.pA(), xg, maxY + oz1 + bl1, yh * 1.2, (i + 1).ToString(kul));
                }
                for (int j = 0; j < boyunlar.Count; j++)
                {
                    double yg = boyunlar[j];
                    d.KesikCizgi(sz.Pz(), minX - oz1, yg, maxX + 2 * yh, yg, 25);
                    d.Daire(sz.pA(), minX - oz1 - bl1, yg, bl1);
                    // Horizontal axes carry letters from HarfEtiketi and end in bubbles to the
                    // left of the plan.
                    d.MetinOrta(sz.pA(), minX - oz1 - bl1, yg, yh * 1.2, HarfEtiketi(j));
                }
                double bolgeY = maxY + oy1;
                for (int i = 0; i < ensler.Count - 1; i++)
                    d.Olcu(sz.pE(), ensler[i], ensler[i + 1], bolgeY, yh, Sayi(ensler[i + 1] - ensler[i], sz.aK()) + sz.pG(), rh);
                double bolgeX = minX - oy1;
                for (int j = 0; j < boyunlar.Count - 1; j++)
                {
                    double ya = boyunlar[j], yb = boyunlar[j + 1];
                    d.Cizgi(sz.pE(), bolgeX, ya, bolgeX, yb);
                    d.Cizgi(sz.pE(), bolgeX - yh / 2, ya, bolgeX + yh / 2, ya);
                    d.Cizgi(sz.pE(), bolgeX - yh / 2, yb, bolgeX + yh / 2, yb);
                    d.Metin(sz.pE(), bolgeX - yh * 0.6, (ya + yb) / 2, rh, Sayi(yb - ya, sz.aK()) + sz.pG(), 1, 90);
                }
            }
        }
        // 2) Üçgen (şaşırtmalı) yerleşimde hat ızgarası ve temsilî diyagonal ölçüler.
        bool ucgenIzgara = yk != null && p.Kolonlar.Count > 0 && !plandaIzgaraVar
            && Math.Abs(yk.AciDerece) < 1e-9 && yk.Dogrultu == 0
            && yk.Tip == YerlesimTipi.Ucgenleme;
        // The triangular grid is tried only when the rectangular grid was not drawn. Its result
        // also decides where the title goes.
        if (ucgenIzgara)
            plandaIzgaraVar = UcgenIzgarasi(d, p, yk!, minX, maxX, minY, maxY, yh);

        // 3) Alan genişliği ölçüsü ve plan başlığı.
        if (yk != null && p.Kolonlar.Count > 0)
        {
            // The spacing shown in the title is the triangle side for triangular layouts and the X
            // spacing otherwise.
            double adimYatayCev = yk.Tip == YerlesimTipi.Ucgenleme ? yk.UcgenKenariM * MetreCm : yk.AralikXM * MetreCm;
            // The width is written in metres, from the raw area extent kept earlier, one yh below
            // the lower dimension row.
            d.Olcu(sz.pE(), alanMinX, alanMaxX, minY - 3 * yh, yh, Sayi((alanMaxX - alanMinX) / MetreCm, sz.I()) + sz.hm(), yh);
            // With a grid, the bubbles reach maxY + 13.8 yh (oz1 + 2 × bl1), so the title moves up
            // to 17 yh to clear them.
            double baslikY = plandaIzgaraVar ? maxY + 17d * yh : maxY + 4.5 * yh;
            d.Metin(sz.pd(), minX, baslikY, yh * 1.4,
                $"{QuadeLin.Ortak.OrtakDil.Metin(YontemAdlari.Ad(p.Yontem))}{sz.pg()}{Sayi(yk.CapM * MetreCm, sz.h())}{sz.pH()}{sz.ph()}{Sayi(adimYatayCev, sz.aK())}{sz.pH()}{p.Kolonlar.Count}{sz.pI()}", 0, 0);
            d.Metin(sz.pd(), minX, baslikY - 2.2 * yh, yh * 1.2, StandartOlcek.Metin(ph), 0, 0);
        }

        // 4) Kesit: planın sağında, kesit ölçeğinde.
        KesitSahnesi sahne = KesitKurucu.Kur(p);
        // The local functions below capture kesitSolX and kesitAltY as variables. They use the
        // values assigned inside the if block, not the zeros set here.
        double kesitSolX = 0, kesitAltY = 0;
        double KesitX(double m) => kesitSolX + (m - sahne.SolM) * MetreCm * kx;
        double KesitY(double kot) => kesitAltY + (kot - sahne.AltKotM) * MetreCm * kx;
        // This is a fallback right edge for the note panels when there is no section. With a
        // section it is replaced by the section's right edge.
        double sagX = maxX + (maxX - minX) * 0.25;
        if (sahne.Var)
        {
            // The section starts a quarter of the plan width to the right of the plan and shares
            // the plan's lowest Y.
            kesitSolX = maxX + (maxX - minX) * 0.25;
            kesitAltY = minY;
            sagX = KesitX(sahne.SagM);
            // The first foundation rectangle sets the excavation box, the fill extent and the wall
            // positions. All Kolon rectangles are collected once for the later steps.
            KesitDikdortgeni? altTemel = sahne.Dikdortgenler.FirstOrDefault(o => o.Tur == KesitOgesiTuru.Temel);
            List<KesitDikdortgeni> kolonlar = sahne.Dikdortgenler.Where(o => o.Tur == KesitOgesiTuru.Kolon).ToList();
            double temelX1 = 0, temelX2 = 0, temelYUst = 0, temelYAlt = 0;
            // NaN marks that no excavation box exists. Later checks test kaziX1 for NaN instead of
            // using a separate flag.
            double kaziX1 = double.NaN, kaziX2 = double.NaN;
            double kaziAlt = 0, kaziUst = 0;
            if (altTemel != null)
            {
                temelX1 = KesitX(altTemel.X1);
                temelX2 = KesitX(altTemel.X2);
                temelYUst = KesitY(altTemel.UstKotM);
                temelYAlt = KesitY(altTemel.AltKotM);
                kaziX1 = altTemel.X1; kaziX2 = altTemel.X2;
                // The excavation bottom drops by the fill thickness when fill is present. Its top
                // is the higher of the ground level and the foundation top.
                kaziAlt = altTemel.AltKotM - (p.Temel.DolguVar ? p.Temel.DolguKalinligiM : 0d);
                kaziUst = Math.Max(p.Temel.AraziKotuM, altTemel.UstKotM);
            }
            (double, double, double, double)? kazi = null;
            if (!double.IsNaN(kaziX1))
                kazi = (kaziX1, kaziX2, kaziAlt, kaziUst);
            // Soil layers, water and soil hatching are drawn first. Both the excavation box and
            // every column are passed as boxes to keep clear of soil hatching.
            ZeminKesitiCiz(d, p, sahne, KesitX, KesitY, yh, kazi, kolonlar);

            foreach (KesitDikdortgeni o in sahne.Dikdortgenler)
            {
                // Soil-layer rectangles were already drawn by ZeminKesitiCiz, so they are skipped
                // here.
                if (o.Tur == KesitOgesiTuru.Tabaka)
                    continue;
                // Columns, empty bores and every other element each use a different layer.
                string katman = o.Tur == KesitOgesiTuru.Kolon ? sz.Px() : o.Tur == KesitOgesiTuru.BosDelgi ? sz.PX() : sz.pe();
                d.Dikdortgen(katman, KesitX(o.X1), KesitY(o.AltKotM), KesitX(o.X2), KesitY(o.UstKotM));
                if (!string.IsNullOrWhiteSpace(o.Etiket) && o.Tur != KesitOgesiTuru.Kolon && o.Tur != KesitOgesiTuru.Dolgu)
                    d.Metin(sz.pd(), KesitX(o.X1) + yh, KesitY(o.UstKotM) - 2 * yh, yh, KesitEtiketi(p, o), 0, 0);
                if (o.Tur == KesitOgesiTuru.Temel)
                {
                    // Foundation hatching scales with a third of its drawn height, with a minimum
                    // of 12. Direction 1 selects the 0° angle.
                    BetonTaramasi(d, sz.pb(), temelX1, temelYAlt, temelX2, temelYUst, Math.Max(12d, (temelYUst - temelYAlt) / 3d), 1);
                }
                else if (o.Tur == KesitOgesiTuru.Kolon)
                {
                    // Stone columns get gravel hatching. Other methods get concrete hatching at
                    // 90°, scaled to half the drawn width with a minimum of 8.
                    if (p.Yontem == IyilestirmeYontemi.TasKolon)
                        CakilTaramasi(d, sz.pa(), KesitX(o.X1), KesitY(o.AltKotM), KesitX(o.X2), KesitY(o.UstKotM));
                    else
                        BetonTaramasi(d, sz.pa(), KesitX(o.X1), KesitY(o.AltKotM), KesitX(o.X2), KesitY(o.UstKotM),
                            Math.Max(8d, (KesitX(o.X2) - KesitX(o.X1)) / 2.5), -1);
                }
            }
            foreach (KesitCizgisi cz in sahne.Cizgiler)
            {
                // Ground and water lines are skipped here because ZeminKesitiCiz already drew the
                // surface and water level.
                if (cz.Tur is KesitOgesiTuru.AraziCizgisi or KesitOgesiTuru.SuCizgisi)
                    continue;
                string katman = cz.Tur == KesitOgesiTuru.BosDelgi ? sz.PX() : sz.pe();
                // A horizontal line whose level lies strictly inside the excavation's vertical
                // range is cut around the excavation's X range, so it does not cross the open pit.
                if (Math.Abs(cz.Kot1M - cz.Kot2M) < 1e-9 && !double.IsNaN(kaziX1)
                    && cz.Kot1M > kaziAlt + 1e-9 && cz.Kot1M < kaziUst + 1e-9)
                {
                    foreach (var (a1, b1) in AralikCikar(cz.X1, cz.X2, kaziX1, kaziX2))
                        d.Cizgi(katman, KesitX(a1), KesitY(cz.Kot1M), KesitX(b1), KesitY(cz.Kot2M));
                    continue;
                }
                d.Cizgi(katman, KesitX(cz.X1), KesitY(cz.Kot1M), KesitX(cz.X2), KesitY(cz.Kot2M));
            }
            foreach ((double yx, double ykot, string yazi) in sahne.Yazilar)
                d.Metin(sz.pd(), KesitX(yx), KesitY(ykot), yh, yazi, 0, 0);

            if (altTemel != null)
            {
                // With a basement the wall height comes from storey count × storey height above
                // the foundation top. Without one it is the higher of ground level and foundation
                // top.
                double bodrumTavanMSeviye = p.Temel.BodrumVar
                    ? p.Temel.TemelUstKotuM + p.Temel.BodrumKatAdedi * p.Temel.BodrumKatYuksekligiM
                    : Math.Max(p.Temel.AraziKotuM, p.Temel.TemelUstKotuM);
                // The wall top is clipped to the top of the section scene.
                double bodrumTavanKesitKot = KesitY(Math.Min(bodrumTavanMSeviye, sahne.UstKotM));
                // The side walls are 30 cm thick, scaled by kx like the rest of the section.
                double birinciKatDuvarH = 30d * kx;
                KesitDikdortgeni? birincisi = p.Temel.BodrumVar
                    ? sahne.Dikdortgenler.FirstOrDefault(o => o.Tur == KesitOgesiTuru.Bodrum) : null;
                // Walls follow the first basement rectangle when there is one; otherwise they
                // follow the foundation edges.
                double birinciX1 = birincisi != null ? KesitX(birincisi.X1) : temelX1;
                double birinciX2 = birincisi != null ? KesitX(birincisi.X2) : temelX2;
                // Two walls are drawn: one starting at the left edge and one ending at the right
                // edge. Both are skipped when the wall top is not above the foundation top.
                foreach (double dx in new[] { birinciX1, birinciX2 - birinciKatDuvarH })
                {
                    if (bodrumTavanKesitKot <= temelYUst + 1e-6)
                        break;
                    d.Dikdortgen(sz.pC(), dx, temelYUst, dx + birinciKatDuvarH, bodrumTavanKesitKot);
                    BetonTaramasi(d, sz.pb(), dx, temelYUst, dx + birinciKatDuvarH, bodrumTavanKesitKot, 18, 1);
                }
            }
            if (p.Temel.DolguVar && altTemel != null)
            {
                // dy is the drawn level of the fill bottom, one fill thickness below the
                // foundation base.
                double dy = KesitY(p.Temel.TemelAltKotuM - p.Temel.DolguKalinligiM);
                bool dolaraliTabaka = p.Temel.DolguYerlesim == DolguYerlesimi.JetlerArasinda;
                d.Dikdortgen(sz.pc(), temelX1, dy, temelX2, temelYAlt);
                // Kolonlar arasına serilen dolgu, kolonların kapladığı aralıklar çıkarılarak taranır.
                if (dolaraliTabaka)
                {
                    // Each column's X range is cut out of the open fill windows in turn. Example:
                    // a window 0–100 with columns at 20–30 and 60–70 leaves 0–20, 30–60 and
                    // 70–100.
                    var pencereler = new List<(double, double)> { (temelX1, temelX2) };
                    foreach (var o in kolonlar)
                    {
                        double x1 = KesitX(o.X1), x2 = KesitX(o.X2);
                        var yeni = new List<(double, double)>();
                        foreach (var (a2, b2) in pencereler)
                            yeni.AddRange(AraliklariCikar(a2, b2, x1, x2));
                        pencereler = yeni;
                    }
                    foreach (var (a3, b3) in pencereler)
                        d.Tarama(sz.pc(), a3, dy, b3, temelYAlt, sz.PI(), 200, 0);
                }
                else
                {
                    d.Tarama(sz.pc(), temelX1, dy, temelX2, temelYAlt, sz.PI(), 200, 0);
                }
                if (p.Temel.GeogridVar)
                {
                    // At least one geogrid layer is drawn, and layers are spaced evenly inside the
                    // fill. Example: 2 layers in a 60-unit fill sit at 20 and 40.
                    int katAdet = Math.Max(1, p.Temel.GeogridKatAdedi);
                    double adim = (temelYAlt - dy) / (katAdet + 1d);
                    for (int i = 1; i <= katAdet; i++)
                    {
                        double gy = dy + adim * i;
                        d.Cizgi(sz.pi(), temelX1, gy, temelX2, gy);
                        // Tick spacing is a fortieth of the foundation width, but never less than
                        // 1.2 yh.
                        double gAras = Math.Max(yh * 1.2, (temelX2 - temelX1) / 40d);
                        for (double gx = temelX1 + gAras / 2; gx < temelX2; gx += gAras)
                            d.Cizgi(sz.pi(), gx, gy - yh * 0.25, gx, gy + yh * 0.25);
                    }
                }
                // The fill thickness is converted from metres to centimetres for the first label
                // line. Its ending depends on whether fill lies between the columns.
                string gozelgi1 = sz.pJ() + Sayi(p.Temel.DolguKalinligiM * 100d, sz.aK()) + sz.dQ()
                    + (dolaraliTabaka ? sz.pK() : sz.pj());
                string gozelgi2 = sz.pk();
                // Absent geotextile or geogrid parts are dropped before joining, so no stray
                // separators appear. An empty result suppresses the second line.
                string gozelgi3 = string.Join(gozelgi2, new[]
                {
                    p.Temel.GeotekstilVar ? sz.pL() + Sayi(p.Temel.GeotekstilCekmeKnM, sz.aK()) + sz.pl() : sz.i(),
                    p.Temel.GeogridVar ? $"{Math.Max(1, p.Temel.GeogridKatAdedi)}{sz.pM()}{Sayi(p.Temel.GeogridCekmeKnM, sz.aK())}{sz.pm()}" : sz.i()
                }.Where(i => i.Length > 0));
                double dolgoYaziOrta = (dy + temelYAlt) / 2;
                // Both fill labels are centred on the fill's mid-height and placed one yh left of
                // the section, with alignment code 2.
                d.Metin(sz.pd(), kesitSolX - yh, dolgoYaziOrta + 0.2 * yh, yh, gozelgi1, 2, 0d);
                if (gozelgi3.Length > 0)
                    d.Metin(sz.pd(), kesitSolX - yh, dolgoYaziOrta - 1.4 * yh, yh, gozelgi3, 2, 0d);
            }

            if (kolonlar.Count >= 2)
            {
                // Column centres are sorted by X before the chain is built. Dividing by kx turns
                // each drawn spacing back into plan centimetres.
                List<double> ortaX = kolonlar.Select(o => (KesitX(o.X1) + KesitX(o.X2)) / 2).OrderBy(xx => xx).ToList();
                // The chain sits 4 yh below the deepest column bottom.
                double gy = kolonlar.Min(o => KesitY(o.AltKotM)) - 4 * yh;
                for (int i = 0; i < ortaX.Count - 1; i++)
                    d.Olcu(sz.pE(), ortaX[i], ortaX[i + 1], gy, yh,
                    Sayi((ortaX[i + 1] - ortaX[i]) / kx, sz.aK()) ?? sz.i(), yh * 1.4);
                d.Metin(sz.pE(), ortaX[0], gy - 3 * yh, yh * 1.2, sz.pN(), 0, 0);
            }
            if (altTemel != null)
            {
                // The level list starts with foundation top and base. Fill bottom, column top and
                // bottom, and ground level are added when they apply.
                var etiketler = new List<(double kotM, string metin)>
                {
                    (p.Temel.TemelUstKotuM, QuadeLin.Ortak.OrtakDil.Metin(sz.pn())),
                    (p.Temel.TemelAltKotuM, QuadeLin.Ortak.OrtakDil.Metin(sz.pO()))
                };
                if (p.Temel.DolguVar) etiketler.Add((p.Temel.TemelAltKotuM - p.Temel.DolguKalinligiM, QuadeLin.Ortak.OrtakDil.Metin(sz.po())));
                if (kolonlar.Count > 0)
                {
                    etiketler.Add((kolonlar.Max(o => o.UstKotM), QuadeLin.Ortak.OrtakDil.Metin(sz.pP())));
                    etiketler.Add((kolonlar.Min(o => o.AltKotM), QuadeLin.Ortak.OrtakDil.Metin(sz.pp())));
                }
                etiketler.Add((p.Temel.AraziKotuM, QuadeLin.Ortak.OrtakDil.Metin(sz.pQ())));
                var yerlestirilen = new List<(double kotM, string metin)>();
                // Labels are sorted from the highest level down. Labels at exactly the same level
                // are merged into one line, joined by a separator.
                foreach (var e in etiketler.OrderByDescending(v => v.kotM))
                {
                    var onceki = yerlestirilen.Count > 0 ? yerlestirilen[^1] : default;
                    if (yerlestirilen.Count > 0 && Math.Abs(onceki.kotM - e.kotM) < 1e-6)
                        yerlestirilen[^1] = (onceki.kotM, onceki.metin + sz.cG() + e.metin);
                    else
                        yerlestirilen.Add(e);
                }
                // Labels go just right of the section's right edge, and lblKol is the minimum
                // vertical gap between two labels.
                double lblX = sagX + yh, lblKol = yh * 1.6;
                var lblY = yerlestirilen.Select(e => KesitY(e.kotM)).ToList();
                var lblYProje = new List<double>(lblY);
                // Birbirine çok yakın etiketler aşağı doğru kaydırılır.
                for (int i = 1; i < lblYProje.Count; i++)
                    if (lblYProje[i - 1] - lblYProje[i] < lblKol)
                        lblYProje[i] = lblYProje[i - 1] - lblKol;
                for (int i = 0; i < yerlestirilen.Count; i++)
                {
                    // The leader line and the triangle marker stay at the true level. Only the
                    // text moves.
                    double kotProje = lblY[i];
                    d.Cizgi(sz.pE(), sagX, kotProje, lblX + 2.2 * yh, kotProje);
                    d.Cizgi(sz.pE(), lblX + 0.9 * yh, kotProje,
                        lblX + 1.5 * yh, kotProje + 0.9 * yh);
                    d.Cizgi(sz.pE(), lblX + 1.5 * yh, kotProje + 0.9 * yh,
                        lblX + 2.1 * yh, kotProje);
                    // When a label was shifted, a slanted line links the marker to the moved text.
                    if (Math.Abs(lblYProje[i] - kotProje) > 1e-6)
                        d.Cizgi(sz.pE(), lblX + 2.2 * yh, kotProje, lblX + 2.6 * yh, lblYProje[i]);
                    d.Metin(sz.pd(), lblX + 2.7 * yh, lblYProje[i] - 0.3 * yh, yh,
                        GoreliKot(p, yerlestirilen[i].kotM) + sz.pq() + yerlestirilen[i].metin, 0, 0);
                }
            }
            // Title, scale text and datum note are stacked above the section top, at 4.2, 2 and
            // 0.2 yh.
            d.Metin(sz.pd(), kesitSolX, KesitY(sahne.UstKotM) + 4.2 * yh,
                yh * 1.4, sz.pR(), 0, 0);
            d.Metin(sz.pd(), kesitSolX, KesitY(sahne.UstKotM) + 2 * yh, yh * 1.2, StandartOlcek.Metin(kesitPay), 0, 0);
            d.Metin(sz.pd(), kesitSolX, KesitY(sahne.UstKotM) + 0.2 * yh, yh, DatumMetni(p), 0, 0);
        }

        // 5) Genel notlar, malzeme özeti, kimlik kartı ve antet.
        double notX = sagX + 30d * yh;
        // The notes start 30 yh right of the section, or right of the plan fallback, and the panel
        // returns its lowest text level.
        double notAltY = GenelNotlar(d, p, notX, maxY, yh);
        // The material table goes below whichever is lower, the plan or the notes.
        MalzemeOzeti(d, p, notX, Math.Min(minY - 3 * yh, notAltY - 4 * yh), yh);
        // The identity card sits below the plan at the section's left X.
        KimlikKarti(d, p, maxX + (maxX - minX) * 0.25, minY - 3 * yh, yh, ph, kesitPay);
        // The frame is added only after all content, because AntetCiz reads the writer's extents.
        AntetCiz(d, p, ph, kesitPay);
        return d.Uret();
    }

    /// <summary>Kesitteki zemin tabakalarını, su seviyesini ve kazı/kolon dışı taramayı ortak zemin kesiti çizicisiyle çizer.</summary>
    private static void ZeminKesitiCiz(DxfYazici d, ProjeModeli p, KesitSahnesi sahne, Func<double, double> kesitX,
        Func<double, double> kesitY, double yh, (double, double, double, double)? kazi, IReadOnlyList<KesitDikdortgeni> kolonlar)
    {
        // birim is the drawing length of one paper millimetre. Example: plan 1/100 gives yh = 25
        // and birim = 10.
        double birim = yh / 2.5;
        List<ZeminTabakaCizimi> tabakalar = sahne.Dikdortgenler
            .Where(o => o.Tur == KesitOgesiTuru.Tabaka)
            .Select(o =>
            {
                // Layer labels are cut at the first separator, so only the name before it reaches
                // the shared drawer. Position 0 is left uncut.
                string ad = o.Etiket;
                int ayrac = ad.IndexOf(sz.hi(), StringComparison.Ordinal);
                if (ayrac > 0) ad = ad.Substring(0, ayrac);
                return new ZeminTabakaCizimi(ad, o.UstKotM, o.AltKotM, SinifDeseni((ZeminSinifi)o.Sinif));
            })
            .ToList();
        var haricKutular = new List<(double, double, double, double)>();
        // Box X values are converted to drawing units, but levels stay in metres. The input
        // converts levels itself through KotY.
        if (kazi is { } k)
            haricKutular.Add((kesitX(k.Item1), kesitX(k.Item2), k.Item3, k.Item4));
        foreach (KesitDikdortgeni o in kolonlar)
            haricKutular.Add((kesitX(o.X1), kesitX(o.X2), o.AltKotM, o.UstKotM));

        // SuKotu is NaN when there is no groundwater, and the surface text is always empty. Each
        // label routes levels through GoreliKot, so the section shows the same relative levels as
        // the rest of the sheet.
        OrtakZeminKesiti.Ciz(new KesitYuzeyi(d), new ZeminKesitiGirdisi
        {
            XSol = kesitX(sahne.SolM),
            XSag = kesitX(sahne.SagM),
            KotY = kesitY,
            ZeminUstKot = p.Temel.AraziKotuM,
            AltKot = sahne.AltKotM,
            Tabakalar = tabakalar,
            HaricKutular = haricKutular,
            SuKotu = p.Zemin.SuVar ? p.Zemin.SuKotuM : double.NaN,
            Birim = birim,
            YaziYuksekligi = 2.2 * birim,
            TaramaOlcegi = 9 * birim,
            KatmanTarama = sz.pr(),
            KatmanOlcu = sz.pS(),
            KatmanYazi = sz.ps(),
            KatmanSu = sz.pT(),
            KotMetni = kot => GoreliKot(p, kot),
            YuzeyMetni = _ => string.Empty,
            TabakaMetni = t => QuadeLin.Ortak.OrtakDil.K(sz.rl(), t.Ad, GoreliKot(p, t.AltKot)),
            SuMetni = su => QuadeLin.Ortak.OrtakDil.K(sz.rM(), GoreliKot(p, su))
        });
    }

    /// <summary>Beton taraması; yön pozitifse yatay, değilse düşey desen.</summary>
    private static void BetonTaramasi(DxfYazici d, string katman, double x1, double y1, double x2, double y2, double olcek, int yon)
    {
        // Zero-width, zero-height or inverted boxes are skipped, so no empty hatch is written.
        if (x2 <= x1 || y2 <= y1)
            return;
        // The requested scale is floored at 1 and multiplied by 8. A positive direction gives a 0°
        // angle; zero or negative gives 90°.
        d.Tarama(katman, x1, y1, x2, y2, sz.Ph(), Math.Max(1d, olcek) * 8d, yon > 0 ? 0 : 90);
    }

    /// <summary>Taş kolonlar için çakıl taraması.</summary>
    private static void CakilTaramasi(DxfYazici d, string katman, double x1, double y1, double x2, double y2)
    {
        if (x2 <= x1 || y2 <= y1)
            return;
        // Gravel hatch scale follows the box width divided by 2.2, with a minimum of 18. Example:
        // a 66-unit column gives 30.
        d.Tarama(katman, x1, y1, x2, y2, sz.Pi(), Math.Max(18d, (x2 - x1) / 2.2), 0d);
    }

    /// <summary>
    /// The number format depends on whether the project has more than 99 columns. The prefix comes
    /// from the column's own method, not the project's.
    /// </summary>
    public static string KolonEtiketi(ProjeModeli p, Kolon k)
        => KolonOneki(k.Yontem) + k.No.ToString(p.Kolonlar.Count > 99 ? sz.pU() : sz.pt(), kul);

    private static string KolonOneki(IyilestirmeYontemi y) => y switch
    {
        IyilestirmeYontemi.JetGrout => sz.pu(),
        IyilestirmeYontemi.Dsm => sz.Gg(),
        IyilestirmeYontemi.TasKolon => sz.pV(),
        _ => sz.Pa()
    };

    /// <summary>[x1, x2] aralığından [k1, k2] aralığını çıkarır, kalan parçaları verir.</summary>
    public static IEnumerable<(double, double)> AralikCikar(double x1, double x2, double k1, double k2)
    {
        // Cases: with no overlap, including touching ends, the whole range is returned. Otherwise
        // the uncovered left and right parts are returned. Example: [0,10] minus [3,5] gives (0,3)
        // and (5,10); minus [-2,4] gives (4,10); minus [0,10] gives nothing.
        if (k2 <= x1 || k1 >= x2)
        {
            yield return (x1, x2);
            yield break;
        }
        if (k1 > x1)
            yield return (x1, k1);
        if (k2 < x2)
            yield return (k2, x2);
    }

    private static IEnumerable<(double, double)> AraliklariCikar(double x1, double x2, double k1, double k2)
        => AralikCikar(x1, x2, k1, k2);

    /// <summary>Üçgen yerleşimde kolonları Y hatlarına gruplar, hat ve sütun akslarını, ölçü zincirlerini
    /// ve birkaç temsilî diyagonal ölçüyü çizer. Çizildiyse true döner.</summary>
    private static bool UcgenIzgarasi(DxfYazici d, ProjeModeli p, YerlesimKurali yk, double minX, double maxX,
        double minY, double maxY, double yh)
    {
        // h is the triangle side in centimetres. Columns whose Y lies within a quarter side of a
        // row's first Y join that row.
        double h = yk.UcgenKenariM * MetreCm;
        double toleran = Math.Max(1d, h * 0.25);
        var ens = p.Kolonlar.OrderBy(k => k.Y).ToList();
        var hatlar = new List<(double Yatik, List<double> Ensler)>();
        foreach (var k in ens)
        {
            // Each row keeps the Y of its first column, and later columns are compared with that
            // Y, not with the previous column. Example: side 150 cm gives a 37.5 cm tolerance.
            if (hatlar.Count > 0 && k.Y * MetreCm - hatlar[^1].Yatik <= toleran)
                hatlar[^1].Ensler.Add(k.X * MetreCm);
            else
                hatlar.Add((k.Y * MetreCm, new List<double> { k.X * MetreCm }));
        }
        // Fewer than 2 or more than 60 rows draws nothing and returns false.
        if (hatlar.Count < 2 || hatlar.Count > 60)
            return false;
        // X values in each row are sorted so the middle element used for the diagonals is the
        // median column.
        foreach (var h2 in hatlar)
            h2.Ensler.Sort();
        double rh = yh;
        double oy5 = 5.5 * yh, oz5 = oy5 + 4.5 * yh, bl5 = 1.9 * yh;
        for (int i = 0; i < hatlar.Count; i++)
        {
            double yatik = hatlar[i].Yatik;
            // Row axes are drawn with dash step 0, unlike the 25 used for the rectangular grid.
            // Their letter bubbles sit left of the plan.
            d.KesikCizgi(sz.Pz(), minX - oz5, yatik, maxX + 2 * yh, yatik, 0);
            d.Daire(sz.pA(), minX - oz5 - bl5, yatik, bl5);
            d.MetinOrta(sz.pA(), minX - oz5 - bl5, yatik, yh * 1.2, HarfEtiketi(i));
        }
        double ayak = minX - oy5;
        for (int i = 0; i < hatlar.Count - 1; i++)
        {
            double a = hatlar[i].Yatik, b = hatlar[i + 1].Yatik;
            d.Cizgi(sz.pE(), ayak, a, ayak, b);
            d.Cizgi(sz.pE(), ayak - yh / 2, a, ayak + yh / 2, a);
            d.Cizgi(sz.pE(), ayak - yh / 2, b, ayak + yh / 2, b);
            // Row spacings form a vertical chain left of the plan, with the text at 90°, as in the
            // rectangular grid.
            d.Metin(sz.pE(), ayak - yh * 0.6, (a + b) / 2, rh, Sayi(b - a, sz.aK()) + sz.pG(), 1, 90);
        }
        double ep = maxY + oy5;
        // Column axes use a finer clustering, a tenth of the side with a minimum of 1 cm, because
        // staggered rows put columns at intermediate X positions.
        var kolX = Kumele(p.Kolonlar.Select(k => k.X * MetreCm), Math.Max(1d, h * 0.1));
        // More than 90 column axes returns false, so the caller places the title as if no grid
        // were drawn.
        if (kolX.Count > 90)
            return false;
        for (int i = 0; i < kolX.Count; i++)
        {
            double x = kolX[i];
            d.KesikCizgi(sz.Pz(), x, minY - 2 * yh, x, ep + 2 * yh, 0);
            d.Daire(sz.pA(), x, ep + 2 * yh + bl5, bl5);
            d.MetinOrta(sz.pA(), x, ep + 2 * yh + bl5, yh * 1.2, (i + 1).ToString());
        }
        for (int i = 0; i < kolX.Count - 1; i++)
            d.Olcu(sz.pE(), kolX[i], kolX[i + 1], ep, yh, Sayi(kolX[i + 1] - kolX[i], sz.aK()) + sz.pG(), rh);

        // Up to four row pairs are sampled at fixed fractions of the row count. Example: 5 rows
        // give indices 0, 1, 2, 3; 2 rows give 0 only, after duplicates are removed.
        var tani = new[] { 0.18, 0.45, 0.72, 0.92 }.Select(v => (int)(v * (hatlar.Count - 1))).Distinct().Take(4).ToList();
        for (int i = 0; i < tani.Count; i++)
        {
            int bi = tani[i];
            if (bi + 1 >= hatlar.Count)
                continue;
            var a = hatlar[bi];
            var b = hatlar[bi + 1];
            if (a.Ensler.Count == 0 || b.Ensler.Count == 0)
                continue;
            // The diagonal starts at the median column of the lower row.
            double ax = a.Ensler[a.Ensler.Count / 2];
            // The preferred direction alternates right and left between samples. If the upper row
            // has no column on that side, the nearest column at any different X is used.
            int yon = (i % 2 == 0) ? 1 : -1;
            var aday = b.Ensler.Where(x => Math.Sign(x - ax) == yon).ToList();
            if (aday.Count == 0)
                aday = b.Ensler.Where(x => Math.Abs(x - ax) > 1e-6).ToList();
            if (aday.Count == 0)
                continue;
            double bx = aday.OrderBy(x => Math.Abs(x - ax)).First();
            // The distance is the true slanted centre-to-centre length, drawn as an aligned
            // dimension offset by 2.4 yh.
            double dist = Math.Sqrt((bx - ax) * (bx - ax) + (b.Yatik - a.Yatik) * (b.Yatik - a.Yatik));
            d.OlcuHizali(sz.pE(), ax, a.Yatik, bx, b.Yatik, 2.4 * yh, Sayi(dist, sz.aK()) + sz.pG(), rh);
        }
        // True tells the caller that a grid exists, which lifts the plan title above the bubbles.
        return true;
    }

    /// <summary>Değerleri sıralar, aralarındaki fark <paramref name="kk"/> değerini aşmayanları bir kümede
    /// toplar ve her kümenin ortalamasını döner.</summary>
    private static List<double> Kumele(IEnumerable<double> ens, double kk)
    {
        var sir = ens.OrderBy(xx => xx).ToList();
        var kog = new List<List<double>>();
        foreach (double e in sir)
        {
            // Each value is compared with the last member of the open group. A chain of close
            // values can therefore span more than kk in total. Example: 0, 0.5, 300, 301 with kk =
            // 1 give 0.25 and 300.5.
            if (kog.Count > 0 && e - kog[^1][^1] <= kk)
                kog[^1].Add(e);
            else
                kog.Add(new List<double> { e });
        }
        return kog.Select(bag => bag.Average()).ToList();
    }

    /// <summary>Sıra numarasını harf etiketine çevirir (A, B, …, Z, AA, AB, …).</summary>
    private static string HarfEtiketi(int f) => f >= 26 ? $"{(char)('A' + f / 26 - 1)}{(char)('A' + f % 26)}" : ((char)('A' + f)).ToString();

    /// <summary>Malzeme metrajı özet tablosu.</summary>
    private static void MalzemeOzeti(DxfYazici d, ProjeModeli p, double x, double y, double yh)
    {
        // When the quantities could not be computed, the table shows one row with the first note,
        // or a fixed text if there are no notes.
        ZeminIyilestirme.Iyilestirme.MalzemeSonucu m = ZeminIyilestirme.Iyilestirme.MalzemeMetraji.Hesapla(p);
        var satirlar = new List<(string, string)>();
        if (!m.Hesaplandi)
            satirlar.Add((sz.pv(), m.Notlar.Count > 0 ? m.Notlar[0] : sz.pW()));
        else
        {
            YerlesimKurali? k = p.Kurallar.FirstOrDefault();
            satirlar.Add((sz.C(), YontemAdlari.Ad(p.Yontem)));
            if (k is not null) satirlar.Add((sz.pw(), $"{sz.pX()}{(k.CapM * MetreCm).ToString(sz.h())}{sz.px()}"));
            satirlar.Add((sz.Z(), $"{p.Kolonlar.Count}{sz.pI()}"));
            satirlar.Add((sz.aA(), $"{Sayi(p.ToplamImalatBoyuM, sz.h())}{sz.hm()}"));
            // Drilled length gets its own row only when it exceeds the produced length.
            if (p.ToplamDelgiBoyuM > p.ToplamImalatBoyuM + 1e-9)
                satirlar.Add((sz.pY(), $"{Sayi(p.ToplamDelgiBoyuM, sz.h())}{sz.hm()}"));
            satirlar.Add((sz.ab(), $"{Sayi(m.KolonHacmiM3, sz.h())}{sz.py()}"));
            // This row's label carries the waste percentage, and its value is the volume including
            // waste.
            satirlar.Add(($"{sz.pZ()}{Sayi(p.Ayarlar.FireYuzdesi, sz.h())}{sz.fJ()}", $"{Sayi(m.FireliHacimM3, sz.h())}{sz.py()}"));
            if (m.CimentoTon > 1e-9) satirlar.Add((sz.aE(), $"{Sayi(m.CimentoTon, sz.h())}{sz.pz()}"));
            if (m.SuM3 > 1e-9) satirlar.Add((sz.aF(), $"{Sayi(m.SuM3, sz.h())}{sz.py()}"));
            if (m.SerbetM3 > 1e-9) satirlar.Add((sz.af(), $"{Sayi(m.SerbetM3, sz.h())}{sz.py()}"));
            if (m.CakilGevsekM3 > 1e-9) satirlar.Add((sz.aG(), $"{Sayi(m.CakilGevsekM3, sz.h())}{sz.py()}"));
            if (m.CakilTon > 1e-9) satirlar.Add((sz.ag(), $"{Sayi(m.CakilTon, sz.h())}{sz.pz()}"));
            // A grout row is added for each stage with a nonzero volume, numbered from 1.
            for (int kd = 0; kd < m.KademeSerbetM3.Length; kd++)
                if (m.KademeSerbetM3[kd] > 1e-9)
                    satirlar.Add(($"{kd + 1}{sz.QA()}", $"{Sayi(m.KademeSerbetM3[kd], sz.h())}{sz.py()}"));
        }

        double genislik = 46d * yh, degerX = 26d * yh, satirH = 2.4 * yh, baslikH = 3d * yh;
        // Table height is one header band plus one band per row, so it grows with the number of
        // material rows present.
        double h = satirlar.Count * satirH + baslikH;
        d.Dikdortgen(sz.pF(), x, y - h, x + genislik, y);
        d.Cizgi(sz.pF(), x, y - baslikH, x + genislik, y - baslikH);
        d.Metin(sz.pF(), x + yh, y - baslikH + yh * 0.7, yh * 1.3, sz.Qa(), 0, 0);
        // sy steps down one row per entry. Each row's text sits 0.6 yh above that row's bottom
        // line.
        double sy = y - baslikH;
        foreach ((string ad, string deger) in satirlar)
        {
            sy -= satirH;
            d.Cizgi(sz.pF(), x, sy, x + genislik, sy);
            d.Metin(sz.pF(), x + yh, sy + yh * 0.6, yh, ad, 0, 0);
            d.Metin(sz.pF(), x + degerX, sy + yh * 0.6, yh, deger, 0, 0);
        }
        // A single vertical divider separates names from values, half a yh left of the value
        // column.
        d.Cizgi(sz.pF(), x + degerX - yh * 0.5, y - h, x + degerX - yh * 0.5, y - baslikH);
        d.Metin(sz.pD(), x, y - h - 2d * yh, yh * 0.85, sz.QB(), 0, 0);
    }

    public static string KesitEtiketi(ProjeModeli p, KesitDikdortgeni r)
    {
        // Only soil layers get the relative-level range appended. Other elements return their
        // label unchanged.
        if (r.Tur != KesitOgesiTuru.Tabaka)
            return r.Etiket;
        string ad = r.Etiket;
        int ayrac = ad.IndexOf(sz.hi(), StringComparison.Ordinal);
        if (ayrac > 0)
            ad = ad.Substring(0, ayrac);
        // The text before the separator is kept, then the layer's top and bottom levels are
        // appended relative to the foundation base.
        return $"{ad}{sz.hi()}{GoreliKot(p, r.UstKotM)}{sz.cG()}{GoreliKot(p, r.AltKotM)}{sz.fJ()}";
    }

    /// <summary>Genel notlar panosunu bir veya iki sütun halinde yazar; en alttaki yazı kotunu döner.</summary>
    private static double GenelNotlar(DxfYazici d, ProjeModeli p, double x, double y, double yh)
    {
        var ayar = p.Ayarlar;
        bool jet = p.Yontem == IyilestirmeYontemi.JetGrout;
        YerlesimKurali? k = p.Kurallar.FirstOrDefault();
        // Without a placement rule, the method's default diameter is used for the note text.
        double capCm = (k?.CapM ?? YontemAdlari.VarsayilanCapM(p.Yontem)) * MetreCm;
        double tasarim = 0, kapasitePano = 0;
        if (p.Kolonlar.Count > 0 && p.Zemin.Var)
        {
            ZeminIyilestirme.Iyilestirme.KapasiteSonucu? kapasite = ZeminIyilestirme.Iyilestirme.KolonKapasitesi.Hepsi(p).FirstOrDefault();
            // Capacity is converted from kN to tonne-force by dividing by 9.807. The panel value
            // is 1.5 times that design value. Only the first capacity result is used.
            if (kapasite != null) { tasarim = kapasite.TasarimKn / 9.807; kapasitePano = 1.5 * tasarim; }
        }
        // Unconfined strength is converted from kPa to kgf/cm² by dividing by 98.0665. Jet grout
        // uses its own value; every other method uses the DSM value.
        double qu = jet ? p.Jet.QuKpa / 98.0665 : p.Dsm.QuKpa / 98.0665;
        var ims = ZeminIyilestirme.Iyilestirme.ImalatKontrolSayilari.Hesapla(p);
        // The panel starts with the general notes, followed by method-specific lines. An empty
        // entry acts as a blank spacer line.
        var pano = new List<string>
        {
            sz.Qb(),
            QuadeLin.Ortak.OrtakDil.K(sz.QC(), DatumMetni(p)),
            sz.Qc(),
            sz.QD(),
            ims.PitAdet > 0 ? QuadeLin.Ortak.OrtakDil.K(sz.QE(), Sayi(ayar.PitOraniYuzde, sz.I()), ims.PitAdet) : QuadeLin.Ortak.OrtakDil.K(sz.Qd()),
            p.Temel.DolguVar ? sz.QF() : QuadeLin.Ortak.OrtakDil.K(sz.Qe()),
            sz.Qf(),
            sz.QG(),
            tasarim > 1e-9 ? $"{sz.QH()}{sz.Qh()}{Sayi(capCm, sz.aK())}{sz.QI()}{Sayi(tasarim, sz.h())}{sz.Qi()}{sz.QJ()}{Sayi(kapasitePano, sz.h())}{sz.Qj()}" : QuadeLin.Ortak.OrtakDil.K(sz.Qg()),
            sz.i(),
            $"{(jet ? sz.QK() : YontemAdlari.Ad(p.Yontem).ToUpper(kul))}{sz.Qk()}",
            sz.QL(),
            $"{sz.Ql()}{Sayi(capCm, sz.h())}{sz.lQ()}",
            k is not null
                ? QuadeLin.Ortak.OrtakDil.K(sz.Qm(), Sayi(k.UstKotM - k.AltKotM, sz.I()), GoreliKot(p, k.UstKotM), GoreliKot(p, k.AltKotM))
                : sz.QM()
        };
        // Jet grout adds mix, strength, pressure and test counts. The pressure is divided by 100
        // before formatting.
        if (jet)
        {
            pano.Add(QuadeLin.Ortak.OrtakDil.K(sz.QN(), Sayi(p.Jet.SuCimentoOrani, sz.I())));
            pano.Add(QuadeLin.Ortak.OrtakDil.K(sz.Qn(), p.Jet.CimentoSinifi));
            pano.Add($"{sz.QO()}{Sayi(qu, sz.h())}{sz.Qo()}");
            pano.Add($"{sz.QP()}{Sayi(p.Jet.EnjeksiyonBasinciKpa / 100d, sz.aK())}{sz.Qp()}");
            pano.Add(QuadeLin.Ortak.OrtakDil.K(sz.QQ()));
            pano.Add(QuadeLin.Ortak.OrtakDil.K(sz.Qq(), ims.DenemeAdet));
            pano.Add(QuadeLin.Ortak.OrtakDil.K(sz.QR(), Sayi(ayar.KarotOraniYuzde, sz.I()), ims.KarotKolonAdet, ayar.KolonBasinaKarotAdedi, ims.ToplamKarotAdet, Sayi(qu, sz.h())));
            pano.Add(QuadeLin.Ortak.OrtakDil.K(sz.Qr()));
            pano.Add(QuadeLin.Ortak.OrtakDil.K(sz.QS()));
        }
        else if (p.Yontem == IyilestirmeYontemi.Dsm)
        {
            pano.Add(QuadeLin.Ortak.OrtakDil.K(sz.QN(), Sayi(p.Dsm.SuCimentoOrani, sz.I())));
            pano.Add($"{sz.Qs()}{Sayi(p.Dsm.CimentoDozajiKgM3, sz.aK())}{sz.QT()}{p.Dsm.CimentoSinifi}{sz.gK()}");
            pano.Add($"{sz.Qt()}{Sayi(qu, sz.h())}{sz.Qo()}");
            pano.Add(QuadeLin.Ortak.OrtakDil.K(sz.QU(), ims.DenemeAdet));
            // For DSM, the core-sampling line is added only when at least one column is selected
            // for coring.
            if (ims.KarotKolonAdet > 0)
                pano.Add(QuadeLin.Ortak.OrtakDil.K(sz.Qu(), Sayi(ayar.KarotOraniYuzde, sz.I()), ims.KarotKolonAdet, ayar.KolonBasinaKarotAdedi));
        }
        else if (p.Yontem == IyilestirmeYontemi.TasKolon)
        {
            var tk = p.TasKolon;
            pano.Add(QuadeLin.Ortak.OrtakDil.K(sz.QV(), tk.MalzemeSinifi));
            pano.Add(QuadeLin.Ortak.OrtakDil.K(sz.Qv(), Sayi(tk.SurtunmeAcisiDerece, sz.aK())));
            pano.Add(QuadeLin.Ortak.OrtakDil.K(sz.QW(), Sayi(tk.MalzemeSarfiyatKatsayisi, sz.I())));
            pano.Add(QuadeLin.Ortak.OrtakDil.K(sz.Qw()));
            pano.Add(QuadeLin.Ortak.OrtakDil.K(sz.QX(), ims.DenemeAdet));
        }
        // The fill section is appended last, after a blank line, so the column split below can
        // find it by its first line.
        if (p.Temel.DolguVar)
        {
            pano.Add(sz.i());
            pano.Add(sz.Qx());
            pano.Add(QuadeLin.Ortak.OrtakDil.K(sz.QY()));
            pano.Add(QuadeLin.Ortak.OrtakDil.K(sz.Qy()));
            pano.Add(QuadeLin.Ortak.OrtakDil.K(sz.QZ()));
            if (p.Temel.GeotekstilVar) pano.Add(QuadeLin.Ortak.OrtakDil.K(sz.Qz(), Sayi(p.Temel.GeotekstilCekmeKnM, sz.aK())));
            if (p.Temel.GeogridVar) pano.Add(QuadeLin.Ortak.OrtakDil.K(sz.qA(), Math.Max(1, p.Temel.GeogridKatAdedi), Sayi(p.Temel.GeogridCekmeKnM, sz.aK())));
        }

        double baslikH = yh * 1.4;
        // Lines are wrapped at 62 characters. The same figure sets the second column's X offset,
        // at about 0.86 yh per character plus a 6 yh gap.
        const int satirKarakter = 62;
        // Notlar ilk bölüm başlığından ve dolgu bölümünden bölünerek iki sütuna dağıtılır.
        int ilkBolum = pano.FindIndex(s => s.EndsWith(sz.rk()));
        int dolguBolum = pano.FindIndex(s => s.StartsWith(sz.rL()));
        List<string> sol = pano.Take(Math.Max(0, ilkBolum)).ToList();
        List<string> sag = (dolguBolum >= 0 ? pano.Skip(ilkBolum).Take(dolguBolum - ilkBolum) : pano.Skip(ilkBolum)).ToList();
        // Trailing blank lines are removed so a column does not end with empty space before the
        // fill block is appended.
        while (sol.Count > 0 && sol[^1].Length == 0)
            sol.RemoveAt(sol.Count - 1);
        while (sag.Count > 0 && sag[^1].Length == 0)
            sag.RemoveAt(sag.Count - 1);
        // The fill section moves under the left column, after a blank line.
        if (dolguBolum >= 0)
        {
            sol.Add(sz.i());
            sol.AddRange(pano.Skip(dolguBolum));
        }
        // If no split point is found, the whole panel goes into the left column and the right
        // column stays empty.
        if (ilkBolum < 0)
        {
            sol = pano;
            sag = new List<string>();
        }
        double solAltY = Sutun(sol, x);
        double sagAltY = double.MaxValue;
        // sagAltY stays at MaxValue when the right column is empty, so it never wins the Min
        // below.
        if (sag.Count > 0)
            sagAltY = Sutun(sag, x + satirKarakter * 0.86 * yh + 6d * yh);
        double altY = Math.Min(solAltY, sagAltY);
        // The fill table is placed 2 yh under the left column. The lowest of all three bottoms is
        // returned to the caller.
        if (p.Temel.DolguVar)
            altY = Math.Min(altY, DolguTablosu(d, x, solAltY - 2d * yh, yh));
        return altY;

        // Sutun writes from the panel's top y downward and returns the level below its last line.
        // It shares yh, d and satirKarakter with the enclosing method.
        double Sutun(List<string> satirlar, double sx)
        {
            double sy = y;
            foreach (string satir in satirlar)
            {
                foreach (string parca in SatirlaraBol(satir, satirKarakter))
                {
                    // Heading lines are drawn taller and take a slightly larger line step, 2.4
                    // instead of 2.1 yh.
                    bool baslik = parca.EndsWith(sz.Rb()) && !parca.StartsWith(sz.aj());
                    d.Metin(sz.pD(), sx, sy, baslik ? baslikH : yh, parca, 0, 0);
                    sy -= (baslik ? 2.4 : 2.1) * yh;
                }
                // An empty entry yields no wrapped pieces, so it only adds one extra yh of
                // spacing.
                if (satir.Length == 0)
                    sy -= yh;
            }
            return sy;
        }
    }

    /// <summary>Dolgu için 10 satır × 5 sütunluk bilgi tablosunu çizer; tablonun alt kotunu döner.</summary>
    private static double DolguTablosu(DxfYazici d, double x, double y, double yh)
    {
        // Each row has five cells. Empty cells are skipped when writing, but the grid lines are
        // still drawn.
        string[][] tablo =
        {
            new[] { sz.qa(), sz.qB(), sz.oO(), sz.qb(), sz.ie() },
            new[] { sz.Oy(), sz.qC(), sz.OZ(), sz.i(), sz.i() },
            new[] { sz.qc(), sz.qD(), sz.qd(), sz.OZ(), sz.i() },
            new[] { sz.oV(), sz.qE(), sz.qe(), sz.qF(), sz.OZ() },
            new[] { sz.qf(), sz.qG(), sz.qg(), sz.qH(), sz.qh() },
            new[] { sz.qI(), sz.qi(), sz.qJ(), sz.qj(), sz.qK() },
            new[] { sz.qk(), sz.qL(), sz.ql(), sz.qM(), sz.qm() },
            new[] { sz.qN(), sz.qn(), sz.qO(), sz.qo(), sz.qP() },
            new[] { sz.qp(), sz.qQ(), sz.qq(), sz.qR(), sz.qr() },
            new[] { sz.qS(), sz.qs(), sz.qT(), sz.qT(), sz.qT() }
        };
        double sutunG = 16d * yh;
        double satirH = 2.4 * yh;
        double genislik = sutunG * 5d;
        // The box is one row taller than the ten content rows. Horizontal lines are drawn at each
        // of the ten row boundaries.
        double yukseklik = satirH * (tablo.Length + 1);
        // The table title sits just above the box, starting at the same X.
        d.Metin(sz.pD(), x, y + 0.6 * yh, yh * 1.1, sz.qt(), 0, 0);
        d.Dikdortgen(sz.pD(), x, y - yukseklik, x + genislik, y);
        for (int i = 1; i <= tablo.Length; i++)
            d.Cizgi(sz.pD(), x, y - i * satirH, x + genislik, y - i * satirH);
        for (int j = 1; j < 5; j++)
            d.Cizgi(sz.pD(), x + j * sutunG, y - yukseklik, x + j * sutunG, y);
        for (int i = 0; i < tablo.Length; i++)
            for (int j = 0; j < tablo[i].Length; j++)
                if (tablo[i][j].Length > 0)
                    d.Metin(sz.pD(), x + j * sutunG + yh, y - (i + 1) * satirH + 0.6 * yh, yh * 0.95, tablo[i][j], 0, 0);
        return y - yukseklik;
    }

    /// <summary>Metni en çok <paramref name="genislik"/> karakterlik satırlara sözcük sınırından böler.</summary>
    private static IEnumerable<string> SatirlaraBol(string metin, int genislik)
    {
        string kalan = metin;
        while (kalan.Length > genislik)
        {
            // LastIndexOf searches backward from index genislik, so a space exactly at the limit
            // still counts. Each emitted piece is therefore at most genislik characters.
            int kes = kalan.LastIndexOf(' ', genislik);
            // A space at index 0, or no space, forces a hard cut at genislik, so the loop always
            // advances.
            if (kes <= 0)
                kes = genislik;
            yield return kalan.Substring(0, kes).TrimEnd();
            // Leading spaces of the remainder are dropped, so the next line does not start with
            // blanks.
            kalan = kalan.Substring(kes).TrimStart();
        }
        if (kalan.Length > 0)
            yield return kalan;
    }

    /// <summary>Çizim kapsamına uygun pafta boyunu seçip çerçeve ve anteti çizer.</summary>
    private static void AntetCiz(DxfYazici d, ProjeModeli p, int planPay, int kesitPay)
    {
        // Nothing is framed when the writer holds no entities.
        if (!d.IcerikVar)
            return;
        ProjeKunye kn = p.Kunye;
        // Empty project name and report date fall back to the model name and the current date.
        PaftaKimligi kimlik = new PaftaKimligi
        {
            ProjeAdi = string.IsNullOrWhiteSpace(kn.ProjeAdi) ? p.Ad : kn.ProjeAdi,
            Il = kn.Il,
            Ilce = kn.Ilce,
            Mahalle = kn.Mahalle,
            Pafta = kn.Pafta,
            Ada = kn.Ada,
            Parsel = kn.Parsel,
            Isveren = kn.MalSahibi,
            Muellif = kn.GeoMuhendis,
            Firma = p.Ayarlar.FirmaAdi,
            Tarih = string.IsNullOrWhiteSpace(kn.RaporTarihi) ? DateTime.Now.ToString(sz.cp(), kul) : kn.RaporTarihi,
            Konu = sz.qU(),
            Yonetmelik = YonetmelikSatiri(p.Yontem),
            PaftaAdi = YontemAdlari.Ad(p.Yontem),
            PaftaNo = sz.qu()
        };
        // The title-block height is reserved below the drawing when the sheet size is chosen.
        double antetH = Antet.YukseklikMm(kimlik);
        // birim is the drawing length of one paper millimetre at the plan scale. Example: 1/100
        // gives 10 units per mm.
        double birim = planPay / 10d;
        // One scale text is used when plan and section scales match; otherwise both denominators
        // are shown.
        string olcekMetni = planPay != kesitPay
            ? $"{sz.qV()}{planPay}{sz.qv()}{kesitPay}"
            : $"{sz.qW()}{planPay}";
        Olcek olcek = new Olcek(birim, olcekMetni);
        // Content size is converted to paper millimetres. The 1e-6 floor keeps an empty extent
        // from producing zero.
        double genislikMm = Math.Max(1e-6, d.MaxX - d.MinX) / birim;
        double yukseklikMm = Math.Max(1e-6, d.MaxY - d.MinY) / birim;
        // Margins of 10 mm across and title block plus 15 mm vertically are added before
        // PaftaBoyu.Sec picks a sheet.
        PaftaBoyu boy = PaftaBoyu.Sec(genislikMm + 10d, yukseklikMm + antetH + 15d);
        double solMm = boy.CerceveSol + 5d;
        double sagMm = boy.CerceveSag - 5d;
        // The usable area sits inside the frame, leaving room for the title block and 10 mm above
        // it at the bottom.
        double altMm = boy.CerceveAlt + antetH + 10d;
        double ustMm = boy.CerceveUst - 5d;
        // The offsets are chosen so that the centre of the usable area, in millimetres times
        // birim, lands on the centre of the drawn extent.
        double ofsetX = (d.MinX + d.MaxX) / 2d - (solMm + sagMm) / 2d * birim;
        double ofsetY = (d.MinY + d.MaxY) / 2d - (altMm + ustMm) / 2d * birim;
        // Frame and title block are drawn through the shifting surface, so their coordinates are
        // offset and their layers are remapped.
        KaydirmaliYuzey yuzey = new KaydirmaliYuzey(d, ofsetX, ofsetY);
        Antet.Cerceve(yuzey, olcek, boy);
        // A copy of kimlik with the scale text filled in is passed; the title block is anchored to
        // the frame's right edge and 5 mm above its bottom.
        Antet.Ciz(yuzey, kimlik with { Olcek = olcek.Metin }, olcek, boy.CerceveSag, boy.CerceveAlt + 5d);
    }

    /// <summary>İstenen ölçek paydasına logaritmik olarak en yakın standart paydayı seçer.</summary>
    public static int StandartPayda(int istenen, int varsayilan)
    {
        IReadOnlyList<int> seri = StandartOlcek.Seri;
        // A zero or negative request falls back to the default before any logarithm is taken.
        if (istenen <= 0)
            istenen = varsayilan;
        int enYakin = seri[0];
        foreach (int aday in seri)
        {
            // The distance is the absolute log of the ratio, so ×2 and ÷2 count as equally far.
            // Ties keep the earlier entry because the comparison is strict. Example: for 75 with
            // 50 and 100 available, ln(50/75) gives 0.41 and ln(100/75) gives 0.29, so 100 wins.
            if (Math.Abs(Math.Log((double)aday / istenen)) < Math.Abs(Math.Log((double)enYakin / istenen)))
                enYakin = aday;
        }
        return enYakin;
    }

    /// <summary>Proje kimlik bilgilerini ve ölçekleri içeren kimlik kartını çizer.</summary>
    private static void KimlikKarti(DxfYazici d, ProjeModeli p, double x, double y, double yh, int planPay, int kesitPay)
    {
        YerlesimKurali? k = p.Kurallar.FirstOrDefault();
        ProjeKunye kn = p.Kunye;
        // The first two lines, firm and project, are always present, with fallbacks when they are
        // empty.
        var satir = new List<string>
        {
            string.IsNullOrWhiteSpace(p.Ayarlar.FirmaAdi) ? sz.gG() : p.Ayarlar.FirmaAdi,
            string.IsNullOrWhiteSpace(kn.ProjeAdi) ? p.Ad : kn.ProjeAdi
        };
        // Location parts that are empty are dropped before joining, and Ekle skips a line that
        // ends up empty.
        Ekle(string.Join(sz.cG(), new[] { kn.Il, kn.Ilce, kn.Mahalle }.Where(v => !string.IsNullOrWhiteSpace(v))));
        Ekle(string.Join(sz.pq(), new[]
        {
            string.IsNullOrWhiteSpace(kn.Pafta) ? sz.i() : $"{kn.Pafta}{sz.qw()}",
            string.IsNullOrWhiteSpace(kn.Ada) ? sz.i() : $"{kn.Ada}{sz.qX()}",
            string.IsNullOrWhiteSpace(kn.Parsel) ? sz.i() : $"{kn.Parsel}{sz.cs()}"
        }.Where(v => v.Length > 0)));
        Ekle(string.IsNullOrWhiteSpace(kn.MalSahibi) ? sz.i() : $"{sz.qx()}{kn.MalSahibi}");
        Ekle(string.IsNullOrWhiteSpace(kn.GeoMuhendis) ? sz.i() : $"{sz.qY()}{kn.GeoMuhendis}");
        Ekle(string.Join(sz.cR(), new[]
        {
            kn.Imar,
            kn.KatAdedi > 0 ? QuadeLin.Ortak.OrtakDil.K(sz.qy(), kn.KatAdedi) : sz.i(),
            QuadeLin.Ortak.OrtakDil.Metin(kn.TemelTipi ?? sz.i())
        }.Where(v => !string.IsNullOrWhiteSpace(v))));
        // The method line carries diameter and column count only when a placement rule exists.
        satir.Add(QuadeLin.Ortak.OrtakDil.Metin(YontemAdlari.Ad(p.Yontem)) +
             (k is not null ? $"{sz.qZ()}{(k.CapM * MetreCm).ToString(sz.h())}{sz.pH()}{p.Kolonlar.Count}{sz.pI()}" : sz.i()));
        // Unlike the sheet frame, the card always shows both scale denominators, even when they
        // are equal.
        satir.Add($"{sz.qV()}{planPay}{sz.qv()}{kesitPay}");
        satir.Add($"{sz.qz()}{(string.IsNullOrWhiteSpace(kn.RaporTarihi) ? DateTime.Now.ToString(sz.cp(), kul) : kn.RaporTarihi)}");

        double w = 60d * yh;
        double satirH = 2.6d * yh;
        // Height is one band per line plus 2 yh of padding. The first line is drawn 1.3 times
        // taller than the rest.
        double h = satir.Count * satirH + 2 * yh;
        d.Dikdortgen(sz.pF(), x, y - h, x + w, y);
        for (int i = 0; i < satir.Count; i++)
        {
            // Each line's baseline sits at its band boundary. The divider under it is one yh
            // lower, and none follows the last line.
            d.Metin(sz.pF(), x + yh, y - (i + 1) * satirH, yh * (i == 0 ? 1.3 : 1d), satir[i], 0, 0);
            if (i < satir.Count - 1)
                d.Cizgi(sz.pF(), x, y - (i + 1) * satirH - yh, x + w, y - (i + 1) * satirH - yh);
        }

        // Ekle trims the text and adds it only when something other than whitespace remains, which
        // keeps blank lines off the card.
        void Ekle(string s)
        {
            if (!string.IsNullOrWhiteSpace(s.Trim()))
                satir.Add(s.Trim());
        }
    }

    /// <summary>
    /// Every number on the sheet is formatted with this one culture through Sayi and the direct
    /// ToString calls.
    /// </summary>
    private static readonly CultureInfo kul = CultureInfo.GetCultureInfo(sz.fI());

    /// <summary>Zemin sınıfına karşılık gelen tarama deseni.</summary>
    internal static string SinifDeseni(ZeminSinifi s) => s switch
    {
        ZeminSinifi.Kum => sz.RA(),
        ZeminSinifi.Silt => sz.Ra(),
        ZeminSinifi.Kil => sz.RB(),
        ZeminSinifi.Cakil => sz.Pi(),
        ZeminSinifi.Dolgu => sz.pc(),
        _ => sz.iH()
    };

    /// <summary>Ortak zemin kesiti ve pafta çizicilerini DXF yazıcısına bağlar.</summary>
    private sealed class KesitYuzeyi : IZeminYuzeyi, IPaftaYuzeyi
    {
        /// <summary>
        /// Every call forwards to the shared writer, so shapes from the shared section drawer land
        /// in the same DXF as the rest of the sheet.
        /// </summary>
        private readonly DxfYazici yazici;

        public KesitYuzeyi(DxfYazici yazici)
        {
            this.yazici = yazici;
        }

        public void Cizgi(string katman, double x1, double y1, double x2, double y2)
            => yazici.Cizgi(katman, x1, y1, x2, y2);

        public void Metin(string katman, double x, double y, double yukseklik, string metin)
            => yazici.Metin(katman, x, y, yukseklik, metin, 0, 0);

        public void KesikCizgi(string katman, double x1, double y1, double x2, double y2, double adim)
            => yazici.KesikCizgi(katman, x1, y1, x2, y2, adim);

        public void Cokgen(string katman, IReadOnlyList<(double, double)> noktalar, bool kapali)
            => yazici.Poligon(katman, noktalar, kapali);

        /// <summary>
        /// The corners are normalised to min/max before forwarding, so callers may pass them in any
        /// order. The hatch angle is fixed at 0.
        /// </summary>
        public void Tarama(string katman, double x1, double y1, double x2, double y2, string desen, double olcek)
            => yazici.Tarama(katman, Math.Min(x1, x2), Math.Min(y1, y2), Math.Max(x1, x2), Math.Max(y1, y2), desen, olcek, 0d);
    }

    /// <summary>Antet çizimini ötelenmiş konuma ve pafta katmanlarına aktarır.</summary>
    private sealed class KaydirmaliYuzey : IPaftaYuzeyi
    {
        private readonly DxfYazici yazici;
        /// <summary>
        /// dx and dy are added to every coordinate, which moves the title block from its
        /// sheet-local position onto the drawing content.
        /// </summary>
        private readonly double dx;
        private readonly double dy;

        public KaydirmaliYuzey(DxfYazici yazici, double dx, double dy)
        {
            this.yazici = yazici;
            this.dx = dx;
            this.dy = dy;
        }

        public void Cizgi(string katman, double x1, double y1, double x2, double y2)
            => yazici.Cizgi(KatmanEsle(katman), dx + x1, dy + y1, dx + x2, dy + y2);

        public void Metin(string katman, double x, double y, double yukseklik, string metin)
            => yazici.Metin(KatmanEsle(katman), dx + x, dy + y, yukseklik, metin, 0, 0);

        /// <summary>
        /// Known layer names from the title-block drawer are mapped onto layers registered in Uret.
        /// Any other name falls through to a single default layer.
        /// </summary>
        private static string KatmanEsle(string katman)
        {
            if (katman == sz.ri())
                return sz.pf();
            if (katman == sz.rJ())
                return sz.pF();
            if (katman == sz.rj())
                return sz.pF();
            if (katman == sz.rK())
                return sz.pD();
            return sz.pd();
        }
    }
}
