namespace KazikTemelleri.Hesap;

/// <summary>Uç direnci Nq yöntemi.</summary>
public enum UcNqYontemi
{
    Meyerhof,
    PrandtlEski
}
