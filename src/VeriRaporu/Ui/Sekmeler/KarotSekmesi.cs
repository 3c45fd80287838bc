/*
 * Edits four lists belonging to the selected borehole: core runs, core boxes, pressuremeter tests
 * and other in-hole tests, one grid each. Yukle fills the grids from the model while _yukleniyor
 * is set. After that, each grid's CellValueChanged, RowsRemoved and shortcut handlers rebuild the
 * matching list from the grid rows and then call Degisti. Saving core runs also recalculates
 * ratios through KarotOranlari and writes percentages, class and warnings back into the grid.
 * _yukleniyor is the shared guard: Yukle and any method that writes cells itself set it, so the
 * change handlers ignore those writes.
 */
using VeriRaporu.Core;
using VeriRaporu.Hesap;
using VeriRaporu.Model;
using static QuadeLin.Ortak.OrtakDil;
using UiText = Localization.UiText;

namespace VeriRaporu.Ui.Sekmeler;

/// <summary>
/// Karot manevraları (TCR/SCR/RQD), karot sandıkları, presiyometre ve
/// diğer kuyu içi deneyleri sekmesi.
/// </summary>
public class KarotSekmesi : SekmeTabani
{
    /// <summary>
    /// Single-column table with four percentage rows, one per group box. Yukle sets its Enabled
    /// from whether a borehole is selected, which enables or disables every grid at once.
    /// </summary>
    private TableLayoutPanel _anaDuzen;
    private GroupBox _karotGrubu;
    private GroupBox _presiyoGrubu;
    private GroupBox _digerGrubu;
    private GroupBox _sandikGrubu;

    /// <summary>
    /// Grid for core runs. Its column fields below are used only through their Index to address
    /// cells, so the order given to Columns.AddRange fixes which cell each field reads.
    /// </summary>
    private DataGridView _karotGrid;
    private DataGridViewTextBoxColumn _karotUstKol, _karotAltKol, _toplamKarotKol, _saglamKarotKol, _rqd10Kol, _tcrKol, _scrKol, _rqdKol, _rqdSinifKol, _kirikKol;
    private DataGridViewComboBoxColumn _ayrismaKol, _dayanimKol;
    private DataGridViewTextBoxColumn _karotAciklamaKol;

    /// <summary>
    /// Grid for pressuremeter tests. Every column is a text box.
    /// </summary>
    private DataGridView _presiyoGrid;
    private DataGridViewTextBoxColumn _derinlikKol, _emKol, _plKol, _plNetKol, _tipKol, _presiyoAciklamaKol;

    /// <summary>
    /// Grid for other in-hole tests. Its first column is a combo whose Items limit the types that
    /// can be loaded.
    /// </summary>
    private DataGridView _digerGrid;
    private DataGridViewComboBoxColumn _turKol;
    private DataGridViewTextBoxColumn _digerUstKol, _digerAltKol, _sonucKol, _digerAciklamaKol;

    /// <summary>
    /// Holds the box grid with the note label docked above it. The note is added to the panel after
    /// the grid.
    /// </summary>
    private Panel _sandikPaneli;
    private Label _sandikNotu;
    private DataGridView _sandikGrid;
    private DataGridViewTextBoxColumn _sandikNoKol, _sandikUstKol, _sandikAltKol, _sandikAciklamaKol;

    /// <summary>
    /// Shortcuts and number colouring are attached only after InitializeComponent, because they
    /// need the grids and their named columns to exist.
    /// </summary>
    public KarotSekmesi()
    {
        InitializeComponent();
        // InitializeComponent sets AutoGenerateColumns for the other three grids but not for
        // _sandikGrid.
        _karotGrid.AutoGenerateColumns = false;
        _presiyoGrid.AutoGenerateColumns = false;
        _digerGrid.AutoGenerateColumns = false;
        _sandikGrid.AutoGenerateColumns = false;
        // The callback passed here is the grid's shortcut handler, which takes a snapshot before
        // saving the box list.
        GridYardim.KisayollariBagla(_sandikGrid, SandikGridKisayol);
        // The names given must equal the column Name values set in InitializeComponent. For
        // example, ld, lE and le are the box number, top and bottom columns.
        GridYardim.SayiHucreleriniRenklendir(_sandikGrid, new[] { UiText.ld(), UiText.lE(), UiText.le() });
        GridYardim.KisayollariBagla(_karotGrid, KarotGridKisayol);
        GridYardim.KisayollariBagla(_presiyoGrid, PresiyoGridKisayol);
        GridYardim.KisayollariBagla(_digerGrid, DigerGridKisayol);
        // The nine names are those of the top, bottom, three length, three percentage and fracture
        // columns. The read-only class column, the two grade combos and the description column are
        // left out.
        GridYardim.SayiHucreleriniRenklendir(_karotGrid, new[] { UiText.lF(), UiText.lf(), UiText.lG(), UiText.lg(), UiText.lH(), UiText.lh(), UiText.lI(), UiText.li(), UiText.lJ() });
        // Depth and the three pressure columns. The type and description columns are left out.
        GridYardim.SayiHucreleriniRenklendir(_presiyoGrid, new[] { UiText.lj(), UiText.lK(), UiText.lk(), UiText.lL() });
        // Only the top and bottom depth columns of the other-tests grid hold numbers.
        GridYardim.SayiHucreleriniRenklendir(_digerGrid, new[] { UiText.ll(), UiText.lM() });
    }

    /// <summary>
    /// Runs after every edit of a core run cell, whether it passed validation or not. It overwrites
    /// the row's error text with UiText.be().
    /// </summary>
    private void KarotGrid_CellEndEdit(object? sender, DataGridViewCellEventArgs e)
    {
        _karotGrid.Rows[e.RowIndex].ErrorText = UiText.be();
    }

    /// <summary>
    /// Yüzde kolonları [0,100] aralığında; uzunluk kolonları negatif
    /// olamaz ve manevra boyunu (cm) aşamaz.
    /// </summary>
    private void KarotGrid_CellValidating(object? sender, DataGridViewCellValidatingEventArgs e)
    {
        // Edits are not checked while the tab is loading or for the header row.
        if (_yukleniyor || e.RowIndex < 0) {
            return;
        }
        // The row is fetched before the new-row check. The placeholder row at the bottom is not
        // validated.
        var satir = _karotGrid.Rows[e.RowIndex];
        if (satir.IsNewRow) {
            return;
        }
        // FormattedValue is the text being committed, not the cell's stored Value, so the check
        // sees the new entry before it is written.
        double? deger = GridYardim.ParseNumber(e.FormattedValue);
        // Empty or unparseable text is not rejected here. When saved, such a cell becomes 0.
        if (deger is null) {
            return;
        }
        // A null error means the value is accepted. Each branch below can only set it.
        string? hata = null;
        if (e.ColumnIndex == _tcrKol.Index || e.ColumnIndex == _scrKol.Index
                                           || e.ColumnIndex == _rqdKol.Index) {
            // The 1e-9 margin lets a value of exactly 100 pass even when the parsed number lands a
            // hair above it.
            if (deger.Value > 100.0 + 1e-9) {
                hata = UiText.lm();
            } else if (deger.Value < 0.0) {
                hata = UiText.lN();
            }
        } else if (e.ColumnIndex == _toplamKarotKol.Index || e.ColumnIndex == _saglamKarotKol.Index
                                                          || e.ColumnIndex == _rqd10Kol.Index) {
            // The depths come from the row's stored cell values, so a depth that is still being
            // edited in another cell is not yet seen here.
            var ust = GridYardim.ParseNumber(satir.Cells[_karotUstKol.Index].Value);
            var alt = GridYardim.ParseNumber(satir.Cells[_karotAltKol.Index].Value);
            // A negative length is reported first and never reaches the run-length limit.
            if (deger.Value < 0.0) {
                hata = UiText.ln();
            } else if (ust is not null && alt is not null && alt > ust) {
                // The run length in metres, converted to centimetres, caps the core lengths. For
                // example, top 12.5 and bottom 14.0 give a 150 cm limit. The limit is only applied
                // when both depths parse and the bottom is deeper than the top.
                double sinir = (alt.Value - ust.Value) * 100.0;
                // The 1e-6 margin lets a length equal to the run length pass. For example,
                // 150.0000001 against a 150 cm limit is accepted.
                if (deger.Value > sinir + 1e-6) {
                    hata = K(UiText.lO(), new object[] { deger.Value, sinir });
                }
            }
        }
        if (hata is null) {
            return;
        }
        // Cancelling keeps the cell in edit mode until a valid value is entered.
        // KarotGrid_CellEndEdit later replaces the row error text set here.
        e.Cancel = true;
        // The message is shown on the row, not on the cell.
        satir.ErrorText = QuadeLin.Ortak.OrtakDil.Metin(hata);
    }

    /// <summary>
    /// Null both when _durum is null and when no borehole is selected. Every save method returns at
    /// once on null.
    /// </summary>
    private VeriRaporu.Model.Sondaj? SeciliSondaj => _durum?.SeciliSondaj;

    /// <summary>
    /// Replaces all four grids' rows with the selected borehole's data. Each list is ordered for
    /// display only. OrderBy yields a new sequence, so the model lists keep their order.
    /// </summary>
    public override void Yukle()
    {
        if (_durum is null) {
            return;
        }
        // Rows.Clear and the cell writes below raise RowsRemoved and CellValueChanged. The flag
        // stops those handlers from rebuilding the borehole's lists from a half-filled grid. The
        // finally block clears the flag even on the early return when no borehole is selected.
        _yukleniyor = true;
        try {
            // All grids are emptied before the borehole check, so switching to no borehole leaves
            // nothing from the previous one.
            _karotGrid.Rows.Clear();
            _presiyoGrid.Rows.Clear();
            _digerGrid.Rows.Clear();
            _sandikGrid.Rows.Clear();
            var sondaj = SeciliSondaj;
            // With no borehole selected, the whole layout is disabled. The grids stay empty, so no
            // edit can reach a borehole.
            _anaDuzen.Enabled = sondaj is not null;
            if (sondaj is null) {
                return;
            }
            foreach (var karot in sondaj.Karotlar.OrderBy(x => x.UstM)) {
                // Rows.Add() returns the index of the new row. It is inserted above the new-row
                // placeholder.
                var satir = _karotGrid.Rows[_karotGrid.Rows.Add()];
                satir.Cells[_karotUstKol.Index].Value = GridYardim.FormatNumber(karot.UstM, UiText.bn());
                satir.Cells[_karotAltKol.Index].Value = GridYardim.FormatNumber(karot.AltM, UiText.bn());
                // A length of zero or less is shown with the blank text, not as 0. On the next
                // save it is read back as 0.
                satir.Cells[_toplamKarotKol.Index].Value = karot.ToplamKarotCm > 0 ? GridYardim.FormatNumber(karot.ToplamKarotCm, UiText.Gu()) : UiText.be();
                satir.Cells[_saglamKarotKol.Index].Value = karot.SaglamKarotCm > 0 ? GridYardim.FormatNumber(karot.SaglamKarotCm, UiText.Gu()) : UiText.be();
                satir.Cells[_rqd10Kol.Index].Value = karot.Rqd10CmToplamiCm > 0 ? GridYardim.FormatNumber(karot.Rqd10CmToplamiCm, UiText.Gu()) : UiText.be();
                // Unlike the lengths, the three percentages are written even when they are 0.
                satir.Cells[_tcrKol.Index].Value = GridYardim.FormatNumber(karot.TcrYuzde, UiText.Gu());
                satir.Cells[_scrKol.Index].Value = GridYardim.FormatNumber(karot.ScrYuzde, UiText.Gu());
                satir.Cells[_rqdKol.Index].Value = GridYardim.FormatNumber(karot.RqdYuzde, UiText.Gu());
                // The class comes from the stored RQD percentage, not from the lengths.
                satir.Cells[_rqdSinifKol.Index].Value = Ek5Siniflar.RqdSinifi(karot.RqdYuzde);
                satir.Cells[_kirikKol.Index].Value = karot.KirikPer30Cm > 0 ? GridYardim.FormatNumber(karot.KirikPer30Cm, UiText.Gu()) : UiText.be();
                // Ek5Siniflar.Roma turns the stored numeric grades into combo text. On save,
                // DereceSayisi reads that text back into a number.
                satir.Cells[_ayrismaKol.Index].Value = Ek5Siniflar.Roma(karot.AyrismaDerecesi);
                satir.Cells[_dayanimKol.Index].Value = Ek5Siniflar.Roma(karot.Dayanimlilik);
                satir.Cells[_karotAciklamaKol.Index].Value = karot.Aciklama;
            }
            // Boxes are listed by number, not by depth.
            foreach (var sandik in sondaj.KarotSandiklari.OrderBy(x => x.No)) {
                var satir = _sandikGrid.Rows[_sandikGrid.Rows.Add()];
                satir.Cells[_sandikNoKol.Index].Value = sandik.No.ToString();
                satir.Cells[_sandikUstKol.Index].Value = GridYardim.FormatNumber(sandik.UstM, UiText.bn());
                satir.Cells[_sandikAltKol.Index].Value = GridYardim.FormatNumber(sandik.AltM, UiText.bn());
                satir.Cells[_sandikAciklamaKol.Index].Value = sandik.Aciklama;
            }
            // Tests are listed by depth.
            foreach (var deney in sondaj.Presiyometreler.OrderBy(x => x.DerinlikM)) {
                var satir = _presiyoGrid.Rows[_presiyoGrid.Rows.Add()];
                satir.Cells[_derinlikKol.Index].Value = GridYardim.FormatNumber(deney.DerinlikM, UiText.bn());
                // A pressure of zero or less is passed to YazOpt as null rather than as a number.
                satir.Cells[_emKol.Index].Value = GridYardim.YazOpt(deney.EmKgCm2 > 0 ? deney.EmKgCm2 : (double?)null, UiText.iR());
                satir.Cells[_plKol.Index].Value = GridYardim.YazOpt(deney.PlKgCm2 > 0 ? deney.PlKgCm2 : (double?)null, UiText.bn());
                satir.Cells[_plNetKol.Index].Value = GridYardim.YazOpt(deney.PlNetKgCm2 > 0 ? deney.PlNetKgCm2 : (double?)null, UiText.bn());
                // The type text is written as stored. No grid-wide spreading happens here, because
                // PresiyoTipiniYay runs only from the change handler.
                satir.Cells[_tipKol.Index].Value = deney.Tip;
                satir.Cells[_presiyoAciklamaKol.Index].Value = deney.Aciklama;
            }
            foreach (var deney in sondaj.DigerDeneyler.OrderBy(x => x.UstM)) {
                var satir = _digerGrid.Rows[_digerGrid.Rows.Add()];
                // A combo cell whose value is not among its Items raises a DataError. An unknown
                // type is therefore loaded as null instead.
                satir.Cells[_turKol.Index].Value =
                    _turKol.Items.Contains(deney.Tur) ? deney.Tur : null;
                // Depths are formatted the same way as in the core run grid.
                satir.Cells[_digerUstKol.Index].Value = GridYardim.FormatNumber(deney.UstM, UiText.bn());
                satir.Cells[_digerAltKol.Index].Value = GridYardim.FormatNumber(deney.AltM, UiText.bn());
                satir.Cells[_sonucKol.Index].Value = deney.Sonuc;
                satir.Cells[_digerAciklamaKol.Index].Value = deney.Aciklama;
            }
        } finally {
            _yukleniyor = false;
        }
    }

    /// <summary>Derece combo metni → int (1-6); boş ya da tanınmayan değer 0.</summary>
    private static int DereceSayisi(object? deger)
    {
        // The weathering combo offers six grades, but the strength combo stops at the fifth. So a
        // strength value read from the grid is never 6.
        string metin = GridYardim.Metin(deger);
        if (metin == UiText.lo()) {
            return 1;
        }
        if (metin == UiText.lP()) {
            return 2;
        }
        if (metin == UiText.lp()) {
            return 3;
        }
        if (metin == UiText.lQ()) {
            return 4;
        }
        if (metin == UiText.lq()) {
            return 5;
        }
        if (metin == UiText.lR()) {
            return 6;
        }
        return 0;
    }

    /// <summary>
    /// Works in two passes. First the borehole's run list is rebuilt and sorted from the grid rows.
    /// Then each grid row is matched back to a stored run, and the computed percentages, the RQD
    /// class and any warning are written into its cells.
    /// </summary>
    private void KarotlariKaydet()
    {
        var sondaj = SeciliSondaj;
        if (sondaj is null) {
            return;
        }
        // The whole list is rebuilt from the grid on every change. A row is skipped only when both
        // depths are missing. Any other empty numeric cell is stored as 0, and an unknown grade as
        // 0.
        sondaj.Karotlar.Clear();
        foreach (DataGridViewRow r in _karotGrid.Rows) {
            if (r.IsNewRow) {
                continue;
            }
            double? ust = GridYardim.ParseNumber(r.Cells[_karotUstKol.Index].Value);
            double? alt = GridYardim.ParseNumber(r.Cells[_karotAltKol.Index].Value);
            if (ust is null && alt is null) {
                continue;
            }
            // Missing depths become 0 only when the other depth is present. A row with neither
            // depth was already skipped above.
            var karot = new VeriRaporu.Model.KarotManevrasi {
                UstM = ust ?? 0,
                AltM = alt ?? 0,
                ToplamKarotCm = GridYardim.ParseNumber(r.Cells[_toplamKarotKol.Index].Value) ?? 0,
                SaglamKarotCm = GridYardim.ParseNumber(r.Cells[_saglamKarotKol.Index].Value) ?? 0,
                Rqd10CmToplamiCm = GridYardim.ParseNumber(r.Cells[_rqd10Kol.Index].Value) ?? 0,
                TcrYuzde = GridYardim.ParseNumber(r.Cells[_tcrKol.Index].Value) ?? 0,
                ScrYuzde = GridYardim.ParseNumber(r.Cells[_scrKol.Index].Value) ?? 0,
                RqdYuzde = GridYardim.ParseNumber(r.Cells[_rqdKol.Index].Value) ?? 0,
                KirikPer30Cm = GridYardim.ParseNumber(r.Cells[_kirikKol.Index].Value) ?? 0,
                AyrismaDerecesi = DereceSayisi(r.Cells[_ayrismaKol.Index].Value),
                Dayanimlilik = DereceSayisi(r.Cells[_dayanimKol.Index].Value),
                Aciklama = GridYardim.Metin(r.Cells[_karotAciklamaKol.Index].Value)
            };
            // The ratios are recalculated from the lengths before the run is added.
            KarotOranlari.Hesapla(karot);
            // A run is added only after Hesapla, so the sort and the later lookup see the
            // recalculated values.
            sondaj.Karotlar.Add(karot);
        }
        // Only the stored list is sorted by top depth; the grid keeps the order the user typed.
        sondaj.Karotlar.Sort((x, y) => x.UstM.CompareTo(y.UstM));
        // Writing the percentage and class cells raises CellValueChanged. Without this flag, that
        // handler would call KarotlariKaydet again from inside itself.
        _yukleniyor = true;
        try {
            // Second pass over the same rows, in grid order.
            foreach (DataGridViewRow r in _karotGrid.Rows) {
                if (r.IsNewRow) {
                    continue;
                }
                var ust = GridYardim.ParseNumber(r.Cells[_karotUstKol.Index].Value);
                // Rows are matched to stored runs by top depth within 1e-6 m. With two rows at the
                // same top depth, both match the first run. A row holding only a bottom depth is
                // stored with top 0 but is not matched here, so its class cell is reset.
                var karot = ust is null ? null
                    : sondaj.Karotlar.FirstOrDefault(x => Math.Abs(x.UstM - ust.Value) < 1e-6);
                // A row whose top depth is missing or finds no stored run gets its class cell
                // reset and keeps whatever else it shows.
                if (karot is null) {
                    r.Cells[_rqdSinifKol.Index].Value = UiText.be();
                    continue;
                }
                // Yüzdeler yalnız uzunluk girildiyse geri yazılır.
                if (karot.UzunlukGirildi) {
                    r.Cells[_tcrKol.Index].Value = GridYardim.FormatNumber(karot.TcrYuzde, UiText.Gu());
                    r.Cells[_scrKol.Index].Value = GridYardim.FormatNumber(karot.ScrYuzde, UiText.Gu());
                    r.Cells[_rqdKol.Index].Value = GridYardim.FormatNumber(karot.RqdYuzde, UiText.Gu());
                }
                // The class always follows RqdYuzde as it stands after Hesapla.
                r.Cells[_rqdSinifKol.Index].Value = Ek5Siniflar.RqdSinifi(karot.RqdYuzde);
                string? uyari = KarotOranlari.Denetle(karot);
                // When KarotOranlari.Denetle returns a warning, it goes into the class cell's
                // tooltip and tints the cell red. With no warning, the default colour is restored.
                r.Cells[_rqdSinifKol.Index].ToolTipText =
                    uyari is null ? UiText.be() : QuadeLin.Ortak.OrtakDil.Metin(uyari);
                // The fixed light red is used only while a warning is present. Color.Empty returns
                // the cell to the column's grey default.
                r.Cells[_rqdSinifKol.Index].Style.BackColor = uyari is null
                    ? System.Drawing.Color.Empty
                    : System.Drawing.Color.FromArgb(255, 220, 220);
            }
        } finally {
            _yukleniyor = false;
        }
    }

    /// <summary>
    /// Rebuilds the pressuremeter list from the grid and sorts it by depth. Empty or unparsable
    /// pressures are stored as 0, which Yukle then treats as no value and passes to YazOpt as null.
    /// </summary>
    private void PresiyometreleriKaydet()
    {
        var sondaj = SeciliSondaj;
        if (sondaj is null) {
            return;
        }
        // The list is cleared first, so a grid with no valid rows leaves the borehole with no
        // tests.
        sondaj.Presiyometreler.Clear();
        foreach (DataGridViewRow r in _presiyoGrid.Rows) {
            if (r.IsNewRow) {
                continue;
            }
            double? derinlik = GridYardim.ParseNumber(r.Cells[_derinlikKol.Index].Value);
            // Rows without a parsable depth are dropped, whatever else they hold.
            if (derinlik is null) {
                continue;
            }
            sondaj.Presiyometreler.Add(new VeriRaporu.Model.PresiyometreDeneyi {
                DerinlikM = derinlik.Value,
                EmKgCm2 = GridYardim.ParseNumber(r.Cells[_emKol.Index].Value) ?? 0,
                PlKgCm2 = GridYardim.ParseNumber(r.Cells[_plKol.Index].Value) ?? 0,
                PlNetKgCm2 = GridYardim.ParseNumber(r.Cells[_plNetKol.Index].Value) ?? 0,
                Tip = GridYardim.Metin(r.Cells[_tipKol.Index].Value),
                Aciklama = GridYardim.Metin(r.Cells[_presiyoAciklamaKol.Index].Value)
            });
        }
        // Only the stored list is sorted. The grid keeps the order in which rows were typed.
        sondaj.Presiyometreler.Sort((x, y) => x.DerinlikM.CompareTo(y.DerinlikM));
    }

    /// <summary>
    /// Rebuilds the other-tests list in grid order, without sorting. Yukle orders it by top depth
    /// on the next load.
    /// </summary>
    private void DigerDeneyleriKaydet()
    {
        var sondaj = SeciliSondaj;
        if (sondaj is null) {
            return;
        }
        sondaj.DigerDeneyler.Clear();
        foreach (DataGridViewRow r in _digerGrid.Rows) {
            if (r.IsNewRow) {
                continue;
            }
            string tur = GridYardim.Metin(r.Cells[_turKol.Index].Value);
            double? ust = GridYardim.ParseNumber(r.Cells[_digerUstKol.Index].Value);
            // A row is kept if it has either a type or a top depth.
            if (tur.Length == 0 && ust is null) {
                continue;
            }
            // A missing bottom takes the top depth, and a missing top becomes 0. For example, a
            // row with only top 8.0 is stored as 8.0 to 8.0, and a row with only a type as 0 to 0.
            sondaj.DigerDeneyler.Add(new VeriRaporu.Model.KuyuIciDeney {
                Tur = tur,
                UstM = ust ?? 0,
                AltM = GridYardim.ParseNumber(r.Cells[_digerAltKol.Index].Value) ?? (ust ?? 0),
                Sonuc = GridYardim.Metin(r.Cells[_sonucKol.Index].Value),
                Aciklama = GridYardim.Metin(r.Cells[_digerAciklamaKol.Index].Value)
            });
        }
    }

    /// <summary>
    /// Rebuilds the box list in grid order. A row is skipped only when number, both depths and
    /// description are all empty, so a description alone keeps a box.
    /// </summary>
    private void SandiklariKaydet()
    {
        var sondaj = SeciliSondaj;
        if (sondaj is null) {
            return;
        }
        sondaj.KarotSandiklari.Clear();
        foreach (DataGridViewRow r in _sandikGrid.Rows) {
            if (r.IsNewRow) {
                continue;
            }
            double? no = GridYardim.ParseNumber(r.Cells[_sandikNoKol.Index].Value);
            double? ust = GridYardim.ParseNumber(r.Cells[_sandikUstKol.Index].Value);
            double? alt = GridYardim.ParseNumber(r.Cells[_sandikAltKol.Index].Value);
            string aciklama = GridYardim.Metin(r.Cells[_sandikAciklamaKol.Index].Value);
            // An unparsable number counts as missing here, the same as an empty cell.
            if (no is null && ust is null && alt is null && aciklama.Length == 0) {
                continue;
            }
            // A box number of 1 or more is rounded with Math.Round, which rounds to even: 2.6
            // becomes 3 and 2.5 becomes 2. A missing or smaller number becomes the count of boxes
            // stored so far plus one. So the numbers can repeat: a row numbered 5 followed by a
            // blank row gives 5 and 2.
            sondaj.KarotSandiklari.Add(new VeriRaporu.Model.KarotSandigi {
                No = no is { } sayi && sayi >= 1 ? (int)Math.Round(sayi) : sondaj.KarotSandiklari.Count + 1,
                UstM = ust ?? 0,
                AltM = alt ?? (ust ?? 0),
                Aciklama = aciklama
            });
        }
    }

    /// <summary>
    /// Runs for the grid's keyboard shortcuts, as attached in the constructor.
    /// </summary>
    private void SandikGridKisayol()
    {
        if (_yukleniyor) {
            return;
        }
        // The snapshot is taken before the borehole's list is rebuilt from the grid. Plain cell
        // edits and row removals save without taking one.
        _durum?.AnlikGoruntuAl();
        SandiklariKaydet();
        Degisti();
    }

    /// <summary>
    /// Header-row events carry a negative RowIndex and are ignored.
    /// </summary>
    private void SandikGrid_CellValueChanged(object? sender, DataGridViewCellEventArgs e)
    {
        if (_yukleniyor || e.RowIndex < 0) {
            return;
        }
        SandiklariKaydet();
        Degisti();
    }

    /// <summary>
    /// Runs after rows are deleted, so the list is rebuilt without them. During Yukle, Rows.Clear
    /// also raises this event, which the flag skips.
    /// </summary>
    private void SandikGrid_RowsRemoved(object? sender, DataGridViewRowsRemovedEventArgs e)
    {
        if (_yukleniyor) {
            return;
        }
        SandiklariKaydet();
        Degisti();
    }

    /// <summary>
    /// Same order as the box shortcut: snapshot, rebuild the run list, then Degisti.
    /// </summary>
    private void KarotGridKisayol()
    {
        if (_yukleniyor) {
            return;
        }
        _durum?.AnlikGoruntuAl();
        KarotlariKaydet();
        Degisti();
    }

    /// <summary>
    /// Snapshot, rebuild the pressuremeter list, then Degisti. Type spreading is not applied on
    /// this path.
    /// </summary>
    private void PresiyoGridKisayol()
    {
        if (_yukleniyor) {
            return;
        }
        _durum?.AnlikGoruntuAl();
        PresiyometreleriKaydet();
        Degisti();
    }

    /// <summary>
    /// Snapshot, rebuild the other-tests list, then Degisti.
    /// </summary>
    private void DigerGridKisayol()
    {
        if (_yukleniyor) {
            return;
        }
        _durum?.AnlikGoruntuAl();
        DigerDeneyleriKaydet();
        Degisti();
    }

    /// <summary>
    /// Any edited cell, including a grade combo or a description, triggers a full rebuild and
    /// write-back of every row.
    /// </summary>
    private void KarotGrid_CellValueChanged(object? sender, DataGridViewCellEventArgs e)
    {
        if (_yukleniyor || e.RowIndex < 0) {
            return;
        }
        KarotlariKaydet();
        Degisti();
    }

    /// <summary>
    /// Deleting a row rebuilds the list and refreshes the class cells of the remaining rows.
    /// </summary>
    private void KarotGrid_RowsRemoved(object? sender, DataGridViewRowsRemovedEventArgs e)
    {
        if (_yukleniyor) {
            return;
        }
        KarotlariKaydet();
        Degisti();
    }

    private void KarotGrid_CurrentCellDirtyStateChanged(object? sender, EventArgs e)
    {
        // Committing a combo choice right away makes CellValueChanged fire on selection, not only
        // when the cell is left.
        if (_karotGrid.IsCurrentCellDirty &&
            _karotGrid.CurrentCell is DataGridViewComboBoxCell) {
            _karotGrid.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }
    }

    /// <summary>
    /// Spreading runs while the flag is clear, and it sets the flag itself only for its own cell
    /// writes.
    /// </summary>
    private void PresiyoGrid_CellValueChanged(object? sender, DataGridViewCellEventArgs e)
    {
        if (_yukleniyor || e.RowIndex < 0) {
            return;
        }
        // The type is spread before saving, so the saved list already has the filled-in type.
        PresiyoTipiniYay(e);
        PresiyometreleriKaydet();
        Degisti();
    }

    /// <summary>
    /// Tip kolonu değişince o tip tüm satırlara yazılır; başka bir kolon
    /// değişen satırın tipi boşsa ilk dolu satırın tipiyle doldurulur.
    /// </summary>
    private void PresiyoTipiniYay(DataGridViewCellEventArgs e)
    {
        // The edited row decides which of three cases applies.
        var satir = _presiyoGrid.Rows[e.RowIndex];
        string? tip = null;
        // Edit in the type column: its non-empty text is copied to every row. Clearing a type
        // copies nothing.
        if (e.ColumnIndex == _tipKol.Index) {
            tip = PresiyoTipi(satir);
            if (tip.Length == 0) {
                return;
            }
        } else if (PresiyoTipi(satir).Length == 0) {
            foreach (DataGridViewRow r in _presiyoGrid.Rows) {
                if (!r.IsNewRow && PresiyoTipi(r).Length > 0) {
                    tip = PresiyoTipi(r);
                    break;
                }
            }
            if (tip is null) {
                return;
            }
        } else {
            return;
        }
        // Setting the type cells raises CellValueChanged. The flag keeps that from reaching
        // PresiyoTipiniYay and PresiyometreleriKaydet again.
        _yukleniyor = true;
        try {
            foreach (DataGridViewRow r in _presiyoGrid.Rows) {
                if (r.IsNewRow) {
                    continue;
                }
                // A change in the type column overwrites every row. A change in any other column
                // only fills in the edited row.
                if (e.ColumnIndex == _tipKol.Index || ReferenceEquals(r, satir)) {
                    // Writing only when the type differs avoids setting cells that are already
                    // correct.
                    if (PresiyoTipi(r) != tip) {
                        r.Cells[_tipKol.Index].Value = tip;
                    }
                }
            }
        } finally {
            _yukleniyor = false;
        }
    }

    /// <summary>
    /// Rebuilds the test list after rows are deleted. No type spreading is done on removal.
    /// </summary>
    private void PresiyoGrid_RowsRemoved(object? sender, DataGridViewRowsRemovedEventArgs e)
    {
        if (_yukleniyor) {
            return;
        }
        PresiyometreleriKaydet();
        Degisti();
    }

    private void PresiyoGrid_CurrentCellDirtyStateChanged(object? sender, EventArgs e)
    {
        // Presiyometre grid'inde combobox yok, commit gerekmiyor.
    }

    /// <summary>
    /// Rebuilds on any cell edit. The type combo commits on selection through
    /// DigerGrid_CurrentCellDirtyStateChanged, so choosing a type saves at once.
    /// </summary>
    private void DigerGrid_CellValueChanged(object? sender, DataGridViewCellEventArgs e)
    {
        if (_yukleniyor || e.RowIndex < 0) {
            return;
        }
        DigerDeneyleriKaydet();
        Degisti();
    }

    /// <summary>
    /// Same rebuild after deletion, skipped while loading.
    /// </summary>
    private void DigerGrid_RowsRemoved(object? sender, DataGridViewRowsRemovedEventArgs e)
    {
        if (_yukleniyor) {
            return;
        }
        DigerDeneyleriKaydet();
        Degisti();
    }

    /// <summary>
    /// Same immediate commit as in the core run grid, here for the type combo.
    /// </summary>
    private void DigerGrid_CurrentCellDirtyStateChanged(object? sender, EventArgs e)
    {
        if (_digerGrid.IsCurrentCellDirty &&
            _digerGrid.CurrentCell is DataGridViewComboBoxCell) {
            _digerGrid.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }
    }

    /// <summary>
    /// The four layout rows, at 34/20/22/24 percent, hold in order the core runs, the core boxes,
    /// the pressuremeter tests and the other tests.
    /// </summary>
    private void InitializeComponent()
    {
        _anaDuzen = new TableLayoutPanel();
        _karotGrubu = new GroupBox();
        _presiyoGrubu = new GroupBox();
        _digerGrubu = new GroupBox();
        _sandikGrubu = new GroupBox();
        _karotGrid = new DataGridView();
        _karotUstKol = new DataGridViewTextBoxColumn();
        _karotAltKol = new DataGridViewTextBoxColumn();
        _toplamKarotKol = new DataGridViewTextBoxColumn();
        _saglamKarotKol = new DataGridViewTextBoxColumn();
        _rqd10Kol = new DataGridViewTextBoxColumn();
        _tcrKol = new DataGridViewTextBoxColumn();
        _scrKol = new DataGridViewTextBoxColumn();
        _rqdKol = new DataGridViewTextBoxColumn();
        _rqdSinifKol = new DataGridViewTextBoxColumn();
        _kirikKol = new DataGridViewTextBoxColumn();
        _ayrismaKol = new DataGridViewComboBoxColumn();
        _dayanimKol = new DataGridViewComboBoxColumn();
        _karotAciklamaKol = new DataGridViewTextBoxColumn();
        _presiyoGrid = new DataGridView();
        _derinlikKol = new DataGridViewTextBoxColumn();
        _emKol = new DataGridViewTextBoxColumn();
        _plKol = new DataGridViewTextBoxColumn();
        _plNetKol = new DataGridViewTextBoxColumn();
        _tipKol = new DataGridViewTextBoxColumn();
        _presiyoAciklamaKol = new DataGridViewTextBoxColumn();
        _digerGrid = new DataGridView();
        _turKol = new DataGridViewComboBoxColumn();
        _digerUstKol = new DataGridViewTextBoxColumn();
        _digerAltKol = new DataGridViewTextBoxColumn();
        _sonucKol = new DataGridViewTextBoxColumn();
        _digerAciklamaKol = new DataGridViewTextBoxColumn();
        _sandikPaneli = new Panel();
        _sandikNotu = new Label();
        _sandikGrid = new DataGridView();
        _sandikNoKol = new DataGridViewTextBoxColumn();
        _sandikUstKol = new DataGridViewTextBoxColumn();
        _sandikAltKol = new DataGridViewTextBoxColumn();
        _sandikAciklamaKol = new DataGridViewTextBoxColumn();
        ((System.ComponentModel.ISupportInitialize)_karotGrid).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_presiyoGrid).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_digerGrid).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_sandikGrid).BeginInit();
        _sandikPaneli.SuspendLayout();
        SuspendLayout();
        //
        // _anaDuzen
        //
        _anaDuzen.Dock = DockStyle.Fill;
        _anaDuzen.ColumnCount = 1;
        _anaDuzen.RowCount = 4;
        _anaDuzen.RowStyles.Add(new RowStyle(SizeType.Percent, 34F));
        _anaDuzen.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
        _anaDuzen.RowStyles.Add(new RowStyle(SizeType.Percent, 22F));
        _anaDuzen.RowStyles.Add(new RowStyle(SizeType.Percent, 24F));
        _anaDuzen.Name = UiText.lr();
        //
        // _karotGrubu
        //
        _karotGrubu.Dock = DockStyle.Fill;
        _karotGrubu.Text = UiText.lS();
        _karotGrubu.Padding = new Padding(6);
        _karotGrubu.Name = UiText.ls();
        //
        // _presiyoGrubu
        //
        _presiyoGrubu.Dock = DockStyle.Fill;
        _presiyoGrubu.Text = UiText.lT();
        _presiyoGrubu.Padding = new Padding(6);
        _presiyoGrubu.Name = UiText.lt();
        //
        // _digerGrubu
        //
        _digerGrubu.Dock = DockStyle.Fill;
        _digerGrubu.Text = UiText.lU();
        _digerGrubu.Padding = new Padding(6);
        _digerGrubu.Name = UiText.lu();
        //
        // karot manevrası grid
        //
        _karotUstKol.Name = UiText.lF();
        _karotUstKol.HeaderText = UiText.Kn();
        _karotUstKol.FillWeight = 45F;
        _karotUstKol.SortMode = DataGridViewColumnSortMode.NotSortable;
        _karotAltKol.Name = UiText.lf();
        _karotAltKol.HeaderText = UiText.KO();
        _karotAltKol.FillWeight = 45F;
        _karotAltKol.SortMode = DataGridViewColumnSortMode.NotSortable;
        _toplamKarotKol.Name = UiText.lG();
        _toplamKarotKol.HeaderText = UiText.lV();
        _toplamKarotKol.FillWeight = 55F;
        _toplamKarotKol.SortMode = DataGridViewColumnSortMode.NotSortable;
        _saglamKarotKol.Name = UiText.lg();
        _saglamKarotKol.HeaderText = UiText.lv();
        _saglamKarotKol.FillWeight = 55F;
        _saglamKarotKol.SortMode = DataGridViewColumnSortMode.NotSortable;
        _rqd10Kol.Name = UiText.lH();
        _rqd10Kol.HeaderText = UiText.lW();
        _rqd10Kol.FillWeight = 55F;
        _rqd10Kol.SortMode = DataGridViewColumnSortMode.NotSortable;
        _tcrKol.Name = UiText.lh();
        _tcrKol.HeaderText = UiText.lw();
        _tcrKol.FillWeight = 40F;
        _tcrKol.SortMode = DataGridViewColumnSortMode.NotSortable;
        _scrKol.Name = UiText.lI();
        _scrKol.HeaderText = UiText.lX();
        _scrKol.FillWeight = 40F;
        _scrKol.SortMode = DataGridViewColumnSortMode.NotSortable;
        _rqdKol.Name = UiText.li();
        _rqdKol.HeaderText = UiText.lx();
        _rqdKol.FillWeight = 40F;
        _rqdKol.SortMode = DataGridViewColumnSortMode.NotSortable;
        _rqdSinifKol.Name = UiText.lY();
        _rqdSinifKol.HeaderText = UiText.ly();
        _rqdSinifKol.FillWeight = 60F;
        _rqdSinifKol.SortMode = DataGridViewColumnSortMode.NotSortable;
        _rqdSinifKol.ReadOnly = true;
        _rqdSinifKol.DefaultCellStyle.BackColor = Color.FromArgb(0xF2, 0xF3, 0xF5);
        _kirikKol.Name = UiText.lJ();
        _kirikKol.HeaderText = UiText.lZ();
        _kirikKol.FillWeight = 45F;
        _kirikKol.SortMode = DataGridViewColumnSortMode.NotSortable;
        _ayrismaKol.Name = UiText.lz();
        _ayrismaKol.HeaderText = UiText.MA();
        _ayrismaKol.FillWeight = 45F;
        _ayrismaKol.SortMode = DataGridViewColumnSortMode.NotSortable;
        _ayrismaKol.FlatStyle = FlatStyle.Flat;
        _ayrismaKol.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
        _ayrismaKol.Items.AddRange(UiText.be(), UiText.lo(), UiText.lP(), UiText.lp(), UiText.lQ(), UiText.lq(), UiText.lR());
        _dayanimKol.Name = UiText.Ma();
        _dayanimKol.HeaderText = UiText.MB();
        _dayanimKol.FillWeight = 45F;
        _dayanimKol.SortMode = DataGridViewColumnSortMode.NotSortable;
        _dayanimKol.FlatStyle = FlatStyle.Flat;
        _dayanimKol.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
        _dayanimKol.Items.AddRange(UiText.be(), UiText.lo(), UiText.lP(), UiText.lp(), UiText.lQ(), UiText.lq());
        _karotAciklamaKol.Name = UiText.Jt();
        _karotAciklamaKol.HeaderText = UiText.Fm();
        _karotAciklamaKol.FillWeight = 90F;
        _karotAciklamaKol.SortMode = DataGridViewColumnSortMode.NotSortable;
        //
        // _karotGrid
        //
        _karotGrid.AllowUserToAddRows = true;
        _karotGrid.AllowUserToDeleteRows = true;
        _karotGrid.AllowUserToResizeRows = false;
        _karotGrid.AutoGenerateColumns = false;
        _karotGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        _karotGrid.BackgroundColor = Color.FromArgb(0xF6, 0xF8, 0xFA);
        _karotGrid.BorderStyle = BorderStyle.None;
        _karotGrid.ColumnHeadersHeight = 34;
        _karotGrid.ColumnHeadersHeightSizeMode =
            DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        _karotGrid.EnableHeadersVisualStyles = false;
        _karotGrid.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(0x1F, 0x37, 0x4F);
        _karotGrid.ColumnHeadersDefaultCellStyle.ForeColor = Color.White;
        _karotGrid.ColumnHeadersDefaultCellStyle.Font = new Font(UiText.aR(), 9F, FontStyle.Bold);
        _karotGrid.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;
        _karotGrid.DefaultCellStyle.SelectionBackColor = Color.FromArgb(0x34, 0x98, 0xDB);
        _karotGrid.DefaultCellStyle.SelectionForeColor = Color.White;
        _karotGrid.AlternatingRowsDefaultCellStyle.BackColor = Color.FromArgb(0xEB, 0xF2, 0xF7);
        _karotGrid.RowHeadersVisible = false;
        _karotGrid.RowTemplate.Height = 29;
        _karotGrid.SelectionMode = DataGridViewSelectionMode.CellSelect;
        _karotGrid.EditMode = DataGridViewEditMode.EditOnEnter;
        _karotGrid.Dock = DockStyle.Fill;
        _karotGrid.Name = UiText.Mb();
        _karotGrid.TabIndex = 1;
        _karotGrid.Columns.AddRange(_karotUstKol, _karotAltKol, _toplamKarotKol, _saglamKarotKol, _rqd10Kol, _tcrKol, _scrKol, _rqdKol, _rqdSinifKol, _kirikKol, _ayrismaKol, _dayanimKol, _karotAciklamaKol);
        _karotGrid.CellValueChanged += KarotGrid_CellValueChanged;
        _karotGrid.RowsRemoved += KarotGrid_RowsRemoved;
        _karotGrid.CurrentCellDirtyStateChanged += KarotGrid_CurrentCellDirtyStateChanged;
        _karotGrid.CellValidating += KarotGrid_CellValidating;
        _karotGrid.CellEndEdit += KarotGrid_CellEndEdit;
        //
        // pressiyometre grid
        //
        _derinlikKol.Name = UiText.lj();
        _derinlikKol.HeaderText = UiText.FG();
        _derinlikKol.FillWeight = 50F;
        _derinlikKol.SortMode = DataGridViewColumnSortMode.NotSortable;
        _emKol.Name = UiText.lK();
        _emKol.HeaderText = UiText.MC();
        _emKol.FillWeight = 55F;
        _emKol.SortMode = DataGridViewColumnSortMode.NotSortable;
        _plKol.Name = UiText.lk();
        _plKol.HeaderText = UiText.Mc();
        _plKol.FillWeight = 55F;
        _plKol.SortMode = DataGridViewColumnSortMode.NotSortable;
        _plNetKol.Name = UiText.lL();
        _plNetKol.HeaderText = UiText.MD();
        _plNetKol.FillWeight = 55F;
        _plNetKol.SortMode = DataGridViewColumnSortMode.NotSortable;
        _tipKol.Name = UiText.Md();
        _tipKol.HeaderText = UiText.ME();
        _tipKol.FillWeight = 50F;
        _tipKol.SortMode = DataGridViewColumnSortMode.NotSortable;
        _presiyoAciklamaKol.Name = UiText.Me();
        _presiyoAciklamaKol.HeaderText = UiText.Fm();
        _presiyoAciklamaKol.FillWeight = 100F;
        _presiyoAciklamaKol.SortMode = DataGridViewColumnSortMode.NotSortable;
        //
        // _presiyoGrid
        //
        _presiyoGrid.AllowUserToAddRows = true;
        _presiyoGrid.AllowUserToDeleteRows = true;
        _presiyoGrid.AllowUserToResizeRows = false;
        _presiyoGrid.AutoGenerateColumns = false;
        _presiyoGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        _presiyoGrid.BackgroundColor = Color.FromArgb(0xF6, 0xF8, 0xFA);
        _presiyoGrid.BorderStyle = BorderStyle.None;
        _presiyoGrid.ColumnHeadersHeight = 34;
        _presiyoGrid.ColumnHeadersHeightSizeMode =
            DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        _presiyoGrid.EnableHeadersVisualStyles = false;
        _presiyoGrid.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(0x1F, 0x37, 0x4F);
        _presiyoGrid.ColumnHeadersDefaultCellStyle.ForeColor = Color.White;
        _presiyoGrid.ColumnHeadersDefaultCellStyle.Font = new Font(UiText.aR(), 9F, FontStyle.Bold);
        _presiyoGrid.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;
        _presiyoGrid.DefaultCellStyle.SelectionBackColor = Color.FromArgb(0x34, 0x98, 0xDB);
        _presiyoGrid.DefaultCellStyle.SelectionForeColor = Color.White;
        _presiyoGrid.AlternatingRowsDefaultCellStyle.BackColor = Color.FromArgb(0xEB, 0xF2, 0xF7);
        _presiyoGrid.RowHeadersVisible = false;
        _presiyoGrid.RowTemplate.Height = 29;
        _presiyoGrid.SelectionMode = DataGridViewSelectionMode.CellSelect;
        _presiyoGrid.EditMode = DataGridViewEditMode.EditOnEnter;
        _presiyoGrid.Dock = DockStyle.Fill;
        _presiyoGrid.Name = UiText.MF();
        _presiyoGrid.TabIndex = 2;
        _presiyoGrid.Columns.AddRange(_derinlikKol, _emKol, _plKol, _plNetKol, _tipKol, _presiyoAciklamaKol);
        _presiyoGrid.CellValueChanged += PresiyoGrid_CellValueChanged;
        _presiyoGrid.RowsRemoved += PresiyoGrid_RowsRemoved;
        _presiyoGrid.CurrentCellDirtyStateChanged += PresiyoGrid_CurrentCellDirtyStateChanged;
        //
        // diğer deneyler grid
        //
        _turKol.Name = UiText.Mf();
        _turKol.HeaderText = UiText.MG();
        _turKol.FillWeight = 45F;
        _turKol.SortMode = DataGridViewColumnSortMode.NotSortable;
        _turKol.FlatStyle = FlatStyle.Flat;
        _turKol.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
        _turKol.Items.AddRange(UiText.Mg(), UiText.MH(), UiText.Mh(), UiText.MI(), UiText.Mi(), UiText.MJ());
        _digerUstKol.Name = UiText.ll();
        _digerUstKol.HeaderText = UiText.Kn();
        _digerUstKol.FillWeight = 45F;
        _digerUstKol.SortMode = DataGridViewColumnSortMode.NotSortable;
        _digerAltKol.Name = UiText.lM();
        _digerAltKol.HeaderText = UiText.KO();
        _digerAltKol.FillWeight = 45F;
        _digerAltKol.SortMode = DataGridViewColumnSortMode.NotSortable;
        _sonucKol.Name = UiText.Mj();
        _sonucKol.HeaderText = UiText.MK();
        _sonucKol.FillWeight = 140F;
        _sonucKol.SortMode = DataGridViewColumnSortMode.NotSortable;
        _digerAciklamaKol.Name = UiText.Mk();
        _digerAciklamaKol.HeaderText = UiText.Fm();
        _digerAciklamaKol.FillWeight = 100F;
        _digerAciklamaKol.SortMode = DataGridViewColumnSortMode.NotSortable;
        _digerGrid.AllowUserToAddRows = true;
        _digerGrid.AllowUserToDeleteRows = true;
        _digerGrid.AllowUserToResizeRows = false;
        _digerGrid.AutoGenerateColumns = false;
        _digerGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        _digerGrid.BackgroundColor = Color.FromArgb(0xF6, 0xF8, 0xFA);
        _digerGrid.BorderStyle = BorderStyle.None;
        _digerGrid.ColumnHeadersHeight = 34;
        _digerGrid.ColumnHeadersHeightSizeMode =
            DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        _digerGrid.EnableHeadersVisualStyles = false;
        _digerGrid.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(0x1F, 0x37, 0x4F);
        _digerGrid.ColumnHeadersDefaultCellStyle.ForeColor = Color.White;
        _digerGrid.ColumnHeadersDefaultCellStyle.Font = new Font(UiText.aR(), 9F, FontStyle.Bold);
        _digerGrid.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;
        _digerGrid.DefaultCellStyle.SelectionBackColor = Color.FromArgb(0x34, 0x98, 0xDB);
        _digerGrid.DefaultCellStyle.SelectionForeColor = Color.White;
        _digerGrid.AlternatingRowsDefaultCellStyle.BackColor = Color.FromArgb(0xEB, 0xF2, 0xF7);
        _digerGrid.RowHeadersVisible = false;
        _digerGrid.RowTemplate.Height = 29;
        _digerGrid.SelectionMode = DataGridViewSelectionMode.CellSelect;
        _digerGrid.EditMode = DataGridViewEditMode.EditOnEnter;
        _digerGrid.Dock = DockStyle.Fill;
        _digerGrid.Name = UiText.ML();
        _digerGrid.TabIndex = 3;
        _digerGrid.Columns.AddRange(_turKol, _digerUstKol, _digerAltKol, _sonucKol, _digerAciklamaKol);
        _digerGrid.CellValueChanged += DigerGrid_CellValueChanged;
        _digerGrid.RowsRemoved += DigerGrid_RowsRemoved;
        _digerGrid.CurrentCellDirtyStateChanged += DigerGrid_CurrentCellDirtyStateChanged;
        //
        // karot sandıkları
        //
        _sandikGrubu.Dock = DockStyle.Fill;
        _sandikGrubu.Text = UiText.Ml();
        _sandikGrubu.Padding = new Padding(6);
        _sandikGrubu.Name = UiText.MM();
        _sandikPaneli.Dock = DockStyle.Fill;
        _sandikPaneli.Padding = new Padding(0);
        _sandikPaneli.Name = UiText.Mm();
        _sandikNotu.Dock = DockStyle.Top;
        _sandikNotu.Location = new Point(8, 0);
        _sandikNotu.Size = new Size(322, 20);
        _sandikNotu.Font = new Font(UiText.n(), 8.5F, FontStyle.Italic);
        _sandikNotu.ForeColor = Color.FromArgb(0x1F, 0x37, 0x4F);
        _sandikNotu.Text = UiText.MN();
        _sandikNotu.Name = UiText.Lz();
        _sandikNoKol.Name = UiText.ld();
        _sandikNoKol.HeaderText = UiText.Mn();
        _sandikNoKol.FillWeight = 40F;
        _sandikNoKol.SortMode = DataGridViewColumnSortMode.NotSortable;
        _sandikUstKol.Name = UiText.lE();
        _sandikUstKol.HeaderText = UiText.MO();
        _sandikUstKol.FillWeight = 50F;
        _sandikUstKol.SortMode = DataGridViewColumnSortMode.NotSortable;
        _sandikAltKol.Name = UiText.le();
        _sandikAltKol.HeaderText = UiText.Mo();
        _sandikAltKol.FillWeight = 50F;
        _sandikAltKol.SortMode = DataGridViewColumnSortMode.NotSortable;
        _sandikAciklamaKol.Name = UiText.MP();
        _sandikAciklamaKol.HeaderText = UiText.Fm();
        _sandikAciklamaKol.FillWeight = 70F;
        _sandikAciklamaKol.SortMode = DataGridViewColumnSortMode.NotSortable;
        _sandikGrid.AllowUserToAddRows = true;
        _sandikGrid.AllowUserToDeleteRows = true;
        _sandikGrid.AllowUserToResizeRows = false;
        _sandikGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        _sandikGrid.BackgroundColor = Color.FromArgb(0xF6, 0xF8, 0xFA);
        _sandikGrid.BorderStyle = BorderStyle.None;
        _sandikGrid.ColumnHeadersHeight = 34;
        _sandikGrid.ColumnHeadersHeightSizeMode =
            DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        _sandikGrid.EnableHeadersVisualStyles = false;
        _sandikGrid.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(0x1F, 0x37, 0x4F);
        _sandikGrid.ColumnHeadersDefaultCellStyle.ForeColor = Color.White;
        _sandikGrid.ColumnHeadersDefaultCellStyle.Font = new Font(UiText.aR(), 9F, FontStyle.Bold);
        _sandikGrid.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;
        _sandikGrid.DefaultCellStyle.SelectionBackColor = Color.FromArgb(0x34, 0x98, 0xDB);
        _sandikGrid.DefaultCellStyle.SelectionForeColor = Color.White;
        _sandikGrid.AlternatingRowsDefaultCellStyle.BackColor = Color.FromArgb(0xEB, 0xF2, 0xF7);
        _sandikGrid.RowHeadersVisible = false;
        _sandikGrid.RowTemplate.Height = 29;
        _sandikGrid.SelectionMode = DataGridViewSelectionMode.CellSelect;
        _sandikGrid.EditMode = DataGridViewEditMode.EditOnEnter;
        _sandikGrid.Dock = DockStyle.Fill;
        _sandikGrid.Location = new Point(8, 34);
        _sandikGrid.Size = new Size(322, 246);
        _sandikGrid.Name = UiText.Mp();
        _sandikGrid.TabIndex = 4;
        _sandikGrid.Columns.AddRange(_sandikNoKol, _sandikUstKol, _sandikAltKol, _sandikAciklamaKol);
        _sandikGrid.CellValueChanged += SandikGrid_CellValueChanged;
        _sandikGrid.RowsRemoved += SandikGrid_RowsRemoved;
        _sandikPaneli.Controls.Add(_sandikGrid);
        _sandikPaneli.Controls.Add(_sandikNotu);
        _karotGrubu.Controls.Add(_karotGrid);
        _sandikGrubu.Controls.Add(_sandikPaneli);
        _presiyoGrubu.Controls.Add(_presiyoGrid);
        _digerGrubu.Controls.Add(_digerGrid);
        _anaDuzen.Controls.Add(_karotGrubu, 0, 0);
        _anaDuzen.Controls.Add(_sandikGrubu, 0, 1);
        _anaDuzen.Controls.Add(_presiyoGrubu, 0, 2);
        _anaDuzen.Controls.Add(_digerGrubu, 0, 3);
        Controls.Add(_anaDuzen);
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.FromArgb(0xEE, 0xF3, 0xF7);
        Name = UiText.MQ();
        Size = new Size(1000, 700);
        ((System.ComponentModel.ISupportInitialize)_karotGrid).EndInit();
        ((System.ComponentModel.ISupportInitialize)_presiyoGrid).EndInit();
        ((System.ComponentModel.ISupportInitialize)_digerGrid).EndInit();
        ((System.ComponentModel.ISupportInitialize)_sandikGrid).EndInit();
        _sandikPaneli.ResumeLayout(false);
        ResumeLayout(false);
    }

    /// <summary>Satırın presiyometre tipi metni.</summary>
    private string PresiyoTipi(DataGridViewRow r)
        => GridYardim.Metin(r.Cells[_tipKol.Index].Value);
}
