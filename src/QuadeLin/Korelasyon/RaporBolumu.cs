using System.Collections.Generic;
using System.Text;
using QuadeLin.Ortak;

namespace QuadeLin.Korelasyon;

/// <summary>Raporun yapısal bloğu: paragraf, başlık veya tablo.</summary>
public sealed class RaporBlok
{
    public BlokTuru Tur { get; init; }
    public int Duzey { get; init; } = 1;           // alt başlık düzeyi
    public string Metin { get; init; } = "";       // paragraf/başlık cümlesi
    public List<string[]> Satirlar { get; init; } = new();  // tablo satırları (hücre dizileri)
    /// <summary>
    /// This stays null unless set, and DuzMetin never reads it.
    /// </summary>
    public int[] Genislik { get; init; } = null!;  // hücre genişlikleri
}

/// <summary>Başlık altındaki yapısal içerik; düz metne de serileştirilebilir.</summary>
public sealed class RaporBolumu
{
    public string Baslik { get; init; } = "";
    public List<RaporBlok> Bloklar { get; } = new();
    /// <summary>Bu bölümün düz metin karşılığı.</summary>
    public string DuzMetin()
    {
        var sb = new StringBuilder();
        foreach (var b in Bloklar)
        {
            // Table rows join cells with two spaces and ignore Genislik. Every other block writes
            // only Metin, so Duzey is lost, and an empty section gives an empty string.
            if (b.Tur == BlokTuru.Tablo)
                foreach (var r in b.Satirlar) sb.AppendLine(string.Join("  ", r));
            else
                sb.AppendLine(b.Metin);
        }
        return sb.ToString();
    }
}
