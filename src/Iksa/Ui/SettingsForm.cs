/*
 * Loads the saved global settings into a tabbed WinForms settings dialog and adds some controls,
 * combo items, numeric ranges, enable rules and event handlers in code. The constructor runs in a
 * fixed order. InitializeComponent comes first, before any step that reads the control fields.
 * OlcuDonusumunuKur and AnkrajDeneyProgramiKur then add the notes, ranges and handlers, and after
 * that every control takes its value from one GlobalSettings.Load result, most of them clamped to
 * the range the control accepts. AnkrajDeneyProgramiOzetiniCiz turns the anchor test choices into
 * a readable summary, and DilSecimi reads the language radio buttons back as an ArayuzDili.
 */
using Iksa.Core.Services;
using QuadeLin.Ortak;

namespace Iksa.Ui;

public sealed partial class SettingsForm : Form
{
    private const string KazikSekmeAdi = "Kazik";
    private const string DiyaframSekmeAdi = "Diyafram";
    private const string KirisSekmeAdi = "Kiris";
    /// <summary>
    /// Bounds the width of the ρ note in OlcuDonusumunuKur: its maximum width is this value minus
    /// the note's left edge, but never less than 200.
    /// </summary>
    private const int FormGenisligi = 1180;
    /// <summary>
    /// Set once, at the end of the constructor, to the program language read from the saved
    /// settings.
    /// </summary>
    private readonly ProgramDili acilisProgramDili;
    /// <summary>
    /// Set once in the constructor from DilSecimi, right after the language radio buttons are set
    /// from the saved settings and before DilUygulayici.Uygula runs.
    /// </summary>
    private readonly ArayuzDili acilisArayuzDili;

    private System.ComponentModel.IContainer? components;
    /// <summary>
    /// The control fields are declared non-nullable with a null-forgiving initializer, so they hold
    /// no control until the constructor's InitializeComponent call; nothing here may read them
    /// before that call.
    /// </summary>
    private TabControl tabAyarlar = null!;
    private TabPage tabAnkraj = null!;
    private TabPage tabPayanda = null!;
    private TabPage tabGenel = null!;
    private TabPage tabTablolar = null!;
    private Label lblAnkrajBaslik = null!;
    private Label lblSafety = null!;
    private NumericUpDown numSafety = null!;
    private Label lblPullout = null!;
    private NumericUpDown numPullout = null!;
    private Label lblStrandBond = null!;
    private NumericUpDown numStrandBond = null!;
    private Label lblHeadBear = null!;
    private NumericUpDown numHeadBear = null!;
    private Label lblStrutBuck = null!;
    private Label lblKaliciIksa = null!;
    private NumericUpDown numKaliciIksa = null!;
    private NumericUpDown numStrutBuck = null!;
    private Label lblRatio = null!;
    private NumericUpDown numRatio = null!;
    private Label lblSeismicMul = null!;
    private NumericUpDown numSeismicMul = null!;
    private Button btnKaydet = null!;
    private Button btnIptal = null!;
    private Label lblAciklama = null!;
    private TabControl tabElemanlar = null!;
    private TabPage tabKazik = null!;
    private TabPage tabDiyafram = null!;
    private TabPage tabKiris = null!;
    private DataGridView gridKazik = null!;
    private DataGridView gridDiyafram = null!;
    private DataGridView gridKiris = null!;
    private Label lblTablolarAciklama = null!;
    private CheckBox chkOuSurchargeDefault = null!;
    private CheckBox chkAutoAnalyze = null!;
    private Label lblEtriyeBaslik = null!;
    private Label lblCiftDusey = null!;
    private ComboBox cmbCiftDusey = null!;
    private Label lblCiftYatay = null!;
    private ComboBox cmbCiftYatay = null!;
    private Label lblEtriyePay = null!;
    private Label lblEtriyePayBirim = null!;
    private NumericUpDown numEtriyePay = null!;
    private Label lblZRotLf = null!;
    private NumericUpDown numZRotLf = null!;
    private Label lblZRotTheta = null!;
    private NumericUpDown numZRotTheta = null!;
    private Label lblZRotBirim = null!;
    private Label lblZRotAciklama = null!;
    private TabPage tabDonati = null!;
    private TabPage tabKokSurtunme = null!;
    private Label lblKokSurtunmeBaslik = null!;
    private Label lblShaftSource = null!;
    private ComboBox cmbSuyriyRuAuto = null!;
    private Label lblGroutSource = null!;
    private ComboBox cmbGroutRkAuto = null!;
    private Label lblGroutAlpha = null!;
    private NumericUpDown numGroutAlpha = null!;
    private Label lblGroutRho = null!;
    private NumericUpDown numGroutRho = null!;
    private Label lblGroutCorr = null!;
    private NumericUpDown numGroutCorr = null!;
    private Label lblDa2Baslik = null!;
    private Label lblDa2Aciklama = null!;
    private CheckBox chkEurocodeDa2 = null!;
    private Label lblDa2EylemYuk = null!;
    private EngineeringNumeric numDa2EylemYuk = null!;
    private Label lblDa2AnkGecer = null!;
    private EngineeringNumeric numDa2AnkGecer = null!;
    private Label lblDa2CelikGecer = null!;
    private EngineeringNumeric numDa2CelikGecer = null!;
    private Label lblDa2KesitGecer = null!;
    private EngineeringNumeric numDa2KesitGecer = null!;
    private Label lblBurulma = null!;
    private EngineeringNumeric numBurulma = null!;
    private Label lblBurulmaAciklama = null!;
    private TabPage tabDeplasman = null!;
    private TabPage tabYukler = null!;
    private TabPage tabKaldirma = null!;
    private TabPage tabIzleme = null!;
    private TabPage tabJetGrout = null!;
    private Label lblGammaSd = null!;
    private NumericUpDown numGammaSd = null!;
    private Label lblGammaSdAciklama = null!;
    private Label lblDeplasmanBaslik = null!;
    private Label lblDeplasmanAciklama = null!;
    private Label lblIctenSinir = null!;
    private NumericUpDown numIctenSinir = null!;
    private Label lblIctenSinirBirim = null!;
    private Label lblBurulmaPay = null!;
    private NumericUpDown numBurulmaPay = null!;
    private Label lblBurulmaPayBirim = null!;
    private Label lblStrutBaslik = null!;
    private Label lblStrutAciklama = null!;
    private Label lblStrutIsil = null!;
    private CheckBox chkStrutIsil = null!;
    private NumericUpDown numStrutMedyan = null!;
    private Label lblStrutMedyanBirim = null!;
    private Label lblStrutKisit = null!;
    private NumericUpDown numStrutKisit = null!;
    private Label lblStrutKisitBirim = null!;
    private Label lblYukKombBaslik = null!;
    private Label lblYukKombAciklama = null!;
    private Label lblYukKomb = null!;
    private CheckBox chkYukKombUygulansin = null!;
    private NumericUpDown numKn = null!;
    private Label lblKnBirim = null!;
    private Label lblSlsBaslik = null!;
    private Label lblSlsAciklama = null!;
    private Label lblSlsDegisken = null!;
    private CheckBox chkSlsDegisken = null!;
    private NumericUpDown numPsi1 = null!;
    private Label lblPsi1Birim = null!;
    private Label lblKaldirmaBaslik = null!;
    private Label lblKaldirmaAciklama = null!;
    private Label lblCythyde = null!;
    private CheckBox chkCythyde = null!;
    private Label lblGgBaslik = null!;
    private Label lblGgStb = null!;
    private NumericUpDown numGgStb = null!;
    private Label lblGgStbAciklama = null!;
    private Label lblGgDstKld = null!;
    private NumericUpDown numGgDstKld = null!;
    private Label lblGgDstKldAciklama = null!;
    private Label lblGgDstBor = null!;
    private NumericUpDown numGgDstBor = null!;
    private Label lblGgDstBorAciklama = null!;
    private Label lblIzlemeBaslik = null!;
    private Label lblIzlemeAciklama = null!;
    private Label lblYukSari = null!;
    private NumericUpDown numYukSari = null!;
    private Label lblYukSariBirim = null!;
    private Label lblYukKir = null!;
    private NumericUpDown numYukKir = null!;
    private Label lblYukKirBirim = null!;
    private Label lblAnkSari = null!;
    private NumericUpDown numAnkSari = null!;
    private Label lblAnkSariBirim = null!;
    private Label lblAnkKir = null!;
    private NumericUpDown numAnkKir = null!;
    private Label lblAnkKirBirim = null!;
    private Label lblPzSari = null!;
    private NumericUpDown numPzSari = null!;
    private Label lblPzSariBirim = null!;
    private Label lblPzKir = null!;
    private NumericUpDown numPzKir = null!;
    private Label lblPzKirBirim = null!;
    private Label lblAgresiflikBaslik = null!;
    private Label lblAgresiflikAciklama = null!;
    private Label lblAgresiflik = null!;
    private ComboBox cmbAgresiflik = null!;
    private Label lblAgresiflikNot = null!;
    private Label lblUlsBaslik = null!;
    private Label lblUlsAciklama = null!;
    private Label lblUlsGda = null!;
    private CheckBox chkUlsGda = null!;
    private NumericUpDown numGgUls = null!;
    private Label lblGgUls = null!;
    private Label lblQqUls = null!;
    private NumericUpDown numQqUls = null!;
    private Label lblQqUlsAciklama = null!;
    private Label lblJetGroutBaslik = null!;
    private Label lblJetGroutAciklama = null!;
    private Label lblBirimAgr = null!;
    private NumericUpDown numBirimAgr = null!;
    private Label lblBirimAgrBirim = null!;
    private Label lblBasinc = null!;
    private NumericUpDown numBasinc = null!;
    private Label lblBasincBirim = null!;
    private Label lblEta = null!;
    private NumericUpDown numEta = null!;
    private Label lblEtaAciklama = null!;
    private Label lblDeltaKar = null!;
    private NumericUpDown numDeltaKar = null!;
    private Label lblDeltaKarAciklama = null!;
    private Label lblUstZeminKal = null!;
    private NumericUpDown numUstZeminKal = null!;
    private Label lblUstZeminKalBirim = null!;
    private Label lblAnkDeneyBaslik = null!;
    private Label lblAnkDeneyAciklama = null!;
    private Label lblAnkDeney = null!;
    private ComboBox cmbAnkDeney = null!;
    private Label lblAnkDeneyNot = null!;
    private Label lblAnkKokZemin = null!;
    private ComboBox cmbAnkKokZemin = null!;
    private Label lblAnkKokZeminNot = null!;
    private Label lblAnkProgramBaslik = null!;
    private Label lblAnkProgramOzeti = null!;
    private Label lblIzlence = null!;
    private ComboBox cmbIzlence = null!;
    private Label lblIzlenceAciklama = null!;
    private Label lblAnkAdet = null!;
    private NumericUpDown numAnkAdet = null!;
    private Label lblAnkAdetAciklama = null!;
    private Label lblStaytasKati = null!;
    private ComboBox cmbStaytasKati = null!;
    private Label lblStaytasKatiAciklama = null!;
    private Label lblAnkSayiBaslik = null!;
    private Label lblAnkSayiOzeti = null!;
    private Label lblDilBaslik = null!;
    private Label lblDilAciklama = null!;
    /// <summary>
    /// Four language choices that DilSecimi maps back to ArayuzDili values, with Otomatik taking
    /// priority.
    /// </summary>
    private RadioButton radDilOtomatik = null!;
    private RadioButton radDilTr = null!;
    private RadioButton radDilEn = null!;
    private RadioButton radDilDe = null!;
    private Label lblDilNot = null!;
    private Label lblKazikNumBaslik = null!;
    private Label lblKazikNumAciklama = null!;
    private Label lblKazikNumNot = null!;
    private Label lblKazikNum = null!;
    /// <summary>
    /// Set as the complement of radKazikNumEskiYeni in the constructor, so exactly one of the pair
    /// starts checked.
    /// </summary>
    private RadioButton radPileFaces = null!;
    private RadioButton radKazikNumEskiYeni = null!;
    private Label lblCizimBaslik = null!;
    private Label lblCizimAciklama = null!;
    private Label lblZeminDesenOlcegi = null!;
    private NumericUpDown numZeminDesenOlcegi = null!;
    private Label lblZeminDesenOlcegiAciklama = null!;
    private Label lblPanelBaslik = null!;
    private Label lblPanelGenisligi = null!;
    private NumericUpDown numPanelGenisligi = null!;
    private Label lblPanelGenisligiBirim = null!;
    private Label lblCoverPile = null!;
    private NumericUpDown numCoverPileCm = null!;
    private Label lblCoverPileBirim = null!;
    private Label lblCoverDiaphragm = null!;
    private NumericUpDown numCoverDiaphragmCm = null!;
    private Label lblCoverDiaphragmBirim = null!;
    private Label lblCoverCapping = null!;
    private NumericUpDown numCoverCappingCm = null!;
    private Label lblCoverCappingBirim = null!;
    private Label lblCoverWaler = null!;
    private NumericUpDown numCoverWalerCm = null!;
    private Label lblCoverWalerBirim = null!;
    private Label lblBaslikAsgariBaslik = null!;
    private Label lblVersiyonAsgari = null!;
    private NumericUpDown numVersiyonAsgari = null!;
    private Label lblVersiyonAsgariAciklama = null!;
    private Label lblBindeVersiyon = null!;
    private CheckBox chkBindeVersiyon = null!;
    private NumericUpDown numBindeGecerli = null!;
    private Label lblBindeGecerliBirim = null!;
    private Label lblBaslikAsgariAciklama = null!;
    private Label lblAnkAdmBaslik = null!;
    private Label lblAnkAdmEserbet = null!;
    private NumericUpDown numAnkAdmEserbet = null!;
    private Label lblAnkAdmEserbetBirim = null!;
    private Label lblAnkAdmEhalat = null!;
    private NumericUpDown numAnkAdmEhalat = null!;
    private Label lblAnkAdmEhalatBirim = null!;
    private Label lblAnkAdmGama = null!;
    private NumericUpDown numAnkAdmGama = null!;
    private Label lblAnkAdmGamaBirim = null!;
    private Label lblAnkAdmAciklama = null!;
    private CheckBox chkAnkAdmKokUz = null!;
    private CheckBox chkAnkAdmBoyUz = null!;
    private NumericUpDown numAnkAdmBoyOrani = null!;
    private Label lblAnkAdmBoyOrani = null!;
    private Label lblAnkAdmBoyOraniAciklama = null!;
    private Label lblAnkAdmNot = null!;

    private void AnkrajDeneyProgramiOzetiniCiz()
    {
        // An index of -1 (nothing selected) falls back to entry 0. The combo items are built from
        // ustSinirYuzdeleri and enAzOranYuzdeleri in the same order, so a combo index is also an array index.
        double sapma = ustSinirYuzdeleri[Math.Max(0, cmbIzlence.SelectedIndex)];
        double oran = enAzOranYuzdeleri[Math.Max(0, cmbStaytasKati.SelectedIndex)];
        // The (int) cast drops any fraction; the constructor clamps the loaded value to 1–50.
        int enAz = (int)numAnkAdet.Value;
        // The text uses a fixed 300 kN design load as a sample. With a selected percentage of 25,
        // the load is 300 × (1 + 25/100) = 375, and the "0" format rounds it to whole kN. The two
        // counts come from GerekliDeneySayisi for 40 and 120 anchors, using the selected ratio and
        // minimum.
        lblAnkSayiOzeti.Text =
            $"300 kN tasarım yükü için deney yükü: {300.0 * (1.0 + sapma / 100.0):0} kN. " +
            $"40 ankrajda deney sayısı: {GerekliDeneySayisi(40, oran, enAz)}, " +
            $"120 ankrajda deney sayısı: {GerekliDeneySayisi(120, oran, enAz)}.";

        int tur = Math.Max(0, cmbAnkDeney.SelectedIndex);
        var zemin = (AnkrajKokZemini)Math.Max(0, cmbAnkKokZemin.SelectedIndex);
        // All three queries take the same test type and root soil pair, so the stages, the
        // observation values and the durations flag describe one program.
        IReadOnlyList<DeneyKademesi> kademeler = AnkrajDeneyProgrami.Kademeler((AnkrajDeneyTuru)tur, zemin);
        GozlemOlcutu gozlem = AnkrajDeneyProgrami.Gozlem((AnkrajDeneyTuru)tur, zemin);
        bool surelerBelli = AnkrajDeneyProgrami.SurelerBelli((AnkrajDeneyTuru)tur, zemin);
        // KademeMetni formats each stage, and the results are joined with commas after the stage
        // count.
        string kademeMetni = string.Join(", ", kademeler.Select(KademeMetni));

        string ozet = $"{kademeler.Count} kademe: {kademeMetni}. ";
        string gozlemMetni;
        // When no durations are defined, the gozlem values are fetched but left out of the text
        // entirely.
        if (!surelerBelli)
        {
            gozlemMetni = "Bu deney türü için gözlem süreleri tanımlı değil.";
        }
        else
        {
            string sureler = $"Gözlem: ta = {gozlem.TaDk:0.#} dk, tb = {gozlem.TbDk:0.#} dk";
            // NaN marks a missing displacement limit; that clause is then dropped, but the
            // sentence still ends with the creep limit. With "0.#", a value of 2.0 prints as "2"
            // and 2.55 prints as "2.6".
            string deplasman = !double.IsNaN(gozlem.DeplasmanSiniriMm)
                ? $", deplasman sınırı {gozlem.DeplasmanSiniriMm:0.#} mm"
                : "";
            gozlemMetni = sureler + deplasman + $", krip sınırı {gozlem.KripSiniriMm:0.##} mm.";
        }
        // Each call rebuilds the whole label text, so repeated calls replace the summary and never
        // add to it.
        lblAnkProgramOzeti.Text = ozet + gozlemMetni;
    }

    private void OlcuDonusumunuKur()
    {
        // Both new labels and the tooltip are added to the root friction tab.
        TabPage sayfa = tabKokSurtunme;
        // The ρ note starts 16 px right of the ρ input and 3 px below its top. For example, if the
        // input's Right is 420, the note starts at x = 436 and may be at most 1180 − 436 = 744 px
        // wide.
        int solKenar = numGroutRho.Right + 16;
        var rhoNotu = new Label
        {
            Text = Dil.C("ρ: enjeksiyon basıncı katsayısı (ayrıntı için üzerine gelin)"),
            Location = new Point(solKenar, numGroutRho.Top + 3),
            AutoSize = true,
            MaximumSize = new Size(Math.Max(200, FormGenisligi - solKenar), 0),
            ForeColor = Color.FromArgb(28, 86, 148),
        };
        // This list is taken before the two new labels are added, so they can never be in it and
        // are never moved. NotlarinAltindaMi decides which existing controls count as sitting
        // below the notes.
        List<Control> altKontroller = sayfa.Controls.Cast<Control>().Where(NotlarinAltindaMi).ToList();
        // The smallest top of those controls, as read by KontrolUstu, becomes the reference line.
        // With no such controls it defaults to 384, the same y as the notes label.
        int ilkUst = altKontroller.Count > 0 ? altKontroller.Min(KontrolUstu) : 384;
        // The same five lines serve as the visible note text and as the tooltip text.
        string[] satirlar =
        {
            Dil.C("α: zemin–kök yapışma katsayısı"),
            Dil.C("ρ: enjeksiyon basıncı katsayısı"),
            Dil.C("Korelasyon katsayısı: cidar sürtünmesine uygulanan düzeltme"),
            Dil.C("Cidar sürtünmesi kaynağı: Otomatik, Teorik veya Deney"),
            Dil.C("Kök sürtünmesi kaynağı: Otomatik, Teorik veya Deney"),
        };
        // Fixed at x 16, y 384. A height limit of 0 means only the 1040 px width is capped, so
        // AutoSize wraps long lines and grows the label downward.
        var notlar = new Label
        {
            Text = string.Join(Environment.NewLine, satirlar),
            Location = new Point(16, 384),
            AutoSize = true,
            MaximumSize = new Size(1040, 0),
            ForeColor = Color.FromArgb(70, 80, 90),
        };
        sayfa.Controls.Add(rhoNotu);
        sayfa.Controls.Add(notlar);
        // kaydirma lives in the closure of Yerlestir. The helper receives it by ref, so any value
        // it stores there carries over into the next call.
        int kaydirma = 0;
        void Yerlestir() => KontrolleriNotlarinAltinaKaydir(altKontroller, ilkUst, notlar, ref kaydirma);
        // Runs once now, and again each time the AutoSize notes label changes size, such as after
        // its text changes. This lets the controls below follow the note's height.
        Yerlestir();
        notlar.SizeChanged += (_, _) => Yerlestir();
        string ipucu = string.Join(Environment.NewLine, satirlar);
        // AutoPopDelay of 30 000 ms keeps the five-line tip visible for 30 s. It first appears
        // after 300 ms, and moving between tipped controls reshows it after 200 ms.
        var ipuclari = new ToolTip { AutoPopDelay = 30_000, InitialDelay = 300, ReshowDelay = 200 };
        // The input, its label and the ρ note all show the same tip.
        ipuclari.SetToolTip(numGroutRho, ipucu);
        ipuclari.SetToolTip(lblGroutRho, ipucu);
        ipuclari.SetToolTip(rhoNotu, ipucu);
    }

    private void AnkrajDeneyProgramiKur()
    {
        // The ratio input is usable only while its checkbox is checked; the handler attached on
        // the next line is set up to keep the two in step.
        numAnkAdmBoyOrani.Enabled = chkAnkAdmBoyUz.Checked;
        chkAnkAdmBoyUz.CheckedChanged += chkAnkAdmBoyUz_CheckedChanged;
        // Ranges are set here, before the constructor assigns Value. NumericUpDown throws
        // ArgumentOutOfRangeException for a value outside Minimum..Maximum, and numVersiyonAsgari
        // and numBindeGecerli are loaded without clamping.
        numVersiyonAsgari.Minimum = 0.3m;
        numVersiyonAsgari.Maximum = 2m;
        numBindeGecerli.Minimum = 0.5m;
        numBindeGecerli.Maximum = 20m;
        // The two inputs are mutually exclusive: checking chkBindeVersiyon enables the fixed
        // per-mille input and disables the version minimum.
        numBindeGecerli.Enabled = chkBindeVersiyon.Checked;
        numVersiyonAsgari.Enabled = !chkBindeVersiyon.Checked;
        chkBindeVersiyon.CheckedChanged += chkBindeVersiyon_CheckedChanged;
        // Items are added in array order, so a combo index equals the array index;
        // AnkrajDeneyProgramiOzetiniCiz and the constructor both depend on this. The "0" format
        // rounds to a whole percent and puts the % sign first, giving for example "%25".
        foreach (double yuzde in ustSinirYuzdeleri)
            cmbIzlence.Items.Add($"%{yuzde:0}");
        foreach (double yuzde in enAzOranYuzdeleri)
            cmbStaytasKati.Items.Add($"%{yuzde:0}");
        // These handlers are attached before the constructor loads values, so its later
        // SelectedIndex and Value assignments raise them whenever the value actually changes.
        cmbAnkDeney.SelectedIndexChanged += cmbAnkDeney_SelectedIndexChanged;
        cmbAnkKokZemin.SelectedIndexChanged += cmbAnkKokZemin_SelectedIndexChanged;
        cmbIzlence.SelectedIndexChanged += cmbIzlence_SelectedIndexChanged;
        cmbStaytasKati.SelectedIndexChanged += cmbStaytasKati_SelectedIndexChanged;
        numAnkAdet.ValueChanged += numAnkAdet_ValueChanged;
        // This 1–1.3 range matches the clamp applied when the constructor loads numGammaSd.
        numGammaSd.Minimum = 1m;
        numGammaSd.Maximum = 1.3m;
    }

    public SettingsForm()
    {
        // The order matters: controls must exist before the notes are laid out, and ranges and
        // combo items must be in place before values are assigned.
        InitializeComponent();
        OlcuDonusumunuKur();
        AnkrajDeneyProgramiKur();

        // Settings are read once; every control below copies its value from this one object.
        var cur = GlobalSettings.Load();
        // Values assigned without clamping must already lie within the control's designer range,
        // or the Value setter throws. A NaN or infinite double also makes the decimal cast throw
        // OverflowException.
        numSafety.Value = (decimal)cur.AnchorSteelSafetyFactor;
        numPullout.Value = (decimal)cur.AnchorPulloutSafetyFactor;
        numStrandBond.Value = (decimal)cur.AnchorStrandGroutBondStressGecerli;
        numZRotLf.Value = (decimal)cur.ZRotKolUzunluguGecerli;
        numZRotTheta.Value = (decimal)cur.ZRotBukmeAcisiGecerli;
        numHeadBear.Value = (decimal)cur.AnchorHeadBearingSafetyFactor;
        numStrutBuck.Value = (decimal)cur.StrutBucklingSafetyFactor;
        numKaliciIksa.Value = (decimal)cur.KaliciIksaKatsayiCarpaniGecerli;
        numRatio.Value = (decimal)cur.ArchingLimitRatio;
        numSeismicMul.Value = (decimal)cur.SeismicAnchorForceMultiplier;
        chkOuSurchargeDefault.Checked = cur.UseOuSurchargeMethodDefault;
        chkAutoAnalyze.Checked = cur.AutoAnalyzeOnOpen;
        // Clamped values snap to the nearest edge instead of throwing; for example, a saved 35
        // becomes 30.
        numEtriyePay.Value = (decimal)Math.Clamp(cur.EtriyeKancaPayiGecerli, 10, 30);
        // The enum value is used directly as the combo index, so the item order must follow the
        // enum, and an index outside the item count throws.
        cmbCiftDusey.SelectedIndex = (int)cur.CiftEtriyeDuseyYerlesim;
        cmbCiftYatay.SelectedIndex = (int)cur.CiftEtriyeYatayYerlesim;
        numGammaSd.Value = (decimal)Math.Clamp(cur.ModelBelirsizligiGammaSd, 1.0, 1.3);
        numIctenSinir.Value = (decimal)Math.Clamp(cur.IctenDestekliDeplasmanSiniriBinde, 2.5, 5.0);
        // For example, a saved denominator of 50 is raised to 100, and 5000 is lowered to 2000.
        numBurulmaPay.Value = (decimal)Math.Clamp(cur.AngularDistortionLimitDenominatorDynamic, 100, 2000);
        chkStrutIsil.Checked = cur.StrutIsilKuvvetiHesabaKatilsin;
        numStrutMedyan.Value = (decimal)Math.Clamp(cur.StrutSicaklikFarkiC, 0, 80);
        numStrutKisit.Value = (decimal)Math.Clamp(cur.StrutKisitlanmaYuzdesi, 0, 100);
        chkYukKombUygulansin.Checked = cur.YukKombinasyonlariUygulansin;
        numKn.Value = (decimal)Math.Clamp(cur.TesadufiCizgiselYukKnM, 0, 10);
        chkSlsDegisken.Checked = cur.SlsDegiskenEtkiUygulansin;
        numPsi1.Value = (decimal)Math.Clamp(cur.SlsDegiskenEtkiKatsayisi, 1.0, 1.5);
        numGgStb.Value = (decimal)cur.KaldirmaGammaGStbGecerli;
        numGgDstKld.Value = (decimal)cur.KaldirmaGammaGDstGecerli;
        numGgDstBor.Value = (decimal)cur.BorulanmaGammaGDstGecerli;
        chkCythyde.Checked = cur.PayandaDayanimiCythyde;
        // Each yellow and red threshold is clamped on its own range; for example, load cell yellow
        // to 30–100 and red to 40–150.
        numYukSari.Value = (decimal)Math.Clamp(cur.YukHucresiSariYuzde, 30, 100);
        numYukKir.Value = (decimal)Math.Clamp(cur.YukHucresiKirmiziYuzde, 40, 150);
        numAnkSari.Value = (decimal)Math.Clamp(cur.AnkrajYukSapmaSariYuzde, 5, 60);
        numAnkKir.Value = (decimal)Math.Clamp(cur.AnkrajYukSapmaKirmiziYuzde, 10, 80);
        numPzSari.Value = (decimal)Math.Clamp(cur.PiyezometreSariYukselmeM, 0.2, 10);
        numPzKir.Value = (decimal)Math.Clamp(cur.PiyezometreKirmiziYukselmeM, 0.3, 15);
        cmbAgresiflik.SelectedIndex = (int)cur.OrtamAgresifligiSecimi;
        chkUlsGda.Checked = cur.UlsGdaCozumuYapilsin;
        numGgUls.Value = (decimal)Math.Clamp(cur.UlsSabitEtkiKatsayisi, 1.0, 1.6);
        numQqUls.Value = (decimal)Math.Clamp(cur.UlsDegiskenEtkiKatsayisi, 1.0, 1.8);
        numBirimAgr.Value = (decimal)Math.Clamp(cur.JetGroutBirimAgirlikKnM3, 14.0, 26.0);
        numBasinc.Value = (decimal)Math.Clamp(cur.JetGroutBasincDayanimiKpa, 200, 8000);
        numEta.Value = (decimal)Math.Clamp(cur.JetGroutEtaAzaltma, 0.10, 1.00);
        numDeltaKar.Value = (decimal)Math.Clamp(cur.JetGroutDeltaKaymaOrani, 0.10, 1.00);
        numUstZeminKal.Value = (decimal)Math.Clamp(cur.JetGroutUstZeminKalinligiM, 0, 10);
        // The saved percentage is matched to an entry of ustSinirYuzdeleri within 0.01, so a stored 24.999 still
        // selects the 25 entry. With no match, FindIndex returns -1 and the first entry is
        // selected.
        cmbIzlence.SelectedIndex = Math.Max(0, Array.FindIndex(ustSinirYuzdeleri, v => Math.Abs(v - cur.AnkrajDeneyYukuUstSiniriYuzde) < 0.01));

        // Matches the minimum ratio the same way as cmbIzlence, within 0.01, with no match falling
        // back to the first entry.
        cmbStaytasKati.SelectedIndex = Math.Max(0, Array.FindIndex(enAzOranYuzdeleri, v => Math.Abs(v - cur.AnkrajDeneyEnAzOranYuzde) < 0.01));
        numAnkAdet.Value = (decimal)Math.Clamp(cur.AnkrajDeneyEnAzAdet, 1, 50);
        cmbAnkDeney.SelectedIndex = (int)cur.AnkrajDeneyTuruSecimi;
        cmbAnkKokZemin.SelectedIndex = (int)cur.AnkrajKokZeminiSecimi;
        // Called explicitly once all four anchor test inputs hold loaded values, so the summary
        // reflects the saved settings.
        AnkrajDeneyProgramiOzetiniCiz();
        radKazikNumEskiYeni.Checked = cur.KazikNumaralariSurekli;
        // For example, with a saved language of Turkce and an active interface language of
        // Ingilizce, only radDilEn ends up checked. With any saved language other than Turkce,
        // only radDilOtomatik is checked.
        var effLangA = QuadeLin.Ortak.OrtakDil.Aktif;
        var isTurkA = cur.Dil == Iksa.Core.Services.ProgramDili.Turkce;
        radDilEn.Checked = isTurkA && (effLangA == QuadeLin.Ortak.ArayuzDili.Ingilizce);
        radDilDe.Checked = isTurkA && (effLangA == QuadeLin.Ortak.ArayuzDili.Deutsch);
        // Turkish is checked only when the saved language is Turkce and the active language is
        // neither English nor German.
        radDilTr.Checked = isTurkA && !radDilEn.Checked && !radDilDe.Checked;
        radDilOtomatik.Checked = !isTurkA;
        // Read back through DilSecimi right after the radios are set, so it records the choice
        // shown when the dialog opens.
        acilisArayuzDili = DilSecimi();
        radPileFaces.Checked = !cur.KazikNumaralariSurekli;
        numZeminDesenOlcegi.Value = (decimal)Math.Clamp(cur.ZeminDesenOlcegi, 1, 200);
        numPanelGenisligi.Value = (decimal)cur.DiyaframPanelGenisligiGecerli;
        numCoverPileCm.Value = (decimal)Math.Clamp(cur.PileCoverCm, 2, 15);
        numCoverDiaphragmCm.Value = (decimal)Math.Clamp(cur.DiaphragmCoverCm, 2, 15);
        numCoverCappingCm.Value = (decimal)Math.Clamp(cur.CappingBeamCoverCm, 2, 15);
        numCoverWalerCm.Value = (decimal)Math.Clamp(cur.WalerBeamCoverCm, 2, 15);
        numVersiyonAsgari.Value = (decimal)cur.BaslikAsgariKatsayiGecerli;
        numBindeGecerli.Value = (decimal)cur.BaslikAsgariSabitOranBindeGecerli;
        chkBindeVersiyon.Checked = cur.BaslikAsgariSabitOranKullan;
        chkEurocodeDa2.Checked = cur.UseEurocode7Da2;
        numDa2EylemYuk.Value = (decimal)cur.PartialFactorAnchorAction;
        numDa2AnkGecer.Value = (decimal)cur.PartialFactorAnchorResistance;
        numDa2CelikGecer.Value = (decimal)cur.PartialFactorSteelRupture;
        numDa2KesitGecer.Value = (decimal)Math.Clamp(cur.PartialFactorSectionForce, 1.15, 2.0);
        numAnkAdmEserbet.Value = (decimal)cur.AnkrajSerbetEGpaGecerli;
        numAnkAdmEhalat.Value = (decimal)cur.AnkrajHalatEGpaGecerli;
        numAnkAdmGama.Value = (decimal)cur.AnkrajSerbetBirimAgirlikGecerli;
        chkAnkAdmKokUz.Checked = cur.AnkrajKokEsdegerEKullan;
        chkAnkAdmBoyUz.Checked = cur.AnkrajYayindaKokUzamasiDahil;
        numAnkAdmBoyOrani.Value = (decimal)cur.AnkrajKokEtkinBoyOraniGecerli;
        // Set again explicitly because assigning Checked its current value raises no
        // CheckedChanged, so the handler alone would not sync the input.
        numAnkAdmBoyOrani.Enabled = chkAnkAdmBoyUz.Checked;
        // Clamping to 0–2 keeps the index within three sources; a saved 5 selects index 2, and −1
        // selects index 0.
        cmbSuyriyRuAuto.SelectedIndex = Math.Clamp(cur.ShaftFrictionSource, 0, 2);
        cmbGroutRkAuto.SelectedIndex = Math.Clamp(cur.GroutBondSource, 0, 2);
        numGroutAlpha.Value = (decimal)Math.Clamp(cur.AdhesionFactor, 0, 10);
        numGroutRho.Value = (decimal)Math.Clamp(cur.GroutPressureCoefficient, 0, 10);
        numGroutCorr.Value = (decimal)Math.Clamp(cur.ShaftFrictionCorrelationFactor, 0, 10);
        numBurulma.Value = (decimal)cur.AngularDistortionLimitDenominator;
        AkmaEyelemMetnuKur(cur);
        acilisProgramDili = cur.Dil;
        // Runs last, after every text and value above, including the labels added in
        // OlcuDonusumunuKur, is already in place.
        DilUygulayici.Uygula(this);
    }

    /// <summary>
    /// Checks Otomatik first, then English, then German. If none of these is checked, including
    /// when no radio is checked at all, the result is Turkce.
    /// </summary>
    private ArayuzDili DilSecimi()
    {
        if (radDilOtomatik.Checked)
            return ArayuzDili.Otomatik;
        if (radDilEn.Checked)
            return ArayuzDili.Ingilizce;
        if (radDilDe.Checked)
            return ArayuzDili.Deutsch;
        return ArayuzDili.Turkce;
    }
}
