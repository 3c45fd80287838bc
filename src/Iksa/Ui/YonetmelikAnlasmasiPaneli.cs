/*
 * Builds a vertical list of radio buttons, one for each option OrtakYonetmelik reports for a
 * module, and wraps that list in a fixed dialog for choosing one. The panel stacks controls top to
 * bottom with a running y offset and sets its own height from that offset. It records each button
 * with its option id and raises SecimDegisti when a button becomes checked. The form places the
 * panel, a note and Apply/Cancel buttons, and exposes the panel's current id for the caller to
 * read after the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QuadeLin.Ortak;

namespace Iksa.Ui
{
    internal sealed class YonetmelikAnlasmasiPaneli : Panel
    {
        private readonly string modulKimligi;
        public event EventHandler? SecimDegisti;
        /// <summary>
        /// Buttons paired with their option ids in creation order; Kimlik and Kilitle read and
        /// write the selection only through this list.
        /// </summary>
        private readonly List<(RadioButton Dugme, string Kimlik)> dugmeler = new();

        public YonetmelikAnlasmasiPaneli(string modulKimligi, string secili, int genislik = 540,
            bool baslikGoster = true)
        {
            this.modulKimligi = modulKimligi;
            ModulYonetmelikBildirimi bildirim = OrtakYonetmelik.Bildirim(modulKimligi);
            // The incoming selection is normalized by Duzelt before comparison, so only the
            // normalized id can start checked.
            string gecerli = OrtakYonetmelik.Duzelt(modulKimligi, secili);
            // Width never drops below 300. For example, genislik 200 gives 300, while the default
            // 540 stays 540.
            Width = Math.Max(300, genislik);
            Margin = new Padding(0, 4, 0, 4);

            int y = 0;
            if (baslikGoster)
            {
                Controls.Add(new Label
                {
                    Text = M("Yönetmelik ölçüsü", "Design standard"),
                    Location = new Point(0, y),
                    Size = new Size(Width - 8, 20),
                    Font = new Font("Segoe UI", 9F, FontStyle.Bold),
                    ForeColor = Color.FromArgb(31, 56, 100)
                });
                y += 24;
            }

            foreach (ModulYonetmelikSecenegi secenek in bildirim.Secenekler)
            {
                bool secilebilir = OrtakYonetmelik.SecilebilirMi(modulKimligi, secenek.Kimlik);
                // A disabled option is never checked, even when its id equals the current one, so
                // the panel can start with no button checked.
                RadioButton dugme = new()
                {
                    Text = OrtakYonetmelik.SecenekMetni(secenek.Kimlik),
                    Location = new Point(8, y),
                    Size = new Size(Width - 16, 22),
                    AutoSize = false,
                    Enabled = secilebilir,
                    Checked = secilebilir && string.Equals(secenek.Kimlik, gecerli, StringComparison.Ordinal)
                };
                string kimlik = secenek.Kimlik;
                // Fires only on the transition to checked, so a switch raises one event instead of
                // a second one for the button losing its check. Changes made through the Kimlik
                // setter fire it as well.
                dugme.CheckedChanged += (_, _) =>
                {
                    if (dugme.Checked)
                    {
                        SecimDegisti?.Invoke(this, EventArgs.Empty);
                    }
                };
                Controls.Add(dugme);
                dugmeler.Add((dugme, kimlik));
                y += 24;

                string durum = OrtakYonetmelik.DurumNotu(
                    modulKimligi, secenek.Kimlik);
                // Each note is placed 2px above the running y to sit close under its button, and
                // adds 34 to the height, where each button adds 24.
                if (durum.Length > 0)
                {
                    Controls.Add(new Label
                    {
                        Text = durum,
                        Location = new Point(28, y - 2),
                        Size = new Size(Width - 36, 34),
                        ForeColor = Color.FromArgb(130, 128, 122),
                        Font = new Font("Segoe UI", 8.25F)
                    });
                    y += 34;
                }
            }

            if (bildirim.Basvurular.Count > 0)
            {
                Controls.Add(new Label
                {
                    Text = M("Temel başvurular: ", "Key references: ")
                        + string.Join(", ", bildirim.Basvurular.Select(k => OrtakYonetmelik.KisaAd(k))),
                    Location = new Point(8, y + 2),
                    Size = new Size(Width - 16, 20),
                    ForeColor = Color.FromArgb(110, 120, 130),
                    Font = new Font("Segoe UI", 8.25F)
                });
                y += 24;
            }

            // The height covers everything laid out plus 4px. For example, a header, two options,
            // one note and the references line give 24+48+34+24+4 = 134.
            Height = y + 4;
        }

        public string Kimlik
        {
            // With no button checked, FirstOrDefault yields a default tuple whose Kimlik is null,
            // so the getter falls back to the module default.
            get => dugmeler
                .FirstOrDefault(d => d.Dugme.Checked).Kimlik
                ?? OrtakYonetmelik.Varsayilan(modulKimligi);
            set
            {
                // Every button is set explicitly, so a value that matches no enabled option
                // unchecks all of them, and the getter then reports the default.
                string gecerli = OrtakYonetmelik.Duzelt(modulKimligi, value);
                foreach ((RadioButton dugme, string secenekKimlik) in dugmeler)
                {
                    dugme.Checked = dugme.Enabled && string.Equals(
                        secenekKimlik, gecerli, StringComparison.Ordinal);
                }
            }
        }

        public void Kilitle(bool kilitli)
        {
            // Locking disables every button without changing which one is checked; unlocking
            // re-enables only the options that SecilebilirMi allows.
            foreach ((RadioButton dugme, string kimlik) in dugmeler)
            {
                dugme.Enabled = !kilitli && OrtakYonetmelik.SecilebilirMi(
                    modulKimligi, kimlik);
            }
        }

        private static string M(string tr, string en) => OrtakDil.Sec(tr, en);
    }

    internal sealed class YonetmelikAnlasmasiForm : Form
    {
        private readonly YonetmelikAnlasmasiPaneli panel;
        public string Kimlik => panel.Kimlik;

        public YonetmelikAnlasmasiForm(string modulKimligi, string secili)
        {
            ModulYonetmelikBildirimi bildirim = OrtakYonetmelik.Bildirim(modulKimligi);
            Text = OrtakDil.Sec("Yönetmelik Ölçüsü", "Design Standard") + OrtakDil.Sec(bildirim.AdTr, bildirim.AdEn);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            Font = new Font("Segoe UI", 9F);

            // The panel is 600 wide. The note and the buttons are placed from its Bottom, which is
            // 14 plus its computed height, and the client height follows from the buttons' Bottom.
            panel = new YonetmelikAnlasmasiPaneli(modulKimligi, secili, 600)
            {
                Location = new Point(16, 14)
            };
            Controls.Add(panel);

            Label not = new()
            {
                Text = OrtakDil.Sec(
                    "Seçtiğiniz ölçü hesap parametrelerine yazılır; değişiklik tasarım verisi sayılır ve çizim eskiyelir.",
                    "The chosen standard is written to the calculation parameters; a change count as design data and the drawing becomes stale."),
                Location = new Point(16, panel.Bottom + 8),
                Size = new Size(600, 36),
                ForeColor = Color.FromArgb(110, 120, 130)
            };
            Controls.Add(not);

            Button tamam = new()
            {
                Text = OrtakDil.Sec("Uygula", "Apply"),
                DialogResult = DialogResult.OK,
                Location = new Point(420, not.Bottom + 10),
                Size = new Size(94, 30)
            };
            Button iptal = new()
            {
                Text = OrtakDil.Sec("İptal", "Cancel"),
                DialogResult = DialogResult.Cancel,
                Location = new Point(522, not.Bottom + 10),
                Size = new Size(94, 30)
            };
            Controls.Add(tamam);
            Controls.Add(iptal);
            AcceptButton = tamam;
            CancelButton = iptal;
            ClientSize = new Size(632, tamam.Bottom + 14);
        }
    }
}
