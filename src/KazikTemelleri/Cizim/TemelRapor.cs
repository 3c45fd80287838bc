namespace KazikTemelleri.Cizim;

/// <summary>
/// Hidden text table of the pile module: its packed texts are in no file of this
/// repository, so every accessor serves an empty string.
/// </summary>
internal static class TemelRapor
{
    public static string Bet => "";
    public static string BirleHer => "";
    public static string BitMaks => "";
    public static string BuAcidiir => "";
    public static string Bvpm => "";
    public static string ByArka => "";
    public static string ByEr => "";
    public static string ByPl => "";
    public static string ByPls => "";
    public static string ByUku => "";
    public static string Dmm => "";
    public static string Htur => "";
    public static string Hvt => "";
    public static string Hvzm => "";
    public static string Hztr => "";
    public static string Komb => "";
    public static string Kttr => "";
    public static string LBaslikCerceve => "";
    public static string LBaslikYazi => "";
    public static string LCerceve => "";
    public static string LDemet => "";
    public static string LQ => "";
    public static string Lq => "";
    public static string LSerie => "";
    public static string LSerieBir => "";
    public static string LSerieKin => "";
    public static string LTarama => "";
    public static string LYazi => "";
    public static string Mbir => "";
    public static string Mt => "";
    public static string Nll => "";
    public static string PaftaSigmaz => "";
    public static string Prb => "";
    public static string SM => "";
    public static string t => "";
    public static string UHkz => "";
    public static string XKat => "";
    public static string XMe => "";
    public static string YazilimSurum => "";
}
