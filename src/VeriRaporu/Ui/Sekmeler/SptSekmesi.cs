/*
 * Shows the SPT records of the selected borehole in an editable grid and writes every edit back to
 * the model. Yukle fills the grid from the model in depth order. Cell edits, row removals and
 * shortcuts each call GridiModeleYaz, which rebuilds the whole Sptler list from the grid, then
 * refills the read-only N and grain-state columns, and finally calls Degisti. The _yukleniyor flag
 * is shared by all these paths: it is set whenever code writes cells itself, so the
 * CellValueChanged that those writes raise does not start another rebuild in the middle of a loop.
 */
using VeriRaporu.Hesap;
using VeriRaporu.Model;

namespace VeriRaporu.Ui.Sekmeler;

/// <summary>SPT sekmesi — derinlik başına darbe sayıları, refü ve numune.</summary>
public class SptSekmesi : SekmeTabani
{
    private Panel ustPanel;
    private Label baslikEtiketi;
    private Button satirEkleButonu;
    private Button silButonu;
    private DataGridView grid;
    private Label notEtiketi;
    private DataGridViewTextBoxColumn derinlikSutunu;
    private DataGridViewTextBoxColumn n0_15Sutunu;
    private DataGridViewTextBoxColumn n15_30Sutunu;
    private DataGridViewTextBoxColumn n30_45Sutunu;
    private DataGridViewTextBoxColumn nSutunu;
    private DataGridViewCheckBoxColumn refuSutunu;
    private DataGridViewTextBoxColumn penetrasyonSutunu;
    private DataGridViewCheckBoxColumn numuneSutunu;
    private DataGridViewTextBoxColumn taneHaliSutunu;
    public SptSekmesi()
    {
        InitializeComponent();
        grid.AutoGenerateColumns = false;
        // Once a shortcut has been applied, KisayolUygulandi is called to sync the model.
        GridYardim.KisayollariBagla(grid, KisayolUygulandi);
        // The two names passed here are the Name values of the depth and penetration columns.
        GridYardim.SayiHucreleriniRenklendir(grid, new[] { Localization.UiText.OR(), Localization.UiText.pf() });
    }

    private VeriRaporu.Model.Sondaj? SeciliSondaj => _durum?.SeciliSondaj;

    public override void Yukle()
    {
        if (_durum is null) return;
        _yukleniyor = true;
        try
        {
            grid.Rows.Clear();
            var d = SeciliSondaj;
            // With no borehole the grid stays cleared, and both the grid and the add button are
            // disabled.
            grid.Enabled = d is not null;
            satirEkleButonu.Enabled = d is not null;
            if (d is null) return;
            foreach (var s in d.Sptler.OrderBy(x => x.DerinlikM))
            {
                int i = grid.Rows.Add();
                var row = grid.Rows[i];
                row.Cells[derinlikSutunu.Index].Value = GridYardim.FormatNumber(s.DerinlikM, Localization.UiText.bn());
                // Stored text, such as a refusal entry, wins over the number. A zero is shown only
                // if a later stage has blows. For example, N0_15=0 and N15_30=12 shows "0" here,
                // while all zeros shows the be() text.
                row.Cells[n0_15Sutunu.Index].Value = !string.IsNullOrWhiteSpace(s.N0_15Metin)
                    ? s.N0_15Metin
                    : (s.N0_15 > 0 || s.N15_30 > 0 ? s.N0_15.ToString() : Localization.UiText.be());
                row.Cells[n15_30Sutunu.Index].Value = !string.IsNullOrWhiteSpace(s.N15_30Metin)
                    ? s.N15_30Metin
                    : (s.N15_30 > 0 || s.N30_45 > 0 ? s.N15_30.ToString() : Localization.UiText.be());
                row.Cells[n30_45Sutunu.Index].Value = !string.IsNullOrWhiteSpace(s.N30_45Metin)
                    ? s.N30_45Metin
                    : (s.N30_45 > 0 ? s.N30_45.ToString() : Localization.UiText.be());
                row.Cells[refuSutunu.Index].Value = s.Refu;
                row.Cells[penetrasyonSutunu.Index].Value = s.RefuPenetrasyonCm > 0
                    ? s.RefuPenetrasyonCm.ToString() : Localization.UiText.be();
                row.Cells[numuneSutunu.Index].Value = s.NumuneAlindi;
                Türetileni_yaz(row, d, s);
            }
        }
        finally { _yukleniyor = false; }
    }

    /// <summary>Türetilen sütunları yazar: N ve tane hali (ilgili tabakadan).</summary>
    private void Türetileni_yaz(DataGridViewRow row, VeriRaporu.Model.Sondaj d, VeriRaporu.Model.SptKaydi s)
    {
        row.Cells[nSutunu.Index].Value = SptGosterim.NMetni(s);
        // The layer is found at the middle of the 0.45 m driven span, so a record at 3.00 m looks
        // up the layer at 3.225 m.
        var tab = d.TabakaBul(s.DerinlikM + 0.225);
        // If there is no layer or it has no USCS code, the DI() text is shown. A rock layer gets a
        // fixed pair of texts. Otherwise the word depends on whether the USCS class is
        // fine-grained.
        row.Cells[taneHaliSutunu.Index].Value = tab is null || string.IsNullOrWhiteSpace(tab.Uscs)
            ? Localization.UiText.DI()
            : (tab.KayaMi
                ? QuadeLin.Ortak.OrtakDil.Sec(Localization.UiText.pG(), Localization.UiText.pg())
                : SptGosterim.Sozcuk(s, UscsSiniflama.InceDaneliMi(tab.Uscs)));
    }

    /// <summary>Grid → model (N0-15/N15-30/N30-45 + Refu/Numune).</summary>
    private void GridiModeleYaz()
    {
        var d = SeciliSondaj;
        if (d is null) return;
        // Rows whose depth does not parse are left in the grid but dropped from the model.
        d.Sptler.Clear();
        foreach (DataGridViewRow row in grid.Rows)
        {
            if (row.IsNewRow) continue;
            var der = GridYardim.ParseNumber(row.Cells[derinlikSutunu.Index].Value);
            if (der is null) continue;
            var s = new SptKaydi
            {
                DerinlikM = der.Value,
                Refu = GridYardim.Bayrak(row.Cells[refuSutunu.Index].Value),
                RefuPenetrasyonCm = GridYardim.ParseInt(row.Cells[penetrasyonSutunu.Index].Value) ?? 0,
                NumuneAlindi = GridYardim.Bayrak(row.Cells[numuneSutunu.Index].Value),
            };
            (s.N0_15, s.N0_15Metin) = KademeDüzenle(row.Cells[n0_15Sutunu.Index].Value, s);
            (s.N15_30, s.N15_30Metin) = KademeDüzenle(row.Cells[n15_30Sutunu.Index].Value, s);
            (s.N30_45, s.N30_45Metin) = KademeDüzenle(row.Cells[n30_45Sutunu.Index].Value, s);
            // This runs after the three KademeDüzenle calls, because those can set Refu from
            // refusal text.
            Refü_senkronu(row, s);
            d.Sptler.Add(s);
        }
        d.Sptler.Sort((x, y) => x.DerinlikM.CompareTo(y.DerinlikM));
        // In this second pass only the derived cells are rewritten. The guard keeps those writes
        // from raising another rebuild.
        _yukleniyor = true;
        try
        {
            foreach (DataGridViewRow row in grid.Rows)
            {
                if (row.IsNewRow) continue;
                var der = GridYardim.ParseNumber(row.Cells[derinlikSutunu.Index].Value);
                // Rows are matched by depth within 1e-6. When two rows share a depth, both show
                // the derived values of the first record.
                var s = der is null ? null : d.Sptler.FirstOrDefault(x => Math.Abs(x.DerinlikM - der.Value) < 0.000001);
                if (s is null)
                {
                    row.Cells[nSutunu.Index].Value = Localization.UiText.be();
                    row.Cells[taneHaliSutunu.Index].Value = Localization.UiText.be();
                    continue;
                }
                Türetileni_yaz(row, d, s);
            }
        }
        finally { _yukleniyor = false; }
    }

    /// <summary>Bir N hücresini modele çevirir: sayıysa yuvarlanmış sayı; değilse
    /// kademe çözülür, refü bilgisi kayda yazılır ve metin olduğu gibi saklanır.</summary>
    private static (int N, string? Metin) KademeDüzenle(object? hucre, VeriRaporu.Model.SptKaydi d)
    {
        var s = GridYardim.Metin(hucre);
        // An empty cell gives 0 with no text.
        if (s.Length == 0) return (0, null);
        var sayi = GridYardim.ParseNumber(s);
        // Rounding uses the banker's default, so "12.6" gives 13 and "12.5" gives 12.
        if (sayi is not null) return ((int)Math.Round(sayi.Value), null); // "50" → 50
        var (_, n, refu, pen) = SptGosterim.KademeCoz(s);
        // Refusal found in the text is copied to the record. Penetration is copied only when it is
        // positive, so an existing value is kept otherwise.
        if (refu)
        {
            d.Refu = true;
            if (pen > 0) d.RefuPenetrasyonCm = pen;
        }
        return (n, s); // metin olduğu gibi
    }

    /// <summary>Refü varsa satırdaki refü ve penetrasyon hücrelerini kayda hizalar.</summary>
    private void Refü_senkronu(DataGridViewRow row, VeriRaporu.Model.SptKaydi s)
    {
        if (!s.Refu) return;
        // The earlier flag value is restored rather than cleared, because writing these cells
        // would otherwise raise CellValueChanged and start a nested GridiModeleYaz.
        bool önce = _yukleniyor;
        _yukleniyor = true;
        try
        {
            if (!GridYardim.Bayrak(row.Cells[refuSutunu.Index].Value))
                row.Cells[refuSutunu.Index].Value = true;
            var ceza = s.RefuPenetrasyonCm > 0 ? s.RefuPenetrasyonCm.ToString() : Localization.UiText.be();
            // The cell is written only when the text is non-empty and differs from the cell, which
            // avoids pointless edits.
            if (ceza.Length > 0 && GridYardim.Metin(row.Cells[penetrasyonSutunu.Index].Value) != ceza)
                row.Cells[penetrasyonSutunu.Index].Value = ceza;
        }
        finally { _yukleniyor = önce; }
    }

    /// <summary>Türetilen sütunları (N / Tane hali) tabaka sınırlarına göre yeniden hesaplar.</summary>
    public void TuretilenleriTazele()
    {
        // This is the public way to refresh the derived columns after the layers change. It does
        // nothing without a borehole.
        if (SeciliSondaj is not null) GridiModeleYaz(); // ızgara → model
    }

    private void KisayolUygulandi()
    {
        if (_yukleniyor) return;
        // A snapshot is taken before a shortcut edit. Plain cell edits below do not take one.
        _durum?.AnlikGoruntuAl();
        GridiModeleYaz();
        Degisti();
    }

    private void Grid_CellValueChanged(object? sender, DataGridViewCellEventArgs d)
    {
        if (_yukleniyor || d.RowIndex < 0) return;
        GridiModeleYaz();
        Degisti();
    }

    private void Grid_RowsRemoved(object? sender, DataGridViewRowsRemovedEventArgs d)
    {
        if (_yukleniyor) return;
        GridiModeleYaz();
        Degisti();
    }

    /// <summary>Onay kutusu değişikliği tek tıkta işlensin.</summary>
    private void Grid_CurrentCellDirtyStateChanged(object? sender, EventArgs d)
    {
        // Committing at once makes a checkbox click raise CellValueChanged immediately, rather
        // than only when the cell loses focus.
        if (grid.IsCurrentCellDirty && grid.CurrentCell is DataGridViewCheckBoxCell)
            grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
    }

    private void SilButonu_Click(object? sender, EventArgs d)
    {
        // Any rows this removes raise RowsRemoved, which rebuilds the model.
        GridYardim.SeciliSatirlariSil(grid);
    }

    private void SatirEkleButonu_Click(object? sender, EventArgs d)
    {
        if (_durum is null || SeciliSondaj is not { } sondaj) return;
        // Sondaji derinligine gore standard 1,50 m aralikli gridi ekler
        // (ayni derinlikli kayit zaten varsa atlanir).
        if (sondaj.DerinlikM <= 0) { Dialogs.MessageHelper.ShowMessage(Localization.UiText.pH(), Localization.UiText.ph()); return; }
        _durum.AnlikGoruntuAl();
        // Pending grid edits are flushed first, so the duplicate check below sees them.
        GridiModeleYaz(); // onceki grid duzenlemeleri modele islensin
        int eklenen = 0;
        // Each 0.45 m test must fit inside the borehole. For a 6.00 m borehole this adds 1.50,
        // 3.00 and 4.50; it stops at 6.00 because 6.45 > 6. Rounding to two decimals stops
        // floating-point drift.
        for (double der = 1.50; der + 0.45 <= sondaj.DerinlikM + 1e-9; der = Math.Round(der + 1.50, 2))
        {
            // A depth within 0.05 m of an existing record counts as already present.
            if (sondaj.Sptler.Any(x => Math.Abs(x.DerinlikM - der) < 0.05)) continue;
            sondaj.Sptler.Add(new VeriRaporu.Model.SptKaydi { DerinlikM = der });
            eklenen++;
        }
        sondaj.Sptler.Sort((x, y) => x.DerinlikM.CompareTo(y.DerinlikM));
        // The grid is reloaded from the model, because the records were added to the model and not
        // to the grid.
        Yukle();
        Degisti();
        if (eklenen == 0) Dialogs.MessageHelper.ShowMessage(Localization.UiText.pI(), Localization.UiText.ph());
    }
    /// <summary>
    /// Builds the designer layout. The order in AddRange fixes the column indices used above. The N
    /// and grain-state columns are read-only and shaded because their values are only written by
    /// Türetileni_yaz.
    /// </summary>
    private void InitializeComponent()
    {
        this.ustPanel = new Panel();
        this.baslikEtiketi = new Label();
        this.silButonu = new Button();
        this.satirEkleButonu = new Button();
        this.grid = new DataGridView();
        this.derinlikSutunu = new DataGridViewTextBoxColumn();
        this.n0_15Sutunu = new DataGridViewTextBoxColumn();
        this.n15_30Sutunu = new DataGridViewTextBoxColumn();
        this.n30_45Sutunu = new DataGridViewTextBoxColumn();
        this.nSutunu = new DataGridViewTextBoxColumn();
        this.refuSutunu = new DataGridViewCheckBoxColumn();
        this.penetrasyonSutunu = new DataGridViewTextBoxColumn();
        this.numuneSutunu = new DataGridViewCheckBoxColumn();
        this.taneHaliSutunu = new DataGridViewTextBoxColumn();
        this.notEtiketi = new Label();
        ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
        SuspendLayout();
        // 
        // ustPanel
        // 
        this.ustPanel.Dock = DockStyle.Top;
        this.ustPanel.Height = 50;
        this.ustPanel.BackColor = Color.FromArgb(242, 246, 249);
        this.ustPanel.Name = Localization.UiText.ir();
        // 
        // baslikEtiketi
        // 
        this.baslikEtiketi.Dock = DockStyle.Fill;
        this.baslikEtiketi.Padding = new Padding(14, 0, 0, 0);
        this.baslikEtiketi.Font = new Font(Localization.UiText.aR(), 10.5f, FontStyle.Bold);
        this.baslikEtiketi.ForeColor = Color.FromArgb(31, 55, 79);
        this.baslikEtiketi.TextAlign = ContentAlignment.MiddleLeft;
        this.baslikEtiketi.Text = Localization.UiText.pi();
        this.baslikEtiketi.Name = Localization.UiText.LR();
        // 
        // silButonu
        // 
        this.silButonu.Dock = DockStyle.Right;
        this.silButonu.Width = 110;
        this.silButonu.Text = Localization.UiText.OP();
        this.silButonu.Name = Localization.UiText.ct();
        this.silButonu.FlatStyle = FlatStyle.Flat;
        this.silButonu.Margin = new Padding(4);
        this.silButonu.BackColor = Color.FromArgb(192, 57, 43);
        this.silButonu.ForeColor = Color.White;
        this.silButonu.Click += this.SilButonu_Click;
        // 
        // satirEkleButonu
        // 
        this.satirEkleButonu.Dock = DockStyle.Right;
        this.satirEkleButonu.Width = 200;
        this.satirEkleButonu.Text = Localization.UiText.pJ();
        this.satirEkleButonu.Name = Localization.UiText.pj();
        this.satirEkleButonu.FlatStyle = FlatStyle.Flat;
        this.satirEkleButonu.Margin = new Padding(4);
        this.satirEkleButonu.BackColor = Color.White;
        this.satirEkleButonu.Click += this.SatirEkleButonu_Click;
        // 
        // ustPanel
        // 
        this.ustPanel.Controls.Add(this.baslikEtiketi);
        this.ustPanel.Controls.Add(this.silButonu);
        this.ustPanel.Controls.Add(this.satirEkleButonu);
        // 
        // derinlikSutunu
        // 
        this.derinlikSutunu.Name = Localization.UiText.OR();
        this.derinlikSutunu.HeaderText = Localization.UiText.FG();
        this.derinlikSutunu.FillWeight = 55;
        this.derinlikSutunu.SortMode = DataGridViewColumnSortMode.NotSortable;
        // 
        // n0_15Sutunu
        // 
        this.n0_15Sutunu.Name = Localization.UiText.pK();
        this.n0_15Sutunu.HeaderText = Localization.UiText.pk();
        this.n0_15Sutunu.FillWeight = 40;
        this.n0_15Sutunu.SortMode = DataGridViewColumnSortMode.NotSortable;
        // 
        // n15_30Sutunu
        // 
        this.n15_30Sutunu.Name = Localization.UiText.pL();
        this.n15_30Sutunu.HeaderText = Localization.UiText.pl();
        this.n15_30Sutunu.FillWeight = 40;
        this.n15_30Sutunu.SortMode = DataGridViewColumnSortMode.NotSortable;
        // 
        // n30_45Sutunu
        // 
        this.n30_45Sutunu.Name = Localization.UiText.pM();
        this.n30_45Sutunu.HeaderText = Localization.UiText.pm();
        this.n30_45Sutunu.FillWeight = 40;
        this.n30_45Sutunu.SortMode = DataGridViewColumnSortMode.NotSortable;
        // 
        // nSutunu
        // 
        this.nSutunu.Name = Localization.UiText.pN();
        this.nSutunu.HeaderText = Localization.UiText.cn();
        this.nSutunu.FillWeight = 40;
        this.nSutunu.SortMode = DataGridViewColumnSortMode.NotSortable;
        this.nSutunu.ReadOnly = true;
        this.nSutunu.DefaultCellStyle.BackColor = Color.FromArgb(242, 243, 245);
        // 
        // refuSutunu
        // 
        this.refuSutunu.Name = Localization.UiText.pn();
        this.refuSutunu.HeaderText = Localization.UiText.pO();
        this.refuSutunu.FillWeight = 35;
        this.refuSutunu.SortMode = DataGridViewColumnSortMode.NotSortable;
        // 
        // penetrasyonSutunu
        // 
        this.penetrasyonSutunu.Name = Localization.UiText.pf();
        this.penetrasyonSutunu.HeaderText = Localization.UiText.po();
        this.penetrasyonSutunu.FillWeight = 50;
        this.penetrasyonSutunu.SortMode = DataGridViewColumnSortMode.NotSortable;
        // 
        // numuneSutunu
        // 
        this.numuneSutunu.Name = Localization.UiText.pP();
        this.numuneSutunu.HeaderText = Localization.UiText.pp();
        this.numuneSutunu.FillWeight = 45;
        this.numuneSutunu.SortMode = DataGridViewColumnSortMode.NotSortable;
        // 
        // taneHaliSutunu
        // 
        this.taneHaliSutunu.Name = Localization.UiText.pQ();
        this.taneHaliSutunu.HeaderText = Localization.UiText.pq();
        this.taneHaliSutunu.FillWeight = 90;
        this.taneHaliSutunu.SortMode = DataGridViewColumnSortMode.NotSortable;
        this.taneHaliSutunu.ReadOnly = true;
        this.taneHaliSutunu.DefaultCellStyle.BackColor = Color.FromArgb(242, 243, 245);
        // 
        // grid
        // 
        this.grid.AllowUserToAddRows = true;
        this.grid.AllowUserToDeleteRows = true;
        this.grid.AllowUserToResizeRows = false;
        this.grid.AutoGenerateColumns = false;
        this.grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        this.grid.BackgroundColor = Color.FromArgb(246, 248, 250);
        this.grid.BorderStyle = BorderStyle.None;
        this.grid.ColumnHeadersHeight = 34;
        this.grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        this.grid.EnableHeadersVisualStyles = false;
        this.grid.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(31, 55, 79);
        this.grid.ColumnHeadersDefaultCellStyle.ForeColor = Color.White;
        this.grid.ColumnHeadersDefaultCellStyle.Font = new Font(Localization.UiText.aR(), 9f, FontStyle.Bold);
        this.grid.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;
        this.grid.DefaultCellStyle.SelectionBackColor = Color.FromArgb(52, 152, 219);
        this.grid.DefaultCellStyle.SelectionForeColor = Color.White;
        this.grid.AlternatingRowsDefaultCellStyle.BackColor = Color.FromArgb(235, 242, 247);
        this.grid.RowHeadersVisible = false;
        this.grid.RowTemplate.Height = 29;
        this.grid.SelectionMode = DataGridViewSelectionMode.CellSelect;
        this.grid.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
        this.grid.Dock = DockStyle.Fill;
        this.grid.Name = Localization.UiText.oO();
        this.grid.TabIndex = 1;
        this.grid.Columns.AddRange(new DataGridViewColumn[] { this.derinlikSutunu, this.n0_15Sutunu, this.n15_30Sutunu, this.n30_45Sutunu, this.nSutunu, this.refuSutunu, this.penetrasyonSutunu, this.numuneSutunu, this.taneHaliSutunu });
        this.grid.CellValueChanged += this.Grid_CellValueChanged;
        this.grid.RowsRemoved += this.Grid_RowsRemoved;
        this.grid.CurrentCellDirtyStateChanged += this.Grid_CurrentCellDirtyStateChanged;
        // 
        // notEtiketi
        // 
        this.notEtiketi.Dock = DockStyle.Bottom;
        this.notEtiketi.Height = 30;
        this.notEtiketi.Padding = new Padding(8, 4, 8, 4);
        this.notEtiketi.ForeColor = Color.FromArgb(110, 120, 132);
        this.notEtiketi.Text = Localization.UiText.pR();
        this.notEtiketi.Name = Localization.UiText.gk();
        // 
        // SptSekmesi
        // 
        Controls.Add(this.grid);
        Controls.Add(this.notEtiketi);
        Controls.Add(this.ustPanel);
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.FromArgb(238, 243, 247);
        Name = Localization.UiText.pr();
        Size = new Size(1000, 700);
        ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
        ResumeLayout(false);
    }
}
