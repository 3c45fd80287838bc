/*
 * Runs the checks made before a report is produced and gathers what they find into one
 * RaporOnKontrol through its Hata and Uyari calls. Kontrol looks at each section's wall,
 * excavation and soil, at each section's analysis outcome, at the project name, at the corner
 * rule, and at dossier documents that point to section numbers absent from the project. If at
 * least one outcome succeeded with a result, Kontrol then builds a reduced report and hands it to
 * TahkikTaramasi. TahkikTaramasi can also be called on its own: it walks the report blocks in
 * order, remembering the latest headings, and turns marker hits into warnings.
 */
using QuadeLin.Cizim;
using Renvefen.Core.Integration;
using Iksa.Core.Domain;
using Iksa.Core.Services.Reporting;

namespace Iksa.Core.Services;

/// <summary>
/// Rapor üretiminden **önce** bakılan denetimler.
/// </summary>
public static class IksaRaporOnKontrol
{
    /// <summary>Tablo hücrelerinde aranan işaretler.</summary>
    private static readonly string[] TabloIsaretleri =
    [
        "verify.guard.1304",
        "verify.guard.1388",
        "verify.guard.1148",
    ];

    /// <summary>Tolerans notu sayılan uyarı kutusu başlıkları.</summary>
    private static readonly string[] ToleransBasliklari =
    [
        "standard", "standart", "services",
        "revision", "revizyon", "application", "başvuru", "license", "ruhsat",
        "deviation", "sapma", "success", "basari", "tolerance",
    ];

    public static RaporOnKontrol Kontrol(
        ProjectModel p,
        IReadOnlyList<SectionAnalysisOutcome> sonuclar,
        Func<ShoringSection, ShoringStabilityResult?>? stabilite = null,
        Func<ShoringSection, IksaNewmarkSonucu?>? newmark = null,
        bool tahkikTaramasi = true)
    {
        // Every finding below is appended to this one object, and the method returns it even when
        // the later report scan fails.
        var k = new RaporOnKontrol();
        if (p.Sections.Count == 0)
            k.Hata("precheck.category.project", "no.section.title",
                Dil.C("precheck.category.project"), Dil.C("precheck.what.noSection"), Dil.C("precheck.fix.noSection"));

        foreach (var s in p.Sections)
        {
            // The 1e-6 threshold counts zero, negative and near-zero heights as missing.
            if (s.Wall.Height <= 1e-6)
                k.Hata("precheck.category.project", s.Name + "missing.wall",
                    Dil.C("missing.wall.title", s.Name), Dil.C("precheck.what.noWall"),
                    Dil.C("precheck.fix.noWall"));
            if (s.Excavation.Height <= 1e-6)
                k.Hata("precheck.category.project", s.Name + "missing.excavation",
                    Dil.C("missing.excavation.title", s.Name), Dil.C("precheck.what.noExcavation"),
                    Dil.C("precheck.fix.noExcavation"));
            if (p.SoilFor(s).Count == 0)
                k.Hata("group.soil", s.Name + "missing.soil",
                    Dil.C("missing.soil.title", s.Name), Dil.C("precheck.what.noSoil"),
                    Dil.C("precheck.fix.noSoil"));

            // Outcomes are matched to sections by ==, and only the first match is used. The
            // branches run in order: no outcome gives a warning, a failed one gives Hata with the
            // error text appended to the key, and non-converged stages give a warning. Only a
            // fully converged result reports solver warnings, at most three, so five solver
            // warnings add three entries.
            var sonuc = sonuclar.FirstOrDefault(o => o.Section == s);
            if (sonuc is null)
                k.Uyari("analysis.category.solution", s.Name + "not.analyzed",
                    "empty", "empty", "empty");
            else if (!sonuc.Succeeded)
                k.Hata("analysis.category.solution", s.Name + "invalid.suffix" + sonuc.Error,
                    "empty", "empty", "empty");
            else if (!sonuc.AllStagesConverged)
                k.Uyari("analysis.category.solution", s.Name + "partial.suffix",
                    "empty", "empty", "empty");
            else if (sonuc.Result is { } solve && solve.Warnings is { Count: > 0 } warns)
                foreach (var w in warns.Take(3))
                    k.Uyari("analysis.category.solution", s.Name + "solverWarningPrefix" + w,
                        "empty", "empty", "empty");
        }

        // The literal "default-project" counts as unnamed, as do null and whitespace-only names.
        if (string.IsNullOrWhiteSpace(p.ProjectName) || p.ProjectName == "default-project")
            k.Uyari("group.project", "tag.unnamedProject",
                Dil.C("precheck.what.noProject"), Dil.C("precheck.effect.noProject"),
                Dil.C("precheck.fix.noProject"));

        // One warning per pair returned for the section; 20.0 and the section length are passed
        // only into the message text.
        foreach (var s in p.Sections)
            foreach (var (k2, boy) in IzlemeDuzeni.KoseKuraliniSaglamayanlar(s))
                k.Uyari(Dil.C("corner.rule.title"),
                    Dil.C("precheck.corner.body", s.Name, k2, boy, 20.0, s.Length),
                    "empty", "empty", "empty");

        // The local Dosya function captures this set and k, so both must exist before the dossier
        // loops run. For example, a building tied to section 7 in a project with sections 1–5 gets
        // a warning.
        var kesitNo = p.Sections.Select(s => s.Number).ToHashSet();
        var evraklar = p.Dossier;
        foreach (var b in evraklar.Buildings)
            Dosya(Dil.C("document.building"), b.Name, b.SectionNumber);
        foreach (var r in evraklar.Roads)
            Dosya(Dil.C("document.road"), r.Name, r.SectionNumber);
        foreach (var u in evraklar.Utilities)
            Dosya(Dil.C("document.utility"), u.Name, u.SectionNumber);
        foreach (var r in evraklar.Parcels)
            Dosya(Dil.C("document.parcel"), r.Name, r.SectionNumber);

        // Tahkik taraması yalnız başarılı bir sonuç varsa yapılır; rapor kurulamazsa uyarı olarak bildirilir.
        if (tahkikTaramasi && sonuclar.Any(o => o.Succeeded && o.Result is not null))
            try
            {
                // Every listed optional part is switched off. The stability and Newmark delegates
                // are passed straight through, even when null.
                var icerik = new ReportBuilder(p, sonuclar, stabilite,
                    new ReportOptions
                    {
                        IncludeIdentity = false,
                        IncludeInventory = false,
                        IncludeSoil = false,
                        IncludeAssumptions = false,
                        IncludeStageResults = false,
                        IncludeMonitoring = false,
                        IncludeAppendix = false,
                        IncludeEk2A = false,
                        IncludeMechanismFigures = false,
                        IncludeTakeoff = false,
                    },
                    newmark).Build();
                TahkikTaramasi(k, icerik);
            }
            catch (Exception ex)
            {
                // Any exception from building or scanning becomes a warning carrying its message,
                // so Kontrol still returns the checks gathered before it.
                k.Uyari("analysis.category.solution", Dil.C("verify.scanSkipped", ex.Message),
                    "empty", "empty", "empty");
            }

        return k;

        // Evrakın bağlı olduğu kesit projede yoksa uyarır.
        void Dosya(string evrak, string ad, int kesitNo2)
        {
            if (kesitNo.Contains(kesitNo2)) return;
            k.Uyari(Dil.C("document.group.classification"), Dil.C("document.staleSection", evrak, ad, kesitNo2),
                "empty", "empty", "empty");
        }
    }

    #region Tahkik taraması (rapor ekranıyla aynı içerik)
    /// <summary>
    /// Yapılı rapor içeriğini tarar ve bulguları ön kontrole uyarı olarak ekler.
    /// </summary>
    public static void TahkikTaramasi(RaporOnKontrol k, ReportContent icerik)
    {
        ArgumentNullException.ThrowIfNull(k, "value-precheckResult");
        ArgumentNullException.ThrowIfNull(icerik, "value-reportContent");
        // Each key is added together with its Dil.C translation, so cells match whether the
        // content holds raw keys or translated text; matching is exact and ordinal.
        var isaretler = TabloIsaretleri
            .SelectMany(d => new[] { d, Dil.C(d) })
            .ToHashSet(StringComparer.Ordinal);
        var tolerans = ToleransBasliklari
            .SelectMany(d => new[] { d, Dil.C(d) })
            .ToHashSet(StringComparer.Ordinal);
        // Distinct drops the duplicate that appears when a translation equals its key. These
        // markers are matched as substrings, not whole cells.
        var metinIsaretleri = MetinIsaretleri
            .SelectMany(d => new[] { d, Dil.C(d) })
            .Distinct()
            .ToList();

        var ciz = Dil.C("ciz-headerSeparator");
        // Blocks are read in order, so these hold the headings that come before each block; a new
        // Heading1 clears the sub-heading.
        var kaynak = string.Empty;               // son birinci düzey başlık
        var eklenenCiz = string.Empty;            // son ikinci/üçüncü düzey başlık
        var anlikGoster = new HashSet<string>(StringComparer.Ordinal);

        void Ekle(string bulgu)
        {
            // With kaynak "Section A" and finding "X", the text becomes "Section A → X". The set
            // stops the same location and finding from being reported twice.
            var asgari = kaynak.Length > 0 ? $"{kaynak} → {bulgu}" : bulgu;
            if (anlikGoster.Add(asgari))            // aynı konum + aynı bulguyu bir kez
                k.Uyari(ciz, asgari, "empty", "empty", "empty");
        }

        foreach (var blok in icerik.Blocks)
        {
            switch (blok.Kind)
            {
                case BlockKind.Heading1: kaynak = blok.Text; eklenenCiz = string.Empty; break;
                case BlockKind.Heading2:
                case BlockKind.Heading3: eklenenCiz = blok.Text; break;
                case BlockKind.Table:
                    // Keeps rows in which any trimmed cell, with null treated as empty, equals a
                    // marker, and takes each row's first cell, or empty for an empty row, as its
                    // label.
                    var g = blok.Rows.Where(satir => satir.Any(hucre => isaretler.Contains((hucre ?? string.Empty).Trim()))).Select(satir => satir.Count > 0 ? satir[0] : string.Empty).ToList();
                    if (g.Count > 0)
                    {
                        // An untitled table falls back to the latest Heading2 or Heading3, which
                        // may itself be empty.
                        var tbl = blok.Title.Length > 0 ? blok.Title : eklenenCiz;
                        // At most six distinct row labels are named.
                        Ekle(Dil.C("precheck.standardCount", tbl, string.Join("ciz-itemSeparator", g.Distinct().Take(6))));
                    }
                    break;
                // The guarded label comes first, so a Warning whose trimmed title is a tolerance
                // heading is handled here and skips the text search below. The message shows the
                // untrimmed title.
                case BlockKind.Warning when tolerans.Contains(blok.Title.Trim()):
                    Ekle(Dil.C("precheck.toleranceNote", blok.Title));
                    break;
                case BlockKind.Warning:
                case BlockKind.Paragraph:
                case BlockKind.Note:
                    // Other block kinds, such as headings already handled above, produce no
                    // finding here.
                    if (metinIsaretleri.Any(d => blok.Text.Contains(d, StringComparison.Ordinal)))
                        Ekle(Dil.C("precheck.cellFoundNote", eklenenCiz.Length > 0 ? eklenenCiz : blok.Title));
                    break;
            }
        }
    }
    #endregion

    /// <summary>Düz metinde aranan işaretler.</summary>
    private static readonly string[] MetinIsaretleri =
    [
        "precheck.finding.standard",
        "precheck.finding.clause",
    ];
}
