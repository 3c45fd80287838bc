/*
 * Holds the outcome of a shoring stability analysis in two immutable records.
 * ShoringStabilityResult carries the governing figures for a whole run, and CaseDetail carries the
 * same kind of figures for one named case, reached through the CaseDetails dictionary. Every
 * public property is init-only, and most are backed by a private readonly field, so values can be
 * set only in an object initializer and stay fixed afterwards. When a property is left unset,
 * strings and collections read as empty, a few factors read as NaN, and other numbers and flags
 * read as zero or false.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using QuadeLin.Cizim;

namespace Renvefen.Core.Integration;

/// <summary>
/// Result for a single case. Values are stored exactly as the caller supplies them, and nothing
/// checks one field against another.
/// </summary>
public sealed class CaseDetail {
    private readonly bool _tbdyTouchesModelBoundary;
    private readonly bool _touchesModelBoundary;
    private readonly double _factorOfSafety;
    private readonly double _requiredFactor;
    private readonly bool _passed;
    private readonly double _xEntry;
    private readonly double _xExit;
    private readonly int _sliceCount;
    private readonly int _totalGenerated;
    private readonly int _totalValid;

    /// <summary>
    /// Free-form case label. This class does not tie it to any dictionary key, so a caller filling
    /// CaseDetails has to keep the key and this label in step.
    /// </summary>
    public string Case { get; init; } = string.Empty;
    public string GoverningMethod { get; init; } = string.Empty;
    /// <summary>
    /// An unset value reads as NaN, not zero, so test it with double.IsNaN. FactorOfSafety, by
    /// contrast, reads 0 when unset and cannot be told apart from a real zero.
    /// </summary>
    public double TbdyFactorOfSafety { get; init; } = double.NaN;
    public IReadOnlyList<(double X, double Y)> TbdyCriticalSurface { get; init; } = [];
    public bool TbdyTouchesModelBoundary { get => _tbdyTouchesModelBoundary; init => _tbdyTouchesModelBoundary = value; }
    public bool TouchesModelBoundary { get => _touchesModelBoundary; init => _touchesModelBoundary = value; }
    public string ModelBoundaryPlace { get => _modelBoundaryPlace; init => _modelBoundaryPlace = value; }
    public double FactorOfSafety { get => _factorOfSafety; init => _factorOfSafety = value; }
    public double RequiredFactor { get => _requiredFactor; init => _requiredFactor = value; }
    /// <summary>
    /// Passed is stored, not derived. Nothing here compares FactorOfSafety with RequiredFactor, so
    /// the caller must keep the three values consistent.
    /// </summary>
    public bool Passed { get => _passed; init => _passed = value; }
    public double XEntry { get => _xEntry; init => _xEntry = value; }
    public double XExit { get => _xExit; init => _xExit = value; }
    public string Generator { get => _generator; init => _generator = value; }
    public int SliceCount { get => _sliceCount; init => _sliceCount = value; }
    public int TotalGenerated { get => _totalGenerated; init => _totalGenerated = value; }
    public int TotalValid { get => _totalValid; init => _totalValid = value; }
    public IReadOnlyList<(double X, double Y)> CriticalSurface { get => _criticalSurface; init => _criticalSurface = value; }
    public IReadOnlyList<SliceGeometry> Slices { get => _slices; init => _slices = value; }
    /// <summary>
    /// Each entry pairs a factor F with the surface points it was computed for. The list keeps
    /// whatever order the caller built it in.
    /// </summary>
    public IReadOnlyList<(double F, IReadOnlyList<(double X, double Y)> Surf)> AllSurfaces { get => _allSurfaces; init => _allSurfaces = value; }
    public IReadOnlyList<MethodResult> MethodResults { get => _methodResults; init => _methodResults = value; }

    /// <summary>
    /// These reference-type fields start as empty values, so a reader sees an empty string or an
    /// empty list rather than null when the initializer omits the property. Passing null explicitly
    /// in the initializer would still store null.
    /// </summary>
    private readonly string _modelBoundaryPlace = string.Empty;
    private readonly string _generator = string.Empty;
    private readonly IReadOnlyList<(double X, double Y)> _criticalSurface = [];
    private readonly IReadOnlyList<SliceGeometry> _slices = [];
    private readonly IReadOnlyList<(double F, IReadOnlyList<(double X, double Y)> Surf)> _allSurfaces = [];
    private readonly IReadOnlyList<MethodResult> _methodResults = [];
}

/// <summary>
/// Aggregate result of a run. It holds the governing factor and case, the support and pile figures,
/// search statistics, and per-case breakdowns in CaseDetails.
/// </summary>
public sealed class ShoringStabilityResult {
    private readonly bool _success;
    private readonly double _factorOfSafety;
    private readonly bool _tbdyTouchesModelBoundary;
    private readonly bool _touchesModelBoundary;
    private readonly double _requiredFactor;
    private readonly bool _passed;
    private readonly double _xEntry;
    private readonly double _xExit;
    private readonly double _maxDepth;
    private readonly int _sliceCount;
    private readonly double _anchorResistingContribution;
    private readonly double _supportContributionHorizontal;
    private readonly bool _supportCriterionIsForce;
    private readonly int _pileIntactCount;
    private readonly int _pileCutCount;
    /// <summary>
    /// Nullable so that three states stay distinct: true, false, and null when the caller gave no
    /// value.
    /// </summary>
    private readonly bool? _criticalCutsWall;
    private readonly double _wallShearContribution;
    private readonly double _wallToeY;
    private readonly int _activeAnchorCount;
    private readonly double _infiniteSlopeFactor;
    private readonly int _totalGenerated;
    private readonly int _totalValid;
    /// <summary>
    /// Starts at NaN, like _pileIntactFactor below, so an unset factor can be told apart from a
    /// computed zero.
    /// </summary>
    private readonly double _tbdyFactorOfSafety = double.NaN;
    private readonly IReadOnlyList<(double X, double Y)> _tbdyCriticalSurface = [];
    private readonly IReadOnlyDictionary<string, double> _tbdyAllCases = new Dictionary<string, double>();

    public bool Success { get => _success; init => _success = value; }
    public string Message { get => _message; init => _message = value; }
    public double FactorOfSafety { get => _factorOfSafety; init => _factorOfSafety = value; }
    public string GoverningMethod { get => _governingMethod; init => _governingMethod = value; }
    public double TbdyFactorOfSafety { get => _tbdyFactorOfSafety; init => _tbdyFactorOfSafety = value; }
    public IReadOnlyList<(double X, double Y)> TbdyCriticalSurface { get => _tbdyCriticalSurface; init => _tbdyCriticalSurface = value; }
    public bool TbdyTouchesModelBoundary { get => _tbdyTouchesModelBoundary; init => _tbdyTouchesModelBoundary = value; }
    /// <summary>
    /// Maps case names to factors, separately from AllCases. Each dictionary is filled only by what
    /// the caller passes in.
    /// </summary>
    public IReadOnlyDictionary<string, double> TbdyAllCases { get => _tbdyAllCases; init => _tbdyAllCases = value; }
    public bool TouchesModelBoundary { get => _touchesModelBoundary; init => _touchesModelBoundary = value; }
    public string ModelBoundaryPlace { get => _modelBoundaryPlace; init => _modelBoundaryPlace = value; }
    public string ModelBoundaryWarning { get => _modelBoundaryWarning; init => _modelBoundaryWarning = value; }
    public string GoverningCase { get => _governingCase; init => _governingCase = value; }
    public double RequiredFactor { get => _requiredFactor; init => _requiredFactor = value; }
    public bool Passed { get => _passed; init => _passed = value; }
    public double XEntry { get => _xEntry; init => _xEntry = value; }
    public double XExit { get => _xExit; init => _xExit = value; }
    public double MaxDepth { get => _maxDepth; init => _maxDepth = value; }
    public int SliceCount { get => _sliceCount; init => _sliceCount = value; }
    public string Generator { get => _generator; init => _generator = value; }
    public double AnchorResistingContribution { get => _anchorResistingContribution; init => _anchorResistingContribution = value; }
    public double SupportContributionHorizontal { get => _supportContributionHorizontal; init => _supportContributionHorizontal = value; }
    public bool SupportCriterionIsForce { get => _supportCriterionIsForce; init => _supportCriterionIsForce = value; }

    /// <summary>
    /// Computed on every read and has no setter, so it always follows its three inputs. For
    /// example, with SupportCriterionIsForce true, SupportContributionHorizontal 120 and
    /// AnchorResistingContribution 80, it returns 120; with the flag false it returns 80.
    /// </summary>
    public double SupportContributionUsed => SupportCriterionIsForce ? SupportContributionHorizontal : AnchorResistingContribution;
    public double PileIntactFactor { get => _pileIntactFactor; init => _pileIntactFactor = value; }
    public int PileIntactCount { get => _pileIntactCount; init => _pileIntactCount = value; }
    public int PileCutCount { get => _pileCutCount; init => _pileCutCount = value; }
    public bool? CriticalCutsWall { get => _criticalCutsWall; init => _criticalCutsWall = value; }
    public double WallShearContribution { get => _wallShearContribution; init => _wallShearContribution = value; }
    public double WallToeY { get => _wallToeY; init => _wallToeY = value; }
    public int ActiveAnchorCount { get => _activeAnchorCount; init => _activeAnchorCount = value; }
    public double InfiniteSlopeFactor { get => _infiniteSlopeFactor; init => _infiniteSlopeFactor = value; }
    public IReadOnlyDictionary<string, double> BestPerGenerator { get => _bestPerGenerator; init => _bestPerGenerator = value; }
    public int TotalGenerated { get => _totalGenerated; init => _totalGenerated = value; }
    public int TotalValid { get => _totalValid; init => _totalValid = value; }
    public IReadOnlyList<(double X, double Y)> CriticalSurface { get => _criticalSurface; init => _criticalSurface = value; }
    public IReadOnlyList<(double F, IReadOnlyList<(double X, double Y)> Surf)> AllSurfaces { get => _allSurfaces; init => _allSurfaces = value; }
    public IReadOnlyList<SliceGeometry> Slices { get => _slices; init => _slices = value; }
    public IReadOnlyList<MethodResult> MethodResults { get => _methodResults; init => _methodResults = value; }
    /// <summary>
    /// Keyed by case name and empty by default. Readers should use TryGetValue when a case may be
    /// absent, rather than the indexer.
    /// </summary>
    public IReadOnlyDictionary<string, CaseDetail> CaseDetails { get => _caseDetails; init => _caseDetails = value; }
    public IReadOnlyDictionary<string, double> AllCases { get => _allCases; init => _allCases = value; }
    public IReadOnlyList<string> Diagnostics { get => _diagnostics; init => _diagnostics = value; }
    /// <summary>
    /// JsonIgnore leaves KritikAdaylar out of System.Text.Json output. The candidates are therefore
    /// available only to in-process callers and come back empty after a serialize and deserialize
    /// round trip.
    /// </summary>
    [JsonIgnore]
    public IReadOnlyList<SearchCandidate> KritikAdaylar { get => _criticalCandidates; init => _criticalCandidates = value; }

    private readonly string _message = string.Empty;
    private readonly string _governingMethod = string.Empty;
    private readonly string _modelBoundaryPlace = string.Empty;
    private readonly string _modelBoundaryWarning = string.Empty;
    private readonly string _governingCase = string.Empty;
    private readonly string _generator = string.Empty;
    /// <summary>
    /// NaN marks that no intact-pile factor was supplied. A value of zero would look like a real
    /// result.
    /// </summary>
    private readonly double _pileIntactFactor = double.NaN;
    private readonly IReadOnlyDictionary<string, double> _bestPerGenerator = new Dictionary<string, double>();
    private readonly IReadOnlyList<(double X, double Y)> _criticalSurface = [];
    private readonly IReadOnlyList<(double F, IReadOnlyList<(double X, double Y)> Surf)> _allSurfaces = [];
    private readonly IReadOnlyList<SliceGeometry> _slices = [];
    private readonly IReadOnlyList<MethodResult> _methodResults = [];
    private readonly IReadOnlyDictionary<string, CaseDetail> _caseDetails = new Dictionary<string, CaseDetail>();
    private readonly IReadOnlyDictionary<string, double> _allCases = new Dictionary<string, double>();
    /// <summary>
    /// Uses the shared empty array, which cannot be modified through the read-only interface.
    /// </summary>
    private readonly IReadOnlyList<string> _diagnostics = System.Array.Empty<string>();
    private readonly IReadOnlyList<SearchCandidate> _criticalCandidates = [];
}
