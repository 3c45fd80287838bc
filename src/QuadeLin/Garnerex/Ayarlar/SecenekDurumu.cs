/*
 * Three-member enum SecenekDurumu; Etkin, value zero, is its default.
 */
using QuadeLin.Garnerex.Cizim;

namespace QuadeLin.Garnerex.Ayarlar
{
    /// <summary>Seçeneğin bu çözücüde durumu.</summary>
    public enum SecenekDurumu
    {
        Etkin,
        Hazirlaniyor,
        Basvuru
    }
}
