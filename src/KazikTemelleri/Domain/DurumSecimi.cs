namespace KazikTemelleri.Domain;

/// <summary>Tabaka için drenaj durumu seçimi.</summary>
public enum DurumSecimi
{
    Otomatik,
    Drenajli,
    Drenajsiz
}
