/*
 * Declares private immutable records that carry report data between MainForm members: template
 * inspection results, section rules, special soil-condition flags, basement wall pressures and a
 * consolidation lab snapshot. None of them has behaviour.
 */
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text.Json;
using System.Windows.Forms;
using GeoteknikPro;
using QuadeLin.Korelasyon.Ui;
using BrireVio.Models;

namespace BrireVio
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Record equality compares the two HashSet members by reference, so inspections with equal
        /// contents differ unless they share the same sets.
        /// </summary>
        private sealed record ReportTemplateInspection(
            int PlaceholderOccurrenceCount,
            HashSet<string> Placeholders,
            HashSet<string> ShapeDescriptions);

        /// <summary>
        /// Available defaults to true, so a rule built without that argument counts as available.
        /// </summary>
        private sealed record ReportSectionRule(
            string Id,
            string Title,
            int Level,
            bool Available = true);

        private sealed record ReportSpecialConditions(
            bool OrganicOver3m,
            bool HighPlasticityOver8m,
            bool SoftClayOver35m,
            bool SoftHighPiWetOver3m,
            bool SensitiveClay);

        /// <summary>
        /// The combined values are stored as given; nothing here derives them from the soil and
        /// water parts.
        /// </summary>
        private sealed record BasementPressurePoint(
            decimal Depth,
            decimal StaticSoil,
            decimal StaticWater,
            decimal StaticCombined,
            decimal DynamicSoil,
            decimal DynamicWater,
            decimal DynamicCombined);

        /// <summary>
        /// Points stays mutable after construction, and equality compares only the list reference.
        /// </summary>
        private sealed record BasementReportSnapshot(
            decimal WallHeight,
            decimal WaterHeight,
            decimal GammaNatural,
            decimal Surcharge,
            decimal DynamicSoil,
            decimal DynamicWaterResultant,
            decimal DynamicWaterEffectDepth,
            string SoilDescription,
            List<BasementPressurePoint> Points);

        private sealed partial record ReportConsolidationLabSnapshot(
            SoilLayer Layer,
            int LayerNumber,
            decimal EffectiveStressKpa,
            AnalysisMath.ConsolidationCurveCalculation Calculation,
            string Mode);
    }
}
