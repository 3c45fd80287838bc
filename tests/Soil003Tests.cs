/*
 * Exercises engineering forms and calculators without the main window. Each test builds a
 * ProjectData, mostly from Proje, creates a form or calls a static calculator, and fires private
 * click handlers by reflection. It then checks the values written back into the project and the
 * text, grids or fields the form holds. The constructor sets the thread culture to invariant and
 * Dispose restores it, so expected strings such as "2.28" use a point as the decimal separator;
 * one test switches to tr-TR on purpose. Private members are reached by name through Tikla, Yaz
 * and Yansima.Alan, and MesajKapatici collects the texts of message boxes where a form reports its
 * checks.
 */
using System.Globalization;
using System.IO.Compression;
using BrireVio.Models;
using Xunit;
using ZeminIyilestirme.Rapor;

namespace BrireVio.Tests;

/// <summary>
/// The program's own engineering outside the main window: the Modules menu forms and the
/// calculators they run, each driven through the project's own code.
/// </summary>
[Collection("Genel")]
public sealed class Soil003Tests : IDisposable
{
    /// <summary>
    /// Captured before the constructor replaces it; xUnit creates a new instance for each test, so
    /// each test restores the culture it started with.
    /// </summary>
    private readonly CultureInfo _eskiKultur = Thread.CurrentThread.CurrentCulture;

    /// <summary>
    /// Invariant culture makes formatted numbers such as "3.05" and "2.28" independent of the
    /// machine's regional settings.
    /// </summary>
    public Soil003Tests() => Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

    /// <summary>
    /// Restores the culture even when the test set its own, as the tr-TR test does.
    /// </summary>
    public void Dispose() => Thread.CurrentThread.CurrentCulture = _eskiKultur;

    /// <summary>A project with one borehole: 0–3 m sand, 3–15 m clay, water at 1.5 m.</summary>
    private static ProjectData Proje()
    {
        // Only Boreholes is assigned a new list; Building, Soil and the other sections are written
        // to as a new ProjectData already provides them.
        var p = new ProjectData { Boreholes = new() };
        // A 10 × 20 m raft, 200 m², founded at 3 m with one basement; BuildingWeight 2000 over
        // that area is the 10 t/m² checked in the uplift test.
        p.Building.FoundationType = "Radye";
        p.Building.ShortSide = 10m;
        p.Building.LongSide = 20m;
        p.Building.FoundationDepth = 3m;
        p.Building.FoundationThickness = 0.8m;
        p.Building.BasementCount = 1;
        p.Building.BuildingWeight = 2000m;
        // Water at 1.5 m lies inside the 0–3 m sand, so the sand above it uses its natural weight
        // and the sand below it its saturated weight.
        p.Soil.GroundWaterLevel = 1.5m;
        p.Soil.NoGroundWater = false;
        // Sds = 1.0 feeds the seismic earth pressure in the basement test, Δp = 0.4·Sds·γ·h.
        p.Soil.Sds = 1.0m;
        var b = new BoreholeData { Name = "SK-1" };
        // Unit weights in t/m³: sand 1.8 dry and 1.9 saturated, clay 1.9 and 2.0; the clay's 1.9
        // is the γ used when Df falls in the clay.
        b.Layers.Add(new SoilLayer { TopElevation = 0m, BottomElevation = 3m, SoilCode = "SM", Description = "Siltli kum", NaturalUnitWeight = 1.8m, SaturatedUnitWeight = 1.9m });
        b.Layers.Add(new SoilLayer { TopElevation = 3m, BottomElevation = 15m, SoilCode = "CL", Description = "Kil", NaturalUnitWeight = 1.9m, SaturatedUnitWeight = 2.0m });
        p.Boreholes.Add(b);
        return p;
    }

    /// <summary>
    /// Invokes a private handler by name with a null sender and EventArgs.Empty, as a click would;
    /// the form is never shown, so the handler runs on its own.
    /// </summary>
    private static void Tikla(object form, string olay) =>
        form.GetType().GetMethod(olay, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!
            .Invoke(form, new object?[] { null, EventArgs.Empty });

    // ── Groundwater: the helper every engineering form reads ─────────────────

    [Fact]
    public void Yeraltisuyu_SondajKendiSuyunuYaDaProjeninkiniVerir_RaporSondajiAdla()
    {
        var p = Proje();
        // SK-2 opts out of the project water and declares none, so its 7 m level is ignored.
        var b2 = new BoreholeData { Name = "SK-2", UseProjectGroundWater = false, NoGroundWater = true, GroundWaterLevel = 7m };
        p.Boreholes.Add(b2);

        // SK-1 follows the project: water present at 1.5 m.
        Assert.Equal((false, 1.5m), YeraltiSuyu.Durum(p, p.Boreholes[0]));
        Assert.True(YeraltiSuyu.Durum(p, b2).Bulunamadi);
        Assert.Null(YeraltiSuyu.Derinlik(p, b2));
        Assert.Equal(1.5m, YeraltiSuyu.Derinlik(p, p.Boreholes[0]));

        // The report borehole is the one named in the report settings, else the first one.
        p.Report.RaporSondajAdi = "sk-2";
        Assert.Same(b2, YeraltiSuyu.RaporSondaji(p));
        // An unknown name falls back to the first borehole, and an empty list gives null.
        p.Report.RaporSondajAdi = "YOK";
        Assert.Same(p.Boreholes[0], YeraltiSuyu.RaporSondaji(p));
        Assert.Null(YeraltiSuyu.RaporSondaji(new ProjectData { Boreholes = new() }));

        // Both sides with water, at 1.5 and 1.52 m, give no warning.
        Assert.Null(YeraltiSuyu.FarkUyarisi(true, 1.5, true, 1.52, "İksa"));
        // Water on one side and none on the other gives a warning even though the first level is
        // unchanged.
        Assert.NotNull(YeraltiSuyu.FarkUyarisi(true, 1.5, false, 0, "İksa"));
        // 1.5 against 3.0 m gives a warning; the last argument is the module name passed along
        // with it.
        Assert.NotNull(YeraltiSuyu.FarkUyarisi(true, 1.5, true, 3.0, "Dayanma"));
    }

    // ── Modules menu: hydrostatic uplift ─────────────────────────────────────

    [Fact]
    public void HidrostatikKaldirma_KisaVeUzunDonemSuBasinciHesaplanirVeProjeyeYazilir()
    {
        var p = Proje();
        using var form = new HydrostaticUpliftForm(p, "SK-1");
        Tikla(form, "btnCalculate_Click");

        // The handler writes into p.HydrostaticUplift, so the project itself holds the result, not
        // only the form.
        var r = p.HydrostaticUplift;
        Assert.True(r.Calculated);
        Assert.True(form.HasChanges);
        // Short term: water up to ground level over Df = 3 m; long term: head Df − 1.5 m.
        Assert.Equal(3m * p.Settings.WaterUnitWeight, r.ShortWaterPressure);
        Assert.Equal(1.5m, r.LongWaterHead);
        // 2000 / (10 × 20) = 10, the building weight spread over the raft area.
        Assert.Equal(p.Building.BuildingWeight / 200m, r.LongStabilizingPressure);
    }

    [Fact]
    public void HidrostatikKaldirma_SuYoksaTahkikYapilmaz()
    {
        var p = Proje();
        // Set on the project's soil; SK-1 follows the project water, so the form sees no water at
        // all.
        p.Soil.NoGroundWater = true;
        using var form = new HydrostaticUpliftForm(p, "SK-1");
        Tikla(form, "btnCalculate_Click");
        Assert.True(p.HydrostaticUplift.SuYok);
        Assert.Equal(0m, p.HydrostaticUplift.ShortWaterPressure);
        // Instead of a check, the long-term status reports the absence of water through the text
        // "YOK".
        Assert.Contains("YOK", p.HydrostaticUplift.LongStatus);
    }

    // ── Modules menu: basement wall pressures ────────────────────────────────

    [Fact]
    public void BodrumBasinci_DepremVeSuBileseniHesaplanir()
    {
        var p = Proje();
        // Df 3.8 with a 0.8 m slab leaves h = 3 m of wall; Df lies in the clay, hence γ = 1.9.
        p.Building.FoundationDepth = 3.8m;
        p.Building.FoundationThickness = 0.8m;
        using var form = new BasementPressureForm(p);
        // The text is read straight after construction without any click, so the form computes
        // when it is built.
        var metin = Yansima.Alan<RichTextBox>(form, "rtbResult").Text;
        // h = Df − foundation thickness = 3 m, γ = 1.9 (the clay layer holding Df), SDS 1 →
        // Δp = 0.4·1.9·3.
        Assert.Contains("Üniform deprem zemin Δp  : 2.28 t/m²", metin);
        // Water at 1.5 m gives dsu = 1.5 m and ΔPsu = 7/12·0.4·1.5².
        Assert.Contains("Perde arkasındaki su dsu : 1.5 m", metin);
        Assert.Contains("ΔPsu : 0.525 t/m", metin);
    }

    [Fact]
    public void BodrumBasinci_YukseklikOndalikliysaTabanSatiriDaYazilir()
    {
        var p = Proje();
        // 3.85 − 0.8 = 3.05 m, which 0.10 m steps do not reach exactly.
        p.Building.FoundationDepth = 3.85m;
        using var form = new BasementPressureForm(p);
        // h = 3.85 − 0.8 = 3.05 m: the rows run every 0.10 m and end at the base.
        var satirlar = Yansima.Alan<DataGridView>(form, "dgvDistribution").Rows;
        // The cell holds text, so the assertion checks the formatting as well as the value.
        Assert.Equal("3.05", satirlar[satirlar.Count - 1].Cells[0].Value);
    }

    // ── Modules menu: effective borehole depth (EngineeringModulesForm, tag "borehole") ──

    [Fact]
    public void EtkinDerinlik_EgriKurulurVeProjeyeYazilir()
    {
        var p = Proje();
        // A gross pressure of 10 is stored in the project before the form opens.
        p.Settlement.GrossPressure = 10m;
        using var form = new EngineeringModulesForm("borehole", p, "SK-1");
        // The check box is cleared and nudDepthQ set to 10 before the calculation runs.
        Yansima.Alan<CheckBox>(form, "chkDepthFromBorehole").Checked = false;
        Yansima.Alan<NumericEntry>(form, "nudDepthQ").Value = 10m;
        Tikla(form, "btnDepthCalculate_Click");

        // The private curve holds (Depth, DeltaStress, LimitStress) triples, one per depth step.
        var egri = Yansima.Alan<List<(decimal Depth, decimal DeltaStress, decimal LimitStress)>>(form, "_depthCurve");
        Assert.NotEmpty(egri);
        // The effective depth written to the project lies below the 3 m foundation depth.
        Assert.True(p.Settlement.EffectiveDepth > p.Building.FoundationDepth);
        // The stress increase falls with depth below the base.
        Assert.True(egri[0].DeltaStress > egri[^1].DeltaStress);
    }

    [Fact]
    public void EtkinDerinlik_HesapcisiKesisimiBulurYaDaBulunamadiDer()
    {
        // Boussinesq under a 10 × 20 m raft with q = 10 t/m² against σ′ = 1·z.
        var bulunan = AnalysisMath.FindEffectiveDepth(10m, 10m, 20m, 200m, "Radye", 2m, z => z, 60m, 0.1m, "Boussinesq");
        Assert.True(bulunan.Found);
        Assert.InRange(bulunan.Depth, 2m, 60m);
        // With a zero comparison stress no crossing is found within 10 m, and the depth reported
        // is that 10 m limit.
        var yok = AnalysisMath.FindEffectiveDepth(10m, 10m, 20m, 200m, "Radye", 2m, z => 0m, 10m, 0.5m, "Boussinesq");
        Assert.False(yok.Found);
        Assert.Equal(10m, yok.Depth);
        // The one-argument overload gives exactly 1 for Boussinesq; the overload with plan size,
        // area and depth stays between 0.5 and 1 for a 10 × 20 m plan at 5 m.
        Assert.Equal(1m, BoussinesqIntensification.GetGrossIntensificationFactor("Boussinesq"));
        Assert.InRange(BoussinesqIntensification.GetGrossIntensificationFactor(10m, 20m, 200m, 5m, "Boussinesq"), 0.5m, 1m);
    }

    // ── Layer editor: consolidation e–log(p) suggestion ──────────────────────

    /// <summary>Oedometer points on e = 1.0 − 0.05·log(p/10) up to 100 kPa, then Cc = 0.40, then unloading with Cr = 0.05.</summary>
    private static List<ConsolidationLaboratoryPoint> Odometre()
    {
        var liste = new List<ConsolidationLaboratoryPoint>();
        // Loading branch: e falls 0.05 per log cycle from 1.0 at 10 kPa to 0.95 at 100 kPa, then
        // 0.40 per cycle, so e(1600) = 0.95 − 0.40·log10(16) ≈ 0.468.
        decimal E(double p) => p <= 100 ? (decimal)(1.0 - 0.05 * Math.Log10(p / 10)) : (decimal)(0.95 - 0.40 * Math.Log10(p / 100));
        foreach (var p in new[] { 10.0, 25, 50, 100, 200, 400, 800, 1600 })
            liste.Add(new ConsolidationLaboratoryPoint { PressureKpa = (decimal)p, VoidRatio = E(p) });
        decimal eSon = E(1600);
        // Unloading to 400 and 100 kPa rises 0.05 per log cycle: e(400) ≈ 0.468 + 0.05·log10(4) ≈
        // 0.498; ten points in all.
        foreach (var p in new[] { 400.0, 100 })
            liste.Add(new ConsolidationLaboratoryPoint { PressureKpa = (decimal)p, VoidRatio = eSon + (decimal)(0.05 * Math.Log10(1600 / p)) });
        return liste;
    }

    [Fact]
    public void Konsolidasyon_OtomatikOneriCcCrVeOnKonsolidasyonuVerir()
    {
        // The third argument false leaves PachecoSilvaPressureKpa at 0; with true, that pressure
        // becomes the preconsolidation pressure.
        var casagrande = AnalysisMath.CalculateConsolidationCurve(Odometre(), 50m, false);
        Assert.True(casagrande.Success, casagrande.Message);
        // The slopes the data were built with, 0.40 and 0.05, must come back within ±0.02 and
        // ±0.005.
        Assert.InRange(casagrande.CompressionIndex, 0.38m, 0.42m);
        Assert.InRange(casagrande.RecompressionIndex, 0.045m, 0.055m);
        // The bend in the data is at 100 kPa; the 60–160 kPa range is what the assertion accepts.
        Assert.InRange(casagrande.PreconsolidationPressureKpa, 60m, 160m);
        Assert.Equal(0m, casagrande.PachecoSilvaPressureKpa);

        var pacheco = AnalysisMath.CalculateConsolidationCurve(Odometre(), 50m, true);
        Assert.True(pacheco.Success, pacheco.Message);
        Assert.Equal(pacheco.PachecoSilvaPressureKpa, pacheco.PreconsolidationPressureKpa);
        Assert.InRange(pacheco.PachecoSilvaPressureKpa, 60m, 160m);
    }

    [Fact]
    public void Konsolidasyon_YetersizVeyaGecersizNoktalarReddedilir()
    {
        // Three points are too few and the result reports failure rather than throwing.
        var az = AnalysisMath.CalculateConsolidationCurve(Odometre().Take(3), 50m, false);
        Assert.False(az.Success);
        var bozuk = Odometre();
        // Point 2 gets zero pressure and zero load; the whole set is then rejected.
        bozuk[2].PressureKpa = 0m;
        bozuk[2].LoadKn = 0m;
        Assert.False(AnalysisMath.CalculateConsolidationCurve(bozuk, 50m, true).Success);
    }

    // ── 2D settlement: Excel surface loads and structural reactions ──────────

    [Fact]
    public void YuzeyYuku_ExceleYazilipGeriOkunur()
    {
        using var kok = new GeciciKullaniciKoku();
        string yol = Path.Combine(kok.Kok, "yuk.xlsx");
        // Three (x, y, pressure) points; the last one is read back below.
        SimpleXlsx.WriteSurfacePoints(yol, new[] { (0m, 0m, 12.5m), (5m, 0m, 10m), (5m, 10m, 7.25m) });
        var noktalar = SimpleXlsx.ReadSurfacePoints(yol);
        Assert.Equal(3, noktalar.Count);
        Assert.Equal(7.25m, noktalar[2].Pressure);
        Assert.Equal(10m, noktalar[2].Y);
    }

    [Fact]
    public void Reaksiyonlar_BirimCevrilirMomentEkseniVeridenTuretilir()
    {
        using var kok = new GeciciKullaniciKoku();
        string yol = Path.Combine(kok.Kok, "reaksiyon.xlsx");
        // A sheet named "Column Forces" with a header row and a units row, forces in kN and
        // moments in kN-m.
        var sayfa = new XlsxSayfa { Ad = "Column Forces" };
        sayfa.Satir("Story", "Column", "Output Case", "Station", "F1", "F2", "F3", "M1", "M2", "M3");
        sayfa.Satir("", "", "", "m", "kN", "kN", "kN", "kN-m", "kN-m", "kN-m");
        // dM2/dx = F3 and dM3/dx = F2 for every element: M2 belongs to Mx.
        foreach (var (el, f2, f3) in new[] { ("C1", 10.0, 20.0), ("C2", 15.0, 5.0), ("C3", 8.0, 12.0) })
        {
            // For each element: F1 = −980.665 kN at station 0 and −960 at 3 m; over the 3 m, M2
            // grows by 3·F3 and M3 by 3·F2, e.g. C1's M2 runs from 100 to 160.
            sayfa.Satir("ZEMİN", el, "G+Q", 0.0, -980.665, f2, f3, 0.0, 100.0, 50.0);
            sayfa.Satir("ZEMİN", el, "G+Q", 3.0, -960.0, f2, f3, 0.0, 100.0 + 3 * f3, 50.0 + 3 * f2);
        }
        File.WriteAllBytes(yol, XlsxYazici.Uret(new[] { sayfa }));

        var tablo = SimpleXlsx.ReadStructuralReactions(yol);
        // 3 elements × 2 stations = 6 rows, so the header and units rows are not counted as data.
        Assert.Equal(6, tablo.Rows.Count);
        Assert.Equal("kN", tablo.ForceUnit);
        Assert.True(tablo.HasM2 && tablo.HasM3);
        // 980.665 kN = 100 tf.
        Assert.Equal(-100m, Math.Round(tablo.Rows[0].F1, 6));
        Assert.Equal("C1", tablo.Rows[0].Element);
        Assert.Equal("ZEMİN", tablo.Rows[0].Floor);

        var eksen = MomentAxisResolver.Resolve(tablo.Rows);
        Assert.True(eksen.Resolved, eksen.Explanation);
        Assert.True(eksen.M2IsMx);
        // With every row's combination renamed to EX, the same data no longer resolves the axis.
        Assert.False(MomentAxisResolver.Resolve(tablo.Rows.Select(r => r with { Combination = "EX" }).ToList()).Resolved);
    }

    [Fact]
    public void ReaksiyonPlani_UzaktakiEtiketBaskaKolonunPoligonunuAlmaz()
    {
        using var kok = new GeciciKullaniciKoku();
        string yol = Path.Combine(kok.Kok, "plan.dxf");
        // Writes a closed LWPOLYLINE as DXF group-code text: layer in code 8, flag 70 = 1, each
        // vertex as a 10/20 pair, numbers formatted invariantly.
        static string Kapali(string katman, params double[] xy) =>
            $"0\nLWPOLYLINE\n8\n{katman}\n70\n1\n" + string.Concat(Enumerable.Range(0, xy.Length / 2)
                .Select(i => FormattableString.Invariant($"10\n{xy[2 * i]}\n20\n{xy[2 * i + 1]}\n")));
        // A TEXT entity on layer YAZI with its insertion point in codes 10/20 and its string in
        // code 1.
        static string Yazi(string metin, double x, double y) =>
            FormattableString.Invariant($"0\nTEXT\n8\nYAZI\n10\n{x}\n20\n{y}\n1\n{metin}\n");
        // S09 comes first in the file and stands 4 m away from the only column, drawn around S01.
        File.WriteAllText(yol, "0\nSECTION\n2\nENTITIES\n"
            + Kapali("RADYE", 0, 0, 10, 0, 10, 10, 0, 10) + Kapali("KOLON", 2, 2, 2.5, 2, 2.5, 2.5, 2, 2.5)
            + Yazi("S09", 6, 6) + Yazi("S01", 2.25, 2.25) + "0\nENDSEC\n0\nEOF\n");

        var plan = StructuralReactionImportTools.ReadPlan(yol);
        // Assert.Single also fails if the distant S09 label creates a second element.
        Assert.Equal("S01", Assert.Single(plan.Elements).Name);
    }

    // ── Liquefaction risk map (LiquefactionSectionForm) ──────────────────────

    [Fact]
    public void SivilasmaHaritasi_SondajlarKesitSirasiylaVeParmakIziyleGosterilir()
    {
        var p = Proje();
        // SK-1 lies 30 m along the section and SK-2 at 0 m, so the columns come out SK-2 first.
        p.Boreholes[0].SectionDistance = 30m;
        p.Boreholes[0].AnalysisResult.Calculated = true;
        // The depths come from the numbers in parentheses: "(4.5 m)" and "(6 m)" give 4.5 and 6.
        p.Boreholes[0].AnalysisResult.LiquefyingSptNames = new() { "SPT-2 (4.5 m)", "SPT-3 (6 m)" };
        p.Boreholes[0].AnalysisResult.LiquefactionPotentialIndex = 7.5m;
        var b2 = new BoreholeData { Name = "SK-2", SectionDistance = 0m };
        b2.Layers.Add(new SoilLayer { TopElevation = 0, BottomElevation = 10, SoilCode = "SP" });
        p.Boreholes.Add(b2);

        using var form = new LiquefactionSectionForm(p);
        Assert.Equal(new[] { "SK-2", "SK-1" }, form.Columns.Select(c => c.Name));
        Assert.Equal(new[] { 4.5m, 6m }, form.Columns[1].LiquefyingDepths);
        // SK-2 has no calculated result, and its column says so.
        Assert.False(form.Columns[0].Calculated);
        // The fingerprint is built from names in project order, SK-1 then SK-2, although the form
        // shows them in section order.
        Assert.Equal(LiquefactionSectionFingerprint.Compute(p, LiquefactionSectionForm.SectionName, new[] { "SK-1", "SK-2" }), form.Fingerprint);
        // A name without a depth in parentheses gives null.
        Assert.Null(LiquefactionSectionForm.SptDerinligi("SPT-1"));
    }

    // ── Site class: Vs profile drawing ───────────────────────────────────────

    [Fact]
    public void VsProfili_KademelerCizilir()
    {
        using var bmp = new Bitmap(400, 300);
        using (var g = Graphics.FromImage(bmp))
        {
            g.Clear(Color.White);
            var kayitlar = new List<VsProfileRecord>
            {
                new() { StartDepth = 0, EndDepth = 5, ShearWaveVelocity = 200 },
                new() { StartDepth = 5, EndDepth = 30, ShearWaveVelocity = 400 },
            };
            // Draws the two-step profile into the full 400 × 300 bitmap; the remaining arguments
            // are passed as given.
            VsProfilCizimi.Ciz(g, new RectangleF(0, 0, 400, 300), kayitlar, 2m, 320m, 1f, "Arial", "Vs");
        }
        // Counts bluish pixels, blue above 150 and red below 120; more than 50 of them means the
        // steps were drawn on the white background.
        int mavi = 0;
        for (int x = 0; x < bmp.Width; x++)
            for (int y = 0; y < bmp.Height; y++)
            {
                var c = bmp.GetPixel(x, y);
                if (c.B > 150 && c.R < 120) mavi++;
            }
        Assert.True(mavi > 50);
    }

    /// <summary>
    /// Sets the Value property of a private control field by reflection, so one helper serves any
    /// control type that has a Value property.
    /// </summary>
    private static void Yaz(object form, string alan, decimal deger)
    {
        var c = form.GetType().GetField(alan, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!.GetValue(form)!;
        c.GetType().GetProperty("Value")!.SetValue(c, deger);
    }

    // ── Modules menu: EngineeringModulesForm tags ────────────────────────────

    [Fact]
    public void ElastikSpektrum_KoseDonemleriVePlatoTbdyBagintisiyla()
    {
        using var form = new EngineeringModulesForm("spectrum", Proje());
        // SDS = Ss·Fs = 1.0 and SD1 = S1·F1 = 0.5, so TB = SD1/SDS = 0.5 s and TA = 0.2·TB = 0.1
        // s; nudSpectrumMaxT ends the curve at 2 s.
        Yaz(form, "nudSs", 1.0m); Yaz(form, "nudFs", 1.0m);
        Yaz(form, "nudS1", 0.5m); Yaz(form, "nudF1", 1.0m);
        Yaz(form, "nudTl", 6m); Yaz(form, "nudSpectrumMaxT", 2m);
        Tikla(form, "btnSpectrumCalculate_Click");

        var spektrum = Yansima.Alan<List<(decimal T, decimal Sae, decimal SaR)>>(form, "_spectrum");
        // TA = 0.1 s, TB = 0.5 s: 0.4·SDS at T = 0, SDS on the plateau, SD1/T beyond TB.
        Assert.Equal(0.4m, spektrum[0].Sae);
        // T = 0.30 s lies on the plateau between 0.1 and 0.5 s; Single requires exactly one point
        // at that period.
        Assert.Equal(1.0m, spektrum.Single(p => p.T == 0.30m).Sae);
        // Beyond TB, SD1/T = 0.5 / 1.0 = 0.5.
        Assert.Equal(0.5m, spektrum.Single(p => p.T == 1.00m).Sae);
        // The reduced spectrum never exceeds the elastic one at any period.
        Assert.All(spektrum, p => Assert.True(p.SaR <= p.Sae));
    }

    [Fact]
    public void GerilmeVeSptProfilleri_SuAltindaBosluksuyuBasinciDusulur()
    {
        var p = Proje();
        // A single SPT at the water level with blows 4, 6 and 7; N sums the last two: 6 + 7 = 13.
        p.Boreholes[0].SptRecords.Add(new SptRecord { Elevation = 1.5m, N0_15 = 4, N15_30 = 6, N30_45 = 7 });
        using var form = new EngineeringModulesForm("profiles", p, "SK-1");
        var gerilme = Yansima.Alan<List<(decimal Depth, decimal Total, decimal Pore, decimal EffectiveVertical)>>(form, "_stressProfile");
        // Single requires exactly one profile row at 3 m, the sand–clay boundary.
        var ucMetre = gerilme.Single(x => x.Depth == 3m);
        // 1.5 m dry sand (1.8) + 1.5 m saturated sand (1.9); water at 1.5 m.
        Assert.Equal(5.55m, ucMetre.Total);
        // Pore pressure (3 − 1.5)·1 = 1.5 t/m², and effective stress 5.55 − 1.5 = 4.05.
        Assert.Equal(1.5m, ucMetre.Pore);
        Assert.Equal(4.05m, ucMetre.EffectiveVertical);
        var spt = Yansima.Alan<List<(decimal Elevation, decimal N, decimal N60, decimal N1, decimal N1F)>>(form, "_sptProfile");
        Assert.Equal(13m, Assert.Single(spt).N);
    }

    [Fact]
    public void KayaHoekBrown_TasimaGucuProjeyeYazilir()
    {
        var p = Proje();
        using var form = new EngineeringModulesForm("rock-hoek", p);
        Yaz(form, "nudSigmaCi", 500m); Yaz(form, "nudMi", 10m); Yaz(form, "nudGsi", 50m);
        Tikla(form, "btnHoekCalculate_Click");
        Assert.Equal("Hoek–Brown", p.RockBearing.Method);
        Assert.True(p.RockBearing.DesignResistance > 0m);
        // The characteristic resistance is never below the design value.
        Assert.True(p.RockBearing.CharacteristicResistance >= p.RockBearing.DesignResistance);
    }

    [Fact]
    public void SptTasimaGucu_BurlandBurbidgeOturmasiyla()
    {
        var p = Proje();
        // A 2 × 2 m single footing at 1.5 m; the sand is deepened to 10 m so all four SPTs lie in
        // it.
        p.Building.FoundationType = "Tekil";
        p.Building.FoundationShortSide = 2m;
        p.Building.FoundationLongSide = 2m;
        p.Building.FoundationDepth = 1.5m;
        p.Boreholes[0].Layers[0].BottomElevation = 10m;
        p.Boreholes[0].Layers[1].TopElevation = 10m;
        foreach (var z in new[] { 1.5m, 3m, 4.5m, 6m })
            p.Boreholes[0].SptRecords.Add(new SptRecord { Elevation = z, N0_15 = 5, N15_30 = 8, N30_45 = 10, N60 = 15m });
        using var form = new EngineeringModulesForm("spt", p, "SK-1");
        // A net pressure of 150 is entered before the calculation.
        Yaz(form, "nudSptQnet", 150m);
        Tikla(form, "btnSptCalculate_Click");
        var metin = Yansima.Alan<RichTextBox>(form, "rtbSptResult").Text;
        Assert.Contains("MEYERHOF–BOWLES", metin);
        Assert.Contains("qa = ", metin);
        Assert.Contains("BURLAND–BURBIDGE", metin);
        var r = p.Boreholes[0].AnalysisResult;
        Assert.True(r.SptBearingQaKpa > 0m);
        Assert.Equal(15m, r.SptSettlementAverageN60);
        Assert.True(r.SptSettlementIc > 0m);
    }

    [Fact]
    public void SptTasimaGucu_SptYoksaHesapYapilmaz()
    {
        var p = Proje();
        // With SPT marked as not performed, the form writes a notice instead of a result.
        p.Boreholes[0].SptNotPerformed = true;
        using var form = new EngineeringModulesForm("spt", p, "SK-1");
        Tikla(form, "btnSptCalculate_Click");
        Assert.Contains("SPT yapılmadı", Yansima.Alan<RichTextBox>(form, "rtbSptResult").Text);
    }

    // ── Modules menu: LPI, Vs liquefaction, Eurocode 7 rock bearing ──────────

    [Fact]
    public void Lpi_IwasakiToplamiSondajaYazilir()
    {
        var p = Proje();
        // Each segment passes a name, top, bottom, mid depth, soil code, F value, two flags and
        // texts; only the first has F above zero and both flags true.
        var segmentler = new List<LpiInputSegment>
        {
            new("SPT-1", 2m, 4m, 3m, "SM", 0.5m, true, true, "Sıvılaşma var", ""),
            new("SPT-2", 4m, 6m, 5m, "SM", 1.5m, true, true, "Sıvılaşma yok", ""),
            new("SPT-3", 6m, 8m, 7m, "CL", 0.2m, false, false, "Kil", ""),
        };
        using var form = new LpiForm(p, "SK-1", segmentler);
        // Only the first segment counts: F = 0.5 over 2–4 m with w = 10 − 0.5z gives 0.5·17 = 8.5.
        Assert.InRange(p.Boreholes[0].AnalysisResult.LiquefactionPotentialIndex, 8.4m, 8.6m);
        // The stored class equals ClassifyLpi of the stored index.
        Assert.Equal(AnalysisMath.ClassifyLpi(p.Boreholes[0].AnalysisResult.LiquefactionPotentialIndex), p.Boreholes[0].AnalysisResult.LiquefactionPotentialClass);
        // HasChanges is true without any click, so the form computes and writes on construction.
        Assert.True(form.HasChanges);
    }

    /// <summary>
    /// One 12 m clean sand layer with 3 % fines, Mw 7.5 and one Vs record over the full 12 m, so vs
    /// is the only input that varies between calls.
    /// </summary>
    private static ProjectData KumluProje(decimal vs)
    {
        var p = Proje();
        p.Boreholes[0].Layers.Clear();
        p.Boreholes[0].Layers.Add(new SoilLayer { TopElevation = 0m, BottomElevation = 12m, SoilCode = "SP", FineContent = 3m, NaturalUnitWeight = 1.8m, SaturatedUnitWeight = 1.95m });
        p.Soil.Mw = 7.5m;
        p.Soil.VsProfile.Add(new VsProfileRecord { StartDepth = 0m, EndDepth = 12m, ShearWaveVelocity = vs });
        return p;
    }

    [Fact]
    public void VsSivilasma_DusukVsRiskVerirYuksekVsVermez()
    {
        var zayif = KumluProje(130m);
        // Opening the form is enough; it computes and marks changes in its constructor.
        using (var form = new VsLiquefactionForm(zayif, "SK-1")) Assert.True(form.HasChanges);
        var r = zayif.Boreholes[0].AnalysisResult;
        Assert.True(r.VsLiquefactionCalculated);
        Assert.True(r.VsLiquefactionExists);
        // The minimum factor of safety is positive and at most 1.1.
        Assert.InRange(r.VsLiquefactionMinimumFs, 0.0001m, 1.1m);

        // Above the critical Vs1 the sand is too dense to liquefy.
        var siki = KumluProje(320m);
        // Building and disposing the form is enough to write the result.
        using (new VsLiquefactionForm(siki, "SK-1")) { }
        Assert.True(siki.Boreholes[0].AnalysisResult.VsLiquefactionCalculated);
        Assert.False(siki.Boreholes[0].AnalysisResult.VsLiquefactionExists);
    }

    [Fact]
    public void VsSivilasma_NoktaliPiTurkceKulturdeOndalikOkunur()
    {
        var p = KumluProje(130m);
        // PI is stored as text with a point as decimal separator.
        p.Boreholes[0].Layers[0].PlasticityIndex = "8.5";
        // tr-TR uses a comma as decimal separator; Dispose puts back the culture the test started
        // with.
        Thread.CurrentThread.CurrentCulture = new CultureInfo("tr-TR");
        using (new VsLiquefactionForm(p, "SK-1")) { }
        // PI 8.5 stays below 12, so the loose sand is still assessed.
        Assert.True(p.Boreholes[0].AnalysisResult.VsLiquefactionExists);
    }

    [Fact]
    public void SikisabilirKalinlik_BosluktanSonrakiDerinSonTabakaOrtalamayaGirmez()
    {
        var tabakalar = new[]
        {
            new SoilLayer { TopElevation = 0m, BottomElevation = 4m, ElasticModulus = 10m, PoissonRatio = 0.3m },
            new SoilLayer { TopElevation = 5.5m, BottomElevation = 8m, ElasticModulus = 20m, PoissonRatio = 0.4m },
        };
        // H = 5 m ends in the gap above the last layer, so only the 4 m at E = 10 MPa count.
        var r = SikisabilirKalinlik.AgirlikliOrtalama(tabakalar, 0m, 5m);
        Assert.True(r.Hesaplandi);
        // The 5.5–8 m layer lies wholly below H = 5 m, so E and ν are those of the first layer
        // alone.
        Assert.Equal(10m, r.E);
        Assert.Equal(0.3m, r.Nu);
    }

    [Fact]
    public void Eurocode7Kaya_AnnexGSonucuKaydedilir()
    {
        var p = Proje();
        using var form = new EurocodeRockBearingForm(p);
        // HasChanges is false until the calculation runs.
        Assert.False(form.HasChanges);
        Tikla(form, "btnCalculate_Click");
        Assert.Equal("Eurocode 7 Annex G", p.RockBearing.Method);
        Assert.True(p.RockBearing.Ec7FinalResistanceMpa > 0m);
        // For the Annex G result the design and characteristic resistances are written equal.
        Assert.Equal(p.RockBearing.DesignResistance, p.RockBearing.CharacteristicResistance);
        Assert.True(form.HasChanges);
    }

    // ── Modules menu: 2D settlement under the raft ───────────────────────────

    [Fact]
    public void IkiBoyutluOturma_RadyeAltindaOturmaYuzeyiHesaplanir()
    {
        var p = Proje();
        // Df 2 m, and both layers get E = 1500 and ν = 0.3.
        p.Building.FoundationDepth = 2m;
        foreach (var l in p.Boreholes[0].Layers) { l.ElasticModulus = 1500m; l.PoissonRatio = 0.3m; }
        // MesajKapatici collects message box texts; an empty list after the run means no warning
        // was shown.
        using var mesaj = new MesajKapatici();
        using var form = new TwoDSettlementForm(p, "SK-1");
        Tikla(form, "btnCalculate_Click");
        Assert.Empty(mesaj.Metinler);
        Assert.True(form.HasChanges);
        var r = p.TwoDSettlement;
        Assert.True(r.Calculated);
        Assert.NotEmpty(r.Points);
        Assert.True(r.MaximumTotalSettlementCm > 0m);
        Assert.True(r.MaximumTotalSettlementCm >= r.MinimumTotalSettlementCm);
    }

    [Fact]
    public void IkiBoyutluOturma_TabakasizSondajKendiDenetimiyleReddedilir()
    {
        var p = Proje();
        // With no layers, the form's own check refuses the run and leaves Calculated false.
        p.Boreholes[0].Layers.Clear();
        using var mesaj = new MesajKapatici();
        using var form = new TwoDSettlementForm(p, "SK-1");
        Tikla(form, "btnCalculate_Click");
        Assert.False(p.TwoDSettlement.Calculated);
        Assert.Contains(mesaj.Metinler, m => m.Contains("zemin tabakası bulunmuyor"));
    }

    // ── Layer editor: consolidation data form, Vs profile, layer split ───────

    [Fact]
    public void KonsolidasyonFormu_OneriPachecoSilvaIleHesaplanir()
    {
        var katman = new SoilLayer { SoilCode = "CL", TopElevation = 3m, BottomElevation = 9m };
        katman.ConsolidationLaboratoryPoints.AddRange(Odometre());
        using var mesaj = new MesajKapatici();
        // A clay layer from 3 to 9 m carrying the oedometer points, with 50 passed as the second
        // argument.
        using var form = new ConsolidationDataForm(katman, 50m);
        // The form's grid handlers post through BeginInvoke, which needs a window handle.
        _ = form.Handle;
        // The run shows a message containing "ÖNERİDİR", collected by MesajKapatici.
        Tikla(form, "btnCalculateCcCr_Click");
        var sonuc = Yansima.Alan<AnalysisMath.ConsolidationCurveCalculation?>(form, "_curveCalculation");
        Assert.NotNull(sonuc);
        Assert.True(sonuc!.Success, sonuc.Message);
        Assert.True(sonuc.PachecoSilvaPressureKpa > 0m);
        Assert.Contains(mesaj.Metinler, m => m.Contains("ÖNERİDİR"));
        // Mono's DataGridView clears its rows while disposing; the form's deferred renumbering
        // is switched off first, as it is while the form loads.
        form.GetType().GetField("_loading", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!.SetValue(form, true);
    }

    [Fact]
    public void Vs30_TemelAltindaki30MetredenHesaplanir()
    {
        var kayitlar = new[]
        {
            new VsProfileRecord { StartDepth = 0m, EndDepth = 12m, ShearWaveVelocity = 200m },
            new VsProfileRecord { StartDepth = 12m, EndDepth = 40m, ShearWaveVelocity = 400m },
        };
        // Df = 2 m: 10 m at 200 m/s and 20 m at 400 m/s → 30 / (0.05 + 0.05) = 300 m/s.
        using var form = new VsProfileForm(2m, kayitlar);
        Assert.Equal(300m, form.Vs30);
        // With no records Vs30 is 0 rather than an error.
        using var bos = new VsProfileForm(2m, Array.Empty<VsProfileRecord>());
        Assert.Equal(0m, bos.Vs30);
    }

    [Fact]
    public void TabakaBolme_OnerilenDerinlikEnAzKalinligaSinirlanir()
    {
        // The suggested 5 m lies beyond the 2.00–2.50 m layer; the result, 2.30, is top + 0.30.
        using (var form = new LayerSplitForm(2.00m, 2.50m, 0.30m, 5m, "CL", "Kil")) Assert.Equal(2.30m, form.SplitDepth);
        // 4.456 is rounded to two decimals: 4.46.
        using (var form = new LayerSplitForm(0m, 10m, 0.10m, 4.456m, "SM", "")) Assert.Equal(4.46m, form.SplitDepth);
        // −3 gives 0.10, the top plus the 0.10 minimum.
        using (var form = new LayerSplitForm(0m, 10m, 0.10m, -3m, "SM", "")) Assert.Equal(0.10m, form.SplitDepth);
    }

    [Fact]
    public void KayaUcsVeNoktaYukleme_RqdKatsayisiVeGuvenlikSayisiyla()
    {
        var p = Proje();
        using (var form = new EngineeringModulesForm("rock-ucs", p))
        {
            // UCS 300, RQD 95, safety 3; the form is disposed before the project values are
            // checked.
            Yaz(form, "nudUcs", 300m); Yaz(form, "nudUcsRqd", 95m); Yaz(form, "nudUcsSafety", 3m);
            Tikla(form, "btnRockSimpleCalculate_Click");
        }
        // q_lab = 300 kgf/cm² = 3000 t/m², RQD 95 → 0.85, Gs 3.
        Assert.Equal("Tek eksenli basınç + RQD", p.RockBearing.Method);
        // 3000 × RockQualityFactor(95) as the characteristic value, and that divided by the safety
        // 3 as the design value.
        Assert.Equal(3000m * AnalysisMath.RockQualityFactor(95m), p.RockBearing.CharacteristicResistance);
        Assert.Equal(p.RockBearing.CharacteristicResistance / 3m, p.RockBearing.DesignResistance);

        using (var form = new EngineeringModulesForm("rock-point", p))
        {
            Yaz(form, "nudPointIs50", 10m); Yaz(form, "nudPointKp", 24m);
            Tikla(form, "btnRockSimpleCalculate_Click");
        }
        Assert.Equal("Nokta yükleme + RQD", p.RockBearing.Method);
        // The point-load run sets its own flag and leaves the UCS flag set.
        Assert.True(p.RockBearing.PointHesaplandi && p.RockBearing.UcsHesaplandi);
    }

    // ── Boreholes on the foundation plan: influence map ──────────────────────

    [Fact]
    public void SondajEtkiHaritasi_TemelAlaniSondajlaraPaylastirilir()
    {
        var p = Proje();
        // SK-1 at (−2, −5) and SK-2 at (2, 5) have plan coordinates; SK-3 has none.
        p.Boreholes[0].PlanCoordinateSet = true;
        p.Boreholes[0].PlanX = -2m; p.Boreholes[0].PlanY = -5m;
        p.Boreholes.Add(new BoreholeData { Name = "SK-2", PlanCoordinateSet = true, PlanX = 2m, PlanY = 5m });
        p.Boreholes.Add(new BoreholeData { Name = "SK-3" });

        var sonuc = SondajAtamasi.Coz(p);
        Assert.True(sonuc.Basarili, sonuc.Mesaj);
        // Only the two placed boreholes get cells.
        Assert.Equal(2, sonuc.Hucreler.Count);
        // The cells together cover the 10 × 20 = 200 m² raft.
        Assert.Equal(200.0, sonuc.Hucreler.Sum(h => h.Alan), 3);
        // The unplaced SK-3 is named in a note.
        Assert.Contains(sonuc.Notlar, n => n.Contains("SK-3"));

        using var form = new SondajHaritasiForm(p);
        // The table holds one row per cell, two in all.
        Assert.Equal(2, Yansima.Alan<DataGridView>(form, "dgvTablo").Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow));
    }

    // ── Photos placed inside report sections (SerbestFotografForm → BolumIciFotograf) ──

    private static void Girdi(ZipArchive zip, string ad, string icerik)
    {
        // Creates the entry and writes the text; disposing the writer closes the entry stream.
        using var w = new StreamWriter(zip.CreateEntry(ad).Open());
        w.Write(icerik);
    }

    /// <summary>A report with sections 5 / 5.3 / 5.3.1 / 6, numbered in the heading text.</summary>
    private static void RaporYaz(string yol)
    {
        // The WordprocessingML main namespace, bound to the w prefix in each part.
        const string W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        // A paragraph with one text run, carrying a pStyle only when stil is not empty.
        string P(string stil, string metin) => stil.Length == 0
            ? $"<w:p><w:r><w:t>{metin}</w:t></w:r></w:p>"
            : $"<w:p><w:pPr><w:pStyle w:val=\"{stil}\"/></w:pPr><w:r><w:t>{metin}</w:t></w:r></w:p>";
        using var zip = ZipFile.Open(yol, ZipArchiveMode.Create);
        Girdi(zip, "[Content_Types].xml", "<?xml version=\"1.0\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"xml\" ContentType=\"application/xml\"/></Types>");
        Girdi(zip, "word/_rels/document.xml.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"x\" Target=\"styles.xml\"/></Relationships>");
        // Style ids Baslik1–3 carry the names heading 1–3, so their levels come from the style
        // names rather than the ids.
        Girdi(zip, "word/styles.xml", $"<w:styles xmlns:w=\"{W}\">" +
            $"<w:style w:styleId=\"Baslik1\"><w:name w:val=\"heading 1\"/></w:style>" +
            $"<w:style w:styleId=\"Baslik2\"><w:name w:val=\"heading 2\"/></w:style>" +
            $"<w:style w:styleId=\"Baslik3\"><w:name w:val=\"heading 3\"/></w:style></w:styles>");
        // Body order: 5, 5.3 with text, 5.3.1 with text, then 6 with text.
        Girdi(zip, "word/document.xml", $"<w:document xmlns:w=\"{W}\"><w:body>" +
            P("Baslik1", "5 Arazi Deneyleri") + P("Baslik2", "5.3 SPT Deney") + P("", "SPT metni") +
            P("Baslik3", "5.3.1 Ayrinti") + P("", "Ayrinti metni") + P("Baslik1", "6 Sonuc") + P("", "Son") +
            "</w:body></w:document>");
    }

    [Fact]
    public void BolumIciFotograf_BolumunAltBasliklarindanSonraYerlesir()
    {
        using var kok = new GeciciKullaniciKoku();
        string yol = Path.Combine(kok.Kok, "rapor.docx");
        RaporYaz(yol);
        // A blank 40 × 30 bitmap saved as PNG bytes serves as the photo.
        byte[] png;
        using (var bmp = new Bitmap(40, 30))
        using (var ms = new MemoryStream())
        {
            bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            png = ms.ToArray();
        }

        // Each tuple gives a section title, a caption, an empty field and the image; section 7.1
        // does not exist in the report.
        var sonuc = BolumIciFotograf.Ekle(yol, new[]
        {
            ("5.3 — SPT Deney", "Kuyu başı", "", png),
            ("7.1 — Olmayan", "X", "", png),
        });
        // Only the 5.3 photo is added, and the message names the missing 7.1.
        Assert.Equal(1, sonuc.Eklenen);
        Assert.Contains("7.1", sonuc.Mesaj);

        using var zip = ZipFile.OpenRead(yol);
        string govde;
        using (var r = new StreamReader(zip.GetEntry("word/document.xml")!.Open())) govde = r.ReadToEnd();
        // The photo closes section 5.3, after its subsection 5.3.1 and before heading 6.
        int foto = govde.IndexOf("Foto 5.3-1: Kuyu başı", StringComparison.Ordinal);
        Assert.True(foto > govde.IndexOf("Ayrinti metni", StringComparison.Ordinal));
        Assert.True(foto < govde.IndexOf("6 Sonuc", StringComparison.Ordinal));
        // The image is stored under word/media with a name starting sahafoto1.
        Assert.Contains(zip.Entries, e => e.FullName.StartsWith("word/media/sahafoto1", StringComparison.Ordinal));
    }

    // ── Layers: add through the layer editor, with its own elevation check ───

    [Fact]
    public void TabakaEditoru_YeniTabakaEklenirTersKotReddedilir()
    {
        using var mesaj = new MesajKapatici();
        // The editor starts with only the 0–3 m sand layer.
        using var form = new LayerEditorForm(Proje().Boreholes[0].Layers.Take(1));
        // A new 3–7 m layer is appended after the existing one.
        Yaz(form, "nudTop", 3m); Yaz(form, "nudBottom", 7m);
        Tikla(form, "btnAdd_Click");
        Assert.Equal(2, form.Layers.Count);
        Assert.Equal(7m, form.Layers[^1].BottomElevation);
        Assert.Equal(3m, form.Layers[^1].TopElevation);

        // Top 9 and bottom 8 are refused, and the layer count stays at 2.
        Yaz(form, "nudTop", 9m); Yaz(form, "nudBottom", 8m);
        Tikla(form, "btnAdd_Click");
        Assert.Equal(2, form.Layers.Count);
        Assert.Contains(mesaj.Metinler, m => m.Contains("Bitiş kotu başlangıç kotundan büyük olmalıdır"));
    }

    [Fact]
    public void Presiyometre_MenardTasimaGucuVeOturmasiProfileVeProjeyeYazilir()
    {
        var p = Proje();
        var profil = new PressuremeterProfile { Name = "PT-1", BoreholeName = "SK-1" };
        // Five test points from 1.5 to 7.5 m, each with Pl = Pln + 2.
        foreach (var (z, em, pln) in new[] { (1.5m, 40m, 6m), (3m, 60m, 8m), (4.5m, 80m, 10m), (6m, 90m, 12m), (7.5m, 100m, 14m) })
            profil.TestPoints.Add(new PressuremeterTestPoint { Name = $"PMT-{z}", Depth = z, Em = em, Pln = pln, Pl = pln + 2m });
        p.Pressuremeter.Profiles.Add(profil);
        p.Pressuremeter.SelectedProfileName = "PT-1";
        using var form = new EngineeringModulesForm("pressuremeter", p, "SK-1");
        Tikla(form, "btnPressuremeterCalculate_Click");
        Assert.True(p.Pressuremeter.DesignResistance > 0m);
        Assert.True(p.Pressuremeter.UltimateResistance > p.Pressuremeter.DesignResistance);
        // The design resistance is also written to the selected profile.
        Assert.Equal(p.Pressuremeter.DesignResistance, p.Pressuremeter.Profiles.Single().DesignResistance);
        Assert.Contains("MENARD", Yansima.Alan<RichTextBox>(form, "rtbPmResult").Text);
    }

    [Fact]
    public void YukYuzeyiEditoru_IcBolgeVeUniformYukUygulanirAzNoktaReddedilir()
    {
        // A 10 × 6 m rectangular plan.
        var plan = FoundationGeometryTools.Rectangle(10m, 6m);
        using var mesaj = new MesajKapatici();
        // No load points and a pressure of 12, so the editor starts with at least three points at
        // 12.
        using (var form = new FoundationLoadEditorForm(plan, Array.Empty<TwoDSurfaceLoadPoint>(), 12m))
        {
            int ilk = form.ResultPoints.Count;
            Assert.True(ilk >= 3);
            Assert.All(form.ResultPoints, n => Assert.Equal(12m, n.Pressure));
            // The inner-region button adds points, each inside the plan or within a squared
            // distance of 1e-6 of its edge.
            Tikla(form, "_btnInner_Click");
            Assert.True(form.ResultPoints.Count > ilk);
            Assert.All(form.ResultPoints, n => Assert.True(FoundationGeometryTools.PointInPolygon(n.X, n.Y, plan) || FoundationGeometryTools.PolygonDistanceSquared(n.X, n.Y, plan) < 1e-6m));
            // A uniform value of 8 then applied overwrites every point's pressure.
            Yaz(form, "_uniformValue", 8m);
            Tikla(form, "_btnUniform_Click");
            Assert.All(form.ResultPoints, n => Assert.Equal(8m, n.Pressure));
            Tikla(form, "_btnOk_Click");
            Assert.Equal(DialogResult.OK, form.DialogResult);
        }
        // Two reference points are too few; OK is refused with a message about needing at least 3.
        using (var az = new FoundationLoadEditorForm(plan, new[] { new TwoDSurfaceLoadPoint { X = 0, Y = 0, Pressure = 5 }, new TwoDSurfaceLoadPoint { X = 1, Y = 0, Pressure = 5 } }, 5m))
        {
            Tikla(az, "_btnOk_Click");
            Assert.NotEqual(DialogResult.OK, az.DialogResult);
            Assert.Contains(mesaj.Metinler, m => m.Contains("En az 3 referans"));
        }
    }

    // ── Borehole on the foundation plan (SondajYerlesimFormu) ────────────────

    [Fact]
    public void SondajYerlesimi_TiklananNoktaPlanKoordinatiOlur()
    {
        var plan = FoundationGeometryTools.Rectangle(10m, 10m);
        var diger = new[] { new SondajYerlesimFormu.SondajNokta("SK-2", -4m, -4m, true) };
        // The borehole is placed on a 10 × 10 m plan with one other borehole, SK-2, at (−4, −4);
        // Sonuc stays null until a left click.
        using var form = new SondajYerlesimFormu(plan, diger, -1, 0m, 0m, false);
        Assert.Null(form.Sonuc);
        // The private Ekran method maps plan point (2, 3) to screen; the click goes to the rounded
        // pixel, so the result comes back within ±0.1 m.
        var ekran = (PointF)form.GetType().GetMethod("Ekran", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!
            .Invoke(form, new object[] { 2m, 3m })!;
        void Tik(MouseButtons dugme) => form.GetType().GetMethod("Tikla", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!
            .Invoke(form, new object?[] { null, new MouseEventArgs(dugme, 1, (int)Math.Round(ekran.X), (int)Math.Round(ekran.Y), 0) });

        // A right click leaves Sonuc null.
        Tik(MouseButtons.Right);
        Assert.Null(form.Sonuc);
        Tik(MouseButtons.Left);
        var (x, y) = form.Sonuc!.Value;
        Assert.InRange(x, 1.9m, 2.1m);
        Assert.InRange(y, 2.9m, 3.1m);
    }

    // ── Layer editor: lithology catalogue ────────────────────────────────────

    [Fact]
    public void LitolojiKatalogu_ZeminKodunaGoreVarsayilanVeKayaSuzgeci()
    {
        // The default entry for soil code SM is the one with Id "p01_09".
        var kum = LithologyCatalog.DefaultForSoilCode("SM");
        Assert.NotNull(kum);
        Assert.Equal("p01_09", kum!.Id);
        using (var form = new LithologyCatalogForm(kum.Id))
        {
            // The entry passed in is preselected; Seç returns it.
            Tikla(form, "btnSelect_Click");
            Assert.Equal(kum.Id, form.SelectedEntry?.Id);
        }
        // With rockOnly set, every listed entry's group contains "Kayaç".
        using var kaya = new LithologyCatalogForm(rockOnly: true);
        var liste = Yansima.Alan<ListBox>(kaya, "lstEntries").Items.Cast<LithologyEntry>().ToList();
        Assert.NotEmpty(liste);
        Assert.All(liste, e => Assert.Contains("Kayaç", e.Group));
    }
}
