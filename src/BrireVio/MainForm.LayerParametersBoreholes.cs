/*
 * Links the layer parameter grid and the borehole list on the main form to the project data.
 * LoadSelectedLayerParameters fills one grid row per property of the selected SoilLayer. Each
 * row's Tag holds the property name, which the edit and clear handlers use to route values through
 * TrySetLayerParameter or ClearLayerParameter. After either succeeds,
 * RefreshAfterLayerParameterChange redraws the views and marks the project dirty and the analysis
 * stale. The borehole handlers add, copy, delete, rename and place boreholes, and they write the
 * on-screen SPT grid and location controls back to the current borehole before anything else
 * changes. The shared _loading flag stops selection and edit events from firing while lists and
 * grids are rebuilt.
 */
using QuadeLin.Ortak;
using BrireVio.Models;
using System.ComponentModel;
using System.Globalization;

namespace BrireVio;

public partial class MainForm : Form
{
    private void LoadSelectedLayerParameters(SoilLayer layer)
    {
        // The grid is rebuilt from scratch on every load, so anything typed but not committed into
        // a cell is thrown away.
        dgvLayerParameters!.Rows.Clear();
        AddLayerParameter("Başlangıç kotu / derinliği", layer.TopElevation, "m", "Tabaka üst sınırı", nameof(SoilLayer.TopElevation), false);
        AddLayerParameter("Bitiş kotu / derinliği", layer.BottomElevation, "m", "Tabaka alt sınırı", nameof(SoilLayer.BottomElevation), false);
        AddLayerParameter("Zemin sınıfı", layer.SoilCode, "USCS", "Sınıflandırma", nameof(SoilLayer.SoilCode), false);
        // The lithology is looked up by id first, then by the stored lithology name, then by the
        // description text, and last by the default for the soil code; if all four miss, the row
        // shows "—" and notes that no hatch is chosen.
        var tarama = LithologyCatalog.Find(layer.LithologyId) ?? LithologyCatalog.FindByName(layer.LithologyName) ?? LithologyCatalog.FindByName(layer.Description) ?? LithologyCatalog.DefaultForSoilCode(layer.SoilCode);
        // An empty property name makes this a display-only row: AddLayerParameter locks its value
        // cell, and the clear handler's binding has nothing to write back.
        AddLayerParameter("Litoloji / ÇŞB tarama", tarama?.Name ?? "—", "–", tarama == null ? "Tarama seçilmedi" : $"{tarama.Code} / {tarama.ColorName}", string.Empty, false);
        AddLayerParameter("Litolojik açıklama", layer.Description, "–", "Rapor / tabaka açıklaması", nameof(SoilLayer.Description), true);
        AddLayerParameter("Doğal birim hacim ağırlığı", layer.NaturalUnitWeight, "t/m³", "Toplam gerilme", nameof(SoilLayer.NaturalUnitWeight), false);
        AddLayerParameter("Doygun birim hacim ağırlığı", layer.SaturatedUnitWeight, "t/m³", "YASS altı toplam gerilme", nameof(SoilLayer.SaturatedUnitWeight), true);
        AddLayerParameter("Elastisite modülü", layer.ElasticModulus, "MPa", "Oturma / deformasyon", nameof(SoilLayer.ElasticModulus), true);
        AddLayerParameter("Poisson oranı", layer.PoissonRatio, "–", "Deformasyon hesapları", nameof(SoilLayer.PoissonRatio), true);
        AddLayerParameter("İnce dane oranı", layer.FineContent, "%", "Sınıflandırma / sıvılaşma", nameof(SoilLayer.FineContent), true);
        AddLayerParameter("Kayma dayanımı açısı", layer.FrictionAngle, "°", "Taşıma gücü / stabilite", nameof(SoilLayer.FrictionAngle), true);
        AddLayerParameter("Efektif kohezyon", layer.Cohesion, "t/m²", "Taşıma gücü / stabilite", nameof(SoilLayer.Cohesion), true);
        AddLayerParameter("Drenajsız kayma dayanımı", layer.UndrainedStrength, "kPa", "Kısa süreli kil davranışı", nameof(SoilLayer.UndrainedStrength), true);
        AddLayerParameter("Likit limit", layer.LiquidLimit, "%", "Kıvam / şişme", nameof(SoilLayer.LiquidLimit), true);
        AddLayerParameter("Plastik limit", layer.PlasticLimit, "%", "Kıvam / şişme", nameof(SoilLayer.PlasticLimit), true);
        AddLayerParameter("Plastisite indisi", layer.PlasticityIndex, "%", "Kıvam / şişme", nameof(SoilLayer.PlasticityIndex), true);
        AddLayerParameter("Doğal su içeriği", layer.WaterContent, "%", "Kıvam / şişme", nameof(SoilLayer.WaterContent), true);
        AddLayerParameter("Kil yüzdesi", layer.ClayContent, "%", "Aktivite / şişme potansiyeli", nameof(SoilLayer.ClayContent), true);
        AddLayerParameter("Laboratuvar şişme basıncı", layer.SwellingPressure, "kg/cm²", "Şişme basıncı kontrolü", nameof(SoilLayer.SwellingPressure), true);
        AddLayerParameter("Hacimsel sıkışma katsayısı", layer.VolumetricCompressibility, "cm²/kg", "Oturma", nameof(SoilLayer.VolumetricCompressibility), true);
        AddLayerParameter("Sıkışma indisi", layer.CompressionIndex, "Cc", "Konsolidasyon", nameof(SoilLayer.CompressionIndex), true);
        AddLayerParameter("Yeniden sıkışma indisi", layer.RecompressionIndex, "Cr", "Konsolidasyon", nameof(SoilLayer.RecompressionIndex), true);
        AddLayerParameter("Boşluk oranı", layer.VoidRatio, "e₀", "Konsolidasyon", nameof(SoilLayer.VoidRatio), true);
        AddLayerParameter("Şişme indisi", layer.SwellingIndex, "Cs", "Şişme", nameof(SoilLayer.SwellingIndex), true);
        AddLayerParameter("Ön konsolidasyon basıncı", layer.PreconsolidationPressure, "kPa", "Konsolidasyon", nameof(SoilLayer.PreconsolidationPressure), true);
        // The flags are shown as Evet/Hayır text, and IsAffirmative reads the same text back when
        // the cell is edited.
        AddLayerParameter("Yüksek derecede hassas kil", layer.SensitiveClay ? "Evet" : "Hayır", "–", "ZF özel zemin kontrolü", nameof(SoilLayer.SensitiveClay), true);
        AddLayerParameter("Turba / organik zemin", layer.OrganicSoil ? "Evet" : "Hayır", "–", "ZF özel zemin kontrolü", nameof(SoilLayer.OrganicSoil), true);
    }

    /// <summary>
    /// Rows are added with cells in the order name, formatted value, unit, source and clear-button
    /// text, so the grid's column order must match. The clear column shows "—" for rows that cannot
    /// be cleared.
    /// </summary>
    private void AddLayerParameter(string name, object? value, string unit, string source, string propertyName, bool clearable)
    {
        var rowIndex = dgvLayerParameters!.Rows.Add(name, FormatParameterValue(value), unit, source, clearable ? "Temizle" : "—");
        var row = dgvLayerParameters.Rows[rowIndex];
        // The binding in Tag is the only link from a grid row back to a SoilLayer property, and
        // both the edit handler and the clear handler read it.
        row.Tag = new LayerParameterBinding(propertyName, clearable);
        if (string.IsNullOrWhiteSpace(propertyName))
        {
            row.Cells[colParamValue!.Index].ReadOnly = true;
        }
    }

    /// <summary>
    /// Decimals keep at most three decimals and drop trailing zeros in the current culture, so
    /// 2.50000 shows as "2,5" under a comma-decimal culture and 3.14159 shows as "3,142". Null
    /// becomes an empty cell.
    /// </summary>
    private static string FormatParameterValue(object? value) => value switch
    {
        null => string.Empty,
        decimal d => d.ToString("0.###", CultureInfo.CurrentCulture),
        _ => Convert.ToString(value, CultureInfo.CurrentCulture) ?? string.Empty
    };

    /// <summary>
    /// Handles edits only in the value column of a row that has a binding, and ignores them while
    /// the grid is being filled.
    /// </summary>
    private void dgvLayerParameters_CellEndEdit(object? sender, DataGridViewCellEventArgs e)
    {
        if (_loading || _selectedLayer == null || e.RowIndex < 0 || e.ColumnIndex != colParamValue!.Index || dgvLayerParameters!.Rows[e.RowIndex].Tag is not LayerParameterBinding binding)
        {
            return;
        }

        // The cell value is read back as text in the current culture, so the parse later uses the
        // same separator the grid showed.
        var rawValue = Convert.ToString(dgvLayerParameters.Rows[e.RowIndex].Cells[colParamValue.Index].Value, CultureInfo.CurrentCulture) ?? string.Empty;
        if (!TrySetLayerParameter(_selectedLayer, binding.PropertyName, rawValue, out var error))
        {
            Mesaj.Show(this, error, "Parametre Kontrolü", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            // A rejected value stays in the cell, so the grid is reloaded from the layer to show
            // the stored value again after the warning.
            LoadSelectedLayerParameters(_selectedLayer);
            return;
        }
        RefreshAfterLayerParameterChange();
    }

    /// <summary>
    /// Responds only to clicks in the clear column. Rows marked not clearable (elevations, soil
    /// class, natural unit weight, lithology) show an information message and stay unchanged.
    /// </summary>
    private void dgvLayerParameters_CellContentClick(object? sender, DataGridViewCellEventArgs e)
    {
        if (_selectedLayer == null || e.RowIndex < 0 || e.ColumnIndex != colParamClear!.Index || dgvLayerParameters!.Rows[e.RowIndex].Tag is not LayerParameterBinding binding)
        {
            return;
        }

        if (!binding.Clearable)
        {
            Mesaj.Show(this, "Bu parametre tabaka tanımının zorunlu parçasıdır ve silinemez.", "Parametre", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        ClearLayerParameter(_selectedLayer, binding.PropertyName);
        RefreshAfterLayerParameterChange();
    }

    /// <summary>
    /// Applies one edited cell to the layer and returns false with a user-facing message when the
    /// text is rejected. Text and string-valued fields are stored without any numeric check; every
    /// other field must parse as a number and pass its range check before the switch assigns it.
    /// </summary>
    private bool TrySetLayerParameter(SoilLayer layer, string propertyName, string value, out string error)
    {
        error = string.Empty;
        if (propertyName == nameof(SoilLayer.SoilCode))
        {
            // The soil class is stored trimmed and upper-cased, so " cl " becomes "CL".
            layer.SoilCode = value.Trim().ToUpperInvariant();
            return true;
        }
        if (propertyName == nameof(SoilLayer.Description))
        {
            layer.Description = value.Trim();
            return true;
        }
        // Laboratuvar alanlarına elle değer yazıldıysa işaretle. SoilCode/Description
        // gibi lab-değil alanlar yukarıda döndü, buraya girmez.
        if (Array.IndexOf(SoilLayer.LabAlanlari, propertyName) >= 0)
        {
            layer.LabIzlemeyeGecir();
            layer.ElleIsaretle(propertyName);
        }
        // Liquid limit, plastic limit and plasticity index are strings, so non-numeric entries
        // such as "NP" are kept as typed, only trimmed.
        if (propertyName == nameof(SoilLayer.LiquidLimit)) { layer.LiquidLimit = value.Trim(); return true; }
        if (propertyName == nameof(SoilLayer.PlasticLimit)) { layer.PlasticLimit = value.Trim(); return true; }
        if (propertyName == nameof(SoilLayer.PlasticityIndex)) { layer.PlasticityIndex = value.Trim(); return true; }
        if (propertyName == nameof(SoilLayer.SensitiveClay)) { layer.SensitiveClay = IsAffirmative(value); return true; }
        if (propertyName == nameof(SoilLayer.OrganicSoil)) { layer.OrganicSoil = IsAffirmative(value); return true; }
        // Everything below needs a number; text that does not parse rejects the edit before any
        // property changes.
        if (!TryParseCoordinate(value, out var numeric)) { error = "Sayısal parametre için geçerli bir sayı girin."; return false; }
        // The top must stay strictly above the bottom value: with a bottom of 5, a new top of 5 or
        // more is rejected, and the bottom check mirrors this. Equal values are refused both ways,
        // so a layer never ends up with zero thickness.
        if (propertyName == nameof(SoilLayer.TopElevation) && numeric >= layer.BottomElevation) { error = "Başlangıç değeri bitiş değerinden küçük olmalıdır."; return false; }
        if (propertyName == nameof(SoilLayer.BottomElevation) && numeric <= layer.TopElevation) { error = "Bitiş değeri başlangıç değerinden büyük olmalıdır."; return false; }
        // The range 0 to 0.50 includes both ends, so 0.50 is accepted and 0.51 is rejected.
        if (propertyName == nameof(SoilLayer.PoissonRatio) && (numeric < 0 || numeric > 0.50m)) { error = "Poisson oranı 0 ile 0,50 arasında olmalıdır."; return false; }

        switch (propertyName)
        {
            case nameof(SoilLayer.TopElevation): layer.TopElevation = numeric; break;
            case nameof(SoilLayer.BottomElevation): layer.BottomElevation = numeric; break;
            case nameof(SoilLayer.NaturalUnitWeight): layer.NaturalUnitWeight = numeric; break;
            case nameof(SoilLayer.SaturatedUnitWeight): layer.SaturatedUnitWeight = numeric; break;
            case nameof(SoilLayer.ElasticModulus): layer.ElasticModulus = numeric; break;
            case nameof(SoilLayer.PoissonRatio): layer.PoissonRatio = numeric; break;
            case nameof(SoilLayer.FineContent): layer.FineContent = numeric; break;
            case nameof(SoilLayer.FrictionAngle): layer.FrictionAngle = numeric; break;
            case nameof(SoilLayer.Cohesion): layer.Cohesion = numeric; break;
            case nameof(SoilLayer.UndrainedStrength): layer.UndrainedStrength = numeric; break;
            case nameof(SoilLayer.WaterContent): layer.WaterContent = numeric; break;
            case nameof(SoilLayer.ClayContent): layer.ClayContent = numeric; break;
            case nameof(SoilLayer.SwellingPressure): layer.SwellingPressure = numeric; break;
            case nameof(SoilLayer.VolumetricCompressibility): layer.VolumetricCompressibility = numeric; break;
            case nameof(SoilLayer.CompressionIndex): layer.CompressionIndex = numeric; break;
            case nameof(SoilLayer.RecompressionIndex): layer.RecompressionIndex = numeric; break;
            case nameof(SoilLayer.VoidRatio): layer.VoidRatio = numeric; break;
            case nameof(SoilLayer.SwellingIndex): layer.SwellingIndex = numeric; break;
            case nameof(SoilLayer.PreconsolidationPressure): layer.PreconsolidationPressure = numeric; break;
            // Any property name not listed here, such as the display-only lithology row's empty
            // name, ends as a rejected edit.
            default: error = "Bu parametre düzenlenemiyor."; return false;
        }
        return true;
    }

    /// <summary>
    /// Accepts "evet" or "true" in any letter case, or "1", after trimming; every other text,
    /// including an empty cell, reads as false.
    /// </summary>
    private static bool IsAffirmative(string value) => value.Trim().Equals("evet", StringComparison.OrdinalIgnoreCase) || value.Trim().Equals("true", StringComparison.OrdinalIgnoreCase) || value.Trim() == "1";

    /// <summary>
    /// Sets the named property back to its empty state: text becomes empty, the three limit strings
    /// become "NP", numbers become 0 and flags become false. Names not in the switch, such as the
    /// elevations, pass through unchanged.
    /// </summary>
    private static void ClearLayerParameter(SoilLayer layer, string propertyName)
    {
        // Lab alanlarını boşaltmak elle işaretini de kaldırır.
        if (Array.IndexOf(SoilLayer.LabAlanlari, propertyName) >= 0)
        {
            layer.LabIzlemeyeGecir();
            layer.ElleIsaretiniKaldir(propertyName);
        }
        switch (propertyName)
        {
            case nameof(SoilLayer.Description): layer.Description = string.Empty; break;
            case nameof(SoilLayer.SaturatedUnitWeight): layer.SaturatedUnitWeight = 0; break;
            case nameof(SoilLayer.ElasticModulus): layer.ElasticModulus = 0; break;
            case nameof(SoilLayer.PoissonRatio): layer.PoissonRatio = 0; break;
            case nameof(SoilLayer.FineContent): layer.FineContent = 0; break;
            case nameof(SoilLayer.FrictionAngle): layer.FrictionAngle = 0; break;
            case nameof(SoilLayer.Cohesion): layer.Cohesion = 0; break;
            case nameof(SoilLayer.UndrainedStrength): layer.UndrainedStrength = 0; break;
            case nameof(SoilLayer.LiquidLimit): layer.LiquidLimit = "NP"; break;
            case nameof(SoilLayer.PlasticLimit): layer.PlasticLimit = "NP"; break;
            case nameof(SoilLayer.PlasticityIndex): layer.PlasticityIndex = "NP"; break;
            case nameof(SoilLayer.WaterContent): layer.WaterContent = 0; break;
            case nameof(SoilLayer.ClayContent): layer.ClayContent = 0; break;
            case nameof(SoilLayer.SwellingPressure): layer.SwellingPressure = 0; break;
            case nameof(SoilLayer.VolumetricCompressibility): layer.VolumetricCompressibility = 0; break;
            case nameof(SoilLayer.CompressionIndex): layer.CompressionIndex = 0; break;
            case nameof(SoilLayer.RecompressionIndex): layer.RecompressionIndex = 0; break;
            case nameof(SoilLayer.VoidRatio): layer.VoidRatio = 0; break;
            case nameof(SoilLayer.SwellingIndex): layer.SwellingIndex = 0; break;
            case nameof(SoilLayer.PreconsolidationPressure): layer.PreconsolidationPressure = 0; break;
            case nameof(SoilLayer.SensitiveClay): layer.SensitiveClay = false; break;
            case nameof(SoilLayer.OrganicSoil): layer.OrganicSoil = false; break;
        }
    }

    /// <summary>
    /// Stops when no borehole or layer is selected. Otherwise the summary grid and detail summary
    /// are redrawn, and the parameter grid is reloaded so the stored value comes back in its
    /// normalized format, for example "2,500" shown again as "2,5". Then the profile panel is
    /// repainted, and the project is flagged unsaved and its analysis stale.
    /// </summary>
    private void RefreshAfterLayerParameterChange()
    {
        if (_currentBorehole == null || _selectedLayer == null) return;
        dgvLayerSummary!.Refresh();
        RefreshLayerDetailSummary();
        LoadSelectedLayerParameters(_selectedLayer);
        pnlSoilProfile!.Invalidate();
        _dirty = true;
        MarkCurrentAnalysisStale("Tabaka parametresi değişti");
        UpdateWindowTitle();
    }

    /// <summary>
    /// Refreshes the layer lists and the selected layer's parameter grid without
    /// recalculating any derived layer values.
    /// </summary>
    private void RefreshLayerInputsWithoutRecalculation()
    {
        if (_currentBorehole == null) return;
        // The selected layer is remembered by its top elevation rather than by reference, because
        // normalization can change the layer list.
        var previousTop = _selectedLayer?.TopElevation;
        // The flag is raised so grid and selection events fired by the rebinding below are
        // ignored. The finally block lowers it even if a step throws.
        _loading = true;
        try
        {
            SoilLayerRules.NormalizeContinuous(_currentBorehole.Layers);
            lblLayerCountValue!.Text = _currentBorehole.Layers.Count.ToString(CultureInfo.CurrentCulture);
            lblDepthValue!.Text = $"{_currentBorehole.Depth:0.00} m";
            // The summary grid is bound to a new BindingList over the borehole's own layer list,
            // so it shows the layers just normalized.
            dgvLayerSummary!.DataSource = new BindingList<SoilLayer>(_currentBorehole.Layers);
            RefreshLayerDetailSummary();
            RefreshAnalysisLayerLists();
            // The layer whose top lies nearest the remembered one is selected again. For example,
            // with a remembered top of 3.0 and layer tops 0, 2.5 and 4.0, the distances are 3.0,
            // 0.5 and 1.0, so the 2.5 layer wins. On a tie, OrderBy keeps list order, so the
            // earlier layer is chosen.
            _selectedLayer = previousTop.HasValue
                ? _currentBorehole.Layers.OrderBy(item => Math.Abs(item.TopElevation - previousTop.Value)).FirstOrDefault()
                : _currentBorehole.Layers.FirstOrDefault();
            if (_selectedLayer != null)
            {
                var rowIndex = _currentBorehole.Layers.IndexOf(_selectedLayer);
                // The row is selected only if the grid already has that many rows, which keeps the
                // index inside the grid after rebinding.
                if (rowIndex >= 0 && rowIndex < dgvLayerSummary.Rows.Count)
                {
                    dgvLayerSummary.ClearSelection();
                    dgvLayerSummary.Rows[rowIndex].Selected = true;
                    dgvLayerSummary.CurrentCell = dgvLayerSummary.Rows[rowIndex].Cells[0];
                }
                LoadSelectedLayerParameters(_selectedLayer);
            }
            else dgvLayerParameters!.Rows.Clear();
            pnlSoilProfile!.Invalidate();
        }
        finally { _loading = false; }
    }

    private void btnNewBorehole_Click(object? sender, EventArgs e)
    {
        // The current borehole's SPT grid and location controls are saved first, so unsaved edits
        // are not lost when the list switches to the new borehole.
        CommitSptGridToCurrentBorehole();
        CommitCurrentBoreholeSectionLocation();
        // Section distance defaults to the next free station.
        var nextOffset = _project.Boreholes.Count == 0 ? 0m : _project.Boreholes.Max(item => item.SectionDistance) + 10m;
        var borehole = new BoreholeData { Name = NextBoreholeName(), SectionDistance = nextOffset };
        _project.Boreholes.Add(borehole);
        RefreshBoreholeList(borehole);
        _dirty = true;
        UpdateWindowTitle();
    }

    /// <summary>
    /// Copies the selected borehole's soil layers (every layer property) to a new borehole.
    /// The new SPT table is deliberately left empty — it must be filled per drilling.
    /// </summary>
    private void btnCopyBorehole_Click(object? sender, EventArgs e)
    {
        if (_currentBorehole == null) return;
        CommitSptGridToCurrentBorehole();
        CommitCurrentBoreholeSectionLocation();
        // The copy takes the source's top elevation, SPT flag and layer list, but gets a new name
        // and a station 10 beyond the largest existing distance.
        var copy = new BoreholeData
        {
            Name = NextBoreholeName(),
            TopElevation = _currentBorehole.TopElevation,
            SectionDistance = _project.Boreholes.Max(item => item.SectionDistance) + 10m,
            SptNotPerformed = _currentBorehole.SptNotPerformed,
            TrialPit = _currentBorehole.SptNotPerformed && _currentBorehole.TrialPit,
            Layers = _currentBorehole.Layers.Select(layer => layer.Clone()).ToList(),
            // SPT degerleri bilerek kopyalanmaz; sondaj kendi sahadaki degerlerini alir.
            SptRecords = new List<SptRecord>()
        };
        _project.Boreholes.Add(copy);
        RefreshBoreholeList(copy);
        _dirty = true;
        UpdateWindowTitle();
        Mesaj.Show(this, "Zemin tabakaları ve tüm tabaka özellikleri yeni sondaja kopyalandı. SPT tablosu özellikle boş bırakıldı.", "Sondaj Kopyalandı", MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    private void btnDeleteBorehole_Click(object? sender, EventArgs e)
    {
        if (_currentBorehole == null) return;
        // A project needs at least one borehole entry (empty layers are allowed).
        if (_project.Boreholes.Count == 1)
        {
            Mesaj.Show(this, "Projede en az bir sondaj bulunmalıdır. Son sondaj silinemez; içindeki tabakaları ayrı ayrı silebilirsiniz.", "Sondaj Sil", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        // The confirmation names the borehole and gives its layer and SPT record counts, and
        // nothing is removed unless the user answers Yes.
        var text = $"{_currentBorehole.Name} sondajı; {_currentBorehole.Layers.Count} tabakası ve {_currentBorehole.SptRecords.Count} SPT kaydıyla birlikte silinsin mi?";
        if (Mesaj.Show(this, text, "Sondajı Sil", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
        {
            return;
        }
        var index = _project.Boreholes.IndexOf(_currentBorehole);
        _project.Boreholes.Remove(_currentBorehole);
        // The borehole now at the deleted position is selected, or the new last one when the last
        // was deleted. For example, deleting index 3 of 4 leaves three boreholes and selects index
        // Min(3, 2) = 2; deleting index 1 selects the borehole that moved into index 1.
        var selected = _project.Boreholes[Math.Min(index, _project.Boreholes.Count - 1)];
        _dirty = true;
        RefreshBoreholeList(selected);
        UpdateWindowTitle();
    }

    private void btnRenameBorehole_Click(object? sender, EventArgs e)
    {
        if (_currentBorehole == null) return;
        CommitSptGridToCurrentBorehole();
        CommitCurrentBoreholeSectionLocation();
        var currentName = _currentBorehole.Name;
        // The dialog keeps reopening with the last typed text until SondajAdlandirma.Adlandir
        // accepts the name or the user cancels. Cancelling returns without renaming, although the
        // commits above have already run.
        while (true)
        {
            // Each pass builds and disposes its own dialog through using, so nothing carries over
            // between attempts except currentName.
            using var form = new Form { Text = "Sondaj Adı", StartPosition = FormStartPosition.CenterParent, FormBorderStyle = FormBorderStyle.FixedDialog, MinimizeBox = false, MaximizeBox = false, ClientSize = new Size(340, 110), ShowInTaskbar = false };
            var label = new Label { Text = "Sondaj adı (boş bırakılırsa SK-n):", Left = 12, Top = 12, Width = 316 };
            var textBox = new TextBox { Text = currentName, Left = 12, Top = 36, Width = 316, MaxLength = 40 };
            var ok = new Button { Text = "Tamam", DialogResult = DialogResult.OK, Left = 160, Top = 70, Width = 80 };
            var cancel = new Button { Text = "İptal", DialogResult = DialogResult.Cancel, Left = 248, Top = 70, Width = 80 };
            form.Controls.AddRange(new Control[] { label, textBox, ok, cancel });
            form.AcceptButton = ok;
            form.CancelButton = cancel;
            if (form.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            currentName = textBox.Text;
            if (!SondajAdlandirma.Adlandir(_project, _currentBorehole, currentName, out var degistirilen, out var secilen))
            {
                // When the rename fails, the message comes from the degistirilen output, with a
                // generic text if it is null.
                Mesaj.Show(this, degistirilen ?? "Ad uygulanamadı.", "Sondaj Adı", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                continue;
            }
            break;
        }

        RefreshBoreholeList(_currentBorehole);
        _dirty = true;
        UpdateWindowTitle();
    }

    private void lstBoreholes_DoubleClick(object? sender, EventArgs e)
    {
        // IndexFromPoint gives -1 when the double click lands on empty list space, so only a click
        // on an item opens the rename dialog.
        if (lstBoreholes!.IndexFromPoint(lstBoreholes.PointToClient(Cursor.Position)) >= 0)
        {
            btnRenameBorehole_Click(sender, e);
        }
    }

    /// <summary>
    /// Rebinds the borehole list, then loads the chosen borehole onto the screen. The _loading flag
    /// stays raised during rebinding so the SelectedIndexChanged handler does not commit or load
    /// anything halfway through.
    /// </summary>
    private void RefreshBoreholeList(BoreholeData selected)
    {
        _loading = true;
        // Clearing DataSource first forces the list to reread names after a rename or delete. A
        // fresh copy is bound, because Mono keeps the old list's CurrencyManager position and
        // selects past the end after a delete.
        lstBoreholes!.DataSource = null;
        lstBoreholes.DataSource = _project.Boreholes.ToList();
        lstBoreholes.DisplayMember = nameof(BoreholeData.Name);
        lstBoreholes.SelectedItem = selected;
        _loading = false;
        // Loading is called explicitly because the selection change above was suppressed by the
        // flag.
        LoadBoreholeToScreen(selected);
    }

    private void lstBoreholes_SelectedIndexChanged(object? sender, EventArgs e)
    {
        if (_loading || lstBoreholes!.SelectedItem is not BoreholeData borehole)
        {
            return;
        }
        // The SPT grid and location controls are written back before LoadBoreholeToScreen refills
        // those controls for the newly selected borehole; reversing the order would lose the
        // edits.
        CommitSptGridToCurrentBorehole();
        CommitCurrentBoreholeSectionLocation();
        LoadBoreholeToScreen(borehole);
    }

    /// <summary>
    /// Copies the location controls into the current borehole. Callers run it before any step that
    /// reads these values from the project or replaces the screen contents.
    /// </summary>
    private void CommitCurrentBoreholeSectionLocation()
    {
        if (_currentBorehole == null)
        {
            return;
        }
        _currentBorehole.TopElevation = nudBoreholeTop!.Value;
        _currentBorehole.SectionDistance = nudBoreholeOffset!.Value;
        _currentBorehole.PlanCoordinateSet = chkPlanCoord!.Checked;
        _currentBorehole.PlanX = nudPlanX!.Value;
        _currentBorehole.PlanY = nudPlanY!.Value;
        _currentBorehole.SptNotPerformed = chkSptNotPerformed!.Checked;
        // A trial pit is stored only when SPT is also marked as not performed, so clearing the SPT
        // box also clears the trial-pit flag in the data.
        _currentBorehole.TrialPit = chkSptNotPerformed.Checked && chkTrialPit!.Checked;
    }

    private void btnSondajHaritasi_Click(object? sender, EventArgs e)
    {
        // The current borehole's controls are committed first, so a coordinate flag ticked only on
        // screen is included in the count below.
        CommitCurrentBoreholeSectionLocation();
        // The map opens only if at least one borehole has plan coordinates; otherwise a message
        // explains how to enter them.
        var positioned = _project.Boreholes.Count(b => b.PlanCoordinateSet);
        if (positioned == 0)
        {
            Mesaj.Show(this, "Hiçbir sondaja plan koordinatı girilmemiş.\n\nHer sondaj için \"Plan koordinatı girildi\" kutusunu işaretleyip X/Y değerlerini girin. Sıfır noktası TEMELİN AĞIRLIK MERKEZİDİR; mutlak koordinat sistemi gerekmez, temel merkezinden metre ile ölçmeniz yeter.", "Sondaj Etki Alanları", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        using var dlg = new SondajHaritasiForm(_project);
        dlg.ShowDialog(this);
    }

    private void btnPlanSec_Click(object? sender, EventArgs e)
    {
        var poligon = TemelPlanPoligonu();
        // A plan needs at least three points to form a polygon to click on; with fewer, the user
        // is told how to define the foundation plan.
        if (poligon.Count < 3)
        {
            Mesaj.Show(this, "Temel planı henüz tanımlı değil.\r\n\r\nArsa – Yapı Bilgileri ekranından temel boyutlarını (B × L) girin ya da 2B Oturma ekranından temel planı DXF'ini yükleyin. Sondajı işaretleyebilmek için üzerine tıklanacak bir plan gerekir.", "Plan Üzerinde İşaretle", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        // Every borehole is passed to the placement form, with blank names shown as "SK".
        // seciliIndeks is -1 when no borehole is selected.
        var sondajlar = _project.Boreholes.Select(b => new SondajYerlesimFormu.SondajNokta(
            string.IsNullOrWhiteSpace(b.Name) ? "SK" : b.Name, b.PlanX, b.PlanY, b.PlanCoordinateSet)).ToList();
        var seciliIndeks = _currentBorehole == null ? -1 : _project.Boreholes.IndexOf(_currentBorehole);
        // The form starts from the on-screen coordinate controls rather than the stored values, so
        // uncommitted edits are what the user sees.
        using var form = new SondajYerlesimFormu(poligon, sondajlar, seciliIndeks, nudPlanX!.Value, nudPlanY!.Value, chkPlanCoord!.Checked);
        if (form.ShowDialog(this) != DialogResult.OK)
        {
            return;
        }
        // A result sets X and Y and ticks the coordinate box; an OK with no result clears the box,
        // leaving the X and Y controls as they were.
        if (form.Sonuc is { } nokta)
        {
            SetNumeric(nudPlanX!, nokta.X); SetNumeric(nudPlanY!, nokta.Y); chkPlanCoord.Checked = true;
        }
        else
        {
            chkPlanCoord.Checked = false;
        }
        // The outcome is written straight into the current borehole, so it stays in the data even
        // if no other commit runs before the next switch.
        if (_currentBorehole != null)
        {
            _currentBorehole.PlanCoordinateSet = chkPlanCoord.Checked;
            _currentBorehole.PlanX = nudPlanX.Value;
            _currentBorehole.PlanY = nudPlanY.Value;
        }
        _dirty = true;
        UpdateWindowTitle();
        pnlSoilProfile?.Invalidate();
    }
}
