/*
 * Loads the project's steel settings into the plan tab's controls, shows the elastic modulus for
 * the selected concrete class, and highlights one edge-grid row. CelikAlanlariniYukle sets its own
 * fields first, then calls MikroBoruyuYukle and TipGorunumunuGuncelle.
 */
using QuadeLin.Cizim;
using QuadeLin.Ortak;
using KazikTemelleri.Domain;
using KazikTemelleri.Hesap;
using KazikTemelleri.Proje;

namespace KazikTemelleri.Ui.Sekmeler;

public sealed partial class KazikPlanSekmesi : UserControl
{
    private void CelikAlanlariniYukle(KazikProjeModeli model)
    {
        CelikSinifiAramasi arama = new CelikSinifiAramasi();
        arama.Aranan = CelikSinifleri.Bul(model.Kazik.CelikSinifi);
        // An unknown steel class selects the combo's last item. Otherwise the index comes from
        // CelikSinifleri.Hepsi, so the combo items must be in the same order.
        donatiSinifCb.SelectedIndex = ((arama.Aranan == null) ? (donatiSinifCb.Items.Count - 1) : CelikSinifleri.Hepsi.ToList().FindIndex(arama.AynisiMi));
        gizliNum1.Value = 0m;
        gizliNum2.Value = 0m;
        // The thickness is limited to 0–200 before display, so 250 shows as 200.
        anaCapNum.Value = (decimal)Math.Clamp(model.Kazik.EtKalinligiMm, 0.0, 200.0);
        yatayOlusturChk.Checked = model.Kazik.CelikBoruIcDolu;
        MikroBoruyuYukle(model);
        TipGorunumunuGuncelle();
    }

    private void ElastisiteModulunuGoster()
    {
        string betonSinifi = sinifCb.SelectedItem?.ToString() ?? ahl.akr.Xa();
        sinifAciklamaEtiketi.Text = OrtakDil.K(ahl.akr.YI(), Beton.EMpa(betonSinifi));
    }

    private void SatiriSec(int satir)
    {
        // Out-of-range rows are ignored. The label shows the row number counting from 1, so row 0
        // appears as 1.
        if (satir >= 0 && satir < kenarGridi.Rows.Count)
        {
            kenarGridi.ClearSelection();
            kenarGridi.Rows[satir].Selected = true;
            planDurumEtiketi.Text = OrtakDil.K(ahl.akr.Yi(), satir + 1);
        }
    }
}
