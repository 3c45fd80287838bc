namespace KazikTemelleri.Hesap;

/// <summary>
/// Zaman-oturma profili noktası.
/// </summary>
/// <param name="Yil">Zaman (yıl).</param>
/// <param name="YuzdeU">Ortalama konsolidasyon derecesi (%).</param>
/// <param name="OturmaM">Oturma (m).</param>
public sealed record ZamanNoktasi(double Yil, double YuzdeU, double OturmaM);
