/* ------------------------------------------------------------------ *
 * Istinat yapisi - profesyonel DXF paftasi. Saf metin DXF,
 * baska kutuphaneye gereksinim yok.
 * ------------------------------------------------------------------ */

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BrireVio.RetainingStructures;

public static partial class RetainingDxfExport
{
    /// <summary>
    /// Draws retaining-wall details into a Pafta sheet: horizontal bond beams on stone walls, the
    /// steps and base of a well foundation, ground anchors with their bonded zones, and the Kranz
    /// blocks solved for those anchors. Each drawing method first checks that its feature applies
    /// to the wall, returns 0 if it does not, and otherwise returns how many items it drew. Text
    /// sizes and offsets scale with the sheet's Yazi value. Ankraj and Kranz both sort the anchors
    /// by depth, so a Kranz result at index i belongs to the anchor labelled A(i+1). KesikCizgi
    /// draws the dashed lines used for short free lengths and for block edges.
    /// </summary>
    private const string Ell = "\\U+2113";
    private const string Carpi = "\\U+00D7";
    private const string MseSart = "proje şartnamesine göre";

    /// <summary>
    /// Layer name kept internal so other parts of the assembly can refer to the same MSE quantity
    /// layer.
    /// </summary>
    internal const string MseMetrajKatmani = "MSE_METRAJ";

    /// <summary>
    /// Draws one hatched band for each bond-beam level of a stone wall that has them, and returns
    /// the number of bands actually drawn.
    /// </summary>
    private static int Hatil(Pafta p, RetainingWallAlternative wall)
    {
        if (wall.WallType != RetainingWallType.Stone || !wall.HatilVar)
            return 0;
        var seviyeler = RetainingHatil.Seviyeler(wall);
        if (seviyeler.Count == 0)
            return 0;
        double ust = RetainingGeometry.WallTopY(wall);
        double yz = p.Yazi;
        int cizflen = 0;
        foreach (var sv in seviyeler)
        {
            // The band's upper edge sits at the level's depth below the wall top and extends down
            // by the beam height, which is taken as at least 0.05 m so the band never collapses to
            // a line.
            double yMerkez = ust - sv.DerinlikM;
            double yAlt = yMerkez - Math.Max(0.05, wall.HatilYukseklikM);
            var ust_kesim = RetainingGeometry.YatayKesim(wall, yMerkez);
            var alt_kesim = RetainingGeometry.YatayKesim(wall, yAlt);
            // Both edges must cut the wall section; otherwise the level is skipped and not
            // counted.
            if (!ust_kesim.Var || !alt_kesim.Var)
                continue;
            var dortgen = new List<RPoint>
            {
                new RPoint(ust_kesim.Sol, yMerkez),
                new RPoint(ust_kesim.Sag, yMerkez),
                new RPoint(alt_kesim.Sag, yAlt),
                new RPoint(alt_kesim.Sol, yAlt),
            };
            p.PolyLine(dortgen, "HATIL", true);
            // 90 derece tarama
            p.Tarama(dortgen, 90.0, Math.Max(0.06, wall.HatilYukseklikM / 3.0), "HATIL");
            cizflen++;
        }
        // A single summary label is attached beside the right edge at the first level in the list,
        // but only when at least one band was drawn; the label shows the drawn count, not the
        // total number of levels.
        if (cizflen > 0)
        {
            var ilk = seviyeler[0];
            double ySon = ust - ilk.DerinlikM;
            var sinir = RetainingGeometry.YatayKesim(wall, ySon);
            if (sinir.Var)
                p.Text(sinir.Sag + yz * 0.6, ySon + yz * 0.3, yz * 0.9, "HATIL",
                    "YATAY HATIL " + Say(wall.HatilYukseklikM, 2) + " m @ " + Say(wall.HatilAralikM, 2)
                    + " m  (" + cizflen.ToString(Inv) + " seviye)");
        }
        return cizflen;
    }

    /// <summary>
    /// For well-foundation walls, draws a line at the bottom of each step and a size label at each
    /// step's mid-depth, then labels the base; only the step labels are counted.
    /// </summary>
    private static int KuyuKademe(Pafta p, RetainingWallAlternative wall)
    {
        if (wall.Template != RetainingTemplate.KuyuTemel)
            return 0;
        var kotlar = RetainingKuyuTemel.Kotlar(wall.KuyuSeviyeleri);
        if (kotlar.Count == 0)
            return 0;
        double ust = RetainingGeometry.WallTopY(wall);
        double yz = p.Yazi;
        int cizilen = 0;
        foreach (var (seviye, ustDeg, altDeg) in kotlar)
        {
            // Step depths are measured from the wall top, so the bottom of a step is at top minus
            // its lower depth value.
            double ySiperUst = ust - altDeg;
            // Kademe alt cizgisi
            var kesim = RetainingGeometry.YatayKesim(wall, ySiperUst);
            if (kesim.Var)
                p.Line(kesim.Sol, ySiperUst, kesim.Sag, ySiperUst, "KUYU");
            // Kademe etiketi
            double yOrta = ust - (ustDeg + altDeg) / 2.0;
            var kademe = RetainingGeometry.YatayKesim(wall, yOrta);
            if (kademe.Var)
            {
                p.Text(kademe.Sol - yz * 0.5, yOrta - yz * 0.35, yz * 0.95, "KUYU",
                    "S" + seviye.No.ToString(Inv) + "  " + Say(seviye.GenislikM, 2) + "x"
                    + Say(seviye.YukseklikM, 2), 2);
                cizilen++;
            }
        }
        // Alt pabuc
        double alt = wall.WallPolygon.Count > 0
            ? wall.WallPolygon.Min(q => q.Y)
            : ust;
        double yPabuc = alt + Math.Max(0.05, wall.KuyuTemelYuksekligi) / 2.0;
        var pab = RetainingGeometry.YatayKesim(wall, yPabuc);
        if (pab.Var)
            p.Text((pab.Sol + pab.Sag) / 2.0, yPabuc - yz * 0.35, yz * 0.95, "KUYU",
                "PABUC " + Say(wall.KuyuTemelGenisligi, 2) + "x" + Say(wall.KuyuTemelYuksekligi, 2), 1);
        return cizilen;
    }
    /// <summary>
    /// Draws each active anchor row in depth order and returns how many rows produced a drawing.
    /// </summary>
    private static int Ankraj(Pafta p, RetainingWallAlternative wall)
    {
        if (!RetainingAnkraj.Etkin(wall))
            return 0;
        // Foundation depth is floored at 0.1 m, and phi falls back to 30 when the wall has no
        // retained soil; both feed the anchor check.
        double temelDerinlik = Math.Max(0.1, RetainingGeometry.TemelTabanDerinligi(wall));
        double phi = wall.RetainedSoils.Count > 0 ? wall.RetainedSoils[0].Phi : 30.0;
        double yz = p.Yazi;
        int cizilen = 0;
        int sayac = 0;

        foreach (var sira in wall.Ankrajlar.OrderBy(x => x.DerinlikM))
        {
            // The counter advances before the skip test, so label A numbers stay tied to depth
            // order even when a row cannot be drawn.
            sayac++;
            var c = RetainingAnkraj.Cizim(wall, sira);
            if (!c.Var)
                continue;

            var hukum = RetainingAnkraj.Hukum(sira, temelDerinlik, phi);

            // Serbest boy yeterliyse duz cizgi, degilse kesik cizgi.
            if (hukum.SerbestBoyYeterli)
                p.Line(c.Bas.X, c.Bas.Y, c.KokBasi.X, c.KokBasi.Y, "ANKRAJ");
            else
                KesikCizgi(p, c.Bas, c.KokBasi, Math.Max(0.12, yz * 0.8), "ANKRAJ");

            // Kok bolgesini bant olarak goster
            double dx = c.KokUcu.X - c.KokBasi.X;
            double dy = c.KokUcu.Y - c.KokBasi.Y;
            // The bonded zone is drawn as a band whose half-width is half the drill diameter, at
            // least 0.05 m. (-dy, dx)/length is the unit normal, so a 0.15 m drill gives offsets
            // of 0.075 m on each side.
            double uzun = Math.Sqrt(dx * dx + dy * dy);
            if (uzun > 1e-6)
            {
                double nx = -dy / uzun * Math.Max(0.05, sira.DelgiCapiM / 2.0);
                double ny = dx / uzun * Math.Max(0.05, sira.DelgiCapiM / 2.0);
                p.Line(c.KokBasi.X + nx, c.KokBasi.Y + ny, c.KokUcu.X + nx, c.KokUcu.Y + ny, "ANKRAJ");
                p.Line(c.KokBasi.X - nx, c.KokBasi.Y - ny, c.KokUcu.X - nx, c.KokUcu.Y - ny, "ANKRAJ");
                p.Line(c.KokUcu.X + nx, c.KokUcu.Y + ny, c.KokUcu.X - nx, c.KokUcu.Y - ny, "ANKRAJ");
                // kok boyunca enine cizgiler
                double adim = Math.Max(0.15, uzun / 12.0);
                // Cross ticks are spaced at a twelfth of the bonded length but no closer than 0.15
                // m; with a 3 m bond the step is 0.25 m, giving 11 ticks.
                for (double u = adim; u < uzun; u += adim)
                {
                    double px = c.KokBasi.X + dx * (u / uzun);
                    double py = c.KokBasi.Y + dy * (u / uzun);
                    p.Line(px + nx, py + ny, px - nx, py - ny, "ANKRAJ");
                }
            }

            // Baslik kancasi
            p.Line(c.Bas.X - 0.1, c.Bas.Y - 0.15, c.Bas.X - 0.1, c.Bas.Y + 0.15, "ANKRAJ");

            string etiket = "A" + sayac.ToString(Inv) + "  d=" + Say(sira.DerinlikM, 2)
                + " m  " + Say(sira.EgimDerece, 0) + " derece  Lf=" + Say(sira.SerbestBoyM, 2)
                + "  Lb=" + Say(sira.KokBoyuM, 2)
                + (hukum.Aktif ? "  AKTIF" : "  PASIF");
            // A free length that fails the check is flagged in the label as contributing nothing.
            if (!hukum.SerbestBoyYeterli)
                etiket += "  ** SERBEST BOY KISA - KATKI SIFIR **";
            p.Text(c.KokBasi.X, c.KokBasi.Y + yz * 0.5, yz * 0.85, "ANKRAJ", etiket);
            cizilen++;
        }
        return cizilen;
    }

    /// <summary>
    /// Kranz kesme blogu. Cozulmus her ankraj sirasi icin blogun dort kenari
    /// kesik cizgiyle cizilir ve guvenlik sayisi yazilir.
    /// </summary>
    private static int Kranz(Pafta p, RetainingWallAlternative wall, IReadOnlyList<KranzSonuc>? sonuclar)
    {
        if (sonuclar == null || sonuclar.Count == 0 || !RetainingAnkraj.Etkin(wall))
            return 0;
        // Results are matched to anchors by index after the same depth sort used in Ankraj; the
        // loop stops at whichever list is shorter, and unsolved results are skipped.
        var sirata = wall.Ankrajlar.OrderBy(x => x.DerinlikM).ToList();
        double yz = p.Yazi;
        int cizilen = 0;
        for (int i = 0; i < sirata.Count && i < sonuclar.Count; i++)
        {
            var sonuc = sonuclar[i];
            if (!sonuc.Cozuldu)
                continue;

            var (a, b, c, d) = RetainingAnkraj.KranzKoseleri(wall, sirata[i]);
            KesikCizgi(p, a, b, Math.Max(0.18, yz), "KRANZ");
            KesikCizgi(p, b, c, Math.Max(0.18, yz), "KRANZ");
            KesikCizgi(p, d, a, Math.Max(0.18, yz), "KRANZ");
            KesikCizgi(p, c, d, Math.Max(0.18, yz), "KRANZ");

            // Etiket: a-b kenarinin ortasinin altinda
            double mx = (a.X + b.X) / 2.0;
            double my = (a.Y + b.Y) / 2.0;
            // The label is centred under the midpoint of edge a-b and marked when the block is not
            // sufficient.
            p.Text(mx, my - yz * 1.1, yz * 0.85, "KRANZ",
                "KRANZ A" + (i + 1).ToString(Inv)
                + "  teta=" + Say(sonuc.BlokTabanAcisiDerece, 1) + " derece  GS="
                + Say(sonuc.GuvenlikSayisi, 2) + (!sonuc.Yeterli ? "  ** YETERSIZ **" : ""));
            cizilen++;
        }
        return cizilen;
    }

    /// <summary>
    /// Draws a dashed segment from a to b, drawing every other step-length piece, starting at a.
    /// </summary>
    private static void KesikCizgi(Pafta p, RPoint a, RPoint b, double adim, string katman)
    {
        double dx = b.X - a.X, dy = b.Y - a.Y;
        double uzun = Math.Sqrt(dx * dx + dy * dy);
        if (uzun < 1e-9)
            return;
        // The step is capped at half the length, so at least one gap appears, and floored at 0.03.
        adim = Math.Max(0.03, Math.Min(adim, uzun / 2.0));
        int adet = (int)Math.Ceiling(uzun / adim);
        // Above 400 pieces the segment is drawn as one solid line instead.
        if (adet > 400)
        {
            p.Line(a.X, a.Y, b.X, b.Y, katman);
            return;
        }
        for (int k = 0; k < adet; k += 2)
        {
            // For a 1.0 m segment with step 0.3, there are 4 pieces; k=0 and k=2 draw 0–0.3 m and
            // 0.6–0.9 m. The end fraction is clamped to 1 so the last dash does not overrun b.
            double u1 = k * adim / uzun, u2 = Math.Min(1.0, (k + 1) * adim / uzun);
            p.Line(a.X + dx * u1, a.Y + dy * u1, a.X + dx * u2, a.Y + dy * u2, katman);
        }
    }
}
