/*
 * Turns one AnalysisResult into the long, line-by-line details text and reacts when the details
 * view is toggled. FormatAnalysisDetails reads the diagnostics, longitudinal, transverse,
 * confinement and shear sub-results once into locals. It lays them out as labelled sections:
 * longitudinal steel, axial and P-M, stirrups and confinement, shear spacing, shear capacity,
 * checks, and the P-M curve summary. It adds optional lines depending on the shear region, a
 * finite spacing limit, and non-empty failure or recommendation lists. OnDetailsToggled updates
 * visibility, raises the toggle event, then refreshes the layout, in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Iksa.Core.Services;
using Iksa.Core.Services.ConcreteDesign;

namespace Iksa.Ui.DesignerPilot
{
    public sealed partial class ConcreteSteelDesignSectionControl : UserControl
    {
        /// <summary>
        /// Static and driven only by its argument. Nothing is null-checked, so result and every
        /// sub-result it reads must be non-null. Diagram must hold at least one point, because LINQ
        /// Max and Min throw InvalidOperationException on an empty sequence.
        /// </summary>
        private static string FormatAnalysisDetails(AnalysisResult result)
        {
            AnalysisDiagnostics diagnostics = result.Diagnostics;
            LongitudinalReinforcementResult longitudinal = result.Longitudinal;
            TransverseReinforcementResult transverse = result.Transverse;
            ConfinementResult confinement = result.Confinement;
            ShearResult shear = result.Shear;

            // Only the three ratio checks feed this flag. For example, minimum true, normal
            // maximum true and lap maximum false gives false. Bar diameter, bar count and spacing
            // have their own lines and do not affect it.
            bool reinforcementSatisfied = longitudinal.MinimumRatioSatisfied && longitudinal.MaximumRatioNormalSatisfied && longitudinal.MaximumRatioLapSatisfied;
            // The initializer builds the fixed part of the report in a set order. Blank strings
            // act as spacers, and the leading one makes the text start with an empty line. Ratios
            // are multiplied by 100 before formatting, so a steel ratio of 0.0125 prints as %1.25.
            // In the stirrup line, the region text is compared case-insensitively and padded
            // left-aligned to 28 characters by the ",-28" alignment. A leg count of 4 or more
            // picks the four-leg wording, and any smaller count, even 3, picks the two-leg
            // wording. The shear-reason limit goes through FormatLimit rather than a numeric
            // format string.
            List<string> lines = new List<string>
            {
                "",
                "Ayrıntılı hesap",
                "",
                "",
                "β:",
                "",
                Dil.C("Boyuna donatı: {0} adet Ø{1}", result.Section.LongitudinalBarCount, result.Section.LongitudinalBarDiameter),
                Dil.C("As = {0:0.00} cm²", longitudinal.SteelArea),
                Dil.C("ρ = %{0:0.00}", longitudinal.SteelRatio * 100),
                $"ρ,min = %{longitudinal.MinimumRatio * 100:0.00}",
                $"ρ,max,normal = %{longitudinal.MaximumRatioNormal * 100:0.00}",
                Dil.C("ρ,max,bindirme = %{0:0.00}", longitudinal.MaximumRatioLap * 100),
                Dil.C("Donatı oranı: {0}", Oran(reinforcementSatisfied)),
                Dil.C("Minimum çap Ø{0}: {1}", longitudinal.MinimumBarDiameter, Oran(longitudinal.BarDiameterSatisfied)),
                Dil.C("Minimum çubuk sayısı {0}: {1}", longitudinal.MinimumBarCount, Oran(longitudinal.BarCountSatisfied)),
                Dil.C("Çubuk merkez mesafesi = {0:0.0} cm", longitudinal.BarCenterSpacing),
                Dil.C("Çubuk boş mesafesi = {0:0.0} cm", longitudinal.BarClearSpacing),
                Dil.C("Gereken boş mesafe = {0:0.0} cm", longitudinal.RequiredClearSpacing),
                Dil.C("Boş mesafe: {0}", Oran(longitudinal.ClearSpacingSatisfied)),
                Dil.C("Yerleştirme kuralı: {0}", Oran(longitudinal.PlacementSatisfied)),
                Dil.C("Nihai durum: {0}", Oran(longitudinal.FinalSatisfied)),
                "",
                "Normal ve eksenel basınç",
                "",
                Dil.C("Nd = {0:0.0} kN", result.Load.Nd),
                Dil.C("Md = {0:0.0} kNm", result.Load.Md),
                Dil.C("Nd' = {0:0.0} kN", longitudinal.AxialCompressionLimit),
                Dil.C("Üst sınır kontrolü = {0}", Oran(longitudinal.AxialCompressionLimitSatisfied)),
                $"Md(Nd) = {result.MomentCapacityAtNd:0.0} kNm mertebesinde etkileşim kapasitesi",
                Dil.C("β = {0:0.000}", result.PMUtilization),
                "PMUtilization=" + (result.PMCapacitySatisfied ? "Uygun" : "Uygun değil"),
                "",
                "Etriye ve sargı",
                "",
                $"{(string.Equals(transverse.Region, "DuktiliUcBolgesi", StringComparison.OrdinalIgnoreCase) ? "Yüklü uç bölgesi" : "Ağırlıklı uç bölgesi"),-28}"
                    + $": {result.Section.StirrupDiameter:0} mm"
                    + $" @ {result.Section.StirrupSpacing:0.0} cm"
                    + $", {(result.Section.StirrupLegCount >= 4 ? "dört kol" : "çift kol")}",
                Dil.C("Bölge: {0}", transverse.Region),
                Dil.C("Çekirdek çapı = {0:0.0} cm", transverse.CoreDiameter),
                Dil.C("Tek kol alanı = {0:0.00} cm²", transverse.OneBarArea),
                Dil.C("Gerekli Ash = {0:0.00} cm²", transverse.Ash),
                Dil.C("ρsh = {0:0.0000}", transverse.RhoSh),
                "",
                "Sargı",
                "",
                Dil.C("Yönetmelik: {0}", confinement.Code),
                "",
                "TS500 6.3.3 ve TBDY 2018 5.4.3",
                "",
                Dil.C("Ac = {0:0.0} cm²", confinement.GrossArea),
                Dil.C("Ack = {0:0.0} cm²", confinement.CoreArea),
                Dil.C("Çekirdek çapı = {0:0.0} cm", confinement.CoreDiameter),
                Dil.C("fck = {0:0.0} MPa", confinement.Fck),
                Dil.C("fywk = {0:0.0} MPa", confinement.Fywk),
                "",
                "Kapalı etriyelerin hacimsel sargı oranı:",
                "",
                "TS500",
                $"ρs,min = {confinement.RhoSLimit1:0.000}",
                "",
                "TBDY 2018",
                $"ρs,min = {confinement.RhoSLimit2:0.000}",
                "",
                "Analiz:",
                $"ρs,gerekli = {confinement.RhoSRequired:0.000}",
                "",
                "Tasarım:",
                "",
                "ρs,gerçekleşen = 6Ast/(dsAc)",
                $"Ast = {confinement.OneBarArea:0.00}"
                    + $" cm², s = {confinement.ActualSpacing:0.0}"
                    + $" cm, ds = {confinement.CoreDiameter:0.0} cm",
                $"ρs,gerçekleşen = {confinement.RhoSActual:0.000}",
                "",
                "Sargı ve eksenel basınç sınırları",
                "",
                $"Eksenel kuvvet Nd = {confinement.AxialForce:0.0} kN",
                $"Eksenel kuvvet sınırı 8.cAcfcP = {confinement.AxialForceLimit:0.0} kN",
                "Eksenel kuvvet " + (confinement.ConfinementRequired ? "< 8·cAc·fcP: sargı şartı aranır." : "≥ 8·cAc·fcP: sargı filtre şartı aranmaz."),
                confinement.ConfinementRequired ? "(TBDY 2018 4.7.)" : "(TBDY 2018 5.4.3.5)",
                "",
                "Sargı kontrolü",
                "",
                Dil.C("Adequacy = {0:0.000}", confinement.AdequacyRatio),
                Dil.C("smaks,gerekli = {0:0.0} cm", confinement.RequiredMaximumSpacing),
                Dil.C("s = {0:0.0} cm", confinement.ActualSpacing),
                Dil.C("Hacimsel sargı: {0}", Oran(confinement.RhoCheckSatisfied)),
                "Sargı: " + (confinement.ConfinementRequired ? "YapılıyorMu" : "sargı filtresi uygulanmaz"),
                Dil.C("Nihai: {0}", Oran(confinement.FinalSatisfied)),
                Dil.C("Durum: {0}", confinement.Status),
                "",
                "Kesme",
                "",
                Dil.C("Absolute min s = {0:0.0} cm", shear.AbsoluteMinimumSpacing),
                Dil.C("Absolute max s = {0:0.0} cm", shear.AbsoluteMaximumSpacing),
                Dil.C("TS500 7.4.5(1) genel limit = {0:0.0} cm", shear.Ts500ColumnSpacingLimit),
                Dil.C("Orta etriye donatı koşulları üst sınırı = {0:0.0} cm", shear.ShearDetailSpacingLimit),
                "  Kesme nedeni sınırı = " + FormatLimit(shear.SpacingFromShearCalculation, "0.0") + " cm",
            };

            // Only positive infinity is skipped, so this line appears for any finite limit. A NaN
            // or negative infinity would still be printed.
            if (!double.IsPositiveInfinity(shear.ConfinementRatioSpacingLimit))
            {
                lines.Add(Dil.C("  ρs,gerçekleşen için sargı etriyesi sınırı = {0:0.0} cm", shear.ConfinementRatioSpacingLimit));
            }
            // Same case-insensitive region test as in the stirrup line. In this region a fixed
            // 15.0 cm wall limit is listed alongside the computed limits.
            if (string.Equals(shear.Region, "DuktiliUcBolgesi", StringComparison.OrdinalIgnoreCase))
            {
                lines.Add("  TBDY 2018 5.4.5.2.2(b) iki eksenli eğilmeli duvar sınırı = 15.0 cm");
            }
            // Written after the conditional limit lines, so the final maximum spacing and its
            // governing source follow every limit that was listed.
            lines.Add(Dil.C("Final maksimum s = {0:0.0} cm", shear.FinalMaximumSpacing));
            lines.Add(Dil.C("Hâkim kaynak: {0}", shear.GoverningSpacingSource));
            lines.Add(Dil.C("s gerçekleşen = {0:0.0} cm", result.Section.StirrupSpacing));
            // The geometric and final spacing flags are printed separately here. Further down they
            // are combined into one check line.
            lines.Add(Dil.C("Geometrik aralık koşulu: {0}", Oran(shear.GeometricSpacingSatisfied)));
            lines.Add(Dil.C("Nihai aralık koşulu: {0}", Oran(shear.SpacingSatisfied)));
            // The region is tested again so the confinement recommendation line comes after the
            // spacing results rather than among the limits.
            if (string.Equals(shear.Region, "DuktiliUcBolgesi", StringComparison.OrdinalIgnoreCase))
            {
                lines.Add("TBDY 2018 5.4.5.5 ve 5.4.3.6.2 sargı önerisi: " + (shear.ConfinementRecommendationSatisfied ? "Uygun" : "Öneri aşıldı"));
            }

            lines.Add("");
            lines.Add("Ara kesit değerleri");
            lines.Add("");
            lines.Add(Dil.C("b_w = {0:0.0} cm", shear.WebWidth));
            lines.Add(Dil.C("d = {0:0.0} cm", shear.EffectiveDepth));
            // AxialCase is concatenated directly with no format, so it prints through its own
            // ToString.
            lines.Add("Eksenel durumu = " + shear.AxialCase);
            lines.Add($"N_d / A_c = {shear.AxialStress:0.00} MPa");
            // The formula in the label is text only; the printed number is whatever shear.Gamma
            // already holds.
            lines.Add(Dil.C("γeks = 1 - 4|N_d|/(A_c f_cd) = {0:0.000}", shear.Gamma));
            // The label names the range and the multiplier is printed as stored; no clamping
            // happens here.
            lines.Add($"γeks ∈ [0.80, 1.20] → TS500 7.3.3.3 katsayısı = {shear.AxialMultiplier:0.00}");
            lines.Add("");
            lines.Add("Kesme kapasitesi");
            lines.Add($"V_cr,kapasite = {shear.Vcr:0.0} kN");
            lines.Add($"V_c = {shear.ConcreteContribution:0.0} kN");
            lines.Add($"V_w,gerekli = {shear.RequiredStirrupForce:0.0} kN");
            lines.Add($"V_w = {shear.StirrupContribution:0.0} kN");
            lines.Add($"V_r = {shear.TotalCapacity:0.0} kN");
            lines.Add($"V_max = {shear.Vmax:0.0} kN");
            lines.Add(Dil.C("Vd,bk = {0:0.0} kN", shear.DesignShearForce));
            lines.Add("");
            // Asw/s values are multiplied by 100 for the cm²/m label, so 0.0450 prints as 4.50.
            lines.Add($"Asw/s,min = {shear.MinimumAswPerS * 100:0.00} cm²/m");
            lines.Add(Dil.C("Asw/s,gerekli güç = {0:0.00} cm²/m", shear.RequiredAswPerSByStrength * 100));
            lines.Add($"Asw/s,gerekli son = {shear.RequiredAswPerSFinal * 100:0.00} cm²/m");
            lines.Add($"Asw/s,ger = {shear.ProvidedAswPerS * 100:0.00} cm²/m");
            lines.Add("");
            lines.Add("Kontroller");
            lines.Add("");
            lines.Add(Dil.C("Minimum etriye: {0}", Oran(shear.MinimumStirrupSatisfied)));
            lines.Add(Dil.C("Kesme dayanımı: {0}", Oran(shear.StrengthSatisfied)));
            lines.Add(Dil.C("Üst sınır: {0}", Oran(shear.UpperLimitSatisfied)));
            // Unlike the two separate lines above, this check passes only when both the spacing
            // flag and the geometric spacing flag are true.
            lines.Add(Dil.C("Aralık: {0}", Oran(shear.SpacingSatisfied && shear.GeometricSpacingSatisfied)));
            lines.Add(Dil.C("Kesme oranı = {0:0.000}", shear.Utilization));
            lines.Add("Kesme durumu = " + Oran(shear.FinalSatisfied));
            lines.Add("");
            lines.Add("P-M analizi");
            lines.Add("");
            lines.Add(Dil.C("Eğri noktası sayısı: {0}", diagnostics.DiagramPointCount));
            lines.Add(Dil.C("Tekrarlanan eksenel seviye sayısı: {0}", diagnostics.DuplicateAxialLevelCount));
            lines.Add("Eksenel kapasite eğri üzerinden " + (diagnostics.CapacityInterpolationSucceeded ? "güvenli okunabildi." : "okunamadı."));
            lines.Add(Dil.C("Eğri bütünlüğü: {0}", Oran(diagnostics.CurveIntegritySatisfied)));
            // Each of these three lines enumerates Diagram again. Together they report the largest
            // axial force, the smallest axial force and the largest moment over all curve points.
            lines.Add($"Nbasınç-max = {result.Diagram.Max(point => point.AxialForce):0.0} kN");
            lines.Add($"Nçekme-min = {result.Diagram.Min(point => point.AxialForce):0.0} kN");
            lines.Add($"Mmak = {result.Diagram.Max(point => point.Moment):0.0} kNm");
            // The heading and blank spacer are added only when at least one reason exists, so a
            // passing section leaves no empty heading. Each reason is passed to Dil.C on its own,
            // without extra arguments.
            if (result.Assessment.FailureReasons.Count > 0)
            {
                lines.Add("");
                lines.Add("Başarısızlık gerekçeleri");
                lines.AddRange(result.Assessment.FailureReasons.Select(reason => Dil.C(reason)));
            }
            // Same pattern as the failure reasons: the heading appears only when the list is
            // non-empty.
            if (result.Assessment.Recommendations.Count > 0)
            {
                lines.Add("");
                lines.Add("Öneriler");
                lines.AddRange(result.Assessment.Recommendations.Select(recommendation => Dil.C(recommendation)));
            }

            // Joining with Environment.NewLine puts no newline after the last line, and every
            // blank entry becomes an empty line in the output.
            return string.Join(Environment.NewLine, lines);
        }

        /// <summary>
        /// Handler for the details toggle. It forwards sender and event arguments unchanged to the
        /// event raise and the layout refresh.
        /// </summary>
        private void OnDetailsToggled(object sender, EventArgs e)
        {
            // Visibility is updated first, so both the raised event and the layout refresh run
            // after the visibility change has been applied.
            UpdateResultVisibility();
            RaiseDetailsToggled(sender, e);
            // Layout is refreshed last, after any handlers of the raised event have run.
            RefreshDetailsLayout(sender, e);
        }
    }
}
