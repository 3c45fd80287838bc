/*
 * Estimates the axial capacity and settlement of one pile in a bored pile wall. Calculate
 * multiplies the largest absolute normal force from AxialForceCalculator by the pile spacing. It
 * adds shaft friction, summed over 0.25 m strips through the layered soil, to a Vesic-type base
 * resistance and compares the ratio with the required factor. The applied load, split in
 * proportion to shaft and base capacity, then drives the settlement estimate. The helpers walk the
 * section's soil layers in Number order, adding up thicknesses, to find the layer and the
 * effective vertical stress at a depth.
 */
using Iksa.Core.Domain;

namespace Iksa.Core.Services.ConcreteDesign;

/// <summary>
/// D1 kazik eksenel tasima kapasitesi ve fonksiyonel oturma kontrol sonucu.
/// </summary>
public sealed class PileAxialResult
{
    /// <summary>Uygulanan eksenel yuk (kN) = en buyuk normal kuvvet (kN/m) * kazik aralik (m).</summary>
    public double AppliedAxialKn { get; set; }
    /// <summary>Ceper surtunme kapasitesi (kN) = toplam(tau * cevre * dz).</summary>
    public double ShaftCapacityKn { get; set; }
    /// <summary>Taban direnci (kN) = qb * A.</summary>
    public double BaseCapacityKn { get; set; }
    /// <summary>Toplam kapasite = ceper + taban.</summary>
    public double TotalCapacityKn { get; set; }
    /// <summary>Guvenlik katsayisi = toplam kapasite / uygulanan yuk.</summary>
    public double SafetyFactor { get; set; }
    /// <summary>Gerekli guvenlik katsayisi.</summary>
    public double RequiredSafetyFactor { get; set; } = 2.5;
    /// <summary>
    /// Set from SafetyFactor &gt;= RequiredSafetyFactor. A zero applied load gives an infinite
    /// SafetyFactor, so this is true in that case.
    /// </summary>
    public bool CapacitySatisfied { get; set; }

    /// <summary>Birim taban direnci qb (kPa).</summary>
    public double BaseUnitResistanceKpa { get; set; }

    /// <summary>Elastik kisalma (mm) = (P_taban + 0,5 * P_ceper) * L / (A * E).</summary>
    public double ElasticShorteningMm { get; set; }
    /// <summary>Taban oturmasi (mm).</summary>
    public double BaseSettlementMm { get; set; }
    /// <summary>
    /// Shaft share of the settlement, from the shaft load, the pile length and qb.
    /// </summary>
    public double ShaftSettlementMm { get; set; }
    /// <summary>Toplam oturma tahmini (mm).</summary>
    public double TotalSettlementMm { get; set; }
    /// <summary>Oturma siniri (mm) = min(25 mm, 0,1 * D).</summary>
    public double SettlementLimitMm { get; set; }
    /// <summary>
    /// Stays false, with all settlement values at zero, when the settlement block is skipped for
    /// near-zero capacity or qb.
    /// </summary>
    public bool SettlementSatisfied { get; set; }

    /// <summary>
    /// Calculate always adds two general warnings here, plus more when the applied load or the
    /// resistance is near zero.
    /// </summary>
    public List<string> Warnings { get; } = new();
    /// <summary>
    /// Either the reason the calculation was skipped or a formatted capacity summary.
    /// </summary>
    public string Note { get; set; } = string.Empty;
}

/// <summary>
/// Kazik eksenel tasima (Vesic taban direnci + tabakali ceper surtunmesi)
/// ve fonksiyonel oturma tahmini.
/// </summary>
public static class PileAxialEngine
{
    /// <summary>
    /// Default for requiredSafetyFactor; it matches the default of
    /// PileAxialResult.RequiredSafetyFactor.
    /// </summary>
    public const double VarsayilanGerekliGk = 2.5;

    private const double PiliLb = 25.0;

    /// <summary>
    /// Returns the base settlement coefficient used in both BaseSettlementMm and the shaft factor
    /// wb: 0.025 for undrained layers, 0.03 for drained layers with phi &gt;= 32 degrees or no
    /// layer, otherwise 0.04.
    /// </summary>
    private static double PiliPhiBkat(SoilLayer layer)
    {
        if (layer is null) return 0.03;
        if (layer.StressState == StressState.Undrained) return 0.025;
        return layer.FrictionAngle >= 32.0 ? 0.03 : 0.04;
    }

    /// <summary>
    /// D1 kazik eksenel tasima + fonksiyonel oturma hesabi.
    /// </summary>
    public static PileAxialResult Calculate(
        ProjectModel project,
        ShoringSection section,
        InitialStressAnalysisResult analysis,
        double requiredSafetyFactor = VarsayilanGerekliGk)
    {
        // Section is not null-checked and is dereferenced right after.
        ArgumentNullException.ThrowIfNull(project);
        ArgumentNullException.ThrowIfNull(analysis);

        var result = new PileAxialResult { RequiredSafetyFactor = requiredSafetyFactor };

        // Non-bored walls return at once with only Note set, so every numeric result stays zero.
        if (section.WallType != WallType.BoredPileWall)
        {
            result.Note = "Kazik(foreskin) tip olmadigi icin D1 kapsaminda kazik hesabi yapilmaz.";
            return result;
        }

        // Diameter and height are clamped to 0.05 m and 0.5 m so that the later divisions by d,
        // length and area stay finite.
        double d = Math.Max(0.05, section.Wall.PileDiameter);
        double length = Math.Max(0.5, section.Wall.Height);
        double areaM2 = Math.PI * d * d / 4.0;
        double perimeterM = Math.PI * d;

        // Uygulanan eksenel yuk: en buyuk normal kuvvet (kN/m) * kazik aralik.
        AxialForceResult axial = AxialForceCalculator.Calculate(project, section, analysis);
        double pileSpacing = Math.Max(0.1, section.Wall.PileSpacing);
        // The peak is taken by absolute value, so tension and compression count alike. With no
        // nodes the load is 0, which later yields an infinite safety factor.
        double peakNormal = axial.Nodes.Count > 0 ? axial.Nodes.Max(n => Math.Abs(n.NormalForce)) : 0;
        result.AppliedAxialKn = peakNormal * pileSpacing;

        // Ceper surtunmesi 0.25 m adimlarla tabakalar boyunca entegre edilir.
        double averagedShaft = 0.0;
        const double dz = 0.25;
        // Strips are centred at 0.125, 0.375, ... and counted only while the centre is below
        // length. For example, length 1.0 gives four strips covering exactly 1.0 m.
        for (double z = dz * 0.5; z < length; z += dz)
        {
            SoilLayer? layer = FindLayerForDepth(project, section, z);
            if (layer is null) continue;
            double tau = ShaftUnitFrictionKpa(project, section, z);
            averagedShaft += Math.Max(0, tau) * perimeterM * dz;
        }

        result.ShaftCapacityKn = averagedShaft;

        // Taban direnci qb (Vesic).
        SoilLayer? baseLayer = FindLayerForDepth(project, section, length - 0.01);
        // Base vertical stress is taken at the full length, while the base layer is sampled 0.01 m
        // higher, so the layer ending at the toe is used.
        double overbVert = OverburdenAtDepth(project, section, length);
        double qb = 0;
        if (baseLayer is not null)
        {
            if (baseLayer.StressState == StressState.Undrained)
            {
                // q_p_ult = Nc * cu = 9,0 * cu
                qb = 9.0 * Math.Max(0, baseLayer.UndrainedShearStrength);
            }
            else
            {
                // At phi = 30 degrees, Nq = e^(pi*0.577)*tan^2(60) ≈ 6.13*3 ≈ 18.4 and Nc =
                // (18.4-1)/0.577 ≈ 30.1. At phi = 0, Nc falls back to 5.14 to avoid dividing by
                // tan 0.
                double phiB = Math.Clamp(baseLayer.FrictionAngle, 0.0, 45.0) * Math.PI / 180.0;
                double nqb = Math.Exp(Math.PI * Math.Tan(phiB)) * Math.Pow(Math.Tan(Math.PI / 4.0 + phiB / 2.0), 2);
                double ncb = Math.Abs(Math.Tan(phiB)) < 1e-9 ? 5.14 : (nqb - 1.0) / Math.Tan(phiB);
                // qb = Nc*c' + Nq*q' (gamma/B terimi ihmal edilir)
                qb = Math.Max(0, baseLayer.EffectiveCohesion) * ncb + overbVert * nqb;
            }
        }

        result.BaseUnitResistanceKpa = qb;
        result.BaseCapacityKn = qb * areaM2;

        result.TotalCapacityKn = result.ShaftCapacityKn + result.BaseCapacityKn;
        result.SafetyFactor = result.AppliedAxialKn > 1e-6
            ? result.TotalCapacityKn / result.AppliedAxialKn
            : double.PositiveInfinity;
        result.CapacitySatisfied = result.SafetyFactor >= requiredSafetyFactor;

        // Fonksiyonel oturma tahmini.
        if (result.TotalCapacityKn > 1e-6 && qb > 1e-6)
        {
            // The load is shared in proportion to capacity. For example, base 300 kN of 1000 kN
            // total puts 30 percent of the applied load on the base.
            double baseShareFraction = result.BaseCapacityKn / result.TotalCapacityKn;
            double pBase = result.AppliedAxialKn * baseShareFraction;
            double pShaft = result.AppliedAxialKn - pBase;
            double baseLayerPhi = PiliPhiBkat(baseLayer);
            double wb = (0.93 + 0.16 * Math.Sqrt(length / d)) * baseLayerPhi;
            double eConcreteKpa = Math.Max(1.0, project.Materials.ConcreteE);

            // The factor 1000 turns metres into millimetres. Only half the shaft load is taken as
            // acting over the full length.
            result.ElasticShorteningMm = (pBase + 0.5 * pShaft) * length / (areaM2 * eConcreteKpa) * 1000.0;
            result.BaseSettlementMm = baseLayerPhi * pBase / (d * qb) * 1000.0;
            result.ShaftSettlementMm = wb * pShaft / (length * qb) * 1000.0;
            result.TotalSettlementMm = result.ElasticShorteningMm + result.BaseSettlementMm + result.ShaftSettlementMm;
            // For d = 0.8 m, 0.1*d is 80 mm, so the 25 mm cap governs. For d = 0.2 m the limit is
            // 20 mm.
            result.SettlementLimitMm = Math.Min(25.0, 0.1 * d * 1000.0);
            result.SettlementSatisfied = result.TotalSettlementMm <= result.SettlementLimitMm;
        }
        else
        {
            result.Warnings.Add("Direnc sifira yakin oldugundan fonksiyonel oturma hesaplanamadi; zemin datasini gozden gecirin.");
        }

        result.Note = Dil.C("Vesic (1973) dayanim + cok tabakali shaft entegrasyonu ile ust cubuk siparis taban dayanimi toplami " +
                            "(gerisindeki tasima {0:F0} kN + dorso tasima {1:F0} kN = " +
                            "{2:F0} kN), uygulanan eksenel yuk {3:F0} kN " +
                            "(P_max {4:F1} kN/m x c.t.c. {5:F2} m).",
                            new object[] { result.ShaftCapacityKn, result.BaseCapacityKn, result.TotalCapacityKn, result.AppliedAxialKn, peakNormal, pileSpacing });
        result.Warnings.Add("Statik formula, onaylanmis bagimsiz yuk denemesi / referans tasima denemesi ile kalibre edilmemistir; dogrudan muhendislik alet kutusu denetiminde ek denetim sonucu (teyit gerektiriri) denet verimidir.");
        result.Warnings.Add("oturma tahmincisi CUA/CID tasi denemesi ile bagli baglanmamistir; fonksiyonel denetim kirilma tasirma siparis kapsamindadir.");
        if (result.AppliedAxialKn <= 1e-6)
        {
            result.Warnings.Add("Eksenel yuk hesaplanamadi (gates/input/girdileri/normal yuk enl. secimi) -- kapasite denetim uitgang radi. gates verileri zorunlidur.");
        }

        return result;
    }

    /// <summary>
    /// Layers are stacked in Number order, with negative thicknesses treated as 0. The first layer
    /// whose bottom reaches the depth wins. For example, with thicknesses 2 and 3, depth 2.0 gives
    /// the first layer and 4.5 or 6.0 give the second. Null is returned only when there are no
    /// layers.
    /// </summary>
    private static SoilLayer? FindLayerForDepth(ProjectModel project, ShoringSection section, double depthM)
    {
        double cumulative = 0;
        foreach (SoilLayer layer in project.SoilFor(section).OrderBy(l => l.Number))
        {
            cumulative += Math.Max(0, layer.Thickness);
            if (depthM <= cumulative + 1e-9) return layer;
        }

        return project.SoilFor(section).OrderBy(l => l.Number).LastOrDefault();
    }

    private static double ShaftUnitFrictionKpa(ProjectModel project, ShoringSection section, double depthM)
    {
        SoilLayer? layer = FindLayerForDepth(project, section, depthM);
        if (layer is null) return 0.0;

        double overb = OverburdenAtDepth(project, section, depthM);
        double tauKpa;
        if (layer.StressState == StressState.Undrained)
        {
            // Alfa yontemi: su <= 25 kPa icin alfa = 1, ustunde 0,3..1,0 arasinda azaltilir.
            double su = Math.Max(0, layer.UndrainedShearStrength);
            // For su <= 25 kPa, alpha is 1. Above that, alpha starts near 0.5 and decreases. For
            // example, su = 65 gives 0.4 and tau = 26 kPa, while su = 200 is clamped to 0.3 and
            // gives 60 kPa.
            double alpha = su <= 25.0 ? 1.0 : Math.Clamp(0.5 - (su - 25.0) / 400.0, 0.3, 1.0);
            tauKpa = alpha * su;
        }
        else
        {
            // With K = 1 - sin phi and delta = 2/3 phi: phi = 30 and sigma' = 100 kPa give K =
            // 0.5, delta = 20 and tau ≈ 18.2 kPa, plus half the effective cohesion.
            double phi = Math.Clamp(layer.FrictionAngle, 0.0, 45.0);
            double ka = 1.0 - Math.Sin(phi * Math.PI / 180.0);
            double delta = phi * 2.0 / 3.0;
            double cohalph = Math.Max(0, layer.EffectiveCohesion) * 0.5;
            tauKpa = ka * overb * Math.Tan(delta * Math.PI / 180.0) + cohalph;
        }

        return Math.Max(0, tauKpa);
    }

    private static double OverburdenAtDepth(ProjectModel project, ShoringSection section, double depthM)
    {
        bool hasGroundwater = section.Excavation.HasGroundwater;
        double waterDepth = section.Excavation.BackWaterDepth;
        double overbVert = 0;
        double cumulative = 0;
        foreach (SoilLayer l in project.SoilFor(section).OrderBy(l => l.Number))
        {
            double t = Math.Max(0, l.Thickness);
            double tTop = cumulative;
            double tBot = cumulative + t;
            double topLimit = Math.Min(tBot, depthM);
            if (topLimit > tTop)
            {
                // Despite its name, belowGw is the water depth clamped into this layer's loaded
                // span. Soil above it uses the natural unit weight and soil below it uses buoyant
                // weight. Without groundwater the whole span uses the natural weight.
                double belowGw = hasGroundwater ? Math.Clamp(waterDepth, tTop, topLimit) : topLimit;
                overbVert += Math.Max(0, belowGw - tTop) * Math.Max(0, l.NaturalUnitWeight);
                // For a 0-4 m layer with gamma 18, gamma_sat 20, water at 2 m and depth 3 m, the
                // stress is 2*18 + 1*(20-9.807) ≈ 46.2 kPa.
                overbVert += Math.Max(0, topLimit - belowGw) * Math.Max(0, l.SaturatedUnitWeight - 9.807);
            }

            cumulative = tBot;
            // Stops once the stack reaches the depth. Depths below all layers only count the
            // layered thickness.
            if (cumulative >= depthM) break;
        }

        return Math.Max(0, overbVert);
    }
}
