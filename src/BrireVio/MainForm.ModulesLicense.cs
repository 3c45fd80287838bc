/*
 * Embeds separately built engineering modules as tabs of the main window, builds each one lazily
 * when its tab is prepared, and moves data between them and the shared project. Each embedded
 * module is made by a factory, turned into a borderless child control, loaded from a JSON string
 * kept on the project, and its change event marks the project dirty unless _loading is set; the
 * Capture methods write module state back into that string. Transfer builders copy the screen into
 * the project, derive SPT rows, groundwater state and base pressure for the current borehole, and
 * hand them to a bridge. The license constructor removes tabs the license does not grant and
 * starts the session once the window is shown.
 */
using BrireVio.Models;
using BrireVio.RetainingStructures;
using GeoShared;
using QuadeLin.Ortak;
using KazikTemelleri.Kopru;
using ZeminIyilestirme.Kopru;

namespace BrireVio;

public partial class MainForm : Form
{
    /// <summary>
    /// Returns the cached 2D settlement window only if it is still alive, was made for this same
    /// project object and the same borehole (compared case-insensitively), and the fingerprint
    /// check on the project's TwoDSettlement input passes; otherwise the old window is disposed and
    /// a new one is built. Example: a window made for "SK-1" is reused for "sk-1" but rebuilt for
    /// "SK-2".
    /// </summary>
    private TwoDSettlementForm IkiBOturmaPenceresi(string sondaj)
    {
        var f = _ikiBOturma;
        if (f != null && !f.IsDisposed && ReferenceEquals(_ikiBOturmaProjesi, _project) &&
            string.Equals(_ikiBOturmaSondaji, sondaj, StringComparison.OrdinalIgnoreCase) &&
            TwoDSettlementInputFingerprint.IsCurrent(_project, _project.TwoDSettlement))
            return _ikiBOturma!;
        _ikiBOturma?.Dispose();
        f = new TwoDSettlementForm(_project, sondaj);
        // A close by the user only hides the window and cancels the close, so the cached instance
        // survives and the next call can return it; other close reasons fall through and close it
        // normally.
        f.FormClosing += (s, e) =>
        {
            if (e.CloseReason != CloseReason.UserClosing || s is not Form w) return;
            e.Cancel = true;
            w.Hide();
        };
        // The window, project and borehole are stored together because the reuse check above
        // compares all three.
        _ikiBOturma = f;
        _ikiBOturmaProjesi = _project;
        _ikiBOturmaSondaji = sondaj;
        return f;
    }

    /// <summary>
    /// Zemin İyileştirme modülünü sekmeye GÖMÜLÜ olarak kurar.
    /// </summary>
    private void InitializeImprovementModule()
    {
        // Disposing and clearing first lets this method be called again to rebuild the tab without
        // leaving the previous module inside it.
        _improvementModul?.Dispose();
        _improvementModul = null;
        tabImprovement.Controls.Clear();

        try
        {
            // The factory gets two callbacks rather than data, so the module can ask for a fresh
            // transfer or header whenever it needs one, and each callback first copies the screen
            // into the project.
            _improvementModul = ZeminIyilestirme.Ui.MainForm.GomuluOlarakOlustur(
                BuildImprovementTransfer, BuildImprovementKunye);
        }
        catch (Exception exception)
        {
            // On a factory failure the tab shows the exception type and message in place of the
            // module, _improvementModul stays null, and ModuluKurIc tries again the next time this
            // tab is prepared.
            tabImprovement.Controls.Add(new Label
            {
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter,
                Font = new Font("Segoe UI", 10F),
                ForeColor = Color.FromArgb(150, 40, 40),
                Text = "Zemin İyileştirme modülü açılamadı.\r\n\r\n" +
                       exception.GetType().Name + ": " + exception.Message +
                       "\r\n\r\nProgramın geri kalanı normal çalışmaya devam eder."
            });
            return;
        }

        // These settings turn the form into a child control filling the tab page; TopLevel must be
        // false before a form can be added to a Controls collection.
        _improvementModul.TopLevel = false;
        _improvementModul.FormBorderStyle = FormBorderStyle.None;
        _improvementModul.Dock = DockStyle.Fill;
        _improvementModul.ControlBox = false;
        _improvementModul.ShowInTaskbar = false;
        try
        {
            // If reading fails the module stays empty, and the warning tells the user that saving
            // will overwrite the stored data, because CaptureImprovementProject writes the
            // module's current, empty state back.
            _improvementModul.ProjeyiMetindenOku(_project.ImprovementModuleJson);
        }
        catch (Exception exception)
        {
            Mesaj.Show(this,
                "Kayıttaki zemin iyileştirme verisi okunamadı; modül BOŞ olarak açıldı.\r\n\r\n" +
                exception.Message +
                "\r\n\r\nBu projeyi KAYDEDERSENİZ eski iyileştirme verisi kaybolur.",
                "Zemin İyileştirme", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        // Changes raised while _loading is true, as during ModuluHazirla and YeniModulProjesi, are
        // ignored, so building or loading a module does not mark the project modified.
        _improvementModul.ModulDegisti += (_, _) =>
        {
            if (_loading) return;
            _dirty = true;
            UpdateWindowTitle();
        };

        // The report dialog reads the cover photo path through a delegate that reads _project at
        // call time, so it sees the current project's path even after _project is replaced.
        ZeminIyilestirme.Ui.Dialoglar.RaporFormu.GuncelKapakFotoYolu = () => _project.Report.Attachments.CoverPhotoPath;
        tabImprovement.Controls.Add(_improvementModul);
        _improvementModul.Show();
    }

    /// <summary>
    /// If the module was never built, because its tab was never opened or creation failed, the
    /// stored JSON is left as it was, which keeps saved data for modules the user did not visit.
    /// </summary>
    private void CaptureImprovementProject()
    {
        if (_improvementModul == null) return;
        try
        {
            _project.ImprovementModuleJson = _improvementModul.ProjeyiMetneYaz();
        }
        catch (Exception exception)
        {
            // On failure ImprovementModuleJson keeps its previous value, so the rest of the save
            // proceeds with the older module data.
            Mesaj.Show(this,
                "Zemin iyileştirme verisi kayda hazırlanamadı; projenin geri kalanı normal kaydedilecek.\r\n\r\n" +
                exception.Message + "\r\n\r\nSorunu giderdikten sonra projeyi (.geos) yeniden kaydedin.",
                "Zemin İyileştirme", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    private DisKunye BuildImprovementKunye()
    {
        // Copies pending screen edits into _project first so the header reflects what is currently
        // on screen.
        CaptureScreenToProject();
        return ZeminIyilestirmeBridge.KunyeKur(_project.Site, _project.Report.General, _project.Building);
    }

    private DisVeri? BuildImprovementTransfer()
    {
        CaptureScreenToProject();

        // Uses the selected borehole, falling back to the first one; with no borehole, or one
        // without layers, the module receives null.
        var borehole = _currentBorehole ?? _project.Boreholes.FirstOrDefault();
        if (borehole == null || borehole.Layers.Count == 0) return null;

        var katlar = new List<ZeminIyilestirmeBridge.SptSatiri>();
        // Only SPT records with Elevation at most 20.00 are sent, in ascending order, and each is
        // recalculated here through CalculateSptAtDepth rather than taken from stored results.
        foreach (var record in borehole.SptRecords
                     .Where(x => x.Elevation <= 20.00m)
                     .OrderBy(x => x.Elevation))
        {
            var s = CalculateSptAtDepth(record.Elevation, record.N, record.Refusal);
            katlar.Add(new ZeminIyilestirmeBridge.SptSatiri(
                record.Elevation, s.N60, s.N1_60F, s.TauResistance, s.TauEarthquake, s.CrrApplicable, s.Explanation));
        }

        var (temasVar, su) = YeraltiSuyu.Durum(_project, borehole);
        var report = _project.Report.General;
        // Base pressure is chosen in order: the maximum pressure if enabled and positive, else the
        // average if enabled and positive, else the building's AveragePressure. Example:
        // UseMaximum on with MaximumBasePressure 0 and UseAverage on with 150 gives 150.
        var ground = report.UseMaximumBasePressure && report.MaximumBasePressure > 0m
            ? report.MaximumBasePressure
            : report.UseAverageBasePressure && report.AverageBasePressure > 0m
                ? report.AverageBasePressure : _project.Building.AveragePressure;
        // The elastic modulus is read from the settlement numeric control, so it matches the value
        // displayed.
        var elastisite = nudSettlementE.Value;

        var bridgeVeri = ZeminIyilestirmeBridge.VeriKur(
            borehole, katlar, temasVar, su, _project.Building,
            _project.Soil.Sds, _project.Soil.Mw, ground,
            _project.Building.FoundationPlanPolygon, _project.Site, _project.Report.General,
            elastisite, _project.Report.Attachments.CoverPhotoPath, _project);
        // CPT text is attached after the bridge data is built and is given that data's Uyarilar
        // collection.
        bridgeVeri.CptJson = CptCiktiMetni(bridgeVeri.Uyarilar);
        return bridgeVeri;
    }

    /// <summary>
    /// Follows the same build, load and change-tracking steps as the improvement module, but the
    /// factory takes a single transfer callback.
    /// </summary>
    private void InitializePileModule()
    {
        _kazikModul?.Dispose();
        _kazikModul = null;
        tabPile.Controls.Clear();

        try
        {
            _kazikModul = KazikTemelleri.Ui.MainForm.GomuluOlarakOlustur(BuildPileTransfer);
        }
        catch (Exception exception)
        {
            tabPile.Controls.Add(new Label
            {
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter,
                Font = new Font("Segoe UI", 10F),
                ForeColor = Color.FromArgb(150, 40, 40),
                Text = "Kazıklı Temeller modülü açılamadı.\r\n\r\n" +
                       exception.GetType().Name + ": " + exception.Message +
                       "\r\n\r\nProgramın geri kalanı normal çalışmaya devam eder."
            });
            return;
        }

        _kazikModul.TopLevel = false;
        _kazikModul.FormBorderStyle = FormBorderStyle.None;
        _kazikModul.Dock = DockStyle.Fill;
        _kazikModul.ControlBox = false;
        _kazikModul.ShowInTaskbar = false;
        try
        {
            _kazikModul.ProjeyiMetindenOku(_project.PileModuleJson);
        }
        catch (Exception exception)
        {
            Mesaj.Show(this,
                "Kayıttaki kazıklı temel verisi okunamadı; modül BOŞ olarak açıldı.\r\n\r\n" +
                exception.Message + "\r\n\r\nBu projeyi KAYDEDERSENİZ eski kazık verisi kaybolur.",
                "Kazıklı Temeller", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        _kazikModul.ModulDegisti += (_, _) =>
        {
            if (_loading) return;
            _dirty = true;
            UpdateWindowTitle();
        };
        tabPile.Controls.Add(_kazikModul);
        _kazikModul.Show();
    }

    private void CapturePileProject()
    {
        if (_kazikModul == null) return;
        // On failure PileModuleJson keeps its previous value and only a warning is shown, so the
        // surrounding save continues.
        try { _project.PileModuleJson = _kazikModul.ProjeyiMetneYaz(); }
        catch (Exception exception)
        {
            Mesaj.Show(this,
                "Kazıklı temel verisi kayda hazırlanamadı; projenin geri kalanı normal kaydedilecek.\r\n\r\n" +
                exception.Message + "\r\n\r\nSorunu giderdikten sonra projeyi (.geos) yeniden kaydedin.",
                "Kazıklı Temeller", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    private KazikDisVeri? BuildPileTransfer()
    {
        CaptureScreenToProject();

        // Same borehole choice as the improvement transfer: selected borehole, else the first, and
        // null when none has layers.
        var borehole = _currentBorehole ?? _project.Boreholes.FirstOrDefault();
        if (borehole == null || borehole.Layers.Count == 0) return null;

        var katlar = new List<KazikTemelleriBridge.SptSatiri>();
        foreach (var record in borehole.SptRecords
                     .Where(x => x.Elevation <= 20.00m)
                     .OrderBy(x => x.Elevation))
        {
            // Pile rows carry the safety-factor fields, Result and N60 instead of the resistance
            // values sent to the improvement module.
            var s = CalculateSptAtDepth(record.Elevation, record.N, record.Refusal);
            katlar.Add(new KazikTemelleriBridge.SptSatiri(
                record.Elevation, s.SafetyFactor, s.FsApplicable, s.Result, s.Explanation, s.N60));
        }

        var (temasVar, su) = YeraltiSuyu.Durum(_project, borehole);
        var report = _project.Report.General;
        var ground = report.UseMaximumBasePressure && report.MaximumBasePressure > 0m
            ? report.MaximumBasePressure
            : report.UseAverageBasePressure && report.AverageBasePressure > 0m
                ? report.AverageBasePressure : _project.Building.AveragePressure;

        var zarflar = new List<KazikTemelleriBridge.ZarfSatiri>();
        // Kinematic envelopes are read only if the seismic module has been built; any exception
        // while reading them is swallowed, so the pile module gets an empty list instead of
        // failing.
        if (_sismikModul != null)
        {
            try
            {
                foreach (var zarf in _sismikModul.KazikKinematikZarflari(out _, out _))
                    zarflar.Add(new KazikTemelleriBridge.ZarfSatiri(zarf.Ad, zarf.Noktalar));
            }
            catch { }
        }

        // Reaction elements come from the 2D settlement data, not from the pile module.
        var reactionElements = _project.TwoDSettlement.StructuralReactionElements;

        var bridgeVeri = KazikTemelleriBridge.VeriKur(
            borehole, katlar, temasVar, su,
            _project.Soil.Sds, _project.Soil.Mw, ground,
            _project.Building.FoundationPlanPolygon, zarflar, _project.Building,
            reactionElements, _project.Settlement,
            _project.Soil.SelectedSiteClass, _project.Report.Afad.Dts, _project.Report.Afad.Bys,
            _project.Site, _project.Report.General, _project);
        bridgeVeri.CptJson = CptCiktiMetni(bridgeVeri.Uyarilar);
        return bridgeVeri;
    }

    // ==================== LICENSE / SHELL UI ====================

    public MainForm(LicenseSession lisans) : this()
    {
        // The parameterless constructor has already run, so the dashboard may or may not exist,
        // hence the null-conditional calls; _lisans is assigned first because
        // ModulSekmeleriniAyarla and LisansBilgisiniYaz read it.
        _lisans = lisans;
        _dashboardModul?.LisansBilgisiniGoster(lisans.Info);
        _dashboardModul?.RaporlariYukleAsync(lisans);
        ModulSekmeleriniAyarla(lisans.Info.Modules);
        lisans.ExpiringSoon += LisansBitisYaklasiyor;
        lisans.Ended += LisansBitti;
        // The session is started and the license text written only when the form is first shown,
        // after tabs have been pruned and the expiry handlers attached.
        Shown += (_, _) =>
        {
            lisans.Start();
            LisansBilgisiniYaz();
        };
    }

    private void LisansBilgisiniYaz()
    {
        // Requires _lisans to be set; it is called from the Shown handler attached by the license
        // constructor.
        var i = _lisans!.Info;
        textBox1.Text = string.Join(Environment.NewLine,
            OrtakDil.K("Kullanıcı: {0} ({1})", i.Name, i.Email),
            OrtakDil.K("Firma: {0}", i.Company),
            OrtakDil.K("Bilgisayar: {0}", i.DeviceName),
            OrtakDil.Metin("Modüller:") + $" geo={i.Modules.Geo} jet={i.Modules.Jet} renvefen={i.Modules.Renvefen} ist={i.Modules.Ist} İksa={i.Modules.Iksa} Kazık={i.Modules.Kazik} Sızma={i.Modules.Leak} Veri Raporu={i.Modules.VeriR}  Zemin Dinamiği{i.Modules.ZeminD}",
            // Zaman dilimine bakılmaksızın yerel saate çevrilerek göster
            OrtakDil.K("Lisans bitişi: {0}", i.LicenseExpiresAt.ToLocalTime().ToString("dd.MM.yyyy HH:mm")),
            OrtakDil.K("Oturum bitişi: {0}", i.SessionExpiresAt.ToLocalTime().ToString("dd.MM.yyyy HH:mm")));
    }

    private void ModulSekmeleriniAyarla(ModulesDto m)
    {
        var s = _lisans!.Info;
        // Only the roles betaUser and admin, compared case-insensitively, keep any module tabs;
        // any other role sees a message and loses every tab listed in ModulMenusuKaldir, which
        // leaves the dashboard.
        if (!string.Equals(s.Role, "betaUser", StringComparison.OrdinalIgnoreCase) &&
            !string.Equals(s.Role, "admin", StringComparison.OrdinalIgnoreCase))
        {
            MessageBox.Show(OrtakDil.Metin("Bu yazılım sadece beta test süresince bazı kullanıcılara açıktır."));
            ModulMenusuKaldir();
            return;
        }

        // Each module flag equal to zero removes its tab; any other value keeps it.
        if (m.Geo == 0) tabMain.TabPages.Remove(tabSoil);
        if (m.Iksa == 0) tabMain.TabPages.Remove(tabShoring);
        if (m.Ist == 0) tabMain.TabPages.Remove(tabRetaining);
        if (m.Jet == 0) tabMain.TabPages.Remove(tabImprovement);
        if (m.Kazik == 0) tabMain.TabPages.Remove(tabPile);
        if (m.Leak == 0) tabMain.TabPages.Remove(tabSizma);
        if (m.Renvefen == 0) tabMain.TabPages.Remove(tabSlope);
        if (m.VeriR == 0) tabMain.TabPages.Remove(tabVeriRaporu);
        if (m.ZeminD == 0) tabMain.TabPages.Remove(tabDynamics);
    }

    private void LisansBitisYaklasiyor(object? sender, EventArgs e)
    {
        // Remaining seconds are rounded up to whole minutes with a floor of 1, so 61 seconds shows
        // 2 and 0 or a missing session shows 1.
        var dk = Math.Max(1, (int)Math.Ceiling((_lisans?.RemainingSec ?? 0) / 60.0));
        MessageBox.Show(this, OrtakDil.K("Oturum süreniz yaklaşık {0} dakika içinde dolacak. Lütfen çalışmanızı kaydedin.", dk) + "\n\n" + OrtakDil.Metin("Süre dolunca program kapanacak ve tekrar giriş yapmanız gerekecek."));
    }

    private void LisansBitti(object? sender, LicenseEndedEventArgs e)
    {
        // After the user dismisses the message, Close runs the form's normal closing path.
        MessageBox.Show(this, e.Message + "\n\n" + OrtakDil.Metin("Program kapatılacak."));
        Close();
    }

    private void ModulleriSifirla()
    {
        // Menu bindings are dropped and the bound-tab set is cleared so ModuluKur binds menus
        // again for the rebuilt modules.
        _modulMenu?.HepsiniKaldir();
        _modulMenuBagliSekmeler.Clear();

        // Each module is disposed, its field nulled and its tab emptied, so ModuluKurIc sees null
        // and builds it again on demand.
        _retainingWorkspace?.Dispose();
        _retainingWorkspace = null;
        tabRetaining.Controls.Clear();

        _shoringWorkspace?.Dispose();
        _shoringWorkspace = null;
        tabShoring.Controls.Clear();

        _slopeWorkspace?.Dispose();
        _slopeWorkspace = null;
        tabSlope.Controls.Clear();
        _sismikModul?.Dispose();
        _sismikModul = null;
        tabDynamics.Controls.Clear();

        _improvementModul?.Dispose();
        _improvementModul = null;
        tabImprovement.Controls.Clear();

        _kazikModul?.Dispose();
        _kazikModul = null;
        tabPile.Controls.Clear();

        _veriRaporuModul?.Dispose();
        _veriRaporuModul = null;
        tabVeriRaporu.Controls.Clear();

        _garnerexModul?.Dispose();
        _garnerexModul = null;
        tabSizma.Controls.Clear();

        CptPenceresiniAt();

        _dashboardModul?.Dispose();
        _dashboardModul = null;
        tabDashBoard.Controls.Clear();

        // Only the selected tab is rebuilt at once; the others are rebuilt when selected, through
        // the handler in ModulTembelKurulumunuBagla.
        ModuluHazirla(tabMain.SelectedTab);
    }

    private void ModuluHazirla(TabPage? sekme)
    {
        if (sekme == null) return;

        // The previous flag value is restored in finally rather than set to false, so a nested
        // call does not clear an outer loading phase, and an exception from ModuluKur still
        // restores it.
        bool oncekiYukleme = _loading;
        _loading = true;
        try { ModuluKur(sekme); }
        finally
        {
            _loading = oncekiYukleme;
        }
    }

    private void ModulMenusuBagla(TabPage sekme, Control modul)
    {
        if (modul == null) return;
        // The menu binder is created on first use and given YeniModulProjesi as its callback for
        // starting a new module project.
        if (_modulMenu == null)
        {
            _modulMenu = new ModulMenuBaglayici(menuMain, mnuReportDrawing, mnuHelp, YeniModulProjesi);
        }

        // Binding failures are swallowed so a menu problem does not stop the module from being
        // shown.
        try { _modulMenu.Bagla(sekme, modul); } catch { }
    }

    private void ModulMenusuKaldir()
    {
        tabMain.TabPages.Remove(tabSoil);
        tabMain.TabPages.Remove(tabShoring);
        tabMain.TabPages.Remove(tabRetaining);
        tabMain.TabPages.Remove(tabImprovement);
        tabMain.TabPages.Remove(tabPile);
        tabMain.TabPages.Remove(tabSizma);
        tabMain.TabPages.Remove(tabSlope);
        tabMain.TabPages.Remove(tabVeriRaporu);
        tabMain.TabPages.Remove(tabDynamics);
    }

    private void ModuluKur(TabPage sekme)
    {
        ModuluKurIc(sekme);

        Control? modul = null;
        // Only tabs with an embedded module map to a control; the dashboard and soil tabs get none
        // and so no module menu.
        if (sekme == tabRetaining) modul = _retainingWorkspace;
        else if (sekme == tabShoring) modul = _shoringWorkspace;
        else if (sekme == tabSlope) modul = _slopeWorkspace;
        else if (sekme == tabDynamics) modul = _sismikModul;
        else if (sekme == tabImprovement) modul = _improvementModul;
        else if (sekme == tabPile) modul = _kazikModul;
        else if (sekme == tabVeriRaporu) modul = _veriRaporuModul;
        else if (sekme == tabSizma) modul = _garnerexModul;

        // The set keeps a tab's menus from being bound twice when the tab is selected again.
        if (modul != null && !_modulMenuBagliSekmeler.Contains(sekme))
        {
            _modulMenuBagliSekmeler.Add(sekme);
            ModulMenusuBagla(sekme, modul);
        }
    }

    private void YeniModulProjesi(TabPage sekme)
    {
        // The default button is No; any answer other than Yes returns with nothing changed.
        if (Mesaj.Show(this,
                "Bu modülün TÜM verisi silinip boş bir proje ile başlanacak. Ana projenin diğer modülleri etkilenmez.\r\n\r\nDevam edilsin mi?",
                "Yeni Proje", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
            return;

        bool oncekiYukleme = _loading;
        _loading = true;
        try
        {
            // Each branch clears the module's stored data and disposes its instance, so ModuluKur
            // below builds a new empty module from the cleared data; the retaining module is reset
            // with a new RetainingModuleData object rather than an empty string.
            if (sekme == tabRetaining)
            {
                _project.RetainingStructures = new RetainingModuleData();
                _retainingWorkspace?.Dispose();
                _retainingWorkspace = null;
            }
            else if (sekme == tabShoring)
            {
                _project.ShoringModuleJson = string.Empty;
                _shoringWorkspace?.Dispose();
                _shoringWorkspace = null;
            }
            else if (sekme == tabSlope)
            {
                _project.SlopeModuleJson = string.Empty;
                _slopeWorkspace?.Dispose();
                _slopeWorkspace = null;
            }
            else if (sekme == tabDynamics)
            {
                _project.SismikModuleJson = string.Empty;
                _sismikModul?.Dispose();
                _sismikModul = null;
            }
            else if (sekme == tabImprovement)
            {
                _project.ImprovementModuleJson = string.Empty;
                _improvementModul?.Dispose();
                _improvementModul = null;
            }
            else if (sekme == tabPile)
            {
                _project.PileModuleJson = string.Empty;
                _kazikModul?.Dispose();
                _kazikModul = null;
            }
            else if (sekme == tabVeriRaporu)
            {
                _project.VeriRaporuModuleJson = string.Empty;
                _veriRaporuModul?.Dispose();
                _veriRaporuModul = null;
            }
            else if (sekme == tabSizma)
            {
                _project.GroundwaterModuleJson = string.Empty;
                _garnerexModul?.Dispose();
                _garnerexModul = null;
            }
            else
            {
                // Tabs without a resettable module end here; finally still restores _loading, and
                // the project is not marked dirty.
                return;
            }

            // Unbinding the old menus and removing the tab from the set lets ModuluKur bind the
            // new instance's menus.
            _modulMenu?.Kaldir(sekme);
            _modulMenuBagliSekmeler.Remove(sekme);
            sekme.Controls.Clear();
            ModuluKur(sekme);
        }
        finally
        {
            _loading = oncekiYukleme;
        }

        // The project is marked dirty here because the module's own change event was ignored while
        // _loading was set during the rebuild.
        _modulMenu?.Guncelle(tabMain.SelectedTab);
        _dirty = true;
        UpdateWindowTitle();
    }

    /// <summary>
    /// Each branch builds its module only when its field is null, so selecting a tab again reuses
    /// the existing instance.
    /// </summary>
    private void ModuluKurIc(TabPage sekme)
    {
        if (sekme == tabRetaining)
        {
            if (_retainingWorkspace == null) InitializeRetainingModule();
        }
        else if (sekme == tabShoring)
        {
            if (_shoringWorkspace == null) InitializeShoringModule();
        }
        else if (sekme == tabSlope)
        {
            if (_slopeWorkspace == null) InitializeSlopeModule();
        }
        else if (sekme == tabDynamics)
        {
            if (_sismikModul == null) InitializeSismikModule();
        }
        else if (sekme == tabImprovement)
        {
            if (_improvementModul == null) InitializeImprovementModule();
        }
        else if (sekme == tabPile)
        {
            if (_kazikModul == null) InitializePileModule();
        }
        else if (sekme == tabVeriRaporu)
        {
            if (_veriRaporuModul == null) InitializeVeriRaporuModule();
        }
        else if (sekme == tabSizma)
        {
            if (_garnerexModul == null) InitializeGarnerexModule();
        }
        else if (sekme == tabDashBoard)
        {
            if (_dashboardModul == null) InitializeDashboardModule();
        }
    }

    private void ModulTembelKurulumunuBagla()
    {
        // Each tab switch prepares the newly selected tab under _loading, then refreshes the
        // module menu for it.
        tabMain.SelectedIndexChanged += (_, _) =>
        {
            ModuluHazirla(tabMain.SelectedTab);
            _modulMenu?.Guncelle(tabMain.SelectedTab);
        };
    }

    private void RaporSablonlariMenusunuKur()
    {
        var it = new ToolStripMenuItem(OrtakDil.Sec("Rapor şablonları…",
                                                    "Report templates…"));
        it.Click += (_, _) => RaporSablonlariniAc();

        ((ToolStripDropDownItem)mnuReportDrawing).DropDownItems.Add(new ToolStripSeparator());
        ((ToolStripDropDownItem)mnuReportDrawing).DropDownItems.Add(it);

        // The handler updates the item text whenever OrtakDil raises Degisti.
        OrtakDil.Degisti += () =>
        {
            it.Text = OrtakDil.Sec("Rapor şablonları…", "Report templates…");
        };
    }

    private void RaporSablonlariniAc()
    {
        // Only one templates window is kept: a live one is brought forward and focused, and a null
        // or disposed one is replaced by a new owned window.
        if (_raporSablonlariForm is { IsDisposed: false })
        {
            _raporSablonlariForm.BringToFront();
            _raporSablonlariForm.Focus();
            return;
        }

        _raporSablonlariForm = new RaporSablonlariForm();
        _raporSablonlariForm.Show(this);
    }

    /// <summary>
    /// Formats with RTr's culture and at most three decimals, dropping trailing zeros; for example
    /// 2.500 becomes 2.5 written with RTr's decimal separator.
    /// </summary>
    private static string RF(decimal v, string bicim = "0.###") => v.ToString(bicim, RTr);
    private static string RF(double v, string bicim = "0.###") => v.ToString(bicim, RTr);
}
