/*
 * Edits the workspace's analysis settings and soil-nail settings in a modal form with two tabs.
 * The constructor creates the controls, builds both tabs on running y-coordinates, and then
 * LoadState copies values from the shared WorkspaceState into the controls. The tabs must be built
 * before loading, because setting a selected index on an empty combo box throws. OK and Apply both
 * run SaveState, which parses the controls back into the same state objects, writes the soil-nail
 * part through SaveSoilNail and marks the workspace dirty; Cancel writes nothing. Change handlers
 * on the basis, single-source, solver, seismic and crack-mode controls keep enabled states and the
 * preview text matched to the current choices.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using QuadeLin.Ortak;
using Renvefen.Core;
using Renvefen.Core.Uygulama;

namespace Renvefen.Ui;

/// <summary>
/// Operational analysis-settings window.
/// </summary>
public sealed class AnalysisSettingsDialog : Form
{
    /// <summary>
    /// Shared workspace state: LoadState only reads it, while SaveState assigns into its Settings,
    /// Factors, Search, Seismic, Sensitivity and ZeminCivisiAyarlari objects in place rather than
    /// replacing them.
    /// </summary>
    private readonly WorkspaceState _state;

    private System.ComponentModel.IContainer? components = null;
    private TabControl _tabs;
    private TabPage _designTab;
    private Panel _designIcerik;
    private TabPage _soilNailTab;
    private Panel _soilNailIcerik;
    private Panel _buttonPanel;
    private Button _okButton;
    private Button _applyButton;
    private Button _cancelButton;
    private Button _defaultsButton;

    // ---- Design and analysis ---------------------------------------
    private readonly ComboBox _basis = new();
    private readonly CheckBox _singleSource = new();
    private readonly ComboBox _solver = new();
    private readonly ComboBox _cohesion = new();

    /// <summary>
    /// Runs parallel to _solver.Items: combo index i stands for _availableSolvers[i]. Only solvers
    /// that AppOptions.IsVisible accepts are added, so a combo index cannot be used as a
    /// SolverChoice value directly.
    /// </summary>
    private readonly List<SolverChoice> _availableSolvers = new();

    // ---- Partial factors -------------------------------------------
    private readonly TextBox _permUnf = new();
    private readonly TextBox _permFav = new();
    private readonly TextBox _varUnf = new();
    private readonly TextBox _varFav = new();
    private readonly TextBox _earth = new();

    // ---- Safety factors --------------------------------------------
    private readonly TextBox _staticFactor = new();
    private readonly TextBox _seismicFactor = new();

    // ---- Seismic----
    private readonly CheckBox _seismic = new();
    private readonly TextBox _sds = new();
    private readonly TextBox _st = new();

    // ---- Search controls -------------------------------------------
    private readonly TextBox _minSlices = new();
    private readonly TextBox _waterUnit = new();
    private readonly TextBox _defaultCu = new();

    // ---- Sensitivity -----------------------------------------------
    private readonly TextBox _maxPercent = new();
    private readonly TextBox _stepPercent = new();
    private readonly CheckBox _includeInternalFriction = new();
    private readonly CheckBox _includeCohesion = new();

    // ---- Interface -------------------------------------------------
    private readonly ComboBox _language = new();
    private readonly Label _livePreview = new();
    private readonly Label _regulationLabel = new();

    // ---- Soil-nail section -----------------------------------------
    private readonly ComboBox _ngEsas = new();
    private readonly ComboBox _ngSozlesme = new();
    private readonly ComboBox _ngYontem = new();
    private readonly ComboBox _ngCekmeKipi = new();
    /// <summary>
    /// Depth spinner from 0.10 to 20 with a 0.10 step. It starts at 1.0 and is enabled only for the
    /// assumed-depth crack mode.
    /// </summary>
    private readonly NumericUpDown _ngDerinlik = AnalysisSettingsDialog.Kapsayici(1.0m, 0.10m, 20m, 2, 0.10m);
    private readonly CheckBox _ngSuDolu = new();
    private readonly ComboBox _ngZeminDirenci = new();
    private readonly CheckBox _ngAnormalRisk = new();
    /// <summary>
    /// Spinner from 1.0 to 2.0 in 0.05 steps. Its starting value 1.0 sits at the minimum.
    /// </summary>
    private readonly NumericUpDown _ngGammaSd = AnalysisSettingsDialog.Kapsayici(1.0m, 1.0m, 2.0m, 2, 0.05m);
    private readonly ComboBox _ngTmax = new();
    private readonly ComboBox _ngKaymaYontemi = new();
    private readonly ComboBox _ngKaymaDeprem = new();
    private readonly ComboBox _ngKabarmaSure = new();
    private readonly ComboBox _ngKabarmaNc = new();
    /// <summary>
    /// The starting value 2.00 equals the maximum, so this spinner can only be stepped down, to as
    /// low as 1.50.
    /// </summary>
    private readonly NumericUpDown _ngDenGammaD = AnalysisSettingsDialog.Kapsayici(2.00m, 1.50m, 2.00m, 2, 0.05m);
    private readonly ComboBox _ngDenKsi = new();
    /// <summary>
    /// Starts at 1.25 inside the range 1.1 to 1.5. The double literals are cast to decimal because
    /// NumericUpDown works in decimal.
    /// </summary>
    private readonly NumericUpDown _ngDenK = AnalysisSettingsDialog.Kapsayici((decimal)1.25, (decimal)1.1, (decimal)1.5, 2, (decimal)0.05);

    /// <summary>
    /// The order matters. InitializeComponent must create the tab pages and buttons before their
    /// Text is set, and the layout builders must fill the combo boxes before LoadState selects
    /// indexes in them. UpdatePreview runs last so the preview matches the loaded basis.
    /// </summary>
    public AnalysisSettingsDialog(WorkspaceState state)
    {
        _state = state;
        InitializeComponent();
        Text = U.Pick("Analysis Settings", "Analiz Ayarları");
        _designTab.Text = U.Pick("Design and Analysis", "Tasarım ve Analiz");
        _soilNailTab.Text = U.Pick("Soil Nail", "Zemin Çivisi");
        _okButton.Text = U.Pick("OK", "Tamam");
        _applyButton.Text = U.T.Apply.S;
        _cancelButton.Text = U.T.Cancel.S;
        _defaultsButton.Text = U.T.Defaults.S;
        BuildLayout();
        BuildSoilNailTab();
        LoadState();
        UpdatePreview();
    }

    /// <summary>
    /// Gets a value indicating whether Apply was pressed.
    /// </summary>
    public bool Applied { get; private set; }

    /// <summary>
    /// Lets a caller open the dialog on the soil-nail page; call it before showing the form.
    /// </summary>
    public void ShowSoilNailTab() => _tabs.SelectedTab = _soilNailTab;

    /// <summary>
    /// Builds a 90×23 spinner. The object initializer assigns Minimum and Maximum before Value, and
    /// Value is clamped first, because NumericUpDown throws when Value falls outside the range. For
    /// example, value 5 with range 1.0–2.0 becomes 2.0.
    /// </summary>
    private static NumericUpDown Kapsayici(decimal value, decimal min, decimal max, int decimals, decimal increment)
    {
        return new NumericUpDown
        {
            Minimum = min,
            Maximum = max,
            DecimalPlaces = decimals,
            Increment = increment,
            Value = Math.Clamp(value, min, max),
            Size = new Size(90, 23)
        };
    }

    /// <summary>
    /// Turns the combo into a fixed list, replaces its items and selects the first one, then
    /// returns the same combo so it can be passed inline to a SetRow. Any earlier selection is
    /// lost, and selecting index 0 raises SelectedIndexChanged for handlers already attached.
    /// </summary>
    private static ComboBox Liste(ComboBox combo, params string[] items)
    {
        combo.DropDownStyle = ComboBoxStyle.DropDownList;
        combo.Size = new Size(300, 23);
        combo.Items.Clear();
        combo.Items.AddRange(items);
        combo.SelectedIndex = 0;
        return combo;
    }

    /// <summary>
    /// Section heading label, 640 wide. It is placed as the control of a row whose label text is
    /// empty, so BuildSoilNailTab lays it across the row at the left margin.
    /// </summary>
    private static Label Baslik(string text)
    {
        return new Label
        {
            Text = text,
            Size = new Size(640, 20),
            ForeColor = Color.FromArgb(31, 56, 100),
            Padding = new Padding(0, 4, 0, 0)
        };
    }

    /// <summary>
    /// Lazy iterator that fills the soil-nail combos as a side effect of being enumerated.
    /// BuildSoilNailTab walks it once. Each further enumeration would refill the lists and attach
    /// another crack-mode handler.
    /// </summary>
    private IEnumerable<SetRow> SetRows()
    {
        yield return new SetRow(U.Pick("Design basis", "Tasarım esası"), Liste(_ngEsas, U.Pick("Partial factors (LRFD)", "Kısmi katsayılar (LRFD)"), U.Pick("Allowable stress (ASD)", "Emniyet gerilmesi (ASD)")));
        yield return new SetRow(U.Pick("Solution method", "Çözüm yöntemi"), Liste(_ngYontem, U.Pick("Non-circular", "Dairesel olmayan"), U.Pick("Plane failure", "Düzlemsel kayma")));
        yield return new SetRow(U.Pick("Safety coefficient contract", "Güvenlik katsayısı sözleşmesi"), Liste(_ngSozlesme, U.Pick("Geotechnical FS", "Geoteknik GS"), U.Pick("Working stress", "Emniyet gerilmesi")));
        yield return new SetRow(U.Pick("Soil resistance factor", "Zemin direnci katsayısı"), Liste(_ngZeminDirenci, U.Pick("Table value", "Tablo değeri"), U.Pick("From tests", "Deneyden")));
        yield return new SetRow(U.Pick("Abnormal risk", "Anormal risk"), _ngAnormalRisk);
        yield return new SetRow(U.Pick("Model factor γSd", "Model katsayısı γSd"), _ngGammaSd);
        yield return new SetRow(U.Pick("Slip failure models", "Kayma ağırlıklandırması"), Liste(_ngKaymaYontemi, U.Pick("Mean value", "Ortalama değer"), U.Pick("Statistical", "İstatistiksel")));
        yield return new SetRow(U.Pick("Seismic effect in sliding", "Kayma deprem etkisi"), Liste(_ngKaymaDeprem, U.Pick("None", "Yok"), U.Pick("Pseudo-static", "Yalancı statik"), U.Pick("Dynamic", "Dinamik")));
        // Attached before Liste fills _ngCekmeKipi, so the SelectedIndex = 0 inside Liste already
        // triggers ApplyFavourableVisibility once.
        _ngCekmeKipi.SelectedIndexChanged += OnCrackModeChanged;
        yield return new SetRow(U.Pick("Tension crack assumption", "Çekme çatlağı varsayımı"), Liste(_ngCekmeKipi, U.Pick("Critical depth", "Kritik derinlik"), U.Pick("Assumed depth", "Varsayılan derinlik"), U.Pick("No tension crack", "Çekme çatlağı yok")));
        yield return new SetRow(U.Pick("Surface failure depth (m)", "Yüzey göçmesi derinliği (m)"), _ngDerinlik);
        yield return new SetRow(U.Pick("Assume fully saturated soil", "Zemin tam suya doygun varsayılsın"), _ngSuDolu, U.Pick("for the Terzaghi weight", "Terzaghi ağırlığı için"));
        yield return new SetRow(U.Pick("Maximum ultimate pull-out resistance model", "Maksimum çekme kapasitesi modeli"), Liste(_ngTmax, U.Pick("Indirect", "Dolaylı"), U.Pick("Pull-out test", "Çekme deneyi"), U.Pick("Small-diameter hole", "Küçük çaplı delik")));
        yield return new SetRow(U.Pick("Creep analysis", "Sünme analizi"), Liste(_ngKabarmaSure, U.Pick("Per design life", "Tasarım ömrüne göre"), U.Pick("Temporary", "Geçici"), U.Pick("Permanent", "Kalıcı")));
        yield return new SetRow(U.Pick("Surcharge value conversion (KNS Tablo 7.5)", "Sünme beton dönüşüm katsayısı (Tablo 7.5)"), Liste(_ngKabarmaNc, "Nc = 5.14", "Nc = 5.70"));
        // Empty label text marks this row as a full-width heading rather than a label/control
        // pair.
        yield return new SetRow(string.Empty, Baslik(U.Pick("Load test", "Yükleme deneyi")));
        yield return new SetRow(U.Pick("Load test maximum force factor", "Deneye giden kuvvet katsayısı"), _ngDenGammaD);
        yield return new SetRow(U.Pick("Test safety factor source", "Deney güvenlik katsayısı kaynağı"), Liste(_ngDenKsi, U.Pick("Standard", "Standart"), U.Pick("Project-specific", "Projeye özel")));
        yield return new SetRow(U.Pick("Fraction of design load K", "Tasarım yükü oranı K"), _ngDenK);
    }

    /// <summary>
    /// Crack-mode index 1 (assumed depth) is the only mode that enables the depth spinner. Index 2
    /// (no tension crack) disables the saturation checkbox, which SaveSoilNail then stores as
    /// false.
    /// </summary>
    private void ApplyFavourableVisibility()
    {
        _ngDerinlik.Enabled = _ngCekmeKipi.SelectedIndex == 1;
        _ngSuDolu.Enabled = _ngCekmeKipi.SelectedIndex != 2;
    }

    /// <summary>
    /// Stacks rows down the soil-nail panel from y = 14. A heading row advances by the control
    /// height plus 8, so a 20-high Baslik moves y by 28. A labelled row puts its label at x = 28
    /// and its control at x = 256, and advances by 28.
    /// </summary>
    private void BuildSoilNailTab()
    {
        int y = 14;
        Label father = new() { Text = U.Pick("Design approach: Partial safety factors", "Tasarım yaklaşımı: Parçalı güvenlik katsayıları"), Location = new Point(16, y), Size = new Size(360, 20), ForeColor = Color.FromArgb(31, 56, 100) };
        _soilNailIcerik.Controls.Add(father);
        y += 28;
        foreach (SetRow row in SetRows())
        {
            Label label;
            if (row.Metin.Length == 0)
            {
                row.Kontrol.Location = new Point(28, y);
                _soilNailIcerik.Controls.Add(row.Kontrol);
                y += row.Kontrol.Size.Height + 8;
            }
            else
            {
                label = new Label { Text = row.Metin, Location = new Point(28, y + 3), Size = new Size(220, 22) };
                row.Kontrol.Location = new Point(256, y);
                _soilNailIcerik.Controls.Add(label);
                _soilNailIcerik.Controls.Add(row.Kontrol);
                // Only rows with a note get a third, grey label to the right. For a 300-wide
                // combo, x2 = 256 + 300 + 12 = 568, so the note is max(660 − 568, 80) = 92 wide.
                if (row.Aciklama.Length > 0)
                {
                    int x2 = 256 + row.Kontrol.Size.Width + 12;
                    _soilNailIcerik.Controls.Add(new Label { Text = row.Aciklama, Location = new Point(x2, y + 3), Size = new Size(Math.Max(660 - x2, 80), 20), ForeColor = Color.FromArgb(130, 128, 122) });
                }
                y += 28;
            }
        }
        // The closing explanation goes 8 px below the last row, at the y left by the loop.
        _soilNailIcerik.Controls.Add(new Label { Text = U.Pick("The new KNS approach corrects the unit friction resistance with a safety coefficient and establishes the strength-mobilisation conditions simultaneously. A limit-level factor is different from a load amplification factor and must remain ≥ 1.", "KNS'nin yeni yaklaşımı birim sürtünme dayanımını doğrudan güvenlik katsayısına bağlar, asgari kopma ve 3.4.3.4 mobilizasyon koşullarını aynı anda kurar. Limit durum katsayısı yükü büyütmez; bu yüzden ≥1 kalmalıdır."), Location = new Point(28, y + 8), Size = new Size(640, 40), ForeColor = Color.FromArgb(90, 88, 84) });
    }

    /// <summary>
    /// Lays out the design tab top to bottom with one running y. The section and row lambdas
    /// capture y and advance it: 26 for a heading, 28 for a row, 24 for each regulation note. A gap
    /// of 6 is added between groups.
    /// </summary>
    private void BuildLayout()
    {
        int y = 14;
        Action<string> section = baslik =>
        {
            Label l = new() { Text = baslik, Location = new Point(16, y), Size = new Size(360, 20), ForeColor = Color.FromArgb(31, 56, 100) };
            _designIcerik.Controls.Add(l);
            y += 26;
        };
        // Places the label at x = 28 and the control at x = 196. A control narrower than 10 px is
        // given 150×22; every control passed here was already sized, so this is only a fallback.
        Action<string, Control, string?> row = (etiket, kontrol, arac) =>
        {
            Label l = new() { Text = etiket, Location = new Point(28, y + 3), Size = new Size(160, 22) };
            kontrol.Location = new Point(196, y);
            if (kontrol.Size.Width < 10) kontrol.Size = new Size(150, 22);
            _designIcerik.Controls.Add(l);
            _designIcerik.Controls.Add(kontrol);
            if (!string.IsNullOrEmpty(arac))
            {
                // For a 70-wide text box the note starts at 196 + 70 + 12 = 278 and is max(660 −
                // 278, 80) = 382 wide. For a 280-wide combo it starts at 488 and is 172 wide.
                int x2 = 196 + kontrol.Size.Width + 12;
                _designIcerik.Controls.Add(new Label
                {
                    Text = arac,
                    Location = new Point(x2, y + 3),
                    Size = new Size(Math.Max(660 - x2, 80), 20),
                    ForeColor = Color.FromArgb(130, 128, 122)
                });
            }
            y += 28;
        };

        section(U.Pick("General design", "Genel tasarım"));
        _basis.DropDownStyle = ComboBoxStyle.DropDownList;
        _basis.Size = new Size(280, 24);
        _basis.Items.AddRange(new object[] { U.Pick("ASD (allowable stress)", "ASD (emniyet gerilmesi)"), U.Pick("LRFD (partial factors)", "LRFD (kısmi katsayılar)") });
        // Changing the basis switches which factor boxes are enabled, rewrites the preview, and
        // re-reads the regulation label for the newly mapped DesignBasis.
        _basis.SelectedIndexChanged += (_, _) =>
        {
            RefreshDesignBasisAndCasings();
            UpdatePreview();
            UpdateRegulationLabel();
        };
        row(U.Pick("Design basis", "Tasarım esası"), _basis, string.Empty);
        _regulationLabel.Size = new Size(280, 22);
        _regulationLabel.ForeColor = Color.FromArgb(31, 56, 100);
        // The regulation label is display-only. Its text comes from UpdateRegulationLabel, and
        // nothing in this dialog writes a regulation back.
        row(U.Pick("Application mode", "Uygulama modu"), _regulationLabel, U.Pick("Basis and national code are selected only from Project Information Center; analysis dialogue does not edit project contract.", "Temel ve ulusal kod yalnız Proje Bilgi Merkezinden seçilir; analiz diyaloğu proje sözleşmesini değiştirmez."));
        // Adds one grey note line under the application mode for each regulation option that has a
        // status note. Options with an empty note add no line and leave y unchanged.
        foreach (ModulYonetmelikSecenegi option in OrtakYonetmelik.Bildirim("renvefen").Secenekler)
        {
            string notu = OrtakYonetmelik.DurumNotu("renvefen", option.Kimlik, U.English);
            if (notu.Length == 0) continue;
            _designIcerik.Controls.Add(new Label
            {
                Text = OrtakYonetmelik.KisaAd(option.Kimlik, U.English) + " — " + notu,
                Location = new Point(196, y),
                Size = new Size(470, 20),
                ForeColor = Color.FromArgb(130, 128, 122)
            });
            y += 24;
        }
        _singleSource.Text = U.Pick("Single-source assumption", "Tek kaynak varsayımı");
        _singleSource.Size = new Size(280, 22);
        _singleSource.CheckedChanged += (_, _) => UpdatePreview();
        // The checkbox carries its own caption, so the row label is empty.
        row(string.Empty, _singleSource, U.Pick("loads from one source share one factor", "aynı kaynaklı yükler tek katsayı alır"));

        _solver.DropDownStyle = ComboBoxStyle.DropDownList;
        _solver.Size = new Size(280, 24);
        // Adds a solver only when it is visible. It appends to _availableSolvers and _solver.Items
        // together, which keeps the two indexes aligned.
        Action<SolverChoice, string> alan = (değer, metin) =>
        {
            if (!AppOptions.IsVisible(değer)) return;
            _availableSolvers.Add(değer);
            _solver.Items.Add(metin);
        };
        alan(SolverChoice.Tbdy2018Only, U.Pick("Standard slices", "Standart dilim"));
        alan(SolverChoice.BishopSimplified, U.Pick("Bishop (simplified)", "Bishop (basitleştirilmiş)"));
        alan(SolverChoice.JanbuSimplified, "Janbu");
        alan(SolverChoice.JanbuCorrected, U.Pick("Janbu (corrected)", "Janbu (düzeltilmiş)"));
        alan(SolverChoice.Spencer, U.Pick("Spencer", "Spencer"));
        alan(SolverChoice.MorgensternPrice, U.Pick("Morgenstern–Price", "Morgenstern–Price"));
        alan(SolverChoice.PlaneFailure, "Plane failure");
        alan(SolverChoice.FullNonCircular, "Non-circular");
        alan(SolverChoice.StabilityChart, "Stability chart");
        alan(SolverChoice.StabilityNumbers, "Stability numbers");
        _solver.SelectedIndexChanged += (_, _) => UpdatePreview();
        row(U.Pick("Solution method", "Çözüm yöntemi"), _solver, string.Empty);

        _cohesion.DropDownStyle = ComboBoxStyle.DropDownList;
        _cohesion.Size = new Size(280, 24);
        _cohesion.Items.Add(U.Pick("Shear resistance", "Kayma direnci"));
        _cohesion.Items.Add(U.Pick("Tensile strength", "Çekme mukavemeti"));
        row(U.Pick("Cohesion term", "Kohezyon terimi"), _cohesion, U.Pick("how cohesion enters the resistance", "kohezyonun dirence katılma biçimi"));

        // Each group below starts 6 px lower than the bare row spacing would give.
        y += 6;
        section(U.Pick("Soil-Specific and Fixed Resistance Factors", "Zemin-Özel ve Sabit Faktörler"));
        _permUnf.Size = new Size(70, 22);
        row(U.Pick("γ G1k unfavourable", "γ G1k ters"), _permUnf, U.Pick("ASD / KNS-2023 Eq. 56", "ASD / KNS-2023 Eq. 56"));
        _permFav.Size = new Size(70, 22);
        row(U.Pick("γ G1k favourable", "γ G1k lehine"), _permFav, U.Pick("active soil wedge weight/surcharge when useful", "etkin zemin cismi ağırlığı/yan yük (uygun olduğunda)"));
        _varUnf.Size = new Size(70, 22);
        row(U.Pick("γ G2k variable", "γ G2k değişken"), _varUnf, U.Pick("variable surcharge, traffic", "değişken yan yük, trafik"));
        _varFav.Size = new Size(70, 22);
        row(U.Pick("γ G2k favourable", "γ G2k lehine"), _varFav, U.Pick("traffic/barrier load positioned favourably", "trafik/bariyer yükü uygun konumda olduğunda"));
        _earth.Size = new Size(70, 22);
        row(U.Pick("γ Rt / γs / γp", "γ Rt / γs / γp"), _earth, U.Pick("ASD/KNS-2023: anchor total, pull-out friction and fracture = 1", "ASD/KNS-2023: ankraj toplam, çekme-yüzey ve kırılma-kırma/ayrılan = 1,000"));

        y += 6;
        section(U.Pick("Soil-Independent Load Safety Factors", "Zemin-Bağımlı Olmayan KKF"));
        _staticFactor.Size = new Size(70, 22);
        row(U.T.Static.S, _staticFactor, U.Pick("γ_Hi in KNS-2023 g_si", "g_si haline gelen KNS-2023 γ_Hi"));
        _seismicFactor.Size = new Size(70, 22);
        row(U.Pick("Seismic stage", "Deprem durumu"), _seismicFactor, U.Pick("γ_Hi before dividing by demand/resistance ratio", "Söğütme yükü/kapasite oranına bölmeden ankraj yükünü büyüten γ_Hi"));

        y += 6;
        section(U.Pick("Seismic", "Deprem"));
        _seismic.Text = U.T.SeismicEffect.S;
        _seismic.Size = new Size(280, 22);
        _seismic.CheckedChanged += (_, _) => RefreshDesignBasisAndCasings();
        row(string.Empty, _seismic, string.Empty);
        _sds.Size = new Size(70, 22);
        row("SDS (g)", _sds, U.Pick("Design short-period spectral acceleration SDS; do not multiply the acceleration again.", "Tasarim deprem ivmesi SDS1; ivmeyi çarpmaya sokmayin."));
        _st.Size = new Size(70, 22);
        row("St", _st, U.Pick("1.0 when no separate TBDY class is selected", "ayrı TBDY derecesi seçilmediğinde 1,0"));

        y += 6;
        section(U.Pick("Search Controls", "Arama Kısıtları"));
        _minSlices.Size = new Size(70, 22);
        row(U.Pick("Minimum number of slices", "Minimum dilim sayısı"), _minSlices, U.Pick("at least 10", "en az 10"));
        _waterUnit.Size = new Size(70, 22);
        row("γw (kN/m³)", _waterUnit, U.Pick("Water unit weight", "Su birim hacim ağırlığı"));
        _defaultCu.Size = new Size(70, 22);
        row(U.Pick("Default cū/cú", "Varsayılan cū/cú"), _defaultCu, U.Pick("resistance unit conversion", "birim dayanım dönüşümü"));

        y += 6;
        section(U.Pick("Sensitivity Analysis", "Duyarlılık"));
        _maxPercent.Size = new Size(70, 22);
        row(U.Pick("Up to % change", "En çok % değişim"), _maxPercent, U.Pick("around the base value", "temel değer etrafında"));
        _stepPercent.Size = new Size(70, 22);
        row(U.Pick("Increment of change (%)", "Artış adımı (%)"), _stepPercent, U.Pick("step between trials", "denemeler arası adım"));
        _includeInternalFriction.Text = U.Pick("Include internal friction angle", "İçsel sürtünme açısını dene");
        _includeInternalFriction.Size = new Size(280, 22);
        row(string.Empty, _includeInternalFriction, string.Empty);
        _includeCohesion.Text = U.Pick("Include cohesion", "Kohezyon değerini dene");
        _includeCohesion.Size = new Size(280, 22);
        row(string.Empty, _includeCohesion, U.Pick("other parameters are always included", "diğer parametreler her zaman dahildir"));

        y += 6;
        section("Dil / Language");
        _language.DropDownStyle = ComboBoxStyle.DropDownList;
        _language.Size = new Size(200, 24);
        // Item positions are meaningful. LoadState and SaveState treat index 0 as Turkish, and
        // indexes 1 to 3 as values of the active interface language.
        _language.Items.AddRange(new object[] { "Türkçe", "English", "Russian", "Arabic" });
        row(U.Pick("Interface language", "Arayüz dili"), _language, U.Pick("takes effect after restart", "yeniden başlatınca geçerli olur"));
        // The preview sits 8 px below the last row and is filled by UpdatePreview.
        _livePreview.Location = new Point(16, y + 8);
        _livePreview.Size = new Size(660, 60);
        _livePreview.ForeColor = Color.FromArgb(90, 88, 84);
        _designIcerik.Controls.Add(_livePreview);
    }

    /// <summary>
    /// The OK button also has DialogResult.OK, so after this save the form closes with OK. Applied
    /// stays false unless Apply was pressed earlier.
    /// </summary>
    private void OnOk(object? sender, EventArgs e) => SaveState();

    /// <summary>
    /// Saves without closing. Anything Apply writes stays in the workspace state even if the user
    /// later presses Cancel, because Cancel has no handler that restores it.
    /// </summary>
    private void OnApply(object? sender, EventArgs e)
    {
        SaveState();
        Applied = true;
    }

    /// <summary>
    /// Only the controls are reset; nothing reaches the state until OK or Apply.
    /// </summary>
    private void OnDefaults(object? sender, EventArgs e) => ResetDefaults();

    private void OnCrackModeChanged(object? sender, EventArgs e) => ApplyFavourableVisibility();

    /// <summary>
    /// Maps each stored soil-nail setting to a list index or a spinner value. Spinner values pass
    /// through ToRange so that out-of-range stored numbers cannot throw.
    /// </summary>
    private void LoadSoilNail()
    {
        ZeminCivisiAyarlari ayar = _state.ZeminCivisiAyarlari;
        // The soil-nail basis list is ordered LRFD first (index 0), then ASD (index 1). That is
        // the reverse of _basis on the design tab. Any value other than PartialFactors loads as ASD.
        _ngEsas.SelectedIndex = ayar.Esas != DesignBasis.PartialFactors ? 1 : 0;
        // Only Deney selects index 1; every other resistance-factor value shows as the table
        // value.
        _ngZeminDirenci.SelectedIndex = ayar.ZeminDirenci == ZeminDirenciKatsayisi.Deney ? 1 : 0;
        _ngAnormalRisk.Checked = ayar.AnormalRisk;
        // For example, a stored 2.4 shows as 2.0, the spinner maximum, and SaveSoilNail would then
        // write 2.0 back.
        _ngGammaSd.Value = ToRange(ayar.GammaSd, _ngGammaSd);
        // Any stored method other than WallWedge shows as index 0, and SaveSoilNail writes
        // index 0 back as WallTwoWedge.
        _ngYontem.SelectedIndex = ayar.Yontem == SolverChoice.WallWedge ? 1 : 0;
        _ngSozlesme.SelectedIndex = ayar.Sozlesme == KademeSozlesmesi.EmniyetGerilmesi ? 1 : 0;
        // Any crack mode other than Yok or SabitDerinlik, including GelisenDayanim, shows as index
        // 0 (critical depth).
        _ngCekmeKipi.SelectedIndex = ayar.CekmeCatlagi switch
        {
            CekmeCatlagiKipi.Yok => 2,
            CekmeCatlagiKipi.SabitDerinlik => 1,
            _ => 0
        };
        _ngDerinlik.Value = ToRange(ayar.CatlakDerinligiM, _ngDerinlik);
        _ngSuDolu.Checked = ayar.CatlakSuDolu;
        _ngTmax.SelectedIndex = ayar.TmaksKaynagi switch
        {
            TmaksKaynagi.CekmeDeneyi => 1,
            TmaksKaynagi.KucukCapliDelik => 2,
            _ => 0
        };
        _ngKaymaYontemi.SelectedIndex = ayar.KaymaKaYontemi == KaymaKaYontemi.Istatistik ? 1 : 0;
        _ngKaymaDeprem.SelectedIndex = ayar.KaymaDepremKipi switch
        {
            KaymaDepremKipi.PsodoStatik => 1,
            KaymaDepremKipi.Dinamik => 2,
            _ => 0
        };
        _ngKabarmaSure.SelectedIndex = ayar.KabarmaSuresi switch
        {
            KabarmaSuresi.Gecici => 1,
            KabarmaSuresi.Kalici => 2,
            _ => 0
        };
        // The list holds only 5.14 and 5.70. Stored values of 5.42 or more show as 5.70 and
        // anything lower as 5.14, so a stored 5.5 is saved back as 5.7.
        _ngKabarmaNc.SelectedIndex = ayar.KabarmaNc >= 5.42 ? 1 : 0;
        _ngDenGammaD.Value = ToRange(ayar.DeneyGammaD, _ngDenGammaD);
        _ngDenKsi.SelectedIndex = ayar.DeneyKsi == DeneyKsiEsasi.Proje ? 1 : 0;
        _ngDenK.Value = ToRange(ayar.DeneyK, _ngDenK);
        // Called explicitly because a combo that already sat at index 0 after Liste raises no
        // change event, which would leave the enabled states untouched.
        ApplyFavourableVisibility();
    }

    private void SaveSoilNail()
    {
        ZeminCivisiAyarlari ayar = _state.ZeminCivisiAyarlari;
        // Index 1 is ASD on this tab; see the ordering note in LoadSoilNail.
        ayar.Esas = _ngEsas.SelectedIndex == 1 ? DesignBasis.Asd : DesignBasis.PartialFactors;
        ayar.ZeminDirenci = _ngZeminDirenci.SelectedIndex == 1 ? ZeminDirenciKatsayisi.Deney : ZeminDirenciKatsayisi.UstDeger;
        ayar.AnormalRisk = _ngAnormalRisk.Checked;
        ayar.GammaSd = (double)_ngGammaSd.Value;
        ayar.Yontem = _ngYontem.SelectedIndex == 1 ? SolverChoice.WallWedge : SolverChoice.WallTwoWedge;
        ayar.Sozlesme = _ngSozlesme.SelectedIndex == 1 ? KademeSozlesmesi.EmniyetGerilmesi : KademeSozlesmesi.Yapim;
        ayar.CekmeCatlagi = _ngCekmeKipi.SelectedIndex switch
        {
            1 => CekmeCatlagiKipi.SabitDerinlik,
            2 => CekmeCatlagiKipi.Yok,
            _ => CekmeCatlagiKipi.GelisenDayanim
        };
        ayar.CatlakDerinligiM = (double)_ngDerinlik.Value;
        // With no tension crack (index 2) the saturation flag is stored as false whatever the
        // disabled checkbox shows. The depth on the line above is saved even while its spinner is
        // disabled.
        ayar.CatlakSuDolu = _ngCekmeKipi.SelectedIndex != 2 && _ngSuDolu.Checked;
        ayar.TmaksKaynagi = _ngTmax.SelectedIndex switch
        {
            1 => TmaksKaynagi.CekmeDeneyi,
            2 => TmaksKaynagi.KucukCapliDelik,
            _ => TmaksKaynagi.Cozucu
        };
        ayar.KaymaKaYontemi = _ngKaymaYontemi.SelectedIndex == 1 ? KaymaKaYontemi.Istatistik : KaymaKaYontemi.Geoteknik;
        ayar.KaymaDepremKipi = _ngKaymaDeprem.SelectedIndex switch
        {
            1 => KaymaDepremKipi.PsodoStatik,
            2 => KaymaDepremKipi.Dinamik,
            _ => KaymaDepremKipi.Yok
        };
        ayar.KabarmaSuresi = _ngKabarmaSure.SelectedIndex switch
        {
            1 => KabarmaSuresi.Gecici,
            2 => KabarmaSuresi.Kalici,
            _ => KabarmaSuresi.Belirsiz
        };
        // Writes one of the two exact list values and clears the accompanying note text.
        ayar.KabarmaNc = _ngKabarmaNc.SelectedIndex == 1 ? 5.7 : 5.14;
        ayar.KabarmaNcNotu = string.Empty;
        ayar.DeneyGammaD = (double)_ngDenGammaD.Value;
        ayar.DeneyKsi = _ngDenKsi.SelectedIndex == 1 ? DeneyKsiEsasi.Proje : DeneyKsiEsasi.Ortalama;
        ayar.DeneyK = (double)_ngDenK.Value;
    }

    private void UpdateRegulationLabel()
    {
        // Uses the same mapping as SaveState: index 1 is PartialFactors and anything else,
        // including -1, is Asd.
        string kimlik = WorkspaceState.GenelYonetmelikKimligi(_basis.SelectedIndex == 1 ? DesignBasis.PartialFactors : DesignBasis.Asd);
        _regulationLabel.Text = OrtakYonetmelik.KisaAdEslikcili(kimlik, U.English);
    }

    private void LoadState()
    {
        AnalysisSettings settings = _state.Settings;
        PartialFactors factors = settings.Factors;

        // The design-tab basis list puts ASD at index 0 and LRFD at index 1. Moving the index off
        // its initial -1 fires the basis handler.
        _basis.SelectedIndex = settings.Basis == DesignBasis.PartialFactors ? 1 : 0;
        _singleSource.Checked = factors.SingleSourceAssumption;
        // Falls back to the first visible solver when the stored solver is hidden or absent from
        // the list.
        int idx = _availableSolvers.IndexOf(_state.Search.Solver);
        _solver.SelectedIndex = idx >= 0 ? idx : 0;
        // Only CekmeMukavemeti maps to index 1; SaveState writes index 0 back as Tbdy2018.
        _cohesion.SelectedIndex = settings.KohezyonTerimi == CohezyonTerimi.CekmeMukavemeti ? 1 : 0;

        _permUnf.Text = AnalysisSettingsDialog.FormatFactor(factors.PermanentUnfavourable);
        _permFav.Text = AnalysisSettingsDialog.FormatFactor(factors.PermanentFavourable);
        _varUnf.Text = AnalysisSettingsDialog.FormatFactor(factors.VariableUnfavourable);
        _varFav.Text = AnalysisSettingsDialog.FormatFactor(factors.VariableFavourable);
        _earth.Text = AnalysisSettingsDialog.FormatFactor(factors.EarthResistance);
        _staticFactor.Text = AnalysisSettingsDialog.FormatFactor(settings.RequiredFactorStaticTemporary);
        _seismicFactor.Text = AnalysisSettingsDialog.FormatFactor(settings.RequiredFactorSeismic);
        _seismic.Checked = _state.Seismic.Enabled;
        _sds.Text = AnalysisSettingsDialog.FormatFactor(_state.Seismic.Sds);
        _st.Text = AnalysisSettingsDialog.FormatFactor(_state.Seismic.St);
        // Turkish shows as index 0. English shows as the active interface language, clamped to
        // 1–3, so an out-of-range value such as 0 or 7 lands on English or Arabic.
        _language.SelectedIndex = AppOptions.Language == AppLanguage.English
            ? Math.Clamp((int)OrtakDil.Aktif, 1, 3)
            : 0;
        _maxPercent.Text = AnalysisSettingsDialog.FormatFactor(_state.Sensitivity.MaximumPercent);
        _stepPercent.Text = AnalysisSettingsDialog.FormatFactor(_state.Sensitivity.StepPercent);
        _includeInternalFriction.Checked = _state.Sensitivity.Parameters.Contains(SensitivityParameter.FrictionAngle);
        _includeCohesion.Checked = _state.Sensitivity.Parameters.Contains(SensitivityParameter.Cohesion);
        // Formatted as a plain integer; SaveState parses it with the same culture.
        _minSlices.Text = settings.MinimumSliceCount.ToString(CultureInfo.CurrentCulture);
        _waterUnit.Text = AnalysisSettingsDialog.FormatFactor(_state.WaterUnitWeight);
        _defaultCu.Text = AnalysisSettingsDialog.FormatFactor(settings.CuArtisiVarsayilan);
        // The basis handler has already run, but _seismic raises CheckedChanged only when its
        // value changes, so without this call SDS and St could stay enabled while seismic is off.
        RefreshDesignBasisAndCasings();
        UpdateRegulationLabel();
        // Runs last, after the design tab is loaded; it reads only the soil-nail settings object.
        LoadSoilNail();
    }

    /// <summary>
    /// Writes every control back into the workspace. Each number goes through ParseFactor with the
    /// current value as fallback, so a blank, unparsable, negative or (unless allowed) zero entry
    /// leaves the stored value as it was. Fields disabled by the basis or seismic flag are still
    /// parsed and saved.
    /// </summary>
    private void SaveState()
    {
        AnalysisSettings settings = _state.Settings;
        PartialFactors factors = settings.Factors;

        settings.Basis = _basis.SelectedIndex == 1 ? DesignBasis.PartialFactors : DesignBasis.Asd;
        factors.SingleSourceAssumption = _singleSource.Checked;
        // Without a valid selection this falls back to Tbdy2018Only, the first entry.
        _state.Search.Solver = _solver.SelectedIndex >= 0 && _solver.SelectedIndex < _availableSolvers.Count
            ? _availableSolvers[_solver.SelectedIndex]
            : SolverChoice.Tbdy2018Only;
        settings.KohezyonTerimi = _cohesion.SelectedIndex == 1 ? CohezyonTerimi.CekmeMukavemeti : CohezyonTerimi.Tbdy2018;

        factors.PermanentUnfavourable = AnalysisSettingsDialog.ParseFactor(_permUnf.Text, factors.PermanentUnfavourable);
        factors.PermanentFavourable = AnalysisSettingsDialog.ParseFactor(_permFav.Text, factors.PermanentFavourable);
        factors.VariableUnfavourable = AnalysisSettingsDialog.ParseFactor(_varUnf.Text, factors.VariableUnfavourable);
        // A favourable variable factor of 0 is accepted, so the load can drop out; the other
        // partial factors must be above zero.
        factors.VariableFavourable = AnalysisSettingsDialog.ParseFactor(_varFav.Text, factors.VariableFavourable, allowZero: true);
        factors.EarthResistance = AnalysisSettingsDialog.ParseFactor(_earth.Text, factors.EarthResistance);
        // Anchor resistance has no box of its own and always receives the earth-resistance value.
        factors.AnchorResistance = factors.EarthResistance;
        settings.RequiredFactorStaticTemporary = AnalysisSettingsDialog.ParseFactor(_staticFactor.Text, settings.RequiredFactorStaticTemporary);
        settings.RequiredFactorSeismic = AnalysisSettingsDialog.ParseFactor(_seismicFactor.Text, settings.RequiredFactorSeismic);
        _state.Seismic.Enabled = _seismic.Checked;
        // SDS may be 0; St must be positive.
        _state.Seismic.Sds = AnalysisSettingsDialog.ParseFactor(_sds.Text, _state.Seismic.Sds, allowZero: true);
        _state.Seismic.St = AnalysisSettingsDialog.ParseFactor(_st.Text, _state.Seismic.St);

        // Only whole numbers of 10 or more replace the stored count. An entry of "8" or "abc"
        // keeps the previous value.
        if (int.TryParse(_minSlices.Text, NumberStyles.Integer, CultureInfo.CurrentCulture, out int slices) && slices >= 10)
            settings.MinimumSliceCount = slices;

        // Any entry other than Turkish, including Russian and Arabic, sets the application
        // language to English.
        AppOptions.Language = _language.SelectedIndex >= 1 ? AppLanguage.English : AppLanguage.Turkish;
        // The combo index is cast straight to ArayuzDili, so for entries 1–3 the list order must
        // match that enum's numbering. The interface language is only set when it differs from the
        // active one.
        if (_language.SelectedIndex >= 1 && _language.SelectedIndex <= 3 && (int)OrtakDil.Aktif != _language.SelectedIndex)
            OrtakDil.Ayarla((ArayuzDili)_language.SelectedIndex, true);

        _state.Sensitivity.MaximumPercent = AnalysisSettingsDialog.ParseFactor(_maxPercent.Text, _state.Sensitivity.MaximumPercent);
        _state.Sensitivity.StepPercent = AnalysisSettingsDialog.ParseFactor(_stepPercent.Text, _state.Sensitivity.StepPercent);
        // The parameter list is rebuilt from scratch. Unit weight, surcharge and seismic are added
        // every time, and friction angle and cohesion only when ticked.
        _state.Sensitivity.Parameters.Clear();
        _state.Sensitivity.Parameters.Add(SensitivityParameter.UnitWeight);
        _state.Sensitivity.Parameters.Add(SensitivityParameter.Surcharge);
        _state.Sensitivity.Parameters.Add(SensitivityParameter.Seismic);
        if (_includeInternalFriction.Checked)
            _state.Sensitivity.Parameters.Add(SensitivityParameter.FrictionAngle);
        if (_includeCohesion.Checked)
            _state.Sensitivity.Parameters.Add(SensitivityParameter.Cohesion);
        _state.WaterUnitWeight = AnalysisSettingsDialog.ParseFactor(_waterUnit.Text, _state.WaterUnitWeight);
        settings.CuArtisiVarsayilan = AnalysisSettingsDialog.ParseFactor(_defaultCu.Text, settings.CuArtisiVarsayilan, allowZero: true);
        SaveSoilNail();
        // Set on every save, even when no value changed.
        _state.IsDirty = true;
    }

    /// <summary>
    /// Resets only the factor, single-source, cohesion, required-factor, slice, sensitivity, water
    /// and cu fields on the design tab. Basis, solver, seismic, language and the soil-nail tab keep
    /// their current values.
    /// </summary>
    private void ResetDefaults()
    {
        PartialFactors factors = PartialFactors.Kdyy();
        _permUnf.Text = AnalysisSettingsDialog.FormatFactor(factors.PermanentUnfavourable);
        _permFav.Text = AnalysisSettingsDialog.FormatFactor(factors.PermanentFavourable);
        _varUnf.Text = AnalysisSettingsDialog.FormatFactor(factors.VariableUnfavourable);
        _varFav.Text = AnalysisSettingsDialog.FormatFactor(factors.VariableFavourable);
        _earth.Text = AnalysisSettingsDialog.FormatFactor(factors.EarthResistance);
        _singleSource.Checked = false;
        _cohesion.SelectedIndex = 0;
        // Literal texts use a dot. In a comma-decimal culture the first parse in ParseFactor fails
        // and the invariant retry reads "1.5" as 1.5.
        _staticFactor.Text = "1.5";
        _seismicFactor.Text = "1.1";
        _minSlices.Text = "40";
        _maxPercent.Text = "200";
        _stepPercent.Text = "20";
        _waterUnit.Text = "9.81";
        _defaultCu.Text = AnalysisSettingsDialog.FormatFactor(0.5);
        UpdatePreview();
    }

    /// <summary>
    /// Under LRFD (index 1) the partial-factor boxes and the single-source option are enabled and
    /// the two required safety factors are disabled; under ASD this is reversed. SDS and St follow
    /// the seismic checkbox.
    /// </summary>
    private void RefreshDesignBasisAndCasings()
    {
        bool reglas = _basis.SelectedIndex == 1;
        _singleSource.Enabled = reglas;
        _permUnf.Enabled = reglas;
        _permFav.Enabled = reglas;
        _varUnf.Enabled = reglas;
        _varFav.Enabled = reglas;
        _earth.Enabled = reglas;

        _staticFactor.Enabled = !reglas;
        _seismicFactor.Enabled = !reglas;

        bool sismik = _seismic.Checked;
        _sds.Enabled = sismik;
        _st.Enabled = sismik;
    }

    private void UpdatePreview()
    {
        // The preview depends only on the basis and, under LRFD, on the single-source checkbox.
        if (_basis.SelectedIndex == 1)
        {
            _livePreview.Text = _singleSource.Checked
                ? U.Pick("LRFD: loads from one source share a single factor set.", "LRFD: aynı kaynaklı yüklere tek katsayı takımı uygulanır.")
                : U.Pick("LRFD: favourable and unfavourable parts are factored separately.", "LRFD: lehte ve aleyhte kısımlar ayrı katsayılarla çarpılır.");
            return;
        }

        _livePreview.Text = U.Pick(
            "ASD uses FS = capacity / working load with allowable factor ≥ 1 for acceptance criteria.",
            "Kapasite için üretilen SS burada çarpıma sokulmamalı; karşılaştırma üretilen kapasite ÷ aktif yük, ASD şartı ≥ 1.");
    }

    /// <summary>
    /// Up to three decimals with the current culture's separator, and trailing zeros dropped:
    /// 1.3500 gives "1.35" (or "1,35"), and 1.23456 gives "1.235".
    /// </summary>
    private static string FormatFactor(double value) => value.ToString("0.###", CultureInfo.CurrentCulture);

    /// <summary>
    /// Parses a factor or returns the fallback. It first tries the current culture, then retries
    /// with commas turned into dots under the invariant culture. NumberStyles.Float does not allow
    /// thousands separators, so "1,35" fails under a dot-decimal culture and the retry reads "1.35"
    /// as 1.35.
    /// </summary>
    private static double ParseFactor(string text, double fallback, bool allowZero = false)
    {
        if (!double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out double value)
            && !double.TryParse(text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            return fallback;
        if (value < 0d) return fallback;
        // Values at or below 1e-9 count as zero, so "0" or "0.0000000001" returns the fallback
        // unless allowZero is set.
        if (!(value > 1e-9 || allowZero)) return fallback;
        return value;
    }

    internal static decimal ToRange(double value, NumericUpDown box)
    {
        // Non-finite values become the box minimum before clamping; NaN for the 1.0–2.0
        // model-factor spinner gives 1.0.
        return Math.Clamp((decimal)(double.IsFinite(value) ? value : (double)box.Minimum), box.Minimum, box.Maximum);
    }

    /// <summary>
    /// Also disposes the container when it is set; the base class disposes the child controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Creates the tab control, the two scrolling content panels and the bottom button bar, with
    /// layout suspended until every property is set. Dock order puts the tabs in the area above the
    /// 52-high button panel. OK and Cancel carry dialog results that close the form, while Apply
    /// and Defaults keep it open.
    /// </summary>
    private void InitializeComponent()
    {
        _tabs = new TabControl();
        _designTab = new TabPage();
        _designIcerik = new Panel();
        _soilNailTab = new TabPage();
        _soilNailIcerik = new Panel();
        _buttonPanel = new Panel();
        _okButton = new Button();
        _applyButton = new Button();
        _cancelButton = new Button();
        _defaultsButton = new Button();
        _tabs.SuspendLayout();
        _designTab.SuspendLayout();
        _designIcerik.SuspendLayout();
        _soilNailTab.SuspendLayout();
        _soilNailIcerik.SuspendLayout();
        _buttonPanel.SuspendLayout();
        SuspendLayout();

        _tabs.Controls.Add(_designTab);
        _tabs.Controls.Add(_soilNailTab);
        _tabs.Dock = DockStyle.Fill;
        _tabs.Location = new Point(0, 0);
        _tabs.Size = new Size(744, 629);
        _tabs.Name = "tabs";
        _tabs.TabIndex = 0;

        _designTab.Controls.Add(_designIcerik);
        _designTab.Location = new Point(4, 24);
        _designTab.Size = new Size(736, 601);
        _designTab.Text = "Design and Analysis";
        _designTab.Name = "designTab";
        _designTab.TabIndex = 0;

        _designIcerik.Dock = DockStyle.Fill;
        _designIcerik.Location = new Point(0, 0);
        _designIcerik.Size = new Size(736, 601);
        _designIcerik.AutoScroll = true;
        _designIcerik.Padding = new Padding(0, 0, 20, 0);
        _designIcerik.Name = "designPanel";
        _designIcerik.TabIndex = 0;

        _soilNailTab.Controls.Add(_soilNailIcerik);
        _soilNailTab.Location = new Point(4, 24);
        _soilNailTab.Size = new Size(736, 601);
        _soilNailTab.Text = "Soil Nail";
        _soilNailTab.Name = "soilNailTab";
        _soilNailTab.TabIndex = 1;

        _soilNailIcerik.Dock = DockStyle.Fill;
        _soilNailIcerik.Location = new Point(0, 0);
        _soilNailIcerik.Size = new Size(736, 601);
        _soilNailIcerik.AutoScroll = true;
        _soilNailIcerik.Padding = new Padding(0, 0, 20, 0);
        _soilNailIcerik.Name = "soilNailPanel";
        _soilNailIcerik.TabIndex = 0;

        _buttonPanel.Controls.Add(_okButton);
        _buttonPanel.Controls.Add(_applyButton);
        _buttonPanel.Controls.Add(_cancelButton);
        _buttonPanel.Controls.Add(_defaultsButton);
        _buttonPanel.Dock = DockStyle.Bottom;
        _buttonPanel.Location = new Point(0, 629);
        _buttonPanel.Size = new Size(744, 52);
        _buttonPanel.Padding = new Padding(16, 10, 16, 10);
        _buttonPanel.Name = "buttonPanel";
        _buttonPanel.TabIndex = 1;

        _okButton.Text = "OK";
        _okButton.DialogResult = DialogResult.OK;
        _okButton.Location = new Point(16, 10);
        _okButton.Size = new Size(110, 30);
        _okButton.Name = "okButton";
        _okButton.TabIndex = 0;
        _okButton.Click += OnOk;

        _applyButton.Text = "Apply";
        _applyButton.Location = new Point(134, 10);
        _applyButton.Size = new Size(100, 30);
        _applyButton.Name = "applyButton";
        _applyButton.TabIndex = 1;
        _applyButton.Click += OnApply;

        _cancelButton.Text = "Cancel";
        _cancelButton.DialogResult = DialogResult.Cancel;
        _cancelButton.Location = new Point(242, 10);
        _cancelButton.Size = new Size(100, 30);
        _cancelButton.Name = "cancelButton";
        _cancelButton.TabIndex = 2;

        _defaultsButton.Text = "Defaults";
        _defaultsButton.Location = new Point(556, 10);
        _defaultsButton.Size = new Size(120, 30);
        _defaultsButton.Name = "defaultsButton";
        _defaultsButton.TabIndex = 3;
        _defaultsButton.Click += OnDefaults;

        AutoScaleDimensions = new SizeF(7f, 15f);
        AutoScaleMode = AutoScaleMode.Inherit;
        FormBorderStyle = FormBorderStyle.FixedDialog;
        StartPosition = FormStartPosition.CenterParent;
        Size = new Size(760, 720);
        MaximizeBox = false;
        MinimizeBox = false;
        AcceptButton = _okButton;
        Text = "Analysis Settings";
        Controls.Add(_tabs);
        Controls.Add(_buttonPanel);
        Name = "AnalysisSettingsDialog";

        _designIcerik.ResumeLayout(false);
        _designIcerik.PerformLayout();
        _soilNailIcerik.ResumeLayout(false);
        _soilNailIcerik.PerformLayout();
        _designTab.ResumeLayout(false);
        _designTab.PerformLayout();
        _soilNailTab.ResumeLayout(false);
        _soilNailTab.PerformLayout();
        _tabs.ResumeLayout(false);
        _buttonPanel.ResumeLayout(false);
        _buttonPanel.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }

    /// <summary>
    /// Parameter/control match data (wrap row).
    /// </summary>
    private sealed record SetRow(string Metin, Control Kontrol, string Aciklama = "");
}
