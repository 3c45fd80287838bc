/*
 * Lets the user assign a role to each layer of a read DXF drawing, re-solves the plan with that
 * mapping and draws a live preview of the raw shapes, the solved plan and its problems. The
 * constructor builds `_esleme` from the given or the automatic mapping, then fills the grid and
 * the unit list while `_kurulumda` holds the event handlers back, and finally solves and fits the
 * view. Role edits only change `_esleme` and repaint. A unit change, the guess button and both
 * save paths call `CozumuHesapla` again. All preview code shares one view state: the world point
 * drawn at the panel centre and a pixels-per-metre scale.
 */
using KazikTemelleri.Cizim;
using KazikTemelleri.Domain;
using KazikTemelleri.Plan;
using QuadeLin.Ortak;
using CizimBirimi = ZeminIyilestirme.Plan.CizimBirimi;
using CizimBirimiUzantilari = ZeminIyilestirme.Plan.CizimBirimiUzantilari;

namespace KazikTemelleri.Ui;

/// <summary>
/// DXF katman-eşleme ekranı. Her katman bir listede görünür; çözücü rolü otomatik önerir, kullanıcı
/// gerekirse tek tıkla değiştirir. Sağda canlı önizleme: çözülen plan ve bulunan sorunlar işaretli.
/// </summary>
public sealed partial class DxfKatmanEslemePenceresi : Form
{
    /// <summary>
    /// `RolSirasi` and `RolAdlari` are parallel arrays: a role's index in `RolSirasi` is the index
    /// of its display name in `RolAdlari`. The constructor and `TabloHucreDegisti` both convert
    /// through that index, so the two arrays must keep the same order and length.
    /// </summary>
    private static readonly PlanKatmanRolu[] RolSirasi = { PlanKatmanRolu.Yok, PlanKatmanRolu.RadyeDiseKenari, PlanKatmanRolu.Eleman, PlanKatmanRolu.Dikme, PlanKatmanRolu.Akis, PlanKatmanRolu.AkisYazisi };
    private static readonly string[] RolAdlari = { "(yok / bilinmiyor)", "Radye Kenarı", "Eleman", "Dikme / Kazık", "Akış Göstergesi", "Akış Yazısı" };

    private SplitContainer ana;
    private DataGridView tablo;
    private DataGridViewTextBoxColumn colKatman;
    private DataGridViewTextBoxColumn colIcerik;
    private DataGridViewComboBoxColumn colRol;
    private FlowLayoutPanel ustBant;
    private Label lblBirim;
    private ComboBox cboBirim;
    private Button btnOtomatik;
    private ListBox lstSorunlar;
    private Label lblOzet;
    private EslemeOnizlemePaneli onizleme;
    private FlowLayoutPanel alt;
    private Button btnIptal;
    private Button btnKaydet;
    private Button btnSablon;
    private Button btnKaydetKabul;

    /// <summary>Kullanıcının onayladığı katman-rol eşlemesi.</summary>
    public IReadOnlyDictionary<string, PlanKatmanRolu> Esleme => _esleme;
    /// <summary>Seçilen çizim birimi.</summary>
    public CizimBirimi Birim { get; private set; }
    /// <summary>Eşleme penceresi kapandıktan sonra ana ekranın kullanacağı çözülmüş plan.</summary>
    public EslemeliPlanSonucu Sonuc => _sonuc;

    /// <summary>
    /// Keys compare case-insensitively, so layers whose names differ only by letter case share one
    /// role.
    /// </summary>
    private readonly Dictionary<string, PlanKatmanRolu> _esleme;
    private readonly CizimOkumaSonucu _cizim;
    private EslemeliPlanSonucu _sonuc;
    /// <summary>
    /// True only while the constructor fills the controls, so the handlers raised by those
    /// programmatic changes return at once.
    /// </summary>
    private bool _kurulumda;
    /// <summary>
    /// `_gercekMinX` and `_gercekMaxY` hold the world point, in metres, that is drawn at the panel
    /// centre; `_olcek` is pixels per metre.
    /// </summary>
    private double _gercekMinX, _gercekMaxY, _olcek = 1.0;
    /// <summary>
    /// Matched by reference in `Onizleme_Paint`. It is reset on every solve because the problem
    /// list is rebuilt.
    /// </summary>
    private PlanSorunu _secilenSorun;

    /// <param name="cizim">DXF'ten okunan şekiller.</param>
    /// <param name="birim">Önerilen çizim birimi.</param>
    /// <param name="baslangic">Önceki kayıtlı eşleme; verilmezse otomatik eşleme üretilir.</param>
    public DxfKatmanEslemePenceresi(CizimOkumaSonucu cizim, CizimBirimi birim,
        IReadOnlyDictionary<string, PlanKatmanRolu>? baslangic = null)
    {
        InitializeComponent();
        _cizim = cizim;
        Birim = birim;
        // Copied into a new dictionary with its own comparer, so edits here never touch the
        // caller's mapping. When `baslangic` is null, the automatic mapping is built from the
        // drawing's layers and the saved mapping record.
        _esleme = new Dictionary<string, PlanKatmanRolu>(
            (baslangic ?? GpPlanBicimi.OtomatikEsle(cizim.Katmanlar, KatmanEslemeKaydi.Oku())).ToDictionary(p => p.Key, p => p.Value),
            StringComparer.OrdinalIgnoreCase);

        _kurulumda = true;
        // The role names are added before any row, so each cell value written below is a valid
        // combo choice.
        colRol.Items.AddRange(RolAdlari);
        foreach (CizimBirimi b in Enum.GetValues(typeof(CizimBirimi)))
            cboBirim.Items.Add(CizimBirimiUzantilari.Ad(b));
        // Setting `SelectedItem` raises `SelectedIndexChanged`, which `_kurulumda` makes the
        // handler ignore.
        cboBirim.SelectedItem = CizimBirimiUzantilari.Ad(birim);

        foreach (string katman in cizim.Katmanlar)
        {
            // A layer missing from the mapping is stored explicitly as `Yok`, so every layer of
            // the drawing has a key afterwards.
            PlanKatmanRolu rol = _esleme.TryGetValue(katman, out var r) ? r : PlanKatmanRolu.Yok;
            _esleme[katman] = rol;
            tablo.Rows.Add(katman, IcerikOzeti(katman), RolAdlari[Array.IndexOf(RolSirasi, rol)]);
        }
        _kurulumda = false;

        if (GpPlanBicimi.GpMi(cizim))
            lblOzet.Text = OrtakDil.Metin("Bu plan bizim sayfa şablonumuzdan geliyor — katmanlar otomatik eşlendi.");

        Ortak.UygulaFormBicimi(this);
        // Solving first fills the problem list and the summary; fitting then sets the view from
        // the raw geometry and the current unit.
        CozumuHesapla();
        OnizlemeyiSigdir();
    }

    /// <summary>Katmanın yaklaşık içeriği (polyline / çizgi / daire / yazı sayısı) — kullanıcının rolü
    /// tek bakışta seçebilmesi için.</summary>
    private string IcerikOzeti(string katman)
    {
        // Counts this layer's shapes in each collection, matching names case-insensitively; a
        // layer with no shapes gets an empty string.
        int dogru = _cizim.Dogrular.Count(d => Esit(d.Katman, katman));
        int poligon = _cizim.Poligonlar.Count(p => Esit(p.Katman, katman));
        int daire = _cizim.Daireler.Count(d => Esit(d.Katman, katman));
        int yazi = _cizim.Etiketler.Count(e => Esit(e.Katman, katman));
        var parcalar = new List<string>();
        if (poligon > 0) parcalar.Add($"{poligon} polyline");
        if (dogru > 0) parcalar.Add($"{dogru} çizgi");
        if (daire > 0) parcalar.Add($"{daire} daire");
        if (yazi > 0) parcalar.Add($"{yazi} yazı");
        return string.Join(", ", parcalar);
    }

    private static bool Esit(string katman, string secimKatmani)
        => string.Equals(katman, secimKatmani, StringComparison.OrdinalIgnoreCase);

    private void TabloCommit(object? sender, EventArgs e)
    {
        // A combo cell normally commits only when the cell loses focus. Committing as soon as it
        // is dirty makes `CellValueChanged` fire right when a role is picked.
        if (tablo.IsCurrentCellDirty) tablo.CommitEdit(DataGridViewDataErrorContexts.Commit);
    }

    private void TabloHucreDegisti(object? sender, DataGridViewCellEventArgs e)
    {
        // Skips the header row (index -1) and every column but the role column.
        if (_kurulumda || e.RowIndex < 0 || e.ColumnIndex != colRol.Index) return;
        DataGridViewRow satir = tablo.Rows[e.RowIndex];
        string katman = satir.Cells[colKatman.Index].Value?.ToString() ?? "";
        string adi = satir.Cells[colRol.Index].Value?.ToString() ?? "";
        // Turns the display name back into a role through the shared index; an unknown name
        // becomes `Yok`.
        int rolIdx = Array.IndexOf(RolAdlari, adi);
        _esleme[katman] = rolIdx >= 0 ? RolSirasi[rolIdx] : PlanKatmanRolu.Yok;
        // Only repaints: the raw shapes recolour at once because `RolAl` reads `_esleme`, but
        // `_sonuc` and the summary keep the previous mapping until `CozumuHesapla` runs again.
        onizleme.Invalidate();
    }

    private void cboBirim_SelectedIndexChanged(object? sender, EventArgs e)
    {
        if (_kurulumda) return;
        // Finds the unit whose display name equals the selected text; if none matches, `Birim`
        // stays unchanged.
        foreach (CizimBirimi b in Enum.GetValues(typeof(CizimBirimi)))
            if (CizimBirimiUzantilari.Ad(b) == (cboBirim.SelectedItem?.ToString() ?? "")) Birim = b;
        CozumuHesapla();
        // The view is refitted because a new unit changes the metre multiplier, and with it the
        // extents of the drawing.
        OnizlemeyiSigdir();
    }

    private void btnOtomatik_Click(object? sender, EventArgs e) => CozumuHesapla();

    private void CozumuHesapla()
    {
        _sonuc = EslemeliPlanCozucu.Coz(_cizim, Birim, _esleme);
        _secilenSorun = null;
        lstSorunlar.Items.Clear();
        foreach (PlanSorunu s in _sonuc.Sorunlar) lstSorunlar.Items.Add(s.Metin);
        UstYapiPlanSonucu plan = _sonuc.Plan;
        int dairesel = plan.Elemanlar.Count(x => x.Tip == ElemanTipi.Kazik);
        lblOzet.Text = OrtakDil.K("Plandan:  {0} dairesel dikme  ·  {1} radye elemanı  ·  {2} m² radye  ·  {3} akış göstergesi  ·  {4} sorun", dairesel, plan.Elemanlar.Count - dairesel, plan.RadyeAlanM2, _sonuc.Kaziklar.Count, _sonuc.Sorunlar.Count);
        onizleme.Invalidate();
    }

    private void lstSorunlar_SelectedIndexChanged(object? sender, EventArgs e)
    {
        // The list items were added in the same order as `_sonuc.Sorunlar`, so the selected index
        // addresses the same problem.
        if (_sonuc == null || lstSorunlar.SelectedIndex < 0 || lstSorunlar.SelectedIndex >= _sonuc.Sorunlar.Count) return;
        _secilenSorun = _sonuc.Sorunlar[lstSorunlar.SelectedIndex];
        _gercekMinX = _secilenSorun.XM;
        _gercekMaxY = _secilenSorun.YM;
        // Centres the view on the problem and zooms in to at least min(width, height)/6 pixels per
        // metre, but never zooms out. Example: a 600×480 panel gives 80 px/m, so about 6 m fills
        // the shorter side.
        _olcek = Math.Max(_olcek, Math.Min(onizleme.Width, onizleme.Height) / 6.0);
        onizleme.Invalidate();
    }

    private void Kabul(object? sender, EventArgs e)
    {
        // Re-solves so that `Sonuc` reflects the latest role edits before the form closes, then
        // saves the mapping for the next session.
        CozumuHesapla();
        KatmanEslemeKaydi.Kaydet(_esleme);
        DialogResult = DialogResult.OK;
        Close();
    }

    private void btnKaydet_Click(object? sender, EventArgs e)
    {
        CozumuHesapla();
        // Saving is refused when the solved plan was not computed.
        if (_sonuc == null || !_sonuc.Plan.Hesaplandi)
        {
            Ortak.Uyari(this, "Bu eşlemeyle plan çıkmıyor. Önizlemeye bakın:\nradye ve eleman kenarlarının katmanı seçilmeli.", "Plan kaydedilemedi");
            return;
        }
        using SaveFileDialog fd = new()
        {
            Title = OrtakDil.Metin("Çözülen planı DXF olarak kaydet"),
            Filter = OrtakDil.Metin("DXF çizimi (*.dxf)|*.dxf"),
            FileName = Path.GetFileNameWithoutExtension(_cizim.DosyaAdi) + "_plan",
        };
        if (fd.ShowDialog(this) != DialogResult.OK) return;
        DxfYazici.Kaydet(fd.FileName, GpPlanYazici.PlaniYaz(_sonuc));
        Ortak.Bilgi(this, "Plan kaydedildi.\nArtık programın kendi programınızın DXF beklediği biçimde çizim üretir.", "Plan kaydedilemedi");
    }

    /// <summary>
    /// `SablonKaydet` is static, so it can also be called without an open mapping form.
    /// </summary>
    private void btnSablonKaydet_Click(object? sender, EventArgs e) => SablonKaydet(this);

    /// <summary>Boş bir GP-plan DXF'ini kaydetme diyaloğuyla kaydeder.</summary>
    public static void SablonKaydet(IWin32Window? sahip)
    {
        using SaveFileDialog fd = new()
        {
            Title = OrtakDil.Metin("Boş plan şablonunu kaydet"),
            Filter = OrtakDil.Metin("DXF çizimi (*.dxf)|*.dxf"),
            FileName = "GeoteknikPro_kazik_plani_sablonu",
        };
        if (fd.ShowDialog(sahip) != DialogResult.OK) return;
        DxfYazici.Kaydet(fd.FileName, GpPlanYazici.Sablon());
    }

    private void Onizleme_Resize(object? sender, EventArgs e) => onizleme.Invalidate();

    private void Onizleme_DoubleClick(object? sender, EventArgs e)
    {
        OnizlemeyiSigdir();
        onizleme.Invalidate();
    }

    private void Onizleme_MouseWheel(object? sender, MouseEventArgs e)
    {
        (double wx, double wy) = EkranGercek(e.X, e.Y);
        _olcek *= e.Delta > 0 ? 1.25 : 0.8;
        (float ex, float ey) = GercekEkran(wx, wy);
        _gercekMinX += (ex - e.X) / _olcek;
        _gercekMaxY -= (ey - e.Y) / _olcek;
        onizleme.Invalidate();
    }

    private void OnizlemeyiSigdir()
    {
        // Raw coordinates are in drawing units; multiplying by this factor gives metres.
        double c = CizimBirimiUzantilari.MetreCarpani(Birim);
        // Extents come only from straight-line ends and circle centres. Polygons, arc segments and
        // labels do not count.
        var noktalar = _cizim.Dogrular.SelectMany(d => new[] { d.A, d.B }).Select(n => (n.X * c, n.Y * c))
            .ToList();
        noktalar.AddRange(_cizim.Daireler.Select(d => (d.X * c, d.Y * c)));
        // With no points, the view centres on the origin at 10 px/m.
        if (noktalar.Count == 0) { _gercekMinX = _gercekMaxY = 0; _olcek = 10; return; }
        double minX = noktalar.Min(p => p.Item1), maxX = noktalar.Max(p => p.Item1);
        double minY = noktalar.Min(p => p.Item2), maxY = noktalar.Max(p => p.Item2);
        // The view centre is the middle of the bounding box.
        _gercekMinX = (minX + maxX) / 2; _gercekMaxY = (minY + maxY) / 2;
        // Spans are at least 1 m, which avoids dividing by zero for a single point or a straight
        // row of points.
        double gen = Math.Max(1.0, maxX - minX), yuk = Math.Max(1.0, maxY - minY);
        // The larger span fills 92% of the panel, and the panel size is taken as at least 50 px.
        // Example: 20×10 m on a 600×400 panel gives min(30, 40)·0.92 = 27.6 px/m.
        _olcek = 0.92 * Math.Min(Math.Max(50, onizleme.Width) / gen, Math.Max(50, onizleme.Height) / yuk);
    }

    /// <summary>
    /// World to screen: offset from the view centre times the scale, with y flipped.
    /// </summary>
    private (float Ex, float Ey) GercekEkran(double x, double y)
        => ((float)(onizleme.Width / 2.0 + (x - _gercekMinX) * _olcek),
            (float)(onizleme.Height / 2.0 - (y - _gercekMaxY) * _olcek));

    /// <summary>
    /// The exact inverse of `GercekEkran`.
    /// </summary>
    private (double X, double Y) EkranGercek(float ex, float ey)
        => (_gercekMinX + (ex - onizleme.Width / 2.0) / _olcek,
            _gercekMaxY - (ey - onizleme.Height / 2.0) / _olcek);

    /// <summary>Katman rolünün önizleme rengi: tanınan roller renkli, tanınmayanlar açık gri.</summary>
    private static Color RolRengi(PlanKatmanRolu r) => r switch
    {
        PlanKatmanRolu.RadyeDiseKenari => Color.FromArgb(60, 60, 60),
        PlanKatmanRolu.Eleman => Color.FromArgb(200, 50, 40),
        PlanKatmanRolu.Dikme => Color.FromArgb(40, 90, 190),
        PlanKatmanRolu.Akis => Color.FromArgb(30, 140, 60),
        PlanKatmanRolu.AkisYazisi => Color.FromArgb(150, 60, 170),
        _ => Color.FromArgb(215, 218, 222),
    };

    private void Onizleme_Paint(object? sender, PaintEventArgs e)
    {
        Graphics g = e.Graphics;
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        g.Clear(Color.White);
        double carpan = CizimBirimiUzantilari.MetreCarpani(Birim);

        // Raw lines, including arc segments, are coloured by their layer's current role and
        // converted to metres. Solved-plan coordinates below go to `GercekEkran` without the
        // multiplier.
        foreach (Dogru x in _cizim.Dogrular.Concat(_cizim.YayDogrulari))
        {
            using Pen pen = new Pen(RolRengi(RolAl(x.Katman)), 1f);
            var a = GercekEkran(x.A.X * carpan, x.A.Y * carpan);
            var b = GercekEkran(x.B.X * carpan, x.B.Y * carpan);
            g.DrawLine(pen, a.Ex, a.Ey, b.Ex, b.Ey);
        }
        foreach (CizimDairesi d in _cizim.Daireler)
        {
            using Pen pen = new Pen(RolRengi(RolAl(d.Katman)), 1f);
            var m = GercekEkran(d.X * carpan, d.Y * carpan);
            // Circle radius converted to metres, then to pixels.
            float r = (float)(d.R * carpan * _olcek);
            g.DrawEllipse(pen, m.Ex - r, m.Ey - r, 2 * r, 2 * r);
        }

        if (_sonuc != null)
        {
            UstYapiPlanSonucu plan = _sonuc.Plan;
            // The slab boundary is drawn only when it has at least three points.
            if (plan.RadyeSiniri.Count >= 3)
            {
                using Pen p = new Pen(Color.Black, 2.2f);
                g.DrawPolygon(p, plan.RadyeSiniri.Select(EkranNoktasi).ToArray());
            }
            using Font f = new Font("Tahoma", 7.5f, FontStyle.Bold);
            foreach (UstYapiElemani el in plan.Elemanlar)
            {
                using SolidBrush fill = new SolidBrush(el.Tip == ElemanTipi.Kazik
                    ? Color.FromArgb(120, 200, 50, 40) : Color.FromArgb(120, 40, 90, 190));
                if (el.Dairesel)
                {
                    var m = GercekEkran(el.XM, el.YM);
                    // A circular element's diameter is taken from `BxM`.
                    float r = (float)(el.BxM / 2 * _olcek);
                    g.FillEllipse(fill, m.Ex - r, m.Ey - r, 2 * r, 2 * r);
                }
                else
                {
                    // Uses the element's footprint if it has three or more points. Otherwise it
                    // draws a `BxM` × `ByM` rectangle centred on the element.
                    var ayak = el.AyakIzi is { Count: >= 3 }
                        ? (IEnumerable<(double X, double Y)>)el.AyakIzi.Select(n => (n.X, n.Y))
                        : new[] { (el.XM - el.BxM / 2, el.YM - el.ByM / 2), (el.XM + el.BxM / 2, el.YM - el.ByM / 2),
                                  (el.XM + el.BxM / 2, el.YM + el.ByM / 2), (el.XM - el.BxM / 2, el.YM + el.ByM / 2) };
                    g.FillPolygon(fill, ayak.Select(EkranNoktasi).ToArray());
                }
                var cp = GercekEkran(el.XM, el.YM);
                // Names containing '?' are drawn orange, matching the legend's unmapped-layer
                // note.
                Brush yazi = el.Ad.Contains('?') ? Brushes.DarkOrange : Brushes.Black;
                g.DrawString(el.Ad, f, yazi, cp.Ex + 3, cp.Ey - 6);
            }
            using Pen daire = new Pen(Color.FromArgb(150, 60, 170), 1.6f);
            foreach ((double X, double Y, double Cap) dk in _sonuc.Kaziklar)
            {
                var m = GercekEkran(dk.X, dk.Y);
                float r = (float)(dk.Cap / 2 * _olcek);
                g.DrawEllipse(daire, m.Ex - r, m.Ey - r, 2 * r, 2 * r);
            }
            using Pen sorunKalem = new Pen(Color.OrangeRed, 1.5f) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash };
            foreach (PlanSorunu s in _sonuc.Sorunlar)
            {
                var m = GercekEkran(s.XM, s.YM);
                // The selected problem gets a larger, thicker red ring. The others use a clone of
                // the dashed pen, so each `using` disposes its own copy and not the shared
                // `sorunKalem`.
                float r = ReferenceEquals(s, _secilenSorun) ? 18f : 9f;
                using Pen k = ReferenceEquals(s, _secilenSorun) ? new Pen(Color.Red, 3f) : (Pen)sorunKalem.Clone();
                g.DrawEllipse(k, m.Ex - r, m.Ey - r, 2 * r, 2 * r);
            }
        }
        using Font lejant = new Font("Tahoma", 8f);
        g.DrawString(OrtakDil.Metin("Renkli : tanınan elemanlar   ·   Açık gri : tanınmayan katman (dikkate alınmadı)   ·   Turuncu '?' : eşlenmemiş katman"), lejant, Brushes.DimGray,
            6, onizleme.Height - 18);
    }

    /// <summary>
    /// A layer absent from the mapping counts as `Yok` and is drawn light grey.
    /// </summary>
    private PlanKatmanRolu RolAl(string katman)
        => _esleme.TryGetValue(katman, out var r) ? r : PlanKatmanRolu.Yok;

    /// <summary>
    /// Both overloads map a world point through `GercekEkran` to a `PointF` for the polygon calls.
    /// </summary>
    private PointF EkranNoktasi(Nk n)
    {
        var e = GercekEkran(n.X, n.Y);
        return new PointF(e.Ex, e.Ey);
    }

    private PointF EkranNoktasi((double X, double Y) n)
    {
        var e = GercekEkran(n.X, n.Y);
        return new PointF(e.Ex, e.Ey);
    }
}
