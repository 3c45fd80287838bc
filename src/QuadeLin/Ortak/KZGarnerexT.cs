// Text table of the seepage module: its texts are in no file of this repository, so every
// accessor serves an empty string. Members that the code uses as codes in
// switch patterns or comparisons are constants holding their own name, so that they stay distinct.
namespace QuadeLin.Ortak;

internal static class KZGarnerexT
{
    public static string SA() => string.Empty;
    public const string IksaTekshambin = "";
    public const string IksaAnalizyi_SabitAkisHesabaKatilmaz = "";
    public const string IksaAnalizyi_KotToleransi = "";
    public const string IksaAnalizyi_YaklasikSuKotu = "";
    public const string IksaAnalizyi_PerdeTabaniniAlma = "";
    public const string UstYuzey = "";
    public const string IksaAnalizyi_UstSinirPasifKaldi = "";
    public const string IksaAnalizyi_EtkinSuKotuGerek = "";
    public const string SolPerde = "";
    public const string SagPerde = "";
    public const string Tanimsiz = "";
    public const string SabitKesitYok = "";
    public const string Saglar = "";
    public const string Saglamaz = "";
    public const string BolJson6 = "";
    public const string SuKotuYok = "";
    public const string IksaAnalizyi_VirgulBoslukluCsvAyiracNoktalama = "";
    public const string PlanKuyusuAdi = "";
}
