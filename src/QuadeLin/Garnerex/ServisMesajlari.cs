// Text table of the seepage module: its texts are in no file of this repository, so every
// accessor serves an empty string. Members that the code uses as codes in
// switch patterns or comparisons are constants holding their own name, so that they stay distinct.
namespace QuadeLin.Garnerex;

internal static class ServisMesajlari
{
    public const string ZMKokCakilTr = "ZMKokCakilTr";
    public const string ZMKokCakilEn = "ZMKokCakilEn";
    public const string ZMKokKumTr = "ZMKokKumTr";
    public const string ZMKokKumEn = "ZMKokKumEn";
    public const string ZMKokSiltTr = "ZMKokSiltTr";
    public const string ZMKokKilTr = "ZMKokKilTr";
    public const string ZMKokKilEn = "ZMKokKilEn";
    public const string ZMEkC = "ZMEkC";
    public const string ZMEks = "ZMEks";
    public const string ZMEkCakilli = "ZMEkCakilli";
    public const string ZMEkItiMi = "ZMEkItiMi";
    public const string ZMAtananEtiket = "";
    public const string ZMAtananTerc = "";
}
