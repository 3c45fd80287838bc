// Text table of part 022/019 that the first commit lacks: its texts are not shipped, so every
// accessor serves an empty string (see HIDDEN-TEXT.md). Members that the code uses as codes in
// switch patterns or comparisons are constants holding their own name, so that they stay distinct.
namespace QuadeLin.Garnerex.Ui;

internal static class D5
{
    public const string U4 = "";
}
