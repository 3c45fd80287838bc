/*
 * Hosts an editor for excavation stages and a viewer for their analysis results, both bound to a
 * project model reached through delegates. Bagla stores a project getter and a change callback,
 * and every handler returns early until it is called. Tazele copies the model into the stage grid,
 * the timed-mode checkbox, the length box and the summary label. The input handlers write edits
 * back into the model and raise the change callback. Goster takes an analysis package and fills
 * the results grid, the wall list and the footer, then drives the chart through PerdeyiGoster. The
 * shared _toplu flag keeps handlers quiet while Tazele and Goster rebuild controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using QuadeLin.Ortak;
using QuadeLin.Garnerex.Domain;
using QuadeLin.Garnerex.Hesap;
using QuadeLin.Garnerex.Proje;

namespace QuadeLin.Garnerex.Ui.Sekmeler;

/// <summary>İksa aşamalarının girildiği ve analiz sonuçlarının gösterildiği sekme.</summary>
public sealed class IksaSekmesi : UserControl
{
    /// <summary>
    /// The getter is invoked on every use rather than cached, so each handler works on whatever
    /// project the host currently holds.
    /// </summary>
    private Func<GarnerexProjeModeli>? _proje;
    private Action? _degisti;
    /// <summary>
    /// Holds the last accepted package, or null when there are no results; SeciliAsama and the CSV
    /// export both read it.
    /// </summary>
    private AnalizPaketi? _paket;
    /// <summary>
    /// Both Tazele and Goster set this flag, so the stage handlers and the selection handler are
    /// all muted during either rebuild.
    /// </summary>
    private bool _toplu;
    private System.ComponentModel.IContainer? disposing;
    private Label _giris_baslik = null!;
    private Panel _ustPanel = null!;
    private Label _asamalarBaslik = null!;
    /// <summary>
    /// Editable stage grid with one row per stage, kept in list order, so a row index is also an
    /// index into IksaAsamalari.
    /// </summary>
    private DataGridView _asamalar = null!;
    private DataGridViewTextBoxColumn _ad = null!;
    private DataGridViewTextBoxColumn _taban = null!;
    private DataGridViewTextBoxColumn _suKotu = null!;
    private DataGridViewTextBoxColumn _gun = null!;
    private CheckBox _iksaZamanli = null!;
    private FlowLayoutPanel _duzen = null!;
    private Button _ekle = null!;
    private Button _sil = null!;
    private Label _kaziUzunBaslik = null!;
    private TextBox _kaziUzunlugu = null!;
    private Label _ozet = null!;
    private SplitContainer _ayrac = null!;
    /// <summary>
    /// Read-only results grid with one row per package stage, failed stages included, in package
    /// order.
    /// </summary>
    private DataGridView _sonuclar = null!;
    private DataGridViewTextBoxColumn _aAd = null!;
    private DataGridViewTextBoxColumn _aSu = null!;
    private DataGridViewTextBoxColumn _aDebi = null!;
    private DataGridViewTextBoxColumn _aDebiL = null!;
    private DataGridViewTextBoxColumn _aPink = null!;
    private DataGridViewTextBoxColumn _aHyd = null!;
    private DataGridViewTextBoxColumn _aKabarma = null!;
    private DataGridViewTextBoxColumn _aFs = null!;
    private DataGridViewTextBoxColumn _aOran = null!;
    private DataGridViewTextBoxColumn _aHukum = null!;
    private Panel _perdeUstu = null!;
    private Label _perdeBaslik = null!;
    /// <summary>
    /// Lists wall names; its SelectedIndexChanged shares the results grid's selection handler.
    /// </summary>
    private ComboBox _perdeKombo = null!;
    private PerdeGrafigi _grafik = null!;
    private FlowLayoutPanel _alt = null!;
    private Button _csv = null!;
    private Label _ozetAlt = null!;

    /// <summary>
    /// Only builds the controls; nothing is shown until Bagla and then Tazele are called.
    /// </summary>
    public IksaSekmesi()
    {
        InitializeComponent();
    }

    /// <summary>Proje erişimini ve değişiklik bildirimini bağlar.</summary>
    public void Bagla(Func<GarnerexProjeModeli> proje, Action degisti)
    {
        // Does not reload; the caller must call Tazele afterwards.
        _proje = proje;
        _degisti = degisti;
    }

    /// <summary>Proje verisini sekmeye yükler.</summary>
    public void Tazele()
    {
        if (_proje == null)
        {
            return;
        }
        GarnerexProjeModeli proje = _proje.Invoke();
        // While set, the CellValueChanged and CheckedChanged handlers ignore the grid and checkbox
        // updates made here, so a reload does not write back into the model.
        _toplu = true;
        try
        {
            // Clearing and re-adding keeps rows aligned with the list after adds, deletes and
            // outside edits.
            _asamalar.Rows.Clear();
            foreach (IksaAsamasi iksaAsamasi in proje.IksaAsamalari)
            {
                _ = _asamalar.Rows.Add(iksaAsamasi.Ad, Bicim(iksaAsamasi.KaziTabanKotuM),
                    Bicim(iksaAsamasi.KaziIciSuKotuM), Bicim(iksaAsamasi.SureGun));
            }
            _iksaZamanli.Checked = proje.IksaZamanli;
            // The day column is shown only in timed mode.
            _gun.Visible = proje.IksaZamanli;
            _kaziUzunlugu.Text = Bicim(proje.KaziUzunluguM);
            KesitTanimi? tanim = proje.Kesit.Tanim;
            // With an excavation the label shows left and right X, their difference as the width
            // (left 12 and right 20 give 8), the ground level and the base minus PerdeTabanAltiM,
            // then a mode-dependent line.
            _ozet.Text = tanim != null && tanim.KaziVar
                ? OrtakDil.K(la.mz.fb(), tanim.KaziSolXM, tanim.KaziSagXM,
                    tanim.KaziSagXM - tanim.KaziSolXM, tanim.AraziKotuM,
                    tanim.KaziTabanKotuM - tanim.PerdeTabanAltiM) + la.mz.bi() +
                  OrtakDil.C(proje.IksaZamanli ? la.mz.fc() : la.mz.fC())
                : OrtakDil.C(la.mz.fB());
        }
        finally
        {
            // Clearing the flag in finally keeps the handlers from staying muted if a reload
            // throws.
            _toplu = false;
        }

    }

    // ---- kullanıcı girdisi okuma ----

    private void _asamalar_CellValueChanged(object? sender, DataGridViewCellEventArgs e)
    {
        // A negative row index is a header cell, which holds no stage.
        if (_toplu || _proje == null || e.RowIndex < 0)
        {
            return;
        }
        List<IksaAsamasi> liste = _proje.Invoke().IksaAsamalari;
        // Guards against grid rows that are not yet in the model list.
        if (e.RowIndex >= liste.Count)
        {
            return;
        }
        DataGridViewRow satir = _asamalar.Rows[e.RowIndex];
        IksaAsamasi asama = liste[e.RowIndex];
        // A null cell becomes the placeholder text before trimming, so the name is never null.
        asama.Ad = (satir.Cells[_ad.Index].Value?.ToString() ?? la.mz.bH()).Trim();
        // An unparsable base keeps the previous value. Water level and duration are stored as NaN
        // instead.
        double taban = Sayi(satir.Cells[_taban.Index].Value);
        if (!double.IsNaN(taban))
        {
            asama.KaziTabanKotuM = taban;
        }
        asama.KaziIciSuKotuM = Sayi(satir.Cells[_suKotu.Index].Value);
        asama.SureGun = Sayi(satir.Cells[_gun.Index].Value);
        // The notice is raised after every accepted edit, even when the parsed values equal the
        // old ones.
        _degisti?.Invoke();
    }

    private void _ekle_Click(object? sender, EventArgs e)
    {
        if (_proje == null)
        {
            return;
        }
        GarnerexProjeModeli proje = _proje.Invoke();
        IksaAsamasi? son = proje.IksaAsamalari.LastOrDefault();
        KesitTanimi? tanim = proje.Kesit.Tanim;
        // A new stage goes 2 m below the last stage's base. With no stages it takes the section's
        // excavation base, or -3.0 if there is none. Its inner water starts 0.5 m below its base,
        // so a last base of -6.0 gives -8.0 and water at -8.5.
        double taban = son != null ? son.KaziTabanKotuM - 2.0 : tanim?.KaziTabanKotuM ?? -3.0;
        // The name uses the count before the add, so a third stage is numbered 3.
        proje.IksaAsamalari.Add(new IksaAsamasi
        {
            Ad = OrtakDil.K(la.mz.fD(), proje.IksaAsamalari.Count + 1),
            KaziTabanKotuM = taban, KaziIciSuKotuM = taban - 0.5
        });
        // Once there is a staged excavation, a cantilever job is moved to single-level support.
        // The type is never changed back on delete.
        if (proje.IsTipi == IsTipi.Serbest)
        {
            proje.IsTipi = IsTipi.Iksa;
        }
        // Rebuilds the grid so its rows match the list again.
        Tazele();
        _degisti?.Invoke();
    }

    private void _sil_Click(object? sender, EventArgs e)
    {
        if (_proje == null || _asamalar.CurrentRow == null)
        {
            return;
        }
        List<IksaAsamasi> liste = _proje.Invoke().IksaAsamalari;
        // This uses the row holding the current cell, not a multi-row selection, so one stage is
        // removed per click.
        int indis = _asamalar.CurrentRow.Index;
        // Rows are rebuilt from the list, so the row index is the list index.
        if (indis < 0 || indis >= liste.Count)
        {
            return;
        }
        liste.RemoveAt(indis);
        Tazele();
        _degisti?.Invoke();
    }

    private void _iksaZamanli_CheckedChanged(object? sender, EventArgs e)
    {
        if (_toplu || _proje == null)
        {
            return;
        }
        GarnerexProjeModeli proje = _proje.Invoke();
        // The flag is stored before any durations are defaulted, so the change is kept even if the
        // list is empty.
        proje.IksaZamanli = _iksaZamanli.Checked;
        if (proje.IksaZamanli)
        {
            foreach (IksaAsamasi asama in proje.IksaAsamalari)
            {
                // Turning on timed staging gives any missing or non-positive duration a default of
                // 7 days.
                if (double.IsNaN(asama.SureGun) || asama.SureGun <= 0)
                {
                    asama.SureGun = 7.0;
                }
            }
        }
        // The reload makes the day column visible and shows any defaulted durations.
        Tazele();
        _degisti?.Invoke();
    }

    /// <summary>
    /// The length is committed only when focus leaves the box, not on each keystroke.
    /// </summary>
    private void _kaziUzunlugu_Leave(object? sender, EventArgs e)
    {
        if (_proje == null)
        {
            return;
        }
        double deger = Sayi(_kaziUzunlugu.Text);
        GarnerexProjeModeli proje = _proje.Invoke();
        // NaN never equals NaN, so both-empty is checked separately. This avoids a change notice
        // when nothing changed.
        if ((double.IsNaN(deger) && double.IsNaN(proje.KaziUzunluguM)) || deger == proje.KaziUzunluguM)
        {
            return;
        }
        // Zero or negative lengths are stored as NaN, meaning "not given".
        proje.KaziUzunluguM = deger > 0 ? deger : double.NaN;
        _degisti?.Invoke();
    }

    // ---- analiz sonucunu gösterme ----

    /// <summary>Sonuç paketini ilgili kutucuklara dağıtır.</summary>
    public void Goster(AnalizPaketi? paket)
    {
        // Only a successful package with at least one stage is kept. Anything else clears the
        // results and disables export.
        _paket = paket is { Basarili: true } && paket.Iksa.Count > 0 ? paket : null;
        // Suppresses SelectionChanged while rows are rebuilt. The chart is redrawn once at the end
        // instead.
        _toplu = true;
        try
        {
            // The grid and the wall list are cleared before the package check, so a rejected
            // package leaves no stale rows.
            _sonuclar.Rows.Clear();
            _perdeKombo.Items.Clear();
            if (_paket == null)
            {
                _grafik.Goster(null);
                _csv.Enabled = false;
                _ozetAlt.Text = OrtakDil.C(la.mz.fd());
                return;
            }
            // Read once for all rows; NaN here, from an unbound control or an unset length, blanks
            // the L/s column.
            double debiIcinKaziUzunlugu = _proje?.Invoke().KaziUzunluguM ?? double.NaN;
            foreach (IksaAsamaSonucu asama in _paket.Iksa)
            {
                // A failed stage still gets a row, which keeps later rows at the same index as
                // their stage in _paket.Iksa.
                if (!asama.Basarili)
                {
                    _ = _sonuclar.Rows.Add(asama.Asama.Ad, Bicim(asama.Asama.KaziTabanKotuM),
                        Bicim(asama.Asama.KaziIciSuKotuM), la.mz.bv(), la.mz.bv(), la.mz.bv(),
                        la.mz.bv(), la.mz.bv(), la.mz.bv(), OrtakDil.C(la.mz.fE()));
                    continue;
                }
                // DefaultIfEmpty keeps Max from throwing when a stage has no walls. The result is
                // then NaN.
                double ustKpa = asama.Perdeler.Select((Func<PerdeDiyagrami, double>)(static (PerdeDiyagrami d) => d.EnBuyukNetKpa)).DefaultIfEmpty(double.NaN).Max();
                double altKpa = asama.Perdeler.Select((Func<PerdeDiyagrami, double>)(static (PerdeDiyagrami d) => d.EnBuyukNetHidrostatikKpa)).DefaultIfEmpty(double.NaN).Max();
                // The lowest Terzaghi safety factor among computed checks governs the stage.
                HydSonucu? hyd = asama.Hyd
                    .Where((Func<HydSonucu, bool>)(static (HydSonucu h) => h.Hesaplandi && !double.IsNaN(h.FsTerzaghi)))
                    .OrderBy((Func<HydSonucu, double>)(static (HydSonucu h) => h.FsTerzaghi))
                    .FirstOrDefault();
                // The governing check supplies the verdict; if checks ran but none gave a finite
                // factor a fixed text is shown, and if none ran, the placeholder.
                string hukumMetni = hyd?.Hukum ?? (asama.Hyd.Any((Func<HydSonucu, bool>)(static (HydSonucu h) => h.Hesaplandi))
                    ? OrtakDil.C(la.mz.fe()) : la.mz.bv());
                // A heave verdict matching this text overrides the hydraulic-failure verdict.
                if (asama.Kabarma.Hesaplandi && asama.Kabarma.Hukum == OrtakDil.C(la.mz.fF()))
                {
                    hukumMetni = OrtakDil.C(la.mz.ff());
                }
                // Flow in L/s is the per-metre flow in m³/s per m, times length, times 1000. For
                // example, 0.0002 × 50 m × 1000 = 10 L/s. It is blank when no length is set.
                int satir = _sonuclar.Rows.Add(asama.Asama.Ad, Bicim(asama.Asama.KaziTabanKotuM),
                    Bicim(asama.Asama.KaziIciSuKotuM), asama.KaziyaDebiM3sM.ToString(la.mz.fG(), OrtakDil.Kultur),
                    double.IsNaN(debiIcinKaziUzunlugu) ? la.mz.bv()
                        : (asama.KaziyaDebiM3sM * debiIcinKaziUzunlugu * 1000.0).ToString(la.mz.V(), OrtakDil.Kultur),
                    ustKpa.ToString(la.mz.bj()) + la.mz.bm() + altKpa.ToString(la.mz.bj()) + la.mz.bN(),
                    asama.Kabarma.Hesaplandi
                        ? (asama.Kabarma.CikisEgimi <= 0.001 ? OrtakDil.C(la.mz.fH())
                            : asama.Kabarma.CikisEgimi.ToString(la.mz.El()) + la.mz.fg() +
                                (double.IsNaN(asama.Kabarma.Guvenlik) ? la.mz.bv()
                                    : asama.Kabarma.Guvenlik.ToString(la.mz.bP(), OrtakDil.Kultur)))
                        : la.mz.bv(),
                    hyd != null ? hyd.FsTerzaghi.ToString(la.mz.bP(), OrtakDil.Kultur) : la.mz.bv(),
                    hyd != null ? hyd.Oran.ToString(la.mz.bP(), OrtakDil.Kultur) : la.mz.bv(), hukumMetni);
                // Verdicts starting with the warning text are coloured as warnings. The exact
                // success text is coloured as success, and everything else is muted.
                _sonuclar.Rows[satir].Cells[_aHukum.Index].Style.ForeColor = hukumMetni.StartsWith(OrtakDil.C(la.mz.fF()))
                    ? Tema.Uyari : hukumMetni == OrtakDil.C(la.mz.fh()) ? Tema.Basari
                    : Tema.SolukMetin;
            }
            // The wall list comes from the first successful stage. PerdeyiGoster bounds-checks the
            // index for other stages.
            foreach (PerdeDiyagrami diyagram in _paket.Iksa.FirstOrDefault((Func<IksaAsamaSonucu, bool>)(static (IksaAsamaSonucu a) => a.Basarili))?.Perdeler ?? new List<PerdeDiyagrami>())
            {
                _ = _perdeKombo.Items.Add(diyagram.PerdeAdi);
            }
            if (_perdeKombo.Items.Count > 0)
            {
                _perdeKombo.SelectedIndex = 0;
            }
            // Export is enabled only here, after a package has been kept.
            _csv.Enabled = true;

            // The footer takes the lowest finite Terzaghi factor across every successful stage and
            // shows its wall, ratio and verdict.
            HydSonucu? hydSonucu = _paket.Iksa.Where((Func<IksaAsamaSonucu, bool>)(static (IksaAsamaSonucu a) => a.Basarili))
                .SelectMany((Func<IksaAsamaSonucu, IEnumerable<HydSonucu>>)(static (IksaAsamaSonucu a) => a.Hyd))
                .Where((Func<HydSonucu, bool>)(static (HydSonucu h) => h.Hesaplandi && !double.IsNaN(h.FsTerzaghi)))
                .OrderBy((Func<HydSonucu, double>)(static (HydSonucu h) => h.FsTerzaghi)).FirstOrDefault();
            _ozetAlt.Text = OrtakDil.K(la.mz.fI(), _paket.Iksa.Count((Func<IksaAsamaSonucu, bool>)(static (IksaAsamaSonucu a) => a.Basarili)))
                + (hydSonucu == null ? la.mz.bH()
                    : la.mz.bY() + OrtakDil.K(la.mz.fi(), hydSonucu.Perde, hydSonucu.FsTerzaghi, hydSonucu.Oran, hydSonucu.Hukum));
        }
        finally
        {
            _toplu = false;
        }
        // Runs after the flag is cleared, so selecting the last row also raises SelectionChanged.
        if (_sonuclar.Rows.Count > 0)
        {
            // With full-row selection and no multi-select, this makes the last stage the one shown
            // by default.
            _sonuclar.CurrentCell = _sonuclar.Rows[_sonuclar.Rows.Count - 1].Cells[0];
            _sonuclar.Rows[_sonuclar.Rows.Count - 1].Selected = true;
        }
        // For example, a width of 1000 puts the splitter at 550.
        if (_ayrac.Width > 400)
        {
            _ayrac.SplitterDistance = (int)((double)_ayrac.Width * 0.55);
        }
        // Called unconditionally so the chart follows the new package even when no selection event
        // fired.
        PerdeyiGoster();
    }

    /// <summary>
    /// The flag check stops redraws during Goster's rebuild, including the combo's SelectedIndex
    /// change there.
    /// </summary>
    private void _sonuclar_SelectionChanged(object? sender, EventArgs e)
    {
        if (!_toplu)
        {
            PerdeyiGoster();
            return;
        }
    }

    /// <summary>Seçili aşama sonucunu döndürür; secim yoksa son aşama.</summary>
    private IksaAsamaSonucu? SeciliAsama =>
        _paket == null ? null
        : _sonuclar.SelectedRows.Count > 0 && _sonuclar.SelectedRows[0].Index < _paket.Iksa.Count
            ? _paket.Iksa[_sonuclar.SelectedRows[0].Index]
            : _paket.Iksa.LastOrDefault();

    /// <summary>
    /// Row index equals stage index, because Goster adds one row per stage, failed ones included.
    /// </summary>
    private void PerdeyiGoster()
    {
        IksaAsamaSonucu? asama = SeciliAsama;
        // With no wall selected (-1), the first wall is used.
        int indis = Math.Max(0, _perdeKombo.SelectedIndex);
        // The chart is cleared for no package, a failed stage, or a wall index past this stage's
        // list, such as index 2 when the stage has two walls.
        _grafik.Goster(asama != null && asama.Basarili && indis < asama.Perdeler.Count
            ? asama.Perdeler[indis] : null);
    }

    private void _csv_Click(object? sender, EventArgs e)
    {
        if (_paket == null)
        {
            return;
        }
        using SaveFileDialog bak = new()
        {
            Filter = la.mz.fJ(), FileName = la.mz.fj(), Title = OrtakDil.C(la.mz.fK())
        };
        // Nothing is written if the dialog is cancelled.
        if (bak.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
        {
            try
            {
                // Only successful stages are exported. Their CSV blocks are joined with newlines.
                string csv = string.Join(Environment.NewLine,
                    _paket.Iksa.Where((Func<IksaAsamaSonucu, bool>)(static (IksaAsamaSonucu a) => a.Basarili)).Select((Func<IksaAsamaSonucu, string>)(static (IksaAsamaSonucu a) => IksaAnalizi.Csv(a))));
                // The encoding writes a UTF-8 byte-order mark.
                File.WriteAllText(bak.FileName, csv, new UTF8Encoding(true));
                // The footer now shows the saved path until the next Goster call replaces it.
                _ozetAlt.Text = OrtakDil.K(la.mz.fk(), bak.FileName);
            }
            catch (Exception ex)
            {
                // Any write failure, such as a locked file, is reported in a message box and the
                // footer is left as it was.
                _ = QuadeLin.Ortak.Mesaj.Show(this, ex.Message, la.mz.fL(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
    }

    // ---- yardımcılar ----

    private static string Bicim(double deger)
    {
        // NaN is shown as the placeholder text, never as "NaN".
        return !double.IsNaN(deger) ? deger.ToString(la.mz.V(), OrtakDil.Kultur) : la.mz.bH();
    }

    /// <summary>
    /// A comma is read as a decimal point and parsed with the invariant culture, so "12,5" gives
    /// 12.5. Thousands separators make "1,234.5" fail. Null or unparsable input gives NaN.
    /// </summary>
    private static double Sayi(object? deger)
    {
        // Null input becomes the placeholder text, so Trim never sees null.
        string? metin = deger?.ToString() ?? la.mz.bH();
        // NumberStyles.Float permits surrounding spaces, a sign and an exponent, so "1e3" gives
        // 1000.
        return !double.TryParse(metin.Trim().Replace(',', '.'),
            System.Globalization.NumberStyles.Float,
            System.Globalization.CultureInfo.InvariantCulture, out double sonuc)
            ? double.NaN : sonuc;
    }

    protected override void Dispose(bool disposing)
    {
        // This field is the component container; the parameter of the same name is the dispose
        // flag.
        if (disposing && this.disposing != null)
        {
            this.disposing.Dispose();
        }
        // The base call runs in every case, so controls added to Controls are disposed there.
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the control tree, sets column weights and hooks every handler; each SuspendLayout or
    /// BeginInit call here is matched by a resume or EndInit at the end. The split container is
    /// added to this control first. WinForms lays out docked controls from the end of the
    /// collection, so the header, the top panel and the bottom bar take their space before the
    /// container fills what is left.
    /// </summary>
    private void InitializeComponent()
    {
        this.disposing = new System.ComponentModel.Container();
        _giris_baslik = new Label();
        _ustPanel = new Panel();
        _asamalarBaslik = new Label();
        _asamalar = new DataGridView();
        _ad = new DataGridViewTextBoxColumn
        {
            Name = la.mz.fl()
        };
        _taban = new DataGridViewTextBoxColumn
        {
            Name = la.mz.fM()
        };
        _suKotu = new DataGridViewTextBoxColumn
        {
            Name = la.mz.fm()
        };
        _gun = new DataGridViewTextBoxColumn
        {
            Name = la.mz.fN()
        };
        _iksaZamanli = new CheckBox();
        _duzen = new FlowLayoutPanel();
        _ekle = new Button();
        _sil = new Button();
        _kaziUzunBaslik = new Label();
        _kaziUzunlugu = new TextBox();
        _ozet = new Label();
        _ayrac = new SplitContainer();
        _sonuclar = new DataGridView();
        _aAd = new DataGridViewTextBoxColumn
        {
            Name = la.mz.fn()
        };
        _aSu = new DataGridViewTextBoxColumn
        {
            Name = la.mz.fO()
        };
        _aDebi = new DataGridViewTextBoxColumn
        {
            Name = la.mz.fo()
        };
        _aDebiL = new DataGridViewTextBoxColumn
        {
            Name = la.mz.fP()
        };
        _aPink = new DataGridViewTextBoxColumn
        {
            Name = la.mz.fp()
        };
        _aHyd = new DataGridViewTextBoxColumn
        {
            Name = la.mz.fQ()
        };
        _aKabarma = new DataGridViewTextBoxColumn
        {
            Name = la.mz.fq()
        };
        _aFs = new DataGridViewTextBoxColumn
        {
            Name = la.mz.fR()
        };
        _aOran = new DataGridViewTextBoxColumn
        {
            Name = la.mz.fr()
        };
        _aHukum = new DataGridViewTextBoxColumn
        {
            Name = la.mz.fS()
        };
        _perdeUstu = new Panel();
        _perdeBaslik = new Label();
        _perdeKombo = new ComboBox();
        _grafik = new PerdeGrafigi();
        _alt = new FlowLayoutPanel();
        _csv = new Button();
        _ozetAlt = new Label();
        ((Control)_ustPanel).SuspendLayout();
        ((ISupportInitialize)_asamalar).BeginInit();
        ((Control)_duzen).SuspendLayout();
        ((ISupportInitialize)_ayrac).BeginInit();
        ((Control)_ayrac.Panel1).SuspendLayout();
        ((Control)_ayrac.Panel2).SuspendLayout();
        ((Control)_ayrac).SuspendLayout();

        ((ISupportInitialize)_sonuclar).BeginInit();

        ((Control)_perdeUstu).SuspendLayout();

        ((Control)_alt).SuspendLayout();

        ((Control)this).SuspendLayout();

        ((Control)_giris_baslik).Dock = DockStyle.Top;
        ((Control)_giris_baslik).Font = new Font(la.mz.Bl(), 10f);
        ((Control)_giris_baslik).ForeColor = Color.FromArgb(28, 86, 148);
        ((Control)_giris_baslik).Height = 34;
        ((Control)_giris_baslik).Name = la.mz.BM();
        ((Control)_giris_baslik).Padding = new Padding(8, 8, 0, 0);
        ((Control)_giris_baslik).Text = la.mz.fs();

        ((Control)_ustPanel).Controls.Add(_ozet);
        ((Control)_ustPanel).Controls.Add(_iksaZamanli);
        ((Control)_ustPanel).Controls.Add(_kaziUzunlugu);
        ((Control)_ustPanel).Controls.Add(_kaziUzunBaslik);
        ((Control)_ustPanel).Controls.Add(_duzen);
        ((Control)_ustPanel).Controls.Add(_asamalar);
        ((Control)_ustPanel).Controls.Add(_asamalarBaslik);
        ((Control)_ustPanel).Dock = DockStyle.Top;
        ((Control)_ustPanel).Height = 170;
        ((Control)_ustPanel).Name = la.mz.fT();


        ((Control)_asamalarBaslik).Location = new System.Drawing.Point(8, 2);
        ((Control)_asamalarBaslik).Name = la.mz.ft();
        ((Control)_asamalarBaslik).Size = new System.Drawing.Size(520, 18);
        ((Control)_asamalarBaslik).Text = la.mz.fU();
        _asamalar.AllowUserToAddRows = false;
        _asamalar.AllowUserToResizeRows = false;
        _asamalar.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        _asamalar.BackgroundColor = Color.White;
        _asamalar.ColumnHeadersDefaultCellStyle.Font = new Font(la.mz.Bl(), 9f);
        _asamalar.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        _asamalar.Columns.AddRange(_ad, _taban, _suKotu, _gun);
        _asamalar.EnableHeadersVisualStyles = false;
        ((Control)_asamalar).Location = new System.Drawing.Point(8, 22);
        ((Control)_asamalar).Name = la.mz.fu();
        _asamalar.RowHeadersVisible = false;
        ((Control)_asamalar).Size = new System.Drawing.Size(520, 108);
        _asamalar.CellValueChanged += _asamalar_CellValueChanged;
        _ad.FillWeight = 140f;
        _ad.HeaderText = la.mz.fV();
        _taban.FillWeight = 90f;
        _taban.HeaderText = la.mz.fv();
        _suKotu.FillWeight = 90f;
        _suKotu.HeaderText = la.mz.fW();
        _gun.FillWeight = 70f;
        _gun.HeaderText = la.mz.Ev();
        ((Control)_duzen).Controls.Add(_ekle);
        ((Control)_duzen).Controls.Add(_sil);
        ((Control)_duzen).Location = new System.Drawing.Point(4, 134);
        ((Control)_duzen).Name = la.mz.fw();
        ((Control)_duzen).Size = new System.Drawing.Size(530, 34);
        ((Control)_ekle).Name = la.mz.fX();
        ((Control)_ekle).Size = new System.Drawing.Size(130, 28);
        ((Control)_ekle).Text = la.mz.fx();
        ((Control)_ekle).Click += _ekle_Click;
        ((Control)_sil).Name = la.mz.fY();
        ((Control)_sil).Size = new System.Drawing.Size(150, 28);
        ((Control)_sil).Text = la.mz.fy();
        ((Control)_sil).Click += _sil_Click;
        ((Control)_kaziUzunBaslik).Location = new System.Drawing.Point(548, 24);
        ((Control)_kaziUzunBaslik).Name = la.mz.fZ();
        ((Control)_kaziUzunBaslik).Size = new System.Drawing.Size(250, 18);
        ((Control)_kaziUzunBaslik).Text = la.mz.fz();
        ((Control)_kaziUzunlugu).Location = new System.Drawing.Point(800, 21);
        ((Control)_kaziUzunlugu).Name = la.mz.GA();
        ((Control)_kaziUzunlugu).Size = new System.Drawing.Size(80, 23);
        ((Control)_kaziUzunlugu).Leave += _kaziUzunlugu_Leave;
        ((Control)_ozet).ForeColor = Color.FromArgb(118, 126, 136);
        _iksaZamanli.AutoSize = true;
        ((Control)_iksaZamanli).Location = new System.Drawing.Point(548, 50);
        ((Control)_iksaZamanli).Name = la.mz.Ga();
        ((Control)_iksaZamanli).Font = new Font(la.mz.Bl(), 9f);
        ((Control)_iksaZamanli).ForeColor = Color.FromArgb(28, 86, 148);
        ((ButtonBase)_iksaZamanli).Text = la.mz.GB();
        _iksaZamanli.CheckedChanged += _iksaZamanli_CheckedChanged;
        ((Control)_ozet).Location = new System.Drawing.Point(548, 76);
        ((Control)_ozet).Name = la.mz.Gb();
        ((Control)_ozet).Size = new System.Drawing.Size(560, 90);
        ((Control)_ozet).Text = la.mz.bH();

        _ayrac.Dock = DockStyle.Fill;
        ((Control)_ayrac).Name = la.mz.GC();
        _ayrac.Panel1.Controls.Add(_sonuclar);
        _ayrac.Panel2.Controls.Add(_grafik);
        _ayrac.Panel2.Controls.Add(_perdeUstu);
        _ayrac.SplitterDistance = 640;

        _sonuclar.AllowUserToAddRows = false;
        _sonuclar.AllowUserToDeleteRows = false;
        _sonuclar.AllowUserToResizeRows = false;
        _sonuclar.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        _sonuclar.BackgroundColor = Color.White;
        _sonuclar.ColumnHeadersDefaultCellStyle.Font = new Font(la.mz.Bl(), 9f);
        _sonuclar.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;
        _sonuclar.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        _sonuclar.Columns.AddRange(_aAd, _aSu, _aDebi, _aDebiL, _aPink, _aHyd, _aKabarma, _aFs, _aOran, _aHukum);
        _sonuclar.Dock = DockStyle.Fill;
        _sonuclar.EnableHeadersVisualStyles = false;
        _sonuclar.MultiSelect = false;
        ((Control)_sonuclar).Name = la.mz.Gc();
        _sonuclar.ReadOnly = true;
        _sonuclar.RowHeadersVisible = false;
        _sonuclar.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        _sonuclar.SelectionChanged += _sonuclar_SelectionChanged;
        _aAd.FillWeight = 120f;
        _aAd.HeaderText = la.mz.fV();
        _aSu.FillWeight = 60f;
        _aSu.HeaderText = la.mz.GD();
        _aDebi.FillWeight = 60f;
        _aDebi.HeaderText = la.mz.Gd();
        _aDebiL.FillWeight = 80f;
        _aDebiL.HeaderText = la.mz.GE();
        _aPink.FillWeight = 70f;
        _aPink.HeaderText = la.mz.Ge();
        _aHyd.FillWeight = 90f;
        _aHyd.HeaderText = la.mz.GF();
        _aKabarma.FillWeight = 70f;
        _aKabarma.HeaderText = la.mz.Gf();
        _aFs.FillWeight = 60f;
        _aFs.HeaderText = la.mz.GG();
        _aOran.FillWeight = 60f;
        _aOran.HeaderText = la.mz.Gg();
        _aHukum.FillWeight = 70f;
        _aHukum.HeaderText = la.mz.GH();

        ((Control)_perdeUstu).Controls.Add(_perdeKombo);
        ((Control)_perdeUstu).Controls.Add(_perdeBaslik);
        ((Control)_perdeUstu).Dock = DockStyle.Top;
        ((Control)_perdeUstu).Height = 32;
        ((Control)_perdeUstu).Name = la.mz.Gh();
        ((Control)_perdeBaslik).Location = new System.Drawing.Point(6, 8);
        ((Control)_perdeBaslik).Name = la.mz.GI();
        ((Control)_perdeBaslik).Size = new System.Drawing.Size(50, 18);
        ((Control)_perdeBaslik).Text = la.mz.Gi();
        _perdeKombo.DropDownStyle = ComboBoxStyle.DropDownList;
        ((Control)_perdeKombo).Location = new System.Drawing.Point(58, 4);
        ((Control)_perdeKombo).Name = la.mz.GJ();
        ((Control)_perdeKombo).Size = new System.Drawing.Size(140, 23);
        _perdeKombo.SelectedIndexChanged += _sonuclar_SelectionChanged;
        _grafik.Dock = DockStyle.Fill;
        ((Control)_grafik).Name = la.mz.Gj();

        ((Control)_alt).Controls.Add(_csv);
        ((Control)_alt).Controls.Add(_ozetAlt);
        ((Control)_alt).Dock = DockStyle.Bottom;
        ((Control)_alt).Height = 64;
        ((Control)_alt).Name = la.mz.GK();
        ((Control)_alt).Padding = new Padding(6, 6, 6, 0);
        _csv.BackColor = Color.FromArgb(39, 120, 181);
        ((ButtonBase)_csv).FlatAppearance.BorderSize = 0;
        ((ButtonBase)_csv).FlatStyle = FlatStyle.Flat;
        ((Control)_csv).Font = new Font(la.mz.Bl(), 9f);
        ((Control)_csv).ForeColor = Color.White;
        ((Control)_csv).Name = la.mz.Gk();
        ((Control)_csv).Size = new System.Drawing.Size(290, 30);
        ((ButtonBase)_csv).Text = la.mz.GL();
        ((ButtonBase)_csv).UseVisualStyleBackColor = false;
        ((Control)_csv).Click += _csv_Click;
        ((Control)_ozetAlt).Margin = new Padding(12, 2, 3, 0);
        ((Control)_ozetAlt).Name = la.mz.FP();
        ((Control)_ozetAlt).Size = new System.Drawing.Size(900, 56);
        ((Control)_ozetAlt).Text = la.mz.bH();

        ((ContainerControl)this).AutoScaleDimensions = new System.Drawing.SizeF(7f, 15f);
        ((ContainerControl)this).AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.FromArgb(247, 248, 250);
        ((Control)this).Controls.Add(_ayrac);
        ((Control)this).Controls.Add(_alt);
        ((Control)this).Controls.Add(_ustPanel);
        ((Control)this).Controls.Add(_giris_baslik);
        Font = new Font(la.mz.K(), 9f);
        ((Control)this).Name = la.mz.Gl();
        ((Control)this).Size = new System.Drawing.Size(1200, 700);

        ((Control)_ustPanel).ResumeLayout(false);
        ((Control)_ustPanel).PerformLayout();

        ((ISupportInitialize)_asamalar).EndInit();
        ((Control)_duzen).ResumeLayout(false);

        _ayrac.Panel1.ResumeLayout(false);


        _ayrac.Panel2.ResumeLayout(false);


        ((ISupportInitialize)_ayrac).EndInit();

        ((Control)_ayrac).ResumeLayout(false);

        ((ISupportInitialize)_sonuclar).EndInit();

        ((Control)_perdeUstu).ResumeLayout(false);


        ((Control)_alt).ResumeLayout(false);


        ((Control)this).ResumeLayout(false);
    }
}
