/*
 * Edits a series of water-level points over time for each side in a modal dialog, and returns them
 * as programs when the user accepts. The constructor copies the caller's series into a dictionary
 * keyed by side label. The grid always shows the list of the side named in tarafSecimi.
 * GridiGuncelle writes that list into the grid, and GridiOku validates every row and writes the
 * grid back into the list. Switching sides, accepting, quick fill and clearing each go through one
 * or both of these methods. The yukleniyor flag keeps combo changes made by the code from
 * re-running the side-change handler.
 */
using System.ComponentModel;
using System.Globalization;

using QuadeLin.Ortak;
using QuadeLin.Garnerex.Domain;

namespace QuadeLin.Garnerex.Ui;

/// <summary>
/// Taraf başına <b>su kotu — zaman</b> serilerinin girildiği pencere.
/// </summary>
public sealed class SeviyeProgramiPenceresi : Form
{
    /// <summary>
    /// Holds exactly the two sides. Loading never adds a key, so every other lookup by tarafSecimi
    /// finds a list.
    /// </summary>
    private readonly Dictionary<string, List<SeviyeNoktasi>> tarafNoktalari = new(StringComparer.Ordinal)
    {
        [SuTarafi.Sol.Etiket()] = new(),
        [SuTarafi.Sag.Etiket()] = new()
    };

    /// <summary>
    /// True while the code itself changes the combo or rebuilds the grid; TarafDegisti returns at
    /// once while it is set.
    /// </summary>
    private bool yukleniyor;
    private IContainer? components;
    private Label? lblBaslik;
    private Label? lblAciklama;
    private FlowLayoutPanel? pnlTaraf;
    private Label? lblTaraf;
    private ComboBox? cmbTaraf;
    private DataGridView? dgv;
    private DataGridViewTextBoxColumn? zGun;
    private DataGridViewTextBoxColumn? suKot;
    private GroupBox? grpSeviye;
    private FlowLayoutPanel? pnlSeviye;
    private Label? lblSolSu;
    private TextBox? txtSolSu;
    private Label? lblSagSu;
    private TextBox? txtSagSu;
    private Label? lblZaman;
    private TextBox? txtZaman;
    private Button? btnTek;
    private Panel? pnlNot;
    private Label? lblNot;
    private FlowLayoutPanel? pnlAlt;
    private Button? btnTamam;
    private Button? btnTaze;
    private Button? btnIptal;
    /// <summary>
    /// Label of the side whose list the grid shows. GridiOku writes into this side, so it may
    /// change only after the grid has been read.
    /// </summary>
    private string tarafSecimi = SuTarafi.Sol.Etiket();

    /// <summary>Kabul edilen program; vazgeçildiyse boş liste.</summary>
    public List<SuSeviyesiProgrami> Sonuc { get; private set; } = new();

    /// <summary>
    /// <paramref name="mevcut" /> liste var olan serileri önceden yükler; <paramref name="solSu" /> /
    /// <paramref name="sagSu" /> seçili tarafa göre başlangıç su kotu kutusuna yazılır.
    /// </summary>
    public SeviyeProgramiPenceresi(
        IEnumerable<SuSeviyesiProgrami> mevcut,
        double solSu,
        double sagSu)
    {
        // Builds the controls and wires the handlers, so cmbTaraf and the text boxes exist before
        // the code below uses them.
        InitializeComponent();

        // The points are copied into new objects, so edits in the dialog leave the caller's series
        // untouched.
        foreach (var program in mevcut)
        {
            // Series for any other side are ignored.
            if (tarafNoktalari.ContainsKey(program.Taraf))
                tarafNoktalari[program.Taraf] = program.Noktalar.Select(n => new SeviyeNoktasi
                {
                    SuKotuM = n.SuKotuM,
                    ZamanGun = n.ZamanGun
                }).ToList();
        }

        // This guard keeps TarafDegisti from running while the combo is filled. Otherwise it would
        // read the still-empty grid and overwrite the loaded points with an empty list.
        yukleniyor = true;
        cmbTaraf!.Items.Add(OrtakDil.C("Taraf.SolLabel"));
        cmbTaraf.Items.Add(OrtakDil.C("Taraf.SagLabel"));
        // The dialog opens on the right side only when the left has no points and the right has
        // some.
        cmbTaraf.SelectedIndex = tarafNoktalari[SuTarafi.Sol.Etiket()].Count == 0 &&
            tarafNoktalari[SuTarafi.Sag.Etiket()].Count > 0
            ? 1
            : 0;
        yukleniyor = false;
        // Set here because the guarded selection change above did not run TarafDegisti to update
        // it.
        tarafSecimi = cmbTaraf.SelectedIndex == 1
            ? SuTarafi.Sag.Etiket()
            : SuTarafi.Sol.Etiket();

        // Only the chosen side's level goes into the first box, and a NaN level leaves it blank.
        // With solSu 12.5 and the left side chosen, the box shows 12.5 with OrtakDil.Kultur's
        // decimal separator.
        var tarafSu = tarafSecimi == SuTarafi.Sol.Etiket() ? solSu : sagSu;
        txtSolSu!.Text = double.IsNaN(tarafSu)
            ? ""
            : tarafSu.ToString("0.##", OrtakDil.Kultur);
        // The quick-fill end day defaults to 365.
        txtZaman!.Text = "365";

        GridiGuncelle();
    }

    private void GridiGuncelle()
    {
        // Rebuilding rows must not trigger side-change handling.
        yukleniyor = true;
        try
        {
            dgv!.Rows.Clear();
            foreach (var n in tarafNoktalari[tarafSecimi].OrderBy(n => n.ZamanGun))
            {
                // Cells hold text with at most two decimals. A level of 10.456 shows as 10.46 and
                // is stored as 10.46 the next time GridiOku reads the grid.
                dgv.Rows.Add(
                    n.ZamanGun.ToString("0.##", OrtakDil.Kultur),
                    n.SuKotuM.ToString("0.##", OrtakDil.Kultur));
            }
        }
        finally
        {
            yukleniyor = false;
        }
    }

    /// <summary>
    /// Returns null on success, or the message for the first bad row. When it returns a message,
    /// the side's stored list is left as it was.
    /// </summary>
    private string? GridiOku()
    {
        var liste = new List<SeviyeNoktasi>();
        foreach (DataGridViewRow satir in dgv!.Rows)
        {
            // The empty entry row at the bottom of the grid holds no data.
            if (satir.IsNewRow) continue;
            var zaman = Satir(satir.Cells[zGun!.Index].Value?.ToString());
            var su = Satir(satir.Cells[suKot!.Index].Value?.ToString());
            // A row with both cells blank is skipped. A row with one blank cell, or a negative
            // time, stops the read with its 1-based row number.
            if (double.IsNaN(zaman) && double.IsNaN(su))
                continue;
            if (double.IsNaN(zaman) || double.IsNaN(su) || zaman < 0)
                return OrtakDil.K("Hata.Garnerex.SeviyeSatirHata", satir.Index + 1);
            liste.Add(new SeviyeNoktasi { ZamanGun = zaman, SuKotuM = su });
        }

        // The list is replaced only when every row is valid, and it is kept sorted by time.
        tarafNoktalari[tarafSecimi] =
            liste.OrderBy(n => n.ZamanGun).ToList();
        return null;
    }

    private void TarafDegisti(object? sender, EventArgs e)
    {
        if (yukleniyor) return;
        // The grid still shows the old side here because tarafSecimi has not changed yet, so this
        // read saves the old side's edits before the new side is shown.
        var hata = GridiOku();
        if (hata != null)
        {
            NotuGoster(hata);
            // The combo goes back to the side whose rows are still shown, without re-entering this
            // handler.
            yukleniyor = true;
            cmbTaraf!.SelectedIndex = tarafSecimi == SuTarafi.Sag.Etiket() ? 1 : 0;
            yukleniyor = false;
            return;
        }

        tarafSecimi = cmbTaraf!.SelectedIndex == 1
            ? SuTarafi.Sag.Etiket()
            : SuTarafi.Sol.Etiket();
        GridiGuncelle();
    }

    /// <summary>
    /// Any box that does not parse, or an end day of 0 or less, shows the failure note and keeps
    /// the side's points. With boxes 10, 12 and 365, the side becomes (day 0, 10 m) and (day 365,
    /// 12 m).
    /// </summary>
    private void TekNokta(object? sender, EventArgs e)
    {
        var su = Satir(txtSolSu!.Text);
        var zaman = Satir(txtSagSu!.Text);
        var zamanMaks = Satir(txtZaman!.Text);
        if (double.IsNaN(su) || double.IsNaN(zaman) || double.IsNaN(zamanMaks) ||
            zamanMaks <= 0)
        {
            NotuGoster(OrtakDil.C("Hata.Garnerex.SeviyeBasarisiz"));
            return;
        }

        // Replaces the side with two points: day 0 at the first box's level and day zamanMaks at
        // the second's. zamanMaks must be above 0.
        tarafNoktalari[tarafSecimi] =
        [
            new SeviyeNoktasi { ZamanGun = 0, SuKotuM = su },
            new SeviyeNoktasi { ZamanGun = zamanMaks, SuKotuM = zaman }
        ];
        GridiGuncelle();
        // Clears any earlier error note.
        NotuGoster(null);
    }

    /// <summary>
    /// Empties the chosen side's list without reading the grid first, so unsaved rows of that side
    /// are dropped too. The other side keeps its points.
    /// </summary>
    private void SatirTemizle(object? sender, EventArgs e)
    {
        tarafNoktalari[tarafSecimi].Clear();
        GridiGuncelle();
    }

    private void Tamam(object? sender, EventArgs e)
    {
        // A bad row keeps the dialog open with the note shown, and Sonuc keeps its previous value.
        var hata = GridiOku();
        if (hata != null)
        {
            NotuGoster(hata);
            return;
        }

        // Sides with no points are left out.
        Sonuc = tarafNoktalari
            .Where(t => t.Value.Count > 0)
            .Select(t => new SuSeviyesiProgrami { Taraf = t.Key, Noktalar = t.Value })
            .ToList();
        // Sonuc holds the dictionary's lists as Noktalar. If only the left side has points, Sonuc
        // has a single program.
        DialogResult = DialogResult.OK;
        Close();
    }

    /// <summary>
    /// A null or empty message hides the note panel.
    /// </summary>
    private void NotuGoster(string? mesaj)
    {
        pnlNot!.Visible = !string.IsNullOrEmpty(mesaj);
        lblNot!.Text = mesaj ?? "";
    }

    /// <summary>
    /// A comma becomes a decimal point, so "12,5" reads as 12.5. Blank or unparseable text gives
    /// NaN, and so does text holding both a comma and a dot.
    /// </summary>
    private static double Satir(string? deger) =>
        double.TryParse((deger ?? "").Trim().Replace(',', '.'),
            NumberStyles.Float, CultureInfo.InvariantCulture, out var d)
            ? d
            : double.NaN;

    /// <summary>
    /// When disposing explicitly, frees the component container along with the form.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing) components?.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Creates and lays out the controls and hooks up the combo and button handlers, with layout
    /// suspended until the end. dgv is added to Controls first, so it fills whatever space the
    /// docked bars leave, and lblBaslik is added last and sits at the very top. Because pnlAlt
    /// flows right to left, btnIptal, added to it first, appears rightmost. Enter triggers Tamam,
    /// while Escape or İptal closes with Cancel and leaves Sonuc empty.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        lblBaslik = new Label();
        lblAciklama = new Label();
        pnlTaraf = new FlowLayoutPanel();
        lblTaraf = new Label();
        cmbTaraf = new ComboBox();
        dgv = new DataGridView();
        zGun = new DataGridViewTextBoxColumn();
        zGun.Name = "zGun";
        suKot = new DataGridViewTextBoxColumn();
        suKot.Name = "suKot";
        grpSeviye = new GroupBox();
        pnlSeviye = new FlowLayoutPanel();
        lblSolSu = new Label();
        txtSolSu = new TextBox();
        lblSagSu = new Label();
        txtSagSu = new TextBox();
        lblZaman = new Label();
        txtZaman = new TextBox();
        btnTek = new Button();
        pnlNot = new Panel();
        lblNot = new Label();
        pnlAlt = new FlowLayoutPanel();
        btnTamam = new Button();
        btnTaze = new Button();
        btnIptal = new Button();
        pnlTaraf.SuspendLayout();
        ((ISupportInitialize)dgv).BeginInit();
        grpSeviye.SuspendLayout();
        pnlSeviye.SuspendLayout();
        pnlNot.SuspendLayout();
        pnlAlt.SuspendLayout();
        SuspendLayout();
        lblBaslik.Dock = DockStyle.Top;
        lblBaslik.Font = new Font(Yazi.Bl, 10F);
        lblBaslik.ForeColor = Color.FromArgb(28, 86, 148);
        lblBaslik.Height = 34;
        lblBaslik.Name = "L";
        lblBaslik.Padding = new Padding(12, 8, 0, 0);
        lblBaslik.Text = "Basamakların girildiği seviye programı";
        lblAciklama.Dock = DockStyle.Top;
        lblAciklama.ForeColor = Color.FromArgb(118, 126, 136);
        lblAciklama.Height = 62;
        lblAciklama.Name = "l";
        lblAciklama.Padding = new Padding(12, 2, 12, 0);
        lblAciklama.Text =
            "Bir tarafa eklenen her 0 - 30 - 60 ... aralığı bir enterpolasyon kutucuğu kabul edilir." +
            "0. gün noktası mevcut su kotu yığınının üst satırıdır; sağ boş yazılırsa Zaman'daki değere yazılır." +
            "(20 Aralık yıl ve ay kısmı Zaman değerinden otomatik türetilir.)";
        pnlTaraf.Controls.Add(lblTaraf);
        pnlTaraf.Controls.Add(cmbTaraf);
        pnlTaraf.Dock = DockStyle.Top;
        pnlTaraf.Height = 34;
        pnlTaraf.Name = "Q";
        pnlTaraf.Padding = new Padding(8, 4, 8, 0);
        lblTaraf.AutoSize = true;
        lblTaraf.Margin = new Padding(4, 6, 6, 0);
        lblTaraf.Name = "lblTaraf";
        lblTaraf.Text = "Taraf:";
        cmbTaraf.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbTaraf.Name = "cmbTaraf";
        cmbTaraf.Width = 220;
        cmbTaraf.SelectedIndexChanged += TarafDegisti;
        dgv.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        dgv.BackgroundColor = Color.White;
        dgv.ColumnHeadersDefaultCellStyle.Font = new Font(Yazi.Bl, 9F);
        dgv.ColumnHeadersHeightSizeMode =
            DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        dgv.Columns.AddRange(zGun, suKot);
        dgv.Dock = DockStyle.Fill;
        dgv.EnableHeadersVisualStyles = false;
        dgv.Name = "dgv";
        dgv.RowHeadersVisible = false;
        zGun.HeaderText = "Zaman (gün)";
        suKot.HeaderText = "Su kotu (m)";
        grpSeviye.Controls.Add(pnlSeviye);
        grpSeviye.Dock = DockStyle.Bottom;
        grpSeviye.Height = 64;
        grpSeviye.Name = "f";
        grpSeviye.Padding = new Padding(8, 4, 8, 4);
        grpSeviye.Text = "Basamaklı Seviye";
        pnlSeviye.Controls.Add(lblSolSu);
        pnlSeviye.Controls.Add(txtSolSu);
        pnlSeviye.Controls.Add(lblSagSu);
        pnlSeviye.Controls.Add(txtSagSu);
        pnlSeviye.Controls.Add(lblZaman);
        pnlSeviye.Controls.Add(txtZaman);
        pnlSeviye.Controls.Add(btnTek);
        pnlSeviye.Dock = DockStyle.Fill;
        pnlSeviye.Name = "R";
        pnlSeviye.WrapContents = false;
        lblSolSu.AutoSize = true;
        lblSolSu.Margin = new Padding(6, 5, 4, 0);
        lblSolSu.Text = "St (m)";
        txtSolSu.Width = 60;
        lblSagSu.AutoSize = true;
        lblSagSu.Margin = new Padding(6, 5, 4, 0);
        lblSagSu.Text = "Begin Z:";
        txtSagSu.Width = 60;
        lblZaman.AutoSize = true;
        lblZaman.Margin = new Padding(6, 5, 4, 0);
        lblZaman.Text = "End Z:";
        txtZaman.Width = 60;
        btnTek.Height = 26;
        btnTek.Margin = new Padding(10, 0, 0, 0);
        btnTek.Name = "btnTek";
        btnTek.Text = "Seviyeyi Üret";
        btnTek.Width = 110;
        btnTek.Click += TekNokta;
        pnlNot.BackColor = Color.FromArgb(255, 244, 204);
        pnlNot.Controls.Add(lblNot);
        pnlNot.Dock = DockStyle.Bottom;
        pnlNot.Height = 40;
        pnlNot.Name = "pnlNot";
        pnlNot.Padding = new Padding(10, 4, 10, 4);
        pnlNot.Visible = false;
        lblNot.Dock = DockStyle.Fill;
        lblNot.ForeColor = Color.FromArgb(120, 75, 0);
        lblNot.Name = "lblNot";
        pnlAlt.Controls.Add(btnIptal);
        pnlAlt.Controls.Add(btnTamam);
        pnlAlt.Controls.Add(btnTaze);
        pnlAlt.Dock = DockStyle.Bottom;
        pnlAlt.FlowDirection = FlowDirection.RightToLeft;
        pnlAlt.Height = 44;
        pnlAlt.Name = "alt";
        pnlAlt.Padding = new Padding(8, 8, 8, 0);
        btnIptal.DialogResult = DialogResult.Cancel;
        btnIptal.Name = "btnIptal";
        btnIptal.Size = new Size(90, 28);
        btnIptal.Text = "İptal";
        btnTamam.BackColor = Color.FromArgb(39, 120, 181);
        btnTamam.FlatAppearance.BorderSize = 0;
        btnTamam.FlatStyle = FlatStyle.Flat;
        btnTamam.Font = new Font(Yazi.Bl, 9F);
        btnTamam.ForeColor = Color.White;
        btnTamam.Name = "btnTamam";
        btnTamam.Size = new Size(120, 28);
        btnTamam.Text = "Seç";
        btnTamam.UseVisualStyleBackColor = false;
        btnTamam.Click += Tamam;
        btnTaze.Name = "btnTaze";
        btnTaze.Size = new Size(170, 28);
        btnTaze.Text = "Seviyeyi sıfırla (iki nokta)";
        btnTaze.Click += SatirTemizle;
        AcceptButton = btnTamam;
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.FromArgb(247, 248, 250);
        CancelButton = btnIptal;
        ClientSize = new Size(620, 520);
        Controls.Add(dgv);
        Controls.Add(grpSeviye);
        Controls.Add(pnlNot);
        Controls.Add(pnlAlt);
        Controls.Add(pnlTaraf);
        Controls.Add(lblAciklama);
        Controls.Add(lblBaslik);
        Font = new Font(Yazi.Ana, 9F);
        MaximizeBox = false;
        MinimizeBox = false;
        MinimumSize = new Size(560, 460);
        Name = "SeviyeProgramiPenceresi";
        ShowIcon = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "Seviye Programı";
        pnlTaraf.ResumeLayout(false);
        pnlTaraf.PerformLayout();
        ((ISupportInitialize)dgv).EndInit();
        pnlSeviye.ResumeLayout(false);
        pnlSeviye.PerformLayout();
        grpSeviye.ResumeLayout(false);
        pnlNot.ResumeLayout(false);
        pnlAlt.ResumeLayout(false);
        ResumeLayout(false);
    }
}
