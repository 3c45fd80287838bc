/*
 * Post-processes a Word report's drawing XML and produces the image bytes and stress values placed
 * in it. ReportResminiYerlestir resizes one image frame from its PNG pixel size, working in EMU
 * (360000 per cm) and capping the height at ReportMaxImageHeightCm. For "afadss2" it then calls
 * ReportSpektrumuSatirIciYap, which moves the anchored drawing into its own centred paragraph and
 * may call ReportTablosunuGenislet on a following table. Resizing runs first so the inline copy
 * gets the final cx/cy. The remaining helpers flatten image files to opaque PNG, draw an LPI bar
 * chart, and compute total and effective vertical stress at a depth.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using BrireVio.Models;
#nullable disable
namespace BrireVio
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Acts only for the four descr values checked below and returns without changes if the
        /// frame has no parent or extent, the PNG cannot be decoded, or it has zero size.
        /// </summary>
        private static void ReportResminiYerlestir(XElement docPr, string descr, byte[] png)
        {
            XElement host = docPr.Parent;
            if (host == null)
                return;

            XElement extent = host.Element(DrawingWordNamespace + "extent");
            if (extent == null)
                return;

            if (descr != "sondajBilgikesitss" && descr != "zeminKesitss2" && descr != "afadss" && descr != "afadss2")
                return;

            double pixelWidth;
            double pixelHeight;
            try
            {
                using MemoryStream ms = new MemoryStream(png);
                using Image image = Image.FromStream(ms);
                pixelWidth = image.Width;
                pixelHeight = image.Height;
            }
            catch
            {
                return;
            }

            if (pixelWidth <= 0 || pixelHeight <= 0)
                return;

            // The frame's current width in cm: cx 5760000 gives 16 cm, and a missing cx gives 0,
            // which returns below unless a fixed width for descr replaces it.
            double cm = long.Parse(extent.Attribute("cx")?.Value ?? "0") / 360000d;
            // "afadss2" and "afadss" get fixed widths, while "zeminKesitss2" keeps its width but
            // is widened to at least 17.2 cm.
            if (descr == "afadss2")
                cm = 16.5;
            else if (descr == "afadss")
                cm = 16d;
            else if (descr == "zeminKesitss2")
                cm = Math.Max(cm, 17.2);

            if (cm <= 0)
                return;

            // Height follows the pixel aspect ratio: a 1600×1200 PNG at 16 cm gives 12 cm.
            double height = cm * pixelHeight / pixelWidth;
            if (height > ReportMaxImageHeightCm)
            {
                // Shrinking the width by the same factor as the height keeps the pixel aspect
                // ratio when the cap applies.
                cm *= ReportMaxImageHeightCm / height;
                height = ReportMaxImageHeightCm;
            }

            long cx = (long)Math.Round(cm * 360000d);
            long cy = (long)Math.Round(height * 360000d);
            extent.SetAttributeValue("cx", cx);
            extent.SetAttributeValue("cy", cy);
            // Nested a:ext elements that carry a cx, such as the picture transform, get the same
            // size so the drawn picture matches the frame.
            foreach (XElement ext in host.Descendants(DrawingMainNamespace + "ext").Where(e => e.Attribute("cx") != null))
            {
                ext.SetAttributeValue("cx", cx);
                ext.SetAttributeValue("cy", cy);
            }

            if (descr == "afadss2")
                ReportSpektrumuSatirIciYap(docPr, host, cx, cy);
        }

        /// <summary>
        /// Works only on a wp:anchor that sits in w:drawing, w:r and w:p in that order. It builds a
        /// wp:inline from copies of docPr, the frame properties and the graphic, with zero wrap
        /// distances and effect extents.
        /// </summary>
        private static void ReportSpektrumuSatirIciYap(XElement docPr, XElement host, long cx, long cy)
        {
            if (host.Name != DrawingWordNamespace + "anchor")
                return;

            XElement run = host.Parent;
            XElement drawing = run?.Parent;
            XElement oldParagraph = drawing?.Parent;
            if (run == null || drawing == null || oldParagraph == null ||
                oldParagraph.Name != WordprocessingNamespace + "p")
            {
                return;
            }

            XElement graphic = host.Element(DrawingMainNamespace + "graphic");
            if (graphic == null)
                return;

            XElement inlineDrawing = new XElement(
                DrawingWordNamespace + "inline",
                new XAttribute("distT", 0),
                new XAttribute("distB", 0),
                new XAttribute("distL", 0),
                new XAttribute("distR", 0),
                new XElement(DrawingWordNamespace + "extent",
                    new XAttribute("cx", cx),
                    new XAttribute("cy", cy)),
                new XElement(DrawingWordNamespace + "effectExtent",
                    new XAttribute("l", 0),
                    new XAttribute("t", 0),
                    new XAttribute("r", 0),
                    new XAttribute("b", 0)),
                new XElement(docPr),
                host.Element(DrawingWordNamespace + "cNvGraphicFramePr") is XElement framePr
                    ? new XElement(framePr)
                    : new XElement(DrawingWordNamespace + "cNvGraphicFramePr"),
                new XElement(graphic));

            XElement inlineRun = new XElement(
                WordprocessingNamespace + "r",
                new XElement(WordprocessingNamespace + "drawing", inlineDrawing));
            // keepNext holds the image with the next block, spacing is 120 twips before and after,
            // and the paragraph is centred.
            XElement inlineParagraph = new XElement(
                WordprocessingNamespace + "p",
                new XElement(WordprocessingNamespace + "pPr",
                    new XElement(WordprocessingNamespace + "keepNext"),
                    new XElement(WordprocessingNamespace + "spacing",
                        new XAttribute(WordprocessingNamespace + "before", 120),
                        new XAttribute(WordprocessingNamespace + "after", 120)),
                    new XElement(WordprocessingNamespace + "jc", new XAttribute(WordprocessingNamespace + "val", "center"))),
                inlineRun);

            // The new paragraph goes after the old one, and only the w:drawing is removed, so the
            // old run and paragraph stay in place without the image.
            oldParagraph.AddAfterSelf(inlineParagraph);
            drawing.Remove();

            // Only a table directly after the new paragraph is widened to the page.
            if (inlineParagraph.NextNode is XElement nextNode &&
                nextNode.Name == WordprocessingNamespace + "tbl")
            {
                ReportTablosunuGenislet(nextNode, inlineParagraph);
            }
        }

        /// <summary>
        /// Scales the grid columns proportionally so their sum equals the usable text width. Tables
        /// already at least that wide are left unchanged.
        /// </summary>
        private static void ReportTablosunuGenislet(XElement tbl, XElement referans)
        {
            XElement body = referans.Parent;
            // Prefers a sectPr that is a direct child of the body and falls back to the last
            // nested one.
            XElement sectPr = body?.Elements(WordprocessingNamespace + "sectPr").LastOrDefault()
                ?? body?.Descendants(WordprocessingNamespace + "sectPr").LastOrDefault();
            // Fallback width in twips, used when the page size or margins are missing,
            // unparseable, or leave 3000 or less.
            double usable = 9638d;
            if (sectPr?.Element(WordprocessingNamespace + "pgSz") is XElement pgSz &&
                sectPr.Element(WordprocessingNamespace + "pgMar") is XElement pgMar &&
                double.TryParse((string)pgSz.Attribute(WordprocessingNamespace + "w"), out double pageWidth) &&
                double.TryParse((string)pgMar.Attribute(WordprocessingNamespace + "left"), out double left) &&
                double.TryParse((string)pgMar.Attribute(WordprocessingNamespace + "right"), out double right) &&
                pageWidth - left - right > 3000d)
            {
                // For example, pgSz w 12240 with left and right margins of 1440 gives 9360.
                usable = pageWidth - left - right;
            }

            List<XElement> columns = tbl.Element(WordprocessingNamespace + "tblGrid")?
                .Elements(WordprocessingNamespace + "gridCol")
                .ToList();
            if (columns == null || columns.Count == 0)
                return;

            // Widths that cannot be parsed count as 0.
            double currentTotal = columns.Sum(c => double.TryParse((string)c.Attribute(WordprocessingNamespace + "w"), out double w) ? w : 0d);
            if (currentTotal <= 0d || currentTotal >= usable)
                return;

            // Columns 2000 and 3000 (total 5000) against 9360 usable give a scale of 1.872, so
            // they become 3744 and 5616.
            double scale = usable / currentTotal;
            foreach (XElement column in columns)
            {
                double width = double.TryParse((string)column.Attribute(WordprocessingNamespace + "w"), out double w) ? w : 0d;
                // An unparseable column width is written back as 0.
                column.SetAttributeValue(WordprocessingNamespace + "w", (long)Math.Round(width * scale));
            }

            XElement tableWidth = tbl.Element(WordprocessingNamespace + "tblPr")?.Element(WordprocessingNamespace + "tblW");
            if (tableWidth != null)
            {
                // The table width is set to the same usable width in dxa, so it matches the grid
                // sum apart from rounding.
                tableWidth.SetAttributeValue(WordprocessingNamespace + "w", (long)Math.Round(usable));
                tableWidth.SetAttributeValue(WordprocessingNamespace + "type", "dxa");
            }
        }

        /// <summary>
        /// Returns PNG bytes, or null for a blank path, a missing file, or any failure while
        /// loading or saving.
        /// </summary>
        private static byte[] LoadReportImageAsPng(string path)
        {
            if (string.IsNullOrWhiteSpace(path) || !File.Exists(path))
                return null;

            try
            {
                using Image source = Image.FromFile(path);
                using Bitmap opaque = new Bitmap(source.Width, source.Height);
                using (Graphics graphics = Graphics.FromImage(opaque))
                {
                    // Filling with white first turns transparent areas white in the output.
                    graphics.Clear(Color.White);
                    // Drawing at the explicit pixel size stops differing DPI settings from
                    // rescaling the source.
                    graphics.DrawImage(source, 0, 0, source.Width, source.Height);
                }
                using MemoryStream ms = new MemoryStream();
                opaque.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Draws a 1300×650 chart with one bar per available method. It returns null when both
        /// classes read "Hesaplanmadı", compared case-insensitively.
        /// </summary>
        private static byte[] CreateReportLpiPng(ProjectData project, BoreholeData borehole)
        {
            BoreholeAnalysisResult a = borehole.AnalysisResult;
            bool hasSpt = !string.Equals(a.LiquefactionPotentialClass, "Hesaplanmadı", StringComparison.OrdinalIgnoreCase);
            bool hasVs = !string.Equals(a.VsLiquefactionPotentialClass, "Hesaplanmadı", StringComparison.OrdinalIgnoreCase);
            if (!hasSpt && !hasVs)
                return null;

            using Bitmap bitmap = new Bitmap(1300, 650);
            using Graphics g = Graphics.FromImage(bitmap);
            g.Clear(Color.White);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using Font title = new Font("Arial", 24, FontStyle.Bold);
            using Font label = new Font("Arial", 15);
            using Font value = new Font("Arial", 30, FontStyle.Bold);
            using Font small = new Font("Arial", 12);
            g.DrawString(QuadeLin.Ortak.OrtakDil.Metin("Sıvılaşma Potansiyel İndeksi (LPI)"), title, Brushes.Black, 70, 35);

            List<(string Name, decimal Lpi, string Risk, Color Color)> rows = new List<(string, decimal, string, Color)>();
            if (hasSpt) rows.Add(("SPT tabanlı", a.LiquefactionPotentialIndex, a.LiquefactionPotentialClass, Color.RoyalBlue));
            if (hasVs) rows.Add(("Vs tabanlı", a.VsLiquefactionPotentialIndex, a.VsLiquefactionPotentialClass, Color.SeaGreen));
            // The axis runs to at least 20, or to 15% above the largest LPI: an LPI of 30 gives
            // 34.5.
            decimal max = Math.Max(20, rows.Max(x => x.Lpi) * 1.15m);
            float left = 150, top = 180, barMax = 850, barH = 95;
            // Six ticks at fifths of max: with max 34.5 they read 0, 6,9, 13,8, 20,7, 27,6 and
            // 34,5 in tr-TR format.
            for (int i = 0; i <= 5; i++)
            {
                decimal tick = max * i / 5m;
                float x = left + (float)(tick / max) * barMax;
                g.DrawLine(Pens.Gainsboro, x, top - 25, x, top + rows.Count * 150);
                g.DrawString(QuadeLin.Ortak.OrtakDil.Metin(tick.ToString("0.#", CultureInfo.GetCultureInfo("tr-TR"))), small, Brushes.DimGray, x - 10, top + rows.Count * 150 + 12);
            }

            for (int i = 0; i < rows.Count; i++)
            {
                var item = rows[i];
                // Each row takes 150 px. The bar is 95 px high with length Lpi/max × 850, inside a
                // full-width outline that shows the scale.
                float y = top + i * 150;
                g.DrawString(QuadeLin.Ortak.OrtakDil.Metin(item.Name), label, Brushes.Black, 25, y + 28);
                using SolidBrush brush = new SolidBrush(item.Color);
                g.FillRectangle(brush, left, y, (float)(item.Lpi / max) * barMax, barH);
                g.DrawRectangle(Pens.DimGray, left, y, barMax, barH);
                // The value and risk class are written to the right of the outline.
                g.DrawString(QuadeLin.Ortak.OrtakDil.Metin(item.Lpi.ToString("0.00", CultureInfo.GetCultureInfo("tr-TR"))), value, Brushes.Black, left + barMax + 30, y + 8);
                g.DrawString(QuadeLin.Ortak.OrtakDil.Metin(item.Risk), label, Brushes.Black, left + barMax + 30, y + 55);
            }

            g.DrawString(QuadeLin.Ortak.OrtakDil.Metin("LPI = ∫ F(z) · w(z) dz, 0–20 m"), small, Brushes.DimGray, 150, 560);
            using MemoryStream stream = new MemoryStream();
            bitmap.Save(stream, ImageFormat.Png);
            return stream.ToArray();
        }

        /// <summary>
        /// Returns (0, 0) for depth 0 or less. Otherwise it sums layer thickness times unit weight
        /// down to depth and subtracts pore pressure from the water depth, clamping the effective
        /// stress at zero.
        /// </summary>
        private static (decimal Total, decimal Effective) ReportVerticalStressesAtDepth(ProjectData project, BoreholeData borehole, decimal depth)
        {
            if (depth <= 0) return (0, 0);
            var (noWaterTable, waterDepth) = GroundWaterFor(project, borehole);
            decimal total = 0;
            foreach (var layer in borehole.Layers.OrderBy(x => x.TopElevation))
            {
                // Clips each layer to the range 0 to depth and skips layers that fall wholly
                // outside it.
                decimal top = Math.Max(0, layer.TopElevation), bottom = Math.Min(depth, layer.BottomElevation);
                if (bottom <= top) continue;
                // Natural weight applies above the water and saturated weight below. A layer from
                // 0 to 6 with water at 4, cut at depth 5, gives 4×natural + 1×saturated.
                if (noWaterTable || waterDepth >= bottom) total += (bottom - top) * layer.NaturalUnitWeight;
                else if (waterDepth <= top) total += (bottom - top) * layer.SaturatedUnitWeight;
                else total += (waterDepth - top) * layer.NaturalUnitWeight + (bottom - waterDepth) * layer.SaturatedUnitWeight;
            }
            // No pore pressure applies without a water table or above it. At depth 10 with water
            // at 4, u = 6 × WaterUnitWeight.
            decimal u = noWaterTable || depth <= waterDepth ? 0 : (depth - waterDepth) * WaterUnitWeight;
            return (total, Math.Max(0, total - u));
        }
    }
}
