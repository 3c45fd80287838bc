/*
 * Draws a seepage cross-section in a WinForms control and turns mouse positions back into world
 * coordinates. The setters such as Goster, HaritaAyarla and YapilariAyarla only store their input
 * and call Invalidate. OnPaint rebuilds the world-to-screen transform with DonusumKur on every
 * paint, then draws regions, the solution layers when a successful result is held, boundaries,
 * structures and monitoring points, in that order. The colour bands (_bantlar) and the contour
 * scene (_sahne) are built lazily during painting and reset whenever an input they were built from
 * changes. The mouse handlers rebuild the same transform before converting pixels, so they match
 * what was last drawn.
 */
using System.Drawing.Drawing2D;
using QuadeLin.Garnerex.Ag;
using QuadeLin.Garnerex.Cizim;
using QuadeLin.Garnerex.Domain;
using QuadeLin.Garnerex.Fem;
using QuadeLin.Garnerex.Hesap;
using QuadeLin.Garnerex.Proje;
using QuadeLin.Ortak;

namespace QuadeLin.Garnerex.Ui;

/// <summary>
/// Sızma kesiti tuvali: bölgeler, sınır koşulları, geçirimsiz çizgiler ve kuyular; çözüm varsa
/// renk haritası, eş potansiyeller, freatik çizgi, akım çizgileri, ağ, eş basınçlar, debi
/// etiketleri, izleme noktaları ve komşu yapılar. Fare konumu dünya koordinatında bildirilir.
/// </summary>
public sealed class KesitTuvali : Control
{
    private SizmaModeli? _model;
    private SizmaSonucu? _sonuc;
    private SizmaSahnesi? _sahne;
    private HaritaAlani? _alan;
    private RenkOlcegi? _olcek;
    private List<BantParcasi>? _bantlar;
    private List<DebiEtiketi>? _debiEtiketleri;
    /// <summary>
    /// Start as empty lists rather than null, so the drawing loops need no null checks.
    /// </summary>
    private IReadOnlyList<IzlemeNoktasi> _izlemeler = [];
    private IReadOnlyList<KomsuYapi> _yapilar = [];
    private YapiSahnesi? _yapiSahnesi;
    private bool _agGoster, _akimGoster = true, _uGoster, _yapilarGoster = true, _oturmaGoster = true;
    private int _esPotansiyelSayisi = 12;
    private string _ekBaslik = string.Empty;

    // Dünya → ekran dönüşümü (son çizimde kurulur).
    private double _olcekPx = 1, _x0, _y0;
    /// <summary>
    /// Pixel offsets of the drawing's top-left corner after it is centred in the control.
    /// </summary>
    private int _sol, _ust;

    /// <summary>Fare tuvalin üstünde gezerken dünya koordinatı (x, z); dışarıdaysa NaN.</summary>
    public event Action<double, double>? NoktaUzerinde;
    /// <summary>Tuvale tıklanan dünya koordinatı (x, z).</summary>
    public event Action<double, double>? NoktaTiklandi;

    public KesitTuvali()
    {
        // ResizeRedraw makes a resize repaint, which recomputes the scale for the new size; double
        // buffering avoids flicker while the layers are drawn one over another.
        SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        BackColor = Color.White;
    }

    public bool AgGoster { get => _agGoster; set { _agGoster = value; Invalidate(); } }
    public bool AkimCizgileriGoster { get => _akimGoster; set { _akimGoster = value; Invalidate(); } }
    public bool UBasincGoster { get => _uGoster; set { _uGoster = value; Invalidate(); } }
    public bool YapilariGoster { get => _yapilarGoster; set { _yapilarGoster = value; Invalidate(); } }
    public bool OturmaGoster { get => _oturmaGoster; set { _oturmaGoster = value; Invalidate(); } }

    public int EsPotansiyelSayisi
    {
        get => _esPotansiyelSayisi;
        // Clamped to at least 1, so a value of 0 or -3 becomes 1; the cached scene is dropped
        // because its contour lines depend on this count.
        set { _esPotansiyelSayisi = Math.Max(1, value); _sahne = null; Invalidate(); }
    }

    /// <summary>Başlığın yanına yazılan ek metin (zaman adımı, aşama).</summary>
    public string EkBaslik { get => _ekBaslik; set { _ekBaslik = value ?? string.Empty; Invalidate(); } }

    /// <summary>Kesiti ve (varsa) sonucunu gösterir; sonuç yoksa yalnız girdi çizilir.</summary>
    public void Goster(SizmaModeli? model, SizmaSonucu? sonuc)
    {
        _model = model;
        // A failed result is stored as null, so painting falls back to drawing only the input
        // geometry.
        _sonuc = sonuc is { Basarili: true } ? sonuc : null;
        _sahne = null;
        // Both caches were built from the previous result, so they are rebuilt on the next paint.
        _bantlar = null;
        Invalidate();
    }

    public void HaritaAyarla(HaritaAlani? alan, RenkOlcegi? olcek)
    {
        _alan = alan;
        _olcek = olcek;
        // The bands depend on the area and the colour scale, so only they are dropped; the contour
        // scene does not use either and is kept.
        _bantlar = null;
        Invalidate();
    }

    public void DebiEtiketleriAyarla(List<DebiEtiketi>? etiketler)
    {
        _debiEtiketleri = etiketler;
        Invalidate();
    }

    public void IzlemeleriAyarla(IReadOnlyList<IzlemeNoktasi>? noktalar)
    {
        _izlemeler = noktalar ?? [];
        Invalidate();
    }

    /// <summary>Komşu yapılar; <paramref name="sahne"/> verilirse oturma eğrisi ve hasar renkleri onunla çizilir.</summary>
    public void YapilariAyarla(IReadOnlyList<KomsuYapi>? yapilar, YapiSahnesi? sahne)
    {
        _yapilar = yapilar ?? [];
        _yapiSahnesi = sahne;
        Invalidate();
    }

    private IReadOnlyList<Nk> DisHat => _model?.EtkinDisHat ?? [];

    /// <summary>
    /// Fits the bounding box of the outline and all region corners into the client area at one
    /// scale for both axes, centred inside a 30 px margin with a further 16 px strip for the title.
    /// Example: a 660×476 client gives 600×400 px; a section 100 m wide and 40 m tall gets min(6,
    /// 10) = 6 px/m, _sol = 30 and _ust = 30 + 16 + (400 − 240) / 2 = 126.
    /// </summary>
    private bool DonusumKur()
    {
        var noktalar = DisHat.ToList();
        if (_model != null) noktalar.AddRange(_model.Bolgeler.SelectMany(b => b.Koseler));
        // With fewer than two points there is no extent to fit, so callers skip drawing and mouse
        // reporting.
        if (noktalar.Count < 2) return false;
        double minX = noktalar.Min(n => n.X), maxX = noktalar.Max(n => n.X);
        double minY = noktalar.Min(n => n.Y), maxY = noktalar.Max(n => n.Y);
        if (_yapilarGoster)
            foreach (var y in _yapilar)
                maxY = Math.Max(maxY, (double.IsNaN(y.TemelKotuM) ? maxY : y.TemelKotuM) + y.YukseklikM);
        // The 1e-6 floor keeps the scale finite for a section that is a single vertical or
        // horizontal line.
        double en = Math.Max(1e-6, maxX - minX), boy = Math.Max(1e-6, maxY - minY);
        const int kenar = 30;
        double pxEn = Math.Max(10, ClientSize.Width - 2 * kenar), pxBoy = Math.Max(10, ClientSize.Height - 2 * kenar - 16);
        _olcekPx = Math.Min(pxEn / en, pxBoy / boy);
        _x0 = minX;
        // The origin is the top edge because screen y grows downward; Ekran flips the sign of the
        // world y.
        _y0 = maxY;
        _sol = kenar + (int)((pxEn - en * _olcekPx) / 2);
        _ust = kenar + 16 + (int)((pxBoy - boy * _olcekPx) / 2);
        return true;
    }

    /// <summary>
    /// A point at (minX, maxY) lands exactly at (_sol, _ust); each world metre adds _olcekPx pixels
    /// right or down.
    /// </summary>
    private PointF Ekran(double x, double y) => new((float)(_sol + (x - _x0) * _olcekPx), (float)(_ust + (_y0 - y) * _olcekPx));
    private PointF Ekran(Nk n) => Ekran(n.X, n.Y);

    /// <summary>
    /// Exact inverse of Ekran, so a clicked pixel maps back to the world point drawn there.
    /// </summary>
    private (double X, double Z) Dunya(int px, int py) => (_x0 + (px - _sol) / _olcekPx, _y0 - (py - _ust) / _olcekPx);

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        var g = e.Graphics;
        g.SmoothingMode = SmoothingMode.AntiAlias;
        string baslik = _model?.Ad ?? string.Empty;
        if (_ekBaslik.Length > 0) baslik = baslik.Length > 0 ? baslik + " — " + _ekBaslik : _ekBaslik;
        using (var yazi = new Font(Font.FontFamily, 9f, FontStyle.Bold))
            TextRenderer.DrawText(g, baslik, yazi, new Point(6, 4), Color.FromArgb(40, 40, 40));
        // The title is drawn even when there is no model or nothing to fit.
        if (_model == null || !DonusumKur()) return;

        // Later layers cover earlier ones, so boundary lines, structures and monitoring points
        // stay visible over the colour map.
        BolgeleriCiz(g);
        if (_sonuc != null) SonucuCiz(g);
        SinirlariCiz(g);
        if (_yapilarGoster) YapilariCiz(g);
        IzlemeleriCiz(g);
    }

    private static readonly Color[] MalzemeRenkleri =
    {
        Color.FromArgb(238, 222, 190), Color.FromArgb(214, 226, 200), Color.FromArgb(222, 214, 232),
        Color.FromArgb(208, 226, 236), Color.FromArgb(236, 212, 206), Color.FromArgb(226, 226, 214)
    };

    private void BolgeleriCiz(Graphics g)
    {
        // When a colour map will be painted, the material fill is skipped so the bands show
        // through; region outlines are still drawn.
        bool harita = _sonuc != null && _alan != null && _olcek != null;
        foreach (var b in _model!.Bolgeler)
        {
            if (b.Koseler.Count < 3) continue;
            var pts = b.Koseler.Select(Ekran).ToArray();
            if (!harita)
            {
                // A negative material index is treated as 0 and the six colours repeat, so index 7
                // uses the second colour.
                using var firca = new SolidBrush(MalzemeRenkleri[Math.Max(0, b.MalzemeIndeksi) % MalzemeRenkleri.Length]);
                g.FillPolygon(firca, pts);
            }
            g.DrawPolygon(Pens.DimGray, pts);
        }
    }

    private void SonucuCiz(Graphics g)
    {
        var s = _sonuc!;
        if (_alan != null && _olcek != null)
        {
            // Bands are computed once per result and map setting and reused on later paints.
            _bantlar ??= HaritaBoyayici.Bantlar(s.Ag, _alan, _olcek);
            foreach (var parca in _bantlar)
            {
                if (parca.Koseler.Length < 3) continue;
                var (r, gr, bl) = _olcek.BantRengi(parca.Bant);
                using var firca = new SolidBrush(Color.FromArgb(r, gr, bl));
                g.FillPolygon(firca, parca.Koseler.Select(Ekran).ToArray());
            }
        }
        if (_agGoster)
        {
            using var kalem = new Pen(Color.FromArgb(90, 90, 90, 90), 1f);
            foreach (var (a, b, c) in s.Ag.Ucgenler)
                g.DrawPolygon(kalem, new[] { Ekran(s.Ag.Dugumler[a]), Ekran(s.Ag.Dugumler[b]), Ekran(s.Ag.Dugumler[c]) });
        }
        // The scene is built with the contour count current at paint time.
        _sahne ??= SizmaSahnesi.Kur(s, _esPotansiyelSayisi);
        using (var esPot = new Pen(Color.FromArgb(60, 60, 140), 1f) { DashStyle = DashStyle.Dash })
            foreach (var (_, parcalar) in _sahne.EsPotansiyeller)
                foreach (var (a, b) in parcalar) g.DrawLine(esPot, Ekran(a), Ekran(b));
        if (_uGoster)
            using (var esBas = new Pen(Color.FromArgb(160, 70, 30), 1f) { DashStyle = DashStyle.Dot })
                foreach (var (_, parcalar) in _sahne.EsBasinclar)
                    foreach (var (a, b) in parcalar) g.DrawLine(esBas, Ekran(a), Ekran(b));
        using (var freatik = new Pen(Color.FromArgb(20, 90, 200), 2f))
            foreach (var (a, b) in _sahne.Freatik) g.DrawLine(freatik, Ekran(a), Ekran(b));
        if (_akimGoster)
            using (var akim = new Pen(Color.FromArgb(0, 120, 60), 1.2f))
                foreach (var cizgi in s.AkimCizgileri.Where(c => c.Count > 1))
                    g.DrawLines(akim, cizgi.Select(Ekran).ToArray());
        if (_debiEtiketleri != null)
            foreach (var et in _debiEtiketleri)
            {
                var p = Ekran(et.Konum);
                // The flow value is written just right of and above its anchor point.
                TextRenderer.DrawText(g, et.DebiM3GunM.ToString("0.###", OrtakDil.Kultur), Font, new Point((int)p.X + 3, (int)p.Y - 14), Color.FromArgb(150, 30, 30));
            }
    }

    private void SinirlariCiz(Graphics g)
    {
        var m = _model!;
        using var sabitYuk = new Pen(Color.FromArgb(30, 90, 220), 3f);
        using var sizmaYuzu = new Pen(Color.FromArgb(0, 160, 80), 3f);
        using var debi = new Pen(Color.FromArgb(200, 120, 0), 3f);
        foreach (var k in m.SinirKosullari)
        {
            // Conditions pointing to a missing region or edge are skipped rather than drawn.
            if (k.BolgeIndeksi < 0 || k.BolgeIndeksi >= m.Bolgeler.Count) continue;
            var koseler = m.Bolgeler[k.BolgeIndeksi].Koseler;
            if (k.KenarIndeksi < 0 || k.KenarIndeksi >= koseler.Count) continue;
            var a = koseler[k.KenarIndeksi];
            // The edge runs from corner i to the next corner, wrapping so the last corner joins
            // the first.
            var b = koseler[(k.KenarIndeksi + 1) % koseler.Count];
            // No-flow edges draw nothing; every type not listed explicitly uses the flow pen.
            var kalem = k.Tur switch
            {
                SinirTuru.SabitYuk => sabitYuk,
                SinirTuru.SizmaYuzu => sizmaYuzu,
                SinirTuru.Akissiz => null,
                _ => debi
            };
            if (kalem != null) g.DrawLine(kalem, Ekran(a), Ekran(b));
        }
        using (var gecirimsiz = new Pen(Color.Black, 4f))
            foreach (var c in m.GecirimsizCizgiler) g.DrawLine(gecirimsiz, Ekran(c.Baslangic), Ekran(c.Bitis));
        using (var ic = new Pen(Color.FromArgb(30, 90, 220), 2f) { DashStyle = DashStyle.DashDot })
            foreach (var c in m.IcSabitYukCizgileri) g.DrawLine(ic, Ekran(c.Baslangic), Ekran(c.Bitis));
        using (var kuyu = new Pen(Color.FromArgb(120, 40, 160), 4f))
            foreach (var k in m.Kuyular) g.DrawLine(kuyu, Ekran(k.XM, k.FiltreUstKotM), Ekran(k.XM, k.FiltreAltKotM));
    }

    private void YapilariCiz(Graphics g)
    {
        double yuzey(double x) => DisHat.Count > 0 ? DisHat.Where(n => Math.Abs(n.X - x) < 1e9).Max(n => n.Y) : 0;
        foreach (var y in _yapilar)
        {
            // A NaN foundation level places the structure on the ground level found at its
            // mid-width.
            double taban = double.IsNaN(y.TemelKotuM) ? yuzey((y.X1M + y.X2M) / 2) : y.TemelKotuM;
            var a = Ekran(Math.Min(y.X1M, y.X2M), taban + y.YukseklikM);
            var b = Ekran(Math.Max(y.X1M, y.X2M), taban);
            var rect = RectangleF.FromLTRB(a.X, a.Y, b.X, b.Y);
            // Scene entries are matched by name; a category of 0 or more gives the category
            // colour, otherwise plain grey.
            var cizim = _yapiSahnesi?.Yapilar.FirstOrDefault(c => c.Ad == y.Ad);
            Color renk = cizim is { Kategori: >= 0 } ? Color.FromArgb(YapiSahnesi.KategoriRengi(cizim.Kategori)) : Color.FromArgb(200, 200, 200);
            using (var firca = new SolidBrush(Color.FromArgb(160, renk)))
                g.FillRectangle(firca, rect);
            g.DrawRectangle(Pens.Gray, rect.X, rect.Y, rect.Width, rect.Height);
            TextRenderer.DrawText(g, y.Ad, Font, new Point((int)rect.X + 2, (int)rect.Y + 2), Color.Black);
        }
        // The settled surface is drawn only when the scene reports settlement, and only curves
        // with at least two points.
        if (_oturmaGoster && _yapiSahnesi is { OturmaVar: true })
            using (var kalem = new Pen(Color.FromArgb(200, 40, 40), 1.6f))
                foreach (var egri in _yapiSahnesi.OturmusYuzey.Where(c => c.Count > 1))
                    g.DrawLines(kalem, egri.Select(Ekran).ToArray());
    }

    private void IzlemeleriCiz(Graphics g)
    {
        foreach (var n in _izlemeler)
        {
            var p = Ekran(n.XM, n.YM);
            g.FillEllipse(Brushes.Crimson, p.X - 4, p.Y - 4, 8, 8);
            TextRenderer.DrawText(g, n.Ad, Font, new Point((int)p.X + 6, (int)p.Y - 6), Color.Crimson);
        }
    }

    private bool KesitIcinde(double x, double z)
    {
        var dis = DisHat;
        // An outline with fewer than three points encloses nothing, so no point counts as inside.
        return dis.Count >= 3 && Geometri.Iceride(new Nk(x, z), dis);
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        // The transform is rebuilt here since the control may have resized since the last paint.
        if (_model == null || !DonusumKur()) return;
        var (x, z) = Dunya(e.X, e.Y);
        if (KesitIcinde(x, z)) NoktaUzerinde?.Invoke(x, z);
        else NoktaUzerinde?.Invoke(double.NaN, double.NaN);
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        base.OnMouseLeave(e);
        NoktaUzerinde?.Invoke(double.NaN, double.NaN);
    }

    protected override void OnMouseClick(MouseEventArgs e)
    {
        base.OnMouseClick(e);
        // Only left clicks are reported, and clicks outside the outline are ignored.
        if (e.Button != MouseButtons.Left || _model == null || !DonusumKur()) return;
        var (x, z) = Dunya(e.X, e.Y);
        if (KesitIcinde(x, z)) NoktaTiklandi?.Invoke(x, z);
    }
}
