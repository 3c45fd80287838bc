/*
 * Checks whether a retaining wall's embedment below the excavation base gives enough resisting
 * moment against rotation and, if it does not, searches for an embedment that would. Calculate
 * samples a retained-side profile and an excavation-side profile of stress nodes on a depth grid
 * from BuildDepths. Overturn then integrates both profiles with Integrate into thrusts and
 * moments, taken about the toe for an unsupported wall or about the deepest active support.
 * FindRequiredEmbedment reruns Overturn for trial toe depths, reusing the same profiles unless the
 * hydrodynamic water diagram is selected. Calculate also compares excavation-side pressures from
 * an optional wall spring solution with the available passive thrust, and gathers warnings into
 * the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Iksa.Core.Domain;

namespace Iksa.Core.Services;

public static class EmbedmentCheckEngine
{
    /// <summary>
    /// Required resisting-to-driving ratio when there is no active anchor and no strut; the
    /// supported value below applies otherwise.
    /// </summary>
    public const double RequiredCantilever = 1.5;
    public const double RequiredSupported = 1.3;
    /// <summary>
    /// A warning is added when the mobilisation ratio exceeds this value, i.e. more than half of
    /// the available passive thrust.
    /// </summary>
    public const double MobilisationWarning = 0.5;
    /// <summary>
    /// Deepest trial embedment below the excavation base. The active profile is also built this far
    /// down, so every trial toe lies inside it.
    /// </summary>
    public const double SearchCeiling = 40.0;
    /// <summary>
    /// Spacing of the regular depth grid that the pressure profiles are sampled on.
    /// </summary>
    private const double IntegrationStep = 0.1;
    /// <summary>
    /// Used as the general depth tolerance for all depth comparisons and sample offsets, not only
    /// for water levels.
    /// </summary>
    private const double WaterDepthTolerance = 1e-6;

    /// <summary>
    /// Returns Available = false with a note for an excavation under 0.3 or an embedment under 0.1.
    /// Without a wall spring solution in analysis, mobilisation stays 0.
    /// </summary>
    public static EmbedmentCheckResult Calculate(ProjectModel project, ShoringSection section, InitialStressAnalysisResult? analysis = null)
    {
        ArgumentNullException.ThrowIfNull(project);
        ArgumentNullException.ThrowIfNull(section);
        List<string> warnings = [];
        // A negative excavation height counts as zero. The wall height is used as the depth of the
        // wall's lower end, so a height of 9 with an excavation of 6 gives an embedment of 3.
        double excavationDepth = Math.Max(0.0, section.Excavation.Height);
        double wallTopDepth = section.Wall.Height;
        double embedmentDepth = wallTopDepth - excavationDepth;
        // This guard also keeps excavationDepth at 0.3 or more, so the embedment ratio in the
        // final Note never divides by zero.
        if (excavationDepth < 0.3 || embedmentDepth < 0.1)
            return new EmbedmentCheckResult { Available = false, Note = Dil.C("akazi") };

        var soilLayers = InitialStressCalculator.GenerateLayerIntervals(project.SoilFor(section));
        // With no layers the soil depth is 0, so the first trial in FindRequiredEmbedment already
        // lies beyond the soil and the search reports not found.
        double soilDepth = soilLayers.Count == 0 ? 0.0 : soilLayers[soilLayers.Count - 1].BottomDepth;
        WallSectionProperties wall = WallSectionCalculator.Calculate(project, section);
        var missingSoilData = new HashSet<string>(StringComparer.Ordinal);
        double frontOccupiedDepth = InitialStressCalculator.CalculateExcavationSideSurfaceDepth(project, section, null, warnings);
        bool hasGroundwater = section.Excavation.HasGroundwater;
        // Only the hydrodynamic diagram makes FindRequiredEmbedment rebuild the excavation-side
        // profile for each trial toe depth. Other diagrams reuse a single profile.
        bool includeWater = hasGroundwater && section.Excavation.WaterDiagram == WaterDiagramType.Hydrodynamic;
        bool includeSurcharges = section.Surcharges.Any(item => item.Active && item.Load > 0);
        // Passive anchors do not count as supports, which matters for both the required factor and
        // the moment reference.
        bool isSupported = section.Anchors.Any(item => !item.Passive) || section.Struts.Count > 0;
        double requiredFactor = isSupported ? RequiredSupported : RequiredCantilever;
        var supportDepths = section.Anchors
            .Where(item => !item.Passive)
            .Select(item => item.Depth)
            .Concat(section.Struts.Select(item => item.Depth))
            .ToList();
        // Example: active supports at 2 and 4 give a moment reference at 4.
        double activeSupportDepth = isSupported ? supportDepths.DefaultIfEmpty(0.0).Max() : 0.0;
        // With a single support this stays 0, so active pressure drives from the surface down.
        // With two or more supports it equals the deepest support, so only pressure below that
        // support adds driving moment.
        double activeSecondSupportDepth = isSupported && supportDepths.Count > 1 ? activeSupportDepth : 0.0;

        // The active profile starts at the surface, includes surcharges and runs 40 below the
        // excavation. The passive profile starts at the excavation-side surface without
        // surcharges. With hydrodynamic water it stops at the toe, because each trial rebuilds it.
        ProfileAccumulation activeProfile = BuildProfile(project, section, soilLayers, wall, WallSoilSide.Retained, 0.0, section.Excavation.BackWaterDepth, true, excavationDepth, wallTopDepth, excavationDepth + SearchCeiling, wallTopDepth, missingSoilData);
        ProfileAccumulation passiveProfile = BuildProfile(project, section, soilLayers, wall, WallSoilSide.Excavation, frontOccupiedDepth, section.Excavation.FrontWaterDepth, false, excavationDepth, wallTopDepth, includeWater ? wallTopDepth : excavationDepth + SearchCeiling, wallTopDepth, missingSoilData);
        var (activeThrust, passiveThrust, drivingMoment, resistingMoment) = Overturn(activeProfile, passiveProfile, excavationDepth, wallTopDepth, frontOccupiedDepth, isSupported, activeSupportDepth, activeSecondSupportDepth);
        // A zero driving moment gives an infinite factor, which passes any required factor.
        double factorOfSafety = drivingMoment > 1e-9 ? resistingMoment / drivingMoment : double.PositiveInfinity;
        // This warns when the wall toe lies below the deepest soil layer.
        if (wallTopDepth > soilDepth + WaterDepthTolerance)
            warnings.Add(Dil.C("ajay2", soilDepth, wallTopDepth));

        (double requiredEmbedment, bool found, string note) = FindRequiredEmbedment(project, section, soilLayers, wall, activeProfile, passiveProfile, includeWater, excavationDepth, wallTopDepth, frontOccupiedDepth, isSupported, activeSupportDepth, requiredFactor, soilDepth, missingSoilData, activeSecondSupportDepth);

        double mobilisedPassive = 0.0;
        // The list is empty when no analysis or no spring solution is given, which leaves the
        // mobilised passive force at 0.
        IReadOnlyList<WallNodeSolution> wallNodes = analysis?.WallSpringSolution?.Nodes ?? [];
        if (wallNodes.Count > 1)
        {
            // Only nodes at or below the excavation base count. Positive excavation-side pressures
            // are integrated by trapezoids, so nodes at 6 and 7 with 20 and 40 add 30.
            var calculatedNodes = wallNodes
                .Where(node => node.Depth >= excavationDepth - 1e-9)
                .OrderBy(node => node.Depth)
                .ToList();
            for (int i = 1; i < calculatedNodes.Count; i++)
            {
                double height = calculatedNodes[i].Depth - calculatedNodes[i - 1].Depth;
                double averagePressure = 0.5 * (Math.Max(0.0, calculatedNodes[i].ExcavationPressure)
                    + Math.Max(0.0, calculatedNodes[i - 1].ExcavationPressure));
                mobilisedPassive += averagePressure * height;
            }
        }
        // Example: 30 mobilised against a passive thrust of 120 gives 0.25. The ratio is clamped
        // to 0..2 and is 0 when there is no passive thrust.
        double mobilisation = passiveThrust > 1e-9 ? Math.Clamp(mobilisedPassive / passiveThrust, 0.0, 2.0) : 0.0;

        if (factorOfSafety < requiredFactor)
        {
            // The required embedment is measured below the excavation base, so the message also
            // passes the toe depth it implies.
            if (found)
                warnings.Add(Dil.C("ajay1", factorOfSafety, requiredFactor, requiredEmbedment, embedmentDepth, wallTopDepth, excavationDepth + requiredEmbedment));
            else
                warnings.Add(Dil.C("ajay3", factorOfSafety, requiredFactor, note));
        }
        if (mobilisation > MobilisationWarning)
        {
            warnings.Add(Dil.C("ajay4", mobilisation * 100.0));
        }
        // The layer at the toe is the interval that contains it within tolerance. When the toe is
        // below all layers, the deepest interval is used.
        var retainedLayer = soilLayers.FirstOrDefault(item => item.TopDepth <= wallTopDepth + 1e-9 && item.BottomDepth >= wallTopDepth - 1e-9)?.Layer
            ?? soilLayers.LastOrDefault()?.Layer;
        if (retainedLayer is not null)
        {
            // The strength parameter follows the stress state; a value above 5 adds a warning.
            double passiveParameter = retainedLayer.StressState == StressState.Undrained ? retainedLayer.UndrainedShearStrength : retainedLayer.EffectiveCohesion;
            if (passiveParameter > 5.0)
                warnings.Add(Dil.C("ajay5", retainedLayer.Name, retainedLayer.StressState == StressState.Undrained ? "ajay6" : "ajay7", passiveParameter));
        }
        if (hasGroundwater)
            warnings.Add(Dil.C("ajay8", includeWater ? "ajay9" : "ajay10"));
        if (includeSurcharges)
            warnings.Add(project.AnalysisOptions.UseOuSurchargeMethod ? "ajay11" : "ajay12");
        // This entry is always added, whatever the input.
        warnings.Add("ajay13");
        // At most six of the collected missing-data messages are passed on.
        warnings.AddRange(missingSoilData.Take(6));

        string method = Dil.C(isSupported ? "ajaya" : "ajay14");
        string pressureMethods = Dil.C("ajay15", DisplayText.PressureMethod(project.AnalysisOptions.DrainedActiveMethod), DisplayText.PressureMethod(project.AnalysisOptions.DrainedPassiveMethod));
        return new EmbedmentCheckResult
        {
            Available = true,
            IsCantilever = !isSupported,
            ExcavationDepth = excavationDepth,
            EmbedmentDepth = embedmentDepth,
            ActiveThrustKnPerM = activeThrust,
            PassiveThrustKnPerM = passiveThrust,
            DrivingMomentKnmPerM = drivingMoment,
            ResistingMomentKnmPerM = resistingMoment,
            FactorOfSafety = factorOfSafety,
            RequiredFactor = requiredFactor,
            RequiredEmbedment = found ? requiredEmbedment : 0.0,
            RequiredEmbedmentFound = found,
            RequiredEmbedmentNote = note,
            PassiveMobilisation = mobilisation,
            MobilisedPassiveKnPerM = mobilisedPassive,
            AvailablePassiveKnPerM = passiveThrust,
            WaterIncluded = hasGroundwater,
            SurchargeIncluded = includeSurcharges,
            Warnings = warnings,
            Note = Dil.C("ajay16", method, excavationDepth, embedmentDepth, embedmentDepth / excavationDepth, pressureMethods)
        };
    }

    /// <summary>
    /// Example: start 0 and end 0.25 give 0, 0.1, 0.2 and 0.25. Layer boundaries, the excavation
    /// base, water levels when there is groundwater, and the depths of every anchor and strut are
    /// then added, passive anchors included.
    /// </summary>
    private static List<double> BuildDepths(ShoringSection section, IReadOnlyList<SoilLayerInterval> layers, double startDepth, double endDepth, double excavationDepth)
    {
        const double depthStep = IntegrationStep;
        var depths = new List<double>();
        double depth = startDepth;
        while (depth < endDepth - WaterDepthTolerance)
        {
            // Rounding to 6 decimals keeps float drift from the repeated +0.1 out of the grid, so
            // Distinct can merge matching points.
            depths.Add(Math.Round(depth, 6));
            depth += depthStep;
        }
        depths.Add(endDepth);
        foreach (SoilLayerInterval layer in layers)
        {
            depths.Add(layer.TopDepth);
            depths.Add(layer.BottomDepth);
        }
        depths.Add(excavationDepth);
        if (section.Excavation.HasGroundwater)
        {
            depths.Add(section.Excavation.BackWaterDepth);
            depths.Add(section.Excavation.FrontWaterDepth);
        }
        depths.AddRange(section.Anchors.Select(item => item.Depth));
        depths.AddRange(section.Struts.Select(item => item.Depth));
        // Points beyond the range by more than the tolerance are dropped; points within it are
        // clamped onto the ends before rounding.
        return depths.Where(item => item >= startDepth - WaterDepthTolerance && item <= endDepth + WaterDepthTolerance)
            .Select(item => Math.Round(Math.Clamp(item, startDepth, endDepth), 6))
            .Distinct()
            .OrderBy(item => item)
            .ToList();
    }

    /// <summary>
    /// An unsupported wall takes moments about the toe with sign -1, which makes each arm (toe - z)
    /// positive. A supported wall uses the deepest support with sign +1. Its active thrust covers
    /// the full height, but the driving moment starts at activeSecondSupportDepth. Passive pressure
    /// is integrated from the excavation-side surface.
    /// </summary>
    private static (double ActiveThrust, double PassiveThrust, double DrivingMoment, double ResistingMoment) Overturn(ProfileAccumulation activeProfile, ProfileAccumulation passiveProfile, double excavationDepth, double wallTopDepth, double frontOccupiedDepth, bool isSupported, double activeSupportDepth, double activeSecondSupportDepth)
    {
        if (!isSupported)
        {
            var active = Integrate(activeProfile, 0.0, wallTopDepth, wallTopDepth, -1.0);
            var passive = Integrate(passiveProfile, Math.Min(frontOccupiedDepth, wallTopDepth), wallTopDepth, wallTopDepth, -1.0);
            return (active.Force, passive.Force, active.Moment, passive.Moment);
        }
        var mid = Integrate(activeProfile, Math.Min(activeSecondSupportDepth, wallTopDepth), wallTopDepth, activeSupportDepth, 1.0);
        var top = Integrate(activeProfile, 0.0, wallTopDepth, activeSupportDepth, 1.0);
        var passiveSupported = Integrate(passiveProfile, Math.Min(frontOccupiedDepth, wallTopDepth), wallTopDepth, activeSupportDepth, 1.0);
        return (top.Force, passiveSupported.Force, mid.Moment, passiveSupported.Moment);
    }

    /// <summary>
    /// Stress is treated as linear between consecutive profile points and clipped to [upper,
    /// lower]. Force uses the trapezoid rule. The moment is the exact integral of linear stress
    /// times linear arm. Example: a segment of height 1 with stress 0 to 10 and arm 1 to 0 gives
    /// force 5 and moment 5 - 10/3 = 1.667, the triangle's centroid result.
    /// </summary>
    private static (double Force, double Moment) Integrate(ProfileAccumulation profile, double upper, double lower, double momentReference, double sign)
    {
        double force = 0.0;
        double moment = 0.0;
        double[] depths = profile.Depths;
        double[] stresses = profile.Stresses;
        for (int i = 0; i < depths.Length - 1; i++)
        {
            double layerTop = depths[i];
            double layerBottom = depths[i + 1];
            // This skips zero-length pairs and segments outside the range, which also keeps the
            // interpolation denominators below above the tolerance.
            if (layerBottom <= layerTop + WaterDepthTolerance || layerBottom <= upper + WaterDepthTolerance || layerTop >= lower - WaterDepthTolerance)
                continue;
            double clippedTop = Math.Max(layerTop, upper);
            double clippedBottom = Math.Min(layerBottom, lower);
            if (clippedBottom <= clippedTop + WaterDepthTolerance)
                continue;
            double t = (clippedTop - layerTop) / (layerBottom - layerTop);
            double b = (clippedBottom - layerTop) / (layerBottom - layerTop);
            double top = stresses[i] + (stresses[i + 1] - stresses[i]) * t;
            double bottom = stresses[i] + (stresses[i + 1] - stresses[i]) * b;
            double height = clippedBottom - clippedTop;
            double topMoment = sign * (clippedTop - momentReference);
            double bottomMoment = sign * (clippedBottom - momentReference);
            force += 0.5 * (top + bottom) * height;
            moment += height * (top * topMoment + 0.5 * (top * (bottomMoment - topMoment) + topMoment * (bottom - top)) + (bottom - top) * (bottomMoment - topMoment) / 3.0);
        }
        return (force, moment);
    }

    /// <summary>
    /// A coarse scan in steps of 0.5 finds the first trial that passes. A fine scan in steps of
    /// 0.05 above the last failing trial then refines it. The active profile is reused for every
    /// trial and clipped at the trial toe by Integrate.
    /// </summary>
    private static (double Required, bool Found, string Note) FindRequiredEmbedment(ProjectModel project, ShoringSection section, IReadOnlyList<SoilLayerInterval> layers, WallSectionProperties wall, ProfileAccumulation activeProfile, ProfileAccumulation passiveProfile, bool includeWater, double excavationDepth, double wallTopDepth, double frontOccupiedDepth, bool isSupported, double activeSupportDepth, double requiredFactor, double soilDepth, HashSet<string> missingSoilData, double activeSecondSupportDepth)
    {
        // Returns null when the trial toe lies below the soil, and infinity when there is no
        // driving moment.
        double? FactorFor(double candidate)
        {
            double httc = excavationDepth + candidate;
            if (httc > soilDepth + WaterDepthTolerance)
                return null;
            ProfileAccumulation embeddedPassive = includeWater ? BuildProfile(project, section, layers, wall, WallSoilSide.Excavation, frontOccupiedDepth, section.Excavation.FrontWaterDepth, false, excavationDepth, wallTopDepth, httc, httc, missingSoilData) : passiveProfile;
            var (_, _, drivingMoment, resistingMoment) = Overturn(activeProfile, embeddedPassive, excavationDepth, httc, frontOccupiedDepth, isSupported, activeSupportDepth, activeSecondSupportDepth);
            if (drivingMoment <= 1e-9)
                return double.PositiveInfinity;
            return resistingMoment / drivingMoment;
        }

        double low = 0.0;
        double? high = null;
        // The first trial below the soil ends the whole search as not found. low keeps the last
        // trial that failed.
        for (double candidate = 0.5; candidate <= SearchCeiling + 1e-9; candidate += 0.5)
        {
            double? factor = FactorFor(candidate);
            if (factor is null)
                return (0.0, false, Dil.C("ajay19", soilDepth, soilDepth - excavationDepth));
            if (factor.Value >= requiredFactor)
            {
                high = candidate;
                break;
            }
            low = candidate;
        }
        if (high is null)
            return (0.0, false, Dil.C("ajay20", SearchCeiling, requiredFactor));
        // Example: failing at 2.5 and passing at 3.0 tries 2.55 to 2.95. The first passing value
        // is returned, rounded against the drift of repeated 0.05 steps, and 3.0 is returned if
        // none pass.
        for (double candidate = low + 0.05; candidate < high.Value - 1e-9; candidate += 0.05)
        {
            double? factor = FactorFor(candidate);
            if (factor.HasValue && factor.Value >= requiredFactor)
                return (Math.Round(candidate, 2), true, string.Empty);
        }
        return (high.Value, true, string.Empty);
    }

    /// <summary>
    /// Each grid interval is sampled twice, 1e-6 inside each end. The profile therefore keeps the
    /// values on both sides of a layer boundary or water level where stress jumps.
    /// </summary>
    private static ProfileAccumulation BuildProfile(ProjectModel project, ShoringSection section, IReadOnlyList<SoilLayerInterval> layers, WallSectionProperties wall, WallSoilSide side, double frontOccupiedDepth, double waterDepth, bool includeSurcharges, double excavationDepth, double endDepth, double searchBottom, double wallTopDepth, HashSet<string> missingSoilData)
    {
        var depths = BuildDepths(section, layers, frontOccupiedDepth, searchBottom, excavationDepth);
        var profileDepths = new List<double>(depths.Count * 2);
        var profileStresses = new List<double>(depths.Count * 2);
        bool missingAtEmbeddedStep = false;
        for (int i = 0; i < depths.Count - 1; i++)
        {
            double layerTop = depths[i];
            double layerBottom = depths[i + 1];
            if (layerBottom - layerTop <= WaterDepthTolerance)
                continue;
            double[] interiorDepths = [layerTop + WaterDepthTolerance, layerBottom - WaterDepthTolerance];
            foreach (double depth in interiorDepths)
            {
                var node = InitialStressCalculator.CalculateStressNode(project, section, layers, wall, 0, depth, side, frontOccupiedDepth, waterDepth, includeSurcharges, missingSoilData, false, true, excavationDepth, Math.Max(0.01, section.Excavation.Height), 0.0, 0.0, wallTopDepth);
                double pressure;
                if (side == WallSoilSide.Retained)
                {
                    // Missing active pressure falls back to pore water pressure. It is flagged as
                    // missing only below the excavation-side surface depth.
                    pressure = node.ActiveTotalPressure ?? node.PoreWaterPressure;
                    if (!node.ActiveTotalPressure.HasValue && depth > frontOccupiedDepth)
                        missingAtEmbeddedStep = true;
                }
                else
                {
                    pressure = node.PassiveTotalPressure ?? node.PoreWaterPressure;
                    if (!node.PassiveTotalPressure.HasValue && depth > frontOccupiedDepth)
                        missingAtEmbeddedStep = true;
                }
                profileDepths.Add(Math.Clamp(depth, layerTop, layerBottom));
                // Negative pressures are stored as zero. Sample depths are clamped back into the
                // interval.
                profileStresses.Add(Math.Max(0.0, pressure));
            }
        }
        return new ProfileAccumulation(profileDepths.ToArray(), profileStresses.ToArray(), missingAtEmbeddedStep);
    }

    /// <summary>
    /// Depths and Stresses are parallel arrays in increasing depth, as read by Integrate.
    /// </summary>
    private sealed record ProfileAccumulation(double[] Depths, double[] Stresses, bool MissingAtEmbeddedStep);
}
