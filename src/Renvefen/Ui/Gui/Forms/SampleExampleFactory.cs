/*
 * Builds a fixed sample slope in a workspace state, replacing its segments and materials with four
 * soil layers. It then draws line segments for the ground profile, outer box, two layer
 * interfaces, a water line and two closed rectangles, and adds them to the state. Regions are then
 * tagged by probing interior points, and seismic and analysis settings are set.
 */
namespace Renvefen.Ui.Gui.Forms;

using Renvefen.Core;
using Renvefen.Core.Uygulama;

internal static class SampleExampleFactory
{
    public static void FillSlopeExample(WorkspaceState state)
    {
        state.Segments.Clear();
        state.Materials.Clear();
        state.Materials.Add(new SoilLayer { Number = 1, Name = "Üst yumuşak dolgu", UnitWeight = 18, SaturatedUnitWeight = 19.5, Cohesion = 8, FrictionAngle = 26, ArgbColor = unchecked((int)0xFFC0DD97) });
        state.Materials.Add(new SoilLayer { Number = 2, Name = "Killi ara katman", UnitWeight = 19, SaturatedUnitWeight = 20.5, Cohesion = 24, FrictionAngle = 21, ArgbColor = unchecked((int)0xFFFAC775) });
        state.Materials.Add(new SoilLayer { Number = 3, Name = U.Pick("Kumlu silt", "Sandy silt"), UnitWeight = 20, SaturatedUnitWeight = 21.5, Cohesion = 2, FrictionAngle = 34, ArgbColor = unchecked((int)0xFFB5D4F4) });
        state.Materials.Add(new SoilLayer { Number = 4, Name = "Gevşek kum zon", UnitWeight = 24, SaturatedUnitWeight = 24, Cohesion = 500, FrictionAngle = 45, ArgbColor = unchecked((int)0xFFD3D1C7) });

        var geometry = new List<DrawingSegment>();
        AddDrawingPath(geometry, SegmentRole.Boundary,
            (-26, 0), (-8, 0), (-2, -4), (4, -4), (10, -8), (34, -8));
        // These three segments close the outer box: both sides drop to y = -26, and the base joins
        // them.
        AddDrawingSegment(-26, 0, -26, -26, SegmentRole.Boundary, geometry);
        AddDrawingSegment(34, -8, 34, -26, SegmentRole.Boundary, geometry);
        AddDrawingSegment(-26, -26, 34, -26, SegmentRole.Boundary, geometry);
        // These two paths span the full width from x = -26 to 34 and split the ground into layers.
        AddDrawingPath(geometry, SegmentRole.Boundary, (-26, -6.5), (0, -8.5), (16, -12), (34, -13.5));
        AddDrawingPath(geometry, SegmentRole.Boundary, (-26, -15), (6, -17.5), (34, -19.5));
        AddDrawingPath(geometry, SegmentRole.Water, (-26, -9.5), (2, -12), (18, -15), (34, -16.5));

        // A 9-by-5 rectangle standing on the ground surface at y = 0, which is later tagged as
        // surcharge at (-18, 2.5).
        AddClosedDrawingPath(geometry, (-22, 0), (-13, 0), (-13, 5), (-22, 5));
        // A small rectangle resting on the bench at y = -4, which is later tagged as Park with
        // material 3 at (5.1, -2.3).
        AddClosedDrawingPath(geometry, (4, -4), (6.2, -4), (6.2, -0.6), (4, -0.6));

        state.AddSegments(geometry, U.Pick("örnek-bolge", "sample-region"), 1e-06);
        // Each SetRegion call probes a point inside one closed area. The surcharge call passes
        // material -1 and a pressure of 110.
        SetRegion(state, -18.0, 2.5, RegionKind.Surcharge, -1, 110);
        SetRegion(state, 5.1, -2.3, RegionKind.Park, 3);
        SetRegion(state, -14, -3, RegionKind.Soil, 0);
        SetRegion(state, -14, -11, RegionKind.Soil, 1);
        SetRegion(state, -14, -21, RegionKind.Soil, 2);
        // Any region still untagged becomes soil, and its layer is chosen from the centroid
        // height. For example, a centroid at -12 is not above -8 but is above -16, so it gets
        // material 1.
        foreach (var region in state.Regions)
        {
            if (region.Kind != RegionKind.None) continue;
            region.Kind = RegionKind.Soil;
            region.MaterialIndex = region.CentroidY > -8 ? 0 : (region.CentroidY > -16 ? 1 : 2);
        }

        state.SelectedMaterialIndex = 0;
        state.Seismic.Enabled = true; state.Seismic.Sds = 0.8; state.Seismic.St = 1.0; state.WaterUnitWeight = 9.807;
        state.Settings.MinimumSliceCount = 30; state.Settings.RequiredFactorStaticTemporary = 1.5; state.Settings.RequiredFactorSeismic = 1.1;
    }

    /// <summary>
    /// A point with no graph or no region under it is silently skipped. Material defaults to -1 and
    /// surcharge to 0.
    /// </summary>
    private static void SetRegion(WorkspaceState state, double x, double y, RegionKind kind, int material = -1, double surcharge = 0)
    {
        var region = state.Graph?.RegionAt(x, y);
        if (region is null) return;
        region.Kind = kind;
        region.MaterialIndex = material;
        region.SurchargePressure = surcharge;
    }

    private static void AddDrawingSegment(double x1, double y1, double x2, double y2, SegmentRole role, List<DrawingSegment> target)
        => target.Add(new DrawingSegment(x1, y1, x2, y2, role, false));

    /// <summary>
    /// Joins consecutive points, so n points give n - 1 segments. For example, the six-point ground
    /// profile gives five segments, and fewer than two points give none.
    /// </summary>
    private static void AddDrawingPath(List<DrawingSegment> target, SegmentRole role, params (double X, double Y)[] points)
    {
        for (var i = 0; i + 1 < points.Length; i++)
            AddDrawingSegment(points[i].X, points[i].Y, points[i + 1].X, points[i + 1].Y, role, target);
    }

    /// <summary>
    /// The modulo wraps the last point back to the first, so n points give n Boundary segments.
    /// Four corners give four edges.
    /// </summary>
    private static void AddClosedDrawingPath(List<DrawingSegment> target, params (double X, double Y)[] points)
    {
        for (var i = 0; i < points.Length; i++)
        {
            var current = points[i];
            var next = points[(i + 1) % points.Length];
            AddDrawingSegment(current.X, current.Y, next.X, next.Y, SegmentRole.Boundary, target);
        }
    }
}
