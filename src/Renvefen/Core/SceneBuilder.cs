/*
 * Builds a drawable scene from a slope model: layer fills with labels, ground and boundary lines,
 * the water line, surcharge arrows and, when a valid critical circle comes with its slices, the
 * slip surface, markers and a result line. Everything is in model coordinates. The helper Stations
 * supplies the sorted x positions shared by the fills and lines, so adjacent edges meet at the
 * same vertices. Sanitize runs last and drops any shape with non-finite coordinates before the
 * scene reaches SvgExporter.
 */
namespace Renvefen.Core;

/// <summary>Analiz sonuçlarından sahne çıkartır — <see cref="SvgExporter"/> bunu SVG'ye çevirir.</summary>
public static class SceneBuilder
{
    /// <summary>
    /// ARGB colours cycled by layer index for layers whose own colour equals the single constant
    /// tested in Build.
    /// </summary>
    static readonly int[] LayerPalette = { unchecked((int)0xFFC0DD97), unchecked((int)0xFFFAC775), unchecked((int)0xFFB5D4F4), unchecked((int)0xFFF4C0D1), unchecked((int)0xFFD3D1C7), unchecked((int)0xFFAFA9EC) };

    /// <summary>
    /// Model ve isteğe bağlı kritik daire/kayma dilimleriyle sahneyi kurar. Kritik daire verildiğinde dilimler,
    /// giriş/çıkış noktaları, arama merkezi ve "FG / KGS / SONUÇ" durum satırı eklenir.
    /// </summary>
    public static Scene Build(SlopeModel model, CircleResult? critical = null, SliceSet? slices = null)
    {
        var scene = new Scene { Title = model.Name };
        // maxY is the highest ground vertex; it later sets the top of the view.
        double minX = model.GroundSurface.MinX, maxX = model.GroundSurface.MaxX, maxY = model.GroundSurface.Points.Max(p => p.Y);
        double sectionBottom = model.GroundSurface.Points.Min(p => p.Y);
        // The section bottom starts at the lowest ground vertex and is pushed down by any deeper
        // layer boundary at either end of the section.
        for (int i = 1; i < model.Layers.Count; i++)
            if (model.Layers[i].TopBoundary.Count > 0) { sectionBottom = Math.Min(sectionBottom, model.Layers[i].TopBoundary.YAt(minX)); sectionBottom = Math.Min(sectionBottom, model.Layers[i].TopBoundary.YAt(maxX)); }
        // If a boundary lookup yields NaN or infinity, the bottom falls back to the lowest ground
        // vertex.
        if (double.IsNaN(sectionBottom) || double.IsInfinity(sectionBottom)) sectionBottom = model.GroundSurface.Points.Min(p => p.Y);
        // Clamped to at least 1 so that a flat profile still gets a usable height for the padding
        // and arrow scaling below.
        double sectionHeight = Math.Max(maxY - sectionBottom, 1.0);
        // Extends the view 35% of the section height below the bottom; the last layer is filled
        // down to this line. Example: ground from 0 to 10 gives bottom −3.5.
        double bottom = sectionBottom - 0.35 * sectionHeight;

        // Tabakalar (arka plan dolgu + etiket)
        if (model.Profile is StackedLayerProfile)
            for (int i = 0; i < model.Layers.Count; i++)
            {
                // Layer 0 is bounded above by the ground surface rather than its own boundary.
                var top = i == 0 ? model.GroundSurface : model.Layers[i].TopBoundary;
                if (top.Count == 0) continue;
                var poly = new List<Pt>();
                foreach (double x in Stations(minX, maxX, top, model))
                {
                    double yt = Math.Min(top.YAt(x), model.GroundSurface.YAt(x));  // tabaka terrain üstüne çıkınca yüzey sınır olur
                    poly.Add(new Pt(x, yt));
                }
                // Each layer is closed by the next layer's top boundary, walked right to left so
                // the vertices form one ring.
                var nextTop = i + 1 < model.Layers.Count && model.Layers[i + 1].TopBoundary.Count > 0 ? model.Layers[i + 1].TopBoundary : null;
                if (nextTop != null)
                {
                    var reversed = Stations(minX, maxX, nextTop, model);
                    reversed.Reverse();
                    foreach (double x in reversed) poly.Add(new Pt(x, Math.Min(nextTop.YAt(x), model.GroundSurface.YAt(x))));
                }
                else { poly.Add(new Pt(maxX, bottom)); poly.Add(new Pt(minX, bottom)); }

                double mid = (minX + maxX) / 2;
                // The label sits at mid-section, halfway between this layer's top and the next top
                // or the bottom. These are raw boundary heights, not clipped to the ground.
                double lx = mid, ly = nextTop != null ? (top.YAt(mid) + nextTop.YAt(mid)) / 2 : (top.YAt(mid) + bottom) / 2;
                // A layer colour equal to the tested constant is replaced by the palette entry i
                // mod 6; any other colour is kept.
                scene.Polygons.Add(new ScenePolygon { Points = poly, Argb = model.Layers[i].ArgbColor == unchecked((int)0xFFC5B394) ? LayerPalette[i % LayerPalette.Length] : model.Layers[i].ArgbColor, Label = $"{model.Layers[i].Number} {model.Layers[i].Name}", LabelX = lx, LabelY = ly });
            }

        scene.Polylines.Add(new ScenePolyline { Points = model.GroundSurface.Points, Argb = unchecked((int)0xFF2C2C2A), Width = 2.0 });
        // A start of int.MaxValue skips the loop, so boundary lines are drawn only for stacked
        // profiles, from layer 1 on.
        for (int i = (model.Profile is StackedLayerProfile ? 1 : int.MaxValue); i < model.Layers.Count; i++)
            if (model.Layers[i].TopBoundary.Count > 0)
            {
                var pts = Stations(minX, maxX, model.Layers[i].TopBoundary, model).Select(x => new Pt(x, model.Layers[i].TopBoundary.YAt(x))).ToList();
                scene.Polylines.Add(new ScenePolyline { Points = pts, Argb = unchecked((int)0xFF5F5E5A), Width = 1.0 });
            }

        if (model.Water.Enabled && model.Water.Level.Count > 0)
        {
            var wl = new List<Pt>();
            // Points where LevelAt returns negative infinity are left out. At least two points
            // must remain before a water line is added.
            foreach (double x in Stations(minX, maxX, model.Water.Level, model))
            {
                double y = model.Water.LevelAt(x, model.GroundSurface);
                if (!double.IsNegativeInfinity(y)) wl.Add(new Pt(x, y));
            }
            if (wl.Count > 1) scene.Polylines.Add(new ScenePolyline { Points = wl, Argb = unchecked((int)0xFF378ADD), Width = 1.6 });
        }

        foreach (var q in model.Surcharges)
        {
            if (!q.Active) continue;
            // 11 evenly spaced samples from StartX to EndX inclusive; samples outside the ground's
            // x range are dropped.
            const int samples = 10;
            for (int i = 0; i <= samples; i++)
            {
                double x = q.StartX + (q.EndX - q.StartX) * i / samples;
                if (x < minX || x > maxX) continue;
                double yt = model.GroundSurface.YAt(x);
                double intensity = q.IntensityAt(x);
                // At peak intensity the arrow is 9% of the section height, and it shrinks in
                // proportion below that. The 1e-9 floor keeps a zero load from dividing by zero.
                // Example: height 10, Q1 20, Q2 10, intensity 20 gives a top 0.9 above the ground.
                scene.Arrows.Add(new SceneArrow { X = x, YTop = yt + sectionHeight * 0.09 * intensity / Math.Max(1e-9, Math.Max(q.Q1, q.Q2)), YBottom = yt, Argb = unchecked((int)0xFFA32D2D) });
            }
        }

        // The slip drawing needs both a valid critical circle and its slices. Without slices,
        // nothing from the critical result is drawn.
        if (critical is not null && critical.IsValid && slices is not null)
        {
            // Traces the slip base through each slice's left base point, then closes it with the
            // right base point of the last slice.
            var sliceBase = new List<Pt>();
            foreach (var s in slices.Slices) sliceBase.Add(new Pt(s.X1, s.YBaseLeft));
            if (slices.Slices.Count > 0) sliceBase.Add(new Pt(slices.Slices[^1].X2, slices.Slices[^1].YBaseRight));
            scene.Polylines.Add(new ScenePolyline { Points = sliceBase, Argb = unchecked((int)0xFFA32D2D), Width = 2.2 });
            foreach (var s in slices.Slices)  // dilim sınır dikmeleri
                scene.Polylines.Add(new ScenePolyline { Points = new[] { new Pt(s.X1, s.YBaseLeft), new Pt(s.X1, s.YTopLeft) }, Argb = unchecked((int)0x88888780), Width = 0.4 });
            // Entry and exit markers are placed on the ground surface at those x values.
            scene.Markers.Add(new SceneMarker { X = critical.XEntry, Y = model.GroundSurface.YAt(critical.XEntry), Argb = unchecked((int)0xFFA32D2D), Text = "XEntry" });
            scene.Markers.Add(new SceneMarker { X = critical.XExit, Y = model.GroundSurface.YAt(critical.XExit), Argb = unchecked((int)0xFFA32D2D), Text = "XExit" });
            scene.Markers.Add(new SceneMarker { X = critical.Circle.CenterX, Y = critical.Circle.CenterY, Argb = unchecked((int)0xFFA32D2D), Radius = 4.0, Text = "+ arama merkezi" });
            scene.StatusLine = $"FG={critical.FactorOfSafety:F3}, KGS={critical.RequiredFactor:G2}, SONUÇ={(critical.Passed ? "GEÇTİ" : "GEÇMEDİ")}";
        }

        // View bounds: the ground's x range, the padded bottom, and 18% of the section height of
        // headroom above the highest ground point.
        scene.MinX = minX; scene.MaxX = maxX; scene.MinY = bottom; scene.MaxY = maxY + sectionHeight * 0.18;
        Sanitize(scene);
        return scene;
    }

    /// <summary>
    /// Drops polygons with fewer than 3 points, polylines with fewer than 2, and any shape with a
    /// NaN or infinite coordinate. If the vertical range is not finite, it is reset to 0–1; the x
    /// range is not checked.
    /// </summary>
    static void Sanitize(Scene scene)
    {
        scene.Polygons.RemoveAll(p => p.Points.Count < 3 || p.Points.Any(pt => !IsFinitePoint(pt)));
        scene.Polylines.RemoveAll(p => p.Points.Count < 2 || p.Points.Any(pt => !IsFinitePoint(pt)));
        scene.Markers.RemoveAll(m => !IsFinitePoint(new Pt(m.X, m.Y)));
        scene.Arrows.RemoveAll(a => double.IsNaN(a.X) || double.IsNaN(a.YTop) || double.IsNaN(a.YBottom) || double.IsInfinity(a.X) || double.IsInfinity(a.YTop) || double.IsInfinity(a.YBottom));
        if (double.IsNaN(scene.MinY) || double.IsInfinity(scene.MinY) || double.IsNaN(scene.MaxY) || double.IsInfinity(scene.MaxY)) { scene.MinY = 0; scene.MaxY = 1; }
    }

    internal static bool IsFinitePoint(Pt point) => !double.IsNaN(point.X) && !double.IsNaN(point.Y) && !double.IsInfinity(point.X) && !double.IsInfinity(point.Y);

    /// <summary>
    /// Returns minX, maxX and every vertex of the given line and of the ground strictly between
    /// them, sorted ascending with duplicates merged. Fills and lines therefore bend at every
    /// vertex of either line.
    /// </summary>
    static List<double> Stations(double minX, double maxX, Polyline a, SlopeModel m)
    {
        var xs = new SortedSet<double> { minX, maxX };
        foreach (var p in a.Points) if (p.X > minX && p.X < maxX) xs.Add(p.X);
        foreach (var p in m.GroundSurface.Points) if (p.X > minX && p.X < maxX) xs.Add(p.X);
        return new List<double>(xs);
    }
}
