/*
 * Builds a read-only table of engineering check rows for every section of the bound project, with
 * each row holding a section name, a category, a message and a status text. RunAllChecks clears
 * the grid and, for each section in turn, calls AddAnchorCapacityChecks and then
 * AddChecksForSection, which runs the calculation engines in a fixed order and appends their rows.
 * UpdateSummary then counts the status column to set the colour and text of the summary label.
 * Three numeric inputs hold anchor settings that are saved to GlobalSettings on every change and
 * laid over freshly loaded settings before the anchor capacity calculation. Section outcomes and
 * overall stability come from delegates passed to Bind and are invoked only while checks run.
 */
using System.Drawing;
using System.Windows.Forms;
using Iksa.Core.Domain;
using Iksa.Core.Services;
using Iksa.Core.Services.ConcreteDesign;
using Renvefen.Core.Integration;

namespace Iksa.Ui.DesignerPilot;

/// <summary>
/// Projedeki kesitler için mühendislik kontrollerini tek bir tabloda listeler:
/// deplasman, dikme burkulması, taban kabarması, hidrolik kontroller, kazık boyu,
/// temel taşıma gücü, ankraj kontrolleri, elastik pencere, oturma, gömme derinliği
/// ve genel stabilite. Soldaki ağaç kontrol kategorilerini gösterir; üstteki özet
/// satırı sağlanmayan kontrolleri kategorileriyle birlikte sayar.
/// </summary>
public sealed class ChecksSectionControl : UserControl
{
    /// <summary>
    /// Grid column names. RemoveRows, UpdateSummary and the anchor-row purge look cells up by these
    /// names, so each one must match the Name given to its column in InitializeComponent.
    /// </summary>
    private const string ColSection = "colSection";
    private const string ColCategory = "colCategory";
    private const string ColMessage = "colMessage";
    private const string ColStatus = "colStatus";

    /// <summary>
    /// Category texts are used both as tree node names and as values in the category column.
    /// RemoveRows compares them for exact equality, so renaming a constant changes which earlier
    /// rows a block removes. The pile length, lateral displacement and foundation categories appear
    /// in grid rows but have no tree node.
    /// </summary>
    private const string CatGeneral = "Genel";
    private const string CatDisplacement = "Deplasman";
    private const string CatStructural = "Yapısal";
    private const string CatAnchor = "Ankraj";
    private const string CatEmbedment = "Gömme Derinliği";
    private const string CatHydraulic = "Hidrolik";
    private const string CatStability = "Stabilite";
    private const string CatElasticWindow = "Elastik Pencere";
    private const string CatSettlement = "Oturma";
    private const string CatOther = "Diğer";
    private const string CatPileLength = "Kazık Boyu";
    private const string CatLateralDisplacement = "Yatay Deplasman";
    private const string CatFoundation = "Temel Taşıma Gücü";

    /// <summary>
    /// Status texts for the status column. UpdateSummary treats an empty cell or StatusInfo as an
    /// information row and any status that starts with StatusFail as a failure. StatusCritical
    /// starts with the same text, so it also counts as a failure. StatusUnsolved, StatusWarning,
    /// StatusDesignDecision and StatusNotApplicable count as checks that did not fail.
    /// </summary>
    private const string StatusPass = "UYGUN";
    private const string StatusFail = "YETERSİZ";
    private const string StatusInfo = "—";
    private const string StatusNotApplicable = "UYGULANAMAZ";
    private const string StatusWarning = "UYARI";
    private const string StatusDesignDecision = "TASARIM KARARI GEREKLİ";
    private const string StatusCritical = "YETERSİZ (Kritik Hata)";
    private const string StatusUnsolved = "ÇÖZÜLEMEDİ";

    /// <summary>
    /// Set by Bind. While it is null, RunAllChecks and both per-section methods return without
    /// changing the grid.
    /// </summary>
    private ProjectModel? _project;
    /// <summary>
    /// Supplies the staged analysis outcomes. GetStaged invokes it again on every call, so each
    /// lookup sees whatever list the supplier returns at that moment.
    /// </summary>
    private Func<IReadOnlyList<SectionAnalysisOutcome>>? _getSectionOutcomes;
    /// <summary>
    /// Optional supplier of per-section overall stability. When it is null, the embedment
    /// cross-check is skipped and the stability block writes a single information row.
    /// </summary>
    private Func<ShoringSection, ShoringStabilityResult?>? _getOverallStability;
    private System.ComponentModel.IContainer? _components;
    /// <summary>
    /// These fields are created in InitializeComponent, which is why they use null-forgiving
    /// initialisers. Any member that touches them before the constructor's InitializeComponent call
    /// would dereference null.
    /// </summary>
    private TreeView _tree = null!;
    private DataGridView _grid = null!;
    private DataGridViewTextBoxColumn _sectionCol = null!;
    private DataGridViewTextBoxColumn _kontrolCol = null!;
    private DataGridViewTextBoxColumn _notCol = null!;
    private DataGridViewTextBoxColumn _durumCol = null!;
    private Label _summary = null!;

    /// <summary>
    /// Anchor setting inputs. InitializeComponent limits both safety factors to 1.5–2.5 and the
    /// bond stress to 0–10 MPa, so values outside those ranges can neither be typed in nor
    /// assigned.
    /// </summary>
    private Label _steelSafetyLabel = null!;
    private NumericUpDown _steelSafetyInput = null!;
    private Label _pulloutSafetyLabel = null!;
    private NumericUpDown _pulloutSafetyInput = null!;
    private Label _strandSafetyLabel = null!;
    private NumericUpDown _strandSafetyInput = null!;
    private Button _applyButton = null!;
    private Button _checkHelpButton = null!;

    public ChecksSectionControl()
    {
        // The controls must exist before stored settings can be written into them. ExpandAll then
        // opens every category node in the tree.
        InitializeComponent();
        _tree.ExpandAll();

        // Stored values are assigned before the ValueChanged handlers are attached, so filling the
        // inputs does not trigger a save. A stored value outside an input's Minimum–Maximum range
        // makes the Value assignment throw ArgumentOutOfRangeException.
        var settings = GlobalSettings.Load();
        _steelSafetyInput.Value = (decimal)settings.AnchorSteelSafetyFactor;
        _pulloutSafetyInput.Value = (decimal)settings.AnchorPulloutSafetyFactor;
        _strandSafetyInput.Value = (decimal)settings.AnchorStrandGroutBondStressMpa;

        // Every change loads, updates and saves the settings at once. The checks are not rerun, so
        // the grid keeps showing results computed with the previous values until RunAllChecks is
        // called again.
        _steelSafetyInput.ValueChanged += (_, _) => SaveAnchorSettings();
        _pulloutSafetyInput.ValueChanged += (_, _) => SaveAnchorSettings();
        _strandSafetyInput.ValueChanged += (_, _) => SaveAnchorSettings();
    }

    /// <summary>
    /// Loads a fresh settings instance instead of keeping one from construction. Only the three
    /// anchor fields are overwritten before Save, and every other setting stays as it was loaded.
    /// </summary>
    private void SaveAnchorSettings()
    {
        var settings = GlobalSettings.Load();
        ApplyAnchorSettings(settings);
        settings.Save();
    }

    /// <summary>
    /// Copies the three inputs into the given settings object, converting decimal to double.
    /// AddAnchorCapacityChecks also calls it, so the anchor capacity calculation always uses the
    /// values currently shown in the inputs.
    /// </summary>
    private void ApplyAnchorSettings(GlobalSettings settings)
    {
        settings.AnchorSteelSafetyFactor = (double)_steelSafetyInput.Value;
        settings.AnchorPulloutSafetyFactor = (double)_pulloutSafetyInput.Value;
        settings.AnchorStrandGroutBondStressMpa = (double)_strandSafetyInput.Value;
    }

    /// <param name="getOverallStability">Seçili kesitin Renvefen.Core perde+ankraj+zemin genel stabilite sonucu;
    /// gömme derinliği karşılaştırması ve genel stabilite satırları için kullanılır.</param>
    public void Bind(
        ProjectModel project,
        Func<IReadOnlyList<SectionAnalysisOutcome>> getSectionOutcomes,
        Func<ShoringSection, ShoringStabilityResult?>? getOverallStability = null)
    {
        // Only references are stored here. The project is read and both delegates are invoked
        // later, while checks run.
        _project = project;
        _getSectionOutcomes = getSectionOutcomes;
        _getOverallStability = getOverallStability;
        // Checks run at once only when the outcome supplier returns a non-empty list. A null
        // supplier or an empty list leaves the grid as it was until RunAllChecks is called. This
        // call invokes the supplier one extra time, on top of the calls made by GetStaged.
        if (getSectionOutcomes?.Invoke().Count > 0) {
            RunAllChecks();
        }
    }

    public void RunAllChecks()
    {
        // Without a bound project the summary label is also left unchanged.
        if (_project == null) {
            return;
        }

        // Satırlar toplu eklenirken her satırda yeniden ölçüm yapılmasın diye
        // satır auto-size modu geçici olarak kapatılır.
        var previousAutoSize = _grid.AutoSizeRowsMode;
        // ResumeLayout and the restored sizing mode sit in finally, so layout resumes even if an
        // engine throws partway through. In that case the exception still propagates and
        // UpdateSummary does not run.
        _grid.SuspendLayout();
        try
        {
            _grid.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
            // Because the grid is cleared here, the RemoveRows calls in the per-section methods
            // can only match rows added earlier in this run. Rows are matched by section name, so
            // sections that share a name also match each other's rows.
            _grid.Rows.Clear();

            // For each section the anchor capacity rows come first and the remaining checks
            // follow. Grid order therefore follows section order and then the engine order inside
            // AddChecksForSection.
            foreach (var section in _project.Sections)
            {
                AddAnchorCapacityChecks(section);
                AddChecksForSection(section);
            }
        }
        finally
        {
            _grid.AutoSizeRowsMode = previousAutoSize;
            _grid.ResumeLayout();
        }

        // The summary is computed from the rows now in the grid, not from the engine results.
        UpdateSummary();
    }

    /// <summary>
    /// Both handlers rerun the complete check set. The recheck button is created hidden in
    /// InitializeComponent.
    /// </summary>
    private void OnRunClick(object? sender, EventArgs e) => RunAllChecks();

    private void OnRecheckClick(object? sender, EventArgs e) => RunAllChecks();

    /// <summary>
    /// Invokes the supplier on every call and matches by reference, not by name: an outcome belongs
    /// to a section only if it holds the very same ShoringSection instance. Returns null when no
    /// supplier is bound, when the list is null or when nothing matches. AddChecksForSection calls
    /// this several times for each section.
    /// </summary>
    private StagedAnalysisResult? GetStaged(ShoringSection section)
        => _getSectionOutcomes?.Invoke()?
            .FirstOrDefault(o => ReferenceEquals(o.Section, section))?.Result;

    private void AddAnchorCapacityChecks(ShoringSection section)
    {
        if (_project == null) {
            return;
        }

        // Loads settings and lays the on-screen anchor inputs over them. The anchor input is then
        // built from these settings together with the wall's permanent-shoring flag, and it also
        // supplies the required pullout factor shown in the pullout rows.
        var settings = GlobalSettings.Load();
        ApplyAnchorSettings(settings);
        var anchorInput = AnkrajGirdisi.Ayarlardan(settings, section.Wall.PermanentShoring);
        // The engine receives this section's staged result, or null when no outcome matches.
        var anchorResult = AnchorCapacityEngine.Calculate(_project, section, anchorInput, GetStaged(section));

        // Anchor-category rows already present for this section name are removed first. The loop
        // runs backwards because RemoveAt shifts every later row up one index, which would make a
        // forward loop skip rows.
        for (var i = _grid.Rows.Count - 1; i >= 0; i--)
        {
            if (Equals(_grid.Rows[i].Cells[ColCategory].Value, CatAnchor) && Equals(_grid.Rows[i].Cells[ColSection].Value, section.Name))
            {
                _grid.Rows.RemoveAt(i);
            }
        }

        // With no anchor rows, a single information row is written and nothing further happens,
        // including the EC7 branch.
        if (anchorResult.Rows.Count == 0)
        {
            _grid.Rows.Add(section.Name, CatAnchor, StatusInfo, "ANKRAJ YOK");
            return;
        }

        // UseEurocode7Da2 switches the pass/fail labels, the final verdict and the extra detail
        // rows to the partial-factor verification.
        var lrfd = settings.UseEurocode7Da2;

        // In EC7 mode the labels carry an EC7 DA2 suffix. Both label variants still begin with the
        // plain pass or fail text, so UpdateSummary counts them in the same way.
        string PassFail(bool satisfied)
        {
            if (!lrfd)
            {
                return satisfied ? StatusPass : StatusFail;
            }
            return satisfied ? "UYGUN (EC7 DA2)" : "YETERSİZ (EC7 DA2)";
        }

        foreach (var row in anchorResult.Rows)
        {
            var factorExplanation = lrfd ? " (EC7 DA2)" : string.Empty;
            PartialFactorVerification? pulloutVerification = null;
            PartialFactorVerification? steelVerification = null;
            // The verifications are computed only in EC7 mode. Pullout compares the design load
            // with the pullout capacity using the anchor resistance factor. Steel compares the
            // same load with the steel rupture capacity using the steel rupture factor. Both use
            // the same anchor action factor.
            if (lrfd)
            {
                pulloutVerification = PartialFactorCalculator.Verify(
                    "Sıyrılma",
                    row.DesignLoadKn,
                    row.PulloutCapacityKn,
                    settings.PartialFactorAnchorAction,
                    settings.PartialFactorAnchorResistance);
                steelVerification = PartialFactorCalculator.Verify(
                    "Çelik kopma",
                    row.DesignLoadKn,
                    row.SteelRuptureCapacityKn,
                    settings.PartialFactorAnchorAction,
                    settings.PartialFactorSteelRupture);
            }

            // The steel and pullout rows take their status from the engine's own satisfied flags,
            // even in EC7 mode. Their status can therefore differ from the partial-factor rows
            // added further down for the same anchor.
            _grid.Rows.Add(section.Name, CatAnchor,
                Dil.C("Ankraj {0} ({1:F2} m): çelik çekme GS = {2:F2}", row.AnchorNumber, row.DepthM, row.SteelSafetyFactor) + factorExplanation,
                PassFail(row.SteelSatisfied));
            _grid.Rows.Add(section.Name, CatAnchor,
                Dil.C("Ankraj {0} ({1:F2} m): sıyrılma GS = {2:F2} / gerekli {3:F2} ({4:F1} kN / {5:F1} kN)", row.AnchorNumber, row.DepthM, row.PulloutSafetyFactor, anchorInput.RequiredSafetyFactorPullout, row.DesignLoadKn, row.PulloutCapacityKn) + factorExplanation,
                PassFail(row.PulloutSatisfied));
            // The bond row appears only when the engine actually checked the strand-grout bond.
            // Its status never carries the EC7 suffix.
            if (row.StrandGroutBondChecked)
            {
                _grid.Rows.Add(section.Name, CatAnchor,
                    Dil.C("Ankraj {0} ({1:F2} m): halat-enjeksiyon aderansı GS = {2:F2}", row.AnchorNumber, row.DepthM, row.StrandGroutBondSafetyFactor),
                    row.StrandGroutBondSatisfied ? StatusPass : StatusFail);
            }
            // In EC7 mode the verdict needs both verifications and, if it was checked, the bond.
            // For example, pullout satisfied, steel not satisfied and bond unchecked gives a fail
            // even when row.FinalSatisfied is true. The null-forgiving operators rely on both
            // verifications being set whenever lrfd is true.
            var finalSatisfied = lrfd
                ? pulloutVerification!.Satisfied && steelVerification!.Satisfied && (!row.StrandGroutBondChecked || row.StrandGroutBondSatisfied)
                : row.FinalSatisfied;
            // In EC7 mode the engine's governing mode text is replaced by the partial-factor
            // label.
            _grid.Rows.Add(section.Name, CatAnchor,
                Dil.C("Ankraj {0}: belirleyici mod — {1}", row.AnchorNumber, lrfd ? "EC7 DA2 kısmi katsayılar" : row.GoverningMode),
                finalSatisfied ? StatusPass : StatusFail);

            if (lrfd)
            {
                // Adds one detail row per verification, pullout first then steel. Each shows the
                // design action Ed, the design resistance Rd, both partial factors and the
                // utilisation ratio.
                foreach (var verification in new[] { pulloutVerification!, steelVerification! })
                {
                    _grid.Rows.Add(section.Name, CatAnchor,
                        $"Ankraj {row.AnchorNumber} — {verification.Name}: Ed = {verification.DesignAction:F1} kN, Rd = {verification.DesignResistance:F1} kN; "
                            + Dil.C("γE = {0:F2}, γR = {1:F2}, kullanım oranı {2:F2}", verification.ActionFactor, verification.ResistanceFactor, verification.UtilisationRatio),
                        verification.Satisfied ? StatusPass : StatusFail);
                }
            }
        }
    }

    /// <summary>
    /// Classifies each row by its status text. Empty or the dash counts as information, anything
    /// else counts as a check, and a check whose status starts with the fail text counts as a
    /// failure. Failed categories are kept without duplicates, in the order they were first seen.
    /// Example: 3 failures among 7 checks, found first in Ankraj and then in Stabilite, pass 3 and
    /// 7 to the message, followed by Ankraj, Stabilite.
    /// </summary>
    private void UpdateSummary()
    {
        var checkCount = 0;
        var failCount = 0;
        var infoCount = 0;
        var failedCategories = new List<string>();
        foreach (DataGridViewRow row in _grid.Rows)
        {
            // A null cell value becomes an empty status and so counts as information.
            var status = row.Cells[ColStatus]?.Value?.ToString() ?? string.Empty;
            if (status.Length == 0 || status == StatusInfo)
            {
                infoCount++;
            }
            else
            {
                checkCount++;
                // An ordinal prefix match means the fail variants with suffixes, such as the EC7
                // and critical ones, count as failures. BİLGİ, UYARI, DİKKAT, SINIRDA, VARSAYIM
                // and the other texts count as checks that did not fail.
                if (status.StartsWith(StatusFail, StringComparison.Ordinal))
                {
                    failCount++;
                    // A failing row without a category value is listed under the dash.
                    var category = row.Cells[ColCategory]?.Value?.ToString() ?? StatusInfo;
                    if (!failedCategories.Contains(category))
                    {
                        failedCategories.Add(category);
                    }
                }
            }
        }

        // When there are only information rows, or no rows at all, the label shows the not-yet-run
        // text in grey rather than the orange set at start-up.
        if (checkCount == 0)
        {
            _summary.Text = "Kontroller henüz çalıştırılmadı.";
            _summary.ForeColor = Color.DimGray;
            return;
        }

        if (failCount == 0)
        {
            // The information count is appended only when there is at least one information row.
            _summary.Text = Dil.C("Tüm kontroller sağlandı: {0} kontrol", checkCount)
                + (infoCount > 0 ? Dil.C("; {0} bilgi satırı.", infoCount) : ".");
            _summary.ForeColor = Color.ForestGreen;
            return;
        }

        _summary.Text = Dil.C("{0}/{1} kontrol sağlanmadı", failCount, checkCount) + " — kategoriler: " + string.Join(", ", failedCategories) + ".";
        _summary.ForeColor = Color.Firebrick;
    }

    /// <summary>
    /// Runs every check engine for one section in a fixed order. Most blocks first remove rows with
    /// this section name, their category and a message fragment, then add either result rows or a
    /// single not-applicable or information row that gives the reason. Settings loaded once after
    /// the displacement block are reused for the strut, arching, pullout and distortion limits. The
    /// method returns early only at the angular distortion step, which comes last.
    /// </summary>
    private void AddChecksForSection(ShoringSection section)
    {
        if (_project == null) {
            return;
        }

        // Matching is a case-insensitive substring test on the message. For example, "Dikme"
        // removes every structural row of this section whose text contains that word.
        RemoveRows(section.Name, CatStructural, "Dikme");
        RemoveRows(section.Name, CatStability, "Taban kabarması");
        RemoveRows(section.Name, CatHydraulic, "Kaldırma");
        RemoveRows(section.Name, CatAnchor, "Kama");
        RemoveRows(section.Name, CatAnchor, "Başlık taşıma");
        RemoveRows(section.Name, CatStructural, "Kemerlenme");
        RemoveRows(section.Name, CatDisplacement, "Deprem");

        // The seismic R row carries the BİLGİ status. BİLGİ is not the dash, so the summary counts
        // this row as a passing check rather than as information.
        if (_project.AnalysisOptions.EarthquakeEnabled)
        {
            var seismicFactor = SeismicDesignFactors.CalculateR(_project, section);
            _grid.Rows.Add(section.Name, CatDisplacement,
                Dil.C("Deprem etkin: R = {0:F2} ({1}).", seismicFactor.R, seismicFactor.Basis),
                Dil.C("BİLGİ"));
        }
        else
        {
            _grid.Rows.Add(section.Name, CatDisplacement,
                "Deprem kombinasyonu seçilmedi; R katsayısı uygulanmadı.",
                StatusInfo);
        }

        // Clears stage rows from an earlier pass. The trailing space in the fragment restricts the
        // match to texts containing the word followed by a space.
        RemoveRows(section.Name, CatDisplacement, "Aşama ");

        var staged = GetStaged(section);
        // When there is no staged result, or no stages, one information row is written and both
        // the displacement check and the kick-out check are skipped.
        if (staged == null || staged.Stages.Count == 0)
        {
            _grid.Rows.Add(section.Name, CatDisplacement, "Aşamalı analiz sonucu yok; deplasman kontrolü yapılamadı.", StatusInfo);
        }
        else
        {
            // maxUnsupportedHeight accumulates across stages and never decreases. Once a stage
            // exposes a tall unsupported height, later stages are checked against that height even
            // if supports have been added since.
            var height = section.Excavation.Height;
            var maxUnsupportedHeight = 0.0;
            // Only active stages that are not seismic checks are evaluated, in list order.
            foreach (var stageResult in staged.Stages.Where(s => s.Stage.Active && !s.Stage.IsSeismicCheck))
            {
                // A stage counts as supported if it has any active anchor or strut.
                var supported = stageResult.Stage.ActiveAnchorNumbers.Count > 0 || stageResult.Stage.ActiveStrutNumbers.Count > 0;
                // A manual limit ratio overrides everything else. Otherwise supported stages use
                // the computed displacement limit and cantilever stages use 0.01.
                var limitRatio = _project.AnalysisOptions.ManualDisplacementLimit
                    ? _project.AnalysisOptions.DisplacementLimitRatio
                    : supported ? SeismicDesignFactors.CalculateDisplacementLimit(_project, section).Ratio : 0.01;
                // For supported stages the warning and fail ratios are equal, so there is no
                // SINIRDA band. Cantilever stages warn above 0.005. Example: H = 6 m and δ = 0.045
                // m give a ratio of 0.0075, which for a cantilever with the automatic 0.01 limit
                // yields SINIRDA.
                var warningRatio = supported ? limitRatio : 0.005;
                var maxDisplacement = stageResult.Analysis.WallSpringSolution.MaximumDisplacement;
                // An excavation height of 1e-6 m or less gives a ratio of 0, which always passes.
                var ratio = height > 1e-6 ? maxDisplacement / height : 0.0;
                var status = ratio > limitRatio ? StatusFail : ratio > warningRatio ? "SINIRDA" : StatusPass;

                // Displacement is shown in mm (× 1000). The H/δ value and the limit denominator
                // fall back to 0 when their divisor is close to zero.
                _grid.Rows.Add(section.Name, CatDisplacement,
                    $"Aşama '{stageResult.Stage.Name}', {(supported ? "destekli" : "konsol")}: "
                        + Dil.C("maks. deplasman {0:F1} mm, H/δ = {1:F0}, sınır 1/{2:F0}", maxDisplacement * 1000.0, maxDisplacement > 1e-9 ? height / maxDisplacement : 0.0, limitRatio > 1e-9 ? 1.0 / limitRatio : 0.0),
                    status);

                // The lowest support is the deepest active anchor or strut depth, and 0 when none
                // is active. A cantilever stage's unsupported height is therefore its full
                // excavation depth, clamped at 0 or more.
                var lowestSupport = 0.0;
                foreach (var anchor in section.Anchors.Where(a => stageResult.Stage.ActiveAnchorNumbers.Contains(a.Number)))
                {
                    lowestSupport = Math.Max(lowestSupport, anchor.Depth);
                }
                foreach (var strut in section.Struts.Where(s => stageResult.Stage.ActiveStrutNumbers.Contains(s.Number)))
                {
                    lowestSupport = Math.Max(lowestSupport, strut.Depth);
                }
                // Example: a stage excavated to 8 m with its deepest active anchor at 5 m has 3 m
                // unsupported. The kick-out limit below is then 0.03 × 3 = 0.09 m, shown as 90 mm.
                maxUnsupportedHeight = Math.Max(maxUnsupportedHeight, Math.Max(0.0, stageResult.Stage.ExcavationDepth - lowestSupport));
                var unsupportedHeight = maxUnsupportedHeight;
                // Unsupported heights of 0.1 m or less skip the kick-out rows. Rotation is
                // displacement divided by unsupported height and is shown as a percentage.
                if (unsupportedHeight > 0.1)
                {
                    var kickOutLimit = 0.03 * unsupportedHeight;
                    var rotation = maxDisplacement / unsupportedHeight;
                    var supportText = lowestSupport > 1e-6 ? $"{lowestSupport:F2} m" : "yok";
                    _grid.Rows.Add(section.Name, CatDisplacement,
                        Dil.C("Aşama '{0}': desteksiz yükseklik {1:F2} m", stageResult.Stage.Name, unsupportedHeight)
                            + Dil.C(", kazı derinliği {0:F2} m, en alt destek ", stageResult.Stage.ExcavationDepth)
                            + supportText
                            + Dil.C("; deplasman {0:F1} mm ({1:F2}%)", maxDisplacement * 1000.0, rotation * 100.0)
                            + Dil.C(", ayak kayması sınırı {0:F1} mm.", kickOutLimit * 1000.0),
                        maxDisplacement > kickOutLimit ? StatusWarning : StatusPass);
                    // An extra advisory row is added when the limit is exceeded. Both rows then
                    // carry the warning status, which the summary does not count as a failure.
                    if (maxDisplacement > kickOutLimit)
                    {
                        _grid.Rows.Add(section.Name, CatDisplacement,
                            Dil.C("Aşama '{0}': ayak kayması (kick-out) riski", stageResult.Stage.Name) + "; gömme derinliğini veya alt destek seviyesini gözden geçirin.",
                            StatusWarning);
                    }
                }
            }
        }

        // This single settings load is reused by the later blocks in this method.
        var settings = GlobalSettings.Load();
        // The buckling engine receives the strut buckling safety factor combined by KaliciIle with
        // the wall's permanent-shoring flag, plus the staged result. An empty result adds an
        // information row.
        var buckling = StrutBucklingEngine.Calculate(_project, section, settings.KaliciIle(settings.StrutBucklingSafetyFactor, section.Wall.PermanentShoring), GetStaged(section));
        if (buckling.Rows.Count == 0)
        {
            _grid.Rows.Add(section.Name, CatStructural, "Kesitte dikme yok; burkulma kontrolü yapılmadı.", StatusInfo);
        }
        // Each strut adds a capacity row, a force-source row, a slenderness row, a thermal row and
        // one row per load combination.
        foreach (var strutRow in buckling.Rows)
        {
            // The capacity row shows Pn when CythydeUsed is set and the Euler critical load
            // otherwise.
            _grid.Rows.Add(section.Name, CatStructural,
                Dil.C("Dikme {0} ({1:F2} m): ", strutRow.StrutNumber, strutRow.DepthM)
                    + (strutRow.CythydeUsed
                        ? Dil.C("Pn = {0:F1} kN", strutRow.CythydePnKn)
                        : $"Pcr = {strutRow.CriticalLoadKn:F1} kN (Euler)")
                    + $", tasarım yükü {strutRow.DesignLoadKn:F1} kN, GS = {strutRow.SafetyFactor:F2}",
                strutRow.Satisfied ? StatusPass : StatusFail);

            // A force taken from the solution names its governing stage and gets the dash. A
            // default force gets VARSAYIM, which counts as a check that did not fail. Puls is
            // appended only when it is above 1e-9.
            _grid.Rows.Add(section.Name, CatStructural,
                $"Dikme {strutRow.StrutNumber} kuvveti: "
                    + (strutRow.KuvvetCozumdenGeldi
                        ? Dil.C("Psls = {0:F1} kN ({1} aşamasından)", strutRow.PslsKn, strutRow.BelirleyiciAsama)
                        : Dil.C("Psls = {0:F1} kN (varsayılan)", strutRow.PslsKn))
                    + (strutRow.PulsKn > 1e-9 ? $", Puls = {strutRow.PulsKn:F1} kN" : "."),
                strutRow.KuvvetCozumdenGeldi ? StatusInfo : "VARSAYIM");

            _grid.Rows.Add(section.Name, CatStructural,
                $"Dikme {strutRow.StrutNumber}: KL/r = {strutRow.SlendernessKLr:F1}, Fe = {strutRow.CythydeFeMpa:F1} MPa, Fcr = {strutRow.CythydeFcrMpa:F1} MPa, Aeff = {strutRow.EffectiveAreaCm2:F1} cm², D/t = {strutRow.DtRatio:F1}"
                    + (strutRow.SlenderSection
                        ? Dil.C(" (narin kesit, sınır {0:F1})", strutRow.DtLimit)
                        : Dil.C(" (kompakt kesit, sınır {0:F1})", strutRow.DtLimit))
                    + $"; Pcr = {strutRow.CriticalLoadKn:F1} kN",
                StatusInfo);

            // The temperature difference and restraint percentage shown here are read from
            // settings, not from the strut row.
            _grid.Rows.Add(section.Name, CatStructural,
                Dil.C("Dikme {0}: ısıl yük {1:F1} kN", strutRow.StrutNumber, strutRow.ThermalLoadKn)
                    + $" (ΔT = {settings.StrutSicaklikFarkiC:F0} °C, kısıtlama %{settings.StrutKisitlanmaYuzdesi:F0})"
                    + $", γSd = {strutRow.GammaSd:F2}"
                    + (strutRow.ThermalIncluded ? "; tasarıma dahil." : "; tasarıma dahil değil."),
                StatusInfo);

            // The accidental term is shown only for the combination named "Tesadüfi". The
            // governing combination is marked by comparing names.
            foreach (var combination in strutRow.Combinations)
            {
                _grid.Rows.Add(section.Name, CatStructural,
                    $"Dikme {strutRow.StrutNumber}: {combination.Ad} — {combination.Formul} = {combination.GkTerimi:F1} + {combination.GkGeoTerimi:F1} + {combination.IsilTerimi:F1}"
                        + (combination.Ad == "Tesadüfi" ? $" + {combination.TesadufiTerimi:F1}" : string.Empty)
                        + $" = {combination.Toplam:F1} kN"
                        + (combination.Ad == strutRow.GoverningCombination ? " ← belirleyici" : string.Empty),
                    StatusInfo);
            }
        }

        // Base heave runs with a default input. When it is not applicable, the engine's note gives
        // the reason.
        var heave = BaseHeaveEngine.Calculate(_project, section, new BaseHeaveInput());
        if (!heave.IsApplicable)
        {
            _grid.Rows.Add(section.Name, CatStability, Dil.C("Taban kabarması: uygulanamaz — {0}", heave.ApplicabilityNote), StatusNotApplicable);
        }
        else
        {
            _grid.Rows.Add(section.Name, CatStability,
                $"Taban kabarması ({(heave.HasProp ? "destekli" : "desteksiz")}): cu = {heave.UndrainedShearStrengthKpa:F1} kPa, GS = {heave.SafetyFactor:F2}",
                heave.Satisfied ? StatusPass : StatusFail);
        }

        // Uplift adds one row with design effect, design resistance and utilisation, then one
        // information row per engine note. Notes are written only when the check applies.
        var uplift = KaldirmaCheckEngine.Hesapla(_project, section);
        if (!uplift.UygulanabilirMi)
        {
            _grid.Rows.Add(section.Name, CatHydraulic, Dil.C("Kaldırma: uygulanamaz — {0}", uplift.UygulanmamaNedeni), StatusNotApplicable);
        }
        else
        {
            _grid.Rows.Add(section.Name, CatHydraulic,
                Dil.C("Kaldırma: tasarım etkisi {0:F1} kN", uplift.EtkiTasarimKn)
                    + $", tasarım direnci {uplift.DirencTasarimKn:F1} kN; "
                    + Dil.C("kullanım oranı {0:F2}", uplift.KullanimOrani),
                uplift.Saglandi ? StatusPass : StatusFail);
            foreach (var note in uplift.Notlar)
            {
                _grid.Rows.Add(section.Name, CatHydraulic, Dil.C("Kaldırma notu: {0}", note), StatusInfo);
            }
        }

        // Sand boiling also runs with a default input.
        var boiling = SandBoilingEngine.Calculate(_project, section, new SandBoilingInput());
        if (!boiling.IsApplicable)
        {
            _grid.Rows.Add(section.Name, CatHydraulic, Dil.C("Kum kaynaması: uygulanamaz — {0}", boiling.ApplicabilityNote), StatusNotApplicable);
        }
        else
        {
            _grid.Rows.Add(section.Name, CatHydraulic,
                Dil.C("Kum kaynaması: su yükü farkı {0:F2} m, GS = {1:F2}", boiling.HeadDifferenceM, boiling.SafetyFactor),
                boiling.Satisfied ? StatusPass : StatusFail);
            // The hydraulic gradient row appears only for a gradient above 1e-9. Its status comes
            // from a flag of its own, separate from the safety-factor row above.
            if (boiling.HidrolikEgim > 1e-9)
            {
                _grid.Rows.Add(section.Name, CatHydraulic,
                    $"Hidrolik eğim (kot {boiling.HidrolikKotM:F2} m): i = {boiling.HidrolikEgim:F3} / ikr = {boiling.KritikHidrolikEgim:F3}), sızma kuvveti {boiling.SizintiTasarimKnM3:F2} kN/m³, direnç {boiling.DirencTasarimKnM3:F2} kN/m³",
                    boiling.KdyySaglandi ? StatusPass : StatusFail);
            }
        }

        // The Broms socket check adds the required embedment and the safety factors, with notes
        // only when it applies.
        var socket = BromsSoketBoyu.Hesapla(_project, section);
        if (!socket.UygulanabilirMi)
        {
            _grid.Rows.Add(section.Name, CatPileLength, "Broms soket kontrolü uygulanamaz: " + socket.UygulanmamaNedeni, StatusNotApplicable);
        }
        else
        {
            _grid.Rows.Add(section.Name, CatPileLength,
                $"Broms soket: cu = {socket.DrenajsizKaymaMukavemetiKpa:F1} kPa; "
                    + Dil.C("birim direnç {0:F1} kN/m, ölü bölge {1:F2} m; ", socket.BirimDirencKnM, socket.OluBolgeM)
                    + $"GS = {socket.GuvenlikSayisi:F2} (gerekli {socket.GerekliGuvenlik:F2}), "
                    + Dil.C("gereken gömme {0:F2} m", socket.GerekenGommeM),
                socket.Saglandi ? StatusPass : StatusFail);
            foreach (var note in socket.Notlar)
            {
                _grid.Rows.Add(section.Name, CatPileLength, "Broms notu: " + note, StatusInfo);
            }
        }

        // Pile length and lateral displacement rows are removed under both categories before being
        // rewritten.
        RemoveRows(section.Name, CatPileLength, "Kazık boyu");
        RemoveRows(section.Name, CatPileLength, "Yatay deplasman");
        RemoveRows(section.Name, CatLateralDisplacement, "Kazık boyu");
        RemoveRows(section.Name, CatLateralDisplacement, "Yatay deplasman");

        // Uses the analysis of the last active non-seismic stage, or null when no staged result
        // exists. The engine is called in either case.
        var pileLengthAnalysis = GetStaged(section)?.Stages
            .LastOrDefault(s => s.Stage.Active && !s.Stage.IsSeismicCheck)?.Analysis;
        var pileLength = KazikBoyuKontrolu.Hesapla(_project, section, pileLengthAnalysis);
        // When this check does not apply, nothing at all is written, unlike most other blocks.
        if (pileLength.UygulanabilirMi)
        {
            _grid.Rows.Add(section.Name, CatPileLength,
                Dil.C("Kazık boyu: EI = {0:F0} kNm², kh = {1:F0} kN/m³; ", pileLength.EiKnm2, pileLength.KhKnM3)
                    + Dil.C("Lo = {0:F2} m, H1 = {1:F2} m, Lmin = {2:F2} m, mevcut {3:F2} m (etkili genişlik {4:F2} m)", pileLength.LoM, pileLength.H1M, pileLength.LminM, pileLength.MevcutBoyM, pileLength.EtkiliGenislikM),
                pileLength.BoyYeterli ? StatusPass : StatusFail);
            _grid.Rows.Add(section.Name, CatLateralDisplacement,
                Dil.C("Yatay deplasman: {0:F1} mm (sınır {1:F1} mm)", pileLength.DeplasmanMaksMm, pileLength.DeplasmanSinirMm),
                pileLength.DeplasmanSaglandi ? StatusPass : StatusFail);
        }

        // When the jet grout plug applies, its summary row carries BİLGİ, which counts as a
        // passing check, and each failure mode gets an information row.
        var plug = JetGroutTapaEngine.Hesapla(_project, section);
        if (!plug.UygulanabilirMi)
        {
            _grid.Rows.Add(section.Name, CatHydraulic, Dil.C("Jet grout tapa: uygulanamaz — {0}", plug.UygulanmamaNedeni), StatusNotApplicable);
        }
        else
        {
            _grid.Rows.Add(section.Name, CatHydraulic,
                Dil.C("Jet grout tapa: kazı genişliği B = {0:F2} m; ", plug.KaziGenisligiBM)
                    + $"belirleyici {plug.BelirleyiciTur}, gereken kalınlık {plug.BelirleyiciHjgM:F2} m"
                    + $" (toplam {plug.ToplamTapaKalinligiM:F2} m)",
                "BİLGİ");
            foreach (var mode in plug.GocmeTurleri)
            {
                _grid.Rows.Add(section.Name, CatHydraulic,
                    $"Jet grout tapa — {mode.Ad}: gereken kalınlık ({mode.GerekenHjgM:F2} m)",
                    StatusInfo);
            }
        }

        // One result is returned per structure, and each is reported separately. Notes are written
        // only for applicable results.
        foreach (var bearing in SigTemelTasimaGucu.Hesapla(_project, section))
        {
            if (!bearing.UygulanabilirMi)
            {
                _grid.Rows.Add(section.Name, CatFoundation, Dil.C("{0}: uygulanamaz — {1}", bearing.YapiAdi, bearing.UygulanmamaNedeni), StatusNotApplicable);
            }
            else
            {
                _grid.Rows.Add(section.Name, CatFoundation,
                    Dil.C("{0}: B = {1:F2} m, Df = {2:F2} m; ", bearing.YapiAdi, bearing.GenislikBM, bearing.DerinlikDfM)
                        + $"qk = {bearing.KarakteristikKapasiteKpa:F1} kPa, γRv = {bearing.GammaRv:F2}, qd = {bearing.TasarimKapasiteKpa:F1} kPa; "
                        + Dil.C("taban gerilmesi {0:F1} kPa, kullanım oranı {1:F2}", bearing.TabanGerilmesiKpa, bearing.KullanimOrani),
                    bearing.Saglandi ? StatusPass : StatusFail);
                foreach (var note in bearing.Notlar)
                {
                    _grid.Rows.Add(section.Name, CatFoundation, bearing.YapiAdi + ": " + note, StatusInfo);
                }
            }
        }

        // Wedge rows mean an anchor root zone enters the failure wedge. They are reported with
        // BİLGİ, not as failures. An empty result writes an information row.
        var wedge = AnchorWedgeEngine.Calculate(_project, section);
        if (wedge.Rows.Count == 0)
        {
            _grid.Rows.Add(section.Name, CatAnchor, "Kama kontrolü: ankraj kök bölgesi göçme kamasının dışında.", StatusInfo);
        }
        foreach (var wedgeRow in wedge.Rows)
        {
            _grid.Rows.Add(section.Name, CatAnchor,
                Dil.C("Kama: ankraj {0}, pay {1:F2} m, göçme yüzeyi açısı {2:F1}°", wedgeRow.AnchorNumber, wedgeRow.MarginM, wedgeRow.FailureSurfaceAngleDeg)
                    + Dil.C("; kök bölgesi göçme kamasına giriyor."),
                "BİLGİ");
        }

        // The head bearing engine receives the configured head bearing factor combined by
        // KaliciIle with the permanent flag.
        var headBearing = AnchorHeadBearingEngine.Calculate(_project, section, settings.KaliciIle(settings.AnchorHeadBearingSafetyFactor, section.Wall.PermanentShoring), GetStaged(section));
        if (headBearing.Rows.Count == 0)
        {
            _grid.Rows.Add(section.Name, CatAnchor, "Ankraj başlığı taşıma kontrolü için ankraj yok.", StatusInfo);
        }
        foreach (var headRow in headBearing.Rows)
        {
            _grid.Rows.Add(section.Name, CatAnchor,
                Dil.C("Başlık taşıma: ankraj {0}, GS = {1:F2}", headRow.AnchorNumber, headRow.SafetyFactor),
                headRow.Satisfied ? StatusPass : StatusFail);
        }

        // Arching always adds exactly one row, comparing s/D with the limit ratio taken from
        // settings.
        var arching = ArchingEngine.Calculate(_project, section, settings.ArchingLimitRatio);
        _grid.Rows.Add(section.Name, CatStructural,
            Dil.C("Kemerlenme: s/D = {0:F2} (sınır {1:F2})", arching.SpacingToDiameterRatio, arching.LimitRatio),
            arching.Satisfied ? StatusPass : StatusFail);

        RemoveRows(section.Name, CatAnchor, "İç stabilite");

        // The required pullout factor is rebuilt from the loaded settings as stored, without
        // ApplyAnchorSettings.
        var requiredPullout = AnkrajGirdisi.Ayarlardan(settings, section.Wall.PermanentShoring).RequiredSafetyFactorPullout;
        var internalStability = AnchorInternalStabilityEngine.Calculate(_project, section, requiredPullout, GetStaged(section));
        if (internalStability.Rows.Count == 0)
        {
            _grid.Rows.Add(section.Name, CatAnchor, "İç stabilite (Kranz) kontrolü için ankraj yok.", StatusInfo);
        }
        foreach (var stabilityRow in internalStability.Rows)
        {
            // An unsolved anchor gets the ÇÖZÜLEMEDİ status together with the engine note, and the
            // summary does not count it as a failure.
            if (!stabilityRow.Solved)
            {
                _grid.Rows.Add(section.Name, CatAnchor, Dil.C("İç stabilite: ankraj {0} çözülemedi — {1}", stabilityRow.AnchorNumber, stabilityRow.Note), StatusUnsolved);
            }
            else
            {
                _grid.Rows.Add(section.Name, CatAnchor,
                    Dil.C("İç stabilite: ankraj {0}; ", stabilityRow.AnchorNumber)
                        + $"izin verilen {stabilityRow.AllowableAnchorForceKn:F1} kN / mevcut {stabilityRow.ActualAnchorForceKn:F1} kN; "
                        + $"GS = {stabilityRow.SafetyFactor:F2}, blok taban açısı {stabilityRow.BlockBaseAngleDeg:F1}°, blok ağırlığı {stabilityRow.BlockWeightKn:F1} kN",
                    stabilityRow.Satisfied ? StatusPass : StatusFail);
            }
        }

        RemoveRows(section.Name, CatElasticWindow, "Elastik pencere");

        // lastStage is reused by the elastic window, embedment, lagging, pile axial and angular
        // distortion blocks.
        var lastStage = GetStaged(section)?.Stages
            .LastOrDefault(s => s.Stage.Active && !s.Stage.IsSeismicCheck);
        if (lastStage == null)
        {
            _grid.Rows.Add(section.Name, CatElasticWindow, "Elastik pencere: aşamalı analiz sonucu yok.", StatusInfo);
        }
        else
        {
            // Evaluates the last stage's analysis. An empty result adds an information row.
            var elasticResult = ElasticWindowEngine.Calculate(lastStage.Analysis);
            if (elasticResult.Rows.Count == 0)
            {
                _grid.Rows.Add(section.Name, CatElasticWindow, "Elastik pencere: değerlendirilecek tabaka bulunamadı.", StatusInfo);
            }
            foreach (var row in elasticResult.Rows)
            {
                // An implausible active window is marked DİKKAT, which the summary counts as a
                // check that did not fail.
                _grid.Rows.Add(section.Name, CatElasticWindow,
                    $"Elastik pencere {row.Side}, {row.LayerName} ({row.DepthM:F2} m): aktif akma {row.ActiveYieldMm:F3} mm / pasif akma {row.PassiveYieldMm:F2} mm, ks = {row.SubgradeModulusKnM3:F0} kN/m³",
                    row.ActiveWindowImplausible ? "DİKKAT" : StatusPass);
            }
        }

        RemoveRows(section.Name, CatSettlement, "Clough");

        // Rows are written only when an envelope is available. Otherwise this category gets no
        // Clough rows.
        var envelope = CloughORourkeSettlement.Calculate(_project, section);
        if (envelope.Available)
        {
            _grid.Rows.Add(section.Name, CatSettlement, Dil.C("Clough–O'Rourke oturma zarfı: {0}", envelope.Note), StatusInfo);
            // Settlement is sampled at 0, 0.5, 1 and 2 times the excavation height, taking the
            // envelope point nearest to each distance. For H = 10 m the samples are at 0, 5, 10
            // and 20 m. First() needs Points to be non-empty whenever Available is true.
            foreach (var depthRatio in new[] { 0.0, 0.5, 1.0, 2.0 })
            {
                var distance = depthRatio * section.Excavation.Height;
                var pointAtDistance = envelope.Points.OrderBy(p => Math.Abs(p.Distance - distance)).First();
                _grid.Rows.Add(section.Name, CatSettlement,
                    $"Clough: duvardan {distance:F1} m ({depthRatio:F1} H) uzaklıkta tahmini oturma {pointAtDistance.Settlement:F1} mm",
                    StatusInfo);
            }

            foreach (var warning in envelope.Warnings)
            {
                _grid.Rows.Add(section.Name, CatSettlement, "Clough uyarısı: " + warning, StatusWarning);
            }
        }

        RemoveRows(section.Name, CatAnchor, "Serbest boy");

        // The free zone is built only when the section has anchors.
        if (section.Anchors.Count > 0)
        {
            var freeZone = AnchorFreeZoneCalculator.Build(_project, section);
            _grid.Rows.Add(section.Name, CatAnchor,
                Dil.C("Serbest boy bölgesi: kama açısı {0:F1}°", freeZone.WedgeAngleDegrees)
                    + Dil.C(", öteleme {0:F2} m", freeZone.OffsetDistance),
                StatusInfo);
            foreach (var anchor in section.Anchors)
            {
                // The required free length depends on anchor depth and inclination. Null means it
                // could not be computed and gives the unsolved status.
                var requiredFreeLength = AnchorFreeZoneCalculator.RequiredFreeLength(freeZone, anchor.Depth, anchor.Inclination);
                if (!requiredFreeLength.HasValue)
                {
                    _grid.Rows.Add(section.Name, CatAnchor,
                        Dil.C("Serbest boy: ankraj {0}", anchor.Number) + " için gereken boy hesaplanamadı.",
                        StatusUnsolved);
                }
                else
                {
                    // A tolerance of 1e-6 m lets a free length equal to the requirement pass
                    // despite floating-point rounding.
                    var satisfied = anchor.FreeLength >= requiredFreeLength.Value - 1e-6;
                    _grid.Rows.Add(section.Name, CatAnchor,
                        Dil.C("Serbest boy: ankraj {0}, mevcut {1:F2} m", anchor.Number, anchor.FreeLength)
                            + $" (gerekli {requiredFreeLength.Value:F2} m)"
                            + (satisfied ? string.Empty : "; serbest boy aktif kama dışına uzatılmalı."),
                        satisfied ? StatusPass : StatusFail);
                }
            }
        }

        RemoveRows(section.Name, CatEmbedment, "Gömme");
        RemoveRows(section.Name, CatEmbedment, "Pasif");

        // The engine receives the last stage analysis, or null when there is none.
        var embedment = EmbedmentCheckEngine.Calculate(_project, section, lastStage?.Analysis);
        if (embedment.Available)
        {
            _grid.Rows.Add(section.Name, CatEmbedment, Dil.C("Gömme kontrolü: {0}", embedment.Note), StatusInfo);
            _grid.Rows.Add(section.Name, CatEmbedment,
                Dil.C("Gömme: aktif itki {0:F1} kN/m, pasif itki {1:F1} kN/m; ", embedment.ActiveThrustKnPerM, embedment.PassiveThrustKnPerM)
                    + $"devirici moment {embedment.DrivingMomentKnmPerM:F1} kNm/m, karşı koyan moment {embedment.ResistingMomentKnmPerM:F1} kNm/m; "
                    + $"GS = {embedment.FactorOfSafety:F2} (gerekli {embedment.RequiredFactor:F2})",
                embedment.Satisfied ? StatusPass : StatusFail);
            // The required total wall length is the excavation depth plus the required embedment,
            // for example 6 + 4.5 = 10.5 m. The critical status starts with the fail text, so the
            // summary counts it as an extra failure.
            if (!embedment.Satisfied && embedment.RequiredEmbedmentFound)
            {
                _grid.Rows.Add(section.Name, CatEmbedment,
                    Dil.C("Gerekli gömme derinliği {0:F2} m", embedment.RequiredEmbedment)
                        + Dil.C(" (mevcut {0:F2} m)", embedment.EmbedmentDepth)
                        + Dil.C("; gerekli toplam perde boyu {0:F2} m.", embedment.ExcavationDepth + embedment.RequiredEmbedment),
                    StatusCritical);
            }
            else if (!embedment.Satisfied)
            {
                _grid.Rows.Add(section.Name, CatEmbedment, Dil.C("Gerekli gömme derinliği bulunamadı: {0}", embedment.RequiredEmbedmentNote), "BİLGİ");
            }
            // Passive mobilisation above 0.5 (50%) is marked DİKKAT.
            if (embedment.MobilisedPassiveKnPerM > 1e-9)
            {
                _grid.Rows.Add(section.Name, CatEmbedment,
                    Dil.C("Pasif direnç: mobilize {0:F1} kN/m", embedment.MobilisedPassiveKnPerM)
                        + $", mevcut {embedment.AvailablePassiveKnPerM:F1} kN/m, oran %{embedment.PassiveMobilisation * 100.0:F1}",
                    embedment.PassiveMobilisation > 0.5 ? "DİKKAT" : StatusPass);
            }
            foreach (var warning in embedment.Warnings)
            {
                _grid.Rows.Add(section.Name, CatEmbedment, warning, StatusDesignDecision);
            }

            // Cross-check against overall stability. When the overall factor exceeds 1.8 times the
            // embedment factor, a design decision row is added. For example, an embedment factor
            // of 1.2 gives a threshold of 2.16. It runs only when the embedment factor is positive
            // and a stability result exists.
            var embedmentStability = _getOverallStability?.Invoke(section);
            if (embedmentStability != null && embedment.FactorOfSafety > 1e-9)
            {
                var overallFactor = embedmentStability.FactorOfSafety;
                if (overallFactor > 1.8 * embedment.FactorOfSafety)
                {
                    _grid.Rows.Add(section.Name, CatEmbedment,
                        Dil.C("Genel stabilite GS = {0:F2}", overallFactor)
                            + Dil.C(", gömme GS = {0:F2}", embedment.FactorOfSafety)
                            + "; iki sonuç arasındaki büyük fark modelin gözden geçirilmesini gerektirir.",
                        StatusDesignDecision);
                }
            }
        }

        RemoveRows(section.Name, CatAnchor, "Ankraj başlığı");

        // Each anchor head adds three rows, for bearing, punching and plate, each with its own
        // flag. Warnings follow.
        var anchorHeadResult = AnchorHeadCheckEngine.Calculate(_project, section, GetStaged(section));
        if (anchorHeadResult.Available)
        {
            foreach (var row in anchorHeadResult.Rows)
            {
                _grid.Rows.Add(section.Name, CatAnchor,
                    Dil.C("Ankraj başlığı {0} taşıma", row.AnchorNumber)
                        + $": σ = {row.BearingStressKpa:F1} / {row.AllowableBearingKpa:F1} kPa"
                        + Dil.C(", yayılma katsayısı {0:F2}", row.SpreadFactor),
                    row.BearingSatisfied ? StatusPass : StatusFail);
                _grid.Rows.Add(section.Name, CatAnchor,
                    Dil.C("Ankraj başlığı {0} zımbalama", row.AnchorNumber)
                        + $": τ = {row.PunchingStressKpa:F1} / {row.AllowablePunchingKpa:F1} kPa"
                        + $" (kritik çevre {row.CriticalPerimeterM:F2} m, d = {row.EffectiveDepthM:F2} m)",
                    row.PunchingSatisfied ? StatusPass : StatusFail);
                _grid.Rows.Add(section.Name, CatAnchor,
                    Dil.C("Ankraj başlığı {0} plaka", row.AnchorNumber)
                        + $": gerekli kalınlık {row.RequiredThicknessMm:F1} mm, mevcut {row.ProvidedThicknessMm:F1} mm"
                        + $" (konsol {row.CantileverMm:F0} mm)",
                    row.PlateSatisfied ? StatusPass : StatusFail);
            }
            foreach (var warning in anchorHeadResult.Warnings)
            {
                _grid.Rows.Add(section.Name, CatAnchor, "Ankraj başlığı uyarısı: " + warning, StatusWarning);
            }
        }

        RemoveRows(section.Name, CatStructural, "Kaplama");

        // Lagging is checked only for soldier pile walls that have a staged result. The material
        // is fixed to timber, and 80.0 and null are passed as fixed arguments.
        if (section.WallType == WallType.SoldierPile && lastStage != null)
        {
            var lagging = LaggingDesignEngine.Calculate(_project, section, lastStage.Analysis, LaggingMaterial.Timber, 80.0, null);
            if (lagging.Available)
            {
                _grid.Rows.Add(section.Name, CatStructural, "Kaplama: " + lagging.Note, lagging.Satisfied ? StatusPass : StatusFail);

                // The governing row is the one with the highest bending stress. With no rows, only
                // the note row appears.
                var governing = lagging.Rows.OrderByDescending(r => r.BendingStressMpa).FirstOrDefault();
                if (governing is not null)
                {
                    _grid.Rows.Add(section.Name, CatStructural,
                        Dil.C("Kaplama belirleyici derinlik {0:F2} m", governing.Depth)
                            + $": basınç {governing.PressureKpa:F1} kPa (tasarım {governing.DesignPressureKpa:F1}), "
                            + $"moment {governing.MomentKnmPerM:F2} kNm/m, σ = {governing.BendingStressMpa:F2} MPa"
                            + $": τ = {governing.ShearStressMpa:F2} MPa, sehim {governing.DeflectionMm:F1} mm",
                        governing.Ok ? StatusPass : StatusFail);
                }

                // The critical row gives the required thickness and counts as a failure in the
                // summary.
                if (!lagging.Satisfied)
                {
                    _grid.Rows.Add(section.Name, CatStructural,
                        Dil.C("Kaplama için gerekli kalınlık {0:F0} mm", lagging.RequiredThicknessMm) + "; kaplama kesiti büyütülmeli.",
                        StatusCritical);
                }
                foreach (var warning in lagging.Warnings)
                {
                    _grid.Rows.Add(section.Name, CatStructural, "Kaplama: " + warning, StatusWarning);
                }
            }
        }

        RemoveRows(section.Name, CatStructural, "Kazık eksenel");

        // Runs only for diaphragm walls with a staged result. Settings are reloaded here, and 2.5
        // is passed through KaliciIle with the permanent flag.
        if (lastStage != null && section.WallType == WallType.DiaphragmWall)
        {
            var pileResult = PileAxialEngine.Calculate(_project, section, lastStage.Analysis, GlobalSettings.Load().KaliciIle(2.5, section.Wall.PermanentShoring));
            // A total capacity of 1e-6 kN or less writes a single information row, using the
            // engine note when it has one.
            if (pileResult.TotalCapacityKn > 1e-6)
            {
                _grid.Rows.Add(section.Name, CatStructural,
                    Dil.C("Kazık eksenel: gövde {0:F1} kN + uç {1:F1} kN = toplam ", pileResult.ShaftCapacityKn, pileResult.BaseCapacityKn)
                        + $"{pileResult.TotalCapacityKn:F1} kN, uygulanan {pileResult.AppliedAxialKn:F1} kN; "
                        + $"GS = {pileResult.SafetyFactor:F2} (gerekli {pileResult.RequiredSafetyFactor:F2})",
                    pileResult.CapacitySatisfied ? StatusPass : StatusFail);
                _grid.Rows.Add(section.Name, CatStructural,
                    Dil.C("Kazık eksenel oturma: elastik kısalma {0:F1} mm", pileResult.ElasticShorteningMm)
                        + Dil.C(", uç oturması {0:F1} mm, gövde oturması {1:F1} mm", pileResult.BaseSettlementMm, pileResult.ShaftSettlementMm)
                        + Dil.C("; toplam {0:F1} mm (sınır {1:F1} mm)", pileResult.TotalSettlementMm, pileResult.SettlementLimitMm),
                    pileResult.SettlementSatisfied ? StatusPass : StatusFail);
            }
            else
            {
                _grid.Rows.Add(section.Name, CatStructural,
                    "Kazık eksenel: " + (string.IsNullOrWhiteSpace(pileResult.Note) ? "kapasite hesaplanamadı." : pileResult.Note),
                    StatusInfo);
            }
        }

        RemoveRows(section.Name, CatStability, "Genel stabilite");

        // The stability supplier is invoked again here, separately from the embedment cross-check.
        var overallStability = _getOverallStability?.Invoke(section);
        if (overallStability is null)
        {
            _grid.Rows.Add(section.Name, CatStability, "Genel stabilite: Renvefen.Core analizi mevcut değil.", StatusInfo);
        }
        else if (!overallStability.Success)
        {
            _grid.Rows.Add(section.Name, CatStability, "Genel stabilite analizi başarısız: " + overallStability.Message, StatusUnsolved);
        }
        else
        {
            _grid.Rows.Add(section.Name, CatStability,
                Dil.C("Genel stabilite (Renvefen.Core): GS = {0:F2}", overallStability.FactorOfSafety)
                    + $" (gerekli {overallStability.RequiredFactor:F2}; belirleyici durum {overallStability.GoverningCase}, "
                    + Dil.C("aktif ankraj sayısı {0})", overallStability.ActiveAnchorCount),
                overallStability.Passed ? StatusPass : StatusFail);

            // A diagnostic containing "yakınsama", matched case-insensitively, adds a DİKKAT row.
            if (overallStability.Diagnostics.Any(d => d.Contains("yakınsama", StringComparison.OrdinalIgnoreCase)))
            {
                _grid.Rows.Add(section.Name, CatStability,
                    "Genel stabilite: çözücü yakınsama uyarısı verdi; sonuçları kontrol edin.",
                    "DİKKAT");
            }

            var generator = overallStability.Generator;
            // Compares the generator name with two exact strings, and either one adds a warning
            // row.
            var fallbackGenerator = generator == "Basitleştirilmiş" || generator == "Yedek";
            if (fallbackGenerator)
            {
                _grid.Rows.Add(section.Name, CatStability,
                    "Genel stabilite kayma yüzeyi üreteci: "
                        + (overallStability.Generator == "Basitleştirilmiş" ? "basitleştirilmiş yüzey araması" : "yedek yüzey araması")
                        + " — "
                        + Dil.C("belirleyici yöntem {0}", overallStability.GoverningMethod),
                    StatusWarning);
            }

            // A non-finite TBDY factor is shown as the dash.
            _grid.Rows.Add(section.Name, CatStability,
                Dil.C("Genel stabilite yöntemi {0}; TBDY GS = {1}",
                    overallStability.GoverningMethod,
                    double.IsFinite(overallStability.TbdyFactorOfSafety) ? overallStability.TbdyFactorOfSafety.ToString("F2") : StatusInfo),
                StatusInfo);

            if (overallStability.TouchesModelBoundary)
            {
                _grid.Rows.Add(section.Name, CatStability,
                    Renvefen.Core.ModelSiniri.Uyari + " (Genel stabilite, sınır: " + overallStability.ModelBoundaryPlace + ")",
                    StatusDesignDecision);
            }

            // Only methods that are applicable, converged and have a numeric factor are listed and
            // compared.
            var methodBreakdown = overallStability.MethodResults.Where(m => m.Applicable && m.Converged && !double.IsNaN(m.FactorOfSafety)).ToList();
            foreach (var m in methodBreakdown)
            {
                _grid.Rows.Add(section.Name, CatStability,
                    Dil.C("Genel stabilite yöntemi {0}: GS = {1:F2}, denge {2}", m.Method, m.FactorOfSafety, m.Equilibrium),
                    StatusInfo);
            }
            if (methodBreakdown.Count > 1)
            {
                var minFs = methodBreakdown.Min(m => m.FactorOfSafety);
                var maxFs = methodBreakdown.Max(m => m.FactorOfSafety);
                // The spread is relative to the smallest factor, with a floor of 1e-9. For
                // example, 1.30 and 1.60 give 0.30 / 1.30 ≈ 23.1%, which is above 20% and so gets
                // the design decision status.
                var spreadPct = (maxFs - minFs) / Math.Max(minFs, 1e-9) * 100.0;
                _grid.Rows.Add(section.Name, CatStability,
                    Dil.C("Genel stabilite yöntemleri arası fark: min {0:F2}, maks {1:F2}, fark %{2:F1}", minFs, maxFs, spreadPct)
                        + (spreadPct > 20.0 ? "; yöntemler arasındaki fark büyük." : "; yöntemler tutarlı."),
                    spreadPct > 20.0 ? StatusDesignDecision : StatusPass);
            }
            // Cases whose key contains "deprem" use a limit of 1.1, and all others use the
            // required factor. A case passes when its factor is at least the limit.
            foreach (var pair in overallStability.AllCases)
            {
                var limit = pair.Key.Contains("deprem", StringComparison.OrdinalIgnoreCase) ? 1.1 : overallStability.RequiredFactor;
                _grid.Rows.Add(section.Name, CatStability,
                    Dil.C("Genel stabilite durumu {0}: GS = {1:F2} (gerekli {2:F2})", pair.Key, pair.Value, limit),
                    pair.Value >= limit ? StatusPass : StatusFail);
            }

            // A design decision row is added when the section has anchors but the stability
            // analysis reports none as active.
            if (overallStability.ActiveAnchorCount == 0 && section.Anchors.Count > 0)
            {
                _grid.Rows.Add(section.Name, CatStability,
                    "Genel stabilite analizinde aktif ankraj yok; ankrajlar modele aktarılmamış olabilir.",
                    StatusDesignDecision);
            }
        }

        RemoveRows(section.Name, CatSettlement, "Açısal");

        // This is the method's only early return. Because it comes last, every earlier check has
        // already run.
        if (lastStage == null)
        {
            _grid.Rows.Add(section.Name, CatSettlement, "Açısal distorsiyon: aşamalı analiz sonucu yok.", StatusInfo);
            return;
        }

        var settlement = SettlementCalculator.Calculate(_project, section, lastStage.Analysis);
        // The limit is 1 over the denominator, with the denominator floored at 1. A value of 500
        // gives 0.002, and a zero or negative setting gives 1.
        var distortionLimit = 1.0 / Math.Max(1.0, settings.AngularDistortionLimitDenominator);
        var angular = AngularDistortionEngine.Calculate(_project, section, settlement, distortionLimit);
        // When no structure lies in range, one information row gives the maximum settlement and
        // the influence range.
        if (angular.Rows.Count == 0)
        {
            _grid.Rows.Add(section.Name, CatSettlement,
                Dil.C("Açısal distorsiyon: maks. oturma {0:F2} mm", angular.MaximumSettlementMm)
                    + Dil.C("; {0:F0} m etki alanında yapı yok.", angular.InfluenceRangeM),
                StatusInfo);
        }

        foreach (var row in angular.Rows)
        {
            // β is shown as 1 over its inverse, or as 0 when β is at most 1e-12.
            _grid.Rows.Add(section.Name, CatSettlement,
                Dil.C("Açısal distorsiyon — {0} (duvardan {1:F1} m, genişlik {2:F1} m)", row.StructureName, row.DistanceFromWallM, row.WidthM)
                    + $": yakın kenar {row.NearEdgeSettlementMm:F2} mm, uzak kenar {row.FarEdgeSettlementMm:F2} mm; "
                    + $"fark {row.DifferentialSettlementMm:F2} mm, β = 1/{(row.AngularDistortion > 1e-12 ? 1.0 / row.AngularDistortion : 0.0):F0})"
                    + Dil.C("; sınır 1/{0:F0}", row.LimitDistortion > 1e-12 ? 1.0 / row.LimitDistortion : 0.0)
                    + (string.IsNullOrWhiteSpace(row.Note) ? string.Empty : ": " + row.Note),
                row.Satisfied ? StatusPass : StatusFail);
        }

        // Dynamic rows are added for permanent walls, or when any stage name contains "deprem",
        // and only if static rows exist. They compare the static distortion values with the
        // dynamic limit.
        if ((section.Wall.PermanentShoring || section.Stages.Any(s => s.Name.Contains("deprem", StringComparison.OrdinalIgnoreCase))) && angular.Rows.Count > 0)
        {
            // The dynamic denominator has the same floor of 1 as the static one.
            var dynamicLimit = 1.0 / Math.Max(1.0, settings.AngularDistortionLimitDenominatorDynamic);
            foreach (var row in angular.Rows)
            {
                _grid.Rows.Add(section.Name, CatSettlement,
                    Dil.C("Açısal distorsiyon (dinamik) — {0}", row.StructureName)
                        + $": β = 1/{(row.AngularDistortion > 1e-12 ? 1.0 / row.AngularDistortion : 0.0):F0})"
                        + Dil.C("; dinamik sınır 1/{0:F0}", settings.AngularDistortionLimitDenominatorDynamic)
                        + ".",
                    row.AngularDistortion <= dynamicLimit ? StatusPass : StatusFail);
            }
        }
    }

    /// <summary>
    /// Fills the client area below the 76 px header with the tree and grid, leaving 12 px margins
    /// and room for a vertical scroll bar. When the available area is under 700 × 260, the controls
    /// keep their bounds and AutoScroll takes over. Example: a 1572 × 496 client gives a height of
    /// 408 and a grid width of availableWidth − 212.
    /// </summary>
    private void LayoutControls()
    {
        var availableWidth = ClientSize.Width - 24 - SystemInformation.VerticalScrollBarWidth;
        var availableHeight = ClientSize.Height - 76 - 12;
        if (availableWidth < 700 || availableHeight < 260)
        {
            return;
        }

        _tree.Left = 12;
        _tree.Top = 76;
        _tree.Width = 200;
        _tree.Height = availableHeight;
        _grid.Left = 224;
        _grid.Top = 76;
        _grid.Width = availableWidth - 200 - 12;
        _grid.Height = availableHeight;
    }

    /// <summary>
    /// The base handler runs first, then the children are relaid to the new client size.
    /// </summary>
    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);
        LayoutControls();
    }

    /// <summary>
    /// Removes rows whose section and category cells equal the arguments exactly and whose message
    /// contains the fragment under an ordinal case-insensitive comparison. Non-string cells become
    /// null and never match a non-null section name. The backward loop keeps the indexes of rows
    /// not yet visited valid after RemoveAt.
    /// </summary>
    private void RemoveRows(string sectionName, string category, string messageFragment)
    {
        for (var i = _grid.Rows.Count - 1; i >= 0; i--)
        {
            var rowSection = _grid.Rows[i].Cells[ColSection].Value as string;
            var rowCategory = _grid.Rows[i].Cells[ColCategory].Value as string;
            var rowMessage = _grid.Rows[i].Cells[ColMessage].Value as string ?? string.Empty;
            if (rowSection == sectionName && rowCategory == category && rowMessage.Contains(messageFragment, StringComparison.OrdinalIgnoreCase))
            {
                _grid.Rows.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// The components container is disposed only on explicit disposal. The base UserControl
    /// disposes the child controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && _components != null)
        {
            _components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Creates all child controls and places them at fixed pixel positions within a 1572 × 496
    /// control. LayoutControls later resizes the tree and grid. BeginInit/EndInit and
    /// SuspendLayout/ResumeLayout bracket the setup so the grid and numeric inputs take their
    /// properties as a batch. Column Name values must equal the Col constants, and the grid starts
    /// with DisplayedCells row sizing, which RunAllChecks suspends and restores.
    /// </summary>
    private void InitializeComponent()
    {
        var generalNode = new TreeNode(CatGeneral);
        var displacementNode = new TreeNode(CatDisplacement);
        var structuralNode = new TreeNode(CatStructural);
        var anchorNode = new TreeNode(CatAnchor);
        var embedmentNode = new TreeNode(CatEmbedment);
        var hydraulicNode = new TreeNode(CatHydraulic);
        var stabilityNode = new TreeNode(CatStability);
        var elasticWindowNode = new TreeNode(CatElasticWindow);
        var settlementNode = new TreeNode(CatSettlement);
        var otherNode = new TreeNode(CatOther);
        _tree = new TreeView();
        _grid = new DataGridView();
        _sectionCol = new DataGridViewTextBoxColumn();
        _kontrolCol = new DataGridViewTextBoxColumn();
        _notCol = new DataGridViewTextBoxColumn();
        _durumCol = new DataGridViewTextBoxColumn();
        _summary = new Label();
        _steelSafetyLabel = new Label();
        _steelSafetyInput = new NumericUpDown();
        _pulloutSafetyLabel = new Label();
        _pulloutSafetyInput = new NumericUpDown();
        _strandSafetyLabel = new Label();
        _strandSafetyInput = new NumericUpDown();
        _applyButton = new Button();
        _checkHelpButton = new Button();
        ((System.ComponentModel.ISupportInitialize)_grid).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_steelSafetyInput).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_pulloutSafetyInput).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_strandSafetyInput).BeginInit();
        SuspendLayout();

        _summary.Text = "Kontroller henüz çalıştırılmadı.";
        _summary.ForeColor = Color.DarkOrange;
        _summary.Location = new Point(12, 12);
        _summary.Size = new Size(600, 20);
        _summary.AutoSize = false;

        _steelSafetyLabel.Text = "Çelik çekme GS:";
        _steelSafetyLabel.Location = new Point(700, 10);
        _steelSafetyLabel.Size = new Size(150, 20);
        _steelSafetyLabel.AutoSize = false;

        _steelSafetyInput.Location = new Point(852, 8);
        _steelSafetyInput.Size = new Size(60, 23);
        _steelSafetyInput.Minimum = 1.5m;
        _steelSafetyInput.Maximum = 2.5m;
        _steelSafetyInput.Value = 1.5m;
        _steelSafetyInput.DecimalPlaces = 2;
        _steelSafetyInput.Increment = 0.05m;

        _pulloutSafetyLabel.Text = "Sıyrılma GS:";
        _pulloutSafetyLabel.Location = new Point(922, 10);
        _pulloutSafetyLabel.Size = new Size(110, 20);
        _pulloutSafetyLabel.AutoSize = false;

        _pulloutSafetyInput.Location = new Point(1034, 8);
        _pulloutSafetyInput.Size = new Size(60, 23);
        _pulloutSafetyInput.Minimum = 1.5m;
        _pulloutSafetyInput.Maximum = 2.5m;
        _pulloutSafetyInput.Value = 1.5m;
        _pulloutSafetyInput.DecimalPlaces = 2;
        _pulloutSafetyInput.Increment = 0.05m;

        _strandSafetyLabel.Text = "Halat-enjeksiyon aderansı (MPa):";
        _strandSafetyLabel.Location = new Point(1104, 10);
        _strandSafetyLabel.Size = new Size(220, 20);
        _strandSafetyLabel.AutoSize = false;

        _strandSafetyInput.Location = new Point(1326, 8);
        _strandSafetyInput.Size = new Size(60, 23);
        _strandSafetyInput.Minimum = 0m;
        _strandSafetyInput.Maximum = 10m;
        _strandSafetyInput.Value = 0m;
        _strandSafetyInput.DecimalPlaces = 2;

        _applyButton.Text = "Kontrolleri Çalıştır";
        _applyButton.Location = new Point(1396, 6);
        _applyButton.Size = new Size(160, 28);

        _checkHelpButton.Text = "Kontrolleri yeniden çalıştır";
        _checkHelpButton.Location = new Point(12, 42);
        _checkHelpButton.Size = new Size(500, 28);
        _checkHelpButton.Visible = false;
        _checkHelpButton.Font = new Font("Segoe UI", 7.5f);

        _tree.Location = new Point(12, 76);
        _tree.Size = new Size(260, 400);
        _tree.BorderStyle = BorderStyle.FixedSingle;
        _tree.HideSelection = false;
        generalNode.Name = CatGeneral;
        generalNode.Text = CatGeneral;
        displacementNode.Name = CatDisplacement;
        displacementNode.Text = CatDisplacement;
        structuralNode.Name = CatStructural;
        structuralNode.Text = CatStructural;
        anchorNode.Name = CatAnchor;
        anchorNode.Text = CatAnchor;
        embedmentNode.Name = CatEmbedment;
        embedmentNode.Text = CatEmbedment;
        hydraulicNode.Name = CatHydraulic;
        hydraulicNode.Text = CatHydraulic;
        stabilityNode.Name = CatStability;
        stabilityNode.Text = CatStability;
        elasticWindowNode.Name = CatElasticWindow;
        elasticWindowNode.Text = CatElasticWindow;
        settlementNode.Name = CatSettlement;
        settlementNode.Text = CatSettlement;
        otherNode.Name = CatOther;
        otherNode.Text = CatOther;
        _tree.Nodes.AddRange(new[]
        {
            generalNode, displacementNode, structuralNode, anchorNode, embedmentNode,
            hydraulicNode, stabilityNode, elasticWindowNode, settlementNode, otherNode,
        });

        _grid.Location = new Point(284, 76);
        _grid.Size = new Size(1272, 400);
        _grid.ReadOnly = true;
        _grid.AllowUserToAddRows = false;
        _grid.RowHeadersVisible = false;
        _grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        _grid.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
        _grid.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.DisplayedCells;
        _grid.Columns.AddRange(new DataGridViewColumn[] { _sectionCol, _kontrolCol, _notCol, _durumCol });

        _sectionCol.HeaderText = "Kesit";
        _sectionCol.Name = ColSection;
        _sectionCol.FillWeight = 10f;

        _kontrolCol.HeaderText = "Kontrol";
        _kontrolCol.Name = ColCategory;
        _kontrolCol.FillWeight = 12f;

        _notCol.HeaderText = "Açıklama";
        _notCol.Name = ColMessage;
        _notCol.FillWeight = 66f;

        _durumCol.HeaderText = "Durum";
        _durumCol.Name = ColStatus;
        _durumCol.FillWeight = 12f;

        _applyButton.Click += OnRunClick;
        _checkHelpButton.Click += OnRecheckClick;

        AutoScroll = true;
        Size = new Size(1572, 496);
        Controls.Add(_summary);
        Controls.Add(_steelSafetyLabel);
        Controls.Add(_steelSafetyInput);
        Controls.Add(_pulloutSafetyLabel);
        Controls.Add(_pulloutSafetyInput);
        Controls.Add(_strandSafetyLabel);
        Controls.Add(_strandSafetyInput);
        Controls.Add(_applyButton);
        Controls.Add(_checkHelpButton);
        Controls.Add(_tree);
        Controls.Add(_grid);
        Name = "ChecksSectionControl";
        ((System.ComponentModel.ISupportInitialize)_grid).EndInit();
        ((System.ComponentModel.ISupportInitialize)_steelSafetyInput).EndInit();
        ((System.ComponentModel.ISupportInitialize)_pulloutSafetyInput).EndInit();
        ((System.ComponentModel.ISupportInitialize)_strandSafetyInput).EndInit();
        ResumeLayout(false);
    }
}
