/*
 * Keeps the plan's contour polylines and section lines in two lists that every other member reads
 * and edits in place. ImportContours joins loose two-point segments into point chains and appends
 * them as numbered contours without elevations. AutoAssignAll first clears derived elevations and
 * then passes each section's end points, the contour list and the interval to ContourTools.
 * BuildSectionModel reads the same list through ContourTools.ExtractSection and wraps the
 * resulting profile in a closed boundary. HitTest and the Douglas–Peucker simplifier both use
 * DistanceToSegment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Cizim;

namespace Renvefen.Core.Uygulama
{
    /// <summary>
    /// Plan üzerindeki eş yükseklik eğrilerini ve kesit hatlarını tutar. Eğrilere kesit
    /// hatları boyunca kot atanır ve kesit modeli bu kotlardan üretilir;
    /// bkz. <see cref="ContourTools.AutoAssignAlongSection"/>.
    /// </summary>
    public sealed class PlanProject
    {
        /// <summary>
        /// Passed unchanged as the interval argument to ContourTools.AutoAssignAlongSection, and
        /// nothing in this class checks its value.
        /// </summary>
        private double contourInterval;
        private readonly List<ContourLine> contours = new List<ContourLine>();
        private readonly List<SectionLine> sections = new List<SectionLine>();

        /// <summary>
        /// Exposes the backing list itself rather than a copy, so edits made by callers show up in
        /// every count and query here.
        /// </summary>
        public List<ContourLine> Contours => contours;

        /// <summary>Plana çizilmiş kesit hatları.</summary>
        public List<SectionLine> Sections => sections;

        /// <summary>Eş aralığı (m).</summary>
        public double ContourInterval
        {
            get => contourInterval;
            set => contourInterval = value;
        }

        /// <summary>Atanmış eğri sayısı (otomatik + kullanıcı).</summary>
        public int AssignedCount => Contours.Count(c => c.HasElevation);

        /// <summary>
        /// Counts only contours flagged UserAssigned, which are the ones ClearDerivedElevations
        /// leaves untouched.
        /// </summary>
        public int UserAssignedCount => Contours.Count(c => c.UserAssigned);

        // ------------------------------------------------------------------
        // Eğri içe aktarma: düz segment listesi → tutarlı yollar.
        // ------------------------------------------------------------------

        /// <summary>Düz segment listesinden, uçları birleşen zincirler kurar. Her zincir
        /// bir <see cref="ContourLine"/> olur. Kot bu adımda atanmaz.</summary>
        public int ImportContours(IEnumerable<(double x1, double y1, double x2, double y2)> segments,
                                  double snapTolerance = 0.0001)
        {
            // Each entry is a chain of points under construction, and a new segment extends the
            // first chain whose head or tail lies within snapTolerance of either end of the
            // segment.
            var parcalar = new List<List<Pt>>();
            foreach (var (x1, y1, x2, y2) in segments)
            {
                var a = new Pt(x1, y1);
                var b = new Pt(x2, y2);
                var eklendi = false;
                foreach (var part in parcalar)
                {
                    // The tests run in a fixed order: tail against a, tail against b, head against
                    // a, then head against b. The first hit wins, and the segment joins only that
                    // chain even if it also touches another one, so chains that meet are joined
                    // later by the merge pass.
                    if (SamePoint(part[part.Count - 1], a, snapTolerance)) { part.Add(b); eklendi = true; }
                    else if (SamePoint(part[part.Count - 1], b, snapTolerance)) { part.Add(a); eklendi = true; }
                    else if (SamePoint(part[0], a, snapTolerance)) { part.Insert(0, b); eklendi = true; }
                    else if (SamePoint(part[0], b, snapTolerance)) { part.Insert(0, a); eklendi = true; }
                    if (eklendi) break;
                }
                if (!eklendi)
                {
                    // A segment that touches no chain starts a new two-point chain, so every chain
                    // holds at least two points.
                    parcalar.Add(new List<Pt> { a, b });
                }
            }

            // Zincirleri de birbirine bağlamaya çalış (ör. bölünmüş bir çizgi)
            var birlesti = true;
            // After every merge the scan restarts from the first pair, because RemoveAt shifts the
            // indices. The loop ends after a full pass with no merge. Where two tails or two heads
            // meet, chain j is reversed before the join.
            while (birlesti)
            {
                birlesti = false;
                for (var i = 0; i < parcalar.Count && !birlesti; i++)
                {
                    for (var j = i + 1; j < parcalar.Count && !birlesti; j++)
                    {
                        var u = parcalar[i];
                        if (SamePoint(u[u.Count - 1], parcalar[j][0], snapTolerance))
                        {
                            // Skip(1) drops the first point of j because it duplicates the last
                            // point of i. For example, i = [P,Q] and j = [Q,R] give [P,Q,R].
                            parcalar[i].AddRange(parcalar[j].Skip(1));
                            parcalar.RemoveAt(j);
                            birlesti = true;
                            // This skips the remaining tests for the pair, and the loop conditions
                            // then end the pass.
                            continue;
                        }
                        var s = parcalar[i][0];
                        var t = parcalar[j];
                        if (SamePoint(s, t[t.Count - 1], snapTolerance))
                        {
                            // The head of i meets the tail of j, so i is appended to j and the
                            // joined list is stored in slot i. The points then run from the head
                            // of j to the tail of i.
                            parcalar[j].AddRange(parcalar[i].Skip(1));
                            parcalar[i] = parcalar[j];
                            parcalar.RemoveAt(j);
                            birlesti = true;
                            continue;
                        }
                        if (SamePoint(u[u.Count - 1], t[t.Count - 1], snapTolerance))
                        {
                            // Tail of i meets tail of j. j is appended in reverse order.
                            var ters = new List<Pt>(t);
                            ters.Reverse();
                            parcalar[i].AddRange(ters.Skip(1));
                            parcalar.RemoveAt(j);
                            birlesti = true;
                            continue;
                        }
                        if (SamePoint(s, t[0], snapTolerance))
                        {
                            // Head of i meets head of j. j is reversed, i is appended to it and
                            // the result is stored in slot i.
                            var ters = new List<Pt>(t);
                            ters.Reverse();
                            ters.AddRange(parcalar[i].Skip(1));
                            parcalar[i] = ters;
                            parcalar.RemoveAt(j);
                            birlesti = true;
                        }
                    }
                }
            }

            // Numbering continues after the existing contours. With 5 already present, the new
            // chains become 6, 7 and so on, in chain order.
            var numara = Contours.Count + 1;
            foreach (var parca in parcalar.Where(p => p.Count >= 2))
            {
                Contours.Add(new ContourLine
                {
                    Number = numara++,
                    Points = parca
                });
            }
            // Returns how many contours this call added, not the new total.
            return parcalar.Count(p => p.Count >= 2);
        }

        /// <summary>
        /// Each axis is compared separately, so the match area is a square rather than a circle.
        /// With a tolerance of 0.0001, (1,1) matches (1.0001,0.99995).
        /// </summary>
        private static bool SamePoint(Pt a, Pt b, double tol)
            => Math.Abs(a.X - b.X) <= tol && Math.Abs(a.Y - b.Y) <= tol;

        // ------------------------------------------------------------------
        // Hit test / kesit sorgusu
        // ------------------------------------------------------------------

        /// <summary>Verilen dünya konumuna en yakın eğriyi döndürür (tolerans içinde).</summary>
        public ContourLine HitTest(double x, double y, double tolerance)
        {
            // The best distance starts at the tolerance and must be beaten strictly. A segment
            // exactly at the tolerance is therefore not a hit, and null is returned when nothing
            // is closer.
            ContourLine en = null;
            var en_dist = tolerance;
            foreach (var c in Contours)
            {
                // A contour with fewer than two points has no segment and is never tested.
                for (var i = 0; i + 1 < c.Points.Count; i++)
                {
                    var d = DistanceToSegment(x, y, c.Points[i], c.Points[i + 1]);
                    if (d < en_dist) { en_dist = d; en = c; }
                }
            }
            return en;
        }

        private static double DistanceToSegment(double px, double py, Pt a, Pt b)
        {
            var dx = b.X - a.X;
            var dy = b.Y - a.Y;
            var len2 = dx * dx + dy * dy;
            // When both ends of the segment effectively coincide, the distance to a is used, which
            // also avoids dividing by zero.
            if (len2 < 1e-18) return Math.Sqrt((px - a.X) * (px - a.X) + (py - a.Y) * (py - a.Y));
            // t is the projection of the point onto the line through a and b, clamped so the
            // nearest point stays on the segment. For a=(0,0), b=(10,0) and the point (15,3),
            // t=1.5 is clamped to 1, the nearest point is (10,0) and the distance is √34 ≈ 5.83.
            var t = Math.Clamp(((px - a.X) * dx + (py - a.Y) * dy) / len2, 0, 1);
            var qx = a.X + t * dx;
            var qy = a.Y + t * dy;
            return Math.Sqrt((px - qx) * (px - qx) + (py - qy) * (py - qy));
        }

        // ------------------------------------------------------------------
        // Kesit hatları
        // ------------------------------------------------------------------

        public SectionLine AddSection(Pt a, Pt b, string name = "")
        {
            // Numbers run from 1 to n by list position, and RemoveSection renumbers them so they
            // stay contiguous after a removal.
            var line = new SectionLine { Number = Sections.Count + 1, Name = name, A = a, B = b };
            Sections.Add(line);
            return line;
        }

        public void RemoveSection(SectionLine line)
        {
            // The renumbering runs whether or not the line was found in the list.
            Sections.Remove(line);
            for (var i = 0; i < Sections.Count; i++)
            {
                Sections[i].Number = i + 1;
            }
        }

        // ------------------------------------------------------------------
        // Kot atama
        // ------------------------------------------------------------------

        /// <summary>Kullanıcı tarafından el ile atanmamış (<see cref="ContourLine.UserAssigned"/>
        /// == false) tüm eğrilerin kotunu temizler. El ile atanmış kotlar korunur.
        /// Dönen değer: temizlenen eğri sayısı.</summary>
        public int ClearDerivedElevations()
        {
            var temizlenen = 0;
            foreach (var c in Contours)
            {
                if (!c.UserAssigned && c.HasElevation)
                {
                    // Writing NaN is how this method marks a contour as having no elevation.
                    c.Elevation = double.NaN;
                    temizlenen++;
                }
            }
            return temizlenen;
        }

        /// <summary>Türemiş kotları temizler, ardından her kesit hattı boyunca
        /// <see cref="ContourTools.AutoAssignAlongSection"/> ile kot atar. Dönen değer:
        /// toplam atanan eğri sayısı ve tanı mesajları.</summary>
        public (int, List<string>) AutoAssignAll()
        {
            var mesajlar = new List<string>();
            var atanan = 0;
            // Clearing first means that derived elevations from an earlier run, or from a section
            // removed since, do not carry into this one. User-assigned elevations are kept.
            ClearDerivedElevations();
            // With no sections there is nothing to assign along, so the method returns zero and
            // one message, after derived elevations have already been cleared.
            if (Sections.Count == 0)
            {
                mesajlar.Add(baa.bdm.aEo());
                return (0, mesajlar);
            }
            foreach (var s in Sections)
            {
                var (n, msg) = ContourTools.AutoAssignAlongSection(s.A, s.B, Contours, ContourInterval);
                // The total adds up the count from each section, so it is a sum over calls, not a
                // count of distinct contours.
                atanan += n;
                foreach (var m in msg)
                {
                    // Each diagnostic from ContourTools is prefixed with the section's label, so
                    // messages from different sections can be told apart.
                    mesajlar.Add($"{baa.bdm.DM()}{s.Label}{baa.bdm.aEP()}{m}");
                }
            }
            // Counts the contours that still have no elevation once every section has been
            // processed.
            var kalan = Contours.Count(c => !c.HasElevation);
            if (kalan > 0)
            {
                mesajlar.Add($"{kalan}{baa.bdm.aEp()}{baa.bdm.aEQ()}");
            }
            return (atanan, mesajlar);
        }

        // ------------------------------------------------------------------
        // Kesit modeli
        // ------------------------------------------------------------------

        /// <summary>Tek bir kesit hattı için kesit modelini oluşturur. Kotu bilinmeyen
        /// eğrilere değer uydurulmaz; <see cref="ContourTools.ExtractSection"/> onları atlar.</summary>
        public SectionModelResult BuildSectionModel(SectionLine line, SectionBuildOptions options = null)
        {
            // A null options argument means default SectionBuildOptions.
            options ??= new SectionBuildOptions();
            var ext = ContourTools.ExtractSection(line.A, line.B, Contours, options.NormaliseElevations);
            // On failure, the extraction's message, notes and skipped list are passed through and
            // no geometry is built.
            if (!ext.Success)
            {
                return new SectionModelResult { Success = false, Message = ext.Message, Notes = ext.Notes, Skipped = ext.Skipped };
            }
            var notlar = new List<string>(ext.Notes);
            var profil = new List<Pt>(ext.Profile);

            // Simplification needs a tolerance above 1e-9 and more than three points, and a note
            // is added only if points were actually removed.
            if (options.SimplifyTolerance > 1e-9 && profil.Count > 3)
            {
                var orijinal = profil.Count;
                profil = Simplify(profil, options.SimplifyTolerance);
                if (profil.Count < orijinal)
                {
                    notlar.Add($"{baa.bdm.aEq()}{orijinal}{baa.bdm.aER()}{profil.Count}{baa.bdm.aEr()}{baa.bdm.aES()}{options.SimplifyTolerance.ToString(baa.bdm.cU())}{baa.bdm.abc()}");
                }
            }

            var minY = profil.Min(p => p.Y);
            var maxY = profil.Max(p => p.Y);
            // The 1e-6 floor keeps the default extents above zero for a flat profile.
            var h = Math.Max(maxY - minY, 1e-6);
            // Kullanıcı değer vermediyse uzatmalar ve taban derinliği, profilin
            // yükseklik farkının iki katı alınır.
            var left_ext = options.LeftExtension > 1e-9
                ? options.LeftExtension
                : 2.0 * h;
            var right_ext = options.RightExtension > 1e-9
                ? options.RightExtension
                : 2.0 * h;
            var bottom_depth = options.BottomDepth > 1e-9
                ? options.BottomDepth
                : 2.0 * h;
            // Each of the three values defaults on its own, and this note is added if any one of
            // them was defaulted. For example, Y values from 100 to 112 give h = 12, so the
            // default extensions and depth are 24 each.
            if (options.LeftExtension <= 1e-9 || options.RightExtension <= 1e-9 || options.BottomDepth <= 1e-9)
            {
                notlar.Add($"{baa.bdm.aEs()}{h.ToString(baa.bdm.cU())}{baa.bdm.FS()}{baa.bdm.aET()}{left_ext.ToString(baa.bdm.cU())}{baa.bdm.mm()}{right_ext.ToString(baa.bdm.cU())}{baa.bdm.aEt()}{bottom_depth.ToString(baa.bdm.cU())}{baa.bdm.aEU()}");
            }

            // These are the outer edges of the model. A profile from x = 0 to 50 with 24 m
            // extensions spans -24 to 74, and with minY = 100 and a depth of 24 the base lies at
            // 76.
            var x_sol = profil[0].X - left_ext;
            var x_sag = profil[profil.Count - 1].X + right_ext;
            var r_y = minY - bottom_depth;

            var tabaka = new List<Pt>();
            // The ground line is extended horizontally at its end elevations so that it meets the
            // vertical sides.
            tabaka.Add(new Pt(x_sol, profil[0].Y));
            tabaka.AddRange(profil);
            tabaka.Add(new Pt(x_sag, profil[profil.Count - 1].Y));

            notlar.Add(baa.bdm.aEu());

            var segmentler = new List<DrawingSegment>();
            for (var i = 0; i + 1 < tabaka.Count; i++)
            {
                segmentler.Add(new DrawingSegment(tabaka[i].X, tabaka[i].Y, tabaka[i + 1].X, tabaka[i + 1].Y, SegmentRole.Boundary));
            }
            // The ground edges, the two vertical sides running from the end elevations down to
            // r_y, and the base line together form a closed outline, all tagged Boundary.
            segmentler.Add(new DrawingSegment(x_sol, tabaka[0].Y, x_sol, r_y, SegmentRole.Boundary));
            segmentler.Add(new DrawingSegment(x_sag, tabaka[tabaka.Count - 1].Y, x_sag, r_y, SegmentRole.Boundary));
            segmentler.Add(new DrawingSegment(x_sol, r_y, x_sag, r_y, SegmentRole.Boundary));

            return new SectionModelResult
            {
                Success = true,
                Message = $"{line.Label}{baa.bdm.eZ()}{profil.Count}{baa.bdm.aEV()}{baa.bdm.aEv()}{minY.ToString(baa.bdm.cU())}{baa.bdm.fb()}{maxY.ToString(baa.bdm.cU())}{baa.bdm.aEU()}",
                Segments = segmentler,
                Ground = tabaka,
                Notes = notlar,
                Skipped = ext.Skipped
            };
        }

        /// <summary>Douglas–Peucker (özyinelemeli) sadeleştirme; uç noktalar korunur.</summary>
        private static List<Pt> Simplify(List<Pt> pts, double tol)
        {
            // A list of fewer than three points has no interior point to drop and is copied as it
            // is.
            if (pts.Count < 3) return new List<Pt>(pts);
            // keep marks the points that survive. The endpoints are set before the recursion,
            // which only ever sets further entries to true.
            var keep = new bool[pts.Count];
            keep[0] = true;
            keep[keep.Length - 1] = true;
            SimplifyRange(pts, 0, pts.Count - 1, tol, keep);
            var sonuc = new List<Pt>();
            for (var i = 0; i < pts.Count; i++)
            {
                if (keep[i]) sonuc.Add(pts[i]);
            }
            return sonuc;
        }

        private static void SimplifyRange(List<Pt> pts, int i0, int i1, double tol, bool[] keep)
        {
            // A range with no interior point ends the recursion.
            if (i1 <= i0 + 1) return;
            double maksDist = 0;
            var maksIdx = -1;
            // Finds the interior point farthest from the chord between i0 and i1.
            for (var i = i0 + 1; i < i1; i++)
            {
                var d = DistanceToSegment(pts[i].X, pts[i].Y, pts[i0], pts[i1]);
                if (d > maksDist) { maksDist = d; maksIdx = i; }
            }
            // maksIdx stays -1 only when every interior distance is zero. If the farthest point
            // lies beyond tol, it is kept and both halves are processed recursively. Otherwise
            // every interior point of the range is dropped.
            if (maksDist > tol && maksIdx > 0)
            {
                keep[maksIdx] = true;
                SimplifyRange(pts, i0, maksIdx, tol, keep);
                SimplifyRange(pts, maksIdx, i1, tol, keep);
            }
        }
    }
}
