/*
 * Renders a slope cross-section to PNG bytes. It finds a world bounding box from the ground
 * surface, region extents, critical slice bases and status-surface points, then derives one
 * uniform scale and centring offsets. Layers are painted onto a raster in a fixed order, so later
 * ones cover earlier ones: region fills, trials, envelope, ground, water, surcharges, anchors,
 * slice lines, highlighted ranges, status or critical surfaces, then markers. TrialPoints turns
 * each slip surface into screen points by rebuilding its slices, and DesenliCizgi draws dashed and
 * dotted lines. Every input comes from the model and FigureOptions, and nothing is kept between
 * calls.
 */
namespace Renvefen.Core.Uygulama;

/// <summary>
/// Şema çizimi: bölge/katman dolguları + bölge sınır çizgileri, kritik dairesel kayma yüzeyi (kırmızı),
/// şerit bölüm çizgileri. Çıktı: PNG baytları. Sunum katmanı; motor mantığı içermez.
/// </summary>
public static class SectionFigure
{
    /// <summary>Şemayı PNG baytlarına çizer.</summary>
    public static byte[] Render(SlopeModel model, FigureOptions options)
    {
        var xMin = model.GroundSurface.MinX;
        var xMax = model.GroundSurface.MaxX;
        var yMax = model.GroundSurface.Points.Max(p => p.Y);
        var yMin = model.GroundSurface.Points.Min(p => p.Y);
        // Region extents widen the vertical range so layers lying below the ground line still fit
        // in the picture.
        if (model.Profile is RegionProfile rp && rp.Graph.Regions.Count > 0)
        {
            yMin = Math.Min(yMin, rp.Graph.Regions.Min(r => r.MinY));
            yMax = Math.Max(yMax, rp.Graph.Regions.Max(r => r.MaxY));
        }
        // Slice bases and status surfaces lie under the ground, so these only lower yMin, never
        // raise yMax.
        if (options.Critical is not null && options.Slices is not null && options.Slices.IsValid)
        {
            yMin = Math.Min(yMin, options.Slices.Slices.Min(s => s.YBaseMid));
        }
        if (options.DurumYuzeyleri is not null)
        {
            foreach (var dy in options.DurumYuzeyleri)
            {
                if (dy.Noktalar.Count > 0) yMin = Math.Min(yMin, dy.Noktalar.Min(p => p.Y));
            }
        }
        // Spans are floored at 1e-6 so a flat or single-point extent does not divide by zero in
        // the scale.
        var spanX = Math.Max(xMax - xMin, 1e-6);
        var spanY = Math.Max(yMax - yMin, 1e-6);
        // 28 pixels of margin per side on the tighter axis; e.g. 1600x900 with spanX 100 and spanY
        // 30 gives min(1544/100, 844/30) = min(15.44, 28.13) = 15.44, so width is filled and
        // height is centred.
        var scale = Math.Min((options.Width - 56) / spanX, (options.Height - 56) / spanY);
        // With the example scale, offsetX = (1600 - 1544)/2 - xMin*15.44 = 28 - xMin*15.44, so
        // xMin lands at pixel 28.
        var offsetX = (options.Width - spanX * scale) / 2.0 - xMin * scale;
        // Project subtracts y*scale from offsetY, flipping the axis so larger world y is higher on
        // screen and yMax maps to the top margin.
        var offsetY = (options.Height - spanY * scale) / 2.0 + yMax * scale;

        (double px, double py) Project(double x, double y) => (x * scale + offsetX, offsetY - y * scale);

        var raster = new Raster(options.Width, options.Height, (252, 251, 249));

        // 1) Bölge / katman dolguları + sınır çizgileri
        if (options.FillRegions && model.Profile is RegionProfile regionProfile)
        {
            foreach (var region in regionProfile.Graph.Regions)
            {
                // Ignored regions are skipped, and fewer than three points cannot form a fillable
                // polygon.
                if (region.Kind == RegionKind.Ignored || region.Points.Count < 3) { continue; }

                (byte r, byte g, byte b) fill = region.Kind switch
                {
                    RegionKind.Structure => (240, 200, 200),
                    RegionKind.RigidBlock => (170, 90, 160),
                    _ => Palette[Math.Max(region.MaterialIndex, 0) % Palette.Length],
                };
                // Fill colour comes from the switch above: a negative MaterialIndex is clamped to
                // 0 and others wrap over the eight-entry Palette, e.g. index 10 gives 10 % 8 = 2,
                // the third colour.
                var poly = region.Points.Select(p => Project(p.X, p.Y)).ToList();
                // Soil is drawn more opaque (0.75) than structures and rigid blocks (0.55).
                raster.FillPolygon(poly, fill, region.Kind == RegionKind.Soil ? 0.75 : 0.55);
                // The first point is appended so the outline closes back on itself.
                raster.Polyline(poly.Append(poly[0]).ToList(), (150, 150, 155), 1.0, 0.8);
            }
        }

        // 2a) Deneme dairesel kayma yüzeyleri — kritik kırmızı kalın çizgiden ÖNCE silik çizilir.
        if (options.Trials is not null)
        {
            // Thins the drawn trials: 1000 trials give step 1000/400 = 2, so 500 are drawn; below
            // 800 trials every one is drawn.
            var step = Math.Max(1, options.Trials.Count / 400);      // çok kalabalıksa seyrelt
            for (var i = 0; i < options.Trials.Count; i += step)
            {
                // Each trial rebuilds its own slice set inside TrialPoints, so this loop's cost
                // grows with trial count.
                var pts = TrialPoints(model, options.Trials[i], Project);
                if (pts.Count >= 2) { raster.Polyline(pts, TrialColor, options.TrialWidth, options.TrialOpacity); }
            }
        }

        // 2a') Zarf yüzeyleri (daha kalın, ayrı renk).
        if (options.Envelope is not null)
        {
            for (var i = 0; i < options.Envelope.Count; i++)
            {
                var pts = TrialPoints(model, options.Envelope[i], Project);
                if (pts.Count >= 2) { raster.Polyline(pts, EnvelopeColor, 2.2, 0.9); }
            }
        }

        // 2b) Zemin yüzeyi
        raster.Polyline(
            model.GroundSurface.Points.Select(p => Project(p.X, p.Y)).ToList(), GroundLine, 2.4);

        // 2c) Su seviyesi (mavi)
        if (model.Water.Enabled && model.Water.Level.Count >= 2)
        {
            // A water line needs at least two level points to be drawn.
            raster.Polyline(model.Water.Level.Points.Select(p => Project(p.X, p.Y)).ToList(), WaterLine, 1.8, 0.9);
        }

        // 2d) Sürşarj yükleri — zemin yüzeyi üstünde yük yoğunluğuna göre silüet + düşey çizgiler
        foreach (var s in model.Surcharges)
        {
            if (!s.Active) { continue; }
            // The largest absolute intensity among the point loads and Q1/Q2 normalises the
            // silhouette, so the peak rises 7% of image height above the ground.
            var maxQ = Math.Max((s.Points.Count > 0 ? s.Points.Max(sp => Math.Abs(sp.Q)) : 0.0),
                Math.Max(Math.Abs(s.Q1), Math.Abs(s.Q2)));
            // Zero loads are skipped, which also keeps the division at the length step away from
            // zero.
            if (maxQ < 1e-9) { continue; }
            var span = options.Height * 0.07;
            var silhouette = new List<(double, double)>();
            const int SurchargeSamples = 40;
            // 41 samples from StartX to EndX; samples where the ground has no height are dropped.
            for (var si = 0; si <= SurchargeSamples; si++)
            {
                var x = s.StartX + (s.EndX - s.StartX) * si / (double)SurchargeSamples;
                var y = model.GroundSurface.YAt(x);
                if (double.IsNaN(y)) { continue; }
                var (sx, sy) = Project(x, y);
                var len = span * (Math.Abs(s.IntensityAt(x)) / maxQ);
                silhouette.Add((sx, sy - len));
                // Vertical ticks go on every second sample and only where the load is taller than
                // 6% of the maximum height.
                if (len > span * 0.06 && si % 2 == 0) { raster.Line(sx, sy - len, sx, sy, (200, 80, 60), 1.0, 0.85); }
            }
            if (silhouette.Count >= 2) { raster.Polyline(silhouette, (200, 80, 60), 1.6, 0.95); }
        }

        // 2e) Ankrajlar — baştan bağ başlangıcına ince, bağ bölgesi kalın
        foreach (var an in model.Anchors)
        {
            if (!an.Active) { continue; }
            var head = new Pt(an.HeadX, an.HeadY);
            // Two segments: head to bond start drawn thin as free length, bond start to tip drawn
            // thick as the bond zone.
            var bondStart = an.BondStart();
            var tip = an.Tip();
            var a = Project(head.X, head.Y);
            var b = Project(bondStart.X, bondStart.Y);
            var c = Project(tip.X, tip.Y);
            raster.Line(a.px, a.py, b.px, b.py, AnchorColor, 1.6);       // serbest boy
            raster.Line(b.px, b.py, c.px, c.py, AnchorColor, 3.4);       // bağ bölgesi
        }

        // 2f) Şerit bölüm çizgileri
        if (options.Slices is not null && options.Slices.IsValid)
        {
            // Only each slice's left edge is drawn, from its top to its base.
            foreach (var s in options.Slices.Slices)
            {
                var top = Project(s.X1, s.YTopLeft);
                var bot = Project(s.X1, s.YBaseLeft);
                raster.Line(top.px, top.py, bot.px, bot.py, SliceLine, 0.7, 0.5);
            }
        }

        // 2h) Vurgulanan zemin yüzeyi aralıkları (turuncu kalın, yarı saydam çizgi)
        if (options.GroundRanges is not null)
        {
            foreach (var (x1r, x2r) in options.GroundRanges)
            {
                // Endpoints are ordered so a range given as (x2, x1) draws the same; 41 ground
                // samples with missing heights dropped.
                var a1 = Math.Min(x1r, x2r);
                var a2 = Math.Max(x1r, x2r);
                var ornekleme = new List<(double, double)>();
                for (int i2 = 0; i2 <= 40; i2++)
                {
                    var xi = a1 + (a2 - a1) * i2 / 40.0;
                    var yi = model.GroundSurface.YAt(xi);
                    if (!double.IsNaN(yi)) ornekleme.Add(Project(xi, yi));
                }
                if (ornekleme.Count >= 2)
                    raster.Polyline(ornekleme, lokusRengi, 7.0, 0.75);
            }
        }

        // 2i) Şematik durum yüzeyleri — doluysa çizgi türüne göre çizilir (kırmızı; belirleyici olan
        //     kalın); boşsa Critical çizilir.
        if (options.DurumYuzeyleri is not null && options.DurumYuzeyleri.Count > 0)
        {
            // Non-empty status surfaces take priority; Critical is drawn only when this list is
            // null or empty.
            foreach (var dy in options.DurumYuzeyleri)
            {
                var pts = dy.Noktalar.Select(p => Project(p.X, p.Y)).ToList();
                if (pts.Count < 2) { continue; }
                // Decisive surfaces are 3.2 px wide, others 2.0; dashed uses 16 on / 9 off, dotted
                // 3 on / 6 off, in pixels.
                var w = dy.Belirleyici ? 3.2 : 2.0;
                switch (dy.Cizgi)
                {
                    case RenvefenCizgiTuru.Kesikli:  DesenliCizgi(raster, pts, SliceCritical, w, desenUzunluk: 16.0, bosluk: 9.0); break;
                    case RenvefenCizgiTuru.Noktali:  DesenliCizgi(raster, pts, SliceCritical, w, desenUzunluk: 3.0, bosluk: 6.0); break;
                    default:                    raster.Polyline(pts, SliceCritical, w); break;
                }
            }
        }
        else if (options.Critical is not null)
        {
            var critical = TrialPoints(model, options.Critical, Project);
            if (critical.Count >= 2) { raster.Polyline(critical, SliceCritical, 3.2); }
        }

        // 2j) İşaret noktaları (yeşil eşkenar dörtgen) — kritik yüzeyden SONRA (üstte görünsün).
        if (options.Markers is not null)
        {
            // Drawn last so they sit above the critical surface; each diamond reaches 9 px from
            // its centre.
            foreach (var mk in options.Markers)
            {
                var (mx, my) = Project(mk.X, mk.Y);
                raster.FillPolygon(new List<(double, double)>
                {
                    (mx, my - 9), (mx + 9, my), (mx, my + 9), (mx - 9, my),
                }, MarkerFill);
            }
        }

        return raster.ToPng();
    }

    /// <summary>
    /// Çoklu çizginin <paramref name="desenUzunluk"/> görünür + <paramref name="bosluk"/> boş segmentlerle
    /// kesik/noktalı çizimi (desen, köşelerden geçerken kesintisiz sürer).
    /// </summary>
    private static void DesenliCizgi(Raster r, IReadOnlyList<(double x, double y)> pts,
        (byte r, byte g, byte b) renk, double cizgiKalinligi, double desenUzunluk, double bosluk)
    {
        // konum carries the position within the on+off period across vertices, so the pattern does
        // not restart at each corner.
        var periyot = desenUzunluk + bosluk;
        var konum = 0.0;                  // geçerli periyot içindeki konum
        for (var i = 1; i < pts.Count; i++)
        {
            var (sx, sy) = pts[i - 1];
            var (sX, sY) = pts[i];
            // A zero-length segment gives d = 0 and the loop below does not run, so t/d is never
            // evaluated.
            var d = Math.Sqrt((sX - sx) * (sX - sx) + (sY - sy) * (sY - sy));
            var t = 0.0;
            while (t < d - 1e-9)
            {
                var gorunur = konum < desenUzunluk;
                // Steps to the nearer of the current dash or gap end and the segment end; e.g.
                // period 25 and a 20 px segment draw 16, skip 4, and carry konum 20 so the next
                // segment opens with a 5 px gap.
                var uzunluk = Math.Min(gorunur ? desenUzunluk - konum : periyot - konum, d - t);
                if (gorunur)
                {
                    var a0 = t / d;
                    var a1 = (t + uzunluk) / d;
                    r.Line(sx + (sX - sx) * a0, sy + (sY - sy) * a0,
                           sx + (sX - sx) * a1, sy + (sY - sy) * a1, renk, cizgiKalinligi);
                }
                t += uzunluk;
                konum += uzunluk;
                // The tolerance resets the period despite rounding, so a dash is not lost to a
                // tiny leftover.
                if (konum >= periyot - 1e-9) konum = 0;
            }
        }
    }

    /// <summary>Kayma yüzeyinin çizim noktaları: geçerli şerit setinde şerit taban noktaları; değilse yüzey
    /// zemin aralığı boyunca örneklenir.</summary>
    private static List<(double x, double y)> TrialPoints(SlopeModel model, SlipSurface surface,
        Func<double, double, (double x, double y)> project)
    {
        // With valid slices, n slices give n + 1 points: every left base point plus the last
        // slice's right base.
        var slices = Slicer.Build(model, surface);
        var pts = new List<(double x, double y)>();
        if (slices.IsValid && slices.Slices.Count > 0)
        {
            foreach (var s in slices.Slices) { pts.Add(project(s.X1, s.YBaseLeft)); }
            var last = slices.Slices[^1];
            pts.Add(project(last.X2, last.YBaseRight));
            return pts;
        }
        // yüzeyi x boyunca örnekle
        var xMin = model.GroundSurface.MinX;
        var xMax = model.GroundSurface.MaxX;
        // Fallback samples 61 x values over the ground range and skips those the surface does not
        // cover, so fewer than two points can come back; callers check for that.
        for (var i = 0; i <= 60; i++)
        {
            var x = xMin + (xMax - xMin) * i / 60.0;
            var y = surface.YAt(x);
            if (double.IsNaN(y)) { continue; }
            pts.Add(project(x, y));
        }
        return pts;
    }

    /// <summary>
    /// Eight soft fill colours indexed by material number.
    /// </summary>
    private static readonly (byte r, byte g, byte b)[] Palette =
    {
        (198, 224, 180),
        (255, 230, 153),
        (189, 215, 238),
        (214, 200, 232),
        (248, 203, 173),
        (169, 209, 142),
        (255, 217, 195),
        (180, 199, 231),
    };

    private static readonly (byte r, byte g, byte b) GroundLine = (55, 55, 58);
    private static readonly (byte r, byte g, byte b) SliceCritical = (200, 40, 40);
    private static readonly (byte r, byte g, byte b) SliceLine = (120, 120, 125);
    private static readonly (byte r, byte g, byte b) TrialColor = (110, 150, 200);
    private static readonly (byte r, byte g, byte b) WaterLine = (60, 130, 200);
    private static readonly (byte r, byte g, byte b) EnvelopeColor = (40, 90, 200);
    private static readonly (byte r, byte g, byte b) AnchorColor = (215, 150, 40);
    /// <summary>
    /// Colour of the highlighted ground ranges.
    /// </summary>
    private static readonly (byte r, byte g, byte b) lokusRengi = (235, 140, 30);
    private static readonly (byte r, byte g, byte b) MarkerFill = (20, 120, 60);
}
