namespace KazikTemelleri;

/// <summary>TBDY yerel zemin sınıfı; okunamayan sınıf Belirsiz (Bilinmiyor) olur.</summary>
public enum YerelZeminSinifi
{
    Belirsiz,
    ZA,
    ZB,
    ZC,
    ZD,
    ZE,
    ZF,
    Bilinmiyor = Belirsiz
}
