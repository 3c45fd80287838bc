// Text table of the seepage module: its texts are in no file of this repository, so every
// accessor serves an empty string. Members that the code uses as codes in
// switch patterns or comparisons are constants holding their own name, so that they stay distinct.
namespace QuadeLin.Garnerex;

internal static class Tr
{
    public const string Pzmt = "";
    public const string ICSC = "";
    public const string NECG = "";
    public const string Fredlund = "Fredlund";
    public const string KMarm = "KMarm";
    public const string KFredlund = "KFredlund";
    public const string Rebg = "";
    public const string LTR = "";
    public const string Solau = "";
    public const string Nk = "";
    public const string Vg = "Vg";
    public const string KMualem = "KMualem";
    public const string SwccPasif = "SwccPasif";
    public const string D0 = "";
}
