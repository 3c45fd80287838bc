using System.Collections.Generic;

namespace VeriRaporu.Hesap;

/// <summary>
/// Arazi profili: (uzunluk, kot) noktaları, eğri kesişimi ve nokta kotu sayıları ile kaynağı.
/// </summary>
public sealed record AraziProfili(
    IReadOnlyList<(double Ist, double Kot)> Noktalar,
    int EgriKesisimi,
    int NoktaKotu,
    string Kaynak)
{
    /// <summary>Verilen istasyondaki kotu profil noktalarından enterpole eder.</summary>
    public double Kot(double ist) => Topografya.Enterpole(Noktalar, ist);
}
