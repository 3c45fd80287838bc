// Betonarme donati sekmesi. Kullanici kazik boyuna donatisinin cubuk capini/adedini, fret capini/araligini,
// paspayini ve celik sinifini buradan secer ya da otomatik sectirir. Secim plan durumuna yazilir
// (sonraki hesaplar bunu kullanir) ve ekranda M-N etkilesim egrisi uzerinde talep noktalari,
// donati adaylari, kanca acilimi ve metraj gorulur.

using System.Globalization;
using QuadeLin.Ortak;
using KazikTemelleri.Domain;
using KazikTemelleri.Hesap;
using KazikTemelleri.Plan;
using KazikTemelleri.Proje;

namespace KazikTemelleri.Ui.Sekmeler;

/// <summary>
/// Lets the user set pile reinforcement on screen, check it against the demand from the plan state,
/// and apply it to the project. Bagla stores the plan state, and Tazele loads its stored
/// reinforcement into the controls under the yukleniyor guard. After that, edits to tracked
/// controls clear the automatic checkbox through ElleDegistirildi. Hesapla recalculates the project
/// and reads the demand, optionally copies an automatic suggestion into the controls, then checks a
/// copy of the pile carrying the screen reinforcement and fills the report, diagram, candidate,
/// hook and quantity views. Uygula and EkranDonatisiniGerekirseYaz replace the project's
/// reinforcement, each taking a snapshot first and raising DonatiDegisti afterwards.
/// </summary>
public sealed class BetonarmeSekmesi : UserControl
{
    /// <summary>
    /// Fixed culture for diameter text and candidate table numbers, so parsing and formatting do
    /// not follow the machine's current culture.
    /// </summary>
    private static readonly CultureInfo Kultur = CultureInfo.GetCultureInfo(ahl.akr.uv());
    private static readonly double[] CubukCaplari = [14, 16, 18, 20, 22, 25, 28, 32];
    private static readonly double[] FretCaplari = [8, 10, 12, 14, 16];
    /// <summary>
    /// Null until Bagla runs; Tazele, TalebiOku, Hesapla, Uygula and EkranDonatisiniGerekirseYaz
    /// all return early while it is null.
    /// </summary>
    private KazikPlanDurumu? planDurumu;
    /// <summary>
    /// Inner ring count, diameter and length have no control on screen, so they live in fields.
    /// Tazele loads them from the project, an automatic suggestion overwrites them, and
    /// EkrandakiDonati copies them into each reinforcement it builds.
    /// </summary>
    private int icHalkaAdedi;
    private double icHalkaCapiMm;
    private double icHalkaBoyuM;
    /// <summary>
    /// Source text of the last demand read. TalebiOku empties it before each read, and the labels
    /// and reports test its length before showing it.
    /// </summary>
    private string talepKaynagi = ahl.akr.bf();
    /// <summary>
    /// True while code writes stored or suggested values into tracked controls, so ElleDegistirildi
    /// ignores those writes.
    /// </summary>
    private bool yukleniyor;
    /// <summary>
    /// Demand values copied by TalebiOku; they stay zero until the first successful read.
    /// </summary>
    private double talepNKn, talepMKnM, talepVKn;
    /// <summary>
    /// Last automatic selection result, set only when Hesapla runs with automatic selection active.
    /// </summary>
    private DonatiSecimSonucu? sonSecim;
    /// <summary>
    /// Set by KancaVeMetrajYaz each time Hesapla gets past the moment demand check.
    /// </summary>
    private KancaAcilimSonucu? sonKanca;
    private MetrajSonucu? sonMetraj;

    /// <summary>
    /// The right panel holds the result tabs and the two top labels, and the left panel stacks the
    /// input controls top to bottom; all are built in InitializeComponent.
    /// </summary>
    private Panel sagPanel;
    private TabControl sekmeler;
    private TabPage raporSayfasi;
    private TextBox raporKutusu;
    private TabPage diyagramSayfasi;
    private EgriTuvali diyagramTuvali;
    private TabPage adaySayfasi;
    private DataGridView adayTablosu;
    private TabPage kancaSayfasi;
    private TextBox kancaKutusu;
    private TabPage metrajSayfasi;
    private TextBox metrajKutusu;
    private Label talepEtiketi;
    private Label durumEtiketi;
    private FlowLayoutPanel solPanel;
    private Label secimBasligi;
    private Button otomatikSecDugmesi;
    private Label otomatikAciklamasi;
    private Label cubukBasligi;
    private FlowLayoutPanel cubukCapiSatiri;
    private Label cubukCapiEtiketi;
    private ComboBox cubukCapiKutusu;
    private FlowLayoutPanel cubukAdediSatiri;
    private Label cubukAdediEtiketi;
    private NumericUpDown cubukAdediKutusu;
    private Label fretBasligi;
    private FlowLayoutPanel fretCapiSatiri;
    private Label fretCapiEtiketi;
    private ComboBox fretCapiKutusu;
    private FlowLayoutPanel sarilmaAraligiSatiri;
    private Label sarilmaAraligiEtiketi;
    private NumericUpDown sarilmaAraligiKutusu;
    private FlowLayoutPanel fretAraligiSatiri;
    private Label fretAraligiEtiketi;
    private NumericUpDown fretAraligiKutusu;
    private Label fretAciklamasi;
    private Label malzemeBasligi;
    private FlowLayoutPanel paspayiSatiri;
    private Label paspayiEtiketi;
    private NumericUpDown paspayiKutusu;
    private FlowLayoutPanel celikSatiri;
    private Label celikEtiketi;
    private ComboBox celikSinifiKutusu;
    private Label kaynakBasligi;
    private CheckBox otomatikKutusu;
    private CheckBox caplariKoruKutusu;
    private Button otomatigeDonDugmesi;
    private Label kaynakAciklamasi;
    private Label islemBasligi;
    private Button kontrolEtDugmesi;
    private Button uygulaDugmesi;

    /// <summary>
    /// Exposes the last hook result to other code; null before the first check reaches the hook
    /// step.
    /// </summary>
    public KancaAcilimSonucu? SonKanca => sonKanca;

    public MetrajSonucu? SonMetraj => sonMetraj;

    /// <summary>
    /// Raised right after the project's reinforcement is replaced, by Uygula and by
    /// EkranDonatisiniGerekirseYaz.
    /// </summary>
    public event Action? DonatiDegisti;

    public BetonarmeSekmesi()
    {
        // Creates the controls and wires the button, checkbox and focus handlers. Value change
        // tracking is attached further down.
        InitializeComponent();
        // The default selections are set before DegisiklikIzle attaches the change handlers.
        // Attaching them first would make these writes clear the automatic checkbox, which starts
        // checked.
        cubukCapiKutusu.SelectedIndex = 3;
        fretCapiKutusu.SelectedIndex = 1;
        celikSinifiKutusu.SelectedIndex = 0;
        // The three description labels get their text from InitializeComponent first, then pass it
        // through OrtakDil.K.
        otomatikAciklamasi.Text = OrtakDil.K(otomatikAciklamasi.Text);
        fretAciklamasi.Text = OrtakDil.K(fretAciklamasi.Text);
        kaynakAciklamasi.Text = OrtakDil.K(kaynakAciklamasi.Text);
        Tema.AciklamaOlcer(otomatikAciklamasi, fretAciklamasi, kaynakAciklamasi);
        // Only these value controls mark the selection as manual. The checkboxes are not tracked.
        foreach (Control kontrol in new Control[] { cubukCapiKutusu, cubukAdediKutusu, fretCapiKutusu, sarilmaAraligiKutusu, fretAraligiKutusu, paspayiKutusu, celikSinifiKutusu })
        {
            DegisiklikIzle(kontrol);
        }
        // Sets the starting enabled state from the checkbox defaults. With automatic checked and
        // keep-diameters unchecked, both diameter boxes start disabled.
        CapKutulariniAyarla();
    }

    /// <summary>
    /// Runs a full check with automatic selection; the selection itself still happens only while
    /// the automatic checkbox is checked.
    /// </summary>
    private void OtomatikSecDugmesi_Click(object? sender, EventArgs e)
    {
        Hesapla(true);
    }

    /// <summary>
    /// Turns the automatic mode back on and recalculates.
    /// </summary>
    private void OtomatigeDonDugmesi_Click(object? sender, EventArgs e)
    {
        OtomatigeDon();
    }

    /// <summary>
    /// Checks only the values now on screen, without any automatic selection.
    /// </summary>
    private void KontrolEtDugmesi_Click(object? sender, EventArgs e)
    {
        Hesapla(false);
    }

    private void UygulaDugmesi_Click(object? sender, EventArgs e)
    {
        Uygula();
    }

    /// <summary>
    /// Changing either checkbox recomputes whether the diameter boxes can be edited.
    /// </summary>
    private void CaplariKoruKutusu_CheckedChanged(object? sender, EventArgs e)
    {
        CapKutulariniAyarla();
    }

    private void OtomatikKutusu_CheckedChanged(object? sender, EventArgs e)
    {
        CapKutulariniAyarla();
    }

    /// <summary>
    /// Selects all text when a number box gets focus, so typed digits replace the old value instead
    /// of being appended.
    /// </summary>
    private void SayiKutusu_Enter(object? sender, EventArgs e)
    {
        if (sender is NumericUpDown numericUpDown)
        {
            numericUpDown.Select(0, numericUpDown.Text.Length);
        }
    }

    /// <summary>
    /// Same selection on mouse click, because a click inside a focused box would otherwise only
    /// place the caret.
    /// </summary>
    private void SayiKutusu_Click(object? sender, EventArgs e)
    {
        // The length check skips selection when the box holds no text.
        if (sender is NumericUpDown numericUpDown && numericUpDown.Text.Length > 0)
        {
            numericUpDown.Select(0, numericUpDown.Text.Length);
        }
    }

    /// <summary>
    /// Combo box selection changes from tracked controls end here.
    /// </summary>
    private void SecimDegisti(object? sender, EventArgs e)
    {
        ElleDegistirildi();
    }

    /// <summary>
    /// Number box value changes from tracked controls end here.
    /// </summary>
    private void DegerDegisti(object? sender, EventArgs e)
    {
        ElleDegistirildi();
    }

    /// <summary>
    /// Chooses the change event by control type. Any control that is neither a combo box nor a
    /// number box gets no handler.
    /// </summary>
    private void DegisiklikIzle(Control kontrol)
    {
        switch (kontrol)
        {
            case ComboBox comboBox:
                comboBox.SelectedIndexChanged += SecimDegisti;
                break;
            case NumericUpDown numericUpDown:
                numericUpDown.ValueChanged += DegerDegisti;
                break;
        }
    }

    /// <summary>
    /// Called at construction, after either checkbox changes, in OtomatigeDon, and after an
    /// automatic selection.
    /// </summary>
    private void CapKutulariniAyarla()
    {
        // Diameters stay editable in manual mode, or in automatic mode when the user chose to keep
        // diameters.
        bool acik = caplariKoruKutusu.Checked || !otomatikKutusu.Checked;
        cubukCapiKutusu.Enabled = acik;
        fretCapiKutusu.Enabled = acik;
    }

    /// <summary>
    /// Clearing the checkbox below also fires OtomatikKutusu_CheckedChanged, which re-enables both
    /// diameter boxes.
    /// </summary>
    private void ElleDegistirildi()
    {
        // User edits switch the source to manual.
        if (yukleniyor)
        {
            return;
        }

        otomatikKutusu.Checked = false;
        durumEtiketi.Text = ahl.akr.sW();
    }

    /// <summary>
    /// Stores the plan state and loads it at once, so every later action works on this state.
    /// </summary>
    public void Bagla(KazikPlanDurumu durum)
    {
        planDurumu = durum;
        Tazele();
    }

    /// <summary>
    /// Public so other code can reload the controls after the project changes. It also rereads the
    /// demand through TalepEtiketiniYaz.
    /// </summary>
    public void Tazele()
    {
        KazikPlanDurumu? kazikPlanDurumu = planDurumu;
        if (kazikPlanDurumu is null)
        {
            return;
        }

        KazikDonatisi donati = kazikPlanDurumu.Proje.Kazik.Donati;
        // Every programmatic write to a tracked control fires SecimDegisti or DegerDegisti, which
        // would clear the automatic checkbox. The flag suppresses that while stored values load,
        // and the finally block must reset it or later user edits would go unnoticed.
        yukleniyor = true;
        try
        {
            CapSec(cubukCapiKutusu, donati.CubukCapiMm);
            icHalkaAdedi = donati.IcHalkaAdedi;
            icHalkaCapiMm = donati.IcHalkaCapiMm;
            icHalkaBoyuM = donati.IcHalkaBoyuM;
            // NumericUpDown throws when Value falls outside Minimum..Maximum, so stored values are
            // clamped to the control limits (4–80 bars, 5–30 cm spacing, 2.5–15 cm cover). For
            // example, a stored spacing of 35 cm shows as 30.
            cubukAdediKutusu.Value = (decimal)Math.Clamp(donati.CubukAdedi, 4, 80);
            CapSec(fretCapiKutusu, donati.FretCapiMm);
            fretAraligiKutusu.Value = (decimal)Math.Clamp(donati.FretAraligiCm, 5.0, 30.0);
            // The confinement spacing is the stored tie spacing capped at 10 and then clamped to
            // 5–30. For example, 20 gives 10, 7.5 stays 7.5, and 3 becomes 5.
            sarilmaAraligiKutusu.Value = (decimal)Math.Clamp(Math.Min(10.0, donati.FretAraligiCm), 5.0, 30.0);
            paspayiKutusu.Value = (decimal)Math.Clamp(donati.PaspayiCm, 2.5, 15.0);
            // Any steel class other than the one compared here falls back to the first list item.
            celikSinifiKutusu.SelectedItem = donati.CelikSinifi == ahl.akr.sw() ? ahl.akr.sw() : ahl.akr.sX();
        }
        finally
        {
            yukleniyor = false;
        }

        // Runs after the guard is cleared. It calls TalebiOku, which overwrites the demand fields
        // and the source text.
        TalepEtiketiniYaz();
    }

    /// <summary>
    /// Used for both the bar and tie diameter boxes, with stored values from Tazele and suggested
    /// values from Hesapla.
    /// </summary>
    private static void CapSec(ComboBox kutu, double capMm)
    {
        // The number is formatted with the fixed culture to match the list items. If no item
        // matches, the previous selection stays and nothing reports the mismatch.
        string text = capMm.ToString(ahl.akr.Bq(), Kultur);
        if (kutu.Items.Contains(text))
        {
            kutu.SelectedItem = text;
        }
    }

    /// <summary>
    /// Returns false without a plan. Otherwise it asks KazikBetonarme.Talep for axial force, moment
    /// and shear and copies them with the source text.
    /// </summary>
    private bool TalebiOku()
    {
        KazikPlanDurumu? kazikPlanDurumu = planDurumu;
        if (kazikPlanDurumu is null)
        {
            return false;
        }

        // The demand is zeroed and the source emptied before the call, so if Talep throws, no
        // stale values from an earlier run stay behind.
        talepNKn = (talepMKnM = (talepVKn = 0.0));
        talepKaynagi = ahl.akr.bf();
        // If Talep throws, the exception reaches the caller (Tazele or Hesapla) with the demand
        // already zeroed.
        BetonarmeTalebi betonarmeTalebi = KazikBetonarme.Talep(kazikPlanDurumu);
        talepNKn = betonarmeTalebi.NKn;
        talepMKnM = betonarmeTalebi.MKnM;
        talepVKn = betonarmeTalebi.VKn;
        talepKaynagi = betonarmeTalebi.Kaynak;
        // False means there is no moment demand. Hesapla then stops after a short report and
        // leaves the hook and quantity results from the previous run in place.
        return betonarmeTalebi.MomentVar;
    }

    private void TalepEtiketiniYaz()
    {
        bool flag = TalebiOku();
        // With a moment demand, the label shows N, M and V with the source text. Without one, it
        // shows a warning text followed by the source, or by a fallback text when the source is
        // empty.
        talepEtiketi.Text = ((!flag) ? (ahl.akr.sx() + ((talepKaynagi.Length > 0) ? talepKaynagi : ahl.akr.sY())) : $"{ahl.akr.sy()}{talepNKn.ToString(ahl.akr.gn())}{ahl.akr.PN()}{talepMKnM.ToString(ahl.akr.gn())}{ahl.akr.sZ()}{talepVKn.ToString(ahl.akr.gn())}{ahl.akr.sz()}{talepKaynagi}");
        // The colour follows the same flag, giving the accent colour with a demand and the warning
        // colour without one.
        talepEtiketi.ForeColor = (flag ? Tema.Vurgu : Tema.Uyari);
    }

    /// <summary>
    /// Hesapla collects report lines, runs the capacity check on a copy of the pile, draws the
    /// diagram, and then always hands over to KancaVeMetrajYaz unless there is no moment demand.
    /// </summary>
    private void Hesapla(bool otomatikSec)
    {
        KazikPlanDurumu? kazikPlanDurumu = planDurumu;
        if (kazikPlanDurumu is null)
        {
            return;
        }

        KazikProjeModeli proje = kazikPlanDurumu.Proje;
        // The project is recalculated before the demand is read, so the demand reflects current
        // inputs.
        proje.HesapProjesi();
        // Report lines are gathered here and joined into the report box at the end of the method.
        List<string> list = [];
        if (!TalebiOku())
        {
            durumEtiketi.Text = ahl.akr.TA();
            TalepEtiketiniYaz();
            // With no moment demand, the report is replaced by fixed lines. A last line with the
            // demand source is added only when the source is not empty; otherwise that line is
            // blank.
            raporKutusu.Text = string.Join(Environment.NewLine, ahl.akr.Ta(), ahl.akr.bf(), ahl.akr.TB(), ahl.akr.Tb(), ahl.akr.TC(), ahl.akr.Tc(), ahl.akr.TD(), ahl.akr.Td(), ahl.akr.bf(), (talepKaynagi.Length <= 0) ? ahl.akr.bf() : (ahl.akr.TE() + talepKaynagi));
            return;
        }

        TalepEtiketiniYaz();
        list.Add(ahl.akr.Te());
        list.Add($"{ahl.akr.sy()}{talepNKn.ToString(ahl.akr.TF())}{ahl.akr.PN()}{talepMKnM.ToString(ahl.akr.TF())}{ahl.akr.sZ()}{talepVKn.ToString(ahl.akr.TF())}{ahl.akr.BR()}");
        list.Add(ahl.akr.Tf() + talepKaynagi);
        // The pile diameter goes into the header in cm, so 1.2 m shows as 120, together with the
        // concrete class, the cover and the steel class on screen.
        list.Add(OrtakDil.K(ahl.akr.TG(), proje.Kazik.CapM * 100.0, proje.Kazik.BetonSinifi, (double)paspayiKutusu.Value, OrtakDil.Geri(celikSinifiKutusu.Text)));
        list.Add(ahl.akr.bf());
        // The check button passes false, so it only checks the values on screen. Automatic
        // selection needs both the button and the checkbox.
        if (otomatikSec && otomatikKutusu.Checked)
        {
            // A blank project class falls back to a default class. The same default is used later
            // for the minimum limits.
            string dts = (string.IsNullOrWhiteSpace(proje.Dts) ? ahl.akr.af() : proje.Dts);
            // The selection gets the demand, the class, and the cover and steel class from the
            // screen.
            sonSecim = DonatiSecimi.Sec(proje.Kazik, talepNKn, talepMKnM, talepVKn, dts, (double)paspayiKutusu.Value, OrtakDil.Geri(celikSinifiKutusu.Text), 0, 0.0);
            list.Add(ahl.akr.Tg());
            list.AddRange(sonSecim.Notlar);
            // The candidate table is refilled even when no suggestion is found.
            AdaylariDoldur(sonSecim);
            if (sonSecim is { Hesaplandi: true, Oneri: { } oneri })
            {
                // The same guard applies while the suggestion is copied into the controls, so
                // filling in an automatic choice does not mark the selection as manual.
                yukleniyor = true;
                try
                {
                    // With keep-diameters on, only the diameters are kept. Bar count, inner rings
                    // and tie spacing still take the suggested values.
                    if (!caplariKoruKutusu.Checked)
                    {
                        CapSec(cubukCapiKutusu, oneri.CubukCapiMm);
                        CapSec(fretCapiKutusu, oneri.FretCapiMm);
                    }

                    // The suggested bar count is clamped to the bar count box limits, the same way
                    // Tazele clamps it.
                    cubukAdediKutusu.Value = (decimal)Math.Clamp(oneri.CubukAdedi, 4, 80);
                    icHalkaAdedi = oneri.IcHalkaAdedi;
                    icHalkaCapiMm = oneri.IcHalkaCapiMm;
                    // Fewer than 3 inner rings means no ring length. A missing length defaults to
                    // twice the pile diameter with a 3.0 m floor. For example, 1.2 m gives 3.0 m
                    // and 2.0 m gives 4.0 m.
                    if (icHalkaAdedi < 3)
                    {
                        icHalkaBoyuM = 0.0;
                    }
                    else if (icHalkaBoyuM < 1E-06)
                    {
                        icHalkaBoyuM = Math.Max(2.0 * (planDurumu?.Proje.Kazik.CapM ?? 1.0), 3.0);
                    }
                    // The tie spacing and the derived confinement spacing use the same clamps as
                    // in Tazele.
                    fretAraligiKutusu.Value = (decimal)Math.Clamp(oneri.FretAraligiCm, 5.0, 30.0);
                    sarilmaAraligiKutusu.Value = (decimal)Math.Clamp(Math.Min(10.0, oneri.FretAraligiCm), 5.0, 30.0);
                }
                finally
                {
                    yukleniyor = false;
                }

                list.Add(ahl.akr.bf());
                // The report names the suggestion that was copied into the controls.
                list.Add(OrtakDil.K(ahl.akr.TH(), oneri.Ad));
            }
            else
            {
                list.Add(ahl.akr.bf());
                // Without a suggestion, the controls keep their values and the report says so.
                list.Add(OrtakDil.K(ahl.akr.Th()));
            }

            // The enabled state is refreshed after the automatic block, which may have changed the
            // diameter boxes.
            CapKutulariniAyarla();
        }

        // A separate pile definition carries the screen reinforcement, so checking never changes
        // the project until Uygula.
        KazikDonatisi donati = EkrandakiDonati();
        KazikTanimi kazik = new()
        {
            Tip = proje.Kazik.Tip,
            CapM = proje.Kazik.CapM,
            UstKotM = proje.Kazik.UstKotM,
            AltKotM = proje.Kazik.AltKotM,
            BetonSinifi = proje.Kazik.BetonSinifi,
            Donati = donati
        };
        list.Add(ahl.akr.bf());
        list.Add(ahl.akr.TI());
        // Summary of the checked reinforcement: name, steel area, ratio as a percent, and a source
        // text chosen by the automatic checkbox.
        list.Add($"{ahl.akr.Ti()}{donati.Ad}{ahl.akr.pd()}{donati.AsCm2.ToString(ahl.akr.BM())}{ahl.akr.pE()}{ahl.akr.TJ()}{(donati.Oran(proje.Kazik.CapM) * 100.0).ToString(ahl.akr.av())}{ahl.akr.l()}{ahl.akr.Tj()}{(otomatikKutusu.Checked ? ahl.akr.TK() : ahl.akr.Ki())}");
        // The same 4.0 argument is used here, in Uygula and in EkranDonatisiniGerekirseYaz, so all
        // three placement checks agree.
        string? uyari = donati.YerlesimUyarisi(proje.Kazik.CapM, 4.0);
        if (uyari is not null)
        {
            list.Add(ahl.akr.Tk() + uyari);
        }

        // Capacity check of the copied pile. The result carries moment and shear capacity, ratios,
        // pure axial limits and the interaction diagram points.
        BetonarmeSonucu betonarmeSonucu = KazikBetonarme.Coz(kazik, talepNKn, talepMKnM, talepVKn, true);
        list.AddRange(betonarmeSonucu.Notlar);
        // When the check fails to calculate, only its notes reach the report, the status shows a
        // fixed text, and the diagram keeps its earlier series.
        if (betonarmeSonucu.Hesaplandi)
        {
            list.Add(ahl.akr.bf());
            list.Add($"{ahl.akr.TL()}{betonarmeSonucu.MrKnM.ToString(ahl.akr.BM())}{ahl.akr.Tl()}{betonarmeSonucu.PmOrani.ToString(ahl.akr.av())}{ahl.akr.BZ()}" + (betonarmeSonucu.PmSagliyor ? ahl.akr.Tm() : ahl.akr.TM()));
            // Shear passes when the ratio is at most 1.0, so a ratio of 1.0 counts as passing.
            list.Add($"{ahl.akr.TN()}{betonarmeSonucu.VrKn.ToString(ahl.akr.BM())}{ahl.akr.Tn()}{betonarmeSonucu.KesmeOrani.ToString(ahl.akr.av())}{ahl.akr.BZ()}" + ((betonarmeSonucu.KesmeOrani <= 1.0) ? ahl.akr.Tm() : ahl.akr.TM()));
            // Pure compression, pure tension and the tie ratio, shown as a percent.
            list.Add(OrtakDil.K(ahl.akr.TO(), betonarmeSonucu.SafBasincKn, betonarmeSonucu.SafCekmeKn, betonarmeSonucu.FretOrani * 100.0));
            string dayaniklilikSinifi = ((!string.IsNullOrWhiteSpace(proje.Dts)) ? proje.Dts : ahl.akr.af());
            // The default class, used when none is set, belongs to the stricter group: a minimum
            // ratio of 1% and a minimum tie diameter of 10 mm. Other classes use 0.8% and 8 mm.
            bool flag = dayaniklilikSinifi == ahl.akr.af() || dayaniklilikSinifi == ahl.akr.To() || dayaniklilikSinifi == ahl.akr.TP() || dayaniklilikSinifi == ahl.akr.Tp();
            // The minimum ratio and minimum tie diameter are picked by the group flag above.
            double minOran = (flag ? 0.01 : 0.008);
            double minFretCapi = (flag ? 10.0 : 8.0);
            list.Add(ahl.akr.bf());
            list.Add(ahl.akr.TQ());
            list.Add(OrtakDil.K(ahl.akr.Tq(), dayaniklilikSinifi, minOran * 100.0, minFretCapi));
            // The small tolerances let values exactly at a limit pass after decimal-to-double
            // conversion.
            KosulSatiri(list, donati.Oran(proje.Kazik.CapM) >= minOran - 1E-09, $"{ahl.akr.TJ()}{(donati.Oran(proje.Kazik.CapM) * 100.0).ToString(ahl.akr.av())}{ahl.akr.TR()}{(minOran * 100.0).ToString(ahl.akr.gN())}");
            KosulSatiri(list, donati.FretCapiMm >= minFretCapi - 1E-09, $"{ahl.akr.Tr()}{donati.FretCapiMm.ToString(ahl.akr.Bq())}{ahl.akr.TS()}{minFretCapi.ToString(ahl.akr.Bq())}");
            // The tie spacing limit is 20 cm. A box value of 20.0 passes and 20.5 fails.
            KosulSatiri(list, (double)fretAraligiKutusu.Value <= 20.000000001, $"{ahl.akr.Ts()}{((double)fretAraligiKutusu.Value).ToString(ahl.akr.BM())}{ahl.akr.TT()}");
            // The confinement spacing limit is 10 cm. The line also prints twice the pile
            // diameter, so 1.2 m gives 2.4.
            KosulSatiri(list, (double)sarilmaAraligiKutusu.Value <= 10.000000001, $"{ahl.akr.Tt()}{((double)sarilmaAraligiKutusu.Value).ToString(ahl.akr.BM())}{ahl.akr.TU()}{ahl.akr.Tu()}{(2.0 * proje.Kazik.CapM).ToString(ahl.akr.ai())}{ahl.akr.nL()}");
            // The canvas is cleared and its axes are set before any series is added, so each check
            // starts from an empty diagram.
            diyagramTuvali.Temizle();
            diyagramTuvali.BaslikX = ahl.akr.ND();
            diyagramTuvali.BaslikY = ahl.akr.Nz();
            diyagramTuvali.YAsagiPozitif = false;
            if (betonarmeSonucu.Diyagram.Count > 0)
            {
                // The tuples are swapped so moment goes on X and axial force on Y, matching the
                // talep points below.
                diyagramTuvali.SeriEkle(new EgriTuvali.Seri(ahl.akr.TV(), (from x in betonarmeSonucu.Diyagram
                                            select (x.Item2, x.Item1)).ToList(), Color.FromArgb(28, 86, 148), false, EgriTuvali.Bicim.Cizgi, 8f, null));
            }

            // Builds the demand points and their hull from the last multi-pile solution and design
            // envelope, checked against the copied pile.
            TalepBulutuSonucu talepBulutuSonucu = TalepBulutu.Kur(kazik, kazikPlanDurumu.SonCokluCozum, kazikPlanDurumu.SonTasarimZarfi, 6);
            if (talepBulutuSonucu.Hesaplandi)
            {
                // The hull is drawn only with at least 3 points, since fewer cannot enclose an
                // area.
                if (talepBulutuSonucu.Kabuk.Count >= 3)
                {
                    diyagramTuvali.SeriEkle(new EgriTuvali.Seri(ahl.akr.Tv(), (from x in talepBulutuSonucu.Kabuk
                                                              select (x.Item2, x.Item1)).ToList(), Color.FromArgb(120, 130, 145), true, EgriTuvali.Bicim.Dolgu, 8f, null));
                }

                // Points that pass and points that fail go into two series with their own colours
                // and labels. An empty group adds no series.
                List<TalepNoktasi> saglayanlar = (from x in talepBulutuSonucu.Noktalar
                    where x.Sagliyor
                    select x).ToList();
                List<TalepNoktasi> saglamayanlar = (from x in talepBulutuSonucu.Noktalar
                    where !x.Sagliyor
                    select x).ToList();
                if (saglayanlar.Count > 0)
                {
                    diyagramTuvali.SeriEkle(new EgriTuvali.Seri(ahl.akr.TW(), (from x in saglayanlar
                                                              select (x.MKnM, x.NKn)).ToList(), Color.FromArgb(30, 120, 70), false, EgriTuvali.Bicim.Nokta, 8f, (from x in saglayanlar
                                                                                                                                                                  select x.Etiket).ToList()));
                }

                if (saglamayanlar.Count > 0)
                {
                    diyagramTuvali.SeriEkle(new EgriTuvali.Seri(ahl.akr.Tw(), (from x in saglamayanlar
                                                              select (x.MKnM, x.NKn)).ToList(), Color.FromArgb(206, 44, 44), false, EgriTuvali.Bicim.Nokta, 8f, (from x in saglamayanlar
                                                                                                                                                                  select x.Etiket).ToList()));
                }

                // When there is no governing pile, the comparison with a null number matches
                // nothing, so no depth path is drawn.
                KazikCozumu? yonetenKazik = kazikPlanDurumu.SonCokluCozum?.Kaziklar.FirstOrDefault(c => c.No == talepBulutuSonucu.Yoneten?.KazikNo);
                if (yonetenKazik is not null)
                {
                    List<(double, double)> derinlikYolu = TalepBulutu.DerinlikYolu(yonetenKazik, true);
                    // A path needs at least two points to form a line.
                    if (derinlikYolu.Count >= 2)
                    {
                        diyagramTuvali.SeriEkle(new EgriTuvali.Seri($"{ahl.akr.TX()}{yonetenKazik.No}{ahl.akr.Tx()}", (from x in derinlikYolu
                                                                  select (x.Item2, x.Item1)).ToList(), Color.FromArgb(184, 72, 15), true, EgriTuvali.Bicim.CizgiVeNokta, 5f, null));
                    }
                }

                list.Add(ahl.akr.bf());
                list.Add(ahl.akr.TY());
                list.AddRange(talepBulutuSonucu.Notlar);
                foreach (TalepNoktasi noktasi in talepBulutuSonucu.Noktalar)
                {
                    // One table row per point: the label is left-aligned in 28 characters, N takes
                    // 10, M and capacity take 8 each, and the usage takes 6, followed by a pass or
                    // fail word and the point's source.
                    list.Add($"{ahl.akr.B()}{noktasi.Etiket,-28}{ahl.akr.Ty()}{noktasi.NKn.ToString(ahl.akr.gn()),10}{ahl.akr.MQ()}{ahl.akr.TZ()}{noktasi.MKnM.ToString(ahl.akr.gn()),8}{ahl.akr.Tz()}{noktasi.MrKnM.ToString(ahl.akr.gn()),8}{ahl.akr.Pn()}{ahl.akr.tA()}{noktasi.Kullanim.ToString(ahl.akr.OR()),6}{ahl.akr.BZ()}" + (noktasi.Sagliyor ? ahl.akr.gL() : ahl.akr.ta()) + ahl.akr.l() + noktasi.Kaynak);
                }
            }
            else
            {
                list.AddRange(talepBulutuSonucu.Notlar);
            }

            // The current demand is added as a single point after all other series.
            diyagramTuvali.SeriEkle(new EgriTuvali.Seri(ahl.akr.tB(), new List<(double, double)>
            {
                (talepMKnM, talepNKn)
            }, Color.FromArgb(28, 28, 28), false, EgriTuvali.Bicim.Nokta, 11f, null));
            // The status shows failure when P-M fails, the shear ratio exceeds 1, or there is a
            // placement warning, even if both capacity checks pass.
            if (!betonarmeSonucu.PmSagliyor || !(betonarmeSonucu.KesmeOrani <= 1.0) || uyari != null)
            {
                // The failure status names the reinforcement and both ratios, and adds a suffix
                // only when a placement warning exists.
                durumEtiketi.Text = $"{ahl.akr.Lq()}{donati.Ad}{ahl.akr.tb()}{betonarmeSonucu.PmOrani.ToString(ahl.akr.av())}{ahl.akr.tC()}{betonarmeSonucu.KesmeOrani.ToString(ahl.akr.av())}" + ((uyari != null) ? ahl.akr.tc() : ahl.akr.bf());
            }
            else
            {
                durumEtiketi.Text = $"{ahl.akr.In()}{donati.Ad}{ahl.akr.tD()}{betonarmeSonucu.PmOrani.ToString(ahl.akr.av())}{ahl.akr.tC()}{betonarmeSonucu.KesmeOrani.ToString(ahl.akr.av())}";
            }
        }
        else
        {
            // Reached when the capacity check did not calculate.
            durumEtiketi.Text = ahl.akr.td();
        }

        // Hook and quantity tabs are refreshed whenever a moment demand exists, whether or not the
        // capacity check calculated.
        KancaVeMetrajYaz(kazikPlanDurumu, proje, list);
        list.Add(ahl.akr.bf());
        list.Add(OrtakDil.K(ahl.akr.tE()));
        raporKutusu.Text = string.Join(Environment.NewLine, list);
    }

    /// <summary>
    /// Takes the tension from the load envelope and the moment from the design envelope, or from
    /// the multi-pile solution when there is no design envelope. It then runs the hook check and
    /// the quantities with the screen reinforcement, writes both tabs, and appends a summary line
    /// to the report.
    /// </summary>
    private void KancaVeMetrajYaz(KazikPlanDurumu durum, KazikProjeModeli proje, List<string> rapor)
    {
        // Zero tension, zero moment and pile 0 stay in place when no envelope or solution is
        // available; pile 0 shows as the fallback text.
        double cekmeKn = 0.0;
        double momentKnM = 0.0;
        int kazikNo = 0;
        string kombinasyon = ahl.akr.bf();
        ZarfSonucu? zarfSonucu = durum.SonYukZarfi;
        if (zarfSonucu is { Hesaplandi: true } && zarfSonucu.Kaziklar is { Count: > 0 })
        {
            // The smallest NMin is the most tensile pile. Tension is taken as its negation. For
            // example, NMin values of -120 and 40 give 120 kN on the first pile.
            KazikZarfi kazikZarfi = zarfSonucu.Kaziklar.OrderBy((KazikZarfi z) => z.NMinKn).First();
            if (kazikZarfi.NMinKn < 0.0)
            {
                cekmeKn = 0.0 - kazikZarfi.NMinKn;
                kazikNo = kazikZarfi.No;
            }

            // The combination name is taken from that pile even when it has no tension and the
            // pile number stays 0.
            kombinasyon = kazikZarfi.NMinKombinasyon ?? ahl.akr.bf();
        }

        TasarimZarfiSonucu? tasarimZarfiSonucu = durum.SonTasarimZarfi;
        if (tasarimZarfiSonucu is { Hesaplandi: true } && tasarimZarfiSonucu.Kaziklar is { Count: > 0 })
        {
            // The pile with the largest combined moment is taken. For example, piles at 250 and
            // 310 kNm give 310 from the second pile.
            KazikTasarimZarfi kazikTasarimZarfi = tasarimZarfiSonucu.Kaziklar.OrderByDescending((KazikTasarimZarfi z) => z.MaksBirlesikKnM).First();
            momentKnM = kazikTasarimZarfi.MaksBirlesikKnM;
            // The moment pile supplies the pile number and combination only when no pile is in
            // tension.
            if (kazikNo == 0)
            {
                kazikNo = kazikTasarimZarfi.No;
                kombinasyon = kazikTasarimZarfi.Kombinasyon;
            }
        }
        else
        {
            // Without a design envelope, only laterally loaded piles from the multi-pile solution
            // are used, taking the largest moment.
            CokluCozumSonucu? sonCokluCozum = durum.SonCokluCozum;
            if (sonCokluCozum is { Hesaplandi: true })
            {
                // FirstOrDefault returns null when no pile has lateral load, and then the moment
                // stays zero.
                KazikCozumu? kazikCozumu = (from c in sonCokluCozum.Kaziklar
                                            where c.YanalVar
                                            orderby c.MaksMKnM descending
                                            select c).FirstOrDefault();
                if (kazikCozumu is not null)
                {
                    momentKnM = kazikCozumu.MaksMKnM;
                    if (kazikNo == 0)
                    {
                        kazikNo = kazikCozumu.No;
                    }
                }
            }
        }

        // The hook and quantity calculations use the screen reinforcement, not the applied one.
        KazikTanimi kazik = new()
        {
            Tip = proje.Kazik.Tip,
            CapM = proje.Kazik.CapM,
            UstKotM = proje.Kazik.UstKotM,
            AltKotM = proje.Kazik.AltKotM,
            BetonSinifi = proje.Kazik.BetonSinifi,
            Donati = EkrandakiDonati()
        };
        // The hook check receives the chosen tension, moment, pile number and combination, and the
        // copied pile.
        KancaAcilimSonucu kancaAcilimSonucu = KancaAcilimi.Coz(proje, cekmeKn, momentKnM, kazikNo, kombinasyon, kazik);
        // The public results are null whenever the calculation did not succeed, so callers never
        // see a failed result.
        sonKanca = (kancaAcilimSonucu.Hesaplandi ? kancaAcilimSonucu : null);
        // Header line. A positive pile number is shown with a prefix, otherwise a fallback text;
        // an empty combination also shows the fallback.
        List<string> list = [ahl.akr.te(), $"{ahl.akr.tF()}{((kazikNo > 0) ? (ahl.akr.ga() + kazikNo.ToString()) : ahl.akr.bF())}{ahl.akr.l()}{ahl.akr.ly()}{((kombinasyon.Length > 0) ? kombinasyon : ahl.akr.bF())}{ahl.akr.tf()}{cekmeKn.ToString(ahl.akr.BM())}{ahl.akr.tG()}{momentKnM.ToString(ahl.akr.BM())}{ahl.akr.pK()}"];
        list.AddRange(kancaAcilimSonucu.Notlar);
        // Detail rows appear only when the check calculated and a hook is needed; otherwise only
        // the notes follow the header.
        if (kancaAcilimSonucu is { Hesaplandi: true, KancaGerekli: true })
        {
            list.Add(ahl.akr.bf());
            list.Add(ahl.akr.tg());
            list.Add(ahl.akr.tH());
            // Right-aligned column widths keep the values under the fixed header rows above.
            list.Add($"{ahl.akr.th()}{kancaAcilimSonucu.CubukCapiMm.ToString(ahl.akr.Bq())}{ahl.akr.tI()}{kancaAcilimSonucu.DuzBoyCm.ToString(ahl.akr.BM()),8}{ahl.akr.tI()}{kancaAcilimSonucu.BukumAcisiDerece.ToString(ahl.akr.Bq()),7}{ahl.akr.tI()}{kancaAcilimSonucu.IcBukumCapiMm.ToString(ahl.akr.Bq()),15}{ahl.akr.tI()}{kancaAcilimSonucu.YayBoyuCm.ToString(ahl.akr.BM()),8}{ahl.akr.tI()}{kancaAcilimSonucu.KuyrukCm.ToString(ahl.akr.BM()),11}{ahl.akr.tI()}{kancaAcilimSonucu.AcilimBoyuCm.ToString(ahl.akr.BM()),11}");
            list.Add(ahl.akr.bf());
            list.Add(ahl.akr.ti());
        }

        kancaKutusu.Text = string.Join(Environment.NewLine, list);
        // KazikMetraji.Kur reads the reinforcement from the project, so the screen reinforcement
        // is swapped in for the call. The previous value is restored in the finally block even if
        // Kur throws, so this report never changes the applied reinforcement.
        KazikDonatisi donati = proje.Kazik.Donati;
        proje.Kazik.Donati = kazik.Donati;
        MetrajSonucu metrajSonucu;
        try
        {
            metrajSonucu = KazikMetraji.Kur(proje, kancaAcilimSonucu);
        }
        finally
        {
            proje.Kazik.Donati = donati;
        }

        sonMetraj = (metrajSonucu.Hesaplandi ? metrajSonucu : null);
        // The table rows from KazikMetraji sit between a title and a blank line; the totals line
        // follows.
        List<string> list3 = [ahl.akr.tJ(), .. KazikMetraji.TabloSatirlari(metrajSonucu), ahl.akr.bf()];
        list3.Add($"{ahl.akr.tj()}{metrajSonucu.BetonNetM3.ToString(ahl.akr.tK())}{ahl.akr.tk()}{metrajSonucu.BetonSiparisM3.ToString(ahl.akr.tK())}{ahl.akr.tL()}{ahl.akr.tl()}{metrajSonucu.DelgiM.ToString(ahl.akr.TF())}{ahl.akr.tM()}{metrajSonucu.CelikTeorikKg.ToString(ahl.akr.gn())}{ahl.akr.tm()}{metrajSonucu.CelikSiparisTon.ToString(ahl.akr.tN())}{ahl.akr.tn()}{metrajSonucu.KgCelikM3Beton.ToString(ahl.akr.TF())}{ahl.akr.tO()}");
        // The cost line is added only when the result carries cost values.
        if (metrajSonucu.MaliyetVar)
        {
            list3.Add($"{ahl.akr.to()}{metrajSonucu.CelikMaliyetTl.ToString(ahl.akr.gn())}{ahl.akr.tP()}{metrajSonucu.BetonMaliyetTl.ToString(ahl.akr.gn())}{ahl.akr.tp()}{metrajSonucu.DelgiMaliyetTl.ToString(ahl.akr.gn())}{ahl.akr.tQ()}{metrajSonucu.ToplamMaliyetTl.ToString(ahl.akr.gn())}{ahl.akr.tq()}");
        }

        list3.Add(ahl.akr.bf());
        list3.AddRange(metrajSonucu.Notlar);
        metrajKutusu.Text = string.Join(Environment.NewLine, list3);
        rapor.Add(ahl.akr.bf());
        // Three cases: not calculated gives a fixed text; calculated gives either the hook length
        // or a no-hook text, followed by a pass or fail word.
        string kancaOzeti = ((!kancaAcilimSonucu.Hesaplandi) ? ahl.akr.tr() : ((kancaAcilimSonucu.KancaGerekli ? $"{ahl.akr.ts()}{kancaAcilimSonucu.AcilimBoyuCm.ToString(ahl.akr.BM())}{ahl.akr.Il()}" : ahl.akr.tS()) + (kancaAcilimSonucu.Sagliyor ? ahl.akr.tt() : ahl.akr.tT())));
        string maliyetOzeti = (metrajSonucu.MaliyetVar ? $"{ahl.akr.tV()}{metrajSonucu.ToplamMaliyetTl.ToString(ahl.akr.gn())}{ahl.akr.tq()}" : ahl.akr.tu());
        // A one-line hook and quantity summary is added to the main report just before Hesapla's
        // closing line.
        rapor.Add($"{ahl.akr.tR()}{kancaOzeti}{ahl.akr.BZ()}{ahl.akr.tU()}{metrajSonucu.CelikSiparisTon.ToString(ahl.akr.Bi())}{ahl.akr.iD()}{metrajSonucu.BetonSiparisM3.ToString(ahl.akr.BM())}{ahl.akr.id()}" + maliyetOzeti + ahl.akr.tv());
    }

    /// <summary>
    /// Each condition line is built by OrtakNobet from the pass flag and text, with a fixed label.
    /// </summary>
    private static void KosulSatiri(List<string> satirlar, bool saglandi, string metin)
    {
        satirlar.Add(OrtakNobet.Satir(OrtakNobet.Kosul(saglandi, metin, ahl.akr.tW())));
    }

    /// <summary>
    /// The source is read from the automatic checkbox at call time, so after any tracked edit,
    /// which clears the box, the reinforcement is recorded as manual.
    /// </summary>
    private KazikDonatisi EkrandakiDonati()
    {
        // Builds the reinforcement from the controls. Diameters are parsed with the fixed culture
        // after OrtakDil.Geri, and inner ring values come from fields, not controls.
        return new KazikDonatisi
        {
            Var = true,
            CubukAdedi = (int)cubukAdediKutusu.Value,
            CubukCapiMm = double.Parse(OrtakDil.Geri(cubukCapiKutusu.Text), Kultur),
            FretCapiMm = double.Parse(OrtakDil.Geri(fretCapiKutusu.Text), Kultur),
            FretAraligiCm = (double)fretAraligiKutusu.Value,
            PaspayiCm = (double)paspayiKutusu.Value,
            CelikSinifi = OrtakDil.Geri(celikSinifiKutusu.Text),
            Kaynak = (otomatikKutusu.Checked ? DonatiKaynagi.Otomatik : DonatiKaynagi.Elle),
            IcHalkaAdedi = icHalkaAdedi,
            IcHalkaCapiMm = icHalkaCapiMm,
            IcHalkaBoyuM = icHalkaBoyuM
        };
    }

    /// <summary>
    /// The candidate grid gets seven columns: name, steel area, ratio as a percent, moment
    /// capacity, P-M ratio, shear capacity and shear ratio, all formatted with the fixed culture.
    /// </summary>
    private void AdaylariDoldur(DonatiSecimSonucu secim)
    {
        // Columns are rebuilt on every fill, and sorting is off so candidates keep the order
        // DonatiSecimi returns.
        adayTablosu.Columns.Clear();
        adayTablosu.Rows.Clear();
        (string, string)[] array = new (string, string)[7]
        {
        (ahl.akr.tw(), ahl.akr.tX()),
        (ahl.akr.tx(), ahl.akr.tY()),
        (ahl.akr.ty(), ahl.akr.tZ()),
        (ahl.akr.tz(), ahl.akr.UA()),
        (ahl.akr.Ua(), ahl.akr.UB()),
        (ahl.akr.Ub(), ahl.akr.UC()),
        (ahl.akr.Uc(), ahl.akr.UD())
        };
        foreach (var (text, headerText) in array)
        {
            adayTablosu.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = text,
                HeaderText = headerText,
                SortMode = DataGridViewColumnSortMode.NotSortable
            });
        }

        // An empty candidate list leaves only the column headers.
        foreach (DonatiAdayi item in secim.Adaylar)
        {
            adayTablosu.Rows.Add(item.Ad, item.AsCm2.ToString(ahl.akr.BM(), Kultur), (item.Oran * 100.0).ToString(ahl.akr.av(), Kultur), item.MrKnM.ToString(ahl.akr.BM(), Kultur), item.PmOrani.ToString(ahl.akr.av(), Kultur), item.VrKn.ToString(ahl.akr.BM(), Kultur), item.KesmeOrani.ToString(ahl.akr.av(), Kultur));
        }
    }

    /// <summary>
    /// Each Checked write fires its handler; the explicit call afterwards makes the enabled state
    /// final before Hesapla runs with automatic selection active.
    /// </summary>
    private void OtomatigeDon()
    {
        otomatikKutusu.Checked = true;
        caplariKoruKutusu.Checked = false;
        CapKutulariniAyarla();
        Hesapla(true);
    }

    /// <summary>
    /// Writes the screen reinforcement only when the project has none yet. It returns false if
    /// there is no plan, the bar count is not positive, a placement warning exists, or any step
    /// throws (for example, parsing a diameter).
    /// </summary>
    public bool EkranDonatisiniGerekirseYaz()
    {
        KazikPlanDurumu? kazikPlanDurumu = planDurumu;
        // If the project already has reinforcement, this method never overwrites it.
        if (kazikPlanDurumu is null || kazikPlanDurumu.Proje.Kazik.Donati.Var)
        {
            return false;
        }

        try
        {
            KazikDonatisi kazikDonatisi = EkrandakiDonati();
            // A non-positive bar count or any placement warning stops the write.
            if (kazikDonatisi.CubukAdedi <= 0 || kazikDonatisi.YerlesimUyarisi(kazikPlanDurumu.Proje.Kazik.CapM, 4.0) != null)
            {
                return false;
            }

            // A snapshot of the plan state is taken before the reinforcement is replaced.
            kazikPlanDurumu.AnlikGoruntuAl();
            kazikPlanDurumu.Proje.Kazik.Donati = kazikDonatisi;
            // Handlers run inside the try block, so an exception in a handler also ends in false,
            // after the reinforcement has already been replaced.
            this.DonatiDegisti?.Invoke();
            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Applies the screen reinforcement to the project. A placement warning needs a Yes
    /// confirmation; without a warning it applies directly.
    /// </summary>
    private void Uygula()
    {
        KazikPlanDurumu? kazikPlanDurumu = planDurumu;
        if (kazikPlanDurumu is null)
        {
            return;
        }

        KazikDonatisi kazikDonatisi = EkrandakiDonati();
        // The placement check uses the same pile diameter and argument as Hesapla, so a warning
        // seen in the report also appears here.
        string? text = kazikDonatisi.YerlesimUyarisi(kazikPlanDurumu.Proje.Kazik.CapM, 4.0);
        // The warning text sits between two fixed parts of the message. Closing the box or
        // answering No cancels the apply.
        if (text != null && QuadeLin.Ortak.Mesaj.Goster(this, ahl.akr.Ud() + text + ahl.akr.UE(), ahl.akr.Ue(), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
        {
            return;
        }

        // The snapshot is taken before the change, and listeners are notified only after the new
        // reinforcement is in place.
        kazikPlanDurumu.AnlikGoruntuAl();
        kazikPlanDurumu.Proje.Kazik.Donati = kazikDonatisi;
        this.DonatiDegisti?.Invoke();
        // The status names the applied reinforcement and whether its source was automatic or
        // manual.
        durumEtiketi.Text = ahl.akr.UF() + kazikDonatisi.Ad + ahl.akr.Uf() + ((kazikDonatisi.Kaynak == DonatiKaynagi.Otomatik) ? ahl.akr.Ug() : ahl.akr.UG()) + ahl.akr.UH() + ahl.akr.Uh();
    }

    /// <summary>
    /// Builds both panels and their controls. Values use decimal scale, so 5 with scale 1 means 0.5
    /// as the step for the spacing and cover boxes, and 25 and 75 with scale 1 mean a 2.5 cm
    /// minimum and a 7.5 cm starting cover. Starting values are 16 bars, 10 cm confinement spacing
    /// and 20 cm tie spacing. The automatic checkbox starts checked. Value change tracking is not
    /// wired here; the constructor adds it later.
    /// </summary>
    private void InitializeComponent()
    {
        this.sagPanel = new Panel();
        this.sekmeler = new TabControl();
        this.raporSayfasi = new TabPage();
        this.raporKutusu = new TextBox();
        this.diyagramSayfasi = new TabPage();
        this.diyagramTuvali = new EgriTuvali();
        this.adaySayfasi = new TabPage();
        this.adayTablosu = new DataGridView();
        this.kancaSayfasi = new TabPage();
        this.kancaKutusu = new TextBox();
        this.metrajSayfasi = new TabPage();
        this.metrajKutusu = new TextBox();
        this.talepEtiketi = new Label();
        this.durumEtiketi = new Label();
        this.solPanel = new FlowLayoutPanel();
        this.secimBasligi = new Label();
        this.otomatikSecDugmesi = new Button();
        this.otomatikAciklamasi = new Label();
        this.cubukBasligi = new Label();
        this.cubukCapiSatiri = new FlowLayoutPanel();
        this.cubukCapiEtiketi = new Label();
        this.cubukCapiKutusu = new ComboBox();
        this.cubukAdediSatiri = new FlowLayoutPanel();
        this.cubukAdediEtiketi = new Label();
        this.cubukAdediKutusu = new NumericUpDown();
        this.fretBasligi = new Label();
        this.fretCapiSatiri = new FlowLayoutPanel();
        this.fretCapiEtiketi = new Label();
        this.fretCapiKutusu = new ComboBox();
        this.sarilmaAraligiSatiri = new FlowLayoutPanel();
        this.sarilmaAraligiEtiketi = new Label();
        this.sarilmaAraligiKutusu = new NumericUpDown();
        this.fretAraligiSatiri = new FlowLayoutPanel();
        this.fretAraligiEtiketi = new Label();
        this.fretAraligiKutusu = new NumericUpDown();
        this.fretAciklamasi = new Label();
        this.malzemeBasligi = new Label();
        this.paspayiSatiri = new FlowLayoutPanel();
        this.paspayiEtiketi = new Label();
        this.paspayiKutusu = new NumericUpDown();
        this.celikSatiri = new FlowLayoutPanel();
        this.celikEtiketi = new Label();
        this.celikSinifiKutusu = new ComboBox();
        this.kaynakBasligi = new Label();
        this.otomatikKutusu = new CheckBox();
        this.caplariKoruKutusu = new CheckBox();
        this.otomatigeDonDugmesi = new Button();
        this.kaynakAciklamasi = new Label();
        this.islemBasligi = new Label();
        this.kontrolEtDugmesi = new Button();
        this.uygulaDugmesi = new Button();
        ((System.ComponentModel.ISupportInitialize)this.adayTablosu).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.cubukAdediKutusu).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.sarilmaAraligiKutusu).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.fretAraligiKutusu).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.paspayiKutusu).BeginInit();
        this.sagPanel.SuspendLayout();
        this.sekmeler.SuspendLayout();
        this.raporSayfasi.SuspendLayout();
        this.diyagramSayfasi.SuspendLayout();
        this.adaySayfasi.SuspendLayout();
        this.kancaSayfasi.SuspendLayout();
        this.metrajSayfasi.SuspendLayout();
        this.solPanel.SuspendLayout();
        this.cubukCapiSatiri.SuspendLayout();
        this.cubukAdediSatiri.SuspendLayout();
        this.fretCapiSatiri.SuspendLayout();
        this.sarilmaAraligiSatiri.SuspendLayout();
        this.fretAraligiSatiri.SuspendLayout();
        this.paspayiSatiri.SuspendLayout();
        this.celikSatiri.SuspendLayout();
        this.SuspendLayout();
        this.sagPanel.Controls.Add(this.sekmeler);
        this.sagPanel.Controls.Add(this.talepEtiketi);
        this.sagPanel.Controls.Add(this.durumEtiketi);
        this.sagPanel.Dock = DockStyle.Fill;
        this.sagPanel.BackColor = Color.FromArgb(247, 248, 250);
        this.sagPanel.Size = new Size(870, 700);
        this.sagPanel.Location = new Point(330, 0);
        this.sagPanel.Name = ahl.akr.sa();
        this.sagPanel.TabIndex = 0;
        this.sekmeler.Controls.Add(this.raporSayfasi);
        this.sekmeler.Controls.Add(this.diyagramSayfasi);
        this.sekmeler.Controls.Add(this.adaySayfasi);
        this.sekmeler.Controls.Add(this.kancaSayfasi);
        this.sekmeler.Controls.Add(this.metrajSayfasi);
        this.sekmeler.Dock = DockStyle.Fill;
        this.sekmeler.Font = new Font(ahl.akr.K(), 9f);
        this.sekmeler.Size = new Size(870, 616);
        this.sekmeler.Location = new Point(0, 84);
        this.sekmeler.Name = ahl.akr.UI();
        this.sekmeler.TabIndex = 0;
        this.raporSayfasi.Controls.Add(this.raporKutusu);
        this.raporSayfasi.Text = ahl.akr.tW();
        this.raporSayfasi.BackColor = Color.FromArgb(247, 248, 250);
        this.raporSayfasi.Location = new Point(4, 24);
        this.raporSayfasi.Size = new Size(862, 588);
        this.raporSayfasi.Name = ahl.akr.Ui();
        this.raporSayfasi.TabIndex = 0;
        this.raporKutusu.Location = new Point(0, 0);
        this.raporKutusu.Multiline = true;
        this.raporKutusu.ReadOnly = true;
        this.raporKutusu.Dock = DockStyle.Fill;
        this.raporKutusu.ScrollBars = ScrollBars.Vertical;
        this.raporKutusu.Font = new Font(ahl.akr.HN(), 8.5f);
        this.raporKutusu.BackColor = Color.White;
        this.raporKutusu.Size = new Size(862, 588);
        this.raporKutusu.Name = ahl.akr.sB();
        this.raporKutusu.TabIndex = 0;
        this.diyagramSayfasi.Controls.Add(this.diyagramTuvali);
        this.diyagramSayfasi.Text = ahl.akr.UJ();
        this.diyagramSayfasi.BackColor = Color.FromArgb(247, 248, 250);
        this.diyagramSayfasi.Location = new Point(4, 24);
        this.diyagramSayfasi.Size = new Size(862, 588);
        this.diyagramSayfasi.Name = ahl.akr.Uj();
        this.diyagramSayfasi.TabIndex = 1;
        this.diyagramTuvali.Location = new Point(0, 0);
        this.diyagramTuvali.Dock = DockStyle.Fill;
        this.diyagramTuvali.Size = new Size(862, 588);
        this.diyagramTuvali.Name = ahl.akr.sD();
        this.diyagramTuvali.TabIndex = 0;
        this.adaySayfasi.Controls.Add(this.adayTablosu);
        this.adaySayfasi.Text = ahl.akr.UK();
        this.adaySayfasi.BackColor = Color.FromArgb(247, 248, 250);
        this.adaySayfasi.Location = new Point(4, 24);
        this.adaySayfasi.Size = new Size(862, 588);
        this.adaySayfasi.Name = ahl.akr.Uk();
        this.adaySayfasi.TabIndex = 2;
        this.adayTablosu.Location = new Point(0, 0);
        this.adayTablosu.Dock = DockStyle.Fill;
        this.adayTablosu.AllowUserToAddRows = false;
        this.adayTablosu.RowHeadersVisible = false;
        this.adayTablosu.BackgroundColor = Color.White;
        this.adayTablosu.Font = new Font(ahl.akr.K(), 8.5f);
        this.adayTablosu.ReadOnly = true;
        this.adayTablosu.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        this.adayTablosu.MultiSelect = false;
        this.adayTablosu.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        this.adayTablosu.Size = new Size(862, 588);
        this.adayTablosu.Name = ahl.akr.UL();
        this.adayTablosu.TabIndex = 0;
        this.kancaSayfasi.Controls.Add(this.kancaKutusu);
        this.kancaSayfasi.Text = ahl.akr.Ul();
        this.kancaSayfasi.BackColor = Color.FromArgb(247, 248, 250);
        this.kancaSayfasi.Location = new Point(4, 24);
        this.kancaSayfasi.Size = new Size(862, 588);
        this.kancaSayfasi.Name = ahl.akr.UM();
        this.kancaSayfasi.TabIndex = 3;
        this.kancaKutusu.Location = new Point(0, 0);
        this.kancaKutusu.Multiline = true;
        this.kancaKutusu.ReadOnly = true;
        this.kancaKutusu.Dock = DockStyle.Fill;
        this.kancaKutusu.ScrollBars = ScrollBars.Vertical;
        this.kancaKutusu.Font = new Font(ahl.akr.HN(), 8.5f);
        this.kancaKutusu.BackColor = Color.White;
        this.kancaKutusu.Size = new Size(862, 588);
        this.kancaKutusu.Name = ahl.akr.Um();
        this.kancaKutusu.TabIndex = 0;
        this.metrajSayfasi.Controls.Add(this.metrajKutusu);
        this.metrajSayfasi.Text = ahl.akr.UN();
        this.metrajSayfasi.BackColor = Color.FromArgb(247, 248, 250);
        this.metrajSayfasi.Location = new Point(4, 24);
        this.metrajSayfasi.Size = new Size(862, 588);
        this.metrajSayfasi.Name = ahl.akr.Eu();
        this.metrajSayfasi.TabIndex = 4;
        this.metrajKutusu.Location = new Point(0, 0);
        this.metrajKutusu.Multiline = true;
        this.metrajKutusu.ReadOnly = true;
        this.metrajKutusu.Dock = DockStyle.Fill;
        this.metrajKutusu.ScrollBars = ScrollBars.Both;
        this.metrajKutusu.WordWrap = false;
        this.metrajKutusu.Font = new Font(ahl.akr.HN(), 8.5f);
        this.metrajKutusu.BackColor = Color.White;
        this.metrajKutusu.Size = new Size(862, 588);
        this.metrajKutusu.Name = ahl.akr.Un();
        this.metrajKutusu.TabIndex = 0;
        this.talepEtiketi.Location = new Point(0, 0);
        this.talepEtiketi.Dock = DockStyle.Top;
        this.talepEtiketi.Size = new Size(870, 40);
        this.talepEtiketi.BackColor = Color.FromArgb(226, 236, 246);
        this.talepEtiketi.ForeColor = Color.FromArgb(28, 86, 148);
        this.talepEtiketi.Font = new Font(ahl.akr.K(), 9f);
        this.talepEtiketi.TextAlign = ContentAlignment.MiddleLeft;
        this.talepEtiketi.Padding = new Padding(10, 2, 6, 2);
        this.talepEtiketi.Text = ahl.akr.UO();
        this.talepEtiketi.Name = ahl.akr.Uo();
        this.talepEtiketi.TabIndex = 1;
        this.durumEtiketi.Location = new Point(0, 0);
        this.durumEtiketi.Dock = DockStyle.Top;
        this.durumEtiketi.Size = new Size(870, 44);
        this.durumEtiketi.BackColor = Color.White;
        this.durumEtiketi.ForeColor = Color.FromArgb(28, 86, 148);
        this.durumEtiketi.Font = new Font(ahl.akr.fS(), 10f);
        this.durumEtiketi.TextAlign = ContentAlignment.MiddleLeft;
        this.durumEtiketi.Padding = new Padding(10, 2, 6, 2);
        this.durumEtiketi.Text = ahl.akr.UP();
        this.durumEtiketi.Name = ahl.akr.sC();
        this.durumEtiketi.TabIndex = 2;
        this.solPanel.Controls.Add(this.secimBasligi);
        this.solPanel.Controls.Add(this.otomatikSecDugmesi);
        this.solPanel.Controls.Add(this.otomatikAciklamasi);
        this.solPanel.Controls.Add(this.cubukBasligi);
        this.solPanel.Controls.Add(this.cubukCapiSatiri);
        this.solPanel.Controls.Add(this.cubukAdediSatiri);
        this.solPanel.Controls.Add(this.fretBasligi);
        this.solPanel.Controls.Add(this.fretCapiSatiri);
        this.solPanel.Controls.Add(this.sarilmaAraligiSatiri);
        this.solPanel.Controls.Add(this.fretAraligiSatiri);
        this.solPanel.Controls.Add(this.fretAciklamasi);
        this.solPanel.Controls.Add(this.malzemeBasligi);
        this.solPanel.Controls.Add(this.paspayiSatiri);
        this.solPanel.Controls.Add(this.celikSatiri);
        this.solPanel.Controls.Add(this.kaynakBasligi);
        this.solPanel.Controls.Add(this.otomatikKutusu);
        this.solPanel.Controls.Add(this.caplariKoruKutusu);
        this.solPanel.Controls.Add(this.otomatigeDonDugmesi);
        this.solPanel.Controls.Add(this.kaynakAciklamasi);
        this.solPanel.Controls.Add(this.islemBasligi);
        this.solPanel.Controls.Add(this.kontrolEtDugmesi);
        this.solPanel.Controls.Add(this.uygulaDugmesi);
        this.solPanel.Location = new Point(0, 0);
        this.solPanel.Dock = DockStyle.Left;
        this.solPanel.Size = new Size(330, 700);
        this.solPanel.FlowDirection = FlowDirection.TopDown;
        this.solPanel.WrapContents = false;
        this.solPanel.AutoScroll = true;
        this.solPanel.BackColor = Color.White;
        this.solPanel.Padding = new Padding(10);
        this.solPanel.Name = ahl.akr.RC();
        this.solPanel.TabIndex = 1;
        this.secimBasligi.Location = new Point(0, 0);
        this.secimBasligi.Text = ahl.akr.Up();
        this.secimBasligi.Font = new Font(ahl.akr.fS(), 10f);
        this.secimBasligi.ForeColor = Color.FromArgb(28, 86, 148);
        this.secimBasligi.AutoSize = true;
        this.secimBasligi.Margin = new Padding(0, 8, 0, 4);
        this.secimBasligi.Size = new Size(100, 23);
        this.secimBasligi.Name = ahl.akr.UQ();
        this.secimBasligi.TabIndex = 0;
        this.otomatikSecDugmesi.Location = new Point(0, 0);
        this.otomatikSecDugmesi.Text = ahl.akr.Uq();
        this.otomatikSecDugmesi.Size = new Size(300, 28);
        this.otomatikSecDugmesi.FlatStyle = FlatStyle.Flat;
        this.otomatikSecDugmesi.BackColor = Color.FromArgb(28, 86, 148);
        this.otomatikSecDugmesi.ForeColor = Color.White;
        this.otomatikSecDugmesi.Font = new Font(ahl.akr.fS(), 9f);
        this.otomatikSecDugmesi.Margin = new Padding(0, 2, 0, 2);
        this.otomatikSecDugmesi.UseVisualStyleBackColor = false;
        this.otomatikSecDugmesi.FlatAppearance.BorderColor = Color.FromArgb(28, 86, 148);
        this.otomatikSecDugmesi.FlatAppearance.MouseOverBackColor = Color.FromArgb(38, 106, 176);
        this.otomatikSecDugmesi.Click += this.OtomatikSecDugmesi_Click;
        this.otomatikSecDugmesi.Name = ahl.akr.UR();
        this.otomatikSecDugmesi.TabIndex = 1;
        this.otomatikAciklamasi.Location = new Point(0, 0);
        this.otomatikAciklamasi.Text = ahl.akr.Ur();
        this.otomatikAciklamasi.Font = new Font(ahl.akr.K(), 8.25f);
        this.otomatikAciklamasi.ForeColor = Color.FromArgb(118, 126, 136);
        this.otomatikAciklamasi.AutoSize = false;
        this.otomatikAciklamasi.Size = new Size(100, 32);
        this.otomatikAciklamasi.Dock = DockStyle.Top;
        this.otomatikAciklamasi.Margin = new Padding(0, 0, 0, 6);
        this.otomatikAciklamasi.Name = ahl.akr.bL();
        this.otomatikAciklamasi.TabIndex = 2;
        this.cubukBasligi.Location = new Point(0, 0);
        this.cubukBasligi.Text = ahl.akr.US();
        this.cubukBasligi.Font = new Font(ahl.akr.fS(), 10f);
        this.cubukBasligi.ForeColor = Color.FromArgb(28, 86, 148);
        this.cubukBasligi.AutoSize = true;
        this.cubukBasligi.Margin = new Padding(0, 8, 0, 4);
        this.cubukBasligi.Size = new Size(100, 23);
        this.cubukBasligi.Name = ahl.akr.Us();
        this.cubukBasligi.TabIndex = 3;
        this.cubukCapiSatiri.Controls.Add(this.cubukCapiEtiketi);
        this.cubukCapiSatiri.Controls.Add(this.cubukCapiKutusu);
        this.cubukCapiSatiri.Location = new Point(0, 0);
        this.cubukCapiSatiri.AutoSize = true;
        this.cubukCapiSatiri.WrapContents = false;
        this.cubukCapiSatiri.Margin = new Padding(0);
        this.cubukCapiSatiri.Size = new Size(200, 100);
        this.cubukCapiSatiri.Name = ahl.akr.UT();
        this.cubukCapiSatiri.TabIndex = 4;
        this.cubukCapiEtiketi.Location = new Point(0, 0);
        this.cubukCapiEtiketi.Text = ahl.akr.Ut();
        this.cubukCapiEtiketi.Size = new Size(130, 24);
        this.cubukCapiEtiketi.Font = new Font(ahl.akr.K(), 9f);
        this.cubukCapiEtiketi.ForeColor = Color.FromArgb(32, 36, 42);
        this.cubukCapiEtiketi.TextAlign = ContentAlignment.MiddleLeft;
        this.cubukCapiEtiketi.Margin = new Padding(0, 4, 4, 0);
        this.cubukCapiEtiketi.Name = ahl.akr.UU();
        this.cubukCapiEtiketi.TabIndex = 0;
        this.cubukCapiKutusu.Location = new Point(0, 0);
        this.cubukCapiKutusu.Size = new Size(90, 23);
        this.cubukCapiKutusu.Font = new Font(ahl.akr.K(), 9f);
        this.cubukCapiKutusu.DropDownStyle = ComboBoxStyle.DropDownList;
        this.cubukCapiKutusu.Items.AddRange(new object[8] { ahl.akr.Uu(), ahl.akr.UV(), ahl.akr.Uv(), ahl.akr.UW(), ahl.akr.Uw(), ahl.akr.UX(), ahl.akr.Ux(), ahl.akr.UY() });
        this.cubukCapiKutusu.Name = ahl.akr.Uy();
        this.cubukCapiKutusu.TabIndex = 1;
        this.cubukAdediSatiri.Controls.Add(this.cubukAdediEtiketi);
        this.cubukAdediSatiri.Controls.Add(this.cubukAdediKutusu);
        this.cubukAdediSatiri.Location = new Point(0, 0);
        this.cubukAdediSatiri.AutoSize = true;
        this.cubukAdediSatiri.WrapContents = false;
        this.cubukAdediSatiri.Margin = new Padding(0);
        this.cubukAdediSatiri.Size = new Size(200, 100);
        this.cubukAdediSatiri.Name = ahl.akr.UZ();
        this.cubukAdediSatiri.TabIndex = 5;
        this.cubukAdediEtiketi.Location = new Point(0, 0);
        this.cubukAdediEtiketi.Text = ahl.akr.Uz();
        this.cubukAdediEtiketi.Size = new Size(130, 24);
        this.cubukAdediEtiketi.Font = new Font(ahl.akr.K(), 9f);
        this.cubukAdediEtiketi.ForeColor = Color.FromArgb(32, 36, 42);
        this.cubukAdediEtiketi.TextAlign = ContentAlignment.MiddleLeft;
        this.cubukAdediEtiketi.Margin = new Padding(0, 4, 4, 0);
        this.cubukAdediEtiketi.Name = ahl.akr.uA();
        this.cubukAdediEtiketi.TabIndex = 0;
        this.cubukAdediKutusu.Location = new Point(0, 0);
        this.cubukAdediKutusu.DecimalPlaces = 0;
        this.cubukAdediKutusu.Increment = new decimal(new int[4] { 1, 0, 0, 0 });
        this.cubukAdediKutusu.Maximum = new decimal(new int[4] { 80, 0, 0, 0 });
        this.cubukAdediKutusu.Minimum = new decimal(new int[4] { 4, 0, 0, 0 });
        this.cubukAdediKutusu.Size = new Size(90, 23);
        this.cubukAdediKutusu.Font = new Font(ahl.akr.K(), 9f);
        this.cubukAdediKutusu.Margin = new Padding(0, 2, 0, 2);
        this.cubukAdediKutusu.Value = new decimal(new int[4] { 16, 0, 0, 0 });
        this.cubukAdediKutusu.Enter += this.SayiKutusu_Enter;
        this.cubukAdediKutusu.Click += this.SayiKutusu_Click;
        this.cubukAdediKutusu.Name = ahl.akr.ua();
        this.cubukAdediKutusu.TabIndex = 1;
        this.fretBasligi.Location = new Point(0, 0);
        this.fretBasligi.Text = ahl.akr.uB();
        this.fretBasligi.Font = new Font(ahl.akr.fS(), 10f);
        this.fretBasligi.ForeColor = Color.FromArgb(28, 86, 148);
        this.fretBasligi.AutoSize = true;
        this.fretBasligi.Margin = new Padding(0, 8, 0, 4);
        this.fretBasligi.Size = new Size(100, 23);
        this.fretBasligi.Name = ahl.akr.ub();
        this.fretBasligi.TabIndex = 6;
        this.fretCapiSatiri.Controls.Add(this.fretCapiEtiketi);
        this.fretCapiSatiri.Controls.Add(this.fretCapiKutusu);
        this.fretCapiSatiri.Location = new Point(0, 0);
        this.fretCapiSatiri.AutoSize = true;
        this.fretCapiSatiri.WrapContents = false;
        this.fretCapiSatiri.Margin = new Padding(0);
        this.fretCapiSatiri.Size = new Size(200, 100);
        this.fretCapiSatiri.Name = ahl.akr.uC();
        this.fretCapiSatiri.TabIndex = 7;
        this.fretCapiEtiketi.Location = new Point(0, 0);
        this.fretCapiEtiketi.Text = ahl.akr.uc();
        this.fretCapiEtiketi.Size = new Size(130, 24);
        this.fretCapiEtiketi.Font = new Font(ahl.akr.K(), 9f);
        this.fretCapiEtiketi.ForeColor = Color.FromArgb(32, 36, 42);
        this.fretCapiEtiketi.TextAlign = ContentAlignment.MiddleLeft;
        this.fretCapiEtiketi.Margin = new Padding(0, 4, 4, 0);
        this.fretCapiEtiketi.Name = ahl.akr.uD();
        this.fretCapiEtiketi.TabIndex = 0;
        this.fretCapiKutusu.Location = new Point(0, 0);
        this.fretCapiKutusu.Size = new Size(90, 23);
        this.fretCapiKutusu.Font = new Font(ahl.akr.K(), 9f);
        this.fretCapiKutusu.DropDownStyle = ComboBoxStyle.DropDownList;
        this.fretCapiKutusu.Items.AddRange(new object[5] { ahl.akr.ud(), ahl.akr.uE(), ahl.akr.ue(), ahl.akr.Uu(), ahl.akr.UV() });
        this.fretCapiKutusu.Name = ahl.akr.uF();
        this.fretCapiKutusu.TabIndex = 1;
        this.sarilmaAraligiSatiri.Controls.Add(this.sarilmaAraligiEtiketi);
        this.sarilmaAraligiSatiri.Controls.Add(this.sarilmaAraligiKutusu);
        this.sarilmaAraligiSatiri.Location = new Point(0, 0);
        this.sarilmaAraligiSatiri.AutoSize = true;
        this.sarilmaAraligiSatiri.WrapContents = false;
        this.sarilmaAraligiSatiri.Margin = new Padding(0);
        this.sarilmaAraligiSatiri.Size = new Size(200, 100);
        this.sarilmaAraligiSatiri.Name = ahl.akr.uf();
        this.sarilmaAraligiSatiri.TabIndex = 8;
        this.sarilmaAraligiEtiketi.Location = new Point(0, 0);
        this.sarilmaAraligiEtiketi.Text = ahl.akr.uG();
        this.sarilmaAraligiEtiketi.Size = new Size(130, 24);
        this.sarilmaAraligiEtiketi.Font = new Font(ahl.akr.K(), 9f);
        this.sarilmaAraligiEtiketi.ForeColor = Color.FromArgb(32, 36, 42);
        this.sarilmaAraligiEtiketi.TextAlign = ContentAlignment.MiddleLeft;
        this.sarilmaAraligiEtiketi.Margin = new Padding(0, 4, 4, 0);
        this.sarilmaAraligiEtiketi.Name = ahl.akr.ug();
        this.sarilmaAraligiEtiketi.TabIndex = 0;
        this.sarilmaAraligiKutusu.Location = new Point(0, 0);
        this.sarilmaAraligiKutusu.DecimalPlaces = 1;
        this.sarilmaAraligiKutusu.Increment = new decimal(new int[4] { 5, 0, 0, 65536 });
        this.sarilmaAraligiKutusu.Maximum = new decimal(new int[4] { 30, 0, 0, 0 });
        this.sarilmaAraligiKutusu.Minimum = new decimal(new int[4] { 5, 0, 0, 0 });
        this.sarilmaAraligiKutusu.Size = new Size(90, 23);
        this.sarilmaAraligiKutusu.Font = new Font(ahl.akr.K(), 9f);
        this.sarilmaAraligiKutusu.Margin = new Padding(0, 2, 0, 2);
        this.sarilmaAraligiKutusu.Value = new decimal(new int[4] { 10, 0, 0, 0 });
        this.sarilmaAraligiKutusu.Enter += this.SayiKutusu_Enter;
        this.sarilmaAraligiKutusu.Click += this.SayiKutusu_Click;
        this.sarilmaAraligiKutusu.Name = ahl.akr.uH();
        this.sarilmaAraligiKutusu.TabIndex = 1;
        this.fretAraligiSatiri.Controls.Add(this.fretAraligiEtiketi);
        this.fretAraligiSatiri.Controls.Add(this.fretAraligiKutusu);
        this.fretAraligiSatiri.Location = new Point(0, 0);
        this.fretAraligiSatiri.AutoSize = true;
        this.fretAraligiSatiri.WrapContents = false;
        this.fretAraligiSatiri.Margin = new Padding(0);
        this.fretAraligiSatiri.Size = new Size(200, 100);
        this.fretAraligiSatiri.Name = ahl.akr.uh();
        this.fretAraligiSatiri.TabIndex = 9;
        this.fretAraligiEtiketi.Location = new Point(0, 0);
        this.fretAraligiEtiketi.Text = ahl.akr.uI();
        this.fretAraligiEtiketi.Size = new Size(130, 24);
        this.fretAraligiEtiketi.Font = new Font(ahl.akr.K(), 9f);
        this.fretAraligiEtiketi.ForeColor = Color.FromArgb(32, 36, 42);
        this.fretAraligiEtiketi.TextAlign = ContentAlignment.MiddleLeft;
        this.fretAraligiEtiketi.Margin = new Padding(0, 4, 4, 0);
        this.fretAraligiEtiketi.Name = ahl.akr.ui();
        this.fretAraligiEtiketi.TabIndex = 0;
        this.fretAraligiKutusu.Location = new Point(0, 0);
        this.fretAraligiKutusu.DecimalPlaces = 1;
        this.fretAraligiKutusu.Increment = new decimal(new int[4] { 5, 0, 0, 65536 });
        this.fretAraligiKutusu.Maximum = new decimal(new int[4] { 30, 0, 0, 0 });
        this.fretAraligiKutusu.Minimum = new decimal(new int[4] { 5, 0, 0, 0 });
        this.fretAraligiKutusu.Size = new Size(90, 23);
        this.fretAraligiKutusu.Font = new Font(ahl.akr.K(), 9f);
        this.fretAraligiKutusu.Margin = new Padding(0, 2, 0, 2);
        this.fretAraligiKutusu.Value = new decimal(new int[4] { 20, 0, 0, 0 });
        this.fretAraligiKutusu.Enter += this.SayiKutusu_Enter;
        this.fretAraligiKutusu.Click += this.SayiKutusu_Click;
        this.fretAraligiKutusu.Name = ahl.akr.uJ();
        this.fretAraligiKutusu.TabIndex = 1;
        this.fretAciklamasi.Location = new Point(0, 0);
        this.fretAciklamasi.Text = ahl.akr.uj();
        this.fretAciklamasi.Font = new Font(ahl.akr.K(), 8.25f);
        this.fretAciklamasi.ForeColor = Color.FromArgb(118, 126, 136);
        this.fretAciklamasi.AutoSize = false;
        this.fretAciklamasi.Size = new Size(100, 32);
        this.fretAciklamasi.Dock = DockStyle.Top;
        this.fretAciklamasi.Margin = new Padding(0, 0, 0, 6);
        this.fretAciklamasi.Name = ahl.akr.CO();
        this.fretAciklamasi.TabIndex = 10;
        this.malzemeBasligi.Location = new Point(0, 0);
        this.malzemeBasligi.Text = ahl.akr.uK();
        this.malzemeBasligi.Font = new Font(ahl.akr.fS(), 10f);
        this.malzemeBasligi.ForeColor = Color.FromArgb(28, 86, 148);
        this.malzemeBasligi.AutoSize = true;
        this.malzemeBasligi.Margin = new Padding(0, 8, 0, 4);
        this.malzemeBasligi.Size = new Size(100, 23);
        this.malzemeBasligi.Name = ahl.akr.uk();
        this.malzemeBasligi.TabIndex = 11;
        this.paspayiSatiri.Controls.Add(this.paspayiEtiketi);
        this.paspayiSatiri.Controls.Add(this.paspayiKutusu);
        this.paspayiSatiri.Location = new Point(0, 0);
        this.paspayiSatiri.AutoSize = true;
        this.paspayiSatiri.WrapContents = false;
        this.paspayiSatiri.Margin = new Padding(0);
        this.paspayiSatiri.Size = new Size(200, 100);
        this.paspayiSatiri.Name = ahl.akr.dn();
        this.paspayiSatiri.TabIndex = 12;
        this.paspayiEtiketi.Location = new Point(0, 0);
        this.paspayiEtiketi.Text = ahl.akr.uL();
        this.paspayiEtiketi.Size = new Size(130, 24);
        this.paspayiEtiketi.Font = new Font(ahl.akr.K(), 9f);
        this.paspayiEtiketi.ForeColor = Color.FromArgb(32, 36, 42);
        this.paspayiEtiketi.TextAlign = ContentAlignment.MiddleLeft;
        this.paspayiEtiketi.Margin = new Padding(0, 4, 4, 0);
        this.paspayiEtiketi.Name = ahl.akr.@do();
        this.paspayiEtiketi.TabIndex = 0;
        this.paspayiKutusu.Location = new Point(0, 0);
        this.paspayiKutusu.DecimalPlaces = 1;
        this.paspayiKutusu.Increment = new decimal(new int[4] { 5, 0, 0, 65536 });
        this.paspayiKutusu.Maximum = new decimal(new int[4] { 15, 0, 0, 0 });
        this.paspayiKutusu.Minimum = new decimal(new int[4] { 25, 0, 0, 65536 });
        this.paspayiKutusu.Size = new Size(90, 23);
        this.paspayiKutusu.Font = new Font(ahl.akr.K(), 9f);
        this.paspayiKutusu.Margin = new Padding(0, 2, 0, 2);
        this.paspayiKutusu.Value = new decimal(new int[4] { 75, 0, 0, 65536 });
        this.paspayiKutusu.Enter += this.SayiKutusu_Enter;
        this.paspayiKutusu.Click += this.SayiKutusu_Click;
        this.paspayiKutusu.Name = ahl.akr.dP();
        this.paspayiKutusu.TabIndex = 1;
        this.celikSatiri.Controls.Add(this.celikEtiketi);
        this.celikSatiri.Controls.Add(this.celikSinifiKutusu);
        this.celikSatiri.Location = new Point(0, 0);
        this.celikSatiri.AutoSize = true;
        this.celikSatiri.WrapContents = false;
        this.celikSatiri.Margin = new Padding(0);
        this.celikSatiri.Size = new Size(200, 100);
        this.celikSatiri.Name = ahl.akr.ul();
        this.celikSatiri.TabIndex = 13;
        this.celikEtiketi.Location = new Point(0, 0);
        this.celikEtiketi.Text = ahl.akr.uM();
        this.celikEtiketi.Size = new Size(130, 24);
        this.celikEtiketi.Font = new Font(ahl.akr.K(), 9f);
        this.celikEtiketi.ForeColor = Color.FromArgb(32, 36, 42);
        this.celikEtiketi.TextAlign = ContentAlignment.MiddleLeft;
        this.celikEtiketi.Margin = new Padding(0, 4, 4, 0);
        this.celikEtiketi.Name = ahl.akr.um();
        this.celikEtiketi.TabIndex = 0;
        this.celikSinifiKutusu.Location = new Point(0, 0);
        this.celikSinifiKutusu.Size = new Size(90, 23);
        this.celikSinifiKutusu.Font = new Font(ahl.akr.K(), 9f);
        this.celikSinifiKutusu.DropDownStyle = ComboBoxStyle.DropDownList;
        this.celikSinifiKutusu.Items.AddRange(new object[2] { ahl.akr.sX(), ahl.akr.sw() });
        this.celikSinifiKutusu.Name = ahl.akr.uN();
        this.celikSinifiKutusu.TabIndex = 1;
        this.kaynakBasligi.Location = new Point(0, 0);
        this.kaynakBasligi.Text = ahl.akr.un();
        this.kaynakBasligi.Font = new Font(ahl.akr.fS(), 10f);
        this.kaynakBasligi.ForeColor = Color.FromArgb(28, 86, 148);
        this.kaynakBasligi.AutoSize = true;
        this.kaynakBasligi.Margin = new Padding(0, 8, 0, 4);
        this.kaynakBasligi.Size = new Size(100, 23);
        this.kaynakBasligi.Name = ahl.akr.uO();
        this.kaynakBasligi.TabIndex = 14;
        this.otomatikKutusu.Location = new Point(0, 0);
        this.otomatikKutusu.Text = ahl.akr.uo();
        this.otomatikKutusu.Checked = true;
        this.otomatikKutusu.AutoSize = true;
        this.otomatikKutusu.Font = new Font(ahl.akr.K(), 9f);
        this.otomatikKutusu.CheckedChanged += this.OtomatikKutusu_CheckedChanged;
        this.otomatikKutusu.Size = new Size(104, 24);
        this.otomatikKutusu.Name = ahl.akr.uP();
        this.otomatikKutusu.TabIndex = 15;
        this.caplariKoruKutusu.Location = new Point(0, 0);
        this.caplariKoruKutusu.Text = ahl.akr.up();
        this.caplariKoruKutusu.AutoSize = true;
        this.caplariKoruKutusu.Font = new Font(ahl.akr.K(), 9f);
        this.caplariKoruKutusu.CheckedChanged += this.CaplariKoruKutusu_CheckedChanged;
        this.caplariKoruKutusu.Size = new Size(104, 24);
        this.caplariKoruKutusu.Name = ahl.akr.uQ();
        this.caplariKoruKutusu.TabIndex = 16;
        this.otomatigeDonDugmesi.Location = new Point(0, 0);
        this.otomatigeDonDugmesi.Text = ahl.akr.uq();
        this.otomatigeDonDugmesi.Size = new Size(300, 28);
        this.otomatigeDonDugmesi.FlatStyle = FlatStyle.Flat;
        this.otomatigeDonDugmesi.BackColor = Color.White;
        this.otomatigeDonDugmesi.ForeColor = Color.FromArgb(32, 36, 42);
        this.otomatigeDonDugmesi.Font = new Font(ahl.akr.K(), 9f);
        this.otomatigeDonDugmesi.Margin = new Padding(0, 2, 0, 2);
        this.otomatigeDonDugmesi.UseVisualStyleBackColor = false;
        this.otomatigeDonDugmesi.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
        this.otomatigeDonDugmesi.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
        this.otomatigeDonDugmesi.Click += this.OtomatigeDonDugmesi_Click;
        this.otomatigeDonDugmesi.Name = ahl.akr.uR();
        this.otomatigeDonDugmesi.TabIndex = 17;
        this.kaynakAciklamasi.Location = new Point(0, 0);
        this.kaynakAciklamasi.Text = ahl.akr.ur();
        this.kaynakAciklamasi.Font = new Font(ahl.akr.K(), 8.25f);
        this.kaynakAciklamasi.ForeColor = Color.FromArgb(118, 126, 136);
        this.kaynakAciklamasi.AutoSize = false;
        this.kaynakAciklamasi.Size = new Size(100, 32);
        this.kaynakAciklamasi.Dock = DockStyle.Top;
        this.kaynakAciklamasi.Margin = new Padding(0, 0, 0, 6);
        this.kaynakAciklamasi.Name = ahl.akr.CY();
        this.kaynakAciklamasi.TabIndex = 18;
        this.islemBasligi.Location = new Point(0, 0);
        this.islemBasligi.Text = ahl.akr.uS();
        this.islemBasligi.Font = new Font(ahl.akr.fS(), 10f);
        this.islemBasligi.ForeColor = Color.FromArgb(28, 86, 148);
        this.islemBasligi.AutoSize = true;
        this.islemBasligi.Margin = new Padding(0, 8, 0, 4);
        this.islemBasligi.Size = new Size(100, 23);
        this.islemBasligi.Name = ahl.akr.us();
        this.islemBasligi.TabIndex = 19;
        this.kontrolEtDugmesi.Location = new Point(0, 0);
        this.kontrolEtDugmesi.Text = ahl.akr.uT();
        this.kontrolEtDugmesi.Size = new Size(300, 28);
        this.kontrolEtDugmesi.FlatStyle = FlatStyle.Flat;
        this.kontrolEtDugmesi.BackColor = Color.White;
        this.kontrolEtDugmesi.ForeColor = Color.FromArgb(32, 36, 42);
        this.kontrolEtDugmesi.Font = new Font(ahl.akr.K(), 9f);
        this.kontrolEtDugmesi.Margin = new Padding(0, 2, 0, 2);
        this.kontrolEtDugmesi.UseVisualStyleBackColor = false;
        this.kontrolEtDugmesi.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
        this.kontrolEtDugmesi.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
        this.kontrolEtDugmesi.Click += this.KontrolEtDugmesi_Click;
        this.kontrolEtDugmesi.Name = ahl.akr.ut();
        this.kontrolEtDugmesi.TabIndex = 20;
        this.uygulaDugmesi.Location = new Point(0, 0);
        this.uygulaDugmesi.Text = ahl.akr.uU();
        this.uygulaDugmesi.Size = new Size(300, 28);
        this.uygulaDugmesi.FlatStyle = FlatStyle.Flat;
        this.uygulaDugmesi.BackColor = Color.White;
        this.uygulaDugmesi.ForeColor = Color.FromArgb(32, 36, 42);
        this.uygulaDugmesi.Font = new Font(ahl.akr.K(), 9f);
        this.uygulaDugmesi.Margin = new Padding(0, 2, 0, 2);
        this.uygulaDugmesi.UseVisualStyleBackColor = false;
        this.uygulaDugmesi.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
        this.uygulaDugmesi.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
        this.uygulaDugmesi.Click += this.UygulaDugmesi_Click;
        this.uygulaDugmesi.Name = ahl.akr.uu();
        this.uygulaDugmesi.TabIndex = 21;
        this.Dock = DockStyle.Fill;
        this.BackColor = Color.FromArgb(247, 248, 250);
        base.Size = new Size(1200, 700);
        base.Controls.Add(this.sagPanel);
        base.Controls.Add(this.solPanel);
        base.Name = ahl.akr.uV();
        ((System.ComponentModel.ISupportInitialize)this.paspayiKutusu).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.fretAraligiKutusu).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.sarilmaAraligiKutusu).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.cubukAdediKutusu).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.adayTablosu).EndInit();
        this.raporSayfasi.ResumeLayout(false);
        this.raporSayfasi.PerformLayout();
        this.diyagramSayfasi.ResumeLayout(false);
        this.diyagramSayfasi.PerformLayout();
        this.adaySayfasi.ResumeLayout(false);
        this.adaySayfasi.PerformLayout();
        this.kancaSayfasi.ResumeLayout(false);
        this.kancaSayfasi.PerformLayout();
        this.metrajSayfasi.ResumeLayout(false);
        this.metrajSayfasi.PerformLayout();
        this.sekmeler.ResumeLayout(false);
        this.cubukCapiSatiri.ResumeLayout(false);
        this.cubukCapiSatiri.PerformLayout();
        this.cubukAdediSatiri.ResumeLayout(false);
        this.cubukAdediSatiri.PerformLayout();
        this.fretCapiSatiri.ResumeLayout(false);
        this.fretCapiSatiri.PerformLayout();
        this.sarilmaAraligiSatiri.ResumeLayout(false);
        this.sarilmaAraligiSatiri.PerformLayout();
        this.fretAraligiSatiri.ResumeLayout(false);
        this.fretAraligiSatiri.PerformLayout();
        this.paspayiSatiri.ResumeLayout(false);
        this.paspayiSatiri.PerformLayout();
        this.celikSatiri.ResumeLayout(false);
        this.celikSatiri.PerformLayout();
        this.sagPanel.ResumeLayout(false);
        this.sagPanel.PerformLayout();
        this.solPanel.ResumeLayout(false);
        this.solPanel.PerformLayout();
        base.ResumeLayout(false);
        base.PerformLayout();
    }
}
