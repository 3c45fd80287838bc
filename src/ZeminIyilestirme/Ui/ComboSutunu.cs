namespace ZeminIyilestirme.Ui;

/// <summary>Common set-up of the grid's drop-down columns.</summary>
internal static class ComboSutunu
{
    /// <summary>Shows the drop-down button and commits a choice on the first click.</summary>
    public static void Hazirla(DataGridViewComboBoxColumn sutun)
    {
        sutun.DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton;
        sutun.FlatStyle = FlatStyle.Flat;
    }
}
