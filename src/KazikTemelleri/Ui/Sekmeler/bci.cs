namespace KazikTemelleri.Ui.Sekmeler;

/// <summary>
/// Hidden text table of the analysis tab: its packed texts are in no file of this
/// repository, so every accessor serves an empty string.
/// </summary>
internal static class bci
{
    public static string bkc(params object?[] degerler) => "";
    public static string bkf(params object?[] degerler) => "";
    public static string bkj(params object?[] degerler) => "";
    public static string bkk(params object?[] degerler) => "";
    public static string bko(params object?[] degerler) => "";
    public static string bkp(params object?[] degerler) => "";
    public static string bla(params object?[] degerler) => "";
    public static string blb(params object?[] degerler) => "";
    public static string blc(params object?[] degerler) => "";
    public static string bld(params object?[] degerler) => "";
    public static string ble(params object?[] degerler) => "";
    public static string blf(params object?[] degerler) => "";
    public static string blg(params object?[] degerler) => "";
    public static string blh(params object?[] degerler) => "";
    public static string bmc(params object?[] degerler) => "";
    public static string bmd(params object?[] degerler) => "";
    public static string bmf(params object?[] degerler) => "";
    public static string bmg(params object?[] degerler) => "";
    public static string bmh(params object?[] degerler) => "";
    public static string bmi(params object?[] degerler) => "";
    public static string bmj(params object?[] degerler) => "";
    public static string bmk(params object?[] degerler) => "";
    public static string bml(params object?[] degerler) => "";
    public static string bmm(params object?[] degerler) => "";
    public static string bmn(params object?[] degerler) => "";
    public static string bmp(params object?[] degerler) => "";
    public static string bnf(params object?[] degerler) => "";
    public static string bng(params object?[] degerler) => "";
    public static string bni(params object?[] degerler) => "";
    public static string bnj(params object?[] degerler) => "";
    public static string bnk(params object?[] degerler) => "";
}
