namespace VeriRaporu.Cizim;

/// <summary>
/// Yazı çizim komutu.
/// </summary>
public sealed record Yazi(string Katman,
                          double X, double Y,
                          double YukseklikMm,
                          string Metin,
                          YaziHiza Hiza = YaziHiza.Sol,
                          bool Dikey = false,
                          bool Kalin = false,
                          double SinirGenislikMm = 0,
                          (byte R, byte G, byte B)? Renk = null) : CizimKomutu(Katman);
