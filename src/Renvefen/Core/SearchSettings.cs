/*
 * Holds the tunable parameters of the slip-surface search as mutable properties with defaults:
 * node and radius counts, grid sizes, generator switches and limits, wedge angle bounds,
 * refinement limits, and runtime-only fields such as the progress callback, cancellation token and
 * precomputed candidates. WedgeAngleWindow turns a friction angle into clipped active and passive
 * angle ranges, ForQuality builds a profile by overriding a few defaults on a fresh instance, and
 * Kopya makes a shallow copy. Properties marked JsonIgnore are left out by System.Text.Json, so
 * after a save and load they return to their initializer values.
 */
using System;
using System.Collections.Generic;

namespace Renvefen.Core;

/// <summary>
/// Kayma yuzeyi arama parametreleri (AGSFULL karsiliklari) ve galeri-tarama uzantilari.
/// </summary>
public sealed class SearchSettings
{
    // ---------------- AGSFULL ANA ----------------
    public int EntryNodes { get; set; } = 26;          // ASTNODEYERTARA
    public int ExitNodes { get; set; } = 26;           // ASTNODEYERCIKIS
    public int MinimumNodesPerSegment { get; set; } = 4; // USTNODETARA
    /// <summary>
    /// A plain new instance gets 34 here, a value none of the ForQuality profiles produce (they set
    /// 30, 0 or 50), so the two ways of building settings do not agree.
    /// </summary>
    public int MaximumNodes { get; set; } = 34;        // USTNODETOPLAM

    public int RadiusIncrements { get; set; } = 18;    // ASTYATAYRADSAYISI
    public double RadiusFactorMax { get; set; } = 40.0; // ASTYATAYRADOR

    public int GridNx { get; set; } = 13;              // ASTGALERIX
    public int GridNy { get; set; } = 13;              // ASTGALERIY
    public int TangentLevelsPerCenter { get; set; } = 14; // ASTGALERIKUSP

    public double MaxAlphaDeg { get; set; } = 77.5;    // ASTALFA
    public int ThreePointSamples { get; set; } = 12;   // ASTUCNOKTATARA
    public double ThreePointOffsetRatio { get; set; } = 0.15; // ASTOFSETKATSAYISI

    public double MinimumDepth { get; set; } = 0.2;    // ASTMINDERINLIK
    public double MinimumHorizontalLength { get; set; } = 0.4; // ASTMINYATAY

    public bool Parallel { get; set; } = true;         // ANAHANGIPARALEL

    // ---------------- uretec anahtarlari ----------------
    public bool UseEntryExit { get; set; } = true;
    public bool UseCenterGrid { get; set; } = true;
    public bool UseThreePoint { get; set; } = true;
    public bool UseLayerTangent { get; set; } = true;
    public bool UseComposite { get; set; } = true;
    public bool UseWeakLayer { get; set; } = true;
    public int WeakLayerMaximumInterfaces { get; set; } = 4;
    public int WeakLayerMaximumPerInterface { get; set; } = 900;
    public double WeakLayerMinimumContact { get; set; } = 1.0;
    public bool UseUndermining { get; set; } = true;
    public int UnderminingStartPoints { get; set; } = 9;
    public int UnderminingExitPoints { get; set; } = 14;
    public int UnderminingSagSteps { get; set; } = 6;
    public bool UseWedge { get; set; } = true;

    // ---- Cunta: iki ayri derece araligi (aktif / pasif) ----
    // Aktif pencere 45+phi/2, pasif pencere 45-phi/2 etrafinda kurulur.
    public double WedgeActiveMinDeg { get; set; } = 20.0;
    /// <summary>
    /// The Min and Max values clip the windows built in WedgeAngleWindow, while the HalfWidth
    /// values set how far each window reaches either side of its centre.
    /// </summary>
    public double WedgeActiveMaxDeg { get; set; } = 80.0;
    public double WedgeActiveHalfWidthDeg { get; set; } = 15.0;
    public int WedgeActiveSteps { get; set; } = 5;
    public double WedgePassiveMinDeg { get; set; } = 5.0;
    public double WedgePassiveMaxDeg { get; set; } = 50.0;
    public double WedgePassiveHalfWidthDeg { get; set; } = 12.0;
    public int WedgePassiveSteps { get; set; } = 4;

    /// <summary>phiDeg icin sinirlara kirpilmis aktif (A1, A2) ve pasif (P1, P2)
    /// aci araliklari.</summary>
    public (double A1, double A2, double P1, double P2) WedgeAngleWindow(double phiDeg)
    {
        // For phiDeg 30: aMid 60 and pMid 30 give active 45 to 75 and passive 18 to 42, none
        // clipped; for phiDeg 60 the active window is 60 to 80 (capped from 90 by
        // WedgeActiveMaxDeg) and the passive one 5 to 27 (raised from 3 by WedgePassiveMinDeg).
        double aMid = 45.0 + phiDeg / 2.0;
        double pMid = 45.0 - phiDeg / 2.0;
        double a1 = Math.Max(aMid - WedgeActiveHalfWidthDeg, WedgeActiveMinDeg);
        double a2 = Math.Min(aMid + WedgeActiveHalfWidthDeg, WedgeActiveMaxDeg);
        double p1 = Math.Max(pMid - WedgePassiveHalfWidthDeg, WedgePassiveMinDeg);
        double p2 = Math.Min(pMid + WedgePassiveHalfWidthDeg, WedgePassiveMaxDeg);
        return (a1, a2, p1, p2);
    }
    public int WedgeBaseLevels { get; set; } = 6;
    public int WedgeBasePositions { get; set; } = 7;
    public int WedgeBaseWidths { get; set; } = 6;

    public bool UseInfiniteSlopeCheck { get; set; } = true;

    // ---------------- Iyilestirme ----------------
    public bool Refine { get; set; } = true;
    public int RefineTopN { get; set; } = 6;
    public int RefinePasses { get; set; } = 5;          // ASTIYILESTIRMET
    public int RefineMaxSteps { get; set; } = 40;       // ASTITURDONGU
    public double RefineTolerance { get; set; } = 1e-4; // ASTITURTOLERLFS
    public double RefineMinimumStep { get; set; } = 1e-3; // ASTITURDELTAMIN
    /// <summary>
    /// No initializer, so it is false by default, unlike the Refine switch above it.
    /// </summary>
    public bool RefineWedges { get; set; }              // ASTITURCUNTA

    // ---------------- Genel ----------------
    public int MinimumSliceCount { get; set; } = 8;
    public Action<double, string>? Progress { get; set; }
    public int ReportedCandidatesPerGenerator { get; set; } = 400;
    public double WallX { get; set; } = double.NaN;
    public double WallToeY { get; set; } = double.NaN;

    // ---------------- Uyum politikasi ----------------
    public double KaziyaDegmeliX { get; set; } = double.NaN;
    /// <summary>
    /// Starts as an empty list; Kopya does not duplicate it, so adding ranges through a copy also
    /// changes the original.
    /// </summary>
    public List<(double X1, double X2)> RijitTemelAraliklari { get; set; } = [];
    public SolverChoice Solver { get; set; }
    public bool GleKabulEdilebilirlik { get; set; } = false;
    public bool GleDonatiDilimde { get; set; } = false;
    public bool GleSaglam { get; set; }
    public bool OtomatikYedek { get; set; } = false;
    public double GleOnElemeCarpani { get; set; }
    public double GleMinimumMAlpha { get; set; } = double.NaN;
    public double GleMakullukAltCarpan { get; set; } = 0.50;

    public double GlePoligonalBantAlt { get; set; } = double.NaN;
    public bool RenvefenUyarilari { get; set; } = false;

    // ---------------- Hizli tarama alanlari ----------------
    /// <summary>Hizli taramada uretec basina azami aday.</summary>
    [System.Text.Json.Serialization.JsonIgnore]
    public int GleHizliUretecBasina { get; set; }
    /// <summary>Hizli taramada kullanilacak genel tepe aday sayisi.</summary>
    [System.Text.Json.Serialization.JsonIgnore]
    public int GleHizliGenelAday { get; set; } = 40;
    [System.Text.Json.Serialization.JsonIgnore]
    public int GleHizliKomsu { get; set; } = 6;

    /// <summary>
    /// Defaults to CancellationToken.None, which can never be cancelled; because of JsonIgnore a
    /// loaded instance always starts with None again, so a cancellable token has to be assigned
    /// after loading.
    /// </summary>
    [System.Text.Json.Serialization.JsonIgnore]
    public System.Threading.CancellationToken Iptal { get; set; } = System.Threading.CancellationToken.None;
    /// <summary>
    /// Holds a reference to another SearchSettings instance; Kopya copies only the reference, so a
    /// copy and its source share the same nested settings.
    /// </summary>
    [System.Text.Json.Serialization.JsonIgnore]
    public SearchSettings? TbdyYanAyar { get; set; }

    [System.Text.Json.Serialization.JsonIgnore]
    public IReadOnlyList<SearchCandidate>? HazirDegerlendirme { get; set; }
    public ElemanBloguKisiti? ElemanBloguKisiti { get; set; }

    [System.Text.Json.Serialization.JsonIgnore]
    public List<Pt>? DuvarGovdesi { get; set; }

    // ---------------- Siklastirma ----------------
    [System.Text.Json.Serialization.JsonIgnore]
    public int SiklastirmaTur { get; set; }
    [System.Text.Json.Serialization.JsonIgnore]
    public int SiklastirmaBolge { get; set; }
    /// <summary>
    /// MemberwiseClone copies value fields, but reference-typed members such as Progress,
    /// RijitTemelAraliklari, ElemanBloguKisiti, DuvarGovdesi, HazirDegerlendirme and TbdyYanAyar
    /// stay shared with the original.
    /// </summary>
    public SearchSettings Kopya() => (SearchSettings)MemberwiseClone();

    /// <summary>Quality profile equivalent to the old GUALIQ setting.</summary>
    public static SearchSettings ForQuality(SearchQuality quality)
    {
        // Starts from a fresh instance so every field not named below keeps its default; Fast
        // lowers node, radius, grid and refinement counts, Detailed sets MaximumNodes to 0 and
        // RefinePasses to 6, and any other value takes the default branch with 50 nodes and 16
        // radius increments.
        var s = new SearchSettings();
        switch (quality)
        {
            case SearchQuality.Fast:
                s.MaximumNodes = 30;
                s.RadiusIncrements = 12;
                s.GridNx = 9;
                s.GridNy = 9;
                s.RefinePasses = 3;
                break;
            case SearchQuality.Detailed:
                s.MaximumNodes = 0;
                s.RadiusIncrements = 18;
                s.RefinePasses = 6;
                break;
            default:
                s.MaximumNodes = 50;
                s.RadiusIncrements = 16;
                break;
        }
        return s;
    }
}
