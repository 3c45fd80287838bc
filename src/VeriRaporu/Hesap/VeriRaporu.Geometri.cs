using System.Collections.Generic;

namespace VeriRaporu.Hesap
{
    /// <summary>
    /// Motorun cizime verdigi ist-kot uzayindaki kesit geometrisi: dolgu
    /// parcalari, sinirlar, yuzey, taban ve etiketler.
    /// </summary>
    public sealed class KesitGeometrisi
    {
        /// <summary>
        /// Get-only lists start empty and are never replaced, so callers fill them in place.
        /// </summary>
        public List<KesitParcasi> Parcalar { get; } = new List<KesitParcasi>();
        /// <summary>
        /// Each entry is its own point list, so separate boundary lines stay apart.
        /// </summary>
        public List<IReadOnlyList<(double Ist, double Kot)>> Sinirlar { get; } = new List<IReadOnlyList<(double, double)>>();
        public List<IReadOnlyList<(double Ist, double Kot)>> KesikliSinirlar { get; } = new List<IReadOnlyList<(double, double)>>();
        /// <summary>
        /// One point list here, unlike the boundary lists.
        /// </summary>
        public List<(double X, double Kot)> Yuzey { get; } = new List<(double, double)>();
        public List<(double X, double Kot)> Taban { get; } = new List<(double, double)>();
        public List<KesitEtiketi> Etiketler { get; } = new List<KesitEtiketi>();
    }
}
