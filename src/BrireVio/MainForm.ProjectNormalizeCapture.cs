/*
 * Brings a project loaded from disk into a consistent shape, and copies the form's current control
 * values back into the in-memory project. NormalizeLoadedProject is static and works only on the
 * ProjectData it is given. It raises the schema version, fills null sections and lists with empty
 * defaults, repairs non-positive dimensions and scales, and runs migrations gated on the schema
 * version read before it was raised. CaptureScreenToProject goes the other way, writing controls
 * into _project and the current borehole. Both derive the project-level SPT and trial-pit flags
 * from all boreholes by the same rule.
 */
using QuadeLin.Ortak;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BrireVio.Models;

namespace BrireVio;

public partial class MainForm : Form
{
    /// <summary>
    /// Safe to run on any deserialized project. Every later step assumes the null checks that come
    /// before it, so inserting new defaults after their first use would bring back null
    /// dereferences.
    /// </summary>
    private static void NormalizeLoadedProject(ProjectData project)
    {
        // The original version is kept because the next line raises SchemaVersion to at least 26.
        // Every later version check (below 34, below 25, below 4) must compare against this
        // captured value, not the raised one.
        var schemaVersionAtLoad = project.SchemaVersion;
        project.SchemaVersion = Math.Max(26, project.SchemaVersion);
        project.Site ??= new SiteInfo();
        project.Building ??= new BuildingInfo();
        // The comparison ignores case, so any casing of "Mütemadi" becomes "Sürekli". This runs
        // before the foundation-type check further down, so such projects also get manual gross
        // pressure.
        if (string.Equals(project.Building.FoundationType, "Mütemadi", StringComparison.OrdinalIgnoreCase))
            project.Building.FoundationType = "Sürekli";
        // A non-positive foundation width falls back to the building short side, floored at 0.01.
        // For example, ShortSide 0 gives 0.01.
        if (project.Building.FoundationShortSide <= 0)
            project.Building.FoundationShortSide = Math.Max(
                0.01m, project.Building.ShortSide);
        // The long side is never allowed below the (already repaired) short side. For example,
        // FoundationShortSide 12 with LongSide 10 gives 12.
        if (project.Building.FoundationLongSide <= 0)
            project.Building.FoundationLongSide = Math.Max(
                project.Building.FoundationShortSide, project.Building.LongSide);
        // The diameter is derived from the rectangle's area: D = sqrt(4·B·L/π). For example, B=2
        // and L=3 give an area of 6 and D ≈ sqrt(7.639) ≈ 2.764. The area is floored at 0.0001 so
        // the square root never sees zero.
        if (project.Building.CircularFoundationDiameter <= 0)
        {
            var circularArea = Math.Max(0.0001m, project.Building.FoundationShortSide * project.Building.FoundationLongSide);
            project.Building.CircularFoundationDiameter = (decimal)Math.Sqrt((double)(4m * circularArea / 3.14159265358979m));
        }
        project.Soil ??= new SoilSettings();
        project.Settings ??= new ProjectSettings();
        project.Settings.YonetmelikDuzelt();

        // The migration runs only for files older than schema 34. It comes after Settings is
        // guaranteed non-null and before the Report defaults.
        if (schemaVersionAtLoad < 34)
            HesapKutugu.EskiDosyayiGocur(project);
        project.Report ??= new ReportConfiguration();
        // SelectedSections is passed through SecmeliRaporZorunlu.Zorla right after Report is
        // guaranteed. A separate null default for the list is applied again further down.
        project.Report.SelectedSections = SecmeliRaporZorunlu.Zorla(
            project.Report.SelectedSections);

        project.Building.FoundationPlanGeometryMode ??= "Project";
        project.Building.FoundationPlanDxfName ??= string.Empty;
        project.Building.FoundationPlanPolygon ??= [];
        project.Settings.ElasticSettlementModulusMode ??= "DirectEs";
        project.Settings.SoilFlexibilityModel ??= "LayeredIntegration";

        project.BearingCapacity ??= new BearingCapacitySettings();
        project.Settlement ??= new SettlementSettings();
        // The type is trimmed and compared case-sensitively, unlike the case-insensitive
        // "Mütemadi" check above. A null type becomes empty and matches none of the three names.
        var foundationType = (project.Building.FoundationType ?? string.Empty).Trim();
        // For these three foundation types, manual gross pressure is forced on at every load,
        // whatever the file stored.
        if (foundationType == "Tekil" || foundationType == "Sürekli" || foundationType == "Dairesel Tekil")
            project.Settlement.UseManualGrossPressure = true;
        project.Sliding ??= new SlidingSettings();
        project.Subgrade ??= new SubgradeSettings();
        project.Pressuremeter ??= new PressuremeterResult();
        project.RockBearing ??= new RockBearingResult();
        project.HydrostaticUplift ??= new HydrostaticUpliftResult();
        project.TwoDSettlement ??= new TwoDSettlementResult();
        project.TwoDSettlement.Points ??= new List<TwoDSettlementPointResult>();
        project.TwoDSettlement.StructuralReactionDxfName ??= string.Empty;
        project.TwoDSettlement.StructuralReactionExcelName ??= string.Empty;
        project.TwoDSettlement.StructuralReactionCombination ??= string.Empty;
        project.TwoDSettlement.StructuralReactionFloor ??= string.Empty;
        project.TwoDSettlement.StructuralReactionCompressionConvention ??= string.Empty;
        project.TwoDSettlement.StructuralReactionMomentConvention ??= string.Empty;
        project.TwoDSettlement.StructuralReactionForceUnit ??= string.Empty;
        project.TwoDSettlement.StructuralReactionMomentUnit ??= string.Empty;
        // A zero or negative unit scale would wipe out or flip every imported reaction, so it is
        // reset to 1 (no conversion). The moment scale below follows the same rule.
        if (project.TwoDSettlement.StructuralReactionForceScaleToTf <= 0m)
            project.TwoDSettlement.StructuralReactionForceScaleToTf = 1m;
        if (project.TwoDSettlement.StructuralReactionMomentScaleToTfm <= 0m)
            project.TwoDSettlement.StructuralReactionMomentScaleToTfm = 1m;
        project.TwoDSettlement.StructuralReactionDxfUnit ??= string.Empty;
        project.TwoDSettlement.StructuralReactionFoundationLayer ??= string.Empty;
        project.TwoDSettlement.StructuralReactionFoundationSelectionMethod ??= string.Empty;
        project.TwoDSettlement.StaleReason ??= string.Empty;
        project.TwoDSettlement.InputFingerprint ??= string.Empty;
        project.TwoDSettlement.InputFingerprintAlgorithm ??= "SHA256/2D-v1";
        project.TwoDSettlement.SolverVersion ??= string.Empty;
        project.TwoDSettlement.FiniteRaftRigidityAssumption ??= string.Empty;
        project.TwoDSettlement.ConsolidationNetPressureRule ??= string.Empty;
        // Each reaction element's Footprint is also defaulted, because elements can deserialize
        // with a null list even when the outer list exists.
        project.TwoDSettlement.StructuralReactionElements ??= new List<TwoDStructuralReactionElement>();
        foreach (var reactionElement in project.TwoDSettlement.StructuralReactionElements)
            reactionElement.Footprint ??= new List<FoundationPlanPoint>();

        // Results calculated before schema 25 have no input fingerprint (it was just defaulted to
        // empty). They are flagged stale with a reason so the user must recompute rather than
        // trust them.
        if (schemaVersionAtLoad < 25 && project.TwoDSettlement.Calculated)
        {
            project.TwoDSettlement.IsStale = true;
            project.TwoDSettlement.StaleReason = "Eski proje 2B sonuçlarında giriş parmak izi bulunmuyor; yeniden hesaplama gerekir.";
        }

        project.RetainingStructures ??= new RetainingStructures.RetainingModuleData();
        // The defaults take Sds as a double. This requires Soil to be non-null, which was ensured
        // above.
        project.RetainingStructures.EnsureDefaults((double)project.Soil.Sds);

        project.Report ??= new ReportConfiguration();
        project.Report.General ??= new ReportGeneralSettings();
        project.Report.Attachments ??= new ReportAttachmentSettings();
        project.Report.Attachments.LaboratoryImagePaths ??= [];
        project.EmbeddedImages ??= [];
        // KimlikSagla runs outside the try, so its exceptions still propagate. Any exception from
        // Coz is discarded, and loading continues with whatever state Coz left behind.
        BrireVio.Models.ProjeGorselleri.KimlikSagla(project);
        try
        {
            BrireVio.Models.ProjeGorselleri.Coz(project);
        }
        catch
        {
        }
        project.Report.Afad ??= new AfadReportSettings();
        project.Report.BoreholeDepth ??= new BoreholeDepthReportSettings();
        project.Report.SelectedSections ??= [];
        project.Report.DeselectedSections ??= [];

        project.Boreholes ??= [];
        project.BoreholeSections ??= [];
        project.Soil.VsProfile ??= [];
        project.Pressuremeter.TestPoints ??= [];
        project.Pressuremeter.Profiles ??= [];
        // Each profile's TestPoints list is defaulted before the profile count is checked, so
        // later code can iterate every profile.
        foreach (var profile in project.Pressuremeter.Profiles)
            profile.TestPoints ??= [];
        // When there are no profiles but flat test points exist, one profile is built from the
        // flat data. Each point is copied into a new object, and the profile-level results are
        // carried over. Boreholes may still be empty here, since the default borehole is added
        // only below, so the borehole name then falls back to "SK-1".
        if (project.Pressuremeter.Profiles.Count == 0 && project.Pressuremeter.TestPoints.Count > 0)
            project.Pressuremeter.Profiles.Add(new PressuremeterProfile
            {
                Name = string.IsNullOrWhiteSpace(project.Pressuremeter.SelectedProfileName) ? "PT-1" : project.Pressuremeter.SelectedProfileName,
                BoreholeName = project.Boreholes.FirstOrDefault()?.Name ?? "SK-1",
                TestPoints = project.Pressuremeter.TestPoints.Select(point => new PressuremeterTestPoint
                {
                    Name = point.Name,
                    Depth = point.Depth,
                    Em = point.Em,
                    Pln = point.Pln,
                    Pl = point.Pl
                }).ToList(),
                EquivalentLimitPressure = project.Pressuremeter.EquivalentLimitPressure,
                BearingFactor = project.Pressuremeter.BearingFactor,
                UltimateResistance = project.Pressuremeter.UltimateResistance,
                DesignResistance = project.Pressuremeter.DesignResistance,
                MenardSettlementCm = project.Pressuremeter.MenardSettlementCm
            });
        // At least one borehole is guaranteed. This keeps the project-level flag derivation below
        // from always yielding false.
        if (project.Boreholes.Count == 0)
            project.Boreholes.Add(new BoreholeData { Name = "SK-1" });
        foreach (var borehole in project.Boreholes)
        {
            // Files before schema 4 held the SPT and trial-pit flags only at project level, so
            // they are copied into each borehole. A trial pit is kept only when SPT is marked not
            // performed.
            if (schemaVersionAtLoad < 4)
            {
                borehole.SptNotPerformed = project.Soil.SptNotPerformed;
                borehole.TrialPit = project.Soil.TrialPit && borehole.SptNotPerformed;
            }
            borehole.Layers ??= [];
            borehole.SptRecords ??= [];
            // A borehole marked without SPT keeps no SPT records, even if the file contained some.
            if (borehole.SptNotPerformed)
                borehole.SptRecords.Clear();
            borehole.AnalysisResult ??= new BoreholeAnalysisResult();
            // The layers are normalized before the per-layer pass, so the lithology lookup sees
            // the list as this call leaves it.
            SoilLayerRules.NormalizeContinuous(borehole.Layers);
            foreach (var layer in borehole.Layers)
            {
                if (string.IsNullOrWhiteSpace(layer.ConsolidationDrainageCondition))
                    layer.ConsolidationDrainageCondition = "Çift drenaj";
                // Only a SoilCode equal to "Kayaç Birimi" (trimmed, any case) counts as rock. A
                // null SoilCode is not rock.
                bool isRockFlag = string.Equals(layer.SoilCode?.Trim(), "Kayaç Birimi", StringComparison.OrdinalIgnoreCase);
                // Rock layers try the stored id first, then the stored lithology name, then the
                // free-text description. Other layers take the catalog default for their soil
                // code.
                var lithology = isRockFlag
                    ? LithologyCatalog.Find(layer.LithologyId)
                        ?? LithologyCatalog.FindByName(layer.LithologyName)
                        ?? LithologyCatalog.FindByName(layer.Description)
                    : LithologyCatalog.DefaultForSoilCode(layer.SoilCode);
                if (lithology is not null)
                {
                    layer.LithologyId = lithology.Id;
                    layer.LithologyCode = lithology.Code;
                    layer.LithologyName = lithology.Name;
                }
                else if (!isRockFlag)
                {
                    layer.LithologyId = string.Empty;
                    layer.LithologyCode = string.Empty;
                    layer.LithologyName = string.Empty;
                }
            }
        }

        // Each flag is true only if every borehole has it. For example, with two boreholes where
        // only one has SptNotPerformed, both project flags are false. TrialPit requires
        // SptNotPerformed and TrialPit on the same borehole.
        project.Soil.SptNotPerformed = project.Boreholes.Count > 0 && project.Boreholes.All(item => item.SptNotPerformed);
            project.Soil.TrialPit = project.Boreholes.Count > 0 && project.Boreholes.All(item => item.SptNotPerformed && item.TrialPit);
        // A failure in either migration is logged through OrtakSessizHata.Kaydet and swallowed, so
        // the load still finishes.
        try
        {
            project.RockBearing.HoekAlanlariniGocur();
            BrireVio.Models.ModulGuncellik.EskiDamgalariYenile(project);
        }
        catch (Exception ex) { QuadeLin.Ortak.OrtakSessizHata.Kaydet("MainForm.NormalizeLoadedProject", "Modül damgaları yenilenemedi", ex); }
    }

    /// <summary>
    /// Overwrites _project fields from the controls and does not validate them. Text fields are
    /// trimmed, and combo-box text passes through OrtakDil.Geri before being stored.
    /// </summary>
    private void CaptureScreenToProject()
    {
        // Runs first, before any form field is read into the project.
        CommitSptGridToCurrentBorehole();
        _project.Site.ProjectName = txtProjectName.Text.Trim();
        _project.Site.City = txtCity.Text.Trim();
        _project.Site.District = txtDistrict.Text.Trim();
        _project.Site.Neighborhood = txtNeighborhood.Text.Trim();
        _project.Site.Sheet = txtSheet.Text.Trim();
        _project.Site.Block = txtBlock.Text.Trim();
        _project.Site.Parcel = txtParcel.Text.Trim();
        _project.Site.Area = txtArea.Text.Trim();
        _project.Site.ParcelShortEdge = ParseDecimal(txtParcelShortEdge.Text);
        _project.Site.ParcelLongEdge = ParseDecimal(txtParcelLongEdge.Text);
        _project.Site.Latitude = txtLatitude.Text.Trim();
        _project.Site.Longitude = txtLongitude.Text.Trim();
        _project.Site.Slope = OrtakDil.Geri(cmbSlope.Text);
        _project.Site.ZoningInfo = txtZoning.Text.Trim();

        _project.Building.ShortSide = nudShortSide.Value;
        _project.Building.LongSide = nudLongSide.Value;
        _project.Building.FootprintArea = nudFootprint.Value;
        // decimal.ToInt32 truncates toward zero, so a control value of 2.7 would store 2.
        _project.Building.BasementCount = decimal.ToInt32(nudBasement.Value);
        _project.Building.FloorCount = decimal.ToInt32(nudFloorCount.Value);
        _project.Building.FoundationDepth = nudFoundationDepth.Value;
        _project.Building.MaxExcavationDepth = nudMaxExcavation.Value;
        _project.Building.FoundationThickness = nudFoundationThickness.Value;
        _project.Building.BuildingWeight = nudBuildingWeight.Value;
        _project.Building.AutomaticWeight = chkAutomaticWeight.Checked;
        _project.Building.AveragePressure = nudAveragePressure.Value;
        _project.Building.MaximumPressure = nudMaximumPressure.Value;
        _project.Building.FoundationType = OrtakDil.Geri(cmbFoundationType.Text);
        _project.Building.FoundationShortSide = nudFoundationB.Value;
        _project.Building.FoundationLongSide = nudFoundationL.Value;
        _project.Building.CircularFoundationDiameter = nudFoundationDiameter.Value;

        _project.Soil.GroundWaterLevel = nudGwl.Value;
        _project.Soil.NoGroundWater = chkNoGwl.Checked;
        // These two values come from Settings, not from a control on this form.
        _project.Soil.FirstSptElevation = _project.Settings.FirstSptElevation;
        _project.Soil.SptInterval = _project.Settings.SptInterval;
        _project.Soil.FoundationDepth = nudFoundationDepth.Value;
        _project.Soil.Sds = nudSds.Value;
        _project.Soil.Mw = nudMw.Value;
        _project.Soil.BoreholeTopElevation = nudBoreholeTop.Value;
        _project.Soil.BoreholeOffset = nudBoreholeOffset.Value;
        // Borehole-specific fields are written only when a borehole is selected. Otherwise only
        // the project-level Soil copies are updated.
        if (_currentBorehole is not null)
        {
            _currentBorehole.TopElevation = nudBoreholeTop.Value;
            _currentBorehole.SectionDistance = nudBoreholeOffset.Value;
            _currentBorehole.PlanCoordinateSet = chkPlanCoord.Checked;
            _currentBorehole.PlanX = nudPlanX.Value;
            _currentBorehole.PlanY = nudPlanY.Value;
        }
        if (_currentBorehole is not null)
        {
            _currentBorehole.SptNotPerformed = chkSptNotPerformed.Checked;
            // A trial pit is stored only when SPT-not-performed is also checked, matching the rule
            // used at load.
            _currentBorehole.TrialPit = chkSptNotPerformed.Checked && chkTrialPit.Checked;
        }
        // This re-derives the project flags with the same all-boreholes rule as
        // NormalizeLoadedProject, now including the current borehole's new values.
        _project.Soil.SptNotPerformed = _project.Boreholes.Count > 0 && _project.Boreholes.All(item => item.SptNotPerformed);
        _project.Soil.TrialPit = _project.Boreholes.Count > 0 && _project.Boreholes.All(item => item.SptNotPerformed && item.TrialPit);
        _project.Soil.SelectedSiteClass = OrtakDil.Geri(cmbSelectedSiteClass.Text);
        _project.Soil.SiteClassFixed = chkSiteClassFixed.Checked;
        _project.BearingCapacity.CorrectionMethod = OrtakDil.Geri(cmbBearingMethod.Text);
        _project.BearingCapacity.VerticalLoad = nudBearingN.Value;
        // When the matching _tasima…Sifirda flag is set, the stored _tasima…Kullanici value is
        // used instead of the numeric control. The same applies to MomentY and HorizontalLoad.
        _project.BearingCapacity.MomentX = _tasimaMxSifirda ? _tasimaMxKullanici : nudBearingMx.Value;
        _project.BearingCapacity.MomentY = _tasimaMySifirda ? _tasimaMyKullanici : nudBearingMy.Value;
        _project.BearingCapacity.HorizontalLoad = _tasimaHSifirda ? _tasimaHKullanici : nudBearingH.Value;
        _project.BearingCapacity.UseLoadInclination = chkUseLoadInclination.Checked;
        _project.BearingCapacity.UseEffectiveDimensions = chkUseEffectiveDimensions.Checked;
        _project.BearingCapacity.ReduceFrictionAngle = chkReduceBearingPhi.Checked;
        _project.BearingCapacity.ReduceCohesion = chkReduceBearingC.Checked;
        // The φ=0 Nc factor is 5.7 when rdoNc57 is checked and 5.14 otherwise.
        _project.BearingCapacity.PhiZeroNc = rdoNc57.Checked ? 5.7m : 5.14m;
        _project.BearingCapacity.UseManualSurcharge = chkManualBearingSurcharge.Checked;
        _project.BearingCapacity.ManualSurcharge = nudManualBearingSurcharge.Value;
        _project.BearingCapacity.UseTbdySafetyFactor = rdoBearingSafetyTbdy.Checked;
        _project.BearingCapacity.UserSafetyFactor = nudBearingSafetyUser.Value;
        _project.BearingCapacity.OneriKullan = chkOnerilenTasima.Checked;
        _project.BearingCapacity.OnerilenTm2 = nudOnerilenTasima.Value;
        _project.BearingCapacity.OneriGerekce = txtOnerilenGerekce.Text;
        // Inclination in degrees is atan2(H, N), using HorizontalLoad as set just above. For
        // example, H=10 and N=100 give about 5.71°. N is floored at 1e-6, so a zero vertical load
        // with positive H gives nearly 90° instead of dividing by zero.
        _project.BearingCapacity.LoadInclination = (decimal)(Math.Atan2((double)_project.BearingCapacity.HorizontalLoad, Math.Max(1e-6, (double)nudBearingN.Value)) * 180d / Math.PI);
        _project.BearingCapacity.AdhesionRatio = _project.Settings.BearingAdhesionRatio;
        _project.BearingCapacity.HansenAlphaQ = _project.Settings.HansenAlphaQ;
        _project.BearingCapacity.HansenAlphaGamma = _project.Settings.HansenAlphaGamma;
        _project.Settlement.GrossPressure = nudSettlementPressure.Value;
        // Tabla altı toplam yük: brüt − tabla üstü efektif düşey gerilme (CalculateEffectiveVerticalStress ile aynı mantık).
        _project.Settlement.NetPressure = Math.Max(0m, nudSettlementPressure.Value - CalculateEffectiveVerticalStress(nudSoilFoundationDepth.Value));
        _project.Settlement.CompressibleThickness = nudSettlementH.Value;
        _project.Settlement.InfluenceShapeFactor = nudSettlementIs.Value;
        _project.Settlement.EmbedmentFactor = nudSettlementIf.Value;
        _project.Settlement.UseManualGrossPressure = chkManualSettlementPressure.Checked;
        _project.Settlement.UseManualThickness = chkManualSettlementThickness.Checked;
        _project.Settlement.UseWeightedAverageElasticModulus = chkWeightedSettlementE.Checked;
        _project.Settlement.WeightedAverageElasticModulus = nudSettlementE.Value;
        _project.Settlement.WeightedAveragePoissonRatio = nudSettlementNu.Value;
        _project.Settlement.CalculateLiquefactionSettlement = chkLiquefactionSettlements.Checked;
        _project.Sliding.HorizontalLoadX = nudSlidingVx.Value;
        _project.Sliding.HorizontalLoadY = nudSlidingVy.Value;
        _project.Sliding.InterfaceFriction = nudSlidingInterface.Value;
        _project.Sliding.InterfaceCondition = OrtakDil.Geri(cmbSlidingInterface.Text);
        _project.Sliding.UndrainedStrength = nudSlidingCu.Value;
        _project.Sliding.TotalFoundationArea = nudSlidingArea.Value;
        _project.Sliding.Drained = rdoSlidingDrained.Checked;
        // Passive resistance is always switched on here. Its height is the soil foundation depth,
        // floored at zero.
        _project.Sliding.UsePassiveResistance = true;
        _project.Sliding.PassiveHeight = Math.Max(0m, nudSoilFoundationDepth.Value);
        _project.Subgrade.SelectedModulus = nudSelectedSubgrade.Value;
        // The fixed state is read from the button's caption, not from a field. It is true only
        // when the caption maps through OrtakDil.Geri to exactly "SABİTİ KALDIR", so any caption
        // change alters this flag.
        _project.Subgrade.IsSelectedModulusFixed = OrtakDil.Geri(btnFixSubgrade.Text) == "SABİTİ KALDIR";
        _project.Subgrade.UseFixedTerzaghiFactor40 = chkFixedTerzaghi40.Checked;
    }
}
