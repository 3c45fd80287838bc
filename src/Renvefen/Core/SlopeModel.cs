using System.Collections.Generic;

namespace Renvefen.Core;

public sealed partial class SlopeModel {
    /// <summary>Modelin Polyline-alanları: zemin yüzeyi, ilk tabaka dışındaki tabaka üst sınırları ve varsa su seviyesi.</summary>
    public IEnumerable<Polyline> Polylines() {
        yield return GroundSurface;
        // Starts at 1, so the first layer's top boundary is not yielded. The ground surface stands
        // in for it.
        for (var i = 1;i < Layers.Count;i++) yield return Layers[i].TopBoundary;
        // An enabled but empty water level is skipped.
        if (Water.Enabled && Water.Level.Count > 0) yield return Water.Level;
    }
}
