/*
 * Builds Word packages (zip archives of XML parts) for the report template, a token guide and
 * arbitrary bodies. Yaz turns the sections of VeriRaporuSablon, filtered and tuned by a
 * SablonSecimi, into a flat list of body elements, and DocxYaz wraps that list with styles,
 * headers, footers, relationships and a settings part that stores SablonSurumu. VarsayilaniTohumla
 * keeps the default template in a folder current: Surum reads the stored number back, KenaraAl
 * moves older files aside, and GuncelleVeDegistir rewrites into a temporary file that IcerikAyni
 * compares with the existing one. A lock-guarded set of full paths records which files were
 * already checked in this process; OturumuSifirla clears it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Text.RegularExpressions;
using VeriRaporu;
using VeriRaporu.Metin;
using RX = VeriRaporu.Rapor.DocxOgeleri;

namespace VeriRaporu.Rapor;

public static partial class SablonKurucu
{
    /// <summary>
    /// Written into the settings part by DocxYaz and read back by Surum. VarsayilaniTohumla moves
    /// aside and rewrites any default template whose stored number is lower, so raising this forces
    /// regeneration in every folder.
    /// </summary>
    public const int SablonSurumu = 54;

    const string SurumAyarAdi = "VeriRaporuSablonSurumu";

    const string BaslikRengi = "1F374F";

    const string KoyuRenk = "1B2B40";

    const string GriRenk = "6E7884";

    const string AcikZeminRengi = "E8EEF4";

    /// <summary>
    /// Page size and margin figures used by BolumOzellikleri; a landscape section swaps the width
    /// and height values rather than using separate constants.
    /// </summary>
    const int SayfaGenisligi = 11906;
    const int SayfaYuksekligi = 16838;
    const int SayfaKenari = 1134;

    /// <summary>
    /// Full paths already checked in this process, compared case-insensitively so two spellings
    /// differing only in case count once. Read and changed only under DenetimKilidi.
    /// </summary>
    static readonly HashSet<string> DenetlenenYollar = new(StringComparer.OrdinalIgnoreCase);
    static readonly object DenetimKilidi = new();

    /// <summary>
    /// Maps a template-line label to the table groups that should follow its text. Yaz looks this
    /// up with the untrimmed label, delimiters included, so keys must match satir.Etiket exactly
    /// and ordinally.
    /// </summary>
    static readonly System.Collections.Generic.Dictionary<string, string[]> KalipTablolari =
        new System.Collections.Generic.Dictionary<string, string[]>(StringComparer.Ordinal)
    {
        [aqa.ath.kE()] = [aqa.ath.ke(), aqa.ath.kF()],
        [aqa.ath.kf()] = [aqa.ath.kG()],
        [aqa.ath.kg()] = [aqa.ath.kH(), aqa.ath.kh()],
        [aqa.ath.kI()] = [aqa.ath.ki(), aqa.ath.kJ(), aqa.ath.kj(), aqa.ath.kK()],
        [aqa.ath.kk()] = [aqa.ath.kL()],
    };

    /// <summary>
    /// Appends a fixed subfolder name to the given folder.
    /// </summary>
    public static string KullaniciSablonKlasoru(string bridaLinSablonlar)
        => Path.Combine(bridaLinSablonlar, aqa.ath.s());

    /// <summary>
    /// Returns bare file names matching a fixed pattern, dropping names with a fixed prefix. The
    /// default template sorts first, then the rest alphabetically, ignoring case under the current
    /// culture.
    /// </summary>
    public static IReadOnlyList<string> SablonlariListele(string klasor)
    {
        try
        {
            // A missing folder and any I/O failure below both yield an empty list instead of an
            // exception.
            if (!Directory.Exists(klasor))
                return System.Array.Empty<string>();
            // Path.GetFileName is typed as nullable; the null filter and Cast only narrow the type
            // for the later string calls.
            return Directory.GetFiles(klasor, aqa.ath.iA())
                .Select(Path.GetFileName)
                .Where(f => f != null)
                .Cast<string>()
                .Where(f => !f.StartsWith(aqa.ath.aoi(), System.StringComparison.Ordinal))
                .OrderBy(f => string.Equals(f, aqa.ath.ia(), System.StringComparison.OrdinalIgnoreCase) ? 0 : 1)
                .ThenBy(f => f, System.StringComparer.CurrentCultureIgnoreCase)
                .ToList();
        }
        catch
        {
            return System.Array.Empty<string>();
        }
    }

    /// <summary>
    /// Embeds text templates and leaves notes out; every other option keeps the default of
    /// SablonSecimi.
    /// </summary>
    public static SablonSecimi VarsayilanSecim()
        => new() { MetinKaliplariniGom = true, TebligNotlariYaz = false };

    /// <summary>
    /// Convenience overload that discards the name of any moved-aside file.
    /// </summary>
    public static string VarsayilaniTohumla(string klasor)
        => VarsayilaniTohumla(klasor, out _);

    /// <summary>
    /// Varsayılan şablonu kurar: yoksa yazar, eski sürümü kenara alıp
    /// yeniden yazar. Güncel sürüm oturumda yalnız bir kez denetlenir;
    /// içerik aynıysa dosyaya dokunulmaz.
    /// kenaraAlinan, fiilen kenara alınan eski dosyanın adı (yoksa null).
    /// </summary>
    public static string VarsayilaniTohumla(string klasor, out string? kenaraAlinan)
    {
        // Assigned first so the out value is null on every path that moves nothing aside.
        kenaraAlinan = null;
        // The folder must exist before Yaz or GuncelleVeDegistir write into it.
        Directory.CreateDirectory(klasor);
        var yol = Path.Combine(klasor, aqa.ath.ia());
        if (File.Exists(yol))
        {
            // For a file at the current or a newer version, only the first call for this path in
            // the session regenerates and compares; every later call returns the path untouched.
            if (Surum(yol) >= SablonKurucu.SablonSurumu)
            {
                if (!OturumdaIlkMi(yol))
                    return yol;
                // OturumdaIlkMi has already marked the path here; GuncelleVeDegistir unmarks it if
                // anything fails, so the next call retries.
                return GuncelleVeDegistir(yol, out kenaraAlinan);
            }
            // Surum returns 0 for unreadable or foreign files, so those are treated as old and
            // moved aside too before the rewrite below.
            kenaraAlinan = KenaraAl(yol, aqa.ath.iB());
        }
        // Also reached when no file existed yet.
        SablonKurucu.Yaz(yol, SablonKurucu.VarsayilanSecim());
        // Marks the freshly written file as checked so later calls in the session skip the
        // comparison; the returned flag is not needed.
        OturumdaIlkMi(yol);
        return yol;
    }

    /// <summary>
    /// After this, the next VarsayilaniTohumla for each folder regenerates and compares the default
    /// template again.
    /// </summary>
    public static void OturumuSifirla()
    {
        lock (DenetimKilidi)
        {
            DenetlenenYollar.Clear();
        }
    }

    /// <summary>
    /// Returns true only for the first call with a given path. The path is normalised to its full
    /// form so relative and absolute spellings share one entry.
    /// </summary>
    static bool OturumdaIlkMi(string yol)
    {
        string tamYol;
        try
        {
            tamYol = Path.GetFullPath(yol);
        }
        catch
        {
            // If GetFullPath throws, the raw string is used as the key instead.
            tamYol = yol;
        }
        lock (DenetimKilidi)
        {
            return DenetlenenYollar.Add(tamYol);
        }
    }

    static string GuncelleVeDegistir(string yol, out string? kenaraAlinan)
    {
        kenaraAlinan = null;
        // The temporary file sits beside the target: its name is the target path plus a suffix and
        // the first 8 characters of a new GUID, so parallel calls do not collide.
        var gecici = yol + aqa.ath.aU() + Guid.NewGuid().ToString(aqa.ath.ib()).Substring(0, 8) + aqa.ath.iC();
        try
        {
            Yaz(gecici, VarsayilanSecim());
            // Identical content leaves the existing file untouched; kenaraAlinan stays null and
            // the finally block deletes the temporary copy.
            if (IcerikAyni(yol, gecici))
                return yol;
            // The old file is moved aside first so the following move does not find an existing
            // target.
            var eski = KenaraAl(yol, aqa.ath.iB());
            try
            {
                File.Move(gecici, yol);
            }
            catch
            {
                // If the move fails, the moved-aside file is renamed back so the folder is not
                // left without a default template; errors in that recovery are swallowed and the
                // original exception is rethrown.
                try
                {
                    if (!File.Exists(yol))
                        File.Move(Path.Combine(Path.GetDirectoryName(yol), eski), yol);
                }
                catch
                {
                }
                throw;
            }
            kenaraAlinan = eski;
        }
        catch
        {
            // Any failure ends here, including the rethrow above. The exception is swallowed and
            // the path is removed from the checked set so a later call tries again; the method
            // still returns the path.
            string tamYol;
            try
            {
                tamYol = Path.GetFullPath(yol);
            }
            catch
            {
                tamYol = yol;
            }
            lock (DenetimKilidi)
            {
                DenetlenenYollar.Remove(tamYol);
            }
        }
        finally
        {
            try
            {
                // Runs on every path; after a successful move the temporary file no longer exists,
                // so nothing is deleted.
                if (File.Exists(gecici))
                    File.Delete(gecici);
            }
            catch
            {
            }
        }
        // The same path is returned whether the file was kept, replaced or left as it was after a
        // failure.
        return yol;
    }

    /// <summary>
    /// Two archives match when they have the same entry count and every entry of the first is found
    /// by full name in the second with equal uncompressed length and equal bytes. Entry timestamps
    /// are ignored, so two freshly generated packages with the same XML compare equal. Any
    /// exception, such as a missing file or a non-zip file, gives false, which makes
    /// GuncelleVeDegistir replace the file.
    /// </summary>
    public static bool IcerikAyni(string a, string b)
    {
        try
        {
            using var birinci = ZipFile.OpenRead(a);
            using var ikinci = ZipFile.OpenRead(b);
            if (birinci.Entries.Count != ikinci.Entries.Count)
                return false;
            foreach (var giris in birinci.Entries)
            {
                var karsi = ikinci.GetEntry(giris.FullName);
                // Length is checked before reading: an entry of 2048 bytes against one of 2050
                // fails without decompressing either.
                if (karsi == null || karsi.Length != giris.Length)
                    return false;
                using var akis1 = giris.Open();
                using var akis2 = karsi.Open();
                using var bellek1 = new MemoryStream();
                using var bellek2 = new MemoryStream();
                akis1.CopyTo(bellek1);
                akis2.CopyTo(bellek2);
                // GetBuffer can be longer than the data written, so both spans are cut to Length
                // before comparing.
                if (!bellek1.GetBuffer().AsSpan(0, (int)bellek1.Length).SequenceEqual(bellek2.GetBuffer().AsSpan(0, (int)bellek2.Length)))
                    return false;
            }
            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Unlike VarsayilaniTohumla, this replaces the default template whatever its version, uses a
    /// different tag when moving the old file aside, and leaves the session set untouched.
    /// </summary>
    public static string VarsayilaniGeriYukle(string klasor, out string? kenaraAlinan)
    {
        Directory.CreateDirectory(klasor);
        var yol = Path.Combine(klasor, aqa.ath.ia());
        kenaraAlinan = File.Exists(yol) ? KenaraAl(yol, aqa.ath.ic()) : null;
        Yaz(yol, VarsayilanSecim());
        return yol;
    }

    /// <summary>
    /// Builds a new name from the base name, the tag and the current local time, with a fixed
    /// extension. If that name exists, a counter starting at 2 is appended and raised until free: a
    /// taken name gives the counter 2, and if that is also taken, 3.
    /// </summary>
    static string KenaraAl(string yol, string ek)
    {
        var klasor = Path.GetDirectoryName(yol);
        var ad = Path.GetFileNameWithoutExtension(yol) + aqa.ath.iD() + ek + aqa.ath.iD() + DateTime.Now.ToString(aqa.ath.id());
        var hedef = Path.Combine(klasor, ad + aqa.ath.II());
        var sira = 2;
        while (File.Exists(hedef))
        {
            hedef = Path.Combine(klasor, ad + aqa.ath.iD() + sira + aqa.ath.II());
            sira++;
        }
        File.Move(yol, hedef);
        // Only the file name is returned, not the full path; GuncelleVeDegistir combines it with
        // the folder when restoring.
        return Path.GetFileName(hedef);
    }

    /// <summary>
    /// Opens the package, loads the same settings part that DocxYaz writes, finds the first element
    /// of a fixed name whose name attribute equals a fixed key, and parses its value attribute as
    /// an integer. A missing part, a missing element, a non-integer value or any exception gives 0,
    /// which is always lower than SablonSurumu.
    /// </summary>
    public static int Surum(string docx)
    {
        try
        {
            using var zip = ZipFile.OpenRead(docx);
            var giris = zip.GetEntry(aqa.ath.iE());
            if (giris == null)
                return 0;
            using var akis = giris.Open();
            var oge = XDocument.Load(akis).Descendants(RX.W + aqa.ath.ie())
                .FirstOrDefault(e => (string?)e.Attribute(RX.W + aqa.ath.S()) == aqa.ath.jP());
            return oge != null && int.TryParse((string?)oge.Attribute(RX.W + aqa.ath.C()), out var surum) ? surum : 0;
        }
        catch
        {
            return 0;
        }
    }

    /// <summary>
    /// Builds the whole template body and hands it to DocxYaz. The cover section comes first, then
    /// the front pages, then each other section with its heading, rows, value tables, placeholder
    /// tables, landscape breaks, visual tokens and native-table tokens.
    /// </summary>
    public static void Yaz(string yol, SablonSecimi secim)
    {
        var govde = new List<XElement>();
        // With no codes, all sections are used in their stored order; otherwise the order of the
        // given codes is kept and unknown codes are dropped, so codes X and an unknown Y yield
        // only X.
        var bolumler = secim.BolumKodlari.Count == 0
            ? VeriRaporuSablon.Bolumler.ToList()
            : secim.BolumKodlari
                .Select(kod => VeriRaporuSablon.Bolumler.FirstOrDefault(b => b.Kod == kod))
                .Where(b => b != null)
                .Cast<SablonBolum>()
                .ToList();
        // The cover section is recognised by a fixed code and is emitted apart from the loop
        // below.
        var kapakVar = bolumler.Any(b => b.Kod == aqa.ath.pE());
        if (kapakVar)
        {
            govde.AddRange(KapakOgeleri(secim, bolumler.First(b => b.Kod == aqa.ath.pE())));
            // A portrait section break that also carries the first-page header and footer
            // references, ending the cover section.
            govde.Add(BolumSonu(false, true));
        }
        // Front pages are written for the full template or whenever the cover is included: three
        // styled headings, each with its field paragraphs, separated by page breaks.
        if (secim.BolumKodlari.Count == 0 || kapakVar)
        {
            govde.Add(StilliParagraf(aqa.ath.iF(), aqa.ath.@if()));
            govde.AddRange(AlanParagrafi(aqa.ath.iG()));
            govde.Add(RX.SayfaSonu());
            govde.Add(StilliParagraf(aqa.ath.ig(), aqa.ath.@if()));
            govde.AddRange(AlanParagrafi(aqa.ath.iH()));
            govde.Add(StilliParagraf(aqa.ath.ih(), aqa.ath.@if()));
            govde.AddRange(AlanParagrafi(aqa.ath.iI()));
            govde.Add(RX.SayfaSonu());
            govde.AddRange(OnSayfalarSonu());
        }
        // eklerBasladi makes the appendix list appear once, just before the first appendix
        // section; ilkBolum limits the forced new page to the first regular heading.
        var eklerBasladi = false;
        var ilkBolum = true;
        foreach (var bolum in bolumler.Where(b => b.Kod != aqa.ath.pE()))
        {
            if (bolum.Ek && !eklerBasladi)
            {
                eklerBasladi = true;
                if (secim.EklerAyriSayfa)
                    govde.Add(RX.SayfaSonu());
                govde.AddRange(EkListesi(bolumler.Where(b => b.Ek)));
            }
            var baslik = StilliParagraf(bolum.Baslik, aqa.ath.Hc(),
                bolum.Ek || ilkBolum && (secim.BolumKodlari.Count == 0 || kapakVar));
            ilkBolum = false;
            govde.Add(baslik);
            // The description note appears only when notes are requested and the description is
            // not empty.
            if (secim.TebligNotlariYaz && bolum.Aciklama.Length > 0)
                govde.Add(NotParagrafi(bolum.Aciklama));
            // Index where this section's content starts; the landscape scans below search only
            // from here.
            var baslangic = govde.Count;
            // Tables queued by template lines, groups already written, and value rows waiting to
            // be gathered into one two-column table.
            var bekleyenTablolar = new List<SablonTablo>();
            var yazilanGruplar = new HashSet<string>(StringComparer.Ordinal);
            var bekleyenDegerler = new List<SablonSatir>();

            // Writes each table as a heading, a note holding the group marker and the empty-table
            // message, and the header-plus-token skeleton. One group is skipped when the section
            // also has a certain native table, and one group gets an extra note after it.
            void TablolariYaz(IEnumerable<SablonTablo> tablolar)
            {
                foreach (var tablo in tablolar)
                {
                    if (tablo.Grup == aqa.ath.SN() && bolum.DogalTablolar.Contains(aqa.ath.SR()))
                        continue;
                    govde.Add(TabloBasligi(tablo.Baslik));
                    govde.Add(NotParagrafi(aqa.ath.Iz() + tablo.Grup + aqa.ath.ii() + tablo.BosMesaj));
                    govde.AddRange(TabloIskeleti(tablo));
                    if (tablo.Grup == aqa.ath.kH())
                        govde.Add(NotParagrafi(aqa.ath.aoK()));
                    // Recorded so the end-of-section pass does not write the same group again.
                    yazilanGruplar.Add(tablo.Grup);
                }
            }

            // Pending values are written before pending tables, so tables queued by a template
            // line come after any value rows that followed that line.
            void Bosalt()
            {
                if (bekleyenDegerler.Count > 0)
                {
                    govde.AddRange(DegerTablosu(bekleyenDegerler));
                    bekleyenDegerler.Clear();
                }
                if (bekleyenTablolar.Count > 0)
                {
                    TablolariYaz(bekleyenTablolar);
                    bekleyenTablolar.Clear();
                }
            }

            foreach (var satir in bolum.Satirlar)
            {
                // Value rows are only collected here, so a run of consecutive values becomes a
                // single table.
                if (satir.Cins == SatirCinsi.Deger)
                {
                    bekleyenDegerler.Add(satir);
                    continue;
                }
                // Every other row first flushes what is pending so earlier values and tables stay
                // ahead of it.
                Bosalt();
                switch (satir.Cins)
                {
                    case SatirCinsi.Metin:
                        // Numbered headings: the label starts with a digit and not with the
                        // placeholder marker. Dots in the leading run of digits and dots pick the
                        // level: "2.1.3 Scope" has 2 dots and gets the deeper style, "2.1 Scope"
                        // or "1. Scope" has one and gets the section subheading style.
                        if (!satir.Etiket.StartsWith(aqa.ath.ii()) && char.IsDigit(satir.Etiket[0]))
                        {
                            var noktaSayisi = satir.Etiket.TrimStart()
                                .TakeWhile(ch => char.IsDigit(ch) || ch == '.')
                                .Count(ch => ch == '.');
                            govde.Add(StilliParagraf(satir.Etiket, noktaSayisi >= 2 ? aqa.ath.iJ() : aqa.ath.Hd()));
                        }
                        else if (satir.Etiket.StartsWith(aqa.ath.ij(), StringComparison.Ordinal))
                        {
                            // The name used for lookup has its '|' delimiters stripped, while
                            // KalipTablolari below is looked up with the full label.
                            var kalipAdi = satir.Etiket.Trim('|');
                            // When embedding, each line of the resolved template becomes a body
                            // paragraph; otherwise the label itself stays in the body as one
                            // paragraph.
                            if (secim.MetinKaliplariniGom)
                            {
                                foreach (var kalipSatiri in KalipSatirlari(kalipAdi, secim.FirmaKaliplari))
                                    govde.Add(GovdeParagrafi(kalipSatiri));
                            }
                            else
                            {
                                govde.Add(GovdeParagrafi(satir.Etiket));
                            }
                            // For each group mapped to this label, the first non-old table of that
                            // group in the section is queued; missing groups are skipped. The
                            // queue is written on the next flush.
                            if (KalipTablolari.TryGetValue(satir.Etiket, out var gruplar))
                                bekleyenTablolar.AddRange(gruplar
                                    .Select(g => bolum.Tablolar.FirstOrDefault(t => t.Grup == g && !t.Eski))
                                    .Where(t => t != null)
                                    .Cast<SablonTablo>());
                        }
                        else if (satir.Etiket.StartsWith(aqa.ath.Iz(), StringComparison.Ordinal))
                        {
                            // Labels with this prefix are written as notes; TablolariYaz uses the
                            // same prefix for its group-marker notes.
                            govde.Add(NotParagrafi(satir.Etiket));
                        }
                        else
                        {
                            // Lines with a token prefix get the token paragraph with 9-point text;
                            // anything else is plain body text.
                            govde.Add(satir.Etiket.StartsWith(aqa.ath.iK(), StringComparison.Ordinal)
                                ? TokenParagrafi(satir.Etiket)
                                : GovdeParagrafi(satir.Etiket));
                        }
                        break;
                    case SatirCinsi.Not:
                        // Note rows are written only when notes are requested.
                        if (secim.TebligNotlariYaz)
                            govde.Add(NotParagrafi(satir.Etiket));
                        break;
                }
            }
            // Flushes values and tables left pending after the last row.
            Bosalt();

            // Paragraphs whose trimmed text equals either of two fixed markers bound a landscape
            // span. A portrait break placed before the first marker closes the preceding content,
            // and a landscape break after the last marker makes everything between them landscape,
            // since section properties in a paragraph apply to the section ending there.
            var yatayParagraflar = govde.Skip(baslangic)
                .Where(p => p.Name == RX.W + aqa.ath.K() && (ParagrafMetni(p) is var metin && (metin == aqa.ath.rJ() || metin == aqa.ath.rj())))
                .ToList();
            if (yatayParagraflar.Count > 0)
            {
                // The first insert shifts the list, so the position of the last marker is looked
                // up again rather than reused.
                govde.Insert(govde.IndexOf(yatayParagraflar[0]), BolumSonu(false, false));
                govde.Insert(govde.IndexOf(yatayParagraflar[yatayParagraflar.Count - 1]) + 1, BolumSonu(true, false));
            }

            // Two further marker texts are handled one at a time, each getting its own landscape
            // span, using positions recomputed after the inserts above.
            foreach (var metinler in new[] { new[] { aqa.ath.ik() }, new[] { aqa.ath.iL() } })
            {
                var yataylar = govde.Skip(baslangic)
                    .Where(p => p.Name == RX.W + aqa.ath.K() && metinler.Contains(ParagrafMetni(p)))
                    .ToList();
                if (yataylar.Count != 0)
                {
                    govde.Insert(govde.IndexOf(yataylar[0]), BolumSonu(false, false));
                    govde.Insert(govde.IndexOf(yataylar[yataylar.Count - 1]) + 1, BolumSonu(true, false));
                }
            }

            // Tables not placed by a template line follow the body; old tables and groups already
            // written are skipped.
            TablolariYaz(bolum.Tablolar.Where(t => !t.Eski && !yazilanGruplar.Contains(t.Grup)));

            // One token paragraph per visual area; one specific area is left out when the log
            // presentation is table-only.
            foreach (var alan in bolum.GorselAlanlari)
            {
                if (alan != aqa.ath.il() || secim.LogSunumu != LogSunumu.YalnizTablo)
                    govde.Add(TokenParagrafi(aqa.ath.iM() + alan + aqa.ath.ii()));
            }
            // Two specific native tables are left out only in image-only mode, since (a && b) || c
            // is true for every other table and for every mode but image-only.
            foreach (var dogalTablo in bolum.DogalTablolar)
            {
                if (dogalTablo != aqa.ath.im() && dogalTablo != aqa.ath.iN() || secim.LogSunumu != LogSunumu.YalnizResim)
                {
                    // With the default (zero) presentation and the matching visual area also
                    // present, a page break separates that area from this table.
                    if (dogalTablo == aqa.ath.iN() && secim.LogSunumu == default(LogSunumu) && bolum.GorselAlanlari.Contains(aqa.ath.il()))
                        govde.Add(RX.SayfaSonu());
                    govde.Add(TokenParagrafi(aqa.ath.@in() + dogalTablo + aqa.ath.ii()));
                }
            }
            // One specific section code gets the extra closing elements appended.
            if (bolum.Kod == aqa.ath.iO())
                govde.AddRange(BolumSonuEki());
        }
        DocxYaz(yol, govde, secim, kapakVar, false);
    }

    /// <summary>
    /// Splits every run whose text contains '_' into several runs at each regex match. Matched
    /// pieces keep only capture group 1 and are marked through KalipRunu; text before, between and
    /// after keeps a copy of the original run properties. For text "a X b" with one match at index
    /// 2 of length 3, the run becomes "a ", the group text and " b".
    /// </summary>
    static void AltCizgileriAyir(XElement kok)
    {
        var desen = new Regex(aqa.ath.io());
        // The runs are copied into a list first because ReplaceWith changes the tree while
        // looping.
        foreach (var run in kok.Descendants(RX.W + aqa.ath.d()).ToList())
        {
            var metinOgesi = run.Element(RX.W + aqa.ath.f());
            if (metinOgesi == null || !metinOgesi.Value.Contains('_'))
                continue;
            XElement? ozellik = run.Element(RX.W + aqa.ath.A());
            var parcalar = new List<XElement>();
            var konum = 0;
            foreach (Match eslesme in desen.Matches(metinOgesi.Value))
            {
                if (eslesme.Index > konum)
                    parcalar.Add(KalipRunu(ozellik, metinOgesi.Value.Substring(konum, eslesme.Index - konum), false));
                parcalar.Add(KalipRunu(ozellik, eslesme.Groups[1].Value, true));
                konum = eslesme.Index + eslesme.Length;
            }
            if (konum < metinOgesi.Value.Length)
                parcalar.Add(KalipRunu(ozellik, metinOgesi.Value.Substring(konum), false));
            run.ReplaceWith(parcalar);
        }
    }

    /// <summary>
    /// One row per value row: a label cell and a token cell, weighted 38 to 62, at 10 or 9 point
    /// depending on buyuk.
    /// </summary>
    static IEnumerable<XElement> DegerTablosu(IReadOnlyList<SablonSatir> satirlar, double genislikYuzde = 100, bool buyuk = false)
    {
        var hucreler = satirlar
            .Select(s => (IReadOnlyList<DogalHucre>)new List<DogalHucre>
            {
                new(s.Etiket, aqa.ath.aoj(), true, null, 1, false),
                new(s.Token, null, false, null, 1, false),
            })
            .ToList();
        var ogeler = RX.Tablo(new DogalTablo(aqa.ath.E(), new double[] { 38, 62 }, hucreler, false, buyuk ? 10 : 9), false).ToList();
        foreach (var tablo in ogeler.Where(e => e.Name == RX.W + aqa.ath.jy()))
        {
            var tabloOzellik = tablo.Element(RX.W + aqa.ath.iP());
            // The percentage is multiplied by 50, so the default 100 gives 5000, the same
            // full-width figure IkiSutunTablo uses.
            tabloOzellik.Element(RX.W + aqa.ath.ip())?.SetAttributeValue(RX.W + aqa.ath.iQ(), (int)(genislikYuzde * 50));
            if (buyuk)
                tabloOzellik.Element(RX.W + aqa.ath.ip()).AddAfterSelf(
                    new XElement(RX.W + aqa.ath.J(), new XAttribute(RX.W + aqa.ath.C(), aqa.ath.j())));
        }
        return ogeler;
    }

    /// <summary>
    /// Two rows: column titles and the tokens under them. Long-text tokens get the last cell flag
    /// cleared, and each column's share comes from KolonAgirligi.
    /// </summary>
    static IEnumerable<XElement> TabloIskeleti(SablonTablo tablo)
    {
        var basliklar = tablo.Kolonlar.Select(k => new DogalHucre(k.Baslik, aqa.ath.iW(), true, null, 1, true)).ToList();
        var tokenlar = tablo.Kolonlar.Select(k => new DogalHucre(k.Token, null, false, null, 1, !UzunMetinTokeniMi(k.Token))).ToList();
        var agirliklar = tablo.Kolonlar.Select(k => KolonAgirligi(k.Token)).ToList();
        return RX.Tablo(new DogalTablo(aqa.ath.E(), agirliklar,
            new List<IReadOnlyList<DogalHucre>> { basliklar, tokenlar }, false, 8.5), true);
    }

    /// <summary>
    /// True when the token ends with any of six suffixes; KolonAgirligi widens five of these, and
    /// the sixth keeps the standard weight of 1.
    /// </summary>
    static bool UzunMetinTokeniMi(string token) =>
        token.EndsWith(aqa.ath.iq(), StringComparison.Ordinal)
        || token.EndsWith(aqa.ath.iR(), StringComparison.Ordinal)
        || token.EndsWith(aqa.ath.ir(), StringComparison.Ordinal)
        || token.EndsWith(aqa.ath.iS(), StringComparison.Ordinal)
        || token.EndsWith(aqa.ath.@is(), StringComparison.Ordinal)
        || token.EndsWith(aqa.ath.iT(), StringComparison.Ordinal);

    /// <summary>
    /// Relative column weights: 4, 2.2 or 1.8 for certain suffixes, 1 otherwise. Columns weighted
    /// 4, 1 and 1 give the first two thirds of the total.
    /// </summary>
    static double KolonAgirligi(string token)
    {
        if (token.EndsWith(aqa.ath.iq(), StringComparison.Ordinal))
            return 4;
        if (token.EndsWith(aqa.ath.iR(), StringComparison.Ordinal)
            || token.EndsWith(aqa.ath.ir(), StringComparison.Ordinal)
            || token.EndsWith(aqa.ath.iS(), StringComparison.Ordinal))
            return 2.2;
        if (token.EndsWith(aqa.ath.@is(), StringComparison.Ordinal))
            return 1.8;
        return 1;
    }

    /// <summary>
    /// All text in the paragraph is joined and trimmed, so a marker split across runs or padded
    /// with spaces still matches.
    /// </summary>
    static string ParagrafMetni(XElement paragraf) =>
        string.Concat(paragraf.Descendants(RX.W + aqa.ath.f()).Select(t => t.Value)).Trim();

    /// <summary>
    /// Paragraph with the given style id; yeniSayfa adds one more property element, which Yaz
    /// requests for appendix headings and the first regular heading.
    /// </summary>
    static XElement StilliParagraf(string metin, string stil, bool yeniSayfa = false)
    {
        var ozellik = new XElement(RX.W + aqa.ath.H(),
            new XElement(RX.W + aqa.ath.h(), new XAttribute(RX.W + aqa.ath.C(), stil)));
        if (yeniSayfa)
            ozellik.Add(new XElement(RX.W + aqa.ath.it()));
        return new XElement(RX.W + aqa.ath.K(), ozellik, RX.Run(metin, false, null, null, false));
    }

    /// <summary>
    /// TabloBasligi, GovdeParagrafi and NotParagrafi differ only in the style id they apply.
    /// </summary>
    static XElement TabloBasligi(string metin) =>
        new(RX.W + aqa.ath.K(),
            new XElement(RX.W + aqa.ath.H(), new XElement(RX.W + aqa.ath.h(), new XAttribute(RX.W + aqa.ath.C(), aqa.ath.iU()))),
            RX.Run(metin, false, null, null, false));

    static XElement GovdeParagrafi(string metin) =>
        new(RX.W + aqa.ath.K(),
            new XElement(RX.W + aqa.ath.H(), new XElement(RX.W + aqa.ath.h(), new XAttribute(RX.W + aqa.ath.C(), aqa.ath.gY()))),
            RX.Run(metin, false, null, null, false));

    static XElement NotParagrafi(string metin) =>
        new(RX.W + aqa.ath.K(),
            new XElement(RX.W + aqa.ath.H(), new XElement(RX.W + aqa.ath.h(), new XAttribute(RX.W + aqa.ath.C(), aqa.ath.hP()))),
            RX.Run(metin, false, null, null, false));

    /// <summary>
    /// Uses a direct paragraph property instead of a style, with 9-point text.
    /// </summary>
    static XElement TokenParagrafi(string metin) =>
        new(RX.W + aqa.ath.K(),
            new XElement(RX.W + aqa.ath.H(), new XElement(RX.W + aqa.ath.J(), new XAttribute(RX.W + aqa.ath.C(), aqa.ath.j()))),
            RX.Run(metin, false, 9, null, false));

    /// <summary>
    /// Spacing before is 0 and spacing after is sonraBosluk times 20, so 6 gives 120.
    /// </summary>
    static XElement BicimliParagraf(string metin, double boyut, bool kalin, string? renk, int sonraBosluk, bool italik = false) =>
        new(RX.W + aqa.ath.K(),
            new XElement(RX.W + aqa.ath.H(),
                new XElement(RX.W + aqa.ath.I(), new XAttribute(RX.W + aqa.ath.iu(), 0), new XAttribute(RX.W + aqa.ath.i(), sonraBosluk * 20)),
                new XElement(RX.W + aqa.ath.J(), new XAttribute(RX.W + aqa.ath.C(), aqa.ath.j()))),
            RX.Run(metin, kalin, boyut, renk, italik));

    /// <summary>
    /// Empty paragraph used as a vertical gap: before is once times 20, after is 0.
    /// </summary>
    static XElement Bosluk(int once) =>
        new(RX.W + aqa.ath.K(),
            new XElement(RX.W + aqa.ath.H(),
                new XElement(RX.W + aqa.ath.I(), new XAttribute(RX.W + aqa.ath.iu(), once * 20), new XAttribute(RX.W + aqa.ath.i(), 0))));

    /// <summary>
    /// Empty paragraph carrying a border of the same shape AltKenarlik builds, with thickness 12
    /// and space 1, zero spacing after, and 1700 on two sides.
    /// </summary>
    static XElement BaslikCizgisi() =>
        new(RX.W + aqa.ath.K(),
            new XElement(RX.W + aqa.ath.H(),
                new XElement(RX.W + aqa.ath.iV(),
                    new XElement(RX.W + aqa.ath.iv(),
                        new XAttribute(RX.W + aqa.ath.C(), aqa.ath.l()),
                        new XAttribute(RX.W + aqa.ath.c(), 12),
                        new XAttribute(RX.W + aqa.ath.G(), 1),
                        new XAttribute(RX.W + aqa.ath.b(), aqa.ath.iW()))),
                new XElement(RX.W + aqa.ath.I(), new XAttribute(RX.W + aqa.ath.i(), 0)),
                new XElement(RX.W + aqa.ath.gy(), new XAttribute(RX.W + aqa.ath.gZ(), 1700), new XAttribute(RX.W + aqa.ath.iw(), 1700))));

    /// <summary>
    /// An empty paragraph whose properties hold section properties; the section they describe ends
    /// at this paragraph.
    /// </summary>
    static XElement BolumSonu(bool yatay, bool ilkSayfaFarkli) =>
        new(RX.W + aqa.ath.K(), new XElement(RX.W + aqa.ath.H(), BolumOzellikleri(yatay, ilkSayfaFarkli)));

    /// <summary>
    /// Default header and footer references use relationship ids that DocxYaz declares in the
    /// document relationships. ilkSayfaFarkli adds a second pair with two more declared ids and
    /// appends a marker element after the margins. Landscape swaps width and height and adds an
    /// orientation attribute; margins use SayfaKenari on four sides, 567 on two others and 0 on the
    /// last.
    /// </summary>
    static XElement BolumOzellikleri(bool yatay, bool ilkSayfaFarkli)
    {
        var ozellik = new XElement(RX.W + aqa.ath.iX(),
            new XElement(RX.W + aqa.ath.ix(),
                new XAttribute(RX.W + aqa.ath.k(), aqa.ath.iY()),
                new XAttribute(RX.R + aqa.ath.r(), aqa.ath.iy())),
            new XElement(RX.W + aqa.ath.iZ(),
                new XAttribute(RX.W + aqa.ath.k(), aqa.ath.iY()),
                new XAttribute(RX.R + aqa.ath.r(), aqa.ath.iz())));
        if (ilkSayfaFarkli)
        {
            ozellik.Add(new XElement(RX.W + aqa.ath.ix(),
                new XAttribute(RX.W + aqa.ath.k(), aqa.ath.JA()),
                new XAttribute(RX.R + aqa.ath.r(), aqa.ath.Ja())));
            ozellik.Add(new XElement(RX.W + aqa.ath.iZ(),
                new XAttribute(RX.W + aqa.ath.k(), aqa.ath.JA()),
                new XAttribute(RX.R + aqa.ath.r(), aqa.ath.JB())));
        }
        ozellik.Add(new XElement(RX.W + aqa.ath.k(), new XAttribute(RX.W + aqa.ath.C(), aqa.ath.Jb())));
        ozellik.Add(yatay
            ? new XElement(RX.W + aqa.ath.JC(), new XAttribute(RX.W + aqa.ath.iQ(), SayfaYuksekligi),
                new XAttribute(RX.W + aqa.ath.fa(), SayfaGenisligi), new XAttribute(RX.W + aqa.ath.Jc(), aqa.ath.JD()))
            : new XElement(RX.W + aqa.ath.JC(), new XAttribute(RX.W + aqa.ath.iQ(), SayfaGenisligi), new XAttribute(RX.W + aqa.ath.fa(), SayfaYuksekligi)));
        ozellik.Add(new XElement(RX.W + aqa.ath.Jd(),
            new XAttribute(RX.W + aqa.ath.JE(), SayfaKenari), new XAttribute(RX.W + aqa.ath.iw(), SayfaKenari),
            new XAttribute(RX.W + aqa.ath.iv(), SayfaKenari), new XAttribute(RX.W + aqa.ath.gZ(), SayfaKenari),
            new XAttribute(RX.W + aqa.ath.Je(), 567), new XAttribute(RX.W + aqa.ath.JF(), 567),
            new XAttribute(RX.W + aqa.ath.Jf(), 0)));
        if (ilkSayfaFarkli)
            ozellik.Add(new XElement(RX.W + aqa.ath.JG()));
        return ozellik;
    }

    /// <summary>
    /// A company template overrides the program one. A blank result yields the name wrapped in the
    /// placeholder markers. Otherwise one substring is replaced, a regex replacement is applied,
    /// and the text is split on '\n' with lines trimmed and empty ones dropped, so "A\n\n B " gives
    /// "A" and "B".
    /// </summary>
    internal static IReadOnlyList<string> KalipSatirlari(string ad, IReadOnlyDictionary<string, string>? firma)
    {
        string? kalip = null;
        if (firma != null && firma.TryGetValue(ad, out var firmaKalibi))
            kalip = firmaKalibi;
        if (kalip == null)
            kalip = MetinKaliplari.ProgramKalibi(ad);
        if (string.IsNullOrWhiteSpace(kalip))
            return new[] { aqa.ath.ii() + ad + aqa.ath.ii() };
        kalip = System.Text.RegularExpressions.Regex.Replace(kalip.Replace(aqa.ath.e(), aqa.ath.E()), aqa.ath.Jg(), aqa.ath.JH());
        return kalip.Split('\n').Select(s => s.Trim()).Where(s => s.Length > 0).ToList();
    }

    /// <summary>
    /// Writes any prepared body with the given footer text, with no cover and in template mode.
    /// </summary>
    public static void BelgeYaz(string yol, IReadOnlyList<XElement> govde, string altBilgi = "")
    {
        DocxYaz(yol, govde, new SablonSecimi { AltBilgi = altBilgi }, false, false);
    }

    /// <summary>
    /// Builds the token guide: headings and notes, a table for each token category, and one line
    /// per table of each section listing its title, group, column tokens and extra tokens, with old
    /// tables prefixed. The local TokenTablosu may be called before its declaration and appends to
    /// the same list.
    /// </summary>
    public static void TokenRehberiYaz(string yol)
    {
        var govde = new List<XElement> { RX.Paragraf(aqa.ath.Jh(), aqa.ath.Hc()), RX.Paragraf(aqa.ath.JI(), null, false, 9.5) };
        govde.Add(RX.Paragraf(aqa.ath.Ji(), aqa.ath.Hd()));
        govde.Add(RX.Paragraf(aqa.ath.JJ(), null, false, 9.5));
        TokenTablosu(aqa.ath.Jj(), VeriRaporuSablon.TekilTokenlar);
        TokenTablosu(aqa.ath.JK(), VeriRaporuSablon.MetinTokenlari);
        govde.Add(RX.Paragraf(aqa.ath.Jk(), aqa.ath.Hd()));
        govde.Add(RX.Paragraf(aqa.ath.JL(), null, false, 9.5));
        foreach (var bolum in VeriRaporuSablon.Bolumler)
            foreach (var tablo in bolum.Tablolar)
            {
                // A null extra-token list is treated as empty.
                var ekler = (tablo.EkTokenlar ?? System.Array.Empty<string>()).ToList();
                govde.Add(RX.Paragraf((tablo.Eski ? aqa.ath.Jl() : aqa.ath.E()) + tablo.Baslik + aqa.ath.JM() + tablo.Grup + aqa.ath.Br() + string.Join(aqa.ath.Jm(), tablo.Kolonlar.Select(k => k.Token)) + (ekler.Count > 0 ? aqa.ath.JN() + string.Join(aqa.ath.Jm(), ekler) : aqa.ath.E()), null, false, 9));
            }
        TokenTablosu(aqa.ath.Jn(), VeriRaporuSablon.SahipTokenlari);
        TokenTablosu(aqa.ath.JO(), VeriRaporuSablon.GorselTokenlari);
        TokenTablosu(aqa.ath.Jo(), VeriRaporuSablon.DogalTabloTokenlari);
        // Guide mode leaves out one settings element and changes the header texts.
        DocxYaz(yol, govde, new SablonSecimi { AltBilgi = aqa.ath.JP() }, false, true);

        // Adds a heading and a three-column table, a header row then one row per token, weighted
        // 30, 55 and 15.
        void TokenTablosu(string baslik, IEnumerable<TokenTanimi> tokenlar)
        {
            govde.Add(RX.Paragraf(baslik, aqa.ath.Hd()));
            var satirlar = new List<IReadOnlyList<DogalHucre>>
            {
                new List<DogalHucre>
                {
                    new(aqa.ath.km(), aqa.ath.iW(), true, null, 1, false),
                    new(aqa.ath.kN(), aqa.ath.iW(), true, null, 1, false),
                    new(aqa.ath.kn(), aqa.ath.iW(), true, null, 1, false),
                },
            };
            foreach (var token in tokenlar)
                satirlar.Add(new List<DogalHucre>
                {
                    new(token.Token, null, true, null, 1, false),
                    new(token.Aciklama, null, false, null, 1, false),
                    new(token.Cins, null, false, null, 1, false),
                });
            govde.AddRange(RX.Tablo(new DogalTablo(aqa.ath.E(), new double[] { 30, 55, 15 }, satirlar, false, 8.5), true));
        }
    }

    private static void DocxYaz(string yol, IReadOnlyList<XElement> govde, SablonSecimi secim, bool kapakVar, bool rehberMi = false)
    {
        var klasor = Path.GetDirectoryName(yol);
        if (!string.IsNullOrEmpty(klasor))
            Directory.CreateDirectory(klasor);
        // ZipArchiveMode.Create refuses an existing file, so any old file is deleted first.
        if (File.Exists(yol))
            File.Delete(yol);
        using var zip = ZipFile.Open(yol, ZipArchiveMode.Create);
        // Content types: four default extension entries and seven override entries, two of which
        // share one content type.
        ParcaYaz(zip, aqa.ath.Jp(), new XDocument(new XElement(RX.CT + aqa.ath.JQ(),
            new XElement(RX.CT + aqa.ath.Jq(), new XAttribute(aqa.ath.JR(), aqa.ath.Jr()), new XAttribute(aqa.ath.JS(), aqa.ath.Js())),
            new XElement(RX.CT + aqa.ath.Jq(), new XAttribute(aqa.ath.JR(), aqa.ath.JT()), new XAttribute(aqa.ath.JS(), aqa.ath.Jt())),
            new XElement(RX.CT + aqa.ath.Jq(), new XAttribute(aqa.ath.JR(), aqa.ath.CH()), new XAttribute(aqa.ath.JS(), aqa.ath.JU())),
            new XElement(RX.CT + aqa.ath.Jq(), new XAttribute(aqa.ath.JR(), aqa.ath.Cg()), new XAttribute(aqa.ath.JS(), aqa.ath.Ju())),
            new XElement(RX.CT + aqa.ath.JV(), new XAttribute(aqa.ath.Jv(), aqa.ath.JW()), new XAttribute(aqa.ath.JS(), aqa.ath.Jw())),
            new XElement(RX.CT + aqa.ath.JV(), new XAttribute(aqa.ath.Jv(), aqa.ath.JX()), new XAttribute(aqa.ath.JS(), aqa.ath.Jx())),
            new XElement(RX.CT + aqa.ath.JV(), new XAttribute(aqa.ath.Jv(), aqa.ath.JY()), new XAttribute(aqa.ath.JS(), aqa.ath.Jy())),
            new XElement(RX.CT + aqa.ath.JV(), new XAttribute(aqa.ath.Jv(), aqa.ath.JZ()), new XAttribute(aqa.ath.JS(), aqa.ath.Jz())),
            new XElement(RX.CT + aqa.ath.JV(), new XAttribute(aqa.ath.Jv(), aqa.ath.jA()), new XAttribute(aqa.ath.JS(), aqa.ath.Jz())),
            new XElement(RX.CT + aqa.ath.JV(), new XAttribute(aqa.ath.Jv(), aqa.ath.ja()), new XAttribute(aqa.ath.JS(), aqa.ath.jB())),
            new XElement(RX.CT + aqa.ath.JV(), new XAttribute(aqa.ath.Jv(), aqa.ath.jb()), new XAttribute(aqa.ath.JS(), aqa.ath.jB())))));
        // Package relationships point to the main document part, the same part name written last
        // below.
        ParcaYaz(zip, aqa.ath.jC(), new XDocument(new XElement(RX.PR + aqa.ath.jc(),
            new XElement(RX.PR + aqa.ath.jD(), new XAttribute(aqa.ath.jd(), aqa.ath.jE()), new XAttribute(aqa.ath.je(), aqa.ath.jF()), new XAttribute(aqa.ath.jf(), aqa.ath.Ix())))));
        // Document relationships: six entries, among them the four header and footer ids that
        // BolumOzellikleri references.
        ParcaYaz(zip, aqa.ath.jG(), new XDocument(new XElement(RX.PR + aqa.ath.jc(),
            new XElement(RX.PR + aqa.ath.jD(), new XAttribute(aqa.ath.jd(), aqa.ath.jE()), new XAttribute(aqa.ath.je(), aqa.ath.jg()), new XAttribute(aqa.ath.jf(), aqa.ath.jH())),
            new XElement(RX.PR + aqa.ath.jD(), new XAttribute(aqa.ath.jd(), aqa.ath.jh()), new XAttribute(aqa.ath.je(), aqa.ath.jI()), new XAttribute(aqa.ath.jf(), aqa.ath.ji())),
            new XElement(RX.PR + aqa.ath.jD(), new XAttribute(aqa.ath.jd(), aqa.ath.iy()), new XAttribute(aqa.ath.je(), aqa.ath.jJ()), new XAttribute(aqa.ath.jf(), aqa.ath.jj())),
            new XElement(RX.PR + aqa.ath.jD(), new XAttribute(aqa.ath.jd(), aqa.ath.Ja()), new XAttribute(aqa.ath.je(), aqa.ath.jJ()), new XAttribute(aqa.ath.jf(), aqa.ath.jK())),
            new XElement(RX.PR + aqa.ath.jD(), new XAttribute(aqa.ath.jd(), aqa.ath.iz()), new XAttribute(aqa.ath.je(), aqa.ath.jk()), new XAttribute(aqa.ath.jf(), aqa.ath.jL())),
            new XElement(RX.PR + aqa.ath.jD(), new XAttribute(aqa.ath.jd(), aqa.ath.JB()), new XAttribute(aqa.ath.je(), aqa.ath.jk()), new XAttribute(aqa.ath.jf(), aqa.ath.jl())))));
        ParcaYaz(zip, aqa.ath.jM(), Stiller());
        // Settings part; in guide mode one element is omitted. The last element stores
        // SablonSurumu under the key Surum looks for.
        ParcaYaz(zip, aqa.ath.iE(), new XDocument(new XElement(RX.W + aqa.ath.jm(),
            new XAttribute(XNamespace.Xmlns + aqa.ath.iQ(), RX.W.NamespaceName),
            new XElement(RX.W + aqa.ath.jN(), new XAttribute(RX.W + aqa.ath.C(), 708)),
            rehberMi ? null : new XElement(RX.W + aqa.ath.jn(), new XAttribute(RX.W + aqa.ath.C(), aqa.ath.jO())),
            new XElement(RX.W + aqa.ath.jo(), new XElement(RX.W + aqa.ath.ie(), new XAttribute(RX.W + aqa.ath.S(), aqa.ath.jP()), new XAttribute(RX.W + aqa.ath.C(), SablonSurumu.ToString())))))
            );
        // The guide uses its own header text on the left and nothing on the right.
        var ustSol = rehberMi ? aqa.ath.jQ() : aqa.ath.jp();
        var ustSag = rehberMi ? aqa.ath.E() : aqa.ath.jq();
        ParcaYaz(zip, aqa.ath.jR(), new XDocument(new XElement(RX.W + aqa.ath.jr(),
            new XAttribute(XNamespace.Xmlns + aqa.ath.iQ(), RX.W.NamespaceName),
            IkiSutunTablo(new[] { RX.Run(ustSol, false, 8, aqa.ath.jS(), false) }, new[] { RX.Run(ustSag, true, 8, aqa.ath.iW(), false) }, aqa.ath.iv()),
            new XElement(RX.W + aqa.ath.K(), new XElement(RX.W + aqa.ath.H(), new XElement(RX.W + aqa.ath.I(), new XAttribute(RX.W + aqa.ath.i(), 0)))))));
        ParcaYaz(zip, aqa.ath.js(), new XDocument(new XElement(RX.W + aqa.ath.jr(),
            new XAttribute(XNamespace.Xmlns + aqa.ath.iQ(), RX.W.NamespaceName), new XElement(RX.W + aqa.ath.K()))));
        // An empty AltBilgi, the default from BelgeYaz, falls back to a fixed footer text.
        var altSol = secim.AltBilgi.Length > 0 ? secim.AltBilgi : aqa.ath.jT();
        // The right footer cell is text, one field sequence, more text and a second field
        // sequence.
        var altSag = new List<XElement> { RX.Run(aqa.ath.jt(), false, 8, aqa.ath.jS(), false) };
        altSag.AddRange(UstAltAlanKosulari(aqa.ath.jU(), aqa.ath.ju()));
        altSag.Add(RX.Run(aqa.ath.CJ(), false, 8, aqa.ath.jS(), false));
        altSag.AddRange(UstAltAlanKosulari(aqa.ath.jV(), aqa.ath.ju()));
        ParcaYaz(zip, aqa.ath.jv(), new XDocument(new XElement(RX.W + aqa.ath.jW(),
            new XAttribute(XNamespace.Xmlns + aqa.ath.iQ(), RX.W.NamespaceName),
            IkiSutunTablo(new[] { RX.Run(altSol, false, 8, aqa.ath.jS(), false) }, altSag, aqa.ath.JE()),
            new XElement(RX.W + aqa.ath.K(), new XElement(RX.W + aqa.ath.H(), new XElement(RX.W + aqa.ath.I(), new XAttribute(RX.W + aqa.ath.i(), 0)))))));
        ParcaYaz(zip, aqa.ath.jw(), new XDocument(new XElement(RX.W + aqa.ath.jW(),
            new XAttribute(XNamespace.Xmlns + aqa.ath.iQ(), RX.W.NamespaceName), new XElement(RX.W + aqa.ath.K()))));
        // The body ends with portrait section properties that have no first-page pair, so content
        // after the last BolumSonu is laid out as portrait.
        var govdeOgesi = new XElement(RX.W + aqa.ath.jX(), govde, BolumOzellikleri(false, false));
        // The root declares prefixes for every namespace that body content may use.
        ParcaYaz(zip, aqa.ath.Ix(), new XDocument(new XElement(RX.W + aqa.ath.jx(),
            new XAttribute(XNamespace.Xmlns + aqa.ath.iQ(), RX.W.NamespaceName),
            new XAttribute(XNamespace.Xmlns + aqa.ath.d(), RX.R.NamespaceName),
            new XAttribute(XNamespace.Xmlns + aqa.ath.jY(), RX.WP.NamespaceName),
            new XAttribute(XNamespace.Xmlns + aqa.ath.eg(), RX.atj.NamespaceName),
            new XAttribute(XNamespace.Xmlns + aqa.ath.v(), RX.PIC.NamespaceName),
            govdeOgesi)));
    }

    /// <summary>
    /// Full-width single-row table split into two equal grid columns. Only the border side named by
    /// cizgiKenari is drawn: the header passes one side, the footer the other. The left cell and
    /// the right cell get opposite alignments.
    /// </summary>
    static XElement IkiSutunTablo(IEnumerable<XElement> sol, IEnumerable<XElement> sag, string cizgiKenari) =>
        new(RX.W + aqa.ath.jy(),
            new XElement(RX.W + aqa.ath.iP(),
                new XElement(RX.W + aqa.ath.ip(), new XAttribute(RX.W + aqa.ath.iQ(), 5000), new XAttribute(RX.W + aqa.ath.k(), aqa.ath.jZ())),
                new XElement(RX.W + aqa.ath.jz(),
                    Kenarlik(aqa.ath.JE(), cizgiKenari == aqa.ath.JE()),
                    Kenarlik(aqa.ath.gZ(), false),
                    Kenarlik(aqa.ath.iv(), cizgiKenari == aqa.ath.iv()),
                    Kenarlik(aqa.ath.iw(), false),
                    Kenarlik(aqa.ath.KA(), false),
                    Kenarlik(aqa.ath.Ka(), false)),
                new XElement(RX.W + aqa.ath.KB(), new XAttribute(RX.W + aqa.ath.k(), aqa.ath.Kb())),
                new XElement(RX.W + aqa.ath.KC(),
                    new XElement(RX.W + aqa.ath.gZ(), new XAttribute(RX.W + aqa.ath.iQ(), 0), new XAttribute(RX.W + aqa.ath.k(), aqa.ath.Kc())),
                    new XElement(RX.W + aqa.ath.iw(), new XAttribute(RX.W + aqa.ath.iQ(), 0), new XAttribute(RX.W + aqa.ath.k(), aqa.ath.Kc())))),
            new XElement(RX.W + aqa.ath.KD(),
                new XElement(RX.W + aqa.ath.Kd(), new XAttribute(RX.W + aqa.ath.iQ(), 4819)),
                new XElement(RX.W + aqa.ath.Kd(), new XAttribute(RX.W + aqa.ath.iQ(), 4819))),
            new XElement(RX.W + aqa.ath.Iy(), TabloHucresi(sol, aqa.ath.gZ()), TabloHucresi(sag, aqa.ath.iw())));

    /// <summary>
    /// Writes one package part as UTF-8 without a byte order mark, with an explicit declaration and
    /// no added whitespace. The writer is disposed before the entry stream, so its buffer is
    /// flushed into the entry before the entry closes.
    /// </summary>
    static void ParcaYaz(ZipArchive zip, string ad, XDocument belge)
    {
        using var akis = zip.CreateEntry(ad, CompressionLevel.Optimal).Open();
        using var yazici = new StreamWriter(akis, new UTF8Encoding(false));
        belge.Declaration = new XDeclaration(aqa.ath.KE(), aqa.ath.Ke(), aqa.ath.KF());
        belge.Save(yazici, SaveOptions.DisableFormatting);
    }

    static XDocument Stiller() =>
        new(new XElement(RX.W + aqa.ath.Kf(),
            new XAttribute(XNamespace.Xmlns + aqa.ath.iQ(), RX.W.NamespaceName),
            new XElement(RX.W + aqa.ath.KG(),
                new XElement(RX.W + aqa.ath.Kg(),
                    new XElement(RX.W + aqa.ath.A(),
                        new XElement(RX.W + aqa.ath.KH(),
                            new XAttribute(RX.W + aqa.ath.Kh(), aqa.ath.KI()),
                            new XAttribute(RX.W + aqa.ath.Ki(), aqa.ath.KI()),
                            new XAttribute(RX.W + aqa.ath.KJ(), aqa.ath.KI()),
                            new XAttribute(RX.W + aqa.ath.Kj(), aqa.ath.KI())),
                        new XElement(RX.W + aqa.ath.b(), new XAttribute(RX.W + aqa.ath.C(), aqa.ath.KK())),
                        new XElement(RX.W + aqa.ath.c(), new XAttribute(RX.W + aqa.ath.C(), 21)),
                        new XElement(RX.W + aqa.ath.D(), new XAttribute(RX.W + aqa.ath.C(), 21)),
                        new XElement(RX.W + aqa.ath.Kk(), new XAttribute(RX.W + aqa.ath.C(), aqa.ath.DC())))),
                new XElement(RX.W + aqa.ath.KL(),
                    new XElement(RX.W + aqa.ath.H(),
                        new XElement(RX.W + aqa.ath.I(),
                            new XAttribute(RX.W + aqa.ath.i(), 80),
                            new XAttribute(RX.W + aqa.ath.Kl(), 264),
                            new XAttribute(RX.W + aqa.ath.KM(), aqa.ath.Km()))))),
            new XElement(RX.W + aqa.ath.KN(),
                new XAttribute(RX.W + aqa.ath.k(), aqa.ath.Kn()),
                new XAttribute(RX.W + aqa.ath.iY(), aqa.ath.ju()),
                new XAttribute(RX.W + aqa.ath.KO(), aqa.ath.Ko()),
                new XElement(RX.W + aqa.ath.S(), new XAttribute(RX.W + aqa.ath.C(), aqa.ath.Ko())),
                new XElement(RX.W + aqa.ath.KP())),
            Stil(aqa.ath.Hc(), aqa.ath.Kp(),
                new XElement(RX.W + aqa.ath.H(), new XElement(RX.W + aqa.ath.KQ()), new XElement(RX.W + aqa.ath.Kq()), AltKenarlik(aqa.ath.iW(), 8), Aralik(18, 8)),
                RunOzellikleri(14, true, aqa.ath.iW(), false), 0, aqa.ath.Ko(), aqa.ath.gY()),
            Stil(aqa.ath.Hd(), aqa.ath.KR(),
                new XElement(RX.W + aqa.ath.H(), new XElement(RX.W + aqa.ath.KQ()), new XElement(RX.W + aqa.ath.Kq()), Aralik(12, 4)),
                RunOzellikleri(12, true, aqa.ath.iW(), false), 1, aqa.ath.Ko(), aqa.ath.gY()),
            Stil(aqa.ath.iJ(), aqa.ath.Kr(),
                new XElement(RX.W + aqa.ath.H(), new XElement(RX.W + aqa.ath.KQ()), new XElement(RX.W + aqa.ath.Kq()), Aralik(8, 3)),
                RunOzellikleri(11, true, aqa.ath.KS(), false), 2, aqa.ath.Ko(), aqa.ath.gY()),
            Stil(aqa.ath.@if(), aqa.ath.Ks(),
                new XElement(RX.W + aqa.ath.H(), new XElement(RX.W + aqa.ath.KQ()), AltKenarlik(aqa.ath.iW(), 8), Aralik(0, 10)),
                RunOzellikleri(14, true, aqa.ath.iW(), false), null, aqa.ath.Ko(), null),
            Stil(aqa.ath.gY(), aqa.ath.KT(),
                new XElement(RX.W + aqa.ath.H(), Aralik(0, 6), new XElement(RX.W + aqa.ath.J(), new XAttribute(RX.W + aqa.ath.C(), aqa.ath.Kt()))),
                RunOzellikleri(10.5, false, null, false), null, aqa.ath.Ko(), null),
            Stil(aqa.ath.hP(), aqa.ath.KU(),
                new XElement(RX.W + aqa.ath.H(), Aralik(0, 6)),
                RunOzellikleri(8.5, false, aqa.ath.jS(), true), null, aqa.ath.Ko(), null),
            Stil(aqa.ath.iU(), aqa.ath.iU(),
                new XElement(RX.W + aqa.ath.H(), new XElement(RX.W + aqa.ath.KQ()), new XElement(RX.W + aqa.ath.Kq()), Aralik(10, 4)),
                RunOzellikleri(9.5, true, aqa.ath.Ku(), false), null, aqa.ath.Ko(), null),
            Stil(aqa.ath.KV(), aqa.ath.KV(),
                new XElement(RX.W + aqa.ath.H(), Aralik(2, 10), new XElement(RX.W + aqa.ath.J(), new XAttribute(RX.W + aqa.ath.C(), aqa.ath.j()))),
                RunOzellikleri(9, false, aqa.ath.Kv(), true), null, aqa.ath.Ko(), null),
            Stil(aqa.ath.KW(), aqa.ath.Kw(),
                new XElement(RX.W + aqa.ath.H(), AltKenarlik(aqa.ath.M(), 4), Aralik(0, 0)),
                RunOzellikleri(8, false, aqa.ath.jS(), false), null, aqa.ath.Ko(), null),
            Stil(aqa.ath.KX(), aqa.ath.Kx(),
                new XElement(RX.W + aqa.ath.H(),
                    new XElement(RX.W + aqa.ath.iV(),
                        new XElement(RX.W + aqa.ath.JE(),
                            new XAttribute(RX.W + aqa.ath.C(), aqa.ath.l()),
                            new XAttribute(RX.W + aqa.ath.c(), 4),
                            new XAttribute(RX.W + aqa.ath.G(), 2),
                            new XAttribute(RX.W + aqa.ath.b(), aqa.ath.M()))),
                    Aralik(0, 0)),
                RunOzellikleri(8, false, aqa.ath.jS(), false), null, aqa.ath.Ko(), null),
            Stil(aqa.ath.KY(), aqa.ath.Ky(),
                new XElement(RX.W + aqa.ath.H(), SagSekme(), Aralik(4, 2)),
                RunOzellikleri(10.5, true, null, false), null, aqa.ath.Ko(), null),
            Stil(aqa.ath.KZ(), aqa.ath.Kz(),
                new XElement(RX.W + aqa.ath.H(), SagSekme(), Aralik(0, 1), new XElement(RX.W + aqa.ath.gy(), new XAttribute(RX.W + aqa.ath.gZ(), 280))),
                RunOzellikleri(10, false, null, false), null, aqa.ath.Ko(), null),
            Stil(aqa.ath.kA(), aqa.ath.ka(),
                new XElement(RX.W + aqa.ath.H(), SagSekme(), Aralik(0, 0), new XElement(RX.W + aqa.ath.gy(), new XAttribute(RX.W + aqa.ath.gZ(), 560))),
                RunOzellikleri(9.5, false, null, false), null, aqa.ath.Ko(), null),
            new XElement(RX.W + aqa.ath.KN(),
                new XAttribute(RX.W + aqa.ath.k(), aqa.ath.kB()),
                new XAttribute(RX.W + aqa.ath.KO(), aqa.ath.kb()),
                new XElement(RX.W + aqa.ath.S(), new XAttribute(RX.W + aqa.ath.C(), aqa.ath.kb())),
                new XElement(RX.W + aqa.ath.A(), new XElement(RX.W + aqa.ath.b(), new XAttribute(RX.W + aqa.ath.C(), aqa.ath.iW())))),
            new XElement(RX.W + aqa.ath.KN(),
                new XAttribute(RX.W + aqa.ath.k(), aqa.ath.kC()),
                new XAttribute(RX.W + aqa.ath.iY(), aqa.ath.ju()),
                new XAttribute(RX.W + aqa.ath.KO(), aqa.ath.kc()),
                new XElement(RX.W + aqa.ath.S(), new XAttribute(RX.W + aqa.ath.C(), aqa.ath.kD())),
                new XElement(RX.W + aqa.ath.iP(),
                    new XElement(RX.W + aqa.ath.kd(), new XAttribute(RX.W + aqa.ath.iQ(), 0), new XAttribute(RX.W + aqa.ath.k(), aqa.ath.Kc())),
                    new XElement(RX.W + aqa.ath.KC(),
                        new XElement(RX.W + aqa.ath.JE(), new XAttribute(RX.W + aqa.ath.iQ(), 0), new XAttribute(RX.W + aqa.ath.k(), aqa.ath.Kc())),
                        new XElement(RX.W + aqa.ath.gZ(), new XAttribute(RX.W + aqa.ath.iQ(), 108), new XAttribute(RX.W + aqa.ath.k(), aqa.ath.Kc())),
                        new XElement(RX.W + aqa.ath.iv(), new XAttribute(RX.W + aqa.ath.iQ(), 0), new XAttribute(RX.W + aqa.ath.k(), aqa.ath.Kc())),
                        new XElement(RX.W + aqa.ath.iw(), new XAttribute(RX.W + aqa.ath.iQ(), 108), new XAttribute(RX.W + aqa.ath.k(), aqa.ath.Kc())))))));

    /// <summary>
    /// new XElement(rPr) makes a deep copy, so each piece gets its own properties and the source
    /// run is left as it was. Marked pieces get one extra property, and the text element carries an
    /// attribute in the xml namespace.
    /// </summary>
    internal static XElement KalipRunu(XElement? rPr, string metin, bool isaretli)
    {
        var ozellik = rPr == null
            ? new XElement(RX.W + aqa.ath.A())
            : new XElement(rPr);
        if (isaretli)
            ozellik.Add(new XElement(RX.W + aqa.ath.kl(), new XAttribute(RX.W + aqa.ath.C(), aqa.ath.kM())));
        return new XElement(RX.W + aqa.ath.d(),
            ozellik,
            new XElement(RX.W + aqa.ath.f(), new XAttribute(XNamespace.Xml + aqa.ath.G(), aqa.ath.g()), metin));
    }

    /// <summary>
    /// Cell width 2500 uses the same width type as the 5000 table width in IkiSutunTablo, so each
    /// cell takes half. The single paragraph has zero spacing and the given alignment.
    /// </summary>
    internal static XElement TabloHucresi(IEnumerable<XElement> icerik, string hizalama) =>
        new(RX.W + aqa.ath.kO(),
            new XElement(RX.W + aqa.ath.ko(), new XElement(RX.W + aqa.ath.kP(), new XAttribute(RX.W + aqa.ath.iQ(), 2500), new XAttribute(RX.W + aqa.ath.k(), aqa.ath.jZ()))),
            new XElement(RX.W + aqa.ath.K(),
                new XElement(RX.W + aqa.ath.H(), new XElement(RX.W + aqa.ath.I(), new XAttribute(RX.W + aqa.ath.iu(), 0), new XAttribute(RX.W + aqa.ath.i(), 0)),
                    new XElement(RX.W + aqa.ath.J(), new XAttribute(RX.W + aqa.ath.C(), hizalama))),
                icerik));

    /// <summary>
    /// A visible side uses one line style and a hidden side another; size 4, space 0 and colour are
    /// the same either way.
    /// </summary>
    internal static XElement Kenarlik(string ad, bool gorunur) => new(RX.W + ad, new XAttribute(RX.W + aqa.ath.C(), gorunur ? aqa.ath.l() : aqa.ath.kp()), new XAttribute(RX.W + aqa.ath.c(), 4), new XAttribute(RX.W + aqa.ath.G(), 0), new XAttribute(RX.W + aqa.ath.b(), aqa.ath.M()));

    /// <summary>
    /// Small run properties: fixed colour and size 16, which is 8 point.
    /// </summary>
    internal static XElement KucukRunOzellikleri() => new(RX.W + aqa.ath.A(), new XElement(RX.W + aqa.ath.b(), new XAttribute(RX.W + aqa.ath.C(), aqa.ath.jS())), new XElement(RX.W + aqa.ath.c(), new XAttribute(RX.W + aqa.ath.C(), 16)), new XElement(RX.W + aqa.ath.D(), new XAttribute(RX.W + aqa.ath.C(), 16)));

    /// <summary>hp = 2 × pt.</summary>
    internal static XElement RunOzellikleri(double boyut, bool kalin = false, string? renk = null, bool italik = false) =>
        new XElement(RX.W + aqa.ath.A(),
            kalin ? new XElement(RX.W + aqa.ath.a()) : null,
            kalin ? new XElement(RX.W + aqa.ath.kQ()) : null,
            italik ? new XElement(RX.W + aqa.ath.B()) : null,
            italik ? new XElement(RX.W + aqa.ath.kq()) : null,
            renk == null ? null : new XElement(RX.W + aqa.ath.b(), new XAttribute(RX.W + aqa.ath.C(), renk)),
            new XElement(RX.W + aqa.ath.c(), new XAttribute(RX.W + aqa.ath.C(), (int)System.Math.Round(boyut * 2))),
            new XElement(RX.W + aqa.ath.D(), new XAttribute(RX.W + aqa.ath.C(), (int)System.Math.Round(boyut * 2))));

    /// <summary>
    /// When an outline level is given it is added to the passed paragraph properties, changing that
    /// element. The style element holds the type, id, name, base style, the optional next style, a
    /// flag element and both property sets.
    /// </summary>
    internal static XElement Stil(string kimlik, string ad, XElement paragrafOzellik, XElement runOzellik, int? anaHatDuzeyi = null, string temel = "Normal", string? sonraki = null)
    {
        if (anaHatDuzeyi != null)
            paragrafOzellik.Add(new XElement(RX.W + aqa.ath.kR(), new XAttribute(RX.W + aqa.ath.C(), anaHatDuzeyi.Value)));
        return new XElement(RX.W + aqa.ath.KN(),
            new XAttribute(RX.W + aqa.ath.k(), aqa.ath.Kn()),
            new XAttribute(RX.W + aqa.ath.KO(), kimlik),
            new XElement(RX.W + aqa.ath.S(), new XAttribute(RX.W + aqa.ath.C(), ad)),
            new XElement(RX.W + aqa.ath.kr(), new XAttribute(RX.W + aqa.ath.C(), temel)),
            sonraki == null ? null : new XElement(RX.W + aqa.ath.kS(), new XAttribute(RX.W + aqa.ath.C(), sonraki)),
            new XElement(RX.W + aqa.ath.KP()), paragrafOzellik, runOzellik);
    }

    /// <summary>
    /// Both inputs are multiplied by 20, so 12 and 4 become 240 and 80.
    /// </summary>
    internal static XElement Aralik(int once, int sonra) => new(RX.W + aqa.ath.I(), new XAttribute(RX.W + aqa.ath.iu(), once * 20), new XAttribute(RX.W + aqa.ath.i(), sonra * 20));

    /// <summary>
    /// One border element of the given colour and thickness with space 2; Stiller uses it under
    /// headings and BaslikCizgisi uses the same shape.
    /// </summary>
    internal static XElement AltKenarlik(string renk, int kalinlik) => new(RX.W + aqa.ath.iV(), new XElement(RX.W + aqa.ath.iv(), new XAttribute(RX.W + aqa.ath.C(), aqa.ath.l()), new XAttribute(RX.W + aqa.ath.c(), kalinlik), new XAttribute(RX.W + aqa.ath.G(), 2), new XAttribute(RX.W + aqa.ath.b(), renk)));

    /// <summary>
    /// A single tab stop at position 9628, used by the three list-like styles.
    /// </summary>
    internal static XElement SagSekme() => new(RX.W + aqa.ath.ks(), new XElement(RX.W + aqa.ath.kT(), new XAttribute(RX.W + aqa.ath.C(), aqa.ath.iw()), new XAttribute(RX.W + aqa.ath.kt(), aqa.ath.kU()), new XAttribute(RX.W + aqa.ath.ku(), 9628)));
}
