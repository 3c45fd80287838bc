/*
 * Checks the computations of the seismic site-response workbench by calling its static methods
 * directly, without opening its window. The only exception is the last test, which builds the
 * embedded form. Expected values are small hand-checkable cases, such as a unit sine, a constant
 * acceleration or two-point series. Exported workbooks and documents are written to the temp
 * folder under GUID names, reopened as zip archives to inspect their XML parts, and deleted in
 * finally blocks. Import tests pass sample lines to the static format detector and parser of the
 * workbench main form.
 */
using System.IO.Compression;
using Dialogs;
using GarbeRia;
using Xunit;

namespace BrireVio.Tests;

/// <summary>Seismic site-response workbench: the computations the jobs run on.</summary>
[Collection("Genel")]
public class GarbeRiaTests
{
    [Fact]
    public void TargetSpectrum_Tbdy2018_HasRampPlateauAndDecay()
    {
        // With arguments 1.0 and 0.5, the corners are 0.2·0.5/1.0 = 0.1 s and 0.5/1.0 = 0.5 s.
        var (ta, tb) = SismikTasarimSpektrumu.Koseler(1.0, 0.5);
        Assert.Equal(0.1, ta, 9);
        Assert.Equal(0.5, tb, 9);
        // The ramp starts at 0.4 of the plateau at T = 0, the plateau is 1.0 between the corners,
        // and beyond TB the ordinate decays as 0.5/T, giving 0.5 at 1 s.
        Assert.Equal(0.4, SismikTasarimSpektrumu.TbdySa(0.0, 1.0, 0.5), 9);
        Assert.Equal(1.0, SismikTasarimSpektrumu.TbdySa(0.3, 1.0, 0.5), 9);
        Assert.Equal(0.5, SismikTasarimSpektrumu.TbdySa(1.0, 1.0, 0.5), 9);

        var (t, sa) = SismikTasarimSpektrumu.Uret(1.0, 0.5);
        Assert.Equal(t.Count, sa.Count);
        // Periods must be strictly increasing from one point to the next.
        Assert.True(t.Zip(t.Skip(1), (a, b) => b > a).All(x => x));
        // The highest ordinate is the plateau, equal to the first argument.
        Assert.Equal(1.0, sa.Max(), 9);
    }

    [Fact]
    public void ResponseSpectrum_ShortPeriodFollowsPga_ResonanceAmplifies()
    {
        const double dt = 0.01;
        // 2000 samples at 0.01 s give 20 s of a 1 Hz sine with unit amplitude.
        var accel = Enumerable.Range(0, 2000).Select(i => Math.Sin(2 * Math.PI * 1.0 * i * dt)).ToList();
        // A nearly rigid 0.02 s oscillator and a 1.0 s oscillator that resonates with the input,
        // both at 5 % damping.
        var sa = ResponseSpectra.ComputeResponseSpectrum(accel, dt, new[] { 0.02, 1.0 }, 5.0);

        // Input in m/s², spectral ordinates in g.
        Assert.Equal(2, sa.Count);
        // The rigid oscillator follows the ground, so Sa ≈ 1 m/s², that is 1/9.807 g, within ±5 %.
        Assert.InRange(sa[0] * 9.807, 0.95, 1.05);
        // At resonance with 5 % damping, the steady amplification is 1/(2·0.05) = 10; 20 s of
        // build-up must give more than 3.
        Assert.True(sa[1] * 9.807 > 3.0, $"resonant Sa {sa[1]} g should exceed the input amplitude several times");
    }

    [Fact]
    public void RecordProcessing_IntegratesAccelerationToVelocityAndDisplacement()
    {
        var time = Enumerable.Range(0, 101).Select(i => i * 0.01).ToList();
        // A constant 2 m/s² over 1 s (101 samples at 0.01 s).
        var accel = time.Select(_ => 2.0).ToList();
        var (velocity, displacement) = ResponseSpectra.IntegrateTwice(time, accel);

        // v = a·t = 2 m/s and d = a·t²/2 = 1 m at the last sample; displacement is checked to 6
        // digits.
        Assert.Equal(2.0, velocity[100], 9);
        Assert.Equal(1.0, displacement[100], 6);
        // The steps are 0.01, 0, 0.01 and 0.01; the zero step is not positive and is skipped, so
        // the median is 0.01.
        Assert.Equal(0.01, ResponseSpectra.MedianPositiveStep(new List<double> { 0, 0.01, 0.01, 0.02, 0.03 }), 12);
    }

    [Fact]
    public void Scaling_BetaIsTheLeastSquaresFactor()
    {
        // Σab/Σa² = (1·2 + 2·4)/(1 + 4) = 2.
        Assert.Equal(2.0, PortfolioSelector.ComputeBeta(new[] { 1.0, 2.0 }, new[] { 2.0, 4.0 }), 9);
        // Scaled by 2, the first series gives 2 and 4 against 2 and 5; the expected 0.02 equals
        // (0² + 0.2²)/2 of the relative misses.
        Assert.Equal(0.02, PortfolioSelector.ComputeRelativeError(new[] { 1.0, 2.0 }, new[] { 2.0, 5.0 }, 2.0), 9);
        // An all-zero first series gives NaN rather than an exception.
        Assert.True(double.IsNaN(PortfolioSelector.ComputeBeta(new[] { 0.0 }, new[] { 1.0 })));
    }

    [Fact]
    public void ValidationRunner_RunsTheComputedCases_MissingDataIsAnError()
    {
        // The folder is never created, so no data files can be found in it.
        string empty = Path.Combine(Path.GetTempPath(), "garberia-validation-" + Guid.NewGuid().ToString("N"));
        Report report = ValidationRunner.RunValidation(empty);

        // Every case gives one detail row; the profile cases are computed in code.
        Assert.Equal(ValidationCases.BuildCases().Count, report.Details.Count);
        // At least one computed entry has a finite width.
        Assert.Contains(report.Entries, e => e.Kind != ResultStatus.Error && double.IsFinite(e.Width));
        // The benchmark case reads its record from the data folder; without it its items are errors.
        Assert.Contains(report.Entries, e => e.Kind == ResultStatus.Error);
        // The summary counts the errors under their own category.
        Assert.Equal(report.Entries.Count(e => e.Kind == ResultStatus.Error), report.CountTypeLowerB);
    }

    [Fact]
    public void SpreadsheetExport_WritesAWorkbookWithOneSheetPerSection()
    {
        var exporter = new SpreadsheetExporter();
        // One row mixes a number with a text cell.
        exporter.AddSheets("Ozet", new[] { "T (s)", "Sa (g)" }, new List<IReadOnlyList<object>> { new object[] { 0.2, 1.05 }, new object[] { 1.0, "n/a" } });
        // A second section with the same name and no rows.
        exporter.AddSheets("Ozet", new[] { "A" }, new List<IReadOnlyList<object>>());
        string path = Path.Combine(Path.GetTempPath(), "garberia-" + Guid.NewGuid().ToString("N") + ".xlsx");
        try
        {
            exporter.Save(path);
            using var zip = ZipFile.OpenRead(path);
            Assert.NotNull(zip.GetEntry("xl/workbook.xml"));
            string sheet = new StreamReader(zip.GetEntry("xl/worksheets/sheet1.xml")!.Open()).ReadToEnd();
            // The number is written as a value element with a point as the decimal mark.
            Assert.Contains("<v>1.05</v>", sheet);
            Assert.Contains("n/a", sheet);
            string workbook = new StreamReader(zip.GetEntry("xl/workbook.xml")!.Open()).ReadToEnd();
            // The repeated name gets a " (2)" suffix in the workbook.
            Assert.Contains("Ozet (2)", workbook);
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public void ReportExport_WritesADocxWithTextTablesAndFigures()
    {
        var report = new ReportBuilder();
        report.SetTitle("Rapor");
        report.AddHeader("Sismik etüt");
        report.AddWarning("1. Genel");
        report.AddTable(new[] { "Parametre", "Değer" }, new List<IReadOnlyList<string>> { new[] { "SDS", "1.0" } }, new[] { 2800, 6500 });
        // A blank 20×10 PNG serves as the figure.
        using (var bmp = new Bitmap(20, 10))
        using (var ms = new MemoryStream())
        {
            bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            report.AddImage(ms.ToArray(), 20, 10, 6.65, "Şekil");
        }
        string path = Path.Combine(Path.GetTempPath(), "garberia-" + Guid.NewGuid().ToString("N") + ".docx");
        try
        {
            report.SaveDocument(path);
            using var zip = ZipFile.OpenRead(path);
            string doc = new StreamReader(zip.GetEntry("word/document.xml")!.Open()).ReadToEnd();
            Assert.Contains("Sismik etüt", doc);
            Assert.Contains("SDS", doc);
            // The figure is stored as a part under word/media.
            Assert.Contains(zip.Entries, e => e.FullName.StartsWith("word/media/", StringComparison.Ordinal));
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Theory]
    [InlineData("0.01 0.5")]
    [InlineData("0,01;0,5")]
    [InlineData("0.01\t0.5")]
    public void RecordImport_DetectsSeparatorAndDecimalMark(string line)
    {
        // Three identical lines give the detector a consistent sample.
        var lines = new[] { line, line, line };
        var format = global::GarbeRia.MainForm.DetectFormat(lines, 0, default);
        var values = global::GarbeRia.MainForm.ParseValues(lines[0], format);
        // Space, semicolon with comma decimals, and tab all yield 0.01 and 0.5.
        Assert.Equal(new[] { 0.01, 0.5 }, values.ToArray());
    }

    [Fact]
    public void RecordImport_CommaDecimalValuesAreReadWhole()
    {
        // One comma-decimal value per line is a single column, not two integer columns.
        var lines = new[] { "0,25", "0,5", "1,25" };
        var format = global::GarbeRia.MainForm.DetectFormat(lines, 0, default);
        Assert.Equal(new[] { 0.25 }, global::GarbeRia.MainForm.ParseValues(lines[0], format).ToArray());
        // With a semicolon separator, the commas are read as decimal marks.
        Assert.Equal(new[] { 0.1, 0.55 }, global::GarbeRia.MainForm.ExtractNumbers("0,10;0,55").ToArray());
        // When decimals use a point, the comma is read as the separator.
        Assert.Equal(new[] { 0.005, 0.0123 }, global::GarbeRia.MainForm.ExtractNumbers("0.005,0.0123").ToArray());
    }

    [Fact]
    public void EmbeddedWorkbench_WritesItsStateIntoTheProjectText()
    {
        // The factory supplies the external soil profile for the embedded form.
        using var form = global::GarbeRia.MainForm.GomuluOlarakOlustur(() => new DisZeminProfili());
        string text = form.ProjeyiMetneYaz();
        // The project text opens with a fixed marker; OrtakSismikBlok.Ac turns it back into JSON.
        Assert.StartsWith("GPSISMIK", text);
        using var json = System.Text.Json.JsonDocument.Parse(QuadeLin.Ortak.OrtakSismikBlok.Ac(text));
        Assert.Equal(System.Text.Json.JsonValueKind.Object, json.RootElement.ValueKind);
        // Without an analysis there is nothing to hand to the pile module.
        Assert.Empty(form.KazikKinematikZarflari(out _, out _));
    }
}
