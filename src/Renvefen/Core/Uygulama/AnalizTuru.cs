namespace Renvefen.Core.Uygulama;

/// <summary>
/// Kayıtlı destek türünün varsayılan adı. Metni bu depoda yok; boş ad, okunurken bilinmeyen tür
/// gibi enjeksiyonlu ankraja döner.
/// </summary>
internal static class AnalizTuru
{
    internal static string Manuel => string.Empty;
}
