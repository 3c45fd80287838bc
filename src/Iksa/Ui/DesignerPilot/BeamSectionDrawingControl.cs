/*
 * Draws a to-scale cross-section of a reinforced concrete beam, with an information panel beside
 * it. Each SetResult overload copies either a waler or a capping beam result into one shared
 * private DrawingModel, then requests a repaint. OnPaint splits the client area into a drawing
 * area and a text panel, and picks a single pixels-per-centimetre scale. It then draws the
 * concrete outline, the stirrup, the main bars, the side-face bars, the dimension lines and the
 * panel lines. DistributeX, DrawBarPoint and DrawLine are small layout helpers, and F formats
 * numbers the same way whatever the user's culture.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Iksa.Core.Services;
using Iksa.Core.Services.ConcreteDesign;
using QuadeLin.Ortak;

namespace Iksa.Ui.DesignerPilot;

public sealed class BeamSectionDrawingControl : UserControl
{
    /// <summary>
    /// Null until a SetResult overload runs; OnPaint then shows only a notice instead of a drawing.
    /// </summary>
    private DrawingModel? _model;

    public BeamSectionDrawingControl()
    {
        DoubleBuffered = true;
        // ResizeRedraw repaints on every resize, because the scale and layout depend on the client
        // size.
        ResizeRedraw = true;
        BackColor = Color.White;
        MinimumSize = new Size(460, 260);
    }

    public void SetResult(WalerBeamResult result)
    {
        _model = new DrawingModel
        {
            Title = OrtakMetinKimlik.W2138IsiyestilYKesitAna2,
            WidthCm = result.Input.WidthCm,
            HeightCm = result.Input.HeightCm,
            CoverCm = result.Input.CoverCm,
            TopBottomBars = result.TopBottomBars,
            SideFaceBars = result.SideFaceBars,
            StirrupDiameterMm = result.Stirrup.DiameterMm,
            StirrupSpacingCm = result.Stirrup.SpacingCm,
            SkinReinforcement = result.SkinReinforcement,
            Satisfied = result.FinalSatisfied
        };
        Invalidate();
    }

    /// <summary>
    /// A capping beam result has no bar selection for its side faces, so one is built from the skin
    /// bar count and diameter. It is marked found only when that count is positive.
    /// </summary>
    public void SetResult(CappingBeamResult result)
    {
        _model = new DrawingModel
        {
            Title = OrtakMetinKimlik.W2139IsiyestilYKesitBag2,
            WidthCm = result.Input.WidthCm,
            HeightCm = result.Input.HeightCm,
            CoverCm = result.Input.CoverCm,
            TopBottomBars = result.TopBottomBars,
            SideFaceBars = new BarCountSelection { Found = result.SkinBarCountPerFace > 0, DiameterMm = result.SkinBarDiameterMm, CountPerFace = result.SkinBarCountPerFace },
            StirrupDiameterMm = result.Stirrup.DiameterMm,
            StirrupSpacingCm = result.Stirrup.SpacingCm,
            SkinReinforcement = result.SkinReinforcement,
            Satisfied = result.FinalSatisfied
        };
        Invalidate();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
        var client = ClientRectangle;
        // Below 300×220 pixels, nothing is painted, not even the border.
        if (client.Width < 300 || client.Height < 220)
        {
            return;
        }
        using Pen border = new(Color.FromArgb(215, 220, 228));
        e.Graphics.DrawRectangle(border, 0, 0, client.Width - 1, client.Height - 1);
        using Font titleFont = new(OrtakMetinKimlik.W002VarsayilanFontAilesi, 10F, FontStyle.Bold);
        using Font textFont = new(OrtakMetinKimlik.W002VarsayilanFontAilesi, 8.5f, FontStyle.Regular);
        using Font note = new(OrtakMetinKimlik.W002VarsayilanFontAilesi, 7.8f, FontStyle.Regular);
        using Brush titleBrush = new SolidBrush(Color.FromArgb(40, 50, 65));
        using Brush textBrush = new SolidBrush(Color.FromArgb(85, 95, 110));
        if (_model is null)
        {
            e.Graphics.DrawString(OrtakDil.Metin(OrtakMetinKimlik.DalvolorBtDonatDagitimiHesaplanmadenceKesitCizilemez), textFont, textBrush, 12, 16);
            return;
        }
        var model = _model;
        e.Graphics.DrawString(OrtakDil.Metin(model.Title), titleFont, titleBrush, 12, 8);
        // The panel takes a third of the width, kept between 190 and 310 px. With a 600 px wide
        // client, the panel is 200 px and the drawing area is max(120, 600−200−42) = 358 px wide.
        var infoWidth = Math.Clamp(client.Width / 3, 190, 310);
        var drawArea = new Rectangle(18, 42, Math.Max(120, client.Width - infoWidth - 42), Math.Max(140, client.Height - 66));
        var infoArea = new Rectangle(drawArea.Right + 18, 45, infoWidth - 12, client.Height - 64);
        // One scale fits both dimensions, so the section keeps its true proportions. Take a 30×60
        // cm beam in a 358×234 px area: min(11.93, 3.9) = 3.9, then ×0.78 gives about 3.04 px per
        // cm. The 0.78 factor leaves room for the dimension lines.
        var scale = Math.Min(drawArea.Width / Math.Max(model.WidthCm, 1), drawArea.Height / Math.Max(model.HeightCm, 1));
        scale *= 0.78;
        var beamWidth = (float)(model.WidthCm * scale);
        var beamHeight = (float)(model.HeightCm * scale);
        var beamRect = new RectangleF(drawArea.Left + (drawArea.Width - beamWidth) / 2f, drawArea.Top + (drawArea.Height - beamHeight) / 2f, beamWidth, beamHeight);
        using Brush concreteBrush = new SolidBrush(Color.FromArgb(242, 242, 239));
        using Pen beamPen = new(Color.FromArgb(55, 70, 90), 2);
        using Pen skinPen = new(Color.FromArgb(35, 135, 85), 2);
        using Brush mainBrush = new SolidBrush(Color.FromArgb(180, 65, 60));
        using Brush sideBrush = new SolidBrush(Color.FromArgb(55, 115, 190));
        using Pen dimPen = new(Color.FromArgb(110, 115, 125), 1);
        e.Graphics.FillRectangle(concreteBrush, beamRect);
        e.Graphics.DrawRectangle(beamPen, beamRect.X, beamRect.Y, beamRect.Width, beamRect.Height);
        // The stirrup diameter is in millimetres, so dividing by 20 gives half of it in
        // centimetres. The rectangle therefore follows the stirrup centreline inside the cover.
        var stirrupMargin = (float)((model.CoverCm + model.StirrupDiameterMm / 20.0) * scale);
        var stirrupRect = RectangleF.FromLTRB(beamRect.Left + stirrupMargin, beamRect.Top + stirrupMargin, beamRect.Right - stirrupMargin, beamRect.Bottom - stirrupMargin);
        if (stirrupRect.Width > 4 && stirrupRect.Height > 4)
        {
            e.Graphics.DrawRectangle(skinPen, stirrupRect.X, stirrupRect.Y, stirrupRect.Width, stirrupRect.Height);
        }

        // These default to the concrete edges, so the side bars still have a span to divide when
        // no main bars are drawn.
        var topBarY = beamRect.Top;
        var bottomBarY = beamRect.Bottom;
        if (model.TopBottomBars.Found && model.TopBottomBars.CountPerFace > 0 && model.TopBottomBars.DiameterMm > 0)
        {
            var mainRadius = Math.Max(3, (float)(model.TopBottomBars.DiameterMm / 20.0 * scale));
            // The bar centre is inset by the cover, the full stirrup diameter and half the bar
            // diameter. For a 5 cm cover, a 10 mm stirrup and a 16 mm bar, that is 5 + 1 + 0.8 =
            // 6.8 cm.
            var y = (float)((model.CoverCm + model.StirrupDiameterMm / 10.0 + model.TopBottomBars.DiameterMm / 20.0) * scale);
            var bottomY = beamRect.Bottom - y;
            var topY = beamRect.Top + y;
            topBarY = topY;
            bottomBarY = bottomY;
            // At least two positions are laid out, so a single bar is still drawn at both corners.
            // The same x positions serve the top and bottom rows.
            foreach (var x in DistributeX(beamRect.Left + y, beamRect.Right - y, Math.Max(2, model.TopBottomBars.CountPerFace)))
            {
                DrawBarPoint(e.Graphics, mainBrush, x, topY, mainRadius);
                DrawBarPoint(e.Graphics, mainBrush, x, bottomY, mainRadius);
            }
        }

        if (model.SideFaceBars.Found && model.SideFaceBars.CountPerFace > 0 && model.SideFaceBars.DiameterMm > 0)
        {
            var radius = Math.Max(2.7f, (float)(model.SideFaceBars.DiameterMm / 20.0 * scale));
            var x = (float)((model.CoverCm + model.StirrupDiameterMm / 10.0 + model.SideFaceBars.DiameterMm / 20.0) * scale);
            var leftX = beamRect.Left + x;
            var rightX = beamRect.Right - x;
            var side = model.SideFaceBars.CountPerFace;
            var height = bottomBarY - topBarY;
            // Side bars divide the span between the main bar rows into side + 1 equal gaps, which
            // leaves the ends out. With two bars per face, they sit at 1/3 and 2/3 of the span.
            for (var i = 1; i <= side; i++)
            {
                var y = topBarY + height * i / (side + 1);
                DrawBarPoint(e.Graphics, sideBrush, leftX, y, radius);
                DrawBarPoint(e.Graphics, sideBrush, rightX, y, radius);
            }
        }

        // Ölçü çizgileri ve etiketleri
        var widthLabelY = Math.Min(client.Height - 18, beamRect.Bottom + 24);
        e.Graphics.DrawLine(dimPen, beamRect.Left, beamRect.Bottom + 3, beamRect.Left, widthLabelY);
        e.Graphics.DrawLine(dimPen, beamRect.Right, beamRect.Bottom + 3, beamRect.Right, widthLabelY);
        e.Graphics.DrawLine(dimPen, beamRect.Left, widthLabelY, beamRect.Right, widthLabelY);
        var wText = OrtakMetinKimlik.DalvolorbPbenSCalsh3 + F(model.WidthCm) + OrtakMetinKimlik.WisbchOrtakLabel;
        var wSize = e.Graphics.MeasureString(wText, note);
        e.Graphics.DrawString(wText, note, textBrush, beamRect.Left + (beamRect.Width - wSize.Width) / 2f, widthLabelY - wSize.Height - 1);
        // The height dimension sits 25 px left of the beam, but never closer than 8 px to the left
        // edge.
        var heightLabelX = Math.Max(8, beamRect.Left - 25);
        e.Graphics.DrawLine(dimPen, beamRect.Left - 3, beamRect.Top, heightLabelX, beamRect.Top);
        e.Graphics.DrawLine(dimPen, beamRect.Left - 3, beamRect.Bottom, heightLabelX, beamRect.Bottom);
        e.Graphics.DrawLine(dimPen, heightLabelX, beamRect.Top, heightLabelX, beamRect.Bottom);
        using var vertical = new StringFormat { FormatFlags = StringFormatFlags.DirectionVertical };
        e.Graphics.DrawString(OrtakMetinKimlik.DalvolorbThsslWnKval4 + F(model.HeightCm) + OrtakMetinKimlik.WisbchOrtakLabel, note, textBrush, heightLabelX - 2, beamRect.Top + beamRect.Height / 2f, vertical);
        // Bilgi paneli
        float lineY = infoArea.Top;
        DrawLine(e.Graphics, note, titleBrush, infoArea.Left, ref lineY, OrtakMetinKimlik.DalvolorbPbPbenSExprkelimTord5 + F(model.WidthCm) + OrtakMetinKimlik.DalvolorGenislikYukseklikAyraci + F(model.HeightCm) + OrtakMetinKimlik.WisbchOrtakLabel);
        DrawLine(e.Graphics, note, titleBrush, infoArea.Left, ref lineY, Dil.C(OrtakMetinKimlik.DalvolorbPbPbenSCtdrlpaZpSbunbuagResim6, model.TopBottomBars.Description));
        DrawLine(e.Graphics, note, titleBrush, infoArea.Left, ref lineY, OrtakMetinKimlik.DalvolorbPbPbenSExprkelimTord1 + model.SideFaceBars.Description);
        DrawLine(e.Graphics, note, titleBrush, infoArea.Left, ref lineY, Dil.C(OrtakMetinKimlik.DalvolorbPbPbenSetkstsresimKord8, model.SkinReinforcement));

        DrawLine(e.Graphics, note, titleBrush, infoArea.Left, ref lineY, OrtakMetinKimlik.DalvolorbPbPbenSetkstarshuPrb8 + F(model.StirrupDiameterMm) + OrtakMetinKimlik.DalvolorEtriyeAralikAyraci + F(model.StirrupSpacingCm) + OrtakMetinKimlik.WisbchOrtakLabel);
        DrawLine(e.Graphics, note, titleBrush, infoArea.Left, ref lineY, Dil.C(OrtakMetinKimlik.DalvolorbPbPbenSctdrlayrKurgvaSkonmivKinger381, F(model.CoverCm)));
        // The verdict is drawn 8 px below the last panel line, in dark green when satisfied and
        // dark red otherwise.
        using var satisfiedBrush = new SolidBrush(model.Satisfied ? Color.DarkGreen : Color.DarkRed);
        e.Graphics.DrawString(model.Satisfied ? OrtakMetinKimlik.DalvolorbPbPbenSwefeFexplicitLeaksegSabilenSbuds8 : OrtakMetinKimlik.DalvolorbPbPbenSetkstlyrKurgdaSeksDexormayism3, textFont, satisfiedBrush, infoArea.Left, lineY + 8);
    }

    private static void DrawBarPoint(Graphics graphics, Brush brush, float x, float y, float radius)
    {
        graphics.FillEllipse(brush, x - radius, y - radius, 2f * radius, 2f * radius);
    }

    /// <summary>
    /// Returns evenly spaced positions that include both ends. A count of one or less, or an empty
    /// span, gives a single midpoint. For 0..100 with a count of 3, the result is 0, 50 and 100.
    /// </summary>
    private static float[] DistributeX(float left, float right, int count)
    {
        if (count <= 1 || right <= left)
        {
            return new[] { (left + right) / 2F };
        }

        var values = new float[count];
        for (var i = 0; i < count; i++)
        {
            values[i] = left + (right - left) * i / (count - 1f);
        }

        return values;
    }

    /// <summary>
    /// Draws one text line, then moves the shared y down by the font height plus 5 px, so that
    /// consecutive calls stack into a column.
    /// </summary>
    private static void DrawLine(Graphics graphics, Font font, Brush brush, float x, ref float y, string text)
    {
        graphics.DrawString(text, font, brush, x, y);
        y += font.Height + 5;
    }

    /// <summary>
    /// The format string and the culture both come from constants, so the output does not depend on
    /// the user's regional settings.
    /// </summary>
    private static string F(double value) => value.ToString(OrtakMetinKimlik.SabitControlid, _invariant);
    private static readonly CultureInfo _invariant = CultureInfo.GetCultureInfo(OrtakMetinKimlik.ParseZeytin);

    /// <summary>
    /// Holds just the values the drawing needs, so both beam kinds paint through the same code. The
    /// properties are init-only, and each SetResult call builds a new instance.
    /// </summary>
    private sealed class DrawingModel
    {
        public string Title { get; init; } = string.Empty;
        public double WidthCm { get; init; }
        public double HeightCm { get; init; }
        public double CoverCm { get; init; }
        public BarCountSelection TopBottomBars { get; init; } = new();
        public BarCountSelection SideFaceBars { get; init; } = new();
        public double StirrupDiameterMm { get; init; }
        public double StirrupSpacingCm { get; init; }
        public string SkinReinforcement { get; init; } = string.Empty;
        public bool Satisfied { get; init; }
    }
}
