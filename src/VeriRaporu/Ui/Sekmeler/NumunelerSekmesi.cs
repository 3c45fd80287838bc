/*
 * Shows the selected borehole's samples in an editable grid and keeps the model's sample list in
 * step with it. Yukle fills the grid from the model, sorted by top depth. A cell edit, a row
 * removal or a shortcut edit rebuilds the whole list through Topla, which then writes numbers and
 * identifiers back and publishes the change through Degisti. The inherited _yukleniyor flag is
 * raised around every programmatic cell write, so those writes do not loop back into Topla. A
 * toolbar command turns SPT records marked as sampled into 0.45 m samples, skipping depths already
 * covered, and then reloads the grid.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dialogs;
using QuadeLin.Ortak;
using VeriRaporu.Kopru;
using VeriRaporu.Model;

namespace VeriRaporu.Ui.Sekmeler;

/// <summary>
/// Numuneler sekmesi: örnek derinlikleri (numune kutusu derinlik intervalleri),
/// SPT numune aralıkları veya serbest girilen örnekler.
/// </summary>
public class NumunelerSekmesi : SekmeTabani
{
    /// <summary>
    /// Position in this array is the NumuneTuru value, so it must keep the enum's order and match
    /// the _tur combo items. Index 0 is the empty choice.
    /// </summary>
    private static readonly string[] NumuneTurleri = { "", ModelDiller.KarotNumunesi, ModelDiller.SporCantasiNumunesi, ModelDiller.ElleAlinanNumune, ModelDiller.UdSpt, ModelDiller.IncelmisCidarliSpt, ModelDiller.SerbestKayit };

    private Panel _araCubuk;
    private Label _baslik;
    private Button _sptDondur;
    private Button _sil;
    private DataGridView _grid;
    private Label _ipucu;

    /// <summary>
    /// Handlers read and write cells through each column's Index, not a fixed position. The items
    /// of this combo are the same texts, in the same order, as NumuneTurleri, so a shown value maps
    /// straight back to its enum value.
    /// </summary>
    private DataGridViewComboBoxColumn _tur;
    private DataGridViewTextBoxColumn _no;
    private DataGridViewTextBoxColumn _ust;
    private DataGridViewTextBoxColumn _alt;
    private DataGridViewComboBoxColumn _kalite;
    private DataGridViewComboBoxColumn _kategori;
    private DataGridViewCheckBoxColumn _alinamadi;
    private DataGridViewTextBoxColumn _tarih;
    private DataGridViewTextBoxColumn _aciklama;
    /// <summary>
    /// Read-only column filled from Numune.Kimlik. Topla never parses it back into the model.
    /// </summary>
    private DataGridViewTextBoxColumn _kimlik;

    public NumunelerSekmesi()
    {
        InitializeComponent();

        _grid.AutoGenerateColumns = false;
        GridYardim.KisayollariBagla(_grid, KisayolDegisimi);
        GridYardim.SayiHucreleriniRenklendir(_grid, new[] { ModelSabitleri.SegUstSinir, ModelSabitleri.SegAltSinir, ModelSabitleri.SegNo });
    }

    /// <summary>
    /// Null when no state is bound or no borehole is selected. Yukle, Topla and the SPT command
    /// return early in that case.
    /// </summary>
    private Sondaj? Sondaj => _durum?.SeciliSondaj;

    private static NumuneTuru TurOku(object? d)
    {
        // A value not found, including one differing other than by case, reads as the default
        // type.
        int i = Array.IndexOf(NumuneTurleri, GridYardim.Metin(d).ToUpperInvariant());
        // default is enum value 0, the empty choice at index 0. An empty cell text also lands on
        // index 0.
        return i < 0 ? default : (NumuneTuru)i;
    }

    public override void Yukle()
    {
        if (_durum == null) return;
        // Filling cells raises CellValueChanged. The flag keeps those events from rebuilding the
        // model and publishing a change.
        _yukleniyor = true;
        try
        {
            _grid.Rows.Clear();
            Sondaj? s = Sondaj;
            // With no borehole selected, the grid stays empty and both the grid and the SPT button
            // are disabled.
            _grid.Enabled = s != null;
            _sptDondur.Enabled = s != null;

            if (s == null) return;

            // Rows are shown by top depth. Topla later rebuilds the list in this row order.
            foreach (Numune n in s.Numuneler.OrderBy(x => x.UstM))
            {
                int i = _grid.Rows.Add();
                DataGridViewRow r = _grid.Rows[i];
                // Reverse of TurOku: the enum value picks the combo text by position.
                r.Cells[_tur.Index].Value = NumuneTurleri[(int)n.Tur];
                // A number or quality class of zero or less is shown as the undetermined marker
                // rather than 0.
                r.Cells[_no.Index].Value = n.No > 0 ? n.No.ToString() : ModelDiller.BelirsizDeger;
                r.Cells[_ust.Index].Value = GridYardim.FormatNumber(n.UstM, ModelSabitleri.DerinlikBicimi);
                r.Cells[_alt.Index].Value = GridYardim.FormatNumber(n.AltM, ModelSabitleri.DerinlikBicimi);
                r.Cells[_kalite.Index].Value = n.KaliteSinifi > 0 ? n.KaliteSinifi.ToString() : ModelDiller.BelirsizDeger;
                r.Cells[_kategori.Index].Value = n.Kategori;
                r.Cells[_alinamadi.Index].Value = n.Alinamadi;
                r.Cells[_tarih.Index].Value = n.Tarih;
                r.Cells[_aciklama.Index].Value = n.Aciklama;
                r.Cells[_kimlik.Index].Value = n.Kimlik(s);
            }
        }
        finally
        {
            _yukleniyor = false;
        }
    }

    private void Topla()
    {
        Sondaj? s = Sondaj;
        if (s == null) return;

        // The list is rebuilt from the grid on every edit. Rows with no top depth, no bottom depth
        // and no type are left out.
        s.Numuneler.Clear();
        foreach (DataGridViewRow r in _grid.Rows)
        {
            // The template row at the bottom exists because AllowUserToAddRows is true, and it
            // holds no sample.
            if (r.IsNewRow) continue;
            double? ust = GridYardim.ParseNumber(r.Cells[_ust.Index].Value);
            double? alt = GridYardim.ParseNumber(r.Cells[_alt.Index].Value);
            string tur = GridYardim.Metin(r.Cells[_tur.Index].Value);
            if (ust == null && alt == null && tur.Length == 0) continue;

            // A blank bottom depth falls back to the top depth. For example, top 2.5 with an empty
            // bottom gives AltM 2.5. A row with only a type set gets 0 for both depths.
            s.Numuneler.Add(new Numune
            {
                Tur = TurOku(tur),
                No = GridYardim.ParseInt(r.Cells[_no.Index].Value) ?? 0,
                UstM = ust ?? 0,
                AltM = alt ?? ust ?? 0,
                KaliteSinifi = GridYardim.ParseInt(r.Cells[_kalite.Index].Value) ?? 0,
                Kategori = GridYardim.Metin(r.Cells[_kategori.Index].Value).ToUpperInvariant(),
                Alinamadi = GridYardim.Bayrak(r.Cells[_alinamadi.Index].Value),
                Tarih = GridYardim.Metin(r.Cells[_tarih.Index].Value),
                Aciklama = GridYardim.Metin(r.Cells[_aciklama.Index].Value),
            });
        }

        // This second pass writes identifiers and numbers back. It skips the same empty rows as
        // the first pass, so sira stays aligned with the list as long as that list keeps grid
        // order.
        VeriRaporuProjeDosyasi.NumaralariTamamla(s.Numuneler);

        // Writing cells would otherwise re-enter Topla through CellValueChanged.
        _yukleniyor = true;
        try
        {
            List<Numune> numuneler = s.Numuneler.ToList();
            int sira = 0;
            foreach (DataGridViewRow r in _grid.Rows)
            {
                if (r.IsNewRow) continue;
                double? ust = GridYardim.ParseNumber(r.Cells[_ust.Index].Value);
                string tur = GridYardim.Metin(r.Cells[_tur.Index].Value);
                if (ust == null && GridYardim.ParseNumber(r.Cells[_alt.Index].Value) == null && tur.Length == 0)
                {
                    // Rows left out of the list show the undetermined marker as their identifier.
                    r.Cells[_kimlik.Index].Value = ModelDiller.BelirsizDeger;
                    continue;
                }
                // The bounds check keeps sira inside the list even if the row count and list count
                // differ.
                if (sira < numuneler.Count)
                {
                    r.Cells[_kimlik.Index].Value = numuneler[sira].Kimlik(s);
                    // A number of zero or less leaves the cell as the user typed it.
                    if (numuneler[sira].No > 0) r.Cells[_no.Index].Value = numuneler[sira].No.ToString();
                }
                sira++;
            }
        }
        finally
        {
            _yukleniyor = false;
        }
    }

    private void KisayolDegisimi()
    {
        // Shortcut edits take an undo snapshot first. Plain cell edits do not.
        if (_yukleniyor) return;
        // The snapshot comes before the rebuild, so undo returns to the state before the shortcut
        // edit.
        _durum?.AnlikGoruntuAl();
        Topla();
        Degisti();
    }

    private void Grid_Degisim(object? sender, DataGridViewCellEventArgs e)
    {
        // A negative row index means a header cell, which holds no sample data.
        if (_yukleniyor || e.RowIndex < 0) return;
        Topla();
        Degisti();
    }

    private void Grid_Silindi(object? sender, DataGridViewRowsRemovedEventArgs e)
    {
        // RowsRemoved also fires from _grid.Rows.Clear inside Yukle. The flag keeps that clear
        // from emptying the model.
        if (_yukleniyor) return;
        Topla();
        Degisti();
    }

    /// <summary>Combo / onay kutusu hücresi tek tıkla kapanmayabilir; değişimi hemen gönder.</summary>
    private void Grid_GecerliHucreDegisti(object? sender, EventArgs e)
    {
        // Combo and check box cells only raise CellValueChanged once committed. Committing on the
        // dirty flag applies the change at once.
        if (!_grid.IsCurrentCellDirty) return;
        // Text cells are left to commit in the normal way when the user leaves the cell.
        if (_grid.CurrentCell is DataGridViewCheckBoxCell or DataGridViewComboBoxCell)
            _grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
    }

    private void Sil_Click(object? sender, EventArgs e) => GridYardim.SeciliSatirlariSil(_grid);

    /// <summary>
    /// Numune alınmış SPT kayıtlarını numune kutusu varsayılan boyunda
    /// (0.45 m) numuneye çevirir. Üst derinliği mevcut bir karot / spor çantası
    /// numunesine denk gelenler atlanır; açıklamaya ibare düşer.
    /// </summary>
    private void DondurSpt_Click(object? sender, EventArgs e)
    {
        Sondaj? s = Sondaj;
        if (_durum == null || s == null) return;

        // When no record is marked as sampled, only a message is shown. No snapshot is taken and
        // nothing changes.
        var sptler = s.Sptler.Where(k => k.NumuneAlindi).ToList();
        if (sptler.Count == 0)
        {
            MessageHelper.ShowMessage(ModelDiller.SptKaydiYok, ModelDiller.SptdenNumuneUret);
            return;
        }

        // One snapshot covers the whole conversion, so a single undo removes every added sample.
        _durum.AnlikGoruntuAl();
        // Pending grid edits are gathered first, so the duplicate check and the added samples work
        // on current data.
        Topla();

        int eklenen = 0;
        foreach (SptKaydi k in sptler)
        {
            // For example, a depth of 3.10 gives 3.55. Rounding to two places removes
            // floating-point noise.
            double ust = k.DerinlikM, alt = k.DerinlikM + 0.45;
            // A match within 0.05 m counts as the same depth. Samples added earlier in this loop
            // are also checked, so repeated SPT depths yield one sample.
            bool var_mi = s.Numuneler.Any(n => n.Tur is NumuneTuru.Karot or NumuneTuru.SPT
                                               && Math.Abs(n.UstM - ust) < 0.05);
            if (var_mi) continue;

            // New samples are added as core type and appended at the end of the list. Only the
            // bottom depth is rounded. The top depth is the SPT depth as recorded.
            s.Numuneler.Add(new Numune { Tur = NumuneTuru.Karot, UstM = ust, AltM = Math.Round(alt, 2), Aciklama = ModelDiller.SptdenUret });
            eklenen++;
        }

        VeriRaporuProjeDosyasi.NumaralariTamamla(s.Numuneler);
        // Reloading puts the new rows in depth order.
        Yukle();
        Degisti();
        // The reported count can be zero when every SPT depth was already covered.
        MessageHelper.ShowMessage(string.Format(OrtakDil.Metin(ModelDiller.NumuneDondurmeSayisi), eklenen), ModelDiller.SptdenNumuneUret);
    }

    /// <summary>
    /// The grid is added first, then the hint and the toolbar. WinForms docks the last-added
    /// control first, so the toolbar and hint take the top and bottom edges and the grid fills the
    /// space left between them.
    /// </summary>
    private void InitializeComponent()
    {
        _araCubuk = new Panel();
        _baslik = new Label();
        _sil = new Button();
        _sptDondur = new Button();
        _grid = new DataGridView();
        _tur = new DataGridViewComboBoxColumn();
        _no = new DataGridViewTextBoxColumn();
        _ust = new DataGridViewTextBoxColumn();
        _alt = new DataGridViewTextBoxColumn();
        _kalite = new DataGridViewComboBoxColumn();
        _kategori = new DataGridViewComboBoxColumn();
        _alinamadi = new DataGridViewCheckBoxColumn();
        _tarih = new DataGridViewTextBoxColumn();
        _aciklama = new DataGridViewTextBoxColumn();
        _kimlik = new DataGridViewTextBoxColumn();
        _ipucu = new Label();
        ((System.ComponentModel.ISupportInitialize)_grid).BeginInit();
        SuspendLayout();

        _araCubuk.Dock = DockStyle.Top;
        _araCubuk.Height = 50;
        _araCubuk.BackColor = Color.FromArgb(242, 246, 249);
        _araCubuk.Name = ModelSabitleri.SegAraCubuk;

        _baslik.Dock = DockStyle.Fill;
        _baslik.Padding = new Padding(14, 0, 0, 0);
        _baslik.Font = new Font(ModelSabitleri.VarsayilanYaziTipi, 10.5f, FontStyle.Bold);
        _baslik.ForeColor = Color.FromArgb(31, 55, 79);
        _baslik.TextAlign = ContentAlignment.MiddleLeft;
        _baslik.Text = ModelDiller.NumunelerSekmesi;
        _baslik.Name = ModelSabitleri.SegSekmeBasligi;

        _sil.Dock = DockStyle.Right;
        _sil.Width = 125;
        _sil.Text = ModelDiller.SeciliyiSil;
        _sil.Name = ModelSabitleri.SilDugmesi;
        _sil.FlatStyle = FlatStyle.Flat;
        _sil.Margin = new Padding(4);
        _sil.BackColor = Color.FromArgb(192, 57, 43);
        _sil.ForeColor = Color.White;
        _sil.Click += Sil_Click;

        _sptDondur.Dock = DockStyle.Right;
        _sptDondur.Width = 170;
        _sptDondur.Text = ModelDiller.SptdenNumuneUret;
        _sptDondur.Name = ModelSabitleri.SptKayitlariDondur;
        _sptDondur.FlatStyle = FlatStyle.Flat;
        _sptDondur.Margin = new Padding(4);
        _sptDondur.BackColor = Color.White;
        _sptDondur.Click += DondurSpt_Click;

        _araCubuk.Controls.Add(_baslik);
        _araCubuk.Controls.Add(_sil);
        _araCubuk.Controls.Add(_sptDondur);

        _tur.Name = ModelSabitleri.SegNumuneTuru;
        _tur.HeaderText = ModelDiller.SegNumuneTuru;
        _tur.FillWeight = 45;
        _tur.SortMode = DataGridViewColumnSortMode.NotSortable;
        _tur.FlatStyle = FlatStyle.Flat;
        _tur.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
        _tur.Items.AddRange(new object[] { "", ModelDiller.KarotNumunesi, ModelDiller.SporCantasiNumunesi, ModelDiller.ElleAlinanNumune, ModelDiller.UdSpt, ModelDiller.IncelmisCidarliSpt, ModelDiller.SerbestKayit });

        _no.Name = ModelSabitleri.SegNo;
        _no.HeaderText = ModelDiller.SegSiraNo;
        _no.FillWeight = 30;
        _no.SortMode = DataGridViewColumnSortMode.NotSortable;

        _ust.Name = ModelSabitleri.SegUstSinir;
        _ust.HeaderText = ModelDiller.SegUstSinirM;
        _ust.FillWeight = 45;
        _ust.SortMode = DataGridViewColumnSortMode.NotSortable;

        _alt.Name = ModelSabitleri.SegAltSinir;
        _alt.HeaderText = ModelDiller.BosAciklmaZeminDerinligi;
        _alt.FillWeight = 45;
        _alt.SortMode = DataGridViewColumnSortMode.NotSortable;

        _kalite.Name = ModelSabitleri.SegKaliteSinifi;
        _kalite.HeaderText = ModelDiller.SegKalita;
        _kalite.FillWeight = 45;
        _kalite.SortMode = DataGridViewColumnSortMode.NotSortable;
        _kalite.FlatStyle = FlatStyle.Flat;
        _kalite.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
        _kalite.Items.AddRange(new object[] { ModelDiller.BelirsizDeger, ModelDiller.SinifAlfabe, ModelDiller.KaliteSinifiA, ModelDiller.KaliteSinifiB, ModelDiller.KaliteSinifiC, ModelDiller.KaliteSinifiD });

        _kategori.Name = ModelSabitleri.SegNumuneSinifi;
        _kategori.HeaderText = ModelDiller.SegNumuneSinifi;
        _kategori.FillWeight = 45;
        _kategori.SortMode = DataGridViewColumnSortMode.NotSortable;
        _kategori.FlatStyle = FlatStyle.Flat;
        _kategori.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
        _kategori.Items.AddRange(new object[] { ModelDiller.BelirsizDeger, ModelDiller.NumuneKategoriU, ModelDiller.NumuneKategoriA, ModelDiller.NumuneKategoriB });

        _alinamadi.Name = ModelSabitleri.SegAlinmadi;
        _alinamadi.HeaderText = ModelDiller.SegAlinmadi;
        _alinamadi.FillWeight = 40;
        _alinamadi.SortMode = DataGridViewColumnSortMode.NotSortable;

        _tarih.Name = ModelSabitleri.SegTarih;
        _tarih.HeaderText = ModelDiller.SegTarih;
        _tarih.FillWeight = 60;
        _tarih.SortMode = DataGridViewColumnSortMode.NotSortable;

        _aciklama.Name = ModelSabitleri.SegAciklama;
        _aciklama.HeaderText = ModelDiller.Labelaciklama;
        _aciklama.FillWeight = 150;
        _aciklama.SortMode = DataGridViewColumnSortMode.NotSortable;

        _kimlik.Name = ModelSabitleri.SegKimlik;
        _kimlik.HeaderText = ModelDiller.KumePyAaciklama;
        _kimlik.FillWeight = 70;
        _kimlik.SortMode = DataGridViewColumnSortMode.NotSortable;
        _kimlik.ReadOnly = true;
        _kimlik.DefaultCellStyle.BackColor = Color.FromArgb(242, 243, 245);

        _grid.AllowUserToAddRows = true;
        _grid.AllowUserToDeleteRows = true;
        _grid.AllowUserToResizeRows = false;
        _grid.AutoGenerateColumns = false;
        _grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        _grid.BackgroundColor = Color.FromArgb(246, 248, 250);
        _grid.BorderStyle = BorderStyle.None;
        _grid.ColumnHeadersHeight = 34;
        _grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        _grid.EnableHeadersVisualStyles = false;
        _grid.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(31, 55, 79);
        _grid.ColumnHeadersDefaultCellStyle.ForeColor = Color.White;
        _grid.ColumnHeadersDefaultCellStyle.Font = new Font(ModelSabitleri.VarsayilanYaziTipi, 9f, FontStyle.Bold);
        _grid.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;
        _grid.DefaultCellStyle.SelectionBackColor = Color.FromArgb(52, 152, 219);
        _grid.DefaultCellStyle.SelectionForeColor = Color.White;
        _grid.AlternatingRowsDefaultCellStyle.BackColor = Color.FromArgb(235, 242, 247);
        _grid.RowHeadersVisible = false;
        _grid.RowTemplate.Height = 29;
        _grid.SelectionMode = DataGridViewSelectionMode.CellSelect;
        _grid.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
        _grid.Dock = DockStyle.Fill;
        _grid.Name = ModelSabitleri.IzgaraTablosu;
        _grid.TabIndex = 1;
        _grid.Columns.AddRange(new DataGridViewColumn[] { _tur, _no, _ust, _alt, _kalite, _kategori, _alinamadi, _tarih, _aciklama, _kimlik });
        _grid.CellValueChanged += Grid_Degisim;
        _grid.RowsRemoved += Grid_Silindi;
        _grid.CurrentCellDirtyStateChanged += Grid_GecerliHucreDegisti;

        _ipucu.Dock = DockStyle.Bottom;
        _ipucu.Height = 30;
        _ipucu.Padding = new Padding(8, 4, 8, 4);
        _ipucu.ForeColor = Color.FromArgb(110, 120, 132);
        _ipucu.Text = ModelDiller.IpucuNumunelerSekmesi;
        _ipucu.Name = ModelSabitleri.IpucuEtiketi;

        Controls.Add(_grid);
        Controls.Add(_ipucu);
        Controls.Add(_araCubuk);

        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.FromArgb(238, 243, 247);
        Name = ModelDiller.NumunelerSayfa2;
        Size = new Size(1000, 700);
        ((System.ComponentModel.ISupportInitialize)_grid).EndInit();
        ResumeLayout(false);
    }
}
