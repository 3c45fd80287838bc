namespace Iksa.Core.Domain;

public sealed class ExcavationModel
{
    public double Height { get; set; } = 6.0; // m
    public ExcavationGeometry ExcavationGeometry { get; set; }
    public GroundGeometry GroundGeometry { get; set; }
    public WaterDiagramType WaterDiagram { get; set; }
    public double GroundSlope { get; set; } = 0.0;
    public double BenchHeight { get; set; } = 2.0;
    public double BenchWidth { get; set; } = 2.0;
    /// <summary>
    /// Width in metres of the second excavation segment.
    /// </summary>
    public double ExcavationSecondWidth { get; set; } = 2.0; // Eski Code jgenislik parametresi

    public double GroundVerticalRise { get; set; } = 1.0; // Eski Code jh1 (Sabit renvefen)
    public double GroundFirstHorizontalLength { get; set; } = 2.0; // Eski Code jl1 (Sabit renvefen)
    public double GroundSecondHorizontalLength { get; set; } = 2.0; // Eski Code jl2 (Sabit renvefen)

    public bool HasGroundwater { get; set; } = false; 
    /// <summary>
    /// Given in degrees, not radians.
    /// </summary>
    public double ExcavationDownSlopeDegrees { get; set; } = 15.0; // Derece (Eski Code)
    public double BackWaterDepth { get; set; } = 3.0; // m (Eski Code)
    public double FrontWaterDepth { get; set; } = 8.0; // m (Eski Code)
    public bool TensionCrackEnabled { get; set; } = true; // Eski Code jchktens
    /// <summary>
    /// Only meaningful while TensionCrackEnabled is true.
    /// </summary>
    public bool FillTensionCrackWithWater { get; set; } = true; // Eski Code jwtens


    /// <summary>
    /// Shallow copy: any member of reference type is shared between the copy and the original.
    /// </summary>
    public ExcavationModel Clone() => (ExcavationModel)MemberwiseClone();
}
