/*
 * Lets the user edit a layered shear-wave velocity profile that starts at the foundation depth Df,
 * and computes the harmonic-mean velocity over the window Df to Df + 30 m together with a soil
 * class. Grid rows are kept end to end: LoadRows builds them from Df, ActiveEditor_TextChanged
 * passes a typed end depth on to the next row's start, and NormalizeStarts rebuilds every start
 * after an edit or delete. CollectValidRows supplies the complete layers to both CalculateVs30 and
 * the graph painter. Saving, or closing after changes, publishes Records and Vs30 with
 * DialogResult.OK.
 */
using System.Drawing.Drawing2D;
using System.Globalization;
using QuadeLin.Ortak;
using BrireVio.Models;

namespace BrireVio;

/// <summary>
/// TBDY 2018 Deprem Zemin Profili 30 m ortalama kayma dalga hızına göre Vs profili girer.
/// </summary>
public partial class VsProfileForm : Form
{
    /// <summary>
    /// Top of the profile: the first row starts here, and the calculation window runs from here to
    /// 30 m deeper.
    /// </summary>
    private readonly decimal _foundationDepth;
    /// <summary>
    /// Set while the code itself writes grid cells, so the edit, validation and text-change
    /// handlers ignore those writes.
    /// </summary>
    private bool _loading;
    /// <summary>
    /// Set by user edits and deletes; FormClosing only prompts or publishes results when it is
    /// true.
    /// </summary>
    private bool _hasChanges;
    /// <summary>
    /// Editing TextBox currently hooked to ActiveEditor_TextChanged; kept so its handler can be
    /// detached when the grid hands out another editor.
    /// </summary>
    private TextBox? _activeEditor;

    /// <summary>
    /// Last computed value; 0 means it could not be determined.
    /// </summary>
    public decimal Vs30 { get; private set; }
    /// <summary>
    /// Filled only by btnSave_Click or by FormClosing after changes.
    /// </summary>
    public List<VsProfileRecord> Records { get; private set; } = new();

    public VsProfileForm(decimal foundationDepth, IEnumerable<VsProfileRecord> records)
    {
        // InitializeComponent has to run before the labels are written and rows are loaded, and
        // CalculateVs30 runs last so the labels and graph reflect the loaded profile.
        _foundationDepth = foundationDepth;
        InitializeComponent();
        PencereSabitleme.Uygula(this);
        lblFoundationValue.Text = $"Df = {_foundationDepth:0.00} m";
        lblLimitValue.Text = OrtakDil.K("Azami değerlendirme kotu = {0:0.00} m", _foundationDepth + 30m);
        LoadRows(records);
        CalculateVs30();
    }

    /// <summary>
    /// Drops records without positive thickness or velocity, sorts them by start, and lays them end
    /// to end from Df. Example: Df = 2, records 0–5 at 200 and 5–12 at 300 give rows 2–5 at 200 and
    /// 5–12 at 300, then a blank row starting at 12.
    /// </summary>
    private void LoadRows(IEnumerable<VsProfileRecord> records)
    {
        _loading = true;
        dgvProfile.Rows.Clear();

        var ordered = records
            .Where(item => item.EndDepth > item.StartDepth && item.ShearWaveVelocity > 0m)
            .OrderBy(item => item.StartDepth)
            .ToList();

        decimal currentStart = _foundationDepth;
        foreach (var item in ordered)
        {
            // Layers lying entirely above Df are skipped.
            if (item.EndDepth <= _foundationDepth)
                continue;

            decimal currentEnd = Math.Max(currentStart, item.EndDepth);
            dgvProfile.Rows.Add(currentStart, currentEnd, item.ShearWaveVelocity, "Sil");
            currentStart = currentEnd;
        }

        // A trailing blank row is the input row for the next layer; its start is the last end.
        dgvProfile.Rows.Add(currentStart, null, null, "Sil");
        _loading = false;
    }

    /// <summary>
    /// After a committed edit, starts are re-chained; if the edited row is the last one and is
    /// complete, a blank row starting at its end is appended and focus moves to its end cell once
    /// the edit event has finished.
    /// </summary>
    private void dgvProfile_CellEndEdit(object? sender, DataGridViewCellEventArgs e)
    {
        if (_loading || e.RowIndex < 0)
            return;

        _hasChanges = true;
        NormalizeStarts();

        var row = dgvProfile.Rows[e.RowIndex];
        decimal start = ParseDecimal(row.Cells[colVsStart.Index].Value);
        decimal end = ParseDecimal(row.Cells[colVsEnd.Index].Value);
        decimal vs = ParseDecimal(row.Cells[colVsVelocity.Index].Value);

        if (end > start && vs > 0m && e.RowIndex == dgvProfile.Rows.Count - 1)
        {
            int nextRow = dgvProfile.Rows.Add(end, null, null, "Sil");
            BeginInvoke(() => dgvProfile.CurrentCell = dgvProfile.Rows[nextRow].Cells[colVsEnd.Index]);
        }

        CalculateVs30();
    }

    /// <summary>
    /// Only end-depth cells are checked, and an empty entry is allowed. An end not greater than the
    /// row start cancels validation, which keeps the editor open, sets the row error text and shows
    /// a warning after the event returns.
    /// </summary>
    private void dgvProfile_CellValidating(object? sender, DataGridViewCellValidatingEventArgs e)
    {
        if (_loading || e.RowIndex < 0 || e.ColumnIndex != colVsEnd.Index)
            return;

        string text = Convert.ToString(e.FormattedValue, CultureInfo.CurrentCulture)?.Trim() ?? string.Empty;
        if (text.Length == 0)
            return;

        decimal start = ParseDecimal(dgvProfile.Rows[e.RowIndex].Cells[colVsStart.Index].Value);
        decimal end = ParseDecimal(text);
        if (end > start)
        {
            dgvProfile.Rows[e.RowIndex].ErrorText = string.Empty;
            return;
        }

        e.Cancel = true;
        dgvProfile.Rows[e.RowIndex].ErrorText = $"Bitiş derinliği {start:0.00} m'den büyük olmalıdır.";
        BeginInvoke(() => Mesaj.Show(
            this,
            $"Derinlik aşağı doğru artmalıdır. Bitiş derinliği {start:0.00} m'den büyük olmalıdır.",
            "Vs Profili",
            MessageBoxButtons.OK,
            MessageBoxIcon.Warning));
    }

    /// <summary>
    /// Deleting the only row re-adds a blank row at Df so an input row is always present; starts
    /// below the removed row are then re-chained.
    /// </summary>
    private void dgvProfile_CellContentClick(object? sender, DataGridViewCellEventArgs e)
    {
        if (e.RowIndex < 0 || e.ColumnIndex != colVsDelete.Index)
            return;

        dgvProfile.Rows.RemoveAt(e.RowIndex);

        if (dgvProfile.Rows.Count == 0)
        {
            dgvProfile.Rows.Add(_foundationDepth, null, null, "Sil");
        }

        _hasChanges = true;
        NormalizeStarts();
        CalculateVs30();
    }

    /// <summary>
    /// Moves the TextChanged hook from the previous editor to the new one. Afterwards, if the
    /// editor still shows the cell's value the text is selected so typing replaces it; if a
    /// keystroke has already changed it, the caret goes to the end.
    /// </summary>
    private void dgvProfile_EditingControlShowing(object? sender, DataGridViewEditingControlShowingEventArgs e)
    {
        if (_activeEditor != null)
            _activeEditor.TextChanged -= ActiveEditor_TextChanged;

        _activeEditor = e.Control as TextBox;
        if (_activeEditor == null)
            return;

        _activeEditor.TextChanged += ActiveEditor_TextChanged;
        var editor = _activeEditor;
        var originalText = dgvProfile.CurrentCell?.FormattedValue?.ToString() ?? string.Empty;
        BeginInvoke(() =>
        {
            if (editor.IsDisposed)
                return;

            if (editor.Text == originalText)
                editor.SelectAll();
            else
                editor.SelectionStart = editor.Text.Length;
        });
    }

    /// <summary>
    /// Runs on each keystroke in an end or Vs cell. Typing into the last row appends a blank row at
    /// once; that row is then no longer last, so later keystrokes add no more rows. Example: row
    /// start 5, typing "1" adds a row starting at 5, and after "12" the next row's start becomes
    /// 12.
    /// </summary>
    private void ActiveEditor_TextChanged(object? sender, EventArgs e)
    {
        if (_loading || dgvProfile.CurrentCell == null || sender is not TextBox editor)
            return;

        int rowIndex = dgvProfile.CurrentCell.RowIndex;
        int columnIndex = dgvProfile.CurrentCell.ColumnIndex;
        if (rowIndex < 0 ||
            (columnIndex != colVsEnd.Index && columnIndex != colVsVelocity.Index))
            return;

        if (rowIndex == dgvProfile.Rows.Count - 1 && !string.IsNullOrWhiteSpace(editor.Text))
        {
            decimal lastStart = ParseDecimal(dgvProfile.Rows[rowIndex].Cells[colVsStart.Index].Value);
            decimal typedEnd = columnIndex == colVsEnd.Index
                ? ParseDecimal(editor.Text)
                : ParseDecimal(dgvProfile.Rows[rowIndex].Cells[colVsEnd.Index].Value);
            if (typedEnd <= lastStart)
                typedEnd = lastStart;

            dgvProfile.Rows.Add(typedEnd, null, null, "Sil");
            _hasChanges = true;
        }

        if (columnIndex == colVsEnd.Index && rowIndex + 1 < dgvProfile.Rows.Count)
        {
            decimal rowStart = ParseDecimal(dgvProfile.Rows[rowIndex].Cells[colVsStart.Index].Value);
            decimal typedEnd = ParseDecimal(editor.Text);
            dgvProfile.Rows[rowIndex + 1].Cells[colVsStart.Index].Value = typedEnd > rowStart ? typedEnd : rowStart;
        }
    }

    /// <summary>
    /// Walks the rows top down, starting at Df. The running start only advances when a row's end
    /// exceeds it, so a blank or invalid row inherits the previous start.
    /// </summary>
    private void NormalizeStarts()
    {
        _loading = true;
        decimal currentStart = _foundationDepth;
        foreach (DataGridViewRow row in dgvProfile.Rows)
        {
            row.Cells[colVsStart.Index].Value = currentStart;
            decimal end = ParseDecimal(row.Cells[colVsEnd.Index].Value);
            if (end > currentStart)
                currentStart = end;
        }
        _loading = false;
    }

    /// <summary>
    /// Calculation is refused while incomplete rows exist.
    /// </summary>
    private void btnCalculate_Click(object? sender, EventArgs e)
    {
        if (UyariEksikSatir())
            return;
        CalculateVs30();
    }

    /// <summary>
    /// Counts rows that have an end or a Vs entered but do not form a valid layer; fully blank
    /// rows, such as the trailing input row, are skipped. The first such row index is returned
    /// through the out parameter, or -1 if there is none.
    /// </summary>
    private int EksikSatirSayisi(out int ilkSatir)
    {
        ilkSatir = -1;
        int eksik = 0;
        foreach (DataGridViewRow row in dgvProfile.Rows)
        {
            var endText = Convert.ToString(row.Cells[colVsEnd.Index].Value, CultureInfo.CurrentCulture)?.Trim() ?? string.Empty;
            var vsText = Convert.ToString(row.Cells[colVsVelocity.Index].Value, CultureInfo.CurrentCulture)?.Trim() ?? string.Empty;
            if (endText.Length == 0 && vsText.Length == 0)
                continue;
            decimal rowStart = ParseDecimal(row.Cells[colVsStart.Index].Value);
            decimal rowEnd = ParseDecimal(endText);
            decimal rowVelocity = ParseDecimal(vsText);
            if (rowEnd > rowStart && rowVelocity > 0m)
                continue;
            eksik++;
            if (ilkSatir < 0)
                ilkSatir = row.Index;
        }
        return eksik;
    }

    /// <summary>
    /// Returns true after warning and moving to the first incomplete row's end cell; callers then
    /// stop.
    /// </summary>
    private bool UyariEksikSatir()
    {
        int eksik = EksikSatirSayisi(out int ilkSatir);
        if (eksik == 0) return false;
        Mesaj.Show(this, OrtakDil.K("Vs profilinde {0} eksik satır var (başlangıç, bitiş kotu ve Vs hızının üçü de girilmeli; bitiş kotu başlangıçtan büyük olmalı). Eksik satırları tamamlayın ya da silin; hesap yapılmadı.", eksik), "Vs Profili", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        if (ilkSatir >= 0 && ilkSatir < dgvProfile.Rows.Count)
            dgvProfile.CurrentCell = dgvProfile.Rows[ilkSatir].Cells[colVsEnd.Index];
        return true;
    }

    /// <summary>
    /// Clips each valid layer to Df..Df+30, then sums thicknesses H and H/Vs. Example with Df = 0:
    /// 0–10 at 200 and 10–40 at 400 clip to 10 and 20 m, giving 0.05 + 0.05 = 0.1 and 30 / 0.1 =
    /// 300 m/s, class ZD. A shorter profile counts only the thickness it covers, which the coverage
    /// label shows.
    /// </summary>
    private bool CalculateVs30()
    {
        var records = CollectValidRows();
        decimal toDepth = _foundationDepth + 30m;
        decimal totalCounted = 0m;
        decimal calculationDenominator = 0m;

        foreach (var record in records)
        {
            decimal usableStart = Math.Max(_foundationDepth, record.StartDepth);
            decimal usableEnd = Math.Min(toDepth, record.EndDepth);
            decimal thickness = Math.Max(0m, usableEnd - usableStart);

            if (thickness <= 0m || record.ShearWaveVelocity <= 0m)
                continue;

            totalCounted += thickness;
            calculationDenominator += thickness / record.ShearWaveVelocity;
            // The loop stops once the window bottom is reached; this relies on the ascending order
            // from CollectValidRows.
            if (usableEnd >= toDepth)
                break;
        }

        Vs30 = calculationDenominator <= 0m ? 0m : totalCounted / calculationDenominator;
        lblCoverageValue.Text = OrtakDil.K("Mevcut veriden değerlendirilen ΣHi = {0:0.00} m", totalCounted);
        lblResultValue.Text = Vs30 <= 0m ? "Vs30 = Belirlenmedi" : $"Vs30 = {Vs30:0.00} m/s";
        lblClassValue.Text = Vs30 <= 0m ? "Vs tabanlı sınıf: —" : "Vs tabanlı sınıf: " + ClassFromVs(Vs30);
        pnlVsGraph.Invalidate();
        return Vs30 > 0m;
    }

    private void pnlVsGraph_Resize(object? sender, EventArgs e)
    {
        pnlVsGraph.Invalidate();
    }

    /// <summary>
    /// The plot area sits below the title label with small margins and is at least 10 px each way;
    /// layers are collected again on each paint, so an Invalidate shows the current grid.
    /// </summary>
    private void pnlVsGraph_Paint(object? sender, PaintEventArgs e)
    {
        var g = e.Graphics;
        g.Clear(Color.White);
        var plot = new RectangleF(6f, lblVsGraphTitle.Bottom + 4f, Math.Max(10, pnlVsGraph.ClientSize.Width - 12), Math.Max(10, pnlVsGraph.ClientSize.Height - lblVsGraphTitle.Bottom - 8));
        VsProfilCizimi.Ciz(g, plot, CollectValidRows(), _foundationDepth, Vs30, 1f, "Segoe UI", null);
    }

    /// <summary>
    /// Keeps only complete rows; values that fail to parse become 0 and so drop the row.
    /// </summary>
    private List<VsProfileRecord> CollectValidRows()
    {
        var records = new List<VsProfileRecord>();
        foreach (DataGridViewRow row in dgvProfile.Rows)
        {
            decimal start = ParseDecimal(row.Cells[colVsStart.Index].Value);
            decimal end = ParseDecimal(row.Cells[colVsEnd.Index].Value);
            decimal vs = ParseDecimal(row.Cells[colVsVelocity.Index].Value);

            if (end <= start || vs <= 0m)
                continue;

            records.Add(new VsProfileRecord
            {
                StartDepth = start,
                EndDepth = end,
                ShearWaveVelocity = vs
            });
        }

        return records.OrderBy(item => item.StartDepth).ToList();
    }

    /// <summary>
    /// Because DialogResult is OK before Close, FormClosing returns without prompting.
    /// </summary>
    private void btnSave_Click(object? sender, EventArgs e)
    {
        if (UyariEksikSatir())
            return;
        Records = CollectValidRows();
        CalculateVs30();
        DialogResult = DialogResult.OK;
        Close();
    }

    /// <summary>
    /// Closing without Save: with no changes nothing happens. Incomplete rows need a Yes to close.
    /// If no valid rows remain, the dialog result is left unchanged; otherwise the valid rows are
    /// published with OK.
    /// </summary>
    private void VsProfileForm_FormClosing(object? sender, FormClosingEventArgs e)
    {
        if (!_hasChanges || DialogResult == DialogResult.OK)
            return;

        int eksik = EksikSatirSayisi(out _);
        if (eksik > 0 && Mesaj.Show(this,
            OrtakDil.K("Vs profilinde eksik satırlar var; kapatırsanız bu satırlar kaydedilmez. Kapatılsın mı?"),
            "Vs Profili", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
        {
            e.Cancel = true;
            return;
        }

        Records = CollectValidRows();
        if (Records.Count == 0)
            return;

        CalculateVs30();
        DialogResult = DialogResult.OK;
    }

    /// <summary>
    /// Tries the current culture without thousands separators first, so "1,5" in a comma-decimal
    /// culture is 1.5. It then retries with commas turned into dots under the invariant culture,
    /// and returns 0 if both attempts fail.
    /// </summary>
    private static decimal ParseDecimal(object? value)
    {
        string text = Convert.ToString(value, CultureInfo.CurrentCulture) ?? string.Empty;
        if (decimal.TryParse(text, NumberStyles.Number & ~NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out decimal result))
            return result;
        if (decimal.TryParse(text.Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out result))
            return result;
        return 0m;
    }

    /// <summary>
    /// Boundaries: exactly 1500 gives ZB, 760 gives ZB, 360 gives ZC, 180 gives ZD, and anything
    /// below 180 gives ZE.
    /// </summary>
    private static string ClassFromVs(decimal value)
    {
        if (value > 1500m)
            return "ZA";
        if (value >= 760m)
            return "ZB";
        if (value >= 360m)
            return "ZC";
        if (value >= 180m)
            return "ZD";
        return "ZE";
    }
}
