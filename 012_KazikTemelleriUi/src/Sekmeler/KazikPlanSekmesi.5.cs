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

    private void OrnekIcinCikisYerleriniSil(object? sender, EventArgs e) => CikisYerleriniSil();

    private void OrnekCikisYerleriOneri(object? sender, EventArgs e) => CikisYerleriOner();

    private void FarkliKazikTemasiNumuneSecimiDegisti(object? sender, EventArgs e) => AyarlariUygula();

    private void FarkliKazikTemasiOrnegiRenginiSecimiDegisti(object? sender, EventArgs e) => CikisYerleriOner();

    private void FarkliKazikTemasiArkaPlanPikselAraligiSecimiDegisti(object? sender, EventArgs e) => CikisYerleriOner();

    private void OrnekMeshBoyutSecimi(object? sender, EventArgs e) => CikisYerleriOner();

    private void OrnekKanvasStiliSecimi(object? sender, EventArgs e) => CizimAyarlariniUygula();

    private void OrnekKatmanAdiSecimi(object? sender, EventArgs e) => CizimAyarlariniUygula();

    private void OrnekDurumSecimiDegisti(object? sender, EventArgs e) => CizimAyarlariniUygula();

    private void OrnekCizimAyariDegisti(object? sender, EventArgs e) => CizimAyarlariniUygula();

    private void OrnekCizimGorunumuDegisti(object? sender, EventArgs e) => CizimAyarlariniUygula();

    private void OrnekCizimOlcusuDegisti(object? sender, EventArgs e) => CizimAyarlariniUygula();

    private void TasarımKirmiziKanvasDegisti(object? sender, EventArgs e) => TasarimKanvasTemasiUygula();

    private void TasarimKanvasRengiDegisti(object? sender, EventArgs e) => TasarimKanvasTemasiUygula();

    private void TasarimKanvasCizgisiDegisti(object? sender, EventArgs e) => TasarimKanvasTemasiUygula();

    private void TasarimKanvasYazisiDegisti(object? sender, EventArgs e) => TasarimKanvasTemasiUygula();

    private void TasarimKanvasAyariDegisti(object? sender, EventArgs e) => TasarimKanvasTemasiUygula();

    private void OrnekDurumMesaji(object? sender, string e)
    {
        ((Control)etiketBilgi).Text = e;
        DurumMesajiDegisti?.Invoke(this, e);
    }

    private void OrnekAdimMesaji(object? sender, string e)
    {
        ((Control)etiketBilgi).Text = ahl.akr.Xp() + e;
    }

    private void OrnekYerlesimDegisti(object? sender, EventArgs e)
    {
        FarkliKazikTemasiniUygula();
        kesitTuvali.Invalidate();
        SonucDegisti?.Invoke(this, EventArgs.Empty);
    }

    private void OrnekSonucDegisti(object? sender, EventArgs e)
    {
        FarkliKazikTemasiniUygula();
        // Jumps to page 2 only once an area exists.
        if (plan.Proje.Alan.Var)
        {
            SayfayaGit(2);
        }

        SonucDegisti?.Invoke(this, EventArgs.Empty);
    }

    private void OrnekVarsayilanOlcektYenilendi(object? sender, int olcek)
    {
        OlcekDegeriniAyarla(olcek);
    }

    private void OrnekTuvalYenilendi()
    {
        kesitTuvali.Invalidate();
        // Returns to page 1 when no area exists, unless automatic processing is running.
        if (!plan.Proje.Alan.Var && !zemin.OtomatikIsleniyor)
        {
            SayfayaGit(1);
        }
    }

    private void OrnekDegisti()
    {
        FarkliKazikTemasiniUygula();
        EkranaYukle();
        tuval.Invalidate();
        kesitTuvali.Invalidate();
        YerlesimDegisti?.Invoke(this, EventArgs.Empty);
    }

    private void OrnekKesitKazikSecimiDegisti(object? sender, DataGridViewCellEventArgs e)
    {
        FarkliKazikSatirliKesitSeciminiUygula(e.RowIndex, e.ColumnIndex);
    }

    private void BuFarkliKazikBaasSatirEkle(object? sender, EventArgs e)
    {
        // Length for a new row: the last row's length minus 6, never below 2. If the last length
        // cell can't be read it counts as 12, and an empty table counts as 18. For example, an
        // empty table gives 12, and a last length of 5 gives 2.
        var sonUz = tabloKaziklar.Rows.Count > 0 ? Sayi(tabloKaziklar.Rows[tabloKaziklar.Rows.Count - 1].Cells[ahl.akr.xh()].Value) ?? 12 : 18;
        var uz = Math.Max(2, sonUz - 6);
        var r = tabloKaziklar.Rows.Add();
        tabloKaziklar.Rows[r].Cells[ahl.akr.xh()].Value = Yaz(uz);
        tabloKaziklar.Rows[r].Cells[ahl.akr.xi()].Value = ahl.akr.aBq();
        // Selects column 2 of the new row.
        FarkliKazikSatirliKesitSeciminiUygula(r, 2);
    }

    private void IslemKontrolluFarkliSeçili(object? sender, EventArgs e)
    {
        // With no current row, nothing is removed.
        if (tabloKaziklar.CurrentRow == null)
        {
            return;
        }

        tabloKaziklar.Rows.Remove(tabloKaziklar.CurrentRow);
        // The same refresh used after adding also runs after a removal.
        KazikSatiriEklendi();
    }

    private void OrnekYenile(object? sender, EventArgs e)
    {
        FarkliSecimiYenile();
    }

    /// <summary>
    /// State for the layout suggestion dialog. The caller must set every field before the handlers
    /// run, because they dereference them with '!'.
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
                // Suggestions with enough capacity show their note only when it is non-empty.
                // Insufficient ones get a prefix and always show the separator and note.
                secenekListesi.Items.Add(s.KapasiteYeter ? (s.Satir + (s.Not.Length > 0 ? ahl.akr.ahI() + s.Not : ahl.akr.bf())) : (ahl.akr.ahh() + (s.Satir + ahl.akr.ahI() + s.Not)));
            }

            // Preselects the first suggestion so Apply works without a click.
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
            // Guards against applying before any suggestion exists or with a stale or empty
            // selection.
            if (sonuc == null || secenekListesi!.SelectedIndex < 0 || secenekListesi.SelectedIndex >= sonuc.Secenekler.Count)
            {
                return;
            }

            var sec = sonuc.Secenekler[secenekListesi.SelectedIndex];
            // The index is read before Uygula and written back from its result afterwards, so this
            // order must hold.
            var es = KazikPlanSekmesi.FarkliGerekliDepoGenisligiKusur(sekme!.dayanakSecimi.SelectedIndex);
            sekme.BuFarkliCizgiAzalt();
            KazikYerlesimSihirbazi.Uygula(proje!.Kural, sec, es);
            sekme.dayanakSecimi.SelectedIndex = KazikPlanSekmesi.FarkliGerekliDepoGenisligiKusur(es);
            // The suggestion's spacing is used only when it has more than one pile in that
            // direction; otherwise the rule's spacing is kept. It is rounded to 3 decimals and
            // clamped to 0.5–30, so 0.12345 becomes 0.5.
            sekme.aralikXKutusu.Value = (decimal)Math.Clamp(Math.Round(sec.NX > 1 ? sec.AralikXM : proje.Kural.AralikXM, 3), 0.5, 30d);
            sekme.aralikYKutusu.Value = (decimal)Math.Clamp(Math.Round(sec.NY > 1 ? sec.AralikYM : proje.Kural.AralikYM, 3), 0.5, 30d);
            // The layout is regenerated before the theme and redraws so they see the new piles.
            sekme.plan.YerlesimUret();
            sekme.FarkliKazikTemasiniUygula();
            sekme.tuval.PencereyeSigdir();
            ((Control)sekme.tuval).Invalidate();
            sekme.kesitTuvali.Invalidate();
            ((Control)sekme.etiketBilgi).Text = ahl.akr.ahi() + sec.Satir + ahl.akr.KE() + (sekme.plan.SonNotlar.Count > 0 ? sekme.plan.SonNotlar[0] : ahl.akr.ahJ());
            // Only the apply path sets OK. The cancel handler closes without it.
            pencere!.DialogResult = DialogResult.OK;
            pencere.Close();
        }

        internal void OrnekKontrolluAralikN(object? sender, EventArgs e)
        {
            pencere!.Close();
        }
    }

    private void FarkliDepoOgeOtomatik(object? sender, ListControlConvertEventArgs e)
    {
        // Non-string items keep their default display value.
        if (e.ListItem is not string o)
        {
            return;
        }

        e.Value = KazikPlanSekmesi.OrnekDepoOgesiKurtar(o);
    }

    private static void DepoOgeTipiYolGuncelle(object? sender, ListControlConvertEventArgs e)
    {
        if (e.ListItem is string k)
        {
            // Any key other than the first two gets the third label.
            e.Value = k == ahl.akr.Xq() ? OrtakDil.Sec(ahl.akr.ahF(), ahl.akr.ahf()) : k == ahl.akr.XR() ? OrtakDil.Sec(ahl.akr.ahG(), ahl.akr.ahg()) : OrtakDil.Sec(ahl.akr.zs(), ahl.akr.ahH());
        }
    }
}
