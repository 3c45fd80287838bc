namespace KazikTemelleri.Hesap;

/// <summary>
/// Nikolaou bağıntısıyla kazık eğilme momenti kestirimi
/// <c>M = 0.042·tau_c·d^3·(L/d)^0.3·(Ep/E1)^0.65·(V2/V1)^0.5</c>.
/// </summary>
public static class NikolaouKestirimi
{
    /// <summary><c>tau_c = As·ro1·h1</c> (kPa).</summary>
    public static double TauCKpa(double asMs2, double ro1TM3, double h1M) => asMs2 * ro1TM3 * h1M;

    /// <summary>Eğilme momenti kestirimi (kN·m): <c>0.042·tau_c·d^3·(L/d)^0.3·(Ep/E1)^0.65·(V2/V1)^0.5</c>.</summary>
    public static double MomentKnM(double tauCKpa, double capM, double boyM, double epE1, double v2V1)
    {
        // Non-positive inputs and V2/V1 below 1 all return 0, so a zero result can also mean the
        // estimate was not made.
        if (tauCKpa <= 0 || capM <= 0 || boyM <= 0 || epE1 <= 0 || v2V1 < 1.0) return 0.0;
        return 0.042 * tauCKpa * Math.Pow(capM, 3) * Math.Pow(boyM / capM, 0.3)
               * Math.Pow(epE1, 0.65) * Math.Pow(v2V1, 0.5);
    }
}
