/*
 * Supplies a shared colour palette, font factories and pre-styled WinForms control builders, so
 * every form gets the same look from one place. UcBoyutTuvali is a custom-painted control that
 * projects a 3D scene's polygon faces to 2D with its own rotation math and fills them back to
 * front. Its camera state (azimuth, elevation, zoom, pan) lives in fields changed by mouse drags,
 * the wheel and the arrow keys. Every change calls Invalidate, and OnPaint redraws entirely from
 * the current state and the scene's bounding box.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using KazikTemelleri.Domain;

namespace KazikTemelleri.Ui;

/// <summary>Zemin sınıfına göre zemin rengi.</summary>
public static class Tema
{
    /// <summary>
    /// Each listed soil class gets a fixed muted background colour; any other enum value falls back
    /// to WhiteSmoke.
    /// </summary>
    public static Color ZeminRengi(ZeminSinifi s) => s switch
    {
        ZeminSinifi.Ya => Color.FromArgb(238, 226, 186),
        ZeminSinifi.Zb => Color.FromArgb(220, 220, 200),
        ZeminSinifi.Zc => Color.FromArgb(206, 216, 206),
        ZeminSinifi.Zd => Color.FromArgb(224, 214, 200),
        ZeminSinifi.Ze => Color.FromArgb(200, 200, 206),
        _ => Color.WhiteSmoke
    };

    // ---- Renk kimliği ----
    /// <summary>Arayüz yazı tipi ailesinin adı.</summary>
    public static string YaziTipi => QuadeLin.Ortak.OrtakDil.FormFontAdi();

    public static readonly Color Zemin = Color.FromArgb(247, 248, 250);
    public static readonly Color Yuzey = Color.White;
    public static readonly Color Cerceve = Color.FromArgb(214, 218, 224);
    public static readonly Color Vurgu = Color.FromArgb(28, 86, 148);
    public static readonly Color VurguAcik = Color.FromArgb(226, 236, 246);
    public static readonly Color Metin = Color.FromArgb(32, 36, 42);
    public static readonly Color SolukMetin = Color.FromArgb(118, 126, 136);
    public static readonly Color Uyari = Color.FromArgb(196, 76, 20);
    public static readonly Color Basari = Color.FromArgb(30, 120, 70);

    public static readonly Color TuvalZemin = Color.White;
    public static readonly Color IzgaraCizgi = Color.FromArgb(238, 240, 243);
    public static readonly Color CizimAltlik = Color.FromArgb(203, 206, 211);
    public static readonly Color CizimSecili = Color.FromArgb(232, 124, 24);
    public static readonly Color AlanCizgi = Color.FromArgb(28, 86, 148);
    /// <summary>
    /// Same RGB as AlanCizgi but with alpha 24 out of 255, so filled areas stay translucent and the
    /// grid and lines beneath remain visible.
    /// </summary>
    public static readonly Color AlanDolgu = Color.FromArgb(24, 28, 86, 148);
    public static readonly Color KullanilabilirCizgi = Color.FromArgb(150, 155, 162);
    public static readonly Color Kazik = Color.FromArgb(40, 100, 160);
    public static readonly Color KazikSecili = Color.FromArgb(206, 44, 44);
    public static readonly Color ElleTasinan = Color.FromArgb(150, 60, 160);
    public static readonly Color YasakNokta = Color.FromArgb(180, 60, 60);
    public static readonly Color KesitSu = Color.FromArgb(40, 110, 190);

    // ---- Fontlar ----
    public static Font Govde(float boyut = 9f) => new(ahl.akr.K(), boyut);
    /// <summary>
    /// Like Govde, Baslik and Sabit construct a new Font on every call, so each caller receives its
    /// own instance.
    /// </summary>
    public static Font Baslik(float boyut = 9f) => new(ahl.akr.fS(), boyut);
    public static Font Sabit(float boyut = 8.5f) => new(ahl.akr.HN(), boyut);

    /// <summary>Genel metin yazısı (9.5 pt).</summary>
    public static readonly Font Normal = Govde(9.5f);
    /// <summary>Küçük notlar, sapma durum satırı (8.5 pt).</summary>
    public static readonly Font Kucuk = Govde(8.5f);

    /// <summary>
    /// Heading label that sizes to its text, in the accent colour, with 8 px above and 4 px below
    /// to separate sections.
    /// </summary>
    public static Label BaslikYazisi(string metin, float boyut = 10f) => new()
    {
        Text = metin, Font = Baslik(boyut), ForeColor = Vurgu,
        AutoSize = true, Margin = new Padding(0, 8, 0, 4)
    };

    public static Label Aciklama(string metin)
    {
        // AutoSize is off and the label is docked to the top, so its width comes from the parent;
        // 32 px is only the starting height until AciklamaOlcer measures the text.
        var a = new Label { Text = metin, Font = Govde(8.25f), ForeColor = SolukMetin,
            AutoSize = false, Height = 32, Dock = DockStyle.Top, Margin = new Padding(0, 0, 0, 6) };
        AciklamaOlcer(a);
        return a;
    }

    /// <summary>
    /// Etiket genişliği değişince (SizeChanged) ve metin değişince yükseklik
    /// genişliğe sarılmış metne göre yeniden ölçülür — ucu kırpılmaz.
    /// </summary>
    public static void AciklamaOlcer(params Label[] etiketler)
    {
        foreach (var b in etiketler)
        {
            // g is captured per label and remembers the last width measured. Setting Height inside
            // Olc raises SizeChanged again, but the width is unchanged, so no second measurement
            // or loop follows.
            int g = -1;
            b.SizeChanged += (_, _) => { if (b.Width != g) { g = b.Width; Olc(); } };
            // A text change always remeasures, because the wrapped height can change while the
            // width stays the same.
            b.TextChanged += (_, _) => Olc();

            void Olc()
            {
                // Below 40 px of width, or with empty text, nothing is measured and the previous
                // height is kept.
                if (b.Width < 40 || string.IsNullOrEmpty(b.Text)) return;
                // Measures word-wrapped text within the width minus horizontal padding, with
                // unlimited height, then adds vertical padding plus 2. For example, three 15 px
                // lines with zero padding give 45 + 0 + 2 = 47.
                int h = TextRenderer.MeasureText(b.Text, b.Font,
                    new Size(b.Width - b.Padding.Horizontal, int.MaxValue),
                    TextFormatFlags.WordBreak).Height + b.Padding.Vertical + 2;
                h = Math.Max(16, h);
                // Height is reassigned only when it differs by more than 1 px, which avoids extra
                // layout passes from rounding jitter.
                if (Math.Abs(b.Height - h) > 1) b.Height = h;
            }
        }
    }

    public static Button Dugme(string metin, EventHandler? tiklama = null, int genislik = 170)
    {
        // UseVisualStyleBackColor is false so the flat BackColor is actually used; the button is
        // 28 px high with a configurable width.
        var b = new Button
        {
            Text = metin, Width = genislik, Height = 28,
            FlatStyle = FlatStyle.Flat, BackColor = Yuzey, ForeColor = Metin,
            Font = Govde(9f), Margin = new Padding(0, 2, 0, 2),
            UseVisualStyleBackColor = false
        };
        b.FlatAppearance.BorderColor = Cerceve;
        b.FlatAppearance.MouseOverBackColor = VurguAcik;
        // The click handler is attached only when one is given, so the button can be wired up
        // later.
        if (tiklama is not null) b.Click += tiklama;
        return b;
    }

    public static Button AnaDugme(string metin, EventHandler? tiklama = null, int genislik = 170)
    {
        // Built on Dugme, so size, margin and click wiring match the secondary button; only
        // colours, heading font and a lighter blue hover differ.
        var b = Dugme(metin, tiklama, genislik);
        b.BackColor = Vurgu;
        b.ForeColor = Color.White;
        b.Font = Baslik(9f);
        b.FlatAppearance.BorderColor = Vurgu;
        b.FlatAppearance.MouseOverBackColor = Color.FromArgb(38, 106, 176);
        return b;
    }

    /// <summary>
    /// Boyut alanları için NumericUpDown — odağa girince ya da tıklanınca
    /// metnin tamamı seçilir.
    /// </summary>
    public static NumericUpDown Sayi(double deger, double enAz, double enCok, int ondalik = 2,
                                     double adim = 0.1, int genislik = 90)
    {
        // Minimum and Maximum are set in the initializer before Value is assigned.
        var n = new NumericUpDown
        {
            DecimalPlaces = ondalik, Minimum = (decimal)enAz, Maximum = (decimal)enCok,
            Increment = (decimal)adim,
            Width = genislik, Font = Govde(9f), Margin = new Padding(0, 2, 0, 2)
        };
        // NumericUpDown rejects a Value outside Minimum..Maximum, so the input is clamped first;
        // for example, 12.5 with range 0..10 becomes 10.
        n.Value = (decimal)Math.Clamp(deger, enAz, enCok);
        n.Enter += (_, _) => n.Select(0, n.Text.Length);
        // Reselecting on click means typing after a mouse click replaces the whole value instead
        // of inserting at the caret.
        n.Click += (_, _) => { if (n.Text.Length > 0) n.Select(0, n.Text.Length); };
        return n;
    }

    public static FlowLayoutPanel EtiketliSatir(string etiket, Control c, int etiketGenislik = 150)
    {
        // WrapContents is false to keep label and control on one line. The label has a fixed
        // width, so stacked rows line their inputs up in one column.
        var satir = new FlowLayoutPanel { AutoSize = true, WrapContents = false, Margin = new Padding(0) };
        satir.Controls.Add(new Label { Text = etiket, Width = etiketGenislik, Height = 24,
            Font = Govde(9f), ForeColor = Metin, TextAlign = ContentAlignment.MiddleLeft,
            Margin = new Padding(0, 4, 4, 0) });
        satir.Controls.Add(c);
        return satir;
    }

    public static Panel YuzeyPaneli() => new() { Dock = DockStyle.Fill, BackColor = Yuzey,
        Padding = new Padding(10) };

    /// <summary>
    /// A 1 px line in the frame colour, docked to the top, used as a section separator.
    /// </summary>
    public static Control Ayirici() => new Panel { Height = 1, Dock = DockStyle.Top,
        BackColor = Cerceve, Margin = new Padding(0, 6, 0, 6) };

    public static Label Etiket(string metin) => new() { Text = metin, AutoSize = true, ForeColor = Metin,
        Font = Govde(9f), Margin = new Padding(6, 8, 2, 2) };

    public static TextBox Kutu(string deger = "", int genislik = 90) => new() { Text = deger, Width = genislik,
        Font = Govde(9f) };
}

/// <summary>
/// Üç boyutlu model tuvali: sol sürükleme = döndür, sağ sürükleme = öteleme,
/// tekerlek = yakınlaştır. Odak alınabilir; ok tuşları kamerayı döndürür.
/// Yüzler derinliğe göre sıralanıp düz boyanır — 3B kütüphane yok.
/// </summary>
public sealed class UcBoyutTuvali : Control
{
    private Plan.UcBoyutSahnesi? sahne;
    /// <summary>
    /// Initial camera: azimuth -35°, elevation 22°, zoom 1. Sifirla restores exactly these values,
    /// so the two places must be kept the same.
    /// </summary>
    private double azimut = -35, elevasyon = 22, olcek = 1;
    private float otelemeX, otelemeY;
    private Point baslangic;
    /// <summary>
    /// Drag flags are set by button in OnMouseDown and both cleared in OnMouseUp.
    /// </summary>
    private bool dondurme, otele;

    public UcBoyutTuvali()
    {
        // All drawing happens in OnPaint into a double buffer to avoid flicker. ResizeRedraw is
        // needed because layout and scale depend on Width and Height.
        SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw
               | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
        BackColor = Tema.TuvalZemin;
        // TabStop lets the control take focus so it can receive the arrow keys.
        TabStop = true;
    }

    public Plan.UcBoyutSahnesi? Sahne
    {
        get => sahne;
        set { sahne = value; Invalidate(); }
    }

    public void Sifirla()
    {
        azimut = -35; elevasyon = 22; olcek = 1; otelemeX = otelemeY = 0; Invalidate();
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        // Focus is taken on any click so later key presses reach this control.
        Focus();
        baslangic = e.Location;
        // Buttons other than left and right set neither flag, so dragging with them does nothing.
        if (e.Button == System.Windows.Forms.MouseButtons.Left) dondurme = true;
        else if (e.Button == System.Windows.Forms.MouseButtons.Right) otele = true;
        base.OnMouseDown(e);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        dondurme = otele = false;
        base.OnMouseUp(e);
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        if (dondurme)
        {
            // Movement is incremental: the delta since the previous event is applied, then
            // baslangic is updated. Azimuth turns 0.5° per pixel with no bound; dragging 20 px
            // right adds 10°.
            azimut += (e.X - baslangic.X) * 0.5;
            // Elevation moves 0.4° per pixel and is clamped to ±89 so the camera never reaches
            // straight up or down.
            elevasyon = Math.Clamp(elevasyon + (e.Y - baslangic.Y) * 0.4, -89, 89);
            baslangic = e.Location;
            Invalidate();
        }
        else if (otele)
        {
            // Pan is in screen pixels and is added after scaling in Izdus, so it is independent of
            // zoom.
            otelemeX += e.X - baslangic.X;
            otelemeY += e.Y - baslangic.Y;
            baslangic = e.Location;
            Invalidate();
        }
        base.OnMouseMove(e);
    }

    protected override void OnMouseWheel(MouseEventArgs e)
    {
        // Only the sign of Delta matters; each notch multiplies or divides by 1.12, kept within
        // 0.15..12. Three forward notches from 1 give about 1.405.
        olcek = Math.Clamp(olcek * (e.Delta > 0 ? 1.12 : 1 / 1.12), 0.15, 12);
        Invalidate();
        base.OnMouseWheel(e);
    }

    // --- Klavye kamera döndürme (WinForms'ta OK tuşları varsayılan olarak
    //     odaktan çıkarır — IsInputKey onları kontrole ulaştırır) ---
    protected override bool IsInputKey(Keys k)
        => k is Keys.Left or Keys.Right or Keys.Up or Keys.Down || base.IsInputKey(k);

    protected override void OnKeyDown(KeyEventArgs e)
    {
        switch (e.KeyCode)
        {
            // Arrow keys turn azimuth by 5° and elevation by 4°, with the same ±89 clamp as the
            // mouse. Other keys go to the base class and skip the repaint.
            case Keys.Left: azimut -= 5; break;
            case Keys.Right: azimut += 5; break;
            case Keys.Up: elevasyon = Math.Clamp(elevasyon + 4, -89, 89); break;
            case Keys.Down: elevasyon = Math.Clamp(elevasyon - 4, -89, 89); break;
            default: base.OnKeyDown(e); return;
        }
        Invalidate();
        e.Handled = true;
    }

    /// <summary>Dünya noktasını ekran iz düşümüne çevirir (derinlik döndürme).</summary>
    private (float X, float Y, double Derinlik) Izdus(Plan.Nk3 p, Plan.Nk3 merkez, double olcekEkran,
                                                       float ox, float oy)
    {
        // Converts the camera angles from degrees to radians for the trigonometric functions.
        double a = azimut * Math.PI / 180, e = elevasyon * Math.PI / 180;
        double ca = Math.Cos(a), sa = Math.Sin(a), ce = Math.Cos(e), se = Math.Sin(e);
        // Coordinates are taken relative to merkez so rotation pivots around the scene's
        // bounding-box centre.
        double x = p.X - merkez.X, y = p.Y - merkez.Y, z = p.Z - merkez.Z;
        double x1 = x * ca - y * sa, y1 = x * sa + y * ca;   // alternatif ekran (azimut)
        // With azimut 0 and elevasyon 0, y2 = -z and z2 = y. Higher Z therefore plots upward
        // (smaller screen Y), and depth equals Y.
        double y2 = y1 * se - z * ce, z2 = y1 * ce + z * se; // yükseklik açısı
        // Ekran Y'si aşağı doğrular; derinlik = kameradan uzaklık.
        return ((float)(ox + x1 * olcekEkran + otelemeX),
                (float)(oy + y2 * olcekEkran + otelemeY),
                z2);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        Graphics g = e.Graphics;
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        g.Clear(Tema.TuvalZemin);
        using var siyah = new SolidBrush(Tema.Metin);
        using var soluk = new SolidBrush(Tema.SolukMetin);

        if (sahne is null || !sahne.Var)
        {
            g.DrawString(QuadeLin.Ortak.OrtakDil.Metin(ahl.akr.Ln()), Tema.Normal, siyah,
                20, 20);
            return;
        }
        // The bounding box supplies the centre for rotation and the largest extent for fitting the
        // scene.
        var (min, max) = sahne.Kutu();
        var merkez = new Plan.Nk3((min.X + max.X) / 2, (min.Y + max.Y) / 2, (min.Z + max.Z) / 2);
        // The largest extent is floored at 1e-6, so a flat or single-point scene never divides by
        // zero.
        double en = Math.Max(1e-6, Math.Max(max.X - min.X, Math.Max(max.Y - min.Y, max.Z - min.Z)));
        // Fits the largest extent into 62% of the smaller of the width and the height minus the 60
        // px bottom strip, times user zoom. For an 800×660 control with en 20: 600 × 0.62 / 20 =
        // 18.6 px per unit.
        double olcekEkran = olcek * Math.Min(Width, Height - 60) * 0.62 / en;
        var (ox, oy) = (Width / 2f, (Height - 60) / 2f);

        var izdusler = new List<(double Derinlik, PointF[] P, Color Renk)>(sahne.Yuzler.Count);
        foreach (var yuz in sahne.Yuzler)
        {
            int k = yuz.Koseler.Length;
            // Faces with fewer than three corners are skipped because they cannot form a fillable
            // polygon.
            if (k < 3) continue;
            var pts = new PointF[k];
            // A face's depth is the mean of its corner depths; the sort uses that value.
            double orta = 0;
            for (int i = 0; i < k; i++)
            {
                var (px, py, d) = Izdus(yuz.Koseler[i], merkez, olcekEkran, ox, oy);
                pts[i] = new PointF(px, py);
                orta += d;
            }
            izdusler.Add((orta / k, pts, Color.FromArgb(yuz.R, yuz.G, yuz.B)));
        }
        // Ressam algoritması: derinliği büyük (arkadaki) yüz önce — büyükten küçüğe.
        izdusler.Sort((p, q) => q.Derinlik.CompareTo(p.Derinlik));
        // Faces are filled only, with no outlines, and each brush is disposed after its face.
        foreach (var yuz in izdusler)
        {
            var pts = yuz.P;
            using var doldur = new SolidBrush(yuz.Renk);
            g.FillPolygon(doldur, pts);
        }

        // Renk lejandı ve ölçek aralığı — sağ üst.
        int lx = Width - 16 - 90, ly = 30;
        // 140 one-pixel rows 16 px wide. Row 0 passes 1 and row 139 passes 0, so the top of the
        // bar matches the SkalaEnCok label drawn beside it.
        for (int i = 0; i < 140; i++)
        {
            var (r, gr, b) = KazikTemelleri.Cizim.RadyeHarita.OturmaRenkRgb(1 - i / 139.0, 20);
            using var pen = new Pen(Color.FromArgb(r, gr, b));
            g.DrawLine(pen, lx, ly + i, lx + 16, ly + i);
        }
        g.DrawString(sahne.SkalaEnCok.ToString(ahl.akr.Bi()), Tema.Kucuk, siyah, lx + 16 + 4, ly - 6);
        g.DrawString(sahne.SkalaEnAz.ToString(ahl.akr.Bi()), Tema.Kucuk, siyah, lx + 16 + 4, ly + 140 - 10);
        g.DrawString(QuadeLin.Ortak.OrtakDil.Metin(sahne.SkalaAdi), Tema.Kucuk, siyah, lx - 30, ly + 140 + 6);

        // Alt şerit: sonuç özeti + sapma + aralık.
        int yatayY = Height - 72;
        using (var cizgi = new Pen(Tema.Cerceve))
            g.DrawLine(cizgi, 0, yatayY - 6, Width, yatayY - 6);
        g.DrawString(QuadeLin.Ortak.OrtakDil.Metin(ahl.akr.LO()), Tema.Kucuk, soluk,
            new RectangleF(8, yatayY - 2, Width - 16, 40));
        // The deviation row is drawn only when SapmaSerhi has text, otherwise its space stays
        // blank.
        if (!string.IsNullOrEmpty(sahne.SapmaSerhi))
            g.DrawString(QuadeLin.Ortak.OrtakDil.Metin(sahne.SapmaSerhi), Tema.Kucuk, soluk,
                new RectangleF(8, yatayY + 24, Width - 16, 28));
        // The last row joins fixed text pieces with the scene's horizontal and vertical scale
        // values, each formatted with the same format argument.
        g.DrawString(QuadeLin.Ortak.OrtakDil.Metin($"{ahl.akr.Lo()}{sahne.YatayOlcek.ToString(ahl.akr.BM())}" +
                                                       $"{ahl.akr.LP()}{ahl.akr.gm()}{sahne.DuseyOlcek.ToString(ahl.akr.BM())}" +
                                                       $"{ahl.akr.Lp()}{ahl.akr.LQ()}"), Tema.Kucuk, soluk, 8, yatayY + 52);
    }
}
