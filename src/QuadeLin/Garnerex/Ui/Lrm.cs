// Text table of the seepage module: its texts are in no file of this repository, so every
// accessor serves an empty string. Members that the code uses as codes in
// switch patterns or comparisons are constants holding their own name, so that they stay distinct.
namespace QuadeLin.Garnerex.Ui;

internal static class Lrm
{
    public const string KesitGirdiMalzemeYok = "";
    public const string Kesx = "";
    public const string Kesy = "";
    public const string KesitGirdiAraziNoktalari = "";
    public const string KesitUstTabakalar = "";
    public const string KesitGirdiIskelePaneli = "";
    public const string KesitGirdiYok = "";
    public const string KesitGirdiSerbestPanel = "";
    public const string KesitGirdiKaziYokHelp = "";
    public const string KesitGirdiKaziGenislik = "";
    public const string KesitGirdiKaziYok = "";
    public const string KesitGirdiYagisSeri = "";
    public const string KesitGirdiYagisYok = "";
    public const string Perde = "";
    public const string KesitGirdiTabaka = "";
    public const string Ikiy = "";
    public const string KesitGirdiKesitUretildi = "";
}
