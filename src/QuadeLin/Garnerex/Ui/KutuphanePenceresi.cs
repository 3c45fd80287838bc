/*
 * Shows the merged parameter library in a dialog where the user filters records, applies a value
 * to one material and maintains a user library kept apart from the program library.
 * KutuphaneyiYukle reads the user library, merges it with the program library into birlesik and
 * rebuilds the source filter. KayitlariSur then filters birlesik into kayitlar, whose order is the
 * grid's row order, and seciliKayit maps the current row back into that list. Each edit (verify,
 * delete, add) changes kullaniciKutuphanesi and goes through Kaydet, which writes it and reloads
 * everything. The yukleniyor flag stops filter events from refiltering while combo boxes are
 * filled in code.
 */
using System.Globalization;

using QuadeLin.Ortak;
using QuadeLin.Garnerex.Domain;
using QuadeLin.Garnerex.Kutuphane;

namespace QuadeLin.Garnerex.Ui;

/// <summary>
/// Kütüphane ekranı: üstte parametre, sınıf ve kaynak süzgeçleri ile arama; ortada kayıt
/// tablosu; altta seçili kaydı malzemeye uygulama, doğrulama, silme ve yeni kullanıcı
/// kaydı ekleme.
/// </summary>
public sealed class KutuphanePenceresi : Form
{
    /// <summary>
    /// Material that the apply button writes into and the take-from-material button reads from; it
    /// is fixed for the dialog's lifetime.
    /// </summary>
    private readonly ZeminMalzemesi hedef;
    /// <summary>
    /// While true, FiltreDegisti does nothing, so code that fills or reselects combo boxes does not
    /// refilter on each change. It is reset in finally blocks, so an exception cannot leave
    /// filtering switched off.
    /// </summary>
    private bool yukleniyor;

    private System.ComponentModel.IContainer? components;
    private Label lbBaslik = null!;
    private FlowLayoutPanel filtreSeridi = null!;
    private Label lbParametre = null!;
    private ComboBox cbParametre = null!;
    private Label lbSinif = null!;
    private ComboBox cbSinif = null!;
    private Label lbKaynak = null!;
    private ComboBox cbKaynak = null!;
    private Label lbAra = null!;
    private TextBox tbAra = null!;
    private DataGridView dgKayitlar = null!;
    private DataGridViewTextBoxColumn colKaynak = null!;
    private DataGridViewTextBoxColumn colUlke = null!;
    private DataGridViewTextBoxColumn colTablo = null!;
    private DataGridViewTextBoxColumn colMalzeme = null!;
    private DataGridViewTextBoxColumn colParametre = null!;
    private DataGridViewTextBoxColumn colAralik = null!;
    private DataGridViewTextBoxColumn colOnerilen = null!;
    private DataGridViewTextBoxColumn colBirim = null!;
    private DataGridViewTextBoxColumn colDurum = null!;
    private Label lbBilgi = null!;
    private FlowLayoutPanel eylemSeridi = null!;
    private Label lbHedef = null!;
    private Label lbDeger = null!;
    private TextBox tbDeger = null!;
    private Button btUygula = null!;
    private Button btDogrula = null!;
    private Button btSil = null!;
    private Button btKapat = null!;
    private GroupBox grpYeniKayit = null!;
    private TableLayoutPanel tlpYeniKayit = null!;
    private Label lbKunye = null!;
    private TextBox tbKunye = null!;
    private Label lbUlke = null!;
    private TextBox tbUlke = null!;
    private Label lbTablo = null!;
    private TextBox tbTablo = null!;
    private Label lbMalzeme = null!;
    private TextBox tbMalzeme = null!;
    private Label lbYeniParametre = null!;
    private ComboBox cbYeniParametre = null!;
    private Label lbYeniSinif = null!;
    private ComboBox cbYeniSinif = null!;
    private Label lbAlt = null!;
    private TextBox tbAlt = null!;
    private Label lbUst = null!;
    private TextBox tbUst = null!;
    private Label lbTipik = null!;
    private TextBox tbTipik = null!;
    private FlowLayoutPanel yeniKayitDugmeleri = null!;
    private Button btMalzemedenAl = null!;
    private Button btKutuphaneyeEkle = null!;
    private Panel uyariPaneli = null!;
    private Label lbUyari = null!;

    /// <summary>Bir kütüphane değeri malzemeye uygulandıysa true olur.</summary>
    public bool MalzemeDegisti { get; private set; }

    // Kullanıcı kütüphanesi ve program kütüphanesiyle birleşmiş hâli.
    private ParametreKutuphanesi kullaniciKutuphanesi = new();
    private ParametreKutuphanesi birlesik = new();
    /// <summary>
    /// Records currently shown, in the same order as the grid rows; seciliKayit relies on this
    /// one-to-one index match.
    /// </summary>
    private List<KutuphaneKaydi> kayitlar = [];

    /// <summary>
    /// The filter combos get a leading entry at index 0 from la.mz.bW(), so enum value n sits at
    /// index n + 1. The new-record combos have no such entry and hold value n at index n. For
    /// example, a starting parameter with value 2 selects filter item 3 and new-record item 2. This
    /// arithmetic holds only while the enums run from zero without gaps. The library is loaded
    /// last, after yukleniyor is cleared.
    /// </summary>
    public KutuphanePenceresi(ZeminMalzemesi hedef, KutuphaneParametresi? baslangicParametresi = null)
    {
        InitializeComponent();
        this.hedef = hedef;
        lbHedef.Text = OrtakDil.K(la.mz.bV(), string.IsNullOrWhiteSpace(hedef.Ad) ? la.mz.bv() : hedef.Ad);

        yukleniyor = true;
        try
        {
            cbParametre.Items.Add(OrtakDil.C(la.mz.bW()));
            foreach (KutuphaneParametresi k in Enum.GetValues<KutuphaneParametresi>())
            {
                cbParametre.Items.Add(ParametreKutuphanesi.ParametreAdi(k));
                cbYeniParametre.Items.Add(ParametreKutuphanesi.ParametreAdi(k));
            }
            cbParametre.SelectedIndex = baslangicParametresi.HasValue ? (int)baslangicParametresi.Value + 1 : 0;
            cbYeniParametre.SelectedIndex = baslangicParametresi.HasValue ? (int)baslangicParametresi.Value : 0;

            cbSinif.Items.Add(OrtakDil.C(la.mz.bW()));
            foreach (ZeminSinifi s in Enum.GetValues<ZeminSinifi>())
            {
                cbSinif.Items.Add(KOnerisi.Ad(s));
                cbYeniSinif.Items.Add(KOnerisi.Ad(s));
            }
            // Bilinmiyor maps to the leading entry, which KayitlariSur treats as no class filter.
            cbSinif.SelectedIndex = hedef.ZeminSinifi == ZeminSinifi.Bilinmiyor ? 0 : (int)hedef.ZeminSinifi + 1;
            cbYeniSinif.SelectedIndex = (int)hedef.ZeminSinifi;

            tbMalzeme.Text = hedef.Ad;
        }
        finally
        {
            yukleniyor = false;
        }

        KutuphaneyiYukle();
    }

    /// <summary>
    /// Reads the user library, where hata carries a read error or null, and merges it with the
    /// program library. It then rebuilds the source combo: the leading entry first, then one entry
    /// per country, then one entry per source label.
    /// </summary>
    private void KutuphaneyiYukle()
    {
        (kullaniciKutuphanesi, string? hata) = ParametreKutuphanesi.KullaniciOku();
        birlesik = ParametreKutuphanesi.Birlestir(ParametreKutuphanesi.Program(), kullaniciKutuphanesi);

        // Only a real selection above index 0 is remembered, and it is remembered by its text,
        // because the items are recreated.
        string? onceki = cbKaynak.SelectedIndex > 0 ? cbKaynak.SelectedItem?.ToString() : null;
        yukleniyor = true;
        try
        {
            cbKaynak.Items.Clear();
            cbKaynak.Items.Add(OrtakDil.C(la.mz.bW()));

            // Each non-blank country appears once, in default string order; sources with a blank
            // country add no country entry.
            foreach (string ulke in birlesik.Kaynaklar
                         .Select(k => k.Ulke).Where(u => u.Length > 0).Distinct()
                         .OrderBy(u => u))
            {
                cbKaynak.Items.Add(OrtakDil.K(la.mz.bw(), OrtakDil.C(ulke)));
            }
            foreach (KutuphaneKaynagi kaynak in birlesik.Kaynaklar)
            {
                cbKaynak.Items.Add(KaynakEtiketi(kaynak));
            }

            // IndexOf gives -1 when the old label no longer exists, which falls back to the
            // leading entry.
            int geri = onceki == null ? -1 : cbKaynak.Items.IndexOf(onceki);
            cbKaynak.SelectedIndex = geri < 0 ? 0 : geri;
        }
        finally
        {
            yukleniyor = false;
        }

        BilgiVer(hata);
        KayitlariSur();
    }

    /// <summary>
    /// Citations longer than 42 characters are cut to their first 42 and followed by la.mz.bq(); a
    /// 50-character citation yields 42 characters plus that suffix. KaynakUyuyorMu rebuilds this
    /// same label to match a selection, so both must format identically.
    /// </summary>
    private static string KaynakEtiketi(KutuphaneKaynagi k)
    {
        string kunye = OrtakDil.C(k.Kunye);
        string uzun = kunye.Length > 42 ? kunye[..42] + la.mz.bq() : kunye;
        return k.Kod + la.mz.bX() + uzun;
    }

    private void FiltreDegisti(object? _, EventArgs __)
    {
        // Skipped during code-driven combo changes; KutuphaneyiYukle refilters once afterwards.
        if (!yukleniyor) KayitlariSur();
    }

    /// <summary>Süzgeçlere uyan kayıtları tabloya yazar.</summary>
    private void KayitlariSur()
    {
        // Index 0 in each filter combo means no filter; any other index maps back to the enum by
        // subtracting one.
        KutuphaneParametresi? parametre = cbParametre.SelectedIndex <= 0
            ? null
            : (KutuphaneParametresi)(cbParametre.SelectedIndex - 1);
        ZeminSinifi? sinif = cbSinif.SelectedIndex <= 0
            ? null
            : (ZeminSinifi)(cbSinif.SelectedIndex - 1);
        string kaynakSecimi = cbKaynak.SelectedIndex <= 0
            ? la.mz.bH()
            : cbKaynak.SelectedItem?.ToString() ?? la.mz.bH();
        string eser = tbAra.Text.Trim();
        // A class filter also keeps records whose class is Bilinmiyor, so unclassified records
        // appear under every class. The search text is matched in the current culture, ignoring
        // case, against the Turkish name, the English name and the table. Sorting by parameter,
        // then by source code, fixes the row order that seciliKayit depends on.
        kayitlar = birlesik.Kayitlar
            .Where(k => (parametre == null || k.Parametre == parametre)
                        && (sinif == null || k.Sinif == sinif || k.Sinif == ZeminSinifi.Bilinmiyor)
                        && (kaynakSecimi == la.mz.bH() || KaynakUyuyorMu(k, kaynakSecimi))
                        && (eser == la.mz.bH() || k.MalzemeTr.Contains(eser, StringComparison.CurrentCultureIgnoreCase)
                            || k.MalzemeEn.Contains(eser, StringComparison.CurrentCultureIgnoreCase)
                            || k.Tablo.Contains(eser, StringComparison.CurrentCultureIgnoreCase)))
            .OrderBy(k => k.Parametre).ThenBy(k => k.KaynakKodu)
            .ToList();

        // Rows are added in kayitlar order, and the values passed to Rows.Add must follow the
        // column order registered in InitializeComponent.
        dgKayitlar.Rows.Clear();
        foreach (KutuphaneKaydi k in kayitlar)
        {
            KutuphaneKaynagi? kaynak = birlesik.Kaynak(k.KaynakKodu);
            int i = dgKayitlar.Rows.Add(
                k.KaynakKodu,
                OrtakDil.C(kaynak?.Ulke ?? la.mz.bH()),
                OrtakDil.C(k.Tablo),
                k.MalzemeAdi,
                ParametreKutuphanesi.ParametreAdi(k.Parametre),
                ParametreKutuphanesi.AralikMetni(k),
                ParametreKutuphanesi.Sayi(ParametreKutuphanesi.OnerilenDeger(k), k.Parametre),
                ParametreKutuphanesi.Birim(k.Parametre),
                ParametreKutuphanesi.DurumMetni(k));
            // Durum rengi: doğrulanmış, kullanıcı kaydı ya da doğrulanmamış.
            dgKayitlar.Rows[i].Cells[colDurum.Index].Style.ForeColor =
                k.Dogrulama != null ? Tema.Basari : k.Kullanici ? Tema.Vurgu : Tema.UyariMetin;
        }
        // With no rows there is no selection to describe, so the info line and value box are reset
        // here.
        if (dgKayitlar.Rows.Count == 0)
        {
            lbBilgi.Text = OrtakDil.C(la.mz.bx());
            tbDeger.Text = la.mz.bH();
        }
    }

    /// <summary>Kaydın kaynağı, seçilen kaynak etiketine ya da ülke seçimine uyuyor mu?</summary>
    private bool KaynakUyuyorMu(KutuphaneKaydi k, string kaynakSecimi)
    {
        // A record whose source code is not found never matches a specific source or country. A
        // selection matches either as the exact label from KaynakEtiketi or as the country entry
        // built with la.mz.bw().
        KutuphaneKaynagi? kaynak = birlesik.Kaynak(k.KaynakKodu);
        return kaynak != null
               && (kaynakSecimi == KaynakEtiketi(kaynak)
                   || kaynakSecimi == OrtakDil.K(la.mz.bw(), OrtakDil.C(kaynak.Ulke)));
    }

    /// <summary>
    /// Null when there is no current row or its index lies outside kayitlar.
    /// </summary>
    private KutuphaneKaydi? seciliKayit
    {
        get
        {
            DataGridViewRow? satir = dgKayitlar.CurrentRow;
            return satir is { Index: >= 0 } && satir.Index < kayitlar.Count ? kayitlar[satir.Index] : null;
        }
    }

    /// <summary>
    /// Fills the info line and proposes the suggested value; a NaN suggestion leaves the box at
    /// la.mz.bH(). K and Ss use format la.mz.bZ(), other parameters use la.mz.n(), both in
    /// OrtakDil.Kultur. Delete is enabled only for user records, and verify only for program
    /// records that have no verification yet.
    /// </summary>
    private void SecimDegisti(object? _, EventArgs __)
    {
        KutuphaneKaydi? k = seciliKayit;
        if (k == null) return;

        KutuphaneKaynagi? kaynak = birlesik.Kaynak(k.KaynakKodu);
        // Bilgi yazısı: kaynak künyesi + tablo + varsa not ve doğrulama notu.
        lbBilgi.Text = OrtakDil.C(kaynak?.Kunye ?? k.KaynakKodu)
                       + la.mz.bU() + OrtakDil.C(k.Tablo)
                       + (k.Not.Length > 0 ? la.mz.bY() + OrtakDil.C(k.Not) : la.mz.bH())
                       + (k.Dogrulama?.Not is { Length: > 0 } ? la.mz.bY() + OrtakDil.K(la.mz.by(), k.Dogrulama.Not) : la.mz.bH());

        double d = ParametreKutuphanesi.OnerilenDeger(k);
        tbDeger.Text = double.IsNaN(d) ? la.mz.bH()
            : d.ToString((k.Parametre == KutuphaneParametresi.K || k.Parametre == KutuphaneParametresi.Ss) ? la.mz.bZ() : la.mz.n(), OrtakDil.Kultur);

        btSil.Enabled = k.Kullanici;
        btDogrula.Enabled = !k.Kullanici && k.Dogrulama == null;
    }

    /// <summary>Seçili kaydın değerini malzemeye yazar.</summary>
    private void UygulaTiklandi(object? _, EventArgs __)
    {
        KutuphaneKaydi? k = seciliKayit;
        if (k == null) { BilgiVer(OrtakDil.C(la.mz.bz())); return; }

        // The typed value is applied, not the suggestion, and unreadable text reaches Uygula as
        // NaN. A non-null message from Uygula is shown as a warning, and MalzemeDegisti stays
        // unchanged.
        double deger = SayiOku(tbDeger.Text);
        string? hata = birlesik.Uygula(hedef, k, deger);
        if (hata != null) { BilgiVer(hata); return; }

        // Only a successful apply sets this flag, so the caller can tell whether hedef was
        // changed.
        MalzemeDegisti = true;
        BilgiVer(null);
        lbBilgi.Text = OrtakDil.K(la.mz.CA(), hedef.Ad, ParametreKutuphanesi.ParametreAdi(k.Parametre),
            ParametreKutuphanesi.Sayi(deger, k.Parametre), ParametreKutuphanesi.Birim(k.Parametre), birlesik.KaynakMetni(k));
    }

    /// <summary>Program kaydını, kullanıcının onayıyla doğrulanmış olarak işaretler.</summary>
    private void DogrulaTiklandi(object? _, EventArgs __)
    {
        KutuphaneKaydi? k = seciliKayit;
        // Verification is offered only for program records; for user records the method returns
        // without asking.
        if (k == null || k.Kullanici) return;

        KutuphaneKaynagi? kaynak = birlesik.Kaynak(k.KaynakKodu);
        if (QuadeLin.Ortak.Mesaj.Show(this,
                OrtakDil.K(la.mz.Ca(), k.Tablo, kaynak?.Kunye ?? k.KaynakKodu, k.MalzemeAdi,
                    ParametreKutuphanesi.AralikMetni(k), ParametreKutuphanesi.Birim(k.Parametre)),
                OrtakDil.C(la.mz.CB()), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            return;

        // The verification is stored in the user library under the record's code, with the OS user
        // name and the local time formatted by la.mz.Cb() in the invariant culture. Kaydet then
        // writes the library and rebuilds the grid from it.
        kullaniciKutuphanesi.Dogrulamalar.Add(new KutuphaneDogrulamasi
        {
            KayitKodu = k.Kod,
            Kim = Environment.UserName,
            Tarih = DateTime.Now.ToString(la.mz.Cb(), CultureInfo.InvariantCulture)
        });
        Kaydet();
    }

    /// <summary>Seçili kullanıcı kaydını onayla siler.</summary>
    private void SilTiklandi(object? _, EventArgs __)
    {
        KutuphaneKaydi? k = seciliKayit;
        if (k == null || !k.Kullanici) return;

        if (QuadeLin.Ortak.Mesaj.Show(this, OrtakDil.K(la.mz.CC(), k.MalzemeAdi), OrtakDil.C(la.mz.Cc()),
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            return;

        // Removes every user record with this code. Its source stays in Kaynaklar even when no
        // record uses it anymore.
        kullaniciKutuphanesi.Kayitlar.RemoveAll(x => x.Kod == k.Kod);
        Kaydet();
    }

    /// <summary>Seçilen parametrenin malzemedeki değerini yeni kaydın tipik değerine alır.</summary>
    private void MalzemedenAlTiklandi(object? _, EventArgs __)
    {
        // A SelectedIndex of -1 is clamped to 0, so with nothing selected the first parameter is
        // used.
        KutuphaneParametresi parametre = (KutuphaneParametresi)Math.Max(0, cbYeniParametre.SelectedIndex);
        double deger = ParametreKutuphanesi.MalzemeDegeri(hedef, parametre);
        // A NaN from MalzemeDegeri means no usable value was found; the warning names the material
        // and parameter, and the typical-value field is left untouched.
        if (double.IsNaN(deger))
        {
            BilgiVer(OrtakDil.K(la.mz.CD(), hedef.Ad, ParametreKutuphanesi.ParametreAdi(parametre)));
            return;
        }
        tbTipik.Text = deger.ToString(la.mz.Cd(), OrtakDil.Kultur);
        // The material name is filled in only when the field is blank, so a name the user typed is
        // kept.
        if (tbMalzeme.Text.Trim().Length == 0) tbMalzeme.Text = hedef.Ad;
        BilgiVer(null);
    }

    /// <summary>Formdaki bilgilerle yeni bir kullanıcı kaydı ekler ve kütüphaneyi kaydeder.</summary>
    private void KutuphaneyeEkleTiklandi(object? _, EventArgs __)
    {
        string kunye = tbKunye.Text.Trim();
        string malzeme = tbMalzeme.Text.Trim();
        // Citation and material name are required. Table, country and the three numbers may be
        // blank, and blank or unreadable numbers become null.
        if (kunye.Length == 0 || malzeme.Length == 0)
        {
            BilgiVer(OrtakDil.C(la.mz.CE()));
            return;
        }

        // The material name is stored as both the Turkish and English name. The parameter and
        // class combos have no leading entry, so each index is the enum value directly, clamped to
        // 0 when nothing is selected.
        KutuphaneKaydi yeni = new()
        {
            Kod = ParametreKutuphanesi.YeniKullaniciKodu(kullaniciKutuphanesi),
            Tablo = tbTablo.Text.Trim(),
            MalzemeTr = malzeme,
            MalzemeEn = malzeme,
            Parametre = (KutuphaneParametresi)Math.Max(0, cbYeniParametre.SelectedIndex),
            Sinif = (ZeminSinifi)Math.Max(0, cbYeniSinif.SelectedIndex),
            Alt = Sayi(tbAlt.Text),
            Ust = Sayi(tbUst.Text),
            Tipik = Sayi(tbTipik.Text)
        };
        // A typical value takes priority. Both bounds give LogOrta for K and Ss and Orta for the
        // others. A lower bound alone gives Alt. Anything else, including an upper bound alone,
        // gives Ust.
        yeni.Oneri = yeni.Tipik != null ? OneriKurali.Tipik
            : yeni.Alt != null && yeni.Ust != null
                ? (yeni.Parametre is KutuphaneParametresi.K or KutuphaneParametresi.Ss ? OneriKurali.LogOrta : OneriKurali.Orta)
            : yeni.Alt != null ? OneriKurali.Alt : OneriKurali.Ust;

        // Tutarsizlik returns a message for an inconsistent record or null; a message stops the
        // add before anything is changed.
        string? hata = ParametreKutuphanesi.Tutarsizlik(yeni);
        if (hata != null) { BilgiVer(OrtakDil.K(la.mz.Ce(), hata)); return; }

        // Aynı künyeli kaynak varsa o kullanılır; yoksa boş bir kodla yeni kaynak eklenir.
        KutuphaneKaynagi? hedefKaynak = kullaniciKutuphanesi.Kaynaklar.FirstOrDefault(k => k.Kunye == kunye);
        // The match is an exact, case-sensitive comparison on the trimmed citation and looks only
        // at user sources. A reused source keeps its own country, so tbUlke matters only when a
        // new source is created.
        if (hedefKaynak == null)
        {
            // The number starts at the count plus one and steps up until no source holds that
            // code. With sources numbered 1, 2 and 4, the count of 3 gives 4, which is taken, so 5
            // is used.
            int no = kullaniciKutuphanesi.Kaynaklar.Count + 1;
            while (kullaniciKutuphanesi.Kaynaklar.Any(k => k.Kod == $"{la.mz.CF()}{no}"))
                no++;
            hedefKaynak = new KutuphaneKaynagi
            {
                Kod = $"{la.mz.CF()}{no}",
                Kunye = kunye,
                Ulke = tbUlke.Text.Trim(),
                Tur = OrtakDil.C(la.mz.Cf())
            };
            kullaniciKutuphanesi.Kaynaklar.Add(hedefKaynak);
        }
        // The record is tied to its source only through this code.
        yeni.KaynakKodu = hedefKaynak.Kod;
        kullaniciKutuphanesi.Kayitlar.Add(yeni);

        Kaydet();
    }

    /// <summary>
    /// Writes the user library and then reloads even when the write failed, so kullaniciKutuphanesi
    /// is replaced by a fresh read either way. The write result is shown after the reload, so it
    /// overrides any read error from KutuphaneyiYukle. On success the message goes to the info line
    /// instead of the warning panel.
    /// </summary>
    private void Kaydet()
    {
        (bool olay, string mesaj) = ParametreKutuphanesi.KullaniciYaz(kullaniciKutuphanesi);
        KutuphaneyiYukle();
        BilgiVer(olay ? null : OrtakDil.K(la.mz.CG(), mesaj));
        if (olay) lbBilgi.Text = OrtakDil.K(la.mz.Cg(), mesaj);
    }

    /// <summary>
    /// A null or empty text hides the warning panel; any other text shows it.
    /// </summary>
    private void BilgiVer(string? yazı)
    {
        uyariPaneli.Visible = !string.IsNullOrEmpty(yazı);
        lbUyari.Text = yazı ?? la.mz.bH();
    }

    /// <summary>Virgül ya da noktalı sayıyı okur; okunamazsa NaN.</summary>
    private static double SayiOku(string yazı)
    {
        // Commas become dots before parsing in the invariant culture, so both "1,5" and "1.5" read
        // as 1.5; text that does not parse gives NaN.
        yazı = (yazı ?? la.mz.bH()).Trim().Replace(',', '.');
        return double.TryParse(yazı, NumberStyles.Float, CultureInfo.InvariantCulture, out double değer)
            ? değer
            : double.NaN;
    }

    /// <summary>Boş ya da okunamayan yazı için null döner.</summary>
    internal static double? Sayi(string yazı)
    {
        // NaN becomes null, which the add form treats as a missing bound or typical value.
        double değer = SayiOku(yazı);
        return double.IsNaN(değer) ? null : değer;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Docked controls are laid out from the last added to the first. lbBaslik and filtreSeridi
    /// therefore take the top, and uyariPaneli, grpYeniKayit, eylemSeridi and lbBilgi stack upward
    /// from the bottom. The grid, added first, fills the rest. Grid columns are not sortable,
    /// because a user sort would break the row-to-kayitlar index match in seciliKayit. Enter runs
    /// apply, and Escape or the close button ends the dialog with DialogResult.OK.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        lbBaslik = new Label();
        filtreSeridi = new FlowLayoutPanel();
        lbParametre = new Label();
        cbParametre = new ComboBox();
        lbSinif = new Label();
        cbSinif = new ComboBox();
        lbKaynak = new Label();
        cbKaynak = new ComboBox();
        lbAra = new Label();
        tbAra = new TextBox();
        dgKayitlar = new DataGridView();
        colKaynak = new DataGridViewTextBoxColumn();
        colKaynak.Name = la.mz.CH();
        colUlke = new DataGridViewTextBoxColumn();
        colUlke.Name = la.mz.Ch();
        colTablo = new DataGridViewTextBoxColumn();
        colTablo.Name = la.mz.CI();
        colMalzeme = new DataGridViewTextBoxColumn();
        colMalzeme.Name = la.mz.Ci();
        colParametre = new DataGridViewTextBoxColumn();
        colParametre.Name = la.mz.CJ();
        colAralik = new DataGridViewTextBoxColumn();
        colAralik.Name = la.mz.Cj();
        colOnerilen = new DataGridViewTextBoxColumn();
        colOnerilen.Name = la.mz.CK();
        colBirim = new DataGridViewTextBoxColumn();
        colBirim.Name = la.mz.Ck();
        colDurum = new DataGridViewTextBoxColumn();
        colDurum.Name = la.mz.CL();
        lbBilgi = new Label();
        eylemSeridi = new FlowLayoutPanel();
        lbHedef = new Label();
        lbDeger = new Label();
        tbDeger = new TextBox();
        btUygula = new Button();
        btDogrula = new Button();
        btSil = new Button();
        btKapat = new Button();
        grpYeniKayit = new GroupBox();
        tlpYeniKayit = new TableLayoutPanel();
        lbKunye = new Label();
        tbKunye = new TextBox();
        lbUlke = new Label();
        tbUlke = new TextBox();
        lbTablo = new Label();
        tbTablo = new TextBox();
        lbMalzeme = new Label();
        tbMalzeme = new TextBox();
        lbYeniParametre = new Label();
        cbYeniParametre = new ComboBox();
        lbYeniSinif = new Label();
        cbYeniSinif = new ComboBox();
        lbAlt = new Label();
        tbAlt = new TextBox();
        lbUst = new Label();
        tbUst = new TextBox();
        lbTipik = new Label();
        tbTipik = new TextBox();
        yeniKayitDugmeleri = new FlowLayoutPanel();
        btMalzemedenAl = new Button();
        btKutuphaneyeEkle = new Button();
        uyariPaneli = new Panel();
        lbUyari = new Label();
        filtreSeridi.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)dgKayitlar).BeginInit();
        eylemSeridi.SuspendLayout();
        grpYeniKayit.SuspendLayout();
        tlpYeniKayit.SuspendLayout();
        yeniKayitDugmeleri.SuspendLayout();
        uyariPaneli.SuspendLayout();
        SuspendLayout();

        lbBaslik.Dock = DockStyle.Top;
        lbBaslik.Font = new Font(la.mz.Bl(), 10f);
        lbBaslik.ForeColor = Color.FromArgb(28, 86, 148);
        lbBaslik.Height = 36;
        lbBaslik.Name = la.mz.BM();
        lbBaslik.Padding = new Padding(12, 8, 0, 0);
        lbBaslik.Text = la.mz.Cl();

        filtreSeridi.Controls.Add(lbParametre);
        filtreSeridi.Controls.Add(cbParametre);
        filtreSeridi.Controls.Add(lbSinif);
        filtreSeridi.Controls.Add(cbSinif);
        filtreSeridi.Controls.Add(lbKaynak);
        filtreSeridi.Controls.Add(cbKaynak);
        filtreSeridi.Controls.Add(lbAra);
        filtreSeridi.Controls.Add(tbAra);
        filtreSeridi.Dock = DockStyle.Top;
        filtreSeridi.Height = 38;
        filtreSeridi.Name = la.mz.CM();
        filtreSeridi.Padding = new Padding(8, 6, 8, 0);
        filtreSeridi.WrapContents = false;

        lbParametre.AutoSize = true;
        lbParametre.Margin = new Padding(8, 7, 4, 0);
        lbParametre.Text = la.mz.Cm();
        cbParametre.DropDownStyle = ComboBoxStyle.DropDownList;
        cbParametre.Name = la.mz.CN();
        cbParametre.Width = 190;
        cbParametre.SelectedIndexChanged += FiltreDegisti;

        lbSinif.AutoSize = true;
        lbSinif.Margin = new Padding(8, 7, 4, 0);
        lbSinif.Text = la.mz.Cn();
        cbSinif.DropDownStyle = ComboBoxStyle.DropDownList;
        cbSinif.Name = la.mz.CO();
        cbSinif.Width = 120;
        cbSinif.SelectedIndexChanged += FiltreDegisti;

        lbKaynak.AutoSize = true;
        lbKaynak.Margin = new Padding(8, 7, 4, 0);
        lbKaynak.Text = la.mz.Co();
        cbKaynak.DropDownStyle = ComboBoxStyle.DropDownList;
        cbKaynak.Name = la.mz.CP();
        cbKaynak.Width = 230;
        cbKaynak.SelectedIndexChanged += FiltreDegisti;

        lbAra.AutoSize = true;
        lbAra.Margin = new Padding(8, 7, 4, 0);
        lbAra.Text = la.mz.Cp();
        tbAra.Name = la.mz.CQ();
        tbAra.Width = 150;
        tbAra.TextChanged += FiltreDegisti;

        dgKayitlar.AllowUserToAddRows = false;
        dgKayitlar.AllowUserToDeleteRows = false;
        dgKayitlar.AllowUserToResizeRows = false;
        dgKayitlar.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        dgKayitlar.BackgroundColor = Color.White;
        dgKayitlar.BorderStyle = BorderStyle.None;
        dgKayitlar.ColumnHeadersDefaultCellStyle.Font = new Font(la.mz.Bl(), 9f);
        dgKayitlar.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        dgKayitlar.Columns.AddRange(new DataGridViewColumn[] { colKaynak, colUlke, colTablo, colMalzeme, colParametre, colAralik, colOnerilen, colBirim, colDurum });
        dgKayitlar.Dock = DockStyle.Fill;
        dgKayitlar.EnableHeadersVisualStyles = false;
        dgKayitlar.MultiSelect = false;
        dgKayitlar.Name = la.mz.Cq();
        dgKayitlar.ReadOnly = true;
        dgKayitlar.RowHeadersVisible = false;
        dgKayitlar.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        dgKayitlar.SelectionChanged += SecimDegisti;

        colKaynak.FillWeight = 110f;
        colKaynak.HeaderText = la.mz.CR();
        colKaynak.SortMode = DataGridViewColumnSortMode.NotSortable;
        colUlke.FillWeight = 70f;
        colUlke.HeaderText = la.mz.Cr();
        colUlke.SortMode = DataGridViewColumnSortMode.NotSortable;
        colTablo.FillWeight = 110f;
        colTablo.HeaderText = la.mz.CS();
        colTablo.SortMode = DataGridViewColumnSortMode.NotSortable;
        colMalzeme.FillWeight = 170f;
        colMalzeme.HeaderText = la.mz.Cs();
        colMalzeme.SortMode = DataGridViewColumnSortMode.NotSortable;
        colParametre.FillWeight = 120f;
        colParametre.HeaderText = la.mz.Cm();
        colParametre.SortMode = DataGridViewColumnSortMode.NotSortable;
        colAralik.FillWeight = 110f;
        colAralik.HeaderText = la.mz.CT();
        colAralik.SortMode = DataGridViewColumnSortMode.NotSortable;
        colOnerilen.FillWeight = 70f;
        colOnerilen.HeaderText = la.mz.Ct();
        colOnerilen.SortMode = DataGridViewColumnSortMode.NotSortable;
        colBirim.FillWeight = 45f;
        colBirim.HeaderText = la.mz.CU();
        colBirim.SortMode = DataGridViewColumnSortMode.NotSortable;
        colDurum.FillWeight = 120f;
        colDurum.HeaderText = la.mz.Cu();
        colDurum.SortMode = DataGridViewColumnSortMode.NotSortable;

        lbBilgi.Dock = DockStyle.Bottom;
        lbBilgi.ForeColor = Color.FromArgb(118, 126, 136);
        lbBilgi.Height = 48;
        lbBilgi.Name = la.mz.CV();
        lbBilgi.Padding = new Padding(12, 4, 12, 0);
        lbBilgi.Text = la.mz.Cv();

        eylemSeridi.Controls.Add(lbHedef);
        eylemSeridi.Controls.Add(lbDeger);
        eylemSeridi.Controls.Add(tbDeger);
        eylemSeridi.Controls.Add(btUygula);
        eylemSeridi.Controls.Add(btDogrula);
        eylemSeridi.Controls.Add(btSil);
        eylemSeridi.Controls.Add(btKapat);
        eylemSeridi.Dock = DockStyle.Bottom;
        eylemSeridi.Height = 42;
        eylemSeridi.Name = la.mz.CW();
        eylemSeridi.Padding = new Padding(8, 6, 8, 0);
        eylemSeridi.WrapContents = false;

        lbHedef.AutoSize = true;
        lbHedef.Font = new Font(la.mz.Bl(), 9f);
        lbHedef.Margin = new Padding(4, 7, 16, 0);
        lbHedef.Name = la.mz.Cw();
        lbHedef.Text = la.mz.CX();

        lbDeger.AutoSize = true;
        lbDeger.Margin = new Padding(8, 7, 4, 0);
        lbDeger.Text = la.mz.Cx();
        tbDeger.Name = la.mz.CY();
        tbDeger.Width = 90;

        btUygula.Height = 28;
        btUygula.Margin = new Padding(6, 0, 0, 0);
        btUygula.Text = la.mz.Cy();
        btUygula.Width = 120;
        btUygula.BackColor = Color.FromArgb(39, 120, 181);
        btUygula.ForeColor = Color.White;
        btUygula.FlatStyle = FlatStyle.Flat;
        btUygula.Click += UygulaTiklandi;

        btDogrula.Height = 28;
        btDogrula.Margin = new Padding(6, 0, 0, 0);
        btDogrula.Text = la.mz.CZ();
        btDogrula.Width = 170;
        btDogrula.Click += DogrulaTiklandi;

        btSil.Height = 28;
        btSil.Margin = new Padding(6, 0, 0, 0);
        btSil.Text = la.mz.Cz();
        btSil.Width = 130;
        btSil.Click += SilTiklandi;

        btKapat.Height = 28;
        btKapat.Margin = new Padding(6, 0, 0, 0);
        btKapat.Text = la.mz.cA();
        btKapat.Width = 80;
        btKapat.DialogResult = DialogResult.OK;

        grpYeniKayit.Controls.Add(tlpYeniKayit);
        grpYeniKayit.Dock = DockStyle.Bottom;
        grpYeniKayit.Height = 150;
        grpYeniKayit.Name = la.mz.ca();
        grpYeniKayit.Padding = new Padding(8, 4, 8, 4);
        grpYeniKayit.Text = la.mz.cB();

        tlpYeniKayit.ColumnCount = 6;
        tlpYeniKayit.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110f));
        tlpYeniKayit.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
        tlpYeniKayit.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 90f));
        tlpYeniKayit.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25f));
        tlpYeniKayit.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 90f));
        tlpYeniKayit.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25f));
        tlpYeniKayit.Dock = DockStyle.Fill;
        tlpYeniKayit.Name = la.mz.cb();
        tlpYeniKayit.RowCount = 4;
        tlpYeniKayit.RowStyles.Add(new RowStyle(SizeType.Absolute, 30f));
        tlpYeniKayit.RowStyles.Add(new RowStyle(SizeType.Absolute, 30f));
        tlpYeniKayit.RowStyles.Add(new RowStyle(SizeType.Absolute, 30f));
        tlpYeniKayit.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));

        lbKunye.Anchor = AnchorStyles.Left;
        lbKunye.AutoSize = true;
        lbKunye.Text = la.mz.cC();
        tbKunye.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        tlpYeniKayit.Controls.Add(lbKunye, 0, 0);
        tlpYeniKayit.Controls.Add(tbKunye, 1, 0);

        lbUlke.Anchor = AnchorStyles.Left;
        lbUlke.AutoSize = true;
        lbUlke.Text = la.mz.Cr();
        tbUlke.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        tlpYeniKayit.Controls.Add(lbUlke, 2, 0);
        tlpYeniKayit.Controls.Add(tbUlke, 3, 0);

        lbTablo.Anchor = AnchorStyles.Left;
        lbTablo.AutoSize = true;
        lbTablo.Text = la.mz.cc();
        tbTablo.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        tlpYeniKayit.Controls.Add(lbTablo, 4, 0);
        tlpYeniKayit.Controls.Add(tbTablo, 5, 0);

        lbMalzeme.Anchor = AnchorStyles.Left;
        lbMalzeme.AutoSize = true;
        lbMalzeme.Text = la.mz.cD();
        tbMalzeme.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        tlpYeniKayit.Controls.Add(lbMalzeme, 0, 1);
        tlpYeniKayit.Controls.Add(tbMalzeme, 1, 1);

        lbYeniParametre.Anchor = AnchorStyles.Left;
        lbYeniParametre.AutoSize = true;
        lbYeniParametre.Text = la.mz.Cm();
        cbYeniParametre.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        tlpYeniKayit.Controls.Add(lbYeniParametre, 2, 1);
        tlpYeniKayit.Controls.Add(cbYeniParametre, 3, 1);

        lbYeniSinif.Anchor = AnchorStyles.Left;
        lbYeniSinif.AutoSize = true;
        lbYeniSinif.Text = la.mz.Cn();
        cbYeniSinif.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        tlpYeniKayit.Controls.Add(lbYeniSinif, 4, 1);
        tlpYeniKayit.Controls.Add(cbYeniSinif, 5, 1);

        lbAlt.Anchor = AnchorStyles.Left;
        lbAlt.AutoSize = true;
        lbAlt.Text = la.mz.cd();
        tbAlt.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        tlpYeniKayit.Controls.Add(lbAlt, 0, 2);
        tlpYeniKayit.Controls.Add(tbAlt, 1, 2);

        lbUst.Anchor = AnchorStyles.Left;
        lbUst.AutoSize = true;
        lbUst.Text = la.mz.cE();
        tbUst.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        tlpYeniKayit.Controls.Add(lbUst, 2, 2);
        tlpYeniKayit.Controls.Add(tbUst, 3, 2);

        lbTipik.Anchor = AnchorStyles.Left;
        lbTipik.AutoSize = true;
        lbTipik.Text = la.mz.ce();
        tbTipik.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        tlpYeniKayit.Controls.Add(lbTipik, 4, 2);
        tlpYeniKayit.Controls.Add(tbTipik, 5, 2);

        cbYeniParametre.DropDownStyle = ComboBoxStyle.DropDownList;
        cbYeniSinif.DropDownStyle = ComboBoxStyle.DropDownList;

        yeniKayitDugmeleri.Controls.Add(btMalzemedenAl);
        yeniKayitDugmeleri.Controls.Add(btKutuphaneyeEkle);
        yeniKayitDugmeleri.Dock = DockStyle.Fill;
        yeniKayitDugmeleri.Name = la.mz.cF();
        tlpYeniKayit.Controls.Add(yeniKayitDugmeleri, 0, 3);
        tlpYeniKayit.SetColumnSpan(yeniKayitDugmeleri, 6);

        btMalzemedenAl.Height = 28;
        btMalzemedenAl.Margin = new Padding(6, 0, 0, 0);
        btMalzemedenAl.Text = la.mz.cf();
        btMalzemedenAl.Width = 200;
        btMalzemedenAl.Click += MalzemedenAlTiklandi;

        btKutuphaneyeEkle.Height = 28;
        btKutuphaneyeEkle.Margin = new Padding(6, 0, 0, 0);
        btKutuphaneyeEkle.Text = la.mz.cG();
        btKutuphaneyeEkle.Width = 150;
        btKutuphaneyeEkle.Click += KutuphaneyeEkleTiklandi;

        uyariPaneli.BackColor = Color.FromArgb(255, 244, 204);
        uyariPaneli.Controls.Add(lbUyari);
        uyariPaneli.Dock = DockStyle.Bottom;
        uyariPaneli.Height = 44;
        uyariPaneli.Name = la.mz.bc();
        uyariPaneli.Padding = new Padding(10, 4, 10, 4);

        lbUyari.Dock = DockStyle.Fill;
        lbUyari.ForeColor = Color.FromArgb(120, 75, 0);
        lbUyari.Name = la.mz.bD();
        lbUyari.Text = la.mz.bH();

        AcceptButton = btUygula;
        AutoScaleDimensions = new SizeF(7f, 15f);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.FromArgb(247, 248, 250);
        CancelButton = btKapat;
        ClientSize = new Size(1080, 680);
        Controls.Add(dgKayitlar);
        Controls.Add(lbBilgi);
        Controls.Add(eylemSeridi);
        Controls.Add(grpYeniKayit);
        Controls.Add(uyariPaneli);
        Controls.Add(filtreSeridi);
        Controls.Add(lbBaslik);
        Font = new Font(la.mz.K(), 9f);
        MinimizeBox = false;
        MinimumSize = new Size(900, 560);
        Name = la.mz.cg();
        ShowIcon = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = la.mz.cH();

        filtreSeridi.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)dgKayitlar).EndInit();
        eylemSeridi.ResumeLayout(false);
        eylemSeridi.PerformLayout();
        yeniKayitDugmeleri.ResumeLayout(false);
        tlpYeniKayit.ResumeLayout(false);
        tlpYeniKayit.PerformLayout();
        grpYeniKayit.ResumeLayout(false);
        uyariPaneli.ResumeLayout(false);
        ResumeLayout(false);
    }
}
