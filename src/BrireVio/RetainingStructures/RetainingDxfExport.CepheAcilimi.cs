/*
 * Draws one retaining-wall bay as a facade elevation onto a sheet, or, when yatayDonati is set,
 * the same section with its horizontal bar rows. CepheAcilimiCiz first fixes the bay length and
 * the shifted levels. It then draws the level lines, the bay edges, the joint break marks, the
 * ground and the level labels. Buttress axes and weep holes follow, but only outside horizontal
 * mode. In horizontal mode it instead draws bar rows taken from the position list and the lap-zone
 * list. Info strings collected in bilgiler along the way are written, word-wrapped, below the
 * dimensions, and the y reached there is returned.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BrireVio.RetainingStructures;

public static partial class RetainingDxfExport
{
    /// <summary>Temsili anonun cephe acilimini (ya da yatay donati acilimini) cizer; ano boyunu ve son yazi satirinin kotunu dondurur.</summary>
    private static (double x0, double x1) CepheAcilimiCiz(Pafta p, RetainingWallAlternative wall, RetainingModuleSettings s, IReadOnlyList<RetainingDonatiPoz> pozlar, DemirListesiSonucu dl, bool yatayDonati = false, int anoIdx = -1, double yOfs = 0)
    {
        // Text height of the sheet; most offsets and gaps below scale with it, with fixed minimums
        // in metres.
        var yazi = p.Yazi;
        // Level texts, horizontal bar rows and their stacked labels go through the shared facade
        // helpers.
        string KotMetni(double goreli) => new CepheCizici { wall = wall }.KotYazisi(goreli);
        // Each row gets a fresh state whose net length clears the cover at both ends; for example
        // sonX = 5 and pasM = 0.05 give 4.9. Stock length is at least 1 m.
        void YatayDonatiSira(Pafta pp, double sonX, double pasM, double y, int capMm, bool tek, bool konumI, int sira)
        {
            var a = new YatayDonatiDurumu { net = Math.Max(0, sonX - 2 * pasM), stok = Math.Max(1.0, s.DonatiTicariBoyM), pas = pasM };
            new CepheCizici { wall = wall, p = pp, s = s, yazi = yazi }.YatayDonatiSirasi(y, capMm, tek, konumI, sira, ref a);
        }
        // Threads the running label y through etY, so successive labels stack instead of
        // overlapping; the helper's updated etiketY is copied back.
        void PendekiYazi(Pafta pp, double ankX, double ankY, string metin, double etX, ref double etY)
        {
            var a = new YatayDonatiDurumu { etiketY = etY };
            new CepheCizici { p = pp, yazi = yazi, etiketX = etX }.PendeEtiket(ankX, ankY, metin, ref a);
            etY = a.etiketY;
        }
        var (_, _, fy0, _) = RetainingGeometry.WallBounds(wall);
        // z is the wall top, z0 the base bottom and z1 the slab top; every level is shifted by
        // yOfs, which moves the whole elevation vertically.
        double z = RetainingGeometry.WallTopY(wall) + yOfs, z0 = fy0 + yOfs, z1 = RetainingGeometry.PlakUstY(wall) + yOfs;
        bool temel = wall.WallType == RetainingWallType.ReinforcedConcrete;
        // A base key counts only on reinforced-concrete walls with a positive depth.
        bool ziyanak = temel && wall.HasBaseKey && wall.BaseKeyDepth > 1e-6;
        // With a key, zk = z0 + BaseKeyDepth; for example z0 = -1.0 and depth 0.4 give zk = -0.6.
        // Without a key, zk equals z0.
        double zk = ziyanak ? z0 + wall.BaseKeyDepth : z0;
        double kaziY = z - RetainingGeometry.PassiveSurfaceDepth(wall);
        // The depth is clamped to zero or more, so belY never exceeds z; when they are equal, the
        // back-surface lines are skipped.
        double belY = z - Math.Max(0, wall.RetainedSurfaceDepth);
        double h = z - z0;
        var anolar = RetainingAno.Boylar(wall, s.DilatasyonAraligiM);
        // The longest bay is drawn by default; with no bays, the full 3D depth is used and the bay
        // is numbered 1.
        double x1 = anolar.Count > 0 ? anolar.Max() : RetainingGeometry.Depth3D(wall);
        // anoNo is 1-based and points at the first bay holding the maximum length.
        int anoNo = anolar.Count > 0 ? anolar.IndexOf(anolar.Max()) + 1 : 1;
        // anoIdx verilirse temsili ano (en uzun) degil, o anonun kendi boyu cizilir
        if (anoIdx >= 0 && anoIdx < anolar.Count) { x1 = anolar[anoIdx]; anoNo = anoIdx + 1; }
        // The drawn bay is at least 1 m long, even for a shorter indexed bay.
        x1 = Math.Max(1, x1);
        const double x0 = 0;
        // The title sits at least 1.6 m above the wall top.
        double azY = z + Math.Max(1.6, yazi * 12);
        p.Text(0, azY + yazi * 1.6, yazi * 1.2, "YAZI", yatayDonati
            ? FormattableString.Invariant($"YATAY DONATI ACILIMI - ANO A{anoNo} (L = {x1:0.00} m) - AYNI CEPHE KESITI")
            : FormattableString.Invariant($"CEPHE ACILIMI - TEMSILI ANO A{anoNo} (L = {x1:0.00} m) - OLCEK 1/{p.Payda}"), 0, true);
        p.YatayAt(z, x0, x1, "CEPHE"); // duvar üstü
        // The slab-top line appears only when there is a toe: a reinforced-concrete toe over 1 cm,
        // or a stone wall with a concrete base whose toe extension is over 1 cm. && binds tighter
        // than ||.
        if ((temel && wall.ToeWidth > 0.01) || wall.WallType == RetainingWallType.Stone && wall.HasConcreteBase && wall.ConcreteBaseToeExt > 0.01)
            p.YatayAt(z1, x0, x1, "CEPHE"); // plak üstü
        p.YatayAt(zk, x0, x1, "CEPHE"); // temel/ziyanak tabanı
        if (ziyanak) p.YatayAt(z0, x0, x1, "CEPHE"); // temel tabanı
        // Both bay ends are drawn from z0 up to z; kaziY is passed so the call can treat the part
        // below the front excavation differently.
        foreach (double ax in new[] { 0.0, x1 })
            p.GorunenGizli(ax, z0, ax, z, kaziY, "CEPHE"); // ano kenarları
        // geri means a bay exists before this one, and ileri means one exists after it. For
        // example, with 3 bays and anoNo 2, both are true.
        bool geri = anolar.Count > 1 && anoNo > 1, ileri = anolar.Count > 1 && anoNo < anolar.Count;
        // On each side that has a neighbouring bay, a joint line is drawn 2 cm outside the end,
        // plus a break mark 0.8 m further out.
        foreach (var (ax, yon) in new[] { (-0.02, -1), (x1 + 0.02, 1) })
        {
            // A side without a neighbour gets no joint line and no break mark.
            if (yon < 0 ? !geri : !ileri) continue;
            p.GorunenGizli(ax, z0, ax, z, kaziY, "CEPHE");
            double tik = ax + yon * 0.8;
            p.Line(ax, z, tik, z, "CEPHE");
            // The lower tick is drawn only when the excavation lies above the base bottom, at the
            // higher of kaziY and zk.
            if (kaziY > z0) p.Line(ax, Math.Max(kaziY, zk), tik, Math.Max(kaziY, zk), "CEPHE");
            // The break mark runs from 15 cm below its bottom tick to 15 cm above the top. A
            // zigzag sits at its midpoint sima, spanning ±0.12 m.
            double dipY = Math.Max(kaziY, zk) - 0.15, plakY = z + 0.15, sima = (dipY + plakY) / 2;
            p.Line(tik, dipY, tik, sima - 0.12, "CEPHE");
            p.Line(tik, sima - 0.12, tik + yon * 0.1, sima - 0.04, "CEPHE");
            p.Line(tik + yon * 0.1, sima - 0.04, tik - yon * 0.1, sima + 0.04, "CEPHE");
            p.Line(tik - yon * 0.1, sima + 0.04, tik, sima + 0.12, "CEPHE");
            p.Line(tik, sima + 0.12, tik, plakY, "CEPHE");
        }
        p.YaziYerlestir(x1 + 0.02 + 0.1, z + yazi * 0.5, yazi * 0.7, "CEPHE", ileri ? "DILATASYON DERZI 2 cm (derz dolgusu + su tutucu bant)" : "DUVAR UCU", 0, 0, yazi * 0.9, false);
        p.YaziYerlestir(-0.12, z + yazi * 0.5, yazi * 0.7, "CEPHE", geri ? "DILATASYON DERZI 2 cm" : "DUVAR UCU", 2, 0, yazi * 0.9, false);

        // ön kazı zemini
        p.Line(x0 - 1.2, kaziY, x1 + 0.8 + 0.4, kaziY, "ZEMIN");
        // Ground hatching uses 0.12 m diagonal ticks every 0.5 m along the excavation line.
        for (double sy = x0 - 1.2; sy < x1 + 0.8 + 0.3; sy += 0.5)
            p.Line(sy, kaziY, sy - 0.12, kaziY - 0.12, "ZEMIN");
        // The retained back surface is shown dashed, and only when it lies below the wall top.
        if (belY < z - 1e-6) p.Kesikli(0, belY, x1, belY, "ZEMIN");

        // --- kotlar ---
        const double kWx = -3;
        // All level labels sit in a column at x = -3 m, and each leader stops 0.6 text heights
        // short of it.
        p.Kesikli(0, z, kWx - yazi * 0.6, z, "KOT"); p.Kot(kWx, z, KotMetni(0) + " (duvar ustu)");
        // Labels go through OrtakDil.Sec, which picks between the Turkish and English texts.
        if (Math.Abs(kaziY - z) > 1e-6) { p.Line(x0 - 1.2, kaziY, kWx - yazi * 0.6, kaziY, "KOT"); p.Kot(kWx, kaziY, KotMetni(kaziY - z) + QuadeLin.Ortak.OrtakDil.Sec(" ON KAZI KOTU", " FRONT EXCAVATION LEVEL")); }
        if (belY < z - 1e-6) { p.Kesikli(x0 - 1.2, belY, kWx - yazi * 0.6, belY, "KOT"); p.Kot(kWx, belY, KotMetni(belY - z) + " ARKA ZEMIN YUZEYI (gorunmez)"); }
        // The base label is always placed at zk, the key bottom when a key exists.
        p.Kot(kWx, zk, KotMetni(zk - z) + " (temel tabani)");
        var bilgiler = new List<string>();
        // ön ve arka payandalar; yatay donatı açılımında payanda çizilmez
        double etY = z + Math.Max(0.7, yazi * 5);
        // Collects the [a0, a1] widths of both front and rear buttresses, so that weep holes
        // falling on them can be skipped.
        var payandaAkslari = new List<(double a, double b)>(); // barbakan yerleşiminde payanda hizası atlanır
        var etOlcusu = new List<double>();
        // Front side first, then rear. In horizontal mode the loop runs zero times, so no
        // buttresses are drawn and payandaAkslari stays empty.
        foreach (bool on in yatayDonati ? Array.Empty<bool>() : new[] { true, false })
        {
            var poly = RetainingGeometry.PayandaPoligonu(wall, on);
            // A polygon with fewer than three points means there is no buttress on that side.
            if (poly.Count < 3) continue;
            // Web thickness is clamped to 0.15–1.0 m.
            double et = Math.Clamp(on ? wall.FrontButtressWebThickness : wall.RearButtressWebThickness, 0.15, 1.0);
            double ara = on ? wall.FrontButtressSpacing : wall.RearButtressSpacing;
            var akslar = RetainingGeometry.PayandaAkslari(x1, ara);
            // The buttress top level is taken from the first polygon vertex.
            double ucY = poly[0].Y;
            foreach (double ax in akslar)
            {
                // Web edges are centred on the axis; for example ax = 2.0 and et = 0.3 give 1.85
                // to 2.15.
                double a0 = ax - et / 2, a1 = ax + et / 2;
                payandaAkslari.Add((a0, a1));
                if (on)
                {
                    // The top cap of a front buttress is solid when it is at or above the
                    // excavation and dashed below it.
                    p.GorunenGizli(a0, z1, a0, ucY, kaziY, "PAYANDA"); p.GorunenGizli(a1, z1, a1, ucY, kaziY, "PAYANDA");
                    if (ucY >= kaziY) p.Line(a0, ucY, a1, ucY, "PAYANDA");
                    else p.Kesikli(a0, ucY, a1, ucY, "PAYANDA"); // zeminin altında
                }
                else
                {
                    // Rear buttresses stand behind the stem, so all their lines are dashed.
                    p.Kesikli(a0, z1, a0, ucY, "PAYANDA"); p.Kesikli(a1, z1, a1, ucY, "PAYANDA");
                    p.Kesikli(a0, ucY, a1, ucY, "PAYANDA"); // gövdenin arkasında — kesikli
                }
                // The axis runs from 0.2 m below the slab top to just above its dimension row.
                p.Kesikli(ax, z1 - 0.2, ax, etY + yazi * 0.6, "EKSEN", yazi * 2.4, yazi * 0.6); // payanda ekseni
            }
            if (akslar.Count == 0) continue;
            // payanda aksları arasındaki ölçü zinciri
            var tumAks = new List<double> { x0 }; tumAks.AddRange(akslar); tumAks.Add(x1);
            for (int i = 0; i + 1 < tumAks.Count; i++)
            {
                double gen = tumAks[i + 1] - tumAks[i];
                bool akIkinci = i > 0 && i + 1 < tumAks.Count - 1;
                p.OlcuYatay(tumAks[i], tumAks[i + 1], etY, z, akIkinci ? FormattableString.Invariant($"s = {gen:0.00} m") : FormattableString.Invariant($"{gen:0.00} m"));
            }
            p.YaziYerlestir(x0 - 0.3, etY - yazi * 0.3, yazi * 0.75, "OLCU", on ? "ON PAYANDA AKSLARI" : "ARKA PAYANDA AKSLARI (gorunmez)", 2, 0, yazi * 0.9, false);
            // Prefers an axis that is not at a bay end; otherwise it takes the last axis, which
            // exists because of the earlier Count check.
            double durak = akslar.FirstOrDefault(a => Math.Abs(a - x0) > 1e-6 && Math.Abs(a - x1) > 1e-6, akslar.Last()); // uç değil, aradaki bir payanda
            etOlcusu.Add(durak);
            // The thickness dimension is placed above the buttress top.
            p.OlcuYatay(durak - et / 2, durak + et / 2, ucY + Math.Max(0.3, yazi * 2.2), ucY, FormattableString.Invariant($"et = {et:0.00} m"));
            bilgiler.Add(FormattableString.Invariant($"{(on ? "ON" : "ARKA")} PAYANDA: aks araligi {ara:0.00} m, et {et:0.00} m, plak ustunden {ucY - z1:0.00} m yukseklik - bu anoda {akslar.Count} adet{(on ? "" : " (govdenin arkasinda, kesikli)")}"));
            etY += Math.Max(0.8, yazi * 5.5);
        }

        // --- barbakanlar: payanda hizasına denk gelenler atlanır ---
        IReadOnlyList<RetainingBarbakan> barbakanlar = yatayDonati ? Array.Empty<RetainingBarbakan>() : RetainingDonati.Barbakanlar(wall, s);
        // Diameter in mm divided by 2000 gives the radius in metres, for example 100 mm gives
        // 0.05, with a minimum of 0.02.
        double br = Math.Max(0.02, s.BarbakanCapMm / 2000.0);
        double ara2 = Math.Max(0.3, s.BarbakanYatayAralik); int brAdet = 0;
        var bSiniri = new List<double>();
        foreach (var b in barbakanlar)
        {
            double? ilk = null;
            // Holes start half a spacing plus the row offset from x0 and stop 5 cm before the bay
            // end; ara2 = 2 with no offset gives 1, 3, 5…
            for (double cx = x0 + 0.5 * ara2 + b.Kaydirma; cx < x1 - 0.05; cx += ara2)
            {
                // A 1e-6 tolerance makes holes exactly on a buttress edge count as inside it.
                if (payandaAkslari.Any(a => cx >= a.a - 1e-6 && cx <= a.b + 1e-6)) continue; // payanda hizasında barbakan açılmaz
                p.Circle(cx, b.Y0, br, "DRENAJ");
                p.Line(cx - br * 1.6, b.Y0, cx + br * 1.6, b.Y0, "DRENAJ"); p.Line(cx, b.Y0 - br * 1.6, cx, b.Y0 + br * 1.6, "DRENAJ");
                ilk ??= cx; brAdet++;
            }
            // Records the first drawn x of each row, or NaN when every hole was skipped.
            bSiniri.Add(ilk ?? double.NaN);
        }
        double olcX = x1 + 0.8 + 0.6; // düşey ölçülerin hattı
        if (barbakanlar.Count > 0)
        {
            // The dimensions below use the theoretical first positions, not the first positions
            // actually drawn.
            var r0 = barbakanlar[0]; double c0 = x0 + 0.5 * ara2 + r0.Kaydirma;
            var rk = barbakanlar[^1]; double ck = x0 + 0.5 * ara2 + rk.Kaydirma;
            p.OlcuYatay(ck, ck + ara2, z + Math.Max(0.3, yazi * 2.2), rk.Y0, FormattableString.Invariant($"barbakan {ara2:0.00} m"));
            if (barbakanlar.Count > 1 && barbakanlar[1].Kaydirma > 1e-6) p.OlcuYatay(c0, c0 + barbakanlar[1].Kaydirma, barbakanlar[1].Y0 + Math.Max(0.25, yazi * 1.8), barbakanlar[1].Y0, FormattableString.Invariant($"{barbakanlar[1].Kaydirma:0.00}"));
            // The vertical dimensions give the first row's height above the excavation and the gap
            // to the second row.
            p.OlcuDusey(kaziY, r0.Y0, olcX, x1, FormattableString.Invariant($"ilk sira {r0.Y0 - kaziY:0.00} m"));
            if (barbakanlar.Count > 1) p.OlcuDusey(r0.Y0, barbakanlar[1].Y0, olcX, x1, FormattableString.Invariant($"{barbakanlar[1].Y0 - r0.Y0:0.00} m"));
            bilgiler.Add(FormattableString.Invariant($"BARBAKAN %%c{s.BarbakanCapMm:0}: {barbakanlar.Count} sira, yatay {ara2:0.00} m, dusey {s.BarbakanDuseyAralik:0.00} m{(s.BarbakanSasirtmali ? ", SASIRTMALI" : "")} - bu anoda {brAdet} adet; payanda hizasinda barbakan acilmaz") + " - " + Temiz(s.BarbakanFiltre).ToUpperInvariant());
        }

        // Bar labels go in a column well to the right of the vertical dimensions.
        double etiketX = olcX + Math.Max(2.4, yazi * 16); // donatı etiketleri ölçülerin sağına yazılır

        // --- yatay donatı açılımı ---
        if (yatayDonati && temel && pozlar != null && pozlar.Count > 0)
        {
            // Cover comes from the material-adjusted settings and is clamped to 2–10 cm.
            var s2 = s.MalzemeIle(wall);
            double pas = Math.Clamp(s2.PasPayi, 0.02, 0.10);
            // This minimum stock length of 3 m is used only in the info text, not in the drawn
            // rows.
            double ticariBoy = Math.Max(3.0, s.DonatiTicariBoyM);
            double netBoy = Math.Max(0.1, x1 - 2 * pas);
            var (fck, fyk) = RetainingDemirListesi.Malzeme(wall, s);
            double etiketY = z;
            // Takes each horizontal stem position on the front face. Its back-face partner is the
            // one with the same zone bottom, or the first one found when the front zone is NaN.
            foreach (var onYatay in pozlar.Where(q => q.Eleman.StartsWith("GÖVDE", StringComparison.Ordinal) && !q.Dogrultu.StartsWith("DÜŞEY", StringComparison.Ordinal) && q.Yuz.StartsWith("ÖN", StringComparison.Ordinal)).ToList())
            {
                var arka = pozlar.FirstOrDefault(q => q.Eleman.StartsWith("GÖVDE", StringComparison.Ordinal) && !q.Dogrultu.StartsWith("DÜŞEY", StringComparison.Ordinal) && q.Yuz.StartsWith("ARKA", StringComparison.Ordinal) && (double.IsNaN(onYatay.ZonAltM) || Math.Abs(q.ZonAltM - onYatay.ZonAltM) < 1e-6));
                double adim = Math.Max(0.05, onYatay.AralikCm / 100.0);
                int satir = 0; double eldeKalanY = double.NaN;
                // Zone bounds are relative to the slab top; NaN means the zone runs from z1 up to
                // the wall top minus cover.
                double tabanY = double.IsNaN(onYatay.ZonAltM) ? z1 : z1 + onYatay.ZonAltM, tepeY = double.IsNaN(onYatay.ZonUstM) ? z - pas : Math.Min(z - pas, z1 + onYatay.ZonUstM);
                // Rows start one step above the zone bottom and stay strictly below its top; for
                // example tabanY = 0 with adim = 0.2 gives 0.2, 0.4 and so on.
                for (double sy = tabanY + adim; sy < tepeY; sy += adim)
                {
                    YatayDonatiSira(p, x1, pas, sy, onYatay.CapMm, true, false, satir);
                    // The label is anchored on the first row above mid-zone, falling back to the
                    // first row when none is found.
                    if (double.IsNaN(eldeKalanY) && sy > tabanY + 0.5 * (tepeY - tabanY)) eldeKalanY = sy;
                    satir++;
                }
                if (double.IsNaN(eldeKalanY)) eldeKalanY = tabanY + adim;
                double ymas = RetainingDemirListesi.YatayBindirme(wall, s, onYatay.CapMm, false).Item1;
                // The lap length and lb are used only to express the lap as a multiple of lb in
                // the info line.
                double lb = RetainingDemirListesi.Lb(onYatay.CapMm, fck, fyk);
                PendekiYazi(p, x1 - pas - 0.3, eldeKalanY, FormattableString.Invariant($"P{onYatay.Poz} %%c{onYatay.CapMm}/{onYatay.AralikCm:0.#} on yuz yatay"), etiketX, ref etiketY);
                // When the net length exceeds the stock length, the lap is reported either as 40
                // bar diameters or as that multiple of lb. Otherwise the bar is reported as one
                // piece between joints.
                bilgiler.Add(FormattableString.Invariant($"YATAY DONATI: P{onYatay.Poz} %%c{onYatay.CapMm}/{onYatay.AralikCm:0.#} (on yuz)") + (arka == null ? "" : FormattableString.Invariant($" ve P{arka.Poz} %%c{arka.CapMm}/{arka.AralikCm:0.#} (arka yuz, ayni duzen)")) +
                    FormattableString.Invariant($" - ticari boy {ticariBoy:0.#} m, ano {x1:0.##} m icinde net {netBoy * 100:0} cm") + (netBoy > ticariBoy + 1e-9 ? ", bindirme " + Ell + "0 = " + (s.YatayBindirme40Fi ? "40%%c" : Virgul(ymas / Math.Max(1e-9, lb)) + " \\U+00D7 " + Ell + "b") + FormattableString.Invariant($" = {ymas * 100:0} cm, eklerin yarisi sasirtmali (ardisik siralarda ek yerleri kayik)") : ", cubuk derzden derze tek parca (dilatasyondan GECMEZ)"));
            }
            // bindirme bölgelerindeki ek yatay donatı
            foreach (var bolge in dl?.BindirmeListesi ?? Array.Empty<BindirmeBolgesi>())
            {
                // Lap zones without an extra position number or without levels are skipped, as are
                // numbers missing from pozlar.
                if (bolge.EkPoz <= 0 || bolge.EkKotlarM == null || bolge.EkKotlarM.Count == 0) continue;
                var ekPoz = pozlar.FirstOrDefault(q => q.Poz == bolge.EkPoz); if (ekPoz == null) continue;
                // Only front-face extra rows are drawn, labelled at their middle level; back-face
                // zones get only the info line.
                if (bolge.Yuz == "ÖN")
                { int k2 = 1; foreach (double cy in bolge.EkKotlarM) YatayDonatiSira(p, x1, pas, cy, ekPoz.CapMm, true, false, k2++); PendekiYazi(p, x1 - pas - 0.3, bolge.EkKotlarM[bolge.EkKotlarM.Count / 2], FormattableString.Invariant($"P{ekPoz.Poz} %%c{ekPoz.CapMm}/{ekPoz.AralikCm:0.#} ") + QuadeLin.Ortak.OrtakDil.Sec("on yuz bindirme bolgesi ek yatay", "front face lap zone extra horizontal"), etiketX, ref etiketY); }
                string yuz = bolge.Yuz == "ARKA" ? QuadeLin.Ortak.OrtakDil.Sec("arka yuz", "back face") : QuadeLin.Ortak.OrtakDil.Sec("on yuz", "front face");
                bilgiler.Add(QuadeLin.Ortak.OrtakDil.Sec("BINDIRME BOLGESI EK YATAY: ", "LAP ZONE EXTRA HORIZONTAL: ") + FormattableString.Invariant($"P{ekPoz.Poz} %%c{ekPoz.CapMm}/{ekPoz.AralikCm:0.#} ({yuz}), ") + Ell + FormattableString.Invariant($"0 = {bolge.L0M * 100:0} cm ") + string.Format(CultureInfo.InvariantCulture, QuadeLin.Ortak.OrtakDil.Sec("boyunca {0} cubuk/m (TS 500 Md. 9.2.5)", "along, {0} bars/m (TS 500 Cl. 9.2.5)"), bolge.EkKotlarM.Count));
            }
            // temel üst ve alt yüzündeki boyuna donatı
            double temelGenislik = temel ? wall.BaseThickness : 0;
            foreach (bool temelUst in new[] { true, false })
            {
                // For the top and then the bottom face, takes the longitudinal (YATAY-Y) position.
                // The transverse (YATAY-X) diameter is used to push the bar inward.
                var it = pozlar.FirstOrDefault(q => q.Eleman.StartsWith("TEMEL", StringComparison.Ordinal) && q.Dogrultu.StartsWith("YATAY-Y", StringComparison.Ordinal) && q.Yuz.StartsWith("ÜST", StringComparison.Ordinal) == temelUst);
                if (it == null || temelGenislik <= 0) continue;
                int enCap = pozlar.FirstOrDefault(q => q.Eleman.StartsWith("TEMEL", StringComparison.Ordinal) && q.Dogrultu.StartsWith("YATAY-X", StringComparison.Ordinal) && q.Yuz.StartsWith("ÜST", StringComparison.Ordinal) == temelUst)?.CapMm ?? 0;
                // Half the sum of both diameters, for example 16 and 12 mm give 0.014 m; without a
                // transverse bar, 0.02 m is used.
                double enYarim = enCap > 0 ? (enCap + it.CapMm) / 2000.0 : 0.02; // boyuna çubuk enine çubuğun içinde ilerler
                // The top bar sits below the slab top, and the bottom bar above zk, each by cover
                // plus that offset.
                double ty = temelUst ? z1 - pas - enYarim : zk + pas + enYarim;
                bool katman1 = RetainingDemirListesi.YatayKonumI(wall, s, it.Eleman, it.Yuz, it.CapMm);
                YatayDonatiSira(p, x1, pas, ty, it.CapMm, true, katman1, temelUst ? 0 : 1);
                PendekiYazi(p, x1 - pas - 0.6, ty, FormattableString.Invariant($"P{it.Poz} %%c{it.CapMm}/{it.AralikCm:0.#} temel {(temelUst ? "ust" : "alt")} boyuna"), etiketX, ref etiketY);
            }
        }

        // --- ano boyu ve duvar yüksekliği ölçüleri ---
        double olcuAltY = zk - Math.Max(0.9, yazi * 6.5);
        if (ziyanak) olcuAltY = Math.Min(olcuAltY, z0 - Math.Max(0.6, yazi * 4.5));
        p.OlcuYatay(x0, x1, olcuAltY, z0, FormattableString.Invariant($"ANO A{anoNo}  L = {x1:0.00} m"));
        // H is the full height from the base bottom to the wall top.
        p.OlcuDusey(z0, z, olcX + Math.Max(1.4, yazi * 9.5), x1, FormattableString.Invariant($"H = {h:0.00} m"));
        double olcuY = olcuAltY - Math.Max(1, yazi * 6);
        // Total length is the sum of the bays, or the wall length when there are no bays.
        double brut = anolar.Count > 0 ? anolar.Sum() : RetainingAno.DuvarBoyu(wall);
        // In horizontal mode only the collected bilgiler lines are printed; the summary, bay list
        // and warnings are left out.
        var notlar = yatayDonati ? new List<string>() : new List<string> { string.Format(CultureInfo.InvariantCulture, QuadeLin.Ortak.OrtakDil.Sec("TOPLAM DUVAR BOYU {0:0.00} m - {1} ANO", "TOTAL WALL LENGTH {0:0.00} m - {1} BAYS"), brut, Math.Max(1, anolar.Count)) + " - " + Temiz(RetainingAno.Ozet(anolar)), FormattableString.Invariant($"Bu pafta temsili ano A{anoNo}'i ({x1:0.00} m) gosterir; diger anolar ayni duzende, payanda ve barbakan sayisi kendi boylarina gore.") };
        if (!yatayDonati && anolar.Count > 1) notlar.Add("ANOLAR: " + string.Join(", ", anolar.Select((a, i) => FormattableString.Invariant($"A{i + 1} = {a:0.##} m"))));
        notlar.AddRange(bilgiler);
        if (!yatayDonati) notlar.AddRange(RetainingAno.Uyarilar(anolar, RetainingAno.DuvarBoyu(wall)).Select(Temiz));
        foreach (string d in notlar)
            foreach (string l in Sar(Temiz(d), 140)) { p.Text(0, olcuY, yazi * 0.8, "YAZI", l); olcuY -= yazi * 1.3; }
        // Returns the drawn bay length and the y just below the last note line.
        return (x1, olcuY);
    }
    // Ortak pafta katman adlarını bu çizimin katmanlarına eşler.
    private static string KatmanAdi(string ortak) => ortak switch
    {
        "PAFTA-CERCEVE" => "CERCEVE",
        "PAFTA-ANTET" or "PAFTA-YAZI" => "ANTET",
        "PAFTA-NOT" => "YAZI",
        _ => "YAZI",
    };
}
