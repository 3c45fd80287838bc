using QuadeLin.Ortak;

namespace KazikTemelleri.Rapor;

/// <summary>Türkçe/İngilizce metin çifti seçimi (etkin arayüz diline göre).</summary>
internal static class I18n
{
    public static string T(string turkce, string ingilizce) => OrtakDil.Sec(turkce, ingilizce);
}
