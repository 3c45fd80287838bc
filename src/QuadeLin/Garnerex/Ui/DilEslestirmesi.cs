// Turkish keys of the material tab's combo boxes and their display texts. The keys that the model
// stores are the model's own codes (Tr.*); the other keys hold their own name so that they stay
// distinct. Display and message texts are in no file of this repository, so they are empty.
namespace QuadeLin.Garnerex.Ui;

internal static class DilEslestirmesi
{
    /// <summary>Bir simge ya da ayraç; olduğu gibi kullanılır.</summary>
    public static string Sym(string simge) => simge;

    public const string SwccYok = Tr.SwccPasif;
    public const string SwccBrooksCorey = Tr.Vg;
    public const string SwccFredlundXing = Tr.Fredlund;
    public const string FxMualem = Tr.KMualem;
    public const string FxGardner = Tr.KMarm;
    public const string FxFredlundXing = Tr.KFredlund;

    public const string KBelirsiz = "KBelirsiz";
    public const string KManual = "KManual";
    public const string KHesap = "KHesap";
    public const string KUnsatPred = "KUnsatPred";
    public const string KData = "KData";
    public const string KCalib = "KCalib";
    public const string ZeminBelirsiz = "ZeminBelirsiz";
    public const string ZeminCakil = "ZeminCakil";
    public const string ZeminKum = "ZeminKum";
    public const string ZeminSilt = "ZeminSilt";
    public const string ZeminKil = "ZeminKil";

    public const string SwccVanGenuchten = "";
    public const string SwccVanGenuchtenEn = "";
    public const string SwccBrooksCoreyEn = "";
    public const string SwccFredlundXingEn = "";
    public const string FxMualemEn = "";
    public const string FxVanGenuchten = "";
    public const string FxVanGenuchtenEn = "";
    public const string FxFredlundXingEn = "";
    public const string RenvefenBelirtilmemis = "";
    public const string KKosulYokAciklama = "";
    public const string KOnermeOneri = "";
    public const string KOnermeOnay = "";
    public const string KOnermeKars = "";
    public const string KKBosK = "";
    public const string KKBosUnsat = "";
    public const string KKBosData = "";
    public const string KKBosKG = "";
    public const string KKRozetAciklama = "";
    public const string RenvefenMalzemeAdOnEki = "";
    public const string CatisanBolgeVar = "";
    public const string MalzemeCikarBaslik = "";
    public const string KutuphaneMalzemeIpucu = "";
    public const string KutuphaneMalzemeOneri = "";
}
