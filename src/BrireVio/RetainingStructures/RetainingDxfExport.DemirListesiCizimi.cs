/*
 * Nested helper classes that hold the drawing state for retaining-wall DXF output. One labels and
 * sketches rebar schedule rows: leg shapes, hooked bars, two-line labels and bar levels. Others
 * draw buttress bars, pick label sides, match laps, dowels and opposite bar marks, project
 * isometric faces to the screen, annotate elevations and shift detail coordinates. Each helper's
 * public fields must be filled by the caller before its methods run. The methods draw through
 * Line, PolyLine, Circle, Engel and YaziYerlestir calls on the Pafta field, and some also update
 * shared state, such as etiketY, which PendeEtiket lowers after each label.
 */
namespace BrireVio.RetainingStructures;

using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Ortak;
using QuadeLin.Cizim;

public static partial class RetainingDxfExport
{
    /// <summary>
    /// Reads only the fields set by its creator, so every field used by a method must be assigned
    /// before that method is called.
    /// </summary>
    private sealed class DemirListesiCizici
    {
        public RetainingWallAlternative wall;
        public IReadOnlyList<RetainingDonatiPoz> pozlar;
        /// <summary>
        /// MaxDar and MaxUzun are metre lengths that BoyYazisi turns into centimetres, and Zonlu
        /// switches the stem tie label to a length range.
        /// </summary>
        public (double MaxDar, double MaxUzun, double TavanKot, bool Zonlu) cirozAralik;
        public double onEgimDeg;
        public double arkaEgimDeg;
        public double plakUstA;
        public Pafta p;
        public double yazi;
        public double hB;
        public (double, double, double, double) wb;

        /// <summary>
        /// Chair rows get a fixed label when TasPlagi(wall) holds. A TEMEL row whose Poz equals "P"
        /// plus its source bar's number, for example source 5 and row "P5", is relabelled through
        /// PozAdi. Every other row keeps r.Poz.
        /// </summary>
        public string PozYazisi(DemirSatiri r)
        {
            if (r.Ad == "Sehpa donatısı" && TasPlagi(wall))
                return OrtakDil.Sec("SEHPA", "CHAIR");
            // FirstOrDefault yields null when no bar matches KaynakPoz, which makes the condition
            // fall back to r.Poz.
            var kaynak = pozlar.FirstOrDefault(x => x.Poz == r.KaynakPoz);
            return kaynak != null && TasPlagi(wall) && r.Grup == "TEMEL"
                && ("P" + kaynak.Poz.ToString(Inv)) == r.Poz
                ? PozAdi(wall, kaynak) : r.Poz;
        }

        /// <summary>
        /// The negated test sends zero, negative and NaN spacings to the count-per-metre form. A
        /// positive spacing gives, for example, "P3  Φ12/15".
        /// </summary>
        public string SatirYazisi(DemirSatiri r)
            => !(r.AralikCm > 1e-9)
            ? FormattableString.Invariant($"{PozYazisi(r)}  Φ{r.CapMm}  {r.AdetM:0.#} ") + OrtakDil.Sec("ad/m", "pcs/m")
            : FormattableString.Invariant($"{PozYazisi(r)}  Φ{r.CapMm}/{r.AralikCm:0.#}");

        /// <summary>
        /// Only CIROZ rows whose name starts with "Gövde" count, and only while cirozAralik.Zonlu
        /// is set.
        /// </summary>
        public bool ZonluCirozMu(DemirSatiri r)
            => r.Grup == "CIROZ" && r.Ad.StartsWith("Gövde", StringComparison.Ordinal) && cirozAralik.Zonlu;

        /// <summary>
        /// For example, TekBoyM 1.25 gives "L = 125 cm", while a zoned tie with MaxDar 0.4 and
        /// MaxUzun 0.8 gives "L = 40-80 cm (degisken)".
        /// </summary>
        public string BoyYazisi(DemirSatiri r)
            => !ZonluCirozMu(r) ? FormattableString.Invariant($"L = {r.TekBoyM * 100.0:0} cm")
            : FormattableString.Invariant($"L = {cirozAralik.MaxDar * 100.0:0}-{cirozAralik.MaxUzun * 100.0:0} cm (degisken)");

        /// <summary>
        /// Draws the legs head to tail from (x0, y0), each leg starting where the previous one
        /// ended. The returned box covers only the start point and leg endpoints, not the dimension
        /// text.
        /// </summary>
        public (double MinX, double MinY, double MaxX, double MaxY) KollariCiz(DemirSatiri r, double x0, double y0)
        {
            double minX = x0, minY = y0, maxX = x0, maxY = y0;
            double cx = x0, cy = y0;
            bool govde = r.Grup == "GOVDE" || r.Grup == "FILIZ";
            // Stem and dowel bars tilt their exactly vertical legs by the face batter: front-face
            // angles are reduced by onEgimDeg and rear-face angles increased by arkaEgimDeg.
            double uzaK = !govde ? 0
                : r.Yuz.StartsWith("ÖN", StringComparison.Ordinal) ? onEgimDeg
                : r.Yuz.StartsWith("ARKA", StringComparison.Ordinal) ? -arkaEgimDeg : 0;
            // gTasim is the part of a stem bar below plakUstA, which stays vertical. For example,
            // plakUstA 1.0 and AltKotM 0.6 give 0.4, and a NaN AltKotM gives 0.
            double gTasim = govde && !double.IsNaN(r.AltKotM) ? Math.Max(0.0, plakUstA - r.AltKotM) : 0.0;
            foreach (var k in r.Kollar)
            {
                // Only angles within 1e-6 of 90 or 270 degrees count as vertical, so 89.9 degrees
                // is drawn untilted.
                bool dik = Math.Abs(k.AciDeg - 90) < 1e-6 || Math.Abs(k.AciDeg - 270) < 1e-6;
                double rad = (dik ? k.AciDeg - uzaK : k.AciDeg) * Math.PI / 180.0;
                double nx = cx + k.BoyM * Math.Cos(rad), ny = cy + k.BoyM * Math.Sin(rad);
                // Only an upward leg longer than gTasim is split. For example, a 3.0 m leg with
                // gTasim 0.4 becomes a 0.4 m vertical piece followed by 2.6 m along the tilted
                // angle.
                if (dik && Math.Abs(uzaK) > 1e-9 && gTasim > 1e-6
                    && Math.Abs(k.AciDeg - 90) < 1e-6 && k.BoyM > gTasim)
                {
                    // önce düşey kısa parça, sonra eğimli kol
                    double x1 = cx, y1 = cy + gTasim, rem = k.BoyM - gTasim;
                    nx = x1 + rem * Math.Cos(rad); ny = y1 + rem * Math.Sin(rad);
                    p.Line(cx, cy, x1, y1, "DONATI");
                    p.Line(x1, y1, nx, ny, "DONATI");
                }
                else
                {
                    p.Line(cx, cy, nx, ny, "DONATI");
                }
                // The leg's box, padded by 0.05·yazi on each side, is passed to Engel before its
                // length text is placed.
                p.Engel(Math.Min(cx, nx) - yazi * 0.05, Math.Min(cy, ny) - yazi * 0.05,
                        Math.Max(cx, nx) + yazi * 0.05, Math.Max(cy, ny) + yazi * 0.05);
                // A |sin| below 0.5 means within 30 degrees of horizontal, so the length goes
                // above the midpoint. Steeper legs get it to the left at mid-height.
                if (Math.Abs(Math.Sin(rad)) < 0.5)
                    p.YaziYerlestir(0.5 * (cx + nx), Math.Max(cy, ny) + yazi * 0.25, yazi * 0.6,
                        "OLCU", Say(k.BoyM), 1, 0, yazi * 0.7, false);
                else
                    p.YaziYerlestir(Math.Min(cx, nx) - yazi * 0.3, 0.5 * (cy + ny) - yazi * 0.3, yazi * 0.6,
                        "OLCU", Say(k.BoyM), 2, -yazi * 0.8, 0, false);
                // The pen moves to the leg end, and only endpoints widen the box.
                cx = nx; cy = ny;
                minX = Math.Min(minX, cx); maxX = Math.Max(maxX, cx);
                minY = Math.Min(minY, cy); maxY = Math.Max(maxY, cy);
            }
            return (minX, minY, maxX, maxY);
        }

        // Kanca detayı: iki ucu 135° kancalı çubuk.
        public (double MinX, double MinY, double MaxX, double MaxY) KancaliCiz(DemirSatiri r, double x0, double y0)
        {
            // cap is in metres. With exactly three legs, the first and second give the hook and
            // straight lengths. Otherwise a Φ10 bar with TekBoyM 0.5 gets d = 0.1 and uz = 0.5 −
            // 0.2 = 0.3, with uz never below 0.05.
            double cap = r.CapMm / 1000.0;
            double d = r.Kollar.Count == 3 ? r.Kollar[0].BoyM : 10 * cap;
            double uz = r.Kollar.Count == 3 ? r.Kollar[1].BoyM : Math.Max(0.05, r.TekBoyM - 2 * d);
            // The bend radius is at least two diameters and 12 mm. The arc centres sit rm below
            // y0, so the bar's top touches y0.
            double rm = Math.Max(2 * cap, 0.012);
            double my = y0 - rm, q = Math.Sqrt(0.5);
            var nk = new List<RPoint>();
            // The polyline starts d away from the 225° point of the left arc, down and to the
            // right at 45°. The left arc then sweeps from 225° to 90° and the right arc from 90°
            // to −45°, each in 11 points, giving two 135° bends.
            var yaprak = new RPoint(x0 + rm * Math.Cos(5 * Math.PI / 4), my + rm * Math.Sin(5 * Math.PI / 4));
            nk.Add(new RPoint(yaprak.X + d * q, yaprak.Y - d * q));
            for (int k = 0; k <= 10; k++)
            {
                double a = 5 * Math.PI / 4 - Math.PI * 3 / 4 * k / 10;
                nk.Add(new RPoint(x0 + rm * Math.Cos(a), my + rm * Math.Sin(a)));
            }
            for (int k = 0; k <= 10; k++)
            {
                double a = Math.PI / 2 - Math.PI * 3 / 4 * k / 10;
                nk.Add(new RPoint(x0 + uz + rm * Math.Cos(a), my + rm * Math.Sin(a)));
            }
            // The closing hook leg runs d down and to the left from the last arc point, mirroring
            // the first hook.
            nk.Add(new RPoint(nk[^1].X - d * q, nk[^1].Y - d * q));

            p.PolyLine(nk, "DONATI");
            // The bar circles fit inside the bends at rm minus half a diameter minus 1 mm, at
            // least 4 mm. For Φ10, rm 0.02 gives 0.014.
            double cr = Math.Max(0.004, rm - cap / 2 - 0.001);
            p.Circle(x0, my, cr, "DONATI");
            p.Circle(x0 + uz, my, cr, "DONATI");
            // The box comes from the polyline points only. The circles lie inside the arcs.
            double MinK = nk.Min(n => n.X), MaxK = nk.Max(n => n.X), MinI = nk.Min(n => n.Y), MaxI = nk.Max(n => n.Y);
            p.Engel(MinK - yazi * 0.05, MinI - yazi * 0.05, MaxK + yazi * 0.05, MaxI + yazi * 0.05);
            p.YaziYerlestir(x0 + 0.5 * uz, MaxI + yazi * 0.25, yazi * 0.6, "OLCU", Say(uz), 1, 0, yazi * 0.7, false);
            p.YaziYerlestir(MinK - yazi * 0.3, MinI, yazi * 0.6, "OLCU", Say(d), 2, -yazi * 0.8, 0, false);
            // %%d is the DXF text code for the degree sign.
            p.YaziYerlestir(MaxK + yazi * 0.3, MinI, yazi * 0.6, "OLCU", Say(d) + "  (135%%d kanca)", 0, yazi * 0.8, 0, false);
            return (MinK, MinI, MaxK, MaxI);
        }

        /// <summary>
        /// Measures both lines, with the second at 0.9·hB and the first 1.4·hB higher.
        /// Yerlesim.Yerlestir finds a free spot for their joint box, and only that spot's vertical
        /// shift is applied to both texts, so x stays at bx.
        /// </summary>
        public void IkiSatirYaz(double bx, double by, string s1, string s2)
        {
            var k1 = Pafta.Kutu(bx, by + hB * 1.4, hB, s1, 0);
            var k2 = Pafta.Kutu(bx, by, hB * 0.9, s2, 0);
            var blok = new YaziKutusu(bx, k2.Y0, Math.Max(k1.X1, k2.X1), k1.Y1);
            var yeri = p.Yerlesim.Yerlestir(blok, 0, yazi * 0.9, 40);
            double dy = yeri.Y0 - blok.Y0;
            p.Text(bx, by + hB * 1.4 + dy, hB, "POZ", s1, 0, false);
            p.Text(bx, by + dy, hB * 0.9, "POZ", s2, 0, false);
        }

        /// <summary>
        /// Sums the vertical rise leg by leg and keeps the highest running value, never below 0.
        /// For example, legs rising 2.0 and then falling 0.3 add 2.0 to the base level. The base is
        /// wb.Item3 when AltKotM is NaN.
        /// </summary>
        public double TepeKotu(DemirSatiri r)
        {
            double y = 0, yenMin = 0;
            foreach (var k in r.Kollar) { y += k.BoyM * Math.Sin(k.AciDeg * Math.PI / 180.0); yenMin = Math.Max(yenMin, y); }
            return (double.IsNaN(r.AltKotM) ? wb.Item3 : r.AltKotM) + yenMin;
        }

        public double AltKotu(DemirSatiri r)
        {
            return double.IsNaN(r.AltKotM) ? wb.Item3 : r.AltKotM;
        }
    }

    /// <summary>
    /// A predicate over candidate scale denominators.
    /// </summary>
    private sealed class OlcekUygunlugu
    {
        public double olc;
        public DemirListesiCizici cizici;

        internal bool OlcekUygunMu(int x)
        {
            // Accepts x when it is at least Payda divided by olc, with 1e-9 slack. For example,
            // Payda 100 and olc 0.5 require x ≥ 200.
            return x >= cizici.p.Payda / olc - 1e-9;
        }
    }

    private sealed partial class DonatiCizici
    {
        /// <summary>
        /// The prefix of poz.Yuz chooses the bar type: tie rows, stirrups, tension bar, or
        /// otherwise the main bar along the buttress's sloping edge. Nothing is drawn when the
        /// geometry is null.
        /// </summary>
        internal void PayandaCiz(RetainingDonatiPoz poz)
        {
            bool ustNokta = poz.Eleman.Contains("(ÖN)", StringComparison.Ordinal) || !wall.HasRearButtress;
            var pg = RetainingGeometry.Payanda(wall, ustNokta);
            if (pg == null) return;
            // Later steps rely on this order: index 0 is TepeDis, 1 is TabUst and 2 is Kok.
            var nok = new List<RPoint> { pg.TepeDis, pg.TabUst, pg.Kok };
            var dpoz = dl.Satirlar.FirstOrDefault(r => r.KaynakPoz == poz.Poz && r.Grup == "PAYANDA");
            double cap = poz.CapMm / 1000.0;
            // td is the base depth inside two covers, at least 0.05, and td0 is the level that
            // depth reaches below plakUst.
            double td = Math.Max(0.05, tb - 2 * pas);
            double td0 = plakUst - td;
            // End legs are 12 bar diameters long.
            double h = 12 * cap;
            // sg gives the side of Kok relative to Uc and sets the direction of every offset
            // below.
            int sg = Math.Sign(pg.Kok.X - pg.Uc.X);

            if (poz.Yuz.StartsWith("Gövde bağı", StringComparison.Ordinal))
            {
                // s picks a third of the height from Tepe down to Kok: 0 for "üst", 1 for "orta",
                // otherwise 2. For example, hd 4 and ky 1 give aralik 1, so s = 1 spans from 3 −
                // pas down to 2.
                int s = poz.Yuz.Contains("üst", StringComparison.Ordinal) ? 0 : poz.Yuz.Contains("orta", StringComparison.Ordinal) ? 1 : 2;
                double hd = pg.Tepe.Y, ky = pg.Kok.Y;
                double aralik = (hd - ky) / 3.0;
                double y0 = hd - s * aralik - pas;
                // The lowest third stops one cover plus one diameter above the root level.
                double y1 = hd - (s + 1) * aralik + (s == 2 ? pas + cap : 0);
                double ad = Math.Max(0.05, poz.AralikCm / 100.0);
                double iuc = nok[2].X - sg * pas;
                RPoint ortaNok = null;
                for (double y = y0; y >= y1 - 1e-9; y -= ad)
                {
                    double irc = pg.DisX(Math.Min(hd, y + pas));
                    // Levels where the outer edge comes within 5 cm of the inner bar line are
                    // skipped.
                    if (Math.Abs(irc - iuc) < 0.05) continue;
                    p.Line(iuc, y, irc - Math.Sign(irc - iuc) * pas, y, "DONATI");
                    // The first bar drawn, the highest one, anchors the label.
                    ortaNok ??= new RPoint(0.5 * (iuc + irc), y);
                }
                if (ortaNok != null) PozEtiketi(ortaNok.X, ortaNok.Y, poz);
                return;
            }
            if (poz.Yuz.StartsWith("Etriye", StringComparison.Ordinal))
            {
                // The vertical leg comes from the first leg of the matching schedule row, or td
                // plus 40 diameters when there is none.
                double iy = (dpoz?.Kollar is { Count: > 0 } kollar ? kollar[0].BoyM : td + 40 * cap);
                // Despite their names, y0 and y1 hold x positions across the buttress.
                double y0 = nok[2].X - sg * pas;
                double y1 = pg.Uc.X + sg * pas * 2;
                double dHerm = Math.Abs(y1 - y0);
                if (dHerm < 0.02) return;
                // n counts the gaps. For example, a 1.0 m run at 20 cm spacing gives n = 5, so six
                // stirrups at k = 0..5.
                int n = Math.Max(1, (int)Math.Floor(dHerm / Math.Max(0.05, poz.AralikCm / 100.0) + 1e-9));
                RPoint ortaC = null;
                for (int k = 0; k <= n; k++)
                {
                    // The top is clipped to td0 + iy and to the upper edge minus cover, and a
                    // stirrup not more than 2 cm above plakUst is skipped.
                    double x = y0 + (y1 - y0) * k / n, ust = Math.Min(td0 + iy, pg.UstY(x) - pas);
                    if (ust <= plakUst + 0.02) continue;
                    p.Line(x, td0, x, ust, "DONATI");
                    // The label sits on the stirrup at k = n/2, halfway up its part above plakUst,
                    // capped at 0.3 m. If that stirrup was skipped, no label is drawn.
                    if (k == n / 2) ortaC = new RPoint(x, plakUst + 0.5 * (Math.Min(ust, plakUst + 0.3) - plakUst));
                }
                if (ortaC != null) PozEtiketi(ortaC.X, ortaC.Y, poz);
                return;
            }
            if (poz.Yuz.StartsWith("ÇEKME", StringComparison.Ordinal))
            {
                // The vertical leg comes from the second leg of the schedule row, or else the
                // buttress top above plakUst plus td.
                double iy = (dpoz?.Kollar is { Count: > 1 } kollar ? kollar[1].BoyM : pg.Tepe.Y - plakUst + td);
                double ofs = Math.Max(0.03, 2 * cap) + 0.02;
                double ust = Math.Min(top - pas, td0 + iy);
                var nk = new List<RPoint>();
                // With a heel wider than 1 cm, the foot leg turns toward +x; otherwise it turns
                // toward −x.
                bool dik = wall.RcHeelWidth > 0.01;
                // tutulan zemin sınırından pas ve kaydırma kadar içeride
                Func<double, double> FOf = y =>
                {
                    double hr = RetainingGeometry.RetainedBoundaryXAtY(wall, Math.Max(y, plakUst + 0.001));
                    return (hr - pas) - ofs;
                };
                // The retained boundary is sampled every 0.25 m from the top down. Then a point is
                // added at td0 using the boundary at plakUst, followed by the foot leg.
                for (double yy = ust; yy > td0 + 1e-9; yy -= 0.25)
                    nk.Add(new RPoint(FOf(yy), yy));
                nk.Add(new RPoint(FOf(plakUst), td0));
                nk.Add(new RPoint(nk[^1].X + (dik ? 1 : -1) * h, td0));
                p.PolyLine(KoseleriYuvarla(nk, KademeKose(poz.CapMm)), "DONATI");
                var mid = nk[Math.Max(0, nk.Count / 2)];
                PozEtiketi(mid.X, mid.Y, poz);
                return;
            }
            // The main bar runs parallel to the TepeDis–TabUst edge, offset one cover along the
            // normal that points toward Kok.
            double dx = nok[1].X - nok[0].X, dy = nok[1].Y - nok[0].Y;
            double L = Math.Sqrt(dx * dx + dy * dy);
            if (L < 1e-6) return;
            dx /= L; dy /= L;
            double nx = -dy, ny = dx;
            if (nx * (nok[2].X - nok[0].X) + ny * (nok[2].Y - nok[0].Y) < 0) { nx = -nx; ny = -ny; }
            var iz1 = new RPoint(nok[0].X + nx * pas, nok[0].Y + ny * pas);
            double xup = nok[1].X + sg * pas * 1.5;
            // t is where the offset line reaches xup; a vertical edge uses the full length L.
            double t = Math.Abs(dx) < 1e-9 ? L : (xup - iz1.X) / dx;
            var up = new RPoint(iz1.X + dx * t, iz1.Y + dy * t);
            // The bend is kept at least 5 cm above td0.
            if (up.Y < td0 + 0.05) up = new RPoint(xup, Math.Max(up.Y, td0 + 0.05));
            var nokta = new List<RPoint> { new(iz1.X + nx * h, iz1.Y + ny * h), iz1, up, new(xup, td0), new(xup + sg * h, td0) };
            // When Basamak is positive, the start becomes a vertical leg at xAbove0, at most 0.25
            // m (or 0.6 of the top stem thickness) past Tepe, and the bar peaks at yb, one cover
            // below the top.
            if (pg.Basamak > 1e-6 && Math.Abs(dy) > 1e-9)
            {
                double yb = pg.Tepe.Y - pas;
                double tb2 = (yb - iz1.Y) / dy;
                var zirve = new RPoint(iz1.X + dx * tb2, yb);
                double above0 = Math.Min(0.6 * wall.StemThicknessTop, 0.25);
                double xAbove0 = pg.Tepe.X + sg * above0;
                nokta[0] = new RPoint(xAbove0, yb - h);
                nokta[1] = new RPoint(xAbove0, yb);
                nokta.Insert(2, zirve);
            }
            p.PolyLine(KoseleriYuvarla(nokta, KademeKose(poz.CapMm)), "DONATI");
            PozEtiketi(0.5 * (iz1.X + up.X), 0.5 * (iz1.Y + up.Y), poz);
        }

        /// <summary>
        /// Adds, in metres, the diameters of at most the first two TEMEL horizontal bars on that
        /// face. For example, Φ16 and Φ12 give 0.028. With no match, DefaultIfEmpty makes the
        /// result 0.
        /// </summary>
        internal double YuzKalinligi(string yuz)
        {
            return pozlar
                .Where(q => q.Eleman.StartsWith("TEMEL", StringComparison.Ordinal) && q.Yuz.StartsWith(yuz, StringComparison.Ordinal) && q.Dogrultu.StartsWith("YATAY", StringComparison.Ordinal))
                .Select(q => q.CapMm / 1000.0).DefaultIfEmpty(0).Take(2).Sum();
        }
    }

    private sealed class EtiketTarafi
    {
        public bool solda;
        public DonatiCizici cizici;

        internal double SinirX(bool govde)
        {
            if (!solda)
                return govde ? cizici.sagGovdeX : cizici.sagKirilmaX;
            return govde ? cizici.solGovdeX : cizici.solKirilmaX;
        }

        /// <summary>
        /// Item4 is compared with solda, so a label belongs to this side when its flag matches.
        /// </summary>
        internal bool BuTaraftaMi((double, double, string, bool, bool) e)
        {
            return e.Item4 == solda;
        }

        internal double SinirdanUzaklik((double, double, string, bool, bool) e)
        {
            // Item5 selects the stem or break boundary for that side, and Item1 is measured
            // against it.
            return Math.Abs(e.Item1 - SinirX(e.Item5));
        }
    }

    private sealed class PozKapsami
    {
        public RetainingDonatiPoz poz;
        public DonatiCizici cizici;

        internal bool BindirmeEslesir(BindirmeBolgesi x)
        {
            // Matches a lap zone whose EkPoz is this bar's number.
            return x.EkPoz == poz.Poz;
        }
    }

    private sealed class YuzKapsami
    {
        public bool arka;
        public bool on;
        public bool ust;
        public PozKapsami pozKapsami;

        internal bool FilizEslesir(FilizBilgisi f)
        {
            return f.Yuz == (arka ? "ARKA" : "ÖN");
        }

        /// <summary>
        /// A vertical bar lies one cover inside the passive boundary on the front, or inside the
        /// retained boundary at the rear.
        /// </summary>
        internal double DuseyDonatiX(double y)
        {
            if (!arka)
                return RetainingGeometry.PassiveBoundaryXAtY(pozKapsami.cizici.wall, y) + pozKapsami.cizici.pas;
            return RetainingGeometry.RetainedBoundaryXAtY(pozKapsami.cizici.wall, y) - pozKapsami.cizici.pas;
        }

        internal bool AnahtarKarsiPozu(RetainingDonatiPoz q)
        {
            return q.Eleman.StartsWith("ANAHTAR", StringComparison.Ordinal)
                && !q.Dogrultu.StartsWith("YATAY", StringComparison.Ordinal)
                && q.Yuz.StartsWith("ÖN", StringComparison.Ordinal) == on;
        }

        /// <summary>
        /// Only YATAY-Y directions are excluded, so other YATAY bars still match.
        /// </summary>
        internal bool YukAzaltmaKarsiPozu(RetainingDonatiPoz q)
        {
            return q.Eleman.StartsWith("YÜK AZALTMA", StringComparison.Ordinal)
                && !q.Dogrultu.StartsWith("YATAY-Y", StringComparison.Ordinal)
                && q.Yuz.StartsWith("ÜST", StringComparison.Ordinal) == ust;
        }
    }

    private sealed class IzoGorunum
    {
        public bool onden;
        public V3 c;
        public V3 sag;
        public V3 yuk;
        public List<(double, double)[]> ekran;
        public List<(double, double, double, double)> kutular;
        public double eps;
        public double gx;
        public double gy;

        /// <summary>
        /// The 1e6 weight lets Sira decide the order, reversed when not viewed from the front, and
        /// depth along c only breaks ties. For example, Sira 1 gives 1e6 plus depth.
        /// </summary>
        internal double CizimSirasi(IzoCisim q) { return (onden ? q.Sira : 2 - q.Sira) * 1e6 + q.Merkez.Nokta(c); }
        /// <summary>
        /// A face counts as visible only when its normal points along c by more than 1e-6.
        /// </summary>
        internal bool GorunurMu(IzoYuz y) { return y.N.Nokta(c) > 1e-6; }
        internal double OrtalamaDerinlik(IzoYuz y) { return y.Koseler.Average(q => q.Nokta(c)); }
        internal double Derinlik(V3 q) { return q.Nokta(c); }
        internal double EkranX(V3 q) { return q.Nokta(sag); }
        internal double EkranY(V3 q) { return q.Nokta(yuk); }
        internal (double, double)[] EkranKoseleri((V3[], int, List<(V3, V3)>, bool, bool) q) { return q.Item1.Select(v => (v.Nokta(sag), v.Nokta(yuk))).ToArray(); }
        internal (double, double) EkranNoktasi(V3 v) { return (v.Nokta(sag), v.Nokta(yuk)); }

        /// <summary>
        /// Each visible piece left by IzoGorunurParcalar, after the ekran polygons and kutular from
        /// ilkOrten onward, is drawn shifted by gx and gy.
        /// </summary>
        internal void GorunurParcalariCiz((double, double) a, (double, double) b, int ilkOrten, string katman, ref IzoCizgiYazici d)
        {
            foreach (var seg in RetainingDxfExport.IzoGorunurParcalar(a, b, ekran, kutular, ilkOrten, eps))
                d.p.Line(seg.Item1.Item1 + gx, seg.Item1.Item2 + gy, seg.Item2.Item1 + gx, seg.Item2.Item2 + gy, katman);
        }
    }

    private sealed class CepheCizici
    {
        public RetainingWallAlternative wall;
        public double kaziY;
        public Pafta p;
        public double x1;
        public List<double> etOlcusu;
        public double rB;
        public RetainingModuleSettings s;
        public double yazi;
        public double etiketX;

        /// <summary>
        /// Without absolute levels, zero prints as "±0,00". With them, the wall-top level plus
        /// goreli is printed, with a "+" for values of zero or more.
        /// </summary>
        internal string KotYazisi(double goreli)
        {
            if (!RetainingGeometry.MutlakKotVar(wall))
                return goreli == 0 ? "±0,00" : Say(goreli, 2);
            double mutlak = RetainingGeometry.DuvarUstuKotu(wall) + goreli;
            return (mutlak >= 0 ? "+" : "") + Say(mutlak, 2);
        }

        internal void KotCizgisi(double y, string kat)
        {
            // At or above kaziY the line is solid; below it the line is dashed.
            if (y >= kaziY - 1e-9)
                p.Line(0, y, x1, y, kat);
            else
                p.Kesikli(0, y, x1, y, kat, 0, 0);
        }

        internal bool OlcuYeriBos(double a)
        {
            // The spot is free only when no existing dimension lies within 0.5.
            return !etOlcusu.Any(e => Math.Abs(e - a) < 0.5);
        }

        internal void YatayDonatiSirasi(double y, int capMm, bool tek, bool konumI, int sira, ref YatayDonatiDurumu a)
        {
            double bindirme = RetainingDemirListesi.YatayBindirme(wall, s, capMm, konumI).Item1;
            double aiA = 0;
            // Odd rows start with a shorter bar so the laps stagger. For example, net 20, stock 12
            // and lap 0.6 give bars 0–6, 5.4–17.4 and 16.8–20.
            double stokIlk = (sira % 2 == 1 && a.net > a.stok) ? Math.Max(2 * bindirme + 0.5, 0.5 * a.stok) : a.stok;
            int satir = 0;
            do
            {
                double stokBu = satir == 0 ? stokIlk : a.stok;
                double e = Math.Min(a.net, aiA + stokBu);
                // Consecutive bars alternate by 0.12·yazi vertically so overlapping laps stay
                // visible.
                double yb = y + (satir % 2) * yazi * 0.12;
                p.Line(a.pas + aiA, yb, a.pas + e, yb, "DONATI");
                if (e >= a.net - 1e-9)
                    break;
                p.Line(a.pas + e - bindirme, y - yazi * 0.15, a.pas + e - bindirme, y + yazi * 0.27, "DONATI");
                p.Line(a.pas + e, y - yazi * 0.15, a.pas + e, y + yazi * 0.27, "DONATI");
                aiA = e - bindirme;
                satir++;
            } while (satir <= 50);
        }

        internal void PendeEtiket(double ankX, double ankY, string metin, ref YatayDonatiDurumu a)
        {
            // The text is placed no higher than the previous label's etiketY.
            double yb = p.YaziYerlestir(etiketX + yazi * 0.2,
                Math.Min(ankY, a.etiketY) - yazi * 0.35, yazi * 0.8, "POZ", metin, 0, 0, -yazi * 1.2, false).Item2;
            double ety = yb + yazi * 0.35;
            p.Line(ankX, ankY, etiketX - yazi * 1.1, ety, "POZ");
            p.Line(etiketX - yazi * 1.1, ety, etiketX, ety, "POZ");
            p.Circle(ankX, ankY, yazi * 0.12, "POZ");
            // Lowering etiketY by 1.6·yazi below this text stacks the next label beneath it.
            a.etiketY = yb - yazi * 1.6;
        }
    }

    private sealed class AralikKapsami
    {
        public double x;
        public CepheCizici cizici;

        internal bool Kapsar((double P0, double P1) e)
        {
            // Open interval, widened by rB + 0.05 on each side.
            return x > e.P0 - cizici.rB - 0.05 && x < e.P1 + cizici.rB + 0.05;
        }
    }

    private sealed class DetayYazici
    {
        public Pafta p;
        public double yazi;
        public MseVeri v;

        internal void DetayBasligi(double ox, double oy, string no, string tr, string en)
        {
            p.Text(ox, oy, yazi * 1.2, "YAZI", Dl($"DETAY {no} – {tr}", $"DETAIL {no} – {en}"), 0, true);
        }

        internal void DetayYazisi(double x, double y, string tr, string en, string katman = "MSE_DETAY", int hiza = 0) { p.YaziYerlestir(x, y, yazi * 0.8, katman, Dl(tr, en), hiza, 0, yazi * 1.3, false); }
    }

    private sealed class DetayKaydirma
    {
        public double xfA;
        public double xk;
        public double y0;
        public DetayYazici yazici;
        public Func<RPoint, RPoint> donusum;

        /// <summary>
        /// Maps xfA to xk and TabanY to y0 without scaling. For example, xfA 2 and xk 10 send q.X 3
        /// to 11.
        /// </summary>
        internal RPoint Kaydir(RPoint q) { return new RPoint(xk + (q.X - xfA), y0 + (q.Y - yazici.v.TabanY)); }
    }
}
