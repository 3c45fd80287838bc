/*
 * Draws a liquefaction cross-section from results already stored on the project's boreholes. The
 * constructor lists every borehole as checked. Each check change runs Yenile, which rebuilds the
 * columns, recomputes the section fingerprint, updates the status line and asks the chart to
 * repaint. Painting reads only _columns. BuildColumns and SptDerinligi are static, so they can
 * build the same columns without a form.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using BrireVio.Models;
using QuadeLin.Ortak;

namespace BrireVio;

/// <summary>
/// Sıvılaşma risk haritası: seçili sondajlar kesit mesafesine göre yan yana dizilir; her sondajın
/// tabakaları, sıvılaşan SPT derinlikleri ve LPI sınıfı gösterilir. Sonuçlar "Hesapları Güncelle"
/// ile sondajlara yazılmış değerlerdir; form projeyi değiştirmez. Kesit parmak izi
/// (<see cref="LiquefactionSectionFingerprint"/>) seçilen sondajların girdisini tanımlar.
/// </summary>
internal sealed class LiquefactionSectionForm : Form
{
    /// <summary>Kesitteki bir sondaj sütunu.</summary>
    internal sealed record Column(
        string Name,
        decimal SectionDistance,
        decimal Depth,
        bool Calculated,
        IReadOnlyList<(decimal Top, decimal Bottom, string SoilCode)> Layers,
        IReadOnlyList<decimal> LiquefyingDepths,
        decimal Lpi,
        string LpiClass);

    private readonly ProjectData _project;
    private readonly CheckedListBox _boreholes = new() { Dock = DockStyle.Left, Width = 190, CheckOnClick = true };
    private readonly Panel _chart = new() { Dock = DockStyle.Fill, BackColor = Color.White };
    private readonly Label _status = new() { Dock = DockStyle.Bottom, Height = 40 };
    /// <summary>
    /// Replaced as a whole on each refresh; the Paint handler and Columns always see the last
    /// completed build.
    /// </summary>
    private List<Column> _columns = new();

    /// <summary>
    /// Used both as the window-title key and as an input to the fingerprint.
    /// </summary>
    internal const string SectionName = "Sıvılaşma Risk Haritası";

    /// <summary>Son çizilen kesitin parmak izi.</summary>
    internal string Fingerprint { get; private set; } = string.Empty;

    internal IReadOnlyList<Column> Columns => _columns;

    internal LiquefactionSectionForm(ProjectData project)
    {
        _project = project ?? throw new ArgumentNullException(nameof(project));
        Text = OrtakDil.Metin(SectionName);
        ClientSize = new Size(1100, 680);
        StartPosition = FormStartPosition.CenterParent;
        // DoubleBuffered is protected on Panel, so it is set through reflection to keep the chart
        // from flickering on repaint.
        typeof(Panel).GetProperty("DoubleBuffered", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)?.SetValue(_chart, true);
        // Docking is laid out starting from the last-added control. The status bar and the list
        // therefore take their edges before the chart fills what is left.
        Controls.Add(_chart);
        Controls.Add(_boreholes);
        Controls.Add(_status);
        foreach (var b in project.Boreholes) _boreholes.Items.Add(b.Name, true);
        // ItemCheck fires before CheckedItems reflects the new state, so the refresh is posted to
        // run after the change has been applied.
        _boreholes.ItemCheck += (_, _) => BeginInvoke(new Action(Yenile));
        _chart.Paint += (_, e) => Ciz(e.Graphics, _chart.ClientRectangle);
        // Repaints the whole chart on resize, because every coordinate is scaled to the panel
        // size.
        _chart.Resize += (_, _) => _chart.Invalidate();
        Yenile();
    }

    private void Yenile()
    {
        // Selection is passed on by display name, which is the borehole name added in the
        // constructor.
        var secili = _boreholes.CheckedItems.Cast<object>().Select(o => o.ToString() ?? string.Empty).ToList();
        _columns = BuildColumns(_project, secili);
        Fingerprint = LiquefactionSectionFingerprint.Compute(_project, SectionName, secili);
        int hesapsiz = _columns.Count(c => !c.Calculated);
        // Only the first 12 characters of the fingerprint are shown. The second line appears only
        // when some selected borehole has no calculated result.
        _status.Text = OrtakDil.K("{0} sondaj · {1} sıvılaşan SPT · parmak izi {2} ({3})",
                           _columns.Count, _columns.Sum(c => c.LiquefyingDepths.Count),
                           Fingerprint.Length > 12 ? Fingerprint.Substring(0, 12) : Fingerprint, LiquefactionSectionFingerprint.Algoritma)
                       + (hesapsiz > 0 ? Environment.NewLine + OrtakDil.K("{0} sondajda hesap yapılmamış: önce Hesapları Güncelle çalıştırılmalı.", hesapsiz) : string.Empty);
        _chart.Invalidate();
    }

    /// <summary>
    /// Seçilen sondajların (adlar büyük/küçük harf duyarsız, bilinmeyenler atlanır) kesit
    /// mesafesine, sonra ada göre dizilmiş sütunları.
    /// </summary>
    internal static List<Column> BuildColumns(ProjectData project, IEnumerable<string> boreholeNames)
    {
        // Names match without regard to case. A null sequence gives an empty set and so no
        // columns. Boreholes that share a selected name are all included.
        var adlar = new HashSet<string>(boreholeNames ?? Enumerable.Empty<string>(), StringComparer.OrdinalIgnoreCase);
        return project.Boreholes
            .Where(b => adlar.Contains(b.Name))
            .OrderBy(b => b.SectionDistance)
            .ThenBy(b => b.Name, StringComparer.OrdinalIgnoreCase)
            .Select(b => new Column(
                b.Name,
                b.SectionDistance,
                b.Depth,
                b.AnalysisResult.Calculated,
                b.Layers.OrderBy(l => l.TopElevation).Select(l => (l.TopElevation, l.BottomElevation, l.SoilCode ?? string.Empty)).ToList(),
                b.AnalysisResult.LiquefyingSptNames.Select(SptDerinligi).Where(d => d.HasValue).Select(d => d!.Value).ToList(),
                b.AnalysisResult.LiquefactionPotentialIndex,
                b.AnalysisResult.LiquefactionPotentialClass))
            .ToList();
    }

    /// <summary>"SPT-3 (4,5 m)" → 4.5; derinlik yazmayan ad null.</summary>
    internal static decimal? SptDerinligi(string ad)
    {
        // Takes the first parenthesised number followed by "m". "SPT-3 (4,5 m)" captures "4,5",
        // which becomes "4.5" and parses to 4.5. Names without that pattern give null and are
        // dropped by BuildColumns.
        var m = Regex.Match(ad ?? string.Empty, @"\(([-+]?\d+(?:[.,]\d+)?)\s*m\)");
        if (!m.Success) return null;
        return decimal.TryParse(m.Groups[1].Value.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : null;
    }

    private void Ciz(Graphics g, Rectangle alan)
    {
        g.Clear(Color.White);
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        if (_columns.Count == 0)
        {
            g.DrawString(OrtakDil.Metin("Kesit için sondaj seçin."), Font, Brushes.Gray, 20, 20);
            return;
        }
        float sol = 60, ust = 50, alt = 40;
        float genislik = Math.Max(50, alan.Width - sol - 30);
        float yukseklik = Math.Max(50, alan.Height - ust - alt);
        // The depth scale is at least 1 m, so Y never divides by zero when all depths are zero.
        decimal enDerin = Math.Max(1m, _columns.Max(c => c.Depth));
        float adim = genislik / _columns.Count;
        // Maps depth linearly to pixels. With ust 50, yukseklik 500 and enDerin 20, a depth of 5 m
        // gives 50 + 0.25·500 = 175.
        float Y(decimal d) => ust + (float)(d / enDerin) * yukseklik;
        using var cerceve = new Pen(Color.DimGray, 1f);
        using var yazi = new Font(Font.FontFamily, 8f);
        // Six labels from 0 to the deepest borehole in fifths: for 20 m they read 0, 4, 8, 12, 16
        // and 20.
        for (int i = 0; i <= 5; i++)
        {
            decimal d = enDerin * i / 5m;
            g.DrawString($"{d:0.#} m", yazi, Brushes.DimGray, 6, Y(d) - 7);
        }
        for (int i = 0; i < _columns.Count; i++)
        {
            var c = _columns[i];
            // Each column gets an equal slot; the bar spans 30% to 70% of it, leaving room for the
            // liquefaction dots on its right.
            float x = sol + i * adim + adim * 0.3f, w = adim * 0.4f;
            int renk = 0;
            foreach (var (top, bottom, kod) in c.Layers)
            {
                // Layer colours simply alternate in depth order; they do not encode the soil type,
                // which is written as text.
                using var firca = new SolidBrush(renk++ % 2 == 0 ? Color.FromArgb(226, 214, 186) : Color.FromArgb(196, 205, 214));
                // Layer heights are at least 1 px, so thin or inverted layers still show.
                g.FillRectangle(firca, x, Y(top), w, Math.Max(1f, Y(bottom) - Y(top)));
                g.DrawRectangle(cerceve, x, Y(top), w, Math.Max(1f, Y(bottom) - Y(top)));
                g.DrawString(kod, yazi, Brushes.Black, x + 2, Y(top) + 2);
            }
            foreach (var d in c.LiquefyingDepths)
                g.FillEllipse(Brushes.Firebrick, x + w + 4, Y(d) - 5, 10, 10);
            g.DrawString(c.Name, Font, Brushes.Black, x, ust - 38);
            g.DrawString(c.Calculated ? $"LPI={c.Lpi:0.##} ({c.LpiClass})" : OrtakDil.Metin("Hesaplanmadı"), yazi,
                c.Calculated ? Brushes.Black : Brushes.Firebrick, x, ust - 22);
        }
    }
}
