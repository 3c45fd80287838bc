/*
 * Binds the site-plan part of the project to a scrolling WinForms tab and writes user edits back
 * to it. The tab covers parcel and building corners, borehole coordinates with a ground-level
 * check, imported and hand-entered topography, cross-section lines, layer pairing between
 * neighbouring boreholes, and export buttons. Yukle copies the whole model into the controls while
 * the shared _yukleniyor flag is set, so change handlers fired by those assignments return early.
 * Grid edits return through ModeleAktar, which applies the change, calls Degisti and refreshes the
 * summary labels. Pairing works from _kesitModeli: CiftListesiniKur rebuilds it for the selected
 * line, and CiftiTazele redraws the pairing grid from it.
 */
using System.Globalization;
using Dialogs;
using QuadeLin.Ortak;
using VeriRaporu.Cizim;
using VeriRaporu.Hesap;
using VeriRaporu.Model;

namespace VeriRaporu.Ui.Sekmeler;

/// <summary>Vaziyet planı sekmesi: zemin verisi, parsel ile yapı kenarları, sondaj koordinatları ve
/// kot ile Z karşılaştırması.</summary>
public partial class VaziyetSekmesi : SekmeTabani
{
    /// <summary>
    /// Section model built by KesitBaglama.Kur for the selected line, or null when there is no
    /// project or no selected line. Pair item i in lstHatPairs stands for Kolonlar[i] and
    /// Kolonlar[i + 1], with their link in Ciftler[i]. The model goes stale whenever the line
    /// changes and is refreshed only when CiftListesiniKur runs.
    /// </summary>
    private KesitModeli? _kesitModeli;

    private GroupBox gbDatum;
    private Button btnDxfYukle;
    private Label lblDilim;
    private ComboBox cboDilim;
    private Label lblProjeDilimi;
    private GroupBox gbParsel;
    /// <summary>
    /// Parcel corner grid. Its columns are read and written by position (0 = name, 1 = Y, 2 = X) in
    /// NoktalarGridineYaz and GridNoktalari, so that column order must not change.
    /// </summary>
    private DataGridView gMuhur;
    private DataGridViewTextBoxColumn colMuhurAd;
    private DataGridViewTextBoxColumn colMuhurY;
    private DataGridViewTextBoxColumn colMuhurX;
    private Label lblParselAlani;
    private GroupBox gbYapi;
    /// <summary>
    /// Building footprint corner grid, with the same positional column layout as gMuhur.
    /// </summary>
    private DataGridView gYapi;
    private DataGridViewTextBoxColumn colYapiAd;
    private DataGridViewTextBoxColumn colYapiY;
    private DataGridViewTextBoxColumn colYapiX;
    private Label lblYapiOrani;
    private Button btnOnerOrtulu;
    private GroupBox gbSondaj;
    /// <summary>
    /// Borehole grid. Rows cannot be added by the user, each row carries its Sondaj in Tag, and
    /// only the Y and X columns are editable.
    /// </summary>
    private DataGridView gSondaj;
    private DataGridViewTextBoxColumn gSondAd;
    private DataGridViewTextBoxColumn gSondY;
    private DataGridViewTextBoxColumn gSondX;
    private DataGridViewTextBoxColumn gSondKaynak;
    private DataGridViewTextBoxColumn gSondZ;
    private DataGridViewTextBoxColumn gSondFark;
    private Label lblSondajNotu;
    private GroupBox gbZemin;
    private Button btnTopoAktar;
    private Button btnOzeliTemizle;
    private Label gZeminOzeti;
    private Label lblTopoNoktalari;
    /// <summary>
    /// Grid of hand-entered elevation points, mirrored to VaziyetPlani.TopoNoktalari. This list is
    /// separate from the imported Topo data.
    /// </summary>
    private DataGridView gTopo;
    private DataGridViewTextBoxColumn gTopoAd;
    private DataGridViewTextBoxColumn gTopoY;
    private DataGridViewTextBoxColumn gTopoX;
    private DataGridViewTextBoxColumn gTopoZ;
    private Label lblKotEsigi;
    /// <summary>
    /// Threshold in metres above which a borehole's collar-versus-ground difference is painted red.
    /// </summary>
    private NumericUpDown nudKotEsigi;
    private Label lblKotEsigiNotu;
    private GroupBox gbKesit;
    /// <summary>
    /// List of section-line names whose item indices run parallel to VaziyetPlani.KesitHatlari.
    /// SeciliHat depends on that parallel order.
    /// </summary>
    private ListBox lstKesit;
    private Button btnHatEkle;
    private Button btnHatSil;
    private Label lblAd;
    private TextBox txtAd;
    private Label lblSondajlar;
    private TextBox txtSondajlar;
    private CheckBox chkYapiyiGoster;
    private Label lblYatayOlcek;
    private ComboBox cboYatayOlcek;
    private Label lblDuseyOlcek;
    private ComboBox cboDuseyOlcek;
    private Label lblUzatma;
    private NumericUpDown nudUzatmaBas;
    private NumericUpDown nudUzatmaSon;
    private Label lblBicim;
    private ComboBox cboBicim;
    private Label lblDalga;
    private NumericUpDown nudDalga;
    private Label lblKesitNotu;
    private GroupBox gbEslesme;
    private Label lblCift;
    /// <summary>
    /// Drop-down of neighbouring borehole pairs on the selected line. Item i joins section columns
    /// i and i + 1.
    /// </summary>
    private ComboBox lstHatPairs;
    /// <summary>
    /// Pairing grid with one row per layer of the left borehole. The right column is a combo box
    /// that chooses the matching layer of the right borehole.
    /// </summary>
    private DataGridView gEslesme;
    private DataGridViewTextBoxColumn gESolTabaka;
    private DataGridViewComboBoxColumn gESagTabaka;
    private Label lblKama;
    private NumericUpDown nudKesitCiftKama;
    private Button btnCiftSifirla;
    private Label lblKesitCiftDurum;
    private GroupBox gbDisaAktar;
    private Label lblPaftalar;
    private Button btnDxf;
    private Button btnPng;
    private Button btnSvg;
    private Label lblProje;
    private Button btnKoordinatliDxf;
    private Button btnKonumlar;
    private Button btnAgs4;
    private Button btnPanoyaKopyala;
    private Label lblDisaAktarNotu;
    private Panel pnlKaydirma;
    /// <summary>
    /// One save dialog shared by every export button.
    /// </summary>
    private SaveFileDialog odPaftaCiktisi;
    /// <summary>
    /// Open dialog for topography files. Its filter is reset on each import.
    /// </summary>
    private OpenFileDialog odTopoDosyasi;

    /// <summary>Listede bir kesit hattı ya da tabaka çifti seçilince o kesitin pafta sırasını bildirir.</summary>
    public event Action<int>? PaftaSecildi;

    /// <summary>O an görüntülenen paftanın sırası.</summary>
    public Func<int>? GorunenPafta { get; set; }

    /// <summary>
    /// Kur must run first because the following calls receive the grids it creates. The column
    /// names passed to SayiHucreleriniRenklendir must match the Name values given by SutunKur, such
    /// as "MuhurY" for the parcel grid and plain "Y"/"X" for the borehole grid. The callbacks given
    /// to KisayollariBagla push the grid back into the model through ModeleAktar.
    /// </summary>
    public VaziyetSekmesi()
    {
        Kur();
        GridYardim.KisayollariBagla(gMuhur, GoMuhuruCoz);
        GridYardim.KisayollariBagla(gYapi, GoYapiyiCoz);
        GridYardim.SayiHucreleriniRenklendir(gMuhur, new string[2] { "MuhurY", "MuhurX" });
        GridYardim.SayiHucreleriniRenklendir(gYapi, new string[2] { "YapiY", "YapiX" });
        GridYardim.SayiHucreleriniRenklendir(gSondaj, new string[2] { "Y", "X" });
        GridYardim.KisayollariBagla(gTopo, OzeliCoz);
        GridYardim.SayiHucreleriniRenklendir(gTopo, new string[3] { "TopoY", "TopoX", "TopoZ" });
    }

    /// <summary>
    /// Null until a project state is attached, so every user of Model checks for null first.
    /// </summary>
    private VaziyetPlani? Model => _durum?.Proje.Vaziyet;
    private KesitHatti? SeciliHat
    {
        get
        {
            var model = Model;
            // The bounds check returns null when the list and the model are out of step, for
            // example after a line has been removed from the model but before Yukle has rebuilt
            // the list.
            return lstKesit.SelectedIndex >= 0 && model != null && lstKesit.SelectedIndex < model.KesitHatlari.Count ? model.KesitHatlari[lstKesit.SelectedIndex] : null;
        }
    }

    /// <summary>Verilen aktarımı modele uygular, değişikliği bildirir ve özeti tazeler.</summary>
    private void ModeleAktar(Action aktar)
    {
        // Skipped while loading, so that filling grids from the model never writes partial grid
        // contents back over the model.
        if (!_yukleniyor)
        {
            aktar();
            // The order matters: the model is changed first, then marked dirty, and only then are
            // the summary labels recomputed, because Orani reads the updated model.
            Degisti();
            Orani();
        }
    }

    public override void Yukle()
    {
        if (_durum == null)
        {
            return;
        }
        // The flag suppresses every change handler fired by the assignments below. The finally
        // block clears it even if loading throws, otherwise the tab would ignore all later edits.
        _yukleniyor = true;
        try
        {
            VaziyetPlani vaziyet = _durum.Proje.Vaziyet;
            // Combo index 0 is "Otomatik", and the later items follow Tm3.Dilimler shifted by one.
            // A stored value not in the array gives IndexOf -1, so -1 + 1 = 0 selects "Otomatik".
            // A value at array index 1 selects combo item 2.
            cboDilim.SelectedIndex = Math.Max(0, Array.IndexOf(Tm3.Dilimler, vaziyet.DilimBoylami) + 1);
            NoktalarGridineYaz(gMuhur, vaziyet.ParselKoseleri);
            NoktalarGridineYaz(gYapi, vaziyet.YapiKoseleri);
            SondajTablosunuKur();
            TopoYansit();
            // _olcekler[0] and _orcKler[0] are 0 and stand for "Otomatik". An unknown stored scale
            // gives IndexOf -1, which Math.Max raises to 0.
            cboYatayOlcek.SelectedIndex = Math.Max(0, Array.IndexOf(_olcekler, vaziyet.KesitYatayOlcek));
            cboDuseyOlcek.SelectedIndex = Math.Max(0, Array.IndexOf(_orcKler, vaziyet.KesitDuseyOlcek));
            // The previous selection is kept across the rebuild and clamped to the new count. If
            // the third of three lines was selected and removed, index 2 becomes 1. An empty list
            // gets -1.
            int selectedIndex = lstKesit.SelectedIndex;
            lstKesit.Items.Clear();
            foreach (KesitHatti kesitHatti in vaziyet.KesitHatlari)
            {
                lstKesit.Items.Add(kesitHatti.Ad);
            }
            lstKesit.SelectedIndex = lstKesit.Items.Count == 0 ? -1 : Math.Clamp(selectedIndex, 0, lstKesit.Items.Count - 1);
            // The loading flag makes lstKesit_SelectedIndexChanged return early, so the
            // selection-dependent refresh is called directly here.
            KesitSecimiDegisti();
            Orani();
        }
        finally
        {
            _yukleniyor = false;
        }
    }

    /// <summary>
    /// Clears the grid first, so it holds exactly one row per point in list order. Numbers are
    /// shown with two decimals.
    /// </summary>
    private static void NoktalarGridineYaz(DataGridView grid, List<PlanNoktasi> noktalar)
    {
        grid.Rows.Clear();
        foreach (PlanNoktasi item in noktalar)
        {
            // Rows.Add() returns the index of the appended row, which is then used to fetch the
            // row and fill it.
            DataGridViewRow satir = grid.Rows[grid.Rows.Add()];
            satir.Cells[0].Value = item.Ad;
            satir.Cells[1].Value = GridYardim.FormatNumber(item.Y, "0.00");
            satir.Cells[2].Value = GridYardim.FormatNumber(item.X, "0.00");
        }
    }

    /// <summary>
    /// Builds a new list from the grid; callers replace the model list with it. The user's empty
    /// new-row placeholder is skipped. A row whose Y or X does not parse is left out of the model,
    /// although it stays visible in the grid until the next reload.
    /// </summary>
    private static List<PlanNoktasi> GridNoktalari(DataGridView grid)
    {
        List<PlanNoktasi> noktalar = new List<PlanNoktasi>();
        foreach (DataGridViewRow satir in grid.Rows)
        {
            if (!satir.IsNewRow)
            {
                double? y = GridYardim.ParseNumber(satir.Cells[1].Value);
                double? x = GridYardim.ParseNumber(satir.Cells[2].Value);
                if (y.HasValue && x.HasValue)
                {
                    noktalar.Add(new PlanNoktasi
                    {
                        Ad = GridYardim.Metin(satir.Cells[0].Value),
                        Y = y.Value,
                        X = x.Value
                    });
                }
            }
        }
        return noktalar;
    }

    // ---------------------------------------------------------------- sondaj koordinatları

    private void SondajTablosunuKur()
    {
        // Rows are cleared before the null check, so the table is empty when no project is
        // attached.
        gSondaj.Rows.Clear();
        if (_durum == null)
        {
            return;
        }
        foreach (Sondaj sondaj in _durum.Proje.Sondajlar)
        {
            DataGridViewRow satir = gSondaj.Rows[gSondaj.Rows.Add()];
            // The Sondaj object is kept on the row so gSondaj_CellEndEdit writes to the right
            // borehole through Tag, independent of row position.
            satir.Tag = sondaj;
            satir.Cells[gSondAd.Index].Value = sondaj.Ad;
            // Konum may return no position. In that case the Y and X cells stay blank and the
            // ground comparison below is skipped.
            PlanKonumu? planKonumu = VaziyetHesabi.Konum(_durum.Proje, sondaj);
            satir.Cells[gSondY.Index].Value = planKonumu.HasValue ? GridYardim.FormatNumber(planKonumu.Value.Y, "0.00") : "";
            satir.Cells[gSondX.Index].Value = planKonumu.HasValue ? GridYardim.FormatNumber(planKonumu.Value.X, "0.00") : "";
            string kaynak;
            // Source label mapping: no position shows the "muhendis" text through OrtakDil;
            // sources "kesit" and "gr" show the "bulundu" text; "grid" shows the contoured
            // wording; any other source string shows the literal "muhendis".
            if (!planKonumu.HasValue)
            {
                kaynak = OrtakDil.Metin("muhendis");
            }
            else
            {
                string k = planKonumu.Value.Kaynak;
                kaynak = k == "kesit" ? OrtakDil.Metin("bulundu")
                    : k == "gr" ? OrtakDil.Metin("bulundu")
                    : k == "grid" ? OrtakDil.Sec("(asılı)", "(contoured)")
                    : "muhendis";
            }
            satir.Cells[gSondKaynak.Index].Value = kaynak;
            // Boreholes for which GrHesabiMi is true get a calculation marker appended to the
            // source text, but only when they have a position.
            if (planKonumu.HasValue && VaziyetHesabi.GrHesabiMi(sondaj))
            {
                satir.Cells[gSondKaynak.Index].Value = satir.Cells[gSondKaynak.Index].Value?.ToString() + " " + OrtakDil.Sec("(G.R. hesabı)", "(F/H calculation)");
            }
            if (!planKonumu.HasValue)
            {
                continue;
            }
            PlanKonumu konum = planKonumu.GetValueOrDefault();
            // Ground elevation at the borehole's plan position. When TopoKotu returns null, both
            // the ground-level and difference cells stay empty.
            double? topoKotu = Topografya.TopoKotu(_durum.Proje.Vaziyet, konum.Y, konum.X);
            if (topoKotu.HasValue)
            {
                double zeminKotu = topoKotu.GetValueOrDefault();
                // Difference = collar level (AgizKotuM) + project datum (SifirKotuDenizM, 0 when
                // unset) − ground level. For example, collar 2.00, datum 100.00 and ground 101.20
                // give +0.80. The format string puts an explicit sign on positive and negative
                // values and none on zero.
                double kotFarki = sondaj.AgizKotuM + _durum.Proje.Kunye.SifirKotuDenizM.GetValueOrDefault() - zeminKotu;
                satir.Cells[gSondZ.Index].Value = GridYardim.FormatNumber(zeminKotu, "0.00");
                satir.Cells[gSondFark.Index].Value = GridYardim.FormatNumber(kotFarki, "+0.00;-0.00;0.00");
                // The comparison is strict and uses the absolute value. With a 0.50 m threshold,
                // +0.80 and −0.60 turn red but exactly 0.50 does not. The colour never needs
                // resetting because rows are rebuilt on every refresh.
                if (Math.Abs(kotFarki) > _durum.Proje.Vaziyet.KotFarkEsigiM)
                {
                    satir.Cells[gSondFark.Index].Style.ForeColor = Color.FromArgb(192, 57, 43);
                }
            }
        }
    }

    // ---------------------------------------------------------------- zemin verisi / topoğrafi

    private void TopoYansit()
    {
        if (_durum == null)
        {
            return;
        }
        VaziyetPlani vaziyetPlani = _durum.Proje.Vaziyet;
        List<EsYukselti> egriler = vaziyetPlani.Topo.Egriler;
        // With no imported contours and no imported points, a hint text replaces the summary.
        if (egriler.Count + vaziyetPlani.Topo.Noktalar.Count == 0)
        {
            gZeminOzeti.Text = OrtakDil.Metin("Vaziyet paftası henüz yüklenmedi. Haritanız önünüzdeyse, üstüne bir kalıp kâğıt koyup iğne ile delik açarcasına doğru sayıları aşağıdaki tabloya yazmanız yeterli — ölçek ve dönüm bilgisi fark etmiyor.");
        }
        else
        {
            // The list cannot be empty on this branch because at least one curve or point exists,
            // so Min and Max are safe. Contour levels and point levels are pooled for the range.
            List<double> kotlar = egriler.Select(e => e.Z).Concat(vaziyetPlani.Topo.Noktalar.Select(n => n.Z)).ToList();
            // The contour-interval sentence is appended only when EsYukseltiAraligi returns a
            // positive value. The Kaynak description is appended only when it is non-empty.
            double aralik = VaziyetCizimi.EsYukseltiAraligi(egriler);
            gZeminOzeti.Text = OrtakDil.K("Pafta: {0} eş yükselti eğrisi ({1} nokta), {2} nokta, zemin kot aralığı {3} – {4} m", egriler.Count, egriler.Sum(e => e.NoktaSayisi), vaziyetPlani.Topo.Noktalar.Count, GridYardim.FormatNumber(kotlar.Min(), "0.00"), GridYardim.FormatNumber(kotlar.Max(), "0.00"))
                + (aralik > 0.0 ? OrtakDil.K(" • En iç eğri ≈ {0} m kot aralığıyla çizgilendirilir.", GridYardim.FormatNumber(aralik, "0.00")) : "")
                + (vaziyetPlani.Topo.Kaynak.Length > 0 ? " • " + vaziyetPlani.Topo.Kaynak : "");
        }
        // Only imported data (Topo curves and points) enables clearing. Hand-entered TopoNoktalari
        // do not count, because the clear action leaves them untouched.
        btnOzeliTemizle.Enabled = egriler.Count + vaziyetPlani.Topo.Noktalar.Count > 0;
        gTopo.Rows.Clear();
        // This grid shows the hand-entered list TopoNoktalari, not the imported Topo.Noktalar
        // counted in the summary above.
        foreach (TopoNoktasi topoNoktasi in vaziyetPlani.TopoNoktalari)
        {
            DataGridViewRow satir = gTopo.Rows[gTopo.Rows.Add()];
            satir.Cells[gTopoAd.Index].Value = topoNoktasi.Ad;
            satir.Cells[gTopoY.Index].Value = GridYardim.FormatNumber(topoNoktasi.Y, "0.00");
            satir.Cells[gTopoX.Index].Value = GridYardim.FormatNumber(topoNoktasi.X, "0.00");
            satir.Cells[gTopoZ.Index].Value = GridYardim.FormatNumber(topoNoktasi.Z, "0.00");
        }
        // The model value is clamped into the 0.10–5.00 range set on the control in Kur, because
        // assigning a NumericUpDown value outside its range throws. The stored model value itself
        // is not changed here.
        nudKotEsigi.Value = (decimal)Math.Clamp(vaziyetPlani.KotFarkEsigiM, 0.1, 5.0);
    }

    /// <summary>
    /// Replaces TopoNoktalari with the grid rows whose Y, X and Z all parse. Partly filled rows are
    /// left out of the model.
    /// </summary>
    private void GridleModelScm()
    {
        VaziyetPlani? model = Model;
        if (model != null)
        {
            List<TopoNoktasi> noktalar = new List<TopoNoktasi>();
            foreach (DataGridViewRow satir in gTopo.Rows)
            {
                if (!satir.IsNewRow)
                {
                    double? y = GridYardim.ParseNumber(satir.Cells[gTopoY.Index].Value);
                    double? x = GridYardim.ParseNumber(satir.Cells[gTopoX.Index].Value);
                    double? z = GridYardim.ParseNumber(satir.Cells[gTopoZ.Index].Value);
                    if (y.HasValue && x.HasValue && z.HasValue)
                    {
                        noktalar.Add(new TopoNoktasi
                        {
                            Ad = GridYardim.Metin(satir.Cells[gTopoAd.Index].Value),
                            Y = y.Value,
                            X = x.Value,
                            Z = z.Value
                        });
                    }
                }
            }
            model.TopoNoktalari = noktalar;
        }
    }

    /// <summary>
    /// A hand-entered point can change the ground elevation at boreholes, so the borehole table and
    /// the pair list are rebuilt after the model is updated.
    /// </summary>
    private void gTopo_CellEndEdit(object? sender, DataGridViewCellEventArgs e)
    {
        ModeleAktar(GridleModelScm);
        gpTopo_Degisim();
    }

    private void gTopo_RowsRemoved(object? sender, DataGridViewRowsRemovedEventArgs e)
    {
        ModeleAktar(GridleModelScm);
        gpTopo_Degisim();
    }

    /// <summary>
    /// Rebuilding grids and combos fires their change handlers, so the flag is held for the
    /// duration. This runs only when the flag was false, so resetting it to false restores the
    /// earlier state.
    /// </summary>
    private void gpTopo_Degisim()
    {
        if (!_yukleniyor)
        {
            _yukleniyor = true;
            try
            {
                SondajTablosunuKur();
                CiftListesiniKur();
            }
            finally
            {
                _yukleniyor = false;
            }
        }
    }

    /// <summary>
    /// Writes the new threshold and then rebuilds the borehole table so the red marking follows it
    /// at once.
    /// </summary>
    private void nudKotEsigi_ValueChanged(object? sender, EventArgs e)
    {
        VaziyetPlani? model = Model;
        if (_yukleniyor || model == null)
        {
            return;
        }
        model.KotFarkEsigiM = (double)nudKotEsigi.Value;
        Degisti();
        gpTopo_Degisim();
    }

    /// <summary>
    /// The dialog works directly on the project. Only an OK result is treated as a change, and it
    /// is followed by a full reload of every control; Cancel leaves the tab as it was.
    /// </summary>
    private void dxfYukle_Click(object? sender, EventArgs e)
    {
        if (_durum != null)
        {
            using VaziyetDxfPenceresi surveyDxfForm = new VaziyetDxfPenceresi(_durum.Proje);
            if (surveyDxfForm.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            Degisti();
            Yukle();
        }
    }

    /// <summary>
    /// Reads a drawing or map file, lets the user choose layers, and merges the chosen data into
    /// the project.
    /// </summary>
    private void topoDosyaAktar_Click(object? sender, EventArgs e)
    {
        if (_durum == null)
        {
            return;
        }
        odTopoDosyasi.Filter = OrtakDil.Metin("Harita dosyaları (*.dxf;*.kmz;*.kml)|*.dxf;*.kmz;*.kml");
        if (odTopoDosyasi.ShowDialog(this) != DialogResult.OK)
        {
            return;
        }
        // The wait cursor is restored in finally, which also runs when the catch block returns
        // after a read failure.
        this.Cursor = Cursors.WaitCursor;
        DxfTopoSonucu sonuc;
        try
        {
            // Any exception from the reader is shown to the user with its message, and nothing is
            // imported.
            sonuc = DxfTopoOkuyucu.Oku(odTopoDosyasi.FileName);
        }
        catch (Exception ex)
        {
            MessageHelper.ShowMessage(this, OrtakDil.Metin("Dosya okunamadı:") + " " + ex.Message, "Vaziyet planı", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }
        finally
        {
            this.Cursor = Cursors.Default;
        }
        using TopoAktarPenceresi topoAktarPenceresi = new TopoAktarPenceresi(sonuc, Path.GetFileName(odTopoDosyasi.FileName));
        // Cancelling the layer dialog discards the read result, so the project stays unchanged.
        if (topoAktarPenceresi.ShowDialog(this) != DialogResult.OK)
        {
            return;
        }
        // Description text: the file name, the selected layer names in sorted order, and the local
        // import time. For example, "site.dxf — KOT, TOPO katmanlarından 01.02.2024 10:15".
        string aciklama = Path.GetFileName(odTopoDosyasi.FileName) + " — " + string.Join(", ", topoAktarPenceresi.SeciliKatmanlar.OrderBy(k => k)) + " katmanlarından " + DateTime.Now.ToString("dd.MM.yyyy HH:mm");
        // Aktar reports how many lines and points it added. These counts appear in the
        // confirmation shown after the reload.
        var (cizgiSayisi, noktaSayisi) = Topografya.Aktar(_durum.Proje, sonuc, topoAktarPenceresi.SeciliKatmanlar, aciklama);
        Degisti();
        Yukle();
        MessageHelper.ShowMessage(this, OrtakDil.K("Toplam {0} çizgi ve {1} nokta zemin verisine eklendi.", cizgiSayisi, noktaSayisi), "Vaziyet planı", MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    /// <summary>
    /// Needs both a project and a Yes answer.
    /// </summary>
    private void verileriTemizle_Click(object? sender, EventArgs e)
    {
        VaziyetPlani? model = Model;
        if (model != null && MessageHelper.ShowMessage(this, OrtakDil.Metin("Okunmuş zemin verileri silinsin mi? Haritanızla kendiniz çizdiğiniz çizgiler korunur."), "Vaziyet planı", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
        {
            // Replacing Topo with an empty TopoVerisi removes the imported curves and points only.
            // TopoNoktalari, the hand-entered points, lives outside Topo and survives, as the
            // prompt promises.
            model.Topo = new TopoVerisi();
            Degisti();
            Yukle();
        }
    }

    /// <summary>
    /// Shared by both extension boxes, so both values are written whichever one changed. Each
    /// ranges from 0 to 500 m as set in Kur.
    /// </summary>
    private void KesitAralikDegisti(object? sender, EventArgs e)
    {
        KesitHatti? kesitHatti = SeciliHat;
        if (_yukleniyor || kesitHatti == null)
        {
            return;
        }
        kesitHatti.UzatmaBasM = (double)nudUzatmaBas.Value;
        kesitHatti.UzatmaSonM = (double)nudUzatmaSon.Value;
        Degisti();
    }

    private void cboBicim_SelectedIndexChanged(object? sender, EventArgs e)
    {
        KesitHatti? kesitHatti = SeciliHat;
        if (_yukleniyor || kesitHatti == null || cboBicim.SelectedIndex < 0)
        {
            return;
        }
        // The combo index is cast straight to KesitBicimi, so the item order set in Kur must match
        // the enum order.
        kesitHatti.Bicim = (KesitBicimi)cboBicim.SelectedIndex;
        // The wave-strength box is enabled only when Bicim is KesitBicimi.DalgaEtkisiz.
        nudDalga.Enabled = kesitHatti.Bicim == KesitBicimi.DalgaEtkisiz;
        Degisti();
    }

    private void nudDalga_ValueChanged(object? sender, EventArgs e)
    {
        KesitHatti? kesitHatti = SeciliHat;
        if (_yukleniyor || kesitHatti == null)
        {
            return;
        }
        // The percent value is stored as a fraction: 50 becomes 0.5.
        kesitHatti.DalgaSiddeti = (double)nudDalga.Value / 100.0;
        Degisti();
    }

    // ---------------------------------------------------------------- özet ve pafta listesi

    /// <summary>Proje dilimini, parsel alanını ve yapı kenarlarını özetler.</summary>
    private void Orani()
    {
        // Fills the zone, parcel-area and building labels from the model and enables the rectangle
        // button. It runs after every model edit made through ModeleAktar and after each load.
        if (_durum == null)
        {
            return;
        }
        VeriRaporuProjesi proje = _durum.Proje;
        // A positive zone means one has been found or set. Otherwise the label says no parcel
        // coordinates have been entered yet.
        int dilim = VaziyetHesabi.Dilim(proje);
        lblProjeDilimi.Text = ((dilim > 0) ? OrtakDil.K("Aktif TM-3 proje dilimi: {0}° — parsel koordinatları çatışmadan taşınır.", dilim) : OrtakDil.Metin("Henüz parsel koordinatı girilmedi.")) + OrtakDil.Metin("");
        List<(double, double)> parselNoktalari = VaziyetHesabi.Noktalar(proje.Vaziyet.ParselKoseleri);
        string parselMetni;
        // An area needs at least three corners; with fewer, only a prompt is shown.
        if (parselNoktalari.Count >= 3)
        {
            string alanMetni = OrtakDil.K("Parsel okunan alan: {0} m² · {1} köşe", GridYardim.FormatNumber(VaziyetHesabi.Alan(parselNoktalari), "0.0"), parselNoktalari.Count);
            double? beyanliAlan = VaziyetHesabi.Sayi(proje.Kunye.AlanM2);
            string farkNotu = "";
            if (beyanliAlan.HasValue)
            {
                double beyanliAlanM2 = beyanliAlan.GetValueOrDefault();
                // Declared and measured areas are compared with a 5 % tolerance of the declared
                // area. With a declared 1000 m², a measured 1060 m² differs by 60 > 50 and adds
                // the note, while 1040 m² does not. If AlanM2 does not parse to a number, no
                // comparison is made.
                if (Math.Abs(beyanliAlanM2 - VaziyetHesabi.Alan(parselNoktalari)) > 0.05 * beyanliAlanM2)
                {
                    farkNotu = OrtakDil.K(" (kunyedeki beyanlı alan {0} m² — fark >%5)", GridYardim.FormatNumber(beyanliAlanM2, "0.0"));
                }
            }
            parselMetni = alanMetni + farkNotu;
        }
        else
        {
            parselMetni = OrtakDil.Metin("Parsel koordinat köşeleri (en az 3) tabloya girilince alan buradan okunabilir.");
        }
        lblParselAlani.Text = parselMetni;
        List<(double, double)> yapiNoktalari = VaziyetHesabi.Noktalar(proje.Vaziyet.YapiKoseleri);
        // With fewer than three building corners there is no footprint, so the button that copies
        // sides into the project header is disabled.
        if (yapiNoktalari.Count < 3)
        {
            lblYapiOrani.Text = OrtakDil.Metin("Yapı köşeleri (taban köşeleri) eklenince oturum alanı ve tavsiye edilen dikdörtgen kenarları burada görünür. Kan testi yoktur — başka bilgiler korunur.");
            btnOnerOrtulu.Enabled = false;
            return;
        }
        // Short and long sides of the rectangle that SaranDikdortgen fits around the footprint.
        // They are shown beside the project header's own sides and area so the user can compare
        // them before copying.
        var (kisaKenar, uzunKenar) = VaziyetHesabi.SaranDikdortgen(yapiNoktalari);
        lblYapiOrani.Text = OrtakDil.K("Yapı okunan taban alanı: {0} m² · çevrili dikdörtgen {1} × {2} m (kunyedeki {3} × {4} m — bu dikdörtgen {5} m²)", GridYardim.FormatNumber(VaziyetHesabi.Alan(yapiNoktalari), "0.0"), GridYardim.FormatNumber(kisaKenar, "0.##"), GridYardim.FormatNumber(uzunKenar, "0.##"), GridYardim.FormatNumber(proje.Kunye.KisaKenarM, "0.##"), GridYardim.FormatNumber(proje.Kunye.UzunKenarM, "0.##"), GridYardim.FormatNumber(proje.Kunye.OturumAlaniM2, "0.0"));
        btnOnerOrtulu.Enabled = true;
    }

    private void cboDilim_SelectedIndexChanged(object? sender, EventArgs e)
    {
        VaziyetPlani? model = Model;
        if (_yukleniyor || model == null)
        {
            return;
        }
        // This is the inverse of the mapping in Yukle. Index 0 stores 0 for automatic, and index k
        // stores Tm3.Dilimler[k - 1]. The whole tab is then reloaded.
        model.DilimBoylami = cboDilim.SelectedIndex <= 0 ? 0 : Tm3.Dilimler[cboDilim.SelectedIndex - 1];
        Degisti();
        Yukle();
    }

    // ---------------------------------------------------------------- koordinat tabloları

    private void ParselleriAktar()
    {
        // Replaces the parcel corner list with the parsed grid rows.
        if (Model != null)
        {
            Model.ParselKoseleri = GridNoktalari(gMuhur);
        }
    }

    /// <summary>
    /// Replaces the building corner list with the parsed grid rows.
    /// </summary>
    private void YapiyiAktar()
    {
        if (Model != null)
        {
            Model.YapiKoseleri = GridNoktalari(gYapi);
        }
    }

    /// <summary>
    /// Both ending a cell edit and removing rows push the whole parcel grid back through
    /// ModeleAktar.
    /// </summary>
    private void gMuhur_CellEndEdit(object? sender, DataGridViewCellEventArgs e)
    {
        ModeleAktar(ParselleriAktar);
    }

    private void gMuhur_RowsRemoved(object? sender, DataGridViewRowsRemovedEventArgs e)
    {
        ModeleAktar(ParselleriAktar);
    }

    /// <summary>
    /// Same pattern for the building grid.
    /// </summary>
    private void gYapi_CellEndEdit(object? sender, DataGridViewCellEventArgs e)
    {
        ModeleAktar(YapiyiAktar);
    }

    private void gYapi_RowsRemoved(object? sender, DataGridViewRowsRemovedEventArgs e)
    {
        ModeleAktar(YapiyiAktar);
    }

    /// <summary>
    /// Callback handed to GridYardim.KisayollariBagla for the parcel grid. It pushes the grid into
    /// the model.
    /// </summary>
    private void GoMuhuruCoz()
    {
        ModeleAktar(ParselleriAktar);
    }

    /// <summary>
    /// Callback for the building grid, registered the same way.
    /// </summary>
    private void GoYapiyiCoz()
    {
        ModeleAktar(YapiyiAktar);
    }

    /// <summary>
    /// Callback for the hand-entered elevation grid. Unlike the cell-end handler, it does not
    /// rebuild the borehole table.
    /// </summary>
    private void OzeliCoz()
    {
        ModeleAktar(GridleModelScm);
    }

    /// <summary>
    /// Copies the fitted rectangle into the project header: sides rounded to 2 decimals (12.3456
    /// becomes 12.35) and footprint area rounded to 1 decimal.
    /// </summary>
    private void onerOrtulu_Click(object? sender, EventArgs e)
    {
        if (_durum == null)
        {
            return;
        }
        List<(double, double)> yapiNoktalari = VaziyetHesabi.Noktalar(_durum.Proje.Vaziyet.YapiKoseleri);
        // The button is disabled in this case, but the check also guards against a stale enabled
        // state.
        if (yapiNoktalari.Count < 3)
        {
            return;
        }
        var (kisaKenar, uzunKenar) = VaziyetHesabi.SaranDikdortgen(yapiNoktalari);
        ProjeKunyesi kunye = _durum.Proje.Kunye;
        kunye.KisaKenarM = Math.Round(kisaKenar, 2);
        kunye.UzunKenarM = Math.Round(uzunKenar, 2);
        kunye.OturumAlaniM2 = Math.Round(VaziyetHesabi.Alan(yapiNoktalari), 1);
        Degisti();
        Orani();
    }

    /// <summary>
    /// Writes edited coordinates back to the Sondaj stored in the row's Tag. Header rows (index
    /// &lt; 0) and rows without a Sondaj are ignored.
    /// </summary>
    private void gSondaj_CellEndEdit(object? sender, DataGridViewCellEventArgs e)
    {
        if (_yukleniyor || e.RowIndex < 0 || gSondaj.Rows[e.RowIndex].Tag is not Sondaj sondaj)
        {
            return;
        }
        DataGridViewRow satir = gSondaj.Rows[e.RowIndex];
        double? y = GridYardim.ParseNumber(satir.Cells[gSondY.Index].Value);
        double? x = GridYardim.ParseNumber(satir.Cells[gSondX.Index].Value);
        // Coordinates are stored as invariant-culture strings with two decimals. A cell that does
        // not parse clears the stored value to an empty string.
        sondaj.Y = y.HasValue ? y.Value.ToString("0.00", CultureInfo.InvariantCulture) : "";
        sondaj.X = x.HasValue ? x.Value.ToString("0.00", CultureInfo.InvariantCulture) : "";
        Degisti();
        // BeginInvoke needs a window handle. It postpones the rebuild until the grid has finished
        // the edit, because SondajTablosunuKur clears this same grid's rows.
        if (IsHandleCreated)
        {
            BeginInvoke(new Action(Yenile));
        }
    }

    /// <summary>
    /// Deferred rebuild of the borehole table. It checks IsDisposed because the queued call may run
    /// after the tab has closed, and it restores the earlier flag value instead of forcing it to
    /// false.
    /// </summary>
    private void Yenile()
    {
        if (!IsDisposed)
        {
            bool yukleniyor = _yukleniyor;
            _yukleniyor = true;
            try
            {
                SondajTablosunuKur();
            }
            finally
            {
                _yukleniyor = yukleniyor;
            }
        }
    }

    // ---------------------------------------------------------------- kesit hatları

    private void lstKesit_SelectedIndexChanged(object? sender, EventArgs e)
    {
        // Reacts only to user selection. After the detail refresh, it reports the sheet index of
        // the chosen section to PaftaSecildi listeners.
        if (!_yukleniyor)
        {
            KesitSecimiDegisti();
            if (lstKesit.SelectedIndex >= 0)
            {
                PaftaSecildi?.Invoke(SecimiGorunenPaftayaCek(lstKesit.SelectedIndex));
            }
        }
    }

    private void hatEkle_Click(object? sender, EventArgs e)
    {
        if (_durum == null)
        {
            return;
        }
        VaziyetPlani? model = Model;
        if (model != null)
        {
            // Default name letter from the line count modulo 26. The first line is "A-A'", the
            // second "B-B'", and the 27th wraps back to "A-A'", so names can repeat.
            char value = (char)(65 + model.KesitHatlari.Count % 26);
            // A new line starts with the first three project boreholes in project order, or fewer
            // if the project has fewer.
            KesitHatti item = new KesitHatti
            {
                Ad = value + "-" + value + "'",
                Sondajlar = _durum.Proje.Sondajlar.Take(3).Select(s => s.Ad).ToList()
            };
            model.KesitHatlari.Add(item);
            Degisti();
            Yukle();
            // Set after the reload and outside the loading flag, so the selection handler runs and
            // raises PaftaSecildi for the new line.
            lstKesit.SelectedIndex = model.KesitHatlari.Count - 1;
        }
    }

    private void hatSil_Click(object? sender, EventArgs e)
    {
        VaziyetPlani? model = Model;
        KesitHatti? seciliHat = SeciliHat;
        if (model == null || seciliHat == null)
        {
            return;
        }
        // Deleting only happens after the user confirms.
        if (MessageHelper.ShowMessage(this, OrtakDil.K("«{0}» kesit hattı silinsin mi?", seciliHat.Ad), "Sil", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
        {
            return;
        }
        model.KesitHatlari.Remove(seciliHat);
        Degisti();
        // The reload clamps the selection onto a remaining line, or clears it when none remain.
        Yukle();
    }

    private void hatAdi_Leave(object? sender, EventArgs e)
    {
        KesitHatti? kesitHatti = SeciliHat;
        // Nothing happens when the trimmed text equals the current name.
        if (_yukleniyor || kesitHatti == null || txtAd.Text.Trim() == kesitHatti.Ad)
        {
            return;
        }
        // Blank or whitespace-only text keeps the old name.
        kesitHatti.Ad = txtAd.Text.Trim().Length > 0 ? txtAd.Text.Trim() : kesitHatti.Ad;
        Degisti();
        // The list item is rewritten under the flag so the change does not reach
        // lstKesit_SelectedIndexChanged.
        _yukleniyor = true;
        try
        {
            lstKesit.Items[lstKesit.SelectedIndex] = kesitHatti.Ad;
        }
        finally
        {
            _yukleniyor = false;
        }
    }

    private void hatSondajlari_Leave(object? sender, EventArgs e)
    {
        // SondajdanAdaCevir and SondajYokMu below read _durum without checking it, so this check
        // must run before them.
        if (_yukleniyor || _durum == null)
        {
            return;
        }
        KesitHatti? kesitHatti = SeciliHat;
        if (kesitHatti == null)
        {
            return;
        }
        // Splits on comma, semicolon, '→' and '>', trims each part, and drops empty parts. "SK-1,
        // SK-2 → SK-3" becomes three entries. Each entry is replaced by the name of the borehole
        // SondajBul finds, if it finds one.
        List<string> sondajAdlari = txtSondajlar.Text.Split(new char[4] { ',', ';', '→', '>' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()).Where(x => x.Length > 0).Select(SondajdanAdaCevir).ToList();
        // The same sequence as stored means no change, so nothing is marked dirty.
        if (sondajAdlari.SequenceEqual(kesitHatti.Sondajlar))
        {
            return;
        }
        List<string> eksikSondajlar = sondajAdlari.Where(SondajYokMu).ToList();
        // Unknown names trigger a warning but are still saved on the line as typed.
        if (eksikSondajlar.Count > 0)
        {
            MessageHelper.ShowMessage(this, OrtakDil.K("«{0}» adında sondaj yok — hat kullanılamaz.", string.Join(", ", eksikSondajlar)), "Sondajlar", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        kesitHatti.Sondajlar = sondajAdlari;
        Degisti();
        KesitSecimiDegisti();
    }

    private void hatYapiKapat_CheckedChanged(object? sender, EventArgs e)
    {
        KesitHatti? kesitHatti = SeciliHat;
        if (_yukleniyor || kesitHatti == null)
        {
            return;
        }
        // Stores whether the building is drawn on this line's section.
        kesitHatti.YapiyiGoster = chkYapiyiGoster.Checked;
        Degisti();
    }

    private void kesitOlcegi_SelectedIndexChanged(object? sender, EventArgs e)
    {
        VaziyetPlani? model = Model;
        if (_yukleniyor || model == null)
        {
            return;
        }
        // Shared by both scale combos, so both scales are written on any change. Each index maps
        // through its array, with Math.Max covering an unselected combo (-1).
        model.KesitYatayOlcek = _olcekler[Math.Max(0, cboYatayOlcek.SelectedIndex)];
        model.KesitDuseyOlcek = _orcKler[Math.Max(0, cboDuseyOlcek.SelectedIndex)];
        Degisti();
    }

    // ---------------------------------------------------------------- eşyükselti çifti ve yayması

    /// <summary>Yazılan adı projedeki sondajın adına çevirir; bulunamazsa olduğu gibi bırakır.</summary>
    private string SondajdanAdaCevir(string yazi)
    {
        // Falls back to the typed text when SondajBul finds nothing. Assumes _durum is non-null.
        return _durum.Proje.SondajBul(yazi)?.Ad ?? yazi;
    }

    private bool SondajYokMu(string ad)
    {
        // True when SondajBul finds no borehole by that name.
        return _durum.Proje.SondajBul(ad) == null;
    }

    /// <summary>
    /// Values in metres-per-unit scale order, parallel to the cboYatayOlcek items: 7 values for 7
    /// items, and 0 stands for "Otomatik". _orcKler is parallel to the 6 cboDuseyOlcek items.
    /// </summary>
    private static readonly int[] _olcekler = new int[7] { 0, 100, 200, 250, 500, 1000, 2000 };
    private static readonly int[] _orcKler = new int[6] { 0, 50, 100, 200, 250, 500 };
    /// <summary>
    /// Sentinel text used both as the first combo item and as the marker for "no matching layer".
    /// It maps to -1 in a pairing list.
    /// </summary>
    private static readonly string _yokCizgi = "— Tabaka yok —";

    private void lstHatPairs_SelectedIndexChanged(object? sender, EventArgs e)
    {
        if (_yukleniyor)
        {
            return;
        }
        // Redraws the pairing grid for the newly chosen pair, then re-announces the sheet of the
        // current section line.
        CiftiTazele();
        if (lstKesit.SelectedIndex >= 0)
        {
            PaftaSecildi?.Invoke(SecimiGorunenPaftayaCek(lstKesit.SelectedIndex));
        }
    }

    /// <summary>
    /// Rebuilds the section model and the pair drop-down for the selected line. It restores the
    /// earlier flag value on exit, so it can run inside other loading code.
    /// </summary>
    private void CiftListesiniKur()
    {
        bool yukleniyor = _yukleniyor;
        _yukleniyor = true;
        try
        {
            int selectedIndex = lstHatPairs.SelectedIndex;
            lstHatPairs.Items.Clear();
            KesitHatti? seciliHat = SeciliHat;
            _kesitModeli = (_durum != null && seciliHat != null) ? KesitBaglama.Kur(_durum.Proje, seciliHat) : null;
            KesitModeli? kesitModeli2 = _kesitModeli;
            if (kesitModeli2 != null)
            {
                // n columns give n − 1 adjacent pairs. Columns SK1, SK2, SK3 give "SK1 – SK2" and
                // "SK2 – SK3". One column, or none, gives no pairs.
                for (int i = 0; i + 1 < kesitModeli2.Kolonlar.Count; i++)
                {
                    lstHatPairs.Items.Add(kesitModeli2.Kolonlar[i].Sondaj.Ad + " – " + kesitModeli2.Kolonlar[i + 1].Sondaj.Ad);
                }
            }
            // Keeps the previous pair selection where possible, clamped to the new count.
            lstHatPairs.SelectedIndex = (lstHatPairs.Items.Count == 0) ? (-1) : Math.Clamp(selectedIndex, 0, lstHatPairs.Items.Count - 1);
            // With no pairs, the whole pairing group is disabled.
            gbEslesme.Enabled = lstHatPairs.Items.Count > 0;
            // Called directly because the flag suppresses lstHatPairs_SelectedIndexChanged.
            CiftiTazele();
        }
        finally
        {
            _yukleniyor = yukleniyor;
        }
    }

    private static string AdVeKot(KesitTabakasi t)
    {
        // Display text "top / bottom m · label". This same text is also matched back to a layer
        // index in gEslesme_CellValueChanged, so two layers with identical top, bottom and label
        // resolve to the first one.
        return GridYardim.FormatNumber(t.UstKot, "0.00") + " / " + GridYardim.FormatNumber(t.AltKot, "0.00") + " m · " + t.Etiket;
    }

    /// <summary>Seçili sondaj çiftinin kesit hattındaki ayarını bulur; istenirse yoksa ekler.</summary>
    private KesitCiftAyari? CiftVeriKapsam(bool ekle)
    {
        // Returns null when there is no model, no line, or no selected pair.
        KesitModeli? kesitModeli = _kesitModeli;
        KesitHatti? kesitHatti = SeciliHat;
        if (kesitModeli == null || kesitHatti == null || lstHatPairs.SelectedIndex < 0)
        {
            return null;
        }
        string sol = kesitModeli.Kolonlar[lstHatPairs.SelectedIndex].Sondaj.Ad;
        string sag = kesitModeli.Kolonlar[lstHatPairs.SelectedIndex + 1].Sondaj.Ad;
        // A setting is found by the left and right borehole names, compared case-insensitively in
        // that order, so a reversed pair would not match.
        KesitCiftAyari? result = kesitHatti.Ciftler.FirstOrDefault(c => string.Equals(c.Sol, sol, StringComparison.OrdinalIgnoreCase) && string.Equals(c.Sag, sag, StringComparison.OrdinalIgnoreCase));
        // Only when ekle is true is a missing setting created and added to the line's Ciftler
        // list.
        if (result == null && ekle)
        {
            result = new KesitCiftAyari
            {
                Sol = sol,
                Sag = sag
            };
            kesitHatti.Ciftler.Add(result);
        }
        return result;
    }

    private void gEslesme_CellValueChanged(object? sender, DataGridViewCellEventArgs e)
    {
        KesitModeli? kesitModeli = _kesitModeli;
        // Reacts only to the right-hand layer column of a real row, and only when a pair is
        // selected.
        if (_yukleniyor || e.RowIndex < 0 || e.ColumnIndex != gESagTabaka.Index || kesitModeli == null || lstHatPairs.SelectedIndex < 0)
        {
            return;
        }
        KesitKolonu kesitKolonu = kesitModeli.Kolonlar[lstHatPairs.SelectedIndex + 1];
        List<int> eslesme = new List<int>();
        // Builds one entry per row, in row order. An empty cell or the sentinel gives -1, and any
        // other text gives the index of the right layer with that AdVeKot text (-1 if none
        // matches). Right layers a, b, c with rows showing c, sentinel, a give [2, -1, 0].
        foreach (DataGridViewRow row in gEslesme.Rows)
        {
            string hucreMetni = Convert.ToString(row.Cells[gESagTabaka.Index].Value) ?? _yokCizgi;
            eslesme.Add((hucreMetni == _yokCizgi) ? (-1) : kesitKolonu.Tabakalar.Select(AdVeKot).ToList().IndexOf(hucreMetni));
        }
        // KesitBaglama.Gecerli decides whether the list is acceptable for the right column's layer
        // count. If it is not, a red message is shown and the grid is redrawn from the stored pair
        // after the event, which reverts the user's choice.
        if (!KesitBaglama.Gecerli(eslesme, kesitKolonu.Tabakalar.Count))
        {
            lblKesitCiftDurum.Text = OrtakDil.Metin("Bu eşleştirme geçersiz: iki kolonun tek bir ortak hat halinde yukarıdan aşağıya sıralanması gerekir (bkz. «x gerektiğine çocuklaştı” regle).");
            lblKesitCiftDurum.ForeColor = Color.FromArgb(192, 57, 43);
            BeginInvoke(new Action(CiftiTazele));
            return;
        }
        // Valid lists are stored on the pair's setting (created if missing), together with the
        // right layer count and the current wedge ratio as a fraction.
        KesitCiftAyari kesitCiftAyari = CiftVeriKapsam(ekle: true)!;
        kesitCiftAyari.Eslesme = eslesme;
        kesitCiftAyari.SagTabakaSayisi = kesitKolonu.Tabakalar.Count;
        kesitCiftAyari.KamaOrani = (double)nudKesitCiftKama.Value / 100.0;
        Degisti();
        // Deferred because CiftListesiniKur clears this grid's rows, which must not happen while
        // its own event is still running.
        BeginInvoke(new Action(CiftListesiniKur));
    }

    /// <summary>
    /// Editing the wedge ratio alone also creates a pair setting. Both the pair list and the grid
    /// are then rebuilt from the model.
    /// </summary>
    private void nudKesitCiftKama_ValueChanged(object? sender, EventArgs e)
    {
        if (!_yukleniyor)
        {
            KesitCiftAyari? kesitCiftAyari = CiftVeriKapsam(ekle: true);
            if (kesitCiftAyari != null)
            {
                kesitCiftAyari.KamaOrani = (double)nudKesitCiftKama.Value / 100.0;
                Degisti();
                CiftListesiniKur();
            }
        }
    }

    /// <summary>
    /// Handler of the "Oto eşleştirme" button. It removes the stored setting of the selected pair,
    /// if there is one, and rebuilds, so the pair is shown as KesitBaglama.Kur builds it without
    /// that setting.
    /// </summary>
    private void cifDuzelt_Click(object? sender, EventArgs e)
    {
        KesitHatti? seciliHat = SeciliHat;
        if (seciliHat == null)
        {
            return;
        }
        KesitCiftAyari? item = CiftVeriKapsam(ekle: false);
        if (item == null)
        {
            return;
        }
        seciliHat.Ciftler.Remove(item);
        Degisti();
        CiftListesiniKur();
    }

    /// <summary>
    /// Redraws the pairing grid for the selected pair from _kesitModeli. Like CiftListesiniKur, it
    /// restores the earlier flag value on exit.
    /// </summary>
    private void CiftiTazele()
    {
        bool yukleniyor = _yukleniyor;
        _yukleniyor = true;
        try
        {
            gEslesme.Rows.Clear();
            gESagTabaka.Items.Clear();
            lblKesitCiftDurum.ForeColor = Color.FromArgb(110, 120, 132);
            KesitModeli? kesitModeli = _kesitModeli;
            // Used when no valid pair is selected. It gives an orange message only when a model
            // and a line exist: the model's warnings, or a default note when there are none.
            if (kesitModeli == null || lstHatPairs.SelectedIndex < 0 || lstHatPairs.SelectedIndex + 1 >= kesitModeli.Kolonlar.Count)
            {
                if (kesitModeli != null && SeciliHat != null)
                {
                    lblKesitCiftDurum.ForeColor = Color.FromArgb(176, 90, 0);
                    lblKesitCiftDurum.Text = (kesitModeli.Uyarilar.Count > 0) ? string.Join(" ", kesitModeli.Uyarilar) : OrtakDil.Sec("Bu hattın sondajlarının kot aralığı çakışmıyor — tüm çiftler otomatik eşleştirilir. Tablo yine de düzenlenebilir.", "The boreholes on this line don't overlap in elevation — all pairs are auto-matched. The table can still be edited.");
                }
                return;
            }
            int ciftIndeksi = lstHatPairs.SelectedIndex;
            KesitKolonu kesitKolonu = kesitModeli.Kolonlar[ciftIndeksi];
            KesitKolonu kesitKolonu2 = kesitModeli.Kolonlar[ciftIndeksi + 1];
            CiftBaglanti cift = kesitModeli.Ciftler[ciftIndeksi];
            // Items are added before any row value is set, because a combo box cell shows only
            // values contained in its column's Items. The sentinel is always item 0.
            gESagTabaka.Items.Add(_yokCizgi);
            foreach (KesitTabakasi tabaka in kesitKolonu2.Tabakalar)
            {
                gESagTabaka.Items.Add(AdVeKot(tabaka));
            }
            // One row per left layer. Row i takes cift.Eslesme[i]: a negative entry shows the
            // sentinel, otherwise the right layer at that index.
            for (int i = 0; i < kesitKolonu.Tabakalar.Count; i++)
            {
                DataGridViewRow satir = gEslesme.Rows[gEslesme.Rows.Add()];
                satir.Cells[gESolTabaka.Index].Value = AdVeKot(kesitKolonu.Tabakalar[i]);
                satir.Cells[gESagTabaka.Index].Value = (cift.Eslesme[i] < 0) ? _yokCizgi : AdVeKot(kesitKolonu2.Tabakalar[cift.Eslesme[i]]);
            }
            // The stored fraction is converted to a percent: 0.35 becomes 35.
            nudKesitCiftKama.Value = (decimal)Math.Round(cift.KamaOrani * 100.0);
            // The status text depends on whether the pair was edited by hand (cift.Elle).
            lblKesitCiftDurum.Text = cift.Elle ? OrtakDil.Metin("Bu çift elinizle düzenlendi — soldaki tabakaları sırayla, soldan sağa azalacak şekilde eşleyin; eksik olanı -Tabaka yok- seçin. «Oto eşleştirme»yle tekrar üretilebilir.") : OrtakDil.Metin("Bu çift otomatik eşleştirileceklerle çizilir — elle düzeltmek için satırları değiştirin.");
        }
        finally
        {
            _yukleniyor = yukleniyor;
        }
    }

    /// <summary>
    /// Commits a combo-box choice as soon as it is picked, so CellValueChanged fires immediately
    /// rather than when the user leaves the cell.
    /// </summary>
    private void gEslesme_CurrentCellDirtyStateChanged(object? sender, EventArgs e)
    {
        if (gEslesme.IsCurrentCellDirty)
        {
            gEslesme.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }
    }

    // ---------------------------------------------------------------- dışa aktarma

    public List<(string pafta, CizimSayfasi sayfa)> Paftalar()
    {
        // Without a project the sheet list is empty.
        return (_durum != null) ? PaftaListesi.Kur(_durum.Proje) : new List<(string, CizimSayfasi)>();
    }

    /// <summary>
    /// Finds the sheet whose name equals PaftaListesi.KesitAdi of the given line. An out-of-range
    /// line index, or a name missing from the list, gives sheet 0.
    /// </summary>
    private int SecimiGorunenPaftayaCek(int kesitIndeksi)
    {
        if (_durum == null)
        {
            return 0;
        }
        List<string> liste = Paftalar().Select(x => x.pafta).ToList();
        if (kesitIndeksi < 0 || kesitIndeksi >= _durum.Proje.Vaziyet.KesitHatlari.Count)
        {
            return 0;
        }
        return Math.Max(0, liste.IndexOf(PaftaListesi.KesitAdi(_durum.Proje.Vaziyet.KesitHatlari[kesitIndeksi])));
    }

    private void dxfYaz_Click(object? sender, EventArgs e)
    {
        // The same dialog and sheet list serve DXF, PNG and SVG export; only the PaftaBicimi value
        // differs.
        ExportDialogs.SaveSheets(this, odPaftaCiktisi, Paftalar(), PaftaBicimi.Dxf);
    }

    private void pngYaz_Click(object? sender, EventArgs e)
    {
        ExportDialogs.SaveSheets(this, odPaftaCiktisi, Paftalar(), PaftaBicimi.Png);
    }

    private void svgYaz_Click(object? sender, EventArgs e)
    {
        ExportDialogs.SaveSheets(this, odPaftaCiktisi, Paftalar(), PaftaBicimi.Svg);
    }

    private void koordinatliDxfYaz_Click(object? sender, EventArgs e)
    {
        if (_durum != null)
        {
            // Coordinated DXF, location and AGS4 exports work on the whole project rather than on
            // the sheet list.
            ExportDialogs.ExportCoordinatedDxf(this, odPaftaCiktisi, _durum.Proje);
        }
    }

    private void konumlariYaz_Click(object? sender, EventArgs e)
    {
        if (_durum != null)
        {
            ExportDialogs.ExportLocations(this, odPaftaCiktisi, _durum.Proje);
        }
    }

    private void ags4Yaz_Click(object? sender, EventArgs e)
    {
        if (_durum != null)
        {
            ExportDialogs.ExportAgs4(this, odPaftaCiktisi, _durum.Proje);
        }
    }

    private void panoyaKopyala_Click(object? sender, EventArgs e)
    {
        // The visible sheet index comes from the host through GorunenPafta, with 0 when the host
        // has not supplied it.
        ExportDialogs.CopySheetToClipboard(this, Paftalar(), GorunenPafta?.Invoke() ?? 0);
    }

    // ---------------------------------------------------------------- oluşturma

    private static Font NormalYazi(float boy = 9f) => new Font("Segoe UI", boy);

    /// <summary>
    /// Bold font used for group titles and grid headers.
    /// </summary>
    private static Font KalinYazi() => new Font("Segoe UI Semibold", 9f, FontStyle.Bold);

    /// <summary>
    /// Sets position, size, name and the default 9 pt font. Callers that want a different font must
    /// set it after this call, as NotKur and the DXF button do.
    /// </summary>
    private static void Yerlestir(Control kontrol, string ad, int x, int y, int genislik, int yukseklik)
    {
        kontrol.Location = new Point(x, y);
        kontrol.Size = new Size(genislik, yukseklik);
        kontrol.Name = ad;
        kontrol.Font = NormalYazi();
    }

    /// <summary>
    /// Every group sits at x = 12 and is 560 px wide; only its vertical position and height vary.
    /// </summary>
    private static void GrubuKur(GroupBox grup, string ad, string baslik, int y, int yukseklik)
    {
        grup.Location = new Point(12, y);
        grup.Size = new Size(560, yukseklik);
        grup.Text = baslik;
        grup.Name = ad;
        grup.Font = KalinYazi();
    }

    /// <summary>
    /// Label with a fixed height of 22 px and vertically centred text.
    /// </summary>
    private static void EtiketKur(Label etiket, string ad, string metin, int x, int y, int genislik)
    {
        Yerlestir(etiket, ad, x, y, genislik, 22);
        etiket.Text = metin;
        etiket.TextAlign = ContentAlignment.MiddleLeft;
    }

    /// <summary>
    /// Grey italic note label used for hints and computed summaries.
    /// </summary>
    private static void NotKur(Label etiket, string ad, string metin, int x, int y, int genislik, int yukseklik)
    {
        Yerlestir(etiket, ad, x, y, genislik, yukseklik);
        etiket.Text = metin;
        etiket.Font = new Font("Segoe UI", 8.5f, FontStyle.Italic);
        etiket.ForeColor = Color.FromArgb(110, 120, 132);
    }

    /// <summary>
    /// Flat blue button 30 px high that also attaches the click handler.
    /// </summary>
    private static void DugmeKur(Button dugme, string ad, string metin, int x, int y, int genislik, EventHandler tiklama)
    {
        Yerlestir(dugme, ad, x, y, genislik, 30);
        dugme.Text = metin;
        dugme.FlatStyle = FlatStyle.Flat;
        dugme.BackColor = Color.FromArgb(39, 120, 181);
        dugme.ForeColor = Color.White;
        dugme.Cursor = Cursors.Hand;
        dugme.Click += tiklama;
    }

    /// <summary>
    /// satirEklenir controls both adding and deleting rows. It is false for the borehole and
    /// pairing grids, whose rows only the code creates.
    /// </summary>
    private static void GridKur(DataGridView grid, string ad, int y, int yukseklik, bool satirEklenir)
    {
        grid.Location = new Point(16, y);
        grid.Size = new Size(528, yukseklik);
        grid.AllowUserToAddRows = satirEklenir;
        grid.AllowUserToDeleteRows = satirEklenir;
        grid.AllowUserToResizeRows = false;
        grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        grid.BackgroundColor = Color.FromArgb(246, 248, 250);
        grid.BorderStyle = BorderStyle.None;
        grid.ColumnHeadersHeight = 30;
        grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        grid.EnableHeadersVisualStyles = false;
        grid.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(31, 55, 79);
        grid.ColumnHeadersDefaultCellStyle.ForeColor = Color.White;
        grid.ColumnHeadersDefaultCellStyle.Font = KalinYazi();
        grid.DefaultCellStyle.Font = NormalYazi();
        grid.DefaultCellStyle.SelectionBackColor = Color.FromArgb(52, 152, 219);
        grid.DefaultCellStyle.SelectionForeColor = Color.White;
        grid.RowHeadersWidth = 28;
        grid.RowTemplate.Height = 26;
        grid.SelectionMode = DataGridViewSelectionMode.CellSelect;
        grid.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
        grid.Name = ad;
    }

    /// <summary>
    /// Sorting is turned off so row order always matches model order. The read-back loops, and the
    /// pairing list in particular, depend on that order.
    /// </summary>
    private static void SutunKur(DataGridViewColumn sutun, string ad, string baslik, float agirlik, bool saltOkunur = false)
    {
        sutun.Name = ad;
        sutun.HeaderText = baslik;
        sutun.FillWeight = agirlik;
        sutun.SortMode = DataGridViewColumnSortMode.NotSortable;
        if (saltOkunur)
        {
            sutun.ReadOnly = true;
            // Read-only columns get a tinted background.
            sutun.DefaultCellStyle.BackColor = Color.FromArgb(236, 240, 244);
        }
    }

    private static void ListeKur(ComboBox kutu, string ad, int x, int y, int genislik)
    {
        Yerlestir(kutu, ad, x, y, genislik, 27);
        // DropDownList allows only the listed items, so SelectedIndex always maps onto the
        // parallel arrays.
        kutu.DropDownStyle = ComboBoxStyle.DropDownList;
    }

    /// <summary>
    /// Creates every control, lays it out at fixed pixel positions and wires the events.
    /// BeginInit/EndInit and SuspendLayout/ResumeLayout bracket the setup so the grids and number
    /// boxes finish initialisation only once all properties are set.
    /// </summary>
    private void Kur()
    {
        gbDatum = new GroupBox();
        btnDxfYukle = new Button();
        lblDilim = new Label();
        cboDilim = new ComboBox();
        lblProjeDilimi = new Label();
        gbParsel = new GroupBox();
        gMuhur = new DataGridView();
        colMuhurAd = new DataGridViewTextBoxColumn();
        colMuhurY = new DataGridViewTextBoxColumn();
        colMuhurX = new DataGridViewTextBoxColumn();
        lblParselAlani = new Label();
        gbYapi = new GroupBox();
        gYapi = new DataGridView();
        colYapiAd = new DataGridViewTextBoxColumn();
        colYapiY = new DataGridViewTextBoxColumn();
        colYapiX = new DataGridViewTextBoxColumn();
        lblYapiOrani = new Label();
        btnOnerOrtulu = new Button();
        gbSondaj = new GroupBox();
        gSondaj = new DataGridView();
        gSondAd = new DataGridViewTextBoxColumn();
        gSondY = new DataGridViewTextBoxColumn();
        gSondX = new DataGridViewTextBoxColumn();
        gSondKaynak = new DataGridViewTextBoxColumn();
        gSondZ = new DataGridViewTextBoxColumn();
        gSondFark = new DataGridViewTextBoxColumn();
        lblSondajNotu = new Label();
        gbZemin = new GroupBox();
        btnTopoAktar = new Button();
        btnOzeliTemizle = new Button();
        gZeminOzeti = new Label();
        lblTopoNoktalari = new Label();
        gTopo = new DataGridView();
        gTopoAd = new DataGridViewTextBoxColumn();
        gTopoY = new DataGridViewTextBoxColumn();
        gTopoX = new DataGridViewTextBoxColumn();
        gTopoZ = new DataGridViewTextBoxColumn();
        lblKotEsigi = new Label();
        nudKotEsigi = new NumericUpDown();
        lblKotEsigiNotu = new Label();
        gbKesit = new GroupBox();
        lstKesit = new ListBox();
        btnHatEkle = new Button();
        btnHatSil = new Button();
        lblAd = new Label();
        txtAd = new TextBox();
        lblSondajlar = new Label();
        txtSondajlar = new TextBox();
        chkYapiyiGoster = new CheckBox();
        lblYatayOlcek = new Label();
        cboYatayOlcek = new ComboBox();
        lblDuseyOlcek = new Label();
        cboDuseyOlcek = new ComboBox();
        lblUzatma = new Label();
        nudUzatmaBas = new NumericUpDown();
        nudUzatmaSon = new NumericUpDown();
        lblBicim = new Label();
        cboBicim = new ComboBox();
        lblDalga = new Label();
        nudDalga = new NumericUpDown();
        lblKesitNotu = new Label();
        gbEslesme = new GroupBox();
        lblCift = new Label();
        lstHatPairs = new ComboBox();
        gEslesme = new DataGridView();
        gESolTabaka = new DataGridViewTextBoxColumn();
        gESagTabaka = new DataGridViewComboBoxColumn();
        lblKama = new Label();
        nudKesitCiftKama = new NumericUpDown();
        btnCiftSifirla = new Button();
        lblKesitCiftDurum = new Label();
        gbDisaAktar = new GroupBox();
        lblPaftalar = new Label();
        btnDxf = new Button();
        btnPng = new Button();
        btnSvg = new Button();
        lblProje = new Label();
        btnKoordinatliDxf = new Button();
        btnKonumlar = new Button();
        btnAgs4 = new Button();
        btnPanoyaKopyala = new Button();
        lblDisaAktarNotu = new Label();
        pnlKaydirma = new Panel();
        odPaftaCiktisi = new SaveFileDialog();
        odTopoDosyasi = new OpenFileDialog();
        ((System.ComponentModel.ISupportInitialize)gMuhur).BeginInit();
        ((System.ComponentModel.ISupportInitialize)gYapi).BeginInit();
        ((System.ComponentModel.ISupportInitialize)gSondaj).BeginInit();
        ((System.ComponentModel.ISupportInitialize)gTopo).BeginInit();
        ((System.ComponentModel.ISupportInitialize)gEslesme).BeginInit();
        ((System.ComponentModel.ISupportInitialize)nudKesitCiftKama).BeginInit();
        ((System.ComponentModel.ISupportInitialize)nudKotEsigi).BeginInit();
        ((System.ComponentModel.ISupportInitialize)nudUzatmaBas).BeginInit();
        ((System.ComponentModel.ISupportInitialize)nudUzatmaSon).BeginInit();
        ((System.ComponentModel.ISupportInitialize)nudDalga).BeginInit();
        SuspendLayout();

        // The groups stack down to about 2090 px (1862 + 228), well beyond the 700 px control
        // height, so the docked panel scrolls.
        pnlKaydirma.Dock = DockStyle.Fill;
        pnlKaydirma.AutoScroll = true;
        pnlKaydirma.Padding = new Padding(8);
        pnlKaydirma.Name = "pnlKaydirma";
        // Generic filters. The topography filter is replaced at each import.
        odPaftaCiktisi.Filter = "Tüm dosyalar (*.*)|*.*";
        odPaftaCiktisi.OverwritePrompt = true;
        odTopoDosyasi.Filter = "Tüm dosyalar (*.*)|*.*";

        // koordinat sistemi
        GrubuKur(gbDatum, "gbDatum", "Koordinat sistemi", 10, 96);
        DugmeKur(btnDxfYukle, "btnDxfYukle", "DXF'ten vaziyet oku…", 372, 26, 176, dxfYukle_Click);
        btnDxfYukle.Font = NormalYazi(8.5f);
        EtiketKur(lblDilim, "lblDilim", "TM-3 dilim orta boylamı:", 16, 30, 190);
        ListeKur(cboDilim, "cboDilim", 210, 28, 150);
        // Items after "Otomatik" are read through Tm3.Dilimler by index, shifted by one, so their
        // order and count must follow that array.
        cboDilim.Items.AddRange(new object[] { "Otomatik", "27°", "30°", "33°", "36°", "39°", "42°", "45°" });
        cboDilim.SelectedIndexChanged += cboDilim_SelectedIndexChanged;
        NotKur(lblProjeDilimi, "lblProjeDilimi", "", 16, 60, 530, 22);

        // parsel
        GrubuKur(gbParsel, "gbParsel", "Parsel köşe koordinatları", 116, 214);
        GridKur(gMuhur, "gMuhur", 26, 150, true);
        SutunKur(colMuhurAd, "MuhurAd", "Nokta", 50f);
        SutunKur(colMuhurY, "MuhurY", "Y", 100f);
        SutunKur(colMuhurX, "MuhurX", "X", 100f);
        gMuhur.Columns.AddRange(new DataGridViewColumn[] { colMuhurAd, colMuhurY, colMuhurX });
        gMuhur.CellEndEdit += gMuhur_CellEndEdit;
        gMuhur.RowsRemoved += gMuhur_RowsRemoved;
        NotKur(lblParselAlani, "lblParselAlani", "", 16, 182, 528, 22);

        // yapı
        GrubuKur(gbYapi, "gbYapi", "Yapı taban köşe koordinatları", 340, 250);
        GridKur(gYapi, "gYapi", 26, 150, true);
        SutunKur(colYapiAd, "YapiAd", "Nokta", 50f);
        SutunKur(colYapiY, "YapiY", "Y", 100f);
        SutunKur(colYapiX, "YapiX", "X", 100f);
        gYapi.Columns.AddRange(new DataGridViewColumn[] { colYapiAd, colYapiY, colYapiX });
        gYapi.CellEndEdit += gYapi_CellEndEdit;
        gYapi.RowsRemoved += gYapi_RowsRemoved;
        NotKur(lblYapiOrani, "lblYapiOrani", "", 16, 182, 528, 22);
        DugmeKur(btnOnerOrtulu, "btnOnerOrtulu", "Künyedeki kenarları güncelle", 16, 208, 300, onerOrtulu_Click);

        // sondajlar
        GrubuKur(gbSondaj, "gbSondaj", "Sondaj koordinatları", 600, 244);
        GridKur(gSondaj, "gSondaj", 26, 166, false);
        // Borehole grid column names "Y" and "X" are the ones passed to SayiHucreleriniRenklendir
        // in the constructor.
        SutunKur(gSondAd, "Ad", "Sondaj", 55f, true);
        SutunKur(gSondY, "Y", "Y", 95f);
        SutunKur(gSondX, "X", "X", 95f);
        SutunKur(gSondKaynak, "Kaynak", "Kaynak", 60f, true);
        SutunKur(gSondZ, "ZeminKotu", "Zemin kotu", 55f, true);
        SutunKur(gSondFark, "KotFarki", "Fark", 45f, true);
        gSondaj.Columns.AddRange(new DataGridViewColumn[] { gSondAd, gSondY, gSondX, gSondKaynak, gSondZ, gSondFark });
        gSondaj.CellEndEdit += gSondaj_CellEndEdit;
        NotKur(lblSondajNotu, "lblSondajNotu", "Sondajların Y ve X koordinatları buradan düzenlenebilir.", 16, 198, 528, 36);

        // zemin verisi
        GrubuKur(gbZemin, "gbZemin", "Zemin verisi", 854, 330);
        DugmeKur(btnTopoAktar, "btnTopoAktar", "DXF/KMZ/KML'den aktar…", 16, 28, 230, topoDosyaAktar_Click);
        DugmeKur(btnOzeliTemizle, "btnOzeliTemizle", "Verileri temizle", 254, 28, 160, verileriTemizle_Click);
        NotKur(gZeminOzeti, "gZeminOzeti", "", 16, 64, 528, 40);
        EtiketKur(lblTopoNoktalari, "lblTopoNoktalari", "Elle girilen kot noktaları:", 16, 108, 528);
        GridKur(gTopo, "gTopo", 132, 130, true);
        SutunKur(gTopoAd, "TopoAd", "Nokta", 50f);
        SutunKur(gTopoY, "TopoY", "Y", 100f);
        SutunKur(gTopoX, "TopoX", "X", 100f);
        SutunKur(gTopoZ, "TopoZ", "Z", 70f);
        gTopo.Columns.AddRange(new DataGridViewColumn[] { gTopoAd, gTopoY, gTopoX, gTopoZ });
        gTopo.CellEndEdit += gTopo_CellEndEdit;
        gTopo.RowsRemoved += gTopo_RowsRemoved;
        EtiketKur(lblKotEsigi, "lblKotEsigi", "Kot farkı uyarı eşiği (m):", 16, 274, 300);
        Yerlestir(nudKotEsigi, "nudKotEsigi", 320, 272, 80, 27);
        nudKotEsigi.DecimalPlaces = 2;
        // This 0.10–5.00 range is the one TopoYansit clamps the stored threshold into.
        nudKotEsigi.Minimum = 0.10m;
        nudKotEsigi.Maximum = 5.00m;
        nudKotEsigi.Increment = 0.10m;
        nudKotEsigi.Value = 0.50m;
        nudKotEsigi.ValueChanged += nudKotEsigi_ValueChanged;
        NotKur(lblKotEsigiNotu, "lblKotEsigiNotu", "Ağız kotu ile zemin kotu arasındaki fark bu eşiği aşarsa kırmızı gösterilir.", 16, 300, 528, 22);

        // kesit hatları
        GrubuKur(gbKesit, "gbKesit", "Kesit hatları", 1194, 318);
        Yerlestir(lstKesit, "lstKesit", 16, 28, 150, 130);
        lstKesit.IntegralHeight = false;
        lstKesit.SelectedIndexChanged += lstKesit_SelectedIndexChanged;
        DugmeKur(btnHatEkle, "btnHatEkle", "Ekle", 16, 166, 72, hatEkle_Click);
        DugmeKur(btnHatSil, "btnHatSil", "Sil", 94, 166, 72, hatSil_Click);
        EtiketKur(lblAd, "lblAd", "Hat adı:", 180, 28, 110);
        Yerlestir(txtAd, "txtAd", 294, 26, 250, 27);
        txtAd.Leave += hatAdi_Leave;
        EtiketKur(lblSondajlar, "lblSondajlar", "Sondajlar:", 180, 62, 110);
        Yerlestir(txtSondajlar, "txtSondajlar", 294, 60, 250, 27);
        txtSondajlar.Leave += hatSondajlari_Leave;
        Yerlestir(chkYapiyiGoster, "chkYapiyiGoster", 180, 94, 364, 24);
        chkYapiyiGoster.Text = "Yapıyı kesitte göster";
        chkYapiyiGoster.CheckedChanged += hatYapiKapat_CheckedChanged;
        EtiketKur(lblYatayOlcek, "lblYatayOlcek", "Yatay ölçek:", 180, 126, 110);
        ListeKur(cboYatayOlcek, "cboYatayOlcek", 294, 124, 100);
        // Seven items parallel to _olcekler, where index 0 "Otomatik" maps to 0.
        cboYatayOlcek.Items.AddRange(new object[] { "Otomatik", "1:100", "1:200", "1:250", "1:500", "1:1000", "1:2000" });
        cboYatayOlcek.SelectedIndexChanged += kesitOlcegi_SelectedIndexChanged;
        EtiketKur(lblDuseyOlcek, "lblDuseyOlcek", "Düşey ölçek:", 180, 160, 110);
        ListeKur(cboDuseyOlcek, "cboDuseyOlcek", 294, 158, 100);
        // Six items parallel to _orcKler.
        cboDuseyOlcek.Items.AddRange(new object[] { "Otomatik", "1:50", "1:100", "1:200", "1:250", "1:500" });
        cboDuseyOlcek.SelectedIndexChanged += kesitOlcegi_SelectedIndexChanged;
        EtiketKur(lblUzatma, "lblUzatma", "Uzatma baş / son (m):", 180, 194, 150);
        Yerlestir(nudUzatmaBas, "nudUzatmaBas", 334, 192, 70, 27);
        // Minimum stays at the default 0, so extensions range from 0 to 500 m.
        nudUzatmaBas.Maximum = 500m;
        nudUzatmaBas.ValueChanged += KesitAralikDegisti;
        Yerlestir(nudUzatmaSon, "nudUzatmaSon", 412, 192, 70, 27);
        nudUzatmaSon.Maximum = 500m;
        nudUzatmaSon.ValueChanged += KesitAralikDegisti;
        EtiketKur(lblBicim, "lblBicim", "Biçim:", 180, 228, 110);
        ListeKur(cboBicim, "cboBicim", 294, 226, 140);
        // The item order must follow KesitBicimi, because the selected index is cast to it.
        cboBicim.Items.AddRange(new object[] { "Düz", "Kama", "Dalgalı" });
        cboBicim.SelectedIndexChanged += cboBicim_SelectedIndexChanged;
        EtiketKur(lblDalga, "lblDalga", "Dalga %:", 440, 228, 54);
        Yerlestir(nudDalga, "nudDalga", 496, 226, 48, 27);
        // Percent, 0–100 in steps of 10. nudDalga_ValueChanged stores it divided by 100.
        nudDalga.Maximum = 100m;
        nudDalga.Increment = 10m;
        nudDalga.Value = 50m;
        nudDalga.ValueChanged += nudDalga_ValueChanged;
        NotKur(lblKesitNotu, "lblKesitNotu", "Sondaj adlarını virgül ya da ok ile ayırarak hat boyunca sırayla yazın.", 16, 268, 528, 40);

        // tabaka eşleştirme
        GrubuKur(gbEslesme, "gbEslesme", "Tabaka eşleştirme", 1522, 330);
        EtiketKur(lblCift, "lblCift", "Sondaj çifti:", 16, 30, 110);
        ListeKur(lstHatPairs, "lstHatPairs", 130, 28, 250);
        lstHatPairs.SelectedIndexChanged += lstHatPairs_SelectedIndexChanged;
        GridKur(gEslesme, "gEslesme", 62, 180, false);
        SutunKur(gESolTabaka, "SolTabaka", "Sol sondaj tabakası", 100f, true);
        SutunKur(gESagTabaka, "SagTabaka", "Sağ sondaj tabakası", 100f);
        gESagTabaka.FlatStyle = FlatStyle.Flat;
        // Shows the right-layer cells as combo boxes at all times, not only while editing.
        gESagTabaka.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
        gEslesme.Columns.AddRange(new DataGridViewColumn[] { gESolTabaka, gESagTabaka });
        gEslesme.CellValueChanged += gEslesme_CellValueChanged;
        // Makes combo choices commit at once, so CellValueChanged runs per choice.
        gEslesme.CurrentCellDirtyStateChanged += gEslesme_CurrentCellDirtyStateChanged;
        EtiketKur(lblKama, "lblKama", "Kama oranı (%):", 16, 252, 180);
        Yerlestir(nudKesitCiftKama, "nudKesitCiftKama", 200, 250, 70, 27);
        // Wedge ratio limited to 10–90 %, stored as 0.10–0.90.
        nudKesitCiftKama.Minimum = 10m;
        nudKesitCiftKama.Maximum = 90m;
        nudKesitCiftKama.Increment = 5m;
        nudKesitCiftKama.Value = 50m;
        nudKesitCiftKama.ValueChanged += nudKesitCiftKama_ValueChanged;
        // The "Oto eşleştirme" button is wired to cifDuzelt_Click, which removes the selected
        // pair's setting.
        DugmeKur(btnCiftSifirla, "btnCiftSifirla", "Oto eşleştirme", 290, 248, 150, cifDuzelt_Click);
        NotKur(lblKesitCiftDurum, "lblKesitCiftDurum", "", 16, 284, 528, 40);

        // dışa aktarma
        GrubuKur(gbDisaAktar, "gbDisaAktar", "Dışa aktarma", 1862, 228);
        EtiketKur(lblPaftalar, "lblPaftalar", "Paftalar:", 16, 26, 528);
        DugmeKur(btnDxf, "btnDxf", "DXF", 16, 50, 170, dxfYaz_Click);
        DugmeKur(btnPng, "btnPng", "PNG", 195, 50, 170, pngYaz_Click);
        DugmeKur(btnSvg, "btnSvg", "SVG", 374, 50, 170, svgYaz_Click);
        EtiketKur(lblProje, "lblProje", "Proje verisi:", 16, 86, 528);
        DugmeKur(btnKoordinatliDxf, "btnKoordinatliDxf", "Koordinatlı DXF", 16, 110, 170, koordinatliDxfYaz_Click);
        DugmeKur(btnKonumlar, "btnKonumlar", "Sondaj konumları", 195, 110, 170, konumlariYaz_Click);
        DugmeKur(btnAgs4, "btnAgs4", "AGS4", 374, 110, 170, ags4Yaz_Click);
        // Copies the sheet chosen through GorunenPafta to the clipboard.
        DugmeKur(btnPanoyaKopyala, "btnPanoyaKopyala", "Görünen paftayı panoya kopyala", 16, 146, 349, panoyaKopyala_Click);
        NotKur(lblDisaAktarNotu, "lblDisaAktarNotu", "", 16, 180, 528, 42);

        gbDatum.Controls.Add(btnDxfYukle);
        gbDatum.Controls.Add(lblDilim);
        gbDatum.Controls.Add(cboDilim);
        gbDatum.Controls.Add(lblProjeDilimi);
        gbParsel.Controls.Add(gMuhur);
        gbParsel.Controls.Add(lblParselAlani);
        gbYapi.Controls.Add(gYapi);
        gbYapi.Controls.Add(lblYapiOrani);
        gbYapi.Controls.Add(btnOnerOrtulu);
        gbSondaj.Controls.Add(gSondaj);
        gbSondaj.Controls.Add(lblSondajNotu);
        gbZemin.Controls.Add(btnTopoAktar);
        gbZemin.Controls.Add(btnOzeliTemizle);
        gbZemin.Controls.Add(gZeminOzeti);
        gbZemin.Controls.Add(lblTopoNoktalari);
        gbZemin.Controls.Add(gTopo);
        gbZemin.Controls.Add(lblKotEsigi);
        gbZemin.Controls.Add(nudKotEsigi);
        gbZemin.Controls.Add(lblKotEsigiNotu);
        gbKesit.Controls.Add(lstKesit);
        gbKesit.Controls.Add(btnHatEkle);
        gbKesit.Controls.Add(btnHatSil);
        gbKesit.Controls.Add(lblAd);
        gbKesit.Controls.Add(txtAd);
        gbKesit.Controls.Add(lblSondajlar);
        gbKesit.Controls.Add(txtSondajlar);
        gbKesit.Controls.Add(chkYapiyiGoster);
        gbKesit.Controls.Add(lblYatayOlcek);
        gbKesit.Controls.Add(cboYatayOlcek);
        gbKesit.Controls.Add(lblDuseyOlcek);
        gbKesit.Controls.Add(cboDuseyOlcek);
        gbKesit.Controls.Add(lblUzatma);
        gbKesit.Controls.Add(nudUzatmaBas);
        gbKesit.Controls.Add(nudUzatmaSon);
        gbKesit.Controls.Add(lblBicim);
        gbKesit.Controls.Add(cboBicim);
        gbKesit.Controls.Add(lblDalga);
        gbKesit.Controls.Add(nudDalga);
        gbKesit.Controls.Add(lblKesitNotu);
        gbEslesme.Controls.Add(lblCift);
        gbEslesme.Controls.Add(lstHatPairs);
        gbEslesme.Controls.Add(gEslesme);
        gbEslesme.Controls.Add(lblKama);
        gbEslesme.Controls.Add(nudKesitCiftKama);
        gbEslesme.Controls.Add(btnCiftSifirla);
        gbEslesme.Controls.Add(lblKesitCiftDurum);
        gbDisaAktar.Controls.Add(lblPaftalar);
        gbDisaAktar.Controls.Add(btnDxf);
        gbDisaAktar.Controls.Add(btnPng);
        gbDisaAktar.Controls.Add(btnSvg);
        gbDisaAktar.Controls.Add(lblProje);
        gbDisaAktar.Controls.Add(btnKoordinatliDxf);
        gbDisaAktar.Controls.Add(btnKonumlar);
        gbDisaAktar.Controls.Add(btnAgs4);
        gbDisaAktar.Controls.Add(btnPanoyaKopyala);
        gbDisaAktar.Controls.Add(lblDisaAktarNotu);
        pnlKaydirma.Controls.Add(gbDatum);
        pnlKaydirma.Controls.Add(gbParsel);
        pnlKaydirma.Controls.Add(gbYapi);
        pnlKaydirma.Controls.Add(gbSondaj);
        pnlKaydirma.Controls.Add(gbZemin);
        pnlKaydirma.Controls.Add(gbKesit);
        pnlKaydirma.Controls.Add(gbEslesme);
        pnlKaydirma.Controls.Add(gbDisaAktar);
        // Only the scroll panel is added to the control itself; all groups live inside it.
        Controls.Add(pnlKaydirma);
        AutoScaleDimensions = new SizeF(7f, 15f);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.FromArgb(238, 243, 247);
        Name = "VaziyetSekmesi";
        // Base size 600 × 700, which the panel fills and scrolls within.
        Size = new Size(600, 700);
        ((System.ComponentModel.ISupportInitialize)gMuhur).EndInit();
        ((System.ComponentModel.ISupportInitialize)gYapi).EndInit();
        ((System.ComponentModel.ISupportInitialize)gSondaj).EndInit();
        ((System.ComponentModel.ISupportInitialize)gTopo).EndInit();
        ((System.ComponentModel.ISupportInitialize)gEslesme).EndInit();
        ((System.ComponentModel.ISupportInitialize)nudKesitCiftKama).EndInit();
        ((System.ComponentModel.ISupportInitialize)nudKotEsigi).EndInit();
        ((System.ComponentModel.ISupportInitialize)nudUzatmaBas).EndInit();
        ((System.ComponentModel.ISupportInitialize)nudUzatmaSon).EndInit();
        ((System.ComponentModel.ISupportInitialize)nudDalga).EndInit();
        // Resumes layout without forcing an immediate pass; layout runs when the control is next
        // shown or resized.
        ResumeLayout(false);
    }
}
