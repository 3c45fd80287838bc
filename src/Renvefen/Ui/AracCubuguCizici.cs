using Renvefen.Core.Uygulama;
using Renvefen.Core;
using System.Drawing;

namespace Renvefen.Ui;

/// <summary>
/// Ana araç çubuğu çizicisi. Buton, açılır buton ve bölünmüş buton arka planının altına
/// açık gri bir dolgu, üstüne kesikli ince bir çerçeve çizer. Butonların boyutunu
/// değiştirmez, yalnızca arkalarına çizer.
/// </summary>
public sealed class AracCubuguCizici : System.Windows.Forms.ToolStripProfessionalRenderer
{
    private static readonly Color ArkaPlan = Color.FromArgb(230, 230, 230);

    /// <summary>
    /// Each override paints the grey fill before the base background, so the base hover and pressed
    /// highlight covers it, and draws the dashed frame after, so the frame stays on top.
    /// </summary>
    protected override void OnRenderButtonBackground(System.Windows.Forms.ToolStripItemRenderEventArgs e)
    {
        CalismaDuzlemiSatiriCiz(e);
        base.OnRenderButtonBackground(e);
        CalismaDuzlemiIskeletCiz(e);
    }
    protected override void OnRenderDropDownButtonBackground(System.Windows.Forms.ToolStripItemRenderEventArgs e)
    {
        CalismaDuzlemiSatiriCiz(e);
        base.OnRenderDropDownButtonBackground(e);
        CalismaDuzlemiIskeletCiz(e);
    }
    protected override void OnRenderSplitButtonBackground(System.Windows.Forms.ToolStripItemRenderEventArgs e)
    {
        CalismaDuzlemiSatiriCiz(e);
        base.OnRenderSplitButtonBackground(e);
        CalismaDuzlemiIskeletCiz(e);
    }

    /// <summary>
    /// Butonun içine, her kenardan 2px içeride, açık gri bir dikdörtgen doldurur.
    /// </summary>
    private static void CalismaDuzlemiSatiriCiz(System.Windows.Forms.ToolStripItemRenderEventArgs e)
    {
        int w = e.Item.Width;
        int h = e.Item.Height;
        // Below 5px the fill would have zero or negative size. A 24x24 button gets a 20x20 fill at
        // (2,2).
        if (w <= 4 || h <= 4) return;
        using var doldur = new SolidBrush(ArkaPlan);
        e.Graphics.FillRectangle(doldur, new Rectangle(2, 2, w - 4, h - 4));
    }

    /// <summary>
    /// Butonun çevresine, 1px içeride, kesikli ince bir çerçeve çizer.
    /// </summary>
    private static void CalismaDuzlemiIskeletCiz(System.Windows.Forms.ToolStripItemRenderEventArgs e)
    {
        int w = e.Item.Width;
        int h = e.Item.Height;
        if (w <= 3 || h <= 3) return;
        using var kalem = new Pen(SystemColors.ControlDark);
        kalem.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
        // The pen covers one pixel past the width, so w - 3 ends one pixel inside the right edge.
        // A 24px button is framed from x=1 to x=22.
        e.Graphics.DrawRectangle(kalem, new Rectangle(1, 1, w - 3, h - 3));
    }
}
