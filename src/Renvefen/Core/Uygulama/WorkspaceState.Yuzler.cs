namespace Renvefen.Core.Uygulama;

/// <summary>A face made from a drawn segment: the segment moved by <see cref="Offset"/> away from the slope.</summary>
public sealed class CalismaYuzu
{
    public int SegmentIndex { get; init; }
    /// <summary>How far the face stands from its segment (m), opposite to the slope.</summary>
    public double Offset { get; init; }
    public double X1 { get; init; }
    public double Y1 { get; init; }
    public double X2 { get; init; }
    public double Y2 { get; init; }
}

/// <summary>
/// The section's segment marks set from the drawing's context menu: the supports' anchored node
/// and the faces made from segments.
/// </summary>
public sealed partial class WorkspaceState
{
    private readonly List<CalismaYuzu> surfaces = new List<CalismaYuzu>();

    /// <summary>Segment marked as the supports' anchored node; -1 when none.</summary>
    public int FocusedSegmentIndex { get; set; } = -1;

    /// <summary>Faces made from segments, in the order they were made.</summary>
    public List<CalismaYuzu> Surfaces => surfaces;

    /// <summary>
    /// Makes a face from segment <paramref name="segmentIndex"/>: the segment is moved by the
    /// facing thickness along its normal towards the open space above it. Returns the face's index
    /// in <see cref="Surfaces"/>, or -1 for an unknown, zero-length or vertical segment (no open
    /// space above it).
    /// </summary>
    public int SeciliYuzOlustur(int segmentIndex)
    {
        if (segmentIndex < 0 || segmentIndex >= drawingSegments.Count)
            return -1;
        DrawingSegment s = drawingSegments[segmentIndex];
        double dx = s.X2 - s.X1, dy = s.Y2 - s.Y1, boy = s.Length;
        if (boy < 1e-9 || Math.Abs(dx) < 1e-9)
            return -1;
        // The unit normal that points up, i.e. away from the soil below the segment.
        double nx = -dy / boy, ny = dx / boy;
        if (ny < 0) { nx = -nx; ny = -ny; }
        double offset = kaplama.KalinlikM;
        surfaces.Add(new CalismaYuzu
        {
            SegmentIndex = segmentIndex,
            Offset = offset,
            X1 = s.X1 + nx * offset, Y1 = s.Y1 + ny * offset,
            X2 = s.X2 + nx * offset, Y2 = s.Y2 + ny * offset,
        });
        isDirty = true;
        return surfaces.Count - 1;
    }

    /// <summary>
    /// Called after a material was edited. The facing lines carry no material of their own, so
    /// the edit only marks the section as changed for the facing's next run.
    /// </summary>
    public void SyncKaplamaMalzemeKenarAdi(SoilLayer malzeme)
    {
        if (materials.Contains(malzeme))
            isDirty = true;
    }
}
