/*
 * Fills the soil-nail wizard's result views from a run result and the form's stored design output.
 * SonucuGoster fills the stage, nail-row and required-force grids and the summary text, then
 * refreshes the table-safety tab, the self-check list, the mesh evaluations and the design-notes
 * box in that order. These methods share the form fields tasarimCiktisi, kosumSonucu and girdi.
 * The required-force grid and the design notes stay empty when tasarimCiktisi is null, and the
 * table-safety tab stays cleared unless both tasarimCiktisi and kosumSonucu exist. TabloyuDoldur
 * treats the first row of a row list as the header, and SatirlariMetneDok drops that header and
 * joins the rest as text.
 */
using System.Globalization;
using Renvefen.Core;
using Renvefen.Core.Uygulama;
using QuadeLin.Ortak;

namespace Renvefen.Ui;

/// <summary>
/// Zemin çivisi hesabı — WinForms.
/// </summary>
public sealed partial class ZeminCivisiSihirbaziForm : Form
{
    /// <summary>
    /// Rebuilds every result view from one run, so all old rows and list items are cleared first.
    /// The stage grid gets one row per entry in sonuc.Kademeler, in the order given.
    /// </summary>
    private void SonucuGoster(ZeminCivisiKosumSonucu sonuc)
    {
        cif.Rows.Clear();
        cik.Items.Clear();

        foreach (KademeKosumSonucu k in sonuc.Kademeler)
        {
            // Cell order is stage number, type, excavation level, installed row count, safety
            // factor, crack depth, required safety and verdict. The safety cell shows the
            // no-mechanism text when MekanizmaYok is set, and the placeholder when the factor is
            // NaN. Crack depth appears only when it is above zero, so 0 shows the placeholder. The
            // verdict cell checks Hukum first, so a passing stage never shows the invalid text.
            int i = cif.Rows.Add(
                k.Kademe.No,
                k.Kademe.Tur == KademeTuru.Kazi
                    ? U.Pick(Renvefen.Ui.Dil.Dil.cgo, Renvefen.Ui.Dil.Dil.cfw)
                    : U.Pick(Renvefen.Ui.Dil.Dil.cgq, Renvefen.Ui.Dil.Dil.cfy),
                k.Kademe.KaziKotu.ToString(Culture, System.Globalization.CultureInfo.CurrentCulture),
                k.KuruluSiraSayisi,
                k.MekanizmaYok
                    ? U.Pick(Renvefen.Ui.Dil.Dil.cgr, Renvefen.Ui.Dil.Dil.cfz)
                    : (double.IsNaN(k.GuvenlikSayisi)
                        ? Renvefen.Ui.Dil.Dil.cat()
                        : k.GuvenlikSayisi.ToString(Fmt, System.Globalization.CultureInfo.CurrentCulture)),
                k.CatlakDerinligiM > 0
                    ? k.CatlakDerinligiM.ToString(Culture, System.Globalization.CultureInfo.CurrentCulture)
                    : Renvefen.Ui.Dil.Dil.cat(),
                double.IsNaN(k.GerekliGuvenlik)
                    ? Renvefen.Ui.Dil.Dil.cat()
                    : k.GerekliGuvenlik.ToString(Culture, System.Globalization.CultureInfo.CurrentCulture),
                k.Hukum ? U.Pick(Renvefen.Ui.Dil.Dil.cgt, Renvefen.Ui.Dil.Dil.cga)
                    : !k.Gecerli ? U.Pick(Renvefen.Ui.Dil.Dil.cgs, Renvefen.Ui.Dil.Dil.cgb)
                    : U.Pick(Renvefen.Ui.Dil.Dil.cgp, Renvefen.Ui.Dil.Dil.cfx)
            );
            // Only Hukum decides the tint: green when true, red otherwise. An invalid stage is
            // therefore also red.
            cif.Rows[i].DefaultCellStyle.BackColor = k.Hukum
                ? Color.FromArgb(232, 245, 233)
                : Color.FromArgb(253, 236, 234);
        }

        // The summary box lists run errors first, then the run summary lines, then the notes.
        List<string> satirlar = new();
        satirlar.AddRange(sonuc.Hatalar.Select(OrtakDil.Metin));
        satirlar.AddRange(ZeminCivisiKosum.Ozet(sonuc).Select(OrtakDil.Metin));
        satirlar.AddRange(sonuc.Notlar.Select(OrtakDil.Metin));

        chw.Text = string.Join(Environment.NewLine, satirlar);
        cil.Rows.Clear();
        CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
        // When Belirleyen is null, an empty list is used, so the nail-row grid stays empty and
        // nothing throws.
        foreach (CiviSirasiSonucu sira in sonuc.Belirleyen?.SiraSonuclari ?? new List<CiviSirasiSonucu>())
        {
            int i = cil.Rows.Add(
                sira.No,
                sira.BaslikKotu.ToString(Culture, culture),
                sira.EtkinBoyM.ToString(Fmt, culture),
                sira.SiyrilmaTasarimKn.ToString(Kn, culture),
                sira.CelikTasarimKn.ToString(Kn, culture),
                sira.TasarimKuvvetiKn.ToString(Kn, culture),
                sira.BelirleyenMetni,
                sira.KdyyHukumMetni);
            // Only a false KdyyYeterli tints the row red; any other value keeps the default row
            // colour.
            if (sira.KdyyYeterli == false)
                cil.Rows[i].DefaultCellStyle.BackColor = Color.FromArgb(253, 236, 234);
        }

        cim.Rows.Clear();
        // The required-force grid is filled only when a design output with a required-force result
        // exists.
        GerekliCiviKuvveti? gerekliKuvvet = tasarimCiktisi?.GerekliKuvvet;
        if (gerekliKuvvet != null)
        {
            foreach (KademeGerekliKuvvet kademe in gerekliKuvvet.Kademeler)
            {
                int i = cim.Rows.Add(
                    kademe.Etiket,
                    SayiMetni(kademe.Lambda, culture, Fmt),
                    SayiMetni(kademe.GsCivisiz, culture, Fmt),
                    SayiMetni(kademe.GsTam, culture, Fmt),
                    SayiMetni(kademe.GerekliGs, culture, Culture),
                    OrtakDil.Metin(kademe.Not));
                // A solved stage is flagged only when Lambda exceeds 1.001. The margin keeps
                // values such as 1.0005 untinted, while 1.002 turns red.
                if (kademe.Cozuldu && kademe.Lambda > 1.001)
                    cim.Rows[i].DefaultCellStyle.BackColor = Color.FromArgb(253, 236, 234);
            }
        }

        // These refreshes read tasarimCiktisi and kosumSonucu rather than only sonuc.
        // OzDenetimiGuncelle also clears and refills cik, replacing the clear done above.
        TabloGuvenliginiGuncelle();
        OzDenetimiGuncelle(sonuc);
        HasirDegerlendirmeleriniGuncelle();
        // The notes box combines design notes with the report summary. Before the summary is split
        // on '\n', " ; " is tightened to "; ", so "a ; b\nc" becomes the two lines "a; b" and "c".
        cin.Text = tasarimCiktisi == null
            ? string.Empty
            : string.Join(Environment.NewLine,
                tasarimCiktisi.Notlar.Select(SuzgecVeDonusumler.Ornek.d)
                    .Concat(tasarimCiktisi.RaporOzeti.Replace(" ; ", "; ").Split('\n').Select(OrtakDil.Metin)));
    }


    /// <summary>
    /// Builds the self-check list from run errors, invalid or failing stages, failing nail rows,
    /// required-force stages and the overall verdict. The overall verdict is added only when both
    /// tasarimCiktisi and kosumSonucu exist.
    /// </summary>
    private void OzDenetimiGuncelle(ZeminCivisiKosumSonucu sonuc)
    {
        CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
        List<string> satirlar = new();
        // Run errors lead the self-check list, so they appear before any stage or nail-row
        // findings.
        satirlar.AddRange(sonuc.Hatalar.Select(SuzgecVeDonusumler.Ornek.E));

        // A valid stage line carries its level, safety factor and required safety. An invalid
        // stage line carries only its number and level, because its factors are not reported.
        foreach (KademeKosumSonucu kademe in sonuc.Kademeler.Where(SuzgecVeDonusumler.Ornek.A))
        {
            string satir;
            if (kademe.Gecerli)
            {
                string tr = $"{Renvefen.Ui.Dil.Dil.cbH()}{kademe.Kademe.No}{Renvefen.Ui.Dil.Dil.cbI()}{kademe.Kademe.KaziKotu.ToString(Culture, culture)}{Renvefen.Ui.Dil.Dil.cbJ()}{kademe.GuvenlikSayisi.ToString(Fmt, culture)}{Renvefen.Ui.Dil.Dil.cbK()}{kademe.GerekliGuvenlik.ToString(Culture, culture)}";
                string en = $"{Renvefen.Ui.Dil.Dil.cbL()}{kademe.Kademe.No}{Renvefen.Ui.Dil.Dil.cbM()}{kademe.Kademe.KaziKotu.ToString(Culture, culture)}{Renvefen.Ui.Dil.Dil.cbN()}{kademe.GuvenlikSayisi.ToString(Fmt, culture)}{Renvefen.Ui.Dil.Dil.cbK()}{kademe.GerekliGuvenlik.ToString(Culture, culture)}";
                satir = U.Pick(tr, en);
            }
            else
            {
                string tr = $"{Renvefen.Ui.Dil.Dil.cbH()}{kademe.Kademe.No}{Renvefen.Ui.Dil.Dil.cbI()}{kademe.Kademe.KaziKotu.ToString(Culture, culture)}{Renvefen.Ui.Dil.Dil.cbO()}";
                string en = $"{Renvefen.Ui.Dil.Dil.cbL()}{kademe.Kademe.No}{Renvefen.Ui.Dil.Dil.cbM()}{kademe.Kademe.KaziKotu.ToString(Culture, culture)}{Renvefen.Ui.Dil.Dil.cbP()}";
                satir = U.Pick(tr, en);
            }
            satirlar.Add(satir);
        }

        // This uses the same null fallback as the nail-row grid, so a missing Belirleyen adds no
        // lines.
        foreach (CiviSirasiSonucu sira in (sonuc.Belirleyen?.SiraSonuclari ?? new List<CiviSirasiSonucu>()).Where(SuzgecVeDonusumler.Ornek.A))
            satirlar.Add($"{Renvefen.Ui.Dil.Dil.cbQ()}{sira.No}{Renvefen.Ui.Dil.Dil.cbR()}" + OrtakDil.Metin(sira.KdyyHukumMetni));

        GerekliCiviKuvveti? gerekliKuvvet = tasarimCiktisi?.GerekliKuvvet;
        if (gerekliKuvvet != null)
        {
            foreach (KademeGerekliKuvvet kademe in gerekliKuvvet.Kademeler.Where(SuzgecVeDonusumler.Ornek.A))
                satirlar.Add(U.Pick(
                    $"{Renvefen.Ui.Dil.Dil.cbS()}{kademe.Etiket}{Renvefen.Ui.Dil.Dil.cbT()}{kademe.Lambda.ToString(Fmt, culture)}{Renvefen.Ui.Dil.Dil.cbV()}",
                    $"{Renvefen.Ui.Dil.Dil.cbS()}{kademe.Etiket}{Renvefen.Ui.Dil.Dil.cbU()}{kademe.Lambda.ToString(Fmt, culture)}{Renvefen.Ui.Dil.Dil.cbV()}"));
        }

        // GenelHukum is computed here and again in TabloGuvenliginiGuncelle. Only its Yetersizler
        // list feeds the self-check.
        if (tasarimCiktisi != null && kosumSonucu != null)
        {
            ZeminCivisiGenelHukum hukum = ZeminCivisiTablolari.GenelHukum(girdi, kosumSonucu, tasarimCiktisi);
            satirlar.AddRange(hukum.Yetersizler.Select(SuzgecVeDonusumler.Ornek.e));
        }

        // Distinct drops repeated lines, for example a failure reported both per stage and in the
        // overall verdict. The count shown in the header is the count after this step.
        List<string> hatalar = satirlar.Distinct().ToList();

        // BeginUpdate and EndUpdate suspend list repainting while the items are rebuilt.
        cik.BeginUpdate();
        cik.Items.Clear();
        // With no findings the list turns green and shows one line. Otherwise it turns red and
        // shows a header with the count, followed by each finding.
        if (hatalar.Count == 0)
        {
            cik.ForeColor = Color.FromArgb(22, 101, 52);
            cik.BackColor = Color.FromArgb(240, 253, 244);
            cik.Items.Add(U.Pick(Renvefen.Ui.Dil.Dil.cas(), Renvefen.Ui.Dil.Dil.car()));
        }
        else
        {
            cik.ForeColor = Color.FromArgb(185, 28, 28);
            cik.BackColor = Color.FromArgb(255, 245, 245);
            cik.Items.Add(U.Pick(
                $"{Renvefen.Ui.Dil.Dil.cbW()}{hatalar.Count}{Renvefen.Ui.Dil.Dil.cbX()}",
                $"{hatalar.Count}{Renvefen.Ui.Dil.Dil.cca()}"));
            foreach (string satir in hatalar)
                cik.Items.Add(satir);
        }
        cik.EndUpdate();
    }


    /// <summary>
    /// Removes the old columns as well as the old rows, so the grid takes the shape of the new
    /// data. The first array gives the headers and sets the column count; column names are the
    /// shared prefix plus the index, such as prefix + "0". An empty list leaves the grid with no
    /// columns.
    /// </summary>
    private static void TabloyuDoldur(DataGridView tablo, List<string[]> satirlar)
    {
        tablo.Rows.Clear();
        tablo.Columns.Clear();
        if (satirlar.Count == 0) return;
        for (int i = 0; i < satirlar[0].Length; i++)
        {
            tablo.Columns.Add(Renvefen.Ui.Dil.Dil.anp + i.ToString(System.Globalization.CultureInfo.InvariantCulture),
                QuadeLin.Ortak.OrtakDil.Metin(satirlar[0][i]));
        }
        foreach (string[] satir in satirlar.Skip(1))
        {
            tablo.Rows.Add(satir.Select(SuzgecVeDonusumler.Ornek.F).Cast<object>().ToArray());
        }
    }

    /// <summary>
    /// Skips the header row and joins each remaining row, mapped to one line, with newlines.
    /// </summary>
    private static string SatirlariMetneDok(List<string[]> satirlar)
        => string.Join(Environment.NewLine, satirlar.Skip(1).Select(SuzgecVeDonusumler.Ornek.A));


    // ---------- §10 Tablo Güvenliği ----------
    private void TabloGuvenliginiGuncelle()
    {
        CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;

        // Every output of this tab is cleared before the guard below, so an early return never
        // leaves results from an earlier run on screen.
        cio.Rows.Clear();
        cip.Text = ciq.Text = cit.Text = ciu.Text = string.Empty;
        cir.Rows.Clear();
        cis.Rows.Clear();

        // Both the design output and the run result are needed; without either, the tab stays
        // blank.
        if (tasarimCiktisi == null || kosumSonucu == null)
            return;

        UlsOzeti? uls = tasarimCiktisi.Uls;
        if (uls != null)
        {
            TabloyuDoldur(cio, ZeminCivisiTablolari.UlsSatirlari(uls, culture));
            // The tint loop walks uls.Satirlar and the grid rows side by side and stops at the
            // shorter of the two. A null Yeterli keeps the default colour.
            for (int i = 0; i < uls.Satirlar.Count && i < cio.Rows.Count; i++)
            {
                bool? yeterli = uls.Satirlar[i].Yeterli;
                if (yeterli.HasValue)
                    cio.Rows[i].DefaultCellStyle.BackColor = yeterli.Value
                        ? Color.FromArgb(232, 245, 233)
                        : Color.FromArgb(253, 236, 234);
            }

            ZeminCivisiGenelHukum hukum = ZeminCivisiTablolari.GenelHukum(girdi, kosumSonucu, tasarimCiktisi);
            // The first line is either the sufficient text, or the insufficient prefix followed by
            // the failing items joined with the shared separator.
            List<string> satirlar = new() { hukum.Yeterli ? U.Pick(Renvefen.Ui.Dil.Dil.ca9(), Renvefen.Ui.Dil.Dil.caz()) : U.Pick(Renvefen.Ui.Dil.Dil.ca8(), Renvefen.Ui.Dil.Dil.ca7()) + string.Join(Renvefen.Ui.Dil.Dil.cbe(), hukum.Yetersizler.Select(QuadeLin.Ortak.OrtakDil.Metin)) };
            if (hukum.Edilmeyenler.Count > 0)
                satirlar.Add(U.Pick(Renvefen.Ui.Dil.Dil.ccc(), Renvefen.Ui.Dil.Dil.cay()) + string.Join(Renvefen.Ui.Dil.Dil.cbe(), hukum.Edilmeyenler.Select(QuadeLin.Ortak.OrtakDil.Metin)));
            satirlar.Add(QuadeLin.Ortak.OrtakDil.Metin(hukum.SlsCumlesi));
            SlsTahminSonucu? sls = tasarimCiktisi.Sls;
            // The settlement line is added only for a valid estimate. DeltaHM is multiplied by
            // 1000 before formatting, so 0.012 is shown as 12.
            if (sls != null && sls.Gecerli)
                satirlar.Add(U.Pick(
                    $"{Renvefen.Ui.Dil.Dil.cau()}{sls.DdefM.ToString(Culture, culture)}{Renvefen.Ui.Dil.Dil.caq()}{(sls.DeltaHM * 1000.0).ToString(Kn, culture)}{Renvefen.Ui.Dil.Dil.ccd()}",
                    $"{Renvefen.Ui.Dil.Dil.cau()}{sls.DdefM.ToString(Culture, culture)}{Renvefen.Ui.Dil.Dil.caq()}{(sls.DeltaHM * 1000.0).ToString(Kn, culture)}{Renvefen.Ui.Dil.Dil.ccd()}"));
            HesapYaklasimiSonucu? yaklasim = tasarimCiktisi.Yaklasim;
            if (yaklasim != null)
            {
                satirlar.Add(QuadeLin.Ortak.OrtakDil.Metin(yaklasim.Gerekce));
                satirlar.AddRange(yaklasim.Uyarilar.Select(QuadeLin.Ortak.OrtakDil.Metin));
            }
            satirlar.AddRange(uls.Notlar.Where(SuzgecVeDonusumler.Ornek.f).Select(QuadeLin.Ortak.OrtakDil.Metin));
            cip.Text = string.Join(Environment.NewLine, satirlar);
        }

        List<string> gerilme = new();

        TabandaKaymaSonucu? kayma = tasarimCiktisi.TabandaKayma;
        // Base sliding, heave and the settlement estimate each add a title, detail lines and
        // notes, and each appears only when its result exists. The first two end with a "; " line
        // as a separator.
        if (kayma != null)
        {
            gerilme.Add(U.Pick(Renvefen.Ui.Dil.Dil.ca2(), Renvefen.Ui.Dil.Dil.cac()));
            gerilme.Add(SatirlariMetneDok(ZeminCivisiTablolari.KaymaAyrintilari(
                kayma, tasarimCiktisi.TabandaKaymaGirdisi, culture)));
            gerilme.AddRange(kayma.Notlar.Select(SuzgecVeDonusumler.Ornek.G));
            gerilme.Add("; ");
        }

        // Tabandan çıkma (KCİ) — CTAN 017 Ek 2. Yalnız bulunmuşsa.
        TabanKabarmasiSonucu? kabarma = tasarimCiktisi.Kabarma;
        // Heave details are added only when a heave result was computed.
        if (kabarma != null)
        {
            gerilme.Add(U.Pick(
                "TABANDAN ÇIKMA (KCİ) — CTAN 017 Ek 2 — eğri boyunca τₘₐₓ",
                "HEAVE CHECK (KCİ) — CTAN 017 Appendix 2 — τₘₐₓ along arc"));
            gerilme.Add(SatirlariMetneDok(ZeminCivisiTablolari.KabarmaAyrintilari(
                kabarma, tasarimCiktisi.KabarmaGirdisi, culture)));
            gerilme.AddRange(kabarma.Notlar.Select(SuzgecVeDonusumler.Ornek.g));
            gerilme.Add("; ");
        }

        SlsTahminSonucu? sls2 = tasarimCiktisi.Sls;
        if (sls2 != null)
        {
            gerilme.Add(U.Pick(Renvefen.Ui.Dil.Dil.caB(), Renvefen.Ui.Dil.Dil.caj()));
            gerilme.Add(SatirlariMetneDok(ZeminCivisiTablolari.SlsSatirlari(
                sls2, tasarimCiktisi.Yaklasim, culture)));
            gerilme.AddRange(sls2.Notlar.Select(SuzgecVeDonusumler.Ornek.H));
        }
        ciq.Text = string.Join(Environment.NewLine, gerilme);

        // Deney programı
        DeneyProgrami? deney = tasarimCiktisi.Deney;
        // Fills the test-program grid first, so that CizelgeyiGuncelle can read its current row
        // when it runs afterwards.
        if (deney != null)
        {
            TabloyuDoldur(cir, ZeminCivisiTablolari.DeneyProgramiSatirlari(deney, culture));

            cit.Text = SatirlariMetneDok(ZeminCivisiTablolari.DeneySayimi(deney, culture))
                + Environment.NewLine
                + string.Join(Environment.NewLine, deney.Notlar.Select(SuzgecVeDonusumler.Ornek.h));
            CizelgeyiGuncelle();
        }

        // Nihai projede kaplama kontrolü
        ciu.Text = (girdi.Kullanim == CiviKullanim.NihaiProje)
            ? (tasarimCiktisi.NihaiKaplama is not { } nihai
                ? U.Pick(Renvefen.Ui.Dil.Dil.caw(), Renvefen.Ui.Dil.Dil.cap())
                : SatirlariMetneDok(ZeminCivisiTablolari.NihaiKaplamaSatirlari(nihai, girdi.Kaplama, culture))
                  + Environment.NewLine
                  + string.Join(Environment.NewLine, nihai.Notlar.Select(SuzgecVeDonusumler.Ornek.I)))
            : U.Pick(Renvefen.Ui.Dil.Dil.cce(), Renvefen.Ui.Dil.Dil.cav());
    }

    /// <summary>
    /// Rebuilds the schedule grid cis from the test row selected in cir. The selected index is used
    /// as a position in KapasiteBelirleme followed by Kabul, in that order.
    /// </summary>
    private void CizelgeyiGuncelle()
    {
        DeneyProgrami? deney = tasarimCiktisi?.Deney;
        if (deney == null)
        {
            cis.Rows.Clear();
            return;
        }

        // With no current row, the first test row is used.
        int secili = cir.CurrentRow?.Index ?? 0;
        List<DeneySatiri> satirlar = deney.KapasiteBelirleme.Concat(deney.Kabul).ToList();
        if (satirlar.Count == 0)
        {
            cis.Rows.Clear();
            return;
        }
        // Clamping keeps the index in range: with five rows, a selected index of 7 maps to 4.
        DeneySatiri secilen = satirlar[Math.Clamp(secili, 0, satirlar.Count - 1)];
        TabloyuDoldur(cis, ZeminCivisiTablolari.CizelgeSatirlari(
            secilen.Cizelge,
            System.Globalization.CultureInfo.CurrentCulture));
    }
}
