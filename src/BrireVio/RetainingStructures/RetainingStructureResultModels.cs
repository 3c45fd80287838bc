using System.Collections.Generic;

namespace BrireVio.RetainingStructures;
// ---- Hesap/çıktı modelleri ----

/// <summary>MSE duvar kalemi metraj satiri.</summary>
public sealed record MetrajKalemi(string Kod, string Ad, string Birim, double MetreBasina, double? Toplam);

/// <summary>MSE duvar maliyet satiri.</summary>
public sealed record MaliyetSatiri(
    string Kalem, string Birim,
    double MiktarMetre, double? MiktarToplam,
    double BirimFiyat,
    double TutarMetre, double? TutarToplam);

/// <summary>MSE duvar Z kotu panel metraji sirasi.</summary>
public sealed record MseMetrajSirasi(int Sira, double Z, double MetreBasina, double? Toplam);

/// <summary>MSE duvar tam metraj sonucu.</summary>
public sealed record MseMetrajSonucu(
    IReadOnlyList<MseMetrajSirasi> Siralar,
    MetrajKalemi Serit,
    MetrajKalemi Cephe,
    MetrajKalemi DonatiliDolgu,
    double? TutulanDolguMetre,
    double? TutulanDolguToplam,
    int PanelSirasi,
    double AdetMetre,
    double? DuvarUzunlukM);
