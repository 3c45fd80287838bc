using QuadeLin.Ortak;

namespace QuadeLin.Cizim;

/// <summary>Birim çarpanlı çizim ölçeği.</summary>
public readonly record struct Olcek(double BirimCarpani, string Metin)
{
    /// <summary>1:1 — model birimi milimetre.</summary>
    public static Olcek Milimetre(string metin = "") => new(1.0, metin);

    /// <summary>Santimetre tabanlı model 10 kat ölçeklenir.</summary>
    public static Olcek Santimetre(string metin = "1/100") => new(10.0, metin);

    /// <summary>Kâğıt boyu (mm) → model birimi.</summary>
    public double Mm(double kagitMm) => kagitMm * BirimCarpani;
}
