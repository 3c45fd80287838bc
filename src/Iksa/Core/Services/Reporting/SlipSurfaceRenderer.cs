using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using Renvefen.Core.Integration;

namespace Iksa.Core.Services.Reporting;

/// <summary>
/// Render a shoring-stability critical-slip-surface result (surface vertices, per-slice polygons and
/// the factor of safety) as a PNG figure for the report.
///
/// <para>The figure shows the ground/excavation outline (ground surface up to the wall at X=0, then the
/// excavation base to the right boundary), the wall down to its length, every slice polygon, the
/// critical surface polyline with its end points, and labels for the safety factor, entry X, exit X,
/// maximum depth and the excavation/wall dimensions.</para>
///
/// <para>Returns <c>null</c> on any render/GDI failure: a figure is evidence, not a precondition.</para>
/// </summary>
public static class SlipSurfaceRenderer
{
    private const int Width = 1400, Height = 800, Pad = 70;

    /// <summary>
    /// Render <paramref name="result"/>; null if the critical surface has fewer than two points or on failure.
    /// </summary>
    public static ReportImage? Render(ShoringStabilityResult result, double excavationDepth, double wallLength, string caption, string key, bool drawSlices = true)
    {
        ArgumentNullException.ThrowIfNull(result);
        // DrawLines needs at least two points, and the markers and labels read cs[0] and cs[^1].
        if (result.CriticalSurface.Count < 2)
        {
            return null;
        }

        try
        {
            // World bounding box over the surface, the wall head, the wall toe and the excavation base.
            var xs = result.CriticalSurface.Select(p => p.X).ToList();
            var ys = result.CriticalSurface.Select(p => p.Y).ToList();
            xs.Add(0); ys.Add(0);               // wall head
            // The wall toe and the excavation base are added so they stay in frame even when the
            // surface is shallower than either.
            ys.Add(-wallLength); ys.Add(-excavationDepth);
            // The 2 m margin on each side keeps end markers and labels off the border and makes
            // both world extents at least 4.
            var minX = xs.Min() - 2.0; var maxX = xs.Max() + 2.0;
            var minY = ys.Min() - 2.0; var maxY = ys.Max() + 2.0;

            // Uniform scale keeps the physical proportions; the drawing is centred in the padded area.
            var worldW = Math.Max(1e-6, maxX - minX);
            var worldH = Math.Max(1e-6, maxY - minY);
            const double canvasW = Width - 2 * Pad;     // 1260
            const double canvasH = Height - 2 * Pad;    // 660
            // Taking the smaller ratio makes the tighter axis fill its side and centres the other
            // one.
            double sc = Math.Min(canvasW / worldW, canvasH / worldH);
            double offX = Pad + (canvasW - worldW * sc) / 2.0;
            double offY = Pad + (canvasH - worldH * sc) / 2.0;
            // World Y points up and screen Y points down, so maxY maps to the top (offY). For
            // example, a 24 × 14 m box gives sc = min(1260/24, 660/14) ≈ 47.14 px/m. That makes
            // offX ≈ 70 + (1260 − 1131.4)/2 ≈ 134.3 and offY = 70.
            PointF P(double wx, double wy) => new((float)(offX + (wx - minX) * sc), (float)(offY + (maxY - wy) * sc));
            PointF PP((double X, double Y) p) => P(p.X, p.Y);

            using var bmp = new Bitmap(Width, Height);
            using var g = Graphics.FromImage(bmp);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.Clear(Color.White);

            // Soft soil-mass fill (light blue wash below the ground surface and the excavation base).
            using (var wash = new SolidBrush(Color.FromArgb(222, 238, 250)))
            {
                // The corners use the box bounds so the wash reaches the frame: ground at Y=0 left
                // of the wall, excavation base to the right.
                var fillPoly = new List<PointF>
                {
                    P(minX, 0), P(0, 0), P(0, -excavationDepth), P(maxX, -excavationDepth), P(maxX, minY), P(minX, minY)
                };
                g.FillPolygon(wash, fillPoly.ToArray());
            }

            // Drawing order sets layering: wash, outline, slices, wall, then the surface on top.
            using var outlinePen = new Pen(Color.FromArgb(70, 82, 94), 2.2f);
            g.DrawLines(outlinePen, new[] { P(minX, 0), P(0, 0), P(0, -excavationDepth), P(maxX, -excavationDepth) });

            if (drawSlices && result.Slices.Count > 0)
            {
                using var slicePen = new Pen(Color.FromArgb(150, 165, 180), 0.8f);
                foreach (var s in result.Slices)
                {
                    var poly = new[] { P(s.X1, s.YTopLeft), P(s.X2, s.YTopRight), P(s.X2, s.YBaseRight), P(s.X1, s.YBaseLeft) };
                    g.DrawPolygon(slicePen, poly);
                }
            }

            // Wall at X=0, from its head down to the wall length.
            using var wallPen = new Pen(Color.FromArgb(45, 55, 68), 5.0f);
            g.DrawLine(wallPen, P(0, 0), P(0, -wallLength));

            // Critical surface polyline (heavy red) + endpoint markers.
            var cs = result.CriticalSurface.Select(PP).ToArray();
            using var surfPen = new Pen(Color.FromArgb(190, 30, 30), 3.2f);
            g.DrawLines(surfPen, cs);
            using var endMarker = new SolidBrush(Color.FromArgb(190, 30, 30));
            g.FillEllipse(endMarker, cs[0].X - 6f, cs[0].Y - 6f, 12f, 12f);
            g.FillEllipse(endMarker, cs[^1].X - 6f, cs[^1].Y - 6f, 12f, 12f);

            // Annotations: Fs legend (top-left), label entry/exit, max depth, wall/pit dims.
            using var font = new Font("Arial", 10f);
            using var fontB = new Font("Arial", 11f, FontStyle.Bold);
            using var labelBrush = new SolidBrush(Color.FromArgb(50, 60, 72));
            g.DrawString($"Fs = {result.FactorOfSafety:F3}  ({result.GoverningCase}, {result.Generator}, {result.SliceCount} dilim)", fontB,
                new SolidBrush(Color.FromArgb(28, 86, 148)), Pad, 22f);
            g.DrawString($"giris x={result.XEntry:F2} m", font, labelBrush, cs[0].X - 40f, cs[0].Y - 26f);
            g.DrawString($"cikis x={result.XExit:F2} m", font, labelBrush, cs[^1].X - 30f, cs[^1].Y + 12f);
            g.DrawString($"maks. derinlik={result.MaxDepth:F2} m", font, labelBrush, Pad, Height - 34f);
            g.DrawString($"H(kazi)={excavationDepth:F2} m  |  duvar L={wallLength:F2} m", font, labelBrush, Width - 320f, Height - 34f);

            using var ms = new System.IO.MemoryStream();
            bmp.Save(ms, ImageFormat.Png);
            // ToArray copies the bytes, so the image outlives the disposed stream and bitmap.
            return new ReportImage { Key = key, Caption = caption, Png = ms.ToArray(), Width = Width, Height = Height };
        }
        catch
        {
            // Any GDI or font failure yields no figure instead of failing the report.
            return null;
        }
    }
}
