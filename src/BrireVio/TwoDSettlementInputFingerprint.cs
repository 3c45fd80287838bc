/*
 * Decides whether a stored 2D settlement result still matches the project inputs it was computed
 * from. Compute gathers the relevant project, borehole and run fields into one JSON document and
 * hashes it. Damgala stamps that hash and the algorithm tag onto a result. IsCurrent later
 * recomputes the hash from the current project and compares it with the stamp. Any change to a
 * serialized field, or to the payload's shape, produces a different hash, so the result is no
 * longer treated as current.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.Json;
using BrireVio.Models;

namespace BrireVio
{
    internal static class TwoDSettlementInputFingerprint
    {
        /// <summary>
        /// Stored beside each fingerprint, so changing this string makes every previously stamped
        /// result fail IsCurrent without any hashing.
        /// </summary>
        private const string Algorithm = "SHA256/2D-v2";

        internal static string Compute(ProjectData project, TwoDSettlementResult input)
        {
            ArgumentNullException.ThrowIfNull(project);
            ArgumentNullException.ThrowIfNull(input);

            // The selected borehole is matched by name ignoring case, and the first match wins;
            // when nothing matches, every borehole field below serializes as null rather than
            // failing.
            var borehole = project.Boreholes.FirstOrDefault(item =>
                string.Equals(item.Name, input.BoreholeName, StringComparison.OrdinalIgnoreCase));
            // System.Text.Json writes anonymous-type properties in declaration order, so the same
            // inputs always give the same text and the same hash. Reordering or renaming members
            // changes the hash even when the values are unchanged.
            var payload = JsonSerializer.Serialize(new
            {
                algorithm = Algorithm,
                foundation = new
                {
                    project.Building.FoundationType,
                    project.Building.FoundationShortSide,
                    project.Building.FoundationLongSide,
                    project.Building.CircularFoundationDiameter,
                    project.Building.FoundationDepth,
                    project.Building.FoundationThickness,
                    project.Building.BuildingWeight,
                    project.Building.AveragePressure,
                    project.Building.MaximumPressure,
                    project.Building.FoundationPlanGeometryMode,
                    project.Building.FoundationPlanDxfName,
                    project.Building.FoundationPlanPolygon
                },
                settlement = new
                {
                    project.Settlement.GrossPressure,
                    project.Settlement.UseManualGrossPressure,
                    project.Settlement.CompressibleThickness,
                    project.Settlement.UseManualThickness,
                },
                water = new
                {
                    project.Soil.NoGroundWater,
                    project.Soil.GroundWaterLevel,
                    BoreholeUsesProjectGroundWater = borehole?.UseProjectGroundWater,
                    BoreholeNoGroundWater = borehole?.NoGroundWater,
                    BoreholeGroundWaterLevel = borehole?.GroundWaterLevel
                },
                settings = new
                {
                    project.Settings.ConsolidationStressMethod,
                    project.Settings.ConcreteUnitWeight,
                    project.Settings.WaterUnitWeight,
                    project.Settings.ElasticSettlementModulusMode,
                    project.Settings.SoilFlexibilityModel,
                    project.Settings.FoundationBendingLimitClass,
                    project.Settings.FoundationBendingLimitDenominator
                },
                selectedProfile = new
                {
                    borehole?.Name,
                    borehole?.TopElevation,
                    borehole?.Layers
                },
                planProfiles = project.Boreholes
                    .Where(item => item.PlanCoordinateSet)
                    .OrderBy(item => item.Name, StringComparer.Ordinal)
                    .Select(item => new { item.Name, item.PlanX, item.PlanY, item.TopElevation, item.Layers })
                    .ToList(),
                run = new
                {
                    input.BoreholeName,
                    input.FoundationB,
                    input.FoundationL,
                    input.FoundationDepth,
                    input.AnalysisThickness,
                    input.GridSpacing,
                    input.VerticalStep,
                    input.TimeYears,
                    input.LoadMode,
                    input.AppliedUniformPressure,
                    input.ServiceVerticalLoad,
                    input.ServiceMomentX,
                    input.ServiceMomentY,
                    input.PressureSurfaceMethod,
                    input.PressureProfileB,
                    input.PressureProfileL,
                    input.PressureProfileCenterValue,
                    input.AppliedSurfacePoints,
                    input.StructuralReactionDxfName,
                    input.StructuralReactionExcelName,
                    input.StructuralReactionCombination,
                    input.StructuralReactionFloor,
                    input.StructuralReactionCompressionConvention,
                    input.StructuralReactionMomentConvention,
                    input.StructuralReactionForceUnit,
                    input.StructuralReactionMomentUnit,
                    input.StructuralReactionForceScaleToTf,
                    input.StructuralReactionMomentScaleToTfm,
                    input.StructuralReactionDxfUnit,
                    input.StructuralReactionFoundationLayer,
                    input.StructuralReactionFoundationSelectionMethod,
                    input.StructuralReactionElements
                }
            });
            // SHA-256 over the UTF-8 bytes, written as 64 uppercase hex characters.
            return Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(Encoding.UTF8.GetBytes(payload)));
        }

        /// <summary>
        /// Throws on a null result here, and on a null project inside Compute, before anything is
        /// written to the result.
        /// </summary>
        internal static void Damgala(ProjectData project, TwoDSettlementResult result)
        {
            ArgumentNullException.ThrowIfNull(result);
            // The run fields are read back from this same result object, so it must already hold
            // its final run settings when it is stamped.
            result.InputFingerprint = Compute(project, result);
            result.InputFingerprintAlgorithm = Algorithm;
        }

        internal static bool IsCurrent(ProjectData project, TwoDSettlementResult result)
        {
            // Uncalculated, stale or unstamped results are rejected before any hashing takes
            // place.
            if (result == null || !result.Calculated || result.IsStale || string.IsNullOrWhiteSpace(result.InputFingerprint))
                return false;
            // A stamp made under a different algorithm tag cannot be compared, so it counts as
            // outdated.
            if (!string.Equals(result.InputFingerprintAlgorithm, Algorithm, StringComparison.Ordinal))
                return false;
            // Recomputes from the current project; editing a layer of any plan-positioned
            // borehole, for example, changes planProfiles and makes this false.
            return string.Equals(result.InputFingerprint, Compute(project, result), StringComparison.Ordinal);
        }
    }
}
