namespace VeriRaporu.Cizim;

/// <summary>
/// Çizgi çizim komutu.
/// </summary>
public sealed record Cizgi(string Katman,
                           double X1, double Y1,
                           double X2, double Y2,
                           double KalinlikMm = 0.18,
                           bool Kesikli = false,
                           (byte R, byte G, byte B)? Renk = null) : CizimKomutu(Katman);
