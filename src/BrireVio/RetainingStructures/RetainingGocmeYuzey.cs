/*
 * Immutable record pairing an Fs value with a read-only list of RPoint.
 */
using System.Collections.Generic;

namespace BrireVio.RetainingStructures
{
    public sealed record RetainingGocmeYuzey(
        double Fs,
        IReadOnlyList<RPoint> Noktalar);
}
