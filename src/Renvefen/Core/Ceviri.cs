using System.Globalization;
using QuadeLin.Ortak;

namespace Renvefen.Core;

/// <summary>
/// Motor iletileri: metni etkin dile çevirip (<see cref="OrtakDil.Metin"/>) biçimler. Ev sahibi
/// modül (ör. iksa) <see cref="Kanca"/>'yı ayarlarsa çeviri onun üzerinden yapılır.
/// </summary>
public static class Ceviri
{
    /// <summary>Ev sahibi modülün çeviri kancası; ayarlıysa <see cref="C"/> onu çağırır.</summary>
    public static Func<string, object?[], string>? Kanca { get; set; }

    public static string C(string metin, params object?[] args)
    {
        if (Kanca is { } kanca)
            return kanca(metin ?? string.Empty, args ?? Array.Empty<object?>());
        string ceviri = OrtakDil.Metin(metin ?? string.Empty);
        return args == null || args.Length == 0 ? ceviri : string.Format(CultureInfo.CurrentCulture, ceviri, args);
    }
}
