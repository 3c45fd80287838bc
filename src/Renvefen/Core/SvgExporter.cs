/*
 * Renders a Scene to SVG text by mapping model coordinates to pixels with one uniform scale,
 * centred inside a fixed margin. Items are painted in a fixed order: fills, lines, load arrows,
 * markers, layer labels, the scale bar, the status box, then the title, so later items draw over
 * earlier ones. WriteHtmlReport places several such SVGs, each under a heading, into one HTML page
 * and appends the caller's table markup.
 */
using System.Globalization;
using System.Text;

namespace Renvefen.Core;

/// <summary>Profil/daire/dilim verisini ölçekli bir SVG'ye çizer.</summary>
public static class SvgExporter
{
    /// <summary>Sahneyi SVG dizgesine çevirir; ölçek çubuğu altta, durum satırı ve başlık kendi kutularında.</summary>
    public static string ToSvg(Scene scene, int width = 1000, int height = 520)
    {
        const double margin = 46;
        double scaleX = (width - 2 * margin) / Math.Max(1e-9, scene.MaxX - scene.MinX);
        double scaleY = (height - 2 * margin) / Math.Max(1e-9, scene.MaxY - scene.MinY);
        // Using the smaller of the two axis scales keeps the aspect ratio. The spare space on the
        // other axis is split evenly by dx and dy. Example: 1000×520 with x 0–100 and y 0–50 gives
        // scaleX 9.08, scaleY 8.56, scale 8.56, dx 72 and dy 46.
        double scale = Math.Min(scaleX, scaleY);
        double dx = margin + (width - 2 * margin - (scene.MaxX - scene.MinX) * scale) / 2;
        double dy = margin + (height - 2 * margin - (scene.MaxY - scene.MinY) * scale) / 2;

        var sb = new StringBuilder();
        // Invariant culture keeps decimal points, not commas, in every number written to the SVG.
        sb.Append(CultureInfo.InvariantCulture, $"""<svg xmlns="http://www.w3.org/2000/svg" width="{width}" height="{height}" viewBox="0 0 {width} {height}">""");
        sb.Append("\n");

        foreach (var g in scene.Polygons)
        {
            sb.Append("<polygon points=\"");
            foreach (var pt in g.Points) sb.Append(CultureInfo.InvariantCulture, $"{ToX(pt.X)},{ToY(pt.Y)} ");
            sb.Append(CultureInfo.InvariantCulture, $"\" fill=\"{Hex(g.Argb)}\" stroke=\"none\" />\n");
        }
        foreach (var pl in scene.Polylines)
            if (pl.Points.Count >= 2)
            {
                sb.Append("<polyline points=\"");
                foreach (var pt in pl.Points) sb.Append(CultureInfo.InvariantCulture, $"{ToX(pt.X)},{ToY(pt.Y)} ");
                // Stroke colour comes from the RGB bytes and stroke opacity from the alpha byte;
                // polygon fills use the RGB bytes only.
                sb.Append(CultureInfo.InvariantCulture, $"\" fill=\"none\" stroke=\"{Hex(pl.Argb)}\" stroke-width=\"{pl.Width:F1}\" stroke-opacity=\"{Alpha(pl.Argb):F2}\"{(pl.Dashed ? " stroke-dasharray=\"6,4\"" : "")} />\n");
            }
        foreach (var a in scene.Arrows)
        {
            double x = ToX(a.X), yt = ToY(a.YTop), yb = ToY(a.YBottom);
            sb.Append(CultureInfo.InvariantCulture, $"<line x1=\"{x}\" y1=\"{yt}\" x2=\"{x}\" y2=\"{yb}\" stroke=\"{Hex(a.Argb)}\" stroke-width=\"1.3\" />\n");
            // Arrow heads are a 6-pixel-wide chevron ending at the bottom point. SVG y grows
            // downward, so the head points toward the ground.
            sb.Append(CultureInfo.InvariantCulture, $"<polyline points=\"{x - 3},{yb - 5} {x},{yb} {x + 3},{yb - 5}\" fill=\"none\" stroke=\"{Hex(a.Argb)}\" stroke-width=\"1.3\" />\n");
        }
        foreach (var m in scene.Markers)
            sb.Append(CultureInfo.InvariantCulture, $"<circle cx=\"{ToX(m.X)}\" cy=\"{ToY(m.Y)}\" r=\"{m.Radius:F1}\" fill=\"{Hex(m.Argb)}\" />\n");
        // Labels are written after all shapes so they are not covered by them.
        foreach (var g in scene.Polygons)
            if (g.Label.Length > 0)
                sb.Append(CultureInfo.InvariantCulture, $"<text x=\"{ToX(g.LabelX)}\" y=\"{ToY(g.LabelY)}\" font-family=\"Arial\" font-size=\"12\" fill=\"#000000\">{Escape(g.Label)}</text>\n");

        // Ölçek çubuğu (alt)
        sb.Append(CultureInfo.InvariantCulture, $"<line x1=\"{margin}\" y1=\"{height - margin + 12}\" x2=\"{width - margin}\" y2=\"{height - margin + 12}\" stroke=\"#000000\" stroke-width=\"1\" />\n");
        // Aims for about eight intervals, rounded to a nice step. Example: a 100 m range gives a
        // target of 12.5 and a step of 20, with ticks starting at the first multiple of 20 at or
        // above MinX.
        double ticks = NiceStep((scene.MaxX - scene.MinX) / 8);
        for (double t = Math.Ceiling(scene.MinX / ticks) * ticks; t <= scene.MaxX; t += ticks)
        {
            sb.Append(CultureInfo.InvariantCulture, $"<line x1=\"{ToX(t)}\" y1=\"{height - margin + 8}\" x2=\"{ToX(t)}\" y2=\"{height - margin + 16}\" stroke=\"#000000\" stroke-width=\"1\" />\n");
            sb.Append(CultureInfo.InvariantCulture, $"<text x=\"{ToX(t)}\" y=\"{height - margin + 30}\" font-family=\"Arial\" font-size=\"10\" text-anchor=\"middle\" fill=\"#000000\">{t:F0}</text>\n");
        }

        if (scene.StatusLine.Length > 0)
            sb.Append(CultureInfo.InvariantCulture, $"<rect x=\"{width - 300}\" y=\"6\" width=\"292\" height=\"22\" fill=\"#FFFFFF\" stroke=\"#000000\" stroke-width=\"0.5\" />\n<text x=\"{width - 288}\" y=\"22\" font-family=\"Arial\" font-size=\"12\" fill=\"#000000\">{Escape(scene.StatusLine)}</text>\n");
        sb.Append(CultureInfo.InvariantCulture, $"<text x=\"{margin}\" y=\"20\" font-family=\"Arial\" font-size=\"11\" text-anchor=\"start\" fill=\"#000000\">{Escape(scene.Title)}</text>\n");
        sb.Append("</svg>\n");
        return sb.ToString();

        double ToX(double x) => dx + (x - scene.MinX) * scale;
        // The y axis is flipped so larger model heights appear higher in the image.
        double ToY(double y) => height - dy - (y - scene.MinY) * scale;
    }

    /// <summary>Birden çok sahneyi tablolarla birlikte tek bir HTML dosyasına yazar.</summary>
    public static void WriteHtmlReport(string path, string title, IEnumerable<(string Heading, Scene Scene)> sections, string tablesHtml = "")
    {
        var sb = new StringBuilder();
        sb.Append("<!DOCTYPE html><html lang=\"tr\"><head><meta charset=\"utf-8\"><title>").Append(Escape(title)).Append("</title>");
        sb.Append("<style>body{font-family:Arial,Helvetica,sans-serif;margin:28px}h1{border-bottom:1px solid #333}table{border-collapse:collapse;margin:6px}td,th{border:1px solid #888;padding:4px 8px}</style></head><body>");
        sb.Append("<h1>").Append(Escape(title)).Append("</h1>");
        foreach (var (heading, scene) in sections)
        {
            sb.Append("<h2>").Append(Escape(heading)).Append("</h2>");
            // Each section is drawn at ToSvg's default 1000×520 size.
            sb.Append(ToSvg(scene));
            sb.Append("\n");
        }
        // The table markup is appended as given, without escaping, after all the drawings.
        sb.Append(tablesHtml);
        sb.Append("</body></html>");
        File.WriteAllText(path, sb.ToString(), Encoding.UTF8);
    }

    /// <summary>
    /// Only the red, green and blue bytes are used; the alpha byte is read separately by Alpha as a
    /// fraction from 0 to 1.
    /// </summary>
    static string Hex(int argb) => $"#{(argb >> 16) & 0xFF:X2}{(argb >> 8) & 0xFF:X2}{argb & 0xFF:X2}";
    static double Alpha(int argb) => ((argb >> 24) & 0xFF) / 255.0;
    /// <summary>
    /// Ampersands are replaced first so the entities added for angle brackets are not escaped a
    /// second time.
    /// </summary>
    static string Escape(string s) => s.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
    static double NiceStep(double target)
    {
        // The step is taken from 1, 2, 5 or 10 times the power of ten at or below the target. The
        // 1e-9 floor keeps the logarithm finite for a zero or negative range.
        double magnitude = Math.Pow(10, Math.Floor(Math.Log10(Math.Max(target, 1e-9))));
        double residual = target / magnitude;
        return (residual <= 1 ? 1 : residual <= 2 ? 2 : residual <= 5 ? 5 : 10) * magnitude;
    }
}
