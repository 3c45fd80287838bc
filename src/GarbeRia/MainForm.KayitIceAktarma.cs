/*
 * Reads numeric data from text and writes calculation results to a user-chosen file. DetectFormat
 * fills in whichever of the column layout and decimal style is still unset, using up to 200 data
 * lines. ParseValues then splits text by that layout and checks each token with
 * TryParseWithSeparator. ExtractNumbers is the fallback when no format is known: it finds numbers
 * with a regex and tries several parses on each. BuildReport writes sample rows as a tab-separated
 * table to the status output, and OnExportClick runs GenerateReport behind a progress form.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Dialogs;
using IOFile = System.IO.File;
using Ode = GarbeRia.AcceptanceTests.OdePairData;

namespace GarbeRia
{
    public partial class MainForm
    {
        // Sütun düzeni ve ondalık ayıracı: en çok 200 veri satırını tarayıp karar verir;
        // ikisi de önceden seçilmişse verilen biçim aynen döner.
        internal static CombinationKey DetectFormat(IReadOnlyList<string> lines, int startFrom, CombinationKey fmt)
        {
            if (fmt.Kind != CaseKind.Low && fmt.Component != ColumnSeparator.ClassA)
                return fmt;

            // Line-level counters: semi, tab, space and comma count lines that contain the
            // character, and singleComma counts lines with exactly one comma and no dot.
            int samples = 0, semi = 0, tab = 0, space = 0, comma = 0, singleComma = 0;
            // Token-level counters, used only to vote on the decimal style.
            int both = 0, dotThenComma = 0, commaThenDot = 0, dotOnly = 0, commaOnly = 0;

            // Math.Max clamps a negative start to 0.
            for (int i = Math.Max(0, startFrom); i < lines.Count && samples < 200; i++)
            {
                string line = lines[i];
                if (string.IsNullOrWhiteSpace(line)) continue;
                // Lines without digits are skipped and do not count toward the 200 samples.
                if (!line.Any(char.IsDigit)) continue; // muhtemel başlık/etiket satırı

                samples++;

                if (line.Contains(';')) semi++;
                if (line.Contains('\t')) tab++;
                if (line.Any(c => c == ' ')) space++;
                if (line.Contains(',')) comma++;
                // A line such as "0,25" counts here, so a later comma > singleComma needs at least
                // one line where commas are used some other way.
                if (line.Count(c => c == ',') == 1 && !line.Contains('.')) singleComma++;

                // Commas are not split on, so each token keeps its commas for the decimal vote.
                foreach (var raw in line.Split(new[] { ' ', '\t', ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    bool hasDot = raw.Contains('.');
                    bool hasComma = raw.Contains(',');

                    if (hasDot && hasComma)
                    {
                        both++;
                        // The separator that appears last wins: "1,234.5" counts as dotThenComma,
                        // "1.234,5" as commaThenDot.
                        if (raw.LastIndexOf('.') > raw.LastIndexOf(','))
                            dotThenComma++;
                        else
                            commaThenDot++;
                    }
                    else if (hasDot)
                    {
                        dotOnly++;
                    }
                    else if (hasComma)
                    {
                        commaOnly++;
                    }
                }
            }

            var layout = fmt.Component;
            var decimalStyle = fmt.Kind;

            // Only an unset layout is replaced, in priority semicolon, tab, space, comma. For
            // example, lines like "0,25" give comma == singleComma, so the layout falls to
            // ClassAPlus.
            if (layout == ColumnSeparator.ClassA)
            {
                if (semi > 0) layout = ColumnSeparator.ClassB;
                else if (tab > 0) layout = ColumnSeparator.ClassC;
                else if (space > 0) layout = ColumnSeparator.ClassAPlus;
                else if (comma > singleComma) layout = ColumnSeparator.ClassBPlus;
                else layout = ColumnSeparator.ClassAPlus;
            }

            if (decimalStyle == CaseKind.Low)
            {
                // With a comma layout the comma cannot be the decimal mark, so Medium, which
                // accepts the dot, is used.
                if (layout == ColumnSeparator.ClassBPlus)
                {
                    decimalStyle = CaseKind.Medium;
                }
                else if (both > 0)
                {
                    // Ties go to Medium.
                    decimalStyle = dotThenComma >= commaThenDot
                        ? CaseKind.Medium
                        : CaseKind.High;
                }
                else if (commaOnly > dotOnly)
                {
                    decimalStyle = CaseKind.High;
                }
                else
                {
                    decimalStyle = CaseKind.Medium;
                }
            }

            return new CombinationKey(decimalStyle, layout);
        }

        // Seçili biçime göre değerleri ayrıştırır; biçime uymayan değerler atlanır ve
        // mixedFormatSkipped ile bildirilir.
        internal static List<double> ParseValues(string text, CombinationKey fmt, out bool mixedFormatSkipped)
        {
            var result = new List<double>();
            mixedFormatSkipped = false;

            if (string.IsNullOrWhiteSpace(text)) return result;

            // Any layout not listed, including ClassA, splits on space, tab and semicolon.
            char[] delimiters = fmt.Component switch
            {
                ColumnSeparator.ClassAPlus  => [' ', '\t'],
                ColumnSeparator.ClassB      => [';', ' ', '\t'],
                ColumnSeparator.ClassBPlus  => [','],
                ColumnSeparator.ClassC      => ['\t'],
                _                           => [' ', '\t', ';']
            };

            // With ClassBPlus only commas split, so "1 2" stays one token, fails to parse and sets
            // mixedFormatSkipped.
            foreach (var raw in text.Split(delimiters, StringSplitOptions.RemoveEmptyEntries).Select(part => part.Trim()).Where(part => part.Length > 0))
            {
                // Quotes are stripped, so "\"0.5\"" parses as 0.5.
                string trimmed = raw.Trim().Trim('"', '\'');
                if (trimmed.Length == 0) continue;

                // Rejected tokens, header words included, are dropped, and the flag records that
                // something was skipped.
                if (TryParseWithSeparator(trimmed, fmt.Kind, out double value))
                    result.Add(value);
                else
                    mixedFormatSkipped = true;
            }

            return result;
        }

        /// <summary>
        /// Same parse without the skipped flag.
        /// </summary>
        internal static List<double> ParseValues(string text, CombinationKey fmt) => ParseValues(text, fmt, out _);

        // Seçili biçimin ondalık ayıracı yalnızca bir kez bulunabilir; diğer ayıraç
        // görülürse değer reddedilir.
        private static bool TryParseWithSeparator(string s, CaseKind style, out double value)
        {
            value = 0;
            if (string.IsNullOrWhiteSpace(s)) return false;

            // The character in groupSep is accepted at most once as the decimal point. Medium
            // accepts '.', and High accepts ','.
            char groupSep = style == CaseKind.High ? ',' : '.';
            char decimalSep = style == CaseKind.High ? '.' : ',';

            // The other character rejects the token: under Medium "1,5" fails, and under High
            // "1.234,5" fails.
            if (s.IndexOf(decimalSep) >= 0) return false;

            // A second accepted separator rejects the value, as with "1.2.3".
            if (s.IndexOf(groupSep) != s.LastIndexOf(groupSep)) return false;

            // Under High, "3,25" becomes "3.25" and parses as 3.25.
            string normalized = (groupSep == ',') ? s.Replace(',', '.') : s;

            // NumberStyles.Float allows a sign, an exponent and surrounding whitespace, but not
            // thousands separators.
            return double.TryParse(normalized, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        /// <summary>
        /// Biçimi bilinmeyen metindeki sayıları bulur ve her birini tanınan biçimlerden
        /// biriyle ayrıştırır.
        /// </summary>
        internal static List<double> ExtractNumbers(string text)
        {
            var result = new List<double>();
            if (string.IsNullOrWhiteSpace(text)) return result;

            // At each position the alternatives are tried left to right. The first takes
            // dot-grouped numbers with a comma decimal; its lookahead stops a match on the prefix
            // of a longer number. The second takes "0,25" only when it is not part of a digit, dot
            // or comma run, so in "1,2,3" it does not match and the values come out separately.
            // The third takes dot decimals and exponents.
            string pattern = @"[-+]?\d{1,3}(\.\d{3})+,\d+(?![.\d])"               // 1.234,56
                           + @"|[-+]?(?<![\d.,])\d+,\d+([eE][-+]?\d+)?(?![.,]?\d)" // 0,25
                           + @"|[-+]?\d+(\.\d+)?([eE][-+]?\d+)?";                 // 1234.56, 1.5e-3

            foreach (Match m in Regex.Matches(text, pattern))
            {
                // Matches that fail all three parses are left out without notice.
                if (TryParseNumber(m.Value, out double v))
                    result.Add(v);
            }

            return result;
        }

        /// <summary>Tek bir sayıyı sırayla değişmez, yerel ve virgül düzeltilmiş biçimde dener.</summary>
        private static bool TryParseNumber(string s, out double value)
        {
            s = s.Trim();

            // Invariant parsing handles "1234.56" and "1.5e-3" first.
            if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                return true;

            if (double.TryParse(s, NumberStyles.Float, LocalNumberCulture(), out value))
                return true;

            // As a last resort a comma is treated as a dot, so "0,25" becomes 0.25 if the local
            // culture rejected it.
            return double.TryParse(s.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        private void BuildReport(SeismicRecord record, int index)
        {
            StringBuilder sb = new();
            sb.AppendLine(
                "#\tZaman (s)\tİvme (g)\tHız (cm/s)\tYer Değ. (cm)");
            // The row count is clamped to Samples.Count. Offsets, Amplitudes and Residuals must be
            // at least that long, or indexing throws.
            for (int i = 0; i < System.Math.Min(index, record.Samples.Count); i++)
                sb.AppendLine(
                    $"{i}\t" +
                    $"{FormatValue(record.Samples[i])}\t" +
                    $"{FormatAdaptive(record.Offsets[i] / 9.807)}\t" +
                    $"{FormatAdaptive(record.Amplitudes[i] * 100)}\t" +
                    $"{FormatAdaptive(record.Residuals[i] * 100)}");
            // The whole table is appended in one call.
            AppendStatus(sb.ToString());
        }

        private void OnExportClick(object sender, EventArgs e)
        {
            if (records2.Count == 0) { ShowError("Hesaplanacak iş bulunamadı."); return; }
            if (targetSpectrum == null) { ShowError("Önce Veri Yükle ile hedef spektrumu seçin."); return; }

            // The ".nfgm.json" extension is used if any record is of type Nfgm or MonteCarlo.
            var defaultExt = records2.Exists(r => r.Tip is CombinationType.Nfgm or CombinationType.MonteCarlo) ? ".nfgm.json" : ".json";
            ExcelSaveDialog.FileName = Lang.Translate("Seeds_" + defaultExt);
            ExcelSaveDialog.Filter = PdfSaveDialogs.LocalizeTitle(
                    "JSON Files (*.json)|*.json|All Files (*.*)|*.*");
            if (ExcelSaveDialog.ShowDialog(this) != DialogResult.OK) return;

            var outJson = PdfSaveDialogs.GetSaveFileName(ExcelSaveDialog);
            // The current cursor is kept so the finally block can restore it on every path.
            var cache = Cursor;

            // The using declaration disposes the progress form after the finally block has closed
            // it.
            using var progressForm = new ReportProgressForm();
            try
            {
                Cursor = Cursors.WaitCursor;
                statusLabel.Text = Lang.Translate(Ode.iu);
                progressForm.Show(this);
                progressForm.SetProgress(5, Ode.kg);
                // GenerateReport reports percent and message through this callback into the
                // progress form.
                GenerateReport(outJson, (percent, message) => progressForm.SetProgress(percent, message));
                progressForm.SetProgress(100, Ode.kb);
                statusLabel.Text = Lang.Translate(Ode.ix);
                // The form is hidden before the result message box opens.
                progressForm.Hide();

                var target = PdfSaveDialogs.ResolveSavePath(this, ExcelSaveDialog);
                MessageDialogs.ShowMessage(this, Lang.Translate(Ode.es + target), Lang.Translate(Ode.iz),
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (OperationCanceledException)
            {
                statusLabel.Text = Lang.Translate(Ode.is_);
                // On cancellation a partly written file is deleted, and errors from the delete are
                // ignored so the cancel message still appears.
                try { if (IOFile.Exists(outJson)) IOFile.Delete(outJson); }
                catch { }
                MessageDialogs.ShowMessage(this, Lang.Translate(Ode.qY), Lang.Translate(Ode.iz),
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                // Any other failure is shown with its exception message, and the output file is
                // left in place.
                statusLabel.Text = Lang.Translate(Ode.qZ);
                MessageDialogs.ShowMessage(this, Lang.Translate(Ode.jV + ex.Message), Lang.Translate(Ode.iz),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Close is skipped if the form was already disposed.
                if (!progressForm.IsDisposed) progressForm.Close();
                Cursor = cache;
            }
        }
    }
}
