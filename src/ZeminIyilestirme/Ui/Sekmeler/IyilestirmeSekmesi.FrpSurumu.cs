/*
 * Builds the improvement tab as a user control. The static constructor first writes shared limits
 * onto three calculation engines, and then the instance constructor builds the whole control tree.
 * The outer horizontal splitter holds, on top, a ten-page tab strip and a right-hand panel with a
 * run button and a description label. Its lower half is split again into a two-page and a
 * four-page tab strip. Every grid goes through the same three helpers (Sutun, TabloAyarla,
 * SekmeAyarla), so their look and behaviour stay uniform.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using ZeminIyilestirme.Core.Iyilestirme;
using ZeminIyilestirme.Core.Iyilestirme.FrpZemin;
using ZeminIyilestirme.Ui.Temalar;

namespace ZeminIyilestirme.Ui.Sekmeler;

/// <summary>
/// Geoteknik Pro - Zemin İyileştirme ve FRP v2.
///
/// Bu sekme artık yalnızca fiziksel taş kolon/granüler kolon üretmez.
/// İyileştirme şu problem tipleriyle ayrılır:
///   1) granüler batma riski olan zeminlerde fiziksel granüler kolon;
///   2) yumuşak zeminlerde fiziksel/ıslah kolon ile çökme ve kayma kontrolü;
///   3) FRP/sandviç duvar + kazıklı şerit temel + zemin ıslahı;
///   4) enjeksiyon/karıştırmalı dolgu.
///
/// Program kuyruk değil proje sınırına kadar çözüm aralığı üretir:
///   I.H = taban zemininin iyileştirme kalınlığı
///   H   = iyileştirilmiş dolgu/serbest yol kalınlığı
/// Seçilen proje kalınlığına göre kolon boyu L=I.H, e=H ve wcol=I.H+H üretilir.
/// </summary>
public sealed partial class IyilestirmeSekmesi : UserControl
{
    /// <summary>
    /// Outer splitter; in the layout code its Panel2 is fixed, so resizing the control changes only
    /// the upper area.
    /// </summary>
    private SplitContainer anaBolme;
    private Panel ustSolPanel;
    /// <summary>
    /// Ten pages: the first nine each host one grid, and the tenth hosts ustListe instead of a
    /// grid.
    /// </summary>
    private TabControl ustSekmeKontrol;
    private TabPage ustSekme1, ustSekme2, ustSekme3, ustSekme4, ustSekme5, ustSekme6, ustSekme7, ustSekme8, ustSekme9, ustSekme10;
    private DataGridView ustTablo1, ustTablo2, ustTablo3, ustTablo4, ustTablo5, ustTablo6, ustTablo7, ustTablo8, ustTablo9;
    private ListBox ustListe;
    private Label ustBaslikEtiketi;
    private Panel ustSagPanel;
    /// <summary>
    /// Its Click is wired to handler A during layout setup.
    /// </summary>
    private Button calistirButonu;
    private Label ustAciklamaEtiketi;
    /// <summary>
    /// Inner splitter inside anaBolme.Panel2; its Panel1 carries the two-page strip and its Panel2
    /// the four-page strip.
    /// </summary>
    private SplitContainer altBolme;
    private Panel altUstPanel;
    private TabControl altUstSekmeKontrol;
    private TabPage altUstSekme1, altUstSekme2;
    private DataGridView altUstTablo1, altUstTablo2;
    private Panel altAltPanel;
    private TabControl altAltSekmeKontrol;
    private TabPage altAltSekme1, altAltSekme2, altAltSekme3, altAltSekme4;
    private DataGridView altAltTablo1, altAltTablo2, altAltTablo3, altAltTablo4;

    /// <summary>
    /// Column count per upper grid is 14, 12, 12, 11, 13, 4, 9, 12, 10; the order the columns are
    /// passed to TabloAyarla is their display order.
    /// </summary>
    private DataGridViewTextBoxColumn ustTablo1Sutun1, ustTablo1Sutun2, ustTablo1Sutun3, ustTablo1Sutun4, ustTablo1Sutun5, ustTablo1Sutun6, ustTablo1Sutun7,
        ustTablo1Sutun8, ustTablo1Sutun9, ustTablo1Sutun10, ustTablo1Sutun11, ustTablo1Sutun12, ustTablo1Sutun13, ustTablo1Sutun14;
    private DataGridViewTextBoxColumn ustTablo2Sutun1, ustTablo2Sutun2, ustTablo2Sutun3, ustTablo2Sutun4, ustTablo2Sutun5, ustTablo2Sutun6,
        ustTablo2Sutun7, ustTablo2Sutun8, ustTablo2Sutun9, ustTablo2Sutun10, ustTablo2Sutun11, ustTablo2Sutun12;
    private DataGridViewTextBoxColumn ustTablo3Sutun1, ustTablo3Sutun2, ustTablo3Sutun3, ustTablo3Sutun4, ustTablo3Sutun5, ustTablo3Sutun6,
        ustTablo3Sutun7, ustTablo3Sutun8, ustTablo3Sutun9, ustTablo3Sutun10, ustTablo3Sutun11, ustTablo3Sutun12;
    private DataGridViewTextBoxColumn ustTablo4Sutun1, ustTablo4Sutun2, ustTablo4Sutun3, ustTablo4Sutun4, ustTablo4Sutun5, ustTablo4Sutun6,
        ustTablo4Sutun7, ustTablo4Sutun8, ustTablo4Sutun9, ustTablo4Sutun10, ustTablo4Sutun11;
    private DataGridViewTextBoxColumn ustTablo5Sutun1, ustTablo5Sutun2, ustTablo5Sutun3, ustTablo5Sutun4, ustTablo5Sutun5, ustTablo5Sutun6,
        ustTablo5Sutun7, ustTablo5Sutun8, ustTablo5Sutun9, ustTablo5Sutun10, ustTablo5Sutun11, ustTablo5Sutun12, ustTablo5Sutun13;
    private DataGridViewTextBoxColumn ustTablo6Sutun1, ustTablo6Sutun2, ustTablo6Sutun3, ustTablo6Sutun4;
    private DataGridViewTextBoxColumn ustTablo7Sutun1, ustTablo7Sutun2, ustTablo7Sutun3, ustTablo7Sutun4, ustTablo7Sutun5, ustTablo7Sutun6,
        ustTablo7Sutun7, ustTablo7Sutun8, ustTablo7Sutun9;
    private DataGridViewTextBoxColumn ustTablo8Sutun1, ustTablo8Sutun2, ustTablo8Sutun3, ustTablo8Sutun4, ustTablo8Sutun5, ustTablo8Sutun6,
        ustTablo8Sutun7, ustTablo8Sutun8, ustTablo8Sutun9, ustTablo8Sutun10, ustTablo8Sutun11, ustTablo8Sutun12;
    private DataGridViewTextBoxColumn ustTablo9Sutun1, ustTablo9Sutun2, ustTablo9Sutun3, ustTablo9Sutun4, ustTablo9Sutun5, ustTablo9Sutun6,
        ustTablo9Sutun7, ustTablo9Sutun8, ustTablo9Sutun9, ustTablo9Sutun10;
    private DataGridViewTextBoxColumn altUstTablo1Sutun1, altUstTablo1Sutun2, altUstTablo1Sutun3;
    private DataGridViewTextBoxColumn altUstTablo2Sutun1, altUstTablo2Sutun2, altUstTablo2Sutun3;
    private DataGridViewTextBoxColumn altAltTablo1Sutun1, altAltTablo1Sutun2, altAltTablo1Sutun3, altAltTablo1Sutun4, altAltTablo1Sutun5,
        altAltTablo1Sutun6, altAltTablo1Sutun7, altAltTablo1Sutun8;
    private DataGridViewTextBoxColumn altAltTablo2Sutun1, altAltTablo2Sutun2, altAltTablo2Sutun3, altAltTablo2Sutun4, altAltTablo2Sutun5,
        altAltTablo2Sutun6, altAltTablo2Sutun7, altAltTablo2Sutun8, altAltTablo2Sutun9, altAltTablo2Sutun10, altAltTablo2Sutun11, altAltTablo2Sutun12;
    /// <summary>
    /// altAltTablo3 is the widest grid, with 18 columns.
    /// </summary>
    private DataGridViewTextBoxColumn altAltTablo3Sutun1, altAltTablo3Sutun2, altAltTablo3Sutun3, altAltTablo3Sutun4, altAltTablo3Sutun5,
        altAltTablo3Sutun6, altAltTablo3Sutun7, altAltTablo3Sutun8, altAltTablo3Sutun9, altAltTablo3Sutun10, altAltTablo3Sutun11,
        altAltTablo3Sutun12, altAltTablo3Sutun13, altAltTablo3Sutun14, altAltTablo3Sutun15, altAltTablo3Sutun16, altAltTablo3Sutun17, altAltTablo3Sutun18;
    private DataGridViewTextBoxColumn altAltTablo4Sutun1, altAltTablo4Sutun2, altAltTablo4Sutun3, altAltTablo4Sutun4;

    /// <summary>
    /// Runs once per process, before the first instance is created, and sets static properties, so
    /// these values apply to every user of those engines, not only this tab.
    /// </summary>
    static IyilestirmeSekmesi()
    {
        // FRP/Polimer pane motoru L.[A]≈-5 cm/yıl ile çalışır, 1/20 aşındırma
        // koşulu senaryo gövdesindedir. Burada sürtünme için kullanılan uygulama sınırı 10 cm=e/20.
        FazInsaSenaryoMotoru.FrpPolimerMaxVirtualReturnFraction = 0.05; // L=2.0 m için 10 cm
        // The control engine gets the same fraction as the scenario engine; changing only one lets
        // the two engines check against different limits.
        IyilestirmeKontrolMotoru.FrpPolimerMaxVirtualReturnFraction = 0.05;

        // v44: Aktif kaymaya karşı Ka temelli güvenlik katsayısı tek yerden yönetilir.
        // 1.0-1.3 faktörlü koşul AND değildir: kütle itkisi, yer değiştiren zeminin
        // sıkışarak ürettiği karşı itki ve rijit zemin kaymasının üstüne taşıma gücü itkisi
        // toplam karşı itkiyi oluşturur. Ara kontrollerde 1.0; sahada güvenli uygulama 1.1-1.3,
        // sonlu nihai girdide en az 1.5 olduğu görülür.
        FrpPolimerHesapMotoru.PaneStableActiveForceSafetyMin = 1.00;
        // The three safety values are written together so the engine reads a consistent set.
        FrpPolimerHesapMotoru.PaneStableActiveForceSafetyMax = 1.30;
        FrpPolimerHesapMotoru.PaneStableActiveForceSafetyAbsoluteMin = 1.50;
        FrpPolimerHesapMotoru.ReportName = "Geoteknik Pro";
    }
    public IyilestirmeSekmesi()
    {
        // The constructor does nothing beyond building controls; handler a runs later, when the
        // control loads.
        InitializeComponent();
    }

    /// <summary>
    /// Builds one text column with header text, minimum width and name.
    /// </summary>
    private static DataGridViewTextBoxColumn Sutun(string baslik, int enAzGenislik, string ad)
    {
        var sutun = new DataGridViewTextBoxColumn();
        sutun.HeaderText = baslik;
        sutun.MinimumWidth = enAzGenislik;
        // Header clicks never reorder rows, so row order stays as it was filled.
        sutun.SortMode = DataGridViewColumnSortMode.NotSortable;
        sutun.Name = ad;
        return sutun;
    }

    /// <summary>
    /// Applies one shared setup to a grid after appending the given columns in order.
    /// </summary>
    private static void TabloAyarla(DataGridView tablo, string ad, params DataGridViewColumn[] sutunlar)
    {
        tablo.Columns.AddRange(sutunlar);
        tablo.Dock = DockStyle.Fill;
        tablo.AllowUserToAddRows = false;
        tablo.AllowUserToDeleteRows = false;
        // Read-only, with no add or delete rows, so users can only view and select.
        tablo.ReadOnly = true;
        tablo.RowHeadersVisible = false;
        tablo.BackgroundColor = Color.White;
        tablo.Font = new Font(ua.vw.K(), 8.5f);
        tablo.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        tablo.MultiSelect = false;
        // In fill mode the columns share the grid width, but none shrinks below the MinimumWidth
        // set in Sutun.
        tablo.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        // Visual styles are turned off so the custom header font on the next line takes effect.
        tablo.EnableHeadersVisualStyles = false;
        tablo.ColumnHeadersDefaultCellStyle.Font = new Font(ua.vw.bK(), 8.25f);
        tablo.Location = new Point(3, 3);
        tablo.Name = ad;
        // Dock Fill overrides this size once layout runs; the grid then fills its tab page.
        tablo.Size = new Size(600, 200);
        tablo.TabIndex = 0;
    }

    /// <summary>
    /// Puts the content control on a tab page and sets the page's caption, name and tab order.
    /// </summary>
    private static void SekmeAyarla(TabPage sekme, Control icerik, string baslik, string ad, int sira)
    {
        sekme.Controls.Add(icerik);
        sekme.Text = baslik;
        sekme.BackColor = Color.White;
        sekme.Padding = new Padding(3);
        // The size is the 600 by 200 content plus 3 pixels of padding per side: 600 + 3 + 3 = 606
        // and 200 + 3 + 3 = 206.
        sekme.Location = new Point(4, 28);
        sekme.Name = ad;
        sekme.Size = new Size(606, 206);
        sekme.TabIndex = sira;
    }

    /// <summary>
    /// Creates every control first, then calls BeginInit on the 17 ISupportInitialize controls and
    /// suspends layout so property changes do not trigger partial layouts. It wires Click to A and
    /// Load to a, then ends init and resumes layout, skipping PerformLayout for split containers
    /// and their panels.
    /// </summary>
    private void InitializeComponent()
    {
        anaBolme = new SplitContainer();
        ustSolPanel = new Panel();
        ustSekmeKontrol = new TabControl();
        ustSekme1 = new TabPage();
        ustTablo1 = new DataGridView();
        ustSekme2 = new TabPage();
        ustTablo2 = new DataGridView();
        ustSekme3 = new TabPage();
        ustTablo3 = new DataGridView();
        ustSekme4 = new TabPage();
        ustTablo4 = new DataGridView();
        ustSekme5 = new TabPage();
        ustTablo5 = new DataGridView();
        ustSekme6 = new TabPage();
        ustTablo6 = new DataGridView();
        ustSekme7 = new TabPage();
        ustTablo7 = new DataGridView();
        ustSekme8 = new TabPage();
        ustTablo8 = new DataGridView();
        ustSekme9 = new TabPage();
        ustTablo9 = new DataGridView();
        ustSekme10 = new TabPage();
        ustListe = new ListBox();
        ustBaslikEtiketi = new Label();
        ustSagPanel = new Panel();
        calistirButonu = new Button();
        ustAciklamaEtiketi = new Label();
        altBolme = new SplitContainer();
        altUstPanel = new Panel();
        altUstSekmeKontrol = new TabControl();
        altUstSekme1 = new TabPage();
        altUstTablo1 = new DataGridView();
        altUstSekme2 = new TabPage();
        altUstTablo2 = new DataGridView();
        altAltPanel = new Panel();
        altAltSekmeKontrol = new TabControl();
        altAltSekme1 = new TabPage();
        altAltTablo1 = new DataGridView();
        altAltSekme2 = new TabPage();
        altAltTablo2 = new DataGridView();
        altAltSekme3 = new TabPage();
        altAltTablo3 = new DataGridView();
        altAltSekme4 = new TabPage();
        altAltTablo4 = new DataGridView();

        ISupportInitialize[] baslatilacaklar =
        {
            anaBolme, ustTablo1, ustTablo2, ustTablo3, ustTablo4, ustTablo5, ustTablo6, ustTablo7, ustTablo8, ustTablo9,
            altBolme, altUstTablo1, altUstTablo2, altAltTablo1, altAltTablo2, altAltTablo3, altAltTablo4
        };
        Control[] duzenlenecekler =
        {
            anaBolme.Panel1, anaBolme.Panel2, anaBolme, ustSolPanel, ustSekmeKontrol,
            ustSekme1, ustSekme2, ustSekme3, ustSekme4, ustSekme5, ustSekme6, ustSekme7, ustSekme8, ustSekme9, ustSekme10,
            ustSagPanel, altBolme.Panel1, altBolme.Panel2, altBolme, altUstPanel, altUstSekmeKontrol, altUstSekme1, altUstSekme2,
            altAltPanel, altAltSekmeKontrol, altAltSekme1, altAltSekme2, altAltSekme3, altAltSekme4
        };
        foreach (var baslatilacak in baslatilacaklar)
            baslatilacak.BeginInit();
        foreach (var kontrol in duzenlenecekler)
            kontrol.SuspendLayout();
        SuspendLayout();

        // Ana bölme
        anaBolme.Panel1.Controls.Add(ustSolPanel);
        anaBolme.Panel1.Controls.Add(ustSagPanel);
        anaBolme.Panel2.Controls.Add(altBolme);
        anaBolme.Dock = DockStyle.Fill;
        anaBolme.Orientation = Orientation.Horizontal;
        anaBolme.SplitterWidth = 6;
        anaBolme.FixedPanel = FixedPanel.Panel2;
        anaBolme.Location = new Point(0, 0);
        anaBolme.Name = ua.vw.Gl();
        anaBolme.Size = new Size(1500, 800);
        anaBolme.SplitterDistance = 364;
        anaBolme.TabIndex = 0;

        ustSolPanel.Controls.Add(ustSekmeKontrol);
        ustSolPanel.Controls.Add(ustBaslikEtiketi);
        ustSolPanel.Dock = DockStyle.Fill;
        ustSolPanel.BackColor = Color.White;
        ustSolPanel.Padding = new Padding(6);
        ustSolPanel.Location = new Point(0, 0);
        ustSolPanel.Name = ua.vw.GM();
        ustSolPanel.Size = new Size(1200, 364);
        ustSolPanel.TabIndex = 0;

        ustSekmeKontrol.Controls.Add(ustSekme1);
        ustSekmeKontrol.Controls.Add(ustSekme2);
        ustSekmeKontrol.Controls.Add(ustSekme3);
        ustSekmeKontrol.Controls.Add(ustSekme4);
        ustSekmeKontrol.Controls.Add(ustSekme5);
        ustSekmeKontrol.Controls.Add(ustSekme6);
        ustSekmeKontrol.Controls.Add(ustSekme7);
        ustSekmeKontrol.Controls.Add(ustSekme8);
        ustSekmeKontrol.Controls.Add(ustSekme9);
        ustSekmeKontrol.Controls.Add(ustSekme10);
        ustSekmeKontrol.Dock = DockStyle.Fill;
        ustSekmeKontrol.Font = new Font(ua.vw.K(), 9f);
        ustSekmeKontrol.Location = new Point(6, 26);
        ustSekmeKontrol.Name = ua.vw.Gm();
        ustSekmeKontrol.Size = new Size(888, 328);
        ustSekmeKontrol.TabIndex = 0;

        // Üst sekme 1
        SekmeAyarla(ustSekme1, ustTablo1, ua.vw.GN(), ua.vw.Gn(), 0);
        ustTablo1Sutun1 = Sutun(ua.vw.Go(), 84, ua.vw.DA());
        ustTablo1Sutun2 = Sutun(ua.vw.GP(), 62, ua.vw.De());
        ustTablo1Sutun3 = Sutun(ua.vw.Gp(), 52, ua.vw.cL());
        ustTablo1Sutun4 = Sutun(ua.vw.GQ(), 100, ua.vw.bA());
        ustTablo1Sutun5 = Sutun(ua.vw.DF(), 66, ua.vw.DF());
        ustTablo1Sutun6 = Sutun(ua.vw.Gq(), 92, ua.vw.DG());
        ustTablo1Sutun7 = Sutun(ua.vw.GR(), 92, ua.vw.Dg());
        ustTablo1Sutun8 = Sutun(ua.vw.Gr(), 62, ua.vw.DH());
        ustTablo1Sutun9 = Sutun(ua.vw.GS(), 76, ua.vw.Dh());
        ustTablo1Sutun10 = Sutun(ua.vw.Gs(), 92, ua.vw.DI());
        ustTablo1Sutun11 = Sutun(ua.vw.GT(), 96, ua.vw.DJ());
        ustTablo1Sutun12 = Sutun(ua.vw.Gt(), 82, ua.vw.Dj());
        ustTablo1Sutun13 = Sutun(ua.vw.GU(), 84, ua.vw.DK());
        ustTablo1Sutun14 = Sutun(ua.vw.Gu(), 76, ua.vw.cP());
        TabloAyarla(ustTablo1, ua.vw.GO(),
            ustTablo1Sutun1, ustTablo1Sutun2, ustTablo1Sutun3, ustTablo1Sutun4, ustTablo1Sutun5, ustTablo1Sutun6, ustTablo1Sutun7,
            ustTablo1Sutun8, ustTablo1Sutun9, ustTablo1Sutun10, ustTablo1Sutun11, ustTablo1Sutun12, ustTablo1Sutun13, ustTablo1Sutun14);

        // Üst sekme 2
        SekmeAyarla(ustSekme2, ustTablo2, ua.vw.GV(), ua.vw.bP(), 1);
        ustTablo2Sutun1 = Sutun(ua.vw.Go(), 84, ua.vw.DA());
        ustTablo2Sutun2 = Sutun(ua.vw.GP(), 60, ua.vw.De());
        ustTablo2Sutun3 = Sutun(ua.vw.GQ(), 96, ua.vw.bA());
        ustTablo2Sutun4 = Sutun(ua.vw.GW(), 62, ua.vw.DK());
        ustTablo2Sutun5 = Sutun(ua.vw.Gw(), 76, ua.vw.Dk());
        ustTablo2Sutun6 = Sutun(ua.vw.GX(), 90, ua.vw.DL());
        ustTablo2Sutun7 = Sutun(ua.vw.Gx(), 66, ua.vw.Dl());
        ustTablo2Sutun8 = Sutun(ua.vw.GY(), 70, ua.vw.cM());
        ustTablo2Sutun9 = Sutun(ua.vw.Gy(), 72, ua.vw.DM());
        ustTablo2Sutun10 = Sutun(ua.vw.GZ(), 92, ua.vw.Dm());
        ustTablo2Sutun11 = Sutun(ua.vw.Gz(), 80, ua.vw.DN());
        ustTablo2Sutun12 = Sutun(ua.vw.aU(), 80, ua.vw.DD());
        TabloAyarla(ustTablo2, ua.vw.Gv(),
            ustTablo2Sutun1, ustTablo2Sutun2, ustTablo2Sutun3, ustTablo2Sutun4, ustTablo2Sutun5, ustTablo2Sutun6,
            ustTablo2Sutun7, ustTablo2Sutun8, ustTablo2Sutun9, ustTablo2Sutun10, ustTablo2Sutun11, ustTablo2Sutun12);

        // Üst sekme 3
        SekmeAyarla(ustSekme3, ustTablo3, ua.vw.gA(), ua.vw.ga(), 2);
        ustTablo3Sutun1 = Sutun(ua.vw.Go(), 84, ua.vw.ck());
        ustTablo3Sutun2 = Sutun(ua.vw.GQ(), 100, ua.vw.bA());
        ustTablo3Sutun3 = Sutun(ua.vw.Gp(), 52, ua.vw.cL());
        ustTablo3Sutun4 = Sutun(ua.vw.gb(), 62, ua.vw.cl());
        ustTablo3Sutun5 = Sutun(ua.vw.GY(), 70, ua.vw.cM());
        ustTablo3Sutun6 = Sutun(ua.vw.gC(), 84, ua.vw.cm());
        ustTablo3Sutun7 = Sutun(ua.vw.gc(), 112, ua.vw.cN());
        ustTablo3Sutun8 = Sutun(ua.vw.gD(), 74, ua.vw.cn());
        ustTablo3Sutun9 = Sutun(ua.vw.gd(), 88, ua.vw.cO());
        ustTablo3Sutun10 = Sutun(ua.vw.gE(), 116, ua.vw.co());
        ustTablo3Sutun11 = Sutun(ua.vw.Gu(), 72, ua.vw.cP());
        ustTablo3Sutun12 = Sutun(ua.vw.ge(), 130, ua.vw.cq());
        TabloAyarla(ustTablo3, ua.vw.gB(),
            ustTablo3Sutun1, ustTablo3Sutun2, ustTablo3Sutun3, ustTablo3Sutun4, ustTablo3Sutun5, ustTablo3Sutun6,
            ustTablo3Sutun7, ustTablo3Sutun8, ustTablo3Sutun9, ustTablo3Sutun10, ustTablo3Sutun11, ustTablo3Sutun12);

        // Üst sekme 4
        SekmeAyarla(ustSekme4, ustTablo4, ua.vw.gF(), ua.vw.gf(), 3);
        ustTablo4Sutun1 = Sutun(ua.vw.GQ(), 110, ua.vw.bA());
        ustTablo4Sutun2 = Sutun(ua.vw.gg(), 72, ua.vw.DW());
        ustTablo4Sutun3 = Sutun(ua.vw.gH(), 70, ua.vw.DR());
        ustTablo4Sutun4 = Sutun(ua.vw.gh(), 70, ua.vw.Dr());
        ustTablo4Sutun5 = Sutun(ua.vw.gI(), 68, ua.vw.Dw());
        ustTablo4Sutun6 = Sutun(ua.vw.gi(), 68, ua.vw.DX());
        ustTablo4Sutun7 = Sutun(ua.vw.gJ(), 66, ua.vw.Dx());
        ustTablo4Sutun8 = Sutun(ua.vw.gj(), 106, ua.vw.DY());
        ustTablo4Sutun9 = Sutun(ua.vw.gK(), 108, ua.vw.Dy());
        ustTablo4Sutun10 = Sutun(ua.vw.gk(), 110, ua.vw.DZ());
        ustTablo4Sutun11 = Sutun(ua.vw.gL(), 92, ua.vw.Dz());
        TabloAyarla(ustTablo4, ua.vw.gG(),
            ustTablo4Sutun1, ustTablo4Sutun2, ustTablo4Sutun3, ustTablo4Sutun4, ustTablo4Sutun5, ustTablo4Sutun6,
            ustTablo4Sutun7, ustTablo4Sutun8, ustTablo4Sutun9, ustTablo4Sutun10, ustTablo4Sutun11);

        // Üst sekme 5
        SekmeAyarla(ustSekme5, ustTablo5, ua.vw.gl(), ua.vw.gM(), 4);
        ustTablo5Sutun1 = Sutun(ua.vw.GQ(), 100, ua.vw.bA());
        ustTablo5Sutun2 = Sutun(ua.vw.gg(), 66, ua.vw.DW());
        ustTablo5Sutun3 = Sutun(ua.vw.gH(), 66, ua.vw.DR());
        ustTablo5Sutun4 = Sutun(ua.vw.gh(), 66, ua.vw.Dr());
        ustTablo5Sutun5 = Sutun(ua.vw.gI(), 62, ua.vw.Dw());
        ustTablo5Sutun6 = Sutun(ua.vw.gN(), 52, ua.vw.dA());
        ustTablo5Sutun7 = Sutun(ua.vw.gn(), 82, ua.vw.da());
        ustTablo5Sutun8 = Sutun(ua.vw.gO(), 56, ua.vw.dB());
        ustTablo5Sutun9 = Sutun(ua.vw.go(), 78, ua.vw.db());
        ustTablo5Sutun10 = Sutun(ua.vw.gP(), 62, ua.vw.dC());
        ustTablo5Sutun11 = Sutun(ua.vw.gp(), 62, ua.vw.dc());
        ustTablo5Sutun12 = Sutun(ua.vw.gk(), 108, ua.vw.DZ());
        ustTablo5Sutun13 = Sutun(ua.vw.gL(), 88, ua.vw.Dz());
        TabloAyarla(ustTablo5, ua.vw.gm(),
            ustTablo5Sutun1, ustTablo5Sutun2, ustTablo5Sutun3, ustTablo5Sutun4, ustTablo5Sutun5, ustTablo5Sutun6,
            ustTablo5Sutun7, ustTablo5Sutun8, ustTablo5Sutun9, ustTablo5Sutun10, ustTablo5Sutun11, ustTablo5Sutun12, ustTablo5Sutun13);

        // Üst sekme 6
        SekmeAyarla(ustSekme6, ustTablo6, ua.vw.gQ(), ua.vw.gq(), 5);
        ustTablo6Sutun1 = Sutun(ua.vw.gr(), 66, ua.vw.cW());
        ustTablo6Sutun2 = Sutun(ua.vw.gS(), 104, ua.vw.cw());
        ustTablo6Sutun3 = Sutun(ua.vw.gs(), 100, ua.vw.cX());
        ustTablo6Sutun4 = Sutun(ua.vw.ge(), 240, ua.vw.cq());
        TabloAyarla(ustTablo6, ua.vw.gR(),
            ustTablo6Sutun1, ustTablo6Sutun2, ustTablo6Sutun3, ustTablo6Sutun4);

        // Üst sekme 7
        SekmeAyarla(ustSekme7, ustTablo7, ua.vw.gT(), ua.vw.gt(), 6);
        ustTablo7Sutun1 = Sutun(ua.vw.Go(), 84, ua.vw.DA());
        ustTablo7Sutun2 = Sutun(ua.vw.GQ(), 100, ua.vw.bA());
        ustTablo7Sutun3 = Sutun(ua.vw.gu(), 66, ua.vw.Da());
        ustTablo7Sutun4 = Sutun(ua.vw.gV(), 88, ua.vw.DB());
        ustTablo7Sutun5 = Sutun(ua.vw.gv(), 82, ua.vw.Db());
        ustTablo7Sutun6 = Sutun(ua.vw.gW(), 110, ua.vw.DC());
        ustTablo7Sutun7 = Sutun(ua.vw.gw(), 106, ua.vw.Dc());
        ustTablo7Sutun8 = Sutun(ua.vw.Ea(), 110, ua.vw.DD());
        ustTablo7Sutun9 = Sutun(ua.vw.ge(), 220, ua.vw.cq());
        TabloAyarla(ustTablo7, ua.vw.gU(),
            ustTablo7Sutun1, ustTablo7Sutun2, ustTablo7Sutun3, ustTablo7Sutun4, ustTablo7Sutun5, ustTablo7Sutun6,
            ustTablo7Sutun7, ustTablo7Sutun8, ustTablo7Sutun9);

        // Üst sekme 8
        SekmeAyarla(ustSekme8, ustTablo8, ua.vw.gX(), ua.vw.gx(), 7);
        ustTablo8Sutun1 = Sutun(ua.vw.Go(), 84, ua.vw.DA());
        ustTablo8Sutun2 = Sutun(ua.vw.GP(), 62, ua.vw.De());
        ustTablo8Sutun3 = Sutun(ua.vw.GQ(), 100, ua.vw.bA());
        ustTablo8Sutun4 = Sutun(ua.vw.gy(), 100, ua.vw.Dk());
        ustTablo8Sutun5 = Sutun(ua.vw.gZ(), 60, ua.vw.Dn());
        ustTablo8Sutun6 = Sutun(ua.vw.gz(), 104, ua.vw.DO());
        ustTablo8Sutun7 = Sutun(ua.vw.HA(), 100, ua.vw.Do());
        ustTablo8Sutun8 = Sutun(ua.vw.Ha(), 104, ua.vw.DP());
        ustTablo8Sutun9 = Sutun(ua.vw.HB(), 100, ua.vw.Dp());
        ustTablo8Sutun10 = Sutun(ua.vw.Hb(), 92, ua.vw.DQ());
        ustTablo8Sutun11 = Sutun(ua.vw.HC(), 92, ua.vw.Dq());
        ustTablo8Sutun12 = Sutun(ua.vw.Ea(), 80, ua.vw.DD());
        TabloAyarla(ustTablo8, ua.vw.gY(),
            ustTablo8Sutun1, ustTablo8Sutun2, ustTablo8Sutun3, ustTablo8Sutun4, ustTablo8Sutun5, ustTablo8Sutun6,
            ustTablo8Sutun7, ustTablo8Sutun8, ustTablo8Sutun9, ustTablo8Sutun10, ustTablo8Sutun11, ustTablo8Sutun12);

        // Üst sekme 9
        SekmeAyarla(ustSekme9, ustTablo9, ua.vw.Hc(), ua.vw.HD(), 8);
        ustTablo9Sutun1 = Sutun(ua.vw.HE(), 150, ua.vw.bA());
        ustTablo9Sutun2 = Sutun(ua.vw.gH(), 70, ua.vw.DR());
        ustTablo9Sutun3 = Sutun(ua.vw.gh(), 70, ua.vw.Dr());
        ustTablo9Sutun4 = Sutun(ua.vw.gb(), 62, ua.vw.cl());
        ustTablo9Sutun5 = Sutun(ua.vw.He(), 82, ua.vw.DS());
        ustTablo9Sutun6 = Sutun(ua.vw.HF(), 78, ua.vw.Ds());
        ustTablo9Sutun7 = Sutun(ua.vw.Gu(), 84, ua.vw.cP());
        ustTablo9Sutun8 = Sutun(ua.vw.Hf(), 84, ua.vw.DU());
        ustTablo9Sutun9 = Sutun(ua.vw.HG(), 84, ua.vw.Du());
        ustTablo9Sutun10 = Sutun(ua.vw.Hg(), 76, ua.vw.DV());
        TabloAyarla(ustTablo9, ua.vw.Hd(),
            ustTablo9Sutun1, ustTablo9Sutun2, ustTablo9Sutun3, ustTablo9Sutun4, ustTablo9Sutun5, ustTablo9Sutun6,
            ustTablo9Sutun7, ustTablo9Sutun8, ustTablo9Sutun9, ustTablo9Sutun10);

        // Üst sekme 10: ileti listesi
        SekmeAyarla(ustSekme10, ustListe, ua.vw.HH(), ua.vw.Hh(), 9);
        ustListe.Dock = DockStyle.Fill;
        ustListe.Font = new Font(ua.vw.K(), 8.5f);
        ustListe.HorizontalScrollbar = true;
        ustListe.Location = new Point(3, 3);
        ustListe.Name = ua.vw.HI();
        ustListe.Size = new Size(600, 200);
        ustListe.TabIndex = 0;

        ustBaslikEtiketi.Dock = DockStyle.Top;
        ustBaslikEtiketi.Text = ua.vw.Hi();
        ustBaslikEtiketi.Font = new Font(ua.vw.bK(), 9.5f);
        ustBaslikEtiketi.ForeColor = Color.FromArgb(28, 86, 148);
        ustBaslikEtiketi.Location = new Point(6, 6);
        ustBaslikEtiketi.Name = ua.vw.HJ();
        ustBaslikEtiketi.Size = new Size(888, 20);
        ustBaslikEtiketi.TabIndex = 1;

        // Sağ panel
        ustSagPanel.Controls.Add(calistirButonu);
        ustSagPanel.Controls.Add(ustAciklamaEtiketi);
        ustSagPanel.Dock = DockStyle.Right;
        ustSagPanel.BackColor = Color.White;
        ustSagPanel.Padding = new Padding(0, 6, 6, 0);
        ustSagPanel.Location = new Point(1200, 0);
        ustSagPanel.Name = ua.vw.Hj();
        ustSagPanel.Size = new Size(300, 364);
        ustSagPanel.TabIndex = 1;

        calistirButonu.Text = ua.vw.HK();
        calistirButonu.FlatStyle = FlatStyle.Flat;
        calistirButonu.BackColor = Color.FromArgb(28, 86, 148);
        calistirButonu.ForeColor = Color.White;
        calistirButonu.Font = new Font(ua.vw.bK(), 11f);
        calistirButonu.Margin = new Padding(0, 2, 0, 2);
        calistirButonu.UseVisualStyleBackColor = false;
        calistirButonu.FlatAppearance.BorderColor = Color.FromArgb(28, 86, 148);
        calistirButonu.FlatAppearance.MouseOverBackColor = Color.FromArgb(38, 106, 176);
        calistirButonu.Location = new Point(4, 4);
        calistirButonu.Name = ua.vw.Hk();
        calistirButonu.Size = new Size(290, 40);
        calistirButonu.TabIndex = 0;
        calistirButonu.Click += A;

        ustAciklamaEtiketi.Font = new Font(ua.vw.K(), 8.5f);
        ustAciklamaEtiketi.ForeColor = Color.FromArgb(118, 126, 136);
        ustAciklamaEtiketi.Location = new Point(4, 50);
        ustAciklamaEtiketi.Name = ua.vw.HL();
        ustAciklamaEtiketi.Size = new Size(290, 300);
        ustAciklamaEtiketi.TabIndex = 1;

        // Alt bölme
        altBolme.Panel1.Controls.Add(altUstPanel);
        altBolme.Panel2.Controls.Add(altAltPanel);
        altBolme.Dock = DockStyle.Fill;
        altBolme.Orientation = Orientation.Horizontal;
        altBolme.SplitterWidth = 6;
        altBolme.Location = new Point(0, 0);
        altBolme.Name = ua.vw.Hl();
        altBolme.Size = new Size(1500, 430);
        altBolme.SplitterDistance = 182;
        altBolme.TabIndex = 0;

        altUstPanel.Controls.Add(altUstSekmeKontrol);
        altUstPanel.Dock = DockStyle.Fill;
        altUstPanel.BackColor = Color.White;
        altUstPanel.Padding = new Padding(6);
        altUstPanel.Location = new Point(0, 0);
        altUstPanel.Name = ua.vw.HM();
        altUstPanel.Size = new Size(1500, 182);
        altUstPanel.TabIndex = 0;

        altUstSekmeKontrol.Controls.Add(altUstSekme1);
        altUstSekmeKontrol.Controls.Add(altUstSekme2);
        altUstSekmeKontrol.Dock = DockStyle.Fill;
        altUstSekmeKontrol.Font = new Font(ua.vw.K(), 9f);
        altUstSekmeKontrol.Location = new Point(6, 6);
        altUstSekmeKontrol.Name = ua.vw.Hm();
        altUstSekmeKontrol.Size = new Size(1488, 170);
        altUstSekmeKontrol.TabIndex = 0;

        SekmeAyarla(altUstSekme1, altUstTablo1, ua.vw.HN(), ua.vw.Hn(), 0);
        altUstTablo1Sutun1 = Sutun(ua.vw.Ho(), 300, ua.vw.HP());
        altUstTablo1Sutun2 = Sutun(ua.vw.Hp(), 120, ua.vw.HQ());
        altUstTablo1Sutun3 = Sutun(ua.vw.Hq(), 80, ua.vw.HR());
        TabloAyarla(altUstTablo1, ua.vw.HO(),
            altUstTablo1Sutun1, altUstTablo1Sutun2, altUstTablo1Sutun3);

        SekmeAyarla(altUstSekme2, altUstTablo2, ua.vw.Hr(), ua.vw.HS(), 1);
        altUstTablo2Sutun1 = Sutun(ua.vw.Ho(), 300, ua.vw.HP());
        altUstTablo2Sutun2 = Sutun(ua.vw.Hp(), 120, ua.vw.HQ());
        altUstTablo2Sutun3 = Sutun(ua.vw.Hq(), 80, ua.vw.HR());
        TabloAyarla(altUstTablo2, ua.vw.Hs(),
            altUstTablo2Sutun1, altUstTablo2Sutun2, altUstTablo2Sutun3);

        altAltPanel.Controls.Add(altAltSekmeKontrol);
        altAltPanel.Dock = DockStyle.Fill;
        altAltPanel.BackColor = Color.White;
        altAltPanel.Padding = new Padding(6);
        altAltPanel.Location = new Point(0, 0);
        altAltPanel.Name = ua.vw.HT();
        altAltPanel.Size = new Size(1500, 242);
        altAltPanel.TabIndex = 0;

        altAltSekmeKontrol.Controls.Add(altAltSekme1);
        altAltSekmeKontrol.Controls.Add(altAltSekme2);
        altAltSekmeKontrol.Controls.Add(altAltSekme3);
        altAltSekmeKontrol.Controls.Add(altAltSekme4);
        altAltSekmeKontrol.Dock = DockStyle.Fill;
        altAltSekmeKontrol.Font = new Font(ua.vw.K(), 9f);
        altAltSekmeKontrol.Location = new Point(6, 6);
        altAltSekmeKontrol.Name = ua.vw.Ht();
        altAltSekmeKontrol.Size = new Size(1488, 230);
        altAltSekmeKontrol.TabIndex = 0;

        SekmeAyarla(altAltSekme1, altAltTablo1, ua.vw.HU(), ua.vw.Hu(), 0);
        altAltTablo1Sutun1 = Sutun(ua.vw.Hv(), 56, ua.vw.eC());
        altAltTablo1Sutun2 = Sutun(ua.vw.HW(), 90, ua.vw.ec());
        altAltTablo1Sutun3 = Sutun(ua.vw.Hw(), 90, ua.vw.eD());
        altAltTablo1Sutun4 = Sutun(ua.vw.gJ(), 74, ua.vw.Dx());
        altAltTablo1Sutun5 = Sutun(ua.vw.HX(), 88, ua.vw.DR());
        altAltTablo1Sutun6 = Sutun(ua.vw.Hx(), 88, ua.vw.Dr());
        altAltTablo1Sutun7 = Sutun(ua.vw.HY(), 78, ua.vw.ed());
        altAltTablo1Sutun8 = Sutun(ua.vw.Hy(), 74, ua.vw.eE());
        TabloAyarla(altAltTablo1, ua.vw.HV(),
            altAltTablo1Sutun1, altAltTablo1Sutun2, altAltTablo1Sutun3, altAltTablo1Sutun4,
            altAltTablo1Sutun5, altAltTablo1Sutun6, altAltTablo1Sutun7, altAltTablo1Sutun8);

        SekmeAyarla(altAltSekme2, altAltTablo2, ua.vw.HZ(), ua.vw.Hz(), 1);
        altAltTablo2Sutun1 = Sutun(ua.vw.GQ(), 110, ua.vw.ee());
        altAltTablo2Sutun2 = Sutun(ua.vw.ha(), 66, ua.vw.eF());
        altAltTablo2Sutun3 = Sutun(ua.vw.gH(), 70, ua.vw.DR());
        altAltTablo2Sutun4 = Sutun(ua.vw.gh(), 70, ua.vw.Dr());
        altAltTablo2Sutun5 = Sutun(ua.vw.hB(), 82, ua.vw.ef());
        altAltTablo2Sutun6 = Sutun(ua.vw.gn(), 84, ua.vw.da());
        altAltTablo2Sutun7 = Sutun(ua.vw.hb(), 62, ua.vw.eG());
        altAltTablo2Sutun8 = Sutun(ua.vw.hC(), 74, ua.vw.eg());
        altAltTablo2Sutun9 = Sutun(ua.vw.hc(), 74, ua.vw.eH());
        altAltTablo2Sutun10 = Sutun(ua.vw.gi(), 70, ua.vw.DX());
        altAltTablo2Sutun11 = Sutun(ua.vw.hD(), 66, ua.vw.eh());
        altAltTablo2Sutun12 = Sutun(ua.vw.Ea(), 82, ua.vw.DD());
        TabloAyarla(altAltTablo2, ua.vw.hA(),
            altAltTablo2Sutun1, altAltTablo2Sutun2, altAltTablo2Sutun3, altAltTablo2Sutun4, altAltTablo2Sutun5, altAltTablo2Sutun6,
            altAltTablo2Sutun7, altAltTablo2Sutun8, altAltTablo2Sutun9, altAltTablo2Sutun10, altAltTablo2Sutun11, altAltTablo2Sutun12);

        SekmeAyarla(altAltSekme3, altAltTablo3, ua.vw.hd(), ua.vw.hE(), 2);
        altAltTablo3Sutun1 = Sutun(ua.vw.GQ(), 100, ua.vw.bA());
        altAltTablo3Sutun2 = Sutun(ua.vw.gg(), 62, ua.vw.DW());
        altAltTablo3Sutun3 = Sutun(ua.vw.DF(), 66, ua.vw.DF());
        altAltTablo3Sutun4 = Sutun(ua.vw.hF(), 78, ua.vw.DG());
        altAltTablo3Sutun5 = Sutun(ua.vw.hf(), 80, ua.vw.Dg());
        altAltTablo3Sutun6 = Sutun(ua.vw.hG(), 92, ua.vw.eJ());
        altAltTablo3Sutun7 = Sutun(ua.vw.hg(), 78, ua.vw.ej());
        altAltTablo3Sutun8 = Sutun(ua.vw.hH(), 80, ua.vw.eK());
        altAltTablo3Sutun9 = Sutun(ua.vw.hh(), 92, ua.vw.ek());
        altAltTablo3Sutun10 = Sutun(ua.vw.hI(), 62, ua.vw.eL());
        altAltTablo3Sutun11 = Sutun(ua.vw.hi(), 66, ua.vw.el());
        altAltTablo3Sutun12 = Sutun(ua.vw.hJ(), 78, ua.vw.eM());
        altAltTablo3Sutun13 = Sutun(ua.vw.HF(), 76, ua.vw.Ds());
        altAltTablo3Sutun14 = Sutun(ua.vw.hj(), 80, ua.vw.em());
        altAltTablo3Sutun15 = Sutun(ua.vw.hK(), 90, ua.vw.eN());
        altAltTablo3Sutun16 = Sutun(ua.vw.hk(), 84, ua.vw.en());
        altAltTablo3Sutun17 = Sutun(ua.vw.hL(), 70, ua.vw.eO());
        altAltTablo3Sutun18 = Sutun(ua.vw.hl(), 78, ua.vw.eo());
        TabloAyarla(altAltTablo3, ua.vw.he(),
            altAltTablo3Sutun1, altAltTablo3Sutun2, altAltTablo3Sutun3, altAltTablo3Sutun4, altAltTablo3Sutun5, altAltTablo3Sutun6,
            altAltTablo3Sutun7, altAltTablo3Sutun8, altAltTablo3Sutun9, altAltTablo3Sutun10, altAltTablo3Sutun11, altAltTablo3Sutun12,
            altAltTablo3Sutun13, altAltTablo3Sutun14, altAltTablo3Sutun15, altAltTablo3Sutun16, altAltTablo3Sutun17, altAltTablo3Sutun18);

        SekmeAyarla(altAltSekme4, altAltTablo4, ua.vw.hM(), ua.vw.hm(), 3);
        altAltTablo4Sutun1 = Sutun(ua.vw.Ho(), 240, ua.vw.HP());
        altAltTablo4Sutun2 = Sutun(ua.vw.hn(), 100, ua.vw.HQ());
        altAltTablo4Sutun3 = Sutun(ua.vw.Hq(), 70, ua.vw.HR());
        altAltTablo4Sutun4 = Sutun(ua.vw.hO(), 260, ua.vw.ho());
        TabloAyarla(altAltTablo4, ua.vw.hN(),
            altAltTablo4Sutun1, altAltTablo4Sutun2, altAltTablo4Sutun3, altAltTablo4Sutun4);

        // Sekmenin kendisi
        AutoScaleMode = AutoScaleMode.Inherit;
        Dock = DockStyle.Fill;
        BackColor = Color.FromArgb(247, 248, 250);
        Size = new Size(1500, 800);
        Controls.Add(anaBolme);
        Name = ua.vw.hP();
        Load += a;

        foreach (var baslatilacak in baslatilacaklar)
            baslatilacak.EndInit();
        foreach (var kontrol in duzenlenecekler)
        {
            kontrol.ResumeLayout(false);
            if (kontrol is not SplitterPanel && kontrol is not SplitContainer)
                kontrol.PerformLayout();
        }
        ResumeLayout(false);
        PerformLayout();
    }
}
