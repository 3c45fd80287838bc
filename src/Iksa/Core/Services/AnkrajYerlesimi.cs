/*
 * Computes anchor lengths and the horizontal positions of anchors along a wall elevation, using
 * the axes of wall elements such as piles, panels, soldier profiles or sheet-pile units. Element
 * width and spacing come from the section's wall type, and element axes come either from an even
 * layout or from KazikDizilimi views. Konumlar steps from a first position at the anchor spacing
 * until the head plate leaves the length or the last axis is passed. Adet sums these positions
 * over all views, and KazikCakismasi checks the same positions against bored-pile axes and
 * suggests spacings that are whole multiples of the pile spacing.
 */
using Iksa.Core.Domain;

namespace Iksa.Core.Services;

public static class AnkrajYerlesimi
{
    /// <summary>
    /// Head allowance, added to the anchor length but not to the drilling length.
    /// </summary>
    public const double BasPayiM = 0.5;

    /// <summary>
    /// Lower limit applied to the anchor spacing in Konumlar, so that a zero or tiny spacing cannot
    /// produce an endless loop.
    /// </summary>
    public const double EnAzAralikM = 0.5;

    /// <summary>
    /// Lower limit on head plate width, and on element spacing for touching panels and sheet piles.
    /// </summary>
    public const double EnAzPlakaM = 0.2;

    public const bool KazikCakismasiUyarisiAcik = false;

    /// <summary>
    /// In KazikEkseni mode, an anchor this close to a pile axis counts as placed on the axis on
    /// purpose and is not reported as a conflict.
    /// </summary>
    public const double EksenToleransiM = 0.01;

    /// <summary>
    /// For example, free 8 m + root 6 m + 0.5 m head allowance gives 14.5 m.
    /// </summary>
    public static double AnkrajBoyu(AnchorModel a, double basPayiM = BasPayiM) => a.FreeLength + a.RootLength + basPayiM;

    /// <summary>Delgi boyu = serbest boy + kok boyu; bas payi dahil edilmez.</summary>
    public static double DelgiBoyu(AnchorModel a) => a.FreeLength + a.RootLength;

    /// <summary>Gorunusteki eleman olculeri: genislik ve aralik, m.</summary>
    public static (double X0, double Aralik) GorunusElemanOlculeri(ShoringSection cephe)
    {
        ArgumentNullException.ThrowIfNull(cephe);
        // Returns the element width first and the axis-to-axis spacing second.
        switch (cephe.WallType)
        {
            case WallType.BoredPileWall:
                return (cephe.Wall.PileDiameter, Math.Max(0.3, cephe.Wall.PileSpacing));
            case WallType.DiaphragmWall:
                // Diaphragm panels touch, so the spacing equals the panel width, with 0.5 m as the
                // lower limit.
                var panelGenislikM = Math.Max(0.5, SurekliPerdeOlculeri.DiyaframPanelGenisligiM());
                return (panelGenislikM, Math.Max(EnAzPlakaM, panelGenislikM));
            case WallType.BerlinWall:
                // The profile width is looked up by name, ignoring case; an empty or unknown name
                // falls back to 0.3 m.
                double profilGenisligiM = cephe.Wall.SoldierProfile.Length > 0
                    && EngineeringLibrary.SoldierProfileSections.FirstOrDefault(p => string.Equals(p.Name, cephe.Wall.SoldierProfile, StringComparison.OrdinalIgnoreCase)) is { } profil
                        ? profil.Width : 0.3;
                return (profilGenisligiM, Math.Max(0.5, cephe.Wall.SoldierSpacing));
            default:                                   // palplans
                // Sheet-pile units also touch, so the system width serves as both width and
                // spacing.
                var genislikM = SurekliPerdeOlculeri.PalplansSistemGenisligiM(cephe.Wall);
                return (genislikM, Math.Max(EnAzPlakaM, genislikM));
        }
    }

    /// <summary>Verilen boya sigan eleman sayisi.</summary>
    public static int GorunusElemanSayisi(double boyM, double genislikM, double aralikM)
    {
        // The 1e-9 terms absorb floating-point error so that exact fits are counted.
        if (boyM <= 0 || aralikM <= 0 || genislikM > boyM + 1e-9)
            return 0;
        var eksendenSonrasi = (int)Math.Floor(boyM / aralikM + 1e-9) + 1;
        // The smaller of two counts is used: axes that fit in the length, and whole elements that
        // fit. For example, length 10, width 0.8 and spacing 1.2 give 9 and 8, so the result is 8.
        var boydan = (int)Math.Floor((boyM - genislikM) / aralikM + 1e-9) + 1;
        return Math.Max(0, Math.Min(eksendenSonrasi, boydan));
    }

    /// <summary>Esit aralikli eleman eksenlerinden ankraj konumlari.</summary>
    public static List<double> Konumlar(
        double boyM,
        double elemanGenislikM,
        double elemanAraligiM,
        double ankrajAraligiM,
        double plakaGenislikM)
    {
        var n = GorunusElemanSayisi(boyM, elemanGenislikM, elemanAraligiM);
        var eksenler = new List<double>(Math.Max(0, n));
        for (var i = 0; i < n; i++)
            eksenler.Add(elemanGenislikM / 2 + i * elemanAraligiM);

        // An even layout always starts the anchors midway between the first two axes.
        return Konumlar(eksenler, boyM, ankrajAraligiM, plakaGenislikM, IlkAnkrajKonumu.IkiKazikOrtasi);
    }

    public static List<double> Konumlar(
        IReadOnlyList<double> eksenler,
        double boyM,
        double ankrajAraligiM,
        double plakaGenislikM,
        IlkAnkrajKonumu ilkKonum)
    {
        ArgumentNullException.ThrowIfNull(eksenler);
        var konumlar = new List<double>();
        // Fewer than two axes yields no anchors, because midpoint mode needs two axes and the
        // pattern needs a span.
        if (eksenler.Count < 2)
            return konumlar;

        var sonEksen = eksenler[^1];
        var aralik = Math.Max(EnAzAralikM, ankrajAraligiM);
        var plakaGenislik = Math.Max(EnAzPlakaM, plakaGenislikM);
        double x;
        if (ilkKonum == IlkAnkrajKonumu.KazikEkseni)
        {
            // Picks the first axis whose half plate width does not cross the left end at zero; if
            // no axis qualifies, the result is empty.
            var ilk = -1;
            for (var i = 0; i < eksenler.Count; i++)
                if (eksenler[i] - plakaGenislik / 2 >= -1e-9)
                {
                    ilk = i;
                    break;
                }
            if (ilk < 0)
                return konumlar;
            x = eksenler[ilk];
        }
        else
        {
            // Midpoint mode, for example axes 0.4 and 1.6 give a start at 1.0.
            x = (eksenler[0] + eksenler[1]) / 2;
        }
        for (var k = 0; ; k++)
        {
            var m = x + k * aralik;
            // Stops when the plate's right edge would pass the length.
            if (m + plakaGenislik / 2 > boyM + 1e-9)
                break;
            // In axis mode an anchor exactly on the last axis is kept; in midpoint mode the last
            // axis is an exclusive limit.
            if (ilkKonum == IlkAnkrajKonumu.KazikEkseni ? m > sonEksen + 1e-9 : m >= sonEksen - 1e-9)
                break;
            konumlar.Add(m);
        }

        return konumlar;
    }

    /// <summary>Verilen eleman eksenleri icin ankraj konumlari.</summary>
    public static List<double> Konumlar(AnchorModel a, IReadOnlyList<double> eksenler, double boyM)
    {
        return Konumlar(eksenler, boyM, a.Spacing, a.HeadPlateWidth, a.IlkKonum);
    }

    /// <summary>Plan geometrisi olmadan eleman dizilimine gore ankraj konumlari.</summary>
    public static List<double> Konumlar(ShoringSection cephe, AnchorModel a, double boyM)
    {
        var eksenler = KazikDizilimi.PlansizElemanlar(cephe, boyM, 1)
            .Select(e => e.XM).ToList();
        return Konumlar(a, eksenler, boyM);
    }

    /// <summary>Ankrajin tum gorunuslerdeki toplam adedi.</summary>
    public static int Adet(
        ProjectModel proje, ShoringSection cephe, AnchorModel a, double? planYoksaBoyM = null)
    {
        return KazikDizilimi.Gorunusler(proje, cephe, planYoksaBoyM)
            .Sum(g => Konumlar(a, g.Item2.Select(e => e.XM).ToList(), g.Item1).Count);
    }

    /// <summary>Fore kazikli perdede ankraj ekseninin kazik yaricapi icinde kalip kalmadigini denetler.</summary>
    public static Cakisma? KazikCakismasi(
        ProjectModel proje, ShoringSection cephe, AnchorModel a, double? planYoksaBoyM = null)
    {
        ArgumentNullException.ThrowIfNull(cephe);
        ArgumentNullException.ThrowIfNull(a);
        // Only bored-pile walls are checked, and sections that are drawn on another sheet are
        // skipped.
        if (cephe.WallType != WallType.BoredPileWall || BaskaPaftadaCiziliyor(proje, cephe))
            return null;
        var kazikYaricapiM = Math.Max(0, cephe.Wall.PileDiameter) / 2;
        if (kazikYaricapiM <= 1e-9)
            return null;
        var cakisan = 0;
        var toplam = 0;
        double? aralikM = null;
        foreach (var (boy, elemanlar) in KazikDizilimi.Gorunusler(proje, cephe, planYoksaBoyM))
        {
            // The axes are sorted so that the mean spacing taken from the first and last axes is
            // correct.
            var eksenler = elemanlar.Select(e => e.XM).OrderBy(m => m).ToList();
            foreach (var konum in Konumlar(a, eksenler, boy))
            {
                toplam++;
                var enYakin = eksenler.Min(e => Math.Abs(e - konum));
                // A conflict means the anchor falls inside a pile radius, unless axis mode places
                // it within tolerance of the axis.
                if (enYakin < kazikYaricapiM - 1e-9
                    && (a.IlkKonum != IlkAnkrajKonumu.KazikEkseni || enYakin > EksenToleransiM))
                {
                    cakisan++;
                    if (aralikM is null && eksenler.Count >= 2)
                        aralikM = (eksenler[^1] - eksenler[0]) / (eksenler.Count - 1);
                }
            }
        }
        if (cakisan == 0 || aralikM is null or <= 1e-9)
            return null;
        var toleransM = aralikM.Value;
        var aralik = Math.Max(EnAzAralikM, a.Spacing);
        // Suggests the multiples of the pile spacing that bracket the anchor spacing. For example,
        // spacing 2.0 and pile spacing 1.2 give askip 1, so the suggestions are 1.2 and 2.4 m.
        var askip = Math.Max(1, (int)Math.Floor(aralik / toleransM + 1e-9));
        return new(cakisan, toplam, toleransM, askip * toleransM, (askip + 1) * toleransM);
    }

    /// <summary>
    /// Fills the localized message with the anchor number, the conflict counts, the pile spacing,
    /// the current and suggested spacings, the section number and the pile diameter.
    /// </summary>
    public static string? CakismaMesaji(ShoringSection cephe, AnchorModel a, Cakisma c)
        => Dil.C(
            "Q18 ankraj {0}\nplanli kazik dizilimi i§in ankraj ekseni kazik ekseniyle cakisiyor ({1}/{2} konum).\nKazik aki±lar² {3:0.000} m: ankraj aral²g² {4:0.00} m olmali ({5:0.00} veya {6:0.00} m).\nCephe {7}, kazik cap²: {8:0.00} m.",
            a.Number, c.CakisanAdet, c.ToplamAdet, c.KazikAraligiM, a.Spacing,
            c.Oneri1M, c.Oneri2M, cephe.Number, cephe.Wall.PileDiameter);

    /// <summary>Projede bu cepheye bagli bir plan parcasi var, ancak plan geometrisi
    /// bu cephe icin gorunus uretmiyor mu?</summary>
    public static bool BaskaPaftadaCiziliyor(ProjectModel proje, ShoringSection cephe)
        => proje is not null && proje.Plan.Parcalar.Any(p => p.CepheNo == cephe.Number)
            && PlanGeometrisi.Gorunusler(proje, cephe).Count == 0;

    /// <summary>
    /// Holds the conflict count, the total count, the pile spacing and the lower and upper
    /// suggested anchor spacings.
    /// </summary>
    public readonly record struct Cakisma(int CakisanAdet, int ToplamAdet,
        double KazikAraligiM, double Oneri1M, double Oneri2M);
}
