/*
 * Builds and imports depth envelope data for a pile foundation project. ZarfUret derives a top
 * offset and a total depth from the ground top level (or the pile top when no ground is defined)
 * and the pile bottom, asks for a depth step and a count, and writes an .xlsx template without
 * touching the model. SistemDosyasindanOku reads a result file, passes its rows and the same two
 * offsets to ZarfSablonu.Oku, and replaces the project's envelope records only when parsing
 * succeeds. DosyaGozat only fills the path box.
 */
using KazikTemelleri.Plan;
using KazikTemelleri.Proje;
using QuadeLin.Ortak;

namespace KazikTemelleri.Ui.Sekmeler;

/// <summary>
/// Sekme 2 — Zarf analizi. "Zarfı Hesapla" kazık boyu + zemin kotundan
/// derinlikleri hesaplayıp zarf taslağını dosyaya yazar; sistem dosyası
/// (CSV/Excel) okunur ve kayıtları doğrudan zarfa yerleşir.
/// </summary>
public sealed partial class AnalizSekmesi : UserControl
{
    /// <summary>Kazık boyu ve zemin kotundan derinlik adımlarını hesaplayıp
    /// zarf taslağını metin dosyasına yazar; kazık şeması değişmez.</summary>
    private void ZarfUret()
    {
        var proje = bagliPlan.Proje;
        // A pile length of about zero means no material has been chosen yet, so no depths can be
        // derived and the method stops here.
        if (proje.Kazik.BoyM <= 1e-9)
        {
            MessageBox.Show(this, "Önce kazık şemasında malzeme (ve ilk kütük) seçilmelidir.", "Kazık Temelleri",
                MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        // Without ground data the pile top is the reference, so ustFark becomes 0. With a ground
        // top of 10, a pile top of 8 and a pile bottom of -4, ustFark is 2 and kalanCap is 14.
        var ustKot = proje.Zemin.Var ? proje.Zemin.UstKotM : proje.Kazik.UstKotM;
        var ustFark = ustKot - proje.Kazik.UstKotM;
        var kalanCap = ustKot - proje.Kazik.AltKotM;
        var adimU = Tema.Sayi(0.5, 0.1, 5.0, 2, 0.1, 90);
        var ustPay = Tema.Sayi(11, 1, 40, 0, 1, 90);
        using var pencere = new Form { Text = "Zarf Hesabı — Kazık Şeması", FormBorderStyle = FormBorderStyle.FixedDialog,
            StartPosition = FormStartPosition.CenterParent, ClientSize = new Size(560, 300), BackColor = Tema.Zemin };
        var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown,
            WrapContents = false, AutoScroll = true, Padding = new Padding(10) };
        panel.Controls.Add(Tema.Aciklama(OrtakDil.K("Seçili kazık şemasına göre zemin üst kotu (ek derinlikten sonraki) {0} m, alt kotu {1} m, boy {2:0.000} m.",
            ustFark, kalanCap, proje.Kazik.BoyM)));
        panel.Controls.Add(Tema.EtiketliSatir("Ek derinlik (m):", adimU, 170));
        panel.Controls.Add(Tema.EtiketliSatir("Toplam son bölgesi (m):", ustPay, 170));
        panel.Controls.Add(Tema.Aciklama(OrtakDil.K("Sistem dosyası okunur (ücretsiz); boy uyarısı varsa pencere kondurma durur.")));
        // Only the button sets this flag, so closing the dialog any other way cancels without
        // writing anything.
        var tamam = false;
        panel.Controls.Add(Tema.AnaDugme("Zarfı Hesapla", (_, _) => { tamam = true; pencere.Close(); }, 200));
        pencere.Controls.Add(panel);
        pencere.ShowDialog(this);
        if (!tamam) return;
        var adim = (double)adimU.Value;
        // The depth count is computed before saving so that the final message can report it.
        var gercekAdim = KazikTemelleri.Kopru.ZarfSablonu.Derinlikler(proje, adim).Count;
        using var dosya = new SaveFileDialog
        {
            Title = OrtakDil.Metin("Zarf taslağını kaydet"),
            Filter = OrtakDil.Metin("Excel|*.xlsx"),
            FileName = $"zarf_ek{adim:0.##}.xlsx".Replace(',', '.'),
        };
        if (dosya.ShowDialog(this) != DialogResult.OK) return;
        // If the write fails, the method returns before the success message is shown.
        if (!DosyaUyarisi.Dene(this, dosya.FileName,
                () => File.WriteAllBytes(dosya.FileName, KazikTemelleri.Kopru.ZarfSablonu.Uret(proje, adim, (int)ustPay.Value)),
                "Kazık Temelleri")) return;
        OrtakBelgeCevirici.Dosya(dosya.FileName);
        MessageBox.Show(this, $"Zarf taslağı yazıldı ({dosya.FileName}); {gercekAdim} derinlik.\n\nÜst kot {ustFark:0.##} m, alt kot {kalanCap:0.##} m; ek derinlik {adim:0.##} m, adım {(int)ustPay.Value}. (Kazık şeması ve uygulama ayarları değişmedi.)"
            + "\n\nGeoteknikPro kazık kuvvet analizi aracıyla uyumludur — Dosya > Aç ile analizde veri kaynağı olarak atanır (Sistem dosyası).",
            "Kazık Temelleri", MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    /// <summary>Sistem dosyası düğmesi: dosyadaki zarf kayıtlarını modele
    /// yerleştirir. .xlsx dosyada sonuç sayfası varsa o okunur; yoksa ilk
    /// sayfa.</summary>
    private void SistemDosyasindanOku()
    {
        var proje = bagliPlan.Proje;
        using var dosya = new OpenFileDialog
        {
            Title = OrtakDil.Metin("Sistem dosyasını aç"),
            Filter = OrtakDil.Metin("Analiz cevabı (FEniCS; .xlsx/.csv)|*.xlsx;*.xls;*.csv|Tüm dosyalar|*.*"),
        };
        if (dosya.ShowDialog(this) != DialogResult.OK) return;
        // Hesaplanmış sonuçlar başka bir sayfada olabilir; yalnız ilk sayfayı
        // okumak o değerleri kaçırırdı.
        System.Collections.Generic.IReadOnlyList<System.Collections.Generic.IReadOnlyList<string>> satirlar;
        try
        {
            // Only .xlsx files are read sheet by sheet. .xls, .csv and any other extension go
            // through the plain row reader.
            if (dosya.FileName.EndsWith(".xlsx", StringComparison.OrdinalIgnoreCase))
            {
                var sayfalar = KazikTemelleri.Kopru.KolonYukuOkuyucu.SayfaAdlariylaSatirlar(dosya.FileName);
                // The sheet whose name contains "Sonuç" (case-insensitive) is preferred, and the
                // first sheet is the fallback.
                satirlar = sayfalar.FirstOrDefault(
                    s => s.Ad.Contains("Sonuç", StringComparison.OrdinalIgnoreCase)).Satirlar
                    ?? sayfalar[0].Satirlar;
            }
            else
            {
                satirlar = KazikTemelleri.Kopru.KolonYukuOkuyucu.Satirlar(dosya.FileName);
            }
        }
        catch (Exception ex)
        {
            // Any read error ends the method here, so the project data stays unchanged.
            MessageBox.Show(this, "Dosya okunamadı: " + ex.Message, "Sistem dosyası",
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }
        var ustKot = proje.Zemin.Var ? proje.Zemin.UstKotM : proje.Kazik.UstKotM;
        // The offsets are computed exactly as in ZarfUret, so a file written there is read against
        // the same reference levels.
        var sonuc = KazikTemelleri.Kopru.ZarfSablonu.Oku(
            satirlar, ustKot - proje.Kazik.UstKotM, ustKot - proje.Kazik.AltKotM);
        var notMetni = string.Join(Environment.NewLine + Environment.NewLine, sonuc.Notlar);
        // When parsing fails, the notes are shown and logged, and the existing records are kept.
        if (!sonuc.Hesaplandi)
        {
            MessageBox.Show(this, notMetni, "Sistem dosyası", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            A("Sistem dosyası okunamadı.", sonuc.Notlar);
            return;
        }
        // The snapshot is taken before any record is replaced, so it holds the state from before
        // the import.
        bagliPlan.AnlikGoruntuAl();
        // Clearing first makes the import replace the old records rather than append to them.
        proje.ZarfKayitlari.Clear();
        proje.ZarfKayitlari.AddRange(sonuc.Kayitlar);
        proje.ZarfDerinlikAdimiM = sonuc.AdimM;
        // Veri kaynağı etiketlenir (dosya adı ve okuma zamanı).
        proje.DisVeriKaynagi = $"Sistem dosyası ({Path.GetFileName(dosya.FileName)} — {DateTime.Now:yyyy-MM-dd HH:mm})";
        // The refresh runs after all the project fields are updated, so the tab shows the new
        // records and step together.
        Tazele();
        A($"Sistem dosyasından zarf okundu: {sonuc.Kayitlar.Count} derinlik; adım {sonuc.AdimM:0.##} m.", sonuc.Notlar);
        MessageBox.Show(this, notMetni, "Kazık Temelleri", MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    /// <summary>Gözat düğmesi: seçilen dosyanın yolunu dosya kutusuna yazar.</summary>
    private void DosyaGozat()
    {
        using var dosya = new OpenFileDialog
        {
            Title = OrtakDil.Metin("Dosya seç"),
            Filter = OrtakDil.Metin("Tüm dosyalar|*.*"),
        };
        // On cancel, the path box keeps its previous text.
        if (dosya.ShowDialog(this) == DialogResult.OK)
            zarfKutusu.Text = dosya.FileName;
    }
}
