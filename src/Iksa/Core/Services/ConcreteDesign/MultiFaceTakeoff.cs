/*
 * Builds a quantity summary for each section of a project by calling the pile takeoff function
 * supplied by the caller, and the optional anchor takeoff function, then prints the results as a
 * fixed-width text report. Calculate walks project.Sections in order and builds one
 * FaceTakeoffSummary per section. If a section throws, that section gets a summary holding only
 * the error, and the remaining sections are still calculated. ProjectTotals holds that list and
 * works out every project total on each read, summing only faces that succeeded. Format reads
 * those totals to print the per-face table, the total row and the summary block.
 */
using System.Linq;

namespace Iksa.Core.Services.ConcreteDesign;

/// <summary>
/// MultiFaceTakeoff (6.11) — birden fazla saha acisi olan projenin toplu metrajini
/// hesaplar. Her <see cref="Domain.ShoringSection"/> icin pile ve anchor metrajini
/// ayri ayri hesaplayip sonuclari ozetler.
///
/// <para>
/// Kullanim:<br/>
/// <c>var totals = MultiFaceTakeoff.Calculate(project, pileTakeoff, anchorTakeoff);</c>
/// </para>
///
/// <para>
/// <c>pileTakeoff</c>/<c>anchorTakeoff</c> disaridan geldigi
/// icin bu class projeye bagimli degil — sadece "bir section icin sonuc" sozlesmesi var.
/// </para>
/// </summary>
public static class MultiFaceTakeoff
{
    /// <summary>
    /// Projedeki tum acilar icin pile+anchor metrajini hesaplayip ozet durum dondurur.
    /// Tek aci hatali olursa o aci <see cref="FaceTakeoffSummary.Error"/> ile isaretlenir,
    /// diger acilar hesaplanir (partial results).
    /// </summary>
    public static ProjectTotals Calculate(
        Domain.ProjectModel project,
        Func<Domain.ShoringSection, PileTakeoffResult> pileTakeoff,
        Func<Domain.ShoringSection, AnchorTakeoffResult>? anchorTakeoff = null)
    {
        // anchorTakeoff is not checked because null is allowed; it only means the anchor
        // quantities stay zero.
        ArgumentNullException.ThrowIfNull(project);
        ArgumentNullException.ThrowIfNull(pileTakeoff);

        // Faces are added in the same order as project.Sections, so the report rows follow the
        // project's section order.
        var faces = new List<FaceTakeoffSummary>();

        foreach (var section in project.Sections)
        {
            try
            {
                // An exception from either delegate is caught below and discards the whole face,
                // including a pile result that had already been computed.
                var pile = pileTakeoff(section);
                // The ?. operator skips the call when no anchor function was given, which leaves
                // anchor null so its fields fall back to 0.
                var anchor = anchorTakeoff?.Invoke(section);

                // Anchor counts are read from section.Anchors and not from the anchor result, so
                // active and passive counts are filled in even without an anchor function. A null
                // pile result turns the whole steel expression null before the ?? takes effect;
                // otherwise 2500 kg becomes 2.5 ton.
                faces.Add(new FaceTakeoffSummary
                {
                    FaceName               = section.Name,
                    WallType               = Domain.DisplayText.WallType(section.WallType),
                    FaceLength             = section.Length,
                    PileCount              = pile?.PileCount ?? 0,
                    TotalPileLengthM       = pile?.TotalPileLengthM ?? 0,
                    ConcreteNetM3          = pile?.ConcreteNetTotalM3 ?? 0,
                    ConcreteOrderM3        = pile?.ConcreteOrderTotalM3 ?? 0,
                    SteelTheoreticalTon    = pile?.SteelTheoreticalKg / 1000.0 ?? 0,
                    SteelOrderTon          = pile?.SteelOrderTon ?? 0,
                    AnchorCount            = section.Anchors.Count(static a => !a.Passive),
                    PassiveAnchorCount     = section.Anchors.Count(static a => a.Passive),
                    AnchorDrillLengthM     = anchor?.TotalDrillLengthM ?? 0,
                    AnchorSteelTon         = anchor?.TotalSteelOrderTon ?? 0,
                    GroutOrderM3           = anchor?.TotalGroutOrderM3 ?? 0,
                });
            }
            catch (Exception ex)
            {
                // The error summary keeps the name, wall type and length so the report row can
                // still identify which face failed.
                faces.Add(new FaceTakeoffSummary
                {
                    FaceName = section.Name,
                    WallType = Domain.DisplayText.WallType(section.WallType),
                    FaceLength = section.Length,
                    Error = ex.Message,
                });
            }
        }

        return new ProjectTotals { Faces = faces };
    }

    /// <summary>
    /// Proje metrajini okunabilir tablo formatiyla dondurur.
    /// </summary>
    public static string Format(ProjectTotals totals)
    {
        ArgumentNullException.ThrowIfNull(totals);

        List<string> lines =
        [
            "=== BIRLESTIRILMIS METRAJ RAPORU ===",
            "Proje metraj ozeti",
            "=== BIRLESTIRILMIS METRAJ RAPORU ===",
            new string('=', 92),
        ];

        // An empty project returns only the banner and an empty-project note, with no column
        // header and no total row.
        if (totals.Faces.Count == 0)
        {
            lines.Add("(Proje bos)");
            return string.Join(Environment.NewLine, lines);
        }

        lines.Add(new string('-', 92));
        // The column widths, in order, are 18, 18, 8, 7, 10, 11, 10 and 8. The face rows and the
        // TOPLAM row use the same widths so the columns line up.
        lines.Add($"{"Aci",-18}{"Tip",-18}{"Uzun(m)",8}{"Pile",7}{"Boy(m)",10}{"Beton(m3)",11}{"Celik(ton)",10}{"Anchor",8}");
        lines.Add(new string('-', 92));

        foreach (var face in totals.Faces)
        {
            // A failed face prints its error instead of numbers, and the totals below leave it
            // out.
            if (!face.Succeeded)
            {
                lines.Add(Dil.C("{0,-18} {1,-18} HATA: {2}", face.FaceName, face.WallType, face.Error));
                continue;
            }
            // F2 prints two decimals padded to the column width; for example, a FaceLength of 12.5
            // becomes "   12.50" in the 8-wide column.
            lines.Add($"{face.FaceName,-18}{face.WallType,-18}{face.FaceLength,8:F2}{face.PileCount,7}{face.TotalPileLengthM,10:F2}{face.ConcreteOrderM3,11:F2}{face.SteelOrderTon,10:F2}{face.AnchorCount,8}");
        }

        lines.Add(new string('-', 92));
        // The label width of 36 equals the first two columns (18 + 18), so the length total sits
        // under the Uzun(m) column.
        lines.Add($"{"TOPLAM",-36}{totals.TotalFaceLengthM,8:F2}{totals.TotalPileCount,7}{totals.TotalPileLengthM,10:F2}{totals.TotalConcreteOrderM3,11:F2}{totals.TotalSteelOrderTon,10:F2}{totals.TotalAnchorCount,8}");
        lines.Add(new string('=', 92));
        lines.Add("=== BIRLESTIRILMIS METRAJ RAPORU ===");
        lines.Add(new string('-', 56));
        lines.Add(Dil.C("Net beton (m3):    {0,12:F2}   Order beton (m3):  {1,12:F2}", totals.TotalConcreteNetM3, totals.TotalConcreteOrderM3));
        lines.Add(Dil.C("Donati celik (ton): {0,12:F2}   Siparis donati (ton): {1,10:F2}", totals.TotalSteelTheoreticalTon, totals.TotalSteelOrderTon));
        lines.Add(Dil.C("Pile sayisi:       {0,12}   Pile boyu (m):     {1,12:F2}", totals.TotalPileCount, totals.TotalPileLengthM));

        // The anchor block appears only if at least one face has active or passive anchors. The
        // steel and grout lines inside it are added only when their totals are positive.
        if (totals.TotalAnchorCount > 0 || totals.TotalPassiveAnchorCount > 0)
        {
            lines.Add(Dil.C("Anchor sayisi:     {0,12}   Anchor boru (m):   {1,12:F2}", totals.TotalAnchorCount, totals.TotalAnchorDrillLengthM));
            if (totals.TotalPassiveAnchorCount > 0)
            {
                lines.Add(Dil.C("Miy anchor:        {0,12}", totals.TotalPassiveAnchorCount));
            }
            if (totals.TotalAnchorSteelTon > 0)
            {
                lines.Add(Dil.C("Anchor celik (ton): {0,11:F2}", totals.TotalAnchorSteelTon));
            }
            if (totals.TotalGroutOrderM3 > 0)
            {
                lines.Add(Dil.C("Anchor injeksiyon (m3): {0,7:F2}", totals.TotalGroutOrderM3));
            }
        }

        // The partial-results note appears whenever at least one face failed, so readers know the
        // totals above leave those faces out.
        if (!totals.IsComplete)
        {
            lines.Add(new string('-', 56));
            lines.Add(Dil.C("Hata olan aci sayisi: {0}", totals.FailedCount));
            lines.Add("(Metraj sonuclari kismidir; tum acilar hesaplanamadi.)");
        }

        return string.Join(Environment.NewLine, lines);
    }

    public sealed class ProjectTotals
    {
        /// <summary>
        /// Defaulting to an empty array means a ProjectTotals created without Faces reports zero
        /// totals and IsComplete as true.
        /// </summary>
        public IReadOnlyList<FaceTakeoffSummary> Faces { get; init; } = Array.Empty<FaceTakeoffSummary>();

        /// <summary>
        /// Every total re-enumerates Faces on each read and skips faces whose Succeeded is false.
        /// Format reads some totals several times, so each read repeats that sum.
        /// </summary>
        public int TotalPileCount =>
            Faces.Where(static m => m.Succeeded).Sum(static m => m.PileCount);

        public double TotalPileLengthM =>
            Faces.Where(static m => m.Succeeded).Sum(static m => m.TotalPileLengthM);

        public double TotalConcreteNetM3 =>
            Faces.Where(static m => m.Succeeded).Sum(static m => m.ConcreteNetM3);

        public double TotalConcreteOrderM3 =>
            Faces.Where(static m => m.Succeeded).Sum(static m => m.ConcreteOrderM3);

        public double TotalSteelTheoreticalTon =>
            Faces.Where(static m => m.Succeeded).Sum(static m => m.SteelTheoreticalTon);

        public double TotalSteelOrderTon =>
            Faces.Where(static m => m.Succeeded).Sum(static m => m.SteelOrderTon);

        public int TotalAnchorCount =>
            Faces.Where(static m => m.Succeeded).Sum(static m => m.AnchorCount);

        public int TotalPassiveAnchorCount =>
            Faces.Where(static m => m.Succeeded).Sum(static m => m.PassiveAnchorCount);

        public double TotalAnchorDrillLengthM =>
            Faces.Where(static m => m.Succeeded).Sum(static m => m.AnchorDrillLengthM);

        public double TotalAnchorSteelTon =>
            Faces.Where(static m => m.Succeeded).Sum(static m => m.AnchorSteelTon);

        public double TotalGroutOrderM3 =>
            Faces.Where(static m => m.Succeeded).Sum(static m => m.GroutOrderM3);

        /// <summary>
        /// Failed faces still carry a FaceLength, but this sum leaves them out along with all the
        /// other totals.
        /// </summary>
        public double TotalFaceLengthM =>
            Faces.Where(static m => m.Succeeded).Sum(static m => m.FaceLength);

        public int FailedCount =>
            Faces.Count(static m => !m.Succeeded);

        /// <summary>
        /// IsComplete is derived from FailedCount, so an empty Faces list counts as complete.
        /// </summary>
        public bool IsComplete => FailedCount == 0;
    }
}
