namespace KazikTemelleri.Hesap;

/// <summary>
/// Hidden text table of the pile module: its packed texts are in no file of this
/// repository, so every accessor serves an empty string.
/// </summary>
internal static class KimlikVeSonuc
{
    public static class Hesap
    {
        public static string KazikOrtusu_Bilgi_getter(params object?[] degerler) => "";
        public static string KazikOrtusu_Bilgi_getter2(params object?[] degerler) => "";
        public static string KazikOrtusu_Bilgi_getter3(params object?[] degerler) => "";
        public static string KazikOrtusu_Bilgi_getter4(params object?[] degerler) => "";
        public static string KazikOrtusu_Bilgi_getter5(params object?[] degerler) => "";
        public static string KazikOrtusu_Bilgi_getter6(params object?[] degerler) => "";
        public static string KazikOrtusu_Bilgi_getter7(params object?[] degerler) => "";
        public static string KazikOrtusu_Uyari_getter(params object?[] degerler) => "";
        public static string Varsayilan_getter(params object?[] degerler) => "";
    }
}
