/*
 * Stores per-section input values and combo item lists for the concrete and steel design control,
 * and sends every section, waler and steel input event to one UpdateWallSection refresh. It also
 * copies one count into another and supplies fixed Turkish label text for checkbox states and
 * numeric limits.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Iksa.Core.Domain;
using Iksa.Core.Services;
using Iksa.Core.Services.ConcreteDesign;

namespace Iksa.Ui.DesignerPilot;

public sealed partial class ConcreteSteelDesignSectionControl : UserControl
{
    /// <summary>
    /// Maps each section to its field values by key; being static, it is shared by every instance
    /// of the control.
    /// </summary>
    private static readonly Dictionary<ShoringSection, Dictionary<string, string>> savedFieldValues = [];
    private static readonly Dictionary<ShoringSection, string> savedSelections = [];
    private static readonly object[] profileTypeItems = new object[8] { "", "PILE_H", "I_BEAM", "TS_C", "PILE_TH", "INVERTED_U", "PILE_TS", "" };

    private static readonly object[] walerProfileTypeItems = new object[7] { "AH", "BH", "TH", "", "PILE_H", "I_BEAM", "TS_C" };

    private void OnSectionInputChanged(object sender, EventArgs e)
    {
        UpdateWallSection();
    }

    private void OnSectionValueChanged(object sender, EventArgs e)
    {
        UpdateWallSection();
    }

    private void OnSectionOptionChanged(object sender, EventArgs e)
    {
        UpdateWallSection();
    }

    private void OnCountChanged(object sender, EventArgs e)
    {
        // Copies the main cap count into bursternTopNumeric only when the two differ, so the link
        // runs one way: edits to the target are not copied back here.
        if (this.bursternTopNumeric.Value != this.ajCapMainCountNumeric.Value)
            this.bursternTopNumeric.Value = this.ajCapMainCountNumeric.Value;
    }

    private void OnWalerInputChanged(object sender, EventArgs e)
    {
        UpdateWallSection();
    }

    private void OnWalerValueChanged(object sender, EventArgs e)
    {
        UpdateWallSection();
    }

    private void OnSteelInputChanged(object sender, EventArgs e)
    {
        UpdateWallSection();
    }

    private void OnSteelValueChanged(object sender, EventArgs e)
    {
        UpdateWallSection();
    }

    private void OnSteelOptionChanged(object sender, EventArgs e)
    {
        UpdateWallSection();
    }

    private static void ApplySavedValue(string key, Control control, Dictionary<string, string> values)
    {
        // A missing key leaves the control's current text unchanged.
        if (values.TryGetValue(key, out string value))
            control.Text = value;
    }

    private static (double k1, double k2, double k3) Scale((double k1, double k2, double k3) values, double factor, double multiplier)
    {
        // Each component is multiplied by factor times multiplier, e.g. (1, 2, 3) with factor 2
        // and multiplier 0.5 gives (1, 2, 3).
        return (values.k1 * factor * multiplier, values.k2 * factor * multiplier, values.k3 * factor * multiplier);
    }

    internal static string DescribeChecked(bool isChecked)
    {
        return isChecked ? "İşaretli" : "İşaretsiz";
    }

    internal static string FormatLimit(double value, string format)
    {
        // Positive infinity gets a fixed label instead of a number; other values use the format
        // with the current culture.
        return double.IsPositiveInfinity(value)
            ? "Tüm Noktalar Soruyor"
            : value.ToString(format);
    }

    internal static string DescribeOption(bool isChecked)
    {
        return isChecked ? "İşaretli" : "İşaretsiz";
    }

    internal static string DescribeFlag(bool isChecked)
    {
        return isChecked ? "İşaretli" : "İşaretsiz";
    }

    internal static string DescribeTensionCheck(bool isChecked)
    {
        return isChecked ? "Çekme Kontrol Edilsin mi?" : "Çekme Kontrol Edilmesin mi?";
    }
}
