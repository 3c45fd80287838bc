/*
 * Values are fixed at 0 to 4, so Metre is the default unit.
 */
namespace ZeminIyilestirme.Plan;

/// <summary>Çizim birimi.</summary>
public enum CizimBirimi
{
    Metre = 0,
    Santimetre = 1,
    Milimetre = 2,
    Inc = 3,
    Ayak = 4
}
