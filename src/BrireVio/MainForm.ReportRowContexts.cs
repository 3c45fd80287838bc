/*
 * Turns soil layers, SPT records, foundation checks and lab points into rows of report-template
 * text, and supplies the coordinate mapping used to draw stress, e–log p, correlation and
 * basement-pressure charts. Each row method builds a dictionary keyed by "|*name|" placeholders
 * through CreateRow, and formats values with the shared FormatValue, FormatRounded and related
 * helpers. Layer rows read the captured borehole, project and form and re-run form calculations
 * such as CalculateSptAtDepth and CalculateVerticalStresses for each row. The small context
 * classes hold public fields that the caller must fill before calling their methods, which read
 * those fields without checking them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using QuadeLin.Ortak;
using BrireVio.Models;

namespace BrireVio;

public partial class MainForm : Form
{
    private sealed partial class LayerReportRowContext
    {
        /// <summary>
        /// Numbers a layer by its position after sorting the borehole's layers by ascending
        /// TopElevation, counted from one. For example, with tops 0, 2 and 5, the layer whose top
        /// is 5 gets "3". A layer not found in the list gets IndexOf −1 and so prints "0".
        /// </summary>
        internal string LayerNumber(SoilLayer layer)
        {
            return (borehole.Layers.OrderBy(item => item.TopElevation).ToList().IndexOf(layer) + 1)
                .ToString(CultureInfo.GetCultureInfo("tr-TR"));
        }

        /// <summary>
        /// Averages the SPT counts whose elevation falls in the half-open range [TopElevation,
        /// BottomElevation), so a record exactly on a boundary belongs to the lower layer only. A
        /// refusal counts as the project's RefusalValue instead of its N. For example, N = 10 plus
        /// one refusal with RefusalValue 50 gives 30. With no records in the range the result is
        /// null, not zero.
        /// </summary>
        internal decimal? AverageSptN(SoilLayer layer)
        {
            var values = borehole.SptRecords
                .Where(record => record.Elevation >= layer.TopElevation && record.Elevation < layer.BottomElevation)
                .Select(record => (decimal)(record.Refusal ? project.Settings.RefusalValue : record.N))
                .ToList();
            if (values.Count != 0)
            {
                return values.Average();
            }
            return null;
        }

        /// <summary>
        /// Uses the same depth range as AverageSptN, but averages N60 from CalculateSptAtDepth and
        /// drops zero or negative values first. If every value is dropped, the result is null.
        /// </summary>
        internal decimal? AverageSptN60(SoilLayer layer)
        {
            var values = borehole.SptRecords
                .Where(record => record.Elevation >= layer.TopElevation && record.Elevation < layer.BottomElevation)
                .Select(SptN60)
                .Where(value => value > 0m)
                .ToList();
            if (values.Count != 0)
            {
                return values.Average();
            }
            return null;
        }

        /// <summary>
        /// Recomputes the full SPT calculation for one record and keeps only N60; RecordN60 returns
        /// the same value.
        /// </summary>
        internal decimal SptN60(SptRecord record)
        {
            return form.CalculateSptAtDepth(record.Elevation, record.N, record.Refusal).N60;
        }

        /// <summary>
        /// Applies the same refusal substitution that AverageSptN uses, for a single record.
        /// </summary>
        internal decimal EffectiveSptN(SptRecord record)
        {
            return (decimal)(record.Refusal ? project.Settings.RefusalValue : record.N);
        }

        internal bool IsSelectedProfile(PressuremeterProfile profile)
        {
            return profile.Name.Equals(project.Pressuremeter.SelectedProfileName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Evaluates vertical stress at the layer's mid-depth and writes the third tuple item
        /// unscaled, whereas the friction-angle and consolidation rows multiply the same item by
        /// Birim.Gm.
        /// </summary>
        internal Dictionary<string, string> MvStressRow(SoilLayer layer)
        {
            decimal midDepth = (layer.TopElevation + layer.BottomElevation) / 2m;
            decimal stress = form.CalculateVerticalStresses(midDepth).Item3;
            return CreateRow(new[]
            {
                ("|*mvDKN|", LayerNumber(layer)),
                ("|*mvDZ|", layer.SoilCode),
                ("|*mvDG|", FormatRounded(stress)),
                ("|*mvDMV|", FormatCompressibility(layer.VolumetricCompressibility))
            });
        }

        /// <summary>
        /// Stress is taken at mid-depth, for example at 3.5 for a layer from 2 to 5, and scaled by
        /// Birim.Gm for the sgKpa placeholder.
        /// </summary>
        internal Dictionary<string, string> FrictionAngleRow(SoilLayer layer)
        {
            decimal midDepth = (layer.TopElevation + layer.BottomElevation) / 2m;
            decimal stressKpa = form.CalculateVerticalStresses(midDepth).Item3 * Birim.Gm;
            return CreateRow(new[]
            {
                ("|*KtmNo|", LayerNumber(layer)),
                ("|*zeminUSCS|", layer.SoilCode),
                ("|*sptNOrt|", FormatAverage(AverageSptN(layer))),
                ("|*sgKpa|", FormatRounded(stressKpa)),
                ("|*PIz|", FormatPlasticityIndex(layer.PlasticityIndex)),
                ("|*fi|", FormatRounded(layer.FrictionAngle)),
                ("|*fiOto|", CorrelationMethodLabel(layer, "phi"))
            });
        }

        /// <summary>
        /// Writes undrained strength twice: as stored under cu, and divided by Birim.Gm under
        /// cuTm2.
        /// </summary>
        internal Dictionary<string, string> UndrainedStrengthRow(SoilLayer layer)
        {
            return CreateRow(new[]
            {
                ("|*KtmNo|", LayerNumber(layer)),
                ("|*zeminUSCS|", layer.SoilCode),
                ("|*sptN60Ort|", FormatAverage(AverageSptN60(layer))),
                ("|*cu|", FormatRounded(layer.UndrainedStrength)),
                ("|*cuTm2|", FormatRounded(layer.UndrainedStrength / Birim.Gm)),
                ("|*cuOto|", CorrelationMethodLabel(layer, "cu"))
            });
        }

        /// <summary>
        /// Cohesion is written both multiplied by Birim.Gm under cKpa and as stored under c; the
        /// method label is looked up with the "c" key.
        /// </summary>
        internal Dictionary<string, string> CohesionRow(SoilLayer layer)
        {
            return CreateRow(new[]
            {
                ("|*KtmNo|", LayerNumber(layer)),
                ("|*zeminUSCS|", layer.SoilCode),
                ("|*cu|", FormatRounded(layer.UndrainedStrength)),
                ("|*cKpa|", FormatRounded(layer.Cohesion * Birim.Gm)),
                ("|*c|", FormatRounded(layer.Cohesion)),
                ("|*cOto|", CorrelationMethodLabel(layer, "c"))
            });
        }

        internal Dictionary<string, string> ElasticModulusRow(SoilLayer layer)
        {
            return CreateRow(new[]
            {
                ("|*KtmNo|", LayerNumber(layer)),
                ("|*zeminUSCS|", layer.SoilCode),
                ("|*sptN60Ort|", FormatAverage(AverageSptN60(layer))),
                ("|*PIz|", FormatPlasticityIndex(layer.PlasticityIndex)),
                ("|*E|", FormatRounded(layer.ElasticModulus)),
                ("|*eOto|", CorrelationMethodLabel(layer, "e"))
            });
        }

        /// <summary>
        /// The plasticity index is stored as text, so it is parsed first; the F2 correlation is
        /// shown only for a positive parsed value, otherwise an em dash.
        /// </summary>
        internal Dictionary<string, string> MvCorrelationRow(SoilLayer layer)
        {
            decimal plasticityIndex = ParseDecimal(layer.PlasticityIndex);
            return CreateRow(new[]
            {
                ("|*mvKKN|", LayerNumber(layer)),
                ("|*mvKZ|", layer.SoilCode),
                ("|*mvKOS|", FormatAverage(AverageSptN(layer))),
                ("|*mvKPI|", FormatPlasticityIndex(layer.PlasticityIndex)),
                ("|*mvKF2|", plasticityIndex > 0m ? FormatRounded(CorrelationF2FromPi(plasticityIndex)) : "—"),
                ("|*mvKMV|", FormatCompressibility(layer.VolumetricCompressibility))
            });
        }

        /// <summary>
        /// A blank plasticity-index string prints as an em dash; otherwise the text is written
        /// exactly as entered.
        /// </summary>
        internal Dictionary<string, string> CompressionIndexRow(SoilLayer layer)
        {
            return CreateRow(new[]
            {
                ("|*cccrKKN|", LayerNumber(layer)),
                ("|*cccrZMN|", layer.SoilCode),
                ("|*cccrPI|", string.IsNullOrWhiteSpace(layer.PlasticityIndex) ? "—" : layer.PlasticityIndex),
                ("|*cccrSPTN|", FormatSptCount(AverageSptN(layer))),
                ("|*cccrWN|", FormatValue(layer.WaterContent)),
                ("|*cccrCC|", FormatValue(layer.CompressionIndex)),
                ("|*cccrCR|", FormatValue(layer.RecompressionIndex)),
                ("|*cccrE0|", FormatValue(layer.VoidRatio))
            });
        }

        /// <summary>
        /// Liquid limit, plastic limit and plasticity index are text fields shown verbatim, with an
        /// em dash when blank; the numeric fields go through FormatValue.
        /// </summary>
        internal Dictionary<string, string> IndexPropertiesRow(SoilLayer layer)
        {
            return CreateRow(new[]
            {
                ("|*KtmNo|", LayerNumber(layer)),
                ("|*Zemin|", layer.SoilCode),
                ("|*Kot1|", FormatElevation(layer.TopElevation)),
                ("|*kot2|", FormatElevation(layer.BottomElevation)),
                ("|*dg_bha|", FormatValue(layer.NaturalUnitWeight)),
                ("|*dy_bha|", FormatValue(layer.SaturatedUnitWeight)),
                ("|*Wn|", FormatValue(layer.WaterContent)),
                ("|*LL|", string.IsNullOrWhiteSpace(layer.LiquidLimit) ? "—" : layer.LiquidLimit),
                ("|*PL|", string.IsNullOrWhiteSpace(layer.PlasticLimit) ? "—" : layer.PlasticLimit),
                ("|*PIz|", string.IsNullOrWhiteSpace(layer.PlasticityIndex) ? "—" : layer.PlasticityIndex),
                ("|*IDI|", FormatValue(layer.FineContent))
            });
        }

        internal Dictionary<string, string> StrengthParametersRow(SoilLayer layer)
        {
            // Shear modulus follows G = E / (2(1 + ν)), and the 0.000001 floor keeps the divisor
            // away from zero or below. For example, E = 20000 and ν = 0.3 give about 7692.31.
            decimal shearModulus = layer.ElasticModulus / Math.Max(0.000001m, 2m * (1m + layer.PoissonRatio));
            return CreateRow(new[]
            {
                ("|*KtmNo|", LayerNumber(layer)),
                ("|*Zemin|", layer.SoilCode),
                ("|*fi|", FormatRounded(layer.FrictionAngle)),
                ("|*c|", FormatValue(layer.Cohesion)),
                ("|*cu|", FormatValue(layer.UndrainedStrength)),
                ("|*E|", FormatValue(layer.ElasticModulus)),
                ("|*P|", FormatValue(layer.PoissonRatio)),
                ("|*Mv|", FormatValue(layer.VolumetricCompressibility)),
                ("|*G|", FormatValue(shearModulus))
            });
        }

        /// <summary>
        /// The index is zero-based, so index 0 is labelled "SPT-1". The measured count text comes
        /// from SptRefuGosterim.EtkinNMetni using the refusal flag and RawN, and the correction
        /// factors and stresses come straight from the calculation.
        /// </summary>
        internal Dictionary<string, string> SptCorrectionRow(SptRecord record, int index)
        {
            SptCalculation spt = form.CalculateSptAtDepth(record.Elevation, record.N, record.Refusal);
            return CreateRow(new[]
            {
                ("|*SPTNO|", $"SPT-{index + 1}"),
                ("|*kot|", FormatElevation(record.Elevation)),
                ("|*Nt|", SptRefuGosterim.EtkinNMetni(record.Refusal, (decimal)spt.RawN)),
                ("|*cr_|", FormatValue(spt.Cr)),
                ("|*Cs_|", FormatValue(spt.Cs)),
                ("|*cb_|", FormatValue(spt.Cb)),
                ("|*ce_|", FormatValue(spt.Ce)),
                ("|*cn_|", FormatValue(spt.Cn)),
                ("|*top_ger|", FormatValue(spt.TotalStress)),
                ("|*efekt_ger|", FormatValue(spt.EffectiveStress)),
                ("|*N60_|", FormatValue(spt.N60)),
                ("|*N160_|", FormatValue(spt.N1_60))
            });
        }

        /// <summary>
        /// Shows the fines adjustment: N1_60 together with fines content, alpha and beta leads to
        /// N1_60F.
        /// </summary>
        internal Dictionary<string, string> SptFinesCorrectionRow(SptRecord record, int index)
        {
            SptCalculation spt = form.CalculateSptAtDepth(record.Elevation, record.N, record.Refusal);
            return CreateRow(new[]
            {
                ("|*SPTNO|", $"SPT-{index + 1}"),
                ("|*kot|", FormatElevation(record.Elevation)),
                ("|*N160_|", FormatValue(spt.N1_60)),
                ("|*IDI2|", FormatValue(spt.FineContent)),
                ("|*IDI_a|", FormatValue(spt.Alpha)),
                ("|*IDI_b|", FormatValue(spt.Beta)),
                ("|*N160F_|", FormatValue(spt.N1_60F))
            });
        }

        internal decimal RecordN60(SptRecord record)
        {
            return form.CalculateSptAtDepth(record.Elevation, record.N, record.Refusal).N60;
        }

        /// <summary>
        /// CRR scaled by Cm, and the resistance τ, are shown only when CrrApplicable is set, and
        /// the safety factor only when FsApplicable is set; otherwise an em dash appears. The
        /// result text "Sıvılaşma riski" is relabelled "Sıvılaşma VAR", and any other result passes
        /// through unchanged.
        /// </summary>
        internal Dictionary<string, string> LiquefactionRow(SptRecord record, int index)
        {
            SptCalculation spt = form.CalculateSptAtDepth(record.Elevation, record.N, record.Refusal);
            decimal crrM = spt.CrrApplicable ? spt.Crr * spt.Cm : 0m;
            // Compares by exact string equality, so any other spelling of the risk text passes
            // through unchanged.
            string status = spt.Result == "Sıvılaşma riski" ? "Sıvılaşma VAR" : spt.Result;
            return CreateRow(new[]
            {
                ("|*SPT|", $"SPT-{index + 1}"),
                ("|*N160_F|", FormatValue(spt.N1_60F)),
                ("|*SPT_KOT|", FormatElevation(record.Elevation)),
                ("|*CRRM|", spt.CrrApplicable ? FormatValue(crrM) : "—"),
                ("|*SIGMA_E|", FormatValue(spt.EffectiveStress)),
                ("|*SIGMA|", FormatValue(spt.TotalStress)),
                ("|*RD|", FormatValue(spt.Rd)),
                ("|*TO|", spt.CrrApplicable ? FormatValue(spt.TauResistance) : "—"),
                ("|*TO_DEPREM|", FormatValue(spt.TauEarthquake)),
                ("|*SIVILASMA|", spt.FsApplicable ? FormatValue(spt.SafetyFactor) : "—"),
                ("|*DURUM|", status),
                ("|*ZEMIN_CINSI|", spt.SoilCode),
                ("|*YASS_VAR|", GroundWaterFor(project, borehole).Item1 || record.Elevation <= GroundWaterFor(project, borehole).Item2 ? "Yok" : "Var"),
                ("|*PI|", form.GetLayerPlasticityIndex(record.Elevation)),
                ("|*INFO|", spt.Explanation)
            });
        }

        /// <summary>
        /// State is "Belirlenmedi" when no preconsolidation pressure is set (zero or less).
        /// Otherwise it is "NC" when that pressure does not exceed the scaled mid-depth stress, and
        /// "OC" when it does; for example, stress 100 with pressure 150 gives OC. Column cccr6 is
        /// thickness, bottom minus top.
        /// </summary>
        internal Dictionary<string, string> ConsolidationRow(SoilLayer layer)
        {
            decimal midDepth = (layer.TopElevation + layer.BottomElevation) / 2m;
            decimal stressKpa = form.CalculateVerticalStresses(midDepth).Item3 * Birim.Gm;
            string state = layer.PreconsolidationPressure <= 0m ? "Belirlenmedi" : layer.PreconsolidationPressure <= stressKpa ? "NC" : "OC";
            return CreateRow(new[]
            {
                ("|*cccr1|", LayerNumber(layer)),
                ("|*cccr2|", layer.SoilCode),
                ("|*cccr3|", state),
                ("|*cccr4|", FormatElevation(layer.TopElevation)),
                ("|*cccr5|", FormatElevation(layer.BottomElevation)),
                ("|*cccr6|", FormatValue(layer.BottomElevation - layer.TopElevation)),
                ("|*cccr7|", FormatValue(layer.CompressionIndex)),
                ("|*cccr8|", FormatValue(layer.RecompressionIndex)),
                ("|*cccr9|", FormatValue(layer.VoidRatio)),
                ("|*cccr10|", FormatRounded(layer.PreconsolidationPressure))
            });
        }
    }

    /// <summary>
    /// Holds the row lists and thresholds the report table builders share. The list fields must be
    /// created before AddElogLine or AddAfadLevelRows append to them.
    /// </summary>
    private sealed class ReportTableContext
    {
        public List<Dictionary<string, string>> elogLineRows;
        public PressuremeterResult pressuremeter;
        public decimal foundationDepth;
        public decimal raporEtkinSinir;
        public List<Dictionary<string, string>> ddRowsA;
        public List<Dictionary<string, string>> ddRowsB;

        /// <summary>
        /// A point pair is usable only when both indices lie inside state.labPoints and differ.
        /// Otherwise all four pressure and void-ratio cells show em dashes, but the row is still
        /// added with its name and result text.
        /// </summary>
        internal void AddElogLine(string name, int p1, int p2, string resultText, ref ElogLabState state)
        {
            bool valid = p1 >= 0 && p2 >= 0 && p1 < state.labPoints.Count && p2 < state.labPoints.Count && p1 != p2;
            elogLineRows.Add(CreateRow(new[]
            {
                ("|*elogSelLine|", name),
                ("|*elogSelP1|", valid ? FormatValue(LabPointPressure(p1, ref state)) : "—"),
                ("|*elogSelE1|", valid ? FormatValue(LabPointVoidRatio(p1, ref state)) : "—"),
                ("|*elogSelP2|", valid ? FormatValue(LabPointPressure(p2, ref state)) : "—"),
                ("|*elogSelE2|", valid ? FormatValue(LabPointVoidRatio(p2, ref state)) : "—"),
                ("|*elogSelResult|", resultText)
            }));
        }

        internal bool IsSelectedProfile(PressuremeterProfile item)
        {
            return item.Name.Equals(pressuremeter.SelectedProfileName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A layer counts as influenced when it overlaps the open band between foundationDepth and
        /// raporEtkinSinir. Touching either edge is not enough. IsInfluencedTableLayer applies the
        /// identical test.
        /// </summary>
        internal bool IsInfluencedLayer(SoilLayer item)
        {
            return item.BottomElevation > foundationDepth && item.TopElevation < raporEtkinSinir;
        }

        internal bool IsInfluencedTableLayer(SoilLayer item)
        {
            return item.BottomElevation > foundationDepth && item.TopElevation < raporEtkinSinir;
        }

        /// <summary>
        /// Unselected levels add nothing. A selected level adds one row to each of ddRowsA and
        /// ddRowsB, so both lists stay the same length. A TL of zero or less is shown as 6.
        /// </summary>
        internal void AddAfadLevelRows(string level, AfadLevelParameters d, bool selected)
        {
            if (!selected)
            {
                return;
            }

            ddRowsA.Add(CreateRow(new[]
            {
                ("|*ddALvl|", level),
                ("|*ddASs|", FormatValue(d.Ss)),
                ("|*ddAS1|", FormatValue(d.S1)),
                ("|*ddAFs|", FormatValue(d.Fs)),
                ("|*ddAF1|", FormatValue(d.F1)),
                ("|*ddASds|", FormatValue(d.Sds)),
                ("|*ddASd1|", FormatValue(d.Sd1))
            }));
            ddRowsB.Add(CreateRow(new[]
            {
                ("|*ddBLvl|", level),
                ("|*ddBPga|", FormatValue(d.Pga)),
                ("|*ddBPgv|", FormatValue(d.Pgv)),
                ("|*ddBTa|", FormatValue(d.Ta)),
                ("|*ddBTb|", FormatValue(d.Tb)),
                ("|*ddBTl|", FormatValue(d.Tl <= 0m ? 6m : d.Tl))
            }));
        }
    }

    private sealed class BearingCheckContext
    {
        public decimal foundationDepth;
        public ProjectData project;
        public decimal checkPressure;

        /// <summary>
        /// Half-open test, so a foundation depth equal to a layer's bottom selects the layer below
        /// it.
        /// </summary>
        internal bool ContainsFoundation(SoilLayer x)
        {
            return foundationDepth >= x.TopElevation && foundationDepth < x.BottomElevation;
        }

        internal bool IsSelectedProfile(PressuremeterProfile x)
        {
            return x.Name.Equals(project.Pressuremeter.SelectedProfileName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns an empty string for zero or negative capacity, which also avoids dividing by
        /// zero. Above capacity, the text reports the ratio and the percent excess. For example,
        /// 300 against 250 gives ratio 1,20 and %20 aşım under tr-TR, which uses a comma separator.
        /// </summary>
        internal string CapacityVerdict(decimal capacity)
        {
            if (capacity <= 0m)
            {
                return string.Empty;
            }

            var culture = CultureInfo.GetCultureInfo("tr-TR");
            decimal ratio = checkPressure / capacity;
            if (!(checkPressure <= capacity))
            {
                return $"taşıma gücü kapasitesi yetersizdir (q/qt = {ratio.ToString("0.00", culture)}, %{((ratio - 1m) * 100m).ToString("0", culture)} aşım).";
            }
            return "taşıma gücü kapasitesi yeterlidir (q/qt = " + ratio.ToString("0.00", culture) + ").";
        }
    }

    /// <summary>
    /// Maps decimal values to the plot, with zero at the left and top edges. maxV and maxD must be
    /// non-zero, because decimal division by zero throws.
    /// </summary>
    private sealed class StressChartContext
    {
        public RectangleF plot;
        public decimal maxV;
        public decimal maxD;

        internal float MapX(decimal v)
        {
            return plot.Left + (float)(v / maxV) * plot.Width;
        }

        internal float MapY(decimal d)
        {
            return plot.Top + (float)(d / maxD) * plot.Height;
        }

        /// <summary>
        /// In the tuple, Item1 is the vertical coordinate and Items 2–4 are three alternative
        /// horizontal values. The boolean fifth item is not read here.
        /// </summary>
        internal PointF FirstValuePoint((decimal, decimal, decimal, decimal, bool) x)
        {
            return new PointF(MapX(x.Item2), MapY(x.Item1));
        }

        internal PointF SecondValuePoint((decimal, decimal, decimal, decimal, bool) x)
        {
            return new PointF(MapX(x.Item3), MapY(x.Item1));
        }

        internal PointF ThirdValuePoint((decimal, decimal, decimal, decimal, bool) x)
        {
            return new PointF(MapX(x.Item4), MapY(x.Item1));
        }
    }

    /// <summary>
    /// Maps log10 pressure on the x axis and void ratio on the y axis into the plot, with maxE at
    /// the top. minX and maxX are already in log10 units.
    /// </summary>
    private sealed class ElogChartContext
    {
        public RectangleF plot;
        public double minX;
        public double maxX;
        public double maxE;
        public double minE;
        public Graphics g;
        public List<AnalysisMath.ConsolidationCurvePoint> points;
        public PointF[] curve;
        public Font smallFont;

        internal float MapX(double x)
        {
            return plot.Left + (float)((x - minX) / (maxX - minX) * plot.Width);
        }

        internal float MapY(double y)
        {
            return plot.Top + (float)((maxE - y) / (maxE - minE) * plot.Height);
        }

        /// <summary>
        /// Takes log10 of the pressure before mapping, so a non-positive pressure yields a
        /// non-finite coordinate.
        /// </summary>
        internal PointF ToPoint(AnalysisMath.ConsolidationCurvePoint point)
        {
            return new PointF(MapX(Math.Log10((double)point.PressureKpa)), MapY((double)point.VoidRatio));
        }

        /// <summary>
        /// Evaluates e = slope·x + intercept at both x bounds and draws across the whole plot
        /// width.
        /// </summary>
        internal void DrawLine(Pen pen, decimal slope, decimal intercept)
        {
            double startE = (double)(slope * (decimal)minX + intercept);
            double endE = (double)(slope * (decimal)maxX + intercept);
            g.DrawLine(pen, MapX(minX), MapY(startE), MapX(maxX), MapY(endE));
        }

        /// <summary>
        /// Fits e = slope·log10(p) + intercept through two curve points. It returns null for a bad
        /// or repeated index, or for pressures whose logs coincide. For example, (100, 0.9) and
        /// (1000, 0.6) give slope −0.3 and intercept 1.5.
        /// </summary>
        internal (decimal, decimal)? LineThrough(int first, int second)
        {
            if (first < 0 || second < 0 || first >= points.Count || second >= points.Count || first == second)
            {
                return null;
            }

            double logFirst = Math.Log10((double)points[first].PressureKpa);
            double logSecond = Math.Log10((double)points[second].PressureKpa);
            if (Math.Abs(logSecond - logFirst) < 1e-12)
            {
                return null;
            }

            double slope = ((double)points[second].VoidRatio - (double)points[first].VoidRatio) / (logSecond - logFirst);
            double intercept = (double)points[first].VoidRatio - slope * logFirst;
            return ((decimal)slope, (decimal)intercept);
        }

        /// <summary>
        /// The index refers to the already mapped curve array, not points. The marker is a 20-pixel
        /// circle centred on the point, with the translated label offset to its lower right.
        /// </summary>
        internal void MarkPoint(int index, string label, Pen pen, Brush brush)
        {
            if (index < 0 || index >= curve.Length)
            {
                return;
            }

            PointF point = curve[index];
            g.DrawEllipse(pen, point.X - 10f, point.Y - 10f, 20f, 20f);
            g.DrawString(OrtakDil.Metin(label), smallFont, brush, point.X + 10f, point.Y + 4f);
        }
    }

    private sealed class CorrelationChartContext
    {
        public decimal xMin;
        public decimal xMax;
        public RectangleF plot;
        public decimal yMax;
        public decimal yMin;
        public Func<decimal, decimal> curve;

        /// <summary>
        /// Spreads samples linearly over the x range in hundredths, so i = 0 gives xMin and i = 100
        /// gives xMax. For example, with a range of 0 to 50, i = 40 gives 20.
        /// </summary>
        internal decimal SampleX(int i)
        {
            return xMin + (xMax - xMin) * i / 100m;
        }

        /// <summary>
        /// There is no guard here, so xMin equal to xMax throws a decimal division error.
        /// </summary>
        internal float MapX(decimal x)
        {
            return plot.Left + (float)((x - xMin) / (xMax - xMin) * (decimal)plot.Width);
        }

        /// <summary>
        /// The y axis is inverted, with yMax at the top. The 0.000001 floor prevents a zero divisor
        /// when yMax equals yMin.
        /// </summary>
        internal float MapY(decimal y)
        {
            return plot.Top + (float)((yMax - y) / Math.Max(0.000001m, yMax - yMin) * (decimal)plot.Height);
        }

        internal PointF ToPoint(decimal x)
        {
            return new PointF(MapX(x), MapY(curve(x)));
        }
    }

    private sealed class BasementPressureContext
    {
        public ProjectData project;
        public int behavior;
        public decimal h;
        public decimal effectiveOverburden;
        public (bool, decimal) groundwater;
        public decimal yass;
        public decimal gammaWater;
        public decimal dsu;
        public decimal kh;
        public List<BasementPressurePoint> points;
        public decimal dynamicSoil;

        /// <summary>
        /// Inclusive at both ends, so a foundation depth lying exactly on a shared boundary
        /// satisfies two adjacent layers.
        /// </summary>
        internal bool ContainsFoundation(SoilLayer x)
        {
            return project.Building.FoundationDepth >= x.TopElevation && project.Building.FoundationDepth <= x.BottomElevation;
        }

        /// <summary>
        /// Builds one pressure point at a depth. The soil coefficient depends on behavior: mode 1
        /// uses 0.20 within the top fifth of h and 0.30 below it, mode 2 uses 0.30, and any other
        /// value uses 0.20. Static soil pressure and dynamicSoil come from fields, so they are the
        /// same at every depth; only the water terms vary.
        /// </summary>
        internal void AddPoint(decimal depth)
        {
            decimal coefficient;
            switch (behavior)
            {
                case 1:
                    coefficient = depth <= 0.20m * h ? 0.20m : 0.30m;
                    break;
                case 2:
                    coefficient = 0.30m;
                    break;
                default:
                    coefficient = 0.20m;
                    break;
            }

            decimal staticSoil = coefficient * effectiveOverburden;
            // Water height is zero when groundwater.Item1 is set; otherwise it is the depth below
            // yass, never negative.
            decimal waterHeight = groundwater.Item1 ? 0m : Math.Max(0m, depth - yass);
            decimal staticWater = gammaWater * waterHeight;
            // The dynamic water term is 0.875·kh·γw·√(hw·dsu), and it is skipped when either
            // height is non-positive. For example, kh 0.2, γw 10, hw 4 and dsu 9 give
            // 0.875·0.2·10·6 = 10.5.
            decimal dynamicWater = waterHeight <= 0m || dsu <= 0m
                ? 0m
                : 0.875m * kh * gammaWater * (decimal)Math.Sqrt((double)(waterHeight * dsu));
            points.Add(new BasementPressurePoint(depth, staticSoil, staticWater, staticSoil + staticWater, dynamicSoil, dynamicWater, dynamicSoil + dynamicWater));
        }
    }

    private sealed partial class BasementChartContext
    {
        public int mode;
        public Rectangle plot;
        public decimal maxPressure;
        public BasementReportSnapshot snapshot;
        public Graphics g;
        public Font smallFont;

        /// <summary>
        /// Chooses the pressure the chart plots. Mode 1 uses the largest static value, mode 2
        /// dynamic soil, mode 3 dynamic water, and any other mode the largest dynamic value.
        /// </summary>
        internal decimal PressureFor(BasementPressurePoint p)
        {
            decimal value;
            switch (mode)
            {
                case 1:
                    value = Math.Max(p.StaticCombined, Math.Max(p.StaticSoil, p.StaticWater));
                    break;
                case 2:
                    value = p.DynamicSoil;
                    break;
                case 3:
                    value = p.DynamicWater;
                    break;
                default:
                    value = Math.Max(p.DynamicCombined, Math.Max(p.DynamicSoil, p.DynamicWater));
                    break;
            }
            return value;
        }
    }
}
