namespace VeriRaporu.Cizim;

/// <summary>
/// Dikdörtgen (kutu) çizim komutu. G,Y2 = genişlik ve yükseklik.
/// </summary>
public sealed record Dikdortgen(string Katman,
                                double X, double Y,
                                double G, double Y2,
                                (byte R, byte G, byte B)? Dolgu,
                                bool Cerceve = true,
                                double KalinlikMm = 0.18) : CizimKomutu(Katman)
{
    /// <summary>
    /// Readable alias for the positional G, which holds the width.
    /// </summary>
    public double Genislik => G;
    /// <summary>
    /// Y2 here is the height, not a second corner's Y as in Cizgi.
    /// </summary>
    public double Yukseklik => Y2;
}
