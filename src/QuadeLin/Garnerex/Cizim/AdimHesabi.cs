namespace QuadeLin.Garnerex.Cizim;

/// <summary>1-2-2,5-5 dizisine göre adım yuvarlama.</summary>
internal static class AdimHesabi {
    /// <summary>Ham adımı 1-2-2,5-5-10 dizisinde bir üst değere yuvarlar; geçersiz girdide 1 döner.</summary>
    public static double GuzelAdim(double ham) {
        // The negated comparison also sends NaN to the fallback.
        if (!(ham > 0) || double.IsInfinity(ham)) {
            return 1;
        }
        // Example: 0.37 gives base 0.1, ratio 3.7, step 0.5.
        double taban = System.Math.Pow(10, System.Math.Floor(System.Math.Log10(ham)));
        double o = ham / taban;
        return (o <= 1 ? 1 : o <= 2 ? 2 : o <= 2.5 ? 2.5 : o <= 5 ? 5 : 10) * taban;
    }
}
