/*
 * Immutable record holding an Uygun flag, a Sebep text and a CakisanNo number.
 */
namespace KazikTemelleri.Plan;

public sealed record KazikTasimaDenetimi(bool Uygun, string Sebep, int CakisanNo);
