namespace KazikTemelleri.Hesap;

/// <summary>Sıvılaşmış tabaka p-çarpanının kaynağı.</summary>
public enum PCarpaniKaynagi
{
    Rollins2006,
    MVS,
    Mvs11
}
