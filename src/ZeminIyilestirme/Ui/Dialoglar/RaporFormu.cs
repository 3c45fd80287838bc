/*
 * Lets the user pick a DOCX report template, edit the project's identity fields, switch template
 * sections on or off, and write a filled report. The constructor copies the identity values into
 * text boxes and resolves the template path from the per-method setting, falling back to the
 * shared template store. It then hooks the path box, so every path change re-checks the method and
 * rebuilds the section checkboxes. RaporUret writes the fields back to the model and stores the
 * template path. It then gathers images and the closed sections, calls DocxSablon.Uret, and shows
 * a summary in sonucEtiketi.
 */
using System.Drawing;
using System.Windows.Forms;
using ZeminIyilestirme.Domain;
using ZeminIyilestirme.Rapor;
using QuadeLin.Ortak;
using DocxSablon = QuadeLin.Garnerex.Rapor.DocxSablon;

namespace ZeminIyilestirme.Ui.Dialoglar;

/// <summary>Rapor DOCX şablonu seçimi, künye alanlarının (Il/Ilce/Pafta/Ada/Parsel/MalSahibi/GeoMuhendis...)
/// düzenlenmesi ve şablonda bulunan bölümlerin açılıp kapatılması bu formdan yapılır.</summary>
public sealed partial class RaporFormu : Form
{
    private readonly ProjeModeli _proje;
    /// <summary>
    /// Both image delegates are invoked only inside RaporUret, once per generation; a null result
    /// leaves that image slot out of the picture dictionary.
    /// </summary>
    private readonly Func<byte[]?> _planPng;
    private readonly Func<byte[]?> _kesitPng;
    /// <summary>
    /// Flags found in a template but missing from this map are shown under their raw flag name;
    /// kesit and kesit1 share a label because RaporUret gives both the same PNG.
    /// </summary>
    private static readonly Dictionary<string, string> _bolumAcik = new()  // şablon bayrak adı -> uzun etiket
    {
        [RaporBolgeleri.KapakFotoBayrak] = RaporBolgeleri.KapakFotoBayrakAciklama,
        ["kesit"] = "Kesit PNG'si",
        ["kesit1"] = "Kesit PNG'si",
        ["kesit2"] = "Kesit PNG'si (kat ekleri)",
        [RaporBolgeleri.VsYBayrak] = "Kesit Vs(Y) PNG'si",
        [RaporBolgeleri.VsMatrisBayrak] = "Ölçüm–derinlik Vs matrisi PNG'si",
        [RaporBolgeleri.YsmBayrak] = "Yeraltısuyu matrisi PNG'si",
        [RaporBolgeleri.OdemeTablosuBayrak] = "Yöntem ödeme tablosu"
    };
    /// <summary>
    /// Becomes true once RaporUret passes the template check and writes the fields back, and stays
    /// true even if the save dialog is then cancelled.
    /// </summary>
    private bool _kunyeDegisti;
    public bool KunyeDegisti => _kunyeDegisti;

    /// <summary>
    /// Filled in the same order as the checkboxes on the panel and cleared on every rebuild, so it
    /// always matches the template currently shown.
    /// </summary>
    private readonly List<(string Bayrak, CheckBox Kutu)> _bolumKutulari = [];
    /// <summary>
    /// KunyeyiModeleUygula reads these entries by literal key, so every key it uses must be
    /// registered here through KunyeAlaniOlustur.
    /// </summary>
    private readonly Dictionary<string, TextBox> _kunyeAlanlari = [];

    /// <summary>
    /// Static, so it is shared by every instance; RaporUret only uses its result when it is
    /// non-blank and points to an existing file.
    /// </summary>
    public static Func<string?>? GuncelKapakFotoYolu { get; set; }

    public RaporFormu(ProjeModeli proje, Func<byte[]?> planPng, Func<byte[]?> kesitPng, bool kunyeAnaProgramdan = false)
    {
        _proje = proje;
        _planPng = planPng;
        _kesitPng = kesitPng;
        // KurArayuz has to run first, because every line after it touches controls it creates.
        KurArayuz();

        Text = ZiDil.K("Rapor — {0} (DOCX şablonu)", new object[] { ZiDil.C(YontemAdlari.Ad(proje.Yontem)) });
        var ekran = Screen.FromPoint(Cursor.Position).WorkingArea;
        // The size follows the working area, capped at 1200x720 and floored at 560x460; for
        // example, a 1920-wide screen gives min(1200, 1760) = 1200, and a 600-wide screen gives
        // max(560, 440) = 560.
        ClientSize = new Size(Math.Min(1200, Math.Max(560, ekran.Width - 160)),
            Math.Min(720, Math.Max(460, ekran.Height - 140)));

        var k = proje.Kunye;
        // kunyeAnaProgramdan changes only this heading; the fields stay editable either way.
        kunyeBasik.Text = kunyeAnaProgramdan ? "Ana programdan (kısıtlı) — İSKELET DOLDURMA" : "Künye Bilgileri (Rapor Formu'ndan etkilenebilir)";
        KunyeAlaniOlustur("Il", ilAlani, k.Il);
        KunyeAlaniOlustur("Ilce", ilceAlani, k.Ilce);
        KunyeAlaniOlustur("Mahalle", mahalleAlani, k.Mahalle);
        KunyeAlaniOlustur("Pafta", paftaAlani, k.Pafta);
        KunyeAlaniOlustur("Ada", adaAlani, k.Ada);
        KunyeAlaniOlustur("Parsel", parselAlani, k.Parsel);
        KunyeAlaniOlustur("ProjeAdi", projeAdiAlani, k.ProjeAdi);
        KunyeAlaniOlustur("MalSahibi", malSahibiAlani, k.MalSahibi);
        KunyeAlaniOlustur("GeoMuhendis", geoMuhendisAlani, k.GeoMuhendis);
        KunyeAlaniOlustur("Imar", imarAlani, k.Imar);
        KunyeAlaniOlustur("Enlem", enlemAlani, k.Enlem);
        KunyeAlaniOlustur("Boylam", boylamAlani, k.Boylam);
        KunyeAlaniOlustur("AraziEgimi", araziEgimiAlani, k.AraziEgimi);
        KunyeAlaniOlustur("TemelTipi", temelTipiAlani, k.TemelTipi);
        KunyeAlaniOlustur("RaporTarihi", tarihAlani, k.RaporTarihi);
        // A stored floor count of 0 becomes 1, and anything above 80 becomes 80.
        katAlani.Value = Math.Clamp(k.KatAdedi, 1, 80);

        // The default arm covers Jet and any other method; RaporUret uses the same mapping when it
        // saves the path back.
        sablonAlani.Text = proje.Yontem switch
        {
            IyilestirmeYontemi.Dsm => proje.Ayarlar.DsmSablonYolu,
            IyilestirmeYontemi.Enjeksiyon => proje.Ayarlar.EnjeksiyonSablonYolu,
            IyilestirmeYontemi.TasKolon => proje.Ayarlar.TasKolonSablonYolu,
            _ => proje.Ayarlar.JetSablonYolu
        };

        // Modüldeki yol boşsa ortak şablon deposundaki o yönteme ait kayıt kullanılır.
        sablonAlani.Text = Rapor.VarsayilanSablonlar.Coz(proje.Yontem, sablonAlani.Text,
            QuadeLin.Ortak.OrtakSablonDeposu.Secili(Rapor.VarsayilanSablonlar.SablonYuvasi(proje.Yontem)));

        // The handler is attached only after the initial path is set, so the setup does not
        // trigger it; the two explicit calls below do the first pass.
        sablonAlani.TextChanged += sablonAlani_TextChanged;
        AkanSablonaYontemUygulat();

        BolumListesini_Yenile();
    }

    private void AkanSablonaYontemUygulat()
    {
        // The warning appears only when a method can be inferred from the template name and it
        // differs from the project's method; otherwise the label is cleared.
        var adindan = Rapor.VarsayilanSablonlar.AdindanYontem(sablonAlani.Text);
        akanSablonYontemAlan.Text = adindan.HasValue && adindan.Value != _proje.Yontem
            ? ZiDil.K("Aktarılan şablon '{0}' gibi görünüyor, ancak program yöntemi '{1}'.",
                new object[] { ZiDil.C(YontemAdlari.Ad(adindan.Value)), ZiDil.C(YontemAdlari.Ad(_proje.Yontem)) })
            : "";
    }

    private void sablonAlani_TextChanged(object? gonderen, EventArgs e)
    {
        AkanSablonaYontemUygulat();
        BolumListesini_Yenile();
    }

    /// <summary>Seçili şablondaki bölüm bayraklarını okur ve her biri için bir onay kutusu listeler;
    /// şablon yolu her değiştiğinde yeniden çağrılır.</summary>
    private void BolumListesini_Yenile()
    {
        bolumListesiPanel.Controls.Clear();
        _bolumKutulari.Clear();

        // A missing file leaves the panel completely empty, without even the "no flags found"
        // label below.
        if (!File.Exists(sablonAlani.Text)) return;

        foreach (var bayrak in DocxSablon.Bolumler(sablonAlani.Text))
        {
            var aciklama = _bolumAcik.TryGetValue(bayrak, out var a) ? a : bayrak;
            var kutu = new CheckBox
            {
                Text = aciklama,
                AutoSize = true,
                Checked = !_proje.Ayarlar.KapaliRaporBolumleri.Contains(bayrak),
                Margin = new Padding(6, 1, 0, 1)
            };
            _bolumKutulari.Add((bayrak, kutu));
            bolumListesiPanel.Controls.Add(kutu);
        }

        // This label shows only when the file exists but yields no section flags.
        if (_bolumKutulari.Count == 0)
            bolumListesiPanel.Controls.Add(new Label
            {
                Text = "Seçilen docx'te '/... / kesit/kesit1/kesit2/resim_1.. /tablo_1..' bölge adı bulunamadı.",
                AutoSize = true,
                ForeColor = Tema.SolukMetin,
                Font = Tema.Govde(8.5f)
            });
    }

    private void sablonurl_bul_dugmesi_Click(object? gonderen, EventArgs e)
    {
        using var iletisim = new OpenFileDialog
        {
            Title = QuadeLin.Ortak.OrtakDil.Metin("Rapor şablonu (DOCX) seçin"),
            Filter = QuadeLin.Ortak.OrtakDil.Metin("DOCX şablonu (*.docx)|*.docx"),
        };
        // Assigning Text raises TextChanged, which refreshes the method warning and the section
        // list.
        if (iletisim.ShowDialog(this) == DialogResult.OK)
            sablonAlani.Text = iletisim.FileName;
    }

    private void KunyeAlaniOlustur(string anahtar, TextBox kutu, string deger)
    {
        kutu.Text = deger;
        _kunyeAlanlari[anahtar] = kutu;
    }

    private void KunyeyiModeleUygula()
    {
        var k = _proje.Kunye;
        // Every field is overwritten with its trimmed text, so a box left blank clears the model
        // value.
        k.Il = _kunyeAlanlari["Il"].Text.Trim();
        k.Ilce = _kunyeAlanlari["Ilce"].Text.Trim();
        k.Mahalle = _kunyeAlanlari["Mahalle"].Text.Trim();
        k.Pafta = _kunyeAlanlari["Pafta"].Text.Trim();
        k.Ada = _kunyeAlanlari["Ada"].Text.Trim();
        k.Parsel = _kunyeAlanlari["Parsel"].Text.Trim();
        k.ProjeAdi = _kunyeAlanlari["ProjeAdi"].Text.Trim();
        k.MalSahibi = _kunyeAlanlari["MalSahibi"].Text.Trim();
        k.GeoMuhendis = _kunyeAlanlari["GeoMuhendis"].Text.Trim();
        k.Imar = _kunyeAlanlari["Imar"].Text.Trim();
        k.Enlem = _kunyeAlanlari["Enlem"].Text.Trim();
        k.Boylam = _kunyeAlanlari["Boylam"].Text.Trim();
        k.AraziEgimi = _kunyeAlanlari["AraziEgimi"].Text.Trim();
        k.TemelTipi = _kunyeAlanlari["TemelTipi"].Text.Trim();
        k.RaporTarihi = _kunyeAlanlari["RaporTarihi"].Text.Trim();
        // The numeric control's decimal value is truncated to int.
        k.KatAdedi = (int)katAlani.Value;
    }

    private void RaporUret(object? gonderen, EventArgs e)
    {
        if (!File.Exists(sablonAlani.Text))
        {
            Mesaj.Goster(this, "Seçili şablon dosyası bulunamadı. Önce 'Şablonu Seç...' ile geçerli bir Dolgu Zemin Sağlamlaştırma rapor DOCX'i seçin.",
                "Rapor Şablonu", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        KunyeyiModeleUygula();
        _kunyeDegisti = true;

        // The path is stored before the save dialog, so it is kept even if the user cancels.
        switch (_proje.Yontem)
        {
            case IyilestirmeYontemi.Dsm: _proje.Ayarlar.DsmSablonYolu = sablonAlani.Text; break;
            case IyilestirmeYontemi.Enjeksiyon: _proje.Ayarlar.EnjeksiyonSablonYolu = sablonAlani.Text; break;
            case IyilestirmeYontemi.TasKolon: _proje.Ayarlar.TasKolonSablonYolu = sablonAlani.Text; break;
            default: _proje.Ayarlar.JetSablonYolu = sablonAlani.Text; break;
        }

        using var kullanici = new SaveFileDialog
        {
            Title = QuadeLin.Ortak.OrtakDil.Metin("Doldurulmuş DOCX raporu kaydet"),
            Filter = DosyaIletisim.Filtre("Word belgesi (*.docx)|*.docx"),
            FileName = YontemAdlari.Ad(_proje.Yontem).Replace("/", "_") + " Zemin Sağlamlaştırma Raporu.docx"
        };
        if (kullanici.ShowDialog(this) != DialogResult.OK) return;

        try
        {
            var alanlar = RaporAlanlari.Kur(_proje);
            var resimler = new Dictionary<string, byte[]>();
            // This inner try lets a cover-photo failure be reported while generation continues
            // with the other images.
            try
            {
                // Form açıkken değiştirilen kapak fotoğrafı varsa künyeye işlenir.
                var guncelKapak = GuncelKapakFotoYolu?.Invoke();
                // An updated cover path is written into the model, so it is also saved with the
                // project.
                if (!string.IsNullOrWhiteSpace(guncelKapak) && File.Exists(guncelKapak))
                    _proje.Kunye.KapakFotoYolu = guncelKapak;

                var kapakFoto = _proje.Kunye.KapakFotoYolu;
                if (!string.IsNullOrWhiteSpace(kapakFoto) && File.Exists(kapakFoto))
                    resimler[RaporBolgeleri.KapakFotoBayrak] = File.ReadAllBytes(kapakFoto);
            }
            catch (Exception ex)
            {
                Mesaj.Goster(this, "Kapak fotoğrafı eklenemedi, diğer PNG'ler yine de hazırlanıyor.", "Rapor Uyarısı", "Kapak fotoğrafı", ex);
            }

            var planPng = _planPng();
            var kesitPng = _kesitPng();
            if (planPng is not null) resimler["plan"] = planPng;
            if (kesitPng is not null)
            {
                // The same PNG bytes go under both kesit and kesit1, so whichever flag the
                // template uses gets the section image; kesit2 is not filled here.
                resimler["kesit"] = kesitPng;
                resimler["kesit1"] = kesitPng;
            }
            // The Vs matrix is added only for Enjeksiyon, and only when VsGrafik.Png returns
            // bytes.
            if (_proje.Yontem == IyilestirmeYontemi.Enjeksiyon &&
                VsGrafik.Png(_proje) is byte[] vs)
                resimler[RaporBolgeleri.VsMatrisBayrak] = vs;

            // Unchecked boxes become closed sections; a separate list copy is stored in the
            // settings, and the original is passed to Uret.
            var kapaliBolumler = _bolumKutulari.Where(k => !k.Kutu.Checked).Select(k => k.Bayrak).ToList();
            _proje.Ayarlar.KapaliRaporBolumleri = kapaliBolumler.ToList();

            // The method's reference list is a row list of the report fields.
            alanlar.Satirlar[RaporBolgeleri.KaynakcaBayrak] = ZiKaynakca.Liste(_proje.Yontem).ToList();
            var sonuc = DocxSablon.Uret(sablonAlani.Text, DosyaIletisim.SecilenYol(kullanici), alanlar, resimler, kapaliBolumler);
            var mesaj = $"Rapor kaydedildi: {DosyaIletisim.KayitBildirimi(this, kullanici)}\n– {sonuc.DoldurulanAdet} yer dolduruldu; {sonuc.KlonlananSatir} sayaç/madde satırı klonlandı" +
                        $"; {sonuc.DegisenResim} resim değiştirildi.";

            // At most 12 missing tokens are listed, joined by "/"; with 15 missing, the first 12
            // appear followed by " (…)".
            if (sonuc.EksikTokenlar.Count > 0)
                mesaj += $"\n! Şablonda olmadığı için atlandı (farklı uygulamanın/şablon sürümünün bölgesi olabilir): {string.Join("/", sonuc.EksikTokenlar.Take(12))}" +
                         (sonuc.EksikTokenlar.Count > 12 ? " (…)" : "");

            // Notes from building the fields come first, then the notes from generation.
            foreach (var n in alanlar.Notlar.Concat(sonuc.Notlar))
                mesaj += $"\n– {n}";
            sonucEtiketi.Text = mesaj;
            // Any missing token turns the summary to the warning colour, even though the file was
            // written.
            sonucEtiketi.ForeColor = sonuc.EksikTokenlar.Count > 0 ? Tema.Uyari : Tema.Basari;
        }
        catch (Exception ex)
        {
            // Any exception from building the fields, reading images or generating the file ends
            // up here, while the settings changes made before it stay in the model.
            sonucEtiketi.Text = $"Rapor oluşturulamadı: {ex.Message}";
            sonucEtiketi.ForeColor = Tema.Uyari;
        }
    }
}
