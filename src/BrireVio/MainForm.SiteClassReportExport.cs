/*
 * Computes the site-class indicators on the main form from the Vs profile, the SPT records and the
 * Cu statistics of the current borehole, then picks a suggested class in which special soil
 * conditions and liquefaction take precedence. It also handles the Vs profile dialog, loading and
 * applying project settings, and the DOCX report pipeline. In that pipeline a template is checked
 * against the canonical template, then filled, expanded, enriched, inspected and repaired, with an
 * optional PDF conversion afterwards. The form fields _project, _currentBorehole and
 * nudSoilFoundationDepth are shared state: the averaging methods treat the foundation depth as the
 * top of a 30 m window. The report steps all receive the same output path and run in a fixed
 * order.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Windows.Forms;
using BrireVio.Models;

namespace BrireVio;

public partial class MainForm : Form
{
    /// <summary>
    /// Rebuilds every site-class label, the criteria grid and, unless the class is fixed, the
    /// selected class. It has a side effect: the (N60)30 it computes is stored in
    /// _project.Soil.N60_30, so callers that later read the project see the refreshed value.
    /// </summary>
    private void RefreshSiteClassIndicators()
    {
        var vs = _project.Soil.Vs30;
        decimal nCoverage;
        var n60 = CalculateN60_30(out nCoverage);
        _project.Soil.N60_30 = n60;
        var vsCoverage = CalculateVsCoverage();
        // Only the average and the thickness are used here; the third tuple item is discarded.
        var (cuAvg, cuThickness, _) = CalculateReportCuStatistics(_project, _currentBorehole);
        lblVsValue.Text = vs > 0 ? $"Vs30: {vs:0.##} m/s  (H={vsCoverage:0.##} m)" : "Vs30: Belirlenmedi";
        lblN60Value.Text = n60 > 0 ? $"(N60)30: {n60:0.##}  (H={nCoverage:0.##} m)" : "(N60)30: Belirlenmedi";
        lblCuValue.Text = cuAvg > 0 ? $"(Cu)30: {cuAvg:0.##} kPa  (H={cuThickness:0.##} m)" : $"(Cu)30: Cu profili girilmedi";
        // A method yields null when its input is zero or missing, so it takes no part in the
        // conservative choice below.
        var byVs = vs > 0 ? ClassFromVs(vs) : null;
        var byN = n60 > 0 ? ClassFromN60(n60) : null;
        var byCu = cuAvg > 0 ? ClassFromCu(cuAvg) : null;
        // Liquefaction counts as present only when SPT was performed and at least one record at
        // elevation 20 or less evaluates to exactly the string "Sıvılaşma riski". A borehole with
        // no records therefore gives false.
        var liquefactionPresent = _currentBorehole != null
            && !_currentBorehole.SptNotPerformed
            && _currentBorehole.SptRecords.Any(record => record.Elevation <= 20m
                && CalculateSptAtDepth(record.Elevation, record.N, record.Refusal).Result == "Sıvılaşma riski");
        var specialConditions = EvaluateReportSpecialConditions(_currentBorehole);
        var anySpecialCondition = specialConditions.OrganicOver3m || specialConditions.HighPlasticityOver8m
            || specialConditions.SoftClayOver35m || specialConditions.SensitiveClay;
        // Priority order: any special condition or liquefaction forces ZF; otherwise the
        // soft-clay-over-3 m rule forces ZE; otherwise the most conservative of the Vs, N60 and Cu
        // classes is used. If all three are null, the suggestion is null.
        var suggestion = anySpecialCondition || liquefactionPresent
            ? "ZF"
            : specialConditions.SoftHighPiWetOver3m ? "ZE"
            : MoreConservativeClass(MoreConservativeClass(byVs, byN), byCu);
        // The label has four forms: undetermined, ZF with its triggers, ZE with its criterion, and
        // the plain class. Each of the last three also lists the per-method classes, with "—"
        // shown for any that are missing.
        lblSiteClassRecommendation.Text = suggestion is null
            ? "Hesap önerisi: Belirlenmedi"
            : suggestion == "ZF"
                ? $"Hesap önerisi: ZF\nÖzel koşul: {(anySpecialCondition ? "VAR" : "Yok")} | Sıvılaşma: {(liquefactionPresent ? "VAR" : "Yok")} | Vs: {byVs ?? "—"} | N60: {byN ?? "—"} | Cu: {byCu ?? "—"}"
                : suggestion == "ZE" && specialConditions.SoftHighPiWetOver3m
                    ? QuadeLin.Ortak.OrtakDil.K("Hesap önerisi: ZE\nZE ölçütü: toplamda 3 m'den kalın yumuşak kil | Vs: {0} | N60: {1} | Cu: {2}", byVs ?? "—", byN ?? "—", byCu ?? "—")
                    : $"Hesap önerisi: {suggestion}\nVs: {byVs ?? "—"} | N60: {byN ?? "—"} | Cu: {byCu ?? "—"}";
        // Rows are matched by substrings of their label in column 0, and the first matching branch
        // wins. Rows that match no branch keep their current value. Branches that set found are
        // written as "VAR — ZF"/"Yok" after the chain. The collapse, soft-clay and karst branches
        // write their own text instead.
        foreach (System.Windows.Forms.DataGridViewRow row in dgvSiteClassCriteria.Rows)
        {
            var label = Convert.ToString(row.Cells[0].Value) ?? string.Empty;
            bool? found = null;
            if (label.Contains("çökme", StringComparison.OrdinalIgnoreCase)
                || label.Contains("göçme", StringComparison.OrdinalIgnoreCase))
                row.Cells[1].Value = liquefactionPresent
                    ? QuadeLin.Ortak.OrtakDil.K("VAR — ZF (zemin sıvılaşması)")
                    : "Yok";
            else if (label.Contains("turba", StringComparison.OrdinalIgnoreCase)
                || label.Contains("organik", StringComparison.OrdinalIgnoreCase))
                found = specialConditions.OrganicOver3m;
            else if (label.Contains("8 m", StringComparison.OrdinalIgnoreCase)
                || label.Contains("PI > 50", StringComparison.OrdinalIgnoreCase))
                found = specialConditions.HighPlasticityOver8m;
            else if (label.Contains("35 m", StringComparison.OrdinalIgnoreCase))
                found = specialConditions.SoftClayOver35m;
            else if (label.Contains("3 m'den kalın yumuşak", StringComparison.OrdinalIgnoreCase))
                row.Cells[1].Value = specialConditions.SoftHighPiWetOver3m ? "VAR — ZE" : "Yok";
            else if (label.Contains("hassas", StringComparison.OrdinalIgnoreCase))
                found = specialConditions.SensitiveClay;
            else if (label.Contains("Karstik", StringComparison.OrdinalIgnoreCase))
            {
                row.Cells[1].Value = ZeminSinifiOzelKosul.KarstikKayaVar(_currentBorehole)
                    ? QuadeLin.Ortak.OrtakDil.K("Var (Kayaçta karstik boşluk araştırması yapın)")
                    : "Yok";
                // Skips the shared write below, so the karst text is not overwritten.
                continue;
            }
            if (found is not null) row.Cells[1].Value = found.Value ? "VAR — ZF" : "Yok";
        }
        // When the fixed checkbox is ticked, the user's choice is kept even if the computed
        // suggestion changes.
        if (!chkSiteClassFixed.Checked && suggestion is not null) cmbSelectedSiteClass.SelectedItem = suggestion;
    }

    /// <summary>
    /// Opens the Vs profile dialog at the current foundation depth. Only on OK does it replace the
    /// project profile and Vs30. The order matters: both values must be stored before
    /// RefreshSiteClassIndicators, which reads Vs30 and the profile coverage. The project is then
    /// marked dirty.
    /// </summary>
    private void btnEnterVsProfile_Click(object? sender, EventArgs e)
    {
        using var form = new VsProfileForm(nudSoilFoundationDepth.Value, _project.Soil.VsProfile);
        if (form.ShowDialog(this) != DialogResult.OK) return;
        _project.Soil.VsProfile = form.Records.Select(item => item.Clone()).ToList();
        _project.Soil.Vs30 = form.Vs30;
        RefreshSiteClassIndicators();
        RefreshResultSummary();
        _dirty = true;
        UpdateWindowTitle();
    }

    /// <summary>
    /// Returns the thickness-weighted harmonic mean of N60 over the 30 m below the foundation
    /// depth: covered thickness divided by the sum of thickness/average N60 per layer. Example: a
    /// 10 m layer averaging 10 and a 20 m layer averaging 20 give 10/10 + 20/20 = 2, and 30 / 2 =
    /// 15. The out value is the thickness actually covered by SPT data.
    /// </summary>
    private decimal CalculateN60_30(out decimal evaluatedThickness)
    {
        evaluatedThickness = 0;
        // With no borehole both results are zero, which RefreshSiteClassIndicators shows as
        // undetermined.
        if (_currentBorehole == null) return 0;

        var start = nudSoilFoundationDepth.Value;
        var end = start + 30;
        decimal cumulativeThickness = 0;

        foreach (var layer in _currentBorehole.Layers.OrderBy(item => item.TopElevation))
        {
            // Clips each layer to the window; a layer entirely outside it gets zero thickness and
            // is skipped.
            var top = Math.Max(start, layer.TopElevation);
            var bottom = Math.Min(end, layer.BottomElevation);
            var thickness = Math.Max(0, bottom - top);
            if (thickness <= 0) continue;

            // Only records inside the clipped part of the layer with a positive N60 count; the top
            // bound is inclusive and the bottom bound exclusive.
            var values = _currentBorehole.SptRecords
                .Where(record => record.Elevation >= top && record.Elevation < bottom && record.N60 > 0)
                .Select(record => record.N60)
                .ToList();
            // Layers with no usable SPT add nothing to either sum, so evaluatedThickness can be
            // less than 30 m.
            if (values.Count == 0) continue;

            var average = values.Average();
            evaluatedThickness += thickness;
            cumulativeThickness += thickness / average;
            // Layers are sorted by top, so once a clipped bottom reaches the window end no later
            // layer can contribute.
            if (bottom >= end) break;
        }

        return cumulativeThickness > 0 ? evaluatedThickness / cumulativeThickness : 0;
    }

    /// <summary>
    /// Sums the overlap of each Vs profile item with the window from the foundation depth to 30 m
    /// below it. Example: foundation depth 2 and an item from 0 to 10 give min(32, 10) - max(2, 0)
    /// = 8 m. Items outside the window add 0.
    /// </summary>
    private decimal CalculateVsCoverage()
    {
        var start = nudSoilFoundationDepth.Value;
        var limit = start + 30;
        return _project.Soil.VsProfile.Sum(item =>
            Math.Max(0, Math.Min(limit, item.EndDepth) - Math.Max(start, item.StartDepth)));
    }

    /// <summary>
    /// Maps Vs30 in m/s to a class by descending thresholds. For example, 400 is below 760 but at
    /// least 360, so it gives ZC. Any value below 180, including fractions, gives ZE.
    /// </summary>
    private static string? ClassFromVs(decimal value)
    {
        if (value > 1500) return "ZA";
        if (value >= 760) return "ZB";
        if (value >= 360) return "ZC";
        if (value >= 180) return "ZD";
        return "ZE";
    }

    /// <summary>
    /// Maps (N60)30 to ZC, ZD or ZE only. A value of exactly 50 gives ZD, and 15 is the lower bound
    /// of ZD.
    /// </summary>
    private static string? ClassFromN60(decimal value)
    {
        if (value > 50) return "ZC";
        if (value >= 15) return "ZD";
        return "ZE";
    }

    /// <summary>
    /// Null-tolerant: if one side is null the other side is returned unchanged, and if both are
    /// null the result is null.
    /// </summary>
    private static string? MoreConservativeClass(string? first, string? second)
    {
        if (first is null) return second;
        if (second is null) return first;
        var order = new[] { "ZA", "ZB", "ZC", "ZD", "ZE" };
        // Takes whichever class sits later in the array. For example, ZC and ZD give ZD.
        return order[Math.Max(Array.IndexOf(order, first), Array.IndexOf(order, second))];
    }

    /// <summary>
    /// Reads the settings JSON from the configuration folder with the form's serializer options. A
    /// missing file, a null deserialization result or any exception during reading all fall back to
    /// a new ProjectSettings.
    /// </summary>
    private ProjectSettings LoadDefaultSettings()
    {
        try
        {
            var path = Path.Combine(GeoGurur.Conf, "BrireVio.settings.json");
            if (File.Exists(path))
                return JsonSerializer.Deserialize<ProjectSettings>(File.ReadAllText(path), _jsonOptions) ?? new ProjectSettings();
        }
        catch
        {
        }

        return new ProjectSettings();
    }

    private void mnuSettings_Click(object? sender, EventArgs e)
    {
        // Merkez açıldığında mevcut ekran değerlerini önce projeye kaydedelim
        // ki merkezdeki "Geçerli değerler" gerçeği yansıtsın.
        CaptureScreenToProject();
        // Runs after the screen values have been captured, so the settings centre starts from the
        // current project state.
        AyarMerkeziniAc();
    }

    /// <summary>
    /// Applies settings returned from the settings centre to the project and pushes them to the
    /// screen.
    /// </summary>
    private void GenelAyarlarUygulandi(ProjectSettings ayarlar)
    {
        // Read before the settings object is replaced; otherwise the comparison below would always
        // see the new value. The analysis is marked stale only when the method text differs,
        // ignoring case.
        var eskiSivilasmaYontemi = _project.Settings.LiquefactionMethod;
        _project.Settings = ayarlar;
        SivilasmaYonteminiEkranaYaz();
        if (!string.Equals(eskiSivilasmaYontemi, ayarlar.LiquefactionMethod, StringComparison.OrdinalIgnoreCase))
            MarkCurrentAnalysisStale("Sıvılaşma yöntemi değişti");
        SetNumeric(nudFirstSpt, _project.Settings.FirstSptElevation);
        SetNumeric(nudSptInterval, _project.Settings.SptInterval);
        // The soil values are taken back from the controls after SetNumeric, so the project holds
        // whatever the controls actually display.
        _project.Soil.FirstSptElevation = nudFirstSpt.Value;
        _project.Soil.SptInterval = nudSptInterval.Value;
        // The SPT grid is committed before the corrected-SPT, stress and liquefaction previews are
        // refreshed, so those previews use the new first elevation and interval.
        CommitSptGridToCurrentBorehole();
        RefreshCorrectedSptGrid();
        RefreshStressPreview();
        RefreshLiquefactionPreview();
        lblConsolidationMethod.Text = QuadeLin.Ortak.OrtakDil.K("Gerilme yayılışı: {0}", SettingsForm.GerilmeYontemiEtiketi(_project.Settings.ConsolidationStressMethod));
        pnlSoilProfile.Invalidate();
        _dirty = true;
        UpdateWindowTitle();
        statusProject.Text = QuadeLin.Ortak.OrtakDil.Metin("Ayarlar projeye aktarıldı");
    }

    /// <summary>
    /// Compares a template's placeholders and image shapes with the canonical template shipped with
    /// the program. It returns Ok=false only when a file is missing or reading fails. Differences
    /// still give Ok=true, with warnings in the message.
    /// </summary>
    internal (bool Ok, string Message) ValidateReportTemplateFile(string templatePath)
    {
        try
        {
            if (string.IsNullOrWhiteSpace(templatePath) || !File.Exists(templatePath))
                return (false, "Seçili DOCX şablonu bulunamadı.");

            var canonicalTemplate = GeoGurur.SablonYolu("AAGeoteknikPro.docx");
            if (!File.Exists(canonicalTemplate))
                return (false, "Programla birlikte gelen kanonik AAGeoteknikPro.docx bulunamadı. Templates klasörünü kontrol edin.");

            var canonical = InspectReportTemplate(canonicalTemplate);
            var candidate = InspectReportTemplate(templatePath);

            // Missing items are those in the canonical set but not the candidate; extras are the
            // reverse. Both comparisons and sorts are ordinal, so case differences count as
            // different placeholders.
            var missing = canonical.Placeholders.Except(candidate.Placeholders, StringComparer.Ordinal).OrderBy(x => x, StringComparer.Ordinal).ToList();
            var extras = candidate.Placeholders.Except(canonical.Placeholders, StringComparer.Ordinal)
                .Where(x => !x.StartsWith("|mv_", StringComparison.Ordinal))   // MEVCUT YAPI tablo yer tutucuları ayrı izlenir
                .OrderBy(x => x, StringComparer.Ordinal).ToList();
            // Placeholders with the "|mv_" prefix are left out of the extras and only counted, and
            // a note is added when any are present.
            var mvCount = candidate.Placeholders.Count(x => x.StartsWith("|mv_", StringComparison.Ordinal));

            var missingShapes = ReportImageShapeDescriptions
                .Where(shape => !candidate.ShapeDescriptions.Contains(shape))
                .ToList();
            // Placeholders starting with "|*" are counted separately as repeating-table
            // placeholders for the summary line.
            var canonicalDynamicTables = canonical.Placeholders.Count(x => x.StartsWith("|*", StringComparison.Ordinal));
            var candidateDynamicTables = candidate.Placeholders.Count(x => x.StartsWith("|*", StringComparison.Ordinal));

            var sb = new StringBuilder();
            sb.AppendLine("DOCX şablonu okunabildi.");
            sb.AppendLine($"Placeholder kullanımı: {candidate.PlaceholderOccurrenceCount}");
            sb.AppendLine($"Benzersiz placeholder: {candidate.Placeholders.Count} / {canonical.Placeholders.Count}");
            sb.AppendLine($"Tekrarlı tablo placeholder'ı (*): {candidateDynamicTables} / {canonicalDynamicTables}");
            sb.AppendLine($"Kanonik resim shape alanı: {ReportImageShapeDescriptions.Length - missingShapes.Count} / {ReportImageShapeDescriptions.Length}");
            if (mvCount > 0)
                sb.AppendLine($"MEVCUT YAPI alanı (|mv_...|): {mvCount} — bu şablon mevcut yapı değerlendirme formatıdır.");

            if (missing.Count > 0)
            {
                sb.AppendLine();
                sb.AppendLine($"UYARI - bu özel şablonda bulunmayan kanonik placeholder: {missing.Count}");
                // Lists are capped at 30 missing and 15 extra names; the remainder is reported
                // only as a count.
                foreach (var item in missing.Take(30)) sb.AppendLine("  " + item);
                if (missing.Count > 30) sb.AppendLine($"  ... ve {missing.Count - 30} adet daha");
            }

            if (extras.Count > 0)
            {
                sb.AppendLine();
                sb.AppendLine($"UYARI - program sözlüğünde bulunmayan özel placeholder: {extras.Count}");
                foreach (var item in extras.Take(15)) sb.AppendLine("  " + item);
                if (extras.Count > 15) sb.AppendLine($"  ... ve {extras.Count - 15} adet daha");
            }

            if (missingShapes.Count > 0)
            {
                sb.AppendLine();
                sb.AppendLine("UYARI - şablonda bulunamayan resim shape açıklamaları:");
                sb.AppendLine("  " + string.Join(", ", missingShapes));
            }

            sb.AppendLine();
            // The "fully compatible" verdict needs all three difference lists to be empty;
            // otherwise each non-empty list adds one explanatory line.
            if (missing.Count == 0 && extras.Count == 0 && missingShapes.Count == 0)
                sb.AppendLine("SONUÇ: Şablon kanonik placeholder sözlüğü ile tam uyumludur.");
            else
            {
                sb.AppendLine("SONUÇ: Şablon kullanılabilir.");
                if (missing.Count > 0) sb.AppendLine($"{missing.Count} kanonik placeholder bu özel şablonda kullanılmıyor; bu alanlar rapora basılmayacaktır.");
                if (extras.Count > 0) sb.AppendLine($"{extras.Count} bilinmeyen/özel placeholder bulundu; program bunlara dokunmayacak ve Word çıktısında görünür bırakacaktır.");
                if (missingShapes.Count > 0) sb.AppendLine($"{missingShapes.Count} kanonik resim alanı bulunmuyor; yalnız mevcut shape alanlarına görsel aktarılacaktır.");
            }

            return (true, sb.ToString().TrimEnd());
        }
        catch (InvalidDataException ex)
        {
            // Caught before the general handler so that an unreadable DOCX package gets its own
            // message.
            return (false, $"DOCX paketi okunamadı veya bozuk.\n\n{ex.Message}");
        }
        catch (Exception ex)
        {
            return (false, $"Şablon doğrulaması sırasında hata oluştu.\n\n{ex.Message}");
        }
    }

    /// <summary>
    /// Runs the full report pipeline on a copy of the template and returns the output path together
    /// with a summary. The stage variable is updated before each step, so the catch can name the
    /// step that threw. Progress goes from 5 to 100. The passed project is modified: its effective
    /// settlement depth may be overwritten.
    /// </summary>
    internal (bool Ok, string Message, string OutputPath) CreatePlaceholderStageReport(ProjectData project, string templatePath, Action<int, string>? progress = null, string? hedefYol = null)
    {
        var stage = "Başlatma";
        try
        {
            stage = "Şablon doğrulama";
            progress?.Invoke(5, "Şablon doğrulanıyor...");
            // An invalid template stops the run before any output folder or file is created.
            var validation = ValidateReportTemplateFile(templatePath);
            if (!validation.Ok)
                return (false, validation.Message, string.Empty);

            var outputFolder = GetReportOutputFolder();
            Directory.CreateDirectory(outputFolder);

            // A blank project name, or one that becomes blank after MakeSafeFileName, falls back
            // to "BrireVio".
            var projectName = string.IsNullOrWhiteSpace(project.Site.ProjectName)
                ? "BrireVio"
                : project.Site.ProjectName.Trim();
            projectName = MakeSafeFileName(projectName);

            if (string.IsNullOrWhiteSpace(projectName))
                projectName = "BrireVio";

            // Anlık rapor: hedefYol verilmezse eski davranış (Rapor\<klasör>\..._RAPOR_<zaman>.docx).
            var outputPath = !string.IsNullOrWhiteSpace(hedefYol)
                ? hedefYol!
                : Path.Combine(outputFolder, $"{projectName}_RAPOR_{DateTime.Now:yyyyMMdd_HHmmss}.docx");
            // The directory of an explicitly given target path is created as well, since it may
            // lie outside the report folder.
            var outputDir = Path.GetDirectoryName(outputPath);
            if (!string.IsNullOrWhiteSpace(outputDir)) Directory.CreateDirectory(outputDir);

            // Many later steps need the focused borehole. When it is null they are skipped and
            // zero counts or empty notes take their place.
            var focusedBorehole = YeraltiSuyu.RaporSondaji(project);
            if (focusedBorehole != null)
            {
                // Must happen before the placeholder values are built, so the values see the
                // updated effective depth.
                var effective = CalculateReportEffectiveDepth(project, focusedBorehole);
                // Raporun kullandığı etkin derinlik BrireVio ekranındaki analizi izler.
                if (effective.Found) project.Settlement.EffectiveDepth = effective.Depth;
            }

            stage = "Rapor değerlerini hazırlama";
            progress?.Invoke(15, "Rapor değerleri hazırlanıyor...");
            var values = BuildSingleReportPlaceholderValues(project, templatePath);

            stage = "Rapor alanlarını doldurma";
            progress?.Invoke(30, "Rapor alanları dolduruluyor...");
            QuadeLin.Ortak.OrtakSimge.SablonKaydet(templatePath);
            // Word yazım denetimi yer tutucuları birden çok çalışmaya bölebildiği için
            // değiştirme çalışma sınırlarına dayanıklı biçimde yapılır.
            var replacements = ReplaceDocxPlaceholdersRunSafe(templatePath, outputPath, values);

            stage = "Tekrarlanan rapor tablolarını oluşturma";
            progress?.Invoke(48, "Tekrarlanan rapor tabloları oluşturuluyor...");
            // The zero tuple keeps the same field names, so the summary message can read them in
            // either case.
            var tableExpansion = focusedBorehole == null
                ? (TemplateTableRows: 0, TemplateTableSections: 0, RenderedRows: 0, RemovedSampleRows: 0, TablePlaceholders: 0)
                : ExpandReportRepeatingTableRows(outputPath, project, focusedBorehole);

            // --- CPT bölümleri: şablonda yer tutucusu yoksa OOXML olarak ek ekler ---
            stage = "CPT bölümleri";
            var cptSahneNotu = string.Empty;
            // CPT appendix failures are caught here and turned into a note, so a CPT problem does
            // not fail the whole report.
            try
            {
                if (CptRaporBolumleri.HesapVar(project))
                {
                    var eklenen = BolumRaporuMotoru.CptEkiEkle(
                        outputPath, GeoGurur.SablonYolu("AAGeoteknikPro.docx"),
                        id => CptRaporBolumleri.BolumVar(project, id));
                    if (eklenen > 0)
                        cptSahneNotu = QuadeLin.Ortak.OrtakDil.K("Seçili şablonda CPT bölümü yok; CPT analizleri ({0} bölüm) belge sonuna \"EK — CPT Analizleri\" olarak eklendi.", eklenen.ToString(QuadeLin.Ortak.OrtakDil.Kultur));
                }
            }
            catch (Exception ekEx)
            {
                cptSahneNotu = "CPT eki eklenemedi: " + ekEx.Message;
            }
            // The figure generator is assigned only when none is set yet, so a generator set
            // elsewhere is kept.
            if (CptRaporBolumleri.SekilUretici == null)
                CptRaporBolumleri.SekilUretici = paket =>
                    QuadeLin.Cpt.Ui.CptSekilUretici.Uret(paket, 1600, 1000, null);
            var cptNotu = CptRaporBolumleri.Uygula(outputPath, project);

            stage = "Rapor bölümü görünürlüğü";
            progress?.Invoke(65, "Kullanılmayan rapor bölümleri ayıklanıyor...");
            var skippedSections = focusedBorehole == null ? 0 : ApplyReportSectionVisibility(outputPath, project, focusedBorehole);

            stage = "Grafik ve görselleri yerleştirme";
            progress?.Invoke(78, "Grafik ve görseller yerleştiriliyor...");
            var imageReplacements = focusedBorehole == null ? (ImageShapesFound: 0, ImagesReplaced: 0) : ReplaceReportImageShapes(outputPath, project, focusedBorehole);
            stage = "Rapor tabloları ve şekilleri";
            progress?.Invoke(81, "Hesap tabloları ve şekiller ekleniyor...");
            var ekNotu = focusedBorehole == null ? string.Empty : RaporuZenginlestir(outputPath, project, focusedBorehole);
            stage = "Saha fotoğraflarını ekleme";
            progress?.Invoke(84, "Saha fotoğrafları ekleniyor...");
            var fotoNotu = SerbestFotograflariEkle(outputPath, project, focusedBorehole);

            stage = "Düz metni iki yana yaslama";
            QuadeLin.Ortak.OrtakIkiYanaYasla.Dosya(outputPath);

            stage = "Word alanlarını güncelleme için işaretleme";
            progress?.Invoke(88, "Word alanları / içindekiler güncelleme için işaretleniyor...");
            MarkWordFieldsForUpdate(outputPath);

            stage = "DOCX son kontrolü";
            progress?.Invoke(92, "DOCX son kontrolü yapılıyor...");
            // Inspected after filling and field marking but before the language pass and integrity
            // repair. The placeholders still found here are the unfilled ones reported below.
            var inspection = InspectReportTemplate(outputPath);
            stage = "Rapor dilini uygulama";
            QuadeLin.Ortak.OrtakBelgeCevirici.Dosya(outputPath);

            stage = "DOCX bütünlük onarımı";
            DocxButunluk.Onar(outputPath);
            // Unfilled placeholders are split into plain ones and "|*" table ones; only the first
            // 12 plain names are listed, followed by a "+n" remainder.
            var missingList = inspection.Placeholders
                .Where(x => !x.StartsWith("|*", StringComparison.Ordinal))
                .OrderBy(x => x, StringComparer.Ordinal).ToList();
            var missingDynamicList = inspection.Placeholders
                .Where(x => x.StartsWith("|*", StringComparison.Ordinal))
                .OrderBy(x => x, StringComparer.Ordinal).ToList();
            var missingPlaceholderCount = missingList.Count;
            var missingDynamicTableCount = missingDynamicList.Count;
            var missingText = missingPlaceholderCount == 0
                ? "Doldurulmamış yer tutucu yok."
                : "UYARI - doldurulmamış yer tutucu: " + string.Join(", ", missingList.Take(12))
                    + (missingPlaceholderCount > 12 ? $" ... (+{missingPlaceholderCount - 12})" : string.Empty);

            // Optional notes are added only when non-empty, and any cross-check notes held by the
            // form each get their own line.
            var message = "Brirevio oluşturuldu.\n\n" +
                          $"Doldurulan yer tutucu: {replacements}\n" +
                          $"Şablonda bulunan tekrarlı veri satırı: {tableExpansion.TemplateTableRows}\n" +
                          $"Veriye bağlanan tekrarlı satır tipi: {tableExpansion.TemplateTableSections}\n" +
                          $"DOCX'e üretilen veri satırı: {tableExpansion.RenderedRows}\n" +
                          $"Veri olmadığı için kaldırılan örnek satır: {tableExpansion.RemovedSampleRows}\n" +
                          $"Bağlanan tablo yer tutucusu (*): {tableExpansion.TablePlaceholders}\n" +
                          $"Veri/hesap olmadığı için rapordan kapatılan bölüm: {skippedSections}\n" +
                          $"Resim alanı: {imageReplacements.ImagesReplaced}/{imageReplacements.ImageShapesFound}\n" +
                          (string.IsNullOrEmpty(fotoNotu) ? string.Empty : (fotoNotu + "\n")) +
                          (string.IsNullOrEmpty(ekNotu) ? string.Empty : (ekNotu + "\n")) +
                          (string.IsNullOrEmpty(cptNotu) ? string.Empty : (cptNotu + "\n")) +
                          (string.IsNullOrEmpty(cptSahneNotu) ? string.Empty : (cptSahneNotu + "\n")) +
                          (_grCaprazNotlari.Count == 0 ? string.Empty : string.Join("\n", _grCaprazNotlari) + "\n") +
                          "\n" +
                          $"Doldurulmamış yer tutucu: {missingPlaceholderCount}\n" +
                          $"Doldurulmamış tablo yer tutucusu (*): {missingDynamicTableCount}\n" +
                          missingText +
                          "\n\nDosya:\n" +
                          outputPath;

            progress?.Invoke(100, "DOCX raporu hazır.");
            return (true, message, outputPath);
        }
        catch (Exception ex)
        {
            // The failure result carries an empty path, and the message includes the stage
            // reached.
            return (false, $"Brirevio oluşturulamadı.\n\nAşama: {stage}\n\n{ex.Message}", string.Empty);
        }
    }

    // Word, DOCX açılışta alanları yeniden hesaplamazsa kesitler ve otomatik İçindekiler
    // boş görünür.
    private static void MarkWordFieldsForUpdate(string docxPath)
    {
        // Alan işaretlemesi merkezi denetleyicide.
        DocxButunluk.AlanlariAcilistaGuncelle(docxPath);
    }

    /// <summary>
    /// Converts an existing DOCX to a PDF with the same name and location, only the extension
    /// changed. For example, a report.docx gives report.pdf. On failure the converter's own message
    /// is returned and the PDF path is empty.
    /// </summary>
    internal (bool Ok, string PdfPath, string Message) TryExportReportToPdf(string docxPath)
    {
        if (string.IsNullOrWhiteSpace(docxPath) || !File.Exists(docxPath))
            return (false, string.Empty, "DOCX dosyası bulunamadı.");

        var pdfPath = Path.ChangeExtension(docxPath, ".pdf");
        if (!QuadeLin.Ortak.OrtakPdf.DocxtenPdf(docxPath, pdfPath, out var pdfMessage))
            return (false, string.Empty, pdfMessage);
        return (true, pdfPath, "PDF oluşturuldu.");
    }
}
