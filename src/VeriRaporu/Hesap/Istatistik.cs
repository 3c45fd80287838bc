namespace VeriRaporu.Hesap;

/// <summary>Bir parametre için özet istatistik — ör. tabakadaki Cu için min/maks/ort.</summary>
public sealed record Istatistik(string Parametre, string Birim, int Adet,
    double EnAz, double EnCok, double Ortalama);
