/*
 * Immutable records carrying the material and section properties of concrete, reinforcement,
 * steel, piles, strands and sheet piles, compared by value rather than by reference.
 */
namespace Iksa.Core.Services;

public sealed record ConcreteGrade(string Name, double Fck, double Fctk, double E);
public sealed record RebarGrade(string Name, double Fyk, double E);
public sealed record SteelGrade(string Name, double Fy, double E);
public sealed record PileDiameter(string Name, double Diameter);
public sealed record StrandType(string Name, double BreakingStrength, double Area);

/// <summary>
/// Holds the values exactly as passed, with no unit conversion or range checks, so callers must
/// keep them consistent.
/// </summary>
public sealed record SheetPileSection(string Name, double Height, double WidthPerElement, double Thickness, double Area, double Inertia, double ElasticSectionModulus, double PlasticSectionModulus);
