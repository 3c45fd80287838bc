namespace Iksa.Ui.Controls;

public sealed partial class SoilLibraryWarningDialog
{
    private System.ComponentModel.IContainer? components = null;

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        _titleLabel = new System.Windows.Forms.Label();
        _messageLabel = new System.Windows.Forms.Label();
        _confirmButton = new System.Windows.Forms.Button();
        acknowledgeCheckBox = new System.Windows.Forms.CheckBox();
        SuspendLayout();

        _titleLabel.Text = "Zemin kütüphanesi değerleri: EN-1997 ve ulusal ek";
        _titleLabel.Font = new System.Drawing.Font("Segoe UI", 15F, System.Drawing.FontStyle.Bold);
        _titleLabel.ForeColor = System.Drawing.Color.FromArgb(160, 45, 30);
        _titleLabel.Location = new System.Drawing.Point(24, 20);
        _titleLabel.Size = new System.Drawing.Size(560, 32);
        _titleLabel.AutoSize = false;
        _titleLabel.Name = "_titleLabel";
        _titleLabel.TabIndex = 0;

        _messageLabel.Text = "Bu kütüphançedeki zemin ve arayüz değerleri (sürtünme açısı, kohezyon, taban direnci, sürtünme aralıkları) yalnızca ders ve örnek çalışma içindir. Bu değerleri mühendislik raporuna, sondaj loguna ya da yapı ruhsatına sormadan yazmak TEHLİKELİ ve yasaktır.{NL}{NL}Her ülkenin kendi FEM / EC7 ulusal eki vardır; katsayılar, emniyet payları ve geçerli tablolar ülkeden ülkeye farklıdır. Karar vermeden önce kendi ülkenizdeki ulusal eki açıp oradaki numarayı bu kütüphanenin @\"Kaynak/not\" kutusuna tespit etmeden yazılmış HİÇBİR rakam geçerli değildir. Bu yazılım statik ve dinamik hesap motorunu içerir; sonucu kabul etmek, imzalamak ve teslim etmek tamamen tasarımcının sorumluluğundadır.";
        _messageLabel.Font = new System.Drawing.Font("Segoe UI", 10F);
        _messageLabel.ForeColor = System.Drawing.Color.FromArgb(40, 46, 54);
        _messageLabel.Location = new System.Drawing.Point(24, 62);
        _messageLabel.Size = new System.Drawing.Size(572, 150);
        _messageLabel.AutoSize = false;
        _messageLabel.Name = "_messageLabel";
        _messageLabel.TabIndex = 1;

        _confirmButton.Text = "Anladım";
        _confirmButton.Size = new System.Drawing.Size(150, 34);
        _confirmButton.Location = new System.Drawing.Point(235, 232);
        _confirmButton.Enabled = false;
        _confirmButton.DialogResult = System.Windows.Forms.DialogResult.OK;
        _confirmButton.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
        _confirmButton.Name = "_confirmButton";
        _confirmButton.TabIndex = 2;

        acknowledgeCheckBox.Text = "Kurulum sürecinde bu uyarıyı hatırlamama";
        acknowledgeCheckBox.Font = new System.Drawing.Font("Segoe UI", 9F);
        acknowledgeCheckBox.ForeColor = System.Drawing.Color.FromArgb(70, 78, 88);
        acknowledgeCheckBox.Location = new System.Drawing.Point(150, 278);
        acknowledgeCheckBox.Size = new System.Drawing.Size(380, 24);
        acknowledgeCheckBox.AutoSize = false;
        acknowledgeCheckBox.Name = "acknowledgeCheckBox";
        acknowledgeCheckBox.TabIndex = 3;

        ClientSize = new System.Drawing.Size(620, 340);
        Text = "Zemin kütüphanesi: ülkenizin FEM/EC7 ulusal ekini kendiniz açıp doğrulayın";
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        MinimizeBox = false;
        MaximizeBox = false;
        ShowInTaskbar = false;
        BackColor = System.Drawing.Color.White;
        AcceptButton = _confirmButton;
        Controls.Add(_titleLabel);
        Controls.Add(_messageLabel);
        Controls.Add(_confirmButton);
        Controls.Add(acknowledgeCheckBox);
        Name = "SoilLibraryWarningDialog";
        ResumeLayout(false);
        PerformLayout();
    }

    private System.Windows.Forms.Label? _titleLabel;
    private System.Windows.Forms.Label? _messageLabel;
    private System.Windows.Forms.Button? _confirmButton;
    private System.Windows.Forms.CheckBox? acknowledgeCheckBox;
}
