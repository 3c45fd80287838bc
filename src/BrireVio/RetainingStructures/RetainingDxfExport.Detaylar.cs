/*
 * Draws retaining-wall detail views onto a Pafta sheet. These are a drainage trench and pipe
 * detail with a sloped longitudinal view, a counterfort bar-shape and bar-list table, a
 * relief-slab section with bar shapes and a bar list, the material-dependent hatching of the wall
 * body, and the drawing bounds after horizontal clipping. The detail methods take all sizes from
 * the wall, settings and bar-list rows. They use the sheet text height p.Yazi as the unit for text
 * offsets and row spacing. Most of them return an x and a lowest y so that a caller can place
 * further content below.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures
{
    /// <summary>
    /// İstinat duvarı çizim rutinleri.
    /// </summary>
    public static partial class RetainingDxfExport
    {
        /// <summary>Duvar arkası drenaj detayı: delikli boru, filtre dolgu, geotekstil ve boyuna görünüş.</summary>
        private static (double xDr, double kotTaban) DrenajDetayiCiz(Pafta p, RetainingWallAlternative wall, RetainingModuleSettings settings)
        {
            var y = p.Yazi;
            var d = RetainingDonati.DrenajBorusu(wall, settings);
            // Without a drain pipe nothing is drawn and (0, 0) comes back. From here on xdr and dr
            // are the pipe centre and dz is its radius.
            if (d is null) return (0, 0);
            var (xdr, dr, dz) = d.Value;
            var (_, _, yTaban, _) = RetainingGeometry.WallBounds(wall);
            var ayakKot = yTaban + (wall.HasBaseKey ? wall.BaseKeyDepth : 0);
            // Level of the foundation top that the trench sits on. It is the toe level plus the
            // base thickness for reinforced concrete, plus the concrete-base thickness for walls
            // that have one, and plus 0.1 m otherwise.
            var temeliAltKot = wall.WallType == RetainingWallType.ReinforcedConcrete ? ayakKot + wall.BaseThickness
                             : wall.HasConcreteBase ? ayakKot + wall.ConcreteBaseThickness : ayakKot + 0.1;
            var xDusey = xdr - dz - 0.10;                     // iç düşey (duvar arka yüzü)
            // The trench leaves at least 0.2 m on each side of the pipe and is never narrower than
            // 0.6 m: dz = 0.05 gives 0.6, and dz = 0.15 gives 0.7.
            var ucurum = Math.Max(0.6, 2 * dz + 0.4);          // hendek genişliği
            // The trench height reaches 0.30 m above the pipe crown, with a floor of 0.5 m. For
            // example, with the foundation top at 0, dr = 0.2 and dz = 0.05 it is 0.2 + 0.05 + 0.3
            // = 0.55.
            var yBoru = Math.Max(0.5, dr + dz + 0.30 - temeliAltKot);
            const double beton = 0.040;                        // geotekstil sargı ofseti
            p.Line(xDusey, temeliAltKot, xDusey, temeliAltKot + yBoru + 0.5, "DUVAR");
            p.Line(xDusey - 0.5, temeliAltKot, xDusey + ucurum + 0.5, temeliAltKot, "DUVAR");   // temel üst kotu
            p.Line(xDusey, temeliAltKot, xDusey + ucurum, temeliAltKot, "DRENAJ");
            p.Line(xDusey + ucurum, temeliAltKot, xDusey + ucurum, temeliAltKot + yBoru, "DRENAJ");
            p.Line(xDusey + ucurum, temeliAltKot + yBoru, xDusey, temeliAltKot + yBoru, "DRENAJ");
            // – – – Geotekstil sargı – – –
            p.Kesikli(xDusey - beton, temeliAltKot - beton, xDusey + ucurum + beton, temeliAltKot - beton, "DRENAJ");
            // The geotextile outline runs outside the trench on the bottom, right and top sides
            // only. The left side is the wall back face drawn above.
            p.Kesikli(xDusey + ucurum + beton, temeliAltKot - beton, xDusey + ucurum + beton, temeliAltKot + yBoru + beton, "DRENAJ");
            p.Kesikli(xDusey + ucurum + beton, temeliAltKot + yBoru + beton, xDusey - beton, temeliAltKot + yBoru + beton, "DRENAJ");
            // – – – Taş dolgu (küçük daireler) borunun etrafı – – –
            const double segAdim = 0.12;
            // Filter stone is a 0.12 m grid of small circles kept 0.07 m inside the left and
            // bottom trench edges. The loop bounds stop the grid 0.03 m short of the right and top
            // edges.
            for (var yt = temeliAltKot + 0.07; yt < temeliAltKot + yBoru - 0.03; yt += segAdim)
                for (var xt = xDusey + 0.07; xt < xDusey + ucurum - 0.03; xt += segAdim)
                {
                    var qx = xt - xdr; var qy = yt - dr;
                    // Grid points closer than dz + 0.04 to the pipe centre are skipped, which
                    // leaves a clear ring around the pipe.
                    if (qx * qx + qy * qy < (dz + 0.04) * (dz + 0.04)) continue;
                    p.Circle(xt, yt, 0.012, "DRENAJ");
                }
            // – – – Delikli boru – – –
            p.Circle(xdr, dr, dz, "DRENAJ");
            p.Circle(xdr, dr, dz * 0.82, "DRENAJ");                           // içteki daire
            for (var i = 0; i < 4; i++)
            {
                // Four hole marks at 45°, 135°, 225° and 315° sit on a circle of 0.91·dz, between
                // the outer wall and the inner circle at 0.82·dz.
                var a = Math.PI / 4 + i * Math.PI / 2;
                p.Circle(xdr + dz * 0.91 * Math.Cos(a), dr + dz * 0.91 * Math.Sin(a), 0.006, "DRENAJ"); // delik sembolleri
            }
            var xEt = xDusey + ucurum + 0.45;                     // notlar – hendeğin sağı
            p.YaziYerlestir(xEt, dr + y * 1.5, y * 0.85, "DRENAJ", FormattableString.Invariant($"DRENAJ BORUSU Φ{settings.DrenajBorusuCapMm:0} (delikli)"), 0, 0, y * 1.1);
            p.YaziYerlestir(xEt, temeliAltKot + yBoru * 0.50 - y * 2.0, y * 0.85, "DRENAJ", "FILTRE TAS DOLGU (boru cevresi en az 15 cm)", 0, 0, y * 1.1);
            p.YaziYerlestir(xEt, temeliAltKot + y * 0.5, y * 0.85, "DRENAJ", "GEOTEKSTIL FILTRE (sarili, 30 cm bindirmeli)", 0, 0, y * 1.1);
            p.YaziYerlestir(xDusey - 0.45, temeliAltKot + yBoru + 0.30, y * 0.85, "YAZI", "DUVAR ARKA YUZU", 0, 0, y * 1.1);             // duvar arkası
            p.OlcuYatay(xDusey, xDusey + ucurum, temeliAltKot - 0.35, temeliAltKot, FormattableString.Invariant($"{ucurum * 100:0}"));
            p.OlcuDusey(temeliAltKot, temeliAltKot + yBoru, xDusey - 0.55, xDusey, FormattableString.Invariant($"{yBoru * 100:0}"));
            // – – – Boyuna görünüş – – –
            var xL = xEt + 6.5;
            var yMerkez = dr;
            // A 0.21 m drop over the fixed 7 m length is the 3 % slope written in the label.
            var dikey = 0.21 * 1.0;            // 7 m boyunca %3 eğim
            var yBas = yMerkez;
            var yUc = yBas - dikey;
            p.Line(xL, yMerkez + dz, xL + 7.0, yUc + dz, "DRENAJ");
            p.Line(xL, yMerkez - dz, xL + 7.0, yUc - dz, "DRENAJ");
            // The dashed lines below and above the pipe are offset by 0.12 m and 0.20 m from its
            // invert and crown.
            p.Kesikli(xL, yMerkez - dz - 0.12, xL + 7.0, yUc - dz - 0.12, "DRENAJ");
            p.Kesikli(xL, yMerkez + dz + 0.20, xL + 7.0, yUc + dz + 0.20, "DRENAJ");
            p.Line(xL - 0.30, yMerkez + dz + 0.20, xL - 0.30, yMerkez - dz - 0.12, "DRENAJ");   // boru başı
            // – – – Yatay referans ve kot farkı – – –
            p.Kesikli(xL, yBas, xL + 7.0, yBas, "YAZI");
            p.Line(xL + 7.0, yBas, xL + 7.0, yUc, "YAZI");
            // The height difference is shown in centimetres beside the vertical tick at the pipe
            // end, for example 21 cm.
            p.YaziYerlestir(xL + 7.0 + y * 0.5, (yBas + yUc) / 2, y * 0.85, "YAZI", FormattableString.Invariant($"{dikey * 100:0} cm"), 0, 0, y * 1.0);
            p.YaziYerlestir(xL + 2.1, yMerkez + dz + 0.45, y * 1.0, "DRENAJ", FormattableString.Invariant($"BOYUNA EGIM %{3.0:0}"), 0, 0, y * 1.2);
            p.YaziYerlestir(xL + 2.1, yMerkez + dz + 0.45 + y * 2.2, y * 0.85, "DRENAJ", "DRENAJ BORUSU (BOYUNA GORUNUS)", 0, 0, y * 1.2);
            p.YaziYerlestir(xL + 7.0 - y * 6.0, yUc - dz - 0.45, y * 0.85, "DRENAJ", "CIKIS ROGARINA / DRENAJ HATTINA", 0, 0, y * 1.1);
            // The returned y is the lower of the dimension line and the lowest longitudinal dashed
            // line, less seven text heights.
            return (xDusey - 1.0, Math.Min(temeliAltKot - 0.35, yUc - dz - 0.12) - y * 7.0);
        }

        /// <summary>Payanda donatı boyları tablosu: 1 m'lik şeridin ayrıntılı, boyutlu görünüşü ve poz listesi.</summary>
        private static (double x, double yEnAlt) PayandaDonatiBoylariCiz(Pafta p, RetainingWallAlternative wall, DemirListesiSonucu dl)
        {
            var y = p.Yazi;
            // Only rows of the PAYANDA group are drawn. They are used twice, once for the bar
            // shapes and once for the list.
            var satirlar = dl.Satirlar.Where(r => r.Grup == "PAYANDA").ToList();
            // A row with a positive spacing shows "/spacing". Otherwise it shows a count per metre
            // in the chosen language. The bar length is always given in centimetres.
            string PozMetni(DemirSatiri r) => FormattableString.Invariant($"{r.Poz}  {OrtakDil.Metin(r.Ad)}  Φ{r.CapMm}") +
                (r.AralikCm > 1e-9 ? FormattableString.Invariant($"/{r.AralikCm:0.#}") : FormattableString.Invariant($"  {r.AdetM:0.#} ") + OrtakDil.Sec("ad/m", "pcs/m")) +
                FormattableString.Invariant($"  L = {r.TekBoyM * 100:0} cm");
            var baslik = OrtakDil.Sec("PAYANDA DONATI BOYLARI (1 m serit)", "COUNTERFORT BAR LENGTHS (1 m strip)");
            double x0 = 0, yAna = 0;
            p.YaziYerlestir(x0, yAna, y * 1.2, "YAZI", baslik, 0, 0, y * 1.2, true);
            yAna -= y * 3.0;
            foreach (var r in satirlar)
            {
                double minAy = 0, maxAy = 0, toplamAci = 0;
                // The running sum of leg length × sin(angle) gives each bend's height above the
                // bar start. minAy and maxAy hold its lowest and highest values, and both start at
                // 0. For example, legs of 0.3 m at 90°, 1.2 m at 0° and 0.3 m at −90° give sums
                // 0.3, 0.3 and 0, so maxAy = 0.3 and minAy = 0.
                foreach (var k in r.Kollar) { toplamAci += k.BoyM * Math.Sin(k.AciDeg * Math.PI / 180.0); minAy = Math.Min(minAy, toplamAci); maxAy = Math.Max(maxAy, toplamAci); }
                // Moving down by maxAy puts the highest bend of this bar below the space used by
                // the previous one.
                yAna -= y * 2.5 + maxAy;
                double xs = x0, ys = yAna;
                p.YaziYerlestir(xs, ys + maxAy + y * 1.2, y * 0.9, "POZ", PozMetni(r), 0, 0, y * 0.9);
                foreach (var k in r.Kollar)
                {
                    var a = k.AciDeg * Math.PI / 180.0;
                    // Legs are chained end to end, each starting where the last one ended, in the
                    // direction given by its angle.
                    double x2 = xs + k.BoyM * Math.Cos(a), y2 = ys + k.BoyM * Math.Sin(a);
                    p.Line(xs, ys, x2, y2, "DONATI");
                    p.YaziYerlestir((xs + x2) / 2, (ys + y2) / 2 + y * 0.4, y * 0.7, "POZ", FormattableString.Invariant($"{k.BoyM * 100:0}"), 0, 0, y * 0.8);
                    xs = x2; ys = y2;
                }
                // minAy is zero or negative, so this moves the cursor below the lowest bend before
                // the next bar.
                yAna += minAy - y * 1.5;
            }
            // – – – Poz listesi – – –
            yAna -= y * 3.0;
            p.YaziYerlestir(x0, yAna, y * 1.0, "YAZI", OrtakDil.Sec("POZ LISTESI", "BAR SCHEDULE"), 0, 0, y * 1.0, true);
            yAna -= y * 2.2;
            foreach (var r in satirlar)
            {
                p.YaziYerlestir(x0, yAna, y * 0.85, "POZ",
                    PozMetni(r) + "   " + OrtakDil.Sec("toplam", "total") + FormattableString.Invariant($" {r.ToplamBoyM:0.00} m/m   {r.AgirlikKg:0.00} kg/m"), 0, 0, y * 0.9);
                yAna -= y * 1.8;
            }
            // The returned y sits three text heights below the last list line.
            return (x0, yAna - y * 3.0);
        }

        /// <summary>Palye (yük azaltma döşemesi) kesiti, donatı açılımları ve poz listesi.</summary>
        private static (double x, double yEnAlt) PalyeDonatiPlaniCiz(Pafta p, RetainingWallAlternative wall, RetainingModuleSettings settings,
                                                                     IReadOnlyList<RetainingDonatiPoz> pozlar, DemirListesiSonucu dl)
        {
            var y = p.Yazi;
            var pol = RetainingGeometry.YukAzaltmaPoligonu(wall);
            // Fewer than four outline points means no slab section, and (0, 0) is returned. Points
            // 0 and 1 give the slab's left and right x at its top, and point 3 gives the bottom
            // level.
            if (pol.Count < 4) return (0, 0);
            var satirlar = dl.Satirlar.Where(r => r.Grup == "YAD").ToList();
            var x0 = pol[0].X; var x1 = pol[1].X; var yUst = pol[0].Y; var yAlt = pol[3].Y; var kalinlik = yUst - yAlt;
            // The concrete cover is held between 2 and 10 cm.
            var pay = Math.Clamp(settings.MalzemeIle(wall).PasPayi, 0.02, 0.10);
            // govde is how far the bars reach back into the wall body, 2.5 times the slab
            // thickness held between 0.30 m and 1.0 m.
            var govde = Math.Max(0.30, Math.Min(1.0, wall.ReliefSlabThickness * 2.5));
            // – – – Dış sınır – – –
            p.Line(x0, yUst + 0.6, x0, yUst, "DUVAR");
            p.Line(x0, yAlt, x0, yAlt - 0.6, "DUVAR");
            for (var k = 0; k < 4; k++)
            {
                var a = pol[k]; var b = pol[(k + 1) % 4];
                // The fourth edge ends at (x0, yAlt) and does not go back to point 0, so the
                // slab-to-body joint along x0 is not drawn as an outline.
                if (k == 3) p.Line(a.X, a.Y, x0, yAlt, "DUVAR"); else p.Line(a.X, a.Y, b.X, b.Y, "DUVAR");
            }
            // – – – Donatılar (üst/alt sıra) – – –
            var uzunluk = Math.Min(0.12, Math.Max(0.05, kalinlik - 2 * pay));   // kanca boyu
            var uy = yUst - pay;
            var ay = yAlt + pay;
            // The top bar runs from inside the body to the free end short of the cover, with hooks
            // turned down. The bottom bar on the next line mirrors it with hooks turned up.
            p.Line(x0 - govde, uy, x1 - pay, uy, "DONATI"); p.Line(x1 - pay, uy, x1 - pay, uy - uzunluk, "DONATI"); p.Line(x0 - govde, uy, x0 - govde, uy - uzunluk, "DONATI");
            p.Line(x0 - govde, ay, x1 - pay, ay, "DONATI"); p.Line(x1 - pay, ay, x1 - pay, ay + uzunluk, "DONATI"); p.Line(x0 - govde, ay, x0 - govde, ay + uzunluk, "DONATI");
            var dagitma = satirlar.FirstOrDefault(r => r.Boyuna);
            string PozMetni(DemirSatiri r) => r.AralikCm > 1e-9
                ? FormattableString.Invariant($"{r.Poz}  Φ{r.CapMm}/{r.AralikCm:0.#}  L = {r.TekBoyM * 100:0} cm")
                : FormattableString.Invariant($"{r.Poz}  Φ{r.CapMm}  {r.AdetM:0.#} ad/m  L = {r.TekBoyM * 100:0} cm");
            // – – – Dağıtma donatısı kesitleri (üst ve alt sıra, en çok 60 adet) – – –
            var aralik = dagitma is not null && dagitma.AralikCm > 0 ? dagitma.AralikCm / 100.0 : 0.25;
            // CapMm / 2000 turns a diameter in millimetres into a radius in metres, so Φ10 gives
            // 0.005. It is never below 0.004.
            var yaricap = dagitma is null ? 0.005 : Math.Max(0.004, dagitma.CapMm / 2000.0);
            var adet = 0;
            // Dots are placed from 5 cm past the cover up to the far cover, at most 60 per layer.
            // Each is set 12 mm plus its radius inside its main bar line.
            for (var xc = x0 + pay + 0.05; xc < x1 - pay && adet < 60; adet++)
            {
                p.Circle(xc, uy - 0.012 - yaricap, yaricap, "DONATI");
                p.Circle(xc, ay + 0.012 + yaricap, yaricap, "DONATI");
                xc += aralik;
            }
            p.OlcuYatay(x0, x1, yAlt - 0.45, yAlt, FormattableString.Invariant($"Lp = {(x1 - x0) * 100:0}"));
            p.OlcuDusey(yAlt, yUst, x1 + 0.35, x1, FormattableString.Invariant($"t = {kalinlik * 100:0}"));
            p.YaziYerlestir(x0 + 0.1, yUst + y * 1.5, y * 0.9, "YAZI", "PALYE (YUK AZALTMA DOSEMESI) KESITI", 0, 0, y * 1.0);
            p.YaziYerlestir(x0 - govde, yUst + 0.6, y * 0.8, "YAZI", "GOVDE", 0, 0, y * 1.0);
            // The top and bottom main bars are the first transverse rows whose name contains "üst"
            // or "alt", matched case-sensitively. A missing match only drops its note.
            var ustAna = satirlar.FirstOrDefault(r => !r.Boyuna && r.Ad.Contains("üst", StringComparison.Ordinal));
            var altAna = satirlar.FirstOrDefault(r => !r.Boyuna && r.Ad.Contains("alt", StringComparison.Ordinal));
            var sagLider = x1 + 1.2;
            // – – – Notlar – – –
            if (ustAna is not null) p.YaziYerlestir(sagLider, yUst - 0.5 * y, y * 0.9, "POZ", "UST ANA: " + PozMetni(ustAna), 0, 0, y * 1.1);
            if (altAna is not null) p.YaziYerlestir(sagLider, yAlt + 0.5 * y, y * 0.9, "POZ", "ALT ANA: " + PozMetni(altAna), 0, 0, y * 1.1);
            if (dagitma is not null) p.YaziYerlestir(sagLider, (yUst + yAlt) / 2, y * 0.9, "POZ", "DAGITMA: " + PozMetni(dagitma), 0, 0, y * 1.1);
            // – – – Donatı açılımları (ölçülendirilmiş) – – –
            var yUzanti = yAlt - 1.5;                                 // kesit poligonunun altı
            // Only transverse rows get a shape. Distribution rows appear in the list only.
            foreach (var r in satirlar.Where(q => !q.Boyuna))
            {
                double minAy = 0, maxAy = 0, toplam = 0;
                foreach (var k in r.Kollar) { toplam += k.BoyM * Math.Sin(k.AciDeg * Math.PI / 180.0); minAy = Math.Min(minAy, toplam); maxAy = Math.Max(maxAy, toplam); }
                yUzanti -= y * 2.5 + maxAy;
                double xs = x0 - govde, ys = yUzanti;
                p.YaziYerlestir(xs, ys + maxAy + y * 1.2, y * 0.9, "POZ", PozMetni(r), 0, 0, y * 0.9);
                foreach (var k in r.Kollar)
                {
                    var a = k.AciDeg * Math.PI / 180.0;
                    double x2 = xs + k.BoyM * Math.Cos(a), y2 = ys + k.BoyM * Math.Sin(a);
                    p.Line(xs, ys, x2, y2, "DONATI");
                    p.YaziYerlestir((xs + x2) / 2, (ys + y2) / 2 + y * 0.4, y * 0.7, "POZ", FormattableString.Invariant($"{k.BoyM * 100:0}"), 0, 0, y * 0.8);
                    xs = x2; ys = y2;
                }
                yUzanti += minAy - y * 1.0;
            }
            // – – – Palye poz listesi – – –
            var xl = x0 - govde;
            var yListe = yUzanti - y * 4.0;
            p.YaziYerlestir(xl, yListe, y * 1.0, "YAZI", "PALYE DONATI LISTESI (1 m serit)", 0, 0, y * 1.0, true);
            yListe -= y * 2.2;
            foreach (var r in satirlar)
            {
                // The capacity check comes from the design position whose Poz matches the row's
                // KaynakPoz. Without a match only the length and weight are printed.
                var po = pozlar.FirstOrDefault(z => z.Poz == r.KaynakPoz);
                var kon = po is null ? "" : FormattableString.Invariant($"   As = {po.AsSaglanan:0.0} / gerekli {po.AsGerekli:0.0} {po.Birim}  {(po.Yeterli ? "YETERLI" : "YETERSIZ")}");
                p.YaziYerlestir(xl, yListe, y * 0.85, "POZ", PozMetni(r) + FormattableString.Invariant($"   {r.AgirlikKg:0.00} kg/m") + kon, 0, 0, y * 0.9);
                yListe -= y * 1.8;
            }
            return (xl, yListe - y * 3.0);
        }

        /// <summary>Gövdeyi taralar (malzemeye göre desen).</summary>
        private static void GovdeyiTara(Pafta p, RetainingWallAlternative wall, double seyreklik)
        {
            if (wall.WallPolygon.Count < 3) return;
            var (minX, maxX, minY, maxY) = RetainingGeometry.WallBounds(wall);
            // The hatch spacing is the smaller wall extent, taken as at least 0.5 m, divided by 16
            // and held between 0.08 and 0.45. This is then scaled by seyreklik held between 0.5
            // and 4. A 4 m by 2.5 m wall at seyreklik 1 gives 2.5 / 16 ≈ 0.156 m.
            var aralik = Math.Clamp(Math.Max(0.5, Math.Min(maxY - minY, maxX - minX)) / 16.0, 0.08, 0.45) * Math.Clamp(seyreklik, 0.5, 4.0);
            switch (wall.WallType)
            {
                case RetainingWallType.ReinforcedConcrete:        // 45° tarama (betonarme)
                    p.Tarama(wall.WallPolygon, 45, aralik, "TARAMA");
                    break;
                case RetainingWallType.Stone:                     // iki yönde çapraz + varsa beton temel tabanda
                    p.Tarama(wall.WallPolygon, 45, aralik, "TARAMA");
                    p.Tarama(wall.WallPolygon, -45, aralik, "TARAMA");
                    if (wall.HasConcreteBase)
                    {
                        var kal = Math.Clamp(wall.ConcreteBaseThickness, 0.2, 2.0);
                        // The concrete base is drawn as a band across the whole bounding width,
                        // starting at the lowest wall point. Its thickness is held between 0.2 and
                        // 2.0 m, and it is hatched vertically at a tighter spacing.
                        var altPol = new List<RPoint> { new(minX, minY), new(maxX, minY), new(maxX, minY + kal), new(minX, minY + kal) };
                        p.Tarama(altPol, 90, aralik * 0.8, "TARAMA");
                    }
                    break;
                case RetainingWallType.Gabion:                    // gabiyon: tarama yok
                    break;
                default:                                          // diğerleri: seyrek 45° tarama
                    // Types not listed above get a single 45° hatch 1.4 times sparser than
                    // concrete.
                    p.Tarama(wall.WallPolygon, 45, aralik * 1.4, "TARAMA");
                    break;
            }
        }

        /// <summary>Yatay kırpma sınırları ile duvar ve zemin çizgilerinin en üst kotuna göre çizim sınırlarını döndürür.</summary>
        private static (double xMin, double xMax, double yMin, double yMax) KirpikSinir(RetainingWallAlternative wall)
        {
            var b = RetainingGeometry.Bounds(wall);
            var (cxMin, cxMax) = RetainingGeometry.CizimYatayKirpma(wall);
            // The top of the drawing is the highest point among the wall outline and the back and
            // front ground lines. These lines are cut off at the clip limits.
            var yCizim = wall.WallPolygon
                .Concat(RetainingGeometry.ArkaZeminCizgisi(wall, cxMax))
                .Concat(RetainingGeometry.OnZeminCizgisi(wall, cxMin)).ToList();
            // If there are no points at all, the top falls back to the wall bounds. The bottom
            // always comes from the bounds.
            var yMaxSon = yCizim.Count > 0 ? yCizim.Max(q => q.Y) : b.Item4;
            return (cxMin, cxMax, b.Item3, yMaxSon);
        }
    }
}
