/*
 * Exports the kinematic envelope curves held in currentResult to a semicolon-separated text file,
 * and handles the panel's button actions. KazikKinematikZarflari turns each full-length series
 * into depth/value pairs, and KazikZarfDosyasiYaz writes them with translated comment lines.
 * OnResultsClick packs the selected record and the layers into an Experiment for a modal form.
 * EnsureRunButton adds a button at runtime whose handler OnEnvelopeClick does the following: it
 * computes spectra for ground motions within a period window scaled by the fundamental period,
 * lets the user pick candidates, checks the chosen records in ReportSectionList, and stores
 * SelectedProjectPath and SelectedRecordNames, which BuildSelectionStatus later compares with
 * records2. The remaining helpers build record captions, bitmap cache keys and spectrum hash keys.
 */
using QuadeLin.Cizim;
using Dialogs;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;
using System.Windows.Forms;

namespace GarbeRia;

public partial class MainForm
{
    // -- KAZIK KİNEMATİK ZARF DIŞA AKTARMA ---------------------------------
    public IReadOnlyList<KazikZarfKaydi> KazikKinematikZarflari(out double adimM, out string tanim)
    {
        // The out values are reset first, so an early return gives 0, an empty description and an
        // empty list when there is no result or fewer than 2 samples.
        adimM = 0; tanim = string.Empty;
        var zarf = currentResult;
        var sonuc = new List<KazikZarfKaydi>();
        if (zarf == null || zarf.Samples.Count < 2) return sonuc;
        adimM = zarf.AverageValue;
        tanim = $"Kazık cskazikplus Deniz Kaya 1990 kinematik ivme zarfı — {zarf.Count}-n noktada, Zt={zarf.MinValue:F2}, {zarf.MaxValue:F2} m arasında, adım={zarf.AverageValue:F1} m; derinlik yüzdesi={zarf.Threshold:F2} (tepe=0,alt=dmax/100).";
        // Only named series whose length equals Samples are exported; each point pairs a depth
        // with value/100, e.g. 45 becomes 0.45, and NaN becomes 0.
        foreach (var g in zarf.SamplesByName)
            if (g.Value.Count == zarf.Samples.Count)
            {
                var noktalar = new List<(double, double)>(g.Value.Count);
                for (int k = 0; k < g.Value.Count; k++)
                    noktalar.Add((zarf.Samples[k], double.IsNaN(g.Value[k]) ? 0.0 : g.Value[k] / 100.0));
                sonuc.Add(new KazikZarfKaydi(g.Key, noktalar));
            }
        // Highs is added last under a fixed name, by the same rules, and only when it has more
        // than one point.
        if (zarf.Highs.Count == zarf.Samples.Count && zarf.Highs.Count > 1)
        {
            var ort = new List<(double, double)>(zarf.Highs.Count);
            for (int k = 0; k < zarf.Highs.Count; k++)
                ort.Add((zarf.Samples[k], double.IsNaN(zarf.Highs[k]) ? 0.0 : zarf.Highs[k] / 100.0));
            sonuc.Add(new KazikZarfKaydi("Min–max ortalaması", ort));
        }
        return sonuc;
    }

    // CSV başlıkları sabit; yalnızca # ile başlayan açıklama satırları dile göre çevrilir.
    public int KazikZarfDosyasiYaz(string yol)
    {
        // Returns the number of series written; 0 means no file was written.
        var zarflar = KazikKinematikZarflari(out var adim, out var tanim);
        if (zarflar.Count == 0) return 0;
        // The rows follow the first series' depths, and a shorter series is padded with 0.0.
        var r = zarflar[0].Noktalar;
        if (r.Count < 2) return 0;
        var sb = new StringBuilder();
        sb.AppendLine("# Kazık kinematik ivme zarfı — geoteknik.example");
        sb.AppendLine("# Deniz Kaya (1990, UİDT?NSAYO) — GetStudioAkilliSismik akilli-tasarim-spektrumu");
        sb.AppendLine("# " + tanim);
        sb.AppendLine(Resources.Messages.BOL() + adim.ToString("F1", CultureInfo.InvariantCulture) + Resources.Messages.BCP());
        sb.AppendLine("# z(m) boyu giriş, zeminDinamiği.e kesme dalga hızı profiliyle");
        sb.AppendLine("z_m,Yuzeysel_alpha,Tepe,Orta,Alt");
        sb.AppendLine(Resources.Messages.BOm());
        sb.Append("z_m");
        // Semicolons, spaces and tabs in the series names are replaced so a name cannot split a
        // column.
        foreach (var k in zarflar) sb.Append(';').Append(k.Ad.Replace(';', ',').Replace(' ', '_').Replace('\t', '_'));
        sb.AppendLine();
        for (int i = 0; i < r.Count; i++)
        {
            // The invariant culture keeps '.' as the decimal separator; depths use F2 and values
            // use F4.
            sb.Append(r[i].Item1.ToString("F2", CultureInfo.InvariantCulture));
            foreach (var k in zarflar)
            {
                double deger = i < k.Noktalar.Count ? k.Noktalar[i].Item2 : 0.0;
                sb.Append(';').Append(deger.ToString("F4", CultureInfo.InvariantCulture));
            }
            sb.AppendLine();
        }
        // Açıklama satırları (# ile başlayan) etkin dile çevrilir.
        var satirlar = sb.ToString().Split('\n');
        for (int i = 0; i < satirlar.Length; i++)
            if (satirlar[i].StartsWith("# ", StringComparison.Ordinal))
                satirlar[i] = "# " + QuadeLin.Ortak.OrtakDil.Metin(satirlar[i].Substring(2, satirlar[i].Length - 2).TrimEnd('\r')) + (satirlar[i].EndsWith('\r') ? "\r" : "");
        // Written as UTF-8 with a byte-order mark.
        File.WriteAllText(yol, string.Join('\n', satirlar), new UTF8Encoding(encoderShouldEmitUTF8Identifier: true));
        return zarflar.Count;
    }

    private static string PickEnglishText(string turkish, string english) => Lang.IsEnglish ? english : turkish;

    private void OnAboutClick(object? sender, EventArgs e)
    {
        using var exportForm = new ExportForm();
        exportForm.ShowDialog(this);
    }

    private void OnResultsClick(object? sender, EventArgs e)
    {
        // The dialog needs loaded data and at least one layer.
        if (!HasData || Layers.Count == 0)
        {
            MessageDialogs.ShowMessage(this, PickEnglishText("Saha donusum raporu icin gecerli bir or. deney/olcum kaydi bulunmuyor.", "There is no valid Vs (VUE/DHS) measurement record to be included in site requalification calibration."), PickEnglishText("Saha Donusum Raporu / Dayaniklik-Nem-Yukleme diyagnostigi", "Site Requalification Method Calibration Report / BTAA Test-Based Diagnostic"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        // The selected record may be null; then the title is empty and the depth and span are NaN.
        var record = GetSelectedRecord();
        var experiment = new Experiment();
        experiment.Tolerance = double.NaN;
        experiment.Scale = 1.0;
        // NaN stands for a control that is not present.
        experiment.Offset = PrintScaleInput != null ? (double)PrintScaleInput.Value : double.NaN;
        experiment.Delay = 5.0;
        experiment.Options = ManualRadio != null && ManualRadio.Checked ? ResponseMode.Manual : ResponseMode.Automatic;
        experiment.Source = DefaultStyles.Standard;
        experiment.Limit = CurveSmoothingBox != null ? (double)CurveSmoothingBox.Value : double.NaN;
        experiment.Gain = IterationLimitBox != null ? (double)IterationLimitBox.Value : double.NaN;
        experiment.Title = record == null ? string.Empty : (string.IsNullOrWhiteSpace(record.Code) ? record.Name : record.Code);
        experiment.Bias = record?.Depth ?? double.NaN;
        // The span runs from the first sample to the last, e.g. samples from 0 to 30 give 30.
        experiment.Weight = record != null && record.Samples.Count > 1 ? record.Samples[^1] - record.Samples[0] : double.NaN;
        experiment.IsEnabled = Lang.IsEnglish;
        // One Measurement is added per layer, in the order of Layers.
        foreach (var layer in Layers)
        {
            var measurement = new Measurement();
            measurement.Label = layer.GetTag();
            measurement.Lower = layer.GetThickness();
            measurement.Upper = layer.GetAttenuation();
            measurement.Step = layer.GetVelocity();
            measurement.Scale = GetSummaryValueOrFallback(layer).GetValueOrDefault(double.NaN);
            experiment.Samples.Add(measurement);
        }
        using var seismicForm = new SeismicForm(experiment);
        seismicForm.ShowDialog(this);
    }

    private SeismicRecord? GetSelectedRecord()
    {
        // Prefers the selected item and falls back to the first checked item; returns null when
        // that name is not in entriesByName.
        string? name = (PrintSectionList as ListBox)?.SelectedItem?.ToString();
        if (string.IsNullOrWhiteSpace(name) && PrintSectionList != null && PrintSectionList.CheckedItems.Count > 0)
            name = PrintSectionList.CheckedItems[0]?.ToString();
        return !string.IsNullOrWhiteSpace(name) && entriesByName.TryGetValue(name, out var record) ? record : null;
    }

    private void EnsureRunButton()
    {
        // Runs once: it returns if the button exists or a host control is missing, then shrinks
        // the list by 34 px (at least 90 px remain) to fit the 28 px button placed 4 px below it.
        if (StartAnalysisButton != null || ReportHeaderGroup == null || ReportSectionList == null) return;

        ReportSectionList.Height = Math.Max(90, ReportSectionList.Height - 34);
        StartAnalysisButton = new Button
        {
            Text = Lang.T($"Bu hedef spektrumunu iyileştir: RSM-şişirme-altıı (ASCE 41) — {11} fazı"),
            Location = new Point(ReportSectionList.Left, ReportSectionList.Bottom + 4),
            Size = new Size(ReportSectionList.Width, 28),
            Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
            Font = new Font(Resources.Messages.k(), 9F, FontStyle.Bold),
            ForeColor = Color.FromArgb(31, 78, 121)
        };
        StartAnalysisButton.Click += OnEnvelopeClick;
        ReportHeaderGroup.Controls.Add(StartAnalysisButton);
        StartAnalysisButton.BringToFront();
    }

    private void OnEnvelopeClick(object? sender, EventArgs e)
    {
        var session = new ComparisonSession();
        if (targetSpectrum == null)
        {
            ShowError("Devam etmek için hedef spektrumu yüklenmemiş.");
            return;
        }

        // A positive, finite fundamental period is required in ReportTitleBox.
        if (!TryParseNumber(ReportTitleBox.Text, out var periyot) || !double.IsFinite(periyot) || periyot <= 0)
        {
            ShowError("Önce geçerli baba periyotu (s) girin.");
            return;
        }

        // The multipliers default to 0.2 and 1.5, and an invalid pair resets both; e.g. a 0.8 s
        // period gives a window of 0.16–1.2 s.
        double tMin = CacheSizeInput != null ? (double)CacheSizeInput.Value : 0.2;
        double tMax = LogLimitInput != null ? (double)LogLimitInput.Value : 1.5;
        if (!(tMin > 0) || !(tMax > tMin))
        {
            tMin = 0.2;
            tMax = 1.5;
        }

        double pMin = tMin * periyot;
        double pMax = tMax * periyot;
        session.Target = targetSpectrum;
        // The window must lie within the target's period range, with a tolerance of 1e-10.
        if (pMin < session.Target.Periods.Min() - 1e-10 || pMax > session.Target.Periods.Max() + 1e-10)
        {
            ShowError($"Seçilen [{FormatValue2(pMin)}, {FormatValue2(pMax)}] s T-şişirme aralığı, hedef spektrum üzerinde kontrol edilmiş periyotların dışında.");
            return;
        }

        var periods = BuildPeriodGridBetween(session.Target, pMin, pMax);
        var targetValues = periods.Select(session.TargetValueAt).ToArray();
        bool paired = IsSecondMode;
        var candidates = new List<Bounds>();
        session.Groups = new List<SeismicRecord[]>();
        UseWaitCursor = true;
        try
        {
            // In paired mode the markers are rebuilt when empty, and each pair's two spectra are
            // combined through ComputeMagnitudes; otherwise each ground motion becomes one
            // candidate with a Spread taken from alphaList.
            if (paired)
            {
                if (markers.Count == 0)
                    RefreshPairs(false);
                foreach (var pair in markers)
                {
                    var firstSpectrum = ComputeRecordSpectrum(pair.Start, periods, session.Target.DampingPercent);
                    var secondSpectrum = ComputeRecordSpectrum(pair.End, periods, session.Target.DampingPercent);
                    var bounds = new Bounds();
                    bounds.Title = string.Concat(pair.Start.Name, Resources.Messages.Bfi(), pair.End.Name);
                    bounds.Subtitle = BuildRecordCaption(pair.Start);
                    bounds.Values = ComputeMagnitudes(firstSpectrum, secondSpectrum).ToArray();
                    candidates.Add(bounds);
                    // session.Groups stays index-aligned with candidates, so the dialog's indices
                    // map back to records through GroupAt.
                    session.Groups.Add(new[] { pair.Start, pair.End });
                }
            }
            else
            {
                foreach (var record in groundMotions)
                {
                    var spectrum = ComputeRecordSpectrum(record, periods, session.Target.DampingPercent);
                    var bounds = new Bounds();
                    bounds.Title = record.Name;
                    bounds.Subtitle = BuildRecordCaption(record);
                    bounds.Values = spectrum.ToArray();
                    bounds.Spread = alphaList.Bul(record.Name);
                    candidates.Add(bounds);
                    session.Groups.Add(new[] { record });
                }
            }
        }
        finally
        {
            UseWaitCursor = false;
        }

        // Fewer than two candidates aborts the run; the message depends on the mode.
        if (candidates.Count < 2)
        {
            ShowError(paired ? "Nihai hedef başvuru ölçümü bulunmadığından RSM algoritması çalıştırılamaz." : "RSM-şişirme-altıı algoritması en az iki ölçülü kayıt ile çalışır.");
            return;
        }

        string description = $"{FormatValue2(pMin)}, {FormatValue2(pMax)} s ({FormatValue2(tMin)}–{FormatValue2(tMax)} · T)";
        // The dialog gets 1.3 in paired mode and 1.0 otherwise.
        using var dialog = new EnvelopeSelectionDialog(candidates, periods.ToArray(), targetValues, paired ? 1.3 : 1.0, paired, description);
        if (ReportFormatCombo.SelectedIndex == 0)
            AppendStatus("LCP-LGP algoritması hazırlanıyor...");
        // Cancelling or selecting nothing leaves the checks and the stored selection untouched.
        if (dialog.ShowDialog(this) != DialogResult.OK || dialog.SelectedIndices.Length == 0) return;
        // The HashSet collapses a record that appears in several chosen groups.
        var chosen = new HashSet<SeismicRecord>(dialog.SelectedIndices.SelectMany(session.GroupAt));
        // Every item that is a chosen record is checked and all other items are unchecked.
        for (int i = 0; i < ReportSectionList.Items.Count; i++)
            ReportSectionList.SetItemChecked(i, ReportSectionList.Items[i] is SeismicRecord item && chosen.Contains(item));
        SelectedProjectPath = dialog.Summary;
        // The ordinal name set is what BuildSelectionStatus compares against later.
        SelectedRecordNames = new HashSet<string>(chosen.Select(record => record.Name), StringComparer.Ordinal);
        ResetResults();

        InfoLabel.Text = Lang.T($"Üretici: kayıt ({dialog.SelectedIndices.Length} adet — en takım {(paired ? "merkezi ölçülü hedef skoruna" : "genliği yerel hedefe uydurulmuş kabul/ret-toplam")}) seçildi ve yeni uygun referans seçenekleri üretildi.");

        var report = new StringBuilder();
        report.AppendLine("En takımulama olarak secilen RSM ayarları:");
        report.AppendLine(dialog.Summary);
        report.AppendLine();
        // Each line indexes into candidates and calls Scores() for the score.
        foreach (var index in dialog.SelectedIndices) report.AppendLine($"- {candidates[index].Title} — korelasyon={dialog.Scores()[index]}{Resources.Messages.CB()}");
        AppendStatus(report.ToString());
        AppendLogEntry("RSM-şişirme-altıı bitti", dialog.Summary);
        RefreshResultsView();
    }

    private string? BuildSelectionStatus()
    {
        if (string.IsNullOrWhiteSpace(SelectedProjectPath) || SelectedRecordNames == null)
            return null;
        // Ordinal set equality on the first record names, so order and duplicates do not matter.
        var currentNames = new HashSet<string>(records2.Select(result => result.First.Name), StringComparer.Ordinal);
        bool sameSelection = currentNames.SetEquals(SelectedRecordNames);
        return SelectedProjectPath + (sameSelection ? " / algoritma nihai hedef" : " / HedefAlgoritma secerdanAddress kayitlari");
    }

    private static string BuildRecordCaption(SeismicRecord record)
    {
        // When Code is an existing .vfpy file, its second line is used as the header; any I/O
        // error is swallowed and leaves the header null.
        string? headerLine = null;
        try
        {
            if (!string.IsNullOrWhiteSpace(record.Code)
                && File.Exists(record.Code)
                && string.Equals(Path.GetExtension(record.Code), ".vfpy", StringComparison.OrdinalIgnoreCase))
                headerLine = File.ReadLines(record.Code).Skip(1).FirstOrDefault();
        }
        catch { headerLine = null; }
        return PortfolioSelector.ExtractSymbol(string.IsNullOrWhiteSpace(record.Code) ? record.Name : Path.GetFileName(record.Code), headerLine);
    }

    private void DisposeBitmapCache()
    {
        // Every cached bitmap is disposed before the cache is cleared.
        foreach (var bitmap in bitmapCache2.Values) bitmap.Dispose();
        bitmapCache2.Clear();
    }

    /// <summary>
    /// The key joins the size (each side at least 1) with the identity hash of the result, so a
    /// different instance with equal content gets its own key.
    /// </summary>
    private string BuildBitmapCacheKey(Rectangle bounds, AnalysisResult3 result) => $"{Math.Max(1, bounds.Width)}x{Math.Max(1, bounds.Height)}:{RuntimeHelpers.GetHashCode(result)}";

    private void ResetDefaultSelections()
    {
        // The font combo picks its second item when one exists; the layout combo is set to index 1
        // only when it has at least two items.
        if (FontCombo != null && FontCombo.Items.Count > 0) FontCombo.SelectedIndex = Math.Min(1, FontCombo.Items.Count - 1);
        if (PrintSheetPresetCombo != null && PrintSheetPresetCombo.Items.Count > 0) PrintSheetPresetCombo.SelectedIndex = 0;
        if (PrintSheetLayoutCombo != null && PrintSheetLayoutCombo.Items.Count > 1) PrintSheetLayoutCombo.SelectedIndex = 1;
        SyncSiteList();
        RefreshResultGrid3();
    }

    private string ComputeSpectrumHash(SeismicRecord record, TargetSpectrumDefinition target)
    {
        var hash = new HashCode();
        // Periods are rounded to 12 decimals before hashing, so tiny floating-point differences do
        // not change the key.
        foreach (double period in target.Periods)
            hash.Add(Math.Round(period, 12));
        int periodHash = hash.ToHashCode();
        string format = Resources.Messages.CT();
        // The key combines the record's identity hash, offset count, depth, damping, period count
        // and the period hash.
        return $"{RuntimeHelpers.GetHashCode(record)}:{record.Offsets.Count}:{record.Depth.ToString(format)}:{target.DampingPercent.ToString(format)}:{target.Periods.Count}:{periodHash}";
    }
}
