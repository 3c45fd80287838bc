namespace VeriRaporu.Cizim;

/// <summary>
/// Çizim komutu taban sınıfı.
/// Alt sınıflar: Cizgi, Dikdortgen, Yazi.
/// Bütün komutlarda Katman string alanı vardır.
/// </summary>
public abstract record CizimKomutu(string Katman);
