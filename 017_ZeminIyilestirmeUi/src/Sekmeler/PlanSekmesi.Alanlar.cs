namespace ZeminIyilestirme.Ui.Sekmeler;

// Members of the plan tab that its code uses and no file declared: the inner-grid controls that
// IcAgPaneliniKur builds in code, the rule-edit flag and the area-changed event.
public sealed partial class PlanSekmesi
{
    /// <summary>Raised when the foundation area or its geometry changes.</summary>
    public event EventHandler? AlanDegisti;

    private FlowLayoutPanel _icAgGrup;
    private CheckBox _aralikIcAg;
    private ComboBox _icAgTipi;
    private NumericUpDown _icAgCap;
    private NumericUpDown _icAgAralikX;
    private NumericUpDown _icAgAralikY;
    private NumericUpDown _icAgUcgenKenar;
    private Panel _icAgAralikXSatiri;
    private Panel _icAgAralikYSatiri;
    private Panel _icAgUcgenSatiri;

    /// <summary>The rule settings were read but not yet applied to the project.</summary>
    private bool _kurallarModDegisiyor;
}
