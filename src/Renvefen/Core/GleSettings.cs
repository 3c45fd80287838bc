/*
 * Holds tuning values for the GLE solver: resistance factor, tolerance, iteration limit, lambda
 * scan range and steps, starting factor, MinimumMAlpha and switches. Copies come from
 * MemberwiseClone, and WithLambdaIpucu, KademeliDestegiEkle and UseAdvanced each return a changed
 * copy, leaving the original object as it was.
 */
namespace Renvefen.Core;

/// <summary>
/// GLE denge çözücüsünün ayarları.
/// </summary>
public sealed class GleSettings
{
    public double DirencKatsayisi { get; set; } = 1.0;

    public double Tolerance { get; set; } = 1e-5;

    public double PoligonalBantAltCarpani { get; set; } = 0.5;

    public double AktifDestekBaslangic { get; set; } = double.NaN;

    public double LambdaIpucu { get; set; } = double.NaN;

    internal GleSettings Clone()
    {
        // MemberwiseClone is shallow, so each copy shares the same KademeliDestek and
        // AdvancedSolver references as its source.
        return (GleSettings)MemberwiseClone();
    }

    internal GleSettings WithLambdaIpucu(double lambda)
    {
        var c = (GleSettings)MemberwiseClone();
        c.LambdaIpucu = lambda;
        return c;
    }

    /// <summary>Kademeli (çarpanla ölçeklenen) destek katkısının yöneticisi; yoksa null.</summary>
    internal GleSolver.DestekYoneticisi? KademeliDestek { get; private set; }

    /// <summary>Kademeli destek yöneticisini ayarların kopyasına bağlar.</summary>
    internal GleSettings KademeliDestegiEkle(GleSolver.DestekYoneticisi? destek)
    {
        var c = (GleSettings)MemberwiseClone();
        c.KademeliDestek = destek;
        return c;
    }

    /// <summary>Ayarların bağımsız kopyası.</summary>
    internal GleSettings Kopyala() => (GleSettings)MemberwiseClone();

    /// <summary>
    /// This is set only through UseAdvanced, which attaches it to a copy rather than to this
    /// instance.
    /// </summary>
    internal GleSolver.Advanced? AdvancedSolver { get; private set; }

    internal GleSettings UseAdvanced(GleSolver.Advanced advanced)
    {
        var c = (GleSettings)MemberwiseClone();
        c.AdvancedSolver = advanced;
        return c;
    }

    public int MaximumIterations { get; set; } = 100;

    public double LambdaMinimum { get; set; } = -0.6;

    public double LambdaMaximum { get; set; } = 1.6;

    public int LambdaSteps { get; set; } = 44;

    public double LambdaEkMinimum { get; set; } = -1.6;

    public double InitialFactor { get; set; } = 10.0;

    public double MinimumMAlpha { get; set; } = 0.2;

    public bool KabulEdilebilirlikDenetimi { get; set; } = false;

    public bool DonatiDilimDengesinde { get; set; } = false;

    public bool SaglamCozucu { get; set; }
}
