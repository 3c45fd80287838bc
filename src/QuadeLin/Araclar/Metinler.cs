namespace QuadeLin.Araclar;

/// <summary>
/// Texts of the oedometer cv methods (EdometreHesabi). The status codes are identifiers that
/// EdometreTanim.MesajCevir itself fixes, so they take those values; the method names are in no
/// file of this repository and are empty strings.
/// </summary>
internal static class Metinler
{
    public static string Varsayilan() => "belirsiz";
    public static string KokTYontemi() => "";
    public static string LogTYontemi() => "";
    public static string KokTAzVeri() => "nokta5";
    public static string LogTAzVeri() => "nokta6";
    public static string KokTIlkDogruYok() => "dogru";
    public static string KokTEgimSifir() => "egim0";
    public static string KokTKesisimYok() => "kesisim";
    public static string LogTDogrularParalel() => "kesisim";
    public static string LogTSonDogruYok() => "son";
    public static string LogTD0Yok() => "d0";
    public static string LogTT50Yok() => "t50";
    public static string LogTDegisimYok() => "pozitif";
}
