/*
 * Handles the workspace's toolbar and menu toggles, the node coordinate editor, the legend's
 * paint, undo and redo, and region events. View toggles write a flag onto bvw and call Invalidate
 * so the change is repainted, and most handlers report through byj.Text. Geometry edits go through
 * brf (MoveNode, Undo, Redo, or segment removal wrapped in PushUndo and RebuildRegions), and each
 * is followed by BolgeleriYenile. Region context-menu items lead into AssignMaterial, AssignRegion
 * and DetachRegion. AssignMaterial can extend a water or surcharge assignment to a whole aligned
 * stack of regions.
 */
using System.Drawing.Drawing2D;
using System.Globalization;
using Renvefen.Core;
using Renvefen.Core.Uygulama;
using Region = Renvefen.Core.Region;

namespace Renvefen.Ui;

/// <summary>Şev analiz iş ekranı.</summary>
public sealed partial class SlopeWorkspaceControl : UserControl
{
    /// <summary>
    /// Opens the comparison dialog only when brl, brm and brn are all set and SonucEskimis returns
    /// false; otherwise it shows an information or warning box and returns without opening
    /// anything.
    /// </summary>
    private void OnCompareMethods(object? sender, EventArgs e)
    {
        if (brl == null || brm == null || brn == null)
        {
            MessageBox.Show(U.Pick(ama.apx.ud(), ama.apx.uE()), ama.apx.uc(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        if (SonucEskimis())
        {
            MessageBox.Show(EskimisNedeni(), U.Pick(ama.apx.uc(), ama.apx.uD()), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }
        // The using declaration disposes the modal dialog once ShowDialog returns.
        using var dialog = new MethodComparisonDialog(brl, brm, brn, bro, brp, brr, brf.Search.Solver);
        dialog.ShowDialog();
    }

    /// <summary>
    /// Copies btt's state to bvw.ShowSafetyMap and bui.Checked so both follow the same toggle; when
    /// btt is unchecked, byj.Text is left as it was.
    /// </summary>
    private void OnSafetyMapToggled(object? sender, EventArgs e)
    {
        bvw.ShowSafetyMap = btt.Checked;
        bui.Checked = btt.Checked;
        bvw.Invalidate();
        // An empty safety map gets its own status text instead of a count of zero.
        if (btt.Checked && bvw.SafetyMap.Count == 0)
        {
            byj.Text = U.Pick(ama.apx.ue(), ama.apx.uF());
            return;
        }
        if (btt.Checked)
        {
            string countText = U.English
                ? $"{bvw.SafetyMap.Count}{ama.apx.uG()}"
                : $"{bvw.SafetyMap.Count}{ama.apx.uf()}";
            byj.Text = countText + U.Pick(ama.apx.ug(), ama.apx.uH());
        }
    }

    /// <summary>
    /// Flips btt first, then calls the toggle handler so the view, bui and the status text follow
    /// the new state.
    /// </summary>
    private void OnSafetyMapMenuClick(object? sender, EventArgs e)
    {
        btt.Checked = !btt.Checked;
        OnSafetyMapToggled(sender, e);
    }

    /// <summary>
    /// Flips bvh and copies it to btj and bvw.ShowGrid directly; OnGridToggled is not called from
    /// here.
    /// </summary>
    private void OnGridMenuClick(object? sender, EventArgs e)
    {
        bvh.Checked = !bvh.Checked;
        btj.Checked = bvh.Checked;
        bvw.ShowGrid = bvh.Checked;
        bvw.Invalidate();
    }

    /// <summary>
    /// Flips bvi and copies it to btp, then shares the rest of the work with
    /// OnTrialSurfacesToggled.
    /// </summary>
    private void OnTrialSurfacesMenuClick(object? sender, EventArgs e)
    {
        bvi.Checked = !bvi.Checked;
        btp.Checked = bvi.Checked;
        OnTrialSurfacesToggled(sender, e);
    }

    private void OnTrialSurfacesToggled(object? sender, EventArgs e)
    {
        // Copying btp back into bvi keeps the two in step when this handler runs from btp itself;
        // from the menu path it changes nothing.
        bvi.Checked = btp.Checked;
        bvw.ShowTrialSurfaces = btp.Checked;
        // buq is shown only while trial surfaces are on, and both controls are invalidated so each
        // repaints.
        buq.Visible = btp.Checked;
        bvw.Invalidate();
        buq.Invalidate();
        if (btp.Checked && bvw.TrialSurfaces.Count == 0)
            byj.Text = U.Pick(ama.apx.uh(), ama.apx.uI());
    }

    private void OnGridStepChanged(object? sender, EventArgs e)
    {
        // Maps the combo index to a fixed step, e.g. index 3 gives 2 and index 6 gives 25; index
        // 0, -1 (no selection) or anything past 6 gives 0.
        bvw.GridStepOverride = btr.SelectedIndex switch
        {
            1 => 0.5,
            2 => 1d,
            3 => 2d,
            4 => 5d,
            5 => 10d,
            6 => 25d,
            _ => 0d,
        };
        bvw.Invalidate();
    }

    private void OnApplyNodeCoordinates(object? sender, EventArgs e)
    {
        // A missing graph or an out-of-range selected node index ends with an information box, so
        // the Nodes lookups below never run on a bad index.
        if (brf.Graph == null || brf.SelectedNode < 0 || brf.SelectedNode >= brf.Graph.Nodes.Count)
        {
            MessageBox.Show(U.Pick(ama.apx.ui(), ama.apx.uJ()), U.Pick(ama.apx.uj(), ama.apx.uK()), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        // The node's current coordinate is passed as the second argument of each ParseDouble call.
        double x = ParseDouble(bum.Text, brf.Graph.Nodes[brf.SelectedNode].X);
        double y = ParseDouble(buo.Text, brf.Graph.Nodes[brf.SelectedNode].Y);
        brf.MoveNode(brf.SelectedNode, x, y, true);
        // BolgeleriYenile runs after the move, and RefreshNodeEditor then rewrites both text boxes
        // from the node as brf now stores it.
        BolgeleriYenile();
        RefreshNodeEditor();
        string format = ama.apx.bJ();
        byj.Text = U.English
            ? $"{ama.apx.ul()}{x.ToString(format)}{ama.apx.Nx()}{y.ToString(format)}{ama.apx.uM()}"
            : $"{ama.apx.uk()}{x.ToString(format)}{ama.apx.Nx()}{y.ToString(format)}{ama.apx.uL()}";
    }

    private void RefreshNodeEditor()
    {
        // With no valid selection, the label gets its placeholder text and both coordinate boxes
        // are cleared.
        if (brf.Graph == null || brf.SelectedNode < 0 || brf.SelectedNode >= brf.Graph.Nodes.Count)
        {
            buk.Text = U.Pick(ama.apx.um(), ama.apx.uN());
            bum.Text = string.Empty;
            buo.Text = string.Empty;
            return;
        }
        Pt node = brf.Graph.Nodes[brf.SelectedNode];
        // Counts the regions that touch the selected node, for the editor's label.
        int regionCount = brf.Graph.RegionsTouching(brf.SelectedNode).Count();
        buk.Text = U.English
            ? $"{ama.apx.uo()}{regionCount}{ama.apx.uP()}"
            : $"{ama.apx.un()}{regionCount}{ama.apx.uO()}";
        // Both coordinates are formatted with CultureInfo.CurrentCulture and the shared bJ format
        // string.
        bum.Text = node.X.ToString(ama.apx.bJ(), CultureInfo.CurrentCulture);
        buo.Text = node.Y.ToString(ama.apx.bJ(), CultureInfo.CurrentCulture);
    }

    private void OnLegendPaint(object? sender, PaintEventArgs e)
    {
        Graphics graphics = e.Graphics;
        using var font = new Font(ama.apx.K(), 8f);
        using var textBrush = new SolidBrush(Color.FromArgb(70, 69, 66));
        string format = ama.apx.bJ();

        // The legend has two modes: with a factor threshold it draws a heat scale, and without one
        // it lists the trial-surface generators.
        double? threshold = bvw.FactorThreshold;
        if (threshold.HasValue)
        {
            double limit = threshold.GetValueOrDefault();
            // Keeps only the brj entries whose Item3 is at or below the threshold; the header
            // shows that count.
            var below = brj.Where(t => t.Item3 <= limit).ToList();
            string header = U.English
                ? $"{ama.apx.up()}{limit.ToString(format)}{ama.apx.jQ()}{below.Count}{ama.apx.uq()}"
                : $"{ama.apx.up()}{limit.ToString(format)}{ama.apx.jQ()}{below.Count}{ama.apx.uQ()}";
            graphics.DrawString(header, font, textBrush, 6f, 3f);
            // With no entries under the limit only the header is drawn, so Min below never runs on
            // an empty list.
            if (below.Count == 0)
                return;

            double minFactor = below.Min(t => t.Item3);
            // Draws 190 one-pixel columns from x=10 to x=199, each coloured by HeatColor(i/190),
            // so the fraction runs from 0 to 189/190.
            for (int i = 0; i < 190; i++)
            {
                using var heat = new SolidBrush(SectionView.HeatColor(i / 190f));
                graphics.FillRectangle(heat, 10f + i, 22f, 1f, 12f);
            }
            // The lowest factor found is printed at the left end of the bar and the threshold at
            // the right end (x=176).
            graphics.DrawString(minFactor.ToString(format), font, textBrush, 8f, 36f);
            graphics.DrawString(limit.ToString(format), font, textBrush, 176f, 36f);
            graphics.DrawString(QuadeLin.Ortak.OrtakDil.Metin(ama.apx.uR()), font, textBrush, 8f, 48f);
            graphics.DrawString(U.Pick(ama.apx.ur(), ama.apx.uS()), font, textBrush, 178f, 48f);
            return;
        }

        // Without a threshold, eight generator rows are drawn under the title.
        graphics.DrawString(U.T.TrialSurfaces.S, font, textBrush, 6f, 3f);
        (SurfaceGenerator Gen, string Name)[] generators =
        {
            (SurfaceGenerator.EntryExit, U.T.GenEntryExit.S),
            (SurfaceGenerator.ThreePoint, U.T.GenThreePoint.S),
            (SurfaceGenerator.CentreGrid, U.T.GenCentreGrid.S),
            (SurfaceGenerator.LayerTangent, U.T.GenLayerTangent.S),
            (SurfaceGenerator.Composite, U.T.GenComposite.S),
            (SurfaceGenerator.WeakLayer, U.T.GenWeakLayer.S),
            (SurfaceGenerator.Wedge, U.T.GenWedge.S),
            (SurfaceGenerator.Undermining, U.T.GenUndermining.S),
        };
        // Rows start at y=18 and step 12 px, so the eighth row sits at 18 + 7·12 = 102.
        float top = 18f;
        foreach (var (gen, name) in generators)
        {
            using var swatch = new SolidBrush(SectionView.ColorFor(gen));
            graphics.FillRectangle(swatch, 8f, top + 3f, 16f, 4f);
            // TryGetValue leaves count at 0 for a generator with no entry in bri, which sends it
            // to the muted branch.
            bri.TryGetValue(gen, out int count);
            if (count > 0)
            {
                graphics.DrawString($"{name}{ama.apx.us()}{count}{ama.apx.Dg()}", font, textBrush, 30f, top);
            }
            else
            {
                // Generators with no surfaces are written in a lighter grey with a suffix after
                // the name.
                using var muted = new SolidBrush(Color.FromArgb(160, 155, 148));
                graphics.DrawString(U.English ? name + ama.apx.ut() : name + ama.apx.uT(), font, muted, 30f, top);
            }
            top += 12f;
        }
    }

    /// <summary>
    /// Sets bvw.ShowGrid from btj only; bvh is not updated here, unlike the menu path.
    /// </summary>
    private void OnGridToggled(object? sender, EventArgs e)
    {
        bvw.ShowGrid = btj.Checked;
        bvw.Invalidate();
    }

    private void OnSnapToggled(object? sender, EventArgs e)
    {
        bvw.SnapToGrid = btk.Checked;
    }

    private void OnCloseDraftToggled(object? sender, EventArgs e)
    {
        bvw.CloseDraft = btl.Checked;
    }

    private void OnUndo(object? sender, EventArgs e)
    {
        // The refresh and status text happen only when brf.Undo returns true; otherwise nothing
        // changes.
        if (brf.Undo())
        {
            BolgeleriYenile();
            byj.Text = U.Pick(ama.apx.uU(), ama.apx.uu());
        }
    }

    private void OnRedo(object? sender, EventArgs e)
    {
        // Same pattern as OnUndo, gated on brf.Redo returning true.
        if (brf.Redo())
        {
            BolgeleriYenile();
            byj.Text = U.Pick(ama.apx.uV(), ama.apx.uv());
        }
    }

    private void OnSectionStatus(object? sender, string message)
    {
        // Shows the given message, then re-reads the selected node, since the sender may have
        // changed it.
        byj.Text = message;
        RefreshNodeEditor();
    }

    private void OnGeometryChanged(object? sender, EventArgs e)
    {
        BolgeleriYenile();
    }

    private void OnRegionSelected(object? sender, Region region)
    {
        // A null region is ignored.
        if (region == null)
            return;
        // The region's position in brg is used as its row index in bwi, and a position outside the
        // row range is skipped.
        int index = brg.IndexOf(region);
        if (index >= 0 && index < bwi.Rows.Count)
        {
            // brh is true only for the duration of this programmatic row selection and is reset
            // right after it.
            brh = true;
            bwi.ClearSelection();
            bwi.Rows[index].Selected = true;
            brh = false;
        }
    }

    private void OnRegionContextMenu(object? sender, (Region Region, int X, int Y) e)
    {
        Region region = e.Region;
        var menu = new ContextMenuStrip();
        // The first item is a disabled label carrying the region's label and formatted area.
        menu.Items.Add(new ToolStripLabel($"{ama.apx.nn()}{region.Label}{ama.apx.l()}{region.Area.ToString(ama.apx.CB())}{ama.apx.uW()}") { Enabled = false });
        menu.Items.Add(new ToolStripSeparator());

        if (brf.Materials.Count == 0)
            menu.Items.Add(new ToolStripMenuItem(U.Pick(ama.apx.uw(), ama.apx.uX())) { Enabled = false });

        // One item per material, checked only when it matches region.MaterialIndex and the region
        // kind is not Unassigned.
        for (int i = 0; i < brf.Materials.Count; i++)
        {
            // The loop variable is copied because the lambda would otherwise capture the shared i,
            // which equals Materials.Count by the time a click happens.
            int materialIndex = i;
            SoilLayer material = brf.Materials[i];
            string text = material.Kind switch
            {
                MaterialKind.Water => U.English ? material.Name + ama.apx.uY() : material.Name + ama.apx.ux(),
                MaterialKind.Surcharge => U.English ? material.Name + ama.apx.uZ() : material.Name + ama.apx.uy(),
                _ => material.Name,
            };
            var item = new ToolStripMenuItem(text) { Checked = region.MaterialIndex == i && region.Kind != RegionKind.Unassigned };
            item.Click += (_, _) => AssignMaterial(region, materialIndex);
            menu.Items.Add(item);
        }

        menu.Items.Add(new ToolStripSeparator());
        var gapItem = new ToolStripMenuItem(U.T.Gap.S) { Checked = region.Kind == RegionKind.Gap };
        // Gap and Excluded are assigned with material index -1 and value 0.
        gapItem.Click += (_, _) => AssignRegion(region, RegionKind.Gap, -1, 0d);
        menu.Items.Add(gapItem);
        var excludedItem = new ToolStripMenuItem(ama.apx.SW()) { Checked = region.Kind == RegionKind.Excluded };
        excludedItem.Click += (_, _) => AssignRegion(region, RegionKind.Excluded, -1, 0d);
        menu.Items.Add(excludedItem);
        menu.Items.Add(new ToolStripSeparator());
        var detachItem = new ToolStripMenuItem(U.Pick(ama.apx.uz(), ama.apx.VA()));
        detachItem.Click += (_, _) => DetachRegion(region);
        menu.Items.Add(detachItem);
        // The menu opens at e.X, e.Y relative to bvw.
        menu.Show(bvw, new Point(e.X, e.Y));
    }

    /// <summary>
    /// Removes the drawing segments that form the region's outer boundary: edges it shares with no
    /// other region, after a Yes/No confirmation.
    /// </summary>
    private void DetachRegion(Region region)
    {
        if (brf.Graph == null)
            return;

        var ownEdges = new HashSet<(int, int)>();
        IReadOnlyList<int> cycle = region.NodeCycle;
        for (int i = 0; i < cycle.Count; i++)
        {
            int from = cycle[i];
            int to = cycle[(i + 1) % cycle.Count];
            // Each edge is stored as (smaller, larger) so direction doesn't matter, and the last
            // node wraps to the first; cycle [3,7,9] gives (3,7), (7,9) and (3,9).
            ownEdges.Add(from < to ? (from, to) : (to, from));
        }

        var sharedEdges = new HashSet<(int, int)>();
        foreach (Region other in brf.Graph.Regions)
        {
            if (other == region)
                continue;
            IReadOnlyList<int> otherCycle = other.NodeCycle;
            for (int i = 0; i < otherCycle.Count; i++)
            {
                int from = otherCycle[i];
                int to = otherCycle[(i + 1) % otherCycle.Count];
                sharedEdges.Add(from < to ? (from, to) : (to, from));
            }
        }

        // What remains are edges that belong to this region alone.
        ownEdges.ExceptWith(sharedEdges);
        // If every edge is shared, the region is enclosed by others and nothing is removed.
        if (ownEdges.Count == 0)
        {
            MessageBox.Show(U.Pick(ama.apx.Va(), ama.apx.VB()) + U.Pick(ama.apx.Vb(), ama.apx.VC()), ama.apx.Vc(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        var segmentIndices = new List<int>();
        for (int s = 0; s < brf.Segments.Count; s++)
        {
            DrawingSegment segment = brf.Segments[s];
            // A segment matches an edge when its endpoints equal the edge's node coordinates in
            // either order; break keeps each segment index from being added twice, and indices are
            // added in ascending order.
            foreach (var (from, to) in ownEdges)
            {
                Pt a = brf.Graph.Nodes[from];
                Pt b = brf.Graph.Nodes[to];
                if ((SamePoint(segment.X1, segment.Y1, a) && SamePoint(segment.X2, segment.Y2, b))
                    || (SamePoint(segment.X1, segment.Y1, b) && SamePoint(segment.X2, segment.Y2, a)))
                {
                    segmentIndices.Add(s);
                    break;
                }
            }
        }

        if (segmentIndices.Count == 0)
        {
            MessageBox.Show(U.Pick(ama.apx.VD(), ama.apx.Vd()), ama.apx.Vc(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        string question = U.English
            ? $"{ama.apx.nP()}{region.Label}{ama.apx.VF()}{segmentIndices.Count}{ama.apx.Vf()}"
            : $"{ama.apx.nn()}{region.Label}{ama.apx.VE()}{segmentIndices.Count}{ama.apx.Ve()}";
        if (MessageBox.Show(question, U.Pick(ama.apx.VG(), ama.apx.Vg()), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            return;

        // The undo point is pushed before any segment is removed so the removal can be undone.
        brf.PushUndo(ama.apx.VH());
        // Removes from the highest index down so that earlier indices in the list stay valid.
        for (int i = segmentIndices.Count - 1; i >= 0; i--)
            brf.Segments.RemoveAt(segmentIndices[i]);
        brf.RebuildRegions(0.0001, 0.5);
        BolgeleriYenile();
        // After the geometry changes, the result scene and trial surfaces are cleared.
        bvw.ResultScene = null;
        bvw.TrialSurfaces = Array.Empty<(IReadOnlyList<Pt>, SurfaceGenerator, double)>();
        byj.Text = U.English
            ? $"{segmentIndices.Count}{ama.apx.VI()}"
            : $"{segmentIndices.Count}{ama.apx.Vh()}";
    }

    private static bool SamePoint(double x, double y, Pt p)
    {
        // Compares each axis with a 1e-7 tolerance; x 1.00000005 against 1.0 matches.
        return Math.Abs(x - p.X) < 1e-07 && Math.Abs(y - p.Y) < 1e-07;
    }

    private void AssignMaterial(Region region, int materialIndex)
    {
        // An out-of-range index is ignored.
        if (materialIndex < 0 || materialIndex >= brf.Materials.Count)
            return;

        SoilLayer material = brf.Materials[materialIndex];
        // Only water and surcharge materials are offered for the aligned stack of regions.
        bool appliesToStack = material.Kind == MaterialKind.Water || material.Kind == MaterialKind.Surcharge;
        if (appliesToStack && brf.Graph != null)
        {
            List<Region> stack = brf.Graph.CollectAlignedStack(region);
            // The stack question is asked only when more than one region lines up: Yes assigns the
            // whole stack, Cancel aborts, and No falls through to assign this region alone.
            if (stack.Count > 1)
            {
                string labels = string.Join(ama.apx.Vi(), stack.Select(r => r.Label));
                string message =
                    (U.English
                        ? $"{ama.apx.Vj()}{stack.Count}{ama.apx.VK()}"
                        : $"{ama.apx.VJ()}{stack.Count}{ama.apx.DF()}")
                    + (U.English ? labels + ama.apx.Mv() : ama.apx.Vk() + labels + ama.apx.Mv())
                    + Environment.NewLine + Environment.NewLine
                    + U.Pick(ama.apx.VL(), ama.apx.Vl())
                    + U.Pick(ama.apx.VM(), ama.apx.Vm())
                    + Environment.NewLine + Environment.NewLine
                    + U.Pick(ama.apx.VN(), ama.apx.Vn());
                DialogResult answer = MessageBox.Show(message, U.Pick(ama.apx.VO(), ama.apx.Vo()), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                if (answer == DialogResult.Cancel)
                    return;
                if (answer == DialogResult.Yes)
                {
                    AssignMaterialToRegions(stack, material, materialIndex);
                    return;
                }
            }
        }

        switch (material.Kind)
        {
            case MaterialKind.Water:
                AssignRegion(region, RegionKind.Water, materialIndex, 0d);
                return;
            case MaterialKind.Surcharge:
                // A region without a positive surcharge pressure starts the dialog at 100; if the
                // dialog is not confirmed with OK, the region is left unchanged.
                double pressure = region.SurchargePressure > 0d ? region.SurchargePressure : 100d;
                using (var dialog = new SurchargeDialog(region.Label, pressure))
                {
                    if (dialog.ShowDialog() == DialogResult.OK)
                        AssignRegion(region, RegionKind.Surcharge, materialIndex, dialog.Pressure);
                }
                break;
            default:
                AssignRegion(region, RegionKind.Soil, materialIndex, 0d);
                break;
        }
    }
}
