namespace KazikTemelleri.Hesap;

public sealed class KazikTasarimZarfi
{
}
