/*
 * One linear profile piece, StartValue at Start to EndValue at End, set at creation.
 */
#nullable disable

namespace Dialogs;

internal sealed class Segment
{
    public double Start { get; init; }

    public double End { get; init; }

    public double StartValue { get; init; }

    public double EndValue { get; init; }
}
