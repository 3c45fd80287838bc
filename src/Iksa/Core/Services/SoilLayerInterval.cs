/*
 * Immutable record pairing a numbered, named soil layer with its top and bottom depths.
 */
using Iksa.Core.Domain;

namespace Iksa.Core.Services;

public sealed record SoilLayerInterval(
    int LayerNumber,
    string LayerName,
    double TopDepth,
    double BottomDepth,
    SoilLayer Layer);
