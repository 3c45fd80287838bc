namespace BrireVio.Models;

/// <summary>2B düzlemde Voronoi hücresi üretilecek bir sondajın konumu.</summary>
public sealed record SondajCekirdegi(string Ad, double X, double Y);

/// <summary>2B düzlemde bir nokta.</summary>
public readonly record struct VnNokta(double X, double Y);

/// <summary>
/// Bir sondajın 2B düzlemdeki sınırlandırılmış Voronoi hücresi.
/// </summary>
public sealed record VoronoiHucre(
    string SondajAdi,
    int SondajIndeksi,
    IReadOnlyList<VnNokta> Poligon,
    double Alan,
    double EnUzakNokta);

/// <summary>Voronoi parsel geometrisi sonucu.</summary>
public sealed record VoronoiSonucu(
    bool Basarili,
    string Mesaj,
    IReadOnlyList<VoronoiHucre> Hucreler,
    IReadOnlyList<string> Notlar,
    double SinirAlani,
    double KapsananAlan);
