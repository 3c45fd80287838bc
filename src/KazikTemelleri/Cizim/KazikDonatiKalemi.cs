/*
 * Forwards reinforcement-drawing calls to a DxfYazici and adds only a dimension convention on top.
 * Horizontal dimensions are offset by twice the tick size. Vertical ones are ordered bottom to top
 * with zero offset. Both use a text height of 1.8 times BirimMm.
 */
using QuadeLin.Cizim;

namespace KazikTemelleri.Cizim;

/// <summary>
/// Kazık donatı şemasını DXF'e yazan kalem ve pafta yüzeyi. Çizgiler, metinler,
/// çokgenler, daireler ve yatay/düşey ölçüler DXF yazıcısına iletilir.
/// </summary>
public sealed class KazikDonatiKalemi : IDonatiKalemi, IPaftaYuzeyi
{
    private readonly DxfYazici _yazici;

    public KazikDonatiKalemi(DxfYazici yazici, double birimMm = 1.0)
    {
        _yazici = yazici ?? throw new ArgumentNullException(nameof(yazici));
        // BirimMm is stored without validation. With the default 1.0, dimension text is 1.8 units
        // high, and with 10.0 it is 18.
        BirimMm = birimMm;
    }

    /// <summary>Model birimi (mm); ölçü metni yüksekliğini ölçekler.</summary>
    public double BirimMm { get; }

    public void Cizgi(string katman, double x1, double y1, double x2, double y2)
        => _yazici.Cizgi(katman, x1, y1, x2, y2);

    public void Metin(string katman, double x, double y, double yukseklik, string metin)
        => _yazici.Metin(katman, x, y, yukseklik, metin);

    /// <summary>
    /// The rotated overload goes to the writer's longer Metin with 0 in the argument before the
    /// angle.
    /// </summary>
    public void Metin(string katman, double x, double y, double yukseklik, string metin, double aciDerece)
        => _yazici.Metin(katman, x, y, yukseklik, metin, 0, aciDerece);

    public void CokluCizgi(string katman, IReadOnlyList<(double X, double Y)> p, bool kapali)
        => _yazici.Poligon(katman, p, kapali);

    public void Daire(string katman, double cx, double cy, double r)
        => _yazici.Daire(katman, cx, cy, r);

    public void OlcuYatay(string katman, double x1, double x2, double y, string etiket, double tik)
        => _yazici.Olcu(katman, x1, x2, y, 2.0 * tik, etiket, 1.8 * BirimMm);

    /// <summary>
    /// Min/Max sorts the ends, so y1 = 5 and y2 = 2 are sent as 2 → 5, and the result does not
    /// depend on argument order.
    /// </summary>
    public void OlcuDusey(string katman, double x, double y1, double y2, string etiket, double tik)
        => _yazici.OlcuHizali(katman, x, Math.Min(y1, y2), x, Math.Max(y1, y2),
            0.0, etiket, 1.8 * BirimMm);
}
