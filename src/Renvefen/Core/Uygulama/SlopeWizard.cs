/*
 * Defines the input and output shapes for a stepped slope. SlopeWizardSpec describes a crest, a
 * toe and an ordered list of faces separated by berms, plus back and fore slopes, side extensions,
 * bottom depth, toe elevation and layer thicknesses. It derives total height and run from the
 * faces. SlopeWizardResult carries the success flag, message, drawing segments, ground points,
 * layer lines, bench levels and notes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renvefen.Core.Uygulama;

public sealed class SlopeFaceSpec
{
    public double Horizontal { get; set; } = 6;
    public double Vertical { get; set; } = 4;
    /// <summary>Bu yüzün tepesinden bir sonraki şev yüzüne kadar olan sekı (berm) genişliği.</summary>
    public double BermWidth { get; set; } = 3;
    /// <summary>
    /// A face whose horizontal is near zero counts as vertical (90°). The defaults give atan(4/6),
    /// about 33.7°.
    /// </summary>
    public double AngleDeg => Horizontal > 1e-9 ? Math.Atan(Vertical / Horizontal) * 180 / Math.PI : 90;
    /// <summary>
    /// Horizontal per unit of vertical, or NaN for a flat face. The defaults give 6/4 = 1.5.
    /// </summary>
    public double Ratio => Vertical > 1e-9 ? Horizontal / Vertical : double.NaN;
}

public sealed class SlopeWizardSpec
{
    public double CrestLength { get; set; } = 10;
    public double ToeLength { get; set; } = 12;
    /// <summary>
    /// A new spec starts with one default face, so the totals are never empty sums.
    /// </summary>
    public List<SlopeFaceSpec> Faces { get; set; } = new() { new SlopeFaceSpec() };
    public double TotalHeight => Faces.Sum(f => f.Vertical);
    public double TotalRun
    {
        get
        {
            double run = 0;
            for (var i = 0; i < Faces.Count; i++)
            {
                run += Faces[i].Horizontal;
                // A berm is added only between faces, so the last face's BermWidth is ignored. Two
                // default faces give 6 + 3 + 6 = 15.
                if (i < Faces.Count - 1) run += Faces[i].BermWidth;
            }
            return run;
        }
    }
    public double BackSlopeHorizontal { get; set; }
    public double BackSlopeVertical { get; set; }
    public double ForeSlopeHorizontal { get; set; }
    public double ForeSlopeVertical { get; set; }
    public double LeftExtension { get; set; }
    public double RightExtension { get; set; }
    public double BottomDepth { get; set; }
    public double ToeElevation { get; set; }
    public bool UseElevations { get; set; }

    public List<double> LayerThicknesses { get; set; } = [];
}

/// <summary>Şev yüzleri arasındaki bir sekı (basamak) seviyesi.</summary>
public sealed record SlopeBenchLevel(string Name, double X, double LocalY, double Elevation);

/// <summary>Şev sihirbazının ürettiği katman sınır hattı.</summary>
public sealed record SlopeLayerLine(
    int Index, double LocalY, double Elevation,
    double Thickness, double CumulativeDepth)
{
    public double XStart { get; init; }
    public double XEnd { get; init; }
}

public sealed class SlopeWizardResult
{
    public bool Success { get; init; }
    public string Message { get; init; } = string.Empty;
    public List<DrawingSegment> Segments { get; init; } = [];
    public List<Pt> GroundPoints { get; init; } = [];
    public List<DrawingSegment> LayerSegments { get; init; } = [];
    public List<SlopeLayerLine> LayerLines { get; init; } = [];

    /// <summary>Şev yüzleri arasındaki sekı seviyeleri.</summary>
    public List<SlopeBenchLevel> BenchLevels { get; init; } = [];
    public IReadOnlyList<string> Notes { get; init; } = [];
}
