/*
 * Shows a read-only dialog that summarises an imported KazikDisVeri together with free-text notes.
 * The static Kalemler turns the data into (item, value text, present) tuples and touches no
 * control, so it can be tested without a form. The constructor adds one grid row per tuple,
 * coloured by the present flag, then joins the notes into the bottom text box. InitializeComponent
 * must run before any of this, because it creates the controls the constructor fills.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using QuadeLin.Ortak;
using KazikTemelleri.Kopru;

namespace KazikTemelleri.Ui;

public class AktarilanVerilerPenceresi : Form
{
    private DataGridView dgvKalemler = null!;
    private DataGridViewTextBoxColumn colKalem = null!;
    private DataGridViewTextBoxColumn colDeger = null!;
    private DataGridViewTextBoxColumn colDurum = null!;
    private TextBox txtNotlar = null!;
    private Panel alt = null!;
    private Button btnTamam = null!;

    /// <summary>
    /// Row backgrounds for present and missing items. They are also used as selection colours, so a
    /// selected row still shows its state.
    /// </summary>
    private static readonly Color BilgiDolu = Color.FromArgb(222, 242, 228);
    private static readonly Color BilgiBos = Color.FromArgb(250, 220, 220);

    public AktarilanVerilerPenceresi(KazikDisVeri v, IEnumerable<string> notlar)
    {
        InitializeComponent();

        foreach (var (kalem, deger, dolu) in Kalemler(v))
        {
            // Rows.Add returns the new row's index, which the following lines use to style that
            // row. The status text is chosen by the present flag.
            int n = dgvKalemler.Rows.Add(OrtakDil.Metin(kalem), deger, OrtakDil.Metin(dolu ? KazikI18n.Kazik.BE() : KazikI18n.Kazik.Bd()));
            dgvKalemler.Rows[n].DefaultCellStyle.BackColor = dolu ? BilgiDolu : BilgiBos;
            dgvKalemler.Rows[n].DefaultCellStyle.SelectionBackColor = dolu ? BilgiDolu : BilgiBos;
            dgvKalemler.Rows[n].DefaultCellStyle.SelectionForeColor = Color.Black;
            // Cells[2] is colDurum, the third column in the AddRange order.
            dgvKalemler.Rows[n].Cells[2].Style.Font = new Font(dgvKalemler.Font, FontStyle.Bold);
        }

        // Notes are joined with the localized separator. An empty sequence yields an empty text
        // box.
        txtNotlar.Text = string.Join(KazikI18n.Kazik.d(), notlar);
    }

    /// <summary>Test edilebilir saf dönüşüm: girdi -> (kalem adı, değer metni, değer mevcut mu).</summary>
    internal static List<(string Kalem, string Deger, bool Dolu)> Kalemler(KazikDisVeri v)
    {
        var satirlar = new List<(string, string, bool)>();
        // Numbers are formatted with the user's current culture, so decimal separators follow
        // their locale.
        var ci = CultureInfo.CurrentCulture;

        // --- Tabakalar (zemin verisi) ---
        bool tabakaVar = v.Tabakalar.Count > 0;
        // Min and Max are evaluated only when at least one layer exists, since on an empty list
        // they throw InvalidOperationException.
        Ekle(KazikI18n.Kazik.Be(), tabakaVar,
            tabakaVar
                ? $"{v.Tabakalar.Count}{KazikI18n.Kazik.BF()}{v.Tabakalar.Min(t => t.UstDerinlikM).ToString(KazikI18n.Kazik.ai(), ci)}{KazikI18n.Kazik.Bf()}{v.Tabakalar.Max(t => t.AltDerinlikM).ToString(KazikI18n.Kazik.ai(), ci)}{KazikI18n.Kazik.aD()}"
                : string.Empty);

        // The water row is added directly, bypassing Ekle, so it is always marked present. Only
        // its text depends on SuVar.
        satirlar.Add((KazikI18n.Kazik.BG(),
            v.SuVar ? KazikI18n.Kazik.BH() + v.SuDerinligiM.ToString(KazikI18n.Kazik.ai(), ci) + KazikI18n.Kazik.aD() : KazikI18n.Kazik.Bg(),
            true));

        // The value text is always built, but Ekle replaces it with a placeholder when the
        // condition fails, e.g. Sds 0.8 with Mw 0.
        Ekle(KazikI18n.Kazik.Bh(), v.Sds > 0 && v.Mw > 0,
            KazikI18n.Kazik.BI() + v.Sds.ToString(KazikI18n.Kazik.Bi(), ci) + KazikI18n.Kazik.BJ() + v.Mw.ToString(KazikI18n.Kazik.ai(), ci));

        Ekle(KazikI18n.Kazik.Bj(), !string.IsNullOrWhiteSpace(v.YerelZeminSinifi), v.YerelZeminSinifi);
        Ekle(KazikI18n.Kazik.BK(), !string.IsNullOrWhiteSpace(v.Dts), v.Dts);

        // --- Temel / yapı ---
        Ekle(KazikI18n.Kazik.Bk(), v.Bys >= 1 && v.Bys <= 8 || v.BinaYuksekligiM > 0,
            v.BinaYuksekligiM > 0 ? KazikI18n.Kazik.Bl() + v.BinaYuksekligiM.ToString(KazikI18n.Kazik.BM(), ci) + KazikI18n.Kazik.aD() : KazikI18n.Kazik.BL() + v.Bys);

        // This item counts as present with a polygon of three or more vertices or a positive
        // diameter. The diameter takes priority in the text, so diameter 12 with 5 vertices shows
        // the diameter.
        Ekle(KazikI18n.Kazik.Bm(), v.TemelPoligonu.Count >= 3 || v.DaireselTemelCapM > 0,
            v.DaireselTemelCapM > 0
                ? KazikI18n.Kazik.Bn() + v.DaireselTemelCapM.ToString(KazikI18n.Kazik.ai(), ci) + KazikI18n.Kazik.aD()
                : v.TemelPoligonu.Count + KazikI18n.Kazik.BN());

        Ekle(KazikI18n.Kazik.BO(), v.TemelBM > 0 && v.TemelLM > 0,
            v.TemelBM.ToString(KazikI18n.Kazik.ai(), ci) + KazikI18n.Kazik.ap() + v.TemelLM.ToString(KazikI18n.Kazik.ai(), ci) + KazikI18n.Kazik.aD());

        Ekle(KazikI18n.Kazik.Bo(), v.TemelDerinligiM > 0, v.TemelDerinligiM.ToString(KazikI18n.Kazik.ai(), ci) + KazikI18n.Kazik.aD());

        Ekle(KazikI18n.Kazik.BP(), v.TabanBasinciKpa > 0, v.TabanBasinciKpa.ToString(KazikI18n.Kazik.BM(), ci) + KazikI18n.Kazik.Bp());

        Ekle(KazikI18n.Kazik.BQ(), v.YapiAgirligiKn > 0, v.YapiAgirligiKn.ToString(KazikI18n.Kazik.Bq(), ci) + KazikI18n.Kazik.BR());

        // --- Analizler ---
        Ekle(KazikI18n.Kazik.Br(), v.SivilasmaNoktalari.Count > 0,
            $"{v.SivilasmaNoktalari.Count}{KazikI18n.Kazik.BS()}");

        Ekle(KazikI18n.Kazik.Bs(), v.KonsolidasyonOturmaCm > 0, v.KonsolidasyonOturmaCm.ToString(KazikI18n.Kazik.ai(), ci) + KazikI18n.Kazik.BT());
        Ekle(KazikI18n.Kazik.Bt(), v.AniOturmaCm > 0, v.AniOturmaCm.ToString(KazikI18n.Kazik.ai(), ci) + KazikI18n.Kazik.BT());
        Ekle(KazikI18n.Kazik.BU(), v.AniOturmaEsKpa > 0 && v.AniOturmaPoisson > 0,
            KazikI18n.Kazik.Bu() + v.AniOturmaEsKpa.ToString(KazikI18n.Kazik.Bq(), ci) + KazikI18n.Kazik.BV() + v.AniOturmaPoisson.ToString(KazikI18n.Kazik.ai(), ci));
        Ekle(KazikI18n.Kazik.Bv(), v.YataklanmaKnM3 > 0, v.YataklanmaKnM3.ToString(KazikI18n.Kazik.Bq(), ci) + KazikI18n.Kazik.BW());

        Ekle(KazikI18n.Kazik.Bw(), v.KolonYukleri.Count > 0, $"{v.KolonYukleri.Count}{KazikI18n.Kazik.BX()}");
        Ekle(KazikI18n.Kazik.Bx(), v.ZarfKayitlari.Count > 0, $"{v.ZarfKayitlari.Count}{KazikI18n.Kazik.BY()}");
        // Presence checks six fields, while the value text joins only Il, Ilce, Ada and Parsel.
        bool projeVar = new[] { v.Il, v.Ilce, v.Pafta, v.Ada, v.Parsel, v.Muellif }.Any(s => !string.IsNullOrWhiteSpace(s));
        Ekle(KazikI18n.Kazik.By(), projeVar,
            string.Join(KazikI18n.Kazik.BZ(), new[] { v.Il, v.Ilce, v.Ada, v.Parsel }.Where(s => !string.IsNullOrWhiteSpace(s))));

        return satirlar;

        // Local helper that captures satirlar. When dolu is false, the localized placeholder
        // replaces the value.
        void Ekle(string kalem, bool dolu, string deger) => satirlar.Add((kalem, dolu ? deger : KazikI18n.Kazik.bF(), dolu));
    }

    #region Tasarım kodu

    /// <summary>
    /// Controls are added grid, notes, panel. Because later-added docked controls are laid out
    /// first, the panel sits at the very bottom, the notes above it, and the grid fills the rest.
    /// </summary>
    private void InitializeComponent()
    {
        dgvKalemler = new DataGridView();
        colKalem = new DataGridViewTextBoxColumn();
        colDeger = new DataGridViewTextBoxColumn();
        colDurum = new DataGridViewTextBoxColumn();
        txtNotlar = new TextBox();
        alt = new Panel();
        btnTamam = new Button();
        ((System.ComponentModel.ISupportInitialize)dgvKalemler).BeginInit();
        alt.SuspendLayout();
        SuspendLayout();

        dgvKalemler.AllowUserToAddRows = false;
        dgvKalemler.AllowUserToDeleteRows = false;
        dgvKalemler.AllowUserToResizeRows = false;
        dgvKalemler.BackgroundColor = Color.White;
        dgvKalemler.BorderStyle = BorderStyle.None;
        dgvKalemler.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        dgvKalemler.Columns.AddRange(new DataGridViewColumn[] { colKalem, colDeger, colDurum });
        dgvKalemler.Dock = DockStyle.Fill;
        dgvKalemler.Location = new Point(0, 0);
        dgvKalemler.MultiSelect = false;
        dgvKalemler.Name = KazikI18n.Kazik.Bz();
        dgvKalemler.ReadOnly = true;
        dgvKalemler.RowHeadersVisible = false;
        dgvKalemler.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        dgvKalemler.Size = new Size(720, 360);
        dgvKalemler.TabIndex = 0;
        colKalem.HeaderText = KazikI18n.Kazik.bA();
        colKalem.Name = KazikI18n.Kazik.ba();
        colKalem.ReadOnly = true;
        colKalem.Width = 250;
        colDeger.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        colDeger.HeaderText = KazikI18n.Kazik.bB();
        colDeger.Name = KazikI18n.Kazik.bb();
        colDeger.ReadOnly = true;
        colDurum.HeaderText = KazikI18n.Kazik.bC();
        colDurum.Name = KazikI18n.Kazik.bc();
        colDurum.ReadOnly = true;
        colDurum.Width = 120;

        txtNotlar.BackColor = Color.FromArgb(247, 248, 250);
        txtNotlar.Dock = DockStyle.Bottom;
        txtNotlar.Location = new Point(0, 360);
        txtNotlar.Multiline = true;
        txtNotlar.Name = KazikI18n.Kazik.bD();
        txtNotlar.ReadOnly = true;
        txtNotlar.ScrollBars = ScrollBars.Vertical;
        txtNotlar.Size = new Size(720, 110);
        txtNotlar.TabIndex = 1;

        alt.Controls.Add(btnTamam);
        alt.Dock = DockStyle.Bottom;
        alt.Location = new Point(0, 470);
        alt.Name = KazikI18n.Kazik.bd();
        alt.Size = new Size(720, 44);
        alt.TabIndex = 2;
        btnTamam.DialogResult = DialogResult.OK;
        btnTamam.Dock = DockStyle.Right;
        btnTamam.Location = new Point(600, 0);
        btnTamam.Name = KazikI18n.Kazik.BA();
        btnTamam.Size = new Size(120, 44);
        btnTamam.TabIndex = 0;
        btnTamam.Text = KazikI18n.Kazik.O();
        btnTamam.UseVisualStyleBackColor = true;

        AcceptButton = btnTamam;
        ClientSize = new Size(720, 514);
        Controls.Add(dgvKalemler);
        Controls.Add(txtNotlar);
        Controls.Add(alt);
        MinimizeBox = false;
        Name = KazikI18n.Kazik.bE();
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = KazikI18n.Kazik.be();
        ((System.ComponentModel.ISupportInitialize)dgvKalemler).EndInit();
        alt.ResumeLayout(false);
        ResumeLayout(false);
    }

    #endregion
}
