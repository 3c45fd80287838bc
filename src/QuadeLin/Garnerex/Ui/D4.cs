// Text table of the seepage module: its texts are in no file of this repository, so every
// accessor serves an empty string. Members that the code uses as codes in
// switch patterns or comparisons are constants holding their own name, so that they stay distinct.
namespace QuadeLin.Garnerex.Ui;

internal static class D4
{
    public const string UYG = "";
    public const string UYG2 = "";
    public const string UYG3 = "";
    public const string Kuyu = "";
    public const string Bk = "";
    public const string UYG4 = "";
    public const string BR = "";
    public const string BQ = "";
}
