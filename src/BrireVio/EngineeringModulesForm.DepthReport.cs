/*
 * Fills an existing Word template at the output path with depth-of-influence results and charts
 * the same data on screen and in the report. The template's placeholders are filled with project
 * data and at most 14 sampled curve rows, and its chart image is swapped for a PNG rendered from
 * the curve. The report code, the panel painter and the row sampler all read the shared
 * `_depthCurve` tuples (Depth, DeltaStress, LimitStress) and `_project.Settlement.EffectiveDepth`.
 * The report path needs a non-empty curve, because it indexes the last point and takes maxima.
 * Control handlers keep the unit-weight and groundwater inputs consistent with the chosen mode.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO.Compression;
using System.Xml.Linq;
using QuadeLin.Ortak;
using BrireVio.Models;

namespace BrireVio;

public partial class EngineeringModulesForm
{
    private void BuildDepthReportDocx(string outputPath)
    {
        decimal effectiveDepth = _project.Settlement.EffectiveDepth;
        // A negative foundation depth is treated as zero, so the compressible thickness below can
        // never exceed the effective depth.
        decimal foundationDepth = Math.Max(0m, nudDepthDf.Value);
        // Zemin yüzeyinden itibaren toplam etkin derinlik. Temel tabanından
        // sıkıştırılabilir zemin kalınlığı ayrı olarak hesaplanır.
        decimal hEsitleme = effectiveDepth > 0m
            ? Math.Max(0m, effectiveDepth - foundationDepth)
            : 0m;
        string methodText = rdoDepthClassic.Checked
            ? "2:1 gerilme yayılımı (her kenarda 2 düşey : 1 yatay, yataydan 63,5°) → (B+z)×(L+z)"
            : "Boussinesq";
        // Takes the curve point closest to the effective depth, or the deepest point when no
        // effective depth was found. For depths 0.5, 1.0 and 1.5 with an effective depth of 1.2,
        // the point at 1.0 wins (distance 0.2 against 0.3), and on a tie the stable OrderBy keeps
        // the shallower point.
        var cross = effectiveDepth > 0m
            ? _depthCurve.OrderBy(p => Math.Abs(p.Depth - effectiveDepth)).First()
            : _depthCurve[^1];
        // Keys are matched literally and case-sensitively against the template text, so each key
        // must appear in the template exactly as written here.
        var replacements = new Dictionary<string, string>(StringComparer.Ordinal)
        {
            ["{{PROJECT}}"] = string.IsNullOrWhiteSpace(_project.Site.ProjectName) ? "—" : _project.Site.ProjectName,
            ["{{DATE}}"] = DateTime.Today.ToString("dd.MM.yyyy"),
            ["{{CITY_DISTRICT}}"] = JoinNonEmpty(_project.Site.City, _project.Site.District, " / "),
            ["{{NEIGHBORHOOD}}"] = string.IsNullOrWhiteSpace(_project.Site.Neighborhood) ? "—" : _project.Site.Neighborhood,
            ["{{BLOCK_PARCEL}}"] = JoinNonEmpty(_project.Site.Block, _project.Site.Parcel, " / "),
            ["{{FOUNDATION_TYPE}}"] = string.IsNullOrWhiteSpace(_project.Building.FoundationType) ? "—" : _project.Building.FoundationType,
            ["{{METHOD}}"] = methodText,
            ["{{B}}"] = nudDepthB.Value.ToString("0.##"),
            ["{{L}}"] = nudDepthL.Value.ToString("0.##"),
            ["{{DF}}"] = foundationDepth.ToString("0.##"),
            ["{{Q0}}"] = nudDepthQ.Value.ToString("0.###"),
            ["{{GAMMA}}"] = nudDepthGamma.Value.ToString("0.###"),
            ["{{GAMMASAT}}"] = nudDepthGammaSat.Value.ToString("0.###"),
            ["{{GWL}}"] = chkDepthNoGwl.Checked ? "YASS YOK" : nudDepthGwl.Value.ToString("0.##") + " m",
            ["{{MAXDEPTH}}"] = nudDepthMax.Value.ToString("0.##"),
            ["{{EFFECTIVE_DEPTH}}"] = effectiveDepth > 0m ? effectiveDepth.ToString("0.00") : "Bulunamadı",
            ["{{EFFECTIVE_H}}"] = effectiveDepth > 0m ? hEsitleme.ToString("0.00") : "—",
            ["{{CROSS_STRESS}}"] = cross.DeltaStress.ToString("0.###"),
            ["{{CROSS_LIMIT}}"] = cross.LimitStress.ToString("0.###")
        };

        // The template holds a fixed table of 14 rows, so exactly 14 sets of row keys are produced
        // whether or not the curve fills them.
        var reportRows = SelectDepthReportRows(14);
        for (int row = 0; row < 14; row++)
        {
            // The two-digit row number forms keys such as {{R01_Z}} through {{R14_Z}}, and the
            // doubled braces in the interpolated strings below produce single literal braces.
            string n = (row + 1).ToString("00");
            if (row < reportRows.Count)
            {
                var p = reportRows[row];
                decimal independentSigmaV = CalculateIndependentEffectiveStress(p.Depth);
                // Gives Δσz as a percentage of the independently computed σ′v. With a Δσz of 2 and
                // a σ′v of 10 the ratio is 20.0, and it falls back to 0 when σ′v is not positive
                // (for example at depth 0).
                decimal ratio = independentSigmaV > 0m
                    ? p.DeltaStress / independentSigmaV * 100m
                    : 0m;
                replacements[$"{{{{R{n}_Z}}}}"] = p.Depth.ToString("0.00");
                replacements[$"{{{{R{n}_DS}}}}"] = p.DeltaStress.ToString("0.###");
                replacements[$"{{{{R{n}_SV}}}}"] = independentSigmaV.ToString("0.###");
                replacements[$"{{{{R{n}_LIM}}}}"] = p.LimitStress.ToString("0.###");
                replacements[$"{{{{R{n}_RATIO}}}}"] = ratio.ToString("0.0");
            }
            else
            {
                // Unused rows are set to empty strings so that no raw placeholder text is left in
                // the finished document.
                replacements[$"{{{{R{n}_Z}}}}"] = "";
                replacements[$"{{{{R{n}_DS}}}}"] = "";
                replacements[$"{{{{R{n}_SV}}}}"] = "";
                replacements[$"{{{{R{n}_LIM}}}}"] = "";
                replacements[$"{{{{R{n}_RATIO}}}}"] = "";
            }
        }

        // The PNG bytes are captured before the archive is opened, so the bitmap and stream are
        // finished before any entry is touched.
        using var bitmap = CreateDepthReportGraph();
        using var ms = new MemoryStream();
        bitmap.Save(ms, ImageFormat.Png);
        byte[] png = ms.ToArray();

        using var zip = ZipFile.Open(outputPath, ZipArchiveMode.Update);
        // Entry names are copied into a list first, because the loop deletes and re-creates
        // entries and would otherwise change the collection it is walking.
        var xmlEntries = zip.Entries
            .Where(e => e.FullName.StartsWith("word/", StringComparison.OrdinalIgnoreCase) &&
                        e.FullName.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
            .Select(e => e.FullName)
            .ToList();
        XNamespace wordNs = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        foreach (string entryName in xmlEntries)
        {
            var entry = zip.GetEntry(entryName);
            if (entry is null)
            {
                continue;
            }
            XDocument document;
            using (var stream = entry.Open())
            {
                // Whitespace is preserved so that the spacing inside text runs survives the load
                // and save.
                document = XDocument.Load(stream, LoadOptions.PreserveWhitespace);
            }

            bool changed = false;
            // Replacement works on each w:t element on its own, so a placeholder only matches if
            // Word stored it inside a single text run.
            foreach (var text in document.Descendants(wordNs + "t"))
            {
                string value = text.Value;
                string replaced = value;
                foreach (var replacement in replacements)
                {
                    replaced = replaced.Replace(replacement.Key, replacement.Value, StringComparison.Ordinal);
                }
                if (!string.Equals(replaced, value, StringComparison.Ordinal))
                {
                    text.Value = replaced;
                    changed = true;
                }
            }

            if (changed)
            {
                // A changed part is deleted and re-created under the same name with its original
                // timestamp, and its XML is written without reformatting.
                var originalTime = entry.LastWriteTime;
                entry.Delete();
                var replacement = zip.CreateEntry(entryName, CompressionLevel.Optimal);
                replacement.LastWriteTime = originalTime;
                using var writeStream = replacement.Open();
                document.Save(writeStream, SaveOptions.DisableFormatting);
            }
        }

        // The template must already contain this image entry, which the rendered chart overwrites
        // under the same name. If the entry is absent, an InvalidDataException is thrown.
        var imageEntry = zip.GetEntry("word/media/image1.png") ??
            throw new InvalidDataException("Rapor şablonundaki grafik yer tutucusu bulunamadı.");
        var imageTime = imageEntry.LastWriteTime;
        imageEntry.Delete();
        var replacementImage = zip.CreateEntry("word/media/image1.png", CompressionLevel.Optimal);
        replacementImage.LastWriteTime = imageTime;
        using var imageStream = replacementImage.Open();
        imageStream.Write(png, 0, png.Length);
    }

    /// <summary>
    /// Samples at most maximumRows curve points. It keeps the first point, the last point and the
    /// point nearest the effective depth with two neighbours on each side, then fills with evenly
    /// spaced points and trims the extras.
    /// </summary>
    private List<(decimal Depth, decimal DeltaStress, decimal LimitStress)> SelectDepthReportRows(int maximumRows)
    {
        // A curve that fits the table is returned whole, in its original order.
        if (_depthCurve.Count <= maximumRows)
        {
            return _depthCurve.ToList();
        }
        // The crossing index uses the same nearest-depth rule as the report's cross point, or the
        // last index when no effective depth exists.
        int crossing = _project.Settlement.EffectiveDepth > 0m
            ? _depthCurve.Select((p, i) => new { P = p, I = i }).OrderBy(x => Math.Abs(x.P.Depth - _project.Settlement.EffectiveDepth)).First().I
            : _depthCurve.Count - 1;
        var indices = new SortedSet<int> { 0, _depthCurve.Count - 1 };
        for (int offset = -2; offset <= 2; offset++)
        {
            if (crossing + offset >= 0 && crossing + offset < _depthCurve.Count)
            {
                indices.Add(crossing + offset);
            }
        }
        for (int row = 0; row < maximumRows; row++)
        {
            // Spreads maximumRows indices evenly from the first to the last point. With 40 points
            // and 14 rows this gives round(row·39/13) = 0, 3, 6, …, 39.
            indices.Add((int)Math.Round(row * (_depthCurve.Count - 1d) / Math.Max(1d, maximumRows - 1)));
        }

        // Trims the set by repeatedly dropping the unprotected index farthest from both ends. In
        // the 40-point example with the crossing at 20, the union has 17 indices, and 15, 24 and
        // 12 are dropped in that order, since ties go to the lower index in the sorted set.
        while (indices.Count > maximumRows)
        {
            int remove = indices.Where(i => i != 0 && i != _depthCurve.Count - 1 && i != crossing && Math.Abs(i - crossing) > 2)
                                .OrderByDescending(i => Math.Min(i, _depthCurve.Count - 1 - i))
                                .DefaultIfEmpty(-1)
                                .First();
            // Runs only when every remaining candidate lies within two of the crossing. It then
            // drops the neighbour farthest from the crossing, and never index 0, the last index or
            // the crossing itself.
            if (remove < 0)
            {
                remove = indices.Where(i => i != crossing && i != 0 && i != _depthCurve.Count - 1)
                                .OrderByDescending(i => Math.Abs(i - crossing))
                                .First();
            }
            indices.Remove(remove);
        }
        // Rows come back ordered by depth, so the table reads from shallow to deep.
        return indices.Select(i => _depthCurve[i]).OrderBy(p => p.Depth).ToList();
    }

    /// <summary>
    /// Draws the report chart on a fixed 1400×720 canvas, with stress on the x axis and depth
    /// increasing downward. The caller owns and disposes the returned bitmap.
    /// </summary>
    private Bitmap CreateDepthReportGraph()
    {
        var bitmap = new Bitmap(1400, 720);
        using var graphics = Graphics.FromImage(bitmap);
        graphics.SmoothingMode = SmoothingMode.AntiAlias;
        graphics.Clear(Color.White);

        var plot = new Rectangle(125, 60, 1160, 555);
        graphics.DrawRectangle(Pens.DimGray, plot);
        // Both axis maxima are at least 1, so the mapping never divides by zero. The stress axis
        // also gets 8% headroom so the curves do not touch the right edge.
        double maxDepth = Math.Max(1d, (double)_depthCurve.Max(p => p.Depth));
        double maxStress = Math.Max(1d, (double)_depthCurve.Max(p => Math.Max(p.DeltaStress, p.LimitStress)) * 1.08d);

        // Maps a (stress, depth) pair to pixels linearly from the plot's top-left corner, so depth
        // 0 lies on the top border.
        PointF Map(decimal stress, decimal depth)
        {
            return new PointF(
                plot.Left + (float)((double)stress / maxStress * plot.Width),
                plot.Top + (float)((double)depth / maxDepth * plot.Height));
        }

        using var fDs = new Pen(Color.Firebrick, 4f);
        using var fLim = new Pen(Color.Goldenrod, 4f);
        using var grid = new Pen(Color.Gainsboro, 1f);
        using var font = new Font("Arial", 18f);
        using var boldFont = new Font("Arial", 20f, FontStyle.Bold);
        using var etkin = new Pen(Color.RoyalBlue, 3f) { DashStyle = DashStyle.Dash };
        using var df = new Pen(Color.SeaGreen, 3f) { DashStyle = DashStyle.Dash };
        for (int i = 0; i <= 5; i++)
        {
            float x = plot.Left + i * plot.Width / 5f;
            float y = plot.Top + i * plot.Height / 5f;
            graphics.DrawLine(grid, x, plot.Top, x, plot.Bottom);
            graphics.DrawLine(grid, plot.Left, y, plot.Right, y);
            // Axis ticks split each maximum into five equal steps. With a maxStress of 10.8 the
            // labels read 0, 2.16, 4.32, 6.48, 8.64 and 10.8.
            graphics.DrawString(OrtakDil.Metin((maxStress * i / 5d).ToString("0.##")), font, Brushes.DimGray, x - 20f, plot.Bottom + 8f);
            graphics.DrawString(OrtakDil.Metin((maxDepth * i / 5d).ToString("0.##")), font, Brushes.DimGray, 28f, y - 12f);
        }
        // Joins consecutive curve points with straight segments. Each segment uses the order of
        // `_depthCurve`, so that list is expected to run in depth order.
        for (int i = 1; i < _depthCurve.Count; i++)
        {
            graphics.DrawLine(fDs, Map(_depthCurve[i - 1].DeltaStress, _depthCurve[i - 1].Depth), Map(_depthCurve[i].DeltaStress, _depthCurve[i].Depth));
            graphics.DrawLine(fLim, Map(_depthCurve[i - 1].LimitStress, _depthCurve[i - 1].Depth), Map(_depthCurve[i].LimitStress, _depthCurve[i].Depth));
        }
        float dfY = plot.Top + (float)((double)nudDepthDf.Value / maxDepth * plot.Height);
        graphics.DrawLine(df, plot.Left, dfY, plot.Right, dfY);
        // The effective-depth line and its label appear only when an effective depth was found.
        if (_project.Settlement.EffectiveDepth > 0m)
        {
            float e = plot.Top + (float)((double)_project.Settlement.EffectiveDepth / maxDepth * plot.Height);
            graphics.DrawLine(etkin, plot.Left, e, plot.Right, e);
            graphics.DrawString(OrtakDil.Metin($"Etkin derinlik = {_project.Settlement.EffectiveDepth:0.00} m"), boldFont, Brushes.RoyalBlue, plot.Left + 430f, e + 8f);
        }
        graphics.DrawString(OrtakDil.Metin("Δσz"), boldFont, Brushes.Firebrick, plot.Left + 15f, plot.Top + 12f);
        graphics.DrawString(OrtakDil.Metin("%10·σ′v"), boldFont, Brushes.Goldenrod, plot.Left + 95f, plot.Top + 12f);
        graphics.DrawString(OrtakDil.Metin("Temel tabanı"), boldFont, Brushes.SeaGreen, plot.Left + 230f, plot.Top + 12f);
        graphics.DrawString(OrtakDil.Metin("Gerilme (t/m²)"), font, Brushes.Black, plot.Right - 150f, plot.Bottom + 52f);
        graphics.DrawString(OrtakDil.Metin("Derinlik (m)"), font, Brushes.Black, 10f, 20f);
        return bitmap;
    }

    /// <summary>
    /// Trims both parts and drops blank ones before joining. For example, ("X", " ") gives "X",
    /// ("X", "Y") gives "X / Y", and two blanks give "—".
    /// </summary>
    private static string JoinNonEmpty(string a, string b, string separator)
    {
        string[] values = new[] { a, b }.Where(x => !string.IsNullOrWhiteSpace(x)).Select(x => x.Trim()).ToArray();
        return values.Length == 0 ? "—" : string.Join(separator, values);
    }
    private void pnlDepthGraph_Paint(object? sender, PaintEventArgs e)
    {
        // With no curve yet, empty axes carrying the stress and depth labels are drawn instead.
        if (_depthCurve.Count == 0)
        {
            DrawCurve(e.Graphics, pnlDepthGraph.ClientRectangle, new List<(double X, double Y)>(), Color.Red, "Gerilme", "Derinlik");
            return;
        }
        DrawDepthCurves(e.Graphics, pnlDepthGraph.ClientRectangle);
    }

    /// <summary>
    /// Draws the on-screen version scaled to the panel, with the plot area kept at least 100 pixels
    /// each way. The curves are drawn to the unpadded stress maximum, and the depth axis runs to
    /// the deepest curve point.
    /// </summary>
    private void DrawDepthCurves(Graphics graphics, Rectangle bounds)
    {
        graphics.Clear(Color.White);
        var plot = new Rectangle(58, 25, Math.Max(100, bounds.Width - 85), Math.Max(100, bounds.Height - 70));
        graphics.DrawRectangle(Pens.DimGray, plot);
        double maxDepth = (double)_depthCurve.Max(p => p.Depth);
        double maxStress = Math.Max(1, (double)_depthCurve.Max(p => Math.Max(p.DeltaStress, p.LimitStress)));

        PointF Map(decimal stress, decimal depth)
        {
            return new PointF(
                plot.Left + (float)((double)stress / maxStress * plot.Width),
                plot.Top + (float)((double)depth / maxDepth * plot.Height));
        }

        using var d = new Pen(Color.Red, 2.2f);
        using var l = new Pen(Color.Goldenrod, 2.2f);
        for (int i = 1; i < _depthCurve.Count; i++)
        {
            graphics.DrawLine(d, Map(_depthCurve[i - 1].DeltaStress, _depthCurve[i - 1].Depth), Map(_depthCurve[i].DeltaStress, _depthCurve[i].Depth));
            graphics.DrawLine(l, Map(_depthCurve[i - 1].LimitStress, _depthCurve[i - 1].Depth), Map(_depthCurve[i].LimitStress, _depthCurve[i].Depth));
        }
        for (int i = 0; i <= 5; i++)
        {
            float x = plot.Left + i * plot.Width / 5f;
            float y = plot.Top + i * plot.Height / 5f;
            graphics.DrawLine(Pens.Gainsboro, x, plot.Top, x, plot.Bottom);
            graphics.DrawLine(Pens.Gainsboro, plot.Left, y, plot.Right, y);
            graphics.DrawString(OrtakDil.Metin($"{maxStress * i / 5d:0.##}"), Font, Brushes.DimGray, x - 8, plot.Bottom + 5);
            graphics.DrawString(OrtakDil.Metin($"{maxDepth * i / 5d:0.##}"), Font, Brushes.DimGray, 4, y - 8);
        }

        float dfY = plot.Top + (float)((double)nudDepthDf.Value / maxDepth * plot.Height);
        using (var p = new Pen(Color.SeaGreen, 2) { DashStyle = DashStyle.Dash })
        {
            graphics.DrawLine(p, plot.Left, dfY, plot.Right, dfY);
        }
        // The groundwater line is drawn only when groundwater is enabled and its level lies inside
        // the plotted depth range, which the effective-depth line also requires.
        if (!chkDepthNoGwl.Checked && nudDepthGwl.Value <= (decimal)maxDepth)
        {
            float gwlY = plot.Top + (float)((double)nudDepthGwl.Value / maxDepth * plot.Height);
            using var p = new Pen(Color.DeepSkyBlue, 2) { DashStyle = DashStyle.Dash };
            graphics.DrawLine(p, plot.Left, gwlY, plot.Right, gwlY);
        }
        decimal effectiveDepth = _project.Settlement.EffectiveDepth;
        if (effectiveDepth > 0m && effectiveDepth <= (decimal)maxDepth)
        {
            float effectiveY = plot.Top + (float)((double)effectiveDepth / maxDepth * plot.Height);
            using var p = new Pen(Color.RoyalBlue, 2.2f) { DashStyle = DashStyle.Dash };
            using var font = new Font(Font, FontStyle.Bold);
            graphics.DrawLine(p, plot.Left, effectiveY, plot.Right, effectiveY);
            graphics.DrawString(OrtakDil.Metin($"Etkin derinlik {effectiveDepth:0.00} m"), font, Brushes.RoyalBlue, plot.Left + 8, effectiveY + 3);
        }
        // Legend entries are laid out from left to right, each shifted by the measured width of
        // the one before plus 14 pixels.
        float legendX = plot.Left + 8;
        foreach (var item in new[]
        {
            ("Δσz", (Brush)Brushes.Red),
            ("%10·σ′v", Brushes.Goldenrod),
            ("Temel", Brushes.SeaGreen),
            ("YASS", Brushes.DeepSkyBlue)
        })
        {
            string text = OrtakDil.Metin(item.Item1);
            graphics.DrawString(text, Font, item.Item2, legendX, plot.Top + 8);
            legendX += graphics.MeasureString(text, Font).Width + 14;
        }
        graphics.DrawString(OrtakDil.Metin("Gerilme (t/m²)"), Font, Brushes.DimGray, plot.Right - 95, plot.Bottom + 25);
        graphics.DrawString(OrtakDil.Metin("Derinlik (m)"), Font, Brushes.DimGray, 4, plot.Top - 20);
    }

    /// <summary>
    /// Returns the report borehole only when it has at least one layer, and null otherwise.
    /// </summary>
    private BoreholeData? DepthBorehole()
        => YeraltiSuyu.RaporSondaji(_project) is { Layers: { Count: > 0 } } selected ? selected : null;

    private void chkDepthNoGwl_CheckedChanged(object? sender, EventArgs e) => nudDepthGwl.Enabled = !chkDepthNoGwl.Checked;

    private void chkDepthFromBorehole_CheckedChanged(object? sender, EventArgs e)
    {
        // Borehole mode takes unit weights from the borehole, so the manual inputs are disabled
        // and the Boussinesq method is selected.
        nudDepthGamma.Enabled = nudDepthGammaSat.Enabled = !chkDepthFromBorehole.Checked;
        if (chkDepthFromBorehole.Checked)
        {
            rdoDepthBoussinesq.Checked = true;
        }
    }

    /// <summary>
    /// Computes σ′v from the form inputs alone: γ·z above the water table, then γ·zw + (γsat −
    /// 1)·(z − zw) below it, with 1 standing for the unit weight of water in t/m³. For γ = 1.8,
    /// γsat = 2.0, zw = 2 and z = 5 this gives 3.6 + 1.0·3 = 6.6.
    /// </summary>
    private decimal CalculateIndependentEffectiveStress(decimal depth)
    {
        if (depth <= 0m)
        {
            return 0m;
        }
        if (chkDepthNoGwl.Checked || depth <= nudDepthGwl.Value)
        {
            return nudDepthGamma.Value * depth;
        }
        decimal unsaturated = nudDepthGamma.Value * nudDepthGwl.Value;
        // The submerged unit weight is clamped at zero, so a γsat below 1 can never reduce the
        // stress below the water table.
        decimal saturated = Math.Max(0m, nudDepthGammaSat.Value - 1m) * (depth - nudDepthGwl.Value);
        return unsaturated + saturated;
    }
}
