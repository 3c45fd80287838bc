using System.Globalization;
using QuadeLin.Ortak;

namespace Renvefen.Core;

/// <summary>Motor iletileri: metni etkin dile çevirip (<see cref="OrtakDil.Metin"/>) biçimler.</summary>
public static class Ceviri
{
    public static string C(string metin, params object?[] args)
    {
        string ceviri = OrtakDil.Metin(metin ?? string.Empty);
        return args == null || args.Length == 0 ? ceviri : string.Format(CultureInfo.CurrentCulture, ceviri, args);
    }
}
