/*
 * A NumericUpDown that hides every child control except its text box. It stretches that text box
 * across the client width, keeping the box's left offset as an equal margin on both sides, and
 * paints any leftover strip in the box's back color. Layout, handle, size, font and DPI changes
 * all call Duzenle. A flag guards Duzenle because resizing the box and invalidating from inside
 * those handlers could re-enter it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZeminIyilestirme.Ui;

/// <summary>
/// Döndürme düğmeleri gizlenmiş, metin kutusu tüm genişliğe yayılan sayı kutusu; fare tekerleği değeri değiştirmez.
/// </summary>
public class DuzSayiKutusu : NumericUpDown
{
    /// <summary>
    /// Set while Duzenle runs, so nested calls return at once instead of recursing.
    /// </summary>
    private bool _duzenleniyor;

    protected override void OnLayout(LayoutEventArgs e)
    {
        base.OnLayout(e);
        Duzenle();
    }

    protected override void OnHandleCreated(EventArgs e)
    {
        base.OnHandleCreated(e);
        Duzenle();
    }

    protected override void OnSizeChanged(EventArgs e)
    {
        base.OnSizeChanged(e);
        Duzenle();
    }

    protected override void OnFontChanged(EventArgs e)
    {
        base.OnFontChanged(e);
        Duzenle();
    }

    protected override void OnDpiChangedAfterParent(EventArgs e)
    {
        base.OnDpiChangedAfterParent(e);
        Duzenle();
    }

    /// <summary>
    /// Deliberately empty and skips base.OnMouseWheel, so the wheel never steps the value.
    /// </summary>
    protected override void OnMouseWheel(MouseEventArgs e)
    {
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        TextBox? kutu = MetinKutusu();
        if (kutu is null) return;
        // Paints the strip to the right of the text box. With client width 100, Left 2 and Right
        // 98, the strip width is 100-2-98=0 and nothing is drawn.
        int pay = Math.Max(0, kutu.Left);
        var alan = new Rectangle(kutu.Right, pay, ClientSize.Width - pay - kutu.Right, ClientSize.Height - pay * 2);
        if (alan.Width <= 0 || alan.Height <= 0) return;
        using var firca = new SolidBrush(kutu.BackColor);
        e.Graphics.FillRectangle(firca, alan);
    }

    private TextBox? MetinKutusu()
    {
        foreach (Control kontrol in Controls)
        {
            if (kontrol is TextBox kutu) return kutu;
        }
        return null;
    }

    private void Duzenle()
    {
        if (_duzenleniyor) return;
        _duzenleniyor = true;
        try
        {
            TextBox? kutu = null;
            foreach (Control kontrol in Controls)
            {
                if (kontrol is TextBox metin) kutu = metin;
                else kontrol.Visible = false;
            }
            if (kutu is not null)
            {
                int pay = Math.Max(0, kutu.Left);
                // Uses the client width minus the margin on both sides, never below 10. Width 120
                // with Left 2 gives 116.
                int en = Math.Max(10, ClientSize.Width - pay * 2);
                if (kutu.Width != en) kutu.Width = en;
            }
            // Passing true also repaints the child text box.
            Invalidate(true);
        }
        finally
        {
            // Runs in finally so the flag is cleared even if layout throws.
            _duzenleniyor = false;
        }
    }
}
