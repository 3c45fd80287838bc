namespace Iksa.Core.Services;

/// <summary>
/// One strut or brace support line result.
/// </summary>
/// <param name="Number">Model row number.</param>
/// <param name="Depth">Connection depth along the wall, in meters.</param>
/// <param name="SectionArea">Equivalent annular section area, in square meters.</param>
/// <param name="AxialRigidity">Section area multiplied by elastic modulus, in kN.</param>
/// <param name="AxialSpringStiffness">Axial member spring, EA / L, in kN/m.</param>
/// <param name="HorizontalSpringPerMeter">Member spring divided by line spacing, in kN/m per running meter.</param>
/// <param name="PreloadPerMeter">Horizontal running force from preload, in kN/m.</param>
/// <param name="Note">Short traceability note.</param>
public sealed record StrutSpringResult(
    int Number,
    double Depth,
    double SectionArea,
    double AxialRigidity,
    double AxialSpringStiffness,
    double HorizontalSpringPerMeter,
    double PreloadPerMeter,
    string Note);
