/*
 * Checks the embedment of bored pile and Berlin soldier walls in undrained clay with a Broms-type
 * moment balance. Hesapla first rejects shallow cuts, short embedment, non-undrained embedment
 * soil and sheet-pile or soldier walls, then averages Cu over the embedded layers and derives the
 * lateral resistance per element. Evaluate pairs a driving moment, which DrivingMoment integrates
 * from total-stress active pressure in 0.1 m slices, with the resisting moment of the strip below
 * the 1.5·D dead zone, both taken about the deepest support or about the toe. The actual embedment
 * gives the reported safety factor, and a 0.05 m scan finds the shortest embedment that meets the
 * required factor.
 */
using Iksa.Core.Domain;

namespace Iksa.Core.Services;

public sealed class BromsSonucu
{
    /// <summary>
    /// Results for inapplicable cases set only this flag and the reason. Their safety factors stay
    /// at 0, so Saglandi reads true for them as well.
    /// </summary>
    public bool UygulanabilirMi { get; init; } = true;
    public string UygulanmamaNedeni { get; init; } = "";
    public double KaziDerinligiM { get; init; }
    public double GommeBoyuM { get; init; }
    public double DrenajsizKaymaMukavemetiKpa { get; init; }
    public double DuvarGenisligiM { get; init; }
    public double OluBolgeM { get; init; }
    public double BirimDirencKnM { get; init; }
    public double ElemanAraligiM { get; init; } = 1;
    public bool GerekenGommeBulundu { get; init; } = true;
    public double DeviriciMomentKnm { get; init; }
    public double DirencMomentiKnm { get; init; }
    public double GuvenlikSayisi { get; init; }
    public double GerekenGommeM { get; init; }
    public double GerekliGuvenlik { get; init; }
    public bool Saglandi => GuvenlikSayisi >= GerekliGuvenlik;
    public List<string> Notlar { get; } = new();
}

/// <summary>
/// Kohezif zeminde Broms yaklaşımı ile gömme boyu kontrolü. Birim yanal direnç
/// P° = 9·Cu·D alınır, üstteki 1.5·D bölgesi dirence katılmaz. Devirici moment net aktif
/// basınçtan hesaplanır; gerekli güvenlik sayısını sağlayan gömme boyu taranarak bulunur.
/// </summary>
public static class BromsSoketBoyu
{
    /// <summary>Kohezif zeminde birim yanal direnç katsayısı (9·Cu·D).</summary>
    public const double YanalTasimaKatsayisi = 9d;
    /// <summary>Dirence katılmayan üst bölge çarpanı (1.5·D).</summary>
    public const double OluBolgeCarpani = 1.5;

    public static BromsSonucu Hesapla(ProjectModel project, ShoringSection section)
    {
        var excavationH = Math.Max(0, section.Excavation.Height);
        // Embedment below the excavation base, i.e. wall height minus excavation height.
        double tMin = section.Wall.Height - excavationH;
        if (excavationH < 0.3 || tMin < 0.1)
            return new BromsSonucu { UygulanabilirMi = false, UygulanmamaNedeni = "Oyma yüksekliği 0,3 m veya açma boyu 0,1 m altında olduğundan Broms değerlendirilmesi uygulanmaz." };

        // Broms denklemi yalnız kohezif (drenajsız) zeminler içindir; ortalama Cu kazı tabanı
        // ile duvar ucu arasındaki gömme zemininden alınır.
        var brassLayers = SubMass(project, section, excavationH, section.Wall.Height);
        // Every embedded layer must be undrained; a single drained layer makes the whole check
        // inapplicable.
        if (brassLayers.Count == 0 || brassLayers.Any(x => x.Layer.StressState != StressState.Undrained))
            return new BromsSonucu { UygulanabilirMi = false, UygulanmamaNedeni = brassLayers.Count == 0 ? Dil.C("Oyma tarabı/gömme zemin katmanı bulunamadı.") : Dil.C("Broms denklemi yalnız kohezif zemin (S=Kısa Süreli/Undrained) için uygulanır; kat(lar)ın davranış tipi drenajlı.") };
        double su = 0;
        double thickness = 0;
        foreach (var (layer, t) in brassLayers)
        {
            su += layer.UndrainedShearStrength * t;
            thickness += t;
        }
        // Thickness-weighted Cu. For example, 40 kPa over 2 m and 60 kPa over 3 m give (80+180)/5
        // = 52 kPa.
        double cuAvg = thickness > 1e-9 ? su / thickness : 0;

        // This wall-type rejection runs after the soil checks, so a drained-soil reason takes
        // priority over it.
        if (section.WallType is WallType.SheetPileWall or WallType.Soldier)
            return new BromsSonucu { UygulanabilirMi = false, UygulanmamaNedeni = Dil.C("Broms /soket\\ denklemi kazık ve soketli berlin duvar sistemlerine uygulanır.") };

        var (wallW, spacing) = WallGeometry(section);
        // For example, Cu 52 kPa and D 0.8 m give P° = 374.4 kN/m; dividing by a 1.0 m spacing
        // keeps 374.4 for each metre of wall.
        double p0 = YanalTasimaKatsayisi * cuAvg * wallW;
        double pPerM = p0 / spacing;
        var rankineFixityFactor = OluBolgeCarpani * wallW;   // dirence katılmayan üst bölge = 1.5·D
        // Any non-passive anchor or any strut counts as support. The required factor is then 1.3,
        // otherwise 1.5, which is the same value as OluBolgeCarpani.
        var hasFixity = section.Anchors.Any(anchor => !anchor.Passive) || section.Struts.Count > 0;
        var rankineForDriver = hasFixity ? 1.3 : OluBolgeCarpani;   // destekli hâlde 1.3

        var driving = Evaluate(project, section, excavationH, tMin, pPerM, rankineFixityFactor, hasFixity);
        var dM = driving.M0;
        var rM = driving.R0;
        // Gives an infinite factor when there is no positive active pressure to drive rotation.
        var fs = dM > 1e-9 ? rM / dM : double.PositiveInfinity;
        var required = tMin;
        var found = false;
        // Takes the first length whose ratio reaches the required factor. If none does, required
        // keeps the last scanned length and found stays false.
        for (double gommeBoyu = 0.1; gommeBoyu <= 40; gommeBoyu += 0.05)
        {
            var result = Evaluate(project, section, excavationH, gommeBoyu, pPerM, rankineFixityFactor, hasFixity);
            var driverM = result.M0;
            var resistM = result.R0;
            // A near-zero driving moment counts as not yet satisfying the check, so the scan
            // continues.
            if (driverM <= 1e-9 || resistM / driverM < rankineForDriver) { required = gommeBoyu; continue; }
            required = gommeBoyu;
            found = true;
            break;
        }

        var sonuc = new BromsSonucu
        {
            KaziDerinligiM = excavationH,
            GommeBoyuM = tMin,
            DrenajsizKaymaMukavemetiKpa = cuAvg,
            DuvarGenisligiM = wallW,
            OluBolgeM = rankineFixityFactor,
            BirimDirencKnM = p0,
            ElemanAraligiM = spacing,
            GerekenGommeBulundu = found,
            DeviriciMomentKnm = dM,
            DirencMomentiKnm = rM,
            GuvenlikSayisi = fs,
            GerekenGommeM = required,
            GerekliGuvenlik = rankineForDriver
        };
        sonuc.Notlar.Add(Dil.C("Olumsuz potansiyelli bölge 1.5·W(res) = {0:0.##} m ölçüsünde dikkate alınır.", rankineFixityFactor));
        sonuc.Notlar.Add(Dil.C("P° = 9·Cu·W(res) = 9·{0:0.##}·{1:0.##} = {2:0.##} kN birim direnç.", cuAvg, wallW, p0));
        sonuc.Notlar.Add(Dil.C("Her duvar elemanı için {0:0.##}/{1:0.##} = {2:0.##} kN kullanılmıştır.", p0, spacing, pPerM));
        if (!found)
            sonuc.Notlar.Add(Dil.C("Broms eşiğine 0,1–40 m gömme aralığında ulaşılamadı; duvar boyu artırılmalı veya zemin/çalışma kotu değerlendirilmeli."));
        if (tMin <= rankineFixityFactor + 1e-6) sonuc.Notlar.Add("Gömme boyu olumsuz potansiyelli bölge içinde kaldığından direnç momenti oluşmaz.");
        return sonuc;
    }

    private static (double M0, double R0) Evaluate(ProjectModel project, ShoringSection section, double excavationH, double gommeBoyu, double pPerM, double rankineFixityFactor, bool withFixity)
    {
        // Moments are taken about the deepest support when the wall is supported, otherwise about
        // the toe.
        var toeFromTop = withFixity ? AnchorDepth(section) : excavationH + gommeBoyu;
        var multipleSupports = withFixity && AnchorCount(section) > 1;
        // With more than one support, active pressure above the pivot depth is excluded from the
        // driving moment.
        var driverM = DrivingMoment(project, section, excavationH + gommeBoyu, toeFromTop, multipleSupports ? toeFromTop : 0d).Moment;
        var positive = Math.Max(0d, gommeBoyu - rankineFixityFactor);
        var wrw = pPerM * positive;                  // WRW = 9·Cu·W·(gömme − 1.5·W) / aralık
        // Lever from the pivot to the middle of the resisting strip. For example, excavation 4 m,
        // embedment 3 m and a 1.2 m dead zone give a 1.8 m strip centred at 6.1 m; the toe pivot
        // at 7 m gives a 0.9 m lever.
        var wrwLever = Math.Abs(excavationH + rankineFixityFactor + positive / 2 - toeFromTop);
        var resistMom = wrw * wrwLever;              // RWRW = WRW·LRW
        return (driverM, resistMom);
    }

    /// <summary>
    /// Returns 0 when there are no active anchors and no struts.
    /// </summary>
    private static double AnchorDepth(ShoringSection section) => section.Anchors.Where(anchor => !anchor.Passive).Select(anchor => anchor.Depth).Concat(section.Struts.Select(strut => strut.Depth)).DefaultIfEmpty(0d).Max();

    private static int AnchorCount(ShoringSection section) => section.Anchors.Count(anchor => !anchor.Passive) + section.Struts.Count;

    private static (double Moment, double Force) DrivingMoment(ProjectModel project, ShoringSection section, double totalDepth, double pivotDepth, double startDepth = 0d)
    {
        var layers = project.SoilFor(section).OrderBy(item => item.Number).ToList();
        double moment = 0;
        double force = 0;
        var surface = section.Surcharges.Where(item => item.Active && item.Type == SurchargeType.Surface).Sum(item => item.Load);
        // Samples mid-points of 0.1 m slices down to totalDepth; depths below the last layer
        // return no layer and are skipped.
        for (double z = 0.05; z < totalDepth; z += 0.1)
        {
            var (layer, unitWeight) = SoilAt(layers, z);
            if (layer is null)
                continue;
            // Total-stress active pressure in clay, σv + q − 2Cu. For example, z = 3.05 m, γavg
            // 18, q 10 and Cu 20 give 24.9 kPa; tension (≤ 0) is ignored.
            var pressure = unitWeight * z + surface - 2 * layer.UndrainedShearStrength;
            if (pressure <= 0 || z < startDepth)
                continue;
            var slice = pressure * 0.1;
            force += slice;
            moment += slice * Math.Abs(z - pivotDepth);
        }
        return (moment, force);
    }

    private static (double w, double s) WallGeometry(ShoringSection section)
    {
        // Berlin walls use the soldier profile width, defaulting to 0.300 m if the profile name is
        // not found. Other walls use pile diameter and spacing, floored at 0.05 m and 0.1 m.
        if (section.WallType == WallType.BerlinWall)
        {
            var profile = EngineeringLibrary.SoldierProfileSections.FirstOrDefault(item => string.Equals(item.Name, section.Wall.SoldierProfile, StringComparison.OrdinalIgnoreCase));
            return (Math.Max(0.05, profile?.Width ?? 0.300), Math.Max(0.1, section.Wall.SoldierSpacing));
        }
        return (Math.Max(0.05, section.Wall.PileDiameter), Math.Max(0.1, section.Wall.PileSpacing));
    }

    /// <summary>
    /// Returns the layer containing z and the thickness-averaged unit weight from the surface to z.
    /// For example, 18 over 2 m and 20 below give (36+20)/3 ≈ 18.67 at z = 3 m.
    /// </summary>
    private static (SoilLayer Layer, double WeightedUnitWeight) SoilAt(IReadOnlyList<SoilLayer> layers, double z)
    {
        var weight = 0d;
        var previous = 0d;
        foreach (var layer in layers)
        {
            var top = previous + layer.Thickness;
            if (z <= top)
            {
                weight += layer.NaturalUnitWeight * (z - previous);
                return (layer, z > 1e-9 ? weight / z : layer.NaturalUnitWeight);
            }
            weight += layer.NaturalUnitWeight * layer.Thickness;
            previous = top;
        }
        return (null!, 0);
    }

    /// <summary>
    /// Lists each layer's overlap with [fromZ, toZ] in layer-number order, dropping slivers up to
    /// 1e-9 and stopping once the layers reach toZ.
    /// </summary>
    private static List<(SoilLayer Layer, double Thickness)> SubMass(ProjectModel project, ShoringSection section, double fromZ, double toZ)
    {
        var result = new List<(SoilLayer, double)>();
        double accumulated = 0;
        foreach (var layer in project.SoilFor(section).OrderBy(item => item.Number))
        {
            var top = accumulated + layer.Thickness;
            var overlap = Math.Max(0d, Math.Min(top, toZ) - Math.Max(accumulated, fromZ));
            if (overlap > 1e-9)
                result.Add((layer, overlap));
            accumulated = top;
            if (accumulated >= toZ) break;
        }
        return result;
    }
}
