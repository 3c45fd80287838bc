/*
 * Sets up the section result grid's columns and declares the unit factor and record types that
 * hold settlement results per grid point, per layer, and per calculation point.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace BrireVio;

public partial class TwoDSettlementForm : Form
{
    private static void SetupSectionGrid(DataGridView grid)
    {
        // Cell values follow this column order: location, applied and reaction pressure, then
        // immediate, final consolidation, final total and time-t total settlements in cm.
        grid.Columns.Add("coord", "Konum (m)");
        grid.Columns.Add("p", "Uygulanan p");
        grid.Columns.Add("q", "Reaksiyon q");
        grid.Columns.Add("si", "Ani (cm)");
        grid.Columns.Add("sc", "Kons.∞ (cm)");
        grid.Columns.Add("st", "Toplam∞ (cm)");
        grid.Columns.Add("stt", "Toplam @t (cm)");
    }

    /// <summary>
    /// Converts MPa to t/m²: 1 MPa = 1000 kN/m², divided by 9.80665 kN per tonne-force gives about
    /// 101.97.
    /// </summary>
    private const decimal MpaToTm2 = 101.9716212978m;
    private static readonly bool EnableDeveloperUi = false;
    private sealed record GridPointCalculation(decimal X, decimal Y, decimal AppliedPressure, decimal BasePressure, decimal ImmediateCm, decimal ConsolidationCm, decimal TimeConsolidationCm, bool TimeAvailable)
    {
        /// <summary>
        /// Final total pairs immediate with full consolidation; TimeTotalCm below swaps in the
        /// time-limited consolidation.
        /// </summary>
        public decimal TotalCm => ImmediateCm + ConsolidationCm;
        public decimal TimeTotalCm => ImmediateCm + TimeConsolidationCm;
    }
    private sealed record LayerContribution(decimal Top, decimal Bottom, string Soil, decimal E, decimal Nu, decimal GrossStress, decimal NetStress, decimal ImmediateCm, string ConsolidationMethod, decimal ConsolidationCm, decimal CvM2Year, string Drainage, decimal DegreeOfConsolidation, decimal TimeConsolidationCm, decimal CumulativeImmediateCm, decimal CumulativeConsolidationCm, decimal CumulativeTotalCm, decimal SoilDisplacementImmediateCm, decimal SoilDisplacementConsolidationCm, decimal SoilDisplacementTotalCm);
    private sealed partial record PointSettlementCalculation(decimal ImmediateM, decimal ConsolidationM, decimal TimeConsolidationM, bool TimeAvailable, List<LayerContribution> Layers);
}
