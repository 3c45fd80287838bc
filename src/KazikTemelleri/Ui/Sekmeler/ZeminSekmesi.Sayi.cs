using System.Globalization;

namespace KazikTemelleri.Ui.Sekmeler;

public sealed partial class ZeminSekmesi
{
    /// <summary>Kutudaki sayı: nokta ya da virgül ondalıklı; boş ya da okunamazsa null.</summary>
    internal static double? SayiOku(string? metin)
    {
        if (string.IsNullOrWhiteSpace(metin)) return null;
        string m = metin!.Trim();
        if (double.TryParse(m, NumberStyles.Float, CultureInfo.InvariantCulture, out double v)) return v;
        if (double.TryParse(m.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out v)) return v;
        return null;
    }
}
