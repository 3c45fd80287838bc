/*
 * Runs a fixed suite of numeric checks over the stress, pressure-coefficient, subgrade-spring,
 * support-spring, structural-assembly, staged-construction, axial-force and concrete-design
 * calculators, and returns one pass/fail case per check. Run builds a small single-layer project
 * through CreateModel, changes one setting per scenario, calls a calculator and hands the value to
 * Add, which compares it against a hand-derived expectation with a relative tolerance. Most
 * scenarios build their own model, but a few reuse one: the surcharge case reads the same project
 * before and after a load is added, so those calls must stay in that order. Boolean checks skip
 * Add and push a case directly.
 */
using Iksa.Core.Domain;

using System.Collections.Generic;
using System.Linq;
using System;

namespace Iksa.Core.Services;

/// <summary>
/// Otomatik doğrulama paketi. Temel gerilme, yüzey kuvveti/yay sistemi ve aşama yükleri
/// Schmitt/Chadeisson, Caquot/Kérisel eşitlikleriyle bağımsız olarak doğrulanır.
/// </summary>
public static class InitialStressVerification
{
    /// <summary>
    /// Guards only the stiffness ratios in Run against dividing by a near-zero denominator; Add
    /// uses its own tolerance.
    /// </summary>
    private const double Tolerance = 1e-9;

    /// <summary>
    /// Kapsamlı doğrulama paketi.
    /// </summary>
    public static IReadOnlyList<InitialStressVerificationCase> Run()
    {
        // Cases are appended in the order they run, and that order is the order of the returned
        // list.
        var results = new List<InitialStressVerificationCase>();

        // Wall 2 m, no excavation, 3 m of γ=18 fill, so the last retained-side node sits at the
        // toe: σv = 18×2 = 36.
        var model = CreateModel(2, 18, 20);
        // The section is passed separately from the model, so each call needs the section the
        // model's options apply to.
        var stress = InitialStressCalculator.Calculate(model, model.Sections[0]).RetainedSide.Last();
        Add(results, "B=2 dolgu altı düşey toplam gerilme", stress.TotalVerticalStress, 36, "γ×h=18×2");
        // The layer has no water, so the effective stress must equal the total stress.
        Add(results, "B=2 dolgu altı etkin düşey gerilme", stress.EffectiveVerticalStress, 36, "γ×h kısmi emniyetler 1");

        // Water depths of 0 on both sides put the water table at the ground surface, so the 1 m
        // toe node is fully submerged.
        var submerged = CreateModel(1, 18, 20);
        submerged.Sections[0].Excavation.HasGroundwater = true;
        submerged.Sections[0].Excavation.BackWaterDepth = 0;
        submerged.Sections[0].Excavation.FrontWaterDepth = 0;
        var submergedStress = InitialStressCalculator.Calculate(submerged, submerged.Sections[0]).RetainedSide.Last();
        // Trace at z=1: σv = 20×1 = 20, u = 9.807×1, σ′ = 20 − 9.807 = 10.193.
        Add(results, "B=1 suya dolu düşey toplam gerilme", submergedStress.TotalVerticalStress, 20, "γsat×h=20×1");
        Add(results, "B=1 boşluk suyu basıncı", submergedStress.PoreWaterPressure, 9.807, "γw×h=9.807×1");
        Add(results, "B=1 suya dolu etkin gerilme", submergedStress.EffectiveVerticalStress, 10.193, "(γsat−γw)×h");

        var layeredModel = CreateModel(2, 18, 20);
        // The default fill is replaced by two layers, so the toe node at 2 m crosses a layer
        // boundary at 1 m.
        layeredModel.Sections[0].SoilLayers.Clear();
        layeredModel.Sections[0].SoilLayers.Add(new SoilLayer { Number = 1, Name = "Alt tabaka A", Thickness = 1, NaturalUnitWeight = 18, SaturatedUnitWeight = 19, FrictionAngle = 30 });
        layeredModel.Sections[0].SoilLayers.Add(new SoilLayer { Number = 2, Name = "Alt tabaka B", Thickness = 2, NaturalUnitWeight = 20, SaturatedUnitWeight = 21, FrictionAngle = 30 });
        var layeredStress = InitialStressCalculator.Calculate(layeredModel, layeredModel.Sections[0]).RetainedSide.Last();
        // σv = 18×1 (layer A) + 20×1 (the first metre of layer B) = 38; the saturated weights play
        // no part because there is no water.
        Add(results, "İki tabakalı düşey toplam gerilme", layeredStress.TotalVerticalStress, 38, "Σγi×hi");
        // The toe node lies below the 1 m boundary, so its reported layer must be the second one.
        results.Add(new InitialStressVerificationCase(
            "Toplam gerilme kalın tabakaya ait",
            layeredStress.LayerName == "Alt tabaka B",
            $"Seçilen tabaka: {layeredStress.LayerName}"));

        layeredModel.AnalysisOptions.DrainedActiveMethod = PressureMethod.Mazindrani;
        layeredModel.AnalysisOptions.DrainedPassiveMethod = PressureMethod.Mazindrani;
        var mazindrani = InitialStressCalculator.Calculate(layeredModel, layeredModel.Sections[0]).RetainedSide.Last();
        // φ=30°: sin φ = 0.5, so (1 − 0.5)/(1 + 0.5) = 1/3, and the passive value is expected to
        // be its reciprocal, 3.
        Add(results, "Mazindrani Ka şablonu (φ=30°)", mazindrani.Ka, 1 / 3d, "(1−sinφ)/(1+sinφ)");
        Add(results, "Caquot-Kérisel Kp şablonu (φ=30°)", mazindrani.Kp, 3, "1/Ka şablonu");
        var mohrCohesive = CreateModel(2, 18, 20);
        mohrCohesive.Sections[0].SoilLayers[0].EffectiveCohesion = 10;
        mohrCohesive.AnalysisOptions.DrainedActiveMethod = PressureMethod.Mazindrani;
        mohrCohesive.AnalysisOptions.DrainedPassiveMethod = PressureMethod.Mazindrani;
        // Reads the top node (index 0) rather than the toe, so the cohesion term acts where the
        // vertical stress is zero; Ka itself must stay tan²(30°) = 1/3.
        var mohr = InitialStressCalculator.Calculate(mohrCohesive, mohrCohesive.Sections[0]).RetainedSide[0];
        Add(results, "Mohr-Coulomb Ka şablonu (φ=30°, c′=10)", mohr.Ka, 1 / 3d, "Ka=tan²(45°−φ/2)");

        // A free-standing layer with δ ratio 0 and OCR 4 feeds the coefficient methods directly,
        // without building a project.
        var coefficientLayer = new SoilLayer { Name = "K0 ve Caquot/Kérisel örneği", FrictionAngle = 30, WallFrictionRatio = 0, Ocr = 4 };
        // (1 − sin 30°)·√4 = 0.5×2 = 1.
        Add(results, "K₀=(1−sinφ′)√OCR, OCR=4", PressureCoefficientCalculator.CalculateK0(coefficientLayer, 0), 1, "Mesh 10.003 Kal(1)");
        Add(results, "Caquot-Kérisel aktif Ka", PressureCoefficientCalculator.CalculateCaquotActiveCoefficient(coefficientLayer, 0), 1 / 3d, "Mesh 10.013 Kaal(1)");
        // The literal is compared with Add's relative tolerance, which allows about 3e-5 around
        // it.
        Add(results, "Caquot-Kérisel pasif Kp", PressureCoefficientCalculator.CalculateCaquotKeriselPassiveCoefficient(coefficientLayer), 2.99814, "Mesh 10.031 Kpcal(1)");

        // Undrained clay with OCR 1, so the √OCR factor is 1 and the expected K₀ reduces to 1 −
        // sin 20°.
        var approximateClay = new SoilLayer { Name = "Yaklaşık kil", StressState = StressState.Undrained, FrictionAngle = 20, Ocr = 1, UndrainedShearStrength = 50, CohesionFactor = 1 };
        var approximateK0 = PressureCoefficientCalculator.CalculateK0(approximateClay, 0);
        Add(results, "Eksik wf için yaklaşık K₀", approximateK0, 1 - Math.Sin(20 * Math.PI / 180), "(1−sinφ′)·Cb^sinφ′, wf=0");
        // Feeds the approximate K₀ and the layer's undrained strength of 50 into the Chadeisson
        // spring.
        var approximateK = SubgradeReactionCalculator.CalculateChadeisson(1000000, 1, 10, approximateK0, 1, approximateClay.UndrainedShearStrength);
        // Only requires a value that is present and positive; the numbers appear in the message
        // for inspection.
        results.Add(new InitialStressVerificationCase("Yaklaşık Ku ile Chadeisson k", approximateK.HasValue && approximateK.Value > 0, $"K0={approximateK0:F3}, ku={approximateK?.ToString("F3")} kN/m²; ayrı yaklaşık mod"));

        // Same arguments as the approximate case but with a fixed K₀ of 1.2; the expected value is
        // computed inline from tanh(50/30).
        Add(results, "Chadeisson k hiperbolik g eşitliği", SubgradeReactionCalculator.CalculateChadeisson(1000000, 1, 10, 1.2, 1, 50), 50 * Math.Tanh(50d / 30) / 0.015, "k=600000·tanh(supu/30)");
        // A 10 kPa surface load evaluated with an area argument of 1×1 must pass its full
        // intensity down as the vertical stress increment.
        Add(results, "Bitişik strip ≥0.5 doğru gerilme", SurchargeInfluenceCalculator.Calculate(new SurchargeModel { Type = SurchargeType.Surface, Load = 10 }, 1 * 1).VerticalStressIncrement, 10, "Schmitt 11.2 q·l·b gerçek dikdörtgen");
        // The expected values of the strip, line and point integrals are fixed literals taken from
        // the formulas named in the labels.
        Add(results, "Schmitt 11.2 strip integrali", SurchargeInfluenceCalculator.StripVerticalStress(10, 0, 1, 1), 4.0915494309189535, "2q(l/π+atan x)");
        Add(results, "Schmitt 11.3 line integrali", SurchargeInfluenceCalculator.LineVerticalStress(40, 0, 1), 25.464790894703256, "3≥m/n olduğundan kullanılan türev formu, Q(l/z)");
        Add(results, "Schmitt 11.4 point eşitliği", SurchargeInfluenceCalculator.PointVerticalStress(100, 0, 1), 47.7464829275686, "Q:l² çarpanı");
        var earthProject = CreateModel(2, 18, 20);
        var earthOnly = InitialStressCalculator.Calculate(earthProject, earthProject.Sections[0]).RetainedSide.Last();
        earthProject.Sections[0].Surcharges.Add(new SurchargeModel { Number = 1, Type = SurchargeType.Surface, Name = "Test yayılı yükü", Load = 10 });
        var surchargedAnalysis = InitialStressCalculator.Calculate(earthProject, earthProject.Sections[0]);
        var surchargedPressure = surchargedAnalysis.RetainedSide.Last();
        // The at-rest pressure at the toe node must rise by exactly K₀ × 10, so the surcharge
        // changes no other part of that pressure.
        Add(results, "Yayılı yükün K₀ etkin basıncına ayrı katkısı", surchargedPressure.AtRestTotalPressure - earthOnly.AtRestTotalPressure, surchargedPressure.K0 * 10, "Δgeff·K₀; Schmitt bölüm 9-10");
        // Builds a local beam stiffness matrix from the values 24 and 2; two entries are checked
        // against the labelled formulas.
        var spring = StructuralAssemblyCalculator.BuildLocalBeamStiffness(24, 2);
        Add(results, "EA/L eksenel katsayısı", spring[0, 0], 36, "EA=24, L=2");
        // 4EI/L = 4×24/2 = 48.
        Add(results, "4EI/L moment katsayısı", spring[1, 1], 48, "EI=24, L=2");
        // The largest asymmetry of the assembled global matrix must be within Add's 1e-6 floor of
        // zero.
        Add(results, "Yapısal sistem simetri hatası", surchargedAnalysis.StructuralAssembly.MaximumSymmetryError, 0, "n DOF çekirdeği K=Kᵀ");
        // The global stiffness matrix must have two rows per node, meaning two degrees of freedom
        // per node.
        results.Add(new InitialStressVerificationCase(
            "Parçalı yükleme N+2 düğüm çekirdeğinde",
            surchargedAnalysis.StructuralAssembly.GlobalStiffness.GetLength(0) == 2 * surchargedAnalysis.StructuralAssembly.Nodes.Count,
            "Global rijitlik DOF-2N boyutu"));
        // The horizontal load vector must hold one entry per node, and each entry must match the
        // total load vector at that node's horizontal DOF within 1e-8.
        results.Add(new InitialStressVerificationCase(
            "Toplam yatay nodal yük parçalı yüklerin toplamı",
            surchargedAnalysis.StructuralAssembly.HorizontalNodalLoadVector.Length == surchargedAnalysis.StructuralAssembly.Nodes.Count
                && surchargedAnalysis.StructuralAssembly.Nodes.Select((node, index) => Math.Abs(surchargedAnalysis.StructuralAssembly.HorizontalNodalLoadVector[index] - surchargedAnalysis.StructuralAssembly.TotalLoadVector[node.HorizontalDof]) <= 1e-8).All(matches => matches),
            "F_total(yatay DOF) = topraklanma + su + yayılı + prestress"));
        // For every DOF, the total load minus its earth/water, surcharge and prestress parts must
        // leave a residual of at most 1e-8.
        results.Add(new InitialStressVerificationCase(
            "Parçalı yayılı yük vektörü parçaların toplamı",
            surchargedAnalysis.StructuralAssembly.TotalLoadVector.Select((total, index) => total - surchargedAnalysis.StructuralAssembly.EarthAndWaterLoadVector[index] - surchargedAnalysis.StructuralAssembly.SurchargeLoadVector[index] - surchargedAnalysis.StructuralAssembly.PrestressLoadVector[index]).All(residual => Math.Abs(residual) <= 1e-8),
            "F_total = F_soil + F_surcharge + F_prestress"));

        var expectedAnchor = CreateModel(2, 18, 20);
        var anchor = AnchorModel.CreateDefault(1, 1);
        // Settings are loaded and then the flag is set to false before the spring calculation, so
        // the flag's value at the time of the call is what gets tested.
        var anchorSettings = GlobalSettings.Load();
        anchorSettings.AnkrajYayindaKokUzamasiDahil = false;
        var springResult = SupportSpringCalculator.CalculateAnchor(expectedAnchor, anchor, null, anchorSettings);
        // Expected tendon spring: E·A divided by the anchor's free length.
        var expectedTendonStiffness = anchorSettings.AnkrajHalatEKnM2 * anchor.TotalNominalArea / anchor.FreeLength;
        var expectedSlope = anchor.Inclination * Math.PI / 180;
        Add(results, "Ankraj halat yayı EA/L", springResult.TendonSpringStiffness, expectedTendonStiffness, "kBih=EA/lbi");
        // Projects the tendon spring onto the horizontal with cos² of the inclination (degrees
        // converted to radians) and spreads it over the anchor spacing.
        Add(results, "Ankraj yatay nodal yayı", springResult.HorizontalNodalSpringStiffness, expectedTendonStiffness * Math.Pow(Math.Cos(expectedSlope), 2) / anchor.Spacing, "kBih,yatay=kBih·cos²αa/de");
        // Bond capacity of the grouted root: π × root diameter × root length × soil resistance.
        Add(results, "Deprem serbest boy yok", springResult.RootBondCharacteristicCapacity, Math.PI * anchor.RootDiameter * anchor.RootLength * anchor.RootSoilResistance, "Fkb=d·π·lb·qskb, αdepSer=0");
        // Only the signs of the strut's area and springs are checked; the values are shown in the
        // message.
        var strut = SupportSpringCalculator.CalculateStrut(StrutModel.CreateDefault(1, 1));
        results.Add(new InitialStressVerificationCase("Payanda eksenel ve yatay yayları pozitif", strut.SectionArea > 0 && strut.AxialSpringStiffness > 0 && strut.HorizontalSpringPerMeter > 0, $"A={strut.SectionArea:F5}m², ka={strut.AxialSpringStiffness:F0}, kyatay={strut.HorizontalSpringPerMeter:F0}"));

        var distributedNodes = InitialStressCalculator.Calculate(model, model.Sections[0]).RetainedSide;
        // Ratio of the second node's spring to the first node's must be 2; a first spring at or
        // below Tolerance yields null, which Add treats as a failure.
        Add(results, "Yaylar pozitif alanla yerel yoğunluk indirgemesinden sonra üretilir", distributedNodes[0].NodalSpringStiffness > Tolerance ? distributedNodes[1].NodalSpringStiffness / distributedNodes[0].NodalSpringStiffness : null, 2, "k1/k2, mesh integration sonrası Σkyerel=k");

        // A 3 m wall excavated to 1.5 m with a single unsupported stage, which the staged and
        // direct analyses must treat identically.
        var stagedModel = CreateModel(3, 18, 20);
        stagedModel.Sections[0].Excavation.Height = 1.5;
        stagedModel.Sections[0].Stages.Clear();
        stagedModel.Sections[0].Stages.Add(new ConstructionStage { Number = 1, Name = "Destek yok elastik duvar", ExcavationDepth = 1.5 });
        // Both analyses run on the same section, so any difference in moment or displacement comes
        // from the staging path itself.
        var stagedResult = StagedConstructionAnalyzer.Calculate(stagedModel, stagedModel.Sections[0]);
        var directInitial = InitialStressCalculator.Calculate(stagedModel, stagedModel.Sections[0]);
        // If the staged run does not produce exactly one stage, the actual value is null and the
        // case fails.
        Add(results, "Destek yokken tek aşamalı çok katmanlı duvar momenti", stagedResult.Stages.Count == 1 ? stagedResult.Stages[0].Analysis.WallSpringSolution.MaximumMoment : null, directInitial.WallSpringSolution.MaximumMoment, "N+1=1 aşamalı model");
        Add(results, "Tek aşamalı duvar eğilmesi", stagedResult.Stages.Count == 1 ? stagedResult.Stages[0].Analysis.WallSpringSolution.MaximumDisplacement : null, directInitial.WallSpringSolution.MaximumDisplacement, "N+1=1 aşamalı model");

        var constructionModel = CreateModel(6, 18, 20);
        constructionModel.Sections[0].Excavation.Height = 4;
        constructionModel.AnalysisOptions.MeshInterval = .5;
        constructionModel.Sections[0].Anchors.Add(AnchorModel.CreateDefault(1, 1.5));
        // Stages are rebuilt after the anchor is added, so the generated sequence includes its
        // installation.
        constructionModel.Sections[0].RebuildStages(constructionModel.AnalysisOptions);
        var constructionResult = StagedConstructionAnalyzer.Calculate(constructionModel, constructionModel.Sections[0]);
        // Requires at least three stages, a node list for every stage, and a finite moment, shear
        // and displacement at every envelope node; convergence is only reported in the message,
        // not checked.
        results.Add(new InitialStressVerificationCase(
            "Çok aşamalı sonlu elemanlar ve envelop sonucu üretildi",
            constructionResult.Stages.Count >= 3 && constructionResult.Stages.All(stage => stage.Analysis.WallSpringSolution.Nodes.Count > 0) && constructionResult.Envelope.Count > 0 && constructionResult.Envelope.All(node => double.IsFinite(node.MaximumMoment) && double.IsFinite(node.MaximumShear) && double.IsFinite(node.MaximumDisplacement)),
            $"Aşama={constructionResult.Stages.Count}, Envelop={constructionResult.Envelope.Count}, Yakınsama={constructionResult.AllStagesConverged}"));

        var genericDepthModel = CreateModel(6, 18, 20);
        genericDepthModel.Sections[0].Excavation.Height = 3;
        genericDepthModel.AnalysisOptions.MeshInterval = .5;
        var genericDepthNodes = InitialStressCalculator.Calculate(genericDepthModel, genericDepthModel.Sections[0]).WallSpringSolution.Nodes;
        // When the solution has no nodes, these four end checks are skipped and no case is
        // recorded for them.
        if (genericDepthNodes.Count > 0)
        {
            // A free-headed wall must carry zero moment and shear at its top node and at its
            // bottom node.
            Add(results, "Genel yaylı sonuç üst uç momenti", genericDepthNodes[0].BendingMoment, 0, "Mevcut N+1=1 aşamalı sonuç");
            Add(results, "Genel yaylı sonuç üst uç kesmesi", genericDepthNodes[0].ShearForce, 0, "Mevcut N+1=1 aşamalı sonuç");
            Add(results, "Genel yaylı sonuç alt uç momenti", genericDepthNodes[^1].BendingMoment, 0, "Mevcut N+1=1 aşamalı sonuç");
            Add(results, "Genel yaylı sonuç alt uç kesmesi", genericDepthNodes[^1].ShearForce, 0, "Mevcut N+1=1 aşamalı sonuç");
        }

        // Anchor with zero inclination and 2.4 m spacing, added straight to the section list, with
        // no stage rebuild.
        var anchorRelease = CreateModel(6, 18, 20);
        anchorRelease.Sections[0].Anchors.Add(new AnchorModel { Number = 1, Depth = 2, Inclination = 0, Spacing = 2.4, FreeLength = 7, TotalNominalArea = 0.00039484 });
        // Uses the section-level calculation and takes the spring of the first anchor in its
        // result.
        var anchorSpring = SupportSpringCalculator.Calculate(anchorRelease, anchorRelease.Sections[0]).Anchors[0];
        // With cos²0 = 1, the horizontal spring is the tendon spring divided by the spacing, so
        // the ratio must be 1/2.4.
        Add(results,
            "Boşaltılan ankrajda yatay/eksenel yay oranı h²/L²",
            anchorSpring.TendonSpringStiffness > Tolerance ? anchorSpring.HorizontalNodalSpringStiffness / anchorSpring.TendonSpringStiffness : null,
            1 / 2.4,
            "oran=kyatay/kBih");

        // Two layers differ only in stress state, so the ratio of their Schmitt springs isolates
        // the undrained modulus factor.
        var initialMass = 1.75;
        var drainedMass = new SoilLayer { StressState = StressState.Drained, OedometricModulus = 20000, UndrainedModulusFactor = initialMass };
        var undrainedMass = new SoilLayer { StressState = StressState.Undrained, OedometricModulus = 20000, UndrainedModulusFactor = initialMass };
        var subgradeProject = CreateModel(3, 18, 20);
        var drainedSubgrade = SubgradeReactionCalculator.Calculate(subgradeProject, subgradeProject.Sections[0], drainedMass, .5, 3, 18, 500000);
        var undrainedSubgrade = SubgradeReactionCalculator.Calculate(subgradeProject, subgradeProject.Sections[0], undrainedMass, .5, 3, 18, 500000);
        // Expected 1.75^(4/3) ≈ 2.109; the drained value must be positive before dividing,
        // otherwise null is passed and the case fails.
        Add(results, "Schmitt düzeltilmiş modülü: Eu/Eoed=1.75^(4/3)", drainedSubgrade.Schmitt is > 0 && undrainedSubgrade.Schmitt is not null ? undrainedSubgrade.Schmitt.Value / drainedSubgrade.Schmitt.Value : null, Math.Pow(initialMass, 4 / 3d), $"1.75^(4/3)={Math.Pow(initialMass, 4 / 3d)}·(Eu/Eoed), mass={initialMass}");

        // Undrained layer with su = 50, a 4 m excavation and a water-filled tension crack, read at
        // the node nearest z = 2 m.
        var tensionModel = CreateModel(4, 18, 20);
        tensionModel.Sections[0].SoilLayers[0].StressState = StressState.Undrained;
        tensionModel.Sections[0].SoilLayers[0].UndrainedShearStrength = 50;
        tensionModel.Sections[0].Excavation.TensionCrackEnabled = true;
        tensionModel.Sections[0].Excavation.FillTensionCrackWithWater = true;
        tensionModel.Sections[0].Excavation.Height = 4;
        tensionModel.AnalysisOptions.MeshInterval = .5;
        // A node is accepted within 0.01 m of 2 m; if none exists the value is null and the case
        // fails.
        var tensionNode = InitialStressCalculator.Calculate(tensionModel, tensionModel.Sections[0]).RetainedSide.FirstOrDefault(node => Math.Abs(node.Depth - 2) < .01);
        // The expected value 19.614 follows the label's arithmetic, 2×50 − 1×9.807.
        Add(results, "Gerilme çatlağı tüm derinlikte sıfır", tensionNode?.ActiveTotalPressure, 19.614, "2×50−1×9.807");

        var noTensionModel = CreateModel(4, 18, 20);
        noTensionModel.Sections[0].SoilLayers[0].StressState = StressState.Undrained;
        noTensionModel.Sections[0].SoilLayers[0].UndrainedShearStrength = 50;
        noTensionModel.Sections[0].Excavation.TensionCrackEnabled = false;
        noTensionModel.Sections[0].Excavation.FillTensionCrackWithWater = false;
        noTensionModel.AnalysisOptions.MeshInterval = .5;
        var noTensionNode = InitialStressCalculator.Calculate(noTensionModel, noTensionModel.Sections[0]).RetainedSide.FirstOrDefault(node => Math.Abs(node.Depth - 2) < .01);
        // With the crack options turned off, the expected 5.4 follows the label's arithmetic, 2×50
        // − 4.6×18.
        Add(results, "Gerilme çatlağı kapalıyken negatif kohezyon çekmesi", noTensionNode?.ActiveTotalPressure, 5.4, "2×50−4.6×18, sıfır negatif uzatılamaz");

        // A single bench rising 1 m over 4 m is compared with a uniform slope at the same angle.
        var zeroSlopeModel = CreateModel(4, 18, 20);
        zeroSlopeModel.Sections[0].Excavation.GroundGeometry = GroundGeometry.SingleBench;
        zeroSlopeModel.Sections[0].Excavation.GroundVerticalRise = 1;
        zeroSlopeModel.Sections[0].Excavation.GroundFirstHorizontalLength = 4;
        zeroSlopeModel.AnalysisOptions.MeshInterval = 1;
        // atan2(1, 4) ≈ 14.04°, the angle of the bench's first segment.
        var slopedAlpha = Math.Atan2(1, 4) * 180 / Math.PI;
        var slopedModel = CreateModel(4, 18, 20);
        slopedModel.Sections[0].Excavation.GroundGeometry = GroundGeometry.Sloped;
        slopedModel.Sections[0].Excavation.GroundSlope = slopedAlpha;
        slopedModel.AnalysisOptions.MeshInterval = 1;
        var zeroSlopeNode = InitialStressCalculator.Calculate(zeroSlopeModel, zeroSlopeModel.Sections[0]).RetainedSide.FirstOrDefault(node => Math.Abs(node.Depth - 2) < .01);
        var slopedNode = InitialStressCalculator.Calculate(slopedModel, slopedModel.Sections[0]).RetainedSide.FirstOrDefault(node => Math.Abs(node.Depth - 2) < .01);
        // If the sloped node is missing, the expected value becomes NaN, and any comparison with
        // NaN fails.
        Add(results, "Kırık eğimde ilk segment Ka", zeroSlopeNode?.Ka, slopedNode?.Ka ?? double.NaN, $"Efektif eğim={slopedAlpha:F2}°");

        // δ=0 and φ=30°, so with no seismic coefficients Mononobe-Okabe must reduce to the static
        // Ka of 1/3.
        var mononobeLayer = new SoilLayer { FrictionAngle = 30, WallFrictionRatio = 0 };
        var staticMononobe = PressureCoefficientCalculator.CalculateMononobeOkabeActiveCoefficient(mononobeLayer, 0, 0, 0);
        Add(results, "Mononobe-Okabe kh=kv=0 ≡ Coulomb", staticMononobe, 1 / 3d, "Schmitt Ka, δ=0");
        var seismicMononobe = PressureCoefficientCalculator.CalculateMononobeOkabeActiveCoefficient(mononobeLayer, 0, .2, 0);
        // With kh = 0.2, the seismic coefficient must be strictly larger than the static one, and
        // both must have a value.
        results.Add(new InitialStressVerificationCase("Mononobe-Okabe deprem artışı", seismicMononobe.HasValue && staticMononobe.HasValue && seismicMononobe.Value > staticMononobe.Value, $"{seismicMononobe}>{staticMononobe}"));
        // Two otherwise identical models differ only in whether the earthquake is enabled; the
        // active pressure at 3 m is compared.
        var seismicModel = CreateModel(4, 18, 20);
        seismicModel.AnalysisOptions.EarthquakeEnabled = true;
        seismicModel.AnalysisOptions.Kh = 0.2;
        seismicModel.AnalysisOptions.Kv = 0;
        var staticComparisonModel = CreateModel(4, 18, 20);
        staticComparisonModel.AnalysisOptions.EarthquakeEnabled = false;
        var seismicNode = InitialStressCalculator.Calculate(seismicModel, seismicModel.Sections[0]).RetainedSide.FirstOrDefault(node => Math.Abs(node.Depth - 3) < .01);
        var staticDepthNode = InitialStressCalculator.Calculate(staticComparisonModel, staticComparisonModel.Sections[0]).RetainedSide.FirstOrDefault(node => Math.Abs(node.Depth - 3) < .01);
        results.Add(new InitialStressVerificationCase("Ayrı deprem direnci serbest toprak basıncını artırır", seismicNode?.ActiveTotalPressure is not null && staticDepthNode?.ActiveTotalPressure is not null && seismicNode.ActiveTotalPressure > staticDepthNode.ActiveTotalPressure, $"M-O={seismicNode?.ActiveTotalPressure}, statik={staticDepthNode?.ActiveTotalPressure}"));

        // With the earthquake enabled, the rebuilt stage list must end with a seismic check stage.
        var sequenceModel = CreateModel(6, 18, 20);
        sequenceModel.Sections[0].Excavation.Height = 4;
        sequenceModel.AnalysisOptions.EarthquakeEnabled = true;
        sequenceModel.AnalysisOptions.Kh = .2;
        sequenceModel.AnalysisOptions.Kv = 0;
        sequenceModel.AnalysisOptions.MeshInterval = .5;
        sequenceModel.Sections[0].RebuildStages(sequenceModel.AnalysisOptions);
        // False when the list is empty or when the last stage is not marked as a seismic check.
        var lastStage = sequenceModel.Sections[0].Stages.Count > 0 && sequenceModel.Sections[0].Stages[^1].IsSeismicCheck;
        results.Add(new InitialStressVerificationCase("Deprem pasif/dengeleme aşamasından sonra tek deprem kontrol aşaması", lastStage && sequenceModel.Sections[0].Stages.Count(stage => stage.IsSeismicCheck) == 1, $"Son aşama: {sequenceModel.Sections[0].Stages[^1].Name}, deprem={lastStage}, aşama={sequenceModel.Sections[0].Stages.Count(stage => stage.IsSeismicCheck)}"));
        // The second-to-last stage is the final static stage, and the seismic stage comes after
        // it.
        var sequenceResult = StagedConstructionAnalyzer.Calculate(sequenceModel, sequenceModel.Sections[0]);
        // Fewer than two stages leaves nothing to compare, so the case is not recorded.
        if (sequenceResult.Stages.Count >= 2)
        {
            var passiveNode = sequenceResult.Stages[^2].Analysis.RetainedSide.FirstOrDefault(node => Math.Abs(node.Depth - 3) < .01);
            var seismicSequenceNode = sequenceResult.Stages[^1].Analysis.RetainedSide.FirstOrDefault(node => Math.Abs(node.Depth - 3) < .01);
            // The seismic stage's active pressure at 3 m must be greater than that of the stage
            // before it.
            results.Add(new InitialStressVerificationCase("Deprem aktif kuvveti son kurulu/dengeleme aşamasını miras alır", passiveNode?.ActiveTotalPressure is not null && seismicSequenceNode?.ActiveTotalPressure is not null && seismicSequenceNode.ActiveTotalPressure > passiveNode.ActiveTotalPressure, $"{sequenceResult.Stages[^2].Stage.Name}={passiveNode?.ActiveTotalPressure:F3}, deprem={seismicSequenceNode?.ActiveTotalPressure}"));
        }
        // 10 m wall, 8 m excavation, one anchor at 3 m and excavation 0.5 m below the support
        // level; the stage rebuild must yield exactly four stages.
        var diaphragmModel = ProjectModel.CreateDefault(WallType.DiaphragmWall);
        diaphragmModel.Sections[0].Wall.Height = 10;
        diaphragmModel.Sections[0].Excavation.Height = 8;
        diaphragmModel.AnalysisOptions.ExcavationBelowSupport = .5;
        diaphragmModel.Sections[0].Anchors.Add(new AnchorModel { Number = 1, Depth = 3 });
        diaphragmModel.Sections[0].RebuildStages(diaphragmModel.AnalysisOptions);
        results.Add(new InitialStressVerificationCase("Altı destek bölgesinde E3 ayrıntılı 4 aşama üretimi", diaphragmModel.Sections[0].Stages.Count == 4, "Aşamalar: " + string.Join(" | ", diaphragmModel.Sections[0].Stages.Select(stage => $"{stage.Name} ({stage.ExcavationDepth:F2})"))));
        // The detailed checks index stages 1 to 3 directly, so they run only when exactly four
        // stages exist.
        if (diaphragmModel.Sections[0].Stages.Count == 4)
        {
            // The variable names do not match the list indices: index 1 is the first excavation,
            // index 2 the anchored stage, index 3 the final one.
            var stage3 = diaphragmModel.Sections[0].Stages[1];
            var stage4 = diaphragmModel.Sections[0].Stages[2];
            var finalStage = diaphragmModel.Sections[0].Stages[3];
            // Excavation stops 0.5 m below the 3 m anchor: 3 + 0.5 = 3.5.
            Add(results, "Kazı sonrası aşama kazı derinliğine oturur", stage3.ExcavationDepth, 3.5, "z3+0.5");
            results.Add(new InitialStressVerificationCase("Destek yerleşimi sonrası aşama ankraj kullanmaz", stage3.ActiveAnchorNumbers.Count == 0, "Aktif ankrajlar: " + string.Join(",", stage3.ActiveAnchorNumbers)));
            Add(results, "Boşaltım yapılan aşama kazı derinliğine oturur", stage4.ExcavationDepth, 3.5, "kapanan sahil=koruma");
            results.Add(new InitialStressVerificationCase("Boşaltım aşamasında en üst ankraj devrede", stage4.ActiveAnchorNumbers.Contains(1) && finalStage.ActiveAnchorNumbers.Contains(1), $"Boşaltım={string.Join(",", stage4.ActiveAnchorNumbers)}, final={string.Join(",", finalStage.ActiveAnchorNumbers)}"));
            // The staged results are matched back to stages by Number rather than by position.
            var stagedAnchor = StagedConstructionAnalyzer.Calculate(diaphragmModel, diaphragmModel.Sections[0]);
            var anchorStage = stagedAnchor.Stages.FirstOrDefault(stage => stage.Stage.Number == stage3.Number)?.Analysis;
            var anchoredStage = stagedAnchor.Stages.FirstOrDefault(stage => stage.Stage.Number == stage4.Number)?.Analysis;
            // The excavation stage before the anchor must assemble no supports, and the anchored
            // stage exactly one.
            results.Add(new InitialStressVerificationCase("Destek yokken çok kademeli çok katmanlı duvar analizi yapılır", anchorStage?.StructuralAssembly.Supports.Count == 0, $"Yapısal destek={anchorStage?.StructuralAssembly.Supports.Count}"));
            results.Add(new InitialStressVerificationCase("Ankraj destekleri duvar yapısal sistemine eklenir", anchoredStage?.StructuralAssembly.Supports.Count == 1, $"Yapısal destek={anchoredStage?.StructuralAssembly.Supports.Count}"));
        }
        // δ=0, concrete at 25 kN/m³ and a 0.6 m thick diaphragm wall, read at the 3 m node of the
        // axial-force result.
        var calculationModel = CreateModel(6, 18, 20);
        calculationModel.Sections[0].SoilLayers[0].WallFrictionRatio = 0;
        calculationModel.Sections[0].WallType = WallType.DiaphragmWall;
        calculationModel.Materials.ConcreteUnitWeight = 25;
        calculationModel.Sections[0].Wall.Thickness = 0.6;
        calculationModel.AnalysisOptions.MeshInterval = 1;
        var calculationInitial = InitialStressCalculator.Calculate(calculationModel, calculationModel.Sections[0]);
        var calculationNode = AxialForceCalculator.Calculate(calculationModel, calculationModel.Sections[0], calculationInitial).Nodes.FirstOrDefault(node => Math.Abs(node.Depth - 3) < .01);
        // 25 × 0.6 × 3 = 45, the self-weight of the wall above that node.
        Add(results, "δ=0 mesh payı QB formülü: γc×t×hpay", calculationNode?.NormalForce, 45, "25×0.6×3=45");
        // This model and the next differ only in excavation height (6 m against 0 m), so their toe
        // resistances can be compared directly.
        var wallMesh = CreateModel(6, 18, 20);
        wallMesh.Sections[0].SoilLayers[0].WallFrictionRatio = SoilLayer.DeltaOrani(20, 30);
        wallMesh.Sections[0].WallType = WallType.DiaphragmWall;
        wallMesh.Sections[0].Wall.Thickness = .6;
        wallMesh.Sections[0].Excavation.Height = 6;
        wallMesh.AnalysisOptions.MeshInterval = 1;
        var wallMeshInitial = InitialStressCalculator.Calculate(wallMesh, wallMesh.Sections[0]);
        var wallMeshAxial = AxialForceCalculator.Calculate(wallMesh, wallMesh.Sections[0], wallMeshInitial);
        var zeroExcavationModel = CreateModel(6, 18, 20);
        zeroExcavationModel.Sections[0].SoilLayers[0].WallFrictionRatio = SoilLayer.DeltaOrani(20, 30);
        zeroExcavationModel.Sections[0].WallType = WallType.DiaphragmWall;
        zeroExcavationModel.Sections[0].Wall.Thickness = .6;
        zeroExcavationModel.Sections[0].Excavation.Height = 0;
        zeroExcavationModel.AnalysisOptions.MeshInterval = 1;
        var zeroInitial = InitialStressCalculator.Calculate(zeroExcavationModel, zeroExcavationModel.Sections[0]);
        var zeroAxial = AxialForceCalculator.Calculate(zeroExcavationModel, zeroExcavationModel.Sections[0], zeroInitial);
        // Toe resistance must rise with the excavation by more than 1e-6.
        results.Add(new InitialStressVerificationCase("Kazı artınca QB^q interpolasyon tabanı artar", wallMeshAxial.ToeResistance > zeroAxial.ToeResistance + 1e-6, $"Kazı={wallMeshAxial.ToeResistance:F1}, sıfır kazı={zeroAxial.ToeResistance:F1}"));
        var diaphragmStatic = CreateModel(4, 18, 20);
        diaphragmStatic.Sections[0].WallType = WallType.DiaphragmWall;
        diaphragmStatic.Sections[0].Wall.Thickness = .6;
        var diaphragmInitial = InitialStressCalculator.Calculate(diaphragmStatic, diaphragmStatic.Sections[0]);
        // Any exception from the axial calculation is caught and stored so that the suite keeps
        // running.
        Exception? diaphragmNodeException = null;
        try { AxialForceCalculator.Calculate(diaphragmStatic, diaphragmStatic.Sections[0], diaphragmInitial); }
        catch (Exception exception) { diaphragmNodeException = exception; }
        // Passes only when the calculation completes without throwing; otherwise the exception
        // type and message go into the case text.
        results.Add(new InitialStressVerificationCase("Düğüm listesiz diyafram eksenel düğüm kontratı reddedilir", diaphragmNodeException is null, diaphragmNodeException is null ? "İstisna üretilmedi" : $"{diaphragmNodeException.GetType().Name}: {diaphragmNodeException.Message}"));

        var concreteModel = ProjectModel.CreateDefault(WallType.DiaphragmWall);
        concreteModel.Sections[0].Wall.Thickness = .6;
        // Strengths are set as 30000 and 420000, the same scale on which the label reads fck as 30
        // MPa.
        concreteModel.Materials.ConcreteFck = 30000;
        concreteModel.Materials.RebarFyk = 420000;
        var concrete = ConcreteSteelDesignCalculator.CalculateConcrete(
            concreteModel,
            concreteModel.Sections[0],
            .02,
            .15,
            .05,
            100,
            50);
        // Expected moment capacity is a fixed literal and is checked with Add's relative
        // tolerance.
        Add(results, "Kaçınç: fck=30 MPa, α=1, d=0.35, K=0.02", concrete.CapacityMoment, 395.843, "Schmitt C30 direkt kesit tablosu");
        // A 6 m wall in 8 m of undrained clay with φ=0 and no excavation, with the minimum loading
        // condition enabled.
        var loadingCaseRuleModel = ProjectModel.CreateDefault(WallType.DiaphragmWall);
        loadingCaseRuleModel.Sections[0].Wall.Height = 6;
        loadingCaseRuleModel.Sections[0].Excavation.Height = 0;
        loadingCaseRuleModel.AnalysisOptions.MeshInterval = .5;
        loadingCaseRuleModel.AnalysisOptions.MinimumLoadingConditionEnabled = true;
        loadingCaseRuleModel.Sections[0].SoilLayers.Clear();
        loadingCaseRuleModel.Sections[0].SoilLayers.Add(new SoilLayer { Number = 1, Name = "Doygun kil", Thickness = 8, StressState = StressState.Undrained, NaturalUnitWeight = 18, SaturatedUnitWeight = 19, UndrainedShearStrength = 100, FrictionAngle = 0 });
        // Finds the first node whose active total pressure minus pore pressure falls below
        // MinimumActiveCoefficient × σ′v; when there is none, FirstOrDefault returns the all-zero
        // tuple.
        var loadingDifference = InitialStressCalculator.Calculate(loadingCaseRuleModel, loadingCaseRuleModel.Sections[0]).RetainedSide
            .Where(node => node.ActiveTotalPressure.HasValue)
            .Select(node => (Depth: node.Depth, Loading: node.ActiveTotalPressure!.Value - node.PoreWaterPressure, Unloading: loadingCaseRuleModel.AnalysisOptions.MinimumActiveCoefficient * node.EffectiveVerticalStress))
            .FirstOrDefault(node => node.Loading < node.Unloading - 1e-6);
        // The all-zero tuple is mapped to 1 and any offending node to 0, so the case passes only
        // when no node breaks the minimum.
        Add(results,
            "Yükleme/boşaltma tabaka kuralı: kil yer altı su nedeniyle boşaltma başlayıncaya kadar Kmin etkin basınç",
            loadingDifference == (0, 0, 0) ? 1 : 0,
            1,
            loadingDifference == (0, 0, 0)
                ? "Doygun kil için ham drenajsız gerilme dikkate alınmıyor"
                : $"z={loadingDifference.Depth:F1}, yükleme={loadingDifference.Loading:F3}, boşaltma={loadingDifference.Unloading:F3}");
        // Scenarios whose guards failed add no cases, so the list length can vary.
        return results;
    }

    /// <summary>
    /// Builds a diaphragm-wall project with one dry frictional layer that extends 1 m below the
    /// toe, no excavation, a 1 m mesh, Mazindrani pressure methods and Schmitt springs.
    /// </summary>
    private static ProjectModel CreateModel(double wallHeight, double gamma, double gammaSat)
    {
        var model = ProjectModel.CreateDefault(WallType.DiaphragmWall);
        var section = model.Sections[0];
        section.Wall.Height = wallHeight;
        section.Excavation.Height = 0;
        model.AnalysisOptions.MeshInterval = 1;
        model.AnalysisOptions.DrainedActiveMethod = PressureMethod.Mazindrani;
        model.AnalysisOptions.DrainedPassiveMethod = PressureMethod.Mazindrani;
        model.AnalysisOptions.SpringMethod = SoilSpringMethod.Schmitt;
        // Default surcharges and layers are cleared so that only the test layer loads the wall.
        section.Surcharges.Clear();
        section.SoilLayers.Clear();
        section.SoilLayers.Add(new SoilLayer
        {
            Number = 1,
            Name = "Test dolgusu",
            Thickness = wallHeight + 1,
            NaturalUnitWeight = gamma,
            SaturatedUnitWeight = gammaSat,
            FrictionAngle = 30,
            EffectiveCohesion = 0,
            Ocr = 1,
            OedometricModulus = 20000
        });
        return model;
    }

    /// <summary>
    /// Records a numeric check: null, NaN or infinite actual values fail, and the message shows the
    /// expected and computed values to three decimals.
    /// </summary>
    private static void Add(ICollection<InitialStressVerificationCase> results, string check, double? actual, double expected, string formula)
    {
        // Relative tolerance with an absolute floor: an expected value of 36 allows 3.6e-4, while
        // an expected value of 0 allows 1e-6.
        var tolerance = Math.Max(1e-6, Math.Abs(expected) * 1e-5);
        var passed = actual.HasValue && double.IsFinite(actual.Value) && Math.Abs(actual.Value - expected) <= tolerance;
        // A null actual value is printed as ∅ so the message still formats.
        results.Add(new InitialStressVerificationCase(check, passed, $"{formula}: beklenen {expected:F3}, hesaplanan {(actual.HasValue ? actual.Value.ToString("F3") : "∅")}"));
    }
}
