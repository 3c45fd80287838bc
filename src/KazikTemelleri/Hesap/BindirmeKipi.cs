namespace KazikTemelleri.Hesap;

/// <summary>Donatı bindirme boyu kipi.</summary>
public enum BindirmeKipi
{
    Ts500,
    Tam,
    Gercek,
    Kapsamlı
}
