/*
 * Draws a settlement profile next to a wall: a dashed ground-surface line, the wall as a thick
 * line down the left edge of the plot, the settlement curve filled between it and the surface, and
 * labels with a summary line. SetResult stores the result and the wall height and invalidates, and
 * OnPaint does all the drawing. A horizontal position is the distance divided by the influence
 * range, times the plot width. A settlement is scaled so that the maximum reaches close to the
 * bottom of the plot.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Iksa.Core.Services;

namespace Iksa.Ui.DesignerPilot
{
	public sealed class SettlementChartControl : Control
	{
		private SettlementResult? _result;

		/// <summary>
		/// Used only in the summary text, where it is shown as Ls.
		/// </summary>
		private double _wallHeightM;

		public SettlementChartControl()
		{
			DoubleBuffered = true;
			BackColor = Color.White;
		}

		public void SetResult(SettlementResult result, double wallHeightM)
		{
			_result = result;
			_wallHeightM = wallHeightM;
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics graphics = e.Graphics;
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			using Font font = new Font("Segoe UI", 9f, FontStyle.Bold);
			using Font smallFont = new Font("Segoe UI", 8f);
			TextRenderer.DrawText(graphics, Dil.C("Geoteknik Pro'ya benzer oturma profili"), font, new Point(10, 8), Color.FromArgb(31, 59, 87));
			// A missing result or a non-positive range draws only a message; the range is a
			// divisor below.
			if (_result == null || _result.InfluenceRangeM <= 0.0)
			{
				TextRenderer.DrawText(graphics, Dil.C("Oturma grafiği için yapılı zemin profili gerekli."), smallFont, new Point(10, 40), Color.Gray);
				return;
			}
			RectangleF plot = RectangleF.FromLTRB(60f, 40f, (float)(base.Width - 20), (float)(base.Height - 30));
			// Controls that are too small show only the title.
			if (!(plot.Width < 20f) && !(plot.Height < 40f))
			{
				double rangeM = _result.InfluenceRangeM;
				// The 0.1 floor keeps scale finite; with 200 px of draw height and a 10 mm
				// maximum, scale is 20 px per mm.
				double maxSettlement = Math.Max(_result.MaximumSettlementMm, 0.1);
				float surfaceY = plot.Top + 20f;
				float drawHeight = plot.Bottom - surfaceY - 14f;
				float scale = drawHeight / (float)maxSettlement;
				using Pen pen = new Pen(Color.FromArgb(120, 90, 60), 1.6f)
				{
					DashStyle = DashStyle.Dash
				};
				graphics.DrawLine(pen, plot.Left, surfaceY, plot.Right, surfaceY);
				TextRenderer.DrawText(graphics, Dil.C("Zemin yüzeyi w=0"), smallFont, new Point((int)plot.Left + 10, (int)surfaceY - 16), Color.FromArgb(120, 90, 60));
				using Pen wallPen = new Pen(Color.FromArgb(52, 58, 64), 4f);
				graphics.DrawLine(wallPen, plot.Left, surfaceY, plot.Left, plot.Bottom);
				// Item1 is the distance and Item2 the settlement; with a 10 m range, a point at 5
				// m lands at mid-width.
				PointF[] points = _result.Profile.Select((p) => new PointF(plot.Left + (float)(p.Item1 / rangeM) * plot.Width, surfaceY + (float)p.Item2 * scale)).ToArray();
				// DrawLines needs at least two points.
				if (points.Length > 1)
				{
					using SolidBrush brush = new SolidBrush(Color.FromArgb(60, 41, 132, 207));
					// The curve is closed back to the surface at both plot edges so the fill
					// covers only the settled area.
					List<PointF> polygon = new List<PointF>
					{
						new PointF(plot.Left, surfaceY)
					};
					polygon.AddRange(points);
					polygon.Add(new PointF(plot.Right, surfaceY));
					graphics.FillPolygon(brush, polygon.ToArray());
					using Pen profilePen = new Pen(Color.FromArgb(41, 132, 207), 2.2f);
					graphics.DrawLines(profilePen, points);
				}
				TextRenderer.DrawText(graphics, Dil.C("0"), smallFont, new Point((int)plot.Left - 6, (int)plot.Bottom + 4), Color.Gray);
				TextRenderer.DrawText(graphics, Dil.C("{0:N1} m", rangeM), smallFont, new Point((int)plot.Right - 60, (int)surfaceY - 34), Color.Gray);
				TextRenderer.DrawText(graphics, Dil.C("w={0:N2} mm", maxSettlement), smallFont, new Point((int)plot.Left + 6, (int)plot.Bottom - 14), Color.FromArgb(41, 132, 207));
				string summary = $"Ortalama φ={_result.WeightedFrictionAngleDeg:N1}° | Deforme alan={_result.DeformedAreaM2:N4} m² | Ese genişliği Ls={_wallHeightM:N2} m";
				TextRenderer.DrawText(graphics, Dil.C(summary), smallFont, new Point((int)plot.Left, (int)plot.Bottom + 20), Color.FromArgb(58, 65, 72));
			}
		}
	}
}
