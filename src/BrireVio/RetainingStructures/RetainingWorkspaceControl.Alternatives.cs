/*
 * Manages the list of wall alternatives (add, copy, delete, rename, select) and the dialogs that
 * rewrite the active wall: the design wizard, geotechnical soil import, DXF section import, the
 * point-table section editor and the settings. The shared state is `_data.Alternatives`, the
 * active wall `_wall` and `_data.ActiveAlternativeId`, which must change together. Most actions
 * that change the model follow the same order: change the model, push the active wall into the
 * editor with `LoadWallToInputs(false)`, mark the document with `Dirty()`, then `RefreshAll`. Add
 * and copy flush pending grid edits before they switch walls, so those edits land on the wall they
 * were typed for.
 */
using QuadeLin.Cizim;
using QuadeLin.Ortak;
using QuadeLin.Korelasyon.Ui;
using System.Data;
using System.Globalization;
using System.Text;
using System.Drawing.Imaging;

namespace BrireVio.RetainingStructures;

public sealed partial class RetainingWorkspaceControl : UserControl
{
    /// <summary>
    /// Gives a grid column the three-decimal format only when it holds at least one double, float
    /// or decimal and no other non-null value. A column with 1.5 and "abc" stays unformatted, and
    /// so does an all-null column. Integers count as non-numbers here, so an int column is left
    /// alone.
    /// </summary>
    private static void SayiSutunlariUcHane(DataGridView dg)
    {
        foreach (DataGridViewColumn c in dg.Columns)
        {
            var sayi = false;
            var metin = false;
            foreach (DataGridViewRow r in dg.Rows)
            {
                var v = r.Cells[c.Index].Value;
                if (v is null) continue;
                if (v is double or float or decimal) sayi = true;
                else metin = true;
            }
            if (sayi && !metin) c.DefaultCellStyle.Format = "0.000";
        }
    }

    private void AddAlternative()
    {
        // The number comes from the current count, not from the existing names: with two
        // alternatives the new one is named "D-03". Without an active wall, Sds falls back to 1.
        var w = new RetainingWallAlternative
        {
            Name = $"D-{_data.Alternatives.Count + 1:00}",
            Sds = _wall?.Sds ?? 1
        };
        RetainingMalzeme.YeniDuvaraUygula(w);
        RetainingGeometry.ApplyTemplate(w, RetainingTemplate.StoneKgm);
        _data.Alternatives.Add(w);
        // Pending cell edits go to the old wall before the new one is loaded into the editor.
        BekleyenTabloDuzenlemeleriniIsle();
        // SecVeYap makes the new wall active and loads it into the editor before the list and
        // views are refreshed.
        SecVeYap(w.Id, () => RefreshAll(false));
        Dirty();
    }

    private void CopyAlternative()
    {
        if (_wall is null) return;
        var copy = _wall.DeepClone();
        // NextCopyName gives a name no existing alternative uses, so the copy never shares its
        // source's name.
        copy.Name = NextCopyName(_wall.Name);
        _data.Alternatives.Add(copy);
        BekleyenTabloDuzenlemeleriniIsle();
        SecVeYap(copy.Id, () => RefreshAll(false));
        Dirty();
    }

    private void DeleteAlternative()
    {
        // At least one alternative must always remain, so deleting the last one is refused with a
        // message.
        if (_wall is null || _data.Alternatives.Count <= 1) { Mesaj.Show(this, "En az bir duvar alternatifi kalmalıdır."); return; }
        // Onayla defaults to No, so pressing Enter does not delete.
        if (!Onayla($"\"{_wall.Name}\" duvarı ve bütün girdileri silinecek.\n\nSilinsin mi?")) return;
        _data.Alternatives.Remove(_wall);
        // After removal, the first remaining alternative becomes active, whichever position the
        // deleted one had, and its inputs are loaded into the editor.
        _wall = _data.Alternatives[0];
        _data.ActiveAlternativeId = _wall.Id;
        LoadWallToInputs(false);
        RefreshAll(false);
        Dirty();
    }

    private void RefreshAlternativeList()
    {
        // The highlighted entry falls back from the active wall to the stored active id, then to
        // Guid.Empty when neither exists.
        _cephe.Kur(_data.Alternatives, _wall?.Id ?? _data.ActiveAlternativeId ?? Guid.Empty);
    }

    /// <summary>
    /// Switches the active wall only when the id matches an alternative; an unknown id does nothing
    /// and the action is not run. The editor is reloaded only on a real change, so reselecting the
    /// current wall keeps its editor state, and the action then runs against whichever wall is
    /// active.
    /// </summary>
    private void SecVeYap(Guid id, Action islem)
    {
        var w = _data.Alternatives.FirstOrDefault(x => x.Id == id);
        if (w is null) return;
        if (!ReferenceEquals(w, _wall))
        {
            _wall = w;
            _data.ActiveAlternativeId = w.Id;
            LoadWallToInputs(false);
        }
        islem();
    }

    private void AdDegistir(Guid id)
    {
        var w = _data.Alternatives.FirstOrDefault(x => x.Id == id);
        if (w is null) return;
        // A small modal rename dialog. Closing it without OK, or entering a blank or
        // whitespace-only name, leaves the name unchanged.
        using var f = new Form { Text = "Cephe adı", StartPosition = FormStartPosition.CenterParent, Size = new Size(360, 150), FormBorderStyle = FormBorderStyle.FixedDialog, MaximizeBox = false, MinimizeBox = false };
        var txt = new TextBox { Text = w.Name, Dock = DockStyle.Top, Margin = new Padding(12) };
        var tamam = new Button { Text = "Tamam", Dock = DockStyle.Top, Height = 34 };
        tamam.Click += (_, _) => { f.DialogResult = DialogResult.OK; f.Close(); };
        var panel = new Panel { Dock = DockStyle.Fill, Padding = new Padding(14) };
        panel.Controls.Add(tamam);
        // The text box is added after the button, so under WinForms docking order it sits above
        // the button.
        panel.Controls.Add(txt);
        f.Controls.Add(panel);
        if (f.ShowDialog(this) != DialogResult.OK) return;
        var isim = txt.Text.Trim();
        if (isim.Length == 0) return;
        w.Name = isim;
        RefreshAlternativeList();
        Dirty();
    }

    /// <summary>
    /// Appends "-K" plus the first free number from 2, comparing names exactly and
    /// case-sensitively. "Wall" becomes "Wall-K2", or "Wall-K3" if "Wall-K2" is taken. Copying
    /// "Wall-K2" gives "Wall-K2-K2".
    /// </summary>
    private string NextCopyName(string baseName)
    {
        string n;
        var i = 2;
        do { n = $"{baseName}-K{i++}"; } while (_data.Alternatives.Any(x => x.Name == n));
        return n;
    }

    private void RunWizard()
    {
        if (_wall is null) return;
        // The wizard needs a soil profile, so it is blocked while the wall has no soil layers.
        if (_wall.Soils.Count == 0) { Mesaj.Show(this, "Sihirbaz zemin profiline ihtiyaç duyar — önce en az bir tabaka girin.", "Tasarım Sihirbazı"); return; }
        // The wizard also receives the current total of infinite surcharges.
        using var f = new RetainingSihirbazForm(_data.Settings, _wall.Soils, _wall.WallType, _wall.Sds, _wall.R, _wall.DonatiSecimleri, RetainingSihirbaz.SonsuzSursarjToplami(_wall));
        if (f.ShowDialog(this) != DialogResult.OK || f.UretilenDuvar is null) return;
        // The total and count of infinite surcharges are recorded before SonsuzSursarjEsitle
        // adjusts them. The warning it returns is shown after the refresh, and only if the total
        // moved by more than 1e-9 or the count changed.
        var sonsuzOnce = RetainingSihirbaz.SonsuzSursarjToplami(_wall);
        var sonsuzAdet = _wall.Surcharges.Count(x => x.Type == RetainingLoadType.Infinite);
        var uyari = RetainingSihirbaz.SonsuzSursarjEsitle(_wall, f.UretilenDuvar);
        // Uygula writes the generated wall into the active one, and the editor is then reloaded
        // from the model.
        RetainingSihirbaz.Uygula(_wall, f.UretilenDuvar);
        LoadWallToInputs(false);
        Dirty();
        RefreshAll(true);
        if (Math.Abs(sonsuzOnce - RetainingSihirbaz.SonsuzSursarjToplami(_wall)) > 1e-9
            || sonsuzAdet != _wall.Surcharges.Count(x => x.Type == RetainingLoadType.Infinite))
            Mesaj.Show(this, uyari, "Tasarım Sihirbazı", MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    private void ImportGeotechnicalSoils()
    {
        if (_wall is null) return;
        // With no handler attached the result is null, which is reported the same way as an empty
        // list.
        var soils = GeotechnicalSoilsRequested?.Invoke();
        if (soils is null || soils.Count == 0) { Mesaj.Show(this, "Aktarılabilir BrireVio zemin tabakası bulunamadı."); return; }
        for (var i = 0; i < soils.Count; i++)
        {
            // Each layer gets a palette colour by its position, so the first imported layer always
            // takes colour index 0.
            soils[i].ColorHex = RetainingPalette.HexFor(i);
            soils[i].Normalize();
            // A layer enters the soil library only if no library entry already has the same name
            // and soil code, both compared case-insensitively. Library copies are given a depth of
            // 0 to 1 m.
            if (!_data.SoilLibrary.Any(x =>
                string.Equals(x.Name, soils[i].Name, StringComparison.OrdinalIgnoreCase)
                && string.Equals(x.SoilCode, soils[i].SoilCode, StringComparison.OrdinalIgnoreCase)))
            {
                var copy = soils[i].Clone();
                copy.TopDepth = 0;
                copy.BottomDepth = 1;
                _data.SoilLibrary.Add(copy);
            }
        }
        // The wall gets its own Clone results, separate from the objects added to the library.
        _wall.Soils = soils.Select(s => s.Clone()).ToList();
        _wall.UseImportedSoils = true;
        // Projecting runs after the list is replaced, so it works on the imported layers.
        RetainingGeometry.ProjectSoils(_wall);
        LoadWallToInputs(false);
        Dirty();
        RefreshAll(true);
        var su = GeotechnicalWaterRequested?.Invoke();
        // If groundwater data is available, its difference from the wall's groundwater setting is
        // appended to the success message as a warning.
        var uyari = su is { } sv ? YeraltiSuyu.FarkUyarisi(sv.Item1, sv.Item2, _wall.HasGroundwater, _wall.WaterDepthRetained, "Dayanma") : null;
        Mesaj.Show(this, $"{soils.Count} tabaka ve zemin parametreleri Dayanma Yapıları modeline kopyalandı. Ana rapor verisi ile canlı bağ kurulmadı." + (uyari is null ? string.Empty : "\r\n\r\n" + uyari), "Zemin Aktarımı");
    }

    private void DxfKesitOku()
    {
        if (_wall is null) return;
        using var ofd = new OpenFileDialog
        {
            Title  = OrtakDil.Metin("Taş duvar kesiti — ASCII DXF"),
            Filter = OrtakDil.Metin("DXF çizim (*.dxf)|*.dxf|Tüm dosyalar (*.*)|*.*")
        };
        if (ofd.ShowDialog(this) != DialogResult.OK) return;

        RetainingDxfIceAktar.TasKesitOkumaDemeti ham;
        try
        {
            // A read that throws is reported as an error, and no section is taken from the file.
            var (okuma, segmentler, birim, kaynak) = RetainingDxfIceAktar.OkuAyrintili(ofd.FileName);
            ham = new RetainingDxfIceAktar.TasKesitOkumaDemeti(okuma, segmentler, birim, kaynak);
        }
        catch (Exception ex)
        {
            Mesaj.Show(this, "DXF okunamadı: " + ex.Message, "DXF İçe Aktarma", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }
        // Okunamayan DXF'ten kesit ÜRETME.
        if (ham.Segmentler.Count == 0)
        {
            Mesaj.Show(this, ham.Okuma.Gerekce, "DXF İçe Aktarma — KESİT ALINMADI", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        using var f = new Form { Text = "DXF kesiti — birim ve önizleme", Size = new Size(720, 600),
            StartPosition = FormStartPosition.CenterParent, MinimumSize = new Size(560, 480) };

        var ust = new Panel { Dock = DockStyle.Top, Height = 44, Padding = new Padding(10, 8, 10, 4) };
        var lbl = new Label { Text = "Çizimdeki 1 birim kaç metre?", AutoSize = true, Location = new Point(10, 12),
            Font = new Font("Segoe UI", 9.5f, FontStyle.Bold) };
        var cmbBirim = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(250, 8), Width = 330 };
        foreach (var (etiket, deger) in RetainingDxfIceAktar.Birimler)
            cmbBirim.Items.Add($"{OrtakDil.Metin(etiket)}  —  {OrtakDil.Sec("1 birim", "1 unit")} = {deger.ToString("0.####", OrtakDil.Kultur)} m");
        // The unit the reader settled on (from the file header or the section size) is preselected.
        var varsayilan = Array.FindIndex(RetainingDxfIceAktar.Birimler, x => Math.Abs(x.Carpan - ham.Carpan) < 1e-12);
        ust.Controls.Add(lbl);
        ust.Controls.Add(cmbBirim);

        var onizleme = new RetainingKesitOnizleme { Dock = DockStyle.Fill };
        var metin = new TextBox { Dock = DockStyle.Bottom, Height = 170, Multiline = true, ReadOnly = true,
            ScrollBars = ScrollBars.Vertical, Font = new Font("Consolas", 8.5f) };
        var alt = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 46, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(8) };
        var uygula = new Button { Text = "UYGULA", Width = 120, Height = 30 };
        var vazgec = new Button { Text = "Vazgeç", Width = 90, Height = 30, DialogResult = DialogResult.Cancel };
        alt.Controls.Add(uygula);
        alt.Controls.Add(vazgec);

        // The dialog starts from the reader's own solution; each later unit choice replaces it.
        var guncel = ham.Okuma;

        // The section is solved again with the chosen unit; the preview, the report text and the
        // apply button follow it.
        void Goster()
        {
            onizleme.Goster(guncel.Gecerli ? guncel.Poligon : null);
            var satirlar = new List<string>
            {
                guncel.Gecerli
                    ? FormattableString.Invariant($"H = {guncel.YukseklikM:0.00} m   B = {guncel.TabanGenisligiM:0.00} m   üst = {guncel.UstGenislikM:0.00} m   A = {guncel.AlanM2:0.00} m²")
                    : "KESİT KABUL EDİLMEDİ",
                guncel.Gerekce,
            };
            satirlar.AddRange(guncel.Uyarilar);
            metin.Text = string.Join(Environment.NewLine, satirlar.Where(x => !string.IsNullOrWhiteSpace(x)).Select(OrtakDil.Metin));
            uygula.Enabled = guncel.Gecerli;
        }

        cmbBirim.SelectedIndexChanged += (_, _) =>
        {
            if (cmbBirim.SelectedIndex < 0) return;
            var (ad, carpan) = RetainingDxfIceAktar.Birimler[cmbBirim.SelectedIndex];
            // Segments are solved again with the chosen factor and marked as a user choice, so a
            // failed solve disables UYGULA rather than keeping a stale section.
            guncel = RetainingDxfIceAktar.Coz(ham.Segmentler, carpan, ad, false, kullaniciSecimi: true);
            Goster();
        };
        // Setting SelectedIndex fires the handler above, which already calls Goster, so Goster is
        // called directly only when nothing is preselected.
        if (varsayilan >= 0) cmbBirim.SelectedIndex = varsayilan;
        else Goster();

        uygula.Click += (_, _) =>
        {
            // Checked again on click, since the section shown may have come from a unit that
            // failed to solve.
            if (!guncel.Gecerli)
            {
                Mesaj.Show(f, guncel.Gerekce, "Kesit KABUL EDİLMEDİ", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The confirmation repeats the report text, so the user approves exactly the figures
            // in the preview.
            if (Mesaj.Show(f, metin.Text, "Kesit — ONAY", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            RetainingDxfIceAktar.Uygula(_wall, guncel);
            LoadWallToInputs(false);
            Dirty();
            RefreshAll(true);
            // Setting DialogResult closes the modal dialog once the section has been written to
            // the wall.
            f.DialogResult = DialogResult.OK;
        };

        // WinForms docks the last-added control first, so the top panel is placed first, then the
        // buttons at the bottom, the report box above them, and the preview filling the rest.
        f.Controls.Add(onizleme);
        f.Controls.Add(metin);
        f.Controls.Add(alt);
        f.Controls.Add(ust);
        f.CancelButton = vazgec;
        f.ShowDialog(this);
    }

    private void KesitTablosu()
    {
        if (_wall is null) return;
        using var f = new Form { Text = "Taş duvar kesiti — nokta tablosu", Size = new Size(560, 620),
            StartPosition = FormStartPosition.CenterParent, MinimumSize = new Size(460, 460) };

        var aciklama = new Label
        {
            Dock = DockStyle.Top, Height = 78, Padding = new Padding(10, 8, 10, 4),
            Text = "Noktaları kesit çevresi boyunca SIRAYLA girin (saat yönünde ya da tersinde).\n" +
                   "Poligonu elle kapatmanız gerekmez. Ölçü birimi METREDİR.\n" +
                   "Üst yüzey DÜZ olmalıdır; yamuk tepe kabul edilmez."
        };
        var dg = new DataGridView
        {
            Dock = DockStyle.Fill, AllowUserToAddRows = true, RowHeadersVisible = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
        };
        dg.Columns.Add("x", "x (m)");
        dg.Columns.Add("y", "y (m)");
        // The grid is pre-filled with the active wall's current section points, shown with up to
        // three decimals in the current culture.
        foreach (var (x, y) in RetainingKesitNoktalari.Tablola(_wall))
            dg.Rows.Add(x.ToString("0.###", CultureInfo.CurrentCulture), y.ToString("0.###", CultureInfo.CurrentCulture));

        var alt = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 46, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(8) };
        var uygula = new Button { Text = "DENETLE ve UYGULA", Width = 170, Height = 30 };
        var vazgec = new Button { Text = "Vazgeç", Width = 90, Height = 30, DialogResult = DialogResult.Cancel };
        alt.Controls.Add(uygula);
        alt.Controls.Add(vazgec);

        void KesitiTabloyuTazele()
        {
            var noktalar = new List<(double X, double Y)>();
            foreach (DataGridViewRow r in dg.Rows)
            {
                if (r.IsNewRow) continue;
                // A comma is turned into a dot before an invariant parse, so "1,25" and "1.25"
                // both read as 1.25. Rows where either cell does not parse are skipped without a
                // message.
                if (!double.TryParse(Convert.ToString(r.Cells[0].Value)?.Replace(',', '.'),
                        NumberStyles.Float, CultureInfo.InvariantCulture, out var x)) continue;
                if (!double.TryParse(Convert.ToString(r.Cells[1].Value)?.Replace(',', '.'),
                        NumberStyles.Float, CultureInfo.InvariantCulture, out var y)) continue;
                noktalar.Add((x, y));
            }
            var ch = RetainingKesitNoktalari.Coz(noktalar);
            // An invalid polygon only shows the reason; the dialog stays open for corrections.
            if (!ch.Gecerli)
            {
                Mesaj.Show(f, ch.Gerekce, "Kesit KABUL EDİLMEDİ", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            var sb = new StringBuilder();
            sb.AppendLine("OKUNAN KESİT").AppendLine();
            sb.AppendLine(FormattableString.Invariant($"  Yükseklik       : {ch.YukseklikM:0.###} m"));
            sb.AppendLine(FormattableString.Invariant($"  Taban genişliği : {ch.TabanGenisligiM:0.###} m"));
            sb.AppendLine(FormattableString.Invariant($"  Üst genişlik    : {ch.UstGenislikM:0.###} m"));
            sb.AppendLine(FormattableString.Invariant($"  Kesit alanı     : {ch.AlanM2:0.###} m²"));
            sb.AppendLine(FormattableString.Invariant($"  Köşe sayısı     : {ch.Poligon.Count}"));
            if (ch.Uyarilar.Count > 0)
            {
                sb.AppendLine().AppendLine("NOTLAR");
                foreach (var u in ch.Uyarilar) sb.AppendLine("  • " + u);
            }
            sb.AppendLine().AppendLine("Bu kesit aktif duvara TAŞ DUVAR olarak yazılsın mı?");
            if (Mesaj.Show(f, sb.ToString(), "Kesit Tablosu — ONAY", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
            // The point table uses the same apply path as the DXF import, so both write the
            // section to the wall the same way.
            RetainingDxfIceAktar.Uygula(_wall, ch);
            LoadWallToInputs(false);
            Dirty();
            RefreshAll(true);
            f.DialogResult = DialogResult.OK;
        }

        uygula.Click += (_, _) => KesitiTabloyuTazele();
        f.Controls.Add(dg);
        f.Controls.Add(alt);
        f.Controls.Add(aciklama);
        f.CancelButton = vazgec;
        f.ShowDialog(this);
    }

    private void OpenSettings()
    {
        using var f = new RetainingSettingsForm(_data.Settings);
        // Settings are applied only when the form closes with OK.
        if (f.ShowDialog(this) != DialogResult.OK) return;
        AyarlarUygulandi();
    }

    /// <summary>
    /// Saves the current settings as defaults under the key "Dayanma"; VarsayilanAyarlariUygula
    /// loads them back from the same key.
    /// </summary>
    public bool VarsayilanAyarlariKaydet() => OrtakVarsayilanAyar.Kaydet("Dayanma", _data.Settings);

    private void VarsayilanAyarlariUygula()
    {
        OrtakVarsayilanAyar.Uygula("Dayanma", _data.Settings);
    }

    /// <summary>Ortak Ayarlar sihirbazının aynı kaydı ekranda gezdiği canlı sayfa dilimi.</summary>
    public (Form Sayfa, Action Uygula) AyarSayfasiOlustur()
    {
        // The settings form is returned undisposed with AyarlarUygulandi as its apply action; the
        // caller shows it and decides when to apply.
        var f = new RetainingSettingsForm(_data.Settings);
        return (f, AyarlarUygulandi);
    }

    private void AyarlarUygulandi()
    {
        // Every anchor in every alternative gets the effective drill diameter from the settings,
        // overwriting values set per anchor.
        foreach (var alternatif in _data.Alternatives)
            foreach (var ankraj in alternatif.Ankrajlar)
                ankraj.DelgiCapiM = _data.Settings.EtkinAnkrajDelgiCapiM;
        // DurumSifirla is called for every alternative except the active one, which is then
        // handled by RefreshAll(true).
        foreach (var a in _data.Alternatives)
            if (a.Id != (_wall?.Id ?? Guid.Empty)) _cephe.DurumSifirla(a.Id);
        Dirty();
        RefreshAll(true);
    }

    /// <summary>
    /// Button2 (No) is the default, so a confirmation is never accepted by Enter alone.
    /// </summary>
    private bool Onayla(string soru) => Mesaj.Show(this, soru, "Dayanma Yapıları", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes;
}
