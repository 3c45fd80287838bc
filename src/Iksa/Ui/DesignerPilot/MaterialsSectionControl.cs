/*
 * A WinForms panel shows concrete, rebar and structural steel in three group boxes, each with a
 * grade drop-down filled from EngineeringLibrary and read-only value boxes. Bind stores the
 * project and a dirty callback, then LoadFromProject selects the saved grades. Every selection
 * change copies the chosen grade's name and properties into the project's Materials and refreshes
 * the boxes. The loading flag keeps the callback silent while values are loaded, so only user
 * picks mark the project changed. Resizing spreads the three groups into equal columns.
 */
using Iksa.Core.Domain;
using Iksa.Core.Services;

namespace Iksa.Ui.DesignerPilot;

public sealed class MaterialsSectionControl : UserControl
{
    /// <summary>
    /// Set by Bind. The selection handlers dereference it with !, so they assume Bind has run
    /// before any grade is picked.
    /// </summary>
    private ProjectModel? p;
    private Action? markDirty;
    /// <summary>
    /// True only inside LoadFromProject's try block, where setting SelectedIndex fires the handlers
    /// programmatically.
    /// </summary>
    private bool loading;
    /// <summary>
    /// Unit weights in kN/m³, as the captions show. LoadFromProject writes them into the project on
    /// every load, replacing any stored value.
    /// </summary>
    private const double DefaultConcreteUnitWeight = 25.0;
    private const double DefaultSteelUnitWeight = 78.5;

    // Concrete
    private System.ComponentModel.IContainer? components = null;
    private GroupBox grpConcrete = null!;
    private Label lblCGrade = null!;
    private ComboBox cboConcreteGrade = null!;
    private Label lblCFck = null!;
    private TextBox txtConcreteFck = null!;
    private Label lblCFctk = null!;
    private TextBox txtConcreteFctk = null!;
    private Label lblCE = null!;
    private TextBox txtConcreteE = null!;
    private Label lblCUnit = null!;
    private Label txtUnitConc = null!;
    private Label units1 = null!;

    // Rebar
    private GroupBox grpRebar = null!;
    private Label lblRGrade = null!;
    private ComboBox cboRebarGrade = null!;
    private Label lblRFyk = null!;
    private TextBox txtRebarFyk = null!;
    private Label lblRE = null!;
    private TextBox txtRebarE = null!;

    // Steel
    private GroupBox grpSteel = null!;
    private Label lblSGrade = null!;
    private ComboBox cboSteelGrade = null!;
    private Label lblSFy = null!;
    private TextBox txtSteelFy = null!;
    private Label lblSE = null!;
    private TextBox txtSteelE = null!;
    private Label lblSUnit = null!;
    private Label txtUnitSteel = null!;
    private Label units3 = null!;

    // Strength unit labels
    private Label lblConcreteFckUnit = null!;
    private Label lblConcreteFctkUnit = null!;
    private Label lblConcreteEUnit = null!;
    private Label lblRebarFykUnit = null!;
    private Label lblRebarEUnit = null!;
    private Label lblSteelFyUnit = null!;
    private Label lblSteelEUnit = null!;

    private void RaiseMarkDirty()
    {
        if (loading) return;
        markDirty?.Invoke();
    }

    /// <summary>
    /// Items are added in library order, so a combo's SelectedIndex is also the index into the
    /// matching library list, which the handlers rely on. No item is selected here, so no handler
    /// runs yet.
    /// </summary>
    public MaterialsSectionControl()
    {
        InitializeComponent();
        
        cboConcreteGrade.Items.AddRange(EngineeringLibrary.ConcreteGrades.Select(g => (object)g.Name).ToArray());
        cboRebarGrade.Items.AddRange(EngineeringLibrary.RebarGrades.Select(g => (object)g.Name).ToArray());
        cboSteelGrade.Items.AddRange(EngineeringLibrary.SteelGrades.Select(g => (object)g.Name).ToArray());
    }

    public MaterialsSectionControl(ProjectModel project, Action markDirty) : this()
    {
        Bind(project, markDirty);
    }

    /// <summary>
    /// Can be called again to switch projects; the controls reload at once.
    /// </summary>
    public void Bind(ProjectModel project, Action markDirty)
    {
        p = project;
        this.markDirty = markDirty;
        LoadFromProject();
    }

    /// <summary>
    /// Subtracts a 12-pixel margin on each side and the scroll bar width, then splits the rest into
    /// three columns with two 16-pixel gaps. With a client width of 1000 and a 17-pixel scroll bar:
    /// contentW = 959, colW = (959 - 32) / 3 = 309, and the lefts are 12, 337 and 662. Below 700
    /// the groups keep their current bounds.
    /// </summary>
    private void LayoutColumns()
    {
        var contentW = ClientSize.Width - 24 - SystemInformation.VerticalScrollBarWidth;
        if (contentW < 700) return;
        var colW = (contentW - 32) / 3;
        var cols = new[] { grpConcrete, grpRebar, grpSteel };
        for (var i = 0; i < cols.Length; i++)
        {
            cols[i].Left = 12 + i * (colW + 16);
            cols[i].Width = colW;
        }
    }

    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);
        LayoutColumns();
    }

    /// <summary>
    /// The fctk box is filled from the model's ConcreteFctk after ConcreteFck has been set, not
    /// from a grade field. Values are formatted to one decimal in the current culture.
    /// </summary>
    private void cboConcreteGrade_SelectedIndexChanged(object? sender, EventArgs e)
    {
        var grade = EngineeringLibrary.ConcreteGrades[cboConcreteGrade.SelectedIndex];
        p!.Materials.ConcreteGrade = grade.Name;
        p.Materials.ConcreteFck = grade.Fck;
        p.Materials.ConcreteE = grade.E;
        
        txtConcreteFck.Text = grade.Fck.ToString("0.0");
        txtConcreteFctk.Text = p.Materials.ConcreteFctk.ToString("0.0");
        txtConcreteE.Text = grade.E.ToString("0.0");
        
        RaiseMarkDirty();
    }

    private void cboRebarGrade_SelectedIndexChanged(object? sender, EventArgs e)
    {
        var grade = EngineeringLibrary.RebarGrades[cboRebarGrade.SelectedIndex];
        p!.Materials.RebarGrade = grade.Name;
        p.Materials.RebarFyk = grade.Fyk;
        p.Materials.RebarE = grade.E;
        
        txtRebarFyk.Text = grade.Fyk.ToString("0.0");
        txtRebarE.Text = grade.E.ToString("0.0");
        
        RaiseMarkDirty();
    }

    private void cboSteelGrade_SelectedIndexChanged(object? sender, EventArgs e)
    {
        var grade = EngineeringLibrary.SteelGrades[cboSteelGrade.SelectedIndex];
        p!.Materials.SteelGrade = grade.Name;
        p.Materials.SteelFy = grade.Fy;
        p.Materials.SteelE = grade.E;
        
        txtSteelFy.Text = grade.Fy.ToString("0.0");
        txtSteelE.Text = grade.E.ToString("0.0");
        
        RaiseMarkDirty();
    }

    /// <summary>
    /// FindIndex compares names exactly and returns -1 when nothing matches, so Math.Max falls back
    /// to the first grade. Its handler then overwrites the project's grade and properties with that
    /// grade's values. If a combo already shows the target index, SelectedIndexChanged does not
    /// fire and the project values stay as they were. The finally block clears loading even if a
    /// step throws.
    /// </summary>
    public void LoadFromProject()
    {
        loading = true;
        try
        {
            var idxC = EngineeringLibrary.ConcreteGrades.ToList().FindIndex(g => g.Name == p!.Materials.ConcreteGrade);
            cboConcreteGrade.SelectedIndex = Math.Max(0, idxC);
            
            var idxR = EngineeringLibrary.RebarGrades.ToList().FindIndex(g => g.Name == p!.Materials.RebarGrade);
            cboRebarGrade.SelectedIndex = Math.Max(0, idxR);
            
            var idxS = EngineeringLibrary.SteelGrades.ToList().FindIndex(g => g.Name == p!.Materials.SteelGrade);
            cboSteelGrade.SelectedIndex = Math.Max(0, idxS);
            
            // Assigned directly rather than through a handler, so these values are reset silently
            // without marking the project dirty.
            p!.Materials.ConcreteUnitWeight = DefaultConcreteUnitWeight;
            p.Materials.SteelUnitWeight = DefaultSteelUnitWeight;
            txtUnitConc.Text = DefaultConcreteUnitWeight.ToString("0.00");
            txtUnitSteel.Text = DefaultSteelUnitWeight.ToString("0.00");
        }
        finally
        {
            loading = false;
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds every control in code. The local helpers fix shared geometry: captions are 20 pixels
    /// high, unit captions sit at x=156, and value boxes are 90 wide, disabled and skipped by Tab.
    /// SuspendLayout and ResumeLayout batch the layout work. Handlers are wired before any items
    /// exist, and the control starts 1500×330 with AutoScroll.
    /// </summary>
    private void InitializeComponent()
    {
        static void Caption(Label label, string text, int x, int y, int width)
        {
            label.Text = text;
            label.Location = new Point(x, y);
            label.Size = new Size(width, 20);
            label.AutoSize = false;
        }

        static void UnitCaption(Label label, string text, string name, int y)
        {
            Caption(label, text, 156, y, 50);
            label.Name = name;
        }

        static void ReadOnlyBox(TextBox box, int y)
        {
            box.Location = new Point(60, y);
            box.Size = new Size(90, 23);
            box.ReadOnly = true;
            box.TabStop = false;
            box.Enabled = false;
        }

        static void ValueLabel(Label label, int y)
        {
            label.Location = new Point(16, y);
            label.Size = new Size(90, 23);
            label.AutoSize = false;
            label.BorderStyle = BorderStyle.FixedSingle;
            label.TextAlign = ContentAlignment.MiddleLeft;
            label.Padding = new Padding(4, 0, 0, 0);
        }

        static void GradeCombo(ComboBox combo)
        {
            combo.Location = new Point(16, 48);
            combo.Size = new Size(180, 23);
        }

        grpConcrete = new GroupBox();
        lblCGrade = new Label();
        cboConcreteGrade = new ComboBox();
        lblCFck = new Label();
        txtConcreteFck = new TextBox();
        lblCFctk = new Label();
        txtConcreteFctk = new TextBox();
        lblCE = new Label();
        txtConcreteE = new TextBox();
        lblCUnit = new Label();
        txtUnitConc = new Label();
        units1 = new Label();
        grpRebar = new GroupBox();
        lblRGrade = new Label();
        cboRebarGrade = new ComboBox();
        lblRFyk = new Label();
        txtRebarFyk = new TextBox();
        lblRE = new Label();
        txtRebarE = new TextBox();
        grpSteel = new GroupBox();
        lblSGrade = new Label();
        cboSteelGrade = new ComboBox();
        lblSFy = new Label();
        txtSteelFy = new TextBox();
        lblSE = new Label();
        txtSteelE = new TextBox();
        lblSUnit = new Label();
        txtUnitSteel = new Label();
        units3 = new Label();
        lblConcreteFckUnit = new Label();
        lblConcreteFctkUnit = new Label();
        lblConcreteEUnit = new Label();
        lblRebarFykUnit = new Label();
        lblRebarEUnit = new Label();
        lblSteelFyUnit = new Label();
        lblSteelEUnit = new Label();
        grpConcrete.SuspendLayout();
        grpRebar.SuspendLayout();
        grpSteel.SuspendLayout();
        SuspendLayout();

        // Concrete
        grpConcrete.Text = "Beton";
        grpConcrete.Location = new Point(12, 12);
        grpConcrete.Size = new Size(230, 300);
        grpConcrete.TabStop = false;
        Caption(lblCGrade, "Beton sınıfı", 16, 28, 150);
        GradeCombo(cboConcreteGrade);
        grpConcrete.Controls.Add(lblCGrade);
        grpConcrete.Controls.Add(cboConcreteGrade);
        cboConcreteGrade.DropDownStyle = ComboBoxStyle.DropDownList;
        cboConcreteGrade.SelectedIndexChanged += cboConcreteGrade_SelectedIndexChanged;

        Caption(lblCFck, "fck", 16, 80, 40);
        ReadOnlyBox(txtConcreteFck, 77);
        UnitCaption(lblConcreteFckUnit, "MPa", "lblConcreteFckUnit", 80);
        grpConcrete.Controls.Add(lblCFck);
        grpConcrete.Controls.Add(txtConcreteFck);
        grpConcrete.Controls.Add(lblConcreteFckUnit);

        Caption(lblCFctk, "fctk", 16, 114, 40);
        ReadOnlyBox(txtConcreteFctk, 111);
        UnitCaption(lblConcreteFctkUnit, "MPa", "lblConcreteFctkUnit", 114);
        grpConcrete.Controls.Add(lblCFctk);
        grpConcrete.Controls.Add(txtConcreteFctk);
        grpConcrete.Controls.Add(lblConcreteFctkUnit);

        Caption(lblCE, "E", 16, 148, 40);
        ReadOnlyBox(txtConcreteE, 145);
        UnitCaption(lblConcreteEUnit, "MPa", "lblConcreteEUnit", 148);
        grpConcrete.Controls.Add(lblCE);
        grpConcrete.Controls.Add(txtConcreteE);
        grpConcrete.Controls.Add(lblConcreteEUnit);

        Caption(lblCUnit, "Birim hacim ağırlık", 16, 218, 150);
        ValueLabel(txtUnitConc, 238);
        Caption(units1, "kN/m³", 112, 241, 60);
        grpConcrete.Controls.Add(lblCUnit);
        grpConcrete.Controls.Add(txtUnitConc);
        grpConcrete.Controls.Add(units1);

        // Rebar
        grpRebar.Text = "Donatı";
        grpRebar.Location = new Point(520, 12);
        grpRebar.Size = new Size(230, 160);
        grpRebar.TabStop = false;
        Caption(lblRGrade, "Donatı sınıfı", 16, 28, 150);
        GradeCombo(cboRebarGrade);
        grpRebar.Controls.Add(lblRGrade);
        grpRebar.Controls.Add(cboRebarGrade);
        cboRebarGrade.DropDownStyle = ComboBoxStyle.DropDownList;
        cboRebarGrade.SelectedIndexChanged += cboRebarGrade_SelectedIndexChanged;

        Caption(lblRFyk, "fyk", 16, 80, 40);
        ReadOnlyBox(txtRebarFyk, 77);
        UnitCaption(lblRebarFykUnit, "MPa", "lblRebarFykUnit", 80);
        grpRebar.Controls.Add(lblRFyk);
        grpRebar.Controls.Add(txtRebarFyk);
        grpRebar.Controls.Add(lblRebarFykUnit);

        Caption(lblRE, "E", 16, 114, 40);
        ReadOnlyBox(txtRebarE, 111);
        UnitCaption(lblRebarEUnit, "MPa", "lblRebarEUnit", 114);
        grpRebar.Controls.Add(lblRE);
        grpRebar.Controls.Add(txtRebarE);
        grpRebar.Controls.Add(lblRebarEUnit);

        // Steel
        grpSteel.Text = "Yapı çeliği";
        grpSteel.Location = new Point(1020, 12);
        grpSteel.Size = new Size(240, 250);
        grpSteel.TabStop = false;
        Caption(lblSGrade, "Çelik sınıfı", 16, 28, 150);
        GradeCombo(cboSteelGrade);
        grpSteel.Controls.Add(lblSGrade);
        grpSteel.Controls.Add(cboSteelGrade);
        cboSteelGrade.DropDownStyle = ComboBoxStyle.DropDownList;
        cboSteelGrade.SelectedIndexChanged += cboSteelGrade_SelectedIndexChanged;

        Caption(lblSFy, "fy", 16, 80, 40);
        ReadOnlyBox(txtSteelFy, 77);
        UnitCaption(lblSteelFyUnit, "MPa", "lblSteelFyUnit", 80);
        grpSteel.Controls.Add(lblSFy);
        grpSteel.Controls.Add(txtSteelFy);
        grpSteel.Controls.Add(lblSteelFyUnit);

        Caption(lblSE, "E", 16, 114, 40);
        ReadOnlyBox(txtSteelE, 111);
        UnitCaption(lblSteelEUnit, "MPa", "lblSteelEUnit", 114);
        grpSteel.Controls.Add(lblSE);
        grpSteel.Controls.Add(txtSteelE);
        grpSteel.Controls.Add(lblSteelEUnit);

        Caption(lblSUnit, "Birim hacim ağırlık", 16, 150, 150);
        ValueLabel(txtUnitSteel, 170);
        Caption(units3, "kN/m³", 112, 173, 60);
        grpSteel.Controls.Add(lblSUnit);
        grpSteel.Controls.Add(txtUnitSteel);
        grpSteel.Controls.Add(units3);

        AutoScroll = true;
        Size = new Size(1500, 330);
        Controls.Add(grpConcrete);
        Controls.Add(grpRebar);
        Controls.Add(grpSteel);
        Name = "MaterialsSectionControl";
        grpConcrete.ResumeLayout(false);
        grpRebar.ResumeLayout(false);
        grpSteel.ResumeLayout(false);
        ResumeLayout(false);
    }
}
