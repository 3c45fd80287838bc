/*
 * Exports every entry in records2 to a folder the user picks, writing one tab-separated data file
 * per record from its Second recording plus one summary text file. The summary is built in a
 * StringBuilder: header lines first, then one line per record added inside the write loop, then
 * saved only after every record file has been written. File names come from SanitizeFileName2, and
 * UniqueFileName makes them unique against both this export's earlier names and files already in
 * the folder. Dispose releases ComponentContainer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Dialogs;
using OrtakDil = QuadeLin.Ortak.OrtakDil;

namespace GarbeRia
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// If any record write throws, the catch reports how many files were saved and no summary
        /// file is written; files already written stay on disk.
        /// </summary>
        private void ExportButtonClick(object sender, EventArgs e)
        {
            // An empty list stops here, before the folder dialog opens.
            if (records2.Count == 0)
            {
                ShowError(Resources.Messages.awr());
                return;
            }

            // A cancelled dialog or a blank path ends the export without writing anything.
            if (OutputFolderDialog.ShowDialog(this) != DialogResult.OK || string.IsNullOrWhiteSpace(OutputFolderDialog.SelectedPath)) return;
            string klasör = OutputFolderDialog.SelectedPath;
            int kaydedilen = 0;
            // This set is shared by every UniqueFileName call in the loop, and it ignores case, so
            // names differing only in letter case count as taken.
            HashSet<string> kullanılanAdlar = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            StringBuilder ozet = new StringBuilder();
            // True when any record's title starts with the Bfs() text, compared without case. It
            // picks the header line, the summary file name and whether the parameter block is
            // printed. Each record still takes its own branch in the loop.
            bool invHesaplandi = records2.Any(r => r.Title.StartsWith(Resources.Messages.Bfs(), StringComparison.OrdinalIgnoreCase));

            ozet.AppendLine(invHesaplandi ? Resources.Messages.Bhi() : Resources.Messages.BhI());
            ozet.AppendLine(Resources.Messages.BhJ() + records2.Count);
            // The report title box is parsed as a number, and the three lines appear only for a
            // positive value; for example, h = 10 also prints 2 and 15.
            if (TryParseNumber(ReportTitleBox.Text, out double h) && h > 0)
            {
                ozet.AppendLine(Resources.Messages.Bhj() + h.ToString(Resources.Messages.aO(), CS()));
                ozet.AppendLine(Resources.Messages.BhK() + (0.2 * h).ToString(Resources.Messages.aO(), CS()));
                ozet.AppendLine(Resources.Messages.Bhk() + (1.5 * h).ToString(Resources.Messages.aO(), CS()));
            }
            ozet.AppendLine(Resources.Messages.BhL() + scaleFactor.ToString(Resources.Messages.aO(), CS()));
            ozet.AppendLine(Resources.Messages.Bhl());

            // Every parameter in this block comes from records2[0] only, even when later records
            // hold other values.
            if (invHesaplandi && records2.Count > 0)
            {
                AnalysisResult2 sonuc = records2[0];
                ozet.AppendLine(Resources.Messages.BhM() + sonuc.Gamma.ToString(Resources.Messages.aO(), CS()));
                ozet.AppendLine(Resources.Messages.Bhm() + sonuc.Delta.ToString(Resources.Messages.aO(), CS()));
                ozet.AppendLine(Resources.Messages.BhN() + (sonuc.Title.Contains(Resources.Messages.BHM(), StringComparison.OrdinalIgnoreCase) ? Resources.Messages.BHN() : Resources.Messages.BHm()));
                ozet.AppendLine(Resources.Messages.Bhn() + sonuc.Gain.ToString(Resources.Messages.aO(), CS()));
                ozet.AppendLine(Resources.Messages.BhO() + sonuc.Cutoff.ToString(Resources.Messages.aO(), CS()) + Resources.Messages.Bho() + sonuc.Limit.ToString(Resources.Messages.aO(), CS()));
                ozet.AppendLine(Resources.Messages.BhP() + sonuc.Iterations);
                ozet.AppendLine(Resources.Messages.Bhp() + sonuc.Tolerance.ToString(Resources.Messages.aO(), CS()));
                ozet.AppendLine(Resources.Messages.BhQ() + sonuc.Order + Resources.Messages.Bfi() + sonuc.WindowSize);
                ozet.AppendLine(Resources.Messages.Bhq() + sonuc.Damping.ToString(Resources.Messages.aO(), CS()));
                ozet.AppendLine(Resources.Messages.BhR() + sonuc.MaxSamples);
                ozet.AppendLine(Resources.Messages.Bhr() + (sonuc.IsAutoScale ? Resources.Messages.Bhs() : Resources.Messages.BhS()));
                ozet.AppendLine(Resources.Messages.BhT() + (sonuc.UseSmoothing ? Resources.Messages.BhU() : Resources.Messages.Bht()));
                ozet.AppendLine(Resources.Messages.Bhu() + sonuc.Names.Count);
                // Names are numbered from 1.
                for (int i = 0; i < sonuc.Names.Count; i++) ozet.AppendLine(Resources.Messages.BhV() + (i + 1) + Resources.Messages.BgZ() + sonuc.Names[i]);
            }

            // The notes block appears only when no title starts with Bfs(). It shows how many
            // records have non-blank notes, then the total, then one line per such record.
            if (!invHesaplandi)
            {
                if (records2.Any(r => !string.IsNullOrWhiteSpace(r.Notes)))
                {
                    ozet.AppendLine(Resources.Messages.Bhv() + records2.Count(r => !string.IsNullOrWhiteSpace(r.Notes)) + Resources.Messages.Bfi() + records2.Count);
                    ozet.AppendLine(Resources.Messages.BhW());
                    foreach (AnalysisResult2 record in records2.Where(r => !string.IsNullOrWhiteSpace(r.Notes))) ozet.AppendLine(Resources.Messages.Bhw() + record.First.Name + Resources.Messages.BgZ() + record.Notes);
                }
            }

            // Peak values are added only while IsSpectrumValid holds.
            if (IsSpectrumValid)
            {
                ozet.AppendLine(Resources.Messages.BhX() + PeakAcceleration.ToString(Resources.Messages.aO(), CS()));
                ozet.AppendLine(Resources.Messages.Bhx() + PeakVelocity.ToString(Resources.Messages.aO(), CS()));
            }

            ozet.AppendLine();
            ozet.AppendLine(invHesaplandi ? Resources.Messages.aAJ() : Resources.Messages.aAI());

            try
            {
                foreach (AnalysisResult2 sonuc in records2)
                {
                    // The sanitized record name is the base of the data file name, not a
                    // subfolder.
                    string klasorAdi = SanitizeFileName2(sonuc.First.Name);
                    string dosyaAdi;

                    if (sonuc.Title.StartsWith(Resources.Messages.Bfs(), StringComparison.OrdinalIgnoreCase))
                    {
                        string etiket = sonuc.Title.Contains(Resources.Messages.BHM(), StringComparison.OrdinalIgnoreCase) ? Resources.Messages.BhH() : Resources.Messages.Bhg();
                        // A suffix is added only when scaleFactor exceeds 1.000001, so a factor of
                        // exactly 1 adds none. The invariant culture keeps the number text in the
                        // file name the same under any UI culture.
                        string olcekEki = scaleFactor > 1.000001 ? Resources.Messages.Bhh() + scaleFactor.ToString(Resources.Messages.gd(), CultureInfo.InvariantCulture) : Resources.Messages.ai();
                        dosyaAdi = klasorAdi + Resources.Messages.El() + etiket + olcekEki + Resources.Messages.HA();
                    }
                    else
                    {
                        string carpan = sonuc.Beta.ToString(Resources.Messages.gd(), CultureInfo.InvariantCulture);
                        dosyaAdi = klasorAdi + Resources.Messages.BhG() + carpan + Resources.Messages.HA();
                    }

                    // The name returned here is the one written and also the one recorded in this
                    // record's summary line.
                    dosyaAdi = UniqueFileName(dosyaAdi, kullanılanAdlar, klasör);
                    WriteAccelerationFile(Path.Combine(klasör, dosyaAdi), sonuc.Second);
                    // The counter rises only after a file has been written in full, so the error
                    // message counts only finished files.
                    kaydedilen++;

                    if (sonuc.Title.StartsWith(Resources.Messages.Bfs(), StringComparison.OrdinalIgnoreCase))
                    {
                        ozet.AppendLine(sonuc.First.Name + Resources.Messages.BgZ() + sonuc.Title + Resources.Messages.BgZ() + sonuc.SampleCount + Resources.Messages.BgZ() + (sonuc.IsEnabled ? Resources.Messages.Bep() : Resources.Messages.BhY()) + Resources.Messages.BgZ() + sonuc.Tension.ToString(Resources.Messages.aO(), CS()) + Resources.Messages.BgZ() + sonuc.Label + Resources.Messages.BgZ() + sonuc.Spacing.ToString(Resources.Messages.aO(), CS()) + Resources.Messages.BgZ() + sonuc.Threshold.ToString(Resources.Messages.aO(), CS()) + Resources.Messages.BgZ() + dosyaAdi);
                    }
                    else
                    {
                        ozet.AppendLine(sonuc.First.Name + Resources.Messages.BgZ() + sonuc.Alpha.ToString(Resources.Messages.aO(), CS()) + Resources.Messages.BgZ() + sonuc.Beta.ToString(Resources.Messages.aO(), CS()) + Resources.Messages.BgZ() + (sonuc.Enabled ? Resources.Messages.Bhy() : Resources.Messages.BCW()) + Resources.Messages.BgZ() + dosyaAdi);
                    }
                }

                string ozetDosyasi = invHesaplandi ? Resources.Messages.Bhz() : Resources.Messages.BhZ();
                // The summary passes through OrtakDil.Metin and is saved as UTF-8 with a
                // byte-order mark.
                File.WriteAllText(Path.Combine(klasör, ozetDosyasi), OrtakDil.Metin(ozet.ToString()), new UTF8Encoding(true));

                statusLabel.Text = Lang.Translate(kaydedilen + Resources.Messages.BIA());
                MessageDialogs.ShowMessage(this, Lang.Translate(kaydedilen + Resources.Messages.BIa() + klasör + Resources.Messages.BIB() + (invHesaplandi ? Resources.Messages.Bhz() : Resources.Messages.BhZ()) + Resources.Messages.BIb()), Lang.Translate(Resources.Messages.aOL()), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                // ex.Message is shown together with the number of files saved before the failure.
                MessageDialogs.ShowMessage(this, Lang.Translate(Resources.Messages.BIC() + kaydedilen + Resources.Messages.E() + ex.Message), Lang.Translate(Resources.Messages.aOL()), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private static void WriteAccelerationFile(string yol, SeismicRecord kayit)
        {
            // Only pairs present in both lists are written, and extra entries in the longer list
            // are dropped. Fewer than two pairs throws, which ends the caller's loop.
            int n = Math.Min(kayit.Samples.Count, kayit.Readings.Count);
            if (n < 2) throw new InvalidOperationException(Resources.Messages.aWx());
            // An existing file is overwritten. It is saved as UTF-8 without a byte-order mark,
            // unlike the summary file.
            using (StreamWriter writer = new StreamWriter(yol, false, new UTF8Encoding(false)))
            {
                writer.WriteLine(Resources.Messages.BIc());
                writer.WriteLine(Resources.Messages.BID() + kayit.Name);
                writer.WriteLine(Resources.Messages.BId() + n.ToString(CultureInfo.InvariantCulture) + Resources.Messages.BIE() + kayit.Depth.ToString(Resources.Messages.cS(), CultureInfo.InvariantCulture) + Resources.Messages.Bcl());
                writer.WriteLine(Resources.Messages.BIe());
                for (int i = 0; i < n; i++)
                {
                    writer.Write(kayit.Samples[i].ToString(Resources.Messages.cS(), CultureInfo.InvariantCulture));
                    writer.Write('\t');
                    // Each reading is divided by 9.807 before it is written; for example, 19.614
                    // becomes 2.
                    writer.WriteLine((kayit.Readings[i] / 9.807).ToString(Resources.Messages.cS(), CultureInfo.InvariantCulture));
                }
            }
        }

        private static string SanitizeFileName2(string ad)
        {
            // A null or blank name gets the BDR() fallback.
            if (string.IsNullOrWhiteSpace(ad)) return Resources.Messages.BDR();
            char[] geçersiz = Path.GetInvalidFileNameChars();
            // Each character that Path.GetInvalidFileNameChars lists is replaced with '_'.
            string temiz = new string(ad.Select(c => geçersiz.Contains(c) ? '_' : c).ToArray());
            // Surrounding whitespace and trailing dots are removed, so "Run. " becomes "Run". A
            // name made only of dots and spaces falls back to BDR().
            temiz = temiz.Trim().TrimEnd('.');
            return string.IsNullOrWhiteSpace(temiz) ? Resources.Messages.BDR() : temiz;
        }

        private static string UniqueFileName(string dosyaAdi, HashSet<string> kullanilanlar, string klasor)
        {
            string aday = dosyaAdi;
            string baz = Path.GetFileNameWithoutExtension(dosyaAdi);
            string uzanti = Path.GetExtension(dosyaAdi);
            int i = 2;
            // Add returns false for a name already claimed in this export, and File.Exists catches
            // names already on disk. A candidate is added to the set before the disk check, so a
            // name found on disk stays claimed.
            while (!kullanilanlar.Add(aday) || File.Exists(Path.Combine(klasor, aday)))
            {
                // Each candidate is rebuilt from the original base name with the next counter,
                // starting at 2, so suffixes never pile up.
                aday = baz + Resources.Messages.El() + (i++) + uzanti;
            }
            return aday;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only on an explicit dispose; a null container is skipped, and the base call
                // always runs.
                ComponentContainer?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
