/*
 * Builds a plan-view map that assigns every point of a foundation footprint to its nearest
 * borehole, and shows that map in a window. SondajAtamasi turns boreholes that have plan
 * coordinates into seeds and derives the footprint polygon either from an imported polygon or from
 * the foundation type and dimensions. It passes both to SondajVoronoi, which returns the cells. It
 * also offers a nearest-borehole lookup, a raster grid assignment and a tab-separated table.
 * SondajHaritasiForm computes the result once in its constructor, fills a grid and a notes box,
 * and draws cells, seeds, reach circles and a scale bar on every repaint. PlanGoruntusu reuses the
 * same drawing to render an off-screen bitmap.
 */
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using QuadeLin.Ortak;
using BrireVio.Models;

namespace BrireVio;

internal static class SondajAtamasi
{
    /// <summary>
    /// Boreholes without plan coordinates are skipped. The seed order follows proje.Boreholes, and
    /// indices returned by SondajVoronoi are resolved against this same list.
    /// </summary>
    internal static List<SondajCekirdegi> Cekirdekler(ProjectData proje)
    {
        List<SondajCekirdegi> cekirdekler = new();

        foreach (BoreholeData sondaj in proje.Boreholes)
        {
            if (!sondaj.PlanCoordinateSet)
                continue;

            cekirdekler.Add(new SondajCekirdegi(
                sondaj.Name,
                (double)sondaj.PlanX,
                (double)sondaj.PlanY));
        }

        return cekirdekler;
    }

    /// <summary>
    /// Returns the complement of Cekirdekler's filter, so Coz can report which boreholes were left
    /// off the map.
    /// </summary>
    internal static List<string> KoordinatsizSondajlar(ProjectData proje)
    {
        return proje.Boreholes
            .Where(s => !s.PlanCoordinateSet)
            .Select(s => s.Name)
            .ToList();
    }

    internal static List<VnNokta> TemelSiniri(ProjectData proje)
    {
        List<FoundationPlanPoint> polygon;
        // The imported polygon is used only when the mode matches "DXF" in any letter case and it
        // has at least three points. Otherwise the outline is rebuilt from the type and
        // dimensions.
        if (string.Equals(proje.Building.FoundationPlanGeometryMode, "DXF", StringComparison.OrdinalIgnoreCase) &&
            proje.Building.FoundationPlanPolygon.Count >= 3)
        {
            // Copies each point into a new FoundationPlanPoint, so later steps work on their own
            // list rather than the building's polygon.
            polygon = proje.Building.FoundationPlanPolygon.Select(p => new FoundationPlanPoint { X = p.X, Y = p.Y }).ToList();
        }
        else
        {
            string tip = (proje.Building.FoundationType ?? string.Empty).Trim();
            // This is an exact comparison after trimming. Any other type string, including an
            // empty one, falls through to the rectangle.
            if (tip == "Dairesel Tekil")
            {
                // The diameter falls back to the foundation short side, floored at 0.10. For
                // example, diameter 0 and short side 0.05 give a 0.10 circle, approximated with 96
                // points.
                decimal cap = proje.Building.CircularFoundationDiameter > 0m
                    ? proje.Building.CircularFoundationDiameter
                    : Math.Max(0.10m, proje.Building.FoundationShortSide);
                polygon = FoundationGeometryTools.Circle(cap, 96);
            }
            else
            {
                // Each foundation side falls back to the building side when it is not positive.
                // Both are then floored at 0.10, so a zero-size building still yields a 0.10 ×
                // 0.10 rectangle.
                decimal boy = proje.Building.FoundationShortSide > 0m ? proje.Building.FoundationShortSide : proje.Building.ShortSide;
                decimal uzunKenar = proje.Building.FoundationLongSide > 0m ? proje.Building.FoundationLongSide : proje.Building.LongSide;
                polygon = FoundationGeometryTools.Rectangle(Math.Max(0.10m, boy), Math.Max(0.10m, uzunKenar));
            }
        }

        // Converts decimal plan points to double before SondajVoronoi.Temizle processes the ring.
        return SondajVoronoi.Temizle(polygon.Select(p => new VnNokta((double)p.X, (double)p.Y)).ToList());
    }

    /// <summary>
    /// If every borehole has coordinates, the solver result is returned as is. Otherwise the
    /// exclusion note is placed first, and `with` yields a copy carrying the new note list.
    /// </summary>
    internal static VoronoiSonucu Coz(ProjectData proje)
    {
        VoronoiSonucu sonuc = SondajVoronoi.Hucrele(Cekirdekler(proje), TemelSiniri(proje));
        List<string> koordinatsizler = KoordinatsizSondajlar(proje);
        if (koordinatsizler.Count == 0)
            return sonuc;
        List<string> notlar = sonuc.Notlar.ToList();
        notlar.Insert(0, "Plan koordinatı girilmemiş sondaj(lar) haritaya alınmadı: " +
                         string.Join(", ", koordinatsizler) + ".");
        return sonuc with { Notlar = notlar };
    }

    /// <summary>Plandaki noktaya en yakın sondaj.
    /// Koordinatlı sondaj yoksa veya atanamadıysa ilk sondaj döner.</summary>
    internal static BoreholeData? SondajNoktada(ProjectData proje, double x, double y)
    {
        // Seeds are rebuilt from the project on each call. With no seeds, or with a negative index
        // from EnYakin, the first borehole or null is returned.
        List<SondajCekirdegi> cekirdekler = Cekirdekler(proje);
        if (cekirdekler.Count == 0)
            return proje.Boreholes.FirstOrDefault();
        int bulunan = SondajVoronoi.EnYakin(cekirdekler, x, y);
        if (bulunan < 0)
            return proje.Boreholes.FirstOrDefault();
        string ad = cekirdekler[bulunan].Ad;
        // The seed is mapped back by name. With duplicate names, the first matching borehole wins.
        return proje.Boreholes.FirstOrDefault(s => s.Name == ad) ?? proje.Boreholes.FirstOrDefault();
    }

    /// <summary>Raster izgara için nokta -&gt; sondaj haritası (boş = atanamadı).</summary>
    internal static string[] IzgaraAtamasi(ProjectData proje, double x0, double y0,
                                           double dx, double dy, int sutunSayisi, int satirSayisi)
    {
        List<SondajCekirdegi> cekirdekler = Cekirdekler(proje);
        // Cells come back as seed indices. A negative index means the cell got no borehole and
        // becomes an empty string below.
        int[] atama = SondajVoronoi.AtamaIzgarasi(cekirdekler, x0, y0, dx, dy, sutunSayisi, satirSayisi);
        string[] adlar = new string[atama.Length];

        for (int i = 0; i < atama.Length; i++)
            adlar[i] = atama[i] >= 0 ? cekirdekler[atama[i]].Ad : string.Empty;

        return adlar;
    }

    /// <summary>
    /// Returns an empty list when solving failed or the boundary area is not positive, which also
    /// avoids a division by zero. Each row is name, area, share and farthest distance, separated by
    /// tabs. For example, a 25 m² cell in a 100 m² footprint shows "%25.0".
    /// </summary>
    internal static List<string> EtkiAlaniTablosu(VoronoiSonucu sonuc)
    {
        List<string> satirlar = new();
        if (!sonuc.Basarili || sonuc.SinirAlani <= 0.0)
            return satirlar;
        foreach (VoronoiHucre hucre in sonuc.Hucreler.OrderByDescending(h => h.Alan))
        {
            satirlar.Add(FormattableString.Invariant(
                $"{hucre.SondajAdi}\t{hucre.Alan:0.00} m²\t%{hucre.Alan / sonuc.SinirAlani * 100.0:0.0}\t{hucre.EnUzakNokta:0.0} m"));
        }
        return satirlar;
    }
}

/// <summary>Her sondajın temel planındaki zon sınırlarını Voronoi
/// hücreleriyle gösteren görsel denetim ekranı.</summary>
internal sealed class SondajHaritasiForm : Form
{
    /// <summary>
    /// All colours have alpha 70, so overlapping fills and the white background stay visible. They
    /// are cycled by cell order, so the ninth cell reuses the first colour.
    /// </summary>
    private static readonly Color[] Paleti =
    {
        Color.FromArgb(70, 52, 120, 181),   // mavi
        Color.FromArgb(70, 214, 137, 16),   // turuncu
        Color.FromArgb(70, 39, 152, 98),    // yeşil
        Color.FromArgb(70, 176, 58, 46),    // kırmızı
        Color.FromArgb(70, 125, 84, 168),   // mor
        Color.FromArgb(70, 22, 145, 160),   // deniz
        Color.FromArgb(70, 191, 121, 154),  // gül
        Color.FromArgb(70, 108, 122, 137)   // gri
    };

    /// <summary>Önizleme için haritayı 150 DPI'lı bellek bitmapine çizer.
    /// Bitmap sahipliği çağırana geçer (using ile serbest bırakılmalı).</summary>
    internal static Bitmap PlanGoruntusu(ProjectData proje, int genislik, int yukseklik)
    {
        using SondajHaritasiForm form = new(proje);
        // A whole form is built only to reuse its computed result and Ciz. It is disposed when
        // this method ends, while the bitmap is returned to the caller.
        Bitmap bmp = new(genislik, yukseklik, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
        bmp.SetResolution(150f, 150f);
        using Graphics g = Graphics.FromImage(bmp);
        g.Clear(Color.White);
        form.Ciz(g, new Rectangle(0, 0, genislik, yukseklik));
        return bmp;
    }

    /// <summary>
    /// The result and seeds are captured once at construction, so the map does not follow later
    /// changes to the project.
    /// </summary>
    private readonly VoronoiSonucu _sonuc;
    private readonly List<SondajCekirdegi> _cekirdekler;
    private IContainer? components;
    private Panel pnlCizim = null!;
    private Panel pnlSag = null!;
    private TextBox txtNotlar = null!;
    private DataGridView dgvTablo = null!;
    private DataGridViewTextBoxColumn colSondaj = null!;
    private DataGridViewTextBoxColumn colEtkiAlani = null!;
    private DataGridViewTextBoxColumn colPay = null!;
    private DataGridViewTextBoxColumn colEnUzak = null!;

    internal SondajHaritasiForm(ProjectData proje)
    {
        _sonuc = SondajAtamasi.Coz(proje);
        _cekirdekler = SondajAtamasi.Cekirdekler(proje);

        InitializeComponent();

        // InitializeComponent must run first because dgvTablo is created there. Rows use the same
        // descending-area order as EtkiAlaniTablosu, and the share column shows a dash when the
        // boundary area is zero.
        foreach (VoronoiHucre hucre in _sonuc.Hucreler.OrderByDescending(h => h.Alan))
        {
            dgvTablo.Rows.Add(
                hucre.SondajAdi,
                FormattableString.Invariant($"{hucre.Alan:0.00} m²"),
                _sonuc.SinirAlani > 0.0
                    ? FormattableString.Invariant($"%{hucre.Alan / _sonuc.SinirAlani * 100.0:0.0}")
                    : "—",
                FormattableString.Invariant($"{hucre.EnUzakNokta:0.0} m"));
        }

        StringBuilder sb = new();
        sb.AppendLine(_sonuc.Mesaj);
        sb.AppendLine();
        sb.AppendLine(FormattableString.Invariant($"Temel oturma alanı: {_sonuc.SinirAlani:0.00} m²"));
        sb.AppendLine(FormattableString.Invariant($"Hücrelerin toplamı: {_sonuc.KapsananAlan:0.00} m²"));
        sb.AppendLine();
        sb.AppendLine("ATAMA KURALI: SERT. Plandaki her nokta en yakın");
        sb.AppendLine("sondajın profilini aynen alır; komşu sondajlar");
        sb.AppendLine("arasında harmanlama YAPILMAZ. Hücre sınırında");
        sb.AppendLine("profil bir anda değişir.");
        if (_sonuc.Notlar.Count > 0)
        {
            sb.AppendLine();
            sb.AppendLine("NOTLAR");
            foreach (string not in _sonuc.Notlar)
                sb.AppendLine("• " + not);
        }
        txtNotlar.Text = sb.ToString();
    }

    /// <summary>
    /// Both on-screen painting and PlanGoruntusu draw through Ciz, so the panel and the exported
    /// image match. Resizing invalidates the panel to force a redraw.
    /// </summary>
    private void pnlCizim_Paint(object? sender, PaintEventArgs e) => Ciz(e.Graphics, pnlCizim.ClientRectangle);

    private void Ciz(Graphics g, Rectangle alan)
    {
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        if (!_sonuc.Basarili)
        {
            TextRenderer.DrawText(g, OrtakDil.Metin(_sonuc.Mesaj), Font, alan,
                Color.DimGray, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            return;
        }

        // Görünüm kutusu: hücreler + sondajlar
        double minX = double.MaxValue, maxX = double.MinValue, minY = double.MaxValue, maxY = double.MinValue;
        // The view box covers both the cell vertices and the seeds, so a borehole outside the
        // footprint still lands inside the view.
        void KutuyaEkle(double x, double y)
        {
            if (x < minX) minX = x;
            if (x > maxX) maxX = x;
            if (y < minY) minY = y;
            if (y > maxY) maxY = y;
        }
        foreach (VoronoiHucre h in _sonuc.Hucreler)
            foreach (VnNokta p in h.Poligon)
                KutuyaEkle(p.X, p.Y);
        foreach (SondajCekirdegi c in _cekirdekler)
            KutuyaEkle(c.X, c.Y);

        // If no points were added or the box is flat in one axis, nothing is drawn. This avoids a
        // zero or infinite scale.
        if (minX >= maxX || minY >= maxY)
            return;

        // Each side gets an 8% margin plus 0.5 plan units. A 20-unit-wide box gains 2.1 on each
        // side, giving 24.2.
        double payX = (maxX - minX) * 0.08 + 0.5;
        double payY = (maxY - minY) * 0.08 + 0.5;
        minX -= payX; maxX += payX; minY -= payY; maxY += payY;

        // One uniform scale keeps the plan undistorted, using the tighter axis after 20 px padding
        // per side. For example, a 604×641 px area and a 24.2×12 box give min(24.96, 53.4) = 24.96
        // px per unit.
        double olcek = Math.Min((alan.Width - 40) / (maxX - minX),
                                (alan.Height - 40) / (maxY - minY));
        double ox = alan.Left + 20 + ((alan.Width - 40) - (maxX - minX) * olcek) * 0.5;
        double oy = alan.Top + 20 + ((alan.Height - 40) - (maxY - minY) * olcek) * 0.5;

        PointF PlanNoktasi(VnNokta p) => EkranNoktasi(p.X, p.Y);
        // Y is flipped so that maxY maps to the top, because screen Y grows downward.
        PointF EkranNoktasi(double x, double y) =>
            new((float)(ox + (x - minX) * olcek), (float)(oy + (maxY - y) * olcek));

        // Hücre dolguları
        int sira = 0;
        // The counter advances even for skipped cells, so each cell's colour stays tied to its
        // position in the list.
        foreach (VoronoiHucre hucre in _sonuc.Hucreler)
        {
            PointF[] nokta = hucre.Poligon.Select(PlanNoktasi).ToArray();
            if (nokta.Length < 3)
            {
                sira++;
                continue;
            }
            using SolidBrush dolgu = new(Paleti[sira % Paleti.Length]);
            using Pen cizgi = new(Color.FromArgb(180, Color.Black), 1.0f)
            {
                DashStyle = System.Drawing.Drawing2D.DashStyle.Dash
            };
            g.FillPolygon(dolgu, nokta);
            g.DrawPolygon(cizgi, nokta);
            sira++;
        }

        // Hücre kenarları tekrar, ince çizgiyle
        foreach (VoronoiHucre hucre in _sonuc.Hucreler)
        {
            PointF[] nokta = hucre.Poligon.Select(PlanNoktasi).ToArray();
            if (nokta.Length < 3)
                continue;
            using Pen cizgi = new(Color.FromArgb(120, Color.Black), 0.8f);
            g.DrawPolygon(cizgi, nokta);
        }

        // Sondaj noktaları + etki daireleri
        using Font etiketFont = new("Segoe UI Semibold", 9f);
        foreach (VoronoiHucre hucre in _sonuc.Hucreler)
        {
            // Seeds are matched to cells by name. A cell with no matching seed gets no marker,
            // circle or label.
            SondajCekirdegi sondaj = _cekirdekler.FirstOrDefault(c => c.Ad == hucre.SondajAdi)!;
            if (sondaj is null)
                continue;

            PointF nokta = EkranNoktasi(sondaj.X, sondaj.Y);
            // The farthest-point distance times the scale gives the circle radius in pixels,
            // centred on the borehole.
            float yecap = (float)(hucre.EnUzakNokta * olcek);

            using (Pen halka = new(Color.FromArgb(110, Color.Black), 1.0f))
            {
                halka.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                g.DrawEllipse(halka, nokta.X - yecap, nokta.Y - yecap, 2 * yecap, 2 * yecap);
            }

            g.FillEllipse(Brushes.Black, nokta.X - 5, nokta.Y - 5, 10, 10);
            g.FillEllipse(Brushes.White, nokta.X - 2, nokta.Y - 2, 4, 4);

            string etiket = FormattableString.Invariant($"{hucre.SondajAdi}  ({sondaj.X:0.0}; {sondaj.Y:0.0})");
            // The label is measured first so that a mostly opaque white box can be placed behind
            // the text, keeping it readable over the fills.
            SizeF etiketBoyu = g.MeasureString(OrtakDil.Metin(etiket), etiketFont);
            using SolidBrush fon = new(Color.FromArgb(215, Color.White));
            g.FillRectangle(fon, nokta.X + 8, nokta.Y - etiketBoyu.Height / 2f,
                etiketBoyu.Width + 4, etiketBoyu.Height);
            g.DrawString(OrtakDil.Metin(etiket), etiketFont, Brushes.Black,
                nokta.X + 10, nokta.Y - etiketBoyu.Height / 2f);
        }

        // Ölçek çubuğu (yuvarlatılmış metre)
        double ampHam = (maxX - minX) / 5.0;
        double ampTaban = Math.Pow(10.0, Math.Floor(Math.Log10(Math.Max(1e-6, ampHam))));
        double ampMetre = Math.Max(ampTaban, Math.Round(ampHam / ampTaban) * ampTaban);
        PointF baslangic = new(alan.Left + 24, alan.Bottom - 26);
        PointF bitis = new(baslangic.X + (float)(ampMetre * olcek), baslangic.Y);
        using (Pen ol = new(Color.Black, 2.0f))
        {
            g.DrawLine(ol, baslangic, bitis);
            g.DrawLine(ol, baslangic.X, baslangic.Y - 4, baslangic.X, baslangic.Y + 4);
            g.DrawLine(ol, bitis.X, baslangic.Y - 4, bitis.X, baslangic.Y + 4);
        }
        g.DrawString(OrtakDil.Metin(FormattableString.Invariant($"{ampMetre:0.#} m")), Font, Brushes.Black,
            baslangic.X, baslangic.Y + 4);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
            components?.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Docking is laid out in reverse of the add order. pnlSag, added last, takes the right edge
    /// before pnlCizim fills the rest. Inside pnlSag, the grid takes the top and the notes box
    /// fills below it.
    /// </summary>
    private void InitializeComponent()
    {
        pnlCizim = new Panel();
        pnlSag = new Panel();
        txtNotlar = new TextBox();
        dgvTablo = new DataGridView();
        colSondaj = new DataGridViewTextBoxColumn();
        colEtkiAlani = new DataGridViewTextBoxColumn();
        colPay = new DataGridViewTextBoxColumn();
        colEnUzak = new DataGridViewTextBoxColumn();
        pnlSag.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)dgvTablo).BeginInit();
        SuspendLayout();
        // 
        // pnlCizim
        // 
        pnlCizim.BackColor = Color.White;
        pnlCizim.Dock = DockStyle.Fill;
        pnlCizim.Location = new Point(0, 0);
        pnlCizim.Name = "pnlCizim";
        pnlCizim.Size = new Size(644, 681);
        pnlCizim.TabIndex = 0;
        pnlCizim.Paint += pnlCizim_Paint;
        pnlCizim.Resize += (s, e) => pnlCizim.Invalidate();
        // 
        // pnlSag
        // 
        pnlSag.Controls.Add(txtNotlar);
        pnlSag.Controls.Add(dgvTablo);
        pnlSag.Dock = DockStyle.Right;
        pnlSag.Location = new Point(644, 0);
        pnlSag.Name = "pnlSag";
        pnlSag.Padding = new Padding(8);
        pnlSag.Size = new Size(380, 681);
        pnlSag.TabIndex = 1;
        // 
        // txtNotlar
        // 
        txtNotlar.Dock = DockStyle.Fill;
        txtNotlar.Font = new Font("Segoe UI", 8.8F);
        txtNotlar.Location = new Point(8, 248);
        txtNotlar.Multiline = true;
        txtNotlar.Name = "txtNotlar";
        txtNotlar.ReadOnly = true;
        txtNotlar.ScrollBars = ScrollBars.Vertical;
        txtNotlar.Size = new Size(364, 425);
        txtNotlar.TabIndex = 0;
        // 
        // dgvTablo
        // 
        dgvTablo.AllowUserToAddRows = false;
        dgvTablo.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        dgvTablo.Columns.AddRange(new DataGridViewColumn[] { colSondaj, colEtkiAlani, colPay, colEnUzak });
        dgvTablo.Dock = DockStyle.Top;
        dgvTablo.Location = new Point(8, 8);
        dgvTablo.Name = "dgvTablo";
        dgvTablo.ReadOnly = true;
        dgvTablo.RowHeadersVisible = false;
        dgvTablo.Size = new Size(364, 240);
        dgvTablo.TabIndex = 1;
        // 
        // colSondaj
        // 
        colSondaj.HeaderText = "Sondaj";
        colSondaj.Name = "Sondaj";
        // 
        // colEtkiAlani
        // 
        colEtkiAlani.HeaderText = "Etki alanı";
        colEtkiAlani.Name = "Etki alanı";
        // 
        // colPay
        // 
        colPay.HeaderText = "Pay";
        colPay.Name = "Pay";
        // 
        // colEnUzak
        // 
        colEnUzak.HeaderText = "En uzak köşe";
        colEnUzak.Name = "En uzak köşe";
        // 
        // SondajHaritasiForm
        // 
        Controls.Add(pnlCizim);
        Controls.Add(pnlSag);
        DoubleBuffered = true;
        Font = new Font("Segoe UI", 9F);
        Name = "SondajHaritasiForm";
        Size = new Size(1040, 720);
        StartPosition = FormStartPosition.CenterParent;
        Text = "Sondaj Etki Alanları — temel planına sert atama";
        pnlSag.ResumeLayout(false);
        pnlSag.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)dgvTablo).EndInit();
        ResumeLayout(false);
    }
}
