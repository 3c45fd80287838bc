namespace VeriRaporu.Hesap;

/// <summary>
/// Vaziyet planında bir çizim noktası ile ona karşılık gelen dünya koordinatı (Y, X).
/// </summary>
public sealed record VaziyetReferansi(double CizimX, double CizimY, double Y, double X);
