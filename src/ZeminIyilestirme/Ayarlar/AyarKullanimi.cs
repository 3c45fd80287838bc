/*
 * Holds a fixed label suffix and three read-only string lists whose entries are built once, when
 * the type is first used, from sz calls; nothing shown here reads them.
 */
using rn;

namespace ZeminIyilestirme.Ayarlar;

public static class AyarKullanimi
{
    /// <summary>
    /// Starts with a space so it can be appended straight after another label.
    /// </summary>
    public const string EtiketEki = " (bilgi — hesapta kullanılmaz)";

    public static readonly IReadOnlyList<string> BilgiAmacli = new[]
    {
        sz.Rc(),
        sz.RD(),
        sz.Rd(),
        sz.RE(),
        sz.Re(),
        sz.RF(),
        sz.Rf(),
        sz.RG(),
        sz.Rg(),
        sz.RH(),
        sz.Rh(),
        sz.RI(),
        sz.Ri(),
        sz.RJ(),
        sz.Rj(),
    };

    public static readonly IReadOnlyList<string> BilgiAmacliTasKolon = new[] { sz.RK() };

    public static readonly IReadOnlyList<string> ArayuzDavranisi = new[]
    {
        sz.Rk(),
        sz.RL(),
    };
}
