/*
 * Handles the project file lifecycle on the main form: creating, opening, saving and closing
 * projects, and tracking unsaved edits. Opening reads the chosen file and checks its content. JSON
 * with a top-level SabitDegiskenler property goes through LegacyGeosImporter, anything else
 * through JsonSerializer, and the result is passed to LoadProjectToScreen. Saving copies every
 * screen section into _project with the Capture* calls, stamps schema version 36 and writes
 * through GeosKayit.GuvenliYaz. The shared _dirty flag is set by the handlers wired in
 * WireDirtyTracking and cleared by a successful save, and ConfirmDiscardChanges checks it before
 * New, Open and closing.
 */
using System.IO.Compression;
using System.Text.Json;
using BrireVio.Models;

namespace BrireVio;

public partial class MainForm
{
private async void mnuNew_Click(object? sender, EventArgs e)
{
    if (!ConfirmDiscardChanges()) return;

    if (_uploadIsPermitted)
    {
        // The flag is cleared before ProjeyiYukleAsync runs and its task is not awaited, so the
        // blank project is loaded without waiting for it.
        _uploadIsPermitted = false;
        ProjeyiYukleAsync(_currentFilePath);
    }

    LoadProjectToScreen(new ProjectData(), null);
}

private async void mnuOpen_Click(object? sender, EventArgs e)
{
    // Returns before the file dialog opens if the user cancels the prompt, or if a save started
    // from the prompt leaves the project dirty.
    if (!ConfirmDiscardChanges()) return;
    using var dialog = new OpenFileDialog { Filter = QuadeLin.Ortak.OrtakDil.Metin("QuadeLin Projesi (*.geos;*.gtr)|*.geos;*.gtr|JSON (*.json)|*.json|Tüm dosyalar (*.*)|*.*"), Title = QuadeLin.Ortak.OrtakDil.Metin("Proje Aç") };
    if (dialog.ShowDialog(this) != DialogResult.OK) return;
    // The && short-circuits, so ProjeyiYukleAsync runs only while _uploadIsPermitted is set.
    // Clearing the flag on success means a later call won't retry until a new save sets it again.
    bool uploadOk = _uploadIsPermitted && await ProjeyiYukleAsync(_currentFilePath);
    if (uploadOk) { _uploadIsPermitted = false; MessageBox.Show("proje yüklendi:" + _currentFilePath); }
    try
    {
        string json = File.ReadAllText(dialog.FileName);
        // Detection looks at content, not extension, so a .geos or .json file whose root object
        // has SabitDegiskenler goes to the legacy importer, which also receives the current
        // settings.
        bool legacyFile = EskiProgramGeosuMu(json);
        // A JSON literal null deserialises to null and is turned into InvalidDataException, so it
        // reaches the catch below like any other read failure.
        var project = legacyFile ? LegacyGeosImporter.Import(dialog.FileName, _project.Settings) : JsonSerializer.Deserialize<ProjectData>(json, _jsonOptions) ?? throw new InvalidDataException("Proje içeriği okunamadı.");
        // A .gtr file that parsed as current-format JSON loads normally but is then treated as
        // needing conversion.
        bool legacyRocscience = !legacyFile && string.Equals(Path.GetExtension(dialog.FileName), ".gtr", StringComparison.OrdinalIgnoreCase);

        // Imported and .gtr projects are loaded with a null path instead of the file they came
        // from.
        LoadProjectToScreen(project, legacyFile || legacyRocscience ? null : dialog.FileName);

        if (legacyRocscience)
        {
            // Marking the project dirty right after loading makes the title show unsaved state and
            // makes ConfirmDiscardChanges prompt before the converted project is discarded.
            _dirty = true;
            UpdateWindowTitle();
            statusProject.Text = QuadeLin.Ortak.OrtakDil.Metin("Eski .gtr projesi açıldı; kaydedince yeni .geos yazılır.");
        }
        else if (legacyFile)
        {
            _dirty = true;
            UpdateWindowTitle();
            statusProject.Text = QuadeLin.Ortak.OrtakDil.Metin("Eski .geos projesi içe aktarıldı; yeni .geos olarak kaydedin.");
            QuadeLin.Ortak.Mesaj.Show(this,
                "Eski programın .geos dosyasındaki arsa, yapı, tabaka, SPT, Vs ve presiyometre deney verileri içe aktarıldı. Eski programın hazır hesap sonuçları güvenilirlik için taşınmadı; HESAPLARI GÜNCELLE ile yeniden üretilecektir.\n\nProjeyi yeni .geos biçiminde kaydedin.",
                ".geos İçe Aktarma", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        else
        {
            statusProject.Text = QuadeLin.Ortak.OrtakDil.Metin("Proje açıldı: " + Path.GetFileName(dialog.FileName));
        }
    }
    catch (Exception ex)
    {
        // Any exception from reading, parsing, importing or loading is shown here and not
        // rethrown, since an exception escaping an async void handler would not be returned to a
        // caller.
        QuadeLin.Ortak.Mesaj.Show(this, "Proje dosyası açılamadı.\n\n" + ex.Message, "Dosya Hatası", MessageBoxButtons.OK, MessageBoxIcon.Error);
    }
}

/// <summary>
/// Returns true only for JSON whose root is an object containing SabitDegiskenler. Malformed JSON
/// gives false, so the regular deserializer then raises the error the user sees.
/// </summary>
private static bool EskiProgramGeosuMu(string json)
{
    try
    {
        using var doc = JsonDocument.Parse(json);
        return doc.RootElement.ValueKind == JsonValueKind.Object && doc.RootElement.TryGetProperty("SabitDegiskenler", out _);
    }
    catch (JsonException)
    {
        return false;
    }
}

/// <summary>
/// Besides .gtr, a null path or any other non-.geos extension (for example .json), compared
/// case-insensitively, is routed to Save As. This menu item therefore overwrites in place only
/// .geos files.
/// </summary>
private void mnuSave_Click(object? sender, EventArgs e)
{
    // Eski / dönüştürülmüş .gtr projesi ilk Kaydet'te .geos'a yükseltilir.
    if (_currentFilePath == null || !string.Equals(Path.GetExtension(_currentFilePath), ".geos", StringComparison.OrdinalIgnoreCase)) SaveProjectAs();
    else SaveProject(_currentFilePath);
}

private void mnuSaveAs_Click(object? sender, EventArgs e) => SaveProjectAs();

private void SaveProjectAs()
{
    // The suggested name is the project name passed through MakeSafeFileName plus .geos, or
    // YeniProje.geos when the name box is blank. AddExtension appends .geos if the user leaves it
    // off.
    using var dialog = new SaveFileDialog
    {
        Filter = QuadeLin.Ortak.OrtakDil.Metin("QuadeLin Projesi (*.geos)|*.geos"), DefaultExt = "geos", AddExtension = true, Title = QuadeLin.Ortak.OrtakDil.Metin("Projeyi Kaydet"),
        FileName = string.IsNullOrWhiteSpace(txtProjectName.Text) ? "YeniProje.geos" : MakeSafeFileName(txtProjectName.Text) + ".geos"
    };
    if (dialog.ShowDialog(this) == DialogResult.OK) SaveProject(dialog.FileName);
}

private void SaveProject(string filePath)
{
    try
    {
        // Each Capture* call copies one section's on-screen state into _project. They must all run
        // before serialisation, or edits still held in that section's controls would be missing
        // from the file.
        CaptureScreenToProject();
        CaptureSismikProject();
        CaptureSlopeProject();
        CaptureImprovementProject();
        CapturePileProject();
        CaptureVeriRaporuProject();
        CaptureGarnerexProject();
        CaptureCptProject();
        CaptureShoringProject();
        BrireVio.Models.GommeSonucu? gorselSonucu = null;
        try
        {
            // If embedding throws, gorselSonucu stays null, the save continues and no image
            // message is shown afterwards.
            gorselSonucu = BrireVio.Models.ProjeGorselleri.Gomle(_project, null);
        }
        catch
        {
            // Görsel gömme hatası kaydetmeyi durdurmaz.
        }
        // The version is stamped on every save, before serialising, so the written file carries 36
        // whatever version was loaded.
        _project.SchemaVersion = 36;
        string json = JsonSerializer.Serialize(_project, _jsonOptions);
        // On a failed write, the out reason goes to KaydedilemediBildir and the current path and
        // upload flag keep their old values.
        if (!BrireVio.Models.GeosKayit.GuvenliYaz(filePath, json, out string? yazilamayan))
        {
            KaydedilemediBildir(yazilamayan);
            return;
        }

        // These updates run only after a successful write: the file becomes the current path, it
        // becomes eligible for upload, and the dirty flag is cleared.
        _currentFilePath = filePath;
        _uploadIsPermitted = true;
        _dirty = false;
        UpdateWindowTitle();
        statusProject.Text = QuadeLin.Ortak.OrtakDil.Metin("Kaydedildi: " + Path.GetFileName(filePath));
        // The image message is shown as a warning when the status is Asildi, otherwise as
        // information.
        if (gorselSonucu is not null && !string.IsNullOrWhiteSpace(gorselSonucu.Mesaj))
        {
            QuadeLin.Ortak.Mesaj.Show(
                this,
                gorselSonucu.Mesaj,
                "Rapor Resimleri",
                MessageBoxButtons.OK,
                gorselSonucu.Durum == BrireVio.Models.GorselSinirDurumu.Asildi
                    ? MessageBoxIcon.Warning
                    : MessageBoxIcon.Information);
        }
    }
    catch (Exception ex)
    {
        // reflection-serileştiricinin hangi bölümde düştüğünü bildir
        string betik = KaydiDurduranBolumler();
        // The list of failing properties is appended only when at least one property failed on its
        // own.
        KaydedilemediBildir(ex.Message + (betik.Length > 0 ? "\n\n" + QuadeLin.Ortak.OrtakDil.Sec("Sorunlu bölüm: ", "Problem section: ") + betik : string.Empty));
    }
}

/// <summary>
/// Shared by the write-failure and exception paths. It forces _dirty back to true so
/// ConfirmDiscardChanges still prompts, and shows a null reason as "?".
/// </summary>
private void KaydedilemediBildir(string? sebep)
{
    _dirty = true;
    UpdateWindowTitle();
    statusProject.Text = QuadeLin.Ortak.OrtakDil.Sec("Kaydedilemedi", "Not saved");
    QuadeLin.Ortak.Mesaj.Show(this,
        QuadeLin.Ortak.OrtakDil.Sec("Proje KAYDEDİLMEDİ — önceki kayıt korunuyor.", "Project was NOT SAVED — the previous save is kept.") + "\n\n" + QuadeLin.Ortak.OrtakDil.Sec("Sebep: ", "Reason: ") + (sebep ?? "?"),
        QuadeLin.Ortak.OrtakDil.Sec("Kayıt Hatası", "Save Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
}

private void mnuExit_Click(object? sender, EventArgs e) => Close();

private void MainForm_FormClosing(object? sender, FormClosingEventArgs e)
{
    // Cancelling the save prompt, or a save from it that leaves the project dirty, cancels the
    // close.
    if (!ConfirmDiscardChanges())
    {
        e.Cancel = true;
        return;
    }
    // The flag is cleared only when ProjeyiYukleBekle returns true.
    if (_uploadIsPermitted && ProjeyiYukleBekle(_currentFilePath)) _uploadIsPermitted = false;
    DisposeEngineeringModulesForm();
}

/// <summary>
/// Serialises each readable, non-indexed public property of ProjectData separately with the same
/// options and collects the names of those that throw. For example, if only properties A and B
/// fail, it returns "A, B". A reflection failure returns whatever was collected so far, and an
/// empty string means no single property reproduced the error.
/// </summary>
private string KaydiDurduranBolumler()
{
    var bad = new List<string>();
    try
    {
        foreach (var p in typeof(BrireVio.Models.ProjectData).GetProperties())
        {
            if (!p.CanRead || p.GetIndexParameters().Length > 0) continue;
            try { JsonSerializer.Serialize(p.GetValue(_project), p.PropertyType, _jsonOptions); }
            catch { bad.Add(p.Name); }
        }
    }
    catch { }
    return string.Join(", ", bad);
}

/// <summary>
/// Can be called repeatedly, because the field is nulled afterwards. A form that is already
/// disposed is just dropped without ClosePermanently.
/// </summary>
private void DisposeEngineeringModulesForm()
{
    if (_engineeringModulesForm == null) return;
    if (!_engineeringModulesForm.IsDisposed) _engineeringModulesForm.ClosePermanently();
    _engineeringModulesForm = null;
}

/// <summary>
/// Yes saves through mnuSave_Click, which may open Save As. The result is !_dirty, so cancelling
/// that dialog or a failed write returns false and the caller aborts.
/// </summary>
private bool ConfirmDiscardChanges()
{
    if (!_dirty) return true;
    var result = QuadeLin.Ortak.Mesaj.Show(this, "Projede kaydedilmemiş değişiklikler var. Değişiklikler kaydedilsin mi?", "QuadeLin Studio", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
    if (result == DialogResult.Cancel) return false;
    if (result == DialogResult.No) return true;
    mnuSave_Click(this, EventArgs.Empty);
    return !_dirty;
}

/// <summary>
/// Recursively subscribes editable inputs under root; read-only NumericEntry, TextBox and grid
/// controls are skipped. ComboBox listens to both selection and text so typed text counts too. Each
/// call adds another subscription.
/// </summary>
private void WireDirtyTracking(Control root)
{
    foreach (Control c in root.Controls)
    {
        if (c is NumericEntry numeric && !numeric.ReadOnly) numeric.ValueChanged += ProjectInput_Changed;
        else if (c is TextBox text && !text.ReadOnly) text.TextChanged += ProjectInput_Changed;
        else if (c is ComboBox combo) { combo.SelectedIndexChanged += ProjectInput_Changed; combo.TextChanged += ProjectInput_Changed; }
        else if (c is CheckBox check) check.CheckedChanged += ProjectInput_Changed;
        else if (c is RadioButton radio) radio.CheckedChanged += ProjectInput_Changed;
        else if (c is DataGridView grid && !grid.ReadOnly)
        {
            grid.CellValueChanged += ProjectInput_Changed;
            // Row additions and removals need separate overloads because the two events carry
            // different argument types.
            grid.RowsAdded += ProjectGridRows_Changed;
            grid.RowsRemoved += ProjectGridRows_Changed;
        }
        if (c.HasChildren) WireDirtyTracking(c);
    }
}

private void ProjectInput_Changed(object? sender, EventArgs e)
{
    // Events raised while project or SPT data is being loaded into controls are ignored, so
    // filling the screen in code doesn't mark the project dirty.
    if (_loading || _loadingSpt) return;
    _dirty = true;
    // Only a change in the focused control, meaning one the user typed or clicked, invalidates the
    // current analysis. Other changes just mark the project dirty.
    if (sender is Control input && input.Focused) MarkCurrentAnalysisStale("Hesap girdisi değişti");
    UpdateWindowTitle();
}

private void ProjectGridRows_Changed(object? sender, DataGridViewRowsAddedEventArgs e) => MarkProjectDirtyFromGrid();
private void ProjectGridRows_Changed(object? sender, DataGridViewRowsRemovedEventArgs e) => MarkProjectDirtyFromGrid();

private void MarkProjectDirtyFromGrid()
{
    if (_loading || _loadingSpt) return;
    _dirty = true;
    // Row changes invalidate analysis only when a grid is the active control.
    if (ActiveControl is DataGridView) MarkCurrentAnalysisStale("Tablo girdisi değişti");
    UpdateWindowTitle();
}

/// <summary>
/// Sets every column of every grid under root to NotSortable, recursing into containers. Columns
/// added after this call are not affected.
/// </summary>
private static void DisableAllGridSorting(Control root)
{
    foreach (Control c in root.Controls)
    {
        if (c is DataGridView grid)
            foreach (DataGridViewColumn column in grid.Columns)
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
        if (c.HasChildren) DisableAllGridSorting(c);
    }
}

/// <summary>
/// Proje içeriği HESAPLAR'dan sonra değişirse eski analiz sonucu hâlâ doğru gibi görünmesin.
/// </summary>
private void MarkCurrentAnalysisStale(string reason)
{
    // Always clears the current borehole's Calculated flag. The project-wide 2D settlement is
    // flagged stale only if it was calculated and the reason contains one of the listed words,
    // ignoring case. For example, "Hesap girdisi değişti" from ProjectInput_Changed leaves it
    // untouched.
    if (_currentBorehole != null) _currentBorehole.AnalysisResult.Calculated = false;
    if (_project.TwoDSettlement.Calculated && (reason.Contains("Tabaka", StringComparison.OrdinalIgnoreCase) || reason.Contains("YASS", StringComparison.OrdinalIgnoreCase)
        || reason.Contains("Yapı/temel", StringComparison.OrdinalIgnoreCase) || reason.Contains("Temel altı", StringComparison.OrdinalIgnoreCase) || reason.Contains("Temel hesap", StringComparison.OrdinalIgnoreCase)))
    { _project.TwoDSettlement.IsStale = true; _project.TwoDSettlement.StaleReason = reason; }
    statusProject.Text = QuadeLin.Ortak.OrtakDil.Metin(reason + " — HESAPLARI GÜNCELLE ile analizleri yeniden üretin.");
}
}
