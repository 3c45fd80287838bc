/*
 * Draws a fixed, schematic cross-section of a cantilever retaining wall with Turkish or English
 * labels onto a 960×640 white bitmap and returns it as PNG bytes. Uret is the entry point and
 * turns any exception from UretIc into a null result. All geometry is written in metres and
 * converted to pixels by the local Pt function. The local Dim and Dim2 functions draw horizontal
 * and vertical dimension lines using the same Graphics, pens and fonts as the rest of the drawing.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace BrireVio.RetainingStructures;

internal static class RetainingExcelListeKesitPng
{
    /// <summary>
    /// Every exception is caught and replaced by null, so callers must handle a null result.
    /// </summary>
    public static byte[]? Uret(bool ingilizce)
    {
        try { return UretIc(ingilizce); }
        catch { return null; }
    }

    private static byte[] UretIc(bool ingilizce)
    {
        const int gw = 960, gh = 640;
        using var bmp = new Bitmap(gw, gh);
        using var g = Graphics.FromImage(bmp);
        g.SmoothingMode = SmoothingMode.AntiAlias;
        g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
        g.Clear(Color.White);

        // Şematik kesit geometrisi (m)
        double bw = 3.25;
        // olcek is pixels per metre, and (ox, oy) is the pixel position of model point (0,0), the
        // bottom-left corner of the base; for example, Pt(bw, 0) maps to (443, 490).
        double olcek = 84, ox = 170, oy = 490;

        using var soil = new SolidBrush(Color.FromArgb(205, 205, 205));
        using var conc = new Pen(Color.FromArgb(60, 60, 60), 2.2f);
        using var hatch = new HatchBrush(HatchStyle.ForwardDiagonal, Color.FromArgb(190, 165, 110), Color.FromArgb(246, 238, 215));
        using var outline = new Pen(Color.FromArgb(120, 95, 50), 1.6f);
        using var dim = new Pen(Color.FromArgb(30, 90, 170), 1.3f) { CustomEndCap = new AdjustableArrowCap(4, 6), CustomStartCap = new AdjustableArrowCap(4, 6) };
        using var dimThin = new Pen(Color.FromArgb(30, 90, 170), 0.9f) { DashStyle = DashStyle.Dash };
        using var load = new Pen(Color.FromArgb(180, 40, 40), 1.4f) { CustomEndCap = new AdjustableArrowCap(4, 5) };
        using var font = new Font("Segoe UI", 10.5f, FontStyle.Bold);
        using var fontS = new Font("Segoe UI", 9f);
        using var brush = new SolidBrush(Color.FromArgb(30, 90, 170));
        using var redBrush = new SolidBrush(Color.FromArgb(180, 40, 40));
        using var darkBrush = new SolidBrush(Color.FromArgb(40, 40, 40));

        // h is the stem top measured from the base underside; the 0.55 m base thickness and the
        // stem faces at x = 1 and x = 1.45 are written directly into the polygons below.
        double h = 4.75;
        double arkaZemin = h - 0.45;   // arka zemin yüzeyi (üstte hafif düşük)
        double onZemin = 1.10;         // ön zemin yüzeyi (Df)
        // The soil extends 1.6 m beyond each end of the base, from x = -1.6 to x = 4.85.
        double sol = -1.6, sag = bw + 1.6;

        // zemin blokları
        var arkaBlok = new[] { Pt(1.45, arkaZemin), Pt(sag, arkaZemin), Pt(sag, -1.2), Pt(sol, -1.2), Pt(sol, 0), Pt(bw, 0), Pt(bw, 0.55), Pt(1.45, 0.55) };
        // Traces the retained surface, runs down to -1.2 and back up to the base underside, then
        // follows the heel top to the stem back face, so the fill stops at the wall outline.
        g.FillPolygon(hatch, arkaBlok);
        g.DrawPolygon(outline, arkaBlok);
        // Front soil lies over the toe, from the base top (0.55) up to Df, and against the stem
        // front face at x = 1.
        var onBlok = new[] { Pt(sol, onZemin), Pt(1, onZemin), Pt(1, 0.55), Pt(0, 0.55), Pt(0, 0), Pt(sol, 0) };
        g.FillPolygon(hatch, onBlok);
        g.DrawPolygon(outline, onBlok);

        // duvar (temel + gövde)
        var duvar = new[] { Pt(0, 0), Pt(bw, 0), Pt(bw, 0.55), Pt(1.45, 0.55), Pt(1.45, h), Pt(1, h), Pt(1, 0.55), Pt(0, 0.55) };
        // The wall is drawn after both soil blocks, so its darker outline lies over the hatch
        // edges they share.
        g.FillPolygon(soil, duvar);
        g.DrawPolygon(conc, duvar);

        // sürşarj
        for (double x = 1.45 + 0.35; x < sag - 0.2; x += 0.45) g.DrawLine(load, Pt(x, arkaZemin + 0.75), Pt(x, arkaZemin + 0.05));
        // Joins the arrow tails at their common height.
        g.DrawLine(load, Pt(1.65, arkaZemin + 0.75), Pt(sag - 0.2, arkaZemin + 0.75));
        g.DrawString(Li("q — sonsuz sürşarj (t/m²)", "q — infinite surcharge (t/m²)", ingilizce), font, redBrush, Pt(1.75, arkaZemin + 1.05));

        // boyutlar
        Dim(0, 1, -0.45, "a1", -6);
        Dim(1, 1.45, -0.45, "c1 = c2", -6);
        Dim(1.45, bw, -0.45, "a2", -6);
        Dim(0, bw, -0.95, "B = a1 + c1 + a2", -6);
        Dim2(bw + 0.35, 0, 0.55, "tb");
        Dim2(bw + 0.35, 0.55, h, Li("H (gövde, temel hariç)", "H (stem, excl. base)", ingilizce));
        Dim2(-0.55, 0, onZemin, "Df", true);
        // Marks the 0.45 m drop between the stem top and the retained surface.
        Dim2(2.0, arkaZemin, h, Li("arka zemin (↓)", "retained ground (↓)", ingilizce));

        // duvar üst kotu (H'den ayrı)
        g.DrawLine(dimThin, Pt(0.1, h), Pt(1.75, h));
        g.DrawString(Li("▽ Duvar Üst Kot", "▽ Wall Top Elevation", ingilizce), font, brush, Pt(-1, h + 0.55));
        g.DrawString(Li("ön zemin yüzeyi", "front ground surface", ingilizce), fontS, darkBrush, Pt(sol, onZemin + 0.3));
        g.DrawString(Li("arka zemin yüzeyi", "retained ground surface", ingilizce), fontS, darkBrush, Pt(bw + 0.1, arkaZemin + 0.3));
        g.DrawString(Li("geri dolgu: γ dolgu · φ · c", "backfill: γ backfill · φ · c", ingilizce), fontS, darkBrush, Pt(1.45 + 0.35, onZemin + 0.55));
        g.DrawString(Li("temel zemini: γ zemin · ortak φ, c′, E, mv", "foundation soil: γ soil · common φ, c′, E, mv", ingilizce), fontS, darkBrush, Pt(sol, -1.25));
        g.DrawString(Li("Betonarme konsol duvar — Excel sütunlarının kesitteki yeri (şematik, ölçeksiz; düz gövde c1 = c2; YASS yok)", "RC cantilever wall — where the Excel columns sit on the section (schematic, not to scale; uniform stem c1 = c2; no groundwater)", ingilizce), font, darkBrush, new PointF(16, 12));
        g.DrawString(Li("Tüm birimler m / t/m² / t/m³. L = duvar boyu (kesite dik).", "All units m / t/m² / t/m³. L = wall length (normal to the section).", ingilizce), fontS, darkBrush, new PointF(16, 36));

        using var ms = new MemoryStream();
        bmp.Save(ms, ImageFormat.Png);
        // The PNG is encoded only after all drawing is finished, and ToArray copies the bytes out
        // before the stream is disposed.
        return ms.ToArray();

        static string Li(string tr, string en, bool ing) => ing ? en : tr;

        // y is subtracted because pixel rows grow downward while model heights grow upward.
        PointF Pt(double x, double y) => new(
            (float)(ox + x * olcek),
            (float)(oy - y * olcek));

        // Draws an arrowed line from x1 to x2 at height y, adds 0.12 m ticks at both ends, and
        // centres the label horizontally; the label's bottom edge sits dy pixels from the line, so
        // a negative dy lifts it.
        void Dim(double x1, double x2, double y, string etiket, float dy = -6)
        {
            g.DrawLine(dim, Pt(x1, y), Pt(x2, y));
            g.DrawLine(dimThin, Pt(x1, y), Pt(x1, y + 0.12));
            g.DrawLine(dimThin, Pt(x2, y), Pt(x2, y + 0.12));
            var size = g.MeasureString(etiket, font);
            PointF orta = Pt((x1 + x2) / 2, y);
            g.DrawString(etiket, font, brush, orta.X - size.Width / 2, orta.Y + dy - size.Height);
        }

        // Draws a vertical dimension with ticks pointing right; the label is centred vertically
        // and sits 6 px to the right of the line, or, when sola is set, ends 6 px to the left of
        // it.
        void Dim2(double x, double y1, double y2, string etiket, bool sola = false)
        {
            g.DrawLine(dim, Pt(x, y1), Pt(x, y2));
            g.DrawLine(dimThin, Pt(x, y1), Pt(x + 0.12, y1));
            g.DrawLine(dimThin, Pt(x, y2), Pt(x + 0.12, y2));
            var size = g.MeasureString(etiket, font);
            PointF orta = Pt(x, (y1 + y2) / 2);
            g.DrawString(etiket, font, brush, sola ? orta.X - size.Width - 6 : orta.X + 6, orta.Y - size.Height / 2);
        }
    }
}
