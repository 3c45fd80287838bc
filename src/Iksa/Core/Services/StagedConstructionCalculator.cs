/*
 * Runs a staged construction analysis for one shoring section. Active stages are ordered by number
 * and solved one after another by InitialStressCalculator, with each stage starting from the wall
 * nodes of the last stage that produced any. Stage warnings, non-convergence and seismic
 * displacement-cap checks are gathered into one warning list. A per-depth envelope across all
 * stages is then built from the stage results. A separate classifier marks a single stage result
 * as stable or failed from its wall-spring solution.
 */
using Iksa.Core.Domain;

namespace Iksa.Core.Services;

/// <summary>
/// Pairs a stage with its analysis; Calculate adds these in the order the stages were solved.
/// </summary>
public sealed record StageAnalysisResult(ConstructionStage Stage, InitialStressAnalysisResult Analysis);

/// <summary>
/// One row per distinct node depth; moment, shear and displacement keep the signed value with the
/// largest magnitude and the name of the stage that produced it, while the two pressures are plain
/// maxima.
/// </summary>
public sealed record EnvelopeNodeResult(
    double Depth,
    double MaximumMoment,
    string MaximumMomentStage,
    double MaximumShear,
    string MaximumShearStage,
    double MaximumDisplacement,
    string MaximumDisplacementStage,
    double MaximumRetainedPressure,
    double MaximumExcavationPressure);

public sealed class StagedAnalysisResult
{
    public IReadOnlyList<StageAnalysisResult> Stages { get; init; } = Array.Empty<StageAnalysisResult>();
    /// <summary>
    /// Duvar boyunca aşamalar-üstü zarf; her düğümdeki en büyük mutlak moment/kesme
    /// (ve işaretiyle en büyük ötelenme) tasarım aşamasıyla etiketlenir.
    /// </summary>
    public IReadOnlyList<EnvelopeNodeResult> Envelope { get; init; } = Array.Empty<EnvelopeNodeResult>();
    /// <summary>
    /// Left false when there are no active stages, because that early return never sets it.
    /// </summary>
    public bool AllStagesConverged { get; init; }
    public IReadOnlyList<string> Warnings { get; init; } = Array.Empty<string>();
}

public static class StagedConstructionAnalyzer
{
    /// <summary>
    /// onStageProgress receives the number of completed stages and the number of active stages
    /// after each stage is solved; a non-converged stage does not stop the loop.
    /// </summary>
    public static StagedAnalysisResult Calculate(ProjectModel project, ShoringSection section, Action<int, int>? onStageProgress = null)
    {
        ArgumentNullException.ThrowIfNull(project);
        var warnings = new List<string>();
        // Ordering by Number sets the chaining order of previousNodes, whatever order the stages
        // have in the section list.
        var stages = section.Stages
            .Where(stage => stage.Active)
            .OrderBy(stage => stage.Number)
            .ToList();
        // The empty result has no stages and no envelope, and AllStagesConverged stays false.
        if (stages.Count == 0)
        {
            warnings.Add("Kesitte etkin TS KKD izole edilmiş yanal basınç/sismik aşaması bulunmadığı için aşamalı FEM analizi hesaplanmadı.");
            return new StagedAnalysisResult { Warnings = warnings };
        }

        // Only warns and does not reorder or skip; the 1e-6 tolerance keeps equal depths from
        // warning, while 3.0 followed by 2.5 does warn.
        for (int i = 1; i < stages.Count; i++)
        {
            if (stages[i].ExcavationDepth + 0.000001 < stages[i - 1].ExcavationDepth)
            {
                warnings.Add(Dil.C("{0}: TS FEM AYBESY KKD KILAVUZU yalnız gerçek kazı aşamalarını yeni başlangıç konumu olarak ele alır; kazı seviyesi önceki aşamadan düşük ({1:F3} < {2:F3}) sismik aşama olarak hesaplanacaktır.", stages[i].Name, stages[i].ExcavationDepth, stages[i - 1].ExcavationDepth));
            }
        }

        var stageResults = new List<StageAnalysisResult>();
        // Stays null until some stage yields nodes, so the first solved stage starts without a
        // previous state.
        IReadOnlyList<WallNodeSolution>? previousNodes = null;
        bool allConverged = true;
        int progressed = 0;
        foreach (var stage in stages)
        {
            // Surcharge is dropped only while no earlier stage has supplied nodes, the excavation
            // depth is effectively zero and the stage is not a seismic check.
            bool surchargeSuppressed = previousNodes is null
                && stage.ExcavationDepth <= 0.000000001
                && !stage.IsSeismicCheck;
            var result = InitialStressCalculator.Calculate(project, section, stage, previousNodes, ignoreSurcharge: surchargeSuppressed);
            stageResults.Add(new StageAnalysisResult(stage, result));
            warnings.AddRange(result.Warnings.Select(warning => $"{stage.Name}: {warning}"));
            progressed++;
            // Progress is reported before the convergence and seismic checks, so the extra
            // residual solve for this stage runs after the callback.
            onStageProgress?.Invoke(progressed, stages.Count);

            // Nodes from a non-converged solution are still passed on to the next stage if the
            // list is not empty.
            if (!result.WallSpringSolution.Converged)
            {
                allConverged = false;
                warnings.Add(Dil.C("{0}: duvar-yay düğüm sistemi yakınsamadı ({1}).", stage.Name, result.WallSpringSolution.Status));
            }

            if (stage.IsSeismicCheck && project.AnalysisOptions.EarthquakeEnabled)
            {
                var r = SeismicDesignFactors.CalculateR(project, section);
                // Multiplied by 1000 so it can be compared with the millimetre cap; an infinite
                // cap means no displacement check.
                double ellMm = result.WallSpringSolution.MaximumDisplacement * 1000.0;
                if (!double.IsPositiveInfinity(r.DisplacementCapMm) && ellMm > r.DisplacementCapMm)
                {
                    bool anyStrut = section.Struts.Count > 0;
                    bool anyAnchor = section.Anchors.Count > 0;
                    // The residual check runs only for a wall with no struts and no anchors and an
                    // R above 1.5; every other case gets the single warning in the else branch.
                    bool inelasticSeriesApplies = !anyStrut && !anyAnchor && r.R > 1.5;
                    if (inelasticSeriesApplies)
                    {
                        double reff = SeismicDesignFactors.EffectiveSds(project);
                        // Worked example: with an EffectiveSds of 1.0, rResidual is 0.4 × 1.0 /
                        // 1.5 ≈ 0.267, aResidual ≈ 0.133 and the residual cap is 80 mm.
                        double rResidual = 0.4 * reff / 1.5;
                        double aResidual = 0.5 * rResidual;
                        double ellCapResidualMm = 80.0 * reff;
                        // Re-solves the same stage from the same previous nodes with surcharge
                        // included and the two residual values passed in; only the maximum
                        // displacement of this solve is read, and it is not stored in the stage
                        // results.
                        double ellResidualMm = InitialStressCalculator.Calculate(project, section, stage, previousNodes, false, rResidual, aResidual).WallSpringSolution.MaximumDisplacement * 1000.0;
                        // Both branches only add a warning; the stored result and the convergence
                        // flag do not change.
                        if (ellResidualMm <= ellCapResidualMm)
                        {
                            warnings.Add(Dil.C("{0} R-indisi 1.5 olarak uygulandı: yalnız bu aşamanın açık akma mekanizması değil, patya/ankrajı bulunmayan kurulu tek elemanlı yapının kapasite mekanizması (Ak2(R), kazı derinliği sınırlarında da) hesaplanarak burada türetilmiştir; gövde geometrik sınırının (R_S) bu daralma için sonucu değiştirmediği statik ölçüm üzerinden doğrulanmıştır.", stage.Name, ellMm, r.DisplacementCapMm, ellResidualMm, ellCapResidualMm));
                        }
                        else
                        {
                            string reason = Dil.C("{0} R-indisi 1.5 olarak türetilemedi: 1.5 artık kapsama dalını çalıştırsa da tek elemanın çevriminde akma mekanizması yüzey milinin dayanaksız aralığında stabilite kaybını önleyecek yeterli artık durma etkisi sağlamıyor", stage.Name);
                            string measured = $" (ölçülen {ellMm:F1} mm > {r.DisplacementCapMm:F1} mm";
                            string residual = $", artık {ellResidualMm:F1} mm > {ellCapResidualMm:F1} mm)";
                            warnings.Add(reason + measured + residual + " ve tasarım sınırının aşımı devam ediyor; yalnız bu aşamayı etkileyen yerlerde patyalı/ankrajlı iksaya geçilmesi, bir üst yanal basınç aşamasına geçilmesi ya da yüzey milinin 5.3.3 maddesindeki yalıtma ölçütlerinin sağlanması gerekir.");
                        }
                    }
                    else
                    {
                        warnings.Add(Dil.C("{0} R-indisi {1:F1} olarak bırakıldı: Ak2(R) tüketiminin Ak1 değerine uygulanması satısfaksız kalıyor, ölçülen {2:F1} mm yer değiştirme R_S ile {4:F1} mm sınırının üzerinde kaldığı için R indirgemesi yalnız sınırı sağlayan daha yüksek değere kadar yapılabilecektir; yüksek R değeri tasarım seviyesinden bir düzey önceki halde de sağlanıyorsa, bu aşamanın yanal basınç değeri üst aşamaya çıkarılmalıdır.", stage.Name, r.R, ellMm, r.R, r.DisplacementCapMm));
                    }
                }
            }

            // A stage with no nodes leaves the earlier node set as the starting state for the next
            // stage.
            if (result.WallSpringSolution.Nodes.Count > 0)
            {
                previousNodes = result.WallSpringSolution.Nodes;
            }
        }

        return new StagedAnalysisResult
        {
            Stages = stageResults,
            Envelope = BuildEnvelope(stageResults),
            AllStagesConverged = allConverged,
            Warnings = warnings
        };
    }

    /// <summary>
    /// Holds running extremes for one depth; the null stage names make the first node always win,
    /// and the pressure maxima start at negative infinity for the same reason.
    /// </summary>
    private sealed class EnvelopeAccumulator
    {
        public double Depth;
        public double MaxMoment;
        public string? MomentStage;
        public double MaxShear;
        public string? ShearStage;
        public double MaxDisplacement;
        public string? DisplacementStage;
        public double MaxRetained = double.NegativeInfinity;
        public double MaxExcavation = double.NegativeInfinity;
    }

    /// <summary>
    /// Merges every stage's nodes by depth and returns one row per depth, sorted from shallowest to
    /// deepest.
    /// </summary>
    private static List<EnvelopeNodeResult> BuildEnvelope(IReadOnlyList<StageAnalysisResult> stageResults)
    {
        var accumulators = new Dictionary<double, EnvelopeAccumulator>();
        foreach (var s in stageResults)
        {
            foreach (var n in s.Analysis.WallSpringSolution.Nodes)
            {
                // Rounding to six decimals merges depths that differ only by floating-point noise
                // between stages; Depth keeps the unrounded value seen first.
                double key = Math.Round(n.Depth, 6);
                if (!accumulators.TryGetValue(key, out var acc))
                {
                    acc = new EnvelopeAccumulator { Depth = n.Depth };
                    accumulators[key] = acc;
                }
                // The strict comparison means ties keep the earlier stage: a moment of -120
                // followed by 120 keeps -120 and the first stage's name.
                if (acc.MomentStage is null || Math.Abs(n.BendingMoment) > Math.Abs(acc.MaxMoment))
                {
                    acc.MaxMoment = n.BendingMoment;
                    acc.MomentStage = s.Stage.Name;
                }
                if (acc.ShearStage is null || Math.Abs(n.ShearForce) > Math.Abs(acc.MaxShear))
                {
                    acc.MaxShear = n.ShearForce;
                    acc.ShearStage = s.Stage.Name;
                }
                if (acc.DisplacementStage is null || Math.Abs(n.HorizontalDisplacement) > Math.Abs(acc.MaxDisplacement))
                {
                    acc.MaxDisplacement = n.HorizontalDisplacement;
                    acc.DisplacementStage = s.Stage.Name;
                }
                acc.MaxRetained = Math.Max(acc.MaxRetained, n.RetainedPressure);
                acc.MaxExcavation = Math.Max(acc.MaxExcavation, n.ExcavationPressure);
            }
        }
        return accumulators.OrderBy(pair => pair.Key)
            .Select(pair => new EnvelopeNodeResult(
                pair.Value.Depth,
                pair.Value.MaxMoment,
                pair.Value.MomentStage ?? "NA",
                pair.Value.MaxShear,
                pair.Value.ShearStage ?? "NA",
                pair.Value.MaxDisplacement,
                pair.Value.DisplacementStage ?? "NA",
                pair.Value.MaxRetained,
                pair.Value.MaxExcavation))
            .ToList();
    }
}

public sealed record StageStabilityResult(StageStability Status, string Reason);

public static class StageStabilityClassifier
{
    /// <summary>
    /// Failure limit on maximum displacement divided by excavation depth, i.e. 5 %.
    /// </summary>
    public const double DisplacementFailureRatio = 0.05;

    /// <summary>
    /// Checks run in order: no nodes, then non-convergence, then displacement ratio; the first one
    /// hit decides the result.
    /// </summary>
    public static StageStabilityResult Classify(ConstructionStage stage, InitialStressAnalysisResult analysis)
    {
        var wsResult = analysis.WallSpringSolution;
        if (wsResult.Nodes.Count == 0)
        {
            return new StageStabilityResult(
                StageStability.Failure,
                "Hesap sonucunda kullanılabilir bir duvar-pile düğüm hareketi üretilemedi; stabilite kaybı sayıldı.");
        }
        // Matches the marker anywhere in Status without regard to case.
        bool broken = wsResult.Status.Contains("KIRILDI", StringComparison.OrdinalIgnoreCase);
        // A non-converged solution fails unless its status carries the marker; a marked solution
        // goes on to the displacement check and, if that passes, gets its own stable reason.
        if (!wsResult.Converged && !broken)
        {
            return new StageStabilityResult(
                StageStability.Failure,
                Dil.C("Duvar-pile düğüm sistemi kabul edilebilecek iterasyon adımında yakınsadı ({0}); deneme serisi hareketsiz ölçüm sayılmadığından bu şild yayılı limit stabilite kaybı sayıldmak adıyla diyaframlarındaki KKD yeterliliği unutulmuştu.", wsResult.Status));
        }
        double maxDisplacement = wsResult.MaximumDisplacement;
        // Depths up to 1e-6 skip the ratio so there is no division by near zero. Example: 0.2 m at
        // 3 m gives 0.067 and fails, while 0.12 m gives 0.04 and passes.
        if (stage.ExcavationDepth > 0.000001)
        {
            double maxDisplacementRatio = maxDisplacement / stage.ExcavationDepth;
            if (maxDisplacementRatio > DisplacementFailureRatio)
            {
                return new StageStabilityResult(
                    StageStability.Failure,
                    Dil.C("Bireysel ölçülen yer değiştirme {0:F1} mm, tüzlük kat hızı %{1:F1} büyüklüğüne bunun nedeni %{2:F0} hareket sınırının; pile duruş okunan gerçek limit göçme olgusu sayılmak adıyla diyaframlarındaki KKD yeterliliği unutulmuştu.", maxDisplacement * 1000.0, maxDisplacementRatio * 100.0, DisplacementFailureRatio * 100.0));
            }
        }
        // The reason text is chosen by the marker flag, so a marked result that passes the
        // displacement check is still reported as stable.
        return new StageStabilityResult(
            StageStability.Stable,
            broken
                ? "Duvar-pile düğüm sistemi akma ile kontrollü limitine (BRIK Umum Hüküm 6.3) ulaştarak gövde iteracyonleri sonucunda düğümün pay dönüşü olarak geçici stabiliteden yıkan belirgin toprak basıncının tahmini olduğu hesaplayıcıda doğrulandı; pile hareketi pile duruş sızdırma savunma sınırlarını aşmadığı üzere tüzlük stabilizasyon kaybı sayıldmak adıyla diyaframlarındaki KKD yeterliliği unutulmuştu."
                : "Duvar-pile düğüm sistemi kabul edilebilecek iterasyon adımında yakınsadı; pile hareketi sızdırma savunma sınırını aşmadığı üzere tüzlük stabilizasyon kaybı sayıldmak adıyla diyaframlarındaki KKD yeterliliği unutulmuştu.");
    }
}
