/*
 * Fills a shared dictionary of pipe-delimited report placeholders (such as "|prPln1|") with
 * formatted text drawn from the project's stored results and from calculations run here. The
 * caller passes the same dictionary to each of the three Add…PlaceholderValues methods, and each
 * one writes its own group of keys. Missing results in the advanced-module method become zeros,
 * dashes or "Hesaplanmadı". The pressuremeter and rock methods instead return early and add
 * nothing when their inputs are missing. Those two methods also compare checkPressure with the
 * resistance they compute and choose between the "yeterlidir" and "yetersizdir" sentences.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using BrireVio.Models;

namespace BrireVio
{
    public partial class MainForm
    {
        /// <summary>
        /// Reads results already stored on the project and borehole, and recomputes nothing except
        /// the unit conversions. A null uplift or 2D settlement result becomes an empty default
        /// object, so its placeholders still receive formatted values instead of staying unfilled.
        /// </summary>
        private static void AddAdvancedModuleReportPlaceholderValues(Dictionary<string, string> values, ProjectData project, BoreholeData? borehole)
        {
            // Local shorthand so that every numeric placeholder goes through the same report
            // decimal formatter.
            string F(decimal value) => FormatReportDecimal(value);

            // ----- Hidrostatik kaldırma -----
            var up = project.HydrostaticUplift ?? new HydrostaticUpliftResult();
            values["|upliftShortQ|"] = F(up.ShortStabilizingPressure);
            values["|upliftShortU|"] = F(up.ShortWaterPressure);
            values["|upliftShortRatio|"] = F(up.ShortRatio);
            // When the uplift check has been calculated, the status sentence is rebuilt from the
            // result by KaldirmaDurumMetni; otherwise the stored ShortStatus text is printed as it
            // is.
            values["|upliftShortStatus|"] = up.Calculated ? KaldirmaDurumMetni(up, uzunDonem: false) : up.ShortStatus;
            values["|upliftLongQ|"] = F(up.LongStabilizingPressure);
            values["|upliftLongU|"] = F(up.LongWaterPressure);
            values["|upliftLongRatio|"] = F(up.LongRatio);
            values["|upliftLongStatus|"] = up.Calculated ? KaldirmaDurumMetni(up, uzunDonem: true) : up.LongStatus;
            // The basement count is an integer, so it is formatted with the tr-TR culture directly
            // rather than through F.
            values["|upliftBasementCount|"] = up.BasementCount.ToString(System.Globalization.CultureInfo.GetCultureInfo("tr-TR"));
            values["|upliftWallT|"] = F(up.WallThickness);
            values["|upliftSlabT|"] = F(up.SlabThickness);
            values["|upliftStoreyH|"] = F(up.BasementStoreyHeight);
            values["|upliftWallH|"] = F(up.WallHeight);

            values["|snc_kaldirma|"] = KaldirmaOnlemUyarisi.Cumle(project);
            values["|snc_yuzme|"] = YapisalYuzmeUyarisi.Cumle(project, borehole);

            // ----- Sıvılaşma -----
            var lq = borehole?.AnalysisResult;
            values["|lpiSpt|"] = F(lq?.LiquefactionPotentialIndex ?? 0m);
            values["|lpiSptClass|"] = lq?.LiquefactionPotentialClass ?? "Hesaplanmadı";
            values["|lpiVs|"] = F(lq?.VsLiquefactionPotentialIndex ?? 0m);
            values["|lpiVsClass|"] = lq?.VsLiquefactionPotentialClass ?? "Hesaplanmadı";
            values["|vsLiqMethod|"] = lq?.VsLiquefactionMethod ?? "Andrus–Stokoe (2000)";
            values["|vsLiqMinFs|"] = F(lq?.VsLiquefactionMinimumFs ?? 0m);
            values["|vsLiqCritDepth|"] = F(lq?.VsLiquefactionCriticalDepth ?? 0m);
            values["|vsLiqStatus|"] = lq?.VsLiquefactionStatus ?? "Hesaplanmadı";

            // ----- Kaya EC7 -----
            var rock = project.RockBearing;
            values["|ec7RockType|"] = rock.Ec7RockType;
            // Group numbers of 0 or less are printed as a dash, so an unset group never appears as
            // "Grup 0".
            values["|ec7RockGroup|"] = rock.Ec7RockGroup > 0 ? $"Grup {rock.Ec7RockGroup}" : "—";
            values["|ec7UcsMpa|"] = F(rock.Ec7UcsMpa);
            values["|ec7DsMm|"] = F(rock.Ec7DiscontinuitySpacingMm);
            values["|ec7Joint|"] = rock.Ec7JointCondition;
            values["|ec7ChartMpa|"] = F(rock.Ec7ChartResistanceMpa);
            values["|ec7FinalMpa|"] = F(rock.Ec7FinalResistanceMpa);
            // The final resistance is stored in MPa; multiplying by 1000 gives the kPa figure, for
            // example 2.5 MPa becomes 2500.
            values["|ec7FinalKpa|"] = F(rock.Ec7FinalResistanceMpa * 1000m);
            // 101.971621 is the standard MPa to tonne-force per square metre factor, so 2.5 MPa
            // prints as about 254.93.
            values["|ec7FinalTm2|"] = F(rock.Ec7FinalResistanceMpa * 101.971621m);

            // ----- 2B oturma -----
            var settle = project.TwoDSettlement ?? new TwoDSettlementResult();
            bool settleCurrent = TwoDSettlementInputFingerprint.IsCurrent(project, settle);
            // Falls back to a generic fingerprint-mismatch sentence when the result carries no
            // stale reason of its own.
            string settleStale = string.IsNullOrWhiteSpace(settle.StaleReason)
                ? "giriş parmak izi proje verileriyle eşleşmiyor"
                : settle.StaleReason;
            // Assembled in full every time, but it only reaches the report through the
            // "StructuralReactions" branch of the switch below.
            string reactionProvenance =
                $"{settle.StructuralReactionCombination} / {settle.StructuralReactionFloor}; " +
                $"{settle.StructuralReactionExcelName} + {settle.StructuralReactionDxfName}; " +
                $"ΣN={F(settle.ServiceVerticalLoad)} tf, ΣMx={F(settle.ServiceMomentX)} tf·m, ΣMy={F(settle.ServiceMomentY)} tf·m; " +
                $"{settle.StructuralReactionCompressionConvention}; {settle.StructuralReactionMomentConvention}; " +
                $"Excel {settle.StructuralReactionForceUnit}×{F(settle.StructuralReactionForceScaleToTf)}→tf, " +
                $"{settle.StructuralReactionMomentUnit}×{F(settle.StructuralReactionMomentScaleToTfm)}→tf·m; " +
                $"DXF {settle.StructuralReactionDxfUnit}, temel {settle.StructuralReactionFoundationLayer} / " +
                $"{settle.StructuralReactionFoundationSelectionMethod}; M1 burulması uygulanmaz";
            // A stale result overrides every load mode with "GÜNCEL DEĞİL — " plus the reason.
            // Otherwise alias pairs such as "Uniform" and "UniformP0" share one description, and
            // an unrecognised mode is printed raw.
            values["|s2dLoadMode|"] = !settleCurrent ? "GÜNCEL DEĞİL — " + settleStale :
                settle.LoadMode switch
                {
                    "Uniform" or "UniformQ0" or "UniformP0" => "G+Q — uniform p₀",
                    "RigidRaft" => "G+Q — rijit radye uyumluluğu (eski kayıt)",
                    "FiniteRaft" => "G+Q — sonlu rijit radye / zemin etkileşimi (eski kayıt)",
                    "ReferencePoints" => "G+Q — referans noktalarından p(x,y) yük yüzeyi",
                    "Profiles" or "LinearProfiles" => "G+Q — qB/qL basınç profilleri",
                    "SurfaceGrid" => "G+Q — iki doğrultulu yük yüzeyi",
                    "N+Mx+My" or "Resultants" => "G+Q — N + Mx + My bileşkeleri",
                    "StructuralReactions" => "G+Q — üst yapı reaksiyon aktarımı; " + reactionProvenance,
                    _ => settle.LoadMode
                };
            values["|s2dQmin|"] = F(settle.MinimumBasePressure);
            values["|s2dQmax|"] = F(settle.MaximumBasePressure);
            // The contact area ratio is stored as a fraction, so 0.85 prints as 85.
            values["|s2dContact|"] = F(settle.ContactAreaRatio * 100m);
            values["|s2dImmMax|"] = F(settle.MaximumImmediateSettlementCm);
            values["|s2dConMax|"] = F(settle.MaximumConsolidationSettlementCm);
            values["|s2dTotalMax|"] = F(settle.MaximumTotalSettlementCm);
            values["|s2dDiff|"] = F(settle.DifferentialSettlementCm);
            // Angular distortion is only reported for the rigid-compatibility and finite-raft
            // solutions. For any other solution, or when the value is not positive, both beta
            // placeholders show a dash.
            bool exactRigidCompatibility = settle.RigidCompatibilityUsed || settle.FiniteRaftUsed;
            values["|s2dBeta|"] = exactRigidCompatibility && settle.MaximumAngularDistortion > 0m
                ? F(settle.MaximumAngularDistortion) : "—";
            // The reciprocal is printed in the "1/x" form, so a reciprocal of 500 appears as
            // "1/500".
            values["|s2dBetaInv|"] = exactRigidCompatibility && settle.AngularDistortionReciprocal > 0m
                ? "1/" + F(settle.AngularDistortionReciprocal) : "—";

            values["|s2dRigid|"] = IkiBCozumMetni(settle);

            values["|s2dTime|"] = F(settle.TimeYears);
            values["|s2dTimeMax|"] = F(settle.MaximumTimeTotalSettlementCm);
            values["|s2dTimeDiff|"] = F(settle.TimeDifferentialSettlementCm);
        }

        /// <summary>
        /// Recalculates pressuremeter bearing capacity and settlement from the test points for the
        /// report foundation. If no usable profile or test points exist it returns before writing
        /// any key, so those placeholders are left to the template.
        /// </summary>
        private void AddPressuremeterReportPlaceholderValues(Dictionary<string, string> values, ProjectData project, BoreholeData? fallbackBorehole, decimal checkPressure)
        {
            var pressuremeter = project.Pressuremeter ?? new PressuremeterResult();
            // Prefers the profile whose name matches SelectedProfileName case-insensitively and
            // that has test points. Failing that, it takes the first profile with any test points.
            var profile = pressuremeter.Profiles
                .FirstOrDefault(item => item.Name.Equals(pressuremeter.SelectedProfileName, StringComparison.OrdinalIgnoreCase) && item.TestPoints.Count > 0)
                ?? pressuremeter.Profiles.FirstOrDefault(item => item.TestPoints.Count > 0);
            if (profile == null)
            {
                return;
            }

            // Keeps points at non-negative depth that have a positive Em or a positive Pln, sorts
            // them by depth and converts them into the calculation's point type.
            var points = profile.TestPoints
                .Where(point => point.Depth >= 0m && (point.Em > 0m || point.Pln > 0m))
                .OrderBy(point => point.Depth)
                .Select(point => new AnalysisMath.PressuremeterPoint(point.Depth, point.Em, point.Pln, point.Pl))
                .ToList();
            // Both moduli and limit pressures are needed, so the method stops unless at least one
            // point has a positive Em and at least one has a positive Pln.
            if (points.Count == 0 || points.All(point => point.Em <= 0m) || points.All(point => point.Pln <= 0m))
            {
                return;
            }

            var geometry = GetReportFoundationGeometry(project);
            // Width is floored at 0.01 so the later length / width and zone depths never divide by
            // zero. Length is never allowed below width, which keeps L/B at 1 or more.
            decimal width = Math.Max(0.01m, geometry.B);
            decimal length = Math.Max(width, geometry.L);
            decimal depth = Math.Max(0m, project.Building.FoundationDepth);
            // Stress is taken from the profile's own borehole when the name matches. Otherwise the
            // caller's fallback is used, and otherwise the project's first borehole.
            var borehole = project.Boreholes.FirstOrDefault(item => item.Name.Equals(profile.BoreholeName, StringComparison.OrdinalIgnoreCase))
                ?? fallbackBorehole
                ?? project.Boreholes.FirstOrDefault();

            string F(decimal value) => FormatReportDecimal(value);

            decimal effectiveStress = ReportEffectiveStressAtDepth(project, borehole, depth);
            var foundationType = (project.Building.FoundationType ?? string.Empty).Trim();
            bool continuousOrSingle = foundationType == "Tekil" || foundationType == "Sürekli" || foundationType == "Dairesel Tekil";
            // Single, strip and circular footings use the settlement gross pressure. Other
            // foundation types spread the building weight over B×L, so for example 12000 over
            // 20×30 gives 20.
            decimal grossPressure = continuousOrSingle ? Math.Max(0m, project.Settlement.GrossPressure)
                : (width > 0m && length > 0m ? Math.Max(0m, project.Building.BuildingWeight / (width * length)) : 0m);
            // A raft-type pressure that is still zero falls back to the report's average base
            // pressure if that is positive, and otherwise to the building's average pressure.
            if (!continuousOrSingle && grossPressure <= 0m)
            {
                var reportSettings = project.Report?.General ?? new ReportGeneralSettings();
                grossPressure = reportSettings.AverageBasePressure > 0m ? reportSettings.AverageBasePressure : Math.Max(0m, project.Building.AveragePressure);
            }
            string condition = string.IsNullOrWhiteSpace(profile.Condition) ? "Normal konsolide" : profile.Condition;
            var result = AnalysisMath.CalculatePressuremeter(points, depth, width, length, effectiveStress, grossPressure, Math.Max(1m, profile.SafetyFactor), profile.BearingBehavior, profile.SoilType, condition);
            // The first run supplies the Em/Pln ratio. If a condition is detected from it, the
            // calculation is repeated so that every printed value reflects the detected condition.
            if (profile.DetectConditionFromEmPln)
            {
                string detected = DetectPressuremeterConditionForReport(profile.SoilType, result.EmPlnRatio);
                if (!string.IsNullOrWhiteSpace(detected))
                {
                    condition = detected;
                    result = AnalysisMath.CalculatePressuremeter(points, depth, width, length, effectiveStress, grossPressure, Math.Max(1m, profile.SafetyFactor), profile.BearingBehavior, profile.SoilType, condition);
                }
            }

            // Holds half the foundation width, which is the R of the 2R/L term in the kpFr text.
            decimal selfWeight = width / 2m;
            // Average unit weight over the embedment, computed as effective stress divided by
            // depth; for example 36 / 2 m gives 18. It is zero for a surface footing, which avoids
            // division by zero.
            decimal appliedPressure = depth > 0m ? effectiveStress / depth : 0m;
            decimal safetyFactor = Math.Max(1m, profile.SafetyFactor);
            decimal pln1 = result.Pln1 * 10m;
            decimal pln2 = result.Pln2 * 10m;
            decimal pln3 = result.Pln3 * 10m;
            decimal equivalentPln = result.EquivalentPln * 10m;
            // The Kp shape formula text is chosen by the prefix of the bearing-behaviour name,
            // with the 1,00 + 0,40 form used for any other behaviour.
            string kpFr = profile.BearingBehavior.StartsWith("Az kompakt", StringComparison.OrdinalIgnoreCase)
                ? "1,10 + 0,45·(2R/L)"
                : (profile.BearingBehavior.StartsWith("Kompakt", StringComparison.OrdinalIgnoreCase)
                    ? "1,20 + 0,80·(2R/L)"
                    : "1,00 + 0,40·(2R/L)");

            values["|prbr|"] = "kg/cm²";
            values["|prPln1|"] = F(pln1);
            values["|prPln2|"] = F(pln2);
            values["|prPln3|"] = F(pln3);
            values["|prPle|"] = F(equivalentPln);
            values["|prcmb1|"] = profile.BearingBehavior;
            values["|ptKpFr|"] = kpFr;
            values["|prSr|"] = F(selfWeight);
            values["|prL|"] = F(length);
            values["|prSkp|"] = F(result.Kp);
            values["|prSQu|"] = F(result.UltimateResistance);
            values["|prBha|"] = F(appliedPressure);
            values["|prDf|"] = F(depth);
            values["|prQ0|"] = F(effectiveStress);
            values["|prSQnet|"] = F(result.NetResistance);
            values["|prGs|"] = F(safetyFactor);
            values["|prSQem|"] = F(result.DesignResistance);
            values["|prTsInfo1|"] = GrRaporKurallari.PmtZonCumlesi(1, pln1);
            values["|prTsInfo2|"] = GrRaporKurallari.PmtZonCumlesi(2, pln2);
            values["|prTsInfo3|"] = (GrRaporKurallari.PmtZonCumlesi(3, pln3) + " " + GrRaporKurallari.PmtEsdegerCumlesi(pln1, pln2, pln3, equivalentPln)).TrimStart();
            values["|prEPl|"] = F(result.EmPlnRatio);
            values["|prcmb2|"] = profile.SoilType;
            values["|prcmb3|"] = condition;
            values["|prAlf|"] = F(result.AlphaM);
            values["|prLB|"] = F(length / width);
            values["|prGc|"] = F(result.LambdaC);
            values["|prGd|"] = F(result.LambdaD);
            values["|prWt|"] = F(project.Building.BuildingWeight);
            values["|prB|"] = F(width);
            values["|prQ|"] = F(result.AppliedPressure);
            values["|prBo|"] = "0,60";
            values["|prE1|"] = F(result.E1 * 10m);
            values["|prE2|"] = F(result.E2 * 10m);
            values["|prE3|"] = F(result.E345 * 10m);
            values["|prE4|"] = F(result.E678 * 10m);
            values["|prE5|"] = F(result.E916 * 10m);
            values["|prEd|"] = F(result.Ed * 10m);
            // The settlement is stored in centimetres, and dividing by 100 gives metres; for
            // example 2.5 cm prints as 0.025.
            values["|prSOm|"] = F(result.SettlementCm / 100m);
            values["|prSOcm|"] = F(result.SettlementCm);
            // The zones are bands below foundation level measured in multiples of B. With depth 2
            // and width 4 they run 2–4, 4–6, 6–12, 12–18 and 18–34 m.
            values["|prOtrInfo1|"] = BuildPressuremeterZoneInfo("E1", depth, depth + 0.5m * width, result.E1);
            values["|prOtrInfo2|"] = BuildPressuremeterZoneInfo("E2", depth + 0.5m * width, depth + width, result.E2);
            values["|prOtrInfo3|"] = BuildPressuremeterZoneInfo("E3-4-5", depth + width, depth + 2.5m * width, result.E345);
            values["|prOtrInfo4|"] = BuildPressuremeterZoneInfo("E6-7-8", depth + 2.5m * width, depth + 4m * width, result.E678);
            values["|prOtrInfo5|"] = BuildPressuremeterZoneInfo("E9-16", depth + 4m * width, depth + 8m * width, result.E916);
            values["|snc_ts2|"] = F(result.DesignResistance);
            // The sentence is left empty when no positive design resistance was obtained.
            // Otherwise checkPressure is compared directly with the design resistance.
            values["|snc_ts2i|"] = result.DesignResistance > 0m
                ? (checkPressure <= result.DesignResistance ? "taşıma gücü kapasitesi yeterlidir." : "taşıma gücü kapasitesi yetersizdir.")
                : string.Empty;
        }

        /// <summary>
        /// Classifies consolidation from the Em/Pln ratio using soil-specific bounds. For example,
        /// Kil with a ratio of 18 gives "Aşırı konsolide", 12 gives "Normal konsolide" and 7 gives
        /// "Ayrışmış ve/veya yoğrulmuş". Rock returns an empty string, which makes the caller keep
        /// the profile's own condition, and peat is always "Normal konsolide".
        /// </summary>
        private static string DetectPressuremeterConditionForReport(string soilType, decimal emPln)
        {
            if (soilType.StartsWith("Kaya", StringComparison.OrdinalIgnoreCase)) return string.Empty;
            if (soilType.StartsWith("Turba", StringComparison.OrdinalIgnoreCase)) return "Normal konsolide";
            decimal over;
            decimal low;
            if (soilType.StartsWith("Kil", StringComparison.OrdinalIgnoreCase)) { over = 16m; low = 9m; }
            else if (soilType.StartsWith("Silt", StringComparison.OrdinalIgnoreCase)) { over = 14m; low = 8m; }
            else if (soilType.StartsWith("Kum ve", StringComparison.OrdinalIgnoreCase)) { over = 10m; low = 6m; }
            else { over = 12m; low = 7m; }
            if (emPln > over) return "Aşırı konsolide";
            if (emPln < low) return "Ayrışmış ve/veya yoğrulmuş";
            return "Normal konsolide";
        }

        /// <summary>
        /// The modulus is multiplied by 10 to give the "t/m²" figure in the sentence, and a
        /// non-positive modulus is shown as "veri yok".
        /// </summary>
        private static string BuildPressuremeterZoneInfo(string zone, decimal top, decimal bottom, decimal modulusKgCm2)
        {
            string modulus = modulusKgCm2 > 0m ? FormatReportDecimal(modulusKgCm2 * 10m) + " t/m²" : "veri yok";
            return $"{zone}: {FormatReportDecimal(top)}–{FormatReportDecimal(bottom)} m zonu, harmonik ortalama EM={modulus}.";
        }

        /// <summary>
        /// Writes up to three independent rock bearing blocks, namely Hoek–Brown, point load and
        /// uniaxial strength. Each block runs only when its method is active and its key inputs are
        /// positive, so any mix of the three can appear.
        /// </summary>
        private void AddRockReportPlaceholderValues(Dictionary<string, string> values, ProjectData project, decimal checkPressure)
        {
            string F(decimal value) => FormatReportDecimal(value);
            var rock = project.RockBearing;
            if (rock == null || !rock.HasDetailedInputs)
            {
                return;
            }

            if (rock.HoekAktif() && rock.SigmaCiKgCm2 > 0m && rock.Mi > 0m)
            {
                // Converts σci from kgf/cm² to MPa with the standard factor 0.0980665; for example
                // 500 kgf/cm² becomes about 49.03 MPa.
                decimal q = rock.SigmaCiKgCm2 * 0.0980665m;
                var geometry = GetReportFoundationGeometry(project);
                // Hoek-specific B and L override the report foundation geometry when they are
                // positive, using the same 0.01 and width floors as the pressuremeter block.
                decimal width = rock.HoekB() > 0m ? rock.HoekB() : Math.Max(0.01m, geometry.B);
                decimal length = rock.HoekL() > 0m ? rock.HoekL() : Math.Max(width, geometry.L);
                // Defaults of 3 for the safety factor and 0.25 for the normalised σ3 apply when
                // the stored values are not positive.
                decimal fk = rock.SafetyFactor > 0m ? rock.SafetyFactor : 3m;
                decimal sigma3 = rock.HoekSigma3Normalized > 0m ? rock.HoekSigma3Normalized : 0.25m;
                var hoek = AnalysisMath.CalculateHoekBrown(q, rock.Mi, rock.Gsi, rock.Disturbance, width, length, fk, sigma3);
                values["|hBrG|"] = F(rock.UnitWeight);
                values["|hBslD|"] = rock.StrengthSource;
                values["|hBq0|"] = F(q);
                values["|hBsLst|"] = rock.RockName;
                values["|hBslmi|"] = F(rock.Mi);
                values["|hBgsi|"] = F(rock.Gsi);
                values["|hBd|"] = F(rock.Disturbance);
                values["|hBb|"] = F(width);
                values["|hBl|"] = F(length);
                values["|hBmb|"] = F(hoek.Mb);
                values["|hBa|"] = F(hoek.A);
                values["|hBs|"] = F(hoek.S);
                values["|hBc|"] = F(hoek.CohesionMpa);
                values["|hBfi|"] = F(hoek.FrictionAngleDegrees);
                values["|hBgk|"] = F(fk);
                values["|hBlb|"] = F(length / Math.Max(0.01m, width));
                values["|hBcf1|"] = F(hoek.FoundationFactor);
                values["|hBqa|"] = F(hoek.DesignResistance);
                // The derivation sentence only appears when the strength source mentions "Nokta".
                // Otherwise the placeholder is set empty so the template shows nothing there.
                values["|nHnyInfo|"] = rock.StrengthSource.Contains("Nokta", StringComparison.OrdinalIgnoreCase)
                    ? $"σci değeri nokta yükleme deneyinden Is(50)·Kp = {F(rock.HoekIs50())}·{F(rock.HoekKp())} = {F(rock.SigmaCiKgCm2)} kgf/cm² bağıntısıyla elde edilmiştir."
                    : string.Empty;
                values["|snc_ts3|"] = F(hoek.DesignResistance);
                values["|snc_ts3i|"] = checkPressure <= hoek.DesignResistance ? "taşıma gücü kapasitesi yeterlidir." : "taşıma gücü kapasitesi yetersizdir.";
            }

            if (rock.NoktaAktif() && rock.PointIs50 > 0m && rock.PointKp > 0m)
            {
                // Point-load compressive strength is Is(50)·Kp, reduced by the RQD factor and
                // divided by the safety factor (default 7, never below 1). For example, Is50 2 and
                // Kp 24 give 48, and a factor of 0.5 gives 24 and then about 3.43.
                decimal qc = rock.PointIs50 * rock.PointKp;
                decimal rqdFactor = AnalysisMath.RockQualityFactor(rock.PointRqd);
                decimal adjusted = qc * rqdFactor;
                decimal fk = rock.PointSafetyFactor > 0m ? rock.PointSafetyFactor : 7m;
                decimal qa = adjusted / Math.Max(1m, fk);
                values["|N_kARqd|"] = F(rock.PointRqd);
                values["|N_kAis50|"] = F(rock.PointIs50);
                values["|N_kAkp|"] = F(rock.PointKp);
                values["|N_kAql-kc|"] = F(qc);
                values["|N_kAqf-lab|"] = F(rqdFactor);
                values["|N_kAqa-kc|"] = F(adjusted);
                values["|N_kAgs|"] = F(fk);
                values["|N_kAq-kc|"] = F(qa);
                // The allowable value is multiplied by 10 before both printing and the comparison,
                // so checkPressure is tested against the scaled figure.
                values["|snc_ts4|"] = F(qa * 10m);
                values["|snc_ts4i|"] = checkPressure <= qa * 10m ? "taşıma gücü kapasitesi yeterlidir." : "taşıma gücü kapasitesi yetersizdir.";
            }

            if (rock.UcsAktif() && rock.UcsKgCm2 > 0m)
            {
                // Follows the same reduction as the point-load block, but starts from the uniaxial
                // strength directly instead of from Is(50)·Kp.
                decimal qc = rock.UcsKgCm2;
                decimal rqdFactor = AnalysisMath.RockQualityFactor(rock.UcsRqd);
                decimal adjusted = qc * rqdFactor;
                decimal fk = rock.UcsSafetyFactor > 0m ? rock.UcsSafetyFactor : 7m;
                decimal qa = adjusted / Math.Max(1m, fk);
                values["|T_kARqd|"] = F(rock.UcsRqd);
                values["|T_kAql-kc|"] = F(qc);
                values["|T_kAqf-lab|"] = F(rqdFactor);
                values["|T_kAqa-kc|"] = F(adjusted);
                values["|T_kAgs|"] = F(fk);
                values["|T_kAq-kc|"] = F(qa);
                values["|snc_ts5|"] = F(qa * 10m);
                values["|snc_ts5i|"] = checkPressure <= qa * 10m ? "taşıma gücü kapasitesi yeterlidir." : "taşıma gücü kapasitesi yetersizdir.";
            }
        }
    }
}
