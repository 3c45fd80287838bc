namespace KazikTemelleri.Hesap;

/// <summary>
/// Kazık yük tablosu satırı: kazık no, konum, oturma ve eksenel yük.
/// </summary>
public sealed class KazikYuku
{
    public int No { get; set; }
    public double X { get; set; }
    public double Y { get; set; }
    /// <summary>
    /// Settlement; the M suffix marks metres as elsewhere.
    /// </summary>
    public double OturmaM { get; set; }
    public double NKn { get; set; }
}
