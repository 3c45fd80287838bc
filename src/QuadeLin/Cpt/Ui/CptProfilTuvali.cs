using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using App.Text;
using QuadeLin.Ortak;

namespace QuadeLin.Cpt.Ui;

/// <summary>
/// CPT ölçüm profillerini yan yana panellerde çizer: tüm paneller <b>aynı dikey
/// z eksenini</b> paylaşır (solda ortak cetvel), her panel kendi <see cref="Panel.Agirlik"/>'i
/// oranında yatay genişliğe sahiptir ve her seri panelin <b>kendi</b> x ekseninde çizilir
/// (0–600 kPa, 0–10 cm/s …).
/// </summary>
public sealed class CptProfilTuvali : Control
{
    /// <summary>
    /// Paneller yan yana bu genişliğin altına düşecekse paneller iki satıra bölünerek çizilir.
    /// </summary>
    public const float EnKucukPanelGenisligi = 170f;

    /// <summary>Z ekseninin başlığı (örnek: <c>"z (m)"</c>).</summary>
    public string BaslikY { get => jr.BaslikY; set => jr.BaslikY = value; }

    /// <summary>Üstteki ana başlık (boş ise gösterilmez).</summary>
    public string Baslik { get => jr.Baslik; set => jr.Baslik = value; }

    /// <summary>Çizilecek veri yokken gösterilen tek satırlık mesaj.</summary>
    public string BosMetin { get => js; set => js = value; }

    /// <summary>Paylaşılan z alt sınırı; <c>null</c> ise veriden (en fazla 0) alınır.</summary>
    public double? ZMin { get => jr.ZMin; set => jr.ZMin = value; }

    /// <summary>Paylaşılan z üst sınırı; <c>null</c> ise verinin en büyük z değeri.</summary>
    public double? ZMax { get => jr.ZMax; set => jr.ZMax = value; }

    private readonly Sahne jr = new();
    private string js = StringTable.J();

    /// <summary>Yeni boş bir tuval örneği.</summary>
    public CptProfilTuvali()
    {
        // Layout depends on the control size, so a resize repaints everything. Double buffering
        // with all painting done in WM_PAINT avoids flicker.
        SetStyle(ControlStyles.ResizeRedraw
            | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint
            | ControlStyles.AllPaintingInWmPaint, true);
        BackColor = Tema.TuvalZemin;
    }

    /// <summary>Tüm panelleri ve başlıkları siler, yeniden çizim talebi yollar.</summary>
    public void Temizle()
    {
        jr.Paneller.Clear();
        jr.Yataylar.Clear();
        // BaslikY, ZMin and ZMax are kept.
        jr.Baslik = string.Empty;
        Invalidate();
    }

    /// <summary>Sahneye yeni bir panel ekler ve çizimi yeniler.</summary>
    /// <param name="p">Eklenecek panel.</param>
    public void PanelEkle(Panel p)
    {
        jr.Paneller.Add(p);
        Invalidate();
    }

    /// <summary>Sahneye yeni bir yatay çizgi (örnek: z=0, z=-1 m) ekler ve çizimi yeniler.</summary>
    /// <param name="y">Eklenecek çizgi.</param>
    public void YatayEkle(YatayCizgi y)
    {
        jr.Yataylar.Add(y);
        Invalidate();
    }

    /// <summary>Tam sahneyi değiştirir (<see cref="Panel"/> içeriğiyle birlikte).</summary>
    /// <param name="s">Yeni sahne.</param>
    public void SahneYukle(Sahne s)
    {
        jr.Paneller.Clear();
        jr.Yataylar.Clear();
        // Panels and lines are added by reference, but the lists of s are not kept. Later adds to
        // s do not show here, while changes inside a shared panel do.
        jr.Paneller.AddRange(s.Paneller);
        jr.Yataylar.AddRange(s.Yataylar);
        jr.Baslik = s.Baslik;
        jr.BaslikY = s.BaslikY;
        jr.ZMin = s.ZMin;
        jr.ZMax = s.ZMax;
        Invalidate();
    }

    /// <summary>Çizimi yeniler.</summary>
    public void Yenile() => Invalidate();

    // ── ÖLÇEK (1–2–5–10 dizisine yuvarlanmış adım) ──────────────────────────
    internal static double NiceTickStep(double a, int b = 5)
    {
        // Zero, negative, NaN or infinite ranges give a step of 1, so the tick loops always
        // advance and always end.
        if (a <= 0d || double.IsNaN(a) || double.IsInfinity(a)) return 1d;
        // The range is split into at least two parts. g is the power of ten at or below f, so h
        // lies in [1, 10). Example: a=23, b=5 gives f=4.6, g=1, h=4.6, and the step is 5.
        double f = a / Math.Max(2, b),
               g = Math.Pow(10d, Math.Floor(Math.Log10(f))),
               h = f / g;
        // h is rounded to 1, 2, 5 or 10 times g. Example: a=600, b=8 gives f=75, h=7.5, and the
        // step is 100.
        return (h < 1.5 ? 1d : h < 3.5 ? 2d : h < 7.5 ? 5d : 10d) * g;
    }
    /// <summary>Değeri, adımın gerektirdiği ondalık basamak sayısıyla (en çok 4) biçimlendirir.</summary>
    private static string FormatTick(double a, double b)
    {
        // Steps of 1 or more get no decimals. Smaller steps get enough decimals to tell ticks
        // apart, for example 1 for 0.5 or 0.2. The count is capped at 4 on the next line.
        int f = b >= 1d ? 0 : (int)Math.Ceiling(-Math.Log10(b) + 0.001);
        return a.ToString(StringTable.j() + Math.Min(4, Math.Max(0, f)).ToString());
    }
    /// <summary>Başlık sığmazsa ilk sözcüğe kısaltılır; son sözcük '[' ile başlıyorsa o da korunur (ör. "Fs (kPa)" → "Fs").</summary>
    internal static string FitLabel(Graphics a, string b, Font f, float g)
    {
        if (a.MeasureString(b, f).Width <= g) return b;
        string[] h = b.Split(' ',
            StringSplitOptions.RemoveEmptyEntries);
        // A single word cannot be shortened, so it is returned even if it is wider than g.
        if (h.Length <= 1) return b;
        string i = h[h.Length - 1];
        string j = i.StartsWith('[') ? h[0] + StringTable.K() + i : h[0];
        // If the first word with the bracket part is still too wide, the first word alone is used,
        // and it may still overflow.
        return a.MeasureString(j, f).Width <= g ? j : h[0];
    }

    /// <summary>
    /// Denetimin tüm alanına sahneyi çizer.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e) { Ciz(e.Graphics, new RectangleF(0, 0, Width, Height), jr, BosMetin); }

    // ═══════════════ GERÇEK ÇİZİM ═══════════════
    /// <summary>Belirtilen alanda <paramref name="sahne"/>'yi çizer.</summary>
    /// <param name="g">Hedef <see cref="Graphics"/>.</param>
    /// <param name="alan">Çizim dikdörtgeni (sayfa boyutu).</param>
    /// <param name="sahne">Çizilecek sahne.</param>
    /// <param name="bosMetin">Sahne boşken gösterilecek satır.</param>
    public static void Ciz(Graphics g, RectangleF alan, Sahne sahne,
        string bosMetin = "Gösterilecek profil yok — HESAPLA.")
    {
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        // The background is filled here so Ciz also works on surfaces the control does not paint,
        // such as a page.
        using (SolidBrush arka = new(Tema.TuvalZemin)) g.FillRectangle(arka, alan);
        using Font govde = Tema.Govde(8f), baslik = Tema.Baslik(9f);
        using SolidBrush metin = new(Tema.Metin), soluk = new(Tema.SolukMetin);

        // Panels whose series have no points are dropped. They take no width and do not count
        // toward row wrapping, even if they have vertical lines.
        List<Panel> paneller = sahne.Paneller.Where(p => p.Seriler.Any(s => s.Noktalar.Count > 0)).ToList();
        if (paneller.Count == 0)
        {
            g.DrawString(OrtakDil.Metin(bosMetin), baslik, soluk, alan.Left + 16f, alan.Top + 16f);
            return;
        }
        // ust is the smallest z and maps to the top of a row. alt is the largest z and is drawn at
        // the bottom.
        double ust = double.MaxValue, alt = double.MinValue;
        foreach (Panel p in paneller)
            foreach (Seri s in p.Seriler)
                foreach ((double _, double y) in s.Noktalar)
                    if (!double.IsNaN(y)) { ust = Math.Min(ust, y); alt = Math.Max(alt, y); }
        if (sahne.ZMin is { } zmin) ust = zmin;
        else ust = Math.Min(0, ust);
        if (sahne.ZMax is { } zmax) alt = zmax;
        // A zero or inverted span becomes one unit wide, so ZdenY never divides by zero.
        if (alt - ust < 1e-9) alt = ust + 1d;

        float ustPay = string.IsNullOrEmpty(sahne.Baslik) ? 44f : 62f;
        if (!string.IsNullOrEmpty(sahne.Baslik))
            g.DrawString(OrtakDil.Metin(sahne.Baslik), baslik, metin, alan.Left + 52f, alan.Top + 4f);

        // 52 px on the left are kept for the shared ruler and 10 px on the right as margin.
        float gen = alan.Width - 52f - 10f;
        // There are never more than two rows. Example: 4 panels need 4*170 + 3*18 = 734 px, so a
        // narrower area wraps them.
        int satir = paneller.Count > 1 && ((paneller.Count * EnKucukPanelGenisligi) + (18f * (paneller.Count - 1))) > gen ? 2 : 1;
        // With an odd count the first row gets the extra panel: 5 panels split 3 + 2.
        int satirdaki = (int)Math.Ceiling(paneller.Count / (double)satir);
        // 14 px are kept below and 26 px between rows, and each row is at least 40 px tall.
        float satirEn = Math.Max(40f * satir, alan.Height - ustPay - 14f - (26f * (satir - 1))) / satir;
        using Pen kalem = new(Tema.SolukMetin, 1f),
               izgara = new(Tema.IzgaraCizgi, 1f);
        // One depth step serves both rows, so the ruler matches across rows. It aims at 8 ticks
        // for one row and 5 for two.
        double ds = NiceTickStep(alt - ust, satir == 1 ? 8 : 5);

        for (int s = 0; s < satir; s++)
        {
            List<Panel> bu = paneller.Skip(s * satirdaki).Take(satirdaki).ToList();
            if (bu.Count == 0) break;
            float y = alan.Top + ustPay + (s * (satirEn + 26f)), y0 = y, h = satirEn;
            // ZdenY is the same for every panel in a row, which keeps the depth axes aligned.
            float ZdenY(double z) => y0 + (float)((z - ust) / (alt - ust) * h);
            // The 18 px gaps come out of the width first. The rest is shared by weight: weights 1,
            // 1, 0.5 over 500 px give 200, 200 and 100.
            float agir = bu.Sum(p => p.Agirlik), gen2 = Math.Max(60f, gen - (18f * (bu.Count - 1)));
            // Ortak cetvel: z ekseni başlığı ve derinlik etiketleri
            g.DrawString(OrtakDil.Metin(sahne.BaslikY), govde, metin, alan.Left + 2f, y0 - 30f);
            SizeF onay = g.MeasureString(StringTable.k(), govde);
            float h2 = onay.Height;
            float zetki = ((float)(ds / (alt - ust) * h));
            // Depth labels are thinned so they cannot overlap. With 13 px text and 5 px per step,
            // only every third label is drawn.
            int seyrek = zetki > 0f ? Math.Max(1, (int)Math.Ceiling((h2 + 2f) / zetki)) : 1;
            int sira = 0;
            // The loop starts at the first multiple of ds at or after ust. The 1e-9 tolerance
            // keeps the last tick when repeated addition lands just past alt.
            for (double d = Math.Ceiling(ust / ds) * ds; d <= alt + 1e-9; d += ds, sira++)
            {
                if (sira % seyrek != 0) continue;
                float d2 = ZdenY(d);
                string etiket = FormatTick(d, ds);
                SizeF etiketBoyut = g.MeasureString(etiket, govde);
                g.DrawString(etiket, govde, soluk, alan.Left + 52f - 6f - etiketBoyut.Width, d2 - (etiketBoyut.Height / 2f));
            }

            float x = alan.Left + 52f;
            foreach (Panel p in bu)
            {
                float gin = gen2 * p.Agirlik / agir;
                RectangleF panelAlani = new(x, y0, gin, h);
                // Seri değerleri panelin kendi x ekseninde ölçeklenir
                // (0-600 kPa, 0-10 cm/s vb.)
                double rs = double.MaxValue, rb = double.MinValue;
                foreach (Seri s2 in p.Seriler)
                    foreach ((double a, double _) in s2.Noktalar)
                        if (!double.IsNaN(a) && !double.IsInfinity(a)) { rs = Math.Min(rs, a); rb = Math.Max(rb, a); }
                // Vertical reference lines widen the x range, so they stay visible when XMin and
                // XMax are unset.
                foreach (DikeyCizgi d in p.Dikeyler) { rs = Math.Min(rs, d.X); rb = Math.Max(rb, d.X); }
                // If there are no finite x values and no vertical lines, the range falls back to
                // 0..1.
                if (rs == double.MaxValue) { rs = 0; rb = 1; }
                if (p.XMin is { } xmA) rs = xmA; else rs = Math.Min(0, rs);
                // The 5% headroom is added only when XMax is unset: 0..600 becomes 0..630.
                if (p.XMax is { } xmB) rb = xmB; else rb = rb + ((rb - rs) * 0.05);
                if (rb - rs < 1e-12) rb = rs + 1d;
                float XdenPx(double deger) => panelAlani.Left + (float)((deger - rs) / (rb - rs) * panelAlani.Width);
                // Panels narrower than 220 px aim at fewer value ticks.
                double dr = NiceTickStep(rb - rs, gin < 220f ? 3 : 4);
                float dg = 0f;
                for (double v = Math.Ceiling(rs / dr) * dr; v <= rb + 1e-9; v += dr)
                    dg = Math.Max(dg, g.MeasureString(FormatTick(v, dr), govde).Width);
                float da = ((float)(dr / (rb - rs) * panelAlani.Width));
                int daUy = da > 0f ? Math.Max(1, (int)Math.Ceiling((dg + 6f) / da)) : 1;
                // sira is reused from the depth loop and must be reset here.
                sira = 0;
                for (double v = Math.Ceiling(rs / dr) * dr; v <= rb + 1e-9; v += dr, sira++)
                {
                    float dv = XdenPx(v);
                    g.DrawLine(izgara, dv, panelAlani.Top, dv, panelAlani.Bottom);
                    // Every grid line is drawn, and only the labels are thinned.
                    if (sira % daUy != 0) continue;
                    string etiket = FormatTick(v, dr);
                    SizeF etiketBoyut = g.MeasureString(etiket, govde);
                    g.DrawString(etiket, govde, soluk, dv - (etiketBoyut.Width / 2f), panelAlani.Top - etiketBoyut.Height - 1f);
                }
                for (double d = Math.Ceiling(ust / ds) * ds; d <= alt + 1e-9; d += ds)
                    g.DrawLine(izgara, panelAlani.Left, ZdenY(d), panelAlani.Right, ZdenY(d));
                g.DrawRectangle(kalem, panelAlani.Left, panelAlani.Top, panelAlani.Width, panelAlani.Height);
                string pb = FitLabel(g, OrtakDil.Metin(p.Baslik), baslik, panelAlani.Width);
                SizeF pbBoyut = g.MeasureString(pb, baslik);
                g.DrawString(pb, baslik, metin, panelAlani.Left + (panelAlani.Width / 2f) - (pbBoyut.Width / 2f), panelAlani.Top - 30f);

                foreach (YatayCizgi t in sahne.Yataylar)
                {
                    // Lines outside the shared z range are skipped.
                    if (t.Z < ust || t.Z > alt) continue;
                    using Pen tp = new(t.Renk, 1f);
                    if (t.Kesikli)
                        tp.DashStyle =
                        System.Drawing.Drawing2D.DashStyle.Dash;
                    g.DrawLine(tp, panelAlani.Left, ZdenY(t.Z), panelAlani.Right, ZdenY(t.Z));
                    // Every panel draws the line, but only the first panel of a row carries its
                    // label.
                    if (p == bu[0] && !string.IsNullOrEmpty(t.Etiket))
                    {
                        using SolidBrush yaz = new(t.Renk);
                        g.DrawString(OrtakDil.Metin(t.Etiket), govde, yaz, panelAlani.Left + 3f, ZdenY(t.Z) - 14f);
                    }
                }
                foreach (DikeyCizgi d in p.Dikeyler)
                {
                    using Pen dp = new(d.Renk, 1.2f);
                    if (d.Kesikli)
                        dp.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                    g.DrawLine(dp, XdenPx(d.X), panelAlani.Top, XdenPx(d.X), panelAlani.Bottom);
                    if (!string.IsNullOrEmpty(d.Etiket))
                    {
                        using SolidBrush yaz = new(d.Renk);
                        g.DrawString(OrtakDil.Metin(d.Etiket), govde, yaz, XdenPx(d.X) + 2f, panelAlani.Bottom - 16f);
                    }
                }

                float ie = panelAlani.Top + 4f;
                // Series are clipped to the panel, so values outside a fixed XMin/XMax or
                // ZMin/ZMax do not spill onto neighbours. The clip is restored afterwards, so
                // legends and later panels draw unclipped.
                Region? klip = g.Clip;
                g.SetClip(panelAlani);
                foreach (Seri s2 in p.Seriler)
                {
                    if (s2.Noktalar.Count == 0) continue;
                    using Pen k = new(s2.Renk, s2.Kalinlik);
                    if (s2.Kesikli) k.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                    using SolidBrush sf = new(s2.Renk);
                    if (s2.YalnizNokta)
                    {
                        // Markers are at least 2 px across.
                        float yari = Math.Max(2f, s2.IsaretCapi) / 2f;
                        foreach ((double x2, double y2) in s2.Noktalar)
                        {
                            if (double.IsNaN(x2) || double.IsNaN(y2)) continue;
                            g.FillEllipse(sf, XdenPx(x2) - yari, ZdenY(y2) - yari, 2f * yari, 2f * yari);
                        }
                    }
                    else
                    {
                        List<PointF> tam = [];
                        void Yolla()
                        {
                            // A run of two or more points becomes a polyline. A lone point becomes
                            // a 3 px dot, so an isolated sample stays visible.
                            if (tam.Count >= 2) g.DrawLines(k, tam.ToArray()); else if (tam.Count == 1) g.FillEllipse(sf, tam[0].X - 1.5f, tam[0].Y - 1.5f, 3f, 3f);
                            tam.Clear();
                        }
                        PointF? son = null;
                        foreach ((double x2, double y2) in s2.Noktalar)
                        {
                            // A NaN or infinite x, or a NaN z, ends the current run. Gaps are
                            // never bridged, and son is cleared so no stair corner crosses a gap.
                            if (double.IsNaN(x2) || double.IsNaN(y2) || double.IsInfinity(x2)) { Yolla(); son = null; continue; }
                            PointF n = new(XdenPx(x2), ZdenY(y2));
                            // The corner sits at the new x and the previous z.
                            if (s2.Basamakli && son is { } c) tam.Add(new PointF(n.X, c.Y));
                            tam.Add(n);
                            son = n;
                        }
                        // The last run is flushed here, because it has no gap after it.
                        Yolla();
                    }
                }
                g.Clip = klip;
                // Only named series get a legend line. Lines are stacked from the top right, 13 px
                // apart.
                foreach (Seri s2 in p.Seriler)
                    if (!string.IsNullOrEmpty(s2.Ad))
                    {
                        using SolidBrush ad = new(s2.Renk);
                        string a = OrtakDil.Metin(s2.Ad);
                        SizeF adBoyut = g.MeasureString(a, govde);
                        g.DrawString(a, govde, ad, panelAlani.Right - adBoyut.Width - 4f, ie);
                        ie += 13f;
                    }
                // This 18 px step matches the gap taken off at the start of the row.
                x += gin + 18f;
            }
        }
    }

    // ═══════════════ YARDIMCI MODELLER ═══════════════

    /// <summary>Bir panelde çizilecek tek bir veri serisi ve görünüm ayarları.</summary>
    public sealed class Seri
    {
        /// <summary>Panelin sağ üstünde gösterilen açıklama — boşsa gösterilmez.</summary>
        public string Ad { get; init; } = string.Empty;
        /// <summary>(x, z) noktaları.</summary>
        public IReadOnlyList<(double X, double Y)> Noktalar { get; init; } = Array.Empty<(double, double)>();
        /// <summary>Serinin rengi (örnek: Qt mavi, Fs turuncu, Rf mor).</summary>
        public Color Renk { get; init; } = Color.FromArgb(28, 86, 148);
        /// <summary>Çizgi kesikli çizilir.</summary>
        public bool Kesikli { get; init; }
        /// <summary>Seri çizgi olmadan, yalnızca nokta olarak çizilir.</summary>
        public bool YalnizNokta { get; init; }
        /// <summary>Çizgi kalınlığı.</summary>
        public float Kalinlik { get; init; } = 1.6f;
        /// <summary>Yalnız nokta çiziminde noktaların çapı (en az 2).</summary>
        public float IsaretCapi { get; init; } = 6f;
        /// <summary>
        /// Basamaklı (merdiven) çizgi — ardışık noktalar eğik değil, önce yatay sonra dikey
        /// adımlarla birleştirilir.
        /// </summary>
        public bool Basamakli { get; init; }
    }

    /// <summary>Panel boyunca (z ekseni doğrultusunda) sabit bir x değerinde çizilen dikey çizgi.</summary>
    public sealed record DikeyCizgi(double X, Color Renk, string Etiket, bool Kesikli = true);
    /// <summary>Tüm panelleri boydan geçen yatay z çizgisi (örnek: z=0 ve z=-1 m).</summary>
    public sealed record YatayCizgi(double Z, Color Renk, string Etiket, bool Kesikli = true);

    /// <summary>Tek bir panel — seriler, dikey çizgiler ve x-ekseni uç değerleri.</summary>
    public sealed class Panel
    {
        /// <summary>İsteğe bağlı başlık (örnek: "Qt (kPa)").</summary>
        public string Baslik { get; init; } = string.Empty;
        /// <summary>1..N seri — renk ve kalınlıkları otomatik atanmaz (uygulayan belirler).</summary>
        public List<Seri> Seriler { get; } = [];
        /// <summary>Panelin üstüne çizilen dikey çizgiler.</summary>
        public List<DikeyCizgi> Dikeyler { get; } = [];
        /// <summary>Sabit x alt sınırı; <c>null</c> ise veriden (en fazla 0) alınır.</summary>
        public double? XMin { get; init; }
        /// <summary>Sabit x üst sınırı; <c>null</c> ise veri üst sınırına %5 pay eklenir.</summary>
        public double? XMax { get; init; }
        /// <summary>
        /// Panelin satırdaki toplam yatay genişlik içindeki payı (örnek: Rf paneli 0.5).
        /// Varsayılan 1 — tüm paneller eşit genişlikte.
        /// </summary>
        public float Agirlik { get; init; } = 1f;
    }

    /// <summary>Çizim için hazırlanmış paneller ve çizgiler — <see cref="CptProfilTuvali.SahneYukle"/> ile yüklenir.</summary>
    public sealed class Sahne
    {
        /// <summary>Sayfadaki CPT panelleri (Qc, Qt, Fs, Rf…).</summary>
        public List<Panel> Paneller { get; } = [];
        /// <summary>Paylaşılan z ekseni üzerine atanan yatay çizgiler.</summary>
        public List<YatayCizgi> Yataylar { get; } = [];
        /// <summary>Sayfanın en tepesindeki başlık (boş=gösterilmez).</summary>
        public string Baslik { get; set; } = string.Empty;
        /// <summary>Ortak cetvelin üstündeki birim yazısı.</summary>
        public string BaslikY { get; set; } = StringTable.X();
        /// <summary>Sabit z alt sınırı.</summary>
        public double? ZMin { get; set; }
        /// <summary>Sabit z üst sınırı.</summary>
        public double? ZMax { get; set; }

        /// <summary>En az bir panelde en az bir çizilecek nokta varsa <c>true</c>.</summary>
        public bool Dolu => Paneller.Any(p => p.Seriler.Any(s => s.Noktalar.Count > 0));
    }
}
