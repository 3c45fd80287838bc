/*
 * Draws the reinforcement of a retaining wall cross-section onto a sheet and returns the value
 * from placing all queued labels. Each position is routed by the prefixes of its element,
 * direction and face strings to code that draws bars as polylines or as filled dots. After the
 * loop it draws stem cross-ties from the bar list's rows, then chair bars when such a row exists.
 * Geometry shared by every branch is computed once and held in a DonatiCizici instance.
 * Per-position matching goes through a YuzKapsami built inside the loop, and label placement runs
 * last, after every bar has queued its label.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrireVio.RetainingStructures;

public static partial class RetainingDxfExport
{
    /// <summary>
    /// Duvar kesitine pozların donatılarını, gövde çirozunu ve sehpa donatısını çizer.
    /// </summary>
    private static double DonatiCiz(Pafta p, RetainingWallAlternative wall, RetainingModuleSettings s,
        IReadOnlyList<RetainingDonatiPoz> pozlar, DemirListesiSonucu dl)
    {
        // Hook length is 12 bar diameters in metres, e.g. 16 mm gives 0.192 m.
        static double DemirKanca(int capMm) => 12d * capMm / 1000d;

        // Picks the point with the smallest squared distance to (x, y). On ties the earliest in
        // the list wins because OrderBy is stable. An empty list returns (x, y) itself, so a label
        // still gets a position.
        static RPoint EnYakin(List<RPoint> noktalar, double x, double y)
        {
            if (noktalar.Count != 0)
                return noktalar.OrderBy(q => (q.X - x) * (q.X - x) + (q.Y - y) * (q.Y - y)).First();
            return new RPoint(x, y);
        }

        // Appends a hook of length boy at right angles to the last segment, turning left for yon
        // >= 0 and right otherwise. It adds nothing for fewer than two points, a length of 1e-06
        // or less, or a zero-length last segment. Example: a segment heading toward -x with yon =
        // 1 gives normal (0, -1), so the hook points down.
        static void Kanca(List<RPoint> pts, double boy, int yon)
        {
            if (pts.Count < 2 || boy <= 1e-06)
                return;
            RPoint onceki = pts[pts.Count - 2];
            RPoint son = pts[pts.Count - 1];
            double dx = son.X - onceki.X;
            double dy = son.Y - onceki.Y;
            double uzunluk = Math.Sqrt(dx * dx + dy * dy);
            if (uzunluk < 1e-09)
                return;
            dx /= uzunluk;
            dy /= uzunluk;
            double nx = yon >= 0 ? -dy : dy;
            double ny = yon >= 0 ? dx : -dx;
            pts.Add(new RPoint(son.X + nx * boy, son.Y + ny * boy));
        }

        // Settings are replaced by the wall-specific material version before the cover and the
        // cross-tie density are read from them.
        s = s.MalzemeIle(wall);
        // Cover is held between 0.02 and 0.10 m whatever the settings hold.
        double pas = Math.Clamp(s.PasPayi, 0.02, 0.1);
        var wb = RetainingGeometry.WallBounds(wall);
        // Item3 is the lowest y of the section, including any key, so adding the key depth gives
        // the underside of the base slab.
        double tabanAlt = wb.Item3 + (wall.HasBaseKey ? wall.BaseKeyDepth : 0d);
        double top = RetainingGeometry.WallTopY(wall);
        bool rc = wall.WallType == RetainingWallType.ReinforcedConcrete;
        // Reinforced concrete walls take base thickness and toe from one set of properties and
        // other wall types from the concrete-base set.
        double tb = rc ? wall.BaseThickness : wall.ConcreteBaseThickness;
        double plakUst = tabanAlt + tb;
        double tabanGenislik = RetainingGeometry.BaseWidthFromPolygon(wall);
        double burun = rc ? wall.ToeWidth : wall.ConcreteBaseToeExt;
        // For other wall types the stem width is whatever is left of the base after both concrete
        // base extensions.
        double govdeGenislik = rc
            ? wall.StemThicknessBottom
            : tabanGenislik - wall.ConcreteBaseToeExt - wall.ConcreteBaseHeelExt;
        // x grows from front (toe, Item1) to back (heel, Item2), so the stem front face is the
        // front bound plus the toe width.
        double govdeOnX = wb.Item1 + burun;
        double govdeArkaX = govdeOnX + govdeGenislik;
        double merkezX = 0.5 * (wb.Item1 + wb.Item2);
        double yazi = p.Yazi;
        // Position labels are collected and placed in one pass at the end, left-hand ones on the
        // front bound and right-hand ones on the back bound.
        var c = new DonatiCizici
        {
            rc = rc, merkezX = merkezX, wall = wall,
            bekleyenEtiket = new List<(double X, double Y, string Text, bool Sol, bool Govde)>(),
            wb = (wb.Item1, wb.Item2, wb.Item4, wb.Item3),
            solGovdeX = wb.Item1, solKirilmaX = wb.Item1, sagGovdeX = wb.Item2, sagKirilmaX = wb.Item2,
            yazi = yazi, p = p, pozlar = pozlar, dl = dl, tb = tb, pas = pas, plakUst = plakUst, top = top,
        };
        // These local functions only forward to c, so the branches below can call them by short
        // names.
        void PozEtiketi(double x, double y, RetainingDonatiPoz poz) => c.PozEtiketi(x, y, poz);
        void Etiket(double x, double y, string metin, bool govde) => c.Etiket(x, y, metin, govde);
        List<RPoint> NoktaDonatilar(double x0, double y0, double x1, double y1, double aralikM, int capMm) => c.NoktaDonatilar(x0, y0, x1, y1, aralikM, capMm);
        int KarsiCapX(bool ust) => c.KarsiCapX(ust);
        int KarsiCapY(bool ust) => c.KarsiCapY(ust);
        double YuzKalinligi(string yuz) => c.YuzKalinligi(yuz);
        double EtiketleriYerlestir() => c.EtiketleriYerlestir();
        void PayandaCiz(RetainingDonatiPoz poz) => c.PayandaCiz(poz);

        foreach (RetainingDonatiPoz poz in pozlar)
        {
            // A face that matches none of the three prefixes leaves all flags false and falls
            // through the conditionals below as a front, bottom face.
            bool arka = poz.Yuz.StartsWith("ARKA", StringComparison.Ordinal);
            bool on = poz.Yuz.StartsWith("ÖN", StringComparison.Ordinal);
            bool ust = poz.Yuz.StartsWith("ÜST", StringComparison.Ordinal);
            double aralik = poz.AralikCm / 100d;
            // Lap length is 40 diameters capped at 45% of the base width. For example, 16 mm gives
            // 0.64 m unless the base is narrower than about 1.42 m.
            double bindirme = Math.Min(40d * poz.CapMm / 1000d, tabanGenislik * 0.45);
            var kapsam = new YuzKapsami { arka = arka, on = on, ust = ust, pozKapsami = new PozKapsami { poz = poz, cizici = c } };
            bool FilizEslesir(FilizBilgisi f) => kapsam.FilizEslesir(f);
            double DuseyDonatiX(double y) => kapsam.DuseyDonatiX(y);
            bool BindirmeEslesir(BindirmeBolgesi b0) => kapsam.pozKapsami.BindirmeEslesir(b0);
            bool AnahtarKarsiPozu(RetainingDonatiPoz q) => kapsam.AnahtarKarsiPozu(q);
            bool YukAzaltmaKarsiPozu(RetainingDonatiPoz q) => kapsam.YukAzaltmaKarsiPozu(q);

            // Stem bars are drawn only for reinforced concrete walls.
            if (poz.Eleman.StartsWith("GÖVDE", StringComparison.Ordinal) & rc)
            {
                if (poz.Dogrultu.StartsWith("DÜŞEY", StringComparison.Ordinal))
                {
                    // The matching starter-bar record decides how the vertical bar ends at the
                    // bottom. It may be null.
                    FilizBilgisi filiz = dl.Filizler.FirstOrDefault(FilizEslesir);
                    // The top hook is capped to the inner width of the stem top, which is never
                    // taken below 0.05 m.
                    double kanca = Math.Min(DemirKanca(poz.CapMm), Math.Max(0.05, wall.StemThicknessTop - 2d * pas));
                    var cubuk = new List<RPoint>();
                    double icGenislik = Math.Max(0.05, wall.StemThicknessTop - 2d * pas);
                    // For bars not on the back face, the top is lowered by one diameter when two
                    // hooks cannot fit side by side across the inner top width.
                    double ustKaydirma = !arka && 2d * kanca > icGenislik + 1e-09 ? poz.CapMm / 1000d : 0d;
                    // With a separate starter the bar stops at the slab top. Otherwise it runs
                    // down by the starter's embedded length, or, with no starter, to tb - pas
                    // below the slab top, which is the bottom cover line.
                    double altUc = filiz != null && !filiz.TekParca
                        ? plakUst
                        : plakUst - (filiz?.MevcutM ?? tb - pas);
                    // kesitAlt sits just above the slab top, so the face lookup uses the stem face
                    // and the part of the bar inside the slab stays vertical.
                    double kesitAlt = plakUst + 0.001;

                    // Sampling every 0.25 m down the face lets the bar follow a battered stem.
                    for (double y = top - pas - ustKaydirma; y > altUc + 1e-09; y -= 0.25)
                        cubuk.Add(new RPoint(DuseyDonatiX(Math.Max(y, kesitAlt)), y));
                    cubuk.Add(new RPoint(DuseyDonatiX(kesitAlt), altUc));
                    // The top hook is put in front of the first point and points into the stem:
                    // toward -x for back bars, toward +x for front bars.
                    cubuk.Insert(0, new RPoint(cubuk[0].X + (arka ? -1 : 1) * kanca, cubuk[0].Y));
                    // A one-piece bar gets a horizontal foot at its bottom, bent toward the heel
                    // or toward the toe.
                    if (filiz != null && filiz.TekParca)
                        cubuk.Add(new RPoint(cubuk[cubuk.Count - 1].X + (filiz.TopugaBukulur ? 1 : -1) * filiz.KancaKoluM, altUc));

                    // The label point is about a third of the way along the polyline from the
                    // hooked top.
                    RPoint etiketNoktasi = cubuk[Math.Max(0, cubuk.Count / 3)];
                    p.PolyLine(CapliCizgi(cubuk, YariKalinlik(poz.CapMm)), "DONATI", false);
                    PozEtiketi(etiketNoktasi.X, etiketNoktasi.Y, poz);

                    // A separate starter is drawn beside the stem bar, shifted inward by max(0.03,
                    // 2 diameters). It runs from its embedded depth below the slab top to its lap
                    // length above it, with a foot at the bottom.
                    if (filiz != null && !filiz.TekParca)
                    {
                        double yon = arka ? -1d : 1d;
                        double kaydirma = Math.Max(0.03, 2d * filiz.CapMm / 1000d);
                        double filizAlt = plakUst - filiz.MevcutM;
                        double filizUst = plakUst + filiz.L0M;
                        var filizCubugu = new List<RPoint>();
                        for (double y = filizUst; y > filizAlt + 1e-09; y -= 0.1)
                            filizCubugu.Add(new RPoint(DuseyDonatiX(Math.Max(y, kesitAlt)) + yon * kaydirma, y));
                        filizCubugu.Add(new RPoint(DuseyDonatiX(kesitAlt) + yon * kaydirma, filizAlt));
                        filizCubugu.Add(new RPoint(
                            filizCubugu[filizCubugu.Count - 1].X + (filiz.TopugaBukulur ? 1 : -1) * filiz.KancaKoluM,
                            filizAlt));
                        p.PolyLine(CapliCizgi(filizCubugu, YariKalinlik(filiz.CapMm)), "DONATI", false);
                    }
                }
                else
                {
                    RPoint sonNokta = null;
                    // A NaN zone bound means the full height: from the slab top up to the top
                    // cover.
                    double zonAlt = double.IsNaN(poz.ZonAltM) ? plakUst : plakUst + poz.ZonAltM;
                    double zonUst = double.IsNaN(poz.ZonUstM)
                        ? top - pas
                        : Math.Min(top - pas, plakUst + poz.ZonUstM);
                    // The first dot is one spacing above the zone bottom and dots stay strictly
                    // below the zone top. For example, a 0 to 1 m zone at 0.2 m spacing gives dots
                    // near 0.2, 0.4, 0.6 and 0.8.
                    for (double y = zonAlt + aralik; y < zonUst; y += aralik)
                    {
                        // Each dot is inset by the cover plus 0.02 from the back face or the front
                        // face at its own height.
                        double x = arka
                            ? RetainingGeometry.RetainedBoundaryXAtY(wall, y) - pas - 0.02
                            : RetainingGeometry.PassiveBoundaryXAtY(wall, y) + pas + 0.02;
                        // The dot radius is half the bar diameter, with a minimum of 0.01 m.
                        p.DoluDaire(x, y, Math.Max(0.01, poz.CapMm / 2000d), "DONATI", 8);
                        sonNokta = new RPoint(x, y);
                    }
                    // The label goes on the highest dot. If the zone holds no dot, no label is
                    // queued.
                    if (sonNokta != null)
                        PozEtiketi(sonNokta.X, sonNokta.Y, poz);
                }
            }
            else if (poz.Eleman.StartsWith("BİNDİRME (GÖVDE)", StringComparison.Ordinal) & rc)
            {
                // Lap bars are dots at the heights listed in the matching lap region. With no
                // region there are no heights, so nothing is drawn or labelled.
                BindirmeBolgesi bolge = dl.BindirmeListesi.FirstOrDefault(BindirmeEslesir);
                RPoint ilkNokta = null;
                IReadOnlyList<double> kotlar = bolge?.EkKotlarM ?? Array.Empty<double>();
                foreach (double y in kotlar)
                {
                    double x = arka
                        ? RetainingGeometry.RetainedBoundaryXAtY(wall, y) - pas - 0.02
                        : RetainingGeometry.PassiveBoundaryXAtY(wall, y) + pas + 0.02;
                    p.DoluDaire(x, y, Math.Max(0.01, poz.CapMm / 2000d), "DONATI", 8);
                    if (ilkNokta == null)
                        ilkNokta = new RPoint(x, y);
                }
                if (ilkNokta != null)
                    PozEtiketi(ilkNokta.X, ilkNokta.Y, poz);
            }
            else if (poz.Eleman.StartsWith("BURUN", StringComparison.Ordinal))
            {
                // Top bars sit one cover below the slab top. Bottom bars sit one cover above the
                // slab underside.
                double y = ust ? plakUst - pas : tabanAlt + pas;
                if (poz.Dogrultu.StartsWith("YATAY-X", StringComparison.Ordinal))
                {
                    // The toe main bar starts a lap length behind the stem back face and ends at
                    // the front cover. The hook at the front end turns down for the top layer and
                    // up for the bottom layer.
                    var cubuk = new List<RPoint> { new RPoint(govdeArkaX + bindirme, y), new RPoint(wb.Item1 + pas, y) };
                    Kanca(cubuk, Math.Min(0.15, tb * 0.5), ust ? 1 : -1);
                    p.PolyLine(CapliCizgi(cubuk, YariKalinlik(poz.CapMm)), "DONATI", false);
                    PozEtiketi(wb.Item1 + pas + 0.05, y, poz);
                }
                else
                {
                    // Distribution bars are dots from the front cover to the stem front face. The
                    // label takes the dot nearest a point 5 cm in from the front cover.
                    RPoint nokta = EnYakin(NoktaDonatilar(wb.Item1 + pas, y, govdeOnX, y, aralik, poz.CapMm),
                        wb.Item1 + pas + 0.05, y);
                    PozEtiketi(nokta.X, nokta.Y, poz);
                }
            }
            else if (poz.Eleman.StartsWith("TOPUK", StringComparison.Ordinal))
            {
                double y = ust ? plakUst - pas : tabanAlt + pas;
                if (poz.Dogrultu.StartsWith("YATAY-X", StringComparison.Ordinal))
                {
                    // The heel bar mirrors the toe bar: it starts a lap length in front of the
                    // stem front face and runs toward +x. The hook signs are flipped so the hook
                    // still turns into the slab.
                    var cubuk = new List<RPoint> { new RPoint(govdeOnX - bindirme, y), new RPoint(wb.Item2 - pas, y) };
                    Kanca(cubuk, Math.Min(0.15, tb * 0.5), ust ? -1 : 1);
                    p.PolyLine(CapliCizgi(cubuk, YariKalinlik(poz.CapMm)), "DONATI", false);
                    PozEtiketi(wb.Item2 - pas - 0.05, y, poz);
                }
                else
                {
                    // Heel distribution dots run from the stem back face to the back cover.
                    RPoint nokta = EnYakin(NoktaDonatilar(govdeArkaX, y, wb.Item2 - pas, y, aralik, poz.CapMm),
                        wb.Item2 - pas - 0.05, y);
                    PozEtiketi(nokta.X, nokta.Y, poz);
                }
            }
            else if (poz.Eleman.StartsWith("TABAN PLAĞI", StringComparison.Ordinal))
            {
                // Dots sit 0.02 further in from the cover than the main bar lines. The label aims
                // at 15% of the base width left of centre for the top layer and right of centre
                // for the bottom layer.
                double y = ust ? plakUst - pas - 0.02 : tabanAlt + pas + 0.02;
                RPoint nokta = EnYakin(NoktaDonatilar(wb.Item1 + pas, y, wb.Item2 - pas, y, aralik, poz.CapMm),
                    merkezX + (ust ? -tabanGenislik * 0.15 : tabanGenislik * 0.15), y);
                PozEtiketi(nokta.X, nokta.Y, poz);
            }
            else if (poz.Eleman.StartsWith("TEMEL", StringComparison.Ordinal))
            {
                if (poz.Dogrultu.StartsWith("YATAY-X", StringComparison.Ordinal))
                {
                    double y = ust ? plakUst - pas : tabanAlt + pas;
                    // The foundation X bar is U-shaped: both ends get legs of min(0.15, tb/2),
                    // pointing up from the bottom layer or down from the top layer.
                    double kancaBoyu = (ust ? -1 : 1) * Math.Min(0.15, tb * 0.5);
                    var cubuk = new List<RPoint>
                    {
                        new RPoint(wb.Item1 + pas, y + kancaBoyu),
                        new RPoint(wb.Item1 + pas, y),
                        new RPoint(wb.Item2 - pas, y),
                        new RPoint(wb.Item2 - pas, y + kancaBoyu)
                    };
                    int karsiCap = KarsiCapX(ust);
                    // When a crossing Y bar exists, the drawn half-thickness is half the sum of
                    // both diameters, e.g. 16 and 12 mm give 0.014 m.
                    double yariKalinlik = karsiCap > 0 ? (poz.CapMm + karsiCap) / 2000d : YariKalinlik(poz.CapMm);
                    p.PolyLine(CapliCizgi(cubuk, yariKalinlik), "DONATI", false);
                    // The label goes at the back end for the top layer or when TasPlagi is true,
                    // and at the front end otherwise.
                    PozEtiketi(ust || TasPlagi(wall) ? wb.Item2 - pas - 0.05 : wb.Item1 + pas + 0.05, y, poz);
                }
                else if (poz.Dogrultu.StartsWith("YATAY-Y", StringComparison.Ordinal))
                {
                    int karsiCap = KarsiCapY(ust);
                    // Y bars are moved inward past the X bars by half the sum of the diameters, or
                    // by 0.02 when there is no crossing bar.
                    double kaydirma = karsiCap > 0 ? (poz.CapMm + karsiCap) / 2000d : 0.02;
                    double y = ust ? plakUst - pas - kaydirma : tabanAlt + pas + kaydirma;
                    RPoint nokta = EnYakin(
                        NoktaDonatilar(wb.Item1 + pas + kaydirma, y, wb.Item2 - pas - kaydirma, y, aralik, poz.CapMm),
                        merkezX + (ust ? -tabanGenislik * 0.15 : tabanGenislik * 0.15), y);
                    // Y bars are still drawn when TasPlagi is true, but they get no label.
                    if (!TasPlagi(wall))
                        PozEtiketi(nokta.X, nokta.Y, poz);
                }
            }
            else if (poz.Eleman.StartsWith("ANAHTAR", StringComparison.Ordinal) && wall.HasBaseKey
                     && poz.Dogrultu.StartsWith("YATAY", StringComparison.Ordinal))
            {
                // The key's left edge is the given offset from the front bound when it is
                // positive. Otherwise the key is centred under the stem, e.g. toe 1.0, stem 0.4,
                // key 0.3 gives 1.05. The offset never falls below 0.1.
                double anahtarSol = wb.Item1 + Math.Max(0.1, wall.BaseKeyOffset > 1e-09
                    ? wall.BaseKeyOffset
                    : burun + govdeGenislik / 2d - wall.BaseKeyWidth / 2d);
                double anahtarSag = anahtarSol + wall.BaseKeyWidth;
                // The crossing position's diameter is 0 when no position matches.
                int karsiCap = pozlar.FirstOrDefault(AnahtarKarsiPozu)?.CapMm ?? 0;
                double kaydirma = karsiCap > 0 ? (karsiCap + poz.CapMm) / 2000d : 0.02;
                // Horizontal key bars show as a column of dots along the front or back side of the
                // key, from under the slab top cover down to the key bottom cover. The label takes
                // the dot nearest mid-depth.
                double x = on ? anahtarSol + pas + kaydirma : anahtarSag - pas - kaydirma;
                RPoint nokta = EnYakin(
                    NoktaDonatilar(x, plakUst - pas - kaydirma, x, wb.Item3 + pas + kaydirma, aralik, poz.CapMm),
                    x, (plakUst + wb.Item3) / 2d);
                PozEtiketi(nokta.X, nokta.Y, poz);
            }
            else if (poz.Eleman.StartsWith("ANAHTAR", StringComparison.Ordinal) && wall.HasBaseKey)
            {
                double anahtarSol = wb.Item1 + Math.Max(0.1, wall.BaseKeyOffset > 1e-09
                    ? wall.BaseKeyOffset
                    : burun + govdeGenislik / 2d - wall.BaseKeyWidth / 2d);
                double anahtarSag = anahtarSol + wall.BaseKeyWidth;
                // The vertical key bar runs from the slab top cover to the key bottom cover. Its
                // bottom hook of min(0.12, half key width) turns toward +x on the front and -x on
                // the back, so both point into the key.
                double x = on ? anahtarSol + pas : anahtarSag - pas;
                var cubuk = new List<RPoint> { new RPoint(x, plakUst - pas), new RPoint(x, wb.Item3 + pas) };
                Kanca(cubuk, Math.Min(0.12, wall.BaseKeyWidth * 0.5), on ? 1 : -1);
                p.PolyLine(CapliCizgi(cubuk, YariKalinlik(poz.CapMm)), "DONATI", false);
                PozEtiketi(x, wb.Item3 + pas + 0.05, poz);

                // When no horizontal key position exists, the front pass also draws four corner
                // dots, inset by one bar diameter, so the key section still shows longitudinal
                // corner bars.
                if (on && !pozlar.Any(q => q.Eleman.StartsWith("ANAHTAR", StringComparison.Ordinal)
                                           && q.Dogrultu.StartsWith("YATAY", StringComparison.Ordinal)))
                {
                    double yaricap = Math.Max(0.01, poz.CapMm / 2000d);
                    double icKaydirma = 2d * yaricap;
                    var koseler = new (double X, double Y)[]
                    {
                        (anahtarSol + pas + icKaydirma, plakUst - pas - icKaydirma),
                        (anahtarSag - pas - icKaydirma, plakUst - pas - icKaydirma),
                        (anahtarSol + pas + icKaydirma, wb.Item3 + pas + icKaydirma),
                        (anahtarSag - pas - icKaydirma, wb.Item3 + pas + icKaydirma)
                    };
                    foreach (var (kx, ky) in koseler)
                        p.DoluDaire(kx, ky, yaricap, "DONATI", 8);
                }
            }
            else if (poz.Eleman.StartsWith("YÜK AZALTMA", StringComparison.Ordinal) && wall.HasReliefSlab)
            {
                // The relief slab top is ReliefSlabDepth below the wall top. Its start x is read
                // from the back face just under that level, and it extends ReliefSlabLength from
                // there.
                double plakUstKot = top - wall.ReliefSlabDepth;
                double plakKalinlik = wall.ReliefSlabThickness;
                double plakBasX = RetainingGeometry.RetainedBoundaryXAtY(wall, plakUstKot - 1e-06);
                double plakSonX = plakBasX + wall.ReliefSlabLength;
                int karsiCap = pozlar.FirstOrDefault(YukAzaltmaKarsiPozu)?.CapMm ?? 0;
                double y = ust ? plakUstKot - pas : plakUstKot - plakKalinlik + pas;

                if (poz.Dogrultu.StartsWith("YATAY-Y", StringComparison.Ordinal))
                {
                    // Relief slab distribution dots use the same crossing-bar offset rule as the
                    // foundation Y bars.
                    double kaydirma = karsiCap > 0 ? (karsiCap + poz.CapMm) / 2000d : 0.02;
                    double noktaY = ust ? y - kaydirma : y + kaydirma;
                    RPoint nokta = EnYakin(
                        NoktaDonatilar(plakBasX + pas + kaydirma, noktaY, plakSonX - pas - kaydirma, noktaY, aralik, poz.CapMm),
                        plakBasX + wall.ReliefSlabLength * 0.5, noktaY);
                    PozEtiketi(nokta.X, nokta.Y, poz);
                }
                else
                {
                    double capM = poz.CapMm / 1000d;
                    // The main relief bar starts at the stem front face, read at slab mid-depth,
                    // so it passes through the stem. It has a 12-diameter start hook and an end
                    // hook capped to the slab's inner thickness. Both hooks point down from the
                    // top layer and up from the bottom layer.
                    double basX = RetainingGeometry.PassiveBoundaryXAtY(wall, plakUstKot - plakKalinlik / 2d) + pas;
                    double basKanca = 12d * capM;
                    double sonKanca = Math.Min(12d * capM, Math.Max(0.05, plakKalinlik - 2d * pas));
                    double yon = ust ? -1d : 1d;
                    var cubuk = new List<RPoint>
                    {
                        new RPoint(basX, y + yon * basKanca),
                        new RPoint(basX, y),
                        new RPoint(plakSonX - pas, y),
                        new RPoint(plakSonX - pas, y + yon * sonKanca)
                    };
                    p.PolyLine(CapliCizgi(cubuk, YariKalinlik(poz.CapMm)), "DONATI", false);
                    // The label is placed at 60% of the slab length.
                    PozEtiketi(plakBasX + wall.ReliefSlabLength * 0.6, y, poz);
                }
            }
            else if (poz.Eleman.StartsWith("PAYANDA", StringComparison.Ordinal) & rc)
            {
                // Buttress drawing is handled entirely by the shared drawer.
                PayandaCiz(poz);
            }
        }

        // The cross-tie row is the first CIROZ-group row whose name starts with "Gövde".
        DemirSatiri ciroz = dl.Satirlar.FirstOrDefault(r => r.Grup == "CIROZ" && r.Ad.StartsWith("Gövde", StringComparison.Ordinal));
        if (ciroz != null & rc)
        {
            // Prefers a horizontal stem position on the back face, then falls back to any
            // horizontal stem position.
            RetainingDonatiPoz yatayPoz = pozlar.FirstOrDefault(q =>
                                              q.Eleman.StartsWith("GÖVDE", StringComparison.Ordinal)
                                              && !q.Dogrultu.StartsWith("DÜŞEY", StringComparison.Ordinal)
                                              && q.Yuz.StartsWith("ARKA", StringComparison.Ordinal))
                                          ?? pozlar.FirstOrDefault(q =>
                                              q.Eleman.StartsWith("GÖVDE", StringComparison.Ordinal)
                                              && !q.Dogrultu.StartsWith("DÜŞEY", StringComparison.Ordinal));

            // For a square grid, the target spacing is 1/sqrt(ties per m²), e.g. 4 per m² gives
            // 0.5 m. Densities below 1 are raised to 1.
            double hedefAralik = 1d / Math.Sqrt(Math.Max(1d, s.CirozAdetM2));
            double yatayAralik = yatayPoz != null ? Math.Max(0.05, yatayPoz.AralikCm / 100d) : hedefAralik;
            // Tie spacing is rounded to a whole number of horizontal-bar spacings, at least one,
            // so every tie lands on a bar level. Example: target 0.5 with bars at 0.2 gives
            // Math.Round(2.5) = 2 (round half to even), so ties are 0.4 m apart.
            double cirozAralik = Math.Max(1, (int)Math.Round(hedefAralik / yatayAralik)) * yatayAralik;
            // A 12 mm bar is assumed when no horizontal position exists.
            double yatayYaricap = Math.Max(0.01, (yatayPoz?.CapMm ?? 12) / 2000d);
            double cirozYaricap = Math.Max(0.004, ciroz.CapMm / 2000d);
            // The tie wraps each horizontal bar at the sum of both radii, measured centre to
            // centre.
            double sarmaYaricap = yatayYaricap + cirozYaricap;
            double kancaBoyu = Math.Max(0.05, 10d * ciroz.CapMm / 1000d);
            // At the front bar the arc runs clockwise 135° from 225° to 90°, and at the back bar
            // from 90° to -45°. The 45° hooks at both ends then slope downward into the wall.
            double baslangicAci = 1.25 * Math.PI;
            double yayAcisi = 0.75 * Math.PI;
            double kok = Math.Sqrt(0.5);
            RPoint etiketNoktasi = null;

            // The first tie sits a whole number of bar spacings above the slab top, near half the
            // target spacing. For example, 0.25/0.2 rounds to 1, giving 0.2 m.
            double y = plakUst + yatayAralik * Math.Max(1, (int)Math.Round(hedefAralik * 0.5 / yatayAralik));
            while (y < top - pas - 0.05)
            {
                double sol = RetainingGeometry.PassiveBoundaryXAtY(wall, y) + pas + 0.02;
                double sag = RetainingGeometry.RetainedBoundaryXAtY(wall, y) - pas - 0.02;
                // Levels where the stem's inner width is under 0.05 m are skipped, but the loop
                // still advances.
                if (!(sag - sol < 0.05))
                {
                    var cizgi = new List<RPoint>();
                    var kancaBasi = new RPoint(sol + sarmaYaricap * Math.Cos(baslangicAci), y + sarmaYaricap * Math.Sin(baslangicAci));
                    cizgi.Add(new RPoint(kancaBasi.X + kancaBoyu * kok, kancaBasi.Y - kancaBoyu * kok));
                    for (int i = 0; i <= 8; i++)
                    {
                        double aci = baslangicAci - yayAcisi * i / 8d;
                        cizgi.Add(new RPoint(sol + sarmaYaricap * Math.Cos(aci), y + sarmaYaricap * Math.Sin(aci)));
                    }
                    for (int i = 0; i <= 8; i++)
                    {
                        double aci = 0.5 * Math.PI - yayAcisi * i / 8d;
                        cizgi.Add(new RPoint(sag + sarmaYaricap * Math.Cos(aci), y + sarmaYaricap * Math.Sin(aci)));
                    }
                    RPoint kancaSonu = cizgi[cizgi.Count - 1];
                    cizgi.Add(new RPoint(kancaSonu.X - kancaBoyu * kok, kancaSonu.Y - kancaBoyu * kok));
                    p.PolyLine(cizgi, "DONATI", false);
                    // The two horizontal bars the tie wraps are drawn as dots.
                    p.DoluDaire(sol, y, yatayYaricap, "DONATI", 8);
                    p.DoluDaire(sag, y, yatayYaricap, "DONATI", 8);
                    // The label goes on top of the lowest drawn tie.
                    if (etiketNoktasi == null)
                        etiketNoktasi = new RPoint(0.5 * (sol + sag), y + sarmaYaricap);
                }
                y += cirozAralik;
            }
            if (etiketNoktasi != null)
                Etiket(etiketNoktasi.X, etiketNoktasi.Y, ciroz.Poz + " (ciroz)", true);
        }

        DemirSatiri sehpa = dl.Satirlar.FirstOrDefault(r => r.Ad == "Sehpa donatısı");
        // The chair needs at least five legs in its row. Leg 0 is the foot, leg 1 the height and
        // leg 2 the top length.
        if (sehpa != null && sehpa.Kollar.Count >= 5)
        {
            double yukseklik = sehpa.Kollar[1].BoyM;
            // The chair stands under the top layer: its foot is at the slab top minus cover, minus
            // the top layer thickness, minus the chair height.
            double altY = plakUst - pas - YuzKalinligi("ÜST") - yukseklik;
            double ayak = sehpa.Kollar[0].BoyM;
            double ust = sehpa.Kollar[2].BoyM;
            double toplam = 2d * ayak + ust;
            // One chair is tried near the front and one near the back. Each is drawn only if it
            // lies wholly within the section bounds.
            foreach (double x in new[] { wb.Item1 + pas + 0.05, wb.Item2 - pas - 0.05 - toplam })
            {
                if (!(x < wb.Item1) && !(x + toplam > wb.Item2))
                {
                    var cizgi = new List<RPoint>
                    {
                        new RPoint(x, altY),
                        new RPoint(x + ayak, altY),
                        new RPoint(x + ayak, altY + yukseklik),
                        new RPoint(x + ayak + ust, altY + yukseklik),
                        new RPoint(x + ayak + ust, altY),
                        new RPoint(x + toplam, altY)
                    };
                    p.PolyLine(cizgi, "DONATI", false);
                }
            }
            // The position prefix is left out when the wall type has the enum's default value. The
            // label is placed over the front chair's top whether or not that chair was drawn.
            string onEk = wall.WallType == default ? "" : sehpa.Poz + " ";
            Etiket(wb.Item1 + pas + 0.05 + ayak + ust * 0.5, altY + yukseklik,
                onEk + "(sehpa Φ" + sehpa.CapMm + ")", false);
        }

        // The method's result is whatever label placement returns, after every bar has queued its
        // label.
        return EtiketleriYerlestir();
    }
}
