/*
 * Exercises the slope stability core end to end, from drawn or imported geometry through to
 * searches, solvers, reports, exports and the soil nail wizard. Most tests start from Sev, a
 * closed six-vertex section with one soil region. Model turns that state into a SlopeModel and
 * fails the test with the builder's own reason when the result is null. Hizli supplies the fast
 * search quality, which keeps the searches short. Report and export tests write under the temp
 * directory with a fresh GUID in the name, so repeated runs do not collide.
 */
using System.IO.Compression;
using Ortak;
using Renvefen.Core;
using Renvefen.Core.Integration;
using Renvefen.Core.Uygulama;
using Xunit;

namespace BrireVio.Tests;

/// <summary>Şev stabilitesi çekirdeği (Renvefen.Core): kesit, arama, raporlar, aktarımlar, iksa bağlantısı.</summary>
public class RenvefenTests
{
    /// <summary>10 m yüksekliğinde 2:1 şev; dış sınırı kapalı tek bölge.</summary>
    private static WorkspaceState Sev(bool malzemeAta = true)
    {
        // Builds the section by hand: segments are drawn, regions are formed from them, and then a
        // material and a region assignment are added.
        var s = new WorkspaceState();
        // Traced around the outline: left side from (0,−10) to (0,10), crest to (10,10), slope to
        // (30,0), toe to (45,0), right side to (45,−10). The slope drops 10 m over 20 m, which
        // gives the 2:1 ratio.
        var pts = new[] { (0.0, -10.0), (0.0, 10.0), (10.0, 10.0), (30.0, 0.0), (45.0, 0.0), (45.0, -10.0) };
        var segs = new List<DrawingSegment>();
        for (int i = 0; i < pts.Length; i++)
        {
            var a = pts[i];
            // The modulo wraps the last point back to the first, adding (45,−10)→(0,−10) so the
            // outline is closed and can form a region.
            var b = pts[(i + 1) % pts.Length];
            segs.Add(new DrawingSegment(a.Item1, a.Item2, b.Item1, b.Item2));
        }
        // Regions are derived from these segments; Regions[0] below relies on the closed outline
        // producing one.
        s.AddSegments(segs);
        if (malzemeAta)
        {
            s.Materials.Add(new SoilLayer { Number = 1, Name = "Kil", UnitWeight = 19, SaturatedUnitWeight = 20, Cohesion = 10, FrictionAngle = 28, ElasticModulusMpa = 20, PoissonRatio = 0.3 });
            // Assigns the single region as soil with material index 0, the Kil layer just added.
            // Without this step BuildModel returns null, as
            // SectionWithoutRegionOrMaterial_IsReported checks.
            s.AssignRegion(s.Regions[0], RegionKind.Soil, 0);
        }
        return s;
    }

    private static SlopeModel Model(WorkspaceState s)
    {
        var m = s.BuildModel(out string neden);
        // BuildModel reports its failure through null plus neden, so the reason becomes the
        // assertion message.
        Assert.True(m != null, neden);
        return m!;
    }

    private static SearchSettings Hizli() => SearchSettings.ForQuality(SearchQuality.Fast);

    [Fact]
    public void DrawnSection_BuildsRegionProfileWithGroundFromRegions()
    {
        var m = Model(Sev());
        Assert.IsType<RegionProfile>(m.Profile);
        // At x = 5 the ground lies on the crest, so y = 10.
        Assert.Equal(10.0, m.GroundSurface.YAt(5.0), 3);
        // At x = 20 the ground lies halfway along the slope from (10,10) to (30,0): 10 − (20 −
        // 10)/2 = 5.
        Assert.Equal(5.0, m.GroundSurface.YAt(20.0), 3);
        // The point (20, 2) is below the ground at y = 5, so it is in soil 0. The point (20, 8) is
        // above it, in air, so it gives −1.
        Assert.Equal(0, m.Profile.MaterialAt(20.0, 2.0));
        Assert.Equal(-1, m.Profile.MaterialAt(20.0, 8.0));
    }

    [Fact]
    public void SectionWithoutRegionOrMaterial_IsReported()
    {
        var bos = new WorkspaceState();
        Assert.Null(bos.BuildModel(out string neden1));
        var malzemesiz = Sev(malzemeAta: false);
        Assert.Null(malzemesiz.BuildModel(out string neden2));
        Assert.NotNull(neden1);
        Assert.NotNull(neden2);
    }

    [Fact]
    public void DxfImport_WithUnitScale_GivesSameSection()
    {
        var w = new DxfWriter();
        w.AddLayer("ZEMIN", 7);
        var pts = new[] { (0.0, -10.0), (0.0, 10.0), (10.0, 10.0), (30.0, 0.0), (45.0, 0.0), (45.0, -10.0) };
        for (int i = 0; i < pts.Length; i++)
        {
            var a = pts[i]; var b = pts[(i + 1) % pts.Length];
            // Coordinates are written ×1000, as if drawn in millimetres. The 0.001 scale at import
            // must bring them back to metres.
            w.Line("ZEMIN", a.Item1 * 1000, a.Item2 * 1000, b.Item1 * 1000, b.Item2 * 1000);
        }
        // The round trip through Cp1254 bytes checks that the writer's encoded text is readable by
        // the reader.
        var doc = DxfReader.ReadText(DxfWriter.Cp1254String(DxfWriter.Cp1254Bytes(w.Build())));
        Assert.Equal(6, doc.Segments.Count);
        var s = new WorkspaceState();
        s.AddFromDxf(doc.Segments, 0.001, 0, 0);
        Assert.Single(s.Regions);
        // A right edge of 45 confirms the 0.001 scale: 45 000 × 0.001 = 45.
        Assert.Equal(45.0, s.Regions[0].MaxX, 6);
    }

    [Fact]
    public void Search_FindsCriticalSurface_SeismicLowersFactor()
    {
        var st = Sev();
        // The seismic settings are stored in the state before the model is built. The static run
        // serves as the baseline, and the SeismicPlusKv case is expected to come out lower.
        st.Seismic.Enabled = true;
        st.Seismic.Sds = 0.8;
        var m = Model(st);
        var statik = SurfaceSearch.Run(m, AnalysisCase.Static, Hizli());
        Assert.NotNull(statik.Critical);
        double fs = statik.Critical!.FactorOfSafety;
        Assert.InRange(fs, 0.8, 3.0);
        var deprem = SurfaceSearch.Run(m, AnalysisCase.SeismicPlusKv, Hizli());
        Assert.True(deprem.Critical!.FactorOfSafety < fs);
    }

    [Fact]
    public void BondOnlyNail_RaisesFactorOnSameSurface()
    {
        var st = Sev();
        var m = Model(st);
        var kritik = SurfaceSearch.Run(m, AnalysisCase.Static, Hizli()).Critical!;
        // The head at (20, 5) sits on the ground surface, since y = 5 at x = 20 per the first
        // test.
        st.Anchors.Add(new Anchor { Number = 1, Name = "N1", HeadX = 20, HeadY = 5, AngleDeg = 15, PointsLeft = true, BondLength = 15, BondResistancePerMetre = 40 });
        var m2 = Model(st);
        // The surface is the critical one found before the nail was added. Solving on it again
        // isolates the nail's effect from a new search.
        var r = Tbdy2018Solver.Solve(m2, kritik.Surface, AnalysisCase.Static, m2.Settings.KohezyonTerimi);
        Assert.Equal(1, r.ActiveAnchorCount);
        Assert.True(r.FactorOfSafety > kritik.FactorOfSafety + 0.1);
    }

    [Fact]
    public void NestedRegions_NetAreaDeductsDirectChildOnly()
    {
        var kareler = new List<DrawingSegment>();
        // Three nested squares: 30×30 = 900, 20×20 = 400 and 10×10 = 100.
        foreach (var (a, b) in new[] { (0.0, 30.0), (5.0, 25.0), (10.0, 20.0) })
        {
            kareler.Add(new DrawingSegment(a, a, b, a));
            kareler.Add(new DrawingSegment(b, a, b, b));
            kareler.Add(new DrawingSegment(b, b, a, b));
            kareler.Add(new DrawingSegment(a, b, a, a));
        }
        var s = new WorkspaceState();
        s.AddSegments(kareler);
        // The net areas are expected to be 900−400 = 500, 400−100 = 300 and 100. If the innermost
        // square were also deducted from the outer one, the first value would be 400.
        var net = s.Regions.OrderByDescending(r => r.Area).Select(r => s.Graph!.NetAreaOf(r)).ToList();
        Assert.Equal(new[] { 500.0, 300.0, 100.0 }, net);
    }

    [Fact]
    public void CladdingReport_ShowsConcreteStrength()
    {
        var girdi = new RenvefenKaplamaGirdisi { Etkin = true, KalinlikCm = 10, BetonSinifi = "C25/30" };
        var satirlar = RenvefenKaplama.RaporSatirlari(new RenvefenKaplamaSonucu { Girdi = girdi });
        Assert.Contains("f_ck = 25 MPa", satirlar[0]);
    }

    [Fact]
    public void SensitivityOffsets_FollowStep()
    {
        var ayar = new SensitivitySettings { MaximumPercent = 20, StepPercent = 5 };
        // The offsets run from −MaximumPercent to +MaximumPercent by StepPercent, including zero:
        // 9 values for 20 and 5.
        Assert.Equal(new[] { -20.0, -15, -10, -5, 0, 5, 10, 15, 20 }, ayar.Offsets());
    }

    [Fact]
    public void MethodComparison_GleFamilyAgreesOnCriticalSurface()
    {
        var m = Model(Sev());
        var kritik = SurfaceSearch.Run(m, AnalysisCase.Static, Hizli()).Critical!;
        var set = Slicer.Build(m, kritik.Surface);
        var sonuclar = GleSolver.SolveAll(m, set, kritik.Surface, AnalysisCase.Static, new GleSettings())
            .Where(r => r.Converged && double.IsFinite(r.FactorOfSafety)).ToList();
        var bishop = sonuclar.First(r => r.Method == LimitEquilibriumMethod.BishopSimplified).FactorOfSafety;
        var spencer = sonuclar.First(r => r.Method == LimitEquilibriumMethod.Spencer).FactorOfSafety;
        // Bishop and Spencer must agree within ±10% on the same slices.
        Assert.InRange(spencer / bishop, 0.9, 1.1);
    }

    [Fact]
    public void WordReport_IsDocxWithBody()
    {
        var st = Sev();
        var m = Model(st);
        string dir = Path.Combine(Path.GetTempPath(), "renvefen_rapor_" + Guid.NewGuid().ToString("N"));
        var icerik = ReportAssembler.Build(m, Hizli(), dir);
        Assert.NotEmpty(icerik.Cases);
        string yol = Path.Combine(dir, "rapor.docx");
        // ReportAssembler.Build writes into dir, and the docx is then placed in that same
        // directory.
        ReportBuilder.Write(yol, icerik, null);
        using var zip = ZipFile.OpenRead(yol);
        // A docx is a zip archive; the body XML is read from its word/document.xml entry.
        using var r = new StreamReader(zip.GetEntry("word/document.xml")!.Open());
        string xml = r.ReadToEnd();
        Assert.Contains("<w:body>", xml);
        Assert.Contains("<w:tbl>", xml);
    }

    [Fact]
    public void DocxWriter_InsertAtAndCaptions_CountAndOrder()
    {
        var d = new DocxWriter();
        d.Paragraph("kapak");
        // The mark records the position right after "kapak". InsertAt later places content there,
        // ahead of the captions written afterwards.
        int mark = d.Mark();
        d.Caption("Tablo", "birinci", true);
        d.Table(new List<string[]> { new[] { "a", "b" }, new[] { "1", "2" } }, new[] { 50, 50 });
        d.Caption("Tablo", "ikinci", true);
        d.InsertAt(mark, () => d.Paragraph("icindekiler"));
        // The caption count must stay 2 after the insertion.
        Assert.Equal(2, d.CaptionCount("Tablo"));
        string duz = d.PlainText();
        Assert.True(duz.IndexOf("birinci", StringComparison.Ordinal) < duz.IndexOf("ikinci", StringComparison.Ordinal));
        using var zip = new ZipArchive(new MemoryStream(d.ToBytes()));
        using var r = new StreamReader(zip.GetEntry("word/document.xml")!.Open());
        string xml = r.ReadToEnd();
        // In the XML the inserted paragraph must come before the first caption, even though it was
        // written last.
        Assert.True(xml.IndexOf("icindekiler", StringComparison.Ordinal) < xml.IndexOf("birinci", StringComparison.Ordinal));
    }

    [Fact]
    public void SectionDxf_IsCompleteDxfFile()
    {
        var m = Model(Sev());
        string yol = Path.Combine(Path.GetTempPath(), "renvefen_" + Guid.NewGuid().ToString("N") + ".dxf");
        // Turkish letters in the title check that the Cp1254 encoding carries them.
        SectionDxfExport.Write(yol, m, null, null, "Kesit ĞİŞ");
        string metin = DxfWriter.Cp1254String(File.ReadAllBytes(yol));
        Assert.Contains("ENTITIES", metin);
        Assert.Contains("Kesit ĞİŞ", metin);
        // The file must end with the EOF marker and CRLF.
        Assert.EndsWith("EOF\r\n", metin);
        Assert.NotEmpty(DxfReader.ReadText(metin).Segments);
    }

    [Fact]
    public void PlaxisExport_WritesMaterialAndPolygon_BlocksWithoutStiffness()
    {
        var m = Model(Sev());
        var r = PlaxisExport.Build(m, new PlaxisExportOptions());
        Assert.True(r.Produced);
        Assert.Contains("soilmat", r.Script);
        Assert.Contains("setmaterial Polygon_1 Kil", r.Script);
        // With zero stiffness the export is refused: Produced becomes false.
        m.Layers[0].ElasticModulusMpa = 0;
        Assert.False(PlaxisExport.Build(m, new PlaxisExportOptions()).Produced);
    }

    [Fact]
    public void ProjectText_SaveAndReload_KeepsSectionAndMaterials()
    {
        var st = Sev();
        // A line load is added so the round trip covers more than geometry and materials.
        st.LineLoads.Add(new Surcharge { Number = 1, Name = "q", StartX = 2, EndX = 8, Q1 = 10, Q2 = 10, Active = true });
        string json = ProjectStore.SaveToString(st, "deneme");
        var yeni = new WorkspaceState();
        ProjectStore.LoadFromString(json, yeni);
        Assert.Equal(st.Segments.Count, yeni.Segments.Count);
        Assert.Single(yeni.Materials);
        Assert.Single(yeni.LineLoads);
        var m = Model(yeni);
        Assert.Equal(28, m.Layers[0].FrictionAngle);
    }

    [Fact]
    public void ShoringStability_FromWallGeometry_GivesFactorOfSafety()
    {
        // The wall is centred at x = 0 and is 0.6 thick. The ground behind it ends at −0.3, the
        // wall's back face, and the excavation stops at −6, above the toe at −10.
        var istek = new ShoringStabilityRequest
        {
            Geometry = new ShoringGeometrySpec
            {
                WallX = 0, WallThickness = 0.6, WallToeY = -10, ExcavationY = -6,
                GroundBehind = new List<(double X, double Y)> { (-30, 0), (-0.3, 0) },
                ModelLeft = -30, ModelRight = 20, ModelBottom = -25,
            },
            DefaultSoilMaterialIndex = 0,
            Settings = new AnalysisSpec { SearchDensity = "fast" },
        };
        istek.Materials.Add(new MaterialSpec { Name = "Kum", Kind = "Soil", UnitWeight = 19, SaturatedUnitWeight = 20, Cohesion = 5, FrictionAngle = 32, StrengthModel = "MohrCoulomb" });
        var sonuc = ShoringStability.Run(istek);
        // On failure, the message and all diagnostics are shown.
        Assert.True(sonuc.Success, sonuc.Message + " " + string.Join(" | ", sonuc.Diagnostics));
        Assert.True(double.IsFinite(sonuc.FactorOfSafety) && sonuc.FactorOfSafety > 0);
    }

    [Fact]
    public void SoilNailFacing_PunchingAndHeadForceFollowKdyy()
    {
        var g = new KaplamaGirdisi { KalinlikM = 0.15, FckMpa = 25, PlakaKenarM = 0.2 };
        // The mesh is read from the catalogue before the punching values are derived.
        g.HasirUygula(HasirKatalogu.Oku("Q257/257", true));
        g.ZimbalamayiTuret();
        var k = ZeminCivisiTahkik.Kaplama(g, BaslikKuvvetiTanimi.Kdyy(1.5, 1.5), 100, 1.5, 1.5);
        Assert.True(k.Gecerli);
        // KdyyOrani(1.5) = 0.5 + 1/5 = 0.7.
        Assert.Equal(0.5 + 1.0 / 5.0, BaslikKuvvetiTanimi.KdyyOrani(1.5), 9);
        // The head force is 100 × 0.7 = 70 kN. Over the 1.5 × 1.5 spacing, that gives a facing
        // pressure of 70/2.25 ≈ 31.1 kPa.
        Assert.Equal(70.0, k.BaslikKuvvetiKn, 6);
        Assert.Equal(70.0 / (1.5 * 1.5), k.KaplamaBasinciKpa, 6);
        Assert.True(k.ZimbalamaKapasitesiKn > 0);
        // The punching ratio must equal load divided by capacity.
        Assert.Equal(k.ZimbalamaYukuKn / k.ZimbalamaKapasitesiKn, k.ZimbalamaOrani, 9);
        Assert.False(HasirKatalogu.AdCozumle("X12").Gecerli);
        // An unknown name is rejected; for an R-type name, the transverse area is read from the
        // part after the slash.
        Assert.Equal(126, HasirKatalogu.AdCozumle("R257/126").EnineMm2PerM);
    }

    [Fact]
    public void SlidingBlock_YieldCoefficientByBisection()
    {
        // FS(c) = 1.5 − 2c reaches 1 at c = 0.25.
        var kayit = OrtakDeprem.KcAraSabitYuzeyli(c => 1.5 - 2 * c, c => 1.5 - 2 * c, 1e-4, 60, 2.0, 1);
        // Bisection must locate the root c = 0.25 within 1e-3.
        Assert.Equal(0.25, kayit.Kc, 3);
        var sonuc = OrtakDeprem.Degerlendir(1.0, 2.0, c => 1.5 - 2 * c, null, false, 80, 120, 30);
        Assert.True(sonuc.Basarili);
        Assert.Equal(0.4, sonuc.Kmax, 9);
        // The design displacement is at least the larger of the Ambraseys and Jibson estimates.
        Assert.True(sonuc.TasarimMm >= Math.Max(sonuc.AmbraseysMm, sonuc.JibsonMm) - 1e-9);
    }

    [Fact]
    public void SoilNailWizard_BuildRunAndDesign()
    {
        var g = new ZeminCivisiSihirbazGirdisi { Ad = "Duvar", KaziDerinligiM = 6, BoyM = 6, DuvarUzunluguM = 20, Yontem = SolverChoice.WallWedge };
        g.Tabakalar.Add(new SihirbazTabakasi { Ad = "Kum", KalinlikM = 20, GammaKnM3 = 19, GammaDoygunKnM3 = 20, KohezyonKpa = 5,
            SurtunmeAcisiDerece = 32, TauBuKpa = 100, Kaynak = QsKaynagi.Elle, KaynakNotu = "elle", Model = StrengthModel.MohrCoulomb, EoedKpa = 20000 });
        // Kur builds the base model and the wall from the wizard input. Kos runs on them, Hazirla
        // then uses all three, and the drawing and Plaxis outputs come last.
        var kurulan = ZeminCivisiSihirbazi.Kur(g);
        // Any build errors are listed in the assertion message.
        Assert.True(kurulan.Hatalar.Count == 0, string.Join(" | ", kurulan.Hatalar));
        Assert.NotEmpty(kurulan.Duvar.Siralar);
        var kosum = ZeminCivisiKosum.Kos(kurulan.Taban, kurulan.Duvar, AnalysisCase.Static, Hizli(), disStabilite: false);
        Assert.NotEmpty(kosum.Kademeler);
        var cikti = ZeminCivisiTasarim.Hazirla(g, kurulan, kosum, AnalysisCase.Static, Hizli(), gerekliKuvvetHesapla: false);
        Assert.NotNull(cikti.Uls);
        Assert.NotNull(cikti.Kabarma);
        Assert.True(cikti.Metraj != null);
        string pafta = ZeminCivisiPaftasi.Uret(new ZeminCivisiPaftasiGirdi { Girdi = g, Kurulan = kurulan, Kosum = kosum, Cikti = cikti });
        Assert.Contains("ENTITIES", pafta);
        var plaxis = ZeminCivisiPlaxis.Uret(g, kurulan);
        Assert.True(plaxis.Uretildi, string.Join(" | ", plaxis.Engeller));
        Assert.False(string.IsNullOrWhiteSpace(plaxis.Komutlar));
    }

    [Fact]
    public void SoilNailApproach_Category2SensitiveNeighbourTakesG2()
    {
        var g = new ZeminCivisiSihirbazGirdisi { Ad = "Duvar", KaziDerinligiM = 6, BoyM = 6, DuvarUzunluguM = 20, Yontem = SolverChoice.WallWedge,
            Kategori = KaziKategorisi.Kategori2, DeplasmanaHassasYapi = true };
        g.Tabakalar.Add(new SihirbazTabakasi { Ad = "Kum", KalinlikM = 20, GammaKnM3 = 19, GammaDoygunKnM3 = 20, KohezyonKpa = 5,
            SurtunmeAcisiDerece = 32, TauBuKpa = 100, Kaynak = QsKaynagi.Elle, KaynakNotu = "elle", Model = StrengthModel.MohrCoulomb, EoedKpa = 20000 });
        var kurulan = ZeminCivisiSihirbazi.Kur(g);
        var kosum = ZeminCivisiKosum.Kos(kurulan.Taban, kurulan.Duvar, AnalysisCase.Static, Hizli(), disStabilite: false);
        var hassas = ZeminCivisiTasarim.Hazirla(g, kurulan, kosum, AnalysisCase.Static, Hizli(), gerekliKuvvetHesapla: false);
        Assert.Equal(HesapYaklasimi.G2UlsVeGda, hassas.Yaklasim.Yaklasim);
        // Only the built wall's flag is changed, not g. This shows that Hazirla reads the design
        // approach from kurulan.Duvar.
        kurulan.Duvar.DeplasmanaHassasYapi = false;
        var serbest = ZeminCivisiTasarim.Hazirla(g, kurulan, kosum, AnalysisCase.Static, Hizli(), gerekliKuvvetHesapla: false);
        Assert.Equal(HesapYaklasimi.G1StandartUyg, serbest.Yaklasim.Yaklasim);
    }

    [Fact]
    public void SoilNailVerdict_UndeterminedTransferStabilityIsListedUnchecked()
    {
        var uls = new UlsOzeti();
        uls.Satirlar.Add(new UlsSatiri { No = 1, Mod = "Akma", Yeterli = true, Hukum = "VAR" });
        // A null Yeterli marks an undetermined check, which the verdict must list under
        // Edilmeyenler.
        uls.Satirlar.Add(new UlsSatiri { No = 2, Mod = "Geçiş stabilitesi", Yeterli = null, Hukum = "BELİRSİZ" });
        var hukum = ZeminCivisiTablolari.GenelHukum(new ZeminCivisiSihirbazGirdisi(), new ZeminCivisiKosumSonucu(), new ZeminCivisiTasarimCiktisi { Uls = uls });
        Assert.Contains("Geçiş stabilitesi", hukum.Edilmeyenler);
    }

    [Fact]
    public void SoilNailPlaxisImport_DecimalCommaGoesToObjectRow()
    {
        var p = ZeminCivisiTalep.PlaxisOku("Phase_2  Plate_1  45,7");
        // The comma is read as a decimal separator, so 45,7 becomes 45.7 in row 1.
        Assert.Equal(45.7, p.EnBuyuk[1].Nmaks, 9);
    }

    [Fact]
    public void SoilNailBondLibrary_UnverifiedLibraryKeepsRowValue()
    {
        var sira = new CiviSirasi { Kaynak = QsKaynagi.Kutuphane, TauBuKpa = 80 };
        // With the library source, the row's value stays 80 even though the library row's range
        // and the given value differ.
        ZeminCivisiCeperKutuphanesi.Uygula(sira, new CiviCeperSatiri { TauBuMin = 100, TauBuMaks = 200 }, 170);
        Assert.Equal(80, sira.TauBuKpa, 9);
    }

    [Fact]
    public void InputStamp_ChangesWhenMaterialIsEdited()
    {
        var st = Sev();
        string once = RenvefenGirdiDamgasi.Hesapla(st);
        st.Materials[0].Cohesion = 20;
        // The stamp must differ after only the cohesion changes.
        Assert.NotEqual(once, RenvefenGirdiDamgasi.Hesapla(st));
    }

    [Fact]
    public void BackAnalysis_FindsStrengthForTargetFactor()
    {
        var m = Model(Sev());
        var girdi = new GeriAnalizGirdisi
        {
            Model = m, MalzemeIndeksi = 0, Kip = GeriAnalizKipi.GlobalDairesel, Bilinmeyen = GeriAnalizBilinmeyen.Koheziyon,
            Hedefler = new[] { 1.0 }, PhiBas = 20, PhiSon = 30, PhiAdim = 5, CMax = 200, Arama = Hizli(),
        };
        var sonuc = GeriAnalizMotoru.Calistir(girdi);
        var nokta = sonuc.Noktalar.FirstOrDefault(n => n.Ulasildi);
        Assert.True(nokta != null, sonuc.Noktalar.Count + " nokta; " + string.Join(" | ", sonuc.Noktalar.Select(n => n.Hedef + ":" + n.C + "/" + n.Phi + "/" + n.Ulasildi)));
        // A forward run with the found pair must give a factor near the target.
        double fs = GeriAnalizMotoru.IleriGk(girdi, nokta!.C, nokta.Phi, out _);
        Assert.InRange(fs, 0.9, 1.1);
    }

    [Fact]
    public void StagedReport_WritesOneDocumentForSavedStages()
    {
        var st = Sev();
        var asama = new RenvefenAsama { No = 1, Aciklama = "Kazı", ProjeJson = ProjectStore.SaveToString(st, "a1") };
        string dir = Path.Combine(Path.GetTempPath(), "renvefen_kademe_" + Guid.NewGuid().ToString("N"));
        var hatalar = new List<string>();
        var kademeler = KademeliRaporHazirla.Coz(new ReportProjectInfo(), new List<ReportPhoto>(), new[] { asama }, dir, null, hatalar);
        // One saved stage must give exactly one resolved stage; any errors are shown otherwise.
        Assert.True(kademeler.Count == 1, string.Join(" | ", hatalar));
        string yol = Path.Combine(dir, "kademeli.docx");
        ReportBuilder.WriteStaged(yol, kademeler);
        using var zip = ZipFile.OpenRead(yol);
        Assert.NotNull(zip.GetEntry("word/document.xml"));
    }

    [Fact]
    public void Sensitivity_HigherFrictionRaisesFactor()
    {
        var m = Model(Sev());
        var ayar = new SensitivitySettings { MaximumPercent = 20 };
        // The default parameters are cleared so that only friction angle produces a curve, which
        // Assert.Single requires.
        ayar.Parameters.Clear();
        ayar.Parameters.Add(SensitivityParameter.FrictionAngle);
        var r = SensitivityAnalysis.Run(m, Hizli(), ayar);
        var egri = Assert.Single(r.Curves);
        var gecerli = egri.Points.Where(p => p.Valid).OrderBy(p => p.Percent).ToList();
        Assert.True(gecerli.Count >= 2);
        // The point at the highest percent must give a larger factor than the point at the lowest
        // percent.
        Assert.True(gecerli.Last().FactorOfSafety > gecerli.First().FactorOfSafety);
    }
}
