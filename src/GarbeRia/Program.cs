/*
 * Shows a dialog where the user picks an acceleration record file, sets how its lines are read,
 * and checks a numbered line listing, a chart and a table before confirming. Once the form is
 * visible and the path names an existing file, each setting change reads the file again through
 * PreviewLines and PreviewData. PreviewData parses with MainForm's header, format and number
 * helpers and fills the two display lists that ChartPanel_Paint draws. Browsing also runs
 * TryLoadSupportedHeader between the two previews, and a recognised header rewrites the mode, skip
 * and time-step controls. The OK button only validates; the chosen settings are exposed through
 * the public properties and BuildImportOptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dialogs;

namespace GarbeRia;

/// <summary>
/// This import dialog reads the chosen file again on every preview, so the previews always reflect
/// the current settings and file contents.
/// </summary>
public class RecordImportForm : Form
{
    private IContainer components;
    private Label titleLabel;
    private Label subtitleLabel;
    private GroupBox settingsGroupBox;
    private Label fileLabel;
    private TextBox filePathTextBox;
    private Button browseButton;
    private Button demoButton;
    private Label modeLabel;
    private ComboBox modeComboBox;
    private Label timeStepLabel;
    private NumericUpDown timeStepNumeric;
    private Label skipLinesLabel;
    private NumericUpDown skipLinesNumeric;
    private Label lastLineLabel;
    private NumericUpDown lastLineNumeric;
    private CheckBox lastLineAutomaticCheckBox;
    private Label timeColumnLabel;
    private NumericUpDown timeColumnNumeric;
    private Label accelerationColumnLabel;
    private NumericUpDown accelerationColumnNumeric;
    private Label accelerationUnitLabel;
    private ComboBox accelerationUnitComboBox;
    private Label multiplierLabel;
    private NumericUpDown multiplierNumeric;
    private Label waveTypeLabel;
    private ComboBox waveTypeComboBox;
    private Label arrivalTypeLabel;
    private ComboBox arrivalTypeComboBox;
    private Label modeHintLabel;
    private Label headerStatusLabel;
    private GroupBox previewGroupBox;
    private TabControl previewTabControl;
    private TabPage linesTabPage;
    private TabPage dataTabPage;
    private RichTextBox linePreviewTextBox;
    private SplitContainer dataSplitContainer;
    private Panel chartPanel;
    private DataGridView dataGridView;
    private DataGridViewTextBoxColumn timeGridColumn;
    private DataGridViewTextBoxColumn accelerationGridColumn;
    private Label importInfoLabel;
    private Button previewButton;
    private Label previewHintLabel;
    private Button cancelButton;
    private Button okButton;
    private OpenFileDialog openFileDialog;

    /// <summary>
    /// Shared with the chart painter, these lists always hold values already converted to g.
    /// </summary>
    private readonly List<double> displayTimes = [];
    /// <summary>
    /// Kept index-aligned with displayTimes: entry i of both lists is one plotted point and one
    /// grid row. PreviewData clears and refills both lists together.
    /// </summary>
    private readonly List<double> displayAccelerations = [];
    /// <summary>
    /// The path is trimmed so stray spaces around it do not make File.Exists fail.
    /// </summary>
    public string SelectedFilePath => filePathTextBox.Text.Trim();
    /// <summary>
    /// The index is read as a mode number (0 to 3) by PreviewData, UpdateModeControls and
    /// OkButton_Click, so it depends on the item order set in InitializeComponent.
    /// </summary>
    public int ImportModeIndex => modeComboBox.SelectedIndex;
    public string ImportModeText => modeComboBox.Text;
    public double TimeStep => (double)timeStepNumeric.Value;
    public int SkipLines => (int)skipLinesNumeric.Value;
    public bool LastLineAutomatic => lastLineAutomaticCheckBox.Checked;
    /// <summary>
    /// The value is 1-based and inclusive. PreviewData reads 0-based line i only while i &lt;
    /// LastLine, so a value of 5 reads up to the fifth file line.
    /// </summary>
    public int LastLine => (int)lastLineNumeric.Value;
    public int TimeColumn => (int)timeColumnNumeric.Value;
    public int AccelerationColumn => (int)accelerationColumnNumeric.Value;
    /// <summary>
    /// The combo box text, not its index, is matched in PreviewData's unit switch, so the item
    /// strings must stay spelled exactly as the switch expects.
    /// </summary>
    public string AccelerationUnit => accelerationUnitComboBox.Text;
    public double Multiplier => (double)multiplierNumeric.Value;

    /// <summary>
    /// Combines the two extra combo box selections into one key. PreviewData passes that key to
    /// MainForm.DetectFormat, so changing either box changes how lines are split into values.
    /// </summary>
    internal MainForm.CombinationKey BuildImportOptions()
    {
        // Index 0 and any unexpected index map to Low. The item order in waveTypeComboBox must
        // match this switch.
        MainForm.CaseKind kind = waveTypeComboBox.SelectedIndex switch
        {
            1 => MainForm.CaseKind.Medium,
            2 => MainForm.CaseKind.High,
            _ => MainForm.CaseKind.Low
        };
        // Index 0 and any unexpected index map to ClassA. This switch follows the order of
        // arrivalTypeComboBox items.
        MainForm.ColumnSeparator separator = arrivalTypeComboBox.SelectedIndex switch
        {
            1 => MainForm.ColumnSeparator.ClassAPlus,
            2 => MainForm.ColumnSeparator.ClassB,
            3 => MainForm.ColumnSeparator.ClassBPlus,
            4 => MainForm.ColumnSeparator.ClassC,
            _ => MainForm.ColumnSeparator.ClassA
        };
        return new MainForm.CombinationKey(kind, separator);
    }

    /// <summary>
    /// InitializeComponent wires every change handler first, so each selection below raises its
    /// event. Those handlers skip file reads because the form is not yet visible.
    /// </summary>
    public RecordImportForm()
    {
        InitializeComponent();
        // Index 3 is auto-detect. PreviewData relies on the item order: 0 single column, 1 time
        // and acceleration columns, 2 multi-column uniform, 3 auto.
        modeComboBox.SelectedIndex = 3;
        accelerationUnitComboBox.SelectedIndex = 0;
        waveTypeComboBox.SelectedIndex = 0;
        arrivalTypeComboBox.SelectedIndex = 0;
        lastLineAutomaticCheckBox.Checked = true;
        // Called directly so the enabled states and hint text match the initial selections even
        // when no change event has run the same update.
        UpdateModeControls();
        UpdateLastLineControls();
        Lang.Register(this);
    }

    private void BrowseButton_Click(object? sender, EventArgs e)
    {
        // The dialog is shown with this form as owner. Any result other than OK leaves the path
        // and the previews unchanged.
        if (openFileDialog.ShowDialog(this) != DialogResult.OK)
        {
            return;
        }
        filePathTextBox.Text = openFileDialog.FileName;
        // The header is checked after the line preview and before the data preview, so any skip
        // count, time step or mode it sets is used by PreviewData.
        PreviewLines();
        TryLoadSupportedHeader();
        PreviewData();
    }

    private void DemoButton_Click(object? sender, EventArgs e)
    {
        // Resolves the sample record under the application's base folder, so the demo works no
        // matter what the current working directory is.
        string demoFile = Path.Combine(AppContext.BaseDirectory, "DemoKayitlar", "ivme.txt");
        if (!File.Exists(demoFile))
        {
            MessageDialogs.ShowMessage(this, Lang.T("Başlangıç kaydı bulunamadı: " + demoFile), Lang.T("Deprem Kayıtları"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }
        filePathTextBox.Text = demoFile;
        // Setting these controls raises change events, and the explicit calls below refresh the
        // previews with all of them applied.
        modeComboBox.SelectedIndex = 1;
        timeColumnNumeric.Value = 1;
        accelerationColumnNumeric.Value = 2;
        accelerationUnitComboBox.SelectedIndex = 0;
        multiplierNumeric.Value = 1.0M;
        skipLinesNumeric.Value = 0;
        lastLineAutomaticCheckBox.Checked = true;
        PreviewLines();
        PreviewData();
        // This is fixed text set after both previews, so it replaces any header status message. It
        // is not derived from the file's content.
        headerStatusLabel.Text = Lang.T("Örnek T-sismik kaydı yüklendi: 0,1 çarpanı, 3999 satır, eylemsizlik ivmesi, uniform 0,995 s.");
    }

    private void PreviewButton_Click(object? sender, EventArgs e)
    {
        PreviewLines();
        PreviewData();
    }

    private void OkButton_Click(object? sender, EventArgs e)
    {
        // Each check returns without setting DialogResult, which keeps the dialog open so the user
        // can correct the setting.
        if (!File.Exists(SelectedFilePath))
        {
            MessageDialogs.ShowMessage(this, Lang.T("Lütfen okunabilir bir kayıt dosyası seçin."), Lang.T("Kayıt İçe Aktarma"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }
        // Auto-detect mode is checked too, because it may resolve to a uniform layout that needs a
        // time step.
        if (ImportModeIndex != 1 && TimeStep <= 0)
        {
            MessageDialogs.ShowMessage(this, Lang.T("Zaman adımı sıfırdan büyük olmalıdır."), Lang.T("Kayıt İçe Aktarma"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }
        if (!LastLineAutomatic && LastLine <= SkipLines)
        {
            MessageDialogs.ShowMessage(this, Lang.T("Son satır, atlanacak satır sayısından büyük olmalıdır."), Lang.T("Kayıt İçe Aktarma"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }
        // Setting DialogResult on a modal form closes it. Close is then called explicitly as well.
        DialogResult = DialogResult.OK;
        Close();
    }

    private void CancelButton_Click(object? sender, EventArgs e)
    {
        DialogResult = DialogResult.Cancel;
        Close();
    }

    private void ModeComboBox_SelectedIndexChanged(object? sender, EventArgs e)
    {
        // Runs before the Visible check, so control states follow the selection even while the
        // constructor is still running.
        UpdateModeControls();
        // The Visible check stops file reads while the constructor sets initial selections,
        // because those settings raise change events before the form is shown.
        if (Visible && File.Exists(SelectedFilePath))
        {
            PreviewData();
        }
    }

    private void LastLineAutomaticCheckBox_CheckedChanged(object? sender, EventArgs e)
    {
        // Runs on every toggle, including the constructor's, so lastLineNumeric is disabled
        // whenever automatic mode is on.
        UpdateLastLineControls();
        if (Visible && File.Exists(SelectedFilePath))
        {
            PreviewLines();
            PreviewData();
        }
    }

    /// <summary>
    /// Shared by the skip and last-line controls. Both previews refresh because the line markers
    /// depend on the range as well as the data.
    /// </summary>
    private void LineRange_ValueChanged(object? sender, EventArgs e)
    {
        if (Visible && File.Exists(SelectedFilePath))
        {
            PreviewLines();
            PreviewData();
        }
    }

    /// <summary>
    /// Handles settings that only affect parsed values, so the line listing is left as it is.
    /// </summary>
    private void Setting_Changed(object? sender, EventArgs e)
    {
        if (Visible && File.Exists(SelectedFilePath))
        {
            PreviewData();
        }
    }

    /// <summary>
    /// Only mode 1 enables the column pickers. Auto-detect (3) keeps them disabled even when it
    /// resolves to mode 1, and PreviewData then uses whatever values they last held.
    /// </summary>
    private void UpdateModeControls()
    {
        bool columnar = modeComboBox.SelectedIndex == 1;
        timeColumnNumeric.Enabled = columnar;
        accelerationColumnNumeric.Enabled = columnar;
        timeStepNumeric.Enabled = !columnar;
        modeHintLabel.Text = Lang.T(columnar
            ? "Sütunlu veride zaman ve ivme sütunları kullanılır; zaman adımı dosyadan okunur."
            : "Uniform veride ivme değerleri sabit zaman adımıyla okunur.");
    }

    private void UpdateLastLineControls()
    {
        lastLineNumeric.Enabled = !lastLineAutomaticCheckBox.Checked;
    }

    /// <summary>
    /// Turns the chosen line range into time and acceleration series. It resolves the mode, splits
    /// lines with the detected delimiter, applies the multiplier and unit factor, and builds times
    /// from dt for uniform layouts. The result fills the display lists, the grid and the info
    /// label.
    /// </summary>
    private void PreviewData()
    {
        // Clearing first means every early return leaves an empty chart and grid.
        displayTimes.Clear();
        displayAccelerations.Clear();
        dataGridView.Rows.Clear();
        if (!File.Exists(SelectedFilePath))
        {
            importInfoLabel.Text = Lang.T("Dosya seçilmedi.");
            chartPanel.Invalidate();
            return;
        }

        try
        {
            // The whole file is read on each call, unlike PreviewLines, so data past the 160-line
            // listing is still parsed.
            string[] lines = File.ReadAllLines(SelectedFilePath);
            int selectedMode = ImportModeIndex;
            int mode = selectedMode;
            // lastLine set to int.MaxValue means reading to the end of the file.
            int skip = Math.Clamp(SkipLines, 0, lines.Length);
            int lastLine = LastLineAutomatic ? int.MaxValue : LastLine;
            double dt = TimeStep;
            // In auto-detect mode a recognised header overrides the user's skip count and time
            // step and forces the multi-column uniform mode. Without a header, the component count
            // is guessed from the lines after the user's skip.
            if (selectedMode == 3)
            {
                // The component count is discarded here; the header only decides the mode, skip
                // count and time step.
                if (MainForm.TryParseHeader(lines, out int headerSkipLines, out double headerDt, out _))
                {
                    mode = 2;
                    skip = headerSkipLines;
                    dt = headerDt;
                }
                else
                {
                    // The guess starts from the clamped user skip, so any header lines must
                    // already be skipped for the guess to be right.
                    mode = DetectComponentCount(lines, skip);
                }
            }
            // The columns are 1-based in the dialog and 0-based in the parsed values.
            int selectedTimeColumn = TimeColumn - 1;
            int selectedAccelerationColumn = AccelerationColumn - 1;
            List<double> rawTimes = [];
            List<double> rawAccelerations = [];
            // The detected delimiter is used for every line in the range and again in the info
            // text, so one delimiter applies to the whole record.
            MainForm.CombinationKey delimiter = MainForm.DetectFormat(lines, skip, BuildImportOptions());
            int unsupportedNumericDataLines = 0;
            for (int i = skip; i < lines.Length && i < lastLine; i++)
            {
                // Lines that yield no values, such as blanks or text, are skipped. They do not
                // stop the loop and do not shift later samples.
                IReadOnlyList<double> values = MainForm.ParseValues(lines[i], delimiter, out bool hasNumericDataFormat);
                // Counted lines look numeric but give no values; they are still skipped like any
                // other empty line.
                if (hasNumericDataFormat && values.Count == 0)
                {
                    unsupportedNumericDataLines++;
                }
                if (values.Count == 0)
                {
                    continue;
                }
                if (mode == 0)
                {
                    // Only the first value counts in single-column mode, so any other numbers on
                    // the line are ignored.
                    rawAccelerations.Add(values[0] * Multiplier);
                }
                else if (mode == 1)
                {
                    // A row is dropped when either chosen column is missing from it. Time and
                    // acceleration therefore stay paired and the two lists keep the same length.
                    if (selectedTimeColumn >= 0 && selectedAccelerationColumn >= 0 &&
                        selectedTimeColumn < values.Count && selectedAccelerationColumn < values.Count)
                    {
                        rawTimes.Add(values[selectedTimeColumn]);
                        rawAccelerations.Add(values[selectedAccelerationColumn] * Multiplier);
                    }
                }
                else
                {
                    // Multi-column uniform mode appends every value on a line in order, so each
                    // row is flattened into one series sampled at dt.
                    foreach (double value in values)
                    {
                        rawAccelerations.Add(value * Multiplier);
                    }
                }
            }

            // Returns early only after the loop, so a range that holds only unusable lines still
            // reports the detected delimiter.
            if (rawAccelerations.Count == 0)
            {
                importInfoLabel.Text = Lang.T("Seçilen satır aralığında okunabilir ivme verisi yok. " + delimiter.Describe() + ".");
                chartPanel.Invalidate();
                return;
            }

            List<double> times;
            // Column mode takes times straight from the file, so dt is only needed and checked for
            // uniform layouts.
            if (mode == 1)
            {
                times = rawTimes;
            }
            else
            {
                // The header time step in auto-detect mode bypasses the control's minimum, so it
                // is checked here as well as the user value.
                if (dt <= 0)
                {
                    importInfoLabel.Text = Lang.T("Uniform veri için zaman adımı sıfırdan büyük olmalıdır.");
                    chartPanel.Invalidate();
                    return;
                }
                times = [];
                // Uniform times start at zero. For example, dt 0.005 gives 0, 0.005, 0.010 and so
                // on.
                for (int i = 0; i < rawAccelerations.Count; i++)
                {
                    times.Add(i * dt);
                }
            }

            // Converts to g: m/s² is divided by standard gravity, 9.80665. A value read as "g" is
            // left unchanged.
            double unitFactor = AccelerationUnit switch
            {
                "m/s²" => 1.0 / 9.80665,
                "mm/s²" => 1.0 / 9806.65,
                _ => 1.0
            };
            // This guards against the time and acceleration lists having different lengths.
            int displayCount = Math.Min(times.Count, rawAccelerations.Count);
            for (int i = 0; i < displayCount; i++)
            {
                displayTimes.Add(times[i]);
                displayAccelerations.Add(rawAccelerations[i] * unitFactor);
            }

            // Only the grid is capped; the chart and the maximum still use every point.
            const int maximumGridPreviewRows = 20000;
            // Adding rows one at a time is slow for very large records, so this cap keeps the
            // preview responsive.
            int gridCount = Math.Min(displayCount, maximumGridPreviewRows);
            for (int i = 0; i < gridCount; i++)
            {
                // The tr-TR culture writes a comma as the decimal separator.
                dataGridView.Rows.Add(displayTimes[i].ToString("0.000000", CultureInfo.GetCultureInfo("tr-TR")), displayAccelerations[i].ToString("0.000000", CultureInfo.GetCultureInfo("tr-TR")));
            }

            // Max throws on an empty sequence; the count check avoids that. Taking the absolute
            // value makes a negative peak of -0.31 g report as 0.31000.
            double maximum = displayAccelerations.Count > 0 ? displayAccelerations.Max(value => Math.Abs(value)) : 0.0;
            string formatNote = "Dosya ayırıcısı: " + delimiter.Describe();
            string unsupportedNote = unsupportedNumericDataLines > 0 ? $", desteklenmeyen {unsupportedNumericDataLines} satır" : string.Empty;
            // The note about the cap is added only when the grid actually dropped rows.
            importInfoLabel.Text = displayCount <= maximumGridPreviewRows
                ? Lang.T($"{displayCount} veri okundu. En büyük mutlak değer: {maximum:F5} g. {formatNote}{unsupportedNote}")
                : Lang.T($"{displayCount} veri okundu. En büyük mutlak değer: {maximum:F5} g. {formatNote}{unsupportedNote} Tablo önizlemesi {maximumGridPreviewRows} satırla sınırlandı.");
        }
        catch (Exception exception)
        {
            // The display lists may already hold points added before the exception, so the chart
            // can still show them while the label reports the error.
            importInfoLabel.Text = Lang.T("Veri okunamadı: " + exception.Message);
        }
        // Repaints the chart from the refreshed lists on both the success and the failure path.
        chartPanel.Invalidate();
    }

    /// <summary>
    /// Looks at up to 80 lines from skip and stops at the first line holding any number. Three or
    /// more numbers give mode 2, two give mode 1 and one gives mode 0. A range with no numbers
    /// falls back to mode 0. The returned values match the mode combo box indices.
    /// </summary>
    private static int DetectComponentCount(string[] lines, int skip)
    {
        // The upper bound follows skip, not the start of the file. For example, skip 5 on a
        // 100-line file checks indices 5 through 84.
        for (int i = Math.Clamp(skip, 0, lines.Length); i < Math.Min(lines.Length, skip + 80); i++)
        {
            int n = MainForm.ExtractNumbers(lines[i]).Count;
            if (n >= 3)
            {
                return 2;
            }
            if (n == 2)
            {
                return 1;
            }
            if (n == 1)
            {
                return 0;
            }
        }
        // Returning 0 selects single-column mode, which needs a time step. PreviewData then finds
        // no values and reports that no data was read.
        return 0;
    }

    /// <summary>
    /// Draws only from the display lists and never touches the file. It runs whenever PreviewData
    /// invalidates the panel or the panel is resized or uncovered.
    /// </summary>
    private void ChartPanel_Paint(object? sender, PaintEventArgs e)
    {
        Graphics g = e.Graphics;
        g.Clear(Color.White);
        g.SmoothingMode = SmoothingMode.AntiAlias;
        Rectangle full = chartPanel.ClientRectangle;
        // Leaves a 56 px left margin for the axis label. The 20 px minimum keeps the rectangle
        // valid on a very small panel.
        Rectangle plot = new(full.Left + 56, full.Top + 16, Math.Max(20, full.Width - 72), Math.Max(20, full.Height - 46));
        using Pen axisPen = new(Color.FromArgb(70, 70, 70));
        using Pen gridPen = new(Color.FromArgb(230, 233, 237));
        using Pen dataPen = new(Color.RoyalBlue, 1.1f);
        using Font font = new("Segoe UI", 8f);
        g.DrawRectangle(axisPen, plot);
        // A line needs at least two points.
        if (displayTimes.Count < 2 || displayAccelerations.Count < 2)
        {
            g.DrawString(Lang.T("Veri önizlemesi için bir TXT/DAT/ZIP veya eMarsa/T-sismik kaydı seçin."), font, Brushes.DimGray, plot.Left + 10, plot.Top + 10);
            return;
        }
        const double MinimumTimeSpan = 1E-12;
        // The floors avoid division by zero when all times are equal or all accelerations are
        // zero. The 1.08 factor leaves 8% headroom above the largest peak. The y scale is
        // symmetric about the centre line.
        double xRange = Math.Max(MinimumTimeSpan, displayTimes[^1] - displayTimes[0]);
        // For example, a peak of 0.5 g gives yLimit 0.54, so the peak is drawn at about 93% of the
        // half height.
        double yLimit = Math.Max(1e-12, displayAccelerations.Max(v => v >= 0 ? v : -v) * 1.08);
        // Six lines in each direction split the plot into five equal bands. Because the y scale is
        // symmetric, the middle of the plot always falls on zero.
        for (int i = 0; i <= 5; i++)
        {
            float x = plot.Left + plot.Width * i / 5f;
            float y = plot.Top + plot.Height * i / 5f;
            g.DrawLine(gridPen, x, plot.Top, x, plot.Bottom);
            g.DrawLine(gridPen, plot.Left, y, plot.Right, y);
        }
        float zeroY = plot.Top + plot.Height / 2f;
        g.DrawLine(Pens.Gray, plot.Left, zeroY, plot.Right, zeroY);
        int count = Math.Min(displayTimes.Count, displayAccelerations.Count);
        // Only about max(600, 2 × plot width) points are drawn. For example, 40000 samples on an
        // 800 px plot give step 40000 / 1600 = 25.
        int step = Math.Max(1, count / Math.Max(600, plot.Width * 2));
        // The capacity covers the strided samples plus the possible extra final point.
        List<PointF> points = new(count / step + 2);
        double firstTime = displayTimes[0];
        for (int i = 0; i < count; i += step)
        {
            float x = (float)(plot.Left + (displayTimes[i] - firstTime) / xRange * plot.Width);
            // Screen y grows downward, so positive accelerations are subtracted from zeroY to draw
            // above the centre line.
            float y = (float)(zeroY - displayAccelerations[i] / yLimit * (plot.Height / 2.0));
            points.Add(new PointF(x, y));
        }
        // Adds the final sample when the stride skips it, so the trace reaches the end of the
        // record. With count 110 and step 25, index 109 follows index 100.
        if ((count - 1) % step != 0)
        {
            int i = count - 1;
            points.Add(new PointF((float)(plot.Left + (displayTimes[i] - firstTime) / xRange * plot.Width), (float)(zeroY - displayAccelerations[i] / yLimit * (plot.Height / 2.0))));
        }
        // Always true once two samples passed the earlier check, because the first and last
        // samples are both added. DrawLines needs two or more points.
        if (points.Count >= 2)
        {
            g.DrawLines(dataPen, points.ToArray());
        }
        // The -28 offset roughly centres the time label under the plot. The acceleration label
        // sits in the left margin.
        g.DrawString(Lang.T("Zaman [s]"), font, Brushes.DimGray, plot.Left + plot.Width / 2f - 28, plot.Bottom + 5);
        g.DrawString(Lang.T("İvme [g]"), font, Brushes.DimGray, 4, plot.Top + 2);
    }

    /// <summary>
    /// Lists the first lines of the file with 1-based numbers and a marker saying whether each one
    /// is skipped, read, or past the last line, using the raw control values.
    /// </summary>
    private void PreviewLines()
    {
        linePreviewTextBox.Clear();
        if (!File.Exists(SelectedFilePath))
        {
            return;
        }
        // Not clamped here, unlike PreviewData; a skip larger than the listing only marks every
        // shown line as skipped.
        int skip = SkipLines;
        int lastLine = LastLineAutomatic ? int.MaxValue : LastLine;
        string[] preview;
        try
        {
            // Only the first 160 lines are read, so large files still preview quickly.
            preview = File.ReadLines(SelectedFilePath).Take(160).ToArray();
        }
        catch (Exception exception)
        {
            linePreviewTextBox.Text = "Önizleme okunamadı: " + exception.Message;
            return;
        }
        for (int i = 0; i < preview.Length; i++)
        {
            // The same rule as PreviewData marks lines before skip as skipped and 0-based lines at
            // or past lastLine as beyond the range.
            string marker = i < skip ? "Atlanacak" :
                i >= lastLine ? "Son satır sonrası" :
                "Okunacak";
            // Numbers are right-aligned to six characters, so a file of up to 999999 lines keeps
            // the columns aligned.
            linePreviewTextBox.AppendText($"{i + 1,6}. [{marker}] {preview[i]}{Environment.NewLine}");
        }
        // Exactly 160 lines means the file may be longer.
        if (preview.Length == 160)
        {
            linePreviewTextBox.AppendText(Environment.NewLine + "Önizleme 160 satırla sınırlandı." + Environment.NewLine);
        }
    }

    /// <summary>
    /// Tries to recognise a supported header. On success it writes the mode, skip count and time
    /// step into the controls. Otherwise it only reports the first numeric line it finds. Each
    /// control it sets raises its change event, which refreshes the previews when the form is
    /// visible.
    /// </summary>
    private void TryLoadSupportedHeader()
    {
        if (!File.Exists(SelectedFilePath))
        {
            return;
        }
        string[] lines;
        try
        {
            // The whole file is read for the header parser, separately from the previews' own
            // reads.
            lines = File.ReadAllLines(SelectedFilePath);
        }
        catch (Exception exception)
        {
            headerStatusLabel.Text = Lang.T("Dosya okunamadı: " + exception.Message);
            return;
        }

        if (MainForm.TryParseHeader(lines, out int skipLines, out double dt, out int detectedComponents))
        {
            // The upper limit of 10 s matches the time-step control's maximum.
            if (!double.IsFinite(dt) || dt <= 0 || dt > 10)
            {
                headerStatusLabel.Text = Lang.T($"Başlıktaki zaman adımı geçersiz: Δt = {dt} s. Zaman adımını elle girin.");
                // The controls are left unchanged, so the user has to enter a valid time step for
                // uniform reading.
                PreviewLines();
                return;
            }
            // Selecting auto-detect makes PreviewData parse the header again and use its skip
            // count and time step.
            modeComboBox.SelectedIndex = 3;
            // The values are clamped because NumericUpDown throws when Value is set outside
            // Minimum and Maximum.
            skipLinesNumeric.Value = Clamp(skipLines, skipLinesNumeric.Minimum, skipLinesNumeric.Maximum);
            // A header step below the control's 0.000001 minimum is stored as 0.000001.
            // PreviewData in auto-detect mode still uses the header value itself.
            timeStepNumeric.Value = Clamp((decimal)dt, timeStepNumeric.Minimum, timeStepNumeric.Maximum);
            headerStatusLabel.Text = Lang.T($"eMarsa/T-sismik ivme kaydı algılandı: {detectedComponents} bileşen. Uniform veri: Δt = {dt.ToString("0.000000", CultureInfo.GetCultureInfo("tr-TR"))} s. Veri {skipLines + 1}. satırdan başlıyor.");
        }
        else
        {
            int detected = 0;
            int detectedLine = -1;
            // This fallback only reports the first numeric line within 80 lines; it changes no
            // settings.
            for (int i = 0; i < Math.Min(lines.Length, 80); i++)
            {
                // Scans from the top of the file and ignores the skip control, unlike
                // DetectComponentCount.
                int count = MainForm.ExtractNumbers(lines[i]).Count;
                if (count > 0)
                {
                    detected = count;
                    detectedLine = i;
                    break;
                }
            }
            string status;
            if (detectedLine < 0)
            {
                status = "Desteklenen sayısal zaman serisi bilgisi bulunamadı; bilimsel notasyonlu TXT/DAT ve NZSEE .P1 gibi destekli sayısal dosyalar seçilebilir.";
            }
            else
            {
                // Three or more numbers share the multi-column message, which mirrors how
                // DetectComponentCount groups counts.
                status = detected switch
                {
                    1 => $"Tek sütunlu sayısal veri algılandı; veri {detectedLine + 1}. satırdan başlıyor.",
                    2 => $"İki sütunlu sayısal veri algılandı; veri {detectedLine + 1}. satırdan başlıyor.",
                    _ => $"Çok sütunlu sayısal veri algılandı; veri {detectedLine + 1}. satırdan başlıyor."
                };
            }
            headerStatusLabel.Text = Lang.T(status);
        }
        // Runs on both branches so the line markers match any skip count set above.
        PreviewLines();
    }

    /// <summary>
    /// Takes an int for the skip count; it is widened to decimal so it can be compared with the
    /// NumericUpDown limits.
    /// </summary>
    private static decimal Clamp(int value, decimal minimum, decimal maximum)
        => Math.Min(maximum, Math.Max(minimum, value));

    /// <summary>
    /// The decimal overload is used for the time step after the range check has made the cast safe.
    /// </summary>
    private static decimal Clamp(decimal value, decimal minimum, decimal maximum)
        => Math.Min(maximum, Math.Max(minimum, value));

    /// <summary>
    /// Disposes the components container only when disposing from code. The base class then
    /// disposes the child controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            components?.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the controls, sets their layout and wires every event handler. The item order of the
    /// mode, wave and arrival combo boxes must match the index switches in PreviewData and
    /// BuildImportOptions, and the unit item strings must match PreviewData's unit switch. The
    /// control limits here, such as the 0.000001 to 10 s time step, are the bounds that the Clamp
    /// helpers respect.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        titleLabel = new Label();
        subtitleLabel = new Label();
        settingsGroupBox = new GroupBox();
        fileLabel = new Label();
        filePathTextBox = new TextBox();
        browseButton = new Button();
        demoButton = new Button();
        modeLabel = new Label();
        modeComboBox = new ComboBox();
        timeStepLabel = new Label();
        timeStepNumeric = new NumericUpDown();
        skipLinesLabel = new Label();
        skipLinesNumeric = new NumericUpDown();
        lastLineLabel = new Label();
        lastLineNumeric = new NumericUpDown();
        lastLineAutomaticCheckBox = new CheckBox();
        timeColumnLabel = new Label();
        timeColumnNumeric = new NumericUpDown();
        accelerationColumnLabel = new Label();
        accelerationColumnNumeric = new NumericUpDown();
        accelerationUnitLabel = new Label();
        accelerationUnitComboBox = new ComboBox();
        multiplierLabel = new Label();
        multiplierNumeric = new NumericUpDown();
        waveTypeLabel = new Label();
        waveTypeComboBox = new ComboBox();
        arrivalTypeLabel = new Label();
        arrivalTypeComboBox = new ComboBox();
        modeHintLabel = new Label();
        headerStatusLabel = new Label();
        previewGroupBox = new GroupBox();
        previewTabControl = new TabControl();
        linesTabPage = new TabPage();
        dataTabPage = new TabPage();
        linePreviewTextBox = new RichTextBox();
        dataSplitContainer = new SplitContainer();
        chartPanel = new Panel();
        dataGridView = new DataGridView();
        timeGridColumn = new DataGridViewTextBoxColumn();
        accelerationGridColumn = new DataGridViewTextBoxColumn();
        importInfoLabel = new Label();
        previewButton = new Button();
        previewHintLabel = new Label();
        cancelButton = new Button();
        okButton = new Button();
        openFileDialog = new OpenFileDialog();
        ((ISupportInitialize)timeStepNumeric).BeginInit();
        ((ISupportInitialize)skipLinesNumeric).BeginInit();
        ((ISupportInitialize)lastLineNumeric).BeginInit();
        ((ISupportInitialize)timeColumnNumeric).BeginInit();
        ((ISupportInitialize)accelerationColumnNumeric).BeginInit();
        ((ISupportInitialize)multiplierNumeric).BeginInit();
        settingsGroupBox.SuspendLayout();
        previewGroupBox.SuspendLayout();
        SuspendLayout();

        titleLabel.AutoSize = true;
        titleLabel.Font = new Font("Segoe UI", 13f, FontStyle.Bold);
        titleLabel.ForeColor = Color.FromArgb(35, 49, 66);
        titleLabel.Location = new Point(20, 15);
        titleLabel.Name = "titleLabel";
        titleLabel.Size = new Size(221, 25);
        titleLabel.TabIndex = 0;
        titleLabel.Text = "Deprem Kaydı Verisi";

        subtitleLabel.AutoSize = true;
        subtitleLabel.Font = new Font("Segoe UI", 8.5f);
        subtitleLabel.ForeColor = Color.DimGray;
        subtitleLabel.Location = new Point(22, 44);
        subtitleLabel.Name = "subtitleLabel";
        subtitleLabel.Size = new Size(555, 15);
        subtitleLabel.TabIndex = 1;
        subtitleLabel.Text = "TXT, DAT veya ZIP ivme kaydını seçin, satır aralığını ve sütunları belirleyin.";

        settingsGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        settingsGroupBox.Controls.Add(fileLabel);
        settingsGroupBox.Controls.Add(filePathTextBox);
        settingsGroupBox.Controls.Add(browseButton);
        settingsGroupBox.Controls.Add(demoButton);
        settingsGroupBox.Controls.Add(modeLabel);
        settingsGroupBox.Controls.Add(modeComboBox);
        settingsGroupBox.Controls.Add(timeStepLabel);
        settingsGroupBox.Controls.Add(timeStepNumeric);
        settingsGroupBox.Controls.Add(skipLinesLabel);
        settingsGroupBox.Controls.Add(skipLinesNumeric);
        settingsGroupBox.Controls.Add(lastLineLabel);
        settingsGroupBox.Controls.Add(lastLineNumeric);
        settingsGroupBox.Controls.Add(lastLineAutomaticCheckBox);
        settingsGroupBox.Controls.Add(timeColumnLabel);
        settingsGroupBox.Controls.Add(timeColumnNumeric);
        settingsGroupBox.Controls.Add(accelerationColumnLabel);
        settingsGroupBox.Controls.Add(accelerationColumnNumeric);
        settingsGroupBox.Controls.Add(accelerationUnitLabel);
        settingsGroupBox.Controls.Add(accelerationUnitComboBox);
        settingsGroupBox.Controls.Add(multiplierLabel);
        settingsGroupBox.Controls.Add(multiplierNumeric);
        settingsGroupBox.Controls.Add(waveTypeLabel);
        settingsGroupBox.Controls.Add(waveTypeComboBox);
        settingsGroupBox.Controls.Add(arrivalTypeLabel);
        settingsGroupBox.Controls.Add(arrivalTypeComboBox);
        settingsGroupBox.Controls.Add(modeHintLabel);
        settingsGroupBox.Controls.Add(headerStatusLabel);
        settingsGroupBox.Font = new Font("Segoe UI", 9f, FontStyle.Bold);
        settingsGroupBox.Location = new Point(20, 72);
        settingsGroupBox.Name = "settingsGroupBox";
        settingsGroupBox.Padding = new Padding(10);
        settingsGroupBox.Size = new Size(984, 268);
        settingsGroupBox.TabIndex = 2;
        settingsGroupBox.TabStop = false;
        settingsGroupBox.Text = "Dosya ve Okuma Ayarları";

        fileLabel.AutoSize = true;
        fileLabel.Font = new Font("Segoe UI", 8.5f, FontStyle.Bold);
        fileLabel.Location = new Point(16, 29);
        fileLabel.Name = "fileLabel";
        fileLabel.Size = new Size(66, 15);
        fileLabel.Text = "Kayıt dosyası";

        filePathTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        filePathTextBox.Font = new Font("Segoe UI", 9f);
        filePathTextBox.Location = new Point(16, 49);
        filePathTextBox.Name = "filePathTextBox";
        filePathTextBox.Size = new Size(823, 23);
        filePathTextBox.TabIndex = 0;

        browseButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        browseButton.Location = new Point(849, 47);
        browseButton.Name = "browseButton";
        browseButton.Size = new Size(118, 27);
        browseButton.TabIndex = 1;
        browseButton.Text = "Gözat...";
        browseButton.UseVisualStyleBackColor = true;
        browseButton.Click += BrowseButton_Click;

        demoButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        demoButton.BackColor = Color.FromArgb(238, 245, 252);
        demoButton.FlatStyle = FlatStyle.Flat;
        demoButton.ForeColor = Color.FromArgb(28, 93, 153);
        demoButton.Location = new Point(849, 78);
        demoButton.Name = "demoButton";
        demoButton.Size = new Size(118, 27);
        demoButton.TabIndex = 20;
        demoButton.Text = "Deprem Kayıtları";
        demoButton.UseVisualStyleBackColor = false;
        demoButton.Click += DemoButton_Click;

        modeLabel.AutoSize = true;
        modeLabel.Font = new Font("Segoe UI", 8.5f, FontStyle.Bold);
        modeLabel.Location = new Point(16, 87);
        modeLabel.Name = "modeLabel";
        modeLabel.Size = new Size(65, 15);
        modeLabel.Text = "Veri biçimi";

        modeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
        modeComboBox.Font = new Font("Segoe UI", 9f);
        modeComboBox.FormattingEnabled = true;
        modeComboBox.Items.AddRange(new object[] { "Tek sütun (uniform)", "Zaman ve ivme sütunları", "Çok sütunlu (uniform)", "Otomatik algıla" });
        modeComboBox.Location = new Point(16, 106);
        modeComboBox.Name = "modeComboBox";
        modeComboBox.Size = new Size(318, 23);
        modeComboBox.TabIndex = 2;
        modeComboBox.SelectedIndexChanged += ModeComboBox_SelectedIndexChanged;

        timeStepLabel.AutoSize = true;
        timeStepLabel.Font = new Font("Segoe UI", 8.5f, FontStyle.Bold);
        timeStepLabel.Location = new Point(352, 87);
        timeStepLabel.Name = "timeStepLabel";
        timeStepLabel.Size = new Size(112, 15);
        timeStepLabel.Text = "Zaman adımı Δt [s]";

        timeStepNumeric.DecimalPlaces = 6;
        timeStepNumeric.Font = new Font("Segoe UI", 9f);
        timeStepNumeric.Increment = 0.001M;
        timeStepNumeric.Location = new Point(352, 106);
        timeStepNumeric.Maximum = 10M;
        timeStepNumeric.Minimum = 0.000001M;
        timeStepNumeric.Name = "timeStepNumeric";
        timeStepNumeric.Size = new Size(130, 23);
        timeStepNumeric.TabIndex = 3;
        timeStepNumeric.Value = 0.005M;
        timeStepNumeric.ValueChanged += Setting_Changed;

        skipLinesLabel.AutoSize = true;
        skipLinesLabel.Font = new Font("Segoe UI", 8.5f, FontStyle.Bold);
        skipLinesLabel.Location = new Point(500, 87);
        skipLinesLabel.Name = "skipLinesLabel";
        skipLinesLabel.Size = new Size(125, 15);
        skipLinesLabel.Text = "Atlanacak satır sayısı";

        skipLinesNumeric.Font = new Font("Segoe UI", 9f);
        skipLinesNumeric.Location = new Point(500, 106);
        skipLinesNumeric.Maximum = 100000000M;
        skipLinesNumeric.Name = "skipLinesNumeric";
        skipLinesNumeric.Size = new Size(126, 23);
        skipLinesNumeric.TabIndex = 4;
        skipLinesNumeric.ValueChanged += LineRange_ValueChanged;

        lastLineLabel.AutoSize = true;
        lastLineLabel.Font = new Font("Segoe UI", 8.5f, FontStyle.Bold);
        lastLineLabel.Location = new Point(646, 87);
        lastLineLabel.Name = "lastLineLabel";
        lastLineLabel.Size = new Size(115, 15);
        lastLineLabel.Text = "Son okunacak satır";

        lastLineNumeric.Font = new Font("Segoe UI", 9f);
        lastLineNumeric.Location = new Point(646, 106);
        lastLineNumeric.Maximum = 100000000M;
        lastLineNumeric.Minimum = 1M;
        lastLineNumeric.Name = "lastLineNumeric";
        lastLineNumeric.Size = new Size(126, 23);
        lastLineNumeric.TabIndex = 5;
        lastLineNumeric.Value = 1000000M;
        lastLineNumeric.ValueChanged += LineRange_ValueChanged;

        lastLineAutomaticCheckBox.AutoSize = true;
        lastLineAutomaticCheckBox.Font = new Font("Segoe UI", 8.5f);
        lastLineAutomaticCheckBox.Location = new Point(785, 108);
        lastLineAutomaticCheckBox.Name = "lastLineAutomaticCheckBox";
        lastLineAutomaticCheckBox.Size = new Size(77, 19);
        lastLineAutomaticCheckBox.TabIndex = 6;
        lastLineAutomaticCheckBox.Text = "Otomatik";
        lastLineAutomaticCheckBox.UseVisualStyleBackColor = true;
        lastLineAutomaticCheckBox.CheckedChanged += LastLineAutomaticCheckBox_CheckedChanged;

        timeColumnLabel.AutoSize = true;
        timeColumnLabel.Font = new Font("Segoe UI", 8.5f, FontStyle.Bold);
        timeColumnLabel.Location = new Point(16, 145);
        timeColumnLabel.Name = "timeColumnLabel";
        timeColumnLabel.Size = new Size(82, 15);
        timeColumnLabel.Text = "Zaman sütunu";

        timeColumnNumeric.Font = new Font("Segoe UI", 9f);
        timeColumnNumeric.Location = new Point(16, 164);
        timeColumnNumeric.Maximum = 100M;
        timeColumnNumeric.Minimum = 1M;
        timeColumnNumeric.Name = "timeColumnNumeric";
        timeColumnNumeric.Size = new Size(100, 23);
        timeColumnNumeric.TabIndex = 7;
        timeColumnNumeric.Value = 1M;
        timeColumnNumeric.ValueChanged += Setting_Changed;

        accelerationColumnLabel.AutoSize = true;
        accelerationColumnLabel.Font = new Font("Segoe UI", 8.5f, FontStyle.Bold);
        accelerationColumnLabel.Location = new Point(132, 145);
        accelerationColumnLabel.Name = "accelerationColumnLabel";
        accelerationColumnLabel.Size = new Size(76, 15);
        accelerationColumnLabel.Text = "İvme sütunu";

        accelerationColumnNumeric.Font = new Font("Segoe UI", 9f);
        accelerationColumnNumeric.Location = new Point(132, 164);
        accelerationColumnNumeric.Maximum = 100M;
        accelerationColumnNumeric.Minimum = 1M;
        accelerationColumnNumeric.Name = "accelerationColumnNumeric";
        accelerationColumnNumeric.Size = new Size(100, 23);
        accelerationColumnNumeric.TabIndex = 8;
        accelerationColumnNumeric.Value = 2M;
        accelerationColumnNumeric.ValueChanged += Setting_Changed;

        accelerationUnitLabel.AutoSize = true;
        accelerationUnitLabel.Font = new Font("Segoe UI", 8.5f, FontStyle.Bold);
        accelerationUnitLabel.Location = new Point(248, 145);
        accelerationUnitLabel.Name = "accelerationUnitLabel";
        accelerationUnitLabel.Size = new Size(68, 15);
        accelerationUnitLabel.Text = "İvme birimi";

        accelerationUnitComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
        accelerationUnitComboBox.Font = new Font("Segoe UI", 9f);
        accelerationUnitComboBox.FormattingEnabled = true;
        accelerationUnitComboBox.Items.AddRange(new object[] { "g", "m/s²", "mm/s²" });
        accelerationUnitComboBox.Location = new Point(248, 164);
        accelerationUnitComboBox.Name = "accelerationUnitComboBox";
        accelerationUnitComboBox.Size = new Size(112, 23);
        accelerationUnitComboBox.TabIndex = 9;
        accelerationUnitComboBox.SelectedIndexChanged += Setting_Changed;

        multiplierLabel.AutoSize = true;
        multiplierLabel.Font = new Font("Segoe UI", 8.5f, FontStyle.Bold);
        multiplierLabel.Location = new Point(378, 145);
        multiplierLabel.Name = "multiplierLabel";
        multiplierLabel.Size = new Size(48, 15);
        multiplierLabel.Text = "Çarpan";

        multiplierNumeric.DecimalPlaces = 6;
        multiplierNumeric.Font = new Font("Segoe UI", 9f);
        multiplierNumeric.Location = new Point(378, 164);
        multiplierNumeric.Maximum = 1000000M;
        multiplierNumeric.Minimum = -1000000M;
        multiplierNumeric.Name = "multiplierNumeric";
        multiplierNumeric.Size = new Size(120, 23);
        multiplierNumeric.TabIndex = 10;
        multiplierNumeric.Value = 1M;
        multiplierNumeric.ValueChanged += Setting_Changed;

        waveTypeLabel.AutoSize = true;
        waveTypeLabel.Font = new Font("Segoe UI", 8.5f, FontStyle.Bold);
        waveTypeLabel.Location = new Point(18, 205);
        waveTypeLabel.Name = "waveTypeLabel";
        waveTypeLabel.Size = new Size(96, 15);
        waveTypeLabel.Text = "Dalga türü";

        waveTypeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
        waveTypeComboBox.Font = new Font("Segoe UI", 9f);
        waveTypeComboBox.FormattingEnabled = true;
        waveTypeComboBox.Items.AddRange(new object[] { "Varsayılan", "P", "SV" });
        waveTypeComboBox.Location = new Point(18, 224);
        waveTypeComboBox.Name = "waveTypeComboBox";
        waveTypeComboBox.Size = new Size(210, 23);
        waveTypeComboBox.TabIndex = 11;
        waveTypeComboBox.SelectedIndexChanged += Setting_Changed;

        arrivalTypeLabel.AutoSize = true;
        arrivalTypeLabel.Font = new Font("Segoe UI", 8.5f, FontStyle.Bold);
        arrivalTypeLabel.Location = new Point(248, 205);
        arrivalTypeLabel.Name = "arrivalTypeLabel";
        arrivalTypeLabel.Size = new Size(92, 15);
        arrivalTypeLabel.Text = "Geliş türü";

        arrivalTypeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
        arrivalTypeComboBox.Font = new Font("Segoe UI", 9f);
        arrivalTypeComboBox.FormattingEnabled = true;
        arrivalTypeComboBox.Items.AddRange(new object[] { "Varsayılan", "Düşey", "Ters", "Yüzey", "Vs30 sahası" });
        arrivalTypeComboBox.Location = new Point(248, 224);
        arrivalTypeComboBox.Name = "arrivalTypeComboBox";
        arrivalTypeComboBox.Size = new Size(210, 23);
        arrivalTypeComboBox.TabIndex = 12;
        arrivalTypeComboBox.SelectedIndexChanged += Setting_Changed;

        modeHintLabel.Font = new Font("Segoe UI", 8f);
        modeHintLabel.ForeColor = Color.DimGray;
        modeHintLabel.Location = new Point(516, 145);
        modeHintLabel.Name = "modeHintLabel";
        modeHintLabel.Size = new Size(440, 19);
        modeHintLabel.Text = "Uniform veride ivme değerleri sabit zaman adımıyla okunur.";

        headerStatusLabel.Font = new Font("Segoe UI", 8f);
        headerStatusLabel.ForeColor = Color.FromArgb(38, 86, 126);
        headerStatusLabel.Location = new Point(516, 168);
        headerStatusLabel.Name = "headerStatusLabel";
        headerStatusLabel.Size = new Size(440, 41);
        headerStatusLabel.Text = "Dosya seçildiğinde başlık bilgisi burada gösterilir.";

        previewGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        previewGroupBox.Controls.Add(previewTabControl);
        previewGroupBox.Controls.Add(previewButton);
        previewGroupBox.Controls.Add(previewHintLabel);
        previewGroupBox.Font = new Font("Segoe UI", 9f, FontStyle.Bold);
        previewGroupBox.Location = new Point(20, 352);
        previewGroupBox.Name = "previewGroupBox";
        previewGroupBox.Padding = new Padding(10);
        previewGroupBox.Size = new Size(984, 350);
        previewGroupBox.TabIndex = 3;
        previewGroupBox.TabStop = false;
        previewGroupBox.Text = "Önizleme";

        previewTabControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        previewTabControl.Location = new Point(16, 28);
        previewTabControl.Name = "previewTabControl";
        previewTabControl.Size = new Size(950, 268);
        previewTabControl.TabIndex = 0;
        previewTabControl.TabPages.AddRange(new TabPage[] { linesTabPage, dataTabPage });

        linesTabPage.Location = new Point(4, 29);
        linesTabPage.Size = new Size(942, 235);
        dataTabPage.Location = new Point(4, 29);
        dataTabPage.Size = new Size(942, 235);
        linesTabPage.Text = "Satırlar";
        linesTabPage.BackColor = Color.White;
        linesTabPage.Controls.Add(linePreviewTextBox);
        dataTabPage.Text = "Veri ve Grafik";
        dataTabPage.BackColor = Color.White;
        dataTabPage.Controls.Add(dataSplitContainer);
        dataTabPage.Controls.Add(importInfoLabel);

        linePreviewTextBox.Dock = DockStyle.Fill;
        linePreviewTextBox.BackColor = Color.White;
        linePreviewTextBox.Font = new Font("Consolas", 9f);
        linePreviewTextBox.Name = "linePreviewTextBox";
        linePreviewTextBox.ReadOnly = true;
        linePreviewTextBox.TabIndex = 0;
        linePreviewTextBox.Text = string.Empty;
        linePreviewTextBox.WordWrap = false;

        importInfoLabel.Dock = DockStyle.Top;
        importInfoLabel.Height = 24;
        importInfoLabel.Padding = new Padding(6, 0, 0, 0);
        importInfoLabel.TextAlign = ContentAlignment.MiddleLeft;
        importInfoLabel.Font = new Font("Segoe UI", 8f);
        importInfoLabel.ForeColor = Color.DimGray;
        importInfoLabel.Text = "Veri önizlemesi bekleniyor.";

        dataSplitContainer.Size = new Size(1650, 980);
        dataSplitContainer.Dock = DockStyle.Fill;
        dataSplitContainer.Orientation = Orientation.Vertical;
        dataSplitContainer.SplitterDistance = 590;
        dataSplitContainer.SplitterWidth = 5;
        dataSplitContainer.Panel1.Controls.Add(chartPanel);
        dataSplitContainer.Panel2.Controls.Add(dataGridView);

        chartPanel.Dock = DockStyle.Fill;
        chartPanel.BackColor = Color.White;
        chartPanel.BorderStyle = BorderStyle.FixedSingle;
        chartPanel.Paint += ChartPanel_Paint;

        dataGridView.Dock = DockStyle.Fill;
        dataGridView.AllowUserToAddRows = false;
        dataGridView.AllowUserToDeleteRows = false;
        dataGridView.ReadOnly = true;
        dataGridView.RowHeadersVisible = false;
        dataGridView.SelectionMode = DataGridViewSelectionMode.CellSelect;
        dataGridView.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
        dataGridView.BackgroundColor = Color.White;
        dataGridView.Columns.AddRange(new DataGridViewColumn[] { timeGridColumn, accelerationGridColumn });

        timeGridColumn.Name = "timeGridColumn";
        timeGridColumn.HeaderText = "Zaman [s]";
        timeGridColumn.Width = 105;
        accelerationGridColumn.Name = "accelerationGridColumn";
        accelerationGridColumn.HeaderText = "İvme [g]";
        accelerationGridColumn.Width = 105;

        previewButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        previewButton.Location = new Point(16, 306);
        previewButton.Name = "previewButton";
        previewButton.Size = new Size(148, 29);
        previewButton.TabIndex = 1;
        previewButton.Text = "Önizlemeyi Yenile";
        previewButton.UseVisualStyleBackColor = true;
        previewButton.Click += PreviewButton_Click;

        previewHintLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        previewHintLabel.AutoSize = true;
        previewHintLabel.Font = new Font("Segoe UI", 8f);
        previewHintLabel.ForeColor = Color.DimGray;
        previewHintLabel.Location = new Point(178, 313);
        previewHintLabel.Name = "previewHintLabel";
        previewHintLabel.Size = new Size(411, 13);
        previewHintLabel.Text = "Ayarları değiştirdikten sonra önizlemeyi yenileyebilirsiniz.";

        cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        cancelButton.Location = new Point(802, 717);
        cancelButton.Name = "cancelButton";
        cancelButton.Size = new Size(92, 32);
        cancelButton.TabIndex = 4;
        cancelButton.Text = "İptal";
        cancelButton.UseVisualStyleBackColor = true;
        cancelButton.Click += CancelButton_Click;

        okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        okButton.BackColor = Color.FromArgb(28, 93, 153);
        okButton.FlatAppearance.BorderSize = 0;
        okButton.FlatStyle = FlatStyle.Flat;
        okButton.Font = new Font("Segoe UI", 9f, FontStyle.Bold);
        okButton.ForeColor = Color.White;
        okButton.Location = new Point(902, 717);
        okButton.Name = "okButton";
        okButton.Size = new Size(102, 32);
        okButton.TabIndex = 5;
        okButton.Text = "İçe Aktar";
        okButton.UseVisualStyleBackColor = false;
        okButton.Click += OkButton_Click;

        openFileDialog.Filter = "Kayıt dosyaları (*.txt;*.dat;*.zip;*.p1)|*.txt;*.dat;*.zip;*.p1|Tüm dosyalar (*.*)|*.*";
        openFileDialog.Title = "Deprem kaydı seçin";

        AcceptButton = okButton;
        AutoScaleDimensions = new SizeF(7f, 15f);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.FromArgb(244, 246, 249);
        CancelButton = cancelButton;
        ClientSize = new Size(1024, 766);
        Controls.Add(okButton);
        Controls.Add(cancelButton);
        Controls.Add(previewGroupBox);
        Controls.Add(settingsGroupBox);
        Controls.Add(subtitleLabel);
        Controls.Add(titleLabel);
        Font = new Font("Segoe UI", 9f);
        FormBorderStyle = FormBorderStyle.Sizable;
        MaximizeBox = false;
        MinimizeBox = false;
        MinimumSize = new Size(900, 650);
        Name = "RecordImportForm";
        ShowIcon = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "Deprem Kaydı İçe Aktar";
        ((ISupportInitialize)timeStepNumeric).EndInit();
        ((ISupportInitialize)skipLinesNumeric).EndInit();
        ((ISupportInitialize)lastLineNumeric).EndInit();
        ((ISupportInitialize)timeColumnNumeric).EndInit();
        ((ISupportInitialize)accelerationColumnNumeric).EndInit();
        ((ISupportInitialize)multiplierNumeric).EndInit();
        settingsGroupBox.ResumeLayout(false);
        settingsGroupBox.PerformLayout();
        previewGroupBox.ResumeLayout(false);
        previewGroupBox.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }
}
