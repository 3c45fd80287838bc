/*
 * Shows a modal, tabbed wizard that gathers pile design criteria for a project model, runs the
 * pile design calculation in the background, lists the candidates it returns and hands the one the
 * user applies back to the caller through Secilen. The constructor seeds every control from the
 * model's saved wizard settings or from a soil-based first suggestion. Calistir reads the controls
 * through GirdiyiTopla, awaits KazikTasarimSihirbazi.Hesapla on a worker thread, then stores the
 * result in ayy and its input in Girdi before ISonucuDoldur fills the grid and the parallel list
 * ayz. Uygula maps the selected row back through IMarkaliAday and asks for confirmation where
 * needed before closing with OK, while DugmeleriAyarla recomputes the button states after each tab
 * change, selection change and run.
 */
namespace KazikTemelleri.Ui;

using System.Globalization;
using QuadeLin.Ortak;
using KazikTemelleri.Domain;
using KazikTemelleri.Hesap;
using KazikTemelleri.Proje;

/// <summary>
/// Kazık tasarım sihirbazı kip penceresi: ön koşullar, kriterler, kapsam ve hedef, aday tablosu ve
/// seçilen alternatifin uygulanması. Hesap arka planda çalışır; bu sırada düğmeler kilitlenir.
/// </summary>
public sealed class KazikTasarimSihirbaziPenceresi : Form
{
    /// <summary>
    /// The order must match the five items added to the hedef combo box, because a goal is read and
    /// written through the same index. An unknown goal or no selection falls back to index 0,
    /// Guvenli.
    /// </summary>
    private static readonly SihirbazHedefi[] sHedefSira =
    [
        SihirbazHedefi.Guvenli,
        SihirbazHedefi.Dengeli,
        SihirbazHedefi.EnKisaBoy,
        SihirbazHedefi.EnAzAdet,
        SihirbazHedefi.EnAzBeton,
    ];

    /// <summary>
    /// Project model given to the constructor. The pre-check list, the background calculation and
    /// the existing pile count shown before applying are all read from it.
    /// </summary>
    private readonly KazikProjeModeli ayx;
    /// <summary>
    /// Parallel to the rows of adaylar: row i shows ayz[i]. Both are cleared and filled together in
    /// ISonucuDoldur, and IMarkaliAday relies on this to map a selected row back to its candidate.
    /// </summary>
    private readonly List<SihirbazAdayi> ayz = [];
    /// <summary>
    /// Result of the last run. It is null before the first run and after a failed run, and
    /// ISonucuDoldur rebuilds the grid from it.
    /// </summary>
    private TasarimSihirbaziSonucu? ayy;
    /// <summary>
    /// True while the background calculation runs. DugmeleriAyarla disables Calistir and Uygula
    /// while it is set.
    /// </summary>
    private bool aza;

    /// <summary>
    /// Tab pages are added in the order pre-checks, criteria, goal, candidates, so they sit at
    /// indices 0 to 3. Calistir's jump to index 1 and the Previous and Next buttons depend on that
    /// order.
    /// </summary>
    private TabControl kip = null!;
    private TabPage sayfaOnKontrol = null!;
    private ListView onKontroller = null!;
    private ColumnHeader sutunMadde = null!;
    private ColumnHeader sutunDurum = null!;
    private ColumnHeader sutunAciklama = null!;
    private Label onKontrolAciklama = null!;
    private TabPage sayfaKriterler = null!;
    private Label kazikTipleriEtiket = null!;
    private CheckedListBox kazikTipleri = null!;
    private Label caplarEtiket = null!;
    private CheckedListBox caplar = null!;
    private Label enKisaBoyEtiket = null!;
    private NumericUpDown enKisaBoy = null!;
    private Label enUzunBoyEtiket = null!;
    private NumericUpDown enUzunBoy = null!;
    private Label boyAdimiEtiket = null!;
    private NumericUpDown boyAdimi = null!;
    private Label makineCapEtiket = null!;
    /// <summary>
    /// Shown in centimetres with a range of 0 to 300, while the input keeps the value in metres.
    /// </summary>
    private NumericUpDown makineCap = null!;
    private Label makineBoyEtiket = null!;
    private NumericUpDown makineBoy = null!;
    private Label enAzSdEtiket = null!;
    private NumericUpDown enAzSd = null!;
    private Label ekKenarEtiket = null!;
    private NumericUpDown ekKenar = null!;
    private Label kayaSoketiEtiket = null!;
    private NumericUpDown kayaSoketi = null!;
    private CheckBox perdeAlti = null!;
    private Label boslukEtiket = null!;
    /// <summary>
    /// Free text with one rectangle per line; BosluklariAyristir turns it into rectangles each time
    /// the input is gathered.
    /// </summary>
    private TextBox boslukGrid = null!;
    private Label kriterAciklama = null!;
    private TabPage sayfaHedef = null!;
    private GroupBox kapsamGrubu = null!;
    private RadioButton radioGuvenli = null!;
    private RadioButton radioOnayli = null!;
    private RadioButton radioTumu = null!;
    private GroupBox hedefGrubu = null!;
    private Label hedefEtiket = null!;
    private ComboBox hedef = null!;
    private Label izinOturmaEtiket = null!;
    private NumericUpDown izinOturma = null!;
    private Label kullanimSinirEtiket = null!;
    /// <summary>
    /// Percent from 50 to 100; the input stores this value divided by 100.
    /// </summary>
    private NumericUpDown kullanimSinir = null!;
    private Label izinYatayEtiket = null!;
    private NumericUpDown izinYatay = null!;
    private CheckBox ozAgirlik = null!;
    private CheckBox grupDenetimi = null!;
    private CheckBox yatayDenetim = null!;
    private Label hedefAciklama = null!;
    private TabPage sayfaAdaylar = null!;
    private DataGridView adaylar = null!;
    private DataGridViewTextBoxColumn sutunSira = null!;
    private DataGridViewTextBoxColumn sutunTip = null!;
    private DataGridViewTextBoxColumn sutunCap = null!;
    private DataGridViewTextBoxColumn sutunBoy = null!;
    private DataGridViewTextBoxColumn sutunAdet = null!;
    private DataGridViewTextBoxColumn sutunDizilim = null!;
    private DataGridViewTextBoxColumn sutunAralik = null!;
    private DataGridViewTextBoxColumn sutunMetraj = null!;
    private DataGridViewTextBoxColumn sutunBeton = null!;
    private DataGridViewTextBoxColumn sutunNMaks = null!;
    private DataGridViewTextBoxColumn sutunQtv = null!;
    private DataGridViewTextBoxColumn sutunKullanim = null!;
    private DataGridViewTextBoxColumn sutunOturma = null!;
    private DataGridViewTextBoxColumn sutunGrup = null!;
    private DataGridViewTextBoxColumn sutunYatay = null!;
    private DataGridViewTextBoxColumn sutunNot = null!;
    private TextBox notlar = null!;
    private FlowLayoutPanel calistirPaneli = null!;
    private Button calistir = null!;
    /// <summary>
    /// Status line on the candidates tab. It shows the previously applied summary, the running
    /// message, the error text or the result summary.
    /// </summary>
    private Label onKontrol = null!;
    private FlowLayoutPanel dugmePaneli = null!;
    private Button vazgec = null!;
    private Button uygula = null!;
    private Button sonraki = null!;
    private Button onceki = null!;

    /// <summary>Kullanıcının seçip uygulattığı alternatif (çağrana dönen değer).</summary>
    public SihirbazAdayi? Secilen { get; private set; }

    /// <summary>Son çalışmada kullanılan ön koşullar.</summary>
    public TasarimSihirbaziGirdisi Girdi { get; private set; } = new();

    /// <summary>
    /// InitializeComponent must run first, because everything after it writes into the controls it
    /// creates.
    /// </summary>
    public KazikTasarimSihirbaziPenceresi(KazikProjeModeli model)
    {
        InitializeComponent();
        ayx = model;
        // Previous wizard settings are used when the model has them; otherwise the defaults are
        // trimmed to the soil profile.
        TasarimSihirbaziGirdisi baslangic = model.Sihirbaz?.Kopyala() ?? ILkOnerisi(model);

        foreach (KazikTipi tip in KazikTasarimSihirbazi.SunulanTipler)
        {
            // Items keep the order of SunulanTipler, and GirdiyiTopla maps checked indices back to
            // that array, so this list must not be sorted. The same applies to the diameter list
            // below.
            kazikTipleri.Items.Add(KazikTasarimSihirbazi.TipAdi(tip), baslangic.Tipler.Contains(tip));
        }

        foreach (double cap in KazikTasarimSihirbazi.StandartCaplar)
        {
            // Diameters are stored in metres and listed in centimetres. A stored diameter is
            // matched within 1e-6 to absorb floating-point error.
            caplar.Items.Add(ahl.akr.gJ() + (cap * 100d).ToString(ahl.akr.Bq()) + ahl.akr.BT(),
                baslangic.CaplarM.Any(c => Math.Abs(c - cap) < 1e-6));
        }

        // Ayarla clamps to the control's range, since NumericUpDown.Value throws outside
        // Minimum..Maximum.
        enKisaBoy.Value = Ayarla(enKisaBoy, baslangic.EnKisaBoyM);
        enUzunBoy.Value = Ayarla(enUzunBoy, baslangic.EnUzunBoyM);
        boyAdimi.Value = Ayarla(boyAdimi, baslangic.BoyAdimiM);
        // Stored in metres, shown in centimetres; GirdiyiTopla divides by 100 again.
        makineCap.Value = Ayarla(makineCap, baslangic.MakineEnBuyukCapM * 100d);
        makineBoy.Value = Ayarla(makineBoy, baslangic.MakineEnBuyukBoyM);
        enAzSd.Value = Ayarla(enAzSd, baslangic.EnAzSd);
        ekKenar.Value = Ayarla(ekKenar, baslangic.EkKenarPayiM);
        izinOturma.Value = Ayarla(izinOturma, baslangic.IzinOturmaMm);
        // Stored as a ratio and shown as a percent, for example 0.85 shows as 85. The control's
        // minimum of 50 keeps the ratio at 0.5 or more.
        kullanimSinir.Value = Ayarla(kullanimSinir, baslangic.EnBuyukKullanim * 100d);
        kayaSoketi.Value = Ayarla(kayaSoketi, baslangic.KayaSoketiEnAzM);
        izinYatay.Value = Ayarla(izinYatay, baslangic.IzinYatayMm);
        perdeAlti.Checked = baslangic.PerdeAltiSira;
        ozAgirlik.Checked = baslangic.OzAgirlikDahil;
        grupDenetimi.Checked = baslangic.GrupDenetimi;
        yatayDenetim.Checked = baslangic.YatayDenetim;
        boslukGrid.Text = string.Join(Environment.NewLine, baslangic.Bosluklar.Select(
            b => string.Format(CultureInfo.InvariantCulture, ahl.akr.aHx(), b.X1, b.Y1, b.X2, b.Y2)));

        // Each assignment clears the designer default, so an unknown scope leaves no radio
        // checked. GirdiyiTopla then reads it as OnayliTipler.
        radioGuvenli.Checked = baslangic.Kapsam == SihirbazKapsami.GuvenliAdaylar;
        radioOnayli.Checked = baslangic.Kapsam == SihirbazKapsami.OnayliTipler;
        radioTumu.Checked = baslangic.Kapsam == SihirbazKapsami.TamPlan;
        hedef.SelectedIndex = Math.Max(0, Array.IndexOf(sHedefSira, baslangic.Hedef));

        Ortak.UygulaFormBicimi(this);
        OnKontroluDoldur();
        // When the saved settings record an applied summary, the status line shows it in place of
        // the designer's default text.
        TasarimSihirbaziGirdisi? onceki = model.Sihirbaz;
        if (onceki is not null && !string.IsNullOrEmpty(onceki.UygulananOzet))
        {
            onKontrol.Text = OrtakDil.K(ahl.akr.gj(), onceki.UygulananOzet);
        }
        // At this point the grid is empty and tab 0 is selected, so Onceki and Uygula start
        // disabled.
        DugmeleriAyarla();
    }

    // Önceki sihirbaz ayarı yoksa başlangıç girdisi: zemin profili varsa boylar zemin kalınlığına göre sınırlanır.
    private static TasarimSihirbaziGirdisi ILkOnerisi(KazikProjeModeli j)
    {
        TasarimSihirbaziGirdisi k = new();
        if (j.Zemin.Var)
        {
            // Available soil thickness below the pile top. The longest length is capped only when
            // it exceeds 4 m. For example, 12.7 m gives at most 12 m, and the shortest becomes
            // min(default, max(3, 6)).
            double ay = j.Kazik.UstKotM - j.Zemin.AltKotM;
            // With 4 m or less of soil, for example 3.5 m, the default longest length is left
            // unchanged.
            if (ay > 4d)
            {
                k.EnUzunBoyM = Math.Min(k.EnUzunBoyM, Math.Floor(ay));
            }

            k.EnKisaBoyM = Math.Min(k.EnKisaBoyM, Math.Max(3d, k.EnUzunBoyM / 2d));
        }

        return k;
    }

    /// <summary>
    /// Converts a stored double into a value the given control accepts, so the constructor can
    /// assign it without an exception.
    /// </summary>
    private static decimal Ayarla(NumericUpDown j, double k)
    {
        // NaN cannot be converted to decimal, so it maps to the control minimum.
        if (double.IsNaN(k))
        {
            return j.Minimum;
        }

        // Rounding to the control's decimal places comes before the clamp, for example 1.26 with
        // one decimal becomes 1.3.
        decimal ak = (decimal)Math.Round(k, j.DecimalPlaces);
        // For example, a stored machine limit of 3.5 m becomes 350 cm in the constructor and is
        // clamped here to makineCap's maximum of 300.
        return Math.Max(j.Minimum, Math.Min(j.Maximum, ak));
    }

    /// <summary>
    /// Fills the pre-check list from KazikTasarimSihirbazi.OnKontrol for the model. It is called
    /// only from the constructor, so the list is not refreshed while the form is open.
    /// </summary>
    private void OnKontroluDoldur()
    {
        onKontroller.Items.Clear();
        foreach (OnKontrolMaddesi satir in KazikTasarimSihirbazi.OnKontrol(ayx))
        {
            // Missing mandatory items are shown in red and missing optional items in amber.
            string sonuc = satir.Var ? ahl.akr.gL() : satir.Zorunlu ? OrtakDil.Metin(ahl.akr.gk()) : OrtakDil.Metin(ahl.akr.gK());
            ListViewItem item = new(new[] { satir.Madde, sonuc, satir.Aciklama });
            if (!satir.Var)
            {
                item.ForeColor = satir.Zorunlu ? Color.FromArgb(180, 30, 30) : Color.FromArgb(150, 110, 20);
            }

            onKontroller.Items.Add(item);
        }
    }

    /// <summary>
    /// Builds a new input object from the controls and reverses the constructor's unit conversions,
    /// for example 85 in kullanimSinir becomes 0.85. CheckedIndices yields ascending indices, so
    /// Tipler and CaplarM follow the order of SunulanTipler and StandartCaplar whatever order the
    /// boxes were ticked in. When no radio button is checked, the scope falls back to OnayliTipler.
    /// </summary>
    private TasarimSihirbaziGirdisi GirdiyiTopla() => new()
    {
        Tipler = kazikTipleri.CheckedIndices.Cast<int>().Select(i => KazikTasarimSihirbazi.SunulanTipler[i]).ToList(),
        CaplarM = caplar.CheckedIndices.Cast<int>().Select(i => KazikTasarimSihirbazi.StandartCaplar[i]).ToList(),
        EnKisaBoyM = (double)enKisaBoy.Value,
        EnUzunBoyM = (double)enUzunBoy.Value,
        BoyAdimiM = (double)boyAdimi.Value,
        MakineEnBuyukCapM = (double)makineCap.Value / 100d,
        MakineEnBuyukBoyM = (double)makineBoy.Value,
        EnAzSd = (double)enAzSd.Value,
        EkKenarPayiM = (double)ekKenar.Value,
        IzinOturmaMm = (double)izinOturma.Value,
        EnBuyukKullanim = (double)kullanimSinir.Value / 100d,
        Kapsam = radioGuvenli.Checked ? SihirbazKapsami.GuvenliAdaylar
            : radioTumu.Checked ? SihirbazKapsami.TamPlan : SihirbazKapsami.OnayliTipler,
        Hedef = sHedefSira[Math.Max(0, hedef.SelectedIndex)],
        KayaSoketiEnAzM = (double)kayaSoketi.Value,
        IzinYatayMm = (double)izinYatay.Value,
        PerdeAltiSira = perdeAlti.Checked,
        OzAgirlikDahil = ozAgirlik.Checked,
        GrupDenetimi = grupDenetimi.Checked,
        YatayDenetim = yatayDenetim.Checked,
        Bosluklar = BosluklariAyristir(boslukGrid.Text),
    };

    // Boşluk dikdörtgenleri düzenleyicisi: satır başına "x1; y1; x2; y2". Okunamayan satır sayılmaz.
    internal static List<BoslukDikdortgeni> BosluklariAyristir(string? j)
    {
        // Null or empty text gives an empty list. Lines that are rejected are skipped silently,
        // and no error is reported to the user.
        List<BoslukDikdortgeni> k = [];
        // Each line must have exactly four ';'-separated values. A comma is read as a decimal
        // point, so "1,5; 0; 3; 2" parses as 1.5.
        foreach (string satir in (j ?? ahl.akr.bf()).Replace(ahl.akr.gl(), ahl.akr.bf()).Split('\n'))
        {
            // A trailing separator adds a fifth part, so a line such as "0;0;2;2;" is dropped as a
            // whole.
            string[] parca = satir.Split(';');
            if (parca.Length != 4)
            {
                continue;
            }

            double[] sayi = new double[4];
            bool iyi = true;
            for (int i = 0; i < 4; i++)
            {
                // The &= lets a single unreadable value reject the whole line, although all four
                // parts are still parsed. Trim strips the whitespace around each value.
                iyi &= double.TryParse(parca[i].Trim().Replace(',', '.'),
                    NumberStyles.Float, CultureInfo.InvariantCulture, out sayi[i]);
            }

            // Rectangles with zero width or height, such as "1;1;1;5", are dropped. Corners are
            // kept as entered and are not reordered.
            if (iyi && Math.Abs(sayi[2] - sayi[0]) > 1e-6 && Math.Abs(sayi[3] - sayi[1]) > 1e-6)
            {
                k.Add(new BoslukDikdortgeni { X1 = sayi[0], Y1 = sayi[1], X2 = sayi[2], Y2 = sayi[3] });
            }
        }

        return k;
    }

    /// <summary>
    /// Steps back one tab. Setting SelectedIndex raises SelectedIndexChanged, so SekmeDegisti
    /// refreshes the buttons without a direct call.
    /// </summary>
    private void OnceOnerModu(object? _, EventArgs __)
    {
        if (kip.SelectedIndex > 0)
        {
            kip.SelectedIndex--;
        }
    }

    private void SonrakiOnerModu(object? _, EventArgs __)
    {
        if (kip.SelectedIndex < kip.TabCount - 1)
        {
            kip.SelectedIndex++;
        }
    }

    private void SekmeDegisti(object? _, EventArgs __)
    {
        DugmeleriAyarla();
    }

    /// <summary>
    /// Recomputes every wizard button from the current tab, the running flag and the selected
    /// candidate. It is called after construction, tab changes, selection changes and at the start
    /// and end of a run.
    /// </summary>
    private void DugmeleriAyarla()
    {
        onceki.Enabled = kip.SelectedIndex > 0;
        sonraki.Enabled = kip.SelectedIndex < kip.TabCount - 1;
        calistir.Enabled = !aza;
        // When no row is selected, IMarkaliAday returns null and the comparison with true is
        // false, so the button stays disabled.
        uygula.Enabled = !aza && IMarkaliAday()?.Gecer == true;
    }

    /// <summary>
    /// Closes with Cancel. Secilen is not set on this path.
    /// </summary>
    private void Kapat(object? _, EventArgs __)
    {
        DialogResult = DialogResult.Cancel;
        Close();
    }

    /// <summary>
    /// The handler is async void, so any failure from the calculation has to be handled inside it;
    /// the catch below shows the failure in the status line instead of letting it escape.
    /// </summary>
    private async void Calistir(object? _, EventArgs __)
    {
        TasarimSihirbaziGirdisi girdi = GirdiyiTopla();
        // At least one type and one diameter are required; otherwise the user is sent back to the
        // criteria tab (index 1).
        if (girdi.Tipler.Count == 0 || girdi.CaplarM.Count == 0)
        {
            QuadeLin.Ortak.Mesaj.Goster(this, OrtakDil.Metin(ahl.akr.aHY()), Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            kip.SelectedIndex = 1;
            return;
        }

        // Buttons are locked before the await and unlocked in finally, so a failed run still
        // re-enables them.
        aza = true;
        DugmeleriAyarla();
        UseWaitCursor = true;
        // Progress text shown for the duration of the run.
        onKontrol.Text = OrtakDil.Metin(ahl.akr.aHy());
        try
        {
            // The input is gathered on the UI thread before Task.Run, so the worker never reads
            // controls. A default token is passed, so this form cannot cancel a run. After the
            // await, execution resumes on the UI thread, where the grid can be updated.
            TasarimSihirbaziSonucu sonuc = await Task.Run(() =>
                KazikTasarimSihirbazi.Hesapla(ayx, girdi, default(CancellationToken)));
            ayy = sonuc;
            // Girdi is set only after a successful run and before ISonucuDoldur, which sorts by
            // Girdi.Hedef. Uygula reads Girdi.Kapsam, so both follow the last run, not the current
            // controls.
            Girdi = girdi;
            ISonucuDoldur();
        }
#pragma warning disable CA1031
        catch (Exception ex)
        {
            // The stored result is cleared and the exception message is shown in the status line.
            ayy = null;
            onKontrol.Text = OrtakDil.K(ahl.akr.aHZ(), ex.Message);
        }
#pragma warning restore CA1031
        finally
        {
            aza = false;
            UseWaitCursor = false;
            DugmeleriAyarla();
        }
    }

    /// <summary>
    /// Rebuilds the candidate grid and ayz from ayy, then selects the first row and updates the
    /// status line and buttons.
    /// </summary>
    private void ISonucuDoldur()
    {
        TasarimSihirbaziSonucu? sonuc = ayy;
        // The grid and ayz are cleared before the null check, so a null result leaves both empty
        // and still aligned.
        adaylar.Rows.Clear();
        ayz.Clear();
        if (sonuc is null)
        {
            return;
        }

        // Calculation notes go to the read-only text box under the grid.
        notlar.Text = string.Join(Environment.NewLine, sonuc.Notlar);
        // Row order is: recommendations in their own order, then the other passing candidates
        // sorted by the goal, then failing candidates by type, diameter and length.
        IEnumerable<SihirbazAdayi> sira = sonuc.Oneriler
            .Concat(KazikTasarimSihirbazi.Sirala(sonuc.Adaylar.Where(a => a.Gecer), Girdi.Hedef)
                .Where(a => !sonuc.Oneriler.Contains(a)))
            .Concat(sonuc.Adaylar.Where(a => !a.Gecer).OrderBy(a => a.Tip).ThenBy(a => a.CapM).ThenBy(a => a.BoyM));
        foreach (SihirbazAdayi a in sira)
        {
            // Only recommended rows get a 1-based rank in the first column and a green background;
            // failing rows are greyed.
            int oneri = sonuc.Oneriler.IndexOf(a);
            // The sixteen values map one to one to the sixteen columns added in
            // InitializeComponent. A count of zero, a non-positive capacity or a NaN settlement or
            // displacement shows a placeholder instead of a number. Rows.Add returns the new row's
            // index, which is used below for styling.
            int satir = adaylar.Rows.Add(
                oneri >= 0 ? ahl.akr.gM() + (oneri + 1) : ahl.akr.bf(),
                KazikTasarimSihirbazi.TipAdi(a.Tip),
                (a.CapM * 100d).ToString(ahl.akr.Bq()),
                a.BoyM.ToString(ahl.akr.BM()),
                a.Adet > 0 ? a.Adet.ToString() : ahl.akr.bF(),
                a.NX > 0 ? $"{a.NX}{ahl.akr.gm()}{a.NY}" : ahl.akr.bF(),
                a.NX > 0 ? $"{a.AralikXM.ToString(ahl.akr.av())}{ahl.akr.ap()}{a.AralikYM.ToString(ahl.akr.av())}" : ahl.akr.bF(),
                a.Adet > 0 ? a.MetrajM.ToString(ahl.akr.Bq()) : ahl.akr.bF(),
                a.Adet > 0 ? a.BetonM3.ToString(ahl.akr.gN()) : ahl.akr.bF(),
                a.Adet > 0 ? a.NMaksKn.ToString(ahl.akr.gn()) : ahl.akr.bF(),
                a.QtvKn > 0d ? a.QtvKn.ToString(ahl.akr.gn()) : ahl.akr.bF(),
                a.Adet > 0 ? ahl.akr.GW() + (a.Kullanim * 100d).ToString(ahl.akr.Bq()) : ahl.akr.bF(),
                double.IsNaN(a.OturmaMm) ? ahl.akr.bF() : a.OturmaMm.ToString(ahl.akr.gN()),
                a.GrupKapasiteKn > 0d ? a.GrupKapasiteKn.ToString(ahl.akr.gn()) : ahl.akr.bF(),
                double.IsNaN(a.YatayYMm) ? ahl.akr.bF() : a.YatayYMm.ToString(ahl.akr.gN()),
                a.Gecer ? (a.Not.Length > 0 ? a.Not : ahl.akr.gL()) : ahl.akr.gO() + a.Not);
            // Added right after its row so that indices stay aligned with adaylar.
            ayz.Add(a);
            DataGridViewRow row = adaylar.Rows[satir];
            if (oneri >= 0)
            {
                row.DefaultCellStyle.BackColor = Color.FromArgb(226, 242, 226);
            }
            else if (!a.Gecer)
            {
                row.DefaultCellStyle.ForeColor = Color.FromArgb(150, 150, 150);
            }
        }

        // With recommendations, the status line shows the total candidate count, the passing count
        // and the first recommendation's summary; otherwise it shows only the total.
        onKontrol.Text = sonuc.Oneriler.Count > 0
            ? OrtakDil.K(ahl.akr.gP(), sonuc.Adaylar.Count, sonuc.Adaylar.Count(a => a.Gecer), sonuc.Oneriler[0].Ozet)
            : OrtakDil.K(ahl.akr.go(), sonuc.Adaylar.Count);
        if (adaylar.Rows.Count > 0)
        {
            adaylar.ClearSelection();
            // Selecting the first row raises SelectionChanged, which refreshes the Uygula state.
            adaylar.Rows[0].Selected = true;
        }

        // Called directly as well, so the Uygula state is also correct when the grid is empty and
        // no selection event follows.
        DugmeleriAyarla();
    }

    /// <summary>
    /// Returns the candidate behind the selected grid row, or null when nothing is selected. Only
    /// the first selected row is read, because the grid disallows multiple selection.
    /// </summary>
    private SihirbazAdayi? IMarkaliAday()
    {
        if (adaylar.SelectedRows.Count == 0)
        {
            return null;
        }

        int indis = adaylar.SelectedRows[0].Index;
        // The bounds check guards against the row and ayz falling out of step.
        return indis >= 0 && indis < ayz.Count ? ayz[indis] : null;
    }

    private void SeciliDegisti(object? _, EventArgs __)
    {
        DugmeleriAyarla();
    }

    private void Uygula(object? _, EventArgs __)
    {
        SihirbazAdayi? aday = IMarkaliAday();
        // Passing is checked again here even though the button is disabled for failing rows.
        if (aday is null || !aday.Gecer)
        {
            return;
        }

        // The GuvenliAdaylar scope requires an extra confirmation before applying.
        if (Girdi.Kapsam == SihirbazKapsami.GuvenliAdaylar
            && QuadeLin.Ortak.Mesaj.Goster(this, OrtakDil.Metin(ahl.akr.gp()) + Environment.NewLine + Environment.NewLine + OrtakDil.Metin(ahl.akr.gQ()),
                Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
        {
            return;
        }

        // When the project already has piles, the user confirms replacing that count with the
        // candidate's count.
        if (ayx.Kaziklar.Count > 0
            && QuadeLin.Ortak.Mesaj.Goster(this, OrtakDil.K(ahl.akr.gq(), ayx.Kaziklar.Count, aday.Adet), Text,
                MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
        {
            return;
        }

        // Secilen is set only after every confirmation has passed. The caller reads it together
        // with the OK dialog result.
        Secilen = aday;
        DialogResult = DialogResult.OK;
        Close();
    }

    /// <summary>
    /// Creates and lays out the controls. The NumericUpDown limits set here, such as 3 to 60 for
    /// enKisaBoy and 0 to 300 for makineCap, are the ranges Ayarla clamps to. The five goal items
    /// must stay in the order of sHedefSira. The button panel flows right to left, so vazgec
    /// appears rightmost. Because vazgec is the CancelButton, Escape also runs Kapat. uygula starts
    /// disabled until DugmeleriAyarla finds a passing selected candidate.
    /// </summary>
    private void InitializeComponent()
    {
        kip = new TabControl();
        sayfaOnKontrol = new TabPage();
        onKontroller = new ListView();
        sutunMadde = new ColumnHeader();
        sutunDurum = new ColumnHeader();
        sutunAciklama = new ColumnHeader();
        onKontrolAciklama = new Label();
        sayfaKriterler = new TabPage();
        kazikTipleriEtiket = new Label();
        kazikTipleri = new CheckedListBox();
        caplarEtiket = new Label();
        caplar = new CheckedListBox();
        enKisaBoyEtiket = new Label();
        enKisaBoy = new NumericUpDown();
        enUzunBoyEtiket = new Label();
        enUzunBoy = new NumericUpDown();
        boyAdimiEtiket = new Label();
        boyAdimi = new NumericUpDown();
        makineCapEtiket = new Label();
        makineCap = new NumericUpDown();
        makineBoyEtiket = new Label();
        makineBoy = new NumericUpDown();
        enAzSdEtiket = new Label();
        enAzSd = new NumericUpDown();
        ekKenarEtiket = new Label();
        ekKenar = new NumericUpDown();
        kayaSoketiEtiket = new Label();
        kayaSoketi = new NumericUpDown();
        perdeAlti = new CheckBox();
        boslukEtiket = new Label();
        boslukGrid = new TextBox();
        kriterAciklama = new Label();
        sayfaHedef = new TabPage();
        kapsamGrubu = new GroupBox();
        radioGuvenli = new RadioButton();
        radioOnayli = new RadioButton();
        radioTumu = new RadioButton();
        hedefGrubu = new GroupBox();
        hedefEtiket = new Label();
        hedef = new ComboBox();
        izinOturmaEtiket = new Label();
        izinOturma = new NumericUpDown();
        kullanimSinirEtiket = new Label();
        kullanimSinir = new NumericUpDown();
        izinYatayEtiket = new Label();
        izinYatay = new NumericUpDown();
        ozAgirlik = new CheckBox();
        grupDenetimi = new CheckBox();
        yatayDenetim = new CheckBox();
        hedefAciklama = new Label();
        sayfaAdaylar = new TabPage();
        adaylar = new DataGridView();
        sutunSira = new DataGridViewTextBoxColumn();
        sutunTip = new DataGridViewTextBoxColumn();
        sutunCap = new DataGridViewTextBoxColumn();
        sutunBoy = new DataGridViewTextBoxColumn();
        sutunAdet = new DataGridViewTextBoxColumn();
        sutunDizilim = new DataGridViewTextBoxColumn();
        sutunAralik = new DataGridViewTextBoxColumn();
        sutunMetraj = new DataGridViewTextBoxColumn();
        sutunBeton = new DataGridViewTextBoxColumn();
        sutunNMaks = new DataGridViewTextBoxColumn();
        sutunQtv = new DataGridViewTextBoxColumn();
        sutunKullanim = new DataGridViewTextBoxColumn();
        sutunOturma = new DataGridViewTextBoxColumn();
        sutunGrup = new DataGridViewTextBoxColumn();
        sutunYatay = new DataGridViewTextBoxColumn();
        sutunNot = new DataGridViewTextBoxColumn();
        notlar = new TextBox();
        calistirPaneli = new FlowLayoutPanel();
        calistir = new Button();
        onKontrol = new Label();
        dugmePaneli = new FlowLayoutPanel();
        vazgec = new Button();
        uygula = new Button();
        sonraki = new Button();
        onceki = new Button();
        kip.SuspendLayout();
        sayfaOnKontrol.SuspendLayout();
        sayfaKriterler.SuspendLayout();
        sayfaHedef.SuspendLayout();
        sayfaAdaylar.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)enKisaBoy).BeginInit();
        ((System.ComponentModel.ISupportInitialize)enUzunBoy).BeginInit();
        ((System.ComponentModel.ISupportInitialize)boyAdimi).BeginInit();
        ((System.ComponentModel.ISupportInitialize)makineCap).BeginInit();
        ((System.ComponentModel.ISupportInitialize)makineBoy).BeginInit();
        ((System.ComponentModel.ISupportInitialize)enAzSd).BeginInit();
        ((System.ComponentModel.ISupportInitialize)ekKenar).BeginInit();
        ((System.ComponentModel.ISupportInitialize)kayaSoketi).BeginInit();
        ((System.ComponentModel.ISupportInitialize)izinOturma).BeginInit();
        ((System.ComponentModel.ISupportInitialize)kullanimSinir).BeginInit();
        ((System.ComponentModel.ISupportInitialize)izinYatay).BeginInit();
        kapsamGrubu.SuspendLayout();
        hedefGrubu.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)adaylar).BeginInit();
        calistirPaneli.SuspendLayout();
        dugmePaneli.SuspendLayout();
        SuspendLayout();
        //
        // kip
        //
        kip.Controls.Add(sayfaOnKontrol);
        kip.Controls.Add(sayfaKriterler);
        kip.Controls.Add(sayfaHedef);
        kip.Controls.Add(sayfaAdaylar);
        kip.Dock = DockStyle.Fill;
        kip.Location = new Point(0, 0);
        kip.Name = ahl.akr.gR();
        kip.SelectedIndex = 0;
        kip.Size = new Size(1040, 640);
        kip.TabIndex = 0;
        kip.SelectedIndexChanged += SekmeDegisti;
        //
        // sayfaOnKontrol
        //
        sayfaOnKontrol.Controls.Add(onKontroller);
        sayfaOnKontrol.Controls.Add(onKontrolAciklama);
        sayfaOnKontrol.Location = new Point(4, 24);
        sayfaOnKontrol.Name = ahl.akr.gr();
        sayfaOnKontrol.Padding = new Padding(8);
        sayfaOnKontrol.Size = new Size(1032, 612);
        sayfaOnKontrol.TabIndex = 0;
        sayfaOnKontrol.Text = ahl.akr.gS();
        sayfaOnKontrol.UseVisualStyleBackColor = true;
        //
        // onKontroller
        //
        onKontroller.Columns.AddRange(new ColumnHeader[] { sutunMadde, sutunDurum, sutunAciklama });
        onKontroller.Dock = DockStyle.Fill;
        onKontroller.FullRowSelect = true;
        onKontroller.HideSelection = false;
        onKontroller.Location = new Point(8, 8);
        onKontroller.Name = ahl.akr.gs();
        onKontroller.Size = new Size(1016, 456);
        onKontroller.TabIndex = 0;
        onKontroller.UseCompatibleStateImageBehavior = false;
        onKontroller.View = View.Details;
        //
        // sutunMadde
        //
        sutunMadde.Text = ahl.akr.gT();
        sutunMadde.Width = 200;
        //
        // sutunDurum
        //
        sutunDurum.Text = ahl.akr.bC();
        sutunDurum.Width = 80;
        //
        // sutunAciklama
        //
        sutunAciklama.Text = ahl.akr.gt();
        sutunAciklama.Width = 700;
        //
        // onKontrolAciklama
        //
        onKontrolAciklama.Dock = DockStyle.Bottom;
        onKontrolAciklama.Location = new Point(8, 464);
        onKontrolAciklama.Name = ahl.akr.gU();
        onKontrolAciklama.Padding = new Padding(4, 8, 4, 4);
        onKontrolAciklama.Size = new Size(1016, 140);
        onKontrolAciklama.TabIndex = 1;
        onKontrolAciklama.Text = ahl.akr.gu();
        //
        // sayfaKriterler
        //
        sayfaKriterler.Controls.Add(kazikTipleriEtiket);
        sayfaKriterler.Controls.Add(kazikTipleri);
        sayfaKriterler.Controls.Add(caplarEtiket);
        sayfaKriterler.Controls.Add(caplar);
        sayfaKriterler.Controls.Add(enKisaBoyEtiket);
        sayfaKriterler.Controls.Add(enKisaBoy);
        sayfaKriterler.Controls.Add(enUzunBoyEtiket);
        sayfaKriterler.Controls.Add(enUzunBoy);
        sayfaKriterler.Controls.Add(boyAdimiEtiket);
        sayfaKriterler.Controls.Add(boyAdimi);
        sayfaKriterler.Controls.Add(makineCapEtiket);
        sayfaKriterler.Controls.Add(makineCap);
        sayfaKriterler.Controls.Add(makineBoyEtiket);
        sayfaKriterler.Controls.Add(makineBoy);
        sayfaKriterler.Controls.Add(enAzSdEtiket);
        sayfaKriterler.Controls.Add(enAzSd);
        sayfaKriterler.Controls.Add(ekKenarEtiket);
        sayfaKriterler.Controls.Add(ekKenar);
        sayfaKriterler.Controls.Add(kayaSoketiEtiket);
        sayfaKriterler.Controls.Add(kayaSoketi);
        sayfaKriterler.Controls.Add(perdeAlti);
        sayfaKriterler.Controls.Add(boslukEtiket);
        sayfaKriterler.Controls.Add(boslukGrid);
        sayfaKriterler.Controls.Add(kriterAciklama);
        sayfaKriterler.Location = new Point(4, 24);
        sayfaKriterler.Name = ahl.akr.gV();
        sayfaKriterler.Padding = new Padding(8);
        sayfaKriterler.Size = new Size(1032, 612);
        sayfaKriterler.TabIndex = 1;
        sayfaKriterler.Text = ahl.akr.gv();
        sayfaKriterler.UseVisualStyleBackColor = true;
        //
        // kazikTipleriEtiket
        //
        kazikTipleriEtiket.Location = new Point(12, 12);
        kazikTipleriEtiket.Name = ahl.akr.gW();
        kazikTipleriEtiket.Size = new Size(300, 20);
        kazikTipleriEtiket.TabIndex = 0;
        kazikTipleriEtiket.Text = ahl.akr.gw();
        //
        // kazikTipleri
        //
        kazikTipleri.CheckOnClick = true;
        kazikTipleri.FormattingEnabled = true;
        kazikTipleri.Location = new Point(12, 36);
        kazikTipleri.Name = ahl.akr.gX();
        kazikTipleri.Size = new Size(300, 148);
        kazikTipleri.TabIndex = 1;
        //
        // caplarEtiket
        //
        caplarEtiket.Location = new Point(330, 12);
        caplarEtiket.Name = ahl.akr.gx();
        caplarEtiket.Size = new Size(170, 20);
        caplarEtiket.TabIndex = 2;
        caplarEtiket.Text = ahl.akr.gY();
        //
        // caplar
        //
        caplar.CheckOnClick = true;
        caplar.FormattingEnabled = true;
        caplar.Location = new Point(330, 36);
        caplar.Name = ahl.akr.gy();
        caplar.Size = new Size(170, 202);
        caplar.TabIndex = 3;
        //
        // enKisaBoyEtiket
        //
        enKisaBoyEtiket.Location = new Point(530, 16);
        enKisaBoyEtiket.Name = ahl.akr.gZ();
        enKisaBoyEtiket.Size = new Size(300, 20);
        enKisaBoyEtiket.TabIndex = 4;
        enKisaBoyEtiket.Text = ahl.akr.gz();
        //
        // enKisaBoy
        //
        enKisaBoy.Location = new Point(840, 14);
        enKisaBoy.Maximum = 60m;
        enKisaBoy.Minimum = 3m;
        enKisaBoy.Name = ahl.akr.HA();
        enKisaBoy.Size = new Size(90, 23);
        enKisaBoy.TabIndex = 5;
        enKisaBoy.Value = 10m;
        //
        // enUzunBoyEtiket
        //
        enUzunBoyEtiket.Location = new Point(530, 48);
        enUzunBoyEtiket.Name = ahl.akr.Ha();
        enUzunBoyEtiket.Size = new Size(300, 20);
        enUzunBoyEtiket.TabIndex = 6;
        enUzunBoyEtiket.Text = ahl.akr.HB();
        //
        // enUzunBoy
        //
        enUzunBoy.Location = new Point(840, 46);
        enUzunBoy.Maximum = 80m;
        enUzunBoy.Minimum = 3m;
        enUzunBoy.Name = ahl.akr.Hb();
        enUzunBoy.Size = new Size(90, 23);
        enUzunBoy.TabIndex = 7;
        enUzunBoy.Value = 30m;
        //
        // boyAdimiEtiket
        //
        boyAdimiEtiket.Location = new Point(530, 80);
        boyAdimiEtiket.Name = ahl.akr.HC();
        boyAdimiEtiket.Size = new Size(300, 20);
        boyAdimiEtiket.TabIndex = 8;
        boyAdimiEtiket.Text = ahl.akr.Hc();
        //
        // boyAdimi
        //
        boyAdimi.DecimalPlaces = 1;
        boyAdimi.Increment = 0.5m;
        boyAdimi.Location = new Point(840, 78);
        boyAdimi.Maximum = 10m;
        boyAdimi.Minimum = 0.5m;
        boyAdimi.Name = ahl.akr.HD();
        boyAdimi.Size = new Size(90, 23);
        boyAdimi.TabIndex = 9;
        boyAdimi.Value = 1m;
        //
        // makineCapEtiket
        //
        makineCapEtiket.Location = new Point(530, 112);
        makineCapEtiket.Name = ahl.akr.Hd();
        makineCapEtiket.Size = new Size(300, 20);
        makineCapEtiket.TabIndex = 10;
        makineCapEtiket.Text = ahl.akr.HE();
        //
        // makineCap
        //
        makineCap.Increment = 5m;
        makineCap.Location = new Point(840, 110);
        makineCap.Maximum = 300m;
        makineCap.Name = ahl.akr.He();
        makineCap.Size = new Size(90, 23);
        makineCap.TabIndex = 11;
        makineCap.Value = 0m;
        //
        // makineBoyEtiket
        //
        makineBoyEtiket.Location = new Point(530, 144);
        makineBoyEtiket.Name = ahl.akr.HF();
        makineBoyEtiket.Size = new Size(300, 20);
        makineBoyEtiket.TabIndex = 12;
        makineBoyEtiket.Text = ahl.akr.Hf();
        //
        // makineBoy
        //
        makineBoy.Location = new Point(840, 142);
        makineBoy.Maximum = 100m;
        makineBoy.Name = ahl.akr.HG();
        makineBoy.Size = new Size(90, 23);
        makineBoy.TabIndex = 13;
        makineBoy.Value = 0m;
        //
        // enAzSdEtiket
        //
        enAzSdEtiket.Location = new Point(530, 176);
        enAzSdEtiket.Name = ahl.akr.Hg();
        enAzSdEtiket.Size = new Size(300, 20);
        enAzSdEtiket.TabIndex = 14;
        enAzSdEtiket.Text = ahl.akr.HH();
        //
        // enAzSd
        //
        enAzSd.DecimalPlaces = 1;
        enAzSd.Increment = 0.5m;
        enAzSd.Location = new Point(840, 174);
        enAzSd.Maximum = 8m;
        enAzSd.Minimum = 2.5m;
        enAzSd.Name = ahl.akr.Hh();
        enAzSd.Size = new Size(90, 23);
        enAzSd.TabIndex = 15;
        enAzSd.Value = 3.0m;
        //
        // ekKenarEtiket
        //
        ekKenarEtiket.Location = new Point(530, 208);
        ekKenarEtiket.Name = ahl.akr.HI();
        ekKenarEtiket.Size = new Size(300, 20);
        ekKenarEtiket.TabIndex = 16;
        ekKenarEtiket.Text = ahl.akr.Hi();
        //
        // ekKenar
        //
        ekKenar.DecimalPlaces = 2;
        ekKenar.Increment = 0.05m;
        ekKenar.Location = new Point(840, 206);
        ekKenar.Maximum = 5m;
        ekKenar.Name = ahl.akr.HJ();
        ekKenar.Size = new Size(90, 23);
        ekKenar.TabIndex = 17;
        ekKenar.Value = 0m;
        //
        // kayaSoketiEtiket
        //
        kayaSoketiEtiket.Location = new Point(530, 240);
        kayaSoketiEtiket.Name = ahl.akr.Hj();
        kayaSoketiEtiket.Size = new Size(300, 20);
        kayaSoketiEtiket.TabIndex = 18;
        kayaSoketiEtiket.Text = ahl.akr.HK();
        //
        // kayaSoketi
        //
        kayaSoketi.DecimalPlaces = 1;
        kayaSoketi.Increment = 0.5m;
        kayaSoketi.Location = new Point(840, 238);
        kayaSoketi.Maximum = 20m;
        kayaSoketi.Name = ahl.akr.Hk();
        kayaSoketi.Size = new Size(90, 23);
        kayaSoketi.TabIndex = 19;
        kayaSoketi.Value = 0m;
        //
        // perdeAlti
        //
        perdeAlti.Checked = true;
        perdeAlti.CheckState = CheckState.Checked;
        perdeAlti.Location = new Point(530, 262);
        perdeAlti.Name = ahl.akr.HL();
        perdeAlti.Size = new Size(440, 24);
        perdeAlti.TabIndex = 20;
        perdeAlti.Text = ahl.akr.Hl();
        perdeAlti.UseVisualStyleBackColor = true;
        //
        // boslukEtiket
        //
        boslukEtiket.Location = new Point(12, 256);
        boslukEtiket.Name = ahl.akr.HM();
        boslukEtiket.Size = new Size(500, 20);
        boslukEtiket.TabIndex = 21;
        boslukEtiket.Text = ahl.akr.Hm();
        //
        // boslukGrid
        //
        boslukGrid.AcceptsReturn = true;
        boslukGrid.Font = new Font(ahl.akr.HN(), 9f);
        boslukGrid.Location = new Point(12, 280);
        boslukGrid.Multiline = true;
        boslukGrid.Name = ahl.akr.Hn();
        boslukGrid.ScrollBars = ScrollBars.Vertical;
        boslukGrid.Size = new Size(490, 130);
        boslukGrid.TabIndex = 22;
        //
        // kriterAciklama
        //
        kriterAciklama.Location = new Point(12, 430);
        kriterAciklama.Name = ahl.akr.HO();
        kriterAciklama.Size = new Size(1000, 80);
        kriterAciklama.TabIndex = 23;
        kriterAciklama.Text = ahl.akr.Ho();
        //
        // sayfaHedef
        //
        sayfaHedef.Controls.Add(kapsamGrubu);
        sayfaHedef.Controls.Add(hedefGrubu);
        sayfaHedef.Controls.Add(hedefAciklama);
        sayfaHedef.Location = new Point(4, 24);
        sayfaHedef.Name = ahl.akr.HP();
        sayfaHedef.Padding = new Padding(8);
        sayfaHedef.Size = new Size(1032, 612);
        sayfaHedef.TabIndex = 2;
        sayfaHedef.Text = ahl.akr.Hp();
        sayfaHedef.UseVisualStyleBackColor = true;
        //
        // kapsamGrubu
        //
        kapsamGrubu.Controls.Add(radioGuvenli);
        kapsamGrubu.Controls.Add(radioOnayli);
        kapsamGrubu.Controls.Add(radioTumu);
        kapsamGrubu.Location = new Point(12, 12);
        kapsamGrubu.Name = ahl.akr.HQ();
        kapsamGrubu.Size = new Size(500, 275);
        kapsamGrubu.TabIndex = 0;
        kapsamGrubu.TabStop = false;
        kapsamGrubu.Text = ahl.akr.Hq();
        //
        // radioGuvenli
        //
        radioGuvenli.Location = new Point(14, 26);
        radioGuvenli.Name = ahl.akr.HR();
        radioGuvenli.Size = new Size(470, 60);
        radioGuvenli.TabIndex = 0;
        radioGuvenli.Text = ahl.akr.Hr();
        radioGuvenli.TextAlign = ContentAlignment.TopLeft;
        radioGuvenli.CheckAlign = ContentAlignment.TopLeft;
        radioGuvenli.UseVisualStyleBackColor = true;
        //
        // radioOnayli
        //
        radioOnayli.Location = new Point(14, 92);
        radioOnayli.Name = ahl.akr.HS();
        radioOnayli.Size = new Size(470, 60);
        radioOnayli.TabIndex = 1;
        radioOnayli.Text = ahl.akr.Hs();
        radioOnayli.TextAlign = ContentAlignment.TopLeft;
        radioOnayli.CheckAlign = ContentAlignment.TopLeft;
        radioOnayli.UseVisualStyleBackColor = true;
        radioOnayli.Checked = true;
        radioOnayli.TabStop = true;
        //
        // radioTumu
        //
        radioTumu.Location = new Point(14, 158);
        radioTumu.Name = ahl.akr.HT();
        radioTumu.Size = new Size(470, 60);
        radioTumu.TabIndex = 2;
        radioTumu.Text = ahl.akr.Ht();
        radioTumu.TextAlign = ContentAlignment.TopLeft;
        radioTumu.CheckAlign = ContentAlignment.TopLeft;
        radioTumu.UseVisualStyleBackColor = true;
        //
        // hedefGrubu
        //
        hedefGrubu.Controls.Add(hedefEtiket);
        hedefGrubu.Controls.Add(hedef);
        hedefGrubu.Controls.Add(izinOturmaEtiket);
        hedefGrubu.Controls.Add(izinOturma);
        hedefGrubu.Controls.Add(kullanimSinirEtiket);
        hedefGrubu.Controls.Add(kullanimSinir);
        hedefGrubu.Controls.Add(izinYatayEtiket);
        hedefGrubu.Controls.Add(izinYatay);
        hedefGrubu.Controls.Add(ozAgirlik);
        hedefGrubu.Controls.Add(grupDenetimi);
        hedefGrubu.Controls.Add(yatayDenetim);
        hedefGrubu.Location = new Point(530, 12);
        hedefGrubu.Name = ahl.akr.HU();
        hedefGrubu.Size = new Size(480, 275);
        hedefGrubu.TabIndex = 1;
        hedefGrubu.TabStop = false;
        hedefGrubu.Text = ahl.akr.Hu();
        //
        // hedefEtiket
        //
        hedefEtiket.Location = new Point(14, 30);
        hedefEtiket.Name = ahl.akr.HV();
        hedefEtiket.Size = new Size(140, 20);
        hedefEtiket.TabIndex = 0;
        hedefEtiket.Text = ahl.akr.Hv();
        //
        // hedef
        //
        hedef.DropDownStyle = ComboBoxStyle.DropDownList;
        hedef.FormattingEnabled = true;
        hedef.Items.AddRange(new object[] { ahl.akr.HW(), ahl.akr.Hw(), ahl.akr.HX(), ahl.akr.Hx(), ahl.akr.HY() });
        hedef.Location = new Point(160, 27);
        hedef.Name = ahl.akr.Hy();
        hedef.Size = new Size(300, 23);
        hedef.TabIndex = 1;
        //
        // izinOturmaEtiket
        //
        izinOturmaEtiket.Location = new Point(14, 72);
        izinOturmaEtiket.Name = ahl.akr.HZ();
        izinOturmaEtiket.Size = new Size(250, 36);
        izinOturmaEtiket.TabIndex = 2;
        izinOturmaEtiket.Text = ahl.akr.Hz();
        //
        // izinOturma
        //
        izinOturma.Location = new Point(370, 72);
        izinOturma.Maximum = 500m;
        izinOturma.Name = ahl.akr.hA();
        izinOturma.Size = new Size(90, 23);
        izinOturma.TabIndex = 3;
        izinOturma.Value = 50m;
        //
        // kullanimSinirEtiket
        //
        kullanimSinirEtiket.Location = new Point(14, 118);
        kullanimSinirEtiket.Name = ahl.akr.ha();
        kullanimSinirEtiket.Size = new Size(250, 20);
        kullanimSinirEtiket.TabIndex = 4;
        kullanimSinirEtiket.Text = ahl.akr.hB();
        //
        // kullanimSinir
        //
        kullanimSinir.Location = new Point(370, 116);
        kullanimSinir.Maximum = 100m;
        kullanimSinir.Minimum = 50m;
        kullanimSinir.Name = ahl.akr.hb();
        kullanimSinir.Size = new Size(90, 23);
        kullanimSinir.TabIndex = 5;
        kullanimSinir.Value = 100m;
        //
        // izinYatayEtiket
        //
        izinYatayEtiket.Location = new Point(14, 152);
        izinYatayEtiket.Name = ahl.akr.hC();
        izinYatayEtiket.Size = new Size(340, 20);
        izinYatayEtiket.TabIndex = 6;
        izinYatayEtiket.Text = ahl.akr.hc();
        //
        // izinYatay
        //
        izinYatay.Location = new Point(370, 150);
        izinYatay.Maximum = 200m;
        izinYatay.Name = ahl.akr.hD();
        izinYatay.Size = new Size(90, 23);
        izinYatay.TabIndex = 7;
        izinYatay.Value = 25m;
        //
        // ozAgirlik
        //
        ozAgirlik.Checked = true;
        ozAgirlik.CheckState = CheckState.Checked;
        ozAgirlik.Location = new Point(14, 186);
        ozAgirlik.Name = ahl.akr.hd();
        ozAgirlik.Size = new Size(450, 24);
        ozAgirlik.TabIndex = 8;
        ozAgirlik.Text = ahl.akr.hE();
        ozAgirlik.UseVisualStyleBackColor = true;
        //
        // grupDenetimi
        //
        grupDenetimi.Checked = true;
        grupDenetimi.CheckState = CheckState.Checked;
        grupDenetimi.Location = new Point(14, 212);
        grupDenetimi.Name = ahl.akr.he();
        grupDenetimi.Size = new Size(450, 24);
        grupDenetimi.TabIndex = 9;
        grupDenetimi.Text = ahl.akr.hF();
        grupDenetimi.UseVisualStyleBackColor = true;
        //
        // yatayDenetim
        //
        yatayDenetim.Checked = true;
        yatayDenetim.CheckState = CheckState.Checked;
        yatayDenetim.Location = new Point(14, 238);
        yatayDenetim.Name = ahl.akr.hf();
        yatayDenetim.Size = new Size(450, 24);
        yatayDenetim.TabIndex = 10;
        yatayDenetim.Text = ahl.akr.hG();
        yatayDenetim.UseVisualStyleBackColor = true;
        //
        // hedefAciklama
        //
        hedefAciklama.Location = new Point(12, 300);
        hedefAciklama.Name = ahl.akr.hg();
        hedefAciklama.Size = new Size(1000, 100);
        hedefAciklama.TabIndex = 2;
        hedefAciklama.Text = ahl.akr.hH();
        //
        // sayfaAdaylar
        //
        sayfaAdaylar.Controls.Add(adaylar);
        sayfaAdaylar.Controls.Add(notlar);
        sayfaAdaylar.Controls.Add(calistirPaneli);
        sayfaAdaylar.Location = new Point(4, 24);
        sayfaAdaylar.Name = ahl.akr.hh();
        sayfaAdaylar.Padding = new Padding(8);
        sayfaAdaylar.Size = new Size(1032, 612);
        sayfaAdaylar.TabIndex = 3;
        sayfaAdaylar.Text = ahl.akr.hI();
        sayfaAdaylar.UseVisualStyleBackColor = true;
        //
        // adaylar
        //
        adaylar.AllowUserToAddRows = false;
        adaylar.AllowUserToDeleteRows = false;
        adaylar.AllowUserToResizeRows = false;
        adaylar.BackgroundColor = Color.White;
        adaylar.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        adaylar.Columns.AddRange(new DataGridViewColumn[]
        {
            sutunSira, sutunTip, sutunCap, sutunBoy, sutunAdet, sutunDizilim, sutunAralik, sutunMetraj,
            sutunBeton, sutunNMaks, sutunQtv, sutunKullanim, sutunOturma, sutunGrup, sutunYatay, sutunNot,
        });
        adaylar.Dock = DockStyle.Fill;
        adaylar.Location = new Point(8, 44);
        adaylar.MultiSelect = false;
        adaylar.Name = ahl.akr.hi();
        adaylar.ReadOnly = true;
        adaylar.RowHeadersVisible = false;
        adaylar.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        adaylar.Size = new Size(1016, 420);
        adaylar.TabIndex = 1;
        adaylar.SelectionChanged += SeciliDegisti;
        //
        // sutunSira
        //
        sutunSira.HeaderText = ahl.akr.hJ();
        sutunSira.Name = ahl.akr.hj();
        sutunSira.ReadOnly = true;
        sutunSira.Width = 50;
        //
        // sutunTip
        //
        sutunTip.HeaderText = ahl.akr.hK();
        sutunTip.Name = ahl.akr.hk();
        sutunTip.ReadOnly = true;
        sutunTip.Width = 170;
        //
        // sutunCap
        //
        sutunCap.HeaderText = ahl.akr.hL();
        sutunCap.Name = ahl.akr.hl();
        sutunCap.ReadOnly = true;
        sutunCap.Width = 60;
        //
        // sutunBoy
        //
        sutunBoy.HeaderText = ahl.akr.hM();
        sutunBoy.Name = ahl.akr.hm();
        sutunBoy.ReadOnly = true;
        sutunBoy.Width = 55;
        //
        // sutunAdet
        //
        sutunAdet.HeaderText = ahl.akr.hN();
        sutunAdet.Name = ahl.akr.Gf();
        sutunAdet.ReadOnly = true;
        sutunAdet.Width = 50;
        //
        // sutunDizilim
        //
        sutunDizilim.HeaderText = ahl.akr.hn();
        sutunDizilim.Name = ahl.akr.hO();
        sutunDizilim.ReadOnly = true;
        sutunDizilim.Width = 60;
        //
        // sutunAralik
        //
        sutunAralik.HeaderText = ahl.akr.ho();
        sutunAralik.Name = ahl.akr.hP();
        sutunAralik.ReadOnly = true;
        sutunAralik.Width = 90;
        //
        // sutunMetraj
        //
        sutunMetraj.HeaderText = ahl.akr.hp();
        sutunMetraj.Name = ahl.akr.hQ();
        sutunMetraj.ReadOnly = true;
        sutunMetraj.Width = 80;
        //
        // sutunBeton
        //
        sutunBeton.HeaderText = ahl.akr.hq();
        sutunBeton.Name = ahl.akr.hR();
        sutunBeton.ReadOnly = true;
        sutunBeton.Width = 80;
        //
        // sutunNMaks
        //
        sutunNMaks.HeaderText = ahl.akr.hr();
        sutunNMaks.Name = ahl.akr.hS();
        sutunNMaks.ReadOnly = true;
        sutunNMaks.Width = 90;
        //
        // sutunQtv
        //
        sutunQtv.HeaderText = ahl.akr.hs();
        sutunQtv.Name = ahl.akr.hT();
        sutunQtv.ReadOnly = true;
        sutunQtv.Width = 80;
        //
        // sutunKullanim
        //
        sutunKullanim.HeaderText = ahl.akr.ht();
        sutunKullanim.Name = ahl.akr.hU();
        sutunKullanim.ReadOnly = true;
        sutunKullanim.Width = 70;
        //
        // sutunOturma
        //
        sutunOturma.HeaderText = ahl.akr.hu();
        sutunOturma.Name = ahl.akr.hV();
        sutunOturma.ReadOnly = true;
        sutunOturma.Width = 85;
        //
        // sutunGrup
        //
        sutunGrup.HeaderText = ahl.akr.hv();
        sutunGrup.Name = ahl.akr.hW();
        sutunGrup.ReadOnly = true;
        sutunGrup.Width = 80;
        //
        // sutunYatay
        //
        sutunYatay.HeaderText = ahl.akr.hw();
        sutunYatay.Name = ahl.akr.hX();
        sutunYatay.ReadOnly = true;
        sutunYatay.Width = 65;
        //
        // sutunNot
        //
        sutunNot.HeaderText = ahl.akr.hx();
        sutunNot.Name = ahl.akr.hY();
        sutunNot.ReadOnly = true;
        sutunNot.Width = 260;
        //
        // notlar
        //
        notlar.BackColor = Color.FromArgb(250, 250, 250);
        notlar.Dock = DockStyle.Bottom;
        notlar.Location = new Point(8, 464);
        notlar.Multiline = true;
        notlar.Name = ahl.akr.hy();
        notlar.ReadOnly = true;
        notlar.ScrollBars = ScrollBars.Vertical;
        notlar.Size = new Size(1016, 140);
        notlar.TabIndex = 2;
        //
        // calistirPaneli
        //
        calistirPaneli.Controls.Add(calistir);
        calistirPaneli.Controls.Add(onKontrol);
        calistirPaneli.Dock = DockStyle.Top;
        calistirPaneli.Location = new Point(8, 8);
        calistirPaneli.Name = ahl.akr.hZ();
        calistirPaneli.Size = new Size(1016, 36);
        calistirPaneli.TabIndex = 0;
        calistirPaneli.WrapContents = false;
        //
        // calistir
        //
        calistir.Font = new Font(ahl.akr.K(), 9f, FontStyle.Bold);
        calistir.Location = new Point(3, 3);
        calistir.Name = ahl.akr.hz();
        calistir.Size = new Size(150, 28);
        calistir.TabIndex = 0;
        calistir.Text = ahl.akr.IA();
        calistir.UseVisualStyleBackColor = true;
        calistir.Click += Calistir;
        //
        // onKontrol
        //
        onKontrol.AutoSize = true;
        onKontrol.Location = new Point(159, 0);
        onKontrol.Name = ahl.akr.Ia();
        onKontrol.Padding = new Padding(8, 8, 0, 0);
        onKontrol.Size = new Size(300, 23);
        onKontrol.TabIndex = 1;
        onKontrol.Text = ahl.akr.IB();
        //
        // dugmePaneli
        //
        dugmePaneli.Controls.Add(vazgec);
        dugmePaneli.Controls.Add(uygula);
        dugmePaneli.Controls.Add(sonraki);
        dugmePaneli.Controls.Add(onceki);
        dugmePaneli.Dock = DockStyle.Bottom;
        dugmePaneli.FlowDirection = FlowDirection.RightToLeft;
        dugmePaneli.Location = new Point(0, 640);
        dugmePaneli.Name = ahl.akr.fq();
        dugmePaneli.Padding = new Padding(6);
        dugmePaneli.Size = new Size(1040, 48);
        dugmePaneli.TabIndex = 1;
        //
        // vazgec
        //
        vazgec.Name = ahl.akr.Ib();
        vazgec.Size = new Size(100, 30);
        vazgec.TabIndex = 0;
        vazgec.Text = ahl.akr.IC();
        vazgec.UseVisualStyleBackColor = true;
        vazgec.Click += Kapat;
        //
        // uygula
        //
        uygula.Enabled = false;
        uygula.Font = new Font(ahl.akr.K(), 9f, FontStyle.Bold);
        uygula.Name = ahl.akr.fs();
        uygula.Size = new Size(160, 30);
        uygula.TabIndex = 1;
        uygula.Text = ahl.akr.Ic();
        uygula.UseVisualStyleBackColor = true;
        uygula.Click += Uygula;
        //
        // sonraki
        //
        sonraki.Name = ahl.akr.ID();
        sonraki.Size = new Size(100, 30);
        sonraki.TabIndex = 2;
        sonraki.Text = ahl.akr.Id();
        sonraki.UseVisualStyleBackColor = true;
        sonraki.Click += SonrakiOnerModu;
        //
        // onceki
        //
        onceki.Name = ahl.akr.IE();
        onceki.Size = new Size(100, 30);
        onceki.TabIndex = 3;
        onceki.Text = ahl.akr.Ie();
        onceki.UseVisualStyleBackColor = true;
        onceki.Click += OnceOnerModu;
        //
        // KazikTasarimSihirbaziPenceresi
        //
        AutoScaleDimensions = new SizeF(7f, 15f);
        AutoScaleMode = AutoScaleMode.Font;
        CancelButton = vazgec;
        ClientSize = new Size(1040, 688);
        Controls.Add(kip);
        Controls.Add(dugmePaneli);
        Font = new Font(ahl.akr.K(), 9f);
        MinimizeBox = false;
        MinimumSize = new Size(900, 600);
        Name = ahl.akr.IF();
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = ahl.akr.If();
        kip.ResumeLayout(false);
        sayfaOnKontrol.ResumeLayout(false);
        sayfaKriterler.ResumeLayout(false);
        sayfaHedef.ResumeLayout(false);
        sayfaAdaylar.ResumeLayout(false);
        sayfaAdaylar.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)enKisaBoy).EndInit();
        ((System.ComponentModel.ISupportInitialize)enUzunBoy).EndInit();
        ((System.ComponentModel.ISupportInitialize)boyAdimi).EndInit();
        ((System.ComponentModel.ISupportInitialize)makineCap).EndInit();
        ((System.ComponentModel.ISupportInitialize)makineBoy).EndInit();
        ((System.ComponentModel.ISupportInitialize)enAzSd).EndInit();
        ((System.ComponentModel.ISupportInitialize)ekKenar).EndInit();
        ((System.ComponentModel.ISupportInitialize)kayaSoketi).EndInit();
        ((System.ComponentModel.ISupportInitialize)izinOturma).EndInit();
        ((System.ComponentModel.ISupportInitialize)kullanimSinir).EndInit();
        ((System.ComponentModel.ISupportInitialize)izinYatay).EndInit();
        kapsamGrubu.ResumeLayout(false);
        hedefGrubu.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)adaylar).EndInit();
        calistirPaneli.ResumeLayout(false);
        calistirPaneli.PerformLayout();
        dugmePaneli.ResumeLayout(false);
        ResumeLayout(false);
    }
}
