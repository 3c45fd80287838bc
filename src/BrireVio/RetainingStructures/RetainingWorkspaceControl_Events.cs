/*
 * Keeps a retaining wall model and its editor grids in sync, and runs delayed background-style
 * recalculations on the UI thread. Rebar detailing and Newmark results are computed by one-shot
 * WinForms timers that restart on every request, so a burst of edits leads to one calculation. The
 * gabion row, soil layer and surcharge grids are rebuilt or updated from `_wall` by the Refresh
 * methods. Their Commit methods parse, clamp and write cell values back into the model. Each edit
 * ends with `Dirty()` and then `RefreshAll(true)`, while `_loading` and `_pendingGabionCommit`
 * make commits return early during programmatic grid and input writes. `Analyze` first asks
 * whether an undrained case with cu = 0 may proceed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

public sealed partial class RetainingWorkspaceControl : UserControl
{
    /// <summary>Betonarme Konsol — donatı detayı sade kartı. Girdi
    /// <see cref="RetainingDemirListesi"/>'nden gelir; kart yalnız durum SAĞLANMADI
    /// olduğunda görünür.</summary>
    private void DonatiDetayKartiYenile()
    {
        // Only reinforced concrete walls get the card; for any other type or no wall, status
        // column 5 is collapsed to width 0 and the label is hidden.
        if (_wall is null || _wall.WallType != RetainingWallType.ReinforcedConcrete)
        {
            status.ColumnStyles[5].Width = 0;
            _liveDonati.Visible = false;
            return;
        }
        // A recalculation is scheduled when nothing is cached yet or the current input stamp
        // differs from the one stored with the last result; until it runs, the card keeps
        // reflecting the previous cached result.
        if (_donatiDetaySon is null || DonatiDetayDamgasi() != _donatiDetayDamga)
        {
            DonatiDetayGecikmeliBaslat();
        }
        // The card is shown only when a cached result exists and its summary status is Saglanmadi;
        // any other status leaves the text empty and the column collapsed.
        bool kotu = _donatiDetaySon is not null
            && RetainingDonatiDetayOzet.Durum(_donatiDetaySon) == DonatiDetayDurum.Saglanmadi;
        _liveDonati.Text = kotu
            ? QuadeLin.Ortak.OrtakDil.Sec("Donatı detayı SAĞLANMADI\n(Betonarme)",
                "Rebar detailing NOT SATISFIED\n(Reinforced concrete)")
            : "";
        _liveDonati.BackColor = System.Drawing.Color.White;
        _liveDonati.ForeColor = System.Drawing.Color.FromArgb(174, 62, 52);
        status.ColumnStyles[5].Width = kotu ? 12 : 0;
        _liveDonati.Visible = kotu;
    }

    /// <summary>Donatı detayı listesini 500 ms gecikmeyle yeniden hesaplar (her tuş
    /// vuruşunda hesap yapılmaz). Timer UI iş parçacığında çalışır.</summary>
    private void DonatiDetayGecikmeliBaslat()
    {
        // The timer and its Tick handler are created once, so repeated calls reuse one handler
        // instead of stacking new ones.
        if (_donatiDetayTimer is null)
        {
            _donatiDetayTimer = new System.Windows.Forms.Timer { Interval = 500 };
            _donatiDetayTimer.Tick += (_, _) =>
            {
                // Stopping first makes each start fire exactly once.
                _donatiDetayTimer.Stop();
                // The wall may have been cleared or changed type during the delay, so the type is
                // checked again before computing.
                if (_wall is null || _wall.WallType != RetainingWallType.ReinforcedConcrete)
                {
                    return;
                }
                try
                {
                    // The stamp is taken before computing so the stored stamp describes the inputs
                    // this result was built from.
                    string damga = DonatiDetayDamgasi();
                    var rc = RetainingRcDetay.Hesapla(_wall, _data.Settings);
                    // When the RC detail calculation fails, the list is built with null positions
                    // rather than skipped.
                    var pozlar = rc.Basarili
                        ? RetainingDonati.Pozlar(_wall, rc, _data.Settings) : null;
                    _donatiDetaySon = RetainingDemirListesi.Olustur(_wall, _data.Settings, pozlar);
                    _donatiDetayDamga = damga;
                }
                catch
                {
                    // On any exception an empty result is cached together with the current stamp,
                    // so the card does not reschedule the same failing calculation for unchanged
                    // inputs.
                    _donatiDetaySon = DemirListesiSonucu.Bos;
                    _donatiDetayDamga = DonatiDetayDamgasi();
                }
                // Redraws with the new cached result; because the stamps now match, a card refresh
                // with unchanged inputs does not start the timer again.
                RefreshAll(true);
            };
        }
        // Stop then Start restarts the 500 ms countdown, so each call within the window pushes the
        // calculation back; typing five characters quickly yields one calculation after the last.
        _donatiDetayTimer.Stop();
        _donatiDetayTimer.Start();
    }

    /// <summary>
    /// Same debounce pattern as the rebar timer with a 400 ms delay, but without a stamp: every
    /// call restarts the countdown and the result is recomputed and cached in `_newmarkSon`.
    /// </summary>
    private void NewmarkGecikmeliBaslat()
    {
        if (_newmarkTimer is null)
        {
            _newmarkTimer = new System.Windows.Forms.Timer { Interval = 400 };
            _newmarkTimer.Tick += (_, _) =>
            {
                _newmarkTimer.Stop();
                if (_wall is null)
                {
                    return;
                }
                _newmarkSon = RetainingNewmark.Hesapla(_wall, _data.Settings, false);
                RefreshAll(true);
            };
        }
        _newmarkTimer.Stop();
        _newmarkTimer.Start();
    }

    /// <summary>
    /// `IkiBolucPhi` and any unlisted value fall to the default "2/3·φ"; `DeltaCoz` reads these
    /// texts back.
    /// </summary>
    private static string DeltaMetni(RetainingDeltaSecim d) => d switch
    {
        RetainingDeltaSecim.BirBolucPhi => "1/3·φ",
        RetainingDeltaSecim.Sifir      => "0",
        _                              => "2/3·φ",
    };

    /// <summary>
    /// Matches by prefix, so "2/3·φ" gives IkiBolucPhi and "1/3·φ" gives BirBolucPhi; null, empty
    /// or unrecognised text such as "0.5" returns `eski`, so a bad cell edit keeps the previous
    /// choice.
    /// </summary>
    private static RetainingDeltaSecim DeltaCoz(string? metin, RetainingDeltaSecim eski)
    {
        string s = (metin ?? string.Empty).Trim();
        if (s.StartsWith("2/3")) return RetainingDeltaSecim.IkiBolucPhi;
        if (s.StartsWith("1/3")) return RetainingDeltaSecim.BirBolucPhi;
        if (s == "0") return RetainingDeltaSecim.Sifir;
        return eski;
    }

    /// <summary>
    /// Left is shown as front-aligned and Right, the default arm, as rear-aligned;
    /// `ParseGabionAlign` accepts these texts back.
    /// </summary>
    private static string GabionAlignText(RetainingGabionAlignment alignment) => alignment switch
    {
        RetainingGabionAlignment.Left => OrtakDil.Sec("Öne dayalı", "Front-aligned"),
        RetainingGabionAlignment.Center => OrtakDil.Sec("Ortala", "Centred"),
        _ => OrtakDil.Sec("Arkaya dayalı", "Rear-aligned")
    };

    private static string GabionProfileText(RetainingGabionProfileMode mode) => mode switch
    {
        RetainingGabionProfileMode.RearSlope => "Öne dayalı",
        RetainingGabionProfileMode.Manual => "Elle / sıra bazlı",
        _ => "Arkaya dayalı"
    };

    /// <summary>
    /// Case-insensitive prefixes in either language: "Öne…", "Sol…" or "Front…" give Left,
    /// "Ortala"/"Orta…" or "Centred"/"Cent…" give Center, and everything else, including empty or
    /// null, gives Right.
    /// </summary>
    private static RetainingGabionAlignment ParseGabionAlign(object? value)
    {
        string s = Convert.ToString(value)?.Trim() ?? string.Empty;
        return s.StartsWith("Ön", StringComparison.OrdinalIgnoreCase) ||
               s.StartsWith("Sol", StringComparison.OrdinalIgnoreCase) ||
               s.StartsWith("Front", StringComparison.OrdinalIgnoreCase)
            ? RetainingGabionAlignment.Left
            : s.StartsWith("Orta", StringComparison.OrdinalIgnoreCase) ||
              s.StartsWith("Cent", StringComparison.OrdinalIgnoreCase)
                ? RetainingGabionAlignment.Center
                : RetainingGabionAlignment.Right;
    }

    private void RefreshGabionRows()
    {
        if (_wall is null) return;
        // `CommitGabionRows` returns early while this flag is set, so commits triggered while the
        // grid is cleared and refilled are ignored.
        _pendingGabionCommit = true;
        _gabionRows.Rows.Clear();
        for (int i = 0; i < _wall.GabionRows.Count; i++)
        {
            RetainingGabionRow r = _wall.GabionRows[i];
            // The grid shows the effective alignment from `EtkinYerlesim`, which can differ from
            // the stored `r.Alignment`.
            RetainingGabionAlignment effectiveAlignment = RetainingGeometry.EtkinYerlesim(_wall, r);
            // Grid row order equals model order, so grid row index i is `GabionRows[i]`; column 0
            // holds the 1-based row number.
            _gabionRows.Rows.Add($"{i + 1}", r.BoxCount.ToString(System.Globalization.CultureInfo.InvariantCulture),
                F(r.BoxWidth), F(r.BoxHeight), F(r.BoxLength), GabionAlignText(effectiveAlignment));
        }
        _pendingGabionCommit = false;
    }

    private void CommitGabionRows()
    {
        if (_loading || _pendingGabionCommit || _wall is null) return;
        var rows = new List<RetainingGabionRow>();
        foreach (DataGridViewRow row in _gabionRows.Rows)
        {
            if (row.IsNewRow) continue;
            // Unparseable counts fall back to 1; width, height and length fall back to the wall's
            // default box sizes and pass through `Pos`.
            int n = ParsePositiveInt(Convert.ToString(row.Cells[1].Value), 1);
            rows.Add(new RetainingGabionRow
            {
                BoxCount = n,
                BoxWidth = Pos(Parse(Convert.ToString(row.Cells[2].Value), _wall.GabionBoxWidth)),
                BoxHeight = Pos(Parse(Convert.ToString(row.Cells[3].Value), _wall.GabionBoxHeight)),
                BoxLength = Pos(Parse(Convert.ToString(row.Cells[4].Value), _wall.GabionBoxLength)),
                Alignment = ParseGabionAlign(row.Cells[5].Value)
            });
        }
        // An empty grid still leaves the wall with one default rear-aligned row.
        if (rows.Count == 0)
        {
            rows.Add(new RetainingGabionRow { BoxCount = 1, Alignment = RetainingGabionAlignment.Right, BoxWidth = _wall.GabionBoxWidth, BoxHeight = _wall.GabionBoxHeight, BoxLength = _wall.GabionBoxLength });
        }
        var notlar = new List<string>();
        // Each row's total width (count × box width) may not exceed the previous row's; the
        // previous row is taken after its own reduction, so reductions cascade downward through
        // the list.
        for (int i = 1; i < rows.Count; i++)
        {
            double ustGenislik = rows[i - 1].BoxCount * rows[i - 1].BoxWidth;
            if (rows[i].BoxCount * rows[i].BoxWidth > ustGenislik + 1e-9 && rows[i].BoxWidth > 1e-9)
            {
                // Example: previous row 3 boxes × 1.0 m = 3.0 m, this row 4 × 1.0 = 4.0 m, so
                // floor(3.0 / 1.0) = 3 and the note reads "2. sıra: 4 → 3 kutu". The 1e-9 terms
                // absorb rounding, and the count never drops below one box.
                int buyuk = Math.Max(1, (int)Math.Floor(ustGenislik / rows[i].BoxWidth + 1e-9));
                if (buyuk < rows[i].BoxCount)
                {
                    notlar.Add($"{i + 1}. sıra: {rows[i].BoxCount} → {buyuk} kutu");
                    rows[i].BoxCount = buyuk;
                }
            }
        }
        if (notlar.Count > 0)
        {
            Mesaj.Show(this,
                OrtakDil.Metin("Üstteki sıra, altındaki sıradan dışarı taşamaz; kutu sayısı kısıldı:") + "\n"
                + string.Join("\n", notlar),
                "Dayanma Yapıları", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        // The list replaces the model's rows before the grid is refreshed, so the refresh shows
        // the reduced counts.
        _wall.GabionRows = rows;
        if (notlar.Count > 0)
        {
            // The grid is rebuilt only when counts were reduced, since otherwise it already holds
            // the entered values.
            RefreshGabionRows();
        }
        // Template-based gabion walls re-derive their geometry from the rows; Manual and Dxf
        // templates keep their own geometry.
        if (_wall.WallType == RetainingWallType.Gabion &&
            _wall.Template is not RetainingTemplate.Manual and not RetainingTemplate.Dxf)
        {
            RetainingGeometry.ApplyTemplate(_wall, RetainingTemplate.GabionStack);
            // `_loading` is raised while H and B are written back into the inputs; the commit
            // methods here return early while it is set.
            _loading = true;
            Set("H", _wall.Height);
            Set("B", _wall.BaseWidth);
            _loading = false;
        }
        Dirty();
        RefreshAll(true);
    }

    private void AddGabionRow()
    {
        if (_wall is null) return;
        // The new row copies the last row's count and alignment; its sizes come from `V` with the
        // last row's or the wall's defaults as fallback.
        var last = _wall.GabionRows.LastOrDefault();
        _wall.GabionRows.Add(new RetainingGabionRow
        {
            BoxCount = Math.Max(1, last?.BoxCount ?? 1),
            Alignment = last?.Alignment ?? RetainingGabionAlignment.Right,
            BoxWidth = Pos(V("gabW", last?.BoxWidth ?? _wall.GabionBoxWidth)),
            BoxHeight = Pos(V("gabH", last?.BoxHeight ?? _wall.GabionBoxHeight)),
            BoxLength = Pos(V("gabL", last?.BoxLength ?? _wall.GabionBoxLength))
        });
        if (_wall.WallType == RetainingWallType.Gabion &&
            _wall.Template is not RetainingTemplate.Manual and not RetainingTemplate.Dxf)
        {
            RetainingGeometry.ApplyTemplate(_wall, RetainingTemplate.GabionStack);
        }
        RefreshGabionRows();
        // Reloads inputs because `ApplyTemplate` may have changed height and base width.
        LoadWallToInputs(true);
        Dirty();
        RefreshAll(true);
    }

    private void DeleteGabionRow()
    {
        // A wall always keeps at least one gabion row.
        if (_wall is null || _wall.GabionRows.Count <= 1) return;
        // Deletes the row of the current cell, or the last row when no cell is current; an
        // out-of-range index deletes nothing but still refreshes.
        int i = _gabionRows.CurrentCell?.RowIndex ?? _wall.GabionRows.Count - 1;
        if (i >= 0 && i < _wall.GabionRows.Count) _wall.GabionRows.RemoveAt(i);
        if (_wall.WallType == RetainingWallType.Gabion &&
            _wall.Template is not RetainingTemplate.Manual and not RetainingTemplate.Dxf)
        {
            RetainingGeometry.ApplyTemplate(_wall, RetainingTemplate.GabionStack);
        }
        RefreshGabionRows();
        LoadWallToInputs(true);
        Dirty();
        RefreshAll(true);
    }

    private void ChooseSoilColor(int rowIndex)
    {
        if (_wall is null || rowIndex < 0 || rowIndex >= _wall.Soils.Count) return;
        // The dialog starts from the layer's current colour, with Tan when the stored hex cannot
        // be parsed; `using` disposes it after the choice.
        using var dlg = new ColorDialog { Color = ParseColor(_wall.Soils[rowIndex].ColorHex, System.Drawing.Color.Tan), FullOpen = true };
        if (dlg.ShowDialog(this) != DialogResult.OK) return;
        _wall.Soils[rowIndex].ColorHex = ToHex(dlg.Color);
        RefreshLayerGrids();
        Dirty();
        RefreshAll(true);
    }

    private void RefreshLayerGrids()
    {
        if (_wall is null) return;
        // The model soils pass through `ProjectSoils` before the grid shows them.
        RetainingGeometry.ProjectSoils(_wall);
        RefreshLayerGrid(_soilLayers, _wall.Soils);
    }

    /// <summary>In-place grid refresh — satır sayısı aynıysa Clear()/Add() yerine yalnız
    /// hücre değerleri değiştirilir; satır sayısı değişirse grid yeniden kurulur.
    /// Aktif hücre düzenlemesi (InEditMode) sırasında çağrı no-op'tur.</summary>
    private static void RefreshLayerGrid(System.Windows.Forms.DataGridView grid, IReadOnlyList<RetainingSoil> soils)
    {
        // Builds the 15 cell values in column order; index 2 is the thickness, e.g. a layer from
        // 1.5 to 4.0 shows "2.5". Index 14 is the soil code, and these indices match those read in
        // `CommitLayerGrid`.
        static object?[] Satir(RetainingSoil s) =>
        [
            s.ColorHex, s.Name, (s.BottomDepth - s.TopDepth).ToString("0.###", CultureInfo.CurrentCulture), F(s.Gamma), F(s.GammaSat),
            F(s.Phi), F(s.Cohesion), F(s.Cu), DeltaMetni(s.DeltaSecim), F(s.Es), F(s.Mv), s.YuksekBoslukSuyu, s.KisaDonemDrenajsiz, F(s.CuArtisi), s.SoilCode ?? string.Empty
        ];
        if (grid.IsDisposed) return;
        // DÜZENLEME-KORUNUMU: hücre hâlâ InEditMode ise yalnız güvenli no-op.
        if (grid.IsCurrentCellInEditMode) return;
        // İN-PLACE: satır sayısı aynıysa hücre değeri farklılarını yaz — handle
        // ve düzenleme durumu bozulmaz. Seçim/odak ve görünüm konumu da KORUNUR.
        if (grid.Rows.Count == soils.Count && soils.Count > 0)
        {
            for (int si = 0; si < soils.Count; si++)
            {
                object?[] v = Satir(soils[si]);
                var cells = grid.Rows[si].Cells;
                for (int ci = 0; ci < v.Length && ci < cells.Count; ci++)
                {
                    // Only values that differ are written, so unchanged cells are left untouched.
                    if (!Equals(cells[ci].Value, v[ci])) cells[ci].Value = v[ci]!;
                }
                ApplyColorCell(cells[0], soils[si].ColorHex);
                SinifUyarisiniGuncelle(grid.Rows[si], soils[si]);
            }
            return;
        }
        // ŞEKİL DEĞİŞTİ (katman eklendi/silindi) → temiz yeniden kurma; odak ve
        // seçim geri yüklenir, görünüm konumu da korunur.
        int keepRow = grid.CurrentCell?.RowIndex ?? -1;
        int keepCol = grid.CurrentCell?.ColumnIndex ?? 1;
        // The first displayed row is only read when rows exist.
        int keepFirst = grid.Rows.Count > 0 ? grid.FirstDisplayedScrollingRowIndex : -1;
        int keepHScroll = grid.HorizontalScrollingOffset;
        grid.SuspendLayout();
        try
        {
            grid.Rows.Clear();
            foreach (RetainingSoil s in soils)
            {
                int ri = grid.Rows.Add(Satir(s));
                ApplyColorCell(grid.Rows[ri].Cells[0], s.ColorHex);
                SinifUyarisiniGuncelle(grid.Rows[ri], s);
            }
            // Focus is restored only when the grid had it. The row is clamped to the new count and
            // the column is restored only if visible, since a cell in a hidden column cannot
            // become current.
            if (grid.ContainsFocus && grid.Rows.Count > 0 && keepRow >= 0)
            {
                int r = Math.Min(keepRow, grid.Rows.Count - 1);
                int c = Math.Clamp(keepCol, 0, grid.Columns.Count - 1);
                if (grid.Columns[c].Visible) grid.CurrentCell = grid.Rows[r].Cells[c];
            }
            // GÖRÜNÜM KONUMU: Clear/Add sonrası satır 1 / kolon 0'a atlama önlenir;
            // geçersiz sınırlar sessiz geçer.
            try
            {
                if (keepFirst >= 0 && grid.Rows.Count > 0)
                {
                    grid.FirstDisplayedScrollingRowIndex = Math.Min(keepFirst, grid.Rows.Count - 1);
                }
                grid.HorizontalScrollingOffset = keepHScroll;
            }
            catch (ArgumentOutOfRangeException) { /* görünüm yok/ölçüm sonrası — sessiz */ }
            catch (InvalidOperationException) { /* swap/sıralama sırasında — sessiz */ }
        }
        finally
        {
            grid.ResumeLayout();
        }
    }

    private void CommitLayerGrid()
    {
        // Layers are restacked from depth 0 in grid order, each with a thickness of at least 0.1;
        // thicknesses 2 and 0 give layers 0–2 and 2–2.1.
        if (_loading || _wall is null) return;
        IList<RetainingSoil> soils = _wall.Soils;
        double top = 0;
        for (int r = 0; r < _soilLayers.Rows.Count && r < soils.Count; r++)
        {
            DataGridViewRow row = _soilLayers.Rows[r];
            RetainingSoil s = soils[r];
            var eskiAd = s.Name;
            // Blank names keep the old name; the soil code is updated from the old and new names,
            // the current code and cell 14 when present.
            string yeniAd = Convert.ToString(row.Cells[1].Value)!;
            if (!string.IsNullOrWhiteSpace(yeniAd)) s.Name = yeniAd.Trim();
            s.SoilCode = RetainingBridge.SinifGuncelle(eskiAd, s.Name, s.SoilCode,
                row.Cells.Count > 14 ? Convert.ToString(row.Cells[14].Value) : null);
            double th = Math.Max(0.1, Parse(Convert.ToString(row.Cells[2].Value)!, s.BottomDepth - s.TopDepth));
            s.TopDepth = top;
            s.BottomDepth = top + th;
            top = s.BottomDepth;
            s.Gamma = Pos(Parse(Convert.ToString(row.Cells[3].Value)!, s.Gamma));
            s.GammaSat = Pos(Parse(Convert.ToString(row.Cells[4].Value)!, s.GammaSat));
            // Phi is clamped to 0–55 and unparseable text keeps the old value; cohesion, cu, Es,
            // Mv and cu increase are floored at 0.
            s.Phi = Math.Clamp(Parse(Convert.ToString(row.Cells[5].Value)!, s.Phi), 0, 55);
            s.Cohesion = Math.Max(0, Parse(Convert.ToString(row.Cells[6].Value)!, s.Cohesion));
            s.Cu = Math.Max(0, Parse(Convert.ToString(row.Cells[7].Value)!, s.Cu));
            s.DeltaSecim = DeltaCoz(Convert.ToString(row.Cells[8].Value), s.DeltaSecim);
            s.Es = Math.Max(0, Parse(Convert.ToString(row.Cells[9].Value)!, s.Es));
            s.Mv = Math.Max(0, Parse(Convert.ToString(row.Cells[10].Value)!, s.Mv));
            // Checkbox cells are read through their text; only "True" or "true" give true, and any
            // other value gives false.
            if (row.Cells.Count > 11) s.YuksekBoslukSuyu = Convert.ToString(row.Cells[11].Value) == "True" || Convert.ToString(row.Cells[11].Value) == "true";
            if (row.Cells.Count > 12) s.KisaDonemDrenajsiz = Convert.ToString(row.Cells[12].Value) == "True" || Convert.ToString(row.Cells[12].Value) == "true";
            if (row.Cells.Count > 13) s.CuArtisi = Math.Max(0, Parse(Convert.ToString(row.Cells[13].Value)!, s.CuArtisi));
        }
        // The normalised model is written back, so clamped values replace what was typed.
        RefreshLayerGrids();
        Dirty();
        RefreshAll(true);
    }

    private void AddSoilLayer()
    {
        if (_wall is null) return;
        IList<RetainingSoil> soils = _wall.Soils;
        // The new layer copies the last layer's properties, or defaults when there is none, and
        // sits 2 m thick below it. With two layers ending at 5 m it becomes "Zemin 3" from 5 to 7
        // m, with palette colour 2.
        RetainingSoil soil = (soils.LastOrDefault() ?? new RetainingSoil()).Clone();
        soil.ColorHex = RetainingPalette.HexFor(soils.Count);
        soil.Name = $"Zemin {soils.Count + 1}";
        double top = soils.LastOrDefault()?.BottomDepth ?? 0;
        soil.TopDepth = top;
        soil.BottomDepth = top + 2;
        soils.Add(soil);
        RefreshLayerGrids();
        Dirty();
        RefreshAll(true);
    }

    private void SplitSoilLayer()
    {
        if (_wall is null || _soilLayers.CurrentRow is null) return;
        // Pending grid edits are committed first so the split uses the current thickness and
        // values.
        CommitLayerGrid();
        IList<RetainingSoil> soils = _wall.Soils;
        int i = _soilLayers.CurrentRow.Index;
        if (i < 0 || i >= soils.Count) return;
        RetainingSoil s = soils[i];
        double th = s.BottomDepth - s.TopDepth;
        // Layers thinner than 0.2 are not split, so each half is at least 0.1, matching the commit
        // minimum; 3–5 m becomes 3–4 and 4–5 m with identical properties.
        if (th < 0.2) return;
        double mid = s.TopDepth + th * 0.5;
        RetainingSoil b = s.Clone();
        s.BottomDepth = mid;
        b.TopDepth = mid;
        soils.Insert(i + 1, b);
        RefreshLayerGrids();
        Dirty();
        RefreshAll(true);
    }

    private void DeleteSoilLayer()
    {
        if (_wall is null || _soilLayers.CurrentRow is null) return;
        IList<RetainingSoil> soils = _wall.Soils;
        // At least one soil layer always remains.
        if (soils.Count <= 1) return;
        int i = _soilLayers.CurrentRow.Index;
        if (i >= 0 && i < soils.Count) soils.RemoveAt(i);
        RefreshLayerGrids();
        Dirty();
        RefreshAll(true);
    }

    private void AddLoad(RetainingLoadType type)
    {
        if (_wall is null) return;
        // The new surcharge is numbered by the current count; its other properties keep their
        // defaults.
        _wall.Surcharges.Add(new RetainingSurcharge { Name = $"Yük {_wall.Surcharges.Count + 1}", Type = type });
        RefreshLoads();
        Dirty();
        RefreshAll(true);
    }

    private void DeleteLoad()
    {
        if (_wall is null || _loads.CurrentRow is null) return;
        int i = _loads.CurrentRow.Index;
        if (i >= 0 && i < _wall.Surcharges.Count) _wall.Surcharges.RemoveAt(i);
        RefreshLoads();
        Dirty();
        RefreshAll(true);
    }

    private void RefreshLoads()
    {
        if (_wall is null) return;
        // The load grid is always fully rebuilt, and row i maps to `Surcharges[i]`.
        _loads.Rows.Clear();
        if (_loads.Columns.Contains("distance"))
        {
            _loads.Columns["distance"]!.HeaderText = _wall.WallType == RetainingWallType.ReinforcedSoil ? "Ön plakadan mesafe (m)" : "Duvardan mesafe (m)";
        }
        foreach (RetainingSurcharge s in _wall.Surcharges)
        {
            // Genişlik sütun 3: çizgisel/sonsuz yük tipinde hücre kilitli (—),
            // şerit tipinde düzenlenebilir (bkz. GenislikHucresiniAyarla).
            int ri = _loads.Rows.Add(s.Type, F(s.Value), F(s.Distance), F(s.Width), F(s.DepthFromWallTop));
            GenislikHucresiniAyarla(_loads.Rows[ri], s.Type, s.Width);
        }
    }

    /// <summary>Sütun 3 = Genişlik (m): şerit yükte düzenlenebilir; çizgisel/sonsuz
    /// yükte kilitli, anlamsız sıfır değerin kullanıcıyı yanıltmaması için açık "—"
    /// gösterilir.</summary>
    private static void GenislikHucresiniAyarla(DataGridViewRow row, RetainingLoadType type, double width)
    {
        // Rows without a column 3 are left untouched.
        if (row.Cells.Count <= 3) return;
        DataGridViewCell c = row.Cells[3];
        if (RetainingSurcharge.GenislikAnlamliMi(type))
        {
            c.ReadOnly = false;
            c.Style.BackColor = System.Drawing.Color.White;
            c.Style.ForeColor = System.Drawing.Color.Black;
            c.ToolTipText = OrtakDil.Metin("Şerit yükün genişliği (m).");
            string w = F(width);
            // The value is written only when its text differs.
            if (!string.Equals(Convert.ToString(c.Value), w, StringComparison.Ordinal))
            {
                c.Value = w;
            }
        }
        else
        {
            c.ReadOnly = true;
            c.Style.BackColor = System.Drawing.Color.FromArgb(232, 234, 238);
            c.Style.ForeColor = System.Drawing.Color.FromArgb(140, 146, 154);
            c.ToolTipText = OrtakDil.Metin("Bu yük tipinde genişlik YOKTUR (çizgisel yük bir doğru, sonsuz yük tüm yüzey, tekil yük bir noktadır) — hesaba girmez.");
            if (!string.Equals(Convert.ToString(c.Value), "—", StringComparison.Ordinal))
            {
                c.Value = "—";
            }
        }
    }

    private void CommitLoads()
    {
        if (_loading || _wall is null) return;
        // Rows and surcharges are paired by index, bounded by both counts.
        for (int r = 0; r < _loads.Rows.Count && r < _wall.Surcharges.Count; r++)
        {
            DataGridViewRow row = _loads.Rows[r];
            RetainingSurcharge s = _wall.Surcharges[r];
            // An unparseable type keeps the old one; the width then depends on the resulting type:
            // strip loads get at least 0.01, other types 0.
            if (Enum.TryParse<RetainingLoadType>(Convert.ToString(row.Cells[0].Value), out RetainingLoadType type)) s.Type = type;
            s.Value = Math.Max(0, Parse(Convert.ToString(row.Cells[1].Value)!, s.Value));
            s.Distance = Math.Max(0, Parse(Convert.ToString(row.Cells[2].Value)!, s.Distance));
            if (RetainingSurcharge.GenislikAnlamliMi(s.Type))
            {
                s.Width = Math.Max(0.01, Parse(Convert.ToString(row.Cells[3].Value)!, s.Width));
            }
            else
            {
                s.Width = 0;
            }
            // The cell is restyled because the type may have changed in this very edit.
            GenislikHucresiniAyarla(row, s.Type, s.Width);
            s.DepthFromWallTop = Math.Max(0, Parse(Convert.ToString(row.Cells[4].Value)!, s.DepthFromWallTop));
        }
        Dirty();
        RefreshAll(true);
    }

    private void Analyze()
    {
        RefreshAll(true);
        if (_wall is null) return;
        // A false answer from the undrained check ends the analysis before any results are
        // computed.
        if (!DrenajsizCuSor(_wall))
        {
            return; // Drenajsız + cu=0 → onay yoksa hesap durur
        }

        IReadOnlyList<RetainingAnalysisResult> results = RetainingAnalysisService.AnalyzeAll(_wall, _data.Settings, true);
        ShowOzet(_wall, results);
    }

    /// <summary>
    /// Returns true when analysis may proceed. Without rigid fixtures only a warning is shown.
    /// Otherwise a Yes/No is asked once per signature: Yes stores the wall's confirmation flag and
    /// proceeds, No is remembered so later calls with the same signature skip the dialog.
    /// `durumYaz` false suppresses the live message.
    /// </summary>
    private bool DrenajsizCuSor(RetainingWallAlternative wall, bool durumYaz = true)
    {
        (bool gerekli, bool tumRijitFikstur, string? izSince, double izBirimCm) =
            RetainingAnalysisService.DrenajsizCuDurumu(wall);
        if (!gerekli) return true;
        string konu = wall.Name + " — " + OrtakDil.Metin("Drenajsız kayma");
        if (!tumRijitFikstur)
        {
            Mesaj.Show(this, OrtakDil.Metin(
                "Drenajsız analiz seçildi ancak cu = 0 ve c′ = 0. Temel zemininin cu değerini girin; analiz bu duvar için durduruldu."),
                konu, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }
        // Invariant formatting keeps the signature independent of culture; a change in wall,
        // source or value (to 4 decimals) asks again.
        string imza = FormattableString.Invariant($"{wall.Id}|{izSince}|{izBirimCm:0.####}");
        if (!_cuHayirImzalari.Contains(imza))
        {
            // Button2 makes No the default answer.
            DialogResult r = Mesaj.Show(this,
                OrtakDil.Metin("Drenajsız analiz seçildi ancak cu = 0. c′ = cu kabul edilsin mi?")
                + "\n\n" + FormattableString.Invariant($"{izSince}: c′ = {izBirimCm:0.##} t/m²"),
                konu, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
            if (r == DialogResult.Yes)
            {
                wall.DrenajsizCuEsitCOnay = true;
                Dirty();
                RefreshAll(true);
                return true;
            }
            _cuHayirImzalari.Add(imza);
        }
        if (!durumYaz)
        {
            return false;
        }
        // HAYIR (imza kaydedildi): canlı mesaj alanında hesabın durduğu gösterilir.
        _liveMessage.Text = OrtakDil.Metin("HESAP DURDU — drenajsız analiz seçildi ancak cu = 0. Temel zemininin cu değerini kontrol edin.");
        _liveMessage.ForeColor = System.Drawing.Color.FromArgb(174, 62, 52);
        return false;
    }
}
