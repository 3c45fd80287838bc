namespace KazikTemelleri.Domain;

/// <summary>Üst yapı elemanının tipi.</summary>
public enum ElemanTipi
{
    Kolon,
    Perde,
    Kazik,
    DuvarOturmaElemani = Perde
}
