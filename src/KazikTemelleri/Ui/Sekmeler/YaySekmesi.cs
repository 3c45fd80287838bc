/*
 * Shows the pile spring data of a YayRaporu as a table and plots the curves of the selected rows
 * on an EgriTuvali. Bagla stores the live plan state. The refresh button runs Yenile, which
 * recomputes the group multiplier and the report and then calls TabloyuDoldur. TabloyuDoldur
 * rebuilds the columns and rows for the chosen analysis type, preselects up to five rows, and
 * calls EgrileriCiz to draw up to six of the selected nodes. The table rows and the dugumler list
 * are kept in the same order, because EgrileriCiz uses a row's index to find its node.
 */
using System.Globalization;
using KazikTemelleri.Hesap;
using KazikTemelleri.Plan;

namespace KazikTemelleri.Ui.Sekmeler;

/// <summary>Yay sekmesi — kazık düğümlerinde yanal (P-y), çevre sürtünmesi (t-z) ve uç (Q-z) yayları; tablo ve seçili düğümlerin eğrileri.</summary>
public sealed class YaySekmesi : UserControl
{
    /// <summary>
    /// Fixed culture that Bicimle passes to ToString, resolved once, so table numbers do not follow
    /// the thread's current culture.
    /// </summary>
    private static readonly CultureInfo Kultur = CultureInfo.GetCultureInfo(ahl.akr.uv());
    /// <summary>
    /// Six series colours, picked by drawing count modulo the array length. EgrileriCiz stops after
    /// six nodes, so each drawn node gets its own colour.
    /// </summary>
    private static readonly Color[] SeriRenkleri = {
        Color.FromArgb(28, 86, 148), Color.FromArgb(184, 72, 15), Color.FromArgb(27, 110, 66),
        Color.FromArgb(150, 60, 160), Color.FromArgb(160, 40, 40), Color.FromArgb(90, 100, 112) };

    /// <summary>
    /// Null until Bagla is called. Yenile and EgrileriCiz return without doing anything while it is
    /// null.
    /// </summary>
    private KazikPlanDurumu? durum;
    /// <summary>
    /// Null until the first Yenile. TabloyuDoldur does nothing while it is null or while its
    /// Hesaplandi flag is false.
    /// </summary>
    private YayRaporuSonucu? rapor;
    /// <summary>
    /// Nodes in the same order as the table rows. It must be replaced together with the rows,
    /// because a row index is used directly as an index into this list.
    /// </summary>
    private List<YayDugumu> dugumler = new();
    /// <summary>
    /// P multiplier from the last group solve, or 1.0 when that solve failed. Every use clamps it
    /// to the range 0.05 to 1.0.
    /// </summary>
    private double grupCarpani = 1.0;

    private readonly SplitContainer anaBolme = new();
    private readonly FlowLayoutPanel solPanel = new();
    private readonly Label analizBasligi = new();
    private readonly ComboBox analizTuru = new();
    private readonly Button yenileDugmesi = new();
    private readonly Panel ayirici1 = new();
    private readonly Label bilgiBasligi = new();
    private readonly Label aciklama1 = new();
    private readonly Panel ayirici2 = new();
    private readonly Label notBasligi = new();
    private readonly Label aciklama2 = new();
    private readonly Label aciklama3 = new();
    private readonly Label aciklama4 = new();
    private readonly Panel ayirici3 = new();
    private readonly Button kopyalaDugmesi = new();
    private readonly SplitContainer sagBolme = new();
    private readonly Panel tabloPaneli = new();
    private readonly DataGridView tablo = new();
    private readonly Label durumEtiketi = new();
    private readonly Panel grafikPaneli = new();
    private readonly EgriTuvali tuval = new();
    private readonly TextBox notKutusu = new();

    public YaySekmesi()
    {
        // All controls and event handlers must exist before SelectedIndex is set below.
        BilesenleriKur();
        // This raises SelectedIndexChanged and so calls TabloyuDoldur. It returns at once here
        // because rapor is still null.
        analizTuru.SelectedIndex = 0;
        // The four description labels start with their texts from BilesenleriKur, and those texts
        // are then passed through OrtakDil.K.
        aciklama1.Text = QuadeLin.Ortak.OrtakDil.K(aciklama1.Text);
        aciklama2.Text = QuadeLin.Ortak.OrtakDil.K(aciklama2.Text);
        aciklama3.Text = QuadeLin.Ortak.OrtakDil.K(aciklama3.Text);
        aciklama4.Text = QuadeLin.Ortak.OrtakDil.K(aciklama4.Text);
        // Runs after the label texts are replaced, so it works on the final strings.
        Tema.AciklamaOlcer(aciklama1, aciklama2, aciklama3, aciklama4);
    }

    /// <summary>Ana formdan canlı plan durumu.</summary>
    public void Bagla(KazikPlanDurumu durum) { this.durum = durum; }

    /// <summary>
    /// Rebuilds the table from the cached report without recomputing it. The P multiplier stays as
    /// set by the last Yenile.
    /// </summary>
    private void AnalizTuru_SelectedIndexChanged(object? sender, EventArgs e)
    {
        TabloyuDoldur();
    }

    /// <summary>Plan durumundan grup çarpanını ve yay raporunu yeniden hesaplar.</summary>
    private void Yenile()
    {
        // Before Bagla there is no project to compute from, so refresh has no effect.
        if (durum == null) return;
        // Solves the pile group from the pile list and the pile diameter.
        GrupOtomatikSonucu gto = GrupOtomatik.Coz(durum.Proje.Kaziklar, durum.Proje.Kazik.CapM);
        // Falls back to 1.0 when the solve failed or gave a value of 1e-6 or less. For example,
        // 0.0 becomes 1.0 and 0.72 stays 0.72.
        grupCarpani = gto.Hesaplandi && gto.PCarpani > 1e-6 ? gto.PCarpani : 1.0;
        // The report is rebuilt from the whole project on every refresh; nothing is updated
        // incrementally.
        rapor = YayRaporu.Kur(durum.Proje);
        // On failure the notes are joined with single line breaks, and the table and canvas are
        // emptied before returning, so no rows are filled or drawn.
        if (!rapor.Hesaplandi)
        {
            durumEtiketi.Text = ahl.akr.aEW();
            notKutusu.Text = string.Join(Environment.NewLine, rapor.Notlar);
            tablo.Rows.Clear(); tuval.Temizle(); return;
        }
        // On success each note is separated by a blank line before the table is refilled.
        notKutusu.Text = string.Join(Environment.NewLine + Environment.NewLine, rapor.Notlar);
        TabloyuDoldur();
    }

    private void TabloyuDoldur()
    {
        if (rapor == null || !rapor.Hesaplandi) return;
        // Analiz türüne göre sütunlar ve satırlar
        tablo.Rows.Clear(); tablo.Columns.Clear();
        // Index 1 gives shaft friction (t-z), index 2 gives the pile tip (Q-z), and any other
        // index, including 0, gives lateral P-y.
        switch (analizTuru.SelectedIndex)
        {
            case 1: // çevre sürtünmesi
                // The report's own list is used, so its order becomes the row order.
                dugumler = rapor.Cevre;
                SutunlariKur(ahl.akr.aEw(), ahl.akr.aEX(), ahl.akr.aEx(), ahl.akr.aEY(), ahl.akr.vO(), ahl.akr.aEy(), ahl.akr.aEZ(), ahl.akr.hx());
                // Every row has eight cells, matching the eight headers above. ZMaksM is
                // multiplied by 1000 and shown with two decimals, so 0.0125 is shown as 12.50.
                foreach (YayDugumu dugum in dugumler) tablo.Rows.Add(dugum.No, Bicimle(dugum.DerinlikM, 2), dugum.Tabaka, Bicimle(dugum.FsKpa, 1), Bicimle(dugum.TMaksKnM, 1), Bicimle(dugum.ZMaksM * 1000, 2), dugum.Model, dugum.Not.Trim());
                // The status text is formatted by OrtakDil.K with the node count and the report's
                // axial segment count as arguments.
                durumEtiketi.Text = QuadeLin.Ortak.OrtakDil.K(ahl.akr.aEz(), dugumler.Count, rapor.EksenelParcaSayisi);
                break;
            case 2: // kazık ucu
                // The tip has at most one node, so this case shows zero or one row.
                dugumler = rapor.Uc != null ? new List<YayDugumu> { rapor.Uc } : new List<YayDugumu>();
                SutunlariKur(ahl.akr.aEw(), ahl.akr.aEX(), ahl.akr.aEx(), ahl.akr.aeA(), ahl.akr.aea(), ahl.akr.aEy(), ahl.akr.aEZ(), ahl.akr.hx());
                foreach (YayDugumu dugum in dugumler) tablo.Rows.Add(dugum.No, Bicimle(dugum.DerinlikM, 2), dugum.Tabaka, Bicimle(dugum.QuKpa, 0), Bicimle(dugum.QuKn, 1), Bicimle(dugum.ZMaksM * 1000, 2), dugum.Model, dugum.Not.Trim());
                // The tip status text does not depend on the node count.
                durumEtiketi.Text = ahl.akr.aeB();
                break;
            default: // yanal P-y
                dugumler = rapor.Yanal;
                // Clamping keeps the reduction between 5% and none. For example, 0.02 becomes
                // 0.05, 1.3 becomes 1.0, and 0.7 stays 0.7.
                double carpan = Math.Clamp(grupCarpani, 0.05, 1.0);
                // Two of the headers embed the multiplier's value, so they change with each
                // refresh. There are eleven headers, matching the eleven cells per row below.
                SutunlariKur(ahl.akr.aEw(), ahl.akr.aEX(), ahl.akr.aEx(), ahl.akr.aeb(), ahl.akr.aeC(), ahl.akr.aec() + carpan.ToString(ahl.akr.av()) + ahl.akr.BD(), ahl.akr.aeD(), ahl.akr.aed() + carpan.ToString(ahl.akr.av()) + ahl.akr.BD(), ahl.akr.aeE(), ahl.akr.aee(), ahl.akr.hx());
                // Each row shows both the raw and the multiplied values. For example, PultKnM 120
                // with a multiplier of 0.7 gives 120.0 and 84.0. Y50M is shown multiplied by 1000.
                foreach (YayDugumu dugum in dugumler) tablo.Rows.Add(dugum.No, Bicimle(dugum.DerinlikM, 2), dugum.Tabaka, Bicimle(dugum.EsdegerDerinlikM, 2), Bicimle(dugum.PultKnM, 1), Bicimle(dugum.PultKnM * carpan, 1), Bicimle(dugum.K0KnM2, 0), Bicimle(dugum.K0KnM2 * carpan, 0), Bicimle(dugum.Y50M * 1000, 2), dugum.Model, dugum.Not.Trim());
                // A multiplier of 0.999 or more is treated as no group reduction and gets the
                // other suffix.
                durumEtiketi.Text = ahl.akr.aeF() + dugumler.Count + ahl.akr.aef() + rapor.YanalDugumSayisi + ahl.akr.aeG() + (carpan < 0.999 ? ahl.akr.aeH() + carpan.ToString(ahl.akr.av()) + ahl.akr.aeh() + ahl.akr.aeI() : ahl.akr.aeg());
                break;
        }
        // Clears whatever selection the table has after filling, so only the sample rows chosen
        // below end up selected.
        tablo.ClearSelection();
        // En fazla 5 örnek düğüm seçili başlasın
        if (dugumler.Count > 0)
        {
            // At most five rows are chosen, spread evenly from the first row to the last.
            int m = Math.Min(5, dugumler.Count);
            for (int i = 0; i < m; i++)
            {
                // Math.Round rounds halves to even. With 11 nodes, m is 5 and the rows are 0, 2
                // (from 2.5), 5, 8 (from 7.5) and 10. With one node, Max(1, m-1) avoids dividing
                // by zero and picks row 0.
                int satir = (int)Math.Round(i * (dugumler.Count - 1) / (double)Math.Max(1, m - 1));
                // Each selection raises SelectionChanged, which redraws the curves.
                if (satir >= 0 && satir < tablo.Rows.Count) tablo.Rows[satir].Selected = true;
            }
        }
        // Draws once more after all the selections, which also covers the case where no row was
        // selected.
        EgrileriCiz();
    }

    /// <summary>
    /// Each name is used as both the column name and the header text.
    /// </summary>
    private void SutunlariKur(params string[] adlar)
    {
        foreach (string ad in adlar) tablo.Columns.Add(ad, ad);
        // Sorting is disabled because sorting would reorder the rows, and EgrileriCiz relies on a
        // row index matching the same index in dugumler.
        foreach (DataGridViewColumn sutun in tablo.Columns) sutun.SortMode = DataGridViewColumnSortMode.NotSortable;
    }

    /// <summary>
    /// This is the only path that recomputes the group multiplier and the report.
    /// </summary>
    private void YenileDugmesi_Click(object? sender, EventArgs e)
    {
        Yenile();
    }

    /// <summary>Seçili düğümlerin (en fazla 6) eğrilerini çizer.</summary>
    private void EgrileriCiz()
    {
        // Needs both the plan state and a report, and there must be at least one node to draw.
        if (durum == null || rapor == null || dugumler.Count == 0) return;
        tuval.Temizle();
        // The ratio is passed only to the t-z curve.
        double kilKaliciOran = durum.Proje.Ayarlar.KilKaliciOran;
        int ciz = 0;
        foreach (DataGridViewRow satir in tablo.SelectedRows)
        {
            // Skips any selected row whose index has no matching node.
            if (satir.Index < 0 || satir.Index >= dugumler.Count) continue;
            YayDugumu dugum = dugumler[satir.Index];
            // The colour is taken before ciz is incremented, so the first drawn node gets the
            // first colour.
            Color renk = SeriRenkleri[ciz++ % SeriRenkleri.Length];
            switch (analizTuru.SelectedIndex)
            {
                case 1: // t-z eğrisi
                    tuval.BaslikX = ahl.akr.aei(); tuval.BaslikY = ahl.akr.aeJ(); tuval.YAsagiPozitif = false;
                    // t-z points are computed at the node's elevation KotM using 40 points. The
                    // first coordinate of each point is multiplied by 1000 for the x axis.
                    List<(double, double)> tz = YayRaporu.TzEgrisiNoktalari(durum.Proje, dugum.KotM, kilKaliciOran, 40).Select(n => (n.Item1 * 1000, n.Item2)).ToList();
                    tuval.SeriEkle(new EgriTuvali.Seri(ahl.akr.nw() + dugum.DerinlikM.ToString(ahl.akr.BM()) + ahl.akr.Na() + dugum.Tabaka + ahl.akr.BD(), tz, renk, false, EgriTuvali.Bicim.Cizgi, 8f, null)); break;
                case 2: // Q-z eğrisi
                    tuval.BaslikX = ahl.akr.aej(); tuval.BaslikY = ahl.akr.aeK(); tuval.YAsagiPozitif = false;
                    // The Q-z curve is built from the project alone, so every selected row draws
                    // the same points and only the label differs.
                    List<(double, double)> qz = YayRaporu.QzEgrisiNoktalari(durum.Proje, 40).Select(n => (n.Item1 * 1000, n.Item2)).ToList();
                    tuval.SeriEkle(new EgriTuvali.Seri(ahl.akr.aek() + dugum.DerinlikM.ToString(ahl.akr.BM()) + ahl.akr.Na() + dugum.Tabaka + ahl.akr.BD(), qz, renk, false, EgriTuvali.Bicim.Cizgi, 8f, null)); break;
                default: // P-y eğrisi
                    tuval.BaslikX = ahl.akr.aeL(); tuval.BaslikY = ahl.akr.ael(); tuval.YAsagiPozitif = false;
                    // The full lateral curve uses 60 points and a multiplier of 1.0.
                    List<(double, double)> py = YayRaporu.PyEgrisiNoktalari(durum.Proje, dugum.KotM, 0.0, 60, 1.0).Select(n => (n.Item1 * 1000, n.Item2)).ToList();
                    tuval.SeriEkle(new EgriTuvali.Seri(ahl.akr.nw() + dugum.DerinlikM.ToString(ahl.akr.BM()) + ahl.akr.Na() + dugum.Tabaka + ahl.akr.nX(), py, renk, false, EgriTuvali.Bicim.Cizgi, 8f, null));
                    // Clamped the same way as in the table, so the plotted reduced curve matches
                    // the reduced columns.
                    double carpan = Math.Clamp(grupCarpani, 0.05, 1.0);
                    // A second, reduced curve in the same colour is added only when a real group
                    // reduction exists.
                    if (carpan < 0.999)
                    {
                        List<(double, double)> pyGrup = YayRaporu.PyEgrisiNoktalari(durum.Proje, dugum.KotM, 0.0, 60, carpan).Select(n => (n.Item1 * 1000, n.Item2)).ToList();
                        tuval.SeriEkle(new EgriTuvali.Seri(ahl.akr.nw() + dugum.DerinlikM.ToString(ahl.akr.BM()) + ahl.akr.nx() + carpan.ToString(ahl.akr.av()), pyGrup, renk, false, EgriTuvali.Bicim.Cizgi, 8f, null));
                    }
                    break;
            }
            // Stops after the sixth node. Reduced group curves are not counted, so the canvas can
            // hold up to twelve series.
            if (ciz >= 6) break;
        }
    }

    private void KopyalaDugmesi_Click(object? sender, EventArgs e)
    {
        TabloyuKopyala();
    }

    /// <summary>
    /// Builds tab-free text from a header line and one line per row. Cells are joined with the same
    /// separator in both, and a null cell value is replaced by a fallback text.
    /// </summary>
    private void TabloyuKopyala()
    {
        // Copies nothing and leaves the clipboard unchanged when the table is empty.
        if (tablo.Rows.Count == 0) return;
        var satirlar = new List<string> { string.Join(ahl.akr.aeM(), tablo.Columns.Cast<DataGridViewColumn>().Select(sutun => sutun.HeaderText)) };
        foreach (DataGridViewRow satir in tablo.Rows)
            satirlar.Add(string.Join(ahl.akr.aeM(), satir.Cells.Cast<DataGridViewCell>().Select(hucre => hucre.Value?.ToString() ?? ahl.akr.bf())));
        // The joined text is passed through OrtakDil.Metin before it is placed on the clipboard.
        Clipboard.SetText(QuadeLin.Ortak.OrtakDil.Metin(string.Join(Environment.NewLine, satirlar)));
        // Reports the number of rows copied, which does not include the header line.
        durumEtiketi.Text = QuadeLin.Ortak.OrtakDil.K(ahl.akr.aem(), tablo.Rows.Count);
    }

    /// <summary>
    /// The format string is a fixed prefix followed by the digit count, so basamak 2 asks for two
    /// decimals. Formatting uses Kultur.
    /// </summary>
    private static string Bicimle(double deger, int basamak) => deger.ToString(ahl.akr.GU() + basamak, Kultur);

    /// <summary>
    /// Designer-style layout code. Every BeginInit and SuspendLayout is matched by an EndInit or
    /// ResumeLayout at the end, so the layout is computed once after all properties are set.
    /// </summary>
    private void BilesenleriKur()
    {
        ((System.ComponentModel.ISupportInitialize)(this.anaBolme)).BeginInit(); ((System.ComponentModel.ISupportInitialize)(this.sagBolme)).BeginInit(); ((System.ComponentModel.ISupportInitialize)(this.tablo)).BeginInit();
        this.anaBolme.Panel1.SuspendLayout(); this.anaBolme.Panel2.SuspendLayout(); this.anaBolme.SuspendLayout(); this.solPanel.SuspendLayout(); this.ayirici1.SuspendLayout(); this.ayirici2.SuspendLayout(); this.ayirici3.SuspendLayout();
        this.sagBolme.Panel1.SuspendLayout(); this.sagBolme.Panel2.SuspendLayout(); this.sagBolme.SuspendLayout(); this.tabloPaneli.SuspendLayout(); this.grafikPaneli.SuspendLayout();
        this.SuspendLayout();

        // The main split holds the side panel on the left and the inner split on the right.
        this.anaBolme.Dock = DockStyle.Fill; this.anaBolme.Orientation = Orientation.Vertical; this.anaBolme.SplitterWidth = 6; this.anaBolme.Panel1.Controls.Add(this.solPanel); this.anaBolme.Panel2.Controls.Add(this.sagBolme); this.anaBolme.Location = new Point(0, 0); this.anaBolme.Name = ahl.akr.Rb(); this.anaBolme.Size = new Size(150, 100); this.anaBolme.TabIndex = 0;
        // Keeps the side panel's width fixed when the control is resized, so only the right side
        // grows or shrinks.
        this.anaBolme.FixedPanel = FixedPanel.Panel1;

        // In a top-down panel with no wrapping, the order of the Controls.Add calls is the order
        // the controls appear in. AutoScroll lets the panel scroll when its contents are taller
        // than the panel.
        this.solPanel.Dock = DockStyle.Fill; this.solPanel.Controls.Add(this.analizBasligi); this.solPanel.Controls.Add(this.analizTuru); this.solPanel.Controls.Add(this.yenileDugmesi); this.solPanel.Controls.Add(this.ayirici1); this.solPanel.Controls.Add(this.bilgiBasligi); this.solPanel.Controls.Add(this.aciklama1); this.solPanel.Controls.Add(this.ayirici2); this.solPanel.Controls.Add(this.notBasligi); this.solPanel.Controls.Add(this.aciklama2); this.solPanel.Controls.Add(this.aciklama3); this.solPanel.Controls.Add(this.aciklama4); this.solPanel.Controls.Add(this.ayirici3); this.solPanel.Controls.Add(this.kopyalaDugmesi); this.solPanel.FlowDirection = FlowDirection.TopDown; this.solPanel.WrapContents = false; this.solPanel.AutoScroll = true; this.solPanel.BackColor = Color.White; this.solPanel.Padding = new Padding(8, 6, 8, 6); this.solPanel.Location = new Point(0, 0); this.solPanel.Name = ahl.akr.RC(); this.solPanel.TabIndex = 0; this.solPanel.Size = new Size(200, 100);
        this.analizBasligi.AutoSize = true; this.analizBasligi.Text = ahl.akr.aeN(); this.analizBasligi.Font = new Font(ahl.akr.fS(), 10F); this.analizBasligi.ForeColor = Color.FromArgb(28, 86, 148); this.analizBasligi.Margin = new Padding(0, 8, 0, 4); this.analizBasligi.Location = new Point(0, 0); this.analizBasligi.Name = ahl.akr.aen(); this.analizBasligi.TabIndex = 0; this.analizBasligi.Size = new Size(100, 23);

        // Holds three items, matching the indices 0, 1 and 2 that the switches use.
        this.analizTuru.DropDownStyle = ComboBoxStyle.DropDownList; this.analizTuru.Font = new Font(ahl.akr.K(), 9F); this.analizTuru.Items.AddRange(new object[] { ahl.akr.aeO(), ahl.akr.aeo(), ahl.akr.aeP()}); this.analizTuru.Location = new Point(0, 0); this.analizTuru.Name = ahl.akr.aep(); this.analizTuru.Size = new Size(220, 23); this.analizTuru.TabIndex = 1; this.analizTuru.SelectedIndexChanged += new EventHandler(this.AnalizTuru_SelectedIndexChanged);

        this.yenileDugmesi.FlatStyle = FlatStyle.Flat; this.yenileDugmesi.BackColor = Color.FromArgb(28, 86, 148); this.yenileDugmesi.ForeColor = Color.White; this.yenileDugmesi.Font = new Font(ahl.akr.fS(), 9F); this.yenileDugmesi.Margin = new Padding(0, 2, 0, 2); this.yenileDugmesi.Text = ahl.akr.aeQ(); this.yenileDugmesi.UseVisualStyleBackColor = false; this.yenileDugmesi.FlatAppearance.BorderColor = Color.FromArgb(28, 86, 148); this.yenileDugmesi.FlatAppearance.MouseOverBackColor = Color.FromArgb(38, 106, 176); this.yenileDugmesi.Location = new Point(0, 0); this.yenileDugmesi.Name = ahl.akr.LL(); this.yenileDugmesi.Size = new Size(240, 28); this.yenileDugmesi.TabIndex = 2; this.yenileDugmesi.Click += new EventHandler(this.YenileDugmesi_Click);

        this.ayirici1.Dock = DockStyle.Top; this.ayirici1.Margin = new Padding(0, 6, 0, 6); this.ayirici1.Name = ahl.akr.Ri(); this.ayirici1.Size = new Size(200, 1); this.ayirici1.TabIndex = 3; this.ayirici1.BackColor = Color.FromArgb(214, 218, 224); this.ayirici1.Location = new Point(0, 0);

        this.bilgiBasligi.AutoSize = true; this.bilgiBasligi.Text = ahl.akr.aeq(); this.bilgiBasligi.Font = new Font(ahl.akr.fS(), 10F); this.bilgiBasligi.ForeColor = Color.FromArgb(28, 86, 148); this.bilgiBasligi.Margin = new Padding(0, 8, 0, 4); this.bilgiBasligi.Location = new Point(0, 0); this.bilgiBasligi.Name = ahl.akr.aeR(); this.bilgiBasligi.TabIndex = 4; this.bilgiBasligi.Size = new Size(100, 23);

        this.aciklama1.AutoSize = false; this.aciklama1.Text = ahl.akr.aer(); this.aciklama1.Font = new Font(ahl.akr.K(), 8.25F); this.aciklama1.ForeColor = Color.FromArgb(118, 126, 136); this.aciklama1.Size = new Size(100, 32); this.aciklama1.Dock = DockStyle.Top; this.aciklama1.Margin = new Padding(0, 0, 0, 6); this.aciklama1.Location = new Point(0, 0); this.aciklama1.Name = ahl.akr.aeS(); this.aciklama1.TabIndex = 5;

        this.ayirici2.Dock = DockStyle.Top; this.ayirici2.Margin = new Padding(0, 6, 0, 6); this.ayirici2.Name = ahl.akr.rE(); this.ayirici2.Size = new Size(200, 1); this.ayirici2.TabIndex = 6; this.ayirici2.BackColor = Color.FromArgb(214, 218, 224); this.ayirici2.Location = new Point(0, 0);

        this.notBasligi.AutoSize = true; this.notBasligi.Text = ahl.akr.aes(); this.notBasligi.Font = new Font(ahl.akr.fS(), 10F); this.notBasligi.ForeColor = Color.FromArgb(28, 86, 148); this.notBasligi.Margin = new Padding(0, 8, 0, 4); this.notBasligi.Location = new Point(0, 0); this.notBasligi.Name = ahl.akr.aeT(); this.notBasligi.TabIndex = 7; this.notBasligi.Size = new Size(100, 23);

        this.aciklama2.AutoSize = false; this.aciklama2.Text = ahl.akr.aet(); this.aciklama2.Font = new Font(ahl.akr.K(), 8.25F); this.aciklama2.ForeColor = Color.FromArgb(118, 126, 136); this.aciklama2.Size = new Size(100, 32); this.aciklama2.Dock = DockStyle.Top; this.aciklama2.Margin = new Padding(0, 0, 0, 6); this.aciklama2.Location = new Point(0, 0); this.aciklama2.Name = ahl.akr.aeU(); this.aciklama2.TabIndex = 8;

        this.aciklama3.AutoSize = false; this.aciklama3.Text = ahl.akr.aeu(); this.aciklama3.Font = new Font(ahl.akr.K(), 8.25F); this.aciklama3.ForeColor = Color.FromArgb(118, 126, 136); this.aciklama3.Size = new Size(100, 32); this.aciklama3.Dock = DockStyle.Top; this.aciklama3.Margin = new Padding(0, 0, 0, 6); this.aciklama3.Location = new Point(0, 0); this.aciklama3.Name = ahl.akr.aeV(); this.aciklama3.TabIndex = 9;

        this.aciklama4.AutoSize = false; this.aciklama4.Text = ahl.akr.aev(); this.aciklama4.Font = new Font(ahl.akr.K(), 8.25F); this.aciklama4.ForeColor = Color.FromArgb(118, 126, 136); this.aciklama4.Size = new Size(100, 32); this.aciklama4.Dock = DockStyle.Top; this.aciklama4.Margin = new Padding(0, 0, 0, 6); this.aciklama4.Location = new Point(0, 0); this.aciklama4.Name = ahl.akr.aeW(); this.aciklama4.TabIndex = 10;

        this.ayirici3.Dock = DockStyle.Top; this.ayirici3.Margin = new Padding(0, 6, 0, 6); this.ayirici3.Name = ahl.akr.WZ(); this.ayirici3.Size = new Size(200, 1); this.ayirici3.TabIndex = 11; this.ayirici3.BackColor = Color.FromArgb(214, 218, 224); this.ayirici3.Location = new Point(0, 0);

        this.kopyalaDugmesi.FlatStyle = FlatStyle.Flat; this.kopyalaDugmesi.BackColor = Color.White; this.kopyalaDugmesi.ForeColor = Color.FromArgb(32, 36, 42); this.kopyalaDugmesi.Font = new Font(ahl.akr.K(), 9F); this.kopyalaDugmesi.Margin = new Padding(0, 2, 0, 2); this.kopyalaDugmesi.Text = ahl.akr.aew(); this.kopyalaDugmesi.UseVisualStyleBackColor = false; this.kopyalaDugmesi.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224); this.kopyalaDugmesi.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246); this.kopyalaDugmesi.Location = new Point(0, 0); this.kopyalaDugmesi.Name = ahl.akr.aeX(); this.kopyalaDugmesi.Size = new Size(240, 28); this.kopyalaDugmesi.TabIndex = 12; this.kopyalaDugmesi.Click += new EventHandler(this.KopyalaDugmesi_Click);

        this.tabloPaneli.Controls.Add(this.tablo); this.tabloPaneli.Controls.Add(this.durumEtiketi); this.tabloPaneli.Dock = DockStyle.Fill; this.tabloPaneli.Padding = new Padding(4); this.tabloPaneli.Location = new Point(0, 0); this.tabloPaneli.Name = ahl.akr.sa(); this.tabloPaneli.TabIndex = 0; this.tabloPaneli.Size = new Size(200, 100);

        // Full-row selection with multiselect makes SelectedRows hold whole rows. Any selection
        // change redraws the curves.
        this.tablo.Dock = DockStyle.Fill; this.tablo.AllowUserToAddRows = false; this.tablo.RowHeadersVisible = false; this.tablo.BackgroundColor = Color.White; this.tablo.Font = new Font(ahl.akr.K(), 8.5F); this.tablo.SelectionMode = DataGridViewSelectionMode.FullRowSelect; this.tablo.MultiSelect = true; this.tablo.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill; this.tablo.ReadOnly = true; this.tablo.SelectionChanged += new EventHandler(this.Tablo_SelectionChanged); this.tablo.Location = new Point(0, 0); this.tablo.Name = ahl.akr.Bz(); this.tablo.TabIndex = 0; this.tablo.Size = new Size(240, 150);

        // Docked to the top of the table panel, above the grid.
        this.durumEtiketi.Dock = DockStyle.Top; this.durumEtiketi.Size = new Size(100, 44); this.durumEtiketi.BackColor = Color.White; this.durumEtiketi.ForeColor = Color.FromArgb(28, 86, 148); this.durumEtiketi.Font = new Font(ahl.akr.fS(), 10F); this.durumEtiketi.TextAlign = ContentAlignment.MiddleLeft; this.durumEtiketi.Padding = new Padding(10, 2, 6, 2); this.durumEtiketi.Text = ahl.akr.aex(); this.durumEtiketi.Location = new Point(0, 0); this.durumEtiketi.Name = ahl.akr.sC(); this.durumEtiketi.TabIndex = 1;

        this.grafikPaneli.Controls.Add(this.tuval); this.grafikPaneli.Controls.Add(this.notKutusu); this.grafikPaneli.Dock = DockStyle.Fill; this.grafikPaneli.Padding = new Padding(4); this.grafikPaneli.Location = new Point(0, 0); this.grafikPaneli.Name = ahl.akr.aeY(); this.grafikPaneli.TabIndex = 0; this.grafikPaneli.Size = new Size(200, 100);

        this.tuval.Dock = DockStyle.Fill; this.tuval.Location = new Point(0, 0); this.tuval.Name = ahl.akr.sD(); this.tuval.TabIndex = 0; this.tuval.Size = new Size(100, 100);

        // The read-only notes box is docked to the bottom of the chart panel, and the canvas fills
        // the space left above it.
        this.notKutusu.Dock = DockStyle.Bottom; this.notKutusu.ScrollBars = ScrollBars.Vertical; this.notKutusu.Font = new Font(ahl.akr.K(), 8.5F); this.notKutusu.Multiline = true; this.notKutusu.ReadOnly = true; this.notKutusu.Location = new Point(0, 0); this.notKutusu.Name = ahl.akr.bD(); this.notKutusu.TabIndex = 1; this.notKutusu.Size = new Size(100, 92);

        this.sagBolme.Dock = DockStyle.Fill; this.sagBolme.Orientation = Orientation.Vertical; this.sagBolme.SplitterWidth = 6; this.sagBolme.Panel1.Controls.Add(this.tabloPaneli); this.sagBolme.Panel2.Controls.Add(this.grafikPaneli); this.sagBolme.Location = new Point(0, 0); this.sagBolme.Name = ahl.akr.sA(); this.sagBolme.TabIndex = 0; this.sagBolme.Size = new Size(150, 100);

        this.Dock = DockStyle.Fill; this.BackColor = Color.FromArgb(247, 248, 250); this.Controls.Add(this.anaBolme); this.Name = ahl.akr.aey(); this.Size = new Size(1200, 700);
        // Splitter distances are set on Load, when the control has its real size.
        this.Load += new EventHandler(this.YaySekmesi_Load);
        ((System.ComponentModel.ISupportInitialize)(this.tablo)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.sagBolme)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.anaBolme)).EndInit();
        this.ayirici1.ResumeLayout(false); this.ayirici1.PerformLayout();
        this.ayirici2.ResumeLayout(false); this.ayirici2.PerformLayout();
        this.ayirici3.ResumeLayout(false); this.ayirici3.PerformLayout();
        this.tabloPaneli.ResumeLayout(false); this.tabloPaneli.PerformLayout();
        this.grafikPaneli.ResumeLayout(false); this.grafikPaneli.PerformLayout();
        this.solPanel.ResumeLayout(false); this.solPanel.PerformLayout();
        this.sagBolme.Panel1.ResumeLayout(false); this.sagBolme.Panel2.ResumeLayout(false); this.sagBolme.ResumeLayout(false);
        this.anaBolme.Panel1.ResumeLayout(false); this.anaBolme.Panel2.ResumeLayout(false); this.anaBolme.ResumeLayout(false);
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    /// <summary>
    /// Every change in row selection redraws the curves of the selected nodes.
    /// </summary>
    private void Tablo_SelectionChanged(object? sender, EventArgs e)
    {
        EgrileriCiz();
    }

    private void YaySekmesi_Load(object? sender, EventArgs e)
    {
        // SplitterDistance throws when the value does not fit the panel's size, so any exception
        // leaves the default split. The right split gets at least 260 pixels or 52% of its width,
        // so a width of 1000 gives 520.
        try { anaBolme.SplitterDistance = 280; sagBolme.SplitterDistance = Math.Max(260, (int)(sagBolme.Width * 0.52)); } catch { /* küçük pencere */ }
    }
}
