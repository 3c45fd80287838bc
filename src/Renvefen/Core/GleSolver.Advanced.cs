namespace Renvefen.Core;

public static partial class GleSolver
{
    /// <summary>
    /// İleri çözücü seçeneklerinin taşıyıcısı; <see cref="GleSettings.UseAdvanced"/> ile ayarların
    /// kopyasına bağlanır. Çözücü bugün hiçbir üyesini okumaz.
    /// </summary>
    internal sealed class Advanced
    {
    }
}
