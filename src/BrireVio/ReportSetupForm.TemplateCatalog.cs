/*
 * Supports report setup with template and image helpers. ResimKucultucu shrinks pictures and
 * re-encodes them as PNG or JPEG. SablonBolumleri pulls numbered headings out of a .docx so
 * sections can be chosen. SablonKatalogu lists one SablonYuva slot per report module, and each
 * slot's Varsayilan delegate resolves a default template path only when asked.
 * SablonYuva.VarsayilanYolu turns a missing file or a thrown exception into null. Durum, Denetle
 * and DenetimMetni build on that to produce status and validation text in Turkish or English.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using BrireVio.Models;
using KazikTemelleri.Rapor;
using BrireVio.RetainingStructures;
using QuadeLin.Ortak;
using ZeminIyilestirme.Rapor;
using WinFormsPanel = System.Windows.Forms.Panel;

namespace BrireVio;

public partial class ReportSetupForm : Form
{
    /// <summary>
    /// Four fixed key/colour pairs, DD-1 through DD-4, looked up by Key.
    /// </summary>
    private static readonly (string Key, Color Color)[] DuzeyRenkleri =
    {
        ("DD-1", Color.Firebrick),
        ("DD-2", Color.RoyalBlue),
        ("DD-3", Color.SeaGreen),
        ("DD-4", Color.DarkOrange),
    };

    private static readonly string[] KanonikSablonlar = { "AAGeoteknikPro.docx", "AAGeoteknikProMevcutYapi.docx" };

    /// <summary>
    /// True only when the layer has at least four laboratory points, all six indices fall in [0,
    /// n), and each pair names two different points. A null point list counts as zero points and
    /// fails. For example, with n = 5, virgin 1/3, Cc 2/4 and Cr 0/0, the result is false because
    /// the Cr pair repeats. Indices may be shared between different pairs.
    /// </summary>
    internal static bool KonsolidasyonSecimiGecerli(BrireVio.Models.SoilLayer l)
    {
        var points = l.ConsolidationLaboratoryPoints;
        int n = points?.Count ?? 0;
        if (n < 4) return false;
        return new[] { l.ConsolidationVirginPoint1Index, l.ConsolidationVirginPoint2Index, l.ConsolidationCcPoint1Index, l.ConsolidationCcPoint2Index, l.ConsolidationCrPoint1Index, l.ConsolidationCrPoint2Index }.All(index => index >= 0 && index < n)
               && l.ConsolidationVirginPoint1Index != l.ConsolidationVirginPoint2Index
               && l.ConsolidationCcPoint1Index != l.ConsolidationCcPoint2Index
               && l.ConsolidationCrPoint1Index != l.ConsolidationCrPoint2Index;
    }

    /// <summary>
    /// A node in a section tree. Available is an optional predicate that may be null. Children is
    /// an empty array when no children are passed.
    /// </summary>
    private sealed record SectionDef(string Id, string Text, Func<bool>? Available = null, params SectionDef[] Children);
}

/// <summary>
/// Turns raw image bytes into a size check, a forced JPEG, or a shrink that keeps the original
/// whenever re-encoding gains nothing.
/// </summary>
public sealed class ResimKucultucu : IResimKucultucu, IResimKodlayici
{
    /// <summary>Bu eşiğin altında kalan ve kenarı sınırı aşmayan görseller yeniden kodlanmaz.</summary>
    public const int KucukDosyaEsigiBayt = 307_200;
    /// <summary>
    /// Compared against the lowercased extension, so ".PNG" also keeps PNG output.
    /// </summary>
    private static readonly string[] PngKalanUzantilar = { ".png", ".gif", ".bmp" };

    /// <summary>Görselin piksel boyutunu döner; okunamazsa null.</summary>
    public (int, int)? Boyut(byte[] girdi)
    {
        // Any failure while decoding, including a non-image payload, is reported as null rather
        // than thrown.
        try
        {
            using var src = new MemoryStream(girdi, false);
            using var image = Image.FromStream(src, useEmbeddedColorManagement: false, validateImageData: false);
            return (image.Width, image.Height);
        }
        catch
        {
            return null;
        }
    }

    /// <summary>Görseli en uzun kenar sınırına küçültüp JPEG'e dönüştürür.</summary>
    public byte[] Jpeg(byte[] girdi, int enUzunKenar, int kalite)
    {
        using var src = new MemoryStream(girdi, false);
        using var image = Image.FromStream(src, useEmbeddedColorManagement: false, validateImageData: false);
        int enUzun = Math.Max(image.Width, image.Height);
        // A non-positive limit disables scaling, and the image is never enlarged. For example,
        // 4000×3000 with a limit of 2000 gives a factor of 0.5, so the output is 2000×1500.
        double carpan = enUzunKenar > 0 && enUzun > enUzunKenar ? enUzunKenar / (double)enUzun : 1d;
        // Max(1, …) keeps very thin images from collapsing to zero. For example, 10000×1 at a
        // limit of 2000 gives a height of 0.2, which rounds to 0 and is raised to 1.
        int genislik = Math.Max(1, (int)Math.Round(image.Width * carpan));
        int yukseklik = Math.Max(1, (int)Math.Round(image.Height * carpan));
        // The 24-bit target has no alpha channel. The white clear below makes transparent areas
        // come out white.
        using var bmp = new Bitmap(genislik, yukseklik, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
        using (var g = Graphics.FromImage(bmp))
        {
            g.CompositingQuality = CompositingQuality.HighQuality;
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.PixelOffsetMode = PixelOffsetMode.HighQuality;
            g.Clear(Color.White);
            g.DrawImage(image, new Rectangle(0, 0, genislik, yukseklik));
        }

        // First throws InvalidOperationException if no JPEG encoder is installed. Decode errors in
        // this method also reach the caller.
        var encoder = ImageCodecInfo.GetImageEncoders().First(x => x.FormatID == ImageFormat.Jpeg.Guid);
        using var encoderParameters = new System.Drawing.Imaging.EncoderParameters(1);
        encoderParameters.Param[0] = new System.Drawing.Imaging.EncoderParameter(
            System.Drawing.Imaging.Encoder.Quality,
            Math.Min(100, Math.Max(1, kalite)));
        using var output = new MemoryStream();
        bmp.Save(output, encoder, encoderParameters);
        return output.ToArray();
    }

    /// <summary>
    /// Görseli küçültür; .png/.gif/.bmp dosyaları PNG, diğerleri JPEG olarak yeniden kodlanır. Kazanç yoksa ya da görsel okunamazsa girdi aynen döner.
    /// </summary>
    public byte[]? Kucult(byte[] girdi, string dosyaAdi, int enUzunKenar, int jpegKalite, out string yeniDosyaAdi)
    {
        // The out name is assigned first so that every return path, including the early ones, sets
        // it.
        yeniDosyaAdi = dosyaAdi;
        if (girdi == null || girdi.Length == 0)
        {
            // Null or empty input yields an empty array.
            return Array.Empty<byte>();
        }

        if (enUzunKenar <= 0)
        {
            // A non-positive limit falls back to a 2000-pixel longest side.
            enUzunKenar = 2000;
        }

        jpegKalite = Math.Min(100, Math.Max(1, jpegKalite));

        try
        {
            using var src = new MemoryStream(girdi, writable: false);
            using var image = Image.FromStream(src, useEmbeddedColorManagement: false, validateImageData: false);
            string ext = (Path.GetExtension(dosyaAdi) ?? string.Empty).ToLowerInvariant();
            bool pngKalsin = PngKalanUzantilar.Contains(ext);
            int enUzun = Math.Max(image.Width, image.Height);
            // Nothing to gain, so the input is returned untouched. A 1500 px, 200 KB image returns
            // unchanged. A 1500 px, 500 KB image is re-encoded at the same dimensions.
            if (enUzun <= enUzunKenar && girdi.Length <= KucukDosyaEsigiBayt)
            {
                return girdi;
            }

            int yeniGenislik = image.Width;
            int yeniYukseklik = image.Height;
            // Dimensions change only when the longest side is over the limit. Otherwise the image
            // is just re-encoded.
            if (enUzun > enUzunKenar)
            {
                double carpan = enUzunKenar / (double)enUzun;
                yeniGenislik = Math.Max(1, (int)Math.Round(image.Width * carpan));
                yeniYukseklik = Math.Max(1, (int)Math.Round(image.Height * carpan));
            }

            // The canvas is ARGB, but the white clear flattens any transparency to white even when
            // the output is PNG.
            using var canvas = new Bitmap(yeniGenislik, yeniYukseklik, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            using (var graphics = Graphics.FromImage(canvas))
            {
                graphics.CompositingQuality = CompositingQuality.HighQuality;
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.SmoothingMode = SmoothingMode.HighQuality;
                graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
                graphics.Clear(Color.White);
                graphics.DrawImage(image, new Rectangle(0, 0, yeniGenislik, yeniYukseklik));
            }

            using var output = new MemoryStream();
            string dosyaKok = Path.GetFileNameWithoutExtension(dosyaAdi);
            // A name with no stem, such as ".png", produces "resim.png".
            if (string.IsNullOrWhiteSpace(dosyaKok))
            {
                dosyaKok = "resim";
            }

            if (pngKalsin)
            {
                canvas.Save(output, ImageFormat.Png);
                yeniDosyaAdi = dosyaKok + ".png";
            }
            else
            {
                // When no JPEG encoder is available, the output falls back to PNG and the
                // extension follows.
                var jpegEncoder = ImageCodecInfo.GetImageEncoders().FirstOrDefault(x => x.FormatID == ImageFormat.Jpeg.Guid);
                if (jpegEncoder == null)
                {
                    canvas.Save(output, ImageFormat.Png);
                    yeniDosyaAdi = dosyaKok + ".png";
                }
                else
                {
                    using var encoderParameters = new System.Drawing.Imaging.EncoderParameters(1);
                    encoderParameters.Param[0] = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, jpegKalite);
                    canvas.Save(output, jpegEncoder, encoderParameters);
                    yeniDosyaAdi = dosyaKok + ".jpg";
                }
            }

            byte[] ciktı = output.ToArray();
            // Without resizing, a result that is not smaller is thrown away. For example, an 1800
            // px, 400 KB file that encodes to 450 KB comes back as the original with its original
            // name. A resized result is kept even if it is larger.
            if (ciktı.Length == 0 || (enUzun <= enUzunKenar && ciktı.Length >= girdi.Length))
            {
                yeniDosyaAdi = dosyaAdi;
                return girdi;
            }

            return ciktı;
        }
        catch
        {
            // Any decode or encode failure yields the original bytes and name.
            yeniDosyaAdi = dosyaAdi;
            return girdi;
        }
    }
}

/// <summary>
/// Rapor şablonundaki numaralı başlıkları okur.
/// </summary>
public static class SablonBolumleri
{
    /// <summary>
    /// Headings deeper than three levels (x.y.z) are skipped.
    /// </summary>
    public const int EnCokKademe = 3;
    /// <summary>
    /// The WordprocessingML main namespace, used to address body and paragraph elements.
    /// </summary>
    private static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

    /// <summary>Secimde gosterilen basliklar (No, Metin), bolum numarasina gore artan sirayla. Sablon yoksa/basliksizsa bos liste.</summary>
    public static List<(string No, string Etiket)> Oku(string sablonYolu, out string hata)
    {
        // hata stays empty on success. On failure it holds a message, and the returned list is
        // empty.
        hata = string.Empty;
        var sonuc = new List<(string No, string Etiket)>();
        if (string.IsNullOrWhiteSpace(sablonYolu) || !File.Exists(sablonYolu))
        {
            hata = "Seçili şablon dosyası bulunamadı: " + (sablonYolu ?? "(yol yok)");
            return sonuc;
        }

        XDocument doc;
        Dictionary<string, int>? stiller;
        try
        {
            // A .docx is a zip archive. The body comes from word/document.xml, and the styles are
            // read from the same archive while it is still open.
            using var zip = System.IO.Compression.ZipFile.OpenRead(sablonYolu);
            var entry = zip.GetEntry("word/document.xml");
            if (entry == null)
            {
                hata = "Şablon geçerli bir .docx değil (word/document.xml yok).";
                return sonuc;
            }

            using var stream = entry.Open();
            doc = XDocument.Load(stream);
            stiller = DocxBasliklari.StilleriOku(zip);
        }
        catch (Exception ex)
        {
            hata = "Şablon okunamadı: " + ex.Message;
            return sonuc;
        }

        var body = doc.Root?.Element(W + "body");
        // Elements takes only direct children of the body, so paragraphs nested in tables or other
        // containers never reach the heading reader.
        var paragraflar = body == null ? new List<XElement>() : body.Elements(W + "p").ToList();

        // Duplicate numbers are compared ordinally, and the first occurrence wins.
        var görülen = new HashSet<string>(StringComparer.Ordinal);
        foreach (var b in DocxBasliklari.Oku(paragraflar, stiller))
        {
            if (b.Metin.Length == 0 || b.No.Length == 0) continue; // numarasız başlık denetlenebilir bir bölüm değil
            if (b.Metin.Contains('|')) continue;                  // tablo içi hücre, gerçek başlık değil
            // Duzey is zero-based, so Duzey 2 (third level) is kept and Duzey 3 is dropped.
            if (b.Duzey + 1 > EnCokKademe) continue;               // uygulama en çok x.y.z (3 kademe) destekler
            if (!görülen.Add(b.No)) continue;
            sonuc.Add((b.No, $"{b.No} — {b.Metin}"));
        }

        // The message is set alongside an empty list, so callers can show why nothing appeared.
        if (sonuc.Count == 0)
        {
            hata = "Şablonda numaralı başlık bulunamadı. Başlıkların '7.2 Komşu Yapılar' biçiminde, numarayla başlaması gerekir.";
        }

        // Sorting happens after deduplication, so the order of headings in the template does not
        // affect the result.
        sonuc.Sort((a, b) => BolumKarsilastirici.Ortak.Compare(a.No, b.No));
        return sonuc;
    }

    /// <summary>Şablon adından .docx yolunu bulur; dosya yoksa şablon klasöründeki yolu döner.</summary>
    public static string SablonYolu(string sablonAdi)
    {
        // A blank name falls back to the default template, and the extension is added
        // case-insensitively. For example, "Rapor" becomes "Rapor.docx", and "X.DOCX" stays as it
        // is.
        string ad = string.IsNullOrWhiteSpace(sablonAdi) ? "AAGeoteknikPro" : sablonAdi.Trim();
        if (!ad.EndsWith(".docx", StringComparison.OrdinalIgnoreCase))
        {
            ad += ".docx";
        }

        string yol = GeoGurur.SablonYolu(ad);
        if (File.Exists(yol))
        {
            return yol;
        }

        // When the resolved file is missing, a path under the templates folder is still returned,
        // and it may not exist either.
        return Path.Combine(GeoGurur.Sablonlar, ad);
    }
}

/// <summary>
/// Secili modullere gore rapor sablonu secim satirlarini uretir (TR/EN etiket + durum metni).
/// </summary>
public static class SablonKatalogu
{
    /// <summary>
    /// The slot code for the combined retaining-structures cover report.
    /// </summary>
    public const string DayanmaBirlesikKodu = "Dayanma.Birlesik";

    /// <summary>
    /// Builds a fresh list on every call. No default path is resolved here, because each Varsayilan
    /// delegate runs only when VarsayilanYolu is called. The three BrireVio slots and the
    /// data-report slot set SecimKullanilir to false, so their custom selections are ignored.
    /// </summary>
    public static IReadOnlyList<SablonYuva> Yuvalar() => new List<SablonYuva>
    {
        new()
        {
            Kod = "BrireVio.Ana", Grup = "", ModulTr = "BrireVio", ModulEn = "Geotechnical Report",
            AdTr = "Brirevio (tasarım)", AdEn = "Geotechnical report (design)",
            Varsayilan = () => GeoGurur.SablonYolu("AAGeoteknikPro.docx"),
            SecimKullanilir = false,
        },
        new()
        {
            Kod = "BrireVio.MevcutYapi", Grup = "", ModulTr = "BrireVio", ModulEn = "Geotechnical Report",
            AdTr = "Brirevio (mevcut yapı)", AdEn = "Geotechnical report (existing building)",
            Varsayilan = () => GeoGurur.SablonYolu("AAGeoteknikProMevcutYapi.docx"),
            SecimKullanilir = false,
        },
        new()
        {
            Kod = "BrireVio.EtkinDerinlik", Grup = "", ModulTr = "BrireVio", ModulEn = "Geotechnical Report",
            AdTr = "Etkin derinlik ön raporu", AdEn = "Effective depth preliminary report",
            Varsayilan = () => GeoGurur.SablonYolu("EtkinDerinlikOnRapor.docx"),
            SecimKullanilir = false,
        },
        Dayanma(RetainingWallType.ReinforcedConcrete, "Betonarme duvar", "Reinforced concrete wall"),
        Dayanma(RetainingWallType.Stone, "Taş duvar", "Stone wall"),
        Dayanma(RetainingWallType.Gabion, "Gabion duvar", "Gabion wall"),
        Dayanma(RetainingWallType.ReinforcedSoil, "Toprakarme duvar", "Reinforced soil (MSE) wall"),
        new()
        {
            Kod = DayanmaBirlesikKodu, Grup = "Dayanma",
            ModulTr = "Dayanma Yapıları", ModulEn = "Retaining Structures",
            AdTr = "Toplu rapor kapağı / karşılaştırma", AdEn = "Combined report cover / comparison",
            Varsayilan = () => GeoGurur.SablonYolu("AADayanmaBirlesik.docx"),
        },
        Zi(ZeminIyilestirme.Domain.IyilestirmeYontemi.JetGrout, "Jet-grout", "Jet grouting"),
        Zi(ZeminIyilestirme.Domain.IyilestirmeYontemi.Dsm, "Derin karıştırma (DSM)", "Deep soil mixing (DSM)"),
        Zi(ZeminIyilestirme.Domain.IyilestirmeYontemi.TasKolon, "Taş kolon", "Stone column"),
        Zi(ZeminIyilestirme.Domain.IyilestirmeYontemi.Enjeksiyon, "Enjeksiyon", "Grouting"),
        new()
        {
            Kod = "Kazik.Rapor", Grup = "Kazik",
            ModulTr = "Kazıklı Temeller", ModulEn = "Pile Foundations",
            AdTr = "Kazık raporu", AdEn = "Pile report",
            Varsayilan = () => KazikTemelleri.Rapor.KazikSablon.OnbellekYolu(null),
        },
        new()
        {
            Kod = "YeraltiSuyu.Rapor", Grup = "YeraltiSuyu",
            ModulTr = "Sızma (Yeraltı Suyu)", ModulEn = "Seepage (Groundwater)",
            AdTr = "Sızma / yeraltı suyu raporu", AdEn = "Seepage / groundwater report",
            Varsayilan = () => QuadeLin.Garnerex.Rapor.GarnerexRapor.VarsayilanSablonYolu(),
        },
        new()
        {
            Kod = "Cpt.Rapor", Grup = "Cpt",
            ModulTr = "CPT", ModulEn = "CPT",
            AdTr = "CPT raporu", AdEn = "CPT report",
            Varsayilan = () => QuadeLin.Cpt.Rapor.CptRapor.VarsayilanSablonYolu(),
        },
        new()
        {
            Kod = "VeriRaporu.Rapor", Grup = "VeriRaporu",
            ModulTr = "Veri Raporu", ModulEn = "Data Report",
            AdTr = "Veri raporu (AAVeriRaporu)", AdEn = "Data report (AAVeriRaporu)",
            // Tohumla kendi kendine: kullanıcı henüz Rapor Modülü'nü açmamış olsa bile dosya orada olsun.
            Varsayilan = () => VeriRaporu.Rapor.SablonKurucu.VarsayilaniTohumla(
                VeriRaporu.Rapor.SablonKurucu.KullaniciSablonKlasoru(
                    QuadeLin.Ortak.OrtakKullaniciKoku.Sablonlar)),
            SecimKullanilir = false,
        },
    };

    /// <summary>
    /// The slot code and the default file name both come from the wall type. SecimKullanilir keeps
    /// its default of true.
    /// </summary>
    private static SablonYuva Dayanma(RetainingWallType tip, string tr, string en) => new()
    {
        Kod = RetainingRaporKopru.SablonYuvasi(tip),
        Grup = "Dayanma",
        ModulTr = "Dayanma Yapıları",
        ModulEn = "Retaining Structures",
        AdTr = tr,
        AdEn = en,
        Varsayilan = () => GeoGurur.SablonYolu(RetainingRaporSablon.SablonAdi(tip)),
    };

    /// <summary>
    /// The slot code and the default path both come from the improvement method. SecimKullanilir
    /// keeps its default of true.
    /// </summary>
    private static SablonYuva Zi(ZeminIyilestirme.Domain.IyilestirmeYontemi y, string tr, string en) => new()
    {
        Kod = VarsayilanSablonlar.SablonYuvasi(y),
        Grup = "ZeminIyilestirme",
        ModulTr = "Zemin İyileştirme",
        ModulEn = "Ground Improvement",
        AdTr = tr,
        AdEn = en,
        Varsayilan = () => VarsayilanSablonlar.Bul(y),
    };

    /// <summary>Özel şablonun varsayılanındaki Alan adlarını (yer tutucuları) taşıyıp taşımadığını denetler.</summary>
    public static OrtakSablonDeposu.Gecerlilik Denetle(SablonYuva yuva, string? ozelDocx)
        => OrtakSablonDeposu.Karsilastir(ozelDocx, yuva.VarsayilanYolu());

    /// <summary>Denetim sonucunu kullanıcının anlayacağı açıklama metnine çevirir.</summary>
    public static string? DenetimMetni(OrtakSablonDeposu.Gecerlilik g)
    {
        // Checks run in order: an unopenable file first, then a full match, then a warning.
        if (!g.Acilir)
            return QuadeLin.Ortak.OrtakDil.Sec("Şablon açılamıyor: ", "The template cannot be opened: ") + g.Hata;
        if (g.Eksikler.Count == 0)
            return QuadeLin.Ortak.OrtakDil.Sec(
                "Şablon geçerli; varsayılandaki bütün yer tutucular bulundu.",
                "The template is valid; all placeholders of the default template were found.");
        // At most 12 missing names are listed. With 15 missing, the first 12 appear followed by "
        // …", and the count shows 15.
        string ornek = string.Join(", ", g.Eksikler.Take(12)) + (g.Eksikler.Count > 12 ? " …" : "");
        return QuadeLin.Ortak.OrtakDil.IngilizceMi
            ? $"Warning: {g.Eksikler.Count} placeholder(s) of the default template are missing in this template; those fields will stay empty in the report (the report is still produced): {ornek}"
            : $"Uyarı: varsayılan şablondaki {g.Eksikler.Count} yer tutucu bu şablonda yok; o alanlar raporda boş kalır (rapor yine üretilir): {ornek}";
    }

    /// <summary>
    /// Status priority is custom file, then missing default, then the module-window note, then
    /// plain default. A custom file shows only for slots with SecimKullanilir true, because
    /// SeciliOzel is null otherwise.
    /// </summary>
    public static string Durum(SablonYuva yuva)
    {
        string? ozel = yuva.SeciliOzel;
        if (ozel != null)
            return QuadeLin.Ortak.OrtakDil.Sec("Özel: ", "Custom: ") + Path.GetFileName(ozel);
        if (yuva.VarsayilanYolu() == null)
            return QuadeLin.Ortak.OrtakDil.Sec("Varsayılan (dosya bulunamadı)", "Default (file not found)");
        if (!yuva.SecimKullanilir)
            return QuadeLin.Ortak.OrtakDil.Sec("Varsayılan — seçim modül penceresinde", "Default — selection in module window");
        return QuadeLin.Ortak.OrtakDil.Sec("Varsayılan", "Default");
    }
}

/// <summary>
/// A single template slot: its code, group, bilingual labels and a lazily evaluated default path.
/// </summary>
public sealed class SablonYuva
{
    public string Kod { get; init; } = "";
    public string Grup { get; init; } = "";
    public string ModulTr { get; init; } = "";
    public string ModulEn { get; init; } = "";
    public string AdTr { get; init; } = "";
    public string AdEn { get; init; } = "";
    /// <summary>
    /// The default delegate returns null, which VarsayilanYolu reports as "no default".
    /// </summary>
    public Func<string> Varsayilan { get; init; } = () => null!;

    /// <summary>false ise şablon seçimi modül penceresinde yapılır; özel seçim burada kullanılmaz.</summary>
    public bool SecimKullanilir { get; init; } = true;

    /// <summary>
    /// Modul and Ad choose Turkish or English at each read, so they follow language changes.
    /// </summary>
    public string Modul => QuadeLin.Ortak.OrtakDil.IngilizceMi ? ModulEn : ModulTr;
    public string Ad => QuadeLin.Ortak.OrtakDil.IngilizceMi ? AdEn : AdTr;

    /// <summary>Varsayılan dosya yolu; şablon bulunamazsa null (kullanıcı özel dosya seçebilir).</summary>
    public string? VarsayilanYolu()
    {
        // The delegate may throw or point to a missing file. Both cases become null so callers can
        // offer a custom file instead.
        try
        {
            string? v = Varsayilan();
            return string.IsNullOrWhiteSpace(v) || !File.Exists(v) ? null : v;
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// The stored custom selection is looked up by Kod, and is null whenever this slot's selection
    /// happens in the module window.
    /// </summary>
    public string? SeciliOzel => SecimKullanilir ? QuadeLin.Ortak.OrtakSablonDeposu.Secili(Kod) : null;
}
/// <summary>
/// A panel drawn entirely in OnPaint. Double buffering and painting only in WM_PAINT avoid flicker,
/// and ResizeRedraw repaints the whole area after each resize.
/// </summary>
internal sealed class SectionDrawingPanel : WinFormsPanel
{
    internal SectionDrawingPanel()
    {
        DoubleBuffered = true;
        ResizeRedraw = true;
        SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
        // UpdateStyles applies the styles set above to the already-created control.
        UpdateStyles();
    }

}
