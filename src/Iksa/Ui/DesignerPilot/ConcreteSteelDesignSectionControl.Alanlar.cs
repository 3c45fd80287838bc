namespace Iksa.Ui.DesignerPilot;

/// <summary>Controls that the designer code of this section creates; their field declarations.</summary>
public partial class ConcreteSteelDesignSectionControl
{
}

/// <summary>Handlers that the constructor and the designer attach, by the names they attach them.</summary>
public partial class ConcreteSteelDesignSectionControl
{
    private void LockBarCheckbox_CheckedChanged(object? sender, EventArgs e) => SaveLockState();
    private void LockedBarCombo_SelectedIndexChanged(object? sender, EventArgs e) => SaveLockState();
    private void LockedStirrupCombo_SelectedIndexChanged(object? sender, EventArgs e) => SaveLockState();
    private void BoreCapDiameter_SelectedIndexChanged(object? sender, EventArgs e) => SaveBoreCapUi();
    private void BoreCapInterval_ValueChanged(object? sender, EventArgs e) => SaveBoreCapUi();

    /// <summary>Steel sheet-pile wall check (its design runs in <c>RunSheetPileCheck</c>).</summary>
    private void SacLangiDuvar(object? sender, EventArgs e) => RunSheetPileCheck();

    /// <summary>Diaphragm wall check: the section design, then the steel waler beside it.</summary>
    private void DgmtKapasitesi(object? sender, EventArgs e)
    {
        RunDiaphragmDesign();
        RunWalerBucklingCheck();
    }
}

public partial class ConcreteSteelDesignSectionControl
{
    /// <summary>Bar diameters (mm) offered by the bar combos; the code parses the chosen text as a number.</summary>
    private static readonly object[] steelGradeItems = { "8", "10", "12", "14", "16", "18", "20", "22", "25", "28", "32" };

    /// <summary>Bar diameters (mm) offered by the stirrup combos.</summary>
    private static readonly object[] concreteGradeItems = steelGradeItems;

    private static string YesNo(bool value) => value ? "Evet" : "Hayır";
    private static string Yn(bool value) => YesNo(value);
    private static string CheckText(bool satisfied) => satisfied ? "Sağlanıyor" : "Sağlanmıyor";
    private static string Oran(bool satisfied) => CheckText(satisfied);

    /// <summary>Raised after the result details are shown or hidden.</summary>
    public event EventHandler? DetailsToggled;

    private void UpdateResultVisibility() => RefreshPanelVisibility();
    private void RaiseDetailsToggled(object sender, EventArgs e) => DetailsToggled?.Invoke(sender, e);
    private void RefreshDetailsLayout(object sender, EventArgs e) => PerformLayout();
}
