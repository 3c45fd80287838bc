/*
 * Three members (IdrissBoulanger2014, Nceer2001, Seed1985), implicitly numbered 0 to 2 in
 * declaration order.
 */
namespace ZeminIyilestirme.Ayarlar;

public enum SivilasmaYontemi
{
    IdrissBoulanger2014,
    Nceer2001,
    Seed1985
}
