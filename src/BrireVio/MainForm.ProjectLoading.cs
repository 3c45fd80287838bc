/*
 * Copies a loaded ProjectData into every input control of the main form and then rebuilds the
 * values derived from them. LoadProjectToScreen first closes the engineering modules form and
 * cancels the visual queue. It raises _loading, normalizes the project, and fills the site,
 * building, soil, bearing, settlement, sliding and subgrade controls in that order, so later steps
 * can read geometry and weight already written. Boreholes are bound last, the modules are reset,
 * and a silent recalculation runs after _loading is cleared. The dirty flag is then reset so the
 * freshly loaded state counts as unchanged.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using BrireVio.Models;
using System.Text.Json;
using GeoteknikPro;
using QuadeLin.Ortak;
using QuadeLin.Korelasyon;
namespace BrireVio;

public partial class MainForm : Form
{
    /// <summary>
    /// Dereferences Site, Building, Soil, Settings, BearingCapacity, Settlement, Sliding and
    /// Subgrade without null checks. It also needs at least one borehole whenever no report
    /// borehole is found.
    /// </summary>
    private void LoadProjectToScreen(ProjectData project, string path)
    {
        DisposeEngineeringModulesForm();
        _gorselKuyrugu.IptalEt();
        _loading = true;
        _project = project;
        // Normalization runs before any field is read, so the controls show normalized values
        // rather than the raw file contents.
        NormalizeLoadedProject(_project);
        _currentFilePath = path;
        txtProjectName.Text = project.Site.ProjectName;
        txtCity.Text = project.Site.City;
        txtDistrict.Text = project.Site.District;
        txtNeighborhood.Text = project.Site.Neighborhood;
        txtSheet.Text = project.Site.Sheet;
        txtBlock.Text = project.Site.Block;
        txtParcel.Text = project.Site.Parcel;
        txtArea.Text = project.Site.Area;
        // Zero or negative edges show as an empty box. Positive edges are written in the user's
        // culture, e.g. 12.0 becomes "12" and 12.5 becomes "12.5".
        txtParcelShortEdge.Text = project.Site.ParcelShortEdge > 0m ? project.Site.ParcelShortEdge.ToString("0.##", CultureInfo.CurrentCulture) : string.Empty;
        txtParcelLongEdge.Text = project.Site.ParcelLongEdge > 0m ? project.Site.ParcelLongEdge.ToString("0.##", CultureInfo.CurrentCulture) : string.Empty;
        txtLatitude.Text = project.Site.Latitude;
        txtLongitude.Text = project.Site.Longitude;
        cmbSlope.SelectedItem = project.Site.Slope;
        // A stored value that is not in the list leaves SelectedIndex at -1, so the first entry is
        // used instead. The same fallback is repeated for the other combo boxes.
        if (cmbSlope.SelectedIndex < 0) cmbSlope.SelectedIndex = 0;
        txtZoning.Text = project.Site.ZoningInfo;

        SetNumeric(nudShortSide, project.Building.ShortSide);
        SetNumeric(nudLongSide, project.Building.LongSide);
        // The footprint area is recomputed only after both building sides have been set.
        CalculateFootprintArea();
        SetNumeric(nudBasement, project.Building.BasementCount);
        SetNumeric(nudFloorCount, project.Building.FloorCount);
        SetNumeric(nudFoundationDepth, project.Building.FoundationDepth);
        SetNumeric(nudMaxExcavation, project.Building.MaxExcavationDepth);
        SetNumeric(nudFoundationThickness, project.Building.FoundationThickness);
        SetNumeric(nudBuildingWeight, project.Building.BuildingWeight);
        chkAutomaticWeight.Checked = project.Building.AutomaticWeight;
        // The weight box is editable only in manual mode. In automatic mode the stored weight
        // written just above is replaced by a computed one.
        nudBuildingWeight.Enabled = !chkAutomaticWeight.Checked;
        if (chkAutomaticWeight.Checked) CalculateAutomaticBuildingWeight();
        SetNumeric(nudAveragePressure, project.Building.AveragePressure);
        SetNumeric(nudMaximumPressure, project.Building.MaximumPressure);
        cmbFoundationType.SelectedItem = project.Building.FoundationType;
        if (cmbFoundationType.SelectedIndex < 0) cmbFoundationType.SelectedIndex = 0;
        // A zero foundation width or length falls back to the building's side. A zero diameter
        // falls back to 1.
        SetNumeric(nudFoundationB, project.Building.FoundationShortSide > 0m ? project.Building.FoundationShortSide : project.Building.ShortSide);
        SetNumeric(nudFoundationL, project.Building.FoundationLongSide > 0m ? project.Building.FoundationLongSide : project.Building.LongSide);
        SetNumeric(nudFoundationDiameter, project.Building.CircularFoundationDiameter > 0m ? project.Building.CircularFoundationDiameter : 1m);
        // The foundation geometry UI is synced without writing back into the project while it is
        // still being loaded.
        SyncFoundationGeometryUi(updateProject: false);

        SetNumeric(nudGwl, project.Soil.GroundWaterLevel);
        chkNoGwl.Checked = project.Soil.NoGroundWater;
        SetNumeric(nudFirstSpt, project.Settings.FirstSptElevation);
        SetNumeric(nudSptInterval, project.Settings.SptInterval);
        SetNumeric(nudSoilFoundationDepth, project.Building.FoundationDepth);
        SetNumeric(nudSds, project.Soil.Sds);
        SetNumeric(nudMw, project.Soil.Mw);
        SetNumeric(nudBoreholeTop, project.Soil.BoreholeTopElevation);
        SetNumeric(nudBoreholeOffset, project.Soil.BoreholeOffset);
        cmbSelectedSiteClass.SelectedItem = project.Soil.SelectedSiteClass;
        if (cmbSelectedSiteClass.SelectedIndex < 0) cmbSelectedSiteClass.SelectedIndex = 0;
        chkSiteClassFixed.Checked = project.Soil.SiteClassFixed;
        cmbBearingMethod.SelectedItem = project.BearingCapacity.CorrectionMethod;
        if (cmbBearingMethod.SelectedIndex < 0) cmbBearingMethod.SelectedIndex = 0;
        // With no stored vertical load, the stored building weight is used instead.
        SetNumeric(nudBearingN, project.BearingCapacity.VerticalLoad > 0m ? project.BearingCapacity.VerticalLoad : project.Building.BuildingWeight);
        // The user's moments and horizontal load are cached and the three zero flags are cleared
        // before the numeric controls are filled.
        _tasimaMxKullanici = project.BearingCapacity.MomentX;
        _tasimaMyKullanici = project.BearingCapacity.MomentY;
        _tasimaHKullanici = project.BearingCapacity.HorizontalLoad;
        _tasimaHSifirda = _tasimaMxSifirda = _tasimaMySifirda = false;
        SetNumeric(nudBearingMx, project.BearingCapacity.MomentX);
        SetNumeric(nudBearingMy, project.BearingCapacity.MomentY);
        SetNumeric(nudBearingH, project.BearingCapacity.HorizontalLoad);
        chkUseLoadInclination.Checked = project.BearingCapacity.UseLoadInclination;
        chkUseEffectiveDimensions.Checked = project.BearingCapacity.UseEffectiveDimensions;
        chkReduceBearingPhi.Checked = project.BearingCapacity.ReduceFrictionAngle;
        chkReduceBearingC.Checked = project.BearingCapacity.ReduceCohesion;
        // Only exactly 5.7 selects the 5.7 option. Any other value, including 0, selects 5.14.
        rdoNc57.Checked = project.BearingCapacity.PhiZeroNc == 5.7m;
        rdoNc514.Checked = !rdoNc57.Checked;
        chkManualBearingSurcharge.Checked = project.BearingCapacity.UseManualSurcharge;
        SetNumeric(nudManualBearingSurcharge, project.BearingCapacity.ManualSurcharge);
        rdoBearingSafetyTbdy.Checked = project.BearingCapacity.UseTbdySafetyFactor;
        rdoBearingSafetyUser.Checked = !rdoBearingSafetyTbdy.Checked;
        // The user safety factor is clamped to at least 1, so a stored 0 shows as 1.
        SetNumeric(nudBearingSafetyUser, Math.Max(1m, project.BearingCapacity.UserSafetyFactor));
        chkOnerilenTasima.Checked = project.BearingCapacity.OneriKullan;
        SetNumeric(nudOnerilenTasima, project.BearingCapacity.OnerilenTm2);
        txtOnerilenGerekce.Text = project.BearingCapacity.OneriGerekce;
        nudOnerilenTasima.Enabled = chkOnerilenTasima.Checked;
        txtOnerilenGerekce.Enabled = chkOnerilenTasima.Checked;
        OnerilenTasimaDurumu();
        UpdateBearingInputStates();
        chkManualSettlementPressure.Checked = project.Settlement.UseManualGrossPressure;
        UpdateSettlementPressureModeForFoundationType();
        chkManualSettlementThickness.Checked = project.Settlement.UseManualThickness;
        // Liquefaction settlement is always switched on, both in the project and in the checkbox,
        // whatever the file held.
        project.Settlement.CalculateLiquefactionSettlement = true;
        chkLiquefactionSettlements.Checked = true;
        // "BI2014" (any case) selects index 1. Other methods for which UsesTbdyRd is true select
        // index 2 when at least three items exist. Everything else selects 0, and the selection is
        // skipped when the list has fewer than two items.
        if (cmbLiquefactionMethod.Items.Count > 1)
            cmbLiquefactionMethod.SelectedIndex = string.Equals(project.Settings.LiquefactionMethod, "BI2014", StringComparison.OrdinalIgnoreCase) ? 1 : AnalysisMath.UsesTbdyRd(project.Settings.LiquefactionMethod) && cmbLiquefactionMethod.Items.Count > 2 ? 2 : 0;
        // In manual mode the stored gross pressure is shown. Otherwise the pressure is calculated
        // from the current inputs.
        SetNumeric(nudSettlementPressure, chkManualSettlementPressure.Checked
            ? project.Settlement.GrossPressure
            : CalculateAutomaticGrossPressure());
        nudSettlementPressure.Enabled = chkManualSettlementPressure.Checked;
        // The width comes from the current foundation geometry, not from stored settlement data.
        SetNumeric(nudSettlementB, GetFoundationGeometry().B);
        SetNumeric(nudSettlementH, project.Settlement.CompressibleThickness);
        // A zero consolidation time falls back to 1 year.
        SetNumeric(nudConsolidationTimeYears, project.Settlement.ConsolidationTimeYears > 0m ? project.Settlement.ConsolidationTimeYears : 1m);
        // Cached layer totals are cleared before the time-consolidation grid is refreshed, so it
        // cannot show the previous project's sums.
        _konsolidasyonTabakaToplamlari.Clear();
        RefreshTimeConsolidationGrid();
        nudSettlementH.Enabled = chkManualSettlementThickness.Checked;
        chkWeightedSettlementE.Checked = project.Settlement.UseWeightedAverageElasticModulus;
        // Only positive stored values replace the controls. A zero leaves the current modulus and
        // Poisson ratio in place.
        if (project.Settlement.WeightedAverageElasticModulus > 0m)
            SetNumeric(nudSettlementE, project.Settlement.WeightedAverageElasticModulus);
        if (project.Settlement.WeightedAveragePoissonRatio > 0m)
            SetNumeric(nudSettlementNu, project.Settlement.WeightedAveragePoissonRatio);
        UpdateWeightedSettlementEState(recalculate: false);
        SetNumeric(nudSettlementIs, project.Settlement.InfluenceShapeFactor);
        SetNumeric(nudSettlementIf, project.Settlement.EmbedmentFactor);
        SetNumeric(nudSlidingVx, project.Sliding.HorizontalLoadX);
        SetNumeric(nudSlidingVy, project.Sliding.HorizontalLoadY);
        SetNumeric(nudSlidingInterface, project.Sliding.InterfaceFriction);
        SelectSlidingInterface(project.Sliding.InterfaceCondition, project.Sliding.InterfaceFriction);
        SetNumeric(nudSlidingCu, project.Sliding.UndrainedStrength);
        // A null foundation type is treated as empty, and whitespace is trimmed before the exact
        // string comparisons.
        var ftxt = (project.Building.FoundationType ?? string.Empty).Trim();
        bool tekilVeyaSutunFoundation =
            ftxt == "Sürekli" || ftxt == "Tekil" || ftxt == "Dairesel Tekil";
        // A positive stored area wins. Otherwise "Sürekli", "Tekil" and "Dairesel Tekil"
        // foundations get 0, and any other type gets the building footprint area.
        SetNumeric(nudSlidingArea, project.Sliding.TotalFoundationArea > 0m ? project.Sliding.TotalFoundationArea : (tekilVeyaSutunFoundation ? 0m : project.Building.FootprintArea));
        rdoSlidingDrained.Checked = project.Sliding.Drained;
        rdoSlidingUndrained.Checked = !rdoSlidingDrained.Checked;
        // Passive resistance is always enabled on load. Its height is the foundation depth,
        // clamped so that a negative depth becomes 0.
        chkUsePassiveResistance.Checked = true;
        SetNumeric(nudPassiveHeight, Math.Max(0m, project.Building.FoundationDepth));
        SetNumeric(nudSubgradeSettlement, Math.Max(0m, project.Settlement.ImmediateSettlementCm));
        SetNumeric(nudSelectedSubgrade, project.Subgrade.SelectedModulus);
        chkFixedTerzaghi40.Checked = project.Subgrade.UseFixedTerzaghiFactor40;
        UpdateSubgradeFixState(project.Subgrade.IsSelectedModulusFixed);
        lblConsolidationMethod.Text = OrtakDil.K("Gerilme yayılışı: {0}", SettingsForm.GerilmeYontemiEtiketi(project.Settings.ConsolidationStressMethod));
        // The list is unbound before rebinding so it reads the borehole collection again, even
        // when it is the same instance.
        lstBoreholes.DataSource = null;
        lstBoreholes.DataSource = _project.Boreholes;
        lstBoreholes.DisplayMember = nameof(BoreholeData.Name);
        // The report borehole is preferred, with the first borehole as the fallback.
        _currentBorehole = YeraltiSuyu.RaporSondaji(_project) ?? _project.Boreholes[0];
        // If the chosen borehole is not in the list, IndexOf returns -1 and the selection falls
        // back to 0.
        lstBoreholes.SelectedIndex = Math.Max(0, _project.Boreholes.IndexOf(_currentBorehole));
        LoadBoreholeToScreen(_currentBorehole);
        RefreshAutomaticSettlementThickness();
        RefreshSlidingAutomaticValues();
        RefreshSettlementFoundationInfo();
        ModulleriSifirla();
        // _loading is cleared only after every control is filled and the modules are reset. The
        // silent recalculation of all boreholes therefore runs outside loading mode.
        _loading = false;
        RecalculateAllBoreholesSilently();
        // The dirty flag is cleared after recalculation, so a just-opened project starts
        // unmodified.
        _dirty = false;
        UpdateWindowTitle();
        // Upload permission is revoked on every project load.
        _uploadIsPermitted = false;
    }
}
