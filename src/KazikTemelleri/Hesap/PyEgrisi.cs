/*
 * Computes lateral soil resistance p against pile deflection y at a depth in one soil layer,
 * dispatching on the model that ModelSec resolves for that layer. ModelSec is called inside P,
 * Pult, K0 and OnerilenYMaksM, so each entry point resolves the same model, and Pult gives the
 * ultimate resistance that each curve is capped at or scaled by. Tepe, Egri and DerinlikProfili
 * build on P and K0: they sample for the peak, produce plotted curves, and walk a stiffness
 * profile down the soil profile. The class holds no state.
 */
using KazikTemelleri.Domain;
using GerilmeDurumu = ZeminIyilestirme.Domain.GerilmeDurumu;

namespace KazikTemelleri.Hesap;

/// <summary>
/// Yanal yüklü kazık için p-y eğrileri. Birimler: derinlik z ve yer değiştirme y metre, düşey
/// efektif gerilme kPa, çap D metre, zemin direnci p kN/m. Modeller: Matlock yumuşak kil, Reese /
/// Welch–Reese katı kil, Reese/API kum, Reese zayıf kaya, Rollins sıvılaşmış kum ve c–φ zemin.
/// </summary>
public static class PyEgrisi
{
    private const double GamaSu = 9.807;

    /// <summary>Tabaka için kullanılacak p-y modeli: elle seçilen, yoksa tabakadan türetilen.</summary>
    public static PyModel ModelSec(ZeminTabakasi t)
    {
        // A manual choice wins; after it the liquefaction flags are checked first, so a liquefied
        // layer gets the Rollins curve even if it is rock or undrained clay.
        if (t.PyModelSecimi != PyModel.Otomatik) return t.PyModelSecimi;
        if (t.Sivilasmis || t.SivilasmisRollins) return PyModel.RollinsSivilasmis;
        if (t.Sinif == ZeminSinifi.Kaya) return PyModel.ZayifKaya;
        // Undrained with usable cu means clay: cu 50 kPa gives Matlock, while cu 96 or more gives
        // Reese stiff clay. WelchReeseKatiKilSusuz is never returned here, only through a manual
        // choice.
        if (t.Durum == GerilmeDurumu.Drenajsiz && t.CuKpa > 1e-9)
            return t.CuKpa < 96.0 ? PyModel.MatlockYumusakKil : PyModel.ReeseKatiKil;
        // Both cohesion and friction must be positive for c–φ; a layer with neither falls to the
        // sand model.
        if (t.KohezyonKpa > 1e-9 && t.SurtunmeAcisiDerece > 1e-9) return PyModel.CphiSiltKumKil;
        return PyModel.ApiKum;
    }

    /// <summary>ε50: verilmişse o, değilse cu'ya göre (yumuşak–orta–katı kil) 0,02 / 0,01 / 0,005.</summary>
    public static double Eps50(double cuKpa, double eps50)
    {
        // A given ε50 above 1e-12 is used as is; otherwise, for example, cu 60 kPa falls in the
        // middle band and gives 0.01.
        if (eps50 > 1e-12) return eps50;
        if (cuKpa < 48.0) return 0.02;
        if (cuKpa < 96.0) return 0.01;
        return 0.005;
    }

    /// <summary>Katı kil (Reese) ε50: verilmişse o, değilse cu'ya göre 0,007 / 0,005 / 0,004.</summary>
    public static double KatiKilEps50(double cuKpa, double eps50)
    {
        // Same rule as Eps50 but with the stiff-clay table; cu 150 kPa gives 0.005.
        if (eps50 > 1e-12) return eps50;
        if (cuKpa < 100.0) return 0.007;
        if (cuKpa < 200.0) return 0.005;
        return 0.004;
    }

    /// <summary>Tabakanın efektif birim hacim ağırlığı (tabaka ortasında, su altında γsat − γw).</summary>
    public static double KatmanGamaEf(ZeminProfili zemin, ZeminTabakasi t)
        => zemin.EtkinGamaKnM3(t, 0.5 * (t.UstKotM + t.AltKotM));

    /// <summary>
    /// Birim boydaki nihai zemin direnci pu (kN/m); örtü gerilmesi γ'·z ile (tabaka içi z).
    /// γ' = 0 verilirse örtü terimi katılmaz.
    /// </summary>
    public static double PultBirim(ZeminTabakasi t, double zM, double capM, double gamaEf)
        => Pult(t, Math.Max(0.0, zM), Math.Max(0.0, gamaEf) * Math.Max(0.0, zM), capM);

    /// <summary>Verilen yer değiştirmede zemin direnci p (kN/m); y'nin işaretinden bağımsız (≥ 0).</summary>
    public static double P(ZeminTabakasi t, double zM, double sigmaVKpa, double capM, double yM)
    {
        // The sign of y is dropped, so the curve is symmetric; zero deflection or diameter returns
        // 0 before Pult is evaluated.
        double y = Math.Abs(yM);
        if (y <= 0 || capM <= 0) return 0.0;
        double z = Math.Max(0.0, zM), sv = Math.Max(0.0, sigmaVKpa);
        double pu = Pult(t, z, sv, capM);
        switch (ModelSec(t))
        {
            case PyModel.MatlockYumusakKil:
            {
                // With cu 30 kPa and D 1 m, ε50 is 0.02 and y50 is 0.05 m; the cube-root curve
                // reaches pu at y = 8·y50 = 0.4 m, and the cyclic case stops it at 0.72·pu.
                double y50 = 2.5 * Eps50(t.CuKpa, t.Eps50) * capM;
                double p = 0.5 * pu * Math.Pow(y / y50, 1.0 / 3.0);
                double ust = t.MatlockCevrimsel ? 0.72 * pu : pu;
                return Math.Min(p, ust);
            }
            case PyModel.ReeseKatiKil:
            case PyModel.WelchReeseKatiKilSusuz:
            {
                // Reese takes the stiff-clay ε50 table and Welch–Reese the soft-clay one; the
                // quarter-power curve reaches pu at y = 16·y50.
                double e50 = ModelSec(t) == PyModel.ReeseKatiKil ? KatiKilEps50(t.CuKpa, t.Eps50) : Eps50(t.CuKpa, t.Eps50);
                double y50 = 2.5 * e50 * capM;
                double p = 0.5 * pu * Math.Pow(y / y50, 0.25);
                double ust = t.KatiKilCevrimsel ? 0.9 * pu : pu;
                return Math.Min(p, ust);
            }
            case PyModel.ZayifKaya:
                return ZayifKayaP(t, z, capM, y, pu);
            case PyModel.RollinsSivilasmis:
                return Rollins(z, capM, y);
            default:
            {
                // Kum ve c–φ: p = A·pu·tanh(k·z·y / (A·pu)).
                if (pu <= 1e-12) return 0.0;
                // The pu check keeps the tanh argument from dividing by zero. Static A = 3 −
                // 0.8·z/D with a floor of 0.9, so for z = 1 m and D = 1 m A is 2.2, and from z =
                // 2.625·D on A is 0.9; the cyclic case uses 0.9 throughout. Depth is floored at
                // 0.05·D so the initial slope k·z stays nonzero at the surface.
                double a = t.KumCevrimsel ? 0.9 : Math.Max(0.9, 3.0 - 0.8 * z / capM);
                double k = KumK(t.SurtunmeAcisiDerece);
                double kz = Math.Max(k * Math.Max(z, 0.05 * capM), 1e-9);
                return a * pu * Math.Tanh(kz * y / (a * pu));
            }
        }
    }

    /// <summary>Başlangıç (teğet / sekant) rijitliği Epy (kN/m²).</summary>
    public static double K0(ZeminTabakasi t, double zM, double sigmaVKpa, double capM)
    {
        // Depth is floored at zero, the same as in P, so both agree at the surface.
        double z = Math.Max(0.0, zM);
        switch (ModelSec(t))
        {
            case PyModel.MatlockYumusakKil:
            case PyModel.ReeseKatiKil:
            case PyModel.WelchReeseKatiKilSusuz:
            {
                // For the clay models this is a secant at y50, where p is 0.5·pu, so K0 equals
                // 0.5·pu / y50.
                double y50 = 2.5 * (ModelSec(t) == PyModel.ReeseKatiKil ? KatiKilEps50(t.CuKpa, t.Eps50) : Eps50(t.CuKpa, t.Eps50)) * capM;
                return y50 > 0 ? P(t, z, sigmaVKpa, capM, y50) / y50 : 0.0;
            }
            case PyModel.ZayifKaya:
                return KayaKir(t, z, capM);
            case PyModel.RollinsSivilasmis:
            {
                // The liquefied curve has no closed-form slope, so a secant at 1% of the diameter
                // is used.
                double y = 0.01 * capM;
                return Rollins(z, capM, y) / y;
            }
            default:
                // For sand this matches the initial slope of the tanh curve in P, using the same
                // 0.05·D depth floor.
                return KumK(t.SurtunmeAcisiDerece) * Math.Max(z, 0.05 * capM);
        }
    }

    /// <summary>Eğrinin tepe noktası: nihai (üst) direnç ve ona ulaşılan yer değiştirme.</summary>
    public static (double PTepe, double YTepe) Tepe(ZeminTabakasi t, double zM, double sigmaVKpa, double capM)
    {
        // Samples 200 equally spaced deflections from yMaks/200 up to yMaks. A point replaces the
        // current best only if it exceeds it by a relative 1e-6, so on a plateau the first
        // deflection that reaches it is kept. If every p is 0 the result is (0, 0).
        double yMaks = OnerilenYMaksM(t, zM, capM);
        double pEn = 0, yEn = 0;
        const int n = 200;
        for (int i = 1; i <= n; i++)
        {
            double y = yMaks * i / n;
            double p = P(t, zM, sigmaVKpa, capM, y);
            if (p > pEn * (1 + 1e-6)) { pEn = p; yEn = y; }
        }
        return (pEn, yEn);
    }

    /// <summary>Eğrinin çizimi için önerilen en büyük yer değiştirme (m).</summary>
    public static double OnerilenYMaksM(ZeminTabakasi t, double zM, double capM)
    {
        // Clay limits are 1.25 times the deflection at which the curve reaches pu (8·y50 or
        // 16·y50). Rock uses 10·Krm·D with a 5 mm floor. The liquefied curve uses 0.15 m, which
        // equals Rollins' 150 mm cap. Sand uses 10% of D with a 10 mm floor.
        switch (ModelSec(t))
        {
            case PyModel.MatlockYumusakKil:
                return 8.0 * 2.5 * Eps50(t.CuKpa, t.Eps50) * capM * 1.25;
            case PyModel.ReeseKatiKil:
                return 16.0 * 2.5 * KatiKilEps50(t.CuKpa, t.Eps50) * capM * 1.25;
            case PyModel.WelchReeseKatiKilSusuz:
                return 16.0 * 2.5 * Eps50(t.CuKpa, t.Eps50) * capM * 1.25;
            case PyModel.ZayifKaya:
                return Math.Max(0.005, 10.0 * t.Krm * capM);
            case PyModel.RollinsSivilasmis:
                return 0.15;
            default:
                return Math.Max(0.01, 0.1 * capM);
        }
    }

    /// <summary>0 … yMaks arasında nokta+1 noktalı (y, p) eğrisi; p, p-çarpanıyla ölçeklenir.</summary>
    public static (double Y, double P)[] Egri(ZeminTabakasi t, double zM, double sigmaVKpa, double capM,
        double pCarpani, double yMaksM, int nokta)
    {
        // At least 2 intervals, giving n+1 points starting at y = 0. A yMaksM of 1e-12 or less
        // falls back to the suggested limit. The multiplier only scales p and does not shift y.
        int n = Math.Max(2, nokta);
        double yMaks = yMaksM > 1e-12 ? yMaksM : OnerilenYMaksM(t, zM, capM);
        var e = new (double, double)[n + 1];
        for (int i = 0; i <= n; i++)
        {
            double y = yMaks * i / n;
            e[i] = (y, pCarpani * P(t, zM, sigmaVKpa, capM, y));
        }
        return e;
    }

    /// <summary>Derinlik boyunca başlangıç yatay yatak modülü (derinlik m, Epy kPa) profili.</summary>
    public static List<(double DerinlikM, double EpyKpa)> DerinlikProfili(ZeminProfili zemin, double capM, double adimM)
    {
        // A null or empty profile or a nonpositive diameter returns an empty list. A step of 1e-6
        // or less defaults to 0.5 m; for example, top 0 and bottom −10 at 0.5 m give 21 points.
        var s = new List<(double, double)>();
        if (zemin == null || !zemin.Var || capM <= 0) return s;
        double adim = adimM > 1e-6 ? adimM : 0.5;
        double ust = zemin.UstKotM, alt = zemin.AltKotM;
        for (double d = 0; ust - d >= alt - 1e-9; d += adim)
        {
            double kot = ust - d;
            // The layer is looked up 1e-6 below the elevation, so a point on a boundary takes the
            // lower layer; the clamp keeps the lookup above the profile bottom.
            var t = zemin.KottakiTabaka(Math.Max(alt + 1e-6, kot - 1e-6));
            if (t == null) continue;
            // Depth is floored at 0.01 m for K0; the effective stress is read at the elevation
            // itself.
            s.Add((d, K0(t, Math.Max(0.01, d), zemin.EfektifGerilmeKpa(kot), capM)));
        }
        return s;
    }

    // ---- modeller ----

    /// <summary>Nihai direnç pu (kN/m); σv' örtü gerilmesi, z derinlik.</summary>
    private static double Pult(ZeminTabakasi t, double z, double sv, double d)
    {
        switch (ModelSec(t))
        {
            case PyModel.MatlockYumusakKil:
            case PyModel.ReeseKatiKil:
            case PyModel.WelchReeseKatiKilSusuz:
                return KilPu(t.CuKpa, z, sv, d);
            case PyModel.ZayifKaya:
                return KayaPu(t, z, d);
            case PyModel.RollinsSivilasmis:
                // The Rollins ultimate is the curve's value at its 150 mm cap.
                return Rollins(z, d, 0.15);
            case PyModel.CphiSiltKumKil:
                // c–φ adds the sand term to a clay term that takes cohesion in place of cu.
                return KumPu(t.SurtunmeAcisiDerece, z, sv, d) + KilPu(t.KohezyonKpa, z, sv, d);
            default:
                return KumPu(t.SurtunmeAcisiDerece, z, sv, d);
        }
    }

    private static double KilPu(double cu, double z, double sv, double d)
    {
        if (cu <= 1e-9 || d <= 0) return 0.0;
        // For example, cu 20 kPa, D 1 m, z 2 m and σv' 16 kPa give (60 + 16 + 20)·1 = 96, below
        // the 9·cu·D cap of 180.
        double sig = (3.0 * cu + sv + 0.5 * cu * z / d) * d;
        return Math.Min(sig, 9.0 * cu * d);
    }

    /// <summary>Reese kum kuramı: sığ kama ve derin akma direncinden küçüğü.</summary>
    private static double KumPu(double phiDerece, double z, double sv, double d)
    {
        // Zero friction, zero overburden or zero diameter gives 0. K0 is fixed at 0.4 and Ka is
        // the Rankine value tan²(45° − φ/2). The result is the smaller of wedge and flow, floored
        // at 0.
        if (phiDerece <= 1e-6 || sv <= 0 || d <= 0) return 0.0;
        double phi = phiDerece * Math.PI / 180.0;
        double alfa = phi / 2.0, beta = Math.PI / 4.0 + phi / 2.0;
        double k0 = 0.4, ka = Math.Pow(Math.Tan(Math.PI / 4.0 - phi / 2.0), 2);
        double tb = Math.Tan(beta), tbf = Math.Tan(beta - phi);
        double ps = sv * (k0 * z * Math.Tan(phi) * Math.Sin(beta) / (tbf * Math.Cos(alfa))
                          + tb / tbf * (d + z * tb * Math.Tan(alfa))
                          + k0 * z * tb * (Math.Tan(phi) * Math.Sin(beta) - Math.Tan(alfa))
                          - ka * d);
        double pd = ka * d * sv * (Math.Pow(tb, 8) - 1.0) + k0 * d * sv * Math.Tan(phi) * Math.Pow(tb, 4);
        return Math.Max(0.0, Math.Min(ps, pd));
    }

    /// <summary>Kum için yatak modülü artış hızı k (kN/m³), φ'ye göre.</summary>
    private static double KumK(double phiDerece)
    {
        double[] f = { 25, 29, 30, 32, 34, 36, 40 };
        double[] k = { 2700, 5400, 11000, 22000, 33000, 45000, 61000 };
        // Linear interpolation in φ, clamped to the table ends; φ 31° gives 11000 + 11000·0.5 =
        // 16500.
        if (phiDerece <= f[0]) return k[0];
        for (int i = 1; i < f.Length; i++)
            if (phiDerece <= f[i]) return k[i - 1] + (k[i] - k[i - 1]) * (phiDerece - f[i - 1]) / (f[i] - f[i - 1]);
        return k[^1];
    }

    /// <summary>
    /// RQD is clamped to 0–100; RQD 0 gives 1 and RQD 100 gives 1/3.
    /// </summary>
    private static double KayaAlfa(ZeminTabakasi t) => 1.0 - 2.0 / 3.0 * Math.Clamp(t.Rqd, 0, 100) / 100.0;

    private static double KayaPu(ZeminTabakasi t, double z, double d)
    {
        // Without qur, twice the cohesion is used. At z = 3·D the shallow form gives 1 + 4.2 =
        // 5.2, which matches the deep constant, so pu is continuous.
        double q = t.QurKpa > 0 ? t.QurKpa : 2.0 * Math.Max(t.KohezyonKpa, 0);
        double a = KayaAlfa(t);
        return z <= 3.0 * d ? a * q * d * (1.0 + 1.4 * z / d) : 5.2 * a * q * d;
    }

    private static double KayaKir(ZeminTabakasi t, double z, double d)
    {
        double em = t.EmKpa > 0 ? t.EmKpa : t.EKpa;
        // Rises linearly from 100 at the surface to 500 at z = 3·D and stays at 500 below.
        double kir = z <= 3.0 * d ? 100.0 + 400.0 * z / (3.0 * d) : 500.0;
        return kir * em;
    }

    private static double ZayifKayaP(ZeminTabakasi t, double z, double d, double y, double pu)
    {
        double kir = KayaKir(t, z, d);
        double yrm = Math.Max(1e-9, t.Krm * d);
        // ya is where the linear branch kir·y meets the quarter-power branch, so p is continuous
        // there; the floors on yrm and kir prevent division by zero.
        double ya = Math.Pow(pu / (2.0 * Math.Pow(yrm, 0.25) * Math.Max(kir, 1e-9)), 4.0 / 3.0);
        double p = y <= ya ? kir * y : pu / 2.0 * Math.Pow(y / yrm, 0.25);
        return Math.Min(p, pu);
    }

    /// <summary>Rollins (2005) sıvılaşmış kum: y mm cinsinden, en çok 150 mm; çap düzeltmeli.</summary>
    private static double Rollins(double z, double d, double y)
    {
        double ymm = Math.Min(150.0, Math.Abs(y) * 1000.0);
        double a = 3e-7 * Math.Pow(z + 1.0, 6.05);
        double b = 2.8 * Math.Pow(z + 1.0, 0.11);
        double c = 2.85 * Math.Pow(z + 1.0, -0.41);
        // The diameter factor is clamped at 0, so for D below about 0.23 m p is 0; D 0.3 m gives
        // about 1.01.
        double pd = Math.Max(0.0, 3.81 * Math.Log(Math.Max(d, 1e-3)) + 5.6);
        return Math.Min(15.0, a * Math.Pow(b * ymm, c)) * pd;
    }
}
