// Text table of the seepage module: its texts are in no file of this repository, so every
// accessor serves an empty string. Members that the code uses as codes in
// switch patterns or comparisons are constants holding their own name, so that they stay distinct.
namespace QuadeLin.Garnerex;

internal static class OG
{
    public static string of() => string.Empty;
    public static string A() => string.Empty;
    public static string OT() => string.Empty;
    public static string Ot() => string.Empty;
    public static string OU() => string.Empty;
    public static string Ou() => string.Empty;
    public static string OV() => string.Empty;
    public static string OW() => string.Empty;
    public static string Ov() => string.Empty;
    public static string Ow() => string.Empty;
    public static string OX() => string.Empty;
    public static string OY() => string.Empty;
    public static string Ox() => string.Empty;
    public static string oA() => string.Empty;
    public static string Oz() => string.Empty;
    public static string OZ() => string.Empty;
    public static string Oy() => string.Empty;
    public static string oe() => string.Empty;
    public static string oF() => string.Empty;
    public static string od() => string.Empty;
    public static string oE() => string.Empty;
    public static string oc() => string.Empty;
    public static string oD() => string.Empty;
    public static string ob() => string.Empty;
    public static string oC() => string.Empty;
    public static string oa() => string.Empty;
    public static string oB() => string.Empty;
}
