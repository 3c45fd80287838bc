namespace KazikTemelleri.Domain;

/// <summary>Kazık yerleşim tipi.</summary>
public enum KazikYerlesimTipi
{
    Karelaj,
    Dortgen,
    Ucgenleme,
    Halka,
    Izgara,
    KitaSekiz,
    KitaKatmerli
}
