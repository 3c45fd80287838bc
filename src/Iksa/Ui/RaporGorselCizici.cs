/*
 * Renders WinForms preview controls off-screen into PNG report images and registers itself as the
 * shared report drawer when the module loads. Each public method builds a 1400x900 control, sets
 * its properties and hands it to KontroluCiz, which creates the handle, paints to a bitmap and
 * encodes PNG bytes. Exceptions and suspiciously small PNGs both yield null.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Iksa.Core.Domain;
using Iksa.Core.Services;
using Iksa.Core.Services.Reporting;
using Iksa.Ui.Controls;

namespace Iksa.Ui;

/// <summary>
/// <see cref="IRaporGorselCizici"/>'nin WinForms uygulaması: sonuç grafikleri
/// <see cref="ResultPreviewControl"/> ile, kesit ve 3B çizimleri de ilgili önizleme
/// kontrolleriyle <see cref="Control.DrawToBitmap"/> kullanılarak PNG'ye dönüştürülür —
/// ekranda gördüğünüz somut olarak raporda.
/// Rapor iş mantığı Iksa.Ui'ya bağımlı olmasın diye throw etmez: herhangi bir
/// hatada null.
/// </summary>
public sealed class RaporGorselCizici : IRaporGorselCizici
{
    /// <summary>
    /// Every control is sized from these constants, and KontroluCiz sizes the bitmap from the
    /// control, so every image comes out 1400x900.
    /// </summary>
    private const int GorselGenislik = 1400;
    private const int GorselYukseklik = 900;

    [ModuleInitializer]
    internal static void Kaydet()
    {
        // Registers only if the slot is still empty, so a drawer assigned earlier is kept rather
        // than replaced.
        if (RaporGorselBaglantisi.Cizici == null)
            RaporGorselBaglantisi.Cizici = new RaporGorselCizici();
    }

    /// <summary>
    /// Settings are applied through a callback so the property assignments run inside
    /// SonucKontroluCiz's try/catch as well.
    /// </summary>
    public ReportImage? SonucGrafigi(ProjectModel project, ShoringSection section, StageAnalysisResult stage,
        string resultName, string caption, string key)
        => SonucKontroluCiz(resultName, control =>
        {
            control.Project = project;
            control.SectionToDraw = section;
            control.AnalysisResult = stage.Analysis;
            control.ResultName = resultName;
        }, caption, key);

    public ReportImage? KesitCizimi(ProjectModel project, ShoringSection section, bool anchorZone)
    {
        try
        {
            using var control = new SectionPreviewControl
            {
                Width = GorselGenislik,
                Height = GorselYukseklik,
                Project = project,
                SectionToDraw = section,
                ShowDimensions = true,
                ShowAnchorFreeZone = anchorZone
            };
            // The caption joins the section name with a suffix, and the key joins a prefix with
            // the section number, so each section gets its own key.
            return KontroluCiz(control, section.Name + afx.ajt.Cd(), $"{afx.ajt.CE()}{section.Number}");
        }
        catch
        {
            return null;
        }
    }

    public ReportImage? PerspektifCizimi(ProjectModel project, ShoringSection section)
    {
        try
        {
            using var control = new PerspectivePreviewControl
            {
                Width = GorselGenislik,
                Height = GorselYukseklik,
                Project = project,
                SectionToDraw = section
            };
            return KontroluCiz(control, section.Name + afx.ajt.Ce(), $"{afx.ajt.CF()}{section.Number}");
        }
        catch
        {
            return null;
        }
    }

    private static ReportImage? SonucKontroluCiz(string resultName, System.Action<ResultPreviewControl> configure, string caption, string key)
    {
        try
        {
            using var control = new ResultPreviewControl { Width = GorselGenislik, Height = GorselYukseklik };
            // Runs after sizing, so the caller's setup sees the final width and height.
            configure(control);
            return KontroluCiz(control, caption, key);
        }
        catch
        {
            return null;
        }
    }

    private static ReportImage? KontroluCiz(Control control, string caption, string key)
    {
        // Önce handle -> lazy child kontroller (IMGUI vb.) OnHandleCreated'da eklenir.
        _ = control.Handle;
        // The bitmap takes the control's own size, so a size change on the control carries into
        // the image.
        using var bitmap = new Bitmap(control.Width, control.Height);
        control.DrawToBitmap(bitmap, new Rectangle(0, 0, control.Width, control.Height));
        using var ms = new MemoryStream();
        bitmap.Save(ms, ImageFormat.Png);
        // ToArray copies the bytes out, so the image outlives the disposed stream and control.
        var png = ms.ToArray();
        // Output under 200 bytes is treated as a failed render and returns null instead of an
        // image.
        if (png.Length < 200)
            return null;
        return new ReportImage
        {
            Key = key,
            Caption = caption,
            Png = png,
            Width = control.Width,
            Height = control.Height
        };
    }
}
