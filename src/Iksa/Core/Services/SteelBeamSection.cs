/*
 * Holds a named steel beam cross-section's dimensions and section properties as one immutable
 * value.
 */
using System.Text.Json.Serialization;
using Iksa.Core.Services;

namespace Iksa.Core.Services
{
    /// <summary>
    /// Positional record, so equality compares all nine values, including Name.
    /// </summary>
    public sealed record SteelBeamSection(
    string Name,
    double Height,
    double Width,
    double WebThickness,
    double FlangeThickness,
    double Area,
    double InertiaStrongAxis,
    double InertiaWeakAxis,
    double ElasticSectionModulus);
}
