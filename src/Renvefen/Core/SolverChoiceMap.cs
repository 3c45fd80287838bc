namespace Renvefen.Core;

/// <summary>Kullanıcının çözücü seçiminden limit denge yöntemine eşleme.</summary>
public static class SolverChoiceMap
{
    /// <summary>
    /// Tek yöntemli seçimler kendi yöntemlerine eşlenir; TBDY, otomatik ve duvar/kama seçimleri
    /// genel limit denge (Morgenstern–Price) yöntemiyle çözülür.
    /// </summary>
    public static LimitEquilibriumMethod ToMethod(SolverChoice choice) => choice switch
    {
        SolverChoice.Fellenius => LimitEquilibriumMethod.Fellenius,
        SolverChoice.BishopSimplified or SolverChoice.StandardSlices => LimitEquilibriumMethod.BishopSimplified,
        SolverChoice.JanbuSimplified => LimitEquilibriumMethod.JanbuSimplified,
        SolverChoice.JanbuCorrected => LimitEquilibriumMethod.JanbuCorrected,
        SolverChoice.Spencer => LimitEquilibriumMethod.Spencer,
        SolverChoice.CorpsOfEngineers => LimitEquilibriumMethod.CorpsOfEngineers,
        SolverChoice.LoweKarafiath => LimitEquilibriumMethod.LoweKarafiath,
        _ => LimitEquilibriumMethod.MorgensternPrice,
    };
}
