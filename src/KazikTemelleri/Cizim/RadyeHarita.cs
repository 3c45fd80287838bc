using System.Globalization;
using System.Text;
using KazikTemelleri.Hesap;

namespace KazikTemelleri.Cizim;

/// <summary>
/// Radye-üstü-kazık plak sonuçlarının ızgara haritası (SVG): taban oturması ve
/// X/Y yönü momentleri. Her harita aktif hücrelerin min–max aralığına göre
/// renklendirilir; hariç tutulan hücreler ayrı renkle, kazıklar kare
/// işaretlerle çizilir ve yanına renk çubuğu eklenir.
/// </summary>
public static class RadyeHarita
{
    /// <summary>Koordinatları değişmez kültürle biçimlendirir.</summary>
    private static string Sayi(double deger)
        => deger.ToString(baa.bdw.EN(), CultureInfo.InvariantCulture);

    /// <summary>Renk çubuğu etiketlerini virgül ondalık ayraçla biçimlendirir.</summary>
    private static string Etiket(double deger, string bicim = "0.##")
        => deger.ToString(bicim, CultureInfo.InvariantCulture).Replace('.', ',');

    /// <summary>Taban plak düğüm oturması (mm) haritası.</summary>
    public static string Oturma(RadyeSonucu s, IReadOnlyList<RadyeKazigi>? kaziklar = null)
    {
        // Settlement is sampled at nodes, giving (Nx+1) × (Ny+1) values, converted from m to mm.
        int nd = s.Nx + 1, md = s.Ny + 1;
        double[,] wMm = new double[nd, md];
        for (int d = 0; d < nd; d++)
        {
            for (int e = 0; e < md; e++) wMm[d, e] = s.WDugum(d, e) * 1000.0;
        }

        return Harita(wMm, s.DxM, s.DyM, baa.bdw.aye(), kaziklar, s);
    }

    /// <summary>X yönü moment haritası (<see cref="RadyeSonucu.MxKnM"/>).</summary>
    public static string MomentX(RadyeSonucu s, IReadOnlyList<RadyeKazigi>? kaziklar = null)
        => Harita(s.MxKnM, s.DxM, s.DyM, baa.bdw.ayF(), kaziklar, s);

    /// <summary>Y yönü moment haritası (<see cref="RadyeSonucu.MyKnM"/>).</summary>
    public static string MomentY(RadyeSonucu s, IReadOnlyList<RadyeKazigi>? kaziklar = null)
        => Harita(s.MyKnM, s.DxM, s.DyM, baa.bdw.ayf(), kaziklar, s);

    /// <summary>
    /// Tek alanlı ızgara haritası. Her hücre, aktif hücrelerin min-max
    /// aralığına göre normalize edilmiş 0..1 oranıyla boyanır; hariç tutulan
    /// hücreler ayrı renk alır.
    /// </summary>
    /// <param name="deger">Hücre değer matrisi.</param>
    private static string Harita(double[,] deger, double dxM, double dyM, string birim,
        IReadOnlyList<RadyeKazigi>? kaziklar, RadyeSonucu s, bool oturmaRengi = false)
    {
        // A matrix the size of the element grid is tested cell by cell with s.Aktif. Any other
        // size, such as the node matrix, uses the neighbour rule in HucreHaric.
        int nx = deger.GetLength(0), ny = deger.GetLength(1);
        bool tabanMi = nx == s.Nx && ny == s.Ny;

        double degerMinAktif = double.MaxValue, degerMaxAktif = double.MinValue;
        for (int d = 0; d < nx; d++)
        {
            for (int e = 0; e < ny; e++)
            {
                if (tabanMi ? !s.Aktif(d, e) : HucreHaric(s, d, e)) continue;
                degerMinAktif = Math.Min(degerMinAktif, deger[d, e]);
                degerMaxAktif = Math.Max(degerMaxAktif, deger[d, e]);
            }
        }

        // The 1e-12 floor prevents division by zero when all active cells share one value. Every
        // active cell then gets t = 0, the low end of the palette.
        double degerAralik = Math.Max(1e-12, degerMaxAktif - degerMinAktif);

        // Each metre is 40 px, so ten 0.5 m cells give a 200 px canvas. The extra 170 px of width
        // holds the colour bar and labels, and the 70 px of height holds the title and margins.
        const double pix = 40.0;
        const double solBosluk = 20.0;
        double tuvalGenislik = nx * dxM * pix;
        double tuvalYukseklik = ny * dyM * pix;
        double svgGenislik = tuvalGenislik + 170.0;
        double svgYukseklik = tuvalYukseklik + 70.0;

        var buf = new StringBuilder();
        buf.Append($"<svg xmlns='http://www.w3.org/2000/svg' width='{Sayi(svgGenislik)}' height='{Sayi(svgYukseklik)}{baa.bdw.Mt()}{baa.bdw.ayg()}");
        buf.Append($"{baa.bdw.ayH()}{Sayi(svgGenislik)}{baa.bdw.alX()}{Sayi(svgYukseklik)}{baa.bdw.ayh()}");
        buf.Append($"<text x='10' y='16' font-family='Arial' font-size='12'>{birim}</text>");

        // Hücreler.
        for (int d = 0; d < nx; d++)
        {
            for (int e = 0; e < ny; e++)
            {
                double x = solBosluk + d * dxM * pix;
                // SVG y grows downward, so rows are flipped. With ny = 3, row e = 0 lands at y =
                // 40 + 2·dy·40, at the bottom.
                double y = pix + (ny - 1 - e) * dyM * pix;
                bool hucreHaric = tabanMi ? !s.Aktif(d, e) : HucreHaric(s, d, e);
                double t = (deger[d, e] - degerMinAktif) / degerAralik;
                string renk = hucreHaric ? baa.bdw.ayi() : (oturmaRengi ? RgbMetni(OturmaRenkRgb(t)) : Renk(t));
                buf.Append($"<rect x='{Sayi(x)}' y='{Sayi(y)}' width='{Sayi(dxM * pix)}{baa.bdw.Mt()}");
                buf.Append($"height='{Sayi(dyM * pix)}' fill='{renk}{baa.bdw.ayj()}");
            }
        }

        if (kaziklar is not null)
        {
            foreach (RadyeKazigi k in kaziklar)
            {
                // The pile marker is offset 5 px left and up from node (I, J). Because J counts
                // from s.Ny, J = 0 sits on the canvas bottom, matching the flipped cells.
                double kx = solBosluk + k.I * s.DxM * pix - 5.0;
                double ky = pix + (s.Ny - k.J) * s.DyM * pix - 5.0;
                buf.Append($"<rect x='{Sayi(kx)}' y='{Sayi(ky)}{baa.bdw.ayK()}{baa.bdw.ayk()}");
            }
        }

        // Renk çubuğu (50 dilim) ve uç değer etiketleri.
        double scbX = solBosluk + nx * dxM * pix + 25.0;
        // The 50 slices are drawn 0.5 px taller than their step so neighbours overlap and no gaps
        // appear. t steps by 1/49, so the top slice is exactly 1 and the bottom exactly 0.
        for (int k = 0; k < 50; k++)
        {
            // Üstte en büyük (t=1), altta en küçük (t=0) değer.
            double t = 1.0 - (k / 49.0);
            buf.Append($"<rect x='{Sayi(scbX)}' y='{Sayi(pix + k * tuvalYukseklik / 50.0)}{baa.bdw.ayL()}height='{Sayi(tuvalYukseklik / 50.0 + 0.5)}' fill='{(oturmaRengi ? RgbMetni(OturmaRenkRgb(t)) : Renk(t))}{baa.bdw.ayj()}");
        }

        buf.Append($"<text x='{Sayi(scbX + 24.0)}{baa.bdw.ayl()}{Etiket(degerMaxAktif, baa.bdw.j())}</text>");
        buf.Append($"<text x='{Sayi(scbX + 24.0)}' y='{Sayi(pix + tuvalYukseklik)}{baa.bdw.ayM()}{Etiket(degerMinAktif, baa.bdw.j())}</text>");
        buf.Append("</svg>");
        return buf.ToString();
    }

    /// <summary>
    /// Node (d, e) touches elements d-1..d by e-1..e, clipped to the grid. Corner node (0,0) checks
    /// only element (0,0), while an interior node checks four.
    /// </summary>
    private static bool HucreHaric(RadyeSonucu s, int d, int e)
    {
        // Düğüm ızgarasında bir nokta, çevresindeki elemanlardan hiçbiri aktif
        // değilse hariç tutulur.
        if (s.AktifEleman.Length == 0) return false; // aktiflik verisi yok — hiçbir nokta hariç değil

        for (int j = Math.Max(0, e - 1); j <= Math.Min(s.Ny - 1, e); j++)
        {
            for (int i = Math.Max(0, d - 1); i <= Math.Min(s.Nx - 1, d); i++)
            {
                if (s.Aktif(i, j)) return false;
            }
        }

        return true;
    }

    private static string RgbMetni((int R, int G, int B) v)
        => $"{baa.bdw.aym()}{v.R}{baa.bdw.KW()}{v.G}{baa.bdw.KW()}{v.B}{baa.bdw.bD()}";

    /// <summary>
    /// <c>t∈[0,1]</c> için mavi (60,90,255) → beyaz (0,5) → kırmızı (255,80,60)
    /// paleti; ara adımlarda doğrusal geçiş.
    /// </summary>
    public static (int R, int G, int B) RenkRgb(double t)
    {
        // t = 0.5 gives white. Channels are truncated: t = 0.25 gives (157, 172, 255).
        t = Math.Clamp(t, 0.0, 1.0);
        if (t < 0.5)
        {
            double u = t / 0.5;
            return ((int)(60 + (255 - 60) * u), (int)(90 + (255 - 90) * u), 255);
        }

        double v = (t - 0.5) / 0.5;
        return (255, (int)(255 - 175 * v), (int)(255 - 195 * v));
    }

    private static string Renk(double t)
        => RgbMetni(RenkRgb(t));

    /// <summary>
    /// Oturma paleti: yeşil → sarı → kırmızı, ara adımlarda doğrusal geçiş.
    /// </summary>
    public static (int R, int G, int B) OturmaRenkRgb(double t)
    {
        // Unlike RenkRgb, channels are rounded through Ara: t = 0.25 gives (138, 178, 90), since
        // 178.5 rounds to even.
        t = Math.Clamp(t, 0.0, 1.0);
        var yesil = (R: 26, G: 122, B: 60);
        var sari = (R: 250, G: 235, B: 120);
        var kirmizi = (R: 176, G: 24, B: 34);
        if (t < 0.5)
        {
            double u = t / 0.5;
            return (Ara(yesil.R, sari.R, u), Ara(yesil.G, sari.G, u), Ara(yesil.B, sari.B, u));
        }

        double v = (t - 0.5) / 0.5;
        return (Ara(sari.R, kirmizi.R, v), Ara(sari.G, kirmizi.G, v), Ara(sari.B, kirmizi.B, v));
    }

    /// <summary>
    /// Oturma paleti, <paramref name="bant"/> adet düzgün aralıklı ayrık sınıfa
    /// yuvarlanmış hâliyle. <paramref name="bant"/> 2'nin altındaysa sürekli palete düşer.
    /// </summary>
    public static (int R, int G, int B) OturmaRenkRgb(double t, int bant)
    {
        // With bant = 5 the classes are 0, 0.25, 0.5, 0.75 and 1. For example, t = 0.6 → 2.4 → 2 →
        // 0.5, which is yellow.
        if (bant < 2) return OturmaRenkRgb(t);
        return OturmaRenkRgb(Math.Round(Math.Clamp(t, 0.0, 1.0) * (bant - 1)) / (bant - 1));
    }

    /// <summary>
    /// Linear interpolation, rounded to the nearest integer with halves going to even.
    /// </summary>
    internal static int Ara(int bas, int son, double t)
        => (int)Math.Round(bas + (son - bas) * t);
}
