using QuadeLin.Ortak;

namespace Iksa;

/// <summary>
/// Plain interface texts written in Turkish (with an English pair where given), passed to the
/// shared language layer.
/// </summary>
internal static class UiText
{
    /// <summary>Turkish text in the active language.</summary>
    internal static string C(string turkce) => Iksa.Core.Services.Dil.C(turkce);

    /// <summary>Turkish/English pair in the active language.</summary>
    internal static string C(string turkce, string ingilizce) => OrtakDil.Sec(turkce, ingilizce);

    /// <summary>Turkish/English pair in the active language.</summary>
    internal static string CStatic(string turkce, string ingilizce) => OrtakDil.Sec(turkce, ingilizce);
}
