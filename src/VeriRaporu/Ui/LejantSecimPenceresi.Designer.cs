namespace VeriRaporu.Ui;

public sealed partial class LejantSecimPenceresi
{
    private System.Windows.Forms.Panel _ustPanel = null!;
    private void InitializeComponent()
    {
        _ustPanel = new System.Windows.Forms.Panel();
        _aramaEtiket = new System.Windows.Forms.Label();
        _aramaKutu = new System.Windows.Forms.TextBox();
        _liste = new System.Windows.Forms.ListView();
        _kodKolonu = new System.Windows.Forms.ColumnHeader();
        _adKolonu = new System.Windows.Forms.ColumnHeader();
        _renkKolonu = new System.Windows.Forms.ColumnHeader();
        _sayfaKolonu = new System.Windows.Forms.ColumnHeader();
        _onPanel = new System.Windows.Forms.Panel();
        _onizleme = new System.Windows.Forms.PictureBox();
        _onizlemeAd = new System.Windows.Forms.Label();
        _altPanel = new System.Windows.Forms.Panel();
        _tamamButon = new System.Windows.Forms.Button();
        _iptalButon = new System.Windows.Forms.Button();
        _temizleButon = new System.Windows.Forms.Button();
        _ustPanel.SuspendLayout();
        _onPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)_onizleme).BeginInit();
        _altPanel.SuspendLayout();
        SuspendLayout();
        // 
        // _ustPanel
        // 
        _ustPanel.Controls.Add(_aramaKutu);
        _ustPanel.Controls.Add(_aramaEtiket);
        _ustPanel.Dock = System.Windows.Forms.DockStyle.Top;
        _ustPanel.Height = 44;
        _ustPanel.Name = "ustPanel";
        _ustPanel.Padding = new System.Windows.Forms.Padding(12, 10, 12, 8);
        // 
        // _aramaEtiket
        // 
        _aramaEtiket.Dock = System.Windows.Forms.DockStyle.Left;
        _aramaEtiket.Width = 150;
        _aramaEtiket.Text = "Arama:";
        _aramaEtiket.Name = "aramaEtiket";
        _aramaEtiket.Font = new System.Drawing.Font(Localization.UiText.YaziTipi(), 9F);
        _aramaEtiket.ForeColor = System.Drawing.Color.FromArgb(44, 62, 80);
        _aramaEtiket.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // _aramaKutu
        // 
        _aramaKutu.Dock = System.Windows.Forms.DockStyle.Fill;
        _aramaKutu.Name = "aramaKutu";
        _aramaKutu.Font = new System.Drawing.Font(Localization.UiText.YaziTipi(), 9.5F);
        _aramaKutu.TextChanged += new System.EventHandler(ListeyeGor);
        // 
        // _liste
        // 
        _liste.Dock = System.Windows.Forms.DockStyle.Fill;
        _liste.View = System.Windows.Forms.View.Details;
        _liste.FullRowSelect = true;
        _liste.HideSelection = false;
        _liste.MultiSelect = false;
        _liste.Font = new System.Drawing.Font(Localization.UiText.YaziTipi(), 9.5F);
        _liste.ForeColor = System.Drawing.Color.FromArgb(44, 62, 80);
        _liste.Name = "liste";
        _liste.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { _kodKolonu, _adKolonu, _renkKolonu, _sayfaKolonu });
        _liste.SelectedIndexChanged += new System.EventHandler(SeciliDegisti);
        _liste.DoubleClick += new System.EventHandler(CiftTik);
        _kodKolonu.Text = "Kod";
        _kodKolonu.Width = 70;
        _adKolonu.Text = "Ad";
        _adKolonu.Width = 250;
        _renkKolonu.Text = "Renk";
        _renkKolonu.Width = 120;
        _sayfaKolonu.Text = "Sayfa";
        _sayfaKolonu.Width = 80;
        // 
        // _onPanel
        // 
        _onPanel.Controls.Add(_onizleme);
        _onPanel.Controls.Add(_onizlemeAd);
        _onPanel.Dock = System.Windows.Forms.DockStyle.Right;
        _onPanel.Width = 220;
        _onPanel.Name = "onPanel";
        _onPanel.Padding = new System.Windows.Forms.Padding(12, 8, 12, 8);
        // 
        // _onizlemeAd
        // 
        _onizlemeAd.Dock = System.Windows.Forms.DockStyle.Top;
        _onizlemeAd.Height = 60;
        _onizlemeAd.Text = "—";
        _onizlemeAd.Name = "onizlemeAd";
        _onizlemeAd.Font = new System.Drawing.Font(Localization.UiText.BaslikYaziTipi(), 9F, System.Drawing.FontStyle.Bold);
        _onizlemeAd.ForeColor = System.Drawing.Color.FromArgb(31, 55, 79);
        // 
        // _onizleme
        // 
        _onizleme.Dock = System.Windows.Forms.DockStyle.Top;
        _onizleme.Height = 140;
        _onizleme.Name = "onizleme";
        _onizleme.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
        _onizleme.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        _onizleme.BackColor = System.Drawing.Color.White;
        // 
        // _altPanel
        // 
        _altPanel.Controls.Add(_temizleButon);
        _altPanel.Controls.Add(_iptalButon);
        _altPanel.Controls.Add(_tamamButon);
        _altPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
        _altPanel.Height = 52;
        _altPanel.Name = "altPanel";
        _altPanel.Padding = new System.Windows.Forms.Padding(12, 10, 12, 10);
        // 
        // _tamamButon
        // 
        _tamamButon.Dock = System.Windows.Forms.DockStyle.Right;
        _tamamButon.Width = 110;
        _tamamButon.Text = "Tamam";
        _tamamButon.Name = "tamamButon";
        _tamamButon.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        _tamamButon.FlatAppearance.BorderSize = 0;
        _tamamButon.BackColor = System.Drawing.Color.FromArgb(39, 120, 181);
        _tamamButon.ForeColor = System.Drawing.Color.White;
        _tamamButon.Font = new System.Drawing.Font(Localization.UiText.BaslikYaziTipi(), 9F, System.Drawing.FontStyle.Bold);
        _tamamButon.Cursor = System.Windows.Forms.Cursors.Hand;
        _tamamButon.Click += new System.EventHandler(Tut);
        // 
        // _iptalButon
        // 
        _iptalButon.Dock = System.Windows.Forms.DockStyle.Right;
        _iptalButon.Width = 100;
        _iptalButon.Text = "İptal";
        _iptalButon.Name = "iptalButon";
        _iptalButon.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        _iptalButon.FlatAppearance.BorderSize = 0;
        _iptalButon.BackColor = System.Drawing.Color.FromArgb(31, 55, 79);
        _iptalButon.ForeColor = System.Drawing.Color.White;
        _iptalButon.Font = new System.Drawing.Font(Localization.UiText.BaslikYaziTipi(), 9F, System.Drawing.FontStyle.Bold);
        _iptalButon.Cursor = System.Windows.Forms.Cursors.Hand;
        _iptalButon.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        // 
        // _temizleButon
        // 
        _temizleButon.Dock = System.Windows.Forms.DockStyle.Left;
        _temizleButon.Width = 130;
        _temizleButon.Text = "Seçimi Temizle";
        _temizleButon.Name = "temizleButon";
        _temizleButon.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        _temizleButon.FlatAppearance.BorderSize = 0;
        _temizleButon.BackColor = System.Drawing.Color.FromArgb(192, 57, 43);
        _temizleButon.ForeColor = System.Drawing.Color.White;
        _temizleButon.Font = new System.Drawing.Font(Localization.UiText.BaslikYaziTipi(), 9F, System.Drawing.FontStyle.Bold);
        _temizleButon.Cursor = System.Windows.Forms.Cursors.Hand;
        _temizleButon.Click += new System.EventHandler(Temizle);
        // 
        // LejantSecimPenceresi
        // 
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(800, 560);
        Controls.Add(_liste);
        Controls.Add(_onPanel);
        Controls.Add(_ustPanel);
        Controls.Add(_altPanel);
        MinimizeBox = false;
        ShowInTaskbar = false;
        StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        Font = new System.Drawing.Font(Localization.UiText.YaziTipi(), 9F);
        Name = "LejantSecimPenceresi";
        Text = "Lejant Seç";
        CancelButton = _iptalButon;
        AcceptButton = _tamamButon;
        Load += new System.EventHandler(Ac);
        _ustPanel.ResumeLayout(false);
        _ustPanel.PerformLayout();
        _onPanel.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)_onizleme).EndInit();
        _altPanel.ResumeLayout(false);
        ResumeLayout(false);
    }

    private System.Windows.Forms.Label _aramaEtiket = null!;
    private System.Windows.Forms.TextBox _aramaKutu = null!;
    private System.Windows.Forms.ListView _liste = null!;
    private System.Windows.Forms.ColumnHeader _kodKolonu = null!;
    private System.Windows.Forms.ColumnHeader _adKolonu = null!;
    private System.Windows.Forms.ColumnHeader _renkKolonu = null!;
    private System.Windows.Forms.ColumnHeader _sayfaKolonu = null!;
    private System.Windows.Forms.Panel _onPanel = null!;
    private System.Windows.Forms.PictureBox _onizleme = null!;
    private System.Windows.Forms.Label _onizlemeAd = null!;
    private System.Windows.Forms.Panel _altPanel = null!;
    private System.Windows.Forms.Button _tamamButon = null!;
    private System.Windows.Forms.Button _iptalButon = null!;
    private System.Windows.Forms.Button _temizleButon = null!;
}
