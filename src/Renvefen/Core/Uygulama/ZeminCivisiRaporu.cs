/*
 * Builds a soil-nail wall design report as a DocxWriter document and saves it to a path. Yaz
 * writes a cover page, the design basis, geometry, soil layers, nail rows, stage stability
 * results, nail force checks and a run of numbered appendices, drawing values from the wizard
 * input, the run result and the design output. Text comes as Turkish and English pairs handed to
 * R.Pick, and numbers go through Bicimle with a culture chosen from R.English. Local functions in
 * Yaz share state with its body: the symbol keys used by calculation blocks, the long cell texts
 * moved to a footnote table, the appendix counter and the pending key-value table built while the
 * free-text summary is parsed. The contents, table and figure lists and symbol list are inserted
 * last, at a mark taken just after the cover, because they depend on the whole body.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using QuadeLin.Cizim;
using QuadeLin.Ortak;

namespace Renvefen.Core.Uygulama;

/// <summary>
/// The report's only document-writing entry point is Yaz; Cumle, EkBolumBasi and AyriBolumBasligi
/// are public helpers for turning summary headings into captions and classifying them.
/// </summary>
public static class ZeminCivisiRaporu
{
    /// <summary>
    /// Built once by SayiKulturuOlustur; used for numbers whenever R.English is false, both by
    /// Bicimle and by the table builders given the culture further down.
    /// </summary>
    private static readonly CultureInfo SayiKulturu = SayiKulturuOlustur();

    /// <summary>
    /// Symbol list rows, listed in this order. Entries whose last argument is true are always
    /// listed; the others appear only if a calculation block registered their key or, when the
    /// seventh argument is not null, its pattern matches the body text. Entries with a null seventh
    /// argument and a false last argument can only appear by being registered.
    /// </summary>
    private static readonly ZeminCivisiKolonTanimi[] Semboller =
    [
        Sembol(baa.bdm.aFI(), baa.bdm.aFI(), baa.bdm.aFI(), baa.bdm.IM(), baa.bdm.aqy(), baa.bdm.aqZ(), null, true),
        Sembol(baa.bdm.aqz(), baa.bdm.aqz(), baa.bdm.aqz(), baa.bdm.IM(), baa.bdm.aRA(), baa.bdm.aRa(), null, true),
        Sembol(baa.bdm.aQI(), baa.bdm.aRB(), baa.bdm.aRB(), baa.bdm.IM(), baa.bdm.aRb(), baa.bdm.aRC(), null, true),
        Sembol(baa.bdm.aQi(), baa.bdm.aRc(), baa.bdm.aRc(), baa.bdm.IM(), baa.bdm.aRD(), baa.bdm.aRd(), null, true),
        Sembol(baa.bdm.gH(), baa.bdm.gH(), baa.bdm.gH(), baa.bdm.IM(), baa.bdm.aRE(), baa.bdm.aRe(), null, false),
        Sembol(baa.bdm.aRF(), baa.bdm.dg(), baa.bdm.dg(), baa.bdm.Il(), baa.bdm.aRf(), baa.bdm.aRG(), null, true),
        Sembol(baa.bdm.gD(), baa.bdm.dN(), baa.bdm.dN(), baa.bdm.Ik(), baa.bdm.aRg(), baa.bdm.aRH(), null, true),
        Sembol(baa.bdm.De(), baa.bdm.dL(), baa.bdm.dL(), baa.bdm.Mq(), baa.bdm.aRh(), baa.bdm.aRI(), null, true),
        Sembol(baa.bdm.dp(), baa.bdm.aRi(), baa.bdm.aRi(), baa.bdm.Ik(), baa.bdm.aRJ(), baa.bdm.aRj(), null, true),
        Sembol(baa.bdm.aRK(), baa.bdm.aRk(), baa.bdm.aRk(), baa.bdm.Ik(), baa.bdm.aRL(), baa.bdm.aRl(), null, true),
        Sembol(baa.bdm.aRM(), baa.bdm.aRm(), baa.bdm.aRm(), baa.bdm.Ik(), baa.bdm.aRN(), baa.bdm.aRn(), baa.bdm.aRO(), false),
        Sembol(baa.bdm.aRo(), baa.bdm.aRP(), baa.bdm.aRP(), baa.bdm.Ik(), baa.bdm.aRp(), baa.bdm.aRQ(), baa.bdm.aRq(), false),
        Sembol(baa.bdm.Zs(), baa.bdm.Zs(), baa.bdm.aRR(), baa.bdm.de(), baa.bdm.aRr(), baa.bdm.aRS(), null, true),
        Sembol(baa.bdm.aRs(), baa.bdm.aRT(), baa.bdm.aRT(), baa.bdm.IM(), baa.bdm.aRt(), baa.bdm.aRU(), baa.bdm.aRu(), false),
        Sembol(baa.bdm.ce(), baa.bdm.aON(), baa.bdm.aON(), baa.bdm.de(), baa.bdm.aRV(), baa.bdm.aRv(), baa.bdm.aON(), false),
        Sembol(baa.bdm.aRW(), baa.bdm.aRw(), baa.bdm.aRw(), baa.bdm.IM(), baa.bdm.aRX(), baa.bdm.aRx(), baa.bdm.aRY(), false),
        Sembol(baa.bdm.apQ(), baa.bdm.aRy(), baa.bdm.aRy(), baa.bdm.zm(), baa.bdm.aRZ(), baa.bdm.aRz(), baa.bdm.arA(), false),
        Sembol(baa.bdm.app(), baa.bdm.ara(), baa.bdm.ara(), baa.bdm.zm(), baa.bdm.arB(), baa.bdm.arb(), baa.bdm.arC(), false),
        Sembol(baa.bdm.arc(), baa.bdm.arD(), baa.bdm.arD(), baa.bdm.zm(), baa.bdm.ard(), baa.bdm.arE(), baa.bdm.are(), false),
        Sembol(baa.bdm.apr(), baa.bdm.arF(), baa.bdm.arF(), baa.bdm.zm(), baa.bdm.arf(), baa.bdm.arG(), baa.bdm.arg(), false),
        Sembol(baa.bdm.apR(), baa.bdm.arH(), baa.bdm.arH(), baa.bdm.zm(), baa.bdm.arh(), baa.bdm.arI(), baa.bdm.ari(), false),
        Sembol(baa.bdm.arJ(), baa.bdm.arj(), baa.bdm.arj(), baa.bdm.zm(), baa.bdm.arK(), baa.bdm.ark(), baa.bdm.arL(), false),
        Sembol(baa.bdm.aps(), baa.bdm.arl(), baa.bdm.arl(), baa.bdm.zm(), baa.bdm.arM(), baa.bdm.arm(), baa.bdm.arN(), false),
        Sembol(baa.bdm.apv(), baa.bdm.aQf(), baa.bdm.aQG(), baa.bdm.zm(), baa.bdm.arn(), baa.bdm.arO(), baa.bdm.aro(), false),
        Sembol(baa.bdm.apx(), baa.bdm.arP(), baa.bdm.arp(), baa.bdm.zm(), baa.bdm.arQ(), baa.bdm.arq(), baa.bdm.arR(), false),
        Sembol(baa.bdm.apV(), baa.bdm.arr(), baa.bdm.arS(), baa.bdm.zm(), baa.bdm.ars(), baa.bdm.arT(), baa.bdm.art(), false),
        Sembol(baa.bdm.aQh(), baa.bdm.arU(), baa.bdm.arU(), baa.bdm.zm(), baa.bdm.aru(), baa.bdm.arV(), baa.bdm.arv(), false),
        Sembol(baa.bdm.apq(), baa.bdm.arW(), baa.bdm.arW(), baa.bdm.de(), baa.bdm.arw(), baa.bdm.arX(), baa.bdm.arx(), false),
        Sembol(baa.bdm.apS(), baa.bdm.arY(), baa.bdm.arY(), baa.bdm.de(), baa.bdm.ary(), baa.bdm.arZ(), baa.bdm.arz(), false),
        Sembol(baa.bdm.apW(), baa.bdm.aSA(), baa.bdm.aSA(), baa.bdm.de(), baa.bdm.aSa(), baa.bdm.aSB(), baa.bdm.aSA(), false),
        Sembol(baa.bdm.aSb(), baa.bdm.aSC(), baa.bdm.aSC(), baa.bdm.de(), baa.bdm.aSc(), baa.bdm.aSD(), baa.bdm.aSd(), false),
        Sembol(baa.bdm.aSE(), baa.bdm.aSe(), baa.bdm.aSe(), baa.bdm.de(), baa.bdm.aSF(), baa.bdm.aSf(), baa.bdm.aSG(), false),
        Sembol(baa.bdm.aSg(), baa.bdm.aSH(), baa.bdm.aSH(), baa.bdm.de(), baa.bdm.aSh(), baa.bdm.aSI(), baa.bdm.aSi(), false),
        Sembol(baa.bdm.aSJ(), baa.bdm.aSj(), baa.bdm.aSj(), baa.bdm.de(), baa.bdm.aSK(), baa.bdm.aSk(), baa.bdm.aSL(), false),
        Sembol(baa.bdm.SR(), baa.bdm.SR(), baa.bdm.SR(), baa.bdm.Ik(), baa.bdm.aSl(), baa.bdm.aSM(), baa.bdm.aSm(), false),
        Sembol(baa.bdm.aQS(), baa.bdm.aSN(), baa.bdm.aSN(), baa.bdm.aFM(), baa.bdm.aSn(), baa.bdm.aSO(), baa.bdm.aSo(), false),
        Sembol(baa.bdm.aQs(), baa.bdm.aSP(), baa.bdm.aSp(), baa.bdm.aFM(), baa.bdm.aSQ(), baa.bdm.aSq(), baa.bdm.aSR(), false),
        Sembol(baa.bdm.aqe(), baa.bdm.aSr(), baa.bdm.aSr(), baa.bdm.aAJ(), baa.bdm.aSS(), baa.bdm.aSs(), baa.bdm.aSr(), false),
        Sembol(baa.bdm.aqM(), baa.bdm.aST(), baa.bdm.aST(), baa.bdm.aAJ(), baa.bdm.aSt(), baa.bdm.aSU(), baa.bdm.aST(), false),
        Sembol(baa.bdm.aqE(), baa.bdm.aSu(), baa.bdm.aSu(), baa.bdm.aSV(), baa.bdm.aSv(), baa.bdm.aSW(), baa.bdm.aSu(), false),
        Sembol(baa.bdm.aqd(), baa.bdm.aqd(), baa.bdm.aqd(), baa.bdm.aSw(), baa.bdm.aSX(), baa.bdm.aSx(), null, false),
        Sembol(baa.bdm.gi(), baa.bdm.gi(), baa.bdm.gi(), baa.bdm.aSw(), baa.bdm.aSY(), baa.bdm.aSy(), null, false),
        Sembol(baa.bdm.aqb(), baa.bdm.aSZ(), baa.bdm.aSZ(), baa.bdm.aSz(), baa.bdm.asA(), baa.bdm.asa(), baa.bdm.asB(), false),
        Sembol(baa.bdm.aqB(), baa.bdm.asb(), baa.bdm.asb(), baa.bdm.aSz(), baa.bdm.asC(), baa.bdm.asc(), baa.bdm.asD(), false),
        Sembol(baa.bdm.aqc(), baa.bdm.asd(), baa.bdm.asd(), baa.bdm.aSz(), baa.bdm.asE(), baa.bdm.ase(), baa.bdm.asF(), false),
        Sembol(baa.bdm.aqC(), baa.bdm.asf(), baa.bdm.asf(), baa.bdm.aSz(), baa.bdm.asG(), baa.bdm.asg(), baa.bdm.asH(), false),
        Sembol(baa.bdm.aqv(), baa.bdm.ash(), baa.bdm.ash(), baa.bdm.aSz(), baa.bdm.asI(), baa.bdm.asi(), baa.bdm.asJ(), false),
        Sembol(baa.bdm.aqD(), baa.bdm.asj(), baa.bdm.asj(), baa.bdm.de(), baa.bdm.asK(), baa.bdm.ask(), baa.bdm.asj(), false),
        Sembol(baa.bdm.gh(), baa.bdm.gh(), baa.bdm.gh(), baa.bdm.IM(), baa.bdm.asL(), baa.bdm.asl(), null, false),
        Sembol(baa.bdm.aqW(), baa.bdm.gD(), baa.bdm.gD(), baa.bdm.IM(), baa.bdm.asM(), baa.bdm.asm(), null, false),
        Sembol(baa.bdm.aqw(), baa.bdm.asN(), baa.bdm.asN(), baa.bdm.zm(), baa.bdm.asn(), baa.bdm.asO(), baa.bdm.aso(), false),
        Sembol(baa.bdm.cI(), baa.bdm.asP(), baa.bdm.asP(), baa.bdm.de(), baa.bdm.asp(), baa.bdm.asQ(), null, false),
        Sembol(baa.bdm.aoN(), baa.bdm.Ma(), baa.bdm.Ma(), baa.bdm.de(), baa.bdm.asq(), baa.bdm.asR(), baa.bdm.asr(), false),
        Sembol(baa.bdm.aom(), baa.bdm.MB(), baa.bdm.MB(), baa.bdm.de(), baa.bdm.asS(), baa.bdm.ass(), baa.bdm.asT(), false),
        Sembol(baa.bdm.ast(), baa.bdm.asU(), baa.bdm.asU(), baa.bdm.aSw(), baa.bdm.asu(), baa.bdm.asV(), baa.bdm.asv(), false),
        Sembol(baa.bdm.asW(), baa.bdm.asw(), baa.bdm.asw(), baa.bdm.IM(), baa.bdm.asX(), baa.bdm.asx(), baa.bdm.asY(), false),
        Sembol(baa.bdm.aFi(), baa.bdm.asy(), baa.bdm.asy(), baa.bdm.de(), baa.bdm.asZ(), baa.bdm.asz(), baa.bdm.aTA(), false),
        Sembol(baa.bdm.aFJ(), baa.bdm.aTa(), baa.bdm.aTa(), baa.bdm.de(), baa.bdm.aTB(), baa.bdm.aTb(), baa.bdm.aTC(), false),
        Sembol(baa.bdm.aTc(), baa.bdm.MV(), baa.bdm.MV(), baa.bdm.de(), baa.bdm.aTD(), baa.bdm.aTd(), baa.bdm.aTE(), false),
        Sembol(baa.bdm.aTe(), baa.bdm.aTF(), baa.bdm.aTF(), baa.bdm.de(), baa.bdm.aTf(), baa.bdm.aTG(), baa.bdm.aTg(), false),
        Sembol(baa.bdm.aTH(), baa.bdm.aTh(), baa.bdm.aTh(), baa.bdm.zJ(), baa.bdm.aTI(), baa.bdm.aTi(), baa.bdm.aTJ(), false),
        Sembol(baa.bdm.aTj(), baa.bdm.aTK(), baa.bdm.aTK(), baa.bdm.zJ(), baa.bdm.aTk(), baa.bdm.aTL(), baa.bdm.aTl(), false),
        Sembol(baa.bdm.aTM(), baa.bdm.aTm(), baa.bdm.aTm(), baa.bdm.IM(), baa.bdm.aTN(), baa.bdm.aTn(), baa.bdm.aTO(), false),
        Sembol(baa.bdm.aTo(), baa.bdm.aTo(), baa.bdm.aTo(), baa.bdm.zJ(), baa.bdm.aTP(), baa.bdm.aTp(), baa.bdm.aTQ(), false),
        Sembol(baa.bdm.aTq(), baa.bdm.aTR(), baa.bdm.aTR(), baa.bdm.Mq(), baa.bdm.aTr(), baa.bdm.aTS(), baa.bdm.aTs(), false),
        Sembol(baa.bdm.aTT(), baa.bdm.mP(), baa.bdm.mP(), baa.bdm.Ik(), baa.bdm.aTt(), baa.bdm.aTU(), baa.bdm.aTu(), false),
        Sembol(baa.bdm.aTV(), baa.bdm.qj(), baa.bdm.qj(), baa.bdm.de(), baa.bdm.aTv(), baa.bdm.aTW(), baa.bdm.aTw(), false),
        Sembol(baa.bdm.aTX(), baa.bdm.aTx(), baa.bdm.aTx(), baa.bdm.de(), baa.bdm.aTY(), baa.bdm.aTy(), baa.bdm.aTZ(), false),
        Sembol(baa.bdm.aTz(), baa.bdm.atA(), baa.bdm.atA(), baa.bdm.de(), baa.bdm.ata(), baa.bdm.atB(), baa.bdm.atb(), false),
        Sembol(baa.bdm.aFj(), baa.bdm.atC(), baa.bdm.atC(), baa.bdm.de(), baa.bdm.atc(), baa.bdm.atD(), baa.bdm.atd(), false)
    ];

    /// <summary>
    /// One key-value line of the summary; the parser reads two named groups from it and only takes
    /// the match as a table row when the key group contains at least one letter.
    /// </summary>
    private static readonly Regex AnahtarDegerDeseni = new Regex(baa.bdm.atE(), RegexOptions.Compiled);

    /// <summary>
    /// Lines of the Metraj sub-section that match this pattern are dropped from the summary output;
    /// the test runs on the raw line, not on the converted text.
    /// </summary>
    private static readonly Regex AtlanacakSatirDeseni = new Regex(baa.bdm.ate(), RegexOptions.Compiled);

    /// <summary>
    /// Short uppercase words in this set are lowercased by Cumle even though they have four letters
    /// or fewer. The ordinal comparer makes the lookup case-sensitive, which fits because Cumle
    /// only looks up words that already equal their uppercase form.
    /// </summary>
    private static readonly HashSet<string> KisaKelimeler = new HashSet<string>(StringComparer.Ordinal)
    {
        baa.bdm.atF(), baa.bdm.atf(), baa.bdm.atG(), baa.bdm.atg(), baa.bdm.atH(), baa.bdm.ath(), baa.bdm.atI(), baa.bdm.ati(), baa.bdm.atJ()
    };

    /// <summary>
    /// A row of the symbol list. Desen is the compiled pattern built by Sembol, or null. The record
    /// takes Daima before Desen, while the Sembol factory takes the pattern before the flag, so the
    /// two argument orders differ.
    /// </summary>
    private sealed record ZeminCivisiKolonTanimi(string Anahtar, string SembolTr, string SembolEn, string Birim, string AciklamaTr, string AciklamaEn, bool Daima, Regex? Desen);

    /// <summary>
    /// Shared signature of the local HesapBloguYaz and the static calculation writers, so those
    /// writers can emit a calculation block and register its symbol keys without seeing Yaz's local
    /// symbol set.
    /// </summary>
    private delegate void HesapBlogu(string baslik, IEnumerable<string> semboller, params string[] satirlar);

    /// <summary>
    /// Returns a culture based on the invariant culture, with its own decimal and group separators
    /// set.
    /// </summary>
    private static CultureInfo SayiKulturuOlustur()
    {
        // The clone is required because CultureInfo.InvariantCulture is read-only; setting its
        // NumberFormat separators directly would throw.
        CultureInfo kultur = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        kultur.NumberFormat.NumberDecimalSeparator = baa.bdm.gw();
        kultur.NumberFormat.NumberGroupSeparator = baa.bdm.Os();
        return kultur;
    }

    /// <summary>
    /// Formats a value with a .NET numeric format string (two decimals by default), in the
    /// invariant culture when R.English is true and in SayiKulturu otherwise. For example 3.14159
    /// with the default format gives 3.14 with the culture's decimal separator.
    /// </summary>
    private static string Bicimle(double deger, string bicim = "0.00")
    {
        // NaN and both infinities never reach ToString; all of them print as one fixed
        // placeholder. This is how undefined ratios and missing results show up in every table
        // cell built through this method.
        if (!double.IsFinite(deger))
        {
            return baa.bdm.de();
        }
        return deger.ToString(bicim, R.English ? CultureInfo.InvariantCulture : SayiKulturu);
    }

    /// <summary>
    /// Null, empty and whitespace-only input all return an empty string, so callers can test Length
    /// without a null check; any other input is trimmed at both ends.
    /// </summary>
    internal static string Temiz(string? metin)
    {
        if (!string.IsNullOrWhiteSpace(metin))
        {
            return metin.Trim();
        }
        return string.Empty;
    }

    /// <summary>
    /// Writes the whole report to yol. The figure path, drawing name, design code and identity
    /// block are optional: when they are missing, defaults are used or their paragraphs are left
    /// out. The local functions at the end share doc and the collections declared here, so they
    /// only work within this call.
    /// </summary>
    public static void Yaz(string yol, ZeminCivisiSihirbazGirdisi g, ZeminCivisiSihirbazSonucu kurulan, ZeminCivisiKosumSonucu kosum, ZeminCivisiTasarimCiktisi cikti, string? sekilPng = null, string? dxfAdi = null, string? tasarimYonetmeligi = null, PaftaKimligi? kimlik = null)
    {
        ZeminCivisiDuvari duvar = kurulan.Duvar;
        // The title falls back to a fixed text when the input name is blank, the author comes from
        // the identity block or is empty, and the footer gets a separator and the trimmed name
        // only when a name exists.
        DocxWriter doc = new DocxWriter
        {
            Title = string.IsNullOrWhiteSpace(g.Ad) ? baa.bdm.jJ() : g.Ad,
            Author = kimlik?.Muellif ?? string.Empty,
            SmartAlign = true,
            UpdateFieldsOnOpen = true,
            CaptionSeparator = baa.bdm.gq(),
            FooterText = R.Pick(baa.bdm.aNd(), baa.bdm.aNE()) + (string.IsNullOrWhiteSpace(g.Ad) ? string.Empty : baa.bdm.hN() + g.Ad.Trim()),
            FooterPageWord = R.Pick(baa.bdm.aEb(), baa.bdm.aNe())
        };
        // Caption labels passed both to Caption and later to FigureOrTableList in Icindekiler, so
        // the lists only pick up captions written with these labels.
        string tabloEtiketi = R.Pick(baa.bdm.aNF(), baa.bdm.aNf());
        string sekilEtiketi = R.Pick(baa.bdm.aFo(), baa.bdm.aNG());
        // The requested design code is first normalised against a fixed default, then turned into
        // report text. The same string fills the cover line, the cover's identity table and the
        // basis table.
        string yonetmelik = OrtakYonetmelik.RaporDegeri(OrtakYonetmelik.Duzelt(baa.bdm.VO(), tasarimYonetmeligi), R.English);
        // Filled by HesapBloguYaz with the symbol keys of every calculation block written;
        // SembolListesiYaz reads it when the front matter is built.
        HashSet<string> kullanilanSemboller = new HashSet<string>(StringComparer.Ordinal);
        // Cell texts over 40 characters, collected by HucreMetni in first-seen order. Each is
        // printed once in the footnote appendix, and cells refer to it by its one-based position.
        List<string> uzunMetinler = new List<string>();
        KapakYaz(doc, g, kimlik, yonetmelik);
        doc.PageBreak();
        // Position just after the cover's page break. Icindekiler is inserted here at the very
        // end, so the front matter lands between the cover and the first heading.
        int mark = doc.Mark();
        doc.Heading(R.Pick(baa.bdm.aNg(), baa.bdm.aNH()), 1);
        TabloBasligi(baa.bdm.aNh(), baa.bdm.aNI());
        // Basis table with two columns. After the fixed rows, the rows for usage, corrosion
        // protection, design basis, stage contract, solver and tension crack are appended in that
        // order.
        List<string[]> rows = new List<string[]>
        {
            new string[2] { R.Pick(baa.bdm.Mg(), baa.bdm.MH()), R.Pick(baa.bdm.Mh(), baa.bdm.MI()) },
            new string[2] { R.Pick(baa.bdm.afP(), baa.bdm.afp()), yonetmelik },
            new string[2]
            {
                R.Pick(baa.bdm.aNi(), baa.bdm.aNJ()),
                (g.Kullanim == CiviKullanim.Kalici) ? R.Pick(baa.bdm.aNk(), baa.bdm.aNL()) : R.Pick(baa.bdm.aNj(), baa.bdm.aNK())
            }
        };
        string korumaBasligi = R.Pick(baa.bdm.aNl(), baa.bdm.aNM());
        KorozyonKorumasi koruma = g.Koruma;
        // Only FedaKalinligi and CiftKoruma have their own text; every other protection value
        // falls to the default pair.
        string korumaMetni = koruma switch
        {
            KorozyonKorumasi.FedaKalinligi => R.Pick(baa.bdm.aNm(), baa.bdm.aNN()),
            KorozyonKorumasi.CiftKoruma => R.Pick(baa.bdm.aNn(), baa.bdm.aNO()),
            _ => R.Pick(baa.bdm.aNo(), baa.bdm.aNP())
        };
        rows.Add(new string[2] { korumaBasligi, korumaMetni });
        rows.Add(new string[2]
        {
            R.Pick(baa.bdm.afv(), baa.bdm.afW()),
            (g.Esas == DesignBasis.PartialFactors) ? R.Pick(baa.bdm.VS(), baa.bdm.Vs()) : R.Pick(baa.bdm.aNp(), baa.bdm.aNQ())
        });
        rows.Add(new string[2]
        {
            R.Pick(baa.bdm.aNq(), baa.bdm.aNR()),
            (g.Sozlesme == KademeSozlesmesi.Kalici) ? R.Pick(baa.bdm.aNs(), baa.bdm.aNT()) : R.Pick(baa.bdm.aNr(), baa.bdm.aNS())
        });
        rows.Add(new string[2]
        {
            R.Pick(baa.bdm.aNt(), baa.bdm.aNU()),
            GleSolver.NameOf(SolverChoiceMap.ToMethod(kosum.Yontem))
        });
        string catlakBasligi = R.Pick(baa.bdm.aNu(), baa.bdm.aNV());
        CekmeCatlagiKipi cekmeCatlagi = g.CekmeCatlagi;
        string catlakMetni;
        // Only the manual crack mode prints the entered crack depth; GelisenDayanim and every
        // other mode use fixed text without a number.
        if (cekmeCatlagi == CekmeCatlagiKipi.Elle)
        {
            catlakMetni = R.Pick(baa.bdm.aNw() + Bicimle(g.CatlakDerinligiM, baa.bdm.al()) + baa.bdm.EM(), baa.bdm.aNX() + Bicimle(g.CatlakDerinligiM, baa.bdm.al()) + baa.bdm.EM());
        }
        else if (cekmeCatlagi == CekmeCatlagiKipi.GelisenDayanim)
        {
            catlakMetni = R.Pick(baa.bdm.aNv(), baa.bdm.aNW());
        }
        else
        {
            catlakMetni = R.Pick(baa.bdm.Lf(), baa.bdm.LG());
        }
        // The extra water-filled text is added only when CatlakSuDolu is set and the crack mode is
        // not Hesaplanan; in every other case a fixed suffix is appended instead.
        rows.Add(new string[2]
        {
            catlakBasligi,
            catlakMetni + ((g.CatlakSuDolu && g.CekmeCatlagi != CekmeCatlagiKipi.Hesaplanan) ? R.Pick(baa.bdm.lB(), baa.bdm.vb()) : baa.bdm.bj())
        });
        // The width arrays are relative column widths; every table in this file receives widths
        // that sum to 100, one per column.
        doc.Table(rows, new int[2] { 35, 65 }, true, 10);
        doc.Paragraph(R.Pick(baa.bdm.aNx(), baa.bdm.aNY()), DocxAlign.Justify, false, true, 10, baa.bdm.abK(), 120);
        doc.Heading(R.Pick(baa.bdm.aNy(), baa.bdm.aNZ()), 1);
        // The geometry sentence is built once per language from the same numbers. Wall length
        // appears only when it is positive; zero or a negative value is replaced by a fixed
        // phrase. The count printed is g.Palyeler.Count.
        string geometriTr = baa.bdm.aNz() + Bicimle(g.KaziDerinligiM, baa.bdm.al()) + baa.bdm.anA() + Bicimle(g.YuzAcisiDerece, baa.bdm.Dj()) + baa.bdm.ana() + g.Palyeler.Count + baa.bdm.anB() + ((g.DuvarUzunluguM > 0.0) ? (Bicimle(g.DuvarUzunluguM, baa.bdm.io()) + baa.bdm.EM()) : baa.bdm.Oo()) + baa.bdm.Os();
        string geometriEn = baa.bdm.anb() + Bicimle(g.KaziDerinligiM, baa.bdm.al()) + baa.bdm.anC() + Bicimle(g.YuzAcisiDerece, baa.bdm.Dj()) + baa.bdm.ana() + g.Palyeler.Count + baa.bdm.anc() + ((g.DuvarUzunluguM > 0.0) ? (Bicimle(g.DuvarUzunluguM, baa.bdm.io()) + baa.bdm.EM()) : baa.bdm.OP()) + baa.bdm.Os();
        doc.Paragraph(R.Pick(geometriTr, geometriEn), DocxAlign.Left, false, false, 10, baa.bdm.abK(), 120);
        // The figure is optional: a blank path or a path to a missing file skips both the image
        // and its caption, so figure numbering and the figure list only cover embedded images.
        if (!string.IsNullOrWhiteSpace(sekilPng) && File.Exists(sekilPng))
        {
            // The pixel dimensions are read from the PNG bytes and passed with the data; the image
            // is placed with a width argument of 15.5.
            byte[] png = File.ReadAllBytes(sekilPng);
            (int genislik, int yukseklik) = ImageSize.Read(png);
            doc.Image(new DocxImage
            {
                Data = png,
                Extension = baa.bdm.aHF(),
                PixelWidth = genislik,
                PixelHeight = yukseklik
            }, string.Empty, 15.5, baa.bdm.aFo(), 0);
            doc.Caption(sekilEtiketi, R.Pick(baa.bdm.anD(), baa.bdm.@and()), false);
        }
        TabloBasligi(baa.bdm.anE(), baa.bdm.ane());
        List<string[]> tabakaSatirlari = new List<string[]>
        {
            new string[8]
            {
                R.Pick(baa.bdm.Vn(), baa.bdm.ahJ()),
                R.Pick(baa.bdm.anF(), baa.bdm.anf()),
                baa.bdm.anG(),
                baa.bdm.ang(),
                baa.bdm.anH(),
                baa.bdm.anh(),
                baa.bdm.anI(),
                R.Pick(baa.bdm.ani(), baa.bdm.anJ())
            }
        };
        // One row per layer, in input order. Numeric cells go through Bicimle, so a non-finite
        // value such as an absent undrained strength prints as the placeholder.
        foreach (SihirbazTabakasi tabaka in g.Tabakalar)
        {
            string kalinlik = Bicimle(tabaka.KalinlikM, baa.bdm.al());
            string gamma = Bicimle(tabaka.GammaKnM3, baa.bdm.io());
            string kohezyon = Bicimle(tabaka.KohezyonKpa, baa.bdm.io());
            string surtunme = Bicimle(tabaka.SurtunmeAcisiDerece, baa.bdm.io());
            string cu = Bicimle(tabaka.CuKpa, baa.bdm.io());
            string tauBu = Bicimle(tabaka.TauBuKpa, baa.bdm.io());
            string kaynak = tabaka.Kaynak switch
            {
                QsKaynagi.Kutuphane => R.Pick(baa.bdm.anj(), baa.bdm.anK()),
                QsKaynagi.Elle => R.Pick(baa.bdm.ank(), baa.bdm.anL()),
                QsKaynagi.Deney => R.Pick(baa.bdm.nh(), baa.bdm.nI()),
                _ => R.Pick(baa.bdm.Lf(), baa.bdm.LG())
            };
            string kaynakNotu;
            // The source note is passed through HucreMetni. If the result starts with the prefix
            // HucreMetni uses for its references, it is joined with one separator, otherwise with
            // another; a blank note adds a fixed suffix instead.
            if (!string.IsNullOrWhiteSpace(tabaka.KaynakNotu))
            {
                string notMetni = HucreMetni(tabaka.KaynakNotu);
                kaynakNotu = notMetni.StartsWith(baa.bdm.anl(), StringComparison.Ordinal) ? baa.bdm.Q() + notMetni : baa.bdm.MT() + notMetni;
            }
            else
            {
                kaynakNotu = baa.bdm.bj();
            }
            tabakaSatirlari.Add(new string[8] { tabaka.Ad, kalinlik, gamma, kohezyon, surtunme, cu, tauBu, kaynak + kaynakNotu });
        }
        doc.Table(tabakaSatirlari, new int[8] { 17, 11, 10, 9, 8, 9, 10, 26 }, true, 9);
        // A NaN g.YassDerinligiM selects the sentence without a depth; any other value, including
        // zero or a negative one, is printed in the sentence.
        doc.Paragraph(double.IsNaN(g.YassDerinligiM) ? R.Pick(baa.bdm.anO(), baa.bdm.ano()) : R.Pick(baa.bdm.anM() + Bicimle(g.YassDerinligiM, baa.bdm.al()) + baa.bdm.anm(), baa.bdm.anN() + Bicimle(g.YassDerinligiM, baa.bdm.al()) + baa.bdm.ann()), DocxAlign.Left, false, false, 10, baa.bdm.abK(), 120);
        doc.Heading(R.Pick(baa.bdm.anP(), baa.bdm.anp()), 1);
        TabloBasligi(baa.bdm.anQ(), baa.bdm.anq());
        List<string[]> siraSatirlari = new List<string[]>
        {
            new string[7]
            {
                R.Pick(baa.bdm.NW(), baa.bdm.Nw()),
                R.Pick(baa.bdm.sS(), baa.bdm.ss()),
                baa.bdm.sT(),
                R.Pick(baa.bdm.anR(), baa.bdm.anr()),
                R.Pick(baa.bdm.su(), baa.bdm.sV()),
                R.Pick(baa.bdm.sv(), baa.bdm.sW()),
                baa.bdm.anS()
            }
        };
        // One row per nail row of the built wall. The hole diameter is held in metres and
        // multiplied by 1000 for the cell, so 0.1 prints as 100. The last two cells combine bar
        // diameter with yield strength, and horizontal with vertical spacing.
        foreach (CiviSirasi sira in duvar.Siralar)
        {
            siraSatirlari.Add(new string[7]
            {
                sira.No.ToString(),
                Bicimle(sira.BaslikKotu, baa.bdm.al()),
                Bicimle(sira.BoyM, baa.bdm.io()),
                Bicimle(sira.EgimDerece, baa.bdm.BA()),
                Bicimle(sira.DelgiCapiM * 1000.0, baa.bdm.BA()),
                baa.bdm.QE() + Bicimle(sira.DonatiCapiMm, baa.bdm.BA()) + baa.bdm.mm() + Bicimle(sira.DonatiFyMpa, baa.bdm.BA()) + baa.bdm.kd(),
                Bicimle(sira.YatayAralikM, baa.bdm.al()) + baa.bdm.Qx() + Bicimle(sira.DuseyAralikM, baa.bdm.al())
            });
        }
        doc.Table(siraSatirlari, new int[7] { 9, 12, 10, 10, 12, 25, 22 }, true, 9);
        // All stage levels of the wall are joined into one sentence, each printed with the same
        // format.
        doc.Paragraph(R.Pick(baa.bdm.ans(), baa.bdm.anT()) + string.Join(baa.bdm.hN(), duvar.KademeKotlari.Select(kot => Bicimle(kot, baa.bdm.al()))) + baa.bdm.EM(), DocxAlign.Left, false, false, 10, baa.bdm.abK(), 120);
        doc.Heading(R.Pick(baa.bdm.ant(), baa.bdm.anU()), 1);
        List<string[]> kademeSatirlari = new List<string[]>
        {
            new string[8]
            {
                R.Pick(baa.bdm.agY(), baa.bdm.anu()),
                R.Pick(baa.bdm.NV(), baa.bdm.Nv()),
                R.Pick(baa.bdm.anV(), baa.bdm.anv()),
                R.Pick(baa.bdm.anW(), baa.bdm.anw()),
                baa.bdm.Zs(),
                baa.bdm.anX(),
                R.Pick(baa.bdm.anx(), baa.bdm.anY()),
                R.Pick(baa.bdm.Oc(), baa.bdm.OD())
            }
        };
        // Shading map keyed by (table row, column). Row 0 is the header, so satirNo starts at 1
        // and rises with each data row; column 7 is the last, verdict column. Every data row gets
        // one of two colours, chosen by Hukum alone.
        Dictionary<(int, int), string> kademeRenkleri = new Dictionary<(int, int), string>();
        int satirNo = 1;
        // MekanizmaYok replaces the safety factor with fixed text, and a crack depth of zero or
        // less prints the placeholder instead of a number.
        foreach (KademeKosumSonucu kademe in kosum.Kademeler)
        {
            kademeSatirlari.Add(new string[8]
            {
                kademe.Kademe.No.ToString(),
                (kademe.Kademe.Tur == KademeTuru.Kazi) ? R.Pick(baa.bdm.anz(), baa.bdm.aOA()) : R.Pick(baa.bdm.any(), baa.bdm.anZ()),
                Bicimle(kademe.Kademe.KaziKotu, baa.bdm.al()),
                kademe.KuruluSiraSayisi.ToString(),
                kademe.MekanizmaYok ? R.Pick(baa.bdm.Wo(), baa.bdm.WP()) : Bicimle(kademe.GuvenlikSayisi, baa.bdm.O()),
                (kademe.CatlakDerinligiM > 0.0) ? Bicimle(kademe.CatlakDerinligiM, baa.bdm.al()) : baa.bdm.de(),
                Bicimle(kademe.GerekliGuvenlik, baa.bdm.al()),
                kademe.Hukum ? R.Pick(baa.bdm.TT(), baa.bdm.Tt()) : (!kademe.Gecerli ? R.Pick(baa.bdm.rI(), baa.bdm.ri()) : R.Pick(baa.bdm.lM(), baa.bdm.lt()))
            });
            kademeRenkleri[(satirNo, 7)] = kademe.Hukum ? baa.bdm.aGf() : baa.bdm.aGF();
            satirNo++;
        }
        TabloBasligi(baa.bdm.aOa(), baa.bdm.aOB());
        // CellShading is set for this one table and reset to null straight after, so the colours
        // do not carry over to the next table.
        doc.CellShading = kademeRenkleri;
        doc.Table(kademeSatirlari, new int[8] { 8, 20, 12, 10, 13, 10, 11, 16 }, true, 9);
        doc.CellShading = null;
        // The external stability table is written only when that search was run.
        if (kosum.DisAramaYapildi)
        {
            doc.Paragraph(R.Pick(baa.bdm.aOb(), baa.bdm.aOC()), DocxAlign.Justify, true, false, 9, baa.bdm.abK(), 120);
            List<string[]> disSatirlari = new List<string[]>
            {
                new string[6]
                {
                    R.Pick(baa.bdm.agY(), baa.bdm.anu()),
                    R.Pick(baa.bdm.anV(), baa.bdm.anv()),
                    baa.bdm.Zs(),
                    R.Pick(baa.bdm.anx(), baa.bdm.anY()),
                    R.Pick(baa.bdm.aOc(), baa.bdm.aOD()),
                    R.Pick(baa.bdm.Oc(), baa.bdm.OD())
                }
            };
            // Unlike the stage table, invalid rows get no colour here, but disSatirNo still
            // advances for them, so later keys stay aligned with their row positions.
            Dictionary<(int, int), string> disRenkleri = new Dictionary<(int, int), string>();
            int disSatirNo = 1;
            foreach (DisStabiliteSonucu dis in kosum.DisStabilite)
            {
                disSatirlari.Add(new string[6]
                {
                    dis.Kademe.No.ToString(),
                    Bicimle(dis.Kademe.KaziKotu, baa.bdm.al()),
                    Bicimle(dis.GuvenlikSayisi, baa.bdm.O()),
                    Bicimle(dis.GerekliGuvenlik, baa.bdm.al()),
                    dis.TurAdi,
                    !dis.Gecerli ? R.Pick(baa.bdm.rI(), baa.bdm.ri()) : (dis.Yeterli ? R.Pick(baa.bdm.TT(), baa.bdm.Tt()) : R.Pick(baa.bdm.lM(), baa.bdm.lt()))
                });
                if (dis.Gecerli)
                {
                    disRenkleri[(disSatirNo, 5)] = dis.Yeterli ? baa.bdm.aGf() : baa.bdm.aGF();
                }
                disSatirNo++;
            }
            TabloBasligi(baa.bdm.aOd(), baa.bdm.aOE());
            doc.CellShading = disRenkleri;
            doc.Table(disSatirlari, new int[6] { 10, 14, 14, 14, 30, 18 }, true, 9);
            doc.CellShading = null;
        }
        // Summary lines and run notes are printed once each: yazilanlar holds their text trimmed
        // and stripped of leading bullet dots and spaces, so a message that arrives from both
        // sources, or twice from one, is skipped the second time.
        HashSet<string> yazilanlar = new HashSet<string>(StringComparer.Ordinal);
        // Only summary lines that start with one fixed prefix or contain one fixed substring are
        // taken from ZeminCivisiKosum.Ozet; they are written bold, while run notes are written
        // plain and smaller.
        foreach (string ozetSatiri in ZeminCivisiKosum.Ozet(kosum).Where(s => s.StartsWith(baa.bdm.aOJ(), StringComparison.Ordinal) || s.Contains(baa.bdm.TI())))
        {
            if (yazilanlar.Add(ozetSatiri.Trim().TrimStart('·', ' ')))
            {
                doc.Paragraph(OrtakDil.Metin(ozetSatiri), DocxAlign.Left, true, false, 10, baa.bdm.abK(), 120);
            }
        }
        foreach (string kosumNotu in kosum.Notlar)
        {
            if (yazilanlar.Add(kosumNotu.Trim().TrimStart('·', ' ')))
            {
                doc.Paragraph(OrtakDil.Metin(kosumNotu), DocxAlign.Justify, false, false, 9, baa.bdm.abK(), 120);
            }
        }
        // The nail force table and calculation blocks are written only for the governing stage,
        // and only when that stage has at least one row result.
        KademeKosumSonucu? belirleyen = kosum.Belirleyen;
        if (belirleyen != null)
        {
            List<CiviSirasiSonucu>? siraSonuclari = belirleyen.SiraSonuclari;
            if (siraSonuclari != null && siraSonuclari.Count > 0)
            {
                doc.Heading(R.Pick(baa.bdm.aOe(), baa.bdm.aOF()), 1);
                TabloBasligi(baa.bdm.aOf(), baa.bdm.aOG());
                List<string[]> sonucSatirlari = new List<string[]>
                {
                    new string[8]
                    {
                        R.Pick(baa.bdm.NW(), baa.bdm.Nw()),
                        R.Pick(baa.bdm.aOg(), baa.bdm.anv()),
                        baa.bdm.aOH(),
                        baa.bdm.aOh(),
                        baa.bdm.aOI(),
                        baa.bdm.aOi(),
                        R.Pick(baa.bdm.aOJ(), baa.bdm.aOj()),
                        R.Pick(baa.bdm.aOK(), baa.bdm.aOk())
                    }
                };
                foreach (CiviSirasiSonucu siraSonucu in belirleyen.SiraSonuclari)
                {
                    sonucSatirlari.Add(new string[8]
                    {
                        siraSonucu.No.ToString(),
                        Bicimle(siraSonucu.BaslikKotu, baa.bdm.al()),
                        Bicimle(siraSonucu.EtkinBoyM, baa.bdm.O()),
                        Bicimle(siraSonucu.SiyrilmaTasarimKn, baa.bdm.io()),
                        Bicimle(siraSonucu.CelikTasarimKn, baa.bdm.io()),
                        Bicimle(siraSonucu.TasarimKuvvetiKn, baa.bdm.io()),
                        siraSonucu.BelirleyenMetni,
                        siraSonucu.KdyyHukumMetni
                    });
                }
                doc.Table(sonucSatirlari, new int[8] { 8, 10, 11, 12, 12, 12, 17, 18 }, true, 9);
                // HesapBloguYaz is passed as the delegate so that the symbols of each calculation
                // block land in kullanilanSemboller.
                BaslikKuvvetiHesaplari(belirleyen.SiraSonuclari, HesapBloguYaz, doc);
            }
        }
        // The required-force appendix appears only when the design output carries it. The envelope
        // table inside it appears only when Zarf has entries.
        GerekliCiviKuvveti? gerekliKuvvet = cikti.GerekliKuvvet;
        if (gerekliKuvvet != null)
        {
            doc.Heading(R.Pick(baa.bdm.aOL(), baa.bdm.aOl()), 1);
            foreach (string kuvvetNotu in gerekliKuvvet.Notlar)
            {
                doc.Paragraph(OrtakDil.Metin(kuvvetNotu), DocxAlign.Justify, false, true, 9, baa.bdm.abK(), 120);
            }
            TabloBasligi(baa.bdm.aOM(), baa.bdm.aOm());
            List<string[]> kuvvetSatirlari = new List<string[]>
            {
                new string[6]
                {
                    R.Pick(baa.bdm.nd(), baa.bdm.nE()),
                    baa.bdm.aON(),
                    baa.bdm.aOn(),
                    baa.bdm.aOO(),
                    R.Pick(baa.bdm.anx(), baa.bdm.anY()),
                    R.Pick(baa.bdm.Mf(), baa.bdm.MG())
                }
            };
            foreach (KademeGerekliKuvvet kademeKuvveti in gerekliKuvvet.Kademeler)
            {
                kuvvetSatirlari.Add(new string[6]
                {
                    kademeKuvveti.Etiket,
                    Bicimle(kademeKuvveti.Lambda, baa.bdm.O()),
                    Bicimle(kademeKuvveti.GsCivisiz, baa.bdm.O()),
                    Bicimle(kademeKuvveti.GsTam, baa.bdm.O()),
                    Bicimle(kademeKuvveti.GerekliGs, baa.bdm.al()),
                    HucreMetni(kademeKuvveti.Not)
                });
            }
            doc.Table(kuvvetSatirlari, new int[6] { 30, 9, 11, 11, 10, 29 }, true, 9);
            if (gerekliKuvvet.Zarf.Count > 0)
            {
                TabloBasligi(baa.bdm.aOo(), baa.bdm.aOP());
                List<string[]> zarfSatirlari = new List<string[]>
                {
                    new string[5]
                    {
                        R.Pick(baa.bdm.NW(), baa.bdm.Nw()),
                        baa.bdm.aOi(),
                        R.Pick(baa.bdm.aOp(), baa.bdm.aOQ()),
                        R.Pick(baa.bdm.aNi(), baa.bdm.aOq()),
                        R.Pick(baa.bdm.aOR(), baa.bdm.aOr())
                    }
                };
                foreach ((int, double, double, string) zarf in gerekliKuvvet.Zarf)
                {
                    // Cells are Item1, Item3, Item2, the ratio Item2/Item3, then Item4. The ratio
                    // is forced to NaN, and so prints as the placeholder, when Item3 is 1E-09 or
                    // less; for Item2 = 120 and Item3 = 80 it is 1.5 before formatting.
                    zarfSatirlari.Add(new string[5]
                    {
                        zarf.Item1.ToString(),
                        Bicimle(zarf.Item3, baa.bdm.io()),
                        Bicimle(zarf.Item2, baa.bdm.io()),
                        Bicimle((zarf.Item3 > 1E-09) ? (zarf.Item2 / zarf.Item3) : double.NaN, baa.bdm.al()),
                        zarf.Item4
                    });
                }
                doc.Table(zarfSatirlari, new int[5] { 10, 16, 18, 16, 40 }, true, 9);
            }
        }
        // Design notes come first; the free-text RaporOzeti is then parsed line by line into
        // headings, tables and bullet paragraphs by the loop below.
        doc.Heading(R.Pick(baa.bdm.aOS(), baa.bdm.aOs()), 1);
        foreach (string tasarimNotu in cikti.Notlar)
        {
            doc.Paragraph(baa.bdm.RM() + OrtakDil.Metin(tasarimNotu), DocxAlign.Left, false, false, 9, baa.bdm.abK(), 120);
        }
        // Parser state: ozetIcinde marks whether the current line is in the copied part; ayriBolum
        // marks a dropped sub-section; bolumAnahtari and bolumBasligi identify the open
        // sub-section; bekleyenTablo and bekleyenMaddeler buffer key-value rows and bullets until
        // the next flush.
        bool ozetIcinde = false;
        bool ayriBolum = false;
        // A fixed substring is removed before splitting on line feeds, which also removes it where
        // it occurs inside a line.
        string[] ozetSatirlari = cikti.RaporOzeti.Replace(baa.bdm.aOT(), string.Empty).Split('\n');
        string bolumAnahtari = string.Empty;
        string bolumBasligi = string.Empty;
        bool talepTablosuYazildi = false;
        List<string[]>? bekleyenTablo = null;
        List<string> bekleyenMaddeler = new List<string>();
        for (int i = 0; i < ozetSatirlari.Length; i++)
        {
            string satir = ozetSatirlari[i];
            // A line starting with the opening prefix switches copying on. The check below can
            // switch it off again on the same line if the line also matches an end prefix.
            if (satir.StartsWith(baa.bdm.le(), StringComparison.Ordinal))
            {
                ozetIcinde = true;
            }
            // Any of three end prefixes, or an appendix start according to EkBolumBasi, closes the
            // open sub-section (flushing buffers and writing Kaplama calculations if due) and
            // stops copying.
            if (satir.StartsWith(baa.bdm.aOt(), StringComparison.Ordinal) || satir.StartsWith(baa.bdm.aOU(), StringComparison.Ordinal) || satir.StartsWith(baa.bdm.aOu(), StringComparison.Ordinal) || EkBolumBasi(satir))
            {
                if (ozetIcinde)
                {
                    BolumuKapat();
                }
                ozetIcinde = false;
            }
            // Lines outside the copied part are ignored, headings included.
            if (!ozetIcinde)
            {
                continue;
            }
            // A heading is a non-empty line that does not start with a space and whose next line
            // starts with the underline prefix. The last line can never be a heading, and the
            // underline line itself is skipped below.
            bool baslikSatiri = i + 1 < ozetSatirlari.Length && ozetSatirlari[i + 1].StartsWith(baa.bdm.aOV(), StringComparison.Ordinal) && satir.Length > 0 && !satir.StartsWith(' ');
            if (baslikSatiri)
            {
                BolumuKapat();
                // Headings that AyriBolumBasligi recognises are not printed; they set ayriBolum,
                // which drops every line up to the next heading. bolumAnahtari stays empty after
                // BolumuKapat, so no section-specific handling applies to them.
                ayriBolum = AyriBolumBasligi(satir);
                if (!ayriBolum)
                {
                    bolumAnahtari = BolumAnahtari(satir);
                    bolumBasligi = OrtakDil.Metin(satir);
                    doc.Heading(bolumBasligi, 2);
                }
                continue;
            }
            // Lines of a dropped sub-section, and every underline line, are skipped here.
            if (ayriBolum || satir.StartsWith(baa.bdm.aOV(), StringComparison.Ordinal))
            {
                continue;
            }
            string metin = OrtakDil.Metin(satir);
            string kirpik = metin.Trim();
            // A blank line flushes any pending key-value table and bullets, so groups separated by
            // blank lines become separate tables.
            if (kirpik.Length == 0)
            {
                BekleyenleriYaz();
                continue;
            }
            // In the Talep sub-section every non-bullet line stands for one demand table built
            // from cikti.Talep. After the first such line, or when Talep is null, those lines are
            // dropped; bullet lines still go through.
            if (bolumAnahtari == baa.bdm.aOv() && !kirpik.StartsWith('·'))
            {
                if (talepTablosuYazildi)
                {
                    continue;
                }
                ZeminCivisiTalepSonucu? talep = cikti.Talep;
                if (talep == null)
                {
                    continue;
                }
                // Set before the table is written, so the rest of the section's non-bullet lines
                // are skipped.
                talepTablosuYazildi = true;
                doc.Caption(tabloEtiketi, R.Pick(baa.bdm.aOW(), baa.bdm.aOw()), true);
                List<string[]> talepSatirlari = new List<string[]>
                {
                    new string[6]
                    {
                        R.Pick(baa.bdm.NW(), baa.bdm.Nw()),
                        R.Pick(baa.bdm.aOX(), baa.bdm.aOx()),
                        R.Pick(baa.bdm.aOY(), baa.bdm.aOy()),
                        R.Pick(baa.bdm.sw(), baa.bdm.Nx()),
                        R.Pick(baa.bdm.aOZ(), baa.bdm.aOz()),
                        R.Pick(baa.bdm.Mi(), baa.bdm.MJ())
                    }
                };
                foreach (TalepSatiri talepSatiri in talep.Satirlar)
                {
                    // The design-value flag is shown only for a finite demand; a non-finite demand
                    // prints the placeholder in both the demand and flag cells.
                    talepSatirlari.Add(new string[6]
                    {
                        talepSatiri.SiraNo.ToString(CultureInfo.InvariantCulture),
                        Bicimle(talepSatiri.TalepKn, baa.bdm.io()),
                        double.IsFinite(talepSatiri.TalepKn) ? (talepSatiri.TasarimDegeri ? R.Pick(baa.bdm.NJ(), baa.bdm.Nj()) : R.Pick(baa.bdm.xd(), baa.bdm.xE())) : baa.bdm.de(),
                        Bicimle(talepSatiri.TdMaksKn, baa.bdm.io()),
                        Bicimle(talepSatiri.FhwaKontrolKn, baa.bdm.io()),
                        HucreMetni(talepSatiri.Kaynak)
                    });
                }
                doc.Table(talepSatirlari, new int[6] { 8, 12, 11, 13, 15, 41 }, true, 9);
                continue;
            }
            // In the Metraj sub-section, a line containing either of two fixed substrings marks
            // where the quantity table goes; pending content is flushed first so the table follows
            // it.
            if (bolumAnahtari == baa.bdm.aoA())
            {
                if (kirpik.Contains(baa.bdm.aoa(), StringComparison.Ordinal) || kirpik.Contains(baa.bdm.aoB(), StringComparison.Ordinal))
                {
                    BekleyenleriYaz();
                    MetrajTablosu(cikti.Metraj, tabloEtiketi, doc);
                    continue;
                }
            }
            if (bolumAnahtari == baa.bdm.aoA() && AtlanacakSatirDeseni.IsMatch(satir))
            {
                continue;
            }
            // Bullet lines wait behind a pending table so they print after it; with no pending
            // table they print at once with the bullet prefix and tighter spacing.
            if (kirpik.StartsWith('·'))
            {
                if (bekleyenTablo != null)
                {
                    bekleyenMaddeler.Add(kirpik);
                }
                else
                {
                    doc.Paragraph(baa.bdm.aob() + kirpik.TrimStart('·', ' '), DocxAlign.Justify, false, false, 9, baa.bdm.aoC(), 60);
                }
                continue;
            }
            // In the sub-sections keyed for Kaplama and Metraj, key-value lines are gathered into
            // a two-column table whose header row is created on the first match. A match whose key
            // has no letter, such as a line of numbers, falls through to a plain paragraph.
            if (bolumAnahtari == baa.bdm.aMe() || bolumAnahtari == baa.bdm.aoA())
            {
                Match eslesme = AnahtarDegerDeseni.Match(metin);
                if (eslesme.Success && eslesme.Groups[baa.bdm.aoc()].Value.Any(char.IsLetter))
                {
                    if (bekleyenTablo == null)
                    {
                        bekleyenTablo = new List<string[]>
                        {
                            new string[2]
                            {
                                R.Pick(baa.bdm.aiH(), baa.bdm.aih()),
                                R.Pick(baa.bdm.Mh(), baa.bdm.MI())
                            }
                        };
                    }
                    bekleyenTablo.Add(new string[2]
                    {
                        eslesme.Groups[baa.bdm.aoc()].Value.Trim(),
                        eslesme.Groups[baa.bdm.aoD()].Value.Trim()
                    });
                    continue;
                }
            }
            // Any other line ends the pending table and is written as a paragraph, bold when it is
            // entirely uppercase and has at least one letter.
            BekleyenleriYaz();
            doc.Paragraph(kirpik, DocxAlign.Justify, kirpik == kirpik.ToUpperInvariant() && kirpik.Any(char.IsLetter), false, 9, baa.bdm.abK(), 60);
        }
        // The summary may end while still copying, so the last sub-section is closed here; this
        // also writes the Kaplama calculations when that sub-section was the last one open.
        if (ozetIcinde)
        {
            BolumuKapat();
        }
        // Culture for the ZeminCivisiTablolari builders, chosen the same way as in Bicimle.
        IFormatProvider bicim = R.English ? CultureInfo.InvariantCulture : SayiKulturu;
        // Appendices are numbered from 8 by EkBasligi. Only appendices actually written use up a
        // number, so when Uls is null the Sls appendix becomes 8.
        int ekNo = 8;
        UlsOzeti? uls = cikti.Uls;
        if (uls != null)
        {
            doc.Heading(EkBasligi(baa.bdm.aod(), baa.bdm.aoE()), 1);
            TabloBasligi(baa.bdm.aoe(), baa.bdm.aoF());
            List<string[]> ulsSatirlari = ZeminCivisiTablolari.UlsSatirlari(uls, bicim);
            // The loop starts at 1, skipping the header; the ninth cell of each data row is
            // shortened by HucreMetni.
            for (int j = 1; j < ulsSatirlari.Count; j++)
            {
                ulsSatirlari[j][8] = HucreMetni(ulsSatirlari[j][8]);
            }
            // Column 6 is shaded from uls.Satirlar[i].Yeterli, where i is the data-row index, so
            // the table rows must follow the order of uls.Satirlar; a null Yeterli leaves the cell
            // unshaded.
            TabloYaz(ulsSatirlari, new int[9] { 5, 17, 8, 8, 8, 8, 10, 11, 25 }, 8, 6, satirSirasi => uls.Satirlar[satirSirasi].Yeterli);
            NotlariYaz(uls.Notlar);
        }
        SlsTahminSonucu? sls = cikti.Sls;
        if (sls != null)
        {
            doc.Heading(EkBasligi(baa.bdm.aof(), baa.bdm.aoG()), 1);
            HesapYaklasimiSonucu? yaklasim = cikti.Yaklasim;
            if (yaklasim != null)
            {
                doc.Paragraph(OrtakDil.Metin(yaklasim.Gerekce), DocxAlign.Justify, true, false, 10, baa.bdm.abK(), 120);
                NotlariYaz(yaklasim.Uyarilar);
            }
            TabloBasligi(baa.bdm.aog(), baa.bdm.aoH());
            TabloYaz(ZeminCivisiTablolari.SlsSatirlari(sls, cikti.Yaklasim, bicim), new int[2] { 45, 55 });
            NotlariYaz(sls.Notlar);
            // The displacement criterion sentence is added only when a computed horizontal
            // displacement is finite; its text is the third element of the returned tuple.
            if (double.IsFinite(g.HesaplananYatayDeplasmanM))
            {
                doc.Paragraph(OrtakDil.Metin(ZeminCivisiTahkik.DeplasmanKriteri(g.KaziDerinligiM, g.HesaplananYatayDeplasmanM).Item3), DocxAlign.Justify, false, false, 9, baa.bdm.abK(), 120);
            }
        }
        TabanKabarmasiSonucu? kabarma = cikti.Kabarma;
        if (kabarma != null)
        {
            doc.Heading(EkBasligi(baa.bdm.aoh(), baa.bdm.aoI()), 1);
            TabloBasligi(baa.bdm.aoi(), baa.bdm.aoJ());
            TabloYaz(ZeminCivisiTablolari.KabarmaAyrintilari(kabarma, cikti.KabarmaGirdisi, bicim), new int[2] { 40, 60 });
            NotlariYaz(kabarma.Notlar);
        }
        TabandaKaymaSonucu? tabandaKayma = cikti.TabandaKayma;
        if (tabandaKayma != null)
        {
            doc.Heading(EkBasligi(baa.bdm.aoj(), baa.bdm.aoK()), 1);
            TabloBasligi(baa.bdm.aok(), baa.bdm.aoL());
            List<string[]> kaymaSatirlari = ZeminCivisiTablolari.KaymaAyrintilari(tabandaKayma, cikti.TabandaKaymaGirdisi, bicim);
            // Rows with more than two cells get their third cell shortened by HucreMetni; shorter
            // rows and the header at index 0 are left as they are.
            for (int k = 1; k < kaymaSatirlari.Count; k++)
            {
                if (kaymaSatirlari[k].Length > 2)
                {
                    kaymaSatirlari[k][2] = HucreMetni(kaymaSatirlari[k][2]);
                }
            }
            TabloYaz(kaymaSatirlari, new int[3] { 38, 24, 38 });
            // The calculation block is written only for a valid result with DeviriciKnM above
            // 1E-09. The connecting text comes from GuvenlikSayisi >= GerekliGuvenlik, while the
            // verdict word comes from Yeterli, so the two are decided separately.
            if (tabandaKayma.Gecerli && tabandaKayma.DeviriciKnM > 1E-09)
            {
                HesapBloguYaz(R.Pick(baa.bdm.aol(), baa.bdm.aoM()), new string[3]
                {
                    baa.bdm.Zs(),
                    baa.bdm.aom(),
                    baa.bdm.aoN()
                },
                    R.Pick(baa.bdm.aon(), baa.bdm.aoO()),
                    baa.bdm.aoo() + Bicimle(tabandaKayma.DirencKnM, baa.bdm.io()) + baa.bdm.mm() + Bicimle(tabandaKayma.DeviriciKnM, baa.bdm.io()),
                    baa.bdm.aoo() + Bicimle(tabandaKayma.GuvenlikSayisi, baa.bdm.O()) + baa.bdm.FE() + ((tabandaKayma.GuvenlikSayisi >= tabandaKayma.GerekliGuvenlik) ? baa.bdm.qN() : baa.bdm.HS()) + baa.bdm.FE() + Bicimle(tabandaKayma.GerekliGuvenlik, baa.bdm.al()) + baa.bdm.aoP() + (tabandaKayma.Yeterli ? R.Pick(baa.bdm.lm(), baa.bdm.lU()) : R.Pick(baa.bdm.lM(), baa.bdm.lt())));
            }
            NotlariYaz(tabandaKayma.Notlar);
        }
        // For permanent use this appendix always gets a heading; its table appears when
        // NihaiKaplama exists, and otherwise a fixed note is written in its place.
        if (g.Kullanim == CiviKullanim.Kalici)
        {
            doc.Heading(EkBasligi(baa.bdm.aop(), baa.bdm.aoQ()), 1);
            NihaiKaplamaSonucu? nihaiKaplama = cikti.NihaiKaplama;
            if (nihaiKaplama != null)
            {
                TabloBasligi(baa.bdm.aoq(), baa.bdm.aoR());
                TabloYaz(ZeminCivisiTablolari.NihaiKaplamaSatirlari(nihaiKaplama, g.Kaplama, bicim), new int[2] { 45, 55 });
                NotlariYaz(nihaiKaplama.Notlar);
            }
            else
            {
                doc.Paragraph(R.Pick(baa.bdm.aor(), baa.bdm.aoS()), DocxAlign.Left, false, true, 9, baa.bdm.abK(), 120);
            }
        }
        DeneyProgrami? deney = cikti.Deney;
        if (deney != null)
        {
            doc.Heading(EkBasligi(baa.bdm.aos(), baa.bdm.aoT()), 1);
            TabloBasligi(baa.bdm.aot(), baa.bdm.aoU());
            TabloYaz(ZeminCivisiTablolari.DeneySayimi(deney, bicim), new int[2] { 45, 55 });
            TabloBasligi(baa.bdm.aou(), baa.bdm.aoV());
            TabloYaz(ZeminCivisiTablolari.DeneyProgramiSatirlari(deney, bicim), new int[9] { 8, 7, 17, 11, 11, 10, 9, 15, 12 }, 8);
            // Only the first capacity-determination test and the first acceptance test get Cizelge
            // tables, each captioned with that test's SiraNo.
            DeneySatiri? kapasiteDeneyi = deney.KapasiteBelirleme.FirstOrDefault();
            if (kapasiteDeneyi != null)
            {
                TabloBasligi(baa.bdm.aov() + kapasiteDeneyi.SiraNo + baa.bdm.aoW(), baa.bdm.aow() + kapasiteDeneyi.SiraNo + baa.bdm.aoX());
                TabloYaz(ZeminCivisiTablolari.CizelgeSatirlari(kapasiteDeneyi.Cizelge, bicim), new int[5] { 15, 15, 25, 20, 25 }, 8);
            }
            DeneySatiri? kabulDeneyi = deney.Kabul.FirstOrDefault();
            if (kabulDeneyi != null)
            {
                TabloBasligi(baa.bdm.aox() + kabulDeneyi.SiraNo + baa.bdm.DE(), baa.bdm.aoY() + kabulDeneyi.SiraNo + baa.bdm.DE());
                TabloYaz(ZeminCivisiTablolari.CizelgeSatirlari(kabulDeneyi.Cizelge, bicim), new int[5] { 15, 15, 25, 20, 25 }, 8);
            }
            doc.Paragraph(R.Pick(baa.bdm.aoy(), baa.bdm.aoZ()), DocxAlign.Justify, false, true, 9, baa.bdm.abK(), 120);
            NotlariYaz(deney.Notlar);
        }
        DeneyDegerlendirmeSonucu? deneyDegerlendirme = cikti.DeneyDegerlendirme;
        if (deneyDegerlendirme != null)
        {
            doc.Heading(EkBasligi(baa.bdm.aoz(), baa.bdm.aPA()), 1);
            TabloBasligi(baa.bdm.aPa(), baa.bdm.aPB());
            TabloYaz(ZeminCivisiTablolari.DeneyDegerlendirmeSatirlari(deneyDegerlendirme, bicim), new int[8] { 14, 8, 12, 12, 12, 12, 14, 16 }, 8);
            // Notes of valid tests are printed first, then the evaluation's own notes; notes of
            // invalid tests are left out.
            NotlariYaz(deneyDegerlendirme.Deneyler.Where(cekmeDeneyi => cekmeDeneyi.Gecerli).SelectMany(cekmeDeneyi => cekmeDeneyi.Notlar));
            NotlariYaz(deneyDegerlendirme.Notlar);
        }
        // The design notes appendix is written only when there is at least one note, so it uses up
        // an appendix number only then.
        if (cikti.TasarimNotlari.Count > 0)
        {
            doc.Heading(EkBasligi(baa.bdm.aPb(), baa.bdm.aPC()), 1);
            NotlariYaz(cikti.TasarimNotlari);
        }
        // The conclusion appendix is always written. Its main sentence takes one of three forms:
        // adequate with nothing unmet, adequate with unmet items, or inadequate followed by the
        // joined list of failing items.
        doc.Heading(EkBasligi(baa.bdm.Oc(), baa.bdm.aPc()), 1);
        ZeminCivisiGenelHukum genelHukum = ZeminCivisiTablolari.GenelHukum(g, kosum, cikti);
        doc.Paragraph((genelHukum.Yeterli && genelHukum.Edilmeyenler.Count == 0) ? R.Pick(baa.bdm.aPG(), baa.bdm.aPg()) : (genelHukum.Yeterli ? R.Pick(baa.bdm.aPF(), baa.bdm.aPf()) : (R.Pick(baa.bdm.aPD(), baa.bdm.aPd()) + string.Join(baa.bdm.L(), genelHukum.Yetersizler.Select(yetersiz => OrtakDil.Metin(yetersiz))) + R.Pick(baa.bdm.aPE(), baa.bdm.aPe()))), DocxAlign.Justify, true, false, 10, baa.bdm.abK(), 120);
        if (genelHukum.Edilmeyenler.Count > 0)
        {
            doc.Paragraph(R.Pick(baa.bdm.aPH(), baa.bdm.aPh()) + string.Join(baa.bdm.L(), genelHukum.Edilmeyenler.Select(edilmeyen => OrtakDil.Metin(edilmeyen))) + R.Pick(baa.bdm.aPI(), baa.bdm.aPi()), DocxAlign.Justify, true, false, 10, baa.bdm.abK(), 120);
        }
        // The Sls sentence is printed only when present, and is bold when GdaGerekli is set.
        if (!string.IsNullOrWhiteSpace(genelHukum.SlsCumlesi))
        {
            doc.Paragraph(OrtakDil.Metin(genelHukum.SlsCumlesi), DocxAlign.Justify, genelHukum.GdaGerekli, false, 10, baa.bdm.abK(), 120);
        }
        KademeKosumSonucu? belirleyen2 = kosum.Belirleyen;
        // A caution paragraph follows when any row result of the governing stage has an undecided
        // KdyyYeterli.
        bool kdyyBelirsiz = belirleyen2 != null && belirleyen2.SiraSonuclari.Any(siraSonucu => !siraSonucu.KdyyYeterli.HasValue);
        if (kdyyBelirsiz)
        {
            doc.Paragraph(R.Pick(baa.bdm.aPJ(), baa.bdm.aPj()), DocxAlign.Justify, false, true, 9, baa.bdm.abK(), 120);
        }
        if (!string.IsNullOrWhiteSpace(dxfAdi))
        {
            doc.Paragraph(R.Pick(baa.bdm.aPK() + dxfAdi, baa.bdm.aPk() + dxfAdi), DocxAlign.Left, false, true, 10, baa.bdm.abK(), 120);
        }
        // The footnote appendix must come after every HucreMetni call, since a reference created
        // later would have no row. References run from 1 to n in the order the texts were first
        // collected.
        if (uzunMetinler.Count > 0)
        {
            doc.Heading(EkBasligi(baa.bdm.aPL(), baa.bdm.aPl()), 1);
            TabloBasligi(baa.bdm.aPL(), baa.bdm.aPl());
            List<string[]> dipnotSatirlari = new List<string[]>
            {
                new string[2]
                {
                    R.Pick(baa.bdm.lZ(), baa.bdm.lZ()),
                    R.Pick(baa.bdm.aPM(), baa.bdm.aPm())
                }
            };
            for (int l = 0; l < uzunMetinler.Count; l++)
            {
                dipnotSatirlari.Add(new string[2]
                {
                    baa.bdm.anl() + (l + 1).ToString(CultureInfo.InvariantCulture) + baa.bdm.ale(),
                    uzunMetinler[l]
                });
            }
            doc.Table(dipnotSatirlari, new int[2] { 10, 90 }, true, 9);
        }
        // The body text is read before the front matter is inserted; Icindekiler hands this text
        // to SembolListesiYaz for pattern matching.
        string duzMetin = doc.PlainText();
        // Icindekiler is handed to InsertAt only now, with the mark from after the cover, once the
        // symbol set and caption counts are complete.
        doc.InsertAt(mark, Icindekiler);
        doc.Save(yol);
        // OrtakBelgeCevirici.Dosya is given the path of the saved file, so it has to come after
        // Save.
        OrtakBelgeCevirici.Dosya(yol);

        // Every table caption goes through here with tabloEtiketi, so it is counted in the table
        // list.
        void TabloBasligi(string tr, string en)
        {
            doc.Caption(tabloEtiketi, R.Pick(tr, en), true);
        }

        // Registers the block's symbol keys before writing it; the set ignores repeats, so blocks
        // can list overlapping symbols.
        void HesapBloguYaz(string baslik, IEnumerable<string> semboller, params string[] satirlar)
        {
            foreach (string sembol in semboller)
            {
                kullanilanSemboller.Add(sembol);
            }
            doc.CalcBlock(baslik, satirlar);
        }

        // Returns the converted, trimmed text when it is 40 characters or shorter; null counts as
        // empty. Longer text is stored once in uzunMetinler and replaced by a reference built from
        // its one-based position: the first long text gives 1, the same text again gives 1, and a
        // different one gives 2.
        string HucreMetni(string? hucre)
        {
            string temiz = OrtakDil.Metin(hucre ?? string.Empty).Trim();
            if (temiz.Length <= 40)
            {
                return temiz;
            }
            int sira = uzunMetinler.IndexOf(temiz);
            if (sira < 0)
            {
                uzunMetinler.Add(temiz);
                sira = uzunMetinler.Count - 1;
            }
            return baa.bdm.anl() + (sira + 1).ToString(CultureInfo.InvariantCulture) + baa.bdm.ale();
        }

        void BekleyenleriYaz()
        {
            // A table holding only its header row is discarded, not printed; a printed table is
            // captioned with Cumle of the current sub-section heading. Both buffers are cleared
            // either way.
            if (bekleyenTablo != null && bekleyenTablo.Count > 1)
            {
                doc.Caption(tabloEtiketi, Cumle(bolumBasligi), true);
                doc.Table(bekleyenTablo, new int[2] { 42, 58 }, true, 9);
            }
            bekleyenTablo = null;
            foreach (string madde in bekleyenMaddeler)
            {
                doc.Paragraph(baa.bdm.aob() + madde.TrimStart('·', ' '), DocxAlign.Justify, false, false, 9, baa.bdm.aoC(), 60);
            }
            bekleyenMaddeler.Clear();
        }

        // Flushes pending content, writes the Kaplama calculations when the closing sub-section is
        // keyed for them and cikti.Kaplama is valid, then clears the key so that a repeated call
        // only flushes.
        void BolumuKapat()
        {
            BekleyenleriYaz();
            if (bolumAnahtari == baa.bdm.aMe())
            {
                KaplamaSonucu? kaplama = cikti.Kaplama;
                if (kaplama != null && kaplama.Gecerli)
                {
                    KaplamaHesaplari(kaplama, cikti.KaplamaGirdisi, g.YatayAralikM, g.DuseyAralikM, HesapBloguYaz, doc);
                }
            }
            bolumAnahtari = string.Empty;
        }

        // Returns the current appendix number, a separator and the heading text, then advances the
        // counter; every call uses up a number.
        string EkBasligi(string tr, string en)
        {
            int no = ekNo;
            ekNo = no + 1;
            return no + baa.bdm.FE() + R.Pick(tr, en);
        }

        // Writes a table after converting every cell with OrtakDil.Metin. Shading is applied only
        // when both a column and a verdict callback are given: data row s (from 1) asks the
        // callback for index s - 1; true and false pick the two verdict colours, and null leaves
        // the cell unshaded. CellShading is always cleared afterwards.
        void TabloYaz(List<string[]> tabloSatirlari, int[] genislikler, int punto = 9, int? hukumSutunu = null, Func<int, bool?>? hukumAl = null)
        {
            List<string[]> cevrilmis = tabloSatirlari.Select(hucreler => hucreler.Select(hucre => OrtakDil.Metin(hucre)).ToArray()).ToList();
            if (hukumSutunu.HasValue)
            {
                int sutun = hukumSutunu.GetValueOrDefault();
                if (hukumAl != null)
                {
                    Dictionary<(int, int), string> renkler = new Dictionary<(int, int), string>();
                    for (int s = 1; s < cevrilmis.Count; s++)
                    {
                        bool? hukum = hukumAl(s - 1);
                        if (hukum.HasValue)
                        {
                            renkler[(s, sutun)] = hukum.GetValueOrDefault() ? baa.bdm.aGf() : baa.bdm.aGF();
                        }
                    }
                    doc.CellShading = renkler;
                }
            }
            doc.Table(cevrilmis, genislikler, true, punto);
            doc.CellShading = null;
        }

        // Blank notes are skipped; each remaining note is trimmed, stripped of leading bullet dots
        // and spaces, and written after the bullet prefix.
        void NotlariYaz(IEnumerable<string> notlar)
        {
            foreach (string notMetni in notlar.Where(n => !string.IsNullOrWhiteSpace(n)))
            {
                doc.Paragraph(baa.bdm.aob() + OrtakDil.Metin(notMetni.Trim().TrimStart('·', ' ')), DocxAlign.Justify, false, false, 9, baa.bdm.abK(), 120);
            }
        }

        // Front matter: contents, a page break, the table list, then the figure list only when at
        // least one figure caption exists, then the symbol list on its own page.
        void Icindekiler()
        {
            doc.TableOfContents();
            doc.PageBreak();
            doc.FigureOrTableList(tabloEtiketi, R.T.TableList.S, false);
            if (doc.CaptionCount(sekilEtiketi) > 0)
            {
                doc.Paragraph(string.Empty, DocxAlign.Left, false, false, 10, baa.bdm.abK(), 240);
                doc.FigureOrTableList(sekilEtiketi, R.T.FigureList.S, false);
            }
            doc.PageBreak();
            SembolListesiYaz(doc, duzMetin, kullanilanSemboller);
            doc.PageBreak();
        }
    }

    /// <summary>
    /// Cover page: spacing, firm name, titles, wall name, design code, a horizontal rule and the
    /// identity table.
    /// </summary>
    private static void KapakYaz(DocxWriter doc, ZeminCivisiSihirbazGirdisi girdi, PaftaKimligi? kimlik, string yonetmelik)
    {
        doc.Paragraph(string.Empty, DocxAlign.Left, false, false, 11, baa.bdm.abK(), 600);
        // When no firm is given, an empty paragraph with the same size and spacing takes its
        // place, so the titles below keep the same vertical position.
        if (Temiz(kimlik?.Firma).Length > 0)
        {
            doc.Paragraph(Temiz(kimlik?.Firma), DocxAlign.Center, true, false, 14, baa.bdm.abn(), 480);
        }
        else
        {
            doc.Paragraph(string.Empty, DocxAlign.Left, false, false, 14, baa.bdm.abK(), 480);
        }
        doc.Paragraph(R.Pick(baa.bdm.sP(), baa.bdm.sp()), DocxAlign.Center, true, false, 26, baa.bdm.abO(), 60);
        doc.Paragraph(R.Pick(baa.bdm.aPN(), baa.bdm.aPn()), DocxAlign.Center, true, false, 18, baa.bdm.abe(), 120);
        if (Temiz(girdi.Ad).Length > 0)
        {
            doc.Paragraph(Temiz(girdi.Ad), DocxAlign.Center, false, true, 13, baa.bdm.abn(), 120);
        }
        doc.Paragraph(yonetmelik, DocxAlign.Center, false, false, 10, baa.bdm.acB(), 240);
        doc.HorizontalRule();
        doc.Paragraph(string.Empty, DocxAlign.Left, false, false, 11, baa.bdm.abK(), 240);
        // Identity table with 12 rows. Missing identity fields become empty cells through Temiz,
        // and the last two rows always have empty values.
        List<string[]> rows = new List<string[]>
        {
            new string[2] { R.Pick(baa.bdm.aPO(), baa.bdm.aPo()), R.Pick(baa.bdm.aPP(), baa.bdm.aPp()) },
            new string[2] { R.Pick(baa.bdm.aPQ(), baa.bdm.aPq()), Temiz(kimlik?.ProjeAdi) },
            new string[2] { R.Pick(baa.bdm.aPR(), baa.bdm.aPr()), kimlik?.KunyeSatiri() ?? string.Empty },
            new string[2] { R.Pick(baa.bdm.aPS(), baa.bdm.aPs()), Temiz(kimlik?.Isveren) },
            new string[2] { R.Pick(baa.bdm.aPT(), baa.bdm.aPt()), Temiz(kimlik?.Muellif) },
            new string[2] { R.Pick(baa.bdm.aPU(), baa.bdm.aPu()), Temiz(kimlik?.Firma) },
            new string[2] { R.Pick(baa.bdm.aPV(), baa.bdm.aPv()), Temiz(girdi.Ad) },
            new string[2]
            {
                R.Pick(baa.bdm.aNi(), baa.bdm.aNJ()),
                (girdi.Kullanim == CiviKullanim.Kalici) ? R.Pick(baa.bdm.aNk(), baa.bdm.aNL()) : R.Pick(baa.bdm.aNj(), baa.bdm.aNK())
            },
            new string[2] { R.Pick(baa.bdm.afP(), baa.bdm.afp()), yonetmelik },
            new string[2] { R.Pick(baa.bdm.aPW(), baa.bdm.aPw()), Temiz(kimlik?.Tarih) },
            new string[2] { R.Pick(baa.bdm.aPX(), baa.bdm.aPx()), string.Empty },
            new string[2] { R.Pick(baa.bdm.agG(), baa.bdm.akD()), string.Empty }
        };
        doc.Table(rows, new int[2] { 36, 64 }, true, 10);
        // An extra notice is written when there is no identity block or it reports Bos; the
        // closing notice is always written.
        if (kimlik == null || kimlik.Bos)
        {
            doc.Paragraph(R.Pick(baa.bdm.aPY(), baa.bdm.aPy()), DocxAlign.Justify, false, true, 9, baa.bdm.aFN(), 120);
        }
        doc.Paragraph(R.Pick(baa.bdm.aPZ(), baa.bdm.aPz()), DocxAlign.Justify, false, true, 9, baa.bdm.aFN(), 120);
    }

    /// <summary>
    /// Symbol list: a header row, then every Semboller entry that is Daima, was registered by a
    /// calculation block, or has a pattern matching the body text, in array order.
    /// </summary>
    private static void SembolListesiYaz(DocxWriter doc, string metin, HashSet<string> kullanilanlar)
    {
        doc.FrontHeading(R.T.SymbolList.S);
        // Two fixed substrings are removed from the text before matching, so they cannot trigger a
        // symbol pattern.
        metin = metin.Replace(baa.bdm.apA(), string.Empty).Replace(baa.bdm.apa(), string.Empty);
        List<string[]> rows = new List<string[]>
        {
            new string[3] { R.T.Symbol.S, R.T.Description.S, R.T.Unit.S }
        };
        foreach (ZeminCivisiKolonTanimi tanim in Semboller)
        {
            if (tanim.Daima || kullanilanlar.Contains(tanim.Anahtar) || (tanim.Desen != null && tanim.Desen.IsMatch(metin)))
            {
                rows.Add(new string[3]
                {
                    R.Pick(tanim.SembolTr, tanim.SembolEn),
                    R.Pick(tanim.AciklamaTr, tanim.AciklamaEn),
                    tanim.Birim
                });
            }
        }
        doc.Table(rows, new int[3] { 16, 68, 16 }, true, 9);
        doc.Paragraph(R.Pick(baa.bdm.apB(), baa.bdm.apb()), DocxAlign.Justify, false, true, 9, baa.bdm.aFN(), 120);
    }

    /// <summary>
    /// Builds one symbol row. A non-null pattern is wrapped in a fixed prefix and suffix and
    /// compiled; since this private factory is only called from the Semboller initialiser, that
    /// happens once, when the class is initialised.
    /// </summary>
    private static ZeminCivisiKolonTanimi Sembol(string anahtar, string sembolTr, string sembolEn, string birim, string aciklamaTr, string aciklamaEn, string? desen = null, bool daima = false)
    {
        return new ZeminCivisiKolonTanimi(anahtar, sembolTr, sembolEn, birim, aciklamaTr, aciklamaEn, daima, (desen == null) ? null : new Regex(baa.bdm.apC() + desen + baa.bdm.apc(), RegexOptions.Compiled));
    }

    /// <summary>
    /// Maps a sub-section heading to a key by prefix: each of three keys is matched by two
    /// prefixes, and anything else gets a fallback key. The summary parser compares against these
    /// keys to choose key-value tables, the Talep table or Metraj handling.
    /// </summary>
    private static string BolumAnahtari(string baslik)
    {
        if (baslik.StartsWith(baa.bdm.le(), StringComparison.Ordinal) || baslik.StartsWith(baa.bdm.apD(), StringComparison.Ordinal))
        {
            return baa.bdm.aMe();
        }
        if (baslik.StartsWith(baa.bdm.apd(), StringComparison.Ordinal) || baslik.StartsWith(baa.bdm.apE(), StringComparison.Ordinal))
        {
            return baa.bdm.aOv();
        }
        if (baslik.StartsWith(baa.bdm.lY(), StringComparison.Ordinal) || baslik.StartsWith(baa.bdm.ly(), StringComparison.Ordinal))
        {
            return baa.bdm.aoA();
        }
        return baa.bdm.ape();
    }

    /// <summary>
    /// Turns an uppercase heading into sentence case for a caption. Of the words that already equal
    /// their uppercase form, those with more than four letters or listed in KisaKelimeler, with no
    /// digit or underscore and not starting with '(', are lowercased; the rest, such as short
    /// acronyms or codes with digits, are kept. With R.English set, DESIGN SUMMARY N30 gives the
    /// words Design, summary and N30 before joining.
    /// </summary>
    public static string Cumle(string baslik)
    {
        string[] kelimeler = baslik.Trim().Split(' ');
        for (int i = 0; i < kelimeler.Length; i++)
        {
            string kelime = kelimeler[i];
            // Empty entries from repeated spaces and words containing any lowercase letter are
            // left untouched.
            if (kelime.Length == 0 || kelime != kelime.ToUpperInvariant())
            {
                continue;
            }
            bool koru;
            if ((kelime.Count(char.IsLetter) > 4 || KisaKelimeler.Contains(kelime)) && !kelime.Any(char.IsDigit) && !kelime.Contains('_'))
            {
                koru = kelime.StartsWith('(');
            }
            else
            {
                koru = true;
            }
            if (koru)
            {
                continue;
            }
            string kucuk = R.English ? kelime.ToLowerInvariant() : kelime.Replace('I', 'ı').Replace('İ', 'i').ToLowerInvariant();
            // The first word gets its initial raised again after lowercasing.
            kelimeler[i] = (i != 0) ? kucuk : char.ToUpperInvariant(kucuk[0]) + kucuk.Substring(1);
        }
        string text = string.Join(baa.bdm.Q(), kelimeler);
        // A first word left untouched because it already had lowercase letters still gets its
        // first character raised here.
        if (text.Length > 0 && char.IsLower(text[0]))
        {
            return char.ToUpperInvariant(text[0]) + text.Substring(1);
        }
        return text;
    }

    /// <summary>
    /// Writes the quantity table; with no rows nothing is written, not even the caption. Five
    /// per-metre columns are always present, and three total columns follow when ToplamVar is set,
    /// with the width set chosen to match.
    /// </summary>
    private static void MetrajTablosu(ZeminCivisiMetraji metraj, string baslik, DocxWriter doc)
    {
        if (metraj.Siralar.Count == 0)
        {
            return;
        }
        doc.Caption(baslik, R.Pick(baa.bdm.apF(), baa.bdm.apf()), true);
        List<string> basliklar = new List<string>
        {
            R.Pick(baa.bdm.NW(), baa.bdm.Nw()),
            R.Pick(baa.bdm.aoa(), baa.bdm.aoB()),
            R.Pick(baa.bdm.apG(), baa.bdm.apg()),
            R.Pick(baa.bdm.apH(), baa.bdm.aph()),
            R.Pick(baa.bdm.apI(), baa.bdm.api())
        };
        if (metraj.ToplamVar)
        {
            basliklar.AddRange(new string[3]
            {
                R.Pick(baa.bdm.apJ(), baa.bdm.apj()),
                R.Pick(baa.bdm.apK(), baa.bdm.apk()),
                R.Pick(baa.bdm.apL(), baa.bdm.apl())
            });
        }
        List<string[]> satirlar = new List<string[]> { basliklar.ToArray() };
        foreach (SiraMetraji siraMetraji in metraj.Siralar)
        {
            List<string> hucreler = new List<string>
            {
                siraMetraji.No.ToString(CultureInfo.InvariantCulture),
                Bicimle(siraMetraji.MetreTuldeAdet, baa.bdm.O()),
                Bicimle(siraMetraji.MetreTuldeCiviBoyuM, baa.bdm.O()),
                Bicimle(siraMetraji.MetreTuldeEnjeksiyonM3, baa.bdm.dB()),
                Bicimle(siraMetraji.MetreTuldeDonatiKg, baa.bdm.al())
            };
            if (metraj.ToplamVar)
            {
                hucreler.AddRange(new string[3]
                {
                    Bicimle(siraMetraji.ToplamAdet, baa.bdm.io()),
                    Bicimle(siraMetraji.ToplamCiviBoyuM, baa.bdm.io()),
                    Bicimle(siraMetraji.ToplamDonatiKg, baa.bdm.io())
                });
            }
            satirlar.Add(hucreler.ToArray());
        }
        doc.Table(satirlar, metraj.ToplamVar ? new int[8] { 8, 11, 12, 14, 13, 13, 15, 14 } : new int[5] { 12, 20, 22, 24, 22 }, true, 9);
    }

    /// <summary>
    /// Writes one calculation block per row with a positive TasarimKuvvetiKn; when there is none,
    /// not even the heading is written. Each block has three base lines, two more when
    /// TdMaksKopmaKn is finite and one more when TdMaksSiyrilmaKn is finite.
    /// </summary>
    private static void BaslikKuvvetiHesaplari(IReadOnlyList<CiviSirasiSonucu> siraSonuclari, HesapBlogu blok, DocxWriter doc)
    {
        List<CiviSirasiSonucu> yukluSiralar = siraSonuclari.Where(siraSonucu => siraSonucu.TasarimKuvvetiKn > 0.0).ToList();
        if (yukluSiralar.Count == 0)
        {
            return;
        }
        doc.Heading(R.Pick(baa.bdm.apM(), baa.bdm.apm()), 2);
        foreach (CiviSirasiSonucu item in yukluSiralar)
        {
            List<string> satirlar = new List<string>
            {
                baa.bdm.apN() + Bicimle(item.SiyrilmaKapasitesiKn, baa.bdm.io()) + baa.bdm.mm() + Bicimle(item.GammaSiyrilma, baa.bdm.al()) + baa.bdm.apn() + Bicimle(item.SiyrilmaTasarimKn, baa.bdm.io()) + baa.bdm.OV(),
                baa.bdm.apO() + Bicimle(item.CelikKapasitesiKn, baa.bdm.io()) + baa.bdm.mm() + Bicimle(item.GammaCelik, baa.bdm.al()) + baa.bdm.apn() + Bicimle(item.CelikTasarimKn, baa.bdm.io()) + baa.bdm.OV(),
                baa.bdm.apo() + Bicimle(item.SiyrilmaTasarimKn, baa.bdm.io()) + baa.bdm.Dd() + Bicimle(item.CelikTasarimKn, baa.bdm.io()) + baa.bdm.apP() + Bicimle(item.TasarimKuvvetiKn, baa.bdm.io()) + baa.bdm.OV()
            };
            List<string> semboller = new List<string>
            {
                baa.bdm.app(),
                baa.bdm.apQ(),
                baa.bdm.apq(),
                baa.bdm.apR(),
                baa.bdm.apr(),
                baa.bdm.apS(),
                baa.bdm.aps()
            };
            if (double.IsFinite(item.TdMaksKopmaKn))
            {
                satirlar.Add(R.Pick(
                    baa.bdm.apT() + Bicimle(item.TalepTmaksKn, baa.bdm.io()) + baa.bdm.hN() + Bicimle(item.EtkiTalep, baa.bdm.al()) + baa.bdm.apn() + Bicimle(item.TdMaksKopmaKn, baa.bdm.io()) + baa.bdm.OV(),
                    baa.bdm.apt() + Bicimle(item.TalepTmaksKn, baa.bdm.io()) + baa.bdm.hN() + Bicimle(item.EtkiTalep, baa.bdm.al()) + baa.bdm.apn() + Bicimle(item.TdMaksKopmaKn, baa.bdm.io()) + baa.bdm.OV()));
                satirlar.Add(R.Pick(
                    baa.bdm.apU() + Bicimle(item.TdMaksKopmaKn, baa.bdm.io()) + baa.bdm.mm() + Bicimle(item.CelikTasarimKn, baa.bdm.io()) + baa.bdm.apn() + Bicimle(item.KopmaTahkikOrani, baa.bdm.O()),
                    baa.bdm.apu() + Bicimle(item.TdMaksKopmaKn, baa.bdm.io()) + baa.bdm.mm() + Bicimle(item.CelikTasarimKn, baa.bdm.io()) + baa.bdm.apn() + Bicimle(item.KopmaTahkikOrani, baa.bdm.O())));
                // Some of these keys repeat ones added in the block below; the receiving set keeps
                // each key once.
                semboller.AddRange(new string[4]
                {
                    baa.bdm.apV(),
                    baa.bdm.apv(),
                    baa.bdm.apW(),
                    baa.bdm.cI()
                });
            }
            if (double.IsFinite(item.TdMaksSiyrilmaKn))
            {
                satirlar.Add(R.Pick(
                    baa.bdm.apw() + Bicimle(item.TalepTiMaksKn, baa.bdm.io()) + baa.bdm.hN() + Bicimle(item.EtkiTalep, baa.bdm.al()) + baa.bdm.mm() + Bicimle(item.SiyrilmaTasarimKn, baa.bdm.io()) + baa.bdm.apn() + Bicimle(item.SiyrilmaTahkikOrani, baa.bdm.O()),
                    baa.bdm.apX() + Bicimle(item.TalepTiMaksKn, baa.bdm.io()) + baa.bdm.hN() + Bicimle(item.EtkiTalep, baa.bdm.al()) + baa.bdm.mm() + Bicimle(item.SiyrilmaTasarimKn, baa.bdm.io()) + baa.bdm.apn() + Bicimle(item.SiyrilmaTahkikOrani, baa.bdm.O())));
                semboller.AddRange(new string[3]
                {
                    baa.bdm.apx(),
                    baa.bdm.apW(),
                    baa.bdm.cI()
                });
            }
            // A null KdyyYeterli gives the undecided text; otherwise true and false pick the
            // adequate or inadequate pair.
            string kdyyHukmu = (!item.KdyyYeterli.HasValue) ? R.Pick(baa.bdm.apY(), baa.bdm.apy()) : (item.KdyyYeterli.Value ? R.Pick(baa.bdm.lm(), baa.bdm.lU()) : R.Pick(baa.bdm.lM(), baa.bdm.lt()));
            // The verdict is appended to whichever line is last, which is the third base line when
            // neither optional check was added.
            satirlar[satirlar.Count - 1] = satirlar[satirlar.Count - 1] + baa.bdm.aoP() + kdyyHukmu;
            blok(R.Pick(
                baa.bdm.jx() + item.No + baa.bdm.apZ() + Bicimle(item.BaslikKotu, baa.bdm.al()) + baa.bdm.apz() + Bicimle(item.EtkinBoyM, baa.bdm.al()) + baa.bdm.aQA(),
                baa.bdm.aQa() + item.No + baa.bdm.aQB() + Bicimle(item.BaslikKotu, baa.bdm.al()) + baa.bdm.apz() + Bicimle(item.EtkinBoyM, baa.bdm.al()) + baa.bdm.aQA()), semboller, satirlar.ToArray());
        }
        // A closing note follows all the blocks.
        doc.Paragraph(R.Pick(baa.bdm.aQb(), baa.bdm.aQC()), DocxAlign.Justify, false, true, 9, baa.bdm.acB(), 120);
    }

    /// <summary>
    /// Writes the Kaplama calculations under a level-3 heading: BaslikKuvvetiKn from the spacing,
    /// facing pressure, optional moments, optional Ts500 section design, bending ratios and
    /// punching. Each block passes its symbol keys through blok so that they reach the symbol list.
    /// </summary>
    private static void KaplamaHesaplari(KaplamaSonucu kaplama, KaplamaGirdisi girdi, double yatayAralik, double duseyAralik, HesapBlogu blok, DocxWriter doc)
    {
        doc.Heading(R.Pick(baa.bdm.aQc(), baa.bdm.aQD()), 3);
        // The larger spacing decides the case: below 1.0 the first block, from 1.0 up to but not
        // including 3.0 the middle block, which also prints kdyyOrani, and 3.0 or more the last
        // one. For spacings 1.5 and 2.0 the value 2.0 selects the middle case.
        double aralik = Math.Max(yatayAralik, duseyAralik);
        double kdyyOrani = BaslikKuvvetiTanimi.KdyyOrani(aralik);
        double zimbalamaYukuKn = kaplama.ZimbalamaYukuKn;
        string aralikSatiri = baa.bdm.aQd() + R.Pick(baa.bdm.aQE(), baa.bdm.aQe()) + baa.bdm.aQF() + R.Pick(baa.bdm.aQE(), baa.bdm.aQe()) + baa.bdm.DD() + Bicimle(yatayAralik, baa.bdm.al()) + baa.bdm.Dd() + Bicimle(duseyAralik, baa.bdm.al()) + baa.bdm.apP() + Bicimle(aralik, baa.bdm.al()) + baa.bdm.EM();
        string yukSembolu = R.Pick(baa.bdm.aQf(), baa.bdm.aQG());
        if (aralik < 1.0)
        {
            blok(R.Pick(baa.bdm.aQg(), baa.bdm.aQH()), new string[5]
            {
                baa.bdm.aQh(),
                baa.bdm.apv(),
                baa.bdm.gH(),
                baa.bdm.aQI(),
                baa.bdm.aQi()
            },
                aralikSatiri,
                baa.bdm.aQJ() + Bicimle(0.6, baa.bdm.al()) + baa.bdm.hN() + yukSembolu + baa.bdm.apn() + Bicimle(0.6, baa.bdm.al()) + baa.bdm.hN() + Bicimle(zimbalamaYukuKn, baa.bdm.al()),
                baa.bdm.aQJ() + Bicimle(kaplama.BaslikKuvvetiKn, baa.bdm.al()) + baa.bdm.OV());
        }
        else if (aralik < 3.0)
        {
            blok(R.Pick(baa.bdm.aQj(), baa.bdm.aQK()), new string[5]
            {
                baa.bdm.aQh(),
                baa.bdm.apv(),
                baa.bdm.gH(),
                baa.bdm.aQI(),
                baa.bdm.aQi()
            },
                aralikSatiri,
                baa.bdm.aQJ() + yukSembolu + baa.bdm.aQk() + Bicimle(0.5, baa.bdm.io()) + baa.bdm.aQL() + Bicimle(0.5, baa.bdm.io()) + baa.bdm.aQl() + Bicimle(5.0, baa.bdm.io()) + baa.bdm.ale(),
                baa.bdm.aoo() + Bicimle(zimbalamaYukuKn, baa.bdm.al()) + baa.bdm.aQk() + Bicimle(0.5, baa.bdm.io()) + baa.bdm.aQM() + Bicimle(aralik, baa.bdm.al()) + baa.bdm.aQm() + Bicimle(0.5, baa.bdm.io()) + baa.bdm.aQl() + Bicimle(5.0, baa.bdm.io()) + baa.bdm.aQN() + Bicimle(zimbalamaYukuKn, baa.bdm.al()) + baa.bdm.hN() + Bicimle(kdyyOrani, baa.bdm.O()),
                baa.bdm.aQJ() + Bicimle(kaplama.BaslikKuvvetiKn, baa.bdm.al()) + baa.bdm.OV());
        }
        else
        {
            blok(R.Pick(baa.bdm.aQn(), baa.bdm.aQO()), new string[5]
            {
                baa.bdm.aQh(),
                baa.bdm.apv(),
                baa.bdm.gH(),
                baa.bdm.aQI(),
                baa.bdm.aQi()
            },
                aralikSatiri,
                baa.bdm.aQJ() + yukSembolu + baa.bdm.apn() + Bicimle(zimbalamaYukuKn, baa.bdm.al()),
                baa.bdm.aQJ() + Bicimle(kaplama.BaslikKuvvetiKn, baa.bdm.al()) + baa.bdm.OV());
        }
        // The pressure block is always written; it prints BaslikKuvvetiKn with both spacings and
        // the resulting KaplamaBasinciKpa.
        blok(R.Pick(baa.bdm.aQo(), baa.bdm.aQP()), new string[4]
        {
            baa.bdm.SR(),
            baa.bdm.aQh(),
            baa.bdm.aQI(),
            baa.bdm.aQi()
        },
            baa.bdm.aQp(),
            baa.bdm.aoo() + Bicimle(kaplama.BaslikKuvvetiKn, baa.bdm.al()) + baa.bdm.aQQ() + Bicimle(yatayAralik, baa.bdm.al()) + baa.bdm.hN() + Bicimle(duseyAralik, baa.bdm.al()) + baa.bdm.DE(),
            baa.bdm.aQq() + Bicimle(kaplama.KaplamaBasinciKpa, baa.bdm.al()) + baa.bdm.cu());
        // The moment block appears only when a positive total moment exists. The factors 0.65,
        // 0.35, 0.75 and 0.6 are only printed beside the moments already computed in kaplama; they
        // do not feed any calculation here.
        if (kaplama.ToplamMomentKnm > 0.0)
        {
            blok(R.Pick(baa.bdm.aQR(), baa.bdm.aQr()), new string[4]
            {
                baa.bdm.aQS(),
                baa.bdm.aQs(),
                baa.bdm.SR(),
                baa.bdm.gH()
            },
                baa.bdm.aQT() + Bicimle(kaplama.KaplamaBasinciKpa, baa.bdm.al()) + baa.bdm.hN() + Bicimle(aralik, baa.bdm.al()) + baa.bdm.aQt() + Bicimle(kaplama.ToplamMomentKnm, baa.bdm.al()) + baa.bdm.afI(),
                R.Pick(
                    baa.bdm.aQU() + Bicimle(0.65, baa.bdm.al()) + baa.bdm.aQu() + Bicimle(kaplama.MesnetMomentiKnm, baa.bdm.al()) + baa.bdm.aQV() + Bicimle(0.35, baa.bdm.al()) + baa.bdm.aQu() + Bicimle(kaplama.AciklikMomentiKnm, baa.bdm.al()) + baa.bdm.afI(),
                    baa.bdm.aQv() + Bicimle(0.65, baa.bdm.al()) + baa.bdm.aQu() + Bicimle(kaplama.MesnetMomentiKnm, baa.bdm.al()) + baa.bdm.aQW() + Bicimle(0.35, baa.bdm.al()) + baa.bdm.aQu() + Bicimle(kaplama.AciklikMomentiKnm, baa.bdm.al()) + baa.bdm.afI()),
                R.Pick(
                    baa.bdm.aQw() + Bicimle(0.75, baa.bdm.al()) + baa.bdm.aQX() + Bicimle(0.6, baa.bdm.al()) + baa.bdm.aQx() + Bicimle(0.75, baa.bdm.al()) + baa.bdm.hN() + Bicimle(kaplama.MesnetMomentiKnm, baa.bdm.al()) + baa.bdm.aQY() + Bicimle(0.6, baa.bdm.al()) + baa.bdm.hN() + Bicimle(kaplama.AciklikMomentiKnm, baa.bdm.al()),
                    baa.bdm.aQy() + Bicimle(0.75, baa.bdm.al()) + baa.bdm.aQZ() + Bicimle(0.6, baa.bdm.al()) + baa.bdm.aQz() + Bicimle(0.75, baa.bdm.al()) + baa.bdm.hN() + Bicimle(kaplama.MesnetMomentiKnm, baa.bdm.al()) + baa.bdm.aQY() + Bicimle(0.6, baa.bdm.al()) + baa.bdm.hN() + Bicimle(kaplama.AciklikMomentiKnm, baa.bdm.al())),
                R.Pick(
                    baa.bdm.aQw() + Bicimle(kaplama.KolonSeridiMomentiKnm, baa.bdm.al()) + baa.bdm.afI(),
                    baa.bdm.aQy() + Bicimle(kaplama.KolonSeridiMomentiKnm, baa.bdm.al()) + baa.bdm.afI()));
        }
        // Section design block only for a valid Ts500 result; the design moment printed is the
        // larger of the vertical and horizontal moments per metre.
        Ts500EgilmeSonucu? ts500 = kaplama.Ts500;
        if (ts500 != null && ts500.Gecerli)
        {
            double tasarimMomenti = Math.Max(kaplama.DuseyMomentKnmPerM, kaplama.YatayMomentKnmPerM);
            double faydaliYukseklikMm = girdi.FaydaliYukseklikMm;
            blok(R.Pick(baa.bdm.aqA(), baa.bdm.aqa()), new string[10]
            {
                baa.bdm.aqB(),
                baa.bdm.aqb(),
                baa.bdm.aqC(),
                baa.bdm.aqc(),
                baa.bdm.aqD(),
                baa.bdm.apS(),
                baa.bdm.gi(),
                baa.bdm.aqd(),
                baa.bdm.aqE(),
                baa.bdm.aqe()
            },
                baa.bdm.aqF() + Bicimle(girdi.FckMpa, baa.bdm.Dj()) + baa.bdm.mm() + Bicimle(girdi.GammaC, baa.bdm.al()) + baa.bdm.apn() + Bicimle(ts500.FcdMpa, baa.bdm.al()) + baa.bdm.aqf() + Bicimle(girdi.HasirFyMpa, baa.bdm.BA()) + baa.bdm.mm() + Bicimle(girdi.GammaS, baa.bdm.al()) + baa.bdm.apn() + Bicimle(ts500.FydMpa, baa.bdm.io()) + baa.bdm.kd(),
                baa.bdm.aqG() + Bicimle(0.85, baa.bdm.al()) + baa.bdm.aqg() + Bicimle(faydaliYukseklikMm, baa.bdm.BA()) + baa.bdm.aqH() + Bicimle(faydaliYukseklikMm, baa.bdm.BA()) + baa.bdm.aqh() + Bicimle(tasarimMomenti, baa.bdm.al()) + baa.bdm.aqI() + Bicimle(0.85, baa.bdm.al()) + baa.bdm.hN() + Bicimle(ts500.FcdMpa, baa.bdm.al()) + baa.bdm.aqi() + Bicimle(ts500.AMm, baa.bdm.al()) + baa.bdm.Nc(),
                baa.bdm.aqJ() + Bicimle(0.85, baa.bdm.al()) + baa.bdm.aqj() + Bicimle(0.85, baa.bdm.al()) + baa.bdm.hN() + Bicimle(ts500.FcdMpa, baa.bdm.al()) + baa.bdm.aqK() + Bicimle(ts500.AMm, baa.bdm.al()) + baa.bdm.mm() + Bicimle(ts500.FydMpa, baa.bdm.io()),
                baa.bdm.aqJ() + Bicimle(ts500.AsMm2PerM, baa.bdm.BA()) + baa.bdm.aqk());
        }
        // Bending check only when both ratios are finite; one verdict covers both directions,
        // adequate when the larger ratio is at most 1.0, for example 0.8 and 1.05 give inadequate.
        if (double.IsFinite(kaplama.DuseyEgilmeOrani) && double.IsFinite(kaplama.YatayEgilmeOrani))
        {
            blok(R.Pick(baa.bdm.aqL(), baa.bdm.aql()), new string[3] { baa.bdm.aqe(), baa.bdm.aqM(), baa.bdm.cI() },
                R.Pick(
                    baa.bdm.aqm() + Bicimle(kaplama.DuseyMomentKnmPerM, baa.bdm.al()) + baa.bdm.mm() + Bicimle(kaplama.MomentKapasitesiDuseyKnmPerM, baa.bdm.al()) + baa.bdm.apn() + Bicimle(kaplama.DuseyEgilmeOrani, baa.bdm.O()),
                    baa.bdm.aqN() + Bicimle(kaplama.DuseyMomentKnmPerM, baa.bdm.al()) + baa.bdm.mm() + Bicimle(kaplama.MomentKapasitesiDuseyKnmPerM, baa.bdm.al()) + baa.bdm.apn() + Bicimle(kaplama.DuseyEgilmeOrani, baa.bdm.O())),
                R.Pick(
                    baa.bdm.aqn() + Bicimle(kaplama.YatayMomentKnmPerM, baa.bdm.al()) + baa.bdm.mm() + Bicimle(kaplama.MomentKapasitesiYatayKnmPerM, baa.bdm.al()) + baa.bdm.apn() + Bicimle(kaplama.YatayEgilmeOrani, baa.bdm.O()),
                    baa.bdm.aqO() + Bicimle(kaplama.YatayMomentKnmPerM, baa.bdm.al()) + baa.bdm.mm() + Bicimle(kaplama.MomentKapasitesiYatayKnmPerM, baa.bdm.al()) + baa.bdm.apn() + Bicimle(kaplama.YatayEgilmeOrani, baa.bdm.O()))
                    + baa.bdm.aoP() + ((Math.Max(kaplama.DuseyEgilmeOrani, kaplama.YatayEgilmeOrani) <= 1.0) ? (baa.bdm.aqP() + R.Pick(baa.bdm.lm(), baa.bdm.lU())) : (baa.bdm.aqo() + R.Pick(baa.bdm.lM(), baa.bdm.lt()))));
        }
        // Effective depth is given in millimetres and shown in metres in the perimeter and
        // capacity lines, so 100 mm prints as 0.1.
        double faydaliYukseklikM = girdi.FaydaliYukseklikMm / 1000.0;
        List<string> zimbalamaSatirlari = new List<string>();
        // A derived punching strength is shown through its expression with 0.35, FckMpa and
        // GammaC; any other source prints the given value with a source phrase.
        if (girdi.ZimbalamaKaynagi == TahkikKaynagi.Turetildi)
        {
            zimbalamaSatirlari.Add(baa.bdm.aqp() + Bicimle(0.35, baa.bdm.al()) + baa.bdm.aqQ() + Bicimle(0.35, baa.bdm.al()) + baa.bdm.aqq() + Bicimle(girdi.FckMpa, baa.bdm.Dj()) + baa.bdm.mm() + Bicimle(girdi.GammaC, baa.bdm.al()) + baa.bdm.apn() + Bicimle(girdi.ZimbalamaDayanimiMpa, baa.bdm.O()) + baa.bdm.kd());
        }
        else
        {
            zimbalamaSatirlari.Add(R.Pick(baa.bdm.aqp() + Bicimle(girdi.ZimbalamaDayanimiMpa, baa.bdm.O()) + baa.bdm.aqR(), baa.bdm.aqp() + Bicimle(girdi.ZimbalamaDayanimiMpa, baa.bdm.O()) + baa.bdm.aqr()));
        }
        zimbalamaSatirlari.Add(baa.bdm.aqS() + Bicimle(girdi.PlakaKenarM, baa.bdm.O()) + baa.bdm.aQY() + Bicimle(faydaliYukseklikM, baa.bdm.O()) + baa.bdm.apP() + Bicimle(kaplama.ZimbalamaCevresiM, baa.bdm.O()) + baa.bdm.EM());
        zimbalamaSatirlari.Add(baa.bdm.aqs() + Bicimle(kaplama.ZimbalamaCevresiM, baa.bdm.O()) + baa.bdm.hN() + Bicimle(faydaliYukseklikM, baa.bdm.O()) + baa.bdm.hN() + Bicimle(girdi.ZimbalamaDayanimiMpa, baa.bdm.O()) + baa.bdm.aqT() + Bicimle(kaplama.ZimbalamaKapasitesiKn, baa.bdm.io()) + baa.bdm.OV());
        // A ratio at or below 1.0 is adequate; both the connecting text and the verdict come from
        // that one test.
        zimbalamaSatirlari.Add(R.Pick(
            baa.bdm.aqt() + Bicimle(kaplama.ZimbalamaYukuKn, baa.bdm.al()) + baa.bdm.mm() + Bicimle(kaplama.ZimbalamaKapasitesiKn, baa.bdm.io()) + baa.bdm.apn() + Bicimle(kaplama.ZimbalamaOrani, baa.bdm.O()),
            baa.bdm.aqU() + Bicimle(kaplama.ZimbalamaYukuKn, baa.bdm.al()) + baa.bdm.mm() + Bicimle(kaplama.ZimbalamaKapasitesiKn, baa.bdm.io()) + baa.bdm.apn() + Bicimle(kaplama.ZimbalamaOrani, baa.bdm.O()))
            + baa.bdm.aoP() + ((kaplama.ZimbalamaOrani <= 1.0) ? (baa.bdm.aqP() + R.Pick(baa.bdm.lm(), baa.bdm.lU())) : (baa.bdm.aqo() + R.Pick(baa.bdm.lM(), baa.bdm.lt()))));
        blok(R.Pick(baa.bdm.aqu(), baa.bdm.aqV()), new string[9]
        {
            baa.bdm.aqv(),
            baa.bdm.aqb(),
            baa.bdm.aqD(),
            baa.bdm.gh(),
            baa.bdm.aqW(),
            baa.bdm.aqd(),
            baa.bdm.aqw(),
            baa.bdm.apV(),
            baa.bdm.cI()
        }, zimbalamaSatirlari.ToArray());
    }

    /// <summary>
    /// True when the line starts with either of two fixed prefixes; the summary parser stops
    /// copying at such a line.
    /// </summary>
    public static bool EkBolumBasi(string satir)
    {
        if (!satir.StartsWith(baa.bdm.aqX(), StringComparison.Ordinal))
        {
            return satir.StartsWith(baa.bdm.aqx(), StringComparison.Ordinal);
        }
        return true;
    }

    /// <summary>
    /// True when the heading starts with any of six fixed prefixes; the summary parser drops such
    /// sub-sections together with all their lines.
    /// </summary>
    public static bool AyriBolumBasligi(string baslik)
    {
        if (!baslik.StartsWith(baa.bdm.lN(), StringComparison.Ordinal) && !baslik.StartsWith(baa.bdm.ln(), StringComparison.Ordinal) && !baslik.StartsWith(baa.bdm.lu(), StringComparison.Ordinal) && !baslik.StartsWith(baa.bdm.TV(), StringComparison.Ordinal) && !baslik.StartsWith(baa.bdm.lx(), StringComparison.Ordinal))
        {
            return baslik.StartsWith(baa.bdm.aqY(), StringComparison.Ordinal);
        }
        return true;
    }
}
