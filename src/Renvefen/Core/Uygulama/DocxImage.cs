namespace Renvefen.Core.Uygulama;

/// <summary>
/// Word raporuna gömülecek bir görsel.
/// </summary>
public sealed class DocxImage
{
    public required byte[] Data { get; init; }
    public required string Extension { get; init; }
    /// <summary>
    /// When no size is set, the defaults give 1200 × 900 pixels.
    /// </summary>
    public int PixelWidth { get; init; } = 1200;
    public int PixelHeight { get; init; } = 900;
}
