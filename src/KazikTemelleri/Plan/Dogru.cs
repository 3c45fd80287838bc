/*
 * Holds a plan line segment between two Nk endpoints plus a layer name, and derives its length and
 * midpoint from the endpoints. Kopyala builds a new Dogru with the same endpoints and layer.
 */
namespace KazikTemelleri.Plan;

/// <summary>Plandaki (dünya) bir doğru parçası. <see cref="Katman"/> anahtarlar/temel-kenarları filtrelemek ve renklendirmek için taşınır.</summary>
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
        : this(new Nk(x1, y1), new Nk(x2, y2), katman) { }

    /// <summary>
    /// Recomputed on every read, so it follows later changes to A or B.
    /// </summary>
    public double Boy => A.Uzaklik(B);

    public Nk Orta => new((A.X + B.X) / 2.0, (A.Y + B.Y) / 2.0);

    public Dogru Kopyala() => new(A, B, Katman);
}
