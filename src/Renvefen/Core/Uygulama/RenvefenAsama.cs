using System.Globalization;

namespace Renvefen.Core.Uygulama;

/// <summary>
/// Tek bir hesap aşamasının kaydı: modelin tam hali + en zayıf statik/deprem Gs değerleri + gerekli Gs
/// değerleri + yoksayılan kayıtlar + aşamanın şema resmi.
/// </summary>
public sealed class RenvefenAsama
{
    /// <summary>Aşama numarası (1, 2, …).</summary>
    public int No { get; set; }
    /// <summary>Kullanıcının girdiği açıklama.</summary>
    public string Aciklama { get; set; } = string.Empty;
    /// <summary>Çalıştırma zamanı (UTC değil, yerel).</summary>
    public DateTime Zaman { get; set; } = DateTime.Now;
    /// <summary>Modelin tam hali (JSON).</summary>
    public string ProjeJson { get; set; } = string.Empty;
    /// <summary>Hesaplanmış en zayıf statik Gs.</summary>
    public double GsStatik { get; set; } = double.NaN;
    /// <summary>Hesaplanmış en zayıf deprem Gs (+).</summary>
    public double GsDepremArti { get; set; } = double.NaN;
    /// <summary>Hesaplanmış en zayıf deprem Gs (−).</summary>
    public double GsDepremEksi { get; set; } = double.NaN;
    /// <summary>Gerekli statik Gs.</summary>
    public double GerekliStatik { get; set; } = double.NaN;
    /// <summary>Gerekli deprem Gs.</summary>
    public double GerekliDeprem { get; set; } = double.NaN;
    /// <summary>Yoksayılan kayıtlar.</summary>
    public List<string> Yoksayilan { get; set; } = new();
    /// <summary>Bu aşamada yeni yoksayılan kayıtlar.</summary>
    public List<string> YeniYoksayilan { get; set; } = new();
    /// <summary>Destek sayısı.</summary>
    public int DestekSayisi { get; set; }
    /// <summary>Aşamanın şema resmi (PNG, base64).</summary>
    public string ResimBase64 { get; set; } = string.Empty;

    /// <summary>Şema için çizgi metni.</summary>
    public static string CizgiMetni(double x1, double y1, double x2, double y2)
        => string.Create(CultureInfo.InvariantCulture, $"M {x1:0.##} {y1:0.##} L {x2:0.##} {y2:0.##}");
}
