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
        ajw arama = new ajw();
        arama.chs = CelikSinifleri.Bul(model.Kazik.CelikSinifi);
        // An unknown steel class selects the last list entry.
        ccf.SelectedIndex = ((arama.chs == null) ? (ccf.Items.Count - 1) : CelikSinifleri.Hepsi.ToList().FindIndex(arama.A));
        cdg.Value = 0m;
        cdj.Value = 0m;
        // Thickness is clamped to 0–200 mm, so 250 mm shows as 200.
        ccj.Value = (decimal)Math.Clamp(model.Kazik.EtKalinligiMm, 0.0, 200.0);
        cck.Checked = model.Kazik.CelikBoruIcDolu;
        B(model);
        cuq();
    }

    private void ElastisiteModulunuGoster()
    {
        string betonSinifi = cca.SelectedItem?.ToString() ?? ahl.akr.Xa();
        ccb.Text = OrtakDil.K(ahl.akr.YI(), Beton.EMpa(betonSinifi));
    }

    private void SatiriSec(int satir)
    {
        // Out-of-range rows are ignored, leaving the selection unchanged.
        if (satir >= 0 && satir < cbg.Rows.Count)
        {
            cbg.ClearSelection();
            cbg.Rows[satir].Selected = true;
            // The shown number is one-based, so row 0 reads 1.
            bzl.Text = OrtakDil.K(ahl.akr.Yi(), satir + 1);
        }
    }
}
