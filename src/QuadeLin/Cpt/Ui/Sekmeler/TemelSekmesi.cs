/*
 * Lets the user edit a project's foundation list and its shared calculation settings, and shows
 * the results for each foundation in a grid with a profile drawing of the selected one. Bagla
 * hands over a project provider and a change callback, and every handler returns early until it
 * has been called. Tazele copies the model into the controls while guncelleniyor is set, so the
 * controls' change events do not write back. The edit handlers write into the model and then call
 * DegisiklikBildir. Goster fills the result grid from a calculation package and keeps that package
 * in sonPaket, so SahneyiCiz can redraw whenever the result selection changes.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using App.Text;
using QuadeLin.Cpt.Proje;
using QuadeLin.Cpt.Rapor;
using QuadeLin.Cpt.Temel;
using QuadeLin.Ortak;
using Utilities;

namespace QuadeLin.Cpt.Ui.Sekmeler;

/// <summary>
/// Temel sekmesi. Solda temel tablosu ve taşıma/oturma hesap ayarları; sağda üstte temel
/// sonuç tablosu ve uyarılar, altta seçili temelin profil çizimi.
/// </summary>
public sealed class TemelSekmesi : UserControl
{
    /// <summary>
    /// Created after InitializeComponent so that ayirici already exists; its 0.55 ratio is only
    /// applied once the control loads.
    /// </summary>
    private readonly SplitterLayoutManager sekAdim;
    /// <summary>
    /// Invoked afresh by every handler, so edits always reach the current project model rather than
    /// a captured copy.
    /// </summary>
    private Func<CptProjeModeli>? projeSaglayici;
    private Action? degistiBildirimi;
    /// <summary>
    /// True only while Tazele pushes model values into the controls; handlers that see it skip
    /// writing back and notifying, which avoids feedback loops.
    /// </summary>
    private bool guncelleniyor;
    /// <summary>
    /// The last package given to Goster, possibly null; result row indices map one to one onto its
    /// Temeller entries.
    /// </summary>
    private CptHesapPaketi? sonPaket;
    private IContainer? components;
    private Panel solPanel;
    private Label temelBaslik;
    private Panel temelTabloCercevesi;
    private DataGridView temelTablosu;
    private DataGridViewTextBoxColumn colTemelAd;
    private DataGridViewTextBoxColumn colTemelB;
    private DataGridViewTextBoxColumn colTemelL;
    private DataGridViewTextBoxColumn colTemelDf;
    private DataGridViewTextBoxColumn colTemelQBrut;
    private DataGridViewTextBoxColumn colTemelQServis;
    private DataGridViewTextBoxColumn colTemelIzinOturma;
    private Button temelEkleButonu;
    private Button temelSilButonu;
    private Label elleKilitEtiketi;
    private Label ayarBaslik;
    private Label kPhiEtiketi;
    private NumericUpDown kPhiSayi;
    private Label tasimaGsEtiketi;
    private NumericUpDown tasimaGsSayi;
    private Label alphaEtiketi;
    private NumericUpDown alphaSayi;
    private Label sureEtiketi;
    private NumericUpDown sureSayi;
    private Label gammaEtiketi;
    private NumericUpDown gammaSayi;
    private Label gammaSatEtiketi;
    private NumericUpDown gammaSatSayi;
    private Label gammaSuEtiketi;
    private NumericUpDown gammaSuSayi;
    private Label yassDerinligiEtiketi;
    private NumericUpDown yassDerinligiSayi;
    private Label paEtiketi;
    private NumericUpDown paSayi;
    private Label alphaMTavanEtiketi;
    private NumericUpDown alphaMTavanSayi;
    private Label varsayilanIcEtiketi;
    private NumericUpDown varsayilanIcSayi;
    private Label ortalamaPenceresiEtiketi;
    private NumericUpDown ortalamaPenceresiSayi;
    private Label qcOrtalamaEtiketi;
    private ComboBox qcOrtalamaSecimi;
    private Label elleDerinlikEtiketi;
    private NumericUpDown elleDerinlikSayi;
    private SplitContainer ayirici;
    private Panel sonucPaneli;
    private Label sonucBaslik;
    private DataGridView sonucTablosu;
    private DataGridViewTextBoxColumn colSonucAd;
    private DataGridViewTextBoxColumn colQNet;
    private DataGridViewTextBoxColumn colQcOrtalama;
    private DataGridViewTextBoxColumn colTasima;
    private DataGridViewTextBoxColumn colQcTasima;
    private DataGridViewTextBoxColumn colQcSchmertmann;
    private DataGridViewTextBoxColumn colQcMeyerhof;
    private DataGridViewTextBoxColumn colQcYoneten;
    private DataGridViewTextBoxColumn colSchmertmannOturma;
    private DataGridViewTextBoxColumn colElastikOturma;
    private DataGridViewTextBoxColumn colKapsama;
    private DataGridViewTextBoxColumn colYorum;
    private Label uyariEtiketi;
    private CptProfilTuvali profilTuvali;

    public TemelSekmesi()
    {
        this.InitializeComponent();
        this.sekAdim = new SplitterLayoutManager(this.ayirici, 0.55, 120, 160);
        base.Load += this.TemelSekmesi_Load;
    }

    public void Bagla(Func<CptProjeModeli> proje, Action degisti)
    {
        this.projeSaglayici = proje;
        this.degistiBildirimi = degisti;
    }

    /// <summary>
    /// Rebuilds the foundation grid and all setting controls from the model. Calling it before
    /// Bagla does nothing.
    /// </summary>
    public void Tazele()
    {
        if (this.projeSaglayici is null)
        {
            return;
        }

        var p = this.projeSaglayici();
        var k = p.Temel;
        this.guncelleniyor = true;
        try
        {
            // The current row is captured before Clear destroys it, and defaults to 0 when no row
            // is selected.
            var secili = this.temelTablosu.CurrentRow?.Index ?? 0;
            this.temelTablosu.Rows.Clear();
            foreach (var item in p.Temeller)
            {
                this.temelTablosu.Rows.Add(item.Ad, ValueConverter.FormatDouble(item.B, StringTable.bD()),
                    ValueConverter.FormatDouble(item.L, StringTable.bD()),
                    ValueConverter.FormatDouble(item.Df, StringTable.bD()),
                    ValueConverter.FormatDouble(item.QBrutKPa, StringTable.k()),
                    ValueConverter.FormatNumber(item.QServisKPa, StringTable.k()),
                    ValueConverter.FormatDouble(item.IzinVerilenOturmaMm, StringTable.k()));
            }

            // The selection is restored only if the old index still exists. For example, after the
            // third of three rows is deleted, secili is 2 and the count is 2, so no cell is
            // selected.
            if (this.temelTablosu.Rows.Count > 0 && secili < this.temelTablosu.Rows.Count && this.temelTablosu.Columns.Count > 0)
            {
                this.temelTablosu.CurrentCell = this.temelTablosu.Rows[secili].Cells[0];
            }

            this.temelSilButonu.Enabled = p.Temeller.Count > 0;
            ValueConverter.SetLabelVisible(this.elleKilitEtiketi, p.ElleKilitli.Contains(StringTable.Bb()));

            // Each value goes through ClampToNumeric before assignment, because
            // NumericUpDown.Value throws ArgumentOutOfRangeException for values outside
            // Minimum..Maximum, and model values are not bound by these ranges.
            this.kPhiSayi.Value = ValueConverter.ClampToNumeric(this.kPhiSayi, k.KPhi);
            this.tasimaGsSayi.Value = ValueConverter.ClampToNumeric(this.tasimaGsSayi, k.TasimaGs);
            this.alphaSayi.Value = ValueConverter.ClampToNumeric(this.alphaSayi, k.Alpha);
            this.sureSayi.Value = ValueConverter.ClampToNumeric(this.sureSayi, k.SureYil);
            this.gammaSayi.Value = ValueConverter.ClampToNumeric(this.gammaSayi, k.GammaKNm3);
            this.gammaSatSayi.Value = ValueConverter.ClampToNumeric(this.gammaSatSayi, k.GammaSatKNm3);
            this.gammaSuSayi.Value = ValueConverter.ClampToNumeric(this.gammaSuSayi, k.GammaSuKNm3);
            this.yassDerinligiSayi.Value = ValueConverter.ClampToNumeric(this.yassDerinligiSayi, k.YassDerinligi);
            this.paSayi.Value = ValueConverter.ClampToNumeric(this.paSayi, k.PaKPa);
            this.alphaMTavanSayi.Value = ValueConverter.ClampToNumeric(this.alphaMTavanSayi, k.AlphaMTavan);
            this.varsayilanIcSayi.Value = ValueConverter.ClampToNumeric(this.varsayilanIcSayi, k.VarsayilanIc);
            this.ortalamaPenceresiSayi.Value = ValueConverter.ClampToNumeric(this.ortalamaPenceresiSayi, k.OrtalamaPenceresi);
            // This is the inverse of QcOrtalamaUygula. A positive manual depth gives index 3;
            // otherwise a multiplier of 2.0 gives 2, and 1.5 gives 1. Any other value falls to 0,
            // and the 1e-9 tolerance absorbs floating-point noise. For example, a multiplier of
            // 1.5 with a null depth selects index 1.
            this.qcOrtalamaSecimi.SelectedIndex = k.QcOrtalamaElleDerinlik is > 0 ? 3
                : Math.Abs(k.QcOrtalamaKati - 2.0) < 1e-9 ? 2
                : Math.Abs(k.QcOrtalamaKati - 1.5) < 1e-9 ? 1 : 0;
            // A missing or non-positive manual depth leaves the spinner at its previous value
            // instead of forcing it to a minimum.
            if (k.QcOrtalamaElleDerinlik is { } zd && zd > 0)
            {
                this.elleDerinlikSayi.Value = ValueConverter.ClampToNumeric(this.elleDerinlikSayi, zd);
            }

            // Setting SelectedIndex above fires SelectedIndexChanged, which updates Enabled
            // itself, but it is repeated here for the case where the index did not change.
            this.elleDerinlikSayi.Enabled = this.qcOrtalamaSecimi.SelectedIndex == 3;
        }
        finally
        {
            this.guncelleniyor = false;
        }
    }

    /// <summary>
    /// Shows one result row for each calculated foundation and its warnings, then draws the
    /// selected one. A null or empty package clears the drawing and shows a placeholder text
    /// instead.
    /// </summary>
    public void Goster(CptHesapPaketi? paket)
    {
        this.sonPaket = paket;
        this.sonucTablosu.Rows.Clear();
        this.uyariEtiketi.Text = string.Empty;
        if (paket is null || paket.Temeller.Count == 0)
        {
            this.profilTuvali.Temizle();
            // Picks one of three texts: one for no package, one when the project has no
            // foundations, and the third otherwise. If no provider is bound, the comparison is
            // null == 0, which is false, so the third text is used.
            this.profilTuvali.BosMetin = paket is null ? StringTable.cP()
                : this.projeSaglayici?.Invoke().Temeller.Count == 0 ? StringTable.eY()
                : StringTable.ex();
            if (paket is not null)
            {
                // At most four package-level warnings are shown in the empty case.
                this.uyariEtiketi.Text = ValueConverter.JoinLines(paket.Uyarilar.Take(4));
            }

            this.profilTuvali.Yenile();
            return;
        }

        var rapor = new List<string>();
        foreach (var (temel, ta, oturma) in paket.Temeller)
        {
            var yorum = OrtakDil.K(StringTable.ey(),
                OrtakDil.C(oturma.SchmertmannHukmu), OrtakDil.C(oturma.ElastikHukmu));
            // Partial coverage adds a percentage note to the comment. For example, a Kapsama of
            // 0.85 appends 85. The 0.999 threshold treats near-full coverage as full.
            if (oturma.Kapsama < 0.999)
            {
                yorum += StringTable.K() + OrtakDil.K(StringTable.eZ(), oturma.Kapsama * 100.0);
            }

            // When an allowable pressure exists, it is shown with the bearing verdict wrapped
            // beside it. Otherwise only the verdict is shown, or a fallback text when the verdict
            // is empty.
            var tasima = ta.QizinKPa is { } qn
                ? ValueConverter.FormatDouble(qn, StringTable.k()) + StringTable.BO() + OrtakDil.C(ta.TasimaHukmu) + StringTable.Bo()
                : OrtakDil.C(string.IsNullOrEmpty(ta.TasimaHukmu) ? StringTable.CG() : ta.TasimaHukmu);
            var satir = this.sonucTablosu.Rows.Add(temel.Ad, ValueConverter.FormatNumber(ta.QNetKPa, StringTable.k()),
                ValueConverter.FormatNumberOrDash(ta.QcOrtalamaMPa, StringTable.bD()), tasima,
                ValueConverter.FormatNumber(ta.QcTasimaMPa, StringTable.bk()),
                ValueConverter.FormatNumber(ta.QcSchmertmannMPa, StringTable.bk()),
                ValueConverter.FormatNumber(ta.QcMeyerhofMPa, StringTable.bk()),
                ValueConverter.FormatNumber(ta.QcYonetenMPa, StringTable.bk()) + StringTable.BO() + OrtakDil.C(ta.Yoneten) + StringTable.Bo(),
                ValueConverter.FormatDouble(oturma.SchmertmannMm, StringTable.bk()),
                ValueConverter.FormatDouble(oturma.ElastikMm, StringTable.bk()),
                ValueConverter.FormatDouble(oturma.Kapsama * 100.0, StringTable.k()), yorum);
            // A row is flagged when either settlement exceeds the foundation's allowable
            // settlement, or the bearing verdict equals one particular string. Risk takes colour
            // precedence over partial coverage.
            var riskli = oturma.SchmertmannMm > temel.IzinVerilenOturmaMm
                || oturma.ElastikMm > temel.IzinVerilenOturmaMm || ta.TasimaHukmu == StringTable.ez();
            this.sonucTablosu.Rows[satir].DefaultCellStyle.ForeColor = riskli ? Tema.Warning
                : oturma.Kapsama < 0.999 ? Tema.UyariMetin : Tema.Metin;
            // Per-foundation warnings are prefixed with the foundation name so the source of each
            // line stays visible.
            foreach (var uy in ta.Uyarilar.Concat(oturma.Uyarilar))
            {
                rapor.Add(temel.Ad + StringTable.BQ() + uy);
            }
        }

        // Package-level warnings are appended only when the identical text is not already in the
        // list, and just the first three lines reach the label.
        rapor.AddRange(paket.Uyarilar.Where(u => !rapor.Contains(u)));
        this.uyariEtiketi.Text = ValueConverter.JoinLines(rapor.Take(3));
        this.SahneyiCiz();
    }

    /// <summary>
    /// Draws the foundation that matches the selected result row. This method can run while Goster
    /// is still adding rows, so the index is checked against sonPaket rather than trusted.
    /// </summary>
    private void SahneyiCiz()
    {
        this.profilTuvali.Temizle();
        if (this.sonPaket is null || this.sonPaket.Temeller.Count == 0)
        {
            this.profilTuvali.Yenile();
            return;
        }

        var secili = this.sonucTablosu.CurrentRow?.Index ?? 0;
        // An index that is out of range or missing falls back to the first foundation.
        if (secili < 0 || secili >= this.sonPaket.Temeller.Count)
        {
            secili = 0;
        }

        var (temel, ta, oturma) = this.sonPaket.Temeller[secili];
        // The last sampled depth is passed when sampled data exists, and null otherwise.
        this.profilTuvali.SahneYukle(CptSekilUretici.TemelSahnesi(temel, ta, oturma, this.sonPaket.Orneklenmis?.SonDerinlik));
    }

    /// <summary>
    /// Clicking the lock label removes the key from ElleKilitli, hides the label and reports the
    /// change.
    /// </summary>
    private void ElleKilitEtiketi_Click(object? sender, EventArgs o)
    {
        if (this.projeSaglayici is null)
        {
            return;
        }

        this.projeSaglayici().ElleKilitli.Remove(StringTable.Bb());
        ValueConverter.SetLabelVisible(this.elleKilitEtiketi, false);
        this.DegisiklikBildir();
    }

    /// <summary>
    /// The single path for reporting changes, silenced while Tazele is running.
    /// </summary>
    private void DegisiklikBildir()
    {
        if (!this.guncelleniyor)
        {
            this.degistiBildirimi?.Invoke();
        }
    }

    private void SonucTablosu_SelectionChanged(object? sender, EventArgs o)
    {
        if (!this.guncelleniyor)
        {
            this.SahneyiCiz();
        }
    }

    /// <summary>
    /// Stops the grid's default exception dialog for unparsable cell input; CellEndEdit validates
    /// values itself.
    /// </summary>
    private void TemelTablosu_DataError(object? sender, DataGridViewDataErrorEventArgs o)
    {
        o.ThrowException = false;
    }

    /// <summary>
    /// Writes the edited row back into the model field by field. An invalid value leaves that field
    /// unchanged, and the deferred Tazele then redisplays the model value. The accepted inputs are
    /// a name that is non-empty after trimming, B &gt; 0, L &gt; 0, Df &gt;= 0, gross pressure &gt;
    /// 0 and allowable settlement &gt; 0.
    /// </summary>
    private void TemelTablosu_CellEndEdit(object? sender, DataGridViewCellEventArgs o)
    {
        if (this.guncelleniyor || this.projeSaglayici is null)
        {
            return;
        }

        var p = this.projeSaglayici();
        // Guards against a row index that no longer matches the model list.
        if (o.RowIndex < 0 || o.RowIndex >= p.Temeller.Count)
        {
            return;
        }

        var temel = p.Temeller[o.RowIndex];
        var satir = this.temelTablosu.Rows[o.RowIndex];
        var eski = temel.Ad;
        var ad = Convert.ToString(satir.Cells[0].Value)?.Trim();
        if (!string.IsNullOrEmpty(ad))
        {
            temel.Ad = ad;
        }

        if (ValueConverter.ToNullableDouble(satir.Cells[1].Value) is { } b && b > 0)
        {
            temel.B = b;
        }

        if (ValueConverter.ToNullableDouble(satir.Cells[2].Value) is { } leq && leq > 0)
        {
            temel.L = leq;
        }

        if (ValueConverter.ToNullableDouble(satir.Cells[3].Value) is { } df && df >= 0)
        {
            temel.Df = df;
        }

        if (ValueConverter.ToNullableDouble(satir.Cells[4].Value) is { } brut && brut > 0)
        {
            temel.QBrutKPa = brut;
        }

        // The service pressure is taken as is, so an empty or unparsable cell clears it to null.
        temel.QServisKPa = ValueConverter.ToNullableDouble(satir.Cells[5].Value);
        if (ValueConverter.ToNullableDouble(satir.Cells[6].Value) is { } iz && iz > 0)
        {
            temel.IzinVerilenOturmaMm = iz;
        }

        // Uses both the old and new names, so renaming to or away from that specific name adds the
        // ElleKilitli key and shows the lock label.
        if (temel.Ad == StringTable.BD() || eski == StringTable.BD())
        {
            p.ElleKilitli.Add(StringTable.Bb());
            ValueConverter.SetLabelVisible(this.elleKilitEtiketi, true);
        }

        this.DegisiklikBildir();
        // Deferred with BeginInvoke so the rows are not cleared while the grid is still inside its
        // own edit-ending handling.
        this.BeginInvoke(this.Tazele);
    }

    private void TemelEkleButonu_Click(object? sender, EventArgs o)
    {
        if (this.projeSaglayici is null)
        {
            return;
        }

        var p = this.projeSaglayici();
        // The name is formatted with count + 1, so two existing foundations give a name built from
        // 3. Dimensions and loads are copied from the last entry so a new row starts with usable
        // values.
        var temel = new TemelTanimi { Ad = OrtakDil.K(StringTable.FA(), p.Temeller.Count + 1) };
        if (p.Temeller.Count > 0)
        {
            var son = p.Temeller[^1];
            temel.B = son.B;
            temel.L = son.L;
            temel.Df = son.Df;
            temel.QBrutKPa = son.QBrutKPa;
            temel.QServisKPa = son.QServisKPa;
            temel.IzinVerilenOturmaMm = son.IzinVerilenOturmaMm;
        }

        p.Temeller.Add(temel);
        this.DegisiklikBildir();
        this.Tazele();
        // Moves the selection to the new last row, overriding the selection that Tazele restored.
        if (this.temelTablosu.Rows.Count > 0)
        {
            this.temelTablosu.CurrentCell = this.temelTablosu.Rows[^1].Cells[0];
        }
    }

    private void TemelSilButonu_Click(object? sender, EventArgs o)
    {
        if (this.projeSaglayici is null)
        {
            return;
        }

        var p = this.projeSaglayici();
        // Falls back to -1 when no row is current, which makes the range check skip the deletion.
        var secili = this.temelTablosu.CurrentRow?.Index ?? -1;
        if (secili < 0 || secili >= p.Temeller.Count)
        {
            return;
        }

        p.Temeller.RemoveAt(secili);
        this.DegisiklikBildir();
        this.Tazele();
    }

    /// <summary>
    /// Shared by every settings spinner, including the manual depth spinner. Each time it rewrites
    /// all settings from the controls, not only the one that changed, and then reapplies the
    /// averaging choice.
    /// </summary>
    private void Ayar_ValueChanged(object? sender, EventArgs o)
    {
        if (this.guncelleniyor || this.projeSaglayici is null)
        {
            return;
        }

        var k = this.projeSaglayici().Temel;
        k.KPhi = (double)this.kPhiSayi.Value;
        k.TasimaGs = (double)this.tasimaGsSayi.Value;
        k.Alpha = (double)this.alphaSayi.Value;
        k.SureYil = (double)this.sureSayi.Value;
        k.GammaKNm3 = (double)this.gammaSayi.Value;
        k.GammaSatKNm3 = (double)this.gammaSatSayi.Value;
        k.GammaSuKNm3 = (double)this.gammaSuSayi.Value;
        k.YassDerinligi = (double)this.yassDerinligiSayi.Value;
        k.PaKPa = (double)this.paSayi.Value;
        k.AlphaMTavan = (double)this.alphaMTavanSayi.Value;
        k.VarsayilanIc = (double)this.varsayilanIcSayi.Value;
        k.OrtalamaPenceresi = (double)this.ortalamaPenceresiSayi.Value;
        this.QcOrtalamaUygula(k);
        this.DegisiklikBildir();
    }

    private void QcOrtalamaSecimi_SelectedIndexChanged(object? sender, EventArgs o)
    {
        // Runs before the guard so the manual depth spinner's enabled state also follows changes
        // that Tazele makes.
        this.elleDerinlikSayi.Enabled = this.qcOrtalamaSecimi.SelectedIndex == 3;
        if (this.guncelleniyor || this.projeSaglayici is null)
        {
            return;
        }

        this.QcOrtalamaUygula(this.projeSaglayici().Temel);
        this.DegisiklikBildir();
    }

    /// <summary>
    /// Maps the averaging choice onto the model. Indices 0, 1 and 2 set multipliers of 1.0, 1.5 and
    /// 2.0 and clear the manual depth. Index 3 sets only the manual depth and leaves the last
    /// multiplier in place. This mapping must stay in step with the order of the combo items and
    /// with the reverse mapping in Tazele.
    /// </summary>
    private void QcOrtalamaUygula(TemelAyari k)
    {
        switch (this.qcOrtalamaSecimi.SelectedIndex)
        {
            case 3:
                k.QcOrtalamaElleDerinlik = (double)this.elleDerinlikSayi.Value;
                break;
            case 2:
                k.QcOrtalamaKati = 2.0;
                k.QcOrtalamaElleDerinlik = null;
                break;
            case 1:
                k.QcOrtalamaKati = 1.5;
                k.QcOrtalamaElleDerinlik = null;
                break;
            default:
                k.QcOrtalamaKati = 1.0;
                k.QcOrtalamaElleDerinlik = null;
                break;
        }
    }

    /// <summary>
    /// Disposes the designer container when it was created, then the base control and its child
    /// controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds and wires every control. The spinner values set here are only initial display values,
    /// and Tazele replaces them from the model.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new Container();
        this.solPanel = new Panel();
        this.temelBaslik = new Label();
        this.temelTabloCercevesi = new Panel();
        this.temelTablosu = new DataGridView();
        this.colTemelAd = new DataGridViewTextBoxColumn();
        this.colTemelB = new DataGridViewTextBoxColumn();
        this.colTemelL = new DataGridViewTextBoxColumn();
        this.colTemelDf = new DataGridViewTextBoxColumn();
        this.colTemelQBrut = new DataGridViewTextBoxColumn();
        this.colTemelQServis = new DataGridViewTextBoxColumn();
        this.colTemelIzinOturma = new DataGridViewTextBoxColumn();
        this.temelEkleButonu = new Button();
        this.temelSilButonu = new Button();
        this.elleKilitEtiketi = new Label();
        this.ayarBaslik = new Label();
        this.kPhiEtiketi = new Label();
        this.kPhiSayi = new NumericUpDown();
        this.tasimaGsEtiketi = new Label();
        this.tasimaGsSayi = new NumericUpDown();
        this.alphaEtiketi = new Label();
        this.alphaSayi = new NumericUpDown();
        this.sureEtiketi = new Label();
        this.sureSayi = new NumericUpDown();
        this.gammaEtiketi = new Label();
        this.gammaSayi = new NumericUpDown();
        this.gammaSatEtiketi = new Label();
        this.gammaSatSayi = new NumericUpDown();
        this.gammaSuEtiketi = new Label();
        this.gammaSuSayi = new NumericUpDown();
        this.yassDerinligiEtiketi = new Label();
        this.yassDerinligiSayi = new NumericUpDown();
        this.paEtiketi = new Label();
        this.paSayi = new NumericUpDown();
        this.alphaMTavanEtiketi = new Label();
        this.alphaMTavanSayi = new NumericUpDown();
        this.varsayilanIcEtiketi = new Label();
        this.varsayilanIcSayi = new NumericUpDown();
        this.ortalamaPenceresiEtiketi = new Label();
        this.ortalamaPenceresiSayi = new NumericUpDown();
        this.qcOrtalamaEtiketi = new Label();
        this.qcOrtalamaSecimi = new ComboBox();
        this.elleDerinlikEtiketi = new Label();
        this.elleDerinlikSayi = new NumericUpDown();
        this.ayirici = new SplitContainer();
        this.sonucPaneli = new Panel();
        this.sonucBaslik = new Label();
        this.sonucTablosu = new DataGridView();
        this.colSonucAd = new DataGridViewTextBoxColumn();
        this.colQNet = new DataGridViewTextBoxColumn();
        this.colQcOrtalama = new DataGridViewTextBoxColumn();
        this.colTasima = new DataGridViewTextBoxColumn();
        this.colQcTasima = new DataGridViewTextBoxColumn();
        this.colQcSchmertmann = new DataGridViewTextBoxColumn();
        this.colQcMeyerhof = new DataGridViewTextBoxColumn();
        this.colQcYoneten = new DataGridViewTextBoxColumn();
        this.colSchmertmannOturma = new DataGridViewTextBoxColumn();
        this.colElastikOturma = new DataGridViewTextBoxColumn();
        this.colKapsama = new DataGridViewTextBoxColumn();
        this.colYorum = new DataGridViewTextBoxColumn();
        this.uyariEtiketi = new Label();
        this.profilTuvali = new CptProfilTuvali();
        this.solPanel.SuspendLayout();
        this.temelTabloCercevesi.SuspendLayout();
        ((ISupportInitialize)this.temelTablosu).BeginInit();
        ((ISupportInitialize)this.kPhiSayi).BeginInit();
        ((ISupportInitialize)this.tasimaGsSayi).BeginInit();
        ((ISupportInitialize)this.alphaSayi).BeginInit();
        ((ISupportInitialize)this.sureSayi).BeginInit();
        ((ISupportInitialize)this.gammaSayi).BeginInit();
        ((ISupportInitialize)this.gammaSatSayi).BeginInit();
        ((ISupportInitialize)this.gammaSuSayi).BeginInit();
        ((ISupportInitialize)this.yassDerinligiSayi).BeginInit();
        ((ISupportInitialize)this.paSayi).BeginInit();
        ((ISupportInitialize)this.alphaMTavanSayi).BeginInit();
        ((ISupportInitialize)this.varsayilanIcSayi).BeginInit();
        ((ISupportInitialize)this.ortalamaPenceresiSayi).BeginInit();
        ((ISupportInitialize)this.elleDerinlikSayi).BeginInit();
        ((ISupportInitialize)this.ayirici).BeginInit();
        this.ayirici.Panel1.SuspendLayout();
        this.ayirici.Panel2.SuspendLayout();
        this.ayirici.SuspendLayout();
        this.sonucPaneli.SuspendLayout();
        ((ISupportInitialize)this.sonucTablosu).BeginInit();
        this.SuspendLayout();

        this.solPanel.Controls.Add(this.elleDerinlikSayi);
        this.solPanel.Controls.Add(this.elleDerinlikEtiketi);
        this.solPanel.Controls.Add(this.qcOrtalamaSecimi);
        this.solPanel.Controls.Add(this.qcOrtalamaEtiketi);
        this.solPanel.Controls.Add(this.ortalamaPenceresiSayi);
        this.solPanel.Controls.Add(this.ortalamaPenceresiEtiketi);
        this.solPanel.Controls.Add(this.varsayilanIcSayi);
        this.solPanel.Controls.Add(this.varsayilanIcEtiketi);
        this.solPanel.Controls.Add(this.alphaMTavanSayi);
        this.solPanel.Controls.Add(this.alphaMTavanEtiketi);
        this.solPanel.Controls.Add(this.paSayi);
        this.solPanel.Controls.Add(this.paEtiketi);
        this.solPanel.Controls.Add(this.yassDerinligiSayi);
        this.solPanel.Controls.Add(this.yassDerinligiEtiketi);
        this.solPanel.Controls.Add(this.gammaSuSayi);
        this.solPanel.Controls.Add(this.gammaSuEtiketi);
        this.solPanel.Controls.Add(this.gammaSatSayi);
        this.solPanel.Controls.Add(this.gammaSatEtiketi);
        this.solPanel.Controls.Add(this.gammaSayi);
        this.solPanel.Controls.Add(this.gammaEtiketi);
        this.solPanel.Controls.Add(this.sureSayi);
        this.solPanel.Controls.Add(this.sureEtiketi);
        this.solPanel.Controls.Add(this.alphaSayi);
        this.solPanel.Controls.Add(this.alphaEtiketi);
        this.solPanel.Controls.Add(this.tasimaGsSayi);
        this.solPanel.Controls.Add(this.tasimaGsEtiketi);
        this.solPanel.Controls.Add(this.kPhiSayi);
        this.solPanel.Controls.Add(this.kPhiEtiketi);
        this.solPanel.Controls.Add(this.ayarBaslik);
        this.solPanel.Controls.Add(this.elleKilitEtiketi);
        this.solPanel.Controls.Add(this.temelSilButonu);
        this.solPanel.Controls.Add(this.temelEkleButonu);
        this.solPanel.Controls.Add(this.temelTabloCercevesi);
        this.solPanel.Controls.Add(this.temelBaslik);
        this.solPanel.AutoScroll = true;
        this.solPanel.BackColor = Color.FromArgb(242, 246, 249);
        this.solPanel.Dock = DockStyle.Left;
        this.solPanel.Name = StringTable.cX();
        this.solPanel.Padding = new Padding(12);
        this.solPanel.Width = 400;

        this.temelBaslik.AutoSize = true;
        this.temelBaslik.Font = new Font(StringTable.bv(), 9.5f);
        this.temelBaslik.ForeColor = Color.FromArgb(28, 86, 148);
        this.temelBaslik.Location = new Point(12, 12);
        this.temelBaslik.Name = StringTable.Fa();
        this.temelBaslik.Text = StringTable.FB();

        this.temelTabloCercevesi.Controls.Add(this.temelTablosu);
        this.temelTabloCercevesi.BackColor = Color.White;
        this.temelTabloCercevesi.BorderStyle = BorderStyle.FixedSingle;
        this.temelTabloCercevesi.Name = StringTable.Fb();
        this.temelTabloCercevesi.Location = new Point(12, 38);
        this.temelTabloCercevesi.Size = new Size(370, 170);

        this.temelTablosu.AllowUserToAddRows = false;
        this.temelTablosu.AllowUserToDeleteRows = false;
        this.temelTablosu.AllowUserToResizeRows = false;
        this.temelTablosu.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        this.temelTablosu.BackgroundColor = Color.White;
        this.temelTablosu.BorderStyle = BorderStyle.None;
        this.temelTablosu.ColumnHeadersDefaultCellStyle.Font = new Font(StringTable.bv(), 9f);
        this.temelTablosu.ColumnHeadersHeight = 34;
        this.temelTablosu.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        this.temelTablosu.Columns.AddRange(new DataGridViewColumn[]
        {
            this.colTemelAd, this.colTemelB, this.colTemelL, this.colTemelDf,
            this.colTemelQBrut, this.colTemelQServis, this.colTemelIzinOturma,
        });
        this.temelTablosu.Dock = DockStyle.Fill;
        this.temelTablosu.EnableHeadersVisualStyles = false;
        this.temelTablosu.Font = new Font(StringTable.bN(), 9f);
        this.temelTablosu.GridColor = Color.FromArgb(214, 218, 224);
        this.temelTablosu.Name = StringTable.FC();
        this.temelTablosu.ReadOnly = false;
        this.temelTablosu.RowHeadersVisible = false;
        this.temelTablosu.RowTemplate.Height = 27;
        this.temelTablosu.SelectionMode = DataGridViewSelectionMode.CellSelect;
        this.temelTablosu.CellEndEdit += this.TemelTablosu_CellEndEdit;
        this.temelTablosu.DataError += this.TemelTablosu_DataError;

        this.colTemelAd.FillWeight = 70f;
        this.colTemelAd.HeaderText = StringTable.A();
        this.colTemelAd.Name = StringTable.Fc();
        this.colTemelAd.SortMode = DataGridViewColumnSortMode.NotSortable;
        this.colTemelB.FillWeight = 45f;
        this.colTemelB.HeaderText = StringTable.FD();
        this.colTemelB.Name = StringTable.Fd();
        this.colTemelB.SortMode = DataGridViewColumnSortMode.NotSortable;
        this.colTemelL.FillWeight = 45f;
        this.colTemelL.HeaderText = StringTable.FE();
        this.colTemelL.Name = StringTable.Fe();
        this.colTemelL.SortMode = DataGridViewColumnSortMode.NotSortable;
        this.colTemelDf.FillWeight = 45f;
        this.colTemelDf.HeaderText = StringTable.FF();
        this.colTemelDf.Name = StringTable.Ff();
        this.colTemelDf.SortMode = DataGridViewColumnSortMode.NotSortable;
        this.colTemelQBrut.FillWeight = 55f;
        this.colTemelQBrut.HeaderText = StringTable.FG();
        this.colTemelQBrut.Name = StringTable.Fg();
        this.colTemelQBrut.SortMode = DataGridViewColumnSortMode.NotSortable;
        this.colTemelQServis.FillWeight = 55f;
        this.colTemelQServis.HeaderText = StringTable.FH();
        this.colTemelQServis.Name = StringTable.Fh();
        this.colTemelQServis.SortMode = DataGridViewColumnSortMode.NotSortable;
        this.colTemelIzinOturma.FillWeight = 60f;
        this.colTemelIzinOturma.HeaderText = StringTable.FI();
        this.colTemelIzinOturma.Name = StringTable.Fi();
        this.colTemelIzinOturma.SortMode = DataGridViewColumnSortMode.NotSortable;

        this.temelEkleButonu.BackColor = Color.FromArgb(39, 120, 181);
        this.temelEkleButonu.FlatAppearance.BorderSize = 0;
        this.temelEkleButonu.FlatStyle = FlatStyle.Flat;
        this.temelEkleButonu.Font = new Font(StringTable.bv(), 9f);
        this.temelEkleButonu.ForeColor = Color.White;
        this.temelEkleButonu.Location = new Point(12, 214);
        this.temelEkleButonu.Name = StringTable.FJ();
        this.temelEkleButonu.Size = new Size(120, 28);
        this.temelEkleButonu.Text = StringTable.Fj();
        this.temelEkleButonu.UseVisualStyleBackColor = false;
        this.temelEkleButonu.Click += this.TemelEkleButonu_Click;

        this.temelSilButonu.FlatStyle = FlatStyle.Flat;
        this.temelSilButonu.Font = new Font(StringTable.bN(), 9f);
        this.temelSilButonu.Location = new Point(138, 214);
        this.temelSilButonu.Name = StringTable.FK();
        this.temelSilButonu.Size = new Size(120, 28);
        this.temelSilButonu.Text = StringTable.dO();
        this.temelSilButonu.UseVisualStyleBackColor = true;
        this.temelSilButonu.Click += this.TemelSilButonu_Click;

        this.elleKilitEtiketi.Cursor = Cursors.Hand;
        this.elleKilitEtiketi.Font = new Font(StringTable.bN(), 7.5f);
        this.elleKilitEtiketi.ForeColor = Color.FromArgb(120, 75, 0);
        this.elleKilitEtiketi.Location = new Point(264, 214);
        this.elleKilitEtiketi.Name = StringTable.Fk();
        this.elleKilitEtiketi.Size = new Size(118, 28);
        this.elleKilitEtiketi.Text = StringTable.DY();
        this.elleKilitEtiketi.TextAlign = ContentAlignment.MiddleLeft;
        this.elleKilitEtiketi.Visible = false;
        this.elleKilitEtiketi.Click += this.ElleKilitEtiketi_Click;

        this.ayarBaslik.AutoSize = true;
        this.ayarBaslik.Font = new Font(StringTable.bv(), 9.5f);
        this.ayarBaslik.ForeColor = Color.FromArgb(28, 86, 148);
        this.ayarBaslik.Location = new Point(12, 252);
        this.ayarBaslik.Name = StringTable.FL();
        this.ayarBaslik.Text = StringTable.Fl();

        this.kPhiEtiketi.Font = new Font(StringTable.bN(), 9f);
        this.kPhiEtiketi.ForeColor = Color.FromArgb(32, 36, 42);
        this.kPhiEtiketi.Location = new Point(12, 282);
        this.kPhiEtiketi.Name = StringTable.FM();
        this.kPhiEtiketi.Size = new Size(216, 20);
        this.kPhiEtiketi.Text = StringTable.Fm();
        this.kPhiSayi.DecimalPlaces = 2;
        this.kPhiSayi.Font = new Font(StringTable.bN(), 9f);
        this.kPhiSayi.Increment = 0.01m;
        this.kPhiSayi.Location = new Point(234, 278);
        this.kPhiSayi.Maximum = 0.5m;
        this.kPhiSayi.Minimum = 0.1m;
        this.kPhiSayi.Name = StringTable.FN();
        this.kPhiSayi.Size = new Size(146, 27);
        this.kPhiSayi.TextAlign = HorizontalAlignment.Right;
        this.kPhiSayi.Value = 0.16m;
        this.kPhiSayi.ValueChanged += this.Ayar_ValueChanged;

        this.tasimaGsEtiketi.Font = new Font(StringTable.bN(), 9f);
        this.tasimaGsEtiketi.ForeColor = Color.FromArgb(32, 36, 42);
        this.tasimaGsEtiketi.Location = new Point(12, 313);
        this.tasimaGsEtiketi.Name = StringTable.Fn();
        this.tasimaGsEtiketi.Size = new Size(216, 20);
        this.tasimaGsEtiketi.Text = StringTable.FO();
        this.tasimaGsSayi.DecimalPlaces = 1;
        this.tasimaGsSayi.Font = new Font(StringTable.bN(), 9f);
        this.tasimaGsSayi.Increment = 0.1m;
        this.tasimaGsSayi.Location = new Point(234, 309);
        this.tasimaGsSayi.Maximum = 5m;
        this.tasimaGsSayi.Minimum = 1.5m;
        this.tasimaGsSayi.Name = StringTable.Fo();
        this.tasimaGsSayi.Size = new Size(146, 27);
        this.tasimaGsSayi.TextAlign = HorizontalAlignment.Right;
        this.tasimaGsSayi.Value = 3.0m;
        this.tasimaGsSayi.ValueChanged += this.Ayar_ValueChanged;

        this.alphaEtiketi.Font = new Font(StringTable.bN(), 9f);
        this.alphaEtiketi.ForeColor = Color.FromArgb(32, 36, 42);
        this.alphaEtiketi.Location = new Point(12, 344);
        this.alphaEtiketi.Name = StringTable.FP();
        this.alphaEtiketi.Size = new Size(216, 20);
        this.alphaEtiketi.Text = StringTable.Fp();
        this.alphaSayi.DecimalPlaces = 1;
        this.alphaSayi.Font = new Font(StringTable.bN(), 9f);
        this.alphaSayi.Increment = 0.1m;
        this.alphaSayi.Location = new Point(234, 340);
        this.alphaSayi.Maximum = 10m;
        this.alphaSayi.Minimum = 1m;
        this.alphaSayi.Name = StringTable.FQ();
        this.alphaSayi.Size = new Size(146, 27);
        this.alphaSayi.TextAlign = HorizontalAlignment.Right;
        this.alphaSayi.Value = 5.0m;
        this.alphaSayi.ValueChanged += this.Ayar_ValueChanged;

        this.sureEtiketi.Font = new Font(StringTable.bN(), 9f);
        this.sureEtiketi.ForeColor = Color.FromArgb(32, 36, 42);
        this.sureEtiketi.Location = new Point(12, 375);
        this.sureEtiketi.Name = StringTable.Fq();
        this.sureEtiketi.Size = new Size(216, 20);
        this.sureEtiketi.Text = StringTable.FR();
        this.sureSayi.DecimalPlaces = 1;
        this.sureSayi.Font = new Font(StringTable.bN(), 9f);
        this.sureSayi.Increment = 1m;
        this.sureSayi.Location = new Point(234, 371);
        this.sureSayi.Maximum = 100m;
        this.sureSayi.Minimum = 0.1m;
        this.sureSayi.Name = StringTable.Fr();
        this.sureSayi.Size = new Size(146, 27);
        this.sureSayi.TextAlign = HorizontalAlignment.Right;
        this.sureSayi.Value = 20m;
        this.sureSayi.ValueChanged += this.Ayar_ValueChanged;

        this.gammaEtiketi.Font = new Font(StringTable.bN(), 9f);
        this.gammaEtiketi.ForeColor = Color.FromArgb(32, 36, 42);
        this.gammaEtiketi.Location = new Point(12, 406);
        this.gammaEtiketi.Name = StringTable.Dh();
        this.gammaEtiketi.Size = new Size(216, 20);
        this.gammaEtiketi.Text = StringTable.DI();
        this.gammaSayi.DecimalPlaces = 1;
        this.gammaSayi.Font = new Font(StringTable.bN(), 9f);
        this.gammaSayi.Increment = 0.1m;
        this.gammaSayi.Location = new Point(234, 402);
        this.gammaSayi.Maximum = 25m;
        this.gammaSayi.Minimum = 10m;
        this.gammaSayi.Name = StringTable.Di();
        this.gammaSayi.Size = new Size(146, 27);
        this.gammaSayi.TextAlign = HorizontalAlignment.Right;
        this.gammaSayi.Value = 18.5m;
        this.gammaSayi.ValueChanged += this.Ayar_ValueChanged;

        this.gammaSatEtiketi.Font = new Font(StringTable.bN(), 9f);
        this.gammaSatEtiketi.ForeColor = Color.FromArgb(32, 36, 42);
        this.gammaSatEtiketi.Location = new Point(12, 437);
        this.gammaSatEtiketi.Name = StringTable.DJ();
        this.gammaSatEtiketi.Size = new Size(216, 20);
        this.gammaSatEtiketi.Text = StringTable.Dj();
        this.gammaSatSayi.DecimalPlaces = 1;
        this.gammaSatSayi.Font = new Font(StringTable.bN(), 9f);
        this.gammaSatSayi.Increment = 0.1m;
        this.gammaSatSayi.Location = new Point(234, 433);
        this.gammaSatSayi.Maximum = 25m;
        this.gammaSatSayi.Minimum = 10m;
        this.gammaSatSayi.Name = StringTable.DK();
        this.gammaSatSayi.Size = new Size(146, 27);
        this.gammaSatSayi.TextAlign = HorizontalAlignment.Right;
        this.gammaSatSayi.Value = 20m;
        this.gammaSatSayi.ValueChanged += this.Ayar_ValueChanged;

        this.gammaSuEtiketi.Font = new Font(StringTable.bN(), 9f);
        this.gammaSuEtiketi.ForeColor = Color.FromArgb(32, 36, 42);
        this.gammaSuEtiketi.Location = new Point(12, 468);
        this.gammaSuEtiketi.Name = StringTable.Dk();
        this.gammaSuEtiketi.Size = new Size(216, 20);
        this.gammaSuEtiketi.Text = StringTable.DL();
        this.gammaSuSayi.DecimalPlaces = 2;
        this.gammaSuSayi.Font = new Font(StringTable.bN(), 9f);
        this.gammaSuSayi.Increment = 0.01m;
        this.gammaSuSayi.Location = new Point(234, 464);
        this.gammaSuSayi.Maximum = 11m;
        this.gammaSuSayi.Minimum = 9m;
        this.gammaSuSayi.Name = StringTable.Dl();
        this.gammaSuSayi.Size = new Size(146, 27);
        this.gammaSuSayi.TextAlign = HorizontalAlignment.Right;
        this.gammaSuSayi.Value = 9.81m;
        this.gammaSuSayi.ValueChanged += this.Ayar_ValueChanged;

        this.yassDerinligiEtiketi.Font = new Font(StringTable.bN(), 9f);
        this.yassDerinligiEtiketi.ForeColor = Color.FromArgb(32, 36, 42);
        this.yassDerinligiEtiketi.Location = new Point(12, 499);
        this.yassDerinligiEtiketi.Name = StringTable.DM();
        this.yassDerinligiEtiketi.Size = new Size(216, 20);
        this.yassDerinligiEtiketi.Text = StringTable.Dm();
        this.yassDerinligiSayi.DecimalPlaces = 2;
        this.yassDerinligiSayi.Font = new Font(StringTable.bN(), 9f);
        this.yassDerinligiSayi.Increment = 0.1m;
        this.yassDerinligiSayi.Location = new Point(234, 495);
        this.yassDerinligiSayi.Maximum = 100m;
        this.yassDerinligiSayi.Minimum = 0m;
        this.yassDerinligiSayi.Name = StringTable.DN();
        this.yassDerinligiSayi.Size = new Size(146, 27);
        this.yassDerinligiSayi.TextAlign = HorizontalAlignment.Right;
        this.yassDerinligiSayi.Value = 11.5m;
        this.yassDerinligiSayi.ValueChanged += this.Ayar_ValueChanged;

        this.paEtiketi.Font = new Font(StringTable.bN(), 9f);
        this.paEtiketi.ForeColor = Color.FromArgb(32, 36, 42);
        this.paEtiketi.Location = new Point(12, 530);
        this.paEtiketi.Name = StringTable.FS();
        this.paEtiketi.Size = new Size(216, 20);
        this.paEtiketi.Text = StringTable.Fs();
        this.paSayi.DecimalPlaces = 0;
        this.paSayi.Font = new Font(StringTable.bN(), 9f);
        this.paSayi.Increment = 1m;
        this.paSayi.Location = new Point(234, 526);
        this.paSayi.Maximum = 200m;
        this.paSayi.Minimum = 50m;
        this.paSayi.Name = StringTable.FT();
        this.paSayi.Size = new Size(146, 27);
        this.paSayi.TextAlign = HorizontalAlignment.Right;
        this.paSayi.Value = 100m;
        this.paSayi.ValueChanged += this.Ayar_ValueChanged;

        this.alphaMTavanEtiketi.Font = new Font(StringTable.bN(), 9f);
        this.alphaMTavanEtiketi.ForeColor = Color.FromArgb(32, 36, 42);
        this.alphaMTavanEtiketi.Location = new Point(12, 561);
        this.alphaMTavanEtiketi.Name = StringTable.Ft();
        this.alphaMTavanEtiketi.Size = new Size(216, 20);
        this.alphaMTavanEtiketi.Text = StringTable.FU();
        this.alphaMTavanSayi.DecimalPlaces = 1;
        this.alphaMTavanSayi.Font = new Font(StringTable.bN(), 9f);
        this.alphaMTavanSayi.Increment = 0.5m;
        this.alphaMTavanSayi.Location = new Point(234, 557);
        this.alphaMTavanSayi.Maximum = 20m;
        this.alphaMTavanSayi.Minimum = 1m;
        this.alphaMTavanSayi.Name = StringTable.Fu();
        this.alphaMTavanSayi.Size = new Size(146, 27);
        this.alphaMTavanSayi.TextAlign = HorizontalAlignment.Right;
        this.alphaMTavanSayi.Value = 8m;
        this.alphaMTavanSayi.ValueChanged += this.Ayar_ValueChanged;

        this.varsayilanIcEtiketi.Font = new Font(StringTable.bN(), 9f);
        this.varsayilanIcEtiketi.ForeColor = Color.FromArgb(32, 36, 42);
        this.varsayilanIcEtiketi.Location = new Point(12, 592);
        this.varsayilanIcEtiketi.Name = StringTable.FV();
        this.varsayilanIcEtiketi.Size = new Size(216, 20);
        this.varsayilanIcEtiketi.Text = StringTable.Fv();
        this.varsayilanIcSayi.DecimalPlaces = 2;
        this.varsayilanIcSayi.Font = new Font(StringTable.bN(), 9f);
        this.varsayilanIcSayi.Increment = 0.05m;
        this.varsayilanIcSayi.Location = new Point(234, 588);
        this.varsayilanIcSayi.Maximum = 3.5m;
        this.varsayilanIcSayi.Minimum = 1m;
        this.varsayilanIcSayi.Name = StringTable.FW();
        this.varsayilanIcSayi.Size = new Size(146, 27);
        this.varsayilanIcSayi.TextAlign = HorizontalAlignment.Right;
        this.varsayilanIcSayi.Value = 1.8m;
        this.varsayilanIcSayi.ValueChanged += this.Ayar_ValueChanged;

        this.ortalamaPenceresiEtiketi.Font = new Font(StringTable.bN(), 9f);
        this.ortalamaPenceresiEtiketi.ForeColor = Color.FromArgb(32, 36, 42);
        this.ortalamaPenceresiEtiketi.Location = new Point(12, 623);
        this.ortalamaPenceresiEtiketi.Name = StringTable.Fw();
        this.ortalamaPenceresiEtiketi.Size = new Size(216, 20);
        this.ortalamaPenceresiEtiketi.Text = StringTable.FX();
        this.ortalamaPenceresiSayi.DecimalPlaces = 2;
        this.ortalamaPenceresiSayi.Font = new Font(StringTable.bN(), 9f);
        this.ortalamaPenceresiSayi.Increment = 0.05m;
        this.ortalamaPenceresiSayi.Location = new Point(234, 619);
        this.ortalamaPenceresiSayi.Maximum = 1m;
        this.ortalamaPenceresiSayi.Minimum = 0m;
        this.ortalamaPenceresiSayi.Name = StringTable.Fx();
        this.ortalamaPenceresiSayi.Size = new Size(146, 27);
        this.ortalamaPenceresiSayi.TextAlign = HorizontalAlignment.Right;
        this.ortalamaPenceresiSayi.Value = 0.1m;
        this.ortalamaPenceresiSayi.ValueChanged += this.Ayar_ValueChanged;

        this.qcOrtalamaEtiketi.Font = new Font(StringTable.bN(), 9f);
        this.qcOrtalamaEtiketi.ForeColor = Color.FromArgb(32, 36, 42);
        this.qcOrtalamaEtiketi.Location = new Point(12, 654);
        this.qcOrtalamaEtiketi.Name = StringTable.FY();
        this.qcOrtalamaEtiketi.Size = new Size(216, 20);
        this.qcOrtalamaEtiketi.Text = StringTable.Fy();
        this.qcOrtalamaSecimi.DropDownStyle = ComboBoxStyle.DropDownList;
        this.qcOrtalamaSecimi.Font = new Font(StringTable.bN(), 9f);
        this.qcOrtalamaSecimi.FormattingEnabled = true;
        this.qcOrtalamaSecimi.Items.AddRange(new object[] { StringTable.FZ(), StringTable.Fz(), StringTable.fA(), StringTable.fa() });
        this.qcOrtalamaSecimi.Location = new Point(234, 650);
        this.qcOrtalamaSecimi.Name = StringTable.fB();
        this.qcOrtalamaSecimi.Size = new Size(146, 25);
        this.qcOrtalamaSecimi.SelectedIndexChanged += this.QcOrtalamaSecimi_SelectedIndexChanged;

        this.elleDerinlikEtiketi.Font = new Font(StringTable.bN(), 9f);
        this.elleDerinlikEtiketi.ForeColor = Color.FromArgb(32, 36, 42);
        this.elleDerinlikEtiketi.Location = new Point(12, 685);
        this.elleDerinlikEtiketi.Name = StringTable.fb();
        this.elleDerinlikEtiketi.Size = new Size(216, 20);
        this.elleDerinlikEtiketi.Text = StringTable.fC();
        this.elleDerinlikSayi.DecimalPlaces = 2;
        this.elleDerinlikSayi.Enabled = false;
        this.elleDerinlikSayi.Font = new Font(StringTable.bN(), 9f);
        this.elleDerinlikSayi.Increment = 0.25m;
        this.elleDerinlikSayi.Location = new Point(234, 681);
        this.elleDerinlikSayi.Maximum = 100m;
        this.elleDerinlikSayi.Minimum = 0.1m;
        this.elleDerinlikSayi.Name = StringTable.fc();
        this.elleDerinlikSayi.Size = new Size(146, 27);
        this.elleDerinlikSayi.TextAlign = HorizontalAlignment.Right;
        this.elleDerinlikSayi.Value = 5m;
        this.elleDerinlikSayi.ValueChanged += this.Ayar_ValueChanged;

        this.ayirici.Panel1.Controls.Add(this.sonucPaneli);
        this.ayirici.Panel2.Controls.Add(this.profilTuvali);
        this.ayirici.Dock = DockStyle.Fill;
        this.ayirici.Name = StringTable.da();
        this.ayirici.Orientation = Orientation.Horizontal;
        this.ayirici.SplitterDistance = 300;
        this.ayirici.SplitterWidth = 6;

        this.sonucPaneli.Controls.Add(this.sonucTablosu);
        this.sonucPaneli.Controls.Add(this.uyariEtiketi);
        this.sonucPaneli.Controls.Add(this.sonucBaslik);
        this.sonucPaneli.BackColor = Color.FromArgb(247, 248, 250);
        this.sonucPaneli.Dock = DockStyle.Fill;
        this.sonucPaneli.Name = StringTable.fD();
        this.sonucPaneli.Padding = new Padding(6);

        this.sonucBaslik.Dock = DockStyle.Top;
        this.sonucBaslik.Font = new Font(StringTable.bv(), 9f);
        this.sonucBaslik.ForeColor = Color.FromArgb(28, 86, 148);
        this.sonucBaslik.Name = StringTable.fd();
        this.sonucBaslik.Height = 24;
        this.sonucBaslik.Text = StringTable.fE();
        this.sonucBaslik.TextAlign = ContentAlignment.MiddleLeft;

        this.sonucTablosu.AllowUserToAddRows = false;
        this.sonucTablosu.AllowUserToDeleteRows = false;
        this.sonucTablosu.AllowUserToResizeRows = false;
        this.sonucTablosu.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
        this.sonucTablosu.ScrollBars = ScrollBars.Both;
        this.sonucTablosu.BackgroundColor = Color.White;
        this.sonucTablosu.BorderStyle = BorderStyle.None;
        this.sonucTablosu.ColumnHeadersDefaultCellStyle.Font = new Font(StringTable.bv(), 9f);
        this.sonucTablosu.ColumnHeadersHeight = 34;
        this.sonucTablosu.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        this.sonucTablosu.Columns.AddRange(new DataGridViewColumn[]
        {
            this.colSonucAd, this.colQNet, this.colQcOrtalama, this.colTasima, this.colQcTasima, this.colQcSchmertmann,
            this.colQcMeyerhof, this.colQcYoneten, this.colSchmertmannOturma, this.colElastikOturma, this.colKapsama, this.colYorum,
        });
        this.sonucTablosu.Dock = DockStyle.Fill;
        this.sonucTablosu.EnableHeadersVisualStyles = false;
        this.sonucTablosu.Font = new Font(StringTable.bN(), 9f);
        this.sonucTablosu.GridColor = Color.FromArgb(214, 218, 224);
        this.sonucTablosu.Name = StringTable.fe();
        this.sonucTablosu.ReadOnly = true;
        this.sonucTablosu.RowHeadersVisible = false;
        this.sonucTablosu.RowTemplate.Height = 27;
        this.sonucTablosu.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        this.sonucTablosu.SelectionChanged += this.SonucTablosu_SelectionChanged;

        this.colSonucAd.Width = 90;
        this.colSonucAd.HeaderText = StringTable.Bb();
        this.colSonucAd.Name = StringTable.fF();
        this.colSonucAd.SortMode = DataGridViewColumnSortMode.NotSortable;
        this.colQNet.Width = 62;
        this.colQNet.HeaderText = StringTable.ff();
        this.colQNet.Name = StringTable.fG();
        this.colQNet.SortMode = DataGridViewColumnSortMode.NotSortable;
        this.colQcOrtalama.Width = 74;
        this.colQcOrtalama.HeaderText = StringTable.fg();
        this.colQcOrtalama.Name = StringTable.fH();
        this.colQcOrtalama.SortMode = DataGridViewColumnSortMode.NotSortable;
        this.colTasima.Width = 118;
        this.colTasima.HeaderText = StringTable.fh();
        this.colTasima.Name = StringTable.fI();
        this.colTasima.SortMode = DataGridViewColumnSortMode.NotSortable;
        this.colQcTasima.Width = 74;
        this.colQcTasima.HeaderText = StringTable.fi();
        this.colQcTasima.Name = StringTable.fJ();
        this.colQcTasima.SortMode = DataGridViewColumnSortMode.NotSortable;
        this.colQcSchmertmann.Width = 74;
        this.colQcSchmertmann.HeaderText = StringTable.fj();
        this.colQcSchmertmann.Name = StringTable.fK();
        this.colQcSchmertmann.SortMode = DataGridViewColumnSortMode.NotSortable;
        this.colQcMeyerhof.Width = 84;
        this.colQcMeyerhof.HeaderText = StringTable.fk();
        this.colQcMeyerhof.Name = StringTable.fL();
        this.colQcMeyerhof.SortMode = DataGridViewColumnSortMode.NotSortable;
        this.colQcYoneten.Width = 120;
        this.colQcYoneten.HeaderText = StringTable.fl();
        this.colQcYoneten.Name = StringTable.fM();
        this.colQcYoneten.SortMode = DataGridViewColumnSortMode.NotSortable;
        this.colSchmertmannOturma.Width = 92;
        this.colSchmertmannOturma.HeaderText = StringTable.fm();
        this.colSchmertmannOturma.Name = StringTable.fN();
        this.colSchmertmannOturma.SortMode = DataGridViewColumnSortMode.NotSortable;
        this.colElastikOturma.Width = 98;
        this.colElastikOturma.HeaderText = StringTable.fn();
        this.colElastikOturma.Name = StringTable.fO();
        this.colElastikOturma.SortMode = DataGridViewColumnSortMode.NotSortable;
        this.colKapsama.Width = 74;
        this.colKapsama.HeaderText = StringTable.fo();
        this.colKapsama.Name = StringTable.fP();
        this.colKapsama.SortMode = DataGridViewColumnSortMode.NotSortable;
        this.colYorum.Width = 260;
        this.colYorum.HeaderText = StringTable.fp();
        this.colYorum.Name = StringTable.fQ();
        this.colYorum.SortMode = DataGridViewColumnSortMode.NotSortable;

        this.uyariEtiketi.Dock = DockStyle.Bottom;
        this.uyariEtiketi.Font = new Font(StringTable.bN(), 8.5f);
        this.uyariEtiketi.ForeColor = Color.FromArgb(196, 76, 20);
        this.uyariEtiketi.Name = StringTable.Dy();
        this.uyariEtiketi.Height = 60;
        this.uyariEtiketi.Text = StringTable.DY();

        this.profilTuvali.BackColor = Color.White;
        this.profilTuvali.Dock = DockStyle.Fill;
        this.profilTuvali.Name = StringTable.dJ();

        this.AutoScaleDimensions = new SizeF(7f, 15f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.BackColor = Color.FromArgb(247, 248, 250);
        this.Controls.Add(this.ayirici);
        this.Controls.Add(this.solPanel);
        this.Font = new Font(StringTable.bN(), 9f);
        this.Name = StringTable.fq();
        this.Size = new Size(1200, 760);
        this.solPanel.ResumeLayout(false);
        this.solPanel.PerformLayout();
        this.temelTabloCercevesi.ResumeLayout(false);
        ((ISupportInitialize)this.temelTablosu).EndInit();
        ((ISupportInitialize)this.kPhiSayi).EndInit();
        ((ISupportInitialize)this.tasimaGsSayi).EndInit();
        ((ISupportInitialize)this.alphaSayi).EndInit();
        ((ISupportInitialize)this.sureSayi).EndInit();
        ((ISupportInitialize)this.gammaSayi).EndInit();
        ((ISupportInitialize)this.gammaSatSayi).EndInit();
        ((ISupportInitialize)this.gammaSuSayi).EndInit();
        ((ISupportInitialize)this.yassDerinligiSayi).EndInit();
        ((ISupportInitialize)this.paSayi).EndInit();
        ((ISupportInitialize)this.alphaMTavanSayi).EndInit();
        ((ISupportInitialize)this.varsayilanIcSayi).EndInit();
        ((ISupportInitialize)this.ortalamaPenceresiSayi).EndInit();
        ((ISupportInitialize)this.elleDerinlikSayi).EndInit();
        this.ayirici.Panel1.ResumeLayout(false);
        this.ayirici.Panel2.ResumeLayout(false);
        ((ISupportInitialize)this.ayirici).EndInit();
        this.ayirici.ResumeLayout(false);
        this.sonucPaneli.ResumeLayout(false);
        this.sonucPaneli.PerformLayout();
        ((ISupportInitialize)this.sonucTablosu).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    /// <summary>
    /// The splitter ratio is applied at load time, when the control has its real size.
    /// </summary>
    private void TemelSekmesi_Load(object? sender, EventArgs e)
    {
        this.sekAdim.ApplyRatio();
    }
}
