/*
 * Edits a seepage cross-section definition held in a project model and previews it on a
 * KesitTuvali canvas. The project comes from the provider given to Bagla, and the control never
 * keeps its own copy of the model. Tazele copies the definition into the boxes and grids while the
 * yukleniyor flag is set. The change handlers copy edits back, drop any shown result through
 * SonucuGecersizKil and raise the degisti callback. The section type (Kazi or Renvefen) decides
 * which panels are visible and what the layer grid's second column means. KesitiUret applies the
 * panel values, runs KesitUretici.Uret on them and clears the old results.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using QuadeLin.Ortak;
using QuadeLin.Cizim;

using QuadeLin.Garnerex.Ag;
using QuadeLin.Garnerex.Domain;
using QuadeLin.Garnerex.Fem;
using QuadeLin.Garnerex.Proje;

namespace QuadeLin.Garnerex.Ui.Sekmeler;

/// <summary>
/// "Kesit" sekmesi. Geometri (arazi, zemin tabakaları, kazı, perde), su koşulları ve
/// yağış/evaporasyon seçenekleri soldaki girdi panelinde; sağda KesitTuvali önizlemesi.
/// "Kesiti Üret" KesitUretici'yi çağırır.
/// </summary>
public sealed class KesitSekmesi : UserControl
{
    /// <summary>
    /// Called on every read or write, so each handler works on the current project. It stays null
    /// until Bagla, and most handlers return early while it is null.
    /// </summary>
    private Func<GarnerexProjeModeli>? projeSaglayici;
    /// <summary>
    /// Raised after a handler writes an edit into the model. It is not raised while Tazele fills
    /// the boxes.
    /// </summary>
    private Action? degisti;
    /// <summary>
    /// True while the control writes values into its own boxes or cells. Those writes raise the
    /// same change events that user edits raise, and the handlers return early on this flag so the
    /// values are not written back.
    /// </summary>
    private bool yukleniyor;
    /// <summary>
    /// The last result given to SonucuGoster, which Tazele draws again. It is set to null by
    /// SonucuGecersizKil and by KesitiUret.
    /// </summary>
    private SizmaSonucu? sonuc;

    private System.ComponentModel.IContainer? components;
    private Panel solPanel;
    private Label baslikEtiketi;
    private Label turEtiketi;
    private ComboBox turKutusu;
    private Label perdeTabanEtiketi;
    private NumericUpDown perdeTabanAltiKutusu;
    private GroupBox iksaGrubu;
    private Label araziEtiketi;
    private DataGridView araziTablosu;
    private DataGridViewTextBoxColumn araziXSutunu;
    private DataGridViewTextBoxColumn araziYSutunu;
    private FlowLayoutPanel araziDugmePaneli;
    private Button noktaEkleDugmesi;
    private Button noktaSilDugmesi;
    private Label solSuEtiketi;
    private NumericUpDown solSuKotuKutusu;
    private Label sagSuEtiketi;
    private NumericUpDown sagSuKotuKutusu;
    private ComboBox solSuModuKutusu;
    private ComboBox sagSuModuKutusu;
    private CheckBox sizmaYuzuKutusu;
    private GroupBox yagisGrubu;
    private CheckBox yagisKutusu;
    private NumericUpDown yagisSiddetiKutusu;
    private Label yagisBirimEtiketi;
    private CheckBox gollenmeKutusu;
    private Button yagisSerisiDugmesi;
    private Label yagisSerisiEtiketi;
    private CheckBox evaporasyonKutusu;
    private NumericUpDown evaporasyonHiziKutusu;
    private Label evaporasyonBirimEtiketi;
    private Label emmeSiniriEtiketi;
    private NumericUpDown emmeSiniriKutusu;
    private Label araziKotuEtiketi;
    private NumericUpDown araziKotuKutusu;
    private Label solSuDerinligiEtiketi;
    private NumericUpDown solSuDerinligiKutusu;
    private Label suDerinligiNotu;
    private Label tabakalarEtiketi;
    private DataGridView tabakaTablosu;
    private DataGridViewTextBoxColumn tabakaAdSutunu;
    private DataGridViewTextBoxColumn tabakaKotSutunu;
    private DataGridViewComboBoxColumn tabakaMalzemeSutunu;
    private DataGridViewTextBoxColumn tabakaAltKotSutunu;
    private DataGridViewTextBoxColumn tabakaSolSuSutunu;
    private DataGridViewTextBoxColumn tabakaSagSuSutunu;
    private Label sagSuDerinligiEtiketi;
    private NumericUpDown sagSuDerinligiKutusu;
    private GroupBox perdeGrubu;
    private CheckBox perdeKutusu;
    private Label perdeXEtiketi;
    private NumericUpDown perdeXKutusu;
    private Label perdeBoyuEtiketi;
    private NumericUpDown perdeBoyuKutusu;
    private Label perdeNotu;
    private CheckBox akimCizgileriKutusu;
    private CheckBox yapilarKutusu;
    private FlowLayoutPanel tabakaDugmePaneli;
    private Button tabakaEkleDugmesi;
    private Button tabakaSilDugmesi;
    private GroupBox genislikGrubu;
    private Label solGenislikEtiketi;
    private NumericUpDown solGenislikKutusu;
    private Label sagGenislikEtiketi;
    private NumericUpDown sagGenislikKutusu;
    private Label genislikOzetiEtiketi;
    private GroupBox kaziGrubu;
    private CheckBox kaziKutusu;
    private CheckBox yanYuzuPerdeKutusu;
    private Label kaziGenislikEtiketi;
    private NumericUpDown kaziGenislikKutusu;
    private Label kaziDerinlikEtiketi;
    private NumericUpDown kaziDerinlikKutusu;
    private Label kaziSuEtiketi;
    private NumericUpDown kaziSuKutusu;
    private Label kaziNotu;
    private Button kesitiUretDugmesi;
    private CheckBox agKutusu;
    private KesitTuvali tuval;
    private Panel eksikPaneli;
    private Label eksikEtiketi;

    public KesitSekmesi()
    {
        InitializeComponent();
        // Makes sure each combo has a selection, even if none was set at design time.
        if (turKutusu.SelectedIndex < 0 && turKutusu.Items.Count > 0) turKutusu.SelectedIndex = 0;
        if (solSuModuKutusu.SelectedIndex < 0 && solSuModuKutusu.Items.Count > 0) solSuModuKutusu.SelectedIndex = 0;
        if (sagSuModuKutusu.SelectedIndex < 0 && sagSuModuKutusu.Items.Count > 0) sagSuModuKutusu.SelectedIndex = 0;
        // One tooltip serves both water-mode combos.
        var ipucu = new ToolTip();
        var tip = OrtakDil.Sec("Confinement height — the retained extent above the excavation bottom", "Tutma hacmi — kazı tabanının üstünde kalan kısım");
        ipucu.SetToolTip(solSuModuKutusu, tip); ipucu.SetToolTip(sagSuModuKutusu, tip);
        // The tooltip is not in components, so it is disposed here.
        Disposed += (sender, o) => ipucu.Dispose();
    }

    /// <summary>
    /// Only stores the provider and callback and does not fill the boxes, so the caller must call
    /// Tazele afterwards.
    /// </summary>
    public void Bagla(Func<GarnerexProjeModeli> proje, Action degisti) { projeSaglayici = proje; this.degisti = degisti; }

    public void SonucuGoster(SizmaSonucu s)
    {
        // Storing the result lets a later Tazele redraw it with the refreshed section.
        sonuc = s;
        YapilariAyarla();
        // If Bagla has not been called, the null-conditional passes a null section to the canvas.
        tuval.Goster(projeSaglayici?.Invoke().Kesit, s);
    }

    /// <summary>
    /// Drops the shown result and redraws the section without it. Every model edit calls this.
    /// </summary>
    public void SonucuGecersizKil()
    {
        sonuc = null;
        if (projeSaglayici is not null)
        {
            YapilariAyarla();
            tuval.Goster(projeSaglayici.Invoke().Kesit, null);
        }
    }

    private void YapilariAyarla()
    {
        // Passes the project's neighbouring structures to the canvas, with null as the second
        // argument.
        if (projeSaglayici is not null) tuval.YapilariAyarla(projeSaglayici.Invoke().KomsuYapilar, null);
    }

    private KesitTanimi Tanim()
    {
        // The null-forgiving operator means this throws if Bagla has not been called, so every
        // caller checks projeSaglayici first.
        var k = projeSaglayici!.Invoke().Kesit;
        // Creates the definition on first use, so callers never get null.
        return k.Tanim ??= new KesitTanimi();
    }

    /// <summary>Model → giriş alanları.</summary>
    public void Tazele()
    {
        // Does nothing until Bagla has supplied the project.
        if (projeSaglayici is null) return;
        var m = projeSaglayici.Invoke().Kesit;
        var t = Tanim();
        // While this is set, the change handlers return early, so filling the boxes does not write
        // back into the model or raise degisti.
        yukleniyor = true;
        try
        {
            // Index 1 stands for Kazi and index 0 for Renvefen, the same mapping that TurDegisti
            // reads back.
            turKutusu.SelectedIndex = t.Tur == KesitTuru.Kazi ? 1 : 0;
            // Sets visibility and column headers before any values are filled.
            TureGoreGoster(t.Tur);
            araziKotuKutusu.Value = Sinirla(araziKotuKutusu, t.AraziKotuM);
            perdeTabanAltiKutusu.Value = Sinirla(perdeTabanAltiKutusu, t.PerdeTabanAltiM);
            solSuKotuKutusu.Value = Sinirla(solSuKotuKutusu, double.IsNaN(t.SolSuKotuM) ? 0 : t.SolSuKotuM);
            sagSuKotuKutusu.Value = Sinirla(sagSuKotuKutusu, double.IsNaN(t.SagSuKotuM) ? 0 : t.SagSuKotuM);
            // Index 1 is the no-flow mode. A NaN water level is also shown as no-flow, and its box
            // shows 0.
            solSuModuKutusu.SelectedIndex = t.SolAkissiz || double.IsNaN(t.SolSuKotuM) ? 1 : 0;
            sagSuModuKutusu.SelectedIndex = t.SagAkissiz || double.IsNaN(t.SagSuKotuM) ? 1 : 0;
            solSuKotuKutusu.Enabled = solSuModuKutusu.SelectedIndex == 0; sagSuKotuKutusu.Enabled = sagSuModuKutusu.SelectedIndex == 0;
            sizmaYuzuKutusu.Checked = t.AraziSizmaYuzu;
            // Yağış
            yagisKutusu.Checked = t.YagisVar;
            // The model stores m/s and the box shows mm/h (1 m/s = 3.6e6 mm/h). For example, 5
            // mm/h is about 1.39e-6 m/s. When rainfall is off, the box shows 5.
            yagisSiddetiKutusu.Value = Sinirla(yagisSiddetiKutusu, t.YagisVar ? t.YagisMs!.Value * 3.6e6 : 5.0);
            gollenmeKutusu.Checked = !t.YagisGollenmeKapali;
            yagisSiddetiKutusu.Enabled = yagisSerisiDugmesi.Enabled = gollenmeKutusu.Enabled = yagisKutusu.Checked;
            YagisSerisiniYaz(t);
            evaporasyonKutusu.Checked = t.EvaporasyonVar;
            // The model stores m/s and the box shows mm/day (1000 × 86400 = 8.64e7). For example,
            // 4 mm/day is about 4.63e-8 m/s.
            evaporasyonHiziKutusu.Value = Sinirla(evaporasyonHiziKutusu, t.EvaporasyonVar ? t.EvaporasyonMs!.Value * 8.64e7 : 4.0);
            // -1000 in the box stands for a null limit, and GirdiDegisti maps exactly -1000 back
            // to null.
            emmeSiniriKutusu.Value = Sinirla(emmeSiniriKutusu, t.YuzeyEmmeSiniriM ?? -1000);
            evaporasyonHiziKutusu.Enabled = emmeSiniriKutusu.Enabled = evaporasyonKutusu.Checked;
            // Arazi concası
            araziTablosu.Rows.Clear();
            // The grid rows are written in ascending X order, and NoktaSil and AraziHucresiDegisti
            // map a row index back through the same sort.
            foreach (var x in t.AraziNoktalari.OrderBy(n => n.X))
                araziTablosu.Rows.Add(x.X.ToString("0.00", OrtakDil.Kultur), x.Y.ToString("0.00", OrtakDil.Kultur));
            // Without a left water level, the depth defaults to 2. The right depth falls back to
            // the left depth.
            var tp = double.IsNaN(t.SolSuKotuM) ? 2.0 : t.AraziKotuM - t.SolSuKotuM;
            solSuDerinligiKutusu.Value = Sinirla(solSuDerinligiKutusu, tp);
            sagSuDerinligiKutusu.Value = Sinirla(sagSuDerinligiKutusu, double.IsNaN(t.SagSuKotuM) ? tp : t.AraziKotuM - t.SagSuKotuM);
            // Only the first free wall is shown. GirdiDegisti rebuilds the list with at most one
            // wall.
            var sp = t.SerbestPerdeler.FirstOrDefault();
            perdeKutusu.Checked = sp is not null;
            // With no wall, X defaults to half the width but not below 0.1, the box minimum. For
            // example, a width of 40 gives 20.
            perdeXKutusu.Value = Sinirla(perdeXKutusu, sp?.XM ?? Math.Max(0.1, t.GenislikM / 2.0));
            // The wall length is the top elevation (the ground if the top is NaN) minus the bottom
            // elevation.
            perdeBoyuKutusu.Value = Sinirla(perdeBoyuKutusu, sp is null ? 5.0 : (double.IsNaN(sp.UstKotuM) ? t.AraziKotuM : sp.UstKotuM) - sp.AltKotuM);
            perdeXKutusu.Enabled = perdeBoyuKutusu.Enabled = sp is not null;
            kaziKutusu.Checked = t.KaziVar;
            yanYuzuPerdeKutusu.Checked = t.KaziYanYuzuPerde;
            // Width and depth are kept at 0.5 or more, the box minimums. For example, edges at 15
            // and 25 give a width of 10.
            var kaziW = Math.Max(0.5, t.KaziSagXM - t.KaziSolXM);
            kaziGenislikKutusu.Value = Sinirla(kaziGenislikKutusu, kaziW);
            kaziDerinlikKutusu.Value = Sinirla(kaziDerinlikKutusu, Math.Max(0.5, t.AraziKotuM - t.KaziTabanKotuM));
            // The excavation water is shown relative to the excavation bottom. A NaN level shows
            // as 0, which is the bottom itself.
            kaziSuKutusu.Value = Sinirla(kaziSuKutusu, double.IsNaN(t.KaziIciSuKotuM) ? 0 : t.KaziIciSuKotuM - t.KaziTabanKotuM);
            // With an excavation, the side widths come from the excavation edges. Without one, the
            // width is split in half. Each side is kept at 1 or more to match the box minimum.
            if (t.KaziVar) { solGenislikKutusu.Value = Sinirla(solGenislikKutusu, Math.Max(1, t.KaziSolXM)); sagGenislikKutusu.Value = Sinirla(sagGenislikKutusu, Math.Max(1, t.GenislikM - t.KaziSagXM)); }
            else { solGenislikKutusu.Value = Sinirla(solGenislikKutusu, Math.Max(1, t.GenislikM / 2d)); sagGenislikKutusu.Value = Sinirla(sagGenislikKutusu, Math.Max(1, t.GenislikM / 2d)); }
            KaziAlanlariniAyarla(t.KaziVar);
            // The material items are rebuilt on each refresh. The first item is the "no material"
            // entry, which rows with an index of -1 or an index out of range show.
            tabakaMalzemeSutunu.Items.Clear();
            tabakaMalzemeSutunu.Items.Add(Lrm.KesitGirdiMalzemeYok);
            foreach (var zm in m.Malzemeler) tabakaMalzemeSutunu.Items.Add(zm.Ad);
            tabakaTablosu.Rows.Clear();
            // The thickness column counts down from the ground level. Each row's thickness is the
            // previous bottom minus this bottom, in descending bottom order, which matches the row
            // order used by the edit and delete handlers.
            var ust = t.Tur == KesitTuru.Kazi && t.AraziNoktalari.Count > 0 ? t.AraziNoktalari.Max(n => n.Y) : t.AraziKotuM;
            foreach (var tb in t.Tabakalar.OrderByDescending(x => x.AltKotuM))
            {
                // In Kazi mode the column shows the bottom elevation itself. Otherwise it shows
                // the thickness. For example, with ground 0 and bottoms at -3 and -8, the column
                // shows 3 and 5.
                tabakaTablosu.Rows.Add(tb.Ad, ((t.Tur == KesitTuru.Kazi ? tb.AltKotuM : ust - tb.AltKotuM)).ToString("0.00", OrtakDil.Kultur),
                    tb.MalzemeIndeksi >= 0 && tb.MalzemeIndeksi < m.Malzemeler.Count ? m.Malzemeler[tb.MalzemeIndeksi].Ad : Lrm.KesitGirdiMalzemeYok,
                    tb.AltKotuM.ToString("0.00", OrtakDil.Kultur),
                    double.IsNaN(tb.SolSuKotuM) ? "" : tb.SolSuKotuM.ToString("0.00", OrtakDil.Kultur),
                    double.IsNaN(tb.SagSuKotuM) ? "" : tb.SagSuKotuM.ToString("0.00", OrtakDil.Kultur));
                ust = tb.AltKotuM;
            }
            GenislikOzetiniYaz(t);
        }
        finally { yukleniyor = false; }
        // These calls run after the flag is cleared, so the canvas and missing-item panel reflect
        // the refreshed model.
        YapilariAyarla();
        tuval.Goster(m, sonuc);
        EksikleriGoster();
    }

    /// <summary>
    /// Converts a model value to a box value. NaN becomes the box Minimum, and anything else is
    /// clamped into [Minimum, Maximum], because setting NumericUpDown.Value outside that range
    /// throws.
    /// </summary>
    private static decimal Sinirla(NumericUpDown kutu, double deger)
        => (decimal)Math.Clamp(double.IsNaN(deger) ? (double)kutu.Minimum : deger, (double)kutu.Minimum, (double)kutu.Maximum);

    /// <summary>
    /// Kazi mode shows the iksa group and hides the width, excavation, ground, depth and wall
    /// controls. It also hides the bottom column, because the second column already holds the
    /// bottom elevation in that mode.
    /// </summary>
    private void TureGoreGoster(KesitTuru t)
    {
        bool iksa = t == KesitTuru.Kazi;
        iksaGrubu.Visible = iksa;
        genislikGrubu.Visible = !iksa;
        kaziGrubu.Visible = !iksa;
        araziKotuEtiketi.Visible = araziKotuKutusu.Visible = !iksa;
        solSuDerinligiEtiketi.Visible = solSuDerinligiKutusu.Visible = suDerinligiNotu.Visible = !iksa;
        sagSuDerinligiEtiketi.Visible = sagSuDerinligiKutusu.Visible = perdeGrubu.Visible = !iksa;
        tabakaKotSutunu.HeaderText = iksa ? Lrm.Kesx : Lrm.Kesy;
        tabakalarEtiketi.Text = iksa ? Lrm.KesitGirdiAraziNoktalari : Lrm.KesitUstTabakalar;
        tabakaAltKotSutunu.Visible = !iksa;
    }

    private void TurDegisti(object? sender, EventArgs e)
    {
        if (yukleniyor || projeSaglayici is null) return;
        var t = Tanim();
        // Any index other than 1 maps to Renvefen.
        t.Tur = turKutusu.SelectedIndex == 1 ? KesitTuru.Kazi : KesitTuru.Renvefen;
        // Yeni iksa: arazi concası otomatik öner.
        if (t.Tur == KesitTuru.Kazi && t.AraziNoktalari.Count < 2)
        {
            t.AraziNoktalari.Clear();
            // Four default terrain points, with water levels 10 on the left and 2 on the right.
            t.AraziNoktalari.AddRange([new Nk(0, 12), new Nk(15, 12), new Nk(30, 2), new Nk(50, 2)]);
            t.SolSuKotuM = 10; t.SagSuKotuM = 2;
        }
        TureGoreGoster(t.Tur);
        SonucuGecersizKil();
        // A full Tazele is needed because the type changes what the layer column means.
        Tazele(); degisti?.Invoke();
    }

    private void NoktaEkle(object? sender, EventArgs e)
    {
        if (projeSaglayici is null) return;
        var t = Tanim();
        // A new point goes 10 to the right of the rightmost point at the same height. With no
        // points, the first point is (10, 10).
        var son = t.AraziNoktalari.Count == 0 ? new Nk(0, 10) : t.AraziNoktalari.OrderBy(x => x.X).Last();
        t.AraziNoktalari.Add(new Nk(son.X + 10, son.Y));
        SonucuGecersizKil(); Tazele(); degisti?.Invoke();
    }

    private void NoktaSil(object? sender, EventArgs e)
    {
        if (projeSaglayici is null || araziTablosu.CurrentRow is null) return;
        var t = Tanim();
        // The grid rows are in ascending X order, so the row index is looked up in a sorted copy
        // rather than in the stored list.
        var noktalar = t.AraziNoktalari.OrderBy(x => x.X).ToList();
        int i = araziTablosu.CurrentRow.Index;
        if (i < 0 || i >= noktalar.Count) return;
        int j = i;
        // Removes the element picked from the sorted copy, which is the point shown on the current
        // row.
        t.AraziNoktalari.Remove(noktalar[j]);
        SonucuGecersizKil(); Tazele(); degisti?.Invoke();
    }

    /// <summary>
    /// Replaces the point on the edited row with one built from both cells. The row count does not
    /// change, so only the cell values are rewritten and the grid is not rebuilt.
    /// </summary>
    private void AraziHucresiDegisti(object? sender, DataGridViewCellEventArgs e)
    {
        if (yukleniyor || projeSaglayici is null || e.RowIndex < 0) return;
        var t = Tanim();
        var noktalar = t.AraziNoktalari.OrderBy(x => x.X).ToList();
        if (e.RowIndex >= noktalar.Count) return;
        var satir = araziTablosu.Rows[e.RowIndex];
        // An unreadable or empty cell gives NaN, which keeps the old coordinate. The rows are then
        // rewritten in ascending X order, so they keep matching the sorted list.
        double xeni = SayiOku(satir.Cells[araziXSutunu.Index].Value?.ToString());
        double yeni = SayiOku(satir.Cells[araziYSutunu.Index].Value?.ToString());
        var eski = noktalar[e.RowIndex];
        t.AraziNoktalari.Remove(eski);
        // For example, typing "abc" in Y keeps the old Y and takes X from the other cell. If the
        // new X passes a neighbour's X, the point moves to a different row in the rewrite below.
        t.AraziNoktalari.Add(new Nk(double.IsNaN(xeni) ? eski.X : xeni, double.IsNaN(yeni) ? eski.Y : yeni));
        noktalar = t.AraziNoktalari.OrderBy(x => x.X).ToList();
        // Setting cell values raises CellValueChanged again, so the flag is needed to stop the
        // handler from running recursively.
        yukleniyor = true;
        try
        {
            for (int i = 0; i < noktalar.Count; i++)
            {
                araziTablosu.Rows[i].Cells[araziXSutunu.Index].Value = noktalar[i].X.ToString("0.00", OrtakDil.Kultur);
                araziTablosu.Rows[i].Cells[araziYSutunu.Index].Value = noktalar[i].Y.ToString("0.00", OrtakDil.Kultur);
            }
        }
        finally { yukleniyor = false; }
        SonucuGecersizKil();
        degisti?.Invoke();
    }

    /// <summary>
    /// Enables the excavation inputs and relabels the two width boxes as panel widths, or as
    /// no-excavation help, depending on kaziVar.
    /// </summary>
    private void KaziAlanlariniAyarla(bool kaziVar)
    {
        kaziGenislikKutusu.Enabled = kaziDerinlikKutusu.Enabled = kaziSuKutusu.Enabled = yanYuzuPerdeKutusu.Enabled = kaziVar;
        // The wall-base extension only applies to an excavation with side-face walls.
        perdeTabanAltiKutusu.Enabled = kaziVar && yanYuzuPerdeKutusu.Checked;
        solGenislikEtiketi.Text = kaziVar ? Lrm.KesitGirdiIskelePaneli : Lrm.KesitGirdiYok;
        sagGenislikEtiketi.Text = kaziVar ? Lrm.KesitGirdiSerbestPanel : Lrm.KesitGirdiKaziYokHelp;
    }

    /// <summary>
    /// With an excavation the summary shows the width, both edges and the bottom elevation. Without
    /// one it shows only the width.
    /// </summary>
    private void GenislikOzetiniYaz(KesitTanimi t) { genislikOzetiEtiketi.Text = t.KaziVar ? OrtakDil.K(Lrm.KesitGirdiKaziGenislik, t.GenislikM, t.KaziSolXM, t.KaziSagXM, t.KaziTabanKotuM) : OrtakDil.K(Lrm.KesitGirdiKaziYok, t.GenislikM); }

    private void EksikleriGoster()
    {
        if (projeSaglayici is null) return;
        // Panelde ilk eksik alanın nedeni gösterilir.
        var p = projeSaglayici.Invoke();
        // Eksikler returns the missing-input messages for the section.
        var eks = p.Kesit.Eksikler();
        // The panel shows only the first missing item, and only once some geometry exists.
        eksikPaneli.Visible = eks.Count > 0 && p.Kesit.GeometriVar;
        eksikEtiketi.Text = eks.Count > 0 ? eks[0] : "";
    }

    private void YagisSerisiniYaz(KesitTanimi t)
    {
        // Shows the number of entries in the series, or the "no series" text.
        yagisSerisiEtiketi.Text = t.YagisSerisiVar ? OrtakDil.K(Lrm.KesitGirdiYagisSeri, t.YagisSerisi.Count) : OrtakDil.C(Lrm.KesitGirdiYagisYok);
    }

    private void YagisSerisiDuzenle(object? sender, EventArgs e)
    {
        if (projeSaglayici is null) return;
        var t = Tanim();
        // The dialog starts from the stored series, and nothing changes unless it closes with OK.
        using var pencere = new YagisSerisiPenceresi(t.YagisSerisi);
        if (pencere.ShowDialog(FindForm()!) != DialogResult.OK) return;
        // An empty series is stored as null.
        t.YagisSerisi = pencere.Sonuc is { Count: > 0 } ? pencere.Sonuc : null;
        YagisSerisiniYaz(t); SonucuGecersizKil(); degisti?.Invoke();
    }

    /// <summary>
    /// Shared handler for every numeric box and most checkboxes. It reads all panel values each
    /// time, not only the one that changed. The rain and evaporation fields apply to both types,
    /// and the remaining fields depend on the section type.
    /// </summary>
    private void GirdiDegisti(object? sender, EventArgs e)
    {
        if (yukleniyor || projeSaglayici is null) return;
        var t = Tanim();
        // Converts mm/h back to m/s, so 5 mm/h is stored as 5 / 3.6e6. An unchecked box stores
        // null, which turns rainfall off.
        t.YagisMs = yagisKutusu.Checked ? (double)yagisSiddetiKutusu.Value / 3.6e6 : null;
        t.YagisGollenmeKapali = !gollenmeKutusu.Checked;
        yagisSiddetiKutusu.Enabled = yagisSerisiDugmesi.Enabled = gollenmeKutusu.Enabled = yagisKutusu.Checked;
        // Converts mm/day back to m/s, and an unchecked box stores null.
        t.EvaporasyonMs = evaporasyonKutusu.Checked ? (double)evaporasyonHiziKutusu.Value / 8.64e7 : null;
        double yeni = (double)emmeSiniriKutusu.Value;
        // A value within 1e-9 of -1000 is stored as null, so -1000 itself cannot be kept as an
        // explicit limit.
        t.YuzeyEmmeSiniriM = Math.Abs(yeni - (-1000d)) < 1e-9 ? null : yeni;
        evaporasyonHiziKutusu.Enabled = emmeSiniriKutusu.Enabled = evaporasyonKutusu.Checked;
        if (t.Tur == KesitTuru.Kazi)
        {
            // A level is written only for a side in fixed-level mode (index 0). A no-flow side
            // keeps its stored level.
            if (solSuModuKutusu.SelectedIndex == 0) t.SolSuKotuM = (double)solSuKotuKutusu.Value;
            if (sagSuModuKutusu.SelectedIndex == 0) t.SagSuKotuM = (double)sagSuKotuKutusu.Value;
            t.AraziSizmaYuzu = sizmaYuzuKutusu.Checked;
        }
        else
        {
            // In Renvefen mode the water levels are always rebuilt from the ground level and the
            // depths, whatever the no-flow flags hold.
            t.AraziKotuM = (double)araziKotuKutusu.Value;
            // Depths are measured down from the ground. A negative depth (the box allows -500)
            // puts the water above the ground.
            t.SolSuKotuM = t.AraziKotuM - (double)solSuDerinligiKutusu.Value;
            t.SagSuKotuM = t.AraziKotuM - (double)sagSuDerinligiKutusu.Value;
            // The free-wall list is rebuilt on every input change and holds at most one wall.
            t.SerbestPerdeler.Clear();
            // The wall bottom is the ground minus the wall length. For example, ground 0 and
            // length 5 put the bottom at -5.
            if (perdeKutusu.Checked) t.SerbestPerdeler.Add(new KesitPerdesi { Ad = Lrm.Perde, XM = (double)perdeXKutusu.Value, AltKotuM = t.AraziKotuM - (double)perdeBoyuKutusu.Value });
            perdeXKutusu.Enabled = perdeBoyuKutusu.Enabled = perdeKutusu.Checked;
            // PerdeTabanAltiM is stored even when its box is disabled.
            t.KaziVar = kaziKutusu.Checked; t.KaziYanYuzuPerde = yanYuzuPerdeKutusu.Checked; t.PerdeTabanAltiM = (double)perdeTabanAltiKutusu.Value;
            var ksol = (double)solGenislikKutusu.Value; var ksag = (double)sagGenislikKutusu.Value;
            if (t.KaziVar)
            {
                var w = (double)kaziGenislikKutusu.Value;
                // The total width is the scaffold panel plus the excavation plus the free panel.
                // For example, 15 + 10 + 15 gives a width of 40, with the excavation running from
                // x = 15 to x = 25.
                t.GenislikM = ksol + w + ksag; t.KaziSolXM = ksol; t.KaziSagXM = ksol + w;
                // The excavation water is measured up from the excavation bottom. For example,
                // with ground 0, depth 6 and water 0, the bottom and the water are both at -6.
                t.KaziTabanKotuM = t.AraziKotuM - (double)kaziDerinlikKutusu.Value; t.KaziIciSuKotuM = t.KaziTabanKotuM + (double)kaziSuKutusu.Value;
            }
            else t.GenislikM = ksol + ksag;
            KaziAlanlariniAyarla(t.KaziVar);
            GenislikOzetiniYaz(t);
        }
        SonucuGecersizKil();
        degisti?.Invoke();
    }

    /// <summary>
    /// Writes the no-flow flag for the combo that raised the event. Switching back to a fixed level
    /// stores the box's current value at once.
    /// </summary>
    private void SuModuDegisti(object? sender, EventArgs e)
    {
        // The enabled state is updated before the early return, so it also follows the mode while
        // Tazele is loading.
        solSuKotuKutusu.Enabled = solSuModuKutusu.SelectedIndex == 0;
        sagSuKotuKutusu.Enabled = sagSuModuKutusu.SelectedIndex == 0;
        if (yukleniyor || projeSaglayici is null) return;
        var t = Tanim();
        // The water modes only apply to iksa. In köşevi the levels come from the depth boxes.
        if (t.Tur != KesitTuru.Kazi) return;
        if (sender == solSuModuKutusu) { t.SolAkissiz = solSuModuKutusu.SelectedIndex == 1; if (!t.SolAkissiz) t.SolSuKotuM = (double)solSuKotuKutusu.Value; }
        else if (sender == sagSuModuKutusu) { t.SagAkissiz = sagSuModuKutusu.SelectedIndex == 1; if (!t.SagAkissiz) t.SagSuKotuM = (double)sagSuKotuKutusu.Value; }
        SonucuGecersizKil(); degisti?.Invoke();
    }

    private void TabakaEkle(object? sender, EventArgs e)
    {
        if (projeSaglayici is null) return;
        var t = Tanim();
        // The top used when there are no layers is the lowest terrain Y in Kazi mode, and
        // AraziKotuM otherwise.
        var ust = t.Tur == KesitTuru.Kazi && t.AraziNoktalari.Count > 0 ? t.AraziNoktalari.Min(x => x.Y) : t.AraziKotuM;
        // A new layer goes 5 below the lowest existing bottom. If there are no layers, it goes 5
        // below the top: the lowest terrain Y for iksa, or AraziKotuM otherwise.
        var alt = t.Tabakalar.Count == 0 ? ust - 5 : t.Tabakalar.Min(x => x.AltKotuM) - 5;
        // The first material is used if one exists; otherwise the index is -1.
        t.Tabakalar.Add(new KesitTabakasi { Ad = Lrm.KesitGirdiTabaka + (t.Tabakalar.Count + 1), AltKotuM = alt, MalzemeIndeksi = projeSaglayici.Invoke().Kesit.Malzemeler.Count > 0 ? 0 : -1 });
        SonucuGecersizKil(); Tazele(); degisti?.Invoke();
    }

    private void TabakaSil(object? sender, EventArgs e)
    {
        if (projeSaglayici is null || tabakaTablosu.CurrentRow is null) return;
        // The current row index is read before Tanim, and it is resolved through the same
        // descending sort that Tazele used to build the rows.
        int i = tabakaTablosu.CurrentRow.Index;
        var t = Tanim();
        // This uses the same descending-bottom order as the grid rows, so the current row index
        // maps to the right layer.
        var tabakalar = t.Tabakalar.OrderByDescending(x => x.AltKotuM).ToList();
        if (i < 0 || i >= tabakalar.Count) return;
        t.Tabakalar.Remove(tabakalar[i]);
        // In Renvefen mode the remaining bottoms are re-stacked. They stay where they are unless
        // two coincide or one lies above AraziKotuM, in which case it is pushed down to leave at
        // least 0.1.
        if (t.Tur != KesitTuru.Kazi) KalinliklariKoru(t);
        SonucuGecersizKil(); Tazele(); degisti?.Invoke();
    }

    /// <summary>
    /// Rebuilds the layer bottoms downward from AraziKotuM, keeping each layer's thickness below
    /// the one above but never less than 0.1. For example, with ground 0 and two bottoms at -5, the
    /// bottoms become -5 and -5.1.
    /// </summary>
    private void KalinliklariKoru(KesitTanimi t)
    {
        var l = t.Tabakalar.OrderByDescending(x => x.AltKotuM).ToList();
        var kalinlik = new List<double>();
        // First pass: record the clamped thickness of each layer, from the top down.
        double ustKot = t.AraziKotuM;
        foreach (var tb in l) { kalinlik.Add(Math.Max(0.1, ustKot - tb.AltKotuM)); ustKot = tb.AltKotuM; }
        // Second pass: restack those thicknesses from AraziKotuM, so every bottom ends up below
        // the one above it.
        ustKot = t.AraziKotuM;
        for (int i = 0; i < l.Count; i++) { ustKot -= kalinlik[i]; l[i].AltKotuM = ustKot; }
    }

    /// <summary>
    /// Commits a combo selection at once, so CellValueChanged fires when the material is picked
    /// rather than when the cell is left.
    /// </summary>
    private void TabakaHucreKirli(object? sender, EventArgs e) { if (tabakaTablosu.IsCurrentCellDirty && tabakaTablosu.CurrentCell is DataGridViewComboBoxCell) tabakaTablosu.CommitEdit(DataGridViewDataErrorContexts.Commit); }

    /// <summary>
    /// Reads every column of the edited row, not only the changed cell, and writes them all into
    /// the layer picked through the descending-bottom order.
    /// </summary>
    private void TabakaHucresiDegisti(object? sender, DataGridViewCellEventArgs e)
    {
        if (yukleniyor || projeSaglayici is null || e.RowIndex < 0) return;
        var t = Tanim();
        var rows = t.Tabakalar.OrderByDescending(x => x.AltKotuM).ToList();
        if (e.RowIndex >= rows.Count) return;
        var satir = tabakaTablosu.Rows[e.RowIndex];
        var tb = rows[e.RowIndex];
        tb.Ad = (satir.Cells[tabakaAdSutunu.Index].Value?.ToString() ?? "").Trim();
        // The material name is passed through OrtakDil.Geri before lookup, and the "no material"
        // text is expected to find no match.
        string? mal = OrtakDil.Geri(satir.Cells[tabakaMalzemeSutunu.Index].Value?.ToString());
        // A name not found in Malzemeler gives an index of -1.
        tb.MalzemeIndeksi = projeSaglayici!.Invoke().Kesit.Malzemeler.FindIndex(zm => zm.Ad == mal);
        // An empty cell stores NaN, which is shown again as an empty cell.
        tb.SolSuKotuM = SayiOku(satir.Cells[tabakaSolSuSutunu.Index].Value?.ToString());
        tb.SagSuKotuM = SayiOku(satir.Cells[tabakaSagSuSutunu.Index].Value?.ToString());
        // İksa: sütun tabakanın alt kotu; köşevi: tabaka kalınlığı (alttaki tabakalar birlikte kayar).
        double tabaka = SayiOku(satir.Cells[tabakaKotSutunu.Index].Value?.ToString());
        if (t.Tur == KesitTuru.Kazi) { if (!double.IsNaN(tabaka)) tb.AltKotuM = tabaka; }
        else
        {
            // A thickness edit moves this bottom and every lower bottom by the same amount, so the
            // layers below keep their thickness. For example, with ground 0 and bottoms at -3 and
            // -8, typing 5 in the first row gives 0 - 5 - (-3) = -2, and the bottoms become -5 and
            // -10. Zero, negative or unreadable input is ignored.
            if (!double.IsNaN(tabaka) && tabaka > 0)
            {
                double ustKot = e.RowIndex == 0 ? t.AraziKotuM : rows[e.RowIndex - 1].AltKotuM;
                double eskiKal = ustKot - tabaka - tb.AltKotuM;
                for (int i2 = e.RowIndex; i2 < rows.Count; i2++) rows[i2].AltKotuM += eskiKal;
            }
        }
        SonucuGecersizKil();
        // The rows are rewritten in descending-bottom order, so they keep matching the sorted list.
        // yukleniyor is set so that writing cells does not re-enter this handler.
        var malzemeler = projeSaglayici.Invoke().Kesit.Malzemeler;
        rows = t.Tabakalar.OrderByDescending(x => x.AltKotuM).ToList();
        yukleniyor = true;
        try
        {
            for (int i = 0; i < rows.Count; i++)
            {
                var c = tabakaTablosu.Rows[i].Cells; var r = rows[i];
                c[tabakaAltKotSutunu.Index].Value = r.AltKotuM.ToString("0.00", OrtakDil.Kultur);
                // In Renvefen mode only the read-only bottom column is refreshed. The thickness
                // cells keep their values, which are still correct because the layers below moved
                // together.
                if (t.Tur != KesitTuru.Kazi) continue;
                c[tabakaAdSutunu.Index].Value = r.Ad;
                c[tabakaKotSutunu.Index].Value = r.AltKotuM.ToString("0.00", OrtakDil.Kultur);
                // In Kazi mode the whole row is rewritten, because a bottom edit can reorder the
                // rows.
                c[tabakaMalzemeSutunu.Index].Value = r.MalzemeIndeksi >= 0 && r.MalzemeIndeksi < malzemeler.Count ? malzemeler[r.MalzemeIndeksi].Ad : Lrm.KesitGirdiMalzemeYok;
                c[tabakaSolSuSutunu.Index].Value = double.IsNaN(r.SolSuKotuM) ? "" : r.SolSuKotuM.ToString("0.00", OrtakDil.Kultur);
                c[tabakaSagSuSutunu.Index].Value = double.IsNaN(r.SagSuKotuM) ? "" : r.SagSuKotuM.ToString("0.00", OrtakDil.Kultur);
            }
        }
        finally { yukleniyor = false; }
        degisti?.Invoke();
    }

    /// <summary>
    /// Setting ThrowException to false suppresses the grid's default exception or error dialog.
    /// </summary>
    private void TabloVeriHatasi(object? sender, DataGridViewDataErrorEventArgs e)
    {
        // Grid data errors are swallowed, for example a combo value that is not in the column's
        // items.
        e.ThrowException = false;
    }

    /// <summary>
    /// Builds the section from the current panel values. The warnings returned by KesitUretici.Uret
    /// are joined into one message box.
    /// </summary>
    private void KesitiUret(object? sender, EventArgs e)
    {
        if (projeSaglayici is null) return;
        // Applies the current panel values to the definition first, so generation sees what is on
        // screen.
        GirdiDegisti(sender, e);                                // panel değerlerini tanıma uygula
        var model = projeSaglayici.Invoke().Kesit;
        var uyarilar = KesitUretici.Uret(Tanim(), model);
        // Any earlier result and output are cleared, because they belong to the section as it was
        // before.
        sonuc = null;
        // The project's SonCikti is also cleared, so no stale output remains after regeneration.
        projeSaglayici.Invoke().SonCikti = null;
        tuval.Goster(model, null);
        EksikleriGoster();
        degisti?.Invoke();
        MessageBox.Show(this, string.Join(Lrm.Ikiy, uyarilar), Lrm.KesitGirdiKesitUretildi, MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    /// <summary>
    /// These toggles only change canvas display flags. They do not touch the model or raise
    /// degisti.
    /// </summary>
    private void GorunumDegisti(object? sender, EventArgs e)
    {
        tuval.AgGoster = agKutusu.Checked;
        tuval.AkimCizgileriGoster = akimCizgileriKutusu.Checked;
        tuval.YapilariGoster = yapilarKutusu.Checked;
    }

    private static double SayiOku(string? metin)
    {
        // Both a comma and a dot are accepted as the decimal separator. Empty or unparsable text
        // gives NaN, which callers treat as "no value".
        metin = (metin ?? "").Trim().Replace(',', '.');
        return metin.Length > 0 && double.TryParse(metin, System.Globalization.NumberStyles.Float,
            System.Globalization.CultureInfo.InvariantCulture, out var d) ? d : double.NaN;
    }

    protected override void Dispose(bool disposing)
    {
        // Disposes the designer container before the base control.
        if (disposing && components != null) components.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Creates every control and sets layout, ranges, defaults and event wiring through local
    /// helpers. Sayi attaches GirdiDegisti to every numeric box, and setting initial values here
    /// runs it before Bagla, so it returns at once. turKutusu gets index 0 before its
    /// SelectedIndexChanged handler is attached.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        solPanel = new Panel();
        baslikEtiketi = new Label();
        turEtiketi = new Label();
        turKutusu = new ComboBox();
        tabakaSolSuSutunu = new DataGridViewTextBoxColumn();
        tabakaSagSuSutunu = new DataGridViewTextBoxColumn();
        sagSuDerinligiEtiketi = new Label();
        sagSuDerinligiKutusu = new NumericUpDown();
        perdeGrubu = new GroupBox();
        perdeKutusu = new CheckBox();
        perdeXEtiketi = new Label();
        perdeXKutusu = new NumericUpDown();
        perdeBoyuEtiketi = new Label();
        perdeBoyuKutusu = new NumericUpDown();
        perdeNotu = new Label();
        akimCizgileriKutusu = new CheckBox();
        yapilarKutusu = new CheckBox();
        perdeTabanEtiketi = new Label();
        perdeTabanAltiKutusu = new NumericUpDown();
        iksaGrubu = new GroupBox();
        araziEtiketi = new Label();
        araziTablosu = new DataGridView();
        araziXSutunu = new DataGridViewTextBoxColumn();
        araziYSutunu = new DataGridViewTextBoxColumn();
        araziDugmePaneli = new FlowLayoutPanel();
        noktaEkleDugmesi = new Button();
        noktaSilDugmesi = new Button();
        solSuEtiketi = new Label();
        solSuKotuKutusu = new NumericUpDown();
        sagSuEtiketi = new Label();
        sagSuKotuKutusu = new NumericUpDown();
        solSuModuKutusu = new ComboBox();
        sagSuModuKutusu = new ComboBox();
        sizmaYuzuKutusu = new CheckBox();
        yagisGrubu = new GroupBox();
        yagisKutusu = new CheckBox();
        yagisSiddetiKutusu = new NumericUpDown();
        yagisBirimEtiketi = new Label();
        gollenmeKutusu = new CheckBox();
        yagisSerisiDugmesi = new Button();
        yagisSerisiEtiketi = new Label();
        evaporasyonKutusu = new CheckBox();
        evaporasyonHiziKutusu = new NumericUpDown();
        evaporasyonBirimEtiketi = new Label();
        emmeSiniriEtiketi = new Label();
        emmeSiniriKutusu = new NumericUpDown();
        araziKotuEtiketi = new Label();
        araziKotuKutusu = new NumericUpDown();
        solSuDerinligiEtiketi = new Label();
        solSuDerinligiKutusu = new NumericUpDown();
        suDerinligiNotu = new Label();
        tabakalarEtiketi = new Label();
        tabakaTablosu = new DataGridView();
        tabakaAdSutunu = new DataGridViewTextBoxColumn();
        tabakaKotSutunu = new DataGridViewTextBoxColumn();
        tabakaMalzemeSutunu = new DataGridViewComboBoxColumn();
        tabakaAltKotSutunu = new DataGridViewTextBoxColumn();
        tabakaDugmePaneli = new FlowLayoutPanel();
        tabakaEkleDugmesi = new Button();
        tabakaSilDugmesi = new Button();
        genislikGrubu = new GroupBox();
        solGenislikEtiketi = new Label();
        solGenislikKutusu = new NumericUpDown();
        sagGenislikEtiketi = new Label();
        sagGenislikKutusu = new NumericUpDown();
        genislikOzetiEtiketi = new Label();
        kaziGrubu = new GroupBox();
        kaziKutusu = new CheckBox();
        yanYuzuPerdeKutusu = new CheckBox();
        kaziGenislikEtiketi = new Label();
        kaziGenislikKutusu = new NumericUpDown();
        kaziDerinlikEtiketi = new Label();
        kaziDerinlikKutusu = new NumericUpDown();
        kaziSuEtiketi = new Label();
        kaziSuKutusu = new NumericUpDown();
        kaziNotu = new Label();
        kesitiUretDugmesi = new Button();
        agKutusu = new CheckBox();
        tuval = new KesitTuvali();
        eksikPaneli = new Panel();
        eksikEtiketi = new Label();

        var vurgu = Color.FromArgb(28, 86, 148);
        var metin = Color.FromArgb(32, 36, 42);
        var soluk = Color.FromArgb(118, 126, 136);
        var kenar = Color.FromArgb(214, 218, 224);

        Font Yazi(float boyut = 9f) => new Font("", boyut);
        Font Kalin(float boyut = 9f) => new Font("", boyut);

        void Etiket(Label etiket, int x, int y, string yazi)
        {
            etiket.AutoSize = true;
            etiket.Font = Yazi();
            etiket.ForeColor = metin;
            etiket.Location = new Point(x, y);
            etiket.Name = "";
            etiket.Text = yazi;
        }

        void Not(Label etiket, int x, int y, string yazi)
        {
            etiket.AutoSize = true;
            etiket.Font = Yazi(8.5f);
            etiket.ForeColor = soluk;
            etiket.Location = new Point(x, y);
            etiket.Name = "";
            etiket.Text = yazi;
        }

        void Sayi(NumericUpDown kutu, int x, int y, int ondalik, decimal enAz, decimal enCok, decimal deger, int genislik = 120)
        {
            kutu.DecimalPlaces = ondalik;
            kutu.Font = Yazi();
            kutu.Location = new Point(x, y);
            kutu.Minimum = enAz;
            kutu.Maximum = enCok;
            kutu.Value = deger;
            kutu.Name = "";
            kutu.Size = new Size(genislik, 27);
            kutu.TextAlign = HorizontalAlignment.Right;
            kutu.ValueChanged += GirdiDegisti;
        }

        void Secenek(CheckBox kutu, int x, int y, string yazi, bool isaretli, EventHandler olay)
        {
            kutu.AutoSize = true;
            kutu.Checked = isaretli;
            kutu.Font = Yazi();
            kutu.ForeColor = metin;
            kutu.Location = new Point(x, y);
            kutu.Name = "";
            kutu.Text = yazi;
            kutu.CheckedChanged += olay;
        }

        void Grup(GroupBox grup, int y, int yukseklik, string yazi)
        {
            grup.Font = Kalin();
            grup.ForeColor = vurgu;
            grup.Location = new Point(12, y);
            grup.Name = "";
            grup.Size = new Size(372, yukseklik);
            grup.Text = yazi;
        }

        void AnaDugme(Button dugme, string yazi, EventHandler olay)
        {
            dugme.FlatStyle = FlatStyle.Flat;
            dugme.Font = Kalin();
            dugme.Size = new Size(150, 28);
            dugme.Text = yazi;
            dugme.UseVisualStyleBackColor = false;
            dugme.BackColor = vurgu;
            dugme.ForeColor = Color.White;
            dugme.FlatAppearance.BorderSize = 0;
            dugme.Click += olay;
        }

        void IkincilDugme(Button dugme, string yazi, EventHandler olay)
        {
            dugme.FlatStyle = FlatStyle.Flat;
            dugme.Font = Yazi();
            dugme.Size = new Size(150, 28);
            dugme.Text = yazi;
            dugme.UseVisualStyleBackColor = false;
            dugme.BackColor = Color.White;
            dugme.ForeColor = metin;
            dugme.FlatAppearance.BorderColor = kenar;
            dugme.Click += olay;
        }

        void Tablo(DataGridView tablo, int x, int y, int genislik, int yukseklik, DataGridViewColumn[] sutunlar)
        {
            tablo.AllowUserToAddRows = false;
            tablo.AllowUserToDeleteRows = false;
            tablo.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            tablo.BackgroundColor = Color.White;
            tablo.BorderStyle = BorderStyle.None;
            tablo.ColumnHeadersDefaultCellStyle.Font = Kalin();
            tablo.ColumnHeadersHeight = 30;
            tablo.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            tablo.Columns.AddRange(sutunlar);
            tablo.EnableHeadersVisualStyles = false;
            tablo.Font = Yazi();
            tablo.Location = new Point(x, y);
            tablo.Name = "";
            tablo.RowHeadersVisible = false;
            tablo.RowTemplate.Height = 27;
            tablo.Size = new Size(genislik, yukseklik);
        }

        void SuModu(ComboBox kutu, int x)
        {
            kutu.DropDownStyle = ComboBoxStyle.DropDownList;
            kutu.Font = Yazi();
            kutu.Items.AddRange(new object[] { "", "" });
            kutu.Location = new Point(x, 290);
            kutu.Name = "";
            kutu.Size = new Size(165, 25);
            kutu.SelectedIndexChanged += SuModuDegisti;
        }

        foreach (var kutu in new NumericUpDown[] { sagSuDerinligiKutusu, perdeXKutusu, perdeBoyuKutusu, araziKotuKutusu, solSuDerinligiKutusu,
                     perdeTabanAltiKutusu, solSuKotuKutusu, sagSuKotuKutusu, yagisSiddetiKutusu, evaporasyonHiziKutusu, emmeSiniriKutusu,
                     solGenislikKutusu, sagGenislikKutusu, kaziGenislikKutusu, kaziDerinlikKutusu, kaziSuKutusu })
            ((System.ComponentModel.ISupportInitialize)kutu).BeginInit();
        ((System.ComponentModel.ISupportInitialize)araziTablosu).BeginInit();
        ((System.ComponentModel.ISupportInitialize)tabakaTablosu).BeginInit();
        perdeGrubu.SuspendLayout();
        solPanel.SuspendLayout();
        iksaGrubu.SuspendLayout();
        yagisGrubu.SuspendLayout();
        araziDugmePaneli.SuspendLayout();
        tabakaDugmePaneli.SuspendLayout();
        genislikGrubu.SuspendLayout();
        kaziGrubu.SuspendLayout();
        eksikPaneli.SuspendLayout();
        SuspendLayout();

        // solPanel
        solPanel.AutoScroll = true;
        solPanel.BackColor = Color.FromArgb(242, 246, 249);
        solPanel.Dock = DockStyle.Left;
        solPanel.Name = "";
        solPanel.Width = 400;
        solPanel.Controls.AddRange(new Control[]
        {
            akimCizgileriKutusu, agKutusu, yapilarKutusu, yagisGrubu, perdeGrubu, sagSuDerinligiKutusu, sagSuDerinligiEtiketi,
            kesitiUretDugmesi, iksaGrubu, kaziGrubu, turKutusu, turEtiketi, genislikGrubu, tabakaDugmePaneli, tabakaTablosu,
            tabakalarEtiketi, suDerinligiNotu, solSuDerinligiKutusu, solSuDerinligiEtiketi, araziKotuKutusu, araziKotuEtiketi, baslikEtiketi
        });

        baslikEtiketi.AutoSize = true;
        baslikEtiketi.Font = Kalin(10f);
        baslikEtiketi.ForeColor = vurgu;
        baslikEtiketi.Location = new Point(12, 10);
        baslikEtiketi.Name = "";
        baslikEtiketi.Text = "";

        Etiket(turEtiketi, 12, 38, "");

        turKutusu.DropDownStyle = ComboBoxStyle.DropDownList;
        turKutusu.Font = Yazi();
        turKutusu.Items.AddRange(new object[] { "", "" });
        turKutusu.Location = new Point(12, 58);
        turKutusu.Name = "";
        turKutusu.Size = new Size(372, 25);
        turKutusu.SelectedIndex = 0;
        turKutusu.SelectedIndexChanged += TurDegisti;

        Etiket(araziKotuEtiketi, 12, 92, "");
        Sayi(araziKotuKutusu, 12, 112, 2, -1000m, 5000m, 0m);
        Etiket(solSuDerinligiEtiketi, 140, 92, "");
        Sayi(solSuDerinligiKutusu, 140, 112, 2, -500m, 500m, 2m);
        Etiket(sagSuDerinligiEtiketi, 268, 92, "");
        Sayi(sagSuDerinligiKutusu, 268, 112, 2, -500m, 500m, 2m, 116);
        Not(suDerinligiNotu, 12, 142, "");

        Etiket(tabakalarEtiketi, 12, 168, Lrm.KesitUstTabakalar);
        tabakalarEtiketi.Font = Kalin();

        // Tabaka tablosu
        Tablo(tabakaTablosu, 12, 190, 372, 140, new DataGridViewColumn[] { tabakaAdSutunu, tabakaKotSutunu, tabakaMalzemeSutunu, tabakaAltKotSutunu, tabakaSolSuSutunu, tabakaSagSuSutunu });
        tabakaTablosu.CellValueChanged += TabakaHucresiDegisti;
        tabakaTablosu.CurrentCellDirtyStateChanged += TabakaHucreKirli;
        tabakaTablosu.DataError += TabloVeriHatasi;
        tabakaAdSutunu.HeaderText = "";
        tabakaAdSutunu.Name = "";
        tabakaAdSutunu.FillWeight = 80f;
        tabakaKotSutunu.HeaderText = Lrm.Kesy;
        tabakaKotSutunu.Name = "";
        tabakaKotSutunu.FillWeight = 65f;
        tabakaMalzemeSutunu.HeaderText = "";
        tabakaMalzemeSutunu.Name = "";
        tabakaMalzemeSutunu.FillWeight = 110f;
        tabakaMalzemeSutunu.FlatStyle = FlatStyle.Flat;
        tabakaAltKotSutunu.HeaderText = Lrm.Kesx;
        tabakaAltKotSutunu.Name = "";
        tabakaAltKotSutunu.ReadOnly = true;
        tabakaAltKotSutunu.FillWeight = 65f;
        tabakaAltKotSutunu.DefaultCellStyle.ForeColor = soluk;
        tabakaSolSuSutunu.HeaderText = "";
        tabakaSolSuSutunu.Name = "";
        tabakaSolSuSutunu.FillWeight = 60f;
        tabakaSolSuSutunu.ToolTipText = "";
        tabakaSagSuSutunu.HeaderText = "";
        tabakaSagSuSutunu.Name = "";
        tabakaSagSuSutunu.FillWeight = 60f;
        tabakaSagSuSutunu.ToolTipText = "";

        tabakaDugmePaneli.Controls.Add(tabakaEkleDugmesi);
        tabakaDugmePaneli.Controls.Add(tabakaSilDugmesi);
        tabakaDugmePaneli.Location = new Point(12, 334);
        tabakaDugmePaneli.Name = "";
        tabakaDugmePaneli.Size = new Size(372, 32);
        AnaDugme(tabakaEkleDugmesi, "", TabakaEkle);
        IkincilDugme(tabakaSilDugmesi, "", TabakaSil);

        // Genişlik
        genislikGrubu.Controls.AddRange(new Control[] { genislikOzetiEtiketi, sagGenislikKutusu, sagGenislikEtiketi, solGenislikKutusu, solGenislikEtiketi });
        Grup(genislikGrubu, 374, 100, "");
        Etiket(solGenislikEtiketi, 12, 24, Lrm.KesitGirdiIskelePaneli);
        Sayi(solGenislikKutusu, 12, 44, 1, 1m, 1000m, 15m);
        Etiket(sagGenislikEtiketi, 190, 24, Lrm.KesitGirdiSerbestPanel);
        Sayi(sagGenislikKutusu, 190, 44, 1, 1m, 1000m, 15m);
        Not(genislikOzetiEtiketi, 12, 76, "");

        // Kazı
        kaziGrubu.Controls.AddRange(new Control[] { kaziNotu, kaziSuKutusu, kaziSuEtiketi, kaziDerinlikKutusu, kaziDerinlikEtiketi, kaziGenislikKutusu, kaziGenislikEtiketi, kaziKutusu, yanYuzuPerdeKutusu });
        Grup(kaziGrubu, 482, 256, "");
        Secenek(kaziKutusu, 12, 24, "", false, GirdiDegisti);
        Secenek(yanYuzuPerdeKutusu, 12, 152, "", true, GirdiDegisti);
        Etiket(kaziGenislikEtiketi, 12, 50, "");
        Sayi(kaziGenislikKutusu, 12, 70, 1, 0.5m, 1000m, 10m);
        Etiket(kaziDerinlikEtiketi, 190, 50, "");
        Sayi(kaziDerinlikKutusu, 190, 70, 2, 0.5m, 500m, 6m);
        Etiket(kaziSuEtiketi, 12, 104, "");
        Sayi(kaziSuKutusu, 12, 124, 2, -500m, 500m, 0m);
        Etiket(perdeTabanEtiketi, 12, 178, "");
        Sayi(perdeTabanAltiKutusu, 12, 198, 2, 0m, 200m, 0m);
        kaziGrubu.Controls.Add(perdeTabanAltiKutusu);
        kaziGrubu.Controls.Add(perdeTabanEtiketi);
        Not(kaziNotu, 12, 232, "");

        // Perde
        perdeGrubu.Controls.AddRange(new Control[] { perdeNotu, perdeBoyuKutusu, perdeBoyuEtiketi, perdeXKutusu, perdeXEtiketi, perdeKutusu });
        Grup(perdeGrubu, 746, 128, "");
        Secenek(perdeKutusu, 12, 24, "", false, GirdiDegisti);
        Etiket(perdeXEtiketi, 12, 50, "");
        Sayi(perdeXKutusu, 12, 70, 1, 0.1m, 1000m, 30m);
        Etiket(perdeBoyuEtiketi, 190, 50, "");
        Sayi(perdeBoyuKutusu, 190, 70, 2, 0.1m, 500m, 5m);
        Not(perdeNotu, 12, 102, "");

        // İksa
        iksaGrubu.Controls.AddRange(new Control[] { sizmaYuzuKutusu, sagSuModuKutusu, solSuModuKutusu, sagSuKotuKutusu, sagSuEtiketi, solSuKotuKutusu, solSuEtiketi, araziDugmePaneli, araziTablosu, araziEtiketi });
        Grup(iksaGrubu, 374, 370, "");
        iksaGrubu.Visible = false;
        Etiket(araziEtiketi, 12, 22, "");
        Tablo(araziTablosu, 12, 44, 348, 150, new DataGridViewColumn[] { araziXSutunu, araziYSutunu });
        araziTablosu.CellValueChanged += AraziHucresiDegisti;
        araziTablosu.DataError += TabloVeriHatasi;
        araziXSutunu.HeaderText = "";
        araziXSutunu.Name = "";
        araziYSutunu.HeaderText = "";
        araziYSutunu.Name = "";
        araziDugmePaneli.Controls.Add(noktaEkleDugmesi);
        araziDugmePaneli.Controls.Add(noktaSilDugmesi);
        araziDugmePaneli.Location = new Point(12, 198);
        araziDugmePaneli.Name = "";
        araziDugmePaneli.Size = new Size(348, 32);
        AnaDugme(noktaEkleDugmesi, "", NoktaEkle);
        IkincilDugme(noktaSilDugmesi, "", NoktaSil);
        Etiket(solSuEtiketi, 12, 238, "");
        Sayi(solSuKotuKutusu, 12, 258, 2, -1000m, 5000m, 0m);
        Etiket(sagSuEtiketi, 190, 238, "");
        Sayi(sagSuKotuKutusu, 190, 258, 2, -1000m, 5000m, 0m);
        SuModu(solSuModuKutusu, 12);
        SuModu(sagSuModuKutusu, 190);
        Secenek(sizmaYuzuKutusu, 12, 326, "", true, GirdiDegisti);

        // Yağış / evaporasyon
        yagisGrubu.Controls.AddRange(new Control[] { emmeSiniriKutusu, emmeSiniriEtiketi, evaporasyonBirimEtiketi, evaporasyonHiziKutusu, evaporasyonKutusu, yagisSerisiEtiketi, yagisSerisiDugmesi, gollenmeKutusu, yagisBirimEtiketi, yagisSiddetiKutusu, yagisKutusu });
        Grup(yagisGrubu, 882, 204, "");
        Secenek(yagisKutusu, 12, 24, "", false, GirdiDegisti);
        Sayi(yagisSiddetiKutusu, 12, 48, 2, 0.01m, 1000m, 5m);
        Etiket(yagisBirimEtiketi, 138, 52, "");
        Secenek(gollenmeKutusu, 12, 80, "", true, GirdiDegisti);
        IkincilDugme(yagisSerisiDugmesi, "", YagisSerisiDuzenle);
        yagisSerisiDugmesi.Location = new Point(12, 106);
        yagisSerisiDugmesi.Name = "";
        yagisSerisiDugmesi.Size = new Size(130, 28);
        yagisSerisiEtiketi.AutoSize = true;
        yagisSerisiEtiketi.Font = Yazi(8.5f);
        yagisSerisiEtiketi.ForeColor = Color.FromArgb(96, 104, 114);
        yagisSerisiEtiketi.Location = new Point(148, 112);
        yagisSerisiEtiketi.Name = "";
        yagisSerisiEtiketi.Text = Lrm.KesitGirdiYagisYok;
        Secenek(evaporasyonKutusu, 12, 142, "", false, GirdiDegisti);
        Sayi(evaporasyonHiziKutusu, 12, 166, 2, 0.01m, 100m, 4m, 80);
        Etiket(evaporasyonBirimEtiketi, 96, 170, "");
        Etiket(emmeSiniriEtiketi, 178, 170, "");
        Sayi(emmeSiniriKutusu, 254, 166, 1, -100000m, -0.1m, -1000m, 106);

        // Kesiti üret
        AnaDugme(kesitiUretDugmesi, "", KesitiUret);
        kesitiUretDugmesi.Location = new Point(12, 1094);
        kesitiUretDugmesi.Name = "";
        kesitiUretDugmesi.Size = new Size(372, 34);

        // Görünüm
        Secenek(agKutusu, 12, 1138, "", false, GorunumDegisti);
        Secenek(akimCizgileriKutusu, 170, 1138, "", true, GorunumDegisti);
        Secenek(yapilarKutusu, 12, 1164, "", true, GorunumDegisti);

        tuval.Dock = DockStyle.Fill;
        tuval.Name = "";

        eksikPaneli.BackColor = Color.FromArgb(255, 244, 204);
        eksikPaneli.Controls.Add(eksikEtiketi);
        eksikPaneli.Dock = DockStyle.Bottom;
        eksikPaneli.Height = 30;
        eksikPaneli.Name = "";
        eksikPaneli.Visible = false;
        eksikEtiketi.Dock = DockStyle.Fill;
        eksikEtiketi.Font = Yazi();
        eksikEtiketi.ForeColor = Color.FromArgb(120, 75, 0);
        eksikEtiketi.Name = "";
        eksikEtiketi.Padding = new Padding(8, 0, 0, 0);
        eksikEtiketi.TextAlign = ContentAlignment.MiddleLeft;

        // KesitSekmesi
        AutoScaleDimensions = new SizeF(7f, 15f);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.FromArgb(247, 248, 250);
        Controls.Add(tuval);
        Controls.Add(eksikPaneli);
        Controls.Add(solPanel);
        Font = Yazi();
        Name = "";
        Size = new Size(1200, 700);

        solPanel.ResumeLayout(false);
        solPanel.PerformLayout();
        foreach (var kutu in new NumericUpDown[] { araziKotuKutusu, solSuDerinligiKutusu, perdeTabanAltiKutusu, solSuKotuKutusu, sagSuKotuKutusu,
                     yagisSiddetiKutusu, evaporasyonHiziKutusu, emmeSiniriKutusu, solGenislikKutusu, sagGenislikKutusu,
                     kaziGenislikKutusu, kaziDerinlikKutusu, kaziSuKutusu, sagSuDerinligiKutusu, perdeXKutusu, perdeBoyuKutusu })
            ((System.ComponentModel.ISupportInitialize)kutu).EndInit();
        ((System.ComponentModel.ISupportInitialize)araziTablosu).EndInit();
        iksaGrubu.ResumeLayout(false);
        iksaGrubu.PerformLayout();
        yagisGrubu.ResumeLayout(false);
        yagisGrubu.PerformLayout();
        araziDugmePaneli.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)tabakaTablosu).EndInit();
        tabakaDugmePaneli.ResumeLayout(false);
        genislikGrubu.ResumeLayout(false);
        genislikGrubu.PerformLayout();
        kaziGrubu.ResumeLayout(false);
        kaziGrubu.PerformLayout();
        eksikPaneli.ResumeLayout(false);
        perdeGrubu.ResumeLayout(false);
        perdeGrubu.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }
}
