/*
 * Builds the DXF text for the plan and section sheet of the upper foundation in a two-foundation
 * pile system. It returns an empty string when the two-foundation setting is off or when
 * CiftTemelUstTemel.Hesapla reports no result. Otherwise it registers the layers on one DxfYazici
 * and draws the plan first. A schematic section is then placed to the right of the plan, and notes
 * and quantity rows go below it. Text height is scaled from the plan size.
 */
using System.Globalization;
using QuadeLin.Ortak;
using KazikTemelleri.Hesap;
using KazikTemelleri.Proje;

namespace KazikTemelleri.Cizim;

/// <summary>Çift temelli kazık temelinde üst sistem yerleşim/radye/metraj paftasını DXF metni olarak üretir.</summary>
public static class CiftTemelPaftasi
{
    /// <summary>
    /// Formats with the invariant culture and then turns the dot into a comma. With the default
    /// "0.##" format, 2.345 gives "2,35" and 3.0 gives "3".
    /// </summary>
    private static string B(double a, string b = "0.##") => a.ToString(b, CultureInfo.InvariantCulture).Replace('.', ',');

    public static string Uret(KazikProjeModeli m)
    {
        HesapAyarlari ay = m.Ayarlar;
        if (!ay.CiftTemel) return "";
        CiftTemelUstTemel.Sonuc s = CiftTemelUstTemel.Hesapla(m);
        if (!s.Hesaplandi) return "";
        DxfYazici y = new DxfYazici();
        // Every layer name used below is registered here before any entity is written.
        y.Katman("ALAN", 8);
        y.Katman("RADYE_SINIR", 5);
        y.Katman("KAZ_MERK", 3);
        y.Katman("KAZIK", 1);
        y.Katman("TASMA_SINIR", 7);
        y.Katman("OLCU", 2);
        y.Katman("USTYAPI", 4);
        // Alan köşeleri 3'ten azsa sınır olarak üst temelin 1 m dışı alınır.
        double x0 = double.MaxValue, x1 = double.MinValue, y0 = double.MaxValue, y1 = double.MinValue;
        // With no corners the bounds stay at MaxValue/MinValue, but the next line replaces them
        // whenever there are fewer than three corners.
        foreach (Plan.Nk k in m.Alan.Koseler) { x0 = Math.Min(x0, k.X); x1 = Math.Max(x1, k.X); y0 = Math.Min(y0, k.Y); y1 = Math.Max(y1, k.Y); }
        // Worked example: CxM=10 and BxM=6 give x0=10-3-1=6 and x1=14.
        if (m.Alan.Koseler.Count < 3) { x0 = s.CxM - s.BxM / 2 - 1; x1 = s.CxM + s.BxM / 2 + 1; y0 = s.CyM - s.ByM / 2 - 1; y1 = s.CyM + s.ByM / 2 + 1; }
        // Text height is the larger plan extent divided by 70, with a floor of 0.1. A 35 m extent
        // gives 0.5, and a 5 m extent gives 0.1.
        double gen = x1 - x0, den = y1 - y0, yaz = Math.Max(0.1, Math.Max(gen, den) / 70.0);
        y.Metin("TASMA_SINIR", x0, y1 + 4 * yaz, 1.5 * yaz, OrtakDil.Metin("EĞİMLİ ÜST TEMEL (ÇİFT SİSTEM) — GENEL YERLEŞİM"));
        y.Metin("TASMA_SINIR", x0, y1 + 2.2 * yaz, yaz, OrtakDil.K("Radye: {0} t={1}m | Üst temel: {2} h={3}m", new object[] { m.RadyeBetonSinifi, B(m.RadyeKalinlikM), ay.CiftTemelUstBetonSinifi, B(s.HM) }));
        if (m.Alan.Koseler.Count >= 3) y.Poligon("ALAN", m.Alan.Koseler.Select(a => (a.X, a.Y)), true);
        // A pile whose own diameter is about zero uses the project's pile diameter. The circle
        // takes half of that diameter as its radius.
        foreach (Domain.KazikYeri kz in m.Kaziklar) y.Daire("KAZ_MERK", kz.X, kz.Y, (kz.CapM > 1e-9 ? kz.CapM : m.Kazik.CapM) / 2);
        // Üst temel sınırı kesikli çizgiyle çizilir.
        double sx0 = s.CxM - s.BxM / 2, sx1 = s.CxM + s.BxM / 2, sy0 = s.CyM - s.ByM / 2, sy1 = s.CyM + s.ByM / 2;
        // The four edges run around the rectangle in order: bottom, right, top, then left.
        y.KesikCizgi("RADYE_SINIR", sx0, sy0, sx1, sy0);
        y.KesikCizgi("RADYE_SINIR", sx1, sy0, sx1, sy1);
        y.KesikCizgi("RADYE_SINIR", sx1, sy1, sx0, sy1);
        y.KesikCizgi("RADYE_SINIR", sx0, sy1, sx0, sy0);
        // Yalnız ayak izi olan üst yapı elemanları çizilir.
        foreach (Domain.UstYapiElemani e in m.UstYapiElemanlari.Where(e => e.AyakIziVar))
            y.Dikdortgen("USTYAPI", e.XM - e.BxM / 2, e.YM - e.ByM / 2, e.XM + e.BxM / 2, e.YM + e.ByM / 2);
        y.Metin("TASMA_SINIR", x0, y0 - 2 * yaz, yaz, OrtakDil.Metin("EĞİMLİ RADYE (tek kalınlık, fen.inşaatı düz tip yerel-yumu): ÜST TEMEL ÜZERİNDE PLANDA"));
        // Horizontal dimension of BxM placed just below the bottom edge. The next line adds an
        // aligned dimension of ByM along the right edge.
        y.Olcu("OLCU", sx0, sx1, sy0 - yaz * 0.8, yaz, B(s.BxM), yaz);
        y.OlcuHizali("OLCU", sx1, sy0, sx1, sy1, yaz * 1.5, B(s.ByM), yaz);
        if (ay.CiftTemelUstTasmaM > 1e-9) y.Metin("OLCU", sx0, sy1 + yaz * 0.6, yaz * 0.9, OrtakDil.K("Otomatik taşma: +{0}m (sol yarım, çay-kıyı boru kanallarına giriş)", new object[] { B(ay.CiftTemelUstTasmaM) }));
        // Ayrı çizim
        double dx = x1 + 4 * Math.Max(1, yaz * 3), dy = 0;
        // The section starts to the right of the plan, with a gap of 4·max(1, 3·yaz). The raft
        // strip spans the full plan width gen and is uh thick, starting from y=0.
        double uh = m.RadyeKalinlikM, rh = dx, rt = dx + gen; // radye: dx..dx+gen
        y.Dikdortgen("ALAN", rh, dy, rt, uh);
        // Plan x values are shifted by dx-x0 so that the upper foundation sits over the same span
        // as in the plan. For example, x0=0, sx0=4 and dx=50 give ux0=54.
        double ux0 = dx + (sx0 - x0), ux1 = dx + (sx1 - x0);
        y.Dikdortgen("RADYE_SINIR", ux0, uh, ux1, uh + s.HM);
        y.Cizgi("KAZIK", ux0, uh, ux1, uh); y.Metin("KAZIK", ux0, uh + s.HM + 1.2 * yaz, yaz * 0.9, OrtakDil.Metin("ÜST TEMEL (oturma yok, ayak şekli görselinde)"));
        // The pile width in the section is never drawn narrower than 0.4.
        double kz0 = Math.Max(0.4, m.Kazik.CapM);
        for (int i = 0; i < 3; i++)
        {
            // Three schematic pile stubs are centred at 1/6, 3/6 and 5/6 of the width, each 0.8
            // deep below the raft. They do not follow the actual pile positions.
            double kx = rh + gen * (i + 0.5) / 3.0;
            y.Dikdortgen("KAZ_MERK", kx - kz0 / 2, dy - 0.8, kx + kz0 / 2, dy);
        }
        y.OlcuHizali("OLCU", rh, uh, rh, dy, yaz * 1.5, B(m.RadyeKalinlikM), yaz);
        y.OlcuHizali("OLCU", ux0, uh + s.HM, ux0, uh, yaz * 1.5, B(s.HM), yaz);
        y.Metin("TASMA_SINIR", rt + yaz, dy + m.RadyeKalinlikM / 2, yaz, OrtakDil.K("radye t={0}m", new object[] { B(m.RadyeKalinlikM) }));
        y.Metin("TASMA_SINIR", ux1 + yaz, uh + s.HM / 2, yaz, OrtakDil.K("üst temel h={0}m", new object[] { B(s.HM) }));
        y.Metin("TASMA_SINIR", rh, dy - 1.8 * yaz - 0.8, yaz, OrtakDil.Metin("AYRINTILI KESİT: Kaz-Tas-Cift-Ayak-Pad"));
        // notlar+metraj yerleşimin altına
        double y1n = y0 - 5 * yaz;
        // At most three notes are written, each 1.6·yaz below the previous one. Notes longer than
        // 230 characters are cut and given an ellipsis.
        y.Metin("TASMA_SINIR", x0, y1n, 1.2 * yaz, OrtakDil.Metin("TEKNİK NOTLAR")); foreach (string n in s.Notlar.Take(3)) { y1n -= 1.6 * yaz; y.Metin("TASMA_SINIR", x0, y1n, yaz * 0.9, n.Length > 230 ? n[..230] + "…" : n); }
        List<CiftTemelUstTemel.MetrajKalemi> mt = CiftTemelUstTemel.Metraj(m);
        // The heading is written only when there are items. Each row left-aligns Poz in 8
        // characters and formats the quantity with B.
        if (mt.Count > 0) { y1n -= 2.6 * yaz; y.Metin("TASMA_SINIR", x0, y1n, 1.2 * yaz, OrtakDil.Metin("METRAJ CETVELİ (BF-068 TİP)")); foreach (var tc in mt) { y1n -= 1.8 * yaz; y.Metin("TASMA_SINIR", x0, y1n, yaz, $"{tc.Poz,-8} {tc.Ad}: {B(tc.Miktar)} {OrtakDil.Metin(tc.Birim)} — {tc.Aciklama}"); } }
        return y.Uret();
    }
}
