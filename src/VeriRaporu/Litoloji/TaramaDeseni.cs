namespace VeriRaporu.Litoloji;

/// <summary>Tarama deseni: tarama cinsi ve çizgi aralığı (mm); <c>Ek6Lejant.Desen(kod)</c>'dan üretilir.</summary>
public sealed record TaramaDeseni(TaramaCinsi Cins, double AralikMm);
