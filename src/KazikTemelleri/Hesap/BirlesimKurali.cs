namespace KazikTemelleri.Hesap;

/// <summary>Atalet ve kinematik etkilerin birleşim kuralı.</summary>
public enum BirlesimKurali
{
    TbdyMutlakToplam,
    Srss,
    SrssDogrulanabilir,
    KareToplamKok,
    Lineer,
    Tam,
    Zarfsiz
}
