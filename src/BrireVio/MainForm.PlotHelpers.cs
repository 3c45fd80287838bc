/*
 * Nested helpers for MainForm that turn settlement and pressure results into GDI+ drawings and run
 * report-building steps. The plot classes (BasementPressurePlot, PressureDepthPlot,
 * SettlementProfilePlot) map decimal values linearly into a RectangleF, with zero at the top-left
 * corner. They draw polylines through a Graphics object that the caller supplies. The small mapper
 * classes hold a selector and the owning plot so they can be passed to Enumerable.Select.
 * RaporAdimlari.Run runs each RaporBolumleri method and stores failures as notes instead of
 * letting them propagate.
 */
using GeoteknikPro;
using QuadeLin.Ortak;
using BrireVio.Models;
using GrRaporBelge = BrireVio.Services.Rapor.GrRaporBelge;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO.Compression;
using System.Xml.Linq;
using System.Runtime.InteropServices;

namespace BrireVio;

public partial class MainForm : Form
{
    /// <summary>
    /// LayoutKind.Auto lets the runtime reorder these fields, so none of these structs may be
    /// relied on for interop or a fixed memory layout.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    private struct SondajSecimDurumu
    {
        public bool kullaniciHesabi;
        public MainForm form;
        public string sondaj;
        public HashSet<string> selected;
        public List<string> kazanilan;
    }

    [StructLayout(LayoutKind.Auto)]
    private struct LabNoktaDurumu
    {
        public List<ConsolidationLaboratoryPoint> labPoints;
    }

    [StructLayout(LayoutKind.Auto)]
    private struct GorselDurumu
    {
        public Dictionary<string, byte[]> images;
    }

    [StructLayout(LayoutKind.Auto)]
    private struct IkiBCizimDurumu
    {
        public TwoDSettlementResult r;
        public Graphics g;
        public Font head;
        public List<decimal> xs, ys;
        public Font font;
    }

    private sealed partial class BasementPressurePlot
    {
        /// <summary>
        /// Pressure maps linearly from 0 at plot.Left to maxPressure at the right edge, and depth
        /// from 0 at plot.Top to snapshot.WallHeight at the bottom; e.g. pressure 50 with
        /// maxPressure 100 and width 400 gives Left+200. The arithmetic is in decimal, so a zero
        /// maxPressure or WallHeight throws DivideByZeroException.
        /// </summary>
        internal PointF ToPoint(decimal pressure, decimal depth)
        {
            return new PointF(plot.Left + (float)(pressure / maxPressure * (decimal)plot.Width),
                plot.Top + (float)(depth / snapshot.WallHeight * (decimal)plot.Height));
        }

        /// <summary>
        /// Maps every snapshot point through the selector, then draws the curve and a legend entry
        /// whose y position is fixed at 625 px.
        /// </summary>
        internal void DrawCurve(Func<BasementPressurePoint, decimal> selector, Color color, string legend, float legendX)
        {
            CurvePointMapper mapper = new CurvePointMapper();
            mapper.owner = this;
            mapper.selector = selector;

            // Points are connected in the order of snapshot.Points, so that list must already be
            // ordered by depth for a clean curve.
            PointF[] array = Enumerable.ToArray(Enumerable.Select(snapshot.Points, new Func<BasementPressurePoint, PointF>(mapper.Map)));
            using (Pen penStrong = new Pen(color, 4f))
            {
                // DrawLines rejects arrays with fewer than two points, so a single-point or empty
                // snapshot gets only its legend.
                if (array.Length > 1)
                    g.DrawLines(penStrong, array);
                // The legend sample is 45 px long; the label starts 52 px from its left end and 10
                // px higher so the text sits beside the line.
                g.DrawLine(penStrong, legendX, 625f, legendX + 45f, 625f);
                g.DrawString(OrtakDil.Metin(legend), smallFont, Brushes.Black, legendX + 52f, 615f);
            }
        }
    }

    private sealed class CurvePointMapper
    {
        public Func<BasementPressurePoint, decimal> selector;
        public BasementPressurePlot owner;

        public CurvePointMapper()
        {
        }

        /// <summary>
        /// Combines the selected pressure with the point's own depth, so every curve shares the
        /// same vertical axis.
        /// </summary>
        internal PointF Map(BasementPressurePoint p)
        {
            return owner.ToPoint(selector(p), p.Depth);
        }
    }

    private sealed class PressureDepthPlot
    {
        public RectangleF plot;
        public decimal maxX, maxDepth;
        public Graphics g;
        public Font smallFont;

        public PressureDepthPlot()
        {
        }

        /// <summary>
        /// Converts the ratio to float before scaling, e.g. pressure 50 with maxX 200 gives Left +
        /// 0.25 × Width.
        /// </summary>
        internal float ToX(decimal pressure)
        {
            return plot.Left + (float)(pressure / maxX) * plot.Width;
        }

        internal float ToY(decimal depth)
        {
            return plot.Top + (float)(depth / maxDepth) * plot.Height;
        }

        /// <summary>
        /// The tuple is read as (depth, first pressure, second pressure); both curve-point methods
        /// share Item1 as depth.
        /// </summary>
        internal PointF FirstCurvePoint(ValueTuple<decimal, decimal, decimal> item)
        {
            return new PointF(ToX(item.Item2), ToY(item.Item1));
        }

        internal PointF SecondCurvePoint(ValueTuple<decimal, decimal, decimal> item)
        {
            return new PointF(ToX(item.Item3), ToY(item.Item1));
        }

        /// <summary>
        /// Draws a 38 px sample line with the text 48 px to its right, raised 9 px to line up with
        /// the stroke.
        /// </summary>
        internal void DrawLegend(Pen pen, string text, float x, float y)
        {
            g.DrawLine(pen, x, y, x + 38f, y);
            g.DrawString(OrtakDil.Metin(text), smallFont, Brushes.Black, x + 48f, y - 9f);
        }
    }

    private sealed class TemplateMenuHandler
    {
        public MainForm form;
        public ToolStripMenuItem it;

        public TemplateMenuHandler()
        {
        }

        internal void OnClick(object sender, EventArgs e)
        {
            form.RaporSablonlariniAc();
        }

        /// <summary>
        /// Does nothing once the form is disposed; from a non-UI thread it queues ApplyText with
        /// BeginInvoke and returns without waiting.
        /// </summary>
        internal void RefreshText()
        {
            if (!form.IsDisposed)
            {
                if (form.InvokeRequired)
                {
                    form.BeginInvoke(new System.Action(ApplyText));
                    return;
                }

                ApplyText();
            }
        }

        internal void ApplyText()
        {
            it.Text = OrtakDil.Sec("Rapor şablonları…", "Report templates…");
        }
    }

    private sealed class RaporAdimlari
    {
        public List<string> notlar;
        public ProjectData project;
        public MainForm form;
        public BoreholeData borehole;

        public RaporAdimlari()
        {
        }

        /// <summary>
        /// Any exception from the step is caught and recorded as "name: message" in notlar, so
        /// later steps still run; notlar must be assigned first.
        /// </summary>
        internal void Run(string ad, System.Action adim)
        {
            try
            {
                adim();
            }
            catch (Exception ex)
            {
                notlar.Add(ad + ": " + ex.Message);
            }
        }
    }

    /// <summary>
    /// Each parameterless method wraps one section call using belge and adimlar.project or
    /// adimlar.borehole, matching the System.Action that RaporAdimlari.Run expects.
    /// </summary>
    private sealed class RaporBolumleri
    {
        public RaporDocx belge;
        public RaporAdimlari adimlar;

        public RaporBolumleri()
        {
        }

        internal void NgammaCumlesi()
        {
            MainForm.NgammaYontemCumlesi(belge, adimlar.project);
        }

        internal void RdDenklemleri()
        {
            GrRaporBelge.RdDenklemleri(belge.Body, adimlar.project.Settings.LiquefactionMethod);
        }

        internal void AniOturma()
        {
            GrRaporBelge.AniOturmaHParagrafi(belge.Body, SikisabilirKalinlik.RaporMetni(adimlar.project));
        }

        internal void Kesitler()
        {
            MainForm.KesitleriEkle(belge, adimlar.project);
        }

        internal void LpiTablolari()
        {
            adimlar.form.LpiTablolariEkle(belge, adimlar.project, adimlar.borehole);
        }

        internal void VsSivilasma()
        {
            adimlar.form.VsSivilasmaTablosuEkle(belge, adimlar.project, adimlar.borehole);
        }

        internal void Hidrostatik()
        {
            MainForm.HidrostatikBolumunuKur(belge, adimlar.project, adimlar.borehole);
        }

        internal void IkiBOturma()
        {
            MainForm.IkiBOturmaBolumunuKur(belge, adimlar.project);
        }

        internal void Numarala()
        {
            MainForm.YazilariNumarala(belge);
        }
    }

    private sealed class SettlementProfilePlot
    {
        public List<decimal> ys;
        public List<decimal> xs;
        public bool boyuncaB;
        public decimal orta;
        public RectangleF plot;
        public decimal s0, s1;
        public double ust;
        public Graphics g;
        public List<TwoDSettlementPointResult> hat;

        public SettlementProfilePlot()
        {
        }

        /// <summary>
        /// The centre is the midpoint of the smallest and largest ys value, recomputed on each
        /// call; e.g. ys spanning 0 to 10 and y = 2 give 3. An empty ys throws
        /// InvalidOperationException.
        /// </summary>
        internal decimal DistanceFromCenterY(decimal y)
        {
            return Math.Abs(y - (Enumerable.Min(ys) + Enumerable.Max(ys)) / 2m);
        }

        internal decimal DistanceFromCenterX(decimal x)
        {
            return Math.Abs(x - (Enumerable.Min(xs) + Enumerable.Max(xs)) / 2m);
        }

        /// <summary>
        /// With boyuncaB set, the section keeps points whose Y equals orta; otherwise it keeps
        /// those whose X equals orta. The comparison is exact decimal equality.
        /// </summary>
        internal bool IsOnSection(TwoDSettlementPointResult p)
        {
            if (!boyuncaB)
                return p.X == orta;
            return p.Y == orta;
        }

        /// <summary>
        /// Returns the coordinate that runs along the chosen section, the one not fixed by
        /// IsOnSection.
        /// </summary>
        internal decimal Position(TwoDSettlementPointResult p)
        {
            if (!boyuncaB)
                return p.Y;
            return p.X;
        }

        /// <summary>
        /// s0 maps to the left edge and s1 to the right; e.g. s0 = 0, s1 = 20, s = 5 gives Left +
        /// 0.25 × Width. The divisor never falls below 1e-06, so equal bounds do not divide by
        /// zero.
        /// </summary>
        internal float ToX(decimal s)
        {
            return plot.Left + (float)((double)(s - s0) / Math.Max(1e-06, (double)(s1 - s0))) * plot.Width;
        }

        /// <summary>
        /// Value 0 sits at plot.Top and ust at the bottom edge, so larger values are drawn lower.
        /// </summary>
        internal float ToY(decimal v)
        {
            return plot.Top + (float)((double)v / ust) * plot.Height;
        }

        /// <summary>
        /// hat is drawn in list order with no length check, so it needs at least two points before
        /// DrawLines is called.
        /// </summary>
        internal void DrawProfile(Func<TwoDSettlementPointResult, decimal> sec, Pen p)
        {
            ProfilePointMapper mapper = new ProfilePointMapper();
            mapper.owner = this;
            mapper.sec = sec;
            g.DrawLines(p, Enumerable.ToArray(Enumerable.Select(hat, new Func<TwoDSettlementPointResult, PointF>(mapper.Map))));
        }
    }

    private sealed class ProfilePointMapper
    {
        public Func<TwoDSettlementPointResult, decimal> sec;
        public SettlementProfilePlot owner;

        public ProfilePointMapper()
        {
        }

        internal PointF Map(TwoDSettlementPointResult q)
        {
            // Picks X or Y by boyuncaB in the same way Position does, so the horizontal axis
            // follows the section direction.
            return new PointF(owner.ToX(owner.boyuncaB ? q.X : q.Y), owner.ToY(sec(q)));
        }
    }

    [StructLayout(LayoutKind.Auto)]
    private struct RunPropertiesDurumu
    {
        public XElement rpr;
    }

    private enum SekmeYerlesim
    {
        TekSatir,
        IkiSatir,
        Kisaltilmis
    }
}
