namespace Renvefen.Core;

/// <summary>Bishop basitleştirilmiş kayma dairesi analizi için bir iterasyon adımı.</summary>
public sealed class IterationStep
{
    /// <summary>İterasyon sırası (1, 2, …).</summary>
    public int Number { get; init; }
    /// <summary>Denkleme giren FG değeri.</summary>
    public double FactorIn { get; init; }
    /// <summary>Direnen kuvvetlerin toplamı (kN/m).</summary>
    public double ResistingSum { get; init; }
    /// <summary>İtici kuvvetlerin toplamı (kN/m).</summary>
    public double DrivingSum { get; init; }
    /// <summary>Denklemden çıkan FG değeri.</summary>
    public double FactorOut { get; init; }
}
