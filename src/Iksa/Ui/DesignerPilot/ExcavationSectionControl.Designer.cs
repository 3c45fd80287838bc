namespace Iksa.Ui.DesignerPilot;
using Iksa.Ui.Controls;

partial class ExcavationSectionControl
{
    private System.ComponentModel.IContainer components = null!;

    private GroupBox _grpExc = null!;
    private Iksa.Ui.Controls.GeometrySelector _excGeom = null!;
    private Label _lblH = null!;
    private EngineeringNumeric _height = null!;
    private Label _hUnit = null!;

    private Panel _excMulti = null!;
    private Label _lb = null!;
    private EngineeringNumeric _benchHeight = null!;
    private Label _lbu = null!;
    private Label _lw = null!;
    private EngineeringNumeric _benchWidth = null!;
    private Label _lwu = null!;
    private Label _l2 = null!;
    private EngineeringNumeric _secondWidth = null!;
    private Label _l2u = null!;

    private Panel _excInv = null!;
    private Label _linvdown = null!;
    private EngineeringNumeric _excDown = null!;
    private Label _linvdownu = null!;
    private Label _inv2 = null!;

    private GroupBox _grpGround = null!;
    private Iksa.Ui.Controls.GeometrySelector _groundGeom = null!;

    private Panel _gHoriz = null!;
    private Label _gHorizNote = null!;

    private Panel _gSlope = null!;
    private Label _gs = null!;
    private EngineeringNumeric _groundSlope = null!;
    private Label _gsu = null!;
    private Label _gnote = null!;

    private Panel _gStep = null!;
    private Label _gp1 = null!;
    private EngineeringNumeric _p1 = null!;
    private Label _gp1u = null!;
    private Label _gp2 = null!;
    private EngineeringNumeric _p2 = null!;
    private Label _gp2u = null!;

    private Panel _gMulti = null!;
    private Label _gs1 = null!;
    private EngineeringNumeric _s1 = null!;
    private Label _gs1u = null!;
    private Label _gs2 = null!;
    private EngineeringNumeric _s2 = null!;
    private Label _gs2u = null!;
    private Label _gs3 = null!;
    private EngineeringNumeric _s3 = null!;
    private Label _gs3u = null!;

    private GroupBox _grpWater = null!;
    private CheckBox _sismaSu = null!;
    private Label _slblSismaSu = null!;
    private CheckBox _hasWater = null!;
    private Label _lbl1 = null!;
    private ComboBox _waterDiagram = null!;
    private Label _lbl2 = null!;
    private EngineeringNumeric _back = null!;
    private Label _bu = null!;
    private Label _lbl3 = null!;
    private EngineeringNumeric _front = null!;
    private Label _u = null!;

    private GroupBox _grpCrack = null!;
    private CheckBox _tensionCrack = null!;
    private CheckBox _fillCrack = null!;
    private Label _lcnote = null!;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        _grpExc = new GroupBox();
        _excGeom = new GeometrySelector();
        _lblH = new Label();
        _height = new EngineeringNumeric();
        _hUnit = new Label();

        _excMulti = new Panel();
        _lb = new Label();
        _benchHeight = new EngineeringNumeric();
        _lbu = new Label();
        _lw = new Label();
        _benchWidth = new EngineeringNumeric();
        _lwu = new Label();
        _l2 = new Label();
        _secondWidth = new EngineeringNumeric();
        _l2u = new Label();

        _excInv = new Panel();
        _linvdown = new Label();
        _excDown = new EngineeringNumeric();
        _linvdownu = new Label();
        _inv2 = new Label();

        _grpGround = new GroupBox();
        _groundGeom = new GeometrySelector();

        _gHoriz = new Panel();
        _gHorizNote = new Label();

        _gSlope = new Panel();
        _gs = new Label();
        _groundSlope = new EngineeringNumeric();
        _gsu = new Label();
        _gnote = new Label();

        _gStep = new Panel();
        _gp1 = new Label();
        _p1 = new EngineeringNumeric();
        _gp1u = new Label();
        _gp2 = new Label();
        _p2 = new EngineeringNumeric();
        _gp2u = new Label();

        _gMulti = new Panel();
        _gs1 = new Label();
        _s1 = new EngineeringNumeric();
        _gs1u = new Label();
        _gs2 = new Label();
        _s2 = new EngineeringNumeric();
        _gs2u = new Label();
        _gs3 = new Label();
        _s3 = new EngineeringNumeric();
        _gs3u = new Label();

        _grpWater = new GroupBox();
        _hasWater = new CheckBox();
        _lbl1 = new Label();
        _waterDiagram = new ComboBox();
        _lbl2 = new Label();
        _back = new EngineeringNumeric();
        _bu = new Label();
        _lbl3 = new Label();
        _front = new EngineeringNumeric();
        _u = new Label();
        _sismaSu = new CheckBox();
        _slblSismaSu = new Label();

        _grpCrack = new GroupBox();
        _tensionCrack = new CheckBox();
        _fillCrack = new CheckBox();
        _lcnote = new Label();

        _grpExc.SuspendLayout();
        _excMulti.SuspendLayout();
        _grpGround.SuspendLayout();
        _gHoriz.SuspendLayout();
        _gSlope.SuspendLayout();
        _gStep.SuspendLayout();
        _gMulti.SuspendLayout();
        _grpWater.SuspendLayout();
        _grpCrack.SuspendLayout();
        SuspendLayout();

        // ---- Kazı geometrisi ----
        _grpExc.Text = "Excavation geometry";
        _grpExc.Location = new System.Drawing.Point(12, 12);
        _grpExc.Size = new System.Drawing.Size(480, 230);
        _grpExc.TabStop = false;

        _excGeom.Location = new System.Drawing.Point(16, 25);
        _excGeom.SelectedIndexChanged += OnExcGeomChanged;

        _lblH.Text = "Excavation depth (total H)";
        _lblH.Location = new System.Drawing.Point(16, 96);
        _lblH.Size = new System.Drawing.Size(140, 20);
        _lblH.AutoSize = false;
        _height.Location = new System.Drawing.Point(160, 93);
        _height.Size = new System.Drawing.Size(100, 23);
        _height.Minimum = 0.1M;
        _height.Maximum = 1000;
        _height.DecimalPlaces = 2;
        _height.Increment = 0.1M;
        _height.ValueChanged += OnHeightChanged;
        _hUnit.Text = "m";
        _hUnit.Location = new System.Drawing.Point(266, 96);
        _hUnit.Size = new System.Drawing.Size(30, 20);
        _hUnit.AutoSize = false;

        _grpExc.Controls.Add(_excGeom);
        _grpExc.Controls.Add(_lblH); _grpExc.Controls.Add(_height); _grpExc.Controls.Add(_hUnit);

        // Çok kademeli / eşit olmayan giriş paneli.
        _excMulti.Location = new System.Drawing.Point(16, 128);
        _excMulti.Size = new System.Drawing.Size(448, 96);

        _lb.Text = "1st level depth (b)";
        _lb.Location = new System.Drawing.Point(0, 2);
        _lb.Size = new System.Drawing.Size(120, 20); _lb.AutoSize = false;
        _benchHeight.Location = new System.Drawing.Point(124, -1);
        _benchHeight.Size = new System.Drawing.Size(100, 23);
        _benchHeight.Minimum = 0; _benchHeight.Maximum = 1000;
        _benchHeight.DecimalPlaces = 2; _benchHeight.Increment = 0.1M;
        _benchHeight.ValueChanged += OnBenchHeightChanged;
        _lbu.Text = "m";
        _lbu.Location = new System.Drawing.Point(230, 2);
        _lbu.Size = new System.Drawing.Size(30, 20); _lbu.AutoSize = false;

        _lw.Text = "1st level width (a)";
        _lw.Location = new System.Drawing.Point(0, 34);
        _lw.Size = new System.Drawing.Size(120, 20); _lw.AutoSize = false;
        _benchWidth.Location = new System.Drawing.Point(124, 31);
        _benchWidth.Size = new System.Drawing.Size(100, 23);
        _benchWidth.Minimum = 0; _benchWidth.Maximum = 1000;
        _benchWidth.DecimalPlaces = 2; _benchWidth.Increment = 0.1M;
        _benchWidth.ValueChanged += OnBenchWidthChanged;
        _lwu.Text = "m";
        _lwu.Location = new System.Drawing.Point(230, 34);
        _lwu.Size = new System.Drawing.Size(30, 20); _lwu.AutoSize = false;

        _l2.Text = "2nd level width (c)";
        _l2.Location = new System.Drawing.Point(0, 66);
        _l2.Size = new System.Drawing.Size(160, 20); _l2.AutoSize = false;
        _secondWidth.Location = new System.Drawing.Point(164, 63);
        _secondWidth.Size = new System.Drawing.Size(100, 23);
        _secondWidth.Minimum = 0; _secondWidth.Maximum = 1000;
        _secondWidth.DecimalPlaces = 2; _secondWidth.Increment = 0.1M;
        _secondWidth.ValueChanged += OnSecondWidthChanged;
        _l2u.Text = "m";
        _l2u.Location = new System.Drawing.Point(270, 66);
        _l2u.Size = new System.Drawing.Size(30, 20); _l2u.AutoSize = false;

        _excMulti.Controls.Add(_lb); _excMulti.Controls.Add(_benchHeight); _excMulti.Controls.Add(_lbu);
        _excMulti.Controls.Add(_lw); _excMulti.Controls.Add(_benchWidth); _excMulti.Controls.Add(_lwu);
        _excMulti.Controls.Add(_l2); _excMulti.Controls.Add(_secondWidth); _excMulti.Controls.Add(_l2u);

        // Ters genişletme giriş paneli.
        _excInv.Location = new System.Drawing.Point(16, 128);
        _excInv.Size = new System.Drawing.Size(320, 96);
        _excInv.Visible = false;

        _linvdown.Text = "1st level side slope";
        _linvdown.Location = new System.Drawing.Point(0, 4);
        _linvdown.Size = new System.Drawing.Size(150, 20); _linvdown.AutoSize = false;
        _excDown.Location = new System.Drawing.Point(156, 1);
        _excDown.Size = new System.Drawing.Size(80, 23);
        _excDown.Minimum = 0; _excDown.Maximum = 60;
        _excDown.DecimalPlaces = 1; _excDown.Increment = 1;
        _excDown.ValueChanged += OnExcDownChanged;
        _linvdownu.Text = "°";
        _linvdownu.Location = new System.Drawing.Point(242, 4);
        _linvdownu.Size = new System.Drawing.Size(20, 20); _linvdownu.AutoSize = false;

        _inv2.Text = "2nd level: horizontal (flat bench), as long as the depth b.";
        _inv2.Location = new System.Drawing.Point(0, 30);
        _inv2.Size = new System.Drawing.Size(320, 60); _inv2.AutoSize = false;

        _excInv.Controls.Add(_linvdown); _excInv.Controls.Add(_excDown); _excInv.Controls.Add(_linvdownu);
        _excInv.Controls.Add(_inv2);
        _grpExc.Controls.Add(_excInv);
        _grpExc.Controls.Add(_excMulti);

        // ---- Zemin yüzeyi ----
        _grpGround.Text = "Ground surface";
        _grpGround.Location = new System.Drawing.Point(508, 12);
        _grpGround.Size = new System.Drawing.Size(480, 230);
        _grpGround.TabStop = false;

        _groundGeom.Location = new System.Drawing.Point(16, 25);
        _groundGeom.SelectedIndexChanged += OnGroundGeomChanged;

        // Yatay: ek giriş yok
        _gHoriz.Location = new System.Drawing.Point(16, 96);
        _gHoriz.Size = new System.Drawing.Size(700, 90);
        _gHorizNote.Text = "Horizontal ground surface, no additional input.";
        _gHorizNote.Location = new System.Drawing.Point(0, 2);
        _gHorizNote.Size = new System.Drawing.Size(400, 20); _gHorizNote.AutoSize = false;
        _gHoriz.Controls.Add(_gHorizNote);

        // Eğimli: yüzey eğimi
        _gSlope.Location = new System.Drawing.Point(16, 96);
        _gSlope.Size = new System.Drawing.Size(448, 90);
        _gs.Text = "Surface slope";
        _gs.Location = new System.Drawing.Point(0, 2);
        _gs.Size = new System.Drawing.Size(120, 20); _gs.AutoSize = false;
        _groundSlope.Location = new System.Drawing.Point(124, -1);
        _groundSlope.Size = new System.Drawing.Size(100, 23);
        _groundSlope.Minimum = -60; _groundSlope.Maximum = 60;
        _groundSlope.DecimalPlaces = 1; _groundSlope.Increment = 1;
        _groundSlope.ValueChanged += OnGroundSlopeChanged;
        _gsu.Text = "°";
        _gsu.Location = new System.Drawing.Point(230, 2);
        _gsu.Size = new System.Drawing.Size(30, 20); _gsu.AutoSize = false;
        _gnote.Text = "g-level height: g = P1 + P2 = L1·tanβ (horizontal sliding, Fy,m) + L1; 0 if β = 0. The ground surface rises beyond LEM.";
        _gnote.ForeColor = System.Drawing.Color.DarkOrange;
        _gnote.Location = new System.Drawing.Point(0, 34);
        _gnote.Size = new System.Drawing.Size(420, 34); _gnote.AutoSize = false;
        _gSlope.Controls.Add(_gs); _gSlope.Controls.Add(_groundSlope); _gSlope.Controls.Add(_gsu); _gSlope.Controls.Add(_gnote);

        // Basamaklı: p1 + p2
        _gStep.Location = new System.Drawing.Point(16, 96);
        _gStep.Size = new System.Drawing.Size(448, 90);
        _gp1.Text = "p1 (horizontal)";
        _gp1.Location = new System.Drawing.Point(0, 2);
        _gp1.Size = new System.Drawing.Size(160, 20); _gp1.AutoSize = false;
        _p1.Location = new System.Drawing.Point(164, -1);
        _p1.Size = new System.Drawing.Size(100, 23);
        _p1.Minimum = 0; _p1.Maximum = 1000;
        _p1.DecimalPlaces = 2; _p1.Increment = 0.1M;
        _p1.ValueChanged += OnP1Changed;
        _gp1u.Text = "m";
        _gp1u.Location = new System.Drawing.Point(270, 2);
        _gp1u.Size = new System.Drawing.Size(30, 20); _gp1u.AutoSize = false;
        _gp2.Text = "p2 (vertical, upward pos.)";
        _gp2.Location = new System.Drawing.Point(0, 34);
        _gp2.Size = new System.Drawing.Size(160, 20); _gp2.AutoSize = false;
        _p2.Location = new System.Drawing.Point(164, 31);
        _p2.Size = new System.Drawing.Size(100, 23);
        _p2.Minimum = 0; _p2.Maximum = 1000;
        _p2.DecimalPlaces = 2; _p2.Increment = 0.1M;
        _p2.ValueChanged += OnP2Changed;
        _gp2u.Text = "m";
        _gp2u.Location = new System.Drawing.Point(270, 34);
        _gp2u.Size = new System.Drawing.Size(30, 20); _gp2u.AutoSize = false;
        _gStep.Controls.Add(_gp1); _gStep.Controls.Add(_p1); _gStep.Controls.Add(_gp1u);
        _gStep.Controls.Add(_gp2); _gStep.Controls.Add(_p2); _gStep.Controls.Add(_gp2u);

        // Çok parçalı: s1 + s2 + s3
        _gMulti.Location = new System.Drawing.Point(16, 96);
        _gMulti.Size = new System.Drawing.Size(448, 90);
        _gs1.Text = "s1 (horizontal)";
        _gs1.Location = new System.Drawing.Point(0, 2);
        _gs1.Size = new System.Drawing.Size(160, 20); _gs1.AutoSize = false;
        _s1.Location = new System.Drawing.Point(164, -1);
        _s1.Size = new System.Drawing.Size(100, 23);
        _s1.Minimum = 0; _s1.Maximum = 1000;
        _s1.DecimalPlaces = 2; _s1.Increment = 0.1M;
        _s1.ValueChanged += OnS1Changed;
        _gs1u.Text = "m";
        _gs1u.Location = new System.Drawing.Point(270, 2);
        _gs1u.Size = new System.Drawing.Size(30, 20); _gs1u.AutoSize = false;
        _gs2.Text = "s2 (horizontal)";
        _gs2.Location = new System.Drawing.Point(0, 34);
        _gs2.Size = new System.Drawing.Size(160, 20); _gs2.AutoSize = false;
        _s2.Location = new System.Drawing.Point(164, 31);
        _s2.Size = new System.Drawing.Size(100, 23);
        _s2.Minimum = 0; _s2.Maximum = 1000;
        _s2.DecimalPlaces = 2; _s2.Increment = 0.1M;
        _s2.ValueChanged += OnS2Changed;
        _gs2u.Text = "m";
        _gs2u.Location = new System.Drawing.Point(270, 34);
        _gs2u.Size = new System.Drawing.Size(30, 20); _gs2u.AutoSize = false;
        _gs3.Text = "p2 (vertical, upward pos.)";
        _gs3.Location = new System.Drawing.Point(0, 66);
        _gs3.Size = new System.Drawing.Size(160, 20); _gs3.AutoSize = false;
        _s3.Location = new System.Drawing.Point(164, 63);
        _s3.Size = new System.Drawing.Size(100, 23);
        _s3.Minimum = 0; _s3.Maximum = 1000;
        _s3.DecimalPlaces = 2; _s3.Increment = 0.1M;
        _s3.ValueChanged += OnS3Changed;
        _gs3u.Text = "m";
        _gs3u.Location = new System.Drawing.Point(270, 66);
        _gs3u.Size = new System.Drawing.Size(30, 20); _gs3u.AutoSize = false;
        _gMulti.Controls.Add(_gs1); _gMulti.Controls.Add(_s1); _gMulti.Controls.Add(_gs1u);
        _gMulti.Controls.Add(_gs2); _gMulti.Controls.Add(_s2); _gMulti.Controls.Add(_gs2u);
        _gMulti.Controls.Add(_gs3); _gMulti.Controls.Add(_s3); _gMulti.Controls.Add(_gs3u);

        _grpGround.Controls.Add(_groundGeom);
        _grpGround.Controls.Add(_gHoriz);
        _grpGround.Controls.Add(_gSlope);
        _grpGround.Controls.Add(_gStep);
        _grpGround.Controls.Add(_gMulti);

        // ---- Su ----
        _grpWater.Text = "Water profile";
        _grpWater.Location = new System.Drawing.Point(1004, 12);
        _grpWater.Size = new System.Drawing.Size(420, 230);
        _grpWater.TabStop = false;

        _hasWater.Text = "Excavation water (apply groundwater, WGTAH)";
        _hasWater.Location = new System.Drawing.Point(16, 28);
        _hasWater.Size = new System.Drawing.Size(160, 22);
        _hasWater.CheckedChanged += OnHasWaterChanged;

        _lbl1.Text = "Location of water";
        _lbl1.Location = new System.Drawing.Point(16, 60);
        _lbl1.Size = new System.Drawing.Size(120, 20); _lbl1.AutoSize = false;
        _waterDiagram.Location = new System.Drawing.Point(160, 57);
        _waterDiagram.Size = new System.Drawing.Size(220, 23);
        _waterDiagram.DropDownStyle = ComboBoxStyle.DropDownList;
        _waterDiagram.Items.AddRange(new object[]
        {
            "Hydrostatic (around the wall)",
            "At the excavation-side wall surface",
            "Two sides, different levels",
        });
        _waterDiagram.SelectedIndexChanged += OnWaterDiagramChanged;

        _lbl2.Text = "Backside water depth";
        _lbl2.Location = new System.Drawing.Point(16, 92);
        _lbl2.Size = new System.Drawing.Size(140, 20); _lbl2.AutoSize = false;
        _back.Location = new System.Drawing.Point(160, 89);
        _back.Size = new System.Drawing.Size(100, 23);
        _back.Minimum = 0; _back.Maximum = 1000;
        _back.DecimalPlaces = 2; _back.Increment = 0.1M;
        _back.ValueChanged += OnBackWaterChanged;
        _bu.Text = "m";
        _bu.Location = new System.Drawing.Point(266, 92);
        _bu.Size = new System.Drawing.Size(30, 20); _bu.AutoSize = false;

        _lbl3.Text = "Frontside water depth";
        _lbl3.Location = new System.Drawing.Point(16, 124);
        _lbl3.Size = new System.Drawing.Size(230, 20); _lbl3.AutoSize = false;
        _front.Location = new System.Drawing.Point(250, 121);
        _front.Size = new System.Drawing.Size(100, 23);
        _front.Minimum = 0; _front.Maximum = 1000;
        _front.DecimalPlaces = 2; _front.Increment = 0.1M;
        _front.ValueChanged += OnFrontWaterChanged;
        _u.Text = "m";
        _u.Location = new System.Drawing.Point(356, 124);
        _u.Size = new System.Drawing.Size(30, 20); _u.AutoSize = false;

        _sismaSu.Text = "Backside above water (Earthquake)";
        _sismaSu.Location = new System.Drawing.Point(16, 158);
        _sismaSu.Size = new System.Drawing.Size(395, 22);
        _sismaSu.AutoSize = false;
        _sismaSu.Name = "_sismaSu";
        _sismaSu.CheckedChanged += OnSizmaSuChanged;

        _slblSismaSu.Location = new System.Drawing.Point(16, 182);
        _slblSismaSu.Size = new System.Drawing.Size(395, 42);
        _slblSismaSu.AutoSize = false;
        _slblSismaSu.ForeColor = System.Drawing.Color.DimGray;
        _slblSismaSu.Name = "_slblSismaSu";

        _grpWater.Controls.Add(_hasWater);
        _grpWater.Controls.Add(_lbl1);
        _grpWater.Controls.Add(_waterDiagram);
        _grpWater.Controls.Add(_lbl2);
        _grpWater.Controls.Add(_back);
        _grpWater.Controls.Add(_bu);
        _grpWater.Controls.Add(_lbl3);
        _grpWater.Controls.Add(_front);
        _grpWater.Controls.Add(_u);
        _grpWater.Controls.Add(_sismaSu);
        _grpWater.Controls.Add(_slblSismaSu);

        // ---- Gerilme çatlağı ----
        _grpCrack.Text = "Tension crack";
        _grpCrack.Location = new System.Drawing.Point(1440, 12);
        _grpCrack.Size = new System.Drawing.Size(360, 230);
        _grpCrack.TabStop = false;

        _tensionCrack.Text = "Enable tension crack";
        _tensionCrack.Location = new System.Drawing.Point(16, 28);
        _tensionCrack.Size = new System.Drawing.Size(240, 22);
        _tensionCrack.CheckedChanged += OnTensionCrackChanged;

        _fillCrack.Text = "Fill the crack with water";
        _fillCrack.Location = new System.Drawing.Point(16, 54);
        _fillCrack.Size = new System.Drawing.Size(260, 22);
        _fillCrack.CheckedChanged += OnFillCrackChanged;

        _lcnote.Text = "Back side; surcharge line is traced from the area above the crack. Prohibited for pressurized wells.";
        _lcnote.ForeColor = System.Drawing.Color.Gray;
        _lcnote.Location = new System.Drawing.Point(16, 84);
        _lcnote.Size = new System.Drawing.Size(328, 60);
        _lcnote.AutoSize = false;

        _grpCrack.Controls.Add(_tensionCrack);
        _grpCrack.Controls.Add(_fillCrack);
        _grpCrack.Controls.Add(_lcnote);

        // ---- Kök (kayan tabla gibi AutoScroll) ----
        AutoScroll = true;
        Size = new System.Drawing.Size(1830, 270);
        Controls.Add(_grpExc);
        Controls.Add(_grpGround);
        Controls.Add(_grpWater);
        Controls.Add(_grpCrack);
        Name = "ExcavationSectionControl";

        _excMulti.ResumeLayout(false);
        _grpExc.ResumeLayout(false);
        _gHoriz.ResumeLayout(false);
        _gSlope.ResumeLayout(false);
        _gStep.ResumeLayout(false);
        _gMulti.ResumeLayout(false);
        _grpGround.ResumeLayout(false);
        _grpWater.ResumeLayout(false);
        _grpCrack.ResumeLayout(false);
        ResumeLayout(false);
    }
}
