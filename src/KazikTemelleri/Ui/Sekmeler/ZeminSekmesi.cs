/*
 * Edits a layered soil profile through two row-aligned grids and writes it into the bound plan
 * state's project. The upper grid holds every field of each layer, with the model and correlation
 * fields hidden there and shown in the lower grid instead. Handlers copy values between the grids
 * by row index, so a row index names the same layer in both. Bagla and EkranaYukle fill the grids
 * from the profile, and ProfileYaz reads the upper grid back, stacks the layers downward from the
 * top elevation, replaces the profile's layers, runs the liquefaction check and raises Degisti.
 * Edits request an automatic write that is posted through BeginInvoke and merged into one call,
 * and boolean guards keep programmatic fills, cross-grid copies and selection mirroring from
 * re-triggering each other.
 */
using System;

using System.Collections.Generic;

using System.Drawing;

using System.Globalization;

using System.Linq;

using System.Windows.Forms;

using QuadeLin.Ortak;

using KazikTemelleri.Domain;

using KazikTemelleri.Hesap;

using KazikTemelleri.Plan;



namespace KazikTemelleri.Ui.Sekmeler;



/// <summary>Geoteknik jeoloji modeli: birim ağırlık, SPT, Vs, efektif gerilme; tabakadan parametre öner.</summary>

public sealed partial class ZeminSekmesi : UserControl

{

    /// <summary>
    /// Null until Bagla is called. Every method that reads or writes the profile returns early
    /// while it is null, so the grids can be edited before binding without anything being written.
    /// </summary>
    private KazikPlanDurumu? planDurumu;



    /// <summary>
    /// Names of the fields edited in the lower grid. The upper grid still gets these columns, but
    /// hidden, so each upper row carries the whole layer and ProfileYaz can read everything from
    /// one grid.
    /// </summary>
    static readonly HashSet<string> AltTabloKolonlari = new HashSet<string>

    {

        "UcaDerinligi","durum","c","phi",

        "py_model","sivilasmis","negatif_surtunme"

    };



    public ZeminSekmesi()

    {

        BilesenleriKur();

        // Every column from ZeminSatiri.Sutunlar goes into the upper grid in that order, which is
        // the order behind the positional cell indices used by SatirEkle and ProfileYaz.
        foreach ((string ad, string baslik) in ZeminSatiri.Sutunlar)

        {

            DataGridViewColumn kolon = KolonOlustur(ad, baslik);

            kolon.Visible = !AltTabloKolonlari.Contains(ad);

            ustTablo.Columns.Add(kolon);

        }

        // The lower grid starts with a read-only copy of the name column so each row can be
        // identified; UstTabloHucreDegisti keeps its value in step with the upper grid.
        DataGridViewColumn tur = KolonOlustur("ad", ZeminSatiri.Sutunlar[0].Item2);

        tur.ReadOnly = true;

        altTablo.Columns.Add(tur);

        // Lower columns keep the same names as their hidden upper twins, which is what lets
        // AltTabloyuEsle and AltTabloHucreDegisti match cells by column name.
        foreach ((string ad, string baslik) in ZeminSatiri.Sutunlar)

        {

            if (AltTabloKolonlari.Contains(ad))

            {

                altTablo.Columns.Add(KolonOlustur(ad, baslik));

            }

        }

        // Sorting is turned off in both grids because synchronisation relies on one row index
        // meaning the same layer in both; sorting one grid alone would pair rows with the wrong
        // layers.
        foreach (DataGridViewColumn kolon in ustTablo.Columns)

        {

            kolon.SortMode = DataGridViewColumnSortMode.NotSortable;

        }

        foreach (DataGridViewColumn kolon in altTablo.Columns)

        {

            kolon.SortMode = DataGridViewColumnSortMode.NotSortable;

        }

        // Hooked after construction so the one-time splitter placement in BolmeBoyutDegisti waits
        // for a real size.
        bolme.SizeChanged += BolmeBoyutDegisti;

    }



    /// <summary>
    /// Builds and styles the split view, the two grids with their titles, the status label and the
    /// toolbar, and wires every event handler the control relies on. Layout is suspended for the
    /// whole build and resumed at the end, so the controls are measured once.
    /// </summary>
    private void BilesenleriKur()

    {

        SuspendLayout();

        bolme = new SplitContainer { Location = new Point(0, 0), Dock = DockStyle.Fill, Orientation = Orientation.Horizontal,

            SplitterWidth = 6, BackColor = Color.FromArgb(247,248,250) };

        ((System.ComponentModel.ISupportInitialize)(bolme)).BeginInit();

        bolme.Panel1.SuspendLayout();

        bolme.Panel2.SuspendLayout();

        bolme.SuspendLayout();

        bolme.Size = new Size(1000, 478);

        bolme.Name = "bolme";

        bolme.TabIndex = 0;



        ustTablo = new DataGridView { Location = new Point(0, 0), Dock = DockStyle.Fill };

        ((System.ComponentModel.ISupportInitialize)(ustTablo)).BeginInit();

        ustTablo.AllowUserToAddRows = false;

        ustTablo.SelectionMode = DataGridViewSelectionMode.CellSelect;

        ustTablo.RowHeadersVisible = false;

        // Both grids share TabloVeriHatasi, so a cell value the column cannot handle is swallowed
        // the same way in either grid instead of raising the grid's default error dialog.
        ustTablo.DataError += TabloVeriHatasi;

        ustTablo.BackgroundColor = Color.White;

        ustTablo.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;

        ustTablo.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;

        ustTablo.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;

        ustTablo.ScrollBars = ScrollBars.Both;

        // Rows may be deleted only in the upper grid; a deletion there fires RowsRemoved, which
        // rebuilds the lower grid to match.
        ustTablo.AllowUserToDeleteRows = true;

        ustTablo.CurrentCellChanged += UstTabloHucreSecildi;

        ustTablo.RowsAdded += UstTabloSatirEklendi;

        ustTablo.RowsRemoved += UstTabloSatirSilindi;

        ustTablo.CellValueChanged += UstTabloHucreDegisti;

        ustTablo.Size = new Size(240, 150);

        ustTablo.Name = "ustTablo";

        ustTablo.TabIndex = 0;

        ustBaslik = new Label { Location = new Point(0, 0), Text = "Üstten tabakalar (kalınlık · birim ağırlık · SPT)", Font = new Font(Tema.YaziTipi, 10), ForeColor = Color.FromArgb(28,86,148),

            AutoSize = true, Margin = new Padding(0, 8, 0, 4), Dock = DockStyle.Top, Size = new Size(100, 23), Name = "ustBaslik", TabIndex = 1 };

        bolme.Panel1.Controls.Add(ustTablo);

        bolme.Panel1.Controls.Add(ustBaslik);



        altTablo = new DataGridView { Location = new Point(0, 0), Dock = DockStyle.Fill };

        ((System.ComponentModel.ISupportInitialize)(altTablo)).BeginInit();

        altTablo.AllowUserToAddRows = false;

        altTablo.SelectionMode = DataGridViewSelectionMode.CellSelect;

        altTablo.RowHeadersVisible = false;

        altTablo.DataError += TabloVeriHatasi;

        altTablo.BackgroundColor = Color.White;

        altTablo.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;

        altTablo.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;

        altTablo.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;

        altTablo.ScrollBars = ScrollBars.Both;

        // The lower grid cannot delete rows itself because its rows are rebuilt from the upper
        // grid, and a lone deletion there would break the row alignment.
        altTablo.AllowUserToDeleteRows = false;

        altTablo.CellFormatting += AltTabloHucreBicimle;

        altTablo.CellValueChanged += AltTabloHucreDegisti;

        // Needed so combo box and check box edits commit at once and raise CellValueChanged
        // without the user having to leave the cell.
        altTablo.CurrentCellDirtyStateChanged += AltTabloKirliDurumDegisti;

        altTablo.CurrentCellChanged += AltTabloHucreSecildi;

        altTablo.Size = new Size(240, 150);

        altTablo.Name = "altTablo";

        altTablo.TabIndex = 0;

        altBaslik = new Label { Location = new Point(0, 0), Text = "Alttan tabakalar (jeolojik derinlik · zemin modeli · korelasyon)", Font = new Font(Tema.YaziTipi, 10), ForeColor = Color.FromArgb(28,86,148),

            AutoSize = true, Margin = new Padding(0, 8, 0, 4), Dock = DockStyle.Top, Size = new Size(100, 23), Name = "altBaslik", TabIndex = 1 };

        bolme.Panel2.Controls.Add(altTablo);

        bolme.Panel2.Controls.Add(altBaslik);



        durumEtiketi = new Label { Location = new Point(0, 0), Dock = DockStyle.Bottom, AutoSize = false, Size = new Size(1000, 46),

            Font = new Font(Tema.YaziTipi, 8.5f), ForeColor = Color.FromArgb(196,76,20),

            BackColor = Color.White, Padding = new Padding(6, 4, 4, 2), Text = "", Name = "durumEtiketi", TabIndex = 1 };



        aracPaneli = new FlowLayoutPanel { Location = new Point(0, 0), Dock = DockStyle.Top, Size = new Size(1000, 76),

            BackColor = Color.White, Padding = new Padding(6, 4, 6, 4), Name = "aracPaneli", TabIndex = 2 };

        aracPaneli.SuspendLayout();



        ustKotEtiketi = new Label { Location = new Point(0, 0), Text = "Üst kot (m):", AutoSize = true, ForeColor = Color.FromArgb(32,36,42),

            Font = new Font(Tema.YaziTipi, 9), Margin = new Padding(6, 8, 2, 2), Size = new Size(100, 23), Name = "ustKotEtiketi", TabIndex = 0 };

        ustKotKutusu = new TextBox { Location = new Point(0, 0), Text = "0", Size = new Size(90, 23), Font = new Font(Tema.YaziTipi, 9), Name = "ustKotKutusu", TabIndex = 1 };

        // Leaving either elevation box requests the automatic write, since both boxes feed the
        // layer elevations and the water level in ProfileYaz.
        ustKotKutusu.Validated += KotDogrulandi;

        suKotuEtiketi = new Label { Location = new Point(0, 0), Text = "Su seviyesi kotu (m):", AutoSize = true, ForeColor = Color.FromArgb(32,36,42),

            Font = new Font(Tema.YaziTipi, 9), Margin = new Padding(6, 8, 2, 2), Size = new Size(100, 23), Name = "suKotuEtiketi", TabIndex = 2 };

        suKotuKutusu = new TextBox { Location = new Point(0, 0), Text = "", Size = new Size(90, 23), Font = new Font(Tema.YaziTipi, 9), Name = "suKotuKutusu", TabIndex = 3 };

        suKotuKutusu.Validated += KotDogrulandi;



        ekleDugmesi = new Button { Location = new Point(0, 0), Text = "Ekle", Size = new Size(120, 28), FlatStyle = FlatStyle.Flat, BackColor = Color.White,

            ForeColor = Color.FromArgb(32,36,42), Font = new Font(Tema.YaziTipi, 9), Margin = new Padding(0, 2, 0, 2), UseVisualStyleBackColor = false };

        ekleDugmesi.FlatAppearance.BorderColor = Color.FromArgb(214,218,224);

        ekleDugmesi.FlatAppearance.MouseOverBackColor = Color.FromArgb(226,236,246);

        ekleDugmesi.Click += EkleTiklandi;

        ekleDugmesi.Name = "ekleDugmesi";

        ekleDugmesi.TabIndex = 4;

        cikarDugmesi = new Button { Location = new Point(0, 0), Text = "Üstten Çıkar", Size = new Size(150, 28), FlatStyle = FlatStyle.Flat,

            BackColor = Color.White, ForeColor = Color.FromArgb(32,36,42), Font = new Font(Tema.YaziTipi, 9), Margin = new Padding(0, 2, 0, 2), UseVisualStyleBackColor = false };

        cikarDugmesi.FlatAppearance.BorderColor = Color.FromArgb(214,218,224);

        cikarDugmesi.FlatAppearance.MouseOverBackColor = Color.FromArgb(226,236,246);

        cikarDugmesi.Click += CikarTiklandi;

        cikarDugmesi.Name = "cikarDugmesi";

        cikarDugmesi.TabIndex = 5;

        uygulaDugmesi = new Button { Location = new Point(0, 0), Text = "Alttan Çıkar", Size = new Size(140, 28), FlatStyle = FlatStyle.Flat,

            BackColor = Color.FromArgb(28,86,148), ForeColor = Color.White, Font = new Font(Tema.YaziTipi, 9), Margin = new Padding(0, 2, 0, 2), UseVisualStyleBackColor = false };

        uygulaDugmesi.FlatAppearance.BorderColor = Color.FromArgb(28,86,148);

        uygulaDugmesi.FlatAppearance.MouseOverBackColor = Color.FromArgb(38,106,176);

        uygulaDugmesi.Click += UygulaTiklandi;

        uygulaDugmesi.Name = "uygulaDugmesi";

        uygulaDugmesi.TabIndex = 6;

        korelasyonDugmesi = new Button { Location = new Point(0, 0), Text = "Anlık Konum Yaz", Size = new Size(150, 28), FlatStyle = FlatStyle.Flat,

            BackColor = Color.White, ForeColor = Color.FromArgb(32,36,42), Font = new Font(Tema.YaziTipi, 9), Margin = new Padding(0, 2, 0, 2), UseVisualStyleBackColor = false };

        korelasyonDugmesi.FlatAppearance.BorderColor = Color.FromArgb(214,218,224);

        korelasyonDugmesi.FlatAppearance.MouseOverBackColor = Color.FromArgb(226,236,246);

        korelasyonDugmesi.Click += KorelasyonTiklandi;

        korelasyonDugmesi.Name = "korelasyonDugmesi";

        korelasyonDugmesi.TabIndex = 7;



        aracPaneli.Controls.Add(ustKotEtiketi); aracPaneli.Controls.Add(ustKotKutusu); aracPaneli.Controls.Add(suKotuEtiketi); aracPaneli.Controls.Add(suKotuKutusu);

        aracPaneli.Controls.Add(ekleDugmesi); aracPaneli.Controls.Add(cikarDugmesi); aracPaneli.Controls.Add(uygulaDugmesi); aracPaneli.Controls.Add(korelasyonDugmesi);



        Dock = DockStyle.Fill;

        BackColor = Color.FromArgb(247,248,250);

        Size = new Size(1000, 600);

        // The Fill split container is added before the bottom status label and the top toolbar, so
        // under WinForms docking the edge controls take their strips first and the split view
        // fills what is left.
        Controls.Add(bolme);

        Controls.Add(durumEtiketi);

        Controls.Add(aracPaneli);

        Name = "ZeminSekmesi";

        ((System.ComponentModel.ISupportInitialize)(altTablo)).EndInit();

        ((System.ComponentModel.ISupportInitialize)(ustTablo)).EndInit();

        ((System.ComponentModel.ISupportInitialize)(bolme)).EndInit();

        bolme.Panel1.ResumeLayout(false);

        bolme.Panel2.ResumeLayout(false);

        bolme.ResumeLayout(false);

        aracPaneli.ResumeLayout(false);

        aracPaneli.PerformLayout();

        ResumeLayout(false);

        PerformLayout();

    }

    private SplitContainer bolme = null!;

    private DataGridView ustTablo = null!;

    private Label ustBaslik = null!;

    private DataGridView altTablo = null!;

    private Label altBaslik = null!;

    private Label durumEtiketi = null!;

    private FlowLayoutPanel aracPaneli = null!;

    private Label ustKotEtiketi = null!;

    private TextBox ustKotKutusu = null!;

    private Label suKotuEtiketi = null!;

    private TextBox suKotuKutusu = null!;

    private Button ekleDugmesi = null!;

    private Button cikarDugmesi = null!;

    private Button uygulaDugmesi = null!;

    private Button korelasyonDugmesi = null!;
    bool dolduruluyor, otomatikCalisiyor;            // programatik dolum · otomatik çözüm bekçisi
    bool cozumZamanlandi;            // çözüme zamanlanmış istek var (Validated+CellValueChanged çift tetik)
    bool eslemeSuruyor;            // geri-yazma koruması
    bool bolmeAyarlandi;                      // bölme boyu için ilk olay ayarı
    bool secimEsleniyor;                       // seçim eşleme koruması
    /// <summary>Zemin profili ekrandan yazıldığında çağrılır.</summary>
    public event Action? Degisti;

    /// <summary>Otomatik zemin çözümü sürerken doğrudur.</summary>
    public bool OtomatikIsleniyor { get { return otomatikCalisiyor; } }

    private void EkleTiklandi(object? sender, EventArgs e)
    {
        SatirEkle();
    }

    private void CikarTiklandi(object? sender, EventArgs e)
    {
        SeciliSatirlariCikar();
    }

    private void UygulaTiklandi(object? sender, EventArgs e)
    {
        ProfileYaz(false);
    }

    private void KotDogrulandi(object? sender, EventArgs e)
    {
        OtomatikCozumIste();
    }

    /// <summary>Kullanıcı düzenlemesi sonrası otomatik çözüm ister; eş zamanlı istekleri tek çağrıya indirger.</summary>
    private void OtomatikCozumIste()
    {
        // Nothing is requested while the grids are being filled from the profile, while an
        // automatic write is running, before binding, or when a request is already posted. The
        // last check is what merges the double trigger from Validated and CellValueChanged into a
        // single write.
        if (dolduruluyor || otomatikCalisiyor || planDurumu == null || cozumZamanlandi)
        {
            return;
        }

        cozumZamanlandi = true;
        if (IsHandleCreated)
        {
            // Posting the call lets the current grid or text box event finish, including any
            // pending commit, before the rows are read.
            BeginInvoke(new Action(OtomatikCoz));
            return;
        }
        // Without a window handle BeginInvoke cannot post the call, so the write runs at once.
        OtomatikCoz();
    }

    private void OtomatikCoz()
    {
        // Cleared first so that an edit made during or after this run can post a new request.
        cozumZamanlandi = false;
        // The guards are checked again because a fill or another write may have started between
        // posting and running.
        if (dolduruluyor || otomatikCalisiyor || planDurumu == null)
        {
            return;
        }
        // Held for the whole write so that the row events raised when ProfileYaz reloads the grids
        // cannot start a nested write. EkranaYukle also ignores calls from Degisti subscribers
        // meanwhile.
        otomatikCalisiyor = true;
        try
        {
            // With mesajGoster true, ProfileYaz leaves the profile untouched if any row has
            // unreadable values and lists them in the status label instead.
            ProfileYaz(mesajGoster: true);
        }
        catch (Exception exc)
        {
            // Any exception from the write or the liquefaction check is shown in the status label
            // instead of escaping the posted call.
            durumEtiketi.Text = "Otomatik zemin çözümü hatası: " + exc.Message;
        }
        finally
        {
            otomatikCalisiyor = false;
        }
    }

    /// <summary>Tabakalara korelasyon önerilerini uygular.</summary>
    private void KorelasyonTiklandi(object? sender, EventArgs e)
    {
        KorelasyonOner();
    }

    /// <summary>
    /// Setting ThrowException to false keeps the grid from rethrowing the data error after this
    /// handler returns.
    /// </summary>
    private void TabloVeriHatasi(object? sender, DataGridViewDataErrorEventArgs e) => e.ThrowException = false;



    // Korelasyon kolonları: kaynağı "Hesap" olan satırlarda normal, diğerlerinde soluk renkle gösterilir.

    private void AltTabloHucreBicimle(object? sender, DataGridViewCellFormattingEventArgs e)

    {

        // Header cells, and cells with no style to change, are left alone.
        if (e.RowIndex < 0 || e.ColumnIndex < 0 || e.CellStyle == null)

        {

            return;

        }

        string kol = altTablo.Columns[e.ColumnIndex].Name;

        // Only these three column names get the shaded style; every other column keeps the grid's
        // default colours.
        bool korelliKol = kol == "DurumSecimi" || kol == "CuKpa" || kol == "PhiDerece";

        if (!korelliKol)

        {

            return;

        }

        // The source flag lives in the upper grid's SivilasmaKaynagi cell of the same row; the
        // bounds check covers a paint while the upper grid has fewer rows.
        bool hesap = e.RowIndex < ustTablo.Rows.Count

            && ustTablo.Rows[e.RowIndex].Cells["SivilasmaKaynagi"].Value?.ToString() == "Hesap";

        // Rows flagged "Hesap" get the theme surface and text colours; all other rows get a light
        // grey background and faded text.
        e.CellStyle.BackColor = hesap ? Tema.Yuzey : Color.FromArgb(242,243,245);

        e.CellStyle.ForeColor = hesap ? Tema.Metin : Tema.SolukMetin;

    }

    /// <summary>
    /// Adding or removing upper rows rebuilds the whole lower grid and then asks for an automatic
    /// write.
    /// </summary>
    private void UstTabloSatirEklendi(object? sender, DataGridViewRowsAddedEventArgs e) { AltTabloyuEsle(); OtomatikCozumIste(); }

    private void UstTabloSatirSilindi(object? sender, DataGridViewRowsRemovedEventArgs e) { AltTabloyuEsle(); OtomatikCozumIste(); }



    private void UstTabloHucreDegisti(object? sender, DataGridViewCellEventArgs e)

    {

        // eslemeSuruyor is set while a value is being copied from the lower grid, so that copy
        // does not bounce back. A negative row index means a header cell.
        if (eslemeSuruyor || e.RowIndex < 0) return;   // geri-yazma ya da başlık

        // Requested before the bounds check, so an edit in a row without a lower twin is still
        // written.
        OtomatikCozumIste();

        if (e.RowIndex >= altTablo.Rows.Count) return;  // alt tabloda karşılığı yok

        string kol = ustTablo.Columns[e.ColumnIndex].Name;

        // Only the name is mirrored into the lower grid here, because the hidden model columns can
        // only be edited from the lower grid. A SivilasmaKaynagi change needs no copy, but it
        // still needs a repaint.
        if (kol == "ad" || kol == "SivilasmaKaynagi")

        {

            eslemeSuruyor = true;

            // The guard also stops AltTabloHucreDegisti from copying the name straight back.
            try { altTablo.Rows[e.RowIndex].Cells["ad"].Value = ustTablo.Rows[e.RowIndex].Cells["ad"].Value; }

            finally { eslemeSuruyor = false; }

            // Makes AltTabloHucreBicimle run again, so a changed source shows its new shading.
            altTablo.Invalidate();   // hesap bayraklı satırların rengi yenilenir

        }

    }

    private void AltTabloHucreDegisti(object? sender, DataGridViewCellEventArgs e)

    {

        // Ignores values set by AltTabloyuEsle or by the name copy, as well as header cells and
        // rows past the end of the upper grid.
        if (eslemeSuruyor || e.RowIndex < 0 || e.RowIndex >= ustTablo.Rows.Count || e.ColumnIndex < 0)

        {

            return;

        }

        string kol = altTablo.Columns[e.ColumnIndex].Name;

        // The name is read-only here and is only ever copied in from the upper grid.
        if (kol == "ad")

        {

            return;

        }

        eslemeSuruyor = true;

        // Cells are matched by column name because the lower grid has fewer columns, at different
        // indices, than the upper one. Under the guard UstTabloHucreDegisti returns early, which
        // is why the write is requested explicitly below.
        try { ustTablo.Rows[e.RowIndex].Cells[kol].Value = altTablo.Rows[e.RowIndex].Cells[kol].Value; }

        finally { eslemeSuruyor = false; }

        OtomatikCozumIste();

    }

    private void AltTabloKirliDurumDegisti(object? sender, EventArgs e)

    {

        // Only combo box and check box cells are committed early. Text cells still commit when the
        // user leaves them, so no write is requested on each keystroke.
        if (altTablo.IsCurrentCellDirty && (altTablo.CurrentCell is DataGridViewComboBoxCell || altTablo.CurrentCell is DataGridViewCheckBoxCell))

        {

            altTablo.CommitEdit(DataGridViewDataErrorContexts.Commit);

        }

    }

    /// <summary>
    /// Moving the current cell in either grid moves the other grid to the same row.
    /// </summary>
    private void UstTabloHucreSecildi(object? sender, EventArgs e) => SecimiEsle(ustTablo, altTablo);

    private void AltTabloHucreSecildi(object? sender, EventArgs e) => SecimiEsle(altTablo, ustTablo);

    /// <summary>Bölme, ilk yeterli boyutlanmada yarıya getirilir.</summary>

    private void BolmeBoyutDegisti(object? sender, EventArgs e)

    {

        // Runs once, and only when the split container is at least 200 pixels tall, so an early
        // small size during layout does not fix the split. Example: a height of 478 gives a
        // splitter distance of 239, while a height of 200 gives 100, raised to the 120 minimum.
        if (bolmeAyarlandi || bolme.Height < 200)

        {

            return;

        }

        bolmeAyarlandi = true;

        bolme.SplitterDistance = Math.Max(120, bolme.Height / 2);

    }

    /// <summary>Sütun başlığını çevirir; ilk ayırıcıyı değiştirir.</summary>

    private static string BaslikMetni(string e)

    {

        // The header key is passed through the shared language helper before the separator is
        // looked for.
        string d = OrtakDil.Metin(e);

        int bolge = d.IndexOf(" / ", StringComparison.Ordinal);

        // With no separator, or one at the very start, the translated text is returned unchanged.
        if (bolge <= 0)

        {

            return d;

        }

        return d.Substring(0, bolge) + " / " + d.Substring(bolge + 1);

    }



    /// <summary>
    /// Chooses the cell type from the field name: combo boxes for the SivilasmaKaynagi, durum and
    /// py_model fields, check boxes for the two flags, and text boxes for everything else.
    /// </summary>
    static DataGridViewColumn KolonOlustur(string ad, string baslik)

    {

        DataGridViewColumn k;

        if (ad == "SivilasmaKaynagi")

        {

            // Each combo item stores the key K as the cell value and shows the text A, so the grid
            // holds keys that stay the same whatever language is displayed.
            k = new DataGridViewComboBoxColumn

            {

                ValueMember = "K", DisplayMember = "A",

                DataSource = new List<ListeOgesi>

                { new("Kullanici", OrtakDil.Sec("Kullanici", "Kullanıcı")), new("Deprem", OrtakDil.Sec("Deprem", "Deprem")),

                  new("Otomatik","Otomatik"), new("Yonetmelik", OrtakDil.Sec("Yonetmelik", "Yönetmelik")), new("Hesap", OrtakDil.Sec("Hesap", "Hesap")) }

            };

        }

        else if (ad == "durum")

        {

            // The durum and py_model lists come from ZeminSatiri. The second item of each pair
            // serves both as the stored key and, after translation, as the displayed text.
            k = new DataGridViewComboBoxColumn

            {

                ValueMember = "K", DisplayMember = "A",

                DataSource = ZeminSatiri.DurumAdlari.Select(x => new ListeOgesi(x.Item2, OrtakDil.Metin(x.Item2))).ToList()

            };

        }

        else if (ad == "py_model")

        {

            k = new DataGridViewComboBoxColumn

            {

                ValueMember = "K", DisplayMember = "A",

                DataSource = ZeminSatiri.PyAdlari.Select(x => new ListeOgesi(x.Item2, OrtakDil.Metin(x.Item2))).ToList()

            };

        }

        else if (ad == "sivilasmis" || ad == "negatif_surtunme")

        {

            // The liquefied flag cannot be ticked by the user, while the negative-friction flag
            // stays editable.
            k = new DataGridViewCheckBoxColumn { ReadOnly = ad == "sivilasmis" };

        }

        else

        {

            k = new DataGridViewTextBoxColumn();

        }

        k.Name = ad;

        // The liquefied column gets an extra suffix on its header before translation.
        k.HeaderText = BaslikMetni(ad == "sivilasmis" ? baslik + " (Sıvılaşmış)" : baslik);

        // Minimum widths and fill weights give the name, durum and py_model columns more room
        // under Fill sizing; the other columns share small defaults.
        k.MinimumWidth = ad == "ad" ? 110 : ad == "durum" ? 170 : ad == "py_model" ? 200 : ad == "SivilasmaKaynagi" ? 70 : 58;

        k.FillWeight = ad == "ad" ? 150 : ad == "durum" ? 190 : ad == "py_model" ? 230 : 60;

        return k;

    }



    /// <summary>
    /// Rebuilds the lower grid from scratch rather than patching it, so after any add, remove or
    /// refill its rows match the upper grid one to one.
    /// </summary>
    private void AltTabloyuEsle()

    {

        // If this is called while a copy is in progress, the rebuild is skipped entirely.
        if (eslemeSuruyor) return;            // geri-yazma sürerken eşleme yapılmaz

        eslemeSuruyor = true;

        try

        {

            // While the guard is set, AltTabloHucreDegisti ignores the cell events raised by
            // clearing and adding rows instead of copying them back.
            altTablo.Rows.Clear();

            foreach (DataGridViewRow r in ustTablo.Rows)

            {

                // The placeholder new row is skipped; with AllowUserToAddRows off there normally
                // is none.
                if (r.IsNewRow) continue;

                object?[] v = new object?[altTablo.Columns.Count];

                for (int c = 0; c < altTablo.Columns.Count; c++)

                {

                    // Each lower cell is taken from the upper cell with the same column name, so
                    // the lower column order does not have to match the upper one.
                    v[c] = r.Cells[altTablo.Columns[c].Name].Value;

                }

                altTablo.Rows.Add(v);

            }

        }

        finally { eslemeSuruyor = false; }

    }



    /// <summary>
    /// Copies the current row of grid e into grid f, keeping f's current column when it is visible
    /// and otherwise using f's first visible column.
    /// </summary>
    private void SecimiEsle(DataGridView e, DataGridView f)

    {

        // Setting f's current cell fires f's CurrentCellChanged, which calls back here with the
        // grids swapped; the flag stops that echo.
        if (secimEsleniyor || e.CurrentCell == null) return;

        int s = e.CurrentCell.RowIndex;

        // A row that does not exist in the other grid is left unmirrored.
        if (s < 0 || s >= f.Rows.Count) return;

        secimEsleniyor = true;

        try

        {

            // The upper grid has hidden columns, which is why the kept column's visibility is
            // checked.
            int kol = f.CurrentCell?.ColumnIndex ?? 0;

            if (kol < 0 || kol >= f.Columns.Count || !f.Columns[kol].Visible)

            {

                // First throws InvalidOperationException when f has no visible column, and setting
                // CurrentCell can throw the same exception. Both are caught below, and the
                // selection then stays as it was.
                kol = f.Columns.Cast<DataGridViewColumn>().First(c => c.Visible).Index;

            }

            f.CurrentCell = f.Rows[s].Cells[kol];

        }

        catch (InvalidOperationException)

        {

        }

        finally

        {

            secimEsleniyor = false;

        }

    }

    /// <summary>
    /// Removes the rows selected in whichever grid has focus. Because both grids share row indices,
    /// indices taken from the lower grid remove the matching upper rows.
    /// </summary>
    private void SeciliSatirlariCikar()

    {

        if (ustTablo.Rows.Count == 0)

        {

            durumEtiketi.Text = "Oturacak tabaka yok.";

            return;

        }

        DataGridView aktif = altTablo.ContainsFocus ? altTablo : ustTablo;

        // Indices are deduplicated, since several selected cells can sit in one row, and sorted
        // high to low so that each removal leaves the remaining indices valid. Example: cells in
        // rows 1, 3 and 3 give 3, then 1.
        List<int> sira = aktif.SelectedCells.Cast<DataGridViewCell>().Select(e => e.RowIndex).Distinct()

            .OrderByDescending(e => e).ToList();

        // With no selected cell, the current row is used.
        if (sira.Count == 0 && aktif.CurrentRow != null) sira.Add(aktif.CurrentRow.Index);

        if (sira.Count == 0)

        {

            durumEtiketi.Text = "Çıkarılacak bir hücre/satır seçin.";

            return;

        }

        // Names are read before anything is removed, while the indices still point at the right
        // rows.
        List<string> adlar = sira.Select(SatirAdi).ToList();

        foreach (int e in sira)

        {

            if (e >= 0 && e < ustTablo.Rows.Count && !ustTablo.Rows[e].IsNewRow)

            {

                // Each removal fires RowsRemoved, which rebuilds the lower grid and requests an
                // automatic write.
                ustTablo.Rows.RemoveAt(e);

            }

        }

        durumEtiketi.Text = sira.Count + " tabaka çıkarıldı: " + string.Join(", ", adlar) + ".";
    }
    /// <summary>
    /// Appends one upper row with default values. The positional indices follow the column order of
    /// ZeminSatiri.Sutunlar: cells 16 and 17 take the first durum and py_model keys, and cells 18
    /// and 19 the two flags that ProfileYaz reads as booleans.
    /// </summary>
    private void SatirEkle()
    {

        int uz = ZeminSatiri.Sutunlar.Length;

        object?[] s = new object?[uz];

        // Text cells without a default start as empty strings rather than null.
        for (int i = 0; i < uz; i++) s[i] = "";

        s[0] = "tanımsız"; s[1] = "Deprem";

        s[2] = "1.60"; s[3] = "18.50"; s[4] = "40";

        s[16] = ZeminSatiri.DurumAdlari[0].Item2; s[17] = ZeminSatiri.PyAdlari[0].Item2;

        s[18] = false; s[19] = false;

        // Adding the row fires RowsAdded, which already rebuilds the lower grid and requests a
        // write.
        ustTablo.Rows.Add(s);

        AltTabloyuEsle();

    }
    /// <summary>Plan durumunu bağlar ve zemin profilini ekrana yükler.</summary>
    public void Bagla(KazikPlanDurumu durum)
    {

        // Binding replaces any earlier state and immediately overwrites the grids with the new
        // state's profile.
        planDurumu = durum;

        EkranaYukle();

    }
    /// <summary>
    /// Skipped while an automatic write runs, so a Degisti subscriber that calls back here cannot
    /// overwrite the grids in the middle of that write.
    /// </summary>
    public void EkranaYukle()
    {
        if (otomatikCalisiyor)
        {
            return;
        }
        Doldur();
    }
    private void Doldur()
    {
        if (planDurumu == null)
        {
            return;
        }
        // Set during the fill so that the row and cell events raised by clearing and adding rows
        // do not request a write of a half-filled grid.
        dolduruluyor = true;
        try
        {
            ProfildenDoldur();
        }
        finally
        {
            dolduruluyor = false;
        }
    }
    private void ProfildenDoldur()
    {

        if (planDurumu == null)

        {

            return;

        }

        ZeminProfili zz = planDurumu.Proje.Zemin;

        ustTablo.Rows.Clear();

        // The top elevation is the highest layer top, or zero when there are no layers.
        double toplam = zz.Tabakalar.Count > 0 ? zz.Tabakalar.Max(e => e.UstKotM) : 0.0;

        ustKotKutusu.Text = KotMetni(toplam);

        // The water box holds a depth below the top, not an elevation: a top of 10 with a water
        // level of 7 shows as 3,00. A NaN level, which ProfileYaz stores when the box does not
        // parse, shows an empty box.
        suKotuKutusu.Text = double.IsNaN(zz.SuKotuM) ? "" : KotMetni(toplam - zz.SuKotuM);

        // Layers are listed from the highest top downward, the same order in which ProfileYaz
        // stacks them back.
        foreach (ZeminTabakasi ta in zz.Tabakalar.OrderByDescending(e => e.UstKotM))

        {

            string[] h = ZeminSatiri.Hucreler(ta);

            // Two extra slots after the text cells take the negative-friction and liquefied flags,
            // at the positions ProfileYaz reads as booleans.
            object?[] s = new object?[h.Length + 2];

            for (int c = 0; c < h.Length; c++)

            {

                s[c] = h[c];

            }

            s[s.Length - 2] = ta.NegatifSurtunme;

            s[s.Length - 1] = ta.Sivilasmis;

            ustTablo.Rows.Add(s);

        }

        AltTabloyuEsle();
    }

    /// <summary>Üst tablodaki tabakaları zemin profiline yazar, sıvılaşma denetimini çalıştırır.</summary>
    private void ProfileYaz(bool mesajGoster = false)
    {
        if (planDurumu == null)
        {
            return;
        }
        // Pending edits in both grids are committed first, so the rows read below include the cell
        // being edited.
        altTablo.EndEdit();
        ustTablo.EndEdit();
        List<ZeminTabakasi> tabakalar = new List<ZeminTabakasi>();
        // An unreadable top elevation falls back to zero.
        double kot = ZeminSatiri.Sayi(ustKotKutusu.Text, out double ustKot) ? ustKot : 0.0;
        // The starting top is kept because the water depth is measured from it, while kot moves
        // down with each layer.
        double ustKotM = kot;
        List<string> uyarilar = new List<string>();
        List<string> hatalar = null!;
        foreach (DataGridViewRow satir in ustTablo.Rows)
        {
            if (satir.IsNewRow) continue;
            // All but the last two columns are read as text; the last two are the check box flags,
            // read from cells 18 and 19.
            int n = ZeminSatiri.Sutunlar.Length - 2;
            string[] hucreler = new string[n];
            for (int i = 0; i < n; i++)
            {
                hucreler[i] = HucreMetni(satir, i);
            }
            // A null or non-boolean cell value counts as false.
            bool negatif = (satir.Cells[18].Value as bool?).GetValueOrDefault();
            bool sivilasmis = (satir.Cells[19].Value as bool?).GetValueOrDefault();
            ZeminTabakasi tabaka = ZeminSatiri.Oku(hucreler, negatif, sivilasmis, out hatalar);
            // Rows with zero or negative thickness are dropped and do not move the elevation down.
            if (tabaka.KalinlikM <= 0.0) continue;
            if (hatalar.Count > 0)
            {
                // Read errors are collected per layer; whether they stop the write depends on
                // mesajGoster below.
                uyarilar.Add("Tabaka " + tabaka.Ad + ": " + string.Join(", ", hatalar));
            }
            // Each layer's top is the running elevation, which then drops by the layer's
            // thickness. Example: a top of 10 with thicknesses 2 and 3 gives tops of 10 and 8,
            // leaving 5 for a next layer.
            tabaka.UstKotM = kot;
            // A liquefied layer without a source is marked as set by hand.
            if (tabaka.Sivilasmis && string.IsNullOrWhiteSpace(tabaka.SivilasmaKaynagi))
            {
                tabaka.SivilasmaKaynagi = "Elle";
            }
            tabakalar.Add(tabaka);
            kot -= tabaka.KalinlikM;
        }
        if (mesajGoster && uyarilar.Count > 0)
        {
            // The automatic path refuses to write anything while a row has unreadable values; the
            // button path writes and reports them.
            durumEtiketi.Text = "Değerler uygulanmadı: " + string.Join("; ", uyarilar);
            return;
        }
        // Called before any part of the profile is changed.
        planDurumu.AnlikGoruntuAl();
        ZeminProfili profil = planDurumu.Proje.Zemin;
        // The profile's layers are replaced wholesale by the rows just read.
        profil.Tabakalar.Clear();
        profil.Tabakalar.AddRange(tabakalar);
        // The water level is the starting top minus the depth in the box, and a box that does not
        // parse gives NaN. Example: a top of 10 with a depth of 3 stores 7.
        profil.SuKotuM = ZeminSatiri.Sayi(suKotuKutusu.Text, out double suDerinligi) ? ustKotM - suDerinligi : double.NaN;
        // The label is cleared unless skipped values need reporting.
        durumEtiketi.Text = uyarilar.Count > 0 ? "Okunamayan değerler atlandı: " + string.Join("; ", uyarilar) : "";
        SivilasmaProfilSonucu denetim = SivilasmaBekcisi.Denetle(profil);
        if (denetim.Notlar.Count > 0)
        {
            // Check notes are appended under any read warnings rather than replacing them.
            durumEtiketi.Text = (durumEtiketi.Text.Length > 0 ? durumEtiketi.Text + Environment.NewLine : "")
                + string.Join(Environment.NewLine, denetim.Notlar);
        }
        if (denetim.Reddedilen > 0)
        {
            // When the check rejected something, the grids are reloaded from the profile as it now
            // stands; dolduruluyor keeps that reload from requesting another write.
            Doldur();
        }
        // Raised at the end of every write that got past the warning check, including one followed
        // by a reload.
        Degisti?.Invoke();
    }

    /// <summary>Her tabakaya orta derinlikteki gerilmeye göre korelasyon önerisi uygular; kullanıcı değerleri korunur.</summary>
    private void KorelasyonOner()
    {
        if (planDurumu == null)
        {
            return;
        }
        // The grid is written first, so the suggestions are based on what is on screen.
        ProfileYaz(false);
        ZeminProfili profil = planDurumu.Proje.Zemin;
        if (!profil.Var)
        {
            QuadeLin.Ortak.Mesaj.Goster(this, "Önce zemin tabakalarını girin.", "Korelasyon önerisi", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        DialogResult secim = QuadeLin.Ortak.Mesaj.Goster(this, "Korelasyon önerileri boş değerlere uygulanacak. Ayrıntılı korelasyon kullanılsın mı?",
            "Korelasyon önerisi", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        // Yes selects the detailed correlation and No the basic one; Cancel stops before anything
        // changes.
        if (secim == DialogResult.Cancel)
        {
            return;
        }
        List<string> satirlar = new List<string> { "Korelasyon önerileri", "" };
        int uygulanan = 0;
        int korunan = 0;
        // The snapshot is taken once, before any layer value is changed.
        planDurumu.AnlikGoruntuAl();
        foreach (ZeminTabakasi tabaka in profil.Tabakalar.OrderByDescending(e => e.UstKotM))
        {
            // Each suggestion is based on the layer's mid-height; for example, a top of 10 and a
            // thickness of 4 give 8, where the effective and total stresses are taken from the
            // profile.
            double orta = tabaka.UstKotM - tabaka.KalinlikM / 2.0;
            double efektif = profil.EfektifGerilmeKpa(orta);
            KorelasyonOnerisi oneri = Korelasyonlar.Oner(tabaka, efektif, secim == DialogResult.Yes, profil.ToplamGerilmeKpa(orta));
            satirlar.Add(OrtakDil.K("{0} ({1}) — orta kot {2:0.00} m, σ'v = {3:0.0} kPa", tabaka.Ad, tabaka.Sinif, orta, efektif));
            satirlar.AddRange(oneri.Notlar.Select(e => "  · " + e));
            // Each of the three values is filled only where the layer has none; OneriUygula
            // decides and keeps the counts.
            OneriUygula("cu (kPa)", oneri.CuKpa, () => tabaka.KohezyonKpa, v => tabaka.KohezyonKpa = v);
            OneriUygula("φ (°)", oneri.PhiDerece, () => tabaka.SurtunmeAcisiDerece, v => tabaka.SurtunmeAcisiDerece = v);
            // Es is compared and reported in MPa but stored in kPa: a 20000 kPa suggestion is
            // shown as 20 and written back as 20000.
            OneriUygula("Es (MPa)", oneri.EsKpa / 1000.0, () => tabaka.EKpa / 1000.0, v => tabaka.EKpa = v * 1000.0);
            satirlar.Add("");
        }
        // The summary line goes in just under the title, once the counts are known.
        satirlar.Insert(1, $"Uygulanan öneri: {uygulanan} · korunan kullanıcı değeri: {korunan}." + " Değişiklikler geri alınabilir.");
        // The grids are reloaded so they show the filled values, and listeners are told of the
        // change.
        EkranaYukle();
        Degisti?.Invoke();
        // The report is shown in a modal, read-only text window that is disposed when closed.
        using (Form pencere = new Form { Text = "Korelasyon önerileri", StartPosition = FormStartPosition.CenterParent,
            ClientSize = new Size(1000, 620), BackColor = Tema.Zemin })
        {
            pencere.Controls.Add(new TextBox { Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Both,
                WordWrap = true, Font = Tema.Sabit(9f), Text = string.Join(Environment.NewLine, satirlar) });
            pencere.ShowDialog(this);
        }

        void OneriUygula(string e, double f, Func<double> g, Action<double> h)
        {
            // A suggestion at or below 1e-9 is treated as no suggestion and skipped.
            if (f <= 0.000000001)
            {
                return;
            }
            // A current value above 1e-9 counts as user input and is kept and counted; only values
            // at or below it are treated as empty and overwritten.
            if (g.Invoke() > 0.000000001)
            {
                korunan++;
                satirlar.Add(OrtakDil.K("{0} kullanıcı değeri yabancı korelasyonla ezilmedi (kullanıcı {1} ≠ korelasyon {2:0.##}).", e, g.Invoke(), f));
                return;
            }
            h.Invoke(f);
            uygulanan++;
            satirlar.Add(OrtakDil.K("{0} korelasyon önerisi uygulandı: {1:0.##}", e, f));
        }
    }

    /// <summary>
    /// A null cell value reads as an empty string.
    /// </summary>
    private static string HucreMetni(DataGridViewRow e, int f) => e.Cells[f].Value?.ToString() ?? "";



    /// <summary>
    /// Formats with two decimals under Turkish culture, so the decimal separator is a comma: 3.5
    /// becomes "3,50".
    /// </summary>
    private static string KotMetni(double e) => e.ToString("0.00", CultureInfo.GetCultureInfo("tr-TR"));

    /// <summary>Boş metni null yapar; ondalık virgülüyle gelenleri de kabul eder.</summary>

    internal static double? SayiCoz(string? e)

    {

        // Commas become points before parsing, so "2,5" reads as 2.5. A value with both group and
        // decimal marks, such as "1.234,5", becomes "1.234.5" and returns null.
        string n = (e ?? "").Trim().Replace(',', '.');

        if (n.Length == 0)

        {

            return null;

        }

        // Invariant culture makes the point the decimal separator whatever the machine's culture.
        if (!double.TryParse(n, NumberStyles.Float, CultureInfo.InvariantCulture, out double d))

        {

            return null;

        }

        return d;

    }

    /// <summary>
    /// Column 0 is the layer name column, the same column the lower grid mirrors.
    /// </summary>
    private string SatirAdi(int e) => HucreMetni(this.ustTablo.Rows[e], 0);
}
