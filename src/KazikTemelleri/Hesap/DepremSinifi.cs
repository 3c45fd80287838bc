namespace KazikTemelleri.Hesap;

/// <summary>TBDY deprem tasarım sınıfı (DTS) kodları; <see cref="YontemKapisi.DtsOku"/> biçiminde.</summary>
public static class DepremSinifi
{
    public const string Sinif1 = "1";
    public const string Sinif1a = "1a";
    public const string Sinif2 = "2";
    public const string Sinif2a = "2a";
    public const string Sinif3 = "3";
    public const string Sinif3a = "3a";
    public const string Sinif4 = "4";
    public const string Sinif4a = "4a";
}
