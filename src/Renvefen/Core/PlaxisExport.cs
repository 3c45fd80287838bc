/*
 * Holds the switches and defaults that choose what a PLAXIS export emits, and the export's
 * outcome: script text, a preview, a command count, and warning and blocker lists.
 */
using System.Collections.Generic;

namespace Renvefen.Core;

/// <summary>
/// PLAXIS dışa aktarımının üreteceği şeyleri seçtirir.
/// </summary>
public sealed class PlaxisExportOptions
{
    public PlaxisSupportMode SupportMode { get; set; }

    public bool IncludeWater { get; set; } = true;

    public bool IncludePhases { get; set; } = true;

    public string Title { get; set; } = "RENVEFEN";

    public int SoilModel { get; set; } = 2;

    public double MeshCoarseness { get; set; } = 0.06;

    public bool IncludeComments { get; set; } = true;

    public bool IncludeSupports { get; set; } = true;

    public bool IncludeLoads { get; set; } = true;

    public bool RetainingAsPlate { get; set; }

    public double PlateThickness { get; set; } = 1.5;
}

/// <summary>
/// PLAXIS dışa aktarımının sonucu.
/// </summary>
public sealed class PlaxisExportResult
{
    public string Script { get; init; } = string.Empty;

    public string Preview { get; init; } = string.Empty;

    public int CommandCount { get; init; }

    /// <summary>
    /// Get-only but mutable, so entries are added to this one list after construction rather than
    /// by replacing it.
    /// </summary>
    public List<string> Warnings { get; } = new();

    public List<string> Blockers { get; } = new();

    /// <summary>
    /// Any entry in Blockers makes this false; warnings alone never do.
    /// </summary>
    public bool Produced => Blockers.Count == 0;
}
