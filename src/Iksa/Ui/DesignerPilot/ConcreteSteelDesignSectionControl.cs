/*
 * Edits reinforcement details for the active shoring section of a project and runs the
 * section-capacity checks that suit its wall type. Bind or RefreshWallType copies model values
 * into the controls under the programmaticUpdate guard, re-applies any cached result texts and
 * then shows only the panels for that wall type. Control edits flow back into the section's
 * reinforcement model. Design forces come from the staged-analysis callback and are scaled by
 * DonatiliKazikAraligi and a partial factor. Result texts are cached per section in static
 * dictionaries shared by all instances, and calculationStatus gathers pass/fail verdicts that
 * SonHukum folds into one record.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Iksa.Core.Domain;
using Iksa.Core.Services;
using Iksa.Core.Services.Bekci;
using Iksa.Core.Services.ConcreteDesign;

namespace Iksa.Ui.DesignerPilot
{
    public sealed partial class ConcreteSteelDesignSectionControl : UserControl
    {
        /// <summary>
        /// Stays null after the parameterless constructor until Bind runs; most methods return
        /// early while it is null.
        /// </summary>
        private ProjectModel project = null!;
        /// <summary>
        /// Lower bound for the partial factor: GetPartialFactor never returns less than this, and
        /// DgmtBufferoptions_ValueChanged keeps the force factor at or above the same 1.15.
        /// </summary>
        private const double PileCheckScale = 1.15;
        /// <summary>
        /// Invoked afresh on every use, so each calculation sees the latest staged analysis rather
        /// than a copy taken at Bind time.
        /// </summary>
        private Func<StagedAnalysisResult?>? getStagedResult;
        /// <summary>
        /// True while code is writing model values into controls; SaveBoreCapUi, SaveLockState and
        /// UpdateWallSection return at once while it is set, so the change events those writes
        /// raise cannot push half-loaded values back into the model or settings.
        /// </summary>
        private bool programmaticUpdate;
        private IContainer? components;
        private GroupBox boreWallGroup;
        private Label pileCoverLabel;
        private NumericUpDown pileCoverNumeric;
        private Label pileBarLabel;
        private ComboBox pileBarCombo;
        private Label pileBarCountLabel;
        private NumericUpDown pileBarCountNumeric;
        private Label pileStirrupLabel;
        private ComboBox pileStirrupCombo;
        private Label pileStirrupLegLabel;
        private ComboBox pileStirrupLegCombo;
        private Label pileStirrupSpacingConfinementLabel;
        private NumericUpDown pileStirrupSpacingConfinementNumeric;
        private Label pileStirrupSpacingGeneralLabel;
        private NumericUpDown pileStirrupSpacingGeneralNumeric;
        private CheckBox createConfinementZoneCheckbox;
        private Button solidCapProcessButton;
        private RichTextBox solidCapResultBox;
        private PMChartControl pileInteractionChart;
        private SectionStrainChartControl pileStrainChart;
        private Button pileForcesButton;
        private Label loneFrictionResultBox;
        private Label forceFactorLabel;
        private NumericUpDown forceFactorNumeric;
        private CheckBox manualForcesCheckbox;
        private Label manualMomentLabel;
        private NumericUpDown manualMomentNumeric;
        private Label manualShearLabel;
        private NumericUpDown manualShearNumeric;
        private Label manualAxialLabel;
        private NumericUpDown manualAxialNumeric;
        private GroupBox sacLangiWallGroup;
        private GroupBox diaphragmWallGroup;
        private Label sheetPileInputLabel;
        private NumericUpDown sheetPileInputNumeric;
        private Button sheetPileProcessButton;
        private RichTextBox sheetPileResultBox;
        private Label diaphragmInputLabel;
        private NumericUpDown diaphragmInputNumeric;
        private CheckBox diaphragmFirstCheckbox;
        private CheckBox diaphragmSecondCheckbox;
        private Label diaphragmBarLabel;
        private ComboBox diaphragmBarCombo;
        private Label diaphragmBarCountLabel;
        private NumericUpDown diaphragmBarCountNumeric;
        private Label diaphragmStirrupLabel;
        private ComboBox diaphragmStirrupCombo;
        private Label diaphragmStirrupSpacingLabel;
        private NumericUpDown diaphragmStirrupSpacingNumeric;
        private Label diaphragmCoverLabel;
        private NumericUpDown diaphragmCoverNumeric;
        private Button diaphragmProcessButton;
        private RichTextBox diaphragmResultBox;
        private PMChartControl diaphragmInteractionChart;
        private GroupBox cappingBeamGroup;
        private CheckBox cappingFirstCheckbox;
        private CheckBox cappingSecondCheckbox;
        private Label capMainLabel;
        private ComboBox capMainCombo;
        private Label capMainCountLabel;
        private NumericUpDown capMainCountNumeric;
        private Label capSideLabel;
        private ComboBox capSideCombo;
        private Label capSideCountLabel;
        private NumericUpDown capSideCountNumeric;
        private Label capStirrupLabel;
        private ComboBox ajCapStirrupCombo;
        private Label capStirrupSpacingLabel;
        private NumericUpDown ajCapStirrupSpacingNumeric;
        private Button cappingProcessButton;
        private RichTextBox cappingResultBox;
        private BeamSectionDrawingControl cappingSectionDrawing;
        private GroupBox concreteWalerGroup;
        private GroupBox steelWalerGroup;
        private Label steelTypeLabel;
        private ComboBox steelTypeCombo;
        private Label steelSectionLabel;
        private ComboBox steelSectionCombo;
        private RichTextBox steelWalerResultBox;
        private CheckBox walerFirstCheckbox;
        private CheckBox walerSecondCheckbox;
        private CheckBox walerThirdCheckbox;
        private Label walerInputLabel;
        private NumericUpDown walerInputNumeric;
        private Label ajCapMainLabel;
        private ComboBox ajCapMainCombo;
        private Label ajCapMainCountLabel;
        private NumericUpDown ajCapMainCountNumeric;
        private Label ajCapSideLabel;
        private ComboBox ajCapSideCombo;
        private Label ajCapSideCountLabel;
        private NumericUpDown ajCapSideCountNumeric;
        private Label bursternTopLabel;
        private NumericUpDown bursternTopNumeric;
        private Label ajBursternLabel;
        private ComboBox ajBursternCombo;
        private Label ajBursternTopLabel;
        private NumericUpDown ajBursternTopNumeric;
        private Button walerProcessButton;
        private RichTextBox walerResultBox;
        private BeamSectionDrawingControl walerSectionDrawing;
        private WalerBeamDiagramControl walerBeamDiagram;
        private GroupBox lockGroup;
        private CheckBox lockBarCheckbox;
        private Label barDiameterLabel;
        private ComboBox barDiameterCombo;
        private Label stirrupDiameterLabel;
        private ComboBox stirrupDiameterCombo;
        private Button autoDesignButton;
        private GroupBox boreCapGroup;
        private Label ringCapDiameterLabel;
        private ComboBox ringCapDiameterCombo;
        private Label ringCapIntervalLabel;
        private NumericUpDown ringCapIntervalNumeric;
        private Label ringCapIntervalUnitLabel;
        private Label zRodDiameterLabel;
        private ComboBox zRodDiameterCombo;
        private Label zRodIntervalLabel;
        private NumericUpDown zRodIntervalNumeric;
        private Label zRodIntervalUnitLabel;
        private GroupBox startDepthGroup;
        private Label ringCapStartDepthLabel;
        private NumericUpDown ringCapStartDepthNumeric;
        private Label ringCapStartDepthUnitLabel;
        private Label zRodStartDepthLabel;
        private NumericUpDown zRodStartDepthNumeric;
        private Label zRodStartDepthUnitLabel;
        private Label startDepthNoteLabel;
        /// <summary>
        /// One verdict per calculation key, compared by ordinal string; a later record under the
        /// same key replaces the earlier one.
        /// </summary>
        private readonly Dictionary<string, (bool IsSafe, string Message)> calculationStatus = new(StringComparer.Ordinal);
        public ConcreteSteelDesignSectionControl()
        {
            // Default selections are forced before any handlers are attached, so these two
            // assignments raise no handler code of this control.
            InitializeComponent();
            if (pileStirrupLegCombo.SelectedIndex < 0 && pileStirrupLegCombo.Items.Count > 0) pileStirrupLegCombo.SelectedIndex = 0;
            if (steelTypeCombo.SelectedIndex < 0 && steelTypeCombo.Items.Count > 0) steelTypeCombo.SelectedIndex = 0;
            lockBarCheckbox.CheckedChanged += LockBarCheckbox_CheckedChanged;
            barDiameterCombo.SelectedIndexChanged += LockedBarCombo_SelectedIndexChanged;
            stirrupDiameterCombo.SelectedIndexChanged += LockedStirrupCombo_SelectedIndexChanged;
            // LoadLockState runs after the lock handlers are attached, but its programmaticUpdate
            // guard stops SaveLockState from writing the just-loaded values straight back to the
            // settings file.
            LoadLockState();
            ajCapMainCountNumeric.ValueChanged += OnCountChanged;
            foreach (var ctrl in new Control[] { ringCapDiameterCombo, zRodDiameterCombo })
                ((ComboBox)ctrl).SelectedIndexChanged += BoreCapDiameter_SelectedIndexChanged;
            foreach (var num in new NumericUpDown[] { ringCapIntervalNumeric, zRodIntervalNumeric,
                                                      ringCapStartDepthNumeric, zRodStartDepthNumeric })
                num.ValueChanged += BoreCapInterval_ValueChanged;
            foreach (var num in new NumericUpDown[] { pileCoverNumeric, pileBarCountNumeric, pileStirrupSpacingGeneralNumeric,
                pileStirrupSpacingConfinementNumeric, capMainCountNumeric,
                capSideCountNumeric, bursternTopNumeric, ajCapMainCountNumeric,
                ajCapSideCountNumeric, ajBursternTopNumeric, ajCapStirrupSpacingNumeric })
                num.ValueChanged += OnSectionValueChanged;
            foreach (var combo in new ComboBox[] { pileBarCombo, pileStirrupCombo,
                capMainCombo, capSideCombo,
                ajCapMainCombo, ajCapSideCombo,
                ajBursternCombo, ajCapStirrupCombo })
                combo.SelectedIndexChanged += OnSectionInputChanged;
            createConfinementZoneCheckbox.CheckedChanged += OnSectionOptionChanged;
        }
        public ConcreteSteelDesignSectionControl(ProjectModel project, Func<StagedAnalysisResult?> getStagedResult)
            : this()
        {
            // Chains to the parameterless constructor first, so every control and handler exists
            // before Bind fills them.
            Bind(project, getStagedResult);
        }
        public void Bind(ProjectModel project, Func<StagedAnalysisResult?> getStagedResult)
        {
            // Order matters: controls are loaded before cached texts are restored, and cached
            // texts are restored before panels are shown, so no panel appears with stale inputs.
            this.project = project;
            this.getStagedResult = getStagedResult;
            LoadPileReinforcementUi();
            LoadBoreCapUi();
            TumSonuclariTekrarUygula(false);
            RefreshPanelVisibility();
        }
        public void RefreshWallType()
        {
            LoadPileReinforcementUi();
            LoadBoreCapUi();
            // Unlike Bind, a refresh with no cached texts for the section recomputes the solid-cap
            // results through TumBoruplariTekrarYukle.
            TumSonuclariTekrarUygula(isRefresh: true);
            RefreshPanelVisibility();
        }
        private void LoadBoreCapUi()
        {
            if (ringCapDiameterCombo is null || project is null)
            {
                return;
            }

            var rf = project.ActiveSection.Reinforcement;
            programmaticUpdate = true;
            try
            {
                SelectAzaltDia(ringCapDiameterCombo, rf.RingDiameterMm);
                // Math.Clamp keeps the stored value inside the range written here before the
                // decimal cast, because NumericUpDown.Value throws when set outside its
                // Minimum/Maximum; a stored 12 m interval shows as 10 while the model still holds
                // 12.
                ringCapIntervalNumeric.Value = (decimal)Math.Clamp(rf.RingIntervalM, 0.5, 10);
                SelectAzaltDia(zRodDiameterCombo, rf.ZRodDiameterMm);
                zRodIntervalNumeric.Value = (decimal)Math.Clamp(rf.ZRodIntervalM, 0.5, 10);
                ringCapStartDepthNumeric.Value = (decimal)Math.Clamp(rf.RingStartDepthM, 0, 20);
                zRodStartDepthNumeric.Value = (decimal)Math.Clamp(rf.ZRodStartDepthM, 0, 20);
            }
            finally
            {
                programmaticUpdate = false;
            }
        }
        private void SaveBoreCapUi()
        {
            if (programmaticUpdate || project is null || ringCapDiameterCombo is null)
            {
                return;
            }

            var rf = project.ActiveSection.Reinforcement;
            // A diameter is written only when the selected item parses as a number; otherwise the
            // model keeps its previous ring diameter.
            if (double.TryParse(ringCapDiameterCombo.SelectedItem?.ToString(), out var ringDia))
            {
                rf.RingDiameterMm = ringDia;
            }
            // Interval and start depth values come straight from the numerics and need no parsing.
            rf.RingIntervalM = (double)ringCapIntervalNumeric.Value;
            if (double.TryParse(zRodDiameterCombo?.SelectedItem?.ToString(), out var zRodDia))
            {
                rf.ZRodDiameterMm = zRodDia;
            }
            rf.ZRodIntervalM = (double)zRodIntervalNumeric.Value;
            rf.RingStartDepthM = (double)ringCapStartDepthNumeric.Value;
            rf.ZRodStartDepthM = (double)zRodStartDepthNumeric.Value;
        }
        private void AutoDesignButton_Click(object? sender, EventArgs e) => AutoDesignPileReinforcement();
        private void AutoDesignPileReinforcement()
        {
            if (project is null)
            {
                return;
            }

            var section = project.ActiveSection;
            // Automatic design only applies to the solid-cap wall type; other types get an
            // information message and nothing changes.
            if (section.WallType != WallType.SolidCap)
            {
                OrtakMesaj.Goster(afx.ajt.ML(), afx.ajt.Ml(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            var result = getStagedResult?.Invoke();
            // Design needs a staged analysis with at least one envelope entry; a missing result or
            // an empty envelope stops here with a warning.
            if (result is null || result.Envelope.Count == 0)
            {
                OrtakMesaj.Goster(afx.ajt.MM(), afx.ajt.Ml(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The manual flag is cleared before designing and put back only on failure, so a
            // failed design leaves the section flagged as it was.
            var wasManual = section.Reinforcement.ManuallyAdjusted;
            section.Reinforcement.ManuallyAdjusted = false;
            try
            {
                ReinforcementDesigner.Design(project, section, result);
                LoadPileReinforcementUi();
                // PerformClick re-runs the solid-cap check on the new reinforcement;
                // Button.PerformClick raises Click only when the button can be selected, so a
                // hidden or disabled button does nothing here.
                solidCapProcessButton.PerformClick();
            }
            catch (Exception ex)
            {
                section.Reinforcement.ManuallyAdjusted = wasManual;
                OrtakMesaj.Goster(afx.ajt.Mm() + ex.Message, afx.ajt.Ml(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void LoadLockState()
        {
            if (lockBarCheckbox is null)
            {
                return;
            }

            // Settings are read from GlobalSettings on each call; the lock state lives there, not
            // in the project.
            var gs = GlobalSettings.Load();
            programmaticUpdate = true;
            try
            {
                lockBarCheckbox.Checked = gs.LockBarDiameter;
                SelectAzaltDia(barDiameterCombo, gs.LockedBarDiameterMm);
                SelectAzaltDia(stirrupDiameterCombo, gs.LockedStirrupDiameterMm);
            }
            finally
            {
                programmaticUpdate = false;
            }
        }
        private void SaveLockState()
        {
            if (programmaticUpdate || lockBarCheckbox is null)
            {
                return;
            }

            // Settings are reloaded just before being changed and saved, so the other settings
            // keep whatever they currently hold and only these three fields are replaced.
            var gs = GlobalSettings.Load();
            gs.LockBarDiameter = lockBarCheckbox.Checked;
            // An unparseable selection keeps the previously saved diameter instead of overwriting
            // it.
            if (double.TryParse(barDiameterCombo?.SelectedItem?.ToString(), out var barDia))
            {
                gs.LockedBarDiameterMm = barDia;
            }

            if (double.TryParse(stirrupDiameterCombo?.SelectedItem?.ToString(), out var stirrupDia))
            {
                gs.LockedStirrupDiameterMm = stirrupDia;
            }

            gs.Save();
        }
        private static void SelectAzaltDia(ComboBox? combo, double diameter)
        {
            if (combo is null)
            {
                return;
            }

            // The diameter is rounded to a whole number and looked up as a string item, e.g. 15.6
            // becomes "16"; when no item matches, the first item is selected.
            var key = ((int)Math.Round(diameter)).ToString();
            var idx = combo.Items.IndexOf(key);
            combo.SelectedIndex = idx >= 0 ? idx : 0;
        }
        /// <summary>
        /// Stores a result text for the active section under the given key and refreshes that
        /// section's signature in savedSelections. InvalidateStale then keeps the entry until the section's
        /// design inputs change.
        /// </summary>
        private void DonatiliLockOnChanged(string key, string currentValue)
        {
            if (project is null)
            {
                return;
            }

            // Creates the section's text map on first use, and a second store under the same key
            // overwrites the first.
            var sec = project.ActiveSection;
            if (!savedFieldValues.TryGetValue(sec, out var map))
            {
                map = new Dictionary<string, string>();
                savedFieldValues[sec] = map;
            }

            map[key] = currentValue;

            // The signature is refreshed on every store, so the whole map counts as current for
            // the section's inputs at this moment.
            savedSelections[sec] = InputSignature.Design(project, sec);
        }
        public static int InvalidateStale(ProjectModel project)
        {
            ArgumentNullException.ThrowIfNull(project, afx.ajt.MN());

            // Keys are collected first and removed afterwards because removing entries from a
            // Dictionary while enumerating its Keys throws InvalidOperationException.
            var silinecek = new List<ShoringSection>();
            foreach (var anahtar in savedFieldValues.Keys)
            {
                if (!project.Sections.Contains(anahtar))
                {
                    // Btr kaydýn sahibi olan kesit projede artýk yok - kayýt yetim kaldý.
                    silinecek.Add(anahtar);
                    continue;
                }

                // A section with cached text but no signature in savedSelections is treated as stale, so both
                // dictionaries are always cleared together.
                if (!savedSelections.TryGetValue(anahtar, out var imza)
                    || imza != InputSignature.Design(project, anahtar))
                {
                    silinecek.Add(anahtar);
                }
            }

            foreach (var anahtar in silinecek)
            {
                savedFieldValues.Remove(anahtar);
                savedSelections.Remove(anahtar);
            }

            // Returns how many sections were dropped; with three cached sections, one deleted from
            // the project and one whose inputs changed, the result is 2.
            return silinecek.Count;
        }
        private void TumSonuclariTekrarUygula(bool isRefresh)
        {
            if (project is null)
            {
                return;
            }

            // When the active section has no cached texts, the result boxes keep their current
            // contents unless this is a refresh.
            if (!savedFieldValues.TryGetValue(project.ActiveSection, out var results) || results.Count == 0)
            {
                if (isRefresh)
                {
                    TumBoruplariTekrarYukle();
                }

                return;
            }

            // Each box is restored only when its key exists in the cache; boxes whose key is
            // missing keep their current text.
            RestoreText(afx.ajt.Mn(), solidCapResultBox);
            RestoreText(afx.ajt.MO(), diaphragmResultBox);
            RestoreText(afx.ajt.Mo(), sheetPileResultBox);
            RestoreText(afx.ajt.MP(), steelWalerResultBox);
            RestoreText(afx.ajt.Mp(), cappingResultBox);
            RestoreText(afx.ajt.MQ(), walerResultBox);

            void RestoreText(string key, Control box)
            {
                if (results.TryGetValue(key, out var text))
                {
                    box.Text = text;
                }
            }
        }
        private void TumBoruplariTekrarYukle()
        {
            var result = getStagedResult?.Invoke();
            // Recomputing needs a staged analysis with a non-empty envelope; otherwise the boxes
            // are left as they are.
            if (result is null || result.Envelope.Count == 0)
            {
                return;
            }

            try
            {
                // Any exception thrown by the click handlers is caught and discarded at this
                // point.
                solidCapProcessButton.PerformClick();
            }
            catch
            {
            }
        }
        public static void ClearResultCache()
        {
            // Both dictionaries are cleared together so no section keeps cached text without its
            // signature, or the reverse.
            savedFieldValues.Clear();
            savedSelections.Clear();
        }
        private void LoadPileReinforcementUi()
        {
            if (project is null)
            {
                return;
            }

            var rf = project.ActiveSection.Reinforcement;
            programmaticUpdate = true;
            try
            {
                // The pile cover always comes from GlobalSettings and is written into the
                // section's reinforcement, replacing whatever value the section held.
                double pileCoverCm = GlobalSettings.Load().PileCoverCm;
                rf.PileCoverCm = pileCoverCm;
                pileCoverNumeric.Value = (decimal)Math.Clamp(pileCoverCm, 2, 20);
                SelectPileCheckBarDiameter(pileBarCombo, rf.PileBarDiameterMm);
                pileBarCountNumeric.Value = (decimal)Math.Clamp(rf.PileBarCount, 4, 60);
                SelectPileCheckBarDiameter(pileStirrupCombo, rf.PileStirrupDiameterMm);
                pileStirrupSpacingGeneralNumeric.Value = (decimal)Math.Clamp(rf.PileStirrupSpacingGeneralCm, 5, 40);
                pileStirrupSpacingConfinementNumeric.Value = (decimal)Math.Clamp(rf.PileStirrupSpacingConfinementCm, 5, 40);
                createConfinementZoneCheckbox.Checked = rf.PileCreateConfinementZone;
                SelectPileCheckBarDiameter(capMainCombo, rf.CappingBarDiameterMm);
                // One count control serves both top and bottom capping bars, so it shows the
                // larger of the two; a 5-top/4-bottom section shows 5.
                capMainCountNumeric.Value = (decimal)Math.Clamp(Math.Max(rf.CappingTopBarCount, rf.CappingBottomBarCount), 4, 12);
                SelectPileCheckBarDiameter(ajCapStirrupCombo, rf.CappingStirrupDiameterMm);
                ajCapStirrupSpacingNumeric.Value = (decimal)Math.Clamp(rf.CappingStirrupSpacingCm, 5, 40);
                SelectPileCheckBarDiameter(capSideCombo, rf.CappingSideDiameterMm);
                capSideCountNumeric.Value = (decimal)Math.Clamp(rf.CappingSideCount, 0, 10);
                SelectPileCheckBarDiameter(ajCapMainCombo, rf.WalerTopBottomDiameterMm);
                ajCapMainCountNumeric.Value = (decimal)Math.Clamp(Math.Max(rf.WalerTopCount, rf.WalerBottomCount), 3, 12);
                // bursternTopNumeric starts with the same count as the waler main-bar numeric.
                bursternTopNumeric.Value = ajCapMainCountNumeric.Value;
                SelectPileCheckBarDiameter(ajCapSideCombo, rf.WalerSideDiameterMm);
                ajCapSideCountNumeric.Value = (decimal)Math.Clamp(rf.WalerSideCount, 2, 10);
                SelectPileCheckBarDiameter(ajBursternCombo, rf.WalerStirrupDiameterMm);
                ajBursternTopNumeric.Value = (decimal)Math.Clamp(rf.WalerStirrupSpacingCm, 5, 30);
            }
            catch
            {
            }
            finally
            {
                programmaticUpdate = false;
            }
        }
        private static void SelectPileCheckBarDiameter(ComboBox combo, double targetDia)
        {
            // The diameter is formatted with the format string from afx.ajt.hB() and matched
            // against the item texts without regard to case.
            var targetString = targetDia.ToString(afx.ajt.hB());
            var index = combo.Items.Cast<object>().ToList().FindIndex(x => string.Equals(x?.ToString(), targetString, StringComparison.OrdinalIgnoreCase));
            // With no matching item, the combo's current selection is left unchanged, unlike
            // SelectAzaltDia, which falls back to index 0.
            if (index >= 0)
            {
                combo.SelectedIndex = index;
            }
        }
        private void UpdateWallSection()
        {
            if (programmaticUpdate || project is null)
            {
                return;
            }

            var rf = project.ActiveSection.Reinforcement;
            // Diameters are parsed from each combo's Text; text that does not parse leaves the
            // model's diameter unchanged.
            if (double.TryParse(pileBarCombo.Text, out var pileBarDia)) rf.PileBarDiameterMm = pileBarDia;
            rf.PileBarCount = (int)pileBarCountNumeric.Value;
            if (double.TryParse(pileStirrupCombo.Text, out var pileStirrupDia)) rf.PileStirrupDiameterMm = pileStirrupDia;
            rf.PileStirrupSpacingGeneralCm = (double)pileStirrupSpacingGeneralNumeric.Value;
            rf.PileStirrupSpacingConfinementCm = (double)pileStirrupSpacingConfinementNumeric.Value;
            rf.PileCreateConfinementZone = createConfinementZoneCheckbox.Checked;
            if (double.TryParse(capMainCombo.Text, out var capMainDia)) rf.CappingBarDiameterMm = capMainDia;
            // Top and bottom capping counts both take the single count control's value, so a 5/4
            // section becomes 5/5 once this runs.
            rf.CappingTopBarCount = (int)capMainCountNumeric.Value;
            rf.CappingBottomBarCount = (int)capMainCountNumeric.Value;
            if (double.TryParse(ajCapStirrupCombo.Text, out var ajCapStirrupDia)) rf.CappingStirrupDiameterMm = ajCapStirrupDia;
            rf.CappingStirrupSpacingCm = (double)ajCapStirrupSpacingNumeric.Value;
            if (double.TryParse(capSideCombo.Text, out var capSideDia)) rf.CappingSideDiameterMm = capSideDia;
            rf.CappingSideCount = (int)capSideCountNumeric.Value;
            if (double.TryParse(ajCapMainCombo.Text, out var ajMainDia)) rf.WalerTopBottomDiameterMm = ajMainDia;
            // Waler top and bottom counts are made equal in the same way.
            rf.WalerTopCount = (int)ajCapMainCountNumeric.Value;
            rf.WalerBottomCount = (int)ajCapMainCountNumeric.Value;
            if (double.TryParse(ajCapSideCombo.Text, out var ajSideDia)) rf.WalerSideDiameterMm = ajSideDia;
            rf.WalerSideCount = (int)ajCapSideCountNumeric.Value;
            if (double.TryParse(ajBursternCombo.Text, out var ajBursternDia)) rf.WalerStirrupDiameterMm = ajBursternDia;
            rf.WalerStirrupSpacingCm = (double)ajBursternTopNumeric.Value;
            // Any edit made through these controls marks the reinforcement as manually adjusted;
            // AutoDesignPileReinforcement clears the flag before designing.
            rf.ManuallyAdjusted = true;
        }
        private void RecordCalculation(string key, bool deemedSafe, string message)
        {
            calculationStatus[key] = (deemedSafe, message);
        }
        public BetonarmeDenetimKaydi? SonHukum()
        {
            // Returns null when no calculation has been recorded, so callers can tell that no
            // checks have run apart from checks that all passed.
            if (calculationStatus.Count == 0) return null;
            // Collects the message of every failing verdict; one or more failures give a Yetersiz
            // record holding them, and none gives Yeterliyse.
            var yetersizler = calculationStatus
                .Where(kvp => !kvp.Value.IsSafe)
                .Select(kvp => kvp.Value.Message)
                .ToList();
            return yetersizler.Count > 0
                ? BetonarmeDenetimKaydi.Yetersiz(yetersizler)
                : BetonarmeDenetimKaydi.Yeterliyse();
        }
        public void HukumleriUnut() => calculationStatus.Clear();
        public void RunAllCalculations()
        {
            // Verdicts are cleared first so SonHukum reflects only this run; wall types with no
            // case below record nothing, and SonHukum then returns null.
            calculationStatus.Clear();
            switch (project.ActiveSection.WallType)
            {
                case WallType.SolidCap:
                    BoruKazikKapasitesi(this, EventArgs.Empty);
                    break;
                case WallType.SteelSheetPile:
                    SacLangiDuvar(this, EventArgs.Empty);
                    break;
                // Both diaphragm wall variants share one capacity check.
                case WallType.DiaphragmWallH:
                case WallType.DiaphragmWallU:
                    DgmtKapasitesi(this, EventArgs.Empty);
                    break;
            }
        }
        private void RefreshPanelVisibility()
        {
            var project = this.project;
            // The concrete waler and capping beam panels show for every wall type except the
            // diaphragm walls, which show the steel waler panel.
            var isDiaphragmWall = project.ActiveSection.WallType is WallType.DiaphragmWallH or WallType.DiaphragmWallU;
            boreWallGroup.Visible = project.ActiveSection.WallType == WallType.SolidCap;
            sacLangiWallGroup.Visible = project.ActiveSection.WallType == WallType.SteelSheetPile;
            diaphragmWallGroup.Visible = isDiaphragmWall;
            concreteWalerGroup.Visible = !isDiaphragmWall;
            steelWalerGroup.Visible = isDiaphragmWall;
            cappingBeamGroup.Visible = !isDiaphragmWall;
            // The steel section list is rebuilt each time a diaphragm wall becomes visible, so its
            // selection resets to the first entry.
            if (isDiaphragmWall) UpdateDgmtSteelBeamSelectionUi();
        }
        private void UpdateDgmtSteelBeamSelectionUi(object? sender, EventArgs e)
        {
            UpdateDgmtSteelBeamSelectionUi();
        }
        private void UpdateDgmtSteelBeamSelectionUi()
        {
            // Index 1 selects the beam sections; any other index, including -1 for no selection,
            // selects the box sections.
            var listToUse = steelTypeCombo.SelectedIndex != 1
                ? EngineeringLibrary.SteelBoxSections
                : EngineeringLibrary.SteelBeamSections;
            var descriptions = listToUse.Select(s => s.Name).ToArray();
            // Clearing and refilling drops the previous choice, and the first section is selected
            // when the list is not empty.
            steelSectionCombo.Items.Clear();
            steelSectionCombo.Items.AddRange(descriptions);
            if (steelSectionCombo.Items.Count > 0)
            {
                steelSectionCombo.SelectedIndex = 0;
            }
        }
        private (double M, double V, double N) CreateSinglePileDesignForce()
        {
            // When no callback is set, null is passed as the staged result.
            var f = PileDesignLoads.WholePile(project, project.ActiveSection, getStagedResult?.Invoke());
            return (f.M, f.V, f.N);
        }
        private ((double M, double V, double N) IleriDesignForce, (double M, double V, double N) OteleDesignForce) CreateZonedPileDesignForce()
        {
            // The zoned forces are returned in the order PileDesignLoads.Zoned yields them.
            var (zoneA, zoneB) = PileDesignLoads.Zoned(project, project.ActiveSection, getStagedResult?.Invoke());
            return ((zoneA.M, zoneA.V, zoneA.N), (zoneB.M, zoneB.V, zoneB.N));
        }
        private void LoneFactorNumeric_ValueChanged(object? sender, EventArgs e)
        {
            RecalculateLoneFriction();
        }
        private void RecalculateLoneFriction()
        {
            var (M, V, N) = CreateSinglePileDesignForce();
            // Forces are scaled by DonatiliKazikAraligi; for example M = 100 with a value of 1.2
            // gives 120.
            var k = project.ActiveSection.DonatiliKazikAraligi;
            loneFrictionResultBox.Text =
                Dil.C(afx.ajt.Mq(), M, V, N) +
                Dil.C(afx.ajt.MR(), k, M * k, V * k, N * k);
        }
        private void DgmtBufferoptions_ValueChanged(object? sender, EventArgs e)
        {
            // Enforces the 1.15 minimum: entering 1.00 snaps back to 1.15, and larger values are
            // kept.
            if (forceFactorNumeric.Value < 1.15m)
            {
                forceFactorNumeric.Value = 1.15m;
            }
        }
        private void DgmtUsePileSignals_CheckedChanged(object? sender, EventArgs e)
        {
            // Manual force entry and the computed-force controls are mutually exclusive; each
            // toggle enables one group and disables the other.
            var manual = manualForcesCheckbox.Checked; forceFactorNumeric.Enabled = !manual; pileForcesButton.Enabled = !manual; manualMomentNumeric.Enabled = manual; manualShearNumeric.Enabled = manual; manualAxialNumeric.Enabled = manual;
        }
        private ((double M, double V, double N) A, (double M, double V, double N) o) CreateZonePileDesignForce()
        {
            // Both paths multiply by DonatiliKazikAraligi and the partial factor; manual M = 50
            // with k = 1.5 and factor 1.2 gives 90.
            var k = project.ActiveSection.DonatiliKazikAraligi; var fs = GetPartialFactor();
            if (manualForcesCheckbox.Checked)
            {
                var sinyal = ((double)manualMomentNumeric.Value * k * fs, (double)manualShearNumeric.Value * k * fs, (double)manualAxialNumeric.Value * k * fs);
                // Manual forces feed both zones with the same values.
                return (sinyal, sinyal);
            }
            var (glideZone, walerZone) = CreateZonedPileDesignForce();
            return (SumFs(glideZone), SumFs(walerZone));

            (double M, double V, double N) SumFs((double M, double V, double N) force)
                => (force.M * k * fs, force.V * k * fs, force.N * k * fs);
        }
        private (double M, double V, double N) CreateDesignForceFs()
        {
            var (M, V, N) = CreateSinglePileDesignForce(); var k = project.ActiveSection.DonatiliKazikAraligi; var s = GetPartialFactor();
            // Same scaling as the zoned path, applied to the whole-pile forces.
            return (M * k * s, V * k * s, N * k * s);
        }
        private static double GetPartialFactor()
        {
            var gs = GlobalSettings.Load();
            // Settings value 1.0 gives 1.15 and 1.4 gives 1.4; the result is never below
            // PileCheckScale.
            return Math.Max(PileCheckScale, gs.PartialFactorSectionForce);
        }
        private int GetStirrupLegCount()
        {
            // The second leg option means four legs; every other selection, including none, means
            // two.
            return pileStirrupLegCombo.SelectedIndex == 1 ? 4 : 2;
        }
        /// <summary>
        /// double.Parse reads the combo texts with the current culture and throws FormatException
        /// when a text is not a number.
        /// </summary>
        public (double dia, int n, double spaceCm, double cover, int link) GetPileRebarSummary()
            => (double.Parse(pileBarCombo.Text),
                (int)pileBarCountNumeric.Value,
                double.Parse(pileStirrupCombo.Text),
                (double)pileStirrupSpacingGeneralNumeric.Value,
                GetStirrupLegCount());
        /// <summary>
        /// Built from the controls' current values rather than from the section model, so unsaved
        /// edits are included.
        /// </summary>
        public PileRebar GetPileRebarForStability()
            => new(double.Parse(pileStirrupCombo.Text),
                   (double)pileStirrupSpacingGeneralNumeric.Value,
                   GetStirrupLegCount(),
                   double.Parse(pileBarCombo.Text),
                   (double)pileCoverNumeric.Value,
                   (int)pileBarCountNumeric.Value);
        /// <summary>
        /// Parses the waler combo texts with double.Parse, so non-numeric text throws
        /// FormatException.
        /// </summary>
        public (double mainDiameter, int mainCount, double sideDiameter, int sideCount, double stirrupDiameter, double spacing) GetWalerRebarSummary()
            => (double.Parse(ajCapMainCombo.Text), (int)ajCapMainCountNumeric.Value,
                double.Parse(ajCapSideCombo.Text), (int)ajCapSideCountNumeric.Value,
                double.Parse(ajBursternCombo.Text), (double)ajBursternTopNumeric.Value);
        private void BoruKazikKapasitesi(object? sender, EventArgs e)
        {
            // Runs the circular pile design first, then the capping beam, then the waler, passing
            // the same sender and event arguments on.
            CalculateCircularDesign();
            CappingRun_Click(sender, e);
            Waler_Design_Click(sender, e);
        }
    }
}
