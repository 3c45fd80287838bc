namespace KazikTemelleri.Domain;

/// <summary>Kolon yüklerinin giriş yolu.</summary>
public enum YukGirisYolu
{
    Elle,
    Liste,
    Cizim,
    IceAktarilan
}
