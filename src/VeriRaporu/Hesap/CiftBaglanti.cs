using VeriRaporu.Model;

namespace VeriRaporu.Hesap
{
    /// <summary>
    /// Iki kolon arasindaki tabaka eslesmesi, kama orani ve elle belirlenip
    /// belirlenmedigi.
    /// </summary>
    public sealed record CiftBaglanti(int[] Eslesme, double KamaOrani, bool Elle);
}
