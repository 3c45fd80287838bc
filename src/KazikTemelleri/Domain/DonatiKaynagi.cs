namespace KazikTemelleri.Domain;

/// <summary>Kazık donatısının kaynağı.</summary>
public enum DonatiKaynagi
{
    Oneri,
    Otomatik,
    Elle,
    Secim
}
