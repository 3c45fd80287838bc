namespace Renvefen.Core.Uygulama;

public sealed partial class WorkspaceState
{
    /// <summary>Değiştirici işlemden önce geçerli durumun kopyasını saklar (en fazla 50).</summary>
    public void PushUndo(string description)
    {
        undo.Add(Snapshot(description));
        // A new edit invalidates the redo branch.
        redo.Clear();
        // Beyond 50 entries the oldest one, at index 0, is dropped.
        if (undo.Count > 50)
        {
            undo.RemoveAt(0);
        }
    }

    /// <summary>Son işlemi geri alır; <c>false</c> geçmiş boşsa.</summary>
    public bool Undo()
    {
        if (undo.Count == 0)
        {
            return false;
        }
        // The current state goes to redo before the snapshot is applied, so Redo can return to it.
        redo.Add(Snapshot(baa.bdm.aNc()));
        WorkspaceSnapshot last = undo[undo.Count - 1];
        Apply(last);
        undo.RemoveAt(undo.Count - 1);
        return true;
    }

    /// <summary>Geri alınan işlemi yineler; <c>false</c> yineleme geçmişi boşsa.</summary>
    public bool Redo()
    {
        if (redo.Count == 0)
        {
            return false;
        }
        undo.Add(Snapshot(baa.bdm.aND()));
        WorkspaceSnapshot next = redo[redo.Count - 1];
        Apply(next);
        redo.RemoveAt(redo.Count - 1);
        return true;
    }

    private WorkspaceSnapshot Snapshot(string description)
    {
        // Only segments and region assignments other than None are captured. Materials, loads and
        // anchors are outside undo.
        var snap = new WorkspaceSnapshot { Description = description };
        foreach (DrawingSegment s in Segments)
        {
            snap.Segments.Add((s.X1, s.Y1, s.X2, s.Y2, s.Role, s.FromDxf));
        }
        if (Graph != null)
        {
            foreach (Region r in Graph.Regions)
            {
                if (r.Kind != RegionKind.None)
                {
                    // Assignments are keyed by an interior point rather than a region reference,
                    // because Apply rebuilds the graph.
                    Pt ip = r.InteriorPoint();
                    snap.Assignments.Add((ip.X, ip.Y, r.Kind, r.MaterialIndex, r.SurchargePressure));
                }
            }
        }
        return snap;
    }

    private void Apply(WorkspaceSnapshot snap)
    {
        Segments.Clear();
        foreach ((double x1, double y1, double x2, double y2, SegmentRole role, bool fromDxf) in snap.Segments)
        {
            Segments.Add(new DrawingSegment(x1, y1, x2, y2, role, fromDxf));
        }
        // The current assignments are not carried over: the regions hold the snapshot's alone.
        Graph = null;
        RebuildRegions();
        if (Graph == null)
        {
            return;
        }
        // Atamalar iç noktaya göre yeniden bağlanır (bölge numaraları değişmiş olabilir).
        foreach ((double px, double py, RegionKind kind, int material, double pressure) in snap.Assignments)
        {
            // An assignment whose point falls in no region is dropped. Regions not listed stay
            // unassigned.
            Region? target = Graph.RegionAt(px, py);
            if (target != null)
            {
                target.Kind = kind;
                target.MaterialIndex = material;
                target.SurchargePressure = pressure;
            }
        }
    }
}
