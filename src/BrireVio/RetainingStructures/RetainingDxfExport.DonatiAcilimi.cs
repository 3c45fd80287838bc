/*
 * Draws a retaining wall's reinforcement detailing onto a drawing sheet `p`: unfolded bar shapes,
 * a quantity block and a detailed bar schedule. DonatiAcilimi works downward from `yYatay`. It
 * first lists the cross-section bars, then sets the vertical stem bars side by side (each paired
 * with its starter bar), then draws the longitudinal bars split into laps for each dilatation
 * segment. It returns the extents it reached. MetrajBloku writes volumes, formwork, steel weight
 * and a per-position table, then hands off to DemirListesiTablosu beneath it. Every offset is a
 * multiple of the sheet text height `p.Yazi`, so the layout scales with the lettering.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Ortak;
using QuadeLin.Cizim;

namespace BrireVio.RetainingStructures;

public static partial class RetainingDxfExport
{
    /// <summary>
    /// Returns the right-most x reached by the bar drawings and the lowest y reached by anything
    /// drawn, so the caller can place further content. `xDusey` is the left limit for the
    /// vertical-bar row and `yYatay` the top of the horizontal-bar listing. A null `ayar` falls
    /// back to default settings wherever settings are needed.
    /// </summary>
    private static (double xMax, double ykElemanTabani) DonatiAcilimi(
        Pafta p, RetainingWallAlternative wall,
        IReadOnlyList<RetainingDonatiPoz> pozlar, DemirListesiSonucu dl,
        double xDusey, double yYatay, RetainingModuleSettings? ayar = null)
    {
        // `hB`, three quarters of the sheet text height, is used for bar labels. Nearly every
        // spacing below is a multiple of `h` or `hB`.
        double h = p.Yazi; double hB = h * 0.75;
        // Bar shapes are drawn leg by leg from their start point, each leg's length written at its
        // middle; the box of the shape is returned.
        (double xMin, double yMin, double xMax, double yMax) PoseYaz(DemirSatiri r, double x0, double y0)
        {
            // The box starts as the single start point, so a row with no legs returns a zero-size
            // box at (x0, y0).
            double x = x0, y = y0, xMin = x0, xMax = x0, yMin = y0, yMax = y0;
            foreach (var k in r.Kollar)
            {
                // Leg angles are degrees counterclockwise from +x; a 1.2 m leg at 90° ends 1.2 m
                // straight above its start.
                double a = k.AciDeg * Math.PI / 180.0;
                double x1 = x + k.BoyM * Math.Cos(a), y1 = y + k.BoyM * Math.Sin(a);
                p.Line(x, y, x1, y1, "DONATI");
                // Zero-length legs draw no label. Legs steeper than |sin| 0.7 get their label
                // 0.4·hB to the right; flatter legs get it 0.3·hB above. The length is written in
                // whole centimetres, so a 1.2 m leg reads "120".
                if (k.BoyM > 1e-6)
                    p.Text((x + x1) / 2 + (Math.Abs(Math.Sin(a)) > 0.7 ? hB * 0.4 : 0), (y + y1) / 2 + (Math.Abs(Math.Sin(a)) > 0.7 ? 0 : hB * 0.3), hB * 0.8, "POZ", (k.BoyM * 100).ToString("0", Inv));
                x = x1; y = y1;
                // The box grows with each leg's end point; together with the start point this
                // covers every vertex of the polyline.
                xMin = Math.Min(xMin, x); xMax = Math.Max(xMax, x); yMin = Math.Min(yMin, y); yMax = Math.Max(yMax, y);
            }
            return (xMin, yMin, xMax, yMax);
        }
        // A tie (çiroz) is drawn from its legs like any bar.
        (double xMin, double yMin, double xMax, double yMax) FilizeYaz(DemirSatiri r, double x0, double y0) => PoseYaz(r, x0, y0);
        // Gives a name line such as "P3  Φ12  L = 2.45 m", formatted with invariant culture so
        // decimals always use a point.
        string DemirAdi(DemirSatiri r) => FormattableString.Invariant($"{r.Poz}  Φ{r.CapMm}  L = {r.TekBoyM:0.00} m");
        // With a spacing the text reads like "/15 cm  (6.67 adet/m)"; a zero spacing leaves only
        // the count per metre.
        string AdetAciklama(DemirSatiri r) => r.AralikCm > 1e-9
            ? FormattableString.Invariant($"/{r.AralikCm:0.#} cm  ({r.AdetM:0.##} adet/m)")
            : FormattableString.Invariant($"{r.AdetM:0.##} adet/m");
        void DisKopru(double x, double y, string ad, string adet)
        {
            p.YaziYerlestir(x, y, hB, "POZ", ad, 0, 0, h * 0.9);
            p.YaziYerlestir(x, y - h * 1.1, hB * 0.9, "POZ", adet, 0, 0, h * 0.9);
        }
        // Vertical bars stand at their real elevation: the start is the row's bottom level and the
        // tip adds the legs' vertical reach.
        double FilizUstuneNokta(DemirSatiri r) => r.AltKotM;
        // Returns the highest point reached along the legs, not the end point, so a hook turning
        // back down still counts at its peak. Example: AltKotM 0, then 3 m at 90° and 0.3 m at
        // 270°, gives y 3 then 2.7 and returns 3.
        double FilizUcu(DemirSatiri r)
        {
            double y = r.AltKotM, enUst = y;
            foreach (var k in r.Kollar) { y += k.BoyM * Math.Sin(k.AciDeg * Math.PI / 180.0); enUst = Math.Max(enUst, y); }
            return enUst;
        }
        string YatayEtiket(DemirSatiri r) => r.Poz;
        // `xMax` and `yEn` accumulate the extents returned to the caller; `yEn` starts at the
        // listing top.
        double xMax = xDusey; double yEn = yYatay;
        // When the sheet already has content, vertical bars start at p.MaxX less p.Dx, but never
        // left of `xDusey`.
        double xG = p.IcerikVar ? Math.Max(xDusey, p.MaxX - p.Dx) : xDusey;
        double onEgimDeg = wall.WallType == RetainingWallType.ReinforcedConcrete
            && wall.RcStemFrontWiden > 1e-6
            ? Math.Atan((wall.RcStemFrontWiden) / Math.Max(0.1,
                RetainingGeometry.WallTopY(wall) - (RetainingGeometry.WallBounds(wall).Item3 + (wall.HasBaseKey ? wall.BaseKeyDepth : 0) + wall.BaseThickness)))
              * 180.0 / Math.PI : 0.0;
        double arkaEgimDeg = wall.WallType == RetainingWallType.ReinforcedConcrete
            && wall.RcStemRearWiden > 1e-6
            ? Math.Atan((wall.RcStemRearWiden) / Math.Max(0.1,
                RetainingGeometry.WallTopY(wall) - (RetainingGeometry.WallBounds(wall).Item3 + (wall.HasBaseKey ? wall.BaseKeyDepth : 0) + wall.BaseThickness)))
              * 180.0 / Math.PI : 0.0;
        var plakUstA = RetainingGeometry.PlakUstY(wall);
        var cirozAralik = RetainingDemirListesi.GovdeCirozBoyAraligi(wall, ayar ?? new RetainingModuleSettings());
        (double xMin, double xMax, double yMin, double yMax) wb = RetainingGeometry.WallBounds(wall);
        // `yazY` is the downward-moving cursor shared by all three drawing stages below.
        double yazY = yYatay;
        double enUzakX = wb.xMin;
        // Rows that are neither vertical nor longitudinal are drawn one under another, starting
        // near the wall's left bound.
        foreach (var g in dl.Satirlar.Where(r => !r.Duseyde && !r.Boyuna))
        {
            // `enUzak` is the highest cumulative rise of the legs above the start. The cursor
            // drops by that rise plus 2.2·h, so upward legs and the title stay clear of the
            // previous row. Example: a 0.5 m rise followed by a drop lowers the cursor by 2.2·h +
            // 0.5.
            double sag = 0, sol = 0, enUzak = 0;
            foreach (var k in g.Kollar)
            {
                sag += k.BoyM * Math.Sin(k.AciDeg * Math.PI / 180.0);
                sol = Math.Min(sol, sag); enUzak = Math.Max(enUzak, sag);
            }
            yazY -= h * 2.2 + enUzak;
            const double Y_YAKIN = 1.5;
            double solKenar = wb.xMin + h * Y_YAKIN;
            // With a relief slab, YAD bars start at the passive boundary at slab mid-depth, moved
            // inward by the cover.
            if (g.Grup == "YAD" && wall.HasReliefSlab)
            {
                // YAD donatisi plagin orta duzlemindeki pasif sinirdan pas payi kadar iceride baslar.
                double plakAlt = RetainingGeometry.WallTopY(wall) - wall.ReliefSlabDepth;
                // Cover is clamped to 0.02–0.1 m; a setting of 0.15 is used as 0.1.
                double malzeme = Math.Clamp((ayar ?? new RetainingModuleSettings()).MalzemeIle(wall).PasPayi, 0.02, 0.1);
                solKenar = RetainingGeometry.PassiveBoundaryXAtY(wall, plakAlt - wall.ReliefSlabThickness / 2.0) + malzeme;
            }
            (double xMin, double yMin, double xMax, double yMax) a = g.Grup == "CIROZ" ? FilizeYaz(g, solKenar + h * Y_YAKIN, yazY) : PoseYaz(g, solKenar, yazY);
            string aciYazi = DemirAdi(g) + "    " + AdetAciklama(g);
            // The title sits 1.1·h above the shape's top, and the next row begins 1.4·h below its
            // lowest point.
            p.YaziYerlestir(solKenar, a.yMax + h * 1.1, hB, "POZ", aciYazi,
                0, 0, h * 0.9);
            yazY = a.yMin - h * 1.4;
            yEn = Math.Min(yEn, a.yMin - h);
            xMax = Math.Max(xMax, a.xMax);
            enUzakX = Math.Max(enUzakX, Math.Max(a.xMax, solKenar + Pafta.Harf(aciYazi) * 0.72 * hB));
        }
        // Dusey donatilar ve filizleri
        var duseyGovde = dl.Satirlar.Where(r => r.Duseyde && !r.Boyuna).ToList();
        if (duseyGovde.Count > 0)
        {
            double enUst = duseyGovde.Max(r => FilizUcu(r));
            double enAlt = duseyGovde.Min(r => FilizUstuneNokta(r));
            double yKayma = 0.0;
            double xYaz = xG + h * 3.0;
            DemirSatiri? filiz = null;
            foreach (var r in duseyGovde)
            {
                // `filiz` is cleared after every non-FILIZ row, so a starter not followed by its
                // matching main bar is never drawn.
                if (r.Grup == "FILIZ") { filiz = r; continue; }
                var bSat = filiz != null && filiz.KaynakPoz == r.KaynakPoz && filiz.Yuz == r.Yuz ? filiz : null; filiz = null;
                // Label width is estimated as Pafta.Harf of the longer label times 0.72·hB; it
                // keeps the next column clear of the text.
                double aYaz = Math.Max(Pafta.Harf(DemirAdi(r)), Pafta.Harf(AdetAciklama(r))) * 0.72 * hB;
                double egim = 0, ebat = 0;
                // `egim` is the most negative cumulative horizontal run, i.e. how far the shape
                // reaches left of its start. Legs of 0.3 m at 180° then 2 m at 90° give egim −0.3.
                foreach (var k in r.Kollar)
                {
                    ebat += k.BoyM * Math.Cos(k.AciDeg * Math.PI / 180.0);
                    egim = Math.Min(egim, ebat);
                }
                // Filiz, ana donatinin solunda kendi dirsek genisligi kadar yer ayrilarak cizilir.
                double filizPayi = h * 0.7;
                double egimFiliz = 0;
                double kendiEgim = 0;
                // Space is reserved for the starter: 0.7·h of gap, plus its first leg's rightward
                // run, plus 2·h.
                if (bSat != null && bSat.Kollar.Count > 0)
                {
                    kendiEgim = bSat.Kollar[0].BoyM * Math.Cos(bSat.Kollar[0].AciDeg * Math.PI / 180.0);
                    egimFiliz = filizPayi + Math.Max(0, kendiEgim) + h * 2.0;
                }
                // The main bar's start moves right by the larger of its own leftward reach and the
                // starter reservation, plus 2·h, so neither overlaps the previous column.
                double xOlmak = xYaz + Math.Max(-egim, egimFiliz) + h * 2.0;
                double yUstU = FilizUstuneNokta(r) + yKayma;
                (double xMin, double yMin, double xMax, double yMax) io = PoseYaz(r, xOlmak, yUstU);
                DisKopru(io.xMin, io.yMax + h * 1.4, DemirAdi(r), AdetAciklama(r));
                double xSonraki = Math.Max(io.xMax, io.xMin + aYaz);
                double xSol = io.xMin;
                if (bSat != null)
                {
                    double xDsey = xOlmak - filizPayi;
                    (double xMin, double yMin, double xMax, double yMax) ic = PoseYaz(bSat, xDsey - kendiEgim, FilizUstuneNokta(bSat) + yKayma);
                    xSol = Math.Min(xSol, ic.xMin);
                    // "kademe 2" is tested before "kademe 1", so a name containing both is
                    // labelled stage 2.
                    string kademe = bSat.Ad.Contains("kademe 2", StringComparison.Ordinal) ? " (kademe 2)"
                        : bSat.Ad.Contains("kademe 1", StringComparison.Ordinal) ? " (kademe 1)" : "";
                    var not_ = (bSat.AralikCm > 1e-9
                            ? FormattableString.Invariant($"Filiz{kademe}  Φ{bSat.CapMm}/{bSat.AralikCm:0.#}")
                            : FormattableString.Invariant($"Filiz{kademe}  Φ{bSat.CapMm}"))
                        + "    " + AdetAciklama(bSat);
                    p.YaziYerlestir(ic.xMin, ic.yMin - h * 1.4, hB * 0.9, "POZ", not_, 0, 0, -h * 1.0);
                    yEn = Math.Min(yEn, ic.yMin - h * 2.6);
                    xSonraki = Math.Max(xSonraki, ic.xMin + Pafta.Harf(not_) * 0.72 * hB * 0.9);
                    var fil = dl.Filizler.FirstOrDefault(f => f.Yuz == r.Yuz && !f.TekParca);
                    // The lap comes from the first multi-piece starter entry on the same face.
                    // Without one it is the starter's tip height minus the main bar's bottom,
                    // floored at 0; a tip at 1.1 over a bottom at 0.4 gives 0.7 m.
                    double l0f = fil?.L0M ?? Math.Max(0, FilizUcu(bSat) - FilizUstuneNokta(r));
                    if (l0f > 1e-6)
                    {
                        double dey = io.xMax + h * 1.2;
                        // When both the factor and lb are known, the text shows factor × lb, but
                        // the total printed is `l0f` itself.
                        string metin = fil != null && fil.Alfa1 > 0 && fil.LbM > 0
                            ? "bindirme " + Ell + "0 = " + Virgul(fil.Alfa1) + " \\U+00D7 " + Ell + "b = "
                              + Virgul(fil.Alfa1) + " \\U+00D7 "
                              + FormattableString.Invariant($"{fil.LbM * 100:0} = {l0f * 100:0} cm (TS 500 9.2.5)")
                            : "bindirme " + Ell + FormattableString.Invariant($"0 = {l0f * 100:0} cm");
                        // The vertical dimension runs from the main bar's bottom up by the lap
                        // length, 1.2·h right of the bar.
                        p.OlcuDusey(yUstU, yUstU + l0f, dey, io.xMax, metin);
                        xSonraki = Math.Max(xSonraki, dey + h * 0.6 + Pafta.Harf(metin) * 0.72 * h * 0.8);
                    }
                }
                // The next column starts 2.5·h past the farthest of bar, labels, starter note and
                // lap text.
                xYaz = xSonraki + h * 2.5;
                xMax = Math.Max(xMax, xYaz);
            }
            // After the vertical bars, the extent and cursor move below the lowest bar bottom,
            // with 1.5·h and 3·h margins.
            yEn = Math.Min(yEn, enAlt + yKayma - h * 1.5);
            yazY = Math.Min(yazY, enAlt + yKayma - h * 3.0);
        }
        // Yatay (boyuna) donatilar: duvar boyunca, dilatasyon parcalarina gore acilim
        var settings = ayar ?? new RetainingModuleSettings();
        // Longitudinal rows with a positive diameter, one per Poz; the first row of each Poz is
        // kept.
        var yatPoz = dl.Satirlar.Where(r => r.Boyuna && r.CapMm > 0)
            .GroupBy(r => r.Poz).Select(g => g.First()).ToList();
        // Segment lengths come from the dilatation spacing; if there are no segments or no bars,
        // this stage draws nothing.
        var anoBoy = RetainingAno.Boylar(wall, settings.DilatasyonAraligiM);
        if (yatPoz.Count > 0 && anoBoy.Count > 0)
        {
            // Cover uses the same 0.02–0.1 m clamp as the YAD start; the commercial bar length is
            // taken as at least 3 m.
            double pasPayi = Math.Clamp(settings.MalzemeIle(wall).PasPayi, 0.02, 0.1);
            double ticari = Math.Max(3.0, settings.DonatiTicariBoyM);
            double enUzak = Math.Max(3.0, (wb.xMax - wb.xMin) * 1.6);
            double enUzunL = anoBoy.Max();
            double olc = 1.0;
            int payda = p.Payda;
            if (olc < 0.999 && p.Payda > 0)
            {
                payda = StandartOlcek.Seri.Where(s => s >= p.Payda / olc).DefaultIfEmpty(StandartOlcek.Seri[^1]).First();
                olc = (double)p.Payda / payda;
            }
            yazY -= 3.0 * h;
            // The heading lists the segment lengths joined by " + ", e.g. "6 + 6 + 4.5 m", plus a
            // scale note when the denominator is positive.
            p.Text(wb.xMin, yazY, h * 1.05, "POZ",
                "YATAY DONATI ACILIMI (duvar boyunca; on gorunus CEPHE ACILIMI paftasinda) - dilatasyon parcalari: "
                + string.Join(" + ", anoBoy.Select(a => a.ToString("0.##", Inv))) + " m"
                + (payda > 0 ? FormattableString.Invariant($"  - OLCEK 1/{payda}") : ""), 0);
            yazY -= 2.2 * h;
            foreach (var k in yatPoz)
            {
                var poz0 = pozlar.FirstOrDefault(x => x.Poz == k.KaynakPoz);
                // Whether the source position counts as a two-row placement decides which lap
                // YatayBindirme returns.
                bool ikiSira = poz0 != null && RetainingDemirListesi.YatayKonumI(wall, settings, poz0.Eleman, poz0.Yuz, k.CapMm);
                var (lb0, turBelge) = RetainingDemirListesi.YatayBindirme(wall, settings, k.CapMm, ikiSira);
                var (fck, fyk) = RetainingDemirListesi.Malzeme(wall, settings);
                double lb = RetainingDemirListesi.Lb(k.CapMm, fck, fyk);
                // The lap text is either the 40Φ form or factor × lb, with factor = lb0 / lb and
                // lb guarded against zero.
                string bindirmeBelge = settings.YatayBindirme40Fi
                    ? Ell + FormattableString.Invariant($"0 = 40%%c = {lb0 * 100:0} cm")
                    : Ell + "0 = " + Virgul(lb0 / Math.Max(1e-9, lb)) + " \\U+00D7 " + Ell + "b = "
                      + Virgul(lb0 / Math.Max(1e-9, lb)) + " \\U+00D7 "
                      + FormattableString.Invariant($"{lb * 100:0} = {lb0 * 100:0} cm");
                for (int i = 0; i < anoBoy.Count; i++)
                {
                    double boy = anoBoy[i];
                    // Bar run per segment is the segment minus cover at both ends, floored at 0.1
                    // m.
                    double paraBoy2 = Math.Max(0.1, boy - 2 * pasPayi);
                    // One bar when the run fits a commercial length; otherwise each extra bar adds
                    // `ticari − lb0`. Example: 19.9 m run, 12 m bars, 0.6 m lap gives ⌈19.3/11.4⌉
                    // = 2. The −1e-9 stops an exact quotient from adding a bar.
                    int cubuk = paraBoy2 <= ticari + 1e-9 ? 1
                        : (int)Math.Ceiling((paraBoy2 - lb0) / Math.Max(0.1, ticari - lb0) - 1e-9);
                    p.Text(wb.xMin, yazY + 0.4 * h, hB, "POZ",
                        FormattableString.Invariant($"{YatayEtiket(k)}  Φ{k.CapMm}/{k.AralikCm:0.#}  -  ANO A{i + 1} ({boy:0.##} m): {cubuk} cubuk")
                        + (cubuk > 1 ? ", bindirme " + bindirmeBelge
                                     : FormattableString.Invariant($", L = {paraBoy2 * 100:0} cm")), 0);
                    yazY -= 1.6 * h;
                    double x0 = wb.xMin;
                    // Cubuklar ticari boy adimlariyla dizilir; ardisik cubuklar bindirme boyu kadar ust uste biner.
                    double ux = 0;
                    for (int cb = 0; cb < cubuk; cb++)
                    {
                        // Each bar but the last ends at the sooner of the run's end and one
                        // commercial length; the last always reaches the run's end.
                        double uxMax = cb == cubuk - 1 ? paraBoy2 : Math.Min(paraBoy2, ux + ticari);
                        // Every second bar is lowered 0.45·h so overlapping laps stay visible.
                        double uxYil = yazY - (cb % 2) * h * 0.45;
                        p.Line(x0 + ux * olc, uxYil, x0 + uxMax * olc, uxYil, "DONATI");
                        p.YaziYerlestir(x0 + 0.5 * (ux + uxMax) * olc,
                            uxYil + h * 0.2, h * 0.55, "OLCU",
                            FormattableString.Invariant($"{(uxMax - ux) * 100:0}"), 1, 0, h * 0.6);
                        // Bindirme boyu, iki cubugun ortak bolgesinin altina yazilir.
                        if (cb < cubuk - 1)
                        {
                            // The next bar starts one lap before this bar's end. In the example
                            // above, the first bar spans 0→12 and the second 11.4→19.9.
                            double uxYerX = uxMax - lb0;
                            p.YaziYerlestir(x0 + (uxYerX + 0.5 * lb0) * olc,
                                yazY - h * 1.15, h * 0.5, "OLCU",
                                Ell + FormattableString.Invariant($"0={lb0 * 100:0}"), 1, 0, -h * 0.6);
                            ux = uxYerX;
                        }
                    }
                    // Parcanin basina ve sonuna dusey sinir cizgisi
                    p.Line(x0, yazY + 0.6 * h, x0, yazY - 1.0 * h, "OLCU");
                    p.Line(x0 + paraBoy2 * olc, yazY + 0.6 * h, x0 + paraBoy2 * olc, yazY - 1.0 * h, "OLCU");
                    yazY -= 2.4 * h;
                }
            }
            yEn = Math.Min(yEn, yazY);
        }

        return (xMax, yEn);
    }

    // METRAJ blogu
    private static void MetrajBloku(Pafta p, RetainingWallAlternative wall, RetainingModuleSettings settings,
        IReadOnlyList<RetainingDonatiPoz> pozlar, (double _, double __, double ___, double yMin) b, double h, double x0, DemirListesiSonucu dl)
    {
        // `hB` here is the full text height. Each line steps down by `adY`, 1.8·hB.
        double hB = p.Yazi;
        var m = RetainingDonati.Metraj(wall, settings, pozlar);
        double y = b.yMin;
        double adY = hB * 1.8;
        p.Text(x0, y, hB * 1.2, "METRAJ", "METRAJ (1 m duvar)");
        y -= adY * 1.3;
        // For a stone wall on a concrete base, `onTabanM` is the base concrete volume; otherwise
        // it is the whole volume. It is also the divisor for kg/m3.
        bool tabanVar = wall.WallType == RetainingWallType.Stone && wall.HasConcreteBase;
        double onTabanM = tabanVar ? Math.Abs(RetainingGeometry.BetonTemelBilgisi(wall).Item1) : m.BetonM3;
        // Gabion and reinforced-soil walls skip the lean-concrete and formwork lines.
        bool kalipsiz = wall.WallType is RetainingWallType.Gabion or RetainingWallType.ReinforcedSoil;
        if (wall.WallType == RetainingWallType.Gabion)
        {
            p.Text(x0, y, hB, "METRAJ", "GABION (TAS DOLGU) : " + Say(m.BetonM3, 3) + " m3/m");
            y -= adY;
        }
        else if (wall.WallType == RetainingWallType.ReinforcedSoil)
        {
            p.Text(x0, y, hB, "METRAJ", "DONATILI DOLGU : " + Say(m.BetonM3, 3) + " m3/m");
            y -= adY;
        }
        else if (tabanVar)
        {
            // Stone volume is the total less the base, floored at 0.
            p.Text(x0, y, hB, "METRAJ", "TAS DUVAR : " + Say(Math.Max(0, m.BetonM3 - onTabanM), 3) + " m3/m");
            y -= adY;
            p.Text(x0, y, hB, "METRAJ", "BETON : " + Say(onTabanM, 3) + " m3/m");
            y -= adY;
        }
        else
        {
            p.Text(x0, y, hB, "METRAJ", (wall.WallType == RetainingWallType.Stone ? "TAS DUVAR" : "BETON") + " : " + Say(m.BetonM3, 3) + " m3/m");
            y -= adY;
        }
        if (!kalipsiz && m.GrobetonM3 > 1e-9)
        {
            p.Text(x0, y, hB, "METRAJ", "GROBETON : " + Say(m.GrobetonM3, 3) + " m3/m");
            y -= adY;
        }
        if (!kalipsiz && m.KalipM2 > 1e-9)
        {
            p.Text(x0, y, hB, "METRAJ", "KALIP : " + Say(m.KalipM2, 2) + " m2/m");
            y -= adY;
        }
        if (m.DonatiKg > 1e-9)
        {
            // The kg/m3 figure divides by volume floored at 1e-6. For example, 80 kg/m over 0.5
            // m3/m prints 160.
            p.Text(x0, y, hB, "METRAJ", "DONATI : " + Say(m.DonatiKg, 1) + " kg/m  (" + Say(m.DonatiKg / Math.Max(1e-6, onTabanM), 0) + " kg/m3)" + " - demir listesi toplami");
            y -= adY;
        }
        if (pozlar != null && pozlar.Count > 0)
        {
            y -= adY * 0.6;
            string basMetin = "POZ   YER / YUZ                         DONATI        As,sag  As,ger  BOY(m)  kg/m";
            p.Text(x0, y, hB, "METRAJ", basMetin);
            p.Line(x0, y - hB * 0.5, x0 + hB * 62, y - hB * 0.5, "METRAJ");
            y -= adY;
            foreach (var r in pozlar)
            {
                string yaz = Temiz(OrtakDil.Metin(r.Eleman) + " " + OrtakDil.Metin(r.Yuz));
                // The location text is cut to 34 characters to fit its fixed-width column.
                if (yaz.Length > 34) yaz = yaz.Substring(0, 34);
                // With TasPlagi the name comes from PozAdi padded to 13; otherwise it is "P" plus
                // the number padded to 4.
                string poz = TasPlagi(wall) ? PozAdi(wall, r).PadRight(13) : ("P" + r.Poz.ToString(Inv).PadRight(4));
                string s = string.Format(Inv, "{0} {1,-34} Φ{2}/{3:0.#} {4,7:0.00} {5,7:0.00} {6,7:0.00} {7,6:0.0}{8}{9}",
                    poz, yaz, r.CapMm, r.AralikCm, r.AsSaglanan, r.AsGerekli, r.Boy, r.KgPerM,
                    r.Yeterli ? "" : "  !! " + Temiz(OrtakDil.Metin(r.Denetim)), r.Kullanici ? "  (K)" : "");
                // Rows failing their check go on the POZ layer with "!!" and the check text;
                // user-chosen rows get "(K)".
                p.Text(x0, y, hB * 0.85, r.Yeterli ? "METRAJ" : "POZ", s);
                y -= adY * 0.95;
            }
            p.Text(x0, y - adY * 0.3, hB * 0.75, "METRAJ",
                "(K) = kullanici secimi;  !! = denetim saglanmadi;  boy ve kg/m: demir listesinden (filiz, kanca, TS 500 bindirme dahil)");
            y -= adY * 2.0;
            // The schedule is added only when the bar list has rows; its returned y is not used
            // here.
            if (dl != null && dl.Satirlar is { Count: > 0 })
                DemirListesiTablosu(p, wall, pozlar, dl, x0, y, settings);
        }
    }

    /// <summary>
    /// Detayli demir listesi tablosu: poz, cap, aralik, adet, tek/toplam boy,
    /// agirlik ve tanim; altinda net toplam, fire ve toplam agirlik ile
    /// uyari/notlar. Donus: alttaki ilk bos y.
    /// </summary>
    private static double DemirListesiTablosu(Pafta p, RetainingWallAlternative wall,
        IReadOnlyList<RetainingDonatiPoz> pozlar, DemirListesiSonucu dl, double x0, double y0,
        RetainingModuleSettings? ayar = null)
    {
        // Chair rows in TasPlagi mode get a localized short name. Foundation rows whose Poz equals
        // "P" plus the source number get PozAdi. All other rows keep their Poz.
        string Ad(DemirSatiri y)
        {
            if (y.Ad == "Sehpa donatısı" && TasPlagi(wall))
                return OrtakDil.Sec("SEHPA", "CHAIR");
            var kaynak = pozlar.FirstOrDefault(ag => ag.Poz == y.KaynakPoz);
            if (kaynak is null || !TasPlagi(wall) || y.Grup != "TEMEL" || "P" + kaynak.Poz.ToString(Inv) != y.Poz)
                return y.Poz;
            return PozAdi(wall, kaynak);
        }

        (double minCap, double maxCap, double ortCap, bool degisken) cirozAralik = RetainingDemirListesi.GovdeCirozBoyAraligi(wall, ayar ?? new RetainingModuleSettings());
        // When a wall length is entered, the list is rebuilt for the whole wall, so counts print
        // as integers and weights in kg; otherwise values are per 1 m strip.
        bool ardışık = wall.DuvarToplamUzunlukM > 1e-9;
        if (ardışık) dl = RetainingDemirListesi.TumDuvar(wall, ayar ?? new RetainingModuleSettings(), pozlar, dl);
        double hB = p.Yazi,
            adY = hB * 0.8, // satir ici
            baslikY = hB * 1.5;
        // Column x positions in units of hB; in TasPlagi mode every column after the first moves 8
        // units right for longer names.
        var kolonM = new double[] { 0, 6, 11, 17, 24, 31, 39, 47 };
        if (TasPlagi(wall))
        {
            for (int k = 1; k < kolonM.Length; k++) kolonM[k] += 8; // uzun poz adlari icin +8
        }
        var basliklar = new[]
        {
            "POZ", "CAP", "ARALIK",
             ardışık ? "ADET" : "ADET/m", "TEK BOY",
            "TOPLAM", "AGIRLIK", "TANIM"
        };
        var altBasliklar = new[] { "", "(mm)", "(cm)", "", "(cm)", "BOY (m)", ardışık ? "(kg)" : "(kg/m)", "" };
        double enUzun = hB * 80;

        p.Text(x0, y0, hB * 1.1, "METRAJ",
            ardışık ? OrtakDil.Sec("DEMIR LISTESI (duvarin tamami, L = ", "BAR SCHEDULE (whole wall, L = ") + wall.DuvarToplamUzunlukM.ToString("0.##", Inv) + " m)"
                    : OrtakDil.Sec("DEMIR LISTESI (1 m duvar seridi) - DUVAR UZUNLUGU GIRILMEDI", "BAR SCHEDULE (1 m wall strip) - WALL LENGTH NOT ENTERED"),
            0, true);
        y0 -= baslikY * 1.2;
        for (int k = 0; k < kolonM.Length; k++)
        {
            p.Text(x0 + kolonM[k] * hB, y0, adY, "METRAJ", basliklar[k], 0, true);
            if (altBasliklar[k].Length > 0)
                p.Text(x0 + kolonM[k] * hB, y0 - adY * 1.25, adY * 0.85, "METRAJ", altBasliklar[k]);
        }
        y0 -= adY * 1.25 + hB * 0.5;
        p.Line(x0, y0, x0 + enUzun, y0, "METRAJ");
        y0 -= baslikY * 0.9;

        // Rows appear in TabloSirasi order, one `baslikY` apart.
        foreach (var r in RetainingDemirListesi.TabloSirasi(dl))
        {
            var satir = new[]
            {
                Ad(r), "Φ" + r.CapMm.ToString(Inv),
                r.AralikCm > 1e-9 ? r.AralikCm.ToString("0.#", Inv) : "-",
                r.AdetM.ToString(ardışık ? "0" : "0.##", Inv),
                // Duvar uzunlugu girilmemisse boyuna donati 1 m seritte 100 cm sayilir.
                r.Boyuna && !ardışık ? "100 (serit)"
                : r.Grup == "CIROZ" && r.Ad.StartsWith("Gövde", StringComparison.Ordinal) && cirozAralik.degisken
                    ? FormattableString.Invariant($"{cirozAralik.minCap * 100:0}-{cirozAralik.maxCap * 100:0}")
                    : (r.TekBoyM * 100).ToString("0", Inv),
                r.ToplamBoyM.ToString("0.00", Inv), r.AgirlikKg.ToString("0.00", Inv),
                (r.Grup == "CIROZ" && r.Ad.StartsWith("Gövde", StringComparison.Ordinal) && cirozAralik.degisken)
                    ? r.Ad + " (degisken boy, metrajda ortalama)" : r.Ad,
            };
            for (int k = 0; k < kolonM.Length; k++)
                p.Text(x0 + kolonM[k] * hB, y0, adY, "METRAJ", satir[k]);
            y0 -= baslikY;
        }

        // Totals sit under the TEK BOY and AGIRLIK columns; the waste line shows total minus net
        // weight.
        p.Line(x0, y0 + baslikY * 0.55, x0 + enUzun, y0 + baslikY * 0.55, "METRAJ");
        p.Text(x0 + kolonM[4] * hB, y0, adY, "METRAJ", "NET TOPLAM");
        p.Text(x0 + kolonM[6] * hB, y0, adY, "METRAJ", dl.NetKg.ToString("0.00", Inv));
        y0 -= baslikY;
        p.Text(x0 + kolonM[4] * hB, y0, adY, "METRAJ", "FIRE x" + dl.FireKat.ToString("0.00", Inv));
        p.Text(x0 + kolonM[6] * hB, y0, adY, "METRAJ", (dl.ToplamKg - dl.NetKg).ToString("0.00", Inv));
        y0 -= baslikY;
        p.Text(x0 + kolonM[4] * hB, y0, adY, "METRAJ", "TOPLAM (metraj)", 0, true);
        p.Text(x0 + kolonM[6] * hB, y0, adY, "METRAJ", dl.ToplamKg.ToString("0.00", Inv), 0, true);
        y0 -= baslikY * 1.3;
        // Warnings, prefixed "!!", come before notes; each is wrapped by Sar at 150.
        foreach (string u in dl.Uyarilar.Select(u => "!! " + u).Concat(dl.Notlar))
            foreach (var s in Sar(Temiz(u), 150))
            {
                // Lines starting with "!!" go on the POZ layer only when the list has warnings.
                p.Text(x0, y0, hB * 0.65, dl.Uyarilar.Count > 0 && u.StartsWith("!! ", StringComparison.Ordinal) ? "POZ" : "METRAJ", s);
                y0 -= hB * 1.05;
            }

        // Returns the first free y below the notes.
        return y0;
    }
}
