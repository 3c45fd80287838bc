/*
 * Three members (OturmadanTuret, Bowles, Vesic), implicitly numbered 0 to 2 in order.
 */
namespace ZeminIyilestirme.Ayarlar;

public enum YataklanmaYontemi
{
    OturmadanTuret,
    Bowles,
    Vesic
}
