namespace VeriRaporu.Hesap;

/// <summary>Tek sismik katmanın türemiş parametreleri (<see cref="JeofizikParametreleri.Katman"/>).</summary>
public sealed record JeofizikKatman(int No, bool SonTabaka, double? KalinlikM, double? HesapKalinligiM,
    double? VpMs, double? VsMs, double? VpVs, double? YogunlukVp, double? YogunlukVs, double? Poisson,
    double? GdKgCm2, double? EdKgCm2, double? KKgCm2, string Sokulebilirlik,
    double? QuKgCm2, double? QeKgCm2, double? OturmaM, double? YatakKatsayisiTm3);

/// <summary>Bir serimin katmanları ve Vs₃₀'dan türeyen değerleri.</summary>
public sealed record JeofizikSerimSonucu(IReadOnlyList<JeofizikKatman> Katmanlar, double? Vs30,
    double? T0, double? Buyutme, string ZeminSinifi);
