using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GeoShared;
using Iksa.Core.Domain;
using Iksa.Core.Services;
using Iksa.Core.Services.ConcreteDesign;
using Iksa.Ui;
using Iksa.Ui.Controls;
using Iksa.Ui.DesignerPilot;
using Xunit;

namespace BrireVio.Tests;

/// <summary>
/// The waler designs of the excavation support's concrete and steel design page as the main
/// window's İksa tab joins them, after the staged analysis of a strutted excavation.
/// </summary>
[Collection("Genel")]
public sealed class Iksa4Tests
{
    private static MainForm AnaPencere()
    {
        var lisans = new LicenseSession(new StoredSession("a@b.c", "t"),
            new SessionInfo { SessionRemainingSec = 3600, Role = "betaUser", Modules = new ModulesDto { Geo = 1, Iksa = 1 } });
        var form = new MainForm(lisans);
        form.Show();
        return form;
    }

    private static T Bul<T>(Control kok) where T : Control =>
        kok is T t ? t : kok.Controls.Cast<Control>().Select(Bul<T>).FirstOrDefault(c => c != null)!;

    /// <summary>Brings the page that holds the control to the front, as a user would before clicking in it.</summary>
    private static T Goster<T>(T c) where T : Control
    {
        for (Control? p = c; p != null; p = p.Parent)
            if (p is TabPage sayfa && sayfa.Parent is TabControl sekmeler) sekmeler.SelectedTab = sayfa;
        Application.DoEvents();
        return c;
    }

    /// <summary>
    /// A 9 m excavation behind a 17 m wall of the given type (piles Ø0.80 @ 1.0 m), struts at 2.0 m
    /// every 4.0 m and at 5.5 m every 3.5 m, analysed from the tab; returns the design page and the struts' solved forces (kN).
    /// </summary>
    private static (ConcreteSteelDesignSectionControl Sayfa, double[] Kuvvetler) Cozumle(MainForm form, WallType tur)
    {
        var sekmeler = (TabControl)form.Controls.Find("tabMain", true).Single();
        sekmeler.SelectedTab = sekmeler.TabPages.Cast<TabPage>().Single(p => p.Name == "tabShoring");
        Assert.True(Yansima.Bekle(() => Yansima.Alan<IksaWorkspaceControl>(form, "_shoringWorkspace") != null, 10000));
        var alan = Yansima.Alan<IksaWorkspaceControl>(form, "_shoringWorkspace");
        var kesit = alan.Proje.ActiveSection;
        kesit.WallType = tur;
        kesit.Wall.PileDiameter = 0.80;
        kesit.Wall.PileSpacing = 1.0;
        kesit.Wall.Height = 17.0;
        kesit.Excavation.Height = 9.0;
        kesit.Struts.Add(StrutModel.CreateDefault(1, 2.0));
        kesit.Struts.Add(StrutModel.CreateDefault(2, 5.5));
        kesit.Struts[0].Spacing = 4.0;
        kesit.Struts[1].Spacing = 3.5;
        kesit.RebuildStages(alan.Proje.AnalysisOptions);
        typeof(IksaWorkspaceControl).GetMethod("OnSectionStripChanged", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(alan, null);
        alan.SizmaIcinAnalizKos();
        var sayfa = Bul<ConcreteSteelDesignSectionControl>(alan);
        var cozum = Yansima.Alan<Func<StagedAnalysisResult?>>(sayfa, "getStagedResult")();
        Assert.NotNull(cozum);
        var kuvvetler = DestekKuvvetleri.Hesapla(alan.Proje, kesit, cozum).Kuvvetler.Select(k => k.SlsKn).ToArray();
        Assert.Equal(2, kuvvetler.Length);
        Assert.All(kuvvetler, k => Assert.True(k > 0));
        return (sayfa, kuvvetler);
    }

    [Fact]
    public void WalersOfTheStrutsAreDesignedForTheStrutsSolvedForces()
    {
        using var kok = new GeciciKullaniciKoku();
        using var mesajlar = new MesajKapatici();
        using var yanit = new GirdiDenetimiOnayi();
        using (var form = AnaPencere())
        {
            var (sayfa, kuvvetler) = Cozumle(form, WallType.BoredPile);

            // The same bars for every waler, so the larger strut force governs.
            Goster(Yansima.Alan<CheckBox>(sayfa, "walerFirstCheckbox")).Checked = false;
            Goster(Yansima.Alan<Button>(sayfa, "solidCapProcessButton")).PerformClick();

            var kiris = Yansima.Alan<WalerBeamResult>(Yansima.Alan<WalerBeamDiagramControl>(sayfa, "walerBeamDiagram"), "_result");
            Assert.Equal(kuvvetler.Max(), kiris.Input.AnchorForceKn, 6);
            // Each waler spans at its own strut's spacing.
            Assert.Equal(kuvvetler[0] > kuvvetler[1] ? 4.0 : 3.5, kiris.Input.AnchorSpacingM, 6);
            form.Close();
        }
        using (var form = AnaPencere())
        {
            var (sayfa, kuvvetler) = Cozumle(form, WallType.DiaphragmWall);

            // The bar combos start with no diameter chosen (their defaults are hidden texts), so
            // the diameters are entered by hand.
            Goster(Yansima.Alan<CheckBox>(sayfa, "diaphragmSecondCheckbox")).Checked = true;
            Yansima.Alan<ComboBox>(sayfa, "diaphragmBarCombo").SelectedItem = "16";
            Yansima.Alan<ComboBox>(sayfa, "diaphragmStirrupCombo").SelectedItem = "12";
            Yansima.Alan<Button>(sayfa, "diaphragmProcessButton").PerformClick();

            var metin = Yansima.Alan<TextBoxBase>(sayfa, "steelWalerResultBox").Text;
            var proje = Yansima.Alan<ProjectModel>(sayfa, "project");
            foreach (var (kuvvet, payanda) in kuvvetler.Zip(proje.ActiveSection.Struts, (k, p) => (k, p)))
            {
                var celik = WaleBucklingCalculationEngine.Analyze(proje, proje.ActiveSection.Wall.SteelWalerProfileType, proje.ActiveSection.Wall.SteelWalerProfileName, kuvvet, payanda.Spacing);
                Assert.Contains($"M_w={celik.MomentSafetyFactor:F3}, V_w={celik.ShearSafetyFactor:F3}", metin);
            }
            // The least safe waler governs.
            var kritik = kuvvetler.Zip(proje.ActiveSection.Struts, (k, p) => (Ad: p.GlobalName,
                Sf: WaleBucklingCalculationEngine.Analyze(proje, proje.ActiveSection.Wall.SteelWalerProfileType, proje.ActiveSection.Wall.SteelWalerProfileName, k, p.Spacing).OverallSafetyFactor))
                .OrderBy(x => x.Sf).First().Ad;
            Assert.Contains(Iksa.Core.Services.Dil.C("Critical support: {0}", kritik), metin);
            form.Close();
        }
    }

    /// <summary>Confirms the input check dialog the analysis opens (a WinForms timer, so it runs inside the modal loop).</summary>
    private sealed class GirdiDenetimiOnayi : IDisposable
    {
        private readonly System.Windows.Forms.Timer _zamanlayici = new() { Interval = 100 };

        public GirdiDenetimiOnayi()
        {
            _zamanlayici.Tick += (_, _) =>
            {
                foreach (var d in Application.OpenForms.OfType<InputCheckDialog>().ToList())
                {
                    var onay = Yansima.Alan<Button>(d, "_confirmButton");
                    (onay.Enabled ? onay : Yansima.Alan<Button>(d, "_cancelButton")).PerformClick();
                }
            };
            _zamanlayici.Start();
        }

        public void Dispose() { _zamanlayici.Stop(); _zamanlayici.Dispose(); }
    }
}
