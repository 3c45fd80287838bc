/*
 * Decides which sections, tables and figures of a retaining structure report can be excluded, and
 * converts saved exclusion choices into selection trees and back. Sections get ids from their
 * headings, and tables and figures get ids prefixed with "t:" and "g:". Combined-report ids are
 * recognised by a "toplu_" prefix or by belonging to a combined section. Girdi builds the editing
 * model from a saved selection and the walls, Kaydet turns the edited model back into a saved
 * selection, and TabloDahil and GorselDahil answer per-item inclusion. Duzelt normalizes exclusion
 * sets in both directions, so mandatory and blank ids never persist and excluding a main section
 * also excludes its numbered subsections.
 */
using System.Text.Json;
using System.Text.RegularExpressions;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

/// <summary>
/// Dayanma yapıları raporunun bölüm kimlikleri, seçim ağaçları ve
/// ayıklama ölçütleri.
/// </summary>
public static partial class RetainingRaporBolumKatalogu
{
    // Bölüm kimlikleri.
    public const string Ozet = "ozet";
    public const string Genel = "genel";
    public const string Geometri = "geometri";
    public const string Zemin = "zemin";
    public const string Sonuc = "sonuc";
    public const string Toptan = "toptan";
    public const string Newmark = "newmark";
    public const string Oturma = "oturma";
    public const string AltTabaka = "alttabaka";
    public const string Betonarme = "betonarme";
    public const string MseIc = "mseic";
    public const string TopluGenel = "toplu_genel";
    public const string TopluOzet = "toplu_ozet";
    public const string TopluKabuller = "toplu_kabuller";

    // Bölüm başlığından kimliğe.
    private static readonly Dictionary<string, string> _baslikKimlik = new(StringComparer.Ordinal)
    {
        ["ÖZET"] = Ozet,
        ["1. GENEL BİLGİLER"] = Genel,
        ["2. KESİT GEOMETRİSİ"] = Geometri,
        ["2.1 BETONARME KESİT PARAMETRELERİ"] = "kesit_bet",
        ["2.1 TAŞ DUVAR KESİT PARAMETRELERİ"] = "kesit_tas",
        ["2.1 GABION KESİT PARAMETRELERİ"] = "kesit_gab",
        ["2.1 TOPRAKARME (DONATILI ZEMİN) KESİT PARAMETRELERİ"] = "kesit_mse",
        ["3. ZEMİN PROFİLİ VE PARAMETRELER"] = Zemin,
        ["3.1 SEÇİLMİŞ DOLGU"] = "dolgu",
        ["3.2 YERALTI SUYU VE DRENAJ"] = "su",
        ["4. SÜRŞARJ VE DIŞ YÜKLER"] = "sursarj",
        ["5. DEPREM PARAMETRELERİ"] = "deprem",
        ["6. YANAL ZEMİN BASINCI KATSAYILARI VE İTKİLER"] = "katsayi",
        ["6.1 DERİNLİĞE GÖRE BASINÇ DAĞILIMI"] = "basinc",
        ["7. YATAY VE DÜŞEY YÜKLER"] = "yukler",
        ["8. DEVRİLME GÜVENLİĞİ"] = "devrilme",
        ["8.1 ANKRAJ VE KRANZ BLOK TAHKİKİ"] = "ankraj",
        ["9. TABANDA KAYMA GÜVENLİĞİ"] = "kayma",
        ["10. ZEMİN TAŞIMA GÜCÜ VE TABAN GERİLMELERİ"] = "tasima",
        ["10.A TAŞIMA GÜCÜ AÇILIMI — TERİM TERİM"] = "tasima_acilim",
        ["10.1 ZAYIF ALT TABAKA VE ZIMBALAMA KONTROLÜ"] = AltTabaka,
        ["11. OTURMA HESABI"] = Oturma,
        ["12. TOPTAN GÖÇME (GENEL STABİLİTE)"] = Toptan,
        ["13. NEWMARK KALICI YER DEĞİŞTİRMESİ"] = Newmark,
        ["14. DERZ KAYMASI KONTROLÜ"] = "derz",
        ["14. SIRA ARAYÜZÜ KONTROLÜ"] = "gabion_sira",
        ["15. BETONARME TASARIM"] = Betonarme,
        ["15.1 YÜK AZALTMA DÖŞEMESİ KONSOL TAHKİKİ"] = "yukazaltma",
        ["15. TOPRAKARME İÇ STABİLİTESİ"] = MseIc,
        ["15. GÖVDE MALZEMESİ VE İŞÇİLİK KOŞULLARI"] = "malzeme",
        ["16. METRAJ"] = "metraj",
        ["17. GİRDİ DENETİMİ BULGULARI"] = "denetim",
        ["18. KABULLER VE KISMİ KATSAYILAR"] = "kabuller",
        ["19. SONUÇ VE ÖNERİLER"] = Sonuc
    };
    /// <summary>
    /// Headings of the combined report. They are kept apart from the per-type map because "1. GENEL
    /// BİLGİLER" appears in both and must map to TopluGenel here but to Genel there.
    /// </summary>
    private static readonly Dictionary<string, string> _birlesikKimlik = new(StringComparer.Ordinal)
    {
        ["1. GENEL BİLGİLER"] = TopluGenel,
        ["2. DAYANMA YAPILARI KARŞILAŞTIRMA ÖZETİ"] = TopluOzet,
        ["3. ORTAK KABULLER"] = TopluKabuller
    };

    /// <summary>
    /// Raporu anlamlı kılan ve ayıklanamayacak bölümler.
    /// </summary>
    private static readonly HashSet<string> _zorunlu = new(StringComparer.Ordinal)
    {
        Ozet, Genel, Geometri, Zemin, Sonuc, TopluGenel, TopluOzet
    };

    /// <summary>Görsel alanlarının seçim ağacında görünen adları.</summary>
    private static readonly Dictionary<string, string> _sekilAdi = new(StringComparer.Ordinal)
    {
        ["kesit"] = "Dayanma yapısı kesiti, zemin profili ve su durumu",
        ["model3b"] = "Dayanma yapısının 3 boyutlu modeli",
        ["betonarmekesit"] = "Betonarme kesit — ölçülendirilmiş gövde, pabuçlar ve kilit",
        ["zeminprofili"] = "Zemin profili ve tabaka parametreleri",
        ["basincdiyagrami"] = "Derinliğe göre yanal basınç dağılımı",
        ["basincdiyagrami_deprem"] = "Derinliğe göre yanal basınç dağılımı (deprem)",
        ["kuvvetdiyagrami"] = "Duvara etkiyen kuvvetler ve uygulama noktaları",
        ["tabangerilmesi"] = "Taban gerilme dağılımı",
        ["oturma"] = "Oturma — gerilme soğanı, tabaka katkıları ve eğilmiş taban",
        ["toptangocme"] = "Kritik kayma yüzeyi ve dilimler",
        ["derztaramasi"] = "Derz (yatay düzlem) kayma taraması — kot kot güvenlik oranı",
        ["donatikroki"] = "Donatı yerleşim krokisi",
        ["pabucsema"] = "Pabuç yük şeması — taban gerilmesi, G1/G2 ve pabuç kesit tesirleri",
        ["mseic"] = "Donatı sıraları ve iç stabilite kullanım oranları"
    };

    /// <summary>
    /// The wall types Duzelt walks, so that subsection propagation uses each type's own section
    /// list.
    /// </summary>
    private static readonly RetainingWallType[] _tipler =
    {
        RetainingWallType.ReinforcedConcrete, RetainingWallType.Stone,
        RetainingWallType.Gabion, RetainingWallType.ReinforcedSoil
    };
    /// <summary>
    /// Finds the parent of a numbered subsection: the first entry in the list with the same main
    /// number, no sub-number and at least one wall type in common. For "10.A TAŞIMA GÜCÜ AÇILIMI —
    /// TERİM TERİM" the number is (10, "A") and the parent is "10. ZEMİN TAŞIMA GÜCÜ VE TABAN
    /// GERİLMELERİ".
    /// </summary>
    private static RaporBolum? UstBolum(RaporBolum b, IReadOnlyList<RaporBolum> liste)
    {
        // Headings with no sub-number, or with no number at all like "ÖZET", have no parent, so
        // nesting is only one level deep.
        if (BaslikNumarasi(b.Baslik) is not { Alt: not null } n) return null;
        // The shared-type test matters because main numbers repeat, such as the three "15."
        // headings, so a subsection attaches to the heading present for its own wall types.
        return liste.FirstOrDefault(u => BaslikNumarasi(u.Baslik) is { Item2: null } x
                                         && x.Item1 == n.Item1
                                         && u.Tipler.Intersect(b.Tipler).Any());
    }

    private static string L(string tr, string en) => OrtakDil.Sec(tr, en);
    private static string M(string tr) => OrtakDil.Metin(tr);

    /// <summary>Kimlik görünen addan ayrı tutulur; saklanan seçim dile bağlı kalmaz.</summary>
    public static string BolumKimligi(RaporBolum b)
        => _baslikKimlik.TryGetValue(b.Baslik, out var id) ? id : b.Baslik;

    /// <summary>
    /// Unknown combined headings still receive the "toplu_" prefix, so TopluKimligiMi recognises
    /// them.
    /// </summary>
    public static string BirlesikKimligi(RaporBolum b)
        => _birlesikKimlik.TryGetValue(b.Baslik, out var id) ? id : "toplu_" + b.Baslik;

    /// <summary>
    /// Section, table and figure ids share one namespace; the prefixes keep a table group or figure
    /// name from colliding with a section id.
    /// </summary>
    public static string TabloKimligi(string grup) => TabloOnEki + grup;
    public static string GorselKimligi(string ad) => GorselOnEki + ad;

    /// <summary>
    /// Table ids start with "t:", never "toplu_", so a table counts as combined only when some
    /// combined section lists its group.
    /// </summary>
    public static bool TopluKimligiMi(string id)
        => id.StartsWith("toplu_", StringComparison.Ordinal)
            || (id.StartsWith(TabloOnEki, StringComparison.Ordinal)
                && BirlesikBolumler.Any(b => b.Tablolar.Any(t => TabloKimligi(t.Grup) == id)));

    /// <summary>
    /// The template method is called on every access; nothing is cached here.
    /// </summary>
    private static IReadOnlyList<RaporBolum> BirlesikBolumler => RetainingRaporSablon.BirlesikBolumler();

    public const string TabloOnEki = "t:";
    public const string GorselOnEki = "g:";

    /// <summary>
    /// A section id is mandatory when listed in _zorunlu. A table id is mandatory when a per-type
    /// or combined section with a mandatory id contains its group. Figure ids are never mandatory.
    /// </summary>
    public static bool Zorunlu(string id)
    {
        if (_zorunlu.Contains(id)) return true;
        if (!id.StartsWith(TabloOnEki, StringComparison.Ordinal)) return false;

        // Tablo, zorunlu bir bölüme aitse zorunludur.
        foreach (var b in RetainingRaporSablon.TumBolumler())
        {
            // Per-type sections are keyed with BolumKimligi and combined ones with
            // BirlesikKimligi, because the same heading maps to different ids in the two maps.
            if (_zorunlu.Contains(BolumKimligi(b))
                && b.Tablolar.Any(t => TabloKimligi(t.Grup) == id)) return true;
        }
        foreach (var b in BirlesikBolumler)
        {
            if (_zorunlu.Contains(BirlesikKimligi(b))
                && b.Tablolar.Any(t => TabloKimligi(t.Grup) == id)) return true;
        }
        return false;
    }

    /// <summary>Başlığın ana ve alt numarası; numarasız başlıkta null.</summary>
    internal static (int Ana, string? Alt)? BaslikNumarasi(string baslik)
    {
        // "2.1 BETONARME ..." gives (2, "1") and "10.A ..." gives (10, "A"). "1. GENEL BİLGİLER"
        // gives (1, null), because the optional part needs digits or one capital letter followed
        // by whitespace. "ÖZET" gives null.
        var m = Regex.Match(baslik, @"^(\d+)\.(?:(\d+|[A-Z])(?=\s))?");
        // Invariant culture keeps the integer parse independent of the current culture.
        return m.Success ? (int.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture),
                            m.Groups[2].Success ? m.Groups[2].Value : null) : null;
    }
    /// <summary>Boş ve zorunlu kimlikleri atar; ayıklanan bir ana bölümün
    /// alt bölümlerini de ayıklananlara ekler.</summary>
    public static HashSet<string> Duzelt(IEnumerable<string>? haric)
    {
        // A null input counts as empty. Blank and mandatory ids are dropped here whatever the
        // caller sends, and duplicates collapse in the set.
        var kume = new HashSet<string>((haric ?? Enumerable.Empty<string>()).Where(x => !string.IsNullOrWhiteSpace(x) && !Zorunlu(x)), StringComparer.Ordinal);
        // With nothing excluded there is nothing to propagate, so the template walk is skipped.
        if (kume.Count == 0) return kume;

        // One pass is enough. Only subsections are ever added, and a parent never has a
        // sub-number, so an added id cannot be the parent of another section.
        foreach (var tip in _tipler)
        {
            var liste = RetainingRaporSablon.Bolumler(tip);
            foreach (var b in liste)
            {
                var ust = UstBolum(b, liste);
                // Excluding "tasima" also adds "tasima_acilim" and "alttabaka" for each type whose
                // list contains those subsections.
                if (ust != null && kume.Contains(BolumKimligi(ust)))
                    kume.Add(BolumKimligi(b));
            }
        }
        return kume;
    }

    // ---------------------------------------------------------------- bağlaç

    /// <summary>Duvar tipine göre tablo ayıklaması; seçenek yoksa her şey dahil.</summary>
    public static bool TabloDahil(RetainingRaporSecenek secenek, RetainingWallType tip, string grup)
    {
        // A null option, or one with everything on, includes the table without consulting the
        // template.
        if (secenek == null || secenek.HepsiAcik) return true;
        if (!secenek.Dahil(TabloKimligi(grup))) return false;

        foreach (var b in RetainingRaporSablon.Bolumler(tip))
        {
            // A table is dropped when any section of this wall type that lists its group is
            // excluded. Excluding a section therefore hides its tables even when their own ids
            // remain selected.
            if (b.Tablolar.Any(t => t.Grup == grup) && !secenek.Dahil(BolumKimligi(b)))
                return false;
        }
        return true;
    }
    public static bool GorselDahil(RetainingRaporSecenek secenek, RetainingWallType tip, string ad)
    {
        if (secenek == null || secenek.HepsiAcik) return true;
        // These figures have no figure ids of their own and follow the "d_rz" table. In the tree,
        // that table's text announces them for reinforced concrete sections.
        if (ad == "elemantesirleri" || ad.StartsWith("elemantesir_", StringComparison.Ordinal))
            return TabloDahil(secenek, tip, "d_rz");
        if (!secenek.Dahil(GorselKimligi(ad))) return false;

        foreach (var b in RetainingRaporSablon.Bolumler(tip))
        {
            // The same section rule as for tables, using the section's figure fields.
            if (b.GorselAlanlari.Contains(ad) && !secenek.Dahil(BolumKimligi(b)))
                return false;
        }
        return true;
    }

    /// <summary>
    /// Compares normalized forms by JSON text, so an empty selection equals null. Lists are
    /// compared in order, which is why Kaydet sorts its exclusion lists.
    /// </summary>
    public static bool AyniSecim(RetainingRaporSecimi? a, RetainingRaporSecimi? b)
        => JsonSerializer.Serialize(KayitBicimi(a)) == JsonSerializer.Serialize(KayitBicimi(b));

    /// <summary>
    /// Yields null for a selection with no exclusions, not per-wall and no wall entries, so such a
    /// selection is treated as no saved choice at all.
    /// </summary>
    public static RetainingRaporSecimi? KayitBicimi(RetainingRaporSecimi? s)
        => s is { Haric: { Count: > 0 } } or { DuvarBazinda: true } or { Duvarlar: { Count: > 0 } } ? s : null;

    // ------------------------------------------------------------- ağaçlar

    private static string TipAdlari(IEnumerable<RetainingWallType> tipler)
        => string.Join(", ", tipler.Select(t => M(RetainingRaporSablon.TipAdi(t))));

    /// <summary>
    /// Builds one node. Mandatory items get a marker in their text. The tooltip lists wall types in
    /// the common tree and shows the section description otherwise. Children are the section's
    /// tables, then its figures.
    /// </summary>
    private static RetainingRaporSecimDugumu BolumDugumu(RaporBolum b, string id, bool tipIpucu)
    {
        var zorunlu = Zorunlu(id);
        var d = new RetainingRaporSecimDugumu
        {
            Id = id,
            Metin = M(b.Baslik) + (zorunlu ? "  " + L("(zorunlu)", "(mandatory)") : ""),
            Zorunlu = zorunlu,
            Ipucu = tipIpucu ? L("Bulunduğu duvar tipleri: ", "Wall types: ")
                                + TipAdlari(b.Tipler) : M(b.Aciklama)
        };
        foreach (var t in b.Tablolar)
        {
            var tid = TabloKimligi(t.Grup);
            // Each table's mandatory flag is computed from its own id, so tables of mandatory
            // sections are locked too.
            var z = Zorunlu(tid);
            d.Alt.Add(new RetainingRaporSecimDugumu
            {
                Id = tid,
                Metin = L("Tablo — ", "Table — ") + M(t.Baslik)
                        + (t.Grup == "d_rz" && b.Tipler.Contains(RetainingWallType.ReinforcedConcrete)
                            ? L(" (+ eleman kesit tesiri şekil ve tabloları)", " (+ member force figures and tables)")
                            : "")
                        + (t.Grup == "d_ra" ? L(" (payandalı duvar)", " (buttressed wall)") : "")
                        + (z ? "  " + L("(zorunlu)", "(mandatory)") : ""),
                Zorunlu = z
            });
        }
        foreach (var g in b.GorselAlanlari)
        {
            // Figure nodes carry no mandatory flag. A name missing from _sekilAdi is shown as the
            // raw field name.
            d.Alt.Add(new RetainingRaporSecimDugumu
            {
                Id = GorselKimligi(g),
                Metin = L("Şekil — ", "Figure — ") + M(_sekilAdi.TryGetValue(g, out var ad) ? ad : g)
            });
        }
        return d;
    }
    /// <summary>
    /// Builds a forest in list order. When several sections share an id, only the first is kept,
    /// and the later ones, with their tables and figures, are dropped.
    /// </summary>
    private static List<RetainingRaporSecimDugumu> Diz(IReadOnlyList<RaporBolum> bolumler, bool tipIpucu)
    {
        var kok = new List<RetainingRaporSecimDugumu>();
        // Nodes are keyed by section object, so a subsection nests only under a parent node
        // created earlier in this loop.
        var dugum = new Dictionary<RaporBolum, RetainingRaporSecimDugumu>();
        var yinelenen = new HashSet<string>(StringComparer.Ordinal);

        foreach (var b in bolumler)
        {
            var id = BolumKimligi(b);
            // Aynı kimlikli bölüm ağaca bir kez girer.
            if (!yinelenen.Add(id)) continue;

            var d = BolumDugumu(b, id, tipIpucu);
            dugum[b] = d;
            var ust = UstBolum(b, bolumler);
            // If the parent has no node yet, because it comes later or was skipped as a duplicate
            // id, the subsection becomes a root instead of being lost.
            if (ust != null && dugum.TryGetValue(ust, out var ustD)) ustD.Alt.Add(d); else kok.Add(d);
        }
        return kok;
    }

    /// <summary>Bir duvar tipine ilişkin bölüm ve tablolar.</summary>
    public static List<RetainingRaporSecimDugumu> TipAgaci(RetainingWallType tip)
        => Diz(RetainingRaporSablon.Bolumler(tip), false);

    /// <summary>
    /// The cover tree is flat: each combined section becomes a root node, without number-based
    /// nesting.
    /// </summary>
    public static List<RetainingRaporSecimDugumu> KapakAgaci()
        => BirlesikBolumler.Select(b => BolumDugumu(b, BirlesikKimligi(b), false)).ToList();

    /// <summary>
    /// Duvar bazında seçim yapılmadığında gösterilen ortak ağaç: bütün tiplerin bölümleri (her
    /// birinde bulunduğu tipler ipucu olarak), toplu raporda önce kapak bölümleri.
    /// </summary>
    private static List<RetainingRaporSecimDugumu> OrtakAgac(bool toplu)
    {
        var agac = new List<RetainingRaporSecimDugumu>();
        // Cover sections precede the per-type sections in a combined report's common tree.
        if (toplu) agac.AddRange(KapakAgaci());
        agac.AddRange(Diz(RetainingRaporSablon.TumBolumler(), true));
        return agac;
    }

    /// <summary>
    /// Builds the editing model. Common exclusions are normalized once. In a combined report, a
    /// "kapak" pseudo-wall carries the cover tree and only the combined ids from the common set.
    /// Each wall then gets its type's tree and its own saved exclusions, or the common ones if it
    /// has no entry, with combined ids removed.
    /// </summary>
    public static RetainingRaporSecimGirdisi Girdi(RetainingRaporSecimi? kayit, IReadOnlyList<RetainingWallAlternative> duvarlar, bool toplu)
    {
        // Per-wall mode defaults to off when nothing is saved.
        var g = new RetainingRaporSecimGirdisi { Toplu = toplu, DuvarBazinda = kayit?.DuvarBazinda ?? false };
        g.OrtakAgac.AddRange(OrtakAgac(toplu));

        foreach (var x in Duzelt(kayit?.Haric)) g.Haric.Add(x);

        if (toplu)
        {
            var kapak = new RetainingRaporSecimDuvari { Anahtar = "kapak", Ad = L("(Kapak ve karşılaştırma özeti)", "(Cover and comparison summary)") };
            kapak.Agac.AddRange(KapakAgaci());
            foreach (var x in g.Haric.Where(TopluKimligiMi)) kapak.Haric.Add(x);
            g.Duvarlar.Add(kapak);
        }
        foreach (var duvar in duvarlar)
        {
            // The key is the wall Guid in "D" form so that Kaydet can parse it back. "kapak" fails
            // that parse and is skipped there.
            var d = new RetainingRaporSecimDuvari
            {
                Anahtar = duvar.Id.ToString("D"),
                Ad = (string.IsNullOrWhiteSpace(duvar.Name) ? "—" : duvar.Name!.Trim()) + "  ·  " + M(RetainingRaporSablon.TipAdi(duvar.WallType))
            };
            d.Agac.AddRange(TipAgaci(duvar.WallType));

            var kayitli = kayit?.Duvarlar?.FirstOrDefault(x => x.DuvarId == duvar.Id);
            // A saved entry with a null list also falls back to the common list. Kaydet writes
            // non-null lists, so a stored empty list means the wall excludes nothing.
            var kaynak = kayitli?.Haric ?? kayit?.Haric;
            // True whenever an entry exists, even if its list is empty.
            d.KendiSecimiVar = kayitli != null;
            foreach (var x in Duzelt(kaynak).Where(x => !TopluKimligiMi(x))) d.Haric.Add(x);
            g.Duvarlar.Add(d);
        }
        return g;
    }

    /// <summary>
    /// Turns the edited model back into a saved selection. Previous wall entries are copied first,
    /// so walls absent from this model keep their choices.
    /// </summary>
    public static RetainingRaporSecimi Kaydet(RetainingRaporSecimGirdisi g, RetainingRaporSecimi? onceki)
    {
        // Ordinal sorting makes equal selections serialize identically for AyniSecim.
        var haric = Duzelt(g.Haric).OrderBy(x => x, StringComparer.Ordinal).ToList();
        // The copied wall list is new, so the RemoveAll and Add calls below do not alter onceki.
        var s = new RetainingRaporSecimi
        {
            Haric = haric.Count == 0 ? null : haric,
            DuvarBazinda = g.DuvarBazinda,
            Duvarlar = onceki?.Duvarlar?.Select(x => new RetainingRaporDuvarSecimi
            {
                DuvarId = x.DuvarId,
                Haric = x.Haric?.ToList()
            }).ToList()
        };

        // Outside per-wall mode, the copied wall entries stay untouched and only the common list
        // changes.
        if (g.DuvarBazinda)
        {
            var kapak = g.Duvarlar.FirstOrDefault(d => d.Anahtar == "kapak");
            if (kapak != null)
            {
                // Non-combined ids come from the common list and combined ids only from the cover
                // node. In per-wall mode, the cover's choices therefore replace any combined ids
                // in the common set.
                var birlesik = haric.Where(x => !TopluKimligiMi(x))
                    .Concat(Duzelt(kapak.Haric).Where(TopluKimligiMi))
                    .Distinct()
                    .OrderBy(x => x, StringComparer.Ordinal)
                    .ToList();
                s.Haric = birlesik.Count == 0 ? null : birlesik;
            }

            s.Duvarlar ??= new List<RetainingRaporDuvarSecimi>();
            foreach (var d in g.Duvarlar)
            {
                // Skips the "kapak" node and any other key that is not a Guid.
                if (!Guid.TryParse(d.Anahtar, out var id)) continue;
                // Removing the earlier entry keeps at most one entry per wall.
                s.Duvarlar.RemoveAll(x => x.DuvarId == id);
                var kendi = Duzelt(d.Haric).Where(x => !TopluKimligiMi(x))
                    .OrderBy(x => x, StringComparer.Ordinal)
                    .ToList();
                // An empty list, not null, is stored when the wall excludes nothing, so Girdi will
                // not fall back to the common list for it.
                s.Duvarlar.Add(new RetainingRaporDuvarSecimi { DuvarId = id, Haric = kendi });
            }
        }

        // An empty wall list is stored as null, which matches what KayitBicimi treats as no
        // entries.
        if (s.Duvarlar is { Count: 0 }) s.Duvarlar = null;
        return s;
    }
}
