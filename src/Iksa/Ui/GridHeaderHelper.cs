/*
 * Fits DataGridView columns to the visible width and adds a header right-click menu for showing
 * and hiding columns. SutunlariEkranaSigdir first raises each column's minimum width to fit its
 * header text. It then attaches the menu and shrinks columns proportionally, either at once or on
 * the grid's first resize. ApplyTwoLineHeaders separately lets header text wrap.
 */
namespace Iksa.Ui;

public static class GridHeaderHelper
{
    public static void SutunlariEkranaSigdir(DataGridView grid, int tabanGenislik = 40)
    {
        ArgumentNullException.ThrowIfNull(grid);
        if (grid.Columns.Count == 0) return;

        foreach (DataGridViewColumn c in grid.Columns)
        {
            // Taban: başlık metni görünür kalsın.
            c.MinimumWidth = Math.Max(tabanGenislik, BasitGenislikHesapla(grid, c));
            c.Resizable = DataGridViewTriState.True; // kullanıcı da ayırabilsin
        }

        grid.AllowUserToResizeColumns = true;       // kullanıcı maus ile bolge genişlet.

        SutunSecimiEkle(grid);

        // Before the handle exists, or while the grid is tiny, ClientSize is not its final width,
        // so fitting waits for the first SizeChanged. IlkBoyut unsubscribes itself, so that path
        // fits only once.
        if (grid.IsHandleCreated && grid.ClientSize.Width > 50) Ekle();
        else grid.SizeChanged += IlkBoyut;

        void IlkBoyut(object? sender, EventArgs e)
        {
            grid.SizeChanged -= IlkBoyut;
            Ekle();
        }

        void Ekle()
        {
            Size alan = grid.ClientSize;
            // Usable width leaves out the row header, a vertical scrollbar and 4 px of slack. For
            // example, an 800 px client with a 41 px row header and a 17 px scrollbar gives 738.
            int hedef = alan.Width - (grid.RowHeadersVisible ? grid.RowHeadersWidth : 0)
                      - SystemInformation.VerticalScrollBarWidth - 4;
            if (hedef <= 50) return;

            int mevcut = 0, minToplam = 0;
            foreach (DataGridViewColumn c in grid.Columns)
                if (c.Visible) { mevcut += c.Width; minToplam += c.MinimumWidth; }
            if (mevcut <= hedef || mevcut <= 0) return; // sigiyorsa dokunma

            if (minToplam >= hedef)                       // taban bile sigmiyor
            {
                foreach (DataGridViewColumn c in grid.Columns)
                    if (c.Visible) c.Width = c.MinimumWidth;
                return;
            }

            // Every visible column is scaled by the same ratio, floored, then held at its minimum.
            // For example, widths totalling 1000 fitted into 738 turn a 200 px column into 147.
            // Minimums can push the total slightly past the target.
            double oran = (double)hedef / mevcut;
            foreach (DataGridViewColumn c in grid.Columns)
                if (c.Visible) c.Width = Math.Max(c.MinimumWidth, (int)Math.Floor(c.Width * oran));
        }
    }

    // Basit başlık genişliği = çok satırlı başlığın EN UZUN satırı (+26px hücre iç payı);
    // başlık hücresinin gerçek fontunu kullanır (varsa kolon başlık stili), yoksa grid'in.
    private static int BasitGenislikHesapla(DataGridView b, DataGridViewColumn c)
    {
        string metin = c.HeaderText ?? string.Empty;
        // An empty header contributes nothing, which leaves tabanGenislik as the minimum.
        if (metin.Length == 0) return 0;
        Font? font = c.HeaderCell?.InheritedStyle?.Font ?? b.ColumnHeadersDefaultCellStyle?.Font ?? b.Font;
        int max = 0;
        foreach (string satir in metin.Split('\n'))
        {
            // Trim drops stray spaces and a trailing '\r' from CRLF headers. For example, lines
            // measuring 28 and 24 px give 54.
            int w = TextRenderer.MeasureText(satir.Trim(), font).Width;
            if (w > max) max = w;
        }
        return max + 26;
    }

    public static void SutunSecimiEkle(DataGridView grid)
    {
        ArgumentNullException.ThrowIfNull(grid);
        // A '|' in a string Tag marks the grid as already wired. A non-string Tag is replaced.
        if ((grid.Tag as string)?.Contains('|') == true) return; // ayni grid'e iki kez baglama
        grid.Tag = (grid.Tag as string ?? string.Empty) + '|';

        grid.ColumnHeaderMouseClick += (_, e) =>
        {
            if (e.Button != MouseButtons.Right) return;
            // The menu is rebuilt on every right click, so it lists the current columns, hidden
            // ones included, with their current visibility.
            ContextMenuStrip menu = new();
            menu.Items.Add(new ToolStripMenuItem(Iksa.Core.Services.Dil.C(Iksa.Core.Localization.Strings.aEt)) { Enabled = false });
            menu.Items.Add(new ToolStripSeparator());
            foreach (DataGridViewColumn c in grid.Columns)
            {
                ToolStripMenuItem mi = new((c.HeaderText ?? c.Name).Replace(Iksa.Core.Localization.Strings.aBz, Iksa.Core.Localization.Strings.jz))
                {
                    Checked = c.Visible,
                    CheckOnClick = true
                };
                mi.Click += (_, _) =>
                {
                    int gorunur = 0;
                    foreach (DataGridViewColumn k in grid.Columns) if (k.Visible) gorunur++;
                    // CheckOnClick has already flipped mi.Checked, so an unchecked item here is a
                    // hide request. With one visible column left, the item is re-checked and the
                    // request is ignored.
                    if (!mi.Checked && gorunur <= 1) { mi.Checked = true; return; } // en az bir sütun gorunur kalsin
                    c.Visible = mi.Checked;
                };
                menu.Items.Add(mi);
            }
            menu.Items.Add(new ToolStripSeparator());
            ToolStripMenuItem goster = new(Iksa.Core.Services.Dil.C(Iksa.Core.Localization.Strings.aEU));
            goster.Click += (_, _) => { foreach (DataGridViewColumn c in grid.Columns) c.Visible = true; };
            menu.Items.Add(goster);
            // Cursor.Position is in screen coordinates while Show expects grid-client ones, hence
            // PointToClient.
            menu.Show(grid, grid.PointToClient(Cursor.Position));
        };
    }

    public static void ApplyTwoLineHeaders(params DataGridView[] grids)
    {
        foreach (DataGridView grid in grids.Where(g => g is not null))
        {
            grid.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;
            grid.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
            // The header starts 40 px tall for wrapped text, and EnableResizing keeps its height
            // user-draggable.
            grid.ColumnHeadersHeight = 40;
        }
    }
}
