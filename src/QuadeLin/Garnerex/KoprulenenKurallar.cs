// Text table of the seepage module: its texts are in no file of this repository, so every
// accessor serves an empty string. Members that the code uses as codes in
// switch patterns or comparisons are constants holding their own name, so that they stay distinct.
namespace QuadeLin.Garnerex;

internal static class KoprulenenKurallar
{
    public const string B = "";
    public const string J = "";
    public const string K = "";
    public const string L = "";
    public const string Q = "";
    public const string P = "";
    public const string M = "";
    public const string N = "";
    public const string U = "";
    public const string V = "";
    public const string W = "";
    public const string X = "";
    public const string T = "";
    public const string I = "";
    public const string O = "";
}
