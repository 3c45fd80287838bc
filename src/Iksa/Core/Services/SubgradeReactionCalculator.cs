/*
 * Computes horizontal subgrade reaction (spring) moduli for one soil layer of a shoring section
 * from several empirical correlations: Schmitt, Chadeisson, Terzaghi-Bowles, Ménard, a
 * Chinese-code rule and Vesic. It then reports the one named by the project's spring-method
 * option. Calculate takes from the layer what each method needs: drained or undrained strength and
 * stiffness, plus fallback width and pressuremeter values. It calls the static formula methods,
 * collects notes into the result and adds cautions to the caller's optional warning set. The
 * formula methods have no side effects and return null for inputs they cannot use.
 */
using Iksa.Core.Domain;

namespace Iksa.Core.Services;

public static class SubgradeReactionCalculator
{
    /// <summary>
    /// All correlations are evaluated whatever the selected method is, so the result always carries
    /// the alternatives; only the switch below depends on SpringMethod. project, layer and section
    /// must be non-null. warnings may be null, which drops every warning while notes are still
    /// collected. Because warnings is a set, an identical text added for several layers is kept
    /// once.
    /// </summary>
    public static SubgradeModulusResult Calculate(ProjectModel project, ShoringSection section, SoilLayer layer, double k0, double? kp, double effectiveUnitWeight, double flexuralRigidity, ISet<string>? warnings = null, double depthBelowSurface = 0, double characteristicWidth = 0)
    {
        ArgumentNullException.ThrowIfNull(project);
        ArgumentNullException.ThrowIfNull(layer);
        // Undrained layers scale the oedometric modulus by UndrainedModulusFactor floored at 1, so
        // a factor below 1 never softens it; e.g. Eoed 5,000 with factor 3 gives 15,000. Only
        // Schmitt and its range warnings use this scaled value.
        var effectiveOedometric = layer.StressState == StressState.Undrained
            ? layer.OedometricModulus * Math.Max(1.0, layer.UndrainedModulusFactor)
            : layer.OedometricModulus;
        // Example: Eoed 10,000 kN/m² and EI 100,000 kN·m² give 2.1 × 215,443 / 46.42 ≈ 9,750
        // kN/m³. The result is null if either input is zero or negative.
        var schmitt = CalculateSchmitt(effectiveOedometric, flexuralRigidity);
        var notes = new List<string>();
        if (layer.StressState == StressState.Undrained) notes.Add(Dil.C("Kohezyonlu zemin kısa süreli kontrol: Eoed=Es29={0:N0} kN/m², Nc={1:0.0}, gerekli Eoed={2:N0} kN/m². Yoksa seçilen yay modülü 4 ile sınırlanır.", layer.OedometricModulus, layer.UndrainedModulusFactor, effectiveOedometric));
        double? chadeisson = null;
        // Chadeisson stays null when Kp is missing or non-positive; the other methods are
        // unaffected.
        if (!kp.HasValue || kp.Value <= 0)
            notes.Add("Chadeisson formülü için Kp > 0 gerekir.");
        else
        {
            var chadeissonDenominator = layer.StressState == StressState.Undrained
                ? Math.Max(0, layer.UndrainedShearStrength)
                : Math.Max(0, layer.EffectiveCohesion);
            var wallAdhesion = Math.Max(0, layer.WallAdhesion);
            // When a wall adhesion is given, Chadeisson receives that adhesion capped by the layer
            // strength (su or c'). Otherwise it receives the strength itself. E.g. adhesion 40
            // with su 25 gives 25.
            var chadeissonCohesion = wallAdhesion > 1e-9 ? Math.Min(wallAdhesion, chadeissonDenominator) : chadeissonDenominator;
            var cohesionNote = wallAdhesion > 1e-9 ? (wallAdhesion <= chadeissonDenominator + 1e-9 ? "duvar adezyonu (KaKd×sinδ)" : "duvar adezyonu sınırlı (aK=su)") : (layer.StressState == StressState.Undrained ? "drenajsız kayma dayanımı" : "efektif kohezyon");
            // The 1e-10 tolerance treats K0 equal to Kp as the degenerate case. The value is still
            // computed below, but CalculateChadeisson floors Kp−K0 at zero, so only its cohesion
            // term remains.
            if (k0 >= kp.Value - 1e-10)
            {
                notes.Add(Dil.C("{0} için K0 ≥ Kp olduğundan Chadeisson denominatörü sıfır; sayısal denominator {0:E3}. Zayıf zeminin Chadeisson yay değeri artık varsayılmıyor, seçilen yaylı model kullanılmıyor.", $"{cohesionNote}"));
                warnings?.Add($"{layer.Name}: K0={k0:0.###} ≥ Kp={kp.Value:0.###}. Chadeisson kohezyon modulu tanimsiz kabul edilir; zayif zemin yayi YOK.");
            }
            chadeisson = CalculateChadeisson(flexuralRigidity, kp.Value, Math.Max(0, effectiveUnitWeight), k0, layer.CohesionFactor, chadeissonCohesion);
            notes.Add(Dil.C("Chadeisson c=0 payda koruması: {0}={1:N0} kN/m², yay tamamen sıfır yerine σh_pasif×8 sınırına sabitleniyor.", cohesionNote, chadeissonCohesion));
        }
        // The sheet-pile warning text is fixed, so repeated calls that share the same set store it
        // once.
        if (section.WallType == WallType.SheetPileWall)
            warnings?.Add("Düşey HEA/HEB + rakorlu ahşap/beton (ızgara) perdede elemanlar arası (1m x 1m) davranış kontrolleri programdan bağımsız bir şekilde ayrıca yapılmalıdır (5.10).");

        // The width falls back to 0.6 m when none or a non-positive value is given.
        // Terzaghi-Bowles, Ménard and Vesic all share it.
        var w = characteristicWidth > 0 ? characteristicWidth : 0.6;
        // Undrained layers use su with φ = 0, and drained layers use c' with the friction angle;
        // the same split feeds the Chinese-code rule.
        var terzaghiBowles = CalculateTerzaghiBowles(
            layer.StressState == StressState.Undrained ? layer.UndrainedShearStrength : layer.EffectiveCohesion,
            layer.StressState == StressState.Undrained ? 0 : layer.FrictionAngle,
            effectiveUnitWeight, w, depthBelowSurface);

        var menardE = layer.MenardModulus;
        // A missing Ménard modulus falls back to max(0, E)/10, e.g. E 30,000 gives Ep 3,000. If E
        // is also missing, Ep stays 0, no note is added and CalculateMenard returns null.
        if (menardE <= 0)
        {
            menardE = Math.Max(0, layer.YoungModulus) / 10.0;
            if (menardE > 0) notes.Add(Dil.C("Ménard presiyometre modülü girilmemiş; E/10 yaklaşımı kullanılıyor: Ep≈{0:N0} kN/m².", menardE));
        }
        var menard = CalculateMenard(menardE, layer.MenardAlpha, w);
        var chineseCode = CalculateChineseCode(
            layer.StressState == StressState.Undrained ? layer.UndrainedShearStrength : layer.EffectiveCohesion,
            layer.StressState == StressState.Undrained ? 0 : layer.FrictionAngle,
            depthBelowSurface);
        var vesic = CalculateVesic(Math.Max(0, layer.YoungModulus), layer.PoissonRatio, w, flexuralRigidity);

        // Eoed-Es29 tutarlılık kontrolü.
        var es29 = Math.Max(0, layer.YoungModulus);
        var eoed = Math.Max(0, layer.OedometricModulus);
        // Runs only when both moduli are positive. For an elastic solid Eoed/E equals
        // (1−ν)/((1+ν)(1−2ν)), and k1 divides the measured ratio by that value. E.g. ν 0.3 gives
        // 1.346, so Eoed 50,000 with E 10,000 gives k1 ≈ 3.71, outside [1/3, 3], and a warning is
        // added. No modulus is changed here.
        if (eoed > 0 && es29 > 0)
        {
            // Clamping ν at 0.49 keeps 1−2ν away from zero.
            var nu = Math.Clamp(layer.PoissonRatio, 0.0, 0.49);
            var oedometricFactor = (1.0 - nu) / ((1.0 + nu) * (1.0 - 2.0 * nu));
            var ratio = eoed / es29;
            var lateralFactor = ratio / Math.Max(1e-9, oedometricFactor);
            if (lateralFactor > 3.0 || lateralFactor < 1.0 / 3.0)
            {
                warnings?.Add(Dil.C("{0}: Eoed/Es29 yay katsayısı 3 sınırının dışında (Eoed={1:N0}, Es29={2:N0}, ν={3:0.00}, Kγ={4:0.000}, gerekli Eoed={5:N0}, oran k1={6:0.00}). Lateral yay değeri 3 ile sınırlandı; ölçülmüş Eoed ile Es29 tutarsız olabilir.", layer.Name, eoed, es29, nu, oedometricFactor, ratio, lateralFactor));
            }
        }

        // Text appended only to the Schmitt range warnings, and only for undrained layers; for
        // drained layers it is empty.
        var undrainedModulusNote = layer.StressState == StressState.Undrained
            ? Environment.NewLine + Dil.C("Kısa süreli kildeki Eoed yy katsayısı drenajsız Nc ile denetlenir: Nc={0:0.0}, Eoed≥{1:N0}×Nc={2:N0} kN/m².", Math.Max(1, layer.UndrainedModulusFactor), layer.OedometricModulus, effectiveOedometric)
            : string.Empty;
        // Range warnings apply only when Schmitt is selected and produced a value. The thresholds
        // test the scaled modulus, so an undrained layer can cross them through its factor, while
        // the message shows the unscaled Eoed. At 250,000 and above, the first warning is added
        // instead of the 100,000 one.
        if (project.AnalysisOptions.SpringMethod == SoilSpringMethod.Schmitt && schmitt.HasValue)
        {
            if (effectiveOedometric >= 250_000)
            {
                warnings?.Add(Dil.C("{0}: Eoed={1:N0} kN/m² Schmitt formülünde üst aralığın çok dışında; katsayı {2:N0} üretiyor. Eoed0.001~1.000 MN/m² aralığındaki formül burada çok yüksek kn üretiyor olabilir. Öneri: kﺡsurekli={3}", layer.Name, eoed, schmitt.Value, es29)
                    + ", Poulos-Davis=" + (vesic?.ToString("N0") ?? "-")
                    + ", Teorik Ks=" + (menard?.ToString("N0") ?? "-")
                    + "; Schmitt sonucu yapay olabilir." + undrainedModulusNote);
            }
            else if (effectiveOedometric >= 100_000)
            {
                warnings?.Add(Dil.C("{0}: Eoed={1:N0} kN/m², Schmitt formülünde 1.000 MN/m² üst sınırına yakın; katsayı {2:N0}. Proje gelenekleri aralığın üst ucunu geçen değerlerde temkinli davranılmasını gerektirir.", layer.Name, eoed, schmitt.Value)
                    + " Öneri: kﺡsurekli=" + (vesic?.ToString("N0") ?? "-") + "."
                    + Dil.C(" Es29≈{0:N0} kN/m².", es29) + undrainedModulusNote);
            }
        }

        // ChiarugiMaia reuses the Vesic value, and any unlisted option falls back to Schmitt.
        double? calculated = project.AnalysisOptions.SpringMethod switch
        {
            SoilSpringMethod.Schmitt => schmitt,
            SoilSpringMethod.Chadeisson => chadeisson,
            SoilSpringMethod.TerzaghiBowles => terzaghiBowles,
            SoilSpringMethod.Menard => menard,
            SoilSpringMethod.ChineseCode => chineseCode,
            SoilSpringMethod.ChiarugiMaia => vesic,
            SoilSpringMethod.Vesic => vesic,
            _ => schmitt
        };
        // A null selection is reported but not replaced, so the returned selected value stays null
        // and callers must handle that.
        if (!calculated.HasValue)
            warnings?.Add(Dil.C("{0}: {1} yöntemi için gerekli parametre eksik; seçili metodun zorunlu girdileri kullanılmıyor.", layer.Name, DisplayText.SpringMethod(project.AnalysisOptions.SpringMethod)));

        // Added on every call for this method, whether or not the value is null.
        if (project.AnalysisOptions.SpringMethod == SoilSpringMethod.ChineseCode && warnings != null)
            warnings.Add("Çin Kodu yöntemi vd Chi çekme formülünden gelir. Kardeş pargöz açıklıklarında sapma beklenebilir.");

        // Positional order: Schmitt, Chadeisson, selected value, method label, joined notes, then
        // the remaining four correlations.
        return new SubgradeModulusResult(schmitt, chadeisson, calculated, DisplayText.SpringMethod(project.AnalysisOptions.SpringMethod), string.Join(Environment.NewLine, notes),
            terzaghiBowles, menard, chineseCode, vesic);
    }

    /// <summary>
    /// SCHMITT-01: Schmitt (1982). Eoed birimi kN/m², EI birimi kN·m²; katsayı kN/m³.
    /// k_s = 2.1 × Eoed^(4/3) / EI^(1/3).
    /// </summary>
    public static double? CalculateSchmitt(double oedometricModulus, double flexuralRigidity)
        => oedometricModulus <= 0 || flexuralRigidity <= 0 ? null : 2.1 * Math.Pow(oedometricModulus, 4.0 / 3.0) / Math.Pow(flexuralRigidity, 1.0 / 3.0);

    /// <summary>
    /// SCHMITT-03: Chadeisson formülü. γ' kN/m³, c' kN/m²; sonuç kN/m³.
    /// </summary>
    public static double? CalculateChadeisson(double flexuralRigidity, double kp, double effectiveUnitWeight, double k0, double ap, double chadeissonCohesion)
    {
        // A negative γ' returns null, but zero is allowed and zeroes the friction term.
        if (flexuralRigidity <= 0 || kp <= 0 || effectiveUnitWeight < 0)
            return null;
        // Floored at zero so that K0 ≥ Kp never puts a negative base under the fifth root.
        var denominator = Math.Max(0, kp - k0);
        var frictional = effectiveUnitWeight * denominator / 0.015;
        // Example: γ' 10, Kp 3, K0 0.5 give 10×2.5/0.015 ≈ 1,667; with EI 100,000 the fifth root
        // of 20×EI×1,667⁴ is about 6,880 kN/m³.
        var frictionTerm = Math.Pow(20 * flexuralRigidity * Math.Pow(frictional, 4), 1.0 / 5.0);
        var cohesion = Math.Max(0, chadeissonCohesion);
        // tanh(c/30) damps small cohesions: c 30 gives 30×0.762 ≈ 22.8, and with ap 1 the term is
        // ≈ 1,520 kN/m³. With c or ap at or below zero the term vanishes, so the total can be 0
        // rather than null.
        var cohesionTerm = Math.Max(0, ap) * cohesion * Math.Tanh(cohesion / 30.0) / 0.015;
        return frictionTerm + cohesionTerm;
    }

    /// <summary>
    /// k_h = 40×(c'×Pg + 0.5×γ'×X×Af) + 40×γ'×X×Pp×(z/X)^n (Terzaghi & Bowles).
    /// Derinlik normalize exponent parametresiyle yapılabilir.
    /// </summary>
    public static double? CalculateTerzaghiBowles(
        double cohesion, double frictionAngleDegrees, double effectiveUnitWeight,
        double characteristicWidth, double depthBelowSurface, double exponent = 1.0)
    {
        // The width must be positive because depth is divided by it.
        if (characteristicWidth <= 0 || effectiveUnitWeight < 0)
            return null;

        var phi = Math.Max(0, frictionAngleDegrees) * Math.PI / 180.0;
        // Pp = tan²(45°+φ/2) × e^(π×tanφ)
        var pp = Math.Exp(Math.PI * Math.Tan(phi)) * Math.Pow(Math.Tan(Math.PI / 4.0 + phi / 2.0), 2);
        // Pg = (Pp - 1) / tanφ (φ=0'da sınır)
        var pg = Math.Abs(Math.Tan(phi)) < 1e-9 ? 5.14 : (pp - 1.0) / Math.Tan(phi);
        // Af = 2 × (Pp + 1) × tanφ
        var af = 2.0 * (pp + 1.0) * Math.Tan(phi);

        var c = Math.Max(0, cohesion);
        var numerator = 40.0 * (c * pg + 0.5 * effectiveUnitWeight * characteristicWidth * af);
        var passiveTerm = 40.0 * effectiveUnitWeight * characteristicWidth * pp;
        var normalizedDepth = Math.Max(0, depthBelowSurface) / characteristicWidth;
        // Example, undrained: su 50, γ' 8, width 0.6 and depth 3 give 10,280 + 192×5 = 11,240
        // kN/m³. A zero total, e.g. c 0 and φ 0 at the surface, returns null.
        var result = numerator + passiveTerm * Math.Pow(normalizedDepth, Math.Max(0, exponent));
        return double.IsFinite(result) && result > 0 ? result : null;
    }

    /// <summary>
    /// Ménard (1975) yatak katsayısı.
    /// k_h = 1/[1.2/(9×Ep) × z^α + α×b/(6×Ep)]
    /// b ≥ 0.6m için z = 4.417×b; b < 0.6m için z = 2.6502.
    /// Ep birimi kN/m², b birimi m; sonuç kN/m³.
    /// Ep kullanıcı tarafından girilmezse E_youngs/10 yaklaşımı hesaplayıcı kısmında uygulanır.
    /// </summary>
    public static double? CalculateMenard(double pressuremeterModulus, double alpha, double characteristicWidth)
    {
        if (pressuremeterModulus <= 0)
            return null;
        // α is clamped to 0.10–1.00 and the width is kept above zero.
        var a = Math.Clamp(alpha, 0.10, 1.00);
        var b = Math.Max(1e-6, characteristicWidth);
        double denominator;
        if (b >= 0.6)
        {
            var z = 4.417 * b;
            // Example: Ep 10,000, α 0.5 and b 0.6 give 1.2/90,000×√2.6502 + 0.3/60,000 ≈ 2.67e-5,
            // so k ≈ 37,400 kN/m³.
            denominator = 1.20 / (9.0 * pressuremeterModulus) * Math.Pow(z, a) + a * b / (6.0 * pressuremeterModulus);
        }
        else
        {
            // 4.417×0.6 = 2.6502, so below 0.6 m both the depth and the width term are held at
            // their 0.6 m values and the result no longer depends on width.
            var z = 2.6502;
            denominator = 1.20 / (9.0 * pressuremeterModulus) * Math.Pow(z, a) + a * 0.6 / (6.0 * pressuremeterModulus);
        }
        return denominator > 0 && double.IsFinite(denominator) ? 1.0 / denominator : null;
    }

    /// <summary>
    /// Çin Kodu (Chinese Code of Practice).
    /// ki = (0.2×φ² − φ + c) / 0.01 altında z = ki × depth.
    /// φ derece, c kN/m².
    /// </summary>
    public static double? CalculateChineseCode(double cohesion, double frictionAngleDegrees, double depthBelowSurface)
    {
        var phi = Math.Max(0, frictionAngleDegrees);
        var c = Math.Max(0, cohesion);
        // Example: φ 30° with c 0 gives (180 − 30)/0.01 = 15,000, or 30,000 at 2 m depth. For 0 <
        // φ < 5° without cohesion, 0.2φ²−φ is negative, so ki ≤ 0 and the result is null.
        var ki = (0.2 * phi * phi - phi + c) / 0.01;
        if (ki <= 0 || !double.IsFinite(ki))
            return null;
        // Zero depth, which is also Calculate's default, yields null.
        var z = ki * Math.Max(0, depthBelowSurface);
        return z > 0 ? z : null;
    }

    /// <summary>
    /// Poulos-Davis / Vesic (1961) formülü.
    /// k_h = 0.65/B × [Es×B⁴/(EI)]^0.083 × Es_young / (1−ν²)
    /// B birimi m, Es kN/m², EI kN·m²; sonuç kN/m³.
    /// </summary>
    public static double? CalculateVesic(double youngModulus, double poissonRatio, double characteristicWidth, double flexuralRigidity)
    {
        if (youngModulus <= 0 || flexuralRigidity <= 0 || characteristicWidth <= 0)
            return null;
        // ν is clamped to 0–0.49, as in the consistency check in Calculate.
        var nu = Math.Clamp(poissonRatio, 0.0, 0.49);
        var b = characteristicWidth;
        // [E × B⁴ / (EI)]^(1/12)
        var innerRoot = Math.Pow(youngModulus * Math.Pow(b, 4) / flexuralRigidity, 1.0 / 12.0);
        // Example: E 20,000, B 1, EI 100,000 and ν 0.3 give 0.2^(1/12) ≈ 0.875, so k ≈ 0.65 ×
        // 0.875 × 20,000/0.91 ≈ 12,500 kN/m³.
        var result = 0.65 / b * innerRoot * youngModulus / (1.0 - nu * nu);
        return double.IsFinite(result) && result > 0 ? result : null;
    }
}
