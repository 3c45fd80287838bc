namespace KazikTemelleri.Hesap;

/// <summary>
/// Hidden text table of the pile module: its packed texts are in no file of this
/// repository, so every accessor serves an empty string.
/// </summary>
internal static class R
{
    public static string A => "";
    public static string a => "";
    public static string aeD => "";
    public static string aiP => "";
    public static string aip => "";
    public static string aiQ => "";
    public static string aiq => "";
    public static string aiR => "";
    public static string air => "";
    public static string aiS => "";
    public static string ais => "";
    public static string aiT => "";
    public static string ait => "";
    public static string aiU => "";
    public static string aiu => "";
    public static string aiV => "";
    public static string aiv => "";
    public static string aiW => "";
    public static string aiw => "";
    public static string aiX => "";
    public static string aix => "";
    public static string aiY => "";
    public static string aiy => "";
    public static string aiZ => "";
    public static string aiz => "";
    public static string aJA => "";
    public static string aJa => "";
    public static string aJB => "";
    public static string aJb => "";
    public static string aJC => "";
    public static string aJc => "";
    public static string aJD => "";
    public static string aJd => "";
    public static string ci => "";
    public static string dH => "";
    public static string DI => "";
    public static string dJ => "";
    public static string dK => "";
    public static string DZ => "";
    public static string e => "";
    public static string fG => "";
    public static string se => "";
    public static string t => "";
    public static string WT => "";
    public static string Wt => "";
}
