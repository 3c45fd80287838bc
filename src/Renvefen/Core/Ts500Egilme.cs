/*
 * Computes the tension reinforcement needed per metre width, with b = 1000 mm, to carry a bending
 * moment using an equivalent rectangular compression block. It takes characteristic strengths and
 * partial factors and returns a result object. That object records the intermediate values and a
 * Turkish/English explanation text. Invalid input, or a moment too large for the section, returns
 * Gecerli = false with NaN As and Ks.
 */
namespace Renvefen.Core;

public sealed class Ts500EgilmeSonucu
{
    public bool Gecerli { get; init; }
    public double FcdMpa { get; init; }
    public double FydMpa { get; init; }
    public double K1 { get; init; }
    public double AMm { get; init; }
    public double CMm { get; init; }
    public double AsMm2PerM { get; init; } = double.NaN;
    public double Ks { get; init; } = double.NaN;
    public string Metin { get; init; } = string.Empty;
}

public static class Ts500Egilme
{
    /// <summary>
    /// K1 is 0.85 up to fck 25 MPa and drops 0.006 per MPa above that, with a floor of 0.70. For
    /// example, fck 40 gives 0.76 and fck 50 or more gives 0.70.
    /// </summary>
    public static double K1(double fckMpa) => Math.Clamp(0.85 - 0.006 * (fckMpa - 25d), 0.70, 0.85);

    public static Ts500EgilmeSonucu Hesapla(double fckMpa, double fykMpa, double gammaC, double gammaS, double dMm, double mKnmPerM)
    {
        double fcd = gammaC > 1e-9 ? fckMpa / gammaC : 0, fyd = gammaS > 1e-9 ? fykMpa / gammaS : 0, k1 = K1(fckMpa);
        // Writing !(m > 0) also rejects a NaN moment, not just zero or negative values.
        if (fcd <= 0 || fyd <= 0 || dMm <= 0 || !(mKnmPerM > 0)) return new() { Gecerli = false, FcdMpa = fcd, FydMpa = fyd, K1 = k1, Metin = Diagnostics.Pick("TS500 bükülme yönteminde beton, donatı, faydalı derinlik ve moment girilmelidir.", "TS500 flexure method needs concrete, reinforcement, structural depth and moment.") };
        // The moment is converted from kN·m to N·mm. kok comes from solving M = 0.85·fcd·b·a·(d −
        // a/2) for a with b = 1000 mm. A negative value means no block depth can resist M.
        double mNmm = mKnmPerM * 1e6, kok = dMm * dMm - 2 * mNmm / (0.85 * fcd * 1000.0);
        if (kok < 0) return new() { Gecerli = false, FcdMpa = fcd, FydMpa = fyd, K1 = k1, Metin = string.Format(Diagnostics.Pick("TS500 bükülme yönteminde d² − 2·M/(0,85·fcd·b) < 0: M = {0:0.##} kN·m/m ve d = {1:0.#} mm ile 1000 mm genişlikte basınç bloğu oluşmuyor; beton artırılmalı veya donatı/moment yeniden düşünülmeli.", "TS500 flexure: d² − 2M/(0.85·fcd·b) is negative for M={0:0.##} kN·m/m and d={1:0.#} mm, so a 1000 mm compression block does not form. Increase concrete, revise reinforcement or moment."), mKnmPerM, dMm) };
        // Worked example: fck 30 and γc 1.5 give fcd 20, while fyk 420 and γs 1.15 give fyd ≈
        // 365.2. With d 200 and M 50, kok ≈ 34117.6, so a ≈ 15.3 mm. Then As ≈ 712 mm²/m, Ks ≈
        // 712·0.2/50 ≈ 2.85, and c = a/0.82 ≈ 18.6 mm.
        double a = dMm - Math.Sqrt(kok), asReq = 0.85 * fcd * 1000.0 * a / fyd, ks = asReq * (dMm / 1000.0) / mKnmPerM;
        return new() { Gecerli = true, FcdMpa = fcd, FydMpa = fyd, K1 = k1, AMm = a, CMm = a / k1, AsMm2PerM = asReq, Ks = ks, Metin = string.Format(Diagnostics.Pick("TS500 bükülme yöntemi: γc={0:0.##}, fcd={1:0.##} MPa, γs={2:0.##}, fyd={3:0.##} MPa, d={4:0.#} mm, M={5:0.##} kN·m/m. a=d−√(d²−2M/(0,85fcd·1000))={6:0.#} mm, c=a/K1=a/{7:F3}={8:0.#} mm, Ast,min={9:0.#} mm²/m, Ks={10:0.###} m²/kN.", "TS500 flexure method: γc={0:0.##}, fcd={1:0.##} MPa, γs={2:0.##}, fyd={3:0.##} MPa, d={4:0.#} mm, M={5:0.##} kN·m/m. a=d−√(d²−2M/(0.85fcd·1000))={6:0.#} mm, c=a/K1=a/{7:F3}={8:0.#} mm, As,min={9:0.#} mm²/m, Ks={10:0.###} m²/kN."), gammaC, fcd, gammaS, fyd, dMm, mKnmPerM, a, k1, a / k1, asReq, ks) };
    }
}
