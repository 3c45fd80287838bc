using Iksa.Core.Domain;
using Renvefen.Core;

namespace Iksa.Core.Services.Drawing;

/// <summary>
/// DXF drawing of every section of the project, side by side: ground and excavation surfaces,
/// soil layer boundaries, the wall, water levels, anchors (free and grouted lengths) and struts.
/// Units are metres; y = 0 is the wall top, the retained side lies to the left of the wall.
/// </summary>
public sealed class ShoringDxfBuilder
{
    private const string KatmanZemin = "ZEMIN";
    private const string KatmanTabaka = "TABAKA";
    private const string KatmanDuvar = "DUVAR";
    private const string KatmanSu = "SU";
    private const string KatmanAnkraj = "ANKRAJ";
    private const string KatmanKok = "ANKRAJ_KOK";
    private const string KatmanPayanda = "PAYANDA";
    private const string KatmanYazi = "YAZI";

    private readonly ProjectModel _project;

    public ShoringDxfBuilder(ProjectModel project)
    {
        _project = project ?? throw new ArgumentNullException(nameof(project));
    }

    /// <summary>Builds the drawing.</summary>
    public DxfWriter Build()
    {
        var dxf = new DxfWriter();
        dxf.AddLayer(KatmanZemin, 3);
        dxf.AddLayer(KatmanTabaka, 8);
        dxf.AddLayer(KatmanDuvar, 7);
        dxf.AddLayer(KatmanSu, 5);
        dxf.AddLayer(KatmanAnkraj, 1);
        dxf.AddLayer(KatmanKok, 6);
        dxf.AddLayer(KatmanPayanda, 4);
        dxf.AddLayer(KatmanYazi, 7);

        double x0 = 0.0;
        foreach (var section in _project.Sections)
        {
            double genislik = CizSection(dxf, section, x0);
            x0 += genislik + 10.0;
        }
        return dxf;
    }

    /// <summary>Writes the drawing to a file.</summary>
    public void Save(string path) => Build().Save(path);

    /// <summary>Draws one section with its wall axis at x0 + left width; returns the width used.</summary>
    private double CizSection(DxfWriter dxf, ShoringSection section, double x0)
    {
        double h = Math.Max(0.1, section.Excavation.Height);
        double l = Math.Max(h, section.Wall.Height);
        double yarim = Iksa.Core.Services.OverallStabilityAdapter.WallHalfWidth(section);
        double sol = Math.Max(2.0 * h, section.Anchors.Count == 0 ? 0.0
            : section.Anchors.Max(a => (a.FreeLength + a.RootLength) * Math.Cos(a.Inclination * Math.PI / 180.0)) + 2.0);
        double sag = Math.Max(2.0 * h, section.Struts.Count == 0 ? 0.0 : section.Struts.Max(s => s.Length) / 2.0);
        double ax = x0 + sol;

        // Ground surfaces and the wall.
        dxf.Line(KatmanZemin, x0, 0.0, ax - yarim, 0.0);
        dxf.Line(KatmanZemin, ax + yarim, -h, ax + sag, -h);
        dxf.Polyline(KatmanDuvar, new[]
        {
            new Pt(ax - yarim, 0.0), new Pt(ax + yarim, 0.0), new Pt(ax + yarim, -l), new Pt(ax - yarim, -l),
        }, closed: true);

        // Layer boundaries, down to the wall toe plus a margin.
        double z = 0.0;
        foreach (var layer in _project.SoilFor(section).OrderBy(s => s.Number))
        {
            double ust = z;
            z += Math.Max(0.0, layer.Thickness);
            dxf.Text(KatmanTabaka, x0 + 0.2, -(ust + z) / 2.0, layer.Name, 0.25);
            if (z >= l + 2.0) break;
            dxf.Line(KatmanTabaka, x0, -z, ax - yarim, -z);
            if (z > h) dxf.Line(KatmanTabaka, ax + yarim, -z, ax + sag, -z);
        }

        // Water levels.
        if (Iksa.Core.Services.OverallStabilityAdapter.WaterLevels(section, h) is { } su)
        {
            dxf.Line(KatmanSu, x0, su.Retained, ax - yarim, su.Retained);
            dxf.Line(KatmanSu, ax + yarim, su.Excavation, ax + sag, su.Excavation);
        }

        // Anchors: free length, then the grouted root.
        foreach (var a in section.Anchors)
        {
            double aci = a.Inclination * Math.PI / 180.0;
            double dx = -Math.Cos(aci), dy = -Math.Sin(aci);
            double bx = ax - yarim, by = -a.Depth;
            double sx = bx + dx * a.FreeLength, sy = by + dy * a.FreeLength;
            double ux = sx + dx * a.RootLength, uy = sy + dy * a.RootLength;
            dxf.Line(KatmanAnkraj, bx, by, sx, sy);
            dxf.Polyline(KatmanKok, new[] { new Pt(sx, sy), new Pt(ux, uy) }, width: Math.Max(0.05, a.RootDiameter));
            dxf.Text(KatmanYazi, bx - 0.3, by + 0.15, "A" + a.Number, 0.2);
        }

        // Struts run horizontally across the excavation.
        foreach (var s in section.Struts)
        {
            dxf.Line(KatmanPayanda, ax + yarim, -s.Depth, ax + yarim + Math.Max(0.5, s.Length / 2.0), -s.Depth);
            dxf.Text(KatmanYazi, ax + yarim + 0.2, -s.Depth + 0.15, "P" + s.Number, 0.2);
        }

        dxf.Text(KatmanYazi, x0, 1.0, section.Name, 0.4);
        return sol + sag;
    }
}
