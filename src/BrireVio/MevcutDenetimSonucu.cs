/*
 * Positional record carrying a check's heading, adequacy flag, state and sentence.
 */
namespace BrireVio;

public sealed record MevcutDenetimSonucu(
    string Baslik,
    bool HesapYeterli,
    MevcutHal Hal,
    string Cumle);
