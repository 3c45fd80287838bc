namespace KazikTemelleri.Domain;

/// <summary>
/// Hidden text table of the pile module: its packed texts are in no file of this
/// repository, so every accessor serves an empty string.
/// </summary>
internal static class BelgeStringleri
{
    public static string TF16EPrati => "";
    public static string TFBoyUyusmuyor => "";
    public static string TFDagitimDahilEdildi => "";
    public static string TFDagitimEnKotu => "";
    public static class TFDeger
    {
        public static string AtaletGrup => "";
        public static string EsitGrup => "";
        public static string KinematikGrup => "";
    }
    public static string TFDurumOzeti => "";
    public static string TFGecerliKazikYok => "";
    public static string TFHesapYok => "";
    public static string TFIptalNotu(params object?[] degerler) => "";
    public static string TFIzgaraDisi => "";
    public static string TFKaziklarIcinTekGenel => "";
    public static string TFKinematikDahilEdildi => "";
    public static string TFKismiSonuc => "";
    public static string TFMutlakToplam => "";
    public static string TFPanoAciklama => "";
    public static string TFPanoEksikBas => "";
    public static string TFPanoEksikSatir => "";
    public static string TFPanoEksikSon => "";
    public static string TFPB1 => "";
    public static string TFPB2 => "";
    public static string TFPrizmatikDisi => "";
    public static string TFSonuca0DahilEdildi => "";
    public static string TFSrss => "";
    public static string TFTekGenelYoklugu => "";
    public static string TFVrgAyr => "";
    public static string TFVZarfi => "";
    public static string TFYonSinif1Tek => "";
    public static string TFZarfOzeti => "";
}
