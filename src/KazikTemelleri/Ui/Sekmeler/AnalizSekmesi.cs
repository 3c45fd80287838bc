/*
 * Displays a bound pile plan's project model as a set of analysis settings panels, plus a column
 * of step buttons whose set and order depend on the project's scenario. Bagla stores the plan and
 * calls Tazele. Tazele copies the model's state, selections and notes into the controls and
 * decides which rows are visible. It rebuilds the step buttons only when the scenario differs from
 * the one they were built for. DurumuUygula and CsKatsayisiniUygula write combo selections back
 * into the same model, and the model-facing methods return early until a plan has been bound.
 */
#pragma warning disable CA1416, CS0436

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using KazikTemelleri.Domain;
using KazikTemelleri.Hesap;
using KazikTemelleri.Plan;
using KazikTemelleri.Proje;


namespace KazikTemelleri.Ui.Sekmeler;

public sealed partial class AnalizSekmesi : UserControl
{
    /// <summary>
    /// Scenario the current step buttons were built for. It stays null until the first build, which
    /// lets Tazele tell a changed scenario from an unchanged one.
    /// </summary>
    private KazikSenaryo? kurulanSenaryo;
    private List<string> notSatirlari;
    /// <summary>
    /// Plan whose Proje model every sync reads and writes. It is null until Bagla is called, and
    /// the methods that use it then do nothing.
    /// </summary>
    private KazikPlanDurumu bagliPlan;
    private YanalSonucu yanalSonuc;
    private CokluKinematikSonucu kinematikSonuc;
    private KestirimSonucu kestirimSonuc;
    private GrupOtomatikSonucu grupSonuc;
    private Action sonrakiEylem;
    private KazikDurumu kazikDurumu;
    private SplitContainer anaBolme;
    private FlowLayoutPanel ayarAkisi;
    private Label ayarBasligi;
    private FlowLayoutPanel durumSatiri;
    private Label durumEtiketi;
    private ComboBox durumKutusu;
    private Label durumAciklamasi;
    private Label durumNotlari;
    private Panel yanalPaneli;
    private Label yanalBasligi;
    private FlowLayoutPanel yanalYontemSatiri;
    private Label yanalYontemEtiketi;
    private ComboBox yanalYontemKutusu;
    private FlowLayoutPanel basKosuluSatiri;
    private Label basKosuluEtiketi;
    private ComboBox basKosuluKutusu;
    private Label basKosuluAciklamasi;
    private FlowLayoutPanel yukSatiri;
    private Label yukEtiketi;
    private NumericUpDown yukKutusu;
    private Label yukBirimi;
    private FlowLayoutPanel momentSatiri;
    private Label momentEtiketi;
    private NumericUpDown momentKutusu;
    private FlowLayoutPanel derinlikSatiri;
    private Label derinlikEtiketi;
    private NumericUpDown derinlikKutusu;
    private FlowLayoutPanel secenekSatiri;
    private Label secenekEtiketi;
    private ComboBox secenekKutusu;
    private Label secenekAciklamasi;
    private Button yanalDugmesi;
    private Label yanalAciklamasi;
    private Panel grupPaneli;
    private Label grupBasligi;
    private FlowLayoutPanel grupSatiri;
    private Label grupEtiketi;
    private NumericUpDown grupKutusu;
    private Label grupAciklamasi;
    private Label grupOzeti;
    private Label grupNotu;
    private Panel kinematikPaneli;
    private Label kinematikBasligi;
    private FlowLayoutPanel kinematikSatiri;
    private Label kinematikEtiketi;
    private ComboBox kinematikKutusu;
    private FlowLayoutPanel zeminSatiri;
    private Label zeminEtiketi;
    private NumericUpDown zeminKutusu;
    private FlowLayoutPanel sonumSatiri;
    private Label sonumEtiketi;
    private NumericUpDown sonumKutusu;
    private Label kinematikAciklamasi;
    private Label kinematikNotu;
    private Label kinematikUyarisi;
    private FlowLayoutPanel ivmeSatiri;
    private Label ivmeEtiketi;
    private NumericUpDown ivmeKutusu;
    private Label senaryoNotu;
    private FlowLayoutPanel zarfSatiri;
    private Label zarfEtiketi;
    private TextBox zarfKutusu;
    private Button zarfDugmesi;
    private Button dairesel10Dugmesi;
    private Button dairesel10IkinciDugme;
    private Label zarfAciklamasi;
    private FlowLayoutPanel yayilmaSatiri;
    private Label yayilmaEtiketi;
    private ComboBox yayilmaKutusu;
    private Label yayilmaNotu;
    private Panel kestirimPaneli;
    private Label kestirimBasligi;
    private Label kestirimAciklamasi;
    private CheckBox kestirimSecenegi;
    private FlowLayoutPanel ilkParametreSatiri;
    private Label ilkParametreEtiketi;
    private NumericUpDown ilkParametreKutusu;
    private FlowLayoutPanel ikinciParametreSatiri;
    private Label ikinciParametreEtiketi;
    private NumericUpDown ikinciParametreKutusu;
    private FlowLayoutPanel ucuncuParametreSatiri;
    private Label ucuncuParametreEtiketi;
    private NumericUpDown ucuncuParametreKutusu;
    private FlowLayoutPanel dorduncuParametreSatiri;
    private Label dorduncuParametreEtiketi;
    private NumericUpDown dorduncuParametreKutusu;
    private CheckBox ekSecenek;
    private Label kestirimNotu;
    private Label kestirimOzeti;
    private Label oturmaProfiliNotu;
    private Panel calistirPaneli;
    private Label calistirBasligi;
    private Button analizDugmesi;
    private Label yonergeEtiketi;
    private Label calistirAciklamasi;
    private CheckBox tumAdimlarSecenegi;
    private FlowLayoutPanel adimDugmeleri;
    private SplitContainer sonucBolme;
    private Panel raporPaneli;
    private TextBox raporKutusu;
    private Label raporBasligi;
    private Panel grafikPaneli;
    private EgriTuvali egriTuvali;
    private FlowLayoutPanel grafikAraclari;
    private Label grafikEtiketi;
    private ComboBox grafikKutusu;
    private static readonly string[] adimBasliklari;
    /// <summary>
    /// Returns a fresh array of step indices in button order. The two Dairesel lists differ only in
    /// their second entry (4 for Dairesel10, 9 for Dairesel7). The default list has 20 entries
    /// because it omits that entry and also steps 20 and 12. Each index selects a button title by
    /// position, so it must stay within the title table's range.
    /// </summary>
    private static int[] SenaryoAdimlari(KazikSenaryo senaryo)
    {
        int[] adimlar;
        switch (senaryo)
        {
            case KazikSenaryo.Dairesel10:
                adimlar = new int[]
                {
                    15,
                    4,
                    20,
                    0,
                    10,
                    1,
                    2,
                    3,
                    14,
                    16,
                    5,
                    6,
                    19,
                    7,
                    8,
                    17,
                    18,
                    12,
                    13,
                    11,
                    21,
                    22,
                    23
                };
                break;
            case KazikSenaryo.Dairesel7:
                adimlar = new int[]
                {
                    15,
                    9,
                    20,
                    0,
                    10,
                    1,
                    2,
                    3,
                    14,
                    16,
                    5,
                    6,
                    19,
                    7,
                    8,
                    17,
                    18,
                    12,
                    13,
                    11,
                    21,
                    22,
                    23
                };
                break;
            default:
                adimlar = new int[]
                {
                    15,
                    0,
                    10,
                    1,
                    2,
                    3,
                    14,
                    16,
                    5,
                    6,
                    19,
                    7,
                    8,
                    17,
                    18,
                    13,
                    11,
                    21,
                    22,
                    23
                };
                break;
        }
        return adimlar;
    }
    /// <summary>
    /// Step indices in the same order as the buttons in adimDugmeleri. It is cleared and refilled
    /// together with the buttons so the two never drift apart.
    /// </summary>
    private readonly List<int> gosterilenAdimlar = new List<int>();
    private readonly List<string> uyarilar = new List<string>();
    private string sonRapor = ahl.akr.bf();
    public AnalizSekmesi()
    {
        // The initial SelectedIndex assignments below come before their SelectedIndexChanged
        // handlers are attached, so setting these starting values does not run the handlers.
        U();
        secenekKutusu.SelectedIndex = 0;
        yayilmaKutusu.SelectedIndex = 0;
        durumKutusu.SelectedIndex = 0;
        kinematikKutusu.SelectedIndex = 0;
        kinematikKutusu.SelectedIndexChanged += new EventHandler(KinematikSecimiDegisti);
        basKosuluKutusu.SelectedIndex = 0;
        basKosuluKutusu.SelectedIndexChanged += new EventHandler(BasKosuluDegisti);
        durumKutusu.SelectedIndexChanged += new EventHandler(DurumSecimiDegisti);
        yayilmaKutusu.SelectedIndexChanged += new EventHandler(YayilmaSecimiDegisti);
        yanalYontemKutusu.SelectedIndex = 0;
        yanalYontemKutusu.SelectedIndexChanged += new EventHandler(YanalYontemDegisti);
        grafikKutusu.SelectedIndex = 0;
        grafikKutusu.SelectedIndexChanged += new EventHandler(GrafikSecimiDegisti);
        durumAciklamasi.Text = QuadeLin.Ortak.OrtakDil.K(durumAciklamasi.Text);
        secenekAciklamasi.Text = QuadeLin.Ortak.OrtakDil.K(secenekAciklamasi.Text);
        yanalAciklamasi.Text = QuadeLin.Ortak.OrtakDil.K(yanalAciklamasi.Text);
        grupAciklamasi.Text = QuadeLin.Ortak.OrtakDil.K(grupAciklamasi.Text);
        grupNotu.Text = QuadeLin.Ortak.OrtakDil.K(grupNotu.Text);
        kinematikAciklamasi.Text = QuadeLin.Ortak.OrtakDil.K(kinematikAciklamasi.Text);
        kinematikUyarisi.Text = QuadeLin.Ortak.OrtakDil.K(kinematikUyarisi.Text);
        zarfAciklamasi.Text = QuadeLin.Ortak.OrtakDil.K(zarfAciklamasi.Text);
        kestirimAciklamasi.Text = QuadeLin.Ortak.OrtakDil.K(kestirimAciklamasi.Text);
        kestirimNotu.Text = QuadeLin.Ortak.OrtakDil.K(kestirimNotu.Text);
        Tema.AciklamaOlcer(durumAciklamasi, secenekAciklamasi, yanalAciklamasi, grupAciklamasi, grupNotu, kinematikAciklamasi, kinematikUyarisi, zarfAciklamasi, kestirimAciklamasi, kestirimNotu, calistirAciklamasi);
        // Starts with the Hareketsiz step list so buttons exist before any plan is bound. Tazele
        // replaces the list later if the bound project uses another scenario.
        SenaryoDugmeleriniKur(KazikSenaryo.Hareketsiz);
        YukGirdileriniDoldur();
    }
    /// <summary>
    /// Places both splitters after layout. The result-pane splitter gets 45% of the pane width, but
    /// never less than 200 px. For example, a width of 1000 gives 450, while a width of 300 gives
    /// 135, which is raised to 200.
    /// </summary>
    private void BolmeleriAyarla(object sender, EventArgs e)
    {
        try
        {
            this.anaBolme.SplitterDistance = 300;
            this.sonucBolme.SplitterDistance = Math.Max(200, (int)(this.sonucBolme.Width * 0.45));
        }
        catch
        {
        }
    }
    private void BirinciKomut(object sender, EventArgs e)
    {
        YonetmelikGuvenliginiGuncelle();
    }
    private void IkinciKomut(object sender, EventArgs e)
    {
        HepsiniRaporla();
    }
    private void AlanTazelemeIstendi(object sender, EventArgs e)
    {
        this.A(true);
        // The null-conditional skips the refresh when no plan is bound yet.
        bagliPlan?.KullanilabilirAlaniTazele();
    }
    private void UcuncuKomut(object sender, EventArgs e)
    {
        DosyaGozat();
    }
    private void DorduncuKomut(object sender, EventArgs e)
    {
        ZarfUret();
    }
    private void BesinciKomut(object sender, EventArgs e)
    {
        SistemDosyasindanOku();
    }
    private void AltinciKomut(object sender, EventArgs e)
    {
        SuruklemeNedenleriniAktar();
    }
    private void AdimGorunurluguDegisti(object sender, EventArgs e)
    {
        this.GizliAdimlariGuncelle();
    }
    /// <summary>
    /// Selects all of the box's text on entry so that typing replaces the old value.
    /// </summary>
    private void SayiKutusunaGirildi(object sender, EventArgs e)
    {
        if (sender is NumericUpDown kutu)
        {
            kutu.Select(0, kutu.Text.Length);
        }
    }
    private void SayiKutusunaTiklandi(object sender, EventArgs e)
    {
        if (sender is NumericUpDown kutu)
        {
            // Selects only when there is text, so a click on an empty box leaves the caret where
            // it was.
            if (kutu.Text.Length > 0)
            {
                kutu.Select(0, kutu.Text.Length);
            }
        }
    }
    /// <summary>Plan durumuna bağlanır; plandan göre senaryo listesi ve kartlar güncellenir.</summary>
    public void Bagla(KazikPlanDurumu durum)
    {
        bagliPlan = durum;
        Tazele();
    }
    /// <summary>
    /// A step counts as hidden only in two cases: step 9 under Dairesel7 and step 20 under
    /// Dairesel10. The same index under any other scenario is an ordinary step, so for example
    /// Dairesel10's step 9 is never hidden.
    /// </summary>
    private static bool GizliAdimMi(KazikSenaryo senaryo, int adim)
    {
        return senaryo == KazikSenaryo.Dairesel7 & adim == 9 || senaryo == KazikSenaryo.Dairesel10 & adim == 20;
    }
    /// <summary>
    /// Shows or hides only the hidden-step buttons, following the "all steps" checkbox. Other
    /// buttons keep their visibility, and controls without an int Tag are skipped.
    /// </summary>
    private void GizliAdimlariGuncelle()
    {
        foreach (Control control in adimDugmeleri.Controls)
        {
            object obj = control.Tag;
            if (!(obj is int))
            {
                continue;
            }

            int adim = (int)obj;
            // Before the first build there is no scenario to check against, so nothing is hidden.
            if (kurulanSenaryo.HasValue && GizliAdimMi(kurulanSenaryo.Value, adim))
            {
                control.Visible = tumAdimlarSecenegi.Checked;
            }
        }
    }
    private void SenaryoDugmeleriniKur(KazikSenaryo senaryo)
    {
        gosterilenAdimlar.Clear();
        adimDugmeleri.Controls.Clear();

        foreach (int adim in SenaryoAdimlari(senaryo))
        {
            // Each button gets its own closure object carrying the step index, so a click runs the
            // step it was built for rather than the last index the loop saw.
            AdimKapanisi kapanis = new AdimKapanisi();
            kapanis.Sekme = this;
            gosterilenAdimlar.Add(adim);
            kapanis.Adim = adim;
            Button button = Tema.Dugme(bolumBasliklari[adim], new EventHandler(kapanis.Kostur), 250);
            button.Height = 26;
            button.TextAlign = ContentAlignment.MiddleLeft;
            // The Tag holds the step index so that GizliAdimlariGuncelle can find hidden steps
            // later without looking at the button text.
            button.Tag = adim;
            adimDugmeleri.Controls.Add(button);
        }

        kurulanSenaryo = new KazikSenaryo?(senaryo);
        // The "all steps" checkbox appears only for scenarios whose underlying value is non-zero,
        // the same test Tazele uses for senaryoVar.
        tumAdimlarSecenegi.Visible = 0 != (int)senaryo;
        // Called last because it needs kurulanSenaryo, which was set just above.
        GizliAdimlariGuncelle();
    }
    /// <summary>Kartlardaki sayıları modeldeki değerlerle eşitler.</summary>
    public void Tazele()
    {
        KazikPlanDurumu planDurumu = bagliPlan;
        if (planDurumu == null)
        {
            return;
        }

        KazikProjeModeli kazikProjeModeli = planDurumu.Proje;
        KazikSenaryo? kazikSenaryo = kurulanSenaryo;

        // Rebuilds the buttons only when none have been built or the model's scenario has changed.
        // Rebuilding also resets them, so skipping it on repeated refreshes keeps the existing
        // buttons.
        if (kazikSenaryo is null || !(kazikSenaryo.GetValueOrDefault() == kazikProjeModeli.Senaryo && kazikSenaryo.HasValue))
        {
            SenaryoDugmeleriniKur(kazikProjeModeli.Senaryo);
        }

        // Only the fifth entry of the flow evaluation is used here. It enables the analysis
        // button, and when that step is unreachable it shows the guidance text instead.
        AkisAdimi akisAdimi = AkisRehberi.Degerlendir(kazikProjeModeli, false, false, false)[4];
        analizDugmesi.Enabled = akisAdimi.Erisilebilir;
        yonergeEtiketi.Text = akisAdimi.Erisilebilir ? ahl.akr.bf() : ahl.akr.Lq() + akisAdimi.Yonerge;

        // Reverse of the mapping in DurumuUygula. Birakilmis, or any state not listed, shows as
        // index 0.
        durumKutusu.SelectedIndex = kazikProjeModeli.Durum switch
        {
            TasarimDurumu.Gevsek => 1,
            TasarimDurumu.OrtaSikiDolgu => 2,
            TasarimDurumu.Sikilastirilmis => 3,
            _ => 0
        };
        DurumNotlariniGoster();
        // Group results are recomputed from the current pile positions and pile diameter on every
        // refresh, not cached from a previous refresh.
        grupSonuc = GrupOtomatik.Coz((IReadOnlyList<KazikYeri>)kazikProjeModeli.Kaziklar, kazikProjeModeli.Kazik.CapM);

        grupOzeti.Text = grupSonuc.Hesaplandi ? ahl.akr.Lr() + grupSonuc.Ozet : ahl.akr.LR();
        YukGirdileriniDoldur();

        bool senaryoVar = kazikProjeModeli.Senaryo != 0;
        // The null checks let this refresh run even when some optional rows were not created.
        if (kinematikBasligi != null)
        {
            kinematikBasligi.Visible = senaryoVar;
        }
        if (kinematikPaneli != null)
        {
            kinematikPaneli.Visible = senaryoVar;
        }
        if (ivmeSatiri != null)
        {
            ivmeSatiri.Visible = kazikProjeModeli.Senaryo == KazikSenaryo.Dairesel7;
        }

        bool zarfVar = kazikProjeModeli.ZarfKayitlari.Count > 0;
        // The envelope input row and button appear only for Dairesel10 and only while the project
        // has no envelope records. Once records exist, the note below summarizes them instead.
        bool zarfGirisi = kazikProjeModeli.Senaryo == KazikSenaryo.Dairesel10 && !zarfVar;
        if (zarfSatiri != null)
        {
            zarfSatiri.Visible = zarfGirisi;
        }
        if (zarfDugmesi != null)
        {
            zarfDugmesi.Visible = zarfGirisi;
        }

        bool dairesel10 = kazikProjeModeli.Senaryo == KazikSenaryo.Dairesel10;
        if (dairesel10Dugmesi != null)
        {
            dairesel10Dugmesi.Visible = dairesel10;
        }
        if (dairesel10IkinciDugme != null)
        {
            dairesel10IkinciDugme.Visible = dairesel10;
        }

        senaryoNotu.Visible = senaryoVar;
        senaryoNotu.Text = senaryoVar ? (!zarfVar ? (kazikProjeModeli.Senaryo == KazikSenaryo.Dairesel10 ? ahl.akr.Ls() : ahl.akr.LS()) : (ahl.akr.LT() + (kazikProjeModeli.DisVeriKaynagi.Contains(ahl.akr.Lt(), StringComparison.OrdinalIgnoreCase) ? ahl.akr.Lu() : (string.IsNullOrWhiteSpace(kazikProjeModeli.DisVeriKaynagi) ? ahl.akr.LU() : kazikProjeModeli.DisVeriKaynagi)) + ahl.akr.jy() + kazikProjeModeli.ZarfKayitlari.Count.ToString() + ahl.akr.LV() + ahl.akr.Lv() + kazikProjeModeli.ZarfDerinlikAdimiM.ToString(ahl.akr.ai()) + ahl.akr.LW() + ahl.akr.Lw())) : ahl.akr.bf();
        // Seeds the acceleration box from SdsG only when SdsG is meaningfully positive; otherwise
        // the box keeps its current value. The value is 0.4 × SdsG limited to the range 0.01 to
        // 2.0, so SdsG = 1.2 gives 0.48 and SdsG = 6 gives 2.4, which is capped at 2.0.
        if (kazikProjeModeli.SdsG > 1E-09)
        {
            ivmeKutusu.Value = (decimal)Math.Clamp(0.4 * kazikProjeModeli.SdsG, 0.01, 2.0);
        }

        // The spreading rows appear only when at least one layer of the state soil profile passes
        // the liquefaction check.
        bool durumTabakasiVar = kazikProjeModeli.DurumZemini().Profil.Tabakalar.Any(SivilasmaKosulu.Ornek.SivilasmisMi);
        if (yayilmaSatiri != null)
        {
            yayilmaSatiri.Visible = durumTabakasiVar;
        }
        yayilmaNotu.Visible = durumTabakasiVar;
        yayilmaNotu.Text = durumTabakasiVar ? (yayilmaKutusu.SelectedIndex == 0 ? ahl.akr.Lx() : ahl.akr.LX()) : ahl.akr.bf();
        // Maps the stored coefficient to a combo index: unspecified gives 0, 0.75 or more gives 1,
        // 0.25 or more gives 2, and anything lower gives 3. For example, 0.5 gives 2, which
        // CsKatsayisiniUygula turns back into 0.5.
        yayilmaKutusu.SelectedIndex = !kazikProjeModeli.CsBelirtildi ? 0 : (kazikProjeModeli.YayilmaCsKatsayisi >= 0.75 ? 1 : (kazikProjeModeli.YayilmaCsKatsayisi >= 0.25 ? 2 : 3));
        IReadOnlyList<OturmaNokta> zeminOturmaProfili = kazikProjeModeli.ZeminOturmaProfili;
        // The summary needs at least two profile points. It reports the point count, the first
        // point's settlement, and the last point's depth and settlement, with both settlements
        // multiplied by 1000.
        oturmaProfiliNotu.Text = zeminOturmaProfili.Count >= 2 ? (ahl.akr.Ly() + zeminOturmaProfili.Count.ToString() + ahl.akr.LZ() + (zeminOturmaProfili[0].OturmaM * 1000.0).ToString(ahl.akr.BM()) + ahl.akr.Lz() + zeminOturmaProfili[zeminOturmaProfili.Count - 1].DerinlikM.ToString(ahl.akr.BM()) + ahl.akr.lA() + (zeminOturmaProfili[zeminOturmaProfili.Count - 1].OturmaM * 1000.0).ToString(ahl.akr.BM()) + ahl.akr.la()) : ahl.akr.LY();
    }
    /// <summary>
    /// Writes the state selection back into the model. Index 0 or any unlisted index becomes
    /// Birakilmis, and the notes are then refreshed for the new state.
    /// </summary>
    private void DurumuUygula()
    {
        KazikPlanDurumu planDurumu = bagliPlan;
        if (planDurumu == null)
        {
            return;
        }

        KazikProjeModeli proje = planDurumu.Proje;
        proje.Durum = durumKutusu.SelectedIndex switch
        {
            1 => TasarimDurumu.Gevsek,
            2 => TasarimDurumu.OrtaSikiDolgu,
            3 => TasarimDurumu.Sikilastirilmis,
            _ => TasarimDurumu.Birakilmis
        };
        DurumNotlariniGoster();
    }
    /// <summary>
    /// Index 0 stores NaN rather than a number. The three other choices store fixed coefficients
    /// that fall back into the same index when Tazele reads them again.
    /// </summary>
    private void CsKatsayisiniUygula()
    {
        if (bagliPlan == null)
        {
            return;
        }

        bagliPlan.Proje.YayilmaCsKatsayisi = yayilmaKutusu.SelectedIndex switch
        {
            1 => 1.0,
            2 => 0.5,
            3 => 0.0,
            _ => double.NaN
        };
    }
    private void DurumNotlariniGoster()
    {
        if (bagliPlan == null)
        {
            return;
        }

        DurumZeminiSonucu durumZeminiSonucu = bagliPlan.Proje.DurumZemini();
        // Shows each note from the state soil result on its own line; an empty list clears the
        // label.
        durumNotlari.Text = string.Join(Environment.NewLine, durumZeminiSonucu.Notlar);
    }
}
