/*
 * Provides a fixed, static description of a Word report template: an ordered list of sections,
 * each holding text, note and value rows, repeating tables with header/token columns, and extra
 * token lists, plus separate catalogs of token definitions grouped by kind (single-value,
 * free-text, image, embedded-table and owner). All the structure lives in static readonly fields
 * filled once by their initializers, and every entry is built from AYiraclar calls through the
 * small row and column helpers. Three read-only queries derive views from that shared state.
 * TekrarliGruplar walks the section list to map each table group to its row tokens.
 * TumTekilTokenlar joins the single-value and free-text catalogs into one name sequence.
 * MetinTokenlariBul scans arbitrary text for double-brace placeholders whose names carry the
 * "elf_" prefix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace VeriRaporu.Rapor;

/// <summary>
/// Veri raporunun Word şablonu (AAVeriRaporu.docx) ile uyumlu yapı kaynağı: bölümler, satırlar,
/// tekrarlı tablolar ve token katalogları.
/// </summary>
public static partial class VeriRaporuSablon
{
    /// <summary>Varsayılan şablonun adı.</summary>
    public const string VarsayilanSablonAdi = "AAVeriRaporu.docx";

    /// <summary>Şablon dosyasının bulunduğu alt klasör.</summary>
    public const string SablonAltKlasoru = "VeriRaporu";

    // Satır ve kolon yardımcıları.

    private static SablonSatir MetinSatiri(String icerik) => new SablonSatir(SatirCinsi.Metin, icerik, AYiraclar.E());
    /// <summary>
    /// Note rows are built like text rows except for SatirCinsi.Not, and both pass AYiraclar.E() as
    /// the third argument.
    /// </summary>
    private static SablonSatir NotSatiri(String icerik) => new SablonSatir(SatirCinsi.Not, icerik, AYiraclar.E());
    /// <summary>
    /// Value rows take a label in the second position and a token in the third. Text and note rows
    /// put their content in the second position instead.
    /// </summary>
    private static SablonSatir DegerSatiri(String etiket, String token) => new SablonSatir(SatirCinsi.Deger, etiket, token);
    /// <summary>
    /// A column pairs a header with a token. TekrarliGruplar reads only the Token of each column.
    /// </summary>
    private static SablonKolon Kolon(String baslik, String token) => new SablonKolon(baslik, token);

    /// <summary>
    /// Bölümler — şablondaki sırayla.
    /// </summary>
    public static IReadOnlyList<SablonBolum> Bolumler => bolumListesi;

    /// <summary>
    /// Tekrarlı tablolar: grup adı → satır token'ları.
    /// </summary>
    public static IReadOnlyDictionary<String, IReadOnlyList<String>> TekrarliGruplar()
    {
        // The ordinal comparer makes group names exact and case-sensitive, so "Grup" and "grup"
        // would be two separate keys.
        var gruplar = new Dictionary<String, IReadOnlyList<String>>(StringComparer.Ordinal);
        // Sections with no tables contribute nothing, so the dictionary is empty when no section
        // has a table.
        foreach (var bolum in bolumListesi)
        {
            // Tables are visited section by section in list order, then in their declared order
            // inside each section. The "later table replaces an earlier one" rule therefore refers
            // to this combined order. Sections built with Array.Empty<SablonTablo>() run this loop
            // zero times, so only sections that declare tables add groups.
            foreach (var tablo in bolum.Tablolar)
            {
                // The indexer assignment means a later table with the same Grup replaces an
                // earlier one without an exception. A group's token list holds its column tokens
                // in column order, then only those EkTokenlar entries that start with
                // AYiraclar.PN() under an ordinal comparison. A null EkTokenlar counts as no extra
                // tokens. For example, a table with 4 columns and 2 extra tokens, only one of
                // which has the prefix, yields 5 tokens. ToList fixes each list when the method is
                // called.
                gruplar[tablo.Grup] = tablo.Kolonlar.Select(x => x.Token)
                                     .Concat((tablo.EkTokenlar ?? Array.Empty<String>())
                                         .Where(tok => tok.StartsWith(AYiraclar.PN(), StringComparison.Ordinal)))
                                     .ToList();
            }
        }
        // Each call builds and returns a new dictionary, so one caller's result is not shared with
        // another.
        return gruplar;
    }

    /// <summary>Şablondaki bütün tekil token adları (grup satırlarının dışındakiler).</summary>
    public static IEnumerable<String> TumTekilTokenlar()
    {
        // Single-value tokens come first, then free-text tokens, with no duplicate removal. Image,
        // embedded-table and owner tokens and repeating-table row tokens are not part of this
        // sequence. The concatenation is deferred, so it is evaluated each time the result is
        // enumerated.
        return TekilTokenlar.Select(x => x.Token).Concat(MetinTokenlari.Select(x => x.Token));
    }

    /// <summary>
    /// Bir metindeki token'ları bulur.
    /// </summary>
    public static IEnumerable<String> MetinTokenlariBul(String metin)
    {
        // The pattern matches double-brace placeholders with optional inner spaces. For example,
        // "Ad: {{ elf_ad }}" captures "elf_ad". The lazy name class excludes '}', so a name ends
        // at the first closing brace. A null text is replaced by AYiraclar.E() first, because
        // Regex.Matches throws on a null input. This method is an iterator, so nothing here runs
        // until the caller enumerates the result.
        foreach (Match m in Regex.Matches(metin ?? AYiraclar.E(), @"\{\{\s*([^}]+?)\s*\}\}"))
        {
            // Group 1 is the lazily captured name between the braces. Trim strips any whitespace
            // still left at its ends, so the prefix check below starts at the name's first
            // non-space character and the yielded name carries no padding.
            String t = m.Groups[1].Value.Trim();
            if (t.StartsWith("{{", StringComparison.Ordinal) && t.EndsWith("}}", StringComparison.Ordinal))
            {
                t = t.Substring(2, t.Length - 4).Trim();
            }

            // Only names that begin with "elf_" are kept, using a case-sensitive ordinal
            // comparison. "{{ ELF_x }}" and "{{ ad }}" are matched by the pattern but dropped
            // here.
            if (t.StartsWith("elf_", StringComparison.Ordinal))
            {
                // Names are yielded in the order they appear in the text, and a repeated
                // placeholder is yielded once for each occurrence.
                yield return t;
            }
        }
    }

    /// <summary>
    /// Static field initializers run in textual order, so this list is built before TekilTokenlar
    /// and the other catalogs below. Its entries must use only the helper methods and AYiraclar
    /// calls, because any of those catalog fields read from here would still be null. Bolumler
    /// returns this same list, in this order.
    /// </summary>
    private static readonly List<SablonBolum> bolumListesi = new List<SablonBolum>
    {
        new SablonBolum(AYiraclar.pE(), AYiraclar.pe(), AYiraclar.pF(), new[]
        {
            MetinSatiri(AYiraclar.jp()),
            MetinSatiri(AYiraclar.pf()),
            MetinSatiri(AYiraclar.pG()),
            DegerSatiri(AYiraclar.MU(), AYiraclar.pg()),
            DegerSatiri(AYiraclar.MV(), AYiraclar.pH()),
            DegerSatiri(AYiraclar.CI(), AYiraclar.ph()),
            DegerSatiri(AYiraclar.Cj(), AYiraclar.pI()),
            DegerSatiri(AYiraclar.MS(), AYiraclar.pi()),
            DegerSatiri(AYiraclar.pJ(), AYiraclar.pj()),
            DegerSatiri(AYiraclar.pK(), AYiraclar.pk()),
            DegerSatiri(AYiraclar.pL(), AYiraclar.pl()),
            DegerSatiri(AYiraclar.pM(), AYiraclar.pm()),
            DegerSatiri(AYiraclar.pN(), AYiraclar.pn()),
            DegerSatiri(AYiraclar.pO(), AYiraclar.po()),
        }, Array.Empty<SablonTablo>(), Array.Empty<String>(), Array.Empty<String>(), false),

        new SablonBolum(AYiraclar.ju(), AYiraclar.pP(), AYiraclar.E(), new[]
        {
            MetinSatiri(AYiraclar.pp()),
            MetinSatiri(AYiraclar.pQ()),
            NotSatiri(AYiraclar.pq()),
            MetinSatiri(AYiraclar.pR()),
            MetinSatiri(AYiraclar.pr()),
            MetinSatiri(AYiraclar.pS()),
            MetinSatiri(AYiraclar.ps()),
            MetinSatiri(AYiraclar.pT()),
            MetinSatiri(AYiraclar.pt()),
            MetinSatiri(AYiraclar.pU()),
            MetinSatiri(AYiraclar.pu()),
            MetinSatiri(AYiraclar.pV()),
            MetinSatiri(AYiraclar.pv()),
            MetinSatiri(AYiraclar.pW()),
            MetinSatiri(AYiraclar.pw()),
            MetinSatiri(AYiraclar.pX()),
            MetinSatiri(AYiraclar.px()),
            MetinSatiri(AYiraclar.pY()),
            MetinSatiri(AYiraclar.py()),
            MetinSatiri(AYiraclar.pZ()),
            MetinSatiri(AYiraclar.pz()),
            DegerSatiri(AYiraclar.QA(), AYiraclar.Qa()),
            DegerSatiri(AYiraclar.QB(), AYiraclar.Qb()),
            DegerSatiri(AYiraclar.QC(), AYiraclar.Qc()),
            DegerSatiri(AYiraclar.QD(), AYiraclar.Qd()),
            DegerSatiri(AYiraclar.QE(), AYiraclar.Qe()),
        }, Array.Empty<SablonTablo>(), Array.Empty<String>(), Array.Empty<String>(), false),

        new SablonBolum(AYiraclar.QF(), AYiraclar.Qf(), AYiraclar.E(), new[]
        {
            MetinSatiri(AYiraclar.QG()),
            MetinSatiri(AYiraclar.Qg()),
            MetinSatiri(AYiraclar.QH()),
            MetinSatiri(AYiraclar.Qh()),
            MetinSatiri(AYiraclar.QI()),
            MetinSatiri(AYiraclar.Qi()),
        }, Array.Empty<SablonTablo>(), Array.Empty<String>(), new[] { AYiraclar.QJ() }, false),

        new SablonBolum(AYiraclar.Qj(), AYiraclar.QK(), AYiraclar.E(), new[]
        {
            MetinSatiri(AYiraclar.Qk()),
            DegerSatiri(AYiraclar.QL(), AYiraclar.Ql()),
            DegerSatiri(AYiraclar.QM(), AYiraclar.Qm()),
            DegerSatiri(AYiraclar.QN(), AYiraclar.Qn()),
            DegerSatiri(AYiraclar.QO(), AYiraclar.Qo()),
            MetinSatiri(AYiraclar.QP()),
            MetinSatiri(AYiraclar.kE()),
            MetinSatiri(AYiraclar.fU()),
            MetinSatiri(AYiraclar.Qp()),
            MetinSatiri(AYiraclar.QQ()),
            MetinSatiri(AYiraclar.kf()),
            MetinSatiri(AYiraclar.Qq()),
            MetinSatiri(AYiraclar.kg()),
            MetinSatiri(AYiraclar.QR()),
            MetinSatiri(AYiraclar.Qr()),
            MetinSatiri(AYiraclar.ik()),
            MetinSatiri(AYiraclar.QS()),
            MetinSatiri(AYiraclar.kI()),
            DegerSatiri(AYiraclar.Qs(), AYiraclar.QT()),
            DegerSatiri(AYiraclar.Qt(), AYiraclar.QU()),
            DegerSatiri(AYiraclar.Qu(), AYiraclar.QV()),
            DegerSatiri(AYiraclar.Qv(), AYiraclar.QW()),
            DegerSatiri(AYiraclar.Qw(), AYiraclar.QX()),
        }, new[]
        {
            new SablonTablo(AYiraclar.Qx(), AYiraclar.ke(), new[]
            {
                Kolon(AYiraclar.NN(), AYiraclar.QY()),
                Kolon(AYiraclar.mP(), AYiraclar.Qy()),
                Kolon(AYiraclar.NO(), AYiraclar.QZ()),
                Kolon(AYiraclar.NP(), AYiraclar.Qz()),
                Kolon(AYiraclar.MV(), AYiraclar.qA()),
                Kolon(AYiraclar.qa(), AYiraclar.qB()),
                Kolon(AYiraclar.qb(), AYiraclar.qC()),
            }, AYiraclar.qc(), new[] { AYiraclar.qD() }, false),
            new SablonTablo(AYiraclar.qd(), AYiraclar.kF(), new[]
            {
                Kolon(AYiraclar.NQ(), AYiraclar.qE()),
                Kolon(AYiraclar.my(), AYiraclar.qe()),
                Kolon(AYiraclar.NR(), AYiraclar.qF()),
                Kolon(AYiraclar.Nr(), AYiraclar.qf()),
                Kolon(AYiraclar.fc(), AYiraclar.qG()),
                Kolon(AYiraclar.qg(), AYiraclar.qH()),
                Kolon(AYiraclar.qh(), AYiraclar.qI()),
                Kolon(AYiraclar.qi(), AYiraclar.qJ()),
                Kolon(AYiraclar.qj(), AYiraclar.qK()),
            }, AYiraclar.qk(), new[]
            {
                AYiraclar.qL(), AYiraclar.qD(), AYiraclar.ql(), AYiraclar.qM(), AYiraclar.qm(),
                AYiraclar.qN(), AYiraclar.qn(), AYiraclar.qO(), AYiraclar.qo(), AYiraclar.qP(),
                AYiraclar.qp(), AYiraclar.qQ(),
            }, false),
            new SablonTablo(AYiraclar.qq(), AYiraclar.kG(), new[]
            {
                Kolon(AYiraclar.qR(), AYiraclar.qr()),
                Kolon(AYiraclar.Ol(), AYiraclar.qS()),
                Kolon(AYiraclar.mI(), AYiraclar.qs()),
                Kolon(AYiraclar.MV(), AYiraclar.qT()),
                Kolon(AYiraclar.qt(), AYiraclar.qU()),
                Kolon(AYiraclar.qu(), AYiraclar.qV()),
            }, AYiraclar.qv(), new[] { AYiraclar.qW() }, false),
            new SablonTablo(AYiraclar.qw(), AYiraclar.kH(), new[]
            {
                Kolon(AYiraclar.mG(), AYiraclar.qX()),
                Kolon(AYiraclar.qx(), AYiraclar.qY()),
                Kolon(AYiraclar.mI(), AYiraclar.qy()),
                Kolon(AYiraclar.qZ(), AYiraclar.qz()),
                Kolon(AYiraclar.mC(), AYiraclar.RA()),
                Kolon(AYiraclar.mD(), AYiraclar.Ra()),
                Kolon(AYiraclar.mM(), AYiraclar.RB()),
                Kolon(AYiraclar.mN(), AYiraclar.Rb()),
                Kolon(AYiraclar.mO(), AYiraclar.RC()),
                Kolon(AYiraclar.qt(), AYiraclar.Rc()),
            }, AYiraclar.RD(), new[] { AYiraclar.qW() }, false),
            new SablonTablo(AYiraclar.Rd(), AYiraclar.kh(), new[]
            {
                Kolon(AYiraclar.mw(), AYiraclar.RE()),
                Kolon(AYiraclar.mx(), AYiraclar.Re()),
                Kolon(AYiraclar.bz(), AYiraclar.RF()),
                Kolon(AYiraclar.CA(), AYiraclar.Rf()),
                Kolon(AYiraclar.Ca(), AYiraclar.RG()),
                Kolon(AYiraclar.nf(), AYiraclar.Rg()),
                Kolon(AYiraclar.Nd(), AYiraclar.RH()),
            }, AYiraclar.Rh(), new[] { AYiraclar.RI(), AYiraclar.qW() }, false),
            new SablonTablo(AYiraclar.Ri(), AYiraclar.ki(), new[]
            {
                Kolon(AYiraclar.mI(), AYiraclar.RJ()),
                Kolon(AYiraclar.NW(), AYiraclar.Rj()),
                Kolon(AYiraclar.Nw(), AYiraclar.RK()),
                Kolon(AYiraclar.NX(), AYiraclar.Rk()),
                Kolon(AYiraclar.ib(), AYiraclar.RL()),
            }, AYiraclar.Rl(), new[] { AYiraclar.RM(), AYiraclar.qW() }, false),
            new SablonTablo(AYiraclar.Rm(), AYiraclar.kJ(), new[]
            {
                Kolon(AYiraclar.mI(), AYiraclar.RN()),
                Kolon(AYiraclar.nj(), AYiraclar.Rn()),
                Kolon(AYiraclar.nK(), AYiraclar.RO()),
                Kolon(AYiraclar.nk(), AYiraclar.Ro()),
            }, AYiraclar.RP(), new[] { AYiraclar.Rp(), AYiraclar.qW() }, false),
            new SablonTablo(AYiraclar.RQ(), AYiraclar.kj(), new[]
            {
                Kolon(AYiraclar.bl(), AYiraclar.Rq()),
                Kolon(AYiraclar.mI(), AYiraclar.RR()),
                Kolon(AYiraclar.Rr(), AYiraclar.RS()),
            }, AYiraclar.Rs(), new[] { AYiraclar.RT(), AYiraclar.qW() }, false),
            new SablonTablo(AYiraclar.Rt(), AYiraclar.kK(), new[]
            {
                Kolon(AYiraclar.Nz(), AYiraclar.RU()),
                Kolon(AYiraclar.mQ(), AYiraclar.Ru()),
                Kolon(AYiraclar.mw(), AYiraclar.RV()),
                Kolon(AYiraclar.mx(), AYiraclar.Rv()),
                Kolon(AYiraclar.RW(), AYiraclar.Rw()),
                Kolon(AYiraclar.mE(), AYiraclar.RX()),
                Kolon(AYiraclar.CC(), AYiraclar.Rx()),
            }, AYiraclar.RY(), new[] { AYiraclar.Ry(), AYiraclar.qW() }, false),
        }, Array.Empty<String>(), Array.Empty<String>(), false),

        new SablonBolum(AYiraclar.RZ(), AYiraclar.Rz(), AYiraclar.E(), new[]
        {
            MetinSatiri(AYiraclar.kk()),
            DegerSatiri(AYiraclar.rA(), AYiraclar.ra()),
        }, new[]
        {
            new SablonTablo(AYiraclar.rB(), AYiraclar.kL(), new[]
            {
                Kolon(AYiraclar.MV(), AYiraclar.rb()),
                Kolon(AYiraclar.Nk(), AYiraclar.rC()),
                Kolon(AYiraclar.mI(), AYiraclar.rc()),
                Kolon(AYiraclar.CC(), AYiraclar.rD()),
            }, AYiraclar.rd(), new[] { AYiraclar.rE(), AYiraclar.qW() }, false),
        }, Array.Empty<String>(), Array.Empty<String>(), false),

        new SablonBolum(AYiraclar.re(), AYiraclar.rF(), AYiraclar.E(), new[]
        {
            MetinSatiri(AYiraclar.rf()),
            DegerSatiri(AYiraclar.rG(), AYiraclar.rg()),
            DegerSatiri(AYiraclar.rH(), AYiraclar.rh()),
            MetinSatiri(AYiraclar.rI()),
            MetinSatiri(AYiraclar.ri()),
            MetinSatiri(AYiraclar.rJ()),
            MetinSatiri(AYiraclar.rj()),
            MetinSatiri(AYiraclar.rK()),
        }, new[]
        {
            new SablonTablo(AYiraclar.rk(), AYiraclar.rL(), new[]
            {
                Kolon(AYiraclar.Nz(), AYiraclar.rl()),
                Kolon(AYiraclar.mI(), AYiraclar.rM()),
                Kolon(AYiraclar.nm(), AYiraclar.rm()),
                Kolon(AYiraclar.nN(), AYiraclar.rN()),
                Kolon(AYiraclar.no(), AYiraclar.rn()),
                Kolon(AYiraclar.nP(), AYiraclar.rO()),
                Kolon(AYiraclar.np(), AYiraclar.ro()),
                Kolon(AYiraclar.nQ(), AYiraclar.rP()),
                Kolon(AYiraclar.nq(), AYiraclar.rp()),
                Kolon(AYiraclar.De(), AYiraclar.rQ()),
                Kolon(AYiraclar.nw(), AYiraclar.rq()),
                Kolon(AYiraclar.nX(), AYiraclar.rR()),
                Kolon(AYiraclar.nx(), AYiraclar.rr()),
                Kolon(AYiraclar.nY(), AYiraclar.rS()),
                Kolon(AYiraclar.ns(), AYiraclar.rs()),
                Kolon(AYiraclar.OC(), AYiraclar.rT()),
                Kolon(AYiraclar.rt(), AYiraclar.rU()),
            }, AYiraclar.ru(), new[] { AYiraclar.rV(), AYiraclar.qW() }, true),
            new SablonTablo(AYiraclar.rv(), AYiraclar.rW(), new[]
            {
                Kolon(AYiraclar.rw(), AYiraclar.rX()),
                Kolon(AYiraclar.bm(), AYiraclar.rx()),
                Kolon(AYiraclar.bn(), AYiraclar.rY()),
                Kolon(AYiraclar.bo(), AYiraclar.ry()),
                Kolon(AYiraclar.bp(), AYiraclar.rZ()),
                Kolon(AYiraclar.bq(), AYiraclar.rz()),
                Kolon(AYiraclar.br(), AYiraclar.SA()),
            }, AYiraclar.Sa(), new[] { AYiraclar.SB(), AYiraclar.qW() }, false),
        }, Array.Empty<String>(), Array.Empty<String>(), false),

        new SablonBolum(AYiraclar.Sb(), AYiraclar.SC(), AYiraclar.E(), new[]
        {
            MetinSatiri(AYiraclar.Sc()),
            MetinSatiri(AYiraclar.SD()),
        }, new[]
        {
            new SablonTablo(AYiraclar.Sd(), AYiraclar.av(), new[]
            {
                Kolon(AYiraclar.mw(), AYiraclar.SE()),
                Kolon(AYiraclar.mx(), AYiraclar.Se()),
                Kolon(AYiraclar.bn(), AYiraclar.SF()),
                Kolon(AYiraclar.De(), AYiraclar.Sf()),
                Kolon(AYiraclar.GK(), AYiraclar.SG()),
            }, AYiraclar.Sg(), new[] { AYiraclar.SH(), AYiraclar.qW() }, false),
        }, Array.Empty<String>(), Array.Empty<String>(), false),

        new SablonBolum(AYiraclar.Sh(), AYiraclar.SI(), AYiraclar.E(), new[]
        {
            MetinSatiri(AYiraclar.Si()),
            MetinSatiri(AYiraclar.iL()),
            NotSatiri(AYiraclar.SJ()),
        }, Array.Empty<SablonTablo>(), Array.Empty<String>(), Array.Empty<String>(), false),

        new SablonBolum(AYiraclar.iO(), AYiraclar.Sj(), AYiraclar.E(), new[]
        {
            MetinSatiri(AYiraclar.SK()),
            DegerSatiri(AYiraclar.Sk(), AYiraclar.SL()),
            DegerSatiri(AYiraclar.Sl(), AYiraclar.SM()),
        }, new[]
        {
            new SablonTablo(AYiraclar.Sm(), AYiraclar.SN(), new[]
            {
                Kolon(AYiraclar.Nt(), AYiraclar.Sn()),
                Kolon(AYiraclar.NU(), AYiraclar.SO()),
                Kolon(AYiraclar.So(), AYiraclar.SP()),
                Kolon(AYiraclar.Cw(), AYiraclar.Sp()),
                Kolon(AYiraclar.CC(), AYiraclar.SQ()),
            }, AYiraclar.Sq(), null, false),
        }, Array.Empty<String>(), new[] { AYiraclar.SR() }, false),

        new SablonBolum(AYiraclar.Sr(), AYiraclar.SS(), AYiraclar.E(), new[]
        {
            MetinSatiri(AYiraclar.Ss()),
        }, Array.Empty<SablonTablo>(), Array.Empty<String>(), Array.Empty<String>(), false),

        new SablonBolum(AYiraclar.ST(), AYiraclar.St(), AYiraclar.SU(), Array.Empty<SablonSatir>(), Array.Empty<SablonTablo>(), new[] { AYiraclar.il(), AYiraclar.Su(), AYiraclar.ay() }, new[] { AYiraclar.iN() }, true),
        new SablonBolum(AYiraclar.SV(), AYiraclar.Sv(), AYiraclar.SW(), Array.Empty<SablonSatir>(), Array.Empty<SablonTablo>(), new[] { AYiraclar.Sw() }, new[] { AYiraclar.Sw() }, true),
        new SablonBolum(AYiraclar.SX(), AYiraclar.Sx(), AYiraclar.E(), Array.Empty<SablonSatir>(), Array.Empty<SablonTablo>(), new[] { AYiraclar.SY() }, Array.Empty<String>(), true),

        new SablonBolum(AYiraclar.im(), AYiraclar.Sy(), AYiraclar.SZ(), Array.Empty<SablonSatir>(), Array.Empty<SablonTablo>(), new[] { AYiraclar.aW() }, Array.Empty<String>(), true),

        new SablonBolum(AYiraclar.Sz(), AYiraclar.sA(), AYiraclar.sa(), Array.Empty<SablonSatir>(), Array.Empty<SablonTablo>(), Array.Empty<String>(), new[] { AYiraclar.sB(), AYiraclar.sb(), AYiraclar.sC() }, true),
    };

    /// <summary>Tek değerli token'ların kataloğu (şablon sırasıyla).</summary>
    public static readonly IReadOnlyList<TokenTanimi> TekilTokenlar = new List<TokenTanimi>
    {
        new TokenTanimi(AYiraclar.jp(), AYiraclar.sc(), AYiraclar.sD()),
        new TokenTanimi(AYiraclar.pi(), AYiraclar.MS(), AYiraclar.sD()),
        new TokenTanimi(AYiraclar.pj(), AYiraclar.sd(), AYiraclar.sD()),
        new TokenTanimi(AYiraclar.pg(), AYiraclar.sE(), AYiraclar.sD()),
        new TokenTanimi(AYiraclar.pH(), AYiraclar.se(), AYiraclar.sD()),
        new TokenTanimi(AYiraclar.sF(), AYiraclar.MW(), AYiraclar.sD()),
        new TokenTanimi(AYiraclar.sf(), AYiraclar.MX(), AYiraclar.sD()),
        new TokenTanimi(AYiraclar.sG(), AYiraclar.MY(), AYiraclar.sD()),
        new TokenTanimi(AYiraclar.sg(), AYiraclar.MZ(), AYiraclar.sD()),
        new TokenTanimi(AYiraclar.sH(), AYiraclar.mA(), AYiraclar.sD()),
        new TokenTanimi(AYiraclar.sh(), AYiraclar.mB(), AYiraclar.sD()),
        new TokenTanimi(AYiraclar.sI(), AYiraclar.Ck(), AYiraclar.sD()),
        new TokenTanimi(AYiraclar.si(), AYiraclar.sJ(), AYiraclar.sD()),
        new TokenTanimi(AYiraclar.sj(), AYiraclar.sK(), AYiraclar.sD()),
        new TokenTanimi(AYiraclar.sk(), AYiraclar.sL(), AYiraclar.sD()),

        new TokenTanimi(AYiraclar.pk(), AYiraclar.sl(), AYiraclar.sD()),
        new TokenTanimi(AYiraclar.Qa(), AYiraclar.QA(), AYiraclar.sM()),
        new TokenTanimi(AYiraclar.Qb(), AYiraclar.QB(), AYiraclar.sM()),
        new TokenTanimi(AYiraclar.sm(), AYiraclar.sN(), AYiraclar.sM()),
        new TokenTanimi(AYiraclar.sn(), AYiraclar.sO(), AYiraclar.sM()),
        new TokenTanimi(AYiraclar.Qe(), AYiraclar.QE(), AYiraclar.sM()),
        new TokenTanimi(AYiraclar.Qd(), AYiraclar.QD(), AYiraclar.sM()),

        new TokenTanimi(AYiraclar.pl(), AYiraclar.so(), AYiraclar.sP()),
        new TokenTanimi(AYiraclar.pm(), AYiraclar.sp(), AYiraclar.sP()),
        new TokenTanimi(AYiraclar.pn(), AYiraclar.sQ(), AYiraclar.sP()),
        new TokenTanimi(AYiraclar.po(), AYiraclar.sq(), AYiraclar.sP()),
        new TokenTanimi(AYiraclar.sR(), AYiraclar.sr(), AYiraclar.sP()),

        new TokenTanimi(AYiraclar.sS(), AYiraclar.nl(), AYiraclar.aW()),
        new TokenTanimi(AYiraclar.ss(), AYiraclar.sT(), AYiraclar.aW()),
        new TokenTanimi(AYiraclar.st(), AYiraclar.sU(), AYiraclar.su()),
        new TokenTanimi(AYiraclar.sV(), AYiraclar.sv(), AYiraclar.su()),
        new TokenTanimi(AYiraclar.Qn(), AYiraclar.QN(), AYiraclar.su()),
        new TokenTanimi(AYiraclar.sW(), AYiraclar.sw(), AYiraclar.su()),
        new TokenTanimi(AYiraclar.sX(), AYiraclar.sx(), AYiraclar.su()),
        new TokenTanimi(AYiraclar.sY(), AYiraclar.sy(), AYiraclar.su()),
        new TokenTanimi(AYiraclar.sZ(), AYiraclar.sz(), AYiraclar.su()),
        new TokenTanimi(AYiraclar.rh(), AYiraclar.TA(), AYiraclar.su()),
        new TokenTanimi(AYiraclar.ra(), AYiraclar.Ta(), AYiraclar.su()),
        new TokenTanimi(AYiraclar.TB(), AYiraclar.Tb(), AYiraclar.su()),
        new TokenTanimi(AYiraclar.TC(), AYiraclar.Tc(), AYiraclar.su()),
        new TokenTanimi(AYiraclar.Qo(), AYiraclar.TD(), AYiraclar.su()),

        new TokenTanimi(AYiraclar.QT(), AYiraclar.Qs(), AYiraclar.Td()),
        new TokenTanimi(AYiraclar.QU(), AYiraclar.TE(), AYiraclar.Td()),
        new TokenTanimi(AYiraclar.QV(), AYiraclar.Qu(), AYiraclar.Td()),
        new TokenTanimi(AYiraclar.Te(), AYiraclar.TF(), AYiraclar.Td()),
        new TokenTanimi(AYiraclar.Tf(), AYiraclar.TG(), AYiraclar.Td()),
        new TokenTanimi(AYiraclar.Tg(), AYiraclar.TH(), AYiraclar.Td()),
        new TokenTanimi(AYiraclar.Th(), AYiraclar.TI(), AYiraclar.Td()),

        new TokenTanimi(AYiraclar.SM(), AYiraclar.Ti(), AYiraclar.TJ()),
        new TokenTanimi(AYiraclar.Tj(), AYiraclar.TK(), AYiraclar.Tk()),
        new TokenTanimi(AYiraclar.TL(), AYiraclar.Tl(), AYiraclar.Tk()),
        new TokenTanimi(AYiraclar.TM(), AYiraclar.Tm(), AYiraclar.TN()),
        new TokenTanimi(AYiraclar.Tn(), AYiraclar.TO(), AYiraclar.TN()),
        new TokenTanimi(AYiraclar.To(), AYiraclar.TP(), AYiraclar.sM()),
        new TokenTanimi(AYiraclar.Tp(), AYiraclar.TQ(), AYiraclar.sM()),
        new TokenTanimi(AYiraclar.Tq(), AYiraclar.TR(), AYiraclar.sM()),
        new TokenTanimi(AYiraclar.Tr(), AYiraclar.TS(), AYiraclar.TN()),
        new TokenTanimi(AYiraclar.Ts(), AYiraclar.TT(), AYiraclar.TN()),
        new TokenTanimi(AYiraclar.Tt(), AYiraclar.TU(), AYiraclar.TN()),
        new TokenTanimi(AYiraclar.Tu(), AYiraclar.TV(), AYiraclar.TN()),
        new TokenTanimi(AYiraclar.Tv(), AYiraclar.TW(), AYiraclar.TN()),
        new TokenTanimi(AYiraclar.Tw(), AYiraclar.TX(), AYiraclar.TN()),
        new TokenTanimi(AYiraclar.Tx(), AYiraclar.TY(), AYiraclar.TN()),
        new TokenTanimi(AYiraclar.Ty(), AYiraclar.TZ(), AYiraclar.TN()),
        new TokenTanimi(AYiraclar.Tz(), AYiraclar.tA(), AYiraclar.TN()),
        new TokenTanimi(AYiraclar.ta(), AYiraclar.tB(), AYiraclar.TN()),
        new TokenTanimi(AYiraclar.tb(), AYiraclar.tC(), AYiraclar.TN()),
        new TokenTanimi(AYiraclar.tc(), AYiraclar.tD(), AYiraclar.TN()),
        new TokenTanimi(AYiraclar.td(), AYiraclar.tE(), AYiraclar.TN()),
        new TokenTanimi(AYiraclar.te(), AYiraclar.tF(), AYiraclar.TN()),
        new TokenTanimi(AYiraclar.tf(), AYiraclar.tG(), AYiraclar.TN()),
        new TokenTanimi(AYiraclar.tg(), AYiraclar.tH(), AYiraclar.TN()),
        new TokenTanimi(AYiraclar.th(), AYiraclar.tI(), AYiraclar.TN()),
        new TokenTanimi(AYiraclar.fU(), AYiraclar.ti(), AYiraclar.tJ()),
        new TokenTanimi(AYiraclar.tj(), AYiraclar.tK(), AYiraclar.TN()),
        new TokenTanimi(AYiraclar.tk(), AYiraclar.tL(), AYiraclar.TN()),
        new TokenTanimi(AYiraclar.tl(), AYiraclar.tM(), AYiraclar.TN()),
        new TokenTanimi(AYiraclar.tm(), AYiraclar.tN(), AYiraclar.TN()),
        new TokenTanimi(AYiraclar.tn(), AYiraclar.tO(), AYiraclar.TN()),
        new TokenTanimi(AYiraclar.to(), AYiraclar.tP(), AYiraclar.TN()),
        new TokenTanimi(AYiraclar.tp(), AYiraclar.tQ(), AYiraclar.TN()),
        new TokenTanimi(AYiraclar.tq(), AYiraclar.tR(), AYiraclar.tr()),
        new TokenTanimi(AYiraclar.tS(), AYiraclar.ts(), AYiraclar.tr()),
        new TokenTanimi(AYiraclar.tT(), AYiraclar.tt(), AYiraclar.tr()),

        new TokenTanimi(AYiraclar.tU(), AYiraclar.tu(), AYiraclar.sD()),
        new TokenTanimi(AYiraclar.tV(), AYiraclar.tv(), AYiraclar.QJ()),
        new TokenTanimi(AYiraclar.tW(), AYiraclar.tw(), AYiraclar.QJ()),
        new TokenTanimi(AYiraclar.tX(), AYiraclar.tx(), AYiraclar.QJ()),
        new TokenTanimi(AYiraclar.tY(), AYiraclar.ty(), AYiraclar.QJ()),
        new TokenTanimi(AYiraclar.tZ(), AYiraclar.tz(), AYiraclar.QJ()),
        new TokenTanimi(AYiraclar.UA(), AYiraclar.Ua(), AYiraclar.QJ()),
        new TokenTanimi(AYiraclar.UB(), AYiraclar.Ub(), AYiraclar.QJ()),
        new TokenTanimi(AYiraclar.UC(), AYiraclar.Uc(), AYiraclar.QJ()),
        new TokenTanimi(AYiraclar.UD(), AYiraclar.Ud(), AYiraclar.QJ()),
        new TokenTanimi(AYiraclar.UE(), AYiraclar.Ue(), AYiraclar.QJ()),
        new TokenTanimi(AYiraclar.UF(), AYiraclar.Uf(), AYiraclar.QJ()),
        new TokenTanimi(AYiraclar.UG(), AYiraclar.Ug(), AYiraclar.QJ()),
    };

    /// <summary>Serbest metin token'ları.</summary>
    public static readonly IReadOnlyList<TokenTanimi> MetinTokenlari = new List<TokenTanimi>
    {
        new TokenTanimi(AYiraclar.pQ(), AYiraclar.UH(), AYiraclar.Uh()),
        new TokenTanimi(AYiraclar.pS(), AYiraclar.UI(), AYiraclar.Uh()),
        new TokenTanimi(AYiraclar.pT(), AYiraclar.Ui(), AYiraclar.Uh()),
        new TokenTanimi(AYiraclar.pU(), AYiraclar.UJ(), AYiraclar.Uh()),
        new TokenTanimi(AYiraclar.px(), AYiraclar.Uj(), AYiraclar.Uh()),
        new TokenTanimi(AYiraclar.py(), AYiraclar.UK(), AYiraclar.Uh()),
        new TokenTanimi(AYiraclar.pz(), AYiraclar.Uk(), AYiraclar.Uh()),
        new TokenTanimi(AYiraclar.Qg(), AYiraclar.UL(), AYiraclar.Uh()),
        new TokenTanimi(AYiraclar.Qh(), AYiraclar.Ul(), AYiraclar.Uh()),
        new TokenTanimi(AYiraclar.Qi(), AYiraclar.UM(), AYiraclar.Uh()),
        new TokenTanimi(AYiraclar.Qk(), AYiraclar.Um(), AYiraclar.Uh()),
        new TokenTanimi(AYiraclar.kE(), AYiraclar.UN(), AYiraclar.Uh()),
        new TokenTanimi(AYiraclar.kf(), AYiraclar.Un(), AYiraclar.Uh()),
        new TokenTanimi(AYiraclar.kg(), AYiraclar.Qq(), AYiraclar.Uh()),
        new TokenTanimi(AYiraclar.kI(), AYiraclar.UO(), AYiraclar.Uh()),
        new TokenTanimi(AYiraclar.kk(), AYiraclar.Uo(), AYiraclar.Uh()),
        new TokenTanimi(AYiraclar.rf(), AYiraclar.UP(), AYiraclar.Uh()),
        new TokenTanimi(AYiraclar.Sc(), AYiraclar.Up(), AYiraclar.Uh()),
        new TokenTanimi(AYiraclar.Si(), AYiraclar.UQ(), AYiraclar.Uh()),
        new TokenTanimi(AYiraclar.SK(), AYiraclar.Uq(), AYiraclar.Uh()),
        new TokenTanimi(AYiraclar.Ss(), AYiraclar.UR(), AYiraclar.Uh()),
    };

    /// <summary>Görsel token'ları.</summary>
    public static readonly IReadOnlyList<TokenTanimi> GorselTokenlari = new List<TokenTanimi>
    {
        new TokenTanimi(AYiraclar.Ur(), AYiraclar.US(), AYiraclar.Us()),
        new TokenTanimi(AYiraclar.UT(), AYiraclar.Ut(), AYiraclar.Us()),
        new TokenTanimi(AYiraclar.UU(), AYiraclar.Uu(), AYiraclar.Us()),
        new TokenTanimi(AYiraclar.UV(), AYiraclar.Uv(), AYiraclar.Us()),
        new TokenTanimi(AYiraclar.UW(), AYiraclar.Uw(), AYiraclar.Us()),
        new TokenTanimi(AYiraclar.UX(), AYiraclar.Ux(), AYiraclar.Us()),
        new TokenTanimi(AYiraclar.ik(), AYiraclar.UY(), AYiraclar.Us()),
        new TokenTanimi(AYiraclar.iL(), AYiraclar.Uy(), AYiraclar.Us()),
        new TokenTanimi(AYiraclar.pw(), AYiraclar.UZ(), AYiraclar.Us()),
    };

    /// <summary>Gömülü tablo token'ları.</summary>
    public static readonly IReadOnlyList<TokenTanimi> DogalTabloTokenlari = new List<TokenTanimi>
    {
        new TokenTanimi(AYiraclar.Uz(), AYiraclar.uA(), AYiraclar.ua()),
        new TokenTanimi(AYiraclar.uB(), AYiraclar.ub(), AYiraclar.ua()),
        new TokenTanimi(AYiraclar.uC(), AYiraclar.uc(), AYiraclar.ua()),
        new TokenTanimi(AYiraclar.uD(), AYiraclar.ud(), AYiraclar.ua()),
        new TokenTanimi(AYiraclar.uE(), AYiraclar.ue(), AYiraclar.ua()),
        new TokenTanimi(AYiraclar.uF(), AYiraclar.uf(), AYiraclar.ua()),
        new TokenTanimi(AYiraclar.uG(), AYiraclar.ug(), AYiraclar.ua()),
        new TokenTanimi(AYiraclar.Qr(), AYiraclar.uH(), AYiraclar.ua()),
        new TokenTanimi(AYiraclar.uh(), AYiraclar.uI(), AYiraclar.ua()),
        new TokenTanimi(AYiraclar.rJ(), AYiraclar.ui(), AYiraclar.ua()),
        new TokenTanimi(AYiraclar.rj(), AYiraclar.uJ(), AYiraclar.ua()),
        new TokenTanimi(AYiraclar.Qp(), AYiraclar.uj(), AYiraclar.ua()),
        new TokenTanimi(AYiraclar.rK(), AYiraclar.uK(), AYiraclar.ua()),
        new TokenTanimi(AYiraclar.QR(), AYiraclar.uk(), AYiraclar.ua()),
        new TokenTanimi(AYiraclar.pu(), AYiraclar.uL(), AYiraclar.ua()),
        new TokenTanimi(AYiraclar.pV(), AYiraclar.ul(), AYiraclar.ua()),
        new TokenTanimi(AYiraclar.pv(), AYiraclar.uM(), AYiraclar.ua()),
        new TokenTanimi(AYiraclar.SD(), AYiraclar.um(), AYiraclar.uN()),
        new TokenTanimi(AYiraclar.ri(), AYiraclar.un(), AYiraclar.uN()),
        new TokenTanimi(AYiraclar.pW(), AYiraclar.uO(), AYiraclar.uN()),
    };

    /// <summary>Sahip token'ları.</summary>
    public static readonly IReadOnlyList<TokenTanimi> SahipTokenlari = new List<TokenTanimi>
    {
        new TokenTanimi(AYiraclar.qW(), AYiraclar.uo(), AYiraclar.uP()),
        new TokenTanimi(AYiraclar.qD(), AYiraclar.up(), AYiraclar.uP()),
        new TokenTanimi(AYiraclar.Pn(), AYiraclar.uQ(), AYiraclar.uP()),
    };
}
