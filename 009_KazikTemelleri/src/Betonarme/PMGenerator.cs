namespace KazikTemelleri.Betonarme;

/// <summary>
/// Dairesel kesitin lif modeli: verilen şekil değiştirme profili (üst lif şekil değiştirmesi ve
/// eğrilik) için eksenel kuvvet ve momenti toplar. Basınç pozitiftir; kesit ölçüleri cm, gerilmeler
/// MPa, kuvvet kN, moment kN·m.
/// </summary>
public sealed class PMGenerator
{
    private const double LifBoyuCm = 1.0;
    private readonly SectionModel _section;
    private readonly MaterialModel _material;
    private readonly ReinforcementModel _reinforcement;
    private readonly MaterialEngine _materialEngine;
    private readonly List<(double Y, double Alan)> _lifler;

    public PMGenerator(SectionModel section, MaterialModel material, ReinforcementModel reinforcement, MaterialEngine materialEngine)
    {
        _section = section;
        _material = material;
        _reinforcement = reinforcement;
        _materialEngine = materialEngine;
        _lifler = LifleriKur(section.Diameter);
    }

    /// <summary>
    /// Üst (en çok basınçlı) lifte <paramref name="ustLifEps"/>, eğrilik <paramref name="egrilik"/>
    /// (1/cm) ile doğrusal şekil değiştirme: ε(y) = ε_üst − κ·(R − y). Beton ve çelik gerilmeleri
    /// verilen ilişkilerden alınır; donatının yerini aldığı beton alanı düşülmez.
    /// </summary>
    public PMPoint EvaluateStrainProfile(double ustLifEps, double egrilik,
        Func<double, double> betonGerilmesi, Func<double, double> celikGerilmesi)
    {
        double r = _section.Diameter / 2.0;
        double nBeton = 0, mBeton = 0;
        foreach (var (y, alan) in _lifler)
        {
            double eps = ustLifEps - egrilik * (r - y);
            double s = betonGerilmesi(eps);
            if (s == 0.0) continue;
            double f = s * alan * 0.1;
            nBeton += f;
            mBeton += f * y / 100.0;
        }
        double nCelik = 0, mCelik = 0, maxEps = double.MinValue, minEps = double.MaxValue;
        foreach (var bar in _reinforcement.Bars)
        {
            double eps = ustLifEps - egrilik * (r - bar.Y);
            double f = celikGerilmesi(eps) * bar.Area * 0.1;
            nCelik += f;
            mCelik += f * bar.Y / 100.0;
            maxEps = Math.Max(maxEps, eps);
            minEps = Math.Min(minEps, eps);
        }
        if (_reinforcement.Bars.Count == 0) { maxEps = minEps = 0; }
        return new PMPoint
        {
            NeutralAxis = egrilik > 1e-15 ? ustLifEps / egrilik : 0.0,
            AxialForce = nBeton + nCelik,
            Moment = Math.Abs(mBeton + mCelik),
            ConcreteForce = nBeton,
            SteelForce = nCelik,
            ConcreteMoment = mBeton,
            SteelMoment = mCelik,
            MaxConcreteStrain = ustLifEps,
            MaxSteelStrain = maxEps,
            MinSteelStrain = minEps,
            Curvature = egrilik,
            SteelYielded = Math.Max(Math.Abs(maxEps), Math.Abs(minEps)) >= _material.EpsilonSy,
        };
    }

    private static List<(double Y, double Alan)> LifleriKur(double cap)
    {
        var l = new List<(double, double)>();
        double dis = cap / 2.0;
        for (double r = LifBoyuCm * 0.5; r <= dis + 1e-12; r += LifBoyuCm)
        {
            double cevre = 2.0 * Math.PI * r;
            int n = Math.Max(12, (int)Math.Round(cevre / LifBoyuCm, MidpointRounding.ToEven));
            double alan = cevre * LifBoyuCm / n;
            for (int i = 0; i < n; i++) l.Add((r * Math.Sin(2.0 * Math.PI * i / n), alan));
        }
        return l;
    }
}

/// <summary>Bir P–M / moment-eğrilik noktası.</summary>
public sealed class PMPoint
{
    public double NeutralAxis { get; set; }
    public double AxialForce { get; set; }
    public double Moment { get; set; }
    public double ConcreteForce { get; set; }
    public double SteelForce { get; set; }
    public double ConcreteMoment { get; set; }
    public double SteelMoment { get; set; }
    public double MaxConcreteStrain { get; set; }
    public double MaxSteelStrain { get; set; }
    public double MinSteelStrain { get; set; }
    public double Curvature { get; set; }
    public bool SteelYielded { get; set; }
}
