/*
 * A modal form collects the basic fields of a new borehole and, on confirmation, builds a Sondaj
 * that callers read from Sonuc; this class never adds it to the project itself. Load proposes a
 * free name, seeds elevation and depth from the previous borehole and fills both dates with today.
 * The OK handler validates the name and depth, optionally copies drilling details from the
 * previous borehole, applies the continuous parameters, and pre-creates SPT records. Callers read
 * Sonuc and TabakalaraGec after the dialog closes.
 */
using VeriRaporu.Ui;
using System;
using System.Drawing;
using System.Windows.Forms;
using Dialogs;
using QuadeLin.Ortak;
using VeriRaporu.Model;
using Localization;

namespace VeriRaporu.Ui
{
    /// <summary>
    /// Yeni sondaj eklenirken açılan temel bilgi sihirbazı (ad, ağız kotu,
    /// derinlik, başlama/bitiş tarihi, enlem, boylam). Önceki sondaj varsa
    /// makine, yöntem ve sondör bilgileri isteğe bağlı olarak taşınır; SPT
    /// kayıtları 1,5 m aralıkla önceden oluşturulabilir.
    /// </summary>
    public sealed class SondajSihirbazi : Form
    {
        private readonly VeriRaporuProjesi proje;
        /// <summary>
        /// May be null; Load then disables and unchecks the copy option.
        /// </summary>
        private readonly Sondaj oncekiSondaj;
        private readonly SurekliParametreler surekliParametreler;

        private Label lblAd;
        private TextBox txtAd;
        private Label lblAgiz;
        private TextBox txtAgiz;
        private Label lblDerinlik;
        private TextBox txtDerinlik;
        private Label lblBaslama;
        private TextBox txtBaslama;
        private Label lblBitis;
        private TextBox txtBitis;
        private Label lblEnlem;
        private TextBox txtEnlem;
        private Label lblBoylam;
        private TextBox txtBoylam;
        private CheckBox chkSpt;
        private CheckBox chkUnite;
        private CheckBox chkOnceki;
        private Label lblNot;
        private Panel pnlAlt;
        private Button btnTamam;
        private Button btnIptal;

        /// <summary>Onayda oluşturulan sondaj (yalnızca DialogResult=OK iken dolu).</summary>
        public Sondaj Sonuc { get; private set; }

        /// <summary>
        /// Kullanıcı sihirbazdan sonra tabaka girişine geçmek istediyse true.
        /// </summary>
        public bool TabakalaraGec => chkUnite.Checked;

        /// <summary>
        /// The fields are assigned after InitializeComponent, which is fine because only the Load
        /// handler reads them, and it runs when the form is shown.
        /// </summary>
        public SondajSihirbazi(VeriRaporuProjesi p, Sondaj onceki, SurekliParametreler surekli)
        {
            InitializeComponent();
            TopMostHelper.InstallTopMostMenu(this);
            proje = p;
            oncekiSondaj = onceki;
            surekliParametreler = surekli;
        }

        private void SondajSihirbazi_Load(object sender, EventArgs e)
        {
            // Counts the suffix up to the first number without a borehole: if suffixes 1 and 2
            // exist, sira ends at 3.
            int sira = 1;
            while (proje.SondajBul(UiText.dF() + sira) != null)
            {
                sira++;
            }

            txtAd.Text = UiText.dF() + sira;
            txtAgiz.Text = oncekiSondaj == null ? UiText.be() : GridYardim.FormatNumber(oncekiSondaj.AgizKotuM, UiText.bn());
            // Uses the previous DerinlikM if positive, otherwise its TabakaDerinligiM; a zero
            // result leaves the box with the default text.
            var ilkDerinlik = oncekiSondaj == null ? 0 : (oncekiSondaj.DerinlikM > 0 ? oncekiSondaj.DerinlikM : oncekiSondaj.TabakaDerinligiM);
            txtDerinlik.Text = ilkDerinlik > 0 ? GridYardim.FormatNumber(ilkDerinlik, UiText.bn()) : UiText.be();
            var bugun = DateTime.Today.ToString(UiText.bN());
            txtBaslama.Text = bugun;
            txtBitis.Text = bugun;

            chkOnceki.Enabled = oncekiSondaj != null;
            chkOnceki.Checked = oncekiSondaj != null;

            FormDecorator.um(this);
            txtAd.SelectAll();
        }

        private void btnTamam_Click(object sender, EventArgs e)
        {
            var ad = txtAd.Text.Trim();
            if (ad.Length == 0)
            {
                MessageHelper.ShowMessage(this, UiText.GW(), UiText.Gw(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Rejects a name that is already in use, so the proposed name can still fail if the
            // user types a taken one.
            if (proje.SondajBul(ad) != null)
            {
                MessageHelper.ShowMessage(this, OrtakDil.K(UiText.GX(), ad), UiText.Gw(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Empty or unparsable depth becomes 0, which is rejected only when SPT pre-creation is
            // checked.
            var derinlik = GridYardim.ParseNumber(txtDerinlik.Text) ?? 0;
            if (chkSpt.Checked && derinlik <= 0)
            {
                MessageHelper.ShowMessage(this, UiText.Gx(), UiText.Gw(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var yeni = new Sondaj
            {
                Ad = ad,
                AgizKotuM = GridYardim.ParseNumber(txtAgiz.Text) ?? 0,
                DerinlikM = derinlik,
                BaslamaTarihi = txtBaslama.Text.Trim(),
                BitisTarihi = txtBitis.Text.Trim()
            };
            // Coordinates are kept as trimmed text without parsing.
            yeni.Enlem = txtEnlem.Text.Trim();
            yeni.Boylam = txtBoylam.Text.Trim();

            if (chkOnceki.Checked && oncekiSondaj != null)
            {
                yeni.MakineTipi = oncekiSondaj.MakineTipi;
                yeni.Yontem = oncekiSondaj.Yontem;
                yeni.UygulamaSekli = oncekiSondaj.UygulamaSekli;
                yeni.Sondor = oncekiSondaj.Sondor;
                yeni.SondorBelgeNo = oncekiSondaj.SondorBelgeNo;
                yeni.SorumluJeolojiMuhendisi = oncekiSondaj.SorumluJeolojiMuhendisi;
                yeni.DelgiCapiMm = oncekiSondaj.DelgiCapiMm;
                yeni.KarotCapi = oncekiSondaj.KarotCapi;
                yeni.SptSahmerdanTipi = oncekiSondaj.SptSahmerdanTipi;
                yeni.Tur = oncekiSondaj.Tur;
            }

            // Runs after the copy, so any field it sets overrides a value taken from the previous
            // borehole.
            surekliParametreler.SondajaUygula(yeni, false);

            if (chkSpt.Checked)
            {
                // Depths go 1.5, 3.0, 4.5 and so on, and one is added only while dz + 0.45 fits
                // within the depth. For a depth of 10, records run from 1.5 to 9.0, which gives
                // six. For 3.4, only 1.5 is added, because 3.45 exceeds 3.4. Rounding stops float
                // drift, and the 1e-9 tolerance keeps exact fits.
                for (double dz = 1.5; dz + 0.45 <= derinlik + 1e-9; dz = Math.Round(dz + 1.5, 2))
                {
                    yeni.Sptler.Add(new SptKaydi { DerinlikM = dz });
                }
            }

            // Sonuc is set only on this path, so it stays null after Cancel.
            Sonuc = yeni;
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Builds the layout in code, with label and box rows 32 px apart. Enter triggers the OK
        /// handler through AcceptButton, while the cancel button closes through its DialogResult.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblAd = new Label();
            this.txtAd = new TextBox();
            this.lblAgiz = new Label();
            this.txtAgiz = new TextBox();
            this.lblDerinlik = new Label();
            this.txtDerinlik = new TextBox();
            this.lblBaslama = new Label();
            this.txtBaslama = new TextBox();
            this.lblBitis = new Label();
            this.txtBitis = new TextBox();
            this.lblEnlem = new Label();
            this.txtEnlem = new TextBox();
            this.lblBoylam = new Label();
            this.txtBoylam = new TextBox();
            this.chkSpt = new CheckBox();
            this.chkUnite = new CheckBox();
            this.chkOnceki = new CheckBox();
            this.lblNot = new Label();
            this.pnlAlt = new Panel();
            this.btnTamam = new Button();
            this.btnIptal = new Button();
            pnlAlt.SuspendLayout();
            SuspendLayout();
            //
            // lblAd (Sondaj adı)
            //
            lblAd.Location = new Point(20, 16);
            lblAd.Size = new Size(190, 23);
            lblAd.Text = UiText.GY();
            lblAd.Name = UiText.cu();
            lblAd.Font = new Font(UiText.n(), 9f);
            lblAd.ForeColor = Color.FromArgb(44, 62, 80);
            lblAd.TextAlign = ContentAlignment.MiddleLeft;
            //
            // txtAd
            //
            txtAd.Location = new Point(215, 16);
            txtAd.Size = new Size(250, 23);
            txtAd.Name = UiText.cv();
            txtAd.Font = new Font(UiText.n(), 9.5f);
            Controls.Add(lblAd);
            Controls.Add(txtAd);
            //
            // lblAgiz (Ağız Kotu)
            //
            lblAgiz.Location = new Point(20, 48);
            lblAgiz.Size = new Size(190, 23);
            lblAgiz.Text = UiText.Gy();
            lblAgiz.Name = UiText.GZ();
            lblAgiz.Font = new Font(UiText.n(), 9f);
            lblAgiz.ForeColor = Color.FromArgb(44, 62, 80);
            lblAgiz.TextAlign = ContentAlignment.MiddleLeft;
            //
            // txtAgiz
            //
            txtAgiz.Location = new Point(215, 48);
            txtAgiz.Size = new Size(250, 23);
            txtAgiz.Name = UiText.Gz();
            txtAgiz.Font = new Font(UiText.n(), 9.5f);
            Controls.Add(lblAgiz);
            Controls.Add(txtAgiz);
            //
            // lblDerinlik (Derinlik)
            //
            lblDerinlik.Location = new Point(20, 80);
            lblDerinlik.Size = new Size(190, 23);
            lblDerinlik.Text = UiText.gA();
            lblDerinlik.Name = UiText.ga();
            lblDerinlik.Font = new Font(UiText.n(), 9f);
            lblDerinlik.ForeColor = Color.FromArgb(44, 62, 80);
            lblDerinlik.TextAlign = ContentAlignment.MiddleLeft;
            //
            // txtDerinlik
            //
            txtDerinlik.Location = new Point(215, 80);
            txtDerinlik.Size = new Size(250, 23);
            txtDerinlik.Name = UiText.gB();
            txtDerinlik.Font = new Font(UiText.n(), 9.5f);
            Controls.Add(lblDerinlik);
            Controls.Add(txtDerinlik);
            //
            // lblBaslama (Başlama Tar.)
            //
            lblBaslama.Location = new Point(20, 112);
            lblBaslama.Size = new Size(190, 23);
            lblBaslama.Text = UiText.gb();
            lblBaslama.Name = UiText.gC();
            lblBaslama.Font = new Font(UiText.n(), 9f);
            lblBaslama.ForeColor = Color.FromArgb(44, 62, 80);
            lblBaslama.TextAlign = ContentAlignment.MiddleLeft;
            //
            // txtBaslama
            //
            txtBaslama.Location = new Point(215, 112);
            txtBaslama.Size = new Size(250, 23);
            txtBaslama.Name = UiText.gc();
            txtBaslama.Font = new Font(UiText.n(), 9.5f);
            Controls.Add(lblBaslama);
            Controls.Add(txtBaslama);
            //
            // lblBitis (Bitiş Tar.)
            //
            lblBitis.Location = new Point(20, 144);
            lblBitis.Size = new Size(190, 23);
            lblBitis.Text = UiText.gD();
            lblBitis.Name = UiText.gd();
            lblBitis.Font = new Font(UiText.n(), 9f);
            lblBitis.ForeColor = Color.FromArgb(44, 62, 80);
            lblBitis.TextAlign = ContentAlignment.MiddleLeft;
            //
            // txtBitis
            //
            txtBitis.Location = new Point(215, 144);
            txtBitis.Size = new Size(250, 23);
            txtBitis.Name = UiText.gE();
            txtBitis.Font = new Font(UiText.n(), 9.5f);
            Controls.Add(lblBitis);
            Controls.Add(txtBitis);
            //
            // lblEnlem (Enlem)
            //
            lblEnlem.Location = new Point(20, 176);
            lblEnlem.Size = new Size(190, 23);
            lblEnlem.Text = UiText.ge();
            lblEnlem.Name = UiText.gF();
            lblEnlem.Font = new Font(UiText.n(), 9f);
            lblEnlem.ForeColor = Color.FromArgb(44, 62, 80);
            lblEnlem.TextAlign = ContentAlignment.MiddleLeft;
            //
            // txtEnlem
            //
            txtEnlem.Location = new Point(215, 176);
            txtEnlem.Size = new Size(250, 23);
            txtEnlem.Name = UiText.gf();
            txtEnlem.Font = new Font(UiText.n(), 9.5f);
            Controls.Add(lblEnlem);
            Controls.Add(txtEnlem);
            //
            // lblBoylam (Boylam)
            //
            lblBoylam.Location = new Point(20, 208);
            lblBoylam.Size = new Size(190, 23);
            lblBoylam.Text = UiText.gG();
            lblBoylam.Name = UiText.gg();
            lblBoylam.Font = new Font(UiText.n(), 9f);
            lblBoylam.ForeColor = Color.FromArgb(44, 62, 80);
            lblBoylam.TextAlign = ContentAlignment.MiddleLeft;
            //
            // txtBoylam
            //
            txtBoylam.Location = new Point(215, 208);
            txtBoylam.Size = new Size(250, 23);
            txtBoylam.Name = UiText.gH();
            txtBoylam.Font = new Font(UiText.n(), 9.5f);
            Controls.Add(lblBoylam);
            Controls.Add(txtBoylam);
            //
            // chkSPT
            //
            chkSpt.Location = new Point(20, 246);
            chkSpt.Size = new Size(450, 24);
            chkSpt.Text = UiText.gh();
            chkSpt.Name = UiText.gI();
            chkSpt.Checked = true;
            chkSpt.Font = new Font(UiText.n(), 9f);
            chkSpt.ForeColor = Color.FromArgb(44, 62, 80);
            Controls.Add(chkSpt);
            //
            // chkUnite
            //
            chkUnite.Location = new Point(20, 274);
            chkUnite.Size = new Size(450, 24);
            chkUnite.Text = UiText.gi();
            chkUnite.Name = UiText.gJ();
            chkUnite.Checked = false;
            chkUnite.Font = new Font(UiText.n(), 9f);
            chkUnite.ForeColor = Color.FromArgb(44, 62, 80);
            Controls.Add(chkUnite);
            //
            // chkOnceki (önceki sondaj bilgilerini taşı)
            //
            chkOnceki.Location = new Point(20, 302);
            chkOnceki.Size = new Size(450, 24);
            chkOnceki.Text = UiText.gj();
            chkOnceki.Name = UiText.gK();
            chkOnceki.Checked = true;
            chkOnceki.Font = new Font(UiText.n(), 9f);
            chkOnceki.ForeColor = Color.FromArgb(44, 62, 80);
            Controls.Add(chkOnceki);
            //
            // lblNot (not)
            //
            lblNot.Location = new Point(20, 334);
            lblNot.Size = new Size(450, 36);
            lblNot.Name = UiText.gk();
            lblNot.Text = UiText.gL();
            lblNot.Font = new Font(UiText.n(), 8.5f, FontStyle.Italic);
            lblNot.ForeColor = Color.FromArgb(110, 120, 130);
            Controls.Add(lblNot);
            //
            // alt bar / butonlar
            //
            pnlAlt.Dock = DockStyle.Bottom;
            pnlAlt.Height = 52;
            pnlAlt.Name = UiText.BO();
            pnlAlt.Padding = new Padding(16, 10, 16, 10);
            pnlAlt.Controls.Add(btnIptal);
            pnlAlt.Controls.Add(btnTamam);
            btnTamam.Dock = DockStyle.Right;
            btnTamam.Width = 140;
            btnTamam.Text = UiText.gl();
            btnTamam.Name = UiText.Bo();
            btnTamam.FlatStyle = FlatStyle.Flat;
            btnTamam.FlatAppearance.BorderSize = 0;
            btnTamam.BackColor = Color.FromArgb(39, 120, 181);
            btnTamam.ForeColor = Color.White;
            btnTamam.Font = new Font(UiText.aR(), 9f, FontStyle.Bold);
            btnTamam.Cursor = Cursors.Hand;
            btnTamam.Click += this.btnTamam_Click;
            btnIptal.Dock = DockStyle.Right;
            btnIptal.Width = 100;
            btnIptal.Text = UiText.aC();
            btnIptal.Name = UiText.BP();
            btnIptal.FlatStyle = FlatStyle.Flat;
            btnIptal.FlatAppearance.BorderSize = 0;
            btnIptal.BackColor = Color.FromArgb(31, 55, 79);
            btnIptal.ForeColor = Color.White;
            btnIptal.Font = new Font(UiText.aR(), 9f, FontStyle.Bold);
            btnIptal.Cursor = Cursors.Hand;
            btnIptal.DialogResult = DialogResult.Cancel;
            Controls.Add(pnlAlt);
            //
            // FrmSondajSihirbazi
            //
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(490, 430);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Font = new Font(UiText.n(), 9f);
            Name = UiText.gM();
            Text = UiText.Gw();
            AcceptButton = btnTamam;
            CancelButton = btnIptal;
            Load += this.SondajSihirbazi_Load;
            pnlAlt.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
