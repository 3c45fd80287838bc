/*
 * Edits the project's free field photos in a grid whose rows hold a section label, a read-only
 * file path and a caption. The constructor builds display labels for the sections, fills the
 * section combo column and loads the saved photos. Oku turns the rows back into SerbestFotograf
 * objects. Every add, delete, move or cell edit calls Durumu to preview the result. Rows reach the
 * project only through Kaydet, but the placement combo writes to the project as soon as it
 * changes.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QuadeLin.Ortak;
using BrireVio.Models;

namespace BrireVio;

/// <summary>
/// Serbest saha fotoğraflarını rapor bölümlerine atayan, sıralayan ve şekil altı
/// açıklamalarını düzenleyen form. Fotoğrafların bölüm içine mi yoksa rapor sonuna mı
/// yerleşeceği de burada seçilir.
/// </summary>
internal sealed class SerbestFotografForm : Form {
    private readonly List<(string Id, string Etiket)> _bolumler;
    private readonly ProjectData _proje;

    private System.ComponentModel.IContainer components;
    private DataGridView _grid;
    private DataGridViewComboBoxColumn colBolum;
    private DataGridViewTextBoxColumn colDosya;
    private DataGridViewTextBoxColumn colAciklama;
    private Label _durum;
    private FlowLayoutPanel flpAlt;
    private Button btnEkle;
    private Button btnSil;
    private Button btnYukari;
    private Button btnAsagi;
    private Button btnTamam;
    private FlowLayoutPanel flpYerlesim;
    private Label lblYerlesim;
    private ComboBox cmbYerlesim;
    private Label lblAciklama;

    public SerbestFotografForm(ProjectData proje,
                               IEnumerable<(string id, string etiket)> bolumler,
                               string bolumKaynagi = "") {
        _proje = proje;
        // Blank ids are dropped and duplicate ids are merged case-insensitively, keeping the first
        // label. A label that does not already start with its id gets the id as a prefix, so
        // ("7.2", "Zemin") shows as "7.2 — Zemin" while "7.2 Zemin" stays as it is.
        _bolumler = bolumler.Where(b => !string.IsNullOrWhiteSpace(b.id))
                           .GroupBy(b => b.id, StringComparer.OrdinalIgnoreCase)
                           .Select(g => (g.Key, g.First().etiket.StartsWith(g.Key + " ", StringComparison.Ordinal)
                                                     ? g.First().etiket : g.Key + " — " + g.First().etiket))
                           .OrderBy(b => b.Item1, BolumKarsilastirici.Ortak)
                           .ToList();
        InitializeComponent();
        if (!string.IsNullOrWhiteSpace(bolumKaynagi)) {
            lblAciklama.Text += "\r\n" + bolumKaynagi;
            lblAciklama.Height = 92;
        }
        // Index 1 means BolumIcine; any other value, or a missing Report or Attachments, selects
        // index 0.
        cmbYerlesim.SelectedIndex =
            proje.Report?.Attachments?.FotografYerlesimi
                == FotografYerlesimi.BolumIcine ? 1 : 0;
        // The handler is attached only after the initial index is set, so opening the form does
        // not write the placement back to the project.
        cmbYerlesim.SelectedIndexChanged += cmbYerlesim_SelectedIndexChanged;

        // These labels follow the "(seçilmedi)" item added in InitializeComponent, and Oku maps a
        // chosen label back to its id by exact text match.
        foreach (var (_, etiket) in _bolumler) colBolum.Items.Add(etiket);
        Yukle();
    }

    private void cmbYerlesim_SelectedIndexChanged(object sender, EventArgs e) {
        if (_proje.Report?.Attachments == null) return;
        _proje.Report.Attachments.FotografYerlesimi =
            cmbYerlesim.SelectedIndex == 1
                ? FotografYerlesimi.BolumIcine
                : FotografYerlesimi.RaporSonu;
    }

    private void _grid_CellValueChanged(object sender, DataGridViewCellEventArgs e) => Durumu();

    // Tek tıklamalı ComboBox durumunda değişiklik hemen işlenmeli.
    private void _grid_CurrentCellDirtyStateChanged(object sender, EventArgs e) {
        if (_grid.IsCurrentCellDirty) _grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
    }

    // Listede olmayan bir bölüm etiketi gibi geçersiz değerlerde hata penceresi gösterilmez.
    private void _grid_DataError(object sender, DataGridViewDataErrorEventArgs e) => e.ThrowException = false;

    private void btnEkle_Click(object sender, EventArgs e) => Ekle();
    private void btnSil_Click(object sender, EventArgs e) => Sil();
    private void btnYukari_Click(object sender, EventArgs e) => Tasi(-1);
    private void btnAsagi_Click(object sender, EventArgs e) => Tasi(1);

    /// <summary>
    /// Rows are written back before the dialog closes; closing the form any other way leaves
    /// FreePhotos unchanged.
    /// </summary>
    private void btnTamam_Click(object sender, EventArgs e) {
        Kaydet();
        DialogResult = DialogResult.OK;
        Close();
    }

    // ------------------------------------------------------------------
    // Listeyle tablo arasında aktarım
    // ------------------------------------------------------------------
    private void Yukle() {
        _grid.Rows.Clear();
        // Rows are shown grouped by section and ordered by Sira within each section, the same
        // order Oku numbers them in.
        foreach (var f in (_proje.Report.Attachments.FreePhotos ?? new List<SerbestFotograf>())
                         .OrderBy(x => x.BolumId, BolumKarsilastirici.Ortak).ThenBy(x => x.Sira)) {
            // When no section matches, FirstOrDefault returns a default tuple with a null label,
            // so an unknown id is shown as raw text. That text is not among the combo's items, and
            // _grid_DataError suppresses the error this causes.
            var etiket = _bolumler.FirstOrDefault(b => string.Equals(b.Id, f.BolumId, StringComparison.OrdinalIgnoreCase))
                                  .Etiket ?? (string.IsNullOrWhiteSpace(f.BolumId) ? "(seçilmedi)" : f.BolumId);
            var i = _grid.Rows.Add(etiket, f.DosyaYolu, f.Aciklama);
            _grid.Rows[i].Tag = f.DosyaYolu;
        }
        Durumu();
    }

    private void Ekle() {
        using var dlg = new OpenFileDialog {
            Title = OrtakDil.Metin("Saha fotoğrafı seç"),
            Filter = OrtakDil.Metin("Resim dosyaları|*.jpg;*.jpeg;*.png|Tüm dosyalar|*.*"),
            Multiselect = true
        };
        if (dlg.ShowDialog(this) != DialogResult.OK) return;
        // New rows start with no section and an empty caption; AllowUserToAddRows is off, so this
        // is the only way rows are added.
        foreach (var yol in dlg.FileNames)
            _grid.Rows.Add("(seçilmedi)", yol, string.Empty);
        Durumu();
    }

    private void Sil() {
        if (_grid.CurrentRow == null) return;
        _grid.Rows.Remove(_grid.CurrentRow);
        Durumu();
    }

    private void Tasi(int yon) {
        var r = _grid.CurrentRow;
        if (r == null) return;
        var hedef = r.Index + yon;
        if (hedef < 0 || hedef >= _grid.Rows.Count) return;
        // Hücre değerleri kopyalanır, satır çıkarılıp yeni konuma eklenir.
        var cells = new object[] { r.Cells[0].Value, r.Cells[1].Value, r.Cells[2].Value };
        // Inserting at hedef after the removal works in both directions: moving row 2 down among
        // four rows removes it and inserts it at index 3, the new end.
        _grid.Rows.Remove(r);
        var yeni = new DataGridViewRow();
        yeni.CreateCells(_grid, cells);
        _grid.Rows.Insert(hedef, yeni);
        _grid.CurrentCell = _grid.Rows[hedef].Cells[0];
        Durumu();
    }

    // ------------------------------------------------------------------
    // Tablodan SerbestFotograf listesine
    // ------------------------------------------------------------------
    private List<SerbestFotograf> Oku() {
        var sonuc = new List<SerbestFotograf>();
        var sayac = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        foreach (DataGridViewRow r in _grid.Rows) {
            var etiket = Convert.ToString(r.Cells["colBolum"].Value) ?? string.Empty;
            // Text that matches no label and is not "(seçilmedi)" is kept as the id itself, so raw
            // ids shown by Yukle survive a save.
            var id = _bolumler.FirstOrDefault(b => b.Etiket == etiket).Id ?? (etiket == "(seçilmedi)" ? string.Empty : etiket);
            var dosya = Convert.ToString(r.Cells["colDosya"].Value) ?? string.Empty;
            var aciklama = Convert.ToString(r.Cells["colAciklama"].Value) ?? string.Empty;
            // Sira counts from zero per id, case-insensitively, in grid order: rows for A, B, A
            // get 0, 0, 1.
            sayac.TryGetValue(id, out var sira);
            sayac[id] = sira + 1;
            sonuc.Add(new SerbestFotograf {
                BolumId = id, DosyaYolu = dosya, Aciklama = aciklama, Sira = sira
            });
        }
        return sonuc;
    }

    private void Kaydet() => _proje.Report.Attachments.FreePhotos = Oku();

    private void Durumu() {
        // The nested initializer assigns into the Report and Attachments objects that ProjectData
        // creates itself, so the preview never touches _proje.
        var gecici = new ProjectData { Report = { Attachments = { FreePhotos = Oku() } } };
        var adet = SerbestFotograflar.Duzen(gecici).Count;
        var uyari = SerbestFotograflar.Uyarilar(gecici);
        // The text turns red when Uyarilar returns any warning and green otherwise, and the count
        // shown comes from Duzen rather than from the number of rows.
        _durum.ForeColor = uyari.Count > 0 ? Color.Firebrick : Color.FromArgb(0, 110, 60);
        _durum.Text = $"{adet} fotoğraf rapora girecek." +
                      (uyari.Count > 0 ? "   " + string.Join("   ", uyari) : string.Empty);
    }

    protected override void Dispose(bool disposing) {
        if (disposing) components?.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// The grid is added to the form's controls first, so WinForms docks it last and the top and
    /// bottom bars take their edges before the grid fills the space left over.
    /// </summary>
    private void InitializeComponent() {
        _grid = new DataGridView();
        colBolum = new DataGridViewComboBoxColumn();
        colDosya = new DataGridViewTextBoxColumn();
        colAciklama = new DataGridViewTextBoxColumn();
        _durum = new Label();
        flpAlt = new FlowLayoutPanel();
        btnEkle = new Button();
        btnSil = new Button();
        btnYukari = new Button();
        btnAsagi = new Button();
        btnTamam = new Button();
        flpYerlesim = new FlowLayoutPanel();
        lblYerlesim = new Label();
        cmbYerlesim = new ComboBox();
        lblAciklama = new Label();
        ((System.ComponentModel.ISupportInitialize)_grid).BeginInit();
        flpAlt.SuspendLayout();
        flpYerlesim.SuspendLayout();
        SuspendLayout();
        //
        // _grid
        //
        _grid.AllowUserToAddRows = false;
        _grid.AllowUserToDeleteRows = false;
        _grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        _grid.Columns.AddRange(new DataGridViewColumn[] { colBolum, colDosya, colAciklama });
        _grid.Dock = DockStyle.Fill;
        _grid.EditMode = DataGridViewEditMode.EditOnEnter;
        _grid.Location = new Point(0, 114);
        _grid.Name = "_grid";
        _grid.RowHeadersVisible = false;
        _grid.Size = new Size(1000, 348);
        _grid.TabIndex = 0;
        _grid.CellValueChanged += _grid_CellValueChanged;
        _grid.CurrentCellDirtyStateChanged += _grid_CurrentCellDirtyStateChanged;
        _grid.DataError += _grid_DataError;
        //
        // colBolum
        //
        colBolum.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
        colBolum.FillWeight = 34f;
        colBolum.FlatStyle = FlatStyle.Flat;
        colBolum.HeaderText = "Rapor bölümü";
        colBolum.Items.AddRange(new object[] { "(seçilmedi)" });
        colBolum.Name = "colBolum";
        //
        // colDosya
        //
        colDosya.FillWeight = 40f;
        colDosya.HeaderText = "Dosya";
        colDosya.Name = "colDosya";
        colDosya.ReadOnly = true;
        //
        // colAciklama
        //
        colAciklama.FillWeight = 26f;
        colAciklama.HeaderText = "Açıklama (şekil altı)";
        colAciklama.Name = "colAciklama";
        //
        // _durum
        //
        _durum.Dock = DockStyle.Bottom;
        _durum.Location = new Point(0, 462);
        _durum.Name = "_durum";
        _durum.Padding = new Padding(10, 4, 10, 4);
        _durum.Size = new Size(1000, 52);
        _durum.TabIndex = 1;
        //
        // flpAlt
        //
        flpAlt.Controls.AddRange(new Control[] { btnEkle, btnSil, btnYukari, btnAsagi, btnTamam });
        flpAlt.Dock = DockStyle.Bottom;
        flpAlt.FlowDirection = FlowDirection.LeftToRight;
        flpAlt.Location = new Point(0, 514);
        flpAlt.Name = "flpAlt";
        flpAlt.Padding = new Padding(10, 8, 10, 8);
        flpAlt.Size = new Size(1000, 46);
        flpAlt.TabIndex = 2;
        //
        // btnEkle
        //
        btnEkle.Location = new Point(13, 11);
        btnEkle.Name = "btnEkle";
        btnEkle.Size = new Size(140, 28);
        btnEkle.TabIndex = 0;
        btnEkle.Text = "Fotoğraf ekle...";
        btnEkle.Click += btnEkle_Click;
        //
        // btnSil
        //
        btnSil.Location = new Point(159, 11);
        btnSil.Name = "btnSil";
        btnSil.Size = new Size(110, 28);
        btnSil.TabIndex = 1;
        btnSil.Text = "Seçiliyi sil";
        btnSil.Click += btnSil_Click;
        //
        // btnYukari
        //
        btnYukari.Location = new Point(275, 11);
        btnYukari.Name = "btnYukari";
        btnYukari.Size = new Size(40, 28);
        btnYukari.TabIndex = 2;
        btnYukari.Text = "▲";
        btnYukari.Click += btnYukari_Click;
        //
        // btnAsagi
        //
        btnAsagi.Location = new Point(321, 11);
        btnAsagi.Name = "btnAsagi";
        btnAsagi.Size = new Size(40, 28);
        btnAsagi.TabIndex = 3;
        btnAsagi.Text = "▼";
        btnAsagi.Click += btnAsagi_Click;
        //
        // btnTamam
        //
        btnTamam.Location = new Point(367, 11);
        btnTamam.Name = "btnTamam";
        btnTamam.Size = new Size(110, 28);
        btnTamam.TabIndex = 4;
        btnTamam.Text = "TAMAM";
        btnTamam.Click += btnTamam_Click;
        //
        // flpYerlesim
        //
        flpYerlesim.Controls.Add(lblYerlesim);
        flpYerlesim.Controls.Add(cmbYerlesim);
        flpYerlesim.Dock = DockStyle.Top;
        flpYerlesim.Location = new Point(0, 74);
        flpYerlesim.Name = "flpYerlesim";
        flpYerlesim.Padding = new Padding(10, 6, 10, 2);
        flpYerlesim.Size = new Size(1000, 40);
        flpYerlesim.TabIndex = 3;
        flpYerlesim.WrapContents = false;
        //
        // lblYerlesim
        //
        lblYerlesim.AutoSize = true;
        lblYerlesim.Location = new Point(13, 6);
        lblYerlesim.Name = "lblYerlesim";
        lblYerlesim.Padding = new Padding(0, 6, 6, 0);
        lblYerlesim.Size = new Size(70, 21);
        lblYerlesim.TabIndex = 0;
        lblYerlesim.Text = "Yerleşim:";
        //
        // cmbYerlesim
        //
        cmbYerlesim.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbYerlesim.Items.AddRange(new object[] {
            "Rapor SONUNA, bölüm başlıklarıyla gruplanmış",
            "İLGİLİ BÖLÜMÜN SONUNA (varsayılan — doğrulamalı; yerleşemezse rapor sonuna eklenir ve söylenir)"
        });
        cmbYerlesim.Location = new Point(89, 9);
        cmbYerlesim.Name = "cmbYerlesim";
        cmbYerlesim.Size = new Size(420, 23);
        cmbYerlesim.TabIndex = 1;
        //
        // lblAciklama
        //
        lblAciklama.Dock = DockStyle.Top;
        lblAciklama.Location = new Point(0, 0);
        lblAciklama.Name = "lblAciklama";
        lblAciklama.Padding = new Padding(10, 8, 10, 4);
        lblAciklama.Size = new Size(1000, 74);
        lblAciklama.TabIndex = 4;
        lblAciklama.Text = "İstediğiniz bölüme istediğiniz sayıda fotoğraf ekleyebilirsiniz. Fotoğraflar SEÇTİĞİNİZ BÖLÜMÜN SONUNA girer ve \"Foto 7.2-1\" biçiminde numaralanır.\r\nFotoğraflar proje dosyasına GÖMÜLÜR; kayıt başka bilgisayarda açıldığında da görünür (toplam resim boyutu sınırına tabidir).";
        //
        // SerbestFotografForm
        //
        AcceptButton = btnTamam;
        ClientSize = new Size(1000, 560);
        Controls.Add(_grid);
        Controls.Add(_durum);
        Controls.Add(flpAlt);
        Controls.Add(flpYerlesim);
        Controls.Add(lblAciklama);
        MinimumSize = new Size(760, 420);
        Name = "SerbestFotografForm";
        StartPosition = FormStartPosition.CenterParent;
        Text = "Saha Fotoğrafları — bölüme göre";
        ((System.ComponentModel.ISupportInitialize)_grid).EndInit();
        flpAlt.ResumeLayout(false);
        flpYerlesim.ResumeLayout(false);
        flpYerlesim.PerformLayout();
        ResumeLayout(false);
    }
}
