/*
 * Drives the plan tab's workflow against the shared state `durum`. It loads a drawing and turns it
 * into a foundation area, either from the file or from a canvas selection. It copies the tab's
 * input controls into the pile, reinforcement and layout rule of `durum.Proje` and generates the
 * layout. It also edits selected piles and rigid inclusions. Workflow steps that change the
 * project end by refreshing the status label and the canvas and raising ProjeDegisti. Edits to
 * existing piles or inclusions call durum.AnlikGoruntuAl only after their empty-input checks and
 * before mutating anything.
 */
using KazikTemelleri.Domain;
using KazikTemelleri.Hesap;
using KazikTemelleri.Plan;
using KazikTemelleri.Proje;
using QuadeLin.Ortak;
using WfButton = System.Windows.Forms.Button;
using WfColor = System.Drawing.Color;
using WfGraphics = System.Drawing.Graphics;
using WfSize = System.Drawing.Size;
using WfLabel = System.Windows.Forms.Label;
using WfNumeric = System.Windows.Forms.NumericUpDown;
using WfProgress = System.Windows.Forms.ProgressBar;
using CizimBirimi = ZeminIyilestirme.Plan.CizimBirimi;
using static ZeminIyilestirme.Plan.CizimBirimiUzantilari;

namespace KazikTemelleri.Ui.Sekmeler;

/// <summary>Plan sekmesi: temelin çekildiği yerden şebekenin üretilmesine kadar uzanan akışın evi.</summary>
public sealed partial class KazikPlanSekmesi : UserControl
{
    /// <summary>
    /// Loads a drawing through durum.DxfYukle, asks the user to confirm its unit, then offers an
    /// area. The area comes from the detected closed chain when there is one, otherwise from the
    /// largest polygon that durum suggests.
    /// </summary>
    private void AlaniCiziftenAl()
    {
        using var pencere = new OpenFileDialog
        {
            Title = OrtakDil.Metin(ahl.akr.Xi()),
            Filter = OrtakDil.Metin(ahl.akr.XJ()),
        };
        // Cancelling the file dialog leaves both the state and the status label untouched.
        if (pencere.ShowDialog(this) != DialogResult.OK) { return; }

        var sonuc = durum.DxfYukle(pencere.FileName);
        planDurumEtiketi.Text = sonuc.Mesaj;
        if (!sonuc.Basarili) { return; }

        // Çizim geldi; buradan sonrası alanın yargısı: birim ve kapalı zincir iki ayrı karar.
        planTuvali.Kip = TuvalKipi.CizgiSec;
        // The view is fitted to the raw drawing here and fitted again after a unit change, because
        // the converted extents differ.
        planTuvali.PencereyeSigdir();

        CizimOkumaSonucu? cizim = durum.HamCizim;
        if (cizim is not null)
        {
            (double sol, double alt, double sag, double ust) = cizim.HamKutu();
            // The dialog works with indices into this array, so its selection is mapped back
            // through birimler.
            CizimBirimi[] birimler = Enum.GetValues<CizimBirimi>();
            var etiketler = birimler.Select(b => (b.Ad(), b.MetreCarpani())).ToList();
            // The unit read from the file falls back to the drawing's guessed unit, and the
            // suggestion falls back to the read unit. With no unit result both equal
            // TahminEdilenBirim.
            CizimBirimi okunan = sonuc.Birim?.Okunan ?? cizim.TahminEdilenBirim;
            CizimBirimi onerilen = sonuc.Birim?.Onerilen ?? okunan;

            // Notes reach the dialog only when the unit result is flagged as doubtful (Suphe);
            // otherwise an empty list is passed.
            List<string> notlar = sonuc.Birim is { Suphe: true } birimSonucu
                ? birimSonucu.Notlar
                : new List<string>();
            using var pencere2 = new BirimSecPenceresi(
                sag - sol, ust - alt, etiketler, Array.IndexOf(birimler, onerilen),
                ahl.akr.Xj(), 3.0, 500.0, notlar, false);
            if (pencere2.ShowDialog(this) == DialogResult.OK)
            {
                // Clamp keeps a bad index inside the array, so -1 becomes the first unit.
                CizimBirimi secilen = birimler[Math.Clamp(pencere2.Secim(), 0, birimler.Length - 1)];
                // The comparison is against the read unit, so accepting a suggestion that differs
                // from it still triggers a conversion.
                if (secilen != okunan)
                {
                    durum.BirimiDegistir(secilen);
                    planTuvali.PencereyeSigdir();
                    // Extents are reported in metres as raw size times the unit factor. For
                    // example, 12000 raw units with a factor of 0.001 gives 12 m.
                    planDurumEtiketi.Text = OrtakDil.K(ahl.akr.XK(), secilen.Ad(), (sag - sol) * secilen.MetreCarpani(), (ust - alt) * secilen.MetreCarpani());
                }
            }
        }

        if (sonuc.KapaliZincir is not null)
        {
            string yargi = ahl.akr.Xk() + durum.Altlik.Count + ahl.akr.XL() + ahl.akr.Xl()
                + sonuc.KapaliZincir.Noktalar.Count + ahl.akr.XM()
                + Geometri.Alan(sonuc.KapaliZincir.Noktalar).ToString(ahl.akr.ai()) + ahl.akr.Xm()
                + Environment.NewLine + Environment.NewLine + ahl.akr.XN()
                + Environment.NewLine + ahl.akr.Xn();
            // Short-circuit evaluation means answering No never calls AlaniTumCizimdenKur, and an
            // invalid chain result leaves the page and mode unchanged.
            if (Mesaj.Show(this, yargi, ahl.akr.Bm(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes
                && durum.AlaniTumCizimdenKur().Gecerli)
            {
                planTuvali.Kip = TuvalKipi.Sec;
                planDurumEtiketi.Text = OrtakDil.K(ahl.akr.XO(), durum.Proje.Alan.AlanM2);
                OzetiGuncelle();
                planTuvali.PencereyeSigdir();
                SayfayaGit(2);
                ProjeDegisti?.Invoke(this, EventArgs.Empty);
            }
        }
        else
        {
            // Fallback when the file held no closed chain. If there is no polygon either, the
            // method ends with only the load message shown.
            CizimPoligonu? en = durum.EnBuyukPoligonOnerisi();
            if (en is not null)
            {
                string sorular = OrtakDil.K(ahl.akr.Xo(), en.Noktalar.Count, Geometri.Alan(en.Noktalar), en.Katman) + Environment.NewLine + Environment.NewLine + OrtakDil.K(ahl.akr.XP());
                // The area is built only on Yes and only if AlaniEnBuyukPoligondanKur returns
                // true.
                if (Mesaj.Show(this, sorular, ahl.akr.Bm(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes
                    && durum.AlaniEnBuyukPoligondanKur())
                {
                    planTuvali.Kip = TuvalKipi.Sec;
                    planDurumEtiketi.Text = OrtakDil.K(ahl.akr.XO(), durum.Proje.Alan.AlanM2);
                    OzetiGuncelle();
                    planTuvali.PencereyeSigdir();
                    SayfayaGit(2);
                    ProjeDegisti?.Invoke(this, EventArgs.Empty);
                }
            }
        }
    }

    /// <summary>
    /// Builds the area from the polygon selected on the canvas. On failure the chain notes are
    /// joined into the status label and the canvas mode is left as it was.
    /// </summary>
    private void AlaniTuvaldenAl()
    {
        Geometri.ZincirSonucu sonuc = durum.AlaniSecimdenKur();
        if (!sonuc.Gecerli)
        {
            planDurumEtiketi.Text = ahl.akr.Xp() + string.Join(ahl.akr.B(), sonuc.Notlar) + ahl.akr.XQ();
            return;
        }
        planTuvali.Kip = TuvalKipi.Sec;
        planDurumEtiketi.Text = OrtakDil.K(ahl.akr.XO(), durum.Proje.Alan.AlanM2);
        SayfayaGit(2);
        OzetiGuncelle();
        planTuvali.PencereyeSigdir();
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Copies every pile, reinforcement and layout input into the project, makes sure an area
    /// exists, then calls durum.YerlesimUret. Elevations are derived from the soil top level, which
    /// is 0 when no soil is defined. With a soil top of 10, a depth of 1.5 and a length of 12, the
    /// pile top is 8.5 and the bottom is -3.5.
    /// </summary>
    private void YerlesimiKur()
    {
        KazikProjeModeli proje = durum.Proje;
        double ustKot = proje.Zemin.Var ? proje.Zemin.UstKotM : 0.0;

        // The control holds centimetres, so 80 becomes 0.8 m. The same diameter goes to the pile
        // and to the layout rule.
        double cap = (double)kritikDonatiTopNum.Value / 100.0;
        // An empty or unparsable selection falls back to ForeKazik.
        proje.Kazik.Tip = Enum.TryParse(urunCb.SelectedItem as string, out KazikTipi kt) ? kt : KazikTipi.ForeKazik;
        proje.Kazik.CapM = cap;
        proje.Kazik.UstKotM = ustKot - (double)kazikNum2.Value;
        proje.Kazik.AltKotM = proje.Kazik.UstKotM - (double)kazikNum3.Value;
        proje.Kazik.BetonSinifi = sinifCb.SelectedItem?.ToString() ?? ahl.akr.Xa();
        CelikKazigiUygula(proje);
        MikroBoruyuUygula(proje);
        // This message is only temporary, because the label is overwritten by the layout notes
        // after generation.
        planDurumEtiketi.Text = proje.Kazik.BetonSinifiUygula();
        ElleKesitiUygula(proje);
        DonatiyiKur(proje);

        KazikYerlesimKurali kural = proje.Kural;
        string? yerlesim = kesitSecimCb.SelectedItem as string;
        // The layout type is picked by comparing the selected text with two strings. Any other
        // text, or no selection, gives Izgara.
        kural.Tip = yerlesim == ahl.akr.Xq() ? KazikYerlesimTipi.KitaSekiz :
                    yerlesim == ahl.akr.XR() ? KazikYerlesimTipi.KitaKatmerli : KazikYerlesimTipi.Izgara;
        proje.Kural.Halkalar = CemberlerdenOku();
        proje.Kural.HalkaIlkAciDerece = (double)tekilNum.Value;
        proje.Kural.MerkezKazigi = tekilChk.Checked;
        proje.Kural.CapM = cap;
        proje.Kural.AralikXM = (double)kesitNum1.Value;
        proje.Kural.AralikYM = (double)kesitNum2.Value;
        // kesitNum1 feeds both the X spacing and the triangle side, so changing that control moves
        // both values.
        proje.Kural.UcgenKenariM = (double)kesitNum1.Value;
        proje.Kural.AciDerece = (double)kesitNum3.Value;
        proje.Kural.EnAzNetAciklikM = (double)kesitNum4.Value;
        proje.Kural.Dayanak = Dayanak(dayanakCb.SelectedIndex);

        // A default rectangle from the width and length controls is used only when no area exists
        // yet. An existing area is kept.
        if (!proje.Alan.Var)
        {
            durum.AlaniSablondanKur(TemelAlani.Dikdortgen((double)dikdortgenGenislikNum.Value, (double)dikdortgenBoyNum.Value));
        }

        durum.YerlesimUret();

        // Shows the first generation note, or a fixed text when there are none.
        planDurumEtiketi.Text = durum.SonNotlar.Count > 0 ? durum.SonNotlar[0] : ahl.akr.bf();
        OzetiGuncelle();
        planTuvali.PencereyeSigdir();
        Tazele();
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Sets the diameter and length of the selected piles from the hidden panel and flags them as
    /// manually moved. An empty selection only shows a note.
    /// </summary>
    private void SeciliKaziklaraOlcuUygula()
    {
        var secili = durum.SeciliKaziklar;
        if (secili.Count == 0)
        {
            gizliPanelNotEtiketi.Text = ahl.akr.Xr();
            return;
        }
        durum.AnlikGoruntuAl();
        double cap = (double)gizliPanelNum1.Value / 100.0;
        double boy = (double)gizliPanelNum2.Value;
        // Piles are matched to the selection by their No.
        foreach (KazikYeri kazik in durum.Proje.Kaziklar.Where(k => secili.Contains(k.No)))
        {
            kazik.CapM = cap;
            kazik.BoyM = boy;
            kazik.ElleTasindi = true;
        }
        gizliPanelNotEtiketi.Text = OrtakDil.K(ahl.akr.XS(), secili.Count, cap * 100.0, boy);
        planTuvali.Invalidate();
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Fills the inclusion list from the current piles. Fewer than four piles only shows a note and
    /// leaves the project unchanged.
    /// </summary>
    private void InkluzyonlariUret()
    {
        KazikProjeModeli proje = durum.Proje;
        if (proje.Kaziklar.Count < 4)
        {
            aralikNotEtiketi.Text = ahl.akr.Xs();
            return;
        }
        durum.AnlikGoruntuAl();
        (List<RijitInkluzyon> inkluzyonlar, string not) = RijitInkluzyonlar.GozOrtalari(
            proje.Kaziklar, (double)aralikNum1.Value / 100.0, (double)aralikNum2.Value, proje.Kazik.UstKotM,
            (double)aralikNum3.Value / 100.0, ahl.akr.XT());
        // The list is replaced, not appended to, so running this again does not stack inclusions.
        proje.Inkluzyonlar.Clear();
        proje.Inkluzyonlar.AddRange(inkluzyonlar);
        InkluzyonOzeti ozet = RijitInkluzyonlar.Ozet(inkluzyonlar, proje.Kaziklar, proje.Kazik.CapM);
        var satirlar = new List<string> { not };
        satirlar.AddRange(ozet.Uyarilar);
        // The generation note comes first, followed by any warnings from the summary.
        aralikNotEtiketi.Text = string.Join(ahl.akr.lm(), satirlar);
        planTuvali.Invalidate();
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    private void InkluzyonlariTemizle()
    {
        if (durum.Proje.Inkluzyonlar.Count == 0)
        {
            aralikNotEtiketi.Text = ahl.akr.Xt();
            return;
        }
        durum.AnlikGoruntuAl();
        // The count is captured before Clear so the message can report how many were removed.
        int adet = durum.Proje.Inkluzyonlar.Count;
        durum.Proje.Inkluzyonlar.Clear();
        aralikNotEtiketi.Text = OrtakDil.K(ahl.akr.XU(), adet);
        planTuvali.Invalidate();
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Resets the selected piles to the rule diameter and sets BoyM to 0. ElleTasindi is not
    /// changed.
    /// </summary>
    private void SeciliKaziklariVarsayilanaDondur()
    {
        var secili = durum.SeciliKaziklar;
        if (secili.Count == 0)
        {
            gizliPanelNotEtiketi.Text = ahl.akr.Xu();
            return;
        }
        durum.AnlikGoruntuAl();
        // The rule diameter is used only when it is positive, above 1e-9; otherwise the pile's own
        // diameter is used. A rule diameter of 0 with a pile diameter of 0.6 gives 60 cm in the
        // message.
        double cap = durum.Proje.Kural.CapM > 1e-9 ? durum.Proje.Kural.CapM : durum.Proje.Kazik.CapM;
        foreach (KazikYeri kazik in durum.Proje.Kaziklar.Where(k => secili.Contains(k.No)))
        {
            kazik.CapM = cap;
            kazik.BoyM = 0.0;
        }
        gizliPanelNotEtiketi.Text = OrtakDil.K(ahl.akr.XV(), secili.Count, cap * 100.0);
        planTuvali.Invalidate();
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Copies the reinforcement controls into the project and marks the source as manual. Diameters
    /// default to 20 mm for bars and 10 mm for ties when SayiOku yields no value.
    /// </summary>
    private void DonatiyiKur(KazikProjeModeli proje)
    {
        KazikDonatisi donati = proje.Kazik.Donati;
        donati.Var = cizimAyarChk.Checked;
        donati.CubukAdedi = (int)cizimAyarDeger1Num.Value;
        donati.CubukCapiMm = ZeminSekmesi.SayiOku(autoCb.SelectedItem?.ToString() ?? ahl.akr.UW()).GetValueOrDefault(20.0);
        donati.FretCapiMm = ZeminSekmesi.SayiOku(designerCb.SelectedItem?.ToString() ?? ahl.akr.uE()).GetValueOrDefault(10.0);
        donati.FretAraligiCm = (double)cizimAyarDeger2Num.Value;
        donati.PaspayiCm = proje.Ayarlar.PaspayiCm;
        donati.CelikSinifi = ekSecimCb.SelectedItem?.ToString() ?? ahl.akr.sX();
        donati.Kaynak = DonatiKaynagi.Elle;
    }

    /// <summary>
    /// Maps a combo index from 0 up to bzd.Length - 1 to the enum value index + 1. Any other value,
    /// including -1 for no selection, gives Otomatik.
    /// </summary>
    private static KazikDayanagi Dayanak(int secim)
    {
        if (secim >= 0 && secim < bzd.Length)
        {
            return (KazikDayanagi)(secim + 1);
        }
        return KazikDayanagi.Otomatik;
    }

    /// <summary>
    /// Inverse of Dayanak for enum values 1 to 5: a value of 3 gives index 2. Anything outside that
    /// range gives index 4.
    /// </summary>
    private static int DayanakIndeksi(KazikDayanagi dayanak)
    {
        if ((int)dayanak < 1 || (int)dayanak > 5)
        {
            return 4;
        }
        return (int)dayanak - 1;
    }

    /// <summary>
    /// Shows the reinforcement text in a modal read-only window without changing the project. The
    /// minimum ratio is 0.01 when Dts matches one of four strings and 0.008 otherwise.
    /// </summary>
    private void DonatiUygulamasiniGoster()
    {
        KazikProjeModeli proje = durum.Proje;
        double cap = (double)kritikDonatiTopNum.Value / 100.0;
        double fretCapi = ZeminSekmesi.SayiOku(designerCb.SelectedItem?.ToString() ?? ahl.akr.uE()).GetValueOrDefault(10.0);
        string dts = proje.Dts;
        bool yuksekOran = dts == ahl.akr.af() || dts == ahl.akr.To() || dts == ahl.akr.TP() || dts == ahl.akr.Tp();
        double enAzOran = yuksekOran ? 0.01 : 0.008;
        List<string> satirlar = DonatiUygulama.Metin(cap, proje.Ayarlar.PaspayiCm, fretCapi, enAzOran, proje.Ayarlar.EnAzCubukAdedi, proje.Ayarlar.EnAzNetAralikCm);
        // The line reporting the chosen ratio goes in as the second line.
        satirlar.Insert(1, ahl.akr.xa() + proje.Dts + ahl.akr.xB() + (enAzOran * 100.0).ToString(ahl.akr.gN()) + ahl.akr.xb() + ahl.akr.xC());

        // The using declaration disposes the form after the dialog closes, and WinForms disposes
        // its child TextBox along with it.
        using var pencere = new Form
        {
            Text = ahl.akr.xc(),
            StartPosition = FormStartPosition.CenterParent,
            ClientSize = new WfSize(920, 520),
            BackColor = Tema.Zemin,
        };
        var metin = new TextBox
        {
            Multiline = true,
            ReadOnly = true,
            Dock = DockStyle.Fill,
            ScrollBars = ScrollBars.Both,
            WordWrap = false,
            Font = Tema.Sabit(9f),
            Text = string.Join(Environment.NewLine, satirlar),
        };
        pencere.Controls.Add(metin);
        pencere.ShowDialog(this);
    }

    /// <summary>
    /// Previews the reinforcement in a label using a temporary object, so the project is not
    /// modified. With the checkbox cleared, the label is hidden and emptied.
    /// </summary>
    private void DonatiOzetiniYaz()
    {
        cizimAyarNotEtiketi.Visible = cizimAyarChk.Checked;
        if (!cizimAyarChk.Checked)
        {
            cizimAyarNotEtiketi.Text = string.Empty;
            return;
        }
        double cap = (double)kritikDonatiTopNum.Value / 100.0;
        var donati = new KazikDonatisi
        {
            Var = true,
            CubukAdedi = (int)cizimAyarDeger1Num.Value,
            CubukCapiMm = ZeminSekmesi.SayiOku(autoCb.SelectedItem?.ToString() ?? ahl.akr.UW()).GetValueOrDefault(20.0),
            FretCapiMm = ZeminSekmesi.SayiOku(designerCb.SelectedItem?.ToString() ?? ahl.akr.uE()).GetValueOrDefault(10.0),
            FretAraligiCm = (double)cizimAyarDeger2Num.Value,
            PaspayiCm = durum.Proje.Ayarlar.PaspayiCm,
        };
        double oran = donati.Oran(cap);
        string? uyari = donati.YerlesimUyarisi(cap, durum.Proje.Ayarlar.EnAzNetAralikCm);
        // The maximum bar count is computed from the cover, tie and bar diameters and the minimum
        // clear spacing for the current pile diameter.
        int enCokCubuk = DonatiUygulama.EnCokCubuk(cap, durum.Proje.Ayarlar.PaspayiCm, donati.FretCapiMm, donati.CubukCapiMm, durum.Proje.Ayarlar.EnAzNetAralikCm);
        cizimAyarNotEtiketi.Text = ahl.akr.xD() + donati.AsCm2.ToString(ahl.akr.BM()) + ahl.akr.xd()
            + (oran * 100.0).ToString(ahl.akr.av()) + ahl.akr.BZ() + ahl.akr.xE() + ahl.akr.xe()
            + enCokCubuk + ahl.akr.xF()
            + (uyari == null ? ahl.akr.bf() : ahl.akr.xf() + uyari);
    }
}
