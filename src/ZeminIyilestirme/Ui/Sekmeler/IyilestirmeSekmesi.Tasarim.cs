using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZeminIyilestirme.Ui.Sekmeler;

// Designer code of the improvement tab, joined from IyilestirmeSekmesi.FrpSurumu.cs (the other version of
// this tab) with its controls renamed to the fields that IyilestirmeSekmesi.cs declares.
public sealed partial class IyilestirmeSekmesi
{
    /// <summary>
    /// Header text and column name come from separate calls, and the name, not the header,
    /// identifies the column. Sorting is off so rows stay in the order they are filled.
    /// </summary>
    private static DataGridViewTextBoxColumn Sutun(string baslik, int enAzGenislik, string ad)
    {
        var sutun = new DataGridViewTextBoxColumn();
        sutun.HeaderText = baslik;
        sutun.MinimumWidth = enAzGenislik;
        sutun.SortMode = DataGridViewColumnSortMode.NotSortable;
        sutun.Name = ad;
        return sutun;
    }

    /// <summary>
    /// Columns are added before the grid is docked and styled. Users cannot add, delete or edit
    /// rows, so only code fills these tables.
    /// </summary>
    private static void TabloAyarla(DataGridView tablo, string ad, params DataGridViewColumn[] sutunlar)
    {
        tablo.Columns.AddRange(sutunlar);
        tablo.Dock = DockStyle.Fill;
        tablo.AllowUserToAddRows = false;
        tablo.AllowUserToDeleteRows = false;
        tablo.ReadOnly = true;
        tablo.RowHeadersVisible = false;
        tablo.BackgroundColor = Color.White;
        tablo.Font = new Font(ua.vw.K(), 8.5f);
        tablo.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        tablo.MultiSelect = false;
        // With Fill, each MinimumWidth is a floor. The first result table cannot get narrower than
        // 84+62+52+100+66+92+92+62+76+92+96+82+84+76 = 1116 px.
        tablo.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        tablo.EnableHeadersVisualStyles = false;
        tablo.ColumnHeadersDefaultCellStyle.Font = new Font(ua.vw.bK(), 8.25f);
        // Location and Size are only starting values, and Dock Fill replaces them once the tab
        // page lays out.
        tablo.Location = new Point(3, 3);
        tablo.Name = ad;
        tablo.Size = new Size(600, 200);
        tablo.TabIndex = 0;
    }

    /// <summary>
    /// The sira argument only sets TabIndex. The order of the tabs comes from the order of
    /// Controls.Add on the tab control.
    /// </summary>
    private static void SekmeAyarla(TabPage sekme, Control icerik, string baslik, string ad, int sira)
    {
        sekme.Controls.Add(icerik);
        sekme.Text = baslik;
        sekme.BackColor = Color.White;
        sekme.Padding = new Padding(3);
        // The tab control positions and sizes its pages itself, so these values are replaced at
        // layout.
        sekme.Location = new Point(4, 28);
        sekme.Name = ad;
        sekme.Size = new Size(606, 206);
        sekme.TabIndex = sira;
    }

    /// <summary>
    /// Every BeginInit and SuspendLayout here is matched by EndInit and ResumeLayout at the end, so
    /// a control added to either array gets both calls. SplitContainers and their panels are
    /// resumed without PerformLayout. The main splitter keeps its lower panel at a fixed height
    /// when the tab resizes, so extra height goes to the upper tables.
    /// </summary>
    private void InitializeComponent()
    {
        anaBolucu = new SplitContainer();
        ustPanel = new Panel();
        ustSekmeler = new TabControl();
        sivilasmaSayfasi = new TabPage();
        sivilasmaTablosu = new DataGridView();
        ustSayfa2 = new TabPage();
        ustTablo2 = new DataGridView();
        oturmaSayfasi = new TabPage();
        oturmaTablosu = new DataGridView();
        ustSayfa4 = new TabPage();
        ustTablo4 = new DataGridView();
        ustSayfa5 = new TabPage();
        ustTablo5 = new DataGridView();
        tasKolonSayfasi = new TabPage();
        tasKolonTablosu = new DataGridView();
        vsHedefiSayfasi = new TabPage();
        vsHedefiTablosu = new DataGridView();
        ustSayfa8 = new TabPage();
        ustTablo8 = new DataGridView();
        ustSayfa9 = new TabPage();
        ustTablo9 = new DataGridView();
        ustSayfa10 = new TabPage();
        ustListe = new ListBox();
        ustListeEtiketi = new Label();
        dugmePaneli = new Panel();
        analizDugmesi = new Button();
        bilgiEtiketi = new Label();
        altBolucu = new SplitContainer();
        altPanel1 = new Panel();
        altSekmeler1 = new TabControl();
        alt1Sayfa1 = new TabPage();
        alt1Tablo1 = new DataGridView();
        alt1Sayfa2 = new TabPage();
        alt1Tablo2 = new DataGridView();
        altPanel2 = new Panel();
        altSekmeler2 = new TabControl();
        alt2Sayfa1 = new TabPage();
        alt2Tablo1 = new DataGridView();
        alt2Sayfa2 = new TabPage();
        alt2Tablo2 = new DataGridView();
        alt2Sayfa3 = new TabPage();
        alt2Tablo3 = new DataGridView();
        alt2Sayfa4 = new TabPage();
        alt2Tablo4 = new DataGridView();

        ISupportInitialize[] baslatilacaklar =
        {
            anaBolucu, sivilasmaTablosu, ustTablo2, oturmaTablosu, ustTablo4, ustTablo5, tasKolonTablosu, vsHedefiTablosu, ustTablo8, ustTablo9,
            altBolucu, alt1Tablo1, alt1Tablo2, alt2Tablo1, alt2Tablo2, alt2Tablo3, alt2Tablo4
        };
        Control[] duzenlenecekler =
        {
            anaBolucu.Panel1, anaBolucu.Panel2, anaBolucu, ustPanel, ustSekmeler,
            sivilasmaSayfasi, ustSayfa2, oturmaSayfasi, ustSayfa4, ustSayfa5, tasKolonSayfasi, vsHedefiSayfasi, ustSayfa8, ustSayfa9, ustSayfa10,
            dugmePaneli, altBolucu.Panel1, altBolucu.Panel2, altBolucu, altPanel1, altSekmeler1, alt1Sayfa1, alt1Sayfa2,
            altPanel2, altSekmeler2, alt2Sayfa1, alt2Sayfa2, alt2Sayfa3, alt2Sayfa4
        };
        foreach (var baslatilacak in baslatilacaklar)
            baslatilacak.BeginInit();
        foreach (var kontrol in duzenlenecekler)
            kontrol.SuspendLayout();
        SuspendLayout();

        // Ana bölme
        anaBolucu.Panel1.Controls.Add(ustPanel);
        anaBolucu.Panel1.Controls.Add(dugmePaneli);
        anaBolucu.Panel2.Controls.Add(altBolucu);
        anaBolucu.Dock = DockStyle.Fill;
        anaBolucu.Orientation = Orientation.Horizontal;
        anaBolucu.SplitterWidth = 6;
        anaBolucu.FixedPanel = FixedPanel.Panel2;
        anaBolucu.Location = new Point(0, 0);
        anaBolucu.Name = ua.vw.Gl();
        anaBolucu.Size = new Size(1500, 800);
        anaBolucu.SplitterDistance = 364;
        anaBolucu.TabIndex = 0;

        ustPanel.Controls.Add(ustSekmeler);
        ustPanel.Controls.Add(ustListeEtiketi);
        ustPanel.Dock = DockStyle.Fill;
        ustPanel.BackColor = Color.White;
        ustPanel.Padding = new Padding(6);
        ustPanel.Location = new Point(0, 0);
        ustPanel.Name = ua.vw.GM();
        ustPanel.Size = new Size(1200, 364);
        ustPanel.TabIndex = 0;

        ustSekmeler.Controls.Add(sivilasmaSayfasi);
        ustSekmeler.Controls.Add(ustSayfa2);
        ustSekmeler.Controls.Add(oturmaSayfasi);
        ustSekmeler.Controls.Add(ustSayfa4);
        ustSekmeler.Controls.Add(ustSayfa5);
        ustSekmeler.Controls.Add(tasKolonSayfasi);
        ustSekmeler.Controls.Add(vsHedefiSayfasi);
        ustSekmeler.Controls.Add(ustSayfa8);
        ustSekmeler.Controls.Add(ustSayfa9);
        ustSekmeler.Controls.Add(ustSayfa10);
        ustSekmeler.Dock = DockStyle.Fill;
        ustSekmeler.Font = new Font(ua.vw.K(), 9f);
        ustSekmeler.Location = new Point(6, 26);
        ustSekmeler.Name = ua.vw.Gm();
        ustSekmeler.Size = new Size(888, 328);
        ustSekmeler.TabIndex = 0;

        // Üst sekme 1
        SekmeAyarla(sivilasmaSayfasi, sivilasmaTablosu, ua.vw.GN(), ua.vw.Gn(), 0);
        sivilasmaDerinlikSutunu = Sutun(ua.vw.Go(), 84, ua.vw.DA());
        sivilasmaSptSutunu = Sutun(ua.vw.GP(), 62, ua.vw.De());
        sivilasmaNSutunu = Sutun(ua.vw.Gp(), 52, ua.vw.cL());
        sivilasmaTabakaSutunu = Sutun(ua.vw.GQ(), 100, ua.vw.bA());
        sivilasmaArSutunu = Sutun(ua.vw.DF(), 66, ua.vw.DF());
        sivilasmaGZeminSutunu = Sutun(ua.vw.Gq(), 92, ua.vw.DG());
        sivilasmaGJetSutunu = Sutun(ua.vw.GR(), 92, ua.vw.Dg());
        sivilasmaGrSutunu = Sutun(ua.vw.Gr(), 62, ua.vw.DH());
        sivilasmaKgBaezSutunu = Sutun(ua.vw.GS(), 76, ua.vw.Dh());
        sivilasmaGamaRSutunu = Sutun(ua.vw.Gs(), 92, ua.vw.DI());
        sivilasmaKgRayamajhiSutunu = Sutun(ua.vw.GT(), 96, ua.vw.DJ());
        sivilasmaHesapGamaRSutunu = Sutun(ua.vw.Gt(), 82, ua.vw.Dj());
        sivilasmaKgSutunu = Sutun(ua.vw.GU(), 84, ua.vw.DK());
        sivilasmaBolgeSutunu = Sutun(ua.vw.Gu(), 76, ua.vw.cP());
        TabloAyarla(sivilasmaTablosu, ua.vw.GO(),
            sivilasmaDerinlikSutunu, sivilasmaSptSutunu, sivilasmaNSutunu, sivilasmaTabakaSutunu, sivilasmaArSutunu, sivilasmaGZeminSutunu, sivilasmaGJetSutunu,
            sivilasmaGrSutunu, sivilasmaKgBaezSutunu, sivilasmaGamaRSutunu, sivilasmaKgRayamajhiSutunu, sivilasmaHesapGamaRSutunu, sivilasmaKgSutunu, sivilasmaBolgeSutunu);

        // Üst sekme 2
        SekmeAyarla(ustSayfa2, ustTablo2, ua.vw.GV(), ua.vw.bP(), 1);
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
        SekmeAyarla(oturmaSayfasi, oturmaTablosu, ua.vw.gA(), ua.vw.ga(), 2);
        oturmaDerinlikSutunu = Sutun(ua.vw.Go(), 84, ua.vw.ck());
        oturmaTabakaSutunu = Sutun(ua.vw.GQ(), 100, ua.vw.bA());
        oturmaNSutunu = Sutun(ua.vw.Gp(), 52, ua.vw.cL());
        oturmaKalinlikSutunu = Sutun(ua.vw.gb(), 62, ua.vw.cl());
        oturmaFsOnceSutunu = Sutun(ua.vw.GY(), 70, ua.vw.cM());
        oturmaEvOnceSutunu = Sutun(ua.vw.gC(), 84, ua.vw.cm());
        oturmaOnceSutunu = Sutun(ua.vw.gc(), 112, ua.vw.cN());
        oturmaFsSonraSutunu = Sutun(ua.vw.gD(), 74, ua.vw.cn());
        oturmaEvSonraSutunu = Sutun(ua.vw.gd(), 88, ua.vw.cO());
        oturmaSonraSutunu = Sutun(ua.vw.gE(), 116, ua.vw.co());
        oturmaBolgeSutunu = Sutun(ua.vw.Gu(), 72, ua.vw.cP());
        oturmaNotSutunu = Sutun(ua.vw.ge(), 130, ua.vw.cq());
        TabloAyarla(oturmaTablosu, ua.vw.gB(),
            oturmaDerinlikSutunu, oturmaTabakaSutunu, oturmaNSutunu, oturmaKalinlikSutunu, oturmaFsOnceSutunu, oturmaEvOnceSutunu,
            oturmaOnceSutunu, oturmaFsSonraSutunu, oturmaEvSonraSutunu, oturmaSonraSutunu, oturmaBolgeSutunu, oturmaNotSutunu);

        // Üst sekme 4
        SekmeAyarla(ustSayfa4, ustTablo4, ua.vw.gF(), ua.vw.gf(), 3);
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
        SekmeAyarla(ustSayfa5, ustTablo5, ua.vw.gl(), ua.vw.gM(), 4);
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
        SekmeAyarla(tasKolonSayfasi, tasKolonTablosu, ua.vw.gQ(), ua.vw.gq(), 5);
        tasKolonZamanSutunu = Sutun(ua.vw.gr(), 66, ua.vw.cW());
        tasKolonKolonsuzSutunu = Sutun(ua.vw.gS(), 104, ua.vw.cw());
        tasKolonKolonluSutunu = Sutun(ua.vw.gs(), 100, ua.vw.cX());
        tasKolonNotSutunu = Sutun(ua.vw.ge(), 240, ua.vw.cq());
        TabloAyarla(tasKolonTablosu, ua.vw.gR(),
            tasKolonZamanSutunu, tasKolonKolonsuzSutunu, tasKolonKolonluSutunu, tasKolonNotSutunu);

        // Üst sekme 7
        SekmeAyarla(vsHedefiSayfasi, vsHedefiTablosu, ua.vw.gT(), ua.vw.gt(), 6);
        vsDerinlikSutunu = Sutun(ua.vw.Go(), 84, ua.vw.DA());
        vsTabakaSutunu = Sutun(ua.vw.GQ(), 100, ua.vw.bA());
        vsCsrSutunu = Sutun(ua.vw.gu(), 66, ua.vw.Da());
        vsGerekliCrrSutunu = Sutun(ua.vw.gV(), 88, ua.vw.DB());
        vsVs1Sutunu = Sutun(ua.vw.gv(), 82, ua.vw.Db());
        vsGerekliVs1Sutunu = Sutun(ua.vw.gW(), 110, ua.vw.DC());
        vsHedefVsSutunu = Sutun(ua.vw.gw(), 106, ua.vw.Dc());
        vsDurumSutunu = Sutun(ua.vw.Ea(), 110, ua.vw.DD());
        vsNotSutunu = Sutun(ua.vw.ge(), 220, ua.vw.cq());
        TabloAyarla(vsHedefiTablosu, ua.vw.gU(),
            vsDerinlikSutunu, vsTabakaSutunu, vsCsrSutunu, vsGerekliCrrSutunu, vsVs1Sutunu, vsGerekliVs1Sutunu,
            vsHedefVsSutunu, vsDurumSutunu, vsNotSutunu);

        // Üst sekme 8
        SekmeAyarla(ustSayfa8, ustTablo8, ua.vw.gX(), ua.vw.gx(), 7);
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
        SekmeAyarla(ustSayfa9, ustTablo9, ua.vw.Hc(), ua.vw.HD(), 8);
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
        SekmeAyarla(ustSayfa10, ustListe, ua.vw.HH(), ua.vw.Hh(), 9);
        ustListe.Dock = DockStyle.Fill;
        ustListe.Font = new Font(ua.vw.K(), 8.5f);
        ustListe.HorizontalScrollbar = true;
        ustListe.Location = new Point(3, 3);
        ustListe.Name = ua.vw.HI();
        ustListe.Size = new Size(600, 200);
        ustListe.TabIndex = 0;

        ustListeEtiketi.Dock = DockStyle.Top;
        ustListeEtiketi.Text = ua.vw.Hi();
        ustListeEtiketi.Font = new Font(ua.vw.bK(), 9.5f);
        ustListeEtiketi.ForeColor = Color.FromArgb(28, 86, 148);
        ustListeEtiketi.Location = new Point(6, 6);
        ustListeEtiketi.Name = ua.vw.HJ();
        ustListeEtiketi.Size = new Size(888, 20);
        ustListeEtiketi.TabIndex = 1;

        // Sağ panel
        dugmePaneli.Controls.Add(analizDugmesi);
        dugmePaneli.Controls.Add(bilgiEtiketi);
        dugmePaneli.Dock = DockStyle.Right;
        dugmePaneli.BackColor = Color.White;
        dugmePaneli.Padding = new Padding(0, 6, 6, 0);
        dugmePaneli.Location = new Point(1200, 0);
        dugmePaneli.Name = ua.vw.Hj();
        dugmePaneli.Size = new Size(300, 364);
        dugmePaneli.TabIndex = 1;

        analizDugmesi.Text = ua.vw.HK();
        analizDugmesi.FlatStyle = FlatStyle.Flat;
        analizDugmesi.BackColor = Color.FromArgb(28, 86, 148);
        analizDugmesi.ForeColor = Color.White;
        analizDugmesi.Font = new Font(ua.vw.bK(), 11f);
        analizDugmesi.Margin = new Padding(0, 2, 0, 2);
        analizDugmesi.UseVisualStyleBackColor = false;
        analizDugmesi.FlatAppearance.BorderColor = Color.FromArgb(28, 86, 148);
        analizDugmesi.FlatAppearance.MouseOverBackColor = Color.FromArgb(38, 106, 176);
        analizDugmesi.Location = new Point(4, 4);
        analizDugmesi.Name = ua.vw.Hk();
        analizDugmesi.Size = new Size(290, 40);
        analizDugmesi.TabIndex = 0;
        analizDugmesi.Click += AnalizDugmesiTiklandi;

        bilgiEtiketi.Font = new Font(ua.vw.K(), 8.5f);
        bilgiEtiketi.ForeColor = Color.FromArgb(118, 126, 136);
        bilgiEtiketi.Location = new Point(4, 50);
        bilgiEtiketi.Name = ua.vw.HL();
        bilgiEtiketi.Size = new Size(290, 300);
        bilgiEtiketi.TabIndex = 1;

        // Alt bölme
        altBolucu.Panel1.Controls.Add(altPanel1);
        altBolucu.Panel2.Controls.Add(altPanel2);
        altBolucu.Dock = DockStyle.Fill;
        altBolucu.Orientation = Orientation.Horizontal;
        altBolucu.SplitterWidth = 6;
        altBolucu.Location = new Point(0, 0);
        altBolucu.Name = ua.vw.Hl();
        altBolucu.Size = new Size(1500, 430);
        altBolucu.SplitterDistance = 182;
        altBolucu.TabIndex = 0;

        altPanel1.Controls.Add(altSekmeler1);
        altPanel1.Dock = DockStyle.Fill;
        altPanel1.BackColor = Color.White;
        altPanel1.Padding = new Padding(6);
        altPanel1.Location = new Point(0, 0);
        altPanel1.Name = ua.vw.HM();
        altPanel1.Size = new Size(1500, 182);
        altPanel1.TabIndex = 0;

        altSekmeler1.Controls.Add(alt1Sayfa1);
        altSekmeler1.Controls.Add(alt1Sayfa2);
        altSekmeler1.Dock = DockStyle.Fill;
        altSekmeler1.Font = new Font(ua.vw.K(), 9f);
        altSekmeler1.Location = new Point(6, 6);
        altSekmeler1.Name = ua.vw.Hm();
        altSekmeler1.Size = new Size(1488, 170);
        altSekmeler1.TabIndex = 0;

        SekmeAyarla(alt1Sayfa1, alt1Tablo1, ua.vw.HN(), ua.vw.Hn(), 0);
        alt1Tablo1Sutun1 = Sutun(ua.vw.Ho(), 300, ua.vw.HP());
        alt1Tablo1Sutun2 = Sutun(ua.vw.Hp(), 120, ua.vw.HQ());
        alt1Tablo1Sutun3 = Sutun(ua.vw.Hq(), 80, ua.vw.HR());
        TabloAyarla(alt1Tablo1, ua.vw.HO(),
            alt1Tablo1Sutun1, alt1Tablo1Sutun2, alt1Tablo1Sutun3);

        SekmeAyarla(alt1Sayfa2, alt1Tablo2, ua.vw.Hr(), ua.vw.HS(), 1);
        alt1Tablo2Sutun1 = Sutun(ua.vw.Ho(), 300, ua.vw.HP());
        alt1Tablo2Sutun2 = Sutun(ua.vw.Hp(), 120, ua.vw.HQ());
        alt1Tablo2Sutun3 = Sutun(ua.vw.Hq(), 80, ua.vw.HR());
        TabloAyarla(alt1Tablo2, ua.vw.Hs(),
            alt1Tablo2Sutun1, alt1Tablo2Sutun2, alt1Tablo2Sutun3);

        altPanel2.Controls.Add(altSekmeler2);
        altPanel2.Dock = DockStyle.Fill;
        altPanel2.BackColor = Color.White;
        altPanel2.Padding = new Padding(6);
        altPanel2.Location = new Point(0, 0);
        altPanel2.Name = ua.vw.HT();
        altPanel2.Size = new Size(1500, 242);
        altPanel2.TabIndex = 0;

        altSekmeler2.Controls.Add(alt2Sayfa1);
        altSekmeler2.Controls.Add(alt2Sayfa2);
        altSekmeler2.Controls.Add(alt2Sayfa3);
        altSekmeler2.Controls.Add(alt2Sayfa4);
        altSekmeler2.Dock = DockStyle.Fill;
        altSekmeler2.Font = new Font(ua.vw.K(), 9f);
        altSekmeler2.Location = new Point(6, 6);
        altSekmeler2.Name = ua.vw.Ht();
        altSekmeler2.Size = new Size(1488, 230);
        altSekmeler2.TabIndex = 0;

        SekmeAyarla(alt2Sayfa1, alt2Tablo1, ua.vw.HU(), ua.vw.Hu(), 0);
        alt2Tablo1Sutun1 = Sutun(ua.vw.Hv(), 56, ua.vw.eC());
        alt2Tablo1Sutun2 = Sutun(ua.vw.HW(), 90, ua.vw.ec());
        alt2Tablo1Sutun3 = Sutun(ua.vw.Hw(), 90, ua.vw.eD());
        alt2Tablo1Sutun4 = Sutun(ua.vw.gJ(), 74, ua.vw.Dx());
        alt2Tablo1Sutun5 = Sutun(ua.vw.HX(), 88, ua.vw.DR());
        alt2Tablo1Sutun6 = Sutun(ua.vw.Hx(), 88, ua.vw.Dr());
        alt2Tablo1Sutun7 = Sutun(ua.vw.HY(), 78, ua.vw.ed());
        alt2Tablo1Sutun8 = Sutun(ua.vw.Hy(), 74, ua.vw.eE());
        TabloAyarla(alt2Tablo1, ua.vw.HV(),
            alt2Tablo1Sutun1, alt2Tablo1Sutun2, alt2Tablo1Sutun3, alt2Tablo1Sutun4,
            alt2Tablo1Sutun5, alt2Tablo1Sutun6, alt2Tablo1Sutun7, alt2Tablo1Sutun8);

        SekmeAyarla(alt2Sayfa2, alt2Tablo2, ua.vw.HZ(), ua.vw.Hz(), 1);
        alt2Tablo2Sutun1 = Sutun(ua.vw.GQ(), 110, ua.vw.ee());
        alt2Tablo2Sutun2 = Sutun(ua.vw.ha(), 66, ua.vw.eF());
        alt2Tablo2Sutun3 = Sutun(ua.vw.gH(), 70, ua.vw.DR());
        alt2Tablo2Sutun4 = Sutun(ua.vw.gh(), 70, ua.vw.Dr());
        alt2Tablo2Sutun5 = Sutun(ua.vw.hB(), 82, ua.vw.ef());
        alt2Tablo2Sutun6 = Sutun(ua.vw.gn(), 84, ua.vw.da());
        alt2Tablo2Sutun7 = Sutun(ua.vw.hb(), 62, ua.vw.eG());
        alt2Tablo2Sutun8 = Sutun(ua.vw.hC(), 74, ua.vw.eg());
        alt2Tablo2Sutun9 = Sutun(ua.vw.hc(), 74, ua.vw.eH());
        alt2Tablo2Sutun10 = Sutun(ua.vw.gi(), 70, ua.vw.DX());
        alt2Tablo2Sutun11 = Sutun(ua.vw.hD(), 66, ua.vw.eh());
        alt2Tablo2Sutun12 = Sutun(ua.vw.Ea(), 82, ua.vw.DD());
        TabloAyarla(alt2Tablo2, ua.vw.hA(),
            alt2Tablo2Sutun1, alt2Tablo2Sutun2, alt2Tablo2Sutun3, alt2Tablo2Sutun4, alt2Tablo2Sutun5, alt2Tablo2Sutun6,
            alt2Tablo2Sutun7, alt2Tablo2Sutun8, alt2Tablo2Sutun9, alt2Tablo2Sutun10, alt2Tablo2Sutun11, alt2Tablo2Sutun12);

        SekmeAyarla(alt2Sayfa3, alt2Tablo3, ua.vw.hd(), ua.vw.hE(), 2);
        alt2Tablo3Sutun1 = Sutun(ua.vw.GQ(), 100, ua.vw.bA());
        alt2Tablo3Sutun2 = Sutun(ua.vw.gg(), 62, ua.vw.DW());
        alt2Tablo3Sutun3 = Sutun(ua.vw.DF(), 66, ua.vw.DF());
        alt2Tablo3Sutun4 = Sutun(ua.vw.hF(), 78, ua.vw.DG());
        alt2Tablo3Sutun5 = Sutun(ua.vw.hf(), 80, ua.vw.Dg());
        alt2Tablo3Sutun6 = Sutun(ua.vw.hG(), 92, ua.vw.eJ());
        alt2Tablo3Sutun7 = Sutun(ua.vw.hg(), 78, ua.vw.ej());
        alt2Tablo3Sutun8 = Sutun(ua.vw.hH(), 80, ua.vw.eK());
        alt2Tablo3Sutun9 = Sutun(ua.vw.hh(), 92, ua.vw.ek());
        alt2Tablo3Sutun10 = Sutun(ua.vw.hI(), 62, ua.vw.eL());
        alt2Tablo3Sutun11 = Sutun(ua.vw.hi(), 66, ua.vw.el());
        alt2Tablo3Sutun12 = Sutun(ua.vw.hJ(), 78, ua.vw.eM());
        alt2Tablo3Sutun13 = Sutun(ua.vw.HF(), 76, ua.vw.Ds());
        alt2Tablo3Sutun14 = Sutun(ua.vw.hj(), 80, ua.vw.em());
        alt2Tablo3Sutun15 = Sutun(ua.vw.hK(), 90, ua.vw.eN());
        alt2Tablo3Sutun16 = Sutun(ua.vw.hk(), 84, ua.vw.en());
        alt2Tablo3Sutun17 = Sutun(ua.vw.hL(), 70, ua.vw.eO());
        alt2Tablo3Sutun18 = Sutun(ua.vw.hl(), 78, ua.vw.eo());
        TabloAyarla(alt2Tablo3, ua.vw.he(),
            alt2Tablo3Sutun1, alt2Tablo3Sutun2, alt2Tablo3Sutun3, alt2Tablo3Sutun4, alt2Tablo3Sutun5, alt2Tablo3Sutun6,
            alt2Tablo3Sutun7, alt2Tablo3Sutun8, alt2Tablo3Sutun9, alt2Tablo3Sutun10, alt2Tablo3Sutun11, alt2Tablo3Sutun12,
            alt2Tablo3Sutun13, alt2Tablo3Sutun14, alt2Tablo3Sutun15, alt2Tablo3Sutun16, alt2Tablo3Sutun17, alt2Tablo3Sutun18);

        SekmeAyarla(alt2Sayfa4, alt2Tablo4, ua.vw.hM(), ua.vw.hm(), 3);
        alt2Tablo4Sutun1 = Sutun(ua.vw.Ho(), 240, ua.vw.HP());
        alt2Tablo4Sutun2 = Sutun(ua.vw.hn(), 100, ua.vw.HQ());
        alt2Tablo4Sutun3 = Sutun(ua.vw.Hq(), 70, ua.vw.HR());
        alt2Tablo4Sutun4 = Sutun(ua.vw.hO(), 260, ua.vw.ho());
        TabloAyarla(alt2Tablo4, ua.vw.hN(),
            alt2Tablo4Sutun1, alt2Tablo4Sutun2, alt2Tablo4Sutun3, alt2Tablo4Sutun4);

        // Sekmenin kendisi
        AutoScaleMode = AutoScaleMode.Inherit;
        Dock = DockStyle.Fill;
        BackColor = Color.FromArgb(247, 248, 250);
        Size = new Size(1500, 800);
        Controls.Add(anaBolucu);
        Name = ua.vw.hP();
        Load += BoyutDegisti;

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
