using System.Globalization;
using QuadeLin.Ortak;

namespace QuadeLin.Araclar;

/// <summary>Dil seçimi, sayı biçimleme ve sayı ayrıştırma kısayolları.</summary>
public static class D
{
    public static string T(string tr, string en) => OrtakDil.Sec(tr, en);

    public static string F(string tr, string en, params object[] a) => string.Format(OrtakDil.Kultur, T(tr, en), a);

    /// <summary>
    /// NaN and infinity are shown as "&lt;yok&gt;" rather than as digits.
    /// </summary>
    public static string S(double v, string fmt = "0.###") => double.IsFinite(v) ? v.ToString(fmt, OrtakDil.Kultur) : "<yok>";

    public static string S(double? v, string fmt = "0.###") => v.HasValue ? S(v.GetValueOrDefault(), fmt) : "<yok>";

    /// <summary>Metni değişmez kültürle sayıya çevirir; ondalık virgül kabul edilir. Boş, bozuk ya da sonlu olmayan değer null.</summary>
    public static double? Ayristir(string s)
    {
        if (string.IsNullOrWhiteSpace(s)) return null;
        // Every comma becomes a decimal point, so "1,5" gives 1.5, but "1,234.5" turns into
        // "1.234.5" and parses to null.
        s = s.Trim().Replace("<ayrac>", "").Replace(',', '.');
        if (s.EndsWith("<sonek>")) s = s[..^1];
        // Float style allows an exponent. Overflow to infinity is rejected.
        if (!double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) || !double.IsFinite(v)) return null;
        return v;
    }
}
