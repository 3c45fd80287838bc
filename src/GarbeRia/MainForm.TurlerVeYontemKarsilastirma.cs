/*
 * Runs the form's method-comparison and recalculation handlers and declares the enums and record
 * structs this part of MainForm uses. The comparison handler computes three responses (method
 * indices 0, 1 and 2) for the selected record on a background task, stores them on the record,
 * writes a text report comparing them, then shows one stored result and repaints. The other two
 * handlers analyse the checked records plus the selected one, strictly one after another. The
 * scale-factor handler first changes the shared maxDepthStep and resets every record's analysis,
 * so all later runs use the new ratio.
 */
using Dialogs;
using System; using System.Collections.Generic;
using System.Linq;
using System.Text; using System.Threading.Tasks; using System.Windows.Forms;

namespace GarbeRia {
    public partial class MainForm : Form {
        internal enum CaseKind { Low, Medium, High }
        internal enum ColumnSeparator { ClassA, ClassAPlus, ClassB, ClassBPlus, ClassC }
        internal enum AnalysisMode { Summary, Detail }
        private enum ChartStyle { Line, Bar, Spectrum, Profile }
        private enum AnalysisMode2 { Off, Simple, Detailed }
        internal enum FilterKind { Metric, Imperial }
        private enum GraphKind { Period01, Period02, Period03, Period04, Period05, Period06, Period07, Period08, Period09, Period10, Period11, Period12 }

        private struct Evaluation {
            public double Depth; public double DepthTop; public double Thickness; public double ThicknessTop;
            public double Velocity; public double VelocityTop; public double Density; public double DensityTop;
            public double Period; public double PeriodTop; public double Factor;
            public bool IsValid; public int FirstIndex; public int SecondIndex; public int ThirdIndex;
            public double FactorTop; public double Ratio; public string Label; public string Unit;
        }

        private struct ListRecord {
            public bool IsComplete; public int LayerCount; public double MaxDepth; public int Iterations; public double MaxAcceleration;
            public double Period; public double PeriodTop; public double Displacement; public double DisplacementTop;
            public double Stress; public double StressTop; public double Strain; public double StrainTop;
            public double Safety; public double SafetyTop; public double Damping; public double DampingTop; public double Liquefaction;
            public int Status; public bool HasWarning; public bool HasError; public int Rank;
            public double Settlement; public double Bearing; public double BearingTop;
            public int Count; public int Index; public int Total;
            public double Moment; public double MomentTop; public string Title; public string Notes;
        }

        // ── Rapor üretimi ────────────────────────────────────────────────
        private async void OnCompareMethodsClick(object? sender, EventArgs e) {
            // This returns before the button is disabled and before the try block, so the finally
            // block does not run and the button and status text stay as they were.
            if (this.selectedRecord == null) { this.ShowError(Resources.Messages.awk()); return; }
            this.CalculateButton.Enabled = false; this.statusLabel.Text = Lang.Translate($"{this.selectedRecord.Name}{Resources.Messages.beE()}");
            SeismicRecord record = this.selectedRecord;
            // record.Count is saved as a version stamp so the check after the background run can
            // detect that the record changed meanwhile.
            int version = record.Count;
            // The ratio is copied into a local before Task.Run, so a later change to maxDepthStep
            // by the scale handler does not alter a run already under way.
            double dampingRatio = this.maxDepthStep;
            try {
                // All three methods run one after another inside a single background task, and
                // their tuple results come back together.
                var (first, second, third) = await Task.Run(() => (ComputeResponseByMethod(record, 0, dampingRatio), ComputeResponseByMethod(record, 1, dampingRatio), ComputeResponseByMethod(record, 2, dampingRatio)));
                // Stale results are dropped without being stored. Because the return is inside the
                // try block, the finally block still re-enables the button.
                if (record.Count != version) return;
                StoreResponseResult(record, 0, first); StoreResponseResult(record, 1, second); StoreResponseResult(record, 2, third);
                StringBuilder report = new StringBuilder();
                report.AppendLine(Resources.Messages.amH());
                report.AppendLine(Resources.Messages.BFj() + record.Name + Resources.Messages.bee() + record.Offsets.Count + Resources.Messages.beF() + FormatValue(record.Depth) + Resources.Messages.Bcl());
                report.AppendLine(Resources.Messages.bef());
                // The ratio is shown as a percentage, for example 0.05 becomes 5.
                report.AppendLine(Resources.Messages.beG() + (dampingRatio * 100.0).ToString(Resources.Messages.cD(), FormatProvider()));
                // Item2 is compared for every pair of methods: 0 with 1, 0 with 2, and 1 with 2.
                report.AppendLine(FormatRange(Resources.Messages.beg(), first.Item2, second.Item2));
                report.AppendLine(FormatRange(Resources.Messages.beH(), first.Item2, third.Item2));
                report.AppendLine(FormatRange(Resources.Messages.beh(), second.Item2, third.Item2));
                // Item3 and Item4 are compared only between methods 0 and 1.
                report.AppendLine(FormatRange(Resources.Messages.beI(), first.Item3, second.Item3));
                report.AppendLine(FormatRange(Resources.Messages.bei(), first.Item4, second.Item4));
                report.AppendLine(Resources.Messages.aXh());
                AppendStatus(report.ToString());
                // The clamp keeps the index within the three stored methods, so a SelectedIndex of
                // -1 (nothing selected) shows method 0.
                ApplyStoredResult(record, Math.Clamp(this.UnitCombo.SelectedIndex, 0, 2));
                UpdateSecondGridColumns(); this.ResultGrid.Invalidate(); this.RedrawAccelerationPanel(); this.RightPanel.Invalidate();
            } catch (Exception ex) { AppendStatus(Resources.Messages.beJ() + ex.Message); } finally { this.CalculateButton.Enabled = true; this.statusLabel.Text = Lang.Translate(Resources.Messages.YH()); }
        }
        private async void OnRecalculateCheckedRecords(object? sender, EventArgs e) {
            // Events raised before the window handle exists, such as during initialization, are
            // ignored.
            if (!this.IsHandleCreated) return;
            List<SeismicRecord> targets = this.RecordCheckList.CheckedItems.Cast<SeismicRecord>().ToList();
            // The selected record is analysed even when it is unchecked, and the Contains check
            // keeps it from being run twice.
            if (this.selectedRecord != null && !targets.Contains(this.selectedRecord)) targets.Add(this.selectedRecord);
            // Each await finishes before the next record starts, so analyses never overlap.
            foreach (SeismicRecord record in targets) await this.RunAnalysisAsync(record);
            UpdateSecondGridColumns(); this.ResultGrid.Invalidate(); this.RedrawAccelerationPanel(); this.RightPanel.Invalidate();
        }
        private async void OnScaleFactorInputChanged(object? sender, EventArgs e) {
            if (!this.IsHandleCreated) return;
            // The input is a percentage, so a value of 5 becomes 0.05 before ClampDamping limits
            // it.
            double value = ClampDamping((double)this.ScaleFactorInput.Value / 100.0);
            // A tolerance comparison skips the reset and recalculation when the value has not
            // actually changed.
            if (Math.Abs(value - this.maxDepthStep) < 1e-12) return;
            this.maxDepthStep = value; this.SummaryGroup.Text = Lang.Translate(Resources.Messages.bej() + (value * 100.0).ToString(Resources.Messages.cD(), FormatProvider()) + Resources.Messages.beK());
            // Every record is reset, not only the targets, so unchecked records keep no results
            // from the old ratio.
            foreach (SeismicRecord item in this.records) ResetAnalysis(item);
            List<SeismicRecord> targets = this.RecordCheckList.CheckedItems.Cast<SeismicRecord>().ToList(); if (this.selectedRecord != null && !targets.Contains(this.selectedRecord)) targets.Add(this.selectedRecord);
            foreach (SeismicRecord record in targets) await this.RunAnalysisAsync(record);
            // Unlike the recalculate handler, this one also refreshes the site selection after the
            // rerun.
            UpdateSecondGridColumns(); this.ResultGrid.Invalidate(); this.RedrawAccelerationPanel(); this.RightPanel.Invalidate(); this.UpdateSiteSelection();
        }
    }
}
