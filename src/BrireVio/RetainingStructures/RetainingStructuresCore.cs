/*
 * Immutable record types that carry values between calculations and contain no logic; their
 * init-only properties can be set only at construction or through with-expressions.
 */
namespace BrireVio.RetainingStructures;

public sealed record RcZarfNokta(double Z, double Vd, double Md)
{
    /// <summary>
    /// These properties default to NaN, while NdAnkrajli and AnkrajKotu default to 0 and false, so
    /// a reader can tell an unset value from a computed zero.
    /// </summary>
    public double VdAnkrajli { get; init; } = double.NaN;
    public double MdAnkrajli { get; init; } = double.NaN;
    public double NdAnkrajli { get; init; }
    public bool AnkrajKotu { get; init; }
    public double YatayV { get; init; } = double.NaN;
    public double YatayMesnetM { get; init; } = double.NaN;
    public double YatayAciklikM { get; init; } = double.NaN;
}

public sealed record GovdeAnkraji(int No, double DerinlikM, double AxTonM, double AyTonM);

public sealed record RcKesitTasarim(
    string Eleman,
    string Durum,
    double Md,
    double Vd,
    double Bm,
    double Dm,
    double AsGerekli,
    double AsMin,
    double Ro,
    double VcrTon,
    bool KesmeOk,
    string Donati,
    string Not);

public sealed record RcAralikSatiri(
    double S,
    double PanelMd,
    double PanelAs,
    double PayandaMd,
    double PayandaAs,
    bool PanelKesmeOk);
