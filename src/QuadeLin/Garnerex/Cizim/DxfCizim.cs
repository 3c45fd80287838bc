/*
 * Builds a scaled ASCII DXF drawing of a seepage cross-section and returns a one-line summary.
 * Uret converts model metres to sheet millimetres at 1:N and picks the smallest A-series sheet, or
 * a custom size, that holds the section plus its axis and legend margins. It then draws everything
 * through a single DxfYazici: regions, colour-band fill, mesh, result lines, structures, boundary
 * conditions, labels, axes, legend, frame and title block. Layers that depend on results appear
 * only for a successful solution; the fill and legend also need a map field and a colour scale.
 * Fill and legend colours are snapped to the nearest entry of a palette built once.
 */
namespace QuadeLin.Garnerex.Cizim;

using QuadeLin.Cizim;
using QuadeLin.Ortak;
using QuadeLin.Garnerex.Ag;
using QuadeLin.Garnerex.Domain;
using QuadeLin.Garnerex.Fem;
using QuadeLin.Garnerex.Proje;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

public static class DxfCizim
{
    /// <summary>
    /// DXF katman adları.
    /// </summary>
    public const string KKesit    = "SIZMA-KESIT";
    public const string KZemin    = "SIZMA-ZEMIN-AD";
    public const string KHarita   = "SIZMA-HARITA";
    public const string KLejant   = "SIZMA-LEJANT";
    public const string KEsPot    = "SIZMA-ESPOTANSIYEL";
    public const string KAkim     = "SIZMA-AKIM";
    public const string KFreatik  = "SIZMA-FREATIK";
    public const string KPerde    = "SIZMA-PERDE";
    public const string KKuyu     = "SIZMA-KUYU";
    public const string KSinir    = "SIZMA-SINIR";
    public const string KDebi     = "SIZMA-DEBI";
    public const string KIzleme   = "SIZMA-IZLEME";
    public const string KAg       = "SIZMA-AG";
    public const string KEksen    = "SIZMA-EKSEN";

    /// <summary>1:N ölçekli izohips haritasını ASCII DXF olarak yazar ve özeti döndürür.</summary>
    public static string Yaz(string yol, GarnerexProjeModeli p, SizmaModeli m, SizmaSonucu s, HaritaAlani alan,
        RenkOlcegi olcek, int olcekPaydasi, string altBaslik = "")
    {
        // All the work happens in memory; the file is written only after Uret succeeds, so a
        // failed drawing leaves nothing on disk.
        string dxf = Uret(p, m, s, alan, olcek, olcekPaydasi, altBaslik, out var ozet);
        OrtakDosyaYaz.Metin(yol, dxf, Encoding.ASCII);
        return ozet;
    }

    public static string Uret(GarnerexProjeModeli p, SizmaModeli m, SizmaSonucu s, HaritaAlani alan,
        RenkOlcegi olcek, int olcekPaydasi, string altBaslik, out string ozet)
    {
        // The section's outer outline fixes the drawing extents and the origin of the coordinate
        // mapping, so a degenerate outline stops generation before any entity is made.
        IReadOnlyList<Nk> degerTablo = m.EtkinDisHat;
        if (degerTablo.Count < 3)
        {
            throw new InvalidOperationException(OrtakDil.C("Kesit dış hattı çizdirmek için en az üç geçerli nokta gerekir."));
        }

        // A zero or negative denominator is clamped to 1. Example: 1:200 gives q = 5 mm per metre,
        // so a 40 m wide section is 200 mm wide on the sheet.
        olcekPaydasi = Math.Max(1, olcekPaydasi);
        double q = 1000.0 / olcekPaydasi; // 1:N → mm/m = 1000/N
        double xMin = degerTablo.Min(d => d.X), xMax = degerTablo.Max(d => d.X);
        double yMin = degerTablo.Min(d => d.Y), yMax = degerTablo.Max(d => d.Y);
        double genislikMm = (xMax - xMin) * q;
        double yukseklikMm = (yMax - yMin) * q;
        double ofsetX, ofsetY;

        // Sonuç verisi yoksa harita alanı/lejant bilgisi de yoktur: kısa bir etiket yeterli.
        bool sonucVar = alan is not null && olcek is not null && s?.Basarili == true;
        // The 18 mm on the left and the 12 mm below hold the axis ticks and numbers. The extra
        // right-hand width is 34 mm when a legend is drawn and 6 mm otherwise. With a 200 × 100 mm
        // section and results, the need is 252 × 128 mm.
        double ihtiyacGenislik = genislikMm + 18.0 + (sonucVar ? 34 : 6);
        double ihtiyacYukseklik = yukseklikMm + 12.0 + 16.0;

        // Önce en küçük standart pafta denenir; çizim bu en küçük paftaya sığmadığında bir üst boyuta geçilir.
        PaftaKimligi baslik = BaslikKurucu(p, olcekPaydasi);
        double antetY = Antet.YukseklikMm(baslik);
        string secilenPafta = "";
        double genislik = 0, yukseklik = 0;
        int secilen = 0;
        foreach ((string ad, double g, double y) in PaftaBoyutlari)
        {
            // The usable area is the sheet minus the 20 mm left, 10 mm right and 10 mm top/bottom
            // frame margins, plus 8 mm of padding. A4 gives 259 × 182 mm.
            double kullanilirG = g - 20.0 - 10.0 - 8.0;
            double kullanilirY = y - 20.0 - 8.0;
            // Layout 0 stacks the drawing above the title block, so the block height and a 6 mm
            // gap come out of the usable height.
            if (ihtiyacGenislik <= kullanilirG && ihtiyacYukseklik <= kullanilirY - antetY - 6.0)
            {
                secilenPafta = ad; genislik = g; yukseklik = y; secilen = 0;
                break;
            }

            // Layout 1 puts the drawing beside the title block. It keeps the full usable height
            // but gives up 196 mm of width, which only narrow sections can spare.
            if (ihtiyacGenislik <= kullanilirG - 190.0 - 6.0 && ihtiyacYukseklik <= kullanilirY)
            {
                secilenPafta = ad; genislik = g; yukseklik = y; secilen = 1;
                break;
            }
        }

        // The loop found no sheet, even A0. The sheet is then sized to the need plus the frame
        // margins and title block, rounded up to whole millimetres. `secilen` stays 0, so the
        // block sits below the drawing.
        bool elleBoyut = secilenPafta.Length == 0;
        if (elleBoyut)
        {
            genislik = Math.Ceiling(ihtiyacGenislik + 20.0 + 10.0 + 8.0);
            yukseklik = Math.Ceiling(ihtiyacYukseklik + antetY + 20.0 + 16.0);
            secilenPafta = string.Format(CultureInfo.InvariantCulture, "🖨️ Ad Hoc: {0}×{1} mm", genislik, yukseklik);
        }

        (double sol, double alt, double sag, double ust) kenar = (20.0, 10.0, genislik - 10.0, yukseklik - 10.0);
        // 20 mm frame margin, 4 mm padding and the 18 mm reserved for Y-axis labels. X and Y below
        // add the scaled model offsets to this origin.
        ofsetX = kenar.sol + 4.0 + 18.0;

        // In layout 0 the drawing starts above the title block. In layout 1 it starts just above
        // the bottom frame, and the extra 12 mm leaves room for the X-axis numbers.
        ofsetY = secilen == 0
            ? kenar.alt + antetY + 6.0 + 12.0
            : kenar.alt + 4.0 + 12.0;
        if (elleBoyut)
        {
            ofsetY = kenar.alt + antetY + 8.0 + 12.0;
        }

        var dxf = new DxfYazici();
        foreach (var bolge in m.Bolgeler)
        {
            if (bolge.Koseler.Count < 3) continue;
            // Regions with fewer than three corners cannot form a closed polygon and are skipped
            // along with their label.
            dxf.Poli("BOLGE", bolge.Koseler.Select(k => XY(k)).ToList(), true);
            string malzemeAdi = bolge.MalzemeIndeksi >= 0 && bolge.MalzemeIndeksi < m.Malzemeler.Count
                ? m.Malzemeler[bolge.MalzemeIndeksi].Ad : "Bilinmeyen birim";
            // The vertex average lies outside a concave region. In that case the label moves to
            // half a metre right of and below the first corner.
            double ic = bolge.Koseler.Average(k => k.X), icy = bolge.Koseler.Average(k => k.Y);
            if (!(Geometri.Iceride(new Nk(ic, icy), bolge.Koseler)))
            {
                ic = bolge.Koseler[0].X + 0.5; icy = bolge.Koseler[0].Y - 0.5;
            }

            dxf.Yazi("SIZMA-ZEMIN-AD", X(ic), Y(icy), 2.5, malzemeAdi);
        }

        if (sonucVar)
        {
            // Each band polygon is filled with the palette index nearest to its band colour. Quads
            // become one SOLID.
            foreach (var d in HaritaBoyayici.Bantlar(s.Ag, alan, olcek))
            {
                (byte r, byte g, byte b) = olcek.BantRengi(d.Bant);
                int aci = AciRenk(r, g, b);
                var k = d.Koseler;
                if (k.Length == 4)
                {
                    dxf.Solid(KHarita, aci, (X(k[0].X), Y(k[0].Y)),
                        (X(k[1].X), Y(k[1].Y)), (X(k[2].X), Y(k[2].Y)), (X(k[3].X), Y(k[3].Y)));
                }
                else
                {
                    // Other polygons are split into a fan around their first vertex. Repeating the
                    // last point as the fourth corner makes each SOLID a triangle, so a pentagon
                    // becomes three solids.
                    for (int i = 1; i + 1 < k.Length; i++) // üçgen fan
                    {
                        dxf.Solid(KHarita, aci, (X(k[0].X), Y(k[0].Y)),
                            (X(k[i].X), Y(k[i].Y)), (X(k[i + 1].X), Y(k[i + 1].Y)), (X(k[i + 1].X), Y(k[i + 1].Y)));
                    }
                }
            }
        }

        if (s?.Basarili == true)
        {
            var dugum = s.Ag.Dugumler;
            // Neighbouring triangles share edges. Storing each edge as an ordered (min, max) pair
            // means a shared edge is drawn once, not twice.
            var kenarlar = new HashSet<(int, int)>();
            foreach ((int a, int b, int c) in s.Ag.Ucgenler)
            {
                foreach ((int i, int j) in new[] { (a, b), (b, c), (c, a) })
                {
                    if (!kenarlar.Add((Math.Min(i, j), Math.Max(i, j)))) continue;
                    dxf.Cizgi("KATMAN-AG", X(dugum[i].X), Y(dugum[i].Y), X(dugum[j].X), Y(dugum[j].Y));
                }
            }
        }

        if (s?.Basarili == true)
        {
            var sabah = SizmaSahnesi.Kur(s, 20);
            foreach ((double _, var parcalar) in sabah.EsPotansiyeller)
            {
                foreach ((Nk a, Nk b) in parcalar)
                    dxf.Cizgi("ESPOT", X(a.X), Y(a.Y), X(b.X), Y(b.Y));
            }

            foreach ((Nk a, Nk b) in sabah.Freatik)
                dxf.Cizgi("FREATIK", X(a.X), Y(a.Y), X(b.X), Y(b.Y));
            // A flow line needs at least two points to form a polyline.
            foreach (var cizgi in s.AkimCizgileri.Where(c => c.Count > 1))
            {
                dxf.Poli("AKIM", cizgi.Select(k => XY(k)).ToList(), false);
            }
        }

        foreach (var enjA in m.GecirimsizCizgiler)
        {
            dxf.Poli("ENJEKSIYON-PERDE", new List<(double x, double y)> { XY(enjA.Baslangic), XY(enjA.Bitis) }, false, 1.0);
        }

        foreach (var kuyu in m.Kuyular)
        {
            dxf.Poli("KUYU-FILTRE", new List<(double x, double y)>
            {
                (X(kuyu.XM), Y(kuyu.FiltreUstKotM)),
                (X(kuyu.XM), Y(kuyu.FiltreAltKotM)),
            }, false, 0.8);
            dxf.Yazi("KUYU-FILTRE", X(kuyu.XM) + 1.5, Y(kuyu.FiltreUstKotM) + 1.5, 2.0, kuyu.Ad);
        }

        foreach (var ic in m.IcSabitYukCizgileri)
        {
            dxf.Cizgi("SINIR-KOSULU", X(ic.Baslangic.X), Y(ic.Baslangic.Y), X(ic.Bitis.X), Y(ic.Bitis.Y));
        }

        foreach (var sinir in m.SinirKosullari)
        {
            // Boundary conditions point at a region and one of its edges. Invalid indices skip the
            // condition rather than throw. The edge runs from corner k to corner k+1 and wraps to
            // corner 0 after the last.
            if (sinir.BolgeIndeksi < 0 || sinir.BolgeIndeksi >= m.Bolgeler.Count) continue;
            var ks = m.Bolgeler[sinir.BolgeIndeksi].Koseler;
            if (sinir.KenarIndeksi < 0 || sinir.KenarIndeksi >= ks.Count) continue;
            var a = ks[sinir.KenarIndeksi]; var b = ks[(sinir.KenarIndeksi + 1) % ks.Count];
            // A fixed-head edge is drawn only up to the elevation `Deger`. An edge wholly above it
            // is skipped, and the end above it is moved to where the edge crosses that elevation.
            // Example: a = (0, 10), b = (10, 0) and a head of 6 give a = (4, 6).
            if (sinir.Tur == SinirTuru.SabitYuk)
            {
                double ky = sinir.Deger;
                if (a.Y > ky && b.Y > ky) continue;
                if (a.Y > ky) a = new Nk(a.X + (b.X - a.X) * (ky - a.Y) / (b.Y - a.Y), ky);
                if (b.Y > ky) b = new Nk(a.X + (b.X - a.X) * (ky - a.Y) / (b.Y - a.Y), ky);
            }

            // Colour index 5 marks fixed head, 30 marks a seepage face and 1 marks any other type.
            dxf.Poli("SINIR-KOSULU", new List<(double x, double y)> { XY(a), XY(b) }, false, 0.5, sinir.Tur == SinirTuru.SabitYuk ? 5 : sinir.Tur == SinirTuru.SizmaYuzu ? 30 : 1);
        }

        CultureInfo kultur = OrtakDil.Kultur;
        if (s?.Basarili == true && p.Harita.DebiEtiketleri)
        {
            foreach (var et in DebiEtiketleri.Kur(m, s))
            {
                // Any non-positive discharge, zero included, gets the minus sign. Colour follows
                // the same rule: 5 for outflow, 1 otherwise.
                string metin = "Q=" + (et.DebiM3GunM > 0 ? "+" : "−") + Math.Abs(et.DebiM3GunM).ToString("0.0", kultur) + " " + OrtakDil.C("m³/gün");
                int renk = et.DebiM3GunM > 0 ? 5 : 1;
                if (et.Ic)
                    dxf.Yazi("YUZEY-DEBI", X(et.Konum.X) + 1.5, Y(et.Konum.Y) + 0.6, 2.0, et.Aciklama + " — " + metin, 0, renk);
                else if (et.Dikey)
                {
                    // Labels on vertical boundaries go outward. On the left half of the section
                    // they start 1.5 mm to the right; on the right half they end 1.5 mm to the
                    // left and use alignment 2.
                    bool yazdaSol = et.Konum.X < (xMin + xMax) / 2;
                    dxf.Yazi("YUZEY-DEBI", X(et.Konum.X) + (yazdaSol ? 1.5 : -1.5), Y(et.Konum.Y), 2.0, metin, yazdaSol ? 0 : 2, renk);
                }
                else dxf.Yazi("YUZEY-DEBI", X(et.Konum.X), Y(et.Konum.Y) + 1.2, 2.0, metin, 1, renk);
            }
        }

        if (s?.Basarili == true && p.Harita.DebiEtiketleri)
        {
            // Colour 256 is the DXF BYLAYER value, so this legend text takes its layer's colour.
            dxf.Yazi("YUZEY-DEBI", X(xMax), Y(yMax) + 4, 2.0, DebiIsaretAciklamasi, 2, 256);
        }

        if (s is { Basarili: true })
        {
            foreach (var gozlem in p.IzlemeNoktalari)
            {
                // H and U are printed only when the point lies inside the solved domain. Otherwise
                // only the name appears next to the marker.
                var nokta = NoktaDegerleri.Oku(s, gozlem.XM, gozlem.YM);
                dxf.Daire("GOZLEM-NOKTA", X(gozlem.XM), Y(gozlem.YM), 0.8);
                dxf.Yazi("GOZLEM-NOKTA", X(gozlem.XM) + 1.2, Y(gozlem.YM) + 1.0, 1.8,
                    nokta.Icinde ? string.Format(kultur, "{0}  H={1:F1} m, U={2:F1} m³/gün", gozlem.Ad, nokta.H, nokta.U) : gozlem.Ad);
            }
        }

        // The tick step is a rounded value near one eighth of the height range. Ticks start at the
        // first multiple of the step at or above yMin. The 1e-9 tolerance keeps the yMax tick
        // despite floating-point build-up; with a step of 2 and a range of 3.2–18, ticks fall at
        // 4, 6, …, 18.
        double aralik = AdimHesabi.GuzelAdim((yMax - yMin) / 8.0);
        for (double yKot = Math.Ceiling(yMin / aralik) * aralik; yKot <= yMax + 1e-9; yKot += aralik)
        {
            dxf.Cizgi("CERCEVE", X(xMin) - 2.5, Y(yKot), X(xMin), Y(yKot));
            dxf.Yazi("CERCEVE", X(xMin) - 3.5, Y(yKot) - 0.9, 1.8, yKot.ToString("0.0", kultur), 2);
        }

        // Same scheme for distance, using about ten intervals. Labels sit 6 mm below the section
        // with alignment 1.
        double xAralik = AdimHesabi.GuzelAdim((xMax - xMin) / 10.0);
        for (double xKot = Math.Ceiling(xMin / xAralik) * xAralik; xKot <= xMax + 1e-9; xKot += xAralik)
        {
            dxf.Cizgi("CERCEVE", X(xKot), Y(yMin), X(xKot), Y(yMin) - 2.5);
            dxf.Yazi("CERCEVE", X(xKot), Y(yMin) - 6.0, 1.8, xKot.ToString("0.0", kultur), 1);
        }

        dxf.Yazi("CERCEVE", X(xMin) - 16, Y(yMax) + 4, 2.0, OrtakDil.C("Kot (m)"));
        dxf.Yazi("CERCEVE", X(xMax), Y(yMin) - 10.5, 2.0, OrtakDil.C("Mesafe (m)"), 2);

        // The field name and unit are added only when a colour map exists. Without one, `alan` may
        // be null.
        string gorunumAdi = OrtakDil.C("Piyezometre izohips haritası") + (sonucVar ? " — " + alan.Ad + " (" + alan.Birim + ")" : "") + " — 1/" + olcekPaydasi.ToString(CultureInfo.InvariantCulture);
        dxf.Yazi("CERCEVE", X(xMin), Y(yMax) + 9.0, 3.5, gorunumAdi);
        if (altBaslik.Length > 0)
        {
            dxf.Yazi("CERCEVE", X(xMin), Y(yMax) + 4.0, 2.0, altBaslik);
        }

        if (sonucVar)
        {
            // The legend is 5 mm wide and 8 mm right of the section. Its height is capped at 90
            // mm, and its top lines up with the section's top.
            double lx = X(xMax) + 8.0, ly = Math.Min(yukseklikMm, 90.0), toplam = Y(yMax) - ly;
            double adim = ly / olcek.BantSayisi;
            for (int i = 0; i < olcek.BantSayisi; i++)
            {
                (byte r, byte g, byte b) = olcek.BantRengi(i);
                // The corners go around the outline: the third lies above the second and the
                // fourth above the first.
                dxf.Solid(KLejant, AciRenk(r, g, b), (lx, toplam + i * adim), (lx + 5, toplam + i * adim),
                    (lx + 5, toplam + (i + 1) * adim), (lx, toplam + (i + 1) * adim));
            }

            dxf.Poli(KLejant, new List<(double x, double y)> { (lx, toplam), (lx + 5, toplam), (lx + 5, toplam + ly), (lx, toplam + ly) }, true);
            // Lejant bandı 90 mm'yle sınırlı ama bant sayısı sınırsız: etiketler seyreltilir.
            int eriyen = Math.Max(1, (int)Math.Ceiling(olcek.BantSayisi / Math.Max(1.0, ly / 4.0)));
            for (int sinir = 0; sinir <= olcek.BantSayisi; sinir += eriyen)
            {
                dxf.Yazi(KLejant, lx + 6.5, toplam + sinir * adim - 0.8, 1.6, olcek.Etiket(olcek.Sinir(sinir), null));
            }

            dxf.Yazi(KLejant, lx, toplam + ly + 2.5, 2.0, alan.Birim);
        }

        // Outer sheet edge, then the inner frame drawn with width 0.5. The title block is anchored
        // at the inner frame's bottom-right corner.
        dxf.Poli("SOGUK-CELIK", new List<(double x, double y)> { (0, 0), (genislik, 0), (genislik, yukseklik), (0, yukseklik) }, true);
        dxf.Poli("SOGUK-CELIK", new List<(double x, double y)> { (kenar.sol, kenar.alt), (kenar.sag, kenar.alt), (kenar.sag, kenar.ust), (kenar.sol, kenar.ust) }, true, 0.5);
        Antet.Ciz(dxf, baslik, Olcek.Milimetre("1/" + olcekPaydasi.ToString(CultureInfo.InvariantCulture)), kenar.sag, kenar.alt);
        // The entity count is read before Bitir completes the document text.
        ozet = OrtakDil.K("DXF: 1/{0} ölçek hazır; {1}; {2} AutoCAD varlığı.",
            olcekPaydasi, secilenPafta, dxf.VarlikSayisi);
        return dxf.Bitir();

        // These local functions read `ofsetX`, `ofsetY`, `xMin`, `yMin` and `q`. Every call above
        // runs after those values are set, so all geometry shares one mapping.
        double X(double x) => ofsetX + (x - xMin) * q;
        double Y(double y) => ofsetY + (y - yMin) * q;
        (double x, double y) XY(Nk n) => (X(n.X), Y(n.Y));
    }

    /// <summary>
    /// OrtakDil.Sec chooses between the two texts, and the choice is made each time the property is
    /// read.
    /// </summary>
    public static string DebiIsaretAciklamasi => OrtakDil.Sec(
        "Exit flow: Q+ flowing water rate / Infiltration water rate: Q− amount",
        "Çıkan debi: Q+ akan su miktarı / Sızma suyu miktarı: Q− miktarı");

    /// <summary>
    /// Landscape width × height in millimetres, smallest first. The fitting loop stops at the first
    /// match, so this order makes it pick the smallest sheet that fits.
    /// </summary>
    private static readonly (string Ad, double G, double Y)[] PaftaBoyutlari =
    [
        ("A4", 297, 210), ("A3", 420, 297), ("A2", 594, 420), ("A1", 841, 594), ("A0", 1189, 841)
    ];

    /// <summary>Ada/Parsel birleşiğini DXF kütük alanlarına ayırır: “101/3” → (“101”, “3”), “101” →
    /// (“101”, boş).</summary>
    public static (string Ada, string Parsel) AdaParselAyir(string adaParsel)
    {
        // Null, empty or blank input gives two empty fields.
        if (string.IsNullOrWhiteSpace(adaParsel))
        {
            return ("", "");
        }

        // The split is at the first slash only, so "101/3/4" gives ("101", "3/4"). Each part then
        // has a leading "Ada"/"Parsel" prefix and an optional colon removed, case-insensitively.
        string[] parca = adaParsel.Split(new[] { '/' }, 2).Select(p => p.Trim()).ToArray();
        return parca.Length == 2
            ? (Temizle(parca[0], "Ada"), Temizle(parca[1], "Parsel"))
            : (Temizle(adaParsel, "Ada"), "");
    }

    private static PaftaKimligi BaslikKurucu(GarnerexProjeModeli p, int olceks)
    {
        // The date is the moment of generation, in invariant dd.MM.yyyy format. The parcel string
        // is split twice, once for each field.
        return new PaftaKimligi
        {
            ProjeAdi = p.Kimlik.ProjeAdi, Ada = AdaParselAyir(p.Kimlik.AdaParsel).Ada, Parsel = AdaParselAyir(p.Kimlik.AdaParsel).Parsel,
            Il = p.Kimlik.IlIlce, Isveren = p.Kimlik.Isveren, Muellif = p.Kimlik.Muellif,
            Tarih = DateTime.Now.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture),
            Konu = OrtakDil.C("Yeraltı su seviyesi"),
            Yonetmelik = "-", PaftaAdi = OrtakDil.C("Piyezometre izohips haritası"),
            PaftaNo = "1", Olcek = "1/" + olceks.ToString(CultureInfo.InvariantCulture),
            Kaynak = "-",
        };
    }

    /// <summary>AutoCAD ACI paleti: 1..9 temel renkler, 10..249 arası 24 ton × 10 doygunluk/parlaklık
    /// varyantı, 250..255 griler.</summary>
    private static (byte r, byte g, byte b)[] PaletKur()
    {
        // Index 0 keeps the default black. AciRenk never reads it, because its search starts at 1.
        var palet = new (byte r, byte g, byte b)[256];
        palet[1] = (255, 0, 0); palet[2] = (255, 255, 0); palet[3] = (0, 255, 0); palet[4] = (0, 255, 255);
        palet[5] = (0, 0, 255); palet[6] = (255, 0, 255); palet[7] = (255, 255, 255); palet[8] = (128, 128, 128);
        palet[9] = (192, 192, 192);
        double[] sol = { 1.0, 1.0, 0.8, 0.8, 0.6, 0.6, 0.5, 0.5, 0.3, 0.3 };
        double[] yuzde = { 1.0, 0.5, 1.0, 0.5, 1.0, 0.5, 1.0, 0.5, 1.0, 0.5 };
        // Each of the 24 groups of ten indices shares one hue, advancing 15° per group. The ten
        // variants pair five levels from `sol` with a full or half factor from `yuzde`. Example:
        // index 21 is hue 15° with 1.0 × 0.5, giving (255, 159, 128).
        for (int i = 10; i <= 249; i++)
        {
            int kimlik = (i - 10) / 10;
            int varyant = (i - 10) % 10;
            double h = kimlik * 15;
            double s = sol[varyant];
            double vParlak = yuzde[varyant];
            double k = s * vParlak;
            // `hs` is the secondary channel of the hue sextant, and `m` lifts all three channels.
            // Each 60° sextant below assigns k, hs and 0 to a different channel order.
            double hs = k * (1.0 - Math.Abs(h / 60.0 % 2.0 - 1.0));
            double m = s - k;
            double r1, g1, b1;
            if (h < 60)
            {
                r1 = k; g1 = hs; b1 = 0;
            }
            else if (h < 120)
            {
                r1 = hs; g1 = k; b1 = 0;
            }
            else if (h < 180)
            {
                r1 = 0; g1 = k; b1 = hs;
            }
            else if (h < 240)
            {
                r1 = 0; g1 = hs; b1 = k;
            }
            else if (h < 300)
            {
                r1 = hs; g1 = 0; b1 = k;
            }
            else
            {
                r1 = k; g1 = 0; b1 = hs;
            }

            // Math.Round uses banker's rounding, so a channel at exactly 127.5 becomes 128.
            palet[i] = ((byte)Math.Round((r1 + m) * 255), (byte)Math.Round((g1 + m) * 255), (byte)Math.Round((b1 + m) * 255));
        }

        // Indices 250–255 are six greys rising from 51 to 255.
        byte[] griler = { 51, 91, 132, 173, 214, 255 };
        for (int i = 0; i < 6; i++)
        {
            palet[250 + i] = (griler[i], griler[i], griler[i]);
        }

        return palet;
    }

    /// <summary>RGB renge en yakın AutoCAD ACI renk indeksi (7 hariç).</summary>
    public static int AciRenk(byte r, byte g, byte b)
    {
        int en = 7; double enF = double.MaxValue;
        for (int i = 1; i <= 255; i++)
        {
            if (i == 7) continue;
            var (pr, pg, pb) = _yedi[i];
            // Squared channel differences are weighted 2, 4 and 3 for red, green and blue, so
            // green differences count most. The strict < keeps the lowest index when distances
            // tie.
            double fark = 2.0 * (r - pr) * (r - pr) + 4.0 * (g - pg) * (g - pg) + 3.0 * (b - pb) * (b - pb);
            if (fark < enF) { enF = fark; en = i; }
        }

        return en;
    }

    /// <summary>
    /// Field initialisation runs before the first call to AciRenk, so the palette is built only
    /// once.
    /// </summary>
    private static readonly (byte r, byte g, byte b)[] _yedi = PaletKur();

    /// <summary>Ayraç önekini metinden siler ve sonucu kırpar.</summary>
    internal static string Temizle(string s, string ayrac)
    {
        // `ayrac` goes into the pattern as written. Callers here pass only plain words. The prefix
        // becomes a space that Trim then removes, so "Ada: 101" gives "101".
        string ham = Regex.Replace(s, @"^\s*" + ayrac + @"\s*:?\s*", " ", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
        return ham.Trim();
    }
}
