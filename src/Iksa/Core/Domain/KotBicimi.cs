namespace Iksa.Core.Domain;

/// <summary>Kot sayılarının rapor/şemadaki biçimi: ondalık ayırıcıdan sonra en çok iki basamak, sondaki sıfırlar yok.</summary>
public static class KotBicimi
{
    /// <summary>Kot sayısını yazar (örn. 1350.0 → "1350").</summary>
    public static string Yaz(double kot)
    {
        double yuvarlak = Math.Round(kot, 2);
        // This catches a result that rounds to negative zero, such as -0.004, so it prints as "0"
        // rather than "-0".
        if (yuvarlak == 0.0)
            return "0";
        // Uses the current culture's decimal separator. For example, 2.10 becomes "2.1".
        return yuvarlak.ToString("0.##");
    }

    /// <summary>Kot sayısını açıklamasıyla birlikte yazar.</summary>
    public static string Yaz(double kot, string aciklama)
        => Yaz(kot) + "m " + aciklama;
}
