/*
 * Picks either RightData or LeftData of a record through the scale method combo and writes the
 * chosen analysis as a text report to the status output. The comparison record falls back to
 * selectedRecord when the target combo holds no record. A selection change either switches the
 * dataset or refreshes the view, and both handlers do nothing while scaling is applied.
 */
using System.Text;

namespace GarbeRia;

public partial class MainForm
{
    bool UsesPrimarySource() { return ScaleMethodCombo.SelectedIndex == 0; }

    SeismicRecord GetComparisonRecord() { return ScaleTargetCombo.SelectedItem as SeismicRecord ?? selectedRecord; }

    AnalysisResult GetSelectedQuality()
    {
        SeismicRecord record = GetComparisonRecord();
        if (record == null) return null;
        // Index 0 reads RightData; any other index, including -1, reads LeftData.
        return UsesPrimarySource() ? record.RightData : record.LeftData;
    }

    static string DescribeReliability(AnalysisResult result)
    {
        // The order of the checks matters: a locked result wins over the axes flag.
        if (result.IsLocked) return Resources.Messages.BeF();
        if (result.GetShowAxes()) return Resources.Messages.MC();
        return Resources.Messages.aHM();
    }

    /// <summary>
    /// While IsScalingApplied is true, view changes are ignored and no refresh runs.
    /// </summary>
    void OnViewChanged(object sender, System.EventArgs e) { if (!IsScalingApplied) RefreshView(); }

    void OnCompareSelectionChanged(object sender, System.EventArgs e)
    {
        if (IsScalingApplied) return;
        // Choosing a different record hands off to SelectDataset and returns. RefreshView
        // therefore runs only when the same record, or an item that is not a record, is chosen.
        if (ScaleTargetCombo.SelectedItem is SeismicRecord record && !ReferenceEquals(record, selectedRecord)) { SelectDataset(record); return; }
        RefreshView();
    }

    void OnReportRequested2(object sender, System.EventArgs e)
    {
        SeismicRecord record = GetComparisonRecord();
        AnalysisResult quality = GetSelectedQuality();
        // A report needs a record, an analysis and GetShowGrid() true; otherwise an error is shown
        // and nothing is appended.
        if (record == null || quality == null || !quality.GetShowGrid()) { ShowError(Resources.Messages.awa()); return; }
        StringBuilder report = new StringBuilder();
        report.AppendLine(Resources.Messages.Bef() + record.Name);
        report.AppendLine(Resources.Messages.BeG() + quality.GetTitle());
        report.AppendLine(Resources.Messages.Beg() + DescribeReliability(quality));
        report.AppendLine(Resources.Messages.BeH() + FormatValue2(quality.GetWidth()));
        report.AppendLine(Resources.Messages.Beh() + FormatValue2(quality.GetHeight()) + Resources.Messages.BeI() + FormatValue2(quality.GetLeft()) + Resources.Messages.BDn());
        // The primary source adds spacing, padding, opacity, margin, scale, rotation and the
        // frequency/thickness/damping line; the other source adds top, right, bottom and validity.
        if (UsesPrimarySource())
        {
            report.AppendLine(Resources.Messages.Bei() + FormatValue2(quality.GetSpacing()) + Resources.Messages.BeJ() + FormatValue2(quality.GetPadding()) + Resources.Messages.Bej() + FormatValue2(quality.GetOpacity()) + Resources.Messages.BeK());
            report.AppendLine(Resources.Messages.Bek() + FormatValue2(quality.GetMargin()) + Resources.Messages.Bcl());
            report.AppendLine(Resources.Messages.BeL() + FormatValue2(quality.GetScale()));
            report.AppendLine(Resources.Messages.Bel() + FormatValue2(quality.GetRotation()) + Resources.Messages.BDn());
            report.AppendLine(Resources.Messages.BeM() + FormatValue2(quality.Frequency) + Resources.Messages.Bem() + FormatValue2(quality.Thickness) + Resources.Messages.BeN() + FormatValue2(quality.Damping) + Resources.Messages.Bcl());
            if (quality.GetHighlight()) report.AppendLine(Resources.Messages.aEt());
        }
        else
        {
            report.AppendLine(Resources.Messages.Ben() + FormatValue2(quality.GetTop()) + Resources.Messages.BeO() + FormatValue2(quality.GetRight()));
            report.AppendLine(Resources.Messages.Beo() + FormatValue2(quality.GetBottom()));
            report.AppendLine(Resources.Messages.BeP() + (quality.IsValid ? Resources.Messages.Bep() : Resources.Messages.YG()));
        }
        // The whole report is built first and appended in a single call.
        AppendStatus(report.ToString());
    }
}
