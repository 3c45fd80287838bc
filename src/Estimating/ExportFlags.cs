/*
 * Describes an export or report request: FileAction tells which kind of output a section choice is
 * made for, and ExportFlags holds one on/off switch per section. The switches are init-only, so a
 * choice is fixed once it is built, and any switch left out of the initializer stays false.
 * CreateAllEnabled returns a new choice with all fifteen sections on.
 */
namespace Estimating;

/// <summary>Which kind of output the section choice (EstimateForm) is made for.</summary>
internal enum FileAction
{
    /// <summary>
    /// Export is the first member, so it is also the value of default(FileAction).
    /// </summary>
    Export,
    Standard,
    Advanced,
    DataExport,
    Report
}

/// <summary>The sections chosen for an export or report (EstimateForm.Options).</summary>
internal sealed class ExportFlags
{
    public bool IncludeSummary { get; init; }
    public bool IncludeProject { get; init; }
    public bool IncludeCoordinates { get; init; }
    public bool IncludeNotes { get; init; }
    public bool IncludeLoads { get; init; }
    public bool IncludeDetails { get; init; }
    public bool IncludeCharts { get; init; }
    public bool IncludeRevisions { get; init; }
    public bool IncludeMaterials { get; init; }
    public bool IncludeFormulas { get; init; }
    public bool IncludeComments { get; init; }
    public bool IncludeLinks { get; init; }
    public bool IncludeHeaders { get; init; }
    public bool IncludeFooters { get; init; }
    public bool IncludeAppendix { get; init; }

    public static ExportFlags CreateAllEnabled() => new ExportFlags
    {
        IncludeSummary = true,
        IncludeProject = true,
        IncludeCoordinates = true,
        IncludeNotes = true,
        IncludeLoads = true,
        IncludeDetails = true,
        IncludeCharts = true,
        IncludeRevisions = true,
        IncludeMaterials = true,
        IncludeFormulas = true,
        IncludeComments = true,
        IncludeLinks = true,
        IncludeHeaders = true,
        IncludeFooters = true,
        IncludeAppendix = true,
    };
}
