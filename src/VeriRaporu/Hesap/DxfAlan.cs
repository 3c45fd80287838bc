/*
 * Immutable record of one numbered outline on a layer with its kind, points and area; bounding
 * limits are recomputed from the points on each access.
 */
using System.Collections.Generic;
using System.Linq;

namespace VeriRaporu.Hesap
{
    public sealed record DxfAlan(int No, string Katman, string Tur, IReadOnlyList<(double X, double Y)> Noktalar, double AlanBirim2)
    {
        public double MinX => Noktalar.Min(p => p.Item1);

        public double MaxX => Noktalar.Max(p => p.Item1);

        public double MinY => Noktalar.Min(p => p.Item2);

        public double MaxY => Noktalar.Max(p => p.Item2);
    }
}
