using QuadeLin.Cizim;
using VeriRaporu.Model;

namespace VeriRaporu.Hesap;

/// <summary>
/// Kesitte çizilen bir tabaka: sıra, anahtar, etiket, lejant, renk ve üst/alt kotları.
/// </summary>
public sealed record KesitTabakasi(int Sira, string Anahtar, string Etiket, string LejantId, (byte R, byte G, byte B) Renk,
    double UstKot, double AltKot)
{
    /// <summary>
    /// This is the midpoint elevation. For example, 102 and 98 give 100.
    /// </summary>
    public double OrtaKot => (UstKot + AltKot) / 2;
}
