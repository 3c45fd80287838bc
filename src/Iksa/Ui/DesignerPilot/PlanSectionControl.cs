/*
 * Turns a DXF drawing into plan pieces for the project and lists those pieces in a grid next to a
 * drawing canvas; it also edits the inclinometer pile numbers of each section. Bind must run
 * first: it stores the project and the dirty callback, which most handlers then use through
 * `_project!`. Each edit follows the same steps: change `_project.Plan`, call the dirty callback,
 * then call Yenile. Yenile rebuilds the section combo, the grid, the canvas, the button states and
 * the status line. Grid rows are added in the same order as `Plan.Parcalar`, so a row index
 * doubles as a piece index. `_guncelleniyor` stops event handlers from reacting while the code
 * itself changes controls.
 */
using System.Globalization;
using QuadeLin.Ortak;
using Iksa.Core.Domain;
using Iksa.Core.Services;
using Iksa.Core.Services.Drawing;

namespace Iksa.Ui.DesignerPilot;

/// <summary>
/// "Plan ve Kesitler" sekmesi — kullanıcı AutoCAD/SketchUp çıktısı bir DXF veriyor,
/// çizimden seçilen çizgilerden cephe plan koordinatları oluşturuluyor; kullanıcı hangi
/// çizginin hangi cepheye ait olduğunu seçiyor (çizimden veya koordinat girerek).
/// </summary>
public sealed partial class PlanSectionControl : UserControl
{
    private ProjectModel? _project;
    private Action? _dirty;
    /// <summary>
    /// Drawing from the last accepted import; stays null until a DXF is read and its unit is
    /// confirmed, and several buttons depend on it.
    /// </summary>
    private CizimOkumaSonucu? _cizim;
    /// <summary>
    /// Set while controls are filled in code, so that selection, edit and unit events raised by
    /// those changes are ignored.
    /// </summary>
    private bool _guncelleniyor;

    public PlanSectionControl()
    {
        InitializeComponent();
        if (_cmbBirim.SelectedIndex < 0 && _cmbBirim.Items.Count > 0)
        {
            _cmbBirim.SelectedIndex = 0;
        }
        // The canvas raises this when a line is clicked in selection mode; the handler turns that
        // line into a plan piece.
        _tuval.CizgiSecildi += CepheSecimDialoguAc;
    }

    public void Bind(ProjectModel project, Action markDirty)
    {
        _project = project;
        _dirty = markDirty;
        _tuval.Baglan(project);
        Yenile();
    }

    private void BtnDxfAc_Click(object? sender, EventArgs e)
    {
        using var dlg = new OpenFileDialog
        {
            Title = OrtakDil.Metin("DXF çizimi seçiniz"),
            Filter = OrtakDil.Metin("AutoCAD DXF dosyası|*.dxf;*.DXF|Tüm dosyalar|*.*"),
        };
        if (dlg.ShowDialog(this) != DialogResult.OK) { return; }

        // If the read fails, Hata is set and the handler stops before any project state changes.
        var oku = DxfOkuyucu.Oku(dlg.FileName);
        if (oku.Hata is not null)
        {
            OrtakMesaj.Goster(this, oku.Hata, "Çizim okunamadı", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }
        // The unit dialog gets the longest line length in raw drawing units (0 when there are no
        // lines). It gets the detected unit only when detection was not ambiguous.
        using var birimDlg = new Controls.CizimBirimiDialog(
            oku.Dogrular.Count > 0 ? oku.Dogrular.Max(d => d.BoyM) : 0,
            oku.BirimBelirsiz ? null : oku.Birim,
            Path.GetFileName(dlg.FileName));
        if (birimDlg.ShowDialog(this) != DialogResult.OK)
        {
            SetInfo("Çizim birimi onaylanmadı; cephe oluşturulmadı.", Color.DimGray);
            return;
        }
        // Only pieces flagged CizimdenGeldi are counted; pieces added by coordinates are never
        // offered for removal.
        var mevcut = _project!.Plan.Parcalar.Count(p => p.CizimdenGeldi);
        if (mevcut > 0)
        {
            var soru = OrtakMesaj.Goster(this,
                Dil.C("Projede daha önce DXF'den otomatik oluşturulmuş {0} cephe geometrisi var ", mevcut) +
                "(" + _project!.Plan.KaynakDosya + ").\n\n" +
                $"Evet = Bunları silip bu çizimden YENİ cepheler oluştur (önerilen — eskiyi silmiyor, yan yana bindirmiyoruz).\n" +
                $"Hayır = İptal; çizimi ekleme.",
                "Önceki cephe sonuçları",
                MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (soru == DialogResult.Cancel) { SetInfo("İptal edildi.", Color.DimGray); return; }
            // Yes clears the earlier drawing-based pieces; No falls through and loads the new
            // drawing on top of them.
            if (soru == DialogResult.Yes)
            {
                var temizlenen = _project!.Plan.CizimdenGelenleriTemizle();
                SetInfo(Dil.C("{0} önceki otomatik cephe sonucu silindi; şimdi yeni çizim geliştirilecek.", temizlenen), Color.DimGray);
            }
        }

        _cizim = oku;
        // The factor from the dialog turns drawing units into metres; every coordinate taken from
        // this drawing is multiplied by it.
        _cizim.MetreCarpani = birimDlg.MetreCarpani;
        _project!.Plan.KaynakDosya = Path.GetFileName(dlg.FileName);
        _cmbBirim.Enabled = true;
        // The flag keeps the index change below from running the rescale in
        // CmbBirim_SelectedIndexChanged, since the factor was just set directly.
        _guncelleniyor = true;
        _cmbBirim.SelectedIndex = birimDlg.BirimAdi switch { "Santimetre" => 1, "Milimetre" => 2, "İnç" => 3, "Fit" => 4, _ => 0 };
        _guncelleniyor = false;
        _tuval.CizimiAyarla(_cizim);
        _dirty?.Invoke();
        Yenile();
    }

    private void CmbBirim_SelectedIndexChanged(object? sender, EventArgs e)
    {
        if (_cizim is null || _guncelleniyor) { return; }
        var eski = _cizim.MetreCarpani;
        // Indexes follow the item order in the unit combo. Each maps to metres per drawing unit,
        // e.g. index 2 → 0.001.
        var yeni = _cmbBirim.SelectedIndex switch { 1 => 0.01, 2 => 0.001, 3 => 0.0254, 4 => 0.3048, _ => 1.0 };
        if (Math.Abs(eski - yeni) < 1.0e-15) { return; }
        _cizim.MetreCarpani = yeni;
        // Stored pieces are already in metres under the old factor, so they are scaled by the
        // ratio. Example: going from metres (1.0) to centimetres (0.01) gives 0.01, so a 5.00 m
        // coordinate becomes 0.05 m.
        var guncellenen = _project?.Plan.CizimdenGelenleriOlcekle(yeni / eski) ?? 0;
        if (guncellenen > 0)
        {
            PlanGeometrisi.CepheBoylariniGuncelle(_project!);
            OrtakMesaj.Goster(
                this,
                Dil.C("{0} otomatik cephenin boyu seçilen metrik birime göre yeniden ölçeklendi.\n\n", guncellenen) +
                "Elle girilmiş kazık sayısı korunur. Çizim eni ile cephe boyu farklı okunuyorsa DXF/AutoCAD ölçü birimi kontrol edilmelidir.",
                "Çizim ölçeği güncellendi",
                MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        _tuval.CizimiAyarla(_cizim);
        _dirty?.Invoke();
        Yenile();
    }

    private void BtnSecimModu_Click(object? sender, EventArgs e)
    {
        if (_cizim is null) { return; }
        // Selection mode stays on until a line is picked; CepheSecimDialoguAc turns it off and
        // re-enables the button.
        _tuval.SecimModu = true;
        _btnSecimModu.Enabled = false;
        SetInfo("pencereyi kapat, adını yaz ve boyu ≈ ölçeğe uyan yarı çizgiyi tıklayın; boy tablodan düzelir.", Color.FromArgb(28, 86, 148));
        _tuval.Focus();
    }

    private void CepheSecimDialoguAc(object? sender, CizimDogrusu dogru)
    {
        _tuval.SecimModu = false;
        _btnSecimModu.Enabled = _cizim is not null;
        var olcek = _cizim?.MetreCarpani ?? 1;
        // Drawing units times the factor give metres, e.g. 2500 units × 0.001 = 2.5 m; the same
        // factor is applied to both endpoints below.
        var boyM = dogru.BoyM * olcek;
        using var dlg = new Controls.CepheSecimDialog(_project!, boyM);
        // Nothing is added when the dialog is cancelled or no facade number was chosen.
        if (dlg.ShowDialog(this) != DialogResult.OK || dlg.SeciliCepheNo is null) { SetInfo("Seçim iptal edildi.", Color.DimGray); return; }
        _project!.Plan.Parcalar.Add(new PlanParcasi
        {
            CepheNo = dlg.SeciliCepheNo.Value,
            X1 = dogru.X1 * olcek, Y1 = dogru.Y1 * olcek,
            X2 = dogru.X2 * olcek, Y2 = dogru.Y2 * olcek,
            Yerlesim = KazikYerlesimi.Otomatik,
            CizimdenGeldi = true,
        });
        CepheBoyKontrolu();
        _dirty?.Invoke();
        Yenile();
    }

    private void BtnKoordinatliCepheEkle_Click(object? sender, EventArgs e)
    {
        using var dlg = new Controls.KoordinatliCepheDialog(_project!);
        if (dlg.ShowDialog(this) != DialogResult.OK || dlg.Parca is null) { return; }
        _project!.Plan.Parcalar.Add(dlg.Parca);
        CepheBoyKontrolu();
        _dirty?.Invoke();
        Yenile();
    }

    private void CepheBoyKontrolu()
    {
        // Returns one tuple per recomputed entry; with an empty list no message is shown.
        var geometri = PlanGeometrisi.CepheBoylariniGuncelle(_project!);
        if (geometri.Count == 0) { return; }
        var detaylar = geometri.Select(t => $"• {t.Item1}: {t.Item2:0.00} m → {t.Item3:0.00}").ToList();
        OrtakMesaj.Goster(this,
            "Koordinatlardan boy ve kazık sayısı otomatik hesaplandı:\n\n" +
            string.Join("\n", detaylar) +
            "\n\nGerekirse tablodan düzeltebilirsiniz.",
            "Boy ve kazık sayısı hesaplandı",
            MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    private PlanParcasi? SeciliParca()
    {
        if (_project is null || _dgvCepheler.CurrentRow is null) { return null; }
        var i = _dgvCepheler.CurrentRow.Index;
        // Relies on Yenile adding rows in `Parcalar` order; an out-of-range index gives null
        // instead of throwing.
        return i >= 0 && i < _project.Plan.Parcalar.Count ? _project.Plan.Parcalar[i] : null;
    }

    private void Konumla(KazikYerlesimi mod)
    {
        var parca = SeciliParca();
        if (parca is null) { return; }
        parca.Yerlesim = mod;
        _dirty?.Invoke();
        Yenile();
    }

    private void BtnBirlestir_Click(object? sender, EventArgs e)
    {
        if (_project is null) { return; }
        // -1 means no current row; the plan's own check rejects invalid indexes before Birlestir
        // runs.
        var i = _dgvCepheler.CurrentRow?.Index ?? -1;
        if (!_project.Plan.BirlestirilebilirMi(i)) { return; }
        _project.Plan.Birlestir(i);
        _dirty?.Invoke();
        Yenile();
    }

    private void BtnAyir_Click(object? sender, EventArgs e)
    {
        if (_project is null) { return; }
        var i = _dgvCepheler.CurrentRow?.Index ?? -1;
        if (!_project.Plan.AyrilabilirMi(i)) { return; }
        _project.Plan.Ayir(i);
        _dirty?.Invoke();
        Yenile();
    }

    private void DgvCepheler_CellEndEdit(object? sender, DataGridViewCellEventArgs e)
    {
        // Edits raised while Yenile refills the grid are ignored; row indexes outside the piece
        // list are skipped.
        if (_guncelleniyor || _project is null) { return; }
        if (e.RowIndex < 0 || e.RowIndex >= _project.Plan.Parcalar.Count) { return; }
        var metin = _dgvCepheler.Rows[e.RowIndex].Cells["_clmKazi"].Value?.ToString()?.Trim() ?? string.Empty;
        // Dots become commas and the text is parsed with tr-TR, where the comma is the decimal
        // mark, so "3.5" → "3,5" → 3.5. Text that does not parse, or values not strictly between
        // 0.01 and 100, store 0. Yenile then shows the section's excavation height marked as
        // automatic.
        _project.Plan.Parcalar[e.RowIndex].KaziDerinligiM =
            double.TryParse(metin.Replace('.', ','), NumberStyles.Any, new CultureInfo("tr-TR"), out var kazi) && kazi > 0.01 && kazi < 100
                ? kazi : 0;
        _dirty?.Invoke();
        // The rebuild is queued until the edit event has finished, so the grid is not cleared
        // while it is still ending the cell edit.
        BeginInvoke(new Action(Yenile));
    }

    private void DgvCepheler_SelectionChanged(object? sender, EventArgs e)
    {
        if (!_guncelleniyor)
        {
            DugmeleriGuncelle();
        }
    }

    private void BtnKonum1_Click(object? sender, EventArgs e) => Konumla(KazikYerlesimi.Otomatik);
    private void BtnKonum2_Click(object? sender, EventArgs e) => Konumla(KazikYerlesimi.TamBoy);
    private void BtnKonum3_Click(object? sender, EventArgs e) => Konumla(KazikYerlesimi.Sikistirilmis);

    private void BtnCepheSilPlan_Click(object? sender, EventArgs e)
    {
        var parca = SeciliParca();
        if (parca is null || _project is null) { return; }
        _project.Plan.Parcalar.Remove(parca);
        CepheBoyKontrolu();
        _dirty?.Invoke();
        Yenile();
    }

    private void InklinoSectionlariDoldur()
    {
        if (_project is null) { return; }
        // The previous index is kept and clamped to the new count. Example: index 3 with only 2
        // sections left selects index 1; index -1 selects 0.
        var seciliIndex = _cmbDilim.SelectedIndex;
        _cmbDilim.Items.Clear();
        foreach (var section in _project.Sections)
        {
            _cmbDilim.Items.Add(section.Name);
        }
        if (_cmbDilim.Items.Count > 0)
        {
            // Changing SelectedIndex here runs CmbDilim_SelectedIndexChanged, which reloads the
            // text box from the section.
            _cmbDilim.SelectedIndex = Math.Clamp(seciliIndex < 0 ? 0 : seciliIndex, 0, _cmbDilim.Items.Count - 1);
        }
    }

    private ShoringSection? SeciliInklinoSection()
    {
        // Combo items are filled in `Sections` order, so the combo index is used directly as a
        // section index.
        return _project is not null && _cmbDilim.SelectedIndex >= 0 && _cmbDilim.SelectedIndex < _project.Sections.Count
            ? _project.Sections[_cmbDilim.SelectedIndex]
            : null;
    }

    private void CmbDilim_SelectedIndexChanged(object? sender, EventArgs e)
    {
        var section = SeciliInklinoSection();
        // Duplicates are dropped and numbers sorted, e.g. [75, 33, 33] → "33, 75"; with no section
        // the box shows 33.
        _txtInklino.Text = section is null
            ? "33"
            : string.Join(", ",
                section.InklinometreKazikNolari
                    .Distinct()
                    .OrderBy(n => n));
        // Editing is allowed only for the two listed wall types; a null section disables both
        // controls.
        var secilebilir = section?.WallType is WallType.Palplanche or WallType.KazikPerde;
        _txtInklino.Enabled = _btnInklinoSec.Enabled = secilebilir;
    }

    private void BtnInklinoSec_Click(object? sender, EventArgs e)
    {
        var section = SeciliInklinoSection();
        if (section is null || _project is null) { return; }

        // When the pile count is 0, only the lower bound of 1 is checked.
        var adet = KazikDizilimi.Adet(_project, section);
        var nolar = new List<int>();
        // Tokens may be separated by commas, semicolons or spaces, e.g. "33, 34;75" → 33, 34, 75.
        // The first invalid token aborts without saving anything. Empty text saves an empty list,
        // which removes tracking.
        foreach (var parca in _txtInklino.Text.Split([',', ';', ' '], StringSplitOptions.RemoveEmptyEntries))
        {
            if (!int.TryParse(parca.Trim(), out var no) || no < 1 || (adet > 0 && no > adet))
            {
                OrtakMesaj.Goster(this,
                    Dil.C("'{0}' geçerli bir kazık numarası değil.\n\nBu kesitten 1 ile {1} arasında bir kazık numarası girin.", parca, adet),
                    "Kazık numarası okunamadı",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (!nolar.Contains(no)) { nolar.Add(no); }
        }
        nolar.Sort();

        section.InklinometreKazikNolari = nolar;
        _dirty?.Invoke();
        SetInfo(
            nolar.Count == 0
                ? Dil.C("{0}: takip edilen kazık kaldırıldı.", section.Name)
                : Dil.C("{0} okundu ({1} kazık).", section.Name, nolar.Count),
            Theme.Accent);
    }

    public void Yenile()
    {
        if (_project is null) { return; }

        InklinoSectionlariDoldur();

        // Index of the selected row is saved so the same row can be re-selected after the grid is
        // rebuilt.
        var seciliIndex = _dgvCepheler.CurrentRow?.Index ?? -1;
        _guncelleniyor = true;
        _dgvCepheler.Rows.Clear();
        var geometri = PlanGeometrisi.Tumu(_project);
        // Step numbers are given in order of first appearance of each view key, and pieces sharing
        // a key share a number. Example: keys A, B, A → steps 1, 2, 1.
        var gorunusSira = new Dictionary<string, int>(StringComparer.Ordinal);
        foreach (var parca in _project.Plan.Parcalar)
        {
            var anahtar = PlanYerlesimi.GorunusAnahtari(parca);
            if (!gorunusSira.ContainsKey(anahtar))
            {
                gorunusSira[anahtar] = gorunusSira.Count + 1;
            }
        }
        foreach (var parca in _project.Plan.Parcalar)
        {
            var section = _project.Sections.FirstOrDefault(k => k.Number == parca.CepheNo);
            // Geometry is matched to its piece by reference, not by value equality.
            var geo = geometri.FirstOrDefault(g => ReferenceEquals(g.Parca, parca));
            _dgvCepheler.Rows.Add(
                section?.Name ?? Dil.C("Çeper {0}", parca.CepheNo),
                parca.BoyM.ToString("0.00"),
                parca.Yerlesim switch
                {
                    KazikYerlesimi.TamBoy => "Tam boy",
                    KazikYerlesimi.Sikistirilmis => "Sıkıştırılmış",
                    _ => "Otomatik"
                },
                geo is not null
                    ? geo.SilinenKazik > 0
                        ? Dil.C("{0} (−{1} silinen)", geo.Kaziklar.Count, geo.SilinenKazik)
                        : $"{geo.Kaziklar.Count} adet"
                    : "—",
                $"{gorunusSira[PlanYerlesimi.GorunusAnahtari(parca)]}. adım" + (_project.Plan.GorunusteAdet(parca) > 1 ? Dil.C(" (aynı noktaya {0} çizgi)", _project.Plan.GorunusteAdet(parca)) : string.Empty),
                parca.KaziDerinligiM > 0.000001 ? parca.KaziDerinligiM.ToString("0.00") : (section?.Excavation.Height ?? 0).ToString("0.00") + " otomatik",
                $"({parca.X1:0.00}, {parca.Y1:0.00}) → ({parca.X2:0.00}, {parca.Y2:0.00})");
        }
        // The selection is restored only if that row still exists; after a delete at the end,
        // nothing is selected.
        if (seciliIndex >= 0 && seciliIndex < _dgvCepheler.Rows.Count)
        {
            _dgvCepheler.CurrentCell = _dgvCepheler.Rows[seciliIndex].Cells[0];
            _dgvCepheler.Rows[seciliIndex].Selected = true;
        }
        // The flag is cleared before the button and summary updates, so later user selection
        // changes are handled again.
        _guncelleniyor = false;
        _tuval.Yenile();
        DugmeleriGuncelle();
        OzetBilgisiniYaz();
    }

    private void DugmeleriGuncelle()
    {
        var parca = SeciliParca();
        var var = parca is not null;
        _btnKonum1.Enabled = _btnKonum2.Enabled = _btnKonum3.Enabled = _btnCepheSilPlan.Enabled = var;
        // -1 is passed when no row is current; the plan's checks then disable split and merge.
        var secili = _dgvCepheler.CurrentRow?.Index ?? -1;
        _btnAyir.Enabled = _project is not null && _project.Plan.AyrilabilirMi(secili);
        _btnBirlestir.Enabled = _project is not null && _project.Plan.BirlestirilebilirMi(secili);
        // Picking is offered only with a loaded drawing and while selection mode is off.
        _btnSecimModu.Enabled = _cizim is not null && !_tuval.SecimModu;
    }

    private void OzetBilgisiniYaz()
    {
        if (_project is null) { return; }
        // One of three messages: nothing loaded, a drawing with no pieces yet, or totals for the
        // existing pieces.
        if (_cizim is null && _project.Plan.Parcalar.Count == 0)
        {
            SetInfo("Örnek DXF seçilmeden geçildi. Cephe çizimi isteğe bağlıdır; İksa hesabı kazıkları kesit/çizim geometrisine bağlı kullanmadan da yapabilirsiniz. İpucu: Automatik, X-Y, olcumes.dxf.", Color.DimGray);
            return;
        }
        if (_project.Plan.Parcalar.Count == 0)
        {
            SetInfo(Dil.C("{0} uzun çizgi bulundu. Cepheler sekmesini açın, boyu çizimdeki ölçeğe uyan çizgiyi seçin. ", _cizim!.Dogrular.Count) +
                Dil.C("Çizim birimi: {0}", _cmbBirim.Text), Color.FromArgb(28, 86, 148));
            return;
        }
        var cephe = _project.Plan.Parcalar.Select(p => p.CepheNo).Distinct().Count();
        var cizgi = PlanGeometrisi.Tumu(_project);
        var kazik = cizgi.Sum(c => c.Kaziklar.Count);
        var silinen = cizgi.Sum(c => c.SilinenKazik);
        // A section counts as unmatched when its plan length is at most 1e-6 m; any such section
        // turns the status line amber.
        var esleşmemiş = _project.Sections.Count(s => _project.Plan.CepheBoyu(s.Number) <= 1e-6);
        SetInfo(Dil.C("{0} çepheye, {1} çizgiye ", cephe, _project.Plan.Parcalar.Count) + Dil.C("{0} kazık.", kazik) +
            (silinen > 0 ? Dil.C(" ({0} tanesi çakıştığı için elendi", silinen) + ".)" : string.Empty) +
            (esleşmemiş > 0 ? Dil.C(" ⚠ {0} çeper hiçbir çizgiye oturmadı", esleşmemiş) + "." : " Tüm çeperlerin yeri DXF'ten geldi."),
            esleşmemiş > 0 ? Color.FromArgb(150, 100, 20) : Color.ForestGreen);
    }

    /// <summary>
    /// All status text goes to this one label; each call overwrites the previous message and its
    /// colour.
    /// </summary>
    private void SetInfo(string metin, Color renk)
    {
        _lblSure.Text = metin;
        _lblSure.ForeColor = renk;
    }
}
