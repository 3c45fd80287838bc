/*
 * Checks a template .docx against the report engine's token rules without filling it. The main
 * document XML is read from the zip, and each table row is first scanned for tokens of more than
 * one repeating group. Every paragraph of the body, headers and footers is then classified by
 * token kind into one SablonDenetimSonucu. Any exception inside Denetle turns that result into an
 * unread one carrying the message, instead of propagating. At the end the lists are deduplicated
 * and sorted, and defined single tokens never found are listed as unused.
 */
using System.IO.Compression;
using System.Xml.Linq;

namespace VeriRaporu.Rapor;

/// <summary>Şablonu motor kuralları açısından denetleme sonucu.</summary>
public sealed class SablonDenetimSonucu
{
    public string Dosya { get; set; } = "";
    public bool Okundu { get; set; }
    public string Hata { get; set; } = "";

    /// <summary>Sahip token'ları veya tanımlı tekil token'lar arasında bulunan token'lar.</summary>
    public List<string> Tekil { get; } = new();
    public List<string> Tekrarli { get; } = new();
    public List<string> Gorsel { get; } = new();
    public List<string> DogalTablo { get; } = new();
    public List<string> Kosullu { get; } = new();
    /// <summary>Hiçbir kuralın tanımadığı ifadeler — yazım hatası olabilir.</summary>
    public List<string> Bilinmeyen { get; } = new();
    /// <summary>Tanımlı tekil token'lardan şablonda hiç geçmeyenler.</summary>
    public List<string> KullanilmayanTekil { get; } = new();

    /// <summary>Birden çok token grubunu bir arada kullanan tablo satırları.</summary>
    public List<string> KarisikSatirlar { get; } = new();

    /// <summary>Bir tablo satırı dışında kullanılan tekrarlı token'lar.</summary>
    public List<string> SatirDisiTekrarli { get; } = new();

    /// <summary>Teknik kural hatası yok mu? KullanilmayanTekil yalnız uyarıdır,
    /// diğerleri hata.</summary>
    public bool Temiz => Okundu && Bilinmeyen.Count == 0 && KarisikSatirlar.Count == 0 && SatirDisiTekrarli.Count == 0;

    public string Ozet()
    {
        // An unread result has no counts worth showing, so only the error message is returned.
        if (!Okundu) return Hata;
        var satirlar = new List<string>
        {
            $"Tekil: {Tekil.Count}, Tekrarli: {Tekrarli.Count}, Gorsel: {Gorsel.Count}, " +
            $"Dogal tablo: {DogalTablo.Count}, Kondisyonel: {Kosullu.Count}"
        };
        if (Bilinmeyen.Count > 0)
            satirlar.Add("Tanınmayan ifadeler (yazım hatası olabilir): " + string.Join(", ", Bilinmeyen));
        if (KarisikSatirlar.Count > 0)
            satirlar.Add("Bir paragrafta KARISMAMALI token girişimi (süt-plaka tabloları token yazılmalı): " +
                         string.Join(" | ", KarisikSatirlar));
        if (SatirDisiTekrarli.Count > 0)
            satirlar.Add("Satır token'ı birden fazla satırlı bir tablo dışında kullanılamaz: " +
                         string.Join(", ", SatirDisiTekrarli));
        if (KullanilmayanTekil.Count > 0)
            satirlar.Add($"Kullanılmayan serbest token (sistemin doldurmadığı, silinmeli): {KullanilmayanTekil.Count}");
        // A template with no problems yields just the counts segment; each nonempty problem list
        // appends one more segment.
        return string.Join(" · ", satirlar);
    }
}

/// <summary>
/// Şablon docx'ini VeriRaporuMotoru kurallarına göre tarar: hangi token ne türde,
/// hangisi tanınmıyor, hangi satır karışık token grupları kullanıyor. Kullanıcıyı düzelt-test
/// döngüsüne sokmadan önce uyarır.
/// </summary>
public static class SablonDenetimi
{
    private static readonly XNamespace W = DocxOgeleri.W;

    public static SablonDenetimSonucu Denetle(string docxYolu)
    {
        var sonuc = new SablonDenetimSonucu { Dosya = docxYolu };
        try
        {
            using var zip = ZipFile.OpenRead(docxYolu);
            XDocument belge;
            // Only the main body part is required; a missing entry throws, so the catch marks the
            // result unread.
            using (var stream = (zip.GetEntry("word/document.xml") ?? throw new InvalidDataException("document.xml yok"))
                .Open())
                belge = XDocument.Load(stream);
            // This is set as soon as the body parses, but a later exception still resets it to
            // false in the catch.
            sonuc.Okundu = true;

            var tekilTokenlar = new HashSet<string>(
                VeriRaporuSablon.TumTekilTokenlar(), StringComparer.Ordinal);
            // Maps each group key to its row token names; the set below flattens all names for
            // membership checks.
            var gruplar = VeriRaporuSablon.TekrarliGruplar();
            var tekrarliTokenlar = new HashSet<string>(
                gruplar.Values.SelectMany(isimler => isimler), StringComparer.Ordinal);
            var gorselTokenlar = new HashSet<string>(
                VeriRaporuSablon.GorselTokenlari.Select(t => t.Token), StringComparer.Ordinal);
            var dogalTablolar = new HashSet<string>(
                VeriRaporuSablon.DogalTabloTokenlari.Select(t => t.Token), StringComparer.Ordinal);
            // Holds the paragraphs inside any table row. XElement compares by reference, so header
            // and footer paragraphs, loaded as separate documents, are never in this set.
            var tekrarliSatirlar = new HashSet<XElement>();

            foreach (var satir in belge.Descendants(W + "tr"))
            {
                // Runs are concatenated first because Word can split one token across several w:t
                // elements, and matching run by run would miss it.
                var toplu = string.Concat(satir.Descendants(W + "t").Select(t => t.Value));
                // Each token counts for the repeating group whose row tokens hold it; tokens of no
                // group are dropped before counting.
                var birlikler = VeriRaporuSablon.MetinTokenlariBul(toplu)
                    .Select(m => gruplar.FirstOrDefault(g => g.Value.Contains(m)).Key)
                    .Where(g => g != null).Distinct().ToList();
                // For example, a row holding tokens of groups A and B records "A + B". An entry is
                // added per such row, so the same combination can repeat.
                if (birlikler.Count > 1)
                    sonuc.KarisikSatirlar.Add(string.Join(" + ", birlikler));
                foreach (var paragraf in satir.Descendants(W + "p")) tekrarliSatirlar.Add(paragraf);
            }

            // Header and footer parts, found by entry name prefix, are appended so that their
            // tokens are classified too.
            var paragraflar = belge.Descendants(W + "p").ToList();
            var dosyalar = zip.Entries.Where(e =>
                e.FullName.StartsWith("word/header", StringComparison.Ordinal) ||
                e.FullName.StartsWith("word/footer", StringComparison.Ordinal));
            foreach (var entry in dosyalar)
            {
                using var s = entry.Open();
                paragraflar.AddRange(XDocument.Load(s).Descendants(W + "p"));
            }
            foreach (var paragraf in paragraflar)
            {
                var toplu = string.Concat(paragraf.Descendants(W + "t").Select(t => t.Value));
                foreach (var token in VeriRaporuSablon.MetinTokenlariBul(toplu))
                {
                    // The checks run in order and the first match wins, so a token belonging to
                    // several sets lands in one list only. Conditional tokens are recognised by
                    // their "{{" prefix before any set lookup.
                    if (token.StartsWith("{{")) sonuc.Kosullu.Add(token);
                    else if (VeriRaporuSablon.SahipTokenlari.Any(t => t.Token == token)) sonuc.Tekil.Add(token);
                    else if (tekilTokenlar.Contains(token)) sonuc.Tekil.Add(token);
                    else if (tekrarliTokenlar.Contains(token))
                    {
                        sonuc.Tekrarli.Add(token);
                        // Repeating tokens must sit in a table row paragraph. Any repeating token
                        // in a header or footer is always flagged here.
                        if (!tekrarliSatirlar.Contains(paragraf)) sonuc.SatirDisiTekrarli.Add(token);
                    }
                    else if (gorselTokenlar.Contains(token)) sonuc.Gorsel.Add(token);
                    else if (dogalTablolar.Contains(token)) sonuc.DogalTablo.Add(token);
                    else sonuc.Bilinmeyen.Add(token);
                }
            }
            // Each list is reduced to distinct values in ordinal order; KarisikSatirlar is left
            // exactly as collected.
            Tekle(sonuc.Tekil); Tekle(sonuc.Tekrarli); Tekle(sonuc.Gorsel);
            Tekle(sonuc.DogalTablo); Tekle(sonuc.Kosullu); Tekle(sonuc.Bilinmeyen);
            Tekle(sonuc.SatirDisiTekrarli);

            // Tanımlı tekil token'lardan şablonda hiç bulunmayanları raporla.
            var doldurulabilen = new HashSet<string>(sonuc.Tekil, StringComparer.Ordinal);
            // Tekil also holds owner tokens, so a defined token found in the body, a header or a
            // footer is not reported.
            sonuc.KullanilmayanTekil.AddRange(VeriRaporuSablon.TekilTokenlar.Select(t => t.Token)
                .Where(t => !doldurulabilen.Contains(t)));
        }
        catch (Exception ex)
        {
            // Lists filled before the failure stay in place, but Temiz is false because Okundu is
            // false.
            sonuc.Okundu = false;
            sonuc.Hata = ex.Message;
        }
        return sonuc;
    }

    private static void Tekle(List<string> liste)
    {
        // For example, ["b", "a", "b"] becomes ["a", "b"]. Clearing and refilling keeps the same
        // list instance, which the result exposes through get-only properties.
        var d = liste.Distinct(StringComparer.Ordinal).OrderBy(t => t, StringComparer.Ordinal).ToList();
        liste.Clear();
        liste.AddRange(d);
    }
}
