/*
 * Shows a fixed-size form with one single-line box, capped at 200 characters, where the user may
 * type a note for a stage, prefilled with the caller's start text. Enter and Escape act as OK and
 * Cancel, and the caller reads the trimmed note through Aciklama.
 */
using Renvefen.Core.Uygulama;
using Renvefen.Core;
using System.Drawing;
using System.Windows.Forms;

namespace Renvefen.Ui;

/// <summary>
/// Aşamaya isteğe bağlı bir açıklama almak için küçük dialog. Boş bırakmak izinlidir.
/// </summary>
public sealed class AsamaAciklamaDialog : Form
{
    private System.ComponentModel.IContainer? components;
    private Label lblNote = null!;
    private TextBox noteText = null!;
    private Button btnOk = null!;
    private Button btnCancel = null!;

    /// <summary>
    /// Trimmed, so a note of only spaces comes back empty, which is allowed.
    /// </summary>
    public string Aciklama => noteText.Text.Trim();

    public AsamaAciklamaDialog(string baslik, string baslangic)
    {
        // Must run first: the control fields hold null until it creates them, and the lines below
        // set their text.
        this.InitializeComponent();
        Text = baslik;
        lblNote.Text = U.Pick(ama.apx.bQ(), ama.apx.bq());
        btnOk.Text = U.Pick(ama.apx.O(), ama.apx.o());
        btnCancel.Text = U.T.Cancel.S;
        noteText.Text = baslangic;
        // Selecting the start text lets typing replace it at once.
        noteText.SelectAll();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        lblNote = new Label();
        noteText = new TextBox();
        btnOk = new Button();
        btnCancel = new Button();
        SuspendLayout();
        lblNote.Location = new Point(16, 14);
        lblNote.Size = new Size(440, 20);
        lblNote.Name = ama.apx.bR();
        noteText.Location = new Point(16, 38);
        noteText.Size = new Size(440, 25);
        noteText.Name = ama.apx.br();
        noteText.MaxLength = 200;
        noteText.TabIndex = 0;
        btnOk.Location = new Point(266, 80);
        btnOk.Size = new Size(90, 30);
        btnOk.Name = ama.apx.bS();
        btnOk.DialogResult = DialogResult.OK;
        btnOk.TabIndex = 1;
        btnCancel.Location = new Point(366, 80);
        btnCancel.Size = new Size(90, 30);
        btnCancel.Name = ama.apx.bO();
        btnCancel.DialogResult = DialogResult.Cancel;
        btnCancel.TabIndex = 2;
        AutoScaleDimensions = new SizeF(7f, 15f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(472, 126);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        StartPosition = FormStartPosition.CenterParent;
        AcceptButton = btnOk;
        CancelButton = btnCancel;
        Controls.Add(lblNote);
        Controls.Add(noteText);
        Controls.Add(btnOk);
        Controls.Add(btnCancel);
        Name = ama.apx.bs();
        ResumeLayout(false);
        PerformLayout();
    }
}
