using QuadeLin.Ortak;

namespace QuadeLin.Garnerex.Ag;

/// <summary>
/// Saf geometri tipleri: nokta ve doğru parçası.
/// Nokta değer eşitliği (record) kullanır.
/// </summary>
public readonly record struct Nk(double X, double Y)
{
    /// <summary>
    /// Being a record struct, two points with equal X and Y compare equal, and copies are
    /// independent values.
    /// </summary>
    public static readonly Nk Sifir = new(0, 0);

    public double Uzaklik(Nk o) => Math.Sqrt((X - o.X) * (X - o.X) + (Y - o.Y) * (Y - o.Y));
    public Nk Ötele(double dx, double dy) => new(X + dx, Y + dy);

    public override string ToString()
    {
        string bicim = Dil.Varsayilan.Cz();
        return Dil.Varsayilan.tq() + X.ToString(bicim) + Dil.Varsayilan.Bv() + Y.ToString(bicim) + Dil.Varsayilan.bW();
    }
}

/// <summary>
/// Koordinat çerçevesinde iki noktayı birleştiren ve isteğe bağlı katman etiketi taşıyan doğru parçası.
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

    /// <summary>
    /// This is the Euclidean distance between the two end points.
    /// </summary>
    public double Boy => A.Uzaklik(B);

    public Nk Orta => new((A.X + B.X) / 2.0, (A.Y + B.Y) / 2.0);

    /// <summary>
    /// Nk is a value type and strings are immutable, so the copy shares no mutable state with the
    /// original.
    /// </summary>
    public Dogru Kopyala() => new(A, B, Katman);
}
