/*
 * Runs the main window of a borehole data and report editor. One ProjeDurumu instance holds the
 * project, and the borehole list, the findings list, eleven bound tab controls and a log canvas
 * all read from it. Menu commands edit the project or export it to Excel, CSV text, DXF, PNG and
 * template-driven reports. Most edits call projectState.AnlikGoruntuAl, change projectState.Proje
 * and then publish; the form answers ProjeNesnesiDegisti with a full reload and ProjeDegisti with
 * a lighter refresh. The isRefreshing flag is raised while controls are filled from the model, so
 * events fired by that filling don't start a second refresh.
 */
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.Text;
using System.Text.Json;
using Dialogs;
using QuadeLin.Ortak;
using VeriRaporu.Cizim;
using VeriRaporu.Disari;
using VeriRaporu.Hesap;
using VeriRaporu.Kopru;
using VeriRaporu.Model;
using VeriRaporu.Rapor;
using VeriRaporu.Ui.Sekmeler;
using UiText = Localization.UiText;
using BekciBulgusu = VeriRaporu.Hesap.BekciBulgusu;

namespace VeriRaporu.Ui;

public sealed partial class MainForm : Form
{
    /// <summary>
    /// Delegate that ReloadExternalData invokes to fetch outside data, assigned through
    /// SetDataProvider. When it is null, the ?. call yields null and the user gets the no-data
    /// message instead of an error.
    /// </summary>
    private Func<VeriRaporuDisVeri?>? dataProvider;
    /// <summary>
    /// Set by SetDataProvider. While it is true, RaiseModelChanged fires ModulDegisti, the external
    /// import menu entries are visible, and OnFormLoad leaves the continuous parameters unapplied.
    /// </summary>
    private bool isEmbedded;
    /// <summary>
    /// Raised while lists and tabs are filled from the model. RefreshIfNotBusy and
    /// OnBoreholeSelected return at once while it is set, so change events fired by that filling
    /// don't trigger another refresh or another borehole reload.
    /// </summary>
    private bool isRefreshing;
    public const string SonKlasorAnahtari = "VeriRaporu_Rapor";
    /// <summary>
    /// Depth under the mouse at the last right-click on the log canvas, stored by
    /// OnDepthRightClicked. The context-menu handlers run after the menu closes, so they read the
    /// depth from here and not from the mouse.
    /// </summary>
    private double hoverDepth;

    /// <summary>
    /// All controls and dialogs below are created in BuildComponents, which the constructor runs
    /// before anything else touches them.
    /// </summary>
    private MenuStrip mainMenu;
    private ToolStripMenuItem fileMenu;
    private ToolStripMenuItem openSampleItem;
    private ToolStripMenuItem editMenu;
    private ToolStripMenuItem undoItem;
    private ToolStripMenuItem redoItem;
    private ToolStripMenuItem toolsMenu;
    private ToolStripMenuItem addBoreholeItem;
    private ToolStripMenuItem deleteBoreholeItem;
    private ToolStripMenuItem copyBoreholeItem;
    private ToolStripSeparator firstSeparator;
    private ToolStripMenuItem exportAllExcelItem;
    private ToolStripMenuItem exportLogsExcelItem;
    private ToolStripMenuItem exportTestsExcelItem;
    private ToolStripSeparator secondSeparator;
    private ToolStripMenuItem exportCsvItem;
    private ToolStripMenuItem importTablesItem;
    private ToolStripMenuItem quickSectionItem;
    /// <summary>
    /// Separator and menu entry that stay invisible until SetDataProvider shows them; the entry
    /// runs OnLoadRequested to pull data from the provider.
    /// </summary>
    private ToolStripSeparator hiddenSeparator;
    private ToolStripMenuItem hiddenImportItem;
    private ToolStripMenuItem reportMenu;
    private ToolStripMenuItem reportItem;
    private ToolStripMenuItem geophysicsReportItem;
    private ToolStripSeparator reportSeparator;
    private ToolStripMenuItem checkTemplateItem;
    private ToolStripMenuItem tokenGuideItem;
    private ToolStripMenuItem openTemplatesItem;
    private ToolStripMenuItem settingsMenu;
    private ToolStripMenuItem dxfExportItem;
    private ToolStripMenuItem logPngExportItem;
    /// <summary>
    /// CheckOnClick item mirroring Ayarlar.LogEk5TabloKipi. RefreshAll and the settings apply
    /// action set it from the project, and OnLogTableToggled writes it back.
    /// </summary>
    private ToolStripMenuItem logTableToggleItem;
    private ToolStripMenuItem viewMenu;
    private ToolStripMenuItem settingsItem;
    private ToolStripMenuItem parametersItem;
    private ToolStripSeparator viewSeparator;
    /// <summary>
    /// Language pair kept as a single choice by OnFormLoad and SetLanguage, which check one item
    /// and uncheck the other.
    /// </summary>
    private ToolStripMenuItem turkishItem;
    private ToolStripMenuItem englishItem;
    private ToolStripMenuItem helpMenu;
    private ToolStripMenuItem helpItem;
    private ToolStripMenuItem aboutItem;
    private Panel headerPanel;
    private Label titleLabel;
    private Label subtitleLabel;
    private TableLayoutPanel layoutTable;
    private SplitContainer mainSplitter;
    private GroupBox boreholeGroup;
    private ListView boreholeList;
    private ColumnHeader boreholeNameColumn;
    private ColumnHeader boreholeDepthColumn;
    private ColumnHeader boreholeLayerCountColumn;
    private ColumnHeader boreholeSptCountColumn;
    private Panel boreholeButtonPanel;
    private Button addBoreholeButton;
    private Button deleteBoreholeButton;
    private Button copyBoreholeButton;
    private GroupBox findingsGroup;
    private ListView findingsList;
    private ColumnHeader findingCodeColumn;
    private ColumnHeader findingNumberColumn;
    private ColumnHeader findingRuleColumn;
    private ColumnHeader findingArticleColumn;
    private ColumnHeader findingDescriptionColumn;
    private ColumnHeader findingBoreholeColumn;
    private Label findingsSummaryLabel;
    private TabControl mainTabs;
    private TabPage infoTabPage;
    private TabPage boreholeTabPage;
    private TabPage layersTabPage;
    private TabPage samplesTabPage;
    private TabPage sptTabPage;
    private TabPage coreTabPage;
    private TabPage labTabPage;
    private TabPage pitTabPage;
    private TabPage profileTabPage;
    private TabPage photoTabPage;
    private TabPage environmentTabPage;
    private KunyeSekmesi infoTab;
    private SondajSekmesi boreholeTab;
    private TabakalarSekmesi layersTab;
    private NumunelerSekmesi samplesTab;
    private SptSekmesi sptTab;
    private KarotSekmesi coreTab;
    private LabSekmesi labTab;
    private CukurJeofizikSekmesi pitGeophysicsTab;
    private VaziyetSekmesi siteTab;
    private FotografSekmesi photoTab;
    private CevreSekmesi environmentTab;
    private Panel rightPanel;
    private Panel logBottomPanel;
    private Button previousPageButton;
    private Label pageLabel;
    private Button nextPageButton;
    private Button overviewButton;
    private Button zoomInButton;
    private Button zoomOutButton;
    private Label logInfoLabel;
    private SondajLoguTuvali logViewer;
    private ContextMenuStrip logContextMenu;
    private ToolStripMenuItem depthHeaderItem;
    private ToolStripSeparator contextSeparator;
    private ToolStripMenuItem addSptItem;
    private ToolStripMenuItem addSampleItem;
    private ToolStripMenuItem splitLayerItem;
    private ToolStripMenuItem showDepthTabsItem;
    private StatusStrip statusStrip;
    private ToolStripStatusLabel statusTextLabel;
    private ToolStripStatusLabel projectStatusLabel;
    private OpenFileDialog openSampleDialog;
    private SaveFileDialog saveProjectDialog;
    private SaveFileDialog exportFileDialog;
    private OpenFileDialog importFileDialog;
    private SaveFileDialog dxfSaveDialog;
    private SaveFileDialog pngSaveDialog;

    /// <summary>
    /// Raised through RaiseModelChanged from RefreshIfNotBusy, and only while the form is embedded.
    /// A host therefore hears about edits, but not about reloads done under isRefreshing.
    /// </summary>
    public event EventHandler? ModulDegisti;

    /// <summary>
    /// The single project state that every tab is bound to in the constructor. Its Proje, its
    /// SeciliSondajAdi selection, its Kirli flag and its undo history drive all the views in this
    /// form.
    /// </summary>
    private readonly ProjeDurumu projectState = new ProjeDurumu();
    /// <summary>
    /// Result of the last TebligBekcisi.Denetle run, set in RefreshFindings. RefreshTabBadges and
    /// OnExportReport read it, so the error count asked about before a report comes from the latest
    /// refresh. It starts as an empty array, not null.
    /// </summary>
    private IReadOnlyList<BekciBulgusu> findings = Array.Empty<BekciBulgusu>();
    /// <summary>
    /// Parameters loaded in OnFormLoad and replaced whenever the parameters dialog returns OK. They
    /// are handed to the borehole wizard and applied to the project.
    /// </summary>
    private SurekliParametreler continuousParameters = new SurekliParametreler();
    /// <summary>
    /// Error and warning counts per tab page, rebuilt by RefreshTabBadges and read by DrawTab to
    /// paint badges. A page with no counted finding has no entry.
    /// </summary>
    private readonly Dictionary<TabPage, (int Hatalar, int Uyarilar)> tabCounts = new Dictionary<TabPage, (int Hatalar, int Uyarilar)>();

    /// <summary>
    /// Builds an embedded instance. The provider is set right after construction and before the
    /// form loads, so OnFormLoad already sees isEmbedded and skips applying continuous parameters.
    /// </summary>
    public static MainForm GomuluOlarakOlustur(Func<VeriRaporuDisVeri?> veriSaglayici)
    {
        var pencere = new MainForm();
        pencere.SetDataProvider(veriSaglayici);
        return pencere;
    }

    /// <summary>
    /// Takes effect on the first call only: a later call returns without replacing the provider.
    /// Even a null provider switches the form to embedded mode and shows the hidden import entry.
    /// </summary>
    private void SetDataProvider(Func<VeriRaporuDisVeri?>? veriSaglayici)
    {
        if (isEmbedded)
            return;

        isEmbedded = true;
        dataProvider = veriSaglayici;
        hiddenSeparator.Visible = true;
        hiddenImportItem.Visible = true;
    }

    /// <summary>
    /// Text form of the whole project, delegated to the project state; ProjeyiMetindenOku below is
    /// its loading counterpart.
    /// </summary>
    public string ProjeyiMetneYaz()
    {
        return projectState.MetneYaz();
    }

    public void ProjeyiMetindenOku(string metin)
    {
        projectState.MetindenYukle(metin);
    }

    /// <summary>
    /// Converts the current project to the external data shape through
    /// VeriRaporuDisVeriUygula.Ihrac, the reverse of what ReloadExternalData applies.
    /// </summary>
    public VeriRaporuDisVeri DisVeriIhracEt()
    {
        return VeriRaporuDisVeriUygula.Ihrac(projectState.Proje);
    }

    /// <summary>
    /// Mirrors the state's Kirli flag, the same flag that ConfirmDiscardChanges and the title
    /// marker use.
    /// </summary>
    public bool KaydedilmemisDegisiklikVar => projectState.Kirli;

    private void RaiseModelChanged()
    {
        if (isEmbedded)
            ModulDegisti?.Invoke(this, EventArgs.Empty);
    }

    private void OnLoadRequested(object? sender, EventArgs e)
    {
        ReloadExternalData();
    }

    /// <summary>
    /// Pulls data from the provider and merges it into the open project after confirmation. The
    /// steps are: fetch the data (an exception becomes a warning and stops), reject null or
    /// borehole-less data, ask with a summary of counts, call AnlikGoruntuAl, apply, repair the
    /// selected borehole, publish, and finally list the notes returned by the apply step.
    /// </summary>
    private void ReloadExternalData()
    {
        VeriRaporuDisVeri? veri;
        try
        {
            veri = dataProvider?.Invoke();
        }
        catch (Exception ex)
        {
            MessageHelper.ShowMessage(this, OrtakDil.Metin(UiText.Ds()) + UiText.BW() + ex.Message, UiText.DT(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        if (veri == null || veri.Sondajlar.Count == 0)
        {
            MessageHelper.ShowMessage(this, UiText.Dt(), UiText.DT(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        // The question is filled with the source and three counts summed over all boreholes. For
        // two boreholes with 4 and 6 layers and with 3 and 5 SPT records, the counts are 2, 10 and
        // 8.
        string soru = OrtakDil.K(UiText.DU(), new object[]
        {
            veri.Kaynak,
            veri.Sondajlar.Count,
            veri.Sondajlar.Sum(s => s.Tabakalar.Count),
            veri.Sondajlar.Sum(s => s.Sptler.Count)
        });
        if (MessageHelper.ShowMessage(this, soru, UiText.DT(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            return;

        // AnlikGoruntuAl is called after the user agrees and before Uygula changes the project,
        // the same order the other edit commands use.
        projectState.AnlikGoruntuAl();
        List<string> notlar;
        try
        {
            notlar = VeriRaporuDisVeriUygula.Uygula(projectState.Proje, veri);
        }
        catch (Exception ex)
        {
            MessageHelper.ShowMessage(this, OrtakDil.Metin(UiText.Du()) + UiText.BW() + ex.Message, UiText.DT(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        // After the merge, a remembered selection that matches no borehole falls back to the first
        // borehole, or to UiText.be() when there are none.
        if (string.IsNullOrEmpty(projectState.SeciliSondajAdi) || projectState.Proje.SondajBul(projectState.SeciliSondajAdi) == null)
            projectState.SeciliSondajAdi = projectState.Proje.Sondajlar.FirstOrDefault()?.Ad ?? UiText.be();

        // Published after the selection is repaired, so the refresh that follows looks up a
        // borehole name present in the project or the UiText.be() fallback.
        projectState.ModelDegisikliginiYayinla();
        MessageHelper.ShowMessage(this, string.Join(UiText.BW(), notlar), UiText.DT(), MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    public static string ProgramSurumu => UiText.DV();

    /// <summary>
    /// Recomputed on every access through SablonKurucu from the shared user root, not cached in a
    /// field.
    /// </summary>
    public static string SablonKlasoru => SablonKurucu.KullaniciSablonKlasoru(OrtakKullaniciKoku.Sablonlar);

    /// <summary>
    /// Order matters here. Controls must exist before binding, and stored defaults go into the new
    /// project's settings before the tabs read them. The project-state events are subscribed last,
    /// so no refresh runs while the tabs are still being bound.
    /// </summary>
    public MainForm()
    {
        BuildComponents();
        // The binding context is made before any tab is bound: on Mono its first creation rebinds
        // every grid and removes rows, which the tabs would then sync back into the project.
        _ = BindingContext;
        // Copies stored default settings into the fresh project before any tab is bound;
        // VarsayilanAyarlariKaydet saves them under the same UiText.Dv() key.
        OrtakVarsayilanAyar.Uygula(UiText.Dv(), projectState.Proje.Ayarlar);
        // BuildComponents leaves the tabs in normal draw mode. Switching to owner draw here hands
        // header painting to DrawTab, which adds the finding badges.
        mainTabs.DrawMode = TabDrawMode.OwnerDrawFixed;
        foreach (SekmeTabani sekme in EnumerateTabs())
            sekme.Bagla(projectState);

        // These callbacks link tabs to the log canvas. The layers tab asks for legend ids through
        // a dialog and highlights its selected layer. The site tab turns the canvas page and reads
        // which page is showing.
        layersTab.LejantSecici = PickLegendId;
        layersTab.TabakaSecildi += SetHighlight;
        siteTab.PaftaSecildi += SetPage;
        siteTab.GorunenPafta = GetCurrentPage;
        // A replaced project object gets the full reload, which refills every tab. Ordinary edits
        // get RefreshIfNotBusy, which leaves tab contents as they are.
        projectState.ProjeNesnesiDegisti += RefreshAll;
        projectState.ProjeDegisti += RefreshIfNotBusy;
    }

    /// <summary>
    /// Yields the eleven tab controls in a fixed order. The constructor uses it for binding and
    /// RefreshAll uses it for reloading, so a new tab control has to be listed here to take part in
    /// both.
    /// </summary>
    private IEnumerable<SekmeTabani> EnumerateTabs()
    {
        yield return infoTab;
        yield return boreholeTab;
        yield return layersTab;
        yield return samplesTab;
        yield return sptTab;
        yield return coreTab;
        yield return labTab;
        yield return pitGeophysicsTab;
        yield return siteTab;
        yield return photoTab;
        yield return environmentTab;
    }

    /// <summary>
    /// Runs after the constructor and after an embedding caller has set the provider. Template
    /// seeding, parameter loading and pattern loading can each raise a problem. The parameter and
    /// pattern warnings are collected and shown in one dialog before the first full refresh.
    /// </summary>
    private void OnFormLoad(object? sender, EventArgs e)
    {
        FormDecorator.um(this);
        turkishItem.Checked = !OrtakDil.IngilizceMi;
        englishItem.Checked = OrtakDil.IngilizceMi;
        try
        {
            // Seeding failures are ignored at startup; OnExportReport seeds again and reports an
            // error there.
            SablonKurucu.VarsayilaniTohumla(SablonKlasoru);
        }
        catch
        {
        }

        // A load problem comes back through the out parameter instead of stopping startup, and it
        // is queued with the other warnings.
        continuousParameters = SurekliParametreler.Yukle(null, out string? parametreUyarisi);
        var uyarilar = new List<string>();
        if (parametreUyarisi != null)
            uyarilar.Add(parametreUyarisi);

        // Kaliplar is read and discarded so that its loading has happened before YuklemeUyarisi is
        // checked on the next line.
        _ = FirmaKaliplari.Kaliplar;
        string? kalipUyarisi = FirmaKaliplari.YuklemeUyarisi;
        if (kalipUyarisi != null)
            uyarilar.Add(kalipUyarisi);

        // The warnings are joined with UiText.d() into a single dialog; nothing is shown when
        // there are none.
        if (uyarilar.Count > 0)
            MessageHelper.ShowMessage(this, string.Join(UiText.d(), uyarilar), UiText.DW(), MessageBoxButtons.OK, MessageBoxIcon.Warning);

        // Only a standalone form applies the continuous parameters to its project at startup.
        if (!isEmbedded)
            ApplyContinuousParameters();

        RefreshAll();
    }

    /// <summary>
    /// Returns true without a prompt when the project has no unsaved changes. Otherwise only a Yes
    /// answer lets the caller replace the project.
    /// </summary>
    private bool ConfirmDiscardChanges()
    {
        if (!projectState.Kirli)
            return true;

        return MessageHelper.ShowMessage(this, UiText.Dw(), UiText.DW(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
    }

    /// <summary>
    /// Full reload, used at load, after a language change and when the project object changes. The
    /// list and every tab are refilled under isRefreshing, so edits the tabs report while filling
    /// are ignored by RefreshIfNotBusy. The flag is cleared in finally even if a tab throws. The
    /// canvas, findings and title are updated after the flag drops.
    /// </summary>
    private void RefreshAll()
    {
        isRefreshing = true;
        try
        {
            RefreshBoreholeList();
            foreach (SekmeTabani sekme in EnumerateTabs())
                sekme.Yukle();
            logTableToggleItem.Checked = projectState.Proje.Ayarlar.LogEk5TabloKipi;
        }
        finally
        {
            isRefreshing = false;
        }

        RefreshDetailView();
        RefreshFindings();
        UpdateStatusAndTitle();

        // Notes collected by the project state are shown once. The list is cleared before the
        // modal dialog opens, so a refresh that runs while the dialog is open finds nothing to
        // repeat.
        if (projectState.SonNotlar.Count > 0)
        {
            string notlar = string.Join(UiText.BW(), projectState.SonNotlar);
            projectState.SonNotlar.Clear();
            MessageHelper.ShowMessage(this, OrtakDil.Metin(UiText.DX()) + UiText.d() + notlar, UiText.DW(), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }

    /// <summary>
    /// Partial refresh for edits reported through ProjeDegisti. It leaves the tab controls
    /// untouched. It updates the list, canvas, findings, title and the SPT tab's derived values,
    /// then tells an embedding host. Nothing happens while isRefreshing is set.
    /// </summary>
    private void RefreshIfNotBusy()
    {
        if (isRefreshing)
            return;

        RefreshBoreholeList();
        RefreshDetailView();
        RefreshFindings();
        UpdateStatusAndTitle();
        sptTab.TuretilenleriTazele();
        RaiseModelChanged();
    }

    /// <summary>
    /// Builds the window title and the project status from the project name, using a localized text
    /// when the name is blank, and appends UiText.Dx() while there are unsaved changes. Undo and
    /// redo are enabled from the state's history, and disabled items also block their Ctrl
    /// shortcuts.
    /// </summary>
    private void UpdateStatusAndTitle()
    {
        string projeAdi = string.IsNullOrWhiteSpace(projectState.Proje.Kunye.ProjeAdi)
            ? OrtakDil.Metin(UiText.DW())
            : projectState.Proje.Kunye.ProjeAdi;
        projectStatusLabel.Text = projeAdi + (projectState.Kirli ? UiText.Dx() : UiText.be());
        Text = UiText.DY() + OrtakDil.Metin(UiText.DW()) + UiText.Dh() + projeAdi + (projectState.Kirli ? UiText.Dx() : UiText.be());
        undoItem.Enabled = projectState.GeriAlinabilir;
        redoItem.Enabled = projectState.YinelenebilirMi;
    }

    /// <summary>
    /// Rebuilds the borehole list from the project. The earlier isRefreshing value is restored
    /// instead of cleared, so a call made inside RefreshAll doesn't drop the outer flag early.
    /// While the flag is set, the selections made here don't reach OnBoreholeSelected's reload.
    /// </summary>
    private void RefreshBoreholeList()
    {
        bool oncekiDurum = isRefreshing;
        isRefreshing = true;
        try
        {
            boreholeList.BeginUpdate();
            boreholeList.Items.Clear();
            foreach (Sondaj sondaj in projectState.Proje.Sondajlar)
            {
                // Each row keeps its Sondaj in Tag. OnBoreholeSelected and OnFindingActivated cast
                // Tag back, so every row has to carry one.
                var oge = new ListViewItem(new[]
                {
                    sondaj.Ad,
                    GridYardim.FormatNumber(sondaj.DerinlikM, UiText.bn()),
                    sondaj.Tabakalar.Count.ToString(),
                    sondaj.Sptler.Count.ToString()
                })
                {
                    Tag = sondaj
                };
                // Selection is matched by borehole name, so SeciliSondajAdi, not object identity,
                // ties the list to the project state.
                if (sondaj.Ad == projectState.SeciliSondajAdi)
                    oge.Selected = true;
                boreholeList.Items.Add(oge);
            }

            // When the stored name matches no row, the first borehole becomes the selection and is
            // written back to the state. An empty project leaves the stored name unchanged.
            if (boreholeList.SelectedItems.Count == 0 && boreholeList.Items.Count > 0)
            {
                boreholeList.Items[0].Selected = true;
                projectState.SeciliSondajAdi = ((Sondaj)boreholeList.Items[0].Tag!).Ad;
            }

            boreholeList.EndUpdate();

            // Delete and copy work on the selected borehole, so both the buttons and the menu
            // entries are disabled when the project has no boreholes.
            bool sondajVar = projectState.Proje.Sondajlar.Count > 0;
            deleteBoreholeButton.Enabled = sondajVar;
            copyBoreholeButton.Enabled = sondajVar;
            deleteBoreholeItem.Enabled = sondajVar;
            copyBoreholeItem.Enabled = sondajVar;
        }
        finally
        {
            isRefreshing = oncekiDurum;
        }
    }

    /// <summary>
    /// The canvas has two modes. With the profile tab open, it shows the site sheets from the site
    /// tab; the current page is saved and set again after GosterPaftalar, so refreshing the sheets
    /// keeps the user on the same page. Otherwise it draws the log of the selected borehole.
    /// </summary>
    private void RefreshDetailView()
    {
        if (mainTabs.SelectedTab == profileTabPage)
        {
            int sayfa = logViewer.Sayfa;
            logViewer.GosterPaftalar(siteTab.Paftalar().Select(p => p.Item2).ToList(), OrtakDil.Metin(UiText.Dy()));
            logViewer.Sayfa = sayfa;
            logInfoLabel.Text = OrtakDil.Metin(UiText.DZ());
            return;
        }

        logInfoLabel.Text = OrtakDil.Metin(UiText.Dz());
        logViewer.Goster(projectState.Proje, projectState.SeciliSondaj);
    }

    /// <summary>
    /// Sort key for the findings list: Hata is 3, Uyari 2, Belirsiz 1 and anything else 0.
    /// OrderByDescending is stable, so findings of equal rank keep the checker's order.
    /// </summary>
    private static int RankFinding(BekciBulgusu bulgu) => bulgu.Durum switch
    {
        BekciDurumu.Hata => 3,
        BekciDurumu.Uyari => 2,
        BekciDurumu.Belirsiz => 1,
        _ => 0
    };

    /// <summary>
    /// Re-runs the checker over the whole project and fills the findings list, the summary and the
    /// tab badges. A checker exception becomes one Belirsiz finding carrying the exception message,
    /// so the panel still shows why. RefreshTabBadges doesn't count that finding, because it takes
    /// only warnings and errors.
    /// </summary>
    private void RefreshFindings()
    {
        try
        {
            findings = TebligBekcisi.Denetle(projectState.Proje);
        }
        catch (Exception ex)
        {
            findings = new[]
            {
                new BekciBulgusu(UiText.DI(), UiText.dA(), UiText.be(), BekciDurumu.Belirsiz, ex.Message, UiText.be())
            };
        }

        findingsList.BeginUpdate();
        findingsList.Items.Clear();
        // Rows come errors first, then warnings, then Belirsiz, then the rest. Each row's status
        // text and colour come from the same Durum value.
        foreach (BekciBulgusu bulgu in findings.OrderByDescending(RankFinding))
        {
            string durum = bulgu.Durum switch
            {
                BekciDurumu.Uygun => UiText.bH(),
                BekciDurumu.Uyari => UiText.da(),
                BekciDurumu.Hata => UiText.dB(),
                _ => UiText.db()
            };

            var oge = new ListViewItem(new[]
            {
                durum,
                bulgu.Kod,
                OrtakDil.Metin(bulgu.Kural),
                OrtakDil.Metin(bulgu.Madde),
                OrtakDil.Metin(bulgu.Aciklama),
                bulgu.Sondaj
            })
            {
                Tag = bulgu,
                ToolTipText = OrtakDil.Metin(bulgu.Aciklama)
            };
            oge.ForeColor = bulgu.Durum switch
            {
                BekciDurumu.Hata => Color.FromArgb(192, 57, 43),
                BekciDurumu.Uyari => Color.FromArgb(180, 110, 0),
                BekciDurumu.Belirsiz => Color.FromArgb(110, 120, 130),
                _ => Color.FromArgb(39, 120, 60)
            };
            findingsList.Items.Add(oge);
        }
        findingsList.EndUpdate();

        // The summary colour follows the worst group: red if there is any error, amber if there
        // are only warnings, and green otherwise, including when only Belirsiz findings exist.
        var (uygun, uyari, hata, belirsiz) = TebligBekcisi.Ozet(findings);
        findingsSummaryLabel.Text = OrtakDil.K(UiText.dC(), new object[] { uygun, uyari, hata, belirsiz }) + UiText.dc() + OrtakDil.Metin(UiText.dD());
        findingsSummaryLabel.ForeColor = hata > 0
            ? Color.FromArgb(192, 57, 43)
            : uyari > 0
                ? Color.FromArgb(180, 110, 0)
                : Color.FromArgb(39, 120, 60);

        RefreshTabBadges();
    }

    /// <summary>
    /// Responds to the user picking a borehole. It ignores changes made during a refresh, the empty
    /// selection that appears while the list switches items, and picking the borehole that is
    /// already current. Only boreholeTab, layersTab, samplesTab, sptTab and coreTab are reloaded,
    /// under isRefreshing, and the findings are left as they are.
    /// </summary>
    private void OnBoreholeSelected(object? sender, EventArgs e)
    {
        if (isRefreshing || boreholeList.SelectedItems.Count == 0)
            return;

        var sondaj = (Sondaj)boreholeList.SelectedItems[0].Tag!;
        if (sondaj.Ad == projectState.SeciliSondajAdi)
            return;

        projectState.SeciliSondajAdi = sondaj.Ad;
        isRefreshing = true;
        try
        {
            boreholeTab.Yukle();
            layersTab.Yukle();
            samplesTab.Yukle();
            sptTab.Yukle();
            coreTab.Yukle();
        }
        finally
        {
            isRefreshing = false;
        }

        RefreshDetailView();
    }

    /// <summary>
    /// Runs the borehole wizard with the project, the current borehole and the continuous
    /// parameters. A cancelled wizard or a null result changes nothing. Otherwise the new borehole
    /// is appended, selected and published. The layers tab or the borehole tab then opens,
    /// depending on TabakalaraGec.
    /// </summary>
    private void AddBorehole(object? sender, EventArgs e)
    {
        using var sihirbaz = new SondajSihirbazi(projectState.Proje, projectState.SeciliSondaj, continuousParameters);
        if (sihirbaz.ShowDialog(this) != DialogResult.OK)
            return;

        Sondaj? yeni = sihirbaz.Sonuc;
        if (yeni == null)
            return;

        projectState.AnlikGoruntuAl();
        projectState.Proje.Sondajlar.Add(yeni);
        projectState.SeciliSondajAdi = yeni.Ad;
        projectState.ModelDegisikliginiYayinla();
        mainTabs.SelectedTab = sihirbaz.TabakalaraGec ? layersTabPage : boreholeTabPage;
        statusTextLabel.Text = OrtakDil.K(UiText.dd(), new object[] { yeni.Ad, yeni.Sptler.Count });
    }

    /// <summary>
    /// Deletes the selected borehole after a Yes, together with lab results whose sample id begins
    /// with the borehole name followed by UiText.iM(). Because the separator is appended, the test
    /// is an ordinal prefix match on the full name plus separator, not on the name alone. The first
    /// remaining borehole becomes the selection, or UiText.be() when none is left.
    /// </summary>
    private void DeleteBorehole(object? sender, EventArgs e)
    {
        Sondaj? sondaj = projectState.SeciliSondaj;
        if (sondaj == null)
            return;

        if (MessageHelper.ShowMessage(this, OrtakDil.K(UiText.dE(), new object[] { sondaj.Ad }), UiText.de(), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
            return;

        projectState.AnlikGoruntuAl();
        projectState.Proje.Sondajlar.Remove(sondaj);
        projectState.Proje.LabSonuclari.RemoveAll(l => l.NumuneKimligi.StartsWith(sondaj.Ad + UiText.iM(), StringComparison.Ordinal));
        projectState.SeciliSondajAdi = projectState.Proje.Sondajlar.FirstOrDefault()?.Ad ?? UiText.be();
        projectState.ModelDegisikliginiYayinla();
    }

    /// <summary>
    /// Copies the selected borehole through a JSON round trip with the project file's options, so
    /// the copy is built from new objects and editing it leaves the source alone. The copy is named
    /// UiText.dF() plus the lowest number not in use: with that prefix plus 1 and 2 already taken,
    /// it gets 3. Photo ids are cleared, so photos stay linked only to the source.
    /// </summary>
    private void CopyBorehole(object? sender, EventArgs e)
    {
        Sondaj? kaynak = projectState.SeciliSondaj;
        if (kaynak == null)
            return;

        projectState.AnlikGoruntuAl();
        Sondaj kopya = JsonSerializer.Deserialize<Sondaj>(
            JsonSerializer.Serialize(kaynak, VeriRaporuProjeDosyasi.JsonAyarlari),
            VeriRaporuProjeDosyasi.JsonAyarlari) ?? new Sondaj();

        int no = 1;
        while (projectState.Proje.SondajBul(UiText.dF() + no.ToString()) != null)
            no++;

        kopya.Ad = UiText.dF() + no.ToString();
        kopya.FotografKimlikleri.Clear();
        projectState.Proje.Sondajlar.Add(kopya);
        projectState.SeciliSondajAdi = kopya.Ad;
        projectState.ModelDegisikliginiYayinla();
    }

    /// <summary>
    /// Maps a finding code to its tab by ordinal string equality with the code texts. Unknown codes
    /// return null: they get no badge, and double-clicking them doesn't switch tabs.
    /// </summary>
    private TabPage? GetTabForCode(string kod)
    {
        if (kod == UiText.df())
            return infoTabPage;
        if (kod == UiText.dG() || kod == UiText.dg() || kod == UiText.dH() || kod == UiText.dK())
            return boreholeTabPage;
        if (kod == UiText.dh() || kod == UiText.dk() || kod == UiText.dL())
            return sptTabPage;
        if (kod == UiText.dI() || kod == UiText.di() || kod == UiText.dJ())
            return coreTabPage;
        if (kod == UiText.dj() || kod == UiText.dl() || kod == UiText.dM())
            return samplesTabPage;
        if (kod == UiText.dm())
            return layersTabPage;
        return null;
    }

    /// <summary>
    /// Counts warnings and errors per tab. For example, two Hata findings and one Uyari whose codes
    /// map to the SPT tab leave (2, 1) for sptTabPage, drawn as a red badge showing 3. TryGetValue
    /// gives (0, 0) for a page not seen yet. Invalidate makes the headers repaint, so DrawTab reads
    /// the new counts.
    /// </summary>
    private void RefreshTabBadges()
    {
        tabCounts.Clear();
        foreach (BekciBulgusu bulgu in findings)
        {
            if (bulgu.Durum is not (BekciDurumu.Uyari or BekciDurumu.Hata))
                continue;

            TabPage? sayfa = GetTabForCode(bulgu.Kod);
            if (sayfa == null)
                continue;

            tabCounts.TryGetValue(sayfa, out var sayilar);
            tabCounts[sayfa] = bulgu.Durum == BekciDurumu.Hata
                ? (sayilar.Hatalar + 1, sayilar.Uyarilar)
                : (sayilar.Hatalar, sayilar.Uyarilar + 1);
        }

        mainTabs.Invalidate();
    }

    /// <summary>
    /// Handles a double-click on a finding. Setting Selected on the borehole rows fires
    /// SelectedIndexChanged, so OnBoreholeSelected loads the finding's borehole before the tab
    /// switches. A finding without a borehole, or one naming a borehole that no longer exists,
    /// keeps the current selection.
    /// </summary>
    private void OnFindingActivated(object? sender, EventArgs e)
    {
        if (findingsList.SelectedItems.Count == 0 || findingsList.SelectedItems[0].Tag is not BekciBulgusu bulgu)
            return;

        if (bulgu.Sondaj.Length > 0 && projectState.Proje.SondajBul(bulgu.Sondaj) != null)
        {
            foreach (ListViewItem oge in boreholeList.Items)
                oge.Selected = ((Sondaj)oge.Tag!).Ad == bulgu.Sondaj;
        }

        TabPage? sayfa = GetTabForCode(bulgu.Kod);
        if (sayfa != null)
            mainTabs.SelectedTab = sayfa;

        statusTextLabel.Text = bulgu.Kod + UiText.P() + OrtakDil.Metin(bulgu.Kural) + UiText.Dh() + OrtakDil.Metin(bulgu.Aciklama);
    }

    /// <summary>
    /// Paints one tab header. The badge is a 16-pixel circle, 4 pixels from the right edge and 3
    /// from the top. It is red when the page has any error and orange for warnings only, and it
    /// shows the sum of both. The title area then loses 20 pixels, so a 118-pixel header leaves 98,
    /// and EndEllipsis trims a title that doesn't fit.
    /// </summary>
    private void DrawTab(object? sender, DrawItemEventArgs e)
    {
        TabPage sayfa = mainTabs.TabPages[e.Index];
        bool secili = e.Index == mainTabs.SelectedIndex;
        Rectangle alan = mainTabs.GetTabRect(e.Index);

        // Brushes and fonts are created for each paint and disposed by their using declarations
        // when the method ends.
        using var zemin = new SolidBrush(secili ? Color.FromArgb(39, 120, 181) : Color.FromArgb(225, 232, 238));
        e.Graphics.FillRectangle(zemin, alan);

        using var yazi = new Font(UiText.aR(), 9f, FontStyle.Bold);
        Rectangle metinAlani = alan;
        if (tabCounts.TryGetValue(sayfa, out var sayilar) && sayilar.Hatalar + sayilar.Uyarilar > 0)
        {
            string adet = (sayilar.Hatalar + sayilar.Uyarilar).ToString();
            const int rozet = 16;
            var rozetAlani = new Rectangle(alan.Right - rozet - 4, alan.Top + 3, rozet, rozet);
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            using var rozetFircasi = new SolidBrush(sayilar.Hatalar > 0 ? Color.FromArgb(192, 57, 43) : Color.FromArgb(230, 126, 34));
            e.Graphics.FillEllipse(rozetFircasi, rozetAlani);
            using var rozetYazisi = new Font(UiText.n(), 7.5f, FontStyle.Bold);
            TextRenderer.DrawText(e.Graphics, adet, rozetYazisi, rozetAlani, Color.White,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            metinAlani = new Rectangle(alan.Left, alan.Top, alan.Width - rozet - 4, alan.Height);
        }

        TextRenderer.DrawText(e.Graphics, OrtakDil.Metin(sayfa.Text), yazi, metinAlani,
            secili ? Color.White : Color.FromArgb(44, 62, 80),
            TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
    }

    /// <summary>
    /// Leaving the layers tab clears the layer highlight, and SetHighlight ignores new ranges while
    /// another tab shows. The site tab is reloaded before RefreshDetailView because the canvas
    /// reads its sheets. The lab, photo and environment tabs are reloaded each time they are
    /// opened.
    /// </summary>
    private void OnTabChanged(object? sender, EventArgs e)
    {
        if (mainTabs.SelectedTab != layersTabPage)
            logViewer.Vurgu = null;

        if (mainTabs.SelectedTab == profileTabPage)
            LoadQuietly(siteTab);

        RefreshDetailView();

        if (mainTabs.SelectedTab == labTabPage)
            LoadQuietly(labTab);
        if (mainTabs.SelectedTab == photoTabPage)
            LoadQuietly(photoTab);
        if (mainTabs.SelectedTab == environmentTabPage)
            LoadQuietly(environmentTab);

        // Reloads one tab under isRefreshing so its fill events are ignored. Afterwards the flag
        // is set back to false, not to its earlier value.
        void LoadQuietly(SekmeTabani sekme)
        {
            isRefreshing = true;
            try
            {
                sekme.Yukle();
            }
            finally
            {
                isRefreshing = false;
            }
        }
    }

    /// <summary>
    /// Legend picker called by the layers tab. It returns the chosen id on OK and null on cancel,
    /// leaving what happens next to the layers tab.
    /// </summary>
    private string? PickLegendId(string mevcutId)
    {
        using var pencere = new LejantSecimPenceresi(mevcutId);
        return pencere.ShowDialog(this) == DialogResult.OK ? pencere.SeciliId : null;
    }

    /// <summary>
    /// A double-click on the canvas opens the layers tab and moves it to the clicked depth.
    /// </summary>
    private void OnDepthDoubleClicked(double derinlik)
    {
        mainTabs.SelectedTab = layersTabPage;
        layersTab.DerinligeGit(derinlik);
    }

    /// <summary>
    /// Prepares and opens the canvas context menu for a right-click, storing the depth in
    /// hoverDepth for the menu items. Splitting is offered only when the depth lies more than 0.05
    /// m inside a layer: for a layer from 2.00 to 4.00 m, a click at 2.03 leaves it disabled and
    /// one at 2.50 enables it. Without a selected borehole, no menu appears.
    /// </summary>
    private void OnDepthRightClicked(double derinlik, Point konum)
    {
        Sondaj? sondaj = projectState.SeciliSondaj;
        if (sondaj == null)
            return;

        hoverDepth = derinlik;
        depthHeaderItem.Text = sondaj.Ad + UiText.P() + GridYardim.FormatNumber(derinlik, UiText.bn()) + UiText.Y();
        LogTabakasi? tabaka = sondaj.TabakaBul(derinlik);
        splitLayerItem.Enabled = tabaka != null && derinlik > tabaka.UstM + 0.05 && derinlik < tabaka.AltM - 0.05;
        showDepthTabsItem.Enabled = tabaka != null;
        logContextMenu.Show(logViewer, konum);
    }

    /// <summary>
    /// Adds an SPT record at the clicked depth rounded to 0.05 m: multiply by 20, round, divide
    /// back, so 3.37 gives 67.4, then 67, then 3.35. Math.Round sends halves to the even integer,
    /// so 3.375 gives 67.5, then 68, then 3.40. A depth closer than 0.05 m to an existing record
    /// adds nothing; instead the SPT tab opens with a status message.
    /// </summary>
    private void AddSptAtDepth(object? sender, EventArgs e)
    {
        Sondaj? sondaj = projectState.SeciliSondaj;
        if (sondaj == null)
            return;

        double derinlik = Math.Round(hoverDepth * 20d) / 20d;
        if (sondaj.Sptler.Any(s => Math.Abs(s.DerinlikM - derinlik) < 0.05))
        {
            statusTextLabel.Text = OrtakDil.K(UiText.dN(), new object[] { GridYardim.FormatNumber(derinlik, UiText.bn()) });
            mainTabs.SelectedTab = sptTabPage;
            return;
        }

        projectState.AnlikGoruntuAl();
        sondaj.Sptler.Add(new SptKaydi { DerinlikM = derinlik });
        // Sorting after the add keeps the list in ascending depth, even when the new depth falls
        // between existing records.
        sondaj.Sptler.Sort((a, b) => a.DerinlikM.CompareTo(b.DerinlikM));
        projectState.ModelDegisikliginiYayinla();
        mainTabs.SelectedTab = sptTabPage;
        statusTextLabel.Text = OrtakDil.K(UiText.dn(), new object[] { GridYardim.FormatNumber(derinlik, UiText.bn()) });
    }

    /// <summary>
    /// Adds a UD sample that starts at the clicked depth rounded to 0.05 m and runs 0.5 m deeper,
    /// rounded to two decimals, so a top of 3.35 gives a bottom of 3.85. Unlike the SPT command,
    /// there is no nearby-depth check. NumaralariTamamla is run over the samples after the add and
    /// before publishing.
    /// </summary>
    private void AddSampleAtDepth(object? sender, EventArgs e)
    {
        Sondaj? sondaj = projectState.SeciliSondaj;
        if (sondaj == null)
            return;

        double ust = Math.Round(hoverDepth * 20d) / 20d;
        projectState.AnlikGoruntuAl();
        sondaj.Numuneler.Add(new Numune { Tur = NumuneTuru.UD, UstM = ust, AltM = Math.Round(ust + 0.5, 2) });
        VeriRaporuProjeDosyasi.NumaralariTamamla(sondaj.Numuneler);
        projectState.ModelDegisikliginiYayinla();
        mainTabs.SelectedTab = samplesTabPage;
    }

    /// <summary>
    /// Splits the layer under the stored depth in two. The depth is rounded to 0.05 m and checked
    /// again with a 0.01 m margin, because rounding moves it. For a 2.00 to 4.00 m layer, a click
    /// at 2.06 passes the menu's 0.05 m test and rounds to 2.05, which still splits. A rounded
    /// depth within 0.01 m of a boundary returns without change.
    /// </summary>
    private void SplitLayerAtDepth(object? sender, EventArgs e)
    {
        Sondaj? sondaj = projectState.SeciliSondaj;
        LogTabakasi? tabaka = sondaj?.TabakaBul(hoverDepth);
        if (sondaj == null || tabaka == null)
            return;

        double derinlik = Math.Round(hoverDepth * 20d) / 20d;
        if (derinlik <= tabaka.UstM + 0.01 || derinlik >= tabaka.AltM - 0.01)
            return;

        projectState.AnlikGoruntuAl();
        // The new lower part copies the layer's legend, classification, colour, formation and rock
        // fields. Its Tanim is set to UiText.be() with TanimElle false, while the original keeps
        // its own description.
        var altTabaka = new LogTabakasi
        {
            UstM = derinlik,
            AltM = tabaka.AltM,
            LejantId = tabaka.LejantId,
            Uscs = tabaka.Uscs,
            Renk = tabaka.Renk,
            Formasyon = tabaka.Formasyon,
            KayaMi = tabaka.KayaMi,
            AyrismaDerecesi = tabaka.AyrismaDerecesi,
            Dayanimlilik = tabaka.Dayanimlilik,
            Tanim = UiText.be(),
            TanimElle = false
        };
        // The original layer now ends at the split, and the new part is inserted right after it,
        // which keeps layers in depth order. The layers tab then jumps 0.01 m below the split, so
        // it lands inside the new lower layer and not on the shared boundary.
        tabaka.AltM = derinlik;
        sondaj.Tabakalar.Insert(sondaj.Tabakalar.IndexOf(tabaka) + 1, altTabaka);
        projectState.ModelDegisikliginiYayinla();
        mainTabs.SelectedTab = layersTabPage;
        layersTab.DerinligeGit(derinlik + 0.01);
        statusTextLabel.Text = OrtakDil.K(UiText.dO(), new object[] { GridYardim.FormatNumber(derinlik, UiText.bn()) });
    }

    /// <summary>
    /// Context-menu entry that reuses the double-click path with the stored depth.
    /// </summary>
    private void ShowCurrentDepthTab(object? sender, EventArgs e)
    {
        OnDepthDoubleClicked(hoverDepth);
    }

    /// <summary>
    /// Shows the page as one-based over the total: page index 0 of 3 reads as 1 and 3, and with no
    /// pages both values are 0. The canvas raises SayfaDegisti to call this.
    /// </summary>
    private void UpdatePageLabel()
    {
        pageLabel.Text = OrtakDil.K(UiText.@do(), new object[]
        {
            logViewer.SayfaSayisi == 0 ? 0 : logViewer.Sayfa + 1,
            logViewer.SayfaSayisi
        });
    }

    /// <summary>
    /// Changes the page index with no range check here; the canvas's Sayfa property receives the
    /// value as given.
    /// </summary>
    private void OnPreviousPage(object? sender, EventArgs e)
    {
        logViewer.Sayfa--;
    }

    private void OnNextPage(object? sender, EventArgs e)
    {
        logViewer.Sayfa++;
    }

    private void OnOverviewStart(object? sender, EventArgs e)
    {
        logViewer.SigdirUstteBaslat();
    }

    private void OnZoomIn(object? sender, EventArgs e)
    {
        logViewer.Yakinlastir();
    }

    private void OnZoomOut(object? sender, EventArgs e)
    {
        logViewer.Uzaklastir();
    }

    /// <summary>
    /// Applies the continuous parameters to the project unless they are Bos, with the same
    /// arguments as the fill-only branch of OnParametersClicked. There is no AnlikGoruntuAl and no
    /// publish here; OnFormLoad calls RefreshAll right after.
    /// </summary>
    private void ApplyContinuousParameters()
    {
        if (continuousParameters.Bos)
            return;

        continuousParameters.ProjeyeUygula(projectState.Proje, false, true);
    }

    /// <summary>
    /// Loads the sample project through the state, after the unsaved-changes check.
    /// </summary>
    private void OnOpenSample(object? sender, EventArgs e)
    {
        if (!ConfirmDiscardChanges())
            return;

        projectState.OrnekAc();
    }

    /// <summary>
    /// Replaces each character the platform forbids in file names with an underscore, then trims
    /// spaces at both ends. "Site/Phase 2 " becomes "Site_Phase 2", since '/' is invalid on both
    /// Windows and Unix.
    /// </summary>
    private static string ToSafeFileName(string ad)
    {
        foreach (char gecersiz in Path.GetInvalidFileNameChars())
            ad = ad.Replace(gecersiz, '_');
        return ad.Trim();
    }

    /// <summary>
    /// Undo and redo act on the project state's history; UpdateStatusAndTitle enables these items
    /// from GeriAlinabilir and YinelenebilirMi.
    /// </summary>
    private void OnUndo(object? sender, EventArgs e)
    {
        projectState.GeriAl();
    }

    private void OnRedo(object? sender, EventArgs e)
    {
        projectState.Yinele();
    }

    /// <summary>
    /// The three styled Excel exports differ only in their default file name and in the sheet
    /// builder passed to ExportStyledExcel.
    /// </summary>
    private void OnExportAllExcel(object? sender, EventArgs e)
    {
        ExportStyledExcel(UiText.dP(), BuildAllDataSheets);
    }

    private void OnExportLogsExcel(object? sender, EventArgs e)
    {
        ExportStyledExcel(UiText.dp(), BuildLogSheets);
    }

    private void OnExportTestsExcel(object? sender, EventArgs e)
    {
        ExportStyledExcel(UiText.dQ(), BuildTestSheets);
    }

    /// <summary>
    /// Exports the project's data template either as one workbook or as one text file per table
    /// from VeriSablonu.Csvler. The per-table branch is taken when the second filter is chosen or
    /// the name ends with UiText.CA(). Each table is then written into the chosen folder as the
    /// chosen name without extension, plus UiText.BV(), plus the table name, in UTF-8 without a
    /// byte-order mark. The workbook branch saves with XlsxYazici and opens the result.
    /// </summary>
    private void OnExportCsv(object? sender, EventArgs e)
    {
        exportFileDialog.Filter = OrtakDil.Metin(UiText.bZ());
        exportFileDialog.FilterIndex = 1;
        exportFileDialog.FileName = UiText.dq();
        if (exportFileDialog.ShowDialog(this) != DialogResult.OK)
            return;

        try
        {
            if (exportFileDialog.FilterIndex == 2 || exportFileDialog.FileName.EndsWith(UiText.CA(), StringComparison.OrdinalIgnoreCase))
            {
                string klasor = Path.GetDirectoryName(exportFileDialog.FileName) ?? UiText.aj();
                string kok = Path.GetFileNameWithoutExtension(exportFileDialog.FileName);
                int adet = 0;
                foreach (var (tabloAdi, icerik) in VeriSablonu.Csvler(projectState.Proje))
                {
                    File.WriteAllText(Path.Combine(klasor, kok + UiText.BV() + tabloAdi), icerik, new UTF8Encoding(false));
                    adet++;
                }
                statusTextLabel.Text = OrtakDil.K(UiText.dR(), new object[] { adet, klasor });
            }
            else
            {
                XlsxYazici.Kaydet(exportFileDialog.FileName, VeriSablonu.Uret(projectState.Proje));
                statusTextLabel.Text = OrtakDil.K(UiText.dr(), new object[] { Path.GetFileName(exportFileDialog.FileName) });
                OpenFile(exportFileDialog.FileName);
            }
        }
        catch (Exception ex)
        {
            MessageHelper.ShowMessage(this, ex.Message, OrtakDil.Metin(UiText.Ca()), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Reads several chosen files into one case-insensitive table map and hands it to
    /// VeriSablonu.Uygula. Workbook files add one entry per sheet, keyed by sheet name. When that
    /// name is taken, the key becomes file name, UiText.bw() and sheet name, and if that also
    /// exists, TryAdd keeps the earlier sheet. Other files are read as CSV keyed by file name, and
    /// a later file with the same name replaces the earlier one.
    /// </summary>
    private void OnImportTables(object? sender, EventArgs e)
    {
        if (importFileDialog.ShowDialog(this) != DialogResult.OK)
            return;

        try
        {
            var tablolar = new Dictionary<string, List<string[]>>(StringComparer.OrdinalIgnoreCase);
            foreach (string dosya in importFileDialog.FileNames)
            {
                if (dosya.EndsWith(UiText.bW(), StringComparison.OrdinalIgnoreCase))
                {
                    foreach (var (sayfaAdi, satirlar) in TabloOkuyucu.Xlsx(dosya))
                    {
                        string anahtar = tablolar.ContainsKey(sayfaAdi) ? Path.GetFileName(dosya) + UiText.bw() + sayfaAdi : sayfaAdi;
                        tablolar.TryAdd(anahtar, satirlar);
                    }
                    continue;
                }

                tablolar[Path.GetFileName(dosya)] = TabloOkuyucu.Csv(dosya);
            }

            projectState.AnlikGoruntuAl();
            IceAktarimSonucu sonuc = VeriSablonu.Uygula(projectState.Proje, tablolar);
            // The result is published only when it took something in. The summary dialog shows
            // either way, with errors and warnings each capped at 15 lines and UiText.bx()
            // appended when there are more, so 20 errors show the first 15.
            if (sonuc.BirSeyAlindi)
                projectState.ModelDegisikliginiYayinla();

            string ozet = sonuc.Ozet();
            if (sonuc.Hatalar.Count > 0)
            {
                ozet = ozet + UiText.d() + OrtakDil.Metin(UiText.bX()) + UiText.BW()
                    + string.Join(UiText.BW(), sonuc.Hatalar.Take(15))
                    + (sonuc.Hatalar.Count > 15 ? UiText.bx() : UiText.be());
            }
            if (sonuc.Uyarilar.Count > 0)
            {
                ozet = ozet + UiText.d()
                    + string.Join(UiText.BW(), sonuc.Uyarilar.Take(15))
                    + (sonuc.Uyarilar.Count > 15 ? UiText.bx() : UiText.be());
            }

            MessageHelper.ShowMessage(this, ozet + UiText.d() + OrtakDil.Metin(UiText.dS()), OrtakDil.Metin(UiText.bY()),
                MessageBoxButtons.OK, sonuc.Hatalar.Count > 0 ? MessageBoxIcon.Warning : MessageBoxIcon.Information);
        }
        catch (Exception ex)
        {
            MessageHelper.ShowMessage(this, OrtakDil.Metin(UiText.by()) + UiText.BW() + ex.Message, OrtakDil.Metin(UiText.bY()), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// The quick-section dialog is shown first. Only when it returns a project is the
    /// unsaved-changes question asked, and ProjeyiAl then replaces the open project.
    /// </summary>
    private void OnQuickSection(object? sender, EventArgs e)
    {
        using var pencere = new HizliKesitPenceresi();
        if (pencere.ShowDialog(this) != DialogResult.OK)
            return;

        VeriRaporuProjesi? proje = pencere.AktarilanProje;
        if (proje == null)
            return;

        if (!ConfirmDiscardChanges())
            return;

        projectState.ProjeyiAl(proje);
    }

    /// <summary>
    /// Public entry that replaces the project without the unsaved-changes prompt, leaving that
    /// decision to the caller.
    /// </summary>
    public void ProjeyiAc(VeriRaporuProjesi p)
    {
        projectState.ProjeyiAl(p);
    }

    /// <summary>
    /// Shared path for the styled Excel exports. The sheets are built only after a file is chosen.
    /// An empty sheet list shows a message and writes no file. Otherwise the workbook is saved, the
    /// status names the file and the sheet count, and the file is opened. Errors from building or
    /// saving end in one error dialog.
    /// </summary>
    private void ExportStyledExcel(string dosyaAdi, Func<List<StilliSayfa>> sayfalariKur)
    {
        exportFileDialog.Filter = OrtakDil.Metin(UiText.ds());
        exportFileDialog.FilterIndex = 1;
        exportFileDialog.FileName = dosyaAdi;
        if (exportFileDialog.ShowDialog(this) != DialogResult.OK)
            return;

        try
        {
            List<StilliSayfa> sayfalar = sayfalariKur();
            if (sayfalar.Count == 0)
            {
                MessageHelper.ShowMessage(this, UiText.dT(), UiText.dt(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            StilliXlsx.Kaydet(exportFileDialog.FileName, sayfalar);
            statusTextLabel.Text = OrtakDil.K(UiText.dU(), new object[] { Path.GetFileName(exportFileDialog.FileName), sayfalar.Count });
            OpenFile(exportFileDialog.FileName);
        }
        catch (Exception ex)
        {
            MessageHelper.ShowMessage(this, OrtakDil.Metin(UiText.du()) + UiText.BW() + ex.Message, UiText.dt(), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Starts the shared save dialog in the folder last stored under the UiText.dV() key. Both
    /// report commands store the chosen path under that key after their dialog closes.
    /// </summary>
    private void SetExportFolder()
    {
        saveProjectDialog.InitialDirectory = OrtakSonKlasor.OkuVeyaBos(UiText.dV());
    }

    /// <summary>
    /// Opens a file or folder with its associated program through the shell. A failure shows a
    /// warning naming the path, worded by OrtakDil.Sec from two texts. If even that message fails,
    /// the error is swallowed so the calling command still finishes. Because the method is static,
    /// the message has no owner window.
    /// </summary>
    private static void OpenFile(string yol)
    {
        try
        {
            Process.Start(new ProcessStartInfo(yol) { UseShellExecute = true });
        }
        catch
        {
            try
            {
                MessageHelper.ShowMessage(string.Format(OrtakDil.Sec(UiText.dv(), UiText.dW()), yol), UiText.DW(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Produces the main report from a template. Checks run first: the project needs a borehole or
    /// a pit, error findings need a Yes, templates are seeded (a failure stops here), and a
    /// template must be chosen, must exist and must get an output file. Rendering then runs under a
    /// wait cursor inside one try, so any failure ends in a single error dialog, and finally
    /// restores the cursor.
    /// </summary>
    private void OnExportReport(object? sender, EventArgs e)
    {
        VeriRaporuProjesi proje = projectState.Proje;
        if (proje.Sondajlar.Count == 0 && proje.Cukurlar.Count == 0)
        {
            MessageHelper.ShowMessage(this, UiText.dw(), UiText.DW(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        // Uses the findings from the last refresh. With 3 errors the prompt is filled with 3, and
        // any answer but Yes cancels.
        int hataSayisi = findings.Count(b => b.Durum == BekciDurumu.Hata);
        if (hataSayisi > 0 && MessageHelper.ShowMessage(this, OrtakDil.K(UiText.dX(), new object[] { hataSayisi }), UiText.DW(), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
            return;

        try
        {
            SablonKurucu.VarsayilaniTohumla(SablonKlasoru);
        }
        catch (Exception ex)
        {
            MessageHelper.ShowMessage(this, OrtakDil.Metin(UiText.dx()) + UiText.BW() + ex.Message, UiText.DW(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        string sablonYolu;
        // The picker starts on the project's SablonAdi, or on UiText.aP() when that is blank.
        using (var secim = new RaporAlPenceresi(SablonKlasoru, string.IsNullOrWhiteSpace(proje.Ayarlar.SablonAdi) ? UiText.aP() : proje.Ayarlar.SablonAdi))
        {
            if (secim.ShowDialog(this) != DialogResult.OK || string.IsNullOrEmpty(secim.SeciliSablon))
                return;

            // A different choice is stored in the project settings and published, so the next
            // report starts on it.
            if (proje.Ayarlar.SablonAdi != secim.SeciliSablon)
            {
                proje.Ayarlar.SablonAdi = secim.SeciliSablon;
                projectState.DegisikligiYayinla();
            }

            sablonYolu = Path.Combine(SablonKlasoru, secim.SeciliSablon);
        }

        // The chosen name is combined with the template folder; if no file exists at that path, a
        // warning naming it stops the export.
        if (!File.Exists(sablonYolu))
        {
            MessageHelper.ShowMessage(this, OrtakDil.K(UiText.dY(), new object[] { Path.GetFileName(sablonYolu) }), UiText.DW(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        SetExportFolder();
        saveProjectDialog.Filter = PdfSaveHelper.LocalizeWithSuffix(UiText.dy());
        // The suggested name is the project name with forbidden characters replaced, or
        // UiText.Dv() when the name is blank, followed by UiText.dZ().
        saveProjectDialog.FileName = (string.IsNullOrWhiteSpace(proje.Kunye.ProjeAdi) ? UiText.Dv() : ToSafeFileName(proje.Kunye.ProjeAdi)) + UiText.dZ();
        if (saveProjectDialog.ShowDialog(this) != DialogResult.OK)
            return;

        // The chosen path is remembered under UiText.dV() before generation starts, so the next
        // report opens in the same folder even if this one fails.
        OrtakSonKlasor.Yaz(UiText.dV(), saveProjectDialog.FileName);
        string hedefYol = PdfSaveHelper.GetPdfFileName(saveProjectDialog);
        Cursor = Cursors.WaitCursor;
        statusTextLabel.Text = OrtakDil.Metin(UiText.dz());
        try
        {
            // Each borehole's log is laid out into pages by SondajLoguPlani.Kur, and each page is
            // rendered as PNG at 300, keyed by borehole name. Two boreholes with the same name
            // would leave only the later one's pages.
            var logGorselleri = new Dictionary<string, IReadOnlyList<byte[]>>();
            foreach (Sondaj sondaj in proje.Sondajlar)
            {
                IReadOnlyList<CizimSayfasi> sayfalar = SondajLoguPlani.Kur(proje, sondaj);
                logGorselleri[sondaj.Ad] = sayfalar.Select(s => LogCizici.Png(s, 300f)).ToList();
            }

            // The legend lists each non-empty legend id used by any borehole or pit layer once, in
            // first-seen order, and is rendered at 200. With no ids, the legend image is null.
            List<string> lejantlar = proje.Sondajlar.SelectMany(s => s.Tabakalar)
                .Concat(proje.Cukurlar.SelectMany(c => c.Tabakalar))
                .Select(t => t.LejantId)
                .Where(id => id.Length > 0)
                .Distinct()
                .ToList();
            byte[]? lejantPng = lejantlar.Count > 0 ? LogCizici.LejantPng(lejantlar, 200f) : null;

            var vaziyetGorselleri = new List<RaporGorseli>();
            var kesitGorselleri = new List<RaporGorseli>();

            // The site plan, section lines and fence diagram are optional. A null plan or section
            // adds no image. Each section line that builds adds one image captioned with its name
            // and both scales. The fence diagram is added only with at least two panels.
            VaziyetPaftasi? vaziyet = VaziyetCizimi.Kur(proje);
            if (vaziyet != null)
            {
                vaziyetGorselleri.Add(new RaporGorseli(LogCizici.Png(vaziyet.Sayfa, 300f), UiText.EA(),
                    OrtakDil.K(UiText.Ea(), new object[] { vaziyet.Olcek })));
            }

            foreach (KesitHatti hat in proje.Vaziyet.KesitHatlari)
            {
                KesitPaftasi? kesit = KesitCizimi.Kur(proje, hat);
                if (kesit != null)
                {
                    kesitGorselleri.Add(new RaporGorseli(LogCizici.Png(kesit.Sayfa, 300f), UiText.EA(),
                        OrtakDil.K(UiText.EB(), new object[] { hat.Ad, kesit.YatayOlcek, kesit.DuseyOlcek })));
                }
            }

            CitPaftasi? cit = CitDiyagrami.Kur(proje);
            if (cit != null && cit.PanelSayisi >= 2)
            {
                kesitGorselleri.Add(new RaporGorseli(LogCizici.Png(cit.Sayfa, 300f), UiText.EA(),
                    OrtakDil.K(UiText.Eb(), new object[] { cit.DuseyAbartma })));
            }

            statusTextLabel.Text = OrtakDil.Metin(UiText.EC());
            // The package gathers the project, the log, legend, plan and section images, the
            // version and the FirmaKaliplari patterns, and the engine fills the template with it.
            // A failed result shows its message and stops, and finally still restores the cursor.
            VeriRaporuPaketi paket = VeriRaporuVeri.Hazirla(proje, logGorselleri, null, lejantPng, ProgramSurumu,
                FirmaKaliplari.Kaliplar, vaziyetGorselleri, kesitGorselleri);
            VeriRaporuCikti cikti = VeriRaporuMotoru.Uret(sablonYolu, hedefYol, paket, 16d);
            if (!cikti.Basarili)
            {
                MessageHelper.ShowMessage(this, cikti.Mesaj, UiText.DW(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The file to report and open is fetched again from PdfSaveHelper with this form as an
            // argument, not taken from hedefYol.
            string sonDosya = PdfSaveHelper.GetPdfFileName(this, saveProjectDialog);
            string ozet = OrtakDil.K(UiText.Ec(), new object[] { cikti.DegistirilenTekil, cikti.UretilenSatir, cikti.YerlestirilenGorsel, cikti.DogalTablo });
            // The summary adds how many tokens were left unreplaced, naming at most eight, plus up
            // to ten package warnings. For example, 12 leftover tokens show the count 12 and the
            // first eight names, joined with UiText.bO().
            if (cikti.KalanTokenlar.Count > 0)
            {
                ozet = ozet + UiText.BW() + OrtakDil.K(UiText.ED(), new object[]
                {
                    cikti.KalanTokenlar.Count,
                    string.Join(UiText.bO(), cikti.KalanTokenlar.Take(8))
                });
            }
            if (paket.Uyarilar.Count > 0)
                ozet = ozet + UiText.d() + string.Join(UiText.BW(), paket.Uyarilar.Take(10));

            statusTextLabel.Text = OrtakDil.K(UiText.Ed(), new object[] { Path.GetFileName(sonDosya) });
            MessageHelper.ShowMessage(this, ozet, UiText.DW(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            OpenFile(sonDosya);
        }
        catch (Exception ex)
        {
            MessageHelper.ShowMessage(this, OrtakDil.Metin(UiText.EE()) + UiText.BW() + ex.Message, UiText.DW(), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        finally
        {
            Cursor = Cursors.Default;
        }
    }

    /// <summary>
    /// Produces the geophysics report. It needs at least one entry from JeofizikRaporu.Serimler,
    /// and it asks before going on when the project has no JeofizikEkipmani. It reuses the report
    /// save dialog and its remembered folder, with the UiText.Ef() suffix. JeofizikRaporu.Uret does
    /// the generation; a failure shows its message, and a success names and opens the file.
    /// </summary>
    private void OnExportGeophysicsReport(object? sender, EventArgs e)
    {
        VeriRaporuProjesi proje = projectState.Proje;
        if (JeofizikRaporu.Serimler(proje).Count == 0)
        {
            MessageHelper.ShowMessage(this, UiText.Ee(), UiText.DW(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        if (proje.JeofizikEkipmani == null && MessageHelper.ShowMessage(this, UiText.EF(), UiText.DW(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            return;

        SetExportFolder();
        saveProjectDialog.Filter = PdfSaveHelper.LocalizeWithSuffix(UiText.dy());
        saveProjectDialog.FileName = (string.IsNullOrWhiteSpace(proje.Kunye.ProjeAdi) ? UiText.Dv() : ToSafeFileName(proje.Kunye.ProjeAdi)) + UiText.Ef();
        if (saveProjectDialog.ShowDialog(this) != DialogResult.OK)
            return;

        OrtakSonKlasor.Yaz(UiText.dV(), saveProjectDialog.FileName);
        string hedefYol = PdfSaveHelper.GetPdfFileName(saveProjectDialog);
        Cursor = Cursors.WaitCursor;
        try
        {
            VeriRaporuCikti cikti = JeofizikRaporu.Uret(proje, hedefYol, ProgramSurumu);
            if (!cikti.Basarili)
            {
                MessageHelper.ShowMessage(this, cikti.Mesaj, UiText.DW(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            string sonDosya = PdfSaveHelper.GetPdfFileName(this, saveProjectDialog);
            statusTextLabel.Text = OrtakDil.K(UiText.Ed(), new object[] { Path.GetFileName(sonDosya) });
            OpenFile(sonDosya);
        }
        catch (Exception ex)
        {
            MessageHelper.ShowMessage(this, OrtakDil.Metin(UiText.EE()) + UiText.BW() + ex.Message, UiText.DW(), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        finally
        {
            Cursor = Cursors.Default;
        }
    }

    /// <summary>
    /// Checks a template file with SablonDenetimi. The shared open dialog is pointed at the
    /// template folder for this one use, and finally puts its earlier folder back, also on cancel.
    /// The result icon is a warning unless the check reports Temiz.
    /// </summary>
    private void OnCheckTemplate(object? sender, EventArgs e)
    {
        openSampleDialog.Filter = OrtakDil.Metin(UiText.EG());
        string oncekiKlasor = openSampleDialog.InitialDirectory;
        openSampleDialog.InitialDirectory = SablonKlasoru;
        try
        {
            if (openSampleDialog.ShowDialog(this) != DialogResult.OK)
                return;

            SablonDenetimSonucu sonuc = SablonDenetimi.Denetle(openSampleDialog.FileName);
            MessageHelper.ShowMessage(this, sonuc.Ozet(), UiText.Eg(), MessageBoxButtons.OK,
                sonuc.Temiz ? MessageBoxIcon.Information : MessageBoxIcon.Warning);
        }
        finally
        {
            openSampleDialog.InitialDirectory = oncekiKlasor;
        }
    }

    /// <summary>
    /// Writes the token guide named UiText.EH() into the template folder, creating the folder
    /// first, then opens it. Any error is shown with its message.
    /// </summary>
    private void OnCreateTokenGuide(object? sender, EventArgs e)
    {
        try
        {
            Directory.CreateDirectory(SablonKlasoru);
            string yol = Path.Combine(SablonKlasoru, UiText.EH());
            SablonKurucu.TokenRehberiYaz(yol);
            OpenFile(yol);
        }
        catch (Exception ex)
        {
            MessageHelper.ShowMessage(this, ex.Message, UiText.Eh(), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Creates the template folder when it is missing, so the shell has a folder to open, then
    /// opens it.
    /// </summary>
    private void OnOpenTemplateFolder(object? sender, EventArgs e)
    {
        try
        {
            Directory.CreateDirectory(SablonKlasoru);
            OpenFile(SablonKlasoru);
        }
        catch (Exception ex)
        {
            MessageHelper.ShowMessage(this, ex.Message, UiText.EI(), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Writes the selected borehole's log pages to a DXF file through DxfLogYazici. With no
    /// selected borehole, the command does nothing.
    /// </summary>
    private void OnExportDxf(object? sender, EventArgs e)
    {
        Sondaj? sondaj = projectState.SeciliSondaj;
        if (sondaj == null)
            return;

        dxfSaveDialog.FileName = ToSafeFileName(sondaj.Ad) + UiText.Ei();
        if (dxfSaveDialog.ShowDialog(this) != DialogResult.OK)
            return;

        try
        {
            DxfLogYazici.Kaydet(dxfSaveDialog.FileName, SondajLoguPlani.Kur(projectState.Proje, sondaj));
            statusTextLabel.Text = OrtakDil.K(UiText.EJ(), new object[] { Path.GetFileName(dxfSaveDialog.FileName) });
        }
        catch (Exception ex)
        {
            MessageHelper.ShowMessage(this, ex.Message, UiText.Ej(), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Writes each log page of the selected borehole as a PNG at 300. A single page uses the chosen
    /// name as it is. Several pages use the name without extension, plus UiText.BV(), the one-based
    /// page number and UiText.Br(), so three pages get the numbers 1, 2 and 3.
    /// </summary>
    private void OnExportLogPng(object? sender, EventArgs e)
    {
        Sondaj? sondaj = projectState.SeciliSondaj;
        if (sondaj == null)
            return;

        pngSaveDialog.FileName = ToSafeFileName(sondaj.Ad) + UiText.EK();
        if (pngSaveDialog.ShowDialog(this) != DialogResult.OK)
            return;

        try
        {
            IReadOnlyList<CizimSayfasi> sayfalar = SondajLoguPlani.Kur(projectState.Proje, sondaj);
            string kok = Path.Combine(Path.GetDirectoryName(pngSaveDialog.FileName) ?? UiText.be(), Path.GetFileNameWithoutExtension(pngSaveDialog.FileName));
            for (int i = 0; i < sayfalar.Count; i++)
            {
                string yol = sayfalar.Count == 1 ? pngSaveDialog.FileName : kok + UiText.BV() + (i + 1).ToString() + UiText.Br();
                File.WriteAllBytes(yol, LogCizici.Png(sayfalar[i], 300f));
            }
            statusTextLabel.Text = OrtakDil.K(UiText.Ek(), new object[] { sayfalar.Count });
        }
        catch (Exception ex)
        {
            MessageHelper.ShowMessage(this, ex.Message, UiText.EL(), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// With CheckOnClick, the item has already flipped before Click fires, so Checked holds the new
    /// choice that goes into the project settings.
    /// </summary>
    private void OnLogTableToggled(object? sender, EventArgs e)
    {
        projectState.Proje.Ayarlar.LogEk5TabloKipi = logTableToggleItem.Checked;
        projectState.DegisikligiYayinla();
    }

    /// <summary>
    /// Shows the settings window and runs its apply action only after OK. The action runs inside
    /// the using block, while the window it reads from hasn't been disposed yet.
    /// </summary>
    private void OnOpenSettings(object? sender, EventArgs e)
    {
        var (pencere, uygula) = AyarSayfasiOlustur();
        using (pencere)
        {
            if (pencere.ShowDialog(this) != DialogResult.OK)
                return;

            uygula();
        }
    }

    /// <summary>
    /// Saves the current project's settings as defaults under UiText.Dv(), the key the constructor
    /// reads them from, and returns what OrtakVarsayilanAyar.Kaydet reports.
    /// </summary>
    public bool VarsayilanAyarlariKaydet()
    {
        return OrtakVarsayilanAyar.Kaydet(UiText.Dv(), projectState.Proje.Ayarlar);
    }

    /// <summary>
    /// Returns the settings window, not yet shown, together with the action that applies it, so a
    /// caller can host the page and choose when to apply. The caller owns the window and disposes
    /// it. The action calls AnlikGoruntuAl, copies the window's values into the settings, syncs the
    /// log table toggle and publishes.
    /// </summary>
    public (Form, Action) AyarSayfasiOlustur()
    {
        var pencere = new AyarlarPenceresi(projectState.Proje.Ayarlar, SablonKlasoru);
        return (pencere, () =>
        {
            projectState.AnlikGoruntuAl();
            pencere.ApplyTo(projectState.Proje.Ayarlar);
            logTableToggleItem.Checked = projectState.Proje.Ayarlar.LogEk5TabloKipi;
            projectState.DegisikligiYayinla();
        });
    }

    /// <summary>
    /// Opens the parameters dialog and, on OK, keeps the returned parameters in every case. If
    /// applying to the project was requested, it calls AnlikGoruntuAl, runs the apply with the
    /// first flag true, publishes and shows the count. Otherwise it runs the fill-only apply,
    /// publishing with the count when anything was filled; when nothing was filled, only a status
    /// text appears.
    /// </summary>
    private void OnParametersClicked(object? sender, EventArgs e)
    {
        using var pencere = new SurekliParametrelerPenceresi(projectState, continuousParameters);
        if (pencere.ShowDialog(this) != DialogResult.OK)
            return;

        continuousParameters = pencere.Sonuc;
        if (pencere.ProjeyeUygulaIstendi)
        {
            projectState.AnlikGoruntuAl();
            int uygulanan = continuousParameters.ProjeyeUygula(projectState.Proje, true, true);
            projectState.ModelDegisikliginiYayinla();
            statusTextLabel.Text = OrtakDil.K(UiText.El(), new object[] { uygulanan });
            return;
        }

        int doldurulan = continuousParameters.ProjeyeUygula(projectState.Proje, false, true);
        if (doldurulan > 0)
        {
            projectState.ModelDegisikliginiYayinla();
            statusTextLabel.Text = OrtakDil.K(UiText.EM(), new object[] { doldurulan });
            return;
        }

        statusTextLabel.Text = OrtakDil.Metin(UiText.Em());
    }

    private void OnSetTurkish(object? sender, EventArgs e)
    {
        SetLanguage(ArayuzDili.Turkce);
    }

    private void OnSetEnglish(object? sender, EventArgs e)
    {
        SetLanguage(ArayuzDili.Ingilizce);
    }

    /// <summary>
    /// Acts only when the language really changes. OrtakDil.Ayarla runs first, so the re-decoration
    /// and full refresh that follow read their texts in the new language. The two menu items are
    /// then checked to match, and a closing message is shown.
    /// </summary>
    private void SetLanguage(ArayuzDili dil)
    {
        if (OrtakDil.Aktif == dil)
            return;

        OrtakDil.Ayarla(dil, true);
        turkishItem.Checked = dil == ArayuzDili.Turkce;
        englishItem.Checked = dil == ArayuzDili.Ingilizce;
        FormDecorator.um(this);
        RefreshAll();
        MessageHelper.ShowMessage(this, UiText.EN(), UiText.En(), MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    /// <summary>
    /// Looks for the help file in UiText.EO() under the application folder, choosing the English or
    /// the Turkish file name by the current language. A missing file gives a message with the full
    /// path instead.
    /// </summary>
    private void OnOpenHelp(object? sender, EventArgs e)
    {
        string yol = Path.Combine(AppContext.BaseDirectory, UiText.EO(), OrtakDil.IngilizceMi ? UiText.EP() : UiText.Eo());
        if (File.Exists(yol))
        {
            OpenFile(yol);
            return;
        }

        MessageHelper.ShowMessage(this, UiText.Ep() + yol, UiText.EQ(), MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    /// <summary>
    /// The about box combines the version text with two localized texts.
    /// </summary>
    private void OnAbout(object? sender, EventArgs e)
    {
        MessageHelper.ShowMessage(this,
            ProgramSurumu + UiText.BW() + OrtakDil.Metin(UiText.Eq()) + UiText.d() + OrtakDil.Metin(UiText.ER()),
            UiText.Er(), MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    /// <summary>
    /// Creates and lays out every control in the style of designer code: construct everything,
    /// suspend layouts, set properties and events, then resume. Docked children are added fill
    /// control first and edge controls after, so the edge controls take their strips and the fill
    /// control takes the rest. Left-docked controls appear on screen in the reverse of their add
    /// order.
    /// </summary>
    private void BuildComponents()
    {
        mainMenu = new MenuStrip();
        fileMenu = new ToolStripMenuItem();
        openSampleItem = new ToolStripMenuItem();
        editMenu = new ToolStripMenuItem();
        undoItem = new ToolStripMenuItem();
        redoItem = new ToolStripMenuItem();
        toolsMenu = new ToolStripMenuItem();
        addBoreholeItem = new ToolStripMenuItem();
        deleteBoreholeItem = new ToolStripMenuItem();
        copyBoreholeItem = new ToolStripMenuItem();
        firstSeparator = new ToolStripSeparator();
        exportAllExcelItem = new ToolStripMenuItem();
        exportLogsExcelItem = new ToolStripMenuItem();
        exportTestsExcelItem = new ToolStripMenuItem();
        secondSeparator = new ToolStripSeparator();
        exportCsvItem = new ToolStripMenuItem();
        importTablesItem = new ToolStripMenuItem();
        quickSectionItem = new ToolStripMenuItem();
        hiddenSeparator = new ToolStripSeparator();
        hiddenImportItem = new ToolStripMenuItem();
        reportMenu = new ToolStripMenuItem();
        reportItem = new ToolStripMenuItem();
        geophysicsReportItem = new ToolStripMenuItem();
        reportSeparator = new ToolStripSeparator();
        checkTemplateItem = new ToolStripMenuItem();
        tokenGuideItem = new ToolStripMenuItem();
        openTemplatesItem = new ToolStripMenuItem();
        settingsMenu = new ToolStripMenuItem();
        dxfExportItem = new ToolStripMenuItem();
        logPngExportItem = new ToolStripMenuItem();
        logTableToggleItem = new ToolStripMenuItem();
        viewMenu = new ToolStripMenuItem();
        settingsItem = new ToolStripMenuItem();
        parametersItem = new ToolStripMenuItem();
        viewSeparator = new ToolStripSeparator();
        turkishItem = new ToolStripMenuItem();
        englishItem = new ToolStripMenuItem();
        helpMenu = new ToolStripMenuItem();
        helpItem = new ToolStripMenuItem();
        aboutItem = new ToolStripMenuItem();
        headerPanel = new Panel();
        titleLabel = new Label();
        subtitleLabel = new Label();
        layoutTable = new TableLayoutPanel();
        mainSplitter = new SplitContainer();
        boreholeGroup = new GroupBox();
        boreholeList = new ListView();
        boreholeNameColumn = new ColumnHeader();
        boreholeDepthColumn = new ColumnHeader();
        boreholeLayerCountColumn = new ColumnHeader();
        boreholeSptCountColumn = new ColumnHeader();
        boreholeButtonPanel = new Panel();
        addBoreholeButton = new Button();
        deleteBoreholeButton = new Button();
        copyBoreholeButton = new Button();
        findingsGroup = new GroupBox();
        findingsList = new ListView();
        findingCodeColumn = new ColumnHeader();
        findingNumberColumn = new ColumnHeader();
        findingRuleColumn = new ColumnHeader();
        findingArticleColumn = new ColumnHeader();
        findingDescriptionColumn = new ColumnHeader();
        findingBoreholeColumn = new ColumnHeader();
        findingsSummaryLabel = new Label();
        mainTabs = new TabControl();
        infoTabPage = new TabPage();
        boreholeTabPage = new TabPage();
        layersTabPage = new TabPage();
        samplesTabPage = new TabPage();
        sptTabPage = new TabPage();
        coreTabPage = new TabPage();
        labTabPage = new TabPage();
        pitTabPage = new TabPage();
        profileTabPage = new TabPage();
        photoTabPage = new TabPage();
        environmentTabPage = new TabPage();
        infoTab = new KunyeSekmesi();
        boreholeTab = new SondajSekmesi();
        layersTab = new TabakalarSekmesi();
        samplesTab = new NumunelerSekmesi();
        sptTab = new SptSekmesi();
        coreTab = new KarotSekmesi();
        labTab = new LabSekmesi();
        pitGeophysicsTab = new CukurJeofizikSekmesi();
        siteTab = new VaziyetSekmesi();
        photoTab = new FotografSekmesi();
        environmentTab = new CevreSekmesi();
        rightPanel = new Panel();
        logBottomPanel = new Panel();
        previousPageButton = new Button();
        pageLabel = new Label();
        nextPageButton = new Button();
        overviewButton = new Button();
        zoomInButton = new Button();
        zoomOutButton = new Button();
        logInfoLabel = new Label();
        logViewer = new SondajLoguTuvali();
        logContextMenu = new ContextMenuStrip();
        depthHeaderItem = new ToolStripMenuItem();
        contextSeparator = new ToolStripSeparator();
        addSptItem = new ToolStripMenuItem();
        addSampleItem = new ToolStripMenuItem();
        splitLayerItem = new ToolStripMenuItem();
        showDepthTabsItem = new ToolStripMenuItem();
        statusStrip = new StatusStrip();
        statusTextLabel = new ToolStripStatusLabel();
        projectStatusLabel = new ToolStripStatusLabel();
        openSampleDialog = new OpenFileDialog();
        saveProjectDialog = new SaveFileDialog();
        exportFileDialog = new SaveFileDialog();
        importFileDialog = new OpenFileDialog();
        dxfSaveDialog = new SaveFileDialog();
        pngSaveDialog = new SaveFileDialog();

        mainMenu.SuspendLayout();
        headerPanel.SuspendLayout();
        layoutTable.SuspendLayout();
        mainSplitter.Panel1.SuspendLayout();
        mainSplitter.Panel2.SuspendLayout();
        mainSplitter.SuspendLayout();
        boreholeGroup.SuspendLayout();
        boreholeButtonPanel.SuspendLayout();
        findingsGroup.SuspendLayout();
        mainTabs.SuspendLayout();
        infoTabPage.SuspendLayout();
        boreholeTabPage.SuspendLayout();
        layersTabPage.SuspendLayout();
        samplesTabPage.SuspendLayout();
        sptTabPage.SuspendLayout();
        coreTabPage.SuspendLayout();
        labTabPage.SuspendLayout();
        pitTabPage.SuspendLayout();
        profileTabPage.SuspendLayout();
        photoTabPage.SuspendLayout();
        environmentTabPage.SuspendLayout();
        rightPanel.SuspendLayout();
        logBottomPanel.SuspendLayout();
        statusStrip.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)mainSplitter).BeginInit();
        SuspendLayout();

        // mainMenu
        mainMenu.BackColor = Color.FromArgb(25, 43, 64);
        mainMenu.ForeColor = Color.White;
        mainMenu.Font = new Font(UiText.n(), 9.5f);
        mainMenu.Padding = new Padding(8, 3, 0, 3);
        // The top-level menus appear on screen in the order of this array.
        mainMenu.Items.AddRange(new ToolStripItem[] { fileMenu, editMenu, toolsMenu, reportMenu, settingsMenu, viewMenu, helpMenu });
        mainMenu.Location = new Point(0, 0);
        mainMenu.Name = UiText.ES();
        mainMenu.Size = new Size(1600, 30);
        mainMenu.TabIndex = 0;

        // fileMenu
        fileMenu.Name = UiText.Es();
        fileMenu.Text = UiText.ET();
        fileMenu.ForeColor = Color.White;
        fileMenu.DropDownItems.AddRange(new ToolStripItem[] { openSampleItem });
        openSampleItem.Name = UiText.Et();
        openSampleItem.Text = UiText.EU();
        openSampleItem.Click += OnOpenSample;

        // editMenu
        editMenu.Name = UiText.Eu();
        editMenu.Text = UiText.EV();
        editMenu.ForeColor = Color.White;
        editMenu.DropDownItems.AddRange(new ToolStripItem[] { undoItem, redoItem });
        undoItem.Name = UiText.Ev();
        undoItem.Text = UiText.EW();
        // Ctrl+Z and Ctrl+Y work only while their items are enabled, which UpdateStatusAndTitle
        // sets from the undo history.
        undoItem.ShortcutKeys = Keys.Control | Keys.Z;
        undoItem.Click += OnUndo;
        redoItem.Name = UiText.Ew();
        redoItem.Text = UiText.EX();
        redoItem.ShortcutKeys = Keys.Control | Keys.Y;
        redoItem.Click += OnRedo;

        // toolsMenu
        toolsMenu.Name = UiText.Ex();
        toolsMenu.Text = UiText.EY();
        toolsMenu.ForeColor = Color.White;
        toolsMenu.DropDownItems.AddRange(new ToolStripItem[]
        {
            addBoreholeItem, deleteBoreholeItem, copyBoreholeItem, firstSeparator,
            exportAllExcelItem, exportLogsExcelItem, exportTestsExcelItem, secondSeparator,
            exportCsvItem, importTablesItem, quickSectionItem, hiddenSeparator, hiddenImportItem
        });
        addBoreholeItem.Name = UiText.Ey();
        addBoreholeItem.Text = UiText.EZ();
        addBoreholeItem.Click += AddBorehole;
        deleteBoreholeItem.Name = UiText.Ez();
        deleteBoreholeItem.Text = UiText.eA();
        deleteBoreholeItem.Click += DeleteBorehole;
        copyBoreholeItem.Name = UiText.ea();
        copyBoreholeItem.Text = UiText.eB();
        copyBoreholeItem.Click += CopyBorehole;
        firstSeparator.Name = UiText.eb();
        exportAllExcelItem.Name = UiText.eC();
        exportAllExcelItem.Text = UiText.ec();
        exportAllExcelItem.Click += OnExportAllExcel;
        exportLogsExcelItem.Name = UiText.eD();
        exportLogsExcelItem.Text = UiText.ed();
        exportLogsExcelItem.Click += OnExportLogsExcel;
        exportTestsExcelItem.Name = UiText.eE();
        exportTestsExcelItem.Text = UiText.ee();
        exportTestsExcelItem.Click += OnExportTestsExcel;
        secondSeparator.Name = UiText.eF();
        exportCsvItem.Name = UiText.ef();
        exportCsvItem.Text = UiText.eG();
        exportCsvItem.Click += OnExportCsv;
        importTablesItem.Name = UiText.eg();
        importTablesItem.Text = UiText.eH();
        importTablesItem.Click += OnImportTables;
        quickSectionItem.Name = UiText.eh();
        quickSectionItem.Text = UiText.eI();
        quickSectionItem.Click += OnQuickSection;
        hiddenSeparator.Name = UiText.ei();
        // Both stay hidden until SetDataProvider shows them for an embedded form.
        hiddenSeparator.Visible = false;
        hiddenImportItem.Name = UiText.eJ();
        hiddenImportItem.Text = UiText.ej();
        hiddenImportItem.Visible = false;
        hiddenImportItem.Click += OnLoadRequested;

        // reportMenu
        reportMenu.Name = UiText.eK();
        reportMenu.Text = UiText.ek();
        reportMenu.ForeColor = Color.White;
        reportMenu.DropDownItems.AddRange(new ToolStripItem[] { reportItem, geophysicsReportItem, reportSeparator, checkTemplateItem, tokenGuideItem, openTemplatesItem });
        reportItem.Name = UiText.eL();
        reportItem.Text = UiText.el();
        // F9 starts the main report, and F1, set in the help menu below, opens help.
        reportItem.ShortcutKeys = Keys.F9;
        reportItem.Click += OnExportReport;
        geophysicsReportItem.Name = UiText.eM();
        geophysicsReportItem.Text = UiText.em();
        geophysicsReportItem.Click += OnExportGeophysicsReport;
        reportSeparator.Name = UiText.eN();
        checkTemplateItem.Name = UiText.en();
        checkTemplateItem.Text = UiText.eO();
        checkTemplateItem.Click += OnCheckTemplate;
        tokenGuideItem.Name = UiText.eo();
        tokenGuideItem.Text = UiText.eP();
        tokenGuideItem.Click += OnCreateTokenGuide;
        openTemplatesItem.Name = UiText.ep();
        openTemplatesItem.Text = UiText.eQ();
        openTemplatesItem.Click += OnOpenTemplateFolder;

        // settingsMenu
        settingsMenu.Name = UiText.eq();
        settingsMenu.Text = UiText.aq();
        settingsMenu.ForeColor = Color.White;
        settingsMenu.DropDownItems.AddRange(new ToolStripItem[] { dxfExportItem, logPngExportItem, logTableToggleItem });
        dxfExportItem.Name = UiText.eR();
        dxfExportItem.Text = UiText.er();
        dxfExportItem.Click += OnExportDxf;
        logPngExportItem.Name = UiText.eS();
        logPngExportItem.Text = UiText.es();
        logPngExportItem.Click += OnExportLogPng;
        logTableToggleItem.Name = UiText.eT();
        logTableToggleItem.Text = UiText.et();
        logTableToggleItem.CheckOnClick = true;
        logTableToggleItem.Click += OnLogTableToggled;

        // viewMenu
        viewMenu.Name = UiText.eU();
        viewMenu.Text = UiText.eu();
        viewMenu.ForeColor = Color.White;
        viewMenu.DropDownItems.AddRange(new ToolStripItem[] { settingsItem, parametersItem, viewSeparator, turkishItem, englishItem });
        settingsItem.Name = UiText.eV();
        settingsItem.Text = UiText.ev();
        settingsItem.Click += OnOpenSettings;
        parametersItem.Name = UiText.eW();
        parametersItem.Text = UiText.ew();
        parametersItem.Click += OnParametersClicked;
        viewSeparator.Name = UiText.eX();
        turkishItem.Name = UiText.ex();
        turkishItem.Text = UiText.eY();
        turkishItem.Click += OnSetTurkish;
        englishItem.Name = UiText.ey();
        englishItem.Text = UiText.eZ();
        englishItem.Click += OnSetEnglish;

        // helpMenu
        helpMenu.Name = UiText.ez();
        helpMenu.Text = UiText.FA();
        helpMenu.ForeColor = Color.White;
        helpMenu.DropDownItems.AddRange(new ToolStripItem[] { helpItem, aboutItem });
        helpItem.Name = UiText.Fa();
        helpItem.Text = UiText.FB();
        helpItem.ShortcutKeys = Keys.F1;
        helpItem.Click += OnOpenHelp;
        aboutItem.Name = UiText.Fb();
        aboutItem.Text = UiText.Er();
        aboutItem.Click += OnAbout;

        // headerPanel
        headerPanel.BackColor = Color.FromArgb(31, 55, 79);
        headerPanel.Dock = DockStyle.Top;
        headerPanel.Height = 58;
        headerPanel.Name = UiText.FC();
        headerPanel.Padding = new Padding(16, 6, 16, 4);
        headerPanel.Controls.Add(subtitleLabel);
        headerPanel.Controls.Add(titleLabel);

        titleLabel.Dock = DockStyle.Top;
        titleLabel.Height = 28;
        titleLabel.Font = new Font(UiText.aR(), 14f, FontStyle.Bold);
        titleLabel.ForeColor = Color.White;
        titleLabel.Name = UiText.CE();
        titleLabel.Text = UiText.Fc();
        titleLabel.TextAlign = ContentAlignment.MiddleLeft;

        subtitleLabel.Dock = DockStyle.Fill;
        subtitleLabel.Font = new Font(UiText.n(), 9f);
        subtitleLabel.ForeColor = Color.FromArgb(200, 214, 228);
        subtitleLabel.Name = UiText.FD();
        subtitleLabel.Text = UiText.Fd();
        subtitleLabel.TextAlign = ContentAlignment.MiddleLeft;

        // layoutTable
        layoutTable.ColumnCount = 3;
        // Three columns: a fixed 420 for the borehole list and findings, a fixed 620 for the log
        // canvas, and the middle column taking the rest. At the initial client width of 1600, less
        // 12 pixels of horizontal padding, the tabs get 548 pixels.
        layoutTable.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 420f));
        layoutTable.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
        layoutTable.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 620f));
        layoutTable.RowCount = 1;
        layoutTable.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
        layoutTable.Dock = DockStyle.Fill;
        layoutTable.Name = UiText.FE();
        layoutTable.Padding = new Padding(6, 6, 6, 2);
        layoutTable.BackColor = Color.FromArgb(240, 243, 246);
        layoutTable.Controls.Add(mainSplitter, 0, 0);
        layoutTable.Controls.Add(mainTabs, 1, 0);
        layoutTable.Controls.Add(rightPanel, 2, 0);

        // mainSplitter
        mainSplitter.Dock = DockStyle.Fill;
        mainSplitter.Name = UiText.Fe();
        mainSplitter.Orientation = Orientation.Horizontal;
        mainSplitter.Size = new Size(420, 800);
        // The split between boreholes and findings is set while the splitter is 420 by 800 and
        // before EndInit, which gives the borehole list the upper 300 pixels.
        mainSplitter.SplitterDistance = 300;
        mainSplitter.SplitterWidth = 6;
        mainSplitter.Panel1.Controls.Add(boreholeGroup);
        mainSplitter.Panel2.Controls.Add(findingsGroup);

        // boreholeGroup
        boreholeGroup.Dock = DockStyle.Fill;
        boreholeGroup.Font = new Font(UiText.aR(), 9.5f, FontStyle.Bold);
        boreholeGroup.ForeColor = Color.FromArgb(31, 55, 79);
        boreholeGroup.Name = UiText.FF();
        boreholeGroup.Text = UiText.Cu();
        boreholeGroup.Padding = new Padding(6, 4, 6, 6);
        boreholeGroup.Controls.Add(boreholeList);
        boreholeGroup.Controls.Add(boreholeButtonPanel);

        // boreholeList
        boreholeList.Dock = DockStyle.Fill;
        boreholeList.View = View.Details;
        boreholeList.FullRowSelect = true;
        boreholeList.HideSelection = false;
        boreholeList.MultiSelect = false;
        boreholeList.Font = new Font(UiText.n(), 9.5f);
        boreholeList.ForeColor = Color.FromArgb(44, 62, 80);
        boreholeList.Name = UiText.Ff();
        boreholeList.Columns.AddRange(new[] { boreholeNameColumn, boreholeDepthColumn, boreholeLayerCountColumn, boreholeSptCountColumn });
        // SelectedIndexChanged also fires for selections made in code; OnBoreholeSelected filters
        // those out with isRefreshing.
        boreholeList.SelectedIndexChanged += OnBoreholeSelected;
        boreholeNameColumn.Text = UiText.CL();
        boreholeNameColumn.Width = 110;
        boreholeDepthColumn.Text = UiText.FG();
        boreholeDepthColumn.Width = 90;
        boreholeDepthColumn.TextAlign = HorizontalAlignment.Right;
        boreholeLayerCountColumn.Text = UiText.Fg();
        boreholeLayerCountColumn.Width = 70;
        boreholeLayerCountColumn.TextAlign = HorizontalAlignment.Right;
        boreholeSptCountColumn.Text = UiText.FH();
        boreholeSptCountColumn.Width = 60;
        boreholeSptCountColumn.TextAlign = HorizontalAlignment.Right;

        // boreholeButtonPanel
        boreholeButtonPanel.Dock = DockStyle.Bottom;
        boreholeButtonPanel.Height = 40;
        boreholeButtonPanel.Name = UiText.Fh();
        boreholeButtonPanel.Padding = new Padding(0, 6, 0, 0);
        boreholeButtonPanel.Controls.Add(copyBoreholeButton);
        boreholeButtonPanel.Controls.Add(deleteBoreholeButton);
        boreholeButtonPanel.Controls.Add(addBoreholeButton);

        addBoreholeButton.Dock = DockStyle.Left;
        addBoreholeButton.Width = 120;
        addBoreholeButton.FlatStyle = FlatStyle.Flat;
        addBoreholeButton.FlatAppearance.BorderSize = 0;
        addBoreholeButton.BackColor = Color.FromArgb(39, 120, 181);
        addBoreholeButton.ForeColor = Color.White;
        addBoreholeButton.Font = new Font(UiText.aR(), 9f, FontStyle.Bold);
        addBoreholeButton.Cursor = Cursors.Hand;
        addBoreholeButton.Name = UiText.FI();
        addBoreholeButton.Text = UiText.EZ();
        addBoreholeButton.Click += AddBorehole;

        deleteBoreholeButton.Dock = DockStyle.Left;
        deleteBoreholeButton.Width = 90;
        deleteBoreholeButton.FlatStyle = FlatStyle.Flat;
        deleteBoreholeButton.FlatAppearance.BorderSize = 0;
        deleteBoreholeButton.BackColor = Color.FromArgb(192, 57, 43);
        deleteBoreholeButton.ForeColor = Color.White;
        deleteBoreholeButton.Font = new Font(UiText.aR(), 9f, FontStyle.Bold);
        deleteBoreholeButton.Cursor = Cursors.Hand;
        deleteBoreholeButton.Name = UiText.Fi();
        deleteBoreholeButton.Text = UiText.cU();
        deleteBoreholeButton.Click += DeleteBorehole;

        copyBoreholeButton.Dock = DockStyle.Left;
        copyBoreholeButton.Width = 100;
        copyBoreholeButton.FlatStyle = FlatStyle.Flat;
        copyBoreholeButton.FlatAppearance.BorderSize = 0;
        copyBoreholeButton.BackColor = Color.FromArgb(31, 55, 79);
        copyBoreholeButton.ForeColor = Color.White;
        copyBoreholeButton.Font = new Font(UiText.aR(), 9f, FontStyle.Bold);
        copyBoreholeButton.Cursor = Cursors.Hand;
        copyBoreholeButton.Name = UiText.FJ();
        copyBoreholeButton.Text = UiText.cT();
        copyBoreholeButton.Click += CopyBorehole;

        // findingsGroup
        findingsGroup.Dock = DockStyle.Fill;
        findingsGroup.Font = new Font(UiText.aR(), 9.5f, FontStyle.Bold);
        findingsGroup.ForeColor = Color.FromArgb(31, 55, 79);
        findingsGroup.Name = UiText.Fj();
        findingsGroup.Text = UiText.FK();
        findingsGroup.Padding = new Padding(6, 4, 6, 6);
        findingsGroup.Controls.Add(findingsList);
        findingsGroup.Controls.Add(findingsSummaryLabel);

        // findingsList
        findingsList.Dock = DockStyle.Fill;
        findingsList.View = View.Details;
        findingsList.FullRowSelect = true;
        findingsList.HideSelection = false;
        findingsList.MultiSelect = false;
        findingsList.Font = new Font(UiText.n(), 9f);
        findingsList.ForeColor = Color.FromArgb(44, 62, 80);
        findingsList.Name = UiText.Fk();
        findingsList.ShowItemToolTips = true;
        findingsList.Columns.AddRange(new[] { findingCodeColumn, findingNumberColumn, findingRuleColumn, findingArticleColumn, findingDescriptionColumn, findingBoreholeColumn });
        // Only a double-click activates a finding; selecting a row alone does nothing.
        findingsList.DoubleClick += OnFindingActivated;
        findingCodeColumn.Text = UiText.FL();
        findingCodeColumn.Width = 60;
        findingNumberColumn.Text = UiText.DL();
        findingNumberColumn.Width = 44;
        findingRuleColumn.Text = UiText.Fl();
        findingRuleColumn.Width = 150;
        findingArticleColumn.Text = UiText.FM();
        findingArticleColumn.Width = 90;
        findingDescriptionColumn.Text = UiText.Fm();
        findingDescriptionColumn.Width = 320;
        findingBoreholeColumn.Text = UiText.CL();
        findingBoreholeColumn.Width = 70;

        findingsSummaryLabel.Dock = DockStyle.Bottom;
        findingsSummaryLabel.Height = 24;
        findingsSummaryLabel.Font = new Font(UiText.n(), 9f);
        findingsSummaryLabel.ForeColor = Color.FromArgb(44, 62, 80);
        findingsSummaryLabel.Name = UiText.FN();
        findingsSummaryLabel.Text = UiText.DI();
        findingsSummaryLabel.TextAlign = ContentAlignment.MiddleLeft;

        // mainTabs
        mainTabs.Dock = DockStyle.Fill;
        // Normal drawing here; the constructor switches to owner draw after this method returns.
        // Fixed sizing gives every header the same 118 by 38 size.
        mainTabs.DrawMode = TabDrawMode.Normal;
        mainTabs.ItemSize = new Size(118, 38);
        mainTabs.SizeMode = TabSizeMode.Fixed;
        mainTabs.Font = new Font(UiText.aR(), 9f, FontStyle.Bold);
        mainTabs.Margin = new Padding(6, 0, 6, 0);
        mainTabs.Name = UiText.Fn();
        mainTabs.Controls.Add(infoTabPage);
        infoTabPage.Location = new Point(4, 42);
        infoTabPage.Size = new Size(1592, 894);
        mainTabs.Controls.Add(boreholeTabPage);
        boreholeTabPage.Location = new Point(4, 42);
        boreholeTabPage.Size = new Size(1592, 894);
        mainTabs.Controls.Add(layersTabPage);
        layersTabPage.Location = new Point(4, 42);
        layersTabPage.Size = new Size(1592, 894);
        mainTabs.Controls.Add(samplesTabPage);
        samplesTabPage.Location = new Point(4, 42);
        samplesTabPage.Size = new Size(1592, 894);
        mainTabs.Controls.Add(sptTabPage);
        sptTabPage.Location = new Point(4, 42);
        sptTabPage.Size = new Size(1592, 894);
        mainTabs.Controls.Add(coreTabPage);
        coreTabPage.Location = new Point(4, 42);
        coreTabPage.Size = new Size(1592, 894);
        mainTabs.Controls.Add(labTabPage);
        labTabPage.Location = new Point(4, 42);
        labTabPage.Size = new Size(1592, 894);
        mainTabs.Controls.Add(pitTabPage);
        pitTabPage.Location = new Point(4, 42);
        pitTabPage.Size = new Size(1592, 894);
        mainTabs.Controls.Add(profileTabPage);
        profileTabPage.Location = new Point(4, 42);
        profileTabPage.Size = new Size(1592, 894);
        // The header order follows these Add calls, so environment comes before photo here, while
        // EnumerateTabs lists photo first.
        mainTabs.Controls.Add(environmentTabPage);
        environmentTabPage.Location = new Point(4, 42);
        environmentTabPage.Size = new Size(1592, 894);
        mainTabs.Controls.Add(photoTabPage);
        photoTabPage.Location = new Point(4, 42);
        photoTabPage.Size = new Size(1592, 894);
        mainTabs.DrawItem += DrawTab;
        mainTabs.SelectedIndexChanged += OnTabChanged;

        // tab pages
        infoTabPage.Name = UiText.FO();
        infoTabPage.Text = UiText.Fo();
        infoTabPage.UseVisualStyleBackColor = true;
        infoTabPage.Padding = new Padding(4);
        infoTabPage.Controls.Add(infoTab);

        boreholeTabPage.Name = UiText.FP();
        boreholeTabPage.Text = UiText.CL();
        boreholeTabPage.UseVisualStyleBackColor = true;
        boreholeTabPage.Padding = new Padding(4);
        boreholeTabPage.Controls.Add(boreholeTab);

        layersTabPage.Name = UiText.Fp();
        layersTabPage.Text = UiText.FQ();
        layersTabPage.UseVisualStyleBackColor = true;
        layersTabPage.Padding = new Padding(4);
        layersTabPage.Controls.Add(layersTab);

        samplesTabPage.Name = UiText.Fq();
        samplesTabPage.Text = UiText.FR();
        samplesTabPage.UseVisualStyleBackColor = true;
        samplesTabPage.Padding = new Padding(4);
        samplesTabPage.Controls.Add(samplesTab);

        sptTabPage.Name = UiText.Fr();
        sptTabPage.Text = UiText.FH();
        sptTabPage.UseVisualStyleBackColor = true;
        sptTabPage.Padding = new Padding(4);
        sptTabPage.Controls.Add(sptTab);

        coreTabPage.Name = UiText.FS();
        coreTabPage.Text = UiText.Fs();
        coreTabPage.UseVisualStyleBackColor = true;
        coreTabPage.Padding = new Padding(4);
        coreTabPage.Controls.Add(coreTab);

        labTabPage.Name = UiText.FT();
        labTabPage.Text = UiText.Ft();
        labTabPage.UseVisualStyleBackColor = true;
        labTabPage.Padding = new Padding(4);
        labTabPage.Controls.Add(labTab);

        pitTabPage.Name = UiText.FU();
        pitTabPage.Text = UiText.Fu();
        pitTabPage.UseVisualStyleBackColor = true;
        pitTabPage.Padding = new Padding(4);
        pitTabPage.Controls.Add(pitGeophysicsTab);

        profileTabPage.Name = UiText.FV();
        profileTabPage.Text = UiText.BR();
        profileTabPage.UseVisualStyleBackColor = true;
        profileTabPage.Padding = new Padding(4);
        profileTabPage.Controls.Add(siteTab);

        photoTabPage.Name = UiText.Fv();
        photoTabPage.Text = UiText.FW();
        photoTabPage.UseVisualStyleBackColor = true;
        photoTabPage.Padding = new Padding(4);
        photoTabPage.Controls.Add(photoTab);

        environmentTabPage.Name = UiText.Fw();
        environmentTabPage.Text = UiText.FX();
        environmentTabPage.UseVisualStyleBackColor = true;
        environmentTabPage.Padding = new Padding(4);
        environmentTabPage.Controls.Add(environmentTab);

        // tab contents
        infoTab.Dock = DockStyle.Fill;
        infoTab.Name = UiText.Fx();
        boreholeTab.Dock = DockStyle.Fill;
        boreholeTab.Name = UiText.FY();
        layersTab.Dock = DockStyle.Fill;
        layersTab.Name = UiText.Fy();
        samplesTab.Dock = DockStyle.Fill;
        samplesTab.Name = UiText.FZ();
        sptTab.Dock = DockStyle.Fill;
        sptTab.Name = UiText.Fz();
        coreTab.Dock = DockStyle.Fill;
        coreTab.Name = UiText.fA();
        labTab.Dock = DockStyle.Fill;
        labTab.Name = UiText.fa();
        pitGeophysicsTab.Dock = DockStyle.Fill;
        pitGeophysicsTab.Name = UiText.fB();
        siteTab.Dock = DockStyle.Fill;
        siteTab.Name = UiText.fb();
        photoTab.Dock = DockStyle.Fill;
        photoTab.Name = UiText.fC();
        environmentTab.Dock = DockStyle.Fill;
        environmentTab.Location = new Point(4, 4);
        environmentTab.Size = new Size(1584, 886);
        environmentTab.Name = UiText.fc();

        // rightPanel
        rightPanel.Dock = DockStyle.Fill;
        rightPanel.Name = UiText.cJ();
        rightPanel.BackColor = Color.White;
        rightPanel.Padding = new Padding(2);
        // logViewer is added first, so it fills whatever the 36-pixel top bar leaves.
        rightPanel.Controls.Add(logViewer);
        rightPanel.Controls.Add(logBottomPanel);

        // logBottomPanel
        logBottomPanel.Dock = DockStyle.Top;
        logBottomPanel.Height = 36;
        logBottomPanel.Name = UiText.fD();
        logBottomPanel.BackColor = Color.FromArgb(31, 55, 79);
        logBottomPanel.Padding = new Padding(4, 4, 4, 4);
        logBottomPanel.Controls.Add(logInfoLabel);
        logBottomPanel.Controls.Add(zoomOutButton);
        logBottomPanel.Controls.Add(zoomInButton);
        logBottomPanel.Controls.Add(overviewButton);
        logBottomPanel.Controls.Add(nextPageButton);
        logBottomPanel.Controls.Add(pageLabel);
        // Added last, the previous-page button docks leftmost. The on-screen order is previous,
        // page label, next, overview, zoom in, zoom out, and then the info label filling the rest.
        logBottomPanel.Controls.Add(previousPageButton);

        previousPageButton.Dock = DockStyle.Left;
        previousPageButton.Width = 32;
        previousPageButton.Text = UiText.fd();
        previousPageButton.Name = UiText.fE();
        previousPageButton.FlatStyle = FlatStyle.Flat;
        previousPageButton.FlatAppearance.BorderSize = 0;
        previousPageButton.BackColor = Color.FromArgb(39, 120, 181);
        previousPageButton.ForeColor = Color.White;
        previousPageButton.Cursor = Cursors.Hand;
        previousPageButton.Click += OnPreviousPage;

        pageLabel.Dock = DockStyle.Left;
        pageLabel.Width = 90;
        pageLabel.Text = UiText.fe();
        pageLabel.Name = UiText.fF();
        pageLabel.ForeColor = Color.White;
        pageLabel.Font = new Font(UiText.aR(), 9f, FontStyle.Bold);
        pageLabel.TextAlign = ContentAlignment.MiddleCenter;

        nextPageButton.Dock = DockStyle.Left;
        nextPageButton.Width = 32;
        nextPageButton.Text = UiText.ff();
        nextPageButton.Name = UiText.fG();
        nextPageButton.FlatStyle = FlatStyle.Flat;
        nextPageButton.FlatAppearance.BorderSize = 0;
        nextPageButton.BackColor = Color.FromArgb(39, 120, 181);
        nextPageButton.ForeColor = Color.White;
        nextPageButton.Cursor = Cursors.Hand;
        nextPageButton.Click += OnNextPage;

        overviewButton.Dock = DockStyle.Left;
        overviewButton.Width = 60;
        overviewButton.Text = UiText.fg();
        overviewButton.Name = UiText.fH();
        overviewButton.FlatStyle = FlatStyle.Flat;
        overviewButton.FlatAppearance.BorderSize = 0;
        overviewButton.BackColor = Color.FromArgb(31, 55, 79);
        overviewButton.ForeColor = Color.White;
        overviewButton.Cursor = Cursors.Hand;
        overviewButton.Click += OnOverviewStart;

        zoomInButton.Dock = DockStyle.Left;
        zoomInButton.Width = 32;
        zoomInButton.Text = UiText.fh();
        zoomInButton.Name = UiText.fI();
        zoomInButton.FlatStyle = FlatStyle.Flat;
        zoomInButton.FlatAppearance.BorderSize = 0;
        zoomInButton.BackColor = Color.FromArgb(31, 55, 79);
        zoomInButton.ForeColor = Color.White;
        zoomInButton.Cursor = Cursors.Hand;
        zoomInButton.Click += OnZoomIn;

        zoomOutButton.Dock = DockStyle.Left;
        zoomOutButton.Width = 32;
        zoomOutButton.Text = UiText.fi();
        zoomOutButton.Name = UiText.fJ();
        zoomOutButton.FlatStyle = FlatStyle.Flat;
        zoomOutButton.FlatAppearance.BorderSize = 0;
        zoomOutButton.BackColor = Color.FromArgb(31, 55, 79);
        zoomOutButton.ForeColor = Color.White;
        zoomOutButton.Cursor = Cursors.Hand;
        zoomOutButton.Click += OnZoomOut;

        logInfoLabel.Dock = DockStyle.Fill;
        logInfoLabel.Text = UiText.Dz();
        logInfoLabel.Name = UiText.fj();
        logInfoLabel.ForeColor = Color.FromArgb(200, 214, 228);
        logInfoLabel.Font = new Font(UiText.n(), 8.5f);
        logInfoLabel.TextAlign = ContentAlignment.MiddleRight;

        // logViewer
        logViewer.Dock = DockStyle.Fill;
        logViewer.Name = UiText.cl();
        // Double-clicks and right-clicks on a depth reach the layer navigation and context-menu
        // handlers.
        logViewer.DerinlikCiftTiklandi += OnDepthDoubleClicked;
        logViewer.DerinlikSagTiklandi += OnDepthRightClicked;

        // logContextMenu
        logContextMenu.Name = UiText.fK();
        logContextMenu.Font = new Font(UiText.n(), 9f);
        logContextMenu.Items.AddRange(new ToolStripItem[] { depthHeaderItem, contextSeparator, addSptItem, addSampleItem, splitLayerItem, showDepthTabsItem });
        depthHeaderItem.Name = UiText.fk();
        depthHeaderItem.Enabled = false;
        depthHeaderItem.Text = UiText.DI();
        contextSeparator.Name = UiText.fL();
        addSptItem.Name = UiText.fl();
        addSptItem.Text = UiText.fM();
        addSptItem.Click += AddSptAtDepth;
        addSampleItem.Name = UiText.fm();
        addSampleItem.Text = UiText.fN();
        addSampleItem.Click += AddSampleAtDepth;
        splitLayerItem.Name = UiText.fn();
        splitLayerItem.Text = UiText.fO();
        splitLayerItem.Click += SplitLayerAtDepth;
        showDepthTabsItem.Name = UiText.fo();
        showDepthTabsItem.Text = UiText.fP();
        showDepthTabsItem.Click += ShowCurrentDepthTab;
        // The page label is rewritten whenever the canvas reports a page change.
        logViewer.SayfaDegisti += UpdatePageLabel;

        // statusStrip
        statusStrip.BackColor = Color.FromArgb(240, 243, 246);
        statusStrip.Items.AddRange(new ToolStripItem[] { statusTextLabel, projectStatusLabel });
        statusStrip.Name = UiText.fp();
        statusStrip.SizingGrip = false;
        statusTextLabel.Name = UiText.ci();
        statusTextLabel.Text = UiText.fQ();
        statusTextLabel.Spring = true;
        statusTextLabel.TextAlign = ContentAlignment.MiddleLeft;
        projectStatusLabel.Name = UiText.fq();
        projectStatusLabel.Text = UiText.be();

        // file dialogs
        openSampleDialog.Filter = UiText.EG();
        // saveProjectDialog serves both report commands, which set its filter and file name on
        // each use.
        saveProjectDialog.Filter = UiText.dy();
        saveProjectDialog.DefaultExt = UiText.fR();
        saveProjectDialog.Title = UiText.DW();
        importFileDialog.Filter = UiText.Cc();
        // Multiselect lets OnImportTables combine several files in one import.
        importFileDialog.Multiselect = true;
        importFileDialog.Title = UiText.fr();
        exportFileDialog.Filter = UiText.ds();
        exportFileDialog.DefaultExt = UiText.fS();
        exportFileDialog.Title = UiText.fs();
        dxfSaveDialog.Filter = UiText.fT();
        dxfSaveDialog.DefaultExt = UiText.ft();
        dxfSaveDialog.Title = UiText.fU();
        pngSaveDialog.Filter = UiText.fu();
        pngSaveDialog.DefaultExt = UiText.EA();
        pngSaveDialog.Title = UiText.fV();

        // MainForm
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(1600, 940);
        MinimumSize = new Size(1280, 760);
        // The fill layout is added first, then the status strip, header and menu, so the menu sits
        // at the very top with the header below it and the status strip at the bottom.
        Controls.Add(layoutTable);
        Controls.Add(statusStrip);
        Controls.Add(headerPanel);
        Controls.Add(mainMenu);
        MainMenuStrip = mainMenu;
        Font = new Font(UiText.n(), 9f);
        Name = UiText.fv();
        StartPosition = FormStartPosition.CenterScreen;
        Text = UiText.fW();
        Load += OnFormLoad;

        mainMenu.ResumeLayout(false);
        mainMenu.PerformLayout();
        headerPanel.ResumeLayout(false);
        layoutTable.ResumeLayout(false);
        mainSplitter.Panel1.ResumeLayout(false);
        mainSplitter.Panel2.ResumeLayout(false);
        mainSplitter.ResumeLayout(false);
        boreholeGroup.ResumeLayout(false);
        boreholeButtonPanel.ResumeLayout(false);
        findingsGroup.ResumeLayout(false);
        mainTabs.ResumeLayout(false);
        infoTabPage.ResumeLayout(false);
        boreholeTabPage.ResumeLayout(false);
        layersTabPage.ResumeLayout(false);
        samplesTabPage.ResumeLayout(false);
        sptTabPage.ResumeLayout(false);
        coreTabPage.ResumeLayout(false);
        labTabPage.ResumeLayout(false);
        pitTabPage.ResumeLayout(false);
        profileTabPage.ResumeLayout(false);
        photoTabPage.ResumeLayout(false);
        environmentTabPage.ResumeLayout(false);
        rightPanel.ResumeLayout(false);
        logBottomPanel.ResumeLayout(false);
        statusStrip.ResumeLayout(false);
        statusStrip.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)mainSplitter).EndInit();
        // Each container's layout was resumed without an immediate pass; the form lays everything
        // out once here.
        ResumeLayout(false);
        PerformLayout();
    }

    /// <summary>
    /// Accepts a highlight range from the layers tab only while that tab is showing, matching
    /// OnTabChanged, which clears the highlight on leaving.
    /// </summary>
    private void SetHighlight((double, double)? aralik)
    {
        if (mainTabs.SelectedTab == layersTabPage)
            logViewer.Vurgu = aralik;
    }

    /// <summary>
    /// The site tab can turn the canvas page only while the profile tab shows the sheets; otherwise
    /// the request is ignored.
    /// </summary>
    private void SetPage(int sayfa)
    {
        if (mainTabs.SelectedTab == profileTabPage)
            logViewer.Sayfa = sayfa;
    }

    /// <summary>
    /// Reports page 0 whenever the profile tab isn't selected, and the canvas's current page
    /// otherwise.
    /// </summary>
    private int GetCurrentPage()
    {
        if (mainTabs.SelectedTab != profileTabPage)
            return 0;

        return logViewer.Sayfa;
    }

    /// <summary>
    /// Each sheet builder reads projectState.Proje when called, after the file dialog closes, so it
    /// exports the project as it is at that moment.
    /// </summary>
    private List<StilliSayfa> BuildAllDataSheets()
    {
        return VeriRaporuExcelStilli.TumVeri(projectState.Proje);
    }

    private List<StilliSayfa> BuildLogSheets()
    {
        return VeriRaporuExcelStilli.Loglar(projectState.Proje);
    }

    private List<StilliSayfa> BuildTestSheets()
    {
        return VeriRaporuExcelStilli.Deneyler(projectState.Proje);
    }
}
