/*
 * Draws a slope cross-section into a DXF file: ground surface, soil boundaries or regions, water
 * level, surcharge arrows, supports, the slip surface with its slices, a soil-parameter table and
 * a title line with the factor of safety. Write derives the drawing extents and text height from
 * the ground width, registers the layers, then draws each element onto one shared DxfWriter
 * through its helpers. Every size (padding, text, arrows, bond offsets, table columns) scales with
 * that width, so proportions hold at any model size. The file is saved only after the caller's
 * extra drawing callback has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renvefen.Core;

namespace Renvefen.Core;

public static class SectionDxfExport
{
    private const string GroundLayer = "RENVEFEN_ARAZI";
    private const string SoilLinesLayer = "RENVEFEN_TABAKA";
    private const string StructureLayer = "RENVEFEN_YAPI";
    private const string RigidLayer = "RENVEFEN_RIJIT";
    private const string WaterLayer = "RENVEFEN_SU";
    private const string SupportLayer = "RENVEFEN_DESTEK";
    private const string SlipLayer = "RENVEFEN_KAYMA_YUZEYI";
    private const string SlicesLayer = "RENVEFEN_DILIM";
    private const string LabelsLayer = "RENVEFEN_ETIKET";
    private const string FrameLayer = "RENVEFEN_CERCEVE";

    /// <summary>
    /// Slices, result, title and the extra drawing callback are optional; with all of them omitted,
    /// only the model itself, the table and the frame text are drawn.
    /// </summary>
    public static void Write(string path, SlopeModel model, SliceSet? slices = null,
        CircleResult? result = null, string title = "", Action<DxfWriter>? ekCizim = null)
    {
        var f = new DxfWriter();

        var minX = model.GroundSurface.MinX;
        var maxX = model.GroundSurface.MaxX;
        // Width is floored at 1.0, so a zero-width ground still gives a positive text height;
        // ground from x=0 to x=120 gives w=120 and h=1.
        var w = Math.Max(maxX - minX, 1.0);
        double h = w / 120;
        // The ground surface needs at least one point here, because Enumerable.Max and Min throw
        // on an empty sequence.
        double maxY = model.GroundSurface.Points.Max(p => p.Y);
        double minY = model.GroundSurface.Points.Min(p => p.Y);
        // In a region profile, regions can reach below or above the ground points, so their bounds
        // widen the vertical extent.
        if (model.Profile is RegionProfile rp2 && rp2.Graph.Regions.Count > 0)
        {
            minY = Math.Min(minY, rp2.Graph.Regions.Min(r => r.MinY));
            maxY = Math.Max(maxY, rp2.Graph.Regions.Max(r => r.MaxY));
        }
        double pad = w * 0.05;
        f.MinX = minX - pad; f.MaxX = maxX + pad;
        // The margins leave room for the parameter table below the section and the title above it;
        // with w=120 and ground x from 0 to 120, X runs from -6 to 126 and Y from minY-36 to
        // maxY+14.4.
        f.MinY = minY - w * 0.3; f.MaxY = maxY + w * 0.12;
        f.TextHeight = h;

        // Katmanlar
        f.AddLayer(GroundLayer, 7);
        f.AddLayer(SoilLinesLayer, 8);
        f.AddLayer(StructureLayer, 1);
        f.AddLayer(RigidLayer, 6);
        f.AddLayer(WaterLayer, 5);
        f.AddLayer(SupportLayer, 2);
        f.AddLayer(SlipLayer, 1);
        f.AddLayer(SlicesLayer, 9);
        f.AddLayer(LabelsLayer, 3);
        f.AddLayer(FrameLayer, 7);

        // Arazi yüzeyi
        f.Polyline(GroundLayer, model.GroundSurface.Points);

        // Tabaka sınırları: bölge tabanlı profilde bölgeler kapalı çokgen olarak çizilir.
        if (model.Profile is RegionProfile rp)
        {
            DrawRegions(f, rp);
        }
        else
        {
            // The loop starts at index 1, so the first layer's top boundary is not drawn here;
            // boundaries with fewer than two points cannot form a line and are skipped.
            for (int i = 1; i < model.Layers.Count; i++)
            {
                if (model.Layers[i].TopBoundary.Count < 2) continue;
                f.Polyline(SoilLinesLayer, model.Layers[i].TopBoundary.Points);
            }
        }

        // Su
        if (model.Water.Enabled && model.Water.Level.Count >= 2)
        {
            f.Polyline(WaterLayer, model.Water.Level.Points);
            var p0 = model.Water.Level.Points[0];
            f.Text(WaterLayer, p0.X, p0.Y + f.TextHeight * 0.5, "Su seviyesi");
        }

        // Sürşarj yükü okları
        foreach (var s in model.Surcharges)
        {
            // Ground YAt clamps outside its x range, so NaN comes only from an empty ground line.
            if (double.IsNaN(model.GroundSurface.YAt((s.StartX + s.EndX) / 2))) continue;
            double ah = w / 60;
            // One arrow interval per w/40 of load length, with at least three; w=120 and a 10 m
            // load give 10/3 = 3.33, so steps=3 and four arrows at 0, 3.33, 6.67 and 10.
            int steps = Math.Max(3, (int)((s.EndX - s.StartX) / (w / 40)));
            for (int i = 0; i <= steps; i++)
            {
                double x = s.StartX + (s.EndX - s.StartX) * i / steps;
                double yy = model.GroundSurface.YAt(x);
                if (double.IsNaN(yy)) continue;
                // Each arrow is a shaft from ah above the ground down to it, plus two short head
                // strokes.
                f.Line(StructureLayer, x, yy + ah, x, yy);
                f.Line(StructureLayer, x, yy, x - ah * 0.2, yy + ah * 0.3);
                f.Line(StructureLayer, x, yy, x + ah * 0.2, yy + ah * 0.3);
            }
            double yMid = model.GroundSurface.YAt((s.StartX + s.EndX) / 2);
            // Only Q1 appears in the label.
            f.Text(LabelsLayer, s.StartX, yMid + ah * 1.6, $"q = {s.Q1:0.#} kPa");
        }

        // Ankrajlar / destekler
        foreach (var a in model.Anchors)
        {
            var t = a.Tip();
            double tx = t.X, ty = t.Y;
            f.Line(SupportLayer, a.HeadX, a.HeadY, tx, ty);
            // The bond zone is drawn as two lines offset by ±w/400 from the bond start to the tip;
            // piles and supports without a bond length get the single line only.
            if (a.BondLength > 1e-6 && a.Kind != SupportKind.Pile)
            {
                var bs = a.BondStart();
                double bx = bs.X, by = bs.Y;
                double d = w / 400;
                f.Line(SupportLayer, bx, by + d, tx, ty + d);
                f.Line(SupportLayer, bx, by - d, tx, ty - d);
            }
            // The label height is staggered by Number % 3 (1.4, 2.7 or 4.0 text heights), so
            // adjacent supports' names do not sit on top of each other.
            f.Text(SupportLayer, a.HeadX + f.TextHeight * 0.6, a.HeadY + f.TextHeight * (1.4 + (a.Number % 3) * 1.3), a.Name);
        }

        // DrawSachetsPage reads Slices[^1], so it needs at least one slice.
        if (slices != null && slices.IsValid && slices.Slices.Count > 0)
        {
            DrawSachetsPage(f, model, slices);
        }

        // Zemin parametre tablosu kesitin altında.
        DrawTableAndBorder(f, model, minX, minY - w * 0.06, w);

        // The title is placed relative to the highest ground point only, not the region bounds;
        // the result line sits 2.5 text heights below it.
        double title_y = model.GroundSurface.Points.Max(p => p.Y) + w / 20;
        if (title.Length > 0)
            f.Text(FrameLayer, minX, title_y, title, h * 2.0);
        if (result != null && result.IsValid)
            f.Text(FrameLayer, minX, title_y - h * 2.5,
                $"Güvenlik sayısı FS = {result.FactorOfSafety:0.000}  (gerekli ≥ {result.RequiredFactor:0.00})   " +
                $"{(result.Passed ? "UYGUN" : "SAĞLANMIYOR")}", h * 1.4);

        // Çağıranın ek çizimleri
        ekCizim?.Invoke(f);

        // Saving comes last so the callback's additions end up in the file.
        f.Save(path);
    }

    /// <summary>
    /// Kesitin altına zemin parametre tablosunu çizer: başlık satırı, her tabaka
    /// ya da bölge için bir satır ve tablonun altında bir not.
    /// </summary>
    private static void DrawTableAndBorder(DxfWriter f, SlopeModel model,
        double minX, double topY, double w)
    {
        double th = f.TextHeight;
        double rowH = th * 2.2;

        // Column offsets are fractions of w; the table extends 0.09w past the last column, so its
        // width is 0.57w (68.4 for w=120).
        double[] tableCols = [0, w * 0.055, w * 0.20, w * 0.27, w * 0.34, w * 0.41, w * 0.48];
        string[] headerLabels = ["Tabaka", "Zemin / malzeme tanımı", "γn (kN/m³)", "γsat (kN/m³)", "c' (kPa)", "φ' (°)", "Kurallar / su / durum"];

        var layers = new List<(string No, string Name, SoilLayer? Layer)>();
        if (model.Profile is RegionProfile rp)
        {
            // Regions are listed by label with Ignored ones left out; an out-of-range material
            // index gives no material, so the row shows the kind's name and dashes for its values.
            foreach (var r in rp.Graph.Regions.OrderBy(r => r.Label))
            {
                if (r.Kind == RegionKind.Ignored) continue;
                var material = r.MaterialIndex >= 0 && r.MaterialIndex < rp.Materials.Count ? rp.Materials[r.MaterialIndex] : null;
                layers.Add((r.Label, material?.Name ?? r.Kind.ToString(), material));
            }
        }
        else
        {
            int no = 1;
            foreach (var soil in model.Layers)
            {
                layers.Add((no.ToString(), soil.Name, soil));
                no++;
            }
        }
        // With no rows, neither the table nor the note is drawn.
        if (layers.Count == 0) return;

        double tableWidth = tableCols[^1] + w * 0.09;
        double tableLeft = minX;
        double tableRight = tableLeft + tableWidth;
        double tableTop = topY;
        // One header band plus one band per row; the line loop draws rows+2 horizontal lines to
        // enclose them all.
        double tableBottom = tableTop - rowH * (layers.Count + 1);
        double tableBodyCellOffset = th * 0.4;

        // Yatay çizgiler: başlık ve her satır
        for (int k = 0; k <= layers.Count + 1; k++)
        {
            double y2 = tableTop - rowH * k;
            f.Line(FrameLayer, tableLeft, y2, tableRight, y2);
        }

        // Dikey çizgiler
        foreach (var col in tableCols)
            f.Line(FrameLayer, tableLeft + col, tableTop, tableLeft + col, tableBottom);
        f.Line(FrameLayer, tableRight, tableTop, tableRight, tableBottom);

        // Başlık satırı
        for (int c = 0; c < headerLabels.Length; c++)
            f.Text(FrameLayer, tableLeft + tableCols[c] + tableBodyCellOffset, tableTop - rowH * 0.72, headerLabels[c], th);

        for (int row = 0; row < layers.Count; row++)
        {
            var lay = layers[row];
            // Text sits 0.72 of a row height below each band's top; the extra 1 skips the header
            // band.
            double rowY = tableTop - rowH * (row + 1.72);
            // The first matching case wins: no material, retaining structure, undrained,
            // impenetrable, otherwise drained.
            string refLabel = lay.Layer == null ? "—"
                : lay.Layer.Kind == MaterialKind.RetainingStructure ? "Yapı (adım 2)"
                : lay.Layer.StrengthModel == StrengthModel.Undrained ? $"Undrained cu={lay.Layer.UndrainedShearStrength:0.#}"
                : lay.Layer.IsImpenetrable ? "Geçirimsiz" : "Drained c'/φ'";
            string[] cells =
            [
                lay.No,
                lay.Name,
                lay.Layer?.UnitWeight.ToString("0.#") ?? "—",
                lay.Layer?.SaturatedUnitWeight.ToString("0.#") ?? "—",
                lay.Layer?.Cohesion.ToString("0.#") ?? "—",
                lay.Layer?.FrictionAngle.ToString("0.#") ?? "—",
                refLabel,
            ];
            for (int c = 0; c < cells.Length; c++)
                f.Text(FrameLayer, tableLeft + tableCols[c] + tableBodyCellOffset, rowY, cells[c], th);
        }

        f.Text(FrameLayer, tableLeft, tableBottom - rowH * 0.8,
            "Not: Karakteristik değerler ve seçilen metodlar afteki akışta olup her çizim, liste imzayla beraber kayıt edilebilir; her öğe K/SD olarak ayrılabilir.", th * 0.9);
    }

    private static void DrawRegions(DxfWriter f, RegionProfile rp)
    {
        foreach (var r in rp.Graph.Regions)
        {
            // Ignored regions are skipped before drawing, so their chosen layer is never used.
            string layer = r.Kind == RegionKind.Structure ? StructureLayer :
                r.Kind == RegionKind.RigidBlock ? RigidLayer : SoilLinesLayer;
            if (r.Kind == RegionKind.Ignored) continue;
            // Each region is drawn as a closed polygon.
            f.Polyline(layer, r.Points, true);
            var ip = r.InteriorPoint();
            f.Text(LabelsLayer, ip.X, ip.Y, r.Label, f.TextHeight * 1.3);
        }
    }

    private static void DrawSachetsPage(DxfWriter f, SlopeModel model, SliceSet slices)
    {
        // Kayma yüzeyi dilim tabanlarından çizilir.
        var bottom = new List<Pt>();
        // The slip line takes each slice's left base point plus the last slice's right base point,
        // so n slices give n+1 points.
        foreach (var s in slices.Slices)
            bottom.Add(new Pt(s.X1, s.YBaseLeft));
        bottom.Add(new Pt(slices.Slices[^1].X2, slices.Slices[^1].YBaseRight));
        f.Polyline(SlipLayer, bottom);

        // Each slice's left edge is drawn, and the last slice's right edge closes the set.
        foreach (var s in slices.Slices)
            f.Line(SlicesLayer, s.X1, s.YBaseLeft, s.X1, s.YTopLeft);
        var last = slices.Slices[^1];
        f.Line(SlicesLayer, last.X2, last.YBaseRight, last.X2, last.YTopRight);
        var top = new List<Pt>();
        foreach (var s in slices.Slices)
            top.Add(new Pt(s.X1, s.YTopLeft));
        top.Add(new Pt(last.X2, last.YTopRight));
        f.Polyline(SlicesLayer, top);
    }
}
