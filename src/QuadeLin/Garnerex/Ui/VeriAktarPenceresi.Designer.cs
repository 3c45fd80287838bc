namespace QuadeLin.Garnerex.Ui;

partial class VeriAktarPenceresi
{
    private System.Windows.Forms.TableLayoutPanel anaTablo;
    private System.Windows.Forms.Label kaynakBaslik;
    private System.Windows.Forms.ComboBox kaynakSecici;
    private System.Windows.Forms.Label ogeBaslik;
    private System.Windows.Forms.ComboBox ogeSecici;
    private System.Windows.Forms.Label veriBaslik;
    private System.Windows.Forms.CheckedListBox grupListesi;
    private System.Windows.Forms.Label ozetEtiketi;
    private System.Windows.Forms.Label durumEtiketi;
    private System.Windows.Forms.CheckBox analizKutusu;
    private System.Windows.Forms.CheckBox yalnizGeometriKutusu;
    private System.Windows.Forms.FlowLayoutPanel dugmePaneli;
    private System.Windows.Forms.Button vazgecDugmesi;
    private System.Windows.Forms.Button aktarDugmesi;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null) components.Dispose();
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    private System.ComponentModel.IContainer? components = null;

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.anaTablo = new System.Windows.Forms.TableLayoutPanel();
        this.kaynakBaslik = new System.Windows.Forms.Label();
        this.kaynakSecici = new System.Windows.Forms.ComboBox();
        this.ogeBaslik = new System.Windows.Forms.Label();
        this.ogeSecici = new System.Windows.Forms.ComboBox();
        this.veriBaslik = new System.Windows.Forms.Label();
        this.grupListesi = new System.Windows.Forms.CheckedListBox();
        this.ozetEtiketi = new System.Windows.Forms.Label();
        this.durumEtiketi = new System.Windows.Forms.Label();
        this.analizKutusu = new System.Windows.Forms.CheckBox();
        this.yalnizGeometriKutusu = new System.Windows.Forms.CheckBox();
        this.dugmePaneli = new System.Windows.Forms.FlowLayoutPanel();
        this.vazgecDugmesi = new System.Windows.Forms.Button();
        this.aktarDugmesi = new System.Windows.Forms.Button();
        this.anaTablo.SuspendLayout();
        this.dugmePaneli.SuspendLayout();
        this.SuspendLayout();
        //
        // anaTablo
        //
        this.anaTablo.AutoSize = true;
        this.anaTablo.ColumnCount = 2;
        this.anaTablo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
        this.anaTablo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
        this.anaTablo.Controls.Add(this.kaynakBaslik);
        this.anaTablo.Controls.Add(this.kaynakSecici);
        this.anaTablo.Controls.Add(this.ogeBaslik);
        this.anaTablo.Controls.Add(this.ogeSecici);
        this.anaTablo.Controls.Add(this.veriBaslik);
        this.anaTablo.SetColumnSpan(this.veriBaslik, 2);
        this.anaTablo.Controls.Add(this.grupListesi);
        this.anaTablo.SetColumnSpan(this.grupListesi, 2);
        this.anaTablo.Controls.Add(this.ozetEtiketi);
        this.anaTablo.SetColumnSpan(this.ozetEtiketi, 2);
        this.anaTablo.Controls.Add(this.durumEtiketi);
        this.anaTablo.SetColumnSpan(this.durumEtiketi, 2);
        this.anaTablo.Controls.Add(this.analizKutusu);
        this.anaTablo.SetColumnSpan(this.analizKutusu, 2);
        this.anaTablo.Controls.Add(this.yalnizGeometriKutusu);
        this.anaTablo.SetColumnSpan(this.yalnizGeometriKutusu, 2);
        this.anaTablo.Controls.Add(this.dugmePaneli);
        this.anaTablo.SetColumnSpan(this.dugmePaneli, 2);
        this.anaTablo.Dock = System.Windows.Forms.DockStyle.Fill;
        this.anaTablo.Location = new System.Drawing.Point(12, 12);
        this.anaTablo.Name = "anaTablo";
        this.anaTablo.Size = new System.Drawing.Size(476, 380);
        this.anaTablo.TabIndex = 0;
        //
        // kaynakBaslik
        //
        this.kaynakBaslik.Anchor = System.Windows.Forms.AnchorStyles.Left;
        this.kaynakBaslik.AutoSize = true;
        this.kaynakBaslik.Margin = new System.Windows.Forms.Padding(0, 6, 8, 0);
        this.kaynakBaslik.Name = "kaynakBaslik";
        this.kaynakBaslik.Location = new System.Drawing.Point(0, 10);
        this.kaynakBaslik.Size = new System.Drawing.Size(84, 15);
        this.kaynakBaslik.TabIndex = 0;
        this.kaynakBaslik.Text = "Kaynak uygulama ve model";
        //
        // kaynakSecici
        //
        this.kaynakSecici.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.kaynakSecici.Location = new System.Drawing.Point(95, 3);
        this.kaynakSecici.Name = "kaynakSecici";
        this.kaynakSecici.Size = new System.Drawing.Size(330, 23);
        this.kaynakSecici.TabIndex = 1;
        this.kaynakSecici.SelectedIndexChanged += this.KaynakSecildi;
        //
        // ogeBaslik
        //
        this.ogeBaslik.Anchor = System.Windows.Forms.AnchorStyles.Left;
        this.ogeBaslik.AutoSize = true;
        this.ogeBaslik.Margin = new System.Windows.Forms.Padding(0, 6, 8, 0);
        this.ogeBaslik.Name = "ogeBaslik";
        this.ogeBaslik.Location = new System.Drawing.Point(0, 39);
        this.ogeBaslik.Size = new System.Drawing.Size(30, 15);
        this.ogeBaslik.TabIndex = 2;
        this.ogeBaslik.Text = "Öge";
        //
        // ogeSecici
        //
        this.ogeSecici.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.ogeSecici.Location = new System.Drawing.Point(95, 32);
        this.ogeSecici.Name = "ogeSecici";
        this.ogeSecici.Size = new System.Drawing.Size(330, 23);
        this.ogeSecici.TabIndex = 3;
        this.ogeSecici.SelectedIndexChanged += this.OgeSecildi;
        //
        // veriBaslik
        //
        this.veriBaslik.Anchor = System.Windows.Forms.AnchorStyles.Left;
        this.veriBaslik.AutoSize = true;
        this.veriBaslik.Margin = new System.Windows.Forms.Padding(0, 6, 8, 0);
        this.veriBaslik.Name = "veriBaslik";
        this.veriBaslik.Location = new System.Drawing.Point(0, 64);
        this.veriBaslik.Size = new System.Drawing.Size(97, 15);
        this.veriBaslik.TabIndex = 4;
        this.veriBaslik.Text = "Aktarılacak veri";
        //
        // grupListesi
        //
        this.grupListesi.CheckOnClick = true;
        this.grupListesi.IntegralHeight = false;
        this.grupListesi.Location = new System.Drawing.Point(3, 82);
        this.grupListesi.Name = "grupListesi";
        this.grupListesi.Size = new System.Drawing.Size(470, 120);
        this.grupListesi.TabIndex = 5;
        this.grupListesi.ItemCheck += this.GrupIsaretleniyor;
        //
        // ozetEtiketi
        //
        this.ozetEtiketi.AutoSize = false;
        this.ozetEtiketi.Font = new System.Drawing.Font(Geo.QuadeLinGarnerex.fg.Microsoft_Sans_Serif, 9F, System.Drawing.FontStyle.Regular);
        this.ozetEtiketi.ForeColor = System.Drawing.Color.FromArgb(28, 86, 148);
        this.ozetEtiketi.Location = new System.Drawing.Point(3, 205);
        this.ozetEtiketi.Name = "ozetEtiketi";
        this.ozetEtiketi.Size = new System.Drawing.Size(470, 40);
        this.ozetEtiketi.TabIndex = 6;
        //
        // durumEtiketi
        //
        this.durumEtiketi.AutoSize = false;
        this.durumEtiketi.ForeColor = System.Drawing.Color.FromArgb(118, 126, 136);
        this.durumEtiketi.Location = new System.Drawing.Point(3, 245);
        this.durumEtiketi.Name = "durumEtiketi";
        this.durumEtiketi.Size = new System.Drawing.Size(470, 34);
        this.durumEtiketi.TabIndex = 7;
        //
        // analizKutusu
        //
        this.analizKutusu.AutoSize = true;
        this.analizKutusu.Location = new System.Drawing.Point(3, 282);
        this.analizKutusu.Name = "analizKutusu";
        this.analizKutusu.Size = new System.Drawing.Size(330, 19);
        this.analizKutusu.TabIndex = 8;
        this.analizKutusu.Text = "Aktarmaları tam analize hazır şekilde Analiz sihirbazına da yükle";
        this.analizKutusu.CheckedChanged += this.AnalizDegisti;
        //
        // yalnizGeometriKutusu
        //
        this.yalnizGeometriKutusu.AutoSize = true;
        this.yalnizGeometriKutusu.Location = new System.Drawing.Point(3, 307);
        this.yalnizGeometriKutusu.Name = "yalnizGeometriKutusu";
        this.yalnizGeometriKutusu.Size = new System.Drawing.Size(170, 19);
        this.yalnizGeometriKutusu.TabIndex = 9;
        this.yalnizGeometriKutusu.Text = "Yalnız geometriyi görüntüde aç";
        this.yalnizGeometriKutusu.CheckedChanged += this.YalnizGeometriDegisti;
        //
        // dugmePaneli
        //
        this.dugmePaneli.AutoSize = true;
        this.dugmePaneli.Controls.Add(this.vazgecDugmesi);
        this.dugmePaneli.Controls.Add(this.aktarDugmesi);
        this.dugmePaneli.Dock = System.Windows.Forms.DockStyle.Fill;
        this.dugmePaneli.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
        this.dugmePaneli.Location = new System.Drawing.Point(0, 339);
        this.dugmePaneli.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
        this.dugmePaneli.Name = "dugmePaneli";
        this.dugmePaneli.Size = new System.Drawing.Size(476, 36);
        this.dugmePaneli.TabIndex = 10;
        //
        // vazgecDugmesi
        //
        this.vazgecDugmesi.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.vazgecDugmesi.Location = new System.Drawing.Point(383, 3);
        this.vazgecDugmesi.Name = "vazgecDugmesi";
        this.vazgecDugmesi.Size = new System.Drawing.Size(90, 30);
        this.vazgecDugmesi.TabIndex = 0;
        this.vazgecDugmesi.Text = Geo.QuadeLinGarnerex.fg.Vazgeç;
        //
        // aktarDugmesi
        //
        this.aktarDugmesi.BackColor = System.Drawing.Color.FromArgb(39, 120, 181);
        this.aktarDugmesi.FlatAppearance.BorderSize = 0;
        this.aktarDugmesi.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.aktarDugmesi.ForeColor = System.Drawing.Color.White;
        this.aktarDugmesi.Location = new System.Drawing.Point(267, 3);
        this.aktarDugmesi.Name = "aktarDugmesi";
        this.aktarDugmesi.Size = new System.Drawing.Size(110, 30);
        this.aktarDugmesi.TabIndex = 1;
        this.aktarDugmesi.Text = "Yaş'a aktar";
        this.aktarDugmesi.Click += this.AktarTiklandi;
        //
        // VeriAktarPenceresi
        //
        this.AcceptButton = this.aktarDugmesi;
        this.AutoSize = true;
        this.BackColor = System.Drawing.Color.FromArgb(247, 248, 250);
        this.CancelButton = this.vazgecDugmesi;
        this.ClientSize = new System.Drawing.Size(284, 261);
        this.Controls.Add(this.anaTablo);
        this.Font = new System.Drawing.Font("Segoe UI", 9F);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "VeriAktarPenceresi";
        this.Padding = new System.Windows.Forms.Padding(12);
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "Yaş Veri Aktar";
        this.dugmePaneli.ResumeLayout(false);
        this.dugmePaneli.PerformLayout();
        this.anaTablo.ResumeLayout(false);
        this.anaTablo.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
    #endregion
}
