/*
 * Turns the settings held in the form's project into a DOCX report with a PDF copy, then lets the
 * user open either file or their folder. The build handler copies the controls into the project,
 * runs the owner's pre-check and the save dialog, and has the main form write the report while a
 * callback drives the progress bar. The two result paths are kept in fields that the preview and
 * folder handlers read, so those handlers act only after a build has set them. The helpers below
 * select combo entries and format or parse decimals in Turkish number style.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using QuadeLin.Ortak;
using BrireVio.Models;

namespace BrireVio;

public partial class ReportSetupForm : Form
{
    /// <summary>
    /// Disables every output button and clears both stored paths before starting, so a failed or
    /// cancelled run leaves no button pointing at an earlier run's files; the finally block
    /// re-enables only the build button.
    /// </summary>
    private async void btnBuildReport_Click(object sender, EventArgs e)
    {
        // Copies the current control values into the project first, so the pre-check and the
        // report see the latest edits.
        CaptureToProject();

        // The pre-check and the report writing both live on the owner, so without a MainForm owner
        // nothing can be built.
        if (Owner is not MainForm main)
        {
            Mesaj.Show(this, "Ana form bağlantısı bulunamadığı için rapor oluşturulamadı.", "BrireVio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        Cursor = Cursors.WaitCursor;
        btnBuildReport.Enabled = false;
        btnPreview.Enabled = false;
        btnPreviewPdf.Enabled = false;
        btnOpenOutputFolder.Enabled = false;
        prgReport.Value = 0;
        _lastReportPath = string.Empty;
        _lastPdfPath = string.Empty;

        try
        {
            string templatePath = GetSelectedTemplatePath();
            var preCheck = main.GrRaporOnKontrolu(_project, templatePath);
            // A false result from the pre-check window is treated as a cancel.
            if (!OrtakRaporOnKontrolPenceresi.Goster(this, "BrireVio", preCheck))
            {
                lblFooterStatus.Text = OrtakDil.Metin("Rapor oluşturma iptal edildi.");
                return;
            }

            string projectName = string.IsNullOrWhiteSpace(_project.Site.ProjectName) ? "BrireVio" : _project.Site.ProjectName.Trim();
            string baseReportName = projectName + "_BrireVio";
            string? reportPath = OrtakKayitYeri.Sor(this, baseReportName, "docx", "GR_Rapor", OrtakDil.Metin("Geoteknik raporu kaydet"));
            // A null path means the save dialog was dismissed.
            if (reportPath == null)
            {
                lblFooterStatus.Text = OrtakDil.Metin("Rapor oluşturma iptal edildi.");
                return;
            }

            // The report is built by a plain call on the UI thread, so the callback forces the
            // label and bar to repaint and pumps pending messages to keep the window responsive.
            var result = main.CreatePlaceholderStageReport(_project, templatePath, (value, message) =>
            {
                // Skips updates that arrive after the form was closed or before its handle exists.
                if (IsDisposed || !IsHandleCreated)
                {
                    return;
                }

                // Clamping keeps an out-of-range value, such as 120 on a 0–100 bar, from throwing.
                prgReport.Value = Math.Clamp(value, prgReport.Minimum, prgReport.Maximum);
                lblFooterStatus.Text = message;
                lblFooterStatus.Refresh();
                prgReport.Refresh();
                Application.DoEvents();
            }, reportPath);

            if (!result.Ok)
            {
                lblFooterStatus.Text = "DOCX raporu oluşturulamadı.";
                Mesaj.Show(this, result.Message, "BrireVio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            _lastReportPath = result.OutputPath;
            // The PDF is made beside the DOCX; when that fails the DOCX stays and the reason is shown.
            var pdf = main.TryExportReportToPdf(_lastReportPath);
            _lastPdfPath = pdf.PdfPath;
            // The preview and folder buttons follow whether the DOCX really exists, while the PDF
            // button follows only the export result.
            btnPreview.Enabled = File.Exists(_lastReportPath);
            btnPreviewPdf.Enabled = pdf.Ok;
            btnOpenOutputFolder.Enabled = btnPreview.Enabled;
            prgReport.Value = 100;
            lblFooterStatus.Text = "DOCX raporu hazır.";
            Mesaj.Show(this, result.Message + (pdf.Ok ? string.Empty : "\n\n" + pdf.Message), "BrireVio", MessageBoxButtons.OK, MessageBoxIcon.Information);
            await Task.CompletedTask;
        }
        finally
        {
            btnBuildReport.Enabled = true;
            Cursor = Cursors.Default;
        }
    }

    /// <summary>
    /// Opens the last DOCX with the shell's associated program, and does nothing until a build has
    /// stored an existing path.
    /// </summary>
    private void btnPreview_Click(object sender, EventArgs e)
    {
        if (string.IsNullOrWhiteSpace(_lastReportPath) || !File.Exists(_lastReportPath))
        {
            return;
        }

        try
        {
            Process.Start(new ProcessStartInfo
            {
                FileName = _lastReportPath,
                UseShellExecute = true
            });
        }
        catch (Exception ex)
        {
            Mesaj.Show(this, ex.Message, "DOCX Açılamadı", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    private void btnPreviewPdf_Click(object sender, EventArgs e)
    {
        if (string.IsNullOrWhiteSpace(_lastPdfPath) || !File.Exists(_lastPdfPath))
        {
            return;
        }

        try
        {
            Process.Start(new ProcessStartInfo
            {
                FileName = _lastPdfPath,
                UseShellExecute = true
            });
        }
        catch (Exception ex)
        {
            Mesaj.Show(this, ex.Message, "PDF Açılamadı", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    /// <summary>
    /// Prefers the DOCX path and falls back to the PDF path, then opens that file's folder through
    /// the shell.
    /// </summary>
    private void btnOpenOutputFolder_Click(object sender, EventArgs e)
    {
        string target = !string.IsNullOrWhiteSpace(_lastReportPath) ? _lastReportPath : _lastPdfPath;
        if (string.IsNullOrWhiteSpace(target))
        {
            return;
        }

        try
        {
            string? folder = Path.GetDirectoryName(target);
            if (!string.IsNullOrWhiteSpace(folder))
            {
                Process.Start(new ProcessStartInfo
                {
                    FileName = folder,
                    UseShellExecute = true
                });
            }
        }
        catch (Exception ex)
        {
            Mesaj.Show(this, ex.Message, "Klasör Açılamadı", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    /// <summary>
    /// Saves the edits into the project even when the form is closed without building a report.
    /// </summary>
    private void ReportSetupForm_FormClosing(object? sender, FormClosingEventArgs e)
    {
        CaptureToProject();
    }

    /// <summary>
    /// Matches items case-insensitively by their string form, then tries FindStringExact; with no
    /// match, an editable combo takes the value as text, while a DropDownList combo keeps its
    /// selection.
    /// </summary>
    private static void SelectCombo(ComboBox combo, string value)
    {
        if (string.IsNullOrWhiteSpace(value))
        {
            return;
        }

        int index = -1;
        for (int i = 0; i < combo.Items.Count; i++)
        {
            if (string.Equals(Convert.ToString(combo.Items[i]), value, StringComparison.OrdinalIgnoreCase))
            {
                index = i;
                break;
            }
        }

        if (index < 0)
        {
            index = combo.FindStringExact(value);
        }

        if (index >= 0)
        {
            combo.SelectedIndex = index;
        }
        else if (combo.DropDownStyle != ComboBoxStyle.DropDownList)
        {
            combo.Text = value;
        }
    }

    /// <summary>
    /// Uses Turkish culture with at most three decimals, so 2.5 gives "2,5", 1.23456 gives "1,235"
    /// and 3 gives "3".
    /// </summary>
    private static string FormatDecimal(decimal value)
    {
        return value.ToString("0.###", CultureInfo.GetCultureInfo("tr-TR"));
    }

    /// <summary>
    /// Tries Turkish format first, so "2,5" gives 2.5; NumberStyles.Float allows no group
    /// separators, so "2.5" fails there and then parses under invariant culture. Blank or
    /// unreadable text gives 0, as does "1.234,5".
    /// </summary>
    private static decimal ParseDecimal(string text)
    {
        if (string.IsNullOrWhiteSpace(text))
        {
            return 0m;
        }

        text = text.Trim();

        if (decimal.TryParse(text, NumberStyles.Float, CultureInfo.GetCultureInfo("tr-TR"), out decimal trValue))
        {
            return trValue;
        }

        if (decimal.TryParse(text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out decimal invariantValue))
        {
            return invariantValue;
        }

        return 0m;
    }

    /// <summary>
    /// Releases the designer components only on an explicit dispose, then lets the base form
    /// release its own resources.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            components?.Dispose();
        }

        base.Dispose(disposing);
    }
}
