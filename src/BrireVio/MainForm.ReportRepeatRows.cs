/*
 * Builds every repeating table the report template fills for one borehole. Each table is a list of
 * rows, each row pairs template placeholders such as "|*KtmNo|" with formatted text, and each list
 * is stored under a signature built from its placeholder set. The one method works through the
 * borehole's layers, SPT records, shear-wave profile, pressuremeter points, consolidation lab
 * data, settlement and swelling calculations, basement pressures and AFAD levels in a fixed order,
 * adding one table after another. While it runs, the form's current-borehole field points at the
 * borehole being reported, and it is restored afterwards even when an exception escapes. Tables
 * with no data are still stored, as empty lists.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using BrireVio.Models;
using KazikTemelleri.Ui;
using Iksa.Core;
using Iksa.Ui;
using QuadeLin.Korelasyon.Ui;
using Renvefen.Ui;
using Microsoft.VisualBasic;

namespace BrireVio
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Returns the repeat-row tables for one borehole, keyed by the signature of each table's
        /// placeholder set. Every table is registered whether or not it has rows, so the caller
        /// gets an empty list rather than a missing key for a table without data.
        /// </summary>
        private Dictionary<string, List<Dictionary<string, string>>> BuildReportRepeatRowData(
            ProjectData project,
            BoreholeData borehole)
        {
            // Ordinal comparison keeps signatures case- and culture-exact, so placeholders that
            // differ only in case, such as "|*Kot1|" and "|*kot2|", stay distinct.
            var result = new Dictionary<string, List<Dictionary<string, string>>>(StringComparer.Ordinal);
            // Stores a table under the signature of its key array through the indexer, so a later
            // call whose keys produce the same signature replaces the earlier list instead of
            // throwing.
            void SetReportRepeatRows(string[] keys, List<Dictionary<string, string>> rows) => result[BuildReportRepeatSignature(keys)] = rows;

            // The field is swapped for the duration of the build and put back in the finally
            // block, so any method called here that reads _currentBorehole sees the borehole being
            // reported, and the form's own selection is unchanged once this returns or throws.
            var previousBorehole = _currentBorehole;
            _currentBorehole = borehole;
            try
            {
                // Layers are sorted by TopElevation, which the settlement blocks below compare
                // against the foundation depth, so they act as depths that grow downward and this
                // order runs from the top layer to the bottom layer.
                var layers = borehole.Layers
                    .OrderBy(item => item.TopElevation)
                    .ToList();

                // Keeps only the soil codes the consolidation rules accept. The mv, Cc/Cr,
                // settlement and swelling tables below all start from this subset, while the
                // general tables use every layer.
                var consolidationLayerData = layers
                    .Where(item => SoilLayerRules.SupportsConsolidation(item.SoilCode))
                    .ToList();
                // The snapshot may be null. Each block that uses it checks for null first and
                // leaves its table empty when there is no snapshot.
                var consolidationLabSnapshot = BuildReportConsolidationLabSnapshot(project, borehole);

                // Despite its name, this list collects the whole field, geophysics and laboratory
                // summary table: SPT, Vs, pressuremeter EM and PLN, lab mv per layer and the
                // chosen e-logσ′ parameters. Each source adds a row only when it has usable
                // values.
                var sptRows = new List<Dictionary<string, string>>();
                // No SPT row is written when the borehole is flagged as not tested, even if
                // records exist.
                if (!borehole.SptNotPerformed && borehole.SptRecords.Count > 0)
                {
                    // Zero and negative N60 values are dropped before the statistics. For example,
                    // N60 values 12, 20 and 0 give min 12, max 20 and average 16. The same average
                    // also fills the representative value column.
                    var sptValues = borehole.SptRecords
                        .Select(item => item.N60)
                        .Where(value => value > 0M)
                        .ToList();
                    if (sptValues.Count > 0)
                    {
                        sptRows.Add(ReportCells(
                            ("|*D_tur|", "Arazi"), ("|*D_veri|", "SPT-N"), ("|*D_deney|", "Standart Penetrasyon Testi"),
                            ("|*D_min|", FormatReportDecimal(sptValues.Min())), ("|*D_maks|", FormatReportDecimal(sptValues.Max())),
                            ("|*D_ort|", FormatReportDecimal(sptValues.Average())), ("|*D_deger|", FormatReportDecimal(sptValues.Average()))));
                    }
                }

                // A null profile becomes an empty list, and only positive velocities count toward
                // the Vs statistics.
                var vsValues = (project.Soil.VsProfile ?? new List<VsProfileRecord>())
                    .Where(point => point.ShearWaveVelocity > 0M)
                    .Select(point => point.ShearWaveVelocity)
                    .ToList();
                if (vsValues.Count > 0)
                {
                    // The representative Vs is Vs30 when it is positive and otherwise the plain
                    // average of the profile velocities.
                    sptRows.Add(ReportCells(
                        ("|*D_tur|", "Jeofizik"), ("|*D_veri|", "Vs (m/s)"), ("|*D_deney|", "Kayma Dalgası Hızı Profili"),
                        ("|*D_min|", FormatReportDecimal(vsValues.Min())), ("|*D_maks|", FormatReportDecimal(vsValues.Max())),
                        ("|*D_ort|", FormatReportDecimal(vsValues.Average())), ("|*D_deger|", project.Soil.Vs30 > 0M ? FormatReportDecimal(project.Soil.Vs30) : FormatReportDecimal(vsValues.Average()))));
                }

                // Prefers the pressuremeter profile whose borehole name matches exactly and falls
                // back to the first profile of any borehole.
                var pressuremeterProfile = project.Pressuremeter.Profiles.FirstOrDefault(profile => profile.BoreholeName == borehole.Name)
                    ?? project.Pressuremeter.Profiles.FirstOrDefault();
                // When there is no profile, or the chosen profile has no point list, the
                // project-level points are used, and then an empty list.
                var pressuremeterPoints = pressuremeterProfile?.TestPoints ?? project.Pressuremeter.TestPoints ?? new List<PressuremeterTestPoint>();
                // Only positive EM values count, so a point with PLN but no EM still adds to the
                // PLN row below.
                var pmtEm = pressuremeterPoints.Where(point => point.Em > 0M).Select(point => point.Em).ToList();
                if (pmtEm.Count > 0)
                    sptRows.Add(ReportCells(("|*D_tur|", "Arazi"), ("|*D_veri|", "EM (kg/cm²)"), ("|*D_deney|", "Presiyometre Deneyi"), ("|*D_min|", FormatReportDecimal(pmtEm.Min())), ("|*D_maks|", FormatReportDecimal(pmtEm.Max())), ("|*D_ort|", FormatReportDecimal(pmtEm.Average())), ("|*D_deger|", FormatReportDecimal(pmtEm.Average()))));
                var pmtPln = pressuremeterPoints.Where(point => point.Pln > 0M).Select(point => point.Pln).ToList();
                if (pmtPln.Count > 0)
                    sptRows.Add(ReportCells(("|*D_tur|", "Arazi"), ("|*D_veri|", "PLN (kg/cm²)"), ("|*D_deney|", "Presiyometre Deneyi"), ("|*D_min|", FormatReportDecimal(pmtPln.Min())), ("|*D_maks|", FormatReportDecimal(pmtPln.Max())), ("|*D_ort|", FormatReportDecimal(pmtPln.Average())), ("|*D_deger|", FormatReportDecimal(pmtPln.Average()))));

                // One lab mv row per consolidation layer that has laboratory mv. The min, max and
                // average come from the lab points, but the representative column shows the
                // layer's own VolumetricCompressibility, which need not equal the lab average.
                foreach (var layer in consolidationLayerData.Where(HasLaboratoryMv))
                {
                    // Unlike the other summaries, a zero mv point is kept here, because only
                    // negative values are filtered out.
                    var points = layer.MvLaboratoryPoints.Where(point => point.MvCm2Kg >= 0M).Select(point => point.MvCm2Kg).ToList();
                    if (points.Count == 0) continue;
                    var avg = points.Average();
                    sptRows.Add(ReportCells(
                        ("|*D_tur|", "Laboratuvar"), ("|*D_veri|", "mv (K" + GetReportLayerNo(layer) + ")"), ("|*D_deney|", "Tek Yönlü Konsolidasyon"),
                        ("|*D_min|", FormatReportDecimal(points.Min())), ("|*D_maks|", FormatReportDecimal(points.Max())),
                        ("|*D_ort|", FormatReportDecimal(avg)), ("|*D_deger|", FormatCompressibility(layer.VolumetricCompressibility))));
                }

                // Adds four single-value rows for the chosen consolidation layer: Cc, Cr/Cs, σ′p
                // and e₀. Min, max and average are shown as dashes because each is one chosen
                // value and not a set of measurements.
                if (consolidationLabSnapshot is not null)
                {
                    var selected = consolidationLabSnapshot.Calculation;
                    // Layer reference such as "K2-CL", made from the snapshot's layer number and
                    // soil code.
                    var layerRef = $"K{consolidationLabSnapshot.LayerNumber}-{consolidationLabSnapshot.Layer.SoilCode}";
                    sptRows.Add(ReportCells(("|*D_tur|", "Laboratuvar"), ("|*D_veri|", "Cc (" + layerRef + ")"), ("|*D_deney|", "Tek Yönlü Konsolidasyon e-logσ′"), ("|*D_min|", "—"), ("|*D_maks|", "—"), ("|*D_ort|", "—"), ("|*D_deger|", FormatReportDecimal(selected.CompressionIndex))));
                    sptRows.Add(ReportCells(("|*D_tur|", "Laboratuvar"), ("|*D_veri|", "Cr/Cs (" + layerRef + ")"), ("|*D_deney|", "Tek Yönlü Konsolidasyon e-logσ′"), ("|*D_min|", "—"), ("|*D_maks|", "—"), ("|*D_ort|", "—"), ("|*D_deger|", FormatReportDecimal(selected.RecompressionIndex))));
                    sptRows.Add(ReportCells(("|*D_tur|", "Laboratuvar"), ("|*D_veri|", "σ′p (kPa) (" + layerRef + ")"), ("|*D_deney|", "Casagrande / Seçilen Doğrular"), ("|*D_min|", "—"), ("|*D_maks|", "—"), ("|*D_ort|", "—"), ("|*D_deger|", FormatPressure(selected.PreconsolidationPressureKpa))));
                    sptRows.Add(ReportCells(("|*D_tur|", "Laboratuvar"), ("|*D_veri|", "e₀ (" + layerRef + ")"), ("|*D_deney|", "e-logσ′ Eğrisi"), ("|*D_min|", "—"), ("|*D_maks|", "—"), ("|*D_ort|", "—"), ("|*D_deger|", FormatReportDecimal(selected.InitialVoidRatio))));
                }

                SetReportRepeatRows(
                    ["|*D_tur|", "|*D_veri|", "|*D_deney|", "|*D_min|", "|*D_maks|", "|*D_ort|", "|*D_deger|"],
                    sptRows);

                // Lists every lab mv point of the consolidation layers, sorted by stress increment
                // within each layer. A null point list counts as empty here.
                var mvRows = new List<Dictionary<string, string>>();
                foreach (var layer in consolidationLayerData)
                {
                    var laboratoryPoints = (layer.MvLaboratoryPoints ?? new List<MvLaboratoryPoint>())
                        .OrderBy(point => point.DeltaSigmaKgCm2)
                        .ToList();
                    for (int index = 0; index < laboratoryPoints.Count; index++)
                    {
                        var point = laboratoryPoints[index];
                        // With at most one consolidation layer the points are numbered 1, 2, 3.
                        // With more layers the number carries the layer as well, such as "K2-3",
                        // so rows from different layers stay distinct. The plain numbers use
                        // Turkish culture formatting.
                        var pointNumber = consolidationLayerData.Count <= 1
                            ? (index + 1).ToString(CultureInfo.GetCultureInfo("tr-TR"))
                            : $"K{GetReportLayerNo(layer)}-{index + 1}";
                        mvRows.Add(ReportCells(
                            ("|*mv_no|", pointNumber),
                            ("|*mv_dp|", FormatReportDecimal(point.DeltaSigmaKgCm2)),
                            ("|*mv_mv|", FormatCompressibility(point.MvCm2Kg))));
                    }
                }

                SetReportRepeatRows(
                    ["|*mv_no|", "|*mv_dp|", "|*mv_mv|"],
                    mvRows);

                // Summary of layers that have lab mv, showing the group derived from each layer's
                // mv next to the formatted value.
                SetReportRepeatRows(
                    ["|*mvDKN|", "|*mvDZ|", "|*mvDG|", "|*mvDMV|"],
                    consolidationLayerData
                        .Where(HasLaboratoryMv)
                        .Select(layer => ReportCells(
                            ("|*mvDKN|", GetReportLayerNo(layer)),
                            ("|*mvDZ|", layer.SoilCode),
                            ("|*mvDG|", FormatReportDecimal(GetVolumetricCompressibilityGroup(layer.VolumetricCompressibility))),
                            ("|*mvDMV|", FormatCompressibility(layer.VolumetricCompressibility))))
                        .ToList());

                // e-logσ′ curve points of the chosen layer. A point without a positive PressureKpa
                // falls back to its LoadKn value. Points whose resulting pressure is not positive,
                // or whose void ratio is negative, are skipped.
                var elogPointRows = new List<Dictionary<string, string>>();
                if (consolidationLabSnapshot is not null)
                {
                    foreach (var point in consolidationLabSnapshot.Layer.ConsolidationLaboratoryPoints)
                    {
                        // For example, PressureKpa 0 and LoadKn 50 give a plotted pressure of 50.
                        // When both are 0 the point is dropped at the next line.
                        var pressure = point.PressureKpa > 0M ? point.PressureKpa : point.LoadKn;
                        if (pressure <= 0M || point.VoidRatio < 0M) continue;
                        elogPointRows.Add(ReportCells(
                            ("|*elogP|", FormatReportDecimal(pressure)),
                            ("|*elogE|", FormatReportDecimal(point.VoidRatio))));
                    }
                }

                SetReportRepeatRows(
                    ["|*elogP|", "|*elogE|"],
                    elogPointRows);

                // One row per selected line (virgin/tangent, Cc and Cr/Cs), showing the two lab
                // points that define it when they are meaningful.
                var elogLineRows = new List<Dictionary<string, string>>();
                if (consolidationLabSnapshot is not null)
                {
                    var layer = consolidationLabSnapshot.Layer;
                    var selection = consolidationLabSnapshot.Calculation;
                    // A null lab point list becomes empty, so the lookups in AddLine still receive
                    // a list.
                    var labPoints = layer.ConsolidationLaboratoryPoints ?? new List<ConsolidationLaboratoryPoint>();

                    // Adds one line row. The coordinates and the slope are shown only when the two
                    // indexes are non-negative and different and the two points really differ
                    // (pressure by more than 0.001 or void ratio by more than 0.000001). Otherwise
                    // all four coordinates become dashes and the result column shows the fallback
                    // text passed in.
                    void AddLine(string lineLabel, int firstIndex, int secondIndex, string legacyText)
                    {
                        var first = GetConsolidationLabPointValue(labPoints, firstIndex);
                        var second = GetConsolidationLabPointValue(labPoints, secondIndex);
                        // For example, indexes 2 and 2, or any index of -1, fail this check, so
                        // the row falls back to dashes plus the fallback text.
                        var hasSeparateIndexes = firstIndex >= 0 && secondIndex >= 0 && firstIndex != secondIndex;
                        var hasDifferentCoordinates = Math.Abs(first.Pressure - second.Pressure) > 0.001M ||
                                                      Math.Abs(first.VoidRatio - second.VoidRatio) > 0.000001M;
                        var p1Text = (!hasSeparateIndexes || !hasDifferentCoordinates)
                            ? "—"
                            : FormatPressure(first.Pressure);
                        var e1Text = (!hasSeparateIndexes || !hasDifferentCoordinates)
                            ? "—"
                            : FormatReportDecimal(first.VoidRatio);
                        var p2Text = (!hasSeparateIndexes || !hasDifferentCoordinates)
                            ? "—"
                            : FormatPressure(second.Pressure);
                        var e2Text = (!hasSeparateIndexes || !hasDifferentCoordinates)
                            ? "—"
                            : FormatReportDecimal(second.VoidRatio);
                        // When the coordinates are shown, the result is the Slope value returned
                        // for the first index, and a slope of exactly zero is shown as a dash.
                        var resultText = (!hasSeparateIndexes || !hasDifferentCoordinates)
                            ? legacyText
                            : (first.Slope == 0M ? "—" : FormatReportDecimal(first.Slope));

                        elogLineRows.Add(ReportCells(
                            ("|*elogSelLine|", lineLabel),
                            ("|*elogSelP1|", p1Text),
                            ("|*elogSelE1|", e1Text),
                            ("|*elogSelP2|", p2Text),
                            ("|*elogSelE2|", e2Text),
                            ("|*elogSelResult|", resultText)));
                    }

                    // The mode is compared to the exact string "Manuel". Any other value,
                    // including a different case, takes the automatic branch.
                    if (consolidationLabSnapshot.Mode == "Manuel")
                    {
                        AddLine("Virgin / teğet", layer.ConsolidationVirginPoint1Index, layer.ConsolidationVirginPoint2Index, "Casagrande açıortayı için seçilen teğet");
                        AddLine("Cc doğrusu", layer.ConsolidationCcPoint1Index, layer.ConsolidationCcPoint2Index, "Cc = " + FormatReportDecimal(selection.CompressionIndex));
                        AddLine("Cr / Cs doğrusu", layer.ConsolidationCrPoint1Index, layer.ConsolidationCrPoint2Index, "Cr/Cs = " + FormatReportDecimal(selection.RecompressionIndex));
                    }
                    else
                    {
                        // In automatic mode the indexes are -1, so each row always shows dashes
                        // and only the text of the suggested value.
                        AddLine("Virgin / teğet", -1, -1, "Otomatik öneri");
                        AddLine("Cc doğrusu", -1, -1, "Cc = " + FormatReportDecimal(selection.CompressionIndex) + " — otomatik öneri");
                        AddLine("Cr / Cs doğrusu", -1, -1, "Cr/Cs = " + FormatReportDecimal(selection.RecompressionIndex) + " — otomatik öneri");
                    }
                }

                SetReportRepeatRows(
                    ["|*elogSelLine|", "|*elogSelP1|", "|*elogSelE1|", "|*elogSelP2|", "|*elogSelE2|", "|*elogSelResult|"],
                    elogLineRows);

                // Five fixed rows describe the chosen consolidation result: the layer, Cc, Cr/Cs,
                // σ′p and e₀, each with its source or meaning.
                var elogSelectionRows = new List<Dictionary<string, string>>();
                if (consolidationLabSnapshot is not null)
                {
                    var selected = consolidationLabSnapshot.Calculation;
                    var sourceText = consolidationLabSnapshot.Mode == "Manuel"
                        ? "Manuel seçim"
                        : "Otomatik öneri / kullanıcı kabulü";
                    elogSelectionRows.Add(ReportCells(
                        ("|*elogSec1|", "Tabaka"),
                        ("|*elogSec2|", $"K{consolidationLabSnapshot.LayerNumber} - {consolidationLabSnapshot.Layer.SoilCode}"),
                        ("|*elogSec3|", sourceText)));
                    elogSelectionRows.Add(ReportCells(
                        ("|*elogSec1|", "Cc"),
                        ("|*elogSec2|", FormatReportDecimal(selected.CompressionIndex)),
                        ("|*elogSec3|", "Virgin doğrusu eğiminden seçilen sıkışma indisi")));
                    elogSelectionRows.Add(ReportCells(
                        ("|*elogSec1|", "Cr / Cs"),
                        ("|*elogSec2|", FormatReportDecimal(selected.RecompressionIndex)),
                        ("|*elogSec3|", "Yeniden yükleme/boşaltma doğrusu eğiminden seçilen indis")));
                    elogSelectionRows.Add(ReportCells(
                        ("|*elogSec1|", "σ′p (kPa)"),
                        ("|*elogSec2|", FormatPressure(selected.PreconsolidationPressureKpa)),
                        ("|*elogSec3|", "Casagrande yaklaşımı ile belirlenen ön konsolidasyon basıncı")));
                    elogSelectionRows.Add(ReportCells(
                        ("|*elogSec1|", "e₀"),
                        ("|*elogSec2|", FormatReportDecimal(selected.InitialVoidRatio)),
                        ("|*elogSec3|", "Başlangıç boşluk oranı")));
                }

                SetReportRepeatRows(
                    ["|*elogSec1|", "|*elogSec2|", "|*elogSec3|"],
                    elogSelectionRows);

                // Friction angle table. Only layers whose friction angle is computed automatically
                // appear, so the auto column always gets the text for true.
                SetReportRepeatRows(
                    ["|*KtmNo|", "|*zeminUSCS|", "|*sptNOrt|", "|*sgKpa|", "|*PIz|", "|*fi|", "|*fiOto|"],
                    layers
                        .Where(layer => layer.AutoFrictionAngle)
                        .Select(layer => ReportCells(
                            ("|*KtmNo|", GetReportLayerNo(layer)),
                            ("|*zeminUSCS|", layer.SoilCode),
                            ("|*sptNOrt|", FormatReportDecimal(ReportLayerAverageSpt(project, borehole, layer))),
                            ("|*sgKpa|", FormatReportDecimal(ReportLayerTotalStressKpa(project, borehole, layer))),
                            ("|*PIz|", FormatReportDecimal(ParsePlasticityIndex(layer.PlasticityIndex))),
                            ("|*fi|", FormatReportDecimal(layer.FrictionAngle)),
                            ("|*fiOto|", ReportYesNo(layer.AutoFrictionAngle))))
                        .ToList());

                // Undrained strength table for automatically computed cu. A layer appears when it
                // has a positive cu, or when its soil code supports consolidation even with cu at
                // zero.
                SetReportRepeatRows(
                    ["|*KtmNo|", "|*zeminUSCS|", "|*sptN60Ort|", "|*cu|", "|*cuTm2|", "|*cuOto|"],
                    layers
                        .Where(layer => layer.AutoUndrainedStrength && (layer.UndrainedStrength > 0M || SoilLayerRules.SupportsConsolidation(layer.SoilCode)))
                        .Select(layer => ReportCells(
                            ("|*KtmNo|", GetReportLayerNo(layer)),
                            ("|*zeminUSCS|", layer.SoilCode),
                            ("|*sptN60Ort|", FormatReportDecimal(ReportLayerAverageSpt(project, borehole, layer))),
                            ("|*cu|", FormatReportDecimal(layer.UndrainedStrength)),
                            ("|*cuTm2|", FormatReportDecimal(Math.Round(layer.UndrainedStrength * 0.001M, 2, MidpointRounding.AwayFromZero))),
                            ("|*cuOto|", ReportYesNo(layer.AutoUndrainedStrength))))
                        .ToList());

                // Cohesion table for layers whose cohesion is computed automatically, showing c
                // both as stored and divided by 1000.
                SetReportRepeatRows(
                    ["|*KtmNo|", "|*zeminUSCS|", "|*cu|", "|*cKpa|", "|*c|", "|*cOto|"],
                    layers
                        .Where(layer => layer.AutoCohesion)
                        .Select(layer => ReportCells(
                            ("|*KtmNo|", GetReportLayerNo(layer)),
                            ("|*zeminUSCS|", layer.SoilCode),
                            ("|*cu|", FormatReportDecimal(layer.UndrainedStrength)),
                            ("|*cKpa|", FormatReportDecimal(layer.Cohesion)),
                            ("|*c|", FormatReportDecimal(Math.Round(layer.Cohesion / 1000M, 2, MidpointRounding.AwayFromZero))),
                            ("|*cOto|", ReportYesNo(layer.AutoCohesion))))
                        .ToList());

                // Elastic modulus table for layers whose E is computed automatically, with the
                // average SPT and the PI beside it.
                SetReportRepeatRows(
                    ["|*KtmNo|", "|*zeminUSCS|", "|*sptN60Ort|", "|*PIz|", "|*E|", "|*eOto|"],
                    layers
                        .Where(layer => layer.AutoElasticModulus)
                        .Select(layer => ReportCells(
                            ("|*KtmNo|", GetReportLayerNo(layer)),
                            ("|*zeminUSCS|", layer.SoilCode),
                            ("|*sptN60Ort|", FormatReportDecimal(ReportLayerAverageSpt(project, borehole, layer))),
                            ("|*PIz|", FormatReportDecimal(ParsePlasticityIndex(layer.PlasticityIndex))),
                            ("|*E|", FormatReportDecimal(layer.ElasticModulus)),
                            ("|*eOto|", ReportYesNo(layer.AutoElasticModulus))))
                        .ToList());

                // Automatic mv table. Layers with lab mv are excluded, so an auto-mv layer with
                // lab data is listed only in the lab mv tables above.
                SetReportRepeatRows(
                    ["|*mvKKN|", "|*mvKZ|", "|*mvKOS|", "|*mvKPI|", "|*mvKF2|", "|*mvKMV|"],
                    consolidationLayerData
                        .Where(layer => layer.AutoVolumetricCompressibility && !HasLaboratoryMv(layer))
                        .Select(layer => ReportCells(
                            ("|*mvKKN|", GetReportLayerNo(layer)),
                            ("|*mvKZ|", layer.SoilCode),
                            ("|*mvKOS|", FormatReportDecimal(ReportLayerAverageSpt(project, borehole, layer))),
                            ("|*mvKPI|", FormatReportDecimal(ParsePlasticityIndex(layer.PlasticityIndex))),
                            ("|*mvKF2|", FormatReportDecimal(GetVolumetricCompressibilityGroup(layer.VolumetricCompressibility))),
                            ("|*mvKMV|", FormatCompressibility(layer.VolumetricCompressibility))))
                        .ToList());

                // Fallback Cc/Cr/e₀ table for automatic compression indices. Layers with accepted
                // lab compression are left out, and the values come from the fallback correlation
                // of soil code, PI, average SPT and water content.
                SetReportRepeatRows(
                    ["|*cccrKKN|", "|*cccrZMN|", "|*cccrPI|", "|*cccrSPTN|", "|*cccrWN|", "|*cccrCC|", "|*cccrCR|", "|*cccrE0|"],
                    consolidationLayerData
                        .Where(layer => layer.AutoCompressionIndices && !HasAcceptedLaboratoryCompression(layer))
                        .Select(layer =>
                        {
                            var plasticityIndex = ParsePlasticityIndex(layer.PlasticityIndex);
                            var fallback = CalculateConsolidationFallbackCompressionParameters(
                                layer.SoilCode,
                                plasticityIndex,
                                ReportLayerAverageSpt(project, borehole, layer),
                                layer.MoistureContent);
                            return ReportCells(
                                ("|*cccrKKN|", GetReportLayerNo(layer)),
                                ("|*cccrZMN|", layer.SoilCode),
                                ("|*cccrPI|", FormatReportDecimal(plasticityIndex)),
                                ("|*cccrSPTN|", FormatReportDecimal(ReportLayerAverageSpt(project, borehole, layer))),
                                ("|*cccrWN|", layer.MoistureContent > 0M ? FormatReportDecimal(layer.MoistureContent) : "—"),
                                ("|*cccrCC|", FormatReportDecimal(fallback.CompressionIndex)),
                                ("|*cccrCR|", FormatReportDecimal(fallback.RecompressionIndex)),
                                ("|*cccrE0|", FormatReportDecimal(fallback.InitialVoidRatio)));
                        })
                        .ToList());

                // Index property table for every layer, in depth order.
                SetReportRepeatRows(
                    ["|*KtmNo|", "|*Zemin|", "|*Kot1|", "|*kot2|", "|*dg_bha|", "|*dy_bha|", "|*Wn|", "|*LL|", "|*PL|", "|*PIz|", "|*IDI|"],
                    layers.Select(layer =>
                    {
                        // Dry unit weight is γ / (1 + w/100), rounded to 2 places, and is left
                        // empty (dash) unless both γ and a positive w exist. For example, γ 19.0
                        // and w 25 give 19 / 1.25 = 15.20.
                        var dryUnitWeight = layer.UnitWeight.HasValue && layer.MoistureContent > 0M
                            ? Math.Round(layer.UnitWeight.Value / (1M + (layer.MoistureContent / 100M)), 2, MidpointRounding.AwayFromZero)
                            : (decimal?)null;
                        // Chooses one of two linear formulas in friction angle: the first when the
                        // soil code contains "CL" in any case, otherwise the second, rounded to 1
                        // place. For example, a non-CL layer with φ 30 gives 1.0867 × 30 + 1.1959
                        // = 33.7969, which becomes 33.8.
                        var idi = Math.Round(
                            layer.SoilCode.Contains("CL", StringComparison.OrdinalIgnoreCase)
                                ? 0.3445M * (layer.FrictionAngle - 15M) + 50.72M
                                : 1.0867M * layer.FrictionAngle + 1.1959M,
                            1,
                            MidpointRounding.AwayFromZero);
                        return ReportCells(
                            ("|*KtmNo|", GetReportLayerNo(layer)),
                            ("|*Zemin|", layer.SoilCode),
                            ("|*Kot1|", FormatElevation(layer.TopElevation)),
                            ("|*kot2|", FormatElevation(layer.BottomElevation)),
                            ("|*dg_bha|", dryUnitWeight.HasValue ? FormatReportDecimal(dryUnitWeight.Value) : "—"),
                            ("|*dy_bha|", layer.UnitWeight.HasValue ? FormatReportDecimal(layer.UnitWeight.Value) : "—"),
                            ("|*Wn|", layer.MoistureContent > 0M ? FormatReportDecimal(layer.MoistureContent) : "—"),
                            ("|*LL|", string.IsNullOrWhiteSpace(layer.LiquidLimit) ? "—" : layer.LiquidLimit),
                            ("|*PL|", string.IsNullOrWhiteSpace(layer.PlasticLimit) ? "—" : layer.PlasticLimit),
                            ("|*PIz|", string.IsNullOrWhiteSpace(layer.PlasticityIndex) ? "—" : layer.PlasticityIndex),
                            ("|*IDI|", FormatReportDecimal(idi)));
                    }).ToList());

                // Parameter summary for every layer. c and cu are rescaled and rounded here with
                // their own divisors and precision.
                SetReportRepeatRows(
                    ["|*KtmNo|", "|*Zemin|", "|*fi|", "|*c|", "|*cu|", "|*E|", "|*P|", "|*Mv|", "|*G|"],
                    layers.Select(layer =>
                    {
                        // The P column is 4312.1 divided by mv, rounded to a whole number, and it
                        // stays 0 when mv is not positive so nothing divides by zero. For example,
                        // mv 0.05 gives 86242.
                        var pressureKpa = layer.VolumetricCompressibility > 0M
                            ? Math.Round(4312.1M / layer.VolumetricCompressibility, 0, MidpointRounding.AwayFromZero)
                            : 0M;
                        return ReportCells(
                            ("|*KtmNo|", GetReportLayerNo(layer)),
                            ("|*Zemin|", layer.SoilCode),
                            ("|*fi|", FormatReportDecimal(layer.FrictionAngle)),
                            ("|*c|", FormatReportDecimal(Math.Round(layer.Cohesion / 1000M, 1, MidpointRounding.AwayFromZero))),
                            ("|*cu|", FormatReportDecimal(Math.Round(layer.UndrainedStrength / 10000M, 2, MidpointRounding.AwayFromZero))),
                            ("|*E|", FormatReportDecimal(layer.ElasticModulus)),
                            ("|*P|", FormatReportDecimal(pressureKpa)),
                            ("|*Mv|", FormatCompressibility(layer.VolumetricCompressibility)),
                            ("|*G|", FormatReportDecimal(GetVolumetricCompressibilityGroup(layer.VolumetricCompressibility))));
                    }).ToList());

                // SPT records sorted by elevation. The list is empty when SPT was not performed,
                // which empties every SPT-based table below, including the liquefaction and
                // settlement tables that filter it.
                var sptRecords = borehole.SptNotPerformed
                    ? new List<ReportSptRow>()
                    : borehole.SptRecords.OrderBy(item => item.Elevation).Select(ReportSptRowOf).ToList();

                // The SPT-n labels come from the sorted position, so they follow depth order, not
                // entry order.
                SetReportRepeatRows(
                    ["|*SPTNO|", "|*kot|", "|*N1|", "|*N2|", "|*N3|"],
                    sptRecords.Select((record, index) => ReportCells(
                        ("|*SPTNO|", $"SPT-{index + 1}"),
                        ("|*kot|", FormatElevation(record.Elevation)),
                        ("|*N1|", SptRefuGosterim.VurusMetni(record.Refusal, record.N0_15)),
                        ("|*N2|", SptRefuGosterim.VurusMetni(record.Refusal, record.N15_30)),
                        ("|*N3|", SptRefuGosterim.VurusMetni(record.Refusal, record.N30_45)))).ToList());

                SetReportRepeatRows(
                    ["|*SPTNO|", "|*kot|", "|*Nt|", "|*cr_|", "|*Cs_|", "|*cb_|", "|*ce_|", "|*cn_|", "|*top_ger|", "|*efekt_ger|", "|*N60_|", "|*N160_|"],
                    sptRecords.Select((record, index) => ReportCells(
                        ("|*SPTNO|", $"SPT-{index + 1}"),
                        ("|*kot|", FormatElevation(record.Elevation)),
                        ("|*Nt|", FormatReportDecimal((decimal)record.N)),
                        ("|*cr_|", FormatReportDecimal(record.Cr)),
                        ("|*Cs_|", FormatReportDecimal(record.Cs)),
                        ("|*cb_|", FormatReportDecimal(record.Cb)),
                        ("|*ce_|", FormatReportDecimal(record.Ce)),
                        ("|*cn_|", FormatReportDecimal(record.Cn)),
                        ("|*top_ger|", FormatReportDecimal(record.TotalStress)),
                        ("|*efekt_ger|", FormatReportDecimal(record.EffectiveStress)),
                        ("|*N60_|", FormatReportDecimal(record.N60)),
                        ("|*N160_|", FormatReportDecimal(record.N160)))).ToList());

                // The two coefficient columns are fixed strings chosen by whether the borehole has
                // a gravelly layer. The check is repeated for every row and gives the same pair
                // each time.
                SetReportRepeatRows(
                    ["|*SPTNO|", "|*kot|", "|*N160_|", "|*IDI2|", "|*IDI_a|", "|*IDI_b|", "|*N160F_|"],
                    sptRecords.Select((record, index) => ReportCells(
                        ("|*SPTNO|", $"SPT-{index + 1}"),
                        ("|*kot|", FormatElevation(record.Elevation)),
                        ("|*N160_|", FormatReportDecimal(record.N160)),
                        ("|*IDI2|", FormatReportDecimal(record.IDI)),
                        ("|*IDI_a|", ReportGravellyLayerPresent(borehole) ? "0.1314" : "0.1966"),
                        ("|*IDI_b|", ReportGravellyLayerPresent(borehole) ? "9.0625" : "9.5113"),
                        ("|*N160F_|", FormatReportDecimal(record.N160F)))).ToList());

                // A negative foundation depth is raised to 0. The settlement, Vs and cu tables
                // below are clipped to the window from that depth to 30 below it.
                var settlementFoundationDepth = Math.Max(0M, project.Building.FoundationDepth);
                var settlementDepthLimit = settlementFoundationDepth + 30M;
                var sData = new List<Dictionary<string, string>>();
                foreach (var layer in layers)
                {
                    // Each layer is clipped to the window, and layers entirely outside it are
                    // skipped. For example, with foundation depth 2 a layer from 0 to 5 becomes 2
                    // to 5, a thickness of 3.
                    var top = Math.Max(settlementFoundationDepth, layer.TopElevation);
                    var bottom = Math.Min(settlementDepthLimit, layer.BottomElevation);
                    var thickness = Math.Max(0M, bottom - top);
                    if (thickness <= 0M) continue;

                    // The range is half-open, so a record lying exactly on a boundary counts only
                    // for the layer below. Only positive N60 values are used, and a layer without
                    // any is skipped, which also prevents a division by zero.
                    var sptValues = sptRecords
                        .Where(record => record.Elevation >= top && record.Elevation < bottom)
                        .Select(record => record.N60)
                        .Where(value => value > 0M)
                        .ToList();
                    if (sptValues.Count == 0)
                        continue;

                    var averageSpt = sptValues.Average();
                    // For example, thickness 3 with N60 values 10 and 14 gives an average of 12
                    // and h/N 0.25.
                    sData.Add(ReportCells(
                        ("|*KtmNo|", GetReportLayerNo(layer)),
                        ("|*s_h1|", FormatElevation(top)),
                        ("|*s_h2|", FormatElevation(bottom)),
                        ("|*s_h|", FormatReportDecimal(thickness)),
                        ("|*s_SPT|", FormatReportDecimal(averageSpt)),
                        ("|*s_h/spt|", FormatReportDecimal(thickness / averageSpt))));
                }

                SetReportRepeatRows(
                    ["|*KtmNo|", "|*s_h1|", "|*s_h2|", "|*s_h|", "|*s_SPT|", "|*s_h/spt|"],
                    sData);

                // Vs layers are clipped to the same window. vsNo is increased only when a row is
                // added, so skipped layers leave no gaps in the numbering.
                var vsRows = new List<Dictionary<string, string>>();
                var vsNo = 1;
                foreach (var record in (project.Soil.VsProfile ?? new List<VsProfileRecord>()).OrderBy(item => item.StartDepth))
                {
                    var top = Math.Max(settlementFoundationDepth, record.StartDepth);
                    var bottom = Math.Min(settlementDepthLimit, record.EndDepth);
                    var thickness = Math.Max(0M, bottom - top);
                    if (thickness <= 0M || record.ShearWaveVelocity <= 0M) continue;

                    vsRows.Add(ReportCells(
                        ("|*v_no|", vsNo++.ToString()),
                        ("|*v_h1|", FormatElevation(top)),
                        ("|*v_h2|", FormatElevation(bottom)),
                        ("|*v_h|", FormatReportDecimal(thickness)),
                        ("|*v_Vs|", FormatReportDecimal(record.ShearWaveVelocity)),
                        ("|*v_h/Vs|", FormatReportDecimal(thickness / record.ShearWaveVelocity))));
                }

                SetReportRepeatRows(["|*v_no|", "|*v_h1|", "|*v_h2|", "|*v_h|", "|*v_Vs|", "|*v_h/Vs|"], vsRows);

                var suData = new List<Dictionary<string, string>>();
                // Only layers with positive cu are considered, which keeps the thickness/cu
                // division safe.
                foreach (var layer in layers.Where(item => item.UndrainedStrength > 0M))
                {
                    var top = Math.Max(settlementFoundationDepth, layer.TopElevation);
                    var bottom = Math.Min(settlementDepthLimit, layer.BottomElevation);
                    var thickness = Math.Max(0M, bottom - top);
                    if (thickness <= 0M) continue;
                    suData.Add(ReportCells(
                        ("|*KtmNo|", GetReportLayerNo(layer)),
                        ("|*c_h1|", FormatElevation(top)),
                        ("|*c_h2|", FormatElevation(bottom)),
                        ("|*c_h|", FormatReportDecimal(thickness)),
                        ("|*c_Cu|", FormatReportDecimal(layer.UndrainedStrength)),
                        ("|*c_h/Cu|", FormatReportDecimal(thickness / layer.UndrainedStrength))));
                }

                SetReportRepeatRows(["|*KtmNo|", "|*c_h1|", "|*c_h2|", "|*c_h|", "|*c_Cu|", "|*c_h/Cu|"], suData);

                // Liquefaction rows use records down to elevation 20. Because the list is sorted
                // ascending, this keeps a leading run of records, so the SPT-n labels here match
                // those in the earlier SPT tables.
                var sptReportRows = sptRecords.Where(record => record.Elevation <= 20M).ToList();
                SetReportRepeatRows(
                    ["|*SPT|", "|*N160_F|", "|*SPT_KOT|", "|*CRRM|", "|*SIGMA_E|", "|*SIGMA|", "|*RD|", "|*TO|", "|*TO_DEPREM|", "|*SIVILASMA|", "|*DURUM|", "|*ZEMIN_CINSI|", "|*YASS_VAR|", "|*PI|", "|*INFO|"],
                    sptReportRows.Select((record, index) => ReportCells(
                        ("|*SPT|", $"SPT-{index + 1}"),
                        ("|*N160_F|", InvariantNumberString(record.N160F, 0)),
                        ("|*SPT_KOT|", FormatElevation(record.Elevation)),
                        ("|*CRRM|", InvariantNumberString(record.Crr, 2)),
                        ("|*SIGMA_E|", FormatReportDecimal(record.EffectiveStress)),
                        ("|*SIGMA|", FormatReportDecimal(record.TotalStress)),
                        ("|*RD|", InvariantNumberString(record.Rd, 2)),
                        ("|*TO|", FormatReportDecimal(record.NaturalPeriod)),
                        ("|*TO_DEPREM|", FormatReportDecimal(record.EarthquakePeriod)),
                        ("|*SIVILASMA|", InvariantNumberString(record.LiquefactionResistance, 3)),
                        ("|*DURUM|", record.Result),
                        ("|*ZEMIN_CINSI|", string.IsNullOrWhiteSpace(record.SoilType) ? "" : record.SoilType),
                        ("|*YASS_VAR|", string.IsNullOrWhiteSpace(record.SoilType) && record.Result == "Sıvılaşma yok" ? "YOK" : "VAR"),
                        ("|*PI|", string.IsNullOrWhiteSpace(record.PlasticityIndex) ? "" : record.PlasticityIndex.Replace(".", string.Empty)),
                        ("|*INFO|", record.Info))).ToList());

                // Post-liquefaction settlement, only for records whose recomputed result is
                // exactly "Sıvılaşma riski". The index into the filtered list is kept, so the
                // SPT-n label matches the liquefaction table.
                var ssOtrRows = new List<Dictionary<string, string>>();
                for (var index = 0; index < sptReportRows.Count; index++)
                {
                    var record = sptReportRows[index];
                    // The depth calculation is run again for each record to get the stress, CSR
                    // and corrected blow count terms that the stored row does not carry.
                    var calculation = CalculateSptAtDepth(record.Elevation, record.N, record.Refusal);
                    if (calculation.Result != "Sıvılaşma riski")
                        continue;

                    // The representative thickness is worked out from the neighbouring records in
                    // the same filtered list, so it depends on which records fall at or above
                    // elevation 20.
                    var thickness = CalculateRepresentativeSptThickness(sptReportRows.Select(row => row.Record).ToList(), index);
                    // The cyclic stress ratio is τ / σ′ / Cm, and it falls back to 0 when either
                    // divisor is not positive.
                    var tauCsr = calculation.EffectiveStress > 0M && calculation.Cm > 0M
                        ? calculation.TauEarthquake / calculation.EffectiveStress / calculation.Cm
                        : 0M;
                    var volumetricStrainPercent = AnalysisMath.EstimateTokimatsuSeedVolumetricStrain(calculation.N1_60, tauCsr);
                    // Thickness times strain in percent: with thickness in metres the result is in
                    // centimetres. For example, 2 m × 1.5 % = 0.03 m = 3 cm.
                    var settlementCm = thickness * volumetricStrainPercent;
                    ssOtrRows.Add(ReportCells(
                        ("|*ssOtr1|", $"SPT-{index + 1}"),
                        ("|*ssOtr2|", FormatElevation(record.Elevation)),
                        ("|*ssOtr3|", FormatReportDecimal(thickness)),
                        ("|*ssOtr4|", FormatReportDecimal(calculation.N1_60)),
                        ("|*ssOtr5|", FormatReportDecimal(calculation.N1_60F)),
                        ("|*ssOtr6|", FormatReportDecimal(tauCsr)),
                        ("|*ssOtr7|", FormatReportDecimal(calculation.TotalStress)),
                        ("|*ssOtr8|", FormatReportDecimal(calculation.EffectiveStress)),
                        ("|*ssOtr9|", FormatReportDecimal(calculation.Rd)),
                        ("|*ssOtr10|", FormatReportDecimal(volumetricStrainPercent)),
                        ("|*ssOtr11|", FormatReportDecimal(settlementCm))));
                }

                SetReportRepeatRows(
                    ["|*ssOtr1|", "|*ssOtr2|", "|*ssOtr3|", "|*ssOtr4|", "|*ssOtr5|", "|*ssOtr6|", "|*ssOtr7|", "|*ssOtr8|", "|*ssOtr9|", "|*ssOtr10|", "|*ssOtr11|"],
                    ssOtrRows);

                // Repeats the pressuremeter profile choice from the summary, with a null guard on
                // the pressuremeter result. The same profile is found, so the point table agrees
                // with the EM and PLN statistics.
                var pmtData = project.Pressuremeter ?? new PressuremeterResult();
                var pmtTestPoints = (pmtData.Profiles.FirstOrDefault(profile => profile.BoreholeName == borehole.Name)
                    ?? pmtData.Profiles.FirstOrDefault())
                    ?.TestPoints
                    ?? pmtData.TestPoints
                    ?? new List<PressuremeterTestPoint>();
                SetReportRepeatRows(
                    ["|*pno|", "|*ph|", "|*pem|", "|*ppln|", "|*ppl|"],
                    pmtTestPoints
                        .OrderBy(item => item.Depth)
                        .Select((point, index) => ReportCells(
                            ("|*pno|", string.IsNullOrWhiteSpace(point.Name) ? $"PMT-{index + 1}" : point.Name),
                            ("|*ph|", FormatElevation(point.Depth)),
                            ("|*pem|", FormatReportDecimal(point.Em)),
                            ("|*ppln|", FormatReportDecimal(point.Pln)),
                            ("|*ppl|", FormatReportDecimal(point.Pl))))
                        .ToList());

                // Foundation type text is trimmed and compared exactly, and only the three listed
                // types count as point foundations.
                var foundationType = (project.Building.FoundationType ?? string.Empty).Trim();
                var isPoint = foundationType == "Tekil" || foundationType == "Sürekli" || foundationType == "Dairesel Tekil";
                // Gross pressure is used when it is positive. Otherwise point foundations get 0
                // and the others get the non-negative average building pressure.
                var rawPressure = project.Settlement.GrossPressure > 0M ? project.Settlement.GrossPressure : (isPoint ? 0M : Math.Max(0M, project.Building.AveragePressure));
                // Vertical stress at the foundation depth, scaled by Birim.Gm to the same scale as
                // the pressures. A positive net pressure is used as given; otherwise gross minus
                // overburden, never below 0.
                var overburden = CalculateVerticalStresses(settlementFoundationDepth).Total * Birim.Gm;
                var effectivePressure = project.Settlement.NetPressure > 0M ? project.Settlement.NetPressure : Math.Max(0M, rawPressure - overburden);
                var geometry = GetReportFoundationGeometry(project);
                // Width is kept at least 0.01 so the stress spread never gets a zero width, and
                // length is raised to at least the width, so L ≥ B always holds.
                var width = Math.Max(0.01M, geometry.B);
                var length = Math.Max(width, geometry.L);
                var method = project.Settings.ConsolidationStressMethod;
                var settlementPointRows = new List<Dictionary<string, string>>();
                // The consolidation depth limit applies only when it is positive. Otherwise
                // decimal.MaxValue leaves each layer's own bottom as the limit. This block does
                // not use the 30 window used above.
                var raporEtkinSinir = project.Settlement.ConsolidationDepthLimit > 0M
                    ? project.Settlement.ConsolidationDepthLimit
                    : decimal.MaxValue;
                // Only consolidation layers with positive mv are included, clipped between the
                // foundation depth and the depth limit.
                foreach (var layer in consolidationLayerData.Where(item => SoilLayerRules.SupportsConsolidation(item.SoilCode) && item.VolumetricCompressibility > 0M))
                {
                    var top = Math.Max(settlementFoundationDepth, layer.TopElevation);
                    var bottom = Math.Min(layer.BottomElevation, raporEtkinSinir);
                    var thickness = Math.Max(0M, bottom - top);
                    if (thickness <= 0M) continue;
                    var midpoint = (top + bottom) / 2M;
                    var midStrength = CalculateVerticalStresses(midpoint);
                    // The stress increase is taken at the layer midpoint, measured from the
                    // foundation level, using the chosen stress method.
                    var increase = CalculateStressIncrease(effectivePressure, width, length, geometry.Area, project.Building.FoundationType, midpoint - settlementFoundationDepth, method);
                    // Settlement is H × mv × Δσ / 10, and the report shows it multiplied by 100.
                    var immediateSettlement = thickness * layer.VolumetricCompressibility * increase / 10M;
                    settlementPointRows.Add(ReportCells(
                        ("|*kns1|", GetReportLayerNo(layer)),
                        ("|*kns2|", layer.SoilCode),
                        ("|*kns6|", FormatReportDecimal(thickness)),
                        ("|*kns7|", FormatReportDecimal(midStrength.Total * Birim.Gm)),
                        ("|*kns10|", FormatReportDecimal(midpoint)),
                        ("|*kns9|", FormatReportDecimal(increase)),
                        ("|*kns11|", FormatReportDecimal(layer.VolumetricCompressibility)),
                        ("|*kns12|", FormatReportDecimal(immediateSettlement * 100M))));
                }

                SetReportRepeatRows(["|*kns1|", "|*kns2|", "|*kns6|", "|*kns7|", "|*kns10|", "|*kns9|", "|*kns11|", "|*kns12|"], settlementPointRows);

                // Compression parameter table for every consolidation layer. Accepted lab Cc and
                // Cr are used when they exist, otherwise the fallback correlation.
                SetReportRepeatRows(
                    ["|*cccr1|", "|*cccr2|", "|*cccr3|", "|*cccr4|", "|*cccr5|", "|*cccr6|", "|*cccr7|", "|*cccr8|", "|*cccr9|", "|*cccr10|"],
                    consolidationLayerData.Select(layer =>
                    {
                        var plasticityIndex = ParsePlasticityIndex(layer.PlasticityIndex);
                        // Dry unit weight when γ and a positive w are both known. Otherwise the
                        // bulk γ, or 18 when it is missing, but never below 1. The kPa column
                        // multiplies it by 9.81.
                        var gammaWSis = layer.UnitWeight.HasValue && layer.MoistureContent > 0M
                            ? layer.UnitWeight.Value / (1M + (layer.MoistureContent / 100M))
                            : Math.Max(1M, layer.UnitWeight ?? 18M);
                        var gammaWSiskpa = gammaWSis * 9.81M;
                        var useLaboratoryCompression = HasAcceptedLaboratoryCompression(layer);
                        var fallback = CalculateConsolidationFallbackCompressionParameters(
                            layer.SoilCode,
                            plasticityIndex,
                            ReportLayerAverageSpt(project, borehole, layer),
                            layer.MoistureContent);
                        var cc = useLaboratoryCompression ? layer.CompressionIndex : fallback.CompressionIndex;
                        var cr = useLaboratoryCompression ? layer.RecompressionIndex : fallback.RecompressionIndex;
                        // A stored positive void ratio wins. Otherwise e₀ is the largest of Cc,
                        // Cr, 0.6 and 2·Cc + 0.4. For example, Cc 0.3 and Cr 0.05 give max(0.3,
                        // 0.6, 1.0) = 1.0.
                        var e0 = layer.VoidRatio > 0M
                            ? layer.VoidRatio
                            : Math.Max(Math.Max(Math.Max(cc, cr), 0.6M), (cc * 2M) + 0.4M);
                        return ReportCells(
                            ("|*cccr1|", GetReportLayerNo(layer)),
                            ("|*cccr2|", layer.SoilCode),
                            ("|*cccr3|", FormatReportDecimal(plasticityIndex)),
                            ("|*cccr4|", FormatReportDecimal(ReportLayerAverageSpt(project, borehole, layer))),
                            ("|*cccr5|", FormatReportDecimal(layer.MoistureContent)),
                            ("|*cccr6|", FormatReportDecimal(cc)),
                            ("|*cccr7|", FormatReportDecimal(cr)),
                            ("|*cccr8|", FormatReportDecimal(e0)),
                            ("|*cccr9|", FormatReportDecimal(gammaWSiskpa)),
                            ("|*cccr10|", FormatReportDecimal(gammaWSis)));
                    }).ToList());

                var consolidationDetailRows = new List<Dictionary<string, string>>();
                // Detailed settlement by sublayers for consolidation layers that extend below the
                // foundation depth. It uses the layer's stored Cc, Cr and e₀ directly, not the
                // fallback values shown in the table above.
                foreach (var layer in consolidationLayerData.Where(item => item.BottomElevation > settlementFoundationDepth))
                {
                    var top = Math.Max(settlementFoundationDepth, layer.TopElevation);
                    var bottom = Math.Min(layer.BottomElevation, raporEtkinSinir);
                    var subLayerNo = 1;
                    // Cuts the layer into slices of at most 0.50. The tolerance stops a near-zero
                    // sliver from becoming its own row. For example, 2.0 to 3.2 gives 2.0–2.5,
                    // 2.5–3.0 and 3.0–3.2. When the depth limit lies above the top, no slices are
                    // made.
                    for (var subTop = top; subTop < bottom - 0.000001M;)
                    {
                        var subBottom = Math.Min(bottom, subTop + 0.50M);
                        var subThickness = subBottom - subTop;
                        var subMidpoint = (subTop + subBottom) / 2M;
                        var initialStress = CalculateVerticalStresses(subMidpoint).Total * Birim.Gm;
                        var stressIncrease = CalculateStressIncrease(effectivePressure, width, length, geometry.Area, project.Building.FoundationType, subMidpoint - settlementFoundationDepth, method);
                        var finalStress = initialStress + stressIncrease;
                        // The layer's preconsolidation pressure is divided by Birim.Gm before
                        // being passed to the calculation alongside the initial and final
                        // stresses.
                        var preconsolidation = layer.PreconsolidationPressure / Birim.Gm;
                        var (subSettlement, stateText) = CalculateCompressionIndexSettlement(subThickness, initialStress, finalStress, preconsolidation, layer.CompressionIndex, layer.RecompressionIndex, layer.VoidRatio);
                        // Slice labels join the layer number and a running count, such as "3.1"
                        // and "3.2", and the count restarts for each layer.
                        consolidationDetailRows.Add(ReportCells(
                            ("|*cccrS1|", $"{GetReportLayerNo(layer)}.{subLayerNo++}"),
                            ("|*cccrS2|", FormatElevation(subTop)),
                            ("|*cccrS3|", FormatElevation(subBottom)),
                            ("|*cccrS4|", FormatReportDecimal(subThickness)),
                            ("|*cccrS5|", FormatReportDecimal(Math.Max(0M, subMidpoint - settlementFoundationDepth))),
                            ("|*cccrS6|", FormatReportDecimal(initialStress)),
                            ("|*cccrS7|", FormatReportDecimal(stressIncrease)),
                            ("|*cccrS8|", FormatReportDecimal(finalStress)),
                            ("|*cccrS9|", FormatPressure(layer.PreconsolidationPressure)),
                            ("|*cccrS10|", stateText),
                            ("|*cccrS11|", FormatReportDecimal(subSettlement))));
                        // Advancing from the previous bottom keeps the slices contiguous, so their
                        // thicknesses add up to the clipped layer thickness.
                        subTop = subBottom;
                    }
                }

                SetReportRepeatRows(
                    ["|*cccrS1|", "|*cccrS2|", "|*cccrS3|", "|*cccrS4|", "|*cccrS5|", "|*cccrS6|", "|*cccrS7|", "|*cccrS8|", "|*cccrS9|", "|*cccrS10|", "|*cccrS11|"],
                    consolidationDetailRows);

                var swellingRows = new List<Dictionary<string, string>>();
                var swellingSummaryRows = new List<Dictionary<string, string>>();
                // Two rows per consolidation layer: swelling details and a class summary, both
                // from the same swelling calculation of PI and clay content.
                foreach (var layer in consolidationLayerData)
                {
                    // The liquid limit is read with the same parser as the plasticity index.
                    var ll = ParsePlasticityIndex(layer.LiquidLimit);
                    var pi = ParsePlasticityIndex(layer.PlasticityIndex);
                    var clayPercent = layer.ClayContent;
                    var swelling = AnalysisMath.CalculateSwelling(pi, clayPercent);
                    var activityValue = swelling.Activity;
                    var swellPercent = swelling.SwellingPercent;
                    var activityClass = swelling.ActivityClass;
                    var swellClass = swelling.SwellingClass;
                    // The deformation risk is "Yüksek" when LL > 60 or PI > 35, then "Orta" when
                    // LL ≥ 50 or PI ≥ 25, otherwise "Düşük". For example, LL 55 and PI 20 give
                    // "Orta".
                    var deformationRisk = ll > 60M || pi > 35M
                        ? "Yüksek"
                        : ll >= 50M || pi >= 25M
                            ? "Orta"
                            : "Düşük";

                    swellingRows.Add(ReportCells(
                        ("|*sism1|", GetReportLayerNo(layer)),
                        ("|*sism2|", layer.SoilCode),
                        ("|*sism3|", !swelling.Evaluated ? "Değerlendirilmedi (kil yüzdesi girilmedi)" : activityValue > 0M || swellPercent > 0M ? "Şişme Potansiyeli Mevcut" : "Şişme Potansiyeli Yok"),
                        ("|*sism6|", FormatReportDecimal(layer.BottomElevation - layer.TopElevation)),
                        ("|*sism7|", string.IsNullOrWhiteSpace(layer.LiquidLimit) ? "—" : layer.LiquidLimit),
                        ("|*sism8|", string.IsNullOrWhiteSpace(layer.PlasticityIndex) ? "—" : layer.PlasticityIndex),
                        ("|*sism9|", swelling.Evaluated ? FormatReportDecimal(clayPercent) : "—"),
                        ("|*sism10|", swelling.Evaluated ? FormatReportDecimal(activityValue) : "—"),
                        ("|*sism11|", swelling.Evaluated ? FormatReportDecimal(swellPercent) : "—")
                    ));

                    swellingSummaryRows.Add(ReportCells(
                        ("|*sisSonuc1|", GetReportLayerNo(layer)),
                        ("|*sisSonuc2|", layer.SoilCode),
                        ("|*sisSonuc3|", activityClass),
                        ("|*sisSonuc4|", swellClass),
                        ("|*sisSonuc5|", deformationRisk)
                    ));
                }

                SetReportRepeatRows(["|*sism1|", "|*sism2|", "|*sism3|", "|*sism6|", "|*sism7|", "|*sism8|", "|*sism9|", "|*sism10|", "|*sism11|"], swellingRows);
                SetReportRepeatRows(["|*sisSonuc1|", "|*sisSonuc2|", "|*sisSonuc3|", "|*sisSonuc4|", "|*sisSonuc5|"], swellingSummaryRows);

                // One row per basement wall point, with the static and dynamic soil, water and
                // combined pressures taken as the snapshot computed them.
                var basementReport = BuildBasementReportSnapshot(project, borehole);
                SetReportRepeatRows(
                    ["|*Kot|", "|*Statik Basınç|", "|*P su|", "|*Bileşke Statik Basınç|", "|*Δp|", "|*Δp su|", "|*Bileşke Dinamik Basınç|"],
                    basementReport.Points.Select(point => ReportCells(
                        ("|*Kot|", FormatElevation(point.Depth)),
                        ("|*Statik Basınç|", FormatReportDecimal(point.StaticSoil)),
                        ("|*P su|", FormatReportDecimal(point.StaticWater)),
                        ("|*Bileşke Statik Basınç|", FormatReportDecimal(point.StaticCombined)),
                        ("|*Δp|", FormatReportDecimal(point.DynamicSoil)),
                        ("|*Δp su|", FormatReportDecimal(point.DynamicWater)),
                        ("|*Bileşke Dinamik Basınç|", FormatReportDecimal(point.DynamicCombined)))).ToList());

                // A missing AFAD section becomes default settings, so each level is either its
                // stored parameters or defaults.
                var afadSettings = project.Report.Afad ?? new AfadReportSettings();
                var afadHasAnyReported = afadSettings.ReportDd1 || afadSettings.ReportDd2 || afadSettings.ReportDd3 || afadSettings.ReportDd4;
                var ddRowsA = new List<Dictionary<string, string>>();
                var ddRowsB = new List<Dictionary<string, string>>();

                // Adds matching rows to both AFAD tables only when the level is included, so the
                // two tables always list the same levels in the same order.
                void AddAfadBlock(string levelName, AfadLevelParameters? parameters, bool included)
                {
                    if (parameters is null) parameters = new AfadLevelParameters();

                    if (included)
                    {
                        ddRowsA.Add(ReportCells(
                            ("|*ddALvl|", levelName),
                            ("|*ddASs|", FormatReportDecimal(parameters.Ss)),
                            ("|*ddAS1|", FormatReportDecimal(parameters.S1)),
                            ("|*ddAFs|", FormatReportDecimal(parameters.Fs)),
                            ("|*ddAF1|", FormatReportDecimal(parameters.F1)),
                            ("|*ddASds|", FormatReportDecimal(parameters.Sds)),
                            ("|*ddASd1|", FormatReportDecimal(parameters.Sd1))));

                        ddRowsB.Add(ReportCells(
                            ("|*ddBLvl|", levelName),
                            ("|*ddBPga|", FormatReportDecimal(parameters.Pga)),
                            ("|*ddBPgv|", FormatReportDecimal(parameters.Pgv)),
                            ("|*ddBTa|", FormatReportDecimal(parameters.Ta)),
                            ("|*ddBTb|", FormatReportDecimal(parameters.Tb)),
                            ("|*ddBTl|", FormatReportDecimal(parameters.Tl))));
                    }
                }

                AddAfadBlock("DD-1", afadSettings.Dd1 ?? new AfadLevelParameters(), afadSettings.ReportDd1);
                // DD-2 is forced in when no level is marked for reporting, and otherwise follows
                // its own flag. With all four flags off, only DD-2 appears.
                AddAfadBlock("DD-2", afadSettings.Dd2 ?? new AfadLevelParameters(), afadHasAnyReported ? afadSettings.ReportDd2 : true);
                AddAfadBlock("DD-3", afadSettings.Dd3 ?? new AfadLevelParameters(), afadSettings.ReportDd3);
                AddAfadBlock("DD-4", afadSettings.Dd4 ?? new AfadLevelParameters(), afadSettings.ReportDd4);

                SetReportRepeatRows(
                    ["|*ddALvl|", "|*ddASs|", "|*ddAS1|", "|*ddAFs|", "|*ddAF1|", "|*ddASds|", "|*ddASd1|"],
                    ddRowsA);
                SetReportRepeatRows(
                    ["|*ddBLvl|", "|*ddBPga|", "|*ddBPgv|", "|*ddBTa|", "|*ddBTb|", "|*ddBTl|"],
                    ddRowsB);

                // The whole dictionary is returned only after every table has been registered. The
                // finally block then restores the previous borehole.
                return result;
            }
            finally
            {
                _currentBorehole = previousBorehole;
            }
        }
    }
}
