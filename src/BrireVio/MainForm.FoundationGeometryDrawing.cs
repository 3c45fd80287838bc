/*
 * Turns the foundation and building inputs on the main form into foundation geometry, gross
 * bearing pressure and building weight, and paints the building/foundation sketch, the map panel
 * and the borehole soil log. GetFoundationGeometry reads the type combo and numeric boxes and
 * feeds SyncFoundationGeometryUi, CalculateAutomaticGrossPressure and the value-changed handler.
 * The handler then writes the result into _project.Building and refreshes dependent settlement and
 * sliding values. The soil-log painter and the double-click handler share the same depth-to-pixel
 * mapping (top 55 px, height minus 78 px), so a change to one must be mirrored in the other.
 */
using QuadeLin.Ortak;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Nodes;
using BrireVio.Models;
using QuadeLin.Korelasyon.Ui;
using Iksa.Core;
using Iksa.Ui;

namespace BrireVio;

public partial class MainForm : Form
{
    /// <summary>
    /// True only when all eight foundation controls exist. CalculateAutomaticGrossPressure checks
    /// this first so it returns 0 instead of dereferencing controls that are not yet created.
    /// </summary>
    private bool YapiTemelGirdileriHazir()
    {
        return cmbFoundationType != null
            && nudShortSide != null
            && nudLongSide != null
            && nudFoundationB != null
            && nudFoundationL != null
            && nudFoundationDiameter != null
            && nudBuildingWeight != null
            && nudSettlementPressure != null;
    }

    /// <summary>
    /// Returns B, L, area and a circular flag from the current control values. Null-conditional
    /// reads let it run with missing controls, and every side is floored at 0.01 so area and the
    /// L/B ratio are never zero.
    /// </summary>
    private (decimal B, decimal L, decimal Area, bool Circular) GetFoundationGeometry()
    {
        string type = OrtakDil.Geri(cmbFoundationType?.Text ?? string.Empty).Trim();
        // Raft types take their size from the building plan sides, not from the foundation B/L
        // boxes.
        if (type == "Radye" || type == "Kazıklı Radye")
        {
            decimal shortSide = Math.Max(0.01m, nudShortSide?.Value ?? 0m);
            // L is raised to at least B, never swapped: short 3, long 2 gives (3, 3, 9).
            decimal longSide = Math.Max(shortSide, nudLongSide?.Value ?? 0m);
            return (shortSide, longSide, shortSide * longSide, false);
        }
        if (type == "Dairesel Tekil")
        {
            decimal diameter = Math.Max(0.01m, nudFoundationDiameter?.Value ?? 0m);
            // For a circle, B and L become the side of a square with the same area. Diameter 2
            // gives A = π ≈ 3.1416 and Beq = Leq = √A ≈ 1.7725.
            decimal area = (decimal)Math.PI * diameter * diameter / 4m;
            decimal equivalent = (decimal)Math.Sqrt((double)Math.Max(0.000001m, area));
            return (equivalent, equivalent, area, true);
        }
        decimal rectB = Math.Max(0.01m, nudFoundationB?.Value ?? 0m);
        // Same rule as the raft case: B = 3, L = 2 returns (3, 3, 9, false).
        decimal rectL = Math.Max(rectB, nudFoundationL?.Value ?? 0m);
        return (rectB, rectL, rectB * rectL, false);
    }

    /// <summary>
    /// Report variant that takes geometry from the stored ProjectData through TasimaGucuHesabi
    /// instead of from the live controls.
    /// </summary>
    private static (decimal B, decimal L, decimal Area, bool Circular) GetReportFoundationGeometry(ProjectData project)
        => TasimaGucuHesabi.RaporTemelGeometrisi(project);

    /// <summary>
    /// Brings the foundation boxes into line with the selected type, refreshes the area label and,
    /// when updateProject is true, copies the values into _project.Building. The foundation-type
    /// controls are dereferenced without null checks here, unlike in GetFoundationGeometry.
    /// </summary>
    private void SyncFoundationGeometryUi(bool updateProject)
    {
        string type = OrtakDil.Geri(cmbFoundationType.Text).Trim();
        bool isCircular = type == "Dairesel Tekil";
        bool isPlanSynced = type is "Radye" or "Kazıklı Radye";
        // Raft types mirror the plan sides into the B/L boxes and lock them, so the B/L values
        // stored below match the plan.
        if (isPlanSynced)
        {
            SetNumeric(nudFoundationB, Math.Max(0.01m, nudShortSide.Value));
            SetNumeric(nudFoundationL, Math.Max(0.01m, nudLongSide.Value));
        }
        nudFoundationB.Enabled = !isPlanSynced && !isCircular;
        nudFoundationL.Enabled = !isPlanSynced && !isCircular;
        nudFoundationDiameter.Enabled = isCircular;
        nudFoundationB.BackColor = nudFoundationB.Enabled ? SystemColors.Window : Color.FromArgb(235, 238, 241);
        nudFoundationL.BackColor = nudFoundationL.Enabled ? SystemColors.Window : Color.FromArgb(235, 238, 241);
        nudFoundationDiameter.BackColor = nudFoundationDiameter.Enabled ? SystemColors.Window : Color.FromArgb(235, 238, 241);

        // Must run on every type change, because switching to a type that requires manual q₀
        // forces and locks the manual checkbox.
        UpdateSettlementPressureModeForFoundationType();

        var geometry = GetFoundationGeometry();
        // For circles, the equivalent square side is written into both B and L before the project
        // update below, so the project stores Beq rather than a user-typed rectangle.
        if (isCircular)
        {
            SetNumeric(nudFoundationB, geometry.B);
            SetNumeric(nudFoundationL, geometry.L);
            lblFoundationArea.Text = OrtakDil.K("Dairesel A = {0:0.###} m²  |  eşdeğer kare Beq=Leq=√A = {1:0.###} m",
                geometry.Area,
                geometry.B);
        }
        else
        {
            // B is at least 0.01, so the Lf/Bf division cannot fail.
            lblFoundationArea.Text = OrtakDil.K("Temel hesap alanı Af = {0:0.###} m²  |  Lf/Bf = {1:0.###}",
                geometry.Area,
                geometry.L / geometry.B);
        }
        // The settlement width always follows B, so for a circle it receives √A.
        SetNumeric(nudSettlementB, geometry.B);
        if (updateProject)
        {
            _project.Building.FoundationType = type;
            _project.Building.FoundationShortSide = nudFoundationB.Value;
            _project.Building.FoundationLongSide = nudFoundationL.Value;
            _project.Building.CircularFoundationDiameter = nudFoundationDiameter.Value;
        }
    }

    /// <summary>
    /// Shared ValueChanged handler for the geometry inputs, ignored while _loading so that filling
    /// controls from a file does not mark the project dirty. Geometry is synced into the project
    /// first, so the refresh calls after it read the updated values.
    /// </summary>
    private void foundationGeometry_ValueChanged(object sender, EventArgs e)
    {
        if (_loading) return;
        SyncFoundationGeometryUi(updateProject: true);
        RefreshAutomaticSettlementThickness();
        RefreshSlidingAutomaticValues();
        RefreshSettlementFoundationInfo();
        _dirty = true;
        MarkCurrentAnalysisStale("Temel hesap geometrisi değişti");
        UpdateWindowTitle();
    }

    /// <summary>
    /// The plan area is rounded to two decimals, and that same rounded value goes to both the
    /// footprint box and the project. For example, 12.345 × 10 gives 123.45.
    /// </summary>
    private void CalculateFootprintArea()
    {
        decimal area = decimal.Round(nudShortSide.Value * nudLongSide.Value, 2);
        SetNumeric(nudFootprint, area);
        _project.Building.FootprintArea = area;
    }

    /// <summary>
    /// The lock, colour and recalculation run even during loading; only the dirty flag and the
    /// title update are skipped then.
    /// </summary>
    private void chkAutomaticWeight_CheckedChanged(object sender, EventArgs e)
    {
        nudBuildingWeight.Enabled = !chkAutomaticWeight.Checked;
        nudBuildingWeight.BackColor = chkAutomaticWeight.Checked
            ? Color.FromArgb(235, 238, 241)
            : SystemColors.Window;
        if (chkAutomaticWeight.Checked) CalculateAutomaticBuildingWeight();
        pnlBuildingMap.Invalidate();
        if (_loading) return;
        _dirty = true;
        UpdateWindowTitle();
    }

    /// <summary>
    /// The per-floor factor starts at 2.70 for one floor and drops by a fixed step per extra floor,
    /// fixed at 1.75 from 30 floors up. A foundation term of 2.5 × footprint × thickness is then
    /// added. Example: 11 floors, footprint 100, thickness 1 gives factor ≈ 2.3724 and weight ≈
    /// 2609.66 + 250 = 2859.66.
    /// </summary>
    private void CalculateAutomaticBuildingWeight()
    {
        int floors = Math.Max(1, decimal.ToInt32(nudFloorCount.Value));
        decimal balk = floors >= 30 ? 1.75m : 2.70m - (floors - 1) * 0.0327586206896551724137931034m;
        decimal weight = (balk * nudFootprint.Value * floors)
            + (2.5m * nudFootprint.Value * nudFoundationThickness.Value);
        SetNumeric(nudBuildingWeight, decimal.Round(weight, 2));
    }

    /// <summary>
    /// Tekil, Sürekli and Dairesel Tekil are the types for which q₀ cannot be derived from weight
    /// over area and must be typed in.
    /// </summary>
    private bool FoundationRequiresManualGrossPressure()
    {
        string type = OrtakDil.Geri(cmbFoundationType.Text).Trim();
        return type == "Tekil" || type == "Sürekli" || type == "Dairesel Tekil";
    }

    /// <summary>
    /// For required types the manual checkbox is forced on and disabled; for the others the user
    /// keeps control. The project flag mirrors the checkbox whenever Settlement exists, and the
    /// pressure box is editable only in manual mode.
    /// </summary>
    private void UpdateSettlementPressureModeForFoundationType()
    {
        bool required = FoundationRequiresManualGrossPressure();
        if (required) chkManualSettlementPressure.Checked = true;
        if (_project?.Settlement != null)
            _project.Settlement.UseManualGrossPressure = chkManualSettlementPressure.Checked;

        chkManualSettlementPressure.Enabled = !required;
        nudSettlementPressure.Enabled = required || chkManualSettlementPressure.Checked;
        nudSettlementPressure.BackColor = nudSettlementPressure.Enabled
            ? SystemColors.Window
            : Color.FromArgb(230, 235, 240);
        chkManualSettlementPressure.Text = required ? "q₀ kullanıcı girişi zorunlu" : "q₀ manuel gir";
    }

    /// <summary>
    /// Returns 0 until the controls exist. Manual types return the typed pressure, floored at 0;
    /// the others return weight divided by foundation area, rounded to 4 places. For example,
    /// 2859.66 over 9 m² gives 317.74.
    /// </summary>
    private decimal CalculateAutomaticGrossPressure()
    {
        if (!YapiTemelGirdileriHazir()) return 0m;
        if (FoundationRequiresManualGrossPressure())
            return Math.Max(0m, nudSettlementPressure.Value);
        var geometry = GetFoundationGeometry();
        return geometry.Area <= 0 ? 0m : decimal.Round(nudBuildingWeight.Value / geometry.Area, 4);
    }

    /// <summary>
    /// Shared Paint handler. The building panel gets the foundation workspace; any other panel gets
    /// a fixed outline whose points are fractions of the panel size, so it rescales on resize.
    /// </summary>
    private void pnlMap_Paint(object sender, PaintEventArgs e)
    {
        Panel panel = (Panel)sender;
        if (ReferenceEquals(sender, pnlBuildingMap))
        {
            DrawBuildingFoundationWorkspace(panel, e.Graphics);
            return;
        }

        e.Graphics.Clear(Color.FromArgb(190, 220, 236));
        using var land = new SolidBrush(Color.FromArgb(194, 210, 157));
        using var border = new Pen(Color.FromArgb(100, 120, 90), 2);
        Point[] points =
        {
            new((int)(panel.Width * 0.12), (int)(panel.Height * 0.42)),
            new((int)(panel.Width * 0.30), (int)(panel.Height * 0.34)),
            new((int)(panel.Width * 0.48), (int)(panel.Height * 0.40)),
            new((int)(panel.Width * 0.68), (int)(panel.Height * 0.35)),
            new((int)(panel.Width * 0.87), (int)(panel.Height * 0.50)),
            new((int)(panel.Width * 0.72), (int)(panel.Height * 0.61)),
            new((int)(panel.Width * 0.47), (int)(panel.Height * 0.58)),
            new((int)(panel.Width * 0.26), (int)(panel.Height * 0.65))
        };
        if (points.Length > 2)
        {
            e.Graphics.FillPolygon(land, points);
            e.Graphics.DrawPolygon(border, points);
        }
        using var font = new Font(SekmeYaziAilesi, 16, FontStyle.Bold);
        e.Graphics.DrawString(OrtakDil.Metin("TÜRKİYE"),
            font,
            Brushes.DimGray,
            panel.Width * 0.46f,
            panel.Height * 0.48f);
    }

    /// <summary>
    /// Schematic only. At most 12 storeys and 6 basements are drawn, and the numbers are clamped so
    /// the sketch fits any panel size; it reads controls directly rather than the project.
    /// </summary>
    private void DrawBuildingFoundationWorkspace(Panel panel, Graphics graphics)
    {
        graphics.Clear(Color.FromArgb(235, 243, 248));
        int groundY = (int)(panel.Height * 0.62);
        using var soilBrush = new SolidBrush(Color.FromArgb(205, 184, 143));
        graphics.FillRectangle(soilBrush, 0, groundY, panel.Width, panel.Height - groundY);
        using var groundPen = new Pen(Color.FromArgb(108, 90, 62), 3);
        graphics.DrawLine(groundPen, 0, groundY, panel.Width, groundY);

        int floors = Math.Max(1, decimal.ToInt32(nudFloorCount.Value));
        int basement = Math.Max(0, decimal.ToInt32(nudBasement.Value));
        int visibleFloors = Math.Min(12, floors);
        int visibleBasement = Math.Min(6, basement);
        // Storey height is the space above ground divided by at least 4 and clamped to 24–48 px.
        // With groundY 372 and 5 storeys, 272 / 5 = 54, which is clamped to 48.
        int floorHeight = Math.Clamp((Math.Max(180, groundY - 100)) / Math.Max(4, visibleFloors), 24, 48);
        int buildingHeight = floorHeight * visibleFloors;
        int basementFloorHeight = Math.Clamp((panel.Height - groundY - 90) / Math.Max(2, visibleBasement), 24, 42);
        int basementHeight = basementFloorHeight * visibleBasement;
        int buildingWidth = Math.Min(360, Math.Max(230, panel.Width / 4));
        int left = (int)(panel.Width * 0.60) - buildingWidth / 2;
        int top = groundY - buildingHeight;

        using var floorBrush = new SolidBrush(Color.FromArgb(215, 224, 232));
        using var basementBrush = new SolidBrush(Color.FromArgb(190, 203, 214));
        using var building = new Pen(Color.FromArgb(52, 73, 94), 3);
        graphics.FillRectangle(floorBrush, left, top, buildingWidth, buildingHeight);
        graphics.DrawRectangle(building, left, top, buildingWidth, buildingHeight);
        using var label = new Font(SekmeYaziAilesi, 9, FontStyle.Bold);
        for (int i = 0; i < visibleFloors; i++)
        {
            int y = groundY - (i + 1) * floorHeight;
            if (i < visibleFloors - 1)
                graphics.DrawLine(Pens.SlateGray, left, y, left + buildingWidth, y);
            // The ground storey is labelled Z. When floors exceed the 12 drawn, the top drawn
            // storey shows the real top index instead, e.g. 20 floors gives "… / 19".
            string tag = i == 0 ? "Z" : floors > visibleFloors && i == visibleFloors - 1 ? $"… / {floors - 1}" : i.ToString(CultureInfo.CurrentCulture);
            int textY = groundY - (i + 1) * floorHeight + floorHeight / 2 - 9;
            graphics.DrawString(OrtakDil.Metin(tag), label, Brushes.DarkSlateGray, left + 12, textY);
        }
        // The step is a quarter of the width (at least 57 px, since width is at least 230), which
        // draws three vertical lines at ¼, ½ and ¾.
        for (int x = left + buildingWidth / 4; x < left + buildingWidth; x += buildingWidth / 4)
            graphics.DrawLine(Pens.LightSlateGray, x, top, x, groundY);

        if (visibleBasement > 0)
        {
            graphics.FillRectangle(basementBrush, left, groundY, buildingWidth, basementHeight);
            graphics.DrawRectangle(building, left, groundY, buildingWidth, basementHeight);
            for (int i = 0; i < visibleBasement; i++)
            {
                int y = groundY + i * basementFloorHeight;
                if (i > 0)
                    graphics.DrawLine(Pens.SlateGray, left, y, left + buildingWidth, y);
                graphics.DrawString(OrtakDil.Metin($"B{i + 1}"), label, Brushes.DarkSlateGray, left + 12, y + basementFloorHeight / 2 - 9);
            }
        }

        int footprintWidth = (int)(buildingWidth * 1.25);
        int footprintLeft = left + buildingWidth / 2 - footprintWidth / 2;
        int footingTop = groundY + basementHeight;
        // Thickness is capped at 1.5 m and scaled to 44 px, with an 18 px minimum. For example,
        // 0.75 m gives 22 px and 0.3 m gives 18 px.
        int footingHeight = Math.Max(18, (int)(Math.Min(1.5m, nudFoundationThickness.Value) / 1.5m * 44m));
        using var footingBrush = new SolidBrush(Color.FromArgb(120, 130, 140));
        graphics.FillRectangle(footingBrush, footprintLeft, footingTop, footprintWidth, footingHeight);
        graphics.DrawRectangle(Pens.DimGray, footprintLeft, footingTop, footprintWidth, footingHeight);

        using var title = new Font(SekmeYaziAilesi, 15, FontStyle.Bold);
        using var text = new Font("Segoe UI", 10);
        using var dark = new SolidBrush(Color.FromArgb(31, 55, 79));
        graphics.DrawString(OrtakDil.Metin("YAPI & TEMEL ÖN MODELİ"), title, dark, 28, 24);
        var lines =
            $"Temel tipi: {OrtakDil.Geri(cmbFoundationType.Text)}\n" +
            $"Plan: {nudShortSide.Value:0.##} × {nudLongSide.Value:0.##} m\n" +
            $"Kat dizilimi: B{basement} + {OrtakDil.Sec("Z", "G")} + {Math.Max(0, floors - 1)}\n" +
            $"Temel altı: {nudFoundationDepth.Value:0.##} m\n" +
            $"Yapı ağırlığı: {nudBuildingWeight.Value:0.##} t\n" +
            $"qort / qmax: {nudAveragePressure.Value:0.##} / {nudMaximumPressure.Value:0.##} t/m²";
        graphics.DrawString(OrtakDil.Metin(lines), text, Brushes.DarkSlateGray, 30, 70);
        graphics.DrawString(
            OrtakDil.Metin("Şematik gösterim — rapor çizimleri analiz sonuçlarıyla üretilecektir"), Font,
            Brushes.DimGray, 30, panel.Height - 38);
    }


    /// <summary>
    /// Draws the borehole log with layer values growing downward from the top edge at y = 55. Each
    /// layer is coloured through the lithology catalogue, falling back to GetSoilColor, and the
    /// selected layer is outlined in red.
    /// </summary>
    private void pnlSoilProfile_Paint(object sender, PaintEventArgs e)
    {
        e.Graphics.Clear(Color.White);
        if (_currentBorehole == null || _currentBorehole.Layers.Count == 0)
        {
            using var hintFont = new Font("Segoe UI", 11, FontStyle.Italic);
            e.Graphics.DrawString(
                OrtakDil.Metin("Tabaka Gir düğmesiyle tabaka eklediğinizde\ndüşey sondaj logu burada oluşacaktır."),
                hintFont,
                Brushes.Gray,
                45,
                70);
            return;
        }

        // The smallest top value maps to y = 55, and range is at least 1 to avoid dividing by
        // zero. For example, top 0, bottom 20 and a 400 px height put a layer boundary at 5 at y =
        // 155.
        var layers = _currentBorehole.Layers.OrderBy(layer => layer.TopElevation).ToList();
        decimal topElevation = layers.Min(layer => layer.TopElevation);
        decimal bottomElevation = layers.Max(layer => layer.BottomElevation);
        decimal range = Math.Max(1m, bottomElevation - topElevation);
        int top = 55;
        int availableHeight = Math.Max(120, pnlSoilProfile.ClientSize.Height - 78);
        int left = 72;
        int width = Math.Max(120, pnlSoilProfile.ClientSize.Width - 105);
        using var tickPen = new Pen(Color.FromArgb(86, 101, 115), 1.4f);

        using var groundPen = new Pen(Color.FromArgb(70, 90, 55), 3);

        e.Graphics.DrawLine(tickPen, 48, top, 48, top + availableHeight);
        e.Graphics.DrawLine(groundPen, left - 8, top, left + width + 8, top);
        e.Graphics.DrawString(OrtakDil.Metin("Zemin yüzeyi"), Font, Brushes.DimGray, left, top - 19);

        for (int index = 0; index < layers.Count; index++)
        {
            var layer = layers[index];
            int layerTop = top + (int)(((layer.TopElevation - topElevation) / range) * availableHeight);
            int layerBottom = top + (int)(((layer.BottomElevation - topElevation) / range) * availableHeight);
            var rect = new Rectangle(left, layerTop, width, Math.Max(3, layerBottom - layerTop));
            // The lookup falls back from id to lithology name, then description, then the
            // soil-code default.
            var lithologyEntry = LithologyCatalog.Find(layer.LithologyId)
                ?? LithologyCatalog.FindByName(layer.LithologyName)
                ?? LithologyCatalog.FindByName(layer.Description)
                ?? LithologyCatalog.DefaultForSoilCode(layer.SoilCode);
            using var brush = LithologyCatalog.CreateBrush(lithologyEntry, _project.Settings.LayerVisualMode,
                GetSoilColor(layer.SoilCode, index));
            e.Graphics.FillRectangle(brush, rect);
            using var pen = new Pen(layer == _selectedLayer ? Color.FromArgb(231, 76, 60) : Color.FromArgb(80, 92, 102),
                layer == _selectedLayer ? 3 : 1);
            e.Graphics.DrawRectangle(pen, rect);
            using var bold = new Font(Font.FontFamily, Math.Max(10, Font.Size + 1), FontStyle.Bold);
            string displayCode = GetLayerDisplayCode(layer);
            e.Graphics.DrawString(
                OrtakDil.Metin(displayCode),
                bold,
                Brushes.Black,
                rect.Left + 9,
                rect.Top + 7);

            e.Graphics.DrawLine(tickPen, 42, layerTop, 54, layerTop);
            e.Graphics.DrawString(OrtakDil.Metin($"{layer.TopElevation:0.00}"), Font, Brushes.DimGray, 2, layerTop - 8);

            // Only the last layer labels its bottom, so shared boundaries are not labelled twice.
            if (index == layers.Count - 1)
            {
                e.Graphics.DrawLine(tickPen, 42, layerBottom, 54, layerBottom);
                e.Graphics.DrawString(OrtakDil.Metin($"{layer.BottomElevation:0.00}"), Font, Brushes.DimGray, 2, layerBottom - 8);
            }
        }

        // The groundwater line is drawn only when it is enabled and lies within the logged range.
        if (!chkNoGwl.Checked && nudGwl.Value >= topElevation && nudGwl.Value <= bottomElevation)
        {
            int gwlY = top + (int)(((nudGwl.Value - topElevation) / range) * availableHeight);
            using var water = new Pen(Color.FromArgb(30, 144, 255), 2) { DashStyle = DashStyle.Dash };
            e.Graphics.DrawLine(water, left - 10, gwlY, left + width + 10, gwlY);
            e.Graphics.DrawString(OrtakDil.Metin($"YASS {nudGwl.Value:0.00} m"), Font, Brushes.DodgerBlue, left + 5, gwlY - 20);
        }
    }

    /// <summary>
    /// Inverts the paint mapping to find the clicked layer, then selects its grid row, loads its
    /// parameters, repaints and invokes btnEditLayerTop_Click. The constants 55 and 78 must stay
    /// equal to those in pnlSoilProfile_Paint.
    /// </summary>
    private void pnlSoilProfile_MouseDoubleClick(object? sender, MouseEventArgs e)
    {
        if (_currentBorehole == null || _currentBorehole.Layers.Count == 0 || e.Y < 55) return;

        var layers = _currentBorehole.Layers.OrderBy(layer => layer.TopElevation).ToList();
        decimal topElevation = layers.Min(layer => layer.TopElevation);
        decimal bottomElevation = layers.Max(layer => layer.BottomElevation);
        decimal range = Math.Max(1m, bottomElevation - topElevation);
        int availableHeight = Math.Max(120, pnlSoilProfile.ClientSize.Height - 78);
        if (e.Y > 55 + availableHeight) return;

        // With top 0, range 20 and height 400, a click at y = 155 gives depth 5.
        decimal depth = topElevation + ((decimal)(e.Y - 55) / availableHeight) * range;

        // Intervals are half-open (top ≤ d < bottom). The fallback catches a click exactly on the
        // bottom boundary of the deepest layer.
        SoilLayer? layer = layers.FirstOrDefault(item => depth >= item.TopElevation && depth < item.BottomElevation)
                        ?? layers.LastOrDefault(item => depth == item.BottomElevation);

        if (layer == null) return;
        foreach (DataGridViewRow row in dgvLayerSummary.Rows)
        {
            // Rows are matched by reference to the bound layer object, so a copy of the layer
            // would never match.
            if (row.DataBoundItem == layer)
            {
                dgvLayerSummary.ClearSelection();
                row.Selected = true;
                dgvLayerSummary.CurrentCell = row.Cells[0];
                break;
            }
        }
        _selectedLayer = layer;
        LoadSelectedLayerParameters(layer);
        pnlSoilProfile.Invalidate();
        btnEditLayerTop_Click(sender, EventArgs.Empty);
    }

    /// <summary>
    /// Non-rock codes (no "Kaya") show the soil code itself. Rock layers prefer their own lithology
    /// code, then the catalogue entry's code, and finally the soil code.
    /// </summary>
    private static string GetLayerDisplayCode(SoilLayer layer)
    {
        if (!layer.SoilCode.Contains("Kaya", StringComparison.OrdinalIgnoreCase))
            return layer.SoilCode;
        if (!string.IsNullOrWhiteSpace(layer.LithologyCode))
            return layer.LithologyCode;
        return (LithologyCatalog.Find(layer.LithologyId)
            ?? LithologyCatalog.FindByName(layer.LithologyName)
            ?? LithologyCatalog.FindByName(layer.Description))?.Code
            ?? layer.SoilCode;
    }

    /// <summary>
    /// The order of checks decides ties: prefix rules run before the "KAYA" test, so a code
    /// starting with G, S, M or O never reaches it.
    /// </summary>
    private static Color GetSoilColor(string code, int index)
    {
        string upper = code.Trim().ToUpperInvariant();
        if (upper.StartsWith("G")) return Color.FromArgb(219, 183, 132);
        if (upper.StartsWith("S")) return Color.FromArgb(239, 219, 126);
        if (upper is "CL" or "CH") return Color.FromArgb(165, 192, 219);
        if (upper.StartsWith("M")) return Color.FromArgb(177, 213, 178);
        if (upper.StartsWith("O") || upper == "PT") return Color.FromArgb(156, 128, 104);
        if (upper.Contains("KAYA")) return Color.FromArgb(174, 180, 186);
        Color[] palette =
        {
            Color.PaleGreen,
            Color.SandyBrown,
            Color.Thistle,
            Color.LightSteelBlue
        };
        // Unmatched codes cycle a four-colour palette by layer index, so index 5 gives palette[1],
        // SandyBrown.
        return palette[index % palette.Length];
    }
}
