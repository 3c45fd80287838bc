/*
 * A WinForms panel that lets the user set the target mesh edge length, run the seepage analysis on
 * a background task with progress, elapsed time and cancel, then read diagnostics and boundary
 * flows and write a report. Bagla must be called first; until then Tazele, Degisti, Coz and
 * RaporUret return early. Coz copies the project, runs AnalizPaketi.Kos and passes an accepted
 * result to Uygula, which fills the views, stores the output and calls Tazele to set the buttons.
 * _kaynak is non-null exactly while a solve runs, and Iptal, SureyiGuncelle and Cozuyor all read
 * it.
 */
using QuadeLin.Garnerex.Ag;
using QuadeLin.Garnerex.Domain;
using QuadeLin.Garnerex.Hesap;
using QuadeLin.Garnerex.Proje;
using QuadeLin.Garnerex.Rapor;
using System.Diagnostics;
using System.Text.Json;
using QuadeLin.Ortak;

namespace QuadeLin.Garnerex.Ui.Sekmeler;

public sealed class AnalizSekmesi : UserControl
{
    /// <summary>
    /// The project getter is called on every use, so each method sees whichever project is current
    /// at that moment.
    /// </summary>
    private Func<GarnerexProjeModeli>? _proje;
    private Action? _degisti;
    private Action<string>? _durum;
    private bool _yukleniyor;
    /// <summary>
    /// Raised by Uygula for both successful and failed results; not raised on cancel, exception or
    /// a discarded result.
    /// </summary>
    public event Action<Garnerex.Fem.SizmaSonucu>? Cozuldu;
    /// <summary>
    /// Package from the last successful solve in this session; cleared on a failed solve or when
    /// the project has no stored output.
    /// </summary>
    private AnalizPaketi? _sonPaket;
    private CancellationTokenSource? _kaynak;
    /// <summary>
    /// Restarted by each solve and not cleared afterwards; SureyiGuncelle does nothing while it is
    /// null.
    /// </summary>
    private Stopwatch? _sure;
    /// <summary>
    /// Last progress ratio reported by the solve, read by SureyiGuncelle for the percentage and
    /// remaining-time estimate.
    /// </summary>
    private double _ilerleme;

    private System.ComponentModel.IContainer? components;
    private Panel _solPanel = null!;
    private Label _baslik = null!;
    private Label _rejimBasligi = null!;
    private Label _rejim = null!;
    private Label _kenarBasligi = null!;
    private NumericUpDown _kenar = null!;
    private Label _ozet = null!;
    private Button _coz = null!;
    private Button _rapor = null!;
    private Panel _ilerlemePaneli = null!;
    private Label _isBilgisi = null!;
    private ProgressBar _ilerlemeCubugu = null!;
    private Label _sureEtiketi = null!;
    private Button _iptal = null!;
    private System.Windows.Forms.Timer _zamanlayici = null!;
    private TabControl _sekmeler = null!;
    private TabPage _taniSayfasi = null!;
    private TabPage _debiSayfasi = null!;
    private RichTextBox _tani = null!;
    private DataGridView _grid = null!;
    private DataGridViewTextBoxColumn _sinirSutunu = null!;
    private DataGridViewTextBoxColumn _degerSutunu = null!;
    private DataGridViewTextBoxColumn _debiSutunu = null!;

    public AnalizSekmesi()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Stores the project getter, the change notification and the status-text callback used by
    /// every other member.
    /// </summary>
    public void Bagla(Func<GarnerexProjeModeli> proje, Action degisti, Action<string> durum)
    { _proje = proje; _degisti = degisti; _durum = durum; }

    /// <summary>
    /// Re-reads the current project into the controls and recomputes the summary and the enabled
    /// state of both buttons.
    /// </summary>
    public void Tazele()
    {
        if (_proje == null) return;
        var p = _proje();
        // Set while controls are filled programmatically, so Degisti does not write the values
        // back or raise _degisti.
        _yukleniyor = true;
        try
        {
            // Clamped to the NumericUpDown range 0.01–50, because a value outside that range would
            // throw.
            _kenar.Value = (decimal)Math.Clamp(p.Kesit.Ayarlar.HedefKenarM, 0.01, 50);
            // First throws if the stored regime code is not among the options.
            var sec = Ayarlar.AyarKaydi.AkisRejimi.Secenekler.First(d => d.Kod == p.Kesit.Ayarlar.AkisRejimi);
            _rejim.Text = sec.Ad;
            // While any item is missing the solve button stays disabled and the summary lists at
            // most the first four items.
            var eksik = p.Kesit.Eksikler();
            _ozet.Text = eksik.Count == 0
                ? OrtakDil.K(la.mz.ex(), p.Kesit.Malzemeler.Count, p.Kesit.Bolgeler.Count, p.Kesit.SinirKosullari.Count, 9.807)
                : string.Join(la.mz.eX(), eksik.Take(4));
            _ozet.ForeColor = eksik.Count == 0 ? Tema.Metin : Tema.Uyari;
            _coz.Enabled = eksik.Count == 0;
            // A report needs both the stored output and the package from this session's solve.
            _rapor.Enabled = p.SonCikti != null && _sonPaket != null;
            // With no stored output, the kept package is dropped, so the report button stays off
            // until a new solve succeeds.
            if (p.SonCikti == null) _sonPaket = null;
        }
        finally
        {
            _yukleniyor = false;
        }
    }

    /// <summary>
    /// ValueChanged handler for the edge-length box; writes the value to the live project and
    /// raises the change notification.
    /// </summary>
    private void Degisti(object? sender, EventArgs e)
    {
        if (_yukleniyor || _proje == null) return;
        _proje().Kesit.Ayarlar.HedefKenarM = (double)_kenar.Value;
        _degisti?.Invoke();
    }
    public AnalizPaketi? SonPaket => _sonPaket;
    public bool Cozuyor => _kaynak != null;
    /// <summary>
    /// Returns an estimated triangle count that only Coz uses, against its 40000 limit; Math.Abs
    /// keeps it positive whatever sign Geometri.Alan returns.
    /// </summary>
    private static double OtomatikKopruAdimi(Domain.SizmaModeli s)
    {
        double alan = Math.Abs(Ag.Geometri.Alan(s.EtkinDisHat.ToList()));
        double a = Math.Max(0.001, s.Ayarlar.HedefKenarM);
        // Estimated element count: the section area divided by the area of an equilateral triangle
        // of side a (√3/4 ≈ 0.433). For example, 1000 m² with a = 0.5 gives 1000 / 0.10825 ≈ 9238.
        // The floor of 0.001 on a keeps the divisor above zero.
        return alan / (0.433 * a * a);
    }

    /// <summary>
    /// An async void click handler; code after the await resumes on the UI thread, and all
    /// exceptions from the run are caught below, so none escape.
    /// </summary>
    private async void Coz(object? sender, EventArgs e)
    {
        // A non-null _kaynak means a solve is running, so a second click is ignored.
        if (_proje == null || _kaynak != null) return;
        var p = _proje();
        double n = OtomatikKopruAdimi(p.Kesit);
        // Above 40000 estimated elements the user must confirm. Any answer other than Yes cancels
        // the solve.
        if (n > 40000)
        {
            // The extra confirmation text depends on the flow regime; for the extended Darcy
            // regime it includes the time step count.
            string neden = p.Kesit.Ayarlar.AkisRejimi == AkisRejimi.DarcyGenisletilmis
                ? OrtakDil.K(la.mz.LK(), p.Kesit.Ayarlar.ZamanAdimSayisi)
                : la.mz.bH();
            if (QuadeLin.Ortak.Mesaj.Show(this, OrtakDil.K(la.mz.Lk(), p.Kesit.Ayarlar.HedefKenarM, n, neden), OrtakDil.C(la.mz.LL()),
                MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes) return;
        }
        // Snapshot of the project taken before the solve. It is compared after the solve so
        // results are dropped if the project was edited meanwhile.
        string goruntu = JsonSerializer.Serialize(p, GarnerexProjeDosyasi.JsonAyarlari);
        // The solve works on a copy made by writing the project to text and reading it back, so
        // the background task never touches the live model. A null copy returns before any UI
        // state is changed.
        var kopya = GarnerexProjeDosyasi.MetindenOku(GarnerexProjeDosyasi.MetneYaz(p)).Item1;
        if (kopya == null) return;
        _kaynak = new CancellationTokenSource();
        _sure = Stopwatch.StartNew();
        _ilerleme = 0;
        _ilerlemeCubugu.Value = 0;
        _isBilgisi.Text = OrtakDil.C(la.mz.Fr());
        _sureEtiketi.Text = la.mz.Fs();
        _ilerlemePaneli.Visible = true;
        // Solve button and edge-length box stay disabled during the run; the report button is
        // disabled because the kept package may be replaced.
        _coz.Enabled = false;
        _rapor.Enabled = false;
        _kenar.Enabled = false;
        // The timer calls SureyiGuncelle every 500 ms, which also re-enables the cancel button for
        // this new token after an earlier cancel disabled it.
        _zamanlayici.Start();
        _durum?.Invoke(OrtakDil.C(la.mz.Ll()));

        // Progress<T> is created here on the UI thread, so this callback runs on the UI thread and
        // may update controls. The bar's maximum is 1000, so the ratio is scaled by 1000 and
        // clamped.
        var ilerleme = new Progress<(double Oran, string Ileti)>(x =>
        {
            _ilerleme = x.Oran;
            _ilerlemeCubugu.Value = Math.Clamp((int)Math.Round(x.Oran * 1000), 0, 1000);
            if (!string.IsNullOrWhiteSpace(x.Ileti)) _isBilgisi.Text = x.Ileti;
            // Refreshes the elapsed-time text on every report instead of waiting for the next
            // timer tick.
            Zamanlayici_Tick(this, EventArgs.Empty);
        });
        var token = _kaynak.Token;
        AnalizPaketi? r = null;
        string? hata = null;
        bool iptal = false;
        try
        {
            // If cancellation comes before the task starts, Task.Run returns a cancelled task and
            // the await throws OperationCanceledException, handled like a cancel during the run.
            r = await Task.Run(() =>
            {
                using var _ = Ilerleme.Baslat(ilerleme, token);
                return AnalizPaketi.Kos(kopya);
            }, token);
        }
        catch (OperationCanceledException)
        {
            iptal = true;
        }
        catch (Exception ex)
        {
            hata = ex.Message;
        }
        finally
        {
            // Always restores the controls and clears _kaynak, so Cozuyor turns false and a new
            // solve is allowed. The report button is left for Tazele to decide.
            _zamanlayici.Stop();
            _ilerlemePaneli.Visible = false;
            _coz.Enabled = true;
            _kenar.Enabled = true;
            _kaynak.Dispose();
            _kaynak = null;
        }
        // Read after the finally block; _sure was set before the try, so the fallback to zero is
        // not reached here.
        var gecen = _sure?.Elapsed ?? TimeSpan.Zero;
        if (iptal)
        {
            _durum?.Invoke(OrtakDil.K(la.mz.LM(), gecen));
            Tazele();
            return;
        }
        // A null result without an exception is also reported as a failure, with fallback text in
        // place of a message.
        if (hata != null || r == null)
        {
            _durum?.Invoke(OrtakDil.C(la.mz.Lm()));
            QuadeLin.Ortak.Mesaj.Show(this, OrtakDil.K(la.mz.LN(), hata ?? la.mz.bv()), OrtakDil.C(la.mz.Ln()), MessageBoxButtons.OK, MessageBoxIcon.Error);
            Tazele();
            return;
        }
        // Results are discarded if another project object is now current or the same one no longer
        // serializes to the snapshot.
        if (!ReferenceEquals(_proje(), p) || JsonSerializer.Serialize(p, GarnerexProjeDosyasi.JsonAyarlari) != goruntu)
        {
            _durum?.Invoke(OrtakDil.C(la.mz.LO()));
            Tazele();
            return;
        }
        Uygula(p, r, gecen);
    }

    /// <summary>
    /// Only requests cancellation; the solve ends when the work observes the token, and Coz's catch
    /// block restores the controls. With no solve running, only the label and button change.
    /// </summary>
    private void Iptal(object? sender, EventArgs e)
    {
        _kaynak?.Cancel();
        _isBilgisi.Text = OrtakDil.C(la.mz.eY());
        _iptal.Enabled = false;
    }

    private void Zamanlayici_Tick(object? sender, EventArgs e) => SureyiGuncelle();

    /// <summary>
    /// Builds the elapsed, percentage and remaining-time text from _sure and _ilerleme, and keeps
    /// the cancel button in step with the token.
    /// </summary>
    private void SureyiGuncelle()
    {
        if (_sure == null) return;
        var gecen = _sure.Elapsed;
        // The estimate is shown only past 3% progress and extrapolates linearly. For example, 30 s
        // elapsed at 0.25 gives 30 × 0.75 / 0.25 = 90 s remaining.
        TimeSpan? kalan = _ilerleme > 0.03
            ? TimeSpan.FromSeconds(gecen.TotalSeconds * (1 - _ilerleme) / _ilerleme)
            : null;
        _sureEtiketi.Text = OrtakDil.K(la.mz.ey(), _ilerleme * 100, gecen)
            + (kalan == null ? la.mz.bH() : OrtakDil.K(la.mz.eZ(), kalan.Value));
        // Once cancellation is requested, the cancel button stays disabled.
        _iptal.Enabled = _kaynak != null && !_kaynak.IsCancellationRequested;
    }

    /// <summary>
    /// Runs on the UI thread for an accepted result. The flow grid is filled even when the solve
    /// failed, so its rows can still be inspected.
    /// </summary>
    private void Uygula(GarnerexProjeModeli proje, AnalizPaketi r, TimeSpan gecen)
    {
        var s = r.Sizma;
        _tani.Text = string.Join(la.mz.bY(), s.Notlar);
        _grid.Rows.Clear();
        // Row labels: index -2 uses one format, index 0 or above shows 1-based region and edge
        // numbers (region 0, edge 2 shows 1 and 3), other negatives use a third format;
        // seepage-face and no-flow rows show fixed text instead of a value.
        foreach (var (k, m) in s.SinirDebileri)
            _grid.Rows.Add(k.BolgeIndeksi == -2 ? OrtakDil.K(la.mz.FB(), k.Aciklama) : k.BolgeIndeksi >= 0
                ? $"{la.mz.ez()}{k.BolgeIndeksi + 1}{la.mz.FA()}{k.KenarIndeksi + 1}{la.mz.bi()}{k.Aciklama}"
                : OrtakDil.K(la.mz.Fa(), k.Aciklama),
                k.Tur == SinirTuru.SizmaYuzu ? la.mz.FC() : k.Tur == SinirTuru.Akissiz ? la.mz.Fb()
                    : k.Deger.ToString(la.mz.El(), OrtakDil.Kultur),
                m.ToString(la.mz.Fc(), OrtakDil.Kultur));
        // A failed solve clears any earlier output, so a stale result cannot be reported.
        if (!s.Basarili)
        {
            _durum?.Invoke(OrtakDil.C(la.mz.FD()));
            proje.SonCikti = null;
            _sonPaket = null;
            Tazele();
            _degisti?.Invoke();
            Cozuldu?.Invoke(s);
            return;
        }
        // Positive boundary flows count as inflow and negative ones as outflow. The imbalance is a
        // percentage of inflow: inflow 10 with outflow 9.5 gives 5%. Zero inflow shows 0.
        double giris = s.SinirDebileri.Where(x => x.Item2 > 0).Sum(x => x.Item2);
        double cikis = -s.SinirDebileri.Where(x => x.Item2 < 0).Sum(x => x.Item2);
        _tani.AppendText(la.mz.bY() + OrtakDil.K(la.mz.Fd(), giris, cikis, giris > 0 ? Math.Abs(giris - cikis) / giris * 100 : 0));
        // Rows with BolgeIndeksi == -1 are listed with their flow negated and again multiplied by
        // 1000.
        foreach (var (k, m) in s.SinirDebileri.Where(x => x.Item1.BolgeIndeksi == -1))
            _tani.AppendText(la.mz.bY() + OrtakDil.K(la.mz.FE(), k.Aciklama, -m, -m * 1000));
        foreach (var n in r.Notlar) _tani.AppendText(la.mz.bY() + n);
        // Benchmark check is skipped when the expected flow is NaN. For example, expected 2.0 and
        // computed 2.1 give a difference of 5%, which passes with KabulFarki 0.05.
        if (proje.Benchmark != null && !double.IsNaN(proje.Benchmark.BeklenenDebiM3sM))
        {
            // The 1e-9 tolerance lets a difference exactly at the acceptance limit pass despite
            // rounding.
            double fark = (s.ToplamGirisDebisi / proje.Benchmark.BeklenenDebiM3sM - 1) * 100;
            _tani.AppendText(la.mz.bY() + OrtakDil.K(la.mz.Fe(), proje.Benchmark.Ad, s.ToplamGirisDebisi, proje.Benchmark.BeklenenDebiM3sM,
                fark, proje.Benchmark.KabulFarki * 100, Math.Abs(fark) <= proje.Benchmark.KabulFarki * 100 + 1e-9
                    ? OrtakDil.C(la.mz.Ff()) : OrtakDil.C(la.mz.FF()), proje.Benchmark.Kaynak));
            foreach (var n in proje.Benchmark.Aciklama) _tani.AppendText(la.mz.FG() + n);
        }
        _degisti?.Invoke();
        // Output and package are stored before Tazele runs, so Tazele sees both and enables the
        // report button.
        proje.SonCikti = r.Cikti;
        _sonPaket = r;
        _durum?.Invoke(OrtakDil.K(la.mz.Fg(), s.Ag.Dugumler.Count, s.Ag.Ucgenler.Count, s.Iterasyon, gecen));
        Tazele();
        Cozuldu?.Invoke(s);
    }

    private void Rapor_(object? sender, EventArgs e) => RaporUret();

    /// <summary>
    /// Public, so it can also be called from outside the control; every failure path shows a
    /// message instead of writing a file.
    /// </summary>
    public void RaporUret()
    {
        if (_proje == null) return;
        // The report requires a successful package and a stored output. Otherwise it only shows a
        // notice.
        if (_sonPaket == null || !_sonPaket.Basarili || _proje().SonCikti == null)
        {
            QuadeLin.Ortak.Mesaj.Show(this, OrtakDil.C(la.mz.FH()), la.mz.Fh(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        using var dlg = new SaveFileDialog { Filter = la.mz.FI(), FileName = la.mz.Fi(), Title = OrtakDil.C(la.mz.FJ()) };
        if (dlg.ShowDialog(this) != DialogResult.OK) return;
        // Wait cursor is restored in the finally block even if Uret throws; the exception itself
        // is not caught here.
        Cursor = Cursors.WaitCursor;
        RaporSonucu s;
        try { s = GarnerexRapor.Uret(_proje(), _sonPaket, dlg.FileName); }
        finally { Cursor = Cursors.Default; }
        // On success the message gives the file name, filled and figure counts, closed sections or
        // fallback text, and the template path; on failure it joins the result notes.
        string ileti = s.Basarili
            ? OrtakDil.K(la.mz.Fj(), Path.GetFileName(s.Yol), s.DoldurulanAdet, s.SekilAdet,
                s.KapaliBolumler.Count == 0 ? la.mz.bv() : string.Join(la.mz.FK(), s.KapaliBolumler), s.SablonYolu)
            : string.Join(la.mz.bY(), s.Notlar);
        _durum?.Invoke(s.Basarili ? OrtakDil.K(la.mz.FL(), Path.GetFileName(s.Yol)) : OrtakDil.C(la.mz.Fk()));
        QuadeLin.Ortak.Mesaj.Show(this, ileti, la.mz.Fh(), MessageBoxButtons.OK, s.Basarili ? MessageBoxIcon.Information : MessageBoxIcon.Warning);
    }

    /// <summary>
    /// Disposes the component container that holds the timer; child controls are disposed by the
    /// base class.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null) components.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the layout: the edge box range 0.01–50 matches the clamp in Tazele, the bar maximum
    /// 1000 matches the scaling in Coz, the timer ticks every 500 ms, and the report button and
    /// progress panel start hidden or disabled.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        _solPanel = new Panel();
        _baslik = new Label();
        _rejimBasligi = new Label();
        _rejim = new Label();
        _kenarBasligi = new Label();
        _kenar = new NumericUpDown();
        _ozet = new Label();
        _coz = new Button();
        _rapor = new Button();
        _ilerlemePaneli = new Panel();
        _isBilgisi = new Label();
        _ilerlemeCubugu = new ProgressBar();
        _sureEtiketi = new Label();
        _iptal = new Button();
        _zamanlayici = new System.Windows.Forms.Timer();
        _ilerlemePaneli.SuspendLayout();
        _sekmeler = new TabControl();
        _taniSayfasi = new TabPage();
        _debiSayfasi = new TabPage();
        _tani = new RichTextBox();
        _grid = new DataGridView();
        _sinirSutunu = new DataGridViewTextBoxColumn();
        _degerSutunu = new DataGridViewTextBoxColumn();
        _debiSutunu = new DataGridViewTextBoxColumn();
        _solPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)_kenar).BeginInit();
        _sekmeler.SuspendLayout();
        _taniSayfasi.SuspendLayout();
        _debiSayfasi.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)_grid).BeginInit();
        SuspendLayout();

        _solPanel.AutoScroll = true;
        _solPanel.BackColor = Color.FromArgb(242, 246, 249);
        _solPanel.Controls.Add(_ilerlemePaneli);
        _solPanel.Controls.Add(_rapor);
        _solPanel.Controls.Add(_coz);
        _solPanel.Controls.Add(_ozet);
        _solPanel.Controls.Add(_kenar);
        _solPanel.Controls.Add(_kenarBasligi);
        _solPanel.Controls.Add(_rejim);
        _solPanel.Controls.Add(_rejimBasligi);
        _solPanel.Controls.Add(_baslik);
        _solPanel.Dock = DockStyle.Left;
        _solPanel.Name = la.mz.Fl();
        _solPanel.Padding = new Padding(12);
        _solPanel.Width = 360;

        _baslik.AutoSize = true;
        _baslik.Font = new Font(la.mz.Bl(), 10f);
        _baslik.ForeColor = Color.FromArgb(28, 86, 148);
        _baslik.Location = new Point(12, 12);
        _baslik.Name = la.mz.BM();
        _baslik.Text = la.mz.FM();

        _rejimBasligi.AutoSize = true;
        _rejimBasligi.Font = new Font(la.mz.K(), 9f);
        _rejimBasligi.ForeColor = Color.FromArgb(118, 126, 136);
        _rejimBasligi.Location = new Point(12, 48);
        _rejimBasligi.Name = la.mz.Fm();
        _rejimBasligi.Text = la.mz.FN();

        _rejim.AutoSize = true;
        _rejim.Font = new Font(la.mz.Bl(), 9f);
        _rejim.ForeColor = Color.FromArgb(32, 36, 42);
        _rejim.Location = new Point(12, 68);
        _rejim.Name = la.mz.Fn();
        _rejim.Text = la.mz.FO();

        _kenarBasligi.AutoSize = true;
        _kenarBasligi.Font = new Font(la.mz.K(), 9f);
        _kenarBasligi.ForeColor = Color.FromArgb(32, 36, 42);
        _kenarBasligi.Location = new Point(12, 104);
        _kenarBasligi.Name = la.mz.Fo();
        _kenarBasligi.Text = la.mz.Bu();

        _kenar.DecimalPlaces = 3;
        _kenar.Font = new Font(la.mz.K(), 9f);
        _kenar.Increment = 0.05m;
        _kenar.Location = new Point(12, 124);
        _kenar.Maximum = 50m;
        _kenar.Minimum = 0.01m;
        _kenar.Name = la.mz.BV();
        _kenar.Size = new Size(145, 27);
        _kenar.Value = 0.5m;
        _kenar.ValueChanged += Degisti;

        _ozet.Font = new Font(la.mz.K(), 9f);
        _ozet.ForeColor = Color.FromArgb(118, 126, 136);
        _ozet.Location = new Point(12, 164);
        _ozet.Name = la.mz.FP();
        _ozet.Size = new Size(330, 120);
        _ozet.Text = la.mz.bv();

        _coz.BackColor = Color.FromArgb(75, 176, 80);
        _coz.FlatAppearance.BorderSize = 0;
        _coz.FlatStyle = FlatStyle.Flat;
        _coz.Font = new Font(la.mz.Bl(), 9f);
        _coz.ForeColor = Color.White;
        _coz.Location = new Point(12, 296);
        _coz.Name = la.mz.Fp();
        _coz.Size = new Size(330, 34);
        _coz.Text = la.mz.FQ();
        _coz.UseVisualStyleBackColor = false;
        _coz.Click += Coz;

        _rapor.BackColor = Color.FromArgb(39, 120, 181);
        _rapor.FlatAppearance.BorderSize = 0;
        _rapor.FlatStyle = FlatStyle.Flat;
        _rapor.Font = new Font(la.mz.Bl(), 9f);
        _rapor.ForeColor = Color.White;
        _rapor.Location = new Point(12, 384);
        _rapor.Name = la.mz.Ft();
        _rapor.Size = new Size(330, 34);
        _rapor.Text = la.mz.FU();
        _rapor.UseVisualStyleBackColor = false;
        _rapor.Enabled = false;
        _rapor.Click += Rapor_;

        _ilerlemePaneli.BackColor = Color.FromArgb(232, 240, 248);
        _ilerlemePaneli.Controls.Add(_iptal);
        _ilerlemePaneli.Controls.Add(_sureEtiketi);
        _ilerlemePaneli.Controls.Add(_ilerlemeCubugu);
        _ilerlemePaneli.Controls.Add(_isBilgisi);
        _ilerlemePaneli.Location = new Point(12, 430);
        _ilerlemePaneli.Name = la.mz.Fq();
        _ilerlemePaneli.Size = new Size(330, 124);
        _ilerlemePaneli.Visible = false;

        _isBilgisi.Font = new Font(la.mz.Bl(), 9f);
        _isBilgisi.ForeColor = Color.FromArgb(28, 86, 148);
        _isBilgisi.Location = new Point(8, 6);
        _isBilgisi.Name = la.mz.FR();
        _isBilgisi.Size = new Size(314, 36);
        _isBilgisi.Text = la.mz.Fr();

        _ilerlemeCubugu.Location = new Point(8, 44);
        _ilerlemeCubugu.Maximum = 1000;
        _ilerlemeCubugu.Name = la.mz.FS();
        _ilerlemeCubugu.Size = new Size(314, 20);
        _ilerlemeCubugu.Style = ProgressBarStyle.Continuous;

        _sureEtiketi.Font = new Font(la.mz.K(), 8.5f);
        _sureEtiketi.ForeColor = Color.FromArgb(118, 126, 136);
        _sureEtiketi.Location = new Point(8, 66);
        _sureEtiketi.Name = la.mz.eT();
        _sureEtiketi.Size = new Size(314, 18);
        _sureEtiketi.Text = la.mz.Fs();

        _iptal.BackColor = Color.White;
        _iptal.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
        _iptal.FlatStyle = FlatStyle.Flat;
        _iptal.Font = new Font(la.mz.K(), 9f);
        _iptal.ForeColor = Color.FromArgb(160, 40, 30);
        _iptal.Location = new Point(8, 88);
        _iptal.Name = la.mz.bF();
        _iptal.Size = new Size(314, 28);
        _iptal.Text = la.mz.FT();
        _iptal.UseVisualStyleBackColor = false;
        _iptal.Click += Iptal;

        _zamanlayici.Interval = 500;
        _zamanlayici.Tick += Zamanlayici_Tick;

        _sekmeler.Controls.Add(_taniSayfasi);
        _taniSayfasi.Location = new Point(4, 29);
        _taniSayfasi.Size = new Size(792, 567);
        _sekmeler.Controls.Add(_debiSayfasi);
        _debiSayfasi.Location = new Point(4, 29);
        _debiSayfasi.Size = new Size(792, 567);
        _sekmeler.Dock = DockStyle.Fill;
        _sekmeler.Font = new Font(la.mz.K(), 9f);
        _sekmeler.Name = la.mz.@do();
        _sekmeler.SelectedIndex = 0;

        _taniSayfasi.BackColor = Color.White;
        _taniSayfasi.Controls.Add(_tani);
        _taniSayfasi.Name = la.mz.Fu();
        _taniSayfasi.Text = la.mz.FV();

        _debiSayfasi.BackColor = Color.White;
        _debiSayfasi.Controls.Add(_grid);
        _debiSayfasi.Name = la.mz.Fv();
        _debiSayfasi.Text = la.mz.FW();

        _tani.BorderStyle = BorderStyle.None;
        _tani.Dock = DockStyle.Fill;
        _tani.Font = new Font(la.mz.EZ(), 9f);
        _tani.Name = la.mz.Fw();
        _tani.ReadOnly = true;
        _tani.Text = la.mz.bH();

        _grid.AllowUserToAddRows = false;
        _grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        _grid.BackgroundColor = Color.White;
        _grid.BorderStyle = BorderStyle.None;
        _grid.ColumnHeadersDefaultCellStyle.Font = new Font(la.mz.Bl(), 9f);
        _grid.ColumnHeadersHeight = 34;
        _grid.Columns.AddRange(new DataGridViewColumn[] { _sinirSutunu, _degerSutunu, _debiSutunu });
        _grid.Dock = DockStyle.Fill;
        _grid.EnableHeadersVisualStyles = false;
        _grid.Name = la.mz.FX();
        _grid.ReadOnly = true;
        _grid.RowHeadersVisible = false;
        _grid.RowTemplate.Height = 29;

        _sinirSutunu.HeaderText = la.mz.Fx();
        _sinirSutunu.Name = la.mz.FY();
        _degerSutunu.HeaderText = la.mz.Fy();
        _degerSutunu.Name = la.mz.FZ();
        _debiSutunu.HeaderText = la.mz.Fz();
        _debiSutunu.Name = la.mz.fA();

        AutoScaleDimensions = new SizeF(7f, 15f);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.FromArgb(247, 248, 250);
        Controls.Add(_sekmeler);
        Controls.Add(_solPanel);
        Font = new Font(la.mz.K(), 9f);
        Name = la.mz.fa();
        Size = new Size(1000, 600);

        _solPanel.ResumeLayout(false);
        _solPanel.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)_kenar).EndInit();
        _sekmeler.ResumeLayout(false);
        _taniSayfasi.ResumeLayout(false);
        _debiSayfasi.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)_grid).EndInit();
        _ilerlemePaneli.ResumeLayout(false);
        ResumeLayout(false);
    }
}
