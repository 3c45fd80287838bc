/*
 * Result shapes for axial force: normal force nodes by depth with notes, toe resistance and
 * general notes.
 */
namespace Iksa.Core.Services;

public sealed record AxialForceNode(double Depth, double NormalForce, string Note);

public sealed class AxialForceResult
{
    public IReadOnlyList<AxialForceNode> Nodes { get; init; } = Array.Empty<AxialForceNode>();
    public double ToeResistance { get; init; }
    public IReadOnlyList<string> Notes { get; init; } = Array.Empty<string>();
}
