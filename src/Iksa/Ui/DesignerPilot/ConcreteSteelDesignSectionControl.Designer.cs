using System.Drawing;
using System.Windows.Forms;
using Iksa.Core;

namespace Iksa.Ui.DesignerPilot;

/// <summary>Kesit Hesabı — Kesit Analizi (Mohr) ve M-N Etkileşim Diyagramı birleşik sekmesi.</summary>
public sealed partial class ConcreteSteelDesignSectionControl : UserControl
{
    /// <summary>
    /// BeginInit/EndInit defer NumericUpDown range checks, so Minimum/Maximum/Value order doesn't
    /// matter.
    /// </summary>
    private void InitializeComponent()
    {
        boreWallGroup = new GroupBox();
        pileCoverLabel = new Label();
        pileCoverNumeric = new NumericUpDown();
        pileBarLabel = new Label();
        pileBarCombo = new ComboBox();
        pileBarCountLabel = new Label();
        pileBarCountNumeric = new NumericUpDown();
        pileStirrupLabel = new Label();
        pileStirrupCombo = new ComboBox();
        pileStirrupLegLabel = new Label();
        pileStirrupLegCombo = new ComboBox();
        pileStirrupSpacingConfinementLabel = new Label();
        pileStirrupSpacingConfinementNumeric = new NumericUpDown();
        pileStirrupSpacingGeneralLabel = new Label();
        pileStirrupSpacingGeneralNumeric = new NumericUpDown();
        createConfinementZoneCheckbox = new CheckBox();
        solidCapProcessButton = new Button();
        solidCapResultBox = new RichTextBox();
        pileInteractionChart = new PMChartControl();
        pileStrainChart = new SectionStrainChartControl();
        pileForcesButton = new Button();
        loneFrictionResultBox = new Label();
        forceFactorLabel = new Label();
        forceFactorNumeric = new NumericUpDown();
        manualForcesCheckbox = new CheckBox();
        manualMomentLabel = new Label();
        manualMomentNumeric = new NumericUpDown();
        manualShearLabel = new Label();
        manualShearNumeric = new NumericUpDown();
        manualAxialLabel = new Label();
        manualAxialNumeric = new NumericUpDown();
        diaphragmWallGroup = new GroupBox();
        sacLangiWallGroup = new GroupBox();
        sheetPileInputLabel = new Label();
        sheetPileInputNumeric = new NumericUpDown();
        sheetPileProcessButton = new Button();
        sheetPileResultBox = new RichTextBox();
        diaphragmInputLabel = new Label();
        diaphragmInputNumeric = new NumericUpDown();
        diaphragmFirstCheckbox = new CheckBox();
        diaphragmSecondCheckbox = new CheckBox();
        diaphragmBarLabel = new Label();
        diaphragmBarCombo = new ComboBox();
        diaphragmBarCountLabel = new Label();
        diaphragmBarCountNumeric = new NumericUpDown();
        diaphragmStirrupLabel = new Label();
        diaphragmStirrupCombo = new ComboBox();
        diaphragmStirrupSpacingLabel = new Label();
        diaphragmStirrupSpacingNumeric = new NumericUpDown();
        diaphragmCoverLabel = new Label();
        diaphragmCoverNumeric = new NumericUpDown();
        diaphragmProcessButton = new Button();
        diaphragmResultBox = new RichTextBox();
        diaphragmInteractionChart = new PMChartControl();
        cappingBeamGroup = new GroupBox();
        cappingFirstCheckbox = new CheckBox();
        cappingSecondCheckbox = new CheckBox();
        capMainLabel = new Label();
        capMainCombo = new ComboBox();
        capMainCountLabel = new Label();
        capMainCountNumeric = new NumericUpDown();
        capSideLabel = new Label();
        capSideCombo = new ComboBox();
        capSideCountLabel = new Label();
        capSideCountNumeric = new NumericUpDown();
        capStirrupLabel = new Label();
        ajCapStirrupCombo = new ComboBox();
        capStirrupSpacingLabel = new Label();
        ajCapStirrupSpacingNumeric = new NumericUpDown();
        cappingProcessButton = new Button();
        cappingResultBox = new RichTextBox();
        cappingSectionDrawing = new BeamSectionDrawingControl();
        concreteWalerGroup = new GroupBox();
        steelWalerGroup = new GroupBox();
        steelTypeLabel = new Label();
        steelTypeCombo = new ComboBox();
        steelSectionLabel = new Label();
        steelSectionCombo = new ComboBox();
        steelWalerResultBox = new RichTextBox();
        walerFirstCheckbox = new CheckBox();
        walerSecondCheckbox = new CheckBox();
        walerThirdCheckbox = new CheckBox();
        walerInputLabel = new Label();
        walerInputNumeric = new NumericUpDown();
        ajCapMainLabel = new Label();
        ajCapMainCombo = new ComboBox();
        ajCapMainCountLabel = new Label();
        ajCapMainCountNumeric = new NumericUpDown();
        ajCapSideLabel = new Label();
        ajCapSideCombo = new ComboBox();
        ajCapSideCountLabel = new Label();
        ajCapSideCountNumeric = new NumericUpDown();
        bursternTopLabel = new Label();
        bursternTopNumeric = new NumericUpDown();
        ajBursternLabel = new Label();
        ajBursternCombo = new ComboBox();
        ajBursternTopLabel = new Label();
        ajBursternTopNumeric = new NumericUpDown();
        walerProcessButton = new Button();
        walerResultBox = new RichTextBox();
        walerSectionDrawing = new BeamSectionDrawingControl();
        walerBeamDiagram = new WalerBeamDiagramControl();
        lockGroup = new GroupBox();
        lockBarCheckbox = new CheckBox();
        barDiameterLabel = new Label();
        barDiameterCombo = new ComboBox();
        stirrupDiameterLabel = new Label();
        stirrupDiameterCombo = new ComboBox();
        autoDesignButton = new Button();
        boreCapGroup = new GroupBox();
        ringCapDiameterLabel = new Label();
        ringCapDiameterCombo = new ComboBox();
        ringCapIntervalLabel = new Label();
        ringCapIntervalNumeric = new NumericUpDown();
        ringCapIntervalUnitLabel = new Label();
        zRodDiameterLabel = new Label();
        zRodDiameterCombo = new ComboBox();
        zRodIntervalLabel = new Label();
        zRodIntervalNumeric = new NumericUpDown();
        zRodIntervalUnitLabel = new Label();
        startDepthGroup = new GroupBox();
        ringCapStartDepthLabel = new Label();
        ringCapStartDepthNumeric = new NumericUpDown();
        ringCapStartDepthUnitLabel = new Label();
        zRodStartDepthLabel = new Label();
        zRodStartDepthNumeric = new NumericUpDown();
        zRodStartDepthUnitLabel = new Label();
        startDepthNoteLabel = new Label();
        ((System.ComponentModel.ISupportInitialize)pileCoverNumeric).BeginInit();
        ((System.ComponentModel.ISupportInitialize)pileBarCountNumeric).BeginInit();
        ((System.ComponentModel.ISupportInitialize)pileStirrupSpacingConfinementNumeric).BeginInit();
        ((System.ComponentModel.ISupportInitialize)pileStirrupSpacingGeneralNumeric).BeginInit();
        ((System.ComponentModel.ISupportInitialize)forceFactorNumeric).BeginInit();
        ((System.ComponentModel.ISupportInitialize)manualMomentNumeric).BeginInit();
        ((System.ComponentModel.ISupportInitialize)manualShearNumeric).BeginInit();
        ((System.ComponentModel.ISupportInitialize)manualAxialNumeric).BeginInit();
        ((System.ComponentModel.ISupportInitialize)diaphragmInputNumeric).BeginInit();
        ((System.ComponentModel.ISupportInitialize)diaphragmBarCountNumeric).BeginInit();
        ((System.ComponentModel.ISupportInitialize)diaphragmStirrupSpacingNumeric).BeginInit();
        ((System.ComponentModel.ISupportInitialize)diaphragmCoverNumeric).BeginInit();
        ((System.ComponentModel.ISupportInitialize)capMainCountNumeric).BeginInit();
        ((System.ComponentModel.ISupportInitialize)capSideCountNumeric).BeginInit();
        ((System.ComponentModel.ISupportInitialize)ajCapStirrupSpacingNumeric).BeginInit();
        ((System.ComponentModel.ISupportInitialize)walerInputNumeric).BeginInit();
        ((System.ComponentModel.ISupportInitialize)ajCapMainCountNumeric).BeginInit();
        ((System.ComponentModel.ISupportInitialize)ajCapSideCountNumeric).BeginInit();
        ((System.ComponentModel.ISupportInitialize)bursternTopNumeric).BeginInit();
        ((System.ComponentModel.ISupportInitialize)ajBursternTopNumeric).BeginInit();
        ((System.ComponentModel.ISupportInitialize)ringCapIntervalNumeric).BeginInit();
        ((System.ComponentModel.ISupportInitialize)zRodIntervalNumeric).BeginInit();
        ((System.ComponentModel.ISupportInitialize)ringCapStartDepthNumeric).BeginInit();
        ((System.ComponentModel.ISupportInitialize)zRodStartDepthNumeric).BeginInit();
        boreWallGroup.SuspendLayout();
        lockGroup.SuspendLayout();
        boreCapGroup.SuspendLayout();
        startDepthGroup.SuspendLayout();
        diaphragmWallGroup.SuspendLayout();
        cappingBeamGroup.SuspendLayout();
        concreteWalerGroup.SuspendLayout();
        SuspendLayout();
        // 
        // boreWallGroup
        // 
        boreWallGroup.Text = afx.ajt.pF();
        boreWallGroup.Location = new Point(12, 12);
        boreWallGroup.Size = new Size(1500, 634);
        boreWallGroup.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        boreWallGroup.TabStop = false;
        // 
        // pileCoverLabel
        // 
        pileCoverLabel.Text = afx.ajt.pf();
        pileCoverLabel.Location = new Point(16, 28);
        pileCoverLabel.Size = new Size(90, 20);
        pileCoverLabel.AutoSize = false;
        pileCoverLabel.Visible = false;
        // 
        // pileCoverNumeric
        // 
        pileCoverNumeric.Location = new Point(110, 25);
        pileCoverNumeric.Size = new Size(64, 23);
        pileCoverNumeric.Minimum = 2m;
        pileCoverNumeric.Maximum = 15m;
        pileCoverNumeric.Value = 5m;
        pileCoverNumeric.DecimalPlaces = 1;
        pileCoverNumeric.Visible = false;
        // 
        // pileBarLabel
        // 
        pileBarLabel.Text = afx.ajt.pG();
        pileBarLabel.Location = new Point(16, 27);
        pileBarLabel.Size = new Size(150, 20);
        pileBarLabel.AutoSize = false;
        // 
        // pileBarCombo
        // 
        pileBarCombo.Location = new Point(170, 25);
        pileBarCombo.Size = new Size(70, 23);
        pileBarCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        pileBarCombo.Items.AddRange(steelGradeItems);
        pileBarCombo.SelectedItem = afx.ajt.pg();
        // 
        // pileBarCountLabel
        // 
        pileBarCountLabel.Text = afx.ajt.pH();
        pileBarCountLabel.Location = new Point(254, 27);
        pileBarCountLabel.Size = new Size(120, 20);
        pileBarCountLabel.AutoSize = false;
        // 
        // pileBarCountNumeric
        // 
        pileBarCountNumeric.Location = new Point(378, 25);
        pileBarCountNumeric.Size = new Size(70, 23);
        pileBarCountNumeric.Minimum = 6m;
        pileBarCountNumeric.Maximum = 60m;
        pileBarCountNumeric.Value = 20m;
        // 
        // pileStirrupLabel
        // 
        pileStirrupLabel.Text = afx.ajt.ph();
        pileStirrupLabel.Location = new Point(462, 27);
        pileStirrupLabel.Size = new Size(110, 20);
        pileStirrupLabel.AutoSize = false;
        // 
        // pileStirrupCombo
        // 
        pileStirrupCombo.Location = new Point(576, 25);
        pileStirrupCombo.Size = new Size(70, 23);
        pileStirrupCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        pileStirrupCombo.Items.AddRange(concreteGradeItems);
        pileStirrupCombo.SelectedItem = afx.ajt.pI();
        // 
        // pileStirrupLegLabel
        // 
        pileStirrupLegLabel.Text = afx.ajt.pi();
        pileStirrupLegLabel.Location = new Point(848, 28);
        pileStirrupLegLabel.Size = new Size(60, 20);
        pileStirrupLegLabel.AutoSize = false;
        // 
        // pileStirrupLegCombo
        // 
        pileStirrupLegCombo.Location = new Point(910, 25);
        pileStirrupLegCombo.Size = new Size(178, 23);
        pileStirrupLegCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        pileStirrupLegCombo.Items.Add(afx.ajt.pJ());
        pileStirrupLegCombo.Items.Add(afx.ajt.pj());
        pileStirrupLegCombo.SelectedIndex = 0;
        // 
        // pileStirrupSpacingConfinementLabel
        // 
        pileStirrupSpacingConfinementLabel.Text = afx.ajt.pK();
        pileStirrupSpacingConfinementLabel.Location = new Point(16, 59);
        pileStirrupSpacingConfinementLabel.Size = new Size(230, 20);
        pileStirrupSpacingConfinementLabel.AutoSize = false;
        // 
        // pileStirrupSpacingConfinementNumeric
        // 
        pileStirrupSpacingConfinementNumeric.Location = new Point(250, 57);
        pileStirrupSpacingConfinementNumeric.Size = new Size(70, 23);
        pileStirrupSpacingConfinementNumeric.Minimum = 5m;
        pileStirrupSpacingConfinementNumeric.Maximum = 30m;
        pileStirrupSpacingConfinementNumeric.Value = 10m;
        pileStirrupSpacingConfinementNumeric.DecimalPlaces = 1;
        // 
        // pileStirrupSpacingGeneralLabel
        // 
        pileStirrupSpacingGeneralLabel.Text = afx.ajt.pk();
        pileStirrupSpacingGeneralLabel.Location = new Point(340, 59);
        pileStirrupSpacingGeneralLabel.Size = new Size(230, 20);
        pileStirrupSpacingGeneralLabel.AutoSize = false;
        // 
        // pileStirrupSpacingGeneralNumeric
        // 
        pileStirrupSpacingGeneralNumeric.Location = new Point(576, 57);
        pileStirrupSpacingGeneralNumeric.Size = new Size(70, 23);
        pileStirrupSpacingGeneralNumeric.Minimum = 5m;
        pileStirrupSpacingGeneralNumeric.Maximum = 30m;
        pileStirrupSpacingGeneralNumeric.Value = 20m;
        pileStirrupSpacingGeneralNumeric.DecimalPlaces = 1;
        // 
        // createConfinementZoneCheckbox
        // 
        createConfinementZoneCheckbox.Text = afx.ajt.pL();
        createConfinementZoneCheckbox.Location = new Point(670, 58);
        createConfinementZoneCheckbox.Size = new Size(200, 22);
        createConfinementZoneCheckbox.Checked = true;
        // 
        // solidCapProcessButton
        // 
        solidCapProcessButton.Text = afx.ajt.pl();
        solidCapProcessButton.Location = new Point(1300, 22);
        solidCapProcessButton.Size = new Size(160, 30);
        // 
        // pileForcesButton
        // 
        pileForcesButton.Text = afx.ajt.pM();
        pileForcesButton.Location = new Point(16, 96);
        pileForcesButton.Size = new Size(150, 26);
        // 
        // loneFrictionResultBox
        // 
        loneFrictionResultBox.Text = afx.ajt.pm();
        loneFrictionResultBox.Location = new Point(176, 100);
        loneFrictionResultBox.Size = new Size(400, 20);
        loneFrictionResultBox.AutoSize = false;
        // 
        // forceFactorLabel
        // 
        forceFactorLabel.Text = afx.ajt.pN();
        forceFactorLabel.Location = new Point(584, 100);
        forceFactorLabel.Size = new Size(150, 20);
        forceFactorLabel.AutoSize = false;
        forceFactorLabel.Visible = false;
        // 
        // forceFactorNumeric
        // 
        forceFactorNumeric.Location = new Point(736, 97);
        forceFactorNumeric.Size = new Size(64, 23);
        forceFactorNumeric.Minimum = 1.15m;
        forceFactorNumeric.Maximum = 3.00m;
        forceFactorNumeric.DecimalPlaces = 2;
        forceFactorNumeric.Increment = 0.05m;
        forceFactorNumeric.Visible = false;
        // 
        // manualForcesCheckbox
        // 
        manualForcesCheckbox.Text = afx.ajt.pn();
        manualForcesCheckbox.Location = new Point(816, 99);
        manualForcesCheckbox.Size = new Size(76, 22);
        // 
        // manualMomentLabel
        // 
        manualMomentLabel.Text = afx.ajt.pO();
        manualMomentLabel.Location = new Point(896, 100);
        manualMomentLabel.Size = new Size(28, 20);
        manualMomentLabel.AutoSize = false;
        // 
        // manualMomentNumeric
        // 
        manualMomentNumeric.Location = new Point(926, 97);
        manualMomentNumeric.Size = new Size(80, 23);
        manualMomentNumeric.Minimum = 0m;
        manualMomentNumeric.Maximum = 100000m;
        manualMomentNumeric.Enabled = false;
        // 
        // manualShearLabel
        // 
        manualShearLabel.Text = afx.ajt.po();
        manualShearLabel.Location = new Point(1012, 100);
        manualShearLabel.Size = new Size(28, 20);
        manualShearLabel.AutoSize = false;
        // 
        // manualShearNumeric
        // 
        manualShearNumeric.Location = new Point(1042, 97);
        manualShearNumeric.Size = new Size(80, 23);
        manualShearNumeric.Minimum = 0m;
        manualShearNumeric.Maximum = 100000m;
        manualShearNumeric.Enabled = false;
        // 
        // manualAxialLabel
        // 
        manualAxialLabel.Text = afx.ajt.pP();
        manualAxialLabel.Location = new Point(1128, 100);
        manualAxialLabel.Size = new Size(28, 20);
        manualAxialLabel.AutoSize = false;
        // 
        // manualAxialNumeric
        // 
        manualAxialNumeric.Location = new Point(1158, 97);
        manualAxialNumeric.Size = new Size(80, 23);
        manualAxialNumeric.Minimum = 0m;
        manualAxialNumeric.Maximum = 100000m;
        manualAxialNumeric.Enabled = false;
        // 
        // pileInteractionChart, pileStrainChart
        // 
        pileInteractionChart.Location = new Point(16, 192);
        pileInteractionChart.Size = new Size(620, 422);
        pileStrainChart.Location = new Point(644, 192);
        pileStrainChart.Size = new Size(580, 422);
        // 
        // solidCapResultBox
        // 
        solidCapResultBox.Location = new Point(1232, 192);
        solidCapResultBox.Size = new Size(252, 422);
        solidCapResultBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        solidCapResultBox.ReadOnly = true;
        solidCapResultBox.ScrollBars = RichTextBoxScrollBars.Vertical;
        solidCapResultBox.Font = new Font(afx.ajt.IR(), 8F);
        // 
        // boreWallGroup events
        // 
        solidCapProcessButton.Click += new EventHandler(BoruKazikKapasitesi);
        pileForcesButton.Click += new EventHandler(LoneFactorNumeric_ValueChanged);
        forceFactorNumeric.ValueChanged += new EventHandler(DgmtBufferoptions_ValueChanged);
        manualForcesCheckbox.CheckedChanged += new EventHandler(DgmtUsePileSignals_CheckedChanged);
        // 
        // boreWallGroup Controls
        // 
        boreWallGroup.Controls.Add(pileCoverLabel);
        boreWallGroup.Controls.Add(pileCoverNumeric);
        boreWallGroup.Controls.Add(pileBarLabel);
        boreWallGroup.Controls.Add(pileBarCombo);
        boreWallGroup.Controls.Add(pileBarCountLabel);
        boreWallGroup.Controls.Add(pileBarCountNumeric);
        boreWallGroup.Controls.Add(pileStirrupLabel);
        boreWallGroup.Controls.Add(pileStirrupCombo);
        boreWallGroup.Controls.Add(pileStirrupLegLabel);
        boreWallGroup.Controls.Add(pileStirrupLegCombo);
        boreWallGroup.Controls.Add(pileStirrupSpacingConfinementLabel);
        boreWallGroup.Controls.Add(pileStirrupSpacingConfinementNumeric);
        boreWallGroup.Controls.Add(pileStirrupSpacingGeneralLabel);
        boreWallGroup.Controls.Add(pileStirrupSpacingGeneralNumeric);
        boreWallGroup.Controls.Add(createConfinementZoneCheckbox);
        boreWallGroup.Controls.Add(solidCapProcessButton);
        boreWallGroup.Controls.Add(pileForcesButton);
        boreWallGroup.Controls.Add(loneFrictionResultBox);
        boreWallGroup.Controls.Add(forceFactorLabel);
        boreWallGroup.Controls.Add(forceFactorNumeric);
        boreWallGroup.Controls.Add(manualForcesCheckbox);
        boreWallGroup.Controls.Add(manualMomentLabel);
        boreWallGroup.Controls.Add(manualMomentNumeric);
        boreWallGroup.Controls.Add(manualShearLabel);
        boreWallGroup.Controls.Add(manualShearNumeric);
        boreWallGroup.Controls.Add(manualAxialLabel);
        boreWallGroup.Controls.Add(manualAxialNumeric);
        boreWallGroup.Controls.Add(pileInteractionChart);
        boreWallGroup.Controls.Add(pileStrainChart);
        boreWallGroup.Controls.Add(solidCapResultBox);
        // 
        // lockGroup
        // 
        lockGroup.Text = afx.ajt.pp();
        lockGroup.Location = new Point(16, 126);
        lockGroup.Size = new Size(680, 58);
        // 
        // lockBarCheckbox
        // 
        lockBarCheckbox.Text = afx.ajt.pQ();
        lockBarCheckbox.Location = new Point(12, 24);
        lockBarCheckbox.Size = new Size(268, 22);
        lockBarCheckbox.AutoSize = false;
        // 
        // barDiameterLabel
        // 
        barDiameterLabel.Text = afx.ajt.pq();
        barDiameterLabel.Location = new Point(292, 26);
        barDiameterLabel.Size = new Size(100, 18);
        barDiameterLabel.AutoSize = false;
        // 
        // barDiameterCombo
        // 
        barDiameterCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        barDiameterCombo.Location = new Point(396, 23);
        barDiameterCombo.Size = new Size(70, 23);
        barDiameterCombo.Items.AddRange(new object[] { afx.ajt.pR(), afx.ajt.pr(), afx.ajt.pS(), afx.ajt.ps(), afx.ajt.pg(), afx.ajt.pT(), afx.ajt.pt(), afx.ajt.pU(), afx.ajt.pu() });
        // 
        // stirrupDiameterLabel
        // 
        stirrupDiameterLabel.Text = afx.ajt.pV();
        stirrupDiameterLabel.Location = new Point(486, 26);
        stirrupDiameterLabel.Size = new Size(96, 18);
        stirrupDiameterLabel.AutoSize = false;
        // 
        // stirrupDiameterCombo
        // 
        stirrupDiameterCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        stirrupDiameterCombo.Location = new Point(586, 23);
        stirrupDiameterCombo.Size = new Size(70, 23);
        stirrupDiameterCombo.Items.AddRange(new object[] { afx.ajt.pv(), afx.ajt.pI(), afx.ajt.pR(), afx.ajt.pr() });
        // 
        // lockGroup Controls
        // 
        lockGroup.Controls.Add(lockBarCheckbox);
        lockGroup.Controls.Add(barDiameterLabel);
        lockGroup.Controls.Add(barDiameterCombo);
        lockGroup.Controls.Add(stirrupDiameterLabel);
        lockGroup.Controls.Add(stirrupDiameterCombo);
        boreWallGroup.Controls.Add(lockGroup);
        // 
        // autoDesignButton
        // 
        autoDesignButton.Text = afx.ajt.pW();
        autoDesignButton.Location = new Point(1300, 58);
        autoDesignButton.Size = new Size(160, 30);
        autoDesignButton.Click += new EventHandler(AutoDesignButton_Click);
        boreWallGroup.Controls.Add(autoDesignButton);
        // 
        // boreCapGroup
        // 
        boreCapGroup.Text = afx.ajt.pw();
        boreCapGroup.Location = new Point(706, 126);
        boreCapGroup.Size = new Size(774, 58);
        // 
        // ringCapDiameterLabel
        // 
        ringCapDiameterLabel.Text = afx.ajt.pX();
        ringCapDiameterLabel.Location = new Point(12, 26);
        ringCapDiameterLabel.Size = new Size(62, 18);
        ringCapDiameterLabel.AutoSize = false;
        // 
        // ringCapDiameterCombo
        // 
        ringCapDiameterCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        ringCapDiameterCombo.Location = new Point(78, 23);
        ringCapDiameterCombo.Size = new Size(70, 23);
        ringCapDiameterCombo.Items.AddRange(new object[] { afx.ajt.pI(), afx.ajt.pR(), afx.ajt.pr(), afx.ajt.pS(), afx.ajt.ps(), afx.ajt.pg(), afx.ajt.pT() });
        // 
        // ringCapIntervalLabel
        // 
        ringCapIntervalLabel.Text = afx.ajt.px();
        ringCapIntervalLabel.Location = new Point(154, 26);
        ringCapIntervalLabel.Size = new Size(56, 18);
        ringCapIntervalLabel.AutoSize = false;
        // 
        // ringCapIntervalNumeric
        // 
        ringCapIntervalNumeric.Minimum = 0.5m;
        ringCapIntervalNumeric.Maximum = 10m;
        ringCapIntervalNumeric.DecimalPlaces = 2;
        ringCapIntervalNumeric.Increment = 0.25m;
        ringCapIntervalNumeric.Location = new Point(214, 23);
        ringCapIntervalNumeric.Size = new Size(76, 23);
        // 
        // ringCapIntervalUnitLabel
        // 
        ringCapIntervalUnitLabel.Text = afx.ajt.pY();
        ringCapIntervalUnitLabel.Location = new Point(296, 26);
        ringCapIntervalUnitLabel.Size = new Size(50, 18);
        ringCapIntervalUnitLabel.AutoSize = false;
        // 
        // zRodDiameterLabel
        // 
        zRodDiameterLabel.Text = afx.ajt.py();
        zRodDiameterLabel.Location = new Point(366, 26);
        zRodDiameterLabel.Size = new Size(78, 18);
        zRodDiameterLabel.AutoSize = false;
        // 
        // zRodDiameterCombo
        // 
        zRodDiameterCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        zRodDiameterCombo.Location = new Point(448, 23);
        zRodDiameterCombo.Size = new Size(70, 23);
        zRodDiameterCombo.Items.AddRange(new object[] { afx.ajt.pI(), afx.ajt.pR(), afx.ajt.pr(), afx.ajt.pS(), afx.ajt.ps(), afx.ajt.pg(), afx.ajt.pT() });
        // 
        // zRodIntervalLabel
        // 
        zRodIntervalLabel.Text = afx.ajt.px();
        zRodIntervalLabel.Location = new Point(524, 26);
        zRodIntervalLabel.Size = new Size(56, 18);
        zRodIntervalLabel.AutoSize = false;
        // 
        // zRodIntervalNumeric
        // 
        zRodIntervalNumeric.Minimum = 0.5m;
        zRodIntervalNumeric.Maximum = 10m;
        zRodIntervalNumeric.DecimalPlaces = 2;
        zRodIntervalNumeric.Increment = 0.25m;
        zRodIntervalNumeric.Location = new Point(584, 23);
        zRodIntervalNumeric.Size = new Size(76, 23);
        // 
        // zRodIntervalUnitLabel
        // 
        zRodIntervalUnitLabel.Text = afx.ajt.pZ();
        zRodIntervalUnitLabel.Location = new Point(666, 26);
        zRodIntervalUnitLabel.Size = new Size(96, 18);
        zRodIntervalUnitLabel.AutoSize = false;
        // 
        // boreCapGroup Controls
        // 
        boreCapGroup.Controls.Add(ringCapDiameterLabel);
        boreCapGroup.Controls.Add(ringCapDiameterCombo);
        boreCapGroup.Controls.Add(ringCapIntervalLabel);
        boreCapGroup.Controls.Add(ringCapIntervalNumeric);
        boreCapGroup.Controls.Add(ringCapIntervalUnitLabel);
        boreCapGroup.Controls.Add(zRodDiameterLabel);
        boreCapGroup.Controls.Add(zRodDiameterCombo);
        boreCapGroup.Controls.Add(zRodIntervalLabel);
        boreCapGroup.Controls.Add(zRodIntervalNumeric);
        boreCapGroup.Controls.Add(zRodIntervalUnitLabel);
        boreWallGroup.Controls.Add(boreCapGroup);
        // 
        // startDepthGroup
        // 
        startDepthGroup.Text = afx.ajt.du();
        startDepthGroup.Location = new Point(1240, 192);
        startDepthGroup.Size = new Size(240, 138);
        // 
        // ringCapStartDepthLabel
        // 
        ringCapStartDepthLabel.Text = afx.ajt.pz();
        ringCapStartDepthLabel.Location = new Point(12, 27);
        ringCapStartDepthLabel.Size = new Size(116, 18);
        ringCapStartDepthLabel.AutoSize = false;
        // 
        // ringCapStartDepthNumeric
        // 
        ringCapStartDepthNumeric.Minimum = 0m;
        ringCapStartDepthNumeric.Maximum = 20m;
        ringCapStartDepthNumeric.DecimalPlaces = 2;
        ringCapStartDepthNumeric.Increment = 0.25m;
        ringCapStartDepthNumeric.Location = new Point(132, 24);
        ringCapStartDepthNumeric.Size = new Size(64, 23);
        // 
        // ringCapStartDepthUnitLabel
        // 
        ringCapStartDepthUnitLabel.Text = afx.ajt.QA();
        ringCapStartDepthUnitLabel.Location = new Point(202, 27);
        ringCapStartDepthUnitLabel.Size = new Size(24, 18);
        ringCapStartDepthUnitLabel.AutoSize = false;
        // 
        // zRodStartDepthLabel
        // 
        zRodStartDepthLabel.Text = afx.ajt.Qa();
        zRodStartDepthLabel.Location = new Point(12, 61);
        zRodStartDepthLabel.Size = new Size(116, 18);
        zRodStartDepthLabel.AutoSize = false;
        // 
        // zRodStartDepthNumeric
        // 
        zRodStartDepthNumeric.Minimum = 0m;
        zRodStartDepthNumeric.Maximum = 20m;
        zRodStartDepthNumeric.DecimalPlaces = 2;
        zRodStartDepthNumeric.Increment = 0.25m;
        zRodStartDepthNumeric.Location = new Point(132, 58);
        zRodStartDepthNumeric.Size = new Size(64, 23);
        // 
        // zRodStartDepthUnitLabel
        // 
        zRodStartDepthUnitLabel.Text = afx.ajt.QA();
        zRodStartDepthUnitLabel.Location = new Point(202, 61);
        zRodStartDepthUnitLabel.Size = new Size(24, 18);
        zRodStartDepthUnitLabel.AutoSize = false;
        // 
        // startDepthNoteLabel
        // 
        startDepthNoteLabel.Text = afx.ajt.QB();
        startDepthNoteLabel.Location = new Point(12, 88);
        startDepthNoteLabel.Size = new Size(214, 44);
        startDepthNoteLabel.AutoSize = false;
        // 
        // startDepthGroup Controls
        // 
        startDepthGroup.Controls.Add(ringCapStartDepthLabel);
        startDepthGroup.Controls.Add(ringCapStartDepthNumeric);
        startDepthGroup.Controls.Add(ringCapStartDepthUnitLabel);
        startDepthGroup.Controls.Add(zRodStartDepthLabel);
        startDepthGroup.Controls.Add(zRodStartDepthNumeric);
        startDepthGroup.Controls.Add(zRodStartDepthUnitLabel);
        startDepthGroup.Controls.Add(startDepthNoteLabel);
        boreWallGroup.Controls.Add(startDepthGroup);
        // 
        // diaphragmWallGroup
        // 
        diaphragmWallGroup.Text = afx.ajt.Qb();
        diaphragmWallGroup.Location = new Point(12, 12);
        diaphragmWallGroup.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        diaphragmWallGroup.Size = new Size(1500, 600);
        diaphragmWallGroup.TabStop = false;
        // 
        // diaphragmInputLabel
        // 
        diaphragmInputLabel.Text = afx.ajt.pf();
        diaphragmInputLabel.Location = new Point(16, 28);
        diaphragmInputLabel.Size = new Size(90, 20);
        diaphragmInputLabel.AutoSize = false;
        diaphragmInputLabel.Visible = false;
        // 
        // diaphragmInputNumeric
        // 
        diaphragmInputNumeric.Location = new Point(110, 25);
        diaphragmInputNumeric.Size = new Size(64, 23);
        diaphragmInputNumeric.Minimum = 2m;
        diaphragmInputNumeric.Maximum = 15m;
        diaphragmInputNumeric.Value = 5m;
        diaphragmInputNumeric.DecimalPlaces = 1;
        diaphragmInputNumeric.Visible = false;
        // 
        // diaphragmFirstCheckbox
        // 
        diaphragmFirstCheckbox.Text = afx.ajt.pW();
        diaphragmFirstCheckbox.Location = new Point(190, 27);
        diaphragmFirstCheckbox.Size = new Size(190, 22);
        diaphragmFirstCheckbox.Checked = true;
        diaphragmFirstCheckbox.CheckedChanged += new EventHandler(HandleReinforcementTensionLayersStateChanged);
        // 
        // diaphragmSecondCheckbox
        // 
        diaphragmSecondCheckbox.Text = afx.ajt.QC();
        diaphragmSecondCheckbox.Location = new Point(16, 58);
        diaphragmSecondCheckbox.Size = new Size(220, 22);
        diaphragmSecondCheckbox.CheckedChanged += new EventHandler(HandleReinforcementTensionLayersStateChanged);
        // 
        // diaphragmStirrupLabel
        // 
        diaphragmStirrupLabel.Text = afx.ajt.Qc();
        diaphragmStirrupLabel.Location = new Point(260, 61);
        diaphragmStirrupLabel.Size = new Size(160, 20);
        diaphragmStirrupLabel.AutoSize = false;
        // 
        // diaphragmStirrupCombo
        // 
        diaphragmStirrupCombo.Location = new Point(424, 58);
        diaphragmStirrupCombo.Size = new Size(64, 23);
        diaphragmStirrupCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        diaphragmStirrupCombo.Items.AddRange(steelGradeItems);
        diaphragmStirrupCombo.SelectedItem = afx.ajt.pr();
        diaphragmStirrupCombo.Enabled = false;
        // 
        // diaphragmStirrupSpacingLabel
        // 
        diaphragmStirrupSpacingLabel.Text = afx.ajt.QD();
        diaphragmStirrupSpacingLabel.Location = new Point(500, 61);
        diaphragmStirrupSpacingLabel.Size = new Size(80, 20);
        diaphragmStirrupSpacingLabel.AutoSize = false;
        // 
        // diaphragmStirrupSpacingNumeric
        // 
        diaphragmStirrupSpacingNumeric.Location = new Point(584, 58);
        diaphragmStirrupSpacingNumeric.Size = new Size(64, 23);
        diaphragmStirrupSpacingNumeric.Minimum = 7.5m;
        diaphragmStirrupSpacingNumeric.Maximum = 30m;
        diaphragmStirrupSpacingNumeric.DecimalPlaces = 1;
        diaphragmStirrupSpacingNumeric.Increment = 2.5m;
        diaphragmStirrupSpacingNumeric.Value = 15m;
        diaphragmStirrupSpacingNumeric.Enabled = false;
        diaphragmFirstCheckbox.CheckedChanged += new EventHandler(HandleReinforcementLayerSpacingStateChanged);
        diaphragmSecondCheckbox.CheckedChanged += new EventHandler(HandleReinforcementLayerSpacingStateChanged);
        // 
        // diaphragmBarLabel
        // 
        diaphragmBarLabel.Text = afx.ajt.Qd();
        diaphragmBarLabel.Location = new Point(390, 28);
        diaphragmBarLabel.Size = new Size(110, 20);
        diaphragmBarLabel.AutoSize = false;
        // 
        // diaphragmBarCombo
        // 
        diaphragmBarCombo.Location = new Point(502, 25);
        diaphragmBarCombo.Size = new Size(64, 23);
        diaphragmBarCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        diaphragmBarCombo.Items.AddRange(steelGradeItems);
        diaphragmBarCombo.SelectedItem = afx.ajt.pg();
        // 
        // diaphragmBarCountLabel
        // 
        diaphragmBarCountLabel.Text = afx.ajt.QE();
        diaphragmBarCountLabel.Location = new Point(582, 28);
        diaphragmBarCountLabel.Size = new Size(120, 20);
        diaphragmBarCountLabel.AutoSize = false;
        // 
        // diaphragmBarCountNumeric
        // 
        diaphragmBarCountNumeric.Location = new Point(704, 25);
        diaphragmBarCountNumeric.Size = new Size(64, 23);
        diaphragmBarCountNumeric.Minimum = 5m;
        diaphragmBarCountNumeric.Maximum = 30m;
        diaphragmBarCountNumeric.Value = 15m;
        diaphragmBarCountNumeric.DecimalPlaces = 1;
        // 
        // diaphragmCoverLabel
        // 
        diaphragmCoverLabel.Text = afx.ajt.pN();
        diaphragmCoverLabel.Location = new Point(784, 28);
        diaphragmCoverLabel.Size = new Size(150, 20);
        diaphragmCoverLabel.AutoSize = false;
        diaphragmCoverLabel.Visible = false;
        // 
        // diaphragmCoverNumeric
        // 
        diaphragmCoverNumeric.Location = new Point(936, 25);
        diaphragmCoverNumeric.Size = new Size(64, 23);
        diaphragmCoverNumeric.Minimum = 1.15m;
        diaphragmCoverNumeric.Maximum = 3.00m;
        diaphragmCoverNumeric.DecimalPlaces = 2;
        diaphragmCoverNumeric.Increment = 0.05m;
        diaphragmCoverNumeric.Value = 1.5m;
        diaphragmCoverNumeric.Visible = false;
        // 
        // diaphragmProcessButton
        // 
        diaphragmProcessButton.Text = afx.ajt.pl();
        diaphragmProcessButton.Location = new Point(1330, 22);
        diaphragmProcessButton.Size = new Size(154, 28);
        // 
        // diaphragmInteractionChart
        // 
        diaphragmInteractionChart.Location = new Point(16, 100);
        diaphragmInteractionChart.Size = new Size(700, 480);
        // 
        // diaphragmResultBox
        // 
        diaphragmResultBox.Location = new Point(732, 100);
        diaphragmResultBox.Size = new Size(752, 480);
        diaphragmResultBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        diaphragmResultBox.ReadOnly = true;
        diaphragmResultBox.ScrollBars = RichTextBoxScrollBars.Vertical;
        diaphragmResultBox.Font = new Font(afx.ajt.IR(), 9F);
        diaphragmProcessButton.Click += new EventHandler(DgmtKapasitesi);
        // 
        // diaphragmWallGroup Controls
        // 
        diaphragmWallGroup.Controls.Add(diaphragmInputLabel);
        diaphragmWallGroup.Controls.Add(diaphragmInputNumeric);
        diaphragmWallGroup.Controls.Add(diaphragmFirstCheckbox);
        diaphragmWallGroup.Controls.Add(diaphragmSecondCheckbox);
        diaphragmWallGroup.Controls.Add(diaphragmStirrupLabel);
        diaphragmWallGroup.Controls.Add(diaphragmStirrupCombo);
        diaphragmWallGroup.Controls.Add(diaphragmStirrupSpacingLabel);
        diaphragmWallGroup.Controls.Add(diaphragmStirrupSpacingNumeric);
        diaphragmWallGroup.Controls.Add(diaphragmBarLabel);
        diaphragmWallGroup.Controls.Add(diaphragmBarCombo);
        diaphragmWallGroup.Controls.Add(diaphragmBarCountLabel);
        diaphragmWallGroup.Controls.Add(diaphragmBarCountNumeric);
        diaphragmWallGroup.Controls.Add(diaphragmCoverLabel);
        diaphragmWallGroup.Controls.Add(diaphragmCoverNumeric);
        diaphragmWallGroup.Controls.Add(diaphragmProcessButton);
        diaphragmWallGroup.Controls.Add(diaphragmInteractionChart);
        diaphragmWallGroup.Controls.Add(diaphragmResultBox);
        // 
        // sacLangiWallGroup
        // 
        sacLangiWallGroup.Text = afx.ajt.Qe();
        sacLangiWallGroup.Location = new Point(12, 12);
        sacLangiWallGroup.Size = new Size(1500, 634);
        sacLangiWallGroup.TabStop = false;
        // 
        // sheetPileInputLabel
        // 
        sheetPileInputLabel.Text = afx.ajt.pN();
        sheetPileInputLabel.Location = new Point(16, 28);
        sheetPileInputLabel.Size = new Size(160, 20);
        sheetPileInputLabel.AutoSize = false;
        sheetPileInputLabel.Visible = false;
        // 
        // sheetPileInputNumeric
        // 
        sheetPileInputNumeric.Location = new Point(180, 25);
        sheetPileInputNumeric.Size = new Size(80, 23);
        sheetPileInputNumeric.Minimum = 1.0m;
        sheetPileInputNumeric.Maximum = 5.0m;
        sheetPileInputNumeric.Value = 1.5m;
        sheetPileInputNumeric.DecimalPlaces = 2;
        sheetPileInputNumeric.Increment = 0.05m;
        sheetPileInputNumeric.Visible = false;
        // 
        // sheetPileProcessButton
        // 
        sheetPileProcessButton.Text = afx.ajt.pl();
        sheetPileProcessButton.Location = new Point(1330, 22);
        sheetPileProcessButton.Size = new Size(154, 28);
        // 
        // sheetPileResultBox
        // 
        sheetPileResultBox.Location = new Point(16, 60);
        sheetPileResultBox.Size = new Size(1468, 558);
        sheetPileResultBox.ReadOnly = true;
        sheetPileResultBox.ScrollBars = RichTextBoxScrollBars.Vertical;
        sheetPileResultBox.Font = new Font(afx.ajt.IR(), 8.5F);
        sheetPileProcessButton.Click += new EventHandler(SacLangiDuvar);
        // 
        // sacLangiWallGroup Controls
        // 
        sacLangiWallGroup.Controls.Add(sheetPileInputLabel);
        sacLangiWallGroup.Controls.Add(sheetPileInputNumeric);
        sacLangiWallGroup.Controls.Add(sheetPileProcessButton);
        sacLangiWallGroup.Controls.Add(sheetPileResultBox);
        // 
        // cappingBeamGroup
        // 
        cappingBeamGroup.Text = afx.ajt.QF();
        cappingBeamGroup.Location = new Point(12, 664);
        cappingBeamGroup.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        cappingBeamGroup.Size = new Size(1500, 420);
        cappingBeamGroup.TabStop = false;
        // 
        // cappingFirstCheckbox
        // 
        cappingFirstCheckbox.Text = afx.ajt.pW();
        cappingFirstCheckbox.Location = new Point(16, 27);
        cappingFirstCheckbox.Size = new Size(190, 22);
        cappingFirstCheckbox.Checked = true;
        // 
        // cappingSecondCheckbox
        // 
        cappingSecondCheckbox.Text = afx.ajt.QC();
        cappingSecondCheckbox.Location = new Point(212, 27);
        cappingSecondCheckbox.Size = new Size(220, 22);
        cappingFirstCheckbox.CheckedChanged += new EventHandler(HandleReinforcementCompressionLayersStateChanged);
        cappingSecondCheckbox.CheckedChanged += new EventHandler(HandleReinforcementCompressionLayersStateChanged);
        // 
        // cappingProcessButton
        // 
        cappingProcessButton.Text = afx.ajt.Qf();
        cappingProcessButton.Location = new Point(1380, 22);
        cappingProcessButton.Size = new Size(104, 28);
        cappingProcessButton.Visible = false;
        // 
        // capMainLabel
        // 
        capMainLabel.Text = afx.ajt.QG();
        capMainLabel.Location = new Point(16, 60);
        capMainLabel.Size = new Size(160, 20);
        capMainLabel.AutoSize = false;
        // 
        // capMainCombo
        // 
        capMainCombo.Location = new Point(178, 57);
        capMainCombo.Size = new Size(64, 23);
        capMainCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        capMainCombo.Items.AddRange(steelGradeItems);
        capMainCombo.SelectedItem = afx.ajt.pt();
        // 
        // capMainCountLabel
        // 
        capMainCountLabel.Text = afx.ajt.Qg();
        capMainCountLabel.Location = new Point(258, 60);
        capMainCountLabel.Size = new Size(180, 20);
        capMainCountLabel.AutoSize = false;
        // 
        // capMainCountNumeric
        // 
        capMainCountNumeric.Location = new Point(440, 57);
        capMainCountNumeric.Size = new Size(64, 23);
        capMainCountNumeric.Minimum = 4m;
        capMainCountNumeric.Maximum = 12m;
        capMainCountNumeric.Value = 6m;
        // 
        // capSideLabel
        // 
        capSideLabel.Text = afx.ajt.QH();
        capSideLabel.Location = new Point(520, 60);
        capSideLabel.Size = new Size(160, 20);
        capSideLabel.AutoSize = false;
        // 
        // capSideCombo
        // 
        capSideCombo.Location = new Point(682, 57);
        capSideCombo.Size = new Size(64, 23);
        capSideCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        capSideCombo.Items.AddRange(steelGradeItems);
        capSideCombo.SelectedItem = afx.ajt.pS();
        // 
        // capSideCountLabel
        // 
        capSideCountLabel.Text = afx.ajt.Qh();
        capSideCountLabel.Location = new Point(762, 60);
        capSideCountLabel.Size = new Size(190, 20);
        capSideCountLabel.AutoSize = false;
        // 
        // capSideCountNumeric
        // 
        capSideCountNumeric.Location = new Point(954, 57);
        capSideCountNumeric.Size = new Size(64, 23);
        capSideCountNumeric.Minimum = 0m;
        capSideCountNumeric.Maximum = 10m;
        capSideCountNumeric.Value = 4m;
        // 
        // capStirrupLabel
        // 
        capStirrupLabel.Text = afx.ajt.ph();
        capStirrupLabel.Location = new Point(1034, 60);
        capStirrupLabel.Size = new Size(110, 20);
        capStirrupLabel.AutoSize = false;
        // 
        // ajCapStirrupCombo
        // 
        ajCapStirrupCombo.Location = new Point(1146, 57);
        ajCapStirrupCombo.Size = new Size(64, 23);
        ajCapStirrupCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        ajCapStirrupCombo.Items.AddRange(concreteGradeItems);
        ajCapStirrupCombo.SelectedItem = afx.ajt.pR();
        // 
        // capStirrupSpacingLabel
        // 
        capStirrupSpacingLabel.Text = afx.ajt.QI();
        capStirrupSpacingLabel.Location = new Point(1226, 60);
        capStirrupSpacingLabel.Size = new Size(120, 20);
        capStirrupSpacingLabel.AutoSize = false;
        // 
        // ajCapStirrupSpacingNumeric
        // 
        ajCapStirrupSpacingNumeric.Location = new Point(1346, 57);
        ajCapStirrupSpacingNumeric.Size = new Size(64, 23);
        ajCapStirrupSpacingNumeric.Minimum = 5m;
        ajCapStirrupSpacingNumeric.Maximum = 30m;
        ajCapStirrupSpacingNumeric.Value = 15m;
        ajCapStirrupSpacingNumeric.DecimalPlaces = 1;
        // 
        // cappingSectionDrawing
        // 
        cappingSectionDrawing.Location = new Point(16, 92);
        cappingSectionDrawing.Size = new Size(560, 318);
        // 
        // cappingResultBox
        // 
        cappingResultBox.Location = new Point(584, 92);
        cappingResultBox.Size = new Size(900, 318);
        cappingResultBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        cappingResultBox.ScrollBars = RichTextBoxScrollBars.Vertical;
        cappingResultBox.ReadOnly = true;
        cappingResultBox.Font = new Font(afx.ajt.IR(), 8F);
        cappingProcessButton.Click += new EventHandler(CappingRun_Click);
        // 
        // cappingBeamGroup Controls
        // 
        cappingBeamGroup.Controls.Add(cappingSectionDrawing);
        cappingBeamGroup.Controls.Add(cappingFirstCheckbox);
        cappingBeamGroup.Controls.Add(cappingSecondCheckbox);
        cappingBeamGroup.Controls.Add(capMainLabel);
        cappingBeamGroup.Controls.Add(capMainCombo);
        cappingBeamGroup.Controls.Add(capMainCountLabel);
        cappingBeamGroup.Controls.Add(capMainCountNumeric);
        cappingBeamGroup.Controls.Add(capSideLabel);
        cappingBeamGroup.Controls.Add(capSideCombo);
        cappingBeamGroup.Controls.Add(capSideCountLabel);
        cappingBeamGroup.Controls.Add(capSideCountNumeric);
        cappingBeamGroup.Controls.Add(capStirrupLabel);
        cappingBeamGroup.Controls.Add(ajCapStirrupCombo);
        cappingBeamGroup.Controls.Add(capStirrupSpacingLabel);
        cappingBeamGroup.Controls.Add(ajCapStirrupSpacingNumeric);
        cappingBeamGroup.Controls.Add(cappingProcessButton);
        cappingBeamGroup.Controls.Add(cappingResultBox);
        // 
        // concreteWalerGroup
        // 
        concreteWalerGroup.Text = afx.ajt.Qi();
        concreteWalerGroup.Location = new Point(12, 1094);
        concreteWalerGroup.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        concreteWalerGroup.Size = new Size(1500, 640);
        concreteWalerGroup.TabStop = false;
        // 
        // walerFirstCheckbox
        // 
        walerFirstCheckbox.Text = afx.ajt.pW();
        walerFirstCheckbox.Location = new Point(16, 27);
        walerFirstCheckbox.Size = new Size(190, 22);
        walerFirstCheckbox.Checked = true;
        // 
        // walerSecondCheckbox
        // 
        walerSecondCheckbox.Text = afx.ajt.QC();
        walerSecondCheckbox.Location = new Point(970, 57);
        walerSecondCheckbox.Size = new Size(220, 22);
        walerFirstCheckbox.CheckedChanged += new EventHandler(HandleStirrupSpacingStateChanged);
        walerSecondCheckbox.CheckedChanged += new EventHandler(HandleStirrupSpacingStateChanged);
        // 
        // walerThirdCheckbox
        // 
        walerThirdCheckbox.Text = afx.ajt.QJ();
        walerThirdCheckbox.Location = new Point(420, 57);
        walerThirdCheckbox.Size = new Size(200, 22);
        // 
        // walerInputLabel
        // 
        walerInputLabel.Text = afx.ajt.Qj();
        walerInputLabel.Location = new Point(626, 60);
        walerInputLabel.Size = new Size(220, 20);
        walerInputLabel.AutoSize = false;
        // 
        // walerInputNumeric
        // 
        walerInputNumeric.Location = new Point(852, 57);
        walerInputNumeric.Size = new Size(90, 23);
        walerInputNumeric.Minimum = 0m;
        walerInputNumeric.Maximum = 100000m;
        walerInputNumeric.DecimalPlaces = 1;
        walerInputNumeric.Increment = 10m;
        walerInputNumeric.Enabled = false;
        walerThirdCheckbox.CheckedChanged += new EventHandler(HandleStirrupSpacingFallbackStateChanged);
        // 
        // walerProcessButton
        // 
        walerProcessButton.Text = afx.ajt.QK();
        walerProcessButton.Location = new Point(1330, 22);
        walerProcessButton.Size = new Size(154, 28);
        walerProcessButton.Visible = false;
        // 
        // ajCapMainLabel
        // 
        ajCapMainLabel.Text = afx.ajt.QG();
        ajCapMainLabel.Location = new Point(216, 28);
        ajCapMainLabel.Size = new Size(160, 20);
        ajCapMainLabel.AutoSize = false;
        // 
        // ajCapMainCombo
        // 
        ajCapMainCombo.Location = new Point(378, 25);
        ajCapMainCombo.Size = new Size(64, 23);
        ajCapMainCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        ajCapMainCombo.Items.AddRange(steelGradeItems);
        ajCapMainCombo.SelectedItem = afx.ajt.pS();
        // 
        // ajCapMainCountLabel
        // 
        ajCapMainCountLabel.Text = afx.ajt.Qk();
        ajCapMainCountLabel.Location = new Point(458, 28);
        ajCapMainCountLabel.Size = new Size(180, 20);
        ajCapMainCountLabel.AutoSize = false;
        // 
        // ajCapMainCountNumeric
        // 
        ajCapMainCountNumeric.Location = new Point(640, 25);
        ajCapMainCountNumeric.Size = new Size(64, 23);
        ajCapMainCountNumeric.Minimum = 3m;
        ajCapMainCountNumeric.Maximum = 12m;
        ajCapMainCountNumeric.Value = 3m;
        // 
        // bursternTopLabel
        // 
        bursternTopLabel.Text = afx.ajt.QL();
        bursternTopLabel.Location = new Point(1196, 58);
        bursternTopLabel.Size = new Size(120, 20);
        bursternTopLabel.AutoSize = false;
        // 
        // bursternTopNumeric
        // 
        bursternTopNumeric.Location = new Point(1320, 55);
        bursternTopNumeric.Size = new Size(64, 23);
        bursternTopNumeric.Minimum = 3m;
        bursternTopNumeric.Maximum = 12m;
        bursternTopNumeric.Value = 3m;
        bursternTopNumeric.Visible = false;
        bursternTopLabel.Visible = false;
        // 
        // ajCapSideLabel
        // 
        ajCapSideLabel.Text = afx.ajt.Ql();
        ajCapSideLabel.Location = new Point(720, 28);
        ajCapSideLabel.Size = new Size(160, 20);
        ajCapSideLabel.AutoSize = false;
        // 
        // ajCapSideCombo
        // 
        ajCapSideCombo.Location = new Point(882, 25);
        ajCapSideCombo.Size = new Size(64, 23);
        ajCapSideCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        ajCapSideCombo.Items.AddRange(steelGradeItems);
        ajCapSideCombo.SelectedItem = afx.ajt.pS();
        // 
        // ajCapSideCountLabel
        // 
        ajCapSideCountLabel.Text = afx.ajt.QM();
        ajCapSideCountLabel.Location = new Point(962, 28);
        ajCapSideCountLabel.Size = new Size(180, 20);
        ajCapSideCountLabel.AutoSize = false;
        // 
        // ajCapSideCountNumeric
        // 
        ajCapSideCountNumeric.Location = new Point(1144, 25);
        ajCapSideCountNumeric.Size = new Size(64, 23);
        ajCapSideCountNumeric.Minimum = 2m;
        ajCapSideCountNumeric.Maximum = 10m;
        ajCapSideCountNumeric.Value = 4m;
        // 
        // ajBursternLabel
        // 
        ajBursternLabel.Text = afx.ajt.ph();
        ajBursternLabel.Location = new Point(16, 58);
        ajBursternLabel.Size = new Size(110, 20);
        ajBursternLabel.AutoSize = false;
        // 
        // ajBursternCombo
        // 
        ajBursternCombo.Location = new Point(128, 55);
        ajBursternCombo.Size = new Size(64, 23);
        ajBursternCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        ajBursternCombo.Items.AddRange(concreteGradeItems);
        ajBursternCombo.SelectedItem = afx.ajt.pI();
        // 
        // ajBursternTopLabel
        // 
        ajBursternTopLabel.Text = afx.ajt.QI();
        ajBursternTopLabel.Location = new Point(208, 58);
        ajBursternTopLabel.Size = new Size(120, 20);
        ajBursternTopLabel.AutoSize = false;
        // 
        // ajBursternTopNumeric
        // 
        ajBursternTopNumeric.Location = new Point(328, 55);
        ajBursternTopNumeric.Size = new Size(64, 23);
        ajBursternTopNumeric.Minimum = 5m;
        ajBursternTopNumeric.Maximum = 30m;
        ajBursternTopNumeric.Value = 10m;
        ajBursternTopNumeric.DecimalPlaces = 1;
        // 
        // walerSectionDrawing
        // 
        walerSectionDrawing.Location = new Point(16, 92);
        walerSectionDrawing.Size = new Size(560, 318);
        // 
        // walerResultBox
        // 
        walerResultBox.Location = new Point(584, 92);
        walerResultBox.Size = new Size(900, 318);
        walerResultBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        walerResultBox.ScrollBars = RichTextBoxScrollBars.Vertical;
        walerResultBox.ReadOnly = true;
        walerResultBox.Font = new Font(afx.ajt.IR(), 8F);
        walerProcessButton.Click += new EventHandler(Waler_Design_Click);
        // 
        // walerBeamDiagram
        // 
        walerBeamDiagram.Location = new Point(16, 420);
        walerBeamDiagram.Size = new Size(1468, 200);
        walerBeamDiagram.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        concreteWalerGroup.Controls.Add(walerSectionDrawing);
        concreteWalerGroup.Controls.Add(walerBeamDiagram);
        // 
        // steelWalerGroup
        // 
        steelWalerGroup.Text = afx.ajt.Qm();
        steelWalerGroup.Location = new Point(12, 1094);
        steelWalerGroup.Size = new Size(1500, 300);
        steelWalerGroup.TabStop = false;
        // 
        // steelTypeLabel
        // 
        steelTypeLabel.Text = afx.ajt.QN();
        steelTypeLabel.Location = new Point(16, 28);
        steelTypeLabel.Size = new Size(80, 20);
        steelTypeLabel.AutoSize = false;
        // 
        // steelTypeCombo
        // 
        steelTypeCombo.Location = new Point(100, 25);
        steelTypeCombo.Size = new Size(120, 23);
        steelTypeCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        steelTypeCombo.Items.AddRange(new object[] { afx.ajt.OS(), afx.ajt.Os() });
        steelTypeCombo.SelectedIndex = 0;
        // 
        // steelSectionLabel
        // 
        steelSectionLabel.Text = afx.ajt.Qn();
        steelSectionLabel.Location = new Point(240, 28);
        steelSectionLabel.Size = new Size(60, 20);
        steelSectionLabel.AutoSize = false;
        // 
        // steelSectionCombo
        // 
        steelSectionCombo.Location = new Point(300, 25);
        steelSectionCombo.Size = new Size(220, 23);
        steelSectionCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        // 
        // steelWalerResultBox
        // 
        steelWalerResultBox.Location = new Point(16, 60);
        steelWalerResultBox.Size = new Size(1468, 228);
        steelWalerResultBox.ReadOnly = true;
        steelWalerResultBox.ScrollBars = RichTextBoxScrollBars.Vertical;
        steelWalerResultBox.Font = new Font(afx.ajt.IR(), 8F);
        steelTypeCombo.SelectedIndexChanged += new EventHandler(UpdateDgmtSteelBeamSelectionUi);
        // 
        // steelWalerGroup Controls
        // 
        steelWalerGroup.Controls.Add(steelTypeLabel);
        steelWalerGroup.Controls.Add(steelTypeCombo);
        steelWalerGroup.Controls.Add(steelSectionLabel);
        steelWalerGroup.Controls.Add(steelSectionCombo);
        steelWalerGroup.Controls.Add(steelWalerResultBox);
        // 
        // concreteWalerGroup Controls
        // 
        concreteWalerGroup.Controls.Add(walerFirstCheckbox);
        concreteWalerGroup.Controls.Add(walerSecondCheckbox);
        concreteWalerGroup.Controls.Add(walerThirdCheckbox);
        concreteWalerGroup.Controls.Add(walerInputLabel);
        concreteWalerGroup.Controls.Add(walerInputNumeric);
        concreteWalerGroup.Controls.Add(ajCapMainLabel);
        concreteWalerGroup.Controls.Add(ajCapMainCombo);
        concreteWalerGroup.Controls.Add(ajCapMainCountLabel);
        concreteWalerGroup.Controls.Add(ajCapMainCountNumeric);
        concreteWalerGroup.Controls.Add(bursternTopLabel);
        concreteWalerGroup.Controls.Add(bursternTopNumeric);
        concreteWalerGroup.Controls.Add(ajCapSideLabel);
        concreteWalerGroup.Controls.Add(ajCapSideCombo);
        concreteWalerGroup.Controls.Add(ajCapSideCountLabel);
        concreteWalerGroup.Controls.Add(ajCapSideCountNumeric);
        concreteWalerGroup.Controls.Add(ajBursternLabel);
        concreteWalerGroup.Controls.Add(ajBursternCombo);
        concreteWalerGroup.Controls.Add(ajBursternTopLabel);
        concreteWalerGroup.Controls.Add(ajBursternTopNumeric);
        concreteWalerGroup.Controls.Add(walerProcessButton);
        concreteWalerGroup.Controls.Add(walerResultBox);
        // 
        // ConcreteSteelDesignSectionControl
        // 
        AutoScroll = true;
        Size = new Size(1530, 1744);
        Controls.Add(boreWallGroup);
        Controls.Add(diaphragmWallGroup);
        Controls.Add(sacLangiWallGroup);
        Controls.Add(cappingBeamGroup);
        Controls.Add(concreteWalerGroup);
        Controls.Add(steelWalerGroup);
        Name = afx.ajt.QO();
        ((System.ComponentModel.ISupportInitialize)pileCoverNumeric).EndInit();
        ((System.ComponentModel.ISupportInitialize)pileBarCountNumeric).EndInit();
        ((System.ComponentModel.ISupportInitialize)pileStirrupSpacingConfinementNumeric).EndInit();
        ((System.ComponentModel.ISupportInitialize)pileStirrupSpacingGeneralNumeric).EndInit();
        ((System.ComponentModel.ISupportInitialize)forceFactorNumeric).EndInit();
        ((System.ComponentModel.ISupportInitialize)manualMomentNumeric).EndInit();
        ((System.ComponentModel.ISupportInitialize)manualShearNumeric).EndInit();
        ((System.ComponentModel.ISupportInitialize)manualAxialNumeric).EndInit();
        ((System.ComponentModel.ISupportInitialize)diaphragmInputNumeric).EndInit();
        ((System.ComponentModel.ISupportInitialize)diaphragmBarCountNumeric).EndInit();
        ((System.ComponentModel.ISupportInitialize)diaphragmStirrupSpacingNumeric).EndInit();
        ((System.ComponentModel.ISupportInitialize)diaphragmCoverNumeric).EndInit();
        ((System.ComponentModel.ISupportInitialize)capMainCountNumeric).EndInit();
        ((System.ComponentModel.ISupportInitialize)capSideCountNumeric).EndInit();
        ((System.ComponentModel.ISupportInitialize)ajCapStirrupSpacingNumeric).EndInit();
        ((System.ComponentModel.ISupportInitialize)walerInputNumeric).EndInit();
        ((System.ComponentModel.ISupportInitialize)ajCapMainCountNumeric).EndInit();
        ((System.ComponentModel.ISupportInitialize)ajCapSideCountNumeric).EndInit();
        ((System.ComponentModel.ISupportInitialize)bursternTopNumeric).EndInit();
        ((System.ComponentModel.ISupportInitialize)ajBursternTopNumeric).EndInit();
        ((System.ComponentModel.ISupportInitialize)ringCapIntervalNumeric).EndInit();
        ((System.ComponentModel.ISupportInitialize)zRodIntervalNumeric).EndInit();
        ((System.ComponentModel.ISupportInitialize)ringCapStartDepthNumeric).EndInit();
        ((System.ComponentModel.ISupportInitialize)zRodStartDepthNumeric).EndInit();
        lockGroup.ResumeLayout(false);
        boreCapGroup.ResumeLayout(false);
        startDepthGroup.ResumeLayout(false);
        boreWallGroup.ResumeLayout(false);
        diaphragmWallGroup.ResumeLayout(false);
        cappingBeamGroup.ResumeLayout(false);
        concreteWalerGroup.ResumeLayout(false);
        ResumeLayout(false);
    }
}
