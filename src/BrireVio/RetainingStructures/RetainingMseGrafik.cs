/*
 * Two chart controls for the internal checks of a reinforced-soil wall. In each, Goster stores the
 * result together with the wall height and requests a repaint. RetainingMseSeritCizim splits its
 * area into three equal panels that share a depth axis: row stresses, rupture and pullout ratios
 * against a 1.0 line, and a schematic tension profile along each reinforcement.
 * RetainingMseSiraKuvvetCizim gives 62% of its width to grouped Tmax, Ta and Pr bars per row. The
 * rest holds one utilisation bar per row, with a marker on the governing row and a seismic or
 * static caption.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

/// <summary>
/// Toprakarme şerit grafikleri: gerilme profili, kullanım oranları ve donatı boyunca çekme T(x).
/// </summary>
internal sealed class RetainingMseSeritCizim : GrafikKontrol {
    private RetainingMseIcSonucu? _s;
    private double _L, _H;

    public RetainingMseSeritCizim() {
        Baslik = "Toprakarme — gerilme profili, kullanım oranları ve donatı boyunca çekme T(x)";
        BosMesaj = "Bu duvar toprakarme değil ya da donatı sırası üretilemedi.";
        OtomatikYazi = true;
    }

    public void Goster(RetainingMseIcSonucu s, double stripLength, double yukseklik) {
        _s = s; _L = stripLength; _H = yukseklik;
        Invalidate();
    }

    /// <summary>
    /// Icerik depends on this check, because its null-forgiving access and its Max calls over the
    /// rows need a successful result with at least one row.
    /// </summary>
    protected override bool VeriVar => _s is { Basarili: true, Siralar: not null } && _s.Siralar.Count > 0;

    protected override void Icerik(Graphics g, RectangleF alan) {
        var s = _s!;
        float ucte = alan.Width / 3f;

        // 1) Yanal gerilme σv / σh
        var siralar = s.Siralar.OrderBy(x => x.Z).ToList();
        var gerilmeAlan = new RectangleF(alan.Left, alan.Top, ucte, alan.Height);
        // 12% headroom over the largest stress keeps the curves off the frame. The 0.001 floor
        // avoids a zero-width axis when every stress is zero.
        double smax = Math.Max(0.001, siralar.Max(x => Math.Max(x.SigmaV, x.SigmaH)) * 1.12);
        var eksen = GrafikEksen.Kur(gerilmeAlan, "gerilme [kPa]", "z [m]", 0, smax, 0, _H);
        eksen.Cerceve(g);
        eksen.Egri(g, siralar.Select(x => (x.SigmaV, x.Z)), Ciz.Koyu, DashStyle.Solid, false);
        eksen.Egri(g, siralar.Select(x => (x.SigmaH, x.Z)), Ciz.Etkiyen, DashStyle.Solid, true);
        Gosterge.Yaz(g, gerilmeAlan.Left + 54f, alan.Bottom - 16f,
            ("σv", Ciz.Koyu, DashStyle.Solid), ("σh = K·σv", Ciz.Etkiyen, DashStyle.Solid));

        // 2) Kullanım oranları (kopma / sıyrılma)
        var oranAlan = new RectangleF(alan.Left + ucte, alan.Top, ucte, alan.Height);
        // The axis reaches at least 1.2, so the 1.0 limit line always falls inside the panel even
        // when every ratio is small.
        double omax = Math.Max(1.2, siralar.Max(x => Math.Max(x.KopmaOrani, x.SiyrilmaOrani)) * 1.1);
        var oranEks = GrafikEksen.Kur(oranAlan, "talep / kapasite", "z [m]", 0, omax, 0, _H);
        oranEks.Cerceve(g);
        oranEks.EsikX(g, 1.0, Ciz.Uyari, "1,0");
        oranEks.Egri(g, siralar.Select(x => (x.KopmaOrani, x.Z)), Ciz.Etkiyen, DashStyle.Solid, false);
        oranEks.Egri(g, siralar.Select(x => (x.SiyrilmaOrani, x.Z)), Ciz.Direnc, DashStyle.Dash, false);
        foreach (var sira in siralar) {
            oranEks.Nokta(g, sira.KopmaOrani, sira.Z, sira.KopmaOrani > 1.0 ? Ciz.Uyari : Ciz.Etkiyen, null);
            oranEks.Nokta(g, sira.SiyrilmaOrani, sira.Z, sira.SiyrilmaOrani > 1.0 ? Ciz.Uyari : Ciz.Direnc, null);
        }
        Gosterge.Yaz(g, oranAlan.Left + 54f, alan.Bottom - 16f,
            ("Kopma oranı", Ciz.Etkiyen, DashStyle.Solid), ("Sıyrılma oranı", Ciz.Direnc, DashStyle.Dash));

        // 3) Donatı çekme T(x) boyunca
        var tAlan = new RectangleF(alan.Left + 2 * ucte, alan.Top, ucte, alan.Height);
        var tEks = GrafikEksen.Kur(tAlan, "yüzden uzaklık [m]", "z [m]", 0, Math.Max(_L * 1.12, 0.5), 0, _H);
        tEks.Cerceve(g);
        double tmax = Math.Max(1e-6, siralar.Max(x => x.Tmax));
        // Vertical room for one tension profile is 90% of the mean row spacing, or 45% of the
        // height for a single row. Dividing by the largest Tmax makes the biggest profile exactly
        // that tall, so neighbouring profiles do not overlap. For example, H = 6 m with 4 rows
        // gives 1.35 m, and a largest Tmax of 30 gives a scale of 0.045 m per force unit.
        double ortalik = (siralar.Count > 1 ? _H / siralar.Count : _H * 0.5) * 0.9;
        double yatay = ortalik / tmax;
        foreach (var sira in siralar) {
            bool asan = Math.Max(sira.KopmaOrani, sira.SiyrilmaOrani) > 1.0;
            var renk = asan ? Ciz.Uyari : Ciz.Direnc;
            // The flat part runs from the face to La, clamped to the strip, and then slopes back
            // to the row level at the strip end. With the scale above, a row with Tmax 20 sits 0.9
            // m off its dotted baseline.
            double xh = Math.Min(Math.Max(sira.La, 0), _L);
            var profil = new (double, double)[] { (0, sira.Z - sira.Tmax * yatay), (xh, sira.Z - sira.Tmax * yatay), (_L, sira.Z) };
            tEks.Egri(g, profil, renk, DashStyle.Solid, false);
            tEks.Egri(g, new (double, double)[] { (0, sira.Z), (_L, sira.Z) }, Color.FromArgb(120, Ciz.Koyu), DashStyle.Dot, false);
        }
        Gosterge.Yaz(g, tAlan.Left + 54f, alan.Bottom - 16f, ("T(x) — şematik", Ciz.Direnc, DashStyle.Solid), ("aşım", Ciz.Uyari, DashStyle.Solid));
    }
}

/// <summary>Sıra başına çekme, kopma ve sıyrılma kuvvetleri ile kullanım oranı diyagramı — toprakarme içsel raporu.</summary>
internal sealed class RetainingMseSiraKuvvetCizim : GrafikKontrol {
    private RetainingMseIcOzetSonucu? _o; private double _H; private string _birim = "t";

    public RetainingMseSiraKuvvetCizim() {
        Baslik = OrtakDil.Sec("Toprakarme — sıra başına çekme Tmax, kopma Ta ve sıyrılma Pr",
            "Reinforced soil — tensile force Tmax, rupture Ta and pullout Pr per row");
        BosMesaj = OrtakDil.Sec("Bu duvar toprakarme değil ya da donatı sırası üretilemedi.",
            "This wall is not reinforced soil or no reinforcement rows could be generated.");
        OtomatikYazi = true;
    }

    public void Goster(RetainingMseIcOzetSonucu o, string birim, double yukseklik) {
        _o = o; _birim = birim; _H = yukseklik; Invalidate();
    }

    protected override bool VeriVar => _o is { Satirlar: not null } && _o.Satirlar.Count > 0;

    protected override void Icerik(Graphics g, RectangleF alan) {
        var o = _o!;
        var rows = o.Satirlar.OrderBy(x => x.Z).ToList();
        // When the deepest row lies within 0.25 m of the wall height or below it, the depth axis
        // extends 0.25 m past that row so its bars are not cut at the frame.
        double z1 = Math.Max(_H, rows.Max(x => x.Z) + 0.25);
        float forceWidth = alan.Width * 0.62f;
        var kutu = new RectangleF(alan.Left, alan.Top + 18 * Ciz.O, forceWidth, alan.Height - 18 * Ciz.O);
        double xmax = Math.Max(0.001, rows.Max(x => Math.Max(x.Tmax, Math.Max(x.Ta, x.Pr))) * 1.12);
        var eksen = GrafikEksen.Kur(kutu, OrtakDil.Sec("kuvvet [" + _birim + "]", "force [" + _birim + "]"),
            "z [m]", 0, xmax, 0, z1);
        eksen.Cerceve(g);
        // Bar height is the pixel gap between the first two rows in Z order divided by 4.2, so
        // each three-bar group fits between rows. For example, a 42 px gap gives 10 px, clamped
        // between 2.5 px and 16·Ciz.O. A single row uses a quarter of the plot height instead.
        float barHeight = Math.Clamp((rows.Count > 1 ? Math.Abs(eksen.SY(rows[1].Z) - eksen.SY(rows[0].Z)) : eksen.Alan.Height / 4f) / 4.2f, 2.5f, 16f * Ciz.O);
        var kinds = new[] { ((Func<RetainingMseIcSatir,double>)(x => x.Tmax), Ciz.Etkiyen), ((Func<RetainingMseIcSatir,double>)(x => x.Ta), Ciz.Moment), ((Func<RetainingMseIcSatir,double>)(x => x.Pr), Ciz.Direnc) };
        foreach (var row in rows) {
            float pixelDepth = eksen.SY(row.Z);
            // The band is 3.8 bar heights tall, covering the three bars that run from 1.5 bar
            // heights above the row level to 1.5 below it.
            if (row.Kritik)
                using (var critical = new SolidBrush(Color.FromArgb(70, 255, 214, 102)))
                    g.FillRectangle(critical, eksen.Alan.Left, pixelDepth - barHeight * 1.9f, eksen.Alan.Width, barHeight * 3.8f);
            for (int k = 0; k < kinds.Length; k++) {
                // Negative forces become zero and are then drawn with the one-pixel minimum width.
                double value = Math.Max(0, kinds[k].Item1(row));
                float y = pixelDepth - barHeight * 1.5f + k * barHeight;
                float width = Math.Max(1f, eksen.SX(value) - eksen.Alan.Left);
                using var brush = new SolidBrush(Color.FromArgb(k == 0 && row.Asan ? 230 : 190, kinds[k].Item2));
                g.FillRectangle(brush, eksen.Alan.Left, y, width, barHeight * 0.92f);
            }
            using var font = Ciz.Kucuk; using var label = new SolidBrush(row.Asan ? Ciz.Etkiyen : Ciz.Koyu);
            g.DrawString(OrtakDil.Sec($"S{row.Sira}", $"R{row.Sira}"), font, label, eksen.Alan.Right - 34f * Ciz.O, pixelDepth - 7f * Ciz.O);
        }
        Gosterge.Yaz(g, kutu.Left + 54f * Ciz.O, alan.Top,
            (OrtakDil.Sec("Tmax çekme", "Tmax tension"), Ciz.Etkiyen, DashStyle.Solid),
            (OrtakDil.Sec("Ta kopma dayanımı", "Ta rupture strength"), Ciz.Moment, DashStyle.Solid),
            (OrtakDil.Sec("Pr sıyrılma kapasitesi", "Pr pullout capacity"), Ciz.Direnc, DashStyle.Solid));

        var oranKutu = new RectangleF(alan.Left + forceWidth, alan.Top + 18 * Ciz.O,
            alan.Width - forceWidth, alan.Height - 18 * Ciz.O);
        double xmaxOran = Math.Max(1.2, rows.Max(x => x.Kullanim) * 1.1);
        var eksOran = GrafikEksen.Kur(oranKutu, OrtakDil.Sec("kullanım oranı [−]", "utilisation [−]"),
            "z [m]", 0, xmaxOran, 0, z1);
        eksOran.Cerceve(g);
        eksOran.EsikX(g, 1.0, Ciz.Uyari, "1,00");
        foreach (var row in rows) {
            float pixelDepth = eksOran.SY(row.Z);
            float width = Math.Max(1f, eksOran.SX(Math.Min(row.Kullanim, xmaxOran)) - eksOran.Alan.Left);
            using var brush = new SolidBrush(Color.FromArgb(200, row.Asan ? Ciz.Etkiyen : Ciz.Direnc));
            g.FillRectangle(brush, eksOran.Alan.Left, pixelDepth - barHeight * 0.9f, width, barHeight * 1.8f);
        }
        // KritikIndeks indexes the unsorted Satirlar list, not the Z-sorted copy. A negative or
        // out-of-range index leaves no marker.
        var governing = o.KritikIndeks >= 0 && o.KritikIndeks < o.Satirlar.Count ? o.Satirlar[o.KritikIndeks] : null;
        if (governing is not null)
            eksOran.Nokta(g, Math.Min(governing.Kullanim, xmaxOran), governing.Z,
                governing.Asan ? Ciz.Etkiyen : Ciz.Koyu,
                Ciz.S(governing.Kullanim, 2) + " (" + governing.Yonetici + ")");
        using (var captionFont = Ciz.Kucuk) using (var captionTextBrush = new SolidBrush(Ciz.Gri))
            g.DrawString(o.Deprem ? OrtakDil.Sec("DEPREM", "SEISMIC") : OrtakDil.Sec("STATİK", "STATIC"), captionFont, captionTextBrush,
                oranKutu.Left + 54f * Ciz.O, alan.Top);
    }
}
