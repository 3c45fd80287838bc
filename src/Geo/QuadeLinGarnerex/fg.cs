// Texts of the data-import dialog, named after the text they hold (resource-style names: an
// underscore stands for a space). B's name does not say its text, which is in no file of this
// repository, so it is empty.
namespace Geo.QuadeLinGarnerex;

internal static class fg
{
    public static string Aktarılacak_veri => "Aktarılacak veri";
    public static string Analize_doğrudan_uygun_değil => "Analize doğrudan uygun değil";
    public static string B => string.Empty;
    public static string Garnerex_Veri_Aktar => "Garnerex Veri Aktar";
    public static string Kapsam_onayı_gerekli => "Kapsam onayı gerekli";
    public static string Kaynak_uygulama_ve_model => "Kaynak uygulama ve model";
    public static string Kısmi_alan => "Kısmi alan";
    public static string Microsoft_Sans_Serif => "Microsoft Sans Serif";
    public static string Tam_analize_hazır => "Tam analize hazır";
    public static string Vazgeç => "Vazgeç";
    public static string Zorunlu => "Zorunlu";
    public static string Öge => "Öge";
}
