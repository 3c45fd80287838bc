using System.Collections.Generic;
namespace VeriRaporu.Hesap
{
    /// <summary>
    /// Motorun urettigi kapali sekil: ist-kot uzayinda bir dolgu parcasi.
    /// </summary>
    public sealed record KesitParcasi(
        string LejantId,
        (byte R, byte G, byte B) Renk,
        IReadOnlyList<(double X, double Kot)> Noktalar);

    /// <summary>Ist-kot uzayindaki etiket.</summary>
    public sealed record KesitEtiketi(
        double Ist,
        double Kot,
        string Metin,
        double KalinlikM);
}
