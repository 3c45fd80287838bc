/*
 * Shows and edits the borehole selected in `_durum`, using a form of header fields and a grid of
 * groundwater readings. `Yukle` copies the model into the controls while `_yukleniyor` is set, so
 * the change handlers ignore its own assignments. After that, each text or combo change runs
 * `FormuModeleYaz` and refreshes the blank-field highlight. Each grid edit or row removal rebuilds
 * the reading list through `GrideYaz`. Both paths then call `Degisti`. Renaming the borehole also
 * renames lab sample IDs that use the old name as their prefix.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VeriRaporu.Model;

namespace VeriRaporu.Ui.Sekmeler;

/// <summary>Sondaj sekmesi: ana bilgileri ve yaş ölçümü (GW) tablosu.</summary>
public class SondajSekmesi : SekmeTabani
{
    /// <summary>
    /// Background for required boxes that are blank or whitespace, applied by `RenkliKapsaYenile`.
    /// </summary>
    private static readonly Color EksikArka = Color.FromArgb(255, 244, 214);

    private SplitContainer _bolunen;
    private GroupBox _anaGrup;
    private GroupBox _garnerexGrup;

    private TextBox _tAd, _tAgiz, _tDerinlik, _tEnlem, _tBoylam, _tX, _tY,
        _tBaslama, _tBitis, _tMakine, _tYontem, _tUygulama, _tSondor, _tBelge,
        _tMuhendis, _tDelgi, _tKarotCap, _tSptSmr, _tMuhafaza, _tHava;
    private TextBox _tAciklama;
    private ComboBox _kTur;

    private DataGridView _tablo;
    private DataGridViewTextBoxColumn _sutTarih, _sutSaat, _sutDerinlik, _sutNot;
    private DataGridViewCheckBoxColumn _sutYok;

    public SondajSekmesi()
    {
        // Must run first, because every control field used below is created there.
        InitializeComponent();
        _tablo.AutoGenerateColumns = false;
        _kTur.DropDownStyle = ComboBoxStyle.DropDownList;
        GridYardim.KisayollariBagla(_tablo, Tablo_HucreDegisiyor);
        // "colDerinlik" is the `Name` given to `_sutDerinlik` in `InitializeComponent`, so
        // renaming that column breaks this lookup.
        GridYardim.SayiHucreleriniRenklendir(_tablo, new[] { "colDerinlik" });
    }

    /// <summary>
    /// Null when there is no state or no borehole is selected, and every writer returns early in
    /// that case.
    /// </summary>
    private Sondaj? Sondaj => _durum?.SeciliSondaj;

    public override void Yukle()
    {
        if (_durum is null) return;
        // TextChanged fires on every assignment below. Without this flag, the first assignment
        // would write the other boxes, still holding the previous borehole's values, into this
        // one.
        _yukleniyor = true;
        try
        {
            Sondaj? s = Sondaj;
            bool var = s is not null;
            // With no borehole both groups are disabled, so nothing can be typed into a form that
            // has no model behind it.
            _anaGrup.Enabled = var;
            _garnerexGrup.Enabled = var;
            if (s is null)
            {
                // The `finally` block still clears the flag after this early return.
                Temizle();
                return;
            }

            _tAd.Text = s.Ad;
            _tAgiz.Text = GridYardim.FormatNumber(s.AgizKotuM);
            _tDerinlik.Text = GridYardim.FormatNumber(s.DerinlikM);
            _tEnlem.Text = s.Enlem;
            _tBoylam.Text = s.Boylam;
            _tX.Text = s.X;
            _tY.Text = s.Y;
            _tBaslama.Text = s.BaslamaTarihi;
            _tBitis.Text = s.BitisTarihi;
            _tMakine.Text = s.MakineTipi;
            _tYontem.Text = s.Yontem;
            _tUygulama.Text = s.UygulamaSekli;
            // The combo item order must match the SondajTuru values, because the enum is used as
            // the index.
            _kTur.SelectedIndex = (int)s.Tur;
            _tSondor.Text = s.Sondor;
            _tBelge.Text = s.SondorBelgeNo;
            _tMuhendis.Text = s.SorumluJeolojiMuhendisi;
            _tDelgi.Text = s.DelgiCapiMm;
            _tKarotCap.Text = s.KarotCapi;
            _tSptSmr.Text = s.SptSahmerdanTipi;
            // Zero casing is shown empty, and empty parses back to 0, so both round-trip.
            _tMuhafaza.Text = s.MuhafazaBorusuM > 0 ? GridYardim.FormatNumber(s.MuhafazaBorusuM) : "";
            _tHava.Text = s.HavaDurumu;
            _tAciklama.Text = s.Notlar;

            // Clearing raises `RowsRemoved`, and the load flag stops `Tablo_SatirSilindi` from
            // rebuilding the model from a half-cleared grid.
            _tablo.Rows.Clear();
            foreach (GarnerexOlcumu y in s.GarnerexOlcumleri)
            {
                // Rows marked "no water" show a blank depth, which is read back as 0.
                _tablo.Rows.Add(y.Tarih, y.Saat, y.SuYok ? "" : GridYardim.FormatNumber(y.DerinlikM),
                    y.SuYok, y.Aciklama);
            }

            // Needed here because `FormKalemi_DegisTi`, which normally repaints the highlight, is
            // suppressed during loading.
            RenkliKapsaYenile();
        }
        finally
        {
            _yukleniyor = false;
        }
    }

    /// <summary>
    /// Only these ten boxes are checked for blanks; the others may stay empty without being
    /// highlighted.
    /// </summary>
    private void RenkliKapsaYenile()
    {
        foreach (TextBox t in new[] { _tAd, _tDerinlik, _tEnlem, _tBoylam, _tBaslama,
                     _tBitis, _tMakine, _tSondor, _tBelge, _tMuhendis })
        {
            t.BackColor = string.IsNullOrWhiteSpace(t.Text) ? EksikArka : SystemColors.Window;
        }
    }

    /// <summary>
    /// Runs inside `Yukle`'s flag, so clearing the boxes and the combo does not write empty values
    /// back to any model.
    /// </summary>
    private void Temizle()
    {
        foreach (Control c in new Control[] { _tAd, _tAgiz, _tDerinlik, _tEnlem, _tBoylam, _tX,
                     _tY, _tBaslama, _tBitis, _tMakine, _tYontem, _tUygulama, _tSondor, _tBelge,
                     _tMuhendis, _tDelgi, _tKarotCap, _tSptSmr, _tMuhafaza, _tHava, _tAciklama })
        {
            c.Text = "";
        }

        // An index of -1 leaves the combo with no selection, which `FormuModeleYaz` would treat as
        // keeping the old `Tur`.
        _kTur.SelectedIndex = -1;
        _tablo.Rows.Clear();
    }

    /// <summary>Üst form kalemlerini modele yazar.</summary>
    private void FormuModeleYaz()
    {
        Sondaj? s = Sondaj;
        if (s is null) return;

        string yeniAd = _tAd.Text.Trim();
        // A blank name is never written, so clearing the box keeps the current name.
        if (yeniAd.Length > 0 && yeniAd != s.Ad)
        {
            // The rename applies only if no borehole already has the new name. Otherwise the model
            // keeps the old name while the box shows the typed one.
            if (_durum!.Proje.SondajBul(yeniAd) is null)
            {
                // The old name is kept for the prefix test and slicing below, since `s.Ad` has
                // just been replaced.
                string eskiAd = s.Ad;
                s.Ad = yeniAd;
                // Numune kimliği önek uygularken sondaj adını kullanıyor; labda
                // kalmış başvuruları yeni ada taşır.
                foreach (LabSonucu l in _durum.Proje.LabSonuclari)
                {
                    // Only IDs that start with the old name followed by "-" are renamed, compared
                    // ordinally. Renaming "SK-1" to "SK-5" turns "SK-1-3" into "SK-5-3" but leaves
                    // "SK-10-2" alone.
                    // IDs whose longer prefix names another borehole belong to that borehole.
                    if (l.NumuneKimligi.StartsWith(eskiAd + "-", StringComparison.Ordinal)
                        && !BaskaSondajaAit(l.NumuneKimligi, eskiAd.Length + 1, s))
                    {
                        // The slice keeps the dash and suffix: "SK-1-3"[4..] is "-3", giving
                        // "SK-5-3".
                        l.NumuneKimligi = yeniAd + l.NumuneKimligi[eskiAd.Length..];
                    }
                }

                // The selected name is kept equal to the new s.Ad.
                _durum.SeciliSondajAdi = yeniAd;
            }
        }

        // Text that fails to parse is stored as 0.
        s.AgizKotuM = GridYardim.ParseNumber(_tAgiz.Text) ?? 0;
        s.DerinlikM = GridYardim.ParseNumber(_tDerinlik.Text) ?? 0;
        s.Enlem = _tEnlem.Text.Trim();
        s.Boylam = _tBoylam.Text.Trim();
        s.X = _tX.Text.Trim();
        s.Y = _tY.Text.Trim();
        s.BaslamaTarihi = _tBaslama.Text.Trim();
        s.BitisTarihi = _tBitis.Text.Trim();
        s.MakineTipi = _tMakine.Text.Trim();
        s.Yontem = _tYontem.Text.Trim();
        s.UygulamaSekli = _tUygulama.Text.Trim();
        // With no selection (-1), Tur keeps its previous value.
        if (_kTur.SelectedIndex >= 0)
        {
            // The cast depends on the combo items being added in the same order as the
            // `SondajTuru` values.
            s.Tur = (SondajTuru)_kTur.SelectedIndex;
        }

        s.Sondor = _tSondor.Text.Trim();
        s.SondorBelgeNo = _tBelge.Text.Trim();
        s.SorumluJeolojiMuhendisi = _tMuhendis.Text.Trim();
        s.DelgiCapiMm = _tDelgi.Text.Trim();
        s.KarotCapi = _tKarotCap.Text.Trim();
        s.SptSahmerdanTipi = _tSptSmr.Text.Trim();
        // A blank box parses to null and is stored as 0, which `Yukle` shows again as blank.
        s.MuhafazaBorusuM = GridYardim.ParseNumber(_tMuhafaza.Text) ?? 0;
        s.HavaDurumu = _tHava.Text.Trim();
        // Notes are not trimmed, so multiline text is kept as typed.
        s.Notlar = _tAciklama.Text;
    }

    /// <summary>
    /// Tries each prefix of the ID that ends just before a dash at or after `baslangic`. For old
    /// name "SK" and ID "SK-1-3", the search starts at 3, finds the dash at 4 and tests "SK-1". If
    /// a different borehole has that name, the ID is left alone.
    /// </summary>
    private bool BaskaSondajaAit(string kimlik, int baslangic, Sondaj s)
    {
        for (int i = kimlik.IndexOf('-', baslangic); i >= 0; i = kimlik.IndexOf('-', i + 1))
        {
            if (_durum!.Proje.SondajBul(kimlik[..i]) is { } b && !ReferenceEquals(b, s)) return true;
        }

        return false;
    }

    /// <summary>GW tablosunu modele yazar.</summary>
    private void GrideYaz()
    {
        Sondaj? s = Sondaj;
        if (s is null) return;
        // The list is rebuilt from the grid on every edit, so the grid is the source of truth.
        s.GarnerexOlcumleri.Clear();
        foreach (DataGridViewRow satir in _tablo.Rows)
        {
            // The grid's empty placeholder row for new entries is not a reading.
            if (satir.IsNewRow) continue;
            // Cells are found through the column objects' indexes, so reordering the columns does
            // not change which value is read.
            bool suYok = GridYardim.Bayrak(satir.Cells[_sutYok.Index].Value);
            double? derinlik = GridYardim.ParseNumber(satir.Cells[_sutDerinlik.Index].Value);
            string tarih = GridYardim.Metin(satir.Cells[_sutTarih.Index].Value);
            // A row with no date, no depth and no "no water" flag is dropped even if it has a time
            // or note.
            if (tarih.Length == 0 && derinlik is null && !suYok) continue;
            // An unparsed depth is stored as 0, as are "no water" rows, matching the blank depth
            // `Yukle` shows for them.
            s.GarnerexOlcumleri.Add(new GarnerexOlcumu
            {
                Tarih = tarih,
                Saat = GridYardim.Metin(satir.Cells[_sutSaat.Index].Value),
                DerinlikM = derinlik ?? 0,
                SuYok = suYok,
                Aciklama = GridYardim.Metin(satir.Cells[_sutNot.Index].Value),
            });
        }
    }

    /// <summary>
    /// Shared by every header text box and by the combo's `SelectedIndexChanged`.
    /// </summary>
    private void FormKalemi_DegisTi(object? sender, EventArgs e)
    {
        if (_yukleniyor) return;
        FormuModeleYaz();
        RenkliKapsaYenile();
        Degisti();
    }

    private void Tablo_DegeriDegisti(object? sender, DataGridViewCellEventArgs e)
    {
        // A negative row index means a header change, which has no row to save.
        if (_yukleniyor || e.RowIndex < 0) return;
        GrideYaz();
        Degisti();
    }

    /// <summary>
    /// Raised when a row is deleted, for example with DEL as the grid's note says, and also by
    /// `Rows.Clear` during loading.
    /// </summary>
    private void Tablo_SatirSilindi(object? sender, DataGridViewRowsRemovedEventArgs e)
    {
        if (_yukleniyor) return;
        GrideYaz();
        Degisti();
    }

    /// <summary>
    /// Passed to `GridYardim.KisayollariBagla` in the constructor. It asks `_durum` for a snapshot
    /// before the model list is rebuilt.
    /// </summary>
    private void Tablo_HucreDegisiyor()
    {
        if (_yukleniyor) return;
        _durum?.AnlikGoruntuAl();
        GrideYaz();
        Degisti();
    }

    private void Tablo_UzeriHucreGuncelleme(object? sender, EventArgs e)
    {
        // A checkbox edit does not raise CellValueChanged until it is committed. Committing here
        // sends the toggle to the model at once.
        if (_tablo.IsCurrentCellDirty && _tablo.CurrentCell is DataGridViewCheckBoxCell)
        {
            // Committing raises `CellValueChanged`, which reaches `Tablo_DegeriDegisti` and saves
            // the toggle.
            _tablo.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }
    }

    /// <summary>
    /// Builds a split view with the scrollable header form on top and the reading grid below. It
    /// wires each header text box and the combo to `FormKalemi_DegisTi`, and the grid to the
    /// value-changed, rows-removed and dirty-state handlers. All grid columns are made unsortable.
    /// </summary>
    private void InitializeComponent()
    {
        _bolunen = new SplitContainer();
        Panel solPanel = new Panel();
        _anaGrup = new GroupBox();
        Label lbAd = new Label(); _tAd = new TextBox();
        Label lbAgiz = new Label(); _tAgiz = new TextBox();
        Label lbDerinlik = new Label(); _tDerinlik = new TextBox();
        Label lbEnlem = new Label(); _tEnlem = new TextBox();
        Label lbBoylam = new Label(); _tBoylam = new TextBox();
        Label lbX = new Label(); _tX = new TextBox();
        Label lbY = new Label(); _tY = new TextBox();
        Label lbBaslama = new Label(); _tBaslama = new TextBox();
        Label lbBitis = new Label(); _tBitis = new TextBox();
        Label lbMakine = new Label(); _tMakine = new TextBox();
        Label lbYontem = new Label(); _tYontem = new TextBox();
        Label lbUygulama = new Label(); _tUygulama = new TextBox();
        Label lbTur = new Label();
        _kTur = new ComboBox();
        Label lbSondor = new Label(); _tSondor = new TextBox();
        Label lbBelge = new Label(); _tBelge = new TextBox();
        Label lbMuhendis = new Label(); _tMuhendis = new TextBox();
        Label lbDelgi = new Label(); _tDelgi = new TextBox();
        Label lbKarotCap = new Label(); _tKarotCap = new TextBox();
        Label lbSptSmr = new Label(); _tSptSmr = new TextBox();
        Label lbMuhafaza = new Label(); _tMuhafaza = new TextBox();
        Label lbHava = new Label(); _tHava = new TextBox();
        Label lbAciklama = new Label();
        _tAciklama = new TextBox();
        _garnerexGrup = new GroupBox();
        _tablo = new DataGridView();
        ((ISupportInitialize)_tablo).BeginInit();
        SuspendLayout();

        _bolunen.Dock = DockStyle.Fill;
        _bolunen.Orientation = Orientation.Horizontal;
        _bolunen.Size = new Size(1000, 700);
        _bolunen.SplitterDistance = 470;
        _bolunen.Name = "bolunenSondaj";

        solPanel.Dock = DockStyle.Fill;
        solPanel.AutoScroll = true;
        solPanel.Name = "solSondaj";
        _anaGrup.Location = new Point(8, 8);
        _anaGrup.Size = new Size(440, 878);
        _anaGrup.Text = "Sondaj genel bilgileri";
        _anaGrup.Name = "grpAnaSondaj";
        _anaGrup.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
        lbAd.Location = new Point(20, 37);
        lbAd.Size = new Size(150, 22);
        lbAd.Text = "Sondaj adı";
        lbAd.Name = "lbAd";
        _tAd.Location = new Point(175, 34);
        _tAd.Size = new Size(235, 27);
        _tAd.Name = "tAd";
        _tAd.TextChanged += FormKalemi_DegisTi;
        _anaGrup.Controls.Add(lbAd);
        _anaGrup.Controls.Add(_tAd);
        lbAgiz.Location = new Point(20, 71);
        lbAgiz.Size = new Size(150, 22);
        lbAgiz.Text = "Ağız kotu (m)";
        lbAgiz.Name = "lbAgiz";
        _tAgiz.Location = new Point(175, 68);
        _tAgiz.Size = new Size(235, 27);
        _tAgiz.Name = "tAgiz";
        _tAgiz.TextChanged += FormKalemi_DegisTi;
        _anaGrup.Controls.Add(lbAgiz);
        _anaGrup.Controls.Add(_tAgiz);
        lbDerinlik.Location = new Point(20, 105);
        lbDerinlik.Size = new Size(150, 22);
        lbDerinlik.Text = "Derinlik (m)";
        lbDerinlik.Name = "lbDerinlik";
        _tDerinlik.Location = new Point(175, 102);
        _tDerinlik.Size = new Size(235, 27);
        _tDerinlik.Name = "tDerinlik";
        _tDerinlik.TextChanged += FormKalemi_DegisTi;
        _anaGrup.Controls.Add(lbDerinlik);
        _anaGrup.Controls.Add(_tDerinlik);
        lbEnlem.Location = new Point(20, 139);
        lbEnlem.Size = new Size(150, 22);
        lbEnlem.Text = "Enlem";
        lbEnlem.Name = "lbEnlem";
        _tEnlem.Location = new Point(175, 136);
        _tEnlem.Size = new Size(235, 27);
        _tEnlem.Name = "tEnlem";
        _tEnlem.TextChanged += FormKalemi_DegisTi;
        _anaGrup.Controls.Add(lbEnlem);
        _anaGrup.Controls.Add(_tEnlem);
        lbBoylam.Location = new Point(20, 173);
        lbBoylam.Size = new Size(150, 22);
        lbBoylam.Text = "Boylam";
        lbBoylam.Name = "lbBoylam";
        _tBoylam.Location = new Point(175, 170);
        _tBoylam.Size = new Size(235, 27);
        _tBoylam.Name = "tBoylam";
        _tBoylam.TextChanged += FormKalemi_DegisTi;
        _anaGrup.Controls.Add(lbBoylam);
        _anaGrup.Controls.Add(_tBoylam);
        lbX.Location = new Point(20, 207);
        lbX.Size = new Size(150, 22);
        lbX.Text = "X";
        lbX.Name = "lbX";
        _tX.Location = new Point(175, 204);
        _tX.Size = new Size(235, 27);
        _tX.Name = "tX";
        _tX.TextChanged += FormKalemi_DegisTi;
        _anaGrup.Controls.Add(lbX);
        _anaGrup.Controls.Add(_tX);
        lbY.Location = new Point(20, 241);
        lbY.Size = new Size(150, 22);
        lbY.Text = "Y";
        lbY.Name = "lbY";
        _tY.Location = new Point(175, 238);
        _tY.Size = new Size(235, 27);
        _tY.Name = "tY";
        _tY.TextChanged += FormKalemi_DegisTi;
        _anaGrup.Controls.Add(lbY);
        _anaGrup.Controls.Add(_tY);
        lbBaslama.Location = new Point(20, 275);
        lbBaslama.Size = new Size(150, 22);
        lbBaslama.Text = "Sondaja başlama";
        lbBaslama.Name = "lbBaslama";
        _tBaslama.Location = new Point(175, 272);
        _tBaslama.Size = new Size(235, 27);
        _tBaslama.Name = "tBaslama";
        _tBaslama.TextChanged += FormKalemi_DegisTi;
        _anaGrup.Controls.Add(lbBaslama);
        _anaGrup.Controls.Add(_tBaslama);
        lbBitis.Location = new Point(20, 309);
        lbBitis.Size = new Size(150, 22);
        lbBitis.Text = "Tamamlanma";
        lbBitis.Name = "lbBitis";
        _tBitis.Location = new Point(175, 306);
        _tBitis.Size = new Size(235, 27);
        _tBitis.Name = "tBitis";
        _tBitis.TextChanged += FormKalemi_DegisTi;
        _anaGrup.Controls.Add(lbBitis);
        _anaGrup.Controls.Add(_tBitis);
        lbMakine.Location = new Point(20, 343);
        lbMakine.Size = new Size(150, 22);
        lbMakine.Text = "Makine tipi";
        lbMakine.Name = "lbMakine";
        _tMakine.Location = new Point(175, 340);
        _tMakine.Size = new Size(235, 27);
        _tMakine.Name = "tMakine";
        _tMakine.TextChanged += FormKalemi_DegisTi;
        _anaGrup.Controls.Add(lbMakine);
        _anaGrup.Controls.Add(_tMakine);
        lbYontem.Location = new Point(20, 377);
        lbYontem.Size = new Size(150, 22);
        lbYontem.Text = "Yöntem";
        lbYontem.Name = "lbYontem";
        _tYontem.Location = new Point(175, 374);
        _tYontem.Size = new Size(235, 27);
        _tYontem.Name = "tYontem";
        _tYontem.TextChanged += FormKalemi_DegisTi;
        _anaGrup.Controls.Add(lbYontem);
        _anaGrup.Controls.Add(_tYontem);
        lbUygulama.Location = new Point(20, 411);
        lbUygulama.Size = new Size(150, 22);
        lbUygulama.Text = "Uygulama şekli";
        lbUygulama.Name = "lbUygulama";
        _tUygulama.Location = new Point(175, 408);
        _tUygulama.Size = new Size(235, 27);
        _tUygulama.Name = "tUygulama";
        _tUygulama.TextChanged += FormKalemi_DegisTi;
        _anaGrup.Controls.Add(lbUygulama);
        _anaGrup.Controls.Add(_tUygulama);
        lbTur.Location = new Point(20, 445);
        lbTur.Size = new Size(150, 22);
        lbTur.Text = "Sondaj türü";
        lbTur.Name = "lbTur";
        _kTur.Location = new Point(175, 442);
        _kTur.Size = new Size(235, 27);
        _kTur.Name = "kTur";
        _kTur.DropDownStyle = ComboBoxStyle.DropDownList;
        _kTur.SelectedIndexChanged += FormKalemi_DegisTi;
        _kTur.Items.AddRange(new object[] { "Mekanik", "El freni", "Yol" });
        _anaGrup.Controls.Add(lbTur);
        _anaGrup.Controls.Add(_kTur);
        lbSondor.Location = new Point(20, 479);
        lbSondor.Size = new Size(150, 22);
        lbSondor.Text = "Sondör";
        lbSondor.Name = "lbSondor";
        _tSondor.Location = new Point(175, 476);
        _tSondor.Size = new Size(235, 27);
        _tSondor.Name = "tSondor";
        _tSondor.TextChanged += FormKalemi_DegisTi;
        _anaGrup.Controls.Add(lbSondor);
        _anaGrup.Controls.Add(_tSondor);
        lbBelge.Location = new Point(20, 513);
        lbBelge.Size = new Size(150, 22);
        lbBelge.Text = "Belge no";
        lbBelge.Name = "lbBelge";
        _tBelge.Location = new Point(175, 510);
        _tBelge.Size = new Size(235, 27);
        _tBelge.Name = "tBelge";
        _tBelge.TextChanged += FormKalemi_DegisTi;
        _anaGrup.Controls.Add(lbBelge);
        _anaGrup.Controls.Add(_tBelge);
        lbMuhendis.Location = new Point(20, 547);
        lbMuhendis.Size = new Size(150, 22);
        lbMuhendis.Text = "Sorumlu mühendis";
        lbMuhendis.Name = "lbMuhendis";
        _tMuhendis.Location = new Point(175, 544);
        _tMuhendis.Size = new Size(235, 27);
        _tMuhendis.Name = "tMuhendis";
        _tMuhendis.TextChanged += FormKalemi_DegisTi;
        _anaGrup.Controls.Add(lbMuhendis);
        _anaGrup.Controls.Add(_tMuhendis);
        lbDelgi.Location = new Point(20, 581);
        lbDelgi.Size = new Size(150, 22);
        lbDelgi.Text = "Delgi çapı (mm)";
        lbDelgi.Name = "lbDelgi";
        _tDelgi.Location = new Point(175, 578);
        _tDelgi.Size = new Size(235, 27);
        _tDelgi.Name = "tDelgi";
        _tDelgi.TextChanged += FormKalemi_DegisTi;
        _anaGrup.Controls.Add(lbDelgi);
        _anaGrup.Controls.Add(_tDelgi);
        lbKarotCap.Location = new Point(20, 615);
        lbKarotCap.Size = new Size(150, 22);
        lbKarotCap.Text = "Karot çapı (mm)";
        lbKarotCap.Name = "lbKarotCap";
        _tKarotCap.Location = new Point(175, 612);
        _tKarotCap.Size = new Size(235, 27);
        _tKarotCap.Name = "tKarotCap";
        _tKarotCap.TextChanged += FormKalemi_DegisTi;
        _anaGrup.Controls.Add(lbKarotCap);
        _anaGrup.Controls.Add(_tKarotCap);
        lbSptSmr.Location = new Point(20, 649);
        lbSptSmr.Size = new Size(150, 22);
        lbSptSmr.Text = "SPT şahmerdan tipi";
        lbSptSmr.Name = "lbSptSmr";
        _tSptSmr.Location = new Point(175, 646);
        _tSptSmr.Size = new Size(235, 27);
        _tSptSmr.Name = "tSptSmr";
        _tSptSmr.TextChanged += FormKalemi_DegisTi;
        _anaGrup.Controls.Add(lbSptSmr);
        _anaGrup.Controls.Add(_tSptSmr);
        lbMuhafaza.Location = new Point(20, 683);
        lbMuhafaza.Size = new Size(150, 22);
        lbMuhafaza.Text = "Muhafaza borusu (m)";
        lbMuhafaza.Name = "lbMuhafaza";
        _tMuhafaza.Location = new Point(175, 680);
        _tMuhafaza.Size = new Size(235, 27);
        _tMuhafaza.Name = "tMuhafaza";
        _tMuhafaza.TextChanged += FormKalemi_DegisTi;
        _anaGrup.Controls.Add(lbMuhafaza);
        _anaGrup.Controls.Add(_tMuhafaza);
        lbHava.Location = new Point(20, 717);
        lbHava.Size = new Size(150, 22);
        lbHava.Text = "Hava durumu";
        lbHava.Name = "lbHava";
        _tHava.Location = new Point(175, 714);
        _tHava.Size = new Size(235, 27);
        _tHava.Name = "tHava";
        _tHava.TextChanged += FormKalemi_DegisTi;
        _anaGrup.Controls.Add(lbHava);
        _anaGrup.Controls.Add(_tHava);
        lbAciklama.Location = new Point(20, 751);
        lbAciklama.Size = new Size(150, 22);
        lbAciklama.Text = "Notlar";
        lbAciklama.Name = "lbAciklama";
        _tAciklama.Location = new Point(175, 748);
        _tAciklama.Size = new Size(235, 96);
        _tAciklama.Multiline = true;
        _tAciklama.ScrollBars = ScrollBars.Vertical;
        _tAciklama.Name = "tAciklama";
        _tAciklama.TextChanged += FormKalemi_DegisTi;
        _anaGrup.Controls.Add(lbAciklama);
        _anaGrup.Controls.Add(_tAciklama);
        solPanel.Controls.Add(_anaGrup);

        _garnerexGrup.Dock = DockStyle.Fill;
        _garnerexGrup.Text = "Yeraltı suyu ölçümleri (GW)";
        _garnerexGrup.Name = "grpGarnerexOlcum";
        _garnerexGrup.Padding = new Padding(8);

        Panel garnerexAracCubugu = new Panel();
        garnerexAracCubugu.Dock = DockStyle.Top;
        garnerexAracCubugu.Height = 40;
        garnerexAracCubugu.Name = "aracCGarnerex";
        Label garnerexAracNotu = new Label();
        garnerexAracNotu.Dock = DockStyle.Fill;
        garnerexAracNotu.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        garnerexAracNotu.ForeColor = System.Drawing.Color.FromArgb(110, 120, 132);
        garnerexAracNotu.Text = "DEL ile satır silinir · DERİNLİĞ kolonundaki ★ en tepedeki yaş";
        garnerexAracNotu.Name = "lblGarnerexNot";
        garnerexAracCubugu.Controls.Add(garnerexAracNotu);

        _sutTarih = new DataGridViewTextBoxColumn { Name = "colTarih", HeaderText = "Tarih", FillWeight = 60f};
        _sutTarih.SortMode = DataGridViewColumnSortMode.NotSortable;
        _sutSaat = new DataGridViewTextBoxColumn { Name = "colSaat", HeaderText = "Saat", FillWeight = 40f};
        _sutSaat.SortMode = DataGridViewColumnSortMode.NotSortable;
        _sutDerinlik = new DataGridViewTextBoxColumn { Name = "colDerinlik", HeaderText = "Derinlik (m)", FillWeight = 55f};
        _sutDerinlik.SortMode = DataGridViewColumnSortMode.NotSortable;
        _sutYok = new DataGridViewCheckBoxColumn { Name = "colYok", HeaderText = "Su yok", FillWeight = 40f, SortMode = DataGridViewColumnSortMode.NotSortable};
        _sutNot = new DataGridViewTextBoxColumn { Name = "colNot", HeaderText = "Açıklama", FillWeight = 120f};
        _sutNot.SortMode = DataGridViewColumnSortMode.NotSortable;

        _tablo.AllowUserToAddRows = true;
        _tablo.AllowUserToDeleteRows = true;
        _tablo.AllowUserToResizeRows = false;
        _tablo.AutoGenerateColumns = false;
        _tablo.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        _tablo.BackgroundColor = System.Drawing.Color.FromArgb(246, 248, 250);
        _tablo.BorderStyle = BorderStyle.None;
        _tablo.ColumnHeadersHeight = 34;
        _tablo.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        _tablo.EnableHeadersVisualStyles = false;
        _tablo.ColumnHeadersDefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(31, 55, 79);
        _tablo.ColumnHeadersDefaultCellStyle.ForeColor = System.Drawing.Color.White;
        _tablo.ColumnHeadersDefaultCellStyle.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
        _tablo.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;
        _tablo.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(52, 152, 219);
        _tablo.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.White;
        _tablo.AlternatingRowsDefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(235, 242, 247);
        _tablo.RowHeadersVisible = false;
        _tablo.RowTemplate.Height = 29;
        _tablo.SelectionMode = DataGridViewSelectionMode.CellSelect;
        _tablo.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
        _tablo.Dock = DockStyle.Fill;
        _tablo.Name = "tabloGarnerex";
        _tablo.TabIndex = 2;
        _tablo.Columns.AddRange(new DataGridViewColumn[] { _sutTarih, _sutSaat, _sutDerinlik, _sutYok, _sutNot });
        _tablo.CellValueChanged += Tablo_DegeriDegisti;
        _tablo.RowsRemoved += Tablo_SatirSilindi;
        _tablo.CurrentCellDirtyStateChanged += Tablo_UzeriHucreGuncelleme;

        _garnerexGrup.Controls.Add(_tablo);
        _garnerexGrup.Controls.Add(garnerexAracCubugu);
        _bolunen.Panel1.Controls.Add(solPanel);
        _bolunen.Panel2.Controls.Add(_garnerexGrup);

        Controls.Add(_bolunen);
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.FromArgb(238, 243, 247);
        Name = "SondajSekmesi";
        Size = new Size(1000, 700);
        ((ISupportInitialize)_tablo).EndInit();
        ResumeLayout(false);
    }
}
