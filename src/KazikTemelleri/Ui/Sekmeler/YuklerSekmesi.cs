/*
 * Gathers the structure's service and seismic loads for a pile group and turns them into a
 * per-pile load envelope. Loads are either typed into a four-row grid or imported from a load
 * file, with an optional DXF plan. Bagla attaches the shared KazikPlanDurumu, and Tazele copies
 * its loads into the controls. Uygula writes them back, or recognizes the file as combination,
 * case or column-load tables and fills the project model. Dagit reads the grid into the model,
 * runs YukKombinasyonlari.Zarf over the piles and fills the pile table and notes. The drawing and
 * layer mapping persist between calls, and YuklerDegisti tells listeners that loads changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using QuadeLin.Ortak;
using KazikTemelleri.Domain;
using KazikTemelleri.Hesap;
using KazikTemelleri.Kopru;
using KazikTemelleri.Plan;
using KazikTemelleri.Proje;
using CizimBirimi = ZeminIyilestirme.Plan.CizimBirimi;
using CizimBirimiUzantilari = ZeminIyilestirme.Plan.CizimBirimiUzantilari;

namespace KazikTemelleri.Ui.Sekmeler;

/// <summary>
/// Seçilen sahadaki kolonlardan gelen toplam servis yükleri ve deprem parametreleri.
/// Hesap bu şekilde çeşitli kombinasyonlara artırılır.
/// </summary>
public sealed class YuklerSekmesi : UserControl
{
    /// <summary>
    /// Shared plan state supplied by Bagla. It is null until then, and nearly every method returns
    /// early while it is null.
    /// </summary>
    private KazikPlanDurumu? _durum;
    /// <summary>
    /// Last drawing read, set by PlanDosyasiSec or lazily by Uygula. Uygula reuses a non-null value
    /// rather than rereading the path in the plan text box, so only the picker replaces it.
    /// </summary>
    private CizimOkumaSonucu? _cizim;
    /// <summary>
    /// Layer-to-role mapping taken from the mapping dialog or from GpPlanBicimi. While it is null,
    /// Uygula resolves the plan by guessing the layers through KatmanBul.
    /// </summary>
    private Dictionary<string, PlanKatmanRolu>? _katmanEslemesi;
    private KolonYukuSonucu? _kolonYukleri;
    /// <summary>
    /// Envelope from the last Dagit run, or null when that run did not compute one or the input
    /// route was switched. It is exposed through SonZarf.
    /// </summary>
    private ZarfSonucu? _zarf;
    /// <summary>
    /// Group stiffness result from the last Dagit run that had stiffness enabled and soil defined.
    /// Dagit puts its notes ahead of the envelope notes.
    /// </summary>
    private GrupRijitligiSonucu? _grupRijitligi;
    /// <summary>
    /// Raised by Dagit on every run that reaches the piles, and by Uygula after a successful
    /// combination or column-load import.
    /// </summary>
    public event Action? YuklerDegisti;
    /// <summary>
    /// Labels of the manual grid rows. SatiraYaz, SatirdanOku and Tazele address rows by index, so
    /// index 0 to 3 must stay G, Q, Ex, Ey in this order.
    /// </summary>
    private static readonly string[] YukAdlari = ["G", "Q", "Ex", "Ey"];

    private SplitContainer _bolme = null!;
    private FlowLayoutPanel _solPanel = null!;
    private Label _baslikEtiketi = null!;
    private RadioButton _elleGiris = null!;
    private RadioButton _dosyadanGiris = null!;
    private FlowLayoutPanel _elleGirisPaneli = null!;
    private Label _elleGirisAciklamasi = null!;
    private DataGridView _yukTablosu = null!;
    private FlowLayoutPanel _dosyaPaneli = null!;
    private Label _dosyaAciklamasi = null!;
    private FlowLayoutPanel _yukDosyasiSatiri = null!;
    private Label _yukDosyasiEtiketi = null!;
    private TextBox _yukDosyasiKutusu = null!;
    private Button _yukDosyasiSecButonu = null!;
    private Panel _ayirici1 = null!;
    private Label _planAciklamasi = null!;
    private FlowLayoutPanel _planDosyasiSatiri = null!;
    private Label _planDosyasiEtiketi = null!;
    private TextBox _planDosyasiKutusu = null!;
    private Button _planDosyasiSecButonu = null!;
    private Button _katmanEslemeButonu = null!;
    private FlowLayoutPanel _birimSatiri = null!;
    private Label _birimEtiketi = null!;
    private ComboBox _birimKutusu = null!;
    private Panel _ayirici2 = null!;
    private Button _uygulaButonu = null!;
    private Label _durumEtiketi = null!;
    private Label _kaynakEtiketi = null!;
    private Panel _ayirici3 = null!;
    private CheckBox _gelismisKutusu = null!;
    private FlowLayoutPanel _gelismisPaneli = null!;
    private FlowLayoutPanel _sdsSatiri = null!;
    private Label _sdsEtiketi = null!;
    private NumericUpDown _sdsKutusu = null!;
    private Label _kolAciklamasi = null!;
    private Label _kolEtiketi = null!;
    private CheckBox _grupRijitligiKutusu = null!;
    private Label _rijitlikAciklamasi = null!;
    private Label _rijitlikEtiketi = null!;
    private FlowLayoutPanel _katmanSatiri = null!;
    private Label _katmanEtiketi = null!;
    private ComboBox _katmanKutusu = null!;
    private Button _kopyalaButonu = null!;
    private Panel _sagPanel = null!;
    private DataGridView _kazikTablosu = null!;
    private TextBox _notKutusu = null!;
    private Label _ozetEtiketi = null!;

    public YuklerSekmesi()
    {
        // Must run before the loops below, because they add columns and rows to grids that
        // BilesenleriKur creates.
        BilesenleriKur();
        // Seven grid columns: a read-only label column named Sabitler.aeZ, then six value columns.
        // Their Name values are the keys SatiraYaz and HucreDegeri use to address cells.
        foreach (var (ad, baslik) in new[] { (Sabitler.aeZ, Sabitler.aez), (Sabitler.Vd, "D"), (Sabitler.aBv, "Mx"), (Sabitler.aBw, "My"), (Sabitler.aFB, "Hx"), (Sabitler.aFC, "Hy"), (Sabitler.aBx, "T") })
        {
            var k = ad;
            var l = baslik;
            _yukTablosu.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = k,
                HeaderText = l,
                SortMode = DataGridViewColumnSortMode.NotSortable,
                ReadOnly = k == Sabitler.aeZ,
            });
        }
        // One row per entry of YukAdlari, with the label in the read-only column and Sabitler.Bq
        // in each of the six value cells until Tazele overwrites them.
        foreach (var ad in YukAdlari)
        {
            _yukTablosu.Rows.Add(ad, Sabitler.Bq, Sabitler.Bq, Sabitler.Bq, Sabitler.Bq, Sabitler.Bq, Sabitler.Bq);
        }
        // Ten columns for the pile table. RadyeZarfiniGoster and Dagit add rows with exactly ten
        // values in this column order, so adding or moving a column here means changing both.
        foreach (var (ad, baslik) in new[]
                 {
                     (Sabitler.uW, Sabitler.Gt),
                     (Sabitler.uw, Sabitler.uX),
                     (Sabitler.ux, Sabitler.ns),
                     (Sabitler.aFd, Sabitler.hr),
                     (Sabitler.aFE, Sabitler.Vf),
                     (Sabitler.aba, Sabitler.aFe),
                     (Sabitler.abb, Sabitler.Vf),
                     (Sabitler.uy, Sabitler.aFF),
                     (Sabitler.aFf, Sabitler.aFG),
                     (Sabitler.aFg, Sabitler.aFH),
                 })
        {
            _kazikTablosu.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = ad,
                HeaderText = baslik,
                SortMode = DataGridViewColumnSortMode.NotSortable
            });
        }
        // Each description label is reassigned from its own text through OrtakDil.K before
        // Tema.AciklamaOlcer sizes the five labels, so sizing sees the final text.
        _elleGirisAciklamasi.Text = OrtakDil.K(_elleGirisAciklamasi.Text);
        _dosyaAciklamasi.Text = OrtakDil.K(_dosyaAciklamasi.Text);
        _planAciklamasi.Text = OrtakDil.K(_planAciklamasi.Text);
        _kolAciklamasi.Text = OrtakDil.K(_kolAciklamasi.Text);
        _rijitlikAciklamasi.Text = OrtakDil.K(_rijitlikAciklamasi.Text);
        Tema.AciklamaOlcer(_elleGirisAciklamasi, _dosyaAciklamasi, _planAciklamasi, _kolAciklamasi, _rijitlikAciklamasi);
        // Applies the default manual route to panel visibility and button text; _durum is still
        // null here, so the model is not touched.
        GirisYoluGuncelle();
    }
    /// <summary>
    /// The split distance is set on Load, when the control has been sized. An exception from
    /// SplitterDistance (it rejects values the current size cannot hold) is swallowed, leaving the
    /// default split.
    /// </summary>
    private void SekmeYuklendi(object? sender, EventArgs i)
    {
        try { _bolme.SplitterDistance = 380; } catch { }
    }
    /// <summary>
    /// CheckedChanged fires on both the radio that gains and the one that loses the check. Reacting
    /// only when Checked is true runs GirisYoluGuncelle once per switch.
    /// </summary>
    private void ElleGirisDegisti(object? sender, EventArgs i)
    {
        if (_elleGiris.Checked)
        {
            GirisYoluGuncelle();
        }
    }
    private void DosyadanGirisDegisti(object? sender, EventArgs i)
    {
        if (_dosyadanGiris.Checked)
        {
            GirisYoluGuncelle();
        }
    }
    private void YukDosyasiSecTiklandi(object? sender, EventArgs i)
    {
        YukDosyasiSec();
    }
    private void PlanDosyasiSecTiklandi(object? sender, EventArgs i)
    {
        PlanDosyasiSec();
    }
    /// <summary>
    /// With no drawing loaded there is nothing to map, so the button offers to save a mapping
    /// template through DxfKatmanEslemePenceresi.SablonKaydet instead.
    /// </summary>
    private void KatmanEslemeTiklandi(object? sender, EventArgs i)
    {
        if (_cizim == null)
        {
            if (MessageBox.Show(this, Sabitler.aFh, Sabitler.aFI, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                DxfKatmanEslemePenceresi.SablonKaydet(this);
            }
            return;
        }
        KatmanEslemesiAc();
    }
    /// <summary>
    /// Opens the mapping dialog with the unit currently chosen in the combo and the previous
    /// mapping, if any, as starting points.
    /// </summary>
    private void KatmanEslemesiAc()
    {
        if (_cizim == null)
        {
            return;
        }
        CizimBirimi b = SeciliBirim(_cizim);
        using var y = new DxfKatmanEslemePenceresi(_cizim, b, _katmanEslemesi);
        if (y.ShowDialog(this) == DialogResult.OK)
        {
            // On OK the dialog's mapping is rebuilt into a new case-insensitive dictionary, so
            // layer names differing only in case resolve to the same role in Uygula.
            _katmanEslemesi = new(y.Esleme.ToDictionary(p => p.Key, p => p.Value), StringComparer.OrdinalIgnoreCase);
            // The unit picked in the dialog is written back to the unit combo only when it is
            // among the combo's items. The combo stays empty until PlanDosyasiSec fills it.
            if (_birimKutusu.Items.Contains(CizimBirimiUzantilari.Ad(y.Birim)))
            {
                _birimKutusu.SelectedItem = CizimBirimiUzantilari.Ad(y.Birim);
            }
            _kaynakEtiketi.Text = OrtakDil.Metin("Çizim, katman eşlemesiyle çözüldü.") + y.Sonuc?.Plan.Notlar.FirstOrDefault();
        }
        else
        {
            // Cancelling drops any earlier mapping, so the next Uygula falls back to layer
            // guessing with KatmanBul.
            _katmanEslemesi = null;
            _kaynakEtiketi.Text = OrtakDil.Metin("Eşleme bu çizimde geçerli sayılmadı; tanıma geri dönüldü.");
        }
    }
    /// <summary>
    /// Starts from the drawing's guessed unit and replaces it with any unit whose display name
    /// equals the combo's selected text. When nothing matches, the guess is returned unchanged.
    /// </summary>
    private CizimBirimi SeciliBirim(CizimOkumaSonucu i)
    {
        var j = i.TahminEdilenBirim;
        foreach (CizimBirimi l in Enum.GetValues(typeof(CizimBirimi)))
        {
            if (CizimBirimiUzantilari.Ad(l) == (_birimKutusu.SelectedItem?.ToString() ?? ""))
            {
                j = l;
            }
        }
        return j;
    }
    private void UygulaTiklandi(object? sender, EventArgs i)
    {
        Uygula();
    }
    private void GelismisDegisti(object? sender, EventArgs i)
    {
        _gelismisPaneli.Visible = _gelismisKutusu.Checked;
    }
    private void KopyalaTiklandi(object? sender, EventArgs i)
    {
        TabloyuKopyala();
    }
    /// <summary>
    /// Selects the whole number when the box gains focus, so typing replaces the value instead of
    /// inserting into it.
    /// </summary>
    private void SdsKutusuGirildi(object? sender, EventArgs i)
    {
        if (sender is NumericUpDown numericUpDown)
        {
            numericUpDown.Select(0, numericUpDown.Text.Length);
        }
    }
    private void SdsKutusuTiklandi(object? sender, EventArgs i)
    {
        if (sender is NumericUpDown numericUpDown && numericUpDown.Text.Length > 0)
        {
            numericUpDown.Select(0, numericUpDown.Text.Length);
        }
    }
    /// <summary>
    /// Syncs panels, the apply button text and the model's load route with the radio buttons.
    /// </summary>
    private void GirisYoluGuncelle()
    {
        _elleGirisPaneli.Visible = _elleGiris.Checked;
        _dosyaPaneli.Visible = _dosyadanGiris.Checked;
        _uygulaButonu.Text = _elleGiris.Checked ? Sabitler.aFK : Sabitler.aFj;
        if (_durum == null)
        {
            return;
        }
        // The manual radio maps to the list route; anything else maps to the drawing route.
        YukGirisYolu yukYolu = _elleGiris.Checked ? YukGirisYolu.Liste : YukGirisYolu.Cizim;
        // A route change discards the load, raft and multi-solution envelopes cached on the state
        // and the local _zarf, because they were built from the other route's loads.
        // RadyeZarfiniGoster then clears the pile table in B mode, since its envelope is now null.
        if (_durum.Proje.YukYolu != yukYolu)
        {
            _durum.Proje.YukYolu = yukYolu;
            _durum.SonYukZarfi = null;
            _durum.SonRadyeZarfi = null;
            _durum.SonCokluCozum = null;
            _zarf = null;
            KaynakMetniGuncelle();
            RadyeZarfiniGoster();
            return;
        }
        // Same route as the model: only the source description is refreshed and cached results are
        // kept.
        KaynakMetniGuncelle();
    }
    private void KaynakMetniGuncelle()
    {
        if (_durum == null)
        {
            return;
        }
        // On the drawing route the label lists the combination and column load counts plus
        // AktarimKunyesi, or Sabitler.aFk when both counts are zero. On the list route the text
        // depends on IceAktarilanYokSayiliyor, and column load counts are appended only when
        // positive.
        KazikProjeModeli kazikProjeModeli = _durum.Proje;
        _kaynakEtiketi.Text = kazikProjeModeli.YukYolu != YukGirisYolu.Liste
            ? (kazikProjeModeli.KombinasyonYukleri.Count > 0 || kazikProjeModeli.KolonYukleri.Count > 0
                ? Sabitler.aFL + kazikProjeModeli.KombinasyonYukleri.Count + Sabitler.BZ + Sabitler.aFl + kazikProjeModeli.KolonYukleri.Count + Sabitler.aFM + Sabitler.aFm + kazikProjeModeli.AktarimKunyesi
                : Sabitler.aFk)
            : (!kazikProjeModeli.IceAktarilanYokSayiliyor
                ? Sabitler.aFN + (kazikProjeModeli.KolonYukleri.Count > 0 ? Sabitler.aFn + kazikProjeModeli.KolonYukleri.Count + Sabitler.aFO + Sabitler.aFo : "")
                : Sabitler.aFP + Sabitler.aV + kazikProjeModeli.KombinasyonYukleri.Count + Sabitler.aFp + Sabitler.aFQ + (kazikProjeModeli.KolonYukleri.Count > 0 ? Sabitler.vK + kazikProjeModeli.KolonYukleri.Count + Sabitler.aFq + Sabitler.aFR : ""));
    }
    /// <summary>
    /// Attaching the state immediately copies its loads into the controls through Tazele.
    /// </summary>
    public void Bagla(KazikPlanDurumu durum)
    {
        _durum = durum;
        Tazele();
    }

    /// <summary>
    /// Last envelope computed by Dagit; null before any run, after a failed run, or after a route
    /// switch.
    /// </summary>
    public ZarfSonucu? SonZarf => _zarf;
    /// <summary>
    /// Dışarıdan değişen yapı durumu için açık yenileme kancasıdır.
    /// </summary>
    public void Tazele()
    {
        if (_durum == null)
        {
            return;
        }
        // Rows 0 to 3 receive G, Q, Ex and Ey, matching the order of YukAdlari.
        YukSeti yapiYukleri = _durum.Proje.YapiYukleri;
        SatiraYaz(0, yapiYukleri.G);
        SatiraYaz(1, yapiYukleri.Q);
        SatiraYaz(2, yapiYukleri.Ex);
        SatiraYaz(3, yapiYukleri.Ey);
        // When the load set's SdsG is effectively zero (at most 1e-9) but the project has a
        // positive SdsG, the project value is copied into the load set. The model itself changes
        // here, not just the display.
        if (yapiYukleri.SdsG <= 1e-9 && _durum.Proje.SdsG > 1e-9)
        {
            yapiYukleri.SdsG = _durum.Proje.SdsG;
        }
        // Clamped to the NumericUpDown range of 0 to 3, because assigning Value outside Minimum
        // and Maximum throws. For example, 3.4 is shown as 3.000 while the model keeps 3.4 until
        // YukleriModeleYaz writes back.
        _sdsKutusu.Value = (decimal)Math.Clamp(yapiYukleri.SdsG, 0.0, 3.0);
        // Checking a radio fires its handler and GirisYoluGuncelle. The model route already
        // matches the radio, so no cached envelope is cleared.
        if (_durum.Proje.YukYolu == YukGirisYolu.Cizim)
        {
            _dosyadanGiris.Checked = true;
        }
        else
        {
            _elleGiris.Checked = true;
        }
        // Set directly as well, because no CheckedChanged fires when the radio is already in the
        // wanted state.
        _elleGirisPaneli.Visible = _elleGiris.Checked;
        _dosyaPaneli.Visible = _dosyadanGiris.Checked;
        KaynakMetniGuncelle();
        // Writes the lever arm from the raft thickness into the model and updates its label.
        YatayKolBilgisiniTazele();
        RadyeZarfiniGoster();
    }
    /// <summary>
    /// B kipinde en son radye zarfının kazık yüklerini tabloya yazar.
    /// </summary>
    private void RadyeZarfiniGoster()
    {
        // Outside B mode the pile table is left to Dagit.
        if (_durum == null || !_durum.Proje.KipB)
        {
            return;
        }
        RadyeZarfSonucu? zarf = _durum.SonRadyeZarfi;
        // A missing or pile-less raft envelope clears the table and shows Sabitler.aFr and
        // Sabitler.aFS on two lines.
        if (zarf == null || zarf.Kaziklar.Count == 0)
        {
            _kazikTablosu.Rows.Clear();
            _ozetEtiketi.Text = Sabitler.aFr + Environment.NewLine + Sabitler.aFS;
            return;
        }
        _kazikTablosu.Rows.Clear();
        // Maps pile number to service axial load from the service result. If a number appears
        // twice, the later entry wins. Piles without an entry show Sabitler.bF in that column.
        Dictionary<int, double> dictionary = [];
        if (zarf.Servis != null)
        {
            foreach (KazikYuku item in zarf.Servis.KazikYukleri)
            {
                dictionary[item.No] = item.NKn;
            }
        }
        // Rows are sorted by maximum axial load, largest first, so the most loaded pile is on top.
        foreach (KazikZarfKaydi item2 in from x in zarf.Kaziklar
                                         orderby x.NMaksKn descending
                                         select x)
        {
            // Horizontal load is printed only above 1e-9, with its combination name added when it
            // has one; otherwise Sabitler.bF. Settlement is multiplied by 1000 before printing, so
            // 0.012 appears as 12.
            _kazikTablosu.Rows.Add(
                new object[10]
                {
                    item2.No.ToString(),
                    item2.X.ToString(Sabitler.ai),
                    item2.Y.ToString(Sabitler.ai),
                    item2.NMaksKn.ToString(Sabitler.BM),
                    item2.NMaksAd,
                    item2.NMinKn.ToString(Sabitler.BM),
                    item2.NMinAd,
                    (item2.HMaksKn > 1e-9) ? item2.HMaksKn.ToString(Sabitler.BM) + ((item2.HMaksAd.Length > 0) ? Sabitler.vK + item2.HMaksAd + Sabitler.BD : "") : Sabitler.bF,
                    dictionary.TryGetValue(item2.No, out var value) ? value.ToString(Sabitler.BM) : Sabitler.bF,
                    (item2.OturmaMaksM * 1000.0).ToString(Sabitler.ai),
                });
        }
        // The tension-pile clause is added only when CekmeyeGirenKazik is positive. The service
        // combination name is used when present, otherwise the fallback Sabitler.aFt.
        _ozetEtiketi.Text = Sabitler.aFs + zarf.Kosulan + Sabitler.acN + zarf.Kaziklar.Count + Sabitler.acn + Sabitler.acO + zarf.EnBuyukNKn.ToString(Sabitler.gn) + Sabitler.aco + zarf.EnKucukNKn.ToString(Sabitler.gn) + Sabitler.BR + ((zarf.CekmeyeGirenKazik > 0) ? Sabitler.mj + zarf.CekmeyeGirenKazik + Sabitler.mK : "") + Environment.NewLine + Sabitler.aFT + ((zarf.ServisAd.Length > 0) ? Sabitler.lF + zarf.ServisAd + Sabitler.aFU : Sabitler.aFt) + Sabitler.aFu;
    }
    /// <summary>
    /// Writes the four grid rows and the SdsG box into the model, replacing G, Q, Ex and Ey
    /// entirely, then resets the lever arm. Dagit calls this first, so the grid is what any later
    /// envelope is built from.
    /// </summary>
    private void YukleriModeleYaz()
    {
        if (_durum != null)
        {
            YukSeti yapiYukleri = _durum.Proje.YapiYukleri;
            yapiYukleri.G = SatirdanOku(0);
            yapiYukleri.Q = SatirdanOku(1);
            yapiYukleri.Ex = SatirdanOku(2);
            yapiYukleri.Ey = SatirdanOku(3);
            yapiYukleri.SdsG = (double)_sdsKutusu.Value;
            YatayKoluAyarla();
        }
    }
    private void YatayKolBilgisiniTazele()
    {
        YatayKoluAyarla();
    }
    /// <summary>
    /// Only records the chosen path; the file is not read until Uygula.
    /// </summary>
    private void YukDosyasiSec()
    {
        using OpenFileDialog openFileDialog = new()
        {
            Title = OrtakDil.Metin(Sabitler.aFV),
            Filter = OrtakDil.Metin(Sabitler.aFv),
        };
        if (openFileDialog.ShowDialog(this) == DialogResult.OK)
        {
            _yukDosyasiKutusu.Text = openFileDialog.FileName;
        }
    }
    private void Uygula()
    {
        if (_durum == null)
        {
            return;
        }
        // Notes collected during the import. Bildir shows them as they stand when it is called, so
        // notes added afterwards are not shown by that call.
        List<string> j = [];

        // Shows the collected notes and a coloured status line. The prefix and colour depend on
        // success.
        void Bildir(bool basarili, string mesaj)
        {
            _notKutusu.Text = string.Join(Environment.NewLine, j);
            _durumEtiketi.ForeColor = basarili ? Tema.Basari : Tema.Uyari;
            _durumEtiketi.Text = (basarili ? Sabitler.afN : Sabitler.ahL) + mesaj;
        }

        // The manual route needs no file: grid values go to the model and the distribution runs
        // directly.
        if (_elleGiris.Checked)
        {
            YukleriModeleYaz();
            Dagit();
            return;
        }
        if (!File.Exists(_yukDosyasiKutusu.Text))
        {
            Bildir(false, Sabitler.aFW);
            return;
        }
        IReadOnlyList<(string Ad, IReadOnlyList<IReadOnlyList<string>> Tablo)> tablolariSatirlara;
        try
        {
            // Reads every sheet with its name. Any read failure is reported in the status line
            // with the exception message, and the import stops.
            tablolariSatirlara = KolonYukuOkuyucu.SayfaAdlariylaSatirlar(_yukDosyasiKutusu.Text);
        }
        catch (Exception ex)
        {
            Bildir(false, Sabitler.aFw + ex.Message);
            return;
        }
        // Recognition decides which branch below handles the file. Its reasoning and notes head
        // the note list.
        YukDosyaTanimaSonucu yukDosyaTanimaSonucu = YukDosyasiTanima.Tani(tablolariSatirlara);
        j.Add(Sabitler.aFX);
        j.Add(yukDosyaTanimaSonucu.Gerekce);
        j.AddRange(yukDosyaTanimaSonucu.Notlar);
        j.Add("");
        if (yukDosyaTanimaSonucu.Tip == YukDosyaTipi.Bilinmiyor)
        {
            Bildir(false, Sabitler.aFx + yukDosyaTanimaSonucu.Gerekce);
            return;
        }
        // Stays null when there is no plan file or the plan could not be resolved. The later
        // branches then rely on positions from the load file itself.
        List<UstYapiElemani>? elemanlar = null;
        if (File.Exists(_planDosyasiKutusu.Text))
        {
            // A drawing loaded earlier is reused. Otherwise the plan path is read now and kept for
            // later calls.
            CizimOkumaSonucu cizimOkumaSonucu = _cizim ?? DxfOkuyucu.Oku(_planDosyasiKutusu.Text);
            _cizim = cizimOkumaSonucu;
            CizimBirimi birim = cizimOkumaSonucu.TahminEdilenBirim;
            // Same unit choice as SeciliBirim: the guessed unit unless the combo names another.
            foreach (CizimBirimi cizimBirimi in Enum.GetValues(typeof(CizimBirimi)))
            {
                if (CizimBirimiUzantilari.Ad(cizimBirimi) == (_birimKutusu.SelectedItem?.ToString() ?? ""))
                {
                    birim = cizimBirimi;
                }
            }
            // With a layer mapping the plan is solved by EslemeliPlanCozucu. Otherwise
            // UstYapiPlani gets three layers, each picked by KatmanBul from its own hint list,
            // with Sabitler.afu passed when no layer matches.
            UstYapiPlanSonucu ustYapiPlanSonucu = (_katmanEslemesi != null
                ? EslemeliPlanCozucu.Coz(cizimOkumaSonucu, birim, _katmanEslemesi).Plan
                : UstYapiPlani.Coz(cizimOkumaSonucu, birim, KatmanBul(cizimOkumaSonucu, Sabitler.aFY, Sabitler.aFy, Sabitler.aFZ), KatmanBul(cizimOkumaSonucu, Sabitler.aFz, Sabitler.afA, Sabitler.afa, Sabitler.afB), KatmanBul(cizimOkumaSonucu, Sabitler.iO, Sabitler.afb, Sabitler.afC, Sabitler.afc)));
            j.Add(Sabitler.afD);
            j.AddRange(ustYapiPlanSonucu.Notlar);
            j.Add("");
            if (ustYapiPlanSonucu.Hesaplandi)
            {
                // Plan elements are taken through Kopyala and fed to the parsers as the source of
                // positions.
                elemanlar = ustYapiPlanSonucu.Elemanlar.Select((UstYapiElemani x) => x.Kopyala()).ToList();
            }
            else if (!yukDosyaTanimaSonucu.KonumSutunuVar)
            {
                Bildir(false, Sabitler.afd);
                return;
            }
        }
        else if (!yukDosyaTanimaSonucu.KonumSutunuVar && yukDosyaTanimaSonucu.Tip == YukDosyaTipi.Kombinasyon)
        {
            Bildir(false, Sabitler.afE);
            return;
        }
        // Called before any project field below is modified.
        _durum.AnlikGoruntuAl();
        if (yukDosyaTanimaSonucu.Tip == YukDosyaTipi.Kombinasyon)
        {
            // Combination tables are parsed against the plan elements, which may be null when the
            // file has positions.
            KombinasyonSonucu kombinasyonSonucu = KombinasyonOkuyucu.Coz(tablolariSatirlara, elemanlar);
            j.Add(Sabitler.afe);
            j.AddRange(kombinasyonSonucu.Notlar);
            if (!kombinasyonSonucu.Hesaplandi)
            {
                // The status shows the first note that starts with either Sabitler.ahj or
                // Sabitler.ahK, or the default Sabitler.afF when none does.
                Bildir(false, kombinasyonSonucu.Notlar.FirstOrDefault((string x) => x.StartsWith(Sabitler.ahj) || x.StartsWith(Sabitler.ahK)) ?? Sabitler.afF);
                return;
            }
            KazikProjeModeli kazikProjeModeli = _durum.Proje;
            // Replaces the project's elements and combination loads, clears the selected
            // combination and forces the drawing route. SdsG is zeroed, but Tazele copies the
            // project SdsG back when it is positive.
            kazikProjeModeli.UstYapiElemanlari = kombinasyonSonucu.Elemanlar.Select((UstYapiElemani x) => x.Kopyala()).ToList();
            kazikProjeModeli.KombinasyonYukleri = kombinasyonSonucu.Yukler;
            kazikProjeModeli.SeciliKombinasyon = "";
            kazikProjeModeli.YukYolu = YukGirisYolu.Cizim;
            kazikProjeModeli.YapiYukleri.SdsG = 0.0;
            YatayKoluAyarla();
            // Splits the imported elements into columns and everything else for the summary; for
            // example, 24 elements with 20 columns give 20 and 4.
            int num = kazikProjeModeli.UstYapiElemanlari.Count((UstYapiElemani y) => y.Tip == ElemanTipi.Kolon);
            int num2 = kazikProjeModeli.UstYapiElemanlari.Count - num;
            // Import stamp: load file name, plan file name when the plan path exists, the current
            // time, then counts of loads, elements, columns, others and real combinations.
            kazikProjeModeli.AktarimKunyesi = Path.GetFileName(_yukDosyasiKutusu.Text) + (File.Exists(_planDosyasiKutusu.Text) ? Sabitler.aff + Path.GetFileName(_planDosyasiKutusu.Text) : "") + Sabitler.l + DateTime.Now.ToString(Sabitler.qY) + Sabitler.l + kazikProjeModeli.KombinasyonYukleri.Count + Sabitler.afG + kazikProjeModeli.UstYapiElemanlari.Count + Sabitler.afg + num + Sabitler.afH + num2 + Sabitler.afh + kazikProjeModeli.GercekKombinasyonlar().Count + Sabitler.afI;
            j.Add(OrtakDil.K(Sabitler.afi, kazikProjeModeli.AktarimKunyesi));
            // Tazele checks the file radio and refreshes the labels. This branch does not call
            // Dagit, so the pile table is not recomputed here.
            Tazele();
            YuklerDegisti?.Invoke();
            Bildir(true, num + Sabitler.afJ + num2 + Sabitler.afj + kazikProjeModeli.GercekKombinasyonlar().Count + Sabitler.afI + ((kazikProjeModeli.ZarfKombinasyonlari().Count > 0) ? Sabitler.afK + kazikProjeModeli.ZarfKombinasyonlari().Count + Sabitler.afk : "") + Sabitler.afL);
            return;
        }
        if (yukDosyaTanimaSonucu.Tip == YukDosyaTipi.Hal)
        {
            KolonHalSonucu kolonHalSonucu;
            try
            {
                // The case branch rereads the file with KolonYukuOkuyucu.Satirlar rather than
                // using the sheet list read above. Read errors are reported and stop the import.
                kolonHalSonucu = KolonYukHalleri.Coz(KolonYukuOkuyucu.Satirlar(_yukDosyasiKutusu.Text));
            }
            catch (Exception ex2)
            {
                Bildir(false, Sabitler.afl + ex2.Message);
                return;
            }
            j.Add(Sabitler.afM);
            j.AddRange(kolonHalSonucu.Notlar);
            if (!kolonHalSonucu.Hesaplandi)
            {
                // Same status rule as the combination branch, with Sabitler.afm as the fallback.
                Bildir(false, kolonHalSonucu.Notlar.FirstOrDefault((string x) => x.StartsWith(Sabitler.ahj) || x.StartsWith(Sabitler.ahK)) ?? Sabitler.afm);
                return;
            }
            (YukSeti, List<string>) tuple = KolonYukHalleri.YukSetineYaz(kolonHalSonucu);
            YukSeti item = tuple.Item1;
            List<string> item2 = tuple.Item2;
            j.Add("");
            j.AddRange(item2);
            YukSeti yapiYukleri = _durum.Proje.YapiYukleri;
            // Vertical G and Q are always taken. Moments, horizontal loads and Ex and Ey are
            // copied only when the cases are not in local axes; otherwise the earlier values stay.
            yapiYukleri.G.VKn = item.G.VKn;
            yapiYukleri.Q.VKn = item.Q.VKn;
            if (!kolonHalSonucu.YerelEksen)
            {
                yapiYukleri.G.MxKnM = item.G.MxKnM;
                yapiYukleri.G.MyKnM = item.G.MyKnM;
                yapiYukleri.G.HxKn = item.G.HxKn;
                yapiYukleri.G.HyKn = item.G.HyKn;
                yapiYukleri.Q.MxKnM = item.Q.MxKnM;
                yapiYukleri.Q.MyKnM = item.Q.MyKnM;
                yapiYukleri.Q.HxKn = item.Q.HxKn;
                yapiYukleri.Q.HyKn = item.Q.HyKn;
                yapiYukleri.Ex = item.Ex;
                yapiYukleri.Ey = item.Ey;
            }
            KolonYukleriniHallerdenKur(kolonHalSonucu, elemanlar, j);
            // Order matters. Tazele puts the imported values into the grid before Dagit, because
            // Dagit reads the grid back into the model; reversing them would overwrite the import
            // with the old grid values.
            YatayKoluAyarla();
            Tazele();
            Dagit();
            int num4 = _durum.Proje.KolonYukleri.Count;
            _durumEtiketi.ForeColor = Tema.Basari;
            // Reports the column count, the number of distinct cases and the vertical column used.
            // Sabitler.afp is appended when some cases were unsigned.
            _durumEtiketi.Text = Sabitler.afN + num4 + Sabitler.afn + kolonHalSonucu.Yukler.Select((KolonHalYuku y) => y.Hal).Distinct().Count() + Sabitler.afO + Sabitler.afo + kolonHalSonucu.DuseySutun + Sabitler.afP
                       + ((kolonHalSonucu.IsaretsizHaller.Count > 0) ? Sabitler.afp : "");
            // Dagit has already written its notes to the box, so the import notes are placed above
            // them, separated by a blank line.
            _notKutusu.Text = string.Join(Environment.NewLine, j) + Environment.NewLine + Environment.NewLine + _notKutusu.Text;
            return;
        }
        // Uses the sheet recognition named, or the first sheet when no name was given.
        KolonYukuSonucu kolonYukuSonucu = KolonYukuOkuyucu.Ayristir(tablolariSatirlara.First((x) => x.Ad == yukDosyaTanimaSonucu.SayfaAdi || yukDosyaTanimaSonucu.SayfaAdi.Length == 0).Tablo);
        j.Add(Sabitler.afQ);
        j.AddRange(kolonYukuSonucu.Notlar);
        if (!kolonYukuSonucu.Hesaplandi)
        {
            Bildir(false, kolonYukuSonucu.Notlar.FirstOrDefault((string x) => x.StartsWith(Sabitler.ahj) || x.StartsWith(Sabitler.ahK)) ?? Sabitler.afq);
            return;
        }
        _kolonYukleri = kolonYukuSonucu;
        // The file has no positions but a plan was resolved, so column labels in the drawing are
        // matched to the loads. KonumVar becomes true if at least one matched.
        if (!kolonYukuSonucu.KonumVar && elemanlar != null)
        {
            EslestirmeSonucu kolonPlaniEslestirmeSonucu = KolonPlaniEslestirme.Uygula(kolonYukuSonucu.Yukler, _cizim!.Etiketler, SeciliBirim(_cizim));
            j.Add("");
            j.AddRange(kolonPlaniEslestirmeSonucu.Notlar);
            kolonYukuSonucu.KonumVar = kolonPlaniEslestirmeSonucu.EslesenAdet > 0;
        }
        // The pile centroid is the reference point for the summed structure load, or the origin
        // when there are no piles. Piles at (0,0), (2,0) and (2,4) give (1.333, 1.333).
        List<KazikYeri> list = _durum.Proje.Kaziklar;
        double myKolKol = ((list.Count > 0) ? list.Average((KazikYeri x) => x.X) : 0.0);
        double longKol = ((list.Count > 0) ? list.Average((KazikYeri x) => x.Y) : 0.0);
        // Only G is replaced; Q, Ex and Ey keep their earlier values.
        _durum.Proje.YapiYukleri.G = KolonYukuOkuyucu.ToplaYapiYuku(kolonYukuSonucu, myKolKol, longKol);
        // Loads still at the origin (|X|+|Y| not above 1e-12) count as unplaced and are dropped
        // from the column load list.
        _durum.Proje.KolonYukleri = kolonYukuSonucu.Yukler.Where((KolonYuku x) => Math.Abs(x.XM) + Math.Abs(x.YM) > 1e-12).ToList();
        YatayKoluAyarla();
        Tazele();
        Dagit();
        _durumEtiketi.ForeColor = Tema.Basari;
        _durumEtiketi.Text = OrtakDil.K(Sabitler.afR, kolonYukuSonucu.Yukler.Count);
        // Replaces the notes Dagit just wrote with the import notes. This differs from the case
        // branch, which keeps both.
        _notKutusu.Text = string.Join(Environment.NewLine, j);
        Action? action = YuklerDegisti;
        if (action != null)
        {
            action();
        }
    }
    private void KolonYukleriniHallerdenKur(KolonHalSonucu halSonucu, List<UstYapiElemani>? elemanlar, List<string> notlar)
    {
        if (_durum == null)
        {
            return;
        }
        // Keeps only the reachable maximum and minimum cases, grouped by column name. N is summed
        // over the group and the position is taken from its first entry. A column with 800 kN
        // maximum and 300 kN minimum gets 1100 kN.
        List<KolonYuku> kolonYukleri = halSonucu.Yukler.Where((KolonHalYuku y) => y.Hal == YukHali.UlasilabilirMaksimum || y.Hal == YukHali.UlasilabilirMinimum).GroupBy((KolonHalYuku y) => y.Ad).Select(
            (IGrouping<string, KolonHalYuku> g) => new KolonYuku
            {
                Ad = g.Key,
                Kombinasyon = Sabitler.ahk,
                XM = g.First().XM,
                YM = g.First().YM,
                NKn = g.Sum((KolonHalYuku y) => y.NKn),
            }).ToList();
        // Positions are filled from plan elements whose name matches case-insensitively. Unmatched
        // columns keep the position they had, and the note appends Sabitler.afT when fewer than
        // all matched.
        if (!halSonucu.KonumVar && elemanlar != null)
        {
            var eslesen = 0;
            foreach (KolonYuku kolon in kolonYukleri)
            {
                UstYapiElemani? ustYapiElemani = elemanlar.FirstOrDefault((UstYapiElemani x) => string.Equals(x.Ad, kolon.Ad, StringComparison.OrdinalIgnoreCase));
                if (ustYapiElemani != null)
                {
                    kolon.XM = ustYapiElemani.XM;
                    kolon.YM = ustYapiElemani.YM;
                    eslesen++;
                }
            }
            notlar.Add(Sabitler.afr + eslesen + Sabitler.lq + kolonYukleri.Count + Sabitler.afS + Sabitler.afs + (eslesen < kolonYukleri.Count ? Sabitler.afT : ""));
        }
        // Columns still at the origin are treated as unplaced and excluded, as in the column-load
        // branch.
        _durum.Proje.KolonYukleri = kolonYukleri.Where((KolonYuku x) => Math.Abs(x.XM) + Math.Abs(x.YM) > 1e-12).ToList();
        notlar.Add(OrtakDil.K(Sabitler.aft, _durum.Proje.KolonYukleri.Count));
    }
    private void YatayKoluAyarla()
    {
        if (_durum != null)
        {
            // The horizontal lever arm is always the raft thickness, and a negative thickness
            // becomes 0. Each call also resets the source to the fixed definition, discarding any
            // other setting.
            double num = Math.Max(0.0, _durum.Proje.RadyeKalinlikM);
            _durum.Proje.YapiYukleri.KolKaynagi = YatayKolKaynagi.SabitKolTanimi;
            _durum.Proje.YapiYukleri.YatayKolM = num;
            _kolEtiketi.Text = OrtakDil.K(Sabitler.afU, num);
        }
    }
    /// <summary>
    /// Hints are tried in order, and for each hint the first layer containing it case-insensitively
    /// is returned. An earlier hint wins over an earlier layer: with hints A then B and layers xB,
    /// yA, the result is yA.
    /// </summary>
    private static string KatmanBul(CizimOkumaSonucu i, params string[] ipuclari)
    {
        foreach (string j in ipuclari)
        {
            foreach (string k in i.Katmanlar)
            {
                if (k.Contains(j, StringComparison.OrdinalIgnoreCase))
                {
                    return k;
                }
            }
        }
        return Sabitler.afu;
    }
    private void PlanDosyasiSec()
    {
        using OpenFileDialog openFileDialog = new()
        {
            Title = OrtakDil.Metin(Sabitler.afV),
            Filter = OrtakDil.Metin(Sabitler.XJ),
        };
        if (openFileDialog.ShowDialog(this) == DialogResult.OK)
        {
            _planDosyasiKutusu.Text = openFileDialog.FileName;
            // The drawing is read as soon as a file is chosen. The layer combo gets Sabitler.afv
            // first and then every layer, and the unit combo lists every unit with the guessed one
            // selected.
            _cizim = DxfOkuyucu.Oku(openFileDialog.FileName);
            _katmanKutusu.Items.Clear();
            _katmanKutusu.Items.Add(Sabitler.afv);
            foreach (string i in _cizim.Katmanlar)
            {
                _katmanKutusu.Items.Add(i);
            }
            _katmanKutusu.SelectedIndex = 0;
            _birimKutusu.Items.Clear();
            foreach (CizimBirimi cizimBirimi in Enum.GetValues(typeof(CizimBirimi)))
            {
                _birimKutusu.Items.Add(CizimBirimiUzantilari.Ad(cizimBirimi));
            }
            _birimKutusu.SelectedItem = CizimBirimiUzantilari.Ad(_cizim.TahminEdilenBirim);
            _notKutusu.Text = string.Join(Environment.NewLine, (new[] { Sabitler.afW }).Concat(_cizim.Notlar));
            _kaynakEtiketi.Text = Sabitler.afw + _cizim.Etiketler.Count + Sabitler.afX + _cizim.Katmanlar.Count + Sabitler.afx + CizimBirimiUzantilari.Ad(_cizim.TahminEdilenBirim)
                       + (_cizim.BirimDosyadanOkundu ? Sabitler.afy : Sabitler.afY);
            // A new drawing invalidates any earlier mapping.
            _katmanEslemesi = null;
            // Recognized GP-format plans get an automatic mapping and skip the dialog.
            if (GpPlanBicimi.GpMi(_cizim))
            {
                _katmanEslemesi = GpPlanBicimi.OtomatikEsle(_cizim.Katmanlar);
                _kaynakEtiketi.Text += OrtakDil.Metin(Sabitler.afZ);
                return;
            }
            // Otherwise the mapping dialog opens only when the drawing reports content through
            // Var.
            if (_cizim.Var)
            {
                KatmanEslemesiAc();
            }
        }
    }
    /// <summary>
    /// Public entry that lets other tabs rerun the distribution with the current grid and piles.
    /// </summary>
    public void DagitKos()
    {
        Dagit();
    }
    private void Dagit()
    {
        if (_durum == null)
        {
            return;
        }
        // The grid is written into the model first, so everything below uses what is on screen.
        YukleriModeleYaz();
        List<KazikYeri> kaziklar = _durum.Proje.Kaziklar;
        // Without piles the method stops before the envelope, so _zarf and SonYukZarfi keep their
        // old values and YuklerDegisti is not raised.
        if (kaziklar.Count == 0)
        {
            _ozetEtiketi.Text = Sabitler.afz;
            return;
        }
        IReadOnlyList<KazikRijitligi>? yuk = null;
        // Group stiffness is used only when the box is checked and soil is defined. Otherwise a
        // null stiffness list goes to Zarf.
        if (_grupRijitligiKutusu.Checked && _durum.Proje.Zemin.Var)
        {
            // The average service axial load per pile is (|G|+|Q|)/n, or 0 when the sum is at most
            // 1e-9. For example, G 3000 kN, Q 1000 kN and 8 piles give 500 kN.
            double num = Math.Abs(_durum.Proje.YapiYukleri.G.VKn) + Math.Abs(_durum.Proje.YapiYukleri.Q.VKn);
            GrupRijitligiSonucu grupRijitligiSonucu = GrupRijitligi.Hesapla(_durum.Proje.HesapProjesi(), kaziklar, (num > 1e-9) ? (num / (double)kaziklar.Count) : 0.0, _durum.Proje.Ayarlar.KilKaliciOran, _durum.Proje.Ayarlar.KayaZKritM);
            if (grupRijitligiSonucu.Hesaplandi)
            {
                yuk = grupRijitligiSonucu.Kaziklar;
            }
            // Label reflects failure, a single pile type, or the number of types found.
            _rijitlikEtiketi.Text = (!grupRijitligiSonucu.Hesaplandi ? Sabitler.aGA : (grupRijitligiSonucu.TekTip ? (Sabitler.aGb) : (grupRijitligiSonucu.TipAdedi + Sabitler.aGa + Sabitler.aGB)));
            _grupRijitligi = grupRijitligiSonucu;
        }
        else
        {
            _rijitlikEtiketi.Text = _durum.Proje.Zemin.Var ? Sabitler.aGc : Sabitler.aGC;
            _grupRijitligi = null;
        }
        ZarfSonucu zarfSonucu = YukKombinasyonlari.Zarf(kaziklar, _durum.Proje.YapiYukleri, yuk);
        // A failed envelope is stored as null both locally and on the shared state, so consumers
        // never see a failed result.
        _zarf = (zarfSonucu.Hesaplandi ? zarfSonucu : null);
        _durum.SonYukZarfi = _zarf;
        List<string> notlar = [Sabitler.aGD];
        if (_grupRijitligi != null)
        {
            notlar.Add(Sabitler.aGd);
            notlar.AddRange(_grupRijitligi.Notlar);
            notlar.Add("");
        }
        notlar.AddRange(zarfSonucu.Notlar);
        // When the last raft setup has a computed stiffness, its notes follow. A warning is added
        // if the rigid-cap assumption is invalid and the spacing is positive.
        RadyeRijitlikSonucu? radyeRijitlikSonucu = _durum.SonRadye?.Rijitlik;
        if (radyeRijitlikSonucu != null && radyeRijitlikSonucu.Hesaplandi)
        {
            notlar.Add("");
            notlar.Add(Sabitler.aGE);
            notlar.AddRange(radyeRijitlikSonucu.Notlar);
            if (!radyeRijitlikSonucu.RijitBaslikGecerli && radyeRijitlikSonucu.AralikM > 1e-9)
            {
                notlar.Add(OrtakDil.K(Sabitler.aGe));
            }
            RadyeKurulumSonucu? sonRadye = _durum.SonRadye;
            List<KazikYuku>? list3 = sonRadye?.KazikYukleri;
            // Compares, pile by pile number, the service axial load from this envelope with the
            // raft solution's pile loads. This needs non-empty lists on both sides.
            if (sonRadye != null && list3 != null && list3.Count > 0 && zarfSonucu.Kaziklar.Count > 0)
            {
                notlar.AddRange(RadyeRijitligi.SonuclariKarsilastir((from x in zarfSonucu.Kaziklar
                                                                    select (x.No, x.NServisKn)).ToList(), (from x in sonRadye.KazikYukleri
                                                                                                           select (x.No, x.NKn)).ToList()));
            }
        }
        else
        {
            notlar.Add(OrtakDil.K(Sabitler.aGF));
        }
        _notKutusu.Text = string.Join(Environment.NewLine, notlar);
        _kazikTablosu.Rows.Clear();
        // The pile table is rebuilt from scratch, most loaded pile first.
        foreach (KazikZarfi item in from x in zarfSonucu.Kaziklar
                                    orderby x.NMaksKn descending
                                    select x)
        {
            // The horizontal stiffness column shows a number only above 1.5 and Sabitler.bF
            // otherwise.
            _kazikTablosu.Rows.Add(item.No.ToString(), item.X.ToString(Sabitler.ai),
                item.Y.ToString(Sabitler.ai), item.NMaksKn.ToString(Sabitler.BM),
                item.NMaksKombinasyon, item.NMinKn.ToString(Sabitler.BM),
                item.NMinKombinasyon, item.HMaksKn.ToString(Sabitler.BM),
                item.NServisKn.ToString(Sabitler.BM),
                item.KhKnM > 1.5 ? item.KhKnM.ToString(Sabitler.Bq) : Sabitler.bF);
        }
        // The summary gives the combination count, the extreme axial loads, a tension note when
        // any pile is in tension, and the largest horizontal load. Sabitler.aGf is shown when the
        // envelope failed.
        _ozetEtiketi.Text = (zarfSonucu.Hesaplandi
            ? (zarfSonucu.Kombinasyonlar.Count + Sabitler.aGG + zarfSonucu.EnBuyukNKn.ToString(Sabitler.gn) + Sabitler.MQ + Sabitler.aDA + zarfSonucu.EnKucukNKn.ToString(Sabitler.gn) + Sabitler.BR + (zarfSonucu.CekmeVar ? Sabitler.aGg : "") + Sabitler.Py + zarfSonucu.EnBuyukHKn.ToString(Sabitler.gn) + Sabitler.BR)
            : Sabitler.aGf);
        // Listeners are notified even when the envelope failed, so they can pick up the cleared
        // SonZarf.
        Action? action = YuklerDegisti;
        if (action != null)
        {
            action();
        }
    }
    /// <summary>
    /// Copies the pile table as text: the header row, then one line per row, cells joined by
    /// Sabitler.aeM and empty cells written as empty text. An empty table copies nothing and leaves
    /// the summary unchanged.
    /// </summary>
    private void TabloyuKopyala()
    {
        if (_kazikTablosu.Rows.Count != 0)
        {
            List<string> list = [string.Join(Sabitler.aeM, from DataGridViewColumn y in _kazikTablosu.Columns
                                                           select y.HeaderText)];
            foreach (DataGridViewRow item in _kazikTablosu.Rows)
            {
                list.Add(string.Join(Sabitler.aeM, from DataGridViewCell y in item.Cells
                                                   select y.Value?.ToString() ?? ""));
            }
            Clipboard.SetText(OrtakDil.Metin(string.Join(Environment.NewLine, list)));
            _ozetEtiketi.Text = Sabitler.aGH;
        }
    }
    private void BilesenleriKur()
    {
        _bolme = new SplitContainer();
        _solPanel = new FlowLayoutPanel();
        _baslikEtiketi = new Label();
        _elleGiris = new RadioButton();
        _dosyadanGiris = new RadioButton();
        _elleGirisPaneli = new FlowLayoutPanel();
        _elleGirisAciklamasi = new Label();
        _yukTablosu = new DataGridView();
        _dosyaPaneli = new FlowLayoutPanel();
        _dosyaAciklamasi = new Label();
        _yukDosyasiSatiri = new FlowLayoutPanel();
        _yukDosyasiEtiketi = new Label();
        _yukDosyasiKutusu = new TextBox();
        _yukDosyasiSecButonu = new Button();
        _ayirici1 = new Panel();
        _planAciklamasi = new Label();
        _planDosyasiSatiri = new FlowLayoutPanel();
        _planDosyasiEtiketi = new Label();
        _planDosyasiKutusu = new TextBox();
        _planDosyasiSecButonu = new Button();
        _katmanEslemeButonu = new Button();
        _birimSatiri = new FlowLayoutPanel();
        _birimEtiketi = new Label();
        _birimKutusu = new ComboBox();
        _ayirici2 = new Panel();
        _uygulaButonu = new Button();
        _durumEtiketi = new Label();
        _kaynakEtiketi = new Label();
        _ayirici3 = new Panel();
        _gelismisKutusu = new CheckBox();
        _gelismisPaneli = new FlowLayoutPanel();
        _sdsSatiri = new FlowLayoutPanel();
        _sdsEtiketi = new Label();
        _sdsKutusu = new NumericUpDown();
        _kolAciklamasi = new Label();
        _kolEtiketi = new Label();
        _grupRijitligiKutusu = new CheckBox();
        _rijitlikAciklamasi = new Label();
        _rijitlikEtiketi = new Label();
        _katmanSatiri = new FlowLayoutPanel();
        _katmanEtiketi = new Label();
        _katmanKutusu = new ComboBox();
        _kopyalaButonu = new Button();
        _sagPanel = new Panel();
        _kazikTablosu = new DataGridView();
        _notKutusu = new TextBox();
        _ozetEtiketi = new Label();
        ((ISupportInitialize)_bolme).BeginInit();
        ((ISupportInitialize)_yukTablosu).BeginInit();
        ((ISupportInitialize)_sdsKutusu).BeginInit();
        ((ISupportInitialize)_kazikTablosu).BeginInit();
        // Layout is suspended while the controls are configured, so each property change and Add
        // does not trigger a relayout.
        _bolme.Panel1.SuspendLayout();
        _bolme.Panel2.SuspendLayout();
        _bolme.SuspendLayout();
        _solPanel.SuspendLayout();
        _elleGirisPaneli.SuspendLayout();
        _dosyaPaneli.SuspendLayout();
        _yukDosyasiSatiri.SuspendLayout();
        _ayirici1.SuspendLayout();
        _planDosyasiSatiri.SuspendLayout();
        _birimSatiri.SuspendLayout();
        _ayirici2.SuspendLayout();
        _ayirici3.SuspendLayout();
        _gelismisPaneli.SuspendLayout();
        _sdsSatiri.SuspendLayout();
        _katmanSatiri.SuspendLayout();
        _sagPanel.SuspendLayout();
        SuspendLayout();

        _bolme.Panel1.Controls.Add(_solPanel);
        _bolme.Panel2.Controls.Add(_sagPanel);
        _bolme.Location = new Point(0, 0);
        _bolme.Dock = DockStyle.Fill;
        _bolme.Orientation = Orientation.Vertical;
        _bolme.SplitterWidth = 6;
        // The left input panel keeps its width when the tab is resized; only the result side
        // grows.
        _bolme.FixedPanel = FixedPanel.Panel1;
        _bolme.Size = new Size(150, 100);
        _bolme.Name = Sabitler.Rb;
        _bolme.TabIndex = 0;

        // The order of Add is the top-to-bottom order in the flow. Both input panels are always
        // present and only their visibility changes with the route.
        _solPanel.Controls.Add(_baslikEtiketi);
        _solPanel.Controls.Add(_elleGiris);
        _solPanel.Controls.Add(_dosyadanGiris);
        _solPanel.Controls.Add(_elleGirisPaneli);
        _solPanel.Controls.Add(_dosyaPaneli);
        _solPanel.Controls.Add(_ayirici2);
        _solPanel.Controls.Add(_uygulaButonu);
        _solPanel.Controls.Add(_durumEtiketi);
        _solPanel.Controls.Add(_kaynakEtiketi);
        _solPanel.Controls.Add(_ayirici3);
        _solPanel.Controls.Add(_gelismisKutusu);
        _solPanel.Controls.Add(_gelismisPaneli);
        _solPanel.Location = new Point(0, 0);
        _solPanel.Dock = DockStyle.Fill;
        _solPanel.FlowDirection = FlowDirection.TopDown;
        _solPanel.WrapContents = false;
        _solPanel.AutoScroll = true;
        _solPanel.BackColor = Color.White;
        _solPanel.Padding = new Padding(8, 6, 8, 6);
        _solPanel.Size = new Size(200, 100);
        _solPanel.Name = Sabitler.RC;
        _solPanel.TabIndex = 0;

        _baslikEtiketi.Location = new Point(0, 0);
        _baslikEtiketi.Text = Sabitler.aGh;
        _baslikEtiketi.Font = new Font(Sabitler.fS, 10f);
        _baslikEtiketi.ForeColor = Color.FromArgb(28, 86, 148);
        _baslikEtiketi.AutoSize = true;
        _baslikEtiketi.Margin = new Padding(0, 8, 0, 4);
        _baslikEtiketi.Size = new Size(100, 23);
        _baslikEtiketi.Name = Sabitler.Rj;
        _baslikEtiketi.TabIndex = 0;

        _elleGiris.Location = new Point(0, 0);
        _elleGiris.Text = Sabitler.aGI;
        _elleGiris.AutoSize = true;
        _elleGiris.Font = new Font(Sabitler.fS, 10f);
        // Manual entry is the default. The handler is attached on the next line, so this initial
        // check does not run GirisYoluGuncelle.
        _elleGiris.Checked = true;
        _elleGiris.CheckedChanged += ElleGirisDegisti;
        _elleGiris.Size = new Size(104, 24);
        _elleGiris.Name = Sabitler.aGi;
        _elleGiris.TabIndex = 1;

        _dosyadanGiris.Location = new Point(0, 0);
        _dosyadanGiris.Text = Sabitler.aGJ;
        _dosyadanGiris.AutoSize = true;
        _dosyadanGiris.Font = new Font(Sabitler.fS, 10f);
        _dosyadanGiris.CheckedChanged += DosyadanGirisDegisti;
        _dosyadanGiris.Size = new Size(104, 24);
        _dosyadanGiris.Name = Sabitler.aGj;
        _dosyadanGiris.TabIndex = 2;

        _elleGirisPaneli.Controls.Add(_elleGirisAciklamasi);
        _elleGirisPaneli.Controls.Add(_yukTablosu);
        _elleGirisPaneli.Location = new Point(0, 0);
        _elleGirisPaneli.FlowDirection = FlowDirection.TopDown;
        _elleGirisPaneli.WrapContents = false;
        _elleGirisPaneli.AutoSize = true;
        _elleGirisPaneli.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        _elleGirisPaneli.Size = new Size(355, 100);
        _elleGirisPaneli.Margin = new Padding(0, 4, 0, 4);
        _elleGirisPaneli.Name = Sabitler.aGK;
        _elleGirisPaneli.TabIndex = 3;

        _elleGirisAciklamasi.Location = new Point(0, 0);
        _elleGirisAciklamasi.Text = Sabitler.aGk;
        _elleGirisAciklamasi.Font = new Font(Sabitler.K, 8.25f);
        _elleGirisAciklamasi.ForeColor = Color.FromArgb(118, 126, 136);
        _elleGirisAciklamasi.AutoSize = false;
        _elleGirisAciklamasi.Size = new Size(100, 32);
        _elleGirisAciklamasi.Dock = DockStyle.Top;
        _elleGirisAciklamasi.Margin = new Padding(0, 0, 0, 6);
        _elleGirisAciklamasi.Name = Sabitler.bL;
        _elleGirisAciklamasi.TabIndex = 0;

        _yukTablosu.Location = new Point(0, 0);
        _yukTablosu.Size = new Size(350, 150);
        _yukTablosu.AllowUserToAddRows = false;
        _yukTablosu.AllowUserToDeleteRows = false;
        _yukTablosu.RowHeadersVisible = false;
        _yukTablosu.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        _yukTablosu.Font = new Font(Sabitler.K, 8.5f);
        _yukTablosu.BackgroundColor = Color.White;
        _yukTablosu.Name = Sabitler.aGL;
        _yukTablosu.TabIndex = 1;

        _dosyaPaneli.Controls.Add(_dosyaAciklamasi);
        _dosyaPaneli.Controls.Add(_yukDosyasiSatiri);
        _dosyaPaneli.Controls.Add(_yukDosyasiSecButonu);
        _dosyaPaneli.Controls.Add(_ayirici1);
        _dosyaPaneli.Controls.Add(_planAciklamasi);
        _dosyaPaneli.Controls.Add(_planDosyasiSatiri);
        _dosyaPaneli.Controls.Add(_planDosyasiSecButonu);
        _dosyaPaneli.Controls.Add(_katmanEslemeButonu);
        _dosyaPaneli.Controls.Add(_birimSatiri);
        _dosyaPaneli.Location = new Point(0, 0);
        _dosyaPaneli.FlowDirection = FlowDirection.TopDown;
        _dosyaPaneli.WrapContents = false;
        _dosyaPaneli.AutoSize = true;
        _dosyaPaneli.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        _dosyaPaneli.Size = new Size(355, 100);
        _dosyaPaneli.Margin = new Padding(0, 4, 0, 4);
        _dosyaPaneli.Name = Sabitler.aGl;
        _dosyaPaneli.TabIndex = 4;

        _dosyaAciklamasi.Location = new Point(0, 0);
        _dosyaAciklamasi.Text = Sabitler.aGM;
        _dosyaAciklamasi.Font = new Font(Sabitler.K, 8.25f);
        _dosyaAciklamasi.ForeColor = Color.FromArgb(118, 126, 136);
        _dosyaAciklamasi.AutoSize = false;
        _dosyaAciklamasi.Size = new Size(100, 32);
        _dosyaAciklamasi.Dock = DockStyle.Top;
        _dosyaAciklamasi.Margin = new Padding(0, 0, 0, 6);
        _dosyaAciklamasi.Name = Sabitler.CO;
        _dosyaAciklamasi.TabIndex = 0;

        _yukDosyasiSatiri.Controls.Add(_yukDosyasiEtiketi);
        _yukDosyasiSatiri.Controls.Add(_yukDosyasiKutusu);
        _yukDosyasiSatiri.Location = new Point(0, 0);
        _yukDosyasiSatiri.AutoSize = true;
        _yukDosyasiSatiri.WrapContents = false;
        _yukDosyasiSatiri.Margin = new Padding(0);
        _yukDosyasiSatiri.Size = new Size(200, 100);
        _yukDosyasiSatiri.Name = Sabitler.aGm;
        _yukDosyasiSatiri.TabIndex = 1;

        _yukDosyasiEtiketi.Location = new Point(0, 0);
        _yukDosyasiEtiketi.Text = Sabitler.aGN;
        _yukDosyasiEtiketi.Size = new Size(90, 24);
        _yukDosyasiEtiketi.Font = new Font(Sabitler.K, 9f);
        _yukDosyasiEtiketi.ForeColor = Color.FromArgb(32, 36, 42);
        _yukDosyasiEtiketi.TextAlign = ContentAlignment.MiddleLeft;
        _yukDosyasiEtiketi.Margin = new Padding(0, 4, 4, 0);
        _yukDosyasiEtiketi.Name = Sabitler.aGn;
        _yukDosyasiEtiketi.TabIndex = 0;

        _yukDosyasiKutusu.Location = new Point(0, 0);
        _yukDosyasiKutusu.Text = "";
        _yukDosyasiKutusu.Size = new Size(260, 23);
        _yukDosyasiKutusu.Font = new Font(Sabitler.K, 9f);
        _yukDosyasiKutusu.Name = Sabitler.aGO;
        _yukDosyasiKutusu.TabIndex = 1;

        _yukDosyasiSecButonu.Location = new Point(0, 0);
        _yukDosyasiSecButonu.Text = Sabitler.rz;
        _yukDosyasiSecButonu.Size = new Size(120, 28);
        _yukDosyasiSecButonu.FlatStyle = FlatStyle.Flat;
        _yukDosyasiSecButonu.BackColor = Color.White;
        _yukDosyasiSecButonu.ForeColor = Color.FromArgb(32, 36, 42);
        _yukDosyasiSecButonu.Font = new Font(Sabitler.K, 9f);
        _yukDosyasiSecButonu.Margin = new Padding(0, 2, 0, 2);
        _yukDosyasiSecButonu.UseVisualStyleBackColor = false;
        _yukDosyasiSecButonu.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
        _yukDosyasiSecButonu.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
        _yukDosyasiSecButonu.Click += YukDosyasiSecTiklandi;
        _yukDosyasiSecButonu.Name = Sabitler.aGo;
        _yukDosyasiSecButonu.TabIndex = 2;

        _ayirici1.Location = new Point(0, 0);
        _ayirici1.Size = new Size(200, 1);
        _ayirici1.Dock = DockStyle.Top;
        _ayirici1.BackColor = Color.FromArgb(214, 218, 224);
        _ayirici1.Margin = new Padding(0, 6, 0, 6);
        _ayirici1.Name = Sabitler.Ri;
        _ayirici1.TabIndex = 3;

        _planAciklamasi.Location = new Point(0, 0);
        _planAciklamasi.Text = Sabitler.aGP;
        _planAciklamasi.Font = new Font(Sabitler.K, 8.25f);
        _planAciklamasi.ForeColor = Color.FromArgb(118, 126, 136);
        _planAciklamasi.AutoSize = false;
        _planAciklamasi.Size = new Size(100, 32);
        _planAciklamasi.Dock = DockStyle.Top;
        _planAciklamasi.Margin = new Padding(0, 0, 0, 6);
        _planAciklamasi.Name = Sabitler.CY;
        _planAciklamasi.TabIndex = 4;

        _planDosyasiSatiri.Controls.Add(_planDosyasiEtiketi);
        _planDosyasiSatiri.Controls.Add(_planDosyasiKutusu);
        _planDosyasiSatiri.Location = new Point(0, 0);
        _planDosyasiSatiri.AutoSize = true;
        _planDosyasiSatiri.WrapContents = false;
        _planDosyasiSatiri.Margin = new Padding(0);
        _planDosyasiSatiri.Size = new Size(200, 100);
        _planDosyasiSatiri.Name = Sabitler.aGp;
        _planDosyasiSatiri.TabIndex = 5;

        _planDosyasiEtiketi.Location = new Point(0, 0);
        _planDosyasiEtiketi.Text = Sabitler.aGQ;
        _planDosyasiEtiketi.Size = new Size(90, 24);
        _planDosyasiEtiketi.Font = new Font(Sabitler.K, 9f);
        _planDosyasiEtiketi.ForeColor = Color.FromArgb(32, 36, 42);
        _planDosyasiEtiketi.TextAlign = ContentAlignment.MiddleLeft;
        _planDosyasiEtiketi.Margin = new Padding(0, 4, 4, 0);
        _planDosyasiEtiketi.Name = Sabitler.aGq;
        _planDosyasiEtiketi.TabIndex = 0;

        _planDosyasiKutusu.Location = new Point(0, 0);
        _planDosyasiKutusu.Text = "";
        _planDosyasiKutusu.Size = new Size(260, 23);
        _planDosyasiKutusu.Font = new Font(Sabitler.K, 9f);
        _planDosyasiKutusu.Name = Sabitler.aGR;
        _planDosyasiKutusu.TabIndex = 1;

        _planDosyasiSecButonu.Location = new Point(0, 0);
        _planDosyasiSecButonu.Text = Sabitler.rz;
        _planDosyasiSecButonu.Size = new Size(120, 28);
        _planDosyasiSecButonu.FlatStyle = FlatStyle.Flat;
        _planDosyasiSecButonu.BackColor = Color.White;
        _planDosyasiSecButonu.ForeColor = Color.FromArgb(32, 36, 42);
        _planDosyasiSecButonu.Font = new Font(Sabitler.K, 9f);
        _planDosyasiSecButonu.Margin = new Padding(0, 2, 0, 2);
        _planDosyasiSecButonu.UseVisualStyleBackColor = false;
        _planDosyasiSecButonu.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
        _planDosyasiSecButonu.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
        _planDosyasiSecButonu.Click += PlanDosyasiSecTiklandi;
        _planDosyasiSecButonu.Name = Sabitler.aGr;
        _planDosyasiSecButonu.TabIndex = 6;

        _katmanEslemeButonu.Location = new Point(0, 0);
        _katmanEslemeButonu.Text = Sabitler.aGS;
        _katmanEslemeButonu.Size = new Size(160, 28);
        _katmanEslemeButonu.FlatStyle = FlatStyle.Flat;
        _katmanEslemeButonu.BackColor = Color.White;
        _katmanEslemeButonu.ForeColor = Color.FromArgb(32, 36, 42);
        _katmanEslemeButonu.Font = new Font(Sabitler.K, 9f);
        _katmanEslemeButonu.Margin = new Padding(0, 2, 0, 2);
        _katmanEslemeButonu.UseVisualStyleBackColor = false;
        _katmanEslemeButonu.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
        _katmanEslemeButonu.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
        _katmanEslemeButonu.Click += KatmanEslemeTiklandi;
        _katmanEslemeButonu.Name = Sabitler.aGs;
        _katmanEslemeButonu.TabIndex = 7;

        _birimSatiri.Controls.Add(_birimEtiketi);
        _birimSatiri.Controls.Add(_birimKutusu);
        _birimSatiri.Location = new Point(0, 0);
        _birimSatiri.AutoSize = true;
        _birimSatiri.WrapContents = false;
        _birimSatiri.Margin = new Padding(0);
        _birimSatiri.Size = new Size(200, 100);
        _birimSatiri.Name = Sabitler.aGT;
        _birimSatiri.TabIndex = 7;

        _birimEtiketi.Location = new Point(0, 0);
        _birimEtiketi.Text = Sabitler.aGt;
        _birimEtiketi.Size = new Size(100, 24);
        _birimEtiketi.Font = new Font(Sabitler.K, 9f);
        _birimEtiketi.ForeColor = Color.FromArgb(32, 36, 42);
        _birimEtiketi.TextAlign = ContentAlignment.MiddleLeft;
        _birimEtiketi.Margin = new Padding(0, 4, 4, 0);
        _birimEtiketi.Name = Sabitler.aGU;
        _birimEtiketi.TabIndex = 0;

        _birimKutusu.Location = new Point(0, 0);
        _birimKutusu.Size = new Size(200, 23);
        _birimKutusu.Font = new Font(Sabitler.K, 9f);
        _birimKutusu.DropDownStyle = ComboBoxStyle.DropDownList;
        _birimKutusu.Name = Sabitler.aGu;
        _birimKutusu.TabIndex = 1;

        _ayirici2.Location = new Point(0, 0);
        _ayirici2.Size = new Size(200, 1);
        _ayirici2.Dock = DockStyle.Top;
        _ayirici2.BackColor = Color.FromArgb(214, 218, 224);
        _ayirici2.Margin = new Padding(0, 6, 0, 6);
        _ayirici2.Name = Sabitler.rE;
        _ayirici2.TabIndex = 5;

        _uygulaButonu.Location = new Point(0, 0);
        _uygulaButonu.Text = Sabitler.aFj;
        _uygulaButonu.Size = new Size(300, 46);
        _uygulaButonu.FlatStyle = FlatStyle.Flat;
        _uygulaButonu.BackColor = Color.FromArgb(28, 86, 148);
        _uygulaButonu.ForeColor = Color.White;
        _uygulaButonu.Font = new Font(Sabitler.fS, 9f);
        _uygulaButonu.Margin = new Padding(0, 2, 0, 2);
        _uygulaButonu.UseVisualStyleBackColor = false;
        _uygulaButonu.FlatAppearance.BorderColor = Color.FromArgb(28, 86, 148);
        _uygulaButonu.FlatAppearance.MouseOverBackColor = Color.FromArgb(38, 106, 176);
        _uygulaButonu.Click += UygulaTiklandi;
        _uygulaButonu.Name = Sabitler.aGV;
        _uygulaButonu.TabIndex = 6;

        _durumEtiketi.Location = new Point(0, 0);
        _durumEtiketi.AutoSize = false;
        _durumEtiketi.Size = new Size(340, 92);
        _durumEtiketi.Font = new Font(Sabitler.K, 9f);
        _durumEtiketi.ForeColor = Color.FromArgb(28, 86, 148);
        _durumEtiketi.Text = "";
        _durumEtiketi.Name = Sabitler.aGv;
        _durumEtiketi.TabIndex = 7;

        _kaynakEtiketi.Location = new Point(0, 0);
        _kaynakEtiketi.AutoSize = true;
        _kaynakEtiketi.MaximumSize = new Size(340, 0);
        _kaynakEtiketi.Font = new Font(Sabitler.K, 8.5f);
        _kaynakEtiketi.ForeColor = Color.FromArgb(28, 86, 148);
        _kaynakEtiketi.Text = Sabitler.aGW;
        _kaynakEtiketi.Name = Sabitler.aGw;
        _kaynakEtiketi.TabIndex = 17;

        _ayirici3.Location = new Point(0, 0);
        _ayirici3.Size = new Size(200, 1);
        _ayirici3.Dock = DockStyle.Top;
        _ayirici3.BackColor = Color.FromArgb(214, 218, 224);
        _ayirici3.Margin = new Padding(0, 6, 0, 6);
        _ayirici3.Name = Sabitler.WZ;
        _ayirici3.TabIndex = 8;

        _gelismisKutusu.Location = new Point(0, 0);
        _gelismisKutusu.Text = Sabitler.aGX;
        _gelismisKutusu.AutoSize = true;
        _gelismisKutusu.Font = new Font(Sabitler.K, 8.5f);
        _gelismisKutusu.CheckedChanged += GelismisDegisti;
        _gelismisKutusu.Size = new Size(104, 24);
        _gelismisKutusu.Name = Sabitler.aGx;
        _gelismisKutusu.TabIndex = 9;

        _gelismisPaneli.Controls.Add(_sdsSatiri);
        _gelismisPaneli.Controls.Add(_kolAciklamasi);
        _gelismisPaneli.Controls.Add(_kolEtiketi);
        _gelismisPaneli.Controls.Add(_grupRijitligiKutusu);
        _gelismisPaneli.Controls.Add(_rijitlikAciklamasi);
        _gelismisPaneli.Controls.Add(_rijitlikEtiketi);
        _gelismisPaneli.Controls.Add(_katmanSatiri);
        _gelismisPaneli.Controls.Add(_kopyalaButonu);
        _gelismisPaneli.Location = new Point(0, 0);
        _gelismisPaneli.FlowDirection = FlowDirection.TopDown;
        _gelismisPaneli.WrapContents = false;
        _gelismisPaneli.AutoSize = true;
        _gelismisPaneli.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        _gelismisPaneli.Size = new Size(355, 100);
        // Advanced options start hidden until the check box is ticked.
        _gelismisPaneli.Visible = false;
        _gelismisPaneli.Name = Sabitler.SZ;
        _gelismisPaneli.TabIndex = 10;

        _sdsSatiri.Controls.Add(_sdsEtiketi);
        _sdsSatiri.Controls.Add(_sdsKutusu);
        _sdsSatiri.Location = new Point(0, 0);
        _sdsSatiri.AutoSize = true;
        _sdsSatiri.WrapContents = false;
        _sdsSatiri.Margin = new Padding(0);
        _sdsSatiri.Size = new Size(200, 100);
        _sdsSatiri.Name = Sabitler.aGY;
        _sdsSatiri.TabIndex = 0;

        _sdsEtiketi.Location = new Point(0, 0);
        _sdsEtiketi.Text = Sabitler.aGy;
        _sdsEtiketi.Size = new Size(150, 24);
        _sdsEtiketi.Font = new Font(Sabitler.K, 9f);
        _sdsEtiketi.ForeColor = Color.FromArgb(32, 36, 42);
        _sdsEtiketi.TextAlign = ContentAlignment.MiddleLeft;
        _sdsEtiketi.Margin = new Padding(0, 4, 4, 0);
        _sdsEtiketi.Name = Sabitler.aGZ;
        _sdsEtiketi.TabIndex = 0;

        _sdsKutusu.Location = new Point(0, 0);
        _sdsKutusu.DecimalPlaces = 3;
        _sdsKutusu.Increment = new decimal(new[] { 5, 0, 0, 131072 });
        _sdsKutusu.Maximum = new decimal(new[] { 3, 0, 0, 0 });
        _sdsKutusu.Minimum = new decimal(new[] { 0, 0, 0, 0 });
        _sdsKutusu.Size = new Size(90, 23);
        _sdsKutusu.Font = new Font(Sabitler.K, 9f);
        _sdsKutusu.Margin = new Padding(0, 2, 0, 2);
        _sdsKutusu.Value = new decimal(new[] { 0, 0, 0, 0 });
        _sdsKutusu.Enter += SdsKutusuGirildi;
        _sdsKutusu.Click += SdsKutusuTiklandi;
        _sdsKutusu.Name = Sabitler.aGz;
        _sdsKutusu.TabIndex = 1;

        _kolAciklamasi.Location = new Point(0, 0);
        _kolAciklamasi.Text = Sabitler.agA;
        _kolAciklamasi.Font = new Font(Sabitler.K, 8.25f);
        _kolAciklamasi.ForeColor = Color.FromArgb(118, 126, 136);
        _kolAciklamasi.AutoSize = false;
        _kolAciklamasi.Size = new Size(100, 32);
        _kolAciklamasi.Dock = DockStyle.Top;
        _kolAciklamasi.Margin = new Padding(0, 0, 0, 6);
        _kolAciklamasi.Name = Sabitler.cB;
        _kolAciklamasi.TabIndex = 1;

        _kolEtiketi.Location = new Point(0, 0);
        _kolEtiketi.AutoSize = true;
        _kolEtiketi.Font = new Font(Sabitler.K, 8.5f);
        _kolEtiketi.ForeColor = Color.FromArgb(28, 86, 148);
        _kolEtiketi.MaximumSize = new Size(280, 0);
        _kolEtiketi.Text = "";
        _kolEtiketi.Size = new Size(100, 23);
        _kolEtiketi.Name = Sabitler.aga;
        _kolEtiketi.TabIndex = 2;

        _grupRijitligiKutusu.Location = new Point(0, 0);
        _grupRijitligiKutusu.Text = Sabitler.agB;
        _grupRijitligiKutusu.AutoSize = true;
        _grupRijitligiKutusu.Font = new Font(Sabitler.K, 9f);
        // Group stiffness is on by default, so Dagit uses it whenever soil is defined.
        _grupRijitligiKutusu.Checked = true;
        _grupRijitligiKutusu.Size = new Size(104, 24);
        _grupRijitligiKutusu.Name = Sabitler.agb;
        _grupRijitligiKutusu.TabIndex = 3;

        _rijitlikAciklamasi.Location = new Point(0, 0);
        _rijitlikAciklamasi.Text = Sabitler.agC;
        _rijitlikAciklamasi.Font = new Font(Sabitler.K, 8.25f);
        _rijitlikAciklamasi.ForeColor = Color.FromArgb(118, 126, 136);
        _rijitlikAciklamasi.AutoSize = false;
        _rijitlikAciklamasi.Size = new Size(100, 32);
        _rijitlikAciklamasi.Dock = DockStyle.Top;
        _rijitlikAciklamasi.Margin = new Padding(0, 0, 0, 6);
        _rijitlikAciklamasi.Name = Sabitler.cd;
        _rijitlikAciklamasi.TabIndex = 4;

        _rijitlikEtiketi.Location = new Point(0, 0);
        _rijitlikEtiketi.AutoSize = true;
        _rijitlikEtiketi.Font = new Font(Sabitler.K, 8.5f);
        _rijitlikEtiketi.ForeColor = Color.FromArgb(28, 86, 148);
        _rijitlikEtiketi.MaximumSize = new Size(320, 0);
        _rijitlikEtiketi.Text = "";
        _rijitlikEtiketi.Size = new Size(100, 23);
        _rijitlikEtiketi.Name = Sabitler.agc;
        _rijitlikEtiketi.TabIndex = 5;

        _katmanSatiri.Controls.Add(_katmanEtiketi);
        _katmanSatiri.Controls.Add(_katmanKutusu);
        _katmanSatiri.Location = new Point(0, 0);
        _katmanSatiri.AutoSize = true;
        _katmanSatiri.WrapContents = false;
        _katmanSatiri.Margin = new Padding(0);
        _katmanSatiri.Size = new Size(200, 100);
        _katmanSatiri.Name = Sabitler.agD;
        _katmanSatiri.TabIndex = 6;

        _katmanEtiketi.Location = new Point(0, 0);
        _katmanEtiketi.Text = Sabitler.agd;
        _katmanEtiketi.Size = new Size(110, 24);
        _katmanEtiketi.Font = new Font(Sabitler.K, 9f);
        _katmanEtiketi.ForeColor = Color.FromArgb(32, 36, 42);
        _katmanEtiketi.TextAlign = ContentAlignment.MiddleLeft;
        _katmanEtiketi.Margin = new Padding(0, 4, 4, 0);
        _katmanEtiketi.Name = Sabitler.agE;
        _katmanEtiketi.TabIndex = 0;

        _katmanKutusu.Location = new Point(0, 0);
        _katmanKutusu.Size = new Size(200, 23);
        _katmanKutusu.Font = new Font(Sabitler.K, 9f);
        _katmanKutusu.DropDownStyle = ComboBoxStyle.DropDownList;
        _katmanKutusu.Name = Sabitler.age;
        _katmanKutusu.TabIndex = 1;

        _kopyalaButonu.Location = new Point(0, 0);
        _kopyalaButonu.Text = Sabitler.agF;
        _kopyalaButonu.Size = new Size(230, 28);
        _kopyalaButonu.FlatStyle = FlatStyle.Flat;
        _kopyalaButonu.BackColor = Color.White;
        _kopyalaButonu.ForeColor = Color.FromArgb(32, 36, 42);
        _kopyalaButonu.Font = new Font(Sabitler.K, 9f);
        _kopyalaButonu.Margin = new Padding(0, 2, 0, 2);
        _kopyalaButonu.UseVisualStyleBackColor = false;
        _kopyalaButonu.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
        _kopyalaButonu.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
        _kopyalaButonu.Click += KopyalaTiklandi;
        _kopyalaButonu.Name = Sabitler.aeX;
        _kopyalaButonu.TabIndex = 7;

        // Dock layout processes controls from the last added to the first. The notes box and
        // summary take the bottom and top edges, and the pile table, added first, fills the
        // remaining space.
        _sagPanel.Controls.Add(_kazikTablosu);
        _sagPanel.Controls.Add(_notKutusu);
        _sagPanel.Controls.Add(_ozetEtiketi);
        _sagPanel.Location = new Point(0, 0);
        _sagPanel.Dock = DockStyle.Fill;
        _sagPanel.Padding = new Padding(4);
        _sagPanel.Size = new Size(200, 100);
        _sagPanel.Name = Sabitler.aeY;
        _sagPanel.TabIndex = 0;

        _kazikTablosu.Location = new Point(0, 0);
        _kazikTablosu.Dock = DockStyle.Fill;
        _kazikTablosu.ReadOnly = true;
        _kazikTablosu.AllowUserToAddRows = false;
        _kazikTablosu.AllowUserToDeleteRows = false;
        _kazikTablosu.RowHeadersVisible = false;
        _kazikTablosu.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        _kazikTablosu.Font = new Font(Sabitler.K, 8.5f);
        _kazikTablosu.BackgroundColor = Color.White;
        _kazikTablosu.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        _kazikTablosu.Size = new Size(240, 150);
        _kazikTablosu.Name = Sabitler.agf;
        _kazikTablosu.TabIndex = 0;

        _notKutusu.Location = new Point(0, 0);
        _notKutusu.Multiline = true;
        _notKutusu.ReadOnly = true;
        _notKutusu.Dock = DockStyle.Bottom;
        _notKutusu.Size = new Size(100, 190);
        _notKutusu.ScrollBars = ScrollBars.Vertical;
        _notKutusu.Font = new Font(Sabitler.HN, 9f);
        _notKutusu.Name = Sabitler.bD;
        _notKutusu.TabIndex = 1;

        _ozetEtiketi.Location = new Point(0, 0);
        _ozetEtiketi.Dock = DockStyle.Top;
        _ozetEtiketi.AutoSize = false;
        _ozetEtiketi.Size = new Size(100, 46);
        _ozetEtiketi.BackColor = Color.White;
        _ozetEtiketi.ForeColor = Color.FromArgb(28, 86, 148);
        _ozetEtiketi.Font = new Font(Sabitler.fS, 10f);
        _ozetEtiketi.TextAlign = ContentAlignment.MiddleLeft;
        _ozetEtiketi.Padding = new Padding(10, 4, 6, 4);
        _ozetEtiketi.Text = Sabitler.agG;
        _ozetEtiketi.Name = Sabitler.sC;
        _ozetEtiketi.TabIndex = 2;

        Dock = DockStyle.Fill;
        BackColor = Color.FromArgb(247, 248, 250);
        Size = new Size(1200, 700);
        // The split distance is applied on Load rather than here, when the control has its real
        // size.
        Load += SekmeYuklendi;
        Controls.Add(_bolme);
        Name = Sabitler.agg;
        ((ISupportInitialize)_kazikTablosu).EndInit();
        ((ISupportInitialize)_sdsKutusu).EndInit();
        ((ISupportInitialize)_yukTablosu).EndInit();
        ((ISupportInitialize)_bolme).EndInit();
        // Child containers resume first and the outer split and control last, so parents lay out
        // with their children already measured.
        _yukDosyasiSatiri.ResumeLayout(false);
        _yukDosyasiSatiri.PerformLayout();
        _ayirici1.ResumeLayout(false);
        _ayirici1.PerformLayout();
        _planDosyasiSatiri.ResumeLayout(false);
        _planDosyasiSatiri.PerformLayout();
        _birimSatiri.ResumeLayout(false);
        _birimSatiri.PerformLayout();
        _sdsSatiri.ResumeLayout(false);
        _sdsSatiri.PerformLayout();
        _katmanSatiri.ResumeLayout(false);
        _katmanSatiri.PerformLayout();
        _elleGirisPaneli.ResumeLayout(false);
        _elleGirisPaneli.PerformLayout();
        _dosyaPaneli.ResumeLayout(false);
        _dosyaPaneli.PerformLayout();
        _ayirici2.ResumeLayout(false);
        _ayirici2.PerformLayout();
        _ayirici3.ResumeLayout(false);
        _ayirici3.PerformLayout();
        _gelismisPaneli.ResumeLayout(false);
        _gelismisPaneli.PerformLayout();
        _solPanel.ResumeLayout(false);
        _solPanel.PerformLayout();
        _sagPanel.ResumeLayout(false);
        _sagPanel.PerformLayout();
        _bolme.Panel1.ResumeLayout(false);
        _bolme.Panel2.ResumeLayout(false);
        _bolme.ResumeLayout(false);
        ResumeLayout(false);
        PerformLayout();
    }
    /// <summary>
    /// Writes one load set into grid row i, addressing cells by the column names from the
    /// constructor; i must be 0 to 3.
    /// </summary>
    private void SatiraYaz(int i, YapiYuku j)
    {
        _yukTablosu.Rows[i].Cells[Sabitler.Vd].Value = j.VKn.ToString(Sabitler.Bi);
        _yukTablosu.Rows[i].Cells[Sabitler.aBv].Value = j.MxKnM.ToString(Sabitler.Bi);
        _yukTablosu.Rows[i].Cells[Sabitler.aBw].Value = j.MyKnM.ToString(Sabitler.Bi);
        _yukTablosu.Rows[i].Cells[Sabitler.aFB].Value = j.HxKn.ToString(Sabitler.Bi);
        _yukTablosu.Rows[i].Cells[Sabitler.aFC].Value = j.HyKn.ToString(Sabitler.Bi);
        _yukTablosu.Rows[i].Cells[Sabitler.aBx].Value = j.TKnM.ToString(Sabitler.Bi);
    }
    /// <summary>
    /// Builds a new load set from row i. Each of the six values goes through HucreDegeri.
    /// </summary>
    private YapiYuku SatirdanOku(int i)
    {
        return new YapiYuku
        {
            VKn = HucreDegeri(Sabitler.Vd, i),
            MxKnM = HucreDegeri(Sabitler.aBv, i),
            MyKnM = HucreDegeri(Sabitler.aBw, i),
            HxKn = HucreDegeri(Sabitler.aFB, i),
            HyKn = HucreDegeri(Sabitler.aFC, i),
            TKnM = HucreDegeri(Sabitler.aBx, i),
        };
    }
    private double HucreDegeri(string i, int j)
    {
        // Cell text is parsed with ZeminSekmesi.SayiOku; an empty cell is read as Sabitler.Bq, and
        // text it cannot parse counts as 0.
        return ZeminSekmesi.SayiOku(_yukTablosu.Rows[j].Cells[i].Value?.ToString() ?? Sabitler.Bq) ?? 0.0;
    }
}
