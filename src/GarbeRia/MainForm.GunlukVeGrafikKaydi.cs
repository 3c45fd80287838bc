/*
 * Draws chart bitmaps with GDI+, keeps a translatable activity log, and handles the clear and save
 * buttons of the main form. Both chart builders paint onto a white canvas, share the DrawChart
 * axis helper, scale every curve to common maxima and add a colour legend. Log entries are stored
 * untranslated in logEntries and passed through Lang.T only when shown, so RefreshLog can redraw
 * them in the current language. Saving picks the selected result series, suggests a file name,
 * asks for a path, then writes and reports success or failure.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dialogs;

namespace GarbeRia;

public partial class MainForm : Form
{
    /// <summary>
    /// Plots each curve with Samples on X and PrimaryPick offsets on Y, all on shared axes; the
    /// pre-step curve is included only when showPreStep is true.
    /// </summary>
    private Bitmap CreateThreeSeriesChart(
        SeismicRecord c,
        SeismicRecord p,
        SeismicRecord userCurves,
        bool showPreStep)
    {
        // The caller owns the returned bitmap; margins of 86 px left and 48 px top leave room for
        // axis labels, title and legend.
        var bitmap = new Bitmap(1200, 430);
        using var graphics = Graphics.FromImage(bitmap);
        graphics.Clear(Color.White);
        var r = new Rectangle(86, 48, 1080, 310);
        using var title = new Font("Segoe UI", 11, FontStyle.Bold);
        using var axis = new Font("Segoe UI", 8);
        graphics.DrawString(Lang.T("Spektrum data porwew"), title, Brushes.Black, r.Left, 12);
        var curves = new List<(SeismicRecord Curve, Color Color, string Label)>
        {
            (c, Color.RoyalBlue, "ASIC design")
        };
        if (showPreStep)
        {
            curves.Add((p, Color.SeaGreen, "Pre-StepInfo design"));
        }

        curves.Add((userCurves, Color.DarkOrange, "User spectrum"));
        // If every curve has no samples, DefaultIfEmpty makes maxT equal 1.
        double maxT = curves.Where(item => item.Curve.Samples.Count > 0)
            .Select(item => item.Curve.Samples.Max()).DefaultIfEmpty(1).Max();
        // Adds 8% headroom, so a peak offset of 2.5 gives maxY 2.7; the 1e-6 floor keeps maxY
        // positive when all offsets are zero or negative.
        double maxY = Math.Max(1e-6, curves.Where(item => item.Curve.PrimaryPick.GetOffsets().Count > 0).Select(item => item.Curve.PrimaryPick.GetOffsets().Max()).DefaultIfEmpty(1).Max() * 1.08);
        DrawChart(graphics, r, "Perio", "Data porwew", 0, maxT, 0, maxY, 8, 7, 8f, double.NaN);
        foreach (var item in curves)
        {
            var s = item.Curve.PrimaryPick.GetOffsets();
            // Using the shorter length keeps index i valid in both lists; fewer than two points
            // cannot make a line.
            int n = Math.Min(item.Curve.Samples.Count, s.Count);
            if (n < 2)
            {
                continue;
            }

            // Integer division thins long curves: n = 5400 gives step 3 and about 1800 points,
            // while any n below 3600 gives step 1.
            int step = Math.Max(1, n / 1800);
            var points = new List<PointF>();
            for (int i = 0; i < n; i += step)
            {
                float x = (float)(r.Left + item.Curve.Samples[i] / maxT * r.Width);
                // Screen y grows downward, so the value is subtracted from r.Bottom and maxY lands
                // on r.Top.
                float y = (float)(r.Bottom - s[i] / maxY * r.Height);
                points.Add(new PointF(x, y));
            }

            if (points.Count < 2)
            {
                continue;
            }

            // The user curve is matched by its label to get the thicker pen.
            using var pen = new Pen(item.Color, item.Label == "User spectrum" ? 1.8f : 1.15f);
            graphics.DrawLines(pen, points.ToArray());
        }

        // Each legend entry advances by its translated label width plus 42 px, starting 390 px
        // left of the plot's right edge.
        float legendX = r.Right - 390;
        foreach (var item in curves)
        {
            using var brush = new SolidBrush(item.Color);
            graphics.FillRectangle(brush, legendX, 15, 12, 12);
            graphics.DrawString(Lang.T(item.Label), axis, Brushes.DimGray, legendX + 16, 12);
            legendX += graphics.MeasureString(Lang.T(item.Label), axis).Width + 42;
        }

        return bitmap;
    }

    /// <summary>
    /// Uses a fixed X range of 0 to 4; preBeta may be null, but pga is read unconditionally.
    /// </summary>
    private Bitmap CreateResultChart(AnalysisResult2 pga, AnalysisResult2 preBeta)
    {
        var bitmap = new Bitmap(1200, 600);
        using var graphics = Graphics.FromImage(bitmap);
        graphics.Clear(Color.White);
        var r = new Rectangle(86, 55, 1080, 455);
        using var title = new Font("Segoe UI", 11, FontStyle.Bold);
        using var axis = new Font("Segoe UI", 8);
        graphics.DrawString(Lang.T("PGA porwewi we beta talga gora"), title, Brushes.Black, r.Left, 14);
        // The Y scale spans all three pga series and the preBeta amplitudes, then gets 8% headroom
        // with a 0.1 floor, so a peak of 1.0 gives 1.08.
        double maxY = Math.Max(pga.Frequencies.DefaultIfEmpty(0).Max(), pga.Depths.DefaultIfEmpty(0).Max());
        maxY = Math.Max(maxY, pga.Amplitudes.DefaultIfEmpty(0).Max());
        if (preBeta is not null)
        {
            maxY = Math.Max(maxY, preBeta.Amplitudes.DefaultIfEmpty(0).Max());
        }

        maxY = Math.Max(0.1, maxY * 1.08);
        DrawChart(graphics, r, "Perio", "PGA / beta", 0, 4, 0, maxY, 7, 7, 8f, 0.25);
        DrawCurve(graphics, r, pga.Samples, pga.Frequencies, 4, maxY, Color.Red, 2.5f, false);
        DrawCurve(graphics, r, pga.Samples, pga.Depths, 4, maxY, Color.RoyalBlue, 1.2f, false);
        // This scaleFactor test is repeated before the legend entry, so the green curve and its
        // legend item appear together.
        if (preBeta is not null && Math.Abs(scaleFactor - 1) > 1e-9)
        {
            DrawCurve(graphics, r, preBeta.Samples, preBeta.Amplitudes, 4, maxY, Color.SeaGreen, 1.4f, false);
        }

        // Drawn last so it sits on top of the other curves.
        DrawCurve(graphics, r, pga.Samples, pga.Amplitudes, 4, maxY, Color.DarkOrange, 2.0f, false);
        var legend = new List<(Color Color, string Label)>
        {
            (Color.Red, "PGA yer harekedi"),
            (Color.RoyalBlue, "Spektrum ordinatlary A(T)")
        };
        if (preBeta is not null && Math.Abs(scaleFactor - 1) > 1e-9)
        {
            legend.Add((Color.SeaGreen, "Deslapky beta"));
        }

        legend.Add((Color.DarkOrange, "Yopulgyly beta"));
        float legendX = r.Left;
        foreach (var item in legend)
        {
            using var brush = new SolidBrush(item.Color);
            graphics.FillRectangle(brush, legendX, 36, 12, 12);
            graphics.DrawString(Lang.T(item.Label), axis, Brushes.DimGray, legendX + 16, 33);
            legendX += graphics.MeasureString(Lang.T(item.Label), axis).Width + 42;
        }

        return bitmap;
    }

    /// <summary>
    /// Encodes in memory and returns the bytes; the bitmap is not disposed here.
    /// </summary>
    private static byte[] EncodeBitmapToPng(Bitmap bitmap)
    {
        using var memory = new MemoryStream();
        bitmap.Save(memory, System.Drawing.Imaging.ImageFormat.Png);
        return memory.ToArray();
    }

    /// <summary>
    /// The raw pair is stored so RefreshLog can translate it again later; the box shows it as
    /// "[source] message".
    /// </summary>
    private void AppendLogEntry(string source, string message)
    {
        logEntries.Add((source, message));
        PrintSheetNotesBox.AppendText($"[{Lang.T(source)}] {Lang.T(message)}{Environment.NewLine}");
    }

    /// <summary>
    /// Rebuilds the notes box from logEntries in insertion order.
    /// </summary>
    private void RefreshLog()
    {
        PrintSheetNotesBox.Clear();
        foreach ((string source, string message) in logEntries)
        {
            PrintSheetNotesBox.AppendText($"[{Lang.T(source)}] {Lang.T(message)}{Environment.NewLine}");
        }
    }

    /// <summary>
    /// Status lines are not stored anywhere, so RefreshLog cannot rebuild them.
    /// </summary>
    private void AppendStatus(string message)
    {
        PrintSheetWarningsBox.AppendText(Lang.T(message) + Environment.NewLine);
    }

    /// <summary>
    /// Clears the list as well as the box so a later RefreshLog does not bring entries back.
    /// </summary>
    private void OnClearLogClick(
        object? sender,
        EventArgs e)
    {
        logEntries.Clear();
        PrintSheetNotesBox.Clear();
    }

    private void OnClearStatusClick(object? sender, EventArgs e)
    {
        PrintSheetWarningsBox.Clear();
    }

    private void OnSaveChartClick(object? sender, EventArgs e)
    {
        var current = SelectResultSeries();
        // With no series selected, an error is shown and no dialog opens.
        if (current is null)
        {
            ShowError(
                "Ady:" + Environment.NewLine +
                "btnSaveReport_Click" + Environment.NewLine +
                Environment.NewLine +
                "Günüň:" + Environment.NewLine +
                "Käşirtmek üçin ilki belgiňi saýlaň.");
            return;
        }

        // The suggested path is a folder named after the sanitized First.Name. A Title not
        // starting with "USER" gives "USER-" plus Beta, so 0.25 yields "USER-0.25.zip". Otherwise
        // the name is "IñA" or "ALA", with "-intensity-1.5" added when scaleFactor is 1.5.
        string dir = SanitizeFileName2(current.First.Name);
        PdfSaveDialog.FileName = !current.Title.StartsWith("USER", StringComparison.OrdinalIgnoreCase)
            ? dir + "\\USER-" + current.Beta.ToString("0.###", CultureInfo.InvariantCulture) + ".zip"
            : dir + "\\" + (current.Title.Contains("IñA", StringComparison.OrdinalIgnoreCase) ? "IñA" : "ALA") +
              (scaleFactor > 1.000001
                  ? "-intensity-" + scaleFactor.ToString("0.###", CultureInfo.InvariantCulture)
                  : "") + ".zip";
        // Cancelling returns before anything is written.
        if (PdfSaveDialog.ShowDialog(this) != DialogResult.OK)
        {
            return;
        }

        // Any exception from writing is shown in an error dialog, and the status label is updated
        // only on success.
        try
        {
            WriteAccelerationFile(PdfSaveDialog.FileName, current.Second);
            statusLabel.Text = Lang.T("Hasabat arhiwi ýazyldy.");
            MessageDialogs.ShowMessage(
                this,
                Lang.T("Hasabat arhiwi" + Environment.NewLine + Environment.NewLine +
                "ZIP faýlynda göwher çyzgylary, praktiki aragatnaşyk çyzgysy, doly beta-T harytlary, PGA/beta grafigi we hasabat saklanyldy." +
                Environment.NewLine + Environment.NewLine +
                "Faýl:" + Environment.NewLine + PdfSaveDialog.FileName),
                Lang.T("Maglumat"),
                MessageBoxButtons.OK,
                MessageBoxIcon.Information);
        }
        catch (Exception exception)
        {
            MessageDialogs.ShowMessage(
                this,
                Lang.T("Arhiwi ýazyp bolmady:" + Environment.NewLine + exception.Message),
                Lang.T("Maglumat"),
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
        }
    }
}
