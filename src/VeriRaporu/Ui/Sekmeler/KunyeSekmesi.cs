/*
 * Shows a project's header data (`Proje.Kunye`) and author data (`Proje.Muellifler`) on a form,
 * and writes user edits back to that model. `Yukle` copies the model into the text boxes, combos,
 * checklist, four-row earthquake grid and free-text box. It sets `_yukleniyor` while it does this,
 * so the change handlers that fire ignore those writes. Each edit to a text field then runs
 * `KunyeAlan_TextChanged`: `KunyeyiOku` copies the whole form back, empty required fields are
 * tinted, the spectrum summary is rebuilt and `Degisti` is called. The checklist, grid and
 * free-text box each have their own handler, which writes only its part of the model.
 */
using QuadeLin.Ortak;
using VeriRaporu.Hesap;
using VeriRaporu.Model;

namespace VeriRaporu.Ui.Sekmeler;

/// <summary>
/// "Rapor Künyesi" sekmesi: kütük + yönetmelik girişlerinin toplandığı, girilen
/// değerlerin rapora nereye gittiğinin görünür olduğu ana veri ekranı. Alanlar
/// `ProjeKunyesi`ne / `Muellifler`e işlenir; rapordaki `{{alan}}` yer tutucularının
/// büyük kısmı buradan beslenir.
/// </summary>
public partial class KunyeSekmesi : SekmeTabani
{
    /// <summary>
    /// Background for required fields left blank; `EksikAlanlariBoya` switches between this and the
    /// normal window colour.
    /// </summary>
    private static readonly Color GirdiRengi = Color.FromArgb(255, 244, 214);
    /// <summary>
    /// Index 0 is the empty "no class" entry. `Yukle` maps any unknown value to it, for example "c
    /// " is trimmed and uppercased to "C", which is index 3, while "X" gives -1 and becomes 0.
    /// `KunyeyiOku` writes "" for index 0.
    /// </summary>
    private static readonly string[] ZeminSiniflari = { "", "A", "B", "C", "D", "E", "F" };
    /// <summary>
    /// Matched to `_chkOnlem` items by position, so the checklist's item order must follow this
    /// array. Both loops stop at whichever of the two is shorter.
    /// </summary>
    private static readonly string[] OnlemliAlanTurSecenekleri =
    {
        "Kaynak temiz alan", "Kaynak temiz alan ilan edilmiş", "Maden işletme sahası içinde",
        "Olası yarılma etkisi olan yerler (İzelman)", "Fay bandı", "Bölünme/süreksizlik",
        "Kütle hareketi alanına kalmış kısa sürede ilan edilmiş maden ocağı",
        "Kütle hareketi alanı dışına kalmış kısa sürede ilan edilmiş maden ocağı",
        "Açık maden işletmesi alanı", "Açık maden işletmeciliği",
    };
    /// <summary>
    /// Keys into `Proje.Metinler`, picked by `_cbMetinAnahtar.SelectedIndex`, so the combo's item
    /// order must match this array.
    /// </summary>
    private static readonly string[] MetinAnahtarlari =
    {
        "EtutRaporlamaFormatiTablo", "DegerlendirmeEsas", "IlgiliMutemedisiSunus",
        "SismikTehlike", "YayginIglimOzellikleri", "DepremBolgeleri",
    };

    /// <summary>
    /// The grid's columns are defined on the form, so auto-generation is turned off. DropDownList
    /// limits the category to the listed items.
    /// </summary>
    public KunyeSekmesi()
    {
        InitializeComponent();
        _dgvDeprem.AutoGenerateColumns = false;
        _cbEtutKategorisi.DropDownStyle = ComboBoxStyle.DropDownList;
    }

    /// <summary>
    /// Does nothing when there is no project state. The flag is cleared in `finally`, so handlers
    /// work again even if loading throws.
    /// </summary>
    public override void Yukle()
    {
        if (_durum == null) return;
        _yukleniyor = true;
        try
        {
            var k = _durum.Proje.Kunye;
            var m = _durum.Proje.Muellifler;
            _txtProjeAdi.Text = k.ProjeAdi;
            _txtIsveren.Text = k.Isveren;
            _txtYuklenici.Text = k.YukleniciFirma;
            _txtRaporNo.Text = k.RaporNo;
            _txtRaporTarihi.Text = k.RaporTarihi;
            _txtIl.Text = k.Il;
            _txtIlce.Text = k.Ilce;
            _txtMahalle.Text = k.Mahalle;
            _txtPafta.Text = k.Pafta;
            _txtAda.Text = k.Ada;
            _txtParsel.Text = k.Parsel;
            _txtAlan.Text = k.AlanM2;
            _txtEnlem.Text = k.Enlem;
            _txtBoylam.Text = k.Boylam;
            // The category is stored 1-based and the combo is 0-based. Clamping keeps out-of-range
            // values selectable: 0 becomes the first item and 7 becomes the third.
            _cbEtutKategorisi.SelectedIndex = Math.Clamp(k.EtutKategorisi - 1, 0, 2);
            _txtImar.Text = k.ImarDurumu;
            _txtKullanim.Text = k.YapiKullanimi;
            _txtTasiyici.Text = k.TasiyiciSistem;
            // A zero count is shown as an empty box. On save, an empty box is turned back into 0
            // by `?? 0`.
            _txtKatAdedi.Text = k.KatAdedi > 0 ? k.KatAdedi.ToString() : "";
            _txtBodrumAdedi.Text = k.BodrumAdedi > 0 ? k.BodrumAdedi.ToString() : "";
            _txtTemelDerinligi.Text = Sayi(k.TemelDerinligiM);
            _txtOturumAlanı.Text = Sayi(k.OturumAlaniM2);
            _txtKisaKenar.Text = Sayi(k.KisaKenarM);
            _txtUzunKenar.Text = Sayi(k.UzunKenarM);
            _txtKaziDerinligi.Text = Sayi(k.KaziDerinligiM);

            _txtMuelJeolog.Text = m.JeolojiMuhendisi;
            _txtMuelJeologOda.Text = m.JeolojiOdaSicil;
            _txtMuelJeofizik.Text = m.JeofizikMuhendisi;
            _txtMuelJeofizikOda.Text = m.JeofizikOdaSicil;
            _txtMuelInsaat.Text = m.InsaatMuhendisi;
            _txtMuelInsaatOda.Text = m.InsaatOdaSicil;
            _txtMuelGeoteknik.Text = m.GeoteknikMuhendisi;
            _txtMuelKontrol.Text = m.KontrolMuhendisi;
            _txtLab.Text = m.Laboratuvar;
            _txtLabIzin.Text = m.LaboratuvarIzinBelgeNo;

            // `Array.IndexOf` returns -1 when nothing matches, and `Math.Max` turns that into the
            // first option.
            _cbYerlesim.SelectedIndex = Math.Max(0, Array.IndexOf(YerlesimSecenekleri, (k.YerlesimeUygunluk ?? "").Trim().ToUpperInvariant()));
            // An item is checked when the stored list holds its text, compared case-insensitively.
            for (var i = 0; i < _chkOnlem.Items.Count && i < OnlemliAlanTurSecenekleri.Length; i++)
                _chkOnlem.SetItemChecked(i, k.OnlemliAlanTurleri.Any(s => string.Equals(s, OnlemliAlanTurSecenekleri[i], StringComparison.OrdinalIgnoreCase)));
            _txtUygunlukAciklama.Text = k.UygunlukAciklamasi;
            // A null sea-level elevation leaves the box empty. Unlike the other numbers, it is
            // saved back as null rather than 0.
            _txtSifirKot.Text = k.SifirKotuDenizM is { } dz ? GridYardim.FormatNumber(dz, "0.00") : "";

            // The grid is rebuilt with exactly the four `DepremDuzeyBasliklari` rows, in that
            // order. A stored level with no matching title is not shown, and a title with no
            // stored level gets a row whose values come from null.
            _dgvDeprem.Rows.Clear();
            foreach (var baslik in DepremDuzeyBasliklari)
            {
                var d = k.Deprem.Duzeyler.FirstOrDefault(x => x.Duzey == baslik);
                var r = _dgvDeprem.Rows[_dgvDeprem.Rows.Add()];
                r.Cells[_colDuzey.Index].Value = baslik;
                r.Cells[_colSs.Index].Value = GridYardim.YazOpt(d?.Ss, "0.000");
                r.Cells[_colS1.Index].Value = GridYardim.YazOpt(d?.S1, "0.000");
                r.Cells[_colPga.Index].Value = GridYardim.YazOpt(d?.Pga, "0.000");
                r.Cells[_colPgvCmS.Index].Value = GridYardim.YazOpt(d?.PgvCmS, "0.0");
            }

            _cbZemin.SelectedIndex = Math.Max(0, Array.IndexOf(ZeminSiniflari, (k.Deprem.ZeminSinifi ?? "").Trim().ToUpperInvariant()));
            _txtDepremKaynak.Text = k.Deprem.Kaynak;

            // Makes sure a key is selected before it is used as an array index.
            if (_cbMetinAnahtar.SelectedIndex < 0) _cbMetinAnahtar.SelectedIndex = 0;
            // Line endings are normalised to CRLF for the TextBox. Stripping "\r" first stops
            // existing CRLF pairs from turning into "\r\r\n".
            _txtMetin.Text = _durum.Proje.Metinler.TryGetValue(MetinAnahtarlari[_cbMetinAnahtar.SelectedIndex], out var kayitli)
                ? kayitli.Replace("\r", "").Replace("\n", "\r\n")
                : "";

            // Both run while the flag is still set, so they work on the values just loaded.
            IrdeleriGuncelle();
            EksikAlanlariBoya();
        }
        finally { _yukleniyor = false; }
    }

    /// <summary>
    /// Tints only the listed required boxes, and only when their text is empty or whitespace.
    /// </summary>
    private void EksikAlanlariBoya()
    {
        TextBox[] zorunlular = { _txtProjeAdi, _txtYuklenici, _txtIl, _txtIlce, _txtAda, _txtParsel,
                                 _txtEnlem, _txtBoylam, _txtMuelJeolog, _txtMuelJeologOda, _txtLab };
        foreach (var t in zorunlular) t.BackColor = string.IsNullOrWhiteSpace(t.Text) ? GirdiRengi : SystemColors.Window;
    }

    /// <summary>
    /// Non-positive values are shown as empty. For example, 0 gives "" and 2.5 is formatted with
    /// the "0.00" pattern.
    /// </summary>
    private static string Sayi(double d) => d > 0 ? GridYardim.FormatNumber(d, "0.00") : "";

    /// <summary>
    /// The order here decides the grid's row order and the order of lookups in `Yukle`.
    /// </summary>
    private static readonly string[] DepremDuzeyBasliklari = { "DD-1", "DD-2", "DD-3", "DD-4" };

    /// <summary>
    /// Runs on every text change and overwrites every header and author field from the controls,
    /// trimming each string. Numbers that do not parse are stored as 0.
    /// </summary>
    private void KunyeyiOku()
    {
        if (_durum == null) return;
        var k = _durum.Proje.Kunye;
        var m = _durum.Proje.Muellifler;
        k.ProjeAdi = _txtProjeAdi.Text.Trim();
        k.Isveren = _txtIsveren.Text.Trim();
        k.YukleniciFirma = _txtYuklenici.Text.Trim();
        k.RaporNo = _txtRaporNo.Text.Trim();
        k.RaporTarihi = _txtRaporTarihi.Text.Trim();
        k.Il = _txtIl.Text.Trim();
        k.Ilce = _txtIlce.Text.Trim();
        k.Mahalle = _txtMahalle.Text.Trim();
        k.Pafta = _txtPafta.Text.Trim();
        k.Ada = _txtAda.Text.Trim();
        k.Parsel = _txtParsel.Text.Trim();
        k.AlanM2 = _txtAlan.Text.Trim();
        k.Enlem = _txtEnlem.Text.Trim();
        k.Boylam = _txtBoylam.Text.Trim();
        // The inverse of the clamp in `Yukle`: the 0-based index plus one.
        k.EtutKategorisi = _cbEtutKategorisi.SelectedIndex + 1;
        k.ImarDurumu = _txtImar.Text.Trim();
        k.YapiKullanimi = _txtKullanim.Text.Trim();
        k.TasiyiciSistem = _txtTasiyici.Text.Trim();
        k.KatAdedi = GridYardim.ParseInt(_txtKatAdedi.Text) ?? 0;
        k.BodrumAdedi = GridYardim.ParseInt(_txtBodrumAdedi.Text) ?? 0;
        k.TemelDerinligiM = GridYardim.ParseNumber(_txtTemelDerinligi.Text) ?? 0;
        k.OturumAlaniM2 = GridYardim.ParseNumber(_txtOturumAlanı.Text) ?? 0;
        k.KisaKenarM = GridYardim.ParseNumber(_txtKisaKenar.Text) ?? 0;
        k.UzunKenarM = GridYardim.ParseNumber(_txtUzunKenar.Text) ?? 0;
        k.KaziDerinligiM = GridYardim.ParseNumber(_txtKaziDerinligi.Text) ?? 0;

        m.JeolojiMuhendisi = _txtMuelJeolog.Text.Trim();
        m.JeolojiOdaSicil = _txtMuelJeologOda.Text.Trim();
        m.JeofizikMuhendisi = _txtMuelJeofizik.Text.Trim();
        m.JeofizikOdaSicil = _txtMuelJeofizikOda.Text.Trim();
        m.InsaatMuhendisi = _txtMuelInsaat.Text.Trim();
        m.InsaatOdaSicil = _txtMuelInsaatOda.Text.Trim();
        m.GeoteknikMuhendisi = _txtMuelGeoteknik.Text.Trim();
        m.KontrolMuhendisi = _txtMuelKontrol.Text.Trim();
        m.Laboratuvar = _txtLab.Text.Trim();
        m.LaboratuvarIzinBelgeNo = _txtLabIzin.Text.Trim();
        // A negative index (no selection) falls back to the first option.
        k.YerlesimeUygunluk = YerlesimSecenekleri[Math.Max(0, _cbYerlesim.SelectedIndex)];
        k.UygunlukAciklamasi = _txtUygunlukAciklama.Text.Trim();
        k.SifirKotuDenizM = GridYardim.ParseNumber(_txtSifirKot.Text);

        // Index 0 is the empty class, so it is stored as "".
        k.Deprem.ZeminSinifi = _cbZemin.SelectedIndex > 0 ? Convert.ToString(_cbZemin.SelectedItem) ?? "" : "";
        k.Deprem.Kaynak = _txtDepremKaynak.Text.Trim();
        // The grid is read again too, so the model matches the whole form.
        DuzeyleriKaydet();
    }

    /// <summary>
    /// Rebuilds `Duzeyler` from the grid rows and drops rows whose four values are all empty. A
    /// level cleared entirely therefore disappears from the model, and `Yukle` later shows it as an
    /// empty row again.
    /// </summary>
    private void DuzeyleriKaydet()
    {
        if (_durum == null) return;
        var satirlar = new List<DepremDuzeyi>();
        foreach (DataGridViewRow r in _dgvDeprem.Rows)
        {
            var d = new DepremDuzeyi
            {
                Duzey = GridYardim.Metin(r.Cells[0].Value),
                Ss = GridYardim.ParseNumber(r.Cells[1].Value),
                S1 = GridYardim.ParseNumber(r.Cells[2].Value),
                Pga = GridYardim.ParseNumber(r.Cells[3].Value),
                PgvCmS = GridYardim.ParseNumber(r.Cells[4].Value),
            };
            if (d.Ss is null && d.S1 is null && d.Pga is null && d.PgvCmS is null) continue;
            satirlar.Add(d);
        }
        _durum.Proje.Kunye.Deprem.Duzeyler = satirlar;
    }

    private void IrdeleriGuncelle()
    {
        if (_durum == null) return;
        // Reads the class and zone the calculator will use, then the per-level results. Both are
        // computed from the model, so the model must already be updated.
        var (sinif, bolge) = DepremSpektrumu.EtkinSinif(_durum.Proje);
        var sonuclar = DepremSpektrumu.Hesapla(_durum.Proje);
        var sb = new System.Text.StringBuilder();
        // An empty class produces a prompt line instead of the path description.
        sb.AppendLine(sinif.Length == 0
            ? OrtakDil.Metin("Spektrum irdelemesi için zemin sınıfı seçin.")
            : OrtakDil.K("Hesaplayıcının kullandığı yol: zemin {0}, deprem bölgesi {1}", sinif, bolge));
        // A level with no `Sds` shows its note, or a dash when the note is empty. Otherwise it
        // shows its coefficients and periods.
        foreach (var s in sonuclar)
        {
            sb.AppendLine(s.Sds is null
                ? $"{s.Duzey}: {(s.Not.Length > 0 ? s.Not : "—")}"
                : OrtakDil.K("{0}: Fs = {1}, F1 = {2} → Sds = {3}, Sd1 = {4}, TA = {5}, TB = {6}",
                    s.Duzey, Sayi2(s.Fs), Sayi2(s.F1), Sayi3(s.Sds), Sayi3(s.Sd1), Sayi3(s.TaS), Sayi3(s.TbS)));
        }
        // An empty result list adds an extra explanatory line.
        if (sonuclar.Count == 0) sb.AppendLine(OrtakDil.Metin("4. derece: bölge belgesi gerekir — proje ayarlanmamıştır (deprem yönetmeliği uyarınca özel bölge belgesi istenir)."));
        sb.Append(OrtakDil.Metin(" Sd(T) eğrisi için 'FaliyetDepremSonucu.SpektrumCizgisel' (FAlİYET rapor yaprakları) ya da '_gerekiyorsa' SpektrumGraf(T)' kullanın"));
        _lblSpektrumIrdeleme.Text = sb.ToString();
    }

    /// <summary>
    /// Null is shown as a dash. Numbers are formatted with the `OrtakDil.Kultur` culture to two or
    /// three decimals.
    /// </summary>
    private static string Sayi2(double? d) => d is double v ? v.ToString("0.00", OrtakDil.Kultur) : "—";
    private static string Sayi3(double? d) => d is double v ? v.ToString("0.000", OrtakDil.Kultur) : "—";

    /// <summary>
    /// `ItemCheck` fires before the item's state changes. So the clicked item is read from
    /// `e.NewValue` and the other items from `GetItemChecked`, and the stored list is replaced as a
    /// whole.
    /// </summary>
    private void OnlemAlanlariDegisti(object? sender, ItemCheckEventArgs e)
    {
        if (_yukleniyor || _durum == null) return;
        var secili = new List<string>();
        for (var i = 0; i < _chkOnlem.Items.Count && i < OnlemliAlanTurSecenekleri.Length; i++)
            if (i == e.Index ? e.NewValue == CheckState.Checked : _chkOnlem.GetItemChecked(i))
                secili.Add(OnlemliAlanTurSecenekleri[i]);
        _durum.Proje.Kunye.OnlemliAlanTurleri = secili;
        Degisti();
    }

    /// <summary>
    /// Row index -1 is the header and is ignored. After an edit, the grid is saved and the summary
    /// recomputed, because the levels feed the spectrum calculation.
    /// </summary>
    private void DuzeyGrid_CellEndEdit(object? sender, DataGridViewCellEventArgs e)
    {
        if (_yukleniyor || e.RowIndex < 0) return;
        DuzeyleriKaydet();
        IrdeleriGuncelle();
        Degisti();
    }

    /// <summary>
    /// Changing the key only loads that key's text. The flag stops `MetinDegisti` from treating the
    /// load as an edit. The flag's previous value is restored rather than set to false, because
    /// `Yukle` can trigger this handler while its own flag is set.
    /// </summary>
    private void MetinSeciliDegisti(object? sender, EventArgs e)
    {
        if (_durum == null || _cbMetinAnahtar.SelectedIndex < 0) return;
        var oldu = _yukleniyor;
        _yukleniyor = true;
        try
        {
            _txtMetin.Text = _durum.Proje.Metinler.TryGetValue(MetinAnahtarlari[_cbMetinAnahtar.SelectedIndex], out var kayitli)
                ? kayitli.Replace("\r", "").Replace("\n", "\r\n")
                : "";
        }
        finally { _yukleniyor = oldu; }
    }

    /// <summary>
    /// Stores the text with "\r" removed and surrounding whitespace trimmed. Empty text removes the
    /// key, so `Yukle` and `MetinSeciliDegisti` then show an empty box.
    /// </summary>
    private void MetinDegisti(object? sender, EventArgs e)
    {
        if (_yukleniyor || _durum == null || _cbMetinAnahtar.SelectedIndex < 0) return;
        var anahtar = MetinAnahtarlari[_cbMetinAnahtar.SelectedIndex];
        var metin = _txtMetin.Text.Replace("\r", "").Trim();
        if (metin.Length == 0) _durum.Proje.Metinler.Remove(anahtar);
        else _durum.Proje.Metinler[anahtar] = metin;
        Degisti();
    }

    /// <summary>
    /// Shared handler for the header and author text fields; it skips changes made by `Yukle`.
    /// </summary>
    private void KunyeAlan_TextChanged(object? sender, EventArgs e)
    {
        if (_yukleniyor) return;
        KunyeyiOku();
        EksikAlanlariBoya();
        IrdeleriGuncelle();
        Degisti();
    }
}
