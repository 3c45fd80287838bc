namespace KazikTemelleri.Domain;

/// <summary>Yatay yük kolunun kaynağı.</summary>
public enum YatayKolKaynagi
{
    Elle,
    RadyeUstu,
    SabitKolTanimi
}
