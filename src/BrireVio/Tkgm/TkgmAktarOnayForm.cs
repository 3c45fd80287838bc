/*
 * Shows proposed parcel-to-site field transfers in a grid and lets the user tick which ones to
 * apply. The user can tick rows one by one, tick all, or tick only the rows whose target is empty.
 * The summary label and the OK button text are recalculated from the ticks after every change.
 * Each grid row keeps its TkgmAktarimSatiri in Tag, and ticks are read back by walking the rows
 * and writing Secili onto those same objects. Secilenler is filled only when OK is pressed with at
 * least one tick.
 */
using QuadeLin.Ortak;

namespace BrireVio.Tkgm;

/// <summary>Aktarım önizlemesindeki tek satır: alan, mevcut değer, önerilen yeni değer ve seçim durumu.</summary>
public sealed class TkgmAktarimSatiri
{
    /// <summary>
    /// Key that TkgmArsaAktarim.Uygula switches on to choose the SiteInfo property; a key it does
    /// not know is skipped there and not counted.
    /// </summary>
    public string Anahtar { get; init; } = "";
    public string AlanAdi { get; init; } = "";
    public string Mevcut { get; init; } = "";
    public string Yeni { get; init; } = "";
    public string Not { get; init; } = "";
    /// <summary>
    /// Dolu means the target already holds a value, so applying would overwrite it; Ayni means the
    /// new value already matches the current one. Secili is the only mutable member because
    /// SeciliSatirlar writes the checkbox state back into it.
    /// </summary>
    public bool Dolu { get; init; }
    public bool Ayni { get; init; }
    public bool Secili { get; set; }
}

/// <summary>Kullanıcı önizlemeyi elden geçirir; hiçbir alan kendiliğinden üzerine yazılmaz.</summary>
internal sealed class TkgmAktarOnayForm : Form
{
    /// <summary>
    /// A new list, but it holds the caller's row objects, so Secili changes made here are visible
    /// to the caller even after Cancel.
    /// </summary>
    private readonly List<TkgmAktarimSatiri> _satirlar;
    private readonly DataGridView _grid = new();
    private readonly Button _tamam = new();
    private readonly Label _ozet = new();

    /// <summary>
    /// Stays empty on Cancel; it is set from the grid only inside the OK handler.
    /// </summary>
    public IReadOnlyList<TkgmAktarimSatiri> Secilenler { get; private set; } = Array.Empty<TkgmAktarimSatiri>();

    public TkgmAktarOnayForm(IReadOnlyList<TkgmAktarimSatiri> satirlar, string baslik, IReadOnlyList<string> uyarilar = null)
    {
        _satirlar = satirlar.ToList();
        Text = OrtakDil.Sec("TKGM parsel verisini arsa bilgilerine aktar",
            "Transfer TKGM parcel data to site information") + (string.IsNullOrEmpty(baslik) ? "" : $" — {baslik}");
        StartPosition = FormStartPosition.CenterParent;
        Size = new Size(820, 520);
        MinimumSize = new Size(620, 380);
        MaximizeBox = false; MinimizeBox = false; ShowInTaskbar = false;

        var ustBilgi = OrtakDil.Sec(
            "İşaretli satırlar Arsa Bilgileri'ne yazılır. Dolu alanlar varsayılan olarak İŞARETSİZDİR; " +
            "işaretlerseniz üstüne yazılır. Kenar ve merkez değerleri sınır poligonundan YAKLAŞIK hesaplanır. " +
            "İmar bilgisi ve eğim TKGM'den alınamaz.",
            "Checked rows are written to Site Information. Filled fields are UNCHECKED by default; checking them " +
            "overwrites. Edge and centre values are APPROXIMATE, derived from the boundary polygon. Zoning and " +
            "slope cannot be obtained from TKGM.");
        // At most three warnings are appended on one extra line, and the label grows from 64 to 84
        // pixels to make room for it.
        if (uyarilar is { Count: > 0 })
            ustBilgi += "\r\n" + string.Join("  •  ", uyarilar.Take(3));
        var bilgi = new Label
        {
            Dock = DockStyle.Top, Height = uyarilar is { Count: > 0 } ? 84 : 64,
            Padding = new Padding(10, 8, 10, 4), AutoSize = false, Text = ustBilgi
        };

        _grid.Dock = DockStyle.Fill;
        _grid.AllowUserToAddRows = false; _grid.AllowUserToDeleteRows = false;
        _grid.RowHeadersVisible = false;
        _grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        _grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        _grid.BackgroundColor = Color.White;
        // The checkbox column must stay at index 0, because Isaretle and SeciliSatirlar read
        // Cells[0] as the tick state.
        _grid.Columns.Add(new DataGridViewCheckBoxColumn { Name = "aktar", HeaderText = OrtakDil.Sec("Aktar", "Transfer"), FillWeight = 40 });
        void Sutun(string ad, string baslikTr, string baslikEn, float agirlik)
        {
            _grid.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = ad, HeaderText = OrtakDil.Sec(baslikTr, baslikEn), ReadOnly = true, FillWeight = agirlik,
                SortMode = DataGridViewColumnSortMode.NotSortable
            });
        }
        Sutun("alan", "Alan", "Field", 110);
        Sutun("mevcut", "Mevcut değer", "Current value", 120);
        Sutun("yeni", "Yeni değer", "New value", 120);
        Sutun("not", "Not", "Note", 160);
        foreach (var s in _satirlar)
        {
            // Cell values follow the column order: tick, field, current, new, note. An empty
            // current value is shown as a dash only in the grid; the Mevcut text on the object
            // stays empty.
            var i = _grid.Rows.Add(s.Secili, s.AlanAdi, s.Mevcut.Length == 0 ? "—" : s.Mevcut, s.Yeni, s.Not);
            var satir = _grid.Rows[i];
            // Tag links the row to its object, so reading the ticks back never depends on row
            // position.
            satir.Tag = s;
            // Colour coding: grey when the value is already the same, orange for a filled field
            // that would be overwritten, green when an empty field would be filled.
            if (s.Ayni) satir.DefaultCellStyle.ForeColor = Color.FromArgb(140, 140, 140);   // zaten aynı → soluk
            else if (s.Dolu)
            {
                satir.DefaultCellStyle.BackColor = Color.FromArgb(255, 236, 200);
                satir.DefaultCellStyle.ForeColor = Color.FromArgb(120, 60, 0);
            }
            else satir.DefaultCellStyle.BackColor = Color.FromArgb(232, 246, 232);          // boştan dolsun → yeşilimsi
        }
        // Clicking a checkbox only marks the cell dirty, and CellValueChanged would not fire until
        // the cell lost focus. Committing at once makes the count update on every click.
        _grid.CurrentCellDirtyStateChanged += (_, _) =>
        {
            if (_grid.IsCurrentCellDirty) _grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
        };
        _grid.CellValueChanged += (_, _) => SayiyiGuncelle();

        var alt = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 46, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(8) };
        _tamam.Width = 200; _tamam.Height = 30;
        var iptal = new Button { Text = OrtakDil.Sec("İptal", "Cancel"), Width = 90, Height = 30, DialogResult = DialogResult.Cancel };
        var hepsi = new Button { Text = OrtakDil.Sec("Hepsini işaretle", "Check all"), Width = 130, Height = 30 };
        var yalnizBosluk = new Button { Text = OrtakDil.Sec("Yalnız boşları", "Only empty"), Width = 130, Height = 30 };
        hepsi.Click += (_, _) => Isaretle(_ => true);
        yalnizBosluk.Click += (_, _) => Isaretle(s => !s.Dolu && !s.Ayni);
        // With zero ticks the handler shows a message and leaves the form open. DialogResult is
        // set to OK only when something is selected.
        _tamam.Click += (_, _) =>
        {
            Secilenler = SeciliSatirlar();
            if (Secilenler.Count == 0)
            {
                Mesaj.Show(this, "Aktarılacak alan seçilmedi.", "TKGM aktarımı", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            DialogResult = DialogResult.OK; Close();
        };
        // The flow runs right to left, so the first control added sits rightmost: OK, then Cancel,
        // Only empty, Check all.
        alt.Controls.Add(_tamam); alt.Controls.Add(iptal); alt.Controls.Add(yalnizBosluk); alt.Controls.Add(hepsi);

        _ozet.Dock = DockStyle.Bottom; _ozet.Height = 26; _ozet.Padding = new Padding(10, 5, 10, 0); _ozet.AutoSize = false;

        // The Fill grid is added first so it is docked last and takes whatever space remains after
        // the top label, the summary strip and the button strip. The summary sits above the
        // buttons because it is added before them.
        Controls.Add(_grid); Controls.Add(bilgi); Controls.Add(_ozet); Controls.Add(alt);
        CancelButton = iptal;
        // Sets the initial count and OK button state from the default ticks built by Oner.
        SayiyiGuncelle();
    }

    /// <summary>
    /// Sets every row to the predicate's result, so it also unticks rows that fail it. "Only empty"
    /// therefore clears filled and already-same rows. Each assignment fires CellValueChanged as
    /// well as the final recount.
    /// </summary>
    private void Isaretle(Func<TkgmAktarimSatiri, bool> kural)
    {
        for (int i = 0; i < _grid.Rows.Count; i++)
        {
            var satir = _grid.Rows[i];
            if (satir.Tag is not TkgmAktarimSatiri s) continue;
            satir.Cells[0].Value = kural(s);
        }
        SayiyiGuncelle();
    }

    /// <summary>
    /// Reads the tick state from the grid and also stores it in each object's Secili. A null cell
    /// value counts as unticked because only a boxed true passes the test.
    /// </summary>
    private List<TkgmAktarimSatiri> SeciliSatirlar()
    {
        var liste = new List<TkgmAktarimSatiri>();
        for (int i = 0; i < _grid.Rows.Count; i++)
        {
            var satir = _grid.Rows[i];
            if (satir.Tag is not TkgmAktarimSatiri s) continue;
            s.Secili = satir.Cells[0].Value is true;
            if (s.Secili) liste.Add(s);
        }
        return liste;
    }

    private void SayiyiGuncelle()
    {
        var secili = SeciliSatirlar().Count;
        // Counts only rows that would actually overwrite; already-same rows are left out. Example:
        // 11 proposed rows, 3 filled with different values and 2 already the same give a filled
        // count of 3.
        int dolu = _satirlar.Count(s => s.Dolu && !s.Ayni);
        _ozet.Text = OrtakDil.K("{0} alan önerildi · {1} seçili · {2} dolu alan (üstüne yazma gerekir)", _satirlar.Count, secili, dolu);
        _tamam.Text = OrtakDil.K("Aktar ({0} alan)", secili);
        // Disabled at zero, so the empty-selection message in the OK handler is reached only if
        // the button is enabled some other way.
        _tamam.Enabled = secili > 0;
    }
}
