/*
 * Shows the hydrostatic uplift check for one project's foundation and basement. On load and on
 * each borehole change, SyncProjectValues fills the read-only geometry, depth and groundwater
 * fields from the project. It then marks the form eligible only when there is at least one
 * basement and the soil at foundation depth is a consolidatable clay. The calculate button
 * computes a short-term case, with water up to the foundation depth, and a long-term case, with
 * the current groundwater level. Each case compares the stabilizing pressure with the water
 * pressure, and the results fill two grids and two status labels. The button then replaces the
 * project's stored HydrostaticUplift result and sets HasChanges.
 */
using System;
using System.Globalization;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BrireVio.Models;
using QuadeLin.Ortak;

namespace BrireVio
{
    /// <summary>
    /// Hidrostatik kaldırma kontrolü. Koşullar sağlanıyorsa hesap düğme ile çalışır;
    /// kullanıcı bodrum kat sayısına bağlı olarak yalnız bodrum yüklerini yeniden
    /// belirleyebilir. Sonuçlar ikiye bölünmüş tabloda gösterilir.
    /// </summary>
    public partial class HydrostaticUpliftForm : Form
    {
        /// <summary>
        /// The form reads all inputs from this shared project object and writes the calculation
        /// result back into its HydrostaticUplift property.
        /// </summary>
        private readonly ProjectData _project;
        /// <summary>
        /// A caller-supplied borehole name; LoadProjectValues gives it precedence over the borehole
        /// stored with an earlier result.
        /// </summary>
        private string _initialBoreholeName;
        /// <summary>
        /// Set to true only after a calculation writes a new result; nothing in the form resets it.
        /// </summary>
        public bool HasChanges { get; private set; }

        /// <summary>
        /// InitializeComponent must run before LoadProjectValues, because loading fills the combo
        /// box and numeric controls it creates.
        /// </summary>
        public HydrostaticUpliftForm(ProjectData project, string? selectedBoreholeName = null)
        {
            _project = project;
            _initialBoreholeName = selectedBoreholeName;
            InitializeComponent();
            PencereSabitleme.Uygula(this);
            LoadProjectValues();
        }

        /// <summary>
        /// Picks the borehole in order: the caller's name, then the stored result's borehole, then
        /// the first borehole. If the chosen name is not in the list, the first item is selected,
        /// or none when the list is empty.
        /// </summary>
        private void LoadProjectValues()
        {
            cmbBorehole.Items.Clear();
            cmbBorehole.Items.AddRange(_project.Boreholes.Select(b => b.Name).Cast<object>().ToArray());
            var preferred = _initialBoreholeName ?? _project.HydrostaticUplift.BoreholeName
                            ?? _project.Boreholes.FirstOrDefault()?.Name;
            var index = string.IsNullOrWhiteSpace(preferred) ? -1 : cmbBorehole.Items.IndexOf(preferred);
            cmbBorehole.SelectedIndex = index >= 0 ? index : (cmbBorehole.Items.Count > 0 ? 0 : -1);
            // Setting SelectedIndex raises SelectedIndexChanged only when the index actually
            // changes, so this explicit call also covers an empty list that stays at -1.
            SyncProjectValues();
        }

        /// <summary>
        /// Matches names case-insensitively, using the combo text when no item is selected. It
        /// returns null when nothing matches; with duplicate names the first borehole wins.
        /// </summary>
        private BoreholeData? CurrentBorehole()
            => _project.Boreholes.FirstOrDefault(b => b.Name.Equals(cmbBorehole.SelectedItem?.ToString() ?? cmbBorehole.Text, StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// Raft types use the building's plan sides, with L raised to at least B. For example,
        /// ShortSide 12 and LongSide 10 give (12, 12, 144). The 0.01 floor keeps the area positive.
        /// </summary>
        private (decimal b, decimal l, decimal area) GetFoundationGeometry()
        {
            var building = _project.Building;
            var type = (building.FoundationType ?? string.Empty).Trim();
            if (type == "Radye" || type == "Kazıklı Radye")
            {
                var b = Math.Max(0.01m, building.ShortSide);
                var l = Math.Max(b, building.LongSide);
                return (b, l, b * l);
            }
            if (type == "Dairesel Tekil")
            {
                var diameter = Math.Max(0.01m, building.CircularFoundationDiameter);
                // Circle area πD²/4; for example, D = 2 m gives about 3.1416 m².
                var area = 3.14159265m * diameter * diameter / 4m;
                // Replaces the circle with a square of equal area, so B·L still equals the area; D
                // = 2 m gives a side of about 1.7725 m.
                var side = (decimal)Math.Sqrt((double)Math.Max(0.000001m, area));
                return (side, side, area);
            }
            // Other foundation types use the foundation's own sides when they are positive and
            // otherwise fall back to the building's sides.
            var foundationShort = Math.Max(0.01m, building.FoundationShortSide > 0 ? building.FoundationShortSide : building.ShortSide);
            var foundationLong = Math.Max(foundationShort, building.FoundationLongSide > 0 ? building.FoundationLongSide : building.LongSide);
            return (foundationShort, foundationLong, foundationShort * foundationLong);
        }

        /// <summary>
        /// Treats elevations as depths and picks the layer with Top ≤ Df &lt; Bottom. The 0.0001
        /// offset means that with layers 0–3 and 3–8 and Df = 3, the 3–8 layer is chosen. If no
        /// layer contains Df, the layer whose top is nearest to Df is used.
        /// </summary>
        private SoilLayer? FoundationSoil(BoreholeData borehole)
        {
            // A null borehole or one with no layers gives no soil, which makes the form
            // ineligible.
            if (borehole == null || borehole.Layers.Count == 0) return null;
            var dfElevation = Math.Max(0m, _project.Building.FoundationDepth);
            return borehole.Layers.OrderBy(l => l.TopElevation)
                .FirstOrDefault(l => l.TopElevation <= dfElevation + 0.0001m && l.BottomElevation > dfElevation + 0.0001m)
                ?? borehole.Layers.OrderBy(l => Math.Abs(l.TopElevation - dfElevation)).FirstOrDefault();
        }

        // Yeraltı suyu yoksa kaldırma kontrolü yapılmaz.
        private bool SuYokMu(BoreholeData? borehole)
            => YeraltiSuyu.Durum(_project, borehole).Bulunamadi;

        private decimal SuDerinligi(BoreholeData? borehole)
            => YeraltiSuyu.Durum(_project, borehole).DerinlikM;

        /// <summary>
        /// Wall, slab and storey values come from the stored result only when it was calculated and
        /// the value is positive, otherwise from the project settings.
        /// </summary>
        private void SyncProjectValues()
        {
            var (b, l, area) = GetFoundationGeometry();
            SetValue(nudB, b);
            SetValue(nudL, l);
            SetValue(nudArea, area);
            SetValue(nudDf, Math.Max(0m, _project.Building.FoundationDepth));
            SetValue(nudFoundationThickness, Math.Max(0m, _project.Building.FoundationThickness));
            var borehole = CurrentBorehole();
            var soYok = SuYokMu(borehole);
            var suDerinligi = SuDerinligi(borehole);
            // With no groundwater, the YASS field shows 0 instead of a depth.
            SetValue(nudGwl, soYok ? 0m : suDerinligi);
            SetValue(nudBasementCount, Math.Max(0, _project.Building.BasementCount));
            var r = _project.HydrostaticUplift;
            var wall = r.Calculated && r.WallThickness > 0 ? r.WallThickness : _project.Settings.BasementWallThickness;
            var slab = r.Calculated && r.SlabThickness > 0 ? r.SlabThickness : _project.Settings.BasementSlabThickness;
            var height = r.Calculated && r.BasementStoreyHeight > 0 ? r.BasementStoreyHeight : _project.Settings.BasementStoreyHeight;
            // Values are stored in metres but shown in centimetres; 0.25 m displays as 25, floored
            // at the control's 5 cm minimum.
            SetValue(nudWallThicknessCm, Math.Max(5m, wall * 100m));
            SetValue(nudSlabThicknessCm, Math.Max(5m, slab * 100m));
            SetValue(nudBasementStoreyHeight, Math.Max(1.5m, height));
            SetValue(nudGuvenlikSayisi, KaldirmaKurali.GecerliGs(r.GuvenlikSayisi));
            lblBasement.Text = $"Bodrum kat adedi: {_project.Building.BasementCount}";
            var foundationSoil = FoundationSoil(borehole);
            lblFoundationSoil.Text = foundationSoil == null ? "Temel altı zemin: tanımlı değil" : "Temel altı zemin: " + foundationSoil.SoilCode + " — " + foundationSoil.Description;
            // Eligibility requires both a basement and a clay soil code under the foundation. When
            // the form is ineligible, the grids are cleared, but the stored project result is left
            // as it was.
            var eligible = _project.Building.BasementCount > 0 && foundationSoil != null && SoilLayerRules.IsConsolidatableClay(foundationSoil.SoilCode);
            lblEligibility.Text = eligible
                ? "Hidrostatik kaldırma kontrolü aktif — bodrum mevcut ve temel altı kil sınıfında."
                : "Hidrostatik kaldırma kontrolü pasif — bodrum ve geçirimsiz kil koşulları birlikte sağlanmıyor.";
            lblEligibility.ForeColor = eligible ? Color.FromArgb(20, 105, 60) : Color.FromArgb(150, 70, 20);
            btnCalculate.Enabled = eligible;
            if (!eligible)
            {
                dgvShort.Rows.Clear();
                dgvLong.Rows.Clear();
                lblShortStatus.Text = "Koşullar sağlanmıyor";
                lblLongStatus.Text = "Koşullar sağlanmıyor";
                lblShortStatus.ForeColor = Color.DimGray;
                lblLongStatus.ForeColor = Color.DimGray;
            }
        }

        private void cmbBorehole_SelectedIndexChanged(object sender, EventArgs e)
        {
            SyncProjectValues();
        }

        /// <summary>
        /// Repeats the eligibility test and returns silently if it fails, so nothing is written to
        /// the project in that case.
        /// </summary>
        private void btnCalculate_Click(object sender, EventArgs e)
        {
            var borehole = CurrentBorehole();
            var soil = FoundationSoil(borehole);
            if (_project.Building.BasementCount <= 0 || soil == null || !SoilLayerRules.IsConsolidatableClay(soil.SoilCode)) return;

            // Geometri/zemin/YASS alanları salt-okunurdur. Bu modülde yalnız
            // perde, tabliye kalınlığı, kat yüksekliği ve güvenlik sayısı girilir.
            var (b, l, area) = GetFoundationGeometry();
            var df = Math.Max(0m, _project.Building.FoundationDepth);
            var foundationThickness = Math.Max(0m, _project.Building.FoundationThickness);
            var gammaC = Math.Max(0.01m, _project.Settings.ConcreteUnitWeight);
            var gammaW = Math.Max(0.01m, _project.Settings.WaterUnitWeight);
            var basementCount = Math.Max(0, _project.Building.BasementCount);
            // Converts the entered centimetres to metres; 25 becomes 0.25.
            var wallThickness = Math.Max(0m, nudWallThicknessCm.Value / 100m);
            var slabThickness = Math.Max(0m, nudSlabThicknessCm.Value / 100m);
            var storeyHeight = Math.Max(0m, nudBasementStoreyHeight.Value);
            // Total wall height is n·h; for example, 2 basements of 3 m give 6 m. One slab is
            // counted per basement.
            var wallHeight = basementCount * storeyHeight;
            var slabCount = basementCount;

            var soYok = SuYokMu(borehole);

            // Kısa dönem: tam su dolu. Stabilizan ağırlık = temel + perdeler + tabliyeler
            var shortFoundationWeight = area * foundationThickness * gammaC;
            var shortWallWeight = KaldirmaKurali.PerdeAgirligi(b, l, wallHeight, wallThickness, gammaC);
            var gs = KaldirmaKurali.GecerliGs(nudGuvenlikSayisi.Value);
            // Bodrum tabliyeleri stabilizan ağırlığa dahildir.
            var shortSlabWeight = area * slabThickness * gammaC * slabCount;
            var shortTotalStabilizing = shortFoundationWeight + shortWallWeight + shortSlabWeight;
            // The area is at least 0.0001 m² from the geometry floors, so the zero guard only
            // protects the division.
            var shortStabilizingPressure = area > 0 ? shortTotalStabilizing / area : 0m;
            // The short-term case assumes water up to ground level, so u = Df·γw; for example, Df
            // 6 m with γw 1 gives 6 t/m².
            var shortWaterPressure = soYok ? 0m : df * gammaW;
            // decimal.MinValue marks that there is no water pressure to divide by. The grids and
            // the stored result show it as 0.
            var shortRatio = shortWaterPressure > 0 ? shortStabilizingPressure / shortWaterPressure : decimal.MinValue;
            var shortStatus = soYok ? "YERALTI SUYU YOK — TAHKİK YAPILMADI" : KaldirmaKurali.KisaDonemYeterli(shortStabilizingPressure, shortWaterPressure, gs) ? "Yeterli" : "Risk var (olumsuz koşulların birlikte oluşması hâlinde)";

            // Uzun dönem: mevcut yeraltı suyu
            var noWater = soYok;
            var gwl = SuDerinligi(borehole);
            // Head is the foundation depth minus the groundwater depth, clamped at 0. For example,
            // Df 6 and a level of 2 give 4 m and u = 4·γw. With water below the foundation the
            // head is 0 and the ratio gets the sentinel value.
            var longHead = noWater ? 0m : Math.Max(0m, df - gwl);
            var longWaterPressure = longHead * gammaW;
            var longBuildingWeight = Math.Max(0m, _project.Building.BuildingWeight);
            // The long-term case uses the whole permanent building weight rather than the basement
            // components summed above.
            var longStabilizingPressure = area > 0 ? longBuildingWeight / area : 0m;
            var longRatio = longWaterPressure > 0 ? longStabilizingPressure / longWaterPressure : decimal.MinValue;
            var longStatus = noWater ? "YERALTI SUYU YOK — TAHKİK YAPILMADI" : KaldirmaKurali.UzunDonemYeterli(longStabilizingPressure, longWaterPressure, gs) ? "Yeterli" : "Risk var (olumsuz koşulların birlikte oluşması hâlinde)";

            // ── Sonuçları tablolara yaz ─────────────────────────────────
            FillShortGrid(
                b, l, area, df, foundationThickness,
                gammaC, gammaW, basementCount, storeyHeight, wallThickness, slabThickness, slabCount, wallHeight,
                shortFoundationWeight, shortWallWeight, shortSlabWeight, shortTotalStabilizing,
                shortStabilizingPressure, shortWaterPressure,
                shortRatio, gs);
            FillLongGrid(
                area, gwl, longHead, gammaW, longBuildingWeight,
                longStabilizingPressure, longWaterPressure, longRatio, noWater, gs);
            // When there is no water, the flag is true, so the "no groundwater" message shows in
            // green. Otherwise the same rule used for the status text is evaluated again.
            SetStatus(lblShortStatus, shortStatus, soYok || KaldirmaKurali.KisaDonemYeterli(shortStabilizingPressure, shortWaterPressure, gs));
            SetStatus(lblLongStatus, longStatus, soYok || KaldirmaKurali.UzunDonemYeterli(longStabilizingPressure, longWaterPressure, gs));

            // Replaces the whole stored result, including the chosen borehole and soil code.
            // KaliciYukCarpani is fixed at 0.90, the same factor the long-term grid applies.
            _project.HydrostaticUplift = new HydrostaticUpliftResult
            {
                Calculated = true,
                SuYok = soYok,
                BoreholeName = borehole?.Name ?? string.Empty,
                FoundationSoilCode = soil.SoilCode,
                Eligible = true,
                FoundationArea = area,
                FoundationDepth = df,
                FoundationThickness = foundationThickness,
                BasementCount = basementCount,
                BasementStoreyHeight = storeyHeight,
                WallThickness = wallThickness,
                SlabThickness = slabThickness,
                SlabCount = slabCount,
                WallHeight = wallHeight,
                ShortFoundationWeight = shortFoundationWeight,
                ShortWallWeight = shortWallWeight,
                ShortSlabWeight = shortSlabWeight,
                ShortTotalStabilizingWeight = shortTotalStabilizing,
                ShortStabilizingPressure = shortStabilizingPressure,
                ShortWaterPressure = shortWaterPressure,
                ShortRatio = shortRatio == decimal.MinValue ? 0m : shortRatio,
                ShortStatus = shortStatus,
                LongWaterHead = longHead,
                LongStabilizingPressure = longStabilizingPressure,
                LongWaterPressure = longWaterPressure,
                LongRatio = longRatio == decimal.MinValue ? 0m : longRatio,
                LongStatus = longStatus,
                GuvenlikSayisi = gs,
                KaliciYukCarpani = 0.90m
            };
            // Tells the caller that the project now holds a new result.
            HasChanges = true;
        }

        // ── Tablo doldurma ──────────────────────────────────────────────

        /// <summary>
        /// Kısa dönem hesabının görünür ara büyüklükleri. Ağırlıklar ton (t),
        /// yayılı basınçlar t/m², yükseklikler m.
        /// </summary>
        private void FillShortGrid(decimal b, decimal l, decimal area, decimal df, decimal tf,
            decimal gammaC, decimal gammaW, int basementCount, decimal storeyHeight,
            decimal wallT, decimal slabT, int slabCount, decimal wallH,
            decimal wf, decimal ww, decimal ws, decimal wt,
            decimal q, decimal u, decimal ratio, decimal gs)
        {
            // Rewrites every row in a fixed order of parameter, value and unit; counts are written
            // as integers, all other values through F.
            dgvShort.Rows.Clear();
            dgvShort.Rows.Add("Bodrum kat adedi", basementCount.ToString(CultureInfo.GetCultureInfo("tr-TR")), "adet");
            AddRow(dgvShort, "Bodrum kat yüksekliği", storeyHeight, "m");
            AddRow(dgvShort, "Toplam perde yüksekliği = n·hkat", wallH, "m");
            AddRow(dgvShort, "Perde kalınlığı", wallT * 100m, "cm");
            AddRow(dgvShort, "Tabliye kalınlığı", slabT * 100m, "cm");
            dgvShort.Rows.Add("Tabliye sayısı", slabCount.ToString(CultureInfo.GetCultureInfo("tr-TR")), "adet");
            AddRow(dgvShort, "Temel ağırlığı = B·L·tf·γc", wf, "t");
            AddRow(dgvShort, "Perde ağırlığı = 2(B+L−2tp)·(n·hkat)·tp·γc", ww, "t");
            AddRow(dgvShort, "Tabliye ağırlığı = n·B·L·tt·γc", ws, "t");
            AddRow(dgvShort, "Toplam stabilizan ağırlık", wt, "t");
            AddRow(dgvShort, "qmin = Wstabilizan/A", q, "t/m²");
            AddRow(dgvShort, "Tam su dolumu: u = Df·γw", u, "t/m²");
            AddRow(dgvShort, "qmin / u", ratio == decimal.MinValue ? 0m : ratio, "—");
            AddRow(dgvShort, "Gerekli: qmin / u ≥ GS", gs, "—");
        }

        // Uzun dönem hesabı yapı yükü oranıyla yapılır: q = Wyapı / A.
        private void FillLongGrid(decimal area, decimal gwl, decimal head, decimal gammaW,
            decimal buildingWeight, decimal q, decimal u, decimal ratio, bool noWater, decimal gs)
        {
            dgvLong.Rows.Clear();
            // When there is no water, text replaces the number and the unit cell is left blank.
            dgvLong.Rows.Add("Yeraltı su seviyesi", noWater ? "YASS YOK" : F(gwl), noWater ? "" : "m");
            AddRow(dgvLong, "Temel altındaki su yüksekliği", head, "m");
            AddRow(dgvLong, "Kalıcı yapı ağırlığı", Math.Max(0m, buildingWeight), "t");
            AddRow(dgvLong, "qmin = Wkalıcı/A", q, "t/m²");
            AddRow(dgvLong, "u = hw·γw", u, "t/m²");
            AddRow(dgvLong, "qmin / u", ratio == decimal.MinValue ? 0m : ratio, "—");
            // Applies the permanent-load reduction; for example, a ratio of 1.5 becomes 1.35,
            // which is compared with GS.
            AddRow(dgvLong, "0,90·qmin / u (kalıcı yük azaltılmış)", ratio == decimal.MinValue ? 0m : 0.90m * ratio, "—");
            AddRow(dgvLong, "Gerekli: 0,90·qmin / u ≥ GS", gs, "—");
        }

        private static void AddRow(DataGridView grid, string name, decimal value, string unit)
            => grid.Rows.Add(name, F(value), unit);

        /// <summary>
        /// Writes up to three decimals with the Turkish comma and drops trailing zeros; 2.5 becomes
        /// "2,5" and 1.23456 becomes "1,235".
        /// </summary>
        private static string F(decimal value)
            => value.ToString("0.###", CultureInfo.GetCultureInfo("tr-TR"));

        private static void SetStatus(Label label, string text, bool ok)
        {
            label.Text = text;
            // Green for a satisfied or skipped check, red for risk.
            label.ForeColor = ok ? Color.FromArgb(20, 105, 60) : Color.FromArgb(190, 45, 35);
        }

        /// <summary>
        /// Clamps the value into the control's Minimum..Maximum range; for example, a 300 cm wall
        /// becomes 200 and 0.02 m becomes the 5 cm minimum.
        /// </summary>
        private static void SetValue(NumericEntry control, decimal value)
        {
            control.Value = Math.Max(control.Minimum, Math.Min(control.Maximum, value));
        }
    }
}
