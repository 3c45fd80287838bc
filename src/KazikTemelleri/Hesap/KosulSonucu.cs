using KazikTemelleri.Domain;
using KazikTemelleri.Proje;

namespace KazikTemelleri.Hesap
{
    /// <summary>Doğrulama sonucu: Uyarı (kesin red) ve Bilgi (dikkat) satırları ayrı tutulur.</summary>
    public sealed class KosulSonucu
    {
        public List<string> Uyari { get; } = new();
        public List<string> Bilgi { get; } = new();
        /// <summary>
        /// Only Uyari lines count here. Bilgi lines never make a result fail.
        /// </summary>
        public bool Temiz => Uyari.Count == 0;
    }
}
