/*
 * Holds plain drawing geometry. Nk is a value-type point with distance, offset and text form, and
 * Dogru is a mutable segment that holds two points and a layer name.
 */
namespace ZeminIyilestirme.Plan;

/// <summary>Düzlemsel çizim noktası.</summary>
public readonly record struct Nk(double X, double Y)
{
    public double Uzaklik(Nk o) => Math.Sqrt(((X - o.X) * (X - o.X)) + ((Y - o.Y) * (Y - o.Y)));
    public Nk Ötele(double dx, double dy) => new(X + dx, Y + dy);

    /// <summary>
    /// Shows up to three decimals, so (1.23456, 2) prints as "(1.235, 2)".
    /// </summary>
    public override string ToString() => $"({X:0.###}, {Y:0.###})";

    public static readonly Nk Sifir = new(0, 0);
}

/// <summary>
/// İki nokta arasındaki doğru parçası ve çizildiği katman.
/// </summary>
public sealed class Dogru
{
    public Nk A { get; set; }
    public Nk B { get; set; }

    public string Katman { get; set; } = string.Empty;

    public Dogru() { }

    public Dogru(Nk a, Nk b, string katman = "")
    {
        A = a;
        B = b;
        Katman = katman;
    }

    public Dogru(double x1, double y1, double x2, double y2, string katman = "")
        : this(new Nk(x1, y1), new Nk(x2, y2), katman)
    {
    }

    public double Boy => A.Uzaklik(B);
    public Nk Orta => new((A.X + B.X) / 2, (A.Y + B.Y) / 2);

    /// <summary>
    /// The copy is a separate instance, so later changes to A, B or Katman do not affect the
    /// original.
    /// </summary>
    public Dogru Kopyala() => new(A, B, Katman);
}
