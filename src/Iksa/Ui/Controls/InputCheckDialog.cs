/*
 * Shows the input-consistency report for a project in a modal grid and returns whether the user
 * confirmed. RunAndConfirm runs the checker, skips the dialog entirely when there are no findings,
 * and otherwise builds the dialog through the private constructor. The constructor picks a header
 * message from the report's counts and lists the items sorted by severity, face and category. When
 * any blocking finding exists, it disables the confirm button. InitializeComponents builds the
 * grid, header and button panel, and LayoutButtons keeps the two buttons right-aligned as the
 * panel resizes.
 */
using System.ComponentModel;
using Iksa.Core.Domain;
using Iksa.Core.Services;

namespace Iksa.Ui.Controls;

/// <summary>
/// Girdi ön-denetiminin raporunu gösterir. Engelleyici bulgu varsa Onayla pasiftir;
/// kullanıcı pencereyi ancak Vazgeç'le kapatıp girdileri düzeltebilir.
/// </summary>
public sealed class InputCheckDialog : Form
{
    private IContainer? _components;
    private DataGridView _grid = null!;
    private DataGridViewTextBoxColumn _severityColumn = null!;
    private DataGridViewTextBoxColumn _faceColumn = null!;
    private DataGridViewTextBoxColumn _categoryColumn = null!;
    private DataGridViewTextBoxColumn _messageColumn = null!;
    private Panel _buttonPanel = null!;
    private Button _confirmButton = null!;
    private Button _cancelButton = null!;
    private Label _headerLabel = null!;

    /// <summary>
    /// Private, so a dialog is only created through RunAndConfirm with an already computed report.
    /// </summary>
    private InputCheckDialog(InputCheckReport report)
    {
        InitializeComponents();

        // Only one header message is shown: blocking takes priority over warnings, and the green
        // message appears only when neither count is nonzero.
        if (report.HasBlocking)
        {
            _headerLabel.ForeColor = Color.Firebrick;
            _headerLabel.Text = $"{report.BlockingCount} dayanım modeli duvarı sonsuz itki yapar — onay için düzeltilmeli; {report.WarningCount} uyarı var.";
        }
        else if (report.WarningCount > 0)
        {
            _headerLabel.ForeColor = Color.FromArgb(150, 95, 0);
            _headerLabel.Text = $"{report.WarningCount} şüpheli girdi — düzeltmek hesabı gerçekçi kılar (yine de hesaplanabilir).";
        }
        else
        {
            _headerLabel.ForeColor = Color.FromArgb(0, 110, 40);
            _headerLabel.Text = "Uyarı yok — yine de bir göz atın, sonra Onayla'ya bilerek basın.";
        }

        // Önce engelleyiciler, sonra uyarılar (her grupta yüze ve kategoriye göre).
        foreach (var item in report.Items
            .OrderByDescending(i => i.Severity)
            .ThenBy(i => i.Face)
            .ThenBy(i => i.Category))
        {
            // Any severity that is neither Blocking nor Warning is labelled "Kabul" and gets the
            // neutral grey colour below.
            int r = _grid.Rows.Add(
                item.Severity == InputCheckSeverity.Blocking ? "ENGELLEYİCİ" :
                item.Severity == InputCheckSeverity.Warning ? "Uyarı" : "Kabul",
                item.Face, item.Category, item.Message);
            _grid.Rows[r].DefaultCellStyle.ForeColor = item.Severity switch
            {
                InputCheckSeverity.Blocking => Color.Firebrick,
                InputCheckSeverity.Warning => Color.FromArgb(150, 95, 0),
                _ => Color.FromArgb(60, 66, 74),
            };
        }

        // The blocking text is set even though the button is disabled right after, so the user
        // sees what the button would do but cannot press it.
        _confirmButton.Text = report.HasBlocking ? "Anlaşıldı — yine de devam" : "Onayla — hesaba geç";
        _confirmButton.Enabled = !report.HasBlocking;
        // With blocking findings, Enter maps to Cancel, so the dialog cannot return OK from the
        // keyboard either.
        AcceptButton = report.HasBlocking ? _cancelButton : _confirmButton;
    }

    /// <summary>
    /// Right-aligns both buttons with cancel 14 px from the edge and a 12 px gap before it: at
    /// panel width 980, cancel lands at 980−140−14=826 and confirm at 980−190−140−26=624, matching
    /// the designer positions.
    /// </summary>
    private void LayoutButtons(object? sender, EventArgs e)
    {
        _confirmButton.Location = new Point(_buttonPanel.Width - _confirmButton.Width - _cancelButton.Width - 26, 10);
        _cancelButton.Location = new Point(_buttonPanel.Width - _cancelButton.Width - 14, 10);
    }

    /// <summary>
    /// Ön-denetimi çalıştırır; bulgu yoksa true döner (istenirse denetimin temiz olduğunu
    /// bildirir). Bulgular tek toplu pencerede gösterilir; pencere Onayla ile kapanmazsa
    /// false döner ve çağıranın akışı sayfaya geri döndürmesi gerekir.
    /// </summary>
    public static bool RunAndConfirm(ProjectModel project, System.Windows.Forms.IWin32Window? owner = null, bool bulgusuzBildir = false)
    {
        // Returns true without showing the dialog when the report has no items. Otherwise it
        // returns true only when the dialog closes with OK, which only the confirm button
        // produces; Vazgeç, Esc and the window's close box all give false.
        InputCheckReport report = InputConsistencyChecker.Check(project);
        if (report.Items.Count == 0)
        {
            if (bulgusuzBildir)
            {
                MessageBox.Show(owner, Dil.Sec(
                    "Girdi denetimi temiz — şüpheli,eksik veya mantıksız girdi bulunmadı.",
                    "Input check clean — no suspect, missing, or inconsistent entries."),
                    Dil.Sec("Tahkik", "Verify"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            return true;
        }

        // `using` disposes the form after ShowDialog returns, since a modal form is not disposed
        // on close.
        using var dialog = new InputCheckDialog(report);
        return dialog.ShowDialog(owner) == DialogResult.OK;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && _components != null)
        {
            _components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Controls are configured between BeginInit/SuspendLayout and EndInit/ResumeLayout so layout
    /// runs once after every property has been set.
    /// </summary>
    private void InitializeComponents()
    {
        _components = new Container();
        _grid = new DataGridView();
        _severityColumn = new DataGridViewTextBoxColumn();
        _faceColumn = new DataGridViewTextBoxColumn();
        _categoryColumn = new DataGridViewTextBoxColumn();
        _messageColumn = new DataGridViewTextBoxColumn();
        _buttonPanel = new Panel();
        _confirmButton = new Button();
        _cancelButton = new Button();
        _headerLabel = new Label();

        ((ISupportInitialize)_grid).BeginInit();
        _buttonPanel.SuspendLayout();
        SuspendLayout();

        _grid.Dock = DockStyle.Fill;
        // Combined with EditProgrammatically, this keeps the user from editing the report cells.
        _grid.ReadOnly = true;
        _grid.AllowUserToAddRows = false;
        _grid.AllowUserToDeleteRows = false;
        _grid.RowHeadersVisible = false;
        _grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        _grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        _grid.BackgroundColor = Color.White;
        _grid.EditMode = DataGridViewEditMode.EditProgrammatically;
        _grid.Location = new Point(0, 52);
        _grid.Size = new Size(980, 456);
        _grid.Name = "grid";
        _grid.TabIndex = 0;
        // Wrapping together with AllCells row sizing lets long messages grow the row height
        // instead of being cut off.
        _grid.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
        _grid.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
        _grid.Columns.AddRange(new DataGridViewColumn[] { _severityColumn, _faceColumn, _categoryColumn, _messageColumn });

        _severityColumn.HeaderText = "Durum";
        _severityColumn.Name = "severityColumn";
        _severityColumn.FillWeight = 12f;

        _faceColumn.HeaderText = "Yüz";
        _faceColumn.Name = "faceColumn";
        _faceColumn.FillWeight = 14f;

        _categoryColumn.HeaderText = "Kategori";
        _categoryColumn.Name = "categoryColumn";
        _categoryColumn.FillWeight = 12f;

        _messageColumn.HeaderText = "Açıklama";
        _messageColumn.Name = "messageColumn";
        // Fill weights add up to 100, so the message column takes about 62% of the grid width.
        _messageColumn.FillWeight = 62f;

        _buttonPanel.Dock = DockStyle.Bottom;
        _buttonPanel.Location = new Point(0, 508);
        _buttonPanel.Size = new Size(980, 52);
        _buttonPanel.Padding = new Padding(14, 10, 14, 10);
        _buttonPanel.Name = "buttonPanel";
        _buttonPanel.TabIndex = 1;
        _buttonPanel.Controls.Add(_confirmButton);
        _buttonPanel.Controls.Add(_cancelButton);
        // LayoutButtons runs on every resize of the panel, keeping the buttons anchored to the
        // right as the sizable form is stretched.
        _buttonPanel.Resize += LayoutButtons;

        _confirmButton.Text = "Onayla — hesaba geç";
        _confirmButton.DialogResult = DialogResult.OK;
        _confirmButton.Size = new Size(190, 30);
        _confirmButton.Location = new Point(624, 10);
        _confirmButton.Name = "confirmButton";
        _confirmButton.TabIndex = 0;

        _cancelButton.Text = "Vazgeç";
        _cancelButton.DialogResult = DialogResult.Cancel;
        _cancelButton.Size = new Size(140, 30);
        _cancelButton.Location = new Point(826, 10);
        _cancelButton.Name = "cancelButton";
        _cancelButton.TabIndex = 1;

        _headerLabel.Dock = DockStyle.Top;
        _headerLabel.Location = new Point(0, 0);
        _headerLabel.Size = new Size(980, 52);
        _headerLabel.Padding = new Padding(14, 10, 14, 6);
        _headerLabel.Font = new Font("Segoe UI", 10f, FontStyle.Bold);
        _headerLabel.Name = "headerLabel";
        _headerLabel.TabIndex = 2;

        ClientSize = new Size(980, 560);
        Text = "Girdi Kontrolü";
        StartPosition = FormStartPosition.CenterParent;
        MinimizeBox = false;
        MaximizeBox = false;
        FormBorderStyle = FormBorderStyle.Sizable;
        // Esc closes the dialog with DialogResult.Cancel.
        CancelButton = _cancelButton;
        // Add order matters for docking: the header, added last, docks first at the top, the
        // button panel takes the bottom, and the grid, added first, fills what is left.
        Controls.Add(_grid);
        Controls.Add(_buttonPanel);
        Controls.Add(_headerLabel);
        Name = "InputCheckDialog";

        ((ISupportInitialize)_grid).EndInit();
        _buttonPanel.ResumeLayout(false);
        _buttonPanel.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }
}
