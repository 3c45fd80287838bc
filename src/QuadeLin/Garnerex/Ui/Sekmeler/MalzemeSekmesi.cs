/*
 * Edits the project's soil materials in two grids: the upper grid holds soil class, index
 * properties, Kx/Ky, anisotropy angle, saturated unit weight and K source; the lower grid holds
 * consolidation values, air-entry value and unsaturated (SWCC and K function) parameters. Bagla
 * supplies a project getter and a change callback, and Tazele must run after it to fill both grids
 * from Kesit.Malzemeler, one row per material in list order. Cell edits flow back into the
 * material at the same index through the two CellValueChanged handlers, which parse numbers with
 * Cevir and then call the change callback. The buttons add or remove a material, apply a suggested
 * K or open the library window, and rebuild both grids after a change.
 */
using System.Globalization;
using QuadeLin.Garnerex.Domain;
using QuadeLin.Garnerex.Proje;
using QuadeLin.Ortak;
using QuadeLin.Garnerex.Kutuphane;

namespace QuadeLin.Garnerex.Ui.Sekmeler;

/// <summary>
/// Zemin malzemeleri sekmesi. Üst tabloda zemin sınıfı, indeks özellikleri,
/// Kx/Ky, K kaynağı ve K durumu; alt tabloda konsolidasyon ve doygun-olmayan
/// (SWCC / K fonksiyonu) parametreleri düzenlenir. Zemin sınıfından K önerisi
/// alınabilir, kütüphaneden parametre atanabilir.
/// </summary>
public sealed class MalzemeSekmesi : UserControl
{
    /// <summary>
    /// A delegate rather than a stored model, so each use reads the current project; until Bagla is
    /// called, the handlers do nothing.
    /// </summary>
    private Func<GarnerexProjeModeli>? _proje;
    /// <summary>
    /// Change callback from Bagla; it is invoked after each write to the model, and until Bagla
    /// sets it the ?.Invoke calls skip it.
    /// </summary>
    private Action? _degisti;
    /// <summary>
    /// Guard that is true while this code, not the user, writes cells; both CellValueChanged
    /// handlers test it first.
    /// </summary>
    private bool _yukleniyor;

    /// <summary>
    /// Expression-bodied, so a new array is built on every access and the En texts reflect OrtakDil
    /// at the moment of the call.
    /// </summary>
    private static (string Tr, string En)[] SwccSecenekleri =>
    [
        (DilEslestirmesi.SwccYok, OrtakDil.Sec(DilEslestirmesi.SwccVanGenuchten, DilEslestirmesi.SwccVanGenuchtenEn)),
        (DilEslestirmesi.SwccBrooksCorey, DilEslestirmesi.SwccBrooksCoreyEn),
        (DilEslestirmesi.SwccFredlundXing, DilEslestirmesi.SwccFredlundXingEn),
    ];

    /// <summary>
    /// Pairs each K function key stored in the model (Tr) with the text shown in the Fx combo (En);
    /// like SwccSecenekleri it is rebuilt on each access, and lookups in either direction take the
    /// first match.
    /// </summary>
    private static (string Tr, string En)[] FonksiyonSecenekleri =>
    [
        (DilEslestirmesi.FxMualem, DilEslestirmesi.FxMualemEn),
        (DilEslestirmesi.FxGardner, OrtakDil.Sec(DilEslestirmesi.FxVanGenuchten, DilEslestirmesi.FxVanGenuchtenEn)),
        (DilEslestirmesi.FxFredlundXing, DilEslestirmesi.FxFredlundXingEn),
    ];

    public MalzemeSekmesi()
    {
        // Must run first, because the combo column fields stay null until InitializeComponent
        // creates them.
        InitializeComponent();
        // Class and source texts go through OrtakDil.C, so the cell holds the converted text, and
        // ZeminSinifiCoz and KKaynakCoz pass it through OrtakDil.Geri before matching keys.
        _cKKaynak.Items.AddRange(
            new[] { DilEslestirmesi.KBelirsiz, DilEslestirmesi.KManual, DilEslestirmesi.KHesap, DilEslestirmesi.KUnsatPred, DilEslestirmesi.KData, DilEslestirmesi.KCalib }
                .Select(OrtakDil.C).ToArray());
        _cZeminSinifi.Items.AddRange(
            new[] { DilEslestirmesi.ZeminBelirsiz, DilEslestirmesi.ZeminCakil, DilEslestirmesi.ZeminKum, DilEslestirmesi.ZeminSilt, DilEslestirmesi.ZeminKil }
                .Select(OrtakDil.C).ToArray());
        // Combo cells hold the En display text; reading and writing map it to and from the Tr key
        // through the option arrays.
        _cSwcc.Items.AddRange(SwccSecenekleri.Select(x => (object)x.En).ToArray());
        // Unlike the two lists above, these texts are not passed through OrtakDil.C.
        _cFonksiyon.Items.AddRange(FonksiyonSecenekleri.Select(x => (object)x.En).ToArray());
    }

    /// <summary>
    /// Only stores the getter and the callback; the grids are not filled until Tazele is called.
    /// </summary>
    public void Bagla(Func<GarnerexProjeModeli> proje, Action degisti)
    {
        _proje = proje;
        _degisti = degisti;
    }

    public void Tazele()
    {
        // Without Bagla there is no project to read, so the grids keep whatever rows they have.
        if (_proje is null) return;
        // While set, both CellValueChanged handlers return early, so filling rows here does not
        // write back into the model or report a change.
        _yukleniyor = true;
        try
        {
            // Both grids are rebuilt from the same list in the same order, so a row index always
            // equals the material index that the handlers look up.
            _dgvDoner.Rows.Clear();
            foreach (var m in _proje().Kesit.Malzemeler)
            {
                // Argument order must match the column order given to Columns.AddRange; values are
                // placed by position, not by name.
                var satir = _dgvDoner.Rows.Add(
                    m.Ad, KOnerisi.Ad(m.ZeminSinifi),
                    Sayi(m.InceOraniYuzde), Sayi(m.PlastisiteIndisi), Sayi(m.LikitLimit), Sayi(m.D10Mm),
                    Fi(m.KxMs), Fi(m.KyMs), Sayi(m.AnizotropiAcisiDerece), Sayi(m.GamaDoygunKnM3),
                    KKaynakTurkceAdi(m.KaynakTuru), m.Kaynak, DilEslestirmesi.RenvefenBelirtilmemis);
                // Sets the KDurum badge for the row just added; the flag is already set, so this
                // cell write changes nothing in the model.
                K_rozetAyarla(satir, m);
            }

            _dgvMalzeme.Rows.Clear();
            foreach (var m in _proje().Kesit.Malzemeler)
            {
                // A NaN or negative air-entry value is shown in parentheses as the effective value
                // and greyed.
                var havaGecerli = !double.IsNaN(m.HavaGirisKpa) && m.HavaGirisKpa >= 0;
                var satir = _dgvMalzeme.Rows.Add(
                    m.Ad, Sayi(m.GamaNemliKnM3), Fi(m.OzgulDepolama1M), Oran(m.EtkinGozeneklilik), Sayi(m.EsKpa),
                    Oran(m.Cc), Oran(m.Cr), Oran(m.E0), Sayi(m.OnKonsolidasyonKpa),
                    havaGecerli ? Sayi(m.HavaGirisKpa) : "(" + Sayi(m.EtkinHavaGirisKpa) + ")");
                _dgvMalzeme.Rows[satir].Cells["HavaGiris"].Style.ForeColor = havaGecerli ? Tema.Metin : Tema.SolukMetin;
                // Fills the combo and unsaturated columns, which the positional Add above leaves
                // blank.
                DoymusOlmayanSatiriYaz(m, _dgvMalzeme.Rows[satir]);
            }
        }
        finally
        {
            // Cleared in finally so that an exception during filling does not leave both grids
            // ignoring user edits.
            _yukleniyor = false;
        }
        // Runs after the flag is cleared; it only reads the model and sets the banner, so it
        // raises no cell events.
        RozetleriTazele();
    }

    private void DGridDoner_CellValueChanged(object? sender, DataGridViewCellEventArgs e)
    {
        if (_yukleniyor || _proje is null || e.RowIndex < 0) return;
        var liste = _proje().Kesit.Malzemeler;
        // Rows past the end of the list are ignored, since a row counts only through the material
        // with the same index.
        if (e.RowIndex >= liste.Count) return;
        var m = liste[e.RowIndex];
        var satir = _dgvDoner.Rows[e.RowIndex];
        // Every column except Kx and Ky is re-read on any single cell change; Kx and Ky are read
        // only when their own cell is edited. Unparseable numbers are stored as NaN.
        m.Ad = (satir.Cells["AdDoner"].Value?.ToString() ?? DilEslestirmesi.RenvefenBelirtilmemis).Trim();
        // The combo text is mapped back to the enum; text that matches no key becomes
        // ZeminSinifi.Bilinmiyor.
        m.ZeminSinifi = ZeminSinifiCoz(satir.Cells["ZeminSinifi"].Value?.ToString());
        m.InceOraniYuzde = Cevir(satir.Cells["Ince"].Value);
        m.PlastisiteIndisi = Cevir(satir.Cells["Pi"].Value);
        m.LikitLimit = Cevir(satir.Cells["LL"].Value);
        m.D10Mm = Cevir(satir.Cells["D10"].Value);
        // Fi shows at most six decimals, so a Kx of 1.2345e-6 displays as "0.000001"; reading that
        // text back on an unrelated edit would store 1e-6 instead.
        if (e.ColumnIndex == _colKx.Index) m.KxMs = Cevir(satir.Cells["KxMs"].Value);
        if (e.ColumnIndex == _colKy.Index) m.KyMs = Cevir(satir.Cells["KyMs"].Value);
        var aci = Cevir(satir.Cells["AciDoner"].Value);
        // Unlike the other fields, a blank or unparseable angle becomes 0 instead of NaN.
        m.AnizotropiAcisiDerece = double.IsNaN(aci) ? 0d : aci;
        // Source text maps to KKaynakTuru through KKaynakCoz; unmatched text becomes Girilmedi.
        m.KaynakTuru = KKaynakCoz(satir.Cells["KKaynakDoner"].Value?.ToString());
        m.Kaynak = (satir.Cells["Kaynak"].Value?.ToString() ?? DilEslestirmesi.RenvefenBelirtilmemis).Trim();
        m.GamaDoygunKnM3 = Cevir(satir.Cells["Gama"].Value);
        // Writing the KDurum cell raises CellValueChanged again; the flag stops that nested call
        // from re-reading the row and firing _degisti a second time.
        _yukleniyor = true;
        try
        {
            K_rozetAyarla(e.RowIndex, m);
        }
        finally
        {
            _yukleniyor = false;
        }
        // The banner count is recomputed over all materials, since the values just written may
        // change this material's KGecerli.
        RozetleriTazele();
        _degisti?.Invoke();
    }

    /// <summary>
    /// Shared by both grids.
    /// </summary>
    private void Grid_DataError(object? sender, DataGridViewDataErrorEventArgs e)
    {
        // Keeps a cell value that is not in a combo's Items, or similar grid data errors, from
        // throwing.
        e.ThrowException = false;
    }

    /// <summary>
    /// Seçili malzeme için zemin sınıfı ve indeks özelliklerinden K önerisi
    /// getirir; kullanıcı onaylarsa Kx ve Ky'ye yazılır, kaynak işlenir.
    /// </summary>
    private void ToplukHesapla(object? sender, EventArgs e)
    {
        // Works on the upper grid's current row only, whichever grid has focus.
        if (_proje is null || _dgvDoner.CurrentRow is null) return;
        var secili = _dgvDoner.CurrentRow.Index;
        var liste = _proje().Kesit.Malzemeler;
        if (secili < 0 || secili >= liste.Count) return;
        var m = liste[secili];
        // The suggestion uses the class and index values already stored in the model, which the
        // upper grid's handler keeps up to date.
        var sonuc = KOnerisi.Oner(m.ZeminSinifi, m.InceOraniYuzde, m.PlastisiteIndisi, m.LikitLimit, m.D10Mm);
        // An invalid result only shows its explanation and leaves the material untouched.
        if (!sonuc.Gecerli)
        {
            Mesaj.Goster(this, sonuc.Aciklama + DilEslestirmesi.Sym(" — ") + OrtakDil.C(DilEslestirmesi.KKosulYokAciklama), DilEslestirmesi.KOnermeOneri, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        var onay = Mesaj.Goster(this,
            sonuc.Aciklama + DilEslestirmesi.Sym(" — ") + OrtakDil.C(DilEslestirmesi.KOnermeOnay) + sonuc.Kaynak
            + DilEslestirmesi.Sym(" — ") + OrtakDil.K(DilEslestirmesi.KOnermeKars, sonuc.KOneriMs),
            DilEslestirmesi.KOnermeOneri, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        // Any answer but Yes, including closing the box, leaves the material unchanged.
        if (onay != DialogResult.Yes) return;
        // Kx and Ky get the same suggested value, and marking the source as UnsatPred makes the
        // badge show it as a suggested K.
        m.KxMs = sonuc.KOneriMs;
        m.KyMs = sonuc.KOneriMs;
        // KKaynakTurkceAdi shows Literatur with the KUnsatPred text, and K_rozetAyarla tests
        // EtkinKaynakTuru against the same value.
        m.KaynakTuru = KKaynakTuru.Literatur;
        m.Kaynak = sonuc.Kaynak;
        // A full rebuild refreshes the Kx, Ky and source cells and the badge together.
        Tazele();
        _degisti?.Invoke();
    }

    /// <summary>K durumu hücresini yazar: geçersiz K, önerilen K, kullanıcı kabulü
    /// ya da onaylı K için metin ve renk.</summary>
    private void K_rozetAyarla(int satirIndeksi, ZeminMalzemesi m)
    {
        // Order matters: an invalid K overrides every other state, and a UnsatPred source outranks
        // user acceptance.
        var c = _dgvDoner.Rows[satirIndeksi].Cells["KDurum"];
        // KGecerli, EtkinKaynakTuru and KullaniciKabulu come from the model; this method only maps
        // them to a text and a Tema colour.
        if (!m.KGecerli)
        {
            c.Value = OrtakDil.C(DilEslestirmesi.KKBosK);
            c.Style.ForeColor = Tema.Uyari;
        }
        else if (m.EtkinKaynakTuru == KKaynakTuru.Literatur)
        {
            c.Value = OrtakDil.C(DilEslestirmesi.KKBosUnsat);
            c.Style.ForeColor = Tema.UyariMetin;
        }
        else if (m.KullaniciKabulu)
        {
            c.Value = OrtakDil.C(DilEslestirmesi.KKBosData);
            c.Style.ForeColor = Tema.UyariMetin;
        }
        else
        {
            c.Value = OrtakDil.C(DilEslestirmesi.KKBosKG);
            c.Style.ForeColor = Tema.Basari;
        }
    }

    private void RozetleriTazele()
    {
        var malzemeler = _proje?.Invoke().Kesit.Malzemeler;
        // Counts materials with invalid K; with no project or no such material, n is 0 and the
        // panel is hidden.
        var cakisan = malzemeler?.Where(m => !m.KGecerli).ToList();
        var n = cakisan?.Count ?? 0;
        _pnlKRozet.Visible = n > 0;
        // The label is updated even while the panel is hidden, with n formatted through
        // OrtakDil.K.
        _lblKRozetAciklama.Text = OrtakDil.K(DilEslestirmesi.KKRozetAciklama, n);
    }

    private void BtnMalzemeEkle_Click(object? sender, EventArgs e)
    {
        if (_proje is null) return;
        var liste = _proje().Kesit.Malzemeler;
        // The argument is evaluated before Add, so with 2 materials the new one gets suffix 3;
        // after removals, a suffix can repeat.
        liste.Add(new ZeminMalzemesi { Ad = DilEslestirmesi.RenvefenMalzemeAdOnEki + (_proje().Kesit.Malzemeler.Count + 1) });
        // The new material starts with the ZeminMalzemesi defaults; Tazele adds its row at the end
        // of both grids.
        Tazele();
        _degisti?.Invoke();
    }

    private void BtnMalzemeCikar_Click(object? sender, EventArgs e)
    {
        // Removal also works on the upper grid's current row.
        if (_proje is null || _dgvDoner.CurrentRow is null) return;
        var secili = _dgvDoner.CurrentRow.Index;
        var liste = _proje().Kesit.Malzemeler;
        if (secili < 0 || secili >= liste.Count) return;
        // Regions refer to materials by list index, so a material used by any region cannot be
        // removed.
        if (_proje().Kesit.Bolgeler.Any(o => o.MalzemeIndeksi == secili))
        {
            Mesaj.Goster(this, OrtakDil.C(DilEslestirmesi.CatisanBolgeVar), DilEslestirmesi.MalzemeCikarBaslik, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        // The index fix-ups must follow the removal. Regions above the removed index shift down by
        // one, and because the check above passed, no region pointed at it.
        liste.RemoveAt(secili);
        foreach (var o in _proje().Kesit.Bolgeler)
            if (o.MalzemeIndeksi > secili) o.MalzemeIndeksi--;
        // Layers do not block removal. A layer that used the removed material gets -1, and higher
        // indices shift down, so removing index 1 turns layer indices 0, 1, 2 into 0, -1, 1. A
        // null Tanim is treated as having no layers.
        foreach (var t in _proje().Kesit.Tanim?.Tabakalar ?? new List<KesitTabakasi>())
            t.MalzemeIndeksi = t.MalzemeIndeksi == secili ? -1 : t.MalzemeIndeksi > secili ? t.MalzemeIndeksi - 1 : t.MalzemeIndeksi;
        Tazele();
        _degisti?.Invoke();
    }

    /// <summary>
    /// Lower grid counterpart of the upper handler: it re-reads the whole row into the material,
    /// reads Ss only when its own cell is edited, and then reads the unsaturated columns.
    /// </summary>
    private void DGridMalzeme_CellValueChanged(object? sender, DataGridViewCellEventArgs e)
    {
        if (_yukleniyor || _proje is null || e.RowIndex < 0) return;
        var liste = _proje().Kesit.Malzemeler;
        if (e.RowIndex >= liste.Count) return;
        var m = liste[e.RowIndex];
        var satir = _dgvMalzeme.Rows[e.RowIndex];
        m.GamaNemliKnM3 = Cevir(satir.Cells["GamaNemli"].Value);
        // Ss is shown through Fi with six decimals, so re-reading it on other edits could store a
        // rounded value.
        if (e.ColumnIndex == _colSs.Index) m.OzgulDepolama1M = Cevir(satir.Cells["Ss"].Value);
        m.EtkinGozeneklilik = Cevir(satir.Cells["Ne"].Value);
        m.EsKpa = Cevir(satir.Cells["Es"].Value);
        m.Cc = Cevir(satir.Cells["Cc"].Value);
        m.Cr = Cevir(satir.Cells["Cr"].Value);
        m.E0 = Cevir(satir.Cells["E0"].Value);
        m.OnKonsolidasyonKpa = Cevir(satir.Cells["Pc"].Value);
        // The cell may still hold the parenthesised effective value that Tazele wrote; Cevir gives
        // NaN for that text, so after any edit in the row the stored value is NaN and the cell is
        // greyed.
        m.HavaGirisKpa = Cevir(satir.Cells["HavaGiris"].Value);
        satir.Cells["HavaGiris"].Style.ForeColor = double.IsNaN(m.HavaGirisKpa) ? Tema.SolukMetin : Tema.Metin;
        DoymusOlmayanSatiriOku(m, satir);
        // No badge or banner refresh is done here, because this grid writes none of the fields
        // that K_rozetAyarla reads.
        _degisti?.Invoke();
    }

    /// <summary>Satırdaki emme çarpanı ve doygun-olmayan parametreler malzemeye okunur;
    /// SWCC seçilmemişse doygun-olmayan parametreler kaldırılır.</summary>
    private void DoymusOlmayanSatiriOku(ZeminMalzemesi m, DataGridViewRow satir)
    {
        var renvefen = Cevir(satir.Cells["RenvefenEmme"].Value);
        // Only finite values in [0, 1] are kept; for example 1.5 or unparseable text leaves the
        // multiplier null.
        m.RenvefenEmmeCarpani = double.IsFinite(renvefen) && renvefen >= 0d && renvefen <= 1d ? renvefen : null;
        var swccGorunen = satir.Cells["Swcc"].Value?.ToString();
        // A display text not in the list gives a default tuple whose Tr is null, so the model
        // falls back to SwccYok and the unsaturated parameters are cleared.
        var swcc = SwccSecenekleri.FirstOrDefault(x => x.En == swccGorunen).Tr ?? DilEslestirmesi.SwccYok;
        // Choosing the "none" model drops the whole parameter object, so values typed in the other
        // parameter columns are not kept in the model.
        if (swcc == DilEslestirmesi.SwccYok)
        {
            m.DoygunOlmayan = null;
            return;
        }
        var fxGorunen = satir.Cells["Fx"].Value?.ToString();
        // A function text that is not in the list falls back to FxMualem.
        var fx = FonksiyonSecenekleri.FirstOrDefault(x => x.En == fxGorunen).Tr ?? DilEslestirmesi.FxMualem;
        // The single α column always feeds VgAlfa1M, and feeds GardnerAlfa1M only when the Gardner
        // function is chosen; otherwise that field is NaN.
        var alfa = Cevir(satir.Cells["Alfa"].Value);
        // A new object replaces the old one on every edit. MualemL, FxPsiRKpa and FxHavaGirisKpa
        // have no columns, so they are carried over from the previous object, or set to NaN or
        // null when there was none.
        m.DoygunOlmayan = new DoygunOlmayanParametreleri
        {
            SwccModeli = swcc,
            KFonksiyonu = fx,
            VgAlfa1M = alfa,
            GardnerAlfa1M = fx == DilEslestirmesi.FxGardner ? alfa : double.NaN,
            VgN = Cevir(satir.Cells["N"].Value),
            ThetaS = Cevir(satir.Cells["ThetaS"].Value),
            ThetaR = Cevir(satir.Cells["ThetaR"].Value),
            FxAKpa = Cevir(satir.Cells["FxA"].Value),
            FxN = Cevir(satir.Cells["FxN"].Value),
            FxM = Cevir(satir.Cells["FxM"].Value),
            MualemL = m.DoygunOlmayan?.MualemL ?? double.NaN,
            FxPsiRKpa = m.DoygunOlmayan?.FxPsiRKpa ?? double.NaN,
            FxHavaGirisKpa = m.DoygunOlmayan?.FxHavaGirisKpa,
        };
    }

    /// <summary>Malzemenin emme çarpanı ve doygun-olmayan parametreleri grid hücrelerine yazılır.</summary>
    private void DoymusOlmayanSatiriYaz(ZeminMalzemesi m, DataGridViewRow satir)
    {
        // A null multiplier shows the unspecified text; otherwise Oran shows up to four decimals.
        satir.Cells["RenvefenEmme"].Value = m.RenvefenEmmeCarpani is double renvefen ? Oran(renvefen) : DilEslestirmesi.RenvefenBelirtilmemis;
        var d = m.DoygunOlmayan;
        // Maps the stored Tr key to its display text; a key that is not in the list gets the first
        // option's text.
        satir.Cells["Swcc"].Value = SwccSecenekleri.FirstOrDefault(x => x.Tr == (d?.SwccModeli ?? DilEslestirmesi.SwccYok)).En ?? SwccSecenekleri[0].En;
        // Same mapping for the K function, with FxMualem used when there are no parameters.
        satir.Cells["Fx"].Value = FonksiyonSecenekleri.FirstOrDefault(x => x.Tr == (d?.KFonksiyonu ?? DilEslestirmesi.FxMualem)).En ?? FonksiyonSecenekleri[0].En;
        // Rows come freshly added from Tazele, so the parameter cells stay blank when there are no
        // unsaturated parameters.
        if (d is null) return;
        // Mirrors the read: the Gardner α is shown when that function is chosen and set, otherwise
        // the van Genuchten α.
        satir.Cells["Alfa"].Value = Oran(d.KFonksiyonu == DilEslestirmesi.FxGardner && !double.IsNaN(d.GardnerAlfa1M) ? d.GardnerAlfa1M : d.VgAlfa1M);
        // All parameters go through Oran, so 0.123456 shows as "0.1235", and because
        // DoymusOlmayanSatiriOku re-reads every column, any later edit in the row stores the
        // rounded value.
        satir.Cells["N"].Value = Oran(d.VgN);
        satir.Cells["ThetaS"].Value = Oran(d.ThetaS);
        satir.Cells["ThetaR"].Value = Oran(d.ThetaR);
        satir.Cells["FxA"].Value = Oran(d.FxAKpa);
        satir.Cells["FxN"].Value = Oran(d.FxN);
        satir.Cells["FxM"].Value = Oran(d.FxM);
    }

    private void DGridMalzeme_CurrentCellDirtyStateChanged(object? sender, EventArgs e)
    {
        // Commits a combo choice at once so that CellValueChanged fires on selection instead of
        // when the cell is left.
        if (_dgvMalzeme.IsCurrentCellDirty && _dgvMalzeme.CurrentCell is DataGridViewComboBoxCell)
            _dgvMalzeme.CommitEdit(DataGridViewDataErrorContexts.Commit);
    }

    /// <summary>
    /// Same commit-on-select for the upper grid's class and source combos.
    /// </summary>
    private void DGridDoner_CurrentCellDirtyStateChanged(object? sender, EventArgs e)
    {
        if (_dgvDoner.IsCurrentCellDirty && _dgvDoner.CurrentCell is DataGridViewComboBoxCell)
            _dgvDoner.CommitEdit(DataGridViewDataErrorContexts.Commit);
    }

    /// <summary>
    /// Three decimals at most, for example 18.25 shows as "18.25" and 18.2567 as "18.257"; NaN
    /// shows the RenvefenBelirtilmemis text.
    /// </summary>
    private static string Sayi(double deger) =>
        double.IsNaN(deger) ? DilEslestirmesi.RenvefenBelirtilmemis : deger.ToString("0.###", OrtakDil.Kultur);

    /// <summary>
    /// Four decimals at most, for example 0.12345 shows as "0.1235".
    /// </summary>
    private static string Oran(double deger) =>
        double.IsNaN(deger) ? DilEslestirmesi.RenvefenBelirtilmemis : deger.ToString("0.####", OrtakDil.Kultur);

    /// <summary>
    /// Six decimals at most, for example 1.5e-5 m/s shows as "0.000015".
    /// </summary>
    private static string Fi(double deger) =>
        double.IsNaN(deger) ? DilEslestirmesi.RenvefenBelirtilmemis : deger.ToString("0.######", OrtakDil.Kultur).Replace(DilEslestirmesi.Sym("E"), DilEslestirmesi.RenvefenBelirtilmemis);

    /// <summary>
    /// Shared parser for every numeric cell. It never throws; a failed parse returns NaN, which
    /// callers test with double.IsNaN.
    /// </summary>
    private static double Cevir(object? deger)
    {
        var s = deger?.ToString() ?? DilEslestirmesi.RenvefenBelirtilmemis;
        // A comma is treated as the decimal point, so "1,5" gives 1.5; "1,000.5" becomes "1.000.5"
        // and gives NaN. Exponent input such as "1e-6" is accepted.
        return double.TryParse(s.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : double.NaN;
    }

    /// <summary>
    /// Uses the same key and enum pairs as KKaynakCoz, in the display direction; Girilmedi and any
    /// other value fall to KBelirsiz.
    /// </summary>
    private static string KKaynakTurkceAdi(KKaynakTuru k) => k switch
    {
        KKaynakTuru.Elle => OrtakDil.C(DilEslestirmesi.KManual),
        KKaynakTuru.Laboratuvar => OrtakDil.C(DilEslestirmesi.KHesap),
        KKaynakTuru.Literatur => OrtakDil.C(DilEslestirmesi.KUnsatPred),
        KKaynakTuru.AraziDeneyi => OrtakDil.C(DilEslestirmesi.KData),
        KKaynakTuru.GeriAnaliz => OrtakDil.C(DilEslestirmesi.KCalib),
        _ => OrtakDil.C(DilEslestirmesi.KBelirsiz),
    };

    /// <summary>
    /// The cell text passes through OrtakDil.Geri before it is compared with the keys; anything
    /// unmatched becomes Bilinmiyor, which is shown as KBelirsiz.
    /// </summary>
    private static KKaynakTuru KKaynakCoz(string? deger) => OrtakDil.Geri(deger) switch
    {
        var x when x == DilEslestirmesi.KManual => KKaynakTuru.Elle,
        var x when x == DilEslestirmesi.KHesap => KKaynakTuru.Laboratuvar,
        var x when x == DilEslestirmesi.KUnsatPred => KKaynakTuru.Literatur,
        var x when x == DilEslestirmesi.KData => KKaynakTuru.AraziDeneyi,
        var x when x == DilEslestirmesi.KCalib => KKaynakTuru.GeriAnaliz,
        _ => KKaynakTuru.Girilmedi,
    };

    /// <summary>
    /// Any text that does not match a class key maps to Belirsiz.
    /// </summary>
    private static ZeminSinifi ZeminSinifiCoz(string? deger) => OrtakDil.Geri(deger) switch
    {
        DilEslestirmesi.ZeminCakil => ZeminSinifi.Cakil,
        DilEslestirmesi.ZeminKum => ZeminSinifi.Kum,
        DilEslestirmesi.ZeminSilt => ZeminSinifi.Silt,
        DilEslestirmesi.ZeminKil => ZeminSinifi.Kil,
        _ => ZeminSinifi.Bilinmiyor,
    };

    /// <summary>
    /// Seçili malzeme için kütüphane penceresini açar (alt tablo odaktaysa onun
    /// satırı, değilse üst tablonun satırı); malzeme değiştiyse tablolar tazelenir.
    /// </summary>
    private void DilKutuphaneAc(object? sender, EventArgs e)
    {
        if (_proje is null) return;
        var malzemeler = _proje().Kesit.Malzemeler;
        // The lower grid's row is used only while that grid has focus; either grid's row index is
        // the material index.
        var secili = _dgvMalzeme.ContainsFocus && _dgvMalzeme.CurrentRow is not null
            ? _dgvMalzeme.CurrentRow.Index
            : _dgvDoner.CurrentRow?.Index ?? -1;
        // With no valid current row in either grid, a hint is shown and no window opens.
        if (secili < 0 || secili >= malzemeler.Count)
        {
            Mesaj.Goster(this, OrtakDil.C(DilEslestirmesi.KutuphaneMalzemeIpucu), OrtakDil.C(DilEslestirmesi.KutuphaneMalzemeOneri), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        // The using declaration disposes the window when the method returns, after MalzemeDegisti
        // has been read.
        using var panel = new KutuphanePenceresi(malzemeler[secili], null);
        panel.ShowDialog(this);
        // The grids are rebuilt and the change reported only when the window reports
        // MalzemeDegisti.
        if (!panel.MalzemeDegisti) return;
        Tazele();
        _degisti?.Invoke();
    }

    /// <summary>
    /// Disposes the designer container when disposing; the base call disposes the child controls
    /// added to Controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    private System.ComponentModel.IContainer? components;
    private Label _lblBaslik = null!;
    private Label _lblAciklama = null!;
    /// <summary>
    /// Upper grid; row i always shows material i of Kesit.Malzemeler.
    /// </summary>
    private DataGridView _dgvDoner = null!;
    private DataGridViewTextBoxColumn _colAd = null!;
    /// <summary>
    /// Kept as fields because the handlers compare e.ColumnIndex with the Index of the Kx, Ky and
    /// Ss columns.
    /// </summary>
    private DataGridViewTextBoxColumn _colKx = null!;
    private DataGridViewTextBoxColumn _colKy = null!;
    private DataGridViewTextBoxColumn _colAci = null!;
    private DataGridViewComboBoxColumn _cKKaynak = null!;
    private DataGridViewTextBoxColumn _colKaynak = null!;
    private DataGridViewTextBoxColumn _colGama = null!;
    private DataGridViewTextBoxColumn _colKDurum = null!;
    private DataGridViewComboBoxColumn _cZeminSinifi = null!;
    private DataGridViewTextBoxColumn _colInce = null!;
    private DataGridViewTextBoxColumn _colPi = null!;
    private DataGridViewTextBoxColumn _colLL = null!;
    private DataGridViewTextBoxColumn _colD10 = null!;
    private Panel _pnlAlt = null!;
    private Label _lblAltBaslik = null!;
    /// <summary>
    /// Lower grid; its rows line up with the upper grid's rows and with the material list by index.
    /// </summary>
    private DataGridView _dgvMalzeme = null!;
    private DataGridViewTextBoxColumn _colMalzemeAd = null!;
    private DataGridViewTextBoxColumn _colGamaNemli = null!;
    private DataGridViewTextBoxColumn _colSs = null!;
    private DataGridViewTextBoxColumn _colNe = null!;
    private DataGridViewTextBoxColumn _colEs = null!;
    private DataGridViewTextBoxColumn _colCc = null!;
    private DataGridViewTextBoxColumn _colCr = null!;
    private DataGridViewTextBoxColumn _colE0 = null!;
    private DataGridViewTextBoxColumn _colPc = null!;
    private DataGridViewTextBoxColumn _colHavaGiris = null!;
    private DataGridViewComboBoxColumn _cSwcc = null!;
    private DataGridViewComboBoxColumn _cFonksiyon = null!;
    private DataGridViewTextBoxColumn _colAlfa = null!;
    private DataGridViewTextBoxColumn _colN = null!;
    private DataGridViewTextBoxColumn _colThetaS = null!;
    private DataGridViewTextBoxColumn _colThetaR = null!;
    private DataGridViewTextBoxColumn _colFxA = null!;
    private DataGridViewTextBoxColumn _colFxN = null!;
    private DataGridViewTextBoxColumn _colFxM = null!;
    private DataGridViewTextBoxColumn _colRenvefen = null!;
    private Button _btnKOner = null!;
    private Button _btnKutuphane = null!;
    private FlowLayoutPanel _pnlButonlar = null!;
    private Button _btnEkle = null!;
    private Button _btnCikar = null!;
    /// <summary>
    /// Banner shown only while at least one material has an invalid K; it starts hidden.
    /// </summary>
    private Panel _pnlKRozet = null!;
    private Label _lblKRozetAciklama = null!;

    /// <summary>
    /// Builds both grids, the labels and the button bar, and wires the handlers. Each column's Name
    /// here is the key the handlers use with Cells[...]. The Columns.AddRange order is the order
    /// that Tazele's positional Rows.Add arguments must follow.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        _lblBaslik = new Label();
        _lblAciklama = new Label();
        _dgvDoner = new DataGridView();
        _colAd = new DataGridViewTextBoxColumn();
        _colKx = new DataGridViewTextBoxColumn();
        _colKy = new DataGridViewTextBoxColumn();
        _colAci = new DataGridViewTextBoxColumn();
        _cKKaynak = new DataGridViewComboBoxColumn();
        _colKaynak = new DataGridViewTextBoxColumn();
        _colGama = new DataGridViewTextBoxColumn();
        _colKDurum = new DataGridViewTextBoxColumn();
        _cZeminSinifi = new DataGridViewComboBoxColumn();
        _colInce = new DataGridViewTextBoxColumn();
        _colPi = new DataGridViewTextBoxColumn();
        _colLL = new DataGridViewTextBoxColumn();
        _colD10 = new DataGridViewTextBoxColumn();
        _btnKOner = new Button();
        _btnKutuphane = new Button();
        _pnlAlt = new Panel();
        _lblAltBaslik = new Label();
        _dgvMalzeme = new DataGridView();
        _colMalzemeAd = new DataGridViewTextBoxColumn();
        _colGamaNemli = new DataGridViewTextBoxColumn();
        _colSs = new DataGridViewTextBoxColumn();
        _colNe = new DataGridViewTextBoxColumn();
        _colEs = new DataGridViewTextBoxColumn();
        _colCc = new DataGridViewTextBoxColumn();
        _colCr = new DataGridViewTextBoxColumn();
        _colE0 = new DataGridViewTextBoxColumn();
        _colPc = new DataGridViewTextBoxColumn();
        _colHavaGiris = new DataGridViewTextBoxColumn();
        _cSwcc = new DataGridViewComboBoxColumn();
        _cFonksiyon = new DataGridViewComboBoxColumn();
        _colAlfa = new DataGridViewTextBoxColumn();
        _colN = new DataGridViewTextBoxColumn();
        _colThetaS = new DataGridViewTextBoxColumn();
        _colThetaR = new DataGridViewTextBoxColumn();
        _colFxA = new DataGridViewTextBoxColumn();
        _colFxN = new DataGridViewTextBoxColumn();
        _colFxM = new DataGridViewTextBoxColumn();
        _colRenvefen = new DataGridViewTextBoxColumn();
        ((System.ComponentModel.ISupportInitialize)_dgvMalzeme).BeginInit();
        _pnlAlt.SuspendLayout();
        _pnlButonlar = new FlowLayoutPanel();
        _btnEkle = new Button();
        _btnCikar = new Button();
        _pnlKRozet = new Panel();
        _lblKRozetAciklama = new Label();
        ((System.ComponentModel.ISupportInitialize)_dgvDoner).BeginInit();
        _pnlButonlar.SuspendLayout();
        _pnlKRozet.SuspendLayout();
        SuspendLayout();

        _lblBaslik.AutoSize = true;
        _lblBaslik.Dock = DockStyle.Top;
        _lblBaslik.Font = new Font("Segoe UI Semibold", 10f);
        _lblBaslik.ForeColor = Color.FromArgb(28, 86, 148);
        _lblBaslik.Name = "_lblBaslik";
        _lblBaslik.Padding = new Padding(8, 8, 0, 4);
        _lblBaslik.Text = "Zemin malzemeleri";

        _lblAciklama.Dock = DockStyle.Top;
        _lblAciklama.Font = new Font("Segoe UI", 9f);
        _lblAciklama.ForeColor = Color.FromArgb(118, 126, 136);
        _lblAciklama.Height = 40;
        _lblAciklama.Name = "_lblAciklama";
        _lblAciklama.Padding = new Padding(8, 0, 8, 4);
        _lblAciklama.Text = "Her malzeme için zemin sınıfı, indeks özellikleri ve hidrolik iletkenlik (K) girilir.";

        _dgvDoner.AllowUserToAddRows = false;
        _dgvDoner.AllowUserToDeleteRows = false;
        _dgvDoner.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        _dgvDoner.BackgroundColor = Color.White;
        _dgvDoner.BorderStyle = BorderStyle.None;
        _dgvDoner.ColumnHeadersDefaultCellStyle.Font = new Font("Segoe UI Semibold", 9f);
        _dgvDoner.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;
        _dgvDoner.ColumnHeadersHeight = 34;
        _dgvDoner.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        _dgvDoner.Columns.AddRange(new DataGridViewColumn[]
        {
            _colAd, _cZeminSinifi, _colInce, _colPi, _colLL, _colD10, _colKx, _colKy, _colAci, _colGama, _cKKaynak, _colKaynak, _colKDurum,
        });
        _dgvDoner.Dock = DockStyle.Fill;
        _dgvDoner.EnableHeadersVisualStyles = false;
        _dgvDoner.Font = new Font("Segoe UI", 9f);
        _dgvDoner.Name = "_dgvDoner";
        _dgvDoner.RowHeadersVisible = false;
        _dgvDoner.RowTemplate.Height = 29;
        _dgvDoner.CellValueChanged += DGridDoner_CellValueChanged;
        _dgvDoner.CurrentCellDirtyStateChanged += DGridDoner_CurrentCellDirtyStateChanged;
        _dgvDoner.DataError += Grid_DataError;

        _colAd.HeaderText = "Malzeme";
        _colAd.Name = "AdDoner";
        _colAd.FillWeight = 120f;
        _colKx.HeaderText = "Kx (m/s)";
        _colKx.Name = "KxMs";
        _colKx.FillWeight = 80f;
        _colKy.HeaderText = "Ky (m/s)";
        _colKy.Name = "KyMs";
        _colKy.FillWeight = 80f;
        _colAci.HeaderText = "Anizotropi açısı (°)";
        _colAci.Name = "AciDoner";
        _colAci.FillWeight = 60f;
        _cKKaynak.HeaderText = "K kaynağı";
        _cKKaynak.Name = "KKaynakDoner";
        _cKKaynak.FillWeight = 100f;
        _cKKaynak.FlatStyle = FlatStyle.Flat;
        _colKaynak.HeaderText = "Kaynak açıklaması";
        _colKaynak.Name = "Kaynak";
        _colKaynak.FillWeight = 160f;
        _colGama.HeaderText = "γdoygun (kN/m³)";
        _colGama.Name = "Gama";
        _colGama.FillWeight = 70f;
        _colKDurum.HeaderText = "K durumu";
        _colKDurum.Name = "KDurum";
        _colKDurum.ReadOnly = true;
        _colKDurum.FillWeight = 110f;
        _cZeminSinifi.HeaderText = "Zemin sınıfı";
        _cZeminSinifi.Name = "ZeminSinifi";
        _cZeminSinifi.FillWeight = 70f;
        _cZeminSinifi.FlatStyle = FlatStyle.Flat;
        _colInce.HeaderText = "İnce (%)";
        _colInce.Name = "Ince";
        _colInce.FillWeight = 45f;
        _colPi.HeaderText = "PI";
        _colPi.Name = "Pi";
        _colPi.FillWeight = 40f;
        _colLL.HeaderText = "LL";
        _colLL.Name = "LL";
        _colLL.FillWeight = 40f;
        _colD10.HeaderText = "D10 (mm)";
        _colD10.Name = "D10";
        _colD10.FillWeight = 45f;

        _pnlAlt.Controls.Add(_dgvMalzeme);
        _pnlAlt.Controls.Add(_lblAltBaslik);
        _pnlAlt.Dock = DockStyle.Bottom;
        _pnlAlt.Height = 210;
        _pnlAlt.Name = "_pnlAlt";

        _lblAltBaslik.Dock = DockStyle.Top;
        _lblAltBaslik.Font = new Font("Segoe UI Semibold", 9f);
        _lblAltBaslik.ForeColor = Color.FromArgb(28, 86, 148);
        _lblAltBaslik.Height = 40;
        _lblAltBaslik.Name = "_lblAltBaslik";
        _lblAltBaslik.Padding = new Padding(8, 8, 8, 0);
        _lblAltBaslik.Text = "Konsolidasyon ve doygun olmayan akım parametreleri";

        _dgvMalzeme.AllowUserToAddRows = false;
        _dgvMalzeme.AllowUserToDeleteRows = false;
        _dgvMalzeme.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        _dgvMalzeme.BackgroundColor = Color.White;
        _dgvMalzeme.BorderStyle = BorderStyle.None;
        _dgvMalzeme.ColumnHeadersDefaultCellStyle.Font = new Font("Segoe UI Semibold", 9f);
        _dgvMalzeme.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;
        _dgvMalzeme.ColumnHeadersHeight = 34;
        _dgvMalzeme.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        _dgvMalzeme.Columns.AddRange(new DataGridViewColumn[]
        {
            _colMalzemeAd, _colGamaNemli, _colSs, _colNe, _colEs, _colCc, _colCr, _colE0, _colPc, _colHavaGiris,
            _cSwcc, _cFonksiyon, _colAlfa, _colN, _colThetaS, _colThetaR, _colFxA, _colFxN, _colFxM, _colRenvefen,
        });
        _dgvMalzeme.Dock = DockStyle.Fill;
        _dgvMalzeme.EnableHeadersVisualStyles = false;
        _dgvMalzeme.Font = new Font("Segoe UI", 9f);
        _dgvMalzeme.Name = "_dgvMalzeme";
        _dgvMalzeme.RowHeadersVisible = false;
        _dgvMalzeme.RowTemplate.Height = 29;
        _dgvMalzeme.CellValueChanged += DGridMalzeme_CellValueChanged;
        _dgvMalzeme.DataError += Grid_DataError;
        _dgvMalzeme.CurrentCellDirtyStateChanged += DGridMalzeme_CurrentCellDirtyStateChanged;

        _colMalzemeAd.HeaderText = "Malzeme";
        _colMalzemeAd.Name = "AdMalzeme";
        _colMalzemeAd.ReadOnly = true;
        _colMalzemeAd.FillWeight = 110f;
        _colGamaNemli.HeaderText = "γnemli (kN/m³)";
        _colGamaNemli.Name = "GamaNemli";
        _colGamaNemli.FillWeight = 60f;
        _colSs.HeaderText = "Ss (1/m)";
        _colSs.Name = "Ss";
        _colSs.FillWeight = 70f;
        _colNe.HeaderText = "ne";
        _colNe.Name = "Ne";
        _colNe.FillWeight = 55f;
        _colEs.HeaderText = "Es (kPa)";
        _colEs.Name = "Es";
        _colEs.FillWeight = 70f;
        _colCc.HeaderText = "Cc";
        _colCc.Name = "Cc";
        _colCc.FillWeight = 55f;
        _colCr.HeaderText = "Cr";
        _colCr.Name = "Cr";
        _colCr.FillWeight = 60f;
        _colE0.HeaderText = "e0";
        _colE0.Name = "E0";
        _colE0.FillWeight = 55f;
        _colPc.HeaderText = "σ'p (kPa)";
        _colPc.Name = "Pc";
        _colPc.FillWeight = 70f;
        _colHavaGiris.HeaderText = "Hava girişi (kPa)";
        _colHavaGiris.Name = "HavaGiris";
        _colHavaGiris.FillWeight = 75f;
        _colHavaGiris.ToolTipText = "Hava giriş değeri; boşsa parantez içinde etkin değer gösterilir.";
        _cSwcc.HeaderText = "SWCC";
        _cSwcc.Name = "Swcc";
        _cSwcc.FillWeight = 80f;
        _cSwcc.ToolTipText = "Zemin-su karakteristik eğrisi modeli.";
        _cSwcc.FlatStyle = FlatStyle.Flat;
        _cFonksiyon.HeaderText = "K fonksiyonu";
        _cFonksiyon.Name = "Fx";
        _cFonksiyon.FillWeight = 80f;
        _cFonksiyon.ToolTipText = "Doygun olmayan hidrolik iletkenlik fonksiyonu.";
        _cFonksiyon.FlatStyle = FlatStyle.Flat;
        _colAlfa.HeaderText = "α (1/m)";
        _colAlfa.Name = "Alfa";
        _colAlfa.FillWeight = 55f;
        _colAlfa.ToolTipText = "Eğri parametresi α.";
        _colN.HeaderText = "n";
        _colN.Name = "N";
        _colN.FillWeight = 50f;
        _colN.ToolTipText = "Eğri parametresi n.";
        _colThetaS.HeaderText = "θs";
        _colThetaS.Name = "ThetaS";
        _colThetaS.FillWeight = 45f;
        _colThetaS.ToolTipText = "Doygun hacimsel su içeriği.";
        _colThetaR.HeaderText = "θr";
        _colThetaR.Name = "ThetaR";
        _colThetaR.FillWeight = 50f;
        _colThetaR.ToolTipText = "Artık hacimsel su içeriği.";
        _colFxA.HeaderText = "a (kPa)";
        _colFxA.Name = "FxA";
        _colFxA.FillWeight = 55f;
        _colFxA.ToolTipText = "Fredlund-Xing parametresi a.";
        _colFxN.HeaderText = "n (FX)";
        _colFxN.Name = "FxN";
        _colFxN.FillWeight = 45f;
        _colFxN.ToolTipText = "Fredlund-Xing parametresi n.";
        _colFxM.HeaderText = "m (FX)";
        _colFxM.Name = "FxM";
        _colFxM.FillWeight = 45f;
        _colFxM.ToolTipText = "Fredlund-Xing parametresi m.";
        _colRenvefen.HeaderText = "Emme çarpanı";
        _colRenvefen.Name = "RenvefenEmme";
        _colRenvefen.FillWeight = 55f;
        _colRenvefen.ToolTipText = "0 ile 1 arasında emme çarpanı; boş bırakılabilir.";

        _pnlButonlar.Controls.Add(_btnEkle);
        _pnlButonlar.Controls.Add(_btnCikar);
        _pnlButonlar.Controls.Add(_btnKOner);
        _pnlButonlar.Controls.Add(_btnKutuphane);
        _pnlButonlar.Dock = DockStyle.Bottom;
        _pnlButonlar.Height = 40;
        _pnlButonlar.Name = "_pnlButonlar";
        _pnlButonlar.Padding = new Padding(6, 6, 6, 0);

        _btnEkle.BackColor = Color.FromArgb(28, 86, 148);
        _btnEkle.FlatAppearance.BorderSize = 0;
        _btnEkle.FlatStyle = FlatStyle.Flat;
        _btnEkle.Font = new Font("Segoe UI Semibold", 9f);
        _btnEkle.ForeColor = Color.White;
        _btnEkle.Name = "_btnEkle";
        _btnEkle.Size = new Size(170, 28);
        _btnEkle.Text = "Malzeme ekle";
        _btnEkle.UseVisualStyleBackColor = false;
        _btnEkle.Click += BtnMalzemeEkle_Click;

        _btnCikar.BackColor = Color.White;
        _btnCikar.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
        _btnCikar.FlatStyle = FlatStyle.Flat;
        _btnCikar.Font = new Font("Segoe UI", 9f);
        _btnCikar.ForeColor = Color.FromArgb(32, 36, 42);
        _btnCikar.Name = "_btnCikar";
        _btnCikar.Size = new Size(170, 28);
        _btnCikar.Text = "Seçili malzemeyi çıkar";
        _btnCikar.UseVisualStyleBackColor = false;
        _btnCikar.Click += BtnMalzemeCikar_Click;

        _btnKOner.BackColor = Color.FromArgb(39, 120, 181);
        _btnKOner.FlatAppearance.BorderSize = 0;
        _btnKOner.FlatStyle = FlatStyle.Flat;
        _btnKOner.Font = new Font("Segoe UI Semibold", 9f);
        _btnKOner.ForeColor = Color.White;
        _btnKOner.Margin = new Padding(24, 3, 3, 3);
        _btnKOner.Name = "_btnKOner";
        _btnKOner.Size = new Size(260, 28);
        _btnKOner.Text = "Zemin sınıfından K öner";
        _btnKOner.UseVisualStyleBackColor = false;
        _btnKOner.Click += ToplukHesapla;

        _btnKutuphane.BackColor = Color.FromArgb(39, 120, 181);
        _btnKutuphane.FlatAppearance.BorderSize = 0;
        _btnKutuphane.FlatStyle = FlatStyle.Flat;
        _btnKutuphane.Font = new Font("Segoe UI Semibold", 9f);
        _btnKutuphane.ForeColor = Color.White;
        _btnKutuphane.Margin = new Padding(8, 3, 3, 3);
        _btnKutuphane.Name = "_btnKutuphane";
        _btnKutuphane.Size = new Size(300, 28);
        _btnKutuphane.Text = "Kütüphaneden parametre ata";
        _btnKutuphane.UseVisualStyleBackColor = false;
        _btnKutuphane.Click += DilKutuphaneAc;

        _pnlKRozet.BackColor = Color.FromArgb(255, 244, 204);
        _pnlKRozet.Controls.Add(_lblKRozetAciklama);
        _pnlKRozet.Dock = DockStyle.Bottom;
        _pnlKRozet.Height = 30;
        _pnlKRozet.Name = "_pnlKRozet";
        _pnlKRozet.Visible = false;

        _lblKRozetAciklama.Dock = DockStyle.Fill;
        _lblKRozetAciklama.Font = new Font("Segoe UI", 9f);
        _lblKRozetAciklama.ForeColor = Color.FromArgb(120, 75, 0);
        _lblKRozetAciklama.Name = "_lblKRozetAciklama";
        _lblKRozetAciklama.Padding = new Padding(8, 0, 0, 0);
        _lblKRozetAciklama.TextAlign = ContentAlignment.MiddleLeft;

        AutoScaleDimensions = new SizeF(7f, 15f);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.FromArgb(247, 248, 250);
        Controls.Add(_dgvDoner);
        Controls.Add(_lblAciklama);
        Controls.Add(_lblBaslik);
        Controls.Add(_pnlAlt);
        Controls.Add(_pnlKRozet);
        Controls.Add(_pnlButonlar);
        Font = new Font("Segoe UI", 9f);
        Name = "MalzemeSekmesi";
        Size = new Size(1000, 600);
        ((System.ComponentModel.ISupportInitialize)_dgvDoner).EndInit();
        ((System.ComponentModel.ISupportInitialize)_dgvMalzeme).EndInit();
        _pnlAlt.ResumeLayout(false);
        _pnlButonlar.ResumeLayout(false);
        _pnlKRozet.ResumeLayout(false);
        ResumeLayout(false);
        PerformLayout();
    }
}
