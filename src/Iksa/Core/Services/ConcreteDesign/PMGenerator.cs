/*
 * Builds the axial force–moment interaction curve of a circular concrete section by integrating
 * concrete fibres and reinforcing bars over a range of neutral axis depths. The constructor meshes
 * the disc once into ring fibres. Evaluate applies a linear strain profile with EpsilonCu at the
 * top fibre, takes stresses from MaterialEngine, and sums forces and moments about the centre.
 * Generate samples Evaluate over fixed depth bands plus a pure tension point, then sorts and
 * numbers the results. EvaluateStrainProfile reuses the same fibres with any top strain, curvature
 * and stress functions.
 */
using Iksa.Core.Models.ConcreteDesign;
using System.Runtime.CompilerServices;

namespace Iksa.Core.Services.ConcreteDesign;

public sealed class PMGenerator
{
    /// <summary>
    /// Matches Generate's 1 + 20 + 25 + 30 + 20 + 1 points. Band end depths repeat, so some points
    /// appear twice.
    /// </summary>
    public const int PointCount = 97;
    /// <summary>
    /// Radial width of each fibre ring, and the nominal spacing of fibres along a ring.
    /// </summary>
    private const double FiberSizeCm = 1.0;

    private readonly SectionModel _section;
    private readonly MaterialModel _material;
    private readonly ReinforcementModel _reinforcement;
    private readonly MaterialEngine _materialEngine;
    private readonly List<ConcreteFiber> _fibers;

    public PMGenerator(
        SectionModel section,
        MaterialModel material,
        ReinforcementModel reinforcement,
        MaterialEngine materialEngine)
    {
        _section = section;
        _material = material;
        _reinforcement = reinforcement;
        _materialEngine = materialEngine;
        _fibers = BuildFibers(section.Diameter);
    }

    public int FiberCount => _fibers.Count;

    public double FiberSize => FiberSizeCm;

    /// <summary>
    /// For a diameter of 60, the rings at mid-radii 0.5 to 29.5 sum to 2π·450 = 900π, the full disc
    /// area.
    /// </summary>
    public double IntegratedConcreteArea => _fibers.Sum(fiber => fiber.Area);

    public List<PMPoint> Generate()
    {
        var rawPoints = new List<PMPoint>(PointCount);
        // At depth 1000 the bottom of a 60 section still has 0.94·EpsilonCu, so the whole section
        // is close to uniformly compressed.
        rawPoints.Add(Evaluate(1000.0));

        // Four bands run from 3D down to depth 0.2, each including both of its ends.
        foreach (double neutralAxis in LinSpace(_section.Diameter * 3, _section.Diameter, 20))
        {
            rawPoints.Add(Evaluate(neutralAxis));
        }

        foreach (double neutralAxis in LinSpace(_section.Diameter, _section.Diameter / 2, 25))
        {
            rawPoints.Add(Evaluate(neutralAxis));
        }

        foreach (double neutralAxis in LinSpace(_section.Diameter / 2, 2.0, 30))
        {
            rawPoints.Add(Evaluate(neutralAxis));
        }

        foreach (double neutralAxis in LinSpace(2.0, 0.2, 20))
        {
            rawPoints.Add(Evaluate(neutralAxis));
        }

        // Pure tension: all steel at Fyd in tension and no concrete, with 0.1 converting MPa·cm²
        // to kN. Evaluate returns the same force for depth ≤ 0.
        double tensileSteelLimit = -_reinforcement.TotalSteelArea * _material.Fyd * 0.1;
        rawPoints.Add(new PMPoint
        {
            NeutralAxis = 0.0,
            AxialForce = tensileSteelLimit,
            Moment = 0.0,
            ConcreteForce = 0.0,
            SteelForce = tensileSteelLimit,
            ConcreteMoment = 0.0,
            SteelMoment = 0.0,
            MaxConcreteStrain = 0.0,
            MaxSteelStrain = 0.0,
            MinSteelStrain = 0.0,
            Curvature = 0.0,
            SteelYielded = true,
        });

        // Index follows axial force order after sorting, with 1 for the most tensile point.
        var ordered = rawPoints.OrderBy(point => point.AxialForce).ToList();
        for (int i = 0; i < ordered.Count; i += 1)
        {
            ordered[i].Index = i + 1;
        }

        return ordered;
    }

    public PMPoint Evaluate(double neutralAxis)
    {
        // A depth of zero or less means no compression zone, so all steel is taken at the yield
        // tension limit and strain fields keep their defaults.
        if (neutralAxis <= 0.0)
        {
            double tensileSteelLimit = -_reinforcement.TotalSteelArea * _material.Fyd * 0.1;
            return new PMPoint
            {
                NeutralAxis = 0.0,
                AxialForce = tensileSteelLimit,
                Moment = 0.0,
                ConcreteForce = 0.0,
                SteelForce = tensileSteelLimit,
                SteelYielded = true,
            };
        }

        double radius = _section.Diameter / 2.0;
        // Y is measured upward from the centre, and fibres above radius minus depth lie in
        // compression. Example: D = 60 and depth 20 put the cut at Y = 10.
        double compressionDepth = radius - neutralAxis;
        double concreteForce = 0.0;
        double concreteMoment = 0.0;

        foreach (var fiber in _fibers)
        {
            if (fiber.Y <= compressionDepth)
            {
                continue;
            }

            double fiberDistance = radius - fiber.Y;
            // Strain equals EpsilonCu at the top and zero at the neutral axis. With depth 20, a
            // fibre 10 below the top gets 0.5·EpsilonCu.
            double strain = _material.EpsilonCu * (1.0 - fiberDistance / neutralAxis);
            double stress = _materialEngine.ConcreteStress(_material, strain);
            if (stress == 0.0)
            {
                continue;
            }

            // With stress in MPa and area in cm², the 0.1 factor gives kN. Dividing the Y arm by
            // 100 turns cm into m for the moment.
            double forceKn = stress * fiber.Area * 0.1;
            concreteForce += forceKn;
            concreteMoment += forceKn * fiber.Y / 100.0;
        }

        double steelForce = 0.0;
        double steelMoment = 0.0;
        double maxSteelStrain = double.MinValue;
        double minSteelStrain = double.MaxValue;

        // Bars are summed over the whole depth, in tension and compression alike, and the concrete
        // they displace is not subtracted.
        foreach (var bar in _reinforcement.Bars)
        {
            double fiberDistance = radius - bar.Y;
            double strain = _material.EpsilonCu * (1.0 - fiberDistance / neutralAxis);
            double forceKn = _materialEngine.SteelStress(_material, strain) * bar.Area * 0.1;
            steelForce += forceKn;
            steelMoment += forceKn * bar.Y / 100.0;
            maxSteelStrain = Math.Max(maxSteelStrain, strain);
            minSteelStrain = Math.Min(minSteelStrain, strain);
        }

        // Moment is stored as a magnitude; the signed parts remain in ConcreteMoment and
        // SteelMoment. SteelYielded compares the largest absolute bar strain with EpsilonSy.
        return new PMPoint
        {
            NeutralAxis = neutralAxis,
            AxialForce = concreteForce + steelForce,
            Moment = Math.Abs(concreteMoment + steelMoment),
            MaxSteelStrain = maxSteelStrain,
            MinSteelStrain = minSteelStrain,
            MaxConcreteStrain = _material.EpsilonCu,
            Curvature = _material.EpsilonCu / neutralAxis,
            ConcreteForce = concreteForce,
            SteelForce = steelForce,
            ConcreteMoment = concreteMoment,
            SteelMoment = steelMoment,
            SteelYielded = Math.Max(Math.Abs(maxSteelStrain), Math.Abs(minSteelStrain)) >= _material.EpsilonSy,
        };
    }

    /// <summary>
    /// Üst (en çok basınçlı) lifte <paramref name="ustLifEps"/>, eğrilik <paramref name="egrilik"/>
    /// (1/cm) ile doğrusal şekil değiştirme: ε(y) = ε_üst − κ·(R − y). Beton ve çelik gerilmeleri
    /// verilen ilişkilerden alınır; donatının yerini aldığı beton alanı düşülmez. Moment-eğrilik
    /// eğrisi (kazık) bu profili kullanır.
    /// </summary>
    public PMPoint EvaluateStrainProfile(double ustLifEps, double egrilik,
        Func<double, double> betonGerilmesi, Func<double, double> celikGerilmesi)
    {
        // Strain falls by curvature times distance from the top, so positive curvature compresses
        // the top. Every fibre is visited, and the stress function decides which ones carry load.
        double r = _section.Diameter / 2.0;
        double nBeton = 0, mBeton = 0;
        foreach (var fiber in _fibers)
        {
            double eps = ustLifEps - egrilik * (r - fiber.Y);
            double s = betonGerilmesi(eps);
            if (s == 0.0) continue;
            double f = s * fiber.Area * 0.1;
            nBeton += f;
            mBeton += f * fiber.Y / 100.0;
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
        // Without bars the extremes would stay at MinValue and MaxValue, so both are set to 0
        // instead.
        if (_reinforcement.Bars.Count == 0) { maxEps = minEps = 0; }
        // Neutral axis depth is top strain over curvature, reported as 0 when curvature is at or
        // below 1e-15.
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

    /// <summary>
    /// Builds concentric rings 1 wide at mid-radii 0.5, 1.5 and so on. Each ring is split into
    /// round(2πr) fibres (at least 12) that share the ring area 2πr·step equally. The innermost
    /// ring has circumference 3.14, so it gets 12 fibres. Only the vertical coordinate is stored.
    /// </summary>
    private static List<ConcreteFiber> BuildFibers(double sectionDiameter)
    {
        var fibers = new List<ConcreteFiber>();
        double outerRadius = sectionDiameter / 2.0;
        const double step = FiberSizeCm;
        const double cellArea = step * step;

        // The last ring's mid-radius stays within the outer radius; for a diameter of 60 it is
        // 29.5, covering out to 30.
        for (double radius = step * 0.5; radius <= outerRadius + 1e-12; radius += step)
        {
            double ringCircumference = 2.0 * Math.PI * radius;
            int pointCount = Math.Max(12, (int)Math.Round(ringCircumference / step, MidpointRounding.ToEven));
            double angleStep = 2.0 * Math.PI / pointCount;
            double pointArea = ringCircumference * step / pointCount;

            for (int i = 0; i < pointCount; i += 1)
            {
                double angle = i * angleStep;
                fibers.Add(new ConcreteFiber(
                    Y: radius * Math.Sin(angle),
                    Area: pointArea));
            }
        }

        return fibers;
    }

    /// <summary>
    /// Yields evenly spaced values including both ends. LinSpace(2.0, 0.2, 20) steps by −1.8/19 ≈
    /// −0.0947, and a count of 1 yields only start.
    /// </summary>
    private static IEnumerable<double> LinSpace(double start, double end, int count)
    {
        double step = count > 1 ? (end - start) / (count - 1) : 0.0;
        for (int i = 0; i < count; i += 1)
        {
            yield return start + i * step;
        }
    }

    private sealed record ConcreteFiber(double Y, double Area);
}
