/*
 * Edits a list of soil layers held as clones of the caller's layers. The constructor clones the
 * source layers, sorts them by top elevation, applies SoilLayerRules.NormalizeContinuous and binds
 * the result to the grid. Each add or update builds a new SoilLayer from the inputs through
 * ReadLayerFromInputs and puts it in the list; NormalizeAndRefresh then re-sorts and
 * re-normalizes. The _loadingLayer flag is raised whenever code writes the controls, so event
 * handlers and manual-entry tracking ignore those writes. Laboratory, consolidation and Cv state
 * live in fields between dialogs and are copied into every layer that is read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using QuadeLin.Ortak;
using BrireVio.Models;

namespace BrireVio;

public partial class LayerEditorForm : Form
{
    /// <summary>
    /// Shown when chkEscs is unchecked. Fill, rock and topsoil entries also appear in EscsCodes, so
    /// those selections survive a switch between the two lists.
    /// </summary>
    private static readonly string[] UscsCodes = new[]
    {
        "Dolgu", "Kontrollü Dolgu", "Kontrolsüz Dolgu", "Kaya Dolgu", "GW", "GP", "GC", "GM", "SW", "SP", "SC", "SM", "MH", "ML", "CL", "CH", "OH", "OL", "O", "GW-GC", "GW-GM", "GP-GC", "GP-GM", "SW-SC", "SW-SM", "SP-SC", "SP-SM", "Pt", "Kayaç Birimi", "İnşaat Molozu", "Nebati Toprak"
    };
    /// <summary>
    /// Shown when chkEscs is checked. A layer code found in neither list is appended to the combo
    /// box by PopulateSoilCodes rather than lost.
    /// </summary>
    private static readonly string[] EscsCodes = new[]
    {
        "GrW", "GrM", "GrP", "GrU", "GrG", "siGr", "clGr", "SaW", "SaM", "SaP", "SaU", "SaG", "siSa", "clSa", "ClL", "ClM", "SiL", "SiM", "ClH", "ClV", "SiH", "SiV", "Dolgu", "Kontrollü Dolgu", "Kontrolsüz Dolgu", "Kaya Dolgu", "Kayaç Birimi", "İnşaat Molozu", "Nebati Toprak"
    };

    /// <summary>
    /// Keyed case-insensitively. OtomatikAciklama reads it by key and AciklamaGosterimi searches it
    /// by value. Codes with no entry, such as "Dolgu" or "GW-SM", fall back to the code text
    /// itself.
    /// </summary>
    private static readonly Dictionary<string, string> SoilDescriptions = new(StringComparer.OrdinalIgnoreCase)
    {
        ["GW"] = "İyi derecelenmiş çakıl",
        ["GP"] = "Kötü derecelenmiş çakıl",
        ["GC"] = "Killi çakıl",
        ["GM"] = "Siltli çakıl",
        ["SW"] = "İyi derecelenmiş kum",
        ["SP"] = "Kötü derecelenmiş kum",
        ["SC"] = "Killi kum",
        ["SM"] = "Siltli kum",
        ["CL"] = "Düşük plastisiteli kil",
        ["CH"] = "Yüksek plastisiteli kil",
        ["ML"] = "Düşük plastisiteli silt",
        ["MH"] = "Yüksek plastisiteli silt",
        ["OL"] = "Düşük plastisiteli organik zemin",
        ["OH"] = "Yüksek plastisiteli organik zemin",
        ["Pt"] = "Turba",
        ["GrW"] = "İyi derecelenmiş çakıl",
        ["GrM"] = "Orta derecelenmiş çakıl",
        ["GrP"] = "Kötü derecelenmiş çakıl",
        ["GrU"] = "Üniform çakıl",
        ["GrG"] = "Boşluklu derecelenmiş çakıl",
        ["siGr"] = "Siltli çakıl",
        ["clGr"] = "Killi çakıl",
        ["SaW"] = "İyi derecelenmiş kum",
        ["SaM"] = "Orta derecelenmiş kum",
        ["SaP"] = "Kötü derecelenmiş kum",
        ["SaU"] = "Üniform kum",
        ["SaG"] = "Boşluklu derecelenmiş kum",
        ["siSa"] = "Siltli kum",
        ["clSa"] = "Killi kum",
        ["ClL"] = "Düşük plastisiteli kil",
        ["ClM"] = "Orta plastisiteli kil",
        ["ClH"] = "Yüksek plastisiteli kil",
        ["ClV"] = "Çok yüksek plastisiteli kil",
        ["SiL"] = "Düşük plastisiteli silt",
        ["SiM"] = "Orta plastisiteli silt",
        ["SiH"] = "Yüksek plastisiteli silt",
        ["SiV"] = "Çok yüksek plastisiteli silt",
        ["Nebati Toprak"] = "Bitkisel içerikli yüzey toprağı",
        ["Kayaç Birimi"] = "Kaya birimi",
        ["Kaya Dolgu"] = "Kaya dolgu"
    };

    /// <summary>
    /// Uses the same keys as SoilDescriptions. A Turkish value found in that dictionary is turned
    /// into English by reading this dictionary with the matching key.
    /// </summary>
    private static readonly Dictionary<string, string> SoilDescriptionsEn = new(StringComparer.OrdinalIgnoreCase)
    {
        ["GW"] = "Well-Graded Gravel",
        ["GP"] = "Poorly Graded Gravel",
        ["GC"] = "Clayey Gravel",
        ["GM"] = "Silty Gravel",
        ["SW"] = "Well-Graded Sand",
        ["SP"] = "Poorly Graded Sand",
        ["SC"] = "Clayey Sand",
        ["SM"] = "Silty Sand",
        ["CL"] = "Low Plasticity Clay",
        ["CH"] = "High Plasticity Clay",
        ["ML"] = "Low Plasticity Silt",
        ["MH"] = "High Plasticity Silt",
        ["OL"] = "Low Plasticity Organic Soil",
        ["OH"] = "High Plasticity Organic Soil",
        ["Pt"] = "Peat",
        ["GrW"] = "Well-Graded Gravel",
        ["GrM"] = "Medium-Graded Gravel",
        ["GrP"] = "Poorly Graded Gravel",
        ["GrU"] = "Uniform Gravel",
        ["GrG"] = "Gap-Graded Gravel",
        ["siGr"] = "Silty Gravel",
        ["clGr"] = "Clayey Gravel",
        ["SaW"] = "Well-Graded Sand",
        ["SaM"] = "Medium-Graded Sand",
        ["SaP"] = "Poorly Graded Sand",
        ["SaU"] = "Uniform Sand",
        ["SaG"] = "Gap-Graded Sand",
        ["siSa"] = "Silty Sand",
        ["clSa"] = "Clayey Sand",
        ["ClL"] = "Low Plasticity Clay",
        ["ClM"] = "Medium Plasticity Clay",
        ["ClH"] = "High Plasticity Clay",
        ["ClV"] = "Very High Plasticity Clay",
        ["SiL"] = "Low Plasticity Silt",
        ["SiM"] = "Medium Plasticity Silt",
        ["SiH"] = "High Plasticity Silt",
        ["SiV"] = "Very High Plasticity Silt",
        ["Nebati Toprak"] = "Topsoil (Vegetated)",
        ["Kayaç Birimi"] = "Rock Unit",
        ["Kaya Dolgu"] = "Rock Fill"
    };

    /// <summary>
    /// This pair is set only when AciklamaGosterimi replaced the stored description with a
    /// different display text. ReadLayerFromInputsHam saves the original only while the text box
    /// still holds exactly that display text.
    /// </summary>
    private string? _aciklamaOrijinal;
    private string? _aciklamaGosterim;

    // Arayüz İngilizce ise zemin cinsinin İngilizce açıklaması kullanılır.
    internal static string OtomatikAciklama(string soilCode)
        => QuadeLin.Ortak.OrtakDil.IngilizceMi && SoilDescriptionsEn.TryGetValue(soilCode, out var en)
           ? en
           : SoilDescriptions.TryGetValue(soilCode, out var text) ? text : soilCode;

    // Kayıtlı açıklama İngilizce gösterime çevrilir; modelde Türkçe kalır, yalnız bu form yüzeyi değişir.
    private string? AciklamaGosterimi(string? kayitli)
    {
        // Both fields are cleared on every call, so a mapping left from the previously loaded
        // layer cannot be applied to the next one.
        _aciklamaOrijinal = null;
        _aciklamaGosterim = null;
        // When the interface is not English, or the description is blank, the stored text is shown
        // unchanged and no mapping is recorded.
        if (!QuadeLin.Ortak.OrtakDil.IngilizceMi || string.IsNullOrWhiteSpace(kayitli)) return kayitli;
        // The text from OrtakDil.Metin is only a starting value; a dictionary match in the loop
        // below replaces it.
        var goster = QuadeLin.Ortak.OrtakDil.Metin(kayitli);
        // Sözlükteki Türkçe açıklamalar İngilizce karşılıklarıyla değiştirilir
        foreach (var kv in SoilDescriptions)
        {
            // The trimmed stored text is compared case-insensitively with every Turkish value. For
            // example, "Killi kum" matches key "SC" and is shown as "Clayey Sand". Values that
            // repeat under two keys map to the same English text, so the first match is enough.
            if (string.Equals(kv.Value, kayitli!.Trim(), StringComparison.OrdinalIgnoreCase))
                if (SoilDescriptionsEn.TryGetValue(kv.Key, out var english)) { goster = english; break; }
        }
        // When nothing changed, the fields stay null and whatever the user later types is saved as
        // typed.
        if (goster == kayitli) return kayitli;
        _aciklamaOrijinal = kayitli;
        _aciklamaGosterim = goster;
        return goster;
    }

    /// <summary>
    /// Each read builds a new list from the current binding list. Callers get a snapshot that later
    /// edits in the form do not change.
    /// </summary>
    public IReadOnlyList<SoilLayer> Layers => _layers.ToList();

    /// <summary>
    /// The grid's data source. Its items come from Clone() on the source layers.
    /// NormalizeAndRefresh re-adds the same objects, so references such as the current row stay
    /// valid.
    /// </summary>
    private readonly BindingList<SoilLayer> _layers;
    /// <summary>
    /// Fixed at construction. It decides whether Add or Update works, whether a grid selection
    /// loads a row into the inputs, and which action Enter triggers.
    /// </summary>
    private readonly bool _editMode;
    /// <summary>
    /// While true, the soil-code, ESCS, description, correlation-option and Cv handlers return
    /// early, and manual lab edits are not recorded. Each writer resets it, using finally where
    /// control writes follow.
    /// </summary>
    private bool _loadingLayer;
    /// <summary>
    /// Set by add, update, delete, lithology choice, correlations and lab import. Once set,
    /// FormClosing reports OK even when the form is closed with the Kapat button or Escape.
    /// </summary>
    private bool _hasChanges;
    // Kullanıcının elle değiştirdiği laboratuvar alanları; kayıtta SoilLayer.ElleGirilenLab olarak aktarılır.
    private readonly HashSet<string> _elleLab = new(StringComparer.Ordinal);

    /// <summary>
    /// For "Kayaç Birimi", a lithology picked from the catalog is kept and flagged as manual. For
    /// every other code, the default for that code replaces it.
    /// </summary>
    private LithologyEntry? _selectedLithology;
    private bool _lithologyManuallySelected;
    /// <summary>
    /// Receives a layer read from the inputs, writes correlated values into it and returns summary
    /// text for lblCorrelationPreview. When it is null, the apply button only shows a warning.
    /// </summary>
    private readonly Func<SoilLayer, string>? _correlationApplier;
    /// <summary>
    /// Supplies the stress value passed to ConsolidationDataForm. When it is null, 0 is passed.
    /// </summary>
    private readonly Func<SoilLayer, decimal>? _effectiveStressProvider;
    /// <summary>
    /// Replaced when a layer is loaded or lab data is imported, and emptied after each add. Every
    /// read copies the points into new objects.
    /// </summary>
    private List<MvLaboratoryPoint> _mvLaboratoryPoints = new();
    private List<ConsolidationLaboratoryPoint> _consolidationLaboratoryPoints = new();
    /// <summary>
    /// An index of -1 means no point is selected for that slope. Add resets all six indices to -1.
    /// </summary>
    private int _consolidationVirginPoint1Index = -1;
    private int _consolidationVirginPoint2Index = -1;
    private int _consolidationCcPoint1Index = -1;
    private int _consolidationCcPoint2Index = -1;
    private int _consolidationCrPoint1Index = -1;
    private int _consolidationCrPoint2Index = -1;
    /// <summary>
    /// Defaults to "Yok". After a lab import, the values "Manuel" and "Otomatik öneri kabul edildi"
    /// switch chkAutoCcCr on.
    /// </summary>
    private string _consolidationLaboratorySelectionMode = "Yok";
    private int _consolidationOneriYontemi;

    // Deney formundan gelen Cv hesap girdileri (t50 / t90); tabaka kaydedilirken korunur.
    private decimal _cvNumuneYuksekligiMm = 20m;
    /// <summary>
    /// Zero means no time reading is stored. CvKaynaginiYaz appends the specimen height and
    /// drainage only when t50 or t90 is positive.
    /// </summary>
    private decimal _cvT50Dakika;
    private decimal _cvT90Dakika;
    /// <summary>
    /// Used whenever the layer or lab result leaves the drainage condition blank.
    /// </summary>
    private string _cvDrenaj = "Çift drenaj";
    /// <summary>
    /// Empty means the Cv label reports the value as entered by hand. Any user change to nudCv
    /// clears it.
    /// </summary>
    private string _cvKaynak = string.Empty;

    /// <summary>
    /// The selected layer is located by value rather than by reference, because _layers holds
    /// clones.
    /// </summary>
    public LayerEditorForm(
        IEnumerable<SoilLayer> source,
        SoilLayer? selectedLayer = null,
        bool editMode = false,
        Func<SoilLayer, string>? correlationApplier = null,
        Func<SoilLayer, decimal>? effectiveStressProvider = null)
    {
        _editMode = editMode;
        _correlationApplier = correlationApplier;
        _effectiveStressProvider = effectiveStressProvider;
        // Sorting and normalizing happen before binding, so the grid opens in top-elevation order.
        var layers = source.Select(layer => layer.Clone()).OrderBy(layer => layer.TopElevation).ToList();
        SoilLayerRules.NormalizeContinuous(layers);
        _layers = new BindingList<SoilLayer>(layers);

        // All controls are created here, so no control may be touched before this call.
        InitializeComponent();
        QuadeLin.Ortak.PencereSabitleme.Uygula(this);
        dgvLayers.AutoGenerateColumns = false;
        // The tracking handlers are attached after the designer has set the default values, so
        // those defaults never count as manual lab entries.
        ElleLabIzlemesiniBagla();
        // Raised so that PopulateSoilCodes and the loading below skip the soil-code handler and
        // lab tracking.
        _loadingLayer = true;
        // Starts with the USCS list and "GW" selected. Because the flag is raised,
        // PopulateSoilCodes does not call cmbSoilCode_SelectedIndexChanged here.
        PopulateSoilCodes(false, "GW");
        dgvLayers.DataSource = _layers;

        // Exactly one of Add and Update is enabled, matching the mode.
        btnAdd.Enabled = !_editMode;
        btnUpdate.Enabled = _editMode;
        Text = _editMode ? "Zemin Tabakası Düzenle" : "Yeni Zemin Tabakası Ekle";

        if (_editMode && selectedLayer is not null)
        {
            // A layer matches when its top, its bottom and its case-insensitive code all equal the
            // given layer's. With no match, nothing is selected and the inputs keep their designer
            // defaults.
            var selected = _layers.FirstOrDefault(layer =>
                layer.TopElevation == selectedLayer.TopElevation
                && layer.BottomElevation == selectedLayer.BottomElevation
                && string.Equals(layer.SoilCode, selectedLayer.SoilCode, StringComparison.OrdinalIgnoreCase));
            if (selected is not null)
            {
                var index = _layers.IndexOf(selected);
                // Moving the current cell while the flag is raised makes SelectionChanged return
                // early, so LoadLayerToInputs is called explicitly on the next line.
                dgvLayers.CurrentCell = dgvLayers.Rows[index].Cells[0];
                LoadLayerToInputs(selected);
            }
        }
        else
        {
            // In add mode no row is selected, and the inputs are preset to continue below the
            // deepest layer.
            dgvLayers.ClearSelection();
            dgvLayers.CurrentCell = null;
            SetNextLayerElevations();
        }

        // Handlers react normally from here on, including the description fill that follows.
        _loadingLayer = false;

        // Yeni tabaka modunda açıklama seçili zemin cinsinden doldurulur.
        if (!_editMode && chkAutoDescription.Checked)
            chkAutoDescription_CheckedChanged(this, EventArgs.Empty);

        // Refreshes the lithology button, the lithology label and every enable state for the code
        // selected during construction.
        UpdateLithologyControls();
        UpdateInputStates();
    }

    /// <summary>
    /// Places the splitter once the container has its final size.
    /// </summary>
    private void LayerEditorForm_Shown(object? sender, EventArgs e)
    {
        // Panel genişliği Shown anında kesinleşir; ayırıcı izin verilen sınırlar içinde konumlanır.
        int olasi = splitMain.ClientSize.Width - splitMain.Panel2MinSize - splitMain.SplitterWidth;
        // For example, with a container 1320 px wide, Panel2MinSize 25 and SplitterWidth 4, olasi
        // is 1291 and the splitter is placed at 580. When the container is too narrow for
        // Panel1MinSize, the splitter is left where it is.
        if (olasi >= splitMain.Panel1MinSize)
            splitMain.SplitterDistance = Math.Clamp(580, splitMain.Panel1MinSize, olasi);
    }

    /// <summary>
    /// Works in add mode only. Elevations must pass ValidateElevations before anything changes.
    /// </summary>
    private void btnAdd_Click(object? sender, EventArgs e)
    {
        if (_editMode) return;
        if (!ValidateElevations()) return;
        // The new layer is appended at the end; NormalizeAndRefresh then moves it into
        // top-elevation order.
        _layers.Add(ReadLayerFromInputs());
        _hasChanges = true;
        NormalizeAndRefresh();
        // Lab points, slope indices, selection mode and the suggestion method are reset so the
        // next new layer does not inherit them.
        _mvLaboratoryPoints = new();
        _consolidationLaboratoryPoints = new();
        _consolidationVirginPoint1Index = -1;
        _consolidationVirginPoint2Index = -1;
        _consolidationCcPoint1Index = -1;
        _consolidationCcPoint2Index = -1;
        _consolidationCrPoint1Index = -1;
        _consolidationCrPoint2Index = -1;
        _consolidationLaboratorySelectionMode = "Yok";
        _consolidationOneriYontemi = 0;
        // Presets top and bottom for the next layer, starting at the deepest existing bottom.
        SetNextLayerElevations();
    }

    /// <summary>
    /// KeyPreview is set, so the form sees keys before the focused control. Ctrl+Enter saves and
    /// closes, and Alt+Enter is ignored.
    /// </summary>
    private void LayerEditorForm_KeyDown(object? sender, KeyEventArgs e)
    {
        if (e.KeyCode != Keys.Enter || e.Alt) return;
        if (e.Control)
        {
            e.SuppressKeyPress = true;
            btnSaveClose.PerformClick();
            return;
        }
        // Odaktaki denetim düğme, çok satırlı metin, açık liste ya da düzenlenen hücre değilse
        // Enter tabakayı ekler veya günceller.
        Control? odak = ActiveControl;
        // Walks down through nested container controls to the control that actually holds focus.
        while (odak is ContainerControl kapsayici && kapsayici.ActiveControl is not null)
            odak = kapsayici.ActiveControl;
        // Enter is left to controls that use it themselves: buttons, multi-line text boxes, open
        // drop-down lists and grid cells being edited.
        if (odak is Button) return;
        if (odak is TextBox { Multiline: true, AcceptsReturn: true }) return;
        if (odak is ComboBox { DroppedDown: true }) return;
        if (odak is DataGridView { IsCurrentCellInEditMode: true }) return;
        e.SuppressKeyPress = true;
        // In edit mode with a bound current row, Enter updates that row. Otherwise it clicks Add,
        // which returns at once in edit mode.
        if (_editMode && dgvLayers.CurrentRow?.DataBoundItem is SoilLayer) btnUpdate.PerformClick();
        else btnAdd.PerformClick();
    }

    /// <summary>
    /// Replaces the current row's object with a newly read layer at the same index, then re-sorts.
    /// </summary>
    private void btnUpdate_Click(object? sender, EventArgs e)
    {
        if (!_editMode) return;
        // With no bound current row, the user is asked to select one and nothing changes.
        if (dgvLayers.CurrentRow?.DataBoundItem is not SoilLayer current)
        {
            Mesaj.Show(this, "Güncellenecek tabakayı seçin.", "Katman", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        if (!ValidateElevations()) return;
        var index = _layers.IndexOf(current);
        _layers[index] = ReadLayerFromInputs();
        _hasChanges = true;
        NormalizeAndRefresh();
    }

    /// <summary>
    /// Asks for confirmation first. In add mode, the next elevations are then recalculated from the
    /// layers that remain.
    /// </summary>
    private void btnDelete_Click(object? sender, EventArgs e)
    {
        if (dgvLayers.CurrentRow?.DataBoundItem is not SoilLayer current) return;
        if (Mesaj.Show(this, $"{current.SoilCode} tabakası silinsin mi?",
                       "Tabaka Sil", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
        _layers.Remove(current);
        _hasChanges = true;
        NormalizeAndRefresh();
        if (!_editMode) SetNextLayerElevations();
    }

    /// <summary>
    /// Reacts only to the delete-button column on data rows; the header row has RowIndex -1.
    /// </summary>
    private void dgvLayers_CellContentClick(object? sender, DataGridViewCellEventArgs e)
    {
        if (e.RowIndex < 0 || e.ColumnIndex != colLayerDelete.Index ||
            dgvLayers.Rows[e.RowIndex].DataBoundItem is not SoilLayer current)
            return;

        // The clicked row becomes current before the confirmation appears. In edit mode this can
        // load that row into the inputs through SelectionChanged.
        dgvLayers.CurrentCell = dgvLayers.Rows[e.RowIndex].Cells[0];
        var onay = Mesaj.Show(this,
            $"{current.TopElevation:0.00}–{current.BottomElevation:0.00} m / {current.SoilCode} tabakası silinsin mi?",
            "Tabaka Sil", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
        if (onay != DialogResult.Yes) return;

        _layers.Remove(current);
        _hasChanges = true;
        NormalizeAndRefresh();
        if (!_editMode) SetNextLayerElevations();
    }

    /// <summary>
    /// Normalizes before closing. FormClosing runs afterwards and normalizes again if anything
    /// changed.
    /// </summary>
    private void btnSaveClose_Click(object? sender, EventArgs e)
    {
        NormalizeAndRefresh();
        DialogResult = DialogResult.OK;
        Close();
    }

    /// <summary>
    /// Any recorded change turns the close into OK, so the caller receives the edited layers even
    /// when the user leaves through Kapat or Escape.
    /// </summary>
    private void LayerEditorForm_FormClosing(object? sender, FormClosingEventArgs e)
    {
        if (!_hasChanges) return;
        NormalizeAndRefresh();
        DialogResult = DialogResult.OK;
    }

    /// <summary>
    /// Loads the newly selected row, but only in edit mode and outside programmatic loads.
    /// </summary>
    private void dgvLayers_SelectionChanged(object? sender, EventArgs e)
    {
        if (_loadingLayer || !_editMode || dgvLayers.CurrentRow?.DataBoundItem is not SoilLayer layer) return;
        LoadLayerToInputs(layer);
    }

    /// <summary>
    /// Tracking marks come from the layer before the flag is raised, so the control writes below
    /// are not counted as manual edits. Every numeric value is clamped into its control's range
    /// through Limit.
    /// </summary>
    private void LoadLayerToInputs(SoilLayer layer)
    {
        // Yalnız kayıtta elle girilmiş olarak işaretli laboratuvar alanları izlemeye alınır.
        ElleLabYukle(layer);
        _loadingLayer = true;
        nudTop.Value = Limit(nudTop, layer.TopElevation);
        nudBottom.Value = Limit(nudBottom, layer.BottomElevation);
        chkEscs.Checked = layer.UseEscs;
        // Runs under the flag, so the soil-code handler does not fire; the description and
        // lithology are set explicitly on the next lines.
        PopulateSoilCodes(layer.UseEscs, layer.SoilCode);
        txtDescription.Text = AciklamaGosterimi(layer.Description)!;
        var selectedRock = IsRockSoilCode(layer.SoilCode);
        // For a rock code, the lithology is looked up by id, then by stored lithology name, then
        // by description text. Other codes take the catalog default for the code.
        _selectedLithology = selectedRock
            ? LithologyCatalog.Find(layer.LithologyId) ?? LithologyCatalog.FindByName(layer.LithologyName) ?? LithologyCatalog.FindByName(layer.Description)
            : LithologyCatalog.DefaultForSoilCode(layer.SoilCode);
        // The manual flag is set only for a rock code whose lookup succeeded.
        _lithologyManuallySelected = selectedRock && _selectedLithology is not null;
        UpdateLithologyControls();
        nudNaturalWeight.Value = Limit(nudNaturalWeight, layer.NaturalUnitWeight);
        nudSaturatedWeight.Value = Limit(nudSaturatedWeight, layer.SaturatedUnitWeight);
        nudElasticModulus.Value = Limit(nudElasticModulus, layer.ElasticModulus);
        nudPoisson.Value = Limit(nudPoisson, layer.PoissonRatio);
        nudFineContent.Value = Limit(nudFineContent, layer.FineContent);
        nudFriction.Value = Limit(nudFriction, layer.FrictionAngle);
        nudCohesion.Value = Limit(nudCohesion, layer.Cohesion);
        nudCu.Value = Limit(nudCu, layer.UndrainedStrength);
        txtLL.Text = layer.LiquidLimit;
        txtPL.Text = layer.PlasticLimit;
        // The plasticity index is recomputed from LL and PL rather than read from the layer.
        UpdatePlasticityIndex();
        nudWaterContent.Value = Limit(nudWaterContent, layer.WaterContent);
        nudMv.Value = Limit(nudMv, layer.VolumetricCompressibility);
        nudCc.Value = Limit(nudCc, layer.CompressionIndex);
        nudCr.Value = Limit(nudCr, layer.RecompressionIndex);
        nudVoidRatio.Value = Limit(nudVoidRatio, layer.VoidRatio);
        nudPreconsolidation.Value = Limit(nudPreconsolidation, layer.PreconsolidationPressure);
        nudCv.Value = Limit(nudCv, layer.ConsolidationCoefficientCvM2Year);
        // A stored specimen height of zero or less falls back to 20 mm.
        _cvNumuneYuksekligiMm = layer.ConsolidationCvSpecimenHeightMm > 0 ? layer.ConsolidationCvSpecimenHeightMm : 20m;
        _cvT50Dakika = layer.ConsolidationCvT50Minutes;
        _cvT90Dakika = layer.ConsolidationCvT90Minutes;
        _cvDrenaj = string.IsNullOrWhiteSpace(layer.ConsolidationDrainageCondition) ? "Çift drenaj" : layer.ConsolidationDrainageCondition;
        _cvKaynak = layer.ConsolidationCvSource;
        // The Cv source and liquefaction labels are written here because the nudCv handler is
        // suppressed during the load.
        CvKaynaginiYaz();
        BraySancioyuYaz();
        chkSensitiveClay.Checked = layer.SensitiveClay;
        chkOrganicSoil.Checked = layer.OrganicSoil;
        chkAutoElastic.Checked = layer.AutoElasticModulus;
        chkAutoPhi.Checked = layer.AutoFrictionAngle;
        chkAutoPoisson.Checked = layer.AutoPoissonRatio;
        chkAutoCohesion.Checked = layer.AutoCohesion;
        chkAutoCu.Checked = layer.AutoUndrainedStrength;
        chkAutoMv.Checked = layer.AutoVolumetricCompressibility;
        chkAutoCcCr.Checked = layer.AutoCompressionIndices;
        // The points are copied into new objects, so edits made through this form never change the
        // point lists of the layer in the grid.
        _mvLaboratoryPoints = (layer.MvLaboratoryPoints ?? new()).Select(point => new MvLaboratoryPoint
        {
            DeltaSigmaKgCm2 = point.DeltaSigmaKgCm2,
            MvCm2Kg = point.MvCm2Kg
        }).ToList();
        // When PressureKpa is zero or negative, LoadKn is taken as the pressure.
        _consolidationLaboratoryPoints = (layer.ConsolidationLaboratoryPoints ?? new()).Select(point => new ConsolidationLaboratoryPoint
        {
            PressureKpa = point.PressureKpa > 0 ? point.PressureKpa : point.LoadKn,
            VoidRatio = point.VoidRatio
        }).ToList();
        _consolidationVirginPoint1Index = layer.ConsolidationVirginPoint1Index;
        _consolidationVirginPoint2Index = layer.ConsolidationVirginPoint2Index;
        _consolidationCcPoint1Index = layer.ConsolidationCcPoint1Index;
        _consolidationCcPoint2Index = layer.ConsolidationCcPoint2Index;
        _consolidationCrPoint1Index = layer.ConsolidationCrPoint1Index;
        _consolidationCrPoint2Index = layer.ConsolidationCrPoint2Index;
        // A blank selection mode becomes "Yok".
        _consolidationLaboratorySelectionMode = string.IsNullOrWhiteSpace(layer.ConsolidationLaboratorySelectionMode)
            ? "Yok"
            : layer.ConsolidationLaboratorySelectionMode!;
        _consolidationOneriYontemi = layer.ConsolidationOneriYontemi;
        _loadingLayer = false;
        // Runs after the flag is cleared. For codes that do not support consolidation, it also
        // unchecks the Cu, mv and Cc–Cr auto boxes.
        UpdateInputStates();
    }

    // Laboratuvar alanlarındaki kullanıcı değişiklikleri izleme kümesine eklenir.
    private void ElleLabIzlemesiniBagla()
    {
        // Each handler tests _loadingLayer when the event fires, not when it is attached, so only
        // writes made outside a load add the field name.
        void Bagla(Control c, string alan)
        {
            if (c is TextBox tb) tb.TextChanged += (_, __) => { if (!_loadingLayer) _elleLab.Add(alan); };
            else if (c is NumericEntry ne) ne.ValueChanged += (_, __) => { if (!_loadingLayer) _elleLab.Add(alan); };
        }
        // Field names come from nameof, so they are the SoilLayer property names stored in
        // ElleGirilenLab and checked by ElleGirildiMi.
        Bagla(nudNaturalWeight, nameof(SoilLayer.NaturalUnitWeight));
        Bagla(nudFineContent, nameof(SoilLayer.FineContent));
        Bagla(nudWaterContent, nameof(SoilLayer.WaterContent));
        Bagla(txtLL, nameof(SoilLayer.LiquidLimit));
        Bagla(txtPL, nameof(SoilLayer.PlasticLimit));
        Bagla(txtPI, nameof(SoilLayer.PlasticityIndex));
    }

    private void ElleLabYukle(SoilLayer layer)
    {
        // The set is rebuilt solely from the layer's own marks, so marks from a previously loaded
        // layer are dropped.
        _elleLab.Clear();
        foreach (var a in SoilLayer.LabAlanlari)
            if (layer.ElleGirildiMi(a)) _elleLab.Add(a);
    }

    private SoilLayer ReadLayerFromInputs()
    {
        // Adds the tracked manual fields to the raw layer and sets LabElleIzleniyor to true. Add,
        // update, correlations and lab import all read through this method.
        var result = ReadLayerFromInputsHam();
        // Elle girilen laboratuvar alanları tabakaya işlenir.
        result.ElleGirilenLab = _elleLab.ToList();
        result.LabElleIzleniyor = true;
        return result;
    }

    private SoilLayer ReadLayerFromInputsHam()
    {
        // Builds a new layer from the controls and fields. The specimen diameter is fixed at 50
        // mm, the curvature point index at -1 and CorrelationBasis at a constant text.
        return new SoilLayer
        {
            TopElevation = nudTop.Value,
            BottomElevation = nudBottom.Value,
            SoilCode = QuadeLin.Ortak.OrtakDil.Geri(cmbSoilCode.Text),
            UseEscs = chkEscs.Checked,
            // Gösterim İngilizce metin olarak değiştirildiyse Türkçe orijinal açıklama kaydedilir.
            Description = _aciklamaOrijinal is not null && txtDescription.Text == _aciklamaGosterim
                ? _aciklamaOrijinal : txtDescription.Text.Trim(),
            LithologyId = _selectedLithology?.Id ?? string.Empty,
            LithologyCode = _selectedLithology?.Code ?? string.Empty,
            LithologyName = _selectedLithology?.Name ?? string.Empty,
            NaturalUnitWeight = nudNaturalWeight.Value,
            SaturatedUnitWeight = nudSaturatedWeight.Value,
            ElasticModulus = nudElasticModulus.Value,
            PoissonRatio = nudPoisson.Value,
            FineContent = nudFineContent.Value,
            FrictionAngle = nudFriction.Value,
            Cohesion = nudCohesion.Value,
            UndrainedStrength = nudCu.Value,
            LiquidLimit = txtLL.Text.Trim(),
            PlasticLimit = txtPL.Text.Trim(),
            PlasticityIndex = txtPI.Text.Trim(),
            WaterContent = nudWaterContent.Value,
            VolumetricCompressibility = nudMv.Value,
            CompressionIndex = nudCc.Value,
            RecompressionIndex = nudCr.Value,
            VoidRatio = nudVoidRatio.Value,
            PreconsolidationPressure = nudPreconsolidation.Value,
            ConsolidationCoefficientCvM2Year = nudCv.Value,
            ConsolidationCvSpecimenHeightMm = _cvNumuneYuksekligiMm,
            ConsolidationCvT50Minutes = _cvT50Dakika,
            ConsolidationCvT90Minutes = _cvT90Dakika,
            ConsolidationDrainageCondition = _cvDrenaj,
            ConsolidationCvSource = _cvKaynak,
            SensitiveClay = chkSensitiveClay.Checked,
            OrganicSoil = chkOrganicSoil.Checked,
            AutoElasticModulus = chkAutoElastic.Checked,
            AutoFrictionAngle = chkAutoPhi.Checked,
            AutoPoissonRatio = chkAutoPoisson.Checked,
            AutoCohesion = chkAutoCohesion.Checked,
            AutoUndrainedStrength = chkAutoCu.Checked,
            AutoVolumetricCompressibility = chkAutoMv.Checked,
            AutoCompressionIndices = chkAutoCcCr.Checked,
            CorrelationBasis = "Rapor korelasyon seti (otomatik)",
            MvLaboratoryPoints = _mvLaboratoryPoints.Select(point => new MvLaboratoryPoint
            {
                DeltaSigmaKgCm2 = point.DeltaSigmaKgCm2,
                MvCm2Kg = point.MvCm2Kg
            }).ToList(),
            ConsolidationLaboratoryPoints = _consolidationLaboratoryPoints.Select(point => new ConsolidationLaboratoryPoint
            {
                PressureKpa = point.PressureKpa > 0 ? point.PressureKpa : point.LoadKn,
                VoidRatio = point.VoidRatio
            }).ToList(),
            ConsolidationSpecimenDiameterMm = 50m,
            ConsolidationCurvaturePointIndex = -1,
            ConsolidationVirginPoint1Index = _consolidationVirginPoint1Index,
            ConsolidationVirginPoint2Index = _consolidationVirginPoint2Index,
            ConsolidationCcPoint1Index = _consolidationCcPoint1Index,
            ConsolidationCcPoint2Index = _consolidationCcPoint2Index,
            ConsolidationCrPoint1Index = _consolidationCrPoint1Index,
            ConsolidationCrPoint2Index = _consolidationCrPoint2Index,
            ConsolidationOneriYontemi = _consolidationOneriYontemi,
            ConsolidationLaboratorySelectionMode = _consolidationLaboratorySelectionMode
        };
    }

    /// <summary>
    /// The bottom must be strictly greater than the top. For example, top 3.00 with bottom 3.00 is
    /// rejected and focus moves to the bottom field.
    /// </summary>
    private bool ValidateElevations()
    {
        if (nudBottom.Value <= nudTop.Value)
        {
            Mesaj.Show(this, "Bitiş kotu başlangıç kotundan büyük olmalıdır.",
                "Tabaka Kontrolü", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            nudBottom.Focus();
            return false;
        }
        return true;
    }

    /// <summary>
    /// Sorts by top elevation, normalizes, then re-adds the same objects with list events off. The
    /// grid therefore receives one reset instead of one event per item.
    /// </summary>
    private void NormalizeAndRefresh()
    {
        var layers = _layers.OrderBy(layer => layer.TopElevation).ToList();
        SoilLayerRules.NormalizeContinuous(layers);
        _layers.RaiseListChangedEvents = false;
        _layers.Clear();
        foreach (var layer in layers) _layers.Add(layer);
        _layers.RaiseListChangedEvents = true;
        _layers.ResetBindings();
    }

    /// <summary>
    /// Switches lists with no preferred code, so the first code is selected. The soil-code handler
    /// then runs because the flag is not raised.
    /// </summary>
    private void chkEscs_CheckedChanged(object? sender, EventArgs e)
    {
        if (_loadingLayer) return;
        PopulateSoilCodes(chkEscs.Checked, null);
    }

    /// <summary>
    /// Skipped during loads or when the selected code text is blank.
    /// </summary>
    private void cmbSoilCode_SelectedIndexChanged(object? sender, EventArgs e)
    {
        if (_loadingLayer || string.IsNullOrWhiteSpace(QuadeLin.Ortak.OrtakDil.Geri(cmbSoilCode.Text))) return;
        lblSoilCode.Text = chkEscs.Checked ? "Zemin cinsi (ESCS)" : "Zemin cinsi (USCS)";
        // A rock code keeps a manually picked lithology and otherwise clears it. Any other code
        // resets to the catalog default and drops the manual flag.
        if (IsRockSoilCode(QuadeLin.Ortak.OrtakDil.Geri(cmbSoilCode.Text)))
        {
            if (!_lithologyManuallySelected) _selectedLithology = null;
        }
        else
        {
            _lithologyManuallySelected = false;
            _selectedLithology = LithologyCatalog.DefaultForSoilCode(QuadeLin.Ortak.OrtakDil.Geri(cmbSoilCode.Text));
        }
        UpdateLithologyControls();
        // With auto description on, every code change overwrites whatever description the user
        // typed.
        if (chkAutoDescription.Checked) txtDescription.Text = OtomatikAciklama(QuadeLin.Ortak.OrtakDil.Geri(cmbSoilCode.Text));
        UpdateInputStates();
    }

    /// <summary>
    /// Only rock codes open the catalog, preselected with the current lithology id. Cancel or an
    /// empty choice leaves everything unchanged.
    /// </summary>
    private void btnSelectLithology_Click(object? sender, EventArgs e)
    {
        if (!IsRockSoilCode(QuadeLin.Ortak.OrtakDil.Geri(cmbSoilCode.Text))) return;
        using var form = new LithologyCatalogForm(_selectedLithology?.Id, true);
        if (form.ShowDialog(this) != DialogResult.OK || form.SelectedEntry is not { } selected) return;

        _selectedLithology = selected;
        _lithologyManuallySelected = true;
        // Turning auto description off stops later code changes from overwriting the lithology
        // name written on the next line.
        chkAutoDescription.Checked = false;
        txtDescription.Text = selected.Name;
        UpdateLithologyControls();
        _hasChanges = true;
    }

    /// <summary>
    /// Null is treated as empty, and the trimmed text is compared case-insensitively.
    /// </summary>
    private static bool IsRockSoilCode(string soilCode) =>
        string.Equals((soilCode ?? string.Empty).Trim(), "Kayaç Birimi", StringComparison.OrdinalIgnoreCase);

    private void UpdateLithologyControls()
    {
        var rock = IsRockSoilCode(QuadeLin.Ortak.OrtakDil.Geri(cmbSoilCode.Text));
        btnSelectLithology.Enabled = rock;
        btnSelectLithology.Text = rock ? "Kaya Litolojisi / Tarama Seç..." : "Litoloji otomatik (zemin sınıfından)";
        UpdateLithologyLabel();
    }

    /// <summary>
    /// A dark label shows the chosen lithology's name, code and color name; a brown label means
    /// none is chosen.
    /// </summary>
    private void UpdateLithologyLabel()
    {
        if (_selectedLithology is null)
        {
            lblLithologySelection.Text = string.Equals(QuadeLin.Ortak.OrtakDil.Geri(cmbSoilCode.Text), "Kayaç Birimi", StringComparison.OrdinalIgnoreCase)
                ? "Tarama / litoloji: seçilmedi (kayaç için listeden seçiniz)"
                : "Tarama / litoloji: otomatik / seçilmedi";
            lblLithologySelection.ForeColor = Color.FromArgb(120, 80, 40);
            return;
        }
        lblLithologySelection.Text = $"Tarama / litoloji: {_selectedLithology.Name} [{_selectedLithology.Code}] — {_selectedLithology.ColorName}";
        lblLithologySelection.ForeColor = Color.FromArgb(31, 55, 79);
    }

    /// <summary>
    /// Fills the description only when the box becomes checked, never when it is unchecked.
    /// </summary>
    private void chkAutoDescription_CheckedChanged(object? sender, EventArgs e)
    {
        if (_loadingLayer || !chkAutoDescription.Checked) return;
        txtDescription.Text = OtomatikAciklama(QuadeLin.Ortak.OrtakDil.Geri(cmbSoilCode.Text));
    }

    private void AtterbergLimit_TextChanged(object? sender, EventArgs e)
    {
        UpdatePlasticityIndex();
        BraySancioyuYaz();
    }

    private void nudWaterContent_ValueChanged(object? sender, EventArgs e) => BraySancioyuYaz();

    /// <summary>
    /// Shown only for codes that support consolidation. It returns if it is called before the label
    /// exists.
    /// </summary>
    private void BraySancioyuYaz()
    {
        if (lblBraySancio is null) return;
        if (!SoilLayerRules.SupportsConsolidation(QuadeLin.Ortak.OrtakDil.Geri(cmbSoilCode.Text)))
        {
            lblBraySancio.Visible = false;
            return;
        }
        lblBraySancio.Visible = true;

        // Sıvı sınırı okunamazsa 0 kabul edilir.
        _ = TryParseAtterberg(txtLL.Text, out var lL);
        // PI text is parsed with the invariant culture after commas become dots, so "12,5" gives
        // 12.5. "NP" counts as 0, and "—" or "Kontrol" stay NaN.
        double ip = double.NaN;
        if (double.TryParse(txtPI.Text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var ipV))
            ip = ipV;
        else if (string.Equals(txtPI.Text.Trim(), "NP", StringComparison.OrdinalIgnoreCase))
            ip = 0;

        // An LL that cannot be parsed leaves lL at 0, its out default.
        var wn = (double)nudWaterContent.Value;
        var s = SivilasmaOlcutleri.BraySancio(ip, wn, (double)lL);
        lblBraySancio.Text = QuadeLin.Ortak.OrtakDil.Sec(
            "Bray & Sancio (2006) — ince daneli zeminde sıvılaşabilirlik: ",
            "Bray & Sancio (2006) — liquefaction susceptibility of fine-grained soil: ")
            + DurumAdi(s.Durum) + "\n" + s.Gerekce;
        // The label color follows the returned state, with gray for any other state.
        lblBraySancio.ForeColor = s.Durum switch
        {
            BraySancioDurumu.Duyarli => Color.FromArgb(160, 40, 30),
            BraySancioDurumu.AraBolge => Color.FromArgb(170, 105, 20),
            BraySancioDurumu.DuyarliDegil => Color.FromArgb(25, 100, 55),
            _ => Color.DimGray
        };
    }

    /// <summary>
    /// Gives the state its label text through OrtakDil.Sec, with a fallback for any other value.
    /// </summary>
    private static string DurumAdi(BraySancioDurumu d) => d switch
    {
        BraySancioDurumu.Duyarli => QuadeLin.Ortak.OrtakDil.Sec("DUYARLI", "SUSCEPTIBLE"),
        BraySancioDurumu.AraBolge => QuadeLin.Ortak.OrtakDil.Sec("ARA BÖLGE", "INTERMEDIATE ZONE"),
        BraySancioDurumu.DuyarliDegil => QuadeLin.Ortak.OrtakDil.Sec("DUYARLI DEĞİL", "NOT SUSCEPTIBLE"),
        _ => QuadeLin.Ortak.OrtakDil.Sec("BELİRLENEMEDİ", "UNDETERMINED")
    };

    /// <summary>
    /// Text that cannot be parsed gives "—", and LL and PL both zero give "NP". LL below PL gives
    /// "Kontrol"; otherwise the difference is shown. Example: LL 45 and PL 22 give "23". A blank PL
    /// counts as 0, so LL 40 gives 40.
    /// </summary>
    private void UpdatePlasticityIndex()
    {
        if (!TryParseAtterberg(txtLL.Text, out var ll) || !TryParseAtterberg(txtPL.Text, out var pl))
        {
            txtPI.Text = "—";
            return;
        }
        if (ll == 0m && pl == 0m)
        {
            txtPI.Text = "NP";
            return;
        }
        // LL < PL ise IP geçersizdir; NP ile karışmaması için "Kontrol" gösterilir.
        txtPI.Text = ll < pl ? "Kontrol" : (ll - pl).ToString("0.##", CultureInfo.CurrentCulture);
    }

    /// <summary>
    /// Blank text and "NP" give 0 and succeed. Other text is tried in the current culture first,
    /// then in the invariant culture with commas turned into dots.
    /// </summary>
    private static bool TryParseAtterberg(string text, out decimal value)
    {
        var raw = text.Trim();
        if (string.IsNullOrEmpty(raw) || raw.Equals("NP", StringComparison.OrdinalIgnoreCase))
        {
            value = 0m;
            return true;
        }
        return decimal.TryParse(raw, NumberStyles.Float, CultureInfo.CurrentCulture, out value)
            || decimal.TryParse(raw.Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out value);
    }

    /// <summary>
    /// Re-evaluates which inputs are editable when an auto option changes, except during loads.
    /// </summary>
    private void correlationOption_CheckedChanged(object? sender, EventArgs e)
    {
        if (_loadingLayer) return;
        UpdateInputStates();
    }

    /// <summary>
    /// For a code without consolidation support, the auto Cu, mv and Cc–Cr boxes are unchecked.
    /// Each uncheck re-enters this method through correlationOption_CheckedChanged, and the nested
    /// call finds them already cleared.
    /// </summary>
    private void UpdateInputStates()
    {
        var consolidationAllowed = SoilLayerRules.SupportsConsolidation(QuadeLin.Ortak.OrtakDil.Geri(cmbSoilCode.Text));
        if (!consolidationAllowed)
        {
            chkAutoCu.Checked = false;
            chkAutoMv.Checked = false;
            chkAutoCcCr.Checked = false;
        }

        txtLL.Enabled = true;
        txtPL.Enabled = true;
        txtPI.Enabled = false;
        nudWaterContent.Enabled = true;
        // A manual entry field is enabled only when the code allows consolidation and its auto box
        // is off. Void ratio, preconsolidation and Cv depend only on the code.
        nudCu.Enabled = consolidationAllowed && !chkAutoCu.Checked;
        nudMv.Enabled = consolidationAllowed && !chkAutoMv.Checked;
        nudCc.Enabled = consolidationAllowed && !chkAutoCcCr.Checked;
        nudCr.Enabled = consolidationAllowed && !chkAutoCcCr.Checked;
        nudVoidRatio.Enabled = consolidationAllowed;
        nudPreconsolidation.Enabled = consolidationAllowed;
        nudCv.Enabled = consolidationAllowed;
        BraySancioyuYaz();
        lblCv.Enabled = consolidationAllowed;
        lblCvKaynak.Visible = consolidationAllowed;
        chkAutoCu.Enabled = consolidationAllowed;
        chkAutoMv.Enabled = consolidationAllowed;
        chkAutoCcCr.Enabled = consolidationAllowed;
        btnLaboratoryData.Enabled = consolidationAllowed;
        chkSensitiveClay.Enabled = consolidationAllowed;
        chkOrganicSoil.Enabled = consolidationAllowed;

        // E, φ, ν and c follow their auto boxes for every soil code.
        nudElasticModulus.Enabled = !chkAutoElastic.Checked;
        nudFriction.Enabled = !chkAutoPhi.Checked;
        nudPoisson.Enabled = !chkAutoPoisson.Checked;
        nudCohesion.Enabled = !chkAutoCohesion.Checked;

        // Only these fields are greyed when disabled; the other inputs keep their current colors.
        foreach (Control c in new Control[] { txtLL, txtPL, txtPI, nudWaterContent, nudCu, nudMv, nudCc, nudCr, nudVoidRatio, nudPreconsolidation })
        {
            c.BackColor = c.Enabled ? SystemColors.Window : Color.FromArgb(235, 238, 241);
        }
    }

    /// <summary>
    /// Requires at least one auto box checked and a correlation callback.
    /// </summary>
    private void btnApplyCorrelations_Click(object? sender, EventArgs e)
    {
        var anyChecked = new[]
        {
            chkAutoElastic, chkAutoPhi, chkAutoPoisson, chkAutoCohesion,
            chkAutoCu, chkAutoMv, chkAutoCcCr
        }.Any(check => check.Checked);
        if (!anyChecked)
        {
            Mesaj.Show(this, "Otomatik belirlenecek en az bir parametreyi işaretleyin.", "Korelasyon", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        if (_correlationApplier is null)
        {
            Mesaj.Show(this, "Korelasyon hesap motoru ana forma bağlanamadı.", "Korelasyon", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        // The callback fills a layer read from the inputs. Only the ten correlated fields are
        // copied back into the controls.
        var working = ReadLayerFromInputs();
        working.CorrelationBasis = "Rapor korelasyon seti (otomatik)";
        var summary = _correlationApplier(working);
        LoadCorrelationValuesToInputs(working);
        lblCorrelationPreview.Text = summary;
        _hasChanges = true;
    }

    /// <summary>
    /// The finally block clears the flag and refreshes the enable states even if a write throws.
    /// </summary>
    private void LoadCorrelationValuesToInputs(SoilLayer layer)
    {
        _loadingLayer = true;
        try
        {
            nudElasticModulus.Value = Limit(nudElasticModulus, layer.ElasticModulus);
            nudPoisson.Value = Limit(nudPoisson, layer.PoissonRatio);
            nudFriction.Value = Limit(nudFriction, layer.FrictionAngle);
            nudCohesion.Value = Limit(nudCohesion, layer.Cohesion);
            nudCu.Value = Limit(nudCu, layer.UndrainedStrength);
            nudMv.Value = Limit(nudMv, layer.VolumetricCompressibility);
            nudCc.Value = Limit(nudCc, layer.CompressionIndex);
            nudCr.Value = Limit(nudCr, layer.RecompressionIndex);
            nudVoidRatio.Value = Limit(nudVoidRatio, layer.VoidRatio);
            nudPreconsolidation.Value = Limit(nudPreconsolidation, layer.PreconsolidationPressure);
        }
        finally
        {
            _loadingLayer = false;
            UpdateInputStates();
        }
    }

    /// <summary>
    /// Cv of zero or less gives the "not entered" text, and an empty source gives "ELLE girildi".
    /// Otherwise the source is shown, followed by height and drainage when t50 or t90 is positive,
    /// as in "Kaynak: &lt;source&gt; (H=20 mm, çift drenaj)".
    /// </summary>
    private void CvKaynaginiYaz()
    {
        if (nudCv.Value <= 0)
        {
            lblCvKaynak.Text = "Kaynak: — (Cv girilmedi; zamana bağlı oturma hesaplanamaz)";
            return;
        }
        lblCvKaynak.Text = string.IsNullOrWhiteSpace(_cvKaynak)
            ? "Kaynak: ELLE girildi"
            : "Kaynak: " + _cvKaynak + (_cvT50Dakika > 0 || _cvT90Dakika > 0
                ? $" (H={_cvNumuneYuksekligiMm:0.#} mm, {_cvDrenaj.ToLowerInvariant()})"
                : string.Empty);
    }

    // Değer kullanıcı (veya yapıştırma) tarafından değiştirilirse bu artık deneyle hesaplanmış
    // bir değer değil; kaynak etiketi de buna göre kendiliğinden temizlenir.
    private void nudCv_ValueChanged(object? sender, EventArgs e)
    {
        // Values written during a load keep their source. A user edit marks the Cv value as
        // entered by hand.
        if (_loadingLayer) return;
        _cvKaynak = string.Empty;
        CvKaynaginiYaz();
    }

    /// <summary>
    /// Order matters: read the layer, run the dialog, copy its state into the fields, write the
    /// controls under the flag, re-run correlations, then refresh the Cv label.
    /// </summary>
    private void btnLaboratoryData_Click(object? sender, EventArgs e)
    {
        if (!SoilLayerRules.SupportsConsolidation(QuadeLin.Ortak.OrtakDil.Geri(cmbSoilCode.Text)))
        {
            Mesaj.Show(this, "Deney tablosu sıkışabilirlik/konsolidasyon parametreleri desteklenen ince daneli zeminlerde kullanılır.", "Deney Verisi", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        var working = ReadLayerFromInputs();
        // The stress provider sees the layer exactly as it is currently entered.
        var estimatedStress = _effectiveStressProvider?.Invoke(working) ?? 0m;
        using var form = new ConsolidationDataForm(working, estimatedStress);
        if (form.ShowDialog(this) != DialogResult.OK) return;

        var result = form.ResultLayer;
        _mvLaboratoryPoints = result.MvLaboratoryPoints.Select(point => new MvLaboratoryPoint
        {
            DeltaSigmaKgCm2 = point.DeltaSigmaKgCm2,
            MvCm2Kg = point.MvCm2Kg
        }).ToList();
        _consolidationLaboratoryPoints = result.ConsolidationLaboratoryPoints.Select(point => new ConsolidationLaboratoryPoint
        {
            PressureKpa = point.PressureKpa > 0 ? point.PressureKpa : point.LoadKn,
            VoidRatio = point.VoidRatio
        }).ToList();
        _consolidationVirginPoint1Index = result.ConsolidationVirginPoint1Index;
        _consolidationVirginPoint2Index = result.ConsolidationVirginPoint2Index;
        _consolidationCcPoint1Index = result.ConsolidationCcPoint1Index;
        _consolidationCcPoint2Index = result.ConsolidationCcPoint2Index;
        _consolidationCrPoint1Index = result.ConsolidationCrPoint1Index;
        _consolidationCrPoint2Index = result.ConsolidationCrPoint2Index;
        _consolidationLaboratorySelectionMode = string.IsNullOrWhiteSpace(result.ConsolidationLaboratorySelectionMode)
            ? "Yok"
            : result.ConsolidationLaboratorySelectionMode!;
        _consolidationOneriYontemi = result.ConsolidationOneriYontemi;
        // The specimen height is taken as returned, without the 20 mm fallback used when loading a
        // layer.
        _cvNumuneYuksekligiMm = result.ConsolidationCvSpecimenHeightMm;
        _cvT50Dakika = result.ConsolidationCvT50Minutes;
        _cvT90Dakika = result.ConsolidationCvT90Minutes;
        _cvDrenaj = string.IsNullOrWhiteSpace(result.ConsolidationDrainageCondition) ? "Çift drenaj" : result.ConsolidationDrainageCondition!;
        _cvKaynak = result.ConsolidationCvSource;
        _loadingLayer = true;
        try
        {
            // The dialog result can switch auto mv and auto Cc–Cr on, but never off.
            if (_mvLaboratoryPoints.Count > 0) chkAutoMv.Checked = true;
            if (_consolidationLaboratorySelectionMode is "Manuel" or "Otomatik öneri kabul edildi") chkAutoCcCr.Checked = true;
            nudMv.Value = Limit(nudMv, result.VolumetricCompressibility);
            nudCc.Value = Limit(nudCc, result.CompressionIndex);
            nudCr.Value = Limit(nudCr, result.RecompressionIndex);
            nudVoidRatio.Value = Limit(nudVoidRatio, result.VoidRatio);
            nudPreconsolidation.Value = Limit(nudPreconsolidation, result.PreconsolidationPressure);
            nudCv.Value = Limit(nudCv, result.ConsolidationCoefficientCvM2Year);
        }
        finally
        {
            _loadingLayer = false;
            UpdateInputStates();
        }

        // Correlations are re-run so auto fields reflect the imported laboratory values.
        if (_correlationApplier is not null)
        {
            working = ReadLayerFromInputs();
            var summary = _correlationApplier(working);
            LoadCorrelationValuesToInputs(working);
            lblCorrelationPreview.Text = summary;
        }
        else lblCorrelationPreview.Text = "Laboratuvar konsolidasyon verileri tabakaya aktarıldı.";
        // Needed because nudCv was written under the flag, which suppresses its own handler.
        CvKaynaginiYaz();
        _hasChanges = true;
    }

    /// <summary>
    /// Saves and restores the caller's flag. A requested code missing from the list is appended;
    /// for example, "CL" with the ESCS list active is added and selected. A null request selects
    /// the first code. The soil-code handler runs only when the caller was not loading.
    /// </summary>
    private void PopulateSoilCodes(bool useEscs, string? selected)
    {
        var oldLoading = _loadingLayer;
        _loadingLayer = true;
        cmbSoilCode.Items.Clear();
        cmbSoilCode.Items.AddRange(useEscs ? EscsCodes : UscsCodes);
        lblSoilCode.Text = useEscs ? "Zemin cinsi (ESCS)" : "Zemin cinsi (USCS)";

        var item = cmbSoilCode.Items.Cast<object>()
            .FirstOrDefault(code => string.Equals(code.ToString(), selected, StringComparison.OrdinalIgnoreCase));
        if (item is not null) cmbSoilCode.SelectedItem = item;
        else if (!string.IsNullOrWhiteSpace(selected))
        {
            cmbSoilCode.Items.Add(selected);
            cmbSoilCode.SelectedItem = selected;
        }
        else if (cmbSoilCode.Items.Count > 0) cmbSoilCode.SelectedIndex = 0;

        _loadingLayer = oldLoading;
        if (!oldLoading)
            cmbSoilCode_SelectedIndexChanged(this, EventArgs.Empty);
    }

    /// <summary>
    /// The top is the deepest existing bottom, or 0 when there are no layers, and the bottom is the
    /// top plus 3. Example: bottoms 2.5 and 6 give 6 and 9. Values beyond ±500 are clamped.
    /// </summary>
    private void SetNextLayerElevations()
    {
        var top = _layers.Count == 0 ? 0m : _layers.Max(layer => layer.BottomElevation);
        nudTop.Value = Limit(nudTop, top);
        nudBottom.Value = Limit(nudBottom, top + 3m);
        if (!_editMode)
        {
            _lithologyManuallySelected = false;
            _selectedLithology = LithologyCatalog.DefaultForSoilCode(QuadeLin.Ortak.OrtakDil.Geri(cmbSoilCode.Text));
            UpdateLithologyControls();
        }
    }

    /// <summary>
    /// Clamps a value into the control's Minimum and Maximum; for example, a Poisson ratio of 0.6
    /// becomes that control's maximum of 0.5.
    /// </summary>
    private static decimal Limit(NumericEntry control, decimal value) =>
        Math.Min(control.Maximum, Math.Max(control.Minimum, value));
}
