/*
 * Lets the user edit the device records of the library passed in, one record at a time, in a name
 * box and a ten-row grid whose second and third columns map to the record's Masw and Kirilma
 * settings. The index seciliIndeks links the list box, the grid and the library's record list.
 * Before any switch, add or copy, AlanlariKaydet writes the editor back into the current record.
 * VeriTablolari then rebuilds the list and AlanlariGoster refills the editor. Records are changed
 * in place in the library's list, and only Kaydet writes them out.
 */
using System.Drawing;
using System.Windows.Forms;
using Dialogs;
using QuadeLin.Ortak;
using VeriRaporu.Model;

namespace VeriRaporu.Ui;

/// <summary>
/// Kullanıcının kendi cihazlarını ekleyip düzenlediği jeofizik cihaz kütüphanesi penceresi.
/// Her cihaz için MASW ve sismik kırılma ölçüm ayarları burada tutulur.
/// </summary>
public sealed class JeofizikCihazPenceresi : Form
{
    /// <summary>
    /// Each label's position is the row number that OlcumAlaniAl and OlcumAlaniAyarla switch on (0
    /// to 9), so the order here must match those switches.
    /// </summary>
    private static readonly string[] satirEtiketleri =
    {
        Localization.UiText.Dc(),
        Localization.UiText.DD(),
        Localization.UiText.Dd(),
        Localization.UiText.DE(),
        Localization.UiText.De(),
        Localization.UiText.DF(),
        Localization.UiText.Df(),
        Localization.UiText.DG(),
        Localization.UiText.Dg(),
        Localization.UiText.DH(),
    };

    private readonly JeofizikCihazKutuphanesi cihazKutuphanesi;
    /// <summary>
    /// -1 means no record is selected, and Mevcut then returns null.
    /// </summary>
    private int seciliIndeks = -1;
    /// <summary>
    /// Set while the list box is rebuilt, so the SelectedIndexChanged events raised by Items.Clear
    /// and SelectedIndex do not reach Secildi and save the editor into the wrong record.
    /// </summary>
    private bool listeGuncelleniyor;

    private Label baslikEtiketi;
    private Label listeEtiketi;
    private ListBox cihazListesi;
    private Button ekleButonu;
    private Button kopyalaButonu;
    private Button silButonu;
    private Label adEtiketi;
    private TextBox adAlani;
    private DataGridView veriTablosu;
    private DataGridViewTextBoxColumn etiketSutunu;
    private DataGridViewTextBoxColumn maswSutunu;
    private DataGridViewTextBoxColumn kirilmaSutunu;
    private Button secKapatButonu;
    private Button tamamButonu;
    private Button iptalButonu;

    /// <summary>Seçilerek kapanınca seçilen cihaz (düzenleme akışı için).</summary>
    public JeofizikCihazKaydi? Secilen { get; private set; }

    public JeofizikCihazPenceresi(JeofizikCihazKutuphanesi kutuphane, string? seciliKimlik)
    {
        InitializeComponent();
        // Keeps the grid to the three columns built in InitializeComponent.
        veriTablosu.AutoGenerateColumns = false;
        cihazKutuphanesi = kutuphane;
        int ilk = cihazKutuphanesi.Kayitlar.FindIndex(k => k.Kimlik == seciliKimlik);
        // FindIndex gives -1 for an unknown or null id, so selection falls back to the first
        // record, or to -1 if the list is empty. For example, three records and an unknown id give
        // index 0.
        seciliIndeks = ilk >= 0 ? ilk : cihazKutuphanesi.Kayitlar.Count > 0 ? 0 : -1;
    }

    private void Yuklendi(object? sender, EventArgs e)
    {
        // The grid rows are built once on Load, one row per label, and later calls only rewrite
        // their value cells.
        veriTablosu.Rows.Clear();
        foreach (string etiket in satirEtiketleri)
        {
            int idx = veriTablosu.Rows.Add();
            veriTablosu.Rows[idx].Cells[etiketSutunu.Index].Value = OrtakDil.Metin(etiket);
        }

        VeriTablolari();
        AlanlariGoster();
        FormDecorator.um(this);
    }

    /// <summary>
    /// Rows outside 0 to 8 all fall to ArastirmaDerinligi through the default arm, and
    /// OlcumAlaniAyarla uses the same mapping.
    /// </summary>
    private static string OlcumAlaniAl(JeofizikOlcumAyari ayar, int satir) => satir switch
    {
        0 => ayar.Kayitci,
        1 => ayar.Jeofon,
        2 => ayar.EnerjiKaynagi,
        3 => ayar.Kablo,
        4 => ayar.SerimBoyu,
        5 => ayar.JeofonArasi,
        6 => ayar.Stack,
        7 => ayar.Vurus,
        8 => ayar.Offset,
        _ => ayar.ArastirmaDerinligi,
    };

    private static void OlcumAlaniAyarla(JeofizikOlcumAyari ayar, int satir, string deger)
    {
        switch (satir)
        {
            case 0: ayar.Kayitci = deger; break;
            case 1: ayar.Jeofon = deger; break;
            case 2: ayar.EnerjiKaynagi = deger; break;
            case 3: ayar.Kablo = deger; break;
            case 4: ayar.SerimBoyu = deger; break;
            case 5: ayar.JeofonArasi = deger; break;
            case 6: ayar.Stack = deger; break;
            case 7: ayar.Vurus = deger; break;
            case 8: ayar.Offset = deger; break;
            default: ayar.ArastirmaDerinligi = deger; break;
        }
    }

    private void VeriTablolari()
    {
        listeGuncelleniyor = true;
        try
        {
            cihazListesi.Items.Clear();
            foreach (JeofizikCihazKaydi kayit in cihazKutuphanesi.Kayitlar)
                cihazListesi.Items.Add(kayit.Ad.Length > 0 ? kayit.Ad : OrtakDil.Metin(Localization.UiText.cm()));

            // An index outside the rebuilt items clears the selection instead of throwing.
            cihazListesi.SelectedIndex = seciliIndeks >= 0 && seciliIndeks < cihazListesi.Items.Count ? seciliIndeks : -1;
        }
        finally
        {
            listeGuncelleniyor = false;
        }
    }

    private JeofizikCihazKaydi? Mevcut => seciliIndeks >= 0 && seciliIndeks < cihazKutuphanesi.Kayitlar.Count ? cihazKutuphanesi.Kayitlar[seciliIndeks] : null;

    private void AlanlariGoster()
    {
        JeofizikCihazKaydi? mevcut = Mevcut;
        // With no current record, editing and the record-specific buttons are disabled, and the
        // cells are filled with the be() text.
        adAlani.Enabled = kopyalaButonu.Enabled = veriTablosu.Enabled = mevcut != null;
        secKapatButonu.Enabled = silButonu.Enabled = mevcut != null;
        adAlani.Text = mevcut?.Ad ?? Localization.UiText.be();
        for (int satir = 0; satir < veriTablosu.Rows.Count && satir < satirEtiketleri.Length; satir++)
        {
            veriTablosu.Rows[satir].Cells[maswSutunu.Index].Value = mevcut == null ? Localization.UiText.be() : OlcumAlaniAl(mevcut.Masw, satir);
            veriTablosu.Rows[satir].Cells[kirilmaSutunu.Index].Value = mevcut == null ? Localization.UiText.be() : OlcumAlaniAl(mevcut.Kirilma, satir);
        }
    }

    private void AlanlariKaydet()
    {
        JeofizikCihazKaydi? mevcut = Mevcut;
        if (mevcut == null)
            return;
        // Commits a cell that is still being edited, so its typed text is in Cell.Value before it
        // is read below.
        veriTablosu.EndEdit();
        mevcut.Ad = adAlani.Text.Trim();
        for (int satir = 0; satir < veriTablosu.Rows.Count && satir < satirEtiketleri.Length; satir++)
        {
            // GridYardim.Metin turns each cell value into the string stored in the record.
            OlcumAlaniAyarla(mevcut.Masw, satir, global::VeriRaporu.Ui.GridYardim.Metin(veriTablosu.Rows[satir].Cells[maswSutunu.Index].Value));
            OlcumAlaniAyarla(mevcut.Kirilma, satir, global::VeriRaporu.Ui.GridYardim.Metin(veriTablosu.Rows[satir].Cells[kirilmaSutunu.Index].Value));
        }
    }

    private void Secildi(object? sender, EventArgs e)
    {
        // Skips programmatic changes and reselecting the same item. AlanlariKaydet must run before
        // seciliIndeks moves so the old record gets the edits.
        if (listeGuncelleniyor || cihazListesi.SelectedIndex == seciliIndeks)
            return;
        AlanlariKaydet();
        seciliIndeks = cihazListesi.SelectedIndex;
        VeriTablolari();
        AlanlariGoster();
    }

    private void Ekle(JeofizikCihazKaydi kayit)
    {
        AlanlariKaydet();
        cihazKutuphanesi.Kayitlar.Add(kayit);
        // The appended record is always last, so it becomes the selection.
        seciliIndeks = cihazKutuphanesi.Kayitlar.Count - 1;
        VeriTablolari();
        AlanlariGoster();
        adAlani.Focus();
    }

    private void EkleTiklandi(object? sender, EventArgs e) => Ekle(new JeofizikCihazKaydi { Ad = OrtakDil.Metin(Localization.UiText.cN()) });

    private void KopyalaTiklandi(object? sender, EventArgs e)
    {
        // Saves the editor first so the copy includes edits not yet written to the record.
        AlanlariKaydet();
        JeofizikCihazKaydi? mevcut = Mevcut;
        if (mevcut == null)
            return;
        JeofizikCihazKaydi kopya = mevcut.Kopya();
        // The copy gets a fresh Guid so it does not share its Kimlik with the original.
        kopya.Kimlik = Guid.NewGuid().ToString(Localization.UiText.cn());
        kopya.Ad = mevcut.Ad + Localization.UiText.bE() + OrtakDil.Metin(Localization.UiText.cO());
        Ekle(kopya);
    }

    private void SilTiklandi(object? sender, EventArgs e)
    {
        JeofizikCihazKaydi? mevcut = Mevcut;
        if (mevcut == null)
            return;
        if (MessageHelper.ShowMessage(this, OrtakDil.K(Localization.UiText.co(), mevcut.Ad), Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            return;
        cihazKutuphanesi.Kayitlar.RemoveAt(seciliIndeks);
        // Keeps the same position, clamped to the new last index. For example, removing index 2 of
        // 3 gives min(2, 1) = 1, and removing the only record gives -1.
        seciliIndeks = Math.Min(seciliIndeks, cihazKutuphanesi.Kayitlar.Count - 1);
        VeriTablolari();
        AlanlariGoster();
    }

    /// <summary>
    /// On any exception, Kaydet shows the message and returns false, so the callers leave the
    /// dialog open.
    /// </summary>
    private bool Kaydet()
    {
        AlanlariKaydet();
        try
        {
            cihazKutuphanesi.Kaydet(null);
            return true;
        }
        catch (Exception ex)
        {
            MessageHelper.ShowMessage(this, OrtakDil.Metin(Localization.UiText.cP()) + Localization.UiText.BW() + ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }
    }

    private void TamamTiklandi(object? sender, EventArgs e)
    {
        if (!Kaydet())
            return;
        DialogResult = DialogResult.OK;
        Close();
    }

    private void SecTiklandi(object? sender, EventArgs e)
    {
        if (!Kaydet())
            return;
        // Secilen is set only on this path, and Tamam closes with it left unset.
        Secilen = Mevcut;
        DialogResult = DialogResult.OK;
        Close();
    }

    /// <summary>
    /// iptalButonu is also the CancelButton, so Escape and Cancel close the form without calling
    /// Kaydet.
    /// </summary>
    private void InitializeComponent()
    {
        baslikEtiketi = new Label();
        listeEtiketi = new Label();
        cihazListesi = new ListBox();
        ekleButonu = new Button();
        kopyalaButonu = new Button();
        silButonu = new Button();
        adEtiketi = new Label();
        adAlani = new TextBox();
        veriTablosu = new DataGridView();
        etiketSutunu = new DataGridViewTextBoxColumn();
        maswSutunu = new DataGridViewTextBoxColumn();
        kirilmaSutunu = new DataGridViewTextBoxColumn();
        secKapatButonu = new Button();
        tamamButonu = new Button();
        iptalButonu = new Button();
        ((System.ComponentModel.ISupportInitialize)veriTablosu).BeginInit();
        SuspendLayout();

        baslikEtiketi.Location = new Point(12, 9);
        baslikEtiketi.Size = new Size(956, 36);
        baslikEtiketi.Name = Localization.UiText.CF();
        baslikEtiketi.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        baslikEtiketi.ForeColor = Color.FromArgb(31, 55, 79);
        baslikEtiketi.Text = Localization.UiText.cp();

        listeEtiketi.Location = new Point(12, 52);
        listeEtiketi.Size = new Size(250, 20);
        listeEtiketi.Name = Localization.UiText.cQ();
        listeEtiketi.Text = Localization.UiText.cq();
        listeEtiketi.Font = new Font(Localization.UiText.aR(), 9f, FontStyle.Bold);

        cihazListesi.Location = new Point(12, 76);
        cihazListesi.Size = new Size(250, 394);
        cihazListesi.Name = Localization.UiText.cR();
        cihazListesi.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
        cihazListesi.IntegralHeight = false;
        cihazListesi.TabIndex = 0;
        cihazListesi.SelectedIndexChanged += Secildi;

        ekleButonu.Location = new Point(12, 478);
        ekleButonu.Size = new Size(80, 30);
        ekleButonu.Name = Localization.UiText.cr();
        ekleButonu.Text = Localization.UiText.cS();
        ekleButonu.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        ekleButonu.TabIndex = 1;
        ekleButonu.Click += EkleTiklandi;

        kopyalaButonu.Location = new Point(97, 478);
        kopyalaButonu.Size = new Size(80, 30);
        kopyalaButonu.Name = Localization.UiText.cs();
        kopyalaButonu.Text = Localization.UiText.cT();
        kopyalaButonu.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        kopyalaButonu.TabIndex = 2;
        kopyalaButonu.Click += KopyalaTiklandi;

        silButonu.Location = new Point(182, 478);
        silButonu.Size = new Size(80, 30);
        silButonu.Name = Localization.UiText.ct();
        silButonu.Text = Localization.UiText.cU();
        silButonu.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        silButonu.TabIndex = 3;
        silButonu.Click += SilTiklandi;

        adEtiketi.Location = new Point(278, 55);
        adEtiketi.Size = new Size(90, 20);
        adEtiketi.Name = Localization.UiText.cu();
        adEtiketi.Text = Localization.UiText.cV();

        adAlani.Location = new Point(372, 52);
        adAlani.Size = new Size(596, 27);
        adAlani.Name = Localization.UiText.cv();
        adAlani.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        adAlani.TabIndex = 4;

        etiketSutunu.Name = Localization.UiText.cW();
        etiketSutunu.HeaderText = Localization.UiText.cw();
        etiketSutunu.FillWeight = 45f;
        etiketSutunu.ReadOnly = true;
        etiketSutunu.SortMode = DataGridViewColumnSortMode.NotSortable;
        etiketSutunu.DefaultCellStyle.BackColor = Color.FromArgb(232, 238, 244);

        maswSutunu.Name = Localization.UiText.cX();
        maswSutunu.HeaderText = Localization.UiText.cx();
        maswSutunu.FillWeight = 100f;
        maswSutunu.SortMode = DataGridViewColumnSortMode.NotSortable;

        kirilmaSutunu.Name = Localization.UiText.cY();
        kirilmaSutunu.HeaderText = Localization.UiText.cy();
        kirilmaSutunu.FillWeight = 100f;
        kirilmaSutunu.SortMode = DataGridViewColumnSortMode.NotSortable;

        veriTablosu.Location = new Point(278, 88);
        veriTablosu.Size = new Size(690, 420);
        veriTablosu.Name = Localization.UiText.cZ();
        veriTablosu.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        veriTablosu.AllowUserToAddRows = false;
        veriTablosu.AllowUserToDeleteRows = false;
        veriTablosu.AllowUserToResizeRows = false;
        veriTablosu.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        veriTablosu.BackgroundColor = Color.FromArgb(246, 248, 250);
        veriTablosu.BorderStyle = BorderStyle.None;
        veriTablosu.ColumnHeadersHeight = 34;
        veriTablosu.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        veriTablosu.EnableHeadersVisualStyles = false;
        veriTablosu.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(31, 55, 79);
        veriTablosu.ColumnHeadersDefaultCellStyle.ForeColor = Color.White;
        veriTablosu.ColumnHeadersDefaultCellStyle.Font = new Font(Localization.UiText.aR(), 9f, FontStyle.Bold);
        veriTablosu.DefaultCellStyle.SelectionBackColor = Color.FromArgb(52, 152, 219);
        veriTablosu.DefaultCellStyle.SelectionForeColor = Color.White;
        veriTablosu.RowHeadersVisible = false;
        veriTablosu.RowTemplate.Height = 29;
        veriTablosu.SelectionMode = DataGridViewSelectionMode.CellSelect;
        veriTablosu.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
        veriTablosu.TabIndex = 5;
        veriTablosu.Columns.AddRange(new DataGridViewColumn[] { etiketSutunu, maswSutunu, kirilmaSutunu });

        secKapatButonu.Location = new Point(278, 520);
        secKapatButonu.Size = new Size(250, 32);
        secKapatButonu.Name = Localization.UiText.cz();
        secKapatButonu.Text = Localization.UiText.DA();
        secKapatButonu.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        secKapatButonu.FlatStyle = FlatStyle.Flat;
        secKapatButonu.BackColor = Color.FromArgb(39, 120, 181);
        secKapatButonu.ForeColor = Color.White;
        secKapatButonu.TabIndex = 6;
        secKapatButonu.Click += SecTiklandi;

        tamamButonu.Location = new Point(762, 520);
        tamamButonu.Size = new Size(100, 32);
        tamamButonu.Name = Localization.UiText.Da();
        tamamButonu.Text = Localization.UiText.DB();
        tamamButonu.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        tamamButonu.FlatStyle = FlatStyle.Flat;
        tamamButonu.BackColor = Color.FromArgb(39, 120, 181);
        tamamButonu.ForeColor = Color.White;
        tamamButonu.TabIndex = 7;
        tamamButonu.Click += TamamTiklandi;

        iptalButonu.Location = new Point(868, 520);
        iptalButonu.Size = new Size(100, 32);
        iptalButonu.Name = Localization.UiText.BP();
        iptalButonu.Text = Localization.UiText.aC();
        iptalButonu.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        iptalButonu.FlatStyle = FlatStyle.Flat;
        iptalButonu.BackColor = Color.FromArgb(31, 55, 79);
        iptalButonu.ForeColor = Color.White;
        iptalButonu.DialogResult = DialogResult.Cancel;
        iptalButonu.TabIndex = 8;

        AutoScaleDimensions = new SizeF(7f, 15f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(980, 564);
        MinimumSize = new Size(820, 480);
        Controls.Add(baslikEtiketi);
        Controls.Add(listeEtiketi);
        Controls.Add(cihazListesi);
        Controls.Add(ekleButonu);
        Controls.Add(kopyalaButonu);
        Controls.Add(silButonu);
        Controls.Add(adEtiketi);
        Controls.Add(adAlani);
        Controls.Add(veriTablosu);
        Controls.Add(secKapatButonu);
        Controls.Add(tamamButonu);
        Controls.Add(iptalButonu);
        BackColor = Color.FromArgb(238, 243, 247);
        Font = new Font(Localization.UiText.n(), 9f);
        MinimizeBox = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        CancelButton = iptalButonu;
        Name = Localization.UiText.Db();
        Text = Localization.UiText.DC();
        Load += Yuklendi;
        ((System.ComponentModel.ISupportInitialize)veriTablosu).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
