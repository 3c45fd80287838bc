using VeriRaporu.Hesap;
using VeriRaporu.Litoloji;
using VeriRaporu.Model;

namespace VeriRaporu.Rapor;

/// <summary>Raporda log görselinin nasıl sunulacağı.</summary>
public enum LogSunumu
{
    /// <summary>Saha defteri log görseli ve düz tablo.</summary>
    ResimVeTablo,
    /// <summary>Yalnız saha defteri log görseli.</summary>
    YalnizResim,
    /// <summary>Yalnız düz log tablosu.</summary>
    YalnizTablo,
}
