using QuadeLin.Ortak;

namespace VeriRaporu.Hesap;

/// <summary>Hesap metinlerinin Türkçe/İngilizce seçimi: programın etkin diline göre.</summary>
public static class AdanaDili
{
    public static string Metni(string turkce, string ingilizce) => OrtakDil.Sec(turkce, ingilizce);
}
