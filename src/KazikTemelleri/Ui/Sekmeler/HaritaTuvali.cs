/*
 * Paints one of two views on a WinForms control, chosen by Secim. The first is a colour heat map
 * of a computed raft result: node deflection, Mx, My, or deflection minus its mean. The second,
 * when Secim is 4, is a plan of superstructure elements tinted by load, drawn by CizUstYapi. The
 * heat map collects the values of every point inside the map, picks a colour range that may be
 * trimmed to the 2–98% band, and scales the grid uniformly to pixels. It then clips the cells to
 * the boundary polygon minus its holes and overlays piles, the distortion segment and captions.
 * Setting a property does not repaint; the picture changes only on the next paint.
 */
using System.Drawing.Drawing2D;
using QuadeLin.Ortak;
using KazikTemelleri.Cizim;
using KazikTemelleri.Hesap;

namespace KazikTemelleri.Ui.Sekmeler;

/// <summary>
/// Plak moment/çökme ısı haritası ile üst yapı yük planını çizen tuval.
/// </summary>
public sealed class HaritaTuvali : Control
{
    /// <summary>
    /// The heat map modes need Hesaplandi to be true here, otherwise only a hint text is drawn.
    /// </summary>
    public RadyeSonucu? Plak { get; set; }
    /// <summary>
    /// Modes 0 and 3 read the node grid (Nx+1 by Ny+1), while 1 and 2 read the cell grid (Nx by
    /// Ny). Any value other than 0, 1, 3 and 4 falls through to My.
    /// </summary>
    public int Secim { get; set; } // 0 çökme, 1 Mx, 2 My, 3 çökme − ortalama, 4 üst yapı
    /// <summary>
    /// Chooses RadyeHarita.OturmaRenkRgb(t, 24) instead of RenkRgb, and in mode 0 appends a note to
    /// the caption.
    /// </summary>
    public bool OturmaPaleti { get; set; }
    public IReadOnlyList<RadyeKazigi>? Yaylar { get; set; }
    public DistorsiyonSonucu? Distorsiyon { get; set; }
    /// <summary>
    /// Given in metres; with at least 3 points it clips the heat map and is outlined, and in mode 4
    /// it also widens the drawing bounds.
    /// </summary>
    public IReadOnlyList<(double X, double Y)>? Sinir { get; set; }
    /// <summary>
    /// Hole polygons are added to the same path, so Alternate filling cuts them out of the clip
    /// region.
    /// </summary>
    public IReadOnlyList<IReadOnlyList<(double X, double Y)>>? Delikler { get; set; }
    /// <summary>
    /// Drawn only in mode 4, as small outlined circles.
    /// </summary>
    public IReadOnlyList<(double X, double Y)>? KazikNoktalari { get; set; }
    public IReadOnlyList<UstYapiCizim>? Elemanlar { get; set; }
    public string UstYapiBaslik { get; set; } = "";

    public HaritaTuvali()
    {
        // Double buffering keeps the per-cell fills from flickering, and ResizeRedraw repaints on
        // resize so the scale is recomputed.
        SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        BackColor = Tema.TuvalZemin;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        var g = e.Graphics;
        g.SmoothingMode = SmoothingMode.None;
        g.Clear(Tema.TuvalZemin);
        using var textBrush = new SolidBrush(Tema.Metin);

        // Mode 4 does not depend on Plak, so it returns before the plate check.
        if (Secim == 4)
        {
            CizUstYapi(g, textBrush);
            return;
        }

        if (Plak is not { Hesaplandi: true })
        {
            g.DrawString(OrtakDil.Metin("Harita için aktif radye elemanı ve yük yüzeyi hazırlayın."), Tema.Normal, textBrush, 20, 20);
            return;
        }

        var p = Plak;
        // Example: Nx = 10 gives 11 node columns in modes 0 and 3 but 10 cell columns in modes 1
        // and 2.
        bool dugumTipi = Secim == 0 || Secim == 3;
        int nx = dugumTipi ? p.Nx + 1 : p.Nx;
        int ny = dugumTipi ? p.Ny + 1 : p.Ny;
        double moyOrtalamasi = 0;
        // The mean uses the raw values from Deger_ic over in-map points only. In other modes
        // moyOrtalamasi stays 0, so Deger returns the raw value; if no point is inside, the mean
        // also stays 0.
        if (Secim == 3)
        {
            double toplam = 0;
            int n = 0;
            for (int i = 0; i < nx; i++)
                for (int j = 0; j < ny; j++)
                    if (!HucreDisi(i, j)) { toplam += Deger_ic(i, j); n++; }
            if (n > 0) moyOrtalamasi = toplam / n;
        }

        double Deger(int i, int j)
        {
            return Deger_ic(i, j) - moyOrtalamasi;
        }

        double Deger_ic(int i, int j)
        {
            return Secim switch
            {
                0 or 3 => p.WDugum(i, j) * 1000,   // mm
                1 => p.MxKnM[i, j],
                _ => p.MyKnM[i, j]
            };
        }

        // Aktif eleman tanımı varsa, hücre (ya da çevresinde aktif eleman olmayan düğüm) haritanın dışında sayılır.
        bool HucreDisi(int i, int j)
        {
            // An empty AktifEleman array means the whole grid counts as inside.
            if (p.AktifEleman.Length == 0) return false;
            if (!dugumTipi) return !p.Aktif(i, j);
            // A node is outside only when none of its up to four neighbouring cells (i−1..i,
            // j−1..j, clamped to the grid) is active. For example, node (0,0) checks only cell
            // (0,0).
            for (int jj = Math.Max(0, j - 1); jj <= Math.Min(p.Ny - 1, j); jj++)
                for (int ii = Math.Max(0, i - 1); ii <= Math.Min(p.Nx - 1, i); ii++)
                    if (p.Aktif(ii, jj)) return false;
            return true;
        }

        // If every point is outside, vMin and vMax keep these sentinel values and every cell is
        // painted grey.
        double vMin = double.MaxValue, vMax = double.MinValue;
        var deger = new List<double>();
        for (int i = 0; i < nx; i++)
            for (int j = 0; j < ny; j++)
                if (!HucreDisi(i, j))
                {
                    double v = Deger(i, j);
                    vMin = Math.Min(vMin, v);
                    vMax = Math.Max(vMax, v);
                    deger.Add(v);
                }
        double skalaMin = vMin;
        double skalaMax = vMax;
        bool robust = false;
        // With 100 values, med is deger[2] and robustMax is deger[98]. The range narrows to them
        // when either tail reaches beyond them by more than half their spread.
        if (deger.Count > 20)
        {
            deger.Sort();
            double med = deger[(int)(deger.Count * 0.02)];
            double robustMax = deger[Math.Min(deger.Count - 1, (int)(deger.Count * 0.98))];
            double yayilim = Math.Max(1e-12, robustMax - med);
            // Uçtaki birkaç değer %2–%98 aralığının dışına belirgin taşıyorsa renk ölçeği bu aralığa daraltılır.
            if (vMax - robustMax > 0.5 * yayilim || med - vMin > 0.5 * yayilim)
            {
                skalaMin = med;
                skalaMax = robustMax;
                robust = true;
            }
        }
        // The 1e-12 floor avoids dividing by zero when all values are equal; t is then 0 for every
        // cell.
        double aralik = Math.Max(1e-12, skalaMax - skalaMin);
        // One pixels-per-metre factor serves both axes, so cells keep their true aspect ratio.
        // Example: Width 700, nx 11, DxM 1 gives (700 − 140) / 11 ≈ 50.9 if height is not the
        // tighter limit.
        float maxW = Math.Min((Width - 80f - 60f) / (float)(nx * p.DxM),
                              (Height - 80f) / (float)(ny * p.DyM));
        float dx = (float)(p.DxM * maxW), dy = (float)(p.DyM * maxW);
        // In the node grid the half-cell offset puts node i at the centre of its square. In the
        // cell grid x = X0M lands on the left edge at 40.
        float Ox(double x) => 40 + (float)((x - p.X0M) / p.DxM) * dx + (dugumTipi ? dx / 2 : 0);
        // Y is flipped so larger y is drawn higher. In the cell grid y = Y0M maps to 40 + ny·dy,
        // the bottom edge of the drawn grid.
        float Oy(double y) => 40 + (float)(ny - 1 - (y - p.Y0M) / p.DyM) * dy + (dugumTipi ? dy / 2 : dy);
        PointF OxPoint((double X, double Y) n) => new(Ox(n.X), Oy(n.Y));
        PointF Ustu((double X, double Y) n) => new(Ox(n.X), Oy(n.Y));

        GraphicsPath? plakYolu = null;
        if (Sinir is { Count: >= 3 })
        {
            plakYolu = new GraphicsPath { FillMode = FillMode.Alternate };
            plakYolu.AddPolygon(Sinir.Select(OxPoint).ToArray());
            foreach (var delik in Delikler ?? [])
                if (delik.Count >= 3) plakYolu.AddPolygon(delik.Select(Ustu).ToArray());
        }

        // The previous clip is kept so that the outlines, piles and labels drawn after the cells
        // are not cut to the plate shape.
        var oncekiKesim = g.Clip;
        if (plakYolu is not null) g.SetClip(plakYolu);
        for (int i = 0; i < nx; i++)
            for (int j = 0; j < ny; j++)
            {
                Color renk;
                if (HucreDisi(i, j))
                {
                    // Points outside the active elements are drawn light grey, whatever their
                    // value.
                    renk = Color.FromArgb(232, 232, 232);
                }
                else
                {
                    // Clamping saturates values beyond a trimmed range at the palette ends.
                    double t = Math.Clamp((Deger(i, j) - skalaMin) / aralik, 0, 1);
                    (int r, int gr, int b) = OturmaPaleti ? RadyeHarita.OturmaRenkRgb(t, 24) : RadyeHarita.RenkRgb(t);
                    renk = Color.FromArgb(r, gr, b);
                }
                using var fb = new SolidBrush(renk);
                // The extra half pixel makes neighbouring rectangles overlap so no seams appear
                // between cells.
                g.FillRectangle(fb, 40 + i * dx, 40 + (ny - 1 - j) * dy, dx + 0.5f, dy + 0.5f);
            }
        if (plakYolu is not null)
        {
            g.Clip = oncekiKesim;
            // Anti-aliasing is on only for the outlines and is switched off again afterwards.
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (var penSinir = new Pen(Color.FromArgb(90, 96, 104), 1.6f))
                g.DrawPolygon(penSinir, Sinir!.Select(OxPoint).ToArray());
            using (var penDelik = new Pen(Color.FromArgb(150, 156, 164), 1.2f))
                foreach (var delik in Delikler ?? [])
                    if (delik.Count >= 3) g.DrawPolygon(penDelik, delik.Select(OxPoint).ToArray());
            g.SmoothingMode = SmoothingMode.None;
            plakYolu.Dispose();
        }

        // Aktif radye kazıkları
        if (Yaylar is not null)
        {
            // Squares are 8 px wide, centred on the pile's grid position with the same offsets
            // that Ox and Oy use.
            using var piston = new Pen(Color.Black, 2);
            foreach (var y in Yaylar)
                g.DrawRectangle(piston, 40 + y.I * (float)(p.DxM * maxW) + (dugumTipi ? dx / 2 : 0) - 4,
                                40 + (ny - 1 - y.J + (dugumTipi ? 0.5f : 1)) * dy - 4, 8, 8);
        }

        // En büyük bileşke distorsiyon uzunluğu.
        var dist = Distorsiyon;
        // Drawn only in the deflection modes and only when both grid spacings are positive.
        if (dist is { Hesaplandi: true } && p.DxM > 1e-9 && p.DyM > 1e-9 && (Secim == 0 || Secim == 3))
        {
            var p1 = Ustu((dist.X1M, dist.Y1M));
            var p2 = Ustu((dist.X2M, dist.Y2M));
            bool icinde = dist.SinirIcinde;
            // Dark blue when SinirIcinde is true, red otherwise.
            Color dRenk = icinde ? Color.FromArgb(20, 40, 120) : Color.FromArgb(190, 20, 20);
            // A wider white stroke under the coloured one leaves a halo that keeps the segment
            // visible on any palette colour.
            using (var ana = new Pen(Color.White, 6)) { ana.StartCap = LineCap.Round; ana.EndCap = LineCap.Round; g.DrawLine(ana, p1, p2); }
            using (var cizgi = new Pen(dRenk, 3)) { cizgi.StartCap = LineCap.Round; cizgi.EndCap = LineCap.Round; g.DrawLine(cizgi, p1, p2); }
            using (var uc = new SolidBrush(dRenk))
            {
                g.FillEllipse(uc, p1.X - 4, p1.Y - 4, 8, 8);
                g.FillEllipse(uc, p2.X - 4, p2.Y - 4, 8, 8);
            }
            string dBaslik = $"Distorsiyon 1/{dist.TersBeta:#,0.0} mevcut{dist.SinirPayda:#,0.0}"
                + (icinde ? " • geçerli" : " • sınır dışı");
            var merkez = new PointF((p1.X + p2.X) / 2, (p1.Y + p2.Y) / 2);
            var bOlcu = g.MeasureString(OrtakDil.Metin(dBaslik), Tema.Kucuk);
            // The label box is centred horizontally on the segment midpoint and sits 10 px above
            // it.
            var kutu = new RectangleF(merkez.X - bOlcu.Width / 2 - 4, merkez.Y - bOlcu.Height - 10,
                                       bOlcu.Width + 8, bOlcu.Height + 4);
            using (var fon = new SolidBrush(Color.FromArgb(232, 255, 255, 255)))
                g.FillRectangle(fon, kutu);
            using (var pen = new Pen(dRenk, 1))
                g.DrawRectangle(pen, kutu.X, kutu.Y, kutu.Width, kutu.Height);
            using (var f = new SolidBrush(dRenk))
                g.DrawString(OrtakDil.Metin(dBaslik), Tema.Kucuk, f, kutu.X + 4, kutu.Y + 2);
        }

        string baslik = Secim switch
        {
            0 => "Çökme [mm]" + (OturmaPaleti ? " • açık yeşil–kızıl ölçekli" : ""),
            3 => "Moy–Moy ort. [kNm/m]",
            1 => "Mx [kNm/m]",
            _ => "My [kNm/m]"
        };
        // The min and max shown are always the full range; when trimming applied, the palette
        // range is appended.
        g.DrawString(OrtakDil.Metin($"{baslik}   min:{vMin:#,0.###}   max:{vMax:#,0.###}"
                     + (robust ? $"   paleti:{skalaMin:#,0.###}–{skalaMax:#,0.###} (aşırı uçlar kırpıldı)" : "")),
                     Tema.Normal, textBrush, 40, 8);
        // The footer is shown only when a boundary polygon was used; the path is already disposed,
        // and only its reference is tested.
        if (plakYolu is not null)
        {
            using var solukBrush = new SolidBrush(Tema.SolukMetin);
            g.DrawString(OrtakDil.Metin($"dx:{p.DxM:#,0.###} m   dy:{p.DyM:#,0.###} m   • 1 birim yatay / dikey düzeltildi"),
                         Tema.Kucuk, solukBrush, 40, Height - 18);
        }
        var d2 = Distorsiyon;
        // A second distortion line is written at y 24 in modes 0 and 3 when the result is
        // computed.
        if (d2 is not null && d2.Hesaplandi && Secim == 0 || (d2 is not null && d2.Hesaplandi && Secim == 3))
        g.DrawString(OrtakDil.Metin($"Δ={d2!.DeltaM * 1000:#,0.###} mm • u={d2.UzaklikM:#,0.###} m • L={d2.TersBeta:#,0.0} / {d2.SinirPayda:#,0.0}"
                    + (d2.SinirIcinde ? " (sınır içi)" : " (SINIR AŞIMI)")
                    + $"   ölçü:{d2.OlcuBoyuM:#,0.###} m   üretim:{d2.OlcuKaynagi}   (node Δ ölçek kullanılmadı)"),
                    Tema.Kucuk, textBrush, 40, 24);
    }

    // Üst yapı elemanlarını plan üzerinde, yük büyüklüğüne göre tonlayarak çizer.
    private void CizUstYapi(Graphics g, SolidBrush textBrush)
    {
        var elemanlar = Elemanlar;
        if (elemanlar is null or { Count: 0 })
        {
            g.DrawString(OrtakDil.Metin("Üst yapı çizmek için model demetini hazırlayın."), Tema.Normal, textBrush, 20, 20);
            return;
        }
        // The bounds cover each element's rectangle, its polygon vertices if any, and the boundary
        // polygon.
        double minX = double.MaxValue, maxX = double.MinValue, minY = double.MaxValue, maxY = double.MinValue;
        void Genislet(double x, double y)
        {
            minX = Math.Min(minX, x); maxX = Math.Max(maxX, x); minY = Math.Min(minY, y); maxY = Math.Max(maxY, y);
        }
        foreach (var e in elemanlar)
        {
            Genislet(e.XM - e.BxM / 2, e.YM - e.ByM / 2);
            Genislet(e.XM + e.BxM / 2, e.YM + e.ByM / 2);
            if (e.Cokgen is not null)
                foreach (var n in e.Cokgen)
                {
                    double nx = n.X, ny = n.Y;
                    Genislet(nx, ny);
                }
        }
        if (Sinir is not null)
            foreach (var n in Sinir)
            {
                double nx = n.X, ny = n.Y;
                Genislet(nx, ny);
            }
        // The 1e-6 floor keeps a single point or a zero-width layout from dividing by zero.
        double dx = Math.Max(1e-6, maxX - minX), dy = Math.Max(1e-6, maxY - minY);
        // Leaves a 46 px margin on each side and 24 px more vertically for the two caption lines.
        // The method stops if the control is too small for a positive scale.
        float s = (float)Math.Min((Width - 92f) / dx, (Height - 92f - 24f) / dy);
        if (s <= 0 || float.IsInfinity(s)) return;
        // Y is flipped so that north is up, measured from the bottom margin.
        PointF Nokta(double x, double y) => new(46 + (float)((x - minX) * s), Height - 46 - (float)((y - minY) * s));
        if (Sinir is { Count: > 2 })
        {
            var sinir = Sinir.Select(n => Nokta(n.X, n.Y)).ToArray();
            using (var zemin = new SolidBrush(Color.FromArgb(246, 246, 242)))
            {
                g.FillPolygon(zemin, sinir);
                using var pen = new Pen(Color.FromArgb(120, 120, 120), 1.5f);
                g.DrawPolygon(pen, sinir);
            }
        }
        if (KazikNoktalari is { Count: > 0 })
        {
            using var pen = new Pen(Color.FromArgb(180, 195, 210), 1f);
            foreach (var (nx, ny) in KazikNoktalari)
            {
                var p = Nokta(nx, ny);
                g.DrawEllipse(pen, p.X - 3.5f, p.Y - 3.5f, 7, 7);
            }
        }
        // Example: an element carrying half of the largest |NKn| gets ton 0.5 and alpha 90 + 70 =
        // 160, so opacity runs from 90 to 230.
        double nknMax = elemanlar.Max(e => Math.Abs(e.NKn));
        foreach (var e in elemanlar)
        {
            // a is the top-left corner (min x, max y) and b the bottom-right; each side is at
            // least 4 px so small elements stay visible.
            var a = Nokta(e.XM - e.BxM / 2, e.YM + e.ByM / 2);
            var b = Nokta(e.XM + e.BxM / 2, e.YM - e.ByM / 2);
            float w = Math.Max(4, b.X - a.X), h = Math.Max(4, b.Y - a.Y);
            var r = new RectangleF(a.X, a.Y, w, h);
            double ton = nknMax > 1e-9 ? Math.Clamp(Math.Abs(e.NKn) / nknMax, 0, 1) : 0;
            int alpha = (int)(90 + 140 * ton);
            // Perde elements are orange and the rest blue; the outline is black when YukVar is
            // set, red otherwise.
            using (var fil = new SolidBrush(e.Perde ? Color.FromArgb(alpha, 205, 110, 25) : Color.FromArgb(alpha, 30, 60, 120)))
            using (var pen = new Pen(e.YukVar ? Color.Black : Color.Red, 1.2f))
            {
                if (e.Dairesel) { g.FillEllipse(fil, r); g.DrawEllipse(pen, r); }
                else if (e.Cokgen is { Count: >= 3 } cokgen)
                {
                    var k = cokgen.Select(n => Nokta(n.X, n.Y)).ToArray();
                    g.FillPolygon(fil, k);
                    g.DrawPolygon(pen, k);
                    // For polygons the rectangle becomes the polygon's pixel bounding box, so the
                    // label is placed against the drawn shape.
                    r = new RectangleF(k.Min(p => p.X), k.Min(p => p.Y), Math.Max(4, k.Max(p => p.X) - k.Min(p => p.X)), Math.Max(4, k.Max(p => p.Y) - k.Min(p => p.Y)));
                }
                else { g.FillRectangle(fil, r); g.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height); }
            }
            string yazi = e.YukVar ? $"{e.Ad}: {e.NKn:#,0.0} kN/m" : $"{e.Ad} — Dairesel";
            var size = g.MeasureString(OrtakDil.Metin(yazi), Tema.Kucuk);
            // The label goes above the shape unless that would push it into the caption band above
            // y 36, in which case it goes below.
            float yy = r.Y - size.Height - 2;
            if (yy < 36) yy = r.Bottom + 2;
            float xx = r.X + r.Width / 2 - size.Width / 2;
            using (var fon = new SolidBrush(Color.FromArgb(215, 255, 255, 255)))
                g.FillRectangle(fon, new RectangleF(xx - 2, yy, size.Width + 4, size.Height));
            using var br = new SolidBrush(e.YukVar ? Color.FromArgb(25, 25, 25) : Color.FromArgb(170, 20, 20));
            g.DrawString(OrtakDil.Metin(yazi), Tema.Kucuk, br, xx, yy);
        }
        // The first count is of elements with Perde false, and the second is of all the rest.
        int yuklu = elemanlar.Count(e => !e.Perde), dairesel = elemanlar.Count - yuklu;
        // The total sums signed NKn values, while the tinting above uses their absolute values.
        double toplamNKn = elemanlar.Sum(e => e.NKn);
        g.DrawString(OrtakDil.Metin(UstYapiBaslik), Tema.Normal, textBrush, 46, 8);
        g.DrawString(OrtakDil.Metin($"{yuklu} yüklü / {dairesel} dairesel   •   toplam: {toplamNKn:#,0.0} kN/m"),
            Tema.Kucuk, textBrush, 46, 26);
    }
}
