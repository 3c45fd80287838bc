/*
 * Links the tan-delta text box to the interface combo box: the box is editable only while the
 * combo's index 4 is selected, and on validation an out-of-range entry is clamped to 0.5–1 and the
 * user is told.
 */
using WinForms = System.Windows.Forms;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

public sealed partial class RetainingSettingsForm : System.Windows.Forms.Form
{
    private sealed class TanDeltaKutusuBaglantisi
    {
        public RetainingSettingsForm Sahip;
        public WinForms.TextBox tdKutu;
        /// <summary>
        /// Besides disabling the box, it swaps the background to the Control colour so it reads as
        /// read-only, and back to Window when editable.
        /// </summary>
        internal void DurumuGuncelle()
        {
            bool ozel = Sahip._cmbArayuz.SelectedIndex == 4;
            tdKutu.Enabled = ozel;
            tdKutu.BackColor = ozel
                ? System.Drawing.SystemColors.Window : System.Drawing.SystemColors.Control;
        }
        internal void ArayuzDegisti(object sender, System.EventArgs e) => DurumuGuncelle();
        internal void TdKutuDogrula(object sender, System.EventArgs e)
        {
            if (!tdKutu.Enabled)
                return;
            double girilen = Sahip.V("tdOzel", Sahip._settings.TabanArayuzuTanDeltaOzel);
            // Example: 1.2 is clamped to 1, the box is rewritten as "1" and the notice shown; 0.75
            // passes unchanged with no message.
            double sinirli = System.Math.Clamp(girilen, 0.5, 1d);
            if (System.Math.Abs(sinirli - girilen) > 1e-9)
            {
                tdKutu.Text = sinirli.ToString("0.###",
                    System.Globalization.CultureInfo.CurrentCulture);
                Mesaj.Show($"tanδ yalnız 0,50 – 1,00 arasında olabilir (Tablo 16.3 aralığı).\n" +
                    $"Girilen {girilen:0.###} değeri {sinirli:0.###} olarak düzeltildi.",
                    "Taban arayüzü", WinForms.MessageBoxButtons.OK, WinForms.MessageBoxIcon.Information);
            }
        }
    }
}
