/*
 * Models a distributed surface load along x, either as one linear segment from StartX to EndX with
 * intensities Q1 to Q2, or as a piecewise-linear polyline when Points has two or more entries.
 * IntensityAt always range-checks against StartX and EndX, even in polyline mode. SyncFromPoints
 * must therefore run after Points are edited, to sort the points and copy the end values into
 * those fields. TotalForce integrates the same shape by the trapezoid rule.
 */
namespace Renvefen.Core;

public sealed class Surcharge
{
    private int number;
    public int Number { get => number; set => number = value; }

    private LoadKind kind = LoadKind.Variable;
    public LoadKind Kind { get => kind; set => kind = value; }

    private string name = string.Empty;
    public string Name { get => name; set => name = value; }

    private double startX;
    public double StartX { get => startX; set => startX = value; }

    private double endX;
    public double EndX { get => endX; set => endX = value; }

    private double q1;
    public double Q1 { get => q1; set => q1 = value; }

    private double q2;
    public double Q2 { get => q2; set => q2 = value; }

    private double transferY = double.NaN;
    public double TransferY { get => transferY; set => transferY = value; }

    private bool rijitTemel;
    public bool RijitTemel { get => rijitTemel; set => rijitTemel = value; }

    private bool active = true;
    public bool Active { get => active; set => active = value; }

    public List<SurchargePoint> Points { get; set; } = new();

    public bool IsPolyline => Points.Count >= 2;

    public void SyncFromPoints()
    {
        if (Points.Count < 2)
            return;
        // The segment search in IntensityAt relies on ascending X.
        Points.Sort((c, d) => c.X.CompareTo(d.X));
        StartX = Points[0].X;
        EndX = Points[^1].X;
        Q1 = Points[0].Q;
        Q2 = Points[^1].Q;
    }

    public double IntensityAt(double x)
    {
        if (!Active)
            return 0;

        // Using Min and Max accepts segments entered with StartX greater than EndX.
        if (x < Math.Min(StartX, EndX) || x > Math.Max(StartX, EndX))
            return 0;

        if (IsPolyline)
        {
            for (int i = 0; i + 1 < Points.Count; i++)
            {
                SurchargePoint a = Points[i];
                SurchargePoint b = Points[i + 1];
                // At a shared vertex the earlier segment answers, and both segments give the same
                // value there.
                if (x < a.X || x > b.X)
                    continue;
                double span = b.X - a.X;
                if (Math.Abs(span) < 1e-12)
                    return a.Q;
                // Example: a=(0,10), b=(4,30) and x=1 give 10+0.25·20=15.
                return a.Q + (x - a.X) / span * (b.Q - a.Q);
            }
            return 0;
        }

        double spanQ = EndX - StartX;
        if (Math.Abs(spanQ) < 1e-12)
            return Q1;
        return Q1 + (x - StartX) / spanQ * (Q2 - Q1);
    }

    public double TotalForce()
    {
        if (!IsPolyline)
            return Math.Abs(EndX - StartX) * (Q1 + Q2) / 2.0;

        double toplam = 0.0;
        for (int i = 0; i + 1 < Points.Count; i++)
            toplam += (Points[i + 1].X - Points[i].X) * (Points[i].Q + Points[i + 1].Q) / 2.0;
        return toplam;
    }

    public Surcharge Clone()
    {
        Surcharge clone = (Surcharge)MemberwiseClone();
        // The list is new, but the SurchargePoint objects are shared, so editing a point in the
        // clone changes the original.
        clone.Points = new List<SurchargePoint>(Points);
        return clone;
    }
}

public sealed class SurchargePoint
{
    private double x;
    public double X { get => x; set => x = value; }

    private double q;
    public double Q { get => q; set => q = value; }

    public SurchargePoint()
    {
    }

    public SurchargePoint(double x, double q)
    {
        X = x;
        Q = q;
    }
}
