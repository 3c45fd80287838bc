/*
 * Keeps the form's pressuremeter profiles in step with the project: switching, adding or deleting
 * a profile copies the on-screen inputs into the outgoing profile object and then loads the next
 * one. The `_loadingPmProfile` flag is set around programmatic combo-box changes so that the
 * selection and change handlers stay quiet. The file also holds the rock-strength and Hoek option
 * handlers, and painting for the spectrum chart, two fixed formula diagrams and a generic curve.
 * It also sums effective stress over borehole layers. Input controls are wired recursively to
 * `MarkChanged`, and a user close hides the form instead of disposing it.
 */
using QuadeLin.Ortak;
using BrireVio.Models;

namespace BrireVio;

public partial class EngineeringModulesForm : Form
{
    /// <summary>
    /// Writes the pressuremeter controls into the given profile and replaces its TestPoints with a
    /// new list built from the grid.
    /// </summary>
    private void SavePressuremeterProfileInputs(PressuremeterProfile profile)
    {
        profile.BearingBehavior = OrtakDil.Geri(cmbPmBehavior.Text);
        profile.SoilType = OrtakDil.Geri(cmbPmSoil.Text);
        profile.Condition = OrtakDil.Geri(cmbPmCondition.Text);
        profile.DetectConditionFromEmPln = chkPmUseRatio.Checked;
        profile.SafetyFactor = nudPmSafety.Value;
        profile.BoreholeName = cmbPmBorehole.SelectedItem?.ToString() ?? cmbPmBorehole.Text;
        // The new-row placeholder is skipped, and a blank name becomes PMT-n, where n is the
        // 1-based position among the remaining rows before filtering. Unparseable cells become 0.
        // Rows with negative depth, or with Em, Pln and Pl all zero or less, are then dropped, and
        // the rest are sorted by depth. For example, an unnamed third row with depth 4.5, Em 0,
        // Pln 0 and Pl 12 is kept as PMT-3.
        profile.TestPoints = dgvPressuremeter.Rows.Cast<DataGridViewRow>()
            .Where(row => !row.IsNewRow)
            .Select((row, index) => new PressuremeterTestPoint
            {
                Name = string.IsNullOrWhiteSpace(Convert.ToString(row.Cells[0].Value, System.Globalization.CultureInfo.CurrentCulture)) ? $"PMT-{index + 1}" : Convert.ToString(row.Cells[0].Value, System.Globalization.CultureInfo.CurrentCulture)!,
                Depth = Parse(row.Cells[1].Value), Em = Parse(row.Cells[2].Value), Pln = Parse(row.Cells[3].Value), Pl = Parse(row.Cells[4].Value)
            })
            .Where(point => point.Depth >= 0 && (point.Em > 0 || point.Pln > 0 || point.Pl > 0))
            .OrderBy(point => point.Depth)
            .ToList();
    }

    /// <summary>
    /// Copies each field into a new point, so the caller gets a separate object.
    /// </summary>
    private static PressuremeterTestPoint ClonePressuremeterPoint(PressuremeterTestPoint point) => new()
    {
        Name = point.Name, Depth = point.Depth, Em = point.Em, Pln = point.Pln, Pl = point.Pl
    };

    private void cmbPmProfile_SelectedIndexChanged(object? sender, EventArgs e)
    {
        // Add and delete set this flag while they change the combo, so this handler neither saves
        // nor reloads during those changes.
        if (_loadingPmProfile) return;
        // Saves the controls into the profile named by `_loadedPmProfileName` before the new
        // selection is loaded; otherwise the edits would be overwritten by the reload.
        if (!string.IsNullOrWhiteSpace(_loadedPmProfileName) && PressuremeterProfileByName(_loadedPmProfileName) is { } previous)
            SavePressuremeterProfileInputs(previous);
        LoadPressuremeterProfile(CurrentPressuremeterProfile());
        // SelectedItem is preferred, and the typed Text is the fallback when nothing is selected.
        _project.Pressuremeter.SelectedProfileName = cmbPmProfile.SelectedItem?.ToString() ?? cmbPmProfile.Text;
    }

    private void btnPmAddProfile_Click(object? sender, EventArgs e)
    {
        // Stores the current edits before the controls are reloaded for the new profile.
        if (CurrentPressuremeterProfile() is { } current) SavePressuremeterProfileInputs(current);
        // Finds the lowest unused PT-n, compared case-insensitively; with PT-1 and PT-3 present,
        // the new profile is PT-2.
        int i = 1;
        while (_project.Pressuremeter.Profiles.Any(item => item.Name.Equals($"PT-{i}", StringComparison.OrdinalIgnoreCase))) i++;
        // The borehole defaults to `_initialBoreholeName`, then to the project's first borehole,
        // then to an empty string.
        var profile = new PressuremeterProfile { Name = $"PT-{i}", BoreholeName = _initialBoreholeName ?? _project.Boreholes.FirstOrDefault()?.Name ?? string.Empty };
        _project.Pressuremeter.Profiles.Add(profile);
        // The flag keeps the selection handler from saving and reloading, so the new profile is
        // loaded explicitly afterwards.
        _loadingPmProfile = true;
        cmbPmProfile.Items.Add(profile.Name);
        cmbPmProfile.SelectedItem = profile.Name;
        _loadingPmProfile = false;
        LoadPressuremeterProfile(profile);
        MarkChanged();
    }

    private void btnPmDeleteProfile_Click(object? sender, EventArgs e)
    {
        // Refuses to delete the only remaining profile, so this button cannot empty the list.
        if (_project.Pressuremeter.Profiles.Count <= 1)
        {
            Mesaj.Show(this, "En az bir presiyometre profili bulunmalıdır.", "Presiyometre", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        if (CurrentPressuremeterProfile() is not { } current) return;
        // The removed profile's inputs are not saved. The combo item is removed by name, index 0
        // is selected under the flag, and the first remaining profile is then loaded explicitly.
        _project.Pressuremeter.Profiles.Remove(current);
        _loadingPmProfile = true;
        cmbPmProfile.Items.Remove(current.Name);
        cmbPmProfile.SelectedIndex = 0;
        _loadingPmProfile = false;
        LoadPressuremeterProfile(CurrentPressuremeterProfile());
        MarkChanged();
    }

    private void cmbPmBorehole_SelectedIndexChanged(object? sender, EventArgs e)
    {
        if (_loadingPmProfile) return;
        // Only the borehole name is written at once; the other inputs are copied when the profile
        // changes or the form closes.
        if (CurrentPressuremeterProfile() is { } current) current.BoreholeName = cmbPmBorehole.SelectedItem?.ToString() ?? cmbPmBorehole.Text;
        MarkChanged();
    }

    /// <summary>
    /// Adds a row to the intermediate-results grid; t/m² and kg/cm² values show two decimals, and
    /// other units show up to three, formatted in the current culture.
    /// </summary>
    private void AddPmIntermediate(string parameter, decimal value, string unit,
        string source)
    {
        source = OrtakDil.Metin(source);
        dgvPmIntermediate.Rows.Add(
            parameter,
            (unit == "t/m²" ? value.ToString("0.00") : unit == "kg/cm²" ? value.ToString("0.00") : value.ToString("0.###")) + " " + unit,
            source);
    }

    /// <summary>
    /// Chooses a consolidation label from the Em/Pln ratio, with thresholds picked by soil-type
    /// prefix. A "Kaya" prefix returns empty, and a "Turba" prefix always returns "Normal
    /// konsolide".
    /// </summary>
    private static string DetectPressuremeterCondition(string soilType, decimal emPln)
    {
        if (soilType.StartsWith("Kaya", StringComparison.OrdinalIgnoreCase)) return string.Empty;
        if (soilType.StartsWith("Turba", StringComparison.OrdinalIgnoreCase)) return "Normal konsolide";
        decimal over, normal;
        // Each soil prefix gets an upper and a lower threshold, and unmatched types use 12 and 7.
        // For "Kil", a ratio of 20 exceeds 16, a ratio of 5 falls below 9, and a ratio of 12 gives
        // "Normal konsolide".
        if (soilType.StartsWith("Kil", StringComparison.OrdinalIgnoreCase)) { over = 16; normal = 9; }
        else if (soilType.StartsWith("Silt", StringComparison.OrdinalIgnoreCase)) { over = 14; normal = 8; }
        else if (soilType.StartsWith("Kum ve", StringComparison.OrdinalIgnoreCase)) { over = 10; normal = 6; }
        else { over = 12; normal = 7; }
        // Both boundaries count as normal: a ratio exactly equal to `over` or to `normal` returns
        // "Normal konsolide".
        return emPln > over ? "Aşırı konsolide" : emPln < normal ? "Ayrışmış ve/veya yoğrulmuş" : "Normal konsolide";
    }

    private void rockStrengthSource_CheckedChanged(object? sender, EventArgs e)
    {
        // CheckedChanged also fires on the radio being unchecked, so the update is skipped when
        // none of the three sources is checked.
        if (!(rdoRockUcsSource.Checked || rdoRockPointSource.Checked || rdoRockHammerSource.Checked)) return;
        bool pointSource = rdoRockPointSource.Checked;
        nudRockPointIs50.Enabled = pointSource;
        nudRockPointKp.Enabled = pointSource;
        nudSigmaCi.ReadOnly = pointSource;
        nudSigmaCi.BackColor = pointSource ? Color.FromArgb(230, 235, 240) : SystemColors.Window;
        // For the point-load source, σci becomes Is50 × kp and is locked with a grey background;
        // Is50 2.5 with kp 24 gives 60, clamped by SetValue.
        if (pointSource) SetValue(nudSigmaCi, nudRockPointIs50.Value * nudRockPointKp.Value);
        string source = SelectedRockStrengthSource();
        grpRockGeneral.Text = OrtakDil.K("Kaya Genel Bilgileri — σci kaynağı: {0}", source);
    }

    private void hoekApplication_Changed(object? sender, EventArgs e)
    {
        // Compares the OrtakDil.Geri form of the displayed text. Non-slope applications disable
        // the slope height and reset σ3n to 0.25.
        bool slope = OrtakDil.Geri(cmbHoekApplication.Text) == "ŞEV";
        nudRockSlopeH.Enabled = slope;
        if (!slope) SetValue(nudHoekSigma3n, 0.25m);
    }

    /// <summary>
    /// Falls back to the third label whenever neither the point-load nor the hammer radio is
    /// checked.
    /// </summary>
    private string SelectedRockStrengthSource() => rdoRockPointSource.Checked
        ? "Nokta yükleme deneyi"
        : rdoRockHammerSource.Checked ? "Schmidt çekici" : "Tek eksenli basınç deneyi";

    private void lstRockMi_SelectedIndexChanged(object? sender, EventArgs e)
    {
        // Ignores selections that are not RockMiOption items, including a cleared selection.
        if (lstRockMi.SelectedItem is not RockMiOption option) return;
        SetValue(nudMi, option.Mi);
        lblRockSelection.Text = OrtakDil.K("Seçilen Kaya\r\n{0}\r\n\r\nmi\r\n{1:0}\r\n\r\nSapma\r\n±{2:0}",
            option.Name, option.Mi, option.Deviation);
    }

    private void btnGsiSelect_Click(object? sender, EventArgs e)
    {
        // The dialog starts from the current GSI; its value is applied, clamped, only on OK.
        using var form = new GsiSelectionForm(nudGsi.Value);
        if (form.ShowDialog(this) == DialogResult.OK) SetValue(nudGsi, form.SelectedGsi);
    }

    private void pmOption_Changed(object? sender, EventArgs e)
    {
        cmbPmCondition.Enabled = !chkPmUseRatio.Checked;
        // The ratio field stays disabled and grey whatever the checkbox says, while the condition
        // combo is enabled only when ratio detection is off.
        nudPmEmPlnRatio.Enabled = false;
        nudPmEmPlnRatio.BackColor = Color.FromArgb(230, 235, 240);
    }

    private void DrawSpectrumCurves(Graphics graphics, Rectangle bounds)
    {
        graphics.Clear(Color.White);
        // The plot starts at a fixed 66,34 offset to leave room for labels, with a minimum size of
        // 120×120, so on small panels it can extend past the bounds.
        var plot = new Rectangle(66, 34, Math.Max(120, bounds.Width - 100), Math.Max(120, bounds.Height - 88));
        graphics.DrawRectangle(Pens.DimGray, plot);
        graphics.DrawString(OrtakDil.Metin("T (s)"), Font, Brushes.DimGray, plot.Right - 28, plot.Bottom + 26);
        graphics.DrawString(OrtakDil.Metin("Sa(T) (g)"), Font, Brushes.DimGray, 5, plot.Top - 22);
        // At least two points are needed to draw a segment; otherwise a hint is shown inside the
        // empty frame.
        if (_spectrum.Count < 2)
        {
            graphics.DrawString(OrtakDil.Metin("Grafiği Oluştur düğmesiyle Sae(T) ve SaR(T) eğrileri burada gösterilir."), Font, Brushes.Gray, plot.Left + 25, plot.Top + 35);
            return;
        }

        // Both maxima are floored at 0.01 so Map never divides by zero, and both curves share the
        // Sa scale.
        decimal maxT = Math.Max(0.01m, _spectrum.Max(point => point.T));
        decimal maxSa = Math.Max(0.01m, _spectrum.Max(point => Math.Max(point.Sae, point.SaR)));
        // Maps linearly from zero to the maxima, with y flipped because screen y grows downward;
        // for maxT 4 and a plot width of 600, T = 1 maps to Left + 150.
        PointF Map(decimal t, decimal sa) => new(plot.Left + (float)(t / maxT) * plot.Width,
            plot.Bottom - (float)(sa / maxSa) * plot.Height);

        // Seven lines split each axis into sixths; the y labels run from maxSa at the top down to
        // 0 at the bottom.
        for (int i = 0; i <= 6; i++)
        {
            float x = plot.Left + i * plot.Width / 6f;
            float y = plot.Top + i * plot.Height / 6f;
            graphics.DrawLine(Pens.Gainsboro, x, plot.Top, x, plot.Bottom);
            graphics.DrawLine(Pens.Gainsboro, plot.Left, y, plot.Right, y);
            graphics.DrawString(OrtakDil.Metin($"{maxT * i / 6:0.##}"), Font, Brushes.DimGray, x - 8, plot.Bottom + 5);
            graphics.DrawString(OrtakDil.Metin($"{maxSa * (6 - i) / 6:0.##}"), Font, Brushes.DimGray, 6, y - 8);
        }

        using var elasticPen = new Pen(Color.RoyalBlue, 2.3f);
        using var reducedPen = new Pen(Color.OrangeRed, 2.3f);
        // Points are joined in list order, so the curves follow `_spectrum`'s ordering.
        for (int i = 1; i < _spectrum.Count; i++)
        {
            graphics.DrawLine(elasticPen, Map(_spectrum[i - 1].T, _spectrum[i - 1].Sae), Map(_spectrum[i].T, _spectrum[i].Sae));
            graphics.DrawLine(reducedPen, Map(_spectrum[i - 1].T, _spectrum[i - 1].SaR), Map(_spectrum[i].T, _spectrum[i].SaR));
        }

        graphics.FillRectangle(Brushes.RoyalBlue, plot.Left + 12, plot.Top + 12, 22, 4);
        graphics.DrawString(OrtakDil.Metin("Sae(T)"), Font, Brushes.RoyalBlue, plot.Left + 40, plot.Top + 4);
        graphics.FillRectangle(Brushes.OrangeRed, plot.Left + 110, plot.Top + 12, 22, 4);
        graphics.DrawString(OrtakDil.Metin("SaR(T)"), Font, Brushes.OrangeRed, plot.Left + 138, plot.Top + 4);
    }

    private void pnlPmBearingDiagram_Paint(object? sender, PaintEventArgs e)
    {
        var g = e.Graphics;
        g.Clear(Color.White);
        // The fonts are created on every paint and disposed when the handler returns.
        using var title = new Font("Segoe UI Semibold", 9F, FontStyle.Bold);
        using var math = new Font("Cambria Math", 10.5F);
        using var note = new Font("Tahoma", 8.5F);
        g.DrawString(OrtakDil.Metin("BASİT TAŞIMA GÜCÜ ŞEMASI"), title, Brushes.DarkSlateBlue, 10, 8);
        // The footing sketch uses fixed pixel coordinates and does not scale with the panel.
        g.DrawRectangle(Pens.DimGray, 18, 43, 120, 32); g.DrawLine(Pens.SteelBlue, 78, 75, 78, 150); g.DrawLine(Pens.SteelBlue, 55, 150, 101, 150);
        g.DrawString(OrtakDil.Metin("Df"), Font, Brushes.DimGray, 145, 50);
        g.DrawString(OrtakDil.Metin("PLN,1     PLN,2     PLN,3"), Font, Brushes.DimGray, 185, 44);
        g.DrawString(OrtakDil.Metin("PLN,E = ∛(PLN,1 · PLN,2 · PLN,3)"), math, Brushes.Black, 185, 70);
        g.DrawString(OrtakDil.Metin("qnet = kp · PLN,E"), math, Brushes.Black, 185, 100);
        g.DrawString(OrtakDil.Metin("qult = qnet + σ′v0"), math, Brushes.Black, 185, 126);
        g.DrawString(OrtakDil.Metin("qt = qnet / Gs + σ′v0"), math, Brushes.Black, 365, 126);
        g.DrawString(OrtakDil.Metin("PLN,E: eşdeğer net limit basıncı   •   qt: tasarım taşıma gücü"), note, Brushes.DimGray, 185, 157);
    }

    private void pnlPmSettlementDiagram_Paint(object? sender, PaintEventArgs e)
    {
        var g = e.Graphics;
        g.Clear(Color.White);
        using var title = new Font("Segoe UI Semibold", 9F, FontStyle.Bold);
        using var math = new Font("Cambria Math", 10.5F);
        g.DrawString(OrtakDil.Metin("MÉNARD–ROUSSEAU OTURMA ŞEMASI"), title, Brushes.DarkSlateBlue, 10, 10);
        g.DrawRectangle(Pens.DimGray, 18, 48, 125, 28);
        // Draws five stacked 30-pixel boxes starting at y 76, labelled with the layer groups.
        for (int i = 0; i < 5; i++)
        {
            int y = 76 + i * 30;
            g.DrawRectangle(Pens.SlateGray, 38, y, 85, 30);
            g.DrawString(OrtakDil.Metin(i == 0 ? "E1" : i == 1 ? "E2" : i == 2 ? "E3-4-5" : i == 3 ? "E6-7-8" : "E9-16"), Font, Brushes.DimGray, 48, y + 5);
        }
        g.DrawString(OrtakDil.Metin("s = 2q₀B₀/(9Ed)·(λdB/B₀)^αM + αMq₀λcB/(9Ec)"), math, Brushes.Black, 180, 60);
        g.DrawString(OrtakDil.Metin("B₀=0,60 m   •   αM: Briaud (1992)   •   Ec/Ed: Clarke (1995)"), Font, Brushes.DimGray, 180, 100);
        g.DrawString(OrtakDil.Metin("λc ve λd, L/B oranına göre enterpole edilir. Sonuç santimetre olarak verilir."), Font, Brushes.DimGray, 180, 130);
    }

    /// <summary>
    /// Totals unit weight × thickness for layers ordered by TopElevation, each clipped to the range
    /// 0 to depth, using natural weight above the water table and saturated weight below it. Pore
    /// pressure is the water height with no multiplier. For a layer from 0 to 10 with weights
    /// 1.8/2.0, water at 2 and depth 5, the total is 2×1.8 + 3×2.0 = 9.6, the pore pressure is 3,
    /// and the result is 6.6.
    /// </summary>
    private decimal CalculateProjectEffectiveStress(decimal depth, BoreholeData? borehole)
    {
        // Returns zero for a missing borehole or a non-positive depth.
        if (borehole is null || depth <= 0) return 0;
        var (noGroundWater, groundWaterDepth) = GroundWaterFor(borehole);
        decimal totalStress = 0;
        foreach (var layer in borehole.Layers.OrderBy(item => item.TopElevation))
        {
            decimal start = Math.Max(0, layer.TopElevation);
            decimal end = Math.Min(depth, layer.BottomElevation);
            // Skips layers lying wholly below the depth, or with no thickness after clipping.
            if (end <= start) continue;
            if (noGroundWater || groundWaterDepth >= end)
                totalStress += (end - start) * layer.NaturalUnitWeight;
            else if (groundWaterDepth <= start)
                totalStress += (end - start) * layer.SaturatedUnitWeight;
            else
            {
                totalStress += (groundWaterDepth - start) * layer.NaturalUnitWeight;
                totalStress += (end - groundWaterDepth) * layer.SaturatedUnitWeight;
            }
        }

        decimal pore = noGroundWater ? 0 : Math.Max(0, depth - groundWaterDepth);
        // The result is clamped so it never goes below zero.
        return Math.Max(0, totalStress - pore);
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        // Pending edits are saved into the current profile so they survive the hide below.
        if (HasChanges && CurrentPressuremeterProfile() is { } current) SavePressuremeterProfileInputs(current);
        // A user close cancels and hides, which keeps the instance and its state; with
        // `_forceClose` set, or for other close reasons, the form really closes.
        if (!_forceClose && e.CloseReason == CloseReason.UserClosing)
        {
            e.Cancel = true;
            Hide();
            return;
        }

        base.OnFormClosing(e);
    }

    /// <summary>
    /// Read-only NumericEntry, TextBox and grid controls are skipped. Combos subscribe to both
    /// selection and text changes, so typed values also count as changes.
    /// </summary>
    private void WireModuleChangeTracking(Control root)
    {
        foreach (Control control in root.Controls)
        {
            switch (control)
            {
                case NumericEntry numeric when !numeric.ReadOnly:
                    numeric.ValueChanged += ModuleInput_Changed;
                    break;
                case TextBox textBox when !textBox.ReadOnly:
                    textBox.TextChanged += ModuleInput_Changed;
                    break;
                case ComboBox comboBox:
                    comboBox.SelectedIndexChanged += ModuleInput_Changed;
                    comboBox.TextChanged += ModuleInput_Changed;
                    break;
                case CheckBox checkBox:
                    checkBox.CheckedChanged += ModuleInput_Changed;
                    break;
                case RadioButton radioButton:
                    radioButton.CheckedChanged += ModuleInput_Changed;
                    break;
                case DataGridView grid when !grid.ReadOnly:
                    grid.CellValueChanged += ModuleInput_Changed;
                    grid.RowsAdded += ModuleGridRows_Changed;
                    grid.RowsRemoved += ModuleGridRows_Changed;
                    break;
            }

            if (control.HasChildren) WireModuleChangeTracking(control);
        }
    }

    private void MarkChanged()
    {
        // Changes made while calculated views are restored do not mark the project.
        if (_restoringCalculatedViews) return;
        HasChanges = true;
        ProjectChanged?.Invoke(this, EventArgs.Empty);
    }

    private void ModuleInput_Changed(object? sender, EventArgs e)
    {
        // Suppressed while a profile is being loaded into the controls.
        if (_loadingPmProfile) return;
        MarkChanged();
    }

    /// <summary>
    /// Two overloads are needed because RowsAdded and RowsRemoved use different event-argument
    /// types.
    /// </summary>
    private void ModuleGridRows_Changed(object? sender, DataGridViewRowsAddedEventArgs e)
    {
        if (_loadingPmProfile) return;
        MarkChanged();
    }

    private void ModuleGridRows_Changed(object? sender, DataGridViewRowsRemovedEventArgs e)
    {
        if (_loadingPmProfile) return;
        MarkChanged();
    }

    /// <summary>
    /// Makes every grid column in the tree non-sortable, so rows stay in entry order.
    /// </summary>
    private static void DisableGridSorting(Control root)
    {
        foreach (Control control in root.Controls)
        {
            if (control is DataGridView grid)
                foreach (DataGridViewColumn column in grid.Columns)
                    column.SortMode = DataGridViewColumnSortMode.NotSortable;

            if (control.HasChildren) DisableGridSorting(control);
        }
    }

    /// <summary>
    /// Parses leniently with NumberStyles.Any in the current culture; null, empty or non-numeric
    /// input gives 0, which the save filter treats as no reading.
    /// </summary>
    private static decimal Parse(object? value)
        => decimal.TryParse(Convert.ToString(value, System.Globalization.CultureInfo.CurrentCulture), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture, out decimal result) ? result : 0;

    /// <summary>
    /// Clamps the value into the control's Minimum–Maximum range before assigning it.
    /// </summary>
    private static void SetValue(NumericEntry control, decimal value) => control.Value = Math.Clamp(value, control.Minimum, control.Maximum);

    /// <summary>
    /// Draws a single curve scaled from zero to each axis maximum, without the spectrum chart's
    /// grid or tick labels.
    /// </summary>
    private static void DrawCurve(Graphics graphics, Rectangle bounds, IReadOnlyList<(double X, double Y)> points,
        Color color, string xLabel, string yLabel)
    {
        graphics.Clear(Color.White);
        Rectangle plot = new(58, 25, Math.Max(100, bounds.Width - 85), Math.Max(100, bounds.Height - 70));
        graphics.DrawRectangle(Pens.DimGray, plot);
        graphics.DrawString(OrtakDil.Metin(xLabel), SystemFonts.DefaultFont, Brushes.DimGray, plot.Right - 35, plot.Bottom + 8);
        graphics.DrawString(OrtakDil.Metin(yLabel), SystemFonts.DefaultFont, Brushes.DimGray, 5, plot.Top);
        // The frame and labels are still drawn when there are fewer than two points.
        if (points.Count < 2) return;

        double maxX = Math.Max(0.01, points.Max(p => p.X));
        double maxY = Math.Max(0.01, points.Max(p => p.Y));
        PointF Map((double X, double Y) p) => new((float)(plot.Left + p.X / maxX * plot.Width),
            (float)(plot.Bottom - p.Y / maxY * plot.Height));

        using var pen = new Pen(color, 2.2f);
        for (int i = 1; i < points.Count; i++) graphics.DrawLine(pen, Map(points[i - 1]), Map(points[i]));
    }

    protected override void Dispose(bool disposing)
    {
        // Releases the designer's component container, then lets the base class dispose the form.
        if (disposing) components?.Dispose();
        base.Dispose(disposing);
    }

}
