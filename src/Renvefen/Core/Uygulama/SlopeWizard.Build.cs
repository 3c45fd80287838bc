/*
 * Builds a two-dimensional benched slope cross-section from a SlopeWizardSpec. Build checks the
 * input and returns a failed result at the first problem. It then walks the ground surface from
 * left to right, with the crest edge at (0,0) and y growing more negative downward, and closes the
 * model with two vertical sides and a horizontal base. Next it works out the label levels and cuts
 * each horizontal layer boundary to the parts that lie inside the soil, using ZeminIciAraliklar,
 * which samples the ground height through ZeminYAt. Notes collects readable remarks as it goes and
 * is returned with the geometry.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renvefen.Core.Uygulama
{
    public static class SlopeWizard
    {
        /// <summary>
        /// Returns a failed result, with only a message, at the first input check that fails.
        /// </summary>
        public static SlopeWizardResult Build(SlopeWizardSpec spec)
        {
            var notes = new List<string>();
            if (spec.Faces.Count == 0)
            {
                return Fail("At least one slope stage is required.");
            }

            foreach (var face in spec.Faces)
            {
                if (face.Vertical <= 1e-9)
                {
                    return Fail("Each stage must have a positive height.");
                }

                if (face.Horizontal < 0)
                {
                    return Fail("A stage run cannot be negative.");
                }
            }

            if (spec.CrestLength < 0 || spec.ToeLength < 0)
            {
                return Fail("Crest and toe lengths cannot be negative.");
            }

            var totalHeight = spec.TotalHeight;
            // An extension or depth of zero or less means "choose it automatically", which gives 2
            // × TotalHeight. For example, a total height of 10 m gives a 20 m extension or depth.
            var solUz = spec.LeftExtension > 1e-9 ? spec.LeftExtension : 2.0 * totalHeight;
            var sagUz = spec.RightExtension > 1e-9 ? spec.RightExtension : 2.0 * totalHeight;
            var altDerinlik = spec.BottomDepth > 1e-9 ? spec.BottomDepth : 2.0 * totalHeight;
            // One note is added if any of the three values was chosen automatically. The note
            // lists all three values, including any that were supplied.
            if (spec.LeftExtension <= 1e-9 || spec.RightExtension <= 1e-9 || spec.BottomDepth <= 1e-9)
            {
                notes.Add($"Total height {totalHeight:0.##} m. Left extension {solUz:0.##} m, right extension {sagUz:0.##} m, bottom depth {altDerinlik:0.##} m"
                    + " were set automatically.");
            }

            var arazi = new List<Pt>();
            double ddx = 0, y = 0;
            // A back slope is applied only when both of its parts are positive. The rise is the
            // left extension × V / H. For example, 20 m at 1V:2H gives a left end point of (−20,
            // 10).
            if (spec.BackSlopeVertical > 1e-9 && spec.BackSlopeHorizontal > 1e-9)
            {
                var gri = solUz / spec.BackSlopeHorizontal * spec.BackSlopeVertical;
                arazi.Add(new Pt(-solUz, gri));
                notes.Add($"Back slope rises {gri:0.##} m over the left extension.");
            }
            else
            {
                arazi.Add(new Pt(-solUz, 0));
            }

            // The crest edge is the origin. Every face, berm and layer depth is measured from
            // here.
            arazi.Add(new Pt(0, 0));
            if (spec.CrestLength > 1e-9)
            {
                ddx += spec.CrestLength;
                arazi.Add(new Pt(ddx, 0));
            }

            // The label sits at the middle of the crest. With no crest length it sits at x = 0.
            var labelSites = new List<(string label, double x, double y)>
            {
                ("Top platform", spec.CrestLength * 0.5, 0),
            };
            // Each face moves the cursor right by its run and down by its height. A berm is added
            // only between faces and never after the last face. For example, faces (5,5) with a 2
            // m berm, then (5,5), give the points (5,−5), (7,−5) and (12,−10).
            for (var i = 0; i < spec.Faces.Count; i++)
            {
                var face = spec.Faces[i];
                ddx += face.Horizontal;
                y -= face.Vertical;
                arazi.Add(new Pt(ddx, y));
                if (i < spec.Faces.Count - 1 && face.BermWidth > 1e-9)
                {
                    labelSites.Add(($"{i + 1}. berm", ddx + face.BermWidth * 0.5, y));
                    ddx += face.BermWidth;
                    arazi.Add(new Pt(ddx, y));
                }
            }

            // tepeX and tepeY hold the foot of the last face, before the toe length is added.
            // Every elevation below is measured relative to this point.
            var tepeX = ddx;
            var tepeY = y;
            if (spec.ToeLength > 1e-9)
            {
                ddx += spec.ToeLength;
                arazi.Add(new Pt(ddx, y));
            }

            var sagY = y;
            if (spec.ForeSlopeVertical > 1e-9 && spec.ForeSlopeHorizontal > 1e-9)
            {
                var gri = sagUz / spec.ForeSlopeHorizontal * spec.ForeSlopeVertical;
                sagY = y - gri;
                arazi.Add(new Pt(ddx + sagUz, sagY));
                notes.Add($"Fore slope drops {gri:0.##} m over the right extension.");
            }
            else
            {
                arazi.Add(new Pt(ddx + sagUz, y));
            }

            var sagX = ddx + sagUz;
            var solX = -solUz;
            // The base lies altDerinlik below the lower of the toe level and the right end. A
            // higher left end, raised by a back slope, does not move the base.
            var tabanY = Math.Min(tepeY, sagY) - altDerinlik;

            var cizgiler = new List<DrawingSegment>();
            // Consecutive ground points are joined into segments. The three lines after this loop
            // close the outline into one polygon.
            for (var i = 0; i + 1 < arazi.Count; i++)
            {
                cizgiler.Add(new DrawingSegment(arazi[i].X, arazi[i].Y, arazi[i + 1].X, arazi[i + 1].Y, SegmentRole.Boundary, false));
            }

            cizgiler.Add(new DrawingSegment(solX, arazi[0].Y, solX, tabanY, SegmentRole.Boundary, false));
            cizgiler.Add(new DrawingSegment(sagX, sagY, sagX, tabanY, SegmentRole.Boundary, false));
            cizgiler.Add(new DrawingSegment(solX, tabanY, sagX, tabanY, SegmentRole.Boundary, false));

            // The overall angle is atan(height / run). For example, 10 m over 20 m gives 26.6°. A
            // run of zero is reported as 90°.
            var angle = spec.TotalRun > 1e-9 ? Math.Atan(totalHeight / spec.TotalRun) * 180.0 / Math.PI : 90.0;
            notes.Add($"Profile: height {totalHeight:0.##} m, run {spec.TotalRun:0.##} m, overall angle {angle:0.0}°.");

            // With no toe length, the label still sits 0.5 m to the right of the foot of the
            // slope.
            labelSites.Add(("Toe", tepeX + Math.Max(spec.ToeLength, 1.0) * 0.5, tepeY));

            var seviyeler = new List<SlopeBenchLevel>();
            foreach (var (label, level, levelY) in labelSites)
            {
                // With elevations on, a level gets ToeElevation + (y − tepeY). For example, with
                // the toe at y = −10 and ToeElevation 100, the crest is at 110. With elevations
                // off, the raw y is used.
                var kot = spec.UseElevations ? spec.ToeElevation + (levelY - tepeY) : levelY;
                seviyeler.Add(new SlopeBenchLevel(label, level, levelY, kot));
            }

            if (spec.UseElevations)
            {
                notes.Add($"Elevations: toe {spec.ToeElevation:0.##} m, crest {spec.ToeElevation + totalHeight:0.##} m, berms {Math.Max(spec.Faces.Count - 1, 0)}.");
            }

            var katmanSegmentleri = new List<DrawingSegment>();
            var katmanC = new List<SlopeLayerLine>();
            var bıraktılan = 0.0;
            var atlanan = 0;
            var kirmali = 0;
            // Layer depths are added up downward from the crest level, y = 0. A thickness of zero
            // or less is skipped without adding depth, but the numbering keeps the list index i +
            // 1, so gaps remain in the numbers.
            for (var i = 0; i < spec.LayerThicknesses.Count; i++)
            {
                var kalınlık = spec.LayerThicknesses[i];
                if (kalınlık <= 1e-9)
                {
                    continue;
                }

                bıraktılan += kalınlık;
                var levelY = -bıraktılan;
                // A boundary at or below the base, or one that meets no soil, is counted as
                // skipped and not drawn.
                if (levelY <= tabanY + 1e-9)
                {
                    atlanan += 1;
                    continue;
                }

                var aralıklar = ZeminIciAraliklar(arazi, levelY, solX, sagX);
                if (aralıklar.Count == 0)
                {
                    atlanan += 1;
                    continue;
                }

                foreach (var (xsol, xsag) in aralıklar)
                {
                    katmanSegmentleri.Add(new DrawingSegment(xsol, levelY, xsag, levelY, SegmentRole.Boundary, false));
                }

                // A boundary counts as drawn in parts when its first piece starts right of the
                // left side or its last piece ends left of the right side.
                if (aralıklar[aralıklar.Count - 1].end < sagX - 1e-9 || aralıklar[0].start > solX + 1e-9)
                {
                    kirmali += 1;
                }

                // XStart and XEnd run from the start of the first piece to the end of the last
                // piece, so they also cover any gaps between pieces.
                katmanC.Add(new SlopeLayerLine(i + 1, levelY, spec.UseElevations ? spec.ToeElevation + (levelY - tepeY) : levelY, kalınlık, bıraktılan)
                {
                    XStart = aralıklar[0].start,
                    XEnd = aralıklar[aralıklar.Count - 1].end,
                });
            }

            if (katmanC.Count > 0)
            {
                var referans = spec.UseElevations ? spec.ToeElevation + totalHeight : 0.0;
                notes.Add($"{katmanC.Count} layer boundaries drawn; reference elevation {referans:0.##} m.");
            }

            if (kirmali > 0)
            {
                notes.Add($"{kirmali} layer boundaries are cut by the slope face" + " and drawn in parts.");
            }

            if (atlanan > 0)
            {
                notes.Add($"{atlanan} layer boundaries fall outside the model" + " and were skipped.");
            }

            // The berm count in the message is the number of faces minus one, whatever the berm
            // widths are.
            return new SlopeWizardResult
            {
                Success = true,
                Message = $"{spec.Faces.Count} stages, {Math.Max(spec.Faces.Count - 1, 0)} berms created.",
                Segments = cizgiler,
                GroundPoints = arazi,
                LayerSegments = katmanSegmentleri,
                LayerLines = katmanC,
                BenchLevels = seviyeler,
                Notes = notes,
            };
        }

        /// <summary>
        /// Returns the x-intervals along the line at height y where the ground lies strictly above
        /// y, inside [solX, sagX]. The break points are the two ends, the ground vertices that lie
        /// between them, and the points where a ground segment crosses y strictly. Each gap between
        /// break points is classed by the ground height at its middle, and neighbouring soil gaps
        /// are merged. For example, ground from (0,0) to (10,−10) at y = −4 gives [solX, 4]. The
        /// result is empty if there are fewer than two points or the range is empty.
        /// </summary>
        public static List<(double start, double end)> ZeminIciAraliklar(IReadOnlyList<Pt> arazi, double y, double solX, double sagX)
        {
            var sonuç = new List<(double start, double end)>();
            if (arazi.Count < 2 || sagX <= solX)
            {
                return sonuç;
            }

            var sınırlar = new List<double> { solX, sagX };
            for (var i = 0; i + 1 < arazi.Count; i++)
            {
                var a = arazi[i];
                var b = arazi[i + 1];
                if (a.X > solX && a.X < sagX)
                {
                    sınırlar.Add(a.X);
                }

                if ((a.Y - y) * (b.Y - y) < 0 && Math.Abs(b.Y - a.Y) > 1e-12)
                {
                    var kesim = a.X + (y - a.Y) * (b.X - a.X) / (b.Y - a.Y);
                    if (kesim > solX && kesim < sagX)
                    {
                        sınırlar.Add(kesim);
                    }
                }
            }

            sınırlar.Sort();
            double? başlangıç = null;
            var bitiş = solX;
            for (var i = 0; i + 1 < sınırlar.Count; i++)
            {
                var x1 = sınırlar[i];
                var x2 = sınırlar[i + 1];
                // Gaps shorter than 1e-9 are ignored without closing the current interval, so
                // duplicate break points do not split an interval.
                if (x2 - x1 < 1e-9)
                {
                    continue;
                }

                var arazi1 = ZeminYAt(arazi, 0.5 * (x1 + x2));
                if (arazi1 > y + 1e-9)
                {
                    başlangıç ??= x1;
                    bitiş = x2;
                }
                else if (başlangıç.HasValue)
                {
                    sonuç.Add((başlangıç.Value, bitiş));
                    başlangıç = null;
                }
            }

            // Closes an interval that reaches the right end.
            if (başlangıç.HasValue)
            {
                sonuç.Add((başlangıç.Value, bitiş));
            }

            return sonuç;
        }

        /// <summary>
        /// Interpolates linearly on the first segment that contains x, within 1e-12. Vertical
        /// segments are skipped. Outside the profile it returns the y of the nearest end point. The
        /// list must not be empty.
        /// </summary>
        private static double ZeminYAt(IReadOnlyList<Pt> noktalar, double x)
        {
            for (var i = 0; i + 1 < noktalar.Count; i++)
            {
                var a = noktalar[i];
                var b = noktalar[i + 1];
                if (b.X - a.X > 1e-12 && x >= a.X - 1e-12 && x <= b.X + 1e-12)
                {
                    return a.Y + (x - a.X) * (b.Y - a.Y) / (b.X - a.X);
                }
            }

            return x < noktalar[0].X ? noktalar[0].Y : noktalar[noktalar.Count - 1].Y;
        }
        /// <summary>
        /// Sets only Success and Message; no geometry and no notes are filled in.
        /// </summary>
        private static SlopeWizardResult Fail(string m) => new SlopeWizardResult { Success = false, Message = m };
    }
}
