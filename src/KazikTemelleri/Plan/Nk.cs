/*
 * Immutable plan point with record value equality. It gives Euclidean distance and shifted copies,
 * and prints up to three decimals.
 */
namespace KazikTemelleri.Plan;

/// <summary>Plandaki (dünya, metre) bir nokta.</summary>
public readonly record struct Nk(double X, double Y)
{
    public static readonly Nk Sifir = new(0, 0);

    public double Uzaklik(Nk o) => Math.Sqrt((X - o.X) * (X - o.X) + (Y - o.Y) * (Y - o.Y));

    public Nk Ötele(double dx, double dy) => new(X + dx, Y + dy);

    public override string ToString() => $"({X:0.###}, {Y:0.###})";
}
