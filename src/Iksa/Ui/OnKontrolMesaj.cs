/*
 * Shows a modal pre-check dialog before an operation runs, built from a RaporOnKontrol result. A
 * clean result returns true with no UI. Otherwise a coloured badge marks errors or warnings-only,
 * and a summary gives the operation name and the error and warning counts. A read-only grid lists
 * the findings, with three extra columns when missing-data detail exists. The caller learns
 * whether the user chose the report button, which is the only way the method returns true for a
 * non-clean result.
 */
using QuadeLin.Cizim;
using QuadeLin.Ortak;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Iksa.Ui
{
    internal static class OnKontrolMesaj
    {
        /// <summary>
        /// Returns true at once for a clean check. Otherwise it returns true only when the dialog
        /// ends with DialogResult.Yes from the report button; the close button, Enter, Escape or
        /// the title-bar close all give false.
        /// </summary>
        public static bool Goster(IWin32Window sahip, string islem, RaporOnKontrol onKontrol)
        {
            if (onKontrol.Temiz) return true;

            // Any error, even with warnings alongside, picks the error caption and red badge;
            // warnings alone give the amber one.
            bool hataVar = onKontrol.HataSayisi > 0;
            // The using declaration disposes the form once ShowDialog returns, and that also
            // disposes the child controls added below.
            using var form = new Form
            {
                Text = OrtakDil.Metin(islem + BuildStrings.S271[0]),
                StartPosition = FormStartPosition.CenterParent,
                FormBorderStyle = FormBorderStyle.Sizable,
                MinimizeBox = false,
                MaximizeBox = false,
                ShowInTaskbar = false,
                ClientSize = new Size(760, 560),
                MinimumSize = new Size(640, 460),
                BackColor = Color.White,
                Font = new Font("Segoe UI", 9F)
            };
            var ust = new Label
            {
                Text = OrtakDil.Metin(hataVar ? BuildStrings.S272[0] : BuildStrings.S273[0]),
                ForeColor = Color.White,
                BackColor = hataVar ? Color.FromArgb(176, 38, 24) : Color.FromArgb(196, 120, 0),
                Font = new Font("Segoe UI", 10F, FontStyle.Bold),
                TextAlign = ContentAlignment.MiddleCenter,
                Location = new Point(16, 14),
                Size = new Size(150, 30)
            };
            // The summary joins three localized lines with the S274 separator. The middle line is
            // a format string that gets the localized operation name, the error count and the
            // warning count as its arguments, in that order.
            var ozet = new Label
            {
                AutoSize = false,
                Location = new Point(16, 56),
                Size = new Size(728, 150),
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
                Text = string.Join(
                    BuildStrings.S274[0],
                    OrtakDil.Metin(BuildStrings.S275[0]),
                    string.Format(
                        OrtakDil.Metin(BuildStrings.S276[0]),
                        OrtakDil.Metin(islem),
                        onKontrol.HataSayisi,
                        onKontrol.UyariSayisi),
                    OrtakDil.Metin(BuildStrings.S277[0]))
            };
            var baslik = new Label
            {
                Text = OrtakDil.Sec(BuildStrings.S278[0], BuildStrings.S278[1]),
                AutoSize = true,
                Location = new Point(16, 212),
                Font = new Font("Segoe UI", 9F, FontStyle.Bold)
            };
            // The grid runs from y 234 to 484 and is anchored on all sides, so it alone absorbs
            // resizing. The labels above keep their place, while the note and buttons ride the
            // bottom edge; the buttons end at 548 inside the 560 client height.
            var tablo = new DataGridView
            {
                Location = new Point(16, 234),
                Size = new Size(728, 250),
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AllowUserToResizeRows = false,
                RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                MultiSelect = false,
                BackgroundColor = Color.White,
                BorderStyle = BorderStyle.FixedSingle,
                EnableHeadersVisualStyles = false,
                AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells,
                ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing,
                GridColor = Color.Black,
                CellBorderStyle = DataGridViewCellBorderStyle.Single
            };
            tablo.ColumnHeadersDefaultCellStyle.BackColor = Color.White;
            tablo.ColumnHeadersDefaultCellStyle.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            tablo.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            tablo.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = OrtakDil.Metin(BuildStrings.S279[0]), Width = 80 });
            tablo.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = OrtakDil.Metin(BuildStrings.S280[0]), Width = 150 });
            // When findings carry missing-data detail the grid gets three more fill columns, and
            // the message column's weight drops from 100 to 40. The four fill columns then share
            // the width left after the fixed 80 and 150 columns in the ratio 40:22:28:28.
            bool eksikVerili = onKontrol.EksikVeriVar;
            tablo.Columns.Add(new DataGridViewTextBoxColumn
            {
                HeaderText = OrtakDil.Metin(BuildStrings.S281[0]),
                AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
                FillWeight = eksikVerili ? 40 : 100
            });
            if (eksikVerili)
            {
                tablo.Columns.Add(new DataGridViewTextBoxColumn
                {
                    HeaderText = OrtakDil.Metin(BuildStrings.S282[0]),
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
                    FillWeight = 22
                });
                tablo.Columns.Add(new DataGridViewTextBoxColumn
                {
                    HeaderText = OrtakDil.Metin(BuildStrings.S283[0]),
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
                    FillWeight = 28
                });
                tablo.Columns.Add(new DataGridViewTextBoxColumn
                {
                    HeaderText = OrtakDil.Metin(BuildStrings.S284[0]),
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
                    FillWeight = 28
                });
            }
            // OrderBy compares the underlying enum values of Seviye and is stable, so findings of
            // the same level keep their original order.
            foreach (OnKontrolBulgu bulgu in onKontrol.Bulgular.OrderBy(b => b.Seviye))
            {
                // Rows.Add returns the new row's index, which is used below to style the level
                // cell. The number of values matches the six or three columns built above, and
                // each layout takes its level text from its own string pair.
                int satir = eksikVerili
                    ? tablo.Rows.Add(
                        OrtakDil.Metin(bulgu.Seviye == OnKontrolSeviye.Hata
                            ? BuildStrings.S285[0] : BuildStrings.S286[0]),
                        OrtakDil.Metin(bulgu.Bolum),
                        OrtakDil.Metin(bulgu.Mesaj),
                        OrtakDil.Metin(bulgu.EksikAlan),
                        OrtakDil.Metin(bulgu.Neden),
                        OrtakDil.Metin(bulgu.Nereden))
                    : tablo.Rows.Add(
                        OrtakDil.Metin(bulgu.Seviye == OnKontrolSeviye.Hata
                            ? BuildStrings.S287[0] : BuildStrings.S288[0]),
                        OrtakDil.Metin(bulgu.Bolum),
                        OrtakDil.Metin(bulgu.Mesaj));
                // Only the level cell is styled, in the badge's red for Hata and amber for
                // anything else.
                tablo.Rows[satir].Cells[0].Style.ForeColor =
                    bulgu.Seviye == OnKontrolSeviye.Hata
                        ? Color.FromArgb(176, 38, 24)
                        : Color.FromArgb(196, 120, 0);
                tablo.Rows[satir].Cells[0].Style.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            }
            // Clears the grid's initial selection so no row appears highlighted when the dialog
            // opens.
            tablo.ClearSelection();
            var not = new Label
            {
                Text = OrtakDil.Metin(BuildStrings.S289[0]),
                ForeColor = Color.DimGray,
                Font = new Font("Segoe UI", 8F),
                AutoSize = false,
                Location = new Point(16, 490),
                Size = new Size(470, 18),
                Anchor = AnchorStyles.Left | AnchorStyles.Bottom
            };
            var rapor = new Button
            {
                Text = OrtakDil.Metin(BuildStrings.S290[0]),
                DialogResult = DialogResult.Yes,
                Size = new Size(140, 32),
                Location = new Point(16, 516),
                Anchor = AnchorStyles.Left | AnchorStyles.Bottom,
                FlatStyle = FlatStyle.System
            };
            var kapat = new Button
            {
                Text = OrtakDil.Metin(BuildStrings.S291[0]),
                DialogResult = DialogResult.Cancel,
                Size = new Size(120, 32),
                Location = new Point(624, 516),
                Anchor = AnchorStyles.Right | AnchorStyles.Bottom,
                BackColor = Color.FromArgb(30, 82, 150),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat
            };
            kapat.FlatAppearance.BorderSize = 0;
            form.Controls.AddRange(new Control[] { ust, ozet, baslik, tablo, not, rapor, kapat });
            // Enter and Escape both map to the close button, so a keystroke never picks the report
            // path; only a click on the Yes button does.
            form.AcceptButton = kapat;
            form.CancelButton = kapat;
            return form.ShowDialog(sahip) == DialogResult.Yes;
        }
    }
}
