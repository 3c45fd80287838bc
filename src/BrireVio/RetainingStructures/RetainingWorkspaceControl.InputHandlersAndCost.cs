/*
 * Shows a modal quantities-and-cost dialog for the active wall. MetrajMaliyetGoster refreshes the
 * workspace, gets the figures from RetainingMaliyet.Hesapla, and fills two read-only grids in a
 * horizontal split above a notes box. InputHandlers keeps the control it acts on in owner, which
 * the constructor sets.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

public sealed partial class RetainingWorkspaceControl
{
    /// <summary>The control's input and menu event handlers; owner is the control they act on.</summary>
    private sealed partial class InputHandlers
    {
        public InputHandlers(RetainingWorkspaceControl owner) => this.owner = owner;

        internal readonly RetainingWorkspaceControl owner;

        /// <summary>Set while one anchor grid's selection is copied to the other.</summary>
        private bool esleniyor;
    }
}

public sealed partial class RetainingWorkspaceControl
{
    /// <summary>
    /// Metraj ve maliyet: etkin duvarın kalemleri metre başına ve (duvar uzunluğu girildiyse)
    /// toplam; birim fiyatlar girildiyse maliyet satırları; notlar altta.
    /// </summary>
    private void MetrajMaliyetGoster()
    {
        // The refresh runs before the null check, so the workspace is redrawn even when no wall is
        // active. When there is a wall, the figures are computed from _wall and _data.Settings as
        // they stand after the refresh.
        RefreshAll(true);
        if (_wall is null) return;
        var mm = RetainingMaliyet.Hesapla(_wall, _data.Settings);
        // The using declaration disposes the form once ShowDialog returns.
        using var form = new Form
        {
            Text = _wall.Name + " — " + OrtakDil.Sec("Metraj ve maliyet", "Quantities and cost"),
            StartPosition = FormStartPosition.CenterParent,
            Size = new Size(860, 640),
        };
        // Each header string is both the column name and, through OrtakDil.Metin, the displayed
        // caption. The grid is read-only and has no new-row line.
        DataGridView Tablo(params string[] basliklar)
        {
            var g = new DataGridView
            {
                Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
            };
            foreach (var b in basliklar) g.Columns.Add(b, OrtakDil.Metin(b));
            return g;
        }
        // Keeps at most three decimals and drops trailing zeros, with OrtakDil.Kultur's separator:
        // 2.5 gives "2.5" and 1.23456 gives "1.235".
        string S(double v) => v.ToString("0.###", OrtakDil.Kultur);
        var metraj = Tablo("Kalem", "Birim", "1 m", "Toplam");
        foreach (var k in mm.Metraj)
            metraj.Rows.Add(OrtakDil.Metin(k.Ad), k.Birim, S(k.MetreBasina), k.Toplam is double t ? S(t) : "—");
        var maliyet = Tablo("Kalem", "Birim", "Miktar (1 m)", "Birim fiyat", "Tutar (1 m)", "Tutar (toplam)");
        foreach (var m in mm.Maliyet)
            maliyet.Rows.Add(OrtakDil.Metin(m.Kalem), m.Birim, S(m.MiktarMetre), S(m.BirimFiyat), S(m.TutarMetre), m.TutarToplam is double t ? S(t) : "—");
        var bolme = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
        bolme.Panel1.Controls.Add(metraj);
        bolme.Panel2.Controls.Add(maliyet);
        var notlar = new TextBox
        {
            Dock = DockStyle.Bottom, Height = 110, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical,
            Text = (mm.MaliyetVar
                    ? OrtakDil.Sec("Maliyet: ", "Cost: ") + S(mm.MaliyetMetre) + " " + mm.ParaBirimi + "/m"
                      + (mm.MaliyetToplam is double top ? "  —  " + S(top) + " " + mm.ParaBirimi : "")
                    : OrtakDil.Sec("Birim fiyat girilmediği için maliyet üretilmedi.", "No unit prices entered, so no cost was produced."))
                   + Environment.NewLine + string.Join(Environment.NewLine, mm.Notlar.Select(OrtakDil.Metin)),
        };
        // The fill-docked split is added first and the bottom-docked notes box second. WinForms
        // docks the later-added control first, so the notes take the bottom strip and the split
        // fills what is left.
        form.Controls.Add(bolme);
        form.Controls.Add(notlar);
        form.ShowDialog(this);
    }
}
