/*
 * Values are fixed at 0 and 1, so IkiBirYayilim is the default.
 */
namespace ZeminIyilestirme.Iyilestirme;

public enum YayilimYontemi
{
    IkiBirYayilim = 0,
    Boussinesq = 1
}
