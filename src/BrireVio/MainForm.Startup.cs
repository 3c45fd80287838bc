/*
 * Builds the main window at startup and arranges its grids, tabs and splitters. The constructor
 * runs designer setup and menu building first, then picks default combo selections while two
 * loading flags are raised. It then switches both tab controls to owner drawing, themes the grids,
 * and adds columns and rows to the reference tables. Last, it puts a new project with default
 * settings on screen. Splitter positions wait until the form is shown, or until the soil tab is
 * first selected, and SetSplitterSafely clamps every position it sets.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Text.Json;
using QuadeLin.Ortak;
using BrireVio.AracEkranlari;

namespace BrireVio;

public partial class MainForm : Form
{
    private readonly Dictionary<string, Form> _aracFormlari = new();

    private List<AracKayit> _aracKayitlari = new();
    private readonly List<ToolStripItem> _aracMenuOgeleri = new();
    /// <summary>
    /// Reuses the options object from GeosKayit, so JSON here is handled with the same settings.
    /// </summary>
    private readonly JsonSerializerOptions _jsonOptions = Models.GeosKayit.JsonAyarlari;
    private readonly GorselSikistirmaKuyrugu _gorselKuyrugu = new();
    private Models.ProjectData _project = new();
    private readonly List<(Models.SoilLayer Tabaka, decimal Giris, decimal Cikis, decimal PowerB)> _konsolidasyonTabakaToplamlari = new();
    private readonly List<SettlementSensitivityPoint> _settlementSensitivityPoints = new();
    private decimal _settlementSensitivityKayaH = -1m;
    /// <summary>
    /// AutoPopDelay is in milliseconds, so this tooltip stays visible for 30 seconds.
    /// </summary>
    private readonly ToolTip _hSecimiIpucu = new() { AutoPopDelay = 30000 };
    private IReadOnlyList<string> _grCaprazNotlari = Array.Empty<string>();

    private string currentVersionString
        = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
    private string _ikiBOturmaSondaji =
        "";
    private readonly HashSet<TabPage> _modulMenuBagliSekmeler = new();
    private string _sekmeDuzenAnahtari = string.Empty;
    private decimal _soilProfileMenuDepth = -1m;

    public MainForm()
    {
        // Must run first, because every later step reads or changes designer-created controls.
        InitializeComponent();
        AraclarMenusunuKur();
        RaporSablonlariMenusunuKur();

        QuadeLin.Ortak.OrtakDilUygulayici.ComboSutunuCevir(colTcDrainage);

        // With auto-generation off, binding a data source adds no columns beyond the ones defined
        // explicitly; SeedReferenceTables adds those for dgvLayerDetail.
        dgvLayerSummary.AutoGenerateColumns = false;
        dgvLayerDetail.AutoGenerateColumns = false;
        // Setting SelectedIndex raises change events, so both flags stay raised while the defaults
        // are applied. The finally block lowers them even if a handler throws.
        _loading = true;
        _kurucuVarsayilanSecimleri = true;
        try
        {
            // Each guard fills only an empty selection and checks the item count first, so an
            // empty combo is never indexed.
            if (cmbFoundationType.SelectedIndex < 0 && cmbFoundationType.Items.Count > 0) cmbFoundationType.SelectedIndex = 0;
            if (cmbSelectedSiteClass.SelectedIndex < 0 && cmbSelectedSiteClass.Items.Count > 0) cmbSelectedSiteClass.SelectedIndex = 0;
            if (cmbBearingMethod.SelectedIndex < 0 && cmbBearingMethod.Items.Count > 0) cmbBearingMethod.SelectedIndex = 0;
            if (cmbLiquefactionMethod.SelectedIndex < 0 && cmbLiquefactionMethod.Items.Count > 0) cmbLiquefactionMethod.SelectedIndex = 0;
            // Defaults to the third item (index 2), which needs at least three items; with fewer,
            // the combo is left unselected.
            if (cmbSlidingInterface.SelectedIndex < 0 && cmbSlidingInterface.Items.Count > 2) cmbSlidingInterface.SelectedIndex = 2;
            if (cmbSubgradeMethod.SelectedIndex < 0 && cmbSubgradeMethod.Items.Count > 0) cmbSubgradeMethod.SelectedIndex = 0;
        }
        finally
        {
            _kurucuVarsayilanSecimleri = false;
            _loading = false;
        }
        // Ana sekme ve zemin/raporlama alt sekmeleri OwnerDraw: her sekmenin kendi
        // arka planı ayrı ayrı boyanır (seçili olmayanlar da dahil).

        tabMain.DrawMode = TabDrawMode.OwnerDrawFixed;
        // With owner drawing, the DrawItem handlers below must paint every tab, selected or not.
        tabSoilSections.DrawMode = TabDrawMode.OwnerDrawFixed;
        ModulTembelKurulumunuBagla();
        SizmaMenusunuKur();
        TkgmBaglantilariniKur();
        ApplyVisualTheme();
        SeedReferenceTables();
        // These run after SeedReferenceTables, so the columns it adds already exist when the whole
        // form is passed in.
        DisableAllGridSorting(this);
        WireDirtyTracking(this);
        // The first SPT elevation and the SPT interval are copied from the freshly loaded settings
        // into the soil data before the project is shown.
        Models.ProjectData project = new();
        project.Settings = LoadDefaultSettings();
        project.Soil.FirstSptElevation = project.Settings.FirstSptElevation;
        project.Soil.SptInterval = project.Settings.SptInterval;
        LoadProjectToScreen(project, null);
    }

    /// <summary>
    /// Column names given to Add are the keys used for lookups such as dgvSwelling.Columns["clay"]
    /// further down, so a renamed column must be renamed in both places. Rows hold only fixed
    /// display text; every criterion status starts as "–".
    /// </summary>
    private void SeedReferenceTables()
    {
        dgvSiteClassTable.Columns.Add("class", "Yerel Zemin Sınıfı");
        dgvSiteClassTable.Columns.Add("soil", "Zemin Cinsi");
        dgvSiteClassTable.Columns.Add("vs", "(Vs)30 (m/s)");
        dgvSiteClassTable.Columns.Add("n60", "(N60)30");
        dgvSiteClassTable.Columns.Add("cu", "(Cu)30 (kPa)");

        dgvSiteClassTable.Rows.Add("ZA", "Sağlam, sert kayalar", "> 1500", "–", "–");
        dgvSiteClassTable.Rows.Add("ZB", "Az ayrışmış, orta sağlam kayalar", "760–1500", "–", "–");
        dgvSiteClassTable.Rows.Add("ZC", "Çok sıkı kum/çakıl veya sert kil", "360–760", "> 50", "> 250");
        dgvSiteClassTable.Rows.Add("ZD", "Orta sıkı–sıkı kum/çakıl veya katı kil", "180–360", "15–50", "70–250");
        dgvSiteClassTable.Rows.Add("ZE", "Gevşek kum/çakıl veya yumuşak–katı kil", "< 180", "< 15", "< 70");
        dgvSiteClassTable.Rows.Add("ZF", "Sahaya özel araştırma ve değerlendirme gereken zeminler", "–", "–", "–");

        dgvSiteClassCriteria.Columns.Add("criterion", "ZF Kontrol Ölçütü");
        dgvSiteClassCriteria.Columns.Add("status", "Durum");
        dgvSiteClassCriteria.Rows.Add("Deprem etkisi altında çökme veya potansiyel göçme riski", "–");
        dgvSiteClassCriteria.Rows.Add("Toplam kalınlığı 3 m'den fazla turba / organik içeriği yüksek killer", "–");
        dgvSiteClassCriteria.Rows.Add("Toplam kalınlığı 8 m'den fazla yüksek plastisiteli (PI > 50) killer", "–");
        dgvSiteClassCriteria.Rows.Add("Çok kalın (>35 m) yumuşak veya orta katı killer (cu < 70 kPa ya da N ort. < 14)", "–");
        dgvSiteClassCriteria.Rows.Add("ZE ölçütü — toplamda 3 m'den kalın yumuşak kil (cu < 25 kPa ya da N ort. < 5)", "–");
        dgvSiteClassCriteria.Rows.Add("Yüksek derecede hassas kil", "–");
        dgvSiteClassCriteria.Rows.Add("Karstik boşluk oluşturabilecek kaya", "–");

        dgvLiquefaction.Columns.Add("spt", "SPT");
        dgvLiquefaction.Columns.Add("n160f", "N1,60f");
        dgvLiquefaction.Columns.Add("crr", "CRR7,5");
        dgvLiquefaction.Columns.Add("sve", "σ′v");
        dgvLiquefaction.Columns.Add("sv", "σv");
        dgvLiquefaction.Columns.Add("rd", "rd");
        dgvLiquefaction.Columns.Add("tr", "τR");
        dgvLiquefaction.Columns.Add("teq", "τdeprem");
        dgvLiquefaction.Columns.Add("fs", "FS");
        dgvLiquefaction.Columns.Add("csrM75", "CSRm7,5");
        dgvLiquefaction.Columns.Add("depth", "Kot (m)");
        dgvLiquefaction.Columns.Add("thickness", "H (m)");
        dgvLiquefaction.Columns.Add("result", "Sıvılaşma Durumu");
        dgvLiquefaction.Columns.Add("soil", "Zemin Cinsi");
        dgvLiquefaction.Columns.Add("gwl", "YASS");
        dgvLiquefaction.Columns.Add("pi", "PI");
        dgvLiquefaction.Columns.Add("strain", "εv (%)");
        dgvLiquefaction.Columns.Add("liqSettlement", "sliq (cm)");
        dgvLiquefaction.Columns.Add("explanation", "Açıklama");
        // Fill weights are relative. Where columns share the grid width, "result" at 88 gets about
        // 2.6 times the share of "pi" at 34.
        var fill = new Dictionary<string, float>
        {
            ["spt"] = 56f, ["n160f"] = 48f, ["crr"] = 48f, ["sve"] = 46f, ["sv"] = 44f,
            ["rd"] = 38f, ["tr"] = 46f, ["teq"] = 54f, ["fs"] = 40f, ["csrM75"] = 48f,
            ["depth"] = 46f, ["thickness"] = 44f, ["result"] = 88f, ["soil"] = 52f,
            ["gwl"] = 38f, ["pi"] = 34f, ["strain"] = 42f, ["liqSettlement"] = 50f, ["explanation"] = 76f
        };
        foreach (DataGridViewColumn c in dgvLiquefaction.Columns)
        {
            // Sorting is disabled column by column; MinimumWidth 28 keeps the narrowest columns
            // from collapsing.
            c.SortMode = DataGridViewColumnSortMode.NotSortable;
            c.MinimumWidth = 28;
            // Any column missing from the dictionary falls back to a weight of 50.
            c.FillWeight = fill.TryGetValue(c.Name, out var f) ? f : 50f;
        }

        dgvSlidingResults.Columns.Add("case", "Yükleme Durumu");
        dgvSlidingResults.Columns.Add("demand", "Tasarım Etkisi");
        dgvSlidingResults.Columns.Add("capacity", "Direnç");
        dgvSlidingResults.Columns.Add("result", "Sonuç");

        dgvBearingFactors.Columns.Add("factor", "Katsayı Grubu");
        dgvBearingFactors.Columns.Add("c", "c terimi");
        dgvBearingFactors.Columns.Add("q", "q terimi");
        dgvBearingFactors.Columns.Add("gamma", "γ terimi");

        dgvMvSettlement.Columns.Add("layer", "Tabaka");
        dgvMvSettlement.Columns.Add("range", "Net Aralık (m)");
        dgvMvSettlement.Columns.Add("h", "H (m)");
        dgvMvSettlement.Columns.Add("mid", "Orta Kot (m)");
        dgvMvSettlement.Columns.Add("mv", "mv (cm²/kg)");
        dgvMvSettlement.Columns.Add("delta", "Δσz (t/m²)");
        dgvMvSettlement.Columns.Add("settlement", "s (cm)");
        dgvIndexSettlement.Columns.Add("layer", "Tabaka");
        dgvIndexSettlement.Columns.Add("range", "Alt Tabaka (m)");
        dgvIndexSettlement.Columns.Add("h", "H (m)");
        dgvIndexSettlement.Columns.Add("mid", "Orta Kot (m)");
        dgvIndexSettlement.Columns.Add("sigma0", "σ′v0 (t/m²)");
        dgvIndexSettlement.Columns.Add("delta", "Δσz (t/m²)");
        dgvIndexSettlement.Columns.Add("sigmaf", "σ′vf (t/m²)");
        dgvIndexSettlement.Columns.Add("sigmap", "σ′p (t/m²)");
        dgvIndexSettlement.Columns.Add("case", "Koşul");
        dgvIndexSettlement.Columns.Add("cc", "Cc");
        dgvIndexSettlement.Columns.Add("cr", "Cr");
        dgvIndexSettlement.Columns.Add("e0", "e₀");
        dgvIndexSettlement.Columns.Add("settlement", "s (cm)");
        dgvSwelling.Columns.Add("layer","Tabaka");
        dgvSwelling.Columns.Add("soil","Zemin");
        dgvSwelling.Columns.Add("h","H (m)");
        dgvSwelling.Columns.Add("ll","LL (%)");
        dgvSwelling.Columns.Add("pi","PI (%)");
        dgvSwelling.Columns.Add("clay","C — Kil (%)");
        dgvSwelling.Columns.Add("activity","A = PI/C");
        dgvSwelling.Columns.Add("s","S (%)");
        dgvSwelling.Columns.Add("clayton","Clayton vd. (1995)");
        dgvSwelling.Columns.Add("sclass","S Sınıfı");
        dgvSwelling.Columns.Add("oneil","O'Neil–Poormoayed");
        dgvSwelling.Columns.Add("pressure","Şişme Bas. (kg/cm²)");
        dgvSwelling.Columns.Add("warning","Basınç Kontrolü");
        // The grid itself stays editable, but every column is locked here and only "clay" and
        // "pressure" are reopened below. This loop must therefore run before those two lines.
        dgvSwelling.ReadOnly = false;
        foreach (DataGridViewColumn c in dgvSwelling.Columns) c.ReadOnly = true;

        // A misspelled name would fail at startup, because these lookups expect columns added
        // above.
        dgvSwelling.Columns["layer"].FillWeight = 82f;
        dgvSwelling.Columns["soil"].FillWeight = 48f;
        dgvSwelling.Columns["h"].FillWeight = 48f;
        dgvSwelling.Columns["ll"].FillWeight = 48f;
        dgvSwelling.Columns["pi"].FillWeight = 48f;
        dgvSwelling.Columns["clay"].FillWeight = 62f;
        dgvSwelling.Columns["activity"].FillWeight = 62f;
        dgvSwelling.Columns["s"].FillWeight = 52f;
        dgvSwelling.Columns["clayton"].FillWeight = 82f;
        dgvSwelling.Columns["sclass"].FillWeight = 64f;
        dgvSwelling.Columns["oneil"].FillWeight = 92f;
        dgvSwelling.Columns["pressure"].FillWeight = 88f;
        dgvSwelling.Columns["warning"].FillWeight = 92f;
        dgvSwelling.Columns["clay"].ReadOnly = false;
        dgvSwelling.Columns["pressure"].ReadOnly = false;
        dgvLayerDetail.Columns.Add("range", "Derinlik Aralığı");
        dgvLayerDetail.Columns.Add("code", "USCS");
        dgvLayerDetail.Columns.Add("strength", "φ / c / Cu");
        dgvLayerDetail.Columns.Add("weight", "γ / γsat");
        treeReportSections.Nodes.Add("project", "01 — Proje, Arsa ve Yapı Bilgileri");
        treeReportSections.Nodes.Add("research", "02 — Araştırma Programı ve Saha Çalışmaları");
        treeReportSections.Nodes.Add("geology", "03 — Jeoloji, Hidrojeoloji ve Depremsellik");
        treeReportSections.Nodes.Add("model", "04 — Sondajlar, Deneyler ve Zemin Modeli");
        // The tbdy node is kept so that its three sub-sections can be nested under it; ExpandAll
        // then shows every level at startup.
        var tbdyNode = treeReportSections.Nodes.Add("tbdy", "05 — TBDY 2018 / Bölüm 16 Kontrolleri");
        tbdyNode.Nodes.Add("siteclass", "Yerel zemin sınıfı (ZA–ZF)");
        tbdyNode.Nodes.Add("liquefaction", "Sıvılaşma ve deprem etkileri");
        tbdyNode.Nodes.Add("foundation", "Temel geoteknik tasarımı");
        treeReportSections.Nodes.Add("bearing", "06 — Taşıma Gücü ve Yatayda Kayma");
        treeReportSections.Nodes.Add("settlement", "07 — Oturma, Konsolidasyon ve Şişme");
        treeReportSections.Nodes.Add("deep", "08 — Kazıklı Temeller");
        treeReportSections.Nodes.Add("improvement", "09 — Zemin İyileştirme");
        treeReportSections.Nodes.Add("structures", "10 — Şev, Dayanma ve İksa Yapıları");
        treeReportSections.Nodes.Add("dynamics", "11 — Zemin Dinamiği ve Saha Tepkisi");
        treeReportSections.Nodes.Add("conclusions", "12 — Sonuçlar, Öneriler ve Ekler");
        treeReportSections.ExpandAll();
    }

    /// <summary>
    /// Applies one style to the fourteen listed grids. It does not depend on columns, so it can run
    /// before SeedReferenceTables.
    /// </summary>
    private void ApplyVisualTheme()
    {
        foreach (var grid in new[] { dgvLayerSummary, dgvStressPreview, dgvLayerParameters, dgvSptRaw, dgvSptCorrected, dgvLayerDetail, dgvSiteClassTable, dgvSiteClassCriteria, dgvLiquefaction, dgvSlidingResults, dgvBearingFactors, dgvMvSettlement, dgvIndexSettlement, dgvSwelling })
        {
            grid.BackgroundColor = Color.FromArgb(246, 248, 250);
            grid.BorderStyle = BorderStyle.None;
            // Header back colour only takes effect once visual styles are disabled for headers.
            grid.EnableHeadersVisualStyles = false;
            grid.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(31, 55, 79);
            grid.ColumnHeadersDefaultCellStyle.ForeColor = Color.White;
            grid.ColumnHeadersDefaultCellStyle.Font = new Font(SekmeYaziAilesi, 9.0f, FontStyle.Bold);
            grid.ColumnHeadersHeight = 34;
            grid.DefaultCellStyle.SelectionBackColor = Color.FromArgb(52, 152, 219);
            grid.DefaultCellStyle.SelectionForeColor = Color.White;
            grid.AlternatingRowsDefaultCellStyle.BackColor = Color.FromArgb(235, 242, 247);
            grid.RowTemplate.Height = 29;
        }
    }

    /// <summary>
    /// Shown fires after the form is first displayed, when ClientSize reflects the real layout, so
    /// splitter positions computed here are meaningful.
    /// </summary>
    private void MainForm_Shown(object? sender, EventArgs e)
    {
        ApplyInitialLayerSplitterLayout();

        // Tabaka özeti + gözlenen/düzeltilmiş SPT değerleri yatayda tek ekranda izlenebilsin;
        // önceki geniş ayırıcı SPT sütunlarını ekran dışına itiyordu.
        if (splitSpt.ClientSize.Width >= 520)
        {
            splitSpt.Panel1MinSize = 260;
            splitSpt.Panel2MinSize = 210;
            SetSplitterSafely(splitSpt, splitSpt.ClientSize.Width * 55 / 100);
        }
        
        // These smaller fonts override the 9-point header font from ApplyVisualTheme, which ran
        // earlier in the constructor.
        dgvStressPreview.ColumnHeadersDefaultCellStyle.Font = new Font(SekmeYaziAilesi, 7.3f, FontStyle.Bold);
        dgvStressPreview.DefaultCellStyle.Font = new Font("Segoe UI", 7.6f);
        dgvStressPreview.RowTemplate.Height = 25;

        var sistemVersiyonu = new Version(System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());
    }

    private void tabMain_SelectedIndexChanged(object? sender, EventArgs e)
    {
        // Zemin sekmesi ilk kez açıldığında tabaka ayırıcısı, sekme içeriği
        // yerleştikten sonraki nihai istemci alanına göre konumlandırılır.
        if (!ReferenceEquals(tabMain.SelectedTab, tabSoil) || _layerSplitterInitialized)
            return;

        // Sekme içeriği ilk kez biçimlenirken ClientSize kaba sınırlar gösterebilir;
        // bu yüzden yerleşim tamamlandıktan sonra uygulanmak üzere kuyruğa alınır.
        BeginInvoke(new Action(ApplyInitialLayerSplitterLayout));
    }

    /// <summary>
    /// Soldaki tabaka gezgini ayırıcısını istemci genişliğinin %31'ine (en az 220 piksel)
    /// yerleştirir; 500 pikselden dar alanlarda uygulanmaz.
    /// </summary>
    private void ApplyInitialLayerSplitterLayout()
    {
        // With a width of 600 the 31% share is 186, so Math.Max lifts it to 220; with a width of
        // 1000 it is 310.
        if (splitLayerTop.ClientSize.Width < 500)
            return;

        SetSplitterSafely(splitLayerTop, Math.Max(220, splitLayerTop.ClientSize.Width * 31 / 100));
        _layerSplitterInitialized = true;
    }

    /// <summary>
    /// Vertical orientation splits left and right, so the usable length is the width; otherwise it
    /// is the height. The request is clamped between Panel1MinSize and the length minus
    /// Panel2MinSize and the splitter width. When that range is empty, the splitter keeps its
    /// current distance instead of being given an impossible value. Example: width 800,
    /// Panel2MinSize 210 and splitter width 4 give a maximum of 586.
    /// </summary>
    private static void SetSplitterSafely(SplitContainer split, int requestedDistance)
    {
        int availableLength = split.Orientation == Orientation.Vertical
            ? split.ClientSize.Width
            : split.ClientSize.Height;

        int minDistance = split.Panel1MinSize;
        int maxDistance = availableLength - split.Panel2MinSize - split.SplitterWidth;

        if (maxDistance < minDistance)
            return;

        split.SplitterDistance = Math.Clamp(requestedDistance, minDistance, maxDistance);
    }

    private void tabMain_DrawItem(object? sender, DrawItemEventArgs e)
    {
        AnaSekmeyiCiz(e);
    }

    private void tabSoilSections_DrawItem(object? sender, DrawItemEventArgs e)
    {
        // The normal colour is light, with a brightness of about 0.91, so unselected tabs get dark
        // text and the selected tab gets white text.
        DrawEnvironmentTab(tabSoilSections, e, Color.FromArgb(225, 232, 238), Color.FromArgb(39, 120, 181));
    }

    /// <summary>
    /// Paints one tab per call: the tab rectangle is filled with the selected or normal colour,
    /// then the label is drawn centred over it. Text is white when the tab is selected or when the
    /// normal colour's brightness is below 0.45; otherwise it is dark slate.
    /// </summary>
    private static void DrawEnvironmentTab(TabControl tab, DrawItemEventArgs e, Color normalColor, Color selectedColor)
    {
        bool selected = e.Index == tab.SelectedIndex;
        var rect = tab.GetTabRect(e.Index);

        using (var brush = new SolidBrush(selected ? selectedColor : normalColor))
            e.Graphics.FillRectangle(brush, rect);

        var foreColor = selected || normalColor.GetBrightness() < 0.45f ? Color.White : Color.FromArgb(44, 62, 80);
        // A new font is created and disposed on each draw, so no font handle outlives the paint.
        using var font = new Font(SekmeYaziAilesi, 9.0f, FontStyle.Bold);
        // The tab text is passed through OrtakDil.Metin before drawing, and EndEllipsis truncates
        // labels longer than the tab rectangle.
        TextRenderer.DrawText(
            e.Graphics,
            OrtakDil.Metin(tab.TabPages[e.Index].Text),
            font,
            rect,
            foreColor,
            TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
    }
}
