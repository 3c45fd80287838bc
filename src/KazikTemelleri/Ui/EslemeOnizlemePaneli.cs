using System;
using System.Windows.Forms;

namespace KazikTemelleri.Ui;

/// <summary>
/// Kesit eşlemesi önizleme paneli. Çift tamponlu çizilir, seçilebilir ve fare
/// üzerine geldiğinde odak alır.
/// </summary>
public sealed class EslemeOnizlemePaneli : Panel
{
    /// <summary>
    /// Panel cannot take focus by default; the Selectable style and TabStop let the Focus call on
    /// mouse enter succeed.
    /// </summary>
    public EslemeOnizlemePaneli()
    {
        DoubleBuffered = true;
        ResizeRedraw = true;
        SetStyle(ControlStyles.Selectable, true);
        TabStop = true;
    }

    // Fare panele girince odak alınır; böylece klavye girdisi panele gider.
    protected override void OnMouseEnter(EventArgs e)
    {
        base.OnMouseEnter(e);
        Focus();
    }
}
