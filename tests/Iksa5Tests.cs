using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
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
/// The walers of the excavation support's concrete and steel design page (007) for struts at
/// different horizontal spacings, after the staged analysis run from the main window's İksa tab.
/// </summary>
[Collection("Genel")]
public sealed class Iksa5Tests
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

    private static T Goster<T>(T c) where T : Control
    {
        for (Control? p = c; p != null; p = p.Parent)
            if (p is TabPage sayfa && sayfa.Parent is TabControl sekmeler) sekmeler.SelectedTab = sayfa;
        Application.DoEvents();
        return c;
    }

    /// <summary>
    /// A 9 m excavation behind a 17 m wall of the given type (piles Ø0.80 @ 1.0 m), struts at 2.0 m
    /// depth every 4.0 m and at 5.5 m depth every 3.5 m, analysed from the tab; returns the design
    /// page and the second strut's solved force (kN).
    /// </summary>
    private static (ConcreteSteelDesignSectionControl Sayfa, double Kuvvet) Cozumle(MainForm form, WallType tur)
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
        return (sayfa, DestekKuvvetleri.Hesapla(alan.Proje, kesit, cozum).Kuvvetler[1].SlsKn);
    }

    [Fact]
    public void WalerOfTheSecondStrutSpansAtItsOwnSpacing()
    {
        using var kok = new GeciciKullaniciKoku();
        using var mesajlar = new MesajKapatici();
        using var yanit = new GirdiDenetimiOnayi();
        using (var form = AnaPencere())
        {
            var (sayfa, kuvvet) = Cozumle(form, WallType.BoredPile);

            // The same bars for every waler, so the second strut's larger force governs.
            Goster(Yansima.Alan<CheckBox>(sayfa, "walerFirstCheckbox")).Checked = false;
            Goster(Yansima.Alan<Button>(sayfa, "solidCapProcessButton")).PerformClick();

            var kiris = Yansima.Alan<WalerBeamResult>(Yansima.Alan<WalerBeamDiagramControl>(sayfa, "walerBeamDiagram"), "_result");
            Assert.Equal(kuvvet, kiris.Input.AnchorForceKn, 6);
            Assert.Equal(3.5, kiris.Input.AnchorSpacingM, 6);
            form.Close();
        }
        using (var form = AnaPencere())
        {
            var (sayfa, kuvvet) = Cozumle(form, WallType.DiaphragmWall);

            Goster(Yansima.Alan<CheckBox>(sayfa, "diaphragmSecondCheckbox")).Checked = true;
            Yansima.Alan<ComboBox>(sayfa, "diaphragmBarCombo").SelectedItem = "16";
            Yansima.Alan<ComboBox>(sayfa, "diaphragmStirrupCombo").SelectedItem = "12";
            Yansima.Alan<Button>(sayfa, "diaphragmProcessButton").PerformClick();

            // The steel waler's demand moment F·L/8 is Mw / M_w, which gives back its span.
            var satir = Regex.Match(Yansima.Alan<TextBoxBase>(sayfa, "steelWalerResultBox").Text, @"S2: .*Mw=([\d.,]+) kNm.*M_w=([\d.,]+), V_w");
            Assert.True(satir.Success);
            double Sayi(int i) => double.Parse(satir.Groups[i].Value, CultureInfo.CurrentCulture);
            Assert.Equal(3.5, 8.0 * Sayi(1) / Sayi(2) / kuvvet, 1);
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
