namespace KazikTemelleri.Domain;

/// <summary>Radye kademelerinde kazık boyunun davranışı.</summary>
public enum KademeKazikDavranisi
{
    BoyuSabit,
    UcKotuSabit,
    HepsiUlasir,
    YalnizFazlar
}
