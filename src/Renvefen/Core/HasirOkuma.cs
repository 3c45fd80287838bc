namespace Renvefen.Core;

/// <summary>
/// Bir hasır etiketinin okunma sonucu.
/// </summary>
public sealed class HasirOkuma
{
    public bool Bos { get; init; }
    public HasirTipi? Hasir { get; init; }
    public string Hata { get; init; } = string.Empty;
    public string Metin { get; init; } = string.Empty;
    /// <summary>
    /// Validity depends only on Hasir being set; Hata is not checked.
    /// </summary>
    public bool Gecerli => Hasir != null;
}
