/*
 * Produces a geophysical (MASW and refraction) survey report. It builds Word paragraph and table
 * XML for the body, writes that XML to a temporary template, and passes the template to
 * VeriRaporuMotoru with a fill package of single values and images. Serimler decides which serims
 * take part, and JeofizikParametreleri.Hesapla supplies the per-layer results that the evaluation
 * sentences in Degerlendirmeler and the tables in ParametreTablosu both format. Every text helper
 * reads OrtakDil's language setting at call time. Turkish text is formatted directly and given
 * case suffixes from a word's last vowel, its last consonant, or the spoken form of a trailing
 * number; other languages look sentences up by their Turkish text through OrtakDil. Uret is the
 * full entry point, and PaketeEkle lets another package reuse the parameter tables and the
 * evaluation text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Linq;
using System.Xml.Linq;
using QuadeLin.Ortak;
using VeriRaporu.Hesap;
using VeriRaporu.Model;

namespace VeriRaporu.Rapor;

/// <summary>
/// Jeofizik (MASW/kırılma) raporunun belge gövdesini, değerlendirme
/// paragraflarını ve elastik-dinamik parametre tablolarını üretir.
/// </summary>
public static partial class JeofizikRaporu
{
    /// <summary>Elastik-dinamik parametre tablosu imi.</summary>
    public const string ParametreTabloToken = "jeofizikParametre";

    /// <summary>Jeofizik değerlendirme metninin imi.</summary>
    public const string DegerlendirmeToken = "|v_jeofizikDegerlendirme|";

    private const string KalinUnluler = "aıou";
    private const string InceUnluler = "eiöü";
    private const string SertUnsuzler = "fstkçşhp";
    private const string BaslikRengi = "1F374F";
    private const string AcikZeminRengi = "DCE6F0";
    private const string OrtaZeminRengi = "B8CCE4";

    public const string VpNotu = "Sonuçlarda verdiğimiz Vp hız değerleri Vp Derinlik-Hız kesitinden elde edilmiş olup, Elastik Ve Dinamik Parametreler tablosunda kullanılan Vp hız değerleri ise Masw kesitlerinden elde edilen Vs hızlarının tabaka kalınlıklarına karşılık gelen Vp hız değerleridir.";

    public const string OturmaNotu = "Oturma (S) formülündeki h tabaka kalınlığıdır; son (yarı sonsuz) tabakada h, tabaka üst derinliğinden 30 m'ye kadar alınır.";

    /// <summary>
    /// Resolved once, when the type is initialised; Turkish output is formatted, cased and given
    /// suffixes with this culture, while other languages use OrtakDil.Kultur.
    /// </summary>
    private static readonly CultureInfo Tr = CultureInfo.GetCultureInfo(aqa.ath.DC());

    /// <summary>
    /// Sira indexes these ten entries with i - 1, so only 1 to 10 map to an entry; Sira writes any
    /// other number in digits followed by a fixed ending.
    /// </summary>
    private static readonly string[] Birler =
    {
        aqa.ath.Ij(), aqa.ath.IK(), aqa.ath.Ik(), aqa.ath.IL(), aqa.ath.Il(),
        aqa.ath.IM(), aqa.ath.Im(), aqa.ath.IN(), aqa.ath.In(), aqa.ath.IO()
    };

    /// <summary>
    /// Read from OrtakDil on every access rather than cached, so a language switch between calls
    /// changes all later sentences, suffixes and number formats.
    /// </summary>
    private static bool Turkce => OrtakDil.TurkceSeciliMi;

    /// <summary>
    /// Culture for number formatting: Tr for Turkish, otherwise whatever OrtakDil.Kultur reports at
    /// the moment of the call.
    /// </summary>
    private static CultureInfo Kultur => Turkce ? Tr : OrtakDil.Kultur;

    /// <summary>
    /// These formatting helpers differ only in the format string they use; all format with Kultur,
    /// so decimal separators follow the selected language.
    /// </summary>
    private static string Sayi(double s, string bicim) => s.ToString(bicim, Kultur);

    private static string Tam(double s) => s.ToString(aqa.ath.bW(), Kultur);

    private static string Ondalik(double s) => s.ToString(aqa.ath.au(), Kultur);

    private static string Uzunluk(double s) => s.ToString(aqa.ath.eb(), Kultur);

    /// <summary>
    /// Floors before formatting, so 2999.7 prints as 2999 while the class helpers, which get the
    /// unfloored value, still compare 2999.7; negative values floor away from zero, e.g. -0.5
    /// prints as -1.
    /// </summary>
    private static string AsagiTam(double s) => Math.Floor(s).ToString(aqa.ath.bW(), Kultur);

    /// <summary>
    /// In Turkish the sentence is itself the format string and is formatted with Tr; for other
    /// languages the Turkish sentence serves as the lookup key that OrtakDil.K translates and
    /// formats.
    /// </summary>
    private static string K(string cumle, params object[] args)
        => Turkce
            ? string.Format(Tr, cumle, args)
            : OrtakDil.K(cumle, args);

    /// <summary>
    /// Same as K, except that for other languages a fixed suffix is added to the key before the
    /// lookup, which selects a separate translation entry; the Turkish format string is used
    /// unchanged.
    /// </summary>
    private static string KEk(string cumle, params object[] args)
        => Turkce
            ? string.Format(Tr, cumle, args)
            : OrtakDil.K(cumle + aqa.ath.eC(), args);

    /// <summary>
    /// A single leading space is removed before the lookup so the key matches its translation
    /// entry, and a fixed prefix is put back in front of the translated text; empty input goes
    /// straight to OrtakDil.C.
    /// </summary>
    private static string Cevir(string cumle)
    {
        if (cumle.Length > 0 && cumle[0] == ' ')
            return aqa.ath.aM() + OrtakDil.C(cumle[1..]);
        return OrtakDil.C(cumle);
    }

    /// <summary>
    /// Separator between a serim name and its sentence in the per-serim paragraphs; Turkish and the
    /// other languages each have their own.
    /// </summary>
    private static string AdAyraci => Turkce ? aqa.ath.E() : aqa.ath.ec();

    private static string ListeAyraci => Turkce ? aqa.ath.BQ() : aqa.ath.BZ();

    /// <summary>
    /// Speed unit has three forms: one for Turkish, one for the language whose code equals a fixed
    /// value, and a third for every other language.
    /// </summary>
    private static string HizBirimi => Turkce
        ? aqa.ath.eE()
        : (OrtakDil.Kod == aqa.ath.eD() ? aqa.ath.ed() : aqa.ath.@as());

    /// <summary>
    /// Built with the same three-way choice as HizBirimi, for the unit printed after the dominant
    /// period.
    /// </summary>
    private static string SureBirimi => Turkce
        ? aqa.ath.ef()
        : (OrtakDil.Kod == aqa.ath.eD() ? aqa.ath.eF() : aqa.ath.ee());

    /// <summary>Türkçede 1..10 yazıyla, İngilizcede rakamla.</summary>
    public static string Sira(int i)
        => Turkce
            ? (i < 1 || i > Birler.Length ? i.ToString() + aqa.ath.aU() : Birler[i - 1])
            : i.ToString(CultureInfo.InvariantCulture);

    /// <summary>
    /// Upper-cases only the first character, using Tr casing rules; an empty string is returned as
    /// it is, because indexing it would throw.
    /// </summary>
    private static string BuyukHarf(string metin)
        => metin.Length == 0 ? metin : char.ToUpper(metin[0], Tr) + metin[1..];

    /// <summary>
    /// Form for the start of a sentence: in Turkish the first letter of Sira's text is capitalised,
    /// and other languages keep Sira's digits unchanged.
    /// </summary>
    private static string Say(int i)
        => Turkce
            ? BuyukHarf(Sira(i))
            : Sira(i);

    /// <summary>Ünlü uyumuna ve sert ünsüze göre bulunma eki.</summary>
    public static string BulunmaEki(string kelime)
    {
        // The suffix comes from two separate choices: the consonant depends on whether the word
        // ends in a character of the hard set, and the vowel on whether the last vowel found
        // belongs to a fixed character set.
        var (u, sert) = SonUnlu(kelime);
        return (sert ? aqa.ath.f() : aqa.ath.al())
            + (aqa.ath.eG().Contains(u) ? aqa.ath.eH() : aqa.ath.eg());
    }

    /// <summary>Ünlü uyumuna göre yönelme eki; ünlüyle bitenlerde kaynaştırma harfi eklenir.</summary>
    public static string YonelmeEki(string kelime)
    {
        // Trailing periods, spaces and commas are removed first, so a name written as "Ltd." takes
        // its suffix from its last letter.
        var kok = kelime.TrimEnd('.', ' ', ',');
        var (u, _) = SonUnlu(kok);
        // An empty root gets a space as its last character, so the set test below has a value to
        // check.
        char son = kok.Length == 0 ? ' ' : char.ToLower(kok[^1], Tr);
        // A root that ends in a character of the set SonUnlu searches for its vowel gets a buffer
        // prefix before the suffix, and any other root gets the alternative prefix; the suffix
        // vowel is then chosen as in BulunmaEki.
        return (aqa.ath.eh().Contains(son) ? aqa.ath.aC() : aqa.ath.E())
            + (aqa.ath.eG().Contains(u) ? aqa.ath.eH() : aqa.ath.eg());
    }

    /// <summary>
    /// Returns the last character of the word that belongs to a fixed set, plus whether the final
    /// character is in the hard set; BulunmaEki and YonelmeEki both build on this pair.
    /// </summary>
    private static (char unlu, bool sert) SonUnlu(string kelime)
    {
        var s = kelime.Trim().TrimEnd('.', ',', ' ');
        // Empty or punctuation-only input falls back to 'e' with a soft ending, so callers always
        // get a suffix.
        if (s.Length == 0) return ('e', false);
        // A trailing digit means the suffix follows how the number is read aloud, not its
        // characters, so SayidanSon decides.
        if (char.IsDigit(s[^1])) return SayidanSon(s);
        var lower = s.ToLower(Tr);
        // LastOrDefault yields '\0' when no character matches, and '\0' is then replaced by 'e'.
        char u = lower.LastOrDefault(ch => aqa.ath.eh().Contains(ch));
        // The hard-ending test looks at the last character of the lower-cased text, not at the
        // vowel found.
        return (u == 0 ? 'e' : u, aqa.ath.eI().Contains(lower[^1]));
    }

    /// <summary>
    /// Reads only the trailing run of digits, so "Parsel 12.5" is judged by 5; for 2040, 2040 %
    /// 1000 and 2040 % 100 are both 40, 2040 % 10 is 0 and the tens digit is 4, which gives ('ı',
    /// true).
    /// </summary>
    private static (char unlu, bool sert) SayidanSon(string t)
    {
        // Metnin sonundaki rakam grubu okunur.
        if (!long.TryParse(new string(t.Reverse().TakeWhile(char.IsDigit)
                .Reverse().ToArray()), out var s) || s == 0)
            return ('ı', false);
        // From here s is positive; the checks run from the largest round unit down, so 3000 stops
        // at the thousands case and 300 at the hundreds case before the tens switch is reached.
        if (s % 1000 == 0) return ('i', false);        // bin
        if (s % 100 == 0) return ('ü', false);          // yüz
        if (s % 10 == 0)
        {
            // Here s is a multiple of 10 but not of 100, so the tens digit is 1 to 9, and default
            // only ever receives 9.
            switch ((int)(s % 100 / 10))
            {
                case 1: return ('o', false);   // on
                case 2: return ('i', false);   // yirmi
                case 3: return ('u', false);   // otuz
                case 4: return ('ı', true);    // kırk
                case 5: return ('i', false);   // elli
                case 6: return ('ı', true);    // altmış
                case 7: return ('i', true);    // yetmiş
                case 8: return ('e', false);   // seksen
                default: return ('a', false);  // doksan
            }
        }
        // s is not a multiple of 10 here, so the units digit is 1 to 9; 23 and 1003 both resolve
        // through their units digit 3.
        switch ((int)(s % 10))
        {
            case 1: return ('i', false);   // bir
            case 2: return ('i', false);   // iki
            case 3: return ('ü', true);    // üç
            case 4: return ('ö', true);    // dört
            case 5: return ('e', true);    // beş
            case 6: return ('ı', false);   // altı
            case 7: return ('i', false);   // yedi
            case 8: return ('i', false);   // sekiz
            default: return ('u', false);  // dokuz
        }
    }

    /// <summary>
    /// Locative form placed before every serim name in the evaluation; other languages keep the
    /// name unchanged and let the translated sentence carry the meaning.
    /// </summary>
    private static string BulunmaHali(string k)
        => Turkce ? k + aqa.ath.ei() + BulunmaEki(k) : k;

    /// <summary>
    /// AdliIfade and AdliListe differ only in the joiner after the Turkish locative name; in other
    /// languages both put the same separator between name and text.
    /// </summary>
    private static string AdliIfade(string ad, string metin)
        => Turkce
            ? BulunmaHali(ad) + aqa.ath.aM() + metin
            : ad + aqa.ath.Br() + metin;

    private static string AdliListe(string ad, string metin)
        => Turkce
            ? BulunmaHali(ad) + aqa.ath.BQ() + metin
            : ad + aqa.ath.Br() + metin;

    /// <summary>İl, ilçe, mahalle, pafta, ada ve parsel bilgilerini birleştirir.</summary>
    public static string ParselMetni(ProjeKunyesi k)
    {
        // Fields are added in a fixed order and skipped when blank after trimming; each one must
        // be non-null, because Trim is called on it directly.
        List<string> parca = [];
        if (k.Il.Trim().Length > 0) parca.Add(KEk(aqa.ath.eJ(), k.Il.Trim()));
        if (k.Ilce.Trim().Length > 0) parca.Add(KEk(aqa.ath.ej(), k.Ilce.Trim()));
        // The neighbourhood goes through MahalleMetni, so an ending the user already typed is not
        // repeated.
        if (k.Mahalle.Trim().Length > 0) parca.Add(MahalleMetni(k.Mahalle.Trim()));
        if (k.Pafta.Trim().Length > 0) parca.Add(KEk(aqa.ath.eK(), k.Pafta.Trim()));
        if (k.Ada.Trim().Length > 0) parca.Add(KEk(aqa.ath.ek(), k.Ada.Trim()));
        if (k.Parsel.Trim().Length > 0) parca.Add(KEk(aqa.ath.eL(), k.Parsel.Trim()));
        // When every field is blank, one translated default sentence replaces the list.
        return parca.Count == 0 ? Cevir(aqa.ath.el()) : string.Join(aqa.ath.BQ(), parca);
    }

    internal static string MahalleMetni(string mahalle)
    {
        // True when the name already ends in one of two fixed endings, compared case-insensitively
        // with ordinal rules.
        bool ekli = mahalle.EndsWith(aqa.ath.Io(), StringComparison.OrdinalIgnoreCase)
            || mahalle.EndsWith(aqa.ath.IP(), StringComparison.OrdinalIgnoreCase);
        // Turkish appends its ending only when neither ending is present, and otherwise returns
        // the name as typed.
        if (Turkce)
            return ekli ? mahalle : mahalle + aqa.ath.Ip();
        // Other languages strip whichever ending is present, checking the first ending before the
        // second, and trim the rest to get the root for the translated phrase.
        string kok = mahalle.EndsWith(aqa.ath.Io(), StringComparison.OrdinalIgnoreCase)
            ? mahalle[..^aqa.ath.Io().Length].TrimEnd()
            : mahalle.EndsWith(aqa.ath.IP(), StringComparison.OrdinalIgnoreCase)
                ? mahalle[..^aqa.ath.IP().Length].TrimEnd()
                : mahalle;
        // When stripping leaves nothing, as with a name that is only the ending, the full name is
        // passed instead, so the phrase never gets an empty root.
        return KEk(aqa.ath.IQ(), kok.Length > 0 ? kok : mahalle);
    }

    private static string DilMahalle(ProjeKunyesi k)
    {
        // The locative suffix is judged by the last space-separated word of the parcel text; when
        // that word ends in a number, the suffix follows the number as read aloud.
        var m = ParselMetni(k);
        // Non-Turkish text, and text that starts with a fixed prefix, is returned without a
        // suffix.
        if (!Turkce || m.StartsWith(aqa.ath.eM(), StringComparison.Ordinal))
            return m;
        var son = m.Split(' ').Last();
        return m + BulunmaEki(son);
    }

    /// <summary>İşveren alanı boşsa varsayılan metin kullanılır.</summary>
    private static string IsverenAdi(ProjeKunyesi k)
        => k.Isveren.Trim().Length > 0 ? k.Isveren.Trim() : Cevir(aqa.ath.em());

    /// <summary>
    /// Turkish gets a dative form: the employer name, a joiner, the suffix from YonelmeEki and a
    /// closing text; names that start with a fixed prefix get a single fixed ending instead, and
    /// other languages return the name unchanged.
    /// </summary>
    private static string IsverenYonelme(ProjeKunyesi k)
    {
        var x = IsverenAdi(k);
        if (!Turkce) return x;
        return !x.StartsWith(aqa.ath.eM(), StringComparison.Ordinal)
            ? x + aqa.ath.ei() + YonelmeEki(x) + aqa.ath.eN()
            : x + aqa.ath.en();
    }

    /// <summary>
    /// Keeps a serim when any of its layers has a positive Vs or Vp, or when MASW or refraction
    /// levels were entered at all, even with zero speeds; order is kept, and every count, paragraph
    /// and table in this file starts from this list.
    /// </summary>
    public static IReadOnlyList<JeofizikSerimi> Serimler(VeriRaporuProjesi p)
        => p.Jeofizik.Where(j => j.Tabakalar.Any(t => t.VsMs > 0 || t.VpMs > 0)
            || j.MaswSeviyeleri.Count > 0 || j.KirilmaSeviyeleri.Count > 0).ToList();

    /// <summary>
    /// MASW seviyeleri: girilmemişse tabakaların Vs değerlerinden türetilir;
    /// hızı olmayan seviyeler ayıklanır.
    /// </summary>
    public static IReadOnlyList<JeofizikSeviye> MaswSeviyeleri(JeofizikSerimi j)
        => j.MaswSeviyeleri.Count <= 0
            ? j.Tabakalar.Where(t => t.VsMs > 0)
                .Select(t => new JeofizikSeviye { KalinlikM = t.KalinlikM, HizMs = t.VsMs }).ToList()
            : j.MaswSeviyeleri.Where(s => s.HizMs > 0).ToList();

    /// <summary>Kırılma seviyeleri: hızı olmayanlar ayıklanır.</summary>
    public static IReadOnlyList<JeofizikSeviye> KirilmaSeviyeleri(JeofizikSerimi j)
        => j.KirilmaSeviyeleri.Where(s => s.HizMs > 0).ToList();

    /// <summary>
    /// Uses the filtered list, so a serim whose entered MASW levels all lack a speed counts as
    /// having no MASW, even if its layers carry Vs, because entered levels suppress the fallback to
    /// layers.
    /// </summary>
    private static bool MaswVar(JeofizikSerimi j) => MaswSeviyeleri(j).Count > 0;

    /// <summary>
    /// True for refraction levels with a positive speed, or, when no refraction levels were entered
    /// at all, for any layer with Vp; Degerlendirmeler lists refraction levels through
    /// KirilmaSeviyeleri only, so a serim counted here through layer Vp gets no level paragraph.
    /// </summary>
    private static bool KirilmaVar(JeofizikSerimi j) => KirilmaSeviyeleri(j).Count > 0
        || (j.KirilmaSeviyeleri.Count == 0 && j.Tabakalar.Any(t => t.VpMs > 0));

    // ------------------------------------------------------------ metin fabrikaları

    private static JeoParagraf Maddeli(params JeoParca[] p) => new(true, p);
    /// <summary>
    /// Differs from Maddeli only in the leading flag, which Yaz and DegerlendirmeMetni read as
    /// Madde to add the bullet and indent.
    /// </summary>
    private static JeoParagraf Duz(params JeoParca[] p) => new(false, p);
    /// <summary>
    /// Metin passes false for all three formatting flags, Vurgu sets only the middle flag and
    /// Baslik sets all three; Yaz turns these flags into bold, italic and underline on the run.
    /// </summary>
    private static JeoParca Metin(string m) => new(m, false, false, false);
    private static JeoParca Vurgu(string m) => new(m, false, true, false);
    private static JeoParca Baslik(string m) => new(m, true, true, true);

    /// <summary>
    /// Joins items as a spoken list: with ["a", "b", "c"], the first two are joined by the plain
    /// separator and "c" goes into the last slot of the connecting sentence; one item is returned
    /// as it is.
    /// </summary>
    private static string Birlestir(IReadOnlyList<string> l) =>
        l.Count switch
        {
            0 => aqa.ath.E(),
            1 => l[0],
            _ => KEk(aqa.ath.eO(), string.Join(aqa.ath.BQ(), l.Take(l.Count - 1)), l[^1])
        };

    /// <summary>
    /// Turkish appends a fixed ending to the class text; other languages translate the class plus
    /// that ending as one key, so the ending is part of the lookup.
    /// </summary>
    private static string SinifMetni(string k)
        => Turkce ? k + aqa.ath.eo() : OrtakDil.C(k + aqa.ath.eo());

    /// <summary>
    /// Art arda aynı sınıfa düşen katmanlar tek ifadede toplanır.
    /// </summary>
    private static string Gruplu(
        IReadOnlyList<(int no, string deger, string sinif)> l)
    {
        // Walks runs of equal class: j advances while the next entry has the class of entry i,
        // entries i to j form one group, and i then jumps past the group.
        var parca = new List<string>();
        int i = 0;
        while (i < l.Count)
        {
            // Classes A, A, B, A give three groups: layers 1 and 2, then 3, then 4; equal classes
            // separated by another class are not merged.
            int j = i;
            while (j + 1 < l.Count && l[j + 1].sinif == l[i].sinif) j++;
            // Each layer reads as its ordinal from Sira plus its formatted value, and Birlestir
            // joins the group into one phrase.
            List<string> g = l.Skip(i).Take(j - i + 1)
                .Select(x => K(aqa.ath.aoD(), Sira(x.no), x.deger)).ToList();
            // A group of several layers uses the plural sentence and a single layer the singular
            // one, both ending with the class text.
            parca.Add(g.Count > 1
                ? K(aqa.ath.ep(), Birlestir(g), SinifMetni(l[i].sinif))
                : K(aqa.ath.eP(), Birlestir(g), SinifMetni(l[i].sinif)));
            i = j + 1;
        }
        // Groups are joined with the language's list separator; empty input gives an empty string,
        // because there are no groups.
        return string.Join(ListeAyraci, parca);
    }

    /// <summary>Poisson oranı sınıfı (sınırlar: 0,25/0,35).</summary>
    public static string PoissonSinifi(double v)
        => v < 0.25 ? aqa.ath.eR() : v < 0.35 ? aqa.ath.eq() : aqa.ath.eQ();

    /// <summary>Kayma modülü sınıfı (sınırlar: 600/3000).</summary>
    public static string KaymaSinifi(double g)
        => g < 600 ? aqa.ath.es() : g < 3000 ? aqa.ath.eS() : aqa.ath.er();

    /// <summary>Elastisite modülü sınıfı (sınırlar: 2000/10000/30000).</summary>
    public static string ElastisiteSinifi(double e)
        => e < 2000 ? aqa.ath.es() : e < 10000 ? aqa.ath.et() : e < 30000 ? aqa.ath.eT() : aqa.ath.er();

    /// <summary>
    /// Değerlendirme ve sonuç paragrafları.
    /// </summary>
    public static List<JeoParagraf> Degerlendirmeler(VeriRaporuProjesi p,
        bool tamami, string tabloAtfi)
    {
        var k = p.Kunye;
        // The equipment record may be null, so its settings are read with ?. and given defaults
        // wherever they are used.
        var cihaz = p.JeofizikEkipmani;
        IReadOnlyList<JeofizikSerimi> serimler = Serimler(p);
        var list = new List<JeoParagraf>();
        // With no qualifying serims the method returns an empty list, so callers get no headings
        // without values.
        if (serimler.Count == 0) return list;

        // Results are computed once per serim, in the same order as serimler; the Zip further down
        // relies on that alignment.
        var sonuc = serimler.Select(j => JeofizikParametreleri.Hesapla(j)).ToList();
        // nMasw and nKir count serims, not levels, and feed the measurement summary sentence.
        int nMasw = serimler.Count(MaswVar);
        int nKir = serimler.Count(KirilmaVar);

        // Only the full report adds the site and employer lines; the plain-text variant from
        // DegerlendirmeMetni starts with the measurement summary.
        if (tamami)
        {
            string parsel = ParselMetni(k);
            // In Turkish the dative suffix of the parcel text's last word is appended, unless the
            // text begins with a fixed prefix.
            string yer = parsel + (!Turkce || parsel.StartsWith(aqa.ath.eM(), StringComparison.Ordinal)
                ? aqa.ath.E()
                : YonelmeEki(parsel.Split(' ').Last()));
            list.Add(Maddeli(Metin(K(aqa.ath.eU(), yer, IsverenAdi(k)))));
            list.Add(Maddeli(Metin(Cevir(aqa.ath.eu()))));
        }

        // Giriş: yapılan ölçümler ve serim bilgisi
        var yapilanlar = new List<string>();
        if (nMasw > 0) yapilanlar.Add(K(aqa.ath.eV(), nMasw));
        if (nKir > 0) yapilanlar.Add(K(aqa.ath.ev(), nKir));
        // Serim length comes from the MASW equipment text when that text has content, otherwise
        // from the first serim with a positive length plus a unit, otherwise from a fixed
        // fallback.
        string? maswSerimBoyu = cihaz?.Masw.SerimBoyu;
        string olcumler = maswSerimBoyu is { Length: > 0 } sb0 ? sb0
            : (serimler.Where(j => j.SerimBoyuM > 0)
                .Select(j => Uzunluk(j.SerimBoyuM) + aqa.ath.fB()).FirstOrDefault() ?? aqa.ath.E());
        string jeofonAraligi = cihaz?.Masw.JeofonArasi ?? aqa.ath.E();
        string aciklama = K(aqa.ath.eW(), string.Join(aqa.ath.BQ(), yapilanlar));
        // One of three sentence forms is appended, depending on which of serim length and geophone
        // spacing has content; when neither has content, the summary ends after the list of
        // measurements.
        if (olcumler.Length > 0 && jeofonAraligi.Length > 0)
            aciklama += K(aqa.ath.ew(), olcumler, jeofonAraligi);
        else if (olcumler.Length > 0)
            aciklama += K(aqa.ath.eX(), olcumler);
        else if (jeofonAraligi.Length > 0)
            aciklama += K(aqa.ath.ex(), jeofonAraligi);
        list.Add(Maddeli(Metin(aciklama)));

        // MASW seviyeleri
        if (nMasw > 0)
        {
            // Largest level count over all serims; serims without MASW contribute 0, and nMasw > 0
            // guarantees at least one level.
            int enCok = serimler.Max(j => MaswSeviyeleri(j).Count);
            string arastirmaDerinligi = cihaz?.Masw.ArastirmaDerinligi ?? aqa.ath.E();
            // The sentence naming the research depth is used only when the equipment gives one;
            // otherwise only the level count is stated.
            list.Add(Maddeli(Metin(arastirmaDerinligi.Length > 0
                ? K(aqa.ath.ey(), arastirmaDerinligi, enCok)
                : K(aqa.ath.eY(), enCok))));
            // Only serims with MASW levels get a paragraph, in Serimler order.
            foreach (var serim in serimler.Where(MaswVar))
            {
                var seviyeler = MaswSeviyeleri(serim);
                var sb = new StringBuilder();
                // Levels (3 m, 200), (0 m, 350), (10 m, 500) print the first level with thickness
                // and speed, then the second as the final level, and stop; the third is never
                // written.
                for (int i = 0; i < seviyeler.Count; i++)
                {
                    // The last level, or the first level without a positive thickness, is written
                    // as the bottom level with only its speed, and the loop ends there.
                    if (i == seviyeler.Count - 1 || seviyeler[i].KalinlikM <= 0)
                    { sb.Append(K(aqa.ath.eZ(), Say(i + 1), Tam(seviyeler[i].HizMs))); break; }
                    // Thickness is stated first; the speed follows in a sentence that differs for
                    // the first level and the later ones.
                    sb.Append(K(aqa.ath.ez(), Say(i + 1), Uzunluk(seviyeler[i].KalinlikM)));
                    sb.Append(i == 0
                        ? K(aqa.ath.Fa(), Tam(seviyeler[i].HizMs))
                        : K(aqa.ath.FA(), Tam(seviyeler[i].HizMs)));
                }
                // Each serim paragraph starts with its name in the emphasised locative form,
                // followed by the separator and the built text.
                list.Add(Duz(Vurgu(BulunmaHali(serim.Ad)),
                    Metin(AdAyraci + sb)));
            }
        }

        // Kırılma seviyeleri
        var kirilanlar = serimler.Where(j => KirilmaSeviyeleri(j).Count > 0).ToList();
        // Only serims with entered refraction levels of positive speed appear here, which can be
        // fewer than nKir.
        if (kirilanlar.Count > 0)
        {
            // Maximum level count among the listed serims; at least one level is guaranteed,
            // because every listed serim has one.
            int enCok = kirilanlar.Max(j => KirilmaSeviyeleri(j).Count);
            list.Add(Maddeli(Metin(K(aqa.ath.FB(), enCok))));
            foreach (var serim in kirilanlar)
            {
                var seviyeler = KirilmaSeviyeleri(serim);
                var sb = new StringBuilder();
                // Same stop rule as MASW: the last level, or the first level without a positive
                // thickness, ends the text with its speed alone.
                for (int i = 0; i < seviyeler.Count; i++)
                {
                    if (i == seviyeler.Count - 1 || seviyeler[i].KalinlikM <= 0)
                    { sb.Append(K(aqa.ath.Fb(), Say(i + 1), Tam(seviyeler[i].HizMs))); break; }
                    // Earlier levels give thickness and speed in one sentence, and the first level
                    // has its own wording.
                    if (i == 0)
                        sb.Append(K(aqa.ath.FC(), Say(i + 1), Uzunluk(seviyeler[i].KalinlikM),
                            Tam(seviyeler[i].HizMs)));
                    else
                        sb.Append(K(aqa.ath.Fc(), Say(i + 1), Uzunluk(seviyeler[i].KalinlikM),
                            Tam(seviyeler[i].HizMs)));
                }
                list.Add(Duz(Vurgu(BulunmaHali(serim.Ad)),
                    Metin(AdAyraci + sb)));
            }
        }

        // Elastik-dinamik parametreler
        list.Add(Maddeli(Metin(Cevir(aqa.ath.FD()))));

        // Pairs each serim with its result and drops those with no computed layers; every
        // parameter section below draws from this list.
        var katmanli = serimler.Zip(sonuc, (j, s) => (Serim: j, Sonuc: s))
            .Where(x => x.Sonuc.Katmanlar.Count > 0).ToList();

        // Poisson oranı
        var poisson = katmanli
            .Select(x => (x.Serim, Liste: x.Sonuc.Katmanlar.Where(kk => kk.Poisson.HasValue)
                .Select(kk => (kk.No, Ondalik(kk.Poisson.Value), PoissonSinifi(kk.Poisson.Value))).ToList()))
            .Where(x => x.Liste.Count > 0).ToList();
        // Poisson classes: below 0.25 the first, from 0.25 to below 0.35 the second, from 0.35 up
        // the third, so 0.30 is second; only the last serim's paragraph cites table 6, the others
        // pass 0 so Atifli adds no reference.
        if (poisson.Count > 0)
        {
            list.Add(Maddeli(Baslik(Cevir(aqa.ath.Fd())), Metin(Cevir(aqa.ath.FE()))));
            // Serims keep their order; layers with equal adjacent classes are merged by Gruplu.
            for (int i = 0; i < poisson.Count; i++)
                list.Add(Duz(Vurgu(BulunmaHali(poisson[i].Serim.Ad)),
                    Metin(AdAyraci + Atifli(Gruplu(poisson[i].Liste), i == poisson.Count - 1 ? 6 : 0))));
        }

        // Yoğunluk
        var yogunluk = new StringBuilder();
        // Builds one running text over all serims; each serim part starts with a space and its
        // locative name, so the parts read as a single paragraph.
        foreach (var (serim, s) in katmanli)
        {
            // Vp-based densities are joined through Birlestir as a spoken list, while Vs-based
            // densities use the plain separator.
            List<string> vp = s.Katmanlar.Where(kk => kk.YogunlukVp.HasValue)
                .Select(kk => K(aqa.ath.aod(), Sira(kk.No), Ondalik(kk.YogunlukVp.Value))).ToList();
            List<string> vs = s.Katmanlar.Where(kk => kk.YogunlukVs.HasValue)
                .Select(kk => K(aqa.ath.aod(), Sira(kk.No), Ondalik(kk.YogunlukVs.Value))).ToList();
            // A serim without any density value adds nothing, not even its name.
            if (vp.Count != 0 || vs.Count != 0)
            {
                // Each contribution starts with a space so it can follow the fixed intro sentence
                // directly.
                yogunluk.Append(' ').Append(BulunmaHali(serim.Ad)).Append(AdAyraci);
                if (vp.Count > 0)
                    yogunluk.Append(K(aqa.ath.Fe(), Birlestir(vp)));
                if (vs.Count > 0)
                    yogunluk.Append(K(aqa.ath.FF(), string.Join(aqa.ath.BQ(), vs)));
            }
        }
        // The density heading appears only when at least one serim contributed.
        if (yogunluk.Length > 0)
            list.Add(Maddeli(Baslik(Cevir(aqa.ath.Ff())), Metin(Cevir(aqa.ath.FG()) + yogunluk)));

        // Kayma modülü
        var kayma = katmanli
            .Select(x => (x.Serim, Liste: x.Sonuc.Katmanlar.Where(kk => kk.GdKgCm2.HasValue)
                .Select(kk => (kk.No, AsagiTam(kk.GdKgCm2.Value) + aqa.ath.aoE(), KaymaSinifi(kk.GdKgCm2.Value))).ToList()))
            .Where(x => x.Liste.Count > 0).ToList();
        // Shear modulus is floored for display but classed unfloored: below 600 lowest, below 3000
        // middle, otherwise top, so 2999.7 prints as 2999 and is middle; the last serim cites
        // table 7.
        if (kayma.Count > 0)
        {
            list.Add(Maddeli(Baslik(Cevir(aqa.ath.Fg())), Metin(Cevir(aqa.ath.FH()))));
            for (int i = 0; i < kayma.Count; i++)
                list.Add(Duz(Vurgu(BulunmaHali(kayma[i].Serim.Ad)),
                    Metin(AdAyraci + Atifli(Gruplu(kayma[i].Liste), i == kayma.Count - 1 ? 7 : 0))));
        }

        // Elastisite modülü
        var elastisite = katmanli
            .Select(x => (x.Serim, Liste: x.Sonuc.Katmanlar.Where(kk => kk.EdKgCm2.HasValue)
                .Select(kk => (kk.No, AsagiTam(kk.EdKgCm2.Value) + aqa.ath.aoE(), ElastisiteSinifi(kk.EdKgCm2.Value))).ToList()))
            .Where(x => x.Liste.Count > 0).ToList();
        // Four classes with limits 2000, 10000 and 30000, so 15000 falls in the third; the lowest
        // and highest texts match the shear-modulus ones, and the last serim cites table 8.
        if (elastisite.Count > 0)
        {
            list.Add(Maddeli(Baslik(Cevir(aqa.ath.Fh())), Metin(Cevir(aqa.ath.FI()))));
            for (int i = 0; i < elastisite.Count; i++)
                list.Add(Duz(Vurgu(BulunmaHali(elastisite[i].Serim.Ad)),
                    Metin(AdAyraci + Atifli(Gruplu(elastisite[i].Liste), i == elastisite.Count - 1 ? 8 : 0))));
        }

        // Vp/Vs
        var vpVs = katmanli
            .Select(x => (x.Serim, Liste: x.Sonuc.Katmanlar.Where(kk => kk.VpVs.HasValue)
                .Select(kk => K(aqa.ath.aoe(), Sira(kk.No), Ondalik(kk.VpVs.Value))).ToList()))
            .Where(x => x.Liste.Count > 0).ToList();
        // Vp/Vs ratios are listed per serim without classes or a table reference.
        if (vpVs.Count > 0)
        {
            list.Add(Maddeli(Baslik(Cevir(aqa.ath.Fi())), Metin(Cevir(aqa.ath.FJ()))));
            foreach (var (serim, liste) in vpVs)
                list.Add(Duz(Vurgu(BulunmaHali(serim.Ad)),
                    Metin(AdAyraci + K(aqa.ath.Fj(), Birlestir(liste)))));
        }

        // Zemin hakim titreşim periyodu
        List<string> periyot = katmanli.Where(x => x.Sonuc.T0.HasValue)
            .Select(x => AdliIfade(x.Serim.Ad,
                aqa.ath.aoF() + Ondalik(x.Sonuc.T0.Value) + aqa.ath.aM() + SureBirimi))
            .ToList();
        // All serims share one paragraph, each given as its locative name, the period value and
        // the time unit.
        if (periyot.Count > 0)
            list.Add(Maddeli(Baslik(Cevir(aqa.ath.FK())), Metin(K(aqa.ath.Fk(), Birlestir(periyot)))));

        // Zemin büyütmesi
        List<string> buyutme = katmanli.Where(x => x.Sonuc.Buyutme.HasValue)
            .Select(x => AdliIfade(x.Serim.Ad, aqa.ath.aof() + Ondalik(x.Sonuc.Buyutme.Value)))
            .ToList();
        // Amplification values are collected into one paragraph in the same way as the period.
        if (buyutme.Count > 0)
            list.Add(Maddeli(Baslik(Cevir(aqa.ath.FL())), Metin(K(aqa.ath.Fl(), Birlestir(buyutme)))));

        // Taşıma gücü
        var tasima = katmanli
            .Select(x => (x.Serim, Liste: x.Sonuc.Katmanlar.Where(kk => kk.QuKgCm2.HasValue)
                .Select(kk => K(aqa.ath.aoG(), Sira(kk.No), Ondalik(kk.QuKgCm2.Value))).ToList()))
            .Where(x => x.Liste.Count > 0).ToList();
        // Bearing capacity lists use the plain separator rather than Birlestir, and carry no
        // classes.
        if (tasima.Count > 0)
        {
            list.Add(Maddeli(Baslik(Cevir(aqa.ath.FM())), Metin(Cevir(aqa.ath.Fm()))));
            foreach (var (serim, liste) in tasima)
                list.Add(Duz(Vurgu(BulunmaHali(serim.Ad)),
                    Metin(AdAyraci + K(aqa.ath.FN(), string.Join(aqa.ath.BQ(), liste)))));
        }

        // Emniyetli taşıma gücü
        var emniyetli = katmanli
            .Select(x => (x.Serim, Liste: x.Sonuc.Katmanlar.Where(kk => kk.QeKgCm2.HasValue)
                .Select(kk => K(aqa.ath.aoG(), Sira(kk.No), Ondalik(kk.QeKgCm2.Value))).ToList()))
            .Where(x => x.Liste.Count > 0).ToList();
        // Only the last serim's paragraph gets the closing sentence appended.
        if (emniyetli.Count > 0)
        {
            list.Add(Maddeli(Baslik(Cevir(aqa.ath.Fn())), Metin(Cevir(aqa.ath.FO()))));
            for (int i = 0; i < emniyetli.Count; i++)
                list.Add(Duz(Vurgu(BulunmaHali(emniyetli[i].Serim.Ad)),
                    Metin(AdAyraci + K(aqa.ath.FN(), string.Join(aqa.ath.BQ(), emniyetli[i].Liste))
                        + (i == emniyetli.Count - 1 ? Cevir(aqa.ath.Fo()) : aqa.ath.E()))));
        }

        // Vs30
        List<string> vs30 = katmanli.Where(x => x.Sonuc.Vs30.HasValue)
            .Select(x => AdliIfade(x.Serim.Ad,
                Tam(x.Sonuc.Vs30.Value) + aqa.ath.aM() + HizBirimi))
            .ToList();
        // Vs30 is printed as an integer with the language's speed unit, one entry per serim in a
        // single paragraph.
        if (vs30.Count > 0)
            list.Add(Maddeli(Baslik(Cevir(aqa.ath.FP())), Metin(K(aqa.ath.Fp(), Birlestir(vs30)))));

        // Zemin sınıfı
        List<string> zemin = katmanli.Where(x => x.Sonuc.ZeminSinifi.Length > 0)
            .Select(x => AdliIfade(x.Serim.Ad, x.Sonuc.ZeminSinifi))
            .ToList();
        // Only serims with a non-empty site class text are listed.
        if (zemin.Count > 0)
            list.Add(Maddeli(Baslik(Cevir(aqa.ath.FQ())), Metin(K(aqa.ath.Fq(), Birlestir(zemin)))));

        // Yatak katsayısı
        var yatak = katmanli
            .Select(x => (x.Serim, Liste: x.Sonuc.Katmanlar.Where(kk => kk.YatakKatsayisiTm3.HasValue)
                .Select(kk => K(aqa.ath.aog(), Sira(kk.No), Ondalik(kk.YatakKatsayisiTm3.Value))).ToList()))
            .Where(x => x.Liste.Count > 0).ToList();
        // Subgrade modulus values go into one paragraph, with the serims separated by the
        // language's list separator.
        if (yatak.Count > 0)
            list.Add(Maddeli(Baslik(Cevir(aqa.ath.FR())), Metin(K(aqa.ath.Fr(),
                string.Join(ListeAyraci, yatak.Select(x => AdliListe(x.Serim.Ad, string.Join(aqa.ath.BQ(), x.Liste))))))));

        // In Turkish the table reference gets its locative suffix, worked out from the text with
        // trailing 'b' characters removed; other languages translate it through TabloAtfiCevir.
        list.Add(Maddeli(Metin(K(aqa.ath.FS(), Turkce
            ? tabloAtfi + aqa.ath.ei() + BulunmaEki(tabloAtfi.TrimEnd('b'))
            : TabloAtfiCevir(tabloAtfi)))));
        return list;
    }

    /// <summary>Metnin sonuna isteğe bağlı tablo atfı ekler.</summary>
    private static string Atifli(string metin, int tabloNo)
        => tabloNo <= 0 ? K(aqa.ath.Fs(), metin)
            : K(aqa.ath.FT(), metin, KEk(aqa.ath.Ft(), tabloNo));

    /// <summary>
    /// Maps the Turkish table reference for other languages: the no-table text is translated whole,
    /// text without the numbered prefix is returned as is, and otherwise the prefix is replaced by
    /// the translated prefix and the number part is kept.
    /// </summary>
    private static string TabloAtfiCevir(string a)
    {
        // Exact match with the no-table text, so this text is translated as one key.
        if (a == aqa.ath.FU()) return OrtakDil.C(a);
        // Text that does not start with the numbered prefix passes through unchanged.
        if (!a.StartsWith(aqa.ath.Fu(), StringComparison.Ordinal)) return a;
        // The translated prefix comes from KEk with an empty argument, trimmed, so only the prefix
        // wording is kept.
        return KEk(aqa.ath.Ft(), aqa.ath.E()).Trim() + a[aqa.ath.Fu().Length..];
    }

    /// <summary>
    /// Değerlendirme metni (düz metin).
    /// </summary>
    public static string DegerlendirmeMetni(VeriRaporuProjesi p,
        string tabloAtfi)
        => string.Join(aqa.ath.FV(), Degerlendirmeler(p, false, tabloAtfi)
            .Select(jp => (jp.Madde ? aqa.ath.aoH() : aqa.ath.E()) + jp.DuzMetin.Trim()));

    // ------------------------------------------------------------ parametre tablosu

    /// <summary>
    /// Bir serimin elastik ve dinamik parametre tablosu; her katman bir sütundur.
    /// </summary>
    public static DogalTablo ParametreTablosu(JeofizikSerimi j, string baslik)
    {
        // Parameters are computed afresh here, independently of Degerlendirmeler; each layer
        // becomes one column.
        var s = JeofizikParametreleri.Hesapla(j);
        // At least one value column, so a serim without computed layers still gets a table whose
        // value cells are empty.
        int m = Math.Max(1, s.Katmanlar.Count);
        // Three label columns plus value columns sharing 53: with 4 layers each gets 13.25, and
        // the widths total 100.
        var genislik = new List<double> { 26, 11, 10 };
        for (int i = 0; i < m; i++) genislik.Add(53d / m);

        var satirlar = new List<IReadOnlyList<DogalHucre>>();

        // The first cell spans one column and the second spans 2 + m, so the row covers all 3 + m
        // columns of the width list.
        void BolumSatiri(string bolum)
            => satirlar.Add(new List<DogalHucre>
            {
                new(aqa.ath.E(), aqa.ath.Iq(), false, null, 1, false),
                new(bolum, aqa.ath.Iq(), true, null, 2 + m, true)
            });

        // Header cells use the header formatting argument; each layer column is numbered from 1
        // through the translated format.
        void BaslikSatiri(string ilk)
        {
            var l = new List<DogalHucre>
            {
                new(ilk, aqa.ath.fu(), true, null, 1, false),
                new(aqa.ath.IR(), aqa.ath.fu(), true, null, 1, true),
                new(aqa.ath.Ir(), aqa.ath.fu(), true, null, 1, true)
            };
            // Header numbers start at 1, matching the layer numbers used in the evaluation
            // sentences.
            for (int i = 0; i < m; i++)
                l.Add(new DogalHucre(KEk(aqa.ath.IS(), i + 1), aqa.ath.fu(), true, null, 1, true));
            satirlar.Add(l);
        }

        // One value per layer; when there are no layers, the single padding column gets an empty
        // cell, keeping the row width at 3 + m.
        void KatmanSatiri(string ad, string sembol, string birim, Func<JeofizikKatman, string> deger)
        {
            var l = new List<DogalHucre>
            {
                new(ad, null, true, null, 1, false),
                new(sembol, null, true, null, 1, true),
                new(birim, null, false, null, 1, true)
            };
            // Layers map to columns by list position, not by their No field.
            for (int i = 0; i < m; i++)
                l.Add(new DogalHucre(i < s.Katmanlar.Count ? deger(s.Katmanlar[i]) : aqa.ath.E(),
                    null, false, null, 1, true));
            satirlar.Add(l);
        }

        // Serim-wide values take a single cell spanning all m layer columns.
        void TekSatir(string ad, string sembol, string birim, string deger)
            => satirlar.Add(new List<DogalHucre>
            {
                new(ad, null, true, null, 1, false),
                new(sembol, null, true, null, 1, true),
                new(birim, null, false, null, 1, true),
                new(deger, null, false, null, m, true)
            });

        // Sections and rows appear in this fixed order; every row has to follow the column layout
        // set by the header rows.
        BolumSatiri(aqa.ath.Fv());
        BaslikSatiri(aqa.ath.FW());
        KatmanSatiri(aqa.ath.Fw(), aqa.ath.FX(), aqa.ath.eE(), kk => Bicimle(kk.VpMs, Tam));
        KatmanSatiri(aqa.ath.Fx(), aqa.ath.FY(), aqa.ath.eE(), kk => Bicimle(kk.VsMs, Tam));
        TekSatir(aqa.ath.Fy(), aqa.ath.FZ(), aqa.ath.eE(), Bicimle(s.Vs30, Tam));
        BolumSatiri(aqa.ath.Fz());
        BaslikSatiri(aqa.ath.E());
        // The final layer and layers without a thickness show the same filler text that is used
        // where a symbol or unit is missing.
        KatmanSatiri(aqa.ath.fA(), aqa.ath.fa(), aqa.ath.fB(),
            kk => !kk.SonTabaka && kk.KalinlikM.HasValue ? Uzunluk(kk.KalinlikM.Value) : aqa.ath.BO());
        BolumSatiri(aqa.ath.fb());
        BaslikSatiri(aqa.ath.E());
        KatmanSatiri(aqa.ath.fC(), aqa.ath.fc(), aqa.ath.BO(), kk => Bicimle(kk.VpVs, Ondalik));
        KatmanSatiri(aqa.ath.fD(), aqa.ath.al(), aqa.ath.fd(), kk => Bicimle(kk.YogunlukVp, Ondalik));
        KatmanSatiri(aqa.ath.fE(), aqa.ath.al(), aqa.ath.fd(), kk => Bicimle(kk.YogunlukVs, Ondalik));
        KatmanSatiri(aqa.ath.fe(), aqa.ath.fF(), aqa.ath.BO(), kk => Bicimle(kk.Poisson, Ondalik));
        KatmanSatiri(aqa.ath.ff(), aqa.ath.fG(), aqa.ath.aT(), kk => Bicimle(kk.GdKgCm2, Ondalik));
        KatmanSatiri(aqa.ath.fg(), aqa.ath.fH(), aqa.ath.aT(), kk => Bicimle(kk.EdKgCm2, Ondalik));
        KatmanSatiri(aqa.ath.fh(), aqa.ath.fI(), aqa.ath.aT(), kk => Bicimle(kk.KKgCm2, Ondalik));
        // An empty excavatability text shows the missing-value marker that Bicimle also uses for
        // absent numbers.
        KatmanSatiri(aqa.ath.fi(), aqa.ath.BO(), aqa.ath.BO(),
            kk => kk.Sokulebilirlik.Length > 0 ? kk.Sokulebilirlik : aqa.ath.Be());
        KatmanSatiri(aqa.ath.fJ(), aqa.ath.fj(), aqa.ath.aT(), kk => Bicimle(kk.QuKgCm2, Ondalik));
        KatmanSatiri(aqa.ath.fK(), aqa.ath.fk(), aqa.ath.fB(), kk => Bicimle(kk.OturmaM, Ondalik));
        KatmanSatiri(aqa.ath.fL(), aqa.ath.fl(), aqa.ath.aT(), kk => Bicimle(kk.QeKgCm2, Ondalik));
        KatmanSatiri(aqa.ath.fM(), aqa.ath.fm(), aqa.ath.fN(), kk => Bicimle(kk.YatakKatsayisiTm3, Ondalik));
        TekSatir(aqa.ath.fn(), aqa.ath.fO(), aqa.ath.ef(), Bicimle(s.T0, Ondalik));
        TekSatir(aqa.ath.fo(), aqa.ath.fP(), aqa.ath.BO(), Bicimle(s.Buyutme, Ondalik));
        BolumSatiri(aqa.ath.fp());
        TekSatir(aqa.ath.fQ(), aqa.ath.fq(), aqa.ath.E(),
            s.ZeminSinifi.Length > 0 ? s.ZeminSinifi : aqa.ath.Be());
        // Table title comes from the caller; the rows and widths built above go in unchanged.
        return new DogalTablo(baslik, genislik, satirlar, false, 8);
    }

    /// <summary>Değer yoksa boş işaretini, varsa biçimlenmiş değeri döndürür.</summary>
    internal static string Bicimle(double? d, Func<double, string> bicim)
        => d is { } g ? bicim(g) : aqa.ath.Be();

    /// <summary>
    /// Tabakası olan her serim için bir parametre tablosu. ilkNo verilirse
    /// başlıklar belge tablo numarasıyla, verilmezse sıra numarasıyla yazılır.
    /// </summary>
    public static List<DogalTablo> ParametreTablolari(VeriRaporuProjesi p, int? ilkNo)
    {
        var list = new List<DogalTablo>();
        int no = 0;
        // Only serims with at least one layer get a table, so numbering counts these serims, not
        // every entry from Serimler.
        foreach (var j in Serimler(p).Where(t => t.Tabakalar.Count > 0))
        {
            no++;
            // Upper-cased with Tr casing; only the numbered title uses this form, while the
            // unnumbered title keeps the name as entered.
            string ad = j.Ad.ToUpper(Tr);
            // With ilkNo 12, three tables are titled 12, 13 and 14; without it they are numbered
            // 1, 2 and 3.
            list.Add(ParametreTablosu(j, ilkNo is { } ilk
                ? K(aqa.ath.fr(), ilk + no - 1, ad)
                : K(aqa.ath.fR(), no, j.Ad)));
        }
        return list;
    }

    /// <summary>Tek tabloda numara, birden çoksa numara aralığı.</summary>
    private static string BelgeTablosuAdi(int no, int adet)
        => adet > 1
            ? aqa.ath.fS() + no + aqa.ath.BO() + (no + adet - 1)
            : aqa.ath.fS() + no;

    /// <summary>Parametre tablolarını ve değerlendirme metnini pakete ekler.</summary>
    public static void PaketeEkle(VeriRaporuPaketi pk, VeriRaporuProjesi p)
    {
        // Tables are numbered in sequence here, since the package is filled without fixed document
        // table numbers.
        List<DogalTablo> tablolar = ParametreTablolari(p, null);
        pk.DogalTablolar[aqa.ath.fs()] = tablolar;
        // The reference text depends on the table count: a no-table text, a single-table text, or
        // a fixed prefix, the count and a closing text.
        string atif = tablolar.Count == 0 ? aqa.ath.FU()
            : tablolar.Count == 1 ? aqa.ath.ft()
            : aqa.ath.fT() + tablolar.Count + aqa.ath.a();
        // The evaluation text stays at the fixed fallback when no serim qualifies, so the token
        // does not receive headings without values.
        pk.Tekil[aqa.ath.fU()] = Serimler(p).Count == 0 ? aqa.ath.E() : DegerlendirmeMetni(p, atif);
    }

    // ----------------------------------------------------- sabit parametre tabloları

    private static DogalTablo IkiSutunlu(string baslik, string sol, string sag,
        params (string, string)[] satir)
    {
        // First row holds the two column headings, formatted as headers.
        var e = new List<IReadOnlyList<DogalHucre>>
        {
            new List<DogalHucre>
            {
                new(sol, aqa.ath.fu(), true, null, 1, false),
                new(sag, aqa.ath.fu(), true, null, 1, false)
            }
        };
        // Each tuple adds one plain row, left cell then right cell.
        foreach (var (v, r) in satir)
            e.Add(new List<DogalHucre>
            {
                new(v, null, false, null, 1, false),
                new(r, null, false, null, 1, false)
            });
        // Two columns in a 40 to 60 ratio.
        return new DogalTablo(baslik, new[] { 40.0, 60 }, e, false, 9);
    }

    /// <summary>
    /// Belgede yer alan standart başvuru tabloları.
    /// </summary>
    public static IReadOnlyList<DogalTablo> KalipTablolar()
    {
        // Six fixed reference tables; the order of the returned array matters, because
        // BelgeGovdesi picks them by index 0 to 5.
        var a = IkiSutunlu(aqa.ath.fV(), aqa.ath.fv(), aqa.ath.fW(),
            (aqa.ath.fw(), aqa.ath.fX()), (aqa.ath.fx(), aqa.ath.fY()), (aqa.ath.fy(), aqa.ath.fZ()));
        var b = IkiSutunlu(aqa.ath.fz(), aqa.ath.GA(), aqa.ath.Ga(),
            (aqa.ath.GB(), aqa.ath.Gb()), (aqa.ath.GC(), aqa.ath.Gc()), (aqa.ath.GD(), aqa.ath.Gd()));
        var c = IkiSutunlu(aqa.ath.GE(), aqa.ath.Ge(), aqa.ath.fW(),
            (aqa.ath.GF(), aqa.ath.Gf()), (aqa.ath.GG(), aqa.ath.Gg()), (aqa.ath.GH(), aqa.ath.Gh()),
            (aqa.ath.GI(), aqa.ath.Gi()));
        // Three-column table with two header rows: the first row has an empty cell and a heading
        // spanning the last two columns, and the second row names each column.
        var satirlar2 = new List<IReadOnlyList<DogalHucre>>
        {
            new List<DogalHucre>{ new(aqa.ath.E(), aqa.ath.fu(), true, null, 1, false),
                new(aqa.ath.GJ(), aqa.ath.fu(), true, null, 2, true) },
            new List<DogalHucre>{ new(aqa.ath.Gj(), aqa.ath.fu(), true, null, 1, false),
                new(aqa.ath.Cy(), aqa.ath.fu(), true, null, 1, true),
                new(aqa.ath.GK(), aqa.ath.fu(), true, null, 1, true) }
        };
        // Six data rows of three cells, the last two cells set apart from the first by the final
        // constructor flag.
        foreach (var (v, r, z) in new[] {
            (aqa.ath.Gk(), aqa.ath.GL(), aqa.ath.Gl()), (aqa.ath.GM(), aqa.ath.Gm(), aqa.ath.GN()),
            (aqa.ath.Gn(), aqa.ath.GO(), aqa.ath.Go()), (aqa.ath.GP(), aqa.ath.Gp(), aqa.ath.GQ()),
            (aqa.ath.Gq(), aqa.ath.GR(), aqa.ath.Gr()), (aqa.ath.GS(), aqa.ath.Gs(), aqa.ath.GT()) })
            satirlar2.Add(new List<DogalHucre> { new(v, null, false, null, 1, false),
                new(r, null, false, null, 1, true), new(z, null, false, null, 1, true) });
        // Widths 40, 20 and 40 match the three cells per row.
        var d = new DogalTablo(aqa.ath.Gt(), new[] { 40.0, 20, 40 }, satirlar2, false, 9);
        var e = IkiSutunlu(aqa.ath.GU(), aqa.ath.Gu(), aqa.ath.GV(),
            (aqa.ath.Gv(), aqa.ath.GW()), (aqa.ath.Gw(), aqa.ath.GX()), (aqa.ath.Gx(), aqa.ath.GY()),
            (aqa.ath.Gy(), aqa.ath.GZ()), (aqa.ath.Gz(), aqa.ath.gA()), (aqa.ath.ga(), aqa.ath.gB()),
            (aqa.ath.gb(), aqa.ath.gC()), (aqa.ath.gc(), aqa.ath.gD()), (aqa.ath.gd(), aqa.ath.gE()),
            (aqa.ath.ge(), aqa.ath.gF()), (aqa.ath.gf(), aqa.ath.gG()), (aqa.ath.gg(), aqa.ath.gH()));
        // Five-column table: the third cell of the first header row spans three columns above the
        // three sub-headings of the second row, and the first two cells in both header rows carry
        // an extra argument that the other cells leave null.
        var satirlar4 = new List<IReadOnlyList<DogalHucre>>
        {
            new List<DogalHucre> { new(aqa.ath.gh(), aqa.ath.fu(), true, aqa.ath.gI(), 1, false),
                new(aqa.ath.gi(), aqa.ath.fu(), true, aqa.ath.gI(), 1, false),
                new(aqa.ath.gJ(), aqa.ath.fu(), true, null, 3, true) },
            new List<DogalHucre> { new(aqa.ath.E(), aqa.ath.fu(), true, aqa.ath.gj(), 1, false),
                new(aqa.ath.E(), aqa.ath.fu(), true, aqa.ath.gj(), 1, false),
                new(aqa.ath.gK(), aqa.ath.fu(), true, null, 1, true),
                new(aqa.ath.gk(), aqa.ath.fu(), true, null, 1, true),
                new(aqa.ath.gL(), aqa.ath.fu(), true, null, 1, true) }
        };
        // The first cell of each data row is formatted as a header; the last row fills only its
        // first two cells and leaves the remaining three with the fixed fallback text.
        foreach (var (v, r, z, x, y) in new[] {
            (aqa.ath.gl(), aqa.ath.gM(), aqa.ath.gm(), aqa.ath.bV(), aqa.ath.bV()),
            (aqa.ath.gN(), aqa.ath.gn(), aqa.ath.gO(), aqa.ath.bV(), aqa.ath.bV()),
            (aqa.ath.go(), aqa.ath.gP(), aqa.ath.gp(), aqa.ath.gQ(), aqa.ath.gq()),
            (aqa.ath.gR(), aqa.ath.gr(), aqa.ath.gS(), aqa.ath.gs(), aqa.ath.gT()),
            (aqa.ath.gt(), aqa.ath.gU(), aqa.ath.gu(), aqa.ath.gV(), aqa.ath.gv()),
            (aqa.ath.gW(), aqa.ath.gw(), aqa.ath.E(), aqa.ath.E(), aqa.ath.E()) })
            satirlar4.Add(new List<DogalHucre> { new(v, null, true, null, 1, true),
                new(r, null, false, null, 1, false), new(z, null, false, null, 1, true),
                new(x, null, false, null, 1, true), new(y, null, false, null, 1, true) });
        // Five widths, one per column: a narrow first column, a wide second one and three equal
        // columns.
        var f = new DogalTablo(aqa.ath.gX(), new[] { 12.0, 46, 14, 14, 14 }, satirlar4, false, 8.5);
        // Returned in the order BelgeGovdesi expects: a, b and c between method texts, then d, e
        // and f together.
        return new[] { a, b, c, d, e, f };
    }

    /// <summary>Gömülü görsel kaynağını okur; bulunamazsa boş dizi döner.</summary>
    public static byte[] Gorsel(string ad)
    {
        // The resource name is a fixed prefix plus the given name, looked up in this class's
        // assembly; the using declarations dispose both streams.
        using var s = typeof(JeofizikRaporu).Assembly
            .GetManifestResourceStream(aqa.ath.gx() + ad);
        // A missing resource yields an empty array instead of an exception, and Gorseli passes
        // that array on unchanged.
        if (s is null) return Array.Empty<byte>();
        using var bm = new MemoryStream();
        s.CopyTo(bm);
        return bm.ToArray();
    }

    // ---------------------------------------------------------- belge bloklarının (XML) üretimi

    /// <summary>Verilen üslupta Word paragrafı.</summary>
    private static XElement Stilli(string m, string stil)
        => DocxOgeleri.Paragraf(m, stil, false, null, false, null, false, -1);

    /// <summary>Gövde üslubunda Word paragrafı.</summary>
    private static XElement Govde(string m)
        => DocxOgeleri.Paragraf(m, aqa.ath.gY(), false, null, false, null, false, -1);

    /// <summary>Gövde üslubunda kalın Word paragrafı.</summary>
    private static XElement GovdeKalin(string m)
        => DocxOgeleri.Paragraf(m, aqa.ath.gY(), true, null, false, null, false, -1);

    /// <summary>
    /// Bir paragrafın parçalarını (kalın/italik/altı çizili) Word paragrafına yazar.
    /// </summary>
    public static XElement Yaz(JeoParagraf jp)
    {
        // Paragraph properties set the body style; for bullet paragraphs a second property element
        // with two attributes is added, and the null child of other paragraphs is ignored by LINQ
        // to XML.
        var p = new XElement(DocxOgeleri.W + aqa.ath.K(),
            new XElement(DocxOgeleri.W + aqa.ath.H(),
                new XElement(DocxOgeleri.W + aqa.ath.h(), new XAttribute(DocxOgeleri.W + aqa.ath.C(), aqa.ath.gY())),
                jp.Madde ? new XElement(DocxOgeleri.W + aqa.ath.gy(),
                    new XAttribute(DocxOgeleri.W + aqa.ath.gZ(), 360),
                    new XAttribute(DocxOgeleri.W + aqa.ath.gz(), 360)) : null));
        // The bullet run goes in before any text runs, so it stands at the start of the paragraph.
        if (jp.Madde)
            p.Add(DocxOgeleri.Run(aqa.ath.HA(), false, null, null, false));
        foreach (var part in jp.Parcalar)
        {
            // One run per part, carrying the part's bold and italic flags; underline is not a run
            // option, so it is added below.
            var r = DocxOgeleri.Run(part.Metin, part.Kalin, null, null, part.Italik);
            // When the run has no property element, a new one is created and inserted as its first
            // child, so the underline element lands inside the run properties.
            if (part.AltCizgi)
            {
                // Reuses the property element DocxOgeleri.Run may already have created, so the run
                // never gets a second one.
                var rPr = r.Element(DocxOgeleri.W + aqa.ath.A());
                if (rPr == null)
                {
                    rPr = new XElement(DocxOgeleri.W + aqa.ath.A());
                    r.AddFirst(rPr);
                }
                rPr.Add(new XElement(DocxOgeleri.W + aqa.ath.Ha(),
                    new XAttribute(DocxOgeleri.W + aqa.ath.C(), aqa.ath.l())));
            }
            // Parts are appended in their given order, so text and formatting changes read left to
            // right.
            p.Add(r);
        }
        return p;
    }

    /// <summary>Kalın etiket ve değerden oluşan alan paragrafı.</summary>
    private static XElement Alan(string etiket, string deger)
        => new XElement(DocxOgeleri.W + aqa.ath.K(),
            new XElement(DocxOgeleri.W + aqa.ath.H(),
                new XElement(DocxOgeleri.W + aqa.ath.h(), new XAttribute(DocxOgeleri.W + aqa.ath.C(), aqa.ath.gY())),
                new XElement(DocxOgeleri.W + aqa.ath.I(), new XAttribute(DocxOgeleri.W + aqa.ath.i(), 20))),
            DocxOgeleri.Run(etiket + aqa.ath.HB(), true, null, null, false),
            DocxOgeleri.Run(deger.Length > 0 ? deger : aqa.ath.Be(), false, null, null, false));

    /// <summary>
    /// Passes true to DocxOgeleri.Tablo for every table in this report, so all tables are rendered
    /// the same way.
    /// </summary>
    private static IEnumerable<XElement> TabloOgeleri(DogalTablo tablo)
        => DocxOgeleri.Tablo(tablo, true);

    /// <summary>
    /// Rapor gövdesi: giriş, yöntem açıklamaları, standart tablolar,
    /// ekipman ve ölçüm bilgileri, değerlendirme ve parametre tabloları.
    /// </summary>
    public static List<XElement> BelgeGovdesi(VeriRaporuProjesi p)
    {
        // Builds the body as a flat list of paragraph and table elements in reading order; the
        // fixed method text comes first, and the data-driven equipment, evaluation and parameter
        // parts come after it.
        var k = p.Kunye;
        var cihaz = p.JeofizikEkipmani;
        IReadOnlyList<JeofizikSerimi> serimler = Serimler(p);
        int nMasw = serimler.Count(MaswVar);
        int nKir = serimler.Count(KirilmaVar);

        var b = new List<XElement>();
        // Built once per call and picked by index below; its order has to stay in step with
        // KalipTablolar.
        IReadOnlyList<DogalTablo> kalip = KalipTablolar();
        // The introduction sentence is kept and written again later in the measurement section.
        string giris = K(aqa.ath.Hb(), DilMahalle(k), IsverenYonelme(k));

        b.Add(Stilli(aqa.ath.HC(), aqa.ath.Hc()));
        b.Add(Stilli(aqa.ath.HD(), aqa.ath.Hd()));
        // Site and employer are inserted in their Turkish case forms when Turkish is selected.
        b.Add(Govde(K(aqa.ath.HE(), DilMahalle(k), IsverenYonelme(k))));
        // The MASW count sentence appears only when at least one serim has MASW levels.
        if (nMasw > 0) b.Add(Govde(K(aqa.ath.He(), nMasw)));
        // With refraction serims their count is stated; without any, a translated fixed sentence
        // is used instead.
        b.Add(Govde(nKir > 0 ? K(aqa.ath.Hf(), nKir) : Cevir(aqa.ath.HF())));
        b.Add(Govde(aqa.ath.HG()));
        b.Add(Stilli(aqa.ath.Hg(), aqa.ath.Hd()));
        b.Add(GovdeKalin(aqa.ath.HH()));
        b.Add(GovdeKalin(aqa.ath.Hh()));
        b.Add(Govde(aqa.ath.HI()));
        b.Add(GovdeKalin(aqa.ath.Hi()));
        b.Add(GovdeKalin(aqa.ath.HJ()));
        b.Add(Yaz(Duz(new JeoParca(aqa.ath.Hj(), true, false, false),
            Metin(aqa.ath.HK()))));
        b.Add(Govde(aqa.ath.Hk()));
        b.Add(DocxOgeleri.Paragraf(aqa.ath.HL(), null, false, 9, true, null, false, -1));
        b.Add(Govde(aqa.ath.Hl()));
        b.Add(Govde(aqa.ath.HM()));
        b.Add(Govde(aqa.ath.Hm()));
        b.Add(Govde(aqa.ath.HN()));
        b.Add(Govde(aqa.ath.Hn()));
        b.Add(Yaz(Duz(new JeoParca(aqa.ath.HO(), true, false, false),
            Metin(aqa.ath.Ho()))));
        b.Add(DocxOgeleri.Paragraf(aqa.ath.HP(), null, false, 9, true, null, false, -1));
        b.Add(Govde(aqa.ath.Hm()));
        b.Add(Govde(aqa.ath.HN()));
        b.Add(Govde(aqa.ath.Hn()));
        b.Add(GovdeKalin(aqa.ath.Hp()));
        b.Add(Govde(aqa.ath.HQ()));
        b.Add(Yaz(Duz(new JeoParca(aqa.ath.Hq(), true, false, false),
            Metin(aqa.ath.HR()))));
        b.Add(Yaz(Duz(new JeoParca(aqa.ath.Hr(), true, false, false),
            Metin(aqa.ath.HS()))));
        b.Add(Stilli(aqa.ath.Hs(), aqa.ath.Hd()));
        b.Add(Govde(aqa.ath.HT()));
        b.Add(Govde(aqa.ath.Ht()));
        b.Add(Govde(aqa.ath.HU()));
        b.Add(Yaz(Duz(new JeoParca(aqa.ath.Hu(), true, false, false),
            Metin(aqa.ath.HV()))));
        b.Add(DocxOgeleri.Paragraf(aqa.ath.Hv(), null, false, 9, true, null, false, -1));
        b.Add(Govde(aqa.ath.HW()));
        b.Add(Yaz(Duz(new JeoParca(aqa.ath.Hw(), true, false, false),
            Metin(aqa.ath.HX()))));
        b.Add(Govde(aqa.ath.Hx()));
        b.Add(Govde(aqa.ath.HY()));
        b.Add(Yaz(Duz(new JeoParca(aqa.ath.Hy(), true, false, false),
            Metin(aqa.ath.HZ()))));
        b.Add(Govde(aqa.ath.Hz()));
        // The first three reference tables are interleaved with the method paragraphs that
        // introduce them.
        b.AddRange(TabloOgeleri(kalip[0]));
        b.Add(Yaz(Duz(new JeoParca(aqa.ath.hA(), true, false, false),
            Metin(aqa.ath.ha()))));
        b.AddRange(TabloOgeleri(kalip[1]));
        b.Add(Yaz(Duz(new JeoParca(aqa.ath.hB(), true, false, false),
            Metin(aqa.ath.hb()))));
        b.AddRange(TabloOgeleri(kalip[2]));
        b.Add(Yaz(Duz(new JeoParca(aqa.ath.hC(), true, false, false),
            Metin(aqa.ath.hc()))));
        b.Add(Yaz(Duz(new JeoParca(aqa.ath.hD(), true, false, false),
            Metin(aqa.ath.hd()))));
        b.Add(Yaz(Duz(new JeoParca(aqa.ath.hE(), true, false, false),
            Metin(aqa.ath.he()))));
        b.Add(Govde(aqa.ath.hF()));
        b.Add(Yaz(Duz(new JeoParca(aqa.ath.FR(), true, false, false),
            Metin(aqa.ath.hf()))));
        b.Add(Yaz(Duz(new JeoParca(aqa.ath.hG(), true, false, false),
            Metin(aqa.ath.hg()))));
        b.Add(Govde(aqa.ath.hH()));
        // The last three reference tables follow one another with no text in between.
        b.AddRange(TabloOgeleri(kalip[3]));
        b.AddRange(TabloOgeleri(kalip[4]));
        b.AddRange(TabloOgeleri(kalip[5]));
        b.Add(Stilli(aqa.ath.hh(), aqa.ath.Hd()));
        b.Add(GovdeKalin(aqa.ath.hI()));
        b.Add(Govde(aqa.ath.hi()));
        b.Add(Govde(aqa.ath.hJ()));
        b.Add(Govde(aqa.ath.hj()));
        b.Add(Govde(aqa.ath.hK()));
        b.Add(DocxOgeleri.Paragraf(aqa.ath.hk(), null, false, 9, true, null, false, -1));
        b.Add(GovdeKalin(aqa.ath.hL()));
        b.Add(Govde(aqa.ath.hl()));
        b.Add(Govde(aqa.ath.hM()));
        b.Add(Stilli(aqa.ath.hm(), aqa.ath.Hd()));
        b.Add(GovdeKalin(aqa.ath.hN()));
        // The introduction sentence from earlier opens the measurement section.
        b.Add(Govde(giris));
        if (nMasw > 0) b.Add(Govde(K(aqa.ath.hn(), nMasw)));
        if (nKir > 0) b.Add(Govde(K(aqa.ath.hO(), nKir)));

        // Without an equipment record, both measurement kinds use a default-constructed settings
        // object, so the field paragraphs still appear.
        var bos = new JeofizikOlcumAyari();
        var masw = cihaz?.Masw ?? bos;
        var kirilma = cihaz?.Kirilma ?? bos;
        // A paragraph in a separate style marks that no equipment record was given.
        if (cihaz == null)
            b.Add(DocxOgeleri.Paragraf(aqa.ath.ho(), aqa.ath.hP(), false, null, false, null, false, -1));
        b.Add(GovdeKalin(aqa.ath.hp()));
        b.Add(GovdeKalin(aqa.ath.hQ()));
        b.Add(Alan(aqa.ath.hq(), masw.Kayitci));
        b.Add(Alan(aqa.ath.hR(), masw.Jeofon));
        b.Add(Alan(aqa.ath.hr(), masw.EnerjiKaynagi));
        b.Add(Alan(aqa.ath.hS(), masw.Kablo));
        b.Add(GovdeKalin(aqa.ath.hs()));
        b.Add(Alan(aqa.ath.hq(), kirilma.Kayitci));
        b.Add(Alan(aqa.ath.hR(), kirilma.Jeofon));
        b.Add(Alan(aqa.ath.hr(), kirilma.EnerjiKaynagi));
        b.Add(Alan(aqa.ath.hS(), kirilma.Kablo));
        b.Add(GovdeKalin(aqa.ath.hT()));
        b.Add(GovdeKalin(aqa.ath.ht()));
        // Serim count as a field value; Turkish adds a fixed ending after the number.
        b.Add(Alan(aqa.ath.hU(), nMasw.ToString() + (Turkce ? aqa.ath.hu() : aqa.ath.E())));
        b.Add(Alan(aqa.ath.hV(), masw.SerimBoyu));
        b.Add(Alan(aqa.ath.hv(), masw.JeofonArasi));
        b.Add(Alan(aqa.ath.hW(), masw.Stack));
        b.Add(Alan(aqa.ath.hw(), masw.Vurus));
        b.Add(Alan(aqa.ath.hX(), masw.Offset));
        b.Add(Alan(aqa.ath.hx(), masw.ArastirmaDerinligi));
        b.Add(Govde(aqa.ath.hY()));
        b.Add(Govde(aqa.ath.hy()));
        b.Add(GovdeKalin(aqa.ath.hZ()));
        b.Add(Alan(aqa.ath.hU(), nKir.ToString() + (Turkce ? aqa.ath.hu() : aqa.ath.E())));
        b.Add(Alan(aqa.ath.hV(), kirilma.SerimBoyu));
        b.Add(Alan(aqa.ath.hv(), kirilma.JeofonArasi));
        b.Add(Alan(aqa.ath.hW(), kirilma.Stack));
        b.Add(Alan(aqa.ath.hw(), kirilma.Vurus));
        b.Add(Alan(aqa.ath.hz(), kirilma.Offset));
        b.Add(Alan(aqa.ath.hx(), kirilma.ArastirmaDerinligi));
        b.Add(Govde(aqa.ath.IA()));
        b.Add(Govde(aqa.ath.Ia()));
        b.Add(Stilli(aqa.ath.IB(), aqa.ath.Hd()));

        // Parameter tables in the document are numbered from 12, matching the table reference
        // passed to Degerlendirmeler.
        List<DogalTablo> parametreTablolari = ParametreTablolari(p, 12);
        // With no qualifying serims, a notice paragraph appears and Degerlendirmeler returns
        // nothing.
        if (serimler.Count == 0)
            b.Add(DocxOgeleri.Paragraf(aqa.ath.Ib(), aqa.ath.hP(), false, null, false, null, false, -1));
        // Three tables give a reference range from 12 to 14; with none, Math.Max keeps the single
        // reference 12, so the sentence still has a table name.
        foreach (var d in Degerlendirmeler(p, tamami: true, BelgeTablosuAdi(12, Math.Max(1, parametreTablolari.Count))))
            b.Add(Yaz(d));
        // Each table's elements are passed through BagliOlsun before being added.
        foreach (var tablo in parametreTablolari)
            b.AddRange(BagliOlsun(TabloOgeleri(tablo)));
        // The two closing bullets are added only when at least one parameter table exists.
        if (parametreTablolari.Count > 0)
            b.Add(Yaz(Maddeli(Metin(aqa.ath.IC()))));
        if (parametreTablolari.Count > 0)
            b.Add(Yaz(Maddeli(Metin(aqa.ath.Ic()))));
        return b;
    }

    /// <summary>
    /// Tekil değerler ve görsellerle doldurma paketi.
    /// </summary>
    public static VeriRaporuPaketi Paket(VeriRaporuProjesi p,
        string programSurumu = "")
    {
        // A fresh package per call; single values come first and the images are added after them.
        VeriRaporuPaketi pk = new();
        // Copies every single value from VeriRaporuVeri; later assignments under the same key
        // would overwrite these.
        foreach (var kv in VeriRaporuVeri.TekilDegerler(p, programSurumu))
            pk.Tekil[kv.Key] = kv.Value;
        // Four images under fixed keys; only the last one gets a caption, and a missing resource
        // leaves its image data empty.
        pk.Gorseller[aqa.ath.ID()] = new List<RaporGorseli> { Gorseli(aqa.ath.Id(), aqa.ath.E()) };
        pk.Gorseller[aqa.ath.IE()] = new List<RaporGorseli> { Gorseli(aqa.ath.Ie(), aqa.ath.E()) };
        pk.Gorseller[aqa.ath.IF()] = new List<RaporGorseli> { Gorseli(aqa.ath.If(), aqa.ath.E()) };
        pk.Gorseller[aqa.ath.IG()] = new List<RaporGorseli> { Gorseli(aqa.ath.Ig(), aqa.ath.IH()) };
        return pk;
    }

    /// <summary>
    /// Wraps the resource bytes with a fixed second argument and the given caption.
    /// </summary>
    internal static RaporGorseli Gorseli(string ad, string aciklama)
        => new(Gorsel(ad), aqa.ath.CH(), aciklama);

    /// <summary>
    /// Belge gövdesini geçici bir şablona yazar ve paketle doldurarak çıktıyı üretir.
    /// </summary>
    public static VeriRaporuCikti Uret(VeriRaporuProjesi p, string cikisYolu,
        string programSurumu = "")
    {
        // The temporary path is created before the try, so the finally block can always refer to
        // it.
        string gecici = OrtakKullaniciKoku.GeciciDosya(aqa.ath.Ih(), aqa.ath.II());
        try
        {
            // The body is written into a fresh template file, which the engine then fills.
            SablonKurucu.BelgeYaz(gecici, BelgeGovdesi(p), aqa.ath.Ii());
            // Package building runs inside the try as well, so its errors also become a failed
            // result.
            return VeriRaporuMotoru.Uret(gecici, cikisYolu, Paket(p, programSurumu), 16d);
        }
        catch (Exception ex)
        {
            // Any exception becomes an unsuccessful result whose message starts with a fixed
            // prefix; counts are zero and the list of items is empty.
            return new VeriRaporuCikti(false, aqa.ath.IJ() + ex.Message, aqa.ath.E(), 0, 0, 0, 0, Array.Empty<string>());
        }
        finally
        {
            // The temporary file is deleted whether generation succeeded or not; errors during
            // deletion are ignored, so they never replace the result already being returned.
            try { if (File.Exists(gecici)) File.Delete(gecici); } catch { }
        }
    }
}
