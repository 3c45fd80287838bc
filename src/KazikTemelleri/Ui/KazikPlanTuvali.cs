/*
 * Draws a pile layout plan on a WinForms panel and turns mouse and keyboard input into edits on a
 * bound KazikPlanDurumu. That object holds the project model, the selections, the hand drawing and
 * the undo history. Every conversion between screen and world coordinates goes through one
 * GorunumDonusumu, which wheel zoom, panning, resizing and fit-to-window all change. Mouse down
 * picks an action from the button and Kip, mouse move continues the pan, pile drag or box
 * selection begun there, and mouse up finishes it. After each change the control repaints and
 * raises ModelDegisti, SecimDegisti or DurumMetni so the host can refresh. Until Bagla is called,
 * painting and most input do nothing beyond clearing the panel.
 */
using KazikTemelleri.Domain;
using KazikTemelleri.Plan;
using KazikTemelleri.Proje;

namespace KazikTemelleri.Ui;

/// <summary>
/// Kazık planı tuvali. El çizimi: çizim kipi açıkken fareyle köşe noktaları girilir, çift tık veya
/// Enter ile kapanır. Kazıklar eklenir, seçilir, sürüklenir ve silinir. Veri yalnız durumun üzerinden okunur.
/// </summary>
public sealed class KazikPlanTuvali : Panel
{
    /// <summary>
    /// Null until Bagla is called; OnPaint and the mouse and key handlers return early while it is
    /// null.
    /// </summary>
    private KazikPlanDurumu? durum;
    /// <summary>
    /// The single view transform shared by painting, hit tests, zoom and pan; its size must match
    /// the panel for conversions to line up.
    /// </summary>
    private readonly GorunumDonusumu donusum = new();
    /// <summary>
    /// Bagla sets this so the first paint after binding fits the view, using the panel's size at
    /// paint time.
    /// </summary>
    private bool ilkCizim = true;

    // Gezinme
    private Point kaydirmaSon;
    /// <summary>
    /// True only while the middle button is held; the move handler then pans on every mouse move.
    /// </summary>
    private bool kaydiriyor;
    /// <summary>
    /// Set on right button down; a right press becomes a pan once the pointer moves more than 4
    /// pixels, otherwise mouse up treats it as a click.
    /// </summary>
    private bool sagTikliyor;
    /// <summary>
    /// Screen point of the right press, compared against the pointer in mouse move and mouse up to
    /// tell a click from a drag.
    /// </summary>
    private Point sagTiklamaBasi;

    // Kutu ile seçim
    private bool kutuSeciliyor;
    private Point kutuBasi;
    private Point kutuSonu;

    // Kazık sürükleme
    private bool surukleniyor;
    /// <summary>
    /// World position where the last drag step was accepted; each new delta is measured from here,
    /// so refused steps do not advance it.
    /// </summary>
    private Nk surukleSon;
    /// <summary>
    /// Turns true at the first applied step of a drag, so one snapshot is taken per drag and mouse
    /// up raises ModelDegisti only if something moved.
    /// </summary>
    private bool surukleemedi;

    /// <summary>
    /// World position of the pointer from the last mouse move; the hand-drawing preview draws its
    /// dotted rubber-band line to it.
    /// </summary>
    private Nk sonImlec;

    public event EventHandler? ModelDegisti;
    public event EventHandler? SecimDegisti;
    public event EventHandler? KipDegisti;
    public event EventHandler<int>? KenarSecildi;
    public event EventHandler<string>? DurumMetni;
    /// <summary>
    /// Carries the reason text when adding, moving or closing is refused.
    /// </summary>
    public event EventHandler<string>? HareketEngellendi;
    /// <summary>El çizimi kapatılınca veya iptal edilince.</summary>
    public event EventHandler? CizimBitti;

    /// <summary>Izgara çizgileri (varsayılan açık).</summary>
    public bool IzgaraGoster { get; set; } = true;

    /// <summary>Kazık numaraları (varsayılan açık).</summary>
    public bool NumaraGoster { get; set; } = true;

    private TuvalKipi kip;

    /// <summary>Çalışma kipi. İmleç kipe göre değişir.</summary>
    public TuvalKipi Kip
    {
        get { return kip; }
        set
        {
            // There is no equality check, so assigning the current mode again still raises
            // KipDegisti and repaints.
            kip = value;
            Cursor =
                value == TuvalKipi.CizgiSec || value == TuvalKipi.KenarSec ? Cursors.Hand
                : value == TuvalKipi.KazikEkle || value == TuvalKipi.ElleCiz ? Cursors.Cross
                : Cursors.Default;
            KipDegisti?.Invoke(this, EventArgs.Empty);
            Invalidate();
        }
    }

    public KazikPlanTuvali()
    {
        SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
            | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        BackColor = Tema.TuvalZemin;
        TabStop = true;
        // Keeps the transform's size in step with the panel so conversions and the grid use the
        // current client size.
        Resize += (_, _) => { donusum.BoyutAyarla(Width, Height); Invalidate(); };
    }

    public void Bagla(KazikPlanDurumu durum)
    {
        this.durum = durum;
        ilkCizim = true;
        Invalidate();
    }

    public void PencereyeSigdir()
    {
        if (durum == null) return;
        // Refreshes the size first so the fit uses the panel's present dimensions.
        donusum.BoyutAyarla(Width, Height);
        double minX, minY, maxX, maxY;
        // Bounds are taken from the area if one exists, else from the free drawing lines, else a
        // fixed box.
        if (durum.Proje.Alan.Var)
        {
            (minX, minY, maxX, maxY) = durum.Proje.Alan.Kutu();
        }
        else if (durum.CizimDogrulari.Count > 0)
        {
            // Each extent scans both ends of every line; for lines (0,0)-(4,2) and (1,5)-(3,-1), x
            // spans 0..4 and y spans -1..5.
            minX = durum.CizimDogrulari.Min(d => Math.Min(d.A.X, d.B.X));
            maxX = durum.CizimDogrulari.Max(d => Math.Max(d.A.X, d.B.X));
            minY = durum.CizimDogrulari.Min(d => Math.Min(d.A.Y, d.B.Y));
            maxY = durum.CizimDogrulari.Max(d => Math.Max(d.A.Y, d.B.Y));
        }
        else { minX = -2; minY = -2; maxX = 14; maxY = 10; }
        // 30 is passed as the margin argument around the chosen bounds.
        donusum.Sigdir(minX, minY, maxX, maxY, 30);
        Invalidate();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        Graphics g = e.Graphics;
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        g.Clear(Tema.TuvalZemin);
        if (durum == null) return;
        // Runs once after Bagla; PencereyeSigdir calls Invalidate, which schedules one more paint.
        if (ilkCizim) { ilkCizim = false; PencereyeSigdir(); }

        KazikProjeModeli m = durum.Proje;

        if (IzgaraGoster) IzgaraCiz(g);

        // Serbest çizim doğruları
        if (durum.CizimDogrulari.Count > 0)
        {
            using Pen cizgi = new(Tema.CizimAltlik, 1f);
            using Pen secRenk = new(Tema.CizimSecili, 2.4f);
            // Indexed loop because SeciliDogrular stores line indices, not line objects.
            for (int i = 0; i < durum.CizimDogrulari.Count; i++)
            {
                Dogru d = durum.CizimDogrulari[i];
                PointF p1 = Ekrana(d.A); PointF p2 = Ekrana(d.B);
                g.DrawLine(durum.SeciliDogrular.Contains(i) ? secRenk : cizgi, p1.X, p1.Y, p2.X, p2.Y);
            }
        }

        PointF[]? alanPoint = null;
        if (m.Alan.Var)
        {
            alanPoint = m.Alan.Koseler.Select(Ekrana).ToArray();
            using SolidBrush alanDolgu = new(Tema.AlanDolgu);
            using Pen alanSinir = new(Tema.AlanCizgi, 2f);
            g.FillPolygon(alanDolgu, alanPoint);
            g.DrawPolygon(alanSinir, alanPoint);
            // İç boşluk — zemin rengiyle boyanır
            List<Nk> ic = m.Alan.IcBoslukKoseleri();
            // Filling the inner hole with BackColor over the area fill makes it appear cut out;
            // its outline is then drawn with the area pen.
            if (ic.Count >= 3)
            {
                PointF[] icPoint = ic.Select(Ekrana).ToArray();
                using SolidBrush bosluk = new(BackColor);
                g.FillPolygon(bosluk, icPoint);
                g.DrawPolygon(alanSinir, icPoint);
            }
        }

        // Radye kademeleri: taralı çokgen ve etiket
        if (m.RadyeKademeleri.Count > 0)
        {
            using Pen kademe = new(Tema.Uyari, 1.6f);
            using Pen firin = new(Color.FromArgb(150, Tema.Uyari), 1f);
            using SolidBrush kademeYazi = new(Tema.Uyari);
            // Only steps with Var set are drawn; Tarama returns hatch segments for spacing 0.3,
            // and the label sits 2 pixels inside the top-left of the polygon's screen bounds.
            foreach (RadyeKademesi kd in m.RadyeKademeleri.Where(kd => kd.Var))
            {
                PointF[] kp = kd.Koseler.Select(Ekrana).ToArray();
                foreach ((Nk x1, Nk x2) in KazikTemelleri.Hesap.RadyeKademeHesabi.Tarama(kd.Koseler, 0.3))
                {
                    PointF a1 = Ekrana(x1); PointF a2 = Ekrana(x2);
                    g.DrawLine(firin, a1.X, a1.Y, a2.X, a2.Y);
                }
                g.DrawPolygon(kademe, kp);
                float ex = kp.Min(p => p.X), ey = kp.Min(p => p.Y);
                g.DrawString(KazikTemelleri.Hesap.RadyeKademeHesabi.Etiket(kd, m.RadyeKalinlikM), Tema.Kucuk, kademeYazi, ex + 2, ey + 2);
            }
        }

        // Halka yerleşim kuralının halkaları ve merkez işareti
        if (m.Kural.Tip == KazikYerlesimTipi.Halka)
        {
            // Rings are centred on HalkaMerkezi of the area; radii at or below 1e-9 are skipped,
            // and a 12-pixel cross marks the centre.
            PointF merkez = Ekrana(KazikYerlesim.HalkaMerkezi(m.Alan));
            using Pen yol = new(Tema.KullanilabilirCizgi, 1f) { DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot };
            foreach (KazikHalkasi h in m.Kural.Halkalar.Where(h => h.YaricapM > 1e-9))
            {
                // Converts the ring radius from metres to pixels so the circle scales with zoom.
                float ekranYaricap = (float)donusum.MetrePiksel(h.YaricapM);
                g.DrawEllipse(yol, merkez.X - ekranYaricap, merkez.Y - ekranYaricap,
                    2 * ekranYaricap, 2 * ekranYaricap);
            }
            g.DrawLine(yol, merkez.X - 6, merkez.Y, merkez.X + 6, merkez.Y);
            g.DrawLine(yol, merkez.X, merkez.Y - 6, merkez.X, merkez.Y + 6);
        }

        // Kullanılabilir alan (kenar boşluğu sonrası)
        if (durum.KullanilabilirAlan.Count >= 3)
        {
            using Pen kullanilabilir = new(Tema.KullanilabilirCizgi, 1f) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash };
            // Drawn dashed, and only when the usable polygon has at least three corners.
            g.DrawPolygon(kullanilabilir, durum.KullanilabilirAlan.Select(Ekrana).ToArray());
        }

        // Yasak noktalar
        using (Pen yasak = new(Tema.YasakNokta, 1.5f))
        {
            foreach (Nk yn in m.Kural.YasakNoktalar)
            {
                PointF pt = Ekrana(yn);
                // Forbidden points are drawn as a fixed 10-pixel X, independent of zoom.
                g.DrawLine(yasak, pt.X - 5, pt.Y - 5, pt.X + 5, pt.Y + 5);
                g.DrawLine(yasak, pt.X - 5, pt.Y + 5, pt.X + 5, pt.Y - 5);
            }
        }

        using SolidBrush yazi = new(Tema.SolukMetin);

        // Kazıklar
        foreach (KazikYeri kz in m.Kaziklar)
        {
            PointF ek = Ekrana(kz.Nokta);
            // A pile's screen radius is half its diameter converted to pixels; colour priority is
            // selected, then manually moved, then normal, with a fill at alpha 70.
            float yaricap = (float)donusum.MetrePiksel(kz.CapM / 2.0);
            Color gövde = durum.SeciliKaziklar.Contains(kz.No) ? Tema.KazikSecili
                : kz.ElleTasindi ? Tema.ElleTasinan : Tema.Kazik;
            using (SolidBrush dolgu = new(Color.FromArgb(70, gövde)))
            using (Pen cerceve = new(gövde, 1.6f))
            {
                g.FillEllipse(dolgu, ek.X - yaricap, ek.Y - yaricap, 2 * yaricap, 2 * yaricap);
                g.DrawEllipse(cerceve, ek.X - yaricap, ek.Y - yaricap, 2 * yaricap, 2 * yaricap);
                // Labels appear only when Olcek exceeds 8, so they are hidden when zoomed out.
                if (NumaraGoster && donusum.Olcek > 8) g.DrawString("K" + kz.No, Tema.Kucuk, yazi, ek.X + yaricap + 2, ek.Y - 7);
            }
        }

        // Rijit inklüzyonlar (kesikli daire — kazıktan farklı stil)
        if (m.Inkluzyonlar.Count > 0)
        {
            using Pen kilit = new(Tema.SolukMetin, 1.4f) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash };
            foreach (RijitInkluzyon ri in m.Inkluzyonlar)
            {
                // Inclusions are drawn as unfilled dashed circles with an İ label, under the same
                // zoom rule as pile labels.
                PointF rp = Ekrana(new Nk(ri.X, ri.Y));
                float rr = (float)donusum.MetrePiksel(ri.CapM / 2.0);
                g.DrawEllipse(kilit, rp.X - rr, rp.Y - rr, 2 * rr, 2 * rr);
                if (NumaraGoster && donusum.Olcek > 8) g.DrawString("İ" + ri.No, Tema.Kucuk, yazi, rp.X + rr + 2, rp.Y - 7);
            }
        }

        // El çizimi önizleme (henüz kapatılmamış noktalar + son nokta imleç takipli)
        if (kip == TuvalKipi.ElleCiz && durum.Cizim.Adet > 0)
        {
            using Pen onizleme = new(Tema.Uyari, 2f) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash };
            // Drawn only in ElleCiz mode with at least one point; a polyline needs two points, the
            // dotted line to the pointer needs only one.
            PointF[] p1 = durum.Cizim.Noktalar.Select(Ekrana).ToArray();
            if (p1.Length >= 2) g.DrawLines(onizleme, p1);
            using Pen imlecCizgi = new(Tema.Uyari, 1f) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dot };
            g.DrawLine(imlecCizgi, p1[p1.Length - 1], Ekrana(sonImlec));
            using SolidBrush dugum = new(Tema.Uyari);
            foreach (PointF pt in p1) g.FillEllipse(dugum, pt.X - 3, pt.Y - 3, 6, 6);
        }

        // Seçim kutusu
        if (kutuSeciliyor)
        {
            using Pen kutu = new(Tema.Vurgu, 1f) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash };
            // Normalises the corner so dragging left or upward still gives a positive width and
            // height.
            int bx = Math.Min(kutuBasi.X, kutuSonu.X), by = Math.Min(kutuBasi.Y, kutuSonu.Y);
            g.DrawRectangle(kutu, bx, by, Math.Abs(kutuSonu.X - kutuBasi.X), Math.Abs(kutuSonu.Y - kutuBasi.Y));
        }
    }

    private void IzgaraCiz(Graphics g)
    {
        // IzgaraAraligi(45) supplies the grid step in world units for the current zoom.
        double adim = donusum.IzgaraAraligi(45);
        using var kalem = new Pen(Tema.IzgaraCizgi, 1f);
        Nk devretApexol = donusum.Dunyaya(0, Height);
        Nk sagAlt = donusum.Dunyaya(Width, 0);
        // Starting at floor(x / adim) * adim keeps lines on multiples of the step; with adim 5 and
        // a corner at -7.3 the first line is at -10, and no lines are drawn if the start exceeds
        // the far corner.
        for (double x = Math.Floor(devretApexol.X / adim) * adim; x <= sagAlt.X; x += adim)
        {
            double ex = donusum.Ekrana(x, 0).Item1;
            g.DrawLine(kalem, (float)ex, 0, (float)ex, Height);
        }
        for (double y = Math.Floor(devretApexol.Y / adim) * adim; y <= sagAlt.Y; y += adim)
        {
            double ey = donusum.Ekrana(0, y).Item2;
            g.DrawLine(kalem, 0, (float)ey, Width, (float)ey);
        }
    }

    /// <summary>
    /// Converts one world point to a float screen point for the GDI+ calls.
    /// </summary>
    private PointF Ekrana(Nk n)
    {
        (double ux, double uy) = donusum.Ekrana(n);
        return new PointF((float)ux, (float)uy);
    }

    protected override void OnMouseWheel(MouseEventArgs e)
    {
        base.OnMouseWheel(e);
        donusum.BoyutAyarla(Width, Height);
        // Each notch scales by 1.2 inward or 1/1.2 (about 0.833) outward around the pointer.
        donusum.Yakinlastir(e.X, e.Y, e.Delta > 0 ? 1.2 : 1 / 1.2);
        Invalidate();
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);
        // Takes keyboard focus so the shortcuts in OnKeyDown reach this control after a click.
        Focus();
        if (durum == null) return;
        // Recorded for every button because a right press can turn into a pan later.
        kaydirmaSon = e.Location;

        if (e.Button == MouseButtons.Middle)
        {
            kaydiriyor = true;
            Cursor = Cursors.SizeAll;
            return;
        }
        // A right press does nothing yet; mouse up decides between deletion or point removal and a
        // pan.
        if (e.Button == MouseButtons.Right)
        {
            sagTikliyor = true;
            sagTiklamaBasi = e.Location;
            return;
        }
        if (e.Button != MouseButtons.Left) return;

        Nk dunya = donusum.Dunyaya(e.X, e.Y);
        // 8 pixels expressed in world units, so hit tolerance stays constant on screen at any
        // zoom.
        double tolerans = donusum.PikselMetre(8);
        bool shift = (ModifierKeys & Keys.Shift) == Keys.Shift;
        bool ctrl = (ModifierKeys & Keys.Control) == Keys.Control;

        int kazikNo;
        switch (kip)
        {
            // Ctrl is passed as the add-or-remove modifier and Shift as the keep-selection
            // modifier.
            case TuvalKipi.CizgiSec:
                LekaSect(dunya, tolerans, ctrl, shift);
                break;
            case TuvalKipi.KenarSec:
                // A hit edge index raises KenarSecildi and drops back to selection mode; a miss
                // keeps KenarSec active.
                int kenar = durum.KenarIsabet(dunya, tolerans);
                if (kenar >= 0) { KenarSecildi?.Invoke(this, kenar); Kip = TuvalKipi.Sec; }
                break;
            case TuvalKipi.KazikEkle:
                // Yakalanan noktaya kazık eklenir; engellenirse sebep bildirilir
                Nk hedef = durum.Yakala(dunya, tolerans * 2).Nokta;
                (bool ok, string mesaj) = durum.KazikEkle(hedef);
                // On success both ModelDegisti and the status text are raised; on refusal only
                // HareketEngellendi is raised with the reason.
                if (ok) { ModelDegisti?.Invoke(this, EventArgs.Empty); DurumMetni?.Invoke(this, mesaj); }
                else HareketEngellendi?.Invoke(this, mesaj);
                Invalidate();
                break;
            case TuvalKipi.ElleCiz:
                // Shift basılıyken veya orto kilidi açıkken nokta ortolanır
                Nk hazir = durum.CizimNoktasiHazirla(dunya, tolerans * 2, shift || durum.OrtoKilidi);
                // The status line updates only when Ekle returns true; it reports the point count
                // and whether the last segment crosses another.
                if (durum.Cizim.Ekle(hazir, 1e-4))
                {
                    if (DurumMetni != null)
                        DurumMetni(this, $"{durum.Cizim.Adet}. kök: ({hazir.X:0.##}, {hazir.Y:0.##})"
                            + (durum.Cizim.SonParcaKesisiyor ? " — kesişme var!" : " — kural uygun")
                            + " | Son kök / sağ tık: geri al, Esc: iptal");
                }
                Invalidate();
                break;
            default:
                // A hit returns the pile number; the code treats 0 or less as a miss.
                kazikNo = durum.KazikIsabet(dunya, tolerans);
                if (kazikNo > 0)
                {
                    if (ctrl)
                    {
                        // Add returns false if already present, so Ctrl+click toggles that pile.
                        if (!durum.SeciliKaziklar.Add(kazikNo)) durum.SeciliKaziklar.Remove(kazikNo);
                    }
                    else if (!durum.SeciliKaziklar.Contains(kazikNo)) { durum.SeciliKaziklar.Clear(); durum.SeciliKaziklar.Add(kazikNo); }
                    // A drag is armed even after a toggle, and a plain click on an already
                    // selected pile keeps the group so all selected piles move together.
                    surukleniyor = true;
                    surukleemedi = false;
                    surukleSon = dunya;
                    SecimDegisti?.Invoke(this, EventArgs.Empty);
                    Invalidate();
                }
                else
                {
                    kutuSeciliyor = true;
                    kutuBasi = e.Location;
                    kutuSonu = e.Location;
                    // A plain click on empty space clears the pile selection before the box
                    // starts; Shift or Ctrl keep it.
                    if (!shift && !ctrl) durum.SeciliKaziklar.Clear();
                    Invalidate();
                }
                break;
        }
    }

    /// <summary>Tek tıkla çizgiye/kenara dokunan çizgiyi bul ve zincirle birlikte seç.</summary>
    private void LekaSect(Nk dunya, double tolerans, bool addSelectionModifier, bool preserveSelectionModifier)
    {
        if (durum == null) return;
        // Returns a line index or a negative value on a miss; a plain miss clears the line
        // selection.
        int dogru = durum.CizgiIsabet(dunya, tolerans);
        if (dogru < 0)
        {
            if (!addSelectionModifier && !preserveSelectionModifier) { durum.SeciliDogrular.Clear(); Invalidate(); }
            return;
        }
        if (addSelectionModifier)
        {
            // With Ctrl only the hit line toggles, and no chain is collected.
            if (!durum.SeciliDogrular.Add(dogru)) durum.SeciliDogrular.Remove(dogru);
        }
        else
        {
            if (!preserveSelectionModifier) durum.SeciliDogrular.Clear();
            // Otherwise every line ZinciriTopla connects to the hit one within ZincirToleransiM is
            // added, with Shift keeping earlier picks.
            foreach (int k in Geometri.ZinciriTopla(durum.CizimDogrulari, dogru, durum.ZincirToleransiM))
                durum.SeciliDogrular.Add(k);
        }
        DurumMetni?.Invoke(this, $"{durum.SeciliDogrular.Count} çizgi/kenar seçili." + " Ctrl: ekle/çıkar.");
        Invalidate();
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        if (durum == null) return;
        sonImlec = donusum.Dunyaya(e.X, e.Y);

        // A right drag pans only past 4 pixels of Euclidean distance; a move of (3,3) is about
        // 4.24 and starts panning.
        if (kaydiriyor || (sagTikliyor && Mesafe(e.Location, sagTiklamaBasi) > 4))
        {
            donusum.Kaydir(e.X - kaydirmaSon.X, e.Y - kaydirmaSon.Y);
            kaydirmaSon = e.Location;
            Invalidate();
            return;
        }
        if (surukleniyor)
        {
            Nk dunya = donusum.Dunyaya(e.X, e.Y);
            // Drag targets snap within 10 pixels, and the delta is taken from the snapped point.
            Nk yakalanan = durum.Yakala(dunya, donusum.PikselMetre(10)).Nokta;
            double dx = yakalanan.X - surukleSon.X;
            double dy = yakalanan.Y - surukleSon.Y;
            // Steps below 1e-12 in both axes are ignored, so snapping to the same point causes no
            // move and no snapshot.
            if (Math.Abs(dx) > 1e-12 || Math.Abs(dy) > 1e-12)
            {
                if (!surukleemedi) { durum.AnlikGoruntuAl(); surukleemedi = true; }
                KazikTasimaDenetimi denetim = durum.SecilenleriTasi(dx, dy);
                // On refusal surukleSon stays put, so the next step measures the whole offset from
                // the last accepted position.
                if (!denetim.Uygun) { DurumMetni?.Invoke(this, denetim.Sebep); HareketEngellendi?.Invoke(this, denetim.Sebep); }
                else surukleSon = yakalanan;
                Invalidate();
            }
            return;
        }
        if (kutuSeciliyor)
        {
            kutuSonu = e.Location;
            Invalidate();
            return;
        }
        // Repaints so the rubber-band line follows the pointer while drawing.
        if (kip == TuvalKipi.ElleCiz && durum.Cizim.Adet > 0) Invalidate();
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);
        if (durum == null) return;

        if (kaydiriyor)
        {
            kaydiriyor = false;
            // Restores the cursor after a middle-button pan.
            Cursor = kip == TuvalKipi.KazikEkle ? Cursors.Cross : Cursors.Default;
        }

        if (e.Button == MouseButtons.Right && sagTikliyor)
        {
            sagTikliyor = false;
            // A right click within 4 pixels during hand drawing removes the last point instead of
            // deleting a pile.
            if (kip == TuvalKipi.ElleCiz && Mesafe(e.Location, sagTiklamaBasi) <= 4)
            {
                // El çizimi sırasında sağ tık: son noktayı geri al (vazgeçme yolu)
                if (durum.Cizim.SonuSil()) DurumMetni?.Invoke(this, $"Son kök silindi. Kalan {durum.Cizim.Adet} kök.");
                Invalidate();
                return;
            }
            // A right click outside drawing mode deletes the pile within 8 pixels of the pointer,
            // if any.
            if (Mesafe(e.Location, sagTiklamaBasi) <= 4)
            {
                Nk dunya = donusum.Dunyaya(e.X, e.Y);
                int no = durum.KazikIsabet(dunya, donusum.PikselMetre(8));
                if (no > 0)
                {
                    durum.KazikSil(no);
                    DurumMetni?.Invoke(this, $"K{no} silindi. Alternatif kazık devir ettirilmedi.");
                    ModelDegisti?.Invoke(this, EventArgs.Empty);
                }
            }
            Invalidate();
            return;
        }

        if (surukleniyor)
        {
            surukleniyor = false;
            // ModelDegisti fires once per drag, and only if a step was applied.
            if (surukleemedi) ModelDegisti?.Invoke(this, EventArgs.Empty);
            surukleemedi = false;
        }

        if (kutuSeciliyor)
        {
            kutuSeciliyor = false;
            Nk a = donusum.Dunyaya(kutuBasi.X, kutuBasi.Y);
            Nk b = donusum.Dunyaya(kutuSonu.X, kutuSonu.Y);
            // True when either Shift or Ctrl is held at release, and passed to KutuylaSec.
            bool shift = (ModifierKeys & (Keys.Shift | Keys.Control)) != 0;
            // Kutu 3 pikselden küçükse kutu seçimi yapılmaz
            if (Math.Abs(kutuSonu.X - kutuBasi.X) > 3 || Math.Abs(kutuSonu.Y - kutuBasi.Y) > 3)
                durum.KutuylaSec(a, b, shift);
            // Raised even when the box was too small, because mouse down may already have cleared
            // the selection.
            SecimDegisti?.Invoke(this, EventArgs.Empty);
            Invalidate();
        }
    }

    /// <summary>
    /// Çift tıklama: çizim kipindeyse çizimi kapat; değilse görünümü pencereye sığdır.
    /// </summary>
    protected override void OnMouseDoubleClick(MouseEventArgs e)
    {
        base.OnMouseDoubleClick(e);
        // In drawing mode a double click closes the shape rather than refitting the view.
        if (kip == TuvalKipi.ElleCiz) { CizimiKapat(); return; }
        PencereyeSigdir();
    }

    /// <summary>Serbest el çizimini başlatır.</summary>
    public void CizimeBasla()
    {
        if (durum == null) return;
        // Starts a new point list in the state, then switches mode, which sets the crosshair
        // cursor and raises KipDegisti.
        durum.Cizim.Basla();
        Kip = TuvalKipi.ElleCiz;
        DurumMetni?.Invoke(this, "El çizimi: farenin sol tuşu ile köşe noktaları; çift tıkla, son kökü seçince veya Enter ile kapat; Ctrl+Z geri al; sağ tık son kökü siler; Esc iptal.");
        Invalidate();
    }

    /// <summary>Çizimi kapatır ve alanı serbest çizimden kurar.</summary>
    public void CizimiKapat()
    {
        if (durum == null) return;
        CizimKapatmaSonucu sonuc = durum.AlaniSerbestCizimdenKur();
        // On failure the mode stays ElleCiz and the points remain, so the user can keep editing;
        // the notes are joined with spaces.
        if (!sonuc.Gecerli)
        {
            HareketEngellendi?.Invoke(this, string.Join(" ", sonuc.Notlar));
            DurumMetni?.Invoke(this, string.Join(" ", sonuc.Notlar));
            Invalidate();
            return;
        }
        // On success the mode returns to Sec, the first note if any is shown, CizimBitti and
        // ModelDegisti are raised, and the view is fitted to the new area.
        Kip = TuvalKipi.Sec;
        DurumMetni?.Invoke(this, durum.SonNotlar.Count > 0 ? durum.SonNotlar[0] : "Alan çizimden kuruldu.");
        CizimBitti?.Invoke(this, EventArgs.Empty);
        ModelDegisti?.Invoke(this, EventArgs.Empty);
        PencereyeSigdir();
    }

    // Backspace, Enter, Esc, Delete ve ok tuşları bu denetimde işlenir.
    protected override bool IsInputKey(Keys keyData)
    {
        // Listing these keys as input keys sends arrows, Enter, Escape, Backspace and Delete to
        // OnKeyDown instead of dialog navigation.
        return keyData is Keys.Back or Keys.Enter or Keys.Escape or Keys.Left or Keys.Right or Keys.Up or Keys.Down or Keys.Delete
            ? true : base.IsInputKey(keyData);
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        base.OnKeyDown(e);
        if (durum == null) return;

        // Every key returns inside this branch, so pile shortcuts such as Delete, arrows and
        // Ctrl+A are ignored while drawing.
        if (kip == TuvalKipi.ElleCiz)
        {
            // El çizimi kısayolları: Backspace son köşeyi geri alır, Enter kapatır,
            // Esc iptal eder, Ctrl+Z son köşeyi geri alır.
            switch (e.KeyCode)
            {
                case Keys.Back:
                    if (durum.Cizim.SonuSil())
                        DurumMetni?.Invoke(this, $"Son kök silindi. Kalan {durum.Cizim.Adet} kök.");
                    Invalidate();
                    e.Handled = true;
                    return;
                case Keys.Enter:
                    CizimiKapat();
                    e.Handled = true;
                    return;
                case Keys.Escape:
                    durum.Cizim.Iptal();
                    Kip = TuvalKipi.Sec;
                    DurumMetni?.Invoke(this, "El çizimi iptal edildi.");
                    CizimBitti?.Invoke(this, EventArgs.Empty);
                    Invalidate();
                    e.Handled = true;
                    return;
                default:
                    // Ctrl+Z here removes the last drawing point, not a model undo step, and posts
                    // no status text.
                    if (e.Control && e.KeyCode == Keys.Z) { durum.Cizim.SonuSil(); Invalidate(); e.Handled = true; }
                    return;
            }
        }

        // Outside drawing mode Ctrl+Z and Ctrl+Y go through the guarded undo and redo methods.
        if (e.Control && e.KeyCode == Keys.Z) { GeriAl(); e.Handled = true; return; }
        if (e.Control && e.KeyCode == Keys.Y) { Yinele(); e.Handled = true; return; }
        // Ctrl+A selects every pile by number, replacing the current selection.
        if (e.Control && e.KeyCode == Keys.A)
        {
            durum.SeciliKaziklar.Clear();
            foreach (var kz in durum.Proje.Kaziklar) durum.SeciliKaziklar.Add(kz.No);
            SecimDegisti?.Invoke(this, EventArgs.Empty);
            Invalidate();
            e.Handled = true;
            return;
        }
        switch (e.KeyCode)
        {
            case Keys.Escape:
                // Escape returns to selection mode and clears the pile selection.
                Kip = TuvalKipi.Sec;
                durum.SeciliKaziklar.Clear();
                SecimDegisti?.Invoke(this, EventArgs.Empty);
                Invalidate();
                return;
            case Keys.Delete:
                // SecilenleriSil returns how many piles were removed; events fire only when that
                // count is above zero.
                int silinen = durum.SecilenleriSil();
                if (silinen > 0)
                {
                    DurumMetni?.Invoke(this, $"{silinen} kazık silindi. Alternatif kazık devir ettirilmedi.");
                    ModelDegisti?.Invoke(this, EventArgs.Empty);
                }
                Invalidate();
                return;
            case Keys.Left: case Keys.Right: case Keys.Up: case Keys.Down:
                if (durum.SeciliKaziklar.Count == 0) return;
                // The step is YakalamaAdimiM, or 0.05 when that is at or below 1e-9; Shift
                // multiplies it by 10, giving 0.5 by default.
                double adim = durum.YakalamaAdimiM > 1e-9 ? durum.YakalamaAdimiM : 0.05;
                if (e.Shift) adim *= 10;
                double dx = e.KeyCode == Keys.Left ? -adim : e.KeyCode == Keys.Right ? adim : 0;
                // Up increases world Y and Down decreases it.
                double dy = e.KeyCode == Keys.Down ? -adim : e.KeyCode == Keys.Up ? adim : 0;
                // A snapshot is taken before each key step so every step can be undone on its own.
                durum.AnlikGoruntuAl();
                KazikTasimaDenetimi denetim = durum.SecilenleriTasi(dx, dy);
                if (!denetim.Uygun) HareketEngellendi?.Invoke(this, denetim.Sebep);
                else ModelDegisti?.Invoke(this, EventArgs.Empty);
                Invalidate();
                return;
        }
    }

    public void GeriAl()
    {
        // Does nothing when no state is bound or nothing is undoable, so no event is raised.
        if (durum == null || !durum.GeriAlinabilir) return;
        durum.GeriAl();
        DurumMetni?.Invoke(this, "Geri alındı.");
        ModelDegisti?.Invoke(this, EventArgs.Empty);
        Invalidate();
    }

    public void Yinele()
    {
        // Same guard as GeriAl, using Yinelenebilir.
        if (durum == null || !durum.Yinelenebilir) return;
        durum.Yinele();
        DurumMetni?.Invoke(this, "Yinelendi.");
        ModelDegisti?.Invoke(this, EventArgs.Empty);
        Invalidate();
    }

    private static double Mesafe(Point a, Point b)
    {
        // Euclidean pixel distance used for the 4-pixel click-versus-drag threshold; for points
        // (0,0) and (3,4) it is 5.
        return Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
    }
}
