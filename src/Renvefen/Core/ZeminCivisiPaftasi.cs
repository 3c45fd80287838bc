/*
 * Builds one DXF drawing sheet for the wall described by a ZeminCivisiPaftasiGirdi and returns the
 * writer's output as a string. Uret first sizes a section window from the wall, the sampled
 * critical surfaces and the deformation width, then picks a scale, because every later coordinate
 * depends on the offsets and the unit factor that follow from that choice. It then draws the
 * section, an elevation to its right, three tables in paper millimetres along the bottom, and the
 * title block. SiraTalepDirencOrani, TaslakNedenleri and OnKontrolUyarilari read the same input to
 * give per-row demand/resistance ratios and warning texts, and the row table reuses the first of
 * these.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using QuadeLin.Cizim;

namespace Renvefen.Core;

/// <summary>Zemin civisi destek sistemi duvarı paftası.</summary>
public static class ZeminCivisiPaftasi
{
    public const string KatKesit = "CIVI-KESIT";
    public const string KatCivi = "CIVI-CIVI";
    public const string KatKaplama = "CIVI-KAPLAMA";
    public const string KatTabaka = "CIVI-TABAKA";
    public const string KatSu = "CIVI-SU";
    public const string KatKademe = "CIVI-KADEME";
    public const string KatYuzey = "CIVI-KAYMA-YUZEYI";
    public const string KatGorunus = "CIVI-GORUNUS";
    public const string KatDetay = "CIVI-DETAY";
    public const string KatSls = "CIVI-SLS";
    public const string KatDisYuzey = "CIVI-DIS-YUZEY";

    /// <summary>
    /// Section geometry below is in metres and is shifted onto the sheet by okx/oky through the
    /// local Cizgi and Yaz helpers. Elevation and title-block items are placed with plx/ply or
    /// passed to d directly. Tables work in paper millimetres times the scale's unit factor.
    /// </summary>
    public static string Uret(ZeminCivisiPaftasiGirdi p)
    {
        ArgumentNullException.ThrowIfNull(p);
        var g = p.Girdi;
        var duvar = p.Kurulan.Duvar;
        var zemin = p.Kurulan.Taban;
        var d = new DxfWriter();
        // Every layer used in this class, including those borrowed from CiviYerlestirmePaftasi, is
        // registered with a colour index before any entity is written to it.
        new[]
        {
            (CiviYerlestirmePaftasi.KatGovde, 5), (CiviYerlestirmePaftasi.KatIzgara, 7), (CiviYerlestirmePaftasi.KatGrafik, 7), (CiviYerlestirmePaftasi.KatDutVerici, 6), (CiviYerlestirmePaftasi.KatDutTadina, 7),
            (KatKesit, 42), (KatCivi, 1), (KatKaplama, 5), (KatTabaka, 8), (KatSu, 5), (KatKademe, 2), (KatYuzey, 6),
            (KatGorunus, 3), (KatDetay, 4), (KatSls, 30), (KatDisYuzey, 4),
        }.ToList().ForEach(kat => d.AddLayer(kat.Item1, kat.Item2));
        // The view depth never drops below 0.5 m, so a zero or tiny wall depth still gives a
        // drawable frame and non-zero chain lengths.
        var gorunusDerinlik = Math.Max(0.5, duvar.DerinlikM);
        // yon is -1 when the excavation is on the left and +1 otherwise. Every horizontal offset
        // below is multiplied by it so the drawing mirrors instead of needing two code paths.
        var yon = duvar.YonuCoz() == KaziYonu.Solda ? -1.0 : 1.0;
        // With no rows, the depth stands in for the longest row length when deciding how far
        // behind the crest the section reaches.
        double TepeXi = duvar.Siralar.Count > 0 ? duvar.Siralar.Max(s => s.BoyM) : gorunusDerinlik;
        double cx1;
        double cx2; double cyMin; double cyMax;
        // Min/Max make the window independent of yon. Example with yon=+1, crest and base at X=0,
        // longest row 8 m and depth 6 m: the candidates are -10 and 5, so cx1=-10 and cx2=5.
        cx1 = Math.Min(duvar.TepeNoktasi.X - yon * (TepeXi + 2), duvar.TabanNoktasi.X + yon * (0.5 * gorunusDerinlik + 2));
        cx2 = Math.Max(duvar.TepeNoktasi.X - yon * (TepeXi + 2), duvar.TabanNoktasi.X + yon * (0.5 * gorunusDerinlik + 2));
        // The bottom margin is the larger of 2 m and a quarter of the depth. Depth 6 gives -8, and
        // depth 12 gives -15.
        cyMin = -gorunusDerinlik - Math.Max(2.0, 0.25 * gorunusDerinlik);
        cyMax = Math.Max(1.0, zemin.GroundSurface.Points.Max(q => q.Y) + 1);
        var kritik = p.Kosum?.Belirleyen;
        var kaySeg = new List<Pt>();
        // When a governing surface exists, it is sampled at 60 points between its entry and exit X
        // taken in ascending order. The window then grows to hold it with a 1 m margin on each
        // side.
        if (kritik?.KritikYuzey is not null)
        {
            kaySeg = kritik.KritikYuzey.Sample(Math.Min(kritik.XEntry, kritik.XExit), Math.Max(kritik.XEntry, kritik.XExit), 60).ToList();
            if (kaySeg.Count > 0)
            {
                cyMin = Math.Min(cyMin, kaySeg.Min(q => q.Y) - 1);
                cx1 = Math.Min(cx1, kaySeg.Min(q => q.X) - 1);
                cx2 = Math.Max(cx2, kaySeg.Max(q => q.X) + 1);
            }
        }
        var dis = p.Kosum?.DisBelirleyen;
        List<Pt> onSeg = [];
        // The second surface is handled the same way with 80 samples. onSeg stays empty when it is
        // absent, and that empty list alone suppresses its drawing and label further down.
        if (dis?.KritikYuzey is not null)
        {
            onSeg = dis.KritikYuzey.Sample(Math.Min(dis.XEntry, dis.XExit), Math.Max(dis.XEntry, dis.XExit), 80).ToList();
            if (onSeg.Count > 0)
            {
                cyMin = Math.Min(cyMin, onSeg.Min(q => q.Y) - 1);
                cx1 = Math.Min(cx1, onSeg.Min(q => q.X) - 1);
                cx2 = Math.Max(cx2, onSeg.Max(q => q.X) + 1);
            }
        }
        var sls = p.Cikti?.Sls;
        // ddefX is a real number only for a valid, finite, positive deformation width. NaN turns
        // off both the window growth here and the dimension block near the end, which is why sls
        // can be dereferenced there with the null-forgiving operator.
        var ddefX = (sls is { Gecerli: true } && double.IsFinite(sls.DdefM) && sls.DdefM > 0) ? sls.DdefM : double.NaN;
        if (double.IsFinite(ddefX))
        {
            cx1 = Math.Min(cx1, duvar.TepeNoktasi.X - yon * (ddefX + 1));
            cx2 = Math.Max(cx2, duvar.TepeNoktasi.X - yon * (ddefX + 1));
            // The top must clear the ground at the far end of the deformation width by 2 m, which
            // leaves room for the dimension line drawn above it.
            cyMax = Math.Max(cyMax, zemin.GroundSurface.YAt(duvar.TepeNoktasi.X - yon * ddefX) + 2);
        }
        var cxSpan = cx2 - cx1;
        var cySpan = cyMax - cyMin;
        // Spacings are rounded to millimetres, near-zero values are dropped, and the rest are
        // de-duplicated and sorted ascending. AralikMetni therefore prints a single value or a
        // first-to-last range.
        var levM = duvar.Siralar.Select(s => s.YatayAralikM).Where(v => v > 1e-6).Select(v => Math.Round(v, 3)).Distinct().OrderBy(v => v).ToList();
        var yatM = duvar.Siralar.Select(s => s.DuseyAralikM).Where(v => v > 1e-6).Select(v => Math.Round(v, 3)).Distinct().OrderBy(v => v).ToList();
        // Only a single common row spacing replaces the input spacing. The 0.1 m floor keeps the
        // divisions in the plate count and the elevation away from zero.
        double mevcutA = Math.Max(0.1, levM.Count == 1 ? levM[0] : g.YatayAralikM);
        // A wall without length is shown as 10 spacings and flagged yalnizBi.
        var kazikVar = duvar.DuvarUzunluguM > 1e-9;
        var duvarUz = kazikVar ? duvar.DuvarUzunluguM : 10 * mevcutA;
        var yalnizBi = !kazikVar;
        // A wall more than 2.5 times the section width is cut to at most 20 spacings and flagged
        // too. Example: spacing 1.5, length 60 and section width 15 give 60 > 37.5, so the shown
        // length becomes 30. The flag adds a title suffix and changes the note text.
        if (kazikVar && duvarUz > 2.5 * cxSpan)
        {
            duvarUz = Math.Min(duvarUz, 20 * mevcutA);
            yalnizBi = true;
        }

        // These sheet limits are in paper millimetres: a 6 mm inset from the frame, 8 mm more at
        // the top for the scale text, and at the bottom the larger of the title block height and
        // 175 mm plus 6 mm for the tables.
        var ustMin = gorunusDerinlik + 1;
        var antY = Antet.YukseklikMm(p.Kimlik);
        var sinirSol = A1.CerceveSol + 6;
        var sinirSag = A1.CerceveSag - 6;
        var disUst = A1.CerceveUst - (6 + 8);
        var disAlt = A1.CerceveAlt + Math.Max(antY, 175) + 6;
        var duvarGovde = sinirSag - sinirSol;
        var dusey = disUst - disAlt;
        // The gap between the section and the elevation is at least 2 m or 8% of the section
        // width.
        var aw = Math.Max(2.0, 0.08 * cxSpan);
        // The loop takes the first scale in series order for which both views fit, and falls back
        // to the last entry when none fits. ler is metres per paper millimetre. At 1/200, for
        // example, 600 mm of paper holds 120 m. The vertical test includes the same 24 mm label
        // band that is added to cyMax afterwards.
        int secilen = OlcekSerisi[^1];
        foreach (var o in OlcekSerisi)
        {
            var ler = o / 1000.0;
            if (cxSpan + aw + duvarUz <= duvarGovde * ler
                && Math.Max(cySpan + (24 * ler), ustMin) <= dusey * ler)
            { secilen = o; break; }
        }
        var k = secilen / 1000.0;
        // k converts paper millimetres to model metres for the rest of the method. The label text
        // is the scale denominator after "1/".
        var olcek = new Olcek(k, "1/" + secilen.ToString(CultureInfo.InvariantCulture));
        // The 24 mm band above the ground is added only after the fit test, which already allowed
        // for it.
        cyMax += Mm(24);
        // okx/oky move the window so that cx1 lands on the left drawing limit and the raised cyMax
        // lands on the top limit.
        var okx = sinirSol * k - cx1;
        var oky = disUst * k - cyMax;
        d.Text(CiviYerlestirmePaftasi.KatGrafik, sinirSol * k, (disUst + 3) * k, "ÖLÇEK " + olcek.Metin, Mm(3.5));
        // The cut profile segments lying wholly outside the window are skipped. Segments that
        // cross an edge have their X clamped to it.
        var kademeKesit = ZeminCivisiKurucu.KademeYuzeyi(zemin.GroundSurface, duvar, duvar.TabanKotu);
        for (int i = 1; i < kademeKesit.Count; i++)
        {
            var a = kademeKesit.Points[i - 1];
            var b = kademeKesit.Points[i];
            if (Math.Max(a.X, b.X) < cx1 || Math.Min(a.X, b.X) > cx2) continue;
            Cizgi(KatKesit, Math.Clamp(a.X, cx1, cx2), a.Y, Math.Clamp(b.X, cx1, cx2), b.Y);
        }
        // The original ground line is drawn dashed, with dashes of length t0 (at least 0.2 m) and
        // gaps of the same length, since the step is twice t0. Only dashes on the excavated side
        // of the crest are kept.
        for (int i = 1; i < zemin.GroundSurface.Count; i++)
        {
            var a = zemin.GroundSurface.Points[i - 1];
            var b = zemin.GroundSurface.Points[i];
            var ax = Math.Clamp(a.X, cx1, cx2);
            var bx = Math.Clamp(b.X, cx1, cx2);
            if (Math.Abs(bx - ax) < 1e-9) continue;
            const double noktalamaAni = 2;
            var t0 = Math.Max(0.2, 0.5 * Mm(2));
            for (var tt = ax; tt < bx - 1e-9;)
            {
                var t1 = Math.Min(bx, tt + t0);
                // Heights are interpolated on the unclamped segment, so clamped X values still sit
                // on the true ground line. The 1e-9 floor guards against vertical ground segments.
                var ya = a.Y + (b.Y - a.Y) * (tt - a.X) / Math.Max(1e-9, b.X - a.X);
                var yb = a.Y + (b.Y - a.Y) * (t1 - a.X) / Math.Max(1e-9, b.X - a.X);
                var bm = yon > 0 ? tt > duvar.TepeNoktasi.X : t1 < duvar.TepeNoktasi.X;
                if (bm) Cizgi(KatKesit, tt, ya, t1, yb);
                tt += noktalamaAni * t0;
            }
        }
        // Layer 0 is skipped because its top is the ground itself. Each later boundary is taken as
        // horizontal at its first point's level. Above the base level the line stops at the face,
        // and below it the line spans the whole window.
        for (int i = 1; i < zemin.Layers.Count; i++)
        {
            var yuz = zemin.Layers[i].TopBoundary.Points[0].Y;
            if (yuz < cyMin) continue;
            if (yuz >= duvar.TabanKotu) { var x = duvar.YuzXKotta(yuz); if (yon > 0) { Cizgi(KatTabaka, cx1, yuz, x, yuz); } else { Cizgi(KatTabaka, x, yuz, cx2, yuz); } }
            else { Cizgi(KatTabaka, cx1, yuz, cx2, yuz); }
        }
        // Layers and their input records are paired by index up to the shorter list. The first
        // layer's top is taken as 0, and the last one's bottom is the window bottom. The loop
        // stops at the first layer whose top lies below the window.
        for (int i = 0; i < zemin.Layers.Count && i < g.Tabakalar.Count; i++)
        {
            var ust = i == 0 ? 0.0 : zemin.Layers[i].TopBoundary.Points[0].Y;
            var alt = i + 1 >= zemin.Layers.Count ? cyMin : zemin.Layers[i + 1].TopBoundary.Points[0].Y;
            if (ust < cyMin) break;
            var t = g.Tabakalar[i];
            var metin = t.Model == StrengthModel.Undrained
                ? string.Format(CultureInfo.InvariantCulture, Metinler.Paft(Vk.p_tabaka_drenajsiz_c7), t.Ad, t.GammaKnM3, t.CuKpa, t.TauBuKpa)
                : string.Format(CultureInfo.InvariantCulture, Metinler.Paft(Vk.p_tabaka_drenajli_29e2), t.Ad, t.GammaKnM3, t.KohezyonKpa, t.SurtunmeAcisiDerece, t.TauBuKpa);
            // Labels sit at the left edge when yon is positive. Otherwise they sit just past the
            // face at the layer's lower level, raised to the base level when needed, so the text
            // stays on the soil side.
            var xm = yon > 0 ? cx1 + 0.3 : duvar.YuzXKotta(Math.Max(alt, duvar.TabanKotu)) + 0.3;
            Yaz(KatTabaka, xm, Math.Max(alt, cyMin) + 0.5 * (ust - Math.Max(alt, cyMin)), metin, 2.5);
        }
        // The water line needs at least two points. Segments that collapse to zero width after
        // clamping are skipped, and the label is placed at the first point's level.
        if (zemin.Water.Enabled && zemin.Water.Level.Count > 1)
        {
            var lvl = zemin.Water.Level.Points;
            for (int i = 1; i < lvl.Count; i++)
            {
                var a = Math.Clamp(lvl[i - 1].X, cx1, cx2); var b = Math.Clamp(lvl[i].X, cx1, cx2);
                if (Math.Abs(b - a) <= 1e-9) continue;
                Cizgi(KatSu, a, lvl[i - 1].Y, b, lvl[i].Y);
            }
            Yaz(KatSu, cx1 + 0.3, lvl[0].Y + Mm(1), Mtl.ASU_SEVIYESI_C7, 2.5);
        }
        for (int i = 1; i < duvar.Yuz.Count; i++)
        {
            var a = duvar.Yuz.Points[i - 1]; var b = duvar.Yuz.Points[i];
            Cizgi(KatKaplama, a.X, a.Y, b.X, b.Y);
            // The first offset line uses the temporary lining thickness, with a 0.05 m floor. A
            // second line at the summed thickness is added only in permanent use with a non-zero
            // permanent thickness.
            Cizgi(KatKaplama, a.X + yon * Math.Max(0.05, p.Girdi.Kaplama.GeciciKalinlikM), a.Y, b.X + yon * Math.Max(0.05, p.Girdi.Kaplama.GeciciKalinlikM), b.Y);
            if (g.Kullanim == CiviKullanim.Kalici && g.Kaplama.KaliciKalinlikM > 1e-6)
            {
                var ofs = Math.Max(0.05, p.Girdi.Kaplama.GeciciKalinlikM) + g.Kaplama.KaliciKalinlikM;
                Cizgi(KatKaplama, a.X + yon * ofs, a.Y, b.X + yon * ofs, b.Y);
            }
        }
        if (g.Kullanim == CiviKullanim.Kalici && g.Kaplama.KaliciKalinlikM > 1e-6)
        {
            var ofs = Math.Max(0.05, p.Girdi.Kaplama.GeciciKalinlikM) + g.Kaplama.KaliciKalinlikM;
            var yy = -0.25 * gorunusDerinlik;
            var px = duvar.YuzXKotta(yy) + yon * (ofs + 0.1);
            // For a mirrored wall the label is pulled back by 40 mm so that it does not run into
            // the lining lines.
            Yaz(KatKaplama, yon > 0 ? px : px - Mm(40), yy, string.Format(CultureInfo.InvariantCulture, Mtl.KALICI_KAPLAMA_YAZISI_VAR, g.Kaplama.KaliciKalinlikM * 100), 2.5);
        }
        foreach (var q in duvar.Siralar)
        {
            // The head sits on the face at the row's head level. The tip runs the row length at
            // the given angle below horizontal toward -yon. Example: length 10 m, 15°, head (0,
            // -1), yon=+1 gives a tip of about (-9.66, -3.59).
            var baslik = duvar.YuzXKotta(q.BaslikKotu);
            var th = q.EgimDerece * Math.PI / 180.0;
            var ucX = baslik - yon * q.BoyM * Math.Cos(th);
            var ucY = q.BaslikKotu - q.BoyM * Math.Sin(th);
            Cizgi(KatCivi, baslik, q.BaslikKotu, ucX, ucY);
            // ya is half the bore diameter, never under 0.01 m. (dnx, dky) is the unit normal
            // (-dy/L, dx/L), so the two parallel lines and the end cap outline the bore around the
            // bar axis.
            var ya = 0.5 * Math.Max(0.02, q.DelgiCapiM);
            var dpx = (ucX - baslik) / Math.Max(1e-9, q.BoyM);
            var dnx = -((ucY - q.BaslikKotu) / Math.Max(1e-9, q.BoyM));
            var dky = dpx;
            Cizgi(KatCivi, baslik + (dnx) * ya, q.BaslikKotu + (dky) * ya, ucX + (dnx) * ya, ucY + (dky) * ya);
            Cizgi(KatCivi, baslik - (dnx) * ya, q.BaslikKotu - (dky) * ya, ucX - (dnx) * ya, ucY - (dky) * ya);
            Cizgi(KatCivi, ucX + (dnx) * ya, ucY + (dky) * ya, ucX - (dnx) * ya, ucY - (dky) * ya);
            Cizgi(KatCivi, baslik, q.BaslikKotu - Mm(1.2), baslik, q.BaslikKotu + Mm(1.2));
            var yazi = string.Format(CultureInfo.InvariantCulture, Mtl.CIVI_SYR_SATR, q.No, q.BoyM, q.EgimDerece, q.DelgiCapiM * 1000, q.DonatiCapiMm);
            // The label is rotated by yon times the angle and anchored at the end that lies
            // lower-left along that direction. It is moved 12% of the length along the bar and ya
            // plus 0.8 mm off it. Because it goes to d.Text directly, okx/oky are added by hand.
            var targ = yon * q.EgimDerece;
            var txl = yon > 0 ? ucX : baslik; var tyu = yon > 0 ? ucY : q.BaslikKotu;
            var ca = Math.Cos(targ * Math.PI / 180.0);
            var cb = Math.Sin(targ * Math.PI / 180.0);
            var ad = ya + Mm(0.8);
            var tsS = 0.12 * q.BoyM;
            d.Text(KatCivi, txl + ca * tsS - cb * ad + okx, tyu + cb * tsS + ca * ad + oky, yazi, Mm(2.5), targ);
        }
        for (int i = 1; i < duvar.Yuz.Count; i++)
        {
            var a = duvar.Yuz.Points[i - 1]; var b = duvar.Yuz.Points[i];
            // Only horizontal face segments of real width that lie strictly between level 0 and
            // the view bottom get a berm tick and a level-and-width label.
            if (Math.Abs(a.Y - b.Y) > 1e-6 || Math.Abs(a.X - b.X) < 1e-6 || a.Y > -1e-6 || a.Y < -gorunusDerinlik + 1e-6) continue;
            var xm = 0.5 * (a.X + b.X);
            Cizgi(KatKademe, xm, a.Y, xm, a.Y + Mm(4));
            Yaz(KatKademe, xm + Mm(0.8), a.Y + Mm(2.2), string.Format(CultureInfo.InvariantCulture, Mtl.DUV_DERINLIK_D18, a.Y, Math.Abs(b.X - a.X)), 2.5);
        }
        for (int i = 1; i < duvar.Yuz.Count; i++)
        {
            var a = duvar.Yuz.Points[i - 1]; var b = duvar.Yuz.Points[i];
            // The segment ends are swapped so that a is the upper point. The angle from horizontal
            // is atan2(drop, run), so a vertical segment gives 90°. Example: a 6 m drop over 1.5 m
            // gives 75.96°, printed as 76.0.
            if (a.Y < b.Y) (a, b) = (b, a);
            var ds = a.Y - b.Y;
            var yk = Math.Abs(b.X - a.X);
            if (ds < 1e-6) continue;
            var ang = Math.Atan2(ds, yk) * 180 / Math.PI;
            var r = Mm(5);
            Cizgi(KatKademe, a.X, a.Y, a.X + yon * Mm(8), a.Y);
            var lx = a.X + yon * r;
            var ly = a.Y;
            const int parca = 8;
            // The arc from the horizontal reference line down to the face angle is approximated by
            // 8 chords of radius 5 mm around the upper point.
            for (int s = 1; s <= parca; s++)
            {
                var tt = ang * Math.PI / 180 * s / parca;
                var nx = a.X + yon * r * Math.Cos(tt);
                var ny = a.Y - r * Math.Sin(tt);
                Cizgi(KatKademe, lx, ly, nx, ny);
                lx = nx;
                ly = ny;
            }
            Yaz(KatKademe, a.X + yon * (r + Mm(1)) - (yon < 0 ? Mm(9) : 0), a.Y - Mm(3.2), string.Format(CultureInfo.InvariantCulture, Mtl.D19_ACI, Math.Round(ang, 1)), 2.5);
        }
        var siraSirali = duvar.Siralar.OrderByDescending(q => q.BaslikKotu).ToList();
        if (siraSirali.Count > 0)
        {
            // Multiplying by yon before and after Max picks the outermost face point in the
            // excavation direction. The chain is set off from it by at least 18 mm or 12% of the
            // depth.
            var moX = duvar.Yuz.Points.Select(q => q.X * yon).Max() * yon + yon * Math.Max(Mm(18), 0.12 * gorunusDerinlik);
            var zOnce = 0.0;
            var T = Mm(1.2);
            // Rows are walked from the top down. Each interval runs from the previous head level
            // (starting at 0) to this head level and is labelled with its height and with the row
            // number and horizontal spacing.
            foreach (var q in siraSirali)
            {
                var k1 = zOnce;
                var k2 = q.BaslikKotu;
                Cizgi(KatKademe, moX, k1, moX, k2);
                Cizgi(KatKademe, moX - T, k1, moX + T, k1);
                Cizgi(KatKademe, moX - T, k2, moX + T, k2);
                Yaz(KatKademe, moX + yon * Mm(1.5) - (yon < 0 ? Mm(16) : 0), 0.5 * (k1 + k2) - Mm(1), string.Format(CultureInfo.InvariantCulture, Mtl.CIVI_YUKSEKLIK_MAOYA, k1 - k2), 1.8);
                Yaz(KatKademe, moX + yon * Mm(1.5) - (yon < 0 ? Mm(16) : 0), k2 - Mm(1), string.Format(CultureInfo.InvariantCulture, Mtl.D21, q.No, q.YatayAralikM), 1.8);
                zOnce = k2;
            }
        }
        foreach (var z in duvar.KademeKotlari)
        {
            var zx = duvar.YuzXKotta(z);
            // The level tick is at most 3 m long or 30% of the depth, whichever is smaller. The
            // label is moved left by 12 mm on a mirrored wall.
            Cizgi(KatKademe, zx, z, zx + yon * Math.Min(3, 0.3 * gorunusDerinlik), z);
            Yaz(KatKademe, zx + yon * Math.Min(3, 0.3 * gorunusDerinlik) + (yon > 0 ? 0.1 : -Mm(12)), z - Mm(0.9), z.ToString(Metinler.Kot, CultureInfo.InvariantCulture), 2.5);
        }
        foreach (var y in zemin.Surcharges)
        {
            // Loads are clamped to the window and dropped when nothing is left. The load line runs
            // 4 mm above the ground at the load's midpoint. Vertical lines down to the ground are
            // spaced at the larger of 6 mm and a twelfth of the width.
            var x1 = Math.Clamp(y.StartX, cx1, cx2);
            var x2 = Math.Clamp(y.EndX, cx1, cx2); if (x2 - x1 < 1e-6) continue;
            var yr = zemin.GroundSurface.YAt(0.5 * (x1 + x2));
            Cizgi(KatKesit, x1, yr + Mm(4), x2, yr + Mm(4));
            for (var t = x1; t <= x2 + 1e-9; t += Math.Max(Mm(6), (x2 - x1) / 12)) { Cizgi(KatKesit, t, yr + Mm(4), t, zemin.GroundSurface.YAt(t)); }
            Yaz(KatKesit, x1, yr + Mm(5), string.Format(CultureInfo.InvariantCulture, Mtl.EK_YUK_QDF, y.Q1), 2.5);
        }
        for (int i = 1; i < kaySeg.Count; i++) Cizgi(KatYuzey, kaySeg[i - 1].X, kaySeg[i - 1].Y, kaySeg[i].X, kaySeg[i].Y);
        // A positive crack depth adds a vertical line from the ground down to the sampled end on
        // the retained side: the first sample when yon is positive, the last otherwise.
        if (kritik is not null && kaySeg.Count > 1 && kritik.CatlakDerinligiM > 0)
        {
            var up = yon > 0 ? kaySeg[0] : kaySeg[^1];
            Cizgi(KatYuzey, up.X, zemin.GroundSurface.YAt(up.X), up.X, up.Y);
        }
        // The dash pattern (4 mm on, 2 mm off) carries over from one sample segment to the next.
        // plyp holds what is left of the current dash or gap, and ikyp says whether it is drawn. A
        // 5 mm first segment therefore gets a 4 mm dash, and the next segment starts inside the
        // gap.
        if (onSeg.Count > 1)
        {
            var nm = Mm(4);
            var bosuk = Mm(2);
            var plyp = nm; var ikyp = true;
            for (int i = 1; i < onSeg.Count; i++)
            {
                var a = onSeg[i - 1];
                var b = onSeg[i];
                var u = Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y));
                var d0 = 0.0;
                while (u - d0 > 1e-9)
                {
                    var d1 = Math.Min(u, d0 + plyp);
                    if (ikyp) Cizgi(KatDisYuzey, a.X + (b.X - a.X) * d0 / u, a.Y + (b.Y - a.Y) * d0 / u, a.X + (b.X - a.X) * d1 / u, a.Y + (b.Y - a.Y) * d1 / u);
                    plyp -= d1 - d0;
                    d0 = d1;
                    if (plyp <= 1e-9) { ikyp = !ikyp; plyp = ikyp ? nm : bosuk; }
                }
            }
            // The label sits under the lowest sample. dis is non-null here because onSeg is filled
            // only when dis had a surface.
            var en = onSeg.OrderBy(q => q.Y).First();
            Yaz(KatDisYuzey, en.X, en.Y - Mm(4), string.Format(CultureInfo.InvariantCulture, Mtl.DUV_TOT_KOTU_ONA0, dis!.GuvenlikSayisi), 2.5);
        }
        if (double.IsFinite(ddefX))
        {
            var zemYan = zemin.GroundSurface.YAt(duvar.TepeNoktasi.X);
            var xOklu = duvar.TepeNoktasi.X - yon * ddefX;
            // The dimension line is placed 9 mm above the higher of the two ground points, and
            // both extension lines run from the ground up past it.
            var ust = Math.Max(zemYan, zemin.GroundSurface.YAt(xOklu)) + Mm(9);
            Cizgi(KatSls, duvar.TepeNoktasi.X, ust, xOklu, ust);
            Cizgi(KatSls, duvar.TepeNoktasi.X, zemYan, duvar.TepeNoktasi.X, ust + Mm(1.5));
            Cizgi(KatSls, xOklu, zemin.GroundSurface.YAt(xOklu), xOklu, ust + Mm(1.5));
            var solAnozi = Math.Min(duvar.TepeNoktasi.X, xOklu) + Mm(2);
            Yaz(KatSls, solAnozi, ust + Mm(1), string.Format(CultureInfo.InvariantCulture, Mtl.SLS_DDEF, ddefX), 3.5);
            Yaz(KatSls, solAnozi, ust + Mm(6), string.Format(CultureInfo.InvariantCulture, Mtl.SLS_DELTA_S, sls!.DeltaHM * 1000, sls.SinirM * 1000), 2.5);
            if (!sls.BagintiGecerli) Yaz(KatSls, solAnozi, ust + Mm(9.5), Mtl.SLS_BAGINTI_VAR_C8, 2.5);
        }
        // A depth dimension from 0 to the view bottom is drawn just beyond the base, half the
        // depth plus 1 m out.
        var kx = duvar.TabanNoktasi.X + yon * (0.5 * gorunusDerinlik + 1);
        Cizgi(KatKesit, kx, 0, kx, -gorunusDerinlik);
        Yaz(KatKesit, kx + Mm(1.5), -0.5 * gorunusDerinlik, string.Format(CultureInfo.InvariantCulture, Mtl.H_11C, gorunusDerinlik), 2.5);
        // The elevation origin lies right of the section by its width plus the gap, at the top
        // drawing limit. Its levels are added to ply, so heads at negative levels fall below the
        // top edge.
        var plx = sinirSol * k + cxSpan + aw;
        var ply = disUst * k;
        d.Text(CiviYerlestirmePaftasi.KatGrafik, plx, ply + Mm(9), "ÇİVİ KESDİRGA YAPIKLIĞI HESABI" + olcek.Metin + (yalnizBi ? "  /  " + Metinler.GRAFIK_DEFANSIZ_VAR : Metinler.Bos), Mm(3.5));
        PlanCizgi(0, 0, duvarUz, 0); PlanCizgi(duvarUz, 0, duvarUz, -gorunusDerinlik); PlanCizgi(duvarUz, -gorunusDerinlik, 0, -gorunusDerinlik); PlanCizgi(0, -gorunusDerinlik, 0, 0);
        // The 1e-9 keeps exact multiples from being floored one short. For example, 12/1.2
        // evaluates just under 10.
        var karo = (int)Math.Floor(duvarUz / mevcutA + 1e-9);
        // GY is half the plate side, and never under 0.025 m.
        var GY = 0.5 * Math.Max(0.05, g.Kaplama.PlakaKenarM);
        foreach (var q in duvar.Siralar)
        {
            var yt = q.YatayAralikM > 1e-6 ? q.YatayAralikM : mevcutA;
            var n = (int)Math.Floor(duvarUz / yt + 1e-9);
            var by = ply + q.BaslikKotu;
            // Squares are centred at odd half-spacings, so n whole spacings give n plates with
            // half a spacing of margin at each end.
            for (int i = 0; i < n; i++)
            {
                var bx = plx + yt * (i + 0.5);
                d.Line(KatGorunus, bx - GY, by - GY, bx + GY, by - GY);
                d.Line(KatGorunus, bx + GY, by - GY, bx + GY, by + GY);
                d.Line(KatGorunus, bx + GY, by + GY, bx - GY, by + GY);
                d.Line(KatGorunus, bx - GY, by + GY, bx - GY, by - GY);
                d.Circle(KatGorunus, bx, by, Math.Max(0.01, 0.5 * q.DelgiCapiM));
            }
            d.Text(KatGorunus, plx + duvarUz + Mm(2), by - Mm(1), string.Format(CultureInfo.InvariantCulture, Mtl.CIVI_SIRA_KAROSU, q.No, q.BaslikKotu, yt), Mm(1.8));
        }
        var liKo = Mm(1);
        var tikBoyu = Mm(1);
        var etU = Mm(1.8);
        // The horizontal chain uses the highest row. Its stations are 0, each plate centre and the
        // end of the shown length, so both end intervals are half a spacing.
        var karoIlk = duvar.Siralar.OrderByDescending(q => q.BaslikKotu).FirstOrDefault();
        if (karoIlk is not null)
        {
            var yt = karoIlk.YatayAralikM > 1e-6 ? karoIlk.YatayAralikM : mevcutA;
            var n = (int)Math.Floor(duvarUz / yt + 1e-9);
            var by = ply + karoIlk.BaslikKotu;
            var ustC = ply + Mm(2.5);
            var o = new List<double> { 0 };
            for (int i = 0; i < n; i++) o.Add(yt * (i + 0.5));
            o.Add(duvarUz);
            for (int i = 0; i < o.Count; i++)
            {
                var x = plx + o[i];
                var uc = i == 0 || i == o.Count - 1;
                // End stations get extension lines from the top edge, and interior ones from just
                // above the plate.
                d.Line(KatGorunus, x, uc ? ply + Mm(0.5) : by + GY + Mm(0.5), x, ustC + liKo);
                Tik(x, ustC);
            }
            d.Line(KatGorunus, plx, ustC, plx + duvarUz, ustC);
            bool storey = false;
            for (int i = 1; i < o.Count; i++)
            {
                var seg = o[i] - o[i - 1];
                if (seg < 1e-6) continue;
                var m = seg.ToString(Metinler.Kot, CultureInfo.InvariantCulture);
                var gen = m.Length * etU * 0.72;
                // Labels are estimated at 0.72 height per character. One wider than 90% of its
                // interval is lifted by 1.3 heights, but never two in a row, because a lifted
                // label clears the flag for the next one.
                storey = gen > seg * 0.9 && !storey;
                d.Text(KatGorunus, plx + 0.5 * (o[i - 1] + o[i]) - 0.5 * gen, ustC + Mm(0.6) + (storey ? etU * 1.3 : 0), m, etU);
            }
        }
        var dolani = duvar.Siralar.OrderByDescending(q => q.BaslikKotu).ToList();
        if (dolani.Count > 0)
        {
            var yt0 = dolani[0].YatayAralikM > 1e-6 ? dolani[0].YatayAralikM : mevcutA;
            // The vertical chain sits at twice the top row's spacing, but never closer than 2 mm
            // to the right end.
            var dx = plx + Math.Min(duvarUz - Mm(2), 2 * yt0);
            var ko = new List<double> { 0 };
            foreach (var q in dolani) ko.Add(q.BaslikKotu);
            ko.Add(-gorunusDerinlik);
            // Stations are 0, each head level from the top down, and the view bottom. Interior
            // stations also get a leader from the plate at index 1 of that row, starting at the
            // plate edge that faces the chain.
            for (int i = 0; i < ko.Count; i++)
            {
                if (i != 0 && i != ko.Count - 1)
                {
                    var q = dolani[i - 1];
                    var yt = q.YatayAralikM > 1e-6 ? q.YatayAralikM : mevcutA;
                    var dir = plx + yt * 1.5;
                    var ux = dir < dx ? dir + GY + Mm(0.5) : dir - GY - Mm(0.5);
                    d.Line(KatGorunus, ux, ply + ko[i], dx + (dir < dx ? liKo : -liKo), ply + ko[i]);
                }
                Tik(dx, ply + ko[i]);
            }
            d.Line(KatGorunus, dx, ply, dx, ply - gorunusDerinlik);
            for (int i = 1; i < ko.Count; i++)
            {
                var seg = ko[i - 1] - ko[i];
                if (seg < 1e-6) continue;
                var m = seg.ToString(Metinler.Kot, CultureInfo.InvariantCulture);
                var gen = m.Length * etU * 0.72;
                d.Text(KatGorunus, dx - Mm(0.6), ply + 0.5 * (ko[i - 1] + ko[i]) - 0.5 * gen, m, etU, 90);
            }
        }
        for (int i = 1; i < duvar.Yuz.Count; i++)
        {
            var a = duvar.Yuz.Points[i - 1]; var b = duvar.Yuz.Points[i];
            if (Math.Abs(a.Y - b.Y) > 1e-6 || Math.Abs(a.X - b.X) < 1e-6 || a.Y > -1e-6 || a.Y < -gorunusDerinlik + 1e-6) continue;
            var parcaBoyu = Math.Max(0.2, Mm(3));
            // Berms repeat across the elevation as 3 mm dashes (at least 0.2 m) with equal gaps,
            // clipped to the shown length.
            for (var s0 = 0.0; s0 < duvarUz - 1e-9; s0 += 2 * parcaBoyu)
                d.Line(KatKademe, plx + s0, ply + a.Y, plx + Math.Min(duvarUz, s0 + parcaBoyu), ply + a.Y);
            d.Text(KatKademe, plx + Mm(1), ply + a.Y + Mm(0.8), string.Format(CultureInfo.InvariantCulture, Mtl.H_71E, a.Y), Mm(1.8));
        }
        // The note gives the horizontal and vertical spacing ranges. It then either states the
        // real length with its plate count or, when yalnizBi is set, the real and shown length, or
        // only the infinite-strip wording when there is no length.
        d.Text(KatGorunus, plx, ply - gorunusDerinlik - Mm(5), string.Format(CultureInfo.InvariantCulture, Mtl.H_74A, AralikMetni(levM, mevcutA), AralikMetni(yatM, g.DuseyAralikM), yalnizBi ? (kazikVar ? string.Format(CultureInfo.InvariantCulture, "TABLA BOYU L={0:0.###} m → ~{1:0.###} m SONSUZ ŞERIT", duvar.DuvarUzunluguM, duvarUz) : "TABLA BOYU ≈ SONSUZ ŞERIT") : string.Format(CultureInfo.InvariantCulture, "TABLA BOYU L={0:0.###} m ({1} KARO)", duvar.DuvarUzunluguM, karo)), Mm(1.8));
        // Tables are placed in paper millimetres 6 mm below the drawing area. The row table starts
        // at the left limit, the results table 150 mm to its right, and the detail 135 mm further
        // on.
        var legY = disAlt - 6;
        CiviTablosu(d, olcek, g, duvar, p, sinirSol, legY);
        var legX = sinirSol + 150;
        SonucTablosu(d, olcek, p, legX, legY);
        var tabX = legX + 100 + 35;
        KaplamaDetayi(d, olcek, g, tabX, legY);
        var mf = new DxfYuzeyi(d);
        Antet.Cerceve(mf, olcek);
        // Blank identity fields get class defaults, while the scale text is always overwritten
        // with the chosen scale.
        Antet.Ciz(mf, p.Kimlik with
        {
            Konu = string.IsNullOrWhiteSpace(p.Kimlik.Konu) ? Mtl.CIVI_C1 : p.Kimlik.Konu,
            Yonetmelik = string.IsNullOrWhiteSpace(p.Kimlik.Yonetmelik) ? Mtl.CIVI_YONETMELIK_SHA_B4 : p.Kimlik.Yonetmelik,
            Malzeme = string.IsNullOrWhiteSpace(p.Kimlik.Malzeme) ? PaftaKimligi.MalzemeMetni(g.Kaplama.BetonSinifi, g.DonatiFyMpa > 0 ? string.Format(CultureInfo.InvariantCulture, Metinler.ZEMIN_CIV_B7, g.DonatiFyMpa) : null, null) : p.Kimlik.Malzeme,
            PaftaAdi = string.IsNullOrWhiteSpace(p.Kimlik.PaftaAdi) ? Mtl.CIVI_SIH_PAFTA_20dc : p.Kimlik.PaftaAdi,
            PaftaNo = string.IsNullOrWhiteSpace(p.Kimlik.PaftaNo) ? Ddl.CIVI_SIH_087A : p.Kimlik.PaftaNo,
            Olcek = olcek.Metin,
        }, olcek);
        return d.Build();

        // These local helpers capture okx, oky, plx, ply and the scale, so they give correct
        // positions only after those values are set above.
        double Mm(double mm) => olcek.Mm(mm);
        void Cizgi(string katman, double x1, double y1, double x2, double y2) => d.Line(katman, x1 + okx, y1 + oky, x2 + okx, y2 + oky);
        void Yaz(string katman, double x, double y, string metin, double h = 2.5) => d.Text(katman, x + okx, y + oky, metin, Mm(h));
        void PlanCizgi(double x1, double y1, double x2, double y2) => d.Line(KatGorunus, plx + x1, ply + y1, plx + x2, ply + y2);
        // Tik draws a 45° slash whose horizontal and vertical extent both equal tikBoyu, centred
        // on the station.
        void Tik(double x, double y) => d.Line(KatGorunus, x - tikBoyu * 0.5, y - tikBoyu * 0.5, x + tikBoyu * 0.5, y + tikBoyu * 0.5);
    }

    /// <summary>
    /// Everything here is in paper millimetres and is multiplied by the unit factor when written.
    /// Each row takes 5 mm and the title band 7 mm. For example, 4 rows give (4+1)*5+2 = 27 mm.
    /// Cells beyond the shorter of a row and the width list are not written.
    /// </summary>
    private static void Tablo(DxfWriter d, Olcek olcek, double ox, double oy, string baslik, IReadOnlyList<string[]> satirlar, double[] genislikler)
    {
        var es = olcek.BirimCarpani;
        var genislik = genislikler.Sum();
        var yukseklik = (satirlar.Count + 1) * 5.0 + 2;
        var alt = oy - yukseklik;
        Cizgi(ox, alt, ox + genislik, alt);
        Cizgi(ox + genislik, alt, ox + genislik, oy);
        Cizgi(ox + genislik, oy, ox, oy);
        Cizgi(ox, oy, ox, alt);
        Cizgi(ox, oy - 5 - 2, ox + genislik, oy - 5 - 2);
        d.Text(CiviYerlestirmePaftasi.KatGrafik, (ox + 1.5) * es, (oy - 5) * es, baslik, olcek.Mm(2.5));
        var y = oy - 5 - 2;
        foreach (var satir in satirlar)
        {
            y -= 5;
            var x = ox;
            for (int s = 0; s < satir.Length && s < genislikler.Length; s++)
            {
                d.Text(CiviYerlestirmePaftasi.KatGrafik, (x + 1) * es, (y + 1.3) * es, satir[s], olcek.Mm(1.8));
                x += genislikler[s];
            }
        }

        void Cizgi(double x1, double y1, double x2, double y2) => d.Line(CiviYerlestirmePaftasi.KatDutVerici, x1 * es, y1 * es, x2 * es, y2 * es);
    }

    /// <summary>
    /// Kisalt cuts to the first n characters and returns shorter strings unchanged.
    /// </summary>
    private static string Kisalt(string m, int n) => m.Length > n ? m[..n] : m;
    private static string Sec(string ilk, string ikinci) => Diagnostics.Pick(ilk, ikinci);
    /// <summary>
    /// One value prints as itself, several print as first - last (callers pass ascending lists),
    /// and none falls back to v.
    /// </summary>
    internal static string AralikMetni(List<double> l, double v) => l.Count == 1 ? l[0].ToString("0.###", CultureInfo.InvariantCulture) : l.Count > 1 ? string.Format(CultureInfo.InvariantCulture, "{0:0.###} - {1:0.###}", l[0], l[^1]) : v.ToString("0.###", CultureInfo.InvariantCulture);
    /// <summary>
    /// Only scales of 50 and above from the standard series are used, kept in series order, which
    /// the fit loop depends on.
    /// </summary>
    private static readonly int[] OlcekSerisi = StandartOlcek.Seri.Where(o => o >= 50).ToArray();

    /// <summary>
    /// The three returned values are the demand, the resistance and the utilisation ratio, and any
    /// of them can be NaN. Resistance is the smaller of the two design capacities, and only when
    /// the governing surface cuts the row.
    /// </summary>
    public static (double, double, double) SiraTalepDirencOrani(ZeminCivisiPaftasiGirdi p, int siraNo)
    {
        var talep = p.Cikti?.Talep?.Satirlar.FirstOrDefault(s => s.SiraNo == siraNo);
        double TdMaksKn = talep is not null && double.IsFinite(talep.TdMaksKn) ? talep.TdMaksKn : double.NaN;
        var sira = p.Kosum?.Belirleyen?.SiraSonuclari.FirstOrDefault(a => a.No == siraNo);
        double minCXsiyP = sira is not null && !sira.YuzeyKesmiyor ? Math.Min(sira.SiyrilmaTasarimKn, sira.CelikTasarimKn) : double.NaN;
        var kosumOr = double.NaN;
        // The ratio is the largest finite check ratio of this row over every stage.
        foreach (var k in p.Kosum?.Kademeler ?? new List<KademeKosumSonucu>())
        {
            var ss = k.SiraSonuclari.Where(a => a.No == siraNo);
            foreach (var a in ss)
            {
                foreach (var r in new[] { a.KopmaTahkikOrani, a.SiyrilmaTahkikOrani })
                {
                    if (!double.IsFinite(r)) continue;
                    if (double.IsNaN(kosumOr) || r > kosumOr) kosumOr = r;
                }
            }
        }
        // When no demand row exists, the larger design force of the governing result is used,
        // provided Math.Max yields a finite value.
        if (double.IsNaN(TdMaksKn) && sira is not null)
        {
            var T = Math.Max(double.IsFinite(sira.TdMaksKopmaKn) ? sira.TdMaksKopmaKn : double.NaN,
                              double.IsFinite(sira.TdMaksSiyrilmaKn) ? sira.TdMaksSiyrilmaKn : double.NaN);
            if (double.IsFinite(T)) TdMaksKn = T;
        }
        // The ratio is derived only when the stages gave none. Example: 120 kN demand over 150 kN
        // resistance gives 0.8.
        if (double.IsNaN(kosumOr) && double.IsFinite(TdMaksKn) && double.IsFinite(minCXsiyP) && minCXsiyP > 1e-9)
            kosumOr = TdMaksKn / minCXsiyP;
        return (TdMaksKn, minCXsiyP, kosumOr);
    }

    /// <summary>
    /// The missing-stage, zero-length and invalid-deformation warnings come first, followed by one
    /// prefixed line for each reason that TaslakNedenleri returns.
    /// </summary>
    public static List<string> OnKontrolUyarilari(ZeminCivisiPaftasiGirdi p)
    {
        ArgumentNullException.ThrowIfNull(p);
        var d = new List<string>();
        if (p.Kosum is null || p.Kosum.Kademeler.Count == 0)
            d.Add(Metinler.ZEMIN_CIV_ONK_088);
        if (p.Kurulan.Duvar.DuvarUzunluguM <= 1e-9)
            d.Add(Metinler.ZEMIN_CIV_ONK_080);
        var sls = p.Cikti?.Sls;
        if (sls is not null && !sls.Gecerli)
            d.Add(Metinler.ZEMIN_CIV_ONK_b3);
        foreach (var k in TaslakNedenleri(p))
            d.Add(Mtl.ZEMIN_CIV_ONK_RESMI61 + k);
        return d;
    }

    /// <summary>
    /// Missing stages or missing output each give a single reason and stop there. Otherwise the
    /// unmet items of the overall verdict are returned, and the list can be empty.
    /// </summary>
    public static List<string> TaslakNedenleri(ZeminCivisiPaftasiGirdi p)
    {
        var n = new List<string>();
        if (p.Kosum is null || p.Kosum.Kademeler.Count == 0)
        {
            n.Add(Metinler.TASLAK_BEC4);
            return n;
        }
        if (p.Cikti is null)
        {
            n.Add(Metinler.TASLAK_THH);
            return n;
        }
        n.AddRange(ZeminCivisiTablolari.GenelHukum(p.Girdi, p.Kosum, p.Cikti).Edilmeyenler);
        return n;
    }

    /// <summary>
    /// The first row is the header. Cells whose value is not finite show the placeholder, and a
    /// ratio above 1 (with a 1e-12 tolerance) gets a suffix. The column widths sum to 143 mm.
    /// </summary>
    private static void CiviTablosu(DxfWriter d, Olcek olcek, ZeminCivisiSihirbazGirdisi g, ZeminCivisiDuvari duvar, ZeminCivisiPaftasiGirdi p, double ox, double oy)
    {
        var satirlar = new List<string[]>();
        satirlar.Add(new[] { Mtl.CIVI_TABLO_BASLIK_edc2, Mtl.CIVI_TABLO_BASLIK_35d1, Metinler.Paft(Vk.p_15d1), Metinler.Paft(Vk.p_784f), Metinler.Paft(Vk.p_5fa8), Metinler.Paft(Vk.p_6b51), Metinler.Paft(Vk.p_9a85), Mtl.ZEMIN_CIV_BP_b44f, Mtl.ZEMIN_CIV_BP_241c });
        foreach (var q in duvar.Siralar)
        {
            var (td1, cr1, or1) = SiraTalepDirencOrani(p, q.No);
            satirlar.Add(new[] { Mtl.CIVI_TABLO_BASLIK_e443 + q.No.ToString(CultureInfo.InvariantCulture), q.BaslikKotu.ToString(Metinler.Kot, CultureInfo.InvariantCulture), q.BoyM.ToString(Metinler.P0, CultureInfo.InvariantCulture), q.EgimDerece.ToString(Metinler.M1, CultureInfo.InvariantCulture), (q.DelgiCapiM * 1000).ToString(Metinler.M1, CultureInfo.InvariantCulture), string.Format(CultureInfo.InvariantCulture, Metinler.Paft(Vk.p_8d49), q.DonatiCapiMm, q.DonatiFyMpa), double.IsFinite(td1) ? td1.ToString(Metinler.P0, CultureInfo.InvariantCulture) : Metinler.Datasiz, double.IsFinite(cr1) ? cr1.ToString(Metinler.P0, CultureInfo.InvariantCulture) : Metinler.Datasiz, double.IsFinite(or1) ? or1.ToString(Metinler.Kot, CultureInfo.InvariantCulture) + (or1 > 1.000000000001 ? Mtl.ZEMIN_CIV_BP_2307 : string.Empty) : Metinler.Datasiz });
        }
        Tablo(d, olcek, ox, oy, Sec(Mtl.CIVI_TABLO_BASLIK_7d4a, Mtl.ZEMIN_CIV_BP_1e74), satirlar, [11, 15, 11, 13, 15, 24, 20, 17, 17]);
    }

    /// <summary>
    /// The table has two columns. Without stages it holds only two placeholder rows. Otherwise rows
    /// are added one by one, each only when its result object exists.
    /// </summary>
    private static void SonucTablosu(DxfWriter d, Olcek olcek, ZeminCivisiPaftasiGirdi p, double ox, double oy)
    {
        var sat1 = new List<string[]>();
        var kosum = p.Kosum;
        if (kosum is null || kosum.Kademeler.Count == 0)
        {
            sat1.Add(new[] { Sec(Mtl.ZEMIN_CIV_RESMI61_801f, Mtl.ZEMIN_CIV_ONK_e505), Sec(Mtl.NIHAI_KONTROL_RESMI61_77ac, Mtl.ZEMIN_CIV_c541) });
            sat1.Add(new[] { Metinler.Bos, Sec(Mtl.ISVEREN_KARARI_VE_765d, Mtl.ZEMIN_CIV_a553) });
        }
        else
        {
            var bel = kosum.Belirleyen;
            sat1.Add(new[] { Sec(Mtl.ZEMIN_CIV_RESMI61_09ed, Mtl.ZEMIN_CIV_RESMI61_2f28), GleSolver.NameOf(SolverChoiceMap.ToMethod(kosum.Yontem)) });
            sat1.Add(new[] { Sec(Mtl.ZEMIN_CIV_RESMI61_acd6, Mtl.ZEMIN_CIV_RESMI61_e8e7), bel is null ? Metinler.Datasiz : Kisalt(bel.Kademe.Etiket, 48) });
            sat1.Add(new[] { Sec(Mtl.ZEMIN_CIV_RESMI61_e2db, Mtl.ZEMIN_CIV_RESMI61_727e), bel is null ? Metinler.Datasiz : string.Format(CultureInfo.InvariantCulture, Mtl.ZEMIN_CIV_RESMI61_6ed3, bel.GuvenlikSayisi, bel.GerekliGuvenlik) });
            sat1.Add(new[] { Sec(Mtl.TOPLANTI_TUTANAGI_A323_93ae, Mtl.ZEMIN_CIV_RESMI61_0824), kosum.HepsiYeterli ? Sec(Mtl.ZEMIN_CIV_TR_be6c, Mtl.ZEMIN_CIV_TR_717e) : Sec(Mtl.ISVEREN_KARARI_VE_765d, Mtl.ZEMIN_CIV_a553) });
            if (kosum.DisAramaYapildi)
            {
                var dis = kosum.DisBelirleyen;
                sat1.Add(new[] { Sec(Mtl.ZEMIN_CIV_TR_cf9f, Mtl.ZEMIN_CIV_TR_7199), dis is null ? Sec(Mtl.AST_DUVARI_KNT_DIS_7597, Mtl.ZEMIN_CIV_TR_aa9d) : string.Format(CultureInfo.InvariantCulture, Sec(Mtl.ZEMIN_CIV_TR_4445, Mtl.ZEMIN_CIV_TR_c582), dis.GuvenlikSayisi, dis.GerekliGuvenlik, dis.Yeterli ? Metinler.Yeterli : Metinler.Yetersiz, dis.OtelenmeJ ? Mtl.ZEMIN_CIV_TR_2652 : string.Empty) });
            }
            var kap = p.Cikti?.Kaplama;
            if (kap is not null)
            {
                sat1.Add(new[] { Sec(Mtl.ZEMIN_CIV_TR_fd32, Mtl.ZEMIN_CIV_TR_3aba), kap.Yeterli ? Sec(Mtl.ZEMIN_CIV_TR_4653, Mtl.ZEMIN_CIV_TR_51a7) : kap.Gecerli ? Metinler.Yetersiz : Sec(Mtl.ZEMIN_CIV_TR_172c, Mtl.ZEMIN_CIV_TR_ae2c) });
                if (kap.Hasir is { } has) sat1.Add(new[] { Sec(Mtl.ZEMIN_CIV_TR_b0f8, Mtl.ZEMIN_CIV_TR_edee), HasirMetni(has) });
            }
            var kayma = p.Cikti?.TabandaKayma;
            if (kayma is not null)
                sat1.Add(new[] { Sec(Mtl.ZEMIN_CIV_TR_75ec, Mtl.ZEMIN_CIV_TR_7a2c), kayma.Gecerli ? string.Format(CultureInfo.InvariantCulture, Sec(Mtl.ZEMIN_CIV_TR_5b6b, Mtl.ZEMIN_CIV_TR_5226), kayma.GuvenlikSayisi, kayma.Yeterli ? Metinler.Yeterli : Metinler.Yetersiz) : Sec(Mtl.ZEMIN_CIV_TR_377b, Mtl.ZEMIN_CIV_TR_7a3f) });
            var kab = p.Cikti?.Kabarma;
            if (kab is not null)
                sat1.Add(new[] { Sec(Mtl.ZEMIN_CIV_TR_819a, Mtl.ZEMIN_CIV_TR_a549), !kab.Uygulanir ? Sec(Mtl.ZEMIN_CIV_TR_bec1, Mtl.ZEMIN_CIV_TR_20d0) : !kab.Gecerli ? Sec(Mtl.ZEMIN_CIV_TR_377b, Mtl.ZEMIN_CIV_TR_7a3f) : string.Format(CultureInfo.InvariantCulture, Sec(Mtl.ZEMIN_CIV_TR_0544, Mtl.ZEMIN_CIV_TR_978d), kab.Oran, kab.Yeterli ? Metinler.Yeterli : Metinler.Yetersiz) });
            var sls = p.Cikti?.Sls;
            if (sls is not null)
                sat1.Add(new[] { Mtl.ZEMIN_CIV_TR_9bb1, sls.Gecerli ? string.Format(CultureInfo.InvariantCulture, Sec(Mtl.ZEMIN_CIV_TR_ea93, Mtl.ZEMIN_CIV_TR_92da), sls.DeltaHM * 1000, sls.SinirM * 1000, sls.DdefM, sls.BagintiGecerli ? string.Empty : Sec(Mtl.ZEMIN_CIV_TR_7e14, Mtl.ZEMIN_CIV_TR_4f4b)) : Sec(Mtl.ZEMIN_CIV_RESMI61_de58, Mtl.TABAKA_SINIR_DEGERLER_D2A8_8102) });
            var yak = p.Cikti?.Yaklasim;
            if (yak is not null)
                sat1.Add(new[] { Sec(Mtl.ISLEM_OLCEK_CIZIM_PAFTASI_5c77, Mtl.ZEMIN_CIV_TR_3d3e), yak.Yaklasim == HesapYaklasimi.BirlikteCokluKatsayisi ? Sec(Mtl.ZEMIN_CIV_TR_8860, Mtl.ZEMIN_CIV_TR_9c26) : Sec(Mtl.ZEMIN_CIV_TR_fabc, Mtl.ZEMIN_CIV_TR_b2b4) });
            var nk = p.Cikti?.NihaiKaplama;
            if (nk is not null)
            {
                sat1.Add(new[] { Sec(Mtl.ZEMIN_CIV_TR_952b, Mtl.PATLAMA_RG_dd3c_C200), nk.Yeterli ? Sec(Mtl.ZEMIN_CIV_TR_4653, Mtl.ZEMIN_CIV_TR_51a7) : nk.Gecerli ? Metinler.Yetersiz : Sec(Mtl.ZEMIN_CIV_TR_377b, Mtl.ZEMIN_CIV_TR_7a3f) });
                if (nk.Egilme?.Hasir is { } has2) sat1.Add(new[] { Sec(Mtl.ZEMIN_CIV_RESMI61_0f0b, Mtl.EGILME_KONT054E), HasirMetni(has2) });
            }
            // The verdict cell is chosen in priority order: insufficient, then unmet items, then
            // the case flagged by GdaGerekli, and only then sufficient.
            if (p.Cikti is { } ciktiStn)
            { var gh = ZeminCivisiTablolari.GenelHukum(p.Girdi, kosum, ciktiStn); sat1.Add(new[] { Sec(Mtl.ZEMIN_CIV_TR_0432, Mtl.FIGURE_SEKILDEGI_GOSTERILEN_4f5f_BOZULMA_UCUN_b641), !gh.Yeterli ? Metinler.Yetersiz : gh.Edilmeyenler.Count > 0 ? Mtl.NIHAI_KONTROL_RESMI61_5689 : gh.GdaGerekli ? Sec(Mtl.ZEMIN_CIV_RESMI61_b6f0, Mtl.ZEMIN_CIV_RESMI61_16be) : Sec(Mtl.ZEMIN_CIV_TR_4653, Mtl.ZEMIN_CIV_TR_51a7) }); }
            var lam = p.Cikti?.GerekliKuvvet;
            if (lam is not null && double.IsFinite(lam.EnBuyukLambda))
                sat1.Add(new[] { Sec(Mtl.ZEMIN_CIV_TR_da6b, Mtl.ZEMIN_CIV_TR_aaf3), lam.EnBuyukLambda.ToString(Metinler.F2, CultureInfo.InvariantCulture) });
            sat1.Add(new[] { Sec(Mtl.RESMI61_DIS_AAE5_8297, Mtl.ZEMIN_CIV_TR_5071), Sec(Mtl.ZEMIN_CIV_TR_dd25, Mtl.ZEMIN_CIV_TR_2f20) });
        }
        Tablo(d, olcek, ox, oy, Sec(Mtl.TABAKA_TUTUCU_KUVVET_HESABI_SONUCLARI_8da6, Mtl.ZEMIN_CIV_TR_6044), sat1, [38, 90]);
    }

    /// <summary>
    /// The sufficiency text is set only when both direction flags are known. A suggestion is
    /// appended whenever one exists and the two flags are not both true.
    /// </summary>
    private static string HasirMetni(HasirDegerlendirme h)
    {
        var sK = h.DuseyYeterli.HasValue && h.YatayYeterli.HasValue ? (h.DuseyYeterli.Value && h.YatayYeterli.Value ? Metinler.Yeterli : Metinler.Yetersiz + (h.DuseyYeterli.Value ? Sec(Mtl.ZEMIN_CIV_NOT_372e, Mtl.ZEMIN_CIV_NOT_376d) : h.YatayYeterli.Value ? Sec(Mtl.ZEMIN_CIV_NOT_d0ef, Mtl.ZEMIN_CIV_NOT_9f8a) : string.Empty)) : Metinler.Datasiz;
        var temel = h.Okuma.Hasir is { } ht ? string.Format(CultureInfo.InvariantCulture, Sec(Mtl.ZEMIN_CIV_NOT_e08c, Mtl.ZEMIN_CIV_NOT_e76e), ht.Ad, Sayi(ht.AsDuseyMm2PerM), Sayi(ht.AsYatayMm2PerM), Sayi(h.GerekliDuseyMm2PerM), Sayi(h.GerekliYatayMm2PerM), sK) : string.Format(CultureInfo.InvariantCulture, Sec(Mtl.SS_KAP_HSR_CSH_e237, Mtl.ZEMIN_CIV_NOT_5e74), h.Okuma.Bos ? Mtl.ZEMIN_CIV_NOT_8912 : Mtl.REDAN_PREDIMENSIYONLAMA_854B_c0c1, Sayi(h.GerekliDuseyMm2PerM), Sayi(h.GerekliYatayMm2PerM));
        return h.Oneri is not null && !(h.DuseyYeterli == true && h.YatayYeterli == true) ? temel + Sec(Mtl.REDAN_PREDIMENSIYONLAMA_854B_0d0e, Mtl.REDAN_PREDIMENSIYONLAMA_854B_bd03) + h.Oneri.Ad : temel;
    }

    /// <summary>
    /// Centimetre values taken from metres times 100, and from millimetres over 10, are drawn
    /// directly as paper millimetres, which makes the detail 1:10.
    /// </summary>
    private static void KaplamaDetayi(DxfWriter d, Olcek olcek, ZeminCivisiSihirbazGirdisi g, double ox, double oy)
    {
        var es = olcek.BirimCarpani;
        d.Text(CiviYerlestirmePaftasi.KatGrafik, ox * es, oy * es, Mtl.CIVI_POR_SIH_FGF_2269, olcek.Mm(2.5));
        var kya = g.Kullanim == CiviKullanim.Kalici && g.Kaplama.KaliciKalinlikM > 1e-6;
        // The first lining layer uses the temporary thickness, except in permanent use without a
        // permanent thickness, where the permanent value is used. Either way it is at least 0.05
        // m, which is 5 mm on paper.
        var geduvar = Math.Max(0.05, kya ? g.Kaplama.GeciciKalinlikM : g.Kullanim == CiviKullanim.Kalici ? g.Kaplama.KaliciKalinlikM : g.Kaplama.GeciciKalinlikM) * 100;
        var kyduvar = kya ? g.Kaplama.KaliciKalinlikM * 100 : 0;
        var pgymh = Math.Max(0.1, g.Kaplama.PlakaKenarM) * 100;
        var ktyvar = Math.Max(2, g.Kaplama.PlakaKalinligiMm / 10.0);
        var clClh = Math.Max(0.05, g.DelgiCapiM) * 100;
        // The centre line lies 12 mm below the top plus half of the larger of the plate side and
        // 40 mm, so small plates still get a fixed-size drawing.
        var plgf1 = oy - 12 - 0.5 * Math.Max(pgymh, 40);
        var sgc = ox + 30;
        var xhy = Math.Max(pgymh, 40) * 0.5 + 8;
        Cizgi(sgc, plgf1 - xhy, sgc, plgf1 + xhy);
        Cizgi(sgc + geduvar, plgf1 - xhy, sgc + geduvar, plgf1 + xhy);
        // The bore lines run 25 mm behind the face, and the bar axis continues 8 mm past the
        // plate.
        Cizgi(sgc - 25, plgf1 + clClh / 2, sgc, plgf1 + clClh / 2);
        Cizgi(sgc - 25, plgf1 - clClh / 2, sgc, plgf1 - clClh / 2);
        Cizgi(sgc - 25, plgf1, sgc + geduvar + ktyvar + 8, plgf1);
        Cizgi(sgc + geduvar, plgf1 - pgymh / 2, sgc + geduvar + ktyvar, plgf1 - pgymh / 2);
        Cizgi(sgc + geduvar + ktyvar, plgf1 - pgymh / 2, sgc + geduvar + ktyvar, plgf1 + pgymh / 2);
        Cizgi(sgc + geduvar + ktyvar, plgf1 + pgymh / 2, sgc + geduvar, plgf1 + pgymh / 2);
        // A 5 mm by 6 mm box outside the plate closes the bar end.
        Cizgi(sgc + geduvar + ktyvar, plgf1 - 3, sgc + geduvar + ktyvar + 5, plgf1 - 3);
        Cizgi(sgc + geduvar + ktyvar + 5, plgf1 - 3, sgc + geduvar + ktyvar + 5, plgf1 + 3);
        Cizgi(sgc + geduvar + ktyvar + 5, plgf1 + 3, sgc + geduvar + ktyvar, plgf1 + 3);
        if (kya)
        {
            Cizgi(sgc + geduvar + kyduvar, plgf1 - xhy, sgc + geduvar + kyduvar, plgf1 + xhy);
            var sn = g.Kaplama.Nihai ?? new NihaiKaplamaTanimi();
            // A stud length that is not given defaults to the larger of 5 and 0.6 times the
            // permanent thickness in centimetres. A missing head diameter defaults to 3.
            var saBy = sn.SaplamaBoyuMm > 0 ? sn.SaplamaBoyuMm / 10.0 : Math.Max(5.0, 0.6 * kyduvar);
            var sbduvar = sn.SaplamaBasCapiMm > 0 ? sn.SaplamaBasCapiMm / 10.0 : 3.0;
            // Two studs are drawn, a third of the plate side above and below the centre line.
            foreach (var by in new[] { plgf1 - pgymh / 3, plgf1 + pgymh / 3 })
            {
                Cizgi(sgc + geduvar + ktyvar, by, sgc + geduvar + ktyvar + saBy, by);
                Cizgi(sgc + geduvar + ktyvar + saBy, by - sbduvar / 2, sgc + geduvar + ktyvar + saBy, by + sbduvar / 2);
            }
        }
        var ayK = plgf1 - xhy - 4;
        Yaz(ox, ayK, string.Format(CultureInfo.InvariantCulture, Mtl.ACIKLAMA_KAPLAMA_FC57, geduvar / 100 * 100, g.Kaplama.BetonSinifi, string.IsNullOrWhiteSpace(g.Kaplama.HasirTanimi) ? Metinler.Bos : "HASIR " + g.Kaplama.HasirTanimi));
        Yaz(ox, ayK - 4, string.Format(CultureInfo.InvariantCulture, Mtl.ACIKLAMA_PLAKA_KENARI_PKG, g.Kaplama.PlakaKenarM * 1000, g.Kaplama.PlakaKalinligiMm));
        Yaz(ox, ayK - 8, string.Format(CultureInfo.InvariantCulture, Mtl.ACIKLAMA_DONATI_FB8, g.DonatiCapiMm, g.DonatiFyMpa, g.DelgiCapiM * 1000));
        var kosLe = g.Kullanim == CiviKullanim.Kalici
                ? Sec(Mtl.ZEMIN_CIV_KOS_2ceb, Mtl.ZEMIN_CIV_KOS_f5d4) + (g.Koruma == KorozyonKorumasi.FedaKalinligi ? Sec(Mtl.YATAY_DENGE_YUK_b658_8c1f, Mtl.YATAY_DENGE_YUK_1ec4) : g.Koruma == KorozyonKorumasi.CiftKoruma ? Sec(Mtl.YATAY_DENGE_YUK_0a00, Mtl.YATAY_DENGE_YUK_8a23) : Sec(Mtl.YATAY_DENGE_YUK_c61e, Mtl.YATAY_DENGE_YUK_f31f))
                : Sec(Mtl.ZEMIN_CIV_KOS_22b0, Mtl.ZEMIN_CIV_KOS_d231);
        Yaz(ox, ayK - 12, kosLe);
        if (kya)
        {
            var sn = g.Kaplama.Nihai ?? new NihaiKaplamaTanimi();
            Yaz(ox, ayK - 16, string.Format(CultureInfo.InvariantCulture, Mtl.ACIKLAMA_NIHAI_SAP_D06, g.Kaplama.KaliciKalinlikM * 100, string.IsNullOrWhiteSpace(sn.BetonSinifi) ? Mtl.GRAFIK_MEVCUT_TABLAYA_BITISIK_0258 : sn.BetonSinifi, string.IsNullOrWhiteSpace(sn.HasirTanimi) ? string.Empty : "HASIR " + sn.HasirTanimi));
            Yaz(ox, ayK - 20, string.Format(CultureInfo.InvariantCulture, Mtl.ACIKLAMA_SAPLAMA_BECF32, sn.SaplamaSayisi, PozitifSayi(sn.SaplamaGovdeCapiMm), PozitifSayi(sn.SaplamaBoyuMm), PozitifSayi(sn.SaplamaBasCapiMm), PozitifSayi(sn.SaplamaBasKalinligiMm), PozitifSayi(sn.SaplamaAraligiMm)));
        }

        void Cizgi(double x1, double y1, double x2, double y2) => d.Line(KatDetay, x1 * es, y1 * es, x2 * es, y2 * es);
        void Yaz(double x, double y, string metin) => d.Text(KatDetay, x * es, y * es, metin, olcek.Mm(1.8));
    }

    internal static string Sayi(double d) => double.IsFinite(d) ? d.ToString(Metinler.M1, CultureInfo.InvariantCulture) : Metinler.Datasiz;

    /// <summary>
    /// The adapter forwards lines and text to the writer with no scaling or offset, so the title
    /// block must pass final coordinates.
    /// </summary>
    private sealed class DxfYuzeyi : IPaftaYuzeyi
    {
        private DxfWriter yazici;
        public DxfYuzeyi(DxfWriter d)
        {
            this.yazici = d;
        }

        public void Cizgi(string katman, double x1, double y1, double x2, double y2)
        {
            yazici.Line(katman, x1, y1, x2, y2);
        }

        public void Metin(string katman, double x, double y, double yukseklik, string metin)
        {
            yazici.Text(katman, x, y, metin, height: yukseklik);
        }
    }

    /// <summary>
    /// PozitifSayi prints zero or negative values as the placeholder text.
    /// </summary>
    internal static string PozitifSayi(double d) => d > 0 ? d.ToString(Ddl.MIN_KODON_023C, CultureInfo.InvariantCulture) : Metinler.Datasiz;
}
