/*
 * Three modal dialogs for plan parts, jet-grout blocks and design codes, each closed through OK or
 * Cancel buttons that carry a DialogResult. The plan-part dialog builds its part in the OK click
 * handler and can keep itself open by resetting DialogResult. The jet-grout dialog loads a block's
 * values clamped into its spinner ranges and writes them back only when the caller calls Yaz. The
 * design-code dialog keeps a list of ids beside the list box so that a selected index maps back to
 * an id.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Iksa.Core.Domain;
using QuadeLin.Ortak;

namespace Iksa.Ui.Controls
{
    /// <summary>
    /// Adds a plan part by its end coordinates: owning face, (X1, Y1)–(X2, Y2) in metres, pile
    /// placement and excavation depth. <see cref="Parca"/> holds the part after OK.
    /// </summary>
    public sealed class KoordinatliCepheDialog : Form
    {
        private readonly ComboBox _cephe = new() { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
        /// <summary>
        /// All four coordinate spinners come from Sayi: two decimals and a range of -100000 to
        /// 100000.
        /// </summary>
        private readonly NumericUpDown _x1 = Sayi(), _y1 = Sayi(), _x2 = Sayi(), _y2 = Sayi();
        private readonly NumericUpDown _derinlik = Sayi();
        private readonly ComboBox _yerlesim = new() { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
        /// <summary>
        /// Kept so that Olustur can turn the selected list index back into the section's Number.
        /// </summary>
        private readonly ProjectModel _proje;

        public PlanParcasi? Parca { get; private set; }

        public KoordinatliCepheDialog(ProjectModel proje)
        {
            _proje = proje ?? throw new System.ArgumentNullException(nameof(proje));
            Text = Iksa.Core.Services.Dil.C("Koordinatlı cephe");
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            foreach (var s in proje.Sections) _cephe.Items.Add(s.Name);
            // Clamps the active index into the list. With 3 sections, ActiveSectionIndex 5 selects
            // index 2 and -1 selects 0. An empty list selects nothing.
            if (_cephe.Items.Count > 0) _cephe.SelectedIndex = System.Math.Max(0, System.Math.Min(proje.ActiveSectionIndex, _cephe.Items.Count - 1));
            // Enum values are added in declaration order, so index 0 below is the first declared
            // KazikYerlesimi member.
            foreach (var y in System.Enum.GetValues(typeof(KazikYerlesimi))) _yerlesim.Items.Add(y);
            _yerlesim.SelectedIndex = 0;
            _derinlik.Value = (decimal)System.Math.Max(0.0, proje.ActiveSection.Excavation.Height);

            var tablo = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(10) };
            // Adds a label, then its control. With two columns, each call fills one row, so the
            // call order below sets the row order.
            void Satir(string etiket, Control c)
            {
                tablo.Controls.Add(new Label { Text = Iksa.Core.Services.Dil.C(etiket), AutoSize = true, Anchor = AnchorStyles.Left });
                tablo.Controls.Add(c);
            }
            Satir("Cephe", _cephe);
            Satir("X1 (m)", _x1);
            Satir("Y1 (m)", _y1);
            Satir("X2 (m)", _x2);
            Satir("Y2 (m)", _y2);
            Satir("Kazı derinliği (m)", _derinlik);
            Satir("Yerleşim", _yerlesim);
            var tamam = new Button { Text = OrtakDil.Sec("Tamam", "OK"), DialogResult = DialogResult.OK };
            var iptal = new Button { Text = OrtakDil.Sec("İptal", "Cancel"), DialogResult = DialogResult.Cancel };
            tablo.Controls.Add(tamam);
            tablo.Controls.Add(iptal);
            AcceptButton = tamam;
            CancelButton = iptal;
            Controls.Add(tablo);
            // The OK button puts its DialogResult on the form before Click runs, so Olustur can
            // reset it to None and stop the close.
            tamam.Click += (_, _) => Olustur();
        }

        private static NumericUpDown Sayi() => new() { DecimalPlaces = 2, Minimum = -100000, Maximum = 100000, Width = 120 };

        private void Olustur()
        {
            // An index outside Sections gives face number 0 rather than throwing.
            int cepheNo = _cephe.SelectedIndex >= 0 && _cephe.SelectedIndex < _proje.Sections.Count
                ? _proje.Sections[_cephe.SelectedIndex].Number : 0;
            var parca = new PlanParcasi
            {
                CepheNo = cepheNo,
                X1 = (double)_x1.Value, Y1 = (double)_y1.Value,
                X2 = (double)_x2.Value, Y2 = (double)_y2.Value,
                Yerlesim = _yerlesim.SelectedItem is KazikYerlesimi k ? k : KazikYerlesimi.Otomatik,
                KaziDerinligiM = (double)_derinlik.Value,
            };
            // A part of zero length is no part.
            if (parca.BoyM < 1e-6)
            {
                // Cancels the OK close so the user can correct the ends. Parca keeps its earlier
                // value.
                DialogResult = DialogResult.None;
                OrtakMesaj.Goster(this, Iksa.Core.Services.Dil.C("Parçanın iki ucu aynı noktada."), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Parca is set only here, after the length check, so a Cancel close leaves it unset.
            Parca = parca;
        }
    }
}

namespace Iksa.Ui.DesignerPilot
{
    /// <summary>
    /// Edits the jet-grout block under the excavation: whether it exists, its depth and width, the
    /// grout strength, the treated area ratio, the efficiency and the modulus.
    /// </summary>
    public sealed class JetGroutBlokDialog : Form
    {
        private readonly CheckBox _var = new() { AutoSize = true };
        /// <summary>
        /// Each field has its own precision: depth and width 2 decimals, qu and E none, ratio and η
        /// 3. All range from 0 to 10,000,000.
        /// </summary>
        private readonly NumericUpDown _derinlik = Sayi(2), _genislik = Sayi(2), _qu = Sayi(0), _oran = Sayi(3), _eta = Sayi(3), _e = Sayi(0);

        public JetGroutBlokDialog(JetGroutBlok blok, bool kazikliDuvar)
        {
            System.ArgumentNullException.ThrowIfNull(blok);
            Text = Iksa.Core.Services.Dil.C("Jet-grout blok");
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _var.Text = Iksa.Core.Services.Dil.C(kazikliDuvar ? "Kazıklar arasında jet-grout blok var" : "Jet-grout blok var");
            _var.Checked = blok.Var;
            // Sinirla keeps each assignment inside the spinner's range, which the Value setter
            // requires.
            _derinlik.Value = Sinirla(_derinlik, blok.DerinlikM);
            _genislik.Value = Sinirla(_genislik, blok.GenislikM);
            _qu.Value = Sinirla(_qu, blok.QuKpa);
            _oran.Value = Sinirla(_oran, blok.AlanOrani);
            _eta.Value = Sinirla(_eta, blok.Eta);
            _e.Value = Sinirla(_e, blok.EJetKpa);

            var tablo = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(10) };
            tablo.Controls.Add(_var);
            // The checkbox spans both columns, so the label/control pairs from Satir start on the
            // next row.
            tablo.SetColumnSpan(_var, 2);
            void Satir(string etiket, Control c)
            {
                tablo.Controls.Add(new Label { Text = Iksa.Core.Services.Dil.C(etiket), AutoSize = true, Anchor = AnchorStyles.Left });
                tablo.Controls.Add(c);
            }
            Satir("Derinlik (m)", _derinlik);
            Satir("Genişlik (m)", _genislik);
            Satir("qu (kPa)", _qu);
            Satir("Alan oranı", _oran);
            Satir("η", _eta);
            Satir("E (kPa)", _e);
            var tamam = new Button { Text = OrtakDil.Sec("Tamam", "OK"), DialogResult = DialogResult.OK };
            var iptal = new Button { Text = OrtakDil.Sec("İptal", "Cancel"), DialogResult = DialogResult.Cancel };
            tablo.Controls.Add(tamam);
            tablo.Controls.Add(iptal);
            AcceptButton = tamam;
            CancelButton = iptal;
            Controls.Add(tablo);
        }

        private static NumericUpDown Sayi(int basamak) => new() { DecimalPlaces = basamak, Minimum = 0, Maximum = 10000000, Width = 120 };

        /// <summary>
        /// A non-finite value becomes 0 and is then clamped. For example, NaN gives 0, -1.5 gives 0
        /// and 2e7 gives 10,000,000.
        /// </summary>
        private static decimal Sinirla(NumericUpDown n, double deger)
            => System.Math.Min(n.Maximum, System.Math.Max(n.Minimum, (decimal)(double.IsFinite(deger) ? deger : 0.0)));

        /// <summary>Writes the entered values into the block; true when anything changed.</summary>
        public bool Yaz(JetGroutBlok blok)
        {
            // Compares before writing. A stored value that was clamped on load, such as a depth of
            // -1 shown as 0, counts as a change even if the user edits nothing.
            bool degisti = blok.Var != _var.Checked
                || blok.DerinlikM != (double)_derinlik.Value || blok.GenislikM != (double)_genislik.Value
                || blok.QuKpa != (double)_qu.Value || blok.AlanOrani != (double)_oran.Value
                || blok.Eta != (double)_eta.Value || blok.EJetKpa != (double)_e.Value;
            // Writes every field whatever the dialog result, so the caller decides whether to call
            // this after OK.
            blok.Var = _var.Checked;
            blok.DerinlikM = (double)_derinlik.Value;
            blok.GenislikM = (double)_genislik.Value;
            blok.QuKpa = (double)_qu.Value;
            blok.AlanOrani = (double)_oran.Value;
            blok.Eta = (double)_eta.Value;
            blok.EJetKpa = (double)_e.Value;
            return degisti;
        }
    }
}

namespace Iksa.Ui
{
    /// <summary>Chooses the design code of the analysis; <see cref="Secili"/> holds the choice.</summary>
    public sealed class YonetmelikSecDiyalogu : Form
    {
        private readonly ListBox _liste = new() { Dock = DockStyle.Fill, IntegralHeight = false };
        /// <summary>
        /// Holds the ids in the same order as the list box items, so list index i is id i.
        /// </summary>
        private readonly System.Collections.Generic.List<string> _kimlikler = new();

        public string Secili { get; private set; }

        public YonetmelikSecDiyalogu(string baslik, string mevcut)
        {
            // Starts as the current id, so Cancel, or OK with nothing selected, returns it
            // unchanged.
            Secili = mevcut;
            Text = baslik;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(460, 300);
            MinimizeBox = MaximizeBox = false;
            foreach (var y in OrtakYonetmelik.Tumu)
            {
                _kimlikler.Add(y.Kimlik);
                _liste.Items.Add(OrtakYonetmelik.SecenekMetni(y.Kimlik));
            }
            // Matches the current id ignoring case. With no match, nothing is selected.
            int i = _kimlikler.FindIndex(k => string.Equals(k, mevcut, System.StringComparison.OrdinalIgnoreCase));
            if (i >= 0) _liste.SelectedIndex = i;

            var alt = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            var tamam = new Button { Text = OrtakDil.Sec("Tamam", "OK"), DialogResult = DialogResult.OK };
            var iptal = new Button { Text = OrtakDil.Sec("İptal", "Cancel"), DialogResult = DialogResult.Cancel };
            // The panel flows right to left, so Cancel, added first, sits rightmost with OK to its
            // left.
            alt.Controls.Add(iptal);
            alt.Controls.Add(tamam);
            Controls.Add(_liste);
            // The bottom panel is added after the list and is docked first, so the filled list
            // takes only the space above it.
            Controls.Add(alt);
            AcceptButton = tamam;
            CancelButton = iptal;
            tamam.Click += (_, _) =>
            {
                if (_liste.SelectedIndex >= 0) Secili = _kimlikler[_liste.SelectedIndex];
            };
            // A double-click on an item stores its id and sets OK itself, which closes the modal
            // dialog without the OK button.
            _liste.DoubleClick += (_, _) => { if (_liste.SelectedIndex >= 0) { Secili = _kimlikler[_liste.SelectedIndex]; DialogResult = DialogResult.OK; } };
        }
    }
}
