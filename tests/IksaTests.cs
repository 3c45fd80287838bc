/*
 * Tests the excavation support module's services directly, with no window involved. Each test
 * builds its own project through Proje, which is a 6 m excavation behind a 12 m wall, and adds
 * anchors where it needs them. It then calls one calculation or export service and checks counts,
 * depths, signs or text in the result rather than full values. Tests that write files use a
 * uniquely named temporary path and delete it in a finally block, so nothing carries over between
 * tests.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Iksa.Core.Domain;
using Iksa.Core.Services;
using Iksa.Core.Services.ConcreteDesign;
using Iksa.Core.Services.Drawing;
using Iksa.Core.Services.Reporting;
using Renvefen.Core.Integration;
using Xunit;

namespace BrireVio.Tests;

/// <summary>Jobs of the excavation support module, through the module's own code.</summary>
public class IksaTests
{
    /// <summary>
    /// Several tests assert 6.0 as the excavation depth that an engine reports, so changing this
    /// height means changing those expected values too.
    /// </summary>
    private static ProjectModel Proje(WallType tip = WallType.BoredPile)
    {
        var proje = ProjectModel.CreateDefault(tip);
        proje.ActiveSection.Excavation.Height = 6.0;
        proje.ActiveSection.Wall.Height = 12.0;
        return proje;
    }

    [Fact]
    public void ProjectTextSavesAndReloadsTheSections()
    {
        var proje = Proje();
        proje.ActiveSection.Excavation.Height = 7.5;
        proje.ActiveSection.Anchors.Add(AnchorModel.CreateDefault(1, 2.0));

        // The height is edited and an anchor is added before saving. The round trip therefore
        // proves that section edits survive, not only the defaults that CreateDefault would
        // rebuild anyway.
        var geri = ProjectPersistence.LoadFromString(ProjectPersistence.SaveToString(proje));

        Assert.Equal(proje.Sections.Count, geri.Sections.Count);
        Assert.Equal(7.5, geri.ActiveSection.Excavation.Height);
        Assert.Equal(WallType.BoredPile, geri.ActiveSection.WallType);
        Assert.Single(geri.ActiveSection.Anchors);
    }

    [Fact]
    public void StagedAnalysisGivesEveryStageAResult()
    {
        var proje = Proje();
        var kesit = proje.ActiveSection;
        // Stages are rebuilt first so that the analyzer has stages to solve. The result's stage
        // count can then be compared one to one with the section's.
        kesit.RebuildStages(proje.AnalysisOptions);

        var sonuc = StagedConstructionAnalyzer.Calculate(proje, kesit);

        Assert.NotEmpty(sonuc.Stages);
        Assert.Equal(kesit.Stages.Count, sonuc.Stages.Count);
    }

    [Fact]
    public void InputCheckReportsAnAnchorBelowTheWallToe()
    {
        var proje = Proje();
        // A baseline count is taken first because the default project may already report items.
        // Only the increase after adding an anchor at 20 m, deeper than the 12 m wall, is
        // asserted.
        var temiz = InputConsistencyChecker.Check(proje).Items.Count;
        proje.ActiveSection.Anchors.Add(AnchorModel.CreateDefault(1, 20.0));

        var rapor = InputConsistencyChecker.Check(proje);

        Assert.True(rapor.Items.Count > temiz);
    }

    [Fact]
    public void AnchorFreeLengthMustReachBeyondTheActiveWedge()
    {
        var proje = Proje();
        var bolge = AnchorFreeZoneCalculator.Build(proje, proje.ActiveSection);

        // The same last argument is used at two depths so that only depth changes. The anchor at 1
        // m must need more free length than the one at 5 m, and the suggested length may not fall
        // below the required one.
        double? sig = AnchorFreeZoneCalculator.RequiredFreeLength(bolge, 1.0, 15.0);
        double? derin = AnchorFreeZoneCalculator.RequiredFreeLength(bolge, 5.0, 15.0);

        Assert.True(bolge.WedgeAngleDegrees > 45.0);
        Assert.True(sig > derin);
        Assert.True(AnchorFreeZoneCalculator.SuggestedFreeLength(bolge, 1.0, 15.0) >= sig);
    }

    [Fact]
    public void OverallStabilityRequestHoldsWallSoilAndAnchors()
    {
        var proje = Proje();
        var kesit = proje.ActiveSection;
        kesit.Anchors.Add(AnchorModel.CreateDefault(1, 2.0));

        var istek = OverallStabilityAdapter.Build(proje, kesit);

        // There is one material more than the section's soil layers, and some assignment uses
        // index 0.
        Assert.Equal(1 + proje.SoilFor(kesit).Count, istek.Materials.Count);
        Assert.Single(istek.Reinforcements);
        // The excavation level is given as the negative of its height, so a 6 m excavation appears
        // as -6.0.
        Assert.Equal(-kesit.Excavation.Height, istek.Geometry.ExcavationY);
        Assert.Contains(istek.Assignments, a => a.MaterialIndex == 0);
    }

    [Fact]
    public void EmbedmentCheckRunsOnACantileverWall()
    {
        var proje = Proje();

        var sonuc = EmbedmentCheckEngine.Calculate(proje, proje.ActiveSection);

        Assert.True(sonuc.Available);
        Assert.Equal(6.0, sonuc.ExcavationDepth, 3);
    }

    [Fact]
    public void SettlementEnvelopeIsGivenBehindTheWall()
    {
        var proje = Proje();

        var sonuc = CloughORourkeSettlement.Calculate(proje, proje.ActiveSection);

        Assert.True(sonuc.Available);
        Assert.True(sonuc.MaximumSettlement > 0);
    }

    [Fact]
    public void CappingBeamDesignFindsBarsForItsLoad()
    {
        // Design actions are passed in directly, as 150 kNm moment and 120 kN shear. The design
        // moment the engine uses may not be lower than the one it was given.
        var sonuc = new CappingBeamEngine().Analyze(new CappingBeamInput { AnalysisMode = CappingBeamAnalysisMode.UserActions, MdKnm = 150, VdKn = 120 });

        Assert.True(sonuc.DesignMdKnm >= 150);
        Assert.True(sonuc.TopBottomBars.Found);
    }

    [Fact]
    public void DxfDrawingHoldsTheWallAndAnchorLayers()
    {
        var proje = Proje();
        proje.ActiveSection.Anchors.Add(AnchorModel.CreateDefault(1, 2.0));
        // A GUID in the name keeps concurrent runs from sharing a file. The finally block removes
        // it even when an assertion fails.
        string yol = Path.Combine(Path.GetTempPath(), "iksa_test_" + Guid.NewGuid().ToString("N") + ".dxf");
        try
        {
            new ShoringDxfBuilder(proje).Save(yol);
            string dxf = File.ReadAllText(yol);

            // The DXF is checked as plain text: the ENTITIES section, the end-of-file marker, and
            // the wall and anchor layer names.
            Assert.Contains("ENTITIES", dxf);
            Assert.Contains("DUVAR", dxf);
            Assert.Contains("ANKRAJ", dxf);
            Assert.Contains("EOF", dxf);
        }
        finally { File.Delete(yol); }
    }

    [Fact]
    public void PlaxisWallGeometryIsWrittenWithItsCoordinates()
    {
        var proje = Proje();
        var kesit = proje.ActiveSection;
        var olcu = PlaxisGeometryExport.ComputeModelDimensions(proje, kesit);

        var satirlar = PlaxisGeometryExport.BuildWallGeometry(olcu);

        // The wall bottom is formatted with the invariant culture and up to four decimals. A
        // culture with a comma separator therefore cannot make the search miss, as long as the
        // export writes the number in that form.
        string dip = olcu.WallBottomYM.ToString("0.####", System.Globalization.CultureInfo.InvariantCulture);
        Assert.NotEmpty(satirlar);
        Assert.Contains(satirlar, s => s.Contains(dip));
    }

    [Fact]
    public void WordReportIsADocxWithTheBlocksAndImages()
    {
        var icerik = new ReportContent { Title = "Iksa", Subtitle = "Test" };
        icerik.Blocks.Add(ReportBlock.H1("Kesit 1"));
        // The cast makes the one-row array an array of IReadOnlyList<string>, the row type the
        // table block is given.
        icerik.Blocks.Add(ReportBlock.Table(new[] { "A", "B" }, new[] { (System.Collections.Generic.IReadOnlyList<string>)new[] { "1", "2" } }));
        icerik.Blocks.Add(ReportBlock.Figure(SemaPng.Uret(SemaKimlik.DonmeKonsol)!));
        string yol = Path.Combine(Path.GetTempPath(), "iksa_test_" + Guid.NewGuid().ToString("N") + ".docx");
        try
        {
            ReportDocumentWriter.Write(yol, icerik);

            // A .docx is a zip archive. The heading text must appear in word/document.xml, and the
            // figure block must produce at least one entry under word/media/.
            using var zip = ZipFile.OpenRead(yol);
            var belge = zip.GetEntry("word/document.xml");
            Assert.NotNull(belge);
            using var okuyucu = new StreamReader(belge!.Open());
            Assert.Contains("Kesit 1", okuyucu.ReadToEnd());
            Assert.Contains(zip.Entries, e => e.FullName.StartsWith("word/media/", StringComparison.Ordinal));
        }
        finally { File.Delete(yol); }
    }

    [Fact]
    public void WallTypeAliasesMeetOnOneValue()
    {
        // These pairs are enum members with the same underlying value. DiaphragmWallU must stay a
        // separate value.
        Assert.Equal(WallType.BoredPile, WallType.BoredPileWall);
        Assert.Equal(WallType.SoldierPile, WallType.BerlinWall);
        Assert.NotEqual(WallType.DiaphragmWall, WallType.DiaphragmWallU);
        Assert.Equal(SurchargeType.Strip, SurchargeType.Stride);
    }
    [Fact]
    public void AnchorCapacityGivesOneRowPerActiveAnchor()
    {
        var proje = Proje();
        proje.ActiveSection.Anchors.Add(AnchorModel.CreateDefault(1, 2.0));
        proje.ActiveSection.Anchors.Add(AnchorModel.CreateDefault(2, 4.5));

        var sonuc = AnchorCapacityEngine.Calculate(proje, proje.ActiveSection, new AnchorCapacityInput());

        Assert.Equal(2, sonuc.Rows.Count);
    }

    [Fact]
    public void PileClashMessageShowsTheAnchorAndPositionCounts()
    {
        var proje = Proje();
        var kesit = proje.ActiveSection;
        kesit.Length = 20.0;
        // Anchor 7 is spaced at 2.5 m along a 20 m section and starts midway between two piles.
        // The resulting clash message must name the anchor and show the clashing and total counts
        // as a fraction.
        var ankraj = AnchorModel.CreateDefault(7, 2.0);
        ankraj.Spacing = 2.5;
        ankraj.IlkKonum = IlkAnkrajKonumu.IkiKazikOrtasi;
        kesit.Anchors.Add(ankraj);

        var cakisma = AnkrajYerlesimi.KazikCakismasi(proje, kesit, ankraj);

        Assert.NotNull(cakisma);
        var mesaj = AnkrajYerlesimi.CakismaMesaji(kesit, ankraj, cakisma!.Value);
        Assert.Contains("ankraj 7", mesaj);
        Assert.Contains($"({cakisma.Value.CakisanAdet}/{cakisma.Value.ToplamAdet} ", mesaj);
    }

    [Fact]
    public void StripSurchargePressureUsesTheAngleBisector()
    {
        // 10 kPa strip from 1 m to 3 m behind the wall, at 2 m depth.
        Assert.Equal(1.4566, SurchargeInfluenceCalculator.StripHorizontalPressureOu(10, 1, 2, 2, 6), 4);
    }

    [Fact]
    public void AnchorTakeoffDrillsFreeAndRootLengths()
    {
        var proje = Proje();
        var ankraj = AnchorModel.CreateDefault(1, 2.0);
        proje.ActiveSection.Anchors.Add(ankraj);

        var sonuc = AnchorTakeoffEngine.Calculate(proje, proje.ActiveSection, new AnchorTakeoffInput { FrontageLengthM = 24.0 });

        var satir = Assert.Single(sonuc.Rows);
        // Every anchor position along the 24 m frontage drills its free length plus its root
        // length. With one anchor row, the total is that sum times the row's count.
        Assert.Equal(satir.CountAlongFrontage * (ankraj.FreeLength + ankraj.RootLength), sonuc.TotalDrillLengthM, 6);
        Assert.True(sonuc.TotalSteelWeightKg > 0);
    }

    [Fact]
    public void BaseHeaveAndSandBoilingUseTheExcavationDepth()
    {
        var proje = Proje();
        var kesit = proje.ActiveSection;
        // Groundwater behind the wall is switched on at 2 m before both engines run. Each must
        // still report the 6 m depth set in Proje.
        kesit.Excavation.HasGroundwater = true;
        kesit.Excavation.BackWaterDepth = 2.0;

        var kabarma = BaseHeaveEngine.Calculate(proje, kesit, new BaseHeaveInput());
        var kaynama = SandBoilingEngine.Calculate(proje, kesit, new SandBoilingInput());

        Assert.Equal(6.0, kabarma.ExcavationDepthM, 3);
        Assert.Equal(6.0, kaynama.ExcavationDepthM, 3);
    }

    [Fact]
    public void OverallStabilityRunsThroughTheSlopeEngine()
    {
        var proje = Proje();

        var sonuc = ShoringStability.Run(OverallStabilityAdapter.Build(proje, proje.ActiveSection));

        // The engine's message is passed as the failure text, so a failed run shows why it did not
        // succeed.
        Assert.True(sonuc.Success, sonuc.Message);
        Assert.True(sonuc.FactorOfSafety > 0);
    }
}
