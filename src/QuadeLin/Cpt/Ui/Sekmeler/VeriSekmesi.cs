/*
 * A WinForms control that shows and edits the active CPT sounding: its name, coordinates, ground
 * level, predrill, cone area ratio and readings. It also edits the project's resampling settings.
 * Bagla must be called first; it stores delegates that fetch the project and the active sounding,
 * plus a change callback. Tazele fills every control while yuklemeVar is set, so the handlers
 * ignore those programmatic changes. Each handler writes straight into the model and then calls
 * GuncellemeBildir. The grid holds either editable raw readings or, when chkElleDuzenleme is
 * checked, a read-only resampled profile.
 */
using System.Globalization;
using QuadeLin.Cpt.Proje;
using QuadeLin.Cpt.Veri;
using QuadeLin.Ortak;
using Utilities;

namespace QuadeLin.Cpt.Ui.Sekmeler;

/// <summary>
/// Veri sonuc ve ham okuma yonetimi.
/// </summary>
public sealed partial class VeriSekmesi : UserControl
{
    /// <summary>
    /// cmbAralik indexes map directly into this array, so the combo items must follow this order.
    /// Tazele maps the project's interval back to an index with a 1e-9 tolerance.
    /// </summary>
    private static readonly double[] AralikSecenekleri = { 0.02, 0.05, 0.10, 0.20, 0.50 };

    /// <summary>
    /// These stay null until Bagla runs, and most handlers return early while they are null.
    /// </summary>
    private Func<CptProjeModeli>? projeAl;
    private Func<CptSondaj?>? aktifAl;
    private Action? degisti;
    /// <summary>
    /// While this is true, control events raised by code are ignored and GuncellemeBildir sends no
    /// notification.
    /// </summary>
    private bool yuklemeVar;

    /// <summary>Sondaj adi bilgilendirme akisi icin.</summary>
    public event Action? SondajAdiDegisti;

    /// <summary>Kurucu metot.</summary>
    public VeriSekmesi()
    {
        InitializeComponent();
    }

    /// <summary>Proje ve aktif sondaj baglanti.</summary>
    public void Bagla(Func<CptProjeModeli> proje, Func<CptSondaj?> aktif, Action degisti)
    {
        projeAl = proje;
        aktifAl = aktif;
        this.degisti = degisti;
    }

    /// <summary>Sondaj ad ozetini ve istatistikleri tazeler.</summary>
    public void Tazele()
    {
        // Before Bagla has been called there is nothing to show, so the controls are left
        // untouched.
        if (projeAl is null || aktifAl is null) return;

        CptProjeModeli proje = projeAl();
        CptSondaj? s = aktifAl();
        // Setting Text, Value and SelectedIndex below raises change events, and without this flag
        // those events would write the shown values back into the model. The finally block clears
        // the flag even if filling throws.
        yuklemeVar = true;
        try
        {
            bool var = s is not null;
            txtAdi.Enabled = var;
            txtEasting.Enabled = var;
            txtNorthing.Enabled = var;
            txtZemin.Enabled = var;
            numOnDelgi.Enabled = var;
            txtYass.Enabled = var;
            numKoniOran.Enabled = var;
            gridOkumalar.Enabled = var;
            btnYentenidenOrnekle.Enabled = btnTemizle.Enabled = var;

            txtAdi.Text = s?.Ad ?? string.Empty;
            txtEasting.Text = ValueConverter.FormatNumber(s?.Easting, "0.####");
            txtNorthing.Text = ValueConverter.FormatNumber(s?.Northing, "0.####");
            txtZemin.Text = ValueConverter.FormatNumber(s?.ZeminKotu, "0.####");
            // With no active sounding the numerics fall back to 0 for predrill and 0.8 for the
            // area ratio.
            numOnDelgi.Value = ValueConverter.ClampToNumeric(numOnDelgi, s?.OnDelgi ?? 0);
            txtYass.Text = ValueConverter.FormatNumber(s?.YassDerinligi, "0.##");
            numKoniOran.Value = ValueConverter.ClampToNumeric(numKoniOran, s?.KoniAlanOrani ?? 0.8);

            labelOzetAciklama.Text = s is null
                ? OrtakDil.Cevir("Aktif sondaj seçilmedi.")
                : OrtakDil.Bicimle("{0} | Ölçüm: {1} | " +
                  "Deliğin toplam derinliği: {2:0.00} m | Ölçülen aralık: {3} m{4}",
                  string.IsNullOrWhiteSpace(s.Kaynak) ? OrtakDil.Cevir("Elle") : s.Kaynak,
                  s.OkumaSayisi,
                  s.SonDerinlik,
                  s.HamAralik(),
                  s.Tarih.HasValue ? " | Tarih: " + s.Tarih.Value.ToString("g", CultureInfo.CurrentCulture) : string.Empty);

            // For example, an interval of 0.10 matches index 2. An interval of 0.15 matches
            // nothing and shows index 0 (0.02), yet the model keeps 0.15 because the handler is
            // suppressed.
            int aralikIndeks = Array.FindIndex(AralikSecenekleri, x => Math.Abs(x - proje.Ornekleme.Aralik) < 1e-9);
            cmbAralik.SelectedIndex = aralikIndeks < 0 ? 0 : aralikIndeks;
            // The method enum is cast straight to an index, so the combo items must follow the
            // enum's numeric order.
            cmbYontem.SelectedIndex = (int)proje.Ornekleme.Yontem;
            // A null largest gap means automatic. numBosluk is only set when a value exists and
            // otherwise keeps whatever it last showed.
            chkOtomatik.Checked = proje.Ornekleme.EnBuyukDoldurulanBosluk is null;
            numBosluk.Enabled = !chkOtomatik.Checked;
            if (proje.Ornekleme.EnBuyukDoldurulanBosluk is double bosluk)
            {
                numBosluk.Value = ValueConverter.ClampToNumeric(numBosluk, bosluk);
            }
            TazeleIzgara(s);
            TazeleOzetIstatistik(s, proje);
        }
        finally
        {
            yuklemeVar = false;
        }
    }

    private void TazeleIzgara(CptSondaj? s)
    {
        // The grid is cleared in both modes, so with no active sounding it stays empty.
        gridOkumalar.Rows.Clear();
        if (s is null) return;

        // The checked state shows the resampled profile read-only; the raw readings are only
        // editable when it is unchecked.
        if (chkElleDuzenleme.Checked)
        {
            gridOkumalar.ReadOnly = true;
            gridOkumalar.AllowUserToAddRows = false;
            gridOkumalar.AllowUserToDeleteRows = false;
            labelGridBaslik.Text = OrtakDil.Cevir("Yeniden örneklenmiş profil burada listelenir. Ham ölçümlere dönmek için "
                + "“Elle düzenleme” moduna geçin.");
            CptSondaj profil;
            try
            {
                // If resampling throws, the message goes to the summary label and the grid stays
                // empty.
                profil = CptYenidenOrnekleme.Uygula(s, projeAl!().Ornekleme);
            }
            catch (Exception ex)
            {
                labelOzetProfilY.Text = OrtakDil.Bicimle("Yeniden örnekleme hatası: {0}", ex.Message);
                return;
            }
            // Columns are filled in the order Z, qc, fs, u2, which is the order IzgaraDegisti
            // reads them back.
            foreach (CptOkuma o in profil.Okumalar)
            {
                gridOkumalar.Rows.Add(
                    ValueConverter.FormatDouble(o.Z, "0.###"),
                    ValueConverter.FormatNumber(o.QcMPa, "0.####"),
                    ValueConverter.FormatNumber(o.FsKPa, "0.#"),
                    ValueConverter.FormatNumber(o.U2KPa, "0.#"));
            }
        }
        else
        {
            gridOkumalar.ReadOnly = false;
            gridOkumalar.AllowUserToAddRows = true;
            gridOkumalar.AllowUserToDeleteRows = true;
            labelGridBaslik.Text = OrtakDil.Cevir("Ham ölçüm noktaları (elle düzenleme açık).");
            foreach (CptOkuma o in s.Okumalar)
            {
                gridOkumalar.Rows.Add(
                    ValueConverter.FormatDouble(o.Z, "0.###"),
                    ValueConverter.FormatNumber(o.QcMPa, "0.####"),
                    ValueConverter.FormatNumber(o.FsKPa, "0.#"),
                    ValueConverter.FormatNumber(o.U2KPa, "0.#"));
            }
        }
    }

    private void TazeleOzetIstatistik(CptSondaj? s, CptProjeModeli proje)
    {
        if (s is null)
        {
            labelOzetProfilY.Text = "Okuma yok.";
            return;
        }
        try
        {
            CptSondaj profil = CptYenidenOrnekleme.Uygula(s, proje.Ornekleme);
            // Counts the profile readings whose qc is null and reports that count as the filled
            // figure.
            int doldurulan = profil.Okumalar.Count(o => !o.QcMPa.HasValue);
            labelOzetProfilY.Text = OrtakDil.Bicimle("Ham okuma: {0}, aralik: {1} | "
                + "Profil: {2} olculumu, aralik {3:0.###} m, "
                + "dolduruldu {4}",
                s.OkumaSayisi, s.HamAralik(), profil.OkumaSayisi, proje.Ornekleme.Aralik, doldurulan);
            // The colour is reset here because the failure path switches it to the warning colour.
            labelOzetProfilY.ForeColor = Tema.SolukMetin;
        }
        catch (Exception ex)
        {
            labelOzetProfilY.Text = OrtakDil.Bicimle("Yeniden örnekleme hatası: {0}", ex.Message);
            labelOzetProfilY.ForeColor = Tema.Warning;
        }
    }

    /// <summary>Izgaradaki okumalari aktif sondaja yazar.</summary>
    private void IzgaraDegisti()
    {
        CptSondaj? s = aktifAl?.Invoke();
        // In resampled mode the grid does not hold raw readings, so nothing is written back.
        if (s is null || chkElleDuzenleme.Checked) return;

        var liste = new List<CptOkuma>();
        foreach (DataGridViewRow row in gridOkumalar.Rows)
        {
            // The new-entry row and rows without a parseable Z are dropped. Other empty cells
            // become null values.
            if (row.IsNewRow) continue;
            double? z = ValueConverter.ToNullableDouble(row.Cells[0].Value);
            if (z is null) continue;
            liste.Add(new CptOkuma
            {
                Z = z.Value,
                QcMPa = ValueConverter.ToNullableDouble(row.Cells[1].Value),
                FsKPa = ValueConverter.ToNullableDouble(row.Cells[2].Value),
                U2KPa = ValueConverter.ToNullableDouble(row.Cells[3].Value),
            });
        }

        // The whole list is replaced and sorted by depth, so the model's order does not depend on
        // the grid's row order.
        s.Okumalar = liste.OrderBy(o => o.Z).ToList();
        GuncellemeBildir();
        // Only the summary is refreshed here; the grid keeps the user's row order until the next
        // Tazele.
        TazeleOzetIstatistik(s, projeAl!());
    }

    private void GuncellemeBildir()
    {
        if (!yuklemeVar) degisti?.Invoke();
    }

    private void txtAdi_TextChanged(object? sender, EventArgs e)
    {
        CptSondaj? s;
        // The active sounding is fetched inside the condition so that `s` is assigned only when
        // not loading.
        if (yuklemeVar || (s = aktifAl?.Invoke()) is null) return;

        string yeni = txtAdi.Text.Trim();
        // A blank name is ignored, leaving the model's old name unchanged while the box shows
        // blank text.
        if (yeni.Length == 0) return;

        CptSondaj hedef = s;
        // The duplicate check ignores case and skips the sounding itself. On a clash the text
        // turns the warning colour and nothing is changed.
        if (projeAl!().Sondajlar.Any(x => !ReferenceEquals(x, hedef) && string.Equals(x.Ad, yeni, StringComparison.OrdinalIgnoreCase)))
        {
            txtAdi.ForeColor = Tema.Warning;
            return;
        }
        txtAdi.ForeColor = Tema.Metin;

        CptProjeModeli proje = projeAl();
        // Pairings and the active-sounding reference are stored by name and compared with exact
        // equality to the old name. They must therefore be updated before hedef.Ad changes.
        foreach (CptEslesme es in proje.Eslesmeler)
        {
            if (es.OnceSondajAdi == hedef.Ad) es.OnceSondajAdi = yeni;
            if (es.SonraSondajAdi == hedef.Ad) es.SonraSondajAdi = yeni;
        }
        if (proje.AktifSondaj == hedef.Ad) proje.AktifSondaj = yeni;

        hedef.Ad = yeni;
        GuncellemeBildir();
        // Listeners are told about the rename only after the model has been updated and the change
        // callback has run.
        SondajAdiDegisti?.Invoke();
    }

    private void KonumDegisti(object? sender, EventArgs e)
    {
        CptSondaj? s;
        if (yuklemeVar || (s = aktifAl?.Invoke()) is null) return;

        // All four boxes are re-parsed whenever any one changes. Text that does not parse is
        // stored as null.
        s.Easting = ValueConverter.ToNullableDouble(txtEasting.Text);
        s.Northing = ValueConverter.ToNullableDouble(txtNorthing.Text);
        s.ZeminKotu = ValueConverter.ToNullableDouble(txtZemin.Text);
        s.YassDerinligi = ValueConverter.ToNullableDouble(txtYass.Text);
        GuncellemeBildir();
    }

    private void numOnDelgi_ValueChanged(object? sender, EventArgs e)
    {
        CptSondaj? s;
        if (yuklemeVar || (s = aktifAl?.Invoke()) is null) return;
        // Both numerics are written together, so either value stays in sync whenever this handler
        // runs.
        s.OnDelgi = (double)numOnDelgi.Value;
        s.KoniAlanOrani = (double)numKoniOran.Value;
        GuncellemeBildir();
    }

    private void cmbAralik_SelectedIndexChanged(object? sender, EventArgs e)
    {
        if (yuklemeVar || projeAl is null || cmbAralik.SelectedIndex < 0) return;
        // The combo index is used directly as a position in AralikSecenekleri.
        projeAl().Ornekleme.Aralik = AralikSecenekleri[cmbAralik.SelectedIndex];
        GuncellemeBildir();
        YenidenProfilOner();
    }

    private void cmbYontem_SelectedIndexChanged(object? sender, EventArgs e)
    {
        if (yuklemeVar || projeAl is null || cmbYontem.SelectedIndex < 0) return;
        projeAl().Ornekleme.Yontem = (YenidenOrneklemeYontemi)cmbYontem.SelectedIndex;
        GuncellemeBildir();
        YenidenProfilOner();
    }

    private void chkOtomatik_CheckedChanged(object? sender, EventArgs e)
    {
        if (yuklemeVar || projeAl is null) return;
        numBosluk.Enabled = !chkOtomatik.Checked;
        // Checking the box stores null, meaning automatic. Unchecking stores the numeric's current
        // value.
        projeAl().Ornekleme.EnBuyukDoldurulanBosluk = chkOtomatik.Checked ? null : (double)numBosluk.Value;
        GuncellemeBildir();
        YenidenProfilOner();
    }

    private void numBosluk_ValueChanged(object? sender, EventArgs e)
    {
        // Value changes are ignored while automatic mode is on, so the model keeps null.
        if (yuklemeVar || projeAl is null || chkOtomatik.Checked) return;
        projeAl().Ornekleme.EnBuyukDoldurulanBosluk = (double)numBosluk.Value;
        GuncellemeBildir();
        YenidenProfilOner();
    }

    private void YenidenProfilOner()
    {
        CptSondaj? s = aktifAl?.Invoke();
        // The summary is always recomputed. The grid is reloaded only when it shows the resampled
        // profile, because raw readings do not depend on these settings.
        TazeleOzetIstatistik(s, projeAl!());
        if (chkElleDuzenleme.Checked)
        {
            // The flag stops RowsRemoved, fired by clearing the grid, from writing an empty list
            // back into the sounding.
            yuklemeVar = true;
            try { TazeleIzgara(s); }
            finally { yuklemeVar = false; }
        }
    }

    private void gridOkumalar_CellEndEdit(object? sender, DataGridViewCellEventArgs e)
    {
        // Each finished cell edit rebuilds the sounding's whole reading list from the grid.
        if (!yuklemeVar) IzgaraDegisti();
    }

    private void gridOkumalar_RowsRemoved(object? sender, DataGridViewRowsRemovedEventArgs e)
    {
        // Mono removes the new-entry row when the grid's handle is created (the window is filled
        // before it is shown) and meanwhile counts the last reading as that row; a removal past
        // the last row is that placeholder, not a reading, and must not drop the deepest reading.
        if (!yuklemeVar && e.RowIndex < gridOkumalar.Rows.Count) IzgaraDegisti();
    }

    private void gridOkumalar_DataError(object? sender, DataGridViewDataErrorEventArgs e)
    {
        // Turning off ThrowException stops the grid from raising cell value errors as exceptions.
        e.ThrowException = false;
    }

    private void chkElleDuzenleme_CheckedChanged(object? sender, EventArgs e)
    {
        if (yuklemeVar) return;
        // Switching modes reloads the grid under the flag, so clearing and refilling rows triggers
        // no write-back.
        yuklemeVar = true;
        try { TazeleIzgara(aktifAl?.Invoke()); }
        finally { yuklemeVar = false; }
    }

    private void btnYapistir_Click(object? sender, EventArgs e)
    {
        CptSondaj? s = aktifAl?.Invoke();
        if (s is null) return;

        string metin;
        try
        {
            // Clipboard access can throw, and any failure is treated as an empty clipboard.
            metin = Clipboard.GetText();
        }
        catch
        {
            metin = string.Empty;
        }

        if (string.IsNullOrWhiteSpace(metin))
        {
            MessageDialog.Show(this, "Pano boş. Önce Excel'den okuma satırlarını kopyalayın "
                + "(Z | qc | fs | u2, sütunlar tab veya boşlukla ayrılmış).",
                "QuadeLin CPT", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        var okumalar = new List<CptOkuma>();
        int atlanan = 0;
        // Splitting on line feeds and trimming carriage returns handles both LF and CRLF line
        // endings.
        foreach (string satir in metin.Split('\n'))
        {
            string temiz = satir.Trim('\r', ' ');
            if (temiz.Length == 0) continue;
            // Tab or semicolon separators are tried first. For "1.0 2.5 30" that split gives one
            // column, so the line is split again on spaces with empty entries removed, giving
            // three columns.
            string[] sutunlar = temiz.Split(new[] { '\t', ';' });
            if (sutunlar.Length < 2) sutunlar = temiz.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

            // A row whose first column gives no number, such as a header line, is skipped and
            // counted in atlanan.
            double? z = ValueConverter.ToNullableDouble(sutunlar[0]);
            if (z is null) { atlanan++; continue; }

            okumalar.Add(new CptOkuma
            {
                Z = z.Value,
                QcMPa = sutunlar.Length > 1 ? ValueConverter.ToNullableDouble(sutunlar[1]) : null,
                FsKPa = sutunlar.Length > 2 ? ValueConverter.ToNullableDouble(sutunlar[2]) : null,
                U2KPa = sutunlar.Length > 3 ? ValueConverter.ToNullableDouble(sutunlar[3]) : null,
            });
        }

        if (okumalar.Count == 0)
        {
            MessageDialog.Show(this, "Panoda okunabilir satır bulunamadı. Her satırın İLK sütunu Z derinliği olmalı.",
                "QuadeLin CPT", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        // Yes replaces the existing readings and No prepends them to the new ones. Readings at
        // equal depths are not merged.
        if (s.Okumalar.Count > 0)
        {
            DialogResult dr = MessageDialog.Show(this, OrtakDil.Bicimle("Sondajda zaten {0} okuma var.\n"
                + "{1} yeni satır nasıl alınsın?\n\n"
                + "  Evet    → Eskilerin YERİNE koy\n"
                + "  Hayır   → Eskilerin üzerine EKLE (onceki okumalar korunur)\n"
                + "  İptal   → Vazgeç",
                s.Okumalar.Count, okumalar.Count),
                "QuadeLin CPT", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (dr == DialogResult.Cancel) return;
            if (dr == DialogResult.No) okumalar.InsertRange(0, s.Okumalar);
        }

        // The final list is sorted by depth. Kaynak is only set when it is still empty, so an
        // existing source is kept.
        s.Okumalar = okumalar.OrderBy(o => o.Z).ToList();
        if (string.IsNullOrWhiteSpace(s.Kaynak)) s.Kaynak = OrtakDil.Cevir("Panodan");
        GuncellemeBildir();
        // Tazele refreshes the whole tab before the skipped-row message is shown.
        Tazele();

        if (atlanan > 0)
        {
            MessageDialog.Show(this, OrtakDil.Bicimle("{0} satırın Z değeri okunamadığı için es geçildi.", atlanan),
                "QuadeLin CPT", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }

    private void btnTemizle_Click(object? sender, EventArgs e)
    {
        CptSondaj? s = aktifAl?.Invoke();
        // With no sounding or no readings, the method returns without asking the user anything.
        if (s is null || s.Okumalar.Count == 0) return;
        if (MessageDialog.Show(this, OrtakDil.Bicimle("'{0}' sondajındaki {1} okuma silinecek. Emin misiniz?", s.Ad, s.Okumalar.Count),
                "QuadeLin CPT", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
        {
            return;
        }
        // The existing list is cleared in place rather than replaced, so every holder of this list
        // sees it empty.
        s.Okumalar.Clear();
        GuncellemeBildir();
        Tazele();
    }
}
