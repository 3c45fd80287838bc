/*
 * Handles three main-form actions around the target spectrum: choosing a target spectrum,
 * importing a record file from a dialog, and the scale-and-match button. Choosing a target clears
 * results and caches, stores the dialog's definition in targetSpectrum and recomputes. The scale
 * handler checks loaded motions, the target, the report-format choice, the mode and the numeric
 * inputs, then builds a period grid inside the target's range. It then either hands off to
 * RunLoadDataAsync or ComputeAnalysisAsync, or runs each checked record through its own
 * PeriodWorker on the thread pool. In that last path, results go into records2 and per-record
 * errors are collected, and a text summary is written to the status area at the end.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Dialogs;

namespace GarbeRia
{
    public partial class MainForm : Form
    {
        //─────────────────────────────────────────
        // Spektrum seçimi dialog'unu açar; seçim iptal edilirse mevcut spektrum korunur.
        //─────────────────────────────────────────
        private async void SelectTargetSpectrum()
        {
            using TargetSpectrumForm form = new(targetSpectrum);
            // Any result other than OK returns at once, so the current spectrum, results and
            // caches stay as they were.
            if (form.ShowDialog(this) != DialogResult.OK) return;

            // Results and caches are cleared before the new definition is stored, because they
            // were built against the previous target.
            ResetResults();
            ClearAllCaches();
            targetSpectrum = form.Definition;
            TargetSpectrumDefinition target = targetSpectrum!;
            // When Source does not start with the resource prefix (ignoring case), the label shows
            // source, period count and damping. When it does, it shows soil class, both design
            // accelerations and damping.
            ElapsedLabel.Text = Lang.Translate(!target.Source.StartsWith(Resources.Messages.bCr(), StringComparison.OrdinalIgnoreCase)
                ? $"{target.Source}{Resources.Messages.HN()}{target.Periods.Count}{Resources.Messages.bEh()}{FormatValue2(target.DampingPercent)}"
                : $"{Resources.Messages.bCZ()}{target.SoilClass}{Resources.Messages.bCz()}{FormatValue2(target.DesignShortAcceleration)}{Resources.Messages.BPA()}{FormatValue2(target.DesignOneSecondAcceleration)}{Resources.Messages.bEI()}{FormatValue2(target.DampingPercent)}");
            RefreshResultsView();
            // Because the method is async void, a caller cannot observe exceptions from
            // ComputeAsync. The status and log lines are appended only after it completes.
            await ComputeAsync();
            AppendStatus(Resources.Messages.bEi() + Lang.Key(ElapsedLabel.Text));
            AppendLogEntry(Resources.Messages.bEJ(), Resources.Messages.aME());
        }

        //─────────────────────────────────────────
        // KAYIT EKI / ÖLÇEKLEME ADIMINA ELLE AL
        //─────────────────────────────────────────
        private async void tsbimport_Click(object? sender, EventArgs e)
        {
            using RecordImportForm form = new RecordImportForm();
            if (form.ShowDialog(this) != DialogResult.OK) return;

            // Only the single selected path goes into FilePaths; every other setting is copied
            // from the dialog unchanged.
            ScalingImportDefinition definition = new ScalingImportDefinition
            {
                FilePaths = new List<string> { form.SelectedFilePath },
                ImportModeIndex = form.ImportModeIndex,
                ImportModeText = form.ImportModeText,
                TimeStep = form.TimeStep,
                SkipLines = form.SkipLines,
                LastLineAutomatic = form.LastLineAutomatic,
                LastLine = form.LastLine,
                TimeColumn = form.TimeColumn,
                AccelerationColumn = form.AccelerationColumn,
                AccelerationUnit = form.AccelerationUnit,
                Multiplier = form.Multiplier,
            };

            await ImportDataAsync(definition);
        }

        //─────────────────────────────────────────
        // ÖLÇEKLE VE EŞLEŞTİR BUTONU
        //─────────────────────────────────────────
        private async void ScaleAndMatchButton_Click(object? sender, EventArgs e)
        {
            // The context is created before validation and filled in as checks pass: the target
            // first, then the period grid. Every PeriodWorker below receives this same instance.
            AnalysisContext context = new AnalysisContext
            {
                Host2 = this
            };
            // Checks run in this order and each stops the handler with a message, so later inputs
            // are never read when an earlier check fails.
            if (groundMotions.Count == 0)
            {
                ShowError(Resources.Messages.aWh());
                return;
            }
            if (targetSpectrum == null)
            {
                ShowError(Resources.Messages.awl());
                return;
            }
            // Index 2 only shows an information message and index 0 goes to RunLoadDataAsync; only
            // other indices reach the scaling path.
            if (ReportFormatCombo.SelectedIndex == 2)
            {
                MessageDialogs.ShowMessage(this, Lang.Translate(Resources.Messages.aSg()),
                    Lang.Translate(Resources.Messages.Rz()), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (IsSingleMode())
            {
                MessageDialogs.ShowMessage(this, Lang.Translate(Resources.Messages.LJ()),
                    Lang.Translate(Resources.Messages.LK()), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (ReportFormatCombo.SelectedIndex == 0)
            {
                await RunLoadDataAsync();
                return;
            }

            // The factor must parse, be finite and be strictly positive, so text such as "0" or
            // "-1" is rejected.
            if (!TryParseNumber(ReportTitleBox.Text, out double amacFaktoruRaw) || !double.IsFinite(amacFaktoruRaw) || amacFaktoruRaw <= 0) { ShowError(Resources.Messages.aqs()); return; }
            double amacFaktoru = amacFaktoruRaw;

            // Periyot aralığı
            RefreshInputState();
            // The ReportAuthorBox value is used as maxP and the ReportSiteBox value as minP. The
            // check requires minP to be strictly greater than maxP, so maxP 0.2 with minP 3.0
            // passes, while equal values fail.
            if (!TryParseNumber(ReportAuthorBox.Text, out double maxPeriyotRaw) || !TryParseNumber(ReportSiteBox.Text, out double minPeriyotRaw)
                || !double.IsFinite(maxPeriyotRaw) || !double.IsFinite(minPeriyotRaw)
                || maxPeriyotRaw <= 0 || minPeriyotRaw <= maxPeriyotRaw) { ShowError(Resources.Messages.wA()); return; }
            double maxP = maxPeriyotRaw;
            double minP = minPeriyotRaw;

            // Hedef
            TargetSpectrumDefinition target = targetSpectrum!;
            context.TargetSpectrum = target;
            // Interpolation needs at least two target points, and the acceleration list must pair
            // one-to-one with the periods.
            if (target.Periods.Count < 2 || target.SpectralAccelerations.Count != target.Periods.Count)
            {
                ShowError(Resources.Messages.yF());
                return;
            }
            double targetMin = target.Periods.Min(), targetMax = target.Periods.Max();
            // A slack of 1e-10 on both ends lets inputs that differ from the target's end periods
            // only by floating-point error still pass.
            if (minP < targetMin - 1e-10 || maxP > targetMax + 1e-10)
            {
                ShowError(Resources.Messages.bEj() + FormatValue2(targetMin) + Resources.Messages.HP() + FormatValue2(targetMax) + Resources.Messages.BGH()); return;
            }

            // Kayıtlar
            List<SeismicRecord> secili = ReportSectionList.CheckedItems.Cast<SeismicRecord>().ToList();
            if (secili.Count == 0) { ShowError(Resources.Messages.aWp()); return; }

            List<double> eslesmeTList = BuildPeriodGridBetween(target, maxP, minP);
            context.PeriodList = eslesmeTList;
            // A grid with fewer than two periods is rejected after it has already been stored in
            // the context.
            if (eslesmeTList.Count < 2) { ShowError(Resources.Messages.aKt()); return; }

            // Second mode hands off before results are reset or the progress bar is set up.
            if (IsSecondMode)
            {
                await ComputeAnalysisAsync(target, eslesmeTList, amacFaktoru, secili);
                return;
            }

            ResetResults();
            // İlerleme çubuğu
            ExportProgress.Minimum = 0; ExportProgress.Maximum = secili.Count; ExportProgress.Value = 0;
            ExportProgress.Visible = true;
            ResetReportButton.Enabled = false;
            InfoLabel.Text = Lang.Translate(Resources.Messages.bEK() + secili.Count + Resources.Messages.BoV());
            BeginRun();

            // Failures are gathered per record instead of aborting, so one bad record does not
            // stop the rest.
            List<string> hatalar = new();
            bool iptalEdildi = false;
            try
            {
                for (int i = 0; i < secili.Count; i++)
                {
                    // A fresh worker is made for each record, but all of them share the same
                    // context with target and period grid.
                    PeriodWorker worker = new PeriodWorker
                    {
                        Settings = context
                    };
                    // Cancellation is checked before each record starts, so records finished
                    // earlier remain in records2.
                    if (AnalysisCancellation?.IsCancellationRequested == true) { iptalEdildi = true; break; }

                    worker.InputRecord2 = secili[i];
                    InfoLabel.Text = Lang.Translate($"{i + 1}{Resources.Messages.Bfi()}{secili.Count}{Resources.Messages.Bx()}{worker.InputRecord2.Name}{Resources.Messages.bDX()}");
                    // Yielding lets the label repaint before the heavy work starts.
                    await Task.Yield(); // UI güncellemesi

                    try
                    {
                        // BuildSpectrum runs on the thread pool. After the await, syncing, adding
                        // to records2 and adding the grid row happen back on the UI thread.
                        AnalysisResult2 sonuc = await Task.Run(() => worker.BuildSpectrum());
                        SyncRecordData(sonuc.Second);
                        records2.Add(sonuc);
                        AppendResultRow(sonuc);
                    }
                    catch (Exception exRecord)
                    {
                        // The error entry is the record name plus the exception message, and the
                        // loop goes on to the next record.
                        hatalar.Add(worker.InputRecord2.Name + Resources.Messages.Bx() + exRecord.Message);
                    }

                    // The value is clamped to Maximum so it cannot go past the bar's range.
                    ExportProgress.Value = Math.Min(ExportProgress.Maximum, i + 1);
                    RefreshResultsView();
                }
            }
            finally
            {
                // Runs even if an exception escapes the loop, so the report button is re-enabled
                // and the progress bar hidden.
                EndRun();
                ResetReportButton.Enabled = true;
                ExportProgress.Visible = false;
            }

            if (iptalEdildi)
            {
                int tamamlananKayit = records2.Count;
                // This is the selection count minus records2.Count, so records that failed and
                // never reached records2 are counted as remaining.
                int kalanKayit = secili.Count - tamamlananKayit;
                InfoLabel.Text = Lang.Translate($"{Resources.Messages.bEk()}{tamamlananKayit}{Resources.Messages.bEL()}{kalanKayit}{Resources.Messages.bEl()}");
                InfoLabel.ForeColor = Color.DarkOrange;
                statusLabel.Text = Lang.Translate(Resources.Messages.bEM());
                RefreshResultsView();
                return;
            }

            InfoLabel.ForeColor = SystemColors.ControlText;
            if (records2.Count > 0)
            {
                // The summary reports the lowest GetTopDepth, the highest GetUpperValue and the
                // mean GetBottomDepth over all results.
                double enIyi = records2.Min(s => DelegateCache.Instance.GetTopDepth(s));
                double enKotu = records2.Max(s => DelegateCache.Instance.GetUpperValue(s));
                double ortalama = records2.Average(s => DelegateCache.Instance.GetBottomDepth(s));
                InfoLabel.Text = Lang.Translate(Resources.Messages.BRJ() + records2.Count + Resources.Messages.bEm() + FormatValue2(enIyi) + Resources.Messages.BGg() + FormatValue2(enKotu) + Resources.Messages.bEN() + FormatValue2(ortalama));

                StringBuilder sb = new();
                sb.AppendLine(Resources.Messages.VD());
                sb.AppendLine($"{Resources.Messages.bEn()}{FormatValue2(amacFaktoru)}{Resources.Messages.Bcl()}");
                sb.AppendLine($"{Resources.Messages.bEO()}{FormatValue2(maxP)}{Resources.Messages.HP()}{FormatValue2(minP)}{Resources.Messages.Bcl()}");
                sb.AppendLine($"{Resources.Messages.bEo()}{FormatValue2(target.DampingPercent)}");
                sb.AppendLine(Resources.Messages.bEP());
                sb.AppendLine();
                // There is one line per result. Enabled adds one marker, and IsOutsideDesignRange
                // on Beta adds another.
                foreach (AnalysisResult2 r in records2)
                    sb.AppendLine($"{r.First.Name}{Resources.Messages.bEp()}{FormatValue2(r.Beta)}{(r.Enabled ? Resources.Messages.bEQ() : string.Empty)}{Resources.Messages.bdy()}{FormatValue2(r.Period)}{Resources.Messages.bEq()}{FormatValue2(r.Frequency)}{Resources.Messages.bER()}{FormatValue2(r.Tension)}{(IsOutsideDesignRange(r.Beta) ? Resources.Messages.bEr() : string.Empty)}");

                // Flagged results are listed with bounds 0.25 and 4.0. Each line takes one suffix
                // when Beta is below 0.25 and the other suffix otherwise, so a flagged Beta of 5.0
                // gets the second.
                List<AnalysisResult2> dar = records2.Where(s => DelegateCache.Instance.IsScaleFlagged(s)).ToList();
                if (dar.Count > 0)
                {
                    sb.AppendLine();
                    sb.AppendLine(Resources.Messages.bES());
                    sb.AppendLine($"{Resources.Messages.bEs()}{FormatValue2(0.25)}{Resources.Messages.Bpe()}{FormatValue2(4.0)}{Resources.Messages.bET()}");
                    sb.AppendLine($"{Resources.Messages.bEt()}{dar.Count}{Resources.Messages.bEU()}");
                    foreach (AnalysisResult2 r in dar)
                        sb.AppendLine($"{Resources.Messages.EK()}{r.First.Name}{Resources.Messages.bEu()}{FormatValue2(r.Beta)}" + (r.Beta < 0.25 ? Resources.Messages.bEv() : Resources.Messages.bEV()));

                    sb.AppendLine();
                    sb.AppendLine(Resources.Messages.bEW());
                    sb.AppendLine(Resources.Messages.bEw());
                    sb.AppendLine(Resources.Messages.bEX());
                    sb.AppendLine(Resources.Messages.bEx());
                }

                // HasNotes decides whether the notes block appears and SelectsNotes picks its
                // entries. alphaList.Ozet() is appended once after them.
                if (records2.Any(s => DelegateCache.Instance.HasNotes(s)))
                {
                    sb.AppendLine();
                    foreach (AnalysisResult2 r in records2.Where(s => DelegateCache.Instance.SelectsNotes(s)))
                        sb.AppendLine($"{Resources.Messages.b()}{r.First.Name}{Resources.Messages.Bx()}{r.Notes}");

                    sb.AppendLine();
                    sb.AppendLine(alphaList.Ozet());
                }

                // Errors are appended to the summary only when at least one record succeeded.
                if (hatalar.Count > 0) sb.AppendLine($"{Resources.Messages.bEB()}{string.Join(Resources.Messages.GZ(), hatalar)}");

                AppendStatus(sb.ToString());
                AppendLogEntry(Resources.Messages.kI(), Resources.Messages.wC());
                ClearCacheButton.Enabled = true;
            }
            else
            {
                InfoLabel.Text = Lang.Translate(Resources.Messages.aWn());
            }

            // Errors are always appended as a separate status entry, so with successes they appear
            // twice and with none they appear only here.
            if (hatalar.Count > 0)
                AppendStatus(Resources.Messages.VE() + string.Join(Resources.Messages.GZ(), hatalar));
        }
    }
}
