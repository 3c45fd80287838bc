/*
 * Writes DXF cross-section drawings of retaining walls. Olustur handles one wall and OlusturToplu
 * handles several, each writing into one StringBuilder between Basla and Bitir through DuvariYaz.
 * KesitCiz draws one wall's section onto a Pafta in a fixed sequence: ground lines, soil band
 * boundaries, backfill, groundwater, wall outline and hatch, type-specific details, drainage, then
 * the capping, well, anchor and Kranz elements. PayandaGorunusu, GovdeDerziVeKilit and
 * DrenajYazilari supply the buttress outlines, stem key and pour joints, and drainage labels.
 * A1Cercevele picks a sheet size for a Pafta's content at a scale denominator and draws the frame
 * and title block around it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using QuadeLin.Cizim;

namespace BrireVio.RetainingStructures
{
    public static partial class RetainingDxfExport
    {
        /// <summary>
        /// Returns 0 and zeroes all outputs when the Pafta has no content, otherwise returns payda.
        /// Content extents are divided by birim to get paper size: with payda 50, birim is 0.05, so
        /// 10 drawing units of width become 200 paper units. The sheet must fit that width plus 10,
        /// and the height plus the title block plus 15.
        /// </summary>
        private static int A1Cercevele(Pafta p, PaftaKimligi kimlik, int payda, out double kagitGenisligi, out double kagitSol, out double kagitAlt)
        {
            kagitGenisligi = 0;
            kagitSol = 0;
            kagitAlt = 0;
            if (!p.IcerikVar)
                return 0;

            double antetYuksekligi = Antet.YukseklikMm(kimlik);
            double birim = payda / 1000.0;
            var olcek = new Olcek(birim, FormattableString.Invariant($"1/{payda}"));
            // The 1e-6 floor keeps zero-extent content from giving a zero paper size.
            double icerikGenisligi = Math.Max(1e-6, p.MaxX - p.MinX) / birim;
            double icerikYuksekligi = Math.Max(1e-6, p.MaxY - p.MinY) / birim;
            PaftaBoyu boy = PaftaBoyu.SecEnAzA0(icerikGenisligi + 10, icerikYuksekligi + antetYuksekligi + 15);

            double sol = boy.CerceveSol + 5;
            double sag = boy.CerceveSag - 5;
            double alt = boy.CerceveAlt + antetYuksekligi + 10;
            double ust = boy.CerceveUst - 5;
            // Chooses the origin so the content's centre falls at the centre of the usable area
            // (sol..sag, alt..ust) once paper coordinates are scaled by birim. For example, a
            // content centre of 5 with (sol+sag)/2 = 300 and birim 0.05 gives ox = 5 - 15 = -10.
            double ox = (p.MinX + p.MaxX) / 2 - (sol + sag) / 2 * birim;
            double oy = (p.MinY + p.MaxY) / 2 - (alt + ust) / 2 * birim;

            kagitGenisligi = boy.GenislikMm * birim;
            kagitSol = ox;
            // kagitAlt is the frame's bottom edge, expressed in drawing coordinates.
            kagitAlt = oy + boy.CerceveAlt * birim;

            var yuzey = new PaftaYuzeyi(p, ox - p.Dx, oy - p.Dy);
            Antet.Cerceve(yuzey, olcek, boy);
            // The title block is anchored at the frame's right edge, 5 paper units above its
            // bottom. The kimlik copy has its Olcek replaced by the "1/payda" text.
            Antet.Ciz(yuzey, kimlik with { Olcek = olcek.Metin }, olcek, boy.CerceveSag, boy.CerceveAlt + 5);
            return payda;
        }

        /// <summary>
        /// Draws a single wall at x offset 0, with a fresh one-element NaN array as the shared
        /// value DuvariYaz receives.
        /// </summary>
        public static RetainingDxfSonucu Olustur(RetainingWallAlternative wall, RetainingModuleSettings settings, RetainingDxfSecenek secenek = null)
        {
            var sb = new StringBuilder();
            Basla(sb);
            var (_, paftaSayisi, paftalar) = DuvariYaz(sb, wall, settings, secenek, 0, new[] { double.NaN });
            Bitir(sb);
            // Layer names are the first item of each Katmanlar entry.
            return new RetainingDxfSonucu(sb.ToString(), paftaSayisi, Katmanlar.Select(k => k.Item1).ToList(), paftalar);
        }

        /// <summary>
        /// Places walls left to right, each starting 12 units after the end x that DuvariYaz
        /// returned for the previous one. One ortakAlt array, starting as NaN, is passed to every
        /// call, so DuvariYaz can carry a value from wall to wall. An empty list yields only the
        /// Basla/Bitir output and a count of 0.
        /// </summary>
        public static RetainingDxfSonucu OlusturToplu(IReadOnlyList<RetainingWallAlternative> duvarlar, RetainingModuleSettings settings, RetainingDxfSecenek secenek = null)
        {
            var sb = new StringBuilder();
            Basla(sb);
            double dx = 0;
            int toplam = 0;
            var paftalar = new List<string>();
            var ortakAlt = new[] { double.NaN };
            foreach (RetainingWallAlternative duvar in duvarlar)
            {
                var (sonX, adet, adlar) = DuvariYaz(sb, duvar, settings, secenek, dx, ortakAlt);
                toplam += adet;
                foreach (string ad in adlar)
                    paftalar.Add(Temiz(duvar.Name) + ":" + ad);
                dx = sonX + 12;
            }
            Bitir(sb);
            return new RetainingDxfSonucu(sb.ToString(), toplam, Katmanlar.Select(k => k.Item1).ToList(), paftalar);
        }

        /// <summary>
        /// Only the wall outline, the type-specific details and the four trailing helpers are drawn
        /// for every wall. Ground, soil bands, backfill, water, hatch and drainage each depend on a
        /// flag or on wall data.
        /// </summary>
        private static void KesitCiz(Pafta p, RetainingWallAlternative wall, RetainingModuleSettings settings, bool zeminTabakalari, bool drenaj, bool etiketli, double taramaSeyreklik = 1, IReadOnlyList<KranzSonuc> kranz = null, bool araziCiz = true, bool taramaCiz = true, MseVeri mseVeri = null, MseAyar? mseAyar = null)
        {
            var b = RetainingGeometry.Bounds(wall);
            double yazi = p.Yazi;
            var (solX, sagX) = RetainingGeometry.CizimYatayKirpma(wall);
            // Keeps the vertical bounds but replaces the horizontal extent with the clipped
            // drawing range, which all full-width lines use.
            b = (solX, sagX, b.Item3, b.Item4);

            if (araziCiz)
            {
                p.PolyLine(RetainingGeometry.ArkaZeminCizgisi(wall, sagX), "ZEMIN", false);
                p.PolyLine(RetainingGeometry.OnZeminCizgisi(wall, solX), "ZEMIN", false);
            }

            if (zeminTabakalari)
            {
                var duvarSinir = RetainingGeometry.WallBounds(wall);
                double ustY = RetainingGeometry.WallTopY(wall);
                double pasifY = ustY - RetainingGeometry.PassiveSurfaceDepth(wall);
                List<RPoint> arkaZemin = wall.RetainedGround.Count >= 2 ? wall.RetainedGround.OrderBy(q => q.X).ToList() : null;

                // Each band's bottom altY is handled in one of three ways. At or below the wall's
                // bottom, it gets a full-width line. Otherwise it gets a front segment if it lies
                // below the passive surface, and a back segment if it lies below the retained
                // ground at the right edge. The label goes at the right whenever a back segment
                // exists, else at the left when only the front one does.
                foreach (var (_, altY, zemin) in RetainingGeometry.ZeminBantlariBirlesik(wall))
                {
                    string etiket = $"{zemin.Name} ({zemin.SoilCode})  y={Say(zemin.Gamma, 2)} t/m3  fi={Say(zemin.Phi, 1)}°  c={Say(zemin.Cohesion, 2)} t/m2";

                    // Places the label 0.15 left of xSag and slightly above the band line.
                    void Ad(double xSag) =>
                        p.YaziYerlestir(xSag - 0.15, altY + yazi * 0.4, yazi * 0.85, "TABAKA", etiket, 2, 0, yazi * 1.1, false);

                    if (altY <= duvarSinir.Item3 + 1e-6)
                    {
                        p.Line(b.Item1, altY, b.Item2, altY, "TABAKA");
                        Ad(b.Item2);
                        continue;
                    }

                    bool onTarafta = altY < pasifY - 1e-6;
                    double onSinirX = onTarafta ? RetainingGeometry.PassiveBoundaryXAtY(wall, altY) : 0;
                    if (onTarafta)
                        p.Line(b.Item1, altY, onSinirX, altY, "TABAKA");

                    // With fewer than two retained-ground points, the wall top stands in as the
                    // ground level at the right edge.
                    double arkaZeminY = arkaZemin == null ? ustY : RetainingGeometry.GroundYAt(arkaZemin, b.Item2);
                    if (altY < arkaZeminY - 1e-6)
                    {
                        double arkaSinirX = RetainingGeometry.RetainedBoundaryXAtY(wall, altY);
                        p.Line(arkaSinirX, altY, b.Item2, altY, "TABAKA");
                        Ad(b.Item2);
                    }
                    else if (onTarafta)
                    {
                        p.YaziYerlestir(b.Item1 + 0.15, altY + yazi * 0.4, yazi * 0.85, "TABAKA", etiket, 0, 0, yazi * 1.1, false);
                    }
                }
            }

            if (wall.HasBackfill)
            {
                List<RPoint> dolgu = RetainingGeometry.BackfillPolygon(wall);
                p.PolyLine(dolgu, "DOLGU", true);
                if (dolgu.Count > 0 && etiketli)
                {
                    // The label sits at the average of the polygon's vertices, which is not its
                    // area centroid.
                    double ortX = dolgu.Average(q => q.X);
                    double ortY = dolgu.Average(q => q.Y);
                    p.Text(ortX, ortY, yazi, "YAZI", "SECILMIS DOLGU %95 PROCTOR", 0, false);
                }
            }

            if (wall.HasGroundwater)
            {
                double ustY = RetainingGeometry.WallTopY(wall);
                // Water depths are measured down from the wall top. The back line runs from the
                // retained face to the right edge, and the front line from the left edge to that
                // same face.
                var (arkaDerinlik, onDerinlik) = RetainingGeometry.SuDerinlikleriDuvarUstunden(wall);
                double arkaYuzX = RetainingGeometry.RetainedFaceX(wall);
                p.Line(arkaYuzX, ustY - arkaDerinlik, b.Item2, ustY - arkaDerinlik, "SU");
                p.Text(b.Item2 - yazi * 12, ustY - arkaDerinlik + yazi * 0.4, yazi, "SU", "YASS (arka)", 0, false);
                p.Line(b.Item1, ustY - onDerinlik, arkaYuzX, ustY - onDerinlik, "SU");
                p.Text(b.Item1 + yazi, ustY - onDerinlik + yazi * 0.4, yazi, "SU", "YASS (on)", 0, false);
            }

            p.PolyLine(wall.WallPolygon, "DUVAR", true);
            if (taramaCiz)
                GovdeyiTara(p, wall, taramaSeyreklik);

            switch (wall.WallType)
            {
                case RetainingWallType.Gabion:
                    foreach (var hucre in RetainingGeometry.BuildGabionCells(wall))
                    {
                        // Each gabion cell is drawn as a rectangle from four separate lines.
                        double x0 = hucre.Item1;
                        double x1 = hucre.Item2;
                        double y0 = hucre.Item3;
                        double y1 = hucre.Item4;
                        p.Line(x0, y0, x1, y0, "DUVAR_ICDERZ");
                        p.Line(x0, y1, x1, y1, "DUVAR_ICDERZ");
                        p.Line(x0, y0, x0, y1, "DUVAR_ICDERZ");
                        p.Line(x1, y0, x1, y1, "DUVAR_ICDERZ");
                    }
                    break;

                case RetainingWallType.Stone:
                    foreach (var (y, x0, x1) in RetainingGeometry.KademeBasamaklari(wall))
                        p.Line(x0, y, x1, y, "DUVAR_ICDERZ");

                    if (wall.HasConcreteBase)
                    {
                        double temelY = RetainingGeometry.BetonTemelBilgisi(wall).Item3;
                        var duvarSinir = RetainingGeometry.WallBounds(wall);
                        double plakUst = duvarSinir.Item3 + wall.ConcreteBaseThickness;
                        // The plate-top line spans the clipped drawing width when ground is drawn,
                        // otherwise only the wall's width.
                        p.Line(araziCiz ? b.Item1 : duvarSinir.Item1, plakUst, araziCiz ? b.Item2 : duvarSinir.Item2, plakUst, "DUVAR_ICDERZ");
                        if (etiketli)
                        {
                            p.Kilavuz(duvarSinir.Item1 + 0.05, temelY, duvarSinir.Item1 - Math.Max(1.2, yazi * 6), duvarSinir.Item3 - yazi * 1.6, "BETONARME TABAN PLAGI", true, "YAZI");
                        }
                    }
                    break;

                case RetainingWallType.ReinforcedSoil:
                    {
                        // Uses the supplied MSE data or builds it; a null result skips the MSE
                        // elements. The default MseAyar ties its first two flags to etiketli.
                        MseVeri veri = mseVeri ?? MseVeriKur(wall, settings);
                        if (veri != null)
                        {
                            MseKesitElemanlari(p, wall, veri, mseAyar ?? new MseAyar(etiketli, etiketli, false, false, false), 0, 0, double.PositiveInfinity, int.MaxValue);
                        }
                        break;
                    }

                case RetainingWallType.ReinforcedConcrete:
                    {
                        var duvarSinir = RetainingGeometry.WallBounds(wall);
                        double plakUst = duvarSinir.Item3 + wall.BaseThickness;
                        p.Line(duvarSinir.Item1, plakUst, duvarSinir.Item2, plakUst, "DUVAR_ICDERZ");
                        GovdeDerziVeKilit(p, wall, settings, plakUst, yazi, etiketli);

                        if (wall.HasReliefSlab)
                        {
                            List<RPoint> doseme = RetainingGeometry.YukAzaltmaPoligonu(wall);
                            // Draws only three edges through the first four points, leaving the
                            // edge from the fourth point back to the first open. A polygon with
                            // fewer than four points draws nothing.
                            if (doseme.Count >= 4)
                            {
                                p.Line(doseme[0].X, doseme[0].Y, doseme[1].X, doseme[1].Y, "DUVAR");
                                p.Line(doseme[1].X, doseme[1].Y, doseme[2].X, doseme[2].Y, "DUVAR");
                                p.Line(doseme[2].X, doseme[2].Y, doseme[3].X, doseme[3].Y, "DUVAR");
                                if (etiketli)
                                {
                                    p.YaziYerlestir(doseme[0].X + 0.1, doseme[0].Y + yazi * 0.4, yazi * 0.9, "YAZI", "YUK AZALTMA DOSEMESI", 0, 0, yazi * 1, false);
                                }
                            }
                        }
                        // Visible/hidden splitting of buttress lines is turned on only when ground
                        // lines are drawn.
                        PayandaGorunusu(p, wall, araziCiz);
                        break;
                    }
            }

            if (drenaj)
            {
                // Item1 and Item2 give the circle's centre and Item3 its radius.
                if (RetainingDonati.DrenajBorusu(wall, settings) is { } boru)
                    p.Circle(boru.Item1, boru.Item2, boru.Item3, "DRENAJ");

                foreach (RetainingBarbakan barbakan in RetainingDonati.Barbakanlar(wall, settings))
                {
                    // BarbakanCapMm / 2000 converts the diameter to a half-width in metres, so 100
                    // mm gives 0.05. Each weep hole is drawn as its axis plus two parallel lines
                    // offset up and down by that amount.
                    double yariCap = settings.BarbakanCapMm / 2000.0;
                    p.Line(barbakan.X0, barbakan.Y0, barbakan.X1, barbakan.Y1, "DRENAJ");
                    p.Line(barbakan.X0, barbakan.Y0 + yariCap, barbakan.X1, barbakan.Y1 + yariCap, "DRENAJ");
                    p.Line(barbakan.X0, barbakan.Y0 - yariCap, barbakan.X1, barbakan.Y1 - yariCap, "DRENAJ");
                }
            }

            Hatil(p, wall);
            KuyuKademe(p, wall);
            Ankraj(p, wall);
            Kranz(p, wall, kranz);
        }

        /// <summary>
        /// Handles the front buttress first, then the back one, and skips either when Payanda
        /// returns null. The contour runs Tepe, then TepeDis only if Basamak is nonzero, then
        /// TabUst only if Tab is nonzero, then Uc. With gizliAyrimi, each segment is split against
        /// the ground level on its side: the passive surface in front, or the retained surface
        /// depth clamped at 0 behind.
        /// </summary>
        private static void PayandaGorunusu(Pafta p, RetainingWallAlternative wall, bool gizliAyrimi)
        {
            double yazi = p.Yazi;
            double ustY = RetainingGeometry.WallTopY(wall);
            foreach (bool onde in new[] { true, false })
            {
                PayandaGeometri payanda = RetainingGeometry.Payanda(wall, onde);
                if (payanda is null)
                    continue;

                double zeminY = onde
                    ? ustY - RetainingGeometry.PassiveSurfaceDepth(wall)
                    : ustY - Math.Max(0, wall.RetainedSurfaceDepth);

                var kontur = new List<RPoint> { payanda.Tepe };
                if (payanda.Basamak > 1e-6)
                    kontur.Add(payanda.TepeDis);
                if (payanda.Tab > 1e-6)
                    kontur.Add(payanda.TabUst);
                kontur.Add(payanda.Uc);

                for (int k = 0; k + 1 < kontur.Count; k++)
                {
                    if (gizliAyrimi)
                        p.GorunenGizli(kontur[k].X, kontur[k].Y, kontur[k + 1].X, kontur[k + 1].Y, zeminY, "PAYANDA");
                    else
                        p.Line(kontur[k].X, kontur[k].Y, kontur[k + 1].X, kontur[k + 1].Y, "PAYANDA");
                }

                // The label position always uses TepeDis, TabUst and Kok, even when those points
                // were left out of the contour.
                var kose = new List<RPoint> { payanda.TepeDis, payanda.TabUst, payanda.Kok };
                string ad = onde ? "ON PAYANDA" : "ARKA PAYANDA";
                if (gizliAyrimi)
                {
                    double ortaX = 0.5 * (kose[0].X + kose[1].X);
                    double ortaY = 0.5 * (kose[0].Y + kose[1].Y);
                    // The front label is nudged left and the back one right of the midpoint
                    // between TepeDis and TabUst.
                    double yaziX = ortaX + (onde ? -yazi * 0.4 : yazi * 0.4);
                    p.YaziYerlestir(yaziX, ortaY, yazi * 0.75, "PAYANDA", ad, onde ? 2 : 0, 0, yazi * 0.9, false);
                }
                else
                {
                    // Places the label 30% along each of the two corner edges horizontally and 55%
                    // down the first edge vertically.
                    double yaziX = kose[0].X + (kose[1].X - kose[0].X) * 0.3 + (kose[2].X - kose[1].X) * 0.3;
                    double yaziY = kose[0].Y + (kose[1].Y - kose[0].Y) * 0.55;
                    p.YaziYerlestir(yaziX, yaziY, yazi * 0.7, "PAYANDA", ad, 1, 0, -yazi * 0.9, false);
                }
            }
        }

        private static void GovdeDerziVeKilit(Pafta p, RetainingWallAlternative wall, RetainingModuleSettings settings, double plakUst, double yazi, bool etiketli)
        {
            var duvarSinir = RetainingGeometry.WallBounds(wall);
            // The stem's bottom thickness is floored at 0.2. Its centre is the wall's left edge
            // plus the toe width (clamped at 0) plus half that thickness.
            double govdeAlt = Math.Max(0.2, wall.StemThicknessBottom);
            double govdeOrtaX = duvarSinir.Item1 + Math.Max(0, wall.ToeWidth) + govdeAlt / 2;

            if (settings.GovdeKilitVar)
            {
                double genislik = settings.KilitGenislik(govdeAlt);
                // The key depth is capped at base thickness minus 0.1, but never below 0.05. For
                // example, a base of 0.5 and a requested depth of 0.6 give min(0.6, 0.4) = 0.4.
                double derinlik = Math.Min(settings.KilitDerinlik(govdeAlt), Math.Max(0.05, wall.BaseThickness - 0.1));
                double sol = govdeOrtaX - genislik / 2;
                double sag = govdeOrtaX + genislik / 2;
                double taban = plakUst - derinlik;
                // Three dashed sides outline the key, with its top left open along the plate top.
                p.Kesikli(sol, plakUst, sol, taban, "DUVAR_ICDERZ", 0, 0);
                p.Kesikli(sol, taban, sag, taban, "DUVAR_ICDERZ", 0, 0);
                p.Kesikli(sag, taban, sag, plakUst, "DUVAR_ICDERZ", 0, 0);
                if (etiketli)
                {
                    // Converts metres to whole centimetres for the label, so a width of 0.3 prints
                    // as 30.
                    p.YaziYerlestir(sag + yazi * 0.4, taban + derinlik * 0.5, yazi * 0.8, "YAZI",
                        FormattableString.Invariant($"BIRLESIM KILIDI {genislik * 100:0}x{derinlik * 100:0} cm"), 0, 0, yazi * 1, false);
                }
            }

            double aralik = settings.GovdeDokumAraligiM;
            // A spacing of 0.5 or less draws no pour joints at all.
            if (aralik <= 0.5)
                return;

            double ustY = RetainingGeometry.WallTopY(wall);
            int no = 1;
            // Joints start one spacing above the plate top and must be more than 0.3 below the
            // wall top, up to 20 of them. For example, plakUst 0.5, aralik 1.5 and ustY 5 give
            // joints at 2.0 and 3.5; 5.0 fails the test because it is not below 4.7.
            for (double y = plakUst + aralik; y < ustY - 0.3 && no <= 20; y += aralik, no++)
            {
                var kesisimler = new List<double>();
                List<RPoint> poligon = wall.WallPolygon;
                for (int n = 0; n < poligon.Count; n++)
                {
                    RPoint a = poligon[n];
                    RPoint c = poligon[(n + 1) % poligon.Count];
                    // Skips edges that do not strictly cross y (the endpoint offsets share a sign
                    // or one is zero) and near-horizontal edges. A crossing edge contributes its
                    // linearly interpolated x.
                    if ((a.Y - y) * (c.Y - y) >= 0 || Math.Abs(c.Y - a.Y) < 1e-12)
                        continue;
                    kesisimler.Add(a.X + (y - a.Y) / (c.Y - a.Y) * (c.X - a.X));
                }

                if (kesisimler.Count < 2)
                    continue;

                kesisimler.Sort();
                // The joint spans from the leftmost to the rightmost crossing, passing over any
                // gaps between them.
                p.Line(kesisimler[0], y, kesisimler[kesisimler.Count - 1], y, "DUVAR_ICDERZ");
                if (etiketli)
                {
                    p.YaziYerlestir(kesisimler[kesisimler.Count - 1] + yazi * 0.4, y - yazi * 0.3, yazi * 0.7, "YAZI",
                        FormattableString.Invariant($"DOKUM DERZI {no}"), 0, 0, yazi * 0.9, false);
                }
            }
        }

        /// <summary>
        /// The pipe label is placed just right of the pipe circle. The weep hole text is drawn
        /// above the wall, but only when there is at least one weep hole.
        /// </summary>
        private static void DrenajYazilari(Pafta p, RetainingWallAlternative wall, RetainingModuleSettings settings)
        {
            double yazi = p.Yazi;
            var sinir = KirpikSinir(wall);
            double yukseklik = Math.Max(0.5, sinir.Item4 - sinir.Item3);
            double ustY = RetainingGeometry.WallTopY(wall);

            if (RetainingDonati.DrenajBorusu(wall, settings) is { } boru)
            {
                p.YaziYerlestir(boru.Item1 + boru.Item3 + yazi * 0.3, boru.Item2 - yazi * 0.3, yazi * 0.85, "DRENAJ",
                    FormattableString.Invariant($"DRENAJ BORUSU Φ{settings.DrenajBorusuCapMm:0} (delikli, geotekstil sarili cakil silte)"), 0, 0, yazi * 1.1, false);
            }

            if (RetainingDonati.Barbakanlar(wall, settings).Count == 0)
                return;

            string barbakanMetni = FormattableString.Invariant(
                $"BARBAKAN Φ{settings.BarbakanCapMm:0} / yatay {settings.BarbakanYatayAralik * 100:0} cm, dusey {settings.BarbakanDuseyAralik * 100:0} cm{(settings.BarbakanSasirtmali ? " SASIRTMALI" : "")}");
            string filtreMetni = Temiz(settings.BarbakanFiltre).ToUpperInvariant();
            double ustYazi = yazi * 0.6;
            double altYazi = yazi * 0.55;
            // The block starts two text heights left of the passive boundary just below the wall
            // top. It sits above the higher of the wall top and the clip bounds' top, plus two
            // height-dependent margins and 1.6 text heights.
            double x = RetainingGeometry.PassiveBoundaryXAtY(wall, ustY - 0.01) - yazi * 2;
            double y = Math.Max(ustY, sinir.Item4) + Math.Max(0.6, yukseklik * 0.07) + Math.Max(0.6, yukseklik * 0.06) + yazi * 1.6;

            YaziKutusu ustKutu = Pafta.Kutu(x, y + altYazi * 1.5, ustYazi, barbakanMetni, 0);
            YaziKutusu altKutu = Pafta.Kutu(x, y, altYazi, filtreMetni, 0);
            // Both lines are measured as one box so the layout can place them together.
            var kutu = new YaziKutusu(x, altKutu.Y0, Math.Max(ustKutu.X1, altKutu.X1), ustKutu.Y1);
            YaziKutusu yer = p.Yerlesim.Yerlestir(kutu, 0, yazi * 0.8, 40);
            // Only the vertical shift of the placed box is applied, to both lines alike, so they
            // stay stacked.
            double kayma = yer.Y0 - kutu.Y0;

            p.Text(x, y + altYazi * 1.5 + kayma, ustYazi, "DRENAJ", barbakanMetni, 0, false);
            p.Text(x, y + kayma, altYazi, "DRENAJ", filtreMetni, 0, false);
        }
    }
}
