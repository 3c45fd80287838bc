/*
 * Three-valued enum (Tbdy2018, Eurocode7, IkisiBirden), implicitly numbered 0 to 2.
 */
namespace ZeminIyilestirme.Ayarlar;

public enum MevzuatSecimi
{
    Tbdy2018,
    Eurocode7,
    IkisiBirden
}
