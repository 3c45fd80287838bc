/*
 * WinForms event handlers and small per-dialog state objects that copy user edits from the
 * workspace's combos, checkboxes and grids into the current wall alternative and then refresh the
 * views. Most handlers follow one order: return while `owner._loading` is set or no wall is
 * loaded, write the wall field, recompute soils or reapply the template if geometry depends on it,
 * call `Dirty()`, then `RefreshAll`. Grid edits are committed later through `BeginInvoke`, and
 * every analysis or report button first flushes pending grid edits. The remaining classes hold the
 * locals of one dialog, a background render job or a splitter layout.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Cizim = QuadeLin.Cizim;

namespace BrireVio.RetainingStructures;

public sealed partial class RetainingWorkspaceControl : UserControl
{
    private sealed partial class InputHandlers
    {
        internal void OnBackfillDeltaChanged(object sender, EventArgs e)
        {
            // The `_loading` guard keeps handlers from writing back into the wall while
            // `LoadWallToInputs` or other code fills the controls programmatically.
            if (owner._loading || owner._wall == null)
                return;

            // Index 1 and 2 pick their own options; 0, -1 (no selection) and any other index fall
            // back to `IkiBolucPhi`.
            owner._wall.Backfill.DeltaSecim = owner._cmbBfDelta.SelectedIndex switch
            {
                1 => RetainingDeltaSecim.BirBolucPhi,
                2 => RetainingDeltaSecim.Sifir,
                _ => RetainingDeltaSecim.IkiBolucPhi
            };
            // Soils are projected again because the delta choice is part of the backfill data they
            // are built from.
            RetainingGeometry.ProjectSoils(owner._wall);
            owner.Dirty();
            owner.RefreshAll(true);
        }

        internal void OnGecirimlilikChanged(object sender, EventArgs e)
        {
            if (owner._loading || owner._wall == null)
                return;

            // Only index 1 selects `Gecirimli`; any other index, including -1, stores
            // `Gecirimsiz`.
            owner._wall.DinamikGecirimlilik = owner._cmbGecirimlilik.SelectedIndex == 1
                ? RetainingDinamikGecirimlilik.Gecirimli
                : RetainingDinamikGecirimlilik.Gecirimsiz;
            owner.Dirty();
            owner.RefreshAll(true);
        }

        internal void OnSahaTarihcesiChanged(object sender, EventArgs e)
        {
            if (owner._loading || owner._wall == null)
                return;

            owner._wall.SahaTarihcesi = owner._cmbSaha.SelectedIndex == 1
                ? RetainingSahaTarihcesi.Dolgu
                : RetainingSahaTarihcesi.Yarma;
            // Only marks the document dirty; unlike its neighbours it does not call `RefreshAll`.
            owner.Dirty();
        }

        internal void OnTabanDrenajChanged(object sender, EventArgs e)
        {
            if (owner._loading || owner._wall == null)
                return;

            owner._wall.TabanDrenaji = owner._cmbTabanDrenaj.SelectedIndex == 1
                ? RetainingTabanDrenaji.Drenajsiz
                : RetainingTabanDrenaji.Drenajli;
            owner.Dirty();
            owner.RefreshAll(true);
        }

        internal void OnBackfillCheckedChanged(object sender, EventArgs e)
        {
            if (owner._loading || owner._wall == null)
                return;

            // Backfill state and projected soils are updated before the granular test below, so
            // `ArkaDolguGranuler` sees the new backfill.
            owner._wall.HasBackfill = owner._chkBackfill.Checked;
            owner.UpdateBackfillState();
            RetainingGeometry.ProjectSoils(owner._wall);
            if (owner._wall.HasBackfill
                && RetainingAnalysisService.ArkaDolguGranuler(owner._wall)
                && owner._wall.DinamikGecirimlilik != RetainingDinamikGecirimlilik.Gecirimli)
            {
                // A granular backfill forces `Gecirimli` on the wall, and the combo is then moved
                // to match.
                owner._wall.DinamikGecirimlilik = RetainingDinamikGecirimlilik.Gecirimli;
                bool oncekiLoading = owner._loading;
                // `_loading` is raised while the combo changes so that `OnGecirimlilikChanged`
                // returns early instead of refreshing a second time; the previous value is
                // restored in `finally` even if the setter throws.
                owner._loading = true;
                try
                {
                    owner._cmbGecirimlilik.SelectedIndex = 1;
                }
                finally
                {
                    owner._loading = oncekiLoading;
                }
            }
            owner.Dirty();
            owner.RefreshAll(true);
        }

        internal void OnTemplateChanged(object sender, EventArgs e)
        {
            // Also returns when the selected item is not a `TemplateItem`, for example when
            // nothing is selected.
            if (owner._loading || owner._wall == null || owner._cmbTemplate.SelectedItem is not TemplateItem item)
                return;

            // `SablonGeometrisiniDegistir` runs before `ApplyTemplate`, while the wall still has
            // its old template. `LoadWallToInputs` then pushes the new geometry back into the text
            // inputs.
            owner.SablonGeometrisiniDegistir(item.Value);
            RetainingGeometry.ApplyTemplate(owner._wall, item.Value);
            owner.LoadWallToInputs(false);
            owner.Dirty();
            owner.RefreshAll(false);
        }

        internal void OnRChanged(object sender, EventArgs e)
        {
            if (owner._loading || owner._wall == null)
                return;

            // Maps index 0 to 1.0 and 1 to 1.5; index 2, -1 and any other index give 2.0.
            owner._wall.R = owner._cmbR.SelectedIndex switch
            {
                0 => 1d,
                1 => 1.5,
                _ => 2d
            };
            owner.Dirty();
            owner.RefreshAll(true);
        }

        internal void OnGabionProfileChanged(object sender, EventArgs e)
        {
            if (owner._loading || owner._wall == null)
                return;

            owner._wall.GabionProfileMode = owner._cmbGabionProfile.SelectedIndex switch
            {
                1 => RetainingGabionProfileMode.RearSlope,
                2 => RetainingGabionProfileMode.Manual,
                _ => RetainingGabionProfileMode.FrontSlope
            };
            // For gabion walls that follow a generated template, the gabion stack is rebuilt so
            // its geometry follows the new profile mode. Manual and DXF geometry is left
            // untouched.
            if (owner._wall.WallType == RetainingWallType.Gabion)
            {
                RetainingTemplate template = owner._wall.Template;
                if (template != RetainingTemplate.Manual && template != RetainingTemplate.Dxf)
                {
                    RetainingGeometry.ApplyTemplate(owner._wall, RetainingTemplate.GabionStack);
                    owner.LoadWallToInputs(true);
                }
            }
            owner.RefreshGabionRows();
            owner.UpdateWallParameterState();
            owner.Dirty();
            owner.RefreshAll(true);
        }

        internal void OnNoGroundwaterChanged(object sender, EventArgs e)
        {
            if (owner._loading || owner._wall == null)
                return;

            // The checkbox is inverted: checking it means the wall has no groundwater.
            owner._wall.HasGroundwater = !owner._chkNoGroundwater.Checked;
            owner.UpdateWaterInputState();
            owner.Dirty();
            owner.RefreshAll(true);
        }

        internal void OnStructuralOptionsChanged(object sender, EventArgs e)
        {
            if (owner._loading || owner._wall == null)
                return;

            owner._wall.HasFrontButtress = owner._chkFrontButtress.Checked;
            owner._wall.HasRearButtress = owner._chkRearButtress.Checked;
            owner._wall.HasReliefSlab = owner._chkRelief.Checked;
            owner._wall.HasBaseKey = owner._chkBaseKey.Checked;
            // The `Hatil` change is detected before the assignment, so `UpdateWallParameterState`
            // runs only when that flag really flips.
            bool hatilDegisti = owner._wall.HatilVar != owner._chkHatil.Checked;
            owner._wall.HatilVar = owner._chkHatil.Checked;
            if (hatilDegisti)
                owner.UpdateWallParameterState();

            owner.UpdateButtressKeyState();
            RetainingTemplate template = owner._wall.Template;
            // Buttresses, relief slab and base key change the generated geometry, so any template
            // other than Manual or Dxf is applied again with the same template.
            if (template != RetainingTemplate.Manual && template != RetainingTemplate.Dxf)
                RetainingGeometry.ApplyTemplate(owner._wall, owner._wall.Template);

            owner.Dirty();
            owner.RefreshAll(true);
        }

        /// <summary>
        /// Relief slab and rear buttress exclude each other. Unchecking the other box raises its
        /// own handler, but that handler does nothing on an uncheck, so there is no ping-pong.
        /// </summary>
        internal void OnReliefChecked(object sender, EventArgs e)
        {
            if (!owner._loading && owner._chkRelief.Checked)
                owner._chkRearButtress.Checked = false;
        }

        internal void OnRearButtressChecked(object sender, EventArgs e)
        {
            if (!owner._loading && owner._chkRearButtress.Checked)
                owner._chkRelief.Checked = false;
        }

        internal void OnGabionCellEdited(object sender, DataGridViewCellEventArgs e)
        {
            // The commit is posted with `BeginInvoke` so it runs after the grid has finished its
            // current edit event, not inside it.
            owner.BeginInvoke(new Action(owner.CommitGabionRows));
        }

        internal void OnGabionCurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // For column 5 the edit is committed as soon as the cell turns dirty, so the
            // value-change path runs without the user leaving the cell.
            if (owner._gabionRows.IsCurrentCellDirty && owner._gabionRows.CurrentCell?.ColumnIndex == 5)
                owner._gabionRows.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        internal void OnAnkrajRowsCellEdited(object sender, DataGridViewCellEventArgs e)
        {
            owner.BeginInvoke(new Action(owner.CommitAnkrajRows));
        }

        internal void OnAnkrajAltCellEdited(object sender, DataGridViewCellEventArgs e)
        {
            owner.BeginInvoke(new Action(owner.CommitAnkrajRows));
        }

        internal void OnAnkrajAltCurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Same immediate-commit rule as the gabion grid, here for column 3 of `_ankrajAlt`.
            if (owner._ankrajAlt.IsCurrentCellDirty && owner._ankrajAlt.CurrentCell?.ColumnIndex == 3)
                owner._ankrajAlt.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        internal void OnAnkrajRowsEnter(object sender, EventArgs e)
        {
            // Records which of the two anchor grids had focus last, in `_ankrajSonOdak`.
            owner._ankrajSonOdak = owner._ankrajRows;
        }

        internal void OnAnkrajAltEnter(object sender, EventArgs e)
        {
            owner._ankrajSonOdak = owner._ankrajAlt;
        }

        /// <summary>
        /// Mirrors the current row of `kaynak` onto the same row index in `hedef`. Selecting in
        /// `hedef` raises its own SelectionChanged, which calls back with the arguments swapped.
        /// `esleniyor` and the `kaynak.Focused` test stop that echo.
        /// </summary>
        internal void SatirSeciminiEsle(DataGridView kaynak, DataGridView hedef)
        {
            // `|` is used on two bools here, so both are read, but the result is the same as with
            // `||`.
            if (owner._loading | esleniyor || !kaynak.Focused || kaynak.CurrentRow == null)
                return;

            int index = kaynak.CurrentRow.Index;
            // Row indexes are matched by position only. If `hedef` is shorter, for example source
            // row 4 against a 3-row target, nothing is selected.
            if (index < 0 || index >= hedef.Rows.Count)
                return;

            esleniyor = true;
            try
            {
                hedef.ClearSelection();
                hedef.Rows[index].Selected = true;
            }
            finally
            {
                // Cleared in `finally` so that an exception during selection cannot leave syncing
                // blocked for good.
                esleniyor = false;
            }
        }

        internal void OnAnkrajRowsSelectionChanged(object sender, EventArgs e)
        {
            SatirSeciminiEsle(owner._ankrajRows, owner._ankrajAlt);
        }

        internal void OnAnkrajAltSelectionChanged(object sender, EventArgs e)
        {
            SatirSeciminiEsle(owner._ankrajAlt, owner._ankrajRows);
        }

        internal void OnKuyuCellEdited(object sender, DataGridViewCellEventArgs e)
        {
            owner.BeginInvoke(new Action(owner.CommitKuyuRows));
        }

        internal void OnKuyuRowsChanged(object sender, EventArgs e)
        {
            // Row additions and removals are committed at once, except during loading and while
            // the control is disposed (Mono's DataGridView clears its columns and rows then).
            if (!owner._loading && !owner.Disposing && !owner.IsDisposed)
                owner.CommitKuyuRows();
        }

        internal void OnSoilLayerCellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Row -1 is the header row; a click in column 0 of a data row opens the color chooser
            // for that layer.
            if (e.RowIndex >= 0 && e.ColumnIndex == 0)
                owner.ChooseSoilColor(e.RowIndex);
        }

        internal void OnSoilLayerCurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Columns 8, 11 and 12 commit on the first dirty change, like the checkbox-style
            // columns of the other grids.
            if (owner._soilLayers.IsCurrentCellDirty && owner._soilLayers.CurrentCell?.ColumnIndex is 8 or 11 or 12)
                owner._soilLayers.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        internal void OnSoilLayerCellChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Layer and load cell changes are only queued here; the queued commit does the actual
            // write to the wall.
            owner.QueueLayerCommit();
        }

        internal void OnLoadCellChanged(object sender, DataGridViewCellEventArgs e)
        {
            owner.QueueLoadCommit();
        }

        internal void OnProjectSoilsClick(object sender, EventArgs e)
        {
            // No `_loading` guard: this is a button action, so only a loaded wall is required.
            if (owner._wall == null)
                return;

            RetainingGeometry.ProjectSoils(owner._wall);
            // Inputs and layer grids are reloaded because `ProjectSoils` rewrites the wall's soil
            // data.
            owner.LoadWallToInputs(true);
            owner.RefreshLayerGrids();
            owner.Dirty();
            owner.RefreshAll(true);
        }

        internal void OnFitClick(object sender, EventArgs e)
        {
            owner._section.Fit();
        }

        internal void OnAnalyzeClick(object sender, EventArgs e)
        {
            // Pending grid edits are flushed first so that the analysis and every report button
            // below work on the latest table values.
            owner.BekleyenTabloDuzenlemeleriniIsle();
            owner.Analyze();
        }

        internal void OnAllResultsClick(object sender, EventArgs e)
        {
            owner.BekleyenTabloDuzenlemeleriniIsle();
            owner.ShowAllResults();
        }

        internal void OnGlobalStabilityClick(object sender, EventArgs e)
        {
            owner.BekleyenTabloDuzenlemeleriniIsle();
            owner.RunGlobalStability();
        }

        internal void OnAllWallsGlobalStabilityClick(object sender, EventArgs e)
        {
            owner.BekleyenTabloDuzenlemeleriniIsle();
            owner.TumDuvarlardaToptanGocme();
        }

        internal void OnBilancoClick(object sender, EventArgs e)
        {
            owner.BekleyenTabloDuzenlemeleriniIsle();
            owner.ShowBilanco();
        }

        internal void OnOturmaClick(object sender, EventArgs e)
        {
            owner.BekleyenTabloDuzenlemeleriniIsle();
            owner.ShowOturma();
        }

        internal void OnGrafiklerClick(object sender, EventArgs e)
        {
            owner.BekleyenTabloDuzenlemeleriniIsle();
            owner.ShowGrafikler();
        }

        internal void OnBetonarmeClick(object sender, EventArgs e)
        {
            owner.BekleyenTabloDuzenlemeleriniIsle();
            owner.ShowBetonarme();
        }

        internal void OnPlaxisExportClick(object sender, EventArgs e)
        {
            owner.BekleyenTabloDuzenlemeleriniIsle();
            owner.ShowPlaxisExport();
        }
    }

    private sealed class WallIdMatch
    {
        /// <summary>
        /// Holds an Id for an instance-method predicate, so `Matches` can be passed wherever a
        /// `RetainingWallAlternative` filter is expected.
        /// </summary>
        public Guid id;

        internal bool Matches(RetainingWallAlternative x)
        {
            return x.Id == id;
        }
    }

    /// <summary>
    /// Shared state for the results dialog; its handlers reach the dialog form, the owning control,
    /// the wall and its analysis results through these fields.
    /// </summary>
    private sealed class ResultsDialogState
    {
        /// <summary>
        /// When false, global stability values are treated as out of date and `GlobalGuvenlik`
        /// reports none.
        /// </summary>
        public bool gsGuncel;
        public RetainingGlobalStabilityResult gs;
        public Form f;
        public RetainingWorkspaceControl owner;
        public RetainingWallAlternative wall;
        public IReadOnlyList<RetainingAnalysisResult> results;

        /// <summary>
        /// Maps the case number to a key fragment: 0 gives "statik", 1 gives "+kv", anything else
        /// gives "-kv". It returns the value of the first `Durumlar` key containing that fragment,
        /// in enumeration order. Returns null when the result is stale, `Durumlar` is null or no
        /// key matches. For example, `durum` 2 with keys "statik" and "-kv deprem" returns the
        /// second value.
        /// </summary>
        internal double? GlobalGuvenlik(int durum)
        {
            if (!gsGuncel || gs.Durumlar == null)
                return null;

            string anahtar = durum switch
            {
                0 => "statik",
                1 => "+kv",
                _ => "-kv"
            };
            foreach (KeyValuePair<string, double> kv in gs.Durumlar)
            {
                if (kv.Key.Contains(anahtar))
                    return kv.Value;
            }
            return null;
        }

        internal void OnCloseClick(object sender, EventArgs e)
        {
            f.Close();
        }

        internal void OnDetailsClick(object sender, EventArgs e)
        {
            owner.ShowResults(wall.Name, results);
        }

        internal void OnBilancoClick(object sender, EventArgs e)
        {
            owner.ShowBilanco();
        }
    }

    private sealed class PlaxisDialogState
    {
        /// <summary>
        /// Vertical layout cursor for `AddCheckBox`; each added box moves it down.
        /// </summary>
        public int y;
        public Form f;
        public CheckBox arayuz;
        public ComboBox model;
        public bool rcDuvar;
        public RetainingModuleSettings ayar;
        public NumericUpDown ag;
        public CheckBox yukler;
        public CheckBox safety;
        public RetainingWorkspaceControl owner;
        public Label durum;

        internal CheckBox AddCheckBox(string metin, bool secili)
        {
            // Each box is placed at the current `y` and is 22 px tall; `y` then advances by 24,
            // leaving a 2 px gap.
            var box = new CheckBox
            {
                Text = metin,
                Location = new Point(14, y),
                Size = new Size(440, 22),
                Checked = secili
            };
            f.Controls.Add(box);
            y += 24;
            return box;
        }

        internal void UpdateArayuzState()
        {
            // The interface option is usable only when model index 1 is selected.
            arayuz.Enabled = model.SelectedIndex == 1;
        }

        internal void OnModelChanged(object sender, EventArgs e)
        {
            UpdateArayuzState();
        }

        internal void SaveSettings()
        {
            // The plate choice is read from the combo only for RC walls; otherwise the stored
            // setting is kept as it was.
            bool duvarPlate = rcDuvar ? model.SelectedIndex == 1 : ayar.PlaxisDuvarPlate;
            double agYogunlugu = (double)ag.Value;
            // Change detection runs before the writes. The mesh value is compared with a 1e-12
            // tolerance so that a decimal-to-double round trip does not count as an edit.
            bool degisti = duvarPlate != ayar.PlaxisDuvarPlate
                || arayuz.Checked != ayar.PlaxisArayuz
                || yukler.Checked != ayar.PlaxisYukler
                || safety.Checked != ayar.PlaxisSafetyFazi
                || Math.Abs(agYogunlugu - ayar.PlaxisAgYogunlugu) > 1e-12;
            ayar.PlaxisDuvarPlate = duvarPlate;
            ayar.PlaxisArayuz = arayuz.Checked;
            ayar.PlaxisYukler = yukler.Checked;
            ayar.PlaxisSafetyFazi = safety.Checked;
            ayar.PlaxisAgYogunlugu = agYogunlugu;
            // The settings are always written back, but the document is marked dirty only when
            // something actually changed.
            if (degisti)
                owner.Dirty();
        }

        internal void OnCopyClick(object sender, EventArgs e)
        {
            try
            {
                // `WallAsPlate` needs both an RC wall and model index 1, matching the rule in
                // `SaveSettings`.
                var options = new RetainingPlaxisExportOptions
                {
                    Title = owner._wall.Name,
                    WallAsPlate = rcDuvar && model.SelectedIndex == 1,
                    PlateInterfaces = arayuz.Checked,
                    IncludeLoads = yukler.Checked,
                    IncludeSafetyPhase = safety.Checked,
                    MeshCoarseness = (double)ag.Value,
                    WarningsAsComments = false
                };
                // On success the script goes to the clipboard, the status turns blue and the
                // settings are saved. Any exception from `Build` or the clipboard is shown in the
                // status label instead of propagating, and then nothing is saved.
                Clipboard.SetText(RetainingPlaxisExport.Build(owner._wall, ayar, options).Script);
                durum.ForeColor = Color.FromArgb(31, 56, 100);
                durum.Text = "Panoya kopyalandı — Plaxis Input › Komut satırına yapıştırın.";
                SaveSettings();
            }
            catch (Exception ex)
            {
                durum.ForeColor = Color.FromArgb(160, 55, 45);
                durum.Text = "PLAXIS betiği üretilemedi: " + ex.Message;
            }
        }

        internal void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // Saving on close keeps dialog choices even when the user never copies a script.
            SaveSettings();
        }
    }

    private sealed class DxfKesitDialogState
    {
        /// <summary>
        /// `demet` holds the DXF segments and the current scale factor `Carpan`; `guncel` holds the
        /// latest parse result, which `Yenile` rebuilds.
        /// </summary>
        public RetainingDxfIceAktar.TasKesitOkumaDemeti demet;
        public ComboBox cmbBirim;
        public TasKesitOkuma guncel;
        public RetainingKesitOnizleme onizleme;
        public Button uygula;
        public TextBox metin;
        public RetainingWorkspaceControl owner;
        public Form f;

        internal bool BirimEslesir((string, double) birim)
        {
            // A unit entry matches when its factor equals `demet.Carpan` within 1e-9.
            return Math.Abs(birim.Item2 - demet.Carpan) < 1e-09;
        }

        internal void Yenile()
        {
            // `Math.Max` maps no selection (-1) to the first unit entry.
            var (birimAdi, carpan) = RetainingDxfIceAktar.Birimler[Math.Max(0, cmbBirim.SelectedIndex)];
            // The section is parsed again from the raw segments with the chosen factor on every
            // unit change, so `guncel` always reflects the current combo.
            guncel = RetainingDxfIceAktar.Coz(demet.Segmentler, carpan, birimAdi, false, true);
            // The preview gets null when the section is invalid, and Apply is enabled only for a
            // valid result.
            onizleme.Goster(guncel.Gecerli ? guncel.Poligon : null);
            uygula.Enabled = guncel.Gecerli;

            var sb = new StringBuilder();
            if (!guncel.Gecerli)
            {
                sb.AppendLine("KESİT ALINAMADI");
                sb.AppendLine();
                sb.AppendLine(guncel.Gerekce);
            }
            else
            {
                sb.AppendLine(FormattableString.Invariant($"Yükseklik        : {guncel.YukseklikM:0.###} m"));
                sb.AppendLine(FormattableString.Invariant($"Taban genişliği  : {guncel.TabanGenisligiM:0.###} m"));
                sb.AppendLine(FormattableString.Invariant($"Üst genişlik     : {guncel.UstGenislikM:0.###} m"));
                sb.AppendLine(FormattableString.Invariant($"Kesit alanı      : {guncel.AlanM2:0.###} m²"));
                sb.AppendLine(FormattableString.Invariant($"Köşe sayısı      : {guncel.Poligon.Count}"));
                foreach (string uyari in guncel.Uyarilar)
                    sb.AppendLine("• " + uyari);
            }
            metin.Text = sb.ToString();
        }

        internal void OnBirimChanged(object sender, EventArgs e)
        {
            Yenile();
        }

        internal void OnUygulaClick(object sender, EventArgs e)
        {
            // Guards against a stale click: only a valid parse is applied.
            if (!guncel.Gecerli)
                return;

            RetainingDxfIceAktar.Uygula(owner._wall, guncel, true);
            owner.LoadWallToInputs(false);
            owner.Dirty();
            owner.RefreshAll(true);
            // Setting `DialogResult` on a modal form closes it and reports OK to the caller.
            f.DialogResult = DialogResult.OK;
        }
    }

    /// <summary>
    /// Carries the inputs and output of one render call; after `Render` returns, the image bytes
    /// are read from `png`.
    /// </summary>
    private sealed class ModelPaftaJob
    {
        public RetainingWallAlternative w;
        public RetainingModuleSettings ayar;
        public byte[] png;

        internal void Render()
        {
            png = RetainingRaporCizim.Pafta("model3b", w, ayar);
        }
    }

    /// <summary>
    /// Keeps a horizontal SplitContainer's splitter at a preferred distance while honouring desired
    /// panel minimums as far as the current width allows.
    /// </summary>
    private sealed class HorizontalSplitState
    {
        public SplitContainer split;
        public int desiredPanel1Min;
        public int desiredPanel2Min;
        public int preferredDistance;

        /// <summary>
        /// Example: width 500, splitter 4 gives 496 available. Desired minimums of 300 and 300
        /// exceed that, so they are scaled by the 0.5 ratio to 248 each. The distance is then
        /// clamped to [248, 248].
        /// </summary>
        internal void Apply()
        {
            if (split.IsDisposed)
                return;

            int width = split.ClientSize.Width;
            int splitterWidth = Math.Max(1, split.SplitterWidth);
            // Skipped while the control is disposed or too narrow, for example when collapsed or
            // minimized, so no minimum or distance is ever computed from a near-zero width.
            if (width <= splitterWidth + 2)
                return;

            int available = width - splitterWidth;
            int panel1Min = Math.Max(1, desiredPanel1Min);
            int panel2Min = Math.Max(1, desiredPanel2Min);
            if (panel1Min + panel2Min > available)
            {
                double oran = (double)panel1Min / (panel1Min + panel2Min);
                panel1Min = Math.Max(1, (int)Math.Floor(available * oran));
                panel2Min = Math.Max(1, available - panel1Min);
            }

            // Minimums are zeroed first so that setting `SplitterDistance` cannot conflict with
            // limits left over from an earlier, larger size.
            split.Panel1MinSize = 0;
            split.Panel2MinSize = 0;
            int min = panel1Min;
            int max = available - panel2Min;
            // Fallback range used if the two minimums leave no valid distance: anything from 1 to
            // one short of the available space.
            if (max < min)
            {
                min = 1;
                max = Math.Max(1, available - 1);
            }

            int distance = Math.Clamp(preferredDistance, min, max);
            split.SplitterDistance = distance;
            // Minimums are restored but capped by the distance actually set, so each panel's
            // minimum is never larger than the panel itself.
            split.Panel1MinSize = Math.Min(panel1Min, distance);
            split.Panel2MinSize = Math.Min(panel2Min, available - distance);
        }

        internal void OnSplitterMoved(object sender, SplitterEventArgs e)
        {
            // Remembers a user drag so that later resizes restore that position instead of the
            // initial one.
            preferredDistance = split.SplitterDistance;
        }

        internal void OnSizeChanged(object sender, EventArgs e)
        {
            Apply();
        }

        internal void OnHandleCreated(object sender, EventArgs e)
        {
            Apply();
        }
    }

    /// <summary>
    /// Height-based twin of `HorizontalSplitState` with the same scaling and clamping steps. It has
    /// no splitter-moved handler, so `preferredDistance` keeps the value it was given.
    /// </summary>
    private sealed class VerticalSplitState
    {
        public SplitContainer split;
        public int desiredPanel1Min;
        public int desiredPanel2Min;
        public int preferredDistance;

        internal void Apply()
        {
            if (split.IsDisposed)
                return;

            int height = split.ClientSize.Height;
            int splitterWidth = Math.Max(1, split.SplitterWidth);
            if (height <= splitterWidth + 2)
                return;

            int available = height - splitterWidth;
            int panel1Min = Math.Max(1, desiredPanel1Min);
            int panel2Min = Math.Max(1, desiredPanel2Min);
            if (panel1Min + panel2Min > available)
            {
                double oran = (double)panel1Min / (panel1Min + panel2Min);
                panel1Min = Math.Max(1, (int)Math.Floor(available * oran));
                panel2Min = Math.Max(1, available - panel1Min);
            }

            split.Panel1MinSize = 0;
            split.Panel2MinSize = 0;
            int min = panel1Min;
            int max = available - panel2Min;
            if (max < min)
            {
                min = 1;
                max = Math.Max(1, available - 1);
            }

            split.SplitterDistance = Math.Clamp(preferredDistance, min, max);
            split.Panel1MinSize = Math.Min(panel1Min, split.SplitterDistance);
            split.Panel2MinSize = Math.Min(panel2Min, available - split.SplitterDistance);
        }

        internal void OnSizeChanged(object sender, EventArgs e)
        {
            Apply();
        }

        internal void OnHandleCreated(object sender, EventArgs e)
        {
            Apply();
        }
    }

    private sealed class ParameterTableBuilder
    {
        public TableLayoutPanel t;
        public RetainingWorkspaceControl owner;

        /// <summary>
        /// Adds a label in column 0 and a text box in column 1 of `row`, both named from `key`. The
        /// box also carries `key` in `Tag`. `GirdiKaydet` then registers the pair together with the
        /// initial value `deger`.
        /// </summary>
        internal void AddRow(int row, string key, string etiket, double deger)
        {
            var label = new Label
            {
                Name = "lbl_" + key,
                Dock = DockStyle.Fill,
                Margin = new Padding(3, 2, 3, 2),
                Text = QuadeLin.Ortak.OrtakDil.Metin(etiket),
                TextAlign = ContentAlignment.MiddleLeft
            };
            var textBox = new TextBox
            {
                Name = "txt_" + key,
                Dock = DockStyle.Fill,
                Margin = new Padding(3, 3, 3, 2),
                Tag = key
            };
            t.Controls.Add(label, 0, row);
            t.Controls.Add(textBox, 1, row);
            owner.GirdiKaydet(key, label, textBox, deger);
        }

        internal void OnBaglantiBolgesiChanged(object sender, EventArgs e)
        {
            if (owner._loading || owner._wall == null)
                return;

            // Both connection-zone flags are written together, then the generated geometry is
            // rebuilt under the same Manual/Dxf exclusion used for the other structural options.
            owner._wall.FrontButtressBaglantiBolgesi = owner._chkFbBaglanti.Checked;
            owner._wall.RearButtressBaglantiBolgesi = owner._chkRbBaglanti.Checked;
            owner.UpdateButtressKeyState();
            RetainingTemplate template = owner._wall.Template;
            if (template != RetainingTemplate.Manual && template != RetainingTemplate.Dxf)
                RetainingGeometry.ApplyTemplate(owner._wall, owner._wall.Template);

            owner.Dirty();
            owner.RefreshAll(true);
        }
    }
}
