/*
 * Builds a target response spectrum as a list of period and spectral-acceleration pairs, either
 * computed from mapped accelerations, a soil class and a damping ratio, or read from a text file.
 * Every input path ends in _definition. RecalculateDesign, the browse handler, the source switch
 * and the constructor replace it, FillPointsGrid copies it into the grid, and the plot panel's
 * Paint handler draws it. The constructor must hold _isLoading while it seeds the controls,
 * because their change events would otherwise recalculate before the chosen source is known.
 * Apply_Click closes with OK only for a curve of at least two matching points, and callers read
 * the result through Definition.
 */
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Globalization;
using Dialogs;
using QuadeLin.Ortak;

namespace GarbeRia;

public class TargetSpectrumForm : Form
{
    private const string UiFontName = "Segoe UI";

    /// <summary>
    /// The last curve read from a file or restored from a saved file-based definition. It is kept
    /// apart from _definition so that switching back to the file option brings it back after a
    /// design recalculation has replaced _definition.
    /// </summary>
    private TargetSpectrumDefinition? _fileDefinition;
    /// <summary>
    /// True while the constructor seeds the controls. Every change handler returns early while it
    /// is set.
    /// </summary>
    private bool _isLoading;

    private System.ComponentModel.IContainer? components;
    private SplitContainer _mainSplit;
    private SplitContainer _rightSplit;
    private Panel _settingsPanel;
    private Panel _buttonPanel;
    private Panel _summaryPanel;
    private Panel _plotPanel;
    private GroupBox _sourceGroup;
    private GroupBox _designGroup;
    private GroupBox _fileGroup;
    private RadioButton _designOption;
    private RadioButton _fileOption;
    private Label _sdsMethodLabel;
    private Label _dampingLabel;
    private Label _ssLabel;
    private Label _s1Label;
    private Label _soilLabel;
    private Label _fsLabel;
    private Label _f1Label;
    private Label _sdsLabel;
    private Label _sd1Label;
    private Label _taLabel;
    private Label _tbLabel;
    private Label _tlLabel;
    private Label _fileNoteLabel;
    private Label _summaryLabel;
    private ComboBox _sdsMethodComboBox;
    private ComboBox _dampingComboBox;
    private ComboBox _soilComboBox;
    private NumericUpDown _ssNumeric;
    private NumericUpDown _s1Numeric;
    private TextBox _fsTextBox;
    private TextBox _f1TextBox;
    private TextBox _sdsTextBox;
    private TextBox _sd1TextBox;
    private TextBox _taTextBox;
    private TextBox _tbTextBox;
    private TextBox _tlTextBox;
    private TextBox _sourceFileTextBox;
    private Button _browseButton;
    private Button _applyButton;
    private Button _cancelButton;
    private DataGridView _pointsGrid;
    private DataGridViewTextBoxColumn _periodColumn;
    private DataGridViewTextBoxColumn _saColumn;
    private OpenFileDialog _dataFileDialog;

    /// <summary>
    /// Culture for every number shown on screen. ReadDamping parses with the invariant culture
    /// instead.
    /// </summary>
    private static CultureInfo FormatCulture() => Lang.NumberCulture;

    /// <summary>
    /// Returns the live field, not a copy; read it after the dialog has closed with OK.
    /// </summary>
    public TargetSpectrumDefinition Definition => _definition;

    /// <summary>
    /// The curve shown in the grid and plot. Sources replace it as a whole; only damping updates
    /// write into it in place.
    /// </summary>
    private TargetSpectrumDefinition _definition = new();
    public TargetSpectrumForm(TargetSpectrumDefinition? existing = null)
    {
        InitializeComponent();
        // Seeding these defaults raises ValueChanged, TextChanged, SelectedIndexChanged and
        // CheckedChanged; the flag keeps those handlers from running with half-set inputs.
        _isLoading = true;
        _sdsMethodComboBox.SelectedIndex = 0;
        _dampingComboBox.Text = "%5";
        _ssNumeric.Value = 1m;
        _s1Numeric.Value = 0.300m;
        _soilComboBox.SelectedItem = "ZC";
        _designOption.Checked = true;

        if (existing != null) ApplyDefinition(existing);
        _isLoading = false;
        // Runs here because SourceOption_CheckedChanged skipped this call while _isLoading was
        // set.
        UpdateSourcePanels();
        if (_designOption.Checked) RecalculateDesign();
        else if (_fileDefinition != null)
        {
            // A clone, so later damping writes into _definition leave the restored file curve
            // untouched.
            _definition = Clone(_fileDefinition);
            FillPointsGrid();
            UpdateSummaryAndRepaint();
            _plotPanel.Invalidate();
        }
        Lang.Register(this);
    }
    /// <summary>
    /// Sources that start with either design prefix are treated as computed: the inputs are
    /// restored and a copy is stored, but the constructor then recomputes the curve from those
    /// inputs. Any other source is treated as a file curve. A soil class missing from the combo
    /// list leaves the default selected.
    /// </summary>
    private void ApplyDefinition(TargetSpectrumDefinition definition)
    {
        TargetSpectrumDefinition copy = Clone(definition);
        _dampingComboBox.Text = definition.DampingPercent.ToString("0.#", FormatCulture());
        if (definition.Source.StartsWith("TBDY-2018", StringComparison.OrdinalIgnoreCase) ||
            definition.Source.StartsWith("ASCE/ExampleDesign", StringComparison.OrdinalIgnoreCase))
        {
            _designOption.Checked = true;
            _fileOption.Checked = false;
            // NumericUpDown.Value throws outside Minimum..Maximum (0 to 5 here), so saved values
            // are clamped first.
            _ssNumeric.Value = Clamp((decimal)definition.MappedShortAcceleration, _ssNumeric.Minimum, _ssNumeric.Maximum);
            _s1Numeric.Value = Clamp((decimal)definition.MappedOneSecondAcceleration, _s1Numeric.Minimum, _s1Numeric.Maximum);
            if (_soilComboBox.Items.Contains(definition.SoilClass)) _soilComboBox.SelectedItem = definition.SoilClass;
            _definition = copy;
            return;
        }
        _designOption.Checked = false;
        _fileOption.Checked = true;
        _fileDefinition = copy;
        _definition = Clone(copy);
        // Strips the file prefix that BrowseSourceButton_Click adds, so the box shows only the
        // file name, not the full path the browse handler shows.
        _sourceFileTextBox.Text = definition.Source.StartsWith("ASCE7-22 dosyasından: ", StringComparison.OrdinalIgnoreCase)
            ? definition.Source.Substring("ASCE7-22 dosyasından: ".Length).Trim() : definition.Source;
    }
    /// <summary>
    /// Creates new Periods and SpectralAccelerations lists, so the copy's points can change without
    /// altering the source's lists.
    /// </summary>
    private static TargetSpectrumDefinition Clone(TargetSpectrumDefinition source) => new()
    {
        Source = source.Source, DampingPercent = source.DampingPercent,
        MappedShortAcceleration = source.MappedShortAcceleration, MappedOneSecondAcceleration = source.MappedOneSecondAcceleration,
        SoilClass = source.SoilClass,
        ShortPeriodSiteFactor = source.ShortPeriodSiteFactor, LongPeriodSiteFactor = source.LongPeriodSiteFactor,
        DesignShortAcceleration = source.DesignShortAcceleration, DesignOneSecondAcceleration = source.DesignOneSecondAcceleration,
        PlateauStartPeriod = source.PlateauStartPeriod, PlateauEndPeriod = source.PlateauEndPeriod, LongPeriodTransition = source.LongPeriodTransition,
        Periods = new(source.Periods), SpectralAccelerations = new(source.SpectralAccelerations)
    };
    private static decimal Clamp(decimal value, decimal min, decimal max) => Math.Min(max, Math.Max(min, value));
    /// <summary>
    /// Shared by the damping text, Ss, S1 and soil controls. In file mode changes are ignored, so
    /// damping typed there is read only on apply, on a source switch or on loading a file.
    /// </summary>
    private void DesignInput_Changed(object? sender, EventArgs e)
    {
        if (_isLoading || !_designOption.Checked) return;
        RecalculateDesign();
    }
    /// <summary>
    /// Wired to both radio buttons, so one switch can call it for each button.
    /// </summary>
    private void SourceOption_CheckedChanged(object? sender, EventArgs e)
    {
        if (_isLoading) return;
        UpdateSourcePanels();
        if (_designOption.Checked) { RecalculateDesign(); return; }
        // Restores the file curve by sharing the instance rather than cloning it, so this damping
        // write and later ones also land in _fileDefinition.
        if (_fileDefinition != null)
        {
            _fileDefinition.DampingPercent = ReadDamping();
            _definition = _fileDefinition;
            FillPointsGrid();
            UpdateSummaryAndRepaint();
            return;
        }
        // With no file loaded, this point-less definition makes Apply_Click refuse and
        // DrawSpectrum show its no-data message.
        _definition = new TargetSpectrumDefinition { Source = "Dosya seçilmedi", DampingPercent = ReadDamping(), LongPeriodTransition = 6 };
        ClearPointsGrid();
        _summaryLabel.Text = Lang.Translate("Dosya seçilmedi.");
        _plotPanel.Invalidate();
    }
    private void UpdateSourcePanels()
    {
        bool design = _designOption.Checked;
        _designGroup.Enabled = design;
        _fileGroup.Enabled = !design;
        _summaryLabel.Text = Lang.Translate(design ? "Aktif yöntem: ASCE 7-22 / ASCE Design Tool" : "Aktif yöntem: Dosyadan tasarım spektrumu");
    }
    /// <summary>
    /// Computes site factors from the soil tables, then SDS, SD1 and the corner periods. It samples
    /// ordinates every 0.01 s up to 10 s through the damping adjustment and fills the read-only
    /// boxes, summary, grid and plot.
    /// </summary>
    private void RecalculateDesign()
    {
        string soilClass = _soilComboBox.Text.Trim();
        double ss = (double)_ssNumeric.Value;
        double s1 = (double)_s1Numeric.Value;
        double damping = ReadDamping();

        // ZL has no site-factor table, and Fs would throw for it. This branch stores a definition
        // with no points instead, which Apply_Click rejects.
        if (soilClass == "ZL")
        {
            _definition = new TargetSpectrumDefinition { Source = "ASCE/ExampleDesign Sa(g)", DampingPercent = damping, MappedShortAcceleration = ss, MappedOneSecondAcceleration = s1, SoilClass = soilClass, LongPeriodTransition = 6 };
            ClearPointsGrid();
            _fsTextBox.Text = "-";
            _f1TextBox.Text = "-";
            _sdsTextBox.Text = "-";
            _sd1TextBox.Text = "-";
            _taTextBox.Text = "-";
            _tbTextBox.Text = "-";
            _tlTextBox.Text = "-";
            _summaryLabel.Text = Lang.Translate("TL gereği ZL tipi zemin için kayan noktalı spektrum tasarımı yapılmamıştır. Ortalama kayma dalga hızına göre ayrı jeoteknik araştırma/zemin raporu gerekir.");
            _plotPanel.Invalidate();
            return;
        }

        // Fs and F1Factor throw for any soil class outside their tables. Of the combo items, only
        // ZL lacks a table, and it is diverted above.
        double fs = Fs(soilClass, ss);
        double f1 = F1Factor(soilClass, s1);
        double sds = ss * fs;
        double sd1 = s1 * f1;
        // Worked example with the defaults (Ss=1, S1=0.3, ZC): Fs=1.2, F1=1.5, SDS=1.2, SD1=0.45,
        // Ta=0.2·0.45/1.2=0.075 s and Tb=0.45/1.2=0.375 s. A zero Ss gives SDS=0, so both corners
        // fall back to 0 rather than dividing by zero.
        double ta = sds > 0 ? Math.Round(0.2 * sd1 / sds, 3, MidpointRounding.AwayFromZero) : 0;
        double tb = sds > 0 ? Math.Round(sd1 / sds, 3, MidpointRounding.AwayFromZero) : 0;
        // Keyed by period, the sorted dictionary merges the regular grid with the exact corner
        // periods. Keys stay ascending and unique, and the curve passes through Ta and Tb.
        var dict = new SortedDictionary<double, double>();
        double dampingFactor = DampingFactor(damping);
        // 10/0.01 rounds to 1000 steps, so the loop writes 1001 periods from 0 to 10 s inclusive.
        int steps = (int)Math.Round(10.0 / 0.01);
        for (int k = 0; k <= steps; k++)
        {
            // Rounding removes the drift of k·0.01, so a corner such as 0.4 s hits the grid's
            // existing key and overwrites it instead of adding a near-duplicate.
            double t = Math.Round(k * 0.01, 10);
            // The 6 passed as the last argument is the long-period transition TL, the same value
            // stored in the definition and shown in its box.
            dict[t] = SismikTasarimSpektrumu.SonumDuzeltmeliSa(t,
                Design(t, sds, sd1, ta, tb, 6),
                dampingFactor, sds, ta);
        }
        // Outside the ZL branch, ta and tb are 0 or ratios of non-negative values, so the checks
        // only keep corners within the 0–10 s grid.
        if (ta >= 0 && ta <= 10) dict[ta] = SismikTasarimSpektrumu.SonumDuzeltmeliSa(ta, Design(ta, sds, sd1, ta, tb, 6), dampingFactor, sds, ta);
        if (tb >= 0 && tb <= 10) dict[tb] = SismikTasarimSpektrumu.SonumDuzeltmeliSa(tb, Design(tb, sds, sd1, ta, tb, 6), dampingFactor, sds, ta);
        var periods = dict.Keys.ToList();
        var sags = dict.Values.ToList();

        // At exactly 5 % damping the plain source text is used; otherwise ζ and η are appended.
        // Both forms start with the prefix ApplyDefinition tests, so reopening the dialog returns
        // to design mode.
        _definition = new TargetSpectrumDefinition
        {
            Source = Math.Abs(damping - 5.0) < 1e-9 ? "ASCE/ExampleDesign Sa(g)" : $"ASCE/ExampleDesign Sa(g), sönüm oranına göre düzeltilmiş (ζ={damping.ToString("0.#", FormatCulture())}%, η={dampingFactor.ToString("0.###", FormatCulture())})",
            DampingPercent = damping,
            MappedShortAcceleration = ss, MappedOneSecondAcceleration = s1, SoilClass = soilClass,
            ShortPeriodSiteFactor = fs, LongPeriodSiteFactor = f1, DesignShortAcceleration = sds, DesignOneSecondAcceleration = sd1,
            PlateauStartPeriod = ta, PlateauEndPeriod = tb, LongPeriodTransition = 6,
            Periods = periods, SpectralAccelerations = sags
        };
        _fsTextBox.Text = F(fs); _f1TextBox.Text = F(f1); _sdsTextBox.Text = F(sds);
        _sd1TextBox.Text = F(sd1); _taTextBox.Text = F(ta); _tbTextBox.Text = F(tb); _tlTextBox.Text = F(6);
        // η is 1 only at 5 % damping (sqrt(10/10)), since ReadDamping never returns zero or less.
        string dampingNote = Math.Abs(dampingFactor - 1.0) < 1e-9
            ? "%5 sönüm spektrumu"
            : $"η = {F(dampingFactor)}; sönüm oranı {F(damping)}%; düzeltilmiş SDS = {F(dampingFactor * sds)} g" + OrtakDil.Sec("; ivme ordinatları η ile düzeltilmiştir.", "; acceleration ordinates are scaled by η.");
        _summaryLabel.Text = Lang.Translate($"{soilClass} zemini: Sds={F(sds)} g, SD1={F(sd1)} g, Ta={F(ta)} s, Tb={F(tb)} s, {dampingNote}");
        FillPointsGrid();
        _plotPanel.Invalidate();
    }
    /// <summary>
    /// A parse failure shows a warning and keeps the previous curve. Any exception, such as one
    /// thrown by File.ReadAllLines, is shown as an error instead of escaping the event handler.
    /// </summary>
    private void BrowseSourceButton_Click(object? sender, EventArgs e)
    {
        if (_dataFileDialog.ShowDialog(this) != DialogResult.OK) return;
        try
        {
            if (!TryReadCurve(_dataFileDialog.FileName, out var periods, out var sag, out string error))
            {
                MessageDialogs.ShowMessage(this, Lang.Translate(error), Lang.Translate("Hedef spektrum"), MessageBoxButtons.OK, MessageBoxIcon.Warning); return;
            }
            // The prefix added to Source here is the one ApplyDefinition strips when the dialog is
            // reopened.
            _fileDefinition = new TargetSpectrumDefinition
            {
                Source = "ASCE7-22 dosyasından: " + Path.GetFileName(_dataFileDialog.FileName),
                DampingPercent = ReadDamping(), SoilClass = "ASCE7-22", LongPeriodTransition = 6,
                Periods = periods, SpectralAccelerations = sag
            };
            _definition = _fileDefinition;
            _sourceFileTextBox.Text = _dataFileDialog.FileName;
            // TryReadCurve returns at least two sorted points, so the first and last entries are
            // the period range.
            _summaryLabel.Text = Lang.Translate($"{periods.Count} adet nokta okundu. Periyot aralığı: {F(periods[0])} - {F(periods[^1])} s.");
            FillPointsGrid();
            _plotPanel.Invalidate();
        }
        catch (Exception ex)
        {
            MessageDialogs.ShowMessage(this, Lang.Translate("Dosya okunamadı: " + ex.Message), Lang.Translate("Hedef spektrum"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
    private void FillPointsGrid()
    {
        _pointsGrid.Rows.Clear();
        // Uses the shorter list's length, so unequal lists never index out of range.
        int count = Math.Min(_definition.Periods.Count, _definition.SpectralAccelerations.Count);
        for (int i = 0; i < count; i++) _pointsGrid.Rows.Add(F(_definition.Periods[i]), F(_definition.SpectralAccelerations[i]));
    }
    private void ClearPointsGrid()
    {
        _pointsGrid.Rows.Clear();
    }
    private void UpdateSummaryAndRepaint()
    {
        // Only in file mode with points loaded; it refreshes the damping from the combo box before
        // rewriting the summary.
        if (!_fileOption.Checked || _definition.Periods.Count == 0) return;
        _definition.DampingPercent = ReadDamping();
        _summaryLabel.Text = Lang.Translate($"{_definition.Source} | {_definition.Periods.Count} nokta | sönüm %{F(_definition.DampingPercent)}");
        _plotPanel.Invalidate();
    }

    private void Apply_Click(object? sender, EventArgs e)
    {
        // Needs at least two points and equal list lengths, the same test DrawSpectrum uses before
        // drawing.
        if (_definition.Periods.Count < 2 || _definition.SpectralAccelerations.Count != _definition.Periods.Count)
        {
            MessageDialogs.ShowMessage(this, Lang.Translate("Uygulamadan önce geçerli en az iki noktalı bir hedef spektrumu oluşturmalı veya dosyadan okutmalısınız."), Lang.Translate("Hedef spektrum"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }
        // Re-read last so the damping shown is stored even in file mode, where typing in the combo
        // box triggers no update.
        _definition.DampingPercent = ReadDamping();
        DialogResult = DialogResult.OK;
        Close();
    }
    private void Cancel_Click(object? sender, EventArgs e)
    {
        DialogResult = DialogResult.Cancel;
        Close();
    }

    private void PlotPanel_Paint(object? sender, PaintEventArgs e)
    {
        DrawSpectrum(e.Graphics, _plotPanel.ClientRectangle, _definition.Periods, _definition.SpectralAccelerations);
    }
    /// <summary>
    /// Accepts forms such as "%10", "10" or "7,5": the percent sign is dropped and the comma
    /// becomes a point before parsing. Unparsable text, zero or less, or above 30 falls back to 5
    /// and rewrites the box to "%5". In design mode that rewrite fires TextChanged, which runs
    /// RecalculateDesign again.
    /// </summary>
    private double ReadDamping()
    {
        if (!double.TryParse(_dampingComboBox.Text.Trim().TrimStart('%').Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out double damping) || damping <= 0 || damping > 30)
        {
            damping = 5;
            _dampingComboBox.Text = "%5";
        }
        return damping;
    }
    /// <summary>
    /// η = sqrt(10/(5+ζ)) with a floor of 0.55: 5 % gives 1, 10 % about 0.816, 2 % about 1.195. The
    /// floor takes over above roughly 28 %, near ReadDamping's 30 % cap. Non-finite or non-positive
    /// input returns 1.
    /// </summary>
    internal static double DampingFactor(double dampingPercent)
    {
        if (!double.IsFinite(dampingPercent) || dampingPercent <= 0) return 1.0;
        return Math.Max(0.55, Math.Sqrt(10.0 / (5.0 + dampingPercent)));
    }

    /// <summary>
    /// Piecewise ordinate: a linear rise from 0.4·SDS at t=0 to SDS at Ta, a plateau to Tb, SD1/t
    /// up to TL, then SD1·TL/t². With SDS 1.2, SD1 0.45 and Ta 0.075: t=0.0375 gives 0.84, t=1
    /// gives 0.45, and t=8 gives 0.45·6/64 ≈ 0.042.
    /// </summary>
    private static double Design(double t, double sds, double sd1, double ta, double tb, double tl)
    {
        if (t < 0 || sds < 0 || sd1 < 0) return 0;
        double ordinate;
        // A zero corner arises when SDS or SD1 is zero; then only t=0 keeps 0.4·SDS and every
        // other period gives 0.
        if (ta <= 0 || tb <= 0) ordinate = t <= 0 ? 0.4 * sds : 0;
        else if (t <= ta) ordinate = (0.4 + 0.6 * t / ta) * sds;
        else if (t <= tb) ordinate = sds;
        else if (t <= tl) ordinate = sd1 / t;
        else ordinate = sd1 * tl / (t * t);
        return ordinate;
    }
    /// <summary>
    /// Looks up Ss against the thresholds with linear interpolation; below 0.25 or above 1.5 the
    /// end factors hold. Unknown soil classes throw.
    /// </summary>
    private static double Fs(string soilClass, double ss)
    {
        double[] thresholds = { 0.25, 0.50, 0.75, 1, 1.25, 1.5 };
        var factors = soilClass switch
        {
            "A.sert Kaya" => new[] { .8, .8, .8, .8, .8, .8 },
            "B.Kaya" => new[] { .9, .9, .9, .9, .9, .9 },
            "C.Çok Sıkı Zemin/Yumuşak Kaya" => new[] { 1.3, 1.3, 1.2, 1.2, 1.2, 1.2 },
            "ZC" => new[] { 1.3, 1.3, 1.2, 1.2, 1.2, 1.2 },
            "ZD" => new[] { 1.6, 1.4, 1.2, 1.1, 1.0, 1.0 },
            _ => throw new InvalidOperationException("Zemin sınıfı için Fs tablosu desteklenmiyor.")
        };
        return Interpolate(ss, thresholds, factors);
    }
    /// <summary>
    /// Same lookup against S1 thresholds. Example on ZD: S1=0.45 lies halfway between 1.9 and 1.8,
    /// giving 1.85.
    /// </summary>
    private static double F1Factor(string soilClass, double s1)
    {
        double[] thresholds = { 0.1, 0.2, 0.3, 0.4, 0.5, 0.6 };
        var factors = soilClass switch
        {
            "A.sert Kaya" => new[] { .8, .8, .8, .8, .8, .8 },
            "B.Kaya" => new[] { .8, .8, .8, .8, .8, .8 },
            "C.Çok Sıkı Zemin/Yumuşak Kaya" => new[] { 1.5, 1.5, 1.5, 1.5, 1.5, 1.4 },
            "ZC" => new[] { 1.5, 1.5, 1.5, 1.5, 1.5, 1.4 },
            "ZD" => new[] { 2.4, 2.2, 2.0, 1.9, 1.8, 1.7 },
            _ => throw new InvalidOperationException("Zemin sınıfı için F1 tablosu desteklenmiyor.")
        };
        return Interpolate(s1, thresholds, factors);
    }
    /// <summary>
    /// Linear interpolation, held at the end values outside the table; xs must be ascending and as
    /// long as ys. Example: Ss=0.6 on ZD lies 0.4 of the way from 0.5 (1.4) to 0.75 (1.2), giving
    /// 1.32.
    /// </summary>
    private static double Interpolate(double x, IReadOnlyList<double> xs, IReadOnlyList<double> ys)
    {
        if (x <= xs[0]) return ys[0];
        if (x >= xs[^1]) return ys[^1];
        for (int i = 0; i < xs.Count - 1; i++)
        {
            if (x <= xs[i + 1])
            {
                double r = (x - xs[i]) / (xs[i + 1] - xs[i]);
                return ys[i] + r * (ys[i + 1] - ys[i]);
            }
        }
        // Reached only when x is NaN, because every other value is caught by the end checks or the
        // loop.
        return ys[^1];
    }
    /// <summary>
    /// Accepts two layouts. One is exactly two numeric rows of equal length above two, read as a
    /// period row and an Sa row. The other is any rows with at least two numbers each, where the
    /// first two give T and Sa. Two rows of exactly two numbers each are read as two points. Lines
    /// where MainForm.ExtractNumbers finds nothing, such as headers, are skipped. File read errors
    /// propagate to the caller.
    /// </summary>
    private static bool TryReadCurve(string path, out List<double> periods, out List<double> sag, out string error)
    {
        periods = new List<double>(); sag = new List<double>(); error = "";
        string[] lines = File.ReadAllLines(path).Where(line => !string.IsNullOrWhiteSpace(line)).ToArray();
        // Fewer than two non-blank lines fails before any number parsing.
        if (lines.Length < 2) { error = "Dosyada yeterli spektrum verisi bulunamadı."; return false; }
        var rows = new List<List<double>>();
        foreach (string line in lines)
        {
            var row = MainForm.ExtractNumbers(line);
            if (row.Count > 0) rows.Add(row);
        }
        if (rows.Count < 2) { error = "Sayısal spektrum verisi bulunamadı."; return false; }
        if (rows.Count == 2 && rows[0].Count > 2 && rows[0].Count == rows[1].Count)
        {
            periods.AddRange(rows[0]);
            sag.AddRange(rows[1]);
        }
        else
        {
            if (rows.Count >= 2 && rows.All(row => row.Count >= 2))
            {
                foreach (var row in rows) { periods.Add(row[0]); sag.Add(row[1]); }
            }
            else
            {
                error = "Dosya, TBDY 2018 Ek-3A yatay tasarım spektrumu için beklenen T-Sa(g) iki sütunlu formatta değil."; return false;
            }
        }
        // Drops non-finite or negative pairs and sorts by period; duplicate periods are kept in
        // their file order.
        var points = periods.Zip(sag).Where(p => double.IsFinite(p.First) && double.IsFinite(p.Second) && p.First >= 0 && p.Second >= 0).OrderBy(p => p.First).ToList();
        if (points.Count < 2) { error = "Geçerli spektrum noktası bulunamadı."; return false; }
        periods = points.Select(p => p.First).ToList(); sag = points.Select(p => p.Second).ToList();
        return true;
    }
    /// <summary>
    /// Always plots the fixed 0–4 s window whatever the data range. The y-axis tops out 8 % above
    /// the largest Sa inside that window, so a 1.2 g peak gives 1.296, or 1.08 when none is
    /// positive. Points beyond 4 s are skipped, not clipped, so the line stops at the last point
    /// inside the window.
    /// </summary>
    private static void DrawSpectrum(Graphics g, Rectangle bounds, IReadOnlyList<double> periods, IReadOnlyList<double> sa)
    {
        g.Clear(Color.White);
        g.SmoothingMode = SmoothingMode.AntiAlias;
        // The margins leave room for the tick labels and axis titles, and the 20 px minimum keeps
        // a tiny panel from producing a zero or negative rectangle.
        Rectangle plot = new Rectangle(bounds.Left + 62, bounds.Top + 24, Math.Max(20, bounds.Width - 86), Math.Max(20, bounds.Height - 68));
        using var axis = new Pen(Color.FromArgb(65, 65, 65), 1.2f);
        using var grid = new Pen(Color.FromArgb(224, 228, 233), 1);
        using var line = new Pen(Color.Navy, 2);
        using var text = new SolidBrush(Color.FromArgb(55, 55, 55));
        using var font = new Font(UiFontName, 8);
        g.DrawRectangle(axis, plot);
        if (periods.Count < 2 || sa.Count != periods.Count)
        {
            g.DrawString(Lang.Translate("Spektrum verisi yok."), font, Brushes.DimGray, plot.Left + 12, plot.Top + 12);
            return;
        }
        double tMin = 0, tMax = 4, ymax = 0;
        for (int i = 0; i < periods.Count; i++) if (periods[i] >= tMin - 1e-12 && periods[i] <= tMax + 1e-12) ymax = Math.Max(ymax, sa[i]);
        if (ymax <= 0) ymax = 1;
        ymax *= 1.08;
        for (double t = tMin; t <= tMax + 1e-10; t += 0.25)
        {
            float x = plot.Left + (float)((t - tMin) / (tMax - tMin) * plot.Width);
            g.DrawLine(grid, x, plot.Top, x, plot.Bottom);
            string label = t.ToString("0.##", FormatCulture());
            var size = g.MeasureString(Lang.Translate(label), font);
            g.DrawString(Lang.Translate(label), font, text, x - size.Width / 2, plot.Bottom + 5);
        }
        for (int i = 0; i <= 5; i++)
        {
            float y = plot.Bottom - i * plot.Height / 5f;
            g.DrawLine(grid, plot.Left, y, plot.Right, y);
            double val = ymax * i / 5.0;
            g.DrawString(Lang.Translate(val.ToString("0.00", FormatCulture())), font, text, plot.Left - 48, y - 7);
        }
        var points = new List<PointF>();
        for (int i = 0; i < periods.Count; i++)
        {
            if (periods[i] < tMin - 1e-12 || periods[i] > tMax + 1e-12) continue;
            float x = plot.Left + (float)((periods[i] - tMin) / (tMax - tMin) * plot.Width);
            float y = plot.Bottom - (float)(sa[i] / ymax * plot.Height);
            points.Add(new PointF(x, y));
        }
        if (points.Count >= 2) g.DrawLines(line, points.ToArray());
        g.DrawString(Lang.Translate("t (s)"), font, text, plot.Left + plot.Width / 2f - 28, bounds.Bottom - 24);
        // Moves the origin to the left margin and turns it so the y-axis title reads bottom to
        // top. ResetTransform undoes this for later painting.
        g.TranslateTransform(16, plot.Top + plot.Height / 2f + 25);
        g.RotateTransform(-90);
        g.DrawString(Lang.Translate("Spektral ivme Sa (g)"), font, text, 0, 0);
        g.ResetTransform();
    }
    /// <summary>
    /// Three decimals in the display culture, used by the grid, the read-only boxes and the
    /// summaries.
    /// </summary>
    private static string F(double v) => v.ToString("0.000", FormatCulture());

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            components?.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Lays out a left pane of source, design and file groups plus a summary over a button bar, and
    /// a right pane split into the point grid (220 px) and the plot. The handlers wired here can
    /// already fire inside this method, before _isLoading is set. DesignInput_Changed then returns
    /// because no radio button is checked yet. Each BeginInit and SuspendLayout is matched by the
    /// EndInit and ResumeLayout calls at the end.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        _mainSplit = new SplitContainer();
        _settingsPanel = new Panel();
        _buttonPanel = new Panel();
        _sourceGroup = new GroupBox();
        _designOption = new RadioButton();
        _fileOption = new RadioButton();
        _designGroup = new GroupBox();
        _sdsMethodLabel = new Label();
        _sdsMethodComboBox = new ComboBox();
        _dampingLabel = new Label();
        _dampingComboBox = new ComboBox();
        _ssLabel = new Label();
        _ssNumeric = new NumericUpDown();
        _s1Label = new Label();
        _s1Numeric = new NumericUpDown();
        _soilLabel = new Label();
        _soilComboBox = new ComboBox();
        _fsLabel = new Label();
        _fsTextBox = new TextBox();
        _f1Label = new Label();
        _f1TextBox = new TextBox();
        _sdsLabel = new Label();
        _sdsTextBox = new TextBox();
        _sd1Label = new Label();
        _sd1TextBox = new TextBox();
        _taLabel = new Label();
        _taTextBox = new TextBox();
        _tbLabel = new Label();
        _tbTextBox = new TextBox();
        _tlLabel = new Label();
        _tlTextBox = new TextBox();
        _fileGroup = new GroupBox();
        _sourceFileTextBox = new TextBox();
        _browseButton = new Button();
        _fileNoteLabel = new Label();
        _summaryPanel = new Panel();
        _summaryLabel = new Label();
        _applyButton = new Button();
        _cancelButton = new Button();
        _rightSplit = new SplitContainer();
        _pointsGrid = new DataGridView();
        _periodColumn = new DataGridViewTextBoxColumn();
        _saColumn = new DataGridViewTextBoxColumn();
        _plotPanel = new Panel();
        _dataFileDialog = new OpenFileDialog();
        ((System.ComponentModel.ISupportInitialize)_mainSplit).BeginInit();
        _mainSplit.Panel1.SuspendLayout();
        _mainSplit.Panel2.SuspendLayout();
        _mainSplit.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)_ssNumeric).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_s1Numeric).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_rightSplit).BeginInit();
        _rightSplit.Panel1.SuspendLayout();
        _rightSplit.Panel2.SuspendLayout();
        _rightSplit.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)_pointsGrid).BeginInit();
        SuspendLayout();

        AutoScaleDimensions = new SizeF(7f, 15f);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.FromArgb(244, 246, 249);
        ClientSize = new Size(1260, 760);
        Controls.Add(_mainSplit);
        Font = new Font(UiFontName, 9f);
        FormBorderStyle = FormBorderStyle.FixedSingle;
        MaximizeBox = false;
        MinimizeBox = false;
        MinimumSize = new Size(1080, 680);
        Name = "TargetSpectrumForm";
        StartPosition = FormStartPosition.CenterParent;
        Text = "Hedef spektrum tanımı";
        AcceptButton = _applyButton;
        CancelButton = _cancelButton;

        _mainSplit.Dock = DockStyle.Fill;
        _mainSplit.FixedPanel = FixedPanel.Panel1;
        _mainSplit.IsSplitterFixed = false;
        _mainSplit.Location = new Point(0, 0);
        _mainSplit.Name = "mainSplit";
        _mainSplit.Panel1.Controls.Add(_settingsPanel);
        _mainSplit.Panel1.Controls.Add(_buttonPanel);
        _mainSplit.Panel2.Controls.Add(_rightSplit);
        _mainSplit.Size = new Size(1260, 760);
        _mainSplit.SplitterDistance = 525;
        _mainSplit.SplitterWidth = 5;

        _settingsPanel.AutoScroll = true;
        _settingsPanel.BackColor = Color.White;
        _settingsPanel.Dock = DockStyle.Fill;
        _settingsPanel.Controls.Add(_sourceGroup);
        _settingsPanel.Controls.Add(_designGroup);
        _settingsPanel.Controls.Add(_fileGroup);
        _settingsPanel.Controls.Add(_summaryPanel);

        _sourceGroup.Controls.Add(_designOption);
        _sourceGroup.Controls.Add(_fileOption);
        _sourceGroup.Controls.Add(_dampingLabel);
        _sourceGroup.Controls.Add(_dampingComboBox);
        _sourceGroup.Font = new Font(UiFontName, 9f, FontStyle.Bold);
        _sourceGroup.Location = new Point(14, 14);
        _sourceGroup.Size = new Size(490, 86);
        _sourceGroup.Text = "Spektrum kaynağı";

        _designOption.AutoSize = true;
        _designOption.Location = new Point(16, 25);
        _designOption.Text = "ASCE 7-22 tasarım spektrumu";
        _designOption.CheckedChanged += SourceOption_CheckedChanged;

        _fileOption.AutoSize = true;
        _fileOption.Location = new Point(16, 53);
        _fileOption.Text = "Dosyadan tasarım spektrumu";
        _fileOption.CheckedChanged += SourceOption_CheckedChanged;

        _designGroup.Font = new Font(UiFontName, 9f, FontStyle.Bold);
        _designGroup.Location = new Point(14, 108);
        _designGroup.Size = new Size(490, 356);
        _designGroup.Text = "ASCE 7-22 / ASCE Design Tool";
        _designGroup.Controls.Add(_sdsMethodLabel);
        _designGroup.Controls.Add(_sdsMethodComboBox);
        _designGroup.Controls.Add(_ssLabel);
        _designGroup.Controls.Add(_ssNumeric);
        _designGroup.Controls.Add(_s1Label);
        _designGroup.Controls.Add(_s1Numeric);
        _designGroup.Controls.Add(_soilLabel);
        _designGroup.Controls.Add(_soilComboBox);
        _designGroup.Controls.Add(_fsLabel);
        _designGroup.Controls.Add(_fsTextBox);
        _designGroup.Controls.Add(_f1Label);
        _designGroup.Controls.Add(_f1TextBox);
        _designGroup.Controls.Add(_sdsLabel);
        _designGroup.Controls.Add(_sdsTextBox);
        _designGroup.Controls.Add(_sd1Label);
        _designGroup.Controls.Add(_sd1TextBox);
        _designGroup.Controls.Add(_taLabel);
        _designGroup.Controls.Add(_taTextBox);
        _designGroup.Controls.Add(_tbLabel);
        _designGroup.Controls.Add(_tbTextBox);
        _designGroup.Controls.Add(_tlLabel);
        _designGroup.Controls.Add(_tlTextBox);

        _sdsMethodLabel.AutoSize = true;
        _sdsMethodLabel.Location = new Point(16, 29);
        _sdsMethodLabel.Text = "Yöntem";

        _sdsMethodComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
        _sdsMethodComboBox.Items.AddRange(new object[] { "ASCE 7-22 / ASCE Design Tool" });
        _sdsMethodComboBox.Location = new Point(16, 49);
        _sdsMethodComboBox.Size = new Size(292, 23);

        _dampingLabel.AutoSize = true;
        _dampingLabel.Location = new Point(328, 29);
        _dampingLabel.Text = "Sönüm oranı";

        _dampingComboBox.Items.AddRange(new object[] { "%2", "%5", "%10", "%20" });
        _dampingComboBox.Location = new Point(328, 49);
        _dampingComboBox.Size = new Size(142, 23);
        _dampingComboBox.TextChanged += DesignInput_Changed;

        _ssLabel.AutoSize = true;
        _ssLabel.Location = new Point(16, 91);
        _ssLabel.Text = "Ss (g)";

        _ssNumeric.DecimalPlaces = 3;
        _ssNumeric.Increment = 0.01m;
        _ssNumeric.Maximum = 5m;
        _ssNumeric.Location = new Point(16, 111);
        _ssNumeric.Size = new Size(142, 23);
        _ssNumeric.Value = 1.000m;
        _ssNumeric.ValueChanged += DesignInput_Changed;

        _s1Label.AutoSize = true;
        _s1Label.Location = new Point(174, 91);
        _s1Label.Text = "S1 (g)";

        _s1Numeric.DecimalPlaces = 3;
        _s1Numeric.Increment = 0.01m;
        _s1Numeric.Maximum = 5m;
        _s1Numeric.Location = new Point(174, 111);
        _s1Numeric.Size = new Size(142, 23);
        _s1Numeric.Value = 0.300m;
        _s1Numeric.ValueChanged += DesignInput_Changed;

        _soilLabel.AutoSize = true;
        _soilLabel.Location = new Point(328, 91);
        _soilLabel.Text = "Zemin sınıfı";

        _soilComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
        _soilComboBox.Items.AddRange(new object[] { "A.sert Kaya", "B.Kaya", "C.Çok Sıkı Zemin/Yumuşak Kaya", "ZC", "ZD", "ZL" });
        _soilComboBox.Location = new Point(328, 111);
        _soilComboBox.Size = new Size(142, 23);
        _soilComboBox.SelectedIndexChanged += DesignInput_Changed;

        _fsLabel.AutoSize = true;
        _fsLabel.Location = new Point(16, 158);
        _fsLabel.Text = "Fs";

        _fsTextBox.Location = new Point(16, 178);
        _fsTextBox.ReadOnly = true;
        _fsTextBox.Size = new Size(98, 23);

        _f1Label.AutoSize = true;
        _f1Label.Location = new Point(130, 158);
        _f1Label.Text = "F1";

        _f1TextBox.Location = new Point(130, 178);
        _f1TextBox.ReadOnly = true;
        _f1TextBox.Size = new Size(98, 23);

        _sdsLabel.AutoSize = true;
        _sdsLabel.Location = new Point(244, 158);
        _sdsLabel.Text = "SDS (g)";

        _sdsTextBox.Location = new Point(244, 178);
        _sdsTextBox.ReadOnly = true;
        _sdsTextBox.Size = new Size(98, 23);

        _sd1Label.AutoSize = true;
        _sd1Label.Location = new Point(358, 158);
        _sd1Label.Text = "SD1 (g)";

        _sd1TextBox.Location = new Point(358, 178);
        _sd1TextBox.ReadOnly = true;
        _sd1TextBox.Size = new Size(112, 23);

        _taLabel.AutoSize = true;
        _taLabel.Location = new Point(16, 226);
        _taLabel.Text = "Ta (s)";

        _taTextBox.Location = new Point(16, 246);
        _taTextBox.ReadOnly = true;
        _taTextBox.Size = new Size(130, 23);

        _tbLabel.AutoSize = true;
        _tbLabel.Location = new Point(168, 226);
        _tbLabel.Text = "Tb (s)";

        _tbTextBox.Location = new Point(168, 246);
        _tbTextBox.ReadOnly = true;
        _tbTextBox.Size = new Size(130, 23);

        _tlLabel.AutoSize = true;
        _tlLabel.Location = new Point(320, 226);
        _tlLabel.Text = "TL (s)";

        _tlTextBox.Location = new Point(320, 246);
        _tlTextBox.ReadOnly = true;
        _tlTextBox.Size = new Size(130, 23);

        _fileGroup.Font = new Font(UiFontName, 9f, FontStyle.Bold);
        _fileGroup.Location = new Point(14, 472);
        _fileGroup.Size = new Size(490, 112);
        _fileGroup.Text = "Spektrum dosyası";
        _fileGroup.Controls.Add(_sourceFileTextBox);
        _fileGroup.Controls.Add(_browseButton);
        _fileGroup.Controls.Add(_fileNoteLabel);

        _sourceFileTextBox.Location = new Point(16, 27);
        _sourceFileTextBox.ReadOnly = true;
        _sourceFileTextBox.Size = new Size(338, 23);

        _browseButton.Location = new Point(362, 25);
        _browseButton.Size = new Size(108, 27);
        _browseButton.Text = "Gözat...";
        _browseButton.Click += BrowseSourceButton_Click;

        _fileNoteLabel.Font = new Font(UiFontName, 8f);
        _fileNoteLabel.ForeColor = Color.DimGray;
        _fileNoteLabel.Location = new Point(16, 60);
        _fileNoteLabel.Size = new Size(454, 42);
        _fileNoteLabel.Text = "T ve Sa(g) değerlerini içeren iki sütunlu bir dosya seçin.";

        _summaryPanel.BackColor = Color.FromArgb(241, 245, 249);
        _summaryPanel.BorderStyle = BorderStyle.FixedSingle;
        _summaryPanel.Location = new Point(14, 592);
        _summaryPanel.Size = new Size(490, 70);
        _summaryPanel.Controls.Add(_summaryLabel);

        _summaryLabel.Font = new Font(UiFontName, 8.5f);
        _summaryLabel.Location = new Point(10, 9);
        _summaryLabel.Size = new Size(466, 50);

        _buttonPanel.BackColor = Color.White;
        _buttonPanel.Dock = DockStyle.Bottom;
        _buttonPanel.Height = 58;
        _buttonPanel.Controls.Add(_applyButton);
        _buttonPanel.Controls.Add(_cancelButton);

        _applyButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        _applyButton.BackColor = Color.FromArgb(0, 120, 215);
        _applyButton.FlatStyle = FlatStyle.Flat;
        _applyButton.ForeColor = Color.White;
        _applyButton.Location = new Point(238, 12);
        _applyButton.Size = new Size(125, 34);
        _applyButton.Text = "Uygula";
        _applyButton.UseVisualStyleBackColor = false;
        _applyButton.Click += Apply_Click;

        _cancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        _cancelButton.Location = new Point(379, 12);
        _cancelButton.Size = new Size(125, 34);
        _cancelButton.Text = "İptal";
        _cancelButton.Click += Cancel_Click;

        _rightSplit.Size = new Size(1650, 980);
        _rightSplit.Dock = DockStyle.Fill;
        _rightSplit.FixedPanel = FixedPanel.Panel1;
        _rightSplit.Location = new Point(0, 0);
        _rightSplit.Orientation = Orientation.Horizontal;
        _rightSplit.Panel1.Controls.Add(_pointsGrid);
        _rightSplit.Panel2.Controls.Add(_plotPanel);
        _rightSplit.SplitterDistance = 220;
        _rightSplit.SplitterWidth = 5;

        _pointsGrid.AllowUserToAddRows = false;
        _pointsGrid.AllowUserToDeleteRows = false;
        _pointsGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        _pointsGrid.BackgroundColor = Color.White;
        _pointsGrid.BorderStyle = BorderStyle.None;
        _pointsGrid.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
        _pointsGrid.Dock = DockStyle.Fill;
        _pointsGrid.ReadOnly = true;
        _pointsGrid.RowHeadersVisible = false;
        _pointsGrid.SelectionMode = DataGridViewSelectionMode.CellSelect;

        _periodColumn.HeaderText = "t (s)";
        _periodColumn.Name = "PeriodColumn";
        _saColumn.HeaderText = "Sa (g)";
        _saColumn.Name = "SaColumn";
        _pointsGrid.Columns.AddRange(new DataGridViewColumn[] { _periodColumn, _saColumn });

        _plotPanel.BackColor = Color.White;
        _plotPanel.Dock = DockStyle.Fill;
        _plotPanel.Paint += PlotPanel_Paint;

        _dataFileDialog.Filter = "Metin dosyaları (*.txt;*.csv)|*.txt;*.csv|Tüm dosyalar (*.*)|*.*";
        _dataFileDialog.Multiselect = false;
        _dataFileDialog.Title = "Spektrum dosyası seç";

        _mainSplit.Panel1.ResumeLayout(false);
        _mainSplit.Panel2.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)_mainSplit).EndInit();
        _mainSplit.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)_ssNumeric).EndInit();
        ((System.ComponentModel.ISupportInitialize)_s1Numeric).EndInit();
        _rightSplit.Panel1.ResumeLayout(false);
        _rightSplit.Panel2.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)_rightSplit).EndInit();
        _rightSplit.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)_pointsGrid).EndInit();
        ResumeLayout(false);
    }
}
