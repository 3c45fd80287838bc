/*
 * Checks each active anchor of a shoring section against three failure modes: steel rupture, root
 * pullout and strand–grout bond. Calculate gets each anchor's design load from DestekKuvvetleri,
 * using staged results when given, and multiplies it by DesignLoadFactor. It then divides each
 * capacity from NihaiKapasiteler by that load to get a safety factor. NihaiKapasiteler takes the
 * layer and effective stress at the root mid-depth from LayerAt and VerticalEffectiveStress, turns
 * them into shaft friction, and falls back to the anchor's stored resistance when friction cannot
 * be derived. Bond stress comes from DeriveGroutBondStress or the stored MPa setting. Rows are
 * built first, then notes are appended in a fixed order.
 */
using Iksa.Core.Domain;

namespace Iksa.Core.Services.ConcreteDesign;

/// <summary>
/// Ankraj kapasite hesabı, bağımsız mekanizmalar:
/// (a) kök <b>sıyrılma</b> (pullout) kapasitesi;
/// (b) <b>çelik halat kopması</b>, kN;
/// (c) halat–enjeksiyon <b>aderansı</b>.
/// Her mekanizmanın güvenlik sayısı tasarım yüküne göre bulunur; gerekli kat sayılar girdiden okunur.
/// </summary>
public static class AnchorCapacityEngine
{
    /// <summary>K1 kat sayısı için gerekçe dizgisi.</summary>
    public static string K1Gerekcesi(double k1) => Dil.C(Ui.V80_7.Anh_K1Gerekce, k1);

    /// <summary>Kök sürtünmesi (kPa). Toplam gerilme: τ = α × cu.
    /// Efektif gerilme: τ = K1 × σ'v × tanφ′. Hesaplanamazsa null.</summary>
    public static double? DeriveShaftFriction(
        AnchorCapacityInput input, SoilLayer layer, double verticalEffectiveStress)
    {
        // Manual friction reaches the default branch and returns null, so NihaiKapasiteler then
        // uses the anchor's RootSoilResistance instead.
        switch (input.FrictionSource)
        {
            case AnchorCapacityInput.ShaftFrictionSource.TotalStress:
                double cu = Math.Max(0, layer.UndrainedShearStrength);
                // A missing or non-positive cu gives null, not zero, so the caller falls back to
                // stored resistance rather than reporting zero capacity.
                if (cu <= 0) return null;
                // Example: α = 0.5 and cu = 80 kPa give τ = 40 kPa.
                return Math.Max(0, input.AdhesionFactor) * cu;

            case AnchorCapacityInput.ShaftFrictionSource.EffectiveStress:
                // The angle is clamped to 0–89° so tan stays finite; an angle of 0 or no effective
                // stress yields null.
                double rad = Math.Clamp(layer.FrictionAngle, 0, 89) * Math.PI / 180.0;
                if (rad <= 0 || verticalEffectiveStress <= 0) return null;
                // Example: K1 = 1.0, σ'v = 100 kPa and φ′ = 30° give τ ≈ 100 × 0.577 ≈ 57.7 kPa.
                return Math.Max(0, input.GroutPressureCoefficient) * verticalEffectiveStress
                       * Math.Tan(rad);

            default:
                return null;
        }
    }

    /// <summary>Enjeksiyon aderans gerilmesi fbd (kPa): TS 500 veya ACI 318 bağıntısı.
    /// ACI bağıntısında üst sınır 100 psi'dir.</summary>
    public static double? DeriveGroutBondStress(AnchorCapacityInput input)
    {
        double fc = Math.Max(0, input.GroutCompressiveStrengthMpa);
        // Without a grout strength both formulas are skipped; the caller then uses
        // StrandGroutBondStressMpa × 1000.
        if (fc <= 0) return null;

        switch (input.BondSource)
        {
            case AnchorCapacityInput.GroutBondSource.Ts500:
                // The factor is floored at 1e-6 so the division below cannot be by zero.
                double b = Math.Max(1e-6, input.Ts500ExperimentalFactor);
                double fk = 0.35 * Math.Sqrt(fc) * 1000.0; // kPa
                // Example: fc = 25 MPa gives fk = 0.35 × 5 × 1000 = 1750 kPa; with a factor of 1
                // this yields 1750 / 4 = 437.5 kPa.
                return (1.0 / (4.0 * b)) * fk;

            case AnchorCapacityInput.GroutBondSource.Aci:
                // fc (MPa) → psi → fbd (psi) → kPa
                double fcPsi = fc * 1000.0 / 6.89476;
                // 6.89476 is kPa per psi. Example: 25 MPa ≈ 3626 psi, so 3.3 × √3626 ≈ 198.7 psi
                // is capped to 100 psi, about 689.5 kPa. The cap takes effect above roughly 918
                // psi (about 6.3 MPa).
                return Math.Min(100, 3.3 * Math.Sqrt(fcPsi)) * 6.89476;

            default:
                return null;
        }
    }

    /// <summary>
    /// Ankrajın halat kopma yükü, kök sıyrılma kapasitesi ve halat–enjeksiyon aderans kapasitesi (kN)
    /// ile sıyrılma kapasitesinin gerekçesi.
    /// </summary>
    public static (double Rek, double Sp, double BondKn, string Gerekce)
        NihaiKapasiteler(
            ProjectModel project, ShoringSection section, AnchorModel anchor, AnchorCapacityInput input)
    {
        double rek = Math.Max(0, anchor.BreakingStrength);
        double cap = Math.Max(0, anchor.RootDiameter);
        // The root mid-depth is the single depth used both to pick the soil layer and to compute
        // σ'v.
        double ymid = AnchorGeometry.RootMidDepth(anchor);

        // LayerAt returns the deepest layer when the mid-depth lies below all layers, and null
        // only when the section has no layers.
        SoilLayer? sl = LayerAt(project, section, ymid);
        double? tau = sl != null
            ? DeriveShaftFriction(input, sl, VerticalEffectiveStress(project, section, ymid))
            : null;

        double sp;
        string gerekceSp;
        // Derived friction is used only when a root diameter exists, because the capacity formula
        // needs it.
        if (tau.HasValue && cap > 0)
        {
            // The correlation factor is floored at 1, so it can only reduce capacity. For example,
            // 600 kN raw and a factor of 1.2 give 500 kN.
            double safe = Math.Max(1, input.ShaftFrictionCorrelationFactor);
            double ham = Ortak.OrtakAnkraj.KokSiyrilmaKapasitesi(cap, anchor.RootLength, tau.Value);
            sp = ham / safe;
            gerekceSp = Dil.C(Ui.V80_7.Anh_SpGerekce, tau.Value, ham, safe);
        }
        else
        {
            double frs = Math.Max(0, anchor.RootSoilResistance);
            double Lk = Math.Max(0, anchor.RootLength);
            if (cap > 0)
            {
                sp = Ortak.OrtakAnkraj.KokSiyrilmaKapasitesi(cap, Lk, frs);
                gerekceSp = Dil.C(Ui.V80_7.Anh_SpFrsGerekce, frs, cap, Lk, sp);
            }
            else
            {
                // Without a diameter, capacity is frs × root length, so frs is applied here as a
                // resistance per metre of root.
                sp = frs * Lk;
                gerekceSp = Ui.V80_7.Anh_SpLegacy;
            }
        }

        double? fbdKpa = DeriveGroutBondStress(input);
        // The settings value is in MPa, and × 1000 converts it to the kPa that
        // DeriveGroutBondStress returns.
        double fbd = fbdKpa ?? (input.StrandGroutBondStressMpa * 1000.0);

        // Halat–enjeksiyon aderans kapasitesi (kN): fbd × π × eşdeğer halat çapı × kök boyu
        double st = 0.0;
        // A zero bond stress leaves capacity at 0, which makes Calculate skip the bond check for
        // this anchor.
        if (fbd > 0)
        {
            // Equivalent diameter of a single bar with the total nominal area: d = 2√(A/π).
            double centerPx = 2.0 * Math.Sqrt(Math.Max(0, anchor.TotalNominalArea)
                                              / Math.PI);
            st = fbd * Math.PI * centerPx * anchor.RootLength;
        }

        return (rek, sp, st, gerekceSp);
    }

    /// <summary>Kesitteki aktif ankrajların kapasitelerini tasarım yüküne göre tek çağrıyla kontrol eder.</summary>
    public static AnchorCapacityResult Calculate(
        ProjectModel project, ShoringSection section, AnchorCapacityInput input,
        StagedAnalysisResult? staged = null)
    {
        var r = new AnchorCapacityResult { Input = input };

        // Without staged results the load is null, and AnkrajTasarimYuku supplies the anchor's
        // design load from that alone.
        var load = staged != null ? DestekKuvvetleri.Hesapla(project, section, staged) : null;
        bool geciciTasarimYuku = false;

        // Pasif ankrajlar atlanır.
        foreach (var anchor in section.Anchors.Where(a => !a.Passive))
        {
            var (T, gecici, _, yukAciklamasi) = DestekKuvvetleri.AnkrajTasarimYuku(anchor, load);
            // The flag is OR-ed across anchors, so one flagged anchor suppresses the service-load
            // note added after the loop.
            geciciTasarimYuku |= gecici;
            double design = T * input.DesignLoadFactor;

            if (gecici)
                r.Warnings.Add(Dil.C(Ui.V80_7.Anh_GeciciYukUyari, anchor.Number) + yukAciklamasi);

            // (b) Çelik halat kopması
            double rupture = anchor.BreakingStrength; // kN
            // A zero or negative design load gives an infinite factor, so the check passes.
            double sSteel = design > 0 ? rupture / design : double.PositiveInfinity;
            bool okSteel = sSteel >= input.RequiredSafetyFactorSteel;

            var (_, capPull, capSind, _) = NihaiKapasiteler(project, section, anchor, input);

            // The root length only raises a note; capacities are still computed with the full
            // length.
            if (anchor.RootLength > 16.0)
                r.Warnings.Add(Dil.C(Ui.V80_7.Anh_ParalayonOtesiUyari, anchor.Number, anchor.RootLength, 16.0));

            // (a) Pullout
            double sPull = design > 0 ? capPull / design : double.PositiveInfinity;
            bool okPull = sPull >= input.RequiredSafetyFactorPullout;

            // (c) Halat–enjeksiyon aderansı
            bool bondChecked = capSind > 0;
            double sBear = double.PositiveInfinity;
            bool okBear = true;
            if (bondChecked)
            {
                sBear = design > 0 ? capSind / design : double.PositiveInfinity;
                // The bond check reuses the pullout safety factor requirement; there is no
                // separate bond requirement.
                okBear = sBear >= input.RequiredSafetyFactorPullout;
            }

            var modes = new List<(string Ad, double S)>
            {
                (Ui.V80_7.Anh_CelikMod, sSteel),
                (Ui.V80_7.Anh_SiryilmaMod, sPull),
            };
            if (bondChecked)
                modes.Add((Ui.V80_7.Anh_BaglantiMod, sBear));
            // The governing mode is the smallest factor. OrderBy is stable, so ties keep list
            // order: steel, then pullout, then bond.
            var governing = modes.OrderBy(m => m.S).First();

            r.Rows.Add(new AnchorCapacityRow
            {
                AnchorNumber = anchor.Number,
                DepthM = anchor.Depth,
                DesignLoadKn = design,
                SteelRuptureCapacityKn = rupture,
                SteelSafetyFactor = sSteel,
                SteelSatisfied = okSteel,
                PulloutCapacityKn = capPull,
                PulloutSafetyFactor = sPull,
                PulloutSatisfied = okPull,
                StrandGroutBondChecked = bondChecked,
                StrandGroutBondCapacityKn = capSind,
                StrandGroutBondSafetyFactor = sBear,
                StrandGroutBondSatisfied = okBear,
                FinalSatisfied = okSteel && okPull && okBear,
                GoverningMode = governing.Ad,
            });
        }

        // An empty section reports not satisfied rather than vacuously satisfied.
        r.AllSatisfied = r.Rows.Count > 0 && r.Rows.All(x => x.FinalSatisfied);
        if (r.Rows.Count > 0 && !geciciTasarimYuku)
            r.Warnings.Add(Ui.V80_7.Anh_ServisYukuKullanildi);

        // Kök sürtünmesinin kaynağı
        if (input.FrictionSource == AnchorCapacityInput.ShaftFrictionSource.Manual)
        {
            r.Warnings.Add(Ui.V80_7.Anh_SurtunmeElleUyari);
        }
        else
        {
            r.Warnings.Add(string.Concat(
                Ui.V80_7.Anh_SurtunmeKaynakBasi,
                input.FrictionSource == AnchorCapacityInput.ShaftFrictionSource.TotalStress
                    ? Ui.V80_7.Anh_SurtunmeToplamGerilme
                    : Ui.V80_7.Anh_SurtunmeEfektifGerilme,
                Ui.V80_7.Anh_SurtunmeKorelasyon,
                input.ShaftFrictionCorrelationFactor.ToString(Ui.V80_7.Anh_SayiBicimi),
                Ui.V80_7.Anh_SurtunmeKaynakSonu,
                input.FrictionSource == AnchorCapacityInput.ShaftFrictionSource.EffectiveStress
                    ? Ui.V80_7.Anh_K1Ayrac + K1Gerekcesi(input.GroutPressureCoefficient)
                    : Ui.V80_7.Anh_K1Yok));
        }

        // The 1e-9 tolerance keeps factors of exactly 1.5 or 2.5 from triggering the note.
        if (input.RequiredSafetyFactorPullout < 1.5 - 1e-9
            || input.RequiredSafetyFactorPullout > 2.5 + 1e-9)
            r.Warnings.Add(Dil.C(Ui.V80_7.Anh_SodaUyari, input.RequiredSafetyFactorPullout, 1.5, 2.5));

        r.Warnings.Add(Ui.V80_7.Anh_NotEbn1987_1998);

        if (!input.Ty2Etkin && input.RequiredSafetyFactorPullout < KdyyAnkrajKatsayilari.EsdegerGlobal - 1e-9)
        {
            // The increase is the ratio minus one, shown as a percentage; a ratio of 1.25 is
            // reported as 25. The floor of 1e-9 guards against dividing by zero.
            double artis = KdyyAnkrajKatsayilari.EsdegerGlobal / Math.Max(1e-9, input.RequiredSafetyFactorPullout);
            r.Warnings.Add(Dil.C(Ui.V80_7.Anh_BearerAltUyari,
                input.RequiredSafetyFactorPullout, 1.35, 1.4,
                KdyyAnkrajKatsayilari.EsdegerGlobal, (artis - 1) * 100.0));
        }

        // Aderans gerilmesinin kaynağı
        r.Warnings.Add(input.BondSource switch
        {
            AnchorCapacityInput.GroutBondSource.Ts500 => Dil.C(Ui.V80_7.Anh_DinlemeFormuTS,
                input.GroutCompressiveStrengthMpa, input.Ts500ExperimentalFactor),
            AnchorCapacityInput.GroutBondSource.Aci => Dil.C(Ui.V80_7.Anh_DinlemeFormuAci, input.GroutCompressiveStrengthMpa),
            _ => Ui.V80_7.Anh_DinlemeSerbest,
        });

        r.Warnings.Add(Ui.V80_7.Anh_ParaFormuUyari);
        r.Warnings.Add(Ui.V80_7.Anh_OperasyonEkGerilme);

        return r;
    }

    /// <summary>
    /// Walks cumulative thicknesses from the surface, treating negative thickness as 0. A depth
    /// exactly on a boundary belongs to the upper layer. Example: thicknesses 3 and 5 map depth 3
    /// to the first layer, 3.5 to the second, and 10 also to the second, the last.
    /// </summary>
    static SoilLayer? LayerAt(ProjectModel p, ShoringSection s, double depth)
    {
        double top = 0;
        foreach (var l in p.SoilFor(s))
        {
            double bot = top + Math.Max(0, l.Thickness);
            if (depth <= bot + 1e-9) return l;
            top = bot;
        }
        var layers = p.SoilFor(s);
        return layers.Count > 0 ? layers[^1] : null;
    }

    /// <summary>Verilen derinlikteki düşey efektif gerilme (kPa) — σ'v = Σγ'·h.</summary>
    static double VerticalEffectiveStress(ProjectModel p, ShoringSection s, double depth)
    {
        // σ'v sums each layer's slice down to the given depth. The groundwater level, clamped into
        // the slice, splits it into a dry part using natural unit weight and a submerged part
        // using saturated weight minus 9.807. Example: one layer with γ = 18 and γsat = 20, water
        // at 2 m and depth 5 m give 2×18 + 3×10.193 ≈ 66.6 kPa.
        double wt = s.Excavation.BackWaterDepth;
        bool hasWater = s.Excavation.HasGroundwater;
        var layersBack = p.SoilFor(s);
        var layersBackCount = layersBack.Count;

        double sum = 0, top = 0;
        for (int i = 0; i < layersBackCount; i++)
        {
            var layer = layersBack[i];
            double bot = top + Math.Max(0, layer.Thickness);
            double a = top, b = Math.Min(bot, depth);
            // An empty slice, from zero thickness or a layer starting at or below the depth, adds
            // nothing.
            if (b <= a)
            {
                top = bot;
                continue;
            }

            // Without groundwater, ws equals the slice bottom, so the whole slice counts as dry.
            double ws = hasWater ? Math.Clamp(wt, a, b) : b;
            double dry = Math.Max(0, ws - a);
            double wet = Math.Max(0, b - ws);
            sum += dry * Math.Max(0, layer.NaturalUnitWeight) + wet * Math.Max(0, layer.SaturatedUnitWeight - 9.807);
            // The loop stops once a layer reaches the depth, so deeper layers are never read.
            if (bot >= depth) break;
            top = bot;
        }
        return Math.Max(0, sum);
    }
}
