/*
 * Cuts a slip surface into vertical slices and fills in each slice's geometry, weight, loads, base
 * strength and pore pressure. Build first checks the surface against the terrain and soil profile
 * and finds its entry and exit x. It may then move the upslope end to a tension crack. Next it
 * collects slice boundaries from uniform spacing, surface vertices, terrain edge crossings,
 * surface break points and surcharge points, and merges gaps that are too narrow. The helpers
 * below supply column weights, layer thickness, centroid heights, the crack position and checks
 * against structure footings. Every rejection goes through Fail, which adds to the same message
 * list that warnings use and returns an invalid SliceSet.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renvefen.Core
{
    /// <summary>
    /// Builds the vertical slices inside the active slip surface.
    /// </summary>
    public static partial class Slicer
    {
        /// <summary>
        /// Wraps the circle as a Circular surface, so both overloads run the same checks.
        /// </summary>
        public static SliceSet Build(SlopeModel model, SlipCircle circle) => Build(model, SlipSurface.FromCircle(circle));

        /// <summary>Builds slices for any <see cref="SlipSurface"/> (circle, composite or
        /// polygonal) with reference to the terrain profile.</summary>
        public static SliceSet Build(SlopeModel model, SlipSurface surface)
        {
            // For Circular and Composite surfaces c is the given circle. For polygonal surfaces it
            // is the centre and radius that MakePolygonal derives or MakeArc sets. It is used
            // below for arc crossings and moment arms.
            var c = surface.AsCircle();

            // One list holds both non-fatal notes and the final rejection reason, and both valid
            // and failed results return it.
            var messages = new List<string>();
            // A terrain polyline needs at least two points before YAt, MinX or an intersection
            // means anything.
            if (model.GroundSurface.Count < 2)
            {
                return Fail(messages, "Yüzey geometrisi tanımlı değil");
            }

            if (!model.Profile.Validate(out string profileError))
            {
                return Fail(messages, profileError);
            }

            // Entry/exit points of the slip surface against the terrain. A polygonal surface uses
            // its own x-extent; the other kinds intersect the circular arc with the terrain.
            List<double> xs;
            if (surface.Kind == SurfaceKind.Polygonal && surface.Path != null)
            {
                xs = new List<double> { surface.Path.MinX, surface.Path.MaxX };
            }
            else
            {
                // Only the first and last crossings are used below, as entry and exit.
                xs = CircleGeometry.IntersectPolylineWithLowerArc(model.GroundSurface, c.CenterX, c.CenterY, c.Radius);
            }
            if (xs.Count < 2)
            {
                return Fail(messages, "Kayma dairesi ile zemin yüzeyi kesişmiyor");
            }
            // Extra crossings only add a warning; the outermost pair still bounds the slices.
            if (xs.Count > 2)
            {
                messages.Add(Ceviri.C("Dll.SafetyFactorSolver.Circle06", xs.Count));
            }
            double xEntry = xs[0], xExit = xs[xs.Count - 1];
            double width = xExit - xEntry;

            // The entry and exit points must lie within the terrain's own x-extent.
            double xLo = model.GroundSurface.MinX, xHi = model.GroundSurface.MaxX;
            // The 1e-9 tolerance lets an end point that sits on a terrain end point pass despite
            // rounding.
            if (xEntry < xLo - 1e-9 || xExit > xHi + 1e-9)
            {
                return Fail(messages, $"Dll.SafetyFactorSolver.Circle01 ({xEntry:F4}, {xExit:F4}) [{xLo:F4}, {xHi:F4}]");
            }
            if (width <= 1e-9)
            {
                return Fail(messages, "Dilim genişlikleri sıfıra indirgendi");
            }

            // The surface must lie on or below the terrain between its entry and exit points.
            for (int k = 1; k < 40; k++)
            {
                double x = xEntry + width * k / 40.0;
                double ya = surface.YAt(x);
                // The tolerance for how far the surface may rise above the ground is looser for
                // polylines. For example, width 50 gives max(5e-5, 1e-4) = 1e-4, while arcs get
                // 1e-6. Only the 39 interior points at k/40 of the width are tested.
                double yGround = surface.Kind == SurfaceKind.Polygonal ? Math.Max(width * 1e-6, 1e-4) : 1e-6;
                if (double.IsNaN(ya) || ya > model.GroundSurface.YAt(x) + yGround)
                {
                    return Fail(messages, "Daireyi mekansal profil (zemin çizgisi + kesici bloklar) içine sığdırmak mümkün değil");
                }
            }
            // The surface must pass through material everywhere along it.
            for (int j = 1; j < 60; j++)
            {
                double x = xEntry + width * j / 60.0;
                double ya = surface.YAt(x);
                if (double.IsNaN(ya)) return Fail(messages, "Daire kemeri malzeme sınırına ulaşamıyor");
                // The probe offset grows with the surface width; width 20 gives 2e-5. Material is
                // looked for slightly below, just below, slightly above and then 1e-6 above the
                // surface, and the first hit wins.
                double band = Math.Max(width, 1.0) * 1e-6;
                int m = model.Profile.MaterialAt(x, ya - band);
                if (m < 0) m = model.Profile.MaterialAt(x, ya - 1e-9);
                if (m < 0) m = model.Profile.MaterialAt(x, ya + band);
                if (m < 0) m = model.Profile.MaterialAt(x, ya + 1e-6);
                if (m < 0) return Fail(messages, $"Dll.SafetyFactorSolver.Circle02 ({x:F4}, {ya:F4})");
            }
            // Sliding runs from the higher terrain end towards the lower one.
            int slide = model.GroundSurface.YAt(xEntry) >= model.GroundSurface.YAt(xExit) ? 1 : -1;
            // The check gets the lower terrain end: xExit when sliding runs toward +x (slide = 1),
            // otherwise xEntry.
            string tensileRejectNear = FindArmPoint(model, surface, slide > 0 ? xExit : xEntry, slide);
            if (tensileRejectNear != null) return Fail(messages, tensileRejectNear);

            // Tension crack: on the upslope side the slices start at the crack, whose depth comes
            // from the model settings.
            double crackDepth = 0d, crestCutX = double.NaN, crestWater = 0d;
            // With no crack setting, crackDepth stays 0 and crestCutX stays NaN in the result.
            if (model.Settings.CekmeCatlagi != default)
            {
                crackDepth = CekmeCatlagi.Derinlik(model);
                // A depth of 1e-6 or less is treated as no crack.
                if (crackDepth > 1e-6)
                {
                    double? c1 = CrestCutX(model, surface, xEntry, xExit, slide, crackDepth);
                    if (!c1.HasValue) return Fail(messages, Ceviri.C("Dll.SafetyFactorSolver.Circle05", crackDepth));
                    crestCutX = c1.Value;
                    // Only the upslope end moves to the crack, so the slices start at the crack
                    // and the crack itself carries no soil.
                    if (slide > 0) xEntry = crestCutX; else xExit = crestCutX;
                    width = xExit - xEntry;
                    if (width <= 1e-9) return Fail(messages, "Dilim genişlikleri sıfıra indirgendi");
                    // Water thrust is computed only when the crack is set as water-filled;
                    // otherwise crestWater stays 0 and no slice gets a crack force.
                    if (model.Settings.CekmeCatlagiSuDolu) crestWater = CekmeCatlagi.SuItkisi(crackDepth, model.Water.WaterUnitWeight);
                }
                else
                {
                    crackDepth = 0d;
                }
            }

            // Slice boundaries: a uniform minimum count plus the break points collected below.
            var bounds = new SortedSet<double> { xEntry, xExit };
            // Uniform spacing with at least two parts. For example, width 30 with a minimum count
            // of 10 gives minW 3 and interior bounds at 3, 6, …, 27. The SortedSet drops exact
            // duplicates of later break points.
            double minW = width / Math.Max(2, model.Settings.MinimumSliceCount);
            for (int i = 1; i < model.Settings.MinimumSliceCount; i++) bounds.Add(xEntry + i * minW);
            foreach (var b in model.Profile.ImpenetrableBlocks)
            {
                // Only the part of the block that overlaps the slice range is sampled, at 41
                // evenly spaced points.
                double lo = Math.Max(xEntry, b.MinX), hi = Math.Min(xExit, b.MaxX);
                if (hi > lo)
                {
                    const int samples = 40;
                    int prevShape = int.MinValue;
                    for (int i = 0; i <= samples; i++)
                    {
                        double sx = lo + (hi - lo) * i / samples;
                        double sy = surface.YAt(sx);
                        if (double.IsNaN(sy)) { prevShape = int.MinValue; continue; }
                        if (b.Contains(sx, sy))
                        {
                            return Fail(messages, "Renvefen.CriticalArcCrossesBlock" + b.Label +
                                "Renvefen.CriticalArcCrossesBlockSuffix");
                        }

                        // The surface must not pass from above a block to below it between two samples.
                        var spans = b.VerticalSpansAt(sx);
                        // Shape codes: 1 means above the block, -1 below it, 2 within its vertical
                        // extent, and MinValue means the block has no span at this x.
                        int shape;
                        if (spans.Count == 0) shape = int.MinValue;
                        else if (sy > spans.Max(s => s.CeilY)) shape = 1;   // above the top
                        else if (sy < spans.Min(s => s.FloorY)) shape = -1; // below the bottom
                        else shape = 2;                                      // inside
                        // Going straight from 1 to -1 or back between neighbouring samples means
                        // the surface crossed the block between them. A sample inside, with no
                        // span or with a NaN surface resets the comparison.
                        if ((prevShape == 1 && shape == -1) || (prevShape == -1 && shape == 1))
                        {
                            return Fail(messages, "Renvefen.CriticalArcFlipsAroundBlock" + b.Label + "Renvefen.CriticalArcFlipsAroundBlockSuffix");
                        }
                        prevShape = shape;
                    }
                }
            }
            if (surface.Kind == SurfaceKind.Polygonal && surface.Path != null)
            {
                // A polygonal slip surface's own vertices become slice boundaries directly.
                foreach (var pt in surface.Path.Points) if (pt.X > xEntry + 1e-9 && pt.X < xExit - 1e-9) bounds.Add(pt.X);
            }

            // These terrain edges add their end points, their crossings with the arc of c and
            // their crossings with every ground segment as boundaries.
            foreach (var (p0, p1) in SkyLineEdges(model))
            {
                foreach (double x in new[] { p0.X, p1.X })
                {
                    if (x > xEntry + 1e-9 && x < xExit - 1e-9) bounds.Add(x);
                }
                foreach (double x in CircleGeometry.IntersectSegmentWithLowerArc(p0, p1, c.CenterX, c.CenterY, c.Radius))
                {
                    if (x > xEntry + 1e-9 && x < xExit - 1e-9) bounds.Add(x);
                }
                for (int i = 0; i < model.GroundSurface.Count - 1; i++)
                {
                    if (TryIntersect(p0, p1, model.GroundSurface.Points[i], model.GroundSurface.Points[i + 1], out double sx)
                        && sx > xEntry + 1e-9 && sx < xExit - 1e-9)
                    {
                        bounds.Add(sx);
                    }
                }
            }
            // These are vertices of the contact line (Composite) or of the path (Polygonal);
            // Circular surfaces yield none.
            foreach (double radiusBreak in surface.BreakXsBetween(xEntry, xExit))
            {
                if (radiusBreak > xEntry + 1e-9 && radiusBreak < xExit - 1e-9) bounds.Add(radiusBreak);
            }
            // Surcharge start, end and intermediate points become slice boundaries as well.
            foreach (var surcharge in model.Surcharges)
            {
                // Inactive surcharges add no boundaries; the load loop below does not check
                // Active.
                if (!surcharge.Active) continue;
                var surchargeXs = new List<double> { surcharge.StartX, surcharge.EndX };
                foreach (var pt in surcharge.Points) surchargeXs.Add(pt.X);
                foreach (double sx in surchargeXs)
                {
                    if (sx > xEntry + 1e-9 && sx < xExit - 1e-9) bounds.Add(sx);
                }
            }

            // The merge threshold is a fraction of the current width; width 40 with ratio 0.01
            // gives 0.4.
            double minSliceWidth = width * model.Settings.MinimumSliceWidthRatio;
            var xsSorted = new List<double>(bounds);
            // Walks from the second-to-last boundary down to index 1 and drops boundary i when its
            // gap to the right neighbour is below the threshold; the outer end points are never
            // removed. For example, 0, 5, 5.2, 10 with 0.4: at i = 2 the gap 4.8 is kept, at i = 1
            // the gap 0.2 drops 5, leaving 0, 5.2, 10.
            for (int i = xsSorted.Count - 2; i >= 1; i--)
            {
                if (xsSorted[i + 1] - xsSorted[i] < minSliceWidth) xsSorted.RemoveAt(i);
            }

            var slices = new List<Slice>();
            ISoilProfile p = model.Profile;
            // These band lists are passed to ColumnBands and TabakaTavaniDerinligi for every
            // slice.
            var bandsL = new List<ColumnBand>();
            var bandsR = new List<ColumnBand>();
            var bandsBot = new List<ColumnBand>();
            for (int i = 0; i < xsSorted.Count - 1; i++)
            {
                double x1 = xsSorted[i], x2 = xsSorted[i + 1];
                double w = x2 - x1;
                double xm = (x1 + x2) / 2;
                double ya = surface.YAt(x1), yb = surface.YAt(x2), ycs = surface.YAt(xm);
                double yL = model.GroundSurface.YAt(x1), yR = model.GroundSurface.YAt(x2);
                // A slice with any undefined base point is skipped. Numbering stays continuous
                // because Number comes from slices.Count.
                if (double.IsNaN(ya) || double.IsNaN(yb) || double.IsNaN(ycs)) continue;

                p.ColumnBands(x1, ya, yL, bandsL);
                p.ColumnBands(x2, yb, yR, bandsR);
                // Trapezoid rule: the mean of the column weights per unit width at both edges,
                // times the width. For example, 200 and 300 with w = 2 give 500.
                double soilWeight = (WeightOfColumnAbove(p, model, x1, bandsL) + WeightOfColumnAbove(p, model, x2, bandsR)) / 2 * w;

                // A surcharge counts only where the slice base is not above its transfer level.
                double rewI = 0d, facI = 0d, sismikI = 0d;
                foreach (var surcharge in model.Surcharges)
                {
                    // A surcharge is skipped only when its transfer level is defined and the slice
                    // base mid-point is at or above it.
                    if (!double.IsNaN(surcharge.TransferY) && ycs > surcharge.TransferY - 1e-9) continue;
                    double amount = surcharge.IntensityAt(xm) * w;
                    rewI += amount;
                    // rewI is the total load, split into permanent (facI) and every other kind
                    // (sismikI).
                    if (surcharge.Kind == LoadKind.Permanent) facI += amount; else sismikI += amount;
                }

                bool isOnBoundary = surface.IsOnHardBoundary(xm);
                // On the contact line the base material is looked for just above the base,
                // otherwise just below it; the fallbacks try the other offsets in turn.
                int iBand = p.MaterialAt(xm, isOnBoundary ? ycs + 1e-6 : ycs - 1e-9);
                double band = Math.Max(xExit - xEntry, 1.0) * 1e-6;
                if (iBand < 0) iBand = p.MaterialAt(xm, ycs - band);
                if (iBand < 0) iBand = p.MaterialAt(xm, ycs + 1e-6);
                if (iBand < 0) iBand = p.MaterialAt(xm, ycs + band);
                if (iBand < 0) return Fail(messages, $"Dll.SafetyFactorSolver.Circle03 ({xm:F4}, {ycs:F4})");

                var soilMat = p.Materials[iBand];
                double Cc = 0d;
                double cuActive = soilMat.CuArtisiEtkin(model.Settings);
                // Extra cohesion equals cuActive times the unbroken thickness of the base material
                // above the slice base, and is added to the effective cohesion.
                if (cuActive > 0d) Cc = cuActive * TabakaTavaniDerinligi(p, model, xm, ycs, iBand, bandsBot);

                double yMid = (ya + yb) / 2;
                double yhat = model.Water.LevelAt(xm, model.GroundSurface);
                // Hydrostatic pressure at the base mid-point from the water level. For example,
                // level 12, yMid 9 and unit weight 9.81 give 29.43. A level of -infinity or one at
                // or below the base gives 0.
                double sc = double.IsNegativeInfinity(yhat) || yhat <= yMid ? 0d : (yhat - yMid) * model.Water.WaterUnitWeight;
                // A value from UAlanindan, when present, replaces the hydrostatic one.
                if (model.Water.UAlanindan(xm, yMid) is { } uAlanindan) sc = uAlanindan;

                // Slices narrower than a millionth of the total width are not added.
                if (w >= width * 1e-6)
                {
                    // Base inclination measured in the sliding direction: with slide = 1, a base
                    // dropping from left to right gives a positive alpha.
                    double alpha = Math.Atan2(slide * (ya - yb), w);
                    double area = (yL - ya + (yR - yb)) / 2 * w;
                    double hc = AverageHc(model.Settings.HcMethod, x1, x2, ya, yb, yL, yR, ycs);
                    double cx2 = xm, cy2 = yMid + hc;
                    // dxC is mirrored by slide so that arms are measured in the sliding direction
                    // whichever way the slope faces.
                    double dxC = slide * (xm - c.CenterX), dyC = yMid - c.CenterY;
                    double sinA = Math.Sin(alpha), cosA = Math.Cos(alpha);
                    // The vector from the centre to the base mid-point is projected onto the
                    // base's tangent and normal directions.
                    double leverX = -(dxC * sinA + dyC * cosA);
                    double leverN = dxC * cosA - dyC * sinA;
                    // Water in the tension crack acts on the slice next to the crack, a third of the
                    // crack depth above its base.
                    double crackForce = 0d, crackY = 0d, crackArm = 0d;
                    // The crack slice is the one whose upslope edge lies on crestCutX: its left
                    // edge when slide > 0, its right edge otherwise.
                    if (crestWater > 0d && (slide > 0 ? Math.Abs(x1 - crestCutX) < 1e-9 : Math.Abs(x2 - crestCutX) < 1e-9))
                    {
                        double yCrackBase = slide > 0 ? ya : yb;
                        crackForce = crestWater; crackY = yCrackBase + crackDepth / 3; crackArm = c.CenterY - crackY;
                    }
                    slices.Add(new Slice
                    {
                        Number = slices.Count + 1, X1 = x1, X2 = x2, Width = w,
                        YBaseLeft = ya, YBaseRight = yb, YBaseMid = ycs, YTopLeft = yL, YTopRight = yR,
                        AlphaRad = alpha, Area = area, SoilWeight = soilWeight,
                        PermanentSurcharge = facI, VariableSurcharge = sismikI, SurchargeWeight = rewI,
                        BaseLayerIndex = iBand, Cohesion = soilMat.EffectiveCohesion + Cc, FrictionAngleDeg = soilMat.EffectiveFrictionAngle,
                        MaterialName = soilMat.Name, PoreWaterPressure = sc,
                        Hc = hc, CentroidX = cx2, CentroidY = cy2,
                        LeverArmShear = leverX, LeverArmNormal = leverN,
                        MomentArmWeight = -dxC, MomentArmSeismic = c.CenterY - cy2,
                        CrackWaterForce = crackForce, CrackWaterY = crackY, CrackWaterArm = crackArm
                    });
                }
            }

            // Fewer than three slices after merging and skipping rejects the surface.
            if (slices.Count < 3) return Fail(messages, "Renvefen.MinimumThreeSlicesRequired");
            int flats = 0;
            // Only a composite surface can leave its circle; a slice whose base lies off the arc
            // counts as flat.
            foreach (var s in slices)
            {
                if (surface.Kind != SurfaceKind.Composite) continue;
                // A composite slice counts as flat when its mid base is more than 1e-6 away from
                // the arc, which means it lies on the contact line.
                if (Math.Abs(s.YBaseMid - CircleGeometry.LowerArcY(c.CenterX, c.CenterY, c.Radius, s.Xm)) > 1e-6) flats++;
            }

            return new SliceSet
            {
                Slices = slices, XEntry = xEntry, XExit = xExit, SlideDirection = slide,
                IsValid = true, Kind = surface.Kind, FlatSliceCount = flats, Messages = messages, CatlakDerinligiM = crackDepth,
                CatlakX = crestCutX, CatlakSuItkisi = crestWater
            };
        }

        /// <summary>
        /// Height above <paramref name="yTaban"/> over which the column at <paramref name="x"/>
        /// continues in the base material <paramref name="malzeme"/> without interruption.
        /// </summary>
        public static double TabakaTavaniDerinligi(ISoilProfile profile, SlopeModel model, double x, double yTaban, int malzeme, List<ColumnBand> bantlar = null)
        {
            // A column with no ground above the base has zero thickness.
            double yGround = model.GroundSurface.YAt(x);
            if (double.IsNaN(yGround) || yGround <= yTaban + 1e-12) return 0d;
            if (bantlar == null) bantlar = new List<ColumnBand>();
            profile.ColumnBands(x, yTaban, yGround, bantlar);
            // Sorting by the band bottom lets the walk go upward from the base.
            bantlar.Sort((a, b) => a.YLow.CompareTo(b.YLow));
            // Walk up the bands from the base; a gap or another material ends the walk.
            double height = yTaban;
            foreach (var b in bantlar)
            {
                // Bands wholly below the height reached so far are skipped. For example, base 2
                // with bands [2,5] and [5,8] of the base material and [8,10] of another gives 6.
                if (b.YHigh <= height + 1e-9) continue;
                if (b.YLow > height + 1e-6) break;
                if (b.MaterialIndex != malzeme) break;
                height = b.YHigh;
            }
            return Math.Max(0d, height - yTaban);
        }

        /// <summary>
        /// Adds, for each band, its thickness above the water level times the unit weight and its
        /// thickness below it times the saturated unit weight. For example, band 0 to 6, level 4,
        /// 18 and 20 give 2·18 + 4·20 = 116.
        /// </summary>
        private static double WeightOfColumnAbove(ISoilProfile profile, SlopeModel model, double x, List<ColumnBand> bands)
        {
            // A level of -infinity makes every band count as dry, because belowH becomes -infinity
            // and is clamped to 0.
            double level = model.Water.LevelAt(x, model.GroundSurface);
            double weight = 0d;
            foreach (var b in bands)
            {
                // Bands with no valid material index add no weight.
                if (b.MaterialIndex < 0 || b.MaterialIndex >= profile.Materials.Count) continue;
                var mat = profile.Materials[b.MaterialIndex];
                double aboveH = b.YHigh - Math.Max(b.YLow, level);
                double belowH = Math.Min(b.YHigh, level) - b.YLow;
                // If the level makes the heights undefined, the whole band is counted as dry.
                if (double.IsNaN(aboveH)) aboveH = b.Height;
                if (double.IsNaN(belowH)) belowH = 0d;
                weight += Math.Max(0d, aboveH) * mat.UnitWeight + Math.Max(0d, belowH) * mat.SaturatedUnitWeight;
            }
            return weight;
        }

        /// <summary>Terrain edges whose end points and crossings are used as additional slice
        /// boundaries.</summary>
        private static IEnumerable<(Pt Start, Pt End)> SkyLineEdges(SlopeModel model)
        {
            var pts = model.GroundSurface.Points;
            for (int i = 0; i < pts.Count - 1; i++)
            {
                // Neighbour heights outside the polyline are set to -infinity; a segment with no
                // neighbour on either side is skipped.
                double left = i > 0 ? pts[i - 1].Y : float.NegativeInfinity;
                double rightY = i + 1 < pts.Count - 1 ? pts[i + 2].Y : float.NegativeInfinity;
                if (double.IsInfinity(left) && double.IsInfinity(rightY)) continue; // no outside at all
                double mid = (pts[i].Y + pts[i + 1].Y) / 2;
                // dip is the higher of the two neighbour heights, or the only one that exists.
                double dip = double.IsInfinity(left) || (!double.IsInfinity(rightY) && rightY > left) ? rightY : left;
                if (dip >= pts[i].Y - 1e-12 && dip >= pts[i + 1].Y - 1e-12) continue; // not strictly above its neighbours
                // Three edges are produced: a vertical one from the left ground point to the mean
                // height, a slanted one to the dip height at the right x, and a vertical one back
                // up to the right ground point.
                yield return (new Pt(pts[i].X, pts[i].Y), new Pt(pts[i].X, mid));
                yield return (new Pt(pts[i].X, mid), new Pt(pts[i + 1].X, dip));
                yield return (new Pt(pts[i + 1].X, dip), new Pt(pts[i + 1].X, pts[i + 1].Y));
            }
        }

        /// <summary>Intersection of segments a-b and c-d; <paramref name="x"/> is the x of the
        /// crossing point.</summary>
        private static bool TryIntersect(Pt a, Pt b, Pt c, Pt d, out double x)
        {
            x = 0;
            double r = b.X - a.X, s = b.Y - a.Y, t = d.X - c.X, u = d.Y - c.Y;
            double den = r * u - s * t;
            // Parallel or nearly parallel segments give no crossing.
            if (Math.Abs(den) < 1e-15) return false;
            double p = ((c.X - a.X) * u - (c.Y - a.Y) * t) / den;
            double qq = ((c.X - a.X) * s - (c.Y - a.Y) * r) / den;
            // p and qq are the crossing's positions along a-b and c-d; ends count within 1e-9. For
            // example, (0,0)-(2,2) against (0,2)-(2,0) gives den -8, p = qq = 0.5 and x = 1.
            if (p < -1e-9 || p > 1 + 1e-9 || qq < -1e-9 || qq > 1 + 1e-9) return false;
            x = a.X + p * r;
            return true;
        }

        private static double AverageHc(HcMethod method, double x1, double x2, double yA, double yB, double yL, double yR, double ycs)
        {
            if (method == HcMethod.HalfMeanHeight)
            {
                // Half of the mean column height of the slice.
                return ((yL - yA) + (yR - yB)) / 4;
            }
            // Otherwise the slice quadrilateral is taken in order base left, base right, top
            // right, top left, and its centroid is found by the shoelace formula.
            double[] x = { x1, x2, x2, x1 };
            double[] y = { yA, yB, yR, yL };
            double area = 0, moment = 0;
            for (int k = 0; k < 4; k++)
            {
                int l = (k + 1) % 4;
                double cross = x[k] * y[l] - x[l] * y[k];
                area += cross;
                moment += (y[k] + y[l]) * cross;
            }
            // A degenerate quadrilateral falls back to the half-mean height.
            if (Math.Abs(area) < 1e-15) return ((yL - yA) + (yR - yB)) / 4;
            // This is the centroid height: the y-weighted cross sum divided by three times the
            // cross sum. A 2-wide by 4-high rectangle gives 2, the same as HalfMeanHeight.
            double yCentroid = moment / (3 * area);
            return yCentroid - ycs;
        }

        /// <summary>
        /// x of the tension crack: scans from the upslope end of the surface towards the other end
        /// for the first point where the soil above the surface is at least <paramref name="hc"/>
        /// deep and refines it by bisection. Returns null when that point is only the far end.
        /// </summary>
        private static double? CrestCutX(SlopeModel model, SlipSurface surface, double xEntry, double xExit, int slide, double hc)
        {
            double f(double x)
            {
                // Thickness of soil between the ground and the surface at x.
                return model.GroundSurface.YAt(x) - surface.YAt(x);
            }
            double xe = slide > 0 ? xEntry : xExit;
            double cix = slide > 0 ? xExit : xEntry;
            double prv = xe;
            // Scans 400 equal steps from the upslope end. At the first step that is deep enough,
            // 60 bisection steps narrow the gap to the previous step while keeping hiY on the
            // deep-enough side.
            for (int i = 1; i <= 400; i++)
            {
                double cur = xe + (cix - xe) * i / 400.0;
                double fc = f(cur);
                // An undefined depth just moves the start of the bisection gap forward.
                if (double.IsNaN(fc)) { prv = cur; continue; }
                if (fc >= hc)
                {
                    double loY = prv, hiY = cur;
                    for (int k = 0; k < 60; k++)
                    {
                        double mid = 0.5 * (loY + hiY);
                        double fm = f(mid);
                        if (!double.IsNaN(fm) && fm >= hc) hiY = mid; else loY = mid;
                    }
                    // A crack found only at the far end would leave no slices, so it is reported
                    // as none.
                    return Math.Abs(hiY - cix) < 1e-9 ? null : hiY;
                }
                prv = cur;
            }
            return null;
        }

        /// <summary>
        /// Checks the slip surface's end point against the structure footings that are in contact
        /// with the ground. Returns a rejection message, or <c>null</c> when the surface is
        /// acceptable.
        /// </summary>
        internal static string FindArmPoint(SlopeModel model, SlipSurface surface, double xEntry, int slide)
        {
            // Region profiles test only the footings whose TemasVar is set, using each footing's
            // base; other profiles test structures by their bounding box.
            if (model.Profile is RegionProfile region)
            {
                foreach (var yapi in region.YapiTabanlari())
                {
                    if (!yapi.TemasVar) continue;
                    var reject = TestArmPoint(model, surface, xEntry, slide, yapi.TabanMinX, yapi.TabanMaxX, yapi.TabanY, yapi.MaxY);
                    if (reject != null) return reject;
                }
            }
            else
            {
                foreach (var s in model.Profile.SupportedStructures)
                {
                    if (s.Kind != RegionKind.Structure) continue;
                    var reject = TestArmPoint(model, surface, xEntry, slide, s.MinX, s.MaxX, s.MinY, s.MaxY);
                    if (reject != null) return reject;
                }
            }
            return null;
        }

        private static string TestArmPoint(SlopeModel model, SlipSurface surface, double xEntry, int slide, double minX, double maxX, double minY, double maxY)
        {
            double width = maxX - minX;
            if (width <= 1e-9) return null;
            // The tolerances scale with the footing width: width 10 gives a strong band of 1e-3
            // and a loose one of 1e-2.
            double strongBand = Math.Max(1e-4, width * 1e-4), looseBand = Math.Max(width * 1e-3, 1e-3);
            double bottomY = model.GroundSurface.YAt(minX - looseBand), rightY = model.GroundSurface.YAt(maxX + looseBand);
            // When the ground just outside both sides of the footing is undefined or not above its
            // base, the footing is not tested.
            if ((double.IsNaN(bottomY) || bottomY <= minY + strongBand)
                && (double.IsNaN(rightY) || rightY <= minY + strongBand)) return null;

            // An end point strictly inside the footing's width is rejected.
            if (xEntry > minX + strongBand && xEntry < maxX - strongBand)
            {
                return Ceviri.C("Dll.SafetyFactorSolver.Circle04");
            }

            bool skirt = Math.Abs(xEntry - minX) <= strongBand;
            bool tip = Math.Abs(xEntry - maxX) <= strongBand;
            if (skirt || tip)
            {
                // At a footing edge, the surface is sampled a tiny step against the sliding
                // direction. If that point lies between the footing base and top, the surface is
                // rejected.
                double offset = -slide * Math.Max(width * 1e-6, 1e-7);
                double entry = surface.YAt(xEntry + offset);
                if (double.IsNaN(entry)) entry = surface.YAt(xEntry);
                if (!double.IsNaN(entry) && entry > minY + strongBand && entry < maxY + strongBand)
                {
                    return Ceviri.C("Dll.SafetyFactorSolver.Circle05");
                }
            }
            return null;
        }

        private static SliceSet Fail(List<string> messages, string message)
        {
            // The reason is added to the shared list, so notes gathered earlier stay in the failed
            // result.
            messages.Add(message);
            return new SliceSet { IsValid = false, Messages = messages };
        }
    }
}
