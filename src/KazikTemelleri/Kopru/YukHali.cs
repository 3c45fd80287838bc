namespace KazikTemelleri.Kopru;

/// <summary>Kolon yük dosyasındaki yük hali.</summary>
public enum YukHali
{
    Bilinmeyen,
    G,
    Q,
    Ex,
    Ey,
    UlasilabilirMaksimum,
    UlasilabilirMinimum
}
