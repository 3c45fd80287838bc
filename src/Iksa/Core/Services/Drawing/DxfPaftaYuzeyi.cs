/*
 * Adapts the IPaftaYuzeyi drawing surface onto a DxfWriter, so sheet drawing code emits DXF lines
 * and texts.
 */
using QuadeLin.Cizim;
using Renvefen.Core;

namespace Iksa.Core.Services.Drawing;

/// <summary>
/// Paftayı <see cref="DxfWriter"/>'a sarar: çizgiler ve metinler ASCII DXF olarak yazılır.
/// </summary>
public sealed class DxfPaftaYuzeyi : IPaftaYuzeyi
{
    private readonly DxfWriter _yazici;

    public DxfPaftaYuzeyi(DxfWriter yazici)
    {
        _yazici = yazici ?? throw new ArgumentNullException(nameof(yazici));
    }

    public void Cizgi(string katman, double x1, double y1, double x2, double y2)
    {
        _yazici.Line(katman, x1, y1, x2, y2);
    }

    public void Metin(string katman, double x, double y, double yukseklik, string metin)
    {
        // The text passes through Dil.C before writing, and the height moves after the text to
        // match the writer's argument order.
        _yazici.Text(katman, x, y, Dil.C(metin), yukseklik);
    }
}
