using QuadeLin.Korelasyon;
using U = QuadeLin.Ortak.OrtakDil;

namespace Renvefen.Core.Uygulama;

/// <summary>Planda bulunan ve PlanKesitIsle ile kesite dönüştürülen hat.</summary>
public sealed class PlanKesitKaynagi
{
    public required PlanProject Plan { get; init; }
    public required SectionLine Cizgi { get; init; }
    public List<Pt> Arazi { get; init; } = new();
}

/// <summary>
/// Kritik kayma yüzeyinin giriş/çıkış aralığı ile bu yüzeyin Gs ve gerekli Gs değerleri.
/// </summary>
public sealed record GocmeBolgesi(double XGiris, double XCikis, double Gs, double GerekliGs)
{
    /// <summary>
    /// Gs ve gerekli Gs sonluysa ve Gs gerekli değerin altındaysa bölge yetersizdir.
    /// </summary>
    public bool Yetersiz => double.IsFinite(Gs) && double.IsFinite(GerekliGs)
                            && Gs < GerekliGs;

    /// <summary>
    /// Only the distance between the bounds is tested, so they may come in either order. A width of
    /// 1e-6 or less, or a non-finite bound, gives null. The factors are not checked here, and
    /// Yetersiz is false when either one is not finite.
    /// </summary>
    public static GocmeBolgesi? Kur(double xGiris, double xCikis, double gs, double gerekliGs)
        => double.IsFinite(xGiris) && double.IsFinite(xCikis)
           && Math.Abs(xCikis - xGiris) > 1e-6
            ? new GocmeBolgesi(xGiris, xCikis, gs, gerekliGs)
            : null;
}

/// <summary>Plan çizimi seçenekleri.</summary>
public sealed class PlanCizimSecenekleri
{
    public GocmeBolgesi? Gocme { get; init; }

    public double KuzeyAcisiDerece { get; init; }
}
