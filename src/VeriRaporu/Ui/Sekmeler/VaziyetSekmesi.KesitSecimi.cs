using VeriRaporu.Model;

namespace VeriRaporu.Ui.Sekmeler;

public partial class VaziyetSekmesi
{
    /// <summary>
    /// Seçili kesit hattının ayrıntılarını (ad, sondajlar, uzatmalar, biçim, dalga, yapı) ilgili
    /// kutulara yazar ve çift listesini yeniden kurar. Olaylar yazım sırasında susturulur.
    /// </summary>
    private void KesitSecimiDegisti()
    {
        KesitHatti? hat = SeciliHat;
        bool yukleniyor = _yukleniyor;
        _yukleniyor = true;
        try
        {
            bool hatVar = hat != null;
            txtAd.Enabled = txtSondajlar.Enabled = chkYapiyiGoster.Enabled = hatVar;
            nudUzatmaBas.Enabled = nudUzatmaSon.Enabled = cboBicim.Enabled = hatVar;
            txtAd.Text = hat?.Ad ?? string.Empty;
            txtSondajlar.Text = hat == null ? string.Empty : string.Join(", ", hat.Sondajlar);
            chkYapiyiGoster.Checked = hat?.YapiyiGoster ?? false;
            nudUzatmaBas.Value = Sinirla(nudUzatmaBas, hat?.UzatmaBasM ?? 0);
            nudUzatmaSon.Value = Sinirla(nudUzatmaSon, hat?.UzatmaSonM ?? 0);
            int bicim = hat == null ? -1 : (int)hat.Bicim;
            cboBicim.SelectedIndex = bicim < cboBicim.Items.Count ? bicim : -1;
            // The wave strength is stored as a fraction and shown as a percentage.
            nudDalga.Value = Sinirla(nudDalga, (hat?.DalgaSiddeti ?? 0) * 100.0);
            nudDalga.Enabled = hat != null && hat.Bicim == KesitBicimi.DalgaEtkisiz;
        }
        finally
        {
            _yukleniyor = yukleniyor;
        }
        CiftListesiniKur();
    }

    private static decimal Sinirla(NumericUpDown kutu, double deger)
        => Math.Min(kutu.Maximum, Math.Max(kutu.Minimum, (decimal)deger));
}
