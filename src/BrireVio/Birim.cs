/*
 * Shared numeric constants: one 9.807 value held as two doubles and a decimal.
 */
namespace BrireVio;

public static class Birim
{
    public const double G = 9.807;
    public const double TonKuvvetKn = 9.807;
    public static readonly decimal Gm = 9.807m;
}
