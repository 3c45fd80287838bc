namespace BrireVio.RetainingStructures;

using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Duvar sekmesinin görünüm kaideleri: araç şeridi düğmelerine kenarlık ve
/// dolgu, sekme başlıklarına belirgin (sahip çizimli) görünüm verir.
/// Yalnızca görünümü değiştirir; hesaba dokunmaz.
/// </summary>
internal static class RetainingGorunum
{
    // Renkler: tek renkli sınır + açık dolgu; üzerinde/basılı durumda daha koyu mavi.
    static readonly Color Cerceve = Color.FromArgb(96, 110, 126);
    static readonly Color Dolgu = Color.FromArgb(252, 253, 254);
    static readonly Color Uzerinde = Color.FromArgb(214, 230, 244);
    static readonly Color Basili = Color.FromArgb(188, 212, 236);

    private sealed class KenarlikliRenderer : ToolStripProfessionalRenderer
    {
        protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
        {
            // Inset by 1 and shrunk by 3 because DrawRectangle covers Width+1 by Height+1 pixels,
            // so the border stays inside the item.
            var r = new Rectangle(1, 1, e.Item.Width - 3, e.Item.Height - 3);
            // Pressed is tested before Selected, so a button under the mouse that is held down
            // shows the pressed colour.
            using (var bg = new SolidBrush(e.Item.Pressed ? Basili : e.Item.Selected ? Uzerinde : Dolgu))
                e.Graphics.FillRectangle(bg, r);
            using (var pen = new Pen(Cerceve))
                e.Graphics.DrawRectangle(pen, r);
        }
    }

    /// <summary>
    /// Araç şeridindeki düğmeleri kenarlık + padding ile görünür buton yapar.
    /// </summary>
    public static void AracSeridiniKenarlikla(ToolStrip serit)
    {
        // The renderer applies to items added later too, but the margin and padding below only
        // reach items present now.
        serit.Renderer = new KenarlikliRenderer();
        foreach (ToolStripItem item in serit.Items)
        {
            // Only buttons get the extra spacing; separators, labels and other items keep their
            // defaults.
            if (item is ToolStripButton)
            {
                item.Margin = new Padding(3, 2, 3, 2);
                item.Padding = new Padding(8, 0, 8, 0);
            }
        }
    }

    static readonly Color SekmeSecili = Color.FromArgb(28, 86, 148);

    /// <summary>
    /// Sekme düğmelerini belirginleştirir: seçili sekme koyu/dolu, diğerleri
    /// çerçeve çizgisiyle ayrılmış açık gri. (DrawMode = OwnerDrawFixed.)
    /// </summary>
    public static void SekmeBelirgin(TabControl tc)
    {
        // OwnerDrawFixed is needed for DrawItem to fire, and it makes every tab take the ItemSize
        // width.
        tc.DrawMode = TabDrawMode.OwnerDrawFixed;
        tc.Padding = new Point(14, 5);
        // Tab width is at least 100 px, or the widest caption plus 36 px; a 120 px caption gives
        // 156 px for every tab.
        int genislik = 100;
        foreach (TabPage sekme in tc.TabPages)
        {
            var olcu = TextRenderer.MeasureText(sekme.Text, tc.Font);
            genislik = Math.Max(genislik, olcu.Width + 36);
        }
        tc.ItemSize = new Size(genislik, 28);
        tc.DrawItem += (_, e) =>
        {
            // Out-of-range indexes are ignored, so a stale index cannot throw from TabPages.
            if (e.Index < 0 || e.Index >= tc.TabPages.Count)
                return;
            bool secili = e.Index == tc.SelectedIndex;
            var r = tc.GetTabRect(e.Index);
            using (var arka = new SolidBrush(secili ? SekmeSecili : Color.FromArgb(232, 236, 242)))
                e.Graphics.FillRectangle(arka, r);
            using (var pen = new Pen(Color.FromArgb(120, 130, 145)))
                e.Graphics.DrawRectangle(pen, r.X, r.Y, r.Width - 1, r.Height - 1);
            TextRenderer.DrawText(
                e.Graphics,
                tc.TabPages[e.Index].Text,
                tc.Font,
                r,
                secili ? Color.White : Color.FromArgb(32, 36, 42),
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter
                | TextFormatFlags.EndEllipsis);
        };
    }
}
