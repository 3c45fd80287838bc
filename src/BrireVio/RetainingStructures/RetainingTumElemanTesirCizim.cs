/*
 * Draws a schematic, not-to-scale section of a retaining wall and labels the root moment and shear
 * of each reinforced concrete element found in the rows passed to Goster. Elements are looked up
 * by name, and the optional parts (shear key, relief platform, rear and front counterforts) appear
 * only when a matching row exists. Every shape and arrow position is a fixed fraction of the
 * drawing rectangle, so only the printed values come from the data. Icerik centres a band at most
 * 720 px wide, and Dugumler does all the drawing inside it.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

/// <summary>
/// Duvarın ölçeksiz enine kesiti üzerinde her betonarme elemanın kökünde aktarılan
/// kuvvetler: moment bir eğri ok, kesme bir düz ok olarak gösterilir.
/// </summary>
internal sealed class RetainingTumElemanTesirCizim : GrafikKontrol
{
    private RetainingWallAlternative? _wall;
    /// <summary>
    /// Starts empty so that VeriVar is false before the first Goster call.
    /// </summary>
    private IReadOnlyList<RetainingElemanTesir.Satir> _s = [];

    public RetainingTumElemanTesirCizim()
    {
        Baslik = "Betonarme elemanlar — düğümlerde aktarılan kuvvetler";
        BosMesaj = "Betonarme eleman diyagramı yok (ayrıntılı betonarme koşmadı).";
    }

    /// <summary>Duvarı ve elemanların kök kuvvetlerini verip yeniden boyar.</summary>
    public void Goster(RetainingWallAlternative wall, IReadOnlyList<RetainingElemanTesir.Satir> satirlar)
    {
        _wall = wall;
        _s = satirlar;
        Invalidate();
    }

    protected override bool VeriVar => _s.Count > 0;

    /// <summary>
    /// Returns the first row whose element name starts with onEk, using ordinal comparison. When
    /// dogrultu is given, the row's direction must also start with it. Returns null when nothing
    /// matches.
    /// </summary>
    private RetainingElemanTesir.Satir? Bul(string onEk, string? dogrultu = null) =>
        _s.FirstOrDefault(x => x.Eleman.StartsWith(onEk, StringComparison.Ordinal)
            && (dogrultu == null || x.Dogrultu.StartsWith(dogrultu, StringComparison.Ordinal)));

    protected override void Icerik(Graphics g, RectangleF alan)
    {
        // Width is capped at 720 and centred. When the area is narrower, a 4 px margin remains on
        // each side.
        float genislik = Math.Min(alan.Width - 8f, 720f);
        Dugumler(g, new RectangleF(alan.Left + (alan.Width - genislik) / 2f,
            alan.Top + 4f, genislik, alan.Height - 8f));
    }

    private void Dugumler(Graphics g, RectangleF r)
    {
        using (var baslik = Ciz.Vurgu)
        using (var koyu = new SolidBrush(Ciz.Koyu))
            g.DrawString(OrtakDil.Metin("Düğümlerde aktarılan kuvvetler (ölçeksiz)"), baslik, koyu, r.Left, r.Top);
        // The stem is the only lookup filtered by direction, so only its row whose direction
        // starts with the vertical tag is used.
        var govde = Bul("GÖVDE", "DÜŞEY");
        var burun = Bul("BURUN");
        var topuk = Bul("TOPUK");
        var anahtar = Bul("ANAHTAR");
        var azaltma = Bul("YÜK AZALTMA");
        // Counterforts use exact equality because a prefix search for the rear name would also
        // match the front one.
        var spPayanda = _s.FirstOrDefault(x => x.Eleman == "PAYANDA");
        var onPayanda = _s.FirstOrDefault(x => x.Eleman == "PAYANDA (ÖN)");
        // Layout uses fixed fractions of r. For a 720×400 rectangle, the stem axis sits 302.4 px
        // from the left and the foundation bottom 288 px down with a 20 px slab. The stem is 43.2
        // px wide and its top is 56 px down.
        float stemX = r.Left + r.Width * 0.42f;
        float founY = r.Top + r.Height * 0.72f, foundH = Math.Max(10f, r.Height * 0.05f);
        float stemW = Math.Max(10f, r.Width * 0.06f);
        float topY = r.Top + r.Height * 0.14f, leftX = r.Left + r.Width * 0.08f, rightX = r.Right - r.Width * 0.06f;
        using var dolgu = new SolidBrush(Ciz.DuvarDolgu);
        using var kenar = Ciz.Kalem(Ciz.DuvarKenar, 1.6f);
        void Kutu(RectangleF k)
        {
            g.FillRectangle(dolgu, k);
            g.DrawRectangle(kenar, k.X, k.Y, k.Width, k.Height);
        }
        Kutu(new RectangleF(leftX, founY - foundH, rightX - leftX, foundH));
        Kutu(new RectangleF(stemX - stemW / 2f, topY, stemW,
            founY - foundH - topY));
        // The shear key hangs below the foundation under the stem, and is 10% of r's height deep.
        if (anahtar != null)
            Kutu(new RectangleF(stemX - stemW / 2f, founY,
                stemW, r.Height * 0.1f));
        // The relief platform sits 35% of the way from the stem top to the foundation bottom. It
        // projects right over three quarters of the distance to the right edge.
        float donmeY = topY + (founY - topY) * 0.35f;
        if (azaltma != null)
            Kutu(new RectangleF(stemX + stemW / 2f, donmeY,
                (rightX - stemX) * 0.75f, foundH * 0.8f));
        // Counterforts appear as dashed diagonals from near the stem top down to the foundation
        // top. The rear one is on the right, and the front one is mirrored on the left.
        if (spPayanda != null)
        {
            using var pen = Ciz.Kalem(Ciz.DuvarKenar, 1.6f, DashStyle.Dash);
            g.DrawLine(pen, stemX + stemW / 2f, topY + 6f, stemX + stemW / 2f + (rightX - stemX) * 0.6f, founY - foundH);
        }
        if (onPayanda != null)
        {
            using var pen = Ciz.Kalem(Ciz.DuvarKenar, 1.6f, DashStyle.Dash);
            g.DrawLine(pen, stemX - stemW / 2f, topY + 6f, stemX - stemW / 2f - (stemX - leftX) * 0.6f, founY - foundH);
        }
        using var fy = Ciz.Kucuk;
        using var bm = new SolidBrush(Ciz.Etkiyen);
        using var bv = new SolidBrush(Ciz.Direnc);
        using var km = Ciz.Kalem(Ciz.Etkiyen, 1.8f);
        // Both pens end in an arrow cap, so every arc and line points to where it finishes.
        km.CustomEndCap = new AdjustableArrowCap(4f, 4f);
        using var kv = Ciz.Kalem(Ciz.Direnc, 1.8f);
        kv.CustomEndCap = new AdjustableArrowCap(4f, 4f);
        float satirH = fy.GetHeight(g);
        var kok = new PointF(stemX, founY - foundH);
        // Draws one element's pair of arrows at p. The moment is a 250° arc of radius 14 starting
        // at aci degrees, measured clockwise as GDI+ does. The shear is a 22 px line ending at p,
        // drawn from the side opposite vYon so that it points along vYon. Labels print absolute
        // values, so arrow direction comes only from these arguments, never from the sign of KokM
        // or KokV.
        void Payanda(RetainingElemanTesir.Satir? s, PointF p, float aci, PointF etiket, PointF vYon)
        {
            if (s == null) return;
            g.DrawArc(km, p.X - 14, p.Y - 14, 28, 28, aci, 250);
            g.DrawLine(kv, p.X - vYon.X * 22, p.Y - vYon.Y * 22, p.X, p.Y);
            g.DrawString(OrtakDil.Metin("M = " + Ciz.S(Math.Abs(s.KokM), 2) + " t·m/m"), fy, bm, etiket);
            g.DrawString(OrtakDil.Metin("V = " + Ciz.S(Math.Abs(s.KokV), 2) + " t/m"), fy, bv,
                etiket.X, etiket.Y + satirH);
        }
        // Stem arrows sit 18 px above the root with the shear pointing right. The toe and heel
        // follow at mid-slab height on either side of the stem, with shear pointing up and down
        // respectively.
        Payanda(govde, new PointF(stemX, founY - foundH - 18f), 200f,
            new PointF(stemX + stemW / 2f + 8f, (topY + founY) / 2f + 10f), new PointF(1f, 0f));
        Payanda(burun, new PointF(stemX - stemW / 2f - 18f, founY - foundH / 2f), 110f,
            new PointF(leftX, founY + 6f), new PointF(0f, -1f));
        Payanda(topuk, new PointF(stemX + stemW / 2f + 18f, founY - foundH / 2f), 290f,
            new PointF(stemX + stemW / 2f + 30f, founY + 6f), new PointF(0f, 1f));
        if (anahtar != null)
            Payanda(anahtar, new PointF(stemX, founY + 16f), 20f,
                new PointF(stemX + stemW / 2f + 8f, founY + r.Height * 0.1f + 2f * satirH), new PointF(-1f, 0f));
        if (azaltma != null)
            Payanda(azaltma, new PointF(stemX + stemW / 2f + 18f, donmeY + foundH * 0.4f), 290f,
                new PointF(stemX + stemW / 2f + 12f, donmeY - 2.2f * satirH), new PointF(0f, 1f));
        if (spPayanda != null)
            Payanda(spPayanda, new PointF(stemX + stemW / 2f + (rightX - stemX) * 0.3f, (topY + founY) / 2f + 30f), 0f,
                new PointF(stemX + stemW / 2f + (rightX - stemX) * 0.3f + 6f, (topY + founY) / 2f + 44f), new PointF(-1f, 0f));
        if (onPayanda != null)
            Payanda(onPayanda, new PointF(stemX - stemW / 2f - (stemX - leftX) * 0.3f, (topY + founY) / 2f + 30f), 180f,
                new PointF(leftX, (topY + founY) / 2f - 2.4f * satirH), new PointF(1f, 0f));
        // The root dot marks the stem–foundation junction at kok.
        using (var siyah = new SolidBrush(Ciz.Koyu)) g.FillEllipse(siyah, kok.X - 4, kok.Y - 4, 8, 8);
        using var notYazi = Ciz.Kucuk;
        using var sag = new SolidBrush(Ciz.Gri);
        // The note fills the bottom 2.2 line heights of r and wraps within its width.
        g.DrawString(OrtakDil.Metin("Eğri ok: kökte moment · düz ok: kesme. Her eleman kendi yöneten durumuyla."),
            notYazi, sag, new RectangleF(r.Left, r.Bottom - 2.2f * satirH, r.Width, 2.2f * satirH));
    }
}
