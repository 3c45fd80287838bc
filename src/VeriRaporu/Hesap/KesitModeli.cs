using VeriRaporu.Model;

namespace VeriRaporu.Hesap;

/// <summary>
/// Kesit hattının çizim ve raporlama için hesaplanmış hâli.
/// </summary>
public sealed record KesitModeli(
    KesitHatti Hat,
    IReadOnlyList<KesitKolonu> Kolonlar,
    IReadOnlyList<CiftBaglanti> Ciftler,
    IReadOnlyList<(double Bas, double Bit)> YapiAraliklari,
    IReadOnlyList<string> Uyarilar,
    IReadOnlyList<(double E, double N, double D)> HatPlani,
    double UzatmaBas,
    double UzatmaSon,
    AraziProfili? Profil)
{
    /// <summary>Kesitin toplam uzunluğu: son kolonun <c>Ist</c> konumu + çizimde göz önünesine alınar uzatma.</summary>
    public double Uzunluk => Kolonlar.Count == 0 ? 0.0 : Kolonlar[^1].Ist + UzatmaSon;
}
