using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using GarbeRia;

namespace Dialogs
{
    /// <summary>
    /// Ölçüm sekmesi başına elle alfa ve gerekçe girilen basit bir sekme/alfa listesi.
    /// </summary>
    internal sealed class AlphaEditorForm : Form
    {
        public ElleAlfaListesi Alphas { get; private set; } = new ElleAlfaListesi();

        public AlphaEditorForm(IEnumerable<string> kayitAdlari, ElleAlfaListesi mevcut)
        {
            InitializeComponent();
            Text = Lang.Translate("ECE alfa — elle");
            _aciklama.Text = Lang.Translate("Ölçüm sekmesi, dağıtım tiplerindeki adla aynıdır, Vs alfa tarafından bölünür ve derinlik eğrisine kaydedilir. Alanı boş bırakma demek alfa yok ve otomatik hesap kalır.");
            _kayitHead.HeaderText = Lang.Translate("Ölçüm sekmesi");
            _alfaHead.HeaderText = Lang.Translate("Alfa");
            _gerekceHead.HeaderText = Lang.Translate("Gerekçe raporlurken (isteğe bağlı)");
            _tamam.Text = Lang.Translate("Tamam");
            _iptal.Text = Lang.Translate("Vazgeç");
            _temizle.Text = Lang.Translate("Alfaları temizle");

            foreach (var ad in kayitAdlari.Where(a => !string.IsNullOrWhiteSpace(a)).Distinct())
            {
                var alfa = mevcut.Bul(ad);
                var gerekce = mevcut.Hepsi.FirstOrDefault(k => string.Equals(k.KayitAdi, ad, StringComparison.OrdinalIgnoreCase))?.Gerekce ?? string.Empty;
                _tablo.Rows.Add(ad, alfa is null ? string.Empty : alfa.Value.ToString("0.###", CultureInfo.CurrentCulture), gerekce);
            }
        }

        private void IptalTikladi(object? sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void Temizleme(object? sender, EventArgs e)
        {
            foreach (DataGridViewRow satir in _tablo.Rows)
            {
                satir.Cells["_alfaHead"].Value = string.Empty;
                satir.Cells["_gerekceHead"].Value = string.Empty;
            }
            _mesaj.Text = string.Empty;
        }

        private void TamamTikladi(object? sender, EventArgs e) => Uygula();

        /// <summary>Hata olduğunda hiçbir değer uygulanmaz, sadece hatalar bildirilir.</summary>
        private void Uygula()
        {
            _tablo.EndEdit();
            var liste = new ElleAlfaListesi();
            var hatalar = new List<string>();
            var serhler = new List<string>();
            foreach (DataGridViewRow satir in _tablo.Rows)
            {
                var kayitAdi = Convert.ToString(satir.Cells["_kayitHead"].Value, CultureInfo.CurrentCulture) ?? string.Empty;
                var yazilan = (Convert.ToString(satir.Cells["_alfaHead"].Value, CultureInfo.CurrentCulture) ?? string.Empty).Trim();
                var gerekce = (Convert.ToString(satir.Cells["_gerekceHead"].Value, CultureInfo.CurrentCulture) ?? string.Empty).Trim();
                if (yazilan.Length == 0) continue;           // boş satır elle alfa demek değil
                if (!double.TryParse(yazilan.Replace(',', '.'), NumberStyles.Float,
                        CultureInfo.InvariantCulture, out var alfa))
                {
                    hatalar.Add(kayitAdi + ": «" + yazilan + "» sayı olarak anlaşılmadı.");
                    continue;
                }
                if (!liste.Ayarla(kayitAdi, alfa, out var sebep, gerekce))
                {
                    hatalar.Add(kayitAdi + ": " + sebep);
                    continue;
                }
                if (sebep.Length > 0) serhler.Add(kayitAdi + ": " + sebep);
            }
            if (hatalar.Count > 0)
            {
                _mesaj.ForeColor = Color.Firebrick;
                _mesaj.Text = Lang.Translate("Uygulanmadı — düzeltin: ") + string.Join("  ", hatalar.Take(3));
                return;
            }
            if (serhler.Count > 0 && MessageDialogs.ShowMessage(this,
                    string.Join("\n\n", serhler) + "\n\n" + Lang.Translate("Yine de uygulansın mı?"),
                    Lang.Translate("Sıra dışı alfalar var"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning)
                != DialogResult.Yes)
                return;

            Alphas = liste;
            DialogResult = DialogResult.OK;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        private IContainer? components = null;
        private Label _aciklama;
        private DataGridView _tablo;
        private DataGridViewTextBoxColumn _kayitHead;
        private DataGridViewTextBoxColumn _alfaHead;
        private DataGridViewTextBoxColumn _gerekceHead;
        private Label _mesaj;
        private FlowLayoutPanel _butonPaneli;
        private Button _tamam;
        private Button _iptal;
        private Button _temizle;

        private void InitializeComponent()
        {
            _aciklama = new Label();
            _tablo = new DataGridView();
            _kayitHead = new DataGridViewTextBoxColumn();
            _alfaHead = new DataGridViewTextBoxColumn();
            _gerekceHead = new DataGridViewTextBoxColumn();
            _mesaj = new Label();
            _butonPaneli = new FlowLayoutPanel();
            _tamam = new Button();
            _iptal = new Button();
            _temizle = new Button();
            ((ISupportInitialize)_tablo).BeginInit();
            _butonPaneli.SuspendLayout();
            SuspendLayout();
            // _aciklama
            _aciklama.Dock = DockStyle.Top;
            _aciklama.Location = new Point(0, 0);
            _aciklama.Name = "_aciklama";
            _aciklama.Padding = new Padding(10, 8, 10, 4);
            _aciklama.Size = new Size(760, 92);
            _aciklama.TabIndex = 3;
            _aciklama.Text = "Ölçüm sekmesi, dağıtım tiplerindeki adla aynıdır, Vs alfa tarafından bölünür ve derinlik eğrisine kaydedilir. Alanı boş bırakma demek alfa yok ve otomatik hesap kalır.";
            // _tablo
            _tablo.AllowUserToAddRows = false;
            _tablo.AllowUserToDeleteRows = false;
            _tablo.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            _tablo.Columns.AddRange(new DataGridViewColumn[] { _kayitHead, _alfaHead, _gerekceHead });
            _tablo.Dock = DockStyle.Fill;
            _tablo.EditMode = DataGridViewEditMode.EditOnEnter;
            _tablo.Location = new Point(0, 92);
            _tablo.Name = "_tablo";
            _tablo.RowHeadersVisible = false;
            _tablo.Size = new Size(760, 286);
            _tablo.TabIndex = 0;
            // _kayitHead
            _kayitHead.FillWeight = 46F;
            _kayitHead.HeaderText = "Ölçüm sekmesi";
            _kayitHead.Name = "_kayitHead";
            _kayitHead.ReadOnly = true;
            // _alfaHead
            _alfaHead.FillWeight = 24F;
            _alfaHead.HeaderText = "Alfa";
            _alfaHead.Name = "_alfaHead";
            // _gerekceHead
            _gerekceHead.FillWeight = 30F;
            _gerekceHead.HeaderText = "Gerekçe raporlurken (isteğe bağlı)";
            _gerekceHead.Name = "_gerekceHead";
            // _mesaj
            _mesaj.Dock = DockStyle.Bottom;
            _mesaj.ForeColor = Color.Firebrick;
            _mesaj.Location = new Point(0, 378);
            _mesaj.Name = "_mesaj";
            _mesaj.Padding = new Padding(10, 4, 10, 4);
            _mesaj.Size = new Size(760, 56);
            _mesaj.TabIndex = 1;
            // _butonPaneli
            _butonPaneli.Controls.Add(_tamam);
            _butonPaneli.Controls.Add(_iptal);
            _butonPaneli.Controls.Add(_temizle);
            _butonPaneli.Dock = DockStyle.Bottom;
            _butonPaneli.FlowDirection = FlowDirection.RightToLeft;
            _butonPaneli.Location = new Point(0, 434);
            _butonPaneli.Name = "_butonPaneli";
            _butonPaneli.Padding = new Padding(10, 8, 10, 8);
            _butonPaneli.Size = new Size(760, 46);
            _butonPaneli.TabIndex = 2;
            // _tamam
            _tamam.Location = new Point(627, 11);
            _tamam.Name = "_tamam";
            _tamam.Size = new Size(120, 28);
            _tamam.TabIndex = 0;
            _tamam.Text = "Tamam";
            _tamam.Click += TamamTikladi;
            // _iptal
            _iptal.Location = new Point(521, 11);
            _iptal.Name = "_iptal";
            _iptal.Size = new Size(100, 28);
            _iptal.TabIndex = 1;
            _iptal.Text = "Vazgeç";
            _iptal.Click += IptalTikladi;
            // _temizle
            _temizle.Location = new Point(375, 11);
            _temizle.Name = "_temizle";
            _temizle.Size = new Size(140, 28);
            _temizle.TabIndex = 2;
            _temizle.Text = "Alfaları temizle";
            _temizle.Click += Temizleme;
            // AlphaEditorForm
            AcceptButton = _tamam;
            CancelButton = _iptal;
            ClientSize = new Size(760, 480);
            Controls.Add(_tablo);
            Controls.Add(_mesaj);
            Controls.Add(_butonPaneli);
            Controls.Add(_aciklama);
            FormBorderStyle = FormBorderStyle.Sizable;
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new Size(620, 380);
            Name = "AlphaEditorForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "ECE alfa — elle";
            ((ISupportInitialize)_tablo).EndInit();
            _butonPaneli.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
