/*
 * Classifies a building height hN into class 1 to 8 from a DTS column of descending limits and
 * formats a note describing the class and its height range.
 */
namespace KazikTemelleri.Tbdy;

/// <summary>TBDY 2018 Tablo 3.3 — DTS'ye göre bina yükseklik sınıfı (BYS) için hN sınırları (m).</summary>
public static class Tablo33
{
    /// <summary>
    /// Each row is descending, and index i gives class i+1 when hN exceeds it.
    /// </summary>
    private static readonly double[][] Sinirlar =
    [
        [70, 56, 42, 28, 17.5, 10.5, 7, 0],      // Kolon 0: DTS 1-2
        [91, 70, 56, 42, 28, 17.5, 10.5, 0],     // Kolon 1: DTS 3
        [105, 91, 56, 42, 28, 17.5, 10.5, 0],    // Kolon 2: DTS 4
    ];

    public static int Kolon(string dts)
    {
        // Unrecognised DTS text gives -1.
        string s=(dts??zt.A()).Replace(zt.a(),zt.A()).ToLowerInvariant();
        if (s is "1" or "2" || s == zt.B() || s == zt.b()) return 0;
        if (s is "3" || s == zt.C()) return 1;
        if (s is "4" || s == zt.c()) return 2;
        return -1;
    }

    public static int Bys(double hnM,string dts)
    {
        int k=Kolon(dts); if(k<0||hnM<=1e-9)return 0;
        // With a 1e-9 tolerance, a height equal to a limit falls to the next class. For DTS 3 at
        // 28 m, 28 does not exceed 28, so the next limit, 17.5, gives class 6.
        double[] d=Sinirlar[k]; for(int i=0;i<d.Length;i++)if(hnM>d[i]+1e-9)return i+1;
        return 8;
    }

    public static string Not(double hnM,string dts)
    {
        int k=Kolon(dts);if(k<0)return zt.D()+dts+zt.d();
        // Class b spans x[b-1] to x[b-2]. Class 1 has no upper bound and class 8 starts at 0.
        if(hnM<=1e-9)return zt.E();int b=Bys(hnM,dts);double[] x=Sinirlar[k];double alt=b>=8?0:x[b-1];double ust=b<=1?double.PositiveInfinity:x[b-2];
        string aralik=b==8?$"{zt.G()}{ust.ToString(zt.e())}{zt.f()}":b==1?$"{zt.g()}{alt.ToString(zt.e())}{zt.f()}":$"{alt.ToString(zt.e())}{zt.F()}{ust.ToString(zt.e())}{zt.f()}";
        string ad=k==1?zt.h():k==0?zt.I():zt.H();
        return $"{zt.i()}{b}{zt.J()}{hnM.ToString(zt.j())}{zt.K()}{ad}{zt.k()}{zt.L()}{aralik}{zt.l()}{zt.M()}";
    }
}
