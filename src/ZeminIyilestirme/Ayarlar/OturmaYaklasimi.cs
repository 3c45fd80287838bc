/*
 * Three-valued enum (BasitOran, IkiKatmanli, EsdegerRadye), implicitly numbered 0 to 2.
 */
namespace ZeminIyilestirme.Ayarlar;

public enum OturmaYaklasimi
{
    BasitOran,
    IkiKatmanli,
    EsdegerRadye
}
