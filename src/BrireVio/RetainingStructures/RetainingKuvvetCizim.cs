/*
 * Draws a force diagram for one retaining-wall solution: ground lines, the wall polygon, an
 * optional relief slab, a pivot marker, one arrow per balance term and one arrow per anchor with
 * its judgement text. Goster stores the wall and result and requests a repaint. Icerik first
 * builds a world-to-screen mapping that covers the wall, every arrow point and every anchor tip,
 * then draws in layers. A list of used label heights is shared between term labels and anchor
 * text, so later text is pushed down. Both term and anchor arrow lengths are scaled against the
 * largest absolute term value.
 */
using QuadeLin.Ortak;
using BrireVio;

namespace BrireVio.RetainingStructures;

// Bilanço terimleri grafiği. Duvar üzerine en büyük terimle orantılı oklar çizilir; renk terimin
// yönüne göre: etkiyen yatay, direnç yatay, düşey ağırlık, su/kaldırma. Değer metni "0,00 t".
internal sealed class RetainingKuvvetCizim : GrafikKontrol
{
    /// <summary>
    /// Set together by Goster; both stay null until the first call, and VeriVar is false until
    /// then.
    /// </summary>
    private RetainingWallAlternative? _wall;
    private RetainingAnalysisResult? _result;

    public RetainingKuvvetCizim()
    {
        Baslik = "Kuvvet şeması — bilanço terimleri [t/m]";
        BosMesaj = "Çözüm yok.";
    }

    /// <summary>
    /// Keeps the references as given and only invalidates the control; drawing happens later in
    /// Icerik.
    /// </summary>
    public void Goster(RetainingWallAlternative wall, RetainingAnalysisResult result)
    {
        _wall = wall;
        _result = result;
        Invalidate();
    }

    protected override bool VeriVar => _wall is not null && _result is not null;

    protected override void Icerik(Graphics g, RectangleF alan)
    {
        // The null-forgiving operators here and on _result rely on both fields having been set, as
        // VeriVar reports.
        var wall = _wall!;
        // A null arrow list is treated as empty; etkiyenMaks then falls back to 1.0.
        var oklar = _result!.KuvvetOklari ?? Array.Empty<RetainingKuvvetOku>();

        // Dünya alanı: duvar sınırları ve okların uygulama noktaları.
        var s = new DunyaEkran();
        // Bounds start from the wall extents and grow to include each arrow's application point;
        // arrow tails beyond those points are covered by the fixed margins added below.
        var (x0, x1, y0, y1) = RetainingGeometry.WallBounds(wall);
        s.MinX = x0; s.MaxX = x1; s.MinY = y0; s.MaxY = y1;
        foreach (var ok in oklar)
            s.Genislet(ok.X, ok.Y);

        // Ankraj okları: derinliğe göre sıralanan ankrajlar hükümlerle eşleştirilir; alan ok uçlarını
        // da kapsayacak şekilde genişletilir.
        var ankrajOklari = new List<(RPoint Bas, double Aci, AnkrajHukmu Hukum, RetainingAnkrajSirasi Ankraj)>();
        {
            var kararlar = _result.AnkrajHukumleri;
            // Anchors are drawn only when judgements exist and RetainingAnkraj.Etkin accepts the
            // wall.
            if (kararlar is { Count: > 0 } && RetainingAnkraj.Etkin(wall))
            {
                // Pairing is by index: the i-th judgement goes with the i-th shallowest anchor,
                // and any surplus on either side is ignored.
                var sirali = wall.Ankrajlar.OrderBy(x => x.DerinlikM).ToList();
                for (int i = 0; i < sirali.Count && i < kararlar.Count; i++)
                {
                    var cz = RetainingAnkraj.Cizim(wall, sirali[i]);
                    // A skipped anchor still consumes its index, so later anchors keep their
                    // matching judgements.
                    if (!cz.Var) continue;
                    // The slope is clamped to 0–60 degrees and converted to radians, e.g. 15°
                    // becomes about 0.262.
                    double aci = Math.Clamp(sirali[i].EgimDerece, 0.0, 60.0) * Math.PI / 180.0;
                    ankrajOklari.Add((cz.Bas, aci, kararlar[i], sirali[i]));
                    // 2.6 is the longest anchor arrow drawn later (0.8 + 1.8), so the bounds hold
                    // the tip at full length; subtracting the sine makes the tip fall as the angle
                    // grows.
                    s.Genislet(cz.Bas.X + 2.6 * Math.Cos(aci), cz.Bas.Y - 2.6 * Math.Sin(aci));
                }
            }
        }

        // These world-unit margins also hold the 1 m scale bar drawn near MinX, MinY.
        s.MinX -= 3.4;   // oklar sığsın diye genel pay
        s.MaxX += 3.4;
        s.MinY -= 1.2;
        s.MaxY += 1.6;
        s.Kur((int)alan.Width, (int)alan.Height, 14);
        s.Kaydir(alan.Left, alan.Top);

        using var zeminPen = Ciz.Kalem(Ciz.ZeminCizgi, 2f);
        // Passive-side ground level is the wall top minus the passive surface depth, drawn from
        // the left border to the wall's leftmost vertex.
        double pasifUstY = RetainingGeometry.WallTopY(wall) - RetainingGeometry.PassiveSurfaceDepth(wall);
        double solSinir = wall.WallPolygon.Count > 0 ? wall.WallPolygon.Min(p => p.X) : 0.0;
        g.DrawLine(zeminPen, s.P(s.MinX + 0.2, pasifUstY), s.P(solSinir, pasifUstY));
        // Dolgu yüzeyi çizgisi (X'e göre sıralı).
        var mansol = wall.RetainedGround.OrderBy(p => p.X).ToList();
        // The retained ground is drawn as a polyline through the points sorted by X, then carried
        // flat at the last point's height to the right border.
        for (int i = 1; i < mansol.Count; i++)
            g.DrawLine(zeminPen, s.P(mansol[i - 1].X, mansol[i - 1].Y), s.P(mansol[i].X, mansol[i].Y));
        if (mansol.Count > 0)
            g.DrawLine(zeminPen, s.P(mansol[^1].X, mansol[^1].Y), s.P(s.MaxX - 0.2, mansol[^1].Y));

        if (wall.WallPolygon.Count >= 3)
        {
            var dolgu = wall.WallPolygon.Select(p => s.P(p.X, p.Y)).ToArray();
            using var gv = new SolidBrush(Ciz.DuvarDolgu);
            using var kenar = Ciz.Kalem(Ciz.DuvarKenar, 1.6f);
            g.FillPolygon(gv, dolgu);
            g.DrawPolygon(kenar, dolgu);
        }

        // Yük azaltma döşemesi: sayılmıyorsa soluk dolgu, kesik kırmızı kenar ve uyarı yazısıyla çizilir.
        if (wall.WallType == RetainingWallType.ReinforcedConcrete && wall.HasReliefSlab && wall.WallPolygon.Count >= 3)
        {
            // The slab's top is ReliefSlabDepth below the wall top and its bottom is
            // ReliefSlabThickness lower. It starts at the wall's retained-side boundary, sampled
            // 1e-6 below the top, and extends ReliefSlabLength in +X.
            double ustKot = RetainingGeometry.WallTopY(wall) - wall.ReliefSlabDepth;
            double altKot = ustKot - wall.ReliefSlabThickness;
            double xBir = RetainingGeometry.RetainedBoundaryXAtY(wall, ustKot - 1e-6);
            double xIki = xBir + wall.ReliefSlabLength;
            var doseme = new[] { s.P(xBir, ustKot), s.P(xIki, ustKot), s.P(xIki, altKot), s.P(xBir, altKot) };
            // Sayiliyor selects the fill alpha (200 or 90), a solid or dashed red outline, and
            // whether the label carries the not-counted suffix.
            var hukumD = RetainingYukAzaltma.Yeterli(wall);
            using (var dgv = new SolidBrush(Color.FromArgb(hukumD.Sayiliyor ? 200 : 90, Ciz.DuvarDolgu)))
                g.FillPolygon(dgv, doseme);
            using (var dkalem = Ciz.Kalem(hukumD.Sayiliyor ? Ciz.DuvarKenar : Color.FromArgb(190, 40, 40), 1.6f,
                       hukumD.Sayiliyor ? System.Drawing.Drawing2D.DashStyle.Solid : System.Drawing.Drawing2D.DashStyle.Dash))
                g.DrawPolygon(dkalem, doseme);
            using var dfB = new SolidBrush(hukumD.Sayiliyor ? Ciz.Koyu : Color.FromArgb(190, 40, 40));
            using var dfnt = Ciz.Kucuk;
            g.DrawString(OrtakDil.Metin(hukumD.Sayiliyor
                    ? "yük azaltma döşemesi"
                    : "yük azaltma döşemesi — SAYILMIYOR"),
                dfnt, dfB, s.P(xBir, ustKot).X + 2f, s.P(xBir, ustKot).Y - 14f);
        }

        // Taban noktası: duvarın sol alt köşesindeki devrilme pivotu.
        if (wall.WallPolygon.Count >= 3)
        {
            double xSol = wall.WallPolygon.Min(p => p.X);
            // The pivot is the lowest vertex among those at the minimum X, found within a 1e-6
            // tolerance. For vertices (0,0), (0,5), (1,5), (3,0): xSol = 0, and the lower of (0,0)
            // and (0,5) gives pivot (0,0).
            double xe = wall.WallPolygon.Where(p => Math.Abs(p.X - xSol) < 1e-6).Min(p => p.Y);
            var yuvarlak = s.P(xSol, xe);
            using var kalem = Ciz.Kalem(Ciz.Koyu, 1.4f);
            g.DrawEllipse(kalem, yuvarlak.X - 5, yuvarlak.Y - 5, 10, 10);
            g.DrawLine(kalem, yuvarlak.X - 8, yuvarlak.Y, yuvarlak.X + 8, yuvarlak.Y);
            using var yazi = new SolidBrush(Ciz.Koyu);
            using var etiket = Ciz.Kucuk;
            g.DrawString(OrtakDil.Metin("pivot"), etiket, yazi, yuvarlak.X - 12, yuvarlak.Y + 7);
        }

        // Etiketlerin dikey çakışması engellenir: üst üste gelen yazı aşağı kaydırılır.
        double etkiyenMaks = Math.Max(1e-6, oklar.Count == 0 ? 1.0 : oklar.Max(o => Math.Abs(o.Deger)));
        using var metinFont = Ciz.Vurgu;
        var cakismaKutular = new List<float>();
        foreach (var ok in oklar)
        {
            // Ok boyu terimle orantılı: 0,8 … 2,6 birim.
            double olcek = 0.8 + 1.8 * Math.Abs(ok.Deger) / etkiyenMaks;
            double sx = ok.X, sy = ok.Y;                                   // ok kuyruğu; uç uygulama noktasında
            // The tail is offset from the application point so the arrow points to it. Direction 0
            // comes from the right (points −X), 1 from the left (+X), 2 from above (downward), and
            // any other value from below (upward).
            switch (ok.Yon)
            {
                case 0: sx = ok.X + olcek; break;
                case 1: sx = ok.X - olcek; break;
                case 2: sy = ok.Y + olcek; break;
                default: sy = ok.Y - olcek; break;
            }

            Color renk = ok.Yon switch { 0 => Ciz.Etkiyen, 1 => Ciz.Direnc, 2 => Ciz.Dusey, _ => Ciz.Su };
            OkCiz(g, s.P(sx, sy), s.P(ok.X, ok.Y), renk);
            using var yazi = new SolidBrush(renk);
            string etiket = FormattableString.Invariant($"{ok.Ad} = {ok.Deger:0.00} t");
            var olcum = g.MeasureString(OrtakDil.Metin(etiket), metinFont);
            var u = s.P(sx, sy);
            // Labels go left of the tail for direction 1 and right of it otherwise. Vertically,
            // direction 2 sits above the tail, 0 and 1 are centred on it, and other values start
            // just below it before the override that follows.
            float ex = ok.Yon == 1 ? u.X - olcum.Width - 2 : u.X + 3;
            float ey = ok.Yon >= 2 ? u.Y + (ok.Yon == 2 ? -olcum.Height - 1 : 2) : u.Y - olcum.Height / 2;
            if (ok.Yon == 3)                       // yazı okun ortasında
            {
                var b = s.P(ok.X, ok.Y);
                ey = (b.Y + u.Y) / 2 - olcum.Height / 2;
            }
            // Dikey çakışma engeli: üst üste gelen yazı kaydırılır.
            float ham = ey;
            while (cakismaKutular.Any(y => Math.Abs(y - ey) < 13)) ey += 14;
            cakismaKutular.Add(ey);
            // A dotted leader from the tail to the label's near edge is added only when the label
            // moved more than 6 px.
            if (Math.Abs(ey - ham) > 6)   // ok ile kaydırılmış etiket arasına ince kesik yönlendirme çizgisi
            {
                using var yonPen = Ciz.Kalem(Color.FromArgb(110, renk), 1.0f, System.Drawing.Drawing2D.DashStyle.Dot);
                g.DrawLine(yonPen, u.X, u.Y, ex + (ok.Yon == 1 ? olcum.Width : 0), ey + olcum.Height / 2);
            }
            using (var arka = new SolidBrush(Ciz.YaziZemini(215)))
                g.FillRectangle(arka, ex - 2, ey, olcum.Width + 4, olcum.Height);   // okun/çizginin üstündeyken okunur
            g.DrawString(OrtakDil.Metin(etiket), metinFont, yazi, ex, ey);
        }

        // Ankraj okları: baş noktasından eğim yönünde, stabilite bileşeninin büyüklüğüyle orantılı boyda;
        // ok ucunun altına ankrajın hüküm satırları yazılır.
        foreach (var (bas, aci, hukum, ankraj) in ankrajOklari)
        {
            // The stability components set the arrow length and the first text line; the base
            // components appear only in the text.
            var (dux, duy) = RetainingAnkraj.Bilesenler(hukum, ankraj, AnkrajEtkisi.Stabilite);
            var (tux, tuy) = RetainingAnkraj.Bilesenler(hukum, ankraj, AnkrajEtkisi.Taban);
            double bilesen = Math.Sqrt(dux * dux + duy * duy);
            // The ratio is capped at 1, so an anchor arrow never exceeds the 2.6 units reserved
            // when the bounds were grown.
            double td = 0.8 + 1.8 * Math.Min(1.0, bilesen / etkiyenMaks);
            var uc = new RPoint(bas.X + td * Math.Cos(aci), bas.Y - td * Math.Sin(aci));
            // Ankraj rengi: mor.
            var ankrajRenk = Color.FromArgb(0x78, 0x28, 0xA0);
            using (var ankrPen = Ciz.Kalem(ankrajRenk, 2.2f,
                       hukum.Aktif ? System.Drawing.Drawing2D.DashStyle.Solid : System.Drawing.Drawing2D.DashStyle.Dash))
                g.DrawLine(ankrPen, s.P(bas.X, bas.Y), s.P(uc.X, uc.Y));            // aktif: sürekli; pasif: kesik
            // The arrowhead is drawn on the last 15% of the line, so its tip lands exactly on the
            // line end.
            OkCiz(g, s.P(bas.X + 0.85 * (uc.X - bas.X), bas.Y + 0.85 * (uc.Y - bas.Y)), s.P(uc.X, uc.Y), ankrajRenk);
            // Unlike the invariant-formatted term labels, anchor numbers follow the current
            // culture.
            var inv = System.Globalization.CultureInfo.CurrentCulture;   // sayılar geçerli kültürle biçimlenir
            string IkiHane(double v) => v.ToString("0.00", inv);
            var ankSatirlar = new List<string>
            {
                OrtakDil.Sec($"Ankraj {hukum.No} ({(hukum.Aktif ? "AKTİF" : "PASİF")})", $"Anchor {hukum.No} ({(hukum.Aktif ? "ACTIVE" : "PASSIVE")})")
            };
            // When the free length is insufficient, only that single warning follows the header.
            if (!hukum.SerbestBoyYeterli)
                ankSatirlar.Add(OrtakDil.Sec("serbest boy yetersiz — bütün hesaplarda 0", "free length insufficient — 0 in every check"));
            else
            {
                ankSatirlar.Add(OrtakDil.Sec($"Stabilite (kayma/devrilme): Td = {IkiHane(bilesen)} t/m [kapasite]  Ax = {IkiHane(dux)}  Ay = {IkiHane(duy)}",
                                             $"Stability (sliding/overturning): Td = {IkiHane(bilesen)} t/m [capacity]  Ax = {IkiHane(dux)}  Ay = {IkiHane(duy)}"));
                ankSatirlar.Add(hukum.Aktif
                    ? OrtakDil.Sec($"Taban basıncı: {IkiHane(hukum.TabanKuvvetiTonM)} t/m (aktif: öngerme)  Ax = {IkiHane(tux)}  Ay = {IkiHane(tuy)}",
                                   $"Base pressure: {IkiHane(hukum.TabanKuvvetiTonM)} t/m (active: prestress)  Ax = {IkiHane(tux)}  Ay = {IkiHane(tuy)}")
                    : OrtakDil.Sec("Taban basıncı: 0 (pasif — tepki kuvveti, sayılmaz)", "Base pressure: 0 (passive — reaction force, not counted)"));
                ankSatirlar.Add(hukum.Aktif
                    ? OrtakDil.Sec("Kesit kuvvetleri: ankrajlı/ankrajsız evre zarfı", "Section forces: envelope of anchored/unanchored stages")
                    : OrtakDil.Sec("Kesit kuvvetleri: girmez (pasif)", "Section forces: not included (passive)"));
            }
            using var satirlar = new SolidBrush(ankrajRenk);
            using var satirFont = Ciz.Kucuk;
            var ucGoster = s.P(uc.X, uc.Y);
            float ay = ucGoster.Y + 2;                                           // ok ucu altından aşağı akıt
            while (cakismaKutular.Any(y => Math.Abs(y - ay) < 13)) ay += 14;     // başka yazılarla çakışmasın
            foreach (var satir in ankSatirlar)
            {
                var boyut = g.MeasureString(satir, satirFont);
                using (var arka = new SolidBrush(Ciz.YaziZemini(215)))
                    g.FillRectangle(arka, ucGoster.X + 1, ay, boyut.Width + 4, boyut.Height);
                g.DrawString(satir, satirFont, satirlar, ucGoster.X + 3, ay);
                cakismaKutular.Add(ay);
                ay += boyut.Height;                                              // satırlar birbirine geçmesin
            }
        }

        // 1 metrelik ölçek göstergesi (alt kenar) + renk anlambilimi.
        var o = s.P(s.MinX + 0.4, s.MinY + 0.35);
        // The two points are one world unit apart, which the bar labels as one metre.
        var onMetre = s.P(s.MinX + 1.4, s.MinY + 0.35);
        using (var p = Ciz.Kalem(Ciz.Gri, 1.6f))
        {
            g.DrawLine(p, o, onMetre);
            g.DrawLine(p, o.X, o.Y - 4, o.X, o.Y + 4);
            g.DrawLine(p, onMetre.X, onMetre.Y - 4, onMetre.X, onMetre.Y + 4);
        }
        using (var fb = new SolidBrush(Ciz.Gri))
        using (var f = Ciz.Kucuk)
            g.DrawString(OrtakDil.Metin("1,00 m"), f, fb, o.X, o.Y + 4);

        // The anchor entry is drawn solid even though its text explains that dashed means passive.
        Gosterge.Yaz(g, alan.Left + 8, alan.Bottom - 16,
            ("etkiyen yatay", Ciz.Etkiyen, System.Drawing.Drawing2D.DashStyle.Solid),
            ("direnç yatay", Ciz.Direnc, System.Drawing.Drawing2D.DashStyle.Solid),
            ("düşey ağırlık", Ciz.Dusey, System.Drawing.Drawing2D.DashStyle.Solid),
            ("su / kaldırma", Ciz.Su, System.Drawing.Drawing2D.DashStyle.Solid),
            ("ankraj (kesikli: pasif)", Color.FromArgb(0x78, 0x28, 0xA0), System.Drawing.Drawing2D.DashStyle.Solid));
    }

    // Çizgi + dolu üçgen ok ucu.
    private static void OkCiz(Graphics g, PointF kuyruk, PointF uc, Color renk)
    {
        using var kalem = new Pen(renk, 2.2f);
        g.DrawLine(kalem, kuyruk, uc);
        float dx = uc.X - kuyruk.X, dy = uc.Y - kuyruk.Y;
        // The 0.001 floor avoids dividing by zero when tail and tip coincide.
        double boy = Math.Max(0.001, Math.Sqrt(dx * dx + dy * dy));
        float ux = (float)(dx / boy), uy = (float)(dy / boy);
        const float uzunluk = 9f, genislik = uzunluk * 0.45f;
        // (uy, −ux) is perpendicular to the shaft, so k and l sit symmetrically on either side of
        // it.
        var k = new PointF(uc.X - uzunluk * ux + genislik * uy, uc.Y - uzunluk * uy - genislik * ux);
        var l = new PointF(uc.X - uzunluk * ux - genislik * uy, uc.Y - uzunluk * uy + genislik * ux);
        using var dolgu = new SolidBrush(renk);
        g.FillPolygon(dolgu, new[] { uc, k, l });
    }
}
