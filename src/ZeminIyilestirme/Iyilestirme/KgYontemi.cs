/*
 * Values are fixed at 0 to 3, so reordering members keeps their numbers.
 */
namespace ZeminIyilestirme.Iyilestirme;

public enum KgYontemi
{
    BaezMartin = 0,
    Rayamajhi = 1,
    IkisiDe = 2,
    AraDeger = 3
}
