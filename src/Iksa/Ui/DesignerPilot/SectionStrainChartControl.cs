/*
 * Draws a circular reinforced-concrete section result in two panels: the left 60% shows the
 * section outline, a stirrup ring, a dot grid of concrete fibers, the neutral-axis line and the
 * longitudinal bars, and the rest shows a linear strain diagram over the section depth. SetResult
 * stores the result and invalidates, so all drawing happens in OnPaint. Both panels take the
 * neutral-axis depth from the neutral-axis solution when it is positive and otherwise from the
 * capacity point at Nd. Section coordinates are centred on the circle with y pointing up, and are
 * scaled so that the diameter fills the drawn circle.
 */
using Iksa.Core.Models.ConcreteDesign;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Iksa.Core.Services;
using Iksa.Core.Services.ConcreteDesign;

namespace Iksa.Ui.DesignerPilot
{
	public sealed class SectionStrainChartControl : Control
	{
		/// <summary>
		/// Null until SetResult is first called; OnPaint then draws only a waiting message.
		/// </summary>
		private AnalysisResult? _result;

		public SectionStrainChartControl()
		{
			DoubleBuffered = true;
			BackColor = Color.White;
		}

		public void SetResult(AnalysisResult result)
		{
			_result = result;
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics graphics = e.Graphics;
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			using Font boldFont = new Font("Segoe UI", 8.5f, FontStyle.Bold);
			using Font smallFont = new Font("Segoe UI", 7.5f);
			using Font tinyFont = new Font("Segoe UI", 7f);
			if (_result == null)
			{
				TextRenderer.DrawText(graphics, Dil.C("Analiz sonucu bekleniyor."), smallFont, new Point(10, 10), Color.Gray);
				return;
			}
			// For a 500 px wide control, the section panel is 300 px wide and the strain panel
			// starts at x=304 with a width of 190 px.
			int sectionWidth = (int)(base.Width * 0.6);
			Rectangle sectionBounds = new Rectangle(6, 6, sectionWidth - 10, base.Height - 12);
			Rectangle strainBounds = new Rectangle(sectionWidth + 4, 6, base.Width - sectionWidth - 10, base.Height - 12);
			DrawSection(graphics, sectionBounds, _result, boldFont, tinyFont);
			DrawStrain(graphics, strainBounds, _result, boldFont, smallFont, tinyFont);
		}

		private static void DrawSection(Graphics graphics, Rectangle bounds, AnalysisResult result, Font titleFont, Font labelFont)
		{
			TextRenderer.DrawText(graphics, Dil.C("Boyuna donati kesiti / nötr eksen"), titleFont, new Point(bounds.Left, bounds.Top), Color.Black);
			// The circle is at least 120 px even when the panel is smaller, and 32 px of height is
			// kept for the title above it.
			int size = Math.Max(120, Math.Min(bounds.Width - 16, bounds.Height - 32));
			float centerX = (float)bounds.Left + (float)bounds.Width / 2f;
			float centerY = (float)(bounds.Top + 28) + (float)size / 2f;
			float radius = (float)size / 2f;
			// Pixels per section unit; the floor of 1 keeps a zero diameter from dividing by zero.
			float scale = size / (float)Math.Max(result.Section.Diameter, 1.0);
			using Pen outlinePen = new Pen(Color.Black, 2f);
			using Pen stirrupPen = new Pen(Color.DimGray, 1.2f);
			graphics.DrawEllipse(outlinePen, centerX - radius, centerY - radius, size, size);
			float coverOffset = (float)((result.Section.Cover + result.Section.StirrupDiameter / 20.0) * (double)scale);
			graphics.DrawEllipse(stirrupPen, centerX - radius + coverOffset, centerY - radius + coverOffset, (float)size - 2f * coverOffset, (float)size - 2f * coverOffset);
			// Fibers and the axis are drawn before the bars so that the bars stay on top.
			DrawConcreteFibers(graphics, result.Section, centerX, centerY, scale);
			DrawNeutralAxis(graphics, result, centerX, centerY, radius, scale, labelFont);
			// A 4.5 px minimum keeps thin bars visible on small controls.
			float barSize = Math.Max(4.5f, (float)(result.Section.LongitudinalBarDiameter / 10.0 * scale));
			foreach (BarCoordinate bar in result.Reinforcement.Bars)
			{
				float barX = centerX + (float)bar.X * scale;
				// Section y is subtracted because screen y grows downward.
				float barY = centerY - (float)bar.Y * scale;
				using SolidBrush brush = new SolidBrush(Color.Firebrick);
				graphics.FillEllipse(brush, barX - barSize / 2f, barY - barSize / 2f, barSize, barSize);
				graphics.DrawEllipse(Pens.Black, barX - barSize / 2f, barY - barSize / 2f, barSize, barSize);
			}
		}

		private static void DrawConcreteFibers(Graphics graphics, SectionModel section, float centerX, float centerY, float scale)
		{
			double radius = section.Diameter / 2.0;
			// Grid spacing is about a 25th of the diameter, so a 500 diameter gives a step of 20;
			// the 1.6 floor limits the dot count for small sections.
			double step = Math.Max(1.6, section.Diameter / 25.0);
			float dotSize = Math.Max(1.7f, Math.Min(2.6f, scale * 0.52f));
			using SolidBrush compressionBrush = new SolidBrush(Color.FromArgb(150, 110, 110, 110));
			using SolidBrush tensionBrush = new SolidBrush(Color.FromArgb(115, 165, 165, 165));
			for (double fiberY = 0.0 - radius + step / 2.0; fiberY < radius; fiberY += step)
			{
				for (double fiberX = 0.0 - radius + step / 2.0; fiberX < radius; fiberX += step)
				{
					// Only grid points inside the circle get a dot.
					if (!(fiberX * fiberX + fiberY * fiberY > radius * radius))
					{
						float x = centerX + (float)fiberX * scale;
						float y = centerY - (float)fiberY * scale;
						// The shade depends only on the sign of the fiber's y, so the upper half
						// always uses the darker brush whatever the neutral-axis depth.
						SolidBrush solidBrush = fiberY >= 0.0 ? compressionBrush : tensionBrush;
						graphics.FillEllipse(solidBrush, x - dotSize / 2f, y - dotSize / 2f, dotSize, dotSize);
					}
				}
			}
		}

		private static void DrawNeutralAxis(Graphics graphics, AnalysisResult result, float centerX, float centerY, float radius, float scale, Font font)
		{
			double halfDiameter = result.Section.Diameter / 2.0;
			// Falls back to the capacity point when the solver gave no positive depth.
			double neutralAxis = result.NeutralAxisSolution.Point.NeutralAxis > 0.0 ? result.NeutralAxisSolution.Point.NeutralAxis : result.CapacityPointAtNd.NeutralAxis;
			// Depth c is measured from the top fiber; with D=500 and c=150 the offset is 100, so
			// the line is drawn 100*scale px above the centre.
			double offset = halfDiameter - neutralAxis;
			float axisY = centerY - (float)offset * scale;
			// When c is below 0 or above D, the line would fall outside the circle, so it and its
			// label are skipped.
			if (!(axisY < centerY - radius) && !(axisY > centerY + radius))
			{
				// Half chord from the circle equation; the Max guards against a slightly negative
				// value from rounding at the edge.
				float halfChord = (float)Math.Sqrt(Math.Max(0.0, (double)(radius * radius - (axisY - centerY) * (axisY - centerY))));
				using Pen pen = new Pen(Color.RoyalBlue, 1.7f)
				{
					DashStyle = DashStyle.Dash
				};
				graphics.DrawLine(pen, centerX - halfChord, axisY, centerX + halfChord, axisY);
				string label = Dil.C("c={0:N1} mm", neutralAxis);
				Size size = TextRenderer.MeasureText(label, font);
				// The label is centred on the circle and held within its horizontal extent.
				float labelX = Math.Max(centerX - radius, Math.Min(centerX - size.Width / 2f, centerX + radius - size.Width));
				TextRenderer.DrawText(graphics, Dil.C(label), font, new Point((int)labelX, (int)(axisY - 15f)), Color.RoyalBlue);
			}
		}

		private static void DrawStrain(Graphics graphics, Rectangle bounds, AnalysisResult result, Font titleFont, Font axisFont, Font tinyFont)
		{
			TextRenderer.DrawText(graphics, Dil.C("Beton birim şekil değiştirmesi"), titleFont, new Point(bounds.Left, bounds.Top), Color.Black);
			// Leaves 48 px on the left for the axis labels and 30 px on top for the title, with a
			// minimum size of 115 by 90 px.
			Rectangle plot = new Rectangle(bounds.Left + 48, bounds.Top + 30, Math.Max(115, bounds.Width - 58), Math.Max(90, bounds.Height - 48));
			using Pen framePen = new Pen(Color.Gray, 1f);
			using Pen zeroPen = new Pen(Color.Black, 1.1f);
			using Pen strainPen = new Pen(Color.MediumBlue, 2f);
			using Pen yieldPen = new Pen(Color.ForestGreen, 1f)
			{
				DashStyle = DashStyle.Dash
			};
			double epsilonCu = result.Material.EpsilonCu;
			// The 1E-06 floor keeps the D/c ratio below finite.
			double neutralAxis = Math.Max((result.NeutralAxisSolution.Point.NeutralAxis > 0.0) ? result.NeutralAxisSolution.Point.NeutralAxis : result.CapacityPointAtNd.NeutralAxis, 1E-06);
			double diameter = result.Section.Diameter;
			// The strain is linear over the depth, equal to εcu at the top and zero at depth c;
			// with εcu=0.0035, D=500 and c=250 the bottom strain is -0.0035.
			double bottomStrain = epsilonCu * (1.0 - diameter / neutralAxis);
			// The range always spans at least ±1.25 εsy, and it is then widened by 10% of its span
			// (at least 0.00025) on each side.
			double epsilonMin = Math.Min(bottomStrain, -result.Material.EpsilonSy * 1.25);
			double epsilonMax = Math.Max(epsilonCu, result.Material.EpsilonSy * 1.25);
			double margin = Math.Max(0.00025, (epsilonMax - epsilonMin) * 0.1);
			epsilonMin -= margin;
			epsilonMax += margin;
			float zeroX = Map(0.0, plot, epsilonMin, epsilonMax);
			float topX = Map(epsilonCu, plot, epsilonMin, epsilonMax);
			float bottomX = Map(bottomStrain, plot, epsilonMin, epsilonMax);
			graphics.DrawRectangle(framePen, plot);
			graphics.DrawLine(zeroPen, zeroX, plot.Top, zeroX, plot.Bottom);
			graphics.DrawLine(strainPen, topX, plot.Top, bottomX, plot.Bottom);
			float yieldNegativeX = Map(0.0 - result.Material.EpsilonSy, plot, epsilonMin, epsilonMax);
			float yieldPositiveX = Map(result.Material.EpsilonSy, plot, epsilonMin, epsilonMax);
			// Each yield line is drawn only if it maps inside the plot frame.
			if (yieldNegativeX >= (float)plot.Left && yieldNegativeX <= (float)plot.Right)
			{
				graphics.DrawLine(yieldPen, yieldNegativeX, plot.Top, yieldNegativeX, plot.Bottom);
			}
			if (yieldPositiveX >= (float)plot.Left && yieldPositiveX <= (float)plot.Right)
			{
				graphics.DrawLine(yieldPen, yieldPositiveX, plot.Top, yieldPositiveX, plot.Bottom);
			}
			// The axis row sits at c/D of the plot height, clamped to the frame.
			float axisY = (float)plot.Top + (float)Math.Clamp(neutralAxis / diameter, 0.0, 1.0) * (float)plot.Height;
			using Pen axisPen = new Pen(Color.DarkOrange, 1.2f)
			{
				DashStyle = DashStyle.Dash
			};
			if (!(axisY < (float)plot.Top) && !(axisY > (float)plot.Bottom))
			{
				graphics.DrawLine(axisPen, plot.Left, axisY, plot.Right, axisY);
			}
			using (SolidBrush brush = new SolidBrush(Color.MediumBlue))
			{
				graphics.FillEllipse(brush, topX - 3f, (float)plot.Top - 3f, 6f, 6f);
				graphics.FillEllipse(brush, bottomX - 3f, (float)plot.Bottom - 3f, 6f, 6f);
				// Clamp keeps room for a label about 84 px wide so the text does not run past the
				// right edge.
				TextRenderer.DrawText(graphics, Dil.C("εcu={0:N2} ‰", epsilonCu * 1000.0), tinyFont, new Point((int)Clamp(topX + 4f, plot, 84f), plot.Top + 2), Color.MediumBlue);
				TextRenderer.DrawText(graphics, Dil.C("0.85c={0:N2} ‰", bottomStrain * 1000.0), tinyFont, new Point((int)Clamp(bottomX + 4f, plot, 92f), plot.Bottom - 15), Color.MediumBlue);
				TextRenderer.DrawText(graphics, Dil.C("0 ‰"), tinyFont, new Point(bounds.Left, plot.Top - 1), Color.Black);
				TextRenderer.DrawText(graphics, Dil.C("−εcu=−3.50 ‰"), tinyFont, new Point(bounds.Left, plot.Bottom - 12), Color.Black);
				TextRenderer.DrawText(graphics, Dil.C("ε"), axisFont, new Point((int)(plot.Left + plot.Width / 2f - 18f), plot.Bottom + 3), Color.Black);
			}
		}

		/// <summary>
		/// Keeps a label's left x at least 2 px inside the left edge and at least width px short of
		/// the right edge.
		/// </summary>
		private static float Clamp(float value, Rectangle bounds, float width)
		{
			return Math.Max(bounds.Left + 2f, Math.Min(value, bounds.Right - width));
		}

		/// <summary>
		/// Linear map from strain to pixel x; with a range of -0.004 to 0.004 and a 200 px width, a
		/// strain of 0 lands at Left+100.
		/// </summary>
		private static float Map(double value, Rectangle bounds, double epsilonMin, double epsilonMax)
		{
			return (float)bounds.Left + (float)((value - epsilonMin) / (epsilonMax - epsilonMin) * (double)bounds.Width);
		}
	}
}
