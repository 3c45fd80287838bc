using System.Collections.Generic;

namespace Iksa.Core.Services.Drawing;

/// <summary>
/// Salt-okunur .dwg okuma sonucu: okunan düz çizgiler, katman adları ve birim bilgisi.
/// </summary>
public sealed class CizimOkumaSonucu
{
    /// <summary>Okunan düz çizgiler.</summary>
    public List<CizimDogrusu> Dogrular { get; } = new();

    /// <summary>Çizim birimi — varsayılan "Metre".</summary>
    public string Birim { get; set; } = "Metre";

    /// <summary>Metre'ye çarpan (birim-normalize) — varsayılan 1.0.</summary>
    public double MetreCarpani { get; set; } = 1.0;

    /// <summary>Çizim birimi belirsiz okunduysa true.</summary>
    public bool BirimBelirsiz { get; set; }

    /// <summary>Okuma hatası mesajı — başarılıysa null/empty.</summary>
    public string? Hata { get; set; }

    /// <summary>Okunan katman adları.</summary>
    public List<string> Katmanlar { get; } = new();
}
