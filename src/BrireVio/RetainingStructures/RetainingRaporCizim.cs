/*
 * Renders the retaining wall's report images as PNG byte arrays keyed by template image-field
 * names. Pafta maps each key to one drawing control, binds it to the wall and settings, and
 * rasterizes it at a fixed 1600×1000 size. Owner-drawn charts go through Grafik onto a white
 * Graphics, while WinForms controls go through Kontrol and DrawToBitmap. TumPaftalar calls Pafta
 * for each distinct key and keeps only the images that were produced.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace BrireVio.RetainingStructures;

/// <summary>
/// Rapor görselleri: şablondaki resim alanı anahtarına göre ilgili çizim kontrolünü duvarın
/// güncel sonuçlarıyla kurar ve PNG olarak verir (kesit, basınç diyagramı, kuvvetler, toptan
/// göçme, oturma, toprakarme iç stabilite, derz taraması, 3B model). Çizilemeyen alan sonuçta
/// yer almaz; rapor motoru o alanı boş bırakır.
/// </summary>
public static class RetainingRaporCizim
{
    /// <summary>
    /// Fixed pixel size shared by every image, so all report pictures come out at the same
    /// resolution.
    /// </summary>
    private const int En = 1600, Boy = 1000;

    private static byte[] Png(Bitmap bmp)
    {
        using var ms = new MemoryStream();
        bmp.Save(ms, ImageFormat.Png);
        return ms.ToArray();
    }

    /// <summary>
    /// Takes ownership of the control and disposes it together with the bitmap. Callers must not
    /// reuse k afterwards.
    /// </summary>
    private static byte[] Grafik(GrafikKontrol k)
    {
        using (k)
        using (var bmp = new Bitmap(En, Boy))
        {
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                // The control draws itself onto the full 1600×1000 canvas after the white clear,
                // so no transparent background reaches the PNG.
                k.RaporaCiz(g, En, Boy);
            }
            return Png(bmp);
        }
    }

    /// <summary>
    /// Used for real WinForms controls. The size has to be set before DrawToBitmap so the control
    /// lays out at report resolution, and the control is disposed afterwards.
    /// </summary>
    private static byte[] Kontrol(Control k)
    {
        using (k)
        {
            k.Size = new Size(En, Boy);
            using var bmp = new Bitmap(En, Boy);
            k.DrawToBitmap(bmp, new Rectangle(0, 0, En, Boy));
            return Png(bmp);
        }
    }

    /// <summary>Bir resim alanının PNG'si; çizilecek veri yoksa null.</summary>
    public static byte[]? Pafta(string alan, RetainingWallAlternative w, RetainingModuleSettings ayar)
    {
        // Keys are matched exactly, and any unknown key falls to default and yields null.
        switch (alan)
        {
            case "kesit":
            {
                var c = new RetainingSectionCanvas();
                c.Size = new Size(En, Boy);
                // fit is passed as true so the section view is re-fitted to this wall rather than
                // keeping an earlier view.
                c.Bind(w, ayar, RetainingAnalysisService.Governing(w, ayar), w.Soils, true);
                return Kontrol(c);
            }
            case "basincdiyagrami":
            case "basincdiyagrami_deprem":
            {
                var c = new RetainingBasincCizim();
                // Both pressure keys share one control; the "_deprem" suffix selects the seismic
                // diagram.
                c.Goster(w, ayar, alan.EndsWith("_deprem", StringComparison.Ordinal));
                return Grafik(c);
            }
            case "kuvvetdiyagrami":
            {
                var c = new RetainingKuvvetCizim();
                c.Goster(w, RetainingAnalysisService.Governing(w, ayar));
                return Grafik(c);
            }
            case "toptangocme":
            {
                // Uses the global-stability result already stored on the wall and doesn't run a
                // new analysis. Returns null unless that stored result succeeded.
                if (w.GlobalStability is not { Success: true } gs) return null;
                var c = new RetainingGocmeCizim();
                c.Goster(w, gs);
                return Grafik(c);
            }
            case "oturma":
            {
                // Settlement is recomputed here for every call, and a failed computation leaves
                // the field empty.
                var o = RetainingSettlement.Hesapla(w, ayar);
                if (!o.Basarili) return null;
                var c = new RetainingOturmaCizim();
                c.Goster(o.Katkilar, w, ayar);
                return Grafik(c);
            }
            case "mseic":
            {
                // Internal stability only applies to reinforced-soil walls; any other type returns
                // null.
                if (w.WallType != RetainingWallType.ReinforcedSoil) return null;
                var ic = RetainingMseIc.Hesapla(w, ayar);
                var (_, _, y0, y1) = RetainingGeometry.WallBounds(w);
                var c = new RetainingMseIcCizim();
                // The wall height from the bounds is floored at 0.5 m so a flat or empty polygon
                // still gives a drawable scale.
                c.Goster(ic, w.MseStripLength, Math.Max(0.5, y1 - y0));
                return Grafik(c);
            }
            case "derztaramasi":
            {
                // Takes the first load case whose joint profile has at least two points, since one
                // point cannot form a line.
                var derz = RetainingAnalysisService.AnalyzeAll(w, ayar).Select(r => r.DerzProfil).FirstOrDefault(p => p != null && p.Count > 1);
                if (derz == null) return null;
                var c = new RetainingOranCizim();
                c.Goster("Derz taraması", "kayma oranı", derz.Select(d => (d.Z, d.Oran)).ToList());
                return Grafik(c);
            }
            case "model3b":
            {
                var c = new RetainingPerspectiveControl();
                c.Size = new Size(En, Boy);
                c.Bind(w);
                return Kontrol(c);
            }
            default:
                return null;
        }
    }

    /// <summary>İstenen alanların PNG'leri; çizilemeyen ya da hata veren alan atlanır.</summary>
    public static Dictionary<string, byte[]> TumPaftalar(RetainingWallAlternative w, RetainingModuleSettings ayar, IEnumerable<string> alanlar)
    {
        var sonuc = new Dictionary<string, byte[]>(StringComparer.Ordinal);
        // Distinct keeps a repeated key from being rendered twice.
        foreach (var alan in alanlar.Distinct())
        {
            try
            {
                var png = Pafta(alan, w, ayar);
                // Fields that return null are left out of the dictionary entirely.
                if (png != null) sonuc[alan] = png;
            }
            catch (Exception) { }
        }
        return sonuc;
    }
}
