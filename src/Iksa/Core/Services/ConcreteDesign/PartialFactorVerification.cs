namespace Iksa.Core.Services.ConcreteDesign;

/// <summary>
/// Tek bir kismi guvenlik yontemi kontrol sonucu.
/// </summary>
/// <param name="Name">Kontrol/mekanizma adi.</param>
/// <param name="CharacteristicAction">Karakteristik yuk/tesir (S_k).</param>
/// <param name="CharacteristicResistance">Karakteristik direnc (R_k).</param>
/// <param name="ActionFactor">Yuk kismi guvenlik katsayisi (en az 1.0).</param>
/// <param name="ResistanceFactor">Direnc kismi guvenlik katsayisi (en az 1.0).</param>
/// <param name="DesignAction">S_d = S_k * ActionFactor.</param>
/// <param name="DesignResistance">R_d = R_k / ResistanceFactor.</param>
/// <param name="GlobalSafetyFactor">Karakteristik GSG = R_k / S_k.</param>
/// <param name="RequiredGlobalEquivalent">Birlesik katsayi (ActionFactor * ResistanceFactor).</param>
/// <param name="Satisfied">S_d &lt;= R_d.</param>
/// <param name="UtilisationRatio">S_d / R_d (1.0 altindakiler saglanir).</param>
public sealed record PartialFactorVerification(
    string Name,
    double CharacteristicAction,
    double CharacteristicResistance,
    double ActionFactor,
    double ResistanceFactor,
    double DesignAction,
    double DesignResistance,
    double GlobalSafetyFactor,
    double RequiredGlobalEquivalent,
    bool Satisfied,
    double UtilisationRatio);

/// <summary>
/// Kismi guvenlik yontemi saf hesabi: R_d &gt;= S_d
/// (yuku katsayi ile arttir, direnci katsayi ile bol).
/// </summary>
public static class PartialFactorCalculator
{
    public static PartialFactorVerification Verify(
        string name,
        double characteristicAction,
        double characteristicResistance,
        double actionFactor,
        double resistanceFactor)
    {
        // Factors below 1.0 are raised to 1.0, so a factor can never lower the action or raise the
        // resistance. The clamped values are the ones reported.
        double gf = System.Math.Max(1.0, actionFactor);
        double gm = System.Math.Max(1.0, resistanceFactor);

        double sd = characteristicAction * gf;
        double rd = characteristicResistance / gm;

        // Zero or negative action gives an infinite global factor rather than a division by zero
        // or a negative ratio.
        double gsg = characteristicAction > 1e-9
            ? characteristicResistance / characteristicAction
            : double.PositiveInfinity;

        // Design resistance at or below 1e-9 gives infinite utilisation.
        double ratio = rd > 1e-9
            ? sd / rd
            : double.PositiveInfinity;

        // Example: S_k 100 and R_k 200 with factors 1.35 and 1.4 give S_d 135, R_d 142.86,
        // utilisation 0.945, GSG 2.0 against 1.89. The 1e-9 tolerance lets utilisation of exactly
        // 1.0 pass despite rounding.
        return new PartialFactorVerification(
            Name: name,
            CharacteristicAction: characteristicAction,
            CharacteristicResistance: characteristicResistance,
            ActionFactor: gf,
            ResistanceFactor: gm,
            DesignAction: sd,
            DesignResistance: rd,
            GlobalSafetyFactor: gsg,
            RequiredGlobalEquivalent: gf * gm,
            Satisfied: sd <= rd + 1e-9,
            UtilisationRatio: ratio);
    }
}
