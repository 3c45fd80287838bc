using System.Collections.Generic;

namespace VeriRaporu.Cizim;

/// <summary>
/// Renk bloğu taraması (§11.11). X/Y konum, G/Yk genişlik ve yükseklik;
/// <see cref="LejantId"/> ilgili lejant satırına işaret eder.
/// </summary>
public sealed record Tarama(string Katman, double X, double Y, double G, double Yk, string LejantId, (byte R, byte G, byte B) Renk) : CizimKomutu(Katman);

/// <summary>
/// Çok noktalı dolgu — jeolojik kalem desenleri (§11.11'in
/// genişletilmişi). <paramref name="Kapali"/> kapalı poligon,
/// değilse açık çoklu çizgi.
/// </summary>
public sealed record Cokgen(
    string Katman,
    IReadOnlyList<(double X, double Y)> Noktalar,
    bool Kapali,
    (byte R, byte G, byte B)? Dolgu = null,
    double KalinlikMm = 0.25,
    (byte R, byte G, byte B)? Renk = null,
    bool Kesikli = false,
    bool Cercevesiz = false,
    byte Alfa = 255) : CizimKomutu(Katman);

/// <summary>
/// Renk bloğu tarama poligonu (§15): <see cref="Tarama"/> gibi bir lejant satırına
/// (<see cref="LejantId"/>) ve renge bağlı, ancak dikdörtgen yerine noktalarla verilen bir alan.
/// </summary>
public sealed record TaramaCokgen(string Katman, IReadOnlyList<(double X, double Y)> Noktalar, string LejantId, (byte R, byte G, byte B) Renk) : CizimKomutu(Katman);

/// <summary>Daire — merkez X/Y, yarıçap milimetre cinsinden, isteğe bağlı dolgu rengi.</summary>
public sealed record Daire(string Katman, double X, double Y, double RMm, (byte R, byte G, byte B)? Dolgu = null) : CizimKomutu(Katman);

/// <summary>Bir DXF sayfası (§11.4, §11.9, §12.8).</summary>
public sealed class CizimSayfasi
{
    public const double A4GenislikMm = 210d;
    public const double A4YukseklikMm = 297d;

    public int No { get; init; }
    public int Toplam { get; set; }
    /// <summary>
    /// These defaults repeat the A4 constants as literals, so changing the constants does not
    /// change them.
    /// </summary>
    public double GenislikMm { get; init; } = 210;
    public double YukseklikMm { get; init; } = 297;
    public List<CizimKomutu> Komutlar { get; } = new();

    // §11.9.1 dikey derinlik göstergesi + gövde sınırı: sayfanın kapsadığı derinlik aralığı,
    // gövdenin sayfadaki üst/alt sınırı ve metre başına milimetre ölçeği.
    public double DerinlikBasM { get; init; }
    public double DerinlikSonM { get; init; }
    public double GovdeUstMm { get; init; }
    public double GovdeAltMm { get; init; }
    public double OlcekMmPerM { get; init; }
    /// <summary>
    /// Maps depth to page Y; Y grows downward with depth. For example, with GovdeUstMm 40,
    /// DerinlikBasM 10 and OlcekMmPerM 20, a depth of 12.5 m gives 40 + 2.5 × 20 = 90 mm.
    /// </summary>
    public double YMm(double derinlikM) => GovdeUstMm + (derinlikM - DerinlikBasM) * OlcekMmPerM;
    /// <summary>
    /// Exact inverse of YMm, so both must use the same fields. OlcekMmPerM must be nonzero; zero
    /// yields infinity or NaN, not an exception.
    /// </summary>
    public double DerinlikM(double yMm) => DerinlikBasM + (yMm - GovdeUstMm) / OlcekMmPerM;
}
