/*
 * Exposes a DxfYazici through two drawing-surface interfaces by forwarding every call unchanged to
 * the writer. The only name change is that Cokgen maps to the writer's Poligon. The writer is
 * fixed at construction and shared by all calls, so everything drawn through this object lands in
 * that one DXF output.
 */
using QuadeLin.Cizim;

namespace KazikTemelleri.Cizim;

/// <summary>
/// <see cref="DxfYazici"/>'yi <see cref="IZeminYuzeyi"/> olarak sunar; çizim
/// çağrılarını doğrudan DXF yazıcısına iletir.
/// </summary>
public sealed class DxfPaftaYuzeyi : IZeminYuzeyi, IPaftaYuzeyi
{
    private readonly DxfYazici _yazici;

    public DxfPaftaYuzeyi(DxfYazici yazici)
    {
        // A null writer is rejected here, so the forwarding members below can call it without
        // checks.
        _yazici = yazici ?? throw new ArgumentNullException(nameof(yazici));
    }

    public void Cizgi(string katman, double x1, double y1, double x2, double y2)
        => _yazici.Cizgi(katman, x1, y1, x2, y2);

    public void Metin(string katman, double x, double y, double yukseklik, string metin)
        => _yazici.Metin(katman, x, y, yukseklik, metin);

    public void KesikCizgi(string katman, double x1, double y1, double x2, double y2, double adim)
        => _yazici.KesikCizgi(katman, x1, y1, x2, y2, adim);

    public void Cokgen(string katman, IReadOnlyList<(double x, double y)> noktalar, bool kapali)
        => _yazici.Poligon(katman, noktalar, kapali);

    /// <summary>
    /// The rectangle corners, pattern name and scale go through as given, with no reordering or
    /// validation.
    /// </summary>
    public void Tarama(string katman, double x1, double y1, double x2, double y2,
        string desen, double olcek)
        => _yazici.Tarama(katman, x1, y1, x2, y2, desen, olcek);
}
