namespace BrireVio;

/// <summary>
/// Önerilen taşıma gücü denetiminin sonucu: kabul edilip edilmediği, geçerli değer ve gerekçe.
/// </summary>
public sealed record OneriDenetimi(bool Kabul, decimal Deger, string Mesaj);
