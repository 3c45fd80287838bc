/*
 * Pre-run dialog for a batch global-collapse run that shows how many walls will be skipped and how
 * many computed, and lets the user force recomputation of all. The constructor stores the counts,
 * builds the controls, sets their texts and calls Guncelle; each checkbox toggle calls Guncelle
 * again to refresh the message and the Start button. Start and Cancel close the dialog through
 * their DialogResult, after which the caller reads Zorla.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QuadeLin.Ortak;


namespace BrireVio.RetainingStructures
{
    /// <summary>Toplu toptan göçme koşusu başlatılırken gösterilen küçük bilgilendirme
    /// kutusu: kaç duvar, kaçı zaten güncel sonuç taşıyor (atlanacak) ve koşunun
    /// arka planda nasıl ilerleyeceği.</summary>
    public sealed class RetainingTopluToptanBaslatForm : Form
    {
        readonly int _toplam;
        readonly int _guncel;
        readonly int _paralel;
        Label _metin;
        CheckBox _zorla;
        Button _baslat;
        Button _iptal;

        /// <summary>"Hepsini zorla yeniden hesapla" işaretli mi.</summary>
        public bool Zorla => _zorla.Checked;

        /// <summary><paramref name="toplam"/> duvarlık koşunun <paramref name="guncel"/> tanesi
        /// zaten güncel sonuç taşıyor (zorla seçilmezse atlanır); <paramref name="paralelDerece"/>
        /// eşzamanlı çözülecek duvar sayısı (≤ 1 ise sıralı).</summary>
        public RetainingTopluToptanBaslatForm(int toplam, int guncel, int paralelDerece)
        {
            _toplam = toplam;
            _guncel = guncel;
            _paralel = paralelDerece;
            // Creates the controls, so the text assignments and Guncelle below must run after it.
            InitializeComponent();
            Text = OrtakDil.Metin("Tüm duvarlarda toptan göçme");
            _zorla.Text = OrtakDil.Metin("Hepsini zorla yeniden hesapla (güncel sonuçlar da)");
            _baslat.Text = OrtakDil.Metin("Başlat");
            _iptal.Text = OrtakDil.Metin("İptal");
            Guncelle();
        }

        void Guncelle()
        {
            // With toplam 10 and guncel 4 this gives 6 unforced and 10 when forced.
            int hesaplanacak = _zorla.Checked ? _toplam : _toplam - _guncel;
            _metin.Text =
                OrtakDil.K("{0} duvar. Güncel sonucu olan {1} duvar atlanacak; {2} duvar hesaplanacak.",
                    _toplam, _zorla.Checked ? 0 : _guncel, hesaplanacak)
                + Environment.NewLine
                + (_paralel > 1
                    ? OrtakDil.K("Duvarlar arka planda, aynı anda en çok {0} duvar olmak üzere çözülür; İptal ile durdurulabilir (çözülenler kalır).", _paralel)
                    : OrtakDil.Metin("Duvarlar arka planda sırayla çözülür; İptal ile durdurulabilir (çözülenler kalır)."));
            // Start is disabled when nothing would be computed, e.g. 4 walls that are all up to
            // date and not forced.
            _baslat.Enabled = hesaplanacak > 0;
        }

        void _zorla_CheckedChanged(object sender, EventArgs e) => Guncelle();

        void InitializeComponent()
        {
            _metin = new Label();
            _zorla = new CheckBox();
            _baslat = new Button();
            _iptal = new Button();
            SuspendLayout();
            //
            // _metin
            //
            _metin.Location = new Point(14, 12);
            _metin.Size = new Size(492, 58);
            _metin.Name = "_metin";
            _metin.Text = "";
            //
            // _zorla
            //
            _zorla.Location = new Point(14, 76);
            _zorla.Size = new Size(492, 24);
            _zorla.Name = "_zorla";
            _zorla.Text = "Hepsini zorla yeniden hesapla (güncel sonuçlar da)";
            _zorla.CheckedChanged += new EventHandler(_zorla_CheckedChanged);
            //
            // _baslat
            //
            _baslat.Location = new Point(290, 112);
            _baslat.Size = new Size(106, 28);
            _baslat.Name = "_baslat";
            _baslat.Text = "Başlat";
            _baslat.DialogResult = DialogResult.OK;
            //
            // _iptal
            //
            _iptal.Location = new Point(404, 112);
            _iptal.Size = new Size(102, 28);
            _iptal.Name = "_iptal";
            _iptal.Text = "İptal";
            _iptal.DialogResult = DialogResult.Cancel;
            //
            // form
            //
            ClientSize = new Size(520, 152);
            AcceptButton = _baslat;
            CancelButton = _iptal;
            Controls.Add(_metin);
            Controls.Add(_zorla);
            Controls.Add(_baslat);
            Controls.Add(_iptal);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "RetainingTopluToptanBaslatForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Tüm duvarlarda toptan göçme";
            ResumeLayout(false);
        }
    }
}
