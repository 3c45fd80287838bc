/*
 * Vesic, Meyerhof or Terzaghi, implicitly numbered 0 to 2 in declaration order.
 */
namespace ZeminIyilestirme.Ayarlar;

public enum TasimaGucuYontemi
{
    Vesic,
    Meyerhof,
    Terzaghi
}
