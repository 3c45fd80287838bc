/*
 * Small holder classes capture the values a lambda would otherwise close over, such as the owning
 * workspace control, a layer, a limit or a progress dialog. Each exposes an instance method that
 * is handed out as an event handler, predicate, progress callback or drawing delegate. The
 * handlers change the owner's model, then refresh its lists and regions and invalidate bvw. The
 * progress reporters forward to a ProgressDialog. The plan classes route DXF output through
 * RenvefenDxfEkleri.Ciz, with ExtentTracker widening the writer's bounds for each point drawn.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Renvefen.Core;
using Renvefen.Core.Uygulama;

namespace Renvefen.Ui;

public sealed partial class SlopeWorkspaceControl : UserControl
{
    private sealed partial class AnchorCreatedHandler
    {
        internal void OnAnchorCreated(object sender, Anchor anchor)
        {
            // The number is one past the current anchor count, taken before the add, so anchors
            // created in sequence get 1, 2, 3.
            anchor.Number = Owner.brf.Anchors.Count + 1;
            Owner.brf.Anchors.Add(anchor);
            // The role is set only while SegmentIndex still refers to an existing segment, which
            // skips indexes beyond the current segment list.
            if (SegmentIndex < Owner.brf.Segments.Count)
            {
                Owner.brf.SetRole(new[] { SegmentIndex }, SegmentRole.Anchored, U.Pick(ama.apx.alO(), ama.apx.alo()));
            }
            Owner.brf.IsDirty = true;
            // The refreshes run after the anchor is added and the model is flagged, so the list
            // and regions read the updated collection.
            Owner.RefreshAnchorList();
            Owner.BolgeleriYenile();
            Owner.bvw.Invalidate();
            Owner.byj.Text = U.English
                ? string.Concat(anchor.Name, ama.apx.alp())
                : string.Concat(anchor.Name, ama.apx.alP());
        }
    }

    private sealed class LayerEditedHandler
    {
        public SlopeWorkspaceControl Owner;
        public SoilLayer Layer;

        internal void OnEdited(object sender, EventArgs e)
        {
            // Soil layers and regions are refreshed before bvw is invalidated, so the repaint
            // shows the edited layer.
            Owner.ZeminleriYenile();
            Owner.BolgeleriYenile();
            Owner.bvw.Invalidate();
            Owner.byj.Text = U.English
                ? string.Concat(Layer.Name, ama.apx.alq())
                : string.Concat(Layer.Name, ama.apx.alQ());
        }
    }

    private sealed class LayerNameMatcher
    {
        public string Name;

        internal bool Matches(SoilLayer layer)
        {
            // Ordinal, case-insensitive comparison, so "Clay" matches "CLAY".
            return layer.Name.Equals(Name, StringComparison.OrdinalIgnoreCase);
        }
    }

    private sealed class BatchProgressReporter
    {
        public int Index;
        public int Count;
        public ProgressDialog Dialog;

        internal void Report(double fraction, string message)
        {
            // Index counts the items already finished, so each item fills one 1/Count slice: Index
            // 1, Count 4, fraction 0.5 gives (1 + 0.5) / 4 = 0.375, and the clamp keeps the value
            // inside that slice.
            double overall = (Index + Math.Clamp(fraction, 0d, 1d)) / Count;
            // A single item passes its message unchanged; otherwise a prefix with the 1-based item
            // number and Count is added.
            string text = Count <= 1
                ? message
                : $"{ama.apx.alR()}{Index + 1}{ama.apx.jH()}{Count}{ama.apx.alr()}{message}";
            Dialog.Report(overall, text);
        }
    }

    private sealed class CasePrefixMatcher
    {
        public SearchResult Result;

        internal bool Matches(string line)
        {
            // The prefix is chosen by analysis case and compared ordinally, so the match is exact
            // and case-sensitive.
            return line.StartsWith(
                Result.Case == AnalysisCase.Static
                    ? U.Pick(ama.apx.YP(), ama.apx.alS())
                    : U.Pick(ama.apx.BE(), ama.apx.Be()),
                StringComparison.Ordinal);
        }
    }

    private sealed class FactorThresholdFilter
    {
        public double Limit;

        internal bool IsBelow((List<Pt>, SurfaceGenerator, double) t)
        {
            // A candidate passes only when its factor is a number strictly below Limit, so a
            // factor equal to Limit is dropped.
            return !double.IsNaN(t.Item3) && t.Item3 < Limit;
        }

        internal bool IsBelowLimit((List<Pt>, SurfaceGenerator, double) t)
        {
            return !double.IsNaN(t.Item3) && t.Item3 < Limit;
        }
    }

    private sealed class PumpingProgressReporter
    {
        public ProgressDialog Dialog;

        internal void Report(double fraction, string message)
        {
            Dialog.Report(fraction, message);
            // DoEvents handles pending window messages so the dialog can repaint while work runs
            // on the UI thread.
            Application.DoEvents();
        }
    }

    private sealed class ExclusionFilter
    {
        public HashSet<string> Excluded;

        internal bool IsNotExcluded(string item)
        {
            return !Excluded.Contains(item);
        }
    }

    private sealed class PlanDrawer
    {
        public SlopeModel Model;
        public SlopeWizardSpec Spec;
        public PlanKesitKaynagi Source;
        public PlanCizimSecenekleri Options;

        internal void Draw(DxfWriter writer, Action<double, double> extend, double textHeight, int index)
        {
            RenvefenDxfEkleri.Ciz(writer, Model, Spec, Source, textHeight, extend, index, Options);
        }
    }

    private sealed class GocmePlanFactory
    {
        public SlopeModel Model;
        public SlopeWizardSpec Spec;
        public PlanKesitKaynagi Source;
        public double NorthAngle;

        internal Action<DxfWriter> Create(GocmeBolgesi zone)
        {
            // Each call makes its own drawer bound to one zone, while Model, Spec, Source and
            // NorthAngle are read through Parent when drawing runs.
            var drawer = new GocmePlanDrawer
            {
                Parent = this,
                Zone = zone
            };
            return drawer.Draw;
        }
    }

    private sealed class GocmePlanDrawer
    {
        public GocmeBolgesi Zone;
        public GocmePlanFactory Parent;

        internal void Draw(DxfWriter writer)
        {
            var tracker = new ExtentTracker { Writer = writer };
            // Include is passed as the extend callback, so each point reported while drawing
            // widens the writer's bounds.
            RenvefenDxfEkleri.Ciz(tracker.Writer, Parent.Model, Parent.Spec, Parent.Source, tracker.Writer.TextHeight,
                tracker.Include, 0,
                new PlanCizimSecenekleri { Gocme = Zone, KuzeyAcisiDerece = Parent.NorthAngle });
        }
    }

    private sealed class ExtentTracker
    {
        public DxfWriter Writer;

        internal void Include(double x, double y)
        {
            // Bounds only grow, so the final box depends on the writer's starting MinX, MaxX, MinY
            // and MaxY.
            Writer.MinX = Math.Min(Writer.MinX, x);
            Writer.MaxX = Math.Max(Writer.MaxX, x);
            Writer.MinY = Math.Min(Writer.MinY, y);
            Writer.MaxY = Math.Max(Writer.MaxY, y);
        }
    }
}
