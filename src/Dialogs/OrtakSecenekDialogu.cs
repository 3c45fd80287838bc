/*
 * A vertical stack of controls is built once, at construction, from OrtakYonetmelik.Bildirim for
 * one module. It holds an optional bold heading, one radio button per option, an optional grey
 * note under an option, and a references line. A running y offset places each control, and the
 * panel height is set to fit. Options that OrtakYonetmelik.SecilebilirMi rejects are shown
 * disabled and never start checked. The panel keeps (radio, id) pairs so it can translate between
 * buttons and ids in both directions. RegulationForm hosts a 600-wide panel with a note and
 * OK/Cancel as a fixed-size dialog, and the caller reads GetSelectedValue from it.
 */
using QuadeLin.Ortak;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Dialogs
{
    /// <summary>Modülün yönetmelik seçeneklerini radyo düğmeleriyle gösteren panel.</summary>
    internal sealed class RegulationPanel : Panel
    {
        /// <summary>
        /// Raised only from the button that becomes checked, so a user click that moves the
        /// selection fires once. SetSelectedValue raises it too when it checks a button.
        /// </summary>
        public event EventHandler? SelectionChanged;

        private readonly string _modulAdi;
        /// <summary>
        /// Pairs are kept in the order of bildirim.Secenekler, and each carries the option id it
        /// stands for.
        /// </summary>
        private readonly List<(RadioButton, string)> _secmeler = new List<(RadioButton, string)>();

        private static string Yz(string tr, string en) => OrtakDil.Sec(tr, en);

        /// <summary>
        /// genislik is clamped to at least 300, and baslik decides whether the heading row is
        /// added.
        /// </summary>
        public RegulationPanel(string modulAdi, string secili, int genislik = 540, bool baslik = true)
        {
            _modulAdi = modulAdi;
            ModulYonetmelikBildirimi bildirim = OrtakYonetmelik.Bildirim(modulAdi);
            // The incoming value is normalized by Duzelt and then compared ordinally, so case must
            // match exactly.
            string gecerli = OrtakYonetmelik.Duzelt(modulAdi, secili);

            Width = Math.Max(300, genislik);
            Margin = new Padding(0, 4, 0, 4);

            // y is the top of the next control: 24 for the heading, 24 per radio, 34 more per
            // note.
            int y = 0;
            if (baslik)
            {
                Controls.Add(new Label
                {
                    Text = Yz("Yönetmelik uygunluğu:", "Specification:"),
                    Location = new System.Drawing.Point(0, y),
                    Size = new System.Drawing.Size(Width - 8, 20),
                    Font = new System.Drawing.Font("Segoe UI", 9f, System.Drawing.FontStyle.Bold),
                    ForeColor = System.Drawing.Color.FromArgb(31, 56, 100)
                });
                y += 24;
            }

            foreach (ModulYonetmelikSecenegi secenek in bildirim.Secenekler)
            {
                bool erisilebilir = OrtakYonetmelik.SecilebilirMi(modulAdi, secenek.Kimlik);
                RadioButton radyo = new RadioButton
                {
                    Text = OrtakYonetmelik.SecenekMetni(secenek.Kimlik),
                    Location = new System.Drawing.Point(8, y),
                    Size = new System.Drawing.Size(Width - 16, 22),
                    AutoSize = false,
                    Enabled = erisilebilir,
                    Checked = erisilebilir && string.Equals(secenek.Kimlik, gecerli, StringComparison.Ordinal)
                };
                string kimlik = secenek.Kimlik;
                // Radios sharing this panel are mutually exclusive, so checking one unchecks the
                // previous one.
                radyo.CheckedChanged += (s, e) =>
                {
                    if (radyo.Checked) SelectionChanged?.Invoke(this, EventArgs.Empty);
                };
                Controls.Add(radyo);
                _secmeler.Add((radyo, kimlik));
                y += 24;

                string durum = OrtakYonetmelik.DurumNotu(modulAdi, secenek.Kimlik);
                // An empty note adds neither a label nor height.
                if (durum.Length > 0)
                {
                    // Drawn 2 pixels higher and indented to 28 so the note sits tight under its
                    // radio's text.
                    Controls.Add(new Label
                    {
                        Text = durum,
                        Location = new System.Drawing.Point(28, y - 2),
                        Size = new System.Drawing.Size(Width - 36, 34),
                        ForeColor = System.Drawing.Color.FromArgb(130, 128, 122),
                        Font = new System.Drawing.Font("Segoe UI", 8.25f)
                    });
                    y += 34;
                }
            }

            // The references line is added only when the notice lists any, joined with " · ".
            if (bildirim.Basvurular.Count > 0)
            {
                string kaynaklar = Yz("Kaynaklar: ", "References: ") +
                    string.Join(" · ", bildirim.Basvurular.Select(b => OrtakYonetmelik.KisaAd(b)));
                Controls.Add(new Label
                {
                    Text = kaynaklar,
                    Location = new System.Drawing.Point(8, y + 2),
                    Size = new System.Drawing.Size(Width - 16, 20),
                    ForeColor = System.Drawing.Color.FromArgb(110, 120, 130),
                    Font = new System.Drawing.Font("Segoe UI", 8.25f)
                });
                y += 24;
            }

            // Example: heading, two options without notes and a references line give y =
            // 24+24+24+24 = 96, so Height is 100.
            Height = y + 4;
        }

        /// <summary>
        /// Returns the id of the first checked button. When none is checked, it returns Varsayilan
        /// for the module, whether or not that option is selectable.
        /// </summary>
        public string GetSelectedValue()
        {
            foreach ((RadioButton radyo, string kimlik) in _secmeler)
                if (radyo.Checked) return kimlik;
            return OrtakYonetmelik.Varsayilan(_modulAdi);
        }

        public void SetSelectedValue(string secili)
        {
            string gecerli = OrtakYonetmelik.Duzelt(_modulAdi, secili);
            // A disabled button is always unchecked here, so calling this while SetReadOnly(true)
            // is in effect leaves nothing checked.
            foreach ((RadioButton radyo, string kimlik) in _secmeler)
                radyo.Checked = radyo.Enabled && string.Equals(kimlik, gecerli, StringComparison.Ordinal);
        }

        /// <summary>
        /// Leaving read-only mode does not enable every button; each one gets back its
        /// SecilebilirMi result. The Checked state is not touched.
        /// </summary>
        public void SetReadOnly(bool saltOkunur)
        {
            foreach ((RadioButton radyo, string kimlik) in _secmeler)
                radyo.Enabled = !saltOkunur && OrtakYonetmelik.SecilebilirMi(_modulAdi, kimlik);
        }
    }

    internal sealed class RegulationForm : Form
    {
        private readonly RegulationPanel _panel;

        public string GetSelectedValue() => _panel.GetSelectedValue();

        public RegulationForm(string modulAdi, string secili)
        {
            ModulYonetmelikBildirimi bildirim = OrtakYonetmelik.Bildirim(modulAdi);
            Text = OrtakDil.Sec("Yönetmelik uygunluğu – ", "Specification – ") + OrtakDil.Sec(bildirim.AdTr, bildirim.AdEn);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            Font = new System.Drawing.Font("Segoe UI", 9f);

            // The panel's height depends on the option count, so the note and buttons below are
            // positioned from _panel.Bottom.
            _panel = new RegulationPanel(modulAdi, secili, 600)
            {
                Location = new System.Drawing.Point(16, 14)
            };
            Controls.Add(_panel);

            Label aciklama = new Label
            {
                Text = OrtakDil.Sec("Not: Bu seçim akışkanlık tahmin modelini değiştirmez; kiralama/tespit havuzundaki 'uygun' bayrağını ve ÖTS portalı JSON dönüşüm şablonundaki CATI alanını yönetmelik kimliğine çevirir.", "Note: This selection does not change the flow prediction model; it respects the 'mark as appropriate' flag in the rental/detection pool and the CATI field in the ÖTS portal JSON conversion template conforms to the yönetmelik milestone."),
                Location = new System.Drawing.Point(16, _panel.Bottom + 8),
                Size = new System.Drawing.Size(600, 36),
                ForeColor = System.Drawing.Color.FromArgb(110, 120, 130)
            };
            Controls.Add(aciklama);

            // Tamam ve İptal düğmeleri
            Button tamam = new Button
            {
                Text = OrtakDil.Sec("Tamam", "OK"), DialogResult = DialogResult.OK,
                Location = new System.Drawing.Point(420, aciklama.Bottom + 10), Size = new System.Drawing.Size(94, 30)
            };
            // The buttons sit at x 420 and 522 and are 94 wide, so Cancel ends at 616, leaving a
            // 16-pixel margin in the 632-wide client area.
            Button iptal = new Button
            {
                Text = OrtakDil.Sec("İptal", "Cancel"), DialogResult = DialogResult.Cancel,
                Location = new System.Drawing.Point(522, aciklama.Bottom + 10), Size = new System.Drawing.Size(94, 30)
            };
            Controls.Add(tamam);
            Controls.Add(iptal);
            // Enter and Escape trigger OK and Cancel, and each button's DialogResult closes the
            // dialog with that result.
            AcceptButton = tamam;
            CancelButton = iptal;

            // The height follows the buttons: their bottom plus a 14-pixel margin.
            ClientSize = new System.Drawing.Size(632, tamam.Bottom + 14);
        }
    }
}
