// Text table of the seepage module: its texts are in no file of this repository, so every
// accessor serves an empty string. Members that the code uses as codes in
// switch patterns or comparisons are constants holding their own name, so that they stay distinct.
namespace QuadeLin.Garnerex;

internal static class D
{
    public const string BDoygunEksikKarmar = "";
    public const string IDoygunEksikKarmar = "";
    public const string BDoygunEksikFredlund = "";
    public const string IDoygunEksikFredlund = "";
    public const string BDoygunEksikKvg = "";
    public const string IDoygunEksikKvg = "";
    public const string BDoygunEksikSwccVan = "";
    public const string IDoygunEksikSwccVan = "";
}
