/*
 * Holds a project's saved state in three mutable classes. ProjectFile carries header fields,
 * analysis settings and lists of segments, materials, assignments, anchors and line loads;
 * ProjectAnchor and ProjectLineLoad describe two of those list item types. Each list on
 * ProjectFile starts empty rather than null, except Asamalar and WizardGround. Many settings have
 * defaults, so a newly constructed ProjectFile already has values to read. Nullable members stand
 * for optional sections that are absent when null.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Renvefen.Core.Uygulama;

public sealed class ProjectFile
{
    public string Format { get; set; } = FormatSabitleri.FormatDegeri;
    public int Version { get; set; } = 1;
    public string Name { get; set; } = FormatSabitleri.DosyaTipiAdi;
    public string Notes { get; set; } = string.Empty;
    /// <summary>
    /// DateTime.Now gives local time, not UTC. It is taken at construction, so a new instance keeps
    /// its creation time until SavedAt is overwritten.
    /// </summary>
    public DateTime SavedAt { get; set; } = DateTime.Now;
    public List<ProjectSegment> Segments { get; set; } = new();
    public List<ProjectMaterial> Materials { get; set; } = new();
    public List<ProjectAssignment> Assignments { get; set; } = new();
    public List<ProjectAnchor> Anchors { get; set; } = new();
    public List<ProjectLineLoad> LineLoads { get; set; } = new();
    public bool SeismicEnabled { get; set; }
    public double Sds { get; set; } = 0.8;
    public double St { get; set; } = 1.0;
    public bool RoundSeismicCoefficients { get; set; }
    public double WaterUnitWeight { get; set; } = 9.807;
    public BoslukSuyuAgi? SizmaUAlani { get; set; }
    public bool SizmaUAlaniniKullan { get; set; }
    public int MinimumSliceCount { get; set; } = 30;
    public double? CuArtisiVarsayilan { get; set; }
    public string? KohezyonTerimi { get; set; }
    public double RequiredFactorStatic { get; set; } = 1.5;
    public double RequiredFactorSeismic { get; set; } = 1.1;
    public int ReportedCandidatesPerGenerator { get; set; } = 400;
    public string SoilNailWizard { get; set; } = string.Empty;
    public RenvefenKaplamaGirdisi? RenvefenKaplama { get; set; }
    public List<RenvefenAsama>? Asamalar { get; set; }
    public GeriAnalizSonucu? GeriAnaliz { get; set; }
    public string? DesignBasis { get; set; }
    public PartialFactors? PartialFactors { get; set; }
    public ZeminCivisiAyarlari? SoilNailSettings { get; set; }
    public SlopeWizardSpec? WizardSpec { get; set; }
    /// <summary>
    /// The type does not fix the length of each inner array; any length is accepted.
    /// </summary>
    public List<double[]>? WizardGround { get; set; }
    public PlaxisAktarimAyarlari? PlaxisExport { get; set; }
    public double? PlanKuzeyAcisi { get; set; }
}

public sealed class ProjectAnchor
{
    public string Name { get; set; } = string.Empty;
    public string Kind { get; set; } = AnalizTuru.Manuel;
    /// <summary>
    /// Starts true, so a newly created anchor is active unless it is switched off.
    /// </summary>
    public bool Active { get; set; } = true;
    public double HeadX { get; set; }
    public double HeadY { get; set; }
    public double AngleDeg { get; set; }
    public bool PointsLeft { get; set; }
    public double FreeLength { get; set; }
    public double BondLength { get; set; }
    public double DesignForce { get; set; }
    public double HorizontalSpacing { get; set; }
    public double ShearCapacity { get; set; }
    public double ShearAnchorageLength { get; set; }
    public double BondResistancePerMetre { get; set; }
    public string SubType { get; set; } = string.Empty;
    public double MomentCapacity { get; set; }
    public double HingeSpacing { get; set; }
    public ShearInputs? Shear { get; set; }
}

public sealed class ProjectLineLoad
{
    public int Number { get; set; }
    public string Name { get; set; } = string.Empty;
    public bool Active { get; set; } = true;
    /// <summary>
    /// NaN rather than zero marks "not set", so it cannot be mistaken for a real coordinate of 0.
    /// Every comparison with NaN is false, so test it with double.IsNaN.
    /// </summary>
    public double TransferY { get; set; } = double.NaN;
    public bool RijitTemel { get; set; }
    /// <summary>
    /// X and Q are two independent lists, and this class does not keep their lengths equal.
    /// </summary>
    public List<double> X { get; set; } = new();
    public List<double> Q { get; set; } = new();
}
