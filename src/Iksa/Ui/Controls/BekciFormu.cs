/*
 * Shows watcher findings one modal dialog at a time. The constructor fills a fixed-layout form
 * from one BekciBulgusu: the title, a colored level badge, the message with any suggestions, an
 * optional table and a footnote. Goster walks the findings whose Gosterilmeli is true, in order.
 * In raporOncesi mode a second button appears, and any result other than OK stops the loop and
 * returns false. Otherwise every shown finding is acknowledged and the result is true.
 * InitializeComponent must run first, because the constructor then retitles and moves its
 * controls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QuadeLin.Ortak;

namespace Iksa.Ui.Controls;

/// <summary>
/// Bekci bulgusu (engel / uyari / bilgi) icin diyalog formu.
/// </summary>
public sealed class BekciFormu : Form
{
    private System.ComponentModel.IContainer components;
    private Label seviyeEtiketi;
    private TextBox mesajKutusu;
    private Label tabloBasligi;
    private DataGridView bulguTablosu;
    private Label serhEtiketi;
    private Button tamamButonu;
    private Button iptalButonu;

    public BekciFormu(BekciBulgusu bulgu, bool raporOncesi = false)
    {
        ArgumentNullException.ThrowIfNull(bulgu);
        InitializeComponent();

        Text = bulgu.Cephe.Length > 0 ? bulgu.Baslik + " - " + bulgu.Cephe : bulgu.Baslik;
        seviyeEtiketi.Text = SeviyeMetni(bulgu.Seviye);
        seviyeEtiketi.BackColor = SeviyeRengi(bulgu.Seviye);

        // Each GecikenOlayAlt separator becomes its own line. ReplaceLineEndings then converts
        // every break to CRLF, which the multiline TextBox needs to show separate lines.
        string mesaj = bulgu.Mesaj.Replace(Ajan.GecikenOlayAlt, "\n");
        if (bulgu.Oneriler.Count > 0) mesaj += "\n\nÖneri: " + string.Join("\n", bulgu.Oneriler.Select(o => "• " + o));
        mesajKutusu.Text = mesaj.ReplaceLineEndings("\r\n");

        bool tablo = bulgu.Basliklar.Count > 0 && bulgu.Satirlar.Count > 0;
        tabloBasligi.Visible = tablo;
        bulguTablosu.Visible = tablo;
        if (tablo)
        {
            foreach (string baslik in bulgu.Basliklar)
                bulguTablosu.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = baslik, SortMode = DataGridViewColumnSortMode.NotSortable });
            foreach (BekciSatiri satir in bulgu.Satirlar)
            {
                // Rows are fitted to the header count: with 3 headers, a 2-cell row gets an empty
                // third cell, and cells past the third are dropped.
                object[] hucreler = new object[bulguTablosu.Columns.Count];
                for (int h = 0; h < hucreler.Length; h++) hucreler[h] = h < satir.Hucreler.Count ? satir.Hucreler[h] : string.Empty;
                int satirIndeksi = bulguTablosu.Rows.Add(hucreler);
                if (satir.Vurgulu)
                {
                    bulguTablosu.Rows[satirIndeksi].DefaultCellStyle.ForeColor = Color.FromArgb(176, 42, 24);
                    bulguTablosu.Rows[satirIndeksi].DefaultCellStyle.Font = new Font("Segoe UI", 9f);
                }
            }
        }

        serhEtiketi.Text = bulgu.Serh;
        // With the table hidden, the footnote moves up to y=270 and takes the space the table
        // would use. Otherwise it sits below the grid's bottom edge (286+164=450).
        serhEtiketi.Location = new Point(16, tablo ? 458 : 270);
        serhEtiketi.Visible = bulgu.Serh.Length > 0;

        tamamButonu.Text = raporOncesi ? Dilsiz.BekciDevam : Dilsiz.Tamam;
        tamamButonu.Size = new Size(raporOncesi ? 150 : 116, 32);
        // The OK button's right edge is pinned at x=684. A 150-wide button starts at 534, which
        // puts cancel at 406. A 116-wide button starts at 568, which puts cancel at 440, the same
        // positions the designer sets.
        tamamButonu.Location = new Point(684 - tamamButonu.Width, 512);
        iptalButonu.Location = new Point(tamamButonu.Left - 128, 512);
        iptalButonu.Visible = raporOncesi;

        // Before a report, both Enter and Esc trigger cancel. Continuing therefore takes an
        // explicit click on the OK button.
        AcceptButton = raporOncesi ? iptalButonu : tamamButonu;
        CancelButton = raporOncesi ? iptalButonu : tamamButonu;
    }

    /// <summary>Bulgu kumesini sira sira gosterir; raporOncesi iken herhangi bir bulguda "Devam" secilmezse false doner.</summary>
    public static bool Goster(IWin32Window? sahip, IEnumerable<BekciBulgusu> bulgular, bool raporOncesi = false)
    {
        foreach (BekciBulgusu bulgu in bulgular.Where(b => b.Gosterilmeli))
        {
            using var form = new BekciFormu(bulgu, raporOncesi);
            // The result comes from the clicked button's DialogResult. Closing the window another
            // way yields Cancel.
            DialogResult sonuc = sahip == null ? form.ShowDialog() : form.ShowDialog(sahip);
            if (raporOncesi && sonuc != DialogResult.OK)
            {
                // Kullanici "Iptal" dedi mi yoksa "X" ile diyaloktan kacti mi? Bekci durdurdu;
                // sessizce gec sayma — kullanici rapor almaya devam etmek istiyorsa bunu acikca secsin.
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Unlisted levels fall back to the same text and grey that InitializeComponent sets as the
    /// defaults.
    /// </summary>
    private static string SeviyeMetni(BekciSeviyesi b) => b switch
    {
        BekciSeviyesi.Engel => "ENGEL",
        BekciSeviyesi.Uyari => "UYARI",
        BekciSeviyesi.Bilgi => "BİLGİ",
        _ => "İNCELEME",
    };

    private static Color SeviyeRengi(BekciSeviyesi b) => b switch
    {
        BekciSeviyesi.Engel => Color.FromArgb(0xB0, 0x2A, 0x18),
        BekciSeviyesi.Uyari => Color.FromArgb(0xB0, 0x84, 0x14),
        BekciSeviyesi.Bilgi => Color.FromArgb(0x18, 0x76, 0x3E),
        _ => Color.FromArgb(0x76, 0x7E, 0x88),
    };

    /// <summary>
    /// The components container is disposed only on explicit disposal, not during finalization.
    /// </summary>
    protected override void Dispose(bool disposing) { if (disposing) components?.Dispose(); base.Dispose(disposing); }

    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        seviyeEtiketi = new Label(); mesajKutusu = new TextBox(); tabloBasligi = new Label();
        bulguTablosu = new DataGridView(); serhEtiketi = new Label();
        tamamButonu = new Button(); iptalButonu = new Button();
        ((System.ComponentModel.ISupportInitialize)bulguTablosu).BeginInit();
        SuspendLayout();

        seviyeEtiketi.Text = "İNCELEME"; seviyeEtiketi.Location = new Point(16, 14); seviyeEtiketi.Size = new Size(130, 24);
        seviyeEtiketi.TextAlign = ContentAlignment.MiddleCenter; seviyeEtiketi.ForeColor = Color.White;
        seviyeEtiketi.BackColor = Color.FromArgb(0x76, 0x7E, 0x88); seviyeEtiketi.Font = new Font("Segoe UI", 9f);
        seviyeEtiketi.Name = "BekciSeviyeEtiketi"; seviyeEtiketi.TabIndex = 0;

        mesajKutusu.Multiline = true; mesajKutusu.ReadOnly = true; mesajKutusu.TabStop = false; mesajKutusu.ScrollBars = ScrollBars.Vertical; mesajKutusu.BorderStyle = BorderStyle.None;
        mesajKutusu.BackColor = Color.White; mesajKutusu.ForeColor = Color.FromArgb(0x20, 0x24, 0x2A);
        mesajKutusu.Location = new Point(16, 46); mesajKutusu.Size = new Size(668, 210); mesajKutusu.Font = new Font("Segoe UI", 9.5f);
        mesajKutusu.Name = "BekciMesajKutusu"; mesajKutusu.TabIndex = 1;

        tabloBasligi.Text = "Sonuç"; tabloBasligi.Location = new Point(16, 264); tabloBasligi.AutoSize = true; tabloBasligi.Size = new Size(46, 15);
        tabloBasligi.Font = new Font("Segoe UI", 9f); tabloBasligi.ForeColor = Color.FromArgb(0x20, 0x24, 0x2A);
        tabloBasligi.Name = "BekciTabloBasligi"; tabloBasligi.TabIndex = 2;

        bulguTablosu.Location = new Point(16, 286); bulguTablosu.Size = new Size(668, 164);
        bulguTablosu.ReadOnly = true; bulguTablosu.AllowUserToAddRows = false; bulguTablosu.AllowUserToResizeRows = false; bulguTablosu.RowHeadersVisible = false;
        bulguTablosu.BackgroundColor = Color.White; bulguTablosu.BorderStyle = BorderStyle.FixedSingle; bulguTablosu.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        bulguTablosu.Name = "BekciTablo"; bulguTablosu.TabIndex = 3;

        serhEtiketi.Location = new Point(16, 458); serhEtiketi.Size = new Size(500, 64);
        serhEtiketi.ForeColor = Color.FromArgb(0x76, 0x7E, 0x88); serhEtiketi.Font = new Font("Segoe UI", 8.25f);
        serhEtiketi.Name = "BekciSerhAciklamasi"; serhEtiketi.TabIndex = 4;

        tamamButonu.Text = Dilsiz.Tamam; tamamButonu.DialogResult = DialogResult.OK; tamamButonu.Size = new Size(116, 32); tamamButonu.Location = new Point(568, 512);
        tamamButonu.BackColor = Color.FromArgb(0x1C, 0x56, 0x94); tamamButonu.ForeColor = Color.White; tamamButonu.FlatStyle = FlatStyle.Flat; tamamButonu.UseVisualStyleBackColor = false;
        tamamButonu.Name = "BekciTamam"; tamamButonu.TabIndex = 5;

        iptalButonu.Text = Dilsiz.Iptal; iptalButonu.DialogResult = DialogResult.Cancel; iptalButonu.Size = new Size(116, 32); iptalButonu.Location = new Point(440, 512);
        iptalButonu.Name = "BekciIptal"; iptalButonu.TabIndex = 6;

        ClientSize = new Size(700, 560); StartPosition = FormStartPosition.CenterParent; FormBorderStyle = FormBorderStyle.FixedDialog;
        MinimizeBox = false; MaximizeBox = false; BackColor = Color.White; Font = new Font("Segoe UI", 9f); Text = "Bekçi";
        Controls.Add(seviyeEtiketi); Controls.Add(mesajKutusu); Controls.Add(tabloBasligi); Controls.Add(bulguTablosu); Controls.Add(serhEtiketi); Controls.Add(tamamButonu); Controls.Add(iptalButonu);
        Name = "BekciFormu";
        ((System.ComponentModel.ISupportInitialize)bulguTablosu).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
