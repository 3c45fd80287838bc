namespace KazikTemelleri.Hesap;

/// <summary>Kilde adezyon katsayısı α yöntemi.</summary>
public enum AlfaYontemi
{
    Otomatik,
    Api,
    Tomlinson,
    DogrusalEski
}
