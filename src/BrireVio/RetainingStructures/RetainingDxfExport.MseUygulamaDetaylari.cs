/*
 * Draws seven schematic MSE wall details onto the sheet `p`, laid out on a grid. The details are:
 * the strip-to-panel connection, the panel joint, drainage behind the facing, the leveling pad,
 * the crest, a plan of one strip row, and a facing elevation with a side section. Real values come
 * from `wall` (strip size, embedment, batter), `s` (drain pipe) and `v` (panel thickness `T`,
 * panel height `Hp`, strip rows, panel packages, heights). Every other size is a fixed schematic
 * constant. Titles and labels go through one shared `DetayYazici`, and the method returns a point
 * below the block for the caller to continue drawing.
 */
using QuadeLin.Cizim;
using System.Linq;
using static System.Math;

namespace BrireVio.RetainingStructures
{
    public static partial class RetainingDxfExport
    {
        /// <summary>
        /// Details sit in columns 8.2 apart, with rows at y = 0, −7.4 and −14.8 from the origin.
        /// The returned pair is (0, lowest y used minus 1.2).
        /// </summary>
        private static (double X, double Y) MseUygulamaDetaylariCiz(
            Pafta p, RetainingWallAlternative wall, RetainingModuleSettings s, MseVeri v)
        {
            // Converts metres to centimetres rounded to one decimal, e.g. 0.1234 m → 12.34 → 12.3.
            // `CmS` prints this with the invariant culture and a " cm" suffix, so 0.14 becomes "14
            // cm".
            double Cm(double hb) => Math.Round(hb * 100.0, 1);
            string CmS(double id) => Cm(id).ToString("0.#", Inv) + " cm";

            double yazi = p.Yazi;
            // Detail titles and labels are written through the shared detail-label helper.
            var etiket = new DetayYazici { p = p, yazi = yazi, v = v };
            void DetayBasligi(double ox, double oy, string no, string tr, string en) => etiket.DetayBasligi(ox, oy, no, tr, en);
            void DetayYazisi(double x, double y, string tr, string en, string katman = "MSE_DETAY", int hiza = 0) => etiket.DetayYazisi(x, y, tr, en, katman, hiza);
            double t = v.T, hp = v.Hp;
            double b = wall.MseSeritGenisligi;
            // The strip thickness setting is in millimetres; dividing by 1000 gives metres for
            // drawing, e.g. 4 mm → 0.004.
            double kal = wall.MseSeritKalinligi / 1000.0;
            double yi = 0.0;

            // ---------------------------------------------------------- 1 --
            double x1 = 0.0, y1 = yi;
            DetayBasligi(x1, y1, "1", "ŞERİT – PANEL BAĞLANTISI", "STRIP – PANEL CONNECTION");
            // The panel bottom lies 5.6 below the title origin. `sy` is its mid-height, where the
            // strip leaves the back face.
            double py1 = y1 - 5.6;
            double sy = py1 + hp / 2.0;
            p.PolyLine(new[] { new RPoint(x1 + 1.0, py1), new RPoint(x1 + 1.0 + t, py1),
                               new RPoint(x1 + 1.0 + t, py1 + hp), new RPoint(x1 + 1.0, py1 + hp) },
                       "MSE_PANEL", kapali: true);
            double legX = x1 + 1.0 + t; // panel arka yüzü
            // Şerit büyütülmüş (en az 3 cm) temsil çizgisi
            double drawSerit = Math.Max(0.030, kal * 3.0);
            // The strip is drawn at three times its real thickness, with a 3 cm minimum. A 4 mm
            // strip gives 0.012, so 0.030 is used; a 12 mm strip gives 0.036.
            p.Line(legX, sy + drawSerit / 2.0, legX + 3.4, sy + drawSerit / 2.0, "MSE_SERIT");
            p.Line(legX, sy - drawSerit / 2.0, legX + 3.4, sy - drawSerit / 2.0, "MSE_SERIT");
            // A short diagonal at the strip's far end, 3.4 m behind the panel, marks it as cut
            // off.
            p.Line(legX + 3.4, sy - drawSerit / 2.0 - 0.05, legX + 3.4 + 0.08, sy + drawSerit / 2.0 + 0.05, "MSE_SERIT");
            // Panele gömülü ankraj (kesikli)
            p.Kesikli(x1 + 1.0 + t * 0.30, sy + 0.18, x1 + 1.0 + t * 0.30, sy - 0.18, "MSE_PANEL");
            // These two dashed lines join the anchor point, at 30% of the panel depth, to the
            // strip's upper and lower edges at the back face. Together they show the loop cast
            // into the panel.
            p.Kesikli(x1 + 1.0 + t * 0.30, sy + 0.18, legX, sy + drawSerit / 2.0, "MSE_PANEL");
            p.Kesikli(x1 + 1.0 + t * 0.30, sy - 0.18, legX, sy - drawSerit / 2.0, "MSE_PANEL");
            // Civata
            p.Circle(legX + 0.14, sy, 0.045, "MSE_DETAY");
            p.Line(legX + 0.14, sy + 0.12, legX + 0.14, sy - 0.12, "MSE_DETAY");
            // The panel is drawn with its true `t` and `hp`, so the dimension labels match the
            // geometry in this detail.
            p.OlcuYatay(x1 + 1.0, legX, py1 - 0.35, py1, "t = " + CmS(t));
            p.OlcuDusey(py1, py1 + hp, x1 + 0.45, x1 + 1.0, "h = " + CmS(hp));
            double ax = legX + 0.5;
            DetayYazisi(ax, sy + 0.85, "SERİT (şematik kalınlık büyütülmüştür)", "STRIP (thickness exaggerated for clarity)", "MSE_DETAY");
            // Any reinforcement type other than `Geosentetik` is labelled as a metal strip. Width
            // is in mm via `Cm(b) * 10`, e.g. b = 0.05 m → 5 cm → 50 mm. Thickness and corrosion
            // allowance are printed as entered, already in mm.
            string sartMetal = wall.MseDonatiTipi != RetainingMseDonati.Geosentetik
                ? Dl($"b × t = {Cm(b) * 10.0:0.#} × {wall.MseSeritKalinligi:0.0} mm (korozyon payı {wall.MseKorozyonPayi:0.0} mm)",
                     $"b × t = {Cm(b) * 10.0:0.#} × {wall.MseSeritKalinligi:0.0} mm (corrosion allowance {wall.MseKorozyonPayi:0.0} mm)")
                : Dl($"GEOSENTETİK Tult = {Say(wall.MseGeoTult, 1)} t/m",
                     $"GEOSYNTHETIC Tult = {Say(wall.MseGeoTult, 1)} t/m");
            // `sartMetal` is already a finished string, so it is placed with `YaziYerlestir` at
            // 0.8 × text height on the strip layer instead of through `DetayYazisi`.
            p.YaziYerlestir(ax, sy + 0.55, yazi * 0.8, "MSE_SERIT", sartMetal, 0, 0.0, yazi * 1.3, false);
            DetayYazisi(ax, sy - 0.55, "BAĞLANTI CIVATASI / PİMİ (tip ve tork: proje şartnamesine göre)", $"CONNECTION BOLT / PIN (type and torque: {MseSartMetni})", "MSE_DETAY");
            DetayYazisi(ax, sy - 0.95, "PANELE GÖMÜLÜ ANKRAJ / İLMEK (kesikli)", "ANCHOR / LOOP EMBEDDED IN THE PANEL (dashed)", "MSE_DETAY");
            DetayYazisi(x1 + 0.2, py1 + hp + 0.35, "ÖN YÜZ PANELİ", "FACING PANEL", "MSE_PANEL");

            // ---------------------------------------------------------- 2 --
            double x2 = x1 + 8.2, y2 = yi;
            // Detail 2 sits one column (8.2) to the right of detail 1.
            DetayBasligi(x2, y2, "2", "PANEL DERZİ", "PANEL JOINT");
            // This is a fixed 4 cm gap between the two panel stubs; it does not come from the
            // settings.
            double genDerz = 0.040; // derz açıklığı (şematik)
            // The lower stub spans `py2 − 1.4` to `py2`, and the upper stub starts at `py2 +
            // genDerz`. Both are 1.4 high whatever the real panel height.
            double py2 = y2 - 3.7;
            double fx = x2 + 1.0;
            p.PolyLine(new[] { new RPoint(fx, py2 - 1.4), new RPoint(fx + t, py2 - 1.4),
                               new RPoint(fx + t, py2), new RPoint(fx, py2) }, "MSE_PANEL", kapali: true);
            p.PolyLine(new[] { new RPoint(fx, py2 + genDerz), new RPoint(fx + t, py2 + genDerz),
                               new RPoint(fx + t, py2 + genDerz + 1.4), new RPoint(fx, py2 + genDerz + 1.4) },
                       "MSE_PANEL", kapali: true);
            // Elastomer yastık (şematik)
            p.PolyLine(new[] { new RPoint(fx + t * 0.20, py2), new RPoint(fx + t * 0.20, py2 + genDerz),
                               new RPoint(fx + t * 0.45, py2 + genDerz), new RPoint(fx + t * 0.45, py2) }, "MSE_DETAY", kapali: true);
            // The two pads fill the joint gap across 20–45% and 55–80% of the panel thickness,
            // leaving gaps at both faces and in the middle.
            p.PolyLine(new[] { new RPoint(fx + t * 0.55, py2), new RPoint(fx + t * 0.55, py2 + genDerz),
                               new RPoint(fx + t * 0.80, py2 + genDerz), new RPoint(fx + t * 0.80, py2) }, "MSE_DETAY", kapali: true);
            // Kesikli arazi dolgusu + geotekstil (şematik)
            p.Kesikli(fx + t + 0.03, py2 - 0.45, fx + t + 0.03, py2 + genDerz + 0.45, "DRENAJ");
            // Two dashed lines, 3 cm and 6 cm behind the back face, reach past both panel edges
            // around the joint and represent the geotextile.
            p.Kesikli(fx + t + 0.06, py2 - 0.40, fx + t + 0.06, py2 + genDerz + 0.50, "DRENAJ");
            p.Kesikli(fx - 0.5, py2 - 1.4, fx - 0.5, py2, "MSE_DETAY");
            p.OlcuYatay(fx, fx + t, py2 - 1.75, py2 - 1.4, "t = " + CmS(t));
            // The stubs are 1.4 high, but the label prints the real `hp`, so this dimension is not
            // to scale.
            p.OlcuDusey(py2 - 1.4, py2, fx - 0.45, fx, "h = " + CmS(hp));
            double ax2 = fx + t + 0.6;
            DetayYazisi(ax2, py2 + 0.9, "PANEL DERZİ – derz aralığı ve yastık: proje şartnamesine göre", $"PANEL JOINT – joint width and pad: {MseSartMetni}", "MSE_DETAY");
            DetayYazisi(ax2, py2 + 0.5, "ELASTOMER DERZ YASTIĞI (şematik)", "ELASTOMERIC JOINT PAD (schematic)", "MSE_DETAY");
            DetayYazisi(ax2, py2, "DERZ ARKASI GEOTEKSTİL (dolgu kaçışını önler; bindirme: proje şartnamesine göre)",
                $"GEOTEXTILE BEHIND THE JOINT (prevents fill loss; overlap: {MseSartMetni})", "DRENAJ");
            DetayYazisi(fx, py2 + genDerz + 1.7, "ÜST PANEL", "UPPER PANEL", "MSE_PANEL");
            DetayYazisi(fx, py2 - 1.4 - 0.65, "ALT PANEL", "LOWER PANEL", "MSE_PANEL");

            // ---------------------------------------------------------- 3 --
            double x3 = x2 + 8.2, y3 = yi;
            // Detail 3 is the third column of the top row.
            DetayBasligi(x3, y3, "3", "PANEL ARKASI DRENAJ VE FİLTRE", "DRAINAGE AND FILTER BEHIND THE FACING");
            // The panel stands 1.6 high on a 0.15-thick leveling concrete that projects 0.15
            // beyond each face.
            double py3 = y3 - 5.3;
            double ox = x3 + 1.0;
            // Yastık betonu
            p.PolyLine(new[] { new RPoint(ox - 0.15, py3), new RPoint(ox - 0.15, py3 - 0.15),
                               new RPoint(ox + t + 0.15, py3 - 0.15), new RPoint(ox + t + 0.15, py3) }, "MSE_YASTIK");
            // Panel
            p.PolyLine(new[] { new RPoint(ox, py3), new RPoint(ox + t, py3),
                               new RPoint(ox + t, py3 + 1.6), new RPoint(ox, py3 + 1.6) }, "MSE_PANEL", kapali: true);
            // Filtre taş dolgu (geotekstil sarılı) — panel arkasında
            double fr = ox + t;
            // The filter zone is 0.55 deep and 0.65 high behind the back face (`fr`). Both numbers
            // are fixed.
            double fw = 0.55; // şematik filtre derinliği
            double filtreSonX = ox + t + fw;
            // Geotekstil kesikli zarf
            p.PolyLine(new[] { new RPoint(fr, py3), new RPoint(filtreSonX, py3),
                               new RPoint(filtreSonX, py3 + 0.65), new RPoint(fr, py3 + 0.65) }, "DRENAJ", kapali: true);
            // The loop that follows scatters stones of radius 0.012 on an 0.11 grid inside the
            // envelope. It skips grid points within 0.11 of the pipe centre (`fr + 0.27`, `py3 +
            // 0.27`) so stones are not drawn over the pipe.
            p.Kesikli(fr + 0.03, py3 + 0.03, filtreSonX + 0.03, py3 + 0.03, "DRENAJ");
            // Taş daireleri
            for (double cy = py3 + 0.08; cy < py3 + 0.65 - 0.05; cy += 0.11)
                for (double cx = fr + 0.07; cx < filtreSonX - 0.05; cx += 0.11)
                    if ((cx - (fr + 0.27)) * (cx - (fr + 0.27)) + (cy - (py3 + 0.27)) * (cy - (py3 + 0.27)) >= 0.11 * 0.11)
                        p.Circle(cx, cy, 0.012, "DRENAJ");
            // Drenaj borusu
            double drMm = s.DrenajBorusuVar ? s.DrenajBorusuCapMm : 0.0;
            // A diameter in mm becomes a radius in metres by dividing by 2000, e.g. Φ150 → 0.075.
            // With no pipe, or a zero diameter, `drMm` is 0 and a fixed 0.075 radius is drawn.
            double drYaricap = drMm > 1e-6 ? drMm / 2000.0 : 0.075;
            // The pipe centre is the same point the stone loop keeps clear. The inner circle at
            // 0.8 × radius shows the pipe wall.
            p.Circle(fr + 0.27, py3 + 0.27, drYaricap, "DRENAJ");
            p.Circle(fr + 0.27, py3 + 0.27, drYaricap * 0.8, "DRENAJ");
            double ax3 = filtreSonX + 0.55;
            // The diameter is printed only when it comes from the settings. Otherwise the label
            // defers to the specification, even though a fallback pipe is drawn.
            DetayYazisi(ax3, py3 + 1.35,
                drMm > 1e-6 ? $"DELİKLİ DRENAJ BORUSU Φ{drMm:0}" : "DELİKLİ DRENAJ BORUSU (çap: proje şartnamesine göre)",
                drMm > 1e-6 ? $"PERFORATED DRAIN PIPE Φ{drMm:0}" : $"PERFORATED DRAIN PIPE (diameter: {MseSartMetni})",
                "DRENAJ", 0);
            DetayYazisi(ax3, py3 + 0.95, "FİLTRE TAŞ DOLGU – geotekstil sarılı (ölçü: proje şartnamesine göre)", $"FILTER GRAVEL – geotextile wrapped (size: {MseSartMetni})", "DRENAJ");
            DetayYazisi(ax3, py3 + 0.55, "Boru boyuna eğimle çıkış rögarına / yüzey hendeğine verilir", "Pipe falls longitudinally to the outlet manhole / surface ditch", "MSE_DETAY");
            DetayYazisi(ax3, py3 + 0.15, "ÇIKIŞ KOTU VE EĞİMİ: proje şartnamesine göre", $"OUTLET LEVEL AND SLOPE: {MseSartMetni}", "MSE_DETAY");
            DetayYazisi(ax3, py3 - 0.35, "YASTIK BETONU (şematik)", "LEVELING CONCRETE (schematic)", "MSE_YASTIK");
            DetayYazisi(ox - 0.2, py3 + 1.85, "ÖN YÜZ PANELİ", "FACING PANEL", "MSE_PANEL");
            p.OlcuYatay(ox, ox + t, py3 - 0.55, py3 - 0.15, "t = " + CmS(t));

            // ---------------------------------------------------------- 4 --
            double x4 = x1, y4 = yi - 7.4;
            // Detail 4 starts the second row, 7.4 below the first, under detail 1.
            DetayBasligi(x4, y4, "4", "YASTIK BETONU VE TEMEL HAZIRLIĞI", "LEVELING PAD AND FOUNDATION PREPARATION");
            double py4 = y4 - 4.2;
            double panelX = x4 + 2.4;
            // A negative embedment is treated as 0, so the front ground line never falls below the
            // panel base.
            double df = Max(0, wall.Embedment);
            // Şematik zemin: ardında donatılı dolgu, önde zemin
            p.Line(x4 + 0.3, py4 + df, panelX, py4 + df, "ZEMIN");                                       // ön zemin / kazı
            // The foundation line and the hatch below it sit 0.20 under the panel base, at the
            // pad's underside.
            p.Line(panelX - 0.3, py4 - 0.20, panelX + t + 1.7, py4 - 0.20, "ZEMIN");                     // temel zemini
            p.Tarama(new System.Collections.Generic.List<RPoint> {
                    new RPoint(x4 + 0.3, py4 - 0.20 - 0.5), new RPoint(panelX + t + 1.7, py4 - 0.20 - 0.5),
                    new RPoint(panelX + t + 1.7, py4 - 0.20), new RPoint(x4 + 0.3, py4 - 0.20) }, 45.0, 0.18, "TARAMA");
            // Yastık betonu (panel altında, genişlik t + şematik pay) ve panel
            p.PolyLine(new[] { new RPoint(panelX - 0.30, py4), new RPoint(panelX - 0.30, py4 - 0.20),
                               new RPoint(panelX + t + 0.30, py4 - 0.20), new RPoint(panelX + t + 0.30, py4) }, "MSE_YASTIK");
            // The panel is 1.8 high here and rests directly on the pad top at `py4`.
            p.PolyLine(new[] { new RPoint(panelX, py4), new RPoint(panelX + t, py4),
                               new RPoint(panelX + t, py4 + 1.8), new RPoint(panelX, py4 + 1.8) }, "MSE_PANEL", kapali: true);
            // The pad outline above is open along its top, so this segment supplies the part of
            // the top edge in front of the panel.
            p.Line(panelX - 0.30, py4, panelX, py4, "MSE_YASTIK");
            // Donatılı dolgu (panel arkası) – taramalı şerit
            p.Tarama(new System.Collections.Generic.List<RPoint> {
                    new RPoint(panelX + t, py4), new RPoint(panelX + t + 1.7, py4),
                    new RPoint(panelX + t + 1.7, py4 + 1.8), new RPoint(panelX + t, py4 + 1.8) }, 45.0, 0.28, "TARAMA");
            // The embedment dimension is drawn only for a positive `df`, which avoids a
            // zero-length dimension when the panel sits at ground level.
            if (df > 1e-6) p.OlcuDusey(py4, py4 + df, x4 + 0.9, x4 + 1.2, "Df = " + Say(df, 2) + " m");
            p.OlcuYatay(panelX, panelX + t, py4 - 0.20 - 0.75, py4 - 0.20, "t = " + CmS(t));
            double ax4 = panelX + t + 1.85;
            DetayYazisi(ax4, py4 + 1.6, "DONATILI DOLGU", "REINFORCED FILL", "MSE_DETAY");
            DetayYazisi(ax4, py4 - 0.45, $"TEMEL ZEMİNİ: sıkıştırılmış, kabul edilmiş (kabul ölçütü: proje şartnamesine göre)",
                $"FOUNDATION SOIL: compacted and approved (criterion: {MseSartMetni})", "MSE_DETAY");
            DetayYazisi(ax4, py4 - 0.05, "YASTIK BETONU (genişlik, kalınlık, sınıf: proje şartnamesine göre)",
                $"LEVELING CONCRETE (width, thickness, class: {MseSartMetni})", "MSE_YASTIK");
            DetayYazisi(x4 + 0.4, py4 + df + 0.3, "ÖN ZEMİN (kazı kotu)", "FRONT GROUND (excavation level)", "ZEMIN");

            // ---------------------------------------------------------- 5 --
            double x5 = x2, y5 = yi - 7.4;
            // Detail 5 is the middle column of the second row.
            DetayBasligi(x5, y5, "5", "KRET (ÜST BİTİRME) DETAYI", "CREST (TOP FINISH) DETAIL");
            // `py5` is the top of the last panel and the base of the coping block, which overhangs
            // 0.06 in front and 0.14 behind.
            double py5 = y5 - 3.2;
            double cx5 = x5 + 1.0;
            double cuy = py5;
            // Panel, başlık, kret zemini, üst şerit
            p.PolyLine(new[] { new RPoint(cx5, py5 - 1.4), new RPoint(cx5 + t, py5 - 1.4),
                               new RPoint(cx5 + t, py5), new RPoint(cx5, py5) }, "MSE_PANEL", kapali: true);
            // Başlık elemanı (panel üstü profili genişletilmiş şematik blok)
            p.PolyLine(new[] { new RPoint(cx5 - 0.06, py5), new RPoint(cx5 + t + 0.14, py5),
                               new RPoint(cx5 + t + 0.14, py5 + 0.22), new RPoint(cx5 - 0.06, py5 + 0.22) },
                       "MSE_DETAY", kapali: true);
            // Donatılı [son şerit sırası] üst kotu; üst örtü bandı şematik
            double topO = MseOrtu(v);
            // The top strip row is placed below the panel top by the real depth from wall top to
            // last strip, clamped at zero. For example, TopY 6.0 and a last strip at 5.4 place it
            // 0.6 below `py5`. `v.Seritler` must be non-empty or `Last()` throws.
            double serOrtuY = cuy - Max(0.0, (v.TopY - v.Seritler.Last().Y));
            // The crest ground falls 0.08 from the coping's back edge, then runs into the ditch.
            p.Line(cx5 + t + 0.14, py5, cx5 + 2.4, py5 - 0.08, "ZEMIN");          // şematik kret zemini
            p.Kesikli(cx5 + t, py5 - topO, cx5 + 3.6, py5 - topO, "MSE_YASTIK");  // üst örtü bandı (şematik)
            // The ditch is a trapezoid from 2.4 to 3.0 whose bottom sits at the schematic cover
            // depth `topO`.
            p.PolyLine(new[] { new RPoint(cx5 + 2.4, py5 - 0.08), new RPoint(cx5 + 2.5, py5 - topO),
                               new RPoint(cx5 + 2.9, py5 - topO), new RPoint(cx5 + 3.0, py5 - 0.08) }, "DRENAJ");
            p.Line(cx5 + 3.0, py5 - 0.08, cx5 + 3.6, py5 - 0.08, "ZEMIN");
            p.Line(cx5, serOrtuY, cx5 + 3.6, serOrtuY, "MSE_SERIT");             // son şerit sırası (üst)
            // The circle at the back face marks where the top strip connects.
            p.Circle(cx5 + t, serOrtuY, yazi * 0.20, "MSE_SERIT");
            // The label prints the unclamped difference, so it can differ from the drawn height
            // when the last strip lies above `TopY`.
            p.OlcuDusey(serOrtuY, py5, cx5 + 3.9, cx5 + 3.6,
                "= " + Say(v.TopY - v.Seritler.Last().Y, 2) + " m");
            p.OlcuYatay(cx5, cx5 + t, py5 - 1.4 - 0.4, py5 - 1.4, "t = " + CmS(t));
            double ax5 = cx5 + 4.2;
            DetayYazisi(ax5, py5 + 0.65, "BAŞLIK ELEMANI (şematik; tip ve ölçü: proje şartnamesine göre)", $"COPING (schematic; type and size: {MseSartMetni})", "MSE_DETAY");
            DetayYazisi(ax5, py5 - 0.7, "ÜST ÖRTÜ / KAPLAMA (şematik band; kalınlık: proje şartnamesine göre)", $"TOP COVER / PAVEMENT (schematic band; thickness: {MseSartMetni})", "MSE_YASTIK");
            DetayYazisi(ax5, py5 - 1.1, "YÜZEY SUYU HENDEĞİ – kret suyu donatılı bölgeye verilmez", "SURFACE DITCH – crest water must not reach the reinforced zone", "DRENAJ");
            // Both language versions show the same row label and level text from `MseKot`.
            DetayYazisi(ax5, serOrtuY - 0.55, $"EN ÜST ŞERİT SIRASI S{v.N} ({MseKot(wall, v.Seritler.Last().Y, v.TopY)})", $"TOP STRIP ROW S{v.N} ({MseKot(wall, v.Seritler.Last().Y, v.TopY)})", "MSE_SERIT");
            DetayYazisi(cx5 - 0.1, py5 - 1.4 - 0.9, "SON PANEL SIRASI", "LAST PANEL COURSE", "MSE_PANEL");

            // ---------------------------------------------------------- 6 --
            double x6 = x3, y6 = yi - 7.4;
            // Detail 6 is the right column of the second row and shows a plan view, with strips
            // running downward from the facing.
            DetayBasligi(x6, y6, "6", "PLAN – ŞERİT YERLEŞİMİ (bir sıra)", "PLAN – STRIP LAYOUT (one row)");
            // `py6` is the front face line; the back face is `t` below it, and strips start there.
            double py6 = y6 - 0.9;
            double sx0 = x6 + 0.8;
            // Exactly four strips are drawn as a sample. `O` is the x where the four spacings end,
            // e.g. `Sh` = 0.75 → `sx0 + 3.0`.
            int dg = 4; // temsili şerit sayısı
            double O = sx0 + dg * v.Sh;
            p.Line(sx0 - 0.3, py6, O + 0.3, py6, "MSE_PANEL");                       // ön yüz çizgisi
            p.Line(sx0 - 0.3, py6 - t, O + 0.3, py6 - t, "MSE_PANEL");               // arka yüz hattı
            for (int i = 0; i < dg; i++)
            {
                // şerit genişliği temsili çizgi (en az 4 cm)
                double xs = sx0 + (i + 0.5) * v.Sh;
                // Strips are centred at `(i + 0.5)·Sh` and drawn at their real width, but never
                // narrower than 4 cm. With `Sh` = 0.75 the centres are 0.375, 1.125, 1.875 and
                // 2.625 from `sx0`.
                double draw = Max(b, 0.040);
                // Two sides and an end line draw each strip as an open rectangle of length `v.L`
                // behind the back face.
                p.Line(xs - draw / 2, py6 - t, xs - draw / 2, py6 - t - v.L, "MSE_SERIT");
                p.Line(xs + draw / 2, py6 - t, xs + draw / 2, py6 - t - v.L, "MSE_SERIT");
                p.Line(xs - draw / 2, py6 - t - v.L, xs + draw / 2, py6 - t - v.L, "MSE_SERIT");
            }
            // The spacing dimension spans the centres of the first two strips.
            p.OlcuYatay(sx0 + 0.5 * v.Sh, sx0 + 1.5 * v.Sh, py6 + 0.45, py6, "Sh = " + CmS(v.Sh));
            p.OlcuDusey(py6 - t - v.L, py6 - t, O + 0.65, O + 0.30, "L = " + Say(v.L, 2) + " m");
            DetayYazisi(sx0, py6 - t - v.L - 0.5, $"Şerit genişliği b = {Cm(b) * 10.0:0.#} mm (çizim ölçekli); sıra aralığı Sv = {CmS(v.Sv)}",
                $"Strip width b = {Cm(b) * 10.0:0.#} mm (drawn to scale); row spacing Sv = {CmS(v.Sv)}", "MSE_DETAY");
            DetayYazisi(sx0, py6 + 1.05, "ÖN YÜZ (plan)", "FACING (plan)", "MSE_PANEL");

            // ---------------------------------------------------------- 7 (yalnız MSE) --
            double x7 = x1, y7 = yi - 14.8;
            // The block height is at least 7.4, or `H + 4.4` for taller walls (H = 6 → 10.4). It
            // sets the footnote position and the returned y.
            double model = Max(7.4, v.H + 4.4);
            DetayBasligi(x7, y7, "7", "ÖN YÜZ GÖRÜNÜŞÜ VE ŞERİT BAĞLANTI NOKTALARI", "FACING ELEVATION AND STRIP CONNECTION POINTS");

            // The elevation base is 1.6 plus the wall height below the title, so the top of the
            // wall lands 1.6 under it.
            double y0 = y7 - 1.6 - v.H;              // tabanın model üstü [m]
            double x00 = x7 + 1.4;
            int Agen = 4;                            // yatayda temsil edilen şerit sayısı
            // The elevation width is at least 2.4, or four spacings: `Sh` 0.75 → 3.0, `Sh` 0.5 →
            // 2.4.
            double gWidth = Math.Max(2.4, Agen * v.Sh);
            p.PolyLine(new[] { new RPoint(x00, y0), new RPoint(x00 + gWidth, y0),
                               new RPoint(x00 + gWidth, y0 + v.H), new RPoint(x00, y0 + v.H) },
                       "MSE_YUZ_DETAY", kapali: true);
            // Yatay derz hatları (panel paketi sınırları)
            for (int p2 = 0; p2 + 1 < v.Paneller.Count; p2++)
            {
                // A horizontal joint is drawn at the highest point of each panel package except
                // the last one, measured up from the wall base `TabanY`.
                double zs = y0 + (v.Paneller[p2].Max(q => q.Y) - v.TabanY);
                p.Line(x00, zs, x00 + gWidth, zs, "MSE_YUZ_DETAY");
            }
            int cizilen = 0;
            for (int i = 0; i < v.N; i++)
            {
                // Each strip row is drawn at its height above the wall base.
                double zS = y0 + (v.Seritler[i].Y - v.TabanY);
                // The loop places up to four connection circles whose centres fit in `gWidth`.
                // Since `gWidth ≥ 4·Sh` and `3.5·Sh ≤ 4·Sh` for a non-negative spacing, all four
                // fit, and `cizilen` ends at 4 × `v.N`.
                for (int j = 0; j < Agen && (j + 0.5) * v.Sh <= gWidth + 1e-9; j++)
                {
                    p.Circle(x00 + (j + 0.5) * v.Sh, zS, Math.Max(0.035, yazi * 0.35), "MSE_YUZ_DETAY");
                    cizilen++;
                }
                p.Text(x00 + gWidth + yazi * 0.6, zS - yazi * 0.3, yazi * 0.7, "MSE_YUZ_DETAY", "S" + v.No(i));
            }
            // The spacing dimension needs at least two circles to fit within the drawn width.
            if (Agen >= 2 && 1.5 * v.Sh <= gWidth)
                p.OlcuYatay(x00 + 0.5 * v.Sh, x00 + 1.5 * v.Sh, y0 - 0.45, y0, "Sh = " + CmS(v.Sh));
            if (v.Paneller.Count > 0)
            {
                // The printed panel height is the top of the first package above the base. It is
                // drawn only when packages exist.
                double pYuk = v.Paneller[0].Max(q => q.Y) - v.TabanY;
                p.OlcuDusey(y0, y0 + pYuk, x00 - 0.45, x00, "h = " + CmS(pYuk));
            }
            p.OlcuDusey(y0, y0 + v.H, x00 - 0.95, x00, "H = " + Say(v.H, 2) + " m");
            DetayYazisi(x00, y0 + v.H + 0.45, "ÖN YÜZ GÖRÜNÜŞÜ (temsili genişlik 4·Sh)", "FACING ELEVATION (representative width 4·Sh)", "MSE_YUZ_DETAY");
            DetayYazisi(x00, y0 - 0.95, $"BAĞLANTI NOKTASI: {v.N} sıra × Sh = {CmS(v.Sh)} (görünüşte {cizilen} adet)",
                $"CONNECTION POINT: {v.N} rows × Sh = {CmS(v.Sh)} ({cizilen} shown)", "MSE_YUZ_DETAY");
            DetayYazisi(x00, y0 - 1.35, $"Panel genişliği, düşey derz düzeni ve yüzey dokusu: proje şartnamesine göre",
                $"Panel width, vertical joint pattern and surface texture: {MseSartMetni}", "MSE_YUZ_DETAY");

            // Yan görünüş: panel yüzü + dışa eğim (RetainingGeometry) + şeritler
            double xk = x00 + gWidth + 2.6;            // yan görünüş orijin x'i
            // This is the facing's x just above the base; the 1e-6 offset avoids the base level
            // itself. Subtracting it from every point puts the facing foot at `xk` while keeping
            // the batter.
            double xfA = RetainingGeometry.PassiveBoundaryXAtY(wall, v.TabanY + 1e-6);
            // Panel yüzü (yatay paketler, eğimle)
            foreach (var paket in v.Paneller)
                p.PolyLine(paket.Select(q => new RPoint(xk + (q.X - xfA), q.Y - v.TabanY + y0)).ToList(),
                           "MSE_YUZ_DETAY", kapali: true);
            // Şerit yatay projeksiyonları (arka yüzden geriye)
            for (int i = 0; i < v.N; i++)
            {
                // The first tuple element is used as a height and the second as the horizontal
                // position of the strip's start.
                var (xs, xh, _) = v.Seritler[i];
                // Adding `t` moves each strip's start from its horizontal position to the back of
                // the panel in the side section.
                double xg = xh - xfA + xk + t;
                double yg = xs - v.TabanY + y0;
                // şerit başlangıcı ve uç işareti: iki segment
                p.Line(xg, yg, xg + 0.8, yg, "MSE_YUZ_DETAY");
                // Each strip is cut after 0.8 m and ends with a short diagonal break mark, the
                // same 0.8 the label reports.
                p.Line(xg + 0.8, yg - 0.04, xg + 0.8 + 0.06, yg + 0.04, "MSE_YUZ_DETAY");
                p.Circle(xg, yg, Math.Max(0.03, yazi * 0.3), "MSE_YUZ_DETAY");
            }
            p.OlcuYatay(xk, xk + t, y0 - 0.45, y0, "t = " + CmS(t));
            DetayYazisi(xk, y0 + v.H + 0.45, $"YAN KESİT (eğim {wall.MseFacingBatterDeg:0.#}°)", $"SIDE SECTION (batter {wall.MseFacingBatterDeg:0.#}°)", "MSE_YUZ_DETAY");
            DetayYazisi(xk + t + 0.8 + 0.3, y0 + v.H * 0.5, $"ŞERİT BAŞLANGICI (ilk {0.8.ToString("0.0")} m gösterildi)", $"STRIP START (first {0.8.ToString("0.0")} m shown)", "MSE_YUZ_DETAY");

            // Plan altına dipnot
            p.Text(0, y7 - model + 0.6, p.Yazi * 0.8, "YAZI",
                   Dl("Detaylar ŞEMATİKTİR: yazıyla verilmeyen ölçüler (yastık betonu, filtre, başlık, üst örtü) proje şartnamesine göre. Verilen ölçüler (t, h, Df, Sh, Sv, L, b) ayarlardan gelir.", $"Details are SCHEMATIC: dimensions not stated in text (leveling concrete, filter, coping, top cover) are {MseSartMetni}. Stated dimensions (t, h, Df, Sh, Sv, L, b) come from the settings."));
            // The returned y is 1.2 below the block height, leaving room under the footnote placed
            // at `model − 0.6`.
            return (0, y7 - model - 1.2);
        }

    }
}
