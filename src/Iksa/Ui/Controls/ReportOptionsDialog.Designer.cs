using Iksa.Core.Services;
using Button = System.Windows.Forms.Button;
using CheckedListBox = System.Windows.Forms.CheckedListBox;
using Label = System.Windows.Forms.Label;

namespace Iksa.Ui.Controls;

partial class ReportOptionsDialog
{
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Label _title;
    private System.Windows.Forms.Label _cntLabel;
    private System.Windows.Forms.Label _sectionLabel;
    private System.Windows.Forms.CheckedListBox _sectionList;
    private System.Windows.Forms.Label _stageLabel;
    private System.Windows.Forms.CheckedListBox _stageChecks;
    private System.Windows.Forms.Label _summaryLbl;
    private System.Windows.Forms.Label _hint;
    private System.Windows.Forms.Button _allBtn;
    private System.Windows.Forms.Button _noneBtn;
    private System.Windows.Forms.Button _create;
    private System.Windows.Forms.Button _cancel;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null) components.Dispose();
        base.Dispose(disposing);
    }

    private void BuildLocal()
    {
        this.components = new System.ComponentModel.Container();
        this._title = new System.Windows.Forms.Label();
        this._cntLabel = new System.Windows.Forms.Label();
        this._sectionLabel = new System.Windows.Forms.Label();
        this._sectionList = new System.Windows.Forms.CheckedListBox();
        this._stageLabel = new System.Windows.Forms.Label();
        this._stageChecks = new System.Windows.Forms.CheckedListBox();
        this._summaryLbl = new System.Windows.Forms.Label();
        this._hint = new System.Windows.Forms.Label();
        this._allBtn = new System.Windows.Forms.Button();
        this._noneBtn = new System.Windows.Forms.Button();
        this._create = new System.Windows.Forms.Button();
        this._cancel = new System.Windows.Forms.Button();
        this.SuspendLayout();

        // _title
        this._title.Text = "Rapor Oluştur — Seçenekler";
        this._title.Font = new System.Drawing.Font(Dil.g(), 12f, System.Drawing.FontStyle.Bold);
        this._title.ForeColor = System.Drawing.Color.FromArgb(28, 86, 148);
        this._title.Location = new System.Drawing.Point(18, 16);
        this._title.Size = new System.Drawing.Size(660, 26); this._title.AutoSize = false; this._title.Name = "_title"; this._title.TabIndex = 0;

        // _cntLabel
        this._cntLabel.Text = "Yapısı bu projede: {0} kesit × {1} aşama. Aşağıdan raporun hangi bölümlerini ve hangi hesap görünümlerini içereceğini seçin.";
        this._cntLabel.Location = new System.Drawing.Point(18, 44); this._cntLabel.Size = new System.Drawing.Size(660, 34);
        this._cntLabel.ForeColor = System.Drawing.Color.FromArgb(90, 100, 112); this._cntLabel.AutoSize = false;
        this._cntLabel.Name = "_cntLabel"; this._cntLabel.TabIndex = 1;

        // _sectionLabel
        this._sectionLabel.Text = "Rapor bölümleri / § numarası";
        this._sectionLabel.Font = new System.Drawing.Font(Dil.g(), 9f, System.Drawing.FontStyle.Bold);
        this._sectionLabel.ForeColor = System.Drawing.Color.FromArgb(37, 80, 111);
        this._sectionLabel.Location = new System.Drawing.Point(18, 86);
        this._sectionLabel.AutoSize = true; this._sectionLabel.Size = new System.Drawing.Size(67, 15);
        this._sectionLabel.Name = "_sectionLabel"; this._sectionLabel.TabIndex = 2;

        // _sectionList
        this._sectionList.Location = new System.Drawing.Point(18, 108);
        this._sectionList.Size = new System.Drawing.Size(330, 250);
        this._sectionList.CheckOnClick = true;
        this._sectionList.Name = "_sectionList"; this._sectionList.TabIndex = 3;

        // _stageLabel
        this._stageLabel.Text = "Hesaplama görünümü (PNG üretilecekler)";
        this._stageLabel.Font = new System.Drawing.Font(Dil.g(), 9f, System.Drawing.FontStyle.Bold);
        this._stageLabel.ForeColor = System.Drawing.Color.FromArgb(37, 80, 111);
        this._stageLabel.Location = new System.Drawing.Point(362, 86);
        this._stageLabel.AutoSize = true; this._stageLabel.Size = new System.Drawing.Size(150, 15);
        this._stageLabel.Name = "_stageLabel"; this._stageLabel.TabIndex = 4;

        // _stageChecks
        this._stageChecks.Location = new System.Drawing.Point(362, 108);
        this._stageChecks.Size = new System.Drawing.Size(320, 250);
        this._stageChecks.CheckOnClick = true;
        this._stageChecks.Name = "_stageChecks"; this._stageChecks.TabIndex = 5;

        // _summaryLbl
        this._summaryLbl.Text = "Bu seçimle ~{0} görsel üretilir · PDF ≈ {1}+ sayfa (bkz. stil {2})";
        this._summaryLbl.Location = new System.Drawing.Point(362, 364);
        this._summaryLbl.Size = new System.Drawing.Size(320, 46);
        this._summaryLbl.ForeColor = System.Drawing.Color.FromArgb(120, 130, 142);
        this._summaryLbl.Font = new System.Drawing.Font(Dil.g(), 8f, System.Drawing.FontStyle.Italic);
        this._summaryLbl.AutoSize = false; this._summaryLbl.Name = "_summaryLbl"; this._summaryLbl.TabIndex = 6;

        // _hint
        this._hint.Location = new System.Drawing.Point(18, 366);
        this._hint.Size = new System.Drawing.Size(330, 60);
        this._hint.Font = new System.Drawing.Font(Dil.g(), 9.5f);
        this._hint.ForeColor = System.Drawing.Color.FromArgb(50, 60, 72);
        this._hint.AutoSize = false; this._hint.Name = "_hint"; this._hint.TabIndex = 7;

        // _allBtn
        this._allBtn.Text = "Hepsini aç";
        this._allBtn.Location = new System.Drawing.Point(18, 434);
        this._allBtn.Size = new System.Drawing.Size(110, 28);
        this._allBtn.Name = "_allBtn"; this._allBtn.TabIndex = 8;
        this._allBtn.Click += (_, __) => ApplyChecks(true);

        // _noneBtn
        this._noneBtn.Text = "Hepsini kapat";
        this._noneBtn.Location = new System.Drawing.Point(136, 434);
        this._noneBtn.Size = new System.Drawing.Size(110, 28);
        this._noneBtn.Name = "_noneBtn"; this._noneBtn.TabIndex = 9;
        this._noneBtn.Click += (_, __) => ApplyChecks(false);

        // _create
        this._create.Text = "Rapor oluştur";
        this._create.Location = new System.Drawing.Point(410, 490);
        this._create.Size = new System.Drawing.Size(150, 34);
        this._create.DialogResult = System.Windows.Forms.DialogResult.OK;
        this._create.Font = new System.Drawing.Font(Dil.g(), 10f, System.Drawing.FontStyle.Bold);
        this._create.Name = "_create"; this._create.TabIndex = 10;

        // _cancel
        this._cancel.Text = "İptal";
        this._cancel.Location = new System.Drawing.Point(570, 490);
        this._cancel.Size = new System.Drawing.Size(110, 34);
        this._cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this._cancel.Name = "_cancel"; this._cancel.TabIndex = 11;

        // Form
        this.ClientSize = new System.Drawing.Size(700, 560);
        this.Text = "Rapor Oluştur — Seçenekler";
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.MinimizeBox = false; this.MaximizeBox = false;
        this.ShowInTaskbar = false;
        this.BackColor = System.Drawing.Color.White;
        this.AcceptButton = this._create;
        this.CancelButton = this._cancel;
        this.Controls.Add(this._title);
        this.Controls.Add(this._cntLabel);
        this.Controls.Add(this._sectionLabel);
        this.Controls.Add(this._sectionList);
        this.Controls.Add(this._stageLabel);
        this.Controls.Add(this._stageChecks);
        this.Controls.Add(this._summaryLbl);
        this.Controls.Add(this._hint);
        this.Controls.Add(this._allBtn);
        this.Controls.Add(this._noneBtn);
        this.Controls.Add(this._create);
        this.Controls.Add(this._cancel);
        this.Name = "ReportOptionsDialog";
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
