/*
 * Event handlers for the pile plan tab. Most control-change events pass straight to one of several
 * summary-refresh methods. Layout, result and data-change handlers also redraw the canvases and
 * raise ProjeDegisti. Grid handlers add and remove rows of sonucGridi. A nested helper class
 * drives the layout wizard dialog: it lists the options from KazikYerlesimSihirbazi.Oner and, on
 * confirm, applies the chosen option to the project rule and copies it back into this tab's
 * controls.
 */
using System;
using System.Windows.Forms;
using QuadeLin.Ortak;
using KazikTemelleri.Domain;
using KazikTemelleri.Plan;
using KazikTemelleri.Proje;

namespace KazikTemelleri.Ui.Sekmeler;

public sealed partial class KazikPlanSekmesi : UserControl
{
    private static readonly string[] KatmanlarKompatibilite =
    [
        ahl.akr.aBO(),
        ahl.akr.aBo(),
        ahl.akr.aBP(),
        ahl.akr.aBp(),
        ahl.akr.aBQ()
    ];

    private void OrnekIcinCikisYerleriniSil(object? sender, EventArgs e) => TipGorunumunuGuncelle();

    private void OrnekCikisYerleriOneri(object? sender, EventArgs e) => CelikKesitOzetiniGuncelle();

    private void FarkliKazikTemasiNumuneSecimiDegisti(object? sender, EventArgs e) => ElastisiteModulunuGoster();

    private void FarkliKazikTemasiOrnegiRenginiSecimiDegisti(object? sender, EventArgs e) => CelikKesitOzetiniGuncelle();

    private void FarkliKazikTemasiArkaPlanPikselAraligiSecimiDegisti(object? sender, EventArgs e) => CelikKesitOzetiniGuncelle();

    private void OrnekMeshBoyutSecimi(object? sender, EventArgs e) => CelikKesitOzetiniGuncelle();

    private void OrnekKanvasStiliSecimi(object? sender, EventArgs e) => DonatiOzetiniYaz();

    private void OrnekKatmanAdiSecimi(object? sender, EventArgs e) => DonatiOzetiniYaz();

    private void OrnekDurumSecimiDegisti(object? sender, EventArgs e) => DonatiOzetiniYaz();

    private void OrnekCizimAyariDegisti(object? sender, EventArgs e) => DonatiOzetiniYaz();

    private void OrnekCizimGorunumuDegisti(object? sender, EventArgs e) => DonatiOzetiniYaz();

    private void OrnekCizimOlcusuDegisti(object? sender, EventArgs e) => DonatiOzetiniYaz();

    private void TasarımKirmiziKanvasDegisti(object? sender, EventArgs e) => MikroBoruOzetiniGuncelle();

    private void TasarimKanvasRengiDegisti(object? sender, EventArgs e) => MikroBoruOzetiniGuncelle();

    private void TasarimKanvasCizgisiDegisti(object? sender, EventArgs e) => MikroBoruOzetiniGuncelle();

    private void TasarimKanvasYazisiDegisti(object? sender, EventArgs e) => MikroBoruOzetiniGuncelle();

    private void TasarimKanvasAyariDegisti(object? sender, EventArgs e) => MikroBoruOzetiniGuncelle();

    /// <summary>
    /// The text is shown on the label and also passed on through DurumMetni; with no subscriber
    /// only the label changes.
    /// </summary>
    private void OrnekDurumMesaji(object? sender, string e)
    {
        ((Control)planDurumEtiketi).Text = e;
        DurumMetni?.Invoke(this, e);
    }

    /// <summary>
    /// Step messages only update the label, with a prefix, and are not forwarded through
    /// DurumMetni.
    /// </summary>
    private void OrnekAdimMesaji(object? sender, string e)
    {
        ((Control)planDurumEtiketi).Text = ahl.akr.Xp() + e;
    }

    /// <summary>
    /// Only the section canvas is redrawn here; the plan canvas is left as is.
    /// </summary>
    private void OrnekYerlesimDegisti(object? sender, EventArgs e)
    {
        OzetiGuncelle();
        kesitTuvali.Invalidate();
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    private void OrnekSonucDegisti(object? sender, EventArgs e)
    {
        OzetiGuncelle();
        // The page changes to index 2 only when the project has an area.
        if (durum.Proje.Alan.Var)
        {
            SayfayaGit(2);
        }

        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    private void OrnekVarsayilanOlcektYenilendi(object? sender, int olcek)
    {
        SatiriSec(olcek);
    }

    private void OrnekTuvalYenilendi()
    {
        kesitTuvali.Invalidate();
        // Page 1 is shown only when there is no area and the soil tab is not processing
        // automatically, so the page does not switch during that processing.
        if (!durum.Proje.Alan.Var && !zeminSekmesi.OtomatikIsleniyor)
        {
            SayfayaGit(1);
        }
    }

    /// <summary>
    /// Full refresh: summary, screen reload, both canvases, then the change notice.
    /// </summary>
    private void OrnekDegisti()
    {
        OzetiGuncelle();
        EkranaYukle();
        planTuvali.Invalidate();
        kesitTuvali.Invalidate();
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    private void OrnekKesitKazikSecimiDegisti(object? sender, DataGridViewCellEventArgs e)
    {
        CemberEldenDegisti(e.RowIndex, e.ColumnIndex);
    }

    private void BuFarkliKazikBaasSatirEkle(object? sender, EventArgs e)
    {
        // The new length is 6 less than the last row's length, but never below 2. Last row 20
        // gives 14. An unreadable last row falls back to 12, giving 6. An empty grid starts at 18,
        // giving 12. Last row 7 gives max(2, 1) = 2.
        var sonUz = sonucGridi.Rows.Count > 0 ? DoubleOku(sonucGridi.Rows[sonucGridi.Rows.Count - 1].Cells[ahl.akr.xh()].Value) ?? 12 : 18;
        var uz = Math.Max(2, sonUz - 6);
        var r = sonucGridi.Rows.Add();
        sonucGridi.Rows[r].Cells[ahl.akr.xh()].Value = SayiYaz(uz);
        sonucGridi.Rows[r].Cells[ahl.akr.xi()].Value = ahl.akr.aBq();
        // Column 2 is passed so that the same logic as a user cell edit runs for the new row.
        CemberEldenDegisti(r, 2);
    }

    private void IslemKontrolluFarkliSeçili(object? sender, EventArgs e)
    {
        // Without a current row there is nothing to remove.
        if (sonucGridi.CurrentRow == null)
        {
            return;
        }

        sonucGridi.Rows.Remove(sonucGridi.CurrentRow);
        // Rows are renumbered so the order numbers stay continuous after the removal.
        SiraNumaralariniYaz();
    }

    private void OrnekYenile(object? sender, EventArgs e)
    {
        PlandaToplamGuncelle();
    }

    /// <summary>
    /// Shared state for the layout dialog. Every field must be set before the handlers run, because
    /// they use the null-forgiving operator.
    /// </summary>
    private sealed class FarkliDepoOgesiYerlesimAyari
    {
        public SihirbazSonucu? sonuc;

        public KazikProjeModeli? proje;

        public KazikYerlesimKurali? kural;

        public NumericUpDown? deger1;

        public NumericUpDown? deger2;

        public NumericUpDown? deger3;

        public NumericUpDown? deger4;

        public ListBox? secenekListesi;

        public TextBox? notKutusu;

        public KazikPlanSekmesi? sekme;

        public Form? pencere;

        internal void BuFarkliTesisatNoktalari()
        {
            sonuc = KazikYerlesimSihirbazi.Oner(proje!.Alan, kural!, (double)deger1!.Value, (double)deger2!.Value, (double)deger3!.Value, (double)deger4!.Value);
            secenekListesi!.Items.Clear();
            foreach (var s in sonuc.Secenekler)
            {
                // An option with enough capacity shows its row, plus a separator and note when the
                // note is not empty. Any other option gets a leading prefix before its row,
                // separator and note.
                secenekListesi.Items.Add(s.KapasiteYeter ? (s.Satir + (s.Not.Length > 0 ? ahl.akr.ahI() + s.Not : ahl.akr.bf())) : (ahl.akr.ahh() + (s.Satir + ahl.akr.ahI() + s.Not)));
            }

            // The first option is selected so that confirming has a target.
            if (secenekListesi.Items.Count > 0)
            {
                secenekListesi.SelectedIndex = 0;
            }

            notKutusu!.Text = string.Join(Environment.NewLine + Environment.NewLine, sonuc.Notlar);
        }

        internal void OrnekYerlesimSecimiDegisti(object? sender, EventArgs e)
        {
            BuFarkliTesisatNoktalari();
        }

        internal void BuFarkliTesisatYerlesimHesabi(object? sender, EventArgs e)
        {
            // Nothing is applied without a result or with a selection outside the option list.
            if (sonuc == null || secenekListesi!.SelectedIndex < 0 || secenekListesi.SelectedIndex >= sonuc.Secenekler.Count)
            {
                return;
            }

            var sec = sonuc.Secenekler[secenekListesi.SelectedIndex];
            var es = KazikPlanSekmesi.Dayanak(sekme!.dayanakCb.SelectedIndex);
            // The snapshot is taken before Uygula changes the rule.
            sekme.durum.AnlikGoruntuAl();
            KazikYerlesimSihirbazi.Uygula(proje!.Kural, sec, es);
            // The index is written back from es so that the combo matches the value passed to
            // Uygula.
            sekme.dayanakCb.SelectedIndex = KazikPlanSekmesi.DayanakIndeksi(es);
            // With more than one pile in a direction, the option's spacing is used; otherwise the
            // already-updated rule's spacing is used. The value is rounded to 3 places and clamped
            // to 0.5–30, so 0.31234 becomes 0.5.
            sekme.kesitNum1.Value = (decimal)Math.Clamp(Math.Round(sec.NX > 1 ? sec.AralikXM : proje.Kural.AralikXM, 3), 0.5, 30d);
            sekme.kesitNum2.Value = (decimal)Math.Clamp(Math.Round(sec.NY > 1 ? sec.AralikYM : proje.Kural.AralikYM, 3), 0.5, 30d);
            // The layout is regenerated only after the spacing controls are set, then the view is
            // fitted and redrawn.
            sekme.durum.YerlesimUret();
            sekme.OzetiGuncelle();
            sekme.planTuvali.PencereyeSigdir();
            ((Control)sekme.planTuvali).Invalidate();
            sekme.kesitTuvali.Invalidate();
            ((Control)sekme.planDurumEtiketi).Text = ahl.akr.ahi() + sec.Satir + ahl.akr.KE() + (sekme.durum.SonNotlar.Count > 0 ? sekme.durum.SonNotlar[0] : ahl.akr.ahJ());
            pencere!.DialogResult = DialogResult.OK;
            pencere.Close();
        }

        internal void OrnekKontrolluAralikN(object? sender, EventArgs e)
        {
            // Cancel closes the window without setting DialogResult.
            pencere!.Close();
        }
    }

    private void FarkliDepoOgeOtomatik(object? sender, ListControlConvertEventArgs e)
    {
        if (e.ListItem is not string o)
        {
            return;
        }

        // Strings that parse as KazikTipi are shown by their display name; anything else is shown
        // unchanged.
        e.Value = Enum.TryParse(o, out KazikTipi tip) ? tip.Ad() : o;
    }

    private static void DepoOgeTipiYolGuncelle(object? sender, ListControlConvertEventArgs e)
    {
        if (e.ListItem is string k)
        {
            // Two known keys map to their own text pair chosen through OrtakDil.Sec; every other
            // string gets the third pair.
            e.Value = k == ahl.akr.Xq() ? OrtakDil.Sec(ahl.akr.ahF(), ahl.akr.ahf()) : k == ahl.akr.XR() ? OrtakDil.Sec(ahl.akr.ahG(), ahl.akr.ahg()) : OrtakDil.Sec(ahl.akr.zs(), ahl.akr.ahH());
        }
    }
}
