/*
 * Builds the 2D settlement section of a Word report: a summary table followed by colour-map
 * figures and settlement cross-section charts. IkiBOturmaBolumunuKur reports only a stored result
 * that is current for the project and has points. It needs either an existing "Yük modu" table or
 * a "settlement2dReportss" picture marker in the document. It then replaces that table with a
 * newly built one, or inserts the new table before the marker. Each figure is chained after the
 * table and the marker is removed at the end. IkiBYuzeyPng draws a coloured plan of one per-point
 * value, and IkiBKesitPng plots the three settlement curves along the grid line nearest the
 * middle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using BrireVio.Models;
using QuadeLin.Ortak;

namespace BrireVio;

public partial class MainForm : Form
{
    private static void IkiBOturmaBolumunuKur(RaporDocx belge, ProjectData project)
    {
        // A missing result, one that IsCurrent rejects for this project, or one with no points
        // leaves the document unchanged.
        TwoDSettlementResult res = project.TwoDSettlement;
        if (res == null || !TwoDSettlementInputFingerprint.IsCurrent(project, res) || res.Points.Count == 0)
            return;

        // The section is anchored either on the old load-mode table or on the picture marker; with
        // neither, nothing is inserted.
        XElement loadTable = TabloBul(belge, "Yük modu");
        XElement settlementReportMarker = ResimParagrafiBul(belge, "settlement2dReportss");
        if (loadTable == null && settlementReportMarker == null)
            return;

        // Takes the mode text from the second cell of the old table's first row, so the value
        // already in the document is kept. It falls back to res.LoadMode when there is no table or
        // the text is blank. The bare XElement replaces a missing second cell so Metni always
        // receives an element.
        string ModeCell()
        {
            if (loadTable == null)
                return res.LoadMode;
            XElement valueCell = loadTable.Elements(Rw + "tr").First().Elements(Rw + "tc").Skip(1).FirstOrDefault()
                    ?? new XElement("x");
            string value = Metni(valueCell);
            return string.IsNullOrWhiteSpace(value) ? res.LoadMode : value;
        }

        // The β values are only meaningful for a rigid or finite raft solution; otherwise they are
        // printed as "—".
        bool RaftUsed = res.RigidCompatibilityUsed || res.FiniteRaftUsed;
        // If every applied pressure is zero, no controlled load exists. In that case pmin and pmax
        // show "—" and the applied-load map is dropped further down.
        bool controlledLoadAvailable = res.Points.Any(p => p.AppliedPressure != 0m);
        string loadMin = controlledLoadAvailable
            ? RF(res.Points.Min(p => p.AppliedPressure), "0.###") : "—";
        string loadMax = controlledLoadAvailable
            ? RF(res.Points.Max(p => p.AppliedPressure), "0.###") : "—";

        // The table rows go mode, then four header/value pairs (indexes 1–8). shades and bolds
        // refer to these row indexes, so adding or reordering a row here means updating both.
        var rows = new List<string[]>();
        rows.Add(new[] { "Yük modu", ModeCell() });
        rows.Add(new[]
        {
            "Uygulanan yük pmin (t/m²) — girdi",
            "Uygulanan yük pmax (t/m²) — girdi",
            "Zemin reaksiyonu qmin (t/m²) — sonuç",
            "Zemin reaksiyonu qmax (t/m²) — sonuç"
        });
        rows.Add(new[]
        {
            loadMin, loadMax,
            RF(res.MinimumBasePressure, "0.###"),
            RF(res.MaximumBasePressure, "0.###")
        });
        rows.Add(new[] { "Temas (%)", "Max ani (cm)", "Max konsolidasyon ∞ (cm)", "Max toplam ∞ (cm)" });
        rows.Add(new[]
        {
            RF(res.ContactAreaRatio * 100m, "0.#"),
            RF(res.MaximumImmediateSettlementCm, "0.###"),
            RF(res.MaximumConsolidationSettlementCm, "0.###"),
            RF(res.MaximumTotalSettlementCm, "0.###")
        });
        rows.Add(new[] { "Δs (cm)", "βmax" });
        // A reciprocal of 500 is printed as "1/500"; zero or negative reciprocals print "—".
        rows.Add(new[]
        {
            RF(res.DifferentialSettlementCm, "0.###"),
            RaftUsed && res.AngularDistortionReciprocal > 0m ? "1/" + RF(res.AngularDistortionReciprocal, "0") : "—"
        });
        // When no positive column span was used, the label shows 4 m.
        rows.Add(new[] { "β köşeden merkeze (en büyük köşe)", "β kolon açıklığına göre (L ≈ " + RF(res.ColumnSpanUsedM > 0m ? res.ColumnSpanUsedM : 4m, "0.##") + " m)" });
        rows.Add(new[]
        {
            RaftUsed && res.CornerCenterReciprocal > 0m ? "1/" + RF(res.CornerCenterReciprocal, "0") : "—",
            RaftUsed && res.ColumnSpanReciprocal > 0m ? "1/" + RF(res.ColumnSpanReciprocal, "0") : "—"
        });
        // Each entry in this list belongs to the row with the same index, so it must grow in step
        // with rows. Null means that row gets no entry.
        var shades = new List<int[]>
        {
            new[] { 1, 3 },
            null, null, null, null,
            new[] { 2, 2 }, new[] { 2, 2 }, new[] { 2, 2 }, new[] { 2, 2 }
        };
        // Rows 1, 3, 5 and 7 are the header rows of the four pairs.
        var bolds = new HashSet<int> { 1, 3, 5, 7 };
        // Time rows land at indexes 9 and 10. rows.Count - 2 marks the first of them (the header)
        // bold, and the empty fourth cell keeps the four-column shape.
        if (res.TimeDependentAvailable)
        {
            rows.Add(new[] { "Zaman (yıl)", "Max toplam, t (cm)", "Δs, t (cm)", "" });
            rows.Add(new[]
            {
                RF(res.TimeYears, "0.#"),
                RF(res.MaximumTimeTotalSettlementCm, "0.###"),
                RF(res.TimeDifferentialSettlementCm, "0.###"), ""
            });
            shades.Add(null);
            shades.Add(null);
            bolds.Add(rows.Count - 2);
        }
        if (res.ColumnSpanAdjusted)
        {
            // Kolon açıklığı grid'den küçük/uyumsuz girildi; bulunan en yakın grid katı raporda gösterilir.
            rows.Add(new[] { "Uyarı: girilen kolon açıklığı (" + RF(res.ColumnSpanRequestedM, "0.##") + " m) grid aralığından küçük/uyumsuz; en yakın grid katı L ≈ " + RF(res.ColumnSpanUsedM, "0.##") + " m kullanıldı." });
            // The warning is a single-cell row, shaded like the solution-method rows below it.
            shades.Add(new[] { 4 });
        }
        rows.Add(new[] { "Çözüm yöntemi" });
        shades.Add(new[] { 4 });
        // rows.Count - 1 is the "Çözüm yöntemi" row just added, so that header is bold.
        bolds.Add(rows.Count - 1);
        rows.Add(new[] { IkiBCozumMetni(res) });
        shades.Add(new[] { 4 });
        XElement table = Tablo(rows, 0, shades, bolds, 9638);

        // Highlights the "Yük modu" label cell. This requires that cell's tcPr to contain vAlign
        // and every rPr to contain rFonts. shd goes before vAlign and b after rFonts to follow the
        // WordprocessingML child-element order.
        XElement headerCell = table.Elements(Rw + "tr").First().Elements(Rw + "tc").First();
        headerCell.Element(Rw + "tcPr").Element(Rw + "vAlign").AddBeforeSelf(new XElement(Rw + "shd",
            new XAttribute(Rw + "val", "clear"), new XAttribute(Rw + "color", "auto"), new XAttribute(Rw + "fill", "DEEAF6")));
        foreach (XElement dp in headerCell.Descendants(Rw + "rPr"))
            dp.Element(Rw + "rFonts").AddAfterSelf(new XElement(Rw + "b"));

        // after is the insertion cursor. SonrayaEkle takes it by ref, so each new paragraph lands
        // after the previous one.
        XElement after;
        if (loadTable != null)
        {
            // The new table takes the old table's place in the body.
            loadTable.AddAfterSelf(table);
            loadTable.Remove();
            after = table;
        }
        else
        {
            settlementReportMarker.AddBeforeSelf(table);
            after = table;
        }
        // The applied-load map must stay first, because it is removed by index when no controlled
        // load exists.
        var maps = new List<(byte[] png, string baslik, double width)>
        {
            (IkiBYuzeyPng(res, "Uygulanan Yük p(x,y)", p => p.AppliedPressure, "t/m²", false), "Temele uygulanan yük dağılımı p(x,y)", 13.5),
            (IkiBYuzeyPng(res, "Zemin Reaksiyonu q(x,y)", p => p.BasePressure, "t/m²", false), "Zemin reaksiyonu (temas basıncı) q(x,y) — hesap sonucu", 13.5),
            (IkiBYuzeyPng(res, "Ani Oturma", p => p.ImmediateSettlementCm, "cm", false), "Ani oturma yüzeyi", 13.5),
            (IkiBYuzeyPng(res, "Konsolidasyon Oturması (∞)", p => p.ConsolidationSettlementCm, "cm", false), "Konsolidasyon oturması yüzeyi (nihai)", 13.5),
            (IkiBYuzeyPng(res, "Toplam Oturma (∞)", p => p.TotalSettlementCm, "cm", true), "Toplam oturma yüzeyi (nihai)", 13.5),
            (IkiBKesitPng(res, true), "Toplam oturma — B doğrultusunda kesit", 15.5),
            (IkiBKesitPng(res, false), "Toplam oturma — L doğrultusunda kesit", 15.5)
        };
        if (!controlledLoadAvailable)
            maps.RemoveAt(0);
        foreach ((byte[] png, string baslik, double width) in maps)
        {
            // Each figure is a blank spacer paragraph, the picture, then a "Şekil" caption.
            SonrayaEkle(ref after, Par(string.Empty));
            SonrayaEkle(ref after, ResimParagrafi(belge, png, width));
            SonrayaEkle(ref after, Yazi("Şekil", baslik));
        }
        // The marker and the element SonrakiYazi returns after it are removed once the figures are
        // placed, so a second run will not find this marker again.
        if (settlementReportMarker != null)
        {
            SonrakiYazi(settlementReportMarker)?.Remove();
            settlementReportMarker.Remove();
        }
    }

    private static byte[] IkiBYuzeyPng(TwoDSettlementResult r, string baslik, System.Func<TwoDSettlementPointResult, decimal> sec, string birim, bool kritik)
    {
        System.Drawing.RectangleF kutu;
        // Distinct sorted coordinates define the grid; the counts set the cell size, and the
        // minimums set the drawing origin.
        var xs = r.Points.Select(p => p.X).Distinct().OrderBy(x => x).ToList();
        var ys = r.Points.Select(p => p.Y).Distinct().OrderBy(y => y).ToList();
        double b = (double)(xs.Max() - xs.Min());
        double L = (double)(ys.Max() - ys.Min());
        // A single-column or single-row grid has zero extent, so the foundation size (at least 1
        // m) is used instead to avoid an infinite scale.
        if (b <= 1e-6)
            b = Math.Max(1.0, (double)r.FoundationB);
        if (L <= 1e-6)
            L = Math.Max(1.0, (double)r.FoundationL);
        // Scales the longer side to 1150 px. For b = 20, L = 10 this gives olcek = 57.5, w = 1150,
        // h = 575 and a 1620 × 805 image.
        double olcek = Math.Min(1150.0 / b, 1150.0 / L);
        // PX and PY read kutu, which is assigned below before either is called. PY measures up
        // from the bottom so y increases upward.
        float PX(decimal x) => kutu.Left + (float)(((double)(x - xs.Min())) * olcek);
        float PY(decimal y) => kutu.Bottom - (float)(((double)(y - ys.Min())) * olcek);
        float w = (float)(b * olcek);
        float h = (float)(L * olcek);
        // The extra width and height hold the title, axis labels, colour bar and min/max line.
        int imgW = (int)(w + 470), imgH = (int)(h + 230);
        using var bmp = new System.Drawing.Bitmap(imgW, imgH);
        using var g = System.Drawing.Graphics.FromImage(bmp);
        g.Clear(System.Drawing.Color.White);
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        using var baslikFont = new System.Drawing.Font("Arial", 22, System.Drawing.FontStyle.Bold);
        using var font = new System.Drawing.Font("Arial", 14);
        using var small = new System.Drawing.Font("Arial", 12);
        g.DrawString(OrtakDil.Metin(baslik), baslikFont, System.Drawing.Brushes.Black, 70f, 22f);
        kutu = new System.Drawing.RectangleF(90f, 90f, w, h);
        var degerler = r.Points.Select(sec).ToList();
        var min = degerler.Min();
        var max = degerler.Max();
        // span has a tiny floor so uniform values do not divide by zero; every cell then gets the
        // colour for 0.
        var span = Math.Max(1e-6m, max - min);
        // Each point is drawn as a cell centred on it, one grid spacing wide. This assumes even
        // spacing. The extra 1 px avoids hairline gaps, and the clip trims the half-cells that
        // hang past the box edges.
        float cellW = w / Math.Max(1, xs.Count - 1);
        float cellH = h / Math.Max(1, ys.Count - 1);
        g.SetClip(kutu);
        foreach (var p in r.Points)
        {
            using var brush = new System.Drawing.SolidBrush(ReportHeatColor((double)((sec(p) - min) / span)));
            g.FillRectangle(brush, PX(p.X) - cellW / 2f, PY(p.Y) - cellH / 2f, cellW + 1f, cellH + 1f);
        }
        g.ResetClip();
        g.DrawRectangle(new System.Drawing.Pen(System.Drawing.Color.FromArgb(40, 40, 40), 2f), kutu.X, kutu.Y, kutu.Width, kutu.Height);
        // The critical β line is drawn only on the map flagged kritik, only for raft solutions,
        // and only when the result gives a positive line length.
        if (kritik && (r.RigidCompatibilityUsed || r.FiniteRaftUsed) && r.CriticalLineLengthM > 0m)
        {
            using var pen = new System.Drawing.Pen(System.Drawing.Color.DarkGreen, 5f);
            g.DrawLine(pen, PX(r.CriticalLineStartX), PY(r.CriticalLineStartY), PX(r.CriticalLineEndX), PY(r.CriticalLineEndY));
            g.DrawString(OrtakDil.Metin("kritik β"), small, System.Drawing.Brushes.DarkGreen, PX(r.CriticalLineEndX) + 6f, PY(r.CriticalLineEndY) - 8f);
        }
        g.DrawString("B = " + RF((decimal)b, "0.##") + " m", font, System.Drawing.Brushes.Black, kutu.Left + w / 2f - 50f, kutu.Bottom + 10f);
        var vertical = new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.DirectionVertical);
        g.DrawString("L = " + RF((decimal)L, "0.##") + " m", font, System.Drawing.Brushes.Black, kutu.Left - 34f, kutu.Top + h / 2f - 50f, vertical);
        // The colour bar is at most 700 px tall. Its top row gets 1.0 (max) and it fades to min at
        // the bottom.
        float renkX = kutu.Right + 70f, renkY = kutu.Top, renkH = Math.Min(h, 700f);
        for (int i = 0; i < (int)renkH; i++)
        {
            using var pen = new System.Drawing.Pen(ReportHeatColor(1.0 - (double)i / renkH));
            g.DrawLine(pen, renkX, renkY + i, renkX + 32f, renkY + i);
        }
        g.DrawRectangle(System.Drawing.Pens.DimGray, renkX, renkY, 32f, renkH);
        g.DrawString(RF(max, "0.###") + " " + birim, font, System.Drawing.Brushes.Black, renkX + 42f, renkY - 4f);
        g.DrawString(RF(min, "0.###") + " " + birim, font, System.Drawing.Brushes.Black, renkX + 42f, renkY + renkH - 18f);
        g.DrawString(OrtakDil.Metin($"min = {RF(min, "0.###")} {birim}    max = {RF(max, "0.###")} {birim}"), font, System.Drawing.Brushes.Black, kutu.Left, kutu.Bottom + 48f);
        return Png(bmp);
    }

    private static byte[] IkiBKesitPng(TwoDSettlementResult r, bool boyuncaB)
    {
        var xs = r.Points.Select(p => p.X).Distinct().OrderBy(x => x).ToList();
        var ys = r.Points.Select(p => p.Y).Distinct().OrderBy(y => y).ToList();
        // Picks the grid coordinate nearest the midpoint. For ys 0, 2, 4, 6 the midpoint is 3 and
        // both 2 and 4 are 1 away; the stable OrderBy returns 2.
        decimal orta = boyuncaB
                ? ys.OrderBy(y => Math.Abs(y - (ys.First() + ys.Last()) / 2m)).First()
                : xs.OrderBy(x => Math.Abs(x - (xs.First() + xs.Last()) / 2m)).First();
        // These are the points on that line, ordered along the section direction.
        var hat = r.Points.Where(p => boyuncaB ? p.Y == orta : p.X == orta).OrderBy(p => boyuncaB ? p.X : p.Y).ToList();
        using var bmp = new System.Drawing.Bitmap(1500, 760);
        System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp);
        try
        {
            g.Clear(System.Drawing.Color.White);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            using var title = new System.Drawing.Font("Arial", 21, System.Drawing.FontStyle.Bold);
            using var f = new System.Drawing.Font("Arial", 13);
            g.DrawString(OrtakDil.Metin(boyuncaB ? "B doğrultusunda oturma kesiti (y = " + RF(orta, "0.##") + " m)" : "L doğrultusunda oturma kesiti (x = " + RF(orta, "0.##") + " m)"), title, System.Drawing.Brushes.Black, 60f, 20f);
            // With fewer than two points no curve can be drawn, so the image holds only the title.
            if (hat.Count < 2)
                return Png(bmp);
            var plot = new System.Drawing.RectangleF(120f, 90f, 1040f, 560f);
            decimal s0 = boyuncaB ? hat[0].X : hat[0].Y;
            decimal s1 = boyuncaB ? hat[hat.Count - 1].X : hat[hat.Count - 1].Y;
            // The largest of all three series sets the scale, with a floor of 0.1 cm.
            decimal m = Math.Max(0.1m, hat.Max(p => Math.Max(p.TotalSettlementCm, Math.Max(p.ImmediateSettlementCm, p.ConsolidationSettlementCm))));
            // Adds 15 % headroom and rounds up to the next 0.5. For m = 2.3: 2.3 × 1.15 × 2 =
            // 5.29, which rounds up to 6, giving ust = 3.0.
            double ust = Math.Ceiling((double)m * 1.15 * 2.0) / 2.0;

            // Maps the section position linearly from the first point (left edge) to the last
            // (right edge).
            float PX(decimal konum) => plot.Left + (float)((double)((konum - s0) / (s1 - s0)) * plot.Width);

            void Line(System.Func<TwoDSettlementPointResult, decimal> deger, System.Drawing.Pen pen)
            {
                // Settlement is plotted downward: 0 is at the plot top and ust at the bottom.
                var noktalar = hat
                    .Select(q => new System.Drawing.PointF(PX(boyuncaB ? q.X : q.Y), plot.Top + (float)((double)deger(q) / ust) * plot.Height))
                    .ToArray();
                g.DrawLines(pen, noktalar);
            }

            g.DrawRectangle(System.Drawing.Pens.Black, plot.X, plot.Y, plot.Width, plot.Height);
            // The y labels run from 0 at the top to ust at the bottom, matching the downward plot.
            for (int i = 0; i <= 5; i++)
            {
                double y = ust * i / 5;
                float py = plot.Top + (float)(i / 5.0) * plot.Height;
                g.DrawLine(System.Drawing.Pens.Gainsboro, plot.Left, py, plot.Right, py);
                g.DrawString(RF(y, "0.##"), f, System.Drawing.Brushes.Black, plot.Left - 60f, py - 9f);
            }
            for (int i = 0; i <= 5; i++)
            {
                // There are five equal intervals between the first and last positions on the line.
                decimal s = s0 + (s1 - s0) * i / 5m;
                float px = PX(s);
                g.DrawLine(System.Drawing.Pens.Gainsboro, px, plot.Top, px, plot.Bottom);
                g.DrawString(RF(s, "0.#"), f, System.Drawing.Brushes.Black, px - 14f, plot.Bottom + 8f);
            }
            g.DrawString(OrtakDil.Metin("Oturma (cm)"), f, System.Drawing.Brushes.Black, 10f, 60f);
            g.DrawString(OrtakDil.Metin(boyuncaB ? "x (m)" : "y (m)"), f, System.Drawing.Brushes.Black, plot.Right - 40f, plot.Bottom + 34f);
            using var tp = new System.Drawing.Pen(System.Drawing.Color.FromArgb(190, 45, 45), 4f);
            using var ip = new System.Drawing.Pen(System.Drawing.Color.FromArgb(55, 105, 170), 2.5f) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash };
            using var kp = new System.Drawing.Pen(System.Drawing.Color.FromArgb(60, 140, 80), 2.5f) { DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot };
            Line(q => q.ImmediateSettlementCm, ip);
            Line(q => q.ConsolidationSettlementCm, kp);
            // Total is drawn last so its thicker line lies on top of the two components.
            Line(q => q.TotalSettlementCm, tp);
            float lx = plot.Right + 30f;
            g.DrawLine(tp, lx, 120f, lx + 40f, 120f); g.DrawString(OrtakDil.Metin("Toplam (∞)"), f, System.Drawing.Brushes.Black, lx + 48f, 111f);
            g.DrawLine(ip, lx, 155f, lx + 40f, 155f); g.DrawString(OrtakDil.Metin("Ani"), f, System.Drawing.Brushes.Black, lx + 48f, 146f);
            g.DrawLine(kp, lx, 190f, lx + 40f, 190f); g.DrawString(OrtakDil.Metin("Konsolidasyon (∞)"), f, System.Drawing.Brushes.Black, lx + 48f, 181f);
            decimal topmax = hat.Max(q => q.TotalSettlementCm), topmin = hat.Min(q => q.TotalSettlementCm);
            g.DrawString(OrtakDil.Metin($"Toplam: min {RF(topmin, "0.###")} · max {RF(topmax, "0.###")} cm"), f, System.Drawing.Brushes.Black, lx, 240f);
            return Png(bmp);
        }
        finally
        {
            // g is created without using, so it is disposed here on both the early return and the
            // normal return.
            g?.Dispose();
        }
    }

}
