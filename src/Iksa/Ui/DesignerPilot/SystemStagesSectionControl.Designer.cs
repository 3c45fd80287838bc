using System.Drawing;
using System.Windows.Forms;

namespace Iksa.Ui.DesignerPilot
{
    public sealed partial class SystemStagesSectionControl
    {
        private System.ComponentModel.IContainer components = null!;
        private GroupBox _systemGroup = null!;
        private CheckBox _minimumLoadingConditionEnabled = null!;
        private Label _activeSideLabel = null!;
        private ComboBox _activeDrainedMethod = null!;
        private Label _passiveSideLabel = null!;
        private ComboBox _passiveDrainedMethod = null!;
        private GroupBox _excavationGroup = null!;
        private CheckBox _stagedConstruction = null!;
        private Label _excavationBelowSupportLabel = null!;
        private EngineeringNumeric _excavationBelowSupport = null!;
        private Label _excavationBelowSupportUnit = null!;
        private CheckBox _addExcavationStage = null!;
        private EngineeringNumeric _excavationMargin = null!;
        private Label _excavationMarginUnit = null!;
        private Label _meshIntervalLabel = null!;
        private EngineeringNumeric _meshInterval = null!;
        private Label _meshIntervalUnit = null!;
        private GroupBox _seismic = null!;
        private CheckBox _earthquakeEnabled = null!;
        private CheckBox _autoKhKv = null!;
        private Label _sdsLabel = null!;
        private EngineeringNumeric _sds = null!;
        private CheckBox _useSds144Formula = null!;
        private Label _sdsPeriod02Label = null!;
        private EngineeringNumeric _sdsDesignSpectrumPeriod02 = null!;
        private Label _sdsPeriod10Label = null!;
        private EngineeringNumeric _sdsDesignSpectrumPeriod10 = null!;
        private Label _khLabel = null!;
        private EngineeringNumeric _kh = null!;
        private Label _kvLabel = null!;
        private EngineeringNumeric _kv = null!;
        private CheckBox _allowLargerSeismicDisplacement = null!;
        private Label _seismicKhKvInfo = null!;
        private GroupBox _seismicLimits = null!;
        private Label _warningRatioLabel = null!;
        private EngineeringNumeric _displacementWarningRatio = null!;
        private Label _warningRatioUnit = null!;
        private Label _limitRatioLabel = null!;
        private EngineeringNumeric _displacementLimitRatio = null!;
        private Label _limitRatioUnit = null!;
        private CheckBox _manualDisplacementLimit = null!;
        private Label _displacementLimitInfo = null!;
        private GroupBox _stageGroup = null!;
        private Button _refreshStageDescription = null!;
        private DataGridView _stageGrid = null!;
        private DataGridViewTextBoxColumn _colStageNo = null!;
        private DataGridViewTextBoxColumn _colStageDescription = null!;
        private DataGridViewTextBoxColumn _colStageDepth = null!;
        private DataGridViewTextBoxColumn _colStageExplanation = null!;
        private DataGridViewCheckBoxColumn _colStageActive = null!;

        private void InitializeComponent() {
            _systemGroup = new GroupBox();
            _minimumLoadingConditionEnabled = new CheckBox();
            _activeSideLabel = new Label();
            _activeDrainedMethod = new ComboBox();
            _passiveSideLabel = new Label();
            _passiveDrainedMethod = new ComboBox();
            _excavationGroup = new GroupBox();
            _stagedConstruction = new CheckBox();
            _excavationBelowSupportLabel = new Label();
            _excavationBelowSupport = new EngineeringNumeric(0M, -1000000000M, 1000000000M, 2, new decimal(new int[] { 10, 0, 0, 131072 }));
            _excavationBelowSupportUnit = new Label();
            _addExcavationStage = new CheckBox();
            _excavationMargin = new EngineeringNumeric(0M, -1000000000M, 1000000000M, 2, new decimal(new int[] { 10, 0, 0, 131072 }));
            _excavationMarginUnit = new Label();
            _meshIntervalLabel = new Label();
            _meshInterval = new EngineeringNumeric(0M, -1000000000M, 1000000000M, 2, new decimal(new int[] { 10, 0, 0, 131072 }));
            _meshIntervalUnit = new Label();
            _seismic = new GroupBox();
            _earthquakeEnabled = new CheckBox();
            _autoKhKv = new CheckBox();
            _sdsLabel = new Label();
            _sds = new EngineeringNumeric(0M, -1000000000M, 1000000000M, 2, new decimal(new int[] { 10, 0, 0, 131072 }));
            _useSds144Formula = new CheckBox();
            _sdsPeriod02Label = new Label();
            _sdsDesignSpectrumPeriod02 = new EngineeringNumeric(0M, -1000000000M, 1000000000M, 2, new decimal(new int[] { 10, 0, 0, 131072 }));
            _sdsPeriod10Label = new Label();
            _sdsDesignSpectrumPeriod10 = new EngineeringNumeric(0M, -1000000000M, 1000000000M, 2, new decimal(new int[] { 10, 0, 0, 131072 }));
            _khLabel = new Label();
            _kh = new EngineeringNumeric(0M, -1000000000M, 1000000000M, 2, new decimal(new int[] { 10, 0, 0, 131072 }));
            _kvLabel = new Label();
            _kv = new EngineeringNumeric(0M, -1000000000M, 1000000000M, 2, new decimal(new int[] { 10, 0, 0, 131072 }));
            _allowLargerSeismicDisplacement = new CheckBox();
            _seismicKhKvInfo = new Label();
            _seismicLimits = new GroupBox();
            _warningRatioLabel = new Label();
            _displacementWarningRatio = new EngineeringNumeric(0M, -1000000000M, 1000000000M, 2, new decimal(new int[] { 10, 0, 0, 131072 }));
            _warningRatioUnit = new Label();
            _limitRatioLabel = new Label();
            _displacementLimitRatio = new EngineeringNumeric(0M, -1000000000M, 1000000000M, 2, new decimal(new int[] { 10, 0, 0, 131072 }));
            _limitRatioUnit = new Label();
            _manualDisplacementLimit = new CheckBox();
            _displacementLimitInfo = new Label();
            _stageGroup = new GroupBox();
            _refreshStageDescription = new Button();
            _stageGrid = new DataGridView();
            _colStageNo = new DataGridViewTextBoxColumn();
            _colStageDescription = new DataGridViewTextBoxColumn();
            _colStageDepth = new DataGridViewTextBoxColumn();
            _colStageExplanation = new DataGridViewTextBoxColumn();
            _colStageActive = new DataGridViewCheckBoxColumn();
            ((System.ComponentModel.ISupportInitialize)_stageGrid).BeginInit();
            _systemGroup.SuspendLayout();
            _excavationGroup.SuspendLayout();
            _seismic.SuspendLayout();
            _seismicLimits.SuspendLayout();
            _stageGroup.SuspendLayout();
            SuspendLayout();
            // 
            // systemGroup
            // 
            _systemGroup.Controls.Add(_minimumLoadingConditionEnabled);
            _systemGroup.Controls.Add(_activeSideLabel);
            _systemGroup.Controls.Add(_activeDrainedMethod);
            _systemGroup.Controls.Add(_passiveSideLabel);
            _systemGroup.Controls.Add(_passiveDrainedMethod);
            _systemGroup.Location = new Point(12, 12);
            _systemGroup.Size = new Size(730, 90);
            _systemGroup.TabStop = false;
            _systemGroup.Text = "System coefficients";
            // 
            // minimumLoadingConditionEnabled
            // 
            _minimumLoadingConditionEnabled.Location = new Point(16, 60);
            _minimumLoadingConditionEnabled.Size = new Size(690, 22);
            _minimumLoadingConditionEnabled.Text = "Use AMYT's system factors when Minimum support loading occurs";
            _minimumLoadingConditionEnabled.CheckedChanged += MinimumLoadingConditionEnabled_Changed;
            // 
            // activeSideLabel
            // 
            _activeSideLabel.Location = new Point(16, 32);
            _activeSideLabel.Size = new Size(100, 20);
            _activeSideLabel.Text = "Active side";
            _activeSideLabel.AutoSize = false;
            // 
            // activeDrainedMethod
            // 
            _activeDrainedMethod.DropDownStyle = ComboBoxStyle.DropDownList;
            _activeDrainedMethod.Items.AddRange(new object[] { "Terzaghi and Peck (1967)", "Rowe (1952)", "Classical method" });
            _activeDrainedMethod.Location = new Point(122, 29);
            _activeDrainedMethod.Size = new Size(200, 23);
            _activeDrainedMethod.SelectedIndexChanged += ActiveDrainedMethod_Changed;
            // 
            // passiveSideLabel
            // 
            _passiveSideLabel.Location = new Point(360, 32);
            _passiveSideLabel.Size = new Size(100, 20);
            _passiveSideLabel.Text = "Passive side";
            _passiveSideLabel.AutoSize = false;
            // 
            // passiveDrainedMethod
            // 
            _passiveDrainedMethod.DropDownStyle = ComboBoxStyle.DropDownList;
            _passiveDrainedMethod.Items.AddRange(new object[] { "Terzaghi and Peck (1967)", "Rowe (1952)", "Classical method" });
            _passiveDrainedMethod.Location = new Point(466, 29);
            _passiveDrainedMethod.Size = new Size(200, 23);
            _passiveDrainedMethod.SelectedIndexChanged += PassiveDrainedMethod_Changed;
            // 
            // _excavationGroup
            // 
            _excavationGroup.Controls.Add(_stagedConstruction);
            _excavationGroup.Controls.Add(_excavationBelowSupportLabel);
            _excavationGroup.Controls.Add(_excavationBelowSupport);
            _excavationGroup.Controls.Add(_excavationBelowSupportUnit);
            _excavationGroup.Controls.Add(_meshIntervalLabel);
            _excavationGroup.Controls.Add(_meshInterval);
            _excavationGroup.Controls.Add(_meshIntervalUnit);
            _excavationGroup.Controls.Add(_addExcavationStage);
            _excavationGroup.Controls.Add(_excavationMargin);
            _excavationGroup.Controls.Add(_excavationMarginUnit);
            _excavationGroup.Location = new Point(754, 12);
            _excavationGroup.Size = new Size(400, 150);
            _excavationGroup.TabStop = false;
            _excavationGroup.Text = "Excavation and calculation";
            // 
            // stagedConstruction
            // 
            _stagedConstruction.Location = new Point(16, 28);
            _stagedConstruction.Size = new Size(220, 22);
            _stagedConstruction.Text = "Enable excavation";
            _stagedConstruction.CheckedChanged += StagedConstruction_Changed;
            // 
            // excavationBelowSupportLabel
            // 
            _excavationBelowSupportLabel.Location = new Point(16, 60);
            _excavationBelowSupportLabel.Size = new Size(160, 20);
            _excavationBelowSupportLabel.Text = "Excavation below support";
            _excavationBelowSupportLabel.AutoSize = false;
            // 
            // excavationBelowSupport
            // 
            _excavationBelowSupport.Location = new Point(180, 57);
            _excavationBelowSupport.Size = new Size(90, 23);
            _excavationBelowSupport.Minimum = 0M;
            _excavationBelowSupport.Maximum = 5M;
            _excavationBelowSupport.DecimalPlaces = 2;
            _excavationBelowSupport.Increment = new decimal(new int[] { 10, 0, 0, 131072 });
            _excavationBelowSupport.ValueChanged += ExcavationBelowSupport_Changed;
            // 
            // excavationBelowSupportUnit
            // 
            _excavationBelowSupportUnit.Location = new Point(276, 60);
            _excavationBelowSupportUnit.Size = new Size(30, 20);
            _excavationBelowSupportUnit.Text = "m";
            _excavationBelowSupportUnit.AutoSize = false;
            // 
            // addExcavationStage
            // 
            _addExcavationStage.Location = new Point(16, 124);
            _addExcavationStage.Size = new Size(164, 22);
            _addExcavationStage.Text = "Add excavation stages automatically";
            _addExcavationStage.CheckedChanged += AddExcavationStage_Changed;
            // 
            // excavationMargin
            // 
            _excavationMargin.Location = new Point(180, 122);
            _excavationMargin.Size = new Size(90, 23);
            _excavationMargin.Minimum = 0.10M;
            _excavationMargin.Maximum = 3M;
            _excavationMargin.DecimalPlaces = 2;
            _excavationMargin.Increment = new decimal(new int[] { 10, 0, 0, 131072 });
            _excavationMargin.ValueChanged += ExcavationMargin_Changed;
            // 
            // excavationMarginUnit
            // 
            _excavationMarginUnit.Location = new Point(276, 125);
            _excavationMarginUnit.Size = new Size(30, 20);
            _excavationMarginUnit.Text = "m";
            _excavationMarginUnit.AutoSize = false;
            // 
            // meshIntervalLabel
            // 
            _meshIntervalLabel.Location = new Point(16, 92);
            _meshIntervalLabel.Size = new Size(130, 20);
            _meshIntervalLabel.Text = "Excavation margin";
            _meshIntervalLabel.AutoSize = false;
            // 
            // meshInterval
            // 
            _meshInterval.Location = new Point(180, 89);
            _meshInterval.Size = new Size(90, 23);
            _meshInterval.Minimum = 0.01M;
            _meshInterval.Maximum = 1M;
            _meshInterval.DecimalPlaces = 2;
            _meshInterval.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            _meshInterval.ValueChanged += MeshInterval_Changed;
            // 
            // meshIntervalUnit
            // 
            _meshIntervalUnit.Location = new Point(276, 92);
            _meshIntervalUnit.Size = new Size(30, 20);
            _meshIntervalUnit.Text = "m";
            _meshIntervalUnit.AutoSize = false;
            // 
            // _seismic
            // 
            _seismic.Controls.Add(_useSds144Formula);
            _seismic.Controls.Add(_sdsPeriod02Label);
            _seismic.Controls.Add(_sdsDesignSpectrumPeriod02);
            _seismic.Controls.Add(_sdsPeriod10Label);
            _seismic.Controls.Add(_sdsDesignSpectrumPeriod10);
            _seismic.Controls.Add(_earthquakeEnabled);
            _seismic.Controls.Add(_autoKhKv);
            _seismic.Controls.Add(_sdsLabel);
            _seismic.Controls.Add(_sds);
            _seismic.Controls.Add(_khLabel);
            _seismic.Controls.Add(_kh);
            _seismic.Controls.Add(_kvLabel);
            _seismic.Controls.Add(_kv);
            _seismic.Controls.Add(_allowLargerSeismicDisplacement);
            _seismic.Controls.Add(_seismicKhKvInfo);
            _seismic.Location = new Point(12, 112);
            _seismic.Size = new Size(730, 220);
            _seismic.TabStop = false;
            _seismic.Text = "Earthquake effect (SC)";
            // 
            // earthquakeEnabled
            // 
            _earthquakeEnabled.Location = new Point(16, 28);
            _earthquakeEnabled.Size = new Size(280, 22);
            _earthquakeEnabled.Text = "Include earthquake effect (TBDY-2018 wire 2)";
            _earthquakeEnabled.CheckedChanged += EarthquakeEnabled_Changed;
            _earthquakeEnabled.Enter += EarthquakeEnabled_Enter;
            // 
            // autoKhKv
            // 
            _autoKhKv.Location = new Point(16, 56);
            _autoKhKv.Size = new Size(260, 22);
            _autoKhKv.Text = "Calculate Kh and Kv";
            _autoKhKv.CheckedChanged += AutoKhKv_Changed;
            // 
            // sdsLabel
            // 
            _sdsLabel.Location = new Point(300, 58);
            _sdsLabel.Size = new Size(40, 20);
            _sdsLabel.Text = "Sds =";
            _sdsLabel.AutoSize = false;
            // 
            // sds
            // 
            _sds.Location = new Point(344, 55);
            _sds.Size = new Size(80, 23);
            _sds.Minimum = 0M;
            _sds.Maximum = 3M;
            _sds.DecimalPlaces = 2;
            _sds.Increment = new decimal(new int[] { 5, 0, 0, 131072 });
            _sds.ValueChanged += Sds_Changed;
            _sds.Enter += Sds_Enter;
            // 
            // khLabel
            // 
            _khLabel.Location = new Point(16, 92);
            _khLabel.Size = new Size(40, 20);
            _khLabel.Text = "Kh =";
            _khLabel.AutoSize = false;
            // 
            // kh
            // 
            _kh.Location = new Point(60, 89);
            _kh.Size = new Size(90, 23);
            _kh.Minimum = 0M;
            _kh.Maximum = 1M;
            _kh.DecimalPlaces = 3;
            _kh.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            _kh.ValueChanged += Kh_Changed;
            // 
            // kvLabel
            // 
            _kvLabel.Location = new Point(180, 92);
            _kvLabel.Size = new Size(40, 20);
            _kvLabel.Text = "Kv =";
            _kvLabel.AutoSize = false;
            // 
            // _kv
            // 
            _kv.Location = new Point(224, 89);
            _kv.Size = new Size(90, 23);
            _kv.Minimum = 0M;
            _kv.Maximum = 1M;
            _kv.DecimalPlaces = 3;
            _kv.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            _kv.ValueChanged += Kv_Changed;
            // 
            // allowLargerSeismicDisplacement
            // 
            _allowLargerSeismicDisplacement.Location = new Point(16, 124);
            _allowLargerSeismicDisplacement.Size = new Size(420, 22);
            _allowLargerSeismicDisplacement.Text = "Allow larger displacements for the seismic stage (Amplifies in both Stage 3 and envelope)";
            _allowLargerSeismicDisplacement.CheckedChanged += AllowLargerSeismicDisplacement_Changed;
            // 
            // seismicKhKvInfo
            // 
            _seismicKhKvInfo.Location = new Point(16, 152);
            _seismicKhKvInfo.Size = new Size(690, 32);
            _seismicKhKvInfo.ForeColor = System.Drawing.Color.FromArgb(46, 110, 158);
            _seismicKhKvInfo.AutoSize = false;
            // 
            // useSds144Formula
            // 
            _useSds144Formula.Location = new Point(16, 186);
            _useSds144Formula.Size = new Size(300, 22);
            _useSds144Formula.Text = "Use Sds = 10^(0.37·log Ss + 0.63·log S1) formula (TBDY-2018 3.21)";
            _useSds144Formula.CheckedChanged += UseSds144Formula_Changed;
            // 
            // sdsPeriod02Label
            // 
            _sdsPeriod02Label.Location = new Point(320, 189);
            _sdsPeriod02Label.Size = new Size(130, 20);
            _sdsPeriod02Label.Text = "Design spectrum SDS(0.2)";
            _sdsPeriod02Label.AutoSize = false;
            // 
            // sdsDesignSpectrumPeriod02
            // 
            _sdsDesignSpectrumPeriod02.Location = new Point(452, 186);
            _sdsDesignSpectrumPeriod02.Size = new Size(70, 23);
            _sdsDesignSpectrumPeriod02.Minimum = 0M;
            _sdsDesignSpectrumPeriod02.Maximum = 3M;
            _sdsDesignSpectrumPeriod02.DecimalPlaces = 2;
            _sdsDesignSpectrumPeriod02.Increment = new decimal(new int[] { 5, 0, 0, 131072 });
            _sdsDesignSpectrumPeriod02.ValueChanged += SdsDesignSpectrumPeriod02_Changed;
            // 
            // sdsPeriod10Label
            // 
            _sdsPeriod10Label.Location = new Point(536, 189);
            _sdsPeriod10Label.Size = new Size(120, 20);
            _sdsPeriod10Label.Text = "Design spectrum SDS(1.0)";
            _sdsPeriod10Label.AutoSize = false;
            // 
            // sdsDesignSpectrumPeriod10
            // 
            _sdsDesignSpectrumPeriod10.Location = new Point(658, 186);
            _sdsDesignSpectrumPeriod10.Size = new Size(60, 23);
            _sdsDesignSpectrumPeriod10.Minimum = 0M;
            _sdsDesignSpectrumPeriod10.Maximum = 3M;
            _sdsDesignSpectrumPeriod10.DecimalPlaces = 2;
            _sdsDesignSpectrumPeriod10.Increment = new decimal(new int[] { 5, 0, 0, 131072 });
            _sdsDesignSpectrumPeriod10.ValueChanged += SdsDesignSpectrumPeriod10_Changed;
            // 
            // _seismicLimits
            // 
            _seismicLimits.Controls.Add(_manualDisplacementLimit);
            _seismicLimits.Controls.Add(_warningRatioLabel);
            _seismicLimits.Controls.Add(_displacementWarningRatio);
            _seismicLimits.Controls.Add(_warningRatioUnit);
            _seismicLimits.Controls.Add(_limitRatioLabel);
            _seismicLimits.Controls.Add(_displacementLimitRatio);
            _seismicLimits.Controls.Add(_limitRatioUnit);
            _seismicLimits.Controls.Add(_displacementLimitInfo);
            _seismicLimits.Location = new Point(754, 172);
            _seismicLimits.Size = new Size(400, 160);
            _seismicLimits.TabStop = false;
            _seismicLimits.Text = "Displacement limit (Miran)";
            // 
            // manualDisplacementLimit
            // 
            _manualDisplacementLimit.Location = new Point(16, 24);
            _manualDisplacementLimit.Size = new Size(370, 22);
            _manualDisplacementLimit.Text = "Enter the limits manually";
            _manualDisplacementLimit.CheckedChanged += ManualDisplacementLimit_Changed;
            // 
            // warningRatioLabel
            // 
            _warningRatioLabel.Location = new Point(16, 56);
            _warningRatioLabel.Size = new Size(90, 20);
            _warningRatioLabel.Text = "Warning limit:";
            _warningRatioLabel.AutoSize = false;
            // 
            // displacementWarningRatio
            // 
            _displacementWarningRatio.Location = new Point(110, 53);
            _displacementWarningRatio.Size = new Size(80, 23);
            _displacementWarningRatio.Minimum = 0.1M;
            _displacementWarningRatio.Maximum = 100M;
            _displacementWarningRatio.DecimalPlaces = 2;
            _displacementWarningRatio.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
            _displacementWarningRatio.Enabled = false;
            _displacementWarningRatio.ValueChanged += DisplacementWarningRatio_Changed;
            _displacementWarningRatio.Enter += DisplacementWarningRatio_Enter;
            // 
            // warningRatioUnit
            // 
            _warningRatioUnit.Location = new Point(194, 56);
            _warningRatioUnit.Size = new Size(70, 20);
            _warningRatioUnit.Text = "v/H (x10⁻³)";
            _warningRatioUnit.AutoSize = false;
            // 
            // limitRatioLabel
            // 
            _limitRatioLabel.Location = new Point(16, 88);
            _limitRatioLabel.Size = new Size(90, 20);
            _limitRatioLabel.Text = "Limit:";
            _limitRatioLabel.AutoSize = false;
            // 
            // displacementLimitRatio
            // 
            _displacementLimitRatio.Location = new Point(110, 85);
            _displacementLimitRatio.Size = new Size(80, 23);
            _displacementLimitRatio.Minimum = 0.1M;
            _displacementLimitRatio.Maximum = 100M;
            _displacementLimitRatio.DecimalPlaces = 2;
            _displacementLimitRatio.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
            _displacementLimitRatio.Enabled = false;
            _displacementLimitRatio.ValueChanged += DisplacementLimitRatio_Changed;
            // 
            // limitRatioUnit
            // 
            _limitRatioUnit.Location = new Point(194, 88);
            _limitRatioUnit.Size = new Size(70, 20);
            _limitRatioUnit.Text = "v/H (x10⁻³)";
            _limitRatioUnit.AutoSize = false;
            // 
            // displacementLimitInfo
            // 
            _displacementLimitInfo.Location = new Point(16, 120);
            _displacementLimitInfo.Size = new Size(370, 32);
            _displacementLimitInfo.ForeColor = System.Drawing.Color.FromArgb(46, 110, 158);
            _displacementLimitInfo.AutoSize = false;
            // 
            // _stageGroup
            // 
            _stageGroup.Controls.Add(_refreshStageDescription);
            _stageGroup.Controls.Add(_stageGrid);
            _stageGroup.Location = new Point(1166, 12);
            _stageGroup.Size = new Size(660, 300);
            _stageGroup.TabStop = false;
            _stageGroup.Text = "Stages + calculation methods";
            // 
            // refreshStageDescription
            // 
            _refreshStageDescription.Location = new Point(16, 26);
            _refreshStageDescription.Size = new Size(190, 26);
            _refreshStageDescription.Text = "Update stage explanations";
            _refreshStageDescription.Click += RefreshStageDescription_Click;
            // 
            // stageGrid
            // 
            _stageGrid.AllowUserToAddRows = false;
            _stageGrid.AllowUserToDeleteRows = false;
            _stageGrid.RowHeadersVisible = false;
            _stageGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            _stageGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            _stageGrid.Columns.AddRange(new DataGridViewColumn[] { _colStageNo, _colStageDescription, _colStageDepth, _colStageExplanation, _colStageActive });
            _stageGrid.Location = new Point(16, 60);
            _stageGrid.Size = new Size(628, 230);
            _stageGrid.CellValueChanged += StageActive_CellValueChanged;
            // 
            // colStageNo
            // 
            _colStageNo.HeaderText = "No";
            _colStageNo.Name = "_colStageNo";
            // 
            // colStageDescription
            // 
            _colStageDescription.HeaderText = "Stage";
            _colStageDescription.Name = "_colStageDescription";
            // 
            // colStageDepth
            // 
            _colStageDepth.HeaderText = "Excavation (m)";
            _colStageDepth.Name = "_colStageDepth";
            // 
            // colStageExplanation
            // 
            _colStageExplanation.HeaderText = "Explanation (editable)";
            _colStageExplanation.Name = "_colStageExplanation";
            // 
            // colStageActive
            // 
            _colStageActive.HeaderText = "Active";
            _colStageActive.Name = "_colStageActive";
            // 
            // SystemStagesSectionControl
            // 
            AutoScroll = true;
            Size = new Size(1850, 340);
            Controls.Add(_systemGroup);
            Controls.Add(_excavationGroup);
            Controls.Add(_seismic);
            Controls.Add(_seismicLimits);
            Controls.Add(_stageGroup);
            Name = "_seismicStageKompakt";
            ((System.ComponentModel.ISupportInitialize)_stageGrid).EndInit();
            _systemGroup.ResumeLayout(false);
            _excavationGroup.ResumeLayout(false);
            _seismic.ResumeLayout(false);
            _seismicLimits.ResumeLayout(false);
            _stageGroup.ResumeLayout(false);
            ResumeLayout(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
