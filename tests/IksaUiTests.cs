using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Iksa.Core.Domain;
using Iksa.Core.Services;
using Iksa.Core.Services.Reporting;
using Iksa.Ui;
using Xunit;

namespace BrireVio.Tests;

/// <summary>Jobs of the excavation support workspace (007) and its Word calculation report (005 Reporting).</summary>
[Collection("Genel")]
public class IksaUiTests
{
    private static ProjectModel Proje()
    {
        var proje = ProjectModel.CreateDefault(WallType.BoredPile);
        proje.ActiveSection.Excavation.Height = 6.0;
        proje.ActiveSection.Wall.Height = 12.0;
        proje.ActiveSection.RebuildStages(proje.AnalysisOptions);
        return proje;
    }

    [Fact]
    public void WorkspaceOpensTheProjectAndRunsTheStagedAnalysis()
    {
        using var gecici = new GeciciKullaniciKoku();
        using var kapatici = new MesajKapatici();
        var proje = Proje();
        using var alan = new IksaWorkspaceControl(proje);

        alan.SizmaIcinAnalizKos();

        Assert.True(alan.SizmaIcinAnalizVar(proje.ActiveSection));
        Assert.True(alan.SizmaIcinAnalizGuncel(proje.ActiveSection));
    }

    [Fact]
    public void WordReportIsWrittenFromTheAnalysedSections()
    {
        using var gecici = new GeciciKullaniciKoku();
        var proje = Proje();
        var sonuclar = MultiSectionAnalysis.RunAll(proje);

        var icerik = new ReportBuilder(proje, sonuclar).Build();
        string yol = Path.Combine(gecici.Kok, "rapor.docx");
        ReportDocumentWriter.Write(yol, icerik);

        Assert.True(icerik.HeadingCount > 0);
        Assert.True(icerik.TableCount > 0);
        using var zip = ZipFile.OpenRead(yol);
        Assert.NotNull(zip.GetEntry("word/document.xml"));
    }

    [Fact]
    public void ReportBuildsAgainWithoutRepeatingItsBlocks()
    {
        var proje = Proje();
        var sonuclar = MultiSectionAnalysis.RunAll(proje);
        var builder = new ReportBuilder(proje, sonuclar);

        int ilk = builder.Build().Blocks.Count;
        int ikinci = builder.Build().Blocks.Count;

        Assert.Equal(ilk, ikinci);
    }

    [Fact]
    public void SettingsFormOpensWithTheSavedAnchorTestProgramme()
    {
        using var gecici = new GeciciKullaniciKoku();
        using var kapatici = new MesajKapatici();
        using var form = new SettingsForm();

        var adet = Yansima.Alan<System.Windows.Forms.NumericUpDown>(form, "numAnkAdet");
        Assert.Equal((decimal)GlobalSettings.Load().AnkrajDeneyEnAzAdet, adet.Value);
    }
}
