/*
 * Declares two private immutable record types inside the partial MainForm that carry settlement
 * sensitivity points and per-depth SPT calculation values; they hold data only and have no logic
 * of their own.
 */
using System.Text.Json;
using System.IO.Compression;
using System.Windows.Forms;
using QuadeLin.Korelasyon.Ui;
using Renvefen.Ui;
using Garnerex.Ui;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using GarbeRia;
using ZeminIyilestirme.Ui;
using Iksa.Ui;
using KazikTemelleri.Ui;
using VeriRaporu.Ui;

namespace BrireVio;

public partial class MainForm : Form
{
    /// <summary>
    /// Positional record with value-based equality over all six decimal components, so two points
    /// with identical values compare equal.
    /// </summary>
    private sealed record SettlementSensitivityPoint(decimal H, decimal ElasticModulus, decimal PoissonRatio, decimal Is, decimal If, decimal SettlementCm);
    /// <summary>
    /// KSigma is the only optional component, so it has to stay last and takes 1 when a caller
    /// omits it.
    /// </summary>
    private sealed record SptCalculation(
        decimal Depth,
        int RawN,
        string SoilCode,
        decimal FineContent,
        decimal TotalStress,
        decimal WaterStress,
        decimal EffectiveStress,
        decimal Cn,
        decimal Cr,
        decimal Cs,
        decimal Cb,
        decimal Ce,
        decimal Alpha,
        decimal Beta,
        decimal N60,
        decimal N1_60,
        decimal N1_60F,
        decimal Rd,
        decimal Crr,
        decimal Cm,
        decimal TauResistance,
        decimal TauEarthquake,
        decimal SafetyFactor,
        string Result,
        string Explanation,
        bool CrrApplicable,
        bool FsApplicable,
        decimal KSigma = 1m);
}
