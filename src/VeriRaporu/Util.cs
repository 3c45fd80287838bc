// Hidden text class Util: the code reads its texts through coded accessors whose
// data is in no file of this repository, so every accessor serves an
// empty string.
namespace VeriRaporu;

/// <summary>
/// The class is static and internal, so its members are read through the class name and only from
/// within this assembly.
/// </summary>
internal static class Util
{
    /// <summary>
    /// Bos returns the same string.Empty as every KT member. Comparing any KT value with Bos is
    /// therefore always equal, and such a comparison cannot tell one entry from another.
    /// </summary>
    public static string Bos => string.Empty;
    /// <summary>
    /// The KT members are listed in text order rather than numeric order, which puts KT100 before
    /// KT12 and KT2 after KT16. To find a member, search for its exact name, not its position.
    /// </summary>
    public static string KT0 => string.Empty;
    public static string KT1 => string.Empty;
    public static string KT100 => string.Empty;
    public static string KT101 => string.Empty;
    public static string KT102 => string.Empty;
    public static string KT103 => string.Empty;
    public static string KT104 => string.Empty;
    public static string KT105 => string.Empty;
    public static string KT106 => string.Empty;
    public static string KT107 => string.Empty;
    public static string KT109 => string.Empty;
    public static string KT111 => string.Empty;
    public static string KT112 => string.Empty;
    public static string KT114 => string.Empty;
    public static string KT115 => string.Empty;
    public static string KT116 => string.Empty;
    public static string KT117 => string.Empty;
    public static string KT118 => string.Empty;
    /// <summary>
    /// None of these properties holds state. A new KT entry is one more expression-bodied property,
    /// and neither the order of declaration nor the order of first access changes what any member
    /// returns.
    /// </summary>
    public static string KT12 => string.Empty;
    public static string KT120 => string.Empty;
    public static string KT122 => string.Empty;
    public static string KT123 => string.Empty;
    public static string KT125 => string.Empty;
    public static string KT126 => string.Empty;
    public static string KT127 => string.Empty;
    public static string KT128 => string.Empty;
    public static string KT129 => string.Empty;
    public static string KT13 => string.Empty;
    public static string KT130 => string.Empty;
    public static string KT131 => string.Empty;
    public static string KT132 => string.Empty;
    public static string KT14 => string.Empty;
    public static string KT15 => string.Empty;
    public static string KT16 => string.Empty;
    public static string KT2 => string.Empty;
    public static string KT3 => string.Empty;
    public static string KT4 => string.Empty;
    public static string KT47 => string.Empty;
    public static string KT48 => string.Empty;
    public static string KT49 => string.Empty;
    public static string KT50 => string.Empty;
    public static string KT51 => string.Empty;
    public static string KT52 => string.Empty;
    public static string KT53 => string.Empty;
    public static string KT55 => string.Empty;
    public static string KT56 => string.Empty;
    public static string KT57 => string.Empty;
    public static string KT58 => string.Empty;
    public static string KT59 => string.Empty;
    public static string KT6 => string.Empty;
    public static string KT7 => string.Empty;
    public static string KT9 => string.Empty;
    public static string KT90 => string.Empty;
    public static string KT91 => string.Empty;
    public static string KT92 => string.Empty;
    public static string KT93 => string.Empty;
    public static string KT94 => string.Empty;
    public static string KT95 => string.Empty;
    public static string KT96 => string.Empty;
    public static string KT97 => string.Empty;
}
