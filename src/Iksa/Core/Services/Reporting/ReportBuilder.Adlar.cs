using System.Globalization;
using System.Text.RegularExpressions;
using Iksa.Core.Domain;
using Iksa.Core.Services.ConcreteDesign;

namespace Iksa.Core.Services.Reporting;

/// <summary>
/// The chapter files of the builder call its block helpers and state under several names (short
/// names, English and Turkish ones); each name here hands on to the one helper or field that
/// <see cref="ReportBuilder"/> declares for it.
/// </summary>
public sealed partial class ReportBuilder
{
    // State read under other names by the chapter files.
    /// <summary>True while the dossier (Ek-2A) is written: its photos are queued apart.</summary>
    private bool writingDossier;
    private int outputSectionNumber;
    private int envelopeSubsection;
    private int checksSubsection;
    private int stabilitySubsection;
    /// <summary>Guidance items listed by <c>OrderedGuidance</c>, in print order.</summary>
    private static readonly string[] guidanceItems = Array.Empty<string>();
    /// <summary>A combination label holding one factor ("… 1,5 …").</summary>
    private static readonly Regex singleFactorLabelPattern = new(@"^\D*?(\d+(?:[.,]\d+)?)\D*$");
    /// <summary>A combination label of two parts joined by a plus sign.</summary>
    private static readonly Regex twoPartLabelPattern = new(@"^(.+?)\s*\+\s*(.+)$");

    // Blocks.
    private void Add(ReportBlock block) => AddBlock(block);

    // Headings.
    private void AddCalculationHeading(int sectionNumber, string text) => AddHeading3($"{sectionNumber}.{stabilityChapterNumber}.{++_calcCounterInSection} {text}");
    private void Title(string text) => AddHeading1(text);
    private void Heading(string text) => AddHeading1(text);
    private void AddHeading(string text) => AddHeading1(text);
    private void SubHeading(string text) => AddHeading2(text);
    private void Subheading(string text) => AddHeading2(text);
    private void AddSubHeading(string text) => AddHeading2(text);
    private void AddSubheading(string text) => AddHeading2(text);
    private void addColonHeading(string text) => AddHeading2(text);
    private void AltBaslik(string text) => AddHeading3(text);

    // Text.
    private void Paragraph(string text) => AddParagraph(text);
    private void Paragraf(string text) => AddParagraph(text);
    private void AddEquation(string text) => AddFormula(text);
    private void AddCode(string text) => AddFormula(text);
    private void reportFormula(string text) => AddFormula(text);

    // Notes and warnings.
    private void note(string title, string text) => AddNote(title, text);
    private void Bilgi(string title, string text) => AddNote(title, text);
    private void ReplaceableNote(string title, string text) => AddNote(title, text);
    private void warning(string title, string text) => AddWarning(title, text);
    private void Uyari(string title, string text) => AddWarning(title, text);
    private void AddCriticalWarning(string title, string text) => AddWarning(title, text);

    // Tables and rows.
    private static IReadOnlyList<string> Satir(params string[] cells) => cells;
    private static IReadOnlyList<string> Cells(params string[] cells) => cells;
    private static IReadOnlyList<string> row(params string[] cells) => cells;
    private static IReadOnlyList<string> Values(params string[] cells) => cells;
    private void Table(IReadOnlyList<string> headers, IEnumerable<IReadOnlyList<string>> rows, string caption = "") => AddTable(headers, rows, caption);
    private void table(IReadOnlyList<string> headers, IEnumerable<IReadOnlyList<string>> rows, string caption = "") => AddTable(headers, rows, caption);
    private void AddTable1(IReadOnlyList<string> headers, IEnumerable<IReadOnlyList<string>> rows, string caption = "") => AddTable(headers, rows, caption);
    private void AddPropertyTable(IReadOnlyList<string> headers, IEnumerable<IReadOnlyList<string>> rows, string caption = "") => AddTable(headers, rows, caption);

    // Figures.
    private void AddImage(ReportImage? image) => AddFigure(image!);

    // Cell texts.
    private static string VeyaVarsayilan(string value, string fallback) => OrDash(value, fallback);
    private string SectionLabel(int number) => SectionName(number);
    private string KesitAdi(int number) => SectionName(number);
}

public sealed partial class ReportBuilder
{
    private void AddSubSectionForAdditionalStage(int sectionNumber, string text) => AddCalculationHeading(sectionNumber, text);
    private static string Format(double value) => value.ToString("0.00", CultureInfo.InvariantCulture);
    private static string FormatAxialForce(double value) => value.ToString("0.0", CultureInfo.InvariantCulture);
    private static string SafeStageName(string name) => OrDash(name);

    /// <summary>Number formats of the dossier tables.</summary>
    private static class Ferf
    {
        internal static readonly IFormatProvider Dec = CultureInfo.InvariantCulture;
    }

    /// <summary>Turkish number formatting of the inventory tables.</summary>
    private static class TrTemel
    {
        internal static readonly CultureInfo Kultur = CultureInfo.GetCultureInfo("tr-TR");
    }
}

public sealed partial class ReportBuilder
{
    private void AddNote(string text) => AddNote(string.Empty, text);
    private void BosluksuzTablo(IReadOnlyList<string> headers, IEnumerable<IReadOnlyList<string>> rows, string caption = "") => AddTable(headers, rows, caption);
    private void GorselEkle(ReportImage? image) => AddFigure(image!);
    private void KesmeVeMinDonatiRaporu(double vEdKn, double b, double d, double barDiaMm, int legs, double s, string locationLabel)
        => ShearCapacitySection(vEdKn, b, d, barDiaMm, legs, s, locationLabel);
}

public sealed partial class ReportBuilder
{
    /// <summary>Support levels of a section: its anchor rows and strut rows.</summary>
    private static int SupportLineCount(ShoringSection section) => section.Anchors.Count + section.Struts.Count;

    /// <summary>Area of the pile's main bars, m².</summary>
    private static double MainBarArea(SectionReinforcement r) => r.PileBarCount * Math.PI * Math.Pow(r.PileBarDiameterMm / 1000.0, 2) / 4.0;

    /// <summary>Mass of the soldier profile per metre, kg/m (steel 7850 kg/m³).</summary>
    private static double SoldierWeightPerMeter(ShoringSection section) => section.Wall.SoldierSectionArea * 7850.0;
}

public sealed partial class ReportBuilder
{
    /// <summary>Inclinometer row of one section: name, excavation height, count and pile numbers, wall height.</summary>
    private static IReadOnlyList<string> InclinometerRow(ShoringSection s) => new[]
    {
        s.Name,
        s.Excavation.Height.ToString("F2", CultureInfo.InvariantCulture),
        s.InklinometreKazikNolari.Count.ToString(CultureInfo.InvariantCulture),
        string.Join(", ", s.InklinometreKazikNolari),
        s.Wall.Height.ToString("F2", CultureInfo.InvariantCulture)
    };
}

/// <summary>The per-section chapter (<c>outputs</c>) calls its parts by these names.</summary>
public sealed partial class ReportBuilder
{
    private void reportImage(ReportImage? image) => AddFigure(image!);

    /// <summary>The anchor's force from the support-force solution (ULS when solved, else SLS); null without one.</summary>
    private static double? AnchorForce(DestekKuvvetiSonucu? reactions, int number)
    {
        var k = reactions?.Kuvvetler.FirstOrDefault(d => d.Tur == "Ankraj" && d.No == number);
        return k is null ? null : (k.UlsHesaplandi ? k.UlsKn : k.SlsKn);
    }

    /// <summary>The stage that governs the anchor's force; null without a solution.</summary>
    private static string? AnchorStage(DestekKuvvetiSonucu? reactions, int number)
        => reactions?.Kuvvetler.FirstOrDefault(d => d.Tur == "Ankraj" && d.No == number)?.BelirleyiciAsama;
}

public sealed partial class ReportBuilder
{
    /// <summary>A displacement in mm; NaN (no result) shows the dash.</summary>
    private static string DisplacementText(double mm) => double.IsNaN(mm) ? Tr.Tire : mm.ToString("0.#", CultureInfo.InvariantCulture);

    /// <summary>One pile design case (the pile chapter calls it with the forces, zone flag, stirrup spacing and label).</summary>
    private void AddPileCase(string name, PileDesignLoads.Forces forces, bool isGradeBeam, double helixContactAreaPerLegM2, string bicim,
        ShoringSection kesit, SectionReinforcement ayarlar, double cap, double aralik, double carpan)
    {
        var ctx = new KazikBaglami { Kesit = kesit, Ayarlar = ayarlar, Cap = cap, Aralik = aralik, Carpan = carpan };
        KazikSatır(name, forces, isGradeBeam, helixContactAreaPerLegM2, bicim, ref ctx);
    }

    /// <summary>One soil layer of the geotechnical chapter's layer table.</summary>
    private static IReadOnlyList<string> KatmanSatiri(SoilLayer l) => new[]
    {
        l.Number.ToString(CultureInfo.InvariantCulture), l.Name,
        l.Thickness.ToString("0.00", CultureInfo.InvariantCulture),
        l.NaturalUnitWeight.ToString("0.0", CultureInfo.InvariantCulture),
        l.SaturatedUnitWeight.ToString("0.0", CultureInfo.InvariantCulture),
        l.FrictionAngle.ToString("0.#", CultureInfo.InvariantCulture),
        l.EffectiveCohesion.ToString("0.#", CultureInfo.InvariantCulture),
        l.UndrainedShearStrength.ToString("0.#", CultureInfo.InvariantCulture),
        l.WallFrictionRatio.ToString("0.00", CultureInfo.InvariantCulture),
        l.PoissonRatio.ToString("0.00", CultureInfo.InvariantCulture),
        l.Ocr.ToString("0.##", CultureInfo.InvariantCulture),
        l.OedometricModulus.ToString("0", CultureInfo.InvariantCulture),
        l.YoungModulus.ToString("0", CultureInfo.InvariantCulture)
    };

    private static double KatmanKalinligi(SoilLayer l) => Math.Max(0, l.Thickness);

    /// <summary>One section of the geotechnical summary: number and name, wall type, excavation and wall height.</summary>
    private static IReadOnlyList<string> BolumOzetSatiri(ShoringSection s) => new[]
    {
        $"{s.Number} {s.Name}", DisplayText.WallType(s.WallType),
        s.Excavation.Height.ToString("0.00", CultureInfo.InvariantCulture),
        s.Wall.Height.ToString("0.00", CultureInfo.InvariantCulture)
    };

    /// <summary>The required safety factor; with <paramref name="ikisi"/> the permanent-system factor follows it.</summary>
    private static string GuvenlikSayisiMetni(double gecici, double kalici, bool ikisi)
        => ikisi ? $"{gecici:0.##} / {kalici:0.##}" : gecici.ToString("0.##", CultureInfo.InvariantCulture);
}
