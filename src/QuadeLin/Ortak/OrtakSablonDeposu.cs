using System.IO.Compression;
using System.Text;
using System.Text.RegularExpressions;

namespace QuadeLin.Ortak;

/// <summary>
/// "Rapor şablon deposu" — her rapor çeşidi için birden fazla DOCX şablonu saklar ve
/// <b>hangisinin kullanılacağına kullanıcı karar verir</b>.
///
/// Düzen:
/// <code>Şablonlar\{Grup}\{Ad}.docx</code>
/// <c>Ayarlar\SablonSecimi.txt</c> — "{yuva}<TAB>{mutlak yol}" biçiminde satırlar.
/// </summary>
public static class OrtakSablonDeposu
{
    public const string SecimDosyaAdi = "SablonSecimi.txt";

    /// <summary>
    /// Testlere mahsus: şablon kökünü ve seçim dosyasını geçici bir yola yönlendirir.
    /// Üretimde dokunmayın.
    /// </summary>
    public static string? SablonlarEzmesi { get; set; }
    public static string? SecimDosyasiEzmesi { get; set; }

    public static string SablonlarKoku => SablonlarEzmesi ?? OrtakKullaniciKoku.Sablonlar;
    private static string SecimDosyasi => SecimDosyasiEzmesi ?? Path.Combine(OrtakKullaniciKoku.Ayarlar, SecimDosyaAdi);

    /// <summary>
    /// A blank group means the root itself. Otherwise the name passes through GuvenliAd, so "A/B"
    /// becomes folder "A_B", never a subfolder.
    /// </summary>
    public static string GrupKlasoru(string grup)
        => string.IsNullOrWhiteSpace(grup) ? SablonlarKoku : Path.Combine(SablonlarKoku, GuvenliAd(grup));

    // --- özellikler -------------------------------------------------------

    /// <summary>
    /// Bir grubun altındaki şablon dosyalarının yolları, dosya adına göre sıralı. Klasör yoksa
    /// boş. Yedek önekiyle başlayan dosyalar atlanır.
    /// </summary>
    public static IReadOnlyList<string> Ozeller(string grup)
    {
        // Any file-system error yields an empty list instead of an exception.
        try
        {
            string klasor = GrupKlasoru(grup);
            if (!Directory.Exists(klasor)) return Array.Empty<string>();
            // Backup-prefixed files are excluded here and in Yedekle, so they are never offered as
            // choices and never backed up.
            return Directory.GetFiles(klasor, "*.docx")
                .Where(f => !Path.GetFileName(f).StartsWith("_Geopro_Yedek_", StringComparison.Ordinal))
                .OrderBy(f => Path.GetFileName(f), StringComparer.CurrentCultureIgnoreCase)
                .ToList();
        }
        catch { return Array.Empty<string>(); }
    }

    /// <summary>
    /// Kaynak DOCX'i bir özellik olarak ekler ve yolunu döndürür.
    /// <paramref name="ustuneYaz"/> yoksa ve aynı isimli bir özellik varsa numara takılır
    /// ("Semt_Otomobil_2.docx") — kullanıcının var olanı sessizce yok etmemek için.
    /// </summary>
    public static string Ekle(string grup, string kaynakDocx, bool ustuneYaz = false,
        Func<string, bool>? ayrilmisAd = null)
    {
        // The reserved-name check sees only the file name, never the folder.
        bool Ayrilmis(string h) => ayrilmisAd != null && ayrilmisAd(Path.GetFileName(h));

        if (string.IsNullOrWhiteSpace(kaynakDocx) || !File.Exists(kaynakDocx))
            throw new FileNotFoundException(OrtakDil.Sec("Eklenecek şablon bulunamadı.", "Template to be added was not found."), kaynakDocx);

        string klasor = GrupKlasoru(grup);
        Directory.CreateDirectory(klasor);

        string taban = Path.GetFileNameWithoutExtension(kaynakDocx);
        string hedef = Path.Combine(klasor, taban + ".docx");
        // Numbering starts at 2: if "Rapor.docx" exists, the copy becomes "Rapor_2.docx", then
        // "Rapor_3.docx".
        int sayac = 2;
        // && binds tighter than ||, so reserved names are skipped even when ustuneYaz is true,
        // while existing files are skipped only when it is false.
        while (!ustuneYaz && File.Exists(hedef) || Ayrilmis(hedef))
        {
            hedef = Path.Combine(klasor, $"{taban}_{sayac}.docx");
            sayac++;
        }

        // Aynı yolsa kopyalanmaz — yoksa dosya kendi üzerine yazılıp silinirdi.
        if (string.Equals(Path.GetFullPath(hedef), Path.GetFullPath(kaynakDocx), StringComparison.OrdinalIgnoreCase))
            return hedef;

        OrtakDosyaYaz.Kopyala(kaynakDocx, hedef, true);
        return hedef;
    }

    /// <summary>
    /// Bir özelliği siler. <b>Yalnız depo klasörünün içindeki şablonlara dokunur.</b>
    /// </summary>
    public static bool Sil(string yol)
    {
        try
        {
            if (string.IsNullOrWhiteSpace(yol)) return false;
            // Full paths are compared, so relative and ".." forms are resolved before the root
            // check.
            string tam = Path.GetFullPath(yol);
            if (!tam.StartsWith(Path.GetFullPath(SablonlarKoku), StringComparison.OrdinalIgnoreCase))
                return false;

            // Silinen şablona bağlı yuvaların seçimi kaldırılır.
            foreach (var (yuva, yoku) in TumSecimler().ToList())
                if (string.Equals(Path.GetFullPath(yoku), tam, StringComparison.OrdinalIgnoreCase))
                    Sec(yuva, null);

            // A file that is already gone still returns true once its selections are cleared.
            if (File.Exists(tam)) File.Delete(tam);
            return true;
        }
        catch { return false; }
    }

    // --- seçim ------------------------------------------------------------

    /// <summary>Bir yuva (örn. "Motor/CBR/Otomatik") için seçili şablon — yoksa null.</summary>
    public static string? Secili(string yuva)
    {
        // Dosya bozulsa bile rapor üretilsin; şablon seçimi raporu durdurmaz.
        try
        {
            // Only the first line for a slot counts. If its file is gone the result is null, even
            // when a later line matches.
            foreach (var (anahtar, yol) in TumSecimler())
                if (anahtar == yuva) return File.Exists(yol) ? yol : null;
        }
        catch {}
        return null;
    }

    /// <summary>
    /// Bir yuva seçimi verir; <paramref name="yol"/> null ya da boşsa seçim kaldırılır.
    /// Seçim mutlak yol olarak yazılır.
    /// </summary>
    public static void Sec(string yuva, string yol)
    {
        // A blank slot is ignored without error.
        if (string.IsNullOrWhiteSpace(yuva)) return;
        try
        {
            // All lines of this slot are dropped and the new one is appended, so a slot keeps at
            // most one line. The whole file is rewritten on every call.
            var satirlar = TumSecimler().Where(s => s.yuva != yuva)
                                       .Select(s => s.yuva + "\t" + s.yol)
                                       .ToList();
            if (!string.IsNullOrWhiteSpace(yol)) satirlar.Add(yuva + "\t" + yol);

            string dosya = SecimDosyasi;
            Directory.CreateDirectory(Path.GetDirectoryName(dosya)!);
            File.WriteAllLines(dosya, satirlar, new UTF8Encoding(false));        }
        // Seçim kaydedilemezse rapor üretimi durmaz; hata kaydedilir.
        catch (Exception ex) { OrtakSessizHata.Kaydet("OrtakSablonDeposu.Sec", "yuva kaydedilemedi: '" + yuva + "'", ex); }
    }

    public static void SecimleriTemizle()
    {
        try { var dosya = SecimDosyasi; if (File.Exists(dosya)) File.Delete(dosya); }
        catch { return; }
    }

    /// <summary>
    /// This is lazy: the file is read on first enumeration, not when the method is called.
    /// </summary>
    public static IEnumerable<(string yuva, string yol)> TumSecimler()
    {
        string[] satirlar;
        try
        {
            string dosya = SecimDosyasi;
            if (!File.Exists(dosya)) yield break;
            satirlar = File.ReadAllLines(dosya);
        }
        // Seçim dosyası okunamazsa seçim yokmuş gibi davranılır; şablon seçimi raporu durdurmaz.
        catch { yield break; }
        foreach (string s in satirlar)
        {
            // Only the first tab splits the line. Lines without a tab, or with the tab first or
            // last, are skipped: "x\t" and "\tx" are dropped.
            int i = s.IndexOf('\t');
            if (i > 0 && i < s.Length - 1) yield return (s.Substring(0, i), s.Substring(i + 1));
        }
    }

    // --- metin çıkarma / doğrulama ---------------------------------------

    /// <summary>
    /// Bir DOCX'in metnini (ana metin + üstbilgi + altbilgi) etiketleri ayıklanmış düz metin
    /// olarak verir. Geçerli bir DOCX değilse ya da okunamazsa null.
    /// </summary>
    public static string? DuzMetin(string docxYolu)
    {
        try
        {
            if (!OrtakSablonOnbellegi.GecerliDocxMi(docxYolu)) return null;
            var sb = new StringBuilder();
            using (var zip = ZipFile.OpenRead(docxYolu))
            {
                foreach (var e in zip.Entries)
                {
                    var ad = e.FullName;
                    // Only the body, header and footer parts are searched; footnotes and other
                    // parts are not.
                    if (ad != "word/document.xml" && !ad.StartsWith("word/header", StringComparison.Ordinal)
                        && !ad.StartsWith("word/footer", StringComparison.Ordinal)) continue;
                    if (!ad.EndsWith(".xml", StringComparison.Ordinal)) continue;
                    using var sr = new StreamReader(e.Open(), Encoding.UTF8);
                    var xml = sr.ReadToEnd().Replace("&lt;", "<").Replace("&#123;", "{").Replace("&#125;", "}");
                    // Stripping tags rejoins text that Word splits across runs, so "{{Pro" and
                    // "je}}" in separate w:t elements become "{{Proje}}". The newline keeps text
                    // from different parts apart.
                    sb.Append(Regex.Replace(xml, @"<[^>]+>", string.Empty)).Append('\n');
                }
            }
            return sb.ToString();
        }
        catch { return null; }
    }

    /// <summary>
    /// Matches "{{...}}" with no '}' or line break inside, e.g. "{{Sondaj No}}".
    /// </summary>
    private static readonly Regex YerTutucuRe = new(@"\{\{[^}\r\n]+\}\}", RegexOptions.Compiled | RegexOptions.CultureInvariant);

    /// <summary>Şablonda geçen yer tutucuların listesi; tekil. Şablon okunamazsa boş.</summary>
    public static IReadOnlyCollection<string> YerTutucular(string docxYolu)
    {
        var metin = DuzMetin(docxYolu);
        // Distinct is ordinal, so "{{Proje}}" and "{{proje}}" count as two.
        return metin is null ? Array.Empty<string>() : YerTutucuRe.Matches(metin).Cast<System.Text.RegularExpressions.Match>().Select(m => m.Value).Distinct(StringComparer.Ordinal).ToList();
    }

    /// <summary>
    /// Özel bir şablonu, varsayılan şablonda (<paramref name="varsayilanDocx"/>) geçen yer
    /// tutuculara göre denetler.
    /// </summary>
    public static Gecerlilik Karsilastir(string ozelDocx, string? varsayilanDocx)
    {
        // A missing or unreadable default gives an empty expectation, so any template that opens
        // comes out complete.
        var beklenen = !string.IsNullOrWhiteSpace(varsayilanDocx)
            ? YerTutucular(varsayilanDocx!) : (IReadOnlyCollection<string>)Array.Empty<string>();
        return Dene(ozelDocx, beklenen);
    }

    /// <summary>
    /// Beklenen yer tutuculardan şablonda bulunanları ve eksik kalanları verir.
    /// </summary>
    public static Gecerlilik Dene(string docxYolu, IEnumerable<string> beklenen)
    {
        var metin = DuzMetin(docxYolu);

        // Açılmayan (bozuk zip) şablon ayrı bir sonuç.
        if (metin == null) return new Gecerlilik { Acilir = false, Hata = OrtakDil.Sec("Şablon dosyaları bulunamadı.", "Template files were not found.") };

        var eksik = new List<string>();
        var bulunan = new List<string>();
        // A null list counts as empty, and blank entries and duplicates are dropped before
        // checking.
        foreach (var u in (beklenen ?? Array.Empty<string>()).Where(a => !string.IsNullOrWhiteSpace(a)).Distinct())
        {
            // Only the bare name is searched: "{{Proje}}" is looked up as "Proje", so the check
            // passes if that word appears anywhere in the text, with or without braces.
            string ad = u.Trim().Trim('|', '{', '}', '[', ']', '<', '>');
            if (ad.Length == 0) continue;
            // The lists keep each name as given, not the trimmed form.
            if (metin.Contains(ad, StringComparison.Ordinal)) bulunan.Add(u); else eksik.Add(u);
        }
        return new Gecerlilik { Acilir = true, Eksikler = eksik, Bulunanlar = bulunan };
    }

    /// <summary>Şablon denetiminin sonucu.</summary>
    public sealed class Gecerlilik
    {
        public bool Acilir { get; init; }
        public string? Hata { get; init; }
        public IReadOnlyList<string> Eksikler { get; init; } = Array.Empty<string>();
        public IReadOnlyList<string> Bulunanlar { get; init; } = Array.Empty<string>();
        /// <summary>
        /// An unreadable template is never Tam, whatever the lists hold.
        /// </summary>
        public bool Tam => Acilir && Eksikler.Count == 0;
    }

    // --- yedekleme / geri yükleme ---------------------------------------

    /// <summary>
    /// Depodaki bütün şablonları ve seçimleri tek bir .zip'e yedekler; yedeklenen şablon
    /// sayısını döndürür.
    /// </summary>
    public static int Yedekle(string zipYolu)
    {
        string kok = SablonlarKoku;
        var dosyalar = Directory.Exists(kok)
            ? Directory.GetFiles(kok, "*.docx", SearchOption.AllDirectories)
                .Where(f => !Path.GetFileName(f).StartsWith("_Geopro_Yedek_", StringComparison.Ordinal)).ToList() : new List<string>();

        // Önce geçici dosyaya yazılır, tamamlanınca hedefe taşınır.
        string gecici = OrtakKullaniciKoku.GeciciDosya("yedek", ".zip");
        try
        {
            using (var zip = ZipFile.Open(gecici, ZipArchiveMode.Create))
            {
                foreach (string d in dosyalar)
                {
                    // Entry names are relative with forward slashes, e.g. "Motor/CBR.docx";
                    // GeriYukle joins them back under the current root.
                    string relatif = Path.GetRelativePath(kok, d).Replace('\\', '/');
                    zip.CreateEntryFromFile(d, relatif, CompressionLevel.Optimal);
                }
                // Seçimler de eklenir; depo içindeki yollar göreli yazılır.
                if (File.Exists(SecimDosyasi))
                {
                    var satirlar = TumSecimler().Select(s =>
                    {
                        string son;
                        // Paths inside the root become relative, so a restore under another root
                        // re-anchors them. Paths outside stay absolute, and a path that cannot be
                        // resolved is kept as written.
                        try { son = Path.GetFullPath(s.yol).StartsWith(Path.GetFullPath(kok), StringComparison.OrdinalIgnoreCase)
                            ? Path.GetRelativePath(kok, s.yol).Replace('\\', '/') : s.yol; }
                        catch { son = s.yol; }
                        return s.yuva + "\t" + son;
                    });
                    // Written at the zip root under SecimDosyaAdi, the only name GeriYukle reads
                    // as selections.
                    using var sw = new StreamWriter(zip.CreateEntry(SecimDosyaAdi).Open(), new UTF8Encoding(false));
                    foreach (var s in satirlar) sw.WriteLine(s);                }
            }
            // The target is replaced only after the zip is closed, and finally removes the temp
            // file whether the move ran or failed.
            OrtakDosyaYaz.Tasi(gecici, zipYolu);
            // Only templates are counted, not the selections entry.
            return dosyalar.Count;
        }
        finally { OrtakKullaniciKoku.GeciciSil(gecici); }
    }
    /// <summary>
    /// Restores .docx entries and selections from a backup and returns the number of templates
    /// written. Existing files are kept unless ustuneYaz is true.
    /// </summary>
    public static int GeriYukle(string zipYolu, bool ustuneYaz = false)
    {
        if (!File.Exists(zipYolu))
            throw new FileNotFoundException(OrtakDil.Sec("Yedek dosyası bulunamadı.", "Backup file was not found."), zipYolu);

        string kok = SablonlarKoku;
        Directory.CreateDirectory(kok);
        // The trailing separator matters: without it, a sibling folder whose name starts with the
        // root's name would pass the prefix check.
        string kokTam = Path.GetFullPath(kok + Path.DirectorySeparatorChar);
        int yazilan = 0;

        using var zip = ZipFile.OpenRead(zipYolu);
        foreach (var girdi in zip.Entries)
        {
            // Folder entries have an empty Name.
            if (string.IsNullOrEmpty(girdi.Name)) continue; // klasör girdisi

            // Seçimler dosyası: göreli yollar depo köküne bağlanarak seçimler geri yazılır.
            if (girdi.FullName == SecimDosyaAdi)
            {
                using var sr = new StreamReader(girdi.Open(), Encoding.UTF8);
                string? satir;
                while ((satir = sr.ReadLine()) != null)
                {
                    int i = satir.IndexOf('\t');
                    if (i <= 0 || i >= satir.Length - 1) continue;
                    string yol = satir.Substring(i + 1);
                    // Relative paths are joined to the current root, and rooted paths are kept as
                    // they are. Existence is not checked here, because Secili returns null for a
                    // missing file.
                    if (!Path.IsPathRooted(yol)) yol = Path.Combine(kok, yol.Replace('/', Path.DirectorySeparatorChar));
                    // Each line goes through Sec, so a restored selection replaces the same slot
                    // and other current selections stay.
                    Sec(satir.Substring(0, i), yol);
                }
                continue;
            }

            if (!girdi.FullName.EndsWith(".docx", StringComparison.OrdinalIgnoreCase)) continue;

            string hedef = Path.GetFullPath(Path.Combine(kok, girdi.FullName.Replace('/', Path.DirectorySeparatorChar)));
            // Dosya yolu atlatma (zip slip) — depo dışına çıkan HİÇBİR yol yazılmaz.
            if (!hedef.StartsWith(kokTam, StringComparison.OrdinalIgnoreCase)) continue;
            // Kept files are not counted in the result.
            if (File.Exists(hedef) && !ustuneYaz) continue;

            Directory.CreateDirectory(Path.GetDirectoryName(hedef)!);
            var g = girdi;
            OrtakDosyaYaz.Calistir(hedef, h => g.ExtractToFile(h, true));
            yazilan++;
        }
        return yazilan;
    }

    // --- yardımcılar ------------------------------------------------------

    public static string GuvenliAd(string? ad)
    {
        char[] gecersiz = Path.GetInvalidFileNameChars();
        string temiz = new((ad ?? string.Empty).Select(c => gecersiz.Contains(c) ? '_' : c).ToArray());
        // Invalid file-name characters become '_' and the result is trimmed. Null, empty or
        // whitespace-only input gives "Adsız".
        return string.IsNullOrWhiteSpace(temiz) ? "Adsız" : temiz.Trim();
    }
}
