/*
 * Drives the slope module's control through the tool-strip items a user would click, found by
 * their displayed text. ModulAc sets Turkish before constructing the control, so item texts match
 * the U.T strings the tests search for. CreateControl is then called on the new control. The tests
 * check workspace visibility, the section state, its dirty flag and the message texts collected by
 * MesajKapatici.
 */
using Renvefen.Core;
using Renvefen.Core.Uygulama;
using Renvefen.Ui;
using Xunit;

namespace BrireVio.Tests;

/// <summary>
/// The slope module's window: the module control the main window embeds, its section
/// workspace driven through its own menu and toolbar items, and its project text.
/// </summary>
[Collection("Genel")]
public class RenvefenUiTests
{
    /// <summary>Every tool-strip item of the control tree, drop-down items included.</summary>
    private static IEnumerable<ToolStripItem> Ogeler(Control kok)
    {
        // Each child control is searched recursively. Tool strips also yield their items along
        // with every nested drop-down item.
        foreach (Control c in kok.Controls)
        {
            if (c is ToolStrip seritt)
                foreach (ToolStripItem o in seritt.Items)
                    foreach (var alt in AltOgeler(o)) yield return alt;
            foreach (var o in Ogeler(c)) yield return o;
        }
    }

    private static IEnumerable<ToolStripItem> AltOgeler(ToolStripItem o)
    {
        // Each item is yielded before its drop-down children, depth first.
        yield return o;
        if (o is ToolStripDropDownItem d)
            foreach (ToolStripItem alt in d.DropDownItems)
                foreach (var x in AltOgeler(alt)) yield return x;
    }

    private static ToolStripItem Oge(Control kok, string metin)
        => Ogeler(kok).First(o => o.Text == metin);

    private static RenvefenModulControl ModulAc()
    {
        // The language is set before construction so labels are created in Turkish.
        AppOptions.Language = AppLanguage.Turkish;
        var modul = new RenvefenModulControl();
        modul.CreateControl();
        return modul;
    }

    [Fact]
    public void ModuleOpensOnTheSectionWorkspaceAndSwitchesToThePlan()
    {
        using var modul = ModulAc();
        Assert.True(modul.Kesit.Visible);
        Assert.False(modul.Plan.Visible);

        // KipSec(true) switches to the plan view, hiding the section.
        modul.KipSec(true);
        Assert.True(modul.Plan.Visible);
        Assert.False(modul.Kesit.Visible);
    }

    [Fact]
    public void SampleSectionLoadsAndTheAnalysisFindsACriticalSurface()
    {
        using var kapatici = new MesajKapatici();
        using var modul = ModulAc();
        var kesit = modul.Kesit;

        Oge(kesit, U.T.SampleModel.S).PerformClick();
        Assert.NotEmpty(kesit.Durum.Segments);
        Assert.NotEmpty(kesit.Durum.Materials);
        Assert.True(kesit.Durum.BuildModel(out string hata) is not null, hata);

        Oge(kesit, U.T.Analyze.S).PerformClick();
        // An analysis with no collected messages counts as a clean run.
        Assert.Empty(kapatici.Metinler);
        Assert.True(kesit.SizmaIcinAnalizVar);
    }

    [Fact]
    public void AnalysisOfAnEmptySectionIsReportedAndGivesNoResult()
    {
        using var kapatici = new MesajKapatici();
        using var modul = ModulAc();

        Oge(modul.Kesit, U.T.Analyze.S).PerformClick();

        Assert.False(modul.Kesit.SizmaIcinAnalizVar);
        Assert.NotEmpty(kapatici.Metinler);
    }

    [Fact]
    public void SectionSurvivesTheProjectTextAndReloadsIntoANewWorkspace()
    {
        using var kapatici = new MesajKapatici();
        using var ilk = ModulAc();
        Oge(ilk.Kesit, U.T.SampleModel.S).PerformClick();
        string metin = ProjectStore.SaveToString(ilk.Kesit.Durum, "S1");

        using var ikinci = ModulAc();
        ProjectStore.LoadFromString(metin, ikinci.Kesit.Durum);
        // DurumYuklendi is called after the state is filled from the project text.
        ikinci.Kesit.DurumYuklendi();

        Assert.Equal(ilk.Kesit.Durum.Segments.Count, ikinci.Kesit.Durum.Segments.Count);
        Assert.Equal(ilk.Kesit.Durum.Materials.Select(m => m.Name), ikinci.Kesit.Durum.Materials.Select(m => m.Name));
        Assert.True(ikinci.Kesit.Durum.BuildModel(out string hata) is not null, hata);
    }

    [Fact]
    public void DeletingAMaterialMarksTheSectionChanged()
    {
        using var kapatici = new MesajKapatici();
        using var modul = ModulAc();
        var kesit = modul.Kesit;
        Oge(kesit, U.T.SampleModel.S).PerformClick();
        // The dirty flag is cleared first, so the assertion only reflects the deletion.
        kesit.Durum.IsDirty = false;

        // The fields are reached by reflection: the first list row is selected, then the button is
        // pressed.
        Yansima.Alan<ListBox>(kesit, "bwb").SelectedIndex = 0;
        Yansima.Alan<Button>(kesit, "bwe").PerformClick();

        Assert.True(kesit.Durum.IsDirty);
    }

    [Fact]
    public void SettingsPageOpensOnTheWorkspaceSettingsAndAppliesThem()
    {
        using var modul = ModulAc();
        var (sayfa, uygula) = modul.Kesit.AyarSayfasiOlustur(false);
        using (sayfa)
        {
            Assert.IsType<AnalysisSettingsDialog>(sayfa);
            // The apply delegate runs while the page is still alive inside the using block.
            uygula();
        }
    }
    private static IEnumerable<Control> Denetimler(Control kok)
    {
        // Yields every descendant control depth first, each parent before its children.
        foreach (Control c in kok.Controls)
        {
            yield return c;
            foreach (var alt in Denetimler(c)) yield return alt;
        }
    }

}
