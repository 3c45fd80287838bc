namespace VeriRaporu.Litoloji;

/// <summary>
/// Ek 6 lejantının tek kaydı (gömülü <c>ek6_lejant.json</c>): kod, ad, kategori, tarama cinsi,
/// renk adı, lejant sayfası ve tarama açısı.
/// </summary>
public sealed record LejantKaydi(string Kod, string Ad, string Kategori, string CizimCinsi,
    string RenkAdi, int Sayfa, int AciDerece)
{
    /// <summary>Tabakaların <c>LejantId</c> alanında saklanan kimlik: lejant kodu.</summary>
    public string Id => Kod;

    /// <summary>Renk adının RGB karşılığı.</summary>
    public (byte R, byte G, byte B) Rgb => Ek6Lejant.Rgb(RenkAdi);

    /// <summary><c>Veri/Desen/</c> klasöründeki tarama resminin dosya adı.</summary>
    public string TaramaDosyasi => CizimCinsi + ".png";
}
