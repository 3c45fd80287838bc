/*
 * Collects every filled image path of a project under a stable key, and moves the images between
 * those paths and the project's embedded image list. Yollar is the single source of keys and paths
 * for embedding, compression and compression results. Gomle stores file contents into
 * EmbeddedImages, and Coz writes them back out to a folder derived from the project id. Coz then
 * points each report path at the written file. Both use the same key scheme, so YoluYonlendir can
 * map a key back to its report field or list slot.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BrireVio.Models
{
    /// <summary>Proje fotoğraf/grafik yolları merkezi taramaları (5 sabit ek + laboratuvar + serbest).</summary>
    public static class ProjeGorselleri
    {
        /// <summary>
        /// Keys for the five fixed attachments; laboratory images use AnahtarLabOnEki plus their
        /// list index, e.g. "lab:2", and free photos use SerbestFotograflar.Anahtar.
        /// </summary>
        public const string AnahtarKapak = "kapak";
        public const string AnahtarSaha = "saha";
        public const string AnahtarTabanBasinci = "tabanbasinci";
        public const string AnahtarZeminKesiti = "zeminkesiti";
        public const string AnahtarVs30 = "vs30";
        public const string AnahtarLabOnEki = "lab:";

        /// <summary>Proje kimliği boşsa (eski oturum kaydı) üretir; yollara dokunmaz.</summary>
        public static string KimlikSagla(ProjectData proje)
        {
            // Unlike Yollar, a null project throws here, because the id is written back into it.
            if (proje == null) throw new ArgumentNullException(nameof(proje));
            if (string.IsNullOrWhiteSpace(proje.ProjectId))
                proje.ProjectId = Guid.NewGuid().ToString("N");
            return proje.ProjectId;
        }

        /// <summary>Doldurulu tüm resim yolları (anahtar, mutlak yol).</summary>
        public static List<(string Anahtar, string Yol)> Yollar(ProjectData proje)
        {
            var liste = new List<(string, string)>();
            var ek = proje?.Report?.Attachments;
            if (ek is null) return liste;
            // Blank paths are skipped but indexes still advance, so "lab:1" can be listed without
            // "lab:0".
            var listeEkle = new Action<string, string>((a, y) => { if (!string.IsNullOrWhiteSpace(y)) liste.Add((a, y)); });
            listeEkle(AnahtarKapak, ek.CoverPhotoPath);
            listeEkle(AnahtarSaha, ek.SitePhotoPath);
            listeEkle(AnahtarTabanBasinci, ek.BasePressureImagePath);
            listeEkle(AnahtarZeminKesiti, ek.SoilSectionImagePath);
            listeEkle(AnahtarVs30, ek.Vs30ImagePath);
            var lab = ek.LaboratoryImagePaths ?? new List<string>();
            for (int i = 0; i < lab.Count; i++) listeEkle(AnahtarLabOnEki + i, lab[i]);
            var serbest = ek.FreePhotos ?? new List<SerbestFotograf>();
            // A null free-photo row yields a null path and is skipped by listeEkle.
            for (int i = 0; i < serbest.Count; i++) listeEkle(SerbestFotograflar.Anahtar(i), serbest[i]?.DosyaYolu);
            return liste;
        }

        /// <summary>Projedeki resimleri kayıt dosyasının içine gömer (yolları zaten doğru olmalı).</summary>
        public static GommeSonucu Gomle(ProjectData proje, IResimKucultucu kucultucu)
        {
            if (proje == null) throw new ArgumentNullException(nameof(proje));
            // Makes sure the project has an id before its images are stored, since Coz derives its
            // folder from that id.
            KimlikSagla(proje);
            var gorseller = new List<GomuluGorsel>();
            var atlanan = new List<string>();
            foreach (var (anahtar, yol) in Yollar(proje))
            {
                try
                {
                    // A path whose file is missing contributes the previous embedded entry with
                    // the same key, or nothing if there is none.
                    if (!File.Exists(yol))
                    {
                        // Yol okunamıyorsa önceki gömülü sürümü koru (örn. gömülü tabanda proje açıldı)
                        var onceki = proje.EmbeddedImages?.FirstOrDefault(x => x.Anahtar == anahtar);
                        if (onceki != null) gorseller.Add(onceki);
                        continue;
                    }
                    var g = GorselGomme.Gom(File.ReadAllBytes(yol), Path.GetFileName(yol), anahtar, kucultucu, 2000, 85);
                    // The compressed flag is carried from SikistirilmisYollar, so Coz can restore
                    // it after the next open.
                    g.Sikistirildi = proje.SikistirilmisYollar.Contains(yol);
                    gorseller.Add(g);
                }
                catch { atlanan.Add(Path.GetFileName(yol)); }
            }
            long toplam = GorselGomme.ToplamBayt(gorseller);
            var durum = GorselGomme.SinirDurumu(toplam);
            var sonuc = new GommeSonucu { Durum = durum, ToplamBayt = toplam, Adet = gorseller.Count };
            // On Asildi the method returns before EmbeddedImages is assigned, so the project keeps
            // whatever was embedded before.
            if (durum == GorselSinirDurumu.Asildi)
            {
                // Sınır aşıldı: gömülü liste BOŞALTILMAZ; önceki gömülü görseller bozulmasın diye hiçbiri yazılmaz.
                var enBuyuk = gorseller.OrderByDescending(x => x.Icerik.Length).FirstOrDefault();
                sonuc.Gomuldu = false;
                sonuc.Mesaj = $"Resimler kayıt dosyasına GÖMÜLMEDİ: toplam {Mb(toplam)} MB, izin verilen sınır {Mb(20971520L)} MB." +
                    (enBuyuk is null ? string.Empty : $"\r\n\r\nEn büyük resim: {enBuyuk.DosyaAdi} ({Mb(enBuyuk.Icerik.Length)} MB).") +
                    "\r\n\r\nBu resmi küçültün veya rapordan çıkarın; proje yine de kaydedilecek, ancak resimler yalnız bu bilgisayardaki dosya yollarıyla bulunabilir.";
                return sonuc;
            }
            // Replaces the whole list; an entry with no readable file and no earlier copy is
            // dropped here.
            proje.EmbeddedImages = gorseller;
            sonuc.Gomuldu = true;
            // The limit warning takes precedence, so skipped file names are only reported when the
            // total is below the warning level.
            if (durum == GorselSinirDurumu.Uyari)
                sonuc.Mesaj = QuadeLin.Ortak.OrtakDil.K("Kayıt dosyasındaki resimler {0} MB'a ulaştı ({1} MB sınırına yaklaşıldı). Yeni resim eklemeden önce büyük olanları küçültmeniz önerilir.", Mb(toplam), Mb(20971520L));
            else if (atlanan.Count > 0)
                sonuc.Mesaj = "Şu resim dosyaları okunamadığı için gömülemedi: " + string.Join(", ", atlanan);
            return sonuc;
        }

        /// <summary>Gömülü baytları çalışma klasörüne yazar; dosyayı açan akış için.</summary>
        public static int Coz(ProjectData proje)
        {
            if (proje == null) throw new ArgumentNullException(nameof(proje));
            var kimlik = KimlikSagla(proje);
            var gorseller = proje.EmbeddedImages;
            // Nothing embedded returns 0 without creating report containers, although the id was
            // already ensured above.
            if (gorseller is null || gorseller.Count == 0) return 0;
            // Missing containers are created so YoluYonlendir can write into them, and it relies
            // on LaboratoryImagePaths not being null.
            var rapor = proje.Report ??= new ReportConfiguration();
            rapor.Attachments ??= new ReportAttachmentSettings();
            var ek = proje.Report.Attachments;
            ek.LaboratoryImagePaths ??= new List<string>();
            ek.FreePhotos ??= new List<SerbestFotograf>();
            string klasor = GeoGurur.CalismaKlasoru(kimlik);
            // Caps which lab indexes are accepted so the padding loop in YoluYonlendir stays
            // bounded; with 2 lab paths and 3 embedded images the cap is 5, and "lab:7" is
            // skipped.
            int labSinir = ek.LaboratoryImagePaths.Count + gorseller.Count;
            int yazilan = 0;
            foreach (var g in gorseller)
            {
                if (g == null || string.IsNullOrWhiteSpace(g.Anahtar)) continue;
                if (g.Anahtar.StartsWith(AnahtarLabOnEki, StringComparison.Ordinal)
                    && int.TryParse(g.Anahtar.AsSpan(AnahtarLabOnEki.Length), out int labSira)
                    && labSira >= labSinir) continue;
                var icerik = GorselGomme.Coz(g);
                // An entry that decodes to no bytes is not written and its report path is left
                // unchanged.
                if (icerik.Length == 0) continue;
                string uzanti = Path.GetExtension(g.DosyaAdi);
                if (string.IsNullOrWhiteSpace(uzanti)) uzanti = ".png";
                // The colon in keys is replaced before cleaning, e.g. "lab:0" becomes "lab_0" plus
                // the extension.
                string hedef = Path.Combine(klasor, GeoGurur.TemizAd(g.Anahtar.Replace(':', '_')) + uzanti);
                try
                {
                    // An existing file with identical bytes is not rewritten, so the return value
                    // counts only files actually written.
                    bool ayniMi = false;
                    if (File.Exists(hedef))
                    {
                        var mevcut = File.ReadAllBytes(hedef);
                        if (mevcut.Length == icerik.Length && mevcut.AsSpan().SequenceEqual(icerik)) ayniMi = true;
                    }
                    if (!ayniMi) { File.WriteAllBytes(hedef, icerik); yazilan++; }
                }
                catch { continue; }
                // The path is redirected even when the file was unchanged; a read or write failure
                // skips redirecting.
                YoluYonlendir(ek, g.Anahtar, hedef);
                if (g.Sikistirildi) proje.SikistirilmisYollar.Add(hedef);
            }
            return yazilan;
        }

        /// <summary>Sıkıştırılacak yol adayları: rapordaki dosya 300 KB'ı aşıyor ve daha önce sıkıştırılmamış.</summary>
        public static List<(string Anahtar, string Yol)> SikistirmaAdaylari(ProjectData proje)
        {
            var aday = new List<(string, string)>();
            if (proje is null) return aday;
            foreach (var (anahtar, yol) in Yollar(proje))
            {
                // Paths already recorded as compressed are never offered again.
                if (proje.SikistirilmisYollar.Contains(yol)) continue;
                // The threshold is 300 * 1024 = 307200 bytes, strictly exceeded; unreadable paths
                // are ignored.
                try { var fi = new FileInfo(yol); if (fi.Exists && fi.Length > 300 * 1024) aday.Add((anahtar, yol)); }
                catch { }
            }
            return aday;
        }

        /// <summary>Sıkıştırma işi bitince sonucu projeye işler (yol değişmişse false — iş yarıda kalmış sayılır).</summary>
        public static bool SikistirmaSonucunuIsle(ProjectData proje, string anahtar, string eskiYol, string yeniYol)
        {
            if (proje is null) return false;
            // If the key no longer exists, the default tuple's null path won't match eskiYol, so a
            // result for a removed or re-pointed image is rejected.
            if (!string.Equals(Yollar(proje).FirstOrDefault(x => x.Anahtar == anahtar).Yol, eskiYol, StringComparison.OrdinalIgnoreCase)) return false;
            var rapor = proje.Report ??= new ReportConfiguration();
            rapor.Attachments ??= new ReportAttachmentSettings();
            var ek = proje.Report.Attachments;
            ek.LaboratoryImagePaths ??= new List<string>();
            // The path is only redirected when it changed, but the new path is always recorded as
            // compressed, so SikistirmaAdaylari will skip it.
            if (!string.Equals(eskiYol, yeniYol, StringComparison.OrdinalIgnoreCase)) YoluYonlendir(proje.Report.Attachments, anahtar, yeniYol);
            proje.SikistirilmisYollar.Add(yeniYol);
            return true;
        }

        /// <summary>
        /// Tries the fixed keys first, then free-photo keys, then lab keys; any other key is
        /// ignored.
        /// </summary>
        private static void YoluYonlendir(ReportAttachmentSettings ek, string anahtar, string hedef)
        {
            switch (anahtar)
            {
                case AnahtarKapak: ek.CoverPhotoPath = hedef; return;
                case AnahtarSaha: ek.SitePhotoPath = hedef; return;
                case AnahtarTabanBasinci: ek.BasePressureImagePath = hedef; return;
                case AnahtarZeminKesiti: ek.SoilSectionImagePath = hedef; return;
                case AnahtarVs30: ek.Vs30ImagePath = hedef; return;
            }
            if (SerbestFotograflar.AnahtarCoz(anahtar, out var serbestSira))
            {
                ek.FreePhotos ??= new List<SerbestFotograf>();
                // A free-photo index beyond the current list, or a null row, is ignored rather
                // than padded.
                if (serbestSira < ek.FreePhotos.Count && ek.FreePhotos[serbestSira] != null) ek.FreePhotos[serbestSira].DosyaYolu = hedef;
                return;
            }
            if (!anahtar.StartsWith(AnahtarLabOnEki, StringComparison.Ordinal)) return;
            if (!int.TryParse(anahtar.AsSpan(AnahtarLabOnEki.Length), out int sira) || sira < 0) return;
            while (ek.LaboratoryImagePaths.Count <= sira) ek.LaboratoryImagePaths.Add(string.Empty);
            ek.LaboratoryImagePaths[sira] = hedef;
        }

        /// <summary>
        /// Divides by 1048576 and formats to one decimal, e.g. 20971520 gives 20.0.
        /// </summary>
        private static string Mb(long bayt) { return (bayt / (1024.0 * 1024.0)).ToString("0.0"); }
    }
}
