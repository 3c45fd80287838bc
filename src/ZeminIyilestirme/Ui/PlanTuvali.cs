/*
 * Draws a bound plan state and turns mouse and keyboard input into edits on it. Everything is
 * stored in world metres, and the donusum view transform converts to and from pixels after being
 * resized to the control. OnPaint layers the pieces back to front: grid, imported drawing lines,
 * foundation area, setback outline, basement contour, columns, optional labels, the freehand
 * polyline, the selection box and a hint line. Input works as a small state machine: OnMouseDown
 * sets one mode flag (pan, right press, column drag or box select), OnMouseMove acts on whichever
 * flag is set, and OnMouseUp clears it. Model changes go through PlanDurumu methods, and
 * ModelDegisti, SecimDegisti, DurumMetni and HareketEngellendi tell the host what happened.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZeminIyilestirme.Cizim;
using ZeminIyilestirme.Domain;
using ZeminIyilestirme.Plan;
using Nk = KazikTemelleri.Plan.Nk;
using Dogru = KazikTemelleri.Plan.Dogru;
using Geometri = KazikTemelleri.Plan.Geometri;
using SerbestCizim = KazikTemelleri.Plan.SerbestCizim;
using CizimKapatmaSonucu = KazikTemelleri.Plan.CizimKapatmaSonucu;
using KazikTasimaDenetimi = KazikTemelleri.Plan.KazikTasimaDenetimi;
using GorunumDonusumu = KazikTemelleri.Plan.GorunumDonusumu;

namespace ZeminIyilestirme.Ui;

/// <summary>
/// Temel alanının, kolonların ve çekme alanının çizildiği ve fareyle düzenlendiği özel kontrol.
/// Bağlı <see cref="PlanDurumu"/> üzerinden çalışır; ekran dönüşümü bu kontrolün sorumluluğundadır.
/// </summary>
public sealed class PlanTuvali : Panel
{
    /// <summary>
    /// Maps world metres to pixels and back. Every painting, zoom and fit path calls BoyutAyarla
    /// with the current control size before using it.
    /// </summary>
    private readonly GorunumDonusumu donusum = new();
    private PlanDurumu? planDurumu;
    /// <summary>
    /// Starts true, and Bagla sets it true again, so the first paint after binding fits the view.
    /// It also stays true while the control is under 50 px in either direction, so fitting is
    /// retried on a later paint.
    /// </summary>
    private bool sigdirmaBekliyor = true;

    /// <summary>
    /// Previous mouse position used as the origin of each pan step. Only mouse-down and pan moves
    /// update it.
    /// </summary>
    private Point sonFareKonumu;
    /// <summary>
    /// kaydiriliyor means middle-button panning. sagTusBasili means the right button is held: a
    /// drag of more than 4 px pans, and a shorter press acts as a click on release.
    /// </summary>
    private bool kaydiriliyor, sagTusBasili;
    private Point sagTusBasKonumu;
    /// <summary>
    /// kolonSurukleniyor is set when a left press lands on a column. surukleTasindi turns true at
    /// the first real move, so one drag takes a single snapshot and raises ModelDegisti only if
    /// something moved. kutuSeciliyor means a rubber-band box is open.
    /// </summary>
    private bool kolonSurukleniyor, surukleTasindi, kutuSeciliyor;
    private Point kutuBaslangic, kutuBitis;
    /// <summary>
    /// World point of the last accepted drag position. Drag deltas are measured from it, and a
    /// rejected move leaves it unchanged, so the next mouse move retries the whole offset.
    /// </summary>
    private Nk sonSurukleNoktasi;
    /// <summary>
    /// Hovered column number, where 0 means none; the edge and line fields below use -1 for none.
    /// OnMouseMove compares these to fresh hit results and repaints only when one changes.
    /// </summary>
    private int uzerindekiKolon;
    private int uzerindekiKenar = -1;
    private int uzerindekiCizgi = -1;
    /// <summary>
    /// Snapped cursor position for the freehand preview segment. It is updated only by mouse moves
    /// in ElleCiz mode.
    /// </summary>
    private Nk imlecNoktasi;
    private bool saltOkunur = false;
    private bool numaraGoster = false;
    private bool raporEtiketleri = false;
    /// <summary>
    /// Rule used when adding a column. When it is null, ElemanEkle takes the default diameter for
    /// the project's method.
    /// </summary>
    private YerlesimKurali? eklenecekKural;
    private TuvalKipi kip;
    private bool izgaraGoster = true;
    private bool cekmeGoster = true;

    /// <summary>
    /// Plain stored value: setting it has no other effect until the next column is added.
    /// </summary>
    public YerlesimKurali? EklenecekKural
    {
        get => eklenecekKural;
        set => eklenecekKural = value;
    }

    public TuvalKipi Kip
    {
        get => kip;
        // The setter applies the cursor for the mode, raises KipDegisti and repaints. All of this
        // runs even when the new value equals the old one.
        set
        {
            kip = value;
            Cursor = value switch
            {
                TuvalKipi.CizgiSec => Cursors.Hand,
                TuvalKipi.KenarSec => Cursors.Hand,
                TuvalKipi.ElemanEkle => Cursors.Cross,
                TuvalKipi.ElleCiz => Cursors.Cross,
                _ => Cursors.Default,
            };
            KipDegisti?.Invoke(this, EventArgs.Empty);
            Invalidate();
        }
    }

    /// <summary>
    /// Checked on left presses, right-click column deletion and key handling. Panning and zooming
    /// stay available either way.
    /// </summary>
    public bool SaltOkunur
    {
        get => saltOkunur;
        set => saltOkunur = value;
    }

    /// <summary>
    /// This setter and the other display flags below only store the value. Call Yenile afterwards
    /// to repaint.
    /// </summary>
    public bool IzgaraGoster
    {
        get => izgaraGoster;
        set => izgaraGoster = value;
    }

    public bool NumaraGoster
    {
        get => numaraGoster;
        set => numaraGoster = value;
    }

    public bool RaporEtiketleri
    {
        get => raporEtiketleri;
        set => raporEtiketleri = value;
    }

    public bool CekmeGoster
    {
        get => cekmeGoster;
        set => cekmeGoster = value;
    }

    /// <summary>
    /// ModelDegisti follows column adds, moves, deletions, undo/redo and a closed freehand area.
    /// SecimDegisti follows selection changes made by click, box, Ctrl+A or Escape.
    /// </summary>
    public event EventHandler? ModelDegisti;
    public event EventHandler? SecimDegisti;
    public event EventHandler? KipDegisti;
    /// <summary>
    /// Carries the index of the clicked foundation edge in KenarSec mode.
    /// </summary>
    public event EventHandler<int>? KenarSecildi;
    public event EventHandler<string>? DurumMetni;
    /// <summary>
    /// Carries the reason when an add, move or closing step is refused.
    /// </summary>
    public event EventHandler<string>? HareketEngellendi;
    /// <summary>
    /// Raised when a freehand drawing is closed successfully or cancelled with Escape.
    /// </summary>
    public event EventHandler? CizimBitti;

    /// <summary>
    /// Double buffering and ResizeRedraw make every resize repaint the whole control without
    /// flicker. TabStop lets the control take focus so key handling works.
    /// </summary>
    public PlanTuvali()
    {
        DoubleBuffered = true;
        BackColor = Tema.TuvalZemin;
        BorderStyle = BorderStyle.FixedSingle;
        TabStop = true;
        SetStyle(ControlStyles.ResizeRedraw, true);
    }

    /// <summary>
    /// Fitting is deferred to the next paint, because the control may not have its final size yet.
    /// </summary>
    public void Bagla(PlanDurumu durum)
    {
        planDurumu = durum;
        sigdirmaBekliyor = true;
        Invalidate();
    }

    /// <summary>
    /// Requests a repaint. Useful after changing display flags, which do not repaint on their own.
    /// </summary>
    public void Yenile()
    {
        Invalidate();
    }

    /// <summary>
    /// Fits the view to every area corner, every column centre and both ends of every drawing line.
    /// The bounding box of these points is passed to the transform.
    /// </summary>
    public void PencereyeSigdir()
    {
        if (planDurumu is null)
        {
            return;
        }

        // Very small sizes, such as during layout, are not fitted. The pending flag is kept so a
        // later paint tries again.
        if (Width < 50 || Height < 50)
        {
            sigdirmaBekliyor = true;
            Invalidate();
            return;
        }

        // The size is updated first so the fit uses the control's current pixel dimensions.
        donusum.BoyutAyarla(Width, Height);
        List<Nk> liste = new();
        liste.AddRange(planDurumu.Proje.Alan.Koseler);
        liste.AddRange(planDurumu.Proje.Kolonlar.Select(f => f.Nokta));
        foreach (Dogru dogru in planDurumu.CizimDogrulari)
        {
            liste.Add(dogru.A);
            liste.Add(dogru.B);
        }

        // With nothing to show, a fixed box from the origin to (20, 12) is fitted instead.
        if (liste.Count == 0)
        {
            donusum.Sigdir(0, 0, 20, 12, 30);
        }
        else
        {
            (double enAz_x, double enAz_y, double enBy_x, double enBy_y) = Geometri.SinirKutusu(liste);
            donusum.Sigdir(enAz_x, enAz_y, enBy_x, enBy_y, 30);
        }

        sigdirmaBekliyor = false;
        Invalidate();
    }

    /// <summary>
    /// Paint order matters: each later call draws over the earlier ones. For example, columns
    /// appear above the area fill and the freehand drawing appears above columns.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        // Setting the size on every paint keeps the transform correct after resizes that happened
        // without a fit.
        donusum.BoyutAyarla(Width, Height);
        if (sigdirmaBekliyor)
        {
            PencereyeSigdir();
        }

        Graphics g = e.Graphics;
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

        if (IzgaraGoster)
        {
            IzgaraCiz(g);
        }

        // Without bound state, only the grid and a message are drawn.
        if (planDurumu is null)
        {
            using Font boslukFontu = Tema.Govde(10F);
            using SolidBrush boslukFircasi = new(Tema.SolukMetin);
            g.DrawString(QuadeLin.Ortak.OrtakDil.Metin(IcerikSozlugu.CizimVeriYok), boslukFontu, boslukFircasi, 20F, 20F);
            return;
        }

        CizimDogrulariniCiz(g);
        AlanCiz(g);
        CekmeAlaniCiz(g);
        BodrumCiz(g);
        KolonlariCiz(g);
        if (RaporEtiketleri)
        {
            EtiketleriCiz(g);
        }

        ElleCizimiCiz(g);
        if (kutuSeciliyor)
        {
            SecimKutusunuCiz(g);
        }

        IpucuCiz(g);
    }

    /// <summary>
    /// Converts a world point to a float pixel point for GDI+ calls.
    /// </summary>
    private PointF Ekrana(Nk f)
    {
        (double xPx, double yPx) = donusum.Ekrana(f);
        return new PointF((float)xPx, (float)yPx);
    }

    /// <summary>
    /// Draws grid lines at the spacing the transform picks, across the visible world rectangle
    /// rounded outward to whole steps. Every fifth line uses the second pen.
    /// </summary>
    private void IzgaraCiz(Graphics g)
    {
        double adim = donusum.IzgaraAraligi(45D);
        if (adim <= 0)
        {
            return;
        }

        // The screen corners are converted to world points, and Min/Max is used because the
        // transform may flip an axis. For example, with a step of 1 and visible x from 2.3 to
        // 14.7, lines run from x=2 to x=15.
        Nk aglCorner = donusum.Dunyaya(0, 0);
        Nk altrCorner = donusum.Dunyaya(Width, Height);

        double j = Math.Floor(Math.Min(aglCorner.X, altrCorner.X) / adim) * adim;
        double k = Math.Ceiling(Math.Max(aglCorner.X, altrCorner.X) / adim) * adim;
        double l = Math.Floor(Math.Min(aglCorner.Y, altrCorner.Y) / adim) * adim;
        double m = Math.Ceiling(Math.Max(aglCorner.Y, altrCorner.Y) / adim) * adim;

        // Skips the grid when it would need more than 2000 lines in either direction.
        if ((k - j) / adim > 2000 || (m - l) / adim > 2000)
        {
            return;
        }

        using Pen anaCiz = new(Tema.IzgaraCizgi);
        using Pen ceyrekCiz = new(Tema.IzgaraAnaCizgi);
        // The tiny tolerance keeps the last line even when repeated float addition overshoots it
        // slightly.
        for (double x = j; x <= k + 0.000000001D; x += adim)
        {
            // A line is heavy when it lies on a multiple of five steps. With a step of 0.5, x=2.5
            // gives Round(1)·2.5=2.5 and is heavy, while x=3 gives Round(1.2)·2.5=2.5, which is
            // off by 0.5 and so is light.
            bool kalin = Math.Abs(Math.Round(x / (adim * 5)) * adim * 5 - x) < adim * 0.000001D;
            g.DrawLine(kalin ? ceyrekCiz : anaCiz, this.Ekrana(new Nk(x, l)), this.Ekrana(new Nk(x, m)));
        }

        // This loop variable holds y values, and each horizontal line spans from j to k.
        for (double x = l; x <= m + 0.000000001D; x += adim)
        {
            bool kalin = Math.Abs(Math.Round(x / (adim * 5)) * adim * 5 - x) < adim * 0.000001D;
            g.DrawLine(kalin ? ceyrekCiz : anaCiz, this.Ekrana(new Nk(j, x)), this.Ekrana(new Nk(k, x)));
        }
    }

    /// <summary>
    /// Draws the imported line segments. In CizgiSec mode the hovered line gets a wide translucent
    /// glow underneath, and selected indices use the thicker highlight pen.
    /// </summary>
    private void CizimDogrulariniCiz(Graphics g)
    {
        if (planDurumu is null || planDurumu.CizimDogrulari.Count == 0)
        {
            return;
        }

        using Pen kalem = new(Tema.CizimAltlik, 1F);
        using Pen vurgu = new(Tema.CizimSecili, 2.5F);
        using Pen parlama = new(Color.FromArgb(150, Tema.CizimSecili), 4F);
        for (int indeks = 0; indeks < planDurumu.CizimDogrulari.Count; indeks++)
        {
            Dogru dogru = planDurumu.CizimDogrulari[indeks];
            PointF p_a = Ekrana(dogru.A);
            PointF p_b = Ekrana(dogru.B);
            if (indeks == uzerindekiCizgi && Kip == TuvalKipi.CizgiSec)
            {
                g.DrawLine(parlama, p_a, p_b);
            }

            g.DrawLine(planDurumu.SeciliDogrular.Contains(indeks) ? vurgu : kalem, p_a, p_b);
        }
    }

    /// <summary>
    /// Fills and outlines the foundation polygon, labels each edge at its midpoint, marks corners
    /// with small squares and places the name, area and perimeter label near the polygon's extent.
    /// </summary>
    private void AlanCiz(Graphics g)
    {
        if (planDurumu is null || !planDurumu.Proje.Alan.Var)
        {
            return;
        }

        TemelAlani alan = planDurumu.Proje.Alan;
        PointF[] noktalar = alan.Koseler.Select(Ekrana).ToArray();

        using (SolidBrush dolgu = new(Tema.AlanDolgu))
        {
            g.FillPolygon(dolgu, noktalar);
        }

        using (Pen altlikKalemi = new(Tema.AlanCizgi, 2F))
        {
            g.DrawPolygon(altlikKalemi, noktalar);
        }

        using Pen vurguKalemi = new(Tema.CizimSecili, 4F);
        using Font kenarFontu = Tema.Govde(7.5F);
        using SolidBrush kenarFircasi = new(Tema.AlanCizgi);
        using SolidBrush kritikFircasi = new(Tema.Uyari);
        for (int i = 0; i < alan.Koseler.Count; i++)
        {
            PointF p_a = Ekrana(alan.Koseler[i]);
            // Edge i runs from corner i to the next corner, wrapping to the start. With 4 corners,
            // edge 3 joins corner 3 to corner 0.
            PointF p_b = Ekrana(alan.Koseler[(i + 1) % alan.Koseler.Count]);
            if (i == uzerindekiKenar && Kip == TuvalKipi.KenarSec)
            {
                g.DrawLine(vurguKalemi, p_a, p_b);
            }

            // Edge data is matched to corners by index. Corners beyond the edge list get no label,
            // although the hover highlight above has already been drawn for them.
            TemelKenari? kenar = i < alan.Kenarlar.Count ? alan.Kenarlar[i] : null;
            if (kenar is null)
            {
                continue;
            }

            PointF orta = new((p_a.X + p_b.X) / 2F, (p_a.Y + p_b.Y) / 2F);
            string metin = kenar.Ad;
            if (kenar.YolaSifir)
            {
                metin += IcerikSozlugu.YolYazisi;
            }

            if (kenar.BitisikNizam)
            {
                metin += IcerikSozlugu.NizamYazisi;
            }

            // Only a positive setback distance, above a 1e-9 tolerance, is added to the text.
            if (kenar.CekmeMesafesiM > 1e-9)
            {
                metin += $"{IcerikSozlugu.CekmeYazisi}{kenar.CekmeMesafesiM.ToString(IcerikSozlugu.OlcuBicimi)}{IcerikSozlugu.Birim}";
            }

            // Road-facing or adjoining edges are written in the warning colour.
            Brush kenarFircasiSecili = kenar.YolaSifir || kenar.BitisikNizam ? kritikFircasi : kenarFircasi;
            SizeF olcuBoyu = g.MeasureString(QuadeLin.Ortak.OrtakDil.Metin(metin), kenarFontu);
            g.DrawString(QuadeLin.Ortak.OrtakDil.Metin(metin), kenarFontu, kenarFircasiSecili,
                orta.X - olcuBoyu.Width / 2F, orta.Y - olcuBoyu.Height / 2F);
        }

        using SolidBrush kutuBoyauKalin = new(Tema.AlanCizgi);
        foreach (PointF noktasi in noktalar)
        {
            g.FillRectangle(kutuBoyauKalin, noktasi.X - 2.5F, noktasi.Y - 2.5F, 5F, 5F);
        }

        // The label is centred at the box's middle x and at Item4, the fourth value of the tuple.
        // It is then lifted by its own height plus 6 px.
        var kutu = alan.Kutu();
        PointF etiketKonumu = Ekrana(new Nk((kutu.Item1 + kutu.Item3) / 2,
            kutu.Item4));
        using Font alanEtiketFontu = Tema.Baslik(8.5F);
        using SolidBrush alanEtiketBoyu = new(Tema.AlanCizgi);
        string alanEtiketi = $"{alan.Ad}{IcerikSozlugu.CekmeYazisi}{alan.AlanM2.ToString(IcerikSozlugu.OlcuBicimi)}{IcerikSozlugu.Karekok}{alan.CevreM.ToString(IcerikSozlugu.OlcuBicimi)}{IcerikSozlugu.Birim}";
        SizeF alanOlcusu = g.MeasureString(QuadeLin.Ortak.OrtakDil.Metin(alanEtiketi), alanEtiketFontu);
        g.DrawString(
            QuadeLin.Ortak.OrtakDil.Metin(alanEtiketi),
            alanEtiketFontu, alanEtiketBoyu,
            etiketKonumu.X - alanOlcusu.Width / 2F, etiketKonumu.Y - alanOlcusu.Height - 6F);
    }

    /// <summary>
    /// Outlines the basement contour computed from the area corners and the two footing side
    /// lengths, in a fixed brown dash-dot pen, and labels it with its area.
    /// </summary>
    private void BodrumCiz(Graphics g)
    {
        if (planDurumu is null || !planDurumu.Proje.Alan.Var || !planDurumu.Proje.Temel.BodrumVar)
        {
            return;
        }

        TemelGeometrisi geo = planDurumu.Proje.Temel;
        List<Nk> kontur = BodrumKonturu.Hesapla(planDurumu.Proje.Alan.Koseler,
            geo.AmpatmanUzunKenarM, geo.AmpatmanKisaKenarM);
        // Contours with fewer than 3 points cannot form a polygon and are skipped.
        if (kontur.Count < 3)
        {
            return;
        }

        Color renk = Color.FromArgb(120, 72, 30);
        using Pen cizgi = new(renk, 1.8F) { DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot };
        g.DrawPolygon(cizgi, kontur.Select(Ekrana).ToArray());

        var h = Geometri.SinirKutusu(kontur);
        PointF etiketKonumu = Ekrana(new Nk((h.Item1 + h.Item3) / 2, h.Item4));
        using Font font = Tema.Govde(7.5F);
        using SolidBrush fircaRenk = new(renk);
        string yaziEtiket = QuadeLin.Ortak.OrtakDil.Metin(IcerikSozlugu.BodrumEtiket) + $"{IcerikSozlugu.CekmeYazisi}{Geometri.Alan(kontur).ToString(IcerikSozlugu.OlcuBicimi)}{IcerikSozlugu.GirisTemelAlani}";
        SizeF olcuYaz = g.MeasureString(yaziEtiket, font);
        g.DrawString(yaziEtiket, font, fircaRenk, etiketKonumu.X - olcuYaz.Width / 2F, etiketKonumu.Y - olcuYaz.Height - 2F);
    }

    /// <summary>
    /// Outlines the usable area left inside the setbacks, with a dashed pen and an area label below
    /// it.
    /// </summary>
    private void CekmeAlaniCiz(Graphics g)
    {
        if (planDurumu is null || !CekmeGoster)
        {
            return;
        }

        List<Nk> kullan_ab = planDurumu.KullanilabilirAlan;
        if (kullan_ab.Count < 3)
        {
            return;
        }

        // When the usable area matches the foundation corner by corner within 1e-9, there is no
        // setback to show and nothing is drawn. A square with 4 identical corners is one such
        // case.
        if (kullan_ab.Count == planDurumu.Proje.Alan.Koseler.Count
            && kullan_ab.Zip(planDurumu.Proje.Alan.Koseler).All(p => p.First.Uzaklik(p.Second) < 1e-9))
        {
            return;
        }

        using Pen cekmeCizgisi = new(Tema.CekmeCizgisi, 1.6F) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash };
        g.DrawPolygon(cekmeCizgisi, kullan_ab.Select(Ekrana).ToArray());

        var sinir = Geometri.SinirKutusu(kullan_ab);
        // The label is anchored at the middle x and at Item2 of the box, then drawn 4 px below
        // that point.
        PointF konum = Ekrana(new Nk((sinir.Item1 + sinir.Item3) / 2, sinir.Item2));
        using Font etiketFontu = Tema.Govde(7.5F);
        using SolidBrush etiketMavisi = new(Tema.CekmeCizgisi);
        string etiketYaz = IcerikSozlugu.CekmeAlaniMahiyetti + $"{Geometri.Alan(kullan_ab).ToString(IcerikSozlugu.OlcuBicimi)}{IcerikSozlugu.GirisTemelAlani}";
        SizeF etiketOlcusu = g.MeasureString(QuadeLin.Ortak.OrtakDil.Metin(etiketYaz), etiketFontu);
        g.DrawString(QuadeLin.Ortak.OrtakDil.Metin(etiketYaz), etiketFontu, etiketMavisi,
            konum.X - etiketOlcusu.Width / 2F, konum.Y + 4F);
    }

    /// <summary>
    /// Draws each column as a filled circle scaled to its diameter, a small step symbol, or a 3 px
    /// dot when zoomed far out. Extra rings mark hand-moved and selected columns.
    /// </summary>
    private void KolonlariCiz(Graphics g)
    {
        if (planDurumu is null)
        {
            return;
        }

        List<Kolon> liste = planDurumu.Proje.Kolonlar;
        if (liste.Count == 0)
        {
            return;
        }

        using Pen secilenKalemi = new(Tema.KolonSecili, 2F);
        using Pen gecicAzalanKalemi = new(Tema.ElleTasinan, 1.8F);
        using SolidBrush siyahltKalem = new(Tema.Metin);
        using Font siraFontu = Tema.Govde(7F);

        // Whether to use dots is decided once, from the first column's diameter only. If that
        // diameter is under 3 px, every column without a step is drawn as a dot.
        bool ozOlasKalmayetir = donusum.MetrePiksel(liste[0].CapM) < 3;

        foreach (Kolon liste_sections in liste)
        {
            PointF parcaNoktasi = Ekrana(liste_sections.Nokta);
            bool secim_kl = planDurumu.SeciliKolonlar.Contains(liste_sections.No);
            Color renk = Tema.YontemRengi(liste_sections.Yontem);

            // Columns with a step level use fixed-size symbols whatever the zoom, and their number
            // is placed under the symbol.
            if (liste_sections.Kademe > 0)
            {
                KademeCiz(g, parcaNoktasi, liste_sections.Kademe, secim_kl);
                if (NumaraGoster)
                {
                    string metin = liste_sections.No.ToString();
                    SizeF olcu = g.MeasureString(QuadeLin.Ortak.OrtakDil.Metin(metin), siraFontu);
                    g.DrawString(QuadeLin.Ortak.OrtakDil.Metin(metin), siraFontu, siyahltKalem, parcaNoktasi.X - olcu.Width / 2F, parcaNoktasi.Y + 6F);
                }
            }
            else
            {
                if (ozOlasKalmayetir)
                {
                    using SolidBrush kucukFircasi = new(secim_kl ? Tema.KolonSecili : renk);
                    g.FillRectangle(kucukFircasi, parcaNoktasi.X - 1.5F, parcaNoktasi.Y - 1.5F, 3F, 3F);
                    continue;
                }

                // The pixel radius comes from half the diameter in metres, converted by the
                // transform's current scale.
                float yaricapPaikseli = (float)donusum.MetrePiksel(liste_sections.CapM / 2D);
                using (SolidBrush siyahltlikBoya = new(Color.FromArgb(60, renk)))
                using (Pen dolguKalemi = new(renk, 1.4F))
                {
                    g.FillEllipse(siyahltlikBoya, parcaNoktasi.X - yaricapPaikseli, parcaNoktasi.Y - yaricapPaikseli,
                        yaricapPaikseli * 2F, yaricapPaikseli * 2F);
                    g.DrawEllipse(dolguKalemi, parcaNoktasi.X - yaricapPaikseli, parcaNoktasi.Y - yaricapPaikseli,
                        yaricapPaikseli * 2F, yaricapPaikseli * 2F);
                }

                // The moved-by-hand ring sits 2 px outside the circle and is skipped for selected
                // columns, whose ring sits 3 px out.
                if (liste_sections.ElleTasindi && !secim_kl)
                {
                    g.DrawEllipse(gecicAzalanKalemi, parcaNoktasi.X - yaricapPaikseli - 2F, parcaNoktasi.Y - yaricapPaikseli - 2F,
                        yaricapPaikseli * 2F + 4F, yaricapPaikseli * 2F + 4F);
                }

                if (secim_kl)
                {
                    g.DrawEllipse(secilenKalemi, parcaNoktasi.X - yaricapPaikseli - 3F, parcaNoktasi.Y - yaricapPaikseli - 3F,
                        yaricapPaikseli * 2F + 6F, yaricapPaikseli * 2F + 6F);
                }

                // Numbers are drawn only when the circle is at least 7 px in radius, so they fit
                // inside it.
                if (NumaraGoster && yaricapPaikseli >= 7)
                {
                    string metin = liste_sections.No.ToString();
                    SizeF olcu = g.MeasureString(QuadeLin.Ortak.OrtakDil.Metin(metin), siraFontu);
                    g.DrawString(QuadeLin.Ortak.OrtakDil.Metin(metin), siraFontu, siyahltKalem, parcaNoktasi.X - olcu.Width / 2F, parcaNoktasi.Y - olcu.Height / 2F);
                }
            }
        }
    }

    /// <summary>
    /// Draws a report label for each column, sized to fit inside its circle. When the label would
    /// be too small, it is placed under the column instead, sized by the distance to the nearest
    /// other column on screen.
    /// </summary>
    private void EtiketleriCiz(Graphics g)
    {
        if (planDurumu is null)
        {
            return;
        }

        ProjeModeli proje = planDurumu.Proje;
        List<Kolon> liste_filtered = proje.Kolonlar;
        if (liste_filtered.Count == 0)
        {
            return;
        }

        List<PointF> noktalar = liste_filtered.Select(n => Ekrana(n.Nokta)).ToList();

        int toplam = liste_filtered.Count;

        float[] minUzaklik = new float[toplam];
        // Sorting indices by screen x allows a sweep for the nearest neighbour instead of
        // comparing every pair.
        int[] siralar = Enumerable.Range(0, noktalar.Count)
            .OrderBy(k => noktalar[k].X)
            .ToArray();

        for (int j = 0; j < siralar.Length; j++)
        {
            int enUzak = siralar[j];
            float enKisaUzaligi = float.MaxValue;
            // Walks left, then right, from each point in x order. Once the x gap alone reaches the
            // best distance found so far, every further point in that direction must be farther
            // away, so the walk stops.
            for (int jState = -1; jState <= 1; jState += 2)
            {
                int alternativ_ps = j + jState;
                while (alternativ_ps >= 0 && alternativ_ps < siralar.Length)
                {
                    int diger_indis = siralar[alternativ_ps];
                    float xUzaklik = Math.Abs(noktalar[diger_indis].X - noktalar[enUzak].X);
                    if (xUzaklik >= enKisaUzaligi)
                    {
                        break;
                    }

                    float yUzaklik = noktalar[diger_indis].Y - noktalar[enUzak].Y;
                    float uzaklik = (float)Math.Sqrt(xUzaklik * xUzaklik + yUzaklik * yUzaklik);
                    if (uzaklik < enKisaUzaligi)
                    {
                        enKisaUzaligi = uzaklik;
                    }

                    alternativ_ps += jState;
                }
            }

            minUzaklik[enUzak] = enKisaUzaligi;
        }

        // A lone column has no neighbour and would keep MaxValue, so it gets 120 px instead.
        for (int i = 0; i < minUzaklik.Length; i++)
        {
            if (minUzaklik[i] == float.MaxValue)
            {
                minUzaklik[i] = 120F;
            }
        }

        Dictionary<int, Font> oncekiBoyutaGoreFonts = new();
        // Caches fonts by pixel size rounded to half pixels, so each size is created once per
        // paint. The finally block disposes all of them. A request for 7.3 px gives key
        // Round(14.6)=15, which is a 7.5 px font.
        Font BoyutaGoreFont(float boyu)
        {
            int anahtar = Math.Max(1, (int)Math.Round(boyu * 2F));
            if (!oncekiBoyutaGoreFonts.TryGetValue(anahtar, out Font? font))
            {
                oncekiBoyutaGoreFonts[anahtar] = font = new Font(
                    IcerikSozlugu.PlanEtiketFontu,
                    (anahtar) / 2F,
                    FontStyle.Regular,
                    GraphicsUnit.Pixel);
            }

            return font;
        }

        using SolidBrush yaziRenk = new(Tema.Metin);
        using StringFormat formatPrep = new()
        {
            Alignment = StringAlignment.Center,
            LineAlignment = StringAlignment.Center,
            FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.NoClip
        };

        try
        {
            for (int i = 0; i < liste_filtered.Count; i++)
            {
                Kolon kolon = liste_filtered[i];
                PointF merkez = noktalar[i];
                string etiket = PaftaUretici.KolonEtiketi(proje, kolon);

                // Step symbols have a fixed half-size of 5 px, matching KademeCiz.
                float parcaPxYaricapi = kolon.Kademe > 0
                    ? 5F
                    : (float)donusum.MetrePiksel(kolon.CapM / 2D);
                // Starts at 0.8 of the radius, capped at 48 px, then shrinks so the text width is
                // at most 1.8 radii. For a 20 px radius that is 16 px; if the text measures 50 px
                // against a limit of 36, it becomes 16·36/50 = 11.52 px.
                float istenenBoyut = Math.Min(48F, parcaPxYaricapi * 0.8F);
                float gecerliGenislik = g.MeasureString(etiket, BoyutaGoreFont(istenenBoyut)).Width;
                if (gecerliGenislik > parcaPxYaricapi * 1.8F && gecerliGenislik > 0)
                {
                    istenenBoyut *= parcaPxYaricapi * 1.8F / gecerliGenislik;
                }

                // Step columns, or labels that would be under 7 px, are moved below the column.
                // Their size becomes min(14, 0.42·d), with width limited to 0.9·d, where d is the
                // neighbour distance. With d=30 that is 12.6 px and a 27 px width limit; anything
                // that ends below 5 px is not drawn.
                bool yataySikistir = kolon.Kademe > 0 || istenenBoyut < 7F;
                if (yataySikistir)
                {
                    float sikistir = minUzaklik[i] * 0.90F;
                    istenenBoyut = Math.Min(14F, minUzaklik[i] * 0.42F);
                    gecerliGenislik = g.MeasureString(etiket, BoyutaGoreFont(istenenBoyut)).Width;
                    if (gecerliGenislik > sikistir && gecerliGenislik > 0)
                    {
                        istenenBoyut *= sikistir / gecerliGenislik;
                    }

                    if (istenenBoyut < 5F)
                    {
                        continue;
                    }
                }

                float etiGneMerkeziX = merkez.X;
                // A label moved below the column is centred one radius plus 0.65 of its size below
                // the centre. Other labels sit on the centre.
                float etiketMerkeziY = yataySikistir ? merkez.Y + parcaPxYaricapi + istenenBoyut * 0.65F : merkez.Y;
                g.DrawString(etiket, BoyutaGoreFont(istenenBoyut), yaziRenk, new PointF(etiGneMerkeziX, etiketMerkeziY), formatPrep);
            }
        }
        finally
        {
            foreach (Font font in oncekiBoyutaGoreFonts.Values)
            {
                font.Dispose();
            }
        }
    }

    /// <summary>
    /// Draws a 10 px step symbol: a circle for level 1, a square for level 2, and a triangle for
    /// anything else. Each level has its own colour, and selection gives a more opaque fill and a
    /// thicker pen in the selection colour.
    /// </summary>
    private void KademeCiz(Graphics g, PointF merkez, int kademe, bool secili)
    {
        Color renk = kademe switch
        {
            1 => Color.FromArgb(30, 100, 200),
            2 => Color.FromArgb(200, 45, 45),
            _ => Color.FromArgb(30, 150, 70),
        };

        using SolidBrush sembol_doldur = new(Color.FromArgb(secili ? 230 : 160, renk));
        using Pen derslikPencesi = new(secili ? Tema.KolonSecili : renk, secili ? 2F : 1.2F);
        switch (kademe)
        {
            case 1:
                g.FillEllipse(sembol_doldur, merkez.X - 5F, merkez.Y - 5F, 10F, 10F);
                g.DrawEllipse(derslikPencesi, merkez.X - 5F, merkez.Y - 5F, 10F, 10F);
                break;
            case 2:
                g.FillRectangle(sembol_doldur, merkez.X - 5F, merkez.Y - 5F, 10F, 10F);
                g.DrawRectangle(derslikPencesi, merkez.X - 5F, merkez.Y - 5F, 10F, 10F);
                break;
            default:
                PointF[] nokta_ue =
                {
                    new(merkez.X, merkez.Y - 5F), new(merkez.X - 5F, merkez.Y + 5F), new(merkez.X + 5F, merkez.Y + 5F)
                };
                g.FillPolygon(sembol_doldur, nokta_ue);
                g.DrawPolygon(derslikPencesi, nokta_ue);
                break;
        }
    }

    /// <summary>
    /// In ElleCiz mode, draws the freehand polyline with segment lengths, its vertices, a dashed
    /// preview to the cursor, and a dotted closing preview back to the first point. A status line
    /// sits in the top-left corner.
    /// </summary>
    private void ElleCizimiCiz(Graphics g)
    {
        if (planDurumu is null || Kip != TuvalKipi.ElleCiz)
        {
            return;
        }

        SerbestCizim cizim = planDurumu.Cizim;
        if (cizim.Adet == 0)
        {
            return;
        }

        // When the last segment crosses the polyline, the lines and status switch to the selection
        // colour and the status shows the blocked message.
        bool kp_calleti = cizim.SonParcaKesisiyor;
        using Pen ic_takip_kalemi = new(kp_calleti ? Tema.KolonSecili : Tema.AlanCizgi, 2.2F);
        using Pen beklemeKalemi = new(Color.FromArgb(170, Tema.AlanCizgi), 1.4F)
            { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash };
        using Pen ozelKalemi = new(Color.FromArgb(120, Tema.CekmeCizgisi), 1.4F)
            { DashStyle = System.Drawing.Drawing2D.DashStyle.Dot };
        using SolidBrush siyahltKalem = new(Tema.AlanCizgi);
        using Font olcuFontu = Tema.Govde(7.5F);
        using SolidBrush siyahltKullanilmayan = new(Tema.Metin);
        for (int i = 1; i < cizim.Adet; i++)
        {
            PointF p1 = Ekrana(cizim.Noktalar[i - 1]);
            PointF p2 = Ekrana(cizim.Noktalar[i]);
            g.DrawLine(ic_takip_kalemi, p1, p2);
            double uzunluk = cizim.Noktalar[i - 1].Uzaklik(cizim.Noktalar[i]);
            PointF orta = new((p1.X + p2.X) / 2F, (p1.Y + p2.Y) / 2F);
            g.DrawString(QuadeLin.Ortak.OrtakDil.Metin($"{uzunluk.ToString(IcerikSozlugu.OlcuBicimi)}{IcerikSozlugu.Birim}"), olcuFontu, siyahltKullanilmayan, orta.X + 4F, orta.Y - 14F);
        }

        foreach (Nk knot in cizim.Noktalar)
        {
            PointF p = Ekrana(knot);
            g.FillRectangle(siyahltKalem, p.X - 3F, p.Y - 3F, 6F, 6F);
        }

        // At least one point exists here, because an empty drawing returned early.
        PointF sonNokta = Ekrana(cizim.Noktalar[^1]);
        PointF imlec = Ekrana(imlecNoktasi);
        g.DrawLine(beklemeKalemi, sonNokta, imlec);
        double onizlemeUzunlugu = cizim.Noktalar[^1].Uzaklik(imlecNoktasi);
        g.DrawString(QuadeLin.Ortak.OrtakDil.Metin($"{onizlemeUzunlugu.ToString(IcerikSozlugu.OlcuBicimi)}{IcerikSozlugu.Birim}"), olcuFontu, siyahltKullanilmayan, imlec.X + 10F, imlec.Y + 8F);
        // The closing preview needs at least two placed points; with only one, it would repeat the
        // cursor preview.
        if (cizim.Adet >= 2)
        {
            g.DrawLine(ozelKalemi, imlec, Ekrana(cizim.Noktalar[0]));
        }

        using Font durumFontu = Tema.Baslik(8.5F);
        using SolidBrush durumVuruMrengi = new(kp_calleti ? Tema.KolonSecili : Tema.Vurgu);
        // The possible area is reported only once there are 3 or more points.
        string durumYazisi = kp_calleti
            ? IcerikSozlugu.CizimEngelli
            : $"{cizim.Adet}{IcerikSozlugu.NoktaYazisi}{cizim.ToplamBoyM.ToString(IcerikSozlugu.OlcuBicimi)}{IcerikSozlugu.Birim}" + (cizim.Adet < 3 ? IcerikSozlugu.BosYaz : $"{IcerikSozlugu.AlanGirisEtiket}{cizim.OlasiAlanM2.ToString(IcerikSozlugu.OlcuBicimi)}{IcerikSozlugu.GirisTemelAlani}");
        g.DrawString(QuadeLin.Ortak.OrtakDil.Metin(durumYazisi), durumFontu, durumVuruMrengi, 10F, 10F);
    }

    /// <summary>
    /// Normalises the drag corners so a box dragged up or to the left still has a positive width
    /// and height.
    /// </summary>
    private void SecimKutusunuCiz(Graphics g)
    {
        int solX_KA = Math.Min(kutuBaslangic.X, kutuBitis.X);
        int ustY_KA = Math.Min(kutuBaslangic.Y, kutuBitis.Y);
        int dAsi_KA = Math.Abs(kutuBitis.X - kutuBaslangic.X);
        int yukseklik_KA = Math.Abs(kutuBitis.Y - kutuBaslangic.Y);

        using SolidBrush sectigiKontrolFircasi = new(Color.FromArgb(30, Tema.Vurgu));
        using Pen secimKalemi = new(Tema.Vurgu, 1F) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash };
        g.FillRectangle(sectigiKontrolFircasi, solX_KA, ustY_KA, dAsi_KA, yukseklik_KA);
        g.DrawRectangle(secimKalemi, solX_KA, ustY_KA, dAsi_KA, yukseklik_KA);
    }

    /// <summary>
    /// Shows a hint for the current mode, 20 px above the bottom edge.
    /// </summary>
    private void IpucuCiz(Graphics g)
    {
        using Font ipucuFontu = Tema.Govde(8F);
        using SolidBrush kullanilanFircasi = new(Tema.SolukMetin);
        string yaz = Kip switch
        {
            TuvalKipi.CizgiSec => IcerikSozlugu.SecimIpucuCizgi,
            TuvalKipi.KenarSec => IcerikSozlugu.SecimIpucuKenar,
            TuvalKipi.ElemanEkle => IcerikSozlugu.SecimIpucuEkle,
            TuvalKipi.ElleCiz => IcerikSozlugu.SecimIpucuElle,
            _ => IcerikSozlugu.SecimIpucuSec,
        };
        g.DrawString(QuadeLin.Ortak.OrtakDil.Metin(yaz), ipucuFontu, kullanilanFircasi, 8F, Height - 20);
    }

    /// <summary>
    /// Zooms about the cursor by 1.2 per wheel event. Only the sign of Delta is used, so a fast
    /// scroll gives the same factor as one notch.
    /// </summary>
    protected override void OnMouseWheel(MouseEventArgs e)
    {
        base.OnMouseWheel(e);
        donusum.BoyutAyarla(Width, Height);
        donusum.Yakinlastir(e.X, e.Y, e.Delta > 0 ? 1.2D : 1 / 1.2D);
        Invalidate();
    }

    /// <summary>
    /// Takes focus so key handling follows a click. Middle and right buttons only record state
    /// here, and the left button acts according to the current mode.
    /// </summary>
    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);
        Focus();
        if (planDurumu is null)
        {
            return;
        }

        sonFareKonumu = e.Location;
        if (e.Button == MouseButtons.Middle)
        {
            kaydiriliyor = true;
            Cursor = Cursors.SizeAll;
            return;
        }

        if (e.Button == MouseButtons.Right)
        {
            sagTusBasili = true;
            sagTusBasKonumu = e.Location;
            return;
        }

        if (e.Button != MouseButtons.Left || SaltOkunur)
        {
            return;
        }

        Nk nk = donusum.Dunyaya(e.X, e.Y);
        // The 8 px hit tolerance is converted to metres, so the clickable radius stays the same on
        // screen at any zoom.
        double yakamaDig = donusum.PikselMetre(8);
        bool kontrol = (Control.ModifierKeys & Keys.Control) == Keys.Control;
        bool shift = (Control.ModifierKeys & Keys.Shift) == Keys.Shift;

        switch (Kip)
        {
            case TuvalKipi.CizgiSec:
                CizgiSec(nk, yakamaDig, kontrol, shift);
                break;
            case TuvalKipi.KenarSec:
                {
                    // A hit raises the edge index and returns to Sec mode. A miss leaves the mode
                    // as it is.
                    int kenar = planDurumu.KenarIsabet(nk, yakamaDig);
                    if (kenar >= 0)
                    {
                        KenarSecildi?.Invoke(this, kenar);
                        Kip = TuvalKipi.Sec;
                    }

                    break;
                }

            case TuvalKipi.ElemanEkle:
                ElemanEkle(nk, yakamaDig);
                break;
            case TuvalKipi.ElleCiz:
                {
                    // The click is snapped with twice the usual tolerance and with the Shift
                    // state. The status text is sent only when Ekle reports that the point was
                    // added; the repaint happens either way.
                    Nk islenenNokta = planDurumu.CizimNoktasiHazirla(nk, yakamaDig * 2, shift);
                    if (planDurumu.Cizim.Ekle(islenenNokta, 0.0001D) && DurumMetni is not null)
                    {
                        DurumMetni(this,
                            $"{planDurumu.Cizim.Adet}{IcerikSozlugu.NoktaIslemiNet}{islenenNokta}{(planDurumu.Cizim.SonParcaKesisiyor ? IcerikSozlugu.KesisenCokgenKonum : IcerikSozlugu.BosYaz)}");
                    }

                    Invalidate();
                    break;
                }

            default:
                // A column hit is a number above 0. Ctrl toggles that column. A plain click on an
                // unselected column makes it the only selection, while a plain click on a selected
                // one keeps the whole group so it can be dragged together.
                int kolon = planDurumu.KolonIsabet(nk, yakamaDig);
                if (kolon > 0)
                {
                    if (kontrol)
                    {
                        if (!planDurumu.SeciliKolonlar.Add(kolon))
                        {
                            planDurumu.SeciliKolonlar.Remove(kolon);
                        }
                    }
                    else if (!planDurumu.SeciliKolonlar.Contains(kolon))
                    {
                        planDurumu.SeciliKolonlar.Clear();
                        planDurumu.SeciliKolonlar.Add(kolon);
                    }

                    kolonSurukleniyor = true;
                    surukleTasindi = false;
                    sonSurukleNoktasi = nk;
                    SecimDegisti?.Invoke(this, EventArgs.Empty);
                    Invalidate();
                }
                else
                {
                    kutuSeciliyor = true;
                    kutuBaslangic = e.Location;
                    kutuBitis = e.Location;
                    if (!kontrol && !shift)
                    {
                        planDurumu.SecimiTemizle();
                    }

                    Invalidate();
                }

                break;
        }
    }

    /// <summary>
    /// Selects imported lines. A miss without modifiers clears the line selection. Ctrl toggles
    /// just the hit line. Otherwise every line chained to it within ZincirToleransiM is added,
    /// after clearing the selection unless Shift is held.
    /// </summary>
    private void CizgiSec(Nk nokta, double tolerans, bool kontrol, bool shift)
    {
        if (planDurumu is null)
        {
            return;
        }

        int indeks = planDurumu.CizgiIsabet(nokta, tolerans);
        if (indeks < 0)
        {
            if (!kontrol && !shift)
            {
                planDurumu.SeciliDogrular.Clear();
                Invalidate();
            }

            return;
        }

        if (kontrol)
        {
            if (!planDurumu.SeciliDogrular.Add(indeks))
            {
                planDurumu.SeciliDogrular.Remove(indeks);
            }
        }
        else
        {
            if (!shift)
            {
                planDurumu.SeciliDogrular.Clear();
            }

            foreach (int parca in Geometri.ZinciriTopla(planDurumu.CizimDogrulari, indeks, planDurumu.ZincirToleransiM))
            {
                planDurumu.SeciliDogrular.Add(parca);
            }
        }

        DurumMetni?.Invoke(this, $"{planDurumu.SeciliDogrular.Count}{IcerikSozlugu.DogruSecErisimleri}");
        Invalidate();
    }

    /// <summary>
    /// Adds a column at the snapped click point unless it would come too close to an existing one.
    /// The new column then becomes the only selection.
    /// </summary>
    private void ElemanEkle(Nk nokta, double tolerans)
    {
        if (planDurumu is null)
        {
            return;
        }

        (Nk noktasi, _) = planDurumu.Yakala(nokta, tolerans * 2);
        double eklenecektiCapM = EklenecekKural?.CapM
                                 ?? YontemAdlari.VarsayilanCapM(planDurumu.Proje.Yontem);

        // A point is rejected when it is closer to an existing column than half the sum of both
        // diameters plus the minimum clearance. For diameters 0.6 and 0.8 with 0.3 clearance, the
        // limit is 1.0 m, so a point 0.95 m away is refused; the 1e-9 lets exactly 1.0 m through.
        double en_Aziltma_ab = planDurumu.EnAzNetAciklikM;
        Kolon? cagili = planDurumu.Proje.Kolonlar.FirstOrDefault(k =>
            k.Nokta.Uzaklik(noktasi) < (k.CapM + eklenecektiCapM) / 2D + en_Aziltma_ab - 1e-9);
        if (cagili is not null)
        {
            HareketEngellendi?.Invoke(this,
                $"{IcerikSozlugu.EklenemediKolon}{cagili.No}{IcerikSozlugu.EklenemediKolon2}");
            return;
        }

        // A snapshot is taken before KolonEkle changes the model.
        planDurumu.AnlikGoruntuAl();
        Kolon eklendi = planDurumu.Proje.KolonEkle(noktasi.X, noktasi.Y, EklenecekKural);
        planDurumu.SecimiTemizle();

        planDurumu.SeciliKolonlar.Add(eklendi.No);
        ModelDegisti?.Invoke(this, EventArgs.Empty);
        DurumMetni?.Invoke(this, $"{IcerikSozlugu.EklenemediMetin}{noktasi}");
        Invalidate();
    }

    /// <summary>
    /// Handles moves in priority order: panning first, then column dragging, then the selection
    /// box, then hover and status for the current mode.
    /// </summary>
    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        if (planDurumu is null)
        {
            return;
        }

        // A right-button drag starts panning once it passes 4 px from the press. Because
        // sonFareKonumu was set at the press, the first pan step covers the whole distance moved
        // so far.
        if (kaydiriliyor || (sagTusBasili && AraBoslUzaklik(e.Location, sagTusBasKonumu) > 4))
        {
            donusum.Kaydir(e.X - sonFareKonumu.X, e.Y - sonFareKonumu.Y);
            sonFareKonumu = e.Location;
            Invalidate();
            return;
        }

        if (kolonSurukleniyor)
        {
            Nk ham = donusum.Dunyaya(e.X, e.Y);
            // The cursor is snapped with a 10 px tolerance, and the delta is taken from the last
            // accepted point, not from the raw mouse motion.
            Nk gercekci = planDurumu.Yakala(ham, donusum.PikselMetre(10)).Item1;
            double dx = gercekci.X - sonSurukleNoktasi.X;
            double dY = gercekci.Y - sonSurukleNoktasi.Y;
            // When the snapped point has not changed there is nothing to move, so jitter within a
            // snap cell takes no snapshot and raises no events.
            if (Math.Abs(dx) > 1e-12 || Math.Abs(dY) > 1e-12)
            {
                if (!surukleTasindi)
                {
                    planDurumu.AnlikGoruntuAl();
                    surukleTasindi = true;
                }

                KazikTasimaDenetimi denetim = planDurumu.SecilenleriTasi(dx, dY);
                // A refused move leaves sonSurukleNoktasi unchanged and reports the reason through
                // both status and HareketEngellendi.
                if (denetim.Uygun)
                {
                    sonSurukleNoktasi = gercekci;
                    DurumMetni?.Invoke(this, $"{IcerikSozlugu.CanliTasi}{gercekci}");
                }
                else
                {
                    DurumMetni?.Invoke(this, denetim.Sebep);
                    HareketEngellendi?.Invoke(this, denetim.Sebep);
                }

                Invalidate();
            }

            return;
        }

        if (kutuSeciliyor)
        {
            kutuBitis = e.Location;
            Invalidate();
            return;
        }

        Nk imlec = donusum.Dunyaya(e.X, e.Y);
        double tick = donusum.PikselMetre(8);
        if (Kip == TuvalKipi.ElleCiz)
        {
            bool ik_duzlemee = (Control.ModifierKeys & Keys.Shift) == Keys.Shift;
            imlecNoktasi = planDurumu.CizimNoktasiHazirla(imlec, tick * 2, ik_duzlemee);
            Invalidate();
            DurumMetni?.Invoke(this, $"{IcerikSozlugu.DurumImleciMetinleri}{imlecNoktasi.X.ToString(IcerikSozlugu.KoordinatBicimi)}{IcerikSozlugu.KoordinatAyraci}{imlecNoktasi.Y.ToString(IcerikSozlugu.KoordinatBicimi)}{IcerikSozlugu.Birim}" + (ik_duzlemee ? IcerikSozlugu.ShiftBasil : IcerikSozlugu.BosYaz));
            return;
        }

        // Hit-tests only the kind of object relevant to the current mode. The others are reset to
        // their "none" values, so stale hover highlights disappear.
        int cizgiVar = Kip == TuvalKipi.CizgiSec ? planDurumu.CizgiIsabet(imlec, tick) : -1;
        int kenarVar = Kip == TuvalKipi.KenarSec ? planDurumu.KenarIsabet(imlec, tick) : -1;
        int kolonS_id = Kip == TuvalKipi.Sec ? planDurumu.KolonIsabet(imlec, tick) : 0;
        if (cizgiVar != uzerindekiCizgi || kolonS_id != uzerindekiKolon || kenarVar != uzerindekiKenar)
        {
            uzerindekiCizgi = cizgiVar;
            uzerindekiKolon = kolonS_id;
            uzerindekiKenar = kenarVar;
            if (Kip == TuvalKipi.Sec)
            {
                // The move cursor over a column is used only in Sec mode.
                Cursor = kolonS_id > 0 ? Cursors.SizeAll : Cursors.Default;
            }

            Invalidate();
        }

        DurumMetni?.Invoke(this,
            $"{IcerikSozlugu.DurumImleciMetinleri}{imlec.X.ToString(IcerikSozlugu.KoordinatBicimi)}{IcerikSozlugu.KoordinatAyraci}{imlec.Y.ToString(IcerikSozlugu.KoordinatBicimi)}{IcerikSozlugu.Birim}{(kolonS_id > 0 ? $"{IcerikSozlugu.DurumIsari}{kolonS_id}" : IcerikSozlugu.BosYaz)}");
    }

    /// <summary>
    /// Pixel distance between two points. Casting to double before multiplying keeps large
    /// differences from overflowing int.
    /// </summary>
    private static double AraBoslUzaklik(Point a, Point b)
    {
        return Math.Sqrt((double)(a.X - b.X) * (a.X - b.X) + (double)(a.Y - b.Y) * (a.Y - b.Y));
    }

    /// <summary>
    /// Ends any pan, right press, drag or box started in OnMouseDown. The cursor is restored to
    /// Cross in ElemanEkle mode and to Default otherwise.
    /// </summary>
    protected override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);
        if (planDurumu is null)
        {
            return;
        }

        if (kaydiriliyor)
        {
            kaydiriliyor = false;
            Cursor = Kip == TuvalKipi.ElemanEkle ? Cursors.Cross : Cursors.Default;
        }

        // A right release within 4 px of the press counts as a click. In ElleCiz mode it removes
        // the last point; otherwise, when not read-only, it deletes the column under the cursor.
        // Either way, the method returns before the drag and box handling below.
        if (e.Button == MouseButtons.Right && sagTusBasili)
        {
            sagTusBasili = false;
            Cursor = Kip == TuvalKipi.ElemanEkle ? Cursors.Cross : Cursors.Default;
            if (Kip == TuvalKipi.ElleCiz && AraBoslUzaklik(e.Location, sagTusBasKonumu) <= 4)
            {
                if (planDurumu.Cizim.SonuSil() && DurumMetni is not null)
                {
                    DurumMetni(this, $"{IcerikSozlugu.SilinenNoktaOnEki}{planDurumu.Cizim.Adet}{IcerikSozlugu.NoktaSonucu}");
                }

                Invalidate();
                return;
            }

            if (!SaltOkunur && AraBoslUzaklik(e.Location, sagTusBasKonumu) <= 4)
            {
                Nk knot = donusum.Dunyaya(e.X, e.Y);
                int kolon = planDurumu.KolonIsabet(knot, donusum.PikselMetre(8));
                if (kolon > 0 && planDurumu.KolonSil(kolon))
                {
                    DurumMetni?.Invoke(this, $"{kolon}{IcerikSozlugu.SilinmisKolonSonucu}");
                    ModelDegisti?.Invoke(this, EventArgs.Empty);
                }
            }

            Invalidate();
            return;
        }

        // A drag that never moved raises no ModelDegisti, matching the snapshot taken only on the
        // first real move.
        if (kolonSurukleniyor)
        {
            kolonSurukleniyor = false;
            if (surukleTasindi)
            {
                ModelDegisti?.Invoke(this, EventArgs.Empty);
            }

            surukleTasindi = false;
        }

        // Boxes no larger than 3 px in both directions select nothing, so a click on empty space
        // just keeps the clearing done in OnMouseDown. Holding Ctrl or Shift on release adds to
        // the selection.
        if (kutuSeciliyor)
        {
            kutuSeciliyor = false;
            Nk nk1 = donusum.Dunyaya(kutuBaslangic.X, kutuBaslangic.Y);
            Nk nk2 = donusum.Dunyaya(kutuBitis.X, kutuBitis.Y);
            bool katit = (Control.ModifierKeys & (Keys.Control | Keys.Shift)) != 0;
            if (Math.Abs(kutuBitis.X - kutuBaslangic.X) > 3 || Math.Abs(kutuBitis.Y - kutuBaslangic.Y) > 3)
            {
                planDurumu.KutuylaSec(nk1, nk2, katit);
            }

            SecimDegisti?.Invoke(this, EventArgs.Empty);
            Invalidate();
        }
    }

    /// <summary>
    /// Double-clicking closes the drawing in ElleCiz mode and fits the view in every other mode.
    /// </summary>
    protected override void OnMouseDoubleClick(MouseEventArgs e)
    {
        base.OnMouseDoubleClick(e);
        if (Kip == TuvalKipi.ElleCiz)
        {
            CizimiKapat();
            return;
        }

        PencereyeSigdir();
    }

    /// <summary>
    /// Builds the foundation area from the freehand polyline. On failure the joined notes go to
    /// both events and the mode stays ElleCiz. On success the mode returns to Sec, the host is
    /// told, and the view fits the new area.
    /// </summary>
    public void CizimiKapat()
    {
        if (planDurumu is null)
        {
            return;
        }

        CizimKapatmaSonucu sonuc = planDurumu.AlaniSerbestCizimdenKur();
        if (!sonuc.Gecerli)
        {
            HareketEngellendi?.Invoke(this, string.Join(IcerikSozlugu.NotAyrimi, sonuc.Notlar));
            DurumMetni?.Invoke(this, string.Join(IcerikSozlugu.NotAyrimi, sonuc.Notlar));
            Invalidate();
            return;
        }

        Kip = TuvalKipi.Sec;
        DurumMetni?.Invoke(this, string.Join(IcerikSozlugu.NotAyrimi, sonuc.Notlar));
        CizimBitti?.Invoke(this, EventArgs.Empty);
        ModelDegisti?.Invoke(this, EventArgs.Empty);
        PencereyeSigdir();
    }

    /// <summary>
    /// Resets the freehand drawing and enters ElleCiz mode. The Kip setter also changes the cursor
    /// and raises KipDegisti.
    /// </summary>
    public void CizimeBasla()
    {
        if (planDurumu is null)
        {
            return;
        }

        planDurumu.Cizim.Basla();
        Kip = TuvalKipi.ElleCiz;
        DurumMetni?.Invoke(this, IcerikSozlugu.CizimBasladi);
        Invalidate();
    }

    /// <summary>
    /// Marks these keys as input for the control, so arrows, Enter, Escape, Backspace and Delete
    /// reach OnKeyDown instead of moving focus or activating dialog buttons.
    /// </summary>
    protected override bool IsInputKey(Keys keyData)
    {
        return keyData switch
        {
            Keys.Back or Keys.Enter or Keys.Escape
                or Keys.Left or Keys.Right or Keys.Up or Keys.Down
                or Keys.Delete => true,
            _ => base.IsInputKey(keyData),
        };
    }

    /// <summary>
    /// Read-only mode ignores all keys. In ElleCiz mode only the drawing keys act, and every other
    /// key returns before the plan shortcuts below.
    /// </summary>
    protected override void OnKeyDown(KeyEventArgs e)
    {
        base.OnKeyDown(e);
        if (planDurumu is null || SaltOkunur)
        {
            return;
        }

        if (Kip == TuvalKipi.ElleCiz)
        {
            switch (e.KeyCode)
            {
                case Keys.Back:
                    if (planDurumu.Cizim.SonuSil() && DurumMetni is not null)
                    {
                        DurumMetni(this, $"{IcerikSozlugu.SilinenNoktaOnEki}{planDurumu.Cizim.Adet}{IcerikSozlugu.NoktaSonucu}");
                    }

                    Invalidate();
                    e.Handled = true;
                    return;
                case Keys.Enter:
                    CizimiKapat();
                    e.Handled = true;
                    return;
                // Escape drops the unfinished drawing and returns to Sec mode. CizimBitti is
                // raised here as well as after a successful close.
                case Keys.Escape:
                    planDurumu.Cizim.Iptal();
                    Kip = TuvalKipi.Sec;
                    DurumMetni?.Invoke(this, IcerikSozlugu.ElleCizimIptali);
                    CizimBitti?.Invoke(this, EventArgs.Empty);
                    Invalidate();
                    e.Handled = true;
                    return;
                default:
                    if (e.Control && e.KeyCode == Keys.Z)
                    {
                        planDurumu.Cizim.SonuSil();
                        Invalidate();
                        e.Handled = true;
                    }

                    return;
            }
        }

        // Ctrl+Z, Ctrl+Y and Ctrl+A are checked before the plain-key switch, so a modifier
        // combination never reaches it.
        if (e.Control && e.KeyCode == Keys.Z)
        {
            GeriAl();
            e.Handled = true;
            return;
        }

        if (e.Control && e.KeyCode == Keys.Y)
        {
            Yinele();
            e.Handled = true;
            return;
        }

        if (e.Control && e.KeyCode == Keys.A)
        {
            planDurumu.SeciliKolonlar.Clear();
            foreach (Kolon kolon in planDurumu.Proje.Kolonlar)
            {
                planDurumu.SeciliKolonlar.Add(kolon.No);
            }

            SecimDegisti?.Invoke(this, EventArgs.Empty);
            Invalidate();
            e.Handled = true;
            return;
        }

        switch (e.KeyCode)
        {
            // Escape returns to Sec mode from any mode and clears the selection.
            case Keys.Escape:
                Kip = TuvalKipi.Sec;
                planDurumu.SecimiTemizle();
                SecimDegisti?.Invoke(this, EventArgs.Empty);
                Invalidate();
                return;
            case Keys.Left:
            case Keys.Right:
            case Keys.Up:
            case Keys.Down:
                // Arrow keys leave the switch and fall through to the nudge code below. Every
                // other key has already returned.
                break;
            case Keys.Delete:
                int sayi = planDurumu.SecilenleriSil();
                if (sayi > 0)
                {
                    DurumMetni?.Invoke(this, $"{sayi}{IcerikSozlugu.ToplamSilinenMetni}");
                    ModelDegisti?.Invoke(this, EventArgs.Empty);
                }

                Invalidate();
                return;
            default:
                return;
        }

        if (planDurumu.SeciliKolonlar.Count == 0)
        {
            return;
        }

        // The nudge step is the snap step, or 0.05 m when there is none; Shift multiplies it by
        // 10. With no snap step, Shift+Right moves the selection 0.5 m along +x, and Up moves
        // along +y.
        double adim = planDurumu.YakalamaAdimiM > 1e-9 ? planDurumu.YakalamaAdimiM : 0.05D;
        if (e.Shift)
        {
            adim *= 10;
        }

        double dx = e.KeyCode == Keys.Left ? -adim
            : e.KeyCode == Keys.Right ? adim : 0;
        double dY = e.KeyCode == Keys.Down ? -adim
            : e.KeyCode == Keys.Up ? adim : 0;

        // Every nudge takes its own snapshot, even when the move is then refused.
        planDurumu.AnlikGoruntuAl();
        KazikTasimaDenetimi denetim = planDurumu.SecilenleriTasi(dx, dY);
        if (!denetim.Uygun)
        {
            HareketEngellendi?.Invoke(this, denetim.Sebep);
        }
        else
        {
            ModelDegisti?.Invoke(this, EventArgs.Empty);
        }

        Invalidate();
    }

    /// <summary>
    /// Events and a repaint happen only when PlanDurumu reports that a step was actually undone.
    /// </summary>
    public void GeriAl()
    {
        if (planDurumu is null || !planDurumu.GeriAl())
        {
            return;
        }

        DurumMetni?.Invoke(this, IcerikSozlugu.GeriAlindiPlan);
        ModelDegisti?.Invoke(this, EventArgs.Empty);
        Invalidate();
    }

    /// <summary>
    /// Like GeriAl, this reports and repaints only when PlanDurumu reports that a step was actually
    /// redone.
    /// </summary>
    public void Yinele()
    {
        if (planDurumu is null || !planDurumu.Yinele())
        {
            return;
        }

        DurumMetni?.Invoke(this, IcerikSozlugu.TEkrarlandiPlasi);
        ModelDegisti?.Invoke(this, EventArgs.Empty);
        Invalidate();
    }
}
