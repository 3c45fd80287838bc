/*
 * Loads a foundation/column/wall plan from a DXF and a base-reaction table from an xlsx, then
 * pairs them by normalized element name for one chosen combination and floor. Each selection
 * handler stores its parsed result in a field and calls RefreshMatches, which rebuilds the grid,
 * the summary, the matched list and the use-button state from that shared state. RefreshMatches
 * turns F1 into a non-negative normal force and M2/M3 into applied plan moments. Accept can only
 * run while the use button is enabled, and it copies the matched data into the Result properties
 * the caller reads after an OK dialog result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using QuadeLin.Ortak;
using BrireVio.Models;

namespace BrireVio;

internal sealed partial class StructuralReactionImportForm : Form
{
    /// <summary>
    /// Parsed DXF plan. It stays null until a read succeeds and both confirmation prompts are
    /// answered Yes, and the catch in SelectDxf resets it to null.
    /// </summary>
    private StructuralReactionImportTools.DxfStructuralPlanResult? _plan;
    /// <summary>
    /// Axis resolution computed once per Excel load from all rows, not from the current filter. It
    /// is null before a load and after a failed one.
    /// </summary>
    private MomentAxisResolver.Result? _momentAxis;
    private SimpleXlsx.StructuralReactionReadResult? _reactionTable;
    /// <summary>
    /// All reaction rows of the loaded sheet across every combination and floor. RefreshMatches
    /// filters them itself on each call.
    /// </summary>
    private List<SimpleXlsx.StructuralReactionRow> _rows = new();
    /// <summary>
    /// Rebuilt from scratch on every RefreshMatches call; Accept clones it so later refreshes
    /// cannot change what was returned.
    /// </summary>
    private List<TwoDStructuralReactionElement> _matched = new();
    /// <summary>
    /// Human-readable texts from the last RefreshMatches. They are shown in the summary and copied
    /// verbatim into the Result properties.
    /// </summary>
    private string _compressionConvention = string.Empty;
    private string _momentConvention = string.Empty;

    /// <summary>
    /// Output of the dialog, filled only by Accept; until then these keep their defaults (empty
    /// lists and strings, scales of 1).
    /// </summary>
    internal List<FoundationPlanPoint> ResultFoundationPolygon { get; private set; } = new();
    internal List<TwoDStructuralReactionElement> ResultElements { get; private set; } = new();
    internal string ResultDxfName { get; private set; } = string.Empty;
    internal string ResultExcelName { get; private set; } = string.Empty;
    internal string ResultCombination { get; private set; } = string.Empty;
    internal string ResultFloor { get; private set; } = string.Empty;
    internal string ResultCompressionConvention { get; private set; } = string.Empty;
    internal string ResultMomentConvention { get; private set; } = string.Empty;
    internal string ResultForceUnit { get; private set; } = string.Empty;
    internal string ResultMomentUnit { get; private set; } = string.Empty;
    internal decimal ResultForceScaleToTf { get; private set; } = 1m;
    internal decimal ResultMomentScaleToTfm { get; private set; } = 1m;
    internal string ResultDxfUnit { get; private set; } = string.Empty;
    internal string ResultFoundationLayer { get; private set; } = string.Empty;
    internal string ResultFoundationSelectionMethod { get; private set; } = string.Empty;

    internal StructuralReactionImportForm()
    {
        InitializeComponent();
        PencereSabitleme.Uygula(this);
        // These guards keep a valid default when the designer indexes did not take, so
        // RefreshMatches never sees -1 for these two lists.
        if (_cmbCompression.SelectedIndex < 0 && _cmbCompression.Items.Count > 0) _cmbCompression.SelectedIndex = 0;
        if (_cmbMomentMapping.SelectedIndex < 0 && _cmbMomentMapping.Items.Count > 0) _cmbMomentMapping.SelectedIndex = 0;
    }

    private void _btnDxf_Click(object sender, EventArgs e) => SelectDxf();

    private void _btnExcel_Click(object sender, EventArgs e) => SelectExcel();

    private void filter_Changed(object sender, EventArgs e) => RefreshMatches();

    private void _btnUse_Click(object sender, EventArgs e) => Accept();

    private void SelectDxf()
    {
        using var dialog = new OpenFileDialog
        {
            Filter = OrtakDil.Metin("AutoCAD DXF (*.dxf)|*.dxf"),
            Title = OrtakDil.Metin("Temel, kolon ve perde planı DXF dosyasını seçin"),
            Multiselect = false,
        };
        // Cancelling the dialog, or answering No to either prompt below, returns before _plan is
        // assigned, so a previously loaded plan stays in use.
        if (dialog.ShowDialog(this) != DialogResult.OK) return;

        try
        {
            var plan = StructuralReactionImportTools.ReadPlan(dialog.FileName);
            if (!plan.UnitDefined &&
                Mesaj.Show(this,
                    "DXF dosyasında $INSUNITS birimi tanımlı değil. Koordinatları METRE kabul ederek devam edilsin mi?\r\n\r\nHayır seçilirse dosya değiştirilmeden içe aktarma durdurulur.",
                    "DXF Birim Onayı", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
            {
                return;
            }
            // En büyük poligonu bilinmeyen bir yapı sınırı sanarak kabul etmemek için onay alınır.
            if (!plan.FoundationSelectionMethod.StartsWith("RADYE", StringComparison.OrdinalIgnoreCase))
            {
                // The area is shown as an absolute value so the message is positive whichever
                // winding order the polygon has.
                var area = Math.Abs(FoundationGeometryTools.PolygonArea(plan.FoundationPolygon));
                if (Mesaj.Show(this,
                    $"RADYE/RADYE_SINIR katmanı bulunamadı. Temel sınırı '{plan.FoundationLayer}' katmanındaki en büyük kapalı yapısal-olmayan poligondan seçildi.\r\n\r\nAlan = {area:0.###} m²\r\nBu sınır doğru mu?",
                    "Temel Sınırı Onayı", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                {
                    return;
                }
            }
            var notes = plan.GeometryNotes;
            if (notes is { Count: > 0 })
                Mesaj.Show(this, string.Join(Environment.NewLine + Environment.NewLine, plan.GeometryNotes),
                    "DXF Geometri Raporu", MessageBoxButtons.OK, MessageBoxIcon.Information);
            // The plan is stored only after every prompt passes, and the path box is updated with
            // it, so _plan and _txtDxf stay in step.
            _plan = plan;
            _txtDxf.Text = dialog.FileName;
            RefreshMatches();
        }
        catch (Exception ex)
        {
            _plan = null;
            _txtDxf.Clear();
            Mesaj.Show(this, "DXF yapı planı okunamadı.\r\n\r\n" + ex.Message,
                "Üst Yapı Reaksiyonları", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    private void SelectExcel()
    {
        using var dialog = new OpenFileDialog
        {
            Filter = OrtakDil.Metin("Excel dosyası (*.xlsx)|*.xlsx"),
            Title = OrtakDil.Metin("Üst yapı taban reaksiyonları Excel dosyasını seçin"),
            Multiselect = false,
        };
        if (dialog.ShowDialog(this) != DialogResult.OK) return;

        try
        {
            // Any read error, or the empty-sheet exception thrown just below, lands in the catch,
            // which resets the Excel-related state and the moment controls.
            _reactionTable = SimpleXlsx.ReadStructuralReactions(dialog.FileName);
            _rows = _reactionTable.Rows;
            if (_rows.Count == 0) throw new InvalidDataException("Excel dosyasında reaksiyon satırı bulunamadı.");
            _txtExcel.Text = dialog.FileName;
            var hasMoments = _reactionTable.HasM2 || _reactionTable.HasM3;
            // Moment controls are enabled to match which columns exist. Without moments the
            // mapping is forced to index 1 and both inversions are unchecked, so stale sign flips
            // cannot carry over from an earlier file.
            _cmbMomentMapping.Enabled = hasMoments;
            _chkInvertM2.Enabled = _reactionTable.HasM2;
            _chkInvertM3.Enabled = _reactionTable.HasM3;
            // Setting these selections raises filter_Changed, so RefreshMatches runs several times
            // against partly updated state. The explicit call at the end of the try block is the
            // one that sees the final selection.
            _cmbMomentMapping.SelectedIndex = hasMoments ? 0 : 1;
            if (!hasMoments)
            {
                _chkInvertM2.Checked = false;
                _chkInvertM3.Checked = false;
            }
            _momentAxis = MomentAxisResolver.Resolve(_rows);

            var combos = _rows.Select(r => r.Combination).Where(s => !string.IsNullOrWhiteSpace(s))
                .Distinct(StringComparer.OrdinalIgnoreCase).OrderBy(s => s).ToArray();
            var floors = _rows.Select(r => r.Floor).Where(s => !string.IsNullOrWhiteSpace(s))
                .Distinct(StringComparer.OrdinalIgnoreCase).OrderBy(s => s).ToArray();
            _cmbCombination.Items.Clear(); _cmbCombination.Items.AddRange(combos.Cast<object>().ToArray());
            _cmbFloor.Items.Clear(); _cmbFloor.Items.AddRange(floors.Cast<object>().ToArray());
            if (_cmbCombination.Items.Count > 0)
            {
                // FirstOrDefault over an index range returns 0 when nothing matches, so if there
                // is no "G+Q" the first combination alphabetically is chosen. For example, items
                // {"1.4G+1.6Q", "G+Q"} give index 1, and items {"EX", "EY"} give index 0.
                var g = Enumerable.Range(0, _cmbCombination.Items.Count)
                    .FirstOrDefault(i => string.Equals(_cmbCombination.Items[i]?.ToString(), "G+Q", StringComparison.OrdinalIgnoreCase));
                _cmbCombination.SelectedIndex = g;
            }
            if (_cmbFloor.Items.Count > 0)
            {
                // Same fallback as above: the first floor whose name contains "ZEMİN", otherwise
                // index 0.
                var zemin = Enumerable.Range(0, _cmbFloor.Items.Count)
                    .FirstOrDefault(i => (_cmbFloor.Items[i]?.ToString() ?? string.Empty).Contains("ZEMİN", StringComparison.OrdinalIgnoreCase));
                _cmbFloor.SelectedIndex = zemin;
            }
            RefreshMatches();
        }
        catch (Exception ex)
        {
            _reactionTable = null;
            _rows.Clear();
            _txtExcel.Clear();
            _cmbMomentMapping.Enabled = false;
            _cmbMomentMapping.SelectedIndex = 0;
            _momentAxis = null;
            _chkInvertM2.Enabled = _chkInvertM3.Enabled = false;
            Mesaj.Show(this, "Excel reaksiyonları okunamadı.\r\n\r\n" + ex.Message,
                "Üst Yapı Reaksiyonları", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    private void RefreshMatches()
    {
        _grid.Rows.Clear();
        _matched.Clear();
        _btnUse.Enabled = false;
        // Matching needs a plan, at least one row and a selection in both lists. Until then only a
        // waiting/count summary is shown, and the use button stays disabled because it was reset
        // just above.
        if (_plan is null || _rows.Count == 0 || _cmbCombination.SelectedIndex < 0 || _cmbFloor.SelectedIndex < 0)
        {
            _lblSummary.Text = (_plan is null ? "DXF bekleniyor" : $"DXF: {_plan.Elements.Count} kolon/perde") + " | " +
                               (_rows.Count == 0 ? "Excel bekleniyor" : $"Excel: {_rows.Count} reaksiyon satırı");
            return;
        }

        var combination = _cmbCombination.Text;
        var floor = _cmbFloor.Text;
        // Keeps only rows of the selected combination and floor and keys them by normalized name.
        // When one element has several rows, the one with the smallest Location wins, with ties
        // broken by the largest |F1|. For example, rows at Location 0 with F1 -80 and -95, plus
        // Location 3 with -120, select the -95 row.
        var excelByName = _rows
            .Where(r => string.Equals(r.Combination, combination, StringComparison.OrdinalIgnoreCase) &&
                        string.Equals(r.Floor, floor, StringComparison.OrdinalIgnoreCase))
            .Select(r => new { Row = r, Name = StructuralReactionImportTools.NormalizeElementName(r.Element) })
            .Where(x => !string.IsNullOrWhiteSpace(x.Name))
            .GroupBy(x => x.Name, StringComparer.OrdinalIgnoreCase)
            .ToDictionary(g => g.Key, g => g.OrderBy(x => x.Row.Location).ThenByDescending(x => Math.Abs(x.Row.F1)).First().Row,
                StringComparer.OrdinalIgnoreCase);
        // Sum of magnitudes on each sign side. The automatic mode uses these to guess which sign
        // means compression.
        var negative = excelByName.Values.Where(r => r.F1 < 0m).Sum(r => Math.Abs(r.F1));
        var positive = excelByName.Values.Where(r => r.F1 > 0m).Sum(r => Math.Abs(r.F1));
        var compressionConfident = true;
        // compressionPositive true means "F1 < 0 is compression" (index 1). In automatic mode a
        // tie (negative == positive) also picks that reading.
        var compressionPositive = _cmbCompression.SelectedIndex switch
        {
            1 => true,
            2 => false,
            _ => negative >= positive,
        };
        // Otomatik modda baskın taraf diğerinin en az 1.5 katı olmalıdır;
        // aksi hâlde yükleme yapılmaz ve kullanıcı seçmeye zorlanır.
        if (_cmbCompression.SelectedIndex == 0)
        {
            // When every F1 is zero the direction cannot be judged. When only one side is non-zero
            // the result stays confident, because the ratio below is computed only when both sides
            // are positive. Worked example: negative 300 and positive 150 give 2.0, which is
            // confident; 200 and 150 give about 1.33, which blocks the import.
            if (negative <= 0m && positive <= 0m) compressionConfident = false;
            else if (negative > 0m && positive > 0m)
            {
                var major = Math.Max(negative, positive);
                var minor = Math.Min(negative, positive);
                compressionConfident = major / minor >= 1.5m;
            }
        }
        _compressionConvention = compressionConfident
            ? (_cmbCompression.SelectedIndex == 0 ? "Otomatik" : "Kullanıcı") + ": " +
              (compressionPositive ? "F1 < 0" : "F1 > 0") + " = basınç"
            : "BELİRSİZ — F1 basınç yönünü seçin";
        // Moments count as present when the table has either column. They are applied only in
        // mapping mode 0; mode 1 keeps the raw values but zeroes the applied ones.
        var importMoments = _reactionTable is { HasM2: true } || _reactionTable is { HasM3: true };
        var applyMoments = importMoments && _cmbMomentMapping.SelectedIndex == 0;
        // Eksen durumu önceki seçimden bağımsız hesaplanır. Bu sayede bir kez
        // seçilen "yalnız N" düzeni resolver başarısına takılıp karşılaştırma
        // kolonunda momentleri gizlemez. Nihai Mx/My yalnız uygulanırken alınır.
        var axisDetermined = _momentAxis?.Resolved ?? false;
        // Without a resolved axis the default is M2→Mx and M3→My, and the summary marks that
        // default as not taken from the data.
        var m2IsX = axisDetermined ? _momentAxis!.M2IsMx : true;
        _chkInvertM2.Enabled = applyMoments && (_reactionTable?.HasM2 ?? false);
        _chkInvertM3.Enabled = applyMoments && (_reactionTable?.HasM3 ?? false);
        // The reaction-to-load factor is -1 when negative F1 is compression, so a reaction of F1 =
        // -120 becomes a downward load. Each moment factor multiplies this by its own optional
        // inversion. For example, with compressionPositive and M2 inverted, m2Factor = (-1)·(-1) =
        // +1.
        var compressionFactor = compressionPositive ? -1m : 1m;
        var m2Factor = compressionFactor * (_chkInvertM2.Checked ? -1m : 1m);
        var m3Factor = compressionFactor * (_chkInvertM3.Checked ? -1m : 1m);
        if (applyMoments)
        {
            var axisText = m2IsX ? "M2 → Mx, M3 → My" : "M2 → My, M3 → Mx";
            var axisSource = !(_momentAxis?.Resolved ?? false)
                ? "VARSAYILAN düzen — veriden türetilemedi" + (_momentAxis == null ? "" : " (" + _momentAxis.Explanation + ")")
                : $"VERİDEN TÜRETİLDİ (dM/dx = ±V · {_momentAxis!.SupportingPairs} destek / {_momentAxis.OpposingPairs} karşıt ölçüm · " +
                  $"{_momentAxis.UsedCombinations} düşey kombinasyon)";
            _momentConvention = $"N + Mx + My · {axisText} [{axisSource}]; " +
                $"reaksiyon→temel yükü ×{compressionFactor:+0;-0}; " +
                $"M2 ek işaret ×{(_chkInvertM2.Checked ? "-1" : "+1")}, " +
                $"M3 ek işaret ×{(_chkInvertM3.Checked ? "-1" : "+1")}. " +
                "İşaret düzeni türetilmez, sözleşmedir.";
        }
        else
        {
            _momentConvention = importMoments
                ? "YALNIZ N — M2/M3 dosyada var ama kullanıcı isteğiyle radye çözümüne UYGULANMADI (ham değerler yine saklanır)."
                : "M2/M3 kolonları yok — yalnız N aktarımı";
        }
        // Requires plan element names to be unique ignoring case; a duplicate makes ToDictionary
        // throw here.
        var planByName = _plan.Elements.ToDictionary(e => e.Name, StringComparer.OrdinalIgnoreCase);
        var missingPlan = 0;

        // Each plan element produces one grid row. Those without an Excel reaction are counted in
        // missingPlan, and any such element keeps the use button disabled.
        foreach (var element in _plan.Elements)
        {
            if (!excelByName.TryGetValue(element.Name, out var reaction))
            {
                missingPlan++;
                _grid.Rows.Add(element.Name, element.ElementType, element.CenterX.ToString("0.###"), element.CenterY.ToString("0.###"),
                    element.Area.ToString("0.####"), "—", "—", "—", "—", "—", "—", "—", "DXF var / Excel yok");
                continue;
            }

            // Only the compressive part is kept. With compressionPositive, F1 = -120 gives N = 120
            // and F1 = +15 gives N = 0. Tension rows are still added to _matched with their
            // moments, which the status text marks.
            var normalForce = compressionPositive ? Math.Max(0m, -reaction.F1) : Math.Max(0m, reaction.F1);
            var rawMomentX = reaction.M2 * m2Factor;
            var rawMomentY = reaction.M3 * m3Factor;
            // The mapping swaps which factored moment goes to X and which to Y. When moments are
            // not applied both become 0, while the raw M1–M3 stay on the element.
            var appliedMomentX = applyMoments ? (m2IsX ? rawMomentX : rawMomentY) : 0m;
            var appliedMomentY = applyMoments ? (m2IsX ? rawMomentY : rawMomentX) : 0m;
            var matched = new TwoDStructuralReactionElement
            {
                Name = element.Name,
                SourceName = element.SourceName,
                ElementType = element.ElementType,
                NormalForce = normalForce,
                RawF1 = reaction.F1,
                F2 = reaction.F2,
                F3 = reaction.F3,
                M1 = reaction.M1,
                M2 = reaction.M2,
                M3 = reaction.M3,
                AppliedMomentX = appliedMomentX,
                AppliedMomentY = appliedMomentY,
                SourceLocation = reaction.Location,
                CenterX = element.CenterX,
                CenterY = element.CenterY,
                FootprintArea = element.Area,
                Footprint = element.Polygon.Select(p => new FoundationPlanPoint { X = p.X, Y = p.Y }).ToList(),
            };
            _matched.Add(matched);
            _grid.Rows.Add(
                element.Name,
                element.ElementType,
                element.CenterX.ToString("0.###"),
                element.CenterY.ToString("0.###"),
                element.Area.ToString("0.####"),
                reaction.F1.ToString("0.###"),
                normalForce.ToString("0.###"),
                reaction.M2.ToString("0.###"),
                reaction.M3.ToString("0.###"),
                appliedMomentX.ToString("0.###"),
                appliedMomentY.ToString("0.###"),
                reaction.Location.ToString("0.###"),
                normalForce > 0m ? "Eşleşti" : "Çekme / N=0; moment korunur");
        }

        // Excel names with no plan element are listed for display only. They never enter _matched,
        // and any such name blocks the use button.
        var missingExcel = excelByName.Keys.Where(name => !planByName.ContainsKey(name)).OrderBy(name => name).ToList();
        foreach (var name in missingExcel)
        {
            var reaction = excelByName[name];
            // The normal force is shown for comparison with the same sign rule, but it is not part
            // of the totals.
            var normalForce = compressionPositive ? Math.Max(0m, -reaction.F1) : Math.Max(0m, reaction.F1);
            _grid.Rows.Add(name, "—", "—", "—", "—", reaction.F1.ToString("0.###"), normalForce.ToString("0.###"),
                reaction.M2.ToString("0.###"), reaction.M3.ToString("0.###"), "—", "—", reaction.Location.ToString("0.###"), "Excel var / DXF yok");
        }

        // Totals cover matched elements only. Column and wall subtotals compare ElementType
        // against "Kolon" and "Perde", so other types count only in ΣN.
        var totalForce = _matched.Sum(e => e.NormalForce);
        var totalColumnForce = _matched.Where(e => string.Equals(e.ElementType, "Kolon", StringComparison.OrdinalIgnoreCase)).Sum(e => e.NormalForce);
        var totalWallForce = _matched.Where(e => string.Equals(e.ElementType, "Perde", StringComparison.OrdinalIgnoreCase)).Sum(e => e.NormalForce);
        var totalMomentX = _matched.Sum(e => e.AppliedMomentX);
        var totalMomentY = _matched.Sum(e => e.AppliedMomentY);
        // Foundation area is reported as an absolute value, as in SelectDxf.
        var totalArea = Math.Abs(FoundationGeometryTools.PolygonArea(_plan.FoundationPolygon));
        var unitText = _reactionTable == null
            ? string.Empty
            : $"Excel: {_reactionTable.ForceUnit}×{_reactionTable.ForceScaleToTf:0.########}→tf; " +
              $"{_reactionTable.MomentUnit}×{_reactionTable.MomentScaleToTfm:0.########}→tf·m";
        _lblSummary.Text = $"{_matched.Count}/{_plan.Elements.Count} DXF elemanı eşleşti | ΣN={totalForce:0.###} tf (kolon {totalColumnForce:0.###} + perde {totalWallForce:0.###}) | ΣMx(dir)={totalMomentX:0.###}, ΣMy(dir)={totalMomentY:0.###} tf·m\r\n" +
                           $"{_compressionConvention} | {_momentConvention} | {unitText} | DXF={_plan.UnitLabel}, temel={totalArea:0.###} m² / {_plan.FoundationLayer} / {_plan.FoundationSelectionMethod}." +
                           (missingExcel.Count > 0 ? $" | Excel'de DXF'siz {missingExcel.Count} eleman var." : "");
        // Import is allowed only when names on both sides match one to one, there is a positive
        // total load, and the compression direction is confident, so an automatic 1.33 ratio
        // always forces a manual choice.
        _btnUse.Enabled = _matched.Count > 0 && totalForce > 0m && missingPlan == 0 && missingExcel.Count == 0 &&
            compressionConfident;
    }

    private void Accept()
    {
        // Checking the button state again keeps Accept from bypassing the gating computed in
        // RefreshMatches.
        if (_plan is null || !_btnUse.Enabled) return;
        ResultFoundationPolygon = _plan.FoundationPolygon.Select(p => new FoundationPlanPoint { X = p.X, Y = p.Y }).ToList();
        // Cloning detaches the returned elements from _matched, which the next RefreshMatches
        // clears and rebuilds.
        ResultElements = _matched.Select(Clone).ToList();
        // Only file names are returned, not full paths.
        ResultDxfName = Path.GetFileName(_txtDxf.Text);
        ResultExcelName = Path.GetFileName(_txtExcel.Text);
        ResultCombination = _cmbCombination.Text;
        ResultFloor = _cmbFloor.Text;
        ResultCompressionConvention = _compressionConvention;
        ResultMomentConvention = _momentConvention;
        ResultForceUnit = _reactionTable?.ForceUnit ?? string.Empty;
        ResultMomentUnit = _reactionTable?.MomentUnit ?? string.Empty;
        // Scale factors fall back to 1 when no table is loaded, matching the property defaults.
        ResultForceScaleToTf = _reactionTable?.ForceScaleToTf ?? 1m;
        ResultMomentScaleToTfm = _reactionTable?.MomentScaleToTfm ?? 1m;
        ResultDxfUnit = _plan.UnitLabel;
        ResultFoundationLayer = _plan.FoundationLayer;
        ResultFoundationSelectionMethod = _plan.FoundationSelectionMethod;
        // Setting DialogResult before Close lets the caller tell acceptance apart from the Cancel
        // button, whose DialogResult is Cancel.
        DialogResult = DialogResult.OK;
        Close();
    }

    /// <summary>
    /// Field-by-field copy that also rebuilds the footprint point list, so the copy shares no list
    /// or point objects with the source element.
    /// </summary>
    private static TwoDStructuralReactionElement Clone(TwoDStructuralReactionElement e)
    {
        return new TwoDStructuralReactionElement
        {
            Name = e.Name,
            SourceName = e.SourceName,
            ElementType = e.ElementType,
            NormalForce = e.NormalForce,
            RawF1 = e.RawF1,
            F2 = e.F2,
            F3 = e.F3,
            M1 = e.M1,
            M2 = e.M2,
            M3 = e.M3,
            AppliedMomentX = e.AppliedMomentX,
            AppliedMomentY = e.AppliedMomentY,
            SourceLocation = e.SourceLocation,
            CenterX = e.CenterX,
            CenterY = e.CenterY,
            FootprintArea = e.FootprintArea,
            Footprint = e.Footprint.Select(p => new FoundationPlanPoint { X = p.X, Y = p.Y }).ToList(),
        };
    }
}
