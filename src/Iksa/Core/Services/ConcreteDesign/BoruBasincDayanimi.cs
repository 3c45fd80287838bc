namespace Iksa.Core.Services.ConcreteDesign;

/// <summary>Dairesel çelik borunun eksenel basınç dayanımı hesabının sonuçları.</summary>
public sealed record BoruBasincDayanimi(
    double NarinlikKLr,
    double FeMpa,
    double FcrMpa,
    double AgMm2,
    double AeMm2,
    double PnKn,
    bool NarinKesit,
    double DtOrani,
    double DtSiniri);
