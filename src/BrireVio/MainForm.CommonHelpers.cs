/*
 * Helpers for the main form: they refresh the window title and status text from the current file
 * path and dirty flag, and read grid and text values leniently, falling back to 0, 0m or false
 * instead of throwing. They also clamp numeric entries, strip file names, handle the logout menu
 * action, rebuild the dashboard tab and dispose components. Logout needs the form to close and be
 * disposed before the license logout and the optional credential deletion run.
 */
using System;
using BrireVio.Models;
using System.Globalization;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Drawing;
using QuadeLin.Ortak;
using QuadeLin.Cizim;
using Iksa.Ui;
using ZeminIyilestirme.Ui;
using KazikTemelleri.Ui;
using VeriRaporu.Ui;
using GarbeRia;

namespace BrireVio
{
    public partial class MainForm : Form
    {
        private void UpdateWindowTitle()
        {
            // Without a saved path the name "Yeni Proje" is used; otherwise it is the file name
            // without extension.
            var project = _currentFilePath is null ? "Yeni Proje" : Path.GetFileNameWithoutExtension(_currentFilePath);
            // For a path ending in "Site.gp" with _dirty set, the title becomes "GeoteknikPro
            // Studio – Site *".
            Text = $"GeoteknikPro Studio – {project}{(_dirty ? " *" : string.Empty)}";
            // Only the default name goes through OrtakDil.Metin; a real file name is shown as it
            // is.
            statusProject.Text = _currentFilePath is null ? OrtakDil.Metin(project) : project;
            // This runs on every title refresh, so _gorselKuyrugu.Tara is called each time the
            // title changes.
            _gorselKuyrugu.Tara(_project);
        }

        private string NextBoreholeName()
        {
            return SondajAdlandirma.Varsayilan(_project);
        }

        private bool IsEmptyRow(DataGridViewRow row)
        {
            // The delete column is skipped so that its value alone never makes a row count as
            // filled; every other cell must be null or whitespace.
            return row.Cells.Cast<DataGridViewCell>()
                .Where(cell => cell.OwningColumn != colSptDelete)
                .All(cell => cell.Value is null || string.IsNullOrWhiteSpace(Convert.ToString(cell.Value, CultureInfo.CurrentCulture)));
        }

        /// <summary>
        /// Unparsable input gives 0, so "abc" and "0" cannot be told apart.
        /// </summary>
        private static int ParseInt(object? value)
            => int.TryParse(Convert.ToString(value, CultureInfo.CurrentCulture), NumberStyles.Integer, CultureInfo.CurrentCulture, out var result) ? result : 0;

        /// <summary>
        /// NumberStyles.Any also accepts currency symbols, group separators and parentheses.
        /// </summary>
        private static decimal ParseDecimal(object? value)
            => decimal.TryParse(Convert.ToString(value, CultureInfo.CurrentCulture), NumberStyles.Any, CultureInfo.CurrentCulture, out var result) ? result : 0m;

        /// <summary>
        /// Only a boxed true returns true; a string such as "true" returns false.
        /// </summary>
        private static bool ParseBool(object? value)
            => value is bool b && b;

        private static void SetNumeric(NumericEntry control, decimal value)
        {
            // The value is clamped first, so 150 on a control with Maximum 100 is stored as 100.
            control.Value = Math.Min(control.Maximum, Math.Max(control.Minimum, value));
        }

        /// <summary>
        /// In a culture with a dot separator, "41,5" fails the first parse, becomes "41.5" and
        /// parses invariantly to 41.5.
        /// </summary>
        private static bool TryParseCoordinate(string text, out decimal result)
            => decimal.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out result)
                || decimal.TryParse(text.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out result);

        /// <summary>
        /// Invalid characters are dropped rather than replaced, and the result can be empty.
        /// </summary>
        private static string MakeSafeFileName(string value)
            => new string(value.Where(character => !Path.GetInvalidFileNameChars().Contains(character)).ToArray()).Trim();

        private async void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        private void hesaptanÇıkışYapToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var chkArac = new TaskDialogVerificationCheckBox(OrtakDil.Metin("Kayıtlı mail ve şifre de silinsin"), false);

            var sayfa = new TaskDialogPage
            {
                Caption = OrtakDil.Metin("Çıkış"),     
                Heading = OrtakDil.Metin("Çıkış yapılsın mı?"),
                Icon = TaskDialogIcon.Information,
                Buttons =
                {
                    TaskDialogButton.Yes,
                    TaskDialogButton.No
                },
                Verification = chkArac
            };


            var res = TaskDialog.ShowDialog(this, sayfa, TaskDialogStartupLocation.CenterOwner);
            if (res == TaskDialogButton.Yes)
            {
                // With no license object the dialog answer is ignored and the form stays open.
                if (_lisans is null) return;
                // The reference is kept locally because the logout below runs after the form has
                // closed.
                var lisans = _lisans;
                Close();

                // If closing was cancelled the form is not disposed, so logout and credential
                // deletion are skipped.
                if (!IsDisposed) return;
                
               // The async logout runs on the thread pool while this thread blocks until it
               // finishes.
               Task.Run(lisans.LogoutAsync).GetAwaiter().GetResult();


                if (chkArac.Checked)
                {
                    // kayıtlı kullanıcı silinecek
                    try
                    {
                        var kimlikYolu = LoadingManager.Login.RememberFile();
                        if (File.Exists(kimlikYolu)) File.Delete(kimlikYolu);
                    }
                    catch { }
                }
            }           
        }

        private void InitializeDashboardModule()
        {

            // The previous panel is disposed and the tab cleared, so repeated calls never stack
            // panels.
            _dashboardModul?.Dispose();
            tabDashBoard.Controls.Clear();

            _dashboardModul = new DashBoard.DashboardPanel
            {
                Dock = DockStyle.Fill,
            };

            tabDashBoard.Controls.Add(_dashboardModul);

            if (_lisans != null)
                _dashboardModul.LisansBilgisiniGoster(_lisans.Info);
            

            // The report load is not awaited and gets _lisans even when it is null.
            _ = _dashboardModul.RaporlariYukleAsync(_lisans);
        }

        protected override void Dispose(bool disposing)
        {
            // Components are disposed only on an explicit Dispose, not during finalization.
            if (disposing)
            {
                components?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
