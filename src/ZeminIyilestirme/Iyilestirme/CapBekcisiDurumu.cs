/*
 * Three members, implicitly numbered 0 to 2, so Yeterli is the default.
 */
namespace ZeminIyilestirme.Iyilestirme;

public enum CapBekcisiDurumu
{
    Yeterli,
    Sinirda,
    Riskli
}
