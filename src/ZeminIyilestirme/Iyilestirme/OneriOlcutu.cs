/*
 * Values are fixed at 0 to 3, so reordering members keeps their numbers.
 */
namespace ZeminIyilestirme.Iyilestirme;

public enum OneriOlcutu
{
    Sivilasma = 0,
    Oturma = 1,
    TasimaGucu = 2,
    ByPass = 3
}
