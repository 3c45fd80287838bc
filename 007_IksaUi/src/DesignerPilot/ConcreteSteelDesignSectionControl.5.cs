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
        sectionGroup = new GroupBox();
        sectionOffsetLabel = new Label();
        sectionOffsetInput = new NumericUpDown();
        sectionSteelLabel = new Label();
        sectionSteelCombo = new ComboBox();
        sectionDiameterLabel = new Label();
        sectionDiameterInput = new NumericUpDown();
        sectionConcreteLabel = new Label();
        sectionConcreteCombo = new ComboBox();
        sectionZoneLabel = new Label();
        sectionZoneCombo = new ComboBox();
        sectionCoverLabel = new Label();
        sectionCoverInput = new NumericUpDown();
        sectionLengthLabel = new Label();
        sectionLengthInput = new NumericUpDown();
        sectionStressCheckBox = new CheckBox();
        sectionCalculateButton = new Button();
        sectionResultTextBox = new RichTextBox();
        sectionPmChart = new PMChartControl();
        sectionStrainChart = new SectionStrainChartControl();
        sectionMarkButton = new Button();
        sectionMarkLabel = new Label();
        sectionCoefficientLabel = new Label();
        sectionCoefficientInput = new NumericUpDown();
        sectionStirrupCheckBox = new CheckBox();
        sectionArea1Label = new Label();
        sectionArea1Input = new NumericUpDown();
        sectionArea2Label = new Label();
        sectionArea2Input = new NumericUpDown();
        sectionArea3Label = new Label();
        sectionArea3Input = new NumericUpDown();
        interactionGroup = new GroupBox();
        mohrGroup = new GroupBox();
        mohrCoefficientLabel = new Label();
        mohrCoefficientInput = new NumericUpDown();
        mohrCalculateButton = new Button();
        mohrResultTextBox = new RichTextBox();
        interactionOffsetLabel = new Label();
        interactionOffsetInput = new NumericUpDown();
        interactionPrimaryCheckBox = new CheckBox();
        interactionSecondaryCheckBox = new CheckBox();
        interactionMainSteelLabel = new Label();
        interactionMainSteelCombo = new ComboBox();
        interactionCoverLabel = new Label();
        interactionCoverInput = new NumericUpDown();
        interactionSteelLabel = new Label();
        interactionSteelCombo = new ComboBox();
        interactionLengthLabel = new Label();
        interactionLengthInput = new NumericUpDown();
        interactionCoefficientLabel = new Label();
        interactionCoefficientInput = new NumericUpDown();
        interactionCalculateButton = new Button();
        interactionResultTextBox = new RichTextBox();
        interactionChart = new PMChartControl();
        beamGroup = new GroupBox();
        beamPrimaryCheckBox = new CheckBox();
        beamSecondaryCheckBox = new CheckBox();
        beamSteelLabel = new Label();
        beamSteelCombo = new ComboBox();
        beamBarCountLabel = new Label();
        beamBarCountInput = new NumericUpDown();
        beamStirrupSteelLabel = new Label();
        beamStirrupSteelCombo = new ComboBox();
        beamStirrupCountLabel = new Label();
        beamStirrupCountInput = new NumericUpDown();
        beamConcreteLabel = new Label();
        beamConcreteCombo = new ComboBox();
        beamCoverLabel = new Label();
        beamCoverInput = new NumericUpDown();
        beamExtraButton = new Button();
        beamResultTextBox = new RichTextBox();
        beamDrawing = new BeamSectionDrawingControl();
        walerGroup = new GroupBox();
        summaryGroup = new GroupBox();
        summaryModeLabel = new Label();
        summaryModeCombo = new ComboBox();
        summaryItemLabel = new Label();
        summaryItemCombo = new ComboBox();
        summaryTextBox = new RichTextBox();
        walerPrimaryCheckBox = new CheckBox();
        walerSecondaryCheckBox = new CheckBox();
        walerManualCheckBox = new CheckBox();
        walerManualLabel = new Label();
        walerManualInput = new NumericUpDown();
        walerSteelLabel = new Label();
        walerSteelCombo = new ComboBox();
        walerBarCountLabel = new Label();
        walerBarCountInput = new NumericUpDown();
        walerStirrupSteelLabel = new Label();
        walerStirrupSteelCombo = new ComboBox();
        walerStirrupCountLabel = new Label();
        walerStirrupCountInput = new NumericUpDown();
        walerSecondBarCountLabel = new Label();
        walerSecondBarCountInput = new NumericUpDown();
        walerConcreteLabel = new Label();
        walerConcreteCombo = new ComboBox();
        walerCoverLabel = new Label();
        walerCoverInput = new NumericUpDown();
        walerExtraButton = new Button();
        walerResultTextBox = new RichTextBox();
        walerDrawing = new BeamSectionDrawingControl();
        walerDiagram = new WalerBeamDiagramControl();
        reinforcementGroup = new GroupBox();
        reinforcementConfigCheckBox = new CheckBox();
        mainBarLabel = new Label();
        mainBarCombo = new ComboBox();
        stirrupBarLabel = new Label();
        stirrupBarCombo = new ComboBox();
        sectionUpdateButton = new Button();
        confinementGroup = new GroupBox();
        confinementClassLabel = new Label();
        confinementClassCombo = new ComboBox();
        confinementDiameterLabel = new Label();
        confinementDiameterInput = new NumericUpDown();
        confinementUnitLabel = new Label();
        tieClassLabel = new Label();
        tieClassCombo = new ComboBox();
        tieDiameterLabel = new Label();
        tieDiameterInput = new NumericUpDown();
        tieNoteLabel = new Label();
        spacingGroup = new GroupBox();
        firstSpacingLabel = new Label();
        firstSpacingInput = new NumericUpDown();
        firstSpacingUnitLabel = new Label();
        secondSpacingLabel = new Label();
        secondSpacingInput = new NumericUpDown();
        secondSpacingUnitLabel = new Label();
        spacingNoteLabel = new Label();
        ((System.ComponentModel.ISupportInitialize)sectionOffsetInput).BeginInit();
        ((System.ComponentModel.ISupportInitialize)sectionDiameterInput).BeginInit();
        ((System.ComponentModel.ISupportInitialize)sectionCoverInput).BeginInit();
        ((System.ComponentModel.ISupportInitialize)sectionLengthInput).BeginInit();
        ((System.ComponentModel.ISupportInitialize)sectionCoefficientInput).BeginInit();
        ((System.ComponentModel.ISupportInitialize)sectionArea1Input).BeginInit();
        ((System.ComponentModel.ISupportInitialize)sectionArea2Input).BeginInit();
        ((System.ComponentModel.ISupportInitialize)sectionArea3Input).BeginInit();
        ((System.ComponentModel.ISupportInitialize)interactionOffsetInput).BeginInit();
        ((System.ComponentModel.ISupportInitialize)interactionCoverInput).BeginInit();
        ((System.ComponentModel.ISupportInitialize)interactionLengthInput).BeginInit();
        ((System.ComponentModel.ISupportInitialize)interactionCoefficientInput).BeginInit();
        ((System.ComponentModel.ISupportInitialize)beamBarCountInput).BeginInit();
        ((System.ComponentModel.ISupportInitialize)beamStirrupCountInput).BeginInit();
        ((System.ComponentModel.ISupportInitialize)beamCoverInput).BeginInit();
        ((System.ComponentModel.ISupportInitialize)walerManualInput).BeginInit();
        ((System.ComponentModel.ISupportInitialize)walerBarCountInput).BeginInit();
        ((System.ComponentModel.ISupportInitialize)walerStirrupCountInput).BeginInit();
        ((System.ComponentModel.ISupportInitialize)walerSecondBarCountInput).BeginInit();
        ((System.ComponentModel.ISupportInitialize)walerCoverInput).BeginInit();
        ((System.ComponentModel.ISupportInitialize)confinementDiameterInput).BeginInit();
        ((System.ComponentModel.ISupportInitialize)tieDiameterInput).BeginInit();
        ((System.ComponentModel.ISupportInitialize)firstSpacingInput).BeginInit();
        ((System.ComponentModel.ISupportInitialize)secondSpacingInput).BeginInit();
        sectionGroup.SuspendLayout();
        reinforcementGroup.SuspendLayout();
        confinementGroup.SuspendLayout();
        spacingGroup.SuspendLayout();
        interactionGroup.SuspendLayout();
        beamGroup.SuspendLayout();
        walerGroup.SuspendLayout();
        SuspendLayout();
        // 
        // sectionGroup
        // 
        sectionGroup.Text = afx.ajt.pF();
        sectionGroup.Location = new Point(12, 12);
        sectionGroup.Size = new Size(1500, 634);
        sectionGroup.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        sectionGroup.TabStop = false;
        // 
        // sectionOffsetLabel
        // 
        sectionOffsetLabel.Text = afx.ajt.pf();
        sectionOffsetLabel.Location = new Point(16, 28);
        sectionOffsetLabel.Size = new Size(90, 20);
        sectionOffsetLabel.AutoSize = false;
        sectionOffsetLabel.Visible = false;
        // 
        // sectionOffsetInput
        // 
        sectionOffsetInput.Location = new Point(110, 25);
        sectionOffsetInput.Size = new Size(64, 23);
        sectionOffsetInput.Minimum = 2m;
        sectionOffsetInput.Maximum = 15m;
        sectionOffsetInput.Value = 5m;
        sectionOffsetInput.DecimalPlaces = 1;
        sectionOffsetInput.Visible = false;
        // 
        // sectionSteelLabel
        // 
        sectionSteelLabel.Text = afx.ajt.pG();
        sectionSteelLabel.Location = new Point(16, 27);
        sectionSteelLabel.Size = new Size(150, 20);
        sectionSteelLabel.AutoSize = false;
        // 
        // sectionSteelCombo
        // 
        sectionSteelCombo.Location = new Point(170, 25);
        sectionSteelCombo.Size = new Size(70, 23);
        sectionSteelCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        sectionSteelCombo.Items.AddRange(steelGradeItems);
        sectionSteelCombo.SelectedItem = afx.ajt.pg();
        // 
        // sectionDiameterLabel
        // 
        sectionDiameterLabel.Text = afx.ajt.pH();
        sectionDiameterLabel.Location = new Point(254, 27);
        sectionDiameterLabel.Size = new Size(120, 20);
        sectionDiameterLabel.AutoSize = false;
        // 
        // sectionDiameterInput
        // 
        sectionDiameterInput.Location = new Point(378, 25);
        sectionDiameterInput.Size = new Size(70, 23);
        sectionDiameterInput.Minimum = 6m;
        sectionDiameterInput.Maximum = 60m;
        sectionDiameterInput.Value = 20m;
        // 
        // sectionConcreteLabel
        // 
        sectionConcreteLabel.Text = afx.ajt.ph();
        sectionConcreteLabel.Location = new Point(462, 27);
        sectionConcreteLabel.Size = new Size(110, 20);
        sectionConcreteLabel.AutoSize = false;
        // 
        // sectionConcreteCombo
        // 
        sectionConcreteCombo.Location = new Point(576, 25);
        sectionConcreteCombo.Size = new Size(70, 23);
        sectionConcreteCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        sectionConcreteCombo.Items.AddRange(concreteGradeItems);
        sectionConcreteCombo.SelectedItem = afx.ajt.pI();
        // 
        // sectionZoneLabel
        // 
        sectionZoneLabel.Text = afx.ajt.pi();
        sectionZoneLabel.Location = new Point(848, 28);
        sectionZoneLabel.Size = new Size(60, 20);
        sectionZoneLabel.AutoSize = false;
        // 
        // sectionZoneCombo
        // 
        sectionZoneCombo.Location = new Point(910, 25);
        sectionZoneCombo.Size = new Size(178, 23);
        sectionZoneCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        sectionZoneCombo.Items.Add(afx.ajt.pJ());
        sectionZoneCombo.Items.Add(afx.ajt.pj());
        sectionZoneCombo.SelectedIndex = 0;
        // 
        // sectionCoverLabel
        // 
        sectionCoverLabel.Text = afx.ajt.pK();
        sectionCoverLabel.Location = new Point(16, 59);
        sectionCoverLabel.Size = new Size(230, 20);
        sectionCoverLabel.AutoSize = false;
        // 
        // sectionCoverInput
        // 
        sectionCoverInput.Location = new Point(250, 57);
        sectionCoverInput.Size = new Size(70, 23);
        sectionCoverInput.Minimum = 5m;
        sectionCoverInput.Maximum = 30m;
        sectionCoverInput.Value = 10m;
        sectionCoverInput.DecimalPlaces = 1;
        // 
        // sectionLengthLabel
        // 
        sectionLengthLabel.Text = afx.ajt.pk();
        sectionLengthLabel.Location = new Point(340, 59);
        sectionLengthLabel.Size = new Size(230, 20);
        sectionLengthLabel.AutoSize = false;
        // 
        // sectionLengthInput
        // 
        sectionLengthInput.Location = new Point(576, 57);
        sectionLengthInput.Size = new Size(70, 23);
        sectionLengthInput.Minimum = 5m;
        sectionLengthInput.Maximum = 30m;
        sectionLengthInput.Value = 20m;
        sectionLengthInput.DecimalPlaces = 1;
        // 
        // sectionStressCheckBox
        // 
        sectionStressCheckBox.Text = afx.ajt.pL();
        sectionStressCheckBox.Location = new Point(670, 58);
        sectionStressCheckBox.Size = new Size(200, 22);
        sectionStressCheckBox.Checked = true;
        // 
        // sectionCalculateButton
        // 
        sectionCalculateButton.Text = afx.ajt.pl();
        sectionCalculateButton.Location = new Point(1300, 22);
        sectionCalculateButton.Size = new Size(160, 30);
        // 
        // sectionMarkButton
        // 
        sectionMarkButton.Text = afx.ajt.pM();
        sectionMarkButton.Location = new Point(16, 96);
        sectionMarkButton.Size = new Size(150, 26);
        // 
        // sectionMarkLabel
        // 
        sectionMarkLabel.Text = afx.ajt.pm();
        sectionMarkLabel.Location = new Point(176, 100);
        sectionMarkLabel.Size = new Size(400, 20);
        sectionMarkLabel.AutoSize = false;
        // 
        // sectionCoefficientLabel
        // 
        sectionCoefficientLabel.Text = afx.ajt.pN();
        sectionCoefficientLabel.Location = new Point(584, 100);
        sectionCoefficientLabel.Size = new Size(150, 20);
        sectionCoefficientLabel.AutoSize = false;
        sectionCoefficientLabel.Visible = false;
        // 
        // sectionCoefficientInput
        // 
        sectionCoefficientInput.Location = new Point(736, 97);
        sectionCoefficientInput.Size = new Size(64, 23);
        sectionCoefficientInput.Minimum = 1.15m;
        sectionCoefficientInput.Maximum = 3.00m;
        sectionCoefficientInput.DecimalPlaces = 2;
        sectionCoefficientInput.Increment = 0.05m;
        sectionCoefficientInput.Visible = false;
        // 
        // sectionStirrupCheckBox
        // 
        sectionStirrupCheckBox.Text = afx.ajt.pn();
        sectionStirrupCheckBox.Location = new Point(816, 99);
        sectionStirrupCheckBox.Size = new Size(76, 22);
        // 
        // sectionArea1Label
        // 
        sectionArea1Label.Text = afx.ajt.pO();
        sectionArea1Label.Location = new Point(896, 100);
        sectionArea1Label.Size = new Size(28, 20);
        sectionArea1Label.AutoSize = false;
        // 
        // sectionArea1Input
        // 
        sectionArea1Input.Location = new Point(926, 97);
        sectionArea1Input.Size = new Size(80, 23);
        sectionArea1Input.Minimum = 0m;
        sectionArea1Input.Maximum = 100000m;
        sectionArea1Input.Enabled = false;
        // 
        // sectionArea2Label
        // 
        sectionArea2Label.Text = afx.ajt.po();
        sectionArea2Label.Location = new Point(1012, 100);
        sectionArea2Label.Size = new Size(28, 20);
        sectionArea2Label.AutoSize = false;
        // 
        // sectionArea2Input
        // 
        sectionArea2Input.Location = new Point(1042, 97);
        sectionArea2Input.Size = new Size(80, 23);
        sectionArea2Input.Minimum = 0m;
        sectionArea2Input.Maximum = 100000m;
        sectionArea2Input.Enabled = false;
        // 
        // sectionArea3Label
        // 
        sectionArea3Label.Text = afx.ajt.pP();
        sectionArea3Label.Location = new Point(1128, 100);
        sectionArea3Label.Size = new Size(28, 20);
        sectionArea3Label.AutoSize = false;
        // 
        // sectionArea3Input
        // 
        sectionArea3Input.Location = new Point(1158, 97);
        sectionArea3Input.Size = new Size(80, 23);
        sectionArea3Input.Minimum = 0m;
        sectionArea3Input.Maximum = 100000m;
        sectionArea3Input.Enabled = false;
        // 
        // sectionPmChart, sectionStrainChart
        // 
        sectionPmChart.Location = new Point(16, 192);
        sectionPmChart.Size = new Size(620, 422);
        sectionStrainChart.Location = new Point(644, 192);
        sectionStrainChart.Size = new Size(580, 422);
        // 
        // sectionResultTextBox
        // 
        sectionResultTextBox.Location = new Point(1232, 192);
        sectionResultTextBox.Size = new Size(252, 422);
        sectionResultTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        sectionResultTextBox.ReadOnly = true;
        sectionResultTextBox.ScrollBars = RichTextBoxScrollBars.Vertical;
        sectionResultTextBox.Font = new Font(afx.ajt.IR(), 8F);
        // 
        // sectionGroup events
        // 
        sectionCalculateButton.Click += new EventHandler(SectionCalculateButton_Click);
        sectionMarkButton.Click += new EventHandler(SectionMarkButton_Click);
        sectionCoefficientInput.ValueChanged += new EventHandler(SectionCoefficientInput_ValueChanged);
        sectionStirrupCheckBox.CheckedChanged += new EventHandler(SectionStirrupCheckBox_CheckedChanged);
        // 
        // sectionGroup Controls
        // 
        sectionGroup.Controls.Add(sectionOffsetLabel);
        sectionGroup.Controls.Add(sectionOffsetInput);
        sectionGroup.Controls.Add(sectionSteelLabel);
        sectionGroup.Controls.Add(sectionSteelCombo);
        sectionGroup.Controls.Add(sectionDiameterLabel);
        sectionGroup.Controls.Add(sectionDiameterInput);
        sectionGroup.Controls.Add(sectionConcreteLabel);
        sectionGroup.Controls.Add(sectionConcreteCombo);
        sectionGroup.Controls.Add(sectionZoneLabel);
        sectionGroup.Controls.Add(sectionZoneCombo);
        sectionGroup.Controls.Add(sectionCoverLabel);
        sectionGroup.Controls.Add(sectionCoverInput);
        sectionGroup.Controls.Add(sectionLengthLabel);
        sectionGroup.Controls.Add(sectionLengthInput);
        sectionGroup.Controls.Add(sectionStressCheckBox);
        sectionGroup.Controls.Add(sectionCalculateButton);
        sectionGroup.Controls.Add(sectionMarkButton);
        sectionGroup.Controls.Add(sectionMarkLabel);
        sectionGroup.Controls.Add(sectionCoefficientLabel);
        sectionGroup.Controls.Add(sectionCoefficientInput);
        sectionGroup.Controls.Add(sectionStirrupCheckBox);
        sectionGroup.Controls.Add(sectionArea1Label);
        sectionGroup.Controls.Add(sectionArea1Input);
        sectionGroup.Controls.Add(sectionArea2Label);
        sectionGroup.Controls.Add(sectionArea2Input);
        sectionGroup.Controls.Add(sectionArea3Label);
        sectionGroup.Controls.Add(sectionArea3Input);
        sectionGroup.Controls.Add(sectionPmChart);
        sectionGroup.Controls.Add(sectionStrainChart);
        sectionGroup.Controls.Add(sectionResultTextBox);
        // 
        // reinforcementGroup
        // 
        reinforcementGroup.Text = afx.ajt.pp();
        reinforcementGroup.Location = new Point(16, 126);
        reinforcementGroup.Size = new Size(680, 58);
        // 
        // reinforcementConfigCheckBox
        // 
        reinforcementConfigCheckBox.Text = afx.ajt.pQ();
        reinforcementConfigCheckBox.Location = new Point(12, 24);
        reinforcementConfigCheckBox.Size = new Size(268, 22);
        reinforcementConfigCheckBox.AutoSize = false;
        // 
        // mainBarLabel
        // 
        mainBarLabel.Text = afx.ajt.pq();
        mainBarLabel.Location = new Point(292, 26);
        mainBarLabel.Size = new Size(100, 18);
        mainBarLabel.AutoSize = false;
        // 
        // mainBarCombo
        // 
        mainBarCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        mainBarCombo.Location = new Point(396, 23);
        mainBarCombo.Size = new Size(70, 23);
        mainBarCombo.Items.AddRange(new object[] { afx.ajt.pR(), afx.ajt.pr(), afx.ajt.pS(), afx.ajt.ps(), afx.ajt.pg(), afx.ajt.pT(), afx.ajt.pt(), afx.ajt.pU(), afx.ajt.pu() });
        // 
        // stirrupBarLabel
        // 
        stirrupBarLabel.Text = afx.ajt.pV();
        stirrupBarLabel.Location = new Point(486, 26);
        stirrupBarLabel.Size = new Size(96, 18);
        stirrupBarLabel.AutoSize = false;
        // 
        // stirrupBarCombo
        // 
        stirrupBarCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        stirrupBarCombo.Location = new Point(586, 23);
        stirrupBarCombo.Size = new Size(70, 23);
        stirrupBarCombo.Items.AddRange(new object[] { afx.ajt.pv(), afx.ajt.pI(), afx.ajt.pR(), afx.ajt.pr() });
        // 
        // reinforcementGroup Controls
        // 
        reinforcementGroup.Controls.Add(reinforcementConfigCheckBox);
        reinforcementGroup.Controls.Add(mainBarLabel);
        reinforcementGroup.Controls.Add(mainBarCombo);
        reinforcementGroup.Controls.Add(stirrupBarLabel);
        reinforcementGroup.Controls.Add(stirrupBarCombo);
        sectionGroup.Controls.Add(reinforcementGroup);
        // 
        // sectionUpdateButton
        // 
        sectionUpdateButton.Text = afx.ajt.pW();
        sectionUpdateButton.Location = new Point(1300, 58);
        sectionUpdateButton.Size = new Size(160, 30);
        sectionUpdateButton.Click += new EventHandler(SectionUpdateButton_Click);
        sectionGroup.Controls.Add(sectionUpdateButton);
        // 
        // confinementGroup
        // 
        confinementGroup.Text = afx.ajt.pw();
        confinementGroup.Location = new Point(706, 126);
        confinementGroup.Size = new Size(774, 58);
        // 
        // confinementClassLabel
        // 
        confinementClassLabel.Text = afx.ajt.pX();
        confinementClassLabel.Location = new Point(12, 26);
        confinementClassLabel.Size = new Size(62, 18);
        confinementClassLabel.AutoSize = false;
        // 
        // confinementClassCombo
        // 
        confinementClassCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        confinementClassCombo.Location = new Point(78, 23);
        confinementClassCombo.Size = new Size(70, 23);
        confinementClassCombo.Items.AddRange(new object[] { afx.ajt.pI(), afx.ajt.pR(), afx.ajt.pr(), afx.ajt.pS(), afx.ajt.ps(), afx.ajt.pg(), afx.ajt.pT() });
        // 
        // confinementDiameterLabel
        // 
        confinementDiameterLabel.Text = afx.ajt.px();
        confinementDiameterLabel.Location = new Point(154, 26);
        confinementDiameterLabel.Size = new Size(56, 18);
        confinementDiameterLabel.AutoSize = false;
        // 
        // confinementDiameterInput
        // 
        confinementDiameterInput.Minimum = 0.5m;
        confinementDiameterInput.Maximum = 10m;
        confinementDiameterInput.DecimalPlaces = 2;
        confinementDiameterInput.Increment = 0.25m;
        confinementDiameterInput.Location = new Point(214, 23);
        confinementDiameterInput.Size = new Size(76, 23);
        // 
        // confinementUnitLabel
        // 
        confinementUnitLabel.Text = afx.ajt.pY();
        confinementUnitLabel.Location = new Point(296, 26);
        confinementUnitLabel.Size = new Size(50, 18);
        confinementUnitLabel.AutoSize = false;
        // 
        // tieClassLabel
        // 
        tieClassLabel.Text = afx.ajt.py();
        tieClassLabel.Location = new Point(366, 26);
        tieClassLabel.Size = new Size(78, 18);
        tieClassLabel.AutoSize = false;
        // 
        // tieClassCombo
        // 
        tieClassCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        tieClassCombo.Location = new Point(448, 23);
        tieClassCombo.Size = new Size(70, 23);
        tieClassCombo.Items.AddRange(new object[] { afx.ajt.pI(), afx.ajt.pR(), afx.ajt.pr(), afx.ajt.pS(), afx.ajt.ps(), afx.ajt.pg(), afx.ajt.pT() });
        // 
        // tieDiameterLabel
        // 
        tieDiameterLabel.Text = afx.ajt.px();
        tieDiameterLabel.Location = new Point(524, 26);
        tieDiameterLabel.Size = new Size(56, 18);
        tieDiameterLabel.AutoSize = false;
        // 
        // tieDiameterInput
        // 
        tieDiameterInput.Minimum = 0.5m;
        tieDiameterInput.Maximum = 10m;
        tieDiameterInput.DecimalPlaces = 2;
        tieDiameterInput.Increment = 0.25m;
        tieDiameterInput.Location = new Point(584, 23);
        tieDiameterInput.Size = new Size(76, 23);
        // 
        // tieNoteLabel
        // 
        tieNoteLabel.Text = afx.ajt.pZ();
        tieNoteLabel.Location = new Point(666, 26);
        tieNoteLabel.Size = new Size(96, 18);
        tieNoteLabel.AutoSize = false;
        // 
        // confinementGroup Controls
        // 
        confinementGroup.Controls.Add(confinementClassLabel);
        confinementGroup.Controls.Add(confinementClassCombo);
        confinementGroup.Controls.Add(confinementDiameterLabel);
        confinementGroup.Controls.Add(confinementDiameterInput);
        confinementGroup.Controls.Add(confinementUnitLabel);
        confinementGroup.Controls.Add(tieClassLabel);
        confinementGroup.Controls.Add(tieClassCombo);
        confinementGroup.Controls.Add(tieDiameterLabel);
        confinementGroup.Controls.Add(tieDiameterInput);
        confinementGroup.Controls.Add(tieNoteLabel);
        sectionGroup.Controls.Add(confinementGroup);
        // 
        // spacingGroup
        // 
        spacingGroup.Text = afx.ajt.du();
        spacingGroup.Location = new Point(1240, 192);
        spacingGroup.Size = new Size(240, 138);
        // 
        // firstSpacingLabel
        // 
        firstSpacingLabel.Text = afx.ajt.pz();
        firstSpacingLabel.Location = new Point(12, 27);
        firstSpacingLabel.Size = new Size(116, 18);
        firstSpacingLabel.AutoSize = false;
        // 
        // firstSpacingInput
        // 
        firstSpacingInput.Minimum = 0m;
        firstSpacingInput.Maximum = 20m;
        firstSpacingInput.DecimalPlaces = 2;
        firstSpacingInput.Increment = 0.25m;
        firstSpacingInput.Location = new Point(132, 24);
        firstSpacingInput.Size = new Size(64, 23);
        // 
        // firstSpacingUnitLabel
        // 
        firstSpacingUnitLabel.Text = afx.ajt.QA();
        firstSpacingUnitLabel.Location = new Point(202, 27);
        firstSpacingUnitLabel.Size = new Size(24, 18);
        firstSpacingUnitLabel.AutoSize = false;
        // 
        // secondSpacingLabel
        // 
        secondSpacingLabel.Text = afx.ajt.Qa();
        secondSpacingLabel.Location = new Point(12, 61);
        secondSpacingLabel.Size = new Size(116, 18);
        secondSpacingLabel.AutoSize = false;
        // 
        // secondSpacingInput
        // 
        secondSpacingInput.Minimum = 0m;
        secondSpacingInput.Maximum = 20m;
        secondSpacingInput.DecimalPlaces = 2;
        secondSpacingInput.Increment = 0.25m;
        secondSpacingInput.Location = new Point(132, 58);
        secondSpacingInput.Size = new Size(64, 23);
        // 
        // secondSpacingUnitLabel
        // 
        secondSpacingUnitLabel.Text = afx.ajt.QA();
        secondSpacingUnitLabel.Location = new Point(202, 61);
        secondSpacingUnitLabel.Size = new Size(24, 18);
        secondSpacingUnitLabel.AutoSize = false;
        // 
        // spacingNoteLabel
        // 
        spacingNoteLabel.Text = afx.ajt.QB();
        spacingNoteLabel.Location = new Point(12, 88);
        spacingNoteLabel.Size = new Size(214, 44);
        spacingNoteLabel.AutoSize = false;
        // 
        // spacingGroup Controls
        // 
        spacingGroup.Controls.Add(firstSpacingLabel);
        spacingGroup.Controls.Add(firstSpacingInput);
        spacingGroup.Controls.Add(firstSpacingUnitLabel);
        spacingGroup.Controls.Add(secondSpacingLabel);
        spacingGroup.Controls.Add(secondSpacingInput);
        spacingGroup.Controls.Add(secondSpacingUnitLabel);
        spacingGroup.Controls.Add(spacingNoteLabel);
        sectionGroup.Controls.Add(spacingGroup);
        // 
        // interactionGroup
        // 
        interactionGroup.Text = afx.ajt.Qb();
        interactionGroup.Location = new Point(12, 12);
        interactionGroup.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        interactionGroup.Size = new Size(1500, 600);
        interactionGroup.TabStop = false;
        // 
        // interactionOffsetLabel
        // 
        interactionOffsetLabel.Text = afx.ajt.pf();
        interactionOffsetLabel.Location = new Point(16, 28);
        interactionOffsetLabel.Size = new Size(90, 20);
        interactionOffsetLabel.AutoSize = false;
        interactionOffsetLabel.Visible = false;
        // 
        // interactionOffsetInput
        // 
        interactionOffsetInput.Location = new Point(110, 25);
        interactionOffsetInput.Size = new Size(64, 23);
        interactionOffsetInput.Minimum = 2m;
        interactionOffsetInput.Maximum = 15m;
        interactionOffsetInput.Value = 5m;
        interactionOffsetInput.DecimalPlaces = 1;
        interactionOffsetInput.Visible = false;
        // 
        // interactionPrimaryCheckBox
        // 
        interactionPrimaryCheckBox.Text = afx.ajt.pW();
        interactionPrimaryCheckBox.Location = new Point(190, 27);
        interactionPrimaryCheckBox.Size = new Size(190, 22);
        interactionPrimaryCheckBox.Checked = true;
        interactionPrimaryCheckBox.CheckedChanged += new EventHandler(InteractionOption_CheckedChanged);
        // 
        // interactionSecondaryCheckBox
        // 
        interactionSecondaryCheckBox.Text = afx.ajt.QC();
        interactionSecondaryCheckBox.Location = new Point(16, 58);
        interactionSecondaryCheckBox.Size = new Size(220, 22);
        interactionSecondaryCheckBox.CheckedChanged += new EventHandler(InteractionOption_CheckedChanged);
        // 
        // interactionSteelLabel
        // 
        interactionSteelLabel.Text = afx.ajt.Qc();
        interactionSteelLabel.Location = new Point(260, 61);
        interactionSteelLabel.Size = new Size(160, 20);
        interactionSteelLabel.AutoSize = false;
        // 
        // interactionSteelCombo
        // 
        interactionSteelCombo.Location = new Point(424, 58);
        interactionSteelCombo.Size = new Size(64, 23);
        interactionSteelCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        interactionSteelCombo.Items.AddRange(steelGradeItems);
        interactionSteelCombo.SelectedItem = afx.ajt.pr();
        interactionSteelCombo.Enabled = false;
        // 
        // interactionLengthLabel
        // 
        interactionLengthLabel.Text = afx.ajt.QD();
        interactionLengthLabel.Location = new Point(500, 61);
        interactionLengthLabel.Size = new Size(80, 20);
        interactionLengthLabel.AutoSize = false;
        // 
        // interactionLengthInput
        // 
        interactionLengthInput.Location = new Point(584, 58);
        interactionLengthInput.Size = new Size(64, 23);
        interactionLengthInput.Minimum = 7.5m;
        interactionLengthInput.Maximum = 30m;
        interactionLengthInput.DecimalPlaces = 1;
        interactionLengthInput.Increment = 2.5m;
        interactionLengthInput.Value = 15m;
        interactionLengthInput.Enabled = false;
        interactionPrimaryCheckBox.CheckedChanged += new EventHandler(InteractionOption_UpdateInputs);
        interactionSecondaryCheckBox.CheckedChanged += new EventHandler(InteractionOption_UpdateInputs);
        // 
        // interactionMainSteelLabel
        // 
        interactionMainSteelLabel.Text = afx.ajt.Qd();
        interactionMainSteelLabel.Location = new Point(390, 28);
        interactionMainSteelLabel.Size = new Size(110, 20);
        interactionMainSteelLabel.AutoSize = false;
        // 
        // interactionMainSteelCombo
        // 
        interactionMainSteelCombo.Location = new Point(502, 25);
        interactionMainSteelCombo.Size = new Size(64, 23);
        interactionMainSteelCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        interactionMainSteelCombo.Items.AddRange(steelGradeItems);
        interactionMainSteelCombo.SelectedItem = afx.ajt.pg();
        // 
        // interactionCoverLabel
        // 
        interactionCoverLabel.Text = afx.ajt.QE();
        interactionCoverLabel.Location = new Point(582, 28);
        interactionCoverLabel.Size = new Size(120, 20);
        interactionCoverLabel.AutoSize = false;
        // 
        // interactionCoverInput
        // 
        interactionCoverInput.Location = new Point(704, 25);
        interactionCoverInput.Size = new Size(64, 23);
        interactionCoverInput.Minimum = 5m;
        interactionCoverInput.Maximum = 30m;
        interactionCoverInput.Value = 15m;
        interactionCoverInput.DecimalPlaces = 1;
        // 
        // interactionCoefficientLabel
        // 
        interactionCoefficientLabel.Text = afx.ajt.pN();
        interactionCoefficientLabel.Location = new Point(784, 28);
        interactionCoefficientLabel.Size = new Size(150, 20);
        interactionCoefficientLabel.AutoSize = false;
        interactionCoefficientLabel.Visible = false;
        // 
        // interactionCoefficientInput
        // 
        interactionCoefficientInput.Location = new Point(936, 25);
        interactionCoefficientInput.Size = new Size(64, 23);
        interactionCoefficientInput.Minimum = 1.15m;
        interactionCoefficientInput.Maximum = 3.00m;
        interactionCoefficientInput.DecimalPlaces = 2;
        interactionCoefficientInput.Increment = 0.05m;
        interactionCoefficientInput.Value = 1.5m;
        interactionCoefficientInput.Visible = false;
        // 
        // interactionCalculateButton
        // 
        interactionCalculateButton.Text = afx.ajt.pl();
        interactionCalculateButton.Location = new Point(1330, 22);
        interactionCalculateButton.Size = new Size(154, 28);
        // 
        // interactionChart
        // 
        interactionChart.Location = new Point(16, 100);
        interactionChart.Size = new Size(700, 480);
        // 
        // interactionResultTextBox
        // 
        interactionResultTextBox.Location = new Point(732, 100);
        interactionResultTextBox.Size = new Size(752, 480);
        interactionResultTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        interactionResultTextBox.ReadOnly = true;
        interactionResultTextBox.ScrollBars = RichTextBoxScrollBars.Vertical;
        interactionResultTextBox.Font = new Font(afx.ajt.IR(), 9F);
        interactionCalculateButton.Click += new EventHandler(InteractionCalculateButton_Click);
        // 
        // interactionGroup Controls
        // 
        interactionGroup.Controls.Add(interactionOffsetLabel);
        interactionGroup.Controls.Add(interactionOffsetInput);
        interactionGroup.Controls.Add(interactionPrimaryCheckBox);
        interactionGroup.Controls.Add(interactionSecondaryCheckBox);
        interactionGroup.Controls.Add(interactionSteelLabel);
        interactionGroup.Controls.Add(interactionSteelCombo);
        interactionGroup.Controls.Add(interactionLengthLabel);
        interactionGroup.Controls.Add(interactionLengthInput);
        interactionGroup.Controls.Add(interactionMainSteelLabel);
        interactionGroup.Controls.Add(interactionMainSteelCombo);
        interactionGroup.Controls.Add(interactionCoverLabel);
        interactionGroup.Controls.Add(interactionCoverInput);
        interactionGroup.Controls.Add(interactionCoefficientLabel);
        interactionGroup.Controls.Add(interactionCoefficientInput);
        interactionGroup.Controls.Add(interactionCalculateButton);
        interactionGroup.Controls.Add(interactionChart);
        interactionGroup.Controls.Add(interactionResultTextBox);
        // 
        // mohrGroup
        // 
        mohrGroup.Text = afx.ajt.Qe();
        mohrGroup.Location = new Point(12, 12);
        mohrGroup.Size = new Size(1500, 634);
        mohrGroup.TabStop = false;
        // 
        // mohrCoefficientLabel
        // 
        mohrCoefficientLabel.Text = afx.ajt.pN();
        mohrCoefficientLabel.Location = new Point(16, 28);
        mohrCoefficientLabel.Size = new Size(160, 20);
        mohrCoefficientLabel.AutoSize = false;
        mohrCoefficientLabel.Visible = false;
        // 
        // mohrCoefficientInput
        // 
        mohrCoefficientInput.Location = new Point(180, 25);
        mohrCoefficientInput.Size = new Size(80, 23);
        mohrCoefficientInput.Minimum = 1.0m;
        mohrCoefficientInput.Maximum = 5.0m;
        mohrCoefficientInput.Value = 1.5m;
        mohrCoefficientInput.DecimalPlaces = 2;
        mohrCoefficientInput.Increment = 0.05m;
        mohrCoefficientInput.Visible = false;
        // 
        // mohrCalculateButton
        // 
        mohrCalculateButton.Text = afx.ajt.pl();
        mohrCalculateButton.Location = new Point(1330, 22);
        mohrCalculateButton.Size = new Size(154, 28);
        // 
        // mohrResultTextBox
        // 
        mohrResultTextBox.Location = new Point(16, 60);
        mohrResultTextBox.Size = new Size(1468, 558);
        mohrResultTextBox.ReadOnly = true;
        mohrResultTextBox.ScrollBars = RichTextBoxScrollBars.Vertical;
        mohrResultTextBox.Font = new Font(afx.ajt.IR(), 8.5F);
        mohrCalculateButton.Click += new EventHandler(MohrCalculateButton_Click);
        // 
        // mohrGroup Controls
        // 
        mohrGroup.Controls.Add(mohrCoefficientLabel);
        mohrGroup.Controls.Add(mohrCoefficientInput);
        mohrGroup.Controls.Add(mohrCalculateButton);
        mohrGroup.Controls.Add(mohrResultTextBox);
        // 
        // beamGroup
        // 
        beamGroup.Text = afx.ajt.QF();
        beamGroup.Location = new Point(12, 664);
        beamGroup.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        beamGroup.Size = new Size(1500, 420);
        beamGroup.TabStop = false;
        // 
        // beamPrimaryCheckBox
        // 
        beamPrimaryCheckBox.Text = afx.ajt.pW();
        beamPrimaryCheckBox.Location = new Point(16, 27);
        beamPrimaryCheckBox.Size = new Size(190, 22);
        beamPrimaryCheckBox.Checked = true;
        // 
        // beamSecondaryCheckBox
        // 
        beamSecondaryCheckBox.Text = afx.ajt.QC();
        beamSecondaryCheckBox.Location = new Point(212, 27);
        beamSecondaryCheckBox.Size = new Size(220, 22);
        beamPrimaryCheckBox.CheckedChanged += new EventHandler(BeamOption_CheckedChanged);
        beamSecondaryCheckBox.CheckedChanged += new EventHandler(BeamOption_CheckedChanged);
        // 
        // beamExtraButton
        // 
        beamExtraButton.Text = afx.ajt.Qf();
        beamExtraButton.Location = new Point(1380, 22);
        beamExtraButton.Size = new Size(104, 28);
        beamExtraButton.Visible = false;
        // 
        // beamSteelLabel
        // 
        beamSteelLabel.Text = afx.ajt.QG();
        beamSteelLabel.Location = new Point(16, 60);
        beamSteelLabel.Size = new Size(160, 20);
        beamSteelLabel.AutoSize = false;
        // 
        // beamSteelCombo
        // 
        beamSteelCombo.Location = new Point(178, 57);
        beamSteelCombo.Size = new Size(64, 23);
        beamSteelCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        beamSteelCombo.Items.AddRange(steelGradeItems);
        beamSteelCombo.SelectedItem = afx.ajt.pt();
        // 
        // beamBarCountLabel
        // 
        beamBarCountLabel.Text = afx.ajt.Qg();
        beamBarCountLabel.Location = new Point(258, 60);
        beamBarCountLabel.Size = new Size(180, 20);
        beamBarCountLabel.AutoSize = false;
        // 
        // beamBarCountInput
        // 
        beamBarCountInput.Location = new Point(440, 57);
        beamBarCountInput.Size = new Size(64, 23);
        beamBarCountInput.Minimum = 4m;
        beamBarCountInput.Maximum = 12m;
        beamBarCountInput.Value = 6m;
        // 
        // beamStirrupSteelLabel
        // 
        beamStirrupSteelLabel.Text = afx.ajt.QH();
        beamStirrupSteelLabel.Location = new Point(520, 60);
        beamStirrupSteelLabel.Size = new Size(160, 20);
        beamStirrupSteelLabel.AutoSize = false;
        // 
        // beamStirrupSteelCombo
        // 
        beamStirrupSteelCombo.Location = new Point(682, 57);
        beamStirrupSteelCombo.Size = new Size(64, 23);
        beamStirrupSteelCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        beamStirrupSteelCombo.Items.AddRange(steelGradeItems);
        beamStirrupSteelCombo.SelectedItem = afx.ajt.pS();
        // 
        // beamStirrupCountLabel
        // 
        beamStirrupCountLabel.Text = afx.ajt.Qh();
        beamStirrupCountLabel.Location = new Point(762, 60);
        beamStirrupCountLabel.Size = new Size(190, 20);
        beamStirrupCountLabel.AutoSize = false;
        // 
        // beamStirrupCountInput
        // 
        beamStirrupCountInput.Location = new Point(954, 57);
        beamStirrupCountInput.Size = new Size(64, 23);
        beamStirrupCountInput.Minimum = 2m;
        beamStirrupCountInput.Maximum = 10m;
        beamStirrupCountInput.Value = 4m;
        // 
        // beamConcreteLabel
        // 
        beamConcreteLabel.Text = afx.ajt.ph();
        beamConcreteLabel.Location = new Point(1034, 60);
        beamConcreteLabel.Size = new Size(110, 20);
        beamConcreteLabel.AutoSize = false;
        // 
        // beamConcreteCombo
        // 
        beamConcreteCombo.Location = new Point(1146, 57);
        beamConcreteCombo.Size = new Size(64, 23);
        beamConcreteCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        beamConcreteCombo.Items.AddRange(concreteGradeItems);
        beamConcreteCombo.SelectedItem = afx.ajt.pR();
        // 
        // beamCoverLabel
        // 
        beamCoverLabel.Text = afx.ajt.QI();
        beamCoverLabel.Location = new Point(1226, 60);
        beamCoverLabel.Size = new Size(120, 20);
        beamCoverLabel.AutoSize = false;
        // 
        // beamCoverInput
        // 
        beamCoverInput.Location = new Point(1346, 57);
        beamCoverInput.Size = new Size(64, 23);
        beamCoverInput.Minimum = 5m;
        beamCoverInput.Maximum = 30m;
        beamCoverInput.Value = 15m;
        beamCoverInput.DecimalPlaces = 1;
        // 
        // beamDrawing
        // 
        beamDrawing.Location = new Point(16, 92);
        beamDrawing.Size = new Size(560, 318);
        // 
        // beamResultTextBox
        // 
        beamResultTextBox.Location = new Point(584, 92);
        beamResultTextBox.Size = new Size(900, 318);
        beamResultTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        beamResultTextBox.ScrollBars = RichTextBoxScrollBars.Vertical;
        beamResultTextBox.ReadOnly = true;
        beamResultTextBox.Font = new Font(afx.ajt.IR(), 8F);
        beamExtraButton.Click += new EventHandler(BeamExtraButton_Click);
        // 
        // beamGroup Controls
        // 
        beamGroup.Controls.Add(beamDrawing);
        beamGroup.Controls.Add(beamPrimaryCheckBox);
        beamGroup.Controls.Add(beamSecondaryCheckBox);
        beamGroup.Controls.Add(beamSteelLabel);
        beamGroup.Controls.Add(beamSteelCombo);
        beamGroup.Controls.Add(beamBarCountLabel);
        beamGroup.Controls.Add(beamBarCountInput);
        beamGroup.Controls.Add(beamStirrupSteelLabel);
        beamGroup.Controls.Add(beamStirrupSteelCombo);
        beamGroup.Controls.Add(beamStirrupCountLabel);
        beamGroup.Controls.Add(beamStirrupCountInput);
        beamGroup.Controls.Add(beamConcreteLabel);
        beamGroup.Controls.Add(beamConcreteCombo);
        beamGroup.Controls.Add(beamCoverLabel);
        beamGroup.Controls.Add(beamCoverInput);
        beamGroup.Controls.Add(beamExtraButton);
        beamGroup.Controls.Add(beamResultTextBox);
        // 
        // walerGroup
        // 
        walerGroup.Text = afx.ajt.Qi();
        walerGroup.Location = new Point(12, 1094);
        walerGroup.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        walerGroup.Size = new Size(1500, 640);
        walerGroup.TabStop = false;
        // 
        // walerPrimaryCheckBox
        // 
        walerPrimaryCheckBox.Text = afx.ajt.pW();
        walerPrimaryCheckBox.Location = new Point(16, 27);
        walerPrimaryCheckBox.Size = new Size(190, 22);
        walerPrimaryCheckBox.Checked = true;
        // 
        // walerSecondaryCheckBox
        // 
        walerSecondaryCheckBox.Text = afx.ajt.QC();
        walerSecondaryCheckBox.Location = new Point(970, 57);
        walerSecondaryCheckBox.Size = new Size(220, 22);
        walerPrimaryCheckBox.CheckedChanged += new EventHandler(WalerOption_CheckedChanged);
        walerSecondaryCheckBox.CheckedChanged += new EventHandler(WalerOption_CheckedChanged);
        // 
        // walerManualCheckBox
        // 
        walerManualCheckBox.Text = afx.ajt.QJ();
        walerManualCheckBox.Location = new Point(420, 57);
        walerManualCheckBox.Size = new Size(200, 22);
        // 
        // walerManualLabel
        // 
        walerManualLabel.Text = afx.ajt.Qj();
        walerManualLabel.Location = new Point(626, 60);
        walerManualLabel.Size = new Size(220, 20);
        walerManualLabel.AutoSize = false;
        // 
        // walerManualInput
        // 
        walerManualInput.Location = new Point(852, 57);
        walerManualInput.Size = new Size(90, 23);
        walerManualInput.Minimum = 0m;
        walerManualInput.Maximum = 100000m;
        walerManualInput.DecimalPlaces = 1;
        walerManualInput.Increment = 10m;
        walerManualInput.Enabled = false;
        walerManualCheckBox.CheckedChanged += new EventHandler(WalerManualCheckBox_CheckedChanged);
        // 
        // walerExtraButton
        // 
        walerExtraButton.Text = afx.ajt.QK();
        walerExtraButton.Location = new Point(1330, 22);
        walerExtraButton.Size = new Size(154, 28);
        walerExtraButton.Visible = false;
        // 
        // walerSteelLabel
        // 
        walerSteelLabel.Text = afx.ajt.QG();
        walerSteelLabel.Location = new Point(216, 28);
        walerSteelLabel.Size = new Size(160, 20);
        walerSteelLabel.AutoSize = false;
        // 
        // walerSteelCombo
        // 
        walerSteelCombo.Location = new Point(378, 25);
        walerSteelCombo.Size = new Size(64, 23);
        walerSteelCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        walerSteelCombo.Items.AddRange(steelGradeItems);
        walerSteelCombo.SelectedItem = afx.ajt.pS();
        // 
        // walerBarCountLabel
        // 
        walerBarCountLabel.Text = afx.ajt.Qk();
        walerBarCountLabel.Location = new Point(458, 28);
        walerBarCountLabel.Size = new Size(180, 20);
        walerBarCountLabel.AutoSize = false;
        // 
        // walerBarCountInput
        // 
        walerBarCountInput.Location = new Point(640, 25);
        walerBarCountInput.Size = new Size(64, 23);
        walerBarCountInput.Minimum = 3m;
        walerBarCountInput.Maximum = 12m;
        walerBarCountInput.Value = 3m;
        // 
        // walerSecondBarCountLabel
        // 
        walerSecondBarCountLabel.Text = afx.ajt.QL();
        walerSecondBarCountLabel.Location = new Point(1196, 58);
        walerSecondBarCountLabel.Size = new Size(120, 20);
        walerSecondBarCountLabel.AutoSize = false;
        // 
        // walerSecondBarCountInput
        // 
        walerSecondBarCountInput.Location = new Point(1320, 55);
        walerSecondBarCountInput.Size = new Size(64, 23);
        walerSecondBarCountInput.Minimum = 3m;
        walerSecondBarCountInput.Maximum = 12m;
        walerSecondBarCountInput.Value = 3m;
        walerSecondBarCountInput.Visible = false;
        walerSecondBarCountLabel.Visible = false;
        // 
        // walerStirrupSteelLabel
        // 
        walerStirrupSteelLabel.Text = afx.ajt.Ql();
        walerStirrupSteelLabel.Location = new Point(720, 28);
        walerStirrupSteelLabel.Size = new Size(160, 20);
        walerStirrupSteelLabel.AutoSize = false;
        // 
        // walerStirrupSteelCombo
        // 
        walerStirrupSteelCombo.Location = new Point(882, 25);
        walerStirrupSteelCombo.Size = new Size(64, 23);
        walerStirrupSteelCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        walerStirrupSteelCombo.Items.AddRange(steelGradeItems);
        walerStirrupSteelCombo.SelectedItem = afx.ajt.pS();
        // 
        // walerStirrupCountLabel
        // 
        walerStirrupCountLabel.Text = afx.ajt.QM();
        walerStirrupCountLabel.Location = new Point(962, 28);
        walerStirrupCountLabel.Size = new Size(180, 20);
        walerStirrupCountLabel.AutoSize = false;
        // 
        // walerStirrupCountInput
        // 
        walerStirrupCountInput.Location = new Point(1144, 25);
        walerStirrupCountInput.Size = new Size(64, 23);
        walerStirrupCountInput.Minimum = 2m;
        walerStirrupCountInput.Maximum = 10m;
        walerStirrupCountInput.Value = 4m;
        // 
        // walerConcreteLabel
        // 
        walerConcreteLabel.Text = afx.ajt.ph();
        walerConcreteLabel.Location = new Point(16, 58);
        walerConcreteLabel.Size = new Size(110, 20);
        walerConcreteLabel.AutoSize = false;
        // 
        // walerConcreteCombo
        // 
        walerConcreteCombo.Location = new Point(128, 55);
        walerConcreteCombo.Size = new Size(64, 23);
        walerConcreteCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        walerConcreteCombo.Items.AddRange(concreteGradeItems);
        walerConcreteCombo.SelectedItem = afx.ajt.pI();
        // 
        // walerCoverLabel
        // 
        walerCoverLabel.Text = afx.ajt.QI();
        walerCoverLabel.Location = new Point(208, 58);
        walerCoverLabel.Size = new Size(120, 20);
        walerCoverLabel.AutoSize = false;
        // 
        // walerCoverInput
        // 
        walerCoverInput.Location = new Point(328, 55);
        walerCoverInput.Size = new Size(64, 23);
        walerCoverInput.Minimum = 5m;
        walerCoverInput.Maximum = 30m;
        walerCoverInput.Value = 10m;
        walerCoverInput.DecimalPlaces = 1;
        // 
        // walerDrawing
        // 
        walerDrawing.Location = new Point(16, 92);
        walerDrawing.Size = new Size(560, 318);
        // 
        // walerResultTextBox
        // 
        walerResultTextBox.Location = new Point(584, 92);
        walerResultTextBox.Size = new Size(900, 318);
        walerResultTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        walerResultTextBox.ScrollBars = RichTextBoxScrollBars.Vertical;
        walerResultTextBox.ReadOnly = true;
        walerResultTextBox.Font = new Font(afx.ajt.IR(), 8F);
        walerExtraButton.Click += new EventHandler(WalerExtraButton_Click);
        // 
        // walerDiagram
        // 
        walerDiagram.Location = new Point(16, 420);
        walerDiagram.Size = new Size(1468, 200);
        walerDiagram.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        walerGroup.Controls.Add(walerDrawing);
        walerGroup.Controls.Add(walerDiagram);
        // 
        // summaryGroup
        // 
        summaryGroup.Text = afx.ajt.Qm();
        summaryGroup.Location = new Point(12, 1094);
        summaryGroup.Size = new Size(1500, 300);
        summaryGroup.TabStop = false;
        // 
        // summaryModeLabel
        // 
        summaryModeLabel.Text = afx.ajt.QN();
        summaryModeLabel.Location = new Point(16, 28);
        summaryModeLabel.Size = new Size(80, 20);
        summaryModeLabel.AutoSize = false;
        // 
        // summaryModeCombo
        // 
        summaryModeCombo.Location = new Point(100, 25);
        summaryModeCombo.Size = new Size(120, 23);
        summaryModeCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        summaryModeCombo.Items.AddRange(new object[] { afx.ajt.OS(), afx.ajt.Os() });
        summaryModeCombo.SelectedIndex = 0;
        // 
        // summaryItemLabel
        // 
        summaryItemLabel.Text = afx.ajt.Qn();
        summaryItemLabel.Location = new Point(240, 28);
        summaryItemLabel.Size = new Size(60, 20);
        summaryItemLabel.AutoSize = false;
        // 
        // summaryItemCombo
        // 
        summaryItemCombo.Location = new Point(300, 25);
        summaryItemCombo.Size = new Size(220, 23);
        summaryItemCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        // 
        // summaryTextBox
        // 
        summaryTextBox.Location = new Point(16, 60);
        summaryTextBox.Size = new Size(1468, 228);
        summaryTextBox.ReadOnly = true;
        summaryTextBox.ScrollBars = RichTextBoxScrollBars.Vertical;
        summaryTextBox.Font = new Font(afx.ajt.IR(), 8F);
        summaryModeCombo.SelectedIndexChanged += new EventHandler(SummaryModeCombo_SelectedIndexChanged);
        // 
        // summaryGroup Controls
        // 
        summaryGroup.Controls.Add(summaryModeLabel);
        summaryGroup.Controls.Add(summaryModeCombo);
        summaryGroup.Controls.Add(summaryItemLabel);
        summaryGroup.Controls.Add(summaryItemCombo);
        summaryGroup.Controls.Add(summaryTextBox);
        // 
        // walerGroup Controls
        // 
        walerGroup.Controls.Add(walerPrimaryCheckBox);
        walerGroup.Controls.Add(walerSecondaryCheckBox);
        walerGroup.Controls.Add(walerManualCheckBox);
        walerGroup.Controls.Add(walerManualLabel);
        walerGroup.Controls.Add(walerManualInput);
        walerGroup.Controls.Add(walerSteelLabel);
        walerGroup.Controls.Add(walerSteelCombo);
        walerGroup.Controls.Add(walerBarCountLabel);
        walerGroup.Controls.Add(walerBarCountInput);
        walerGroup.Controls.Add(walerSecondBarCountLabel);
        walerGroup.Controls.Add(walerSecondBarCountInput);
        walerGroup.Controls.Add(walerStirrupSteelLabel);
        walerGroup.Controls.Add(walerStirrupSteelCombo);
        walerGroup.Controls.Add(walerStirrupCountLabel);
        walerGroup.Controls.Add(walerStirrupCountInput);
        walerGroup.Controls.Add(walerConcreteLabel);
        walerGroup.Controls.Add(walerConcreteCombo);
        walerGroup.Controls.Add(walerCoverLabel);
        walerGroup.Controls.Add(walerCoverInput);
        walerGroup.Controls.Add(walerExtraButton);
        walerGroup.Controls.Add(walerResultTextBox);
        // 
        // ConcreteSteelDesignSectionControl
        // 
        AutoScroll = true;
        Size = new Size(1530, 1744);
        Controls.Add(sectionGroup);
        Controls.Add(interactionGroup);
        Controls.Add(mohrGroup);
        Controls.Add(beamGroup);
        Controls.Add(walerGroup);
        Controls.Add(summaryGroup);
        Name = afx.ajt.QO();
        ((System.ComponentModel.ISupportInitialize)sectionOffsetInput).EndInit();
        ((System.ComponentModel.ISupportInitialize)sectionDiameterInput).EndInit();
        ((System.ComponentModel.ISupportInitialize)sectionCoverInput).EndInit();
        ((System.ComponentModel.ISupportInitialize)sectionLengthInput).EndInit();
        ((System.ComponentModel.ISupportInitialize)sectionCoefficientInput).EndInit();
        ((System.ComponentModel.ISupportInitialize)sectionArea1Input).EndInit();
        ((System.ComponentModel.ISupportInitialize)sectionArea2Input).EndInit();
        ((System.ComponentModel.ISupportInitialize)sectionArea3Input).EndInit();
        ((System.ComponentModel.ISupportInitialize)interactionOffsetInput).EndInit();
        ((System.ComponentModel.ISupportInitialize)interactionCoverInput).EndInit();
        ((System.ComponentModel.ISupportInitialize)interactionLengthInput).EndInit();
        ((System.ComponentModel.ISupportInitialize)interactionCoefficientInput).EndInit();
        ((System.ComponentModel.ISupportInitialize)beamBarCountInput).EndInit();
        ((System.ComponentModel.ISupportInitialize)beamStirrupCountInput).EndInit();
        ((System.ComponentModel.ISupportInitialize)beamCoverInput).EndInit();
        ((System.ComponentModel.ISupportInitialize)walerManualInput).EndInit();
        ((System.ComponentModel.ISupportInitialize)walerBarCountInput).EndInit();
        ((System.ComponentModel.ISupportInitialize)walerStirrupCountInput).EndInit();
        ((System.ComponentModel.ISupportInitialize)walerSecondBarCountInput).EndInit();
        ((System.ComponentModel.ISupportInitialize)walerCoverInput).EndInit();
        ((System.ComponentModel.ISupportInitialize)confinementDiameterInput).EndInit();
        ((System.ComponentModel.ISupportInitialize)tieDiameterInput).EndInit();
        ((System.ComponentModel.ISupportInitialize)firstSpacingInput).EndInit();
        ((System.ComponentModel.ISupportInitialize)secondSpacingInput).EndInit();
        reinforcementGroup.ResumeLayout(false);
        confinementGroup.ResumeLayout(false);
        spacingGroup.ResumeLayout(false);
        sectionGroup.ResumeLayout(false);
        interactionGroup.ResumeLayout(false);
        beamGroup.ResumeLayout(false);
        walerGroup.ResumeLayout(false);
        ResumeLayout(false);
    }
}
