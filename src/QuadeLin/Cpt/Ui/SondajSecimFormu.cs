/*
 * Shows a checkbox list of borehole names and lets the user confirm a subset: the constructor
 * fills the list and pre-checks items from the optional active name, then the status label and OK
 * button follow the checked count through Say. Every path that changes checks ends in Say, either
 * called directly or queued by the ItemCheck handler. Tamam closes with OK only when something is
 * checked, while the cancel button and Escape close with Cancel, and the caller reads Secilenler
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using App.Text;
using Utilities;

namespace QuadeLin.Cpt.Ui
{
    /// <summary>
    /// Çok-CPT kesitine eklenecek sondajları işaretlemeli olarak seçip onaylar.
    /// </summary>
    public sealed class SondajSecimFormu : Form
    {
        private IContainer? components;
        private Label _etiketAciklama = null!;
        private CheckedListBox _liste = null!;
        private Button _dugmeTumunuSec = null!;
        private Button _dugmeTumunuKaldir = null!;
        private Label _etiketDurum = null!;
        private Button _dugmeTamam = null!;
        private Button _dugmeIptal = null!;

        /// <summary>
        /// With etkin null every item starts checked; otherwise only items equal to etkin are. For
        /// example ["S1","S2","S3"] with etkin "S2" checks only S2 ("1/3"), while an etkin not in
        /// the list checks nothing and leaves OK disabled.
        /// </summary>
        public SondajSecimFormu(IReadOnlyList<string> sondajlar, string? etkin)
        {
            // The controls must exist before the list is filled and the labels are set below.
            InitializeComponent();
            AppBootstrap.iu(this);
            foreach (var s in sondajlar)
            {
                _liste.Items.Add(s, etkin == null || s == etkin);
            }
            if (etkin == null && _liste.Items.Count > 0)
            {
                _liste.SetItemChecked(0, true);
            }
            _etiketAciklama.Text = QuadeLin.Ortak.OrtakDil.K("/{0}â€™Ã¼nden sondaj geÃ§erli.", sondajlar.Count);
            // Runs once directly so the count and OK state are right before any ItemCheck event
            // fires.
            Say();
        }

        /// <summary>Seçili (işaretli) sondajlar, liste sırasıyla. Hiç yoksa boş liste (Iptal'de de).</summary>
        public List<string> Secilenler => _liste.CheckedItems.Cast<object?>().Select(o => Convert.ToString(o) ?? string.Empty)
            .Where(s => s.Length > 0).ToList();

        /// <summary>
        /// Keeps OK enabled exactly when at least one item is checked.
        /// </summary>
        private void Say()
        {
            int n = _liste.CheckedItems.Count;
            _dugmeTamam.Enabled = n > 0;
            _etiketDurum.Text = QuadeLin.Ortak.OrtakDil.K("{0}/{1} sondaj seçili", n, _liste.Items.Count);
        }

        /// <summary>
        /// Each SetItemChecked raises ItemCheck and queues another Say; the direct call updates the
        /// label straight away.
        /// </summary>
        private void TumunuSec(object? s, EventArgs a)
        {
            for (int i = 0; i < _liste.Items.Count; i++)
            {
                _liste.SetItemChecked(i, true);
            }

            Say();
        }

        private void TumunuKaldir(object? s, EventArgs a)
        {
            for (int i = 0; i < _liste.Items.Count; i++)
            {
                _liste.SetItemChecked(i, false);
            }

            Say();
        }

        // ItemCheck olayı işaret öncesi ateşlenir → sayımı bir sonraki döngüye bırak.
        private void Degisti(object? s, ItemCheckEventArgs a) => BeginInvoke(new Action(Say));

        /// <summary>
        /// Checks again here as well as through the OK button's enabled state, and keeps the dialog
        /// open when nothing is checked.
        /// </summary>
        private void Tamam(object? s, EventArgs a)
        {
            if (_liste.CheckedItems.Count == 0)
            {
                MessageDialog.A(this, "İşaretli sondaj yok — seçim yapın ya da İptal.", "Çok-CPT Kesiti", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Setting DialogResult makes ShowDialog return OK.
            DialogResult = DialogResult.OK;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Besides layout, this wires ItemCheck to Degisti and the two bulk buttons and OK to their
        /// handlers; AcceptButton and CancelButton map Enter and Escape to OK and cancel.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            _etiketAciklama = new Label();
            _liste = new CheckedListBox();
            _dugmeTumunuSec = new Button();
            _dugmeTumunuKaldir = new Button();
            _etiketDurum = new Label();
            _dugmeTamam = new Button();
            _dugmeIptal = new Button();
            SuspendLayout();

            _etiketAciklama.Font = new Font(StringTable.bN(), 9f);
            _etiketAciklama.ForeColor = Color.FromArgb(32, 36, 42);
            _etiketAciklama.Location = new Point(14, 12);
            _etiketAciklama.Name = StringTable.cf();
            _etiketAciklama.Size = new Size(392, 40);
            _etiketAciklama.Text = StringTable.cG();

            _liste.BackColor = Color.White;
            _liste.BorderStyle = BorderStyle.FixedSingle;
            _liste.CheckOnClick = true;
            _liste.Font = new Font(StringTable.bN(), 9f);
            _liste.IntegralHeight = false;
            _liste.Location = new Point(14, 56);
            _liste.Name = StringTable.cg();
            _liste.Size = new Size(392, 220);
            _liste.ItemCheck += Degisti;

            _dugmeTumunuSec.FlatStyle = FlatStyle.Flat;
            _dugmeTumunuSec.Font = new Font(StringTable.bN(), 9f);
            _dugmeTumunuSec.Location = new Point(14, 284);
            _dugmeTumunuSec.Name = StringTable.cH();
            _dugmeTumunuSec.Size = new Size(96, 28);
            _dugmeTumunuSec.Text = StringTable.ch();
            _dugmeTumunuSec.UseVisualStyleBackColor = true;
            _dugmeTumunuSec.Click += TumunuSec;

            _dugmeTumunuKaldir.FlatStyle = FlatStyle.Flat;
            _dugmeTumunuKaldir.Font = new Font(StringTable.bN(), 9f);
            _dugmeTumunuKaldir.Location = new Point(116, 284);
            _dugmeTumunuKaldir.Name = StringTable.cI();
            _dugmeTumunuKaldir.Size = new Size(96, 28);
            _dugmeTumunuKaldir.Text = StringTable.ci();
            _dugmeTumunuKaldir.UseVisualStyleBackColor = true;
            _dugmeTumunuKaldir.Click += TumunuKaldir;

            _etiketDurum.Font = new Font(StringTable.bN(), 8.5f);
            _etiketDurum.ForeColor = Color.FromArgb(118, 126, 136);
            _etiketDurum.Location = new Point(218, 284);
            _etiketDurum.Name = StringTable.cJ();
            _etiketDurum.Size = new Size(188, 28);
            _etiketDurum.Text = StringTable.cj();
            _etiketDurum.TextAlign = ContentAlignment.MiddleRight;

            _dugmeTamam.BackColor = Color.FromArgb(39, 120, 181);
            _dugmeTamam.FlatAppearance.BorderSize = 0;
            _dugmeTamam.FlatStyle = FlatStyle.Flat;
            _dugmeTamam.Font = new Font(StringTable.bv(), 9f);
            _dugmeTamam.ForeColor = Color.White;
            _dugmeTamam.Location = new Point(206, 326);
            _dugmeTamam.Name = StringTable.cK();
            _dugmeTamam.Size = new Size(98, 30);
            _dugmeTamam.Text = StringTable.ck();
            _dugmeTamam.UseVisualStyleBackColor = false;
            _dugmeTamam.Click += Tamam;

            _dugmeIptal.DialogResult = DialogResult.Cancel;
            _dugmeIptal.FlatStyle = FlatStyle.Flat;
            _dugmeIptal.Font = new Font(StringTable.bN(), 9f);
            _dugmeIptal.Location = new Point(310, 326);
            _dugmeIptal.Name = StringTable.cL();
            _dugmeIptal.Size = new Size(96, 30);
            _dugmeIptal.Text = StringTable.cl();
            _dugmeIptal.UseVisualStyleBackColor = true;

            AcceptButton = _dugmeTamam;
            AutoScaleDimensions = new SizeF(7f, 15f);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(247, 248, 250);
            CancelButton = _dugmeIptal;
            ClientSize = new Size(420, 370);
            Controls.Add(_dugmeIptal);
            Controls.Add(_dugmeTamam);
            Controls.Add(_etiketDurum);
            Controls.Add(_dugmeTumunuKaldir);
            Controls.Add(_dugmeTumunuSec);
            Controls.Add(_liste);
            Controls.Add(_etiketAciklama);
            Font = new Font(StringTable.bN(), 9f);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = StringTable.cM();
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = StringTable.cm();
            ResumeLayout(false);
        }
    }
}
