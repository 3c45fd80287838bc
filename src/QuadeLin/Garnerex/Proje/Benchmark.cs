namespace QuadeLin.Garnerex.Proje;

/// <summary>Homojen toprak set içinden sızma debisinin kapalı çözümleri (birim genişlik, m³/s/m).</summary>
public static class Benchmark
{
    /// <summary>
    /// Casagrande: drensiz sette çıkış yüzeyi boyunca sızma. a = √(d² + H²) − √(d² − H²·cot²α),
    /// q = k·a·sin²α. d: memba su yüzü izdüşümünden (0,3 kuralı) mansap topuğuna yatay uzaklık.
    /// </summary>
    public static double CasagrandeDebisi(double kMs, double hM, double dM, double alfaRad)
    {
        double cot = 1.0 / Math.Tan(alfaRad);
        double kok = dM * dM - hM * hM * cot * cot;
        if (kok < 0) return double.NaN;
        double a = Math.Sqrt(dM * dM + hM * hM) - Math.Sqrt(kok);
        double sin = Math.Sin(alfaRad);
        return kMs * a * sin * sin;
    }

    /// <summary>Kozeny: topuk drenli sette q = k·(√(H² + d²) − d).</summary>
    public static double KozenyDebisi(double kMs, double hM, double dM)
        => kMs * (Math.Sqrt(hM * hM + dM * dM) - dM);
}
