namespace KazikTemelleri.Diller;

/// <summary>
/// Hidden text table of the pile module: its packed texts are in no file of this
/// repository, so every accessor serves an empty string.
/// </summary>
internal static class KazikKelimeler
{
    public static string BAA => "";
    public static string BAD => "";
    public static string BAE => "";
    public static string KlAA(params object?[] degerler) => "";
    public static string KlAC(params object?[] degerler) => "";
    public static string KlAF(params object?[] degerler) => "";
    public static string KlAH(params object?[] degerler) => "";
    public static string KlAI => "";
    public static string KlAJ => "";
    public static string KvAA => "";
    public static string KvAB(params object?[] degerler) => "";
    public static string KvAC(params object?[] degerler) => "";
    public static string KvAD(params object?[] degerler) => "";
    public static string KvAE => "";
    public static string KvAF => "";
    public static string KvAG => "";
    public static string KvAH(params object?[] degerler) => "";
    public static string KvAI(params object?[] degerler) => "";
    public static string KvAJ => "";
    public static string KvAK(params object?[] degerler) => "";
    public static string KvAL => "";
    public static string KyAA => "";
    public static string KyAA2 => "";
    public static string KyAA3 => "";
    public static string KyAB(params object?[] degerler) => "";
    public static string KyAB3 => "";
    public static string KyAC => "";
    public static string KyAC2(params object?[] degerler) => "";
    public static string KyAC3 => "";
    public static string KyAD(params object?[] degerler) => "";
    public static string KyAD3 => "";
    public static string KyAE => "";
    public static string KyAE3 => "";
    public static string KyAF(params object?[] degerler) => "";
    public static string KyAF2(params object?[] degerler) => "";
    public static string KyAF3 => "";
    public static string KyAG => "";
    public static string KyAH => "";
    public static string KyAI(params object?[] degerler) => "";
    public static string KyAI2(params object?[] degerler) => "";
    public static string KyAJ(params object?[] degerler) => "";
    public static string KyAJ2 => "";
    public static string KyAK => "";
    public static string KyAL => "";
    public static string KyAM(params object?[] degerler) => "";
    public static string KyAN(params object?[] degerler) => "";
    public static string KyAO => "";
    public static string KyAP(params object?[] degerler) => "";
    public static string KyAQ(params object?[] degerler) => "";
    public static string KyAR => "";
    public static string KyAS => "";
    public static string OY_Badl => "";
}
