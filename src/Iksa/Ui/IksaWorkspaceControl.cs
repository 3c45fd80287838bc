/*
 * Hosts a project editor as a tabbed workspace: a menu bar and a section strip sit above a row of
 * tab buttons and a TabControl whose headers are hidden, so the buttons, the menu items, the
 * previous/next buttons and Ctrl+Left/Right are the only ways to move between its sixteen pages.
 * AddOrReplaceTabs rebuilds every page from the current ProjectModel whenever the active section
 * changes or data is imported. Each editor page reports edits through MarkProjectChanged, which
 * drops stored results that no longer match their inputs, raises ModulKirlendi and refreshes the
 * previews and the top-bar summary. An analysis run drives a separate progress window through
 * start, per-stage and completion callbacks. Completion runs checks, concrete design and quantity
 * calculations in turn, then shows the guard findings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using QuadeLin.Ortak;
using Renvefen.Core.Integration;
using Iksa.Core.Domain;
using Iksa.Core.Services;
using Iksa.Core.Services.Bekci;
using Iksa.Core.Services.ConcreteDesign;
using Iksa.Ui.Controls;
using Iksa.Ui.Dialogs;
using Iksa.Ui.DesignerPilot;

namespace Iksa.Ui;

/// <summary>
/// İksa çalışma alanı: üstte menü ve cephe şeridi, altında sekme düğmeleri ve etkin sekmenin içeriği.
/// </summary>
public sealed class IksaWorkspaceControl : UserControl
{
    /// <summary>
    /// The model every page edits; the Create*Tab methods bind each new page to it, and the menu
    /// handlers and import methods write to it directly.
    /// </summary>
    private ProjectModel _project;
    /// <summary>
    /// Page controls kept so other pages, the progress sequence and the import methods can call
    /// into them; AddOrReplaceTabs replaces them on every rebuild, so a reference is only good
    /// until the next rebuild.
    /// </summary>
    private AnalysisSectionControl? _analysisSection;
    private ConcreteSteelDesignSectionControl? _concreteSteelSection;
    private ChecksSectionControl? _checkSection;
    private OverallStabilitySectionControl? _stabilitySection;
    private MetrajSectionControl? _metrajSection;
    private PlanSectionControl? _planSection;
    private ExcavationSectionControl? _excavationSection;
    /// <summary>
    /// Progress window created once in the constructor and reused for every run; the label, bar and
    /// percent label fields below point at controls inside it.
    /// </summary>
    private Form? _analyzingForm;
    private Label? _analyzingLabel;
    private ProgressBar? _analyzingProgressBar;
    private Label? _analyzingPercentLabel;
    /// <summary>
    /// Project the section strip was last bound to; AddOrReplaceTabs compares it with _project to
    /// choose between rebinding and reloading the strip.
    /// </summary>
    private ProjectModel? _interactiveProject;
    /// <summary>
    /// Same object as _contentLayout, assigned in the constructor; UpdateDenetimOzeti resizes its
    /// third row to show or hide the warning label, and returns early while this is null.
    /// </summary>
    private TableLayoutPanel _mainLayout;
    /// <summary>
    /// Invoked at the end of MarkProjectChanged; AddOrReplaceTabs resets it to null on every
    /// rebuild.
    /// </summary>
    private Action? _workspaceDataChanged;
    private CalculationConsoleControl? _console;
    /// <summary>
    /// Result pushed to every ResultPreviewControl by UpdateProjectPreview; cleared on each rebuild
    /// and on every project change.
    /// </summary>
    private InitialStressAnalysisResult? _stressAnalysis;
    /// <summary>
    /// True while AddOrReplaceTabs builds pages; AddOrReplaceTabs, UpdateProjectPreview and
    /// MarkProjectChanged all return at once while it is set, so notifications raised during the
    /// build are ignored.
    /// </summary>
    private bool _isLoadingWorkspace;
    /// <summary>
    /// Set around a rebuild caused by switching sections, so MarkProjectChanged ignores
    /// notifications fired during it and no stored results are invalidated and ModulKirlendi is not
    /// raised.
    /// </summary>
    private bool _isSelectingSectionFromShoring;
    /// <summary>
    /// Backing field for ZeminAktarimIsteniyor; kept here because the soil page is replaced on
    /// every rebuild.
    /// </summary>
    private Action? _soilTransferRequested;
    private SoilSectionControl? _soilSection;

    /// <summary>
    /// Concrete design verdicts; CompleteAnalyzingOverlay stores the active section's verdict, and
    /// BekciDenetimi reads the store when tasarimtek is true.
    /// </summary>
    private readonly StampedResultStore<BetonarmeDenetimKaydi> _betonarmeDefteri = BetonarmeBekcisi.Defter();
    /// <summary>
    /// Analysis outcomes per section, built with an input-signature function over project and
    /// section; ReplaceStaleResults asks it for sections whose outcome no longer matches, and
    /// IsCurrent checks a single section.
    /// </summary>
    private readonly StampedResultStore<SectionAnalysisOutcome> _analysisStore =
        new StampedResultStore<SectionAnalysisOutcome>((project, section) => InputSignature.Analysis(project, section));
    /// <summary>
    /// Stability results per section, built with the design signature rather than the analysis one.
    /// </summary>
    private readonly StampedResultStore<ShoringStabilityResult> _stabilityStore =
        new StampedResultStore<ShoringStabilityResult>((project, section) => InputSignature.Design(project, section));
    /// <summary>
    /// Results of the type IksaNewmarkSonucu per section, also built with the design signature;
    /// GetCurrentNewmark only hands them out while current.
    /// </summary>
    private readonly StampedResultStore<IksaNewmarkSonucu> _newmarkStore =
        new StampedResultStore<IksaNewmarkSonucu>((project, section) => InputSignature.Design(project, section));
    /// <summary>
    /// Every preview created by AddReadOnlyTab, two per wrapped page; UpdateProjectPreview redraws
    /// them and AddOrReplaceTabs disposes and clears them before a rebuild.
    /// </summary>
    private readonly List<ProjectPreviewControl> _previews = new();
    /// <summary>
    /// One button per page, in page order; the button click handlers and UpdateTabCommands rely on
    /// button i matching tab page i.
    /// </summary>
    private readonly List<Button> _tabButtons = new();

    private IContainer? components;
    private TableLayoutPanel _rootLayout = null!;
    private MenuStrip _menuStrip = null!;
    private ToolStripMenuItem _menuVeriGirisi = null!;
    private ToolStripMenuItem _menuMalzemeler = null!;
    private ToolStripMenuItem _menuDuvar = null!;
    private ToolStripMenuItem _menuKazi = null!;
    private ToolStripMenuItem _menuZemin = null!;
    private ToolStripMenuItem _menuAnkraj = null!;
    private ToolStripMenuItem _menuPayanda = null!;
    private ToolStripMenuItem _menuYuk = null!;
    private ToolStripMenuItem _menuSistemAsamalari = null!;
    private ToolStripMenuItem _menuAnaliz = null!;
    private ToolStripMenuItem _menuAsamaliAnaliz = null!;
    private ToolStripMenuItem _menuKontroller = null!;
    private ToolStripMenuItem _menuTasarim = null!;
    private ToolStripMenuItem _menuBetonarme = null!;
    private ToolStripMenuItem _menuMetraj = null!;
    private ToolStripMenuItem _menuAyarlar = null!;
    private ToolStripMenuItem _menuBilgi = null!;
    private ToolStripMenuItem _menuGorunumRenkleri = null!;
    private ToolStripMenuItem _menuYonetmelik = null!;
    private ToolStripMenuItem _menuGenelAyarlar = null!;
    private ToolStripMenuItem _menuYardim = null!;
    private ToolStripMenuItem _menuHakkinda = null!;
    private ToolStripSeparator _menuYardimAyraci = null!;
    private ToolStripMenuItem _menuSurumBilgisi = null!;
    private ToolStripLabel _stageSummaryLabel = null!;
    private ToolStripLabel _topbarHintLabel = null!;
    private TableLayoutPanel _contentLayout = null!;
    private SectionStripControl _sectionStrip = null!;
    private TableLayoutPanel _tabRow = null!;
    private FlowLayoutPanel _tabButtonsPanel = null!;
    private TableLayoutPanel _tabCommands = null!;
    private Button _previousTabButton = null!;
    private Label _tabCounterLabel = null!;
    private Button _nextTabButton = null!;
    private Label _denetimOzetiLabel = null!;
    private TabControl _tabs = null!;

    /// <summary>
    /// Raised by MarkProjectChanged for each accepted edit, after stale stored results have been
    /// dropped.
    /// </summary>
    public event EventHandler? ModulKirlendi;

    /// <summary>
    /// Read on every access, so callers handed this getter as a delegate always see the latest
    /// SetOutcomes.
    /// </summary>
    private IReadOnlyList<SectionAnalysisOutcome> Outcomes => _analysisStore.Ordered(_project);

    private Form? OwnerForm => FindForm();

    public ProjectModel Proje => _project;

    /// <summary>
    /// Setting this also forwards it to the current soil page; CreateSoilTab forwards it again
    /// after each rebuild, so the value survives page replacement.
    /// </summary>
    public Action? ZeminAktarimIsteniyor
    {
        get => _soilTransferRequested;
        set
        {
            _soilTransferRequested = value;
            // The soil page gets a wrapper that calls the delegate set here; setting null clears
            // the page's delegate too.
            if (_soilSection is not null)
                _soilSection.ZeminAktarimIsteyen = value is null ? null : () => value.Invoke();
        }
    }

    /// <summary>
    /// Order matters: InitializeComponent creates every control the later steps use,
    /// BuildTabButtons fills _tabButtonsPanel, and _mainLayout must be set before AddOrReplaceTabs
    /// ends in UpdateDenetimOzeti.
    /// </summary>
    public IksaWorkspaceControl(ProjectModel project)
    {
        _project = project;
        InitializeComponent();
        // This first binding is short-lived: the first AddOrReplaceTabs sees _interactiveProject
        // still null and rebinds the strip to OnSectionSelected.
        _sectionStrip.Bind(_project, OnSectionStripChanged);
        BuildTabButtons();
        _mainLayout = _contentLayout;
        // The progress window is built once here; ShowAnalyzingOverlay and
        // CompleteAnalyzingOverlay only show and hide it.
        var ekran = new AnalizYuklemePenceresi();
        _analyzingForm = ekran;
        _analyzingLabel = ekran.bildirimLabel;
        _analyzingProgressBar = ekran.AlaliProgresBar;
        _analyzingPercentLabel = ekran.alaliNetLabel;
        AddOrReplaceTabs();
        UpdateTopbarState();
        DilUygulayici.Uygula(this);
    }

    /// <summary>
    /// The data-entry, analysis and design menu items only switch pages; SelectTab matches by page
    /// Name, which AddOrReplaceTabs fills from the page title when empty.
    /// </summary>
    private void OnMenuMalzemelerClick(object? sender, EventArgs e)
    {
        SelectTab(Baslik.AddMalzemeler);
    }

    private void OnMenuDuvarClick(object? sender, EventArgs e)
    {
        SelectTab(Baslik.AddDuvar);
    }

    private void OnMenuKaziClick(object? sender, EventArgs e)
    {
        SelectTab(Baslik.AddKazi);
    }

    private void OnMenuZeminClick(object? sender, EventArgs e)
    {
        SelectTab(Baslik.AddZemin);
    }

    private void OnMenuAnkrajClick(object? sender, EventArgs e)
    {
        SelectTab(Baslik.AddAnkraj);
    }

    private void OnMenuPayandaClick(object? sender, EventArgs e)
    {
        SelectTab(Baslik.AddPayanda);
    }

    private void OnMenuYukClick(object? sender, EventArgs e)
    {
        SelectTab(Baslik.AddYuk);
    }

    private void OnMenuSistemAsamalariClick(object? sender, EventArgs e)
    {
        SelectTab(Baslik.AddSistemAsamalari);
    }

    private void OnMenuAsamaliAnalizClick(object? sender, EventArgs e)
    {
        SelectTab(Baslik.AddAnaliz);
    }

    private void OnMenuKontrollerClick(object? sender, EventArgs e)
    {
        SelectTab(Baslik.AddKontroller);
    }

    private void OnMenuBetonarmeClick(object? sender, EventArgs e)
    {
        SelectTab(Baslik.AddBetonarme);
    }

    private void OnMenuMetrajClick(object? sender, EventArgs e)
    {
        SelectTab(Baslik.AddMetraj);
    }

    private void OnMenuBilgiClick(object? sender, EventArgs e)
    {
        OrtakMesaj.Goster(OwnerForm, Dilc.GenelMenuBilgiMetni(), Dilc.GenelMenuBilgiBaslik());
    }

    private void OnMenuGorunumRenkleriClick(object? sender, EventArgs e)
    {
        OpenDisplayColorSettings();
    }

    /// <summary>
    /// The new code is written only when the dialog is accepted and the choice differs. It
    /// refreshes the previews but does not go through MarkProjectChanged, so stored results are
    /// kept.
    /// </summary>
    private void OnYonetmelikMenuClick(object? sender, EventArgs e)
    {
        using var form = new YonetmelikSecDiyalogu(Dilc.YonetmelikBaslik(), _project.AnalysisOptions.TasarimYonetmeligi);
        if (form.ShowDialog(OwnerForm) != DialogResult.OK) return;
        if (form.Secili == _project.AnalysisOptions.TasarimYonetmeligi) return;

        _project.AnalysisOptions.TasarimYonetmeligi = form.Secili;
        UpdateProjectPreview(Dilc.YonetmelikDegisti());
    }

    /// <summary>
    /// The follow-up action runs only on OK; the using disposes the form either way.
    /// </summary>
    private void OnGenelAyarlarMenuClick(object? sender, EventArgs e)
    {
        var ayarlar = AyarSayfasiOlustur();
        using var settingsForm = ayarlar.penel;
        if (settingsForm.ShowDialog(OwnerForm) == DialogResult.OK)
            ayarlar.sonra();
    }

    /// <summary>
    /// Returns the form and its follow-up action separately, so a host can show the form itself and
    /// call the action after the form is accepted.
    /// </summary>
    public (Form penel, Action sonra) AyarSayfasiOlustur()
    {
        var settingsForm = new SettingsForm();
        return (settingsForm, AyarlariSonraUygula);
    }

    private void OnHakkindaMenuClick(object? sender, EventArgs e)
    {
        OrtakMesaj.Goster(
            OwnerForm,
            Dilc.GenelMenuHakkindaMetni(),
            Dilc.GenelMenuHakkindaBaslik(),
            MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    private void OnSurumBilgisiMenuClick(object? sender, EventArgs e)
    {
        OrtakMesaj.Goster(
            OwnerForm,
            Dilc.GenelMenuSurumMetni(),
            Dilc.GenelMenuSurumBaslik(),
            MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    /// <summary>
    /// Runs after every page change from any source. It updates the hint text, lets the concrete
    /// page refresh its wall type when that page becomes current, and recolours the buttons.
    /// </summary>
    private void OnTabSelectedIndexChanged(object? sender, EventArgs e)
    {
        if (_tabs.SelectedTab is not null)
            _topbarHintLabel.Text = Dil.C(Dilc.ModulAciklama(), _tabs.SelectedTab.Text);
        if (_tabs.SelectedTab?.Name == Baslik.AddBetonarme)
            _concreteSteelSection?.RefreshWallType();
        UpdateTabCommands();
    }

    /// <summary>
    /// Button order must match the page order in AddOrReplaceTabs, because a button selects its
    /// page by index, not by the tab name stored in Tag.
    /// </summary>
    private void BuildTabButtons()
    {
        var tabs = new (string Label, string TabName)[]
        {
            (Baslik.DugmeMalzemeler, Baslik.AddMalzemeler),
            (Baslik.DugmeDuvar, Baslik.AddDuvar),
            (Baslik.DugmeKazi, Baslik.AddKazi),
            (Baslik.DugmeZemin, Baslik.AddZemin),
            (Baslik.DugmeAnkraj, Baslik.AddAnkraj),
            (Baslik.DugmePayanda, Baslik.AddPayanda),
            (Baslik.DugmeYuk, Baslik.AddYuk),
            (Baslik.DugmeSistemAsamalari, Baslik.AddSistemAsamalari),
            (Baslik.DugmeAnaliz, Baslik.AddAnaliz),
            (Baslik.DugmeStabilite, Baslik.AddStabilite),
            (Baslik.DugmeKontroller, Baslik.AddKontroller),
            (Baslik.DugmeBetonarme, Baslik.AddBetonarme),
            (Baslik.DugmePlan, Baslik.AddPlan),
            (Baslik.DugmeMetraj, Baslik.AddMetraj),
            (Baslik.DugmeDosya, Baslik.AddDosya),
            (Baslik.DugmeCiktilar, Baslik.AddCiktilar)
        };
        for (int i = 0; i < tabs.Length; i++)
        {
            // Copy of i so each click lambda captures its own value; a for-loop variable is shared
            // across iterations, so capturing i directly would give every button the final count.
            int index = i;
            var tab = tabs[i];
            string label = DilUygulayici.Cevir(tab.Label);
            var button = new Button
            {
                Text = label,
                Tag = tab.TabName,
                Height = 32,
                Margin = new Padding(2, 1, 2, 1),
                FlatStyle = FlatStyle.Flat,
                BackColor = Theme.Surface,
                ForeColor = Theme.Text,
                Font = Theme.HeaderFont(8.7f),
                Cursor = Cursors.Hand,
                UseVisualStyleBackColor = false
            };
            // Width is the measured text plus 20 px; a label measuring 80 px gives a 100 px
            // button.
            button.Width = TextRenderer.MeasureText(label, button.Font).Width + 20;
            button.FlatAppearance.BorderColor = Theme.Border;
            button.FlatAppearance.MouseOverBackColor = Color.FromArgb(210, 227, 237);
            button.Click += (_, _) =>
            {
                // Guards against a button with no matching page, for instance while the page list
                // is empty.
                if (index < _tabs.TabPages.Count)
                    _tabs.SelectedIndex = index;
            };
            _tabButtons.Add(button);
            _tabButtonsPanel.Controls.Add(button);
        }
    }

    private void OnPreviousTabClick(object? sender, EventArgs e)
    {
        MoveTab(-1);
    }

    private void OnNextTabClick(object? sender, EventArgs e)
    {
        MoveTab(1);
    }

    /// <summary>
    /// Moves by clamping, not wrapping: with 16 pages, Ctrl+Right on index 15 gives Clamp(16, 0,
    /// 15) = 15, so nothing changes. The empty-list return matters because Clamp with max -1 below
    /// min 0 throws.
    /// </summary>
    private void MoveTab(int offset)
    {
        if (_tabs.TabPages.Count == 0)
            return;
        _tabs.SelectedIndex = Math.Clamp(_tabs.SelectedIndex + offset, 0, _tabs.TabPages.Count - 1);
    }

    private void UpdateTabCommands()
    {
        // SelectedIndex is -1 when nothing is selected; treating it as 0 highlights the first
        // button and keeps the counter at 1.
        int current = Math.Max(0, _tabs.SelectedIndex);
        for (int i = 0; i < _tabButtons.Count; i++)
        {
            bool selected = i == current;
            var button = _tabButtons[i];
            button.BackColor = selected ? Theme.Primary : Theme.Surface;
            button.ForeColor = selected ? Color.White : Theme.Text;
            button.FlatAppearance.BorderColor = selected ? Theme.PrimaryDark : Theme.Border;
        }
        if (_previousTabButton is not null)
            _previousTabButton.Enabled = current > 0;
        if (_nextTabButton is not null)
            _nextTabButton.Enabled = current < _tabs.TabPages.Count - 1;
        // Counter is one-based: index 2 of 16 pages shows 3 and 16 around the localized separator.
        if (_tabs.TabPages.Count > 0)
            _tabCounterLabel.Text = $"{Dilc.SekmeIlerlemesi()}{current + 1}{Dilc.SekmeAra()}{_tabs.TabPages.Count}";
    }

    /// <summary>
    /// Called on the analysis page's AnalysisStarting. It resets the window to 0 percent, positions
    /// it from this control's Bounds, shows it owned by the form, and pumps messages so it paints
    /// right away.
    /// </summary>
    private void ShowAnalyzingOverlay()
    {
        if (_analyzingForm is null || _analyzingLabel is null || _analyzingProgressBar is null)
            return;
        if (_analyzingForm.IsDisposed)
            return;

        _analyzingLabel.Text = Dilc.GenelKosuHazirlaniyor();
        _analyzingProgressBar.Style = ProgressBarStyle.Continuous;
        _analyzingProgressBar.Value = 0;
        _analyzingPercentLabel!.Text = Dilc.GenelKosuBasliyor();
        _analyzingForm.StartPosition = FormStartPosition.Manual;
        _analyzingForm.Location = new Point(
            Bounds.Left + (Bounds.Width - _analyzingForm.Width) / 2,
            Bounds.Top + (Bounds.Height - _analyzingForm.Height) / 2);
        if (!_analyzingForm.Visible)
            _analyzingForm.Show(OwnerForm);
        _analyzingForm.BringToFront();
        Application.DoEvents();
    }

    /// <summary>
    /// Stage progress fills only the first 40 percent of the bar; CompleteAnalyzingOverlay carries
    /// it from 40 to 100. Example: 3 of 8 stages gives (int)(40.0 * 3 / 8) = 15. A zero or negative
    /// total is ignored.
    /// </summary>
    private void UpdateAnalysisProgress(int completedStages, int totalStages)
    {
        if (totalStages <= 0)
            return;

        int progress = (int)(40.0 * completedStages / totalStages);
        int percent = progress;
        string message = $"{Dilc.GenelKosuAsamaOn()}{completedStages}{Dilc.Ayrac()}{totalStages}{Dilc.GenelKosuAsamaSon()}";
        UpdateAnalizYuklemePenceresi(percent, message);
    }

    /// <summary>
    /// Called on AnalysisCompleted. It runs checks, concrete calculations, stores the concrete
    /// verdict, then runs quantities, each in its own try so one failure does not stop the next.
    /// Quantities come after concrete because the quantity page is bound to the concrete page. The
    /// Yavaslat pauses add up to 3800 ms, and the finally hides the window even when a progress
    /// update throws.
    /// </summary>
    private void CompleteAnalyzingOverlay()
    {
        if (_analyzingForm is null)
            return;

        try
        {
            if (_analyzingProgressBar is not null)
                _analyzingProgressBar.Style = ProgressBarStyle.Continuous;

            UpdateAnalizYuklemePenceresi(40, Dilc.GenelKosuFiliz());
            Yavaslat(400);

            UpdateAnalizYuklemePenceresi(50, Dilc.GenelKosuKontrolleri());
            Yavaslat(500);

            // Checks run before the concrete step; a throw here is swallowed and the sequence goes
            // on.
            try { _checkSection?.RunAllChecks(); } catch { }

            UpdateAnalizYuklemePenceresi(65, Dilc.GenelKosuBetonarmeTasa());
            Yavaslat(600);

            UpdateAnalizYuklemePenceresi(75, Dilc.GenelKosuHesaplar());
            Yavaslat(500);

            try { _concreteSteelSection?.RunAllCalculations(); } catch { }

            UpdateAnalizYuklemePenceresi(90, Dilc.GenelKosuDestekOnStok());
            Yavaslat(600);

            try
            {
                // The verdict is stored only against the active section; other sections keep
                // whatever they had.
                var sonuc = _concreteSteelSection?.SonHukum();
                if (sonuc is not null) _betonarmeDefteri.Set(_project, _project.ActiveSection, sonuc);
            }
            catch { }

            UpdateAnalizYuklemePenceresi(95, Dilc.GenelKosuPlanKitabi());
            Yavaslat(500);

            try { _metrajSection?.RunAllCalculations(); } catch { }

            UpdateAnalizYuklemePenceresi(100, Dilc.GenelKosuHazir());
            Yavaslat(700);
        }
        finally
        {
            if (!_analyzingForm.IsDisposed)
                _analyzingForm.Hide();
        }
        // Runs after the window is hidden, with tasarimtek false, so only the per-section findings
        // are gathered; its result is not used here.
        try { BekciDenetimi(); } catch { }
    }

    /// <summary>Bütün cepheler için bekçi bulgularını toplar ve bekçi formunda gösterir.</summary>
    internal bool BekciDenetimi(bool tasarimtek = false)
    {
        // One finding from PalplansCakilabilirlikBekcisi per section, plus one concrete finding
        // from the stored verdicts when tasarimtek is true; the return value is whatever
        // BekciFormu.Goster returns.
        var bulgular = new List<BekciBulgusu>();
        foreach (var cephe in _project.Sections)
            bulgular.Add(PalplansCakilabilirlikBekcisi.Bulgu(_project, cephe));
        if (tasarimtek)
            bulgular.Add(BetonarmeBekcisi.Bulgu(_project, _betonarmeDefteri));
        return BekciFormu.Goster(FindForm(), bulgular, tasarimtek);
    }

    /// <summary>
    /// The bar value is clamped to 0–100 but the label shows the number as passed. Returns without
    /// change if any of the three controls is missing.
    /// </summary>
    private void UpdateAnalizYuklemePenceresi(int yuzde, string mesaj)
    {
        if (_analyzingLabel is null || _analyzingProgressBar is null || _analyzingPercentLabel is null)
            return;

        _analyzingLabel.Text = mesaj;
        _analyzingProgressBar.Value = Math.Clamp(yuzde, 0, 100);
        _analyzingPercentLabel.Text = $"%{yuzde}";
        Application.DoEvents();
    }

    /// <summary>
    /// Waits in 50 ms sleeps, pumping messages after each so the window repaints and user input is
    /// still processed during the wait. Time rounds up to a multiple of 50: 120 ms gives three
    /// sleeps, 150 ms in all.
    /// </summary>
    private static void Yavaslat(int durationMs)
    {
        int stepMs = 50;
        int elapsedMs = 0;

        while (elapsedMs < durationMs)
        {
            Thread.Sleep(stepMs);
            elapsedMs += stepMs;
            Application.DoEvents();
        }
    }

    /// <summary>
    /// Tears down and rebuilds every page from _project. The early return keeps a notification from
    /// a page under construction from starting a nested rebuild.
    /// </summary>
    private void AddOrReplaceTabs()
    {
        if (_isLoadingWorkspace)
            return;
        // A different project object rebinds the strip; the same one only reloads it, for instance
        // after a section was added or renamed.
        if (!ReferenceEquals(_interactiveProject, _project))
        {
            _interactiveProject = _project;
            _sectionStrip.Bind(_project, OnSectionSelected);
        }
        else
        {
            _sectionStrip.Reload();
        }

        // The flag is set only after the strip is handled, so it is set for the page teardown and
        // build below.
        _isLoadingWorkspace = true;
        _stressAnalysis = null;
        _tabs.SuspendLayout();
        // Pages are copied out before Clear so they can still be disposed afterwards.
        var oldTabs = _tabs.TabPages.Cast<TabPage>().ToList();
        _tabs.TabPages.Clear();
        foreach (var oldTab in oldTabs)
            oldTab.Dispose();
        // Previews are disposed and the list emptied so UpdateProjectPreview only touches the new
        // ones.
        foreach (var oldPreview in _previews)
            oldPreview.Dispose();
        _previews.Clear();
        _workspaceDataChanged = null;

        _console = null;

        // Only these four references are cleared here; the check, plan, quantity and soil
        // references are overwritten by their Create methods below.
        _analysisSection = null;
        _stabilitySection = null;
        _concreteSteelSection = null;
        _excavationSection = null;

        // Page order must match the button order in BuildTabButtons, since buttons and MoveTab
        // select by index.
        _tabs.TabPages.Add(CreateMaterialsTab());
        _tabs.TabPages.Add(CreateWallTab());
        _tabs.TabPages.Add(CreateExcavationTab());
        _tabs.TabPages.Add(CreateSoilTab());
        _tabs.TabPages.Add(CreateAnchorTab());
        _tabs.TabPages.Add(CreateStrutTab());
        _tabs.TabPages.Add(CreateSurchargeTab());
        _tabs.TabPages.Add(CreateSystemStagesTab());
        _tabs.TabPages.Add(CreateAnalysisTab());
        _tabs.TabPages.Add(CreateStabilityTab());
        _tabs.TabPages.Add(CreateChecksTab());
        _tabs.TabPages.Add(CreateConcreteSteelTab());
        _tabs.TabPages.Add(CreatePlanTab());
        _tabs.TabPages.Add(CreateMetrajTab());
        _tabs.TabPages.Add(CreateDossierTab());
        _tabs.TabPages.Add(CreateOutputsTab());
        // Pages created with only a title get it as their Name, so SelectTab can find them by
        // name.
        foreach (TabPage page in _tabs.TabPages)
        {
            if (string.IsNullOrEmpty(page.Name))
                page.Name = page.Text;
        }
        DilUygulayici.Uygula(_tabs);
        _tabs.ResumeLayout();
        // Cleared before the calls below, which would otherwise return at once.
        _isLoadingWorkspace = false;

        UpdateTabCommands();
        UpdateProjectPreview(null);
    }

    /// <summary>
    /// Puts an editor under a preview area: the top 58 percent holds a perspective preview beside
    /// either a section preview or a result preview, the bottom 42 percent holds the editor. Both
    /// previews join _previews for later refresh and disposal.
    /// </summary>
    private TabPage AddReadOnlyTab(string title, Control content, bool useResultPreview = false)
    {
        var page = new TabPage(title)
        {
            BackColor = Theme.WindowBack,
            Padding = new Padding(5),
            AutoScroll = false
        };

        var pageLayout = new TableLayoutPanel
        {
            Dock = DockStyle.Fill,
            RowCount = 2,
            ColumnCount = 1,
            BackColor = Theme.WindowBack
        };
        pageLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 58f));
        pageLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 42f));

        var previewPane = new SplitContainer
        {
            Dock = DockStyle.Fill,
            Orientation = Orientation.Vertical,
            SplitterWidth = 5,
            BackColor = Theme.Border
        };
        // The splitter is placed once, on the first resize where the pane is at least 300 px wide.
        // Width 1000 gives preferred 520 and max 1000 − 5 − 80 = 915, so distance 520. Below about
        // 165 px max would drop under 80 and Clamp would throw, which the 300 px threshold avoids;
        // the flag leaves later positions alone.
        bool previewPaneArranged = false;
        previewPane.Resize += (_, _) =>
        {
            if (previewPaneArranged || previewPane.Width < 300)
                return;

            int preferred = (int)(previewPane.Width * 0.52);
            int max = previewPane.Width - previewPane.SplitterWidth - 80;
            previewPane.SplitterDistance = Math.Clamp(preferred, 80, max);
            previewPaneArranged = true;
        };

        var perspectivePreview = new PerspectivePreviewControl
        {
            Dock = DockStyle.Fill,
            Project = _project
        };

        // Dimensions appear only on the materials, wall and excavation pages, matched by title.
        bool showDimensionsForSection =
            title == Baslik.AddMalzemeler ||
            title == Baslik.AddDuvar ||
            title == Baslik.AddKazi;

        ProjectPreviewControl previewPanel;
        if (!useResultPreview)
        {
            var sectionPreview = new SectionPreviewControl();
            sectionPreview.Dock = DockStyle.Fill;
            sectionPreview.Project = _project;
            sectionPreview.ShowDimensions = showDimensionsForSection;
            // The anchor free zone is drawn only on the anchor page.
            sectionPreview.ShowAnchorFreeZone = title == Baslik.AddAnkraj;
            previewPanel = sectionPreview;
        }
        else
        {
            // A result preview also gets the stress result each time UpdateProjectPreview runs.
            var transferPreview = new ResultPreviewControl();
            transferPreview.Dock = DockStyle.Fill;
            transferPreview.Project = _project;
            previewPanel = transferPreview;
        }

        previewPane.Panel1.Controls.Add(perspectivePreview);
        previewPane.Panel2.Controls.Add(previewPanel);
        _previews.Add(perspectivePreview);
        _previews.Add(previewPanel);

        var content2 = new SurfacePanel
        {
            Dock = DockStyle.Fill,
            Padding = new Padding(8)
        };

        content.Dock = DockStyle.Fill;
        content2.Controls.Add(content);

        pageLayout.Controls.Add(previewPane, 0, 0);
        pageLayout.Controls.Add(content2, 0, 1);

        page.Controls.Add(pageLayout);

        return page;
    }

    /// <summary>
    /// Returns during a rebuild. Otherwise it refreshes the summary, pushes the project and stress
    /// result into every preview and redraws it, then runs UpdateTopbarState. A non-blank message
    /// replaces the hint text last, so it wins over anything set above.
    /// </summary>
    private void UpdateProjectPreview(string? message = null)
    {
        if (_isLoadingWorkspace)
            return;

        UpdateAnalysisSummary();
        foreach (var preview in _previews)
        {
            preview.Project = _project;
            if (preview is ResultPreviewControl resultPreview)
                resultPreview.AnalysisResult = _stressAnalysis;
            preview.Invalidate();
        }
        UpdateTopbarState();

        if (!string.IsNullOrWhiteSpace(message))
            _topbarHintLabel.Text = message;
    }

    /// <summary>
    /// Every editor page's change callback ends here. The stress result is dropped, stale stored
    /// results are removed, ModulKirlendi is raised, and the hint shows the message with the
    /// stale-section count appended when it is not zero, e.g. message + prefix + 2 + suffix for two
    /// sections.
    /// </summary>
    private void MarkProjectChanged(string message = "Proje değiştirildi")
    {
        if (_isLoadingWorkspace || _isSelectingSectionFromShoring)
            return;

        _stressAnalysis = null;

        int replaced = ReplaceStaleResults();
        ModulKirlendi?.Invoke(this, EventArgs.Empty);

        UpdateProjectPreview(replaced != 0
            ? $"{message}{Dilc.BayatSonucOn()}{replaced}{Dilc.BayatSonucSon()}"
            : message);
        _workspaceDataChanged?.Invoke();
        _console?.ShowReadyState(_project);
    }

    /// <summary>
    /// Counts distinct sections: a section stale in all three stores counts once, thanks to the
    /// set. Concrete design results are invalidated too but are not counted.
    /// </summary>
    private int ReplaceStaleResults()
    {
        var stale = new HashSet<ShoringSection>();
        foreach (var cephe in _analysisStore.InvalidateStale(_project))
            stale.Add(cephe);
        foreach (var cephe in _stabilityStore.InvalidateStale(_project))
            stale.Add(cephe);
        foreach (var cephe in _newmarkStore.InvalidateStale(_project))
            stale.Add(cephe);
        Iksa.Ui.DesignerPilot.ConcreteSteelDesignSectionControl.InvalidateStale(_project);
        return stale.Count;
    }

    /// <summary>
    /// Accepted colours go through MarkProjectChanged, so a colour change counts as a project edit.
    /// </summary>
    private void OpenDisplayColorSettings()
    {
        using var form = new DisplayColorSettingsForm(_project.DisplayColors);
        if (form.ShowDialog(OwnerForm) != DialogResult.OK)
            return;

        _project.DisplayColors = form.Settings;
        MarkProjectChanged(Dilc.GorunumRenkleriDegisti());
    }

    /// <summary>
    /// Picks the first matching case: no outcomes, any failed, any section without an outcome,
    /// several outcomes, or exactly one. An outcome fails when it did not succeed or not all stages
    /// converged. Example: 5 sections with 3 outcomes, none failed, gives skipped = 2.
    /// </summary>
    private void UpdateAnalysisSummary()
    {
        IReadOnlyList<SectionAnalysisOutcome> outcomes = Outcomes;

        string summary;
        if (outcomes.Count == 0)
        {
            summary = Dilc.GenelOzetAnalizYok();
        }
        else
        {
            int failed = outcomes.Count(x => !x.Succeeded || !x.AllStagesConverged);
            int skipped = _project.Sections.Count - outcomes.Count;
            if (failed > 0)
                summary = $"{Dilc.GenelOzetHataliOn()}{failed}{Dilc.Ayrac()}{outcomes.Count}{Dilc.GenelOzetHataliSon()}";
            else if (skipped > 0)
                summary = $"{skipped}{Dilc.GenelOzetEksikOn()}{outcomes.Count}{Dilc.Ayrac()}{_project.Sections.Count}{Dilc.GenelOzetEksikSon()}";
            else if (outcomes.Count != 1)
                summary = $"{Dilc.GenelOzetCokluOn()}{outcomes.Count}{Dilc.GenelOzetCokluSon()}";
            else
                summary = Dilc.GenelOzetTekCephe();
        }

        // True when any section lacks an outcome or any outcome failed; the label is then red, and
        // green only when every section has a succeeded, fully converged outcome.
        bool readyForStability =
            _project.Sections.Count > outcomes.Count ||
            outcomes.Any(x => !x.Succeeded || !x.AllStagesConverged);
        bool hasNoAnalysis = outcomes.Count == 0;

        if (_stageSummaryLabel is not null)
        {
            _stageSummaryLabel.Text = $"{Dilc.GenelAsamaAnaliziBaslik()}{summary}{Dilc.GenelAsamaAnaliziBaslik()}";
            _stageSummaryLabel.BackColor = (hasNoAnalysis || readyForStability)
                ? Color.FromArgb(176, 42, 24)
                : Color.FromArgb(24, 118, 62);
            _stageSummaryLabel.ForeColor = Color.White;
            _stageSummaryLabel.Font = Theme.HeaderFont(9f);
        }

        UpdateDenetimOzeti(outcomes, hasNoAnalysis);
    }

    /// <summary>
    /// Shows one warning in the content row above the pages, in order: no analysis, then failures,
    /// then sections without an outcome. Failures name the sections with an unstable stage when
    /// there are any, otherwise the failed sections; missing sections use an amber colour instead
    /// of red.
    /// </summary>
    private void UpdateDenetimOzeti(IReadOnlyList<SectionAnalysisOutcome> outcomes, bool hasNoAnalysis)
    {
        if (_mainLayout is null)
            return;

        var analyzed = outcomes.Select(o => o.Section).ToHashSet();
        var missing = _project.Sections.Where(s => !analyzed.Contains(s)).Select(s => s.Name).ToList();
        var failed = outcomes.Where(o => !o.Succeeded || !o.AllStagesConverged).Select(o => o.Section.Name).ToList();

        string? text = null;
        Color color = Color.FromArgb(176, 42, 24);
        if (hasNoAnalysis)
        {
            text = Dil.C(Dilc.UyariAnalizYok());
        }
        else if (failed.Count > 0)
        {
            // Only outcomes with a result are scanned; a section is listed when any of its stages
            // classifies as Unstable.
            var unstable = outcomes
                .Where(o => o.Result is not null && o.Result.Stages.Any(
                    st => StageStabilityClassifier.Classify(st.Stage, st.Analysis).Status == StageStability.Unstable))
                .Select(o => o.Section.Name)
                .ToList();
            text = unstable.Count > 0
                ? Dil.C(Dilc.UyariKararsizAsama(), string.Join(Dilc.ListeAyraci(), unstable))
                : Dil.C(Dilc.UyariYakinsamadi(), string.Join(Dilc.ListeAyraci(), failed));
        }
        else if (missing.Count > 0)
        {
            color = Color.FromArgb(180, 116, 0);
            text = Dil.C(Dilc.UyariAnalizEksik(), string.Join(Dilc.ListeAyraci(), missing));
        }

        bool visible = text is not null;
        _denetimOzetiLabel.Visible = visible;
        if (visible)
        {
            _denetimOzetiLabel.Text = text;
            _denetimOzetiLabel.BackColor = color;
            _denetimOzetiLabel.ForeColor = Color.White;
        }
        // Row 2 of _contentLayout holds this label; its height goes from 0 to 30 px when there is
        // text.
        _mainLayout.RowStyles[2].Height = visible ? 30 : 0;
    }

    /// <summary>
    /// Syncs the active section's support system before recomputing the summary.
    /// </summary>
    private void UpdateTopbarState()
    {
        _project.ActiveSection.SynchronizeSupportSystem();
        UpdateAnalysisSummary();
    }

    /// <summary>
    /// Looks up by Name first and falls back to the visible Text; an unknown name leaves the
    /// selection unchanged.
    /// </summary>
    private void SelectTab(string name)
    {
        var pages = _tabs.TabPages.Cast<TabPage>();
        var page = pages.FirstOrDefault(p => p.Name == name)
            ?? pages.FirstOrDefault(p => p.Text == name);
        if (page is not null)
            _tabs.SelectedTab = page;
    }

    /// <summary>
    /// Converts the external layers and stops with the conversion result if it failed. With sor
    /// true and existing layers, declining the overwrite adds a cancel message to Engeller. Targets
    /// become every section only when the second question is answered No; any other answer keeps
    /// just the active section.
    /// </summary>
    public ZeminAktarimSonucu ZeminAktar(IReadOnlyList<DisZeminTabakasi> disTabakalar, bool sor = true)
    {
        var (katmanlar, sonuc) = ZeminAktarimi.Cevir(disTabakalar);
        if (!sonuc.Basarili)
            return sonuc;

        var mevcut = _project.ActiveSection.SoilLayers;
        if (sor && mevcut.Count > 0
            && OrtakMesaj.Goster(OwnerForm, Dil.C(Dilc.ZeminDegistirSorusu(), mevcut.Count, katmanlar.Count),
                Dilc.ZeminAktarimBaslik(), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
        {
            sonuc.Engeller.Add(Dilc.ZeminAktarimiIptal());
            return sonuc;
        }

        var hedefler = new List<ShoringSection> { _project.ActiveSection };
        if (_project.Sections.Count > 1
            && OrtakMesaj.Goster(OwnerForm, Dil.C(Dilc.ZeminTumCephelerSorusu(), _project.Sections.Count, _project.ActiveSection.Name),
                Dilc.ZeminAktarimBaslik(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
        {
            hedefler = _project.Sections.ToList();
        }

        // Rebuilds the pages so they show the new layers, then marks the change so stale results
        // are dropped.
        ZeminAktarimi.Uygula(_project, hedefler, katmanlar);
        AddOrReplaceTabs();
        MarkProjectChanged(Dil.C(Dilc.ZeminAktarildi(), katmanlar.Count));
        return sonuc;
    }

    /// <summary>
    /// Always turns groundwater on and clamps negative depths to 0. A diagram is chosen only when
    /// none is set: front ≥ back gives Seepage, else Hydrostatic. Example: back 2, front 5 gives
    /// Seepage; back 4, front 1 gives Hydrostatic.
    /// </summary>
    public string SuSeviyeleriniAktar(double arkaDerinlikM, double onDerinlikM)
    {
        var kazi = _project.ActiveSection.Excavation;
        kazi.HasGroundwater = true;
        kazi.BackWaterDepth = Math.Max(0d, arkaDerinlikM);
        kazi.FrontWaterDepth = Math.Max(0d, onDerinlikM);

        string diyagramNotu;
        if (kazi.WaterDiagram == WaterDiagramType.None)
        {
            kazi.WaterDiagram = kazi.FrontWaterDepth >= kazi.BackWaterDepth
                ? WaterDiagramType.Seepage
                : WaterDiagramType.Hydrostatic;
            diyagramNotu = Dil.C(Dilc.SuDiyagramiSecildi(), kazi.WaterDiagram == WaterDiagramType.Seepage
                ? Dil.C(Dilc.SuDiyagramiSizma())
                : Dil.C(Dilc.SuDiyagramiHidrostatik()));
        }
        else
        {
            diyagramNotu = Dil.C(Dilc.SuDiyagramiKorundu());
        }

        AddOrReplaceTabs();
        MarkProjectChanged(Dil.C(Dilc.SuSeviyeleriAktarildi(), _project.ActiveSection.Name));
        return Dil.C(Dilc.SuSeviyeleriOzeti(), _project.ActiveSection.Name, kazi.BackWaterDepth, kazi.FrontWaterDepth, diyagramNotu);
    }

    public string SizmaProfiliniAktar(SizmaSuProfili profil, bool kullan)
    {
        // The profile is used only if asked for and the profile reports Var; otherwise it is
        // stored but not used.
        profil.Kullan = kullan && profil.Var;
        _project.ActiveSection.SizmaSu = profil;
        AddOrReplaceTabs();
        MarkProjectChanged(Dil.C(Dilc.SizmaProfiliAktarildi(), _project.ActiveSection.Name));
        if (!profil.Kullan)
            return Dil.C(Dilc.SizmaProfiliKullanilmiyor(), profil.Asamalar.Count);
        return Dil.C(Dilc.SizmaProfiliKullaniliyor(), profil.Asamalar.Count);
    }

    /// <summary>
    /// True whenever any outcome is stored for the section, current or not; SizmaIcinAnalizGuncel
    /// also requires it to match the current inputs.
    /// </summary>
    public bool SizmaIcinAnalizVar(ShoringSection cephe) => _analysisStore.Get(cephe) is not null;

    public bool SizmaIcinAnalizGuncel(ShoringSection cephe) => _analysisStore.IsCurrent(_project, cephe);

    /// <summary>
    /// Runs the analysis through the analysis page and reports whether the active section's stored
    /// outcome is current afterwards; without an analysis page it returns a message instead.
    /// </summary>
    public string SizmaIcinAnalizKos()
    {
        if (_analysisSection is null)
            return Dil.C(Dilc.SizmaAnalizSekmesiYok());
        _analysisSection.RunAnalysisFromHost();
        var cephe = _project.ActiveSection;
        return SizmaIcinAnalizGuncel(cephe) ? Dil.C(Dilc.GenelKosuOk()) : Dil.C(Dilc.GenelKosuEksik());
    }

    /// <summary>
    /// Ignores an out-of-range index or the already active one. The rebuild runs under the
    /// section-switch flag so it is not treated as an edit, and the finally clears the flag even if
    /// the rebuild throws.
    /// </summary>
    public void SizmaIcinCepheSec(int indeks)
    {
        if (indeks < 0 || indeks >= _project.Sections.Count || indeks == _project.ActiveSectionIndex)
            return;

        _project.ActiveSectionIndex = indeks;
        _isSelectingSectionFromShoring = true;
        try
        {
            AddOrReplaceTabs();
            _topbarHintLabel.Text = Dilc.AktifCephe() + _project.ActiveSection.Name;
        }
        finally
        {
            _isSelectingSectionFromShoring = false;
        }
    }

    private TabPage CreateSurchargeTab()
    {
        var surcharge = new SurchargeSectionControl();
        surcharge.Bind(_project, () => MarkProjectChanged(Dilc.YukDegisti()));
        return AddReadOnlyTab(Baslik.AddYuk, surcharge, false);
    }

    private TabPage CreateSystemStagesTab()
    {
        var stages = new SystemStagesSectionControl();
        stages.Bind(_project, () => MarkProjectChanged(Dilc.SistemAsamalariDegisti()));
        return AddReadOnlyTab(Baslik.AddSistemAsamalari, stages, false);
    }

    /// <summary>
    /// Reports progress before each section with a one-based index, e.g. 1 of 3 first. Pile
    /// reinforcement from the concrete page is used only for bored and secant walls. A section that
    /// throws or returns null keeps whatever result was stored before.
    /// </summary>
    private void RunStabilityForAllSections(Action<int, int> progress)
    {
        var sections = _project.Sections;
        for (int i = 0; i < sections.Count; i++)
        {
            var section = sections[i];
            progress(i + 1, sections.Count);
            try
            {
                bool usesPileRebar = section.WallType is WallType.BoredPile or WallType.SecantPile;
                PileRebar? rebar = usesPileRebar ? _concreteSteelSection?.GetPileRebarForStability() : null;
                var options = _project.AnalysisOptions;
                var result = ShoringStability.Run(OverallStabilityAdapter.Build(
                    _project, section, null, options.StabilitySeismic, Dilc.StabiliteKaynagi(),
                    rebar, options.StabilityIncludeStirrups, options.StabilityTbdyCompliantOnly));
                if (result is not null)
                    _stabilityStore.Set(_project, section, result);
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// The analysis page is not wrapped in the preview layout; its start, stage and completion
    /// events drive the progress window, and SetOutcomes stores its results.
    /// </summary>
    private TabPage CreateAnalysisTab()
    {
        var analysis = new AnalysisSectionControl { Dock = DockStyle.Fill };
        analysis.Bind(
            _project,
            () => UpdateProjectPreview(Dilc.AnalizGuncellendi()),
            () => Outcomes,
            SetOutcomes,
            RunStabilityForAllSections);
        analysis.AnalysisStarting += ShowAnalyzingOverlay;
        analysis.StageProgress += UpdateAnalysisProgress;
        analysis.AnalysisCompleted += CompleteAnalyzingOverlay;
        _analysisSection = analysis;

        var page = new TabPage(Baslik.AddAnaliz)
        {
            BackColor = Theme.WindowBack,
            Padding = new Padding(5),
            AutoScroll = true
        };
        page.Controls.Add(analysis);
        return page;
    }

    /// <summary>
    /// The stability page reads and writes both stores through these delegates; Newmark results
    /// come back through GetCurrentNewmark, so stale ones read as null.
    /// </summary>
    private TabPage CreateStabilityTab()
    {
        var stability = new OverallStabilitySectionControl { Dock = DockStyle.Fill };
        stability.Bind(
            _project,
            () => _concreteSteelSection?.GetPileRebarForStability(),
            _stabilityStore.Get,
            (section, result) => _stabilityStore.Set(_project, section, result),
            GetCurrentNewmark,
            (section, result) => _newmarkStore.Set(_project, section, result),
            section => _newmarkStore.Oku(_project, section));
        _stabilitySection = stability;

        var page = new TabPage(Baslik.AddStabilite)
        {
            BackColor = Theme.WindowBack,
            Padding = new Padding(5),
            AutoScroll = true
        };
        page.Controls.Add(stability);
        return page;
    }

    private TabPage CreateChecksTab()
    {
        var checks = new ChecksSectionControl();
        // Checks get the outcomes getter and the stability store reader, so they always see the
        // latest stored values.
        checks.Bind(_project, () => Outcomes, _stabilityStore.Get);
        _checkSection = checks;

        var page = new TabPage(Baslik.AddKontroller)
        {
            BackColor = Theme.WindowBack,
            Padding = new Padding(5),
            AutoScroll = true
        };
        checks.Dock = DockStyle.Fill;
        page.Controls.Add(checks);
        return page;
    }

    private TabPage CreateConcreteSteelTab()
    {
        var concrete = new ConcreteSteelDesignSectionControl();
        // The concrete page pulls its staged result through GetActiveStagedResult when it needs
        // it.
        concrete.Bind(_project, GetActiveStagedResult);
        _concreteSteelSection = concrete;

        var page = new TabPage(Baslik.AddBetonarme)
        {
            BackColor = Theme.WindowBack,
            Padding = new Padding(5),
            AutoScroll = true
        };
        concrete.Dock = DockStyle.Fill;
        page.Controls.Add(concrete);
        return page;
    }

    private TabPage CreatePlanTab()
    {
        var plan = new PlanSectionControl();
        plan.Bind(_project, () => MarkProjectChanged(Dilc.PlanDegisti()));
        _planSection = plan;

        var page = new TabPage(Baslik.AddPlan)
        {
            BackColor = Theme.WindowBack,
            Padding = new Padding(5),
            AutoScroll = true
        };
        plan.Dock = DockStyle.Fill;
        page.Controls.Add(plan);
        return page;
    }

    private TabPage CreateMetrajTab()
    {
        var metraj = new MetrajSectionControl();
        // The concrete page is passed as a getter, so the quantity page sees the page current at
        // call time, not at bind time.
        metraj.Bind(_project, () => _concreteSteelSection);
        _metrajSection = metraj;

        var page = new TabPage(Baslik.AddMetraj)
        {
            BackColor = Theme.WindowBack,
            Padding = new Padding(5),
            AutoScroll = true
        };
        metraj.Dock = DockStyle.Fill;
        page.Controls.Add(metraj);
        return page;
    }

    private TabPage CreateMaterialsTab()
    {
        var materials = new MaterialsSectionControl();
        materials.Bind(_project, () => MarkProjectChanged(Dilc.MalzemelerDegisti()));
        return AddReadOnlyTab(Baslik.AddMalzemeler, materials, false);
    }

    private TabPage CreateWallTab()
    {
        var wall = new WallSectionControl();
        // The change message ends with the wall type's enum name.
        wall.Bind(_project, () => MarkProjectChanged(Dilc.DuvarTipiDegisti() + _project.ActiveSection.WallType.ToString()));
        return AddReadOnlyTab(Baslik.AddDuvar, wall, false);
    }

    private TabPage CreateExcavationTab()
    {
        var excavation = new ExcavationSectionControl();
        excavation.Bind(_project, () => MarkProjectChanged(Dilc.KaziDegisti()));
        _excavationSection = excavation;
        return AddReadOnlyTab(Baslik.AddKazi, excavation, false);
    }

    private TabPage CreateDossierTab()
    {
        var dossier = new DossierSectionControl { Dock = DockStyle.Fill };
        dossier.Bind(_project, () => MarkProjectChanged(Dilc.DosyaDegisti()));

        var page = new TabPage(Baslik.AddDosya)
        {
            BackColor = Theme.WindowBack,
            Padding = new Padding(5)
        };
        page.Controls.Add(dossier);
        return page;
    }

    private TabPage CreateOutputsTab()
    {
        var outputs = new OutputsSectionControl();
        outputs.Bind(
            _project,
            () => Outcomes,
            _stabilityStore.Get,
            () => _concreteSteelSection?.GetPileRebarForStability(),
            () => BekciDenetimi(true),
            GetCurrentNewmark);

        var page = new TabPage(Baslik.AddCiktilar)
        {
            BackColor = Theme.WindowBack,
            Padding = new Padding(5),
            AutoScroll = true
        };
        outputs.Dock = DockStyle.Fill;
        page.Controls.Add(outputs);
        return page;
    }

    private TabPage CreateSoilTab()
    {
        var soil = new SoilSectionControl();
        // The excavation page reloads from the project before the change is marked.
        soil.Bind(_project, () =>
        {
            _excavationSection?.LoadFromProject();
            MarkProjectChanged(Dilc.ZeminDegisti());
        });
        _soilSection = soil;
        // Forwards the host's soil-transfer delegate to the new page, since each rebuild creates a
        // fresh soil page.
        soil.ZeminAktarimIsteyen = ZeminAktarimIsteniyor is null ? null : () => ZeminAktarimIsteniyor!.Invoke();
        return AddReadOnlyTab(Baslik.AddZemin, soil, false);
    }

    private TabPage CreateAnchorTab()
    {
        var anchor = new AnchorSectionControl();
        anchor.Bind(_project, () => MarkProjectChanged(Dilc.AnkrajDegisti()));
        return AddReadOnlyTab(Baslik.AddAnkraj, anchor, false);
    }

    private TabPage CreateStrutTab()
    {
        var strut = new StrutSectionControl();
        strut.Bind(_project, () => MarkProjectChanged(Dilc.PayandaDegisti()));
        return AddReadOnlyTab(Baslik.AddPayanda, strut, false);
    }

    /// <summary>
    /// Rebuilds for the newly active section, then refreshes with a message naming it.
    /// </summary>
    private void OnSectionStripChanged()
    {
        AddOrReplaceTabs();
        UpdateProjectPreview(Dilc.AktifCephe() + _project.ActiveSection.Name);
        UpdateTopbarState();
    }

    /// <summary>
    /// Copies the global default into this project's option; only the previews refresh, stored
    /// results are kept.
    /// </summary>
    private void AyarlariSonraUygula()
    {
        _project.AnalysisOptions.UseOuSurchargeMethod = GlobalSettings.Load().UseOuSurchargeMethodDefault;
        UpdateProjectPreview(Dilc.AyarlarUygulandi());
    }

    /// <summary>
    /// Strip callback after the first rebuild; runs the rebuild as a section switch, then updates
    /// the top bar.
    /// </summary>
    private void OnSectionSelected()
    {
        _isSelectingSectionFromShoring = true;
        try
        {
            AddOrReplaceTabs();
            _topbarHintLabel.Text = Dilc.AktifCephe() + _project.ActiveSection.Name;
        }
        finally
        {
            _isSelectingSectionFromShoring = false;
        }
        UpdateTopbarState();
    }

    /// <summary>
    /// Replaces the whole store: sections missing from the list lose their earlier outcome.
    /// </summary>
    private void SetOutcomes(IReadOnlyList<SectionAnalysisOutcome> outcomes)
    {
        _analysisStore.Clear();
        foreach (var outcome in outcomes)
            _analysisStore.Set(_project, outcome.Section, outcome);
    }

    /// <summary>
    /// Returns null for a stale result even when one is stored.
    /// </summary>
    private IksaNewmarkSonucu? GetCurrentNewmark(ShoringSection section)
    {
        if (!_newmarkStore.IsCurrent(_project, section))
            return null;
        return _newmarkStore.Get(section);
    }

    /// <summary>
    /// Prefers the stored outcome for the active section, matched by reference; falls back to the
    /// analysis page's current result when there is none.
    /// </summary>
    private StagedAnalysisResult? GetActiveStagedResult()
    {
        var section = _project.ActiveSection;
        return Outcomes.FirstOrDefault(o => ReferenceEquals(o.Section, section))?.Result
            ?? _analysisSection?.CurrentStagedResult;
    }

    /// <summary>
    /// Ctrl+Left and Ctrl+Right move between pages before focused child controls see the keys;
    /// returning true stops further handling.
    /// </summary>
    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
        if (keyData == (Keys.Control | Keys.Left))
        {
            MoveTab(-1);
            return true;
        }
        if (keyData == (Keys.Control | Keys.Right))
        {
            MoveTab(1);
            return true;
        }
        return base.ProcessCmdKey(ref msg, keyData);
    }

    // Designer temizligi
    protected override void Dispose(bool disposing)
    {
        // Disposes the designer component container when disposing explicitly.
        if (disposing && (components is not null))
            components.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the fixed layout: a 27 px menu row over the content, whose rows are a 48 px section
    /// strip, a 42 px button row, a warning row that starts at 0 px and that UpdateDenetimOzeti
    /// resizes to 30, and the pages filling the rest.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        _rootLayout = new TableLayoutPanel();
        _menuStrip = new MenuStrip();
        _menuVeriGirisi = new ToolStripMenuItem();
        _menuMalzemeler = new ToolStripMenuItem();
        _menuDuvar = new ToolStripMenuItem();
        _menuKazi = new ToolStripMenuItem();
        _menuZemin = new ToolStripMenuItem();
        _menuAnkraj = new ToolStripMenuItem();
        _menuPayanda = new ToolStripMenuItem();
        _menuYuk = new ToolStripMenuItem();
        _menuSistemAsamalari = new ToolStripMenuItem();
        _menuAnaliz = new ToolStripMenuItem();
        _menuAsamaliAnaliz = new ToolStripMenuItem();
        _menuKontroller = new ToolStripMenuItem();
        _menuTasarim = new ToolStripMenuItem();
        _menuBetonarme = new ToolStripMenuItem();
        _menuMetraj = new ToolStripMenuItem();
        _menuAyarlar = new ToolStripMenuItem();
        _menuBilgi = new ToolStripMenuItem();
        _menuGorunumRenkleri = new ToolStripMenuItem();
        _menuYonetmelik = new ToolStripMenuItem();
        _menuGenelAyarlar = new ToolStripMenuItem();
        _menuYardim = new ToolStripMenuItem();
        _menuHakkinda = new ToolStripMenuItem();
        _menuYardimAyraci = new ToolStripSeparator();
        _menuSurumBilgisi = new ToolStripMenuItem();
        _stageSummaryLabel = new ToolStripLabel();
        _topbarHintLabel = new ToolStripLabel();
        _contentLayout = new TableLayoutPanel();
        _sectionStrip = new SectionStripControl();
        _tabRow = new TableLayoutPanel();
        _tabButtonsPanel = new FlowLayoutPanel();
        _tabCommands = new TableLayoutPanel();
        _previousTabButton = new Button();
        _tabCounterLabel = new Label();
        _nextTabButton = new Button();
        _denetimOzetiLabel = new Label();
        _tabs = new TabControl();
        _rootLayout.SuspendLayout();
        _menuStrip.SuspendLayout();
        _contentLayout.SuspendLayout();
        _tabRow.SuspendLayout();
        _tabCommands.SuspendLayout();
        SuspendLayout();

        _rootLayout.Dock = DockStyle.Fill;
        _rootLayout.ColumnCount = 1;
        _rootLayout.RowCount = 2;
        _rootLayout.Margin = new Padding(0);
        _rootLayout.Padding = new Padding(0);
        _rootLayout.Location = new Point(0, 0);
        _rootLayout.Size = new Size(1280, 760);
        _rootLayout.Name = nameof(_rootLayout);
        _rootLayout.TabIndex = 0;
        _rootLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 27f));
        _rootLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
        _rootLayout.Controls.Add(_menuStrip, 0, 0);
        _rootLayout.Controls.Add(_contentLayout, 0, 1);

        _menuStrip.BackColor = Color.White;
        _menuStrip.ForeColor = Color.FromArgb(31, 43, 55);
        _menuStrip.Font = new Font(Theme.FontUi, 9.3f);
        _menuStrip.Dock = DockStyle.Fill;
        _menuStrip.Margin = new Padding(0);
        _menuStrip.Location = new Point(0, 0);
        _menuStrip.Size = new Size(1280, 27);
        _menuStrip.Name = nameof(_menuStrip);
        _menuStrip.TabIndex = 0;
        _menuStrip.Items.AddRange(new ToolStripItem[] { _menuVeriGirisi, _menuAnaliz, _menuTasarim, _menuAyarlar, _menuYardim, _stageSummaryLabel, _topbarHintLabel });

        _menuVeriGirisi.Text = Dilc.MenuVeriGirisi();
        _menuVeriGirisi.Name = nameof(_menuVeriGirisi);
        _menuVeriGirisi.DropDownItems.AddRange(new ToolStripItem[] { _menuMalzemeler, _menuDuvar, _menuKazi, _menuZemin, _menuAnkraj, _menuPayanda, _menuYuk, _menuSistemAsamalari });

        _menuMalzemeler.Text = Baslik.AddMalzemeler;
        _menuMalzemeler.Name = nameof(_menuMalzemeler);
        _menuMalzemeler.Click += OnMenuMalzemelerClick;

        _menuDuvar.Text = Baslik.AddDuvar;
        _menuDuvar.Name = nameof(_menuDuvar);
        _menuDuvar.Click += OnMenuDuvarClick;

        _menuKazi.Text = Baslik.AddKazi;
        _menuKazi.Name = nameof(_menuKazi);
        _menuKazi.Click += OnMenuKaziClick;

        _menuZemin.Text = Baslik.AddZemin;
        _menuZemin.Name = nameof(_menuZemin);
        _menuZemin.Click += OnMenuZeminClick;

        _menuAnkraj.Text = Baslik.AddAnkraj;
        _menuAnkraj.Name = nameof(_menuAnkraj);
        _menuAnkraj.Click += OnMenuAnkrajClick;

        _menuPayanda.Text = Baslik.AddPayanda;
        _menuPayanda.Name = nameof(_menuPayanda);
        _menuPayanda.Click += OnMenuPayandaClick;

        _menuYuk.Text = Baslik.AddYuk;
        _menuYuk.Name = nameof(_menuYuk);
        _menuYuk.Click += OnMenuYukClick;

        _menuSistemAsamalari.Text = Baslik.AddSistemAsamalari;
        _menuSistemAsamalari.Name = nameof(_menuSistemAsamalari);
        _menuSistemAsamalari.Click += OnMenuSistemAsamalariClick;

        _menuAnaliz.Text = Baslik.AddAnaliz;
        _menuAnaliz.Name = nameof(_menuAnaliz);
        _menuAnaliz.DropDownItems.AddRange(new ToolStripItem[] { _menuAsamaliAnaliz, _menuKontroller });

        _menuAsamaliAnaliz.Text = Dilc.MenuAsamaliAnaliz();
        _menuAsamaliAnaliz.Name = nameof(_menuAsamaliAnaliz);
        _menuAsamaliAnaliz.Click += OnMenuAsamaliAnalizClick;

        _menuKontroller.Text = Baslik.AddKontroller;
        _menuKontroller.Name = nameof(_menuKontroller);
        _menuKontroller.Click += OnMenuKontrollerClick;

        _menuTasarim.Text = Dilc.MenuTasarim();
        _menuTasarim.Name = nameof(_menuTasarim);
        _menuTasarim.DropDownItems.AddRange(new ToolStripItem[] { _menuBetonarme, _menuMetraj });

        _menuBetonarme.Text = Baslik.AddBetonarme;
        _menuBetonarme.Name = nameof(_menuBetonarme);
        _menuBetonarme.Click += OnMenuBetonarmeClick;

        _menuMetraj.Text = Baslik.AddMetraj;
        _menuMetraj.Name = nameof(_menuMetraj);
        _menuMetraj.Click += OnMenuMetrajClick;

        _menuAyarlar.Text = Dilc.MenuAyarlar();
        _menuAyarlar.Name = nameof(_menuAyarlar);
        _menuAyarlar.DropDownItems.AddRange(new ToolStripItem[] { _menuBilgi, _menuGorunumRenkleri, _menuYonetmelik, _menuGenelAyarlar });

        _menuBilgi.Text = Dilc.MenuBilgi();
        _menuBilgi.Name = nameof(_menuBilgi);
        _menuBilgi.Click += OnMenuBilgiClick;

        _menuGorunumRenkleri.Text = Dilc.MenuGorunumRenkleri();
        _menuGorunumRenkleri.Name = nameof(_menuGorunumRenkleri);
        _menuGorunumRenkleri.Click += OnMenuGorunumRenkleriClick;

        _menuYonetmelik.Text = Dilc.MenuYonetmelik();
        _menuYonetmelik.Name = nameof(_menuYonetmelik);
        _menuYonetmelik.Click += OnYonetmelikMenuClick;

        _menuGenelAyarlar.Text = Dilc.MenuGenelAyarlar();
        _menuGenelAyarlar.Name = nameof(_menuGenelAyarlar);
        _menuGenelAyarlar.Click += OnGenelAyarlarMenuClick;

        _menuYardim.Text = Dilc.MenuYardim();
        _menuYardim.Name = nameof(_menuYardim);
        _menuYardim.DropDownItems.AddRange(new ToolStripItem[] { _menuHakkinda, _menuYardimAyraci, _menuSurumBilgisi });

        _menuHakkinda.Text = Dilc.MenuHakkinda();
        _menuHakkinda.Name = nameof(_menuHakkinda);
        _menuHakkinda.Click += OnHakkindaMenuClick;

        _menuYardimAyraci.Name = nameof(_menuYardimAyraci);

        _menuSurumBilgisi.Text = Dilc.MenuSurumBilgisi();
        _menuSurumBilgisi.Name = nameof(_menuSurumBilgisi);
        _menuSurumBilgisi.Click += OnSurumBilgisiMenuClick;

        _stageSummaryLabel.Text = Dilc.GenelOzetAnalizYok();
        _stageSummaryLabel.Alignment = ToolStripItemAlignment.Right;
        _stageSummaryLabel.ForeColor = Color.FromArgb(176, 122, 0);
        _stageSummaryLabel.Font = new Font(Theme.FontHeader, 8.5f);
        _stageSummaryLabel.Margin = new Padding(0, 3, 12, 0);
        _stageSummaryLabel.Name = nameof(_stageSummaryLabel);

        _topbarHintLabel.Text = Dilc.GenelBaslik();
        _topbarHintLabel.Alignment = ToolStripItemAlignment.Right;
        _topbarHintLabel.ForeColor = Color.FromArgb(94, 107, 121);
        _topbarHintLabel.Font = new Font(Theme.FontUi, 8.5f);
        _topbarHintLabel.Margin = new Padding(0, 4, 18, 0);
        _topbarHintLabel.Name = nameof(_topbarHintLabel);

        _contentLayout.Dock = DockStyle.Fill;
        _contentLayout.ColumnCount = 1;
        _contentLayout.RowCount = 4;
        _contentLayout.Margin = new Padding(0);
        _contentLayout.Padding = new Padding(0);
        _contentLayout.BackColor = Color.FromArgb(241, 244, 248);
        _contentLayout.Location = new Point(0, 27);
        _contentLayout.Size = new Size(1280, 733);
        _contentLayout.Name = nameof(_contentLayout);
        _contentLayout.TabIndex = 1;
        _contentLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 48));
        _contentLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 42));
        _contentLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 0));
        _contentLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
        _contentLayout.Controls.Add(_sectionStrip, 0, 0);
        _contentLayout.Controls.Add(_tabRow, 0, 1);
        _contentLayout.Controls.Add(_denetimOzetiLabel, 0, 2);
        _contentLayout.Controls.Add(_tabs, 0, 3);

        _sectionStrip.Location = new Point(0, 0);
        _sectionStrip.Size = new Size(1280, 48);
        _sectionStrip.Name = nameof(_sectionStrip);
        _sectionStrip.TabIndex = 0;

        _tabRow.Dock = DockStyle.Fill;
        _tabRow.ColumnCount = 2;
        _tabRow.RowCount = 1;
        _tabRow.Margin = new Padding(0);
        _tabRow.Padding = new Padding(6, 3, 6, 3);
        _tabRow.BackColor = Color.FromArgb(225, 231, 236);
        _tabRow.Location = new Point(0, 48);
        _tabRow.Size = new Size(1280, 42);
        _tabRow.Name = nameof(_tabRow);
        _tabRow.TabIndex = 1;
        _tabRow.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
        _tabRow.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 250));
        _tabRow.Controls.Add(_tabButtonsPanel, 0, 0);
        _tabRow.Controls.Add(_tabCommands, 1, 0);

        _tabButtonsPanel.Dock = DockStyle.Fill;
        _tabButtonsPanel.FlowDirection = FlowDirection.LeftToRight;
        _tabButtonsPanel.WrapContents = false;
        _tabButtonsPanel.AutoScroll = true;
        _tabButtonsPanel.Margin = new Padding(0);
        _tabButtonsPanel.Padding = new Padding(0);
        _tabButtonsPanel.BackColor = Color.Transparent;
        _tabButtonsPanel.Location = new Point(6, 3);
        _tabButtonsPanel.Size = new Size(1018, 36);
        _tabButtonsPanel.Name = nameof(_tabButtonsPanel);
        _tabButtonsPanel.TabIndex = 0;

        _tabCommands.Dock = DockStyle.Fill;
        _tabCommands.ColumnCount = 3;
        _tabCommands.RowCount = 1;
        _tabCommands.Margin = new Padding(14, 0, 0, 0);
        _tabCommands.BackColor = Color.Transparent;
        _tabCommands.Location = new Point(1038, 3);
        _tabCommands.Size = new Size(236, 36);
        _tabCommands.Name = nameof(_tabCommands);
        _tabCommands.TabIndex = 1;
        _tabCommands.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 74));
        _tabCommands.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
        _tabCommands.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 74));
        _tabCommands.Controls.Add(_previousTabButton, 0, 0);
        _tabCommands.Controls.Add(_tabCounterLabel, 1, 0);
        _tabCommands.Controls.Add(_nextTabButton, 2, 0);

        _previousTabButton.Text = "◀";
        _previousTabButton.Height = 32;
        _previousTabButton.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        _previousTabButton.Margin = new Padding(2, 4, 2, 4);
        _previousTabButton.FlatStyle = FlatStyle.Flat;
        _previousTabButton.BackColor = Color.FromArgb(31, 92, 132);
        _previousTabButton.ForeColor = Color.White;
        _previousTabButton.Font = new Font(Theme.FontHeader, 8.5f);
        _previousTabButton.Cursor = Cursors.Hand;
        _previousTabButton.UseVisualStyleBackColor = false;
        _previousTabButton.Location = new Point(2, 4);
        _previousTabButton.Size = new Size(70, 32);
        _previousTabButton.Name = nameof(_previousTabButton);
        _previousTabButton.TabIndex = 0;
        _previousTabButton.FlatAppearance.BorderColor = ColorTranslator.FromHtml("#164361");
        _previousTabButton.Click += OnPreviousTabClick;

        _tabCounterLabel.Dock = DockStyle.Fill;
        _tabCounterLabel.TextAlign = ContentAlignment.MiddleCenter;
        _tabCounterLabel.Font = new Font(Theme.FontHeader, 8.5f);
        _tabCounterLabel.ForeColor = Color.FromArgb(22, 67, 97);
        _tabCounterLabel.Location = new Point(77, 0);
        _tabCounterLabel.Size = new Size(82, 36);
        _tabCounterLabel.Name = nameof(_tabCounterLabel);
        _tabCounterLabel.TabIndex = 1;

        _nextTabButton.Text = "▶";
        _nextTabButton.Height = 32;
        _nextTabButton.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        _nextTabButton.Margin = new Padding(2, 4, 2, 4);
        _nextTabButton.FlatStyle = FlatStyle.Flat;
        _nextTabButton.BackColor = Color.FromArgb(31, 92, 132);
        _nextTabButton.ForeColor = Color.White;
        _nextTabButton.Font = new Font(Theme.FontHeader, 8.5f);
        _nextTabButton.Cursor = Cursors.Hand;
        _nextTabButton.UseVisualStyleBackColor = false;
        _nextTabButton.Location = new Point(164, 4);
        _nextTabButton.Size = new Size(70, 32);
        _nextTabButton.Name = nameof(_nextTabButton);
        _nextTabButton.TabIndex = 2;
        _nextTabButton.FlatAppearance.BorderColor = ColorTranslator.FromHtml("#164361");
        _nextTabButton.Click += OnNextTabClick;

        _denetimOzetiLabel.Dock = DockStyle.Fill;
        _denetimOzetiLabel.TextAlign = ContentAlignment.MiddleCenter;
        _denetimOzetiLabel.Font = new Font(Theme.FontHeader, 9.5f);
        _denetimOzetiLabel.Margin = new Padding(0);
        _denetimOzetiLabel.Visible = false;
        _denetimOzetiLabel.Location = new Point(0, 90);
        _denetimOzetiLabel.Size = new Size(1280, 1);
        _denetimOzetiLabel.Name = nameof(_denetimOzetiLabel);
        _denetimOzetiLabel.TabIndex = 2;

        _tabs.Dock = DockStyle.Fill;
        _tabs.Font = new Font(Theme.FontHeader, 9.2f);
        // TabSizeMode.Fixed + ItemSize 1x1 hides the tab headers; the tab button row drives navigation.
        _tabs.Appearance = TabAppearance.FlatButtons;
        _tabs.SizeMode = TabSizeMode.Fixed;
        _tabs.ItemSize = new Size(1, 1);
        _tabs.Padding = new Point(0, 0);
        _tabs.Margin = new Padding(0);
        _tabs.Location = new Point(0, 90);
        _tabs.Size = new Size(1280, 643);
        _tabs.Name = nameof(_tabs);
        _tabs.TabIndex = 3;
        _tabs.SelectedIndexChanged += OnTabSelectedIndexChanged;

        Dock = DockStyle.Fill;
        BackColor = Color.FromArgb(241, 244, 248);
        Size = new Size(150, 150);
        Controls.Add(_rootLayout);
        Name = nameof(IksaWorkspaceControl);
        _tabCommands.ResumeLayout(false);
        _tabCommands.PerformLayout();
        _tabRow.ResumeLayout(false);
        _tabRow.PerformLayout();
        _contentLayout.ResumeLayout(false);
        _contentLayout.PerformLayout();
        _menuStrip.ResumeLayout(false);
        _menuStrip.PerformLayout();
        _rootLayout.ResumeLayout(false);
        _rootLayout.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }
}
